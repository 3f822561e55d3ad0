/*
 * DataBaseUtil is the abstract base for database structure utilities. Its Check methods only test
 * through DataBaseUtils whether a table, view, column, index or foreign key exists, and return
 * that answer. Derived classes override them to act on missing objects and report each change
 * through OnDbChangeExecuted. DbChangeExecutedEventArgs carries one such change: the database, the
 * action type, the table and an optional detail string.
 */
using System;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.DataBase.Maintenance;


namespace IxvoTia.WinOfficePro5.DataBase
{
    /// <summary>
    /// Values are fixed at construction because the setters are private. Details may be null, as
    /// for table and view events.
    /// </summary>
    class DbChangeExecutedEventArgs : System.EventArgs
    {
        public DbChangeExecutedEventArgs(IDbAccessHelpers Db, DbChangeActionType ChangeType, string TableName, string Details)
        {
            this.Db = Db;
            this.ChangeType = ChangeType;
            this.TableName = TableName;
            this.Details = Details;
        }

        public IDbAccessHelpers Db { get; private set; }
        public DbChangeActionType ChangeType { get; private set; }
        public string TableName { get; private set; }
        public string Details { get; private set; }
    }

    abstract class DataBaseUtil : IDataBaseUtil
    {
        /// <summary>
        /// Not assigned in this class, so it stays null until a subclass sets it.
        /// </summary>
        protected System.Text.StringBuilder Messages;

        public abstract string Context
        {
            get;
        }


        /// <summary>
        /// Empty hook; together with Exit and Go, subclasses may override it.
        /// </summary>
        public virtual void Init()
        {

        }

        public virtual void Exit()
        {
        }

        public virtual bool CheckTable(IDbAccessHelpers Db, string TableName)
        {
            return DataBaseUtils.ExistTable(Db, TableName);
        }

        /// <summary>
        /// Does nothing and reports false; subclasses decide whether a table may be dropped.
        /// </summary>
        public virtual bool DeleteTable(IDbAccessHelpers Db, string TableName)
        {
            return false;
        }

        public virtual bool CheckView(IDbAccessHelpers Db, string ViewName)
        {
            return DataBaseUtils.ExistView(Db, ViewName);
        }

        /// <summary>
        /// The SQL argument is ignored here; only the view name is tested.
        /// </summary>
        public virtual bool CheckView(IDbAccessHelpers Db, string ViewName, string SQL)
        {
            return DataBaseUtils.ExistView(Db, ViewName);
        }

        public virtual bool DeleteView(IDbAccessHelpers Db, string ViewName)
        {
            return false;
        }

        /// <summary>
        /// All CheckColumn overloads ignore the type, key, default and nullability arguments and
        /// test only whether the column name exists in the table.
        /// </summary>
        public virtual bool CheckColumn(IDbAccessHelpers Db, string TableName, string ColumnName, string Typ, bool IsPrimaryKey, bool IsAutoIncrement, string DefaultValue)
        {
            return DataBaseUtils.ExistColumn(Db, TableName, ColumnName);
        }

        public virtual bool CheckColumn(IDbAccessHelpers Db, string TableName, string ColumnName, string Typ, bool IsPrimaryKey, bool IsAutoIncrement)
        {
            return DataBaseUtils.ExistColumn(Db, TableName, ColumnName);
        }

        public virtual bool CheckColumn(IDbAccessHelpers Db, string TableName, string ColumnName, string Typ)
        {
            return DataBaseUtils.ExistColumn(Db, TableName, ColumnName);
        }

        /// <summary>
        /// isNullable defaults to true when omitted.
        /// </summary>
        public virtual bool CheckColumn(IDbAccessHelpers Db, string TableName, string ColumnName, string Typ, string DefaultValue, bool isNullable = true)
        {
            return DataBaseUtils.ExistColumn(Db, TableName, ColumnName);
        }

        /// <summary>
        /// Unlike the Check methods, AlterColumn and DeleteColumn act directly and return the
        /// DataBaseUtils result.
        /// </summary>
        public virtual bool AlterColumn(IDbAccessHelpers Db, string TableName, string ColumnName, string Typ)
        {
            return DataBaseUtils.AlterColumn(Db, TableName, ColumnName, Typ);
        }

        public virtual bool DeleteColumn(IDbAccessHelpers Db, string TableName, string ColumnName)
        {
            return DataBaseUtils.DeleteColumn(Db, TableName, ColumnName);
        }

        /// <summary>
        /// Only IndexName is looked up; FieldNames and IsUnique are not compared.
        /// </summary>
        public virtual bool CheckIndex(IDbAccessHelpers Db, string TableName, string FieldNames, string IndexName, bool IsUnique)
        {
            return DataBaseUtils.ExistIndex(Db, TableName, IndexName);
        }

        /// <summary>
        /// Non-virtual convenience overload that discards both out values and defaults
        /// bUpdateCascade to false. It calls the virtual overload, so an override such as
        /// DbStructureUpdateUtil's repair runs here too.
        /// </summary>
        public bool CheckForeignKey(IDbAccessHelpers Db,
            string MasterTableName,
            string MasterColumnName,
            string DetailTableName,
            string DetailColumnName,
            bool bDeleteCascade,
            bool bUpdateCascade = false)
        {
            bool bNotEqual;
            string FK_NAME;
            return CheckForeignKey(Db,
                MasterTableName,
                MasterColumnName,
                DetailTableName,
                DetailColumnName,
                bDeleteCascade,
                bUpdateCascade,
                out bNotEqual,
                out FK_NAME
                );
        }

        /// <summary>
        /// ExistForeignKey fills bNotEqual and FK_NAME, which the repairing override uses to drop
        /// and recreate the key.
        /// </summary>
        public virtual bool CheckForeignKey(IDbAccessHelpers Db,
            string MasterTableName,
            string MasterColumnName,
            string DetailTableName,
            string DetailColumnName,
            bool bDeleteCascade,
            bool bUpdateCascade,
            out bool bNotEqual,
            out string FK_NAME)
        {
            return DataBaseUtils.ExistForeignKey(Db,
                MasterTableName,
                MasterColumnName,
                DetailTableName,
                DetailColumnName,
                bDeleteCascade,
                bUpdateCascade,
                out bNotEqual,
                out FK_NAME);
        }

        public virtual void Go()
        {
        }

        public event EventHandler<DbChangeExecutedEventArgs> DbChangeExecuted;

        /// <summary>
        /// With no subscriber the change is silently not reported.
        /// </summary>
        protected void OnDbChangeExecuted(DbChangeExecutedEventArgs args)
        {
            if (DbChangeExecuted != null)
            {
                DbChangeExecuted.Invoke(this, args);
            }
        }
    }
}
