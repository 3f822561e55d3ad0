/*
 * Wraps a late-bound collection of user-defined company fields and hands out
 * CompanyInfoUserDefinedItem wrappers by index, by name or through foreach. Item and ItemByName
 * pass their argument to the member of the same name via InvokeMember and wrap a non-null result,
 * returning null otherwise. Enumeration is delegated to CompanyInfoUserDefinedItemEnum, which
 * receives this list.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Collections;

namespace evrilix.cRM.COM
{
    /// <summary>
    /// Contains all user defined company information objects.
    /// </summary>
    public class ListCompanyInfoUserDefined : IDisposable, IEnumerable
    {
        private System.Object listCompanyUserDefined;
        private Finalizer finalizer;

        internal ListCompanyInfoUserDefined(System.Object listCompanyUserDefined)
        {
            this.listCompanyUserDefined = listCompanyUserDefined;
            this.finalizer              = new Finalizer(this.listCompanyUserDefined);
            ObjectRefList.Instance.Add(this);

            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Creating ListCompanyInfoUserDefined!");
        }

        ~ListCompanyInfoUserDefined()
        {
            this.Dispose();
        }
       
        /// <summary>
        /// Dispose an instance of ListCompanyInfoUserDefined.
        /// </summary>
        public void Dispose()
        {
            // Debug Ausgabe
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Disposing (by Dispose) ListCompanyInfoUserDefined!");

            if (this.finalizer != null)
            {
                this.finalizer.Dispose();
            }
        }

        #region Properties

        public Int64 Count
        {
            // The count is read through its text form, so 4 becomes "4" and then 4L. Each read
            // queries the wrapped object again.
            get { return Int64.Parse(this.listCompanyUserDefined.GetType().InvokeMember("Count", BindingFlags.GetProperty, null, this.listCompanyUserDefined, null).ToString()); }
        }

        /// <summary>
        /// Use to get a ItemCompanyInfoUserDefined-Object with company information by index.
        /// </summary>
        /// <param name="index">Zero-based index.</param>
        public CompanyInfoUserDefinedItem Item(long index)
        {
            // The long index is boxed into the argument array and passed on unchanged. No range
            // check happens here, so the wrapped object alone decides what an out-of-range index
            // does.
            object[] methodArgs = new Object[] { index };

            System.Object item = this.listCompanyUserDefined.GetType().InvokeMember("Item", BindingFlags.InvokeMethod, null, this.listCompanyUserDefined, methodArgs);
            if (item != null)
            {               
                // Each call creates a new wrapper with its own Finalizer and registration, even
                // when the same index is asked for again.
                return new CompanyInfoUserDefinedItem(item);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Use to get a ItemCompanyInfoUserDefined-Object with company information by companyinfo name.
        /// </summary>
        /// <param name="name">CompanyInfoName.</param>
        public CompanyInfoUserDefinedItem ItemByName(string name)
        {
            object[] methodArgs = new Object[] { name };

            System.Object item = this.listCompanyUserDefined.GetType().InvokeMember("ItemByName", BindingFlags.InvokeMethod, null, this.listCompanyUserDefined, methodArgs);
            if (item != null)
            {
                return new CompanyInfoUserDefinedItem(item);
            }
            else
            {
                return null;
            }
        }

        #endregion
        
        #region IEnumerable Members

		/// <summary>
		/// This explicit implementation lets foreach work through the non-generic IEnumerable. It
		/// forwards to the private method below, which returns the concrete enumerator type.
		/// </summary>
		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		private CompanyInfoUserDefinedItemEnum GetEnumerator()
		{
            // A class cannot pass this by ref, so the reference is first copied into a local and
            // that local is passed.
            ListCompanyInfoUserDefined listCompanyUserDefined = this;
			return new CompanyInfoUserDefinedItemEnum(ref listCompanyUserDefined);
		}

		#endregion
	}
}
