/*
 * Turns a sequence of schema checks into T-SQL changes on SQL Server. Table and column checks are
 * buffered: each call names its table through Current, missing columns collect in a TableInfo, and
 * moving to another table, or Go setting Current to null, commits the previous table as one CREATE
 * TABLE or ALTER TABLE ... ADD statement. View, index, foreign-key and delete checks act at once
 * through DataBaseUtils. Changes made here are reported through OnDbChangeExecuted, and every
 * override returns true except DeleteColumn, which passes on the inherited result.
 */
using IxvoTia.OfficeKit.Data;
using System;
using System.Collections.Generic;
using System.Text;

namespace IxvoTia.WinOfficePro5.DataBase
{
    internal class TSQLDbStrutureUpdateUtil : DataBaseUtil
    {
        /// <summary>
        /// Table whose missing columns are being collected; null before the first check and after
        /// Go.
        /// </summary>
        private TableInfo _current;

        public override string Context => "Datenbank erstellen bzw. aktualisieren (SqlServer).";

        /// <summary>
        /// Setting a different name first commits the previous table's pending columns, then starts
        /// an empty TableInfo. Example: with A current, setting B commits A and starts B; setting A
        /// again while A is current keeps its collected columns; setting null commits A and clears
        /// the slot.
        /// </summary>
        public string Current
        {
            get => _current.TableName;
            set
            {
                if (_current != null && value != _current.TableName) HandleNeedsCommitCurrentTable();
                if (value != null && (_current == null || value != _current.TableName)) _current = new TableInfo { TableName = value };
                else if (value == null) _current = null;
            }
        }

        /// <summary>
        /// Without this final switch to null, the last table's columns would never be committed,
        /// because no further table change follows.
        /// </summary>
        public override void Go()
        {
            Current = null;
        }

        private void HandleNeedsCommitCurrentTable()
        {
            // Tables with no missing columns produce no statement, whether or not they exist.
            if (CurrentTableInfo.NeedsAction)
                TableAction(CurrentTableInfo);
        }

        /// <summary>
        /// Runs the rendered statement on the table's own connection and reports the same text. The
        /// method is virtual so a derived class can extend the commit, as the import utility does
        /// by copying rows after creation.
        /// </summary>
        protected virtual void TableAction(TableInfo CurrentTableInfo)
        {
            var sql = CurrentTableInfo.RenderTSqlCommand();
            CurrentTableInfo.Db.ExecuteQueryExt(CurrentTableInfo.RenderTSqlCommand());
            OnDbChangeExecuted(new DbChangeExecutedEventArgs(CurrentTableInfo.Db,
                DbChangeActionType.TableAction, CurrentTableInfo.TableName, sql));
        }

        /// <summary>
        /// Pending work for one table: the connection it lives on, whether it already exists, and
        /// the columns that the inherited checks reported missing.
        /// </summary>
        protected sealed class TableInfo
        {
            public IDbAccessHelpers Db;

            public bool NeedsAction => missingColumns.Count > 0;

            /// <summary>
            /// Existing tables get one ALTER TABLE ... ADD with comma-separated columns, new ones a
            /// CREATE TABLE with the columns in parentheses. Example: an existing Orders missing
            /// Note nvarchar(50) gives ALTER TABLE [Orders] ADD [Note] nvarchar(50) NULL.
            /// </summary>
            public string RenderTSqlCommand()
            {
                var sb = new StringBuilder();
                if (exists)
                {
                    sb.Append("ALTER TABLE [").Append(TableName).Append("] ADD ");
                    var first = true;
                    foreach (var column in missingColumns)
                    {
                        if (!first) sb.Append(",");
                        column.RenderColumnForTSqlCreate(sb);
                        first = false;
                    }

                    return sb.ToString();
                }

                sb.Append("CREATE TABLE [").Append(TableName).Append("] (");
                {
                    var first = true;
                    foreach (var column in missingColumns)
                    {
                        if (!first) sb.Append(",");
                        column.RenderColumnForTSqlCreate(sb);
                        first = false;
                    }

                    sb.Append(")");
                    return sb.ToString();
                }
            }

            public List<ColumnInfo> missingColumns = new List<ColumnInfo>();
            public string TableName;
            /// <summary>
            /// Stays false unless CheckTable set it, so a table reached only through CheckColumn is
            /// rendered as CREATE TABLE.
            /// </summary>
            public bool exists = false;
        }

        private TableInfo CurrentTableInfo => _current;

        protected sealed class ColumnInfo
        {
            private static Dictionary<string, string> Access2SqlTypeConversions = new Dictionary<string, string>();

            static ColumnInfo()
            {
                Access2SqlTypeConversions.Add("smalldatetime", "datetime2(3)");
            }

            /// <summary>
            /// The lookup lowercases the name, so SmallDateTime becomes datetime2(3); unmatched
            /// types are returned unchanged and keep their original case.
            /// </summary>
            private static string SqlType(string Type)
            {
                if (Access2SqlTypeConversions.TryGetValue(Type.ToLower(), out var sqlType)) return sqlType;
                return Type;
            }

            /// <summary>
            /// IsNullable defaults to true; only the CheckColumn overload that takes isNullable
            /// passes a value.
            /// </summary>
            public ColumnInfo(string ColumnName, string Typ, bool IsPrimaryKey, bool IsAutoIncrement, string DefaultValue,
                bool IsNullable = true)
            {
                this.ColumnName = ColumnName;
                this.Typ = SqlType(Typ);
                this.IsPrimaryKey = IsPrimaryKey;
                this.IsAutoIncrement = IsAutoIncrement;
                this.DefaultValue = DefaultValue;
                this.IsNullable = IsNullable;
            }

            public string ColumnName;
            public string Typ;
            public bool IsPrimaryKey;
            public bool IsAutoIncrement;
            public string DefaultValue;
            public bool IsNullable;

            /// <summary>
            /// Primary keys and identity columns are forced to NOT NULL even when IsNullable is
            /// true, and DefaultValue is appended verbatim unless null or empty. Example: Id int,
            /// primary key, auto-increment renders [Id] int NOT NULL IDENTITY(1,1) PRIMARY KEY; a
            /// nullable Qty int with default 0 renders [Qty] int NULL DEFAULT (0).
            /// </summary>
            internal StringBuilder RenderColumnForTSqlCreate(StringBuilder sb)
            {
                sb.Append('[').Append(ColumnName).Append("] ").Append(Typ);
                if (!IsNullable || IsAutoIncrement || IsPrimaryKey) sb.Append(" NOT");
                sb.Append(" NULL");
                if (IsAutoIncrement) sb.Append(" IDENTITY(1,1)");
                if (IsPrimaryKey) sb.Append(" PRIMARY KEY");
                if (!string.IsNullOrEmpty(DefaultValue)) sb.Append(" DEFAULT (").Append(DefaultValue).Append(')');
                return sb;
            }
        }

        /// <summary>
        /// Switching Current here may commit the previous table. Existence is recorded for the
        /// later CREATE or ALTER choice, and true is returned whether the table exists or not.
        /// </summary>
        public override bool CheckTable(IDbAccessHelpers Db, string TableName)
        {
            Current = TableName;
            CurrentTableInfo.exists = base.CheckTable(Db, TableName);
            CurrentTableInfo.Db = Db;
            return true;
        }

        public override bool DeleteTable(IDbAccessHelpers Db, string TableName)
        {
            // Drops the table only when the inherited check finds it, so an absent table is
            // skipped and true is still returned.
            if (base.CheckTable(Db, TableName))
            {
                IxvoTia.OfficeKit.DataBase.Maintenance.DataBaseUtils.DeleteTable(Db,TableName);
                OnDbChangeExecuted(new DbChangeExecutedEventArgs(Db, DbChangeActionType.DeleteTable, TableName, null));
            }

            return true;
        }

        public override bool CheckView(IDbAccessHelpers Db, string ViewName, string SQL)
        {
            // Only a missing view is created; the SQL is not passed to the inherited check, so an
            // existing view is left as it is.
            if (!base.CheckView(Db, ViewName))
            {
                IxvoTia.OfficeKit.DataBase.Maintenance.DataBaseUtils.CreateView(Db, ViewName, SQL);
                OnDbChangeExecuted(new DbChangeExecutedEventArgs(Db, DbChangeActionType.CreateView, ViewName, SQL));
            }

            return true;
        }

        public override bool DeleteView(IDbAccessHelpers Db, string ViewName)
        {
            if (base.CheckView(Db, ViewName))
            {
                IxvoTia.OfficeKit.DataBase.Maintenance.DataBaseUtils.DeleteView(Db, ViewName);
                OnDbChangeExecuted(new DbChangeExecutedEventArgs(Db, DbChangeActionType.DeleteView, ViewName, null));
            }

            return true;
        }

        public override bool DeleteColumn(IDbAccessHelpers Db, string TableName, string ColumnName)
        {
            // This override returns the inherited result, and the event is raised only when that
            // result is true.
            var res = base.DeleteColumn(Db, TableName, ColumnName);
            if (res) OnDbChangeExecuted(new DbChangeExecutedEventArgs(Db,
                DbChangeActionType.DeleteColumn, TableName, ColumnName));
            return res;
        }

        /// <summary>
        /// Every CheckColumn overload sets Current first, which may commit the previous table, and
        /// then queues the column when the inherited check reports it absent; no SQL runs until the
        /// table is committed.
        /// </summary>
        public override bool CheckColumn(IDbAccessHelpers Db, string TableName, string ColumnName, string Typ, bool IsPrimaryKey, bool IsAutoIncrement, string DefaultValue)
        {
            Current = TableName;
            if (!base.CheckColumn(Db, TableName, ColumnName, Typ, IsPrimaryKey, IsAutoIncrement, DefaultValue))
            {
                // Db is recorded here too, so a table first seen through a column check still has
                // a connection when it is committed.
                CurrentTableInfo.Db = Db;
                CurrentTableInfo.missingColumns.Add(new ColumnInfo(ColumnName, Typ, IsPrimaryKey, IsAutoIncrement,
                    DefaultValue));
            }

            return true;
        }

        public override bool CheckColumn(IDbAccessHelpers Db, string TableName, string ColumnName, string Typ,
            bool IsPrimaryKey, bool IsAutoIncrement)
        {
            Current = TableName;
            if (!base.CheckColumn(Db, TableName, ColumnName, Typ, IsPrimaryKey, IsAutoIncrement))
            {
                CurrentTableInfo.Db = Db;
                CurrentTableInfo.missingColumns.Add(new ColumnInfo(ColumnName, Typ, IsPrimaryKey, IsAutoIncrement,
                    null));
            }

            return true;
        }

        public override bool CheckColumn(IDbAccessHelpers Db, string TableName, string ColumnName, string Typ)
        {
            Current = TableName;
            if (!base.CheckColumn(Db, TableName, ColumnName, Typ))
            {
                CurrentTableInfo.Db = Db;
                CurrentTableInfo.missingColumns.Add(new ColumnInfo(ColumnName, Typ, false, false, null));
            }

            return true;
        }

        public override bool CheckColumn(IDbAccessHelpers Db, string TableName, string ColumnName, string Typ, string DefaultValue, bool isNullable)
        {
            Current = TableName;
            if (!base.CheckColumn(Db, TableName, ColumnName, Typ, DefaultValue, isNullable))
            {
                CurrentTableInfo.Db = Db;
                CurrentTableInfo.missingColumns.Add(new ColumnInfo(ColumnName, Typ, false, false, DefaultValue, isNullable));
            }

            return true;
        }

        public override bool CheckIndex(IDbAccessHelpers Db, string TableName, string FieldNames, string IndexName, bool IsUnique)
        {
            // CheckIndex does not change Current, so columns still buffered for the current table
            // have not been created when the index is.
            if (!base.CheckIndex(Db, TableName, FieldNames, IndexName, IsUnique))
            {
                IxvoTia.OfficeKit.DataBase.Maintenance.DataBaseUtils.CreateIndex(Db, TableName, FieldNames, IndexName, IsUnique);
                OnDbChangeExecuted(new DbChangeExecutedEventArgs(Db, DbChangeActionType.CreateIndex, TableName, $"{FieldNames} [{IndexName}]{(IsUnique ? " UNIQUE" : "")}"));
            }

            return true;
        }


        public override bool CheckForeignKey(
            IDbAccessHelpers Db,
            string MasterTableName,
            string MasterColumnName,
            string DetailTableName,
            string DetailColumnName,
            bool bDeleteCascade,
            bool bUpdateCascade,
            out bool bNotEqual,
            out string FK_NAME)
        {
            // A missing key is created; a key that exists but differs from the request (bNotEqual)
            // is dropped by its returned name and recreated, with each step reported separately; a
            // matching key is left alone.
            if (!base.CheckForeignKey(Db, MasterTableName, MasterColumnName, DetailTableName, DetailColumnName,
                bDeleteCascade, bUpdateCascade, out bNotEqual, out FK_NAME))
            {
                IxvoTia.OfficeKit.DataBase.Maintenance.DataBaseUtils.CreateForeignKey(Db, MasterTableName, MasterColumnName, DetailTableName,
                    DetailColumnName, bDeleteCascade, bUpdateCascade);
                // Example detail text: [Customers].[Id] [Orders].[CustomerId]: DELCASCADE:True
                // UPDCASCADE:False.
                OnDbChangeExecuted(new DbChangeExecutedEventArgs(Db, DbChangeActionType.CreateForeignKey, DetailTableName,
                    $"[{MasterTableName}].[{MasterColumnName}] [{DetailTableName}].[{DetailColumnName}]: DELCASCADE:{bDeleteCascade} UPDCASCADE:{bUpdateCascade}"));

            }
            else if (bNotEqual)
            {
                IxvoTia.OfficeKit.DataBase.Maintenance.DataBaseUtils.DeleteForeignKey(Db, MasterTableName, DetailTableName, FK_NAME);
                OnDbChangeExecuted(new DbChangeExecutedEventArgs(Db, DbChangeActionType.CreateForeignKey, DetailTableName,
                    $"[{FK_NAME}]: [{MasterTableName}].[{MasterColumnName}] [{DetailTableName}].[{DetailColumnName}]: DELCASCADE:{bDeleteCascade} UPDCASCADE:{bUpdateCascade}"));

                IxvoTia.OfficeKit.DataBase.Maintenance.DataBaseUtils.CreateForeignKey(Db, MasterTableName, MasterColumnName, DetailTableName,
                   DetailColumnName, bDeleteCascade, bUpdateCascade);
                OnDbChangeExecuted(new DbChangeExecutedEventArgs(Db, DbChangeActionType.CreateForeignKey, DetailTableName,
                    $"[{MasterTableName}].[{MasterColumnName}] [{DetailTableName}].[{DetailColumnName}]: DELCASCADE:{bDeleteCascade} UPDCASCADE:{bUpdateCascade}"));

            }

            return true;
        }
    }
}
