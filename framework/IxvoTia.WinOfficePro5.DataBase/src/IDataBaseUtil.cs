/*
 * Declares the schema operations a structure check drives through one object: bool-returning
 * checks, deletes and an alter for tables, views, columns, indexes and foreign keys, each given
 * the database access to act on. DataBaseWinOffice5.CheckStructure uses Context to label its
 * progress messages, and it calls Go after its table and column checks and again after each
 * deferred per-table action.
 */
using System;
using IxvoTia.OfficeKit.Data;

namespace IxvoTia.WinOfficePro5.DataBase
{
    /// <summary>
    /// Prüft (und je nach Umsetzung ändert) die Struktur einer Datenbank: Tabellen, Spalten,
    /// Sichten, Indizes und Fremdschlüssel. Jede ausgeführte Änderung wird über DbChangeExecuted
    /// gemeldet.
    /// </summary>
    internal interface IDataBaseUtil
    {
        string Context { get; }
        void Init();
        void Exit();
        void Go();

        bool CheckTable(IDbAccessHelpers Db, string TableName);
        bool DeleteTable(IDbAccessHelpers Db, string TableName);
        bool CheckView(IDbAccessHelpers Db, string ViewName);
        /// <summary>
        /// Takes the view's SELECT text. The structure check uses this overload for
        /// A_Umsaetze_DatumBuchung.
        /// </summary>
        bool CheckView(IDbAccessHelpers Db, string ViewName, string SQL);
        bool DeleteView(IDbAccessHelpers Db, string ViewName);
        bool CheckColumn(IDbAccessHelpers Db, string TableName, string ColumnName, string Typ, bool IsPrimaryKey, bool IsAutoIncrement, string DefaultValue);
        bool CheckColumn(IDbAccessHelpers Db, string TableName, string ColumnName, string Typ, bool IsPrimaryKey, bool IsAutoIncrement);
        bool CheckColumn(IDbAccessHelpers Db, string TableName, string ColumnName, string Typ);
        /// <summary>
        /// isNullable defaults to true. The structure check passes null as DefaultValue with true
        /// for UseZUGFeRDKorrekturRechnung and the TJobDescription data columns.
        /// </summary>
        bool CheckColumn(IDbAccessHelpers Db, string TableName, string ColumnName, string Typ, string DefaultValue, bool isNullable = true);
        bool AlterColumn(IDbAccessHelpers Db, string TableName, string ColumnName, string Typ);
        bool DeleteColumn(IDbAccessHelpers Db, string TableName, string ColumnName);
        bool CheckIndex(IDbAccessHelpers Db, string TableName, string FieldNames, string IndexName, bool IsUnique);
        bool CheckForeignKey(IDbAccessHelpers Db, string MasterTableName, string MasterColumnName, string DetailTableName, string DetailColumnName, bool bDeleteCascade, bool bUpdateCascade = false);
        /// <summary>
        /// Also reports bNotEqual and FK_NAME through out parameters. The structure check only uses
        /// the shorter form, where bUpdateCascade defaults to false.
        /// </summary>
        bool CheckForeignKey(IDbAccessHelpers Db, string MasterTableName, string MasterColumnName, string DetailTableName, string DetailColumnName, bool bDeleteCascade, bool bUpdateCascade, out bool bNotEqual, out string FK_NAME);

        event EventHandler<DbChangeExecutedEventArgs> DbChangeExecuted;
    }

    /// <summary>
    /// Art einer von IDataBaseUtil ausgeführten Strukturänderung.
    /// </summary>
    internal enum DbChangeActionType
    {
        TableAction,
        CreateTable,
        DeleteTable,
        CreateView,
        DeleteView,
        CreateColumn,
        DeleteColumn,
        CreateIndex,
        CreateForeignKey,
    }
}
