using System;
using System.Data;
using System.Data.Common;
using IxvoTia.OfficeKit.Helpers;
using SimmoTech.Utils.Data;

namespace IxvoTia.OfficeKit.Data
{
    /// <summary>
    /// Zugriff auf eine Datenbank über eine Verbindung (ADO.NET). Abfragen, Füllen und
    /// Zurückschreiben von Tabellen, Transaktionen und Meldungen an angemeldete Empfänger.
    /// Werte in Abfragen werden als Parameter übergeben: der i-te Wert heißt "@param{i}".
    /// </summary>
    public interface IDbAccessHelpers : IDisposable
    {
        /// <summary>Bezeichnung des Zugriffs (für Meldungen und Protokolle).</summary>
        string Name { get; }

        DataBaseTypes GetDbType();

        /// <summary>true, wenn sich die Verbindung öffnen läßt.</summary>
        bool IsAvailable();
        /// <summary>Öffnet die Verbindung; true, wenn dieser Aufruf sie geöffnet hat.</summary>
        bool Open();
        /// <summary>Schließt die Verbindung, wenn CloseConnection true ist und keine Transaktion läuft.</summary>
        void Close(bool CloseConnection);

        void OpenTransaction();
        void CloseTransaction(bool Commit);
        /// <summary>
        /// Meldet einen Teilnehmer an der Transaktion an; die erste Anmeldung beginnt sie.
        /// false, wenn keine Transaktion begonnen werden konnte.
        /// </summary>
        bool OpenRegisterTransaction();
        /// <summary>
        /// Meldet einen Teilnehmer ab; mit dem letzten wird bestätigt, wenn keiner
        /// commit == false gemeldet hat, sonst zurückgenommen.
        /// </summary>
        void CloseUnregisterTransaction(bool commit);
        /// <summary>Ein weiterer Nutzer des Zugriffs: erst sein Dispose gibt die Verbindung frei.</summary>
        void RegisterBackgroundJob();
        /// <summary>
        /// Führt Call aus, sobald keine Transaktion mehr läuft (sofort, wenn keine läuft);
        /// liefert das Ergebnis bei sofortiger Ausführung, sonst null.
        /// </summary>
        object InitializationTransactionCall(Func<IDbAccessHelpers, object> Call);

        int ExecuteQuery(string Query, string Message, params object[] Parameters);
        int ExecuteQueryExt(string Query, params object[] Parameters);
        object ExecuteScalarExt(string Query, params object[] Parameters);
        int FillTable(DataTable Table, string Query, params object[] Parameters);
        int FillTable(DataTable Table, string Query, MissingSchemaAction SchemaAction, params object[] Parameters);
        DataTable DbQueryTable(string Query, params object[] Parameters);
        bool TestExistance(string Table, string[] Fields, params object[] Values);
        int InsertData(string Table, string[] Fields, object[] Values);
        int InsertData(string Table, string[] Fields, object[] Values, bool ReturnIdentity, bool IdentityInsert);
        int UpdateData(string Table, string WhereClause, string[] Fields, object[] Values, DbParameter[] Parameters = null);
        int UpdateDataTable(DataTable Table, string SelectCommand, DbAccessHelpers.KITRowUpdatedEventHandler rowUpdated = null, bool ContinueUpdateOnError = false);
        int CallProcedureNonQuery(string Procedure, params object[] Parameters);
        FastSerializableDataSet GetDataSetFromProcedure(string Procedure, params object[] Parameters);
        DbParameter CreateParameter(object Value, string Name);
        /// <summary>Füllt je Ergebnismenge der Abfrage eine Tabelle, die NextTable liefert (null: Rest überspringen).</summary>
        void FillTableSet(Func<DataTable> NextTable, string Query, params object[] Parameters);
        /// <summary>Schreibt alle Zeilen von Source in die Tabelle (die Spalten heißen gleich).</summary>
        void DoBulkCopy(string Table, DataTable Source, IDbAccessHelpers SourceDb);

        #region Schema (Spaltennamen wie die OLE DB Schema-Rowsets)
        /// <summary>Die Benutzer-Tabellen (TABLE_NAME).</summary>
        DataTable GetTables();
        DataTable GetUserTables();
        DataTable GetViews();
        /// <summary>Die Spalten einer Tabelle (COLUMN_NAME, DATA_TYPE, ...).</summary>
        DataTable GetColumns(string TableName);
        /// <summary>Die Indizes einer Tabelle je Spalte (INDEX_NAME, COLUMN_NAME, PRIMARY_KEY, UNIQUE).</summary>
        DataTable GetIndexes(string TableName);
        /// <summary>
        /// Die Fremdschlüssel, deren Eltern-Tabelle MasterTableName ist (PK_TABLE_NAME, PK_COLUMN_NAME,
        /// FK_TABLE_NAME, FK_COLUMN_NAME, UPDATE_RULE, DELETE_RULE und FK_NAME bei Access bzw.
        /// FK_CONSTRAINT_NAME bei SQL Server).
        /// </summary>
        DataTable GetForeignKeys(string MasterTableName);
        DataTable GetProcedures();
        #endregion

        /// <summary>Paßt die Datenbank (Derivat in TVersion) zur laufenden Software des Derivats?</summary>
        VersionDerivatCompatibility WorksWithCurrentSoftware(string Derivat);

        /// <summary>Der gemeinsame Ordner, den die Datenbank nennt (TSharedFolder); null, wenn keiner eingetragen ist.</summary>
        string GetDbSharedFolder();
        /// <summary>true, wenn der Fehler das ganze Zurückschreiben abbrechen muss (nicht nur die Zeile).</summary>
        bool ExceptionBreakesUpdate(DbException Exception);

        void SendMessage(string Message, string Context, KitMessageType Type = KitMessageType.Error);
        event DbAccessHelpers.DbAccessMessageHandler Message;
        event DbAccessHelpers.DbAccessMessageHandler ErrorMessage;
    }
}
