/*
 * Decides whether a database needs a consistency check, runs DBCC CHECKDB through IDbAccessHelpers
 * and records the verdict in a marker file at path. A companion path + ".lock" file marks a check
 * in progress. AlreadyCheckedAndOK is consulted first: a lock younger than ten minutes names the
 * machine running the check, otherwise the marker's existence, timestamps and content choose
 * between a full check, a quick check or a cached OK/error verdict. QuickCheck or FullCheck then
 * write the lock, fetch a three-table result, and HandleResultDataSet writes an empty marker on
 * success or the error text on failure before the lock is removed. A successful or failed full
 * check also resets the marker's creation time, which drives the seven-day rule for the next full
 * check.
 */
using ImpersonatedIO = IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO;
using System;
using System.Data;
using SimmoTech.Utils.Data;

using IxvoTia.OfficeKit.Remoting.Helpers;
using IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO;
using kk = IxvoTia.OfficeKit.Helpers;
using System.Text;
using System.Linq;
using IxvoTia.OfficeKit.Data;

namespace IxvoTia.WinOfficePro5.DataBase.Facades
{
    static class SqlDbCheckFacade
    {
        #region Helpers
        /// <summary>
        /// The lock file wins when it was written within the last ten minutes. For example, a lock
        /// written 4 minutes ago yields IsCurrentlyExecuted, with its content (the machine name
        /// written by QuickCheck/FullCheck) in the message. A lock 12 minutes old is ignored and
        /// the marker itself is evaluated, so a lock left behind by an aborted run blocks for at
        /// most ten minutes.
        /// </summary>
        public static SqlDbCheckState AlreadyCheckedAndOK(string path, out string Message)
        {
            string f = path + ".lock";
            if (File<ImpersonatedIO.OFAdmin>.Exists(f) &&
                DateTime.Now.Subtract(File<ImpersonatedIO.OFAdmin>.GetLastWriteTime(f)) < TimeSpan.FromMinutes(10))
            {
                Message = @"Eine Überprüfung wird gerade auf dem Rechner " + File<ImpersonatedIO.OFAdmin>.ReadAllText(f) + " ausgeführt.";
                return SqlDbCheckState.IsCurrentlyExecuted;
            }
            else
            {
                var ret = AlreadyCheckedAndOKImpl(path);
                Message = ret.Item2;
                return ret.Item1;
            }
        }
        /// <summary>
        /// Item2 is null for every result except the two cached verdicts, where it carries the
        /// marker content.
        /// </summary>
        private static Tuple<SqlDbCheckState, string> AlreadyCheckedAndOKImpl(string path)
        {
            string f = path;
            if (!File<ImpersonatedIO.OFAdmin>.Exists(f)) return new Tuple<SqlDbCheckState, string>(SqlDbCheckState.NeedsCheckingFULL, null);

            var timestamp = File<ImpersonatedIO.OFAdmin>.GetLastWriteTime(f);
            var creation = File<ImpersonatedIO.OFAdmin>.GetCreationTime(f);
            // Wenn nicht heute erzeugt, dann muss man es neu machen
            if (timestamp.Date != DateTime.Today)
            {
                // A marker not written today must be re-checked, and the creation date counts days
                // since the last full check. Example: created on a Monday with today the following
                // Thursday gives 3 days and QUICK; created eight days ago gives FULL.
                if (DateTime.Today.Subtract(creation.Date).Days >= 7)
                {
                    return new Tuple<SqlDbCheckState, string>(SqlDbCheckState.NeedsCheckingFULL, null);
                }
                else
                {
                    return new Tuple<SqlDbCheckState, string>(SqlDbCheckState.NeedsCheckingQUICK, null);
                }
            }
            // The marker was written today, so its content is the verdict: empty means OK,
            // anything else is the stored error text.
            string content = File<ImpersonatedIO.OFAdmin>.ReadAllText(f);
            if (string.IsNullOrEmpty(content))
            {                
                return new Tuple<SqlDbCheckState, string>(SqlDbCheckState.CheckedAndOK, content);
            }
            else
            {
                return new Tuple<SqlDbCheckState, string>(SqlDbCheckState.CheckedAndERROR, content);
            }
        }
        #endregion

        #region Checking the DB
        /// <summary>
        /// Runs a PHYSICAL_ONLY check. The lock file is opened in a rights session and filled with
        /// this machine's name, so AlreadyCheckedAndOK on other machines can report who is
        /// checking. It is deleted in finally, so it also goes away when the query or the result
        /// handling throws.
        /// </summary>
        public static bool QuickCheck(IDbAccessHelpers db, string path, string DatenbankName, out string Message)
        {
            string f = path + ".lock";
            using (var __ = kk.FileAccessRightsSession<kk.DbCheckAccessInfo>.New<ImpersonatedIO.OFAdmin>(f, true, true))
            {
                File<ImpersonatedIO.OFAdmin>.WriteAllText(f, Environment.MachineName);
                try
                {
                    var ds = GetQuickCheckDS(db);
                    return HandleResultDataSet(path, ds, false, DatenbankName, out Message);
                }
                finally
                {
                    if (File<ImpersonatedIO.OFAdmin>.Exists(f)) File<ImpersonatedIO.OFAdmin>.Delete(f);
                }
            }
        }
        /// <summary>
        /// Same lock handling as QuickCheck, but runs the full check and passes IsFullCheck so the
        /// marker's creation time is reset.
        /// </summary>
        public static bool FullCheck(IDbAccessHelpers db, string path, string DatenbankName, out string Message)
        {
            string f = path + ".lock";
            using (var __ = kk.FileAccessRightsSession<kk.DbCheckAccessInfo>.New<ImpersonatedIO.OFAdmin>(f, true, true))
            {
                File<ImpersonatedIO.OFAdmin>.WriteAllText(f, Environment.MachineName);
                try
                {
                    var ds = GetFullCheckDS(db);
                    return HandleResultDataSet(path, ds, true, DatenbankName, out Message);
                }
                finally
                {
                    if (File<ImpersonatedIO.OFAdmin>.Exists(f)) File<ImpersonatedIO.OFAdmin>.Delete(f);
                }
            }
        }

        /// <summary>
        /// Writes the verdict into the marker file and returns true only when the result has the
        /// expected three tables and no row carries a RepairLevel. If the table count is not three,
        /// the format message is set and false is returned without writing an OK marker.
        /// </summary>
        private static bool HandleResultDataSet(string path, FastSerializableDataSet ds, bool IsFullCheck, string DBName, out string Message)
        {
            string f = path;
            using (var s = kk.FileAccessRightsSession<kk.DbCheckAccessInfo>.New<ImpersonatedIO.OFAdmin>(f, true, true))
            {
                // The format message is the default and is cleared only when exactly three tables
                // came back, so Message also serves as the flag tested after the block.
                Message = "Die Überprüfung hat nicht das erwartete Format als Ergebnis geliefert";
                if (ds.Tables.Count == 3)
                {
                    // Table 1 is the grouped error overview. Any group with a non-null RepairLevel
                    // counts as a database error, and the marker then stores the text below, which
                    // AlreadyCheckedAndOKImpl later returns as CheckedAndERROR.
                    Message = null;

                    // Fehler ?
                    if (ds.Tables[1].Select(@"NOT RepairLevel IS NULL").Length > 0)
                    {
                        Message = @"Bei der Überprüfung wurden Fehler in der Datenbank "
                            + DBName
                            + @" gefunden." + Environment.NewLine +
                            @"Bitte überprüfen Sie Ihre Hardware (Festplatte) auf korrekte Funktionsweise. Stellen Sie anschließend die Datenbank aus einem Backup wieder her." +
                            Environment.NewLine + Environment.NewLine +
                            @"Datenbank Reperatur ist u.U. möglich, jedoch laut Microsoft nicht empfehlenswert, da diese mit Datenverlust einhergeht," + Environment.NewLine +
                            @"der nicht so klar definiert werden kann wie der Verlust durch Wiederherstellen aus einem Backup.";

                        WriteAllText(s, f, Message + Environment.NewLine + Environment.NewLine + @"Details der Überprüfung finden Sie im LogBuch auf dem Rechner " + Environment.MachineName);
                        // Only a full check restarts the seven-day creation-time window; a failed
                        // quick check keeps the old date.
                        if (IsFullCheck) SetCreationTime(s, f);
                        
                        // The log text has three sections matching the three result sets. They are
                        // the 8989 summary lines from table 0, one line per grouped error from
                        // table 1 (its six columns in order), and one line per detail row from
                        // table 2, where column 9, the message text, is placed first.
                        var sb = new StringBuilder().Append("CHECKDB für ").Append(DBName).AppendLine(IsFullCheck ? " (FULL)" : " (QUICK)");
                        sb.AppendLine().AppendLine("=== Zusammenfassung der Überprüfung ===");
                        sb.Append(string.Join(Environment.NewLine, ds.Tables[0].Rows.Cast<DataRow>().Select(r => r[0].ToString()).ToArray()));
                        sb.AppendLine().AppendLine("=== Zusammenfassung der Fehlercodes ===");
                        sb.Append(string.Join(Environment.NewLine, ds.Tables[1].Rows.Cast<DataRow>().Select(r =>
                            string.Format("Code {0}, Level {1}, State {2}, Status {3}, RepairLevel {4}, Count {5}",
                                    r[0], r[1], r[2], r[3], r[4], r[5])).ToArray()));
                        sb.AppendLine().AppendLine("=== Details ===");
                        sb.Append(string.Join(Environment.NewLine, ds.Tables[2].Rows.Cast<DataRow>().Select(r =>
                            string.Format("{9} (Name {0}, Type {1}, Index {2}, Alloc {3}, Code {4},  Level {5}, State {6}, Status {7}, RepairLevel {8})", r[0], r[1], r[2], r[3], r[4], r[5], r[6], r[7], r[8], r[9])).ToArray()));
                        // Logged per database as CHECKDB-<name>.log; the marker text only points
                        // to this log on the named machine.
                        IxvoTia.OfficeKit.ErrorHandling.ErrorHandler.WriteMessageFileToLog("CHECKDB-" + DBName + ".log", sb.ToString(), 3);
                        return false;
                    }
                }
                // Still non-null only when the table count was wrong; no marker is written, so the
                // previous verdict stays in place.
                if (Message != null) return false;
                // An empty marker written today is what AlreadyCheckedAndOKImpl reads as
                // CheckedAndOK.
                WriteAllText(s, f, @"");
                if (IsFullCheck) SetCreationTime(s, f);
                return true;
            }
        }
        /// <summary>
        /// Stamps the current time as the creation time; AlreadyCheckedAndOKImpl counts days from
        /// this to choose FULL over QUICK.
        /// </summary>
        private static void SetCreationTime(kk.FileAccessRightsSession<kk.DbCheckAccessInfo> s, string file)
        {
            File<ImpersonatedIO.OFAdmin>.SetCreationTime(file, DateTime.Now);
        }
        /// <summary>
        /// Replaces the whole marker content with Text through the OFAdmin file wrapper.
        /// </summary>
        private static void WriteAllText(kk.FileAccessRightsSession<kk.DbCheckAccessInfo> s, string file, string Text)
        {
            File<ImpersonatedIO.OFAdmin>.WriteAllText(file, Text);
        }


        /// <summary>
        /// The defaults skip nonclustered index checks (NoIndex) and add PHYSICAL_ONLY. The
        /// thresholds filter only tables 1 and 2, not the 8989 summary in table 0.
        /// </summary>
        public static FastSerializableDataSet GetQuickCheckDS(IDbAccessHelpers db, bool NoIndex = true, int minState = 1, int minStatus = 0, int minLevel = 10)
        {
            var sql = GetSQL(NoIndex, minState, minStatus, minLevel, "PHYSICAL_ONLY");
            return GetCheckDS(db, sql);
        }

        /// <summary>
        /// The factory hands FillTableSet a new table of ds on each of its first three calls and
        /// null from the fourth on. cnt is 0, 1 and 2 for the added tables, so ds holds at most
        /// three tables, one for each SELECT of the query.
        /// </summary>
        private static FastSerializableDataSet GetCheckDS(IDbAccessHelpers db, string sql)
        {
            var ds = new FastSerializableDataSet();
            var cnt = 0;
            Func<DataTable> f = () => {
                if (cnt++ >= 3) return null;
                else return ds.Tables.Add();
            };
            db.FillTableSet(f, sql);
            return ds;
        }

        /// <summary>
        /// Unlike the quick variant, index checks run by default and no WITH option besides
        /// TABLERESULTS is added.
        /// </summary>
        public static FastSerializableDataSet GetFullCheckDS(IDbAccessHelpers db, bool NoIndex = false, int minState = 1, int minStatus = 0, int minLevel = 10)
        {
            var sql = GetSQL(NoIndex, minState, minStatus, minLevel);
            return GetCheckDS(db, sql);
        }
        /// <summary>
        /// Quick defaults give {3} = ", NoIndex" and {4} = "PHYSICAL_ONLY,", i.e. DBCC CHECKDB(0,
        /// NoIndex) WITH PHYSICAL_ONLY,TABLERESULTS. Full defaults pass an empty options array, so
        /// OT is "" and the command becomes DBCC CHECKDB(0) WITH TABLERESULTS. The trailing comma
        /// in {4} separates an option from TABLERESULTS.
        /// </summary>
        private static string GetSQL(bool NoIndex, int minState, int minStatus, int minLevel, params string[] Options)
        {
            var OT = Options == null ? null : string.Join(",", Options);
            return string.Format(DBCHECK, minState, minStatus, minLevel, NoIndex ? ", NoIndex" : "", string.IsNullOrEmpty(OT) ? "" : OT + ",");
        }

        /// <summary>
        /// Placeholders {0} to {2} set the report thresholds and {3}/{4} complete the DBCC call,
        /// where database 0 is the connection's current database. The three SELECTs become tables
        /// 0, 1 and 2 in that order, which HandleResultDataSet depends on. The ten columns of the
        /// last SELECT match the indexes used for the detail log lines.
        /// </summary>
        const string DBCHECK = @"
-- For SQL Server 2012 
 
-- Executes CheckDB for the actual database and 
-- stores the result into a temporary table for further 
-- analysis. Minimum error state levels to report can 
-- be configurated. 
 
-- Pre Clean 
IF NOT OBJECT_ID('tempdb..#CheckDB') IS NULL  
    DROP TABLE #CheckDB; 
--GO  
 
 
-- Configuration values for reports. 
DECLARE @MinState int, @MinStatus int, @MinLevel int; 
SET @MinState = {0};   -- 1 - Minimum state to report 
SET @MinStatus = {1};  -- 0 - Minimum status to report 
SET @MinLevel = {2};  -- 10 - Minimum level to report 
 
 
-- Creating temporary table for CheckDB result. 
CREATE TABLE #CheckDB 
    ([Error] int 
    ,[Level] int 
    ,[State] int 
    ,[MessageText] varchar(7000) 
    ,[RepairLevel] int 
    ,[Status] int 
    ,[DbId] int 
    ,[DbFragId] int 
    ,[ObjectID] int 
    ,[IndexId] int 
    ,[PartitionId] bigint 
    ,[AllocUnitId] bigint 
    ,[RidDbId] int 
    ,[RidPruId] int 
    ,[File] int 
    ,[Page] int 
    ,[Slot] int 
    ,[RefDbID] int 
    ,[RefPruId] int 
    ,[RefFile] int 
    ,[RefPage] int 
    ,[RefSlot] int 
    ,[Allocation] int); 
 
-- Execute CheckDB and insert result to temp table 
INSERT INTO #CheckDB 
    ([Error], [Level], [State], [MessageText], [RepairLevel], 
     [Status], [DbId], [DbFragId], [ObjectID], [IndexId], [PartitionId], 
     [AllocUnitId], [RidDbId], [RidPruId], [File], [Page], [Slot], [RefDbID], 
     [RefPruId], [RefFile], [RefPage], [RefSlot], [Allocation]) 
EXEC ('DBCC CHECKDB(0{3}) WITH {4}TABLERESULTS'); 
 
-- Show final summary message first with total count of errors 
-- and warnings. 
SELECT [MessageText] 
FROM #CheckDB 
WHERE [Error] = 8989; 
 
-- Overview per states with count of occurence 
SELECT CDB.Error, CDB.Level, CDB.State, CDB.Status, 
       CDB.RepairLevel, COUNT(*) AS CountOccurence 
FROM #CheckDB AS CDB 
WHERE CDB.State >= @MinState 
      AND CDB.Status >= @MinStatus 
      AND CDB.Level >= @MinLevel 
GROUP BY CDB.Error, CDB.Level, CDB.State, 
         CDB.Status, CDB.RepairLevel; 
 
-- Selection of report details 
SELECT OBJ.name AS ObjName, OBJ.type_desc AS ObjType, 
       IDX.Name AS IndexName, 
       ALU.type_desc AS AllocationType, 
       CDB.Error, CDB.Level, CDB.State, CDB.Status, 
       CDB.RepairLevel, MessageText 
FROM #CheckDB AS CDB 
     LEFT JOIN sys.objects AS OBJ 
         ON CDB.ObjectId = OBJ.object_id 
     LEFT JOIN sys.indexes AS IDX 
         ON CDB.ObjectId = IDX.object_id 
            AND CDB.IndexID = IDX.index_id 
     LEFT JOIN sys.allocation_units AS ALU 
         ON CDB.AllocUnitId = ALU.allocation_unit_id 
WHERE CDB.State >= @MinState 
      AND CDB.Status >= @MinStatus 
      AND CDB.Level >= @MinLevel 
ORDER BY ObjType, ObjName, IndexName; 
--GO 
 
-- Post cleanup. 
DROP TABLE #CheckDB; 
--GO";

        #endregion
    }
}
