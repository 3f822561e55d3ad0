using System.Data;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Data.Conditions.Sorting;
using SimmoTech.Utils.Data;
using DbCallbackMessage = IxvoTia.OfficeKit.Plugin.DbManager.DbCallbackMessage;

namespace IxvoTia.OfficeKit.Plugin.PluginInterfaces
{
    /// <summary>
    /// Der Datenbank-Manager: lädt DataSets nach ihrer Struktur-Beschreibung (URI), schreibt
    /// Änderungen zurück und liefert Nachschlage-Werte. Meldungen des Datenzugriffs gehen an die
    /// übergebenen <see cref="DbCallbackMessage"/>.
    /// </summary>
    public interface IDataBaseManager
    {
        FastSerializableDataSet GetDataSet(string URI, DbCallbackMessage[] CallbackHandler);
        FastSerializableDataSet GetDataSet(string URI, SqlConditionObject Condition, DbCallbackMessage[] CallbackHandler);
        FastSerializableDataSet GetDataSet(string URI, SORT Sorting, DbCallbackMessage[] CallbackHandler);
        FastSerializableDataSet GetDataSet(string URI, SqlConditionObject Condition, SORT Sorting, DbCallbackMessage[] CallbackHandler);

        /// <summary>Schreibt ein in einer Datei serialisiertes DataSet zurück.</summary>
        bool UpdateDataSet(string FilePath, DbCallbackMessage[] CallbackHandler);
        bool UpdateDataSet(FastSerializableDataSet theDataSet, DbCallbackMessage[] CallbackHandler);

        int ExecuteQuery(string sqlCmd, string message, DbCallbackMessage[] CallbackHandler, params object[] Parameters);
        DataTable LookUp(string DataField, string DataSource, string WhereClause, string OrderByClause, DbCallbackMessage[] CallbackHandler, params object[] Parameters);
        string[] LookUpString(string DataField, string DataSource, string WhereClause, string OrderByClause, DbCallbackMessage[] CallbackHandler, params object[] Parameters);
        object[] LookUpValue(string DataField, string DataSource, string WhereClause, DbCallbackMessage[] CallbackHandler, params object[] Parameters);

        /// <summary>Prüft und aktualisiert die Struktur der Datenbank.</summary>
        int UpdateDataBase(DbCallbackMessage[] CallbackHandler);

        /// <summary>Gibt die Zeilen des DataSets an alle RefreshServices weiter.</summary>
        void PerformRefreshFrom(FastSerializableDataSet DataSetForRefresh);
    }
}
