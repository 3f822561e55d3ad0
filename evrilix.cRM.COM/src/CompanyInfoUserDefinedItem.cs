/*
 * Wraps one late-bound user-defined company field and reads its Key, Type and Value by name on
 * each access, converting the results to .NET strings and a 64-bit integer. Instances come from
 * ListCompanyInfoUserDefined, and cleanup is forwarded to a Finalizer.
 */
using System;
using System.Diagnostics;
using System.Reflection;

namespace evrilix.cRM.COM
{
    /// <summary>
    /// Contains a user defined company information object.
    /// </summary>
    public class CompanyInfoUserDefinedItem : IDisposable
    {
        private System.Object companyInfoUserDefinedItem;
        private Finalizer finalizer;

        internal CompanyInfoUserDefinedItem(System.Object companyInfoUserDefinedItem)
        {
            this.companyInfoUserDefinedItem    = companyInfoUserDefinedItem;
            this.finalizer                     = new Finalizer(this.companyInfoUserDefinedItem);
            ObjectRefList.Instance.Add(this);

            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Creating CompanyInfoUserDefinedItem!");
        }

        ~CompanyInfoUserDefinedItem()
        {
            this.Dispose();
        }

        /// <summary>
        /// Dispose an instance of companyInfoUserDefinedItem.
        /// </summary>
        public void Dispose()
        {
            // Debug Ausgabe
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Disposing (by Dispose) CompanyInfoUserDefinedItem!");

            if (this.finalizer != null)
            {
                this.finalizer.Dispose();
            }
        }

        #region Properties
        
        public String Key
        {
            get { return this.companyInfoUserDefinedItem.GetType().InvokeMember("Key", BindingFlags.GetProperty, null, this.companyInfoUserDefinedItem, null).ToString(); }
        }
        
        public Int64 Type
        {
            // Type is converted through text: the result becomes a string that is then parsed, so
            // a value of 2 becomes "2" and then 2L. A null result throws NullReferenceException,
            // and non-numeric text throws FormatException.
            get { return Int64.Parse(this.companyInfoUserDefinedItem.GetType().InvokeMember("Type", BindingFlags.GetProperty, null, this.companyInfoUserDefinedItem, null).ToString()); }

        }

        public String Value
        {
            // Value is returned as text whatever Type reports, so any conversion is left to the
            // caller.
            get { return this.companyInfoUserDefinedItem.GetType().InvokeMember("Value", BindingFlags.GetProperty, null, this.companyInfoUserDefinedItem, null).ToString(); }
        }

        #endregion
    }
}
