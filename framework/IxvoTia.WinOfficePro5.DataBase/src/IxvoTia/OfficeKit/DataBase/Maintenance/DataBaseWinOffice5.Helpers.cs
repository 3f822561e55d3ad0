/*
 * Maintenance helpers for a database: adding a last-change timestamp column and trigger to a SQL
 * Server table, looking up a row ID by type value, counting a column's non-null values, and
 * deleting detail rows whose key has no matching main-table row. Each method builds SQL text and
 * runs it through the IDbAccessHelpers instance passed in. GetID and GetCount clear and reuse a
 * StringBuilder supplied by the caller. CleanLostDetails first counts orphaned keys and runs its
 * delete statements only when that count is positive, reporting before and after through
 * SendMessage.
 */
using System;
using System.Text;
using System.Data;
using System.Collections.Generic;
using IxvoTia.WinOfficePro5.DataBase;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.ErrorHandling;
using System.Resources;

namespace IxvoTia.OfficeKit.DataBase.Maintenance
{
    #region WinOfficeSpezial
    public partial class DataBaseWinOffice5
    {
        private static void CreateLastChangeColumn(IDataBaseUtil DbUtil, IDbAccessHelpers Db, String tableName)
        {
            // When DbUtil is a DbVerifyUtil the method returns without touching the table, column
            // or trigger.
            if (DbUtil is DbVerifyUtil)
                return;
            // Only SQL Server gets the column and trigger; every other database type falls through
            // unchanged.
            if (Db.GetDbType() == DataBaseTypes.SqlServer)
            {
                DbUtil.CheckTable(Db, tableName);
                DbUtil.CheckColumn(Db, tableName, "_LastUpdated", "smalldatetime");
                DbUtil.Go();

                //
                //  Trigger anlegen, falls nicht vorhanden
                //
                String debugInfo = String.Format("select name from sysobjects where name = '{0}_changed'", tableName);
                Object exist = Db.ExecuteScalarExt(debugInfo);
                // The trigger is created when the lookup returns no string, or a name not starting
                // with tableName; for table "TOrder" the expected trigger name is
                // "TOrder_changed".
                if (!(exist is String) || !((String)exist).StartsWith(tableName))
                {
                    String mainSehema = MSSqlServer.GetSchema();
                    // {1} is tableName minus its first character, so for "TOrder" rows are joined
                    // on OrderID; the trigger stamps GetDate() only when the statement updated
                    // Data but did not itself set _LastUpdated.
                    String createTrigger = String.Format(@"
                    CREATE TRIGGER [{2}].[{0}_changed]
                    ON [{2}].[{0}] FOR INSERT, UPDATE AS
                    BEGIN
                        IF NOT UPDATE(Data)
                            RETURN
                        IF NOT UPDATE(_LastUpdated)
                        BEGIN
                            UPDATE t
                                SET t._LastUpdated = GetDate()
                                FROM [{2}].[{0}] AS t
                                INNER JOIN inserted AS i 
                                ON t.{1}ID = i.{1}ID;
                        END
                    END
",
                        tableName, tableName.Substring(1), mainSehema);
                    Db.ExecuteScalarExt(createTrigger);
                }
            }
        }

        /// <summary>
        /// Returns the {fragment}ID of the first row whose {fragment}Typ_FixedChoiceID equals typ,
        /// or -1 when none match; fragment "Adr" with typ 3 gives "SELECT TAdr.AdrID FROM TAdr
        /// WHERE TAdr.AdrTyp_FixedChoiceID=3".
        /// </summary>
        private static int GetID(IDbAccessHelpers dbAH, System.Text.StringBuilder sB, String tableNameFragment, int typ)
        {
            DataTable dt = new DataTable();
            // Setting Length to zero discards whatever the caller's buffer held before.
            sB.Length = 0;
            sB.Append("SELECT T");
            sB.Append(tableNameFragment);
            sB.Append(".");
            sB.Append(tableNameFragment);
            sB.Append("ID FROM T");
            sB.Append(tableNameFragment);
            sB.Append(" WHERE T");
            sB.Append(tableNameFragment);
            sB.Append(".");
            sB.Append(tableNameFragment);
            sB.Append("Typ_FixedChoiceID=");
            sB.Append(typ);
            dbAH.FillTable(dt, sB.ToString());
            if (dt != null && dt.Rows.Count > 0)
                return (int)dt.Rows[0][tableNameFragment + "ID"];
            else
                return -1;
        }

        /// <summary>
        /// COUNT(column) counts only non-null values; dt is cleared and refilled, 0 is returned for
        /// an empty result and -1 when the query throws, after the SQL and error details are
        /// traced.
        /// </summary>
        private static int GetCount(IDbAccessHelpers dbAH, DataTable dt, System.Text.StringBuilder sB, String tableName, String fieldName)
        {
            dt.Clear();
            sB.Length = 0;
            sB.Append("SELECT Count(");
            sB.Append(tableName);
            sB.Append(".");
            sB.Append(fieldName);
            sB.Append(") AS Anz ");
            sB.Append("FROM ");
            sB.Append(tableName);
            try
            {
                dbAH.FillTable(dt, sB.ToString());
                if (dt != null && dt.Rows.Count > 0)
                    return (int)dt.Rows[0]["Anz"];
                else
                    return 0;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.TraceError("Sql fehlgeschlagen:{1}{0}{2}",
                    Environment.NewLine, sB.ToString(), ErrorHandler.GetDebugInfo(ex));
                return -1;
            }
        }

        /// <summary>
        /// Removes rows in each detail table whose DetailKey has no matching PrimaryKey in
        /// MainTable; rows with a null key are left alone.
        /// </summary>
        internal static void CleanLostDetails(IDbAccessHelpers Db, string MainTable, string PrimaryKey, string[] DetailTables, string DetailKey = null)
        {
            bool IsOledb = Db.GetDbType() == DataBaseTypes.MSAccess;
            if (DetailKey == null)
            {
                // When no separate detail column is named, details are matched on the same column
                // name as the main table.
                DetailKey = PrimaryKey;
            }
            // The count query unions the distinct keys of every detail table and left-joins them
            // to MainTable; with details TPosA and TPosB it selects from (SELECT DISTINCT key FROM
            // TPosA UNION SELECT DISTINCT key FROM TPosB) and counts keys without a main row.
            StringBuilder sql = new StringBuilder().AppendFormat("SELECT COUNT(*) FROM (", Array.Empty<Object>()).AppendLine();

            List<string> deleteStatements = new List<string>();
            bool First = true;
            string deletePattern = "DELETE a FROM {2} AS a LEFT JOIN {0} AS b ON a.{3} = b.{1} WHERE b.{1} IS NULL AND NOT(a.{3} IS NULL)";
            // For Access the delete uses NOT EXISTS instead of the aliased DELETE with LEFT JOIN.
            if (IsOledb)
                deletePattern = "DELETE {2}.* FROM {2} WHERE NOT({2}.{3} IS NULL) AND NOT EXISTS(SELECT 1 FROM {0} WHERE {0}.{1} = {2}.{3})";
            foreach (string detailTable in DetailTables)
            {
                if (!First)
                    sql.AppendLine("UNION");
                sql.AppendFormat("SELECT DISTINCT {3} FROM {2}", MainTable, PrimaryKey, detailTable, DetailKey).AppendLine();
                deleteStatements.Add(string.Format(deletePattern, 
                    MainTable, PrimaryKey, detailTable, DetailKey)
                );
                First = false;
            }
            sql.AppendLine(") AS a")
                .AppendFormat("LEFT JOIN {0} as b ON a.{2}=b.{1} WHERE b.{1} IS NULL AND NOT(a.{2} IS NULL)", MainTable, PrimaryKey, DetailKey).AppendLine();
            Object missing =
                Db.ExecuteScalarExt(sql.ToString());
            // Deletion happens only when the scalar comes back as an int above zero; any other
            // result skips it.
            if ((missing is int) && ((int)missing) > 0)
            {
                Db.SendMessage(((int)missing).ToString() + " Einträge fehlen in der Tabelle " + MainTable + 
                    ", zu denen noch verwaiste Detaildaten existieren. Diese Details werden jetzt gelöscht."
                    , "Aufräumen für Constraints", Helpers.KitMessageType.Info);
                // Access runs each delete separately, while other databases receive all statements
                // in one newline-separated batch.
                if (Db.GetDbType() == DataBaseTypes.MSAccess)
                {
                     foreach(string deleteStmt in deleteStatements) {
                        Db.ExecuteQueryExt(deleteStmt);
                    }
                }
                else
                {
                    System.Text.StringBuilder ssql = new StringBuilder();
                    foreach (string deleteStmt in deleteStatements)
                    {
                        ssql.AppendLine(deleteStmt);
                    }
                    Db.ExecuteQueryExt(ssql.ToString());
                }
                Db.SendMessage(((int)missing).ToString() + " Einträge fehlen in der Tabelle " + MainTable + 
                    ", zu denen noch verwaiste Detaildaten existierten. Diese Details wurden gelöscht."
                    , "Aufräumen für Constraints", Helpers.KitMessageType.Ok);
            }
        }
    }
    #endregion
}
