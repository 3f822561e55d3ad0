/*
 * Creates the data database for a new company on SQL Server in one of three ways and records the
 * result on a Session object. The three ways are restoring a full backup, creating an empty
 * database, or migrating an existing version 4 or version 5 database. Each way is an extension
 * method on Session that returns whether it succeeded. The create and migrate paths first write
 * server name, server type and any credential into the static DbServerSelectionInfo, because the
 * handlers they call receive an empty connection string. The backup path instead falls back to the
 * credential already stored there.
 */
using IxvoTia.OfficeKit.Helpers;
using static IxvoTia.OfficeKit.Helpers.OperationThread;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.DataBase.Maintenance;
using static IxvoTia.OfficeKit.Plugin.SettingsManager;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Framework.Shared.Wizard;

using System;
using System.Collections.Generic;
using static IxvoTia.OfficeKit.DataBase.Maintenance.MSSqlServer;
using System.Data.SqlClient;
using System.IO;
using IxvoTia.WinOfficePro5.DataBase.Facades;
using IxvoTia.Wo5.GUITools;
using IxvoTia.Wo5.Constants;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.MandantNeu
{
    internal static class DbNeuFacade
    {
        private static string DataDir_PrgSection = Wo5Consts.PrgSectionBase + @"\Daten\";

        internal const DataBaseTypes TargetServerType = DataBaseTypes.SqlServer;

        /// <summary>
        /// Carries results between wizard steps; the nullable type and unique ID fields stay null
        /// until a create method below assigns them, and the Benutzer fields are not written in
        /// this class.
        /// </summary>
        public sealed class Session
        {
            public string BenutzerDbConnectionString { get; set; }
            public DataBaseTypes? BenutzerDbType { get; set; }

            public string DatenDbConString { get; set; }
            public DataBaseTypes? DatenDbType { get; set; }
            public byte[] DatenDbUniqueID { get; set; }
        }

        #region High Level Database Helpers 
        /// <summary>
        /// Restores the backup under a new full database name built from MandantName, then opens it
        /// and brings it up to date. Returns false without touching the session when the restore
        /// fails, and throws InvalidDataException when the company name row cannot be created.
        /// </summary>
        internal static bool CreateDatenDbFromFullBackup(this Session session,
            IOperationFeedback Feedback,
            List<KeyValuePair<GlobalSetting, object>> GlobalSettingsCollection,
            string UebernahmeQuelle, string UebernahmeArchivKey,
            string MandantName, string DbDatenPath, string MandantShare,
            string DbServer, ServerType SqlServerType, 
            bool IsEinzelPlatzInstallation,
            UndoActions UndoActions =  null,
            SqlCredential Credential = null)
        {
            string DBDATENName = MSSqlServer.CreateNewFullDbName(MandantName);
            if (DbBackupFacade.CreateMandantFromBackup(Feedback, UebernahmeQuelle, UebernahmeArchivKey,
                MandantName, DBDATENName,
                DbDatenPath, MandantShare, DbServer, SqlServerType,
                IsEinzelPlatzInstallation,
                UndoActions))
            {
                // A credential passed by the caller wins; otherwise the one held in the shared
                // DbServerSelectionInfo is used.
                if (Credential == null) { Credential = DbServerSelectionInfo.SqlCredential; }
                string conString = MSSqlServer.GetConnectionString(SqlServerType, DbServer, DBDATENName, Credential, false, true);
                const DataBaseTypes dbtype = DataBaseTypes.SqlServer;


                byte[] MandantUniqueID = null;
                using (var dbm = DbAccessHelpers.New("DbMig_cNewDataDb", conString, dbtype))
                {
                    // The value returned by Open is kept so the finally block can hand it back to
                    // Close even when a step below throws.
                    bool bErstVerschluesselt = dbm.Open();
                    try
                    {
                        // Forwards the database helper's progress messages to the caller's
                        // feedback, if one was given.
                        if (Feedback != null) { dbm.Message += Feedback.SendMessageHandler; }

                        var dbdata = DbStructureUpdateUtil.Create();

                        // Order matters: the structure is checked first, then Pre inserts, then
                        // the migration inserts, all sharing the same dbdata instance;
                        // reorganization runs last, after the company name exists.
                        DataBaseWinOffice5.CheckStructure(dbm, dbdata, GlobalSettingsCollection);
                        DataBaseWinOffice5.Inserts(dbm, dbdata, DataBaseWinOffice5.Insertpoint.Pre, null, GlobalSettingsCollection);
                        //Migration from data
                        DataBaseWinOffice5.Inserts(dbm, dbdata, DataBaseWinOffice5.Insertpoint.Post_WithMigration, null, GlobalSettingsCollection);
                        DataBaseWinOffice5.SetSharedFolder(dbm, dbdata, MandantShare);



                        //nicht vergessen Mandantenname in T_Mandant zu setzen falls nicht vorhanden
                        if (!DataBaseUtils.TryCreateAndInsertMandantName(dbm, MandantName, out MandantUniqueID))
                        {
                            throw new InvalidDataException("MandantName und UniqueID konnten für Db nicht gesetzt werden!");
                        }

                        //final actions: reorgs etc.
                        DataBaseWinOffice5.ReorganizeCheckRepairInsert(dbm, dbdata, GlobalSettingsCollection);
                    }
                    finally
                    {
                        // Runs on both success and exception, so a failed step still closes the
                        // database before the exception leaves the method.
                        dbm.Close(bErstVerschluesselt);
                    }
                }



                //Hier die Daten setzen
                session.DatenDbConString = conString;
                // The session is written only after the using block has finished without an
                // exception, so a throw above leaves it unchanged.
                session.DatenDbUniqueID = MandantUniqueID;
                session.DatenDbType = dbtype;
                return true;
            }


            return false;
        }

        /// <summary>
        /// Creates an empty data database through UserRequestHandlers.CreateNewDatenDB; a null
        /// connection string means failure, and the session is then left untouched.
        /// </summary>
        internal static bool CreateDatenDb(this Session session,
            IOperationFeedback Feedback,
            List<KeyValuePair<GlobalSetting, object>> GlobalSettingsCollection,
            string MandantName, string DbDatenPath, string MandantSharePath,
            string DbServer, ServerType SqlServerType,
            UndoActions UndoActions = null,
            SqlCredential Credential = null)
        {
            // These settings stay in the static selection info after the call returns. A null
            // Credential keeps whatever credential was stored there before.
            DbServerSelectionInfo.UseAccessDb = false;
            DbServerSelectionInfo.SqlServerName = DbServer;
            DbServerSelectionInfo.SqlServerType = SqlServerType; //neu auch brauchen da es für Local- bzw Aduit-DB kein SERVERNAME gibt!!!
            if (Credential != null) { DbServerSelectionInfo.SqlCredential = Credential; }
            //DBDATEN
            const DataBaseTypes dbtype = DataBaseTypes.SqlServer;
            byte[] MandantUniqueID = null;

            string conString = UserRequestHandlers.CreateNewDatenDB(Feedback, GlobalSettingsCollection,
                DbDatenPath, dbtype, string.Empty, MandantSharePath, MandantName, out MandantUniqueID, UndoActions);

            if (conString == null) { return false; }
            //Hier die Daten setzen
            session.DatenDbConString = conString;
            session.DatenDbUniqueID = MandantUniqueID;
            session.DatenDbType = dbtype;
            return true;
        }

        /// <summary>
        /// Chooses Migrate4DataBase or Migrate5DataBase by migrateFromVersion4, unpacking a .gz
        /// backup first if needed. Success is judged only by a non-empty connection string on the
        /// session.
        /// </summary>
        internal static bool CreateDatenDbAndMigrateOldData(this Session session,
            IOperationFeedback Feedback,
            List<KeyValuePair<GlobalSetting, object>> GlobalSettingsCollection,
            string DbDatenPath, string MandantSharePath, string MandantName,
           string DbServer, ServerType SqlServerType, 
           string ImportDbPath, bool migrateFromVersion4,
            UndoActions UndoActions = null, 
            SqlCredential Credential = null,
            string InfoWo4xIni = null)
        {
            DbServerSelectionInfo.UseAccessDb = false;
            DbServerSelectionInfo.SqlServerName = DbServer;
            DbServerSelectionInfo.SqlServerType = SqlServerType; //neu auch brauchen da es für Local- bzw Aduit-DB kein SERVERNAME gibt!!!
            if (Credential != null) { DbServerSelectionInfo.SqlCredential = Credential; }

            byte[] MandantUniqueID = null;
            if (migrateFromVersion4)
            {
                // The INI path is passed on only when it names an existing file; otherwise an
                // empty string is used.
                string iniFile = string.Empty;
                if (!string.IsNullOrEmpty(InfoWo4xIni))
                {
                    if (File.Exists(InfoWo4xIni))
                    {
                        iniFile = InfoWo4xIni;
                    }
                    else { iniFile = string.Empty; }
                }

                // The check ignores case, for example "Daten.GZ" lowers to "daten.gz" and matches.
                // A null path skips this branch and is passed straight to the migration.
                if (ImportDbPath != null && ImportDbPath.ToLower().EndsWith(".gz"))
                {
                    string DatenPath;
                    // The backup session supplies the path of the unpacked data in DatenPath and
                    // stays open until the migration call inside the block returns.
                    using (Wo5BackupFacade.GetSession(ImportDbPath, out DatenPath))
                    {
                        session.DatenDbConString = UserRequestHandlers.Migrate4DataBase(Feedback, GlobalSettingsCollection,
                            DatenPath, DbDatenPath,
                            string.Empty, DataBaseTypes.SqlServer, //connectString because "DbServerSelectionInfo" knows about connectString and type and server !!! ''
                            iniFile,
                            MandantSharePath, MandantName, out MandantUniqueID, UndoActions);
                    }
                }
                else
                {
                    session.DatenDbConString = UserRequestHandlers.Migrate4DataBase(Feedback, GlobalSettingsCollection,
                        ImportDbPath, DbDatenPath,
                        string.Empty, DataBaseTypes.SqlServer, //connectString because "DbServerSelectionInfo" knows about connectString and type and server !!! ''
                        iniFile,
                        MandantSharePath, MandantName, out MandantUniqueID, UndoActions);
                }
                // Unique ID and type are set even when the migration returned no connection
                // string, so callers must rely on the return value.
                session.DatenDbUniqueID = MandantUniqueID;
                session.DatenDbType = DataBaseTypes.SqlServer;
            }
            else
            {
                if (ImportDbPath != null && ImportDbPath.ToLower().EndsWith(".gz"))
                {
                    string DatenPath;
                    using (Wo5BackupFacade.GetSession(ImportDbPath, out DatenPath))
                    {
                        session.DatenDbConString = UserRequestHandlers.Migrate5DataBase(
                           Feedback, GlobalSettingsCollection, DatenPath, DbDatenPath,
                           MandantSharePath, MandantName, out MandantUniqueID, UndoActions);
                    }
                }
                else
                {
                    session.DatenDbConString = UserRequestHandlers.Migrate5DataBase(
                     Feedback, GlobalSettingsCollection, ImportDbPath, DbDatenPath,
                     MandantSharePath, MandantName, out MandantUniqueID, UndoActions);
                }

                session.DatenDbUniqueID = MandantUniqueID;
                session.DatenDbType = DataBaseTypes.SqlServer;
            }

            // Null and empty both count as failure, so a handler returning an empty string is
            // treated like one returning null.
            return !String.IsNullOrEmpty(session.DatenDbConString);
        }
        #endregion
    }
}
