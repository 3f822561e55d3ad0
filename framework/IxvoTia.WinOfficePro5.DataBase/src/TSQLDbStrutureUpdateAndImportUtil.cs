/*
 * Creates a new SQL Server schema and fills each newly created table with rows read from an Access
 * 2000 file. Init opens the Access connection before the inherited initialisation, and Exit closes
 * it after the inherited teardown, then runs the supplied callback. When the base class commits a
 * table, the table is created first, then its columns are read from the Access table of the same
 * name and bulk-copied across.
 */
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.DataBase.Maintenance;
using System;

namespace IxvoTia.WinOfficePro5.DataBase
{
    internal sealed class TSQLDbStrutureUpdateAndImportUtil : TSQLDbStrutureUpdateUtil
    {
        private string _AccessDbFilePath;
        private Action _ExitAction;

        public TSQLDbStrutureUpdateAndImportUtil(string AccessDbFilePath,
            Action ExitAction)
        {
            _AccessDbFilePath = AccessDbFilePath;
            _ExitAction = ExitAction;
        }

        public override string Context => "Datenbank erstellen und Daten importieren (SqlServer).";

        private IDbAccessHelpers AccessConnection;

        /// <summary>
        /// The Access connection must be open before any table is committed, because TableAction
        /// reads from it.
        /// </summary>
        public override void Init()
        {
            AccessConnection = DbAccessHelpers.New(
                "AccessMigration",
                MSAccess.GetConnectionString(_AccessDbFilePath, string.Empty,
                MSAccess.DbVersions.Access2000, false),
                DataBaseTypes.MSAccess);
            AccessConnection.Open();
            base.Init();
        }
        public override void Exit()
        {
            // The finally block closes and drops the Access connection and runs the callback even
            // when the inherited Exit throws.
            try
            {
                base.Exit();
            }
            finally
            {
                AccessConnection.Close(true);
                AccessConnection = null;
                _ExitAction?.Invoke();
            }
        }

        protected override void TableAction(TableInfo CurrentTableInfo)
        {
            // Import only writes into tables that do not exist yet, so an existing table stops the
            // whole run.
            if (CurrentTableInfo.exists)
            {
                throw new InvalidOperationException("Import darf nicht in eine bereits bestehende Datenbank erfolgen.");
            }
            else
            {
                // The base call issues CREATE TABLE for the collected columns, so the target table
                // exists before rows are copied into it.
                base.TableAction(CurrentTableInfo);
                var CopyColumnSpec = new System.Collections.Generic.List<System.Tuple<string, string>>();
                var SelectText = new System.Text.StringBuilder();
                foreach (var column in CurrentTableInfo.missingColumns)
                {
                    CopyColumnSpec.Add(new System.Tuple<string, string>(column.ColumnName, column.ColumnName));
                    // Underscore-prefixed columns are created in the target but left out of the
                    // SELECT.
                    if (!column.ColumnName.StartsWith("_"))
                        SelectText.Append("["+column.ColumnName + "],");
                }
                SelectText.Length -= 1;
                var columns = SelectText.ToString();
                // Example: columns Id and Name of table Orders give SELECT [Id],[Name] FROM
                // [Orders].
                var SelectSQL = $"SELECT {columns} FROM [{CurrentTableInfo.TableName}]";
                var source = AccessConnection.DbQueryTable(SelectSQL);
                source.TableName = CurrentTableInfo.TableName;
                try
                {
                    CurrentTableInfo.Db.DoBulkCopy(CurrentTableInfo.TableName, source, AccessConnection);
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }
    }
}
