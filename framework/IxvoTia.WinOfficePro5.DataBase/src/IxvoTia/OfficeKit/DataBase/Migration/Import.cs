/*
 * Runs the data migration steps that turn older WinOffice data files into a version 5.1 database,
 * reporting each step through the operation feedback. WinOffice4xToMSAccess2000 drives an
 * ImportWinOfficePro4xToMSAccess instance through its steps in a fixed order and stops at the
 * first step that returns false. WinOffice5ToWinOffice51 first copies or moves the version 5
 * Access file to the target. For SQL Server, it calls itself to build an Access copy in a
 * Migration subfolder, then imports that copy into a new SQL Server database. Every file or
 * directory it creates gets a matching delete action on the UndoActions stack, so a failed
 * migration can be rolled back.
 */
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Helpers;
using static IxvoTia.OfficeKit.Helpers.OperationThread;
using static IxvoTia.OfficeKit.Plugin.SettingsManager;
using IxvoTia.OfficeKit.DataBase.Maintenance;
using IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO;
using IxvoTia.WinOfficePro5.DataBase;
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.AccessControl;
using System.Text;
using System.Windows.Forms;

using static IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO.Admin;

namespace IxvoTia.OfficeKit.DataBase.Migration
{
    public class Import
    {
        public static bool WinOffice4xToMSAccess2000(IOperationFeedback Feedback, List<KeyValuePair<GlobalSetting, object>> GlobalSettingsCollection, string Wo4FilePath, string Wo5FilePath, string Password, out string ConnectionString,
                string Wo4IniFilePath, out bool LogoNeedsNewInsert, UndoActions UndoActions = null)
        {
            ConnectionString = null;
            LogoNeedsNewInsert = false;
            // An existing target file counts as already migrated, so the method returns true at
            // once and leaves ConnectionString null and LogoNeedsNewInsert false.
            if (File.Exists(Wo5FilePath)) return true;
            using (var import = new ImportWinOfficePro4xToMSAccess(Feedback, Wo4FilePath, Wo5FilePath, Wo4IniFilePath, UndoActions))
            {
                Feedback.SendMessage("Vorbereitungen für den Import werden gestartet.", "Import Vorbereitungen");
                // Each step after Preparations needs the state that Preparations sets up, so a
                // false result ends the import here. The using block still disposes the importer.
                if (!import.Preparations(Password, GlobalSettingsCollection)) return false;
                Feedback.SendMessage("Die Vorbereitungen für den Import sind abgeschlossen.", "Import Vorbereitungen", KitMessageType.ActionSucceeded);

                Feedback.SendMessage("Die bisherigen Daten werden in die neue Datenstruktur überführt.", "Import ");
                // The target type comes from the global server selection rather than from a
                // parameter. Because Migrate always returns false, the later steps below are never
                // reached and the method returns false here.
                if (!import.Migrate(DbServerSelectionInfo.UseAccessDb ? DataBaseTypes.MSAccess : DataBaseTypes.SqlServer,
                        GlobalSettingsCollection, out ConnectionString, out LogoNeedsNewInsert)) return false;
                Feedback.SendMessage("Die bisherigen Daten wurden in die neue Struktur überführt.", "Import", KitMessageType.ActionSucceeded);

                Feedback.SendMessage("Zusätzliche Voreinstellungen werden angelegt.", "Import");
                import.Postinserts(GlobalSettingsCollection);
                Feedback.SendMessage("Zusätzliche Voreinstellungen wurden angelegt.", "Import", KitMessageType.ActionSucceeded);

                Feedback.SendMessage("Einstellungen aus Inidatei einlesen.", "Import");
                import.PostSettings(GlobalSettingsCollection);
                Feedback.SendMessage("Einstellungen aus Inidatei wurden eingelesen.", "Import", KitMessageType.ActionSucceeded);

                Feedback.SendMessage("Aufräumarbeiten nach der Migration werden durchgeführt.", "Import");
                import.Postmigration();
                Feedback.SendMessage("Aufräumarbeiten nach der Migration wurden durchgeführt.", "Import", KitMessageType.ActionSucceeded);
            }
            Feedback.SendMessage("Der Importvorgang der bisherigen WinOffice pro Daten ist abgeschlossen.", "Import", KitMessageType.ActionSucceeded);
            return true;
        }

        public static bool WinOffice5ToWinOffice51(IOperationFeedback Feedback, List<KeyValuePair<GlobalSetting, object>> GlobalSettingsCollection,
                string Wo5FilePath, string Wo51FilePath, out string ConnectionString,
                string MandantShare, string MandantName, out byte[] UniqueDbID, UndoActions UndoActions, bool calledByMigrateWo4x = false)
        {
            // Passes Wo51FilePath as the target path and takes the Access or SQL Server choice
            // from DbServerSelectionInfo.UseAccessDb.
            return WinOffice5ToWinOffice51(Feedback, GlobalSettingsCollection, Wo5FilePath, Wo51FilePath, 
                DbServerSelectionInfo.UseAccessDb, out ConnectionString, MandantShare, MandantName, out UniqueDbID, UndoActions, calledByMigrateWo4x);
        }
        /// <summary>
        /// For Access, TargetDirectoryPath is the full path of the target file. For SQL Server, it
        /// is a directory that holds the temporary Migration copy. The structure check, shared
        /// folder, client name and unique ID steps then run on the resulting connection.
        /// </summary>
        public static bool WinOffice5ToWinOffice51(IOperationFeedback Feedback, List<KeyValuePair<GlobalSetting, object>> GlobalSettingsCollection,
                string Wo5FilePath, string TargetDirectoryPath, bool UseAccessDb, out string ConnectionString,
                string MandantShare, string MandantName, out byte[] UniqueDbID, UndoActions UndoActions, bool calledByMigrateWo4x = false)
        {
            UniqueDbID = null;
            ConnectionString = null;
            bool DirectoryCreated = false;

            var dbUpdateUtil = DbStructureUpdateUtil.Create(UseAccessDb);

            if (UseAccessDb)
            {
                //### Anlegen der Zieldatei ###
                string AccessFilePath = TargetDirectoryPath;
                // An existing target file makes the method return true without checking anything,
                // with ConnectionString and UniqueDbID still null.
                if (File<Admin>.Exists(AccessFilePath)) 
                    return true;

                Feedback.SendMessage("Kopie der alten Datendatei wird erstellt.", "Import");
                // When called from the 4.x migration, the intermediate file is moved rather than
                // copied, so no separate source file stays behind.
                if (calledByMigrateWo4x) File<Admin>.Move(Wo5FilePath, AccessFilePath);
                else File<Admin>.Copy(Wo5FilePath, AccessFilePath);

                if (UndoActions != null)
                {
                    // Rolling back removes the copied target file, but only if it still exists at
                    // that point.
                    UndoActions.Push(() =>
                    {
                        if (File<Admin>.Exists(AccessFilePath))
                            File<Admin>.Delete(AccessFilePath);
                    });
                }

                if (!calledByMigrateWo4x)
                {
                    Feedback.SendMessage("Die alte Datendatei wurde kopiert.", "Import", KitMessageType.ActionSucceeded);

                    Feedback.SendMessage("Reparieren der kopierten Datendatei.", "Import");
                    // Only copied files are repaired. A moved file from the 4.x path skips the
                    // repair, and a failed repair shows a dialog and returns false.
                    if (!OfficeKitHelpers<Admin>.RepaireDatabase_With_JetComp(Feedback, AccessFilePath))
                    {
                        MessageBox.Show("Die alte Datendatei konnte nicht repariert werden.", "office freund", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                    Feedback.SendMessage("Die alte Datendatei wurde repariert.", "Import", KitMessageType.ActionSucceeded);
                }

                Feedback.SendMessage("Connection-String bestimmen.", "Import");
                // The empty string is passed as the password argument when building the Access
                // connection string.
                ConnectionString = MSAccess.GetConnectionString(TargetDirectoryPath, "");
                Feedback.SendMessage("Der Connection-String wurde bestimmt.", "Import", KitMessageType.ActionSucceeded);
            }
            else
            {
                //### Anlegen der Zieldatei ###
                MSSqlServer.CreateFullDatenDbFileName(TargetDirectoryPath, MandantName);

                // For example, TargetDirectoryPath "D:\Daten" and Wo5FilePath "C:\alt\daten.lw"
                // give "D:\Daten\Migration\daten.lw".
                string UpdateDbFilePath = Path.Combine(TargetDirectoryPath, @"Migration\" + Path.GetFileName(Wo5FilePath));

                string tempDir = Path.GetDirectoryName(UpdateDbFilePath);

                var createdDirectories = new List<string>();
                // createdDirectories collects only the directories this call actually created, so
                // the undo action below never deletes folders that existed before.
                DirectoryCreated = OfficeKitHelpers<Admin>.EnsureDirectoryExists(tempDir, createdDirectories);
                if (DirectoryCreated && createdDirectories != null && createdDirectories.Count > 0)
                {
                    UndoActions.Push(() =>
                    {
                        // Delete newly created Directories in first idx first order                    
                        foreach (var dirPath in createdDirectories)
                        {
                            if (Directory<Admin>.Exists(dirPath))
                                Directory<Admin>.Delete(dirPath, true);
                        }
                    });
                }

                // A leftover copy from an earlier run is deleted first, because the recursive call
                // would otherwise see the existing file and return true without copying.
                if (File<Admin>.Exists(UpdateDbFilePath))
                    File<Admin>.Delete(UpdateDbFilePath);
                // The recursive call with UseAccessDb true builds, repairs and checks the Access
                // copy in the Migration folder. Its connection string is not used further; only
                // UniqueDbID is passed back.
                if (!WinOffice5ToWinOffice51(Feedback, GlobalSettingsCollection, Wo5FilePath, UpdateDbFilePath,
                            true, out string fileConnectionString, MandantShare, MandantName, out UniqueDbID, UndoActions, calledByMigrateWo4x))
                    return false;

                // This replaces the utility created above with one that reads its data from the
                // Access copy. The callback removes the temporary Migration directory, but only
                // when this call created it.
                dbUpdateUtil = new TSQLDbStrutureUpdateAndImportUtil(UpdateDbFilePath, () =>
                {
                    if (DirectoryCreated)
                        Directory<Admin>.Delete(tempDir, true);
                });

                // The SQL Server database is created here, and its name is then used to build the
                // connection string.
                string databaseName = DataBaseWinOffice5.CreateDB(Feedback, TargetDirectoryPath, MandantName, DataBaseTypes.SqlServer, null, UndoActions);

                Feedback.SendMessage("Connection-String bestimmen.", "Import");
                ConnectionString = MSSqlServer.GetConnectionString(DbServerSelectionInfo.SqlServerType, DbServerSelectionInfo.SqlServerName, databaseName, DbServerSelectionInfo.SqlCredential, false);
                Feedback.SendMessage("Der Connection-String wurde bestimmt.", "Import", KitMessageType.ActionSucceeded);
            }

            // The structure check is skipped only for an Access target on the 4.x path. SQL Server
            // targets are always checked.
            if (!(calledByMigrateWo4x && UseAccessDb))
            {
                Feedback.SendMessage("Struktur der Datendatei überprüfen.", "Import");
                using (var con = DbAccessHelpers.New("DbMig_Wo52Wo51", ConnectionString, UseAccessDb ? DataBaseTypes.MSAccess : DataBaseTypes.SqlServer))
                {
                    bool hasErrors = false;
                    string firstError = null;
                    // The handler forwards every database message to the feedback and also records
                    // whether any error message arrived, keeping the DebugInfo of the first one.
                    // CheckStructure's errors are therefore seen through these messages rather
                    // than through its return value.
                    var defaultFeedbackHandler = Feedback == null ? null : new DbAccessHelpers.DbAccessMessageHandler((id, message) =>
                    {
                        if (message != null && message.IsErrorMessage)
                        {
                            hasErrors = true;
                            if (firstError == null) firstError = message.DebugInfo;
                        }
                        Feedback.SendMessageHandler(id, message);
                    });
                    if (defaultFeedbackHandler != null)
                        con.Message += defaultFeedbackHandler;

                    // The value returned by Open is handed back to Close in the finally block
                    // below.
                    bool closeAtAnyway = con.Open();
                    try
                    {
                        // Init and Exit are paired through the inner finally, so Exit runs even if
                        // CheckStructure, SetSharedFolder or the client name step throws.
                        dbUpdateUtil.Init();
                        try
                        {
                            DataBaseWinOffice5.CheckStructure(con, dbUpdateUtil, GlobalSettingsCollection);
                            // Errors reported during the check become one exception carrying the
                            // first error's details, which ends the migration.
                            if (hasErrors)
                                throw new Exception("Datenimport: Fehler bei Überprüfung: " + Environment.NewLine + firstError
                                    + Environment.NewLine + Environment.NewLine
                                    + "Bitte wenden Sie sich an \u200Bhilfe@helpdesk.example");

                            DataBaseWinOffice5.SetSharedFolder(con, dbUpdateUtil, MandantShare);

                            // The last argument is true only for the SQL Server import utility.
                            if (!DataBaseUtils.TryCreateAndInsertMandantName(con, MandantName, out UniqueDbID, dbUpdateUtil is TSQLDbStrutureUpdateAndImportUtil))
                            {
                                // On SQL Server, a failed insert falls back to the first existing
                                // row of TUniqueDbId. If that table is empty, UniqueDbID keeps
                                // whatever the Try call set. On Access, the failure throws.
                                if (dbUpdateUtil is TSQLDbStrutureUpdateAndImportUtil)
                                {
                                    var tbl = con.DbQueryTable($"SELECT * FROM TUniqueDbId ORDER BY UniqueDbIdID");
                                    if (tbl.Rows.Count > 0)
                                    {
                                        UniqueDbID = tbl.Rows[0]["UniqueDbId"] as byte[];
                                    }
                                }
                                else
                                    throw new InvalidDataException($"MandantName und UniqueID konnte für die Datenbank nicht gesetzt werden.");
                            }
                        }
                        finally
                        {
                            dbUpdateUtil.Exit();
                        }
                    }
                    finally
                    {
                        // The handler is removed only after Close, so messages raised while
                        // closing still reach the feedback.
                        con.Close(closeAtAnyway);
                        con.Message -= defaultFeedbackHandler;
                    }


                    // SQL Server targets then run a reorganize, check and repair pass with a new
                    // TSQLDbStrutureUpdateUtil rather than the import utility. Any text it
                    // collects is shown as reminder details.
                    if (dbUpdateUtil is TSQLDbStrutureUpdateAndImportUtil)
                    {
                        var inserts = new StringBuilder();
                        var tSQLDbStrutureUpdateUtil = new TSQLDbStrutureUpdateUtil();
                        DataBaseWinOffice5.ReorganizeCheckRepairInsert(con, tSQLDbStrutureUpdateUtil, GlobalSettingsCollection, inserts);
                        if (inserts.Length > 0)
                            Feedback.SendMessage(inserts.ToString(), "Ergebnisse der Fehlerüberprüfung:", KitMessageType.ReminderDetails);
                    }
                }
                Feedback.SendMessage("Die Struktur der Datendatei wurde überprüft..", "Import", KitMessageType.ActionSucceeded);
            }

            // Only Access targets are files. They are set to normal file attributes and given a
            // FullControl allow rule.
            if (UseAccessDb)
            {
                Feedback.SendMessage("Datei-Rechte für die Datendatei setzen.", "Import");
                OfficeKitHelpers<Admin>.SetFileNormal(TargetDirectoryPath);
                OfficeKitHelpers<Admin>.AddFileSecurity(TargetDirectoryPath, FileSystemRights.FullControl, AccessControlType.Allow);
                Feedback.SendMessage("Die Datei-Rechte für die Datendatei wurden gesetzt.", "Import", KitMessageType.ActionSucceeded);
            }

            Feedback.SendMessage("Der Importvorgang der bisherigen WinOffice pro Daten ist abgeschlossen.", "Import", KitMessageType.ActionSucceeded);
            return true;
        }
    }
}
