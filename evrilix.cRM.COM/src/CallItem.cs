using System.Reflection;

namespace evrilix.cRM.COM
{
    /// <summary><see cref="CallItem"/> is a class which represents a dialer list item.</summary>
    public class CallItem : System.IDisposable
    {
        /// <summary>
        /// Late-bound reference to the automation object. Every member below reaches it by name
        /// through reflection, so a misspelled member name fails only when that member is called.
        /// </summary>
        private object callItem;
        private Finalizer finalizer;

        //*********************************************************
        // Constructor
        //*********************************************************

        internal CallItem(object callItem)
        {
            this.callItem = callItem;
            // Created from the wrapped reference before registration, so Dispose below finds it
            // set once construction has finished.
            this.finalizer = new Finalizer(this.callItem);
            ObjectRefList.Instance.Add(this);
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Creating CallItem!");
        }

        /// <summary>
        /// Runs when the wrapper is collected and forwards to the same Dispose that scripts call,
        /// so Dispose may be reached from both places.
        /// </summary>
        ~CallItem()
        {
            this.Dispose();
        }

        //*********************************************************
        // Methods, Done by Finalizer
        //*********************************************************
        /// <summary>Releases the current instance</summary>
        public void Dispose()
        {
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Disposing (by Dispose) CallItem!");
            if (this.finalizer != null)
                this.finalizer.Dispose();
        }

        //*********************************************************
        // Properties
        //*********************************************************
        /// <summary>The number of tries a call will be made to the specified phone number</summary>
        public long DialRetriesCount
        {
            // The value travels as text. A null result throws NullReferenceException before
            // parsing, and text that is not a whole number, such as "2.5", throws FormatException.
            get { return (long.Parse(this.callItem.GetType().InvokeMember("DialRetriesCount", BindingFlags.GetProperty, null, this.callItem, null).ToString())); }
        }

        /// <summary>General information of the dialer</summary>
        public string FirstInfo
        {
            get { return (this.callItem.GetType().InvokeMember("FirstInfo", BindingFlags.GetProperty, null, this.callItem, null).ToString()); }
        }

        /// <summary>Contains the information about a specific call which has been made</summary>
        public string Info
        {
            get { return (this.callItem.GetType().InvokeMember("Info", BindingFlags.GetProperty, null, this.callItem, null).ToString()); }
        }

        /// <summary>Binding information of the dialer list item</summary>
        public string LastInfo
        {
            get { return (this.callItem.GetType().InvokeMember("LastInfo", BindingFlags.GetProperty, null, this.callItem, null).ToString()); }
        }

        /// <summary>The Number to call</summary>
        public string Number
        {
            get { return (this.callItem.GetType().InvokeMember("Number", BindingFlags.GetProperty, null, this.callItem, null).ToString()); }
        }

        //*********************************************************
        // Methods
        //*********************************************************
        /// <summary>Binds the record if it is not already connected to the dialer list item</summary>
        /// <returns>TRUE if this succeeds</returns>
        public bool GotoRecord()
        {
            // bool.Parse accepts only "True" or "False", in any case and with surrounding blanks.
            // Any other text, such as "1", throws FormatException.
            return (bool.Parse(this.callItem.GetType().InvokeMember("GotoRecord", BindingFlags.InvokeMethod, null, this.callItem, null).ToString()));
        }

        /// <summary>Removes the item from the dialer list</summary>
        public void Remove()
        {
            // Any return value of the automation method is discarded.
            this.callItem.GetType().InvokeMember("Remove", BindingFlags.InvokeMethod, null, this.callItem, null);
        }
    }
}
