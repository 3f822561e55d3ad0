/*
 * Session object passed between the refresh wizard's stages. It holds the license, its source
 * blob, the chosen method and the identity fields prefilled by the wizard. Setting License always
 * sets LicenseChanged, which the wizard resets after its initial assignment.
 */
using IxvoTia.OfficeKit.Framework.Shared.Wizard;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.WinOfficePro5.DataBase.Facades;
using System;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.RefreshLicenseData
{
    public class RefreshLicenseDataWizardSession : WizardSessionData
    {

        public RefreshLicenseDataWizardSession()
            : this(null)
        { }

        public RefreshLicenseDataWizardSession(RefreshLicenseDataWizardSession InitData)
            : base(InitData)
        {
            if (InitData != null)
            {
                throw new NotImplementedException("TODO: Copy InitData to Instance...");
            }
        }


        internal bool LicenseChanged = false;
        MainLicense license;
        /// <summary>
        /// Any assignment sets LicenseChanged, including null or the same license again.
        /// </summary>
        public MainLicense License
        {
            get
            {
                return this.license;
            }
            set
            {
                this.license = value;
                this.LicenseChanged = true;
            }
        }

        /// <summary>
        /// Read by Stage1 to choose which second stage follows.
        /// </summary>
        internal LicenseMethod Method { get; set; }

        public OnlineLicenseCheckResult CallContext { get; set; }

        public string LicenseUserID { get; set; }
        public string LicenseEmail { get; set; }
        public string LicenseUser { get; set; }

        public System.Guid LicenseGuid { get; set; }

        public string LicenseBlob { get; set; }

    }

}
