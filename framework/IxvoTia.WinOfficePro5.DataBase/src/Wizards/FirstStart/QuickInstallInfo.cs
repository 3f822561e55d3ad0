using ImpersonatedIO = IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO;
using IxvoTia.OfficeKit.DataBase.Maintenance;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.OfficeKit.Remoting.Helpers;
using IxvoTia.OfficeKit.Security;
using IxvoTia.WinOfficePro5.DataBase.Facades;
using System;
using System.Data.SqlClient;
using System.IO;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.FirstStart
{
    /// <summary>
    /// QuickInstallInfo is for that clients (SISBoard(correct), Deweb(wrong)), which attach to an existing database, while DbMaintenanceAdmin did not created the database.
    /// The information is gathered from QuickAttachInfo.ini file located on the shared Folder beneath the InstallInfos directory.
    /// If this structure is not available, the clients can not connect, while programming.
    /// </summary>
    internal class QuickInstallInfo : IFirstStartWizardResult, System.ComponentModel.INotifyPropertyChanged
    {
        System.Threading.Tasks.Task ValidationTask;
        string _Display;
        Action<Action> RefreshCallback;

        bool DisplayValidated = false;
        bool? isValid = null;
        const string section = "BenutzerDb";
        /// <summary>
        /// The main license of this installation; may be null.
        /// </summary>
        public MainLicense MainLicense { get; private set; }

        public QuickInstallInfo(MainLicense lic)
        {
            MainLicense = lic;
        }

        public QuickInstallInfo(IFirstStartWizardResult fsr)
        {
            DataBaseName = fsr.DataBaseName;
            MainLicense = fsr.MainLicense;
            Password = fsr.Password;
            UserID = fsr.UserID;
            Server2Use = fsr.Server2Use;
            CompanyKey = fsr.CompanyKey;
            ConnectionString = fsr.ConnectionString;
            _Display = GetDisplay();
        }

        public QuickInstallInfo(IRestoredBenutzerDbInfo bDb, SqlCredential cred)
        {
            DataBaseName = bDb.DbName;
            MainLicense = null;
            Password = cred.Password.ToUnSecureString();
            UserID = cred.UserId;
            Server2Use = bDb.Server;
            CompanyKey = CryptingHelpers.CreateCryptoArray("Ihr Firmenpasswort", 20);
            ConnectionString = MSSqlServer.GetConnectionString(bDb.ServerType, bDb.Server, bDb.DbName, cred, false, true);
            _Display = GetDisplay();
        }
        /// <summary>
        /// The database name
        /// </summary>
        public string DataBaseName { get; private set; }
        /// <summary>
        /// The company password which was set in the firm information of the MainModule.
        /// For encryption of database passwords
        /// </summary>
        public byte[] CompanyKey { get; private set; }
        /// <summary>
        /// path to the commonshare, where the DbAdminTool directory is located.
        /// </summary>
        public string CommonShare { get; private set; }
        /// <summary>
        /// the server which is running the database for this client
        /// </summary>
        public string Server2Use { get; private set; }
        /// <summary>
        /// The master database user. this user is in fact allowed to everything in the database
        /// </summary>
        public string UserID { get; private set; }
        /// <summary>
        /// The password of the master user
        /// </summary>
        public string Password { get; private set; }
        /// <summary>
        /// connectionstring to the database. all necessary common connection parameters are set. application name is missing and has to be set externally separately for each client.
        /// </summary>
        public string ConnectionString { get; private set; }
        /// <summary>
        /// Installationtype is institute
        /// </summary>
        public InstallType InstallType { get { return InstallType.Institute; } }
        /// <summary>
        /// always DbAnbinden, because this is a quickinstall
        /// </summary>
        public FirstStartType FirstStartType { get { return FirstStartType.DbAnbinden; } }
        /// <summary>
        /// Always null
        /// </summary>
        public string MainLicenseBlob { get { return null; } }
        /// <summary>
        /// The common directory as UNC-path
        /// </summary>
        public string MandantVerzeichnis { get { return CommonShare; } }
        /// <summary>
        /// This is always a share (true)
        /// </summary>
        public bool MandantVerzeichnisIsShare { get { return true; } }
        /// <summary>
        /// This is always null.
        /// </summary>
        public ErrorInformation<FirstStartWizard> ErrorInformation { get { return null; } }
        /// <summary>
        /// server and servertype
        /// </summary>
        public string Display
        {
            get
            {
                if (string.IsNullOrEmpty(_Display))
                {
                    _Display = GetDisplay();
                }
                return _Display;
            }
        }
        /// <summary>
        /// true unless the validation of the server failed
        /// </summary>
        public bool DataBaseExists => isValid.HasValue ? isValid.Value : true;
        /// <summary>
        /// always null, this is set for restoring tasks from other resources
        /// </summary>
        public string BackupFile => null;

        string GetDisplay()
        {
            if (DisplayValidated)
            {
                return _Display;
            }
            ValidationTask = System.Threading.Tasks.Task.Run(() =>
            {
                bool serverValid = MSSqlServer.IsServerValid(Server2Use, out MSSqlServer.ServerType type);
                lock (this)
                {
                    if (serverValid)
                    {
                        _Display = MSSqlServer.GetDisplayText(Server2Use, type);
                    }
                    else
                    {
                        _Display = string.Format("{0} (Überprüfung fehlgeschlagen)", Server2Use);
                        isValid = false;
                    }
                    DisplayValidated = true;
                }
                if (RefreshCallback != null)
                {
                    RefreshCallback.Invoke(() =>
                    {
                        OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Display"));
                    });
                }
            });
            return string.Format("{0} (Gültigkeit wird überprüft...)", Server2Use);
        }
        void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs args)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, args);
            }
        }

        /// <summary>
        /// Creates the QuickInstallInfo from the QuickAttachInfo.ini, if this file exists.
        /// </summary>
        /// <param name="SharedFolder">The InstallInfos folder is in this folder.</param>
        /// <returns></returns>
        internal static QuickInstallInfo CreateFromShare(string SharedFolder, Action<Action> RefreshCallback)
        {
            if (!FrameworkSecurityHelper.IsSaveCaller()) { return null; }
            try
            {
                DateTime srvLicenseStampWhenSaved;
                string srvLicenseFileName;

                MainLicense lic = MainLicense.GetLicenseFromSharedBlob(SharedFolder, out srvLicenseStampWhenSaved, out srvLicenseFileName);

                string iniPath = Path.Combine(SharedFolder, "InstallInfos/QuickAttachInfo.ini");

                //return null if file does not exists
                if (!ImpersonatedIO.File<ImpersonatedIO.OFAdmin>.Exists(iniPath)) { return null; }
                ImpersonatedIO.File<ImpersonatedIO.OFAdmin>.GetLastWriteTime(iniPath);

                // fill the fields
                IniFile_InMemory quickInstallIni = new IniFile_InMemory<ImpersonatedIO.OFAdmin>(iniPath, isReadOnly: false, firstStart: true, bubbleExceptions: false);
                QuickInstallInfo instance = new QuickInstallInfo(lic)
                {
                    DataBaseName = quickInstallIni[section, "DataBaseName"],
                    CompanyKey = ConvertToKey(quickInstallIni[section, "CompanyKey"]),
                    CommonShare = quickInstallIni[section, "CommonShare"],
                    Server2Use = quickInstallIni[section, "Server2Use"],
                    UserID = quickInstallIni[section, "UserID"],
                    Password = ConvertToString(quickInstallIni[section, "Password"]),
                    ConnectionString = ConvertToString(quickInstallIni[section, "ConnectionString"])
                };
                lock (instance)
                {
                    instance.RefreshCallback = RefreshCallback;
                    instance._Display = instance.GetDisplay();
                }

                if (String.IsNullOrEmpty(instance.CommonShare))
                {
                    instance.CommonShare = SharedFolder;
                }
                return instance;
            }
            catch { }
            return null;
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// serializes the QuickInstallInfo into the QuickAttachInfo.ini located in the InstallInfos folder beneath the SharedFolder path.
        /// </summary>
        /// <param name="SharedFolder">path to the SharedFolder with the InstallInfos folder inside.</param>
        /// <returns></returns>
        internal bool SerializeToFile(string SharedFolder)
        {
            string iniPath = Path.Combine(SharedFolder, "InstallInfos/QuickAttachInfo.ini");
            using (var session = FileAccessRightsSession<AccessInfo<QuickInitInfoRights>>.New<ImpersonatedIO.OFAdmin>(iniPath, true, true, null))
            {
                IniFile_InMemory ini = new IniFile_InMemory<ImpersonatedIO.OFAdmin>(iniPath, isReadOnly: false, firstStart: true, bubbleExceptions: false);
                ini[section, "ConnectionString"] = Encode(ConnectionString);
                ini[section, "DataBaseName"] = DataBaseName;
                ini[section, "Server2Use"] = Server2Use;
                ini[section, "CompanyKey"] = Encode(CompanyKey);
                ini[section, "CommonShare"] = CommonShare;
                ini[section, "Password"] = Encode(Password);
                ini[section, "UserID"] = UserID;
                ini[section, "ConnectionString"] = Encode(ConnectionString);
                ini.Write();
            }
            return true;
        }

        string Encode(byte[] code)
        {
            return Encode(Convert.ToBase64String(code));
        }

        string Encode(string input)
        {
            return CryptingHelpers.CryptString(input, "InstallInfos/QuickAttachInfo.ini");
        }

        static byte[] ConvertToKey(string iniEntry)
        {
            string keyBase64 = ConvertToString(iniEntry);
            if (!String.IsNullOrEmpty(keyBase64))
            {
                return Convert.FromBase64String(keyBase64);
            }
            return null;
        }

        static string ConvertToString(string iniEntry)
        {
            return CryptingHelpers.DeCryptString(iniEntry, "InstallInfos/QuickAttachInfo.ini");
        }
    }
}
