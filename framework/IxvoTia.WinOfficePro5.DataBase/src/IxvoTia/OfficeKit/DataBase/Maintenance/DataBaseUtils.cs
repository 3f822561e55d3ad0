/*
 * Reads and changes a database schema through IDbAccessHelpers and sets up two bookkeeping tables.
 * The Exist methods scan the schema tables returned by GetTables, GetColumns, GetIndexes,
 * GetForeignKeys, GetViews and GetProcedures. The Create, Alter and Delete methods build SQL text
 * by string formatting and pass it to ExecuteQueryExt. The Check methods combine the two, so an
 * object is created only when the lookup finds nothing. TUniqueDbId holds random database ids, and
 * TMandantInfo holds a name and timestamp next to such an id; the insert methods share their
 * column-name constants with the Check methods that create those tables.
 */
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Security;
using IxvoTia.WinOfficePro5.DataBase;
using System;
using System.Data;

namespace IxvoTia.OfficeKit.DataBase.Maintenance
{
    public static class DataBaseUtils
    {
        #region Schlüsselnamen in Datenstrukturen

        internal const string ctMoney = "money";

        #region TUniqueDbId
        private const string TUniqueDbId = "TUniqueDbId";
        private const string cUniqueDbIdID = "UniqueDbIdID";
        internal const string cUniqueDBID = "UniqueDbId";
        internal const string cLicenseGUID = "UniqueLicenseId";

        /// <summary>
        /// Column type for the id that TryCreateAndInsertUniqueDbID generates as 20 random bytes,
        /// so the id fits with room to spare.
        /// </summary>
        internal const string cValTypUniqueDBID = "varbinary(50)";
        internal const string cValTypMandantName = "nvarchar(255)";
        #endregion

        #region TMandantInfo
        private const string TMandantInfo = "TMandantInfo";
        private const string cMandantInfoID = "MandantInfoID";
        private const string cZeitStempel = "ZeitStempel";
        private const string cMandantName = "MandantName";
        #endregion

        #endregion

        #region Überprüfung der Datenstruktur

        /// <summary>
        /// Prüfung, ob existierende Tabelle
        /// </summary>
        public static bool ExistTable(IDbAccessHelpers Db, string TableName)
        {
            // The table name comparison is case-sensitive, unlike ExistColumn, which ignores case.
            foreach (DataRow Row in Db.GetTables().Rows)
                if (string.Compare(Row["TABLE_NAME"].ToString(), TableName) == 0) return true;
            return false;
        }

        /// <summary>
        /// Prüfung, ob existierende Spalte
        /// </summary>
        public static bool ExistColumn(IDbAccessHelpers Db, string TableName, string ColumnName)
        {
            // The true argument makes this compare ignore case, so "Name" matches a column "NAME".
            foreach (DataRow Row in Db.GetColumns(TableName).Rows)
                if (string.Compare(Row["COLUMN_NAME"].ToString(), ColumnName, true) == 0) return true;
            return false;
        }

        /// <summary>
        /// Prüfung, ob existierender Index
        /// </summary>
        public static bool ExistIndex(IDbAccessHelpers Db, string TableName, string IndexName, string ColumnName)
        {
            // The index name and column name must match on the same schema row.
            foreach (DataRow Row in Db.GetIndexes(TableName).Rows)
                if (string.Compare(Row["INDEX_NAME"].ToString(), IndexName) == 0 && string.Compare(Row["Column_NAME"].ToString(), ColumnName) == 0) return true;
            return false;
        }

        /// <summary>
        /// Prüfung, ob existierender Index
        /// </summary>
        public static bool ExistIndex(IDbAccessHelpers Db, string TableName, string IndexName)
        {
            foreach (DataRow Row in Db.GetIndexes(TableName).Rows)
                if (string.Compare(Row["INDEX_NAME"].ToString(), IndexName) == 0) return true;
            return false;
        }
        /// <summary>
        /// Prüfung, ob existierender Fremdschlüssel
        /// </summary>
        public static bool ExistForeignKey(IDbAccessHelpers Db, string MasterTableName, string MasterColumnName, string DetailTableName, string DetailColumnName, bool bDeleteCascade, bool bUpdateCascade, out bool bNotEqual, out string FK_NAME)
        {
            FK_NAME = string.Empty;
            DataTable FKTable = Db.GetForeignKeys(MasterTableName);
            // The column that holds the constraint name differs by provider: MS Access schema rows
            // use FK_NAME, other databases use FK_CONSTRAINT_NAME.
            string fkName = (Db.GetDbType() == DataBaseTypes.MSAccess) ? "FK_NAME" : "FK_CONSTRAINT_NAME";
            // The same cascade comparison is made in both branches below. Asking for cascade while
            // the row's rule is not "CASCADE", or the reverse, sets bNotEqual. For example,
            // bDeleteCascade true with DELETE_RULE "NO ACTION" gives true with bNotEqual true.
            bNotEqual = false;

            #region Wurde der Fremdschlüssel explizit vorgegeben?
            if (FK_NAME.Length > 0)
            {
                #region Wenn der FK schon vorhanden ist, dann muss der gesuchte und exisitierende FK exakt übereinstimmen
                foreach (DataRow FKRow in FKTable.Rows)
                    if (string.Compare(FKRow[fkName].ToString(), FK_NAME) == 0)
                    {
                        if (bDeleteCascade)
                        {
                            if (FKRow["DELETE_RULE"].ToString() != "CASCADE") bNotEqual = true;
                        }
                        else if (FKRow["DELETE_RULE"].ToString() == "CASCADE") bNotEqual = true;

                        if (bUpdateCascade)
                        {
                            if (FKRow["UPDATE_RULE"].ToString() != "CASCADE") bNotEqual = true;
                        }
                        else if (FKRow["UPDATE_RULE"].ToString() == "CASCADE") bNotEqual = true;
                        return true;
                    }
                #endregion
            }
            else // nein, dann suchen wir exakt wie vorgegeben
            {
                // The key is found only when master table, master column, detail table and detail
                // column all match exactly on one row. Its real constraint name is then returned
                // through FK_NAME so that DeleteForeignKey can drop it by name.
                foreach (DataRow FKRow in FKTable.Rows)
                {
                    if (string.Compare(FKRow["PK_TABLE_NAME"].ToString(), MasterTableName) == 0 &&
                        string.Compare(FKRow["PK_COLUMN_NAME"].ToString(), MasterColumnName) == 0 &&
                        string.Compare(FKRow["FK_TABLE_NAME"].ToString(), DetailTableName) == 0 &&
                        string.Compare(FKRow["FK_COLUMN_NAME"].ToString(), DetailColumnName) == 0)
                    {
                        if (bDeleteCascade)
                        {
                            if (FKRow["DELETE_RULE"].ToString() != "CASCADE") bNotEqual = true;
                        }
                        else if (FKRow["DELETE_RULE"].ToString() == "CASCADE") bNotEqual = true;

                        if (bUpdateCascade)
                        {
                            if (FKRow["UPDATE_RULE"].ToString() != "CASCADE") bNotEqual = true;
                        }
                        else if (FKRow["UPDATE_RULE"].ToString() == "CASCADE") bNotEqual = true;
                        FK_NAME = FKRow[fkName].ToString();
                        return true;
                    }
                }
            }
            #endregion
            // When no key is found, the result is false and bNotEqual is also true, so callers
            // that only test bNotEqual treat a missing key like a mismatch.
            bNotEqual = true;
            return false;
        }

        /// <summary>
        /// Prüfung, ob existierender Fremdschlüssel
        /// </summary>
        public static bool ExistForeignKey(IDbAccessHelpers Db, string MasterTableName, string DetailTableName)
        {
            DataTable FKTable = Db.GetForeignKeys(MasterTableName);


            // Providers name the detail table column differently, so the lookup falls back to
            // TABLE_NAME when FK_TABLE_NAME is absent. If neither exists, MasterCol stays null.
            DataColumn MasterCol = FKTable.Columns["FK_TABLE_NAME"];
            if (MasterCol == null) MasterCol = FKTable.Columns["TABLE_NAME"];




            foreach (DataRow FKRow in FKTable.Rows)
                if (string.Compare(FKRow[MasterCol].ToString(), DetailTableName) == 0) return true;
            return false;
        }

        /// <summary>
        /// Prüfung, ob Tabelle, View oder gespeicherter View vorhanden
        /// </summary>
        public static bool ExistDBObject(DbAccessHelpers Db, string Value)
        {
            // Tables are searched first, then stored procedures. Views count only if GetTables
            // lists them.
            foreach (DataRow Row in Db.GetTables().Rows)
                if (string.Compare(Row["TABLE_NAME"].ToString(), Value) == 0) return true;
            foreach (DataRow Row in Db.GetProcedures().Rows)
                if (string.Compare(Row["PROCEDURE_NAME"].ToString(), Value) == 0) return true;
            return false;
        }

        /// <summary>
        /// Prüfung, ob existierende View
        /// </summary>
        public static bool ExistView(IDbAccessHelpers Db, string ViewName)
        {
            foreach (DataRow Row in Db.GetViews().Rows)
                if (string.Compare(Row["TABLE_NAME"].ToString(), ViewName) == 0) return true;
            return false;
        }

        #endregion

        #region Internas

        #region Structure Testing

        #region Anlegen

        /// <summary>
        /// Creates a table without columns. Callers add columns afterwards with CreateColumn, which
        /// is the order CheckTable and CheckColumn follow. The name is inserted without brackets.
        /// </summary>
        public static void CreateTable(IDbAccessHelpers Db, string TableName)
        {
            #region SQL-String zusammensetzen
            string SqlString = "CREATE TABLE " + TableName + ";";
            #endregion
            #region Execute Query
            Db.ExecuteQueryExt(SqlString);
            #endregion
        }


        /// <summary>
        /// Neue View erzeugen
        /// </summary>
        public static void CreateView(IDbAccessHelpers Db, string ViewName, string SqlSelect)
        {
            #region SQL-String zusammensetzen

            // SqlSelect is inserted verbatim after AS, so it must be a complete SELECT statement
            // without its own trailing semicolon.
            string SqlString = string.Format("CREATE VIEW {0} AS {1};",
                ViewName, SqlSelect);
            #endregion
            #region Execute Query
            Db.ExecuteQueryExt(SqlString);
            #endregion
        }


        /// <summary>
        /// Neue Spalte erzeugen
        /// </summary>
        public static void CreateColumn(IDbAccessHelpers Db, string TableName, string ColumnName, string Typ, bool IsPrimaryKey, bool IsAutoIncrement, string DefaultValue, bool isNullable = true)
        {
            #region SQL-String zusammensetzen
            string SqlString = string.Empty;
            string Default = string.Empty;
            string AutoIncrement = string.Empty;
            string Nullable = string.Empty;
            string PrimaryKey = string.Empty;

            // DefaultValue must not be null here. The overloads below turn null into an empty
            // string before calling this one.
            if (DefaultValue.Length != 0) Default = " DEFAULT " + DefaultValue;
            if (IsAutoIncrement) AutoIncrement = " IDENTITY (1,1) ";
            // Only the word NOT is stored here; the NULL keyword itself is written by the format
            // string, giving "NOT NULL" or plain "NULL".
            Nullable = isNullable ? string.Empty : "NOT";
            if (IsPrimaryKey)
            {
                // wegen des Namens: war notwendig, da sonst MS SQL-Server den Namen automatisch vergibt !
                // Prefix PK_ ist notwendig, da gleichzeitig automatisch Index erzeugt wird, der ansonsten
                // denselben Namen bekommen würde wie FK_, was zu Konflikten führt.
                PrimaryKey = " CONSTRAINT [PK_" + TableName + "] PRIMARY KEY";
            }

            // Placeholder {6} comes before {5}, so nullability precedes the primary key clause.
            // For example, T, Id, int, primary key, auto increment, not nullable yields "ALTER
            // TABLE [T] ADD COLUMN [Id] int  IDENTITY (1,1) NOT NULL CONSTRAINT [PK_T] PRIMARY
            // KEY;". Empty parts leave extra spaces.
            SqlString = string.Format("ALTER TABLE [{0}] ADD COLUMN [{1}] {2} {3} {4} {6} NULL {5};",
                TableName, ColumnName, Typ, Default, AutoIncrement, PrimaryKey, Nullable);
            #endregion

            #region Execute Query
            Db.ExecuteQueryExt(SqlString);
            #endregion
        }

        public static void CreateColumn(IDbAccessHelpers Db, string TableName, string ColumnName,
            string Typ, string DefaultValue)
        {
            CreateColumn(Db, TableName, ColumnName, Typ,
                false, false, string.IsNullOrEmpty(DefaultValue) ? string.Empty : DefaultValue);
        }

        internal static void CreateColumn(IDbAccessHelpers Db, string TableName, string ColumnName,
            string Typ, string DefaultValue, bool isNullable)
        {
            CreateColumn(Db, TableName, ColumnName, Typ, false, false,
                string.IsNullOrEmpty(DefaultValue) ? string.Empty : DefaultValue, isNullable);
        }

        public static void CreateColumn(IDbAccessHelpers Db, string TableName, string ColumnName, string Typ, bool IsPrimaryKey, bool IsAutoIncrement)
        {
            // Passes no default, so isNullable keeps its default of true and the column allows
            // NULL.
            CreateColumn(Db, TableName, ColumnName, Typ, IsPrimaryKey, IsAutoIncrement, string.Empty);
        }

        /// <summary>
        /// Alter Column
        /// </summary>
        public static bool AlterColumn(IDbAccessHelpers Db, string TableName, string ColumnName, string Typ)
        {
            #region SQL-String zusammensetzen
            string SqlString = string.Empty;

            SqlString = string.Format("ALTER TABLE [{0}] ALTER COLUMN [{1}] {2};",
                TableName, ColumnName, Typ);
            #endregion
            #region Execute Query
            // Returns true only when ExecuteQueryExt reports a positive count. The statement may
            // have run even when this returns false.
            return Db.ExecuteQueryExt(SqlString) > 0;
            #endregion
        }

        /// <summary>
        /// Neuen Index erzeugen
        /// </summary>
        public static void CreateIndex(IDbAccessHelpers Db, string TableName, string FieldNames, string IndexName, bool IsUnique)
        {
            #region SQL-String zusammensetzen
            string SqlString = string.Empty;
            string strUnique = string.Empty;

            if (IsUnique) strUnique = "UNIQUE";
            // FieldNames is inserted unbracketed, so it can be a comma-separated list such as "A,
            // B". A non-unique index produces "CREATE  INDEX" with a harmless double space.
            SqlString = string.Format("CREATE {0} INDEX [{1}] ON [{2}] ({3});",
                strUnique, IndexName, TableName, FieldNames);
            #endregion

            #region Execute Query
            Db.ExecuteQueryExt(SqlString);
            #endregion
        }

        /// <summary>
        /// Löschen eines Fremdschlüssels
        /// </summary>
        public static void DeleteForeignKey(IDbAccessHelpers Db, string MasterTableName, string DetailTableName, string FK_NAME)
        {
            // Without a name, the constraint name is built as FK_<master>_<detail>, the same
            // pattern CreateForeignKey uses. For master "M" and detail "D" this drops [FK_M_D]
            // from table [D].
            string SqlString = string.Empty;
            // wenn kein Name, dann nach konventioniertem Namen vorgehen
            if (FK_NAME.Length == 0)
                SqlString = string.Format("ALTER TABLE [{0}] DROP CONSTRAINT [FK_{1}_{0}];",
                    DetailTableName, MasterTableName);
            else
                SqlString = string.Format("ALTER TABLE [{0}] DROP CONSTRAINT [{1}];",
                    DetailTableName, FK_NAME);
            Db.ExecuteQueryExt(SqlString);
        }

        /// <summary>
        /// Erzeugen eines Fremdschlüssels
        /// </summary>
        public static void CreateForeignKey(IDbAccessHelpers Db, string MasterTableName, string MasterColumnName, string DetailTableName,
            string DetailColumnName, bool bDeleteCascade, bool bUpdateCascade)
        {
            string SqlString;
            string OnDelete = string.Empty;
            string OnUpdate = string.Empty;
            // The NO ACTION clauses are written out explicitly, so both rules always appear in the
            // statement.
            if (bDeleteCascade) OnDelete = "ON DELETE CASCADE";
            else OnDelete = "ON DELETE NO ACTION";
            if (bUpdateCascade) OnUpdate = "ON UPDATE CASCADE";
            else OnUpdate = "ON UPDATE NO ACTION";


            // {1} is passed but not used. The constraint is named FK_{3}_{0}, that is
            // FK_<master>_<detail>, which the unnamed branch of DeleteForeignKey relies on.
            SqlString = string.Format("ALTER TABLE [{0}] ADD CONSTRAINT [FK_{3}_{0}] FOREIGN KEY ([{2}]) REFERENCES [{3}] ([{4}]) {5} {6};",
                DetailTableName, DetailTableName, DetailColumnName, MasterTableName, MasterColumnName, OnDelete, OnUpdate);
            Db.ExecuteQueryExt(SqlString);
        }

        #endregion

        #region Löschen

        /// <summary>
        /// Spalte löschen
        /// </summary>
        public static bool DeleteColumn(IDbAccessHelpers Db, string TableName, string ColumnName)
        {
            string SqlString = string.Empty;
            // A missing column is skipped silently, and the method returns true whether or not a
            // column was dropped.
            if (ExistColumn(Db, TableName, ColumnName))
            {
                SqlString = string.Format("ALTER TABLE [{0}] DROP COLUMN [{1}];",
                    TableName, ColumnName);
                Db.ExecuteQueryExt(SqlString);
            }
            return true;
        }

        /// <summary>
        /// Tabelle löschen
        /// </summary>
        public static void DeleteTable(IDbAccessHelpers Db, string TableName)
        {
            #region SQL-String zusammensetzen
            string SqlString = "DROP TABLE " + TableName + ";";
            #endregion

            #region Execute Query
            Db.ExecuteQueryExt(SqlString);
            #endregion
        }

        /// <summary>
        /// Löschen einer View
        /// </summary>
        public static void DeleteView(IDbAccessHelpers Db, string ViewName)
        {
            #region SQL-String zusammensetzen
            string SqlString = "DROP VIEW " + ViewName + ";";
            #endregion
            #region Execute Query
            Db.ExecuteQueryExt(SqlString);
            #endregion
        }

        #endregion

        #region Prüfung der existierenden DB-Struktur:

        /// <summary>
        /// The existence check runs first, so repeated calls do not try to create the table again.
        /// </summary>
        public static void CheckTable(DbAccessHelpers Db, string TableName)
        {
            // Existenz der Tabelle prüfen
            if (!ExistTable(Db, TableName))
                CreateTable(Db, TableName);
        }

        public static void CheckColumn(DbAccessHelpers Db, string TableName, string ColumnName, string Typ, bool IsPrimaryKey, bool IsAutoIncrement, string DefaultValue)
        {
            if (!ExistColumn(Db, TableName, ColumnName))
                CreateColumn(Db, TableName, ColumnName, Typ, IsPrimaryKey, IsAutoIncrement, DefaultValue);
        }

        public static void CheckColumn(DbAccessHelpers Db, string TableName, string ColumnName,
            string Typ, bool IsPrimaryKey, bool IsAutoIncrement)
        {
            if (!ExistColumn(Db, TableName, ColumnName))
                CreateColumn(Db, TableName, ColumnName, Typ, IsPrimaryKey, IsAutoIncrement);
        }

        public static void CheckColumn(DbAccessHelpers Db, string TableName, string ColumnName,
            string Typ)
        {
            if (!ExistColumn(Db, TableName, ColumnName))
                CreateColumn(Db, TableName, ColumnName, Typ, false, false);
        }

        public static void CheckIndex(DbAccessHelpers Db, string TableName, string FieldNames, string IndexName, bool IsUnique)
        {
            if (!ExistIndex(Db, TableName, IndexName))
                CreateIndex(Db, TableName, FieldNames, IndexName, IsUnique);
        }

        /// <summary>
        /// When the key exists but its cascade rules differ, nothing is changed here. The
        /// difference is reported only through bNotEqual and FK_NAME, which can be passed to
        /// DeleteForeignKey before calling this again.
        /// </summary>
        public static void CheckForeignKey(DbAccessHelpers Db, string MasterTableName, string MasterColumnName, string DetailTableName,
        string DetailColumnName, bool bDeleteCascade, bool bUpdateCascade, out bool bNotEqual, out string FK_NAME)
        {
            // Existenz des Fremdschlüssels prüfen
            if (!ExistForeignKey(Db, MasterTableName, MasterColumnName, DetailTableName, DetailColumnName, bDeleteCascade, bUpdateCascade, out bNotEqual, out FK_NAME))
                CreateForeignKey(Db, MasterTableName, MasterColumnName, DetailTableName, DetailColumnName, bDeleteCascade, bUpdateCascade);
        }

        #endregion


        /// <summary>
        /// Rows, constraints and the primary key are removed before the columns. DataTable refuses
        /// to remove a column that still belongs to a constraint or key, so changing this order
        /// would throw.
        /// </summary>
        internal static void ClearDataAndStructure(this DataTable Table)
        {

            Table.Clear();
            Table.Constraints.Clear();
            Table.PrimaryKey = null;
            Table.Columns.Clear();
        }


        #endregion

        #endregion

        #region Tabellendatendaten
        
        #region TUniqueDbId

        /// <summary>
        /// Creates the table and then its two columns: an identity primary key that orders the
        /// rows, and the varbinary id column.
        /// </summary>
        internal static void CheckTableTUniqueDbID(IDataBaseUtil DbUtil, IDbAccessHelpers Db)
        {
            DbUtil.CheckTable(Db, TUniqueDbId);
            DbUtil.CheckColumn(Db, TUniqueDbId, cUniqueDbIdID, "int", true, true);
            DbUtil.CheckColumn(Db, TUniqueDbId, cUniqueDBID, cValTypUniqueDBID);

            DbUtil.Go();
        }

        internal static bool TryCreateAndInsertUniqueDbID(IDbAccessHelpers Db, out byte[] UniqueDbId, bool forceNew = false)
        {
            UniqueDbId = null;
            bool success = false;
            // A new id is created only when forceNew is set or TestExistance finds no existing
            // row. Otherwise the method returns false and UniqueDbId stays null.
            if(forceNew || !Db.TestExistance(TUniqueDbId, new string[0], new object[0]))
            {
                // 20 random bytes, well inside the varbinary(50) column.
                UniqueDbId = CryptingHelpers.CreateRandomArray(20);
                success = Db.InsertData(TUniqueDbId, new string[] { cUniqueDBID },
                    new object[] { UniqueDbId }) > 0;
                // A failed insert returns null, so callers never get an id that was not stored.
                if (!success)
                    UniqueDbId = null;
            }
            return success;
        }

        public static byte[] QueryUniqueDbID(IDbAccessHelpers Db)
        {
            // The highest UniqueDbIdID wins, so after a forceNew insert the newest id is returned.
            // Any scalar that is not a byte array, such as DBNull, gives null.
            return Db.ExecuteScalarExt("SELECT TOP(1)UniqueDbId FROM TUniqueDbId ORDER BY UniqueDbIdID DESC") as byte[];
        }

        /// <summary>
        /// Prüft, ob die Datenbank die angegebene UniqueDbId enthält.
        /// </summary>
        public static bool IsBasedOnDbWithUniqueID(IDbAccessHelpers Db, byte[] UniqueID)
        {
            // The id is passed as a positional parameter for the ? placeholder rather than written
            // into the SQL text.
            object obj = Db.ExecuteScalarExt("SELECT COUNT(*) FROM TUniqueDbId WHERE UniqueDbId= ?", new object[] { UniqueID });
            // The DBNull check runs before the conversion, so a DBNull count gives false instead
            // of throwing.
            return (!Convert.IsDBNull(obj)) && Convert.ToInt32(obj) > 0;
        }

        #endregion

        #region TMandantInfo

        internal static bool TryCreateAndInsertMandantName(IDbAccessHelpers Db, string MandantName, out byte[] UniqueDbId, bool forceNew = false)
        {
            UniqueDbId = null;
            // A new unique id must be inserted first. If that fails, or a row already exists and
            // forceNew is false, nothing is written to TMandantInfo.
            if(!TryCreateAndInsertUniqueDbID(Db, out UniqueDbId, forceNew))
                return false;

            bool success = false;
            if (forceNew || !Db.TestExistance(TMandantInfo, new string[0], new object[0]))
            {
                // The new mandant row stores the same id just inserted into TUniqueDbId, which
                // links the two tables by value. The timestamp is DbAccessHelpers.Db_Now_Short.
                success = Db.InsertData(TMandantInfo,
                    new string[] { cUniqueDBID, cMandantName, cZeitStempel },
                    new object[] { UniqueDbId, MandantName, DbAccessHelpers.Db_Now_Short }
                    ) > 0;
                if (!success)
                    UniqueDbId = null;
            }
            return success;
        }

        /// <summary>
        /// Creates the columns that TryCreateAndInsertMandantName writes, with the same
        /// varbinary(50) type as TUniqueDbId so the ids can be compared.
        /// </summary>
        internal static void CheckTableTMandantInfo(IDataBaseUtil DbUtil, IDbAccessHelpers Db)
        {
            DbUtil.CheckTable(Db, TMandantInfo);
            DbUtil.CheckColumn(Db, TMandantInfo, cMandantInfoID, "int", true, true);
            DbUtil.CheckColumn(Db, TMandantInfo, cZeitStempel, "smalldatetime");
            DbUtil.CheckColumn(Db, TMandantInfo, cMandantName, cValTypMandantName);
            DbUtil.CheckColumn(Db, TMandantInfo, cUniqueDBID, cValTypUniqueDBID);
        }


        #endregion

        #endregion
    }
}
