/*
 * Holds everything the first-start pages collect and hands it to the caller read-only through
 * IFirstStartWizardResult. Every interface member is an explicit implementation that forwards to
 * the matching property, so setters stay reachable only through the class type. CommonShare and
 * UserDbVerzeichnis are computed on each read from the application data path of the database
 * section; CommonShare is the "OF_GlobalShare" subfolder of that path.
 */
using IxvoTia.OfficeKit.DataBase.Maintenance;
using IxvoTia.OfficeKit.Framework.Shared.Wizard;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.OfficeKit.Security;
using System.IO;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.FirstStart
{
    public class FirstStartWizardSession : WizardSessionData, IFirstStartWizardResult
    {
        /// <summary>
        /// this(null) runs first, then DataBaseName is set; the copy constructor does not set
        /// DataBaseName in this class.
        /// </summary>
        public FirstStartWizardSession()
            : this(null)
        {
            DataBaseName = MSSqlServer.GetUserDbName("");
        }

        public FirstStartWizardSession(FirstStartWizardSession InitData) : base(InitData)
        {
        }

        public FirstStartType FirstStartTyp { get; set; }

        /// <summary>
        /// Internal page-to-page state, not part of the result interface.
        /// </summary>
        internal bool ServerTypeSelectionVisited;

        public string CommonShare => Path.Combine(OfficeKitHelpers.GetApplicationDataPath(Wo5.Constants.Wo5Consts.PrgSectionDB), "OF_GlobalShare");

        public string UserDbVerzeichnis => OfficeKitHelpers.GetApplicationDataPath(Wo5.Constants.Wo5Consts.PrgSectionDB);

        public MainLicense MainLicense { get; set; }

        public string MainLicenseBlob { get; set; }

        public string Server2Use { get; set; }

        public bool ServerInitiallySet { get; set; }

        public InstallType InstallType { get; set; }

        public string DataBaseName { get; set; }

        public string UserID { get; set; }

        public string Password { get; set; }

        public string ConnectionString { get; set; }

        public string[] AutoConnectionStrings { get; set; }

        public string MandantVerzeichnis { get; set; }

        public ErrorInformation<FirstStartWizard> ErrorInformation { get; set; }

        public bool MandantVerzeichnisIsShare { get; set; }

        MainLicense IFirstStartWizardResult.MainLicense => MainLicense;

        InstallType IFirstStartWizardResult.InstallType => InstallType;

        /// <summary>
        /// The interface name FirstStartType maps to the property FirstStartTyp.
        /// </summary>
        FirstStartType IFirstStartWizardResult.FirstStartType => FirstStartTyp;

        string IFirstStartWizardResult.DataBaseName => DataBaseName;

        string IFirstStartWizardResult.Server2Use => Server2Use;

        string IFirstStartWizardResult.MainLicenseBlob => MainLicenseBlob;

        string IFirstStartWizardResult.UserID => UserID;

        string IFirstStartWizardResult.Password => Password;

        string IFirstStartWizardResult.ConnectionString => ConnectionString;

        string IFirstStartWizardResult.MandantVerzeichnis => MandantVerzeichnis;

        bool IFirstStartWizardResult.MandantVerzeichnisIsShare => MandantVerzeichnisIsShare;

        ErrorInformation<FirstStartWizard> IFirstStartWizardResult.ErrorInformation => ErrorInformation;

        string IFirstStartWizardResult.CommonShare => CommonShare;

        /// <summary>
        /// Not stored: CreateCryptoArray is called on every read with a fixed literal and a length
        /// argument of 20.
        /// </summary>
        byte[] IFirstStartWizardResult.CompanyKey => CryptingHelpers.CreateCryptoArray("Ihr Firmenpasswort", 20);

        string IFirstStartWizardResult.BackupFile => BackupFile;

        public OnlineLicenseCheckResult LicenseContext { get; set; }

        /// <summary>
        /// Internal setters let only this assembly fill these values.
        /// </summary>
        public string AutoPassword { get; internal set; }

        /// <summary>
        /// When set, the data directory page skips its validation on text changes.
        /// </summary>
        internal QuickInstallInfo QII { get; set; }

        public bool DataBaseExists { get; internal set; }

        bool IFirstStartWizardResult.DataBaseExists => DataBaseExists;

        public string BackupFile { get; internal set; }
    }
}
