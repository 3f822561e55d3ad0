using System;
using System.Diagnostics;
using System.Reflection;

namespace evrilix.cRM.COM
{
    /// <summary>
    /// Control client side phone integration and caller dialogs of the percomm® sales center software.
    /// </summary>
    public class PhoneManager : IDisposable
    {
        private System.Object phonemanager;
        private Finalizer finalizer;

        internal PhoneManager(System.Object phonemanager)
        {
            // Registers the wrapper in ObjectRefList and hands the COM object to a Finalizer.
            // Dispose and the destructor both release it through that Finalizer.
            this.phonemanager	= phonemanager;
            this.finalizer      = new Finalizer(this.phonemanager);
            ObjectRefList.Instance.Add(this);

            // Debug Ausgabe
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Creating PhoneManager!");
        }

        ~PhoneManager()
        {
            this.Dispose();
        }
                
        /// <summary>
        /// Dispose an instance of phonemanager.
        /// </summary>
        public void Dispose()
        {
            // Debug Ausgabe
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Disposing (by Dispose) PhoneManager!");

            if (this.finalizer != null)
            {
                this.finalizer.Dispose();
            }
        }

        #region Methods
    
        /// <summary>
        /// Checks if PhoneManagerObject is null.
        /// </summary>
        public bool IsNull()
        {
            return (this.phonemanager == null) ? true : false;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns a call record object to list all calls from the call center.
        /// </summary>
        public CallList CallList
        {
            // There is no null check here, so a null from COM still yields a CallList; test IsNull
            // on the result. Each read creates and registers a new CallList.
            get { return new CallList(this.phonemanager.GetType().InvokeMember("CallList", BindingFlags.GetProperty, null, this.phonemanager, null)); }
        }

        /// <summary>
        ///  Activates the window of the percomm® sales center software that acts as phone server.
        /// </summary>
        public void Activate()
        {
            this.phonemanager.GetType().InvokeMember("Activate", BindingFlags.InvokeMethod, null, this.phonemanager, null);
        }

        /// <summary>
        ///  Uses to call a telephone number.
        /// </summary>
        public void Dial(string number)
        {
            object[] methodArgs = new Object[] { number };
            // Any value the COM call returns is discarded, so the caller gets no report of
            // success.
            this.phonemanager.GetType().InvokeMember("Dial", BindingFlags.InvokeMethod, null, this.phonemanager, methodArgs);
        }

        /// <summary>
        /// Invokes global or volatile menu items in the percomm® sales center software.
        /// </summary>
        [Obsolete("Please use InvokeMenu(long, bool) instead.")]
        public bool InvokeMenu(long menuID, string synchron)
        {
            // Passes synchron to COM as a string. The newer overload passes a bool to the same COM
            // member.
            object[] methodArgs = new Object[] { menuID, synchron };
            return Boolean.Parse(this.phonemanager.GetType().InvokeMember("InvokeMenu", BindingFlags.InvokeMethod, null, this.phonemanager, methodArgs).ToString());
        }

        /// <summary>
        /// Invokes global or volatile menu items in the percomm® sales center software.
        /// </summary>
        public bool InvokeMenu(long menuID, bool synchron)
        {
            object[] methodArgs = new Object[] { menuID, synchron };
            // Boolean.Parse accepts only "True" or "False" text, so a numeric COM result throws
            // FormatException.
            return Boolean.Parse(this.phonemanager.GetType().InvokeMember("InvokeMenu", BindingFlags.InvokeMethod, null, this.phonemanager, methodArgs).ToString());
        }

        /// <summary>
        ///  Sends a SMS to a recipient.
        /// </summary>
        public void SendSMS(string number, string text)
        {
            object[] methodArgs = new Object[] { number, text };
            // Any value the COM call returns is discarded, so the caller gets no report of
            // success.
            this.phonemanager.GetType().InvokeMember("SendSMS", BindingFlags.InvokeMethod, null, this.phonemanager, methodArgs);
        }

        #endregion
    }       
}
