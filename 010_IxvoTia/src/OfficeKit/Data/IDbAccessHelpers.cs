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
        int UpdateData(string Table, string WhereClause, string[] Fields, object[] Values, DbParameter[] Parameters = null);
        int UpdateDataTable(DataTable Table, string SelectCommand, DbAccessHelpers.KITRowUpdatedEventHandler rowUpdated = null, bool ContinueUpdateOnError = false);
        int CallProcedureNonQuery(string Procedure, params object[] Parameters);
        FastSerializableDataSet GetDataSetFromProcedure(string Procedure, params object[] Parameters);
        DbParameter CreateParameter(object Value, string Name);
        /// <summary>Der gemeinsame Ordner, den die Datenbank nennt (TSharedFolder); null, wenn keiner eingetragen ist.</summary>
        string GetDbSharedFolder();
        /// <summary>true, wenn der Fehler das ganze Zurückschreiben abbrechen muss (nicht nur die Zeile).</summary>
        bool ExceptionBreakesUpdate(DbException Exception);

        void SendMessage(string Message, string Context, KitMessageType Type = KitMessageType.Error);
        event DbAccessHelpers.DbAccessMessageHandler Message;
        event DbAccessHelpers.DbAccessMessageHandler ErrorMessage;
    }
}
