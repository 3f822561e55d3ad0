using System;  
using System.Diagnostics;
using System.Reflection;
using System.Collections;

namespace evrilix.cRM.COM
{
    /// <summary>
    /// A list that contains all calls from the phone server.
    /// </summary>
    public class CallList : IDisposable, IEnumerable
    {
        private System.Object callList;
        private Finalizer finalizer;

        internal CallList(System.Object callList)
        {
            // Registers the wrapper in ObjectRefList and hands the COM object to a Finalizer.
            // Dispose and the destructor both release it through that Finalizer.
            this.callList   = callList;
            this.finalizer  = new Finalizer(this.callList);
            ObjectRefList.Instance.Add(this);

            // Debug Ausgabe
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Creating CallList!");
        }

        ~CallList()
        {
            this.Dispose();
        }

        /// <summary>
        /// Dispose an instance of callList.
        /// </summary>
        public void Dispose()
        {
            // Debug Ausgabe
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Disposing (by Dispose) CallList!");

            if (this.finalizer != null)
            {
                this.finalizer.Dispose();
            }
        }

        #region Methods

        public bool IsNull()
        {
            return this.callList == null ? true : false;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns the total number of phone calls in the call list.
        /// </summary>
        public Int64 Count
        {
            // The count arrives as text and is parsed to Int64. A non-numeric value throws
            // FormatException.
            get { return Int64.Parse(this.callList.GetType().InvokeMember("Count", BindingFlags.GetProperty, null, this.callList, null).ToString()); }
        }

        /// <summary>
        /// Use to get the call in the specified index position.
        /// </summary>
        /// <param name="index">Zero-based index.</param>
        public CallItem Item(long index)
        {
            // The index is boxed as Int64, so the COM side receives a 64-bit integer argument.
            object[] methodArgs = new Object[] { index };

            System.Object item = callList.GetType().InvokeMember("Item", BindingFlags.InvokeMethod, null, this.callList, methodArgs);
            if (item != null)
            {
                return new CallItem(item);
            }
            else
            {
                return null;
            }
        }


        #endregion

		#region IEnumerable Members

		/// <summary>
		/// The typed GetEnumerator is private, so foreach goes through this method and yields items
		/// typed as object.
		/// </summary>
		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		private CallListEnum GetEnumerator()
		{
            // A class cannot pass this by ref, so it is copied into a local first. The enumerator
            // receives a reference to that local.
            CallList callList = this;
			return new CallListEnum(ref callList);
		}

		#endregion
	}
}
