using System;

namespace IxvoTia.OfficeKit.Data
{
    /// <summary>
    /// Die Datenbank-Arten, mit denen das Framework arbeitet. Der Name eines Werts steht auch im
    /// Verbindungsschlüssel ("#SqlServer#Data Source=..."), siehe <see cref="DataBaseTypeProperties"/>.
    /// </summary>
    [Serializable]
    public enum DataBaseTypes
    {
        /// <summary>Noch nicht bekannt: die Art wird aus der Verbindungszeichenfolge ermittelt.</summary>
        Unknown = 0,
        /// <summary>Microsoft Access (Jet/ACE über OleDb).</summary>
        MSAccess,
        /// <summary>Microsoft SQL Server (auch Express und LocalDB).</summary>
        SqlServer,
        MYSQL,
        PostgreSQL,
        Oracle,
    }

    /// <summary>
    /// Eigenschaften der <see cref="DataBaseTypes"/>: ADO.NET-Provider und Verbindungsschlüssel.
    /// </summary>
    public static class DataBaseTypeProperties
    {
        /// <summary>
        /// Der invariante Name des ADO.NET-Providers, unter dem
        /// <see cref="System.Data.Common.DbProviderFactories.GetFactory(string)"/> die Fabrik liefert.
        /// </summary>
        public static string GetDbProvider(DataBaseTypes DbType)
        {
            // Die Anwendungskonfiguration kann einen anderen Provider nennen
            // (appSettings "DbProvider.SqlServer" usw.): Mono hält die Namen seiner eingebauten
            // Provider (System.Data.SqlClient, System.Data.OleDb) fest, dort läßt sich kein
            // anderer Provider unter diesen Namen eintragen.
            string configured = System.Configuration.ConfigurationManager.AppSettings["DbProvider." + DbType];
            if (!string.IsNullOrEmpty(configured))
                return configured;
            switch (DbType)
            {
                case DataBaseTypes.MSAccess: return "System.Data.OleDb";
                case DataBaseTypes.SqlServer: return "System.Data.SqlClient";
                case DataBaseTypes.MYSQL: return "MySql.Data.MySqlClient";
                case DataBaseTypes.PostgreSQL: return "Npgsql";
                case DataBaseTypes.Oracle: return "System.Data.OracleClient";
                default: throw new NotSupportedException("Kein Datenbank-Provider für " + DbType);
            }
        }

        /// <summary>
        /// Trennt einen Verbindungsschlüssel der Form "#DbType#Verbindungszeichenfolge" auf. Ohne
        /// Vorsatz wird die Art aus der Verbindungszeichenfolge geschätzt: "Provider=..." ist OleDb
        /// (Access), alles andere SQL Server. Eine leere Zeichenfolge bleibt <see cref="DataBaseTypes.Unknown"/>.
        /// </summary>
        public static DataBaseTypes SplitConnectionKey(string ConnectionKey, out string ConnectionString)
        {
            ConnectionString = ConnectionKey;
            if (string.IsNullOrEmpty(ConnectionKey))
                return DataBaseTypes.Unknown;
            if (ConnectionKey[0] == '#')
            {
                int end = ConnectionKey.IndexOf('#', 1);
                if (end > 0)
                {
                    ConnectionString = ConnectionKey.Substring(end + 1);
                    DataBaseTypes result;
                    if (Enum.TryParse(ConnectionKey.Substring(1, end - 1), true, out result) && result != DataBaseTypes.Unknown)
                        return result;
                    return SplitConnectionKey(ConnectionString, out ConnectionString);
                }
            }
            if (ConnectionKey.IndexOf("Provider=", StringComparison.OrdinalIgnoreCase) >= 0)
                return DataBaseTypes.MSAccess;
            return DataBaseTypes.SqlServer;
        }
    }
}
