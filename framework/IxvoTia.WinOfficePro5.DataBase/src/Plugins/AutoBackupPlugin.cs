using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.RemoteLoader;
using IxvoTia.OfficeKit.LifetimeServices;
using IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO;
using IxvoTia.Wo5.Tools;
using IxvoTia.WinOfficePro5.DataBase.Facades;
using IxvoTia.Wo5.Constants;
using System.Reflection;

namespace IxvoTia.WinOfficePro5.DataBase.Plugins
{
    /// <summary>
    /// Client benutzt es in 2 Sinnvollen Variationen(0.Var = Fehlerhaft):
    ///  1.Var: Nur Benutzer und ServerDb werden an das Plugin übergeben
    ///         ALLE DBs der Servers werden gesichert
    ///  2.Var: UserDb und SystemDb werden an das Plugin übergeben
    ///         Jede Instanz des Plugins sichert nur eine Mandanten-Db
    ///         damit können mehrere Mandanten auf unterschiedliche Zeiten geschedult werden
    /// </summary>
    [ServicePlugin("KIT", "AutoBackup", "Full")]
    public class AutoBackupPlugin : KITDisposableMarshalByRefObject, IModalUIPlugin
    {
        private const string AutoBackupInfo_SubFolder = "AutoBackup-Log";
        private const string AutoBackupConfig_InfoFile = "AutoBackup.ini";
        /// <summary>
        /// Shared by every instance and every client DB on this machine, so two scheduled runs wait
        /// for each other instead of backing up at the same time.
        /// </summary>
        public static string BackupLockFilePath => Path.Combine(
            OfficeKitHelpers.GetApplicationDataPath(Wo5Consts.PrgSectionBase),
            OfficeKitHelpers.GetAssemblyStorageFolder(typeof(AutoBackupPlugin).Assembly),
            "BackupInProgress"
        );

        /// <summary>
        /// Replaces the file as a whole: the old one is deleted first, then it is written under
        /// admin rights. Any failure ends up in the local error log and is never thrown on, so a
        /// broken status file cannot fail the backup run.
        /// </summary>
        private static void WriteAutoBackupInfo(string infoPath, string message)
        {
            try
            {
                DeleteAutoBackupInfo(infoPath);

                using (FileAccessRightsSession<AccessInfo<AutoBackupLogRights>>.New<OFAdmin>(infoPath, true, true))
                {
                    File<OFAdmin>.WriteAllText(infoPath, message);
                }
            }
            catch (Exception e)
            {
                string fileKind = Path.GetFileName(infoPath);

                ErrorHandler.WriteMessageFileToLog(
                    "AutoBackup-Info.err",
                    $"{fileKind} konnte NICHT geschrieben werden.{Environment.NewLine}{Environment.NewLine}Inhalt:{Environment.NewLine}{message}{Environment.NewLine}{Environment.NewLine}Fehler:{Environment.NewLine}{ErrorHandler.GetDebugInfo(e)}",
                    3);
            }
        }
        private static void DeleteAutoBackupInfo(string infoPath)
        {
            if (File<OFAdmin>.Exists(infoPath))
            {
                File<OFAdmin>.Delete(infoPath);
            }
        }
        internal static void WriteBackupKonfiguredFile(string globalSharedFolder, string Folder, DateTime StartTime)
        {
            string configPath = Path.Combine(globalSharedFolder, AutoBackupInfo_SubFolder, AutoBackupConfig_InfoFile);

            // StartTime uses "HH", a 24-hour clock, so 14:30 is written as
            // "14:30".
            string infoContent = $"[AutoBackup]\r\nMode=Daily_DayOfTheWeek\r\nTargetFolder={Folder}\r\nStartTime={StartTime:HH:mm}";

            WriteAutoBackupInfo(configPath, infoContent);
        }
        internal static void RemoveBackupKonfiguredFile(string globalSharedFolder)
        {
            DeleteAutoBackupInfo(Path.Combine(globalSharedFolder, AutoBackupInfo_SubFolder, AutoBackupConfig_InfoFile));
        }

        public AutoBackupPlugin() { }

        /// <param name="DbType">NICHT KIT.Data.SupportedDbServerTypes</param>
        public AutoBackupPlugin(
            OfficeKit.Data.DataBaseTypes DbType, 
            string Connection,
            string Path,
            int BenutzerID,
            byte[] ComputerID,
            byte[] CompanyIDHash,
            MainLicense License)
            : this()
        {
            UserDbType = DbType;
            this.Connection = Connection;
            TargetPath = Path;
            this.BenutzerID = BenutzerID;
            this.CompanyIDHash = CompanyIDHash;
            this.ComputerID = ComputerID;
            this.License = License;
            // Ignores the DbType argument (that one goes to UserDbType) and takes the server kind
            // from the global selection instead.
            DataBaseType = OfficeKit.DataBase.Maintenance.DbServerSelectionInfo.UseAccessDb ?
                                OfficeKit.Data.DataBaseTypes.MSAccess : OfficeKit.Data.DataBaseTypes.SqlServer;
            // Command-line argument 6 is an optional weekday name or number. If it is missing or
            // cannot be parsed, Offset stays at -1, which means run on every day. A failed
            // TryParse sets its out value to default, Sunday, and not to -1.
            string[] args = Environment.GetCommandLineArgs();
            DayOfWeek dayOffset = (DayOfWeek)(-1);
            if (args.Length > 6 && !Enum.TryParse(args[6], out dayOffset)) dayOffset = (DayOfWeek)(-1);
            Offset = dayOffset;
        }

        #region Properties

        /// <summary>
        /// Typ Der Datenbank [siehe Property DataBaseType]
        /// bei angabe der DbType und LoginPath kann verschlüsselt auf DB zugegriffen werden
        /// </summary>
        public OfficeKit.Data.DataBaseTypes UserDbType { get; private set; }
        /// <summary>
        /// Verbindungsstring mit DB ["Provider=Microsoft.Jet.OLEDB.4.0; Data Source=DataPath\OF5KIT.mdb;"]
        /// bei angabe der DbType und LoginPath kann verschlüsselt auf DB zugegriffen werden
        /// </summary>
        public string Connection { get; private set; }
        /// <summary>
        /// Zielpfad Für Sicherung UNC-SharedFolder + "FullOfficeKitBackup_" + to_date(Now, "yyyyMMdd") + "_" + to_date(Now, "yyyyMMdd")
        /// NETZWERKPFAD ist erforderlich
        /// </summary>
        public string TargetPath { get; private set; }
        /// <summary>
        /// BenutzerID der Personen die Datenbank sichert
        /// damit kann in Benutzerdefinierten Code auf Rechte in speziellen Aktionen abgeprüft werden
        /// </summary>
        public int BenutzerID { get; private set; }
        /// <summary>
        /// Hashcode der Firma
        /// </summary>
        public byte[] CompanyIDHash { get; private set; }
        /// <summary>
        /// Hashcode des Computernamen inklusive Computerspezifischer Informationen (Grafikkarte, etc.)
        /// </summary>
        public byte[] ComputerID { get; private set; }
        /// <summary>
        /// Lizensierung von WinOffice-Kit
        /// </summary>
        public MainLicense License { get; private set; }
        /// <summary>
        /// Typ der Datenbank
        /// </summary>
        public OfficeKit.Data.DataBaseTypes DataBaseType { get; private set; }
        /// <summary>
        /// Enthält die KIT-Objekte (COMPILER, UIHANDLER, XMLVALIDATER, XMLCACHE)
        /// </summary>
        public FrameworksGlobalObjects ObjectBag { get; private set; }

        #endregion

        #region IPlugin

        /// <summary>
        /// Die Methode wird nachdem Laden ausgeführt, um das Plugin mit Bestimmten Informations zu versorgen
        /// </summary>
        /// <param name="ObjectBag">Objekt für die Bereitstellung von Objekten der Host</param>
        public void Initialize(OfficeKit.RemoteLoader.PluginHostInfo.PluginInitInfo PluginInit, FrameworksGlobalObjects ObjectBag)
        {
            this.ObjectBag = ObjectBag;
        }
        /// <summary>
        /// Typ/Klasse des Plugins
        /// </summary>
        public Type PluginType { get { throw new NotImplementedException(); } }
        #endregion

        public string Share { get; private set; }

        public DayOfWeek Offset { get; private set; }

        #region IPluginEqualityHandling

        /// <summary>
        /// Gibt "true" zurück wenn das Plugin logisch gleich dem übergebenen entspricht
        /// (wird für Find und FindAll benötigt)
        /// </summary>
        /// <param name="Testee"></param>
        /// <returns></returns>
        public bool IsEqual(IPluginEqualityHandling Testee)
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// Gibt "true" zurück wenn das übergebene Plugin dasselbe ist
        /// </summary>
        /// <param name="Testee"></param>
        /// <returns></returns>
        public bool IsEqualInstance(IPluginEqualityHandling Testee)
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// Gibt "true" zurück wenn die Plugins die selbe Klasse haben
        /// </summary>
        /// <param name="Testee"></param>
        /// <returns></returns>
        public bool IsEqualType(IPluginEqualityHandling Testee)
        {
            throw new NotImplementedException();
        }
        #endregion

        #region IModalServicePlugin
        /// <summary>
        /// Wird aufgerufen, wenn Das Plugin einen Wert zurückgeben muss
        /// </summary>
        public KitDialogResult OpenModal()
        {
            List<Facades.OFDataBaseInfo> dbInfoCollection = null;
            string userName = "<unbekannt>";
            Facades.OFDataBaseInfo myDbInfo = null;
            // Serialises the lock setup with other NetworkFileLock users in this process before
            // the network lock file is acquired.
            lock (NetworkFileLock.FileLocks)
            {
                NetworkFileLock backupLock;
                try
                {
                    myDbInfo = BenutzerDbFacade.GetMandantInfoForBenutzerDb(Connection);
                    // Set before the lock is taken, so the status files written on a lock timeout
                    // can already go to the shared folder.
                    Share = Path.Combine(myDbInfo.SharedFolder, AutoBackupInfo_SubFolder);

                    // Waits up to 5 minutes for a running backup on another machine. A lock older
                    // than 6 hours appears to count as stale. A timeout skips this run with a fail
                    // file and Continue.
                    backupLock = new NetworkFileLock(BackupLockFilePath, TimeSpan.FromMinutes(5), false, null, new TimeSpan?(TimeSpan.FromHours(6)));
                }
                catch (TimeoutException e)
                {
                    WriteAutoBackupFailInfo(e);
                    return KitDialogResult.Continue;
                }

                using (backupLock)
                    try
                    {
                        // Checked only after the lock is held, so a day that is not the backup day
                        // returns OK without writing any status file.
                        if (Offset != (DayOfWeek)(-1))
                            if (DateTime.Today.DayOfWeek != Offset)
                                return KitDialogResult.OK;

                        Facades.OFDataBaseInfo[] dbInfos = BenutzerDbFacade.GetMandantInfosForBackup(myDbInfo, ObjectBag.DataBaseManager as DbManager);
                        dbInfoCollection = new List<Facades.OFDataBaseInfo>(dbInfos.Length + 1);
                        // Always backs up the user's own client DB first, followed by every DB the
                        // facade adds for it.
                        dbInfoCollection.Add(myDbInfo);
                        dbInfoCollection.AddRange(dbInfos);

                        userName = BenutzerDbFacade.GetUserName(BenutzerID, Connection);
                        Tuple<string, int> backupCreator = new Tuple<string, int>(userName, BenutzerID);

                        // A true result alone does not count as success. The target file must
                        // exist and have been written less than 2 hours ago, so an old file left
                        // at the same path is not reported as a new backup.
                        if (DbBackupFacade.CreateFullBackup(dbInfoCollection, backupCreator, TargetPath, true))
                            if (File.Exists(TargetPath))
                                if ((DateTime.Now.Subtract(File.GetLastWriteTime(TargetPath)).TotalHours < 2))
                                {
                                    WriteAutoBackupSuccessInfo();

                                    // Abort means success here. None means the backup reported
                                    // failure or no new file was found, and Continue means an
                                    // exception was thrown. Callers depend on this mapping.
                                    return KitDialogResult.Abort;
                                }

                        WriteAutoBackupFailInfo();
                        return KitDialogResult.None;
                    }
                    catch (Exception e)
                    {
                        // Unwraps at most one thread wrapper and then one reflection wrapper, in
                        // that order, so the log shows the real cause.
                        if (e is OperationThreadException)
                            e = e.InnerException;
                        if (e is TargetInvocationException)
                            e = e.InnerException;

                        WriteAutoBackupFailInfo(e);

                        ErrorHandler.WriteMessageFileToLog("AutoBackup.err",
                            $@"Backup-Ziel: {TargetPath}{Environment.NewLine}Backup-Creator: {userName} (ID: {BenutzerID}){Environment.NewLine}Backup-Items: {(dbInfoCollection != null ? string.Join(", ", dbInfoCollection.Select(i => i.AnzeigeName).ToArray()) : "<keine DbInfos>")}{Environment.NewLine}{Environment.NewLine}Fehler:{Environment.NewLine}{ErrorHandler.GetDebugInfo(e)}",
                                3);

                        return KitDialogResult.Continue;
                    }
            }
        }

        /// <summary>
        /// Schreibt mit Elevated Rights eine Info-Datei, wenn Auto-Backup nicht erfolgreich erstellt werden konnte
        /// </summary>
        /// <param name="e"></param>
        private void WriteAutoBackupFailInfo(Exception e = null)
        {
            string message = $@"FAILED{Environment.NewLine}AutoBackup konnte NICHT geschrieben werden am {DateTime.Now}{Environment.NewLine}nach {TargetPath}";

            if (e != null)
                message = $"{message}{Environment.NewLine}{Environment.NewLine}Fehler:{Environment.NewLine}{Environment.NewLine}{ErrorHandler.GetDebugInfo(e)}";

            // Share is null when looking up the client info failed before the path was built. In
            // that case the message goes only to the local log.
            if (Share != null)
            {
                string failFile = Path.Combine(Share, "AutoBackup.err");
                WriteAutoBackupInfo(failFile, message);
            }
            else
            {
                ErrorHandler.WriteMessageFileToLog("AutoBackup.err", message, 3);
            }
        }
        /// <summary>
        /// Schreibt mit Elevated Rights eine Info-Datei, wenn Auto-Backup erfolgreich erstellt werden konnte
        /// </summary>
        private void WriteAutoBackupSuccessInfo()
        {
            // Only called after Share was set and TargetPath was confirmed to exist.
            string infoFile = Path.Combine(Share, "AutoBackup.info");
            
            string infoContent = $@"SUCCESS{Environment.NewLine}AutoBackup geschrieben am {File.GetLastWriteTime(TargetPath)}{Environment.NewLine}nach {TargetPath}";

            WriteAutoBackupInfo(infoFile, infoContent);
        }
        #endregion
    }
}
