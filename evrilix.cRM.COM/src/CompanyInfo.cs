/*
 * Wraps a late-bound company-information object and exposes its fields as read-only .NET
 * properties. Each getter looks its member up by name through InvokeMember on every read, so
 * nothing is cached and every access goes back to the wrapped object. The constructor hands that
 * object to a Finalizer and registers the wrapper with ObjectRefList.Instance, and both Dispose
 * and the destructor forward to that Finalizer. UserDefinedFields is the one getter that returns
 * another wrapper, ListCompanyInfoUserDefined, which in turn yields CompanyInfoUserDefinedItem
 * objects.
 */
using System;
using System.Diagnostics;
using System.Reflection;

namespace evrilix.cRM.COM
{
    /// <summary>
    /// Contains company information used as background for the specified company.
    /// </summary>
    public class CompanyInfo : IDisposable
    {
        private System.Object companyInfo;
        private Finalizer finalizer;

        internal CompanyInfo(System.Object companyInfo)
        {
            this.companyInfo	= companyInfo;
            this.finalizer      = new Finalizer(this.companyInfo);
            ObjectRefList.Instance.Add(this);

            // Debug Ausgabe
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Creating CompanyInfo!");
        }

        /// <summary>
        /// Both this destructor and an explicit Dispose reach finalizer.Dispose. Dispose does not
        /// call GC.SuppressFinalize, so after an explicit Dispose this destructor still calls it a
        /// second time later.
        /// </summary>
        ~CompanyInfo()
        {
            this.Dispose();
        }

        /// <summary>
        /// Dispose an instance of companyInfo.
        /// </summary>
        public void Dispose()
        {
            // Debug Ausgabe
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Disposing (by Dispose) CompanyInfo!");

            // If the Finalizer constructor threw, the field is still null when the runtime
            // finalizes the partly built object, and this check keeps Dispose from throwing there.
            if (this.finalizer != null)
            {
                this.finalizer.Dispose();
            }
        }

        #region Properties

        /// <summary>
        /// Checks if CompanyInfoObject is null.
        /// </summary>
        public bool IsNull()
        {
            // True when the wrapped object is null. Check this first, because every property
            // getter calls GetType on the field and throws NullReferenceException when it is null.
            return this.companyInfo == null ? true : false;
        }

        public string AccountNo
        {
            // Pattern for each string getter: InvokeMember with GetProperty reads the member by
            // name at run time and ToString converts the result. A null result makes ToString
            // throw NullReferenceException rather than return null, and a misspelled member name
            // fails only at run time.
            get { return this.companyInfo.GetType().InvokeMember("AccountNo", BindingFlags.GetProperty, null, this.companyInfo, null).ToString(); }
        }

        public string Bank
        {
            get { return this.companyInfo.GetType().InvokeMember("Bank", BindingFlags.GetProperty, null, this.companyInfo, null).ToString(); }
        }

        public string BankCode
        {
            get { return this.companyInfo.GetType().InvokeMember("BankCode", BindingFlags.GetProperty, null, this.companyInfo, null).ToString(); }
        }

        public string City
        {
            get { return this.companyInfo.GetType().InvokeMember("City", BindingFlags.GetProperty, null, this.companyInfo, null).ToString(); }
        }

        public string Company
        {
            get { return this.companyInfo.GetType().InvokeMember("Company", BindingFlags.GetProperty, null, this.companyInfo, null).ToString(); }
        }

        public string Company2
        {
            get { return this.companyInfo.GetType().InvokeMember("Company2", BindingFlags.GetProperty, null, this.companyInfo, null).ToString(); }
        }

        public string Company3
        {
            get { return this.companyInfo.GetType().InvokeMember("Company3", BindingFlags.GetProperty, null, this.companyInfo, null).ToString(); }
        }

        public string Country
        {
            get { return this.companyInfo.GetType().InvokeMember("Country", BindingFlags.GetProperty, null, this.companyInfo, null).ToString(); }
        }

        public string Email
        {
            get { return this.companyInfo.GetType().InvokeMember("Email", BindingFlags.GetProperty, null, this.companyInfo, null).ToString(); }
        }

        public string Extra1
        {
            get { return this.companyInfo.GetType().InvokeMember("Extra1", BindingFlags.GetProperty, null, this.companyInfo, null).ToString(); }
        }

        public string Extra2
        {
            get { return this.companyInfo.GetType().InvokeMember("Extra2", BindingFlags.GetProperty, null, this.companyInfo, null).ToString(); }
        }

        public string Fax
        {
            get { return this.companyInfo.GetType().InvokeMember("Fax", BindingFlags.GetProperty, null, this.companyInfo, null).ToString(); }
        }

        public string IBAN
        {
            get { return this.companyInfo.GetType().InvokeMember("IBAN", BindingFlags.GetProperty, null, this.companyInfo, null).ToString(); }
        }

        public string Internet
        {
            get { return this.companyInfo.GetType().InvokeMember("Internet", BindingFlags.GetProperty, null, this.companyInfo, null).ToString(); }
        }

        public string Logo
        {
            get { return this.companyInfo.GetType().InvokeMember("Logo", BindingFlags.GetProperty, null, this.companyInfo, null).ToString(); }
        }

        public string Phone
        {
            get { return this.companyInfo.GetType().InvokeMember("Phone", BindingFlags.GetProperty, null, this.companyInfo, null).ToString(); }
        }

        public string Street
        {
            get { return this.companyInfo.GetType().InvokeMember("Street", BindingFlags.GetProperty, null, this.companyInfo, null).ToString(); }
        }

        public ListCompanyInfoUserDefined UserDefinedFields
        {
            get { 
                // Unlike the string getters, this result is checked for null, so an absent list
                // comes back as null instead of an exception.
                System.Object listCompanyInfoUserDefined = this.companyInfo.GetType().InvokeMember("UserDefinedFields", BindingFlags.GetProperty, null, this.companyInfo, null);
                if (listCompanyInfoUserDefined != null)
                {               
                    // Each read builds a fresh wrapper with its own Finalizer and registration, so
                    // reading the property twice gives two distinct wrapper instances.
                    return new ListCompanyInfoUserDefined(listCompanyInfoUserDefined);
                }
                else
                {
                    return null;
                }
            }
        }

        public string VatID
        {
            get { return this.companyInfo.GetType().InvokeMember("VatID", BindingFlags.GetProperty, null, this.companyInfo, null).ToString(); }
        }

        public string ZIP
        {
            get { return this.companyInfo.GetType().InvokeMember("ZIP", BindingFlags.GetProperty, null, this.companyInfo, null).ToString(); }
        }

        #endregion

    }
}
