using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using System.Runtime.Remoting.Messaging;
using System.Threading;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.RemoteLoader;

namespace IxvoTia.OfficeKit.Logon
{
    /// <summary>
    /// Zugang zur Anmeldung: der Principal (<see cref="OfficeKitPrincipal"/>) mit Benutzer,
    /// gewählter Datenbank (Mandant), Verbindungen und Lizenz. Er wird einmal beim Anmelden gebaut
    /// (<see cref="_CreatePrincipal"/>) und steht dann jedem Thread zur Verfügung.
    /// Abgeleitete Klassen (PrincipalFactory, DbConnectionFactory) nutzen die geschützten Zugänge.
    /// </summary>
    public abstract partial class PrincipalAccess
    {
        private const string PrincipalSlot = "KIT.Principal";
        private static OfficeKitPrincipal _Principal;

        protected PrincipalAccess()
        {
        }

        #region Principal

        /// <summary>
        /// Baut den Principal der Anmeldung und setzt ihn für diese AppDomain und den laufenden
        /// Thread; über den logischen Aufrufkontext (<see cref="PrincTransport"/>) reist er in
        /// andere AppDomains mit.
        /// </summary>
        protected OfficeKitPrincipal _CreatePrincipal(OfficeKitIdentity Identity, RightFlagDictionary Rights, bool isReadOnly,
            string DBName, string DBName_Display, Guid DBGUID, string Connection, DataBaseTypes DBType,
            string UserConnection, DataBaseTypes UserDBType, MainLicense MainLicense, List<KeyValuePair<string, object>> Infos)
        {
            var principal = new OfficeKitPrincipal(Identity, Rights, isReadOnly, DBName, DBName_Display, DBGUID,
                Connection, DBType, UserConnection, UserDBType, MainLicense, Infos);
            SetPrincipal(principal);
            return principal;
        }

        private static void SetPrincipal(OfficeKitPrincipal principal)
        {
            _Principal = principal;
            Thread.CurrentPrincipal = principal;
            CallContext.SetData(PrincipalSlot, new PrincTransport { princ = principal });
            try
            {
                // Neue Threads der AppDomain erhalten den Principal; das geht nur einmal je
                // AppDomain, bei einer erneuten Anmeldung hilft CheckPrincipal über _Principal.
                AppDomain.CurrentDomain.SetThreadPrincipal(principal);
            }
            catch (System.Security.Policy.PolicyException)
            {
            }
        }

        /// <summary>
        /// Der Principal des laufenden Threads; fehlt er dem Thread, wird der der AppDomain bzw. des
        /// Aufrufkontexts übernommen. null, solange niemand angemeldet ist.
        /// </summary>
        public static OfficeKitPrincipal CheckPrincipal()
        {
            var transport = CallContext.GetData(PrincipalSlot) as PrincTransport;
            var principal = Thread.CurrentPrincipal as OfficeKitPrincipal;
            if (principal == null)
            {
                principal = _Principal ?? transport?.princ;
                if (principal == null)
                    return null;
                _Principal = principal;
                Thread.CurrentPrincipal = principal;
            }
            // Threads des Pools erben den Aufrufkontext, unter Mono aber nicht Thread.CurrentPrincipal:
            // im Aufrufkontext reist er mit; Zeitgeber-Threads (ohne Aufrufkontext) finden ihn über _Principal.
            if (_Principal == null)
                _Principal = principal;
            if (transport?.princ != principal)
                CallContext.SetData(PrincipalSlot, new PrincTransport { princ = principal });
            return principal;
        }

        private static OfficeKitPrincipal Principal => CheckPrincipal();

        /// <summary>Der angemeldete Benutzer; null vor der Anmeldung.</summary>
        public static OfficeKitIdentity CurrentIdentity => Principal?.Identity;

        /// <summary>Der Name der gewählten Datenbank (Mandant); er dient auch als Verbindungsschlüssel.</summary>
        public static string SelectedDataBase => Principal?.DBName;

        public static string SelectedDataBase_DisplayName => Principal?.DBName_Display;

        /// <summary>true, solange keine Mandanten-Datenbank gewählt ist.</summary>
        public static bool DbInactive => string.IsNullOrEmpty(SelectedDataBase);

        public static DataBaseTypes GetMainDbType()
        {
            return Principal?.DBType ?? DataBaseTypes.Unknown;
        }

        /// <summary>
        /// Die Arbeitsplatz-Kennung dieser Anmeldung: die "Workstation ID" der Verbindung, sonst der
        /// Rechnername.
        /// </summary>
        public static string WSID
        {
            get
            {
                var principal = Principal;
                if (principal != null && principal.DBType == DataBaseTypes.SqlServer)
                {
                    try
                    {
                        string id = new SqlConnectionStringBuilder(principal.Connection).WorkstationID;
                        if (!string.IsNullOrEmpty(id))
                            return id;
                    }
                    catch (ArgumentException)
                    {
                    }
                }
                return Environment.MachineName;
            }
        }

        /// <summary>Der Datenbank-Server der Mandanten-Datenbank (bei Access die Datei).</summary>
        public static string GetServer()
        {
            var principal = Principal;
            if (principal == null || string.IsNullOrEmpty(principal.Connection))
                return null;
            DbConnectionStringBuilder builder = principal.DBType == DataBaseTypes.SqlServer
                ? new SqlConnectionStringBuilder(principal.Connection)
                : new DbConnectionStringBuilder { ConnectionString = principal.Connection };
            return builder.TryGetValue("Data Source", out object server) ? server as string : null;
        }

        /// <summary>Ein Datenzugriff auf die Mandanten-Datenbank.</summary>
        public static IDbAccessHelpers CreateDbAccessHelper(string Name)
        {
            var principal = Principal;
            if (principal == null)
                throw new InvalidOperationException("Datenbankzugriff erst nach der Anmeldung möglich.");
            return DbAccessHelpers.New(Name, principal.Connection, principal.DBType);
        }

        #endregion

        #region Verbindungen (für DbConnectionFactory)

        /// <summary>
        /// Eine Verbindung für den Schlüssel, wenn er die gewählte Datenbank nennt; sonst null.
        /// </summary>
        protected DbConnection _CreateDbConnection(string ConnectionKey)
        {
            var principal = Principal;
            if (principal == null || ConnectionKey == null || ConnectionKey != principal.DBName)
                return null;
            DbConnection connection = DbProviderFactories.GetFactory(DataBaseTypeProperties.GetDbProvider(principal.DBType)).CreateConnection();
            connection.ConnectionString = principal.Connection;
            return connection;
        }

        /// <summary>
        /// Die Provider-Fabrik für den Schlüssel. Nennt er die gewählte Datenbank, wird er durch deren
        /// Verbindungszeichenfolge ersetzt; trägt er den Vorsatz "#DbType#", wird dieser abgetrennt.
        /// Sonst null (der Schlüssel ist eine Verbindungszeichenfolge ohne Angabe der Art).
        /// </summary>
        protected DbProviderFactory _GetDbProviderFactory(ref string ConnectionKey)
        {
            var principal = Principal;
            if (principal != null && ConnectionKey != null && ConnectionKey == principal.DBName)
            {
                ConnectionKey = principal.Connection;
                return DbProviderFactories.GetFactory(DataBaseTypeProperties.GetDbProvider(principal.DBType));
            }
            if (ConnectionKey != null && ConnectionKey.StartsWith("#"))
            {
                DataBaseTypes type = DataBaseTypeProperties.SplitConnectionKey(ConnectionKey, out string connectionString);
                ConnectionKey = connectionString;
                return DbProviderFactories.GetFactory(DataBaseTypeProperties.GetDbProvider(type));
            }
            return null;
        }

        protected DataBaseTypes _GetDbTypeFromConnectionString(string ConnectionKey)
        {
            return DataBaseTypeProperties.SplitConnectionKey(ConnectionKey, out _);
        }

        /// <summary>Ein Datenzugriff, wenn der Schlüssel die gewählte Datenbank nennt; sonst null.</summary>
        protected IDbAccessHelpers _CreateDbAccessHelper(string Name, string ConnectionKey)
        {
            var principal = Principal;
            if (principal == null || ConnectionKey == null || ConnectionKey != principal.DBName)
                return null;
            return DbAccessHelpers.New(Name, principal.Connection, principal.DBType);
        }

        #endregion
    }
}
