/*
 * Runs the first-start setup of the login database. A wizard collects the choices, and then one of
 * several paths attaches an existing SQL Server database, fills an existing one, creates a new
 * one, or restores one from a backup or move package. A successful path reports the connection
 * string, database type, company key and serialized license back through the FirstStartInfo
 * callbacks. The create and fill paths work through extension methods on a private Session that
 * ends up holding the connection string and type, and they read and overwrite the static server
 * and credential settings in DbServerSelectionInfo. Steps registered in an UndoActions list are
 * rolled back when a later step throws, and every failure ends in a log entry, a message box and a
 * false return.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IxvoTia.OfficeKit.DataBase.Maintenance;
using System.Data.SqlClient;
using static IxvoTia.OfficeKit.DataBase.Maintenance.MSSqlServer;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Plugin;
using System.IO;
using static IxvoTia.OfficeKit.Helpers.OperationThread;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.ErrorHandling;

namespace IxvoTia.WinOfficePro5.DataBase.Facades
{
    using System.Resources;
    using System.Runtime.Serialization;
    using System.Windows.Forms;
    using static IxvoTia.OfficeKit.Plugin.SettingsManager;
    using IxvoTia.WinOfficePro5.DataBase.Wizards.FirstStart;
    using IxvoTia.WinOfficePro5.DataBase.Plugins;
    using IxvoTia.OfficeKit.Remoting.Helpers;
    using IxvoTia.OfficeKit.Logon;
    using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
    using IxvoTia.OfficeKit.Plugin;
    using IxvoTia.OfficeKit.Memento;
    using Wo5.Constants;

    static class FirstStartFacade
    {
        /// <summary>
        /// Holds the type chosen in the last wizard run. It is assigned only after the result has
        /// passed the error and license checks, so a cancelled or early-ended run leaves the
        /// previous value, which is the enum default before any run.
        /// </summary>
        public static FirstStartType FirstStartType => firstStartType;
        private static FirstStartType firstStartType;

        /// <summary>
        /// True for the whole run, wizard display included. It is reset in the outer finally, so it
        /// is false again after an error or an early return.
        /// </summary>
        public static bool IsInsideFirstStart { get; internal set; }
        /// <summary>
        /// Returns true only when the wizard is confirmed with Yes and the chosen path completes.
        /// Cancellation, a missing license, a blank backup path, an invalid restore server, an
        /// unknown type or any exception give false. On the attach path the callbacks are filled
        /// before the shared folder check, so they can already hold values when false comes back.
        /// </summary>
        public static bool FirstStart(FirstStartInfo Callbacks, PluginColorStyle PCS,  MainLicense MainLicense = null)
        {
            // The watcher wraps the whole run including the wizard, and it is disposed only after
            // the finally below has reset IsInsideFirstStart.
            using (var s = new AssemblyLoadResolveWatcher("FirstStartAssemblyResolve.info"))
            {
                IsInsideFirstStart = true;
                try
                {

                    var GlobSettingPairs = new List<KeyValuePair<IxvoTia.OfficeKit.Plugin.SettingsManager.GlobalSetting, object>> { };

                    // The wizard receives the license and color style. Its Result is read only
                    // after the dialog returns Yes.
                    var FirstStart = new FirstStartWizard(MainLicense, PCS);
                    if (FirstStart.ShowDialog() == KitDialogResult.Yes)
                    {
                        IOperationFeedback feedback;
                        UndoActions UndoActions = null;
                        // Progress window with a zero timeout, put into its idle state first. The
                        // inner finally calls Finished on every exit from this block, returns and
                        // rethrows included.
                        feedback = new OperationFeedbackForm("Initiale Datenbankeinrichtung", TimeSpan.Zero);
                        feedback.Idle();
                        // Created before any work starts, so that share and database creation
                        // registered by the helpers can be undone in the catch below.
                        UndoActions = new UndoActions();
                        try
                        {
                            bool Ret = true;

                            // Receives the connection string and database type from the Create,
                            // Fill and CreateConStr extension methods further down.
                            Session result = new Session();
                            
                            var rslt = FirstStart.Result;
                            // TryToHandle as shown always returns false, so any ErrorInformation
                            // in the wizard result ends the run here with false.
                            if (rslt.ErrorInformation != null && !result.TryToHandle(rslt))
                                return false;

                            // Every path needs the license: each one serializes it into the
                            // callbacks, and the blob check further down depends on it.
                            if (rslt.MainLicense == null)
                                return false;

                            // The type is stored only once the result has passed the error and
                            // license checks above.
                            firstStartType =  rslt.FirstStartType;
                            bool FirewallIfLocalFile = false;
                            bool needFirewallRules = false;

                            // Treats the install as single-seat when chosen explicitly, when no
                            // server was given (the local LocalDb instance is used) or when the
                            // server is a LocalDb instance. Single-seat skips share creation and
                            // firewall rules in the create and fill paths, and the flag is also
                            // passed on to RestoreBackup.
                            bool IsEinzelplatz = rslt.InstallType == InstallType.Einzelplatz || rslt.Server2Use == null || MSSqlServer.IsLocalDb(rslt.Server2Use);
                            switch(rslt.FirstStartType)
                            {
                                case FirstStartType.DbAnbinden:
                                case FirstStartType.DbCloudDbAnbinden:
                                    // Only plain attach can request firewall setup: this needs a
                                    // supplied connection string and a server name containing this
                                    // machine's name in any letter case. For example
                                    // "PC01\SQLEXPRESS" on machine "pc01" matches.
                                    if (rslt.FirstStartType == FirstStartType.DbAnbinden)
                                        FirewallIfLocalFile = !string.IsNullOrEmpty(rslt.ConnectionString) && rslt.Server2Use != null && rslt.Server2Use.ToUpper().Contains(Environment.MachineName.ToUpper());
                                    Callbacks.DbType = DataBaseTypes.SqlServer;
                                    // A supplied connection string is used as is. Otherwise one is
                                    // built from the server, database name and credentials, and
                                    // CreateConStrForBenutzerDb also stores it on the session, so
                                    // both targets get the same string.
                                    Callbacks.ConnectionString = result.BenutzerDbConnectionString = !string.IsNullOrEmpty(rslt.ConnectionString) ? rslt.ConnectionString : result.CreateConStrForBenutzerDb(feedback, rslt);
                                    Callbacks.CompanyKey = rslt.CompanyKey;
                                    Callbacks.LicenseBytes = rslt.MainLicense.SerializeToBuffer();

                                    // A temporary access helper asks the database itself for its
                                    // shared folder. It is disposed in the finally even if the
                                    // lookup throws.
                                    var cs = DbAccessHelpers.New("gtCmnShare", result.BenutzerDbConnectionString, DataBaseTypes.SqlServer);
                                    string sharepath;
                                    try
                                    {
                                        sharepath = cs.GetDbSharedFolder();
                                    }
                                    finally
                                    {
                                        cs?.Dispose();
                                    }
                                    // Without a shared folder the license blob cannot be written,
                                    // so the attach aborts with a message meant for the user.
                                    if (sharepath == null)
                                        throw new FirstStartException("CommonShare Verzeichnis konnte nicht ermittelt werden. Datenbank verfügbar und intakt?");

                                    // When a license exists but no blob was supplied, the write is
                                    // skipped and counts as success. Since the license was checked
                                    // for null earlier, success here means either no blob or a
                                    // completed write into the shared folder.
                                    Ret = ((rslt.MainLicense != null && rslt.MainLicenseBlob == null) || LicenseRefreshFacade.WriteSharedLicenseBlob(rslt.MainLicenseBlob, sharepath));
                                    if (!Ret) throw new FirstStartException("LicenseBlob konnte nicht in CommonShare geschrieben werden! Dieser lautet: " + sharepath);
                                    // Ret is already true at this point, so this only checks that
                                    // the session holds a non-empty connection string.
                                    Ret &= !string.IsNullOrEmpty(result.BenutzerDbConnectionString);
                                    if (!Ret) throw new FirstStartException("Es wurde kein ConnectionString für die Benutzer-Datenbank gefunden!");
                                    break;
                                case FirstStartType.DbBefuellen:
                                    // Fill path: the database already exists on the server and
                                    // only gets its structure. needFirewallRules comes back true
                                    // when a network share was created.
                                    Ret = BenutzerDbBefuellen(feedback, rslt, result, IsEinzelplatz, Callbacks, UndoActions, out needFirewallRules);
                                    break;
                                case FirstStartType.DbAusBackupWiederherstellen:
                                case FirstStartType.DbAusUmzugspaketWiederherstellen:
                                    {
                                        var BackupFile = rslt.BackupFile;
                                        // Both restore kinds need a backup file. A blank path ends
                                        // the run before anything is created.
                                        if (string.IsNullOrWhiteSpace(BackupFile))
                                            return false;

                                        // A target database that does not exist yet is created
                                        // first; this also fills the callbacks and registers undo
                                        // steps. As shown, BenutzerDbErzeugen either returns true
                                        // or throws, so a failed creation reaches the catch rather
                                        // than this return.
                                        if (!rslt.DataBaseExists)
                                            if (!BenutzerDbErzeugen(feedback, rslt, result, IsEinzelplatz, Callbacks, UndoActions, out needFirewallRules))
                                                return false;

                                        // No server means the local LocalDb instance is the
                                        // restore target.
                                        var Server = rslt.Server2Use == null ? MSSqlServer.GetLocalDbInstanceServer() : rslt.Server2Use;
                                        // Validation also yields the server type that is used to
                                        // build the connection string.
                                        if (!MSSqlServer.IsServerValid(Server, out var Type))
                                            return false;
                                        // Wizard credentials are used only when both user and
                                        // password are non-empty. Otherwise the credential already
                                        // stored in DbServerSelectionInfo is reused, which
                                        // BenutzerDbErzeugen above may just have set.
                                        var ActLogon = !string.IsNullOrEmpty(rslt.UserID) && !string.IsNullOrEmpty(rslt.Password)
                                                        ? new SqlCredential(rslt.UserID, rslt.Password.ToSecureString())
                                                        : DbServerSelectionInfo.SqlCredential;
                                        string BenutzerDbConnStr = !string.IsNullOrEmpty(rslt.ConnectionString) ? rslt.ConnectionString
                                                                                                               : MSSqlServer.GetConnectionString(Type, Server, rslt.DataBaseName, ActLogon, false, true);

                                        feedback.SendMessage("DatenbankManager bereitstellen");
                                        // The database manager plugin is created through the local
                                        // loader for the target connection. The as cast yields
                                        // null if the instance is not a DbManager.
                                        var DbManager = IxvoTia.OfficeKit.RemoteLoader.Loader.GetLocalLoader().CreatePluginInstance("KIT.DataBaseManager.Default", DataBaseTypes.SqlServer, BenutzerDbConnStr) as DbManager;
                                        feedback.SendMessage("DatenbankManager verfügbar", KitMessageType.Notification);

                                        // These static settings on DbBackupFacade are assigned
                                        // just before the restore call and stay set afterwards.
                                        DbBackupFacade.PCS = PCS;
                                        DbBackupFacade.RestoreServer = Server;

                                        // The restore runs through OperationThread and keeps the
                                        // same feedback window open. Its object result is cast to
                                        // bool.
                                        Ret = (bool)OperationThread.PerformOperationWait_KeepFeedback(new Func<IOperationFeedback, bool>((IOperationFeedback fb) =>
                                        {
                                            return DbBackupFacade.RestoreBackup(null, fb, BackupFile, IsEinzelplatz, DbManager, BenutzerDbConnStr);
                                        }), feedback);
                                        // A failed restore undoes what was registered, such as a
                                        // database just created, and leaves with Ret false. That
                                        // skips the firewall step and returns false.
                                        if (!Ret)
                                        {
                                            UndoActions.UndoAll();
                                            break;
                                        }

                                        // The callbacks are set only after a successful restore.
                                        // They overwrite anything BenutzerDbErzeugen stored, using
                                        // the restore connection string.
                                        Callbacks.ConnectionString = BenutzerDbConnStr;
                                        Callbacks.DbType = DataBaseTypes.SqlServer;
                                        Callbacks.CompanyKey = rslt.CompanyKey;
                                        Callbacks.LicenseBytes = rslt.MainLicense.SerializeToBuffer();
                                        break;
                                    }
                                case FirstStartType.DbErzeugen:
                                    Ret = BenutzerDbErzeugen(feedback, rslt, result, IsEinzelplatz, Callbacks, UndoActions, out needFirewallRules);
                                    break;
                                // Any other wizard type ends the run with false.
                                default:
                                    return false;
                            }
                            // Firewall and protocol setup runs only after success, for a local
                            // attach or for a create or fill path that made a network share.
                            // rslt.Server2Use may be null here.
                            if (Ret)
                            {
                                if (FirewallIfLocalFile || needFirewallRules)
                                {
                                    MSSqlServer.EnsureFirewallAndProtocol(rslt.Server2Use);
                                }
                            }
                            return Ret;
                        }
                        catch (Exception ex)
                        {
                            // The diagnostics are attached before the undo, so they travel with
                            // the rethrown exception to the outer catch, which logs them.
                            ex.Data.Add("DebugInfo", ex.GetDebugInfo());
                            // Calls the private ToString overload below, which formats the wizard
                            // result.
                            ex.Data.Add("WizardSettings", ToString(FirstStart.Result));
                            System.Diagnostics.Trace.TraceError("FirstStartException:{0}{1}", Environment.NewLine, ex.GetDebugInfo());

                            if (UndoActions != null)
                            {
                                try
                                {
                                    UndoActions.UndoAll();
                                }
                                catch (Exception ex2)
                                {
                                    // If the undo itself fails, both messages are recorded and the
                                    // original exception is rethrown with its stack trace
                                    // preserved. The outer catch uses the Undo-Error key to add a
                                    // note to the message box.
                                    ex.Data.Add("Undo-Error", "Das Rückgängig machen der Benutzerdatenbank-Erzeugung ist fehlgeschlagen:" + Environment.NewLine + ex2.Message);
                                    ex.Data.Add("Undo-Error-Full", ex2.GetDebugInfo());
                                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex).Throw();
                                }
                            }
                            // After a successful undo, the original exception goes on unchanged to
                            // the outer catch.
                            throw;
                        }
                        finally
                        {
                            feedback.Finished();
                        }
                    }
                    // Reached when the wizard was not confirmed with Yes.
                    return false;
                }
                catch (Exception ex)
                {
                    // Every failure, wizard errors included, is first written to FirstStart.err.
                    ErrorHandler.WriteMessageFileToLog("FirstStart.err", ex.GetDebugInfo());
                    // Only FirstStartException messages are shown to the user. Any other
                    // exception, InvalidProgramException included, gets the generic support
                    // message.
                    if (ex is FirstStartException)
                    {
                        string Message = ((FirstStartException)ex).Message;
                        if (ex.Data.Contains("Undo-Error"))
                        {
                            Message += Environment.NewLine + Environment.NewLine + "Teile der fehlgeschlagenen Einrichtung konnten nicht rückgängig gemacht werden.";
                        }
                        MessageBox.Show("Beim Einrichten der Anmeldedatenbank ist ein Fehler aufgetreten:" + Environment.NewLine + Message, "Ersteinrichtung", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        MessageBox.Show("Beim Einrichten der Anmeldedatenbank ist ein unbekannter Fehler aufgetreten! Bitte wenden Sie sich an den Support!", "Ersteinrichtung", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    return false;
                }
                finally
                {
                    IsInsideFirstStart = false;
                }
            }
        }

        /// <summary>
        /// Creates the login database under MandantVerzeichnis, with an "OF_GlobalShare" folder
        /// below it. For a multi-seat install that folder becomes a network share whose creation is
        /// registered in UndoActions, and firewall rules are requested. It then fills the callbacks
        /// and writes the license blob and the install info into the folder. As shown, it either
        /// returns true or throws.
        /// </summary>
        static bool BenutzerDbErzeugen(IOperationFeedback feedback, IFirstStartWizardResult info,Session result, bool IsEinzelplatz, FirstStartInfo Callbacks, UndoActions UndoActions, out bool needFirewallRules)
        {
            needFirewallRules = false;
            // This throws InvalidProgramException rather than FirstStartException, so the user
            // sees the generic error message.
            if (info.MandantVerzeichnisIsShare)
                throw new System.InvalidProgramException("Das Verzeichnis mit den Datenbankdateien darf nicht auch das Freigabeverzeichnis sein!");

            // For example, MandantVerzeichnis "D:\Daten" gives "D:\Daten\OF_GlobalShare".
            string CommonShare = Path.Combine(info.MandantVerzeichnis, "OF_GlobalShare");
            if (!IsEinzelplatz)
            {
                CommonShare.ToLower();
                // The path returned by CreateMandantShare replaces the local one for every later
                // step.
                CommonShare = UserRequestHandlers.CreateMandantShare<DbDataRights, CommonShareRights>(true, CommonShare, "OF_GlobalShare", UndoActions);
                needFirewallRules = true;
            }
            // Creation runs through OperationThread, reusing the caller's feedback window.
            bool Ret = (bool)OperationThread.PerformOperationWait_KeepFeedback(new Func<IOperationFeedback, bool>((IOperationFeedback fb) =>
            {
                return result.CreateBenutzerDb(fb, info, info.CompanyKey, CommonShare, info.MandantVerzeichnis, UndoActions);
            }), feedback);
            if (!Ret)
                throw new FirstStartException("Erzeugen der BenutzerDb fehlgeschlagen!");

            Callbacks.ConnectionString = result.BenutzerDbConnectionString;
            Callbacks.DbType = result.BenutzerDbType;
            Callbacks.CompanyKey = info.CompanyKey;
            // FirstStart checks MainLicense for null before calling this method.
            Callbacks.LicenseBytes = info.MainLicense.SerializeToBuffer();

            Ret = ((info.MainLicense != null && info.MainLicenseBlob == null) || LicenseRefreshFacade.WriteSharedLicenseBlob(info.MainLicenseBlob, CommonShare));
            if (!Ret) throw new FirstStartException("LicenseBlob konnte nicht in CommonShare geschrieben werden! Dieser lautet: " + CommonShare);
            Ret &= !string.IsNullOrEmpty(result.BenutzerDbConnectionString);
            if (!Ret) throw new FirstStartException("Es wurde kein ConnectionString für die Benutzer-Datenbank gefunden!");

            // Writing the install info is the last step. If it throws, the caller's catch undoes
            // the share and the database.
            var InstallInfo = new QuickInstallInfo(info);
            InstallInfo.SerializeToFile(CommonShare);

            return Ret;
        }

        /// <summary>
        /// Follows the same steps as BenutzerDbErzeugen, except that FillBenutzerDb adds the
        /// structure to an existing database instead of creating a new one.
        /// </summary>
        static bool BenutzerDbBefuellen(IOperationFeedback feedback, IFirstStartWizardResult info, Session result,  bool IsEinzelplatz, FirstStartInfo Callbacks, UndoActions UndoActions, out bool needFirewallRules)
        {
            needFirewallRules = false;

                if (info.MandantVerzeichnisIsShare)
                    throw new System.InvalidProgramException("Das Verzeichnis mit den Datenbankdateien darf nicht auch das Freigabeverzeichnis sein!");

                string CommonShare = Path.Combine(info.MandantVerzeichnis, "OF_GlobalShare");
                if (!IsEinzelplatz)
                {
                CommonShare.ToLower();
                CommonShare = UserRequestHandlers.CreateMandantShare<DbDataRights, CommonShareRights>(true, CommonShare, "OF_GlobalShare", UndoActions);
                needFirewallRules = true;
                }
                bool Ret = (bool)OperationThread.PerformOperationWait_KeepFeedback(new Func<IOperationFeedback, bool>((IOperationFeedback fb) =>
                {
                    return result.FillBenutzerDb(fb, info, info.CompanyKey, CommonShare, info.MandantVerzeichnis, UndoActions);
                }), feedback);
                if (!Ret)
                    throw new FirstStartException("Erzeugen der BenutzerDb fehlgeschlagen!");

                Callbacks.ConnectionString = result.BenutzerDbConnectionString;
                Callbacks.DbType = result.BenutzerDbType;
                Callbacks.CompanyKey = info.CompanyKey;
                Callbacks.LicenseBytes = info.MainLicense.SerializeToBuffer();

                Ret = ((info.MainLicense != null && info.MainLicenseBlob == null) || LicenseRefreshFacade.WriteSharedLicenseBlob(info.MainLicenseBlob, CommonShare));
                if (!Ret) throw new FirstStartException("LicenseBlob konnte nicht in CommonShare geschrieben werden! Dieser lautet: " + CommonShare);
                Ret &= !string.IsNullOrEmpty(result.BenutzerDbConnectionString);
                if (!Ret) throw new FirstStartException("Es wurde kein ConnectionString für die Benutzer-Datenbank gefunden!");

                var InstallInfo = new QuickInstallInfo(info);
                InstallInfo.SerializeToFile(CommonShare);

            return Ret;
        }

        /// <summary>
        /// Builds diagnostic text for the exception data, with placeholder 0 as the line break. A
        /// formatting failure returns an error text instead of throwing, so the catch block in
        /// FirstStart is not interrupted.
        /// </summary>
        static string ToString(IFirstStartWizardResult result)
        {
            try
            {
                return string.Format("Wizard-Data:{0}Type: Install: {4} || Wizard: {5}{0}Server:{6} - DataBase:{7}{0}CS: {8}{0}UserID: {9}{0}Share: {1}{0}BasePath{2} (isShare: {3}){0}ErrorInfo: {12}{0}License:{0}{13}{0}Blob: {14}",
                        Environment.NewLine, result.CommonShare, result.MandantVerzeichnis, result.MandantVerzeichnisIsShare, result.InstallType, result.FirstStartType,
                        result.Server2Use, result.DataBaseName, result.ConnectionString, result.UserID, result.Password, Convert.ToBase64String(result.CompanyKey), result.ErrorInformation,
                        result.MainLicense,
                        result.MainLicenseBlob);

            }
            catch(Exception ex)
            {
                return "Fehler bei Ausgabe WizardResult:" + Environment.NewLine + ex.GetDebugInfo();
            }
        }

        /// <summary>
        /// Returns false without looking at its arguments, so FirstStart treats any wizard error
        /// information as unhandled.
        /// </summary>
        static bool TryToHandle(this Session result, IFirstStartWizardResult info)
        {
            return false;
        }

        /// <summary>
        /// Without a base path, the application data path for the DB section is used. The file name
        /// is built with an empty name part.
        /// </summary>
        static string GetDBBenutzerPath(string BenutzerDbBasePath = null)
        {
            if (String.IsNullOrEmpty(BenutzerDbBasePath))
                BenutzerDbBasePath = OfficeKitHelpers.GetApplicationDataPath(Wo5Consts.PrgSectionDB);

            return MSSqlServer.CreateFullUserDbFileName(BenutzerDbBasePath, "");
        }
        /// <summary>
        /// Determines the server type: LocalDb when no server is given or the name is a LocalDb
        /// instance, otherwise the type from validation. It then stores the server and credentials
        /// in DbServerSelectionInfo and creates the database in the directory of the computed file
        /// path. Returns false for an invalid server or when CreateNewUserDB returns null; on
        /// success the returned connection string is stored on the session.
        /// </summary>
        static bool CreateBenutzerDb(this Session session, IOperationFeedback Feedback, IFirstStartWizardResult info, byte[] CompanyKey, string CommonShare, string BenutzerDbBasePath = null, UndoActions UndoActions = null)
        {
            Feedback.SendMessage("Server-Typ überprüfen.");
            ServerType ActType;
            if (info.Server2Use == null)
            {
                ActType = ServerType.SqlServerExpressLocalDb;
            }
            else
            {
                Feedback.SendMessage("Server-Typ überprüfen für: " + info.Server2Use, KitMessageType.Notification);
                if (MSSqlServer.IsLocalDb(info.Server2Use))
                    ActType = ServerType.SqlServerExpressLocalDb;
                else if (!MSSqlServer.IsServerValid(info.Server2Use, out ActType))
                    return false;
            }
            Feedback.SendMessage("Server-Typ überprüft: " + ActType.ToString(), KitMessageType.Notification);

            Feedback.SendMessage("Datenbank-Pfad erzeugen." + ActType.ToString());
            string DbFile = GetDBBenutzerPath(BenutzerDbBasePath);
            Feedback.SendMessage("Datenbank-Pfad erzeugt: " + DbFile, KitMessageType.Notification);

            // The stored credential is kept only when both user and password are null; otherwise
            // it is replaced. The value lasts beyond this call, and the restore path in FirstStart
            // reads it.
            DbServerSelectionInfo.SqlCredential = (info.UserID == null && info.Password == null ? DbServerSelectionInfo.SqlCredential : new SqlCredential(info.UserID, info.Password.ToSecureString()));

            // With no server given, the previously stored server name and type stay unchanged.
            if (info.Server2Use != null)
            {
                DbServerSelectionInfo.SqlServerName = info.Server2Use;
                DbServerSelectionInfo.SqlServerType = ActType;
            }
            // UseAccessDb is forced to false, so every type choice below resolves to SqlServer.
            DbServerSelectionInfo.UseAccessDb = false;

            Feedback.SendMessage("Anmeldedatenbank erzeugen." + ActType.ToString());

            string Res = UserRequestHandlers.CreateNewUserDB(Feedback, Path.GetDirectoryName(DbFile), info.DataBaseName, DbServerSelectionInfo.UseAccessDb ? DataBaseTypes.MSAccess : DataBaseTypes.SqlServer, "", CommonShare, CompanyKey, UndoActions);
            if (Res == null)
                return false;
            Feedback.SendMessage("Anmeldedatenbank erzeugt.", KitMessageType.Notification);

            session.BenutzerDbConnectionString = Res;
            session.BenutzerDbType = DbServerSelectionInfo.UseAccessDb ? DataBaseTypes.MSAccess : DataBaseTypes.SqlServer;

            return true;
        }

        /// <summary>
        /// Stores the same static settings as CreateBenutzerDb, but sets the server type to
        /// SqlServer without validating the server. It then builds the connection string from
        /// DbServerSelectionInfo and creates the structure inside the existing database. When
        /// Server2Use is null, the stored server name and type are used.
        /// </summary>
        static bool FillBenutzerDb(this Session session, IOperationFeedback Feedback, IFirstStartWizardResult info, byte[] CompanyKey, string CommonShare, string BenutzerDbBasePath = null, UndoActions UndoActions = null)
        {
            DbServerSelectionInfo.SqlCredential = (info.UserID == null && info.Password == null ? DbServerSelectionInfo.SqlCredential : new SqlCredential(info.UserID, info.Password.ToSecureString()));

            if (info.Server2Use != null)
            {
                DbServerSelectionInfo.SqlServerName = info.Server2Use;
                DbServerSelectionInfo.SqlServerType = ServerType.SqlServer;
            }
            DbServerSelectionInfo.UseAccessDb = false;

            Feedback.SendMessage("Anmeldedatenbank befüllen.");

            string Res = MSSqlServer.GetConnectionString(DbServerSelectionInfo.SqlServerType, DbServerSelectionInfo.SqlServerName, info.DataBaseName, DbServerSelectionInfo.SqlCredential, false, true);
            UserRequestHandlers.CreateNewUserDbStructure(Feedback, Res, DbServerSelectionInfo.UseAccessDb ? DataBaseTypes.MSAccess : DataBaseTypes.SqlServer, CommonShare, CompanyKey);
            if (Res == null)
                return false;
            Feedback.SendMessage("Anmeldedatenbank befüllen.", KitMessageType.Notification);

            session.BenutzerDbConnectionString = Res;
            session.BenutzerDbType = DbServerSelectionInfo.UseAccessDb ? DataBaseTypes.MSAccess : DataBaseTypes.SqlServer;

            return true;
        }
        /// <summary>
        /// Builds a connection string for an existing database. Wizard credentials are used when
        /// either user or password is non-empty, and the wizard server name when it is not blank;
        /// otherwise the stored values are used. An invalid server throws a plain Exception, which
        /// leads to the generic message. FirstStart calls this without DoStructureCheck, so no
        /// structure check runs there.
        /// </summary>
        static string CreateConStrForBenutzerDb(this Session session, IOperationFeedback Feedback, IFirstStartWizardResult info, bool DoStructureCheck = false)
        {
            var Logon = string.IsNullOrEmpty(info.UserID) && string.IsNullOrEmpty(info.Password)
                            ? DbServerSelectionInfo.SqlCredential
                            : new SqlCredential(info.UserID, info.Password.ToSecureString());

            ServerType srvType;
            string Server = string.IsNullOrWhiteSpace(info.Server2Use) ? DbServerSelectionInfo.SqlServerName : info.Server2Use;
            if(!MSSqlServer.IsServerValid(Server, out srvType))
                throw new Exception("Ungültiger Server!");

            string sRes = string.Empty;
            sRes = MSSqlServer.GetConnectionString(srvType, Server, info.DataBaseName, Logon, false, true);

            session.BenutzerDbConnectionString = sRes;
            session.BenutzerDbType = DataBaseTypes.SqlServer;

            if (DoStructureCheck)
            {
                // The helper forwards its messages to the feedback window when one is given, and
                // it is disposed after the check.
                using (var helper = DbAccessHelpers.New("", sRes, DataBaseTypes.SqlServer))
                {
                    if (Feedback != null)
                        helper.Message += Feedback.SendMessageHandler;
                    DataBaseWinOffice5Benutzer.CheckStructure(helper, DbStructureUpdateUtil.Create());
                }
            }

            return sRes;
        }

        
        /// <summary>
        /// Holds the connection string and database type written by the extension methods.
        /// FirstStart reads the connection string for its checks and the callbacks.
        /// </summary>
        class Session
        {
            public string BenutzerDbConnectionString { get; set; }
            public DataBaseTypes BenutzerDbType { get; set; }
        }

    }

    /// <summary>
    /// Marks failures whose Message is meant for the user: FirstStart's outer catch shows it in the
    /// error box. The protected constructor rebuilds the exception from serialized data.
    /// </summary>
    [Serializable]
    class FirstStartException : Exception
    {
        public FirstStartException()
        {
        }

        public FirstStartException(string message) : base(message)
        {
        }

        public FirstStartException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected FirstStartException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
