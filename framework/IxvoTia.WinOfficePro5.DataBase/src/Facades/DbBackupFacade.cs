#region Using directives
using ImpersonatedIO = IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

using IxvoTia.WinOfficePro5.DataBase.Wizards.FirstStart;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.DataBase;
using IxvoTia.OfficeKit.DataBase.Maintenance;
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Remoting;
using IxvoTia.OfficeKit.Remoting.Helpers;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.Tools;
using IxvoTia.WinOfficePro5.DataBase.BackupArchives;
using IxvoTia.WinOfficePro5.DataBase.Plugins;
using IxvoTia.WinOfficePro5.DataBase.Properties;
using IxvoTia.WinOfficePro5.DataBase.Wizards.MandantNeu;
using IxvoTia.OfficeKit.Plugin;

using SqlConnection = System.Data.SqlClient.SqlConnection;
using SqlConnectionStringBuilder = System.Data.SqlClient.SqlConnectionStringBuilder;
#endregion

namespace IxvoTia.WinOfficePro5.DataBase.Facades {

   internal static class DbBackupFacade {
      #region Constants    
      /// <summary>
      /// Placeholders: {0} is the bracket-escaped database name, {1} the target folder and {2} the
      /// file name inside it, {3} the compression keyword and {4} the quote-escaped database name
      /// used as the backup set name prefix. COPY_ONLY keeps this backup out of the SQL Server
      /// backup chain, and INIT overwrites any backup sets already in the file.
      /// </summary>
      private const string fullBackupSql =
                                           "BACKUP DATABASE [{0}] TO  DISK = N'{1}\\{2}' WITH COPY_ONLY, NOFORMAT, INIT,  NAME = N'{4}-Vollständig Datenbank Sichern', SKIP, NOREWIND, NOUNLOAD, {3},  STATS = 10;";

      /// <summary>
      /// Inserted into the {3} slot of fullBackupSql when CreateBackupForDbTask is called with
      /// compress true.
      /// </summary>
      private const string
      cCOMPRESSION = "COMPRESSION"
       ;

      /// <summary>
      /// The compress argument defaults to false, and ChainTasksAndCreateStarter is called from
      /// CreateBackup without passing it, so backups made through CreateBackup always use this
      /// keyword.
      /// </summary>
      private const string
      cNO_COMPRESSION = "NO_COMPRESSION"
       ;

      /// <summary>
      /// Looks up msdb for the newest backup set of database {0} and reads its position in the
      /// file. If none is found it raises an error of severity 16, so the batch fails. Otherwise it
      /// runs RESTORE VERIFYONLY on file {1}\{2} at that position, which checks that the backup
      /// just written can be read.
      /// </summary>
      private const string verifySql =
                                        "declare @backupSetId as int;\r\nselect @backupSetId = position from msdb..backupset where database_name=N'{0}' and backup_set_id=(select max(backup_set_id) from msdb..backupset where database_name=N'{0}' )\r\nif @backupSetId is null begin raiserror(N'Fehler beim Überprüfen. Sicherungsinformationen für die Datenbank [{0}] wurden nicht gefunden.', 16, 1) end\r\nRESTORE VERIFYONLY FROM  DISK = N'{1}\\{2}' WITH FILE = @backupSetId, NOUNLOAD, NOREWIND;\r\n";
      #endregion

      #region Enums
      /// <summary>
      /// The values act as bit flags in HasFlag tests: FullBackup is 3, which equals UserDbRequired
      /// (1) combined with MandantRequired (2). HasFlag(UserDbRequired) is therefore true for both
      /// UserDbRequired and FullBackup.
      /// </summary>
      public enum BackupFileSelectionMode {
         UserDbRequired = 1,
         MandantRequired = 2,
         FullBackup = 3,
      }
      #endregion

      #region SqlEscape
      /// <summary>
      /// Doubles every closing bracket so the value can sit inside [..] in SQL, e.g. a]b becomes
      /// a]]b. Null stays null.
      /// </summary>
      private static string SqlIdentifierEscape(string value) {
         return value == null ? null : value.Replace("]", "]]");
      }

      /// <summary>
      /// Converts the value with ToString and doubles every single quote so it can sit inside N'..'
      /// literals, e.g. O'Neil becomes O''Neil. Null stays null.
      /// </summary>
      private static string SqlLiteralEscape(object value) {
         return value == null ? null : value.ToString().Replace("'", "''");
      }
      #endregion

      #region Backup
      #region CreateExport
      /// <summary>
      /// Exports one database. With TargetPath null the user is asked for a file name, and a
      /// cancelled dialog returns false.
      /// </summary>
      internal static bool CreateExport(OFDataBaseInfo infos, Tuple<string,int> User, string TargetPath = null) {
         return CreateExportImp(infos, User,ref TargetPath);
      }
      /// <summary>
      /// Same as the overload above, but always shows the dialog because targetPath starts as null,
      /// and hands the chosen path back through the out parameter.
      /// </summary>
      internal static bool CreateExport(OFDataBaseInfo infos, Tuple<string, int> User, out string TargetPath) {
         string targetPath = null;
         var done = CreateExportImp(infos, User, ref targetPath);
         TargetPath = targetPath;
         return done;
      }
      /// <summary>
      /// Wraps the single database into the tuple form CreateBackup expects, lets the user pick a
      /// path when none is given, runs the backup and reports the outcome in a message box. The ref
      /// parameter carries the chosen path back to the out overload.
      /// </summary>
      private static bool CreateExportImp(OFDataBaseInfo infos, Tuple<string, int> User, ref string TargetPath) {
         // Every exported part is marked with the remark "Mandant-Export" and a full SQL Server
         // backup type.
         var Infos = new[] { infos }.Select((info) => new Tuple<OFDataBaseInfo, string, DbBackupType>(info, "Mandant-Export", DbBackupType.SqlSrv_FullBackup)).ToArray();

         // The dialog proposes the database name as the file name. Only OK or Yes accepts the
         // choice; any other result ends the export with false before any work is started.
         if(TargetPath == null) {
            using(var dlg = new SaveFileDialog()) {
               dlg.FileName = infos.Name;
               dlg.Filter = string.Format("{0}|Backup als ZIP-Datei|*.zip|Backup mit anderem Namen|*.*", EnumProperties<UebernameTyp>.GetDefaultValue(UebernameTyp.DUS));
               dlg.SupportMultiDottedExtensions = true;
               var result = dlg.ShowDialog();
               if(result == DialogResult.OK || result == DialogResult.Yes) {
                  TargetPath = dlg.FileName;
               } else
                  return false;
            }
         }

         // Unlike CreateFullBackupImp, this path calls CreateBackup directly on the calling thread
         // instead of through OperationThread.PerformOperationWait, with a feedback form as the
         // progress and message sink.
         OperationThread.IOperationFeedback feedback = new OperationFeedbackForm("Mandant-Export", TimeSpan.FromSeconds(1));
         try {
            bool done = CreateBackup(feedback, Infos, TargetPath, User);
            if(done) {
               MessageBox.Show("Export wurde erstellt.", "Mandant-Export", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            } else {
               MessageBox.Show("Export fehlgeschlagen.", "Mandant-Export", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            return done;
         } finally {
            // Finished is called whether the backup succeeded, failed or threw.
            feedback.Finished();
         }
      }
      #endregion
      #region CreateFullBackup

      /// <summary>
      /// Backs up several databases into one archive. With silent true, no dialog result messages
      /// are shown and the messages go to a log file instead of a form; a null TargetPath still
      /// opens the save dialog.
      /// </summary>
      public static bool CreateFullBackup(IEnumerable<OFDataBaseInfo> infos, Tuple<string,int> User,string TargetPath = null, bool silent = false) {
         return CreateFullBackupImp(infos, User, ref TargetPath,silent);
      }

      public static bool CreateFullBackup(IEnumerable<OFDataBaseInfo> infos, Tuple<string, int> User, out string TargetPath) {
         string targetPath = null;
         var done = CreateFullBackupImp(infos, User, ref targetPath, false);
         TargetPath = targetPath;
         return done;
      }
      #region CreateFullBackupImp
      /// <summary>
      /// Flow: build backup parts, obtain a target path, run CreateBackup through
      /// OperationThread.PerformOperationWait with a feedback sink, then report the result or log
      /// it.
      /// </summary>
      private static bool CreateFullBackupImp(IEnumerable<OFDataBaseInfo> infos, Tuple<string,int> User,ref string TargetPath, bool silent = false) {
         // Every part gets the remark "FullBackup" and a full SQL Server backup type, whether it
         // is a user database or a Mandant.
         var Infos = infos.Select((info)=>new Tuple<OFDataBaseInfo, string, DbBackupType>(info, "FullBackup", DbBackupType.SqlSrv_FullBackup)).ToArray();

         if (TargetPath == null) {
            using (var dlg = new SaveFileDialog()) {
               dlg.Filter = string.Format("{0}|Backup als ZIP-Datei|*.zip|Backup mit anderem Namen|*.*", EnumProperties<UebernameTyp>.GetDefaultValue(UebernameTyp.DUS_FullBackup));
               dlg.SupportMultiDottedExtensions = true;
               dlg.FileOk += new System.ComponentModel.CancelEventHandler(CreateFullBackup_FileOk);
               var result = dlg.ShowDialog();
               if (result == DialogResult.OK || result == DialogResult.Yes) {
                  TargetPath = dlg.FileName;
               }
               else
                  return false;
            }
         }

         // Silent runs collect messages in a LogFeedbackCollector, whose log is written to a file
         // in the finally block; interactive runs show an OperationFeedbackForm.
         var feedback = silent ?
            (OperationThread.IOperationFeedback)new LogFeedbackCollector()
            : new OperationFeedbackForm("Voll-Backup", TimeSpan.Zero);
         try {
            // A lambda cannot capture a ref parameter, so the path is copied into a local for the
            // closure and written back afterwards.
            var targetPath = TargetPath;
            // The operation runs with the given feedback, and its result is cast to bool. An
            // exception from CreateBackup leaves through the finally block, which still writes the
            // log and calls Finished.
            bool done = (bool)OperationThread.PerformOperationWait(
               new Func<OperationThread.IOperationFeedback, bool>(fb => CreateBackup(fb, Infos, targetPath, User))
            , feedback);
            TargetPath = targetPath;
            if(!silent) {
            if (done) {
               MessageBox.Show("Backup wurde erstellt.", "Backup", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            } else {
               MessageBox.Show("Backup fehlgeschlagen.", "Backup", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
            return done;
         } finally {
            // The log file name carries the target file name, e.g. TargetPath D:\Sich\voll.zip
            // gives BackupLog_voll.zip.log; with no path it is BackupLog.log.
            if(silent) {
               string infix = string.IsNullOrEmpty(TargetPath) ? "" : "_" + Path.GetFileName(TargetPath);
               ErrorHandler.WriteMessageFileToLog("BackupLog" + infix + ".log", feedback.GetMessageLog());
            }
            feedback.Finished();
         }
      }

      /// <summary>
      /// Handler for the save dialog's FileOk event. It never sets e.Cancel, so any chosen name is
      /// accepted.
      /// </summary>
      private static void CreateFullBackup_FileOk(object sender, System.ComponentModel.CancelEventArgs e) {
         SaveFileDialog backupFileDlg;
         backupFileDlg = sender as SaveFileDialog;
         backupFileDlg?.FileName.ToLower();
      }
      #endregion
      #endregion
      #region CreateBackup
      /// <summary>
      /// Builds one archive at TargetPath from all parts. Each part yields a starter function; all
      /// starters run in parallel, and the archive is persisted only when every part reports
      /// success. The method blocks until that is decided and returns the result; the archive is
      /// disposed when the method returns.
      /// </summary>
      public static bool CreateBackup(OperationThread.IOperationFeedback feedback, IEnumerable<Tuple<OFDataBaseInfo, string, DbBackupType>> BackupParts, string TargetPath, Tuple<string,int> User) {
        // One timestamp is taken up front so every block of this archive carries the same creation
        // time.
        var backupDate = DbAccessHelpers.Db_Now_Short;

      // CreateOverwrite replaces a file already at TargetPath. The using declaration keeps the
      // archive open until the method ends, which is after ResultTask.Wait, so the continuations
      // can still use it.
      using var archive = DUSArchive.CreateOverwrite(TargetPath);
      var jobs = new List<Func<Task<bool>>>();
      var FinishedJobs = 0;
      var JobCount = 0;
      // Progress counter shared by all part continuations. It is declared first and assigned
      // afterwards so the lambda can lock on its own delegate instance, which serializes
      // concurrent increments.
      Action AddProgess = null;
      AddProgess = () => { //ein Fortschritt mehr
         // JobCount is only set after the loop; the check against zero keeps the division safe if
         // a call came earlier.
         lock (AddProgess) {
            ++FinishedJobs;
            if (JobCount > 0) {
               feedback.PromilleMainProcess = (FinishedJobs * 1000) / JobCount;
            }
         }
      };
      // Each tuple holds the database info, a remark for the archive and the backup type.
      // IsBenutzerDb decides between a user database block and a Mandant block.
      foreach (var info in BackupParts) {
         var block = DUSArchiveBlock.Create(new IxvoTia.WinOfficePro5.DataBase.BackupArchives.BackupInfo {
            Creation = backupDate,
            CreatorName = User.Item1,
            CreatorID = User.Item2,
            DataInfoTyp = info.Item1.IsBenutzerDb ? IxvoTia.WinOfficePro5.DataBase.BackupArchives.DataType.UserDB : IxvoTia.WinOfficePro5.DataBase.BackupArchives.DataType.MandantDB,
            Remarks = info.Item2,
            SourceInfo = info.Item1.DatenDirectory
         });

         // Stays at this placeholder text for Mandant parts. For user databases
         // GetUserDbContentInfos overwrites it with the database version it reads.
         var minf = "ohne Angabe";
         Func<Task<bool>> ts;
         if (info.Item1.IsBenutzerDb) {
            // Auto-Backup oder Export
            UserIdentity[] benutzer;
            MandantIdentity[] mandanten;
            // Reads the version string, users and Mandanten registered in the user database so
            // they are stored in the archive's UserDbInfo.
            BenutzerDbFacade.GetUserDbContentInfos(info.Item1, out minf, out benutzer, out mandanten);
            // Null entries in DbIdHistory are dropped and each remaining key is copied into a
            // plain array; a missing history stays null.
            var dubdb = DUSUserDbBlock.Create(new UserDbInfo {
               BackupType = info.Item3,
               Benutzer = benutzer,
               Mandanten = mandanten,
               Datenbankversion = minf,
               DataBaseFileNames = info.Item1.DbDateien,
               DbFilesPath = info.Item1.DatenDirectory,
               DbName = info.Item1.DbName,
               UniqueDbIdHistory = info.Item1.DbIdHistory == null
                                    ? null
                                    : info.Item1.DbIdHistory
                                       .Where((a) => a != null)
                                       .Select((a) => a.ToArray())
                                       .ToArray(),
               ServerName = info.Item1.Server,
               Share = info.Item1.SharedFolder,
               SqlServerType = info.Item1.ServerType,
               SqlServerVersion = $"{info.Item1.ServerVersion}"
            }, block);
            // The add action locks the archive because several part continuations can finish at
            // once; SetUserDb stores this block as the archive's user database.
            ts = ChainTasksAndCreateStarter<DUSUserDbBlock, UserDbInfo>(
               feedback: feedback,
               datablock: dubdb,
               AddToArchiveAction: block => {
                  // The progress increment happens inside the archive lock, so progress only
                  // counts parts already added to the archive.
                  lock (archive) {
                     archive.SetUserDb(block);
                     AddProgess.Invoke();
                  }
               });
         } else {
            // Auto-Backup oder Export
            var dmandb = DUSMandantBlock.Create(new MandantInfo {
               BackupType = info.Item3,
               Datenbankversion = minf,
               DataBaseFileNames = info.Item1.DbDateien,
               DbFilesPath = info.Item1.DatenDirectory,
               DbName = info.Item1.DbName,
               UniqueDbIdHistory = info.Item1.DbIdHistory == null
                                    ? null
                                    : info.Item1.DbIdHistory
                                       .Where((a) => a != null)
                                       .Select((a) => a.ToArray())
                                       .ToArray(),
               ServerName = info.Item1.Server,
               Share = info.Item1.SharedFolder,
               SqlServerType = info.Item1.ServerType,
               SqlServerVersion = $"{info.Item1.ServerVersion}",
               AnzeigeName = info.Item1.AnzeigeName,
               MandantenName = info.Item1.Name
            }, block);
            // Same chaining as for the user database, but each Mandant block is added with
            // AddMandant, so an archive can hold several Mandanten next to one user database.
            ts = ChainTasksAndCreateStarter<DUSMandantBlock, MandantInfo>(
               feedback: feedback,
               datablock: dmandb,
               AddToArchiveAction: block => {
                  lock (archive) {
                     archive.AddMandant(block);
                     AddProgess.Invoke();
                  }
               });
         }
         jobs.Add(ts);
      }

      // One extra step is reserved for persisting the archive. With 3 parts JobCount is 4, so
      // progress runs 250, 500, 750 as parts are added and reaches 1000 after Persist.
      JobCount = jobs.Count + 1; // +1 für den Abschluss
      // ToArray forces the Select, so every starter is invoked here and all part tasks begin at
      // once. Task.WhenAll then waits for the combined results.
      var ResultTask =
      Task.WhenAll<bool>(
         jobs
         .Where(a => a != null)
         .Select(starter => starter())
         .ToArray()
      ).ContinueWith((results) => {
         // All is true on an empty set, so with no parts an archive without blocks is still
         // persisted. If any part task faulted, reading results.Result rethrows, ResultTask faults
         // and Wait throws an AggregateException.
         if (results.Result.All(success => success)) {
            feedback.SendMessage("Archiv komprimieren und schreiben", "Backup", KitMessageType.Notify);
            // Persist writes the archive file only after all parts are in. The extra progress step
            // follows, whatever Persist returns.
            var persisted = archive.Persist(null);
            AddProgess(); // free der abschliesend manuell erledigten Arbeit
            if (persisted) {
               feedback.SendMessage("Archiv wurde geschrieben.", "Backup", KitMessageType.Warning);
               return true;
            }
            feedback.SendMessage("Archiv konnte nicht geschrieben werden.", "Backup", KitMessageType.Error);
            return false;
         }
         return false;
      });
      // Blocks the caller until all parts and the persisting step are done.
      ResultTask.Wait();
      return ResultTask.Result;
      }
      #region ChainTasksAndCreateStarter
      /// <summary>
      /// Creates the DB backup task and the share-folder task for one block without starting them,
      /// and returns a starter. When both finish successfully the block is handed to
      /// AddToArchiveAction; otherwise the chained task yields false and the block is left out.
      /// </summary>
      static private Func<Task<bool>> ChainTasksAndCreateStarter<BlockType, InfoType>(
         OperationThread.IOperationFeedback feedback,
         BlockType datablock, 
         Action<BlockType> AddToArchiveAction, 
         bool compress = false
      )
      where BlockType : DUSArchiveBlockBase<InfoType>
      where InfoType : DataBaseBackupTypeInfo
      {
         // Both tasks come from new Task<bool>, so they are cold here. CreateBackupForShareTask
         // can throw during this call, before anything starts, when the block info or the data
         // path is missing.
         var DbBackup = CreateBackupForDbTask<BlockType, InfoType>(feedback, datablock, compress);
         var FilesBackup = CreateBackupForShareTask<BlockType, InfoType>(feedback, datablock);
         // The continuation is attached before the tasks start. It runs when both have completed,
         // and results.Result rethrows if either task faulted.
         var ResultTask = Task.WhenAll<bool>(DbBackup, FilesBackup).ContinueWith((results) => {
            if (results.Result.All(a => a)) {
               AddToArchiveAction(datablock);
               return true;
            }
            return false;
         });

         // Calling the starter runs both tasks in parallel and returns the chained result task;
         // calling it a second time would call Start on tasks already started.
         return () =>
         {
            DbBackup.Start();
            FilesBackup.Start();
            return ResultTask;
         };
      }
      #endregion
      #region CreateBackupForDbTask
      /// <summary>
      /// Prepares the SQL backup of one database into Backup.bak in the block's DbFilesPath and
      /// returns an unstarted task. When run, the task executes the backup and the verification on
      /// the master database connection and, on success, registers the file as an archive entry.
      /// </summary>
      static private Task<bool> CreateBackupForDbTask<BlockType, InfoType>
                  (OperationThread.IOperationFeedback feedback, BlockType mblock, bool compress = false)
      where BlockType : DUSArchiveBlockBase<InfoType>
      where InfoType : DataBaseBackupTypeInfo
      {
         var minf = mblock.Info;


         var path = minf.DbFilesPath;
         // The file name is fixed, so every database writes Backup.bak into its own data folder,
         // and the archive entry has the same name.
         var backupFile = "Backup.bak";
         var Context = String.Format("'{0}'-Datenbankbackup nach {1}\\{2}", minf.AnzeigeName, path, backupFile);

         string p = Path.Combine(path, backupFile);
         // Runs when the task is built, not when it runs. An existing Backup.bak is removed
         // through the ImpersonatedIO helper, and if that throws, by a plain File.Delete; when the
         // helper does not see the file, a plainly visible one is deleted.
         if (ImpersonatedIO.File<ImpersonatedIO.OFAdmin>.Exists(p)) {
            try {
               ImpersonatedIO.File<ImpersonatedIO.OFAdmin>.Delete(p);
            } catch {
               File.Delete(p);
            }
         } else if (File.Exists(p)) {
            File.Delete(p);
         }
         // The database name is bracket-escaped for the BACKUP statement and quote-escaped for the
         // backup set name. The path and file name are quote-escaped for N'..'.
         var backup = String.Format(fullBackupSql,
                                 SqlIdentifierEscape(minf.DbName),
                                 SqlLiteralEscape(path),
                                 SqlLiteralEscape(backupFile),
                                 compress ? cCOMPRESSION : cNO_COMPRESSION,
                                 SqlLiteralEscape(minf.DbName));

         // Uses the escaped name as the msdb lookup literal, so verification reads the newest
         // backup set of exactly this database.
         var verify = String.Format(verifySql,
                                 SqlLiteralEscape(minf.DbName),
                                 SqlLiteralEscape(path),
                                 SqlLiteralEscape(backupFile));

         // Runs on the thread that starts it. A false from the SQL worker stops the task before
         // any archive entry is added.
         return new Task<bool>(() => {
            // The setting is converted to whole seconds, rounding down, e.g. 5 minutes 30.9
            // seconds gives 330.
            int timeout = (int)Math.Floor(Settings.Default.RestoreBackupCmdTimeout.TotalSeconds);
            var executed = SqlExecuteFacade.SqlExecuteWorker(
               feedback,
               connectionProvider: () => MSSqlServer.GetMasterDbConnection(minf.SqlServerType, minf.ServerName),
               Action: Context,
               Call: s => {
                  // Backup first and verification second are passed as two dependent steps to
                  // DependendSqlExecute inside one SqlExecuteWorker call with a master-database
                  // connection; each step treats any execution result as success.
                  return SqlExecuteFacade.DependendSqlExecute(s,
                     s1 => SqlExecuteFacade.SqlExecuteNonQuery(
                        s1,
                        backup,
                        Context + " - Backup",
                        result => true,
                        timeout
                     ),
                     s1 => SqlExecuteFacade.SqlExecuteNonQuery(
                        s1,
                        verify,
                        Context + " - Überprüfung",
                        result => true,
                        timeout
                     )
                  );
               });
            if (!executed)
               return false;
            // The entry stores a callback that opens the file by its relative name under path, not
            // the file content, so Backup.bak must still exist when the archive reads the entry.
            mblock.AddEntry(backupFile, (f) => File.OpenRead(Path.Combine(path, f)));
            mblock.Info.BackupFileName = backupFile;
            return true;
         });

      }
      #endregion
      #region CreateBackupForShareTask
      /// <summary>
      /// Builds an unstarted task that adds every file of the database's share folder to the block.
      /// Invalid block info throws at once, before the task exists; errors during the scan are
      /// reported through feedback and make the task return false.
      /// </summary>
      static private Task<bool> CreateBackupForShareTask<BlockType, InfoType>(OperationThread.IOperationFeedback feedback, BlockType mblock)
      where BlockType : DUSArchiveBlockBase<InfoType>
      where InfoType : DataBaseBackupTypeInfo
      {
         var minf = mblock.Info;
         // Thrown synchronously, so CreateBackup fails before any part task has been started.
         if (minf == null) { // Dann aber gleich Bescheid sagen:
            throw new InvalidDataException("Nötige Informationen für das Backup liegen nicht vor. Bitte wenden Sie sich an den Support.");
         }

         var path = minf.DbFilesPath;
         if (string.IsNullOrWhiteSpace(path)) {
            throw new InvalidDataException("Der Pfad der Datenbank-Datein kann nicht für das Backup ermittelt werden. Bitte wenden Sie sich an den Support.");
         }
         // The share is looked up by its last path segment below the data folder, e.g. path
         // C:\Daten with Share \\srv\Freigabe gives C:\Daten\Freigabe.
         var SharePath = Path.Combine(path, Path.GetFileName(minf.Share));
         var Context = String.Format("'{0}'-Dateibackup von {1}", minf.AnzeigeName, minf.Share);


         return new Task<bool>(() => {
            try {
               // The null file filter is cast so the Func overload is chosen. The folder filter
               // skips null or blank names and, case-insensitively, subfolders named installinfos,
               // checkdb or licenseshare.
               ScanFolderAndAddFiles<BlockType, InfoType>(mblock, path, SharePath, (Func<string, bool>)null, (f, d) => {
                  if (string.IsNullOrWhiteSpace(f))
                     return false;
                  var folder = new DirectoryInfo(f).Name.ToLower();
                  if (folder == "installinfos" || folder == "checkdb" || folder == "licenseshare")
                     return false;
                  return true;
               });
               // Set only after the whole scan succeeded, so the stored info reports attached
               // files only when all of them were registered.
               mblock.Info.MitAngehaengtenDateien = true;
               return true;
            } catch (Exception ex) {
               feedback.SendMessage(ex.Message, Context, KitMessageType.Error);
               return false;
            }
         });
      }
      #region ScanFolderAndAddFiles
      /// <summary>
      /// Regex form of the scan: a null pattern accepts everything; otherwise IsMatch on the full
      /// path decides for files and for subfolders, and the depth is ignored.
      /// </summary>
      private static void ScanFolderAndAddFiles<BlockType, InfoType>(BlockType block, string basePath, string ShareFolder, Regex FileMatch, Regex FolderMatch)
      where BlockType : DUSArchiveBlockBase<InfoType>
      where InfoType : DataBaseBackupTypeInfo
      {
         var ShouldBackupFile = new Func<string, bool>((file) => {
            if (FileMatch == null) return true;
            return FileMatch.IsMatch(file);
         });
         var ShouldSearchFolder = new Func<string, int, bool>((folder, depth) => {
            if (FolderMatch == null) return true;
            return FolderMatch.IsMatch(folder);
         });
         ScanFolderAndAddFiles<BlockType, InfoType>(block, basePath, ShareFolder, ShouldBackupFile, ShouldSearchFolder);
      }
      /// <summary>
      /// Adds every accepted file below ShareFolder to the block, with entry names relative to
      /// basePath. Null filters are replaced by accept-all functions.
      /// </summary>
      private static void ScanFolderAndAddFiles<BlockType, InfoType>(BlockType block, string basePath, string ShareFolder, Func<string, bool> ShouldBackupFile, Func<string, int, bool> ShouldSearchFolder)
      where BlockType : DUSArchiveBlockBase<InfoType>
      where InfoType : DataBaseBackupTypeInfo
      {
         if (ShouldBackupFile == null) {
            ShouldBackupFile = f => true;
         }
         if (ShouldSearchFolder == null) {
            ShouldSearchFolder = (f, d) => true;
         }
         // Runs for every file found. It needs basePath to be a prefix of the file path, because
         // the entry name is cut from that position.
         Action<string> AddToBlockTheFile = (string file) => {
            if (ShouldBackupFile(file)) {
               // Files marked with the Temporary attribute are skipped.
               if ((File.GetAttributes(file) & FileAttributes.Temporary) == 0) {
                  // usePostfix selects the long-path reader. It is true when the name carried the
                  // long-path form, which HasLongPathPostfix also writes back into file, or when
                  // the name counts as a long path.
                  bool usePostfix = file.HasLongPathPostfix(out file) || file.IsLongPath();
                  // Cuts basePath and the following separator, e.g. basePath C:\Daten and file
                  // C:\Daten\Freigabe\a.txt give Freigabe\a.txt.
                  var zippath = file.Substring(basePath.Length + 1);
                  GetFileStreamCallback ZippedFileStreamCallback;
                  if (!usePostfix)
                     ZippedFileStreamCallback
                        = (string relPath) => {
                           return File.OpenRead(Path.Combine(basePath, relPath));
                        };
                  else
                     ZippedFileStreamCallback
                        = (string relPath) => {
                           return ZipExtensionsLongPath.FileOpenRead(Path.Combine(basePath, relPath));
                        };
                  block.AddEntry(zippath, ZippedFileStreamCallback);
               }
            }
         };
         // The starting folder is always scanned; the folder filter is only asked about its
         // subfolders.
         EachFileInFolder(ShareFolder, AddToBlockTheFile, ShouldSearchFolder);

      }
      /// <summary>
      /// Depth-first walk: the files of currentFolder are handed to FileAction first, then every
      /// subfolder accepted by ScanSubFolderRequest is walked. Listing goes through the
      /// impersonated directory helper, and its exceptions propagate to the caller.
      /// </summary>
      private static void EachFileInFolder(string currentFolder, Action<string> FileAction, Func<string, int, bool> ScanSubFolderRequest, int depth = 0) {
         var files = ImpersonatedIO.Directory<ImpersonatedIO.OFAdmin>.GetFiles(currentFolder);
         foreach (string file in files) {
            string longname;
            // Files are passed on in long-path form so deep paths below the share can be opened.
            file.EnsureLongPathPostfix(out longname);
            FileAction(longname);
         }
         // Direct subfolders of the starting folder are offered with depth 1, their children with
         // 2.
         var newDepth = depth + 1;
         var names = ImpersonatedIO.Directory<ImpersonatedIO.OFAdmin>.GetDirectories(currentFolder);
         foreach (var name in names) {
            if (ScanSubFolderRequest(name, newDepth))
               EachFileInFolder(name, FileAction, ScanSubFolderRequest, newDepth);
         }
      }
      #endregion
      #endregion
      #endregion
      #endregion

      #region Restore
      #region RestoreBackup
      /// <param name="Owner">Eine Platzhalter für M$-Forms-Window. liefert den Knopf den User am nächsten zurück</param>
      /// <param name="IsEinelplatzInstallation">Ist true: Vorzugsweise anstatt Mandanten-Datenbank, die Mandantenbasierte OF_data nutzen.</param>
      public static bool RestoreBackup(IntPtr? Owner, OperationThread.IOperationFeedback feedback, bool IsEinelplatzInstallation, DbManager DataBaseManager, string CurrentUserDbConnection = null, Action ExternalPreInit = null
      ) {
         // Restore entry point with a file dialog. Cancelling returns false before ExternalPreInit
         // runs.
         string file;
         if (!GetBackupFile(Owner, "Backup-Datei auswählen", GetFilters(BackupFileSelectionMode.FullBackup), out file, BackupFileSelectionMode.FullBackup))
            return false;

         // Runs only after a file was chosen and before the restore starts.
         ExternalPreInit?.Invoke();

         return RestoreBackup(
            Owner: Owner,
            feedback: feedback,
            file: file,
            IsEinelplatzInstallation: IsEinelplatzInstallation,
            CurrentUserDbConnection: CurrentUserDbConnection,
            DataBaseManager: DataBaseManager
         );
      }

      /// <summary>
      /// Builds the open-dialog filter. With UserDbRequired set (modes 1 and 3) the DUS_FullBackup
      /// entry comes before the DUS entry; for MandantRequired alone (2) the order is swapped.
      /// "Alle Sicherungen" always comes first.
      /// </summary>
      public static string GetFilters(BackupFileSelectionMode mode) {
         if (!mode.HasFlag(BackupFileSelectionMode.UserDbRequired)) {
            return string.Format("Alle Sicherungen|*.of.dump.*|{1}|{0}|Backup als ZIP-Datei|*.zip|Backup mit anderem Namen|*.*",
               EnumProperties<UebernameTyp>.GetDefaultValue(UebernameTyp.DUS_FullBackup),
               EnumProperties<UebernameTyp>.GetDefaultValue(UebernameTyp.DUS));
         }
         return string.Format("Alle Sicherungen|*.of.dump.*|{0}|{1}|Backup als ZIP-Datei|*.zip|Backup mit anderem Namen|*.*",
            EnumProperties<UebernameTyp>.GetDefaultValue(UebernameTyp.DUS_FullBackup),
            EnumProperties<UebernameTyp>.GetDefaultValue(UebernameTyp.DUS));
      }

      /// <summary>
      /// Shows an open dialog whose FileOk handler opens the chosen archive and rejects it if it
      /// does not fit mode. Only OK or Yes yields true with FileName set; FileName is null
      /// otherwise.
      /// </summary>
      public static bool GetBackupFile(IntPtr? OwnerHandle, string Title, string Filters, out string FileName,
         BackupFileSelectionMode mode = BackupFileSelectionMode.FullBackup
      ) {
         FileName = null;
         using var dlg = new OpenFileDialog();
         dlg.Title = "Backup-Datei auswählen";
         // The Help button shows InfoAuswahlBackupDatei as an explanation of which files can be
         // chosen.
         dlg.ShowHelp = true;
         dlg.HelpRequest += (s, a) => {
            InfoAuswahlBackupDatei("Backup auswählen: Hilfe");
         };
         dlg.Filter = Filters;
         // The dialog's mode is captured here, so validation uses the mode the caller asked for.
         dlg.FileOk += (s, a) => {
            OpenFileDialog_FileOk(s, a, mode);
         };

         // The wrapper turns a missing owner handle into IntPtr.Zero, so the dialog can be shown
         // with or without a parent window.
         var result = dlg.ShowDialog(new OwnerHandleWrapper(OwnerHandle));
         if (result == DialogResult.OK || result == DialogResult.Yes) {
            FileName = dlg.FileName;
         } else return false;
         return true;
      }

      /// <summary>
      /// Shows the notice about which backups can be chosen; the result is true only when OK is
      /// pressed, which is the only button unless ShowCancel is true.
      /// </summary>
      public static bool InfoAuswahlBackupDatei(
         string Title,
         bool ShowCancel = false
      ) {
         return DialogResult.OK == MessageBox.Show(
            "Sie können hier nur mit office freund erstellte Vollbackups auswählen." + Environment.NewLine +
            Environment.NewLine +
            "Backups von WinOffice-Produkten sind hier nicht möglich." + Environment.NewLine +
            Environment.NewLine +
            "Diese können (später) bei Erstellen eines neuen Mandanten importiert werden.",
            Title,
            ShowCancel ? MessageBoxButtons.OKCancel : MessageBoxButtons.OK,
            MessageBoxIcon.Information);
      }

      /// <summary>
      /// Opens the archive to check it. Any exception while opening, such as a wrong format,
      /// cancels the dialog with an error. With FullBackup (3) a file with neither Mandanten nor a
      /// user database is rejected; with UserDbRequired or MandantRequired alone the inner test
      /// never cancels.
      /// </summary>
      private static void OpenFileDialog_FileOk(object sender, System.ComponentModel.CancelEventArgs e,
         BackupFileSelectionMode fileSelectionMode = BackupFileSelectionMode.FullBackup) {
         try {
            using (var archive = new DUSArchive(((OpenFileDialog)sender).FileName)) {
               if (fileSelectionMode.HasFlag(BackupFileSelectionMode.UserDbRequired) && archive.Mandanten.Count == 0) {
                  if (fileSelectionMode.HasFlag(BackupFileSelectionMode.MandantRequired) && archive.UserDb == null) {
                     MessageBox.Show("Keine gültige Backup-Datei: Daten fehlen.", "Backup einlesen", MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                     e.Cancel = true;
                  }
               }
            }
         } catch (Exception) {
            // Setting Cancel keeps the dialog open so another file can be chosen.
            MessageBox.Show("Keine gültige Backup-Datei: falsches Format.", "Backup einlesen", MessageBoxButtons.OK,
               MessageBoxIcon.Error);
            e.Cancel = true;
         }
      }

      /// <summary>
      /// When set to a non-blank name, GetRestoreServer returns it before any detection runs.
      /// </summary>
      public static string RestoreServer { get; internal set; }
      /// <summary>
      /// Passed unchanged into the BackupWiederherstellenInfo dialog.
      /// </summary>
      public static PluginColorStyle PCS { get; internal set; }

      /// <summary>
      /// Finds the SQL server to restore to: RestoreServer if set, else the server reported for
      /// this installation, else a default chosen by install type. Types without a default,
      /// including unknown ones, give null.
      /// </summary>
      private static string GetRestoreServer() {
         if (!string.IsNullOrWhiteSpace(RestoreServer))
            return RestoreServer;
         string server;
         string instance;
         var type = OfficeKitHelpers.GetInstallTypeOfThisInstance(out server, out instance);
         if (!string.IsNullOrEmpty(server))
            return server;
         // LocalDb single-seat installs use the named LocalDb instance; the network and VPN
         // install types use the named instance on this machine's name.
         switch (type) {
            case InstallType.LocalDbEinzelplatz:
               return @"(localDb)\OF";

            case InstallType.FullNetworkSqlServer:
            case InstallType.VpnOverInternetSqlServer:
            case InstallType.VpnOverInternetLocalDB:
            case InstallType.SchulNetzwerkSqlServer:
               return $@"{System.Environment.MachineName}\OFFICEFREUND_SQL";

            case InstallType.LocalExpressEinzelplatz:
            case InstallType.LocalExpressServer:
            case InstallType.LocalDBServer:
            default:
               return null;
         }
      }

      /// <summary>
      /// Restore with the standard permission dialog and the standard error prompt, stopping on
      /// errors.
      /// </summary>
      public static bool RestoreBackup(
         IntPtr? Owner,
         OperationThread.IOperationFeedback feedback,
         string file,
         bool IsEinelplatzInstallation,
         DbManager DataBaseManager,
         string CurrentUserDbConnection = null
      ) {
         return RestoreBackup(
            Owner: Owner,
            feedback: feedback,
            file: file,
            CurrentUserDbConnection: CurrentUserDbConnection,
            IsEinzelplatzInstallation: IsEinelplatzInstallation,
            DataBaseManager: DataBaseManager,
            RequestDbRestorePermission: StandardRequestDbRestorePermissions,
            ResumeDespiteOfErrorCallback: StandardResumeDespiteOfErrorCallback,
            BreakOnError: true
         );
      }

      /// <summary>
      /// Shows the restore selection dialog with rr, in which PreInitializationWorker later reads
      /// the Answer values. If the owner control belongs to another thread, the dialog is shown
      /// through Invoke on the owner's thread; otherwise it runs on the current one. Only OK counts
      /// as permission.
      /// </summary>
      private static bool StandardRequestDbRestorePermissions(IntPtr? Owner, RestoreRequest rr,
         bool IsEinzelPlatzInstallation) {
         bool? res = null;
         Func<bool> DirectInvokeDialog = () => {
            using var bwi = new BackupWiederherstellenInfo(rr, PCS, IsEinzelPlatzInstallation);
            return bwi.ShowDialog() == DialogResult.OK;
         };
         // PreInitializationWorker runs on a thread-pool task, so without this marshalling the
         // dialog would be created off the UI thread whenever the owner handle maps to a control.
         if (Owner.HasValue) {
            var ownerControl = Control.FromHandle(Owner.Value);
            if (ownerControl != null && ownerControl.InvokeRequired) {
               res = (bool)ownerControl.Invoke(DirectInvokeDialog);
            }
         }
         if (!res.HasValue) {
            res = DirectInvokeDialog();
         }
         return res.Value;

      }

      /// <summary>
      /// With an exception, the error is only shown and the restore is not resumed. Otherwise a
      /// Yes/No question decides, and only Yes returns true.
      /// </summary>
      private static bool StandardResumeDespiteOfErrorCallback(RestoreTaskSession Session) {
         if (Session.Exception != null) {
            MessageBox.Show(Session.Nachricht + Environment.NewLine + Session.Exception.Message,
               "Fehler: Backup-Wiederherstellen", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
         }
         var result = MessageBox.Show(Session.Nachricht, "Fehler: Backup-Wiederherstellen", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
         switch (result) {
            case DialogResult.Ignore:
            case DialogResult.Yes:
            case DialogResult.OK:
               return true;
         }
         return false;
      }

      /// <summary>
      /// Answer for one Mandant. When the restore server is valid, both database and files are
      /// restored and either failure fails everything; otherwise the user can continue with the
      /// files only. Answering No throws AbortException, which leaves the whole restore.
      /// </summary>
      internal static RestoreOptions StandardRequestMandantDbRestorePermission(string MandantName,
         MandantInfo mandantInfo, bool UseEinzelPlatzInstallation) {
         var serv = GetRestoreServer();
         MSSqlServer.ServerType serverTyp;
         if (MSSqlServer.IsServerValid(serv, out serverTyp)) {
            var options = RestoreOptions.Opts.RestoreDataBase | RestoreOptions.Opts.FailAllIfFailedDataBase
                          | RestoreOptions.Opts.RestoreFiles | RestoreOptions.Opts.FailAllIfFailedFiles;
            return new RestoreOptions(serv, serverTyp, options, UseEinzelPlatzInstallation);
         }
         // The files-only answer carries a null server and the Mandant's original server type from
         // the archive.
         if (DialogResult.Yes == MessageBox.Show(
            "Wiederherstellen nicht möglich. Der Server " + serv + " konnte nicht gefunden werden." +
            Environment.NewLine +
            "Soll ohne Wiederherstellung der Datenbank des Mandanten " + mandantInfo.AnzeigeName + " fortgefahren werden (nur Dateien und ggf. Mandanten auf anderen Servern).",
            "Fehler: Backup-Wiederherstellen - Mandant: " + mandantInfo.AnzeigeName, MessageBoxButtons.YesNo,
            MessageBoxIcon.Question)) {
            var options = RestoreOptions.Opts.RestoreFiles | RestoreOptions.Opts.FailAllIfFailedFiles;
            return new RestoreOptions(null, mandantInfo.SqlServerType, options,
               UseEinzelPlatzInstallation);
         }
         // Thrown so the caller's flow is left instead of returning a partial answer.
         throw new ErrorHandler.AbortException();
      }

      /// <summary>
      /// Same decision for the user database: full restore when the server is valid, files only
      /// after a Yes, AbortException after a No.
      /// </summary>
      internal static RestoreOptions StandardUserDbRestorePermissionCallback(UserDbInfo userDbInfo,
         bool UseEinzelplatzInstallation) {
         var serv = GetRestoreServer();
         MSSqlServer.ServerType serverTyp;
         if (MSSqlServer.IsServerValid(serv, out serverTyp)) {
            var options = RestoreOptions.Opts.RestoreDataBase | RestoreOptions.Opts.FailAllIfFailedDataBase
                          | RestoreOptions.Opts.RestoreFiles | RestoreOptions.Opts.FailAllIfFailedFiles;
            return new RestoreOptions(serv, serverTyp, options, UseEinzelplatzInstallation);
         }
         if (DialogResult.Yes == MessageBox.Show(
            "Wiederherstellen nicht möglich. Der Server " + serv +
            " konnte nicht gefunden werden oder er entspricht nicht dem Typ " + userDbInfo.SqlServerType +
            "." + Environment.NewLine +
            "Soll ohne Wiederherstellung der Benutzer-Datenbank fortgefahren werden (nur Dateien und ggf. Mandanten auf anderen Servern).",
            "Fehler: Backup-Wiederherstellen - Benutzer-Datenbank", MessageBoxButtons.YesNo,
            MessageBoxIcon.Question)) {
            var options = RestoreOptions.Opts.RestoreFiles | RestoreOptions.Opts.FailAllIfFailedFiles;
            return new RestoreOptions(null, userDbInfo.SqlServerType, options,
               UseEinzelplatzInstallation);
         }
         throw new ErrorHandler.AbortException();
      }

      /// <summary>
      /// Core restore. The file lock is held for the whole restore, the archive is opened, sessions
      /// are created and started by PreInitializationWorker, and then all session tasks are
      /// awaited. Returns true only if every session succeeded. UndoActions passed in are left to
      /// the caller; otherwise a private set is replayed on failure or exception.
      /// </summary>
      public static bool RestoreBackup(
         IntPtr? Owner,
         OperationThread.IOperationFeedback feedback,
         string file,
         string CurrentUserDbConnection,
         bool IsEinzelplatzInstallation,
         DbManager DataBaseManager,
         Func<IntPtr?, RestoreRequest, bool, bool> RequestDbRestorePermission,
         Func<RestoreTaskSession, bool> ResumeDespiteOfErrorCallback = null,
         bool BreakOnError = false,
         UndoActions UndoActions = null
      ) {
         // The shared FileLocks object serializes restores inside this process; the
         // NetworkFileLock below serializes them with other processes using the same lock file.
         lock (NetworkFileLock.FileLocks) {
            NetworkFileLock fileLock;
            try {
               // If the lock cannot be obtained a TimeoutException ends the restore with false,
               // after an error message. Waiting progress is reported as a percentage.
               fileLock = new NetworkFileLock(AutoBackupPlugin.BackupLockFilePath, TimeSpan.FromSeconds(30), false,
                  proz => feedback.SendMessage($@"Derzeit gesperrt... warten: {proz:P0}", KitMessageType.Notify), TimeSpan.FromHours(6)
               );
            } catch (TimeoutException) {
               feedback.SendMessage("Abbruch: Derzeit gesperrt durch anderen Vorgang gesperrt.", KitMessageType.Error);
               return false;
            }

            using (fileLock) {
               // ownUndos records whether this call created the UndoActions and therefore must
               // replay them itself on failure.
               var ownUndos = UndoActions == null;
               if (UndoActions == null) UndoActions = new UndoActions();
               try {
                  ConcurrentQueue<RestoreJob> Jobs;
                  ConcurrentQueue<Task<RestoreTaskSession>> Tasks;
                  using (var archive = new DUSArchive(file)) {
                     Jobs = new ConcurrentQueue<RestoreJob>();
                     Tasks = new ConcurrentQueue<Task<RestoreTaskSession>>();

                     // Disposing Signals sets AbortRequested and releases every wait, so sessions
                     // still blocked at a gate return aborted when this block is left.
                     using (var Signals = new RestoreSignals(feedback, ResumeDespiteOfErrorCallback, BreakOnError, UndoActions)) {
                        #region Erzeugen der Restore-Jobs

                        #region Pre-Initialisierung
                        // Runs on the thread pool; the calling thread blocks in Wait. A false from
                        // the worker means nothing was started, and the method returns false.
                        var Init = Task.Run(() => PreInitializationWorker(
                           Owner: Owner,
                           archive: archive,
                           Jobs: Jobs,
                           Tasks: Tasks,
                           Signals: Signals,
                           CurrentUserDbConnection: CurrentUserDbConnection,
                           DataBaseManager: DataBaseManager,
                           RequestDbRestorePermissions: RequestDbRestorePermission,
                           IsEinzelPlatzInstallation: IsEinzelplatzInstallation
                        ));
                        Init.Wait();
                        if (!Init.Result)
                           return false;
                        #endregion 

                        #region Execute und Wait
                        // Waits for every session task and for the finalize continuation. A
                        // faulted task makes WaitAll throw, which leads to the catch block below.
                        var TasksArray = Tasks.ToArray();
                        Task.WaitAll(TasksArray);

                        // A session counts as successful only if it reached PostValidated; aborted
                        // or failed sessions have Success false.
                        var AllTasksSuccessful = Tasks.All(t => t.Result.Success);
                        if (ownUndos && !AllTasksSuccessful)
                           UndoActions.UndoAll();
                        return AllTasksSuccessful;
                        #endregion
                        #endregion
                     }
                  } // using (var archive = new DUSArchive(file)) {
               } catch (Exception ex) {
                  // Undo runs before the error is logged to RestoreBackup.err and rethrown, so
                  // partial restores are rolled back even when the caller handles the exception.
                  if (ownUndos)
                     UndoActions.UndoAll();
                  ErrorHandler.WriteMessageFileToLog("RestoreBackup.err",ErrorHandler.GetDebugInfo(ex));
                  throw;
               }
            } // using
         } // lock
      }


      /// <summary>
      /// Checks the archive, asks for permission and answers, creates one session task per answered
      /// database plus the infrastructure session, and opens the execution gate. Returns false
      /// without starting anything when the archive holds nothing, permission is refused or nothing
      /// was chosen.
      /// </summary>
      private static bool PreInitializationWorker(
         IntPtr? Owner,
         DUSArchive archive,
         ConcurrentQueue<RestoreJob> Jobs,
         ConcurrentQueue<Task<RestoreTaskSession>> Tasks,
         RestoreSignals Signals,
         string CurrentUserDbConnection,
         DbManager DataBaseManager,
         Func<IntPtr?, RestoreRequest, bool, bool> RequestDbRestorePermissions,
         bool IsEinzelPlatzInstallation) {
            #region Initialisierung
            // An archive with neither a user database nor any Mandant cannot be restored.
            if (archive.UserDb == null) {
               if (archive.Mandanten == null || archive.Mandanten.Count == 0)
                  return false;
            }
            var rr = new RestoreRequest(
                           UserDb: archive.UserDb,
                           Mandants: archive.Mandanten
                     );

            // The callback writes its choices into rr's Answer properties; returning false ends
            // the restore.
            if (!RequestDbRestorePermissions(Owner, rr, IsEinzelPlatzInstallation))
               return false;

            // Refusing every database also ends the restore, even if permission was given.
            if (rr.NoUserDbRestore && rr.NoMandantDbRestore)
               return false;
            #region Erzeugen von Freigabe und Erzeugung der Backup-Jobs
            if (rr.UserDb != null) {
               // A fail-all flag in any answer switches the shared BreakOnError on; it is only
               // ever turned on here, never off.
               if (rr.UserDb.Answer != null && rr.UserDb.Answer.Options != RestoreOptions.Opts.None) {
                  Signals.BreakOnError |= rr.UserDb.Answer.Options.HasFlag(RestoreOptions.Opts.FailAllIfFailedDataBase)
                                          || rr.UserDb.Answer.Options.HasFlag(RestoreOptions.Opts.FailAllIfFailedFiles);
                  Tasks.Enqueue(RestoreJob.CreateJobs(archive.UserDb, rr.UserDb.Answer, Jobs, Signals));
               }
            }

            foreach (var mandant in rr.Mandants) {
               // Items without archive info or without a non-empty answer are skipped.
               // InvokeSetupCall hands back the stored archive container, the answer and the
               // archive key used as the Mandant name.
               if (mandant.Info != null && mandant.Answer != null &&
                   mandant.Answer.Options != RestoreOptions.Opts.None) {
                  ((RestoreRequestItem<MandantInfo>)mandant).InvokeSetupCall(
                     (block, answer, key) => {
                        Signals.BreakOnError |= answer.Options.HasFlag(RestoreOptions.Opts.FailAllIfFailedDataBase)
                                                || answer.Options.HasFlag(RestoreOptions.Opts.FailAllIfFailedFiles);
                        Tasks.Enqueue(RestoreJob.CreateJobs(key, (DUSMandantBlock)(object)block, answer, Jobs, Signals));
                     });
               }
            }
            Func<bool, RestoreTaskSession> ThisWillBeExecutedLaterInvokedWhenAllOtherDatabasesAreRestored;
            // Must run after all database jobs are queued: CreateJobsFinalize takes a snapshot of
            // Jobs to find the user and Mandant restore jobs for the infrastructure job.
            Tasks.Enqueue(RestoreJob.CreateJobsFinalize(Jobs, CurrentUserDbConnection, DataBaseManager, Signals, out ThisWillBeExecutedLaterInvokedWhenAllOtherDatabasesAreRestored));
            #endregion
            #region Prevalidierung, Start der Ausführung
            // Task.WhenAll takes the tasks queued so far, the infrastructure session included.
            // When they have all completed, the second finalize stage runs, and it executes only
            // if every session is ready for finalize.
            var FinalizeStage1 =
                        Task.WhenAll<RestoreTaskSession>(Tasks)
                        .ContinueWith((t) =>
                        ThisWillBeExecutedLaterInvokedWhenAllOtherDatabasesAreRestored((t.IsCompleted && t.Result.All((result) => result.IsReadyForFinalize)))
                        );
            Tasks.Enqueue(FinalizeStage1);

            // With BreakOnError, execution starts only after every session reached its execute
            // gate; if that wait reports errors or an abort, all sessions are released to abort
            // and the restore returns false.
            if (Signals.BreakOnError) {
               if (!Signals.WaitUnitlAllSessionsReadyForExecution(Tasks.Count)) {
                  Signals.AbortAllSessions();
                  return false;
               }
            }
            // Opens the execute gate; sessions waiting in WaitForExecutionOrBreakSignal(true)
            // continue from here.
            Signals.SignalExcutionStart();
            #endregion
            #endregion

            return true;
      }

      /// <summary>
      /// Runs RESTORE DATABASE from backupPath on the master connection of the given server, pushes
      /// an undo step and then re-links the OFUser database user to its login. Returns true only if
      /// both SQL steps succeeded.
      /// </summary>
      private static bool RestoreDbFullBackup(
         OperationThread.IOperationFeedback feedback,
         DataBaseBackupTypeInfo info,
         string ServerName,
         MSSqlServer.ServerType ServType,
         object backupPath,
         string MandantName,
         string dataBaseName,
         string dbFileLocation,
         UndoActions UndoActions,
         bool dbExists = false,
         bool isBenutzerDb = false
      ) {
         bool restrictAccess = false;
         bool keepReplication = true;
         bool replace = true;
         // A user database keeps the .ofdb and .lfd file names stored in the archive, or a helper
         // default if none is listed; a Mandant gets names built from MandantName, e.g. Muster
         // gives OF_MusterData.ofdb and OF_MusterLog.lfd.
         var newDataFile = isBenutzerDb ? info.DataBaseFileNames.Where((p) => p.ToLower().EndsWith(".ofdb")).Select((p) => Path.GetFileName(p)).DefaultIfEmpty(MSSqlServer.CreateFullUserDbFileName(null,dataBaseName)).First() : string.Format("OF_{0}Data.ofdb", MandantName);
         var newLogFile = isBenutzerDb ? info.DataBaseFileNames.Where((p) => p.ToLower().EndsWith(".lfd")).Select((p) => Path.GetFileName(p)).DefaultIfEmpty(MSSqlServer.CreateFullUserDbLogFileName(null,dataBaseName)).First() : string.Format("OF_{0}Log.lfd", MandantName);
         // With dbExists, the database is first set to SINGLE_USER WITH ROLLBACK IMMEDIATE, which
         // disconnects other users so REPLACE can overwrite it. With a dbFileLocation, the logical
         // files OF_DATA and OF_LOG are moved to that folder under the new names; KEEP_REPLICATION
         // and REPLACE are always set, and progress is reported every 5 percent.
         string sql =
            (
            dbExists
            ? String.Format("ALTER DATABASE[{0}] SET SINGLE_USER WITH ROLLBACK IMMEDIATE;", SqlIdentifierEscape(dataBaseName))
            : ""
            ) +
            String.Format(
                  "RESTORE DATABASE[{0}] \r\n" +
                 "                  FROM  DISK = N'{1}' ", SqlIdentifierEscape(dataBaseName), SqlLiteralEscape(backupPath)) +
               "WITH " +
            (restrictAccess ? "RESTRICTED_USER, " : "")+
            (!string.IsNullOrEmpty(dbFileLocation) ? String.Format(
                  "MOVE N'{3}' TO N'{2}\\{0}',\r\n" +
                 "                        MOVE N'{4}' TO N'{2}\\{1}',",
                    SqlLiteralEscape(newDataFile), SqlLiteralEscape(newLogFile), 
               /*2*/SqlLiteralEscape(dbFileLocation), 
               /*3*/"OF_DATA", 
               /*4*/"OF_LOG") : "")+
            (keepReplication ? "KEEP_REPLICATION," : "")+
            "NOUNLOAD," +
            (replace ? "REPLACE," : "")+
            "STATS = 5";
         // Same whole-second timeout setting that the backup side uses.
         int timeout = (int)Math.Floor(Settings.Default.RestoreBackupCmdTimeout.TotalSeconds);
         var result =
             SqlExecuteFacade.SqlExecuteWorker(feedback,
                              connectionProvider: () => MSSqlServer.GetMasterDbConnection(ServType, ServerName),
                              Action: "DatenbankBackup wiederherstellen",
                              Call: s => SqlExecuteFacade.SqlExecuteNonQuery(s, sql, "Execute RESTORE DATABASE",
                               val => true, timeout)
                              );
         // Pushed whatever the result was. A newly created database can be undone by deleting it;
         // an overwritten one cannot, so its undo step throws with an explaining message.
         if(!dbExists) 
            UndoActions.Push(()=>MSSqlServer.DeleteDataBase(ServType, ServerName, dataBaseName, true, false));
         else
            UndoActions.Push(()=>{
               throw new Exception("Das Wiederherstellen des Datenbankbackups für den Mandanten" + MandantName + " kann nicht rückgängig gemacht werden.");
            });

         // After a restore the database user OFUser can be detached from the server login of the
         // same name; ALTER USER ... WITH LOGIN connects them again.
         sql = string.Format(
         @"USE [{0}]
ALTER USER [OFUser]
WITH LOGIN = [OFUser]", SqlIdentifierEscape(dataBaseName));
         // The &= operator does not short-circuit, so the login step runs even when the restore
         // step failed, and the result is true only when both returned true.
         result &=
             SqlExecuteFacade.SqlExecuteWorker(feedback,
                              connectionProvider: () => MSSqlServer.GetMasterDbConnection(ServType, ServerName),
                              Action: "DatenbankBackup wiederherstellen",
                              Call: s => SqlExecuteFacade.SqlExecuteNonQuery(s, sql, "Restore Login to DataBase",
                               val => true, timeout)
                              );

         return result;
      }
      #endregion
      #endregion


      #region Backup-Task erstellen

      /// <summary>
      /// Builds a process start for this program's executable in auto-backup mode. A DayOfWeek of
      /// -1 means no day is appended.
      /// </summary>
      internal static ProcessStartInfo GetAutoBackupCmd(string Name, string folder, byte[] ComputerID, DayOfWeek offset = (DayOfWeek)(-1)) {
         var path = Environment.GetCommandLineArgs()[0];
         var id = IxvoTia.OfficeKit.Remoting.FrameworkSecurity.SecurityCodeNumbers.ToString(ComputerID);
         // Example: Name Woche, folder D:\Sich and offset Monday give the arguments
         // DBADMINISTRATION <id> KIT.AutoBackup.Full "D:\Sich\Woche.of.dump.komplett" 1 Monday,
         // where <id> is the text SecurityCodeNumbers makes from ComputerID.
         var CommandInfo = string.Format("{0} {1} {2} \"{4}\\{3}{6}\" {5}{7}", "DBADMINISTRATION", id, "KIT.AutoBackup.Full", Name, folder,
            1, ".of.dump.komplett", offset != (DayOfWeek)(-1) ? " " + offset : "");

         return new ProcessStartInfo(path, CommandInfo) {
            UseShellExecute = false,
            WorkingDirectory = folder
         };
      }
      #endregion

      #region CreateMandantFromBackup
      #region CreateOnlyMandantFromBackup
      /// <summary>
      /// Restores a single Mandant from an archive as a new Mandant. The permission callback
      /// answers only the entry whose key equals mandantKey, so every other database in the archive
      /// stays unanswered and is skipped. The caller's UndoActions are passed through, so the
      /// caller decides about rollback.
      /// </summary>
      internal static bool CreateMandantFromBackup(OperationThread.IOperationFeedback feedback,
                                                   string uebernahmequelle, 
                                                   string mandantKey,
                                                   string mandantenName, 
                                                   string dbName, 
                                                   string mandantVerzeichnis,
                                                   string mandantShare, 
                                                   string server2Use, 
                                                   MSSqlServer.ServerType serverType, 
                                                   bool UseEinzelplatzInstallation, 
                                                   UndoActions UndoActions) {
         return RestoreBackup(Owner: null,
                              feedback: feedback,
                              file: uebernahmequelle,
                              CurrentUserDbConnection: null,
                              IsEinzelplatzInstallation: UseEinzelplatzInstallation,
                              DataBaseManager: null, // should not be used
                              RequestDbRestorePermission: (owner, a, isEP) => RestoreOnlyGivenMandantCallback(a, mandantKey, server2Use, serverType, mandantVerzeichnis, mandantenName, dbName, mandantShare, isEP),
                              ResumeDespiteOfErrorCallback: (a) => {
                                 // Any error is only reported; returning false sets
                                 // AbortRequested, which stops all sessions at their next gate.
                                 feedback.SendMessage(a.Nachricht, KitMessageType.Error);
                                 return false;
                              },
                              BreakOnError: true,
                              UndoActions: UndoActions);
      }

      /// <summary>
      /// Sets full restore options, with target folder, name, database name and share, on the
      /// Mandant whose key matches. Returns true only when such a Mandant exists.
      /// </summary>
      private static bool RestoreOnlyGivenMandantCallback(RestoreRequest rr, string mandantKey, string server2Use, MSSqlServer.ServerType serverType, string mandantVerzeichnis, string mandantenName, string dbName, string mandantShare, bool UseEinzelPlatzInstallation) {
         // The Select runs lazily, and FirstOrDefault stops at the first match, so with duplicate
         // keys only the first matching entry gets an Answer.
         var entry = rr.Mandants.Where((a) => a.Key == mandantKey).Select((a) => {
            a.Answer =
            new RestoreOptions(server2Use,
                              serverType,
                              RestoreOptions.Opts.RestoreDataBase | RestoreOptions.Opts.FailAllIfFailedDataBase |
                              RestoreOptions.Opts.RestoreFiles |
                              RestoreOptions.Opts.FailAllIfFailedFiles,
                              UseEinzelPlatzInstallation) {
                                 BaseDirectory = mandantVerzeichnis,
                                 MandantName = mandantenName,
                                 DbName = dbName,
                                 MandantShare = mandantShare
                              };
            return a;
         }).FirstOrDefault();
         return entry != null && entry.Answer != null;
      }
      #endregion
      #endregion


      #region OwnerHandleWrapper
      /// <summary>
      /// Adapts an optional window handle to IWin32Window so WinForms dialogs accept it as owner; a
      /// null handle becomes IntPtr.Zero.
      /// </summary>
      private struct OwnerHandleWrapper : IWin32Window {
         private IntPtr? WrappedHandle;

         public OwnerHandleWrapper(IntPtr? OwnerHandle) {
            WrappedHandle = OwnerHandle;
         }


         IntPtr IWin32Window.Handle {
            get {
               if (WrappedHandle == null)
                  return IntPtr.Zero;
               return WrappedHandle.Value;
            }
         }
      }
      #endregion
      /// <summary>
      /// Holds what an archive offers for restore and, after the permission callback, what should
      /// be restored, in the Answer of each item.
      /// </summary>
      public sealed class RestoreRequest {
         public RestoreRequest(DUSUserDbBlock UserDb, IEnumerable<KeyValuePair<string, DUSMandantBlock>> Mandants) {
            // A null Mandant list is treated as empty, so Mandants is never null after
            // construction.
            if (Mandants == null)
               Mandants = new KeyValuePair<string, DUSMandantBlock>[0];

            if (UserDb != null)
               this.UserDb = new RestoreRequestItem<UserDbInfo>(UserDb);
            this.Mandants = new ReadOnlyCollection<RestoreRequestItem<MandantInfo>>(
                        Mandants.Select(a=> new RestoreRequestItem< MandantInfo>(a.Value, a.Key)).ToArray()
                        );
         }

         /// <summary>
         /// Information about a restorable Benutzer-DB
         /// </summary>
         public IRestoreRequestItem<UserDbInfo> UserDb { get; private set; }

         /// <summary>
         /// Information about a aggregatable collection of restorable Mandanten, null or empty if none are restoreable
         /// </summary>
         public IReadOnlyCollection<IRestoreRequestItem<MandantInfo>> Mandants { get; private set; }

         /// <summary>
         /// True when there is no user database, no answer for it, or an answer with no options.
         /// </summary>
         public bool NoUserDbRestore { get { return UserDb == null || UserDb.Answer == null || UserDb.Answer.Options == RestoreOptions.Opts.None; } }

         /// <summary>
         /// True when every Mandant is unanswered or answered with no options; also true for an
         /// empty list.
         /// </summary>
         public bool NoMandantDbRestore { get { if (Mandants != null) { return Mandants.All((m) => m == null || m.Answer == null || m.Answer.Options == RestoreOptions.Opts.None); } else return true;  } }

         /// <summary>
         /// True when no Mandant is restored at all, or at least one is left out, e.g. two
         /// Mandanten with one answered gives true, and both answered gives false.
         /// </summary>
         public bool NotAllMandantDbsRestored { get { if (!NoMandantDbRestore) { return Mandants.Any((m) => m == null || m.Answer == null || m.Answer.Options == RestoreOptions.Opts.None); } else return true;  } }
      } // public sealed class RestoreRequest

      /// <summary>
      /// Wraps one archive block for the restore choice. Key is the archive key of a Mandant and
      /// null for the user database; the container is kept privately for InvokeSetupCall and
      /// BackupInfo.
      /// </summary>
      public sealed class RestoreRequestItem<InfoType> : IRestoreRequestItem<InfoType> where InfoType : DataBaseBackupTypeInfo {
         public RestoreRequestItem(DUSArchiveBlockContainer<InfoType> Info, string Key = null) {
            this.Key = Key;
            this.Info = Info.Info;
            Tag = Info;
         }
         public string Key { get; private set; }
         public InfoType Info { get; private set; }
         private DUSArchiveBlockContainer<InfoType> Tag { get; set; }


         /// <summary>
         /// Filled by the permission callback; null or Opts.None means the item is not restored.
         /// </summary>
         public RestoreOptions Answer { get; set; }


         public BackupInfo BackupInfo {
            get {
               return Tag.BackupInfo;
            }
         }

         /// <summary>
         /// Passes the stored container, the current Answer and Key to the callback, so setup code
         /// receives the block without it being exposed as a property.
         /// </summary>
         internal void InvokeSetupCall(Action<DUSArchiveBlockContainer<InfoType>, RestoreOptions, string> SetupCall) {
            SetupCall(Tag, Answer, Key);
         }
      }


      /// <summary>
      /// Progress record for one database's jobs through the four phases. Each phase method reports
      /// to the shared RestoreSignals, which forwards messages to the feedback sink.
      /// </summary>
      public class RestoreTaskSession {
         /// <summary>
         /// Four phases, so Progress moves in quarters: 0.25, 0.5, 0.75 and 1.0.
         /// </summary>
         private const float Steps = 4;

         public string InitDoing = "Initialisieren";
         public string InitDone = "Wiederherstellung gestartet";

         public string PreValDoing = "Voraussetzungen prüfen";
         public string PreValDone = "Voraussetzungen vorhanden";

         public string ExecDoing = "Bearbeiten";
         public string ExecDone = "bearbeitet";

         public string PostValDoing = "Ergebnis überprüfen";
         public string PostValDone = "Erfolgreich wiederhergestellt";


         /// <summary>
         /// Set to true only by PostValidated and to false by Aborted; Error does not change it.
         /// </summary>
         public bool Success { get; set; }
         public string Nachricht { get; set; }
         public IEnumerable<RestoreJob> Jobs { get; set; }
         public float Progress { get; internal set; }
         public RestoreSignals Signals { get; internal set; }

         public Exception Exception { get; private set; }

         /// <summary>
         /// Reports the session's jobs as aborted and marks it unsuccessful, without registering an
         /// error.
         /// </summary>
         internal RestoreTaskSession Aborted() {
            Signals.SignalAborted(this);
            Success = false;
            return this;
         }

         /// <summary>
         /// Writes the message and the exception's debug info to RestoreBackupError.log, keeps the
         /// exception for the error callback, then continues as the message-only overload.
         /// </summary>
         internal RestoreTaskSession Error(string Message, Exception ex) {
            var eMsg = Environment.NewLine + ErrorHandler.GetDebugInfo(ex);
            ErrorHandler.WriteMessageFileToLog("RestoreBackupError.log", Message + eMsg);
            Exception = ex;
            return Error(Message);
         }

         /// <summary>
         /// SignalError can block while the resume callback asks the user, so this call returns
         /// only after that decision.
         /// </summary>
         internal RestoreTaskSession Error(string Message) {
            Nachricht = Message;
            Signals.SignalError(this);
            return this;
         }
         internal RestoreTaskSession Initialized() {
            Progress = 1 / Steps;
            Signals.NotifyStateChange(this, InitDone);
            return this;
         }

         internal RestoreTaskSession PreValidated() {
            Progress = 2 / Steps;
            Signals.NotifyStateChange(this, PreValDone);
            return this;
         }

         internal RestoreTaskSession Executed() {
            Progress = 3 / Steps;
            Signals.NotifyStateChange(this, ExecDone);
            return this;
         }
         internal RestoreTaskSession PostValidated() {
            Progress = 4 / Steps;
            Signals.NotifyStateChange(this, PostValDone);
            Success = true;
            return this;
         }

         bool forceReadyForFinalize = false;
         internal void SetReadyForFinalize() {
            forceReadyForFinalize = true;
         }

         /// <summary>
         /// The infrastructure session is forced ready after pausing at its execute gate; any other
         /// session is ready only when it reached the last phase successfully.
         /// </summary>
         internal bool IsReadyForFinalize {
            get {
               return forceReadyForFinalize || (Progress >= 1 && Success);
            }
         }

         public string Name { get; internal set; }

         internal void Initializing() {
            Signals.NotifyStateChange(this, InitDoing, false);
         }

         internal void Prevalidating() {
            Signals.NotifyStateChange(this, PreValDoing, false);
         }

         internal void Executing() {
            Signals.NotifyStateChange(this, ExecDoing, false);
         }

         internal void PostValidating() {
            Signals.NotifyStateChange(this, PostValDoing, false);
         }
      }
      /// <summary>
      /// Coordinates all restore sessions: a pause gate during error handling, an execute gate
      /// opened once all sessions are prepared, counters of ready sessions, and queues of failed
      /// and finished sessions. It also forwards messages and progress to the feedback sink.
      /// </summary>
      internal class RestoreSignals : IDisposable {
         /// <summary>
         /// Pause gate, open at start. SignalError closes it while an error is reported and the
         /// resume callback runs, so sessions reaching any gate wait meanwhile.
         /// </summary>
         ManualResetEvent WaitSignal = new ManualResetEvent(true);
         /// <summary>
         /// Execute gate, closed at start; opened by SignalExcutionStart, AbortAllSessions or
         /// Dispose.
         /// </summary>
         ManualResetEvent WaitBeforeExecuteSignal = new ManualResetEvent(false);
         /// <summary>
         /// Set when every registered session has announced it is ready to execute;
         /// WaitUnitlAllSessionsReadyForExecution waits on it.
         /// </summary>
         ManualResetEvent WaitForSessionsReadyToExecuteSignal = new ManualResetEvent(true);


         /// <summary>
         /// Number of sessions that reached the execute gate; changed and compared only under
         /// lock(this).
         /// </summary>
         int ReadyForExecutionCount = 0;
         OperationThread.IOperationFeedback feedback;


         readonly ConcurrentQueue<RestoreTaskSession> ErrorSessions = new ConcurrentQueue<RestoreTaskSession>();
         readonly ConcurrentQueue<RestoreTaskSession> FinishedSessions = new ConcurrentQueue<RestoreTaskSession>();
         readonly ConcurrentBag<RestoreTaskSession> RegisteredSessions = new ConcurrentBag<RestoreTaskSession>();
         public bool BreakOnError { get; internal set; }

         public bool AbortRequested { get; private set; }

         public bool ErrorsHappend { get { return ErrorSessions.Count > 0; } }
         public int ErrorSessionsCount { get { return ErrorSessions.Count; } }
         public int FinishedSessionsCount { get { return FinishedSessions.Count; } }
         public int RegisteredSessionsCount { get { return RegisteredSessions.Count; } }

         /// <summary>
         /// Gate called before every phase. With NextIsExecute, the session first counts itself as
         /// ready and waits at the execute gate as well. It returns false when an abort was
         /// requested, or when errors happened and BreakOnError is set.
         /// </summary>
         public bool WaitForExecutionOrBreakSignal(bool NextIsExecute = false) {
            if (NextIsExecute) {
               lock (this) {
                  ++ReadyForExecutionCount;
                  if (ReadyForExecutionCount == RegisteredSessionsCount) {
                     WaitForSessionsReadyToExecuteSignal.Set();
                  }
               }
            }
            // WaitOne without a timeout blocks until the event is set.
            if (WaitSignal.WaitOne()) {
               if (!NextIsExecute || WaitBeforeExecuteSignal.WaitOne()) {
                  // Errors stay recorded after SignalError, so with BreakOnError a session passes
                  // no later gate even when the resume callback returned true; without
                  // BreakOnError only AbortRequested stops it.
                  if ((ErrorsHappend && BreakOnError) || AbortRequested)
                     return false;
                  return true;
               }
            }
            throw new System.TimeoutException("BackupRestore war zu lange auf Pause.");
         }

         /// <summary>
         /// Pauses other sessions, records the failed session, sends its message, exception and the
         /// message logs of its jobs, and asks the resume callback. A missing callback or a false
         /// answer requests an abort; the pause gate opens again afterwards.
         /// </summary>
         public void SignalError(RestoreTaskSession Session) {

            // Closed first, so no session passes a gate while the user is being asked about this
            // error.
            WaitSignal.Reset();
            ErrorSessions.Enqueue(Session);
            NotifyStateChange(Session, null);
            if (null != feedback) {
               if (Session.Nachricht != null) {
                  this.feedback.SendMessage(Session.Nachricht, KitMessageType.Error);
               }
               if (Session.Exception != null) {
                  this.feedback.SendMessage(ErrorHandler.GetErrorMessages(Session.Exception), KitMessageType.Error);
               }
               foreach (var job in Session.Jobs) {
                  this.feedback.SendMessage(job.ToString(), KitMessageType.Error);
                  feedback.SendMessage(job.GetMessageLog(), KitMessageType.Error);
               }
            }
            // The callback can show a dialog; its answer decides whether the restore continues.
            if (ResumeOnErrorCallback == null || !ResumeOnErrorCallback(Session)) {
               AbortRequested = true;
            }
            WaitSignal.Set();

         }

         /// <summary>
         /// Only reports each job as aborted; no counter or queue is changed.
         /// </summary>
         public void SignalAborted(RestoreTaskSession Session) {
            if (null != feedback) {
               foreach (var job in Session.Jobs) {
                  this.feedback.SendMessage("abgebrochen: " + job.ToString(), KitMessageType.Warning);
               }
            }
         }

         /// <summary>
         /// Records the session as finished and sends its job logs as warnings.
         /// </summary>
         public void SignalFinished(RestoreTaskSession Session, string Message) {
            FinishedSessions.Enqueue(Session);
            NotifyStateChange(Session, Message);
            if (null != feedback) {
               foreach (var job in Session.Jobs) {
                  this.feedback.SendMessage(job.ToString(), KitMessageType.Warning);
                  feedback.SendMessage(job.GetMessageLog(), KitMessageType.Warning);
               }
            }
         }

         /// <summary>
         /// Must run before the session's phases start: registration counts toward the number of
         /// sessions the execute gate waits for, and it also groups the session's job undo stacks.
         /// </summary>
         public void RegisterSession(RestoreTaskSession Session) {
            RegisteredSessions.Add(Session);
            CollectUndoActions(Session);
            NotifyStateChange(Session, "Aufgaben in Warteschlange");
         }


         /// <summary>
         /// The main progress is recomputed from all registered sessions on every state change,
         /// e.g. sessions at 0.5 and 1.0 give 750 per mille. Empty messages only update progress.
         /// </summary>
         public void NotifyStateChange(RestoreTaskSession Session, string Message, bool IsDoneMessage = true) {
            if (null != feedback) {
               this.feedback.PromilleMainProcess = (int)Math.Floor((Progress * 1000));
               if (!string.IsNullOrEmpty(Message))
                  feedback.SendMessage(Message, Session.Name, IsDoneMessage ? KitMessageType.Warning : KitMessageType.Notify);
            }

         }

         /// <summary>
         /// Each job's UndoActions become one block for the session, and that block is pushed onto
         /// the shared UndoActions that RestoreBackup replays on failure.
         /// </summary>
         private void CollectUndoActions(RestoreTaskSession Session) {
            var SessionUndoActions = new UndoActions();
            foreach (var job in Session.Jobs) {
               SessionUndoActions.PushUndoBlock(job.UndoActions);
            }
            UndoActions.PushUndoBlock(SessionUndoActions);
         }

         public Func<RestoreTaskSession, bool> ResumeOnErrorCallback { get; private set; }

         public RestoreSignals(OperationThread.IOperationFeedback feedback, Func<RestoreTaskSession, bool> ResumeOnErrorCallback, bool BreakOnError, UndoActions UndoActions) {
            this.feedback = feedback;
            this.UndoActions = UndoActions;
            this.ResumeOnErrorCallback = ResumeOnErrorCallback;
            this.BreakOnError = BreakOnError;
         }

         /// <summary>
         /// Returns false at once when errors or an abort have already happened. Otherwise it
         /// returns true when enough sessions are ready, or waits for the ready signal and then
         /// reports whether the run is still free of errors and aborts. More registered sessions
         /// than expected throws.
         /// </summary>
         public bool WaitUnitlAllSessionsReadyForExecution(int ExpectedSessionCount) {
            if (ErrorsHappend || AbortRequested)
               return false;
            lock (this) {
               if (ExpectedSessionCount <= ReadyForExecutionCount) {
                  return true;
               }
               if (RegisteredSessionsCount > ExpectedSessionCount) {
                  throw new InvalidProgramException("Nicht alle erwarteten Sessions wurden registriert!");
               }
               WaitForSessionsReadyToExecuteSignal.Reset();
            }
            if (WaitForSessionsReadyToExecuteSignal.WaitOne()) {
               return !ErrorsHappend && !AbortRequested;
            }
            throw new System.TimeoutException("Sessions nach zu langer Zeit noch nicht bereit zur Wiederherstellung!");
         }



         /// <summary>
         /// Sets AbortRequested and opens both gates so every waiting session wakes up and returns
         /// aborted.
         /// </summary>
         internal void AbortAllSessions() {
            AbortRequested = true;
            WaitSignal.Set();
            WaitBeforeExecuteSignal.Set();
         }

         /// <summary>
         /// Opens only the execute gate; the pause gate stays under SignalError's control.
         /// </summary>
         internal void SignalExcutionStart() {
            WaitBeforeExecuteSignal.Set();
         }


         /// <summary>
         /// All events are set before disposal so no session stays blocked on a disposed handle;
         /// setting AbortRequested makes those sessions abort.
         /// </summary>
         public void Dispose() {
            AbortRequested = true;
            WaitForSessionsReadyToExecuteSignal.Set();
            WaitBeforeExecuteSignal.Set();
            WaitSignal.Set();
            WaitBeforeExecuteSignal.Dispose();
            WaitForSessionsReadyToExecuteSignal.Dispose();
            WaitSignal.Dispose();
         }

         #region Progress
         /// <summary>
         /// Average progress of all registered sessions; with none registered, 0 divided by 0 gives
         /// NaN.
         /// </summary>
         public float Progress {
            get {
               float p = 0;
               int n = 0;
               foreach (var item in RegisteredSessions) {
                  p += item.Progress;
                  ++n;
               }
               return p / n;
            }
         }
         #endregion

         public UndoActions UndoActions { get; private set; }
      }
      /// <summary>
      /// Base for one restore step. Each job collects its own messages as a LogFeedbackCollector
      /// and keeps its own UndoActions. The static factories build sessions from jobs and drive
      /// them through the four phases.
      /// </summary>
      internal abstract class RestoreJob : LogFeedbackCollector {
         /// <summary>
         /// Resolved once per process from the application data path and shared by all jobs;
         /// volatile with double-checked locking keeps the lazy initialization thread-safe.
         /// </summary>
         static volatile string _UserDbDirectory;
         static object _SyncUserDbDirectory = new object();

         public RestoreJob() {
            UndoActions = new UndoActions();
         }

         protected abstract string ToIdString();

         /// <summary>
         /// Creates up to two jobs for the user database, one for the database and one for the
         /// files, depending on the option flags. Each created job is queued in the global queue
         /// and cross-linked with its partner, and one session task named Anmeldedatenbank is
         /// returned. With neither flag the session holds no jobs.
         /// </summary>
         public static Task<RestoreTaskSession> CreateJobs(
            DUSUserDbBlock userDb,
            RestoreOptions options,
            ConcurrentQueue<RestoreJob> jobs,
            RestoreSignals Signals
         ) {
            DbRestoreJob DBRJ = null;
            FilesRestoreJob<DUSUserDbBlock, UserDbInfo> FRJ = null;
            var dependendJobs = new List<RestoreJob>(2);
            if (options.Options.HasFlag(RestoreOptions.Opts.RestoreDataBase)) {
               jobs.Enqueue(DBRJ = new UserDbRestoreJob(options, userDb));
               dependendJobs.Add(DBRJ);
            }
            if (options.Options.HasFlag(RestoreOptions.Opts.RestoreFiles)) {
               jobs.Enqueue(FRJ = new FilesRestoreJob<DUSUserDbBlock, UserDbInfo>(options, userDb));
               // The links let each job's validation include its partner's; the files job gets
               // null when the database is not restored.
               FRJ.DbRestorer = DBRJ;
               dependendJobs.Add(FRJ);
            }
            if (DBRJ != null) {
               DBRJ.FileRestorer = FRJ;
            }
            return CreateRestaurationTask("Anmeldedatenbank", dependendJobs, Signals);
         }

         /// <summary>
         /// Same as the user database variant, using the archive key as mandantName for both jobs
         /// and naming the session after it.
         /// </summary>
         public static Task<RestoreTaskSession> CreateJobs(
            string mandantName,
            DUSMandantBlock mandantDb,
            RestoreOptions options,
            ConcurrentQueue<RestoreJob> jobs,
            RestoreSignals Signals
         ) {
            DbRestoreJob DBRJ = null;
            FilesRestoreJob<DUSMandantBlock, MandantInfo> FRJ = null;
            var dependendJobs = new List<RestoreJob>(2);
            if (options.Options.HasFlag(RestoreOptions.Opts.RestoreDataBase)) {
               jobs.Enqueue(DBRJ = new MandantDbRestoreJob(options, mandantDb, mandantName));
               dependendJobs.Add(DBRJ);
            }
            if (options.Options.HasFlag(RestoreOptions.Opts.RestoreFiles)) {
               jobs.Enqueue(FRJ = new FilesRestoreJob<DUSMandantBlock, MandantInfo>(options, mandantDb, mandantName));
               FRJ.DbRestorer = DBRJ;
               dependendJobs.Add(FRJ);
            }
            if (DBRJ != null) {
               DBRJ.FileRestorer = FRJ;
            }
            return CreateRestaurationTask("Mandant " + mandantName, dependendJobs, Signals);
         }

         /// <summary>
         /// Adds the infrastructure job, which needs the user and Mandant restore jobs queued so
         /// far, and returns its session task plus the delegate that runs its execute and
         /// post-validation later.
         /// </summary>
         internal static Task<RestoreTaskSession> CreateJobsFinalize(
            ConcurrentQueue<RestoreJob> jobs,
            string currentUserDbConnection,
            DbManager dataBaseManager,
            RestoreSignals Signals,
            out Func<bool, RestoreTaskSession> FinalizeStage2Delegate
         ) {
            // Snapshot of the queue at this point; jobs queued afterwards are not seen by the
            // infrastructure job.
            var AllJobs = jobs.ToList();
            ConnectInfrastructureRestoreJob CIRJ = new ConnectInfrastructureRestoreJob(
               AllJobs.OfType<UserDbRestoreJob>().FirstOrDefault(),
               AllJobs.OfType<MandantDbRestoreJob>().ToArray(),
               currentUserDbConnection,
               dataBaseManager
            );
            jobs.Enqueue(CIRJ);
            return CreateFinalizeRestaurationTask("Infrastruktur", new RestoreJob[] { CIRJ }, Signals, out FinalizeStage2Delegate);
         }


         /// <summary>
         /// Like CreateRestaurationTask, but the session task ends after pre-validation and the
         /// execute gate. Execute and Postvalidate are deferred to finalizeStage2Delegate.
         /// </summary>
         private static Task<RestoreTaskSession> CreateFinalizeRestaurationTask(string Name, IEnumerable<RestoreJob> dependendjobs, RestoreSignals Signals, out Func<bool, RestoreTaskSession> finalizeStage2Delegate) {
            var session = new RestoreTaskSession {
               Name = Name,
               Jobs = dependendjobs.ToArray(),
               Signals = Signals
            };
            Signals.RegisterSession(session);

            // Called with the combined readiness of all sessions; it executes only if all were
            // ready and no error was signalled, and post-validates only if execution signalled no
            // error.
            finalizeStage2Delegate = (PreviousJobsSuccessful) => {
               if (PreviousJobsSuccessful && !Signals.ErrorsHappend) {
                  Execute(session);
                  if (!Signals.ErrorsHappend) {
                     return Postvalidate(session);
                  }
               }
               return session;
            };
            // The session waits at the execute gate here so it counts as ready like the others,
            // then is forced ready for finalize; an abort at the gate returns the session as
            // aborted.
            return Task.Run(() => Initialize(session))
                     .ContinueWith((t) => Prevalidate(session))
                     .ContinueWith((t) => {
                        // Execute was skipped, do this explicite
                        if (!session.Signals.WaitForExecutionOrBreakSignal(true))
                           return session.Aborted();
                        session.SetReadyForFinalize();
                        return t.Result;
                     });
         }


         /// <summary>
         /// Registers the session and starts its four phases on the thread pool. Each phase runs
         /// after the previous one whatever its outcome; stopping is left to the gate at the start
         /// of every phase.
         /// </summary>
         private static Task<RestoreTaskSession> CreateRestaurationTask(string Name, IEnumerable<RestoreJob> dependendjobs, RestoreSignals Signals) {
            var session = new RestoreTaskSession {
               Name = Name,
               Jobs = dependendjobs.ToArray(),
               Signals = Signals
            };
            Signals.RegisterSession(session);
            return Task.Run(() => Initialize(session))
                     .ContinueWith((t) => Prevalidate(session))
                     .ContinueWith((t) => Execute(session))
                     .ContinueWith((t) => Postvalidate(session));
         }

         /// <summary>
         /// Runs one phase for all jobs of a session in parallel after passing the gate. Jobs that
         /// return false are listed by their id in the failure message. A job exception is logged
         /// to BackupJob.err and rethrown, so Parallel.ForEach fails and the session error keeps
         /// the exception.
         /// </summary>
         private static RestoreTaskSession ExecuteForJobsOfSession(RestoreTaskSession Session, Func<RestoreJob, bool> toExecute, Action NotifyDoingAction, Func<RestoreTaskSession> SuccessAction, string FailMessage, bool IsExecute = false) {
            if (!Session.Signals.WaitForExecutionOrBreakSignal(IsExecute)) {
               return Session.Aborted();
            }

            bool success = true;
            var failedJobs = new ConcurrentBag<string>();
            try {
               NotifyDoingAction();
               // Jobs of a session run concurrently, so a database job and its files job can
               // perform the same phase at the same time.
               Parallel.ForEach(Session.Jobs, (RestoreJob job) => {
                  try {
                     var jobresult = toExecute(job);
                     if (!jobresult) failedJobs.Add(job.ToIdString());
                     if (!jobresult) success = false;
                  } catch (Exception ex) {
                     // The id is recorded before rethrowing so the outer catch can still name the
                     // job.
                     var jid = job.ToIdString();
                     ErrorHandler.WriteMessageFileToLog("BackupJob.err", jid + ":" + Environment.NewLine + ErrorHandler.GetDebugInfo(ex));
                     failedJobs.Add(jid);
                     throw;
                  }
               });
               // Example: a failed pre-check of a database and a files job gives "Vorprüfung
               // fehlgeschlagen! Benutzerdatenbank, Dateiwiederherstellung (x)"; the order follows
               // completion.
               if (!success) {
                  if (failedJobs.Count > 0)
                     FailMessage = FailMessage + " " + string.Join(", ", failedJobs);
               }
               if (success)
                  return SuccessAction();
               else
                  return Session.Error(FailMessage);
            } catch (Exception ex) {
               success = false;
               if (failedJobs != null && failedJobs.Count > 0)
                  FailMessage = FailMessage + " " + string.Join(", ", failedJobs);
               return Session.Error(FailMessage, ex);
            }
         }
         /// <summary>
         /// Only Execute passes IsExecute true, so only that phase waits at the execute gate and
         /// counts toward readiness.
         /// </summary>
         static private RestoreTaskSession Initialize(RestoreTaskSession Session) {
            return ExecuteForJobsOfSession(Session, (job) => job.Initialize(), () => Session.Initializing(), () => Session.Initialized(), "Initialisierung fehlgeschlagen!");
         }

         static private RestoreTaskSession Prevalidate(RestoreTaskSession Session) {
            return ExecuteForJobsOfSession(Session, (job) => job.PreExecuteValidation(), () => Session.Prevalidating(), () => Session.PreValidated(), "Vorprüfung fehlgeschlagen!", false);
         }

         static private RestoreTaskSession Execute(RestoreTaskSession Session) {
            return ExecuteForJobsOfSession(Session, (job) => job.Execute(), () => Session.Executing(), () => Session.Executed(), "Wiederherstellung fehlgeschlagen!", true);
         }

         static private RestoreTaskSession Postvalidate(RestoreTaskSession Session) {
            return ExecuteForJobsOfSession(Session, (job) => job.PostExecuteValidation(), () => Session.PostValidating(), () => Session.PostValidated(), "Validierung fehlgeschlagen!");
         }

         protected abstract bool Initialize();

         protected abstract bool Execute();

         public RestoreOptions restoreOptions { get; protected set; }

         public UndoActions UndoActions { get; protected set; }

         /// <summary>
         /// Starts a validation with this job as initiator, so the partner chain ends when it
         /// returns to this job.
         /// </summary>
         public bool PreExecuteValidation() {
            return PreExecuteValidationImpl(this);
         }

         protected abstract bool PreExecuteValidationImpl(RestoreJob Initiator);

         /// <summary>
         /// Cycle guard. A database job checks itself, then calls its files job with itself as
         /// initiator. The files job checks its entries and calls back the database job, which sees
         /// itself as initiator and returns true, so each side is checked once.
         /// </summary>
         private bool PreExecuteValidation(RestoreJob Initiator) {
            if (this == Initiator) {
               return true;
            }
            return PreExecuteValidationImpl(Initiator);
         }

         protected bool PreExecuteValidationOf(RestoreJob testee, RestoreJob initiator) {
            return testee.PreExecuteValidation(initiator);
         }

         public bool PostExecuteValidation() {
            return PostExecuteValidationImpl(this);
         }
         protected abstract bool PostExecuteValidationImpl(RestoreJob Initiator);

         bool PostExecuteValidation(RestoreJob Initiator) {
            if (this == Initiator) {
               return true;
            }
            return PostExecuteValidationImpl(Initiator);
         }

         protected bool PostExecuteValidationOf(RestoreJob testee, RestoreJob initiator) {
            return testee.PostExecuteValidation(initiator);
         }

         /// <summary>
         /// Null unless the options name a target folder; derived jobs fill in defaults.
         /// </summary>
         protected virtual string GetRequestedTargetBaseDirectory() {
            if (!string.IsNullOrEmpty(restoreOptions.BaseDirectory)) {
               return restoreOptions.BaseDirectory;
            }
            return null;
         }

         public virtual string GetRequestedTargetMandant() {
            if (!string.IsNullOrEmpty(restoreOptions.MandantName)) {
               return restoreOptions.MandantName;
            }
            return null;
         }

         /// <summary>
         /// Read without a lock first, and locked only while the path is still null.
         /// </summary>
         protected string UserDbDirectory {
            get {
               if (_UserDbDirectory == null)
                  lock (_SyncUserDbDirectory) {
                     if (_UserDbDirectory == null)
                        _UserDbDirectory = OfficeKitHelpers.GetApplicationDataPath(Wo5Consts.PrgSectionDB);
                  }
               return _UserDbDirectory;
            }
         }
      }

      /// <summary>
      /// Reconnects the restored databases with the user database and existing Mandanten. Its
      /// Initialize and Execute do nothing. Pre-validation decides where the restore runs and
      /// prepares transformation jobs, and post-validation runs them, after all other sessions
      /// thanks to the deferred finalize stage.
      /// </summary>
      private sealed class ConnectInfrastructureRestoreJob : RestoreJob {
         UserDbRestoreJob UserDb;
         MandantDbRestoreJob[] MandantDbs;
         string CurrentUserDbConnection;
         bool RestoreUserDb;
         string UserDbServer;
         bool RestoreMandantDbs;
         bool RestoreDbs;
         bool HasCurrentUserDb;
         string CurrentServer;
         public string[] MandantRestoreServers;
         bool RestoreOnCurrentServer;
         MSSqlServer.BenutzerDbInfo UserDbAtTargetServer;
         bool UserDbExistsOnTargetServer;
         OFDataBaseInfo[] CurrentMandants;
         private DbManager DbManager;
         private MandantCompareResult[] MandantCompareResults;
         private Func<KitMessage, bool> RequireDecisionCallback;

         public bool IsCreateNewMandantFromBackup { get; private set; }


         ConcurrentBag<Task<bool>> InfrastructureJobs = new ConcurrentBag<Task<bool>>();
         public List<ContextAwareJob> FailedJobs = new List<ContextAwareJob>();


         public Func<bool> DoJobs { get; private set; }
         /// <summary>
         /// Holds matches of one Mandant by id, original name and requested name, with an optional
         /// database info and lineage depth. The predicates compare these tuples by reference, so
         /// two matches count as equal only when they are the same tuple object.
         /// </summary>
         class MandantCompareResult {
            public MandantCompareResult(Tuple<DbBackupFacade.MandantDbRestoreJob, Tuple<int, MandantIdentity>> IndexedMandantUnmatched) {
               this.IndexedMandantByOriginalName = IndexedMandantUnmatched;
               this.IndexedMandantByRequestedName = IndexedMandantUnmatched;
               this.IndexedMandantByID = IndexedMandantUnmatched;
            }
            public MandantCompareResult(Tuple<int, OFDataBaseInfo> IndexedDbInfo, Tuple<DbBackupFacade.MandantDbRestoreJob, Tuple<int, MandantIdentity>> IndexedMandantByID, int? abstammungsTiefe, Tuple<DbBackupFacade.MandantDbRestoreJob, Tuple<int, MandantIdentity>> IndexedMandantByOriginalName, Tuple<DbBackupFacade.MandantDbRestoreJob, Tuple<int, MandantIdentity>> IndexedMandantByRequestedName) {
               this.IndexedDbInfo = IndexedDbInfo;
               this.IndexedMandantByID = IndexedMandantByID;
               this.AbstammungsTiefe = abstammungsTiefe;
               this.IndexedMandantByOriginalName = IndexedMandantByOriginalName;
               this.IndexedMandantByRequestedName = IndexedMandantByRequestedName;
            }
            public MandantCompareResult(Tuple<int, MandantIdentity> entry) {
               this.IndexedMandantByOriginalName = new Tuple<DbBackupFacade.MandantDbRestoreJob, Tuple<int, MandantIdentity>>(null, entry);
            }
            public Tuple<int, OFDataBaseInfo> IndexedDbInfo { get; private set; }
            public Tuple<DbBackupFacade.MandantDbRestoreJob, Tuple<int, MandantIdentity>> IndexedMandantByID { get; private set; }
            /// <summary>
            /// Full match: the original name matches with identical id and depth 0, and the
            /// requested name resolves to the same tuple.
            /// </summary>
            public bool IsFullMatch {
               get {
                  return IsOriginalNameFullMatch && IndexedMandantByOriginalName == IndexedMandantByRequestedName;
               }
            }
            public int? AbstammungsTiefe { get; private set; }
            public Tuple<DbBackupFacade.MandantDbRestoreJob, Tuple<int, MandantIdentity>> IndexedMandantByOriginalName { get; private set; }
            public Tuple<DbBackupFacade.MandantDbRestoreJob, Tuple<int, MandantIdentity>> IndexedMandantByRequestedName { get; private set; }
            /// <summary>
            /// Requires the id and original-name matches to be the same object, a database info,
            /// and a lineage depth of exactly 0.
            /// </summary>
            public bool IsOriginalNameFullMatch {
               get {
                  return ((IndexedMandantByID == IndexedMandantByOriginalName) && IndexedMandantByOriginalName != null && IndexedDbInfo != null && AbstammungsTiefe != null && AbstammungsTiefe == 0);
               }
            }
            public bool IsRequestedNameFullMatch {
               get {
                  return ((IndexedMandantByID == IndexedMandantByRequestedName) && IndexedMandantByRequestedName != null && IndexedDbInfo != null && AbstammungsTiefe != null && AbstammungsTiefe == 0);
               }
            }
            public bool IsRegisteredInBackupUserDbOnly {
               get {
                  return IndexedDbInfo == null && IndexedMandantByOriginalName != null && IndexedMandantByOriginalName.Item1 == null && IndexedMandantByRequestedName == null && IndexedMandantByID == null;
               }
            }
            public bool IsUnmatched {
               get {
                  return ((IndexedDbInfo == null) && AbstammungsTiefe == null && IndexedMandantByID != null && IndexedMandantByID == IndexedMandantByOriginalName && IndexedMandantByID == IndexedMandantByRequestedName);
               }
            }
            public bool IsNotInBackup {
               get {
                  return IndexedMandantByID != null && IndexedMandantByOriginalName == null && IndexedMandantByOriginalName == IndexedMandantByID && IndexedMandantByOriginalName == IndexedMandantByRequestedName;
               }
            }
            public bool IsMatchByIDOnly {
               get {
                  return IndexedMandantByID != null && IndexedMandantByOriginalName == null && IndexedMandantByRequestedName == null && IndexedMandantByID != null;
               }
            }
            private bool HasEqualNames {
               get {
                  return IndexedMandantByOriginalName == IndexedMandantByRequestedName;
               }
            }
            public bool IsMatchByOriginalNameOnly {
               get {
                  return IndexedMandantByID != null && IndexedMandantByOriginalName != null && IndexedMandantByRequestedName == null && IndexedMandantByID == null;
               }
            }
            public bool IsMatchByRequestedNameOnly {
               get {
                  return IndexedMandantByID != null && IndexedMandantByRequestedName != null && (IndexedMandantByOriginalName == null || HasEqualNames) && IndexedMandantByID == null;
               }
            }
            public bool IsUndecided_OriginalNameAndId {
               get {
                  return IndexedMandantByID != null && IndexedMandantByOriginalName != null && IndexedMandantByOriginalName != IndexedMandantByID;
               }
            }
            public bool IsUndecided_RequestedNameAndId {
               get {
                  return IndexedMandantByID != null && IndexedMandantByRequestedName != null && IndexedMandantByRequestedName != IndexedMandantByID;
               }
            }
            public bool IsUndecided_RequestedNameAndOriginalName {
               get {
                  return IndexedMandantByOriginalName != null && IndexedMandantByRequestedName != null && IndexedMandantByRequestedName != IndexedMandantByOriginalName;
               }
            }
            public bool IsUndecided {
               get {
                  return IsUndecided_OriginalNameAndId || IsUndecided_RequestedNameAndId || IsUndecided_RequestedNameAndOriginalName;
               }
            }

         }


         #region Konstruktor
         /// <summary>
         /// Only stores the inputs; every decision happens in PreExecuteValidationImpl, so its
         /// state is valid only after that phase.
         /// </summary>
         internal ConnectInfrastructureRestoreJob(UserDbRestoreJob UserDb, MandantDbRestoreJob[] MandantDbs, string CurrentUserDbConnection, DbManager DbManager) {
            this.UserDb = UserDb;
            this.MandantDbs = MandantDbs;
            this.CurrentUserDbConnection = CurrentUserDbConnection;
            this.DbManager = DbManager;
         }
         #endregion

         /// <summary>
         /// No work before pre-validation: the other jobs' state is not final yet.
         /// </summary>
         protected override bool Initialize() {
            return true;
         }

         /// <summary>
         /// Nothing to do here; the transformation jobs run in the post-validation phase.
         /// </summary>
         protected override bool Execute() {
            return true;
         }
         #region PreExecuteValidationImpl

         /// <summary>
         /// Decides the restore topology: whether a user database and Mandanten are restored, which
         /// servers they target, and whether that matches the current user database. Returns false
         /// for a server move or conflicting user databases, unless a new Mandant is created from a
         /// backup. When a user database exists on the target and everything stays on the current
         /// server, it prepares DoJobs.
         /// </summary>
         protected override bool PreExecuteValidationImpl(RestoreJob Initiator) {

            #region Auswertung der Dateilage der Datenbanken

            RestoreUserDb = UserDb != null;
            UserDbServer = GetServer(UserDb);

            RestoreMandantDbs = MandantDbs != null && MandantDbs.Length > 0;
            MandantRestoreServers = (!RestoreMandantDbs ? (new string[] { }) : MandantDbs.Select(a => GetServer(a)).ToArray());



            RestoreDbs = RestoreUserDb || RestoreMandantDbs;

            // The current user database counts only when a connection string is given and a table
            // listing through it succeeds.
            HasCurrentUserDb = !string.IsNullOrEmpty(CurrentUserDbConnection) && TestDbAccessWithConnectionString();
            CurrentServer = GetServer(CurrentUserDbConnection);

            RestoreOnCurrentServer = RestoreDbs;
            // No user database is restored and no current connection is given: this is the path
            // used by CreateMandantFromBackup.
            IsCreateNewMandantFromBackup = !RestoreUserDb && string.IsNullOrEmpty(CurrentUserDbConnection);
            if (RestoreDbs) {
               if (RestoreUserDb) {
                  // The && chain stops before building a SqlConnectionStringBuilder when
                  // HasCurrentUserDb is false, so an empty connection string is never parsed here.
                  // All server names must equal the current data source ignoring case.
                  RestoreOnCurrentServer = RestoreUserDb && HasCurrentUserDb && IsEqualServer(UserDbServer, new SqlConnectionStringBuilder(CurrentUserDbConnection).DataSource) && MandantRestoreServers.All(a => IsEqualServer(a, CurrentServer));
               } else {
                  RestoreOnCurrentServer = HasCurrentUserDb && MandantRestoreServers.All(a => IsEqualServer(a, CurrentServer)); // muss aber
               }
               // The user database's server wins; otherwise the first Mandant's requested server
               // is probed for an existing user database.
               var RestoreServer = UserDbServer != null ? UserDbServer : MandantRestoreServers.FirstOrDefault();
               UserDbAtTargetServer = MSSqlServer.HasUserDb(RestoreServer, true);
               UserDbExistsOnTargetServer = UserDbAtTargetServer != null;

               // A user database on the target while leaving the current server is rejected,
               // except when a new Mandant is created from a backup.
               if (UserDbExistsOnTargetServer && !RestoreOnCurrentServer && !IsCreateNewMandantFromBackup) {
                  var msg = "Zu viele Unterschiedliche Server und BenutzerDbs beteiligt! BackupRestore wird nicht automatisch unterstützt!";
                  Trace.TraceError(msg);
                  SendMessage(msg, KitMessageType.Error);
                  return false;
               }
               // Any other restore away from the current server is rejected as well; only the
               // new-Mandant path continues without being on the current server.
               if (!RestoreOnCurrentServer && !IsCreateNewMandantFromBackup) {
                  var msg = "Serverumzug bei Backupwiederherstellung wird noch nicht automatisch unterstützt.";
                  Trace.TraceError(msg);
                  SendMessage(msg, KitMessageType.Error);
                  return false;
               }
               // Only in this case are transformation jobs prepared; otherwise DoJobs stays null
               // and post-validation succeeds without work.
               if (UserDbExistsOnTargetServer && RestoreOnCurrentServer) {
                  CurrentMandants = BenutzerDbFacade.GetMandantInfosForBackup(UserDbAtTargetServer,DbManager);

                  IEnumerable<ContextAwareJob> TransformCurrentMandantJobs, TransformBenutzerDbJobs, TransformRestoredMandantJobs, TransformFileSystemJobs;

                  // The user database and the Mandant identities come from the restored archive
                  // when a user database is restored, and from the target server's user database
                  // otherwise. Undo steps for the transformations go into this job's UndoActions.
                  if (!InfrastructureFacade.CreateInfraStructureJobs(
                     RestoreUserDb
                                       ? (IBenutzerDbInfo)UserDb
                                       : (IBenutzerDbInfo)UserDbAtTargetServer,
                     RestoreUserDb
                                       ? UserDb.ArchivBlock.Info.Mandanten.Cast<IMandantIdentity>()
                                       : CurrentMandants.Cast<IMandantIdentity>(),
                     MandantDbs.Cast<IRestoredMandantDbInfo>(),
                     CurrentMandants.Cast<IMandantDbInfo>(),
                     MessageCallback,
                     out TransformBenutzerDbJobs,
                     out TransformFileSystemJobs,
                     out TransformRestoredMandantJobs,
                     out TransformCurrentMandantJobs,
                     UndoActions)) {
                     var errorMessage = "Fehler beim Vorbereiten der Infrastrukturjobs!";
                     Trace.TraceError(errorMessage);
                     SendMessage(errorMessage, KitMessageType.Error);
                     return false;
                  }

                  // The four groups run in this order: current Mandanten, user database, restored
                  // Mandanten, file system. All and && stop at the first job that returns false.
                  DoJobs = () => {
                     return
                        TransformCurrentMandantJobs.All((a) => a.Execute(this))
                        && TransformBenutzerDbJobs.All((a) => a.Execute(this))
                        && TransformRestoredMandantJobs.All((a) => a.Execute(this))
                        && TransformFileSystemJobs.All((a) => a.Execute(this));
                  };
               }
            }

            #endregion
            return true;
         }

         /// <summary>
         /// Null messages count as handled. Decision messages go to RequireDecisionCallback when
         /// one is set; all others go into this job's log, and the return value tells whether the
         /// message was an error.
         /// </summary>
         private bool MessageCallback(KitMessage arg) {
            if (arg == null) {
               return true;
            }
            var Type = arg.Type;
            if (Type.HasFlag(KitMessageType.Decision) && RequireDecisionCallback != null) {
               return RequireDecisionCallback(arg);
            } else {
               this.SendMessage(arg);
            }
            return Type.HasFlag(KitMessageType.Error);
         }

         /// <summary>
         /// Null for a missing job, missing options or an empty server name.
         /// </summary>
         private static string GetServer(DbRestoreJob Db) {
            if (Db == null)
               return null;
            if (Db.restoreOptions == null || string.IsNullOrEmpty(Db.restoreOptions.ServerName))
               return null;
            return Db.restoreOptions.ServerName;
         }

         /// <summary>
         /// Reads Data Source from the connection string; null for an empty string or a blank data
         /// source.
         /// </summary>
         private static string GetServer(string ConnectionString) {
            if (string.IsNullOrEmpty(ConnectionString))
               return null;
            var builder = new SqlConnectionStringBuilder(ConnectionString);
            var server = builder.DataSource;
            if (string.IsNullOrWhiteSpace(server))
               return null;
            return server;
         }

         private static bool IsEqualServer(DbRestoreJob Db, string ConnectionString) {
            var serv2 = GetServer(ConnectionString);
            var serv1 = GetServer(Db);
            return IsEqualServer(serv1, serv2);
         }

         /// <summary>
         /// Text comparison ignoring case, e.g. srv\inst and SRV\INST are equal. A null on either
         /// side is never equal, and different spellings of one server are not recognized.
         /// </summary>
         private static bool IsEqualServer(string Server1, string Server2) {
            return Server1 != null && Server2 != null && Server1.ToUpper().Equals(Server2.ToUpper());
         }
         /// <summary>
         /// Any exception while connecting or listing tables counts as no access.
         /// </summary>
         private bool TestDbAccessWithConnectionString() {
            try {
               using (var db = DbAccessHelpers.New("TEST", CurrentUserDbConnection, DataBaseTypes.SqlServer)) {
                  db.GetTables();
               }
               return true;
            } catch (DbAccessHelpers.DbAccessHelperException) {
            } catch (Exception) {
            }
            return false;

         }
         #endregion

         /// <summary>
         /// The prepared jobs run inside a message session from InfrastructureFacade, which is
         /// disposed when they finish.
         /// </summary>
         protected override bool PostExecuteValidationImpl(RestoreJob Initiator) {
            if (DoJobs != null) {
               using (InfrastructureFacade.GetMessageSession()) {
                  return DoJobs();
               }
            }
            return true;
         }


         protected override string ToIdString() {
            return "Infrastruktur";
         }


      }

      /// <summary>
      /// Restore job for the user database. It also serves as the user database description for
      /// infrastructure code through several interfaces, answering with requested target values or
      /// original archive values.
      /// </summary>
      private sealed class UserDbRestoreJob : DbRestoreJob<DUSUserDbBlock, UserDbInfo>, IBenutzerDbInfoInternal, IBenutzerDbInfo, IDbInfo, IRestoredBenutzerDbInfo {
         readonly ConcurrentDictionary<object, object> SessionTable = new ConcurrentDictionary<object, object>();


         public UserDbRestoreJob(RestoreOptions restoreOptions , DUSUserDbBlock userDb) {
            this.restoreOptions = restoreOptions;
            this.ArchivBlock = userDb;

            // Registers this object with BenutzerDbInfoHandling so database sessions can be
            // created from it.
            BenutzerDbInfoHandling.SetEngineFactory(this);
         }


         /// <summary>
         /// The target name always comes from the helper with an empty argument, so options.DbName
         /// and the archived name are not used for the user database.
         /// </summary>
         protected override string GetRequestedTargetDbName() {
            return MSSqlServer.GetUserDbName("");
         }

         /// <summary>
         /// Deletes an old extracted copy, finds the archive entry named Folder\BackupFileName and
         /// extracts it to the target folder. The callback stores the extracted path in BackupFile
         /// for Execute. Returns false when the archive has no such entry.
         /// </summary>
         protected override bool Initialize() {
            var ziel = GetRequestedTargetBaseDirectory();
            string zielFile = Path.Combine(ziel, ArchivBlock.Info.BackupFileName);
            string BackupFilePath = Path.Combine(ArchivBlock.Folder, ArchivBlock.Info.BackupFileName);
            if (File.Exists(zielFile)) {
               File.Delete(zielFile);
            }
            // Entries are matched with a path comparison rather than plain string equality.
            var entry = ArchivBlock.BlockEntries.Where((item) => item.ZipEntryPath.AreFilePathsEqual(BackupFilePath)).FirstOrDefault();
            if (entry == null)
               return false;
            return
            entry.WriteZip2File(ziel, null,
                     (target) => {
                        BackupFile = target;
                        return true;
                     }
            );
         }
         /// <summary>
         /// An empty target Mandant makes GetRequestedTargetBaseDirectory fall back to
         /// UserDbDirectory for this block type.
         /// </summary>
         public override string GetRequestedTargetMandant() { return string.Empty; }

         /// <summary>
         /// The fixed name only reaches messages and the connection-kill info, because with
         /// isBenutzerDb set the file names come from the archive.
         /// </summary>
         protected override bool RestoreDb(string serverName, MSSqlServer.ServerType servType, string backupFile, string mandantName, string dataBaseName, string dbFileLocation) {
            return base.RestoreDb(serverName, servType, backupFile, "OF_Benutzer", dataBaseName, dbFileLocation);
         }

         ConcurrentDictionary<object, object> IBenutzerDbInfoInternal.SessionTable {
            get {
               return SessionTable;
            }
         }

         IBenutzerDbAccessSessionEngine IBenutzerDbInfoInternal.Engine { get; set; }

         void IBenutzerDbInfoInternal.RegisterSession(IBenutzerDbAccessSession Session) {
            BenutzerDbInfoHandling.RegisterSession(this, Session);
         }

         void IBenutzerDbInfoInternal.RemoveSession(IBenutzerDbAccessSession Session) {
            BenutzerDbInfoHandling.RemoveSession(this, Session);
         }

         public IBenutzerDbAccessSession GetDbTodosAccessSession() {
            return BenutzerDbInfoHandling.GetDbAccessSession(this);
         }
         IBenutzerDbAccessSession IBenutzerDbInfo.GetDbTodosAccessSession() {
            return BenutzerDbInfoHandling.GetDbAccessSession(this);
         }

         Func<IBenutzerDbInfo, IBenutzerDbAccessSessionEngine> IBenutzerDbInfoInternal.EngineFactory { get; set; }

         string[] IBenutzerDbInfo.DataBaseFileNames { get { return ArchivBlock.Info.DataBaseFileNames; } }

         MSSqlServer.ServerType IRestoredBenutzerDbInfo.OriginalSqlServerType { get { return ArchivBlock.Info.SqlServerType; } }

         string IRestoredBenutzerDbInfo.OriginalServerName { get { return ArchivBlock.Info.ServerName; } }

         string IRestoredBenutzerDbInfo.OriginalSharedFolder { get { return ArchivBlock.Info.Share; } }

         string IDbInfo.SharedFolder { get { return GetRequestedShareName(); } }

         string IDbInfo.DatenDirectory { get { return ArchivBlock.Info.DbFilesPath; } }

         string IDbInfo.DbName { get { return ArchivBlock.Info.DbName; } }

         string IDbInfo.Server { get { return GetRequestedTargetServerName(); } }


         MSSqlServer.ServerType IDbInfo.ServerType { get { return GetRequestedTargetServerType(); } }

         public MSSqlServer.ServerType OriginalServerType { get { return ArchivBlock.Info.SqlServerType; } }

         private string GetRequestedTargetServerName() {
            string serverName;
            MSSqlServer.ServerType servType;
            GetRequestedTargetServer(out serverName, out servType);
            return serverName;
         }

         /// <summary>
         /// Share for the restored user database: a fixed OF_GlobalShare folder under
         /// UserDbDirectory for LocalDb targets, else the share from the options, else a share on
         /// this machine when moving away from LocalDb, else the original UNC path with its server
         /// replaced by this machine.
         /// </summary>
         private string GetRequestedShareName() {
            var TargetServerType = GetRequestedTargetServerType();
            if (TargetServerType == MSSqlServer.ServerType.SqlServerExpressLocalDb) {
               // Hier soll ein Standard gelten
               return Path.Combine(UserDbDirectory, "OF_GlobalShare");
            }
            if (!string.IsNullOrWhiteSpace(restoreOptions.MandantShare)) {
               return restoreOptions.MandantShare;
            }
            // Applies only when the target type differs and the original was LocalDb; a move
            // between two non-LocalDb types keeps the original path.
            if (TargetServerType != OriginalServerType && OriginalServerType == MSSqlServer.ServerType.SqlServerExpressLocalDb) {
               return UserRequestHandlers.GetSharePathOnMachine("OF_GlobalShare");
            }
            {// Ansonsten wird aus dem Originalpfad nur der Servername entsprechend angepasst.
               var originalSharePath = ArchivBlock.Info.Share;
               var targetServer = System.Environment.MachineName;
               // Replaces only a leading \\server\ segment, e.g. \\alt\Freigabe becomes
               // \\<machine>\Freigabe. A path without that prefix is returned unchanged.
               return Regex.Replace(originalSharePath, "^" + Regex.Escape(@"\\") + @"[^\\]+\\", (m) => @"\\" + targetServer+@"\");
            }
         }

         private MSSqlServer.ServerType GetRequestedTargetServerType() {
            string serverName;
            MSSqlServer.ServerType servType;
            GetRequestedTargetServer(out serverName, out servType);
            return servType;
         }

         protected override string ToIdString() {
            return "Benutzerdatenbank";
         }
      }

      /// <summary>
      /// Non-generic base so a files job can point to its database job without knowing the block
      /// type.
      /// </summary>
      private abstract class DbRestoreJob : RestoreJob {
         public RestoreJob FileRestorer { get; set; }
      }

      /// <summary>
      /// Restore job for one Mandant database. Original* properties return archive values; the
      /// interface properties return the requested target values, so infrastructure code sees the
      /// Mandant as it will exist after the restore.
      /// </summary>
      private sealed class MandantDbRestoreJob : DbRestoreJob<DUSMandantBlock, MandantInfo>, IRestoredMandantDbInfo, IMandantDbInfo, IMandantIdentity, IDbInfo, IMandantDbInfoExt {
         string mandantName;
         string _RequestedTargetMandant;
         public MandantDbRestoreJob(RestoreOptions restoreOptions, DUSMandantBlock mandantDb, string mandantName) {
            this.restoreOptions = restoreOptions;
            this.ArchivBlock = mandantDb;
            this.mandantName = mandantName;
         }



         public string OriginalServer { get { return ArchivBlock.Info.ServerName; } }
         public MSSqlServer.ServerType OriginalServerType { get { return ArchivBlock.Info.SqlServerType; } }
         public string OriginalDbName { get { return ArchivBlock.Info.DbName; } }
         public string OriginalName { get { return ArchivBlock.Info.MandantenName; } }
         public string OriginalSharedFolder { get { return ArchivBlock.Info.Share; } }
         public string OriginalDatenDirectory { get { return ArchivBlock.Info.DbFilesPath; } }


         public string SharedFolder { get { return GetRequestedShareName(); } }

         public string Server { get { return GetRequestedTargetServerName(); } }
         private string GetRequestedTargetServerName() {
            string serverName;
            MSSqlServer.ServerType servType;
            GetRequestedTargetServer(out serverName, out servType);
            return serverName;
         }

         public MSSqlServer.ServerType ServerType { get { return GetRequestedTargetServerType(); } }
         private MSSqlServer.ServerType GetRequestedTargetServerType() {
            string serverName;
            MSSqlServer.ServerType servType;
            GetRequestedTargetServer(out serverName, out servType);
            return servType;
         }
         public string DisplayName {
            get {
               if (!string.IsNullOrWhiteSpace(restoreOptions.DisplayName)) {
                  return restoreOptions.DisplayName;
               }
               return ArchivBlock.Info.AnzeigeName;
            }
         }

         public string DbName {
            get {
               return GetRequestedTargetDbName();
            }
         }

         /// <summary>
         /// One target file name per archived name, with the Mandant name replaced when the Mandant
         /// is renamed.
         /// </summary>
         public string[] DbDateien {
            get {
               return ArchivBlock.Info.DataBaseFileNames.Select((name, index) => GetTargetDataBaseFileName(index)).ToArray();
            }
         }

         public ArrayKey<byte>[] DbIdHistory {
            get {
               if (ArchivBlock.Info.UniqueDbIdHistory == null) return null;
               return ArchivBlock.Info.UniqueDbIdHistory.Select((a) => new ArrayKey<byte>(a)).ToArray();
            }
         }

         public string DatenDirectory {
            get {
               return GetRequestedTargetBaseDirectory();
            }
         }

         public string Name {
            get {
               return GetRequestedTargetMandant();
            }
         }

         /// <summary>
         /// The newest id is the last entry of the history, or null when there is no history.
         /// </summary>
         public byte[] DataBaseID {
            get {
               if (DbIdHistory == null) return null;
               return DbIdHistory.Select((a) => a.ToArray()).LastOrDefault();
            }
         }

         public Guid? LicenseID { get { return null; } }

         public bool IsEinzelplatzEinrichtung { get { return restoreOptions.UseEinzelplatzInstallation; } }

         /// <summary>
         /// Same extraction as the user database job, but the Mandant name is passed to
         /// WriteZip2File together with the target folder.
         /// </summary>
         protected override bool Initialize() {
            var ziel = GetRequestedTargetBaseDirectory();
            var Mandant = GetRequestedTargetMandant();
            string zielFile = Path.Combine(ziel, ArchivBlock.Info.BackupFileName);
            string BackupFilePath = Path.Combine(ArchivBlock.Folder, ArchivBlock.Info.BackupFileName);
            if (File.Exists(zielFile)) {
               File.Delete(zielFile);
            }
            var entry = ArchivBlock.BlockEntries.Where((item) => item.ZipEntryPath.AreFilePathsEqual(BackupFilePath)).FirstOrDefault();
            if (entry == null)
               return false;
            return
            entry.WriteZip2File(ziel, Mandant,
                     (target) => {
                        BackupFile = target;
                        return true;
                     }
            );
         }



         /// <summary>
         /// Cached on first use: the name from the options if given, otherwise the archive key
         /// passed to the constructor.
         /// </summary>
         public override string GetRequestedTargetMandant() {
            if (_RequestedTargetMandant == null) {
               var mandant = base.GetRequestedTargetMandant();
               if (mandant == null) {
                  mandant = mandantName;
               }
               _RequestedTargetMandant = mandant;
            }
            return _RequestedTargetMandant;
         }

         /// <summary>
         /// Renames by plain text replacement in the whole path, e.g. original Alt and target Neu
         /// turn C:\X\OF_AltData.ofdb into C:\X\OF_NeuData.ofdb; every occurrence of the text is
         /// replaced.
         /// </summary>
         protected override string GetTargetDataBaseFileName(int index) {
            var name = base.GetTargetDataBaseFileName(index);
            var targetMandant = GetRequestedTargetMandant();
            if (mandantName.Equals(targetMandant))
               return name;
            return name.Replace(mandantName, targetMandant);
         }

         /// <summary>
         /// Share for the restored Mandant: derived from the data directory for LocalDb targets,
         /// else the share from the options, else a machine share for moves away from LocalDb
         /// without single-seat setup, else the original path with this machine as server and
         /// adjusted for the install type and a renamed Mandant.
         /// </summary>
         internal string GetRequestedShareName() {
            var TargetServerType = GetRequestedTargetServerType();
            if (TargetServerType == MSSqlServer.ServerType.SqlServerExpressLocalDb) {
               return MandantFacade.GetShareFromDbPath(DatenDirectory, Name);
            }
            if (!string.IsNullOrWhiteSpace(restoreOptions.MandantShare)) {
               return restoreOptions.MandantShare;
            }
            // Single-seat installs are excluded here, so they continue to the server-replacement
            // branch below.
            if (TargetServerType != OriginalServerType && OriginalServerType == MSSqlServer.ServerType.SqlServerExpressLocalDb
                && !restoreOptions.UseEinzelplatzInstallation
            ) {
               return UserRequestHandlers.GetSharePathOnMachine(MandantFacade.GetShareNameFromMandant(GetRequestedTargetMandant()));
            }
            {// Ansonsten wird aus dem Originalpfad nur der Servername entsprechend angepasst.
               var originalSharePath = ArchivBlock.Info.Share;
               var targetMandant = GetRequestedTargetMandant();
               var targetSharePath = Regex.Replace(originalSharePath, "^" + Regex.Escape(@"\\") + @"[^\\]+\\", (m) =>
               {
                  var targetServer = System.Environment.MachineName;
                  return @"\\" + targetServer + @"\";
               });
               // Single-seat: a share on this machine is replaced by one derived from the data
               // directory. Network setup: a share not on this machine is replaced by a share on
               // this machine.
               if (restoreOptions.UseEinzelplatzInstallation) {
                  if (targetSharePath.Contains(System.Environment.MachineName)) {
                     return MandantFacade.GetShareFromDbPath(DatenDirectory, Name);
                  }
               } else if (!targetSharePath.Contains(System.Environment.MachineName)) {
                  return UserRequestHandlers.GetSharePathOnMachine(MandantFacade.GetShareNameFromMandant(GetRequestedTargetMandant()));
               }
               // A renamed Mandant gets its name replaced by text in the share path as well.
               if (!mandantName.Equals(targetMandant))
                  return targetSharePath.Replace(mandantName, targetMandant);
               return targetSharePath;
            }
         }

         protected override string ToIdString() {
            return "Mandantdatenbank (" + OriginalName + " -> " + Name + ")";
         }
      }

      /// <summary>
      /// Shared logic of the database jobs: cached pre-validation of target files and the server
      /// database, a cached target server and target folder, and the restore call that replaces an
      /// existing database after disconnecting its users.
      /// </summary>
      private abstract class DbRestoreJob<BlockType, InfoType> : DbRestoreJob where InfoType : DataBaseBackupTypeInfo where BlockType : DUSArchiveBlockBase<InfoType> {
         #region members
         /// <summary>
         /// Null until the first pre-validation; both linked jobs can ask for it, and the lock
         /// makes sure it is computed once.
         /// </summary>
         private bool? preValidationResult;
         private string _RequestedTargetBaseDirectory;
         public BlockType ArchivBlock {
            get;
            protected set;
         }

         protected string BackupFile;

         #endregion

         public bool? BackupFileExist {
            get;
            private set;
         }

         public bool? TargetFilesExist {
            get;
            private set;
         }


         public MSSqlServer.DbInfo TargetFilesDb { get; private set; }
         public MSSqlServer.DbInfo TargetDb { get; private set; }
         public bool? DbMatch { get; private set; }

         #region Semaphoren
         private object SyncLockPreExecuteValidationOfDb = new object();
         #endregion

         /// <summary>
         /// Outcome for the target: no database file at the target path passes, and TargetDb
         /// records whether the server already has a database of that name. An existing file passes
         /// only when its properties match the server database of the requested name. Existing
         /// files that cannot be read or belong elsewhere fail.
         /// </summary>
         protected bool PreExecuteValidationOfDb() {

            lock (SyncLockPreExecuteValidationOfDb) {
               if (!preValidationResult.HasValue) {
                  preValidationResult = (BackupFileExist = BackupFileExistInArchiv());
                  if (preValidationResult.Value) {
                     TargetFilesExist = DataBaseFilesExistsAtTargetLocation();
                     if (TargetFilesExist.Value) {
                        DbMatch = TargetFilesDbMatchesRequestedTargetDb();
                     } else {
                        DbMatch = ServerContainsRequestedTargetDb();
                     }
                     // Example: file absent gives true. File present and matching the server
                     // database gives true. File present but matching nothing gives false.
                     preValidationResult = DbMatch.Value || !TargetFilesExist.Value;
                  }
               }
            }
            return preValidationResult.Value;
         }


         /// <summary>
         /// Stores the found database in TargetDb, which later makes RestoreDb disconnect users and
         /// replace the database.
         /// </summary>
         private bool ServerContainsRequestedTargetDb() {
            TargetDb = MSSqlServer.HasDbWithName(GetRequestedTargetDbName(), restoreOptions.ServerName, restoreOptions.ServerType, true);
            return TargetDb != null;
         }

         protected virtual string GetRequestedTargetDbName() {
            if (!string.IsNullOrEmpty(restoreOptions.DbName)) {
               return restoreOptions.DbName;
            }
            return ArchivBlock.Info.DbName;
         }

         /// <summary>
         /// Cached on first use. Options folder first, then
         /// &lt;UserDbDirectory&gt;\OF-Mandant_&lt;name&gt; for a named Mandant (e.g. Neu gives
         /// OF-Mandant_Neu), then UserDbDirectory itself for a user database block.
         /// </summary>
         sealed protected override string GetRequestedTargetBaseDirectory() {
            if (_RequestedTargetBaseDirectory == null) {
               var dir = base.GetRequestedTargetBaseDirectory();
               if (string.IsNullOrEmpty(dir)) {
                  var mandant = GetRequestedTargetMandant();
                  if (!string.IsNullOrEmpty(mandant)) {
                     dir = Path.Combine(UserDbDirectory, string.Format("OF-Mandant_{0}", mandant));
                  } else if (typeof(BlockType) == typeof(DUSUserDbBlock)) {
                     dir = UserDbDirectory;
                  }
               }
               _RequestedTargetBaseDirectory = dir;
            }
            return _RequestedTargetBaseDirectory;
         }

         private bool TargetFilesDbMatchesRequestedTargetDb() {
            return TargetFilesDb != null && ServerContainsRequestedTargetDb() && TargetFilesDb.Equals(TargetDb);
         }

         /// <summary>
         /// Checks the first database file name only, after renaming; the properties read from it
         /// are kept in TargetFilesDb.
         /// </summary>
         private bool DataBaseFilesExistsAtTargetLocation() {
            bool exists = false;
            string dbFile = GetTargetDataBaseFileName(0);
            exists = File.Exists(dbFile);
            MSSqlServer.DbInfo dbInfo;
            if (exists && MSSqlServer.GetEigenschaftenVonDbDatei(dbFile, out dbInfo)) {
               TargetFilesDb = dbInfo;
               return true;
            } else {
               TargetFilesDb = null;
            }
            return exists;
         }

         protected virtual string GetTargetDataBaseFileName(int index) {
            return ArchivBlock.Info.DataBaseFileNames[index];
         }

         private bool BackupFileExistInArchiv() {
            return true;
         }

         /// <summary>
         /// The partner files job is validated with this job as initiator, so the check returns
         /// here without looping.
         /// </summary>
         protected override bool PreExecuteValidationImpl(RestoreJob Initiator) {
            if (!PreExecuteValidationOfDb()) return false;
            if (FileRestorer != null) {
               return PreExecuteValidationOf(FileRestorer, Initiator);
            }
            return true;
         }

         protected bool PostExecuteValidationOfDb() {

            return true;
         }

         protected override bool PostExecuteValidationImpl(RestoreJob Initiator) {
            if (!PostExecuteValidationOfDb())
               return false;
            if (FileRestorer != null) {
               return PostExecuteValidationOf(FileRestorer, Initiator);
            }
            return true;
         }

         #region RestoreDb
         /// <summary>
         /// A server type of 0 marks the cache as empty, so a lookup runs until one succeeds.
         /// </summary>
         private MSSqlServer.ServerType _cacheType = 0;
         private string _cacheServName = null;
         /// <summary>
         /// Target server: the options' server and type if a name is given, else the archived ones,
         /// else an exception. The server must be valid, and its detected type must equal the
         /// expected one unless that is 0. Only a successful result is cached.
         /// </summary>
         protected void GetRequestedTargetServer(out string serverName, out MSSqlServer.ServerType servType) {
            if (_cacheType != 0) {
               serverName = _cacheServName;
               servType = _cacheType;
               return;
            }
            MSSqlServer.ServerType serverType;
            if (!string.IsNullOrEmpty(restoreOptions.ServerName)) {
               serverName = restoreOptions.ServerName;
               serverType = restoreOptions.ServerType;
            } else if (!string.IsNullOrEmpty(ArchivBlock.Info.ServerName)) {
               serverName = ArchivBlock.Info.ServerName;
               serverType = ArchivBlock.Info.SqlServerType;
            } else {
               throw new InvalidDataException("Weder im Backup, noch im Aufruf wurde ein Server angegeben!");
            }

            // IsServerValid writes the detected type into servType, which is what gets cached and
            // returned.
            if (MSSqlServer.IsServerValid(serverName, out servType)) {
               if (!string.IsNullOrEmpty(restoreOptions.ServerName))
                  serverName = restoreOptions.ServerName;
               if (serverType == 0 || servType == serverType) {
                  _cacheServName = serverName;
                  _cacheType = servType;
                  return;
               }
               throw new InvalidDataException($"Server {serverName} ist kein {servType}!");
            }
            throw new InvalidDataException("Der angegebene Zielserver " + serverName + " ist nicht gültig!");
         }

         /// <summary>
         /// Needs BackupFile from Initialize and TargetDb from pre-validation, so the phases must
         /// have run in order.
         /// </summary>
         protected override bool Execute() {
            string srv;
            MSSqlServer.ServerType type;
            GetRequestedTargetServer(out srv, out type);
            var mandant = GetRequestedTargetMandant();
            var dbname = GetRequestedTargetDbName();
            var path = GetRequestedTargetBaseDirectory();
            return RestoreDb(srv, type, BackupFile, mandant, dbname, path);
         }

         /// <summary>
         /// Disconnects all users of an existing target database first and throws if that fails,
         /// then restores. User database restores pass isBenutzerDb true, which selects the
         /// archived file names.
         /// </summary>
         protected virtual bool RestoreDb(string serverName, MSSqlServer.ServerType servType, string backupFile, string mandantName, string dataBaseName, string dbFileLocation) {
            var createNewDatabase = this is UserDbRestoreJob;
            // TargetDb is set only when pre-validation found the database on the server, so a
            // database found there is always replaced.
            var forceDbReplace = TargetDb != null;
            if (forceDbReplace) {
               string ErrorMsg;
               if(!MSSqlServer.KillConnections2Db(new OFDataBaseInfo(ArchivBlock.Info.AnzeigeName,mandantName,TargetDb.DbName,TargetDb.ServerName, TargetDb.SqlServerType,TargetDb.DataBaseFileNames.ToArray(),TargetDb.Share),out ErrorMsg)) {
                  throw new InvalidOperationException(ErrorMsg);
               }
            }
            return RestoreDbFullBackup(this,
                                       ArchivBlock.Info,
                                       serverName,
                                       servType,
                                       backupFile,
                                       mandantName,
                                       dataBaseName,
                                       dbFileLocation,
                                       UndoActions,
                                       forceDbReplace,
                                       createNewDatabase);
         }
         #endregion
      }

      /// <summary>
      /// Restores the files of a block below the target folder, skipping the database backup entry.
      /// Files it overwrites are saved in memory for undo.
      /// </summary>
      private sealed class FilesRestoreJob<BlockType, InfoType> : RestoreJob where InfoType : DataBaseBackupTypeInfo where BlockType : DUSArchiveBlockBase<InfoType> {
         DUSArchiveEntry[] blockEntries;
         string mandantName;
         public DbRestoreJob DbRestorer { get; set; }


         public BlockType ArchivBlock { get; private set; }


         public FilesRestoreJob(RestoreOptions restoreOptions, BlockType archivBlock, string mandantName = null) {
            this.ArchivBlock = archivBlock;
            this.restoreOptions = restoreOptions;
            this.blockEntries = archivBlock.BlockEntries;
            this.mandantName = mandantName;
         }



         /// <summary>
         /// Same defaults as the database job's target folder, but recomputed on every call without
         /// caching.
         /// </summary>
         protected override string GetRequestedTargetBaseDirectory() {
            var dir = base.GetRequestedTargetBaseDirectory();
            if (string.IsNullOrEmpty(dir)) {
               var mandant = GetRequestedTargetMandant();
               if (!string.IsNullOrEmpty(mandant)) {
                  dir = Path.Combine(UserDbDirectory, string.Format("OF-Mandant_{0}", mandant));
               } else if (typeof(BlockType) == typeof(DUSUserDbBlock)) {
                  dir = UserDbDirectory;
               }
            }
            return dir;
         }

         public override string GetRequestedTargetMandant() {
            var mandant = base.GetRequestedTargetMandant();
            if (mandant == null) {
               mandant = mandantName;
            }
            return mandant;
         }

         /// <summary>
         /// Checks that every archive entry is valid, then validates the linked database job, which
         /// ends back here through the initiator guard.
         /// </summary>
         protected override bool PreExecuteValidationImpl(RestoreJob initiator) {
            if (!PreExecuteValidationFiles()) return false;
            if (DbRestorer == null) return true;
            return PreExecuteValidationOf(DbRestorer, initiator);
         }
         bool PreExecuteValidationFiles() {
            return blockEntries.All((be) => be.IsValid);
         }

         protected override bool PostExecuteValidationImpl(RestoreJob initiator) {

            if (!PostExecuteValidationFiles()) return false;
            if (DbRestorer == null) return true;
            return PostExecuteValidationOf(DbRestorer, initiator);
         }

         private bool PostExecuteValidationFiles() {
            return true;
         }

         protected override bool Initialize() {

            return true;
         }

         /// <summary>
         /// Extracts every entry except the database backup file into the target folder under the
         /// requested Mandant name. Failed entries are counted, and the result is true only when
         /// none failed.
         /// </summary>
         protected override bool Execute() {
            var failedBlocks = new Queue<DUSArchiveEntry>();
            var successfulBlocks = new Queue<DUSArchiveEntry>();
            var ExistingItems = new Queue<DUSArchiveEntry>();
            String MandantBackupFilePath = Path.Combine(ArchivBlock.Folder, ArchivBlock.Info.BackupFileName);
            // The database backup entry is written by the database job's Initialize, so it is
            // excluded here by a case-insensitive path comparison.
            var blocks2Restore = blockEntries.Where((entry)=>!entry.ZipEntryPath.Equals(MandantBackupFilePath, StringComparison.InvariantCultureIgnoreCase)).ToArray();
            var ziel = GetRequestedTargetBaseDirectory();
            var mandant = GetRequestedTargetMandant();
            for (int i = 0; i < blocks2Restore.Length; i++) {
               var item = blocks2Restore[i];
               if (!item.WriteZip2File(ziel, mandant,
                     (path) => {
                        string longpath; var IsLongPath = path.EnsureLongPathPostfix(out longpath);
                        // Before a file is overwritten its current bytes are read and an undo step
                        // that writes them back is pushed, so large existing files are kept fully
                        // in memory until the restore ends.
                        if (File.Exists(longpath)) {
                           ExistingItems.Enqueue(item);
                           var bytes = IsLongPath ? ZipExtensionsLongPath.ReadAllBytes(path) : File.ReadAllBytes(path);
                           UndoActions.Push(
                              IsLongPath ? new Action(()=>ZipExtensionsLongPath.WriteAllBytes(path,bytes))
                                     : new Action(()=>File.WriteAllBytes(path,bytes))
                           );
                        }
                        return true;
                     }
                  )
               ) {
                  failedBlocks.Enqueue(item);
               } else {
                  successfulBlocks.Enqueue(item);
               }
            }
            // The other entries are still processed after one failure; only the final count
            // decides the result.
            return failedBlocks.Count == 0;
         }


         protected override string ToIdString() {
            return String.Format("Dateiwiederherstellung ({0})", mandantName);
         }
      }
   }
}
