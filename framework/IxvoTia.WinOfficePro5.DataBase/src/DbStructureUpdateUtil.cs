/*
 * DbStructureUpdateUtil turns the existence checks of DataBaseUtil into repairs for an Access
 * database. Each Check override asks the base method whether the table, view, column, index or
 * foreign key exists. If it does not, it creates the object through DataBaseUtils and raises
 * DbChangeExecuted with a short detail string for listeners. Every override except DeleteColumn
 * returns true, so a caller sees success rather than "missing" once the object has been created.
 * The static Create methods pick this Access variant or TSQLDbStrutureUpdateUtil.
 */
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.DataBase.Maintenance;

namespace IxvoTia.WinOfficePro5.DataBase
{
    /// <summary>
    /// Klasse zur Überprüfung der vorhandenen Datenbankstruktur
    /// </summary>
    /// <remarks>
    ///	Bei fehlenden Indizes bzw. Feldern wird die angepaßte Datenbankstruktur erzeugt.
    /// </remarks>
    sealed class DbStructureUpdateUtil : DataBaseUtil
    {
        /// <summary>
        /// Fixed description of this util's job, naming the Access variant.
        /// </summary>
        public override string Context
        {
            get { return "Datenbank erzeugen bzw. aktualisieren. (Access)"; }
        }

        /// <summary>
        /// Only the table name is checked; a missing table is created and reported with null
        /// details.
        /// </summary>
        public override bool CheckTable(IDbAccessHelpers Db, string TableName)
        {
            if (!base.CheckTable(Db, TableName))
            {
                DataBaseUtils.CreateTable(Db, TableName);
                OnDbChangeExecuted(new DbChangeExecutedEventArgs(Db, DbChangeActionType.CreateTable, TableName, null));
            }
            return true;
        }
        /// <summary>
        /// Uses base.CheckTable as an existence test rather than base.DeleteTable, which only
        /// returns false. A missing table is therefore a no-op that still returns true.
        /// </summary>
        public override bool DeleteTable(IDbAccessHelpers Db, string TableName)
        {
            if (base.CheckTable(Db, TableName))
            {
                DataBaseUtils.DeleteTable(Db, TableName);
                OnDbChangeExecuted(new DbChangeExecutedEventArgs(Db, DbChangeActionType.DeleteTable, TableName, null));
            }
            return true;
        }

        /// <summary>
        /// Views are matched by name only: an existing view with different SQL is left unchanged.
        /// The SQL is used only when creating the view and is passed on as the event details.
        /// </summary>
        public override bool CheckView(IDbAccessHelpers Db, string ViewName, string SQL)
        {
            if (!base.CheckView(Db, ViewName))
            {
                DataBaseUtils.CreateView(Db, ViewName, SQL);
                OnDbChangeExecuted(new DbChangeExecutedEventArgs(Db, DbChangeActionType.CreateView, ViewName, SQL));
            }
            return true;
        }
        /// <summary>
        /// Drops the view only if it exists, so deleting an absent view is a no-op that returns
        /// true.
        /// </summary>
        public override bool DeleteView(IDbAccessHelpers Db, string ViewName)
        {
            if (base.CheckView(Db, ViewName))
            {
                DataBaseUtils.DeleteView(Db, ViewName);
                OnDbChangeExecuted(new DbChangeExecutedEventArgs(Db, DbChangeActionType.DeleteView, ViewName, null));
            }
            return true;
        }


        /// <summary>
        /// Unlike the other overrides, this passes on the base result, and the event fires only
        /// when the base delete reports success.
        /// </summary>
        public override bool DeleteColumn(IDbAccessHelpers Db, string TableName, string ColumnName)
        {
            bool result = base.DeleteColumn(Db, TableName, ColumnName);

            if (result)
            {
                OnDbChangeExecuted(new DbChangeExecutedEventArgs(Db, DbChangeActionType.DeleteColumn, TableName, ColumnName));
            }

            return result;
        }
        /// <summary>
        /// Existence is checked by column name only, so type, key flags and default are used only
        /// when the column is created; an existing column is never altered here. Example details:
        /// Nr, INTEGER, both flags true, default 0 gives "[Nr] (INTEGER): IDENTITY AUTOINCREMENT
        /// DEFAULT:0".
        /// </summary>
        public override bool CheckColumn(IDbAccessHelpers Db, string TableName, string ColumnName, string Typ, bool IsPrimaryKey, bool IsAutoIncrement, string DefaultValue)
        {
            if (!base.CheckColumn(Db, TableName, ColumnName, Typ, IsPrimaryKey, IsAutoIncrement, DefaultValue))
            {
                DataBaseUtils.CreateColumn(Db, TableName, ColumnName, Typ, IsPrimaryKey, IsAutoIncrement, DefaultValue, true);

                OnDbChangeExecuted(new DbChangeExecutedEventArgs(
                    Db,
                    DbChangeActionType.CreateColumn,
                    TableName,
                    $"[{ColumnName}] ({Typ}):{(IsPrimaryKey ? " IDENTITY" : "")}{(IsAutoIncrement ? " AUTOINCREMENT" : "")} DEFAULT:{DefaultValue}"
                    ));
            }
            return true;
        }
        /// <summary>
        /// Same as the overload above, but without a default value in the create call or the
        /// details.
        /// </summary>
        public override bool CheckColumn(IDbAccessHelpers Db, string TableName, string ColumnName, string Typ, bool IsPrimaryKey, bool IsAutoIncrement)
        {
            if (!base.CheckColumn(Db, TableName, ColumnName, Typ, IsPrimaryKey, IsAutoIncrement))
            {
                DataBaseUtils.CreateColumn(Db, TableName, ColumnName, Typ, IsPrimaryKey, IsAutoIncrement);

                OnDbChangeExecuted(new DbChangeExecutedEventArgs(
                    Db,
                    DbChangeActionType.CreateColumn,
                    TableName,
                    $"[{ColumnName}] ({Typ}):{(IsPrimaryKey ? " IDENTITY" : "")}{(IsAutoIncrement ? " AUTOINCREMENT" : "")}"
                    ));
            }
            return true;
        }
        /// <summary>
        /// Creates a missing column with both key flags false; the details are just "[Name] (Typ)".
        /// </summary>
        public override bool CheckColumn(IDbAccessHelpers Db, string TableName, string ColumnName, string Typ)
        {
            if (!base.CheckColumn(Db, TableName, ColumnName, Typ))
            {
                DataBaseUtils.CreateColumn(Db, TableName, ColumnName, Typ, false, false);

                OnDbChangeExecuted(new DbChangeExecutedEventArgs(
                    Db,
                    DbChangeActionType.CreateColumn,
                    TableName,
                    $"[{ColumnName}] ({Typ})"
                    ));
            }
            return true;
        }
        /// <summary>
        /// For isNullable false and default x on a TEXT column Bem, the details read "[Bem] (TEXT):
        /// DEFAULT:x".
        /// </summary>
        public override bool CheckColumn(IDbAccessHelpers Db, string TableName, string ColumnName, string Typ, string DefaultValue, bool isNullable)
        {
            if (!base.CheckColumn(Db, TableName, ColumnName, Typ, DefaultValue, isNullable))
            {
                DataBaseUtils.CreateColumn(Db, TableName, ColumnName, Typ, DefaultValue, isNullable);

                OnDbChangeExecuted(new DbChangeExecutedEventArgs(
                    Db,
                    DbChangeActionType.CreateColumn,
                    TableName,
                    $"[{ColumnName}] ({Typ}):{(isNullable ? " NULLABLE" : "")} DEFAULT:{DefaultValue}"
                    ));
            }
            return true;
        }

        /// <summary>
        /// The base looks the index up by IndexName alone, so an existing index with other fields
        /// or uniqueness is kept. Example details: "KdNr,Datum [IX_Kd] UNIQUE".
        /// </summary>
        public override bool CheckIndex(IDbAccessHelpers Db, string TableName, string FieldNames, string IndexName, bool IsUnique)
        {
            if (!base.CheckIndex(Db, TableName, FieldNames, IndexName, IsUnique))
            {
                DataBaseUtils.CreateIndex(Db, TableName, FieldNames, IndexName, IsUnique);
                OnDbChangeExecuted(new DbChangeExecutedEventArgs(
                    Db,
                    DbChangeActionType.CreateIndex,
                    TableName,
                    FieldNames + " [" + IndexName + "]" + (IsUnique ? " UNIQUE" : "")
                    ));
            }
            return true;
        }
        /// <summary>
        /// There are three outcomes: a missing key is created (one event); an existing key with
        /// bNotEqual set is dropped by FK_NAME and recreated (two events); an equal key is left
        /// alone. Every event uses the CreateForeignKey type. In the drop-and-recreate case, only
        /// the first event's details start with [FK_NAME].
        /// </summary>
        public override bool CheckForeignKey(IDbAccessHelpers Db, string MasterTableName, string MasterColumnName, string DetailTableName, string DetailColumnName, bool bDeleteCascade, bool bUpdateCascade, out bool bNotEqual, out string FK_NAME)
        {
            // Beziehung nicht vorhanden-> neu anlegen
            if (!base.CheckForeignKey(Db, MasterTableName, MasterColumnName, DetailTableName, DetailColumnName, bDeleteCascade, bUpdateCascade, out bNotEqual, out FK_NAME))
            {
                DataBaseUtils.CreateForeignKey(Db, MasterTableName, MasterColumnName, DetailTableName, DetailColumnName, bDeleteCascade, bUpdateCascade);
                OnDbChangeExecuted(new DbChangeExecutedEventArgs(
                    Db,
                    DbChangeActionType.CreateForeignKey,
                    DetailTableName,
                    $"[{MasterTableName}].[{MasterColumnName}] [{DetailTableName}].[{DetailColumnName}]: DELCASCADE:{bDeleteCascade} UPDCASCADE:{bUpdateCascade}"
                    ));
            }
            // Eigenschaften abweichend(Löschen, Updaten)
            else if (bNotEqual)
            {
                // The old constraint is removed first so the recreated one can take the requested
                // cascade options.
                DataBaseUtils.DeleteForeignKey(Db, MasterTableName, DetailTableName, FK_NAME);
                OnDbChangeExecuted(new DbChangeExecutedEventArgs(
                    Db,
                    DbChangeActionType.CreateForeignKey,
                    DetailTableName,
                    $"[{FK_NAME}]: [{MasterTableName}].[{MasterColumnName}] [{DetailTableName}].[{DetailColumnName}]: DELCASCADE:{bDeleteCascade} UPDCASCADE:{bUpdateCascade}"
                    ));
                DataBaseUtils.CreateForeignKey(Db, MasterTableName, MasterColumnName, DetailTableName, DetailColumnName, bDeleteCascade, bUpdateCascade);
                OnDbChangeExecuted(new DbChangeExecutedEventArgs(
                    Db,
                    DbChangeActionType.CreateForeignKey,
                    DetailTableName,
                    $"[{MasterTableName}].[{MasterColumnName}] [{DetailTableName}].[{DetailColumnName}]: DELCASCADE:{bDeleteCascade} UPDCASCADE:{bUpdateCascade}"
                    ));
            }
            return true;
        }


        /// <summary>
        /// Chooses the variant from the global DbServerSelectionInfo.UseAccessDb setting.
        /// </summary>
        internal static IDataBaseUtil Create()
        {
            return Create(DbServerSelectionInfo.UseAccessDb);
        }
        /// <summary>
        /// True returns this Access variant and false the TSQLDbStrutureUpdateUtil; both are handed
        /// out as IDataBaseUtil.
        /// </summary>
        internal static IDataBaseUtil Create(bool UseAccessDb)
        {
            if (UseAccessDb) return new DbStructureUpdateUtil();
            else return new TSQLDbStrutureUpdateUtil();
        }
    }
}
