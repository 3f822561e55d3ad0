/*
 * Handles the setup tasks a user triggers: creating a new user database or data database and
 * building its structure, migrating older data databases through the Import routines, turning a
 * local directory into a network share with access rights, and picking files or folders in dialogs
 * with optional UNC conversion. Each create method first creates the physical database, then
 * builds a connection string for the database type, opens a DbAccess, routes its messages to the
 * feedback object and runs structure checks and inserts in a fixed order before closing. When
 * UndoActions are passed, callbacks are pushed that remove created folders or shares. Results come
 * back as connection strings or paths, and failures show up as message boxes, exceptions, false or
 * null.
 */
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.DataBase.Migration;
using IxvoTia.OfficeKit.Helpers;
using static IxvoTia.OfficeKit.Helpers.OperationThread;
using static IxvoTia.OfficeKit.Plugin.SettingsManager;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Windows.Forms;
using IxvoTia.WinOfficePro5.DataBase.NetworkHelper;
using IxvoTia.OfficeKit.DataBase.Maintenance;
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.Remoting;
using IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO;
using IxvoTia.WinOfficePro5.DataBase.Properties;

namespace IxvoTia.WinOfficePro5.DataBase
{
       #region UserRequests

    /// <summary>
    /// Static handlers for the setup steps, plus the WNetGetUniversalName import and the MyUNC
    /// class that SelectFile and SelectFolder use to turn a path on a mapped drive into its UNC
    /// form.
    /// </summary>
    internal static class UserRequestHandlers
    {
        #region

        //received from http://www.pinvoke.net/default.aspx/mpr/WNetGetUniversalName.html
        [DllImport("mpr.dll")]
        [return: MarshalAs(UnmanagedType.U4)]
        private static extern int WNetGetUniversalName(
            string lpLocalPath,
            uint dwInfoLevel,
            IntPtr lpBuffer,
            ref uint lpBufferSize);

        /// <summary>
        /// For detailed structure of the returned result is described in:
        /// http://msdn.microsoft.com/en-us/library/aa365247(VS.85).aspx
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        [Serializable]
        class MyUNC
        {
            /// <summary>
            /// Consists of the local path converted to a UNC form.
            /// http://msdn.microsoft.com/en-us/library/aa365249(VS.85).aspx
            /// </summary>
            [MarshalAs(UnmanagedType.LPStr)]
            public string UniversalName = null;

            /// <summary>
            /// Used with network resources only,
            /// and it consists of the local device name (for example, "F:") to which a UNC connection is made.
            /// For the UniversalName information level, this member is NULL
            /// if the local path does not translate to a connection.
            /// http://msdn.microsoft.com/en-us/library/aa385344(VS.85).aspx
            /// </summary>
            [MarshalAs(UnmanagedType.LPStr)]
            public string ConnectionName = null;

            /// <summary>
            /// It is used with network resources only,
            /// and it consists of the portion of the local path that remains after the local device name.
            /// For the UniversalName information level, this member is NULL
            /// if the local path does not translate to a connection.
            /// E.g. local file path:
            /// "F:\AllDevelopment\MyProject" and given "F:" as the device,
            /// than the RemainingPath="\AllDevelopment\MyProject"
            /// </summary>
            [MarshalAs(UnmanagedType.LPStr)]
            public string RemainingPath = null;
        }
        #endregion

        /// <summary>
        /// Creates the user database through DataBaseWinOffice5Benutzer.CreateDB, builds a
        /// connection string for the database type, lets CreateNewUserDbStructure fill in the
        /// structure, and returns that connection string. Access databases get an Access 2000
        /// string with the password, and SQL Server uses the server, type and credential held in
        /// DbServerSelectionInfo.
        /// </summary>
        internal static string CreateNewUserDB(IOperationFeedback Feedback, string BenutzerDbDirectory, string BenutzerDbName, DataBaseTypes DbType, string Password, string CommonShare, byte[] CompanyKey, UndoActions UndoActions = null)
        {
            var newDb = DataBaseWinOffice5Benutzer.CreateDB(Feedback, BenutzerDbDirectory, BenutzerDbName, DbType, Password, UndoActions);
            string conString = null;
            switch (DbType)
            {
                case DataBaseTypes.MSAccess: conString = MSAccess.GetConnectionString(newDb, Password, MSAccess.DbVersions.Access2000); break;
                case DataBaseTypes.SqlServer: conString = MSSqlServer.GetConnectionString(DbServerSelectionInfo.SqlServerType, DbServerSelectionInfo.SqlServerName, newDb, DbServerSelectionInfo.SqlCredential, false, true); break;
                case DataBaseTypes.MYSQL: break;
                default: Debug.Fail(DbType.ToString()); break;
            }
            CreateNewUserDbStructure(Feedback, conString, DbType, CommonShare, CompanyKey);
            return conString;
        }

        internal static void CreateNewUserDbStructure(IOperationFeedback Feedback, string conString, DataBaseTypes DbType, string CommonShare, byte[] CompanyKey)
        {
            // The flag that Open returns is handed back to Close in the finally block, so the
            // close step runs even when a structure step throws.
            using (var dbAccess = DbAccessHelpers.New("DbMig_cNewUserDb", conString, DbType))
            {
                bool needClose = dbAccess.Open();
                try
                {
                    if (Feedback != null)
                    {

                        // Sends every DbAccess message to the feedback handler so progress becomes
                        // visible. Nothing is attached when Feedback is null.
                        dbAccess.Message += Feedback.SendMessageHandler;
                    }

                    IDataBaseUtil util = DbStructureUpdateUtil.Create();

                    // The structure is checked first with the same util instance, and the two
                    // calls after it write into that structure, so they must stay after this call.
                    DataBaseWinOffice5Benutzer.CheckStructure(dbAccess, util);

                    DataBaseWinOffice5Benutzer.SetSharedFolder(dbAccess, util, CommonShare);
                    // Stores the authentication entry built from CompanyKey, which is the last
                    // step of the user database setup.
                    DataBaseWinOffice5Benutzer.InsertAuthentification(dbAccess, false, CompanyKey);
                }
                finally
                {
                    dbAccess.Close(needClose);
                }
            }
        }

        /// <summary>
        /// Same flow as the user database, but MandantName names the new data database and
        /// UniqueDbID is returned. Only Access and SQL Server are accepted, and any other type
        /// throws NotSupportedException after CreateDB has already run.
        /// </summary>
        internal static string CreateNewDatenDB(IOperationFeedback Feedback, List<KeyValuePair<GlobalSetting, object>> GlobalSettingsCollection, string DatenDbDirectory, DataBaseTypes DbType, string Password, string MandantShare, string MandantName, out byte[] UniqueDbID, UndoActions UndoActions)
        {
            var newDb = DataBaseWinOffice5.CreateDB(Feedback, DatenDbDirectory, MandantName, DbType, Password, UndoActions);
            string conString = null;
            switch (DbType)
            {
                case DataBaseTypes.MSAccess: conString = MSAccess.GetConnectionString(newDb, Password, MSAccess.DbVersions.Access2000); break;
                case DataBaseTypes.SqlServer: conString = MSSqlServer.GetConnectionString(DbServerSelectionInfo.SqlServerType, DbServerSelectionInfo.SqlServerName, newDb, DbServerSelectionInfo.SqlCredential, false, true); break;
                default: throw new NotSupportedException(DbType + " wird nicht unterstützt");
            }
            using (var dbAccess = DbAccessHelpers.New("DbMig_cNewDataDb", conString, DbType))
            {
                bool needClose = dbAccess.Open();
                try
                {
                    if (Feedback != null)
                    {

                        dbAccess.Message += Feedback.SendMessageHandler;
                    }

                    IDataBaseUtil util = DbStructureUpdateUtil.Create();
                    DataBaseWinOffice5.CheckStructure(dbAccess, util);
                    // Settings are inserted in two stages, Pre and then Post_WithoutMigration,
                    // both with the same global settings list, before the shared folder and the
                    // mandant name are written.
                    DataBaseWinOffice5.Inserts(dbAccess, util, DataBaseWinOffice5.Insertpoint.Pre, null,
                        GlobalSettingsCollection);
                    DataBaseWinOffice5.Inserts(dbAccess, util, DataBaseWinOffice5.Insertpoint.Post_WithoutMigration,
                        null,
                        GlobalSettingsCollection);

                    DataBaseWinOffice5.SetSharedFolder(dbAccess, util, MandantShare);
                    // The mandant name and the generated unique ID are written into the database,
                    // and the ID comes back through the out parameter. A false result becomes an
                    // InvalidDataException, and the finally block still closes the connection.
                    if (!DataBaseUtils.TryCreateAndInsertMandantName(dbAccess, MandantName, out UniqueDbID, true))
                    {
                        throw new InvalidDataException("MandantName und UniqueID konnten für Db nicht gesetzt werden!");
                    }
                    // Reorganize, check and repair run last, after all inserts and the name have
                    // been written.
                    DataBaseWinOffice5.ReorganizeCheckRepairInsert(dbAccess, util, GlobalSettingsCollection);

                }
                finally
                {
                    dbAccess.Close(needClose);
                }
            }
            return conString;
        }



        /// <summary>
        /// Migrates an old data database in two steps: first into the temporary Access file
        /// Wo5_Migration_Temp.lw inside the newDb directory, then from that file into the final
        /// database with the last flag set to true. Access and SQL Server both take this path. The
        /// connection string from step 2 is returned, or null when step 2 fails.
        /// </summary>
        internal static string Migrate4DataBase(IOperationFeedback Feedback, List<KeyValuePair<GlobalSetting, object>> GlobalSettingsCollection, string oldDb, string newDb, string Password, DataBaseTypes DbType, string oldIniFile, string MandantShare, string MandantName, out byte[] UniqueDbID, UndoActions UndoActions = null)
        {
            // The out parameter has to be set on every path, and a failed step 1 skips the call
            // that would otherwise set it.
            UniqueDbID = null;
            string conString = null;
            bool logoError;
            switch (DbType)
            {
                case DataBaseTypes.MSAccess:
                case DataBaseTypes.SqlServer:
                    string tmpdb = Path.Combine(newDb, "Wo5_Migration_Temp.lw");
                    // Step 1 also reports through logoError whether the old logo files could not
                    // be carried over, and that value later picks the success message.
                    if (Import.WinOffice4xToMSAccess2000(Feedback, GlobalSettingsCollection, oldDb, tmpdb, Password,
                        out conString,
                        oldIniFile, out logoError, UndoActions))
                    {
                        if (Feedback != null) { Feedback.UseMainProcesseFeedback = Feedback.UseSubProcesseFeedback = false; }
                        // Step 2 overwrites conString and sets UniqueDbID from its own out
                        // parameters.
                        if (Import.WinOffice5ToWinOffice51(Feedback, GlobalSettingsCollection, tmpdb, newDb, out conString, MandantShare, MandantName, out UniqueDbID, UndoActions, true))
                        {
                            if (logoError)
                            {
                                MessageBox.Show(
                                    "Die alten Daten wurden importiert." + Environment.NewLine +
                                    "Die alten Logo-Dateien konnten leider nicht übernommen werden!" +
                                    Environment.NewLine + Environment.NewLine +
                                    "Bitte fügen Sie das Logo wieder bei den Eigenen Daten ein.",
                                    "Datenübernahme", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                            else
                            {
                                MessageBox.Show("Die alten Daten wurden importiert.", "Datenübernahme",
                                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                            }
                        }
                        else
                        {
                            // After a failed step 2 the returned connection string is cleared, so
                            // the caller sees null.
                            conString = null;
                            MessageBox.Show("Es ist ein Fehler bei dem Import der alten Daten aufgetreten (Schritt 2)", "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                    else
                    {
                        MessageBox.Show("Es ist ein Fehler bei dem Import der alten Daten aufgetreten (Schritt 1)", "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    break;
                // MYSQL throws directly, while any unknown value also trips Debug.Fail in debug
                // builds before it throws.
                case DataBaseTypes.MYSQL:
                    throw new NotSupportedException(DbType.ToString());
                default:
                    Debug.Fail(DbType.ToString());
                    throw new NotSupportedException(DbType.ToString());
            }
            return conString;
        }
        /// <summary>
        /// Single-step import of a version-5 database with the last flag set to false. On success
        /// both feedback flags are switched off and a success message is shown. The connection
        /// string from the import is returned whatever the outcome.
        /// </summary>
        internal static string Migrate5DataBase(IOperationFeedback Feedback, List<KeyValuePair<GlobalSetting, object>> GlobalSettingsCollection, string oldDb, string newDb, string MandantShare, string MandantName, out byte[] UniqueDbID, UndoActions UndoActions)
        {
            string conString;

            if (Import.WinOffice5ToWinOffice51(Feedback, GlobalSettingsCollection, oldDb, newDb, out conString, MandantShare, MandantName, out UniqueDbID, UndoActions, false))
            {
                if (Feedback != null) { Feedback.UseMainProcesseFeedback = Feedback.UseSubProcesseFeedback = false; }
                MessageBox.Show("Die alten Daten wurden importiert.", "Datenübernahme",
                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
            {
                MessageBox.Show("Es ist ein Fehler bei dem Import der alten Daten aufgetreten", "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return conString;
        }

        /// <summary>
        /// Makes sure dirName refers to a network share and rewrites it to \\Machine\Share form
        /// when it can. Example: dirName "D:\Daten\Firma" with an existing share "Firma" whose path
        /// is "D:\Daten\Firma\" becomes "\\PC01\Firma" on machine PC01. Returns true when the path
        /// is unchanged, already shared or newly shared. Returns false when the user declines or,
        /// outside silent mode, when sharing fails. In silent mode a failure throws IOException
        /// instead.
        /// </summary>
        public static bool SetDirAs_NetShare(ref string dirName, string shareName, string shareDesc, bool Silent = false, UndoActions UndoAction = null)
        {
            DirectoryInfo DI = new DirectoryInfo(dirName);
            if (DI.Root == null)
            {
                return false;
            }

            var driveInfo = new List<string>(Directory<Admin>.GetLogicalDrives());
            var info = NetworkHelpers.AdminEnumNetShares(null);
            // Separators are stripped from both sides, so "C:\" and "C:" compare equal. A root
            // that is not a logical drive, such as a UNC path, skips the share handling, and true
            // is returned with dirName unchanged.
            if (driveInfo.Any(drive => string.Equals(drive.Replace("\\", "").Replace("/", ""), DI.Root.FullName.Replace("\\", "").Replace("/", ""), StringComparison.OrdinalIgnoreCase)))
            {
                bool test = false;
                foreach (var i in info)
                {
                    if (!string.IsNullOrEmpty(i.shi2_path))
                    {
                        DirectoryInfo tmp = new DirectoryInfo(i.shi2_path);
                        // Full paths are compared without trailing separators and ignoring case.
                        // The first matching share wins.
                        if (string.Equals(DI.FullName.TrimEnd('\\', '/'), tmp.FullName.TrimEnd('\\', '/'), StringComparison.OrdinalIgnoreCase))
                        {
                            test = true;
                            dirName = string.Format(@"\\{0}\{1}", Environment.MachineName, i.shi2_netname);
                            break;
                        }
                    }
                }
                if (!test)
                {
                    // Silent mode skips the question and acts as if the answer were Yes. No
                    // returns false so that the caller can pick another directory.
                    if (Silent || DialogResult.Yes == MessageBox.Show(string.Format(
          "Das Verzeichnis{0}{1}{0}ist ein lokales Verzeichnis und keine Netzwerkfreigabe!{0}{0}Wollen Sie das Verzeichnis{0}{1}{0}jetzt freigeben?{0}{0}[JA] Freigabe als '{2}'{0}[NEIN] Ein anderes Verzeichnis auswählen"
                          , Environment.NewLine, DI.FullName, shareName), "Server Installation", MessageBoxButtons.YesNo, MessageBoxIcon.Warning)) //Ordner umwandeln in eine Freigabe
                    {
                        // The directory is created first so that the new share has a target.
                        if (!DI.Exists)
                        {
                            DI.Create();
                        }

                        if (!NetworkHelpers.AddNetShare(DI.FullName, shareName, shareDesc))
                        {
                            if (Silent)
                            {
                                throw new IOException(string.Format("Erzeugen der Freigabe {0} für das Verzeichnis {1} ist fehlgeschlagen!", dirName, shareName));
                            }
                            MessageBox.Show("Die Freigabe ist fehlgeschlagen!", "Netzwerkfreigabe", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return false;
                        }
                        //update altes verzeichnis
                        string sharePathOnMachine = GetSharePathOnMachine(shareName);
                        // The undo callback is registered only once the share exists, and it
                        // deletes the share by name.
                        UndoAction?.Push(() => NetworkHelpers.DeleteNetworkShare(shareName));
                        // Checks that the new share can be reached as \\Machine\Share. If it
                        // cannot, the share stays in place and its undo entry stays registered.
                        if (!Directory<Admin>.Exists(sharePathOnMachine))
                        {
                            string message = string.Format("Erzeugen der Freigabe {0}{1}{0} für das Verzeichnis {0}{2}{0} ist fehlgeschlagen! Verzeichnis nicht gefunden {0}{3}", Environment.NewLine, dirName, shareName, sharePathOnMachine);
                            if (Silent)
                            {
                                throw new IOException(message);
                            }
                            MessageBox.Show(message, "Netzwerkfreigabe", MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
                            return false;
                        }
                        // From here on the caller works with the UNC path of the new share.
                        dirName = sharePathOnMachine;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Example: share name "OF_Muster_Daten" on machine PC01 gives "\\PC01\OF_Muster_Daten".
        /// </summary>
        internal static string GetSharePathOnMachine(string shareName)
        {
            return string.Format(@"\\{0}\{1}", Environment.MachineName, shareName);
        }

        /// <summary>
        /// Shows a single-select open dialog that only accepts existing files, and returns null
        /// when it is cancelled. With returnUNC set, the chosen path is passed to
        /// WNetGetUniversalName at the universal-name level. Only a successful call replaces the
        /// local path with the UNC name, and otherwise the local path is returned.
        /// </summary>
        internal static string SelectFile(string Header, string Filter, string InitDirectory, bool returnUNC)
        {
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.RestoreDirectory = true;
                ofd.Multiselect = false;

                if (!string.IsNullOrEmpty(InitDirectory))
                {
                    ofd.InitialDirectory = InitDirectory;
                }

                ofd.Title = Header;
                ofd.Filter = Filter;
                ofd.CheckFileExists = true;

                if (DialogResult.OK == ofd.ShowDialog())
                {
                    string result = ofd.FileName;
                    if (returnUNC)
                    {


                        if (Debugger.IsAttached) { Debugger.Break(); }
                        // The buffer length in bytes is passed by reference, as the API expects.
                        uint uint_LPNameSize = 2000;
                        IntPtr ptr = Marshal.AllocHGlobal((int)uint_LPNameSize);
                        int int_RetVal = WNetGetUniversalName(
                            ofd.FileName,
                            2,//UNIVERSAL_NAME_INFO_LEVEL,
                            ptr,
                            ref uint_LPNameSize);

                        if (int_RetVal == (int)NetworkHelpers.NET_API_STATUS.NERR_Success)
                        {
                            MyUNC MyUnc = new MyUNC();
                            // Copies the buffer contents into the MyUNC fields, and only
                            // UniversalName is read from them.
                            Marshal.PtrToStructure(ptr, MyUnc);
                            result = MyUnc.UniversalName;
                        }
                        Marshal.FreeHGlobal(ptr);


                    }
                    return result;
                }
            }
            return null;
        }

        /// <summary>
        /// Shows a folder dialog that starts at selectedPath and returns the chosen folder, or null
        /// when the dialog is cancelled. With selectNetwork set, the dialog's private rootFolder
        /// field is written through reflection before the dialog is shown. With returnUNC set, the
        /// UNC conversion works as in SelectFile.
        /// </summary>
        internal static string SelectFolder(string description, string selectedPath, bool returnUNC, bool selectNetwork = false)
        {
            using (var fod = new FolderBrowserDialog())
            {
                fod.ShowNewFolderButton = true;
                fod.Description = description;
                fod.SelectedPath = selectedPath;
                if (selectNetwork)
                {
                    Type type = typeof(FolderBrowserDialog);
                    type
                        .GetField("rootFolder", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                        .SetValue(fod, (Environment.SpecialFolder)18); //18 = network Browser
                }

                if (DialogResult.OK == fod.ShowDialog())
                {
                    string result = fod.SelectedPath;
                    if (returnUNC)
                    {

                        string TmpSelectedPath = fod.SelectedPath;
                        // 2000 characters times the 2-byte char size gives a 4000-byte buffer.
                        uint uint_LPNameSize = (uint)(2000 * Marshal.SizeOf(typeof(char)));
                        IntPtr ptr = Marshal.AllocHGlobal((int)uint_LPNameSize);
                        try
                        {
                            var netRes = (NetworkHelpers.NET_API_STATUS)WNetGetUniversalName(TmpSelectedPath, 2 /*UNIVERSAL_NAME_INFO_LEVEL*/, ptr, ref uint_LPNameSize);
                            // Only status 0 replaces the result, and any other code keeps the
                            // local path. The buffer is freed in the finally block on every path.
                            switch ((uint)netRes)
                            {
                                case 0:
                                    {
                                        MyUNC myUnc = new MyUNC();
                                        Marshal.PtrToStructure(ptr, myUnc);
                                        result = myUnc.UniversalName;
                                        break;
                                    }
                            }
                        }
                        finally
                        {
                            Marshal.FreeHGlobal(ptr);
                        }
                    }
                    return result;
                }
            }
            return null;
        }

        /// <summary>
        /// Builds the folder name from the mandant name, e.g. "Muster" gives the folder and share
        /// "OF_Muster_Daten". When needShare is false, a null share name is passed and only the
        /// folder is created.
        /// </summary>
        internal static string CreateMandantShare<DirectoryRights, ShareRights>(string BaseDirectory, string MandantName, bool needShare)
            where DirectoryRights : RightsCollectionBase, new()
            where ShareRights : RightsCollectionBase, new()
        {
            return CreateMandantShare<DirectoryRights, ShareRights>(BaseDirectory,
                 string.Format(@"OF_{0}_Daten",MandantName),
                needShare ? string.Format("OF_{0}_Daten",MandantName) : null);
        }
        /// <summary>
        /// Joins the base directory and folder name, e.g. "D:\Daten" and "OF_Muster_Daten" give
        /// "D:\Daten\OF_Muster_Daten". This overload passes no UndoActions.
        /// </summary>
        internal static string CreateMandantShare<DirectoryRights, ShareRights>(string BaseDirectory,
            string FileName, string ShareName, bool silent = false)
            where DirectoryRights : RightsCollectionBase, new()
            where ShareRights : RightsCollectionBase, new()
        {
            string MandantSharePath = Path.Combine(BaseDirectory, FileName);
          return  CreateMandantShare<DirectoryRights, ShareRights>(silent, MandantSharePath, ShareName);
            
        }

        /// <summary>
        /// Ensures the folder exists and, with a share name, applies the DirectoryRights security,
        /// shares the folder and sets share permissions. Returns the share path when
        /// SetDirAs_NetShare rewrote it, and the local folder path otherwise.
        /// </summary>
        internal static string CreateMandantShare<DirectoryRights, ShareRights>(bool silent, string MandantSharePath, string ShareName,
            UndoActions UndoActions = null)
            where DirectoryRights : RightsCollectionBase, new()
            where ShareRights : RightsCollectionBase, new()
        {
            List<string> CreatedFolders = new List<string>();
            // The undo callback is registered only when EnsureDirectoryExists returns true. It
            // deletes recursively each folder that the call listed in CreatedFolders and that
            // still exists.
            if (OfficeKitHelpers<Admin>.EnsureDirectoryExists(MandantSharePath, true, CreatedFolders))
            {
                UndoActions?.Push(()=>
                {
                        foreach (var folder in CreatedFolders)
                        {
                            if (Directory<Admin>.Exists(folder))
                            {
                                Directory<Admin>.Delete(folder, true);
                            }
                        }
                    });
                
            }

            if (!string.IsNullOrEmpty(ShareName))
            {
                OfficeKitHelpers<Admin>.AddDirectorySecurity<DirectoryRights>(MandantSharePath);
                var SharePath = MandantSharePath;
                SetDirAs_NetShare(ref SharePath, ShareName, string.Format("{0} {1} Netzwerkfreigabe",
                                "Die Unternehmersoftware", "office freund"), silent, UndoActions);
                // SharePath differs from the local path only when SetDirAs_NetShare rewrote it to
                // a share path. Otherwise no share permissions are set.
                if (!MandantSharePath.Equals(SharePath))
                {
                    if (!ImpersonatorBase.MustNotImpersonate)
                    {
                        // The share ACL grants entries to Everyone, Builtin Power Users, and the
                        // group and account SIDs returned by OFAdmin.
                        var sd = new SharePermissions.SecurityDescriptor(new[]
	                       {
	                            new SharePermissions.ACE(new SecurityIdentifier(WellKnownSidType.WorldSid, null)),
	                            new SharePermissions.ACE(new SecurityIdentifier(WellKnownSidType.BuiltinPowerUsersSid,null)), //SID_AS_STRING (Builtin\Power Users "S-1-5-32-547")
	                            new SharePermissions.ACE(OFAdmin.GetGroupSID()),
	                            new SharePermissions.ACE(OFAdmin.GetSID())
	                        });
                        // The share name is taken from the last segment of the UNC path, e.g.
                        // "\\PC01\OF_Muster_Daten" gives "OF_Muster_Daten".
                        SharePermissions.UpgradeSharePermission(Path.GetFileName(SharePath), sd);
                    }
                    else
                    {
                        // When impersonation must not be used, the permissions are not set here.
                        // Instead a message file is written to the log asking that all users be
                        // given access to the share.
                        ErrorHandler.WriteMessageFileToLog("FreigabeRechte.todo", string.Format(@"Bitte setzten Sie Zugriffsrechte für das Freigabeverzeichnis{0}{1}{0}{2}{0}{0}Alle office freund Nutzer müssen von allen Arbeitsplätzen darauf zugreifen können.", Environment.NewLine, ShareName, MandantSharePath));
                    }
                }
                return SharePath;

            }
            return MandantSharePath;
        }
    }
    #endregion
}
