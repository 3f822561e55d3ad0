/*
 * Holds the state shared by all stages of the plugin test license wizard. It carries identity
 * fields and a call context copied in at registration, plus the License and LicenseBlob results
 * that are read when the wizard finishes.
 */
using IxvoTia.OfficeKit.Logon;
using IxvoTia.OfficeKit.Framework.Shared.Wizard;
using IxvoTia.WinOfficePro5.DataBase.Wizards.RefreshLicenseData;
using System;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.PluginTestLicense
{
    public class PluginTestLicenseWizardSession : WizardSessionData
    {
        #region geerbte Eigenschaften
        /// <summary>
        /// The wizard clears this flag right after its initial assignment of License.
        /// </summary>
        internal bool LicenseChanged;

        internal LicenseMethod Method { get; set; }

        #endregion

        public PluginTestLicenseWizardSession() : this(null)
        {
        }

        public PluginTestLicenseWizardSession(PluginTestLicenseWizardSession InitData) : base(InitData)
        {
        }

        #region Ergebnisdaten
        /// <summary>
        /// Any assignment, even of null or of the same object, sets LicenseChanged to true.
        /// </summary>
        public MainLicense License { get { return license; } set { license = value; LicenseChanged = true;  } }
        MainLicense license = null;

        public OnlineLicenseCheckResult CallContext { get; set; }
        public string LicenseUserID { get; set; }
        public string LicenseEmail { get; set; }
        public string LicenseUser { get; set; }
        public Guid LicenseGuid { get; set; }

        public string LicenseBlob { get; set; }

        public string LizenzKennung { get; set; }
        public int? Level { get; set; }
        #endregion
    }
}
