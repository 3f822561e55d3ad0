/*
 * Provides static helpers for SQL Server and LocalDB: naming databases and their files, checking
 * and classifying server names, and creating, dropping, detaching, reattaching and inspecting
 * databases and their sessions. Almost every server call goes through WithMaster, which opens a
 * master connection with the program's stored credential from the registered provider factory,
 * runs one delegate and disposes the connection. Command passes every value as a parameter, and
 * object names are inserted with QUOTENAME inside dynamic SQL built on the server. A ServerType of
 * 0 means undetermined and is resolved from the server name by IsServerValid. EnsureDataBase and
 * DetachDataBase push reverse steps onto the caller's UndoActions.
 */
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.WinOfficePro5.DataBase.Facades;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using IxvoTia.OfficeKit.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using static IxvoTia.OfficeKit.Helpers.OperationThread;

namespace IxvoTia.OfficeKit.DataBase.Maintenance
{
    /// <summary>
    /// Hilfen für den SQL Server: Servernamen, Verbindungszeichenfolgen, Namen der Datenbanken und
    /// ihrer Dateien, Anlegen, Abkoppeln und Löschen von Datenbanken und ihre offenen Verbindungen.
    /// Werte gehen als Parameter in die Befehle; Namen von Datenbanken und Dateien setzt der
    /// Server selbst mit QUOTENAME ein.
    /// </summary>
    public static class MSSqlServer
    {
        #region Typen
        /// <summary>
        /// 0 heißt "noch nicht bestimmt".
        /// </summary>
        public enum ServerType
        {
            /// <summary>
            /// No member has the value 0, yet the code assigns and tests 0 as "not yet determined"
            /// (IsServerValid, ResolveType, HasUserDb), so the numbering must not start at 0.
            /// </summary>
            SqlServer = 1,
            SqlServerExpressLocalDb = 2,
        }

        public enum SqlInstanceEnumMethod
        {
            /// <summary>
            /// _EnumerateSqlServerInstance returns null for None and for any value it does not
            /// handle.
            /// </summary>
            None = 0,
            /// <summary>Alle im Netz sichtbaren Server (SMO).</summary>
            SMO_all,
            /// <summary>Nur die Server dieses Rechners (SMO).</summary>
            SMO_local,
            /// <summary>Die LocalDB-Instanzen dieses Rechners, zur Auswahl.</summary>
            LocalDbInstances,
            /// <summary>Die installierten LocalDB-Versionen laut Registry (Spalten InstanceName, Version, ToolsPath).</summary>
            Registry_LocalDb,
        }

        /// <summary>
        /// Eine Datenbank auf einem Server mit ihren Dateien.
        /// </summary>
        [Serializable]
        public class DbInfo
        {
            public string DbName { get; set; }
            public string ServerName { get; set; }
            public ServerType SqlServerType { get; set; }
            /// <summary>
            /// Starts as an empty collection rather than null, so ToString and the Select in
            /// HasDbWithName work on an instance whose files were never read.
            /// </summary>
            public ReadOnlyCollection<string> DataBaseFileNames { get; set; } = new ReadOnlyCollection<string>(new string[0]);
            /// <summary>
            /// Set from the directory of the first file in DataBaseFileNames, which is the primary
            /// data file because ReadDbFiles orders data files before the log.
            /// </summary>
            public string DbFilesPath { get; set; }
            public string Share { get; set; }

            /// <summary>Wert für Auswahllisten: der Server.</summary>
            public string Value => ServerName;
            /// <summary>
            /// May trigger a DNS lookup through IsOnLocalMachine when the type is SqlServer.
            /// </summary>
            public string ServerDisplay => GetDisplayText(ServerName, SqlServerType);

            /// <summary>
            /// Equality uses only DbName and ServerName, ignoring case. Type, files, path and share
            /// do not count, so "OF_Benutzer" on "srv" equals "of_benutzer" on "SRV".
            /// </summary>
            public override bool Equals(object obj)
            {
                return obj is DbInfo other
                    && string.Equals(DbName, other.DbName, StringComparison.OrdinalIgnoreCase)
                    && string.Equals(ServerName, other.ServerName, StringComparison.OrdinalIgnoreCase);
            }

            /// <summary>
            /// Lowers both names so that values equal under the case-insensitive Equals get the
            /// same hash, and treats null as empty. The two hashes are combined with XOR.
            /// </summary>
            public override int GetHashCode()
            {
                return (DbName ?? string.Empty).ToLowerInvariant().GetHashCode() ^ (ServerName ?? string.Empty).ToLowerInvariant().GetHashCode();
            }

            public override string ToString()
            {
                // Example: "OF_Muster auf SRV (D:\DB\OF_MusterData.ofdb; D:\DB\OF_MusterLog.lfd)".
                return $"{DbName} auf {ServerName} ({string.Join("; ", DataBaseFileNames ?? new ReadOnlyCollection<string>(new string[0]))})";
            }
        }

        /// <summary>
        /// Die Benutzerdatenbank auf einem Server.
        /// </summary>
        [Serializable]
        public class BenutzerDbInfo : DbInfo, IBenutzerDbInfoInternal
        {
            /// <summary>
            /// The session table, engine and engine factory are runtime state and are excluded from
            /// serialization. A deserialized or new instance may therefore have them null, which is
            /// why SessionTable creates its dictionary lazily.
            /// </summary>
            [NonSerialized]
            private System.Collections.Concurrent.ConcurrentDictionary<object, object> _SessionTable;
            [NonSerialized]
            private IBenutzerDbAccessSessionEngine _Engine;
            [NonSerialized]
            private Func<IBenutzerDbInfo, IBenutzerDbAccessSessionEngine> _EngineFactory;

            /// <summary>
            /// Registers the engine factory on every instance made through this constructor, before
            /// any session is requested.
            /// </summary>
            public BenutzerDbInfo()
            {
                BenutzerDbInfoHandling.SetEngineFactory(this);
            }

            /// <summary>
            /// These explicit implementations expose the DbInfo properties under the interface
            /// names. The file names are copied into a new array, and a null collection stays null.
            /// </summary>
            string IDbInfo.Server => ServerName;
            ServerType IDbInfo.ServerType => SqlServerType;
            string IDbInfo.DbName => DbName;
            string IDbInfo.DatenDirectory => DbFilesPath;
            string IDbInfo.SharedFolder => Share;
            string[] IBenutzerDbInfo.DataBaseFileNames => DataBaseFileNames?.ToArray();

            /// <summary>
            /// Session creation and lookup are delegated to BenutzerDbInfoHandling, which uses the
            /// internal members below as its per-instance storage.
            /// </summary>
            public IBenutzerDbAccessSession GetDbTodosAccessSession()
            {
                return BenutzerDbInfoHandling.GetDbAccessSession(this);
            }

            /// <summary>
            /// Creates the dictionary on first access. The check-then-assign is not synchronized,
            /// so two threads on a fresh instance may each create one and only one of them is kept.
            /// </summary>
            System.Collections.Concurrent.ConcurrentDictionary<object, object> IBenutzerDbInfoInternal.SessionTable
                => _SessionTable ?? (_SessionTable = new System.Collections.Concurrent.ConcurrentDictionary<object, object>());
            IBenutzerDbAccessSessionEngine IBenutzerDbInfoInternal.Engine { get => _Engine; set => _Engine = value; }
            Func<IBenutzerDbInfo, IBenutzerDbAccessSessionEngine> IBenutzerDbInfoInternal.EngineFactory { get => _EngineFactory; set => _EngineFactory = value; }
            /// <summary>
            /// Registration and removal also go through BenutzerDbInfoHandling, passing this
            /// instance so that the shared table stays with the database info.
            /// </summary>
            void IBenutzerDbInfoInternal.RegisterSession(IBenutzerDbAccessSession Session) => BenutzerDbInfoHandling.RegisterSession(this, Session);
            void IBenutzerDbInfoInternal.RemoveSession(IBenutzerDbAccessSession Session) => BenutzerDbInfoHandling.RemoveSession(this, Session);
        }
        #endregion

        #region Namen
        /// <summary>
        /// The prefix is compared case-insensitively in IsLocalDb, and its length is the minimum
        /// that IsServerValid requires a LocalDB name to exceed.
        /// </summary>
        private const string cLocalDbPrefix = @"(localdb)\";
        /// <summary>
        /// AttachDataBase uses these suffixes both to build file names and to tell the log file
        /// from data files.
        /// </summary>
        private const string cDataFileSuffix = "Data.ofdb";
        private const string cLogFileSuffix = "Log.lfd";

        public static string GetSchema()
        {
            return "dbo";
        }

        /// <summary>
        /// Name der Benutzerdatenbank, z.B. "" gibt "OF_Benutzer".
        /// </summary>
        public static string GetUserDbName(string Suffix)
        {
            // A null suffix is treated as empty, so GetUserDbName(null) also yields "OF_Benutzer".
            return "OF_Benutzer" + (Suffix ?? string.Empty);
        }

        /// <summary>
        /// Datenbankname eines neuen Mandanten, z.B. "Muster" gibt "OF_Muster".
        /// </summary>
        public static string CreateNewFullDbName(string MandantName)
        {
            return "OF_" + MandantName;
        }

        private static string CombineOptional(string Directory, string FileName)
        {
            // With an empty or null directory only the file name is returned, so callers can ask
            // for just the name. Otherwise Path.Combine adds the separator, e.g. "D:\DB" and
            // "X.ofdb" give "D:\DB\X.ofdb".
            return string.IsNullOrEmpty(Directory) ? FileName : Path.Combine(Directory, FileName);
        }

        /// <summary>
        /// Datendatei einer Datenbank, z.B. "OF_Benutzer" gibt "OF_BenutzerData.ofdb"; ohne Namen
        /// die der Benutzerdatenbank. Ohne Verzeichnis nur der Dateiname.
        /// </summary>
        public static string CreateFullUserDbFileName(string Directory, string DbName)
        {
            return CombineOptional(Directory, (string.IsNullOrEmpty(DbName) ? GetUserDbName("") : DbName) + cDataFileSuffix);
        }

        /// <summary>
        /// Same rule as the data file name with the log suffix: a null DbName in "D:\DB" gives
        /// "D:\DB\OF_BenutzerLog.lfd".
        /// </summary>
        public static string CreateFullUserDbLogFileName(string Directory, string DbName)
        {
            return CombineOptional(Directory, (string.IsNullOrEmpty(DbName) ? GetUserDbName("") : DbName) + cLogFileSuffix);
        }

        /// <summary>
        /// Datendatei eines Mandanten, z.B. "Muster" gibt "OF_MusterData.ofdb".
        /// </summary>
        public static string CreateFullDatenDbFileName(string Directory, string MandantName)
        {
            // The Mandant name is first turned into the database name, so the "OF_" prefix belongs
            // to the file name as well.
            return CreateFullUserDbFileName(Directory, CreateNewFullDbName(MandantName));
        }

        /// <summary>
        /// Unlike CreateFullDatenDbFileName, this one takes the full database name, so no "OF_"
        /// prefix is added.
        /// </summary>
        private static string CreateFullDatenDbLogFileName(string Directory, string DbName)
        {
            return CreateFullUserDbLogFileName(Directory, DbName);
        }

        /// <summary>
        /// Vergleicht zwei Dateipfade ohne Rücksicht auf Groß-/Kleinschreibung und Trennzeichen.
        /// </summary>
        public static bool AreFilePathsEqual(this string Path1, string Path2)
        {
            // Two nulls count as equal, while one null against a non-null is unequal.
            if (Path1 == null || Path2 == null)
                return Path1 == Path2;
            // Forward slashes become backslashes and trailing backslashes are removed, so
            // "C:/Daten/" and "c:\daten" both normalize to the same text and compare equal
            // ignoring case.
            Func<string, string> norm = p => p.Replace('/', '\\').TrimEnd('\\');
            return string.Equals(norm(Path1), norm(Path2), StringComparison.OrdinalIgnoreCase);
        }
        #endregion

        #region Server
        /// <summary>
        /// Accepts "(local)", "." or a host name of letters, digits, underscore, dot and hyphen,
        /// then an optional "\instance" and an optional ",port" of one to five digits. For example,
        /// "SRV\SQLEXPRESS,1433" and "." match, while a name containing a space does not.
        /// </summary>
        private static readonly Regex ServerNamePattern = new Regex(@"^(\(local\)|\.|[A-Za-z0-9_.\-]+)(\\[A-Za-z0-9_$#\-]+)?(,\d{1,5})?$", RegexOptions.Compiled);

        public static bool IsLocalDb(string Server)
        {
            // Recognizes both the "(localdb)\name" form and the LocalDB named-pipe form, after
            // trimming and ignoring case.
            return Server != null
                && (Server.Trim().StartsWith(cLocalDbPrefix, StringComparison.OrdinalIgnoreCase)
                    || Server.Trim().StartsWith(@"np:\\.\pipe\LOCALDB#", StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Prüft den Servernamen und bestimmt seinen Typ (LocalDB oder SQL Server); es wird keine
        /// Verbindung aufgebaut.
        /// </summary>
        public static bool IsServerValid(string Server, out ServerType Type)
        {
            // The out value is cleared first so that an empty name reports type 0 (undetermined).
            Type = 0;
            if (string.IsNullOrWhiteSpace(Server))
                return false;
            if (IsLocalDb(Server))
            {
                Type = ServerType.SqlServerExpressLocalDb;
                // A LocalDB name is valid only when something follows the prefix: "(localdb)\"
                // alone fails, while "(localdb)\OF" passes.
                return Server.Trim().Length > cLocalDbPrefix.Length;
            }
            // Any non-LocalDB name is classified as SqlServer before the pattern check, so
            // ResolveType still gets SqlServer for a name that fails the pattern.
            Type = ServerType.SqlServer;
            return ServerNamePattern.IsMatch(Server.Trim());
        }

        /// <summary>
        /// Der Rechnername eines Servers, z.B. "SRV\SQLEXPRESS,1433" gibt "SRV".
        /// </summary>
        private static string GetMachineName(string Server)
        {
            // An optional "tcp:" prefix is dropped, then everything from the first backslash or
            // comma is cut off. Example: "tcp:SRV,1433" gives "SRV".
            var s = Server.Trim();
            if (s.StartsWith("tcp:", StringComparison.OrdinalIgnoreCase))
                s = s.Substring(4);
            var i = s.IndexOfAny(new[] { '\\', ',' });
            return i < 0 ? s : s.Substring(0, i);
        }

        public static bool IsOnLocalMachine(string server)
        {
            if (string.IsNullOrWhiteSpace(server))
                return false;
            if (IsLocalDb(server))
                return true;
            // Local aliases and this computer's name are matched first, with no network lookup.
            var machine = GetMachineName(server);
            if (machine == "." || machine.Equals("(local)", StringComparison.OrdinalIgnoreCase) || machine.Equals("localhost", StringComparison.OrdinalIgnoreCase)
                || machine.Equals(Environment.MachineName, StringComparison.OrdinalIgnoreCase))
                return true;
            try
            {
                if (IPAddress.TryParse(machine, out var ip))
                    return IPAddress.IsLoopback(ip) || Dns.GetHostAddresses(Dns.GetHostName()).Contains(ip);
            }
            catch (System.Net.Sockets.SocketException)
            {
            }
            // A failed DNS lookup is swallowed and also returns false.
            return false;
        }

        public static string GetDisplayText(string Server, ServerType Type)
        {
            switch (Type)
            {
                case ServerType.SqlServerExpressLocalDb:
                    // Example: "(localdb)\OF (Einzelplatz, LocalDB)". Type 0 falls to the default
                    // branch and is marked invalid.
                    return $"{Server} (Einzelplatz, LocalDB)";
                case ServerType.SqlServer:
                    // The local-machine check may perform a DNS lookup, so building this text for
                    // remote servers can take time.
                    return $"{Server} (SQL Server{(IsOnLocalMachine(Server) ? ", dieser Rechner" : string.Empty)})";
                default:
                    return $"{Server} (ungültig)";
            }
        }

        /// <summary>
        /// Die LocalDB-Instanz des Programms, z.B. "(localdb)\OF".
        /// </summary>
        public static string GetLocalDbInstanceServer()
        {
            // The instance name is taken from the program's current server selection each time, so
            // it follows changes to DbServerSelectionInfo.SqlServerName.
            return cLocalDbPrefix + DbServerSelectionInfo.SqlServerName;
        }

        /// <summary>
        /// Liefert eine Tabelle der gefundenen Server bzw. LocalDB-Instanzen. Jede Zeile hat die
        /// Spalte "Display" mit dem Servernamen; Registry_LocalDb liefert statt dessen
        /// InstanceName, Version und ToolsPath der installierten LocalDB-Versionen.
        /// </summary>
        public static DataTable _EnumerateSqlServerInstance(SqlInstanceEnumMethod Method)
        {
            switch (Method)
            {
                case SqlInstanceEnumMethod.SMO_all:
                case SqlInstanceEnumMethod.SMO_local:
                    {
                        // SMO returns a table with a "Name" column. A "Display" column is added if
                        // missing and filled from Name, so every method except Registry_LocalDb
                        // gives callers the same column to read.
                        var table = Microsoft.SqlServer.Management.Smo.SmoApplication.EnumAvailableSqlServers(Method == SqlInstanceEnumMethod.SMO_local);
                        if (!table.Columns.Contains("Display"))
                            table.Columns.Add("Display", typeof(string));
                        foreach (DataRow row in table.Rows)
                            row["Display"] = row["Name"];
                        return table;
                    }
                case SqlInstanceEnumMethod.Registry_LocalDb:
                    {
                        var table = new DataTable("LocalDb");
                        table.Columns.Add("InstanceName", typeof(string));
                        table.Columns.Add("Version", typeof(string));
                        table.Columns.Add("ToolsPath", typeof(string));
                        using (var versions = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Microsoft SQL Server Local DB\Installed Versions"))
                        {
                            // Each subkey name under the installed-versions key is a LocalDB
                            // version. The row gets "v" plus that name as InstanceName and the
                            // InstanceAPIPath value as ToolsPath, which is null when absent. A
                            // missing key yields an empty table.
                            if (versions != null)
                                foreach (var version in versions.GetSubKeyNames())
                                    using (var key = versions.OpenSubKey(version))
                                        table.Rows.Add("v" + version, version, key?.GetValue("InstanceAPIPath") as string);
                        }
                        return table;
                    }
                case SqlInstanceEnumMethod.LocalDbInstances:
                    {
                        var table = new DataTable("LocalDbInstances");
                        table.Columns.Add("Display", typeof(string));
                        // The program's own instance is always the first row. Enumerated instances
                        // follow unfiltered, so the same instance can appear twice.
                        table.Rows.Add(GetLocalDbInstanceServer());
                        foreach (var instance in MSSqlLocalDb.EnumerateInstances())
                            table.Rows.Add(instance.Name4ConnectionString);
                        return table;
                    }
                default:
                    return null;
            }
        }

        /// <summary>
        /// Sucht auf den Servern dieses Rechners (oder allen sichtbaren) nach Benutzerdatenbanken.
        /// Nicht erreichbare Server werden übergangen.
        /// </summary>
        public static ReadOnlyCollection<DbInfo> FindBenutzerDbsInNetwork(bool LocalServersOnly)
        {
            var found = new List<DbInfo>();
            // The program's LocalDB instance is always searched first, whatever LocalServersOnly
            // says.
            var servers = new List<string> { GetLocalDbInstanceServer() };
            // Only the SMO enumeration depends on LocalServersOnly, and an exception from the
            // enumeration itself is not caught here.
            var table = _EnumerateSqlServerInstance(LocalServersOnly ? SqlInstanceEnumMethod.SMO_local : SqlInstanceEnumMethod.SMO_all);
            if (table != null)
                servers.AddRange(table.Rows.Cast<DataRow>().Select(r => r["Display"] as string).Where(s => !string.IsNullOrEmpty(s)));
            // Case-insensitive Distinct checks a server listed both as the LocalDB instance and by
            // SMO only once.
            foreach (var server in servers.Distinct(StringComparer.OrdinalIgnoreCase))
            {
                try
                {
                    // Any failure on one server, such as a timeout or a login error, is traced and
                    // skipped so that the search continues with the next server.
                    var db = HasUserDb(server, true);
                    if (db != null)
                        found.Add(db);
                }
                catch (Exception ex)
                {
                    Trace.TraceWarning($"Server {server} nicht erreichbar: {ex.Message}");
                }
            }
            return new ReadOnlyCollection<DbInfo>(found);
        }

        /// <summary>
        /// Schaltet für einen Server dieses Rechners die Firewall für sqlservr.exe und den SQL
        /// Server Browser frei.
        /// </summary>
        public static bool EnsureFirewallAndProtocol(string Server)
        {
            // Applies only to a full SQL Server running on this computer; LocalDB, remote and
            // empty names return false without touching the firewall.
            if (string.IsNullOrWhiteSpace(Server) || IsLocalDb(Server) || !IsOnLocalMachine(Server))
                return false;
            bool ok = true;
            // Connecting to master is required to read the instance's default data path.
            // Connection errors are not caught here and propagate to the caller.
            var dataPath = WithMaster(ServerType.SqlServer, Server, con =>
            {
                using (var cmd = Command(con, "SELECT CAST(SERVERPROPERTY('InstanceDefaultDataPath') AS nvarchar(4000))"))
                    return cmd.ExecuteScalar() as string;
            });
            // Without a data path the instance rule is skipped, but the browser rule is still
            // attempted.
            if (!string.IsNullOrEmpty(dataPath))
                ok &= FirewallFacade.CreateRuleForServerInstanceAt(dataPath);
            // &= does not short-circuit, so the browser rule is created even when the instance
            // rule failed, and the result is true only if every attempted rule succeeded.
            ok &= FirewallFacade.CreateRuleForSqlServerBrowser();
            return ok;
        }
        #endregion

        #region Verbindungen
        /// <summary>
        /// Baut die Verbindungszeichenfolge. Mit Anmeldedaten wird die SQL-Anmeldung benutzt,
        /// sonst die Windows-Anmeldung. WithPassword schreibt das Kennwort in die Zeichenfolge
        /// (sonst muss der Aufrufer die Anmeldedaten der Verbindung mitgeben);
        /// PersistSecurityInfo behält es nach dem Öffnen.
        /// </summary>
        public static string GetConnectionString(ServerType Type, string Server, string DataBase, SqlCredential Credential, bool PersistSecurityInfo, bool WithPassword = false)
        {
            var builder = new SqlConnectionStringBuilder
            {
                DataSource = Server,
                PersistSecurityInfo = PersistSecurityInfo,
            };
            // Without a database name the initial catalog stays unset and the login's default
            // database applies.
            if (!string.IsNullOrEmpty(DataBase))
                builder.InitialCatalog = DataBase;
            // No credential means Windows authentication. With a credential the user ID is always
            // set, but the password only when WithPassword is true.
            if (Credential == null)
                builder.IntegratedSecurity = true;
            else
            {
                builder.UserID = Credential.UserId;
                if (WithPassword)
                    builder.Password = Credential.Password.ToUnSecureString();
            }
            // LocalDB connections get a 60-second connect timeout instead of the builder default.
            if (Type == ServerType.SqlServerExpressLocalDb)
                builder.ConnectTimeout = 60;
            return builder.ConnectionString;
        }

        /// <summary>
        /// Noch nicht geöffnete Verbindung zur master-Datenbank des Servers, für die Sicherungs- und
        /// Wiederherstellungsbefehle (SqlExecuteFacade arbeitet mit SqlConnection).
        /// </summary>
        public static SqlConnection GetMasterDbConnection(ServerType Type, string Server)
        {
            // The caller opens and disposes this connection. It carries the program's credential
            // including the password, with PersistSecurityInfo off.
            return new SqlConnection(GetConnectionString(Type, Server, "master", DbServerSelectionInfo.SqlCredential, false, true));
        }

        /// <summary>
        /// Die ADO.NET-Fabrik des SQL Servers, wie sie das Programm registriert hat.
        /// </summary>
        private static DbProviderFactory Factory
        {
            // The factory is resolved on every access from the provider name registered for
            // DataBaseTypes.SqlServer, and GetFactory throws if that provider is not registered.
            get { return DbProviderFactories.GetFactory(DataBaseTypeProperties.GetDbProvider(DataBaseTypes.SqlServer)); }
        }

        /// <summary>
        /// Opens a master connection, runs Work and disposes the connection even when Work throws.
        /// Work must therefore return data that is complete without the connection (scalars, lists,
        /// loaded DataTables), never a reader or an open command.
        /// </summary>
        private static T WithMaster<T>(ServerType Type, string Server, Func<DbConnection, T> Work)
        {
            using (var con = Factory.CreateConnection())
            {
                con.ConnectionString = GetConnectionString(Type, Server, "master", DbServerSelectionInfo.SqlCredential, false, true);
                con.Open();
                return Work(con);
            }
        }

        /// <summary>
        /// Each name/value tuple becomes a parameter whose type is inferred from the value. A null
        /// value becomes DBNull so the parameter is sent as SQL NULL instead of being left without
        /// a value. The caller disposes the command.
        /// </summary>
        private static DbCommand Command(DbConnection con, string sql, params (string Name, object Value)[] parameters)
        {
            var cmd = con.CreateCommand();
            cmd.CommandText = sql;
            foreach (var p in parameters)
            {
                var par = cmd.CreateParameter();
                par.ParameterName = p.Name;
                par.Value = p.Value ?? DBNull.Value;
                cmd.Parameters.Add(par);
            }
            return cmd;
        }

        /// <summary>
        /// Produktversion des Servers, z.B. "16.0.1000.6".
        /// </summary>
        public static string GetServerVersion(ServerType Type, string Server)
        {
            return WithMaster(Type, Server, con =>
            {
                using (var cmd = Command(con, "SELECT CAST(SERVERPROPERTY('ProductVersion') AS nvarchar(128))"))
                    return cmd.ExecuteScalar() as string ?? string.Empty;
            });
        }

        /// <summary>
        /// An explicit type is kept. Type 0 is derived from the name through IsServerValid,
        /// ignoring the validity result, so a null or blank name stays 0.
        /// </summary>
        private static ServerType ResolveType(string Server, ServerType Type)
        {
            if (Type != 0)
                return Type;
            IsServerValid(Server, out var t);
            return t;
        }
        #endregion

        #region Datenbanken
        /// <summary>
        /// Liest Name, Dateien und Verzeichnis der Datenbank DbName vom Server, oder null, wenn es
        /// sie dort nicht gibt. Ohne WithFiles bleibt die Dateiliste leer.
        /// </summary>
        public static DbInfo HasDbWithName(string DbName, string Server, ServerType Type, bool WithFiles)
        {
            return HasDbWithName<DbInfo>(DbName, Server, Type, WithFiles);
        }

        private static T HasDbWithName<T>(string DbName, string Server, ServerType Type, bool WithFiles) where T : DbInfo, new()
        {
            Type = ResolveType(Server, Type);
            return WithMaster(Type, Server, con =>
            {
                // Exact name comparison follows the server's collation. The returned name is the
                // server's spelling, which becomes DbName in the result.
                using (var cmd = Command(con, "SELECT name FROM sys.databases WHERE name = @name", ("@name", DbName)))
                {
                    var name = cmd.ExecuteScalar() as string;
                    if (name == null)
                        return null;
                    var info = new T { DbName = name, ServerName = Server, SqlServerType = Type };
                    if (WithFiles)
                    {
                        info.DataBaseFileNames = ReadDbFiles(con, name).AsReadOnly();
                        // The directory of the first listed file, i.e. the primary data file. It
                        // is null when the database has no files listed.
                        info.DbFilesPath = info.DataBaseFileNames.Select(Path.GetDirectoryName).FirstOrDefault();
                    }
                    return info;
                }
            });
        }

        private static List<string> ReadDbFiles(DbConnection con, string DbName)
        {
            var files = new List<string>();
            // ORDER BY type, file_id puts data files (type 0) before the log (type 1), with the
            // primary data file first; HasDbWithName and AttachDataBase rely on that order. An
            // unknown name makes DB_ID NULL, which returns an empty list.
            using (var cmd = Command(con, "SELECT physical_name FROM sys.master_files WHERE database_id = DB_ID(@name) ORDER BY type, file_id", ("@name", DbName)))
            using (var reader = cmd.ExecuteReader())
                while (reader.Read())
                    files.Add(reader.GetString(0));
            return files;
        }

        /// <summary>
        /// Sucht die Datenbank DbName auf dem Server. duplicateDbNames enthält alle Datenbanken,
        /// deren Name sich nur in der Schreibweise unterscheidet, DbDirectory das Verzeichnis und
        /// dbFileContents die Dateien der gefundenen Datenbank. Bei LocalDB (IsLocalDb) wird die
        /// Instanz des Programms benutzt, wenn kein Server angegeben ist.
        /// </summary>
        public static bool HasDbWithName(string DbName, ServerType Type, string Server, out string[] duplicateDbNames, out string DbDirectory, out string[] dbFileContents, bool IsLocalDb)
        {
            // With IsLocalDb and no server given, the program's own LocalDB instance is searched.
            // A given server is used as passed.
            if (IsLocalDb && string.IsNullOrEmpty(Server))
                Server = GetLocalDbInstanceServer();
            string[] duplicates = null;
            string directory = null;
            string[] files = null;
            var found = WithMaster(Type, Server, con =>
            {
                var names = new List<string>();
                // LOWER on both sides finds every spelling of the name, which can be several on a
                // case-sensitive collation.
                using (var cmd = Command(con, "SELECT name FROM sys.databases WHERE LOWER(name) = LOWER(@name)", ("@name", DbName)))
                using (var reader = cmd.ExecuteReader())
                    while (reader.Read())
                        names.Add(reader.GetString(0));
                duplicates = names.ToArray();
                // An exact-case match is preferred; otherwise the first spelling found is used.
                // For "OF_Muster" with only "of_muster" and "OF_MUSTER" on the server, both become
                // duplicates and "of_muster" is inspected if returned first.
                var exact = names.FirstOrDefault(n => n == DbName) ?? names.FirstOrDefault();
                // When nothing is found, duplicates is an empty array, while the directory and
                // file outputs stay null.
                if (exact == null)
                    return false;
                var list = ReadDbFiles(con, exact);
                files = list.ToArray();
                directory = list.Select(Path.GetDirectoryName).FirstOrDefault();
                return true;
            });
            // The outputs are copied from the captured locals only after WithMaster returns,
            // because out parameters cannot be assigned inside a lambda.
            duplicateDbNames = duplicates;
            DbDirectory = directory;
            dbFileContents = files;
            return found;
        }

        /// <summary>
        /// Die Benutzerdatenbank auf dem Server, oder null.
        /// </summary>
        public static BenutzerDbInfo HasUserDb(string Server, bool WithFiles)
        {
            if (string.IsNullOrEmpty(Server))
                return null;
            // Type 0 lets the server type be derived from the name, so LocalDB and full servers
            // are handled alike.
            return HasDbWithName<BenutzerDbInfo>(GetUserDbName(""), Server, 0, WithFiles);
        }

        /// <summary>
        /// Bestimmt, zu welcher angehängten Datenbank die Datei gehört: gesucht wird auf dem Server
        /// des Programms und auf seiner LocalDB-Instanz. Info ist immer gesetzt; wird keine
        /// Datenbank gefunden, enthält es nur die Datei und ihr Verzeichnis, und das Ergebnis ist
        /// false.
        /// </summary>
        public static bool GetEigenschaftenVonDbDatei(string FullDbFileName, out DbInfo Info)
        {
            // Info is created and assigned before any lookup, so the caller always gets the file
            // and its directory, even when the search fails or stops with a non-database
            // exception.
            var info = new DbInfo
            {
                DataBaseFileNames = new List<string> { FullDbFileName }.AsReadOnly(),
                DbFilesPath = Path.GetDirectoryName(FullDbFileName),
            };
            Info = info;
            // The program's configured server comes first, then its LocalDB instance. Tuple
            // equality in Distinct collapses the two entries when the program itself uses LocalDB.
            var servers = new List<Tuple<ServerType, string>>
            {
                Tuple.Create(DbServerSelectionInfo.SqlServerType,
                    DbServerSelectionInfo.SqlServerType == ServerType.SqlServerExpressLocalDb ? GetLocalDbInstanceServer() : DbServerSelectionInfo.SqlServerName),
                Tuple.Create(ServerType.SqlServerExpressLocalDb, GetLocalDbInstanceServer()),
            };
            foreach (var server in servers.Distinct())
            {
                try
                {
                    var name = WithMaster(server.Item1, server.Item2, con =>
                    {
                        // physical_name is compared with = under the server's collation, so the
                        // path must match as the server stored it.
                        using (var cmd = Command(con, "SELECT TOP 1 DB_NAME(database_id) FROM sys.master_files WHERE physical_name = @file", ("@file", FullDbFileName)))
                        {
                            var dbName = cmd.ExecuteScalar() as string;
                            if (dbName != null)
                                info.DataBaseFileNames = ReadDbFiles(con, dbName).AsReadOnly();
                            return dbName;
                        }
                    });
                    if (name != null)
                    {
                        info.DbName = name;
                        info.ServerName = server.Item2;
                        info.SqlServerType = server.Item1;
                        return true;
                    }
                }
                catch (DbException ex)
                {
                    Trace.TraceWarning($"Server {server.Item2} nicht erreichbar: {ex.Message}");
                }
            }
            return false;
        }

        /// <summary>
        /// Legt die Datenbank mit ihren Dateien im Verzeichnis an (oder hängt vorhandene Dateien an,
        /// wenn AttachExistingFiles gesetzt ist) und liefert den Datenbanknamen (die Aufrufer bauen
        /// daraus mit GetConnectionString die Verbindung). Ein
        /// Rückgängig-Schritt löscht die neue Datenbank wieder. Fehler werden gemeldet; mit
        /// ThrowOnError weitergeworfen, sonst ist das Ergebnis null.
        /// </summary>
        public static string EnsureDataBase(IOperationFeedback Feedback, string DatenDirectory, string DbName, SqlCredential Credential, ServerType Type, string Server, UndoActions UndoActions, bool AttachExistingFiles, bool ThrowOnError)
        {
            // For LocalDB a bare instance name is given the prefix, so "OF" becomes "(localdb)\OF"
            // for the connection and the messages.
            if (Type == ServerType.SqlServerExpressLocalDb && !IsLocalDb(Server))
                Server = cLocalDbPrefix + Server;
            // File names come from DbName: "OF_Muster" in "D:\DB" gives "D:\DB\OF_MusterData.ofdb"
            // and "D:\DB\OF_MusterLog.lfd".
            var dataFile = CreateFullUserDbFileName(DatenDirectory, DbName);
            var logFile = CreateFullUserDbLogFileName(DatenDirectory, DbName);
            try
            {
                var created = WithMaster(Type, Server, con =>
                {
                    // An existing database ends the work with no directory created and no undo
                    // step, and still counts as success.
                    using (var exists = Command(con, "SELECT COUNT(*) FROM sys.databases WHERE name = @db", ("@db", DbName)))
                        if (Convert.ToInt32(exists.ExecuteScalar()) > 0)
                            return false;
                    Directory.CreateDirectory(DatenDirectory);
                    // QUOTENAME brackets the database and logical names and wraps the paths in
                    // single quotes with inner quotes doubled, so the values become text in the
                    // CREATE statement. The logical names are DbName plus "_Data" and "_Log".
                    var sql = "DECLARE @sql nvarchar(max) = N'CREATE DATABASE ' + QUOTENAME(@db) + N' ON PRIMARY (NAME = ' + QUOTENAME(@db + N'_Data') + N', FILENAME = ' + QUOTENAME(@data, '''') + N')"
                        + " LOG ON (NAME = ' + QUOTENAME(@db + N'_Log') + N', FILENAME = ' + QUOTENAME(@log, '''') + N')' + CASE WHEN @attach = 1 THEN N' FOR ATTACH' ELSE N'' END; EXEC (@sql);";
                    // FOR ATTACH is added only when attaching was requested and the data file
                    // exists on this process's file system; otherwise new files are created.
                    using (var cmd = Command(con, sql, ("@db", DbName), ("@data", dataFile), ("@log", logFile), ("@attach", AttachExistingFiles && File.Exists(dataFile) ? 1 : 0)))
                        cmd.ExecuteNonQuery();
                    return true;
                });
                if (created)
                {
                    Feedback?.SendMessage($"Datenbank {DbName} auf {Server} angelegt.", KitMessageType.Done);
                    // The undo step is pushed only after a new database was created, so undoing
                    // never drops one that existed before. It closes other connections and does
                    // not throw.
                    UndoActions?.Push(() => DeleteDataBase(Type, Server, DbName, true, false));
                }
                else
                    Feedback?.SendMessage($"Datenbank {DbName} existiert bereits auf {Server}.", KitMessageType.Done);
                // DbName is returned whether the database was created or already existed; null
                // means failure only when ThrowOnError is false.
                return DbName;
            }
            catch (Exception ex)
            {
                Feedback?.SendMessage($"Datenbank {DbName} konnte auf {Server} nicht angelegt werden: {ex.Message}", KitMessageType.Error);
                if (ThrowOnError)
                    throw;
                return null;
            }
        }

        /// <summary>
        /// Löscht die Datenbank (mit ihren Dateien). CloseConnections trennt vorher alle anderen
        /// Verbindungen. Fehler liefern false, mit ThrowOnError werden sie weitergeworfen.
        /// </summary>
        public static bool DeleteDataBase(ServerType Type, string Server, string DbName, bool CloseConnections, bool ThrowOnError)
        {
            try
            {
                return WithMaster(Type, Server, con =>
                {
                    // DB_ID makes a missing database a no-op that still returns true. With @close,
                    // SINGLE_USER WITH ROLLBACK IMMEDIATE rolls back and disconnects the other
                    // sessions so the DROP is not blocked by them.
                    var sql = "IF DB_ID(@db) IS NOT NULL BEGIN DECLARE @sql nvarchar(max) = "
                        + "CASE WHEN @close = 1 THEN N'ALTER DATABASE ' + QUOTENAME(@db) + N' SET SINGLE_USER WITH ROLLBACK IMMEDIATE; ' ELSE N'' END"
                        + " + N'DROP DATABASE ' + QUOTENAME(@db); EXEC (@sql); END";
                    using (var cmd = Command(con, sql, ("@db", DbName), ("@close", CloseConnections ? 1 : 0)))
                        cmd.ExecuteNonQuery();
                    return true;
                });
            }
            catch (Exception ex)
            {
                Trace.TraceError($"Datenbank {DbName} auf {Server} konnte nicht gelöscht werden: {ex}");
                if (ThrowOnError)
                    throw;
                return false;
            }
        }

        /// <summary>
        /// Koppelt die Datenbank vom Server ab; die Dateien bleiben liegen. Der Rückgängig-Schritt
        /// hängt sie mit denselben Dateien wieder an.
        /// </summary>
        public static bool DetachDataBase(IMandantDbInfo Info, UndoActions UndoActions)
        {
            try
            {
                var files = WithMaster(Info.ServerType, Info.Server, con =>
                {
                    // The file list is read before detaching, because afterwards the server no
                    // longer lists the files and the undo step needs them to reattach.
                    var list = ReadDbFiles(con, Info.DbName);
                    // Other sessions are forced out with SINGLE_USER and ROLLBACK IMMEDIATE before
                    // sp_detach_db.
                    var sql = "DECLARE @sql nvarchar(max) = N'ALTER DATABASE ' + QUOTENAME(@db) + N' SET SINGLE_USER WITH ROLLBACK IMMEDIATE'; EXEC (@sql); EXEC master.dbo.sp_detach_db @dbname = @db;";
                    using (var cmd = Command(con, sql, ("@db", Info.DbName)))
                        cmd.ExecuteNonQuery();
                    return list;
                });
                // The undo step is pushed only after a successful detach and reattaches the same
                // captured file list under the same name.
                UndoActions?.Push(() => AttachDataBase(Info.ServerType, Info.Server, Info.DbName, files));
                return true;
            }
            catch (Exception ex)
            {
                Trace.TraceError($"Datenbank {Info.DbName} konnte nicht abgekoppelt werden: {ex}");
                return false;
            }
        }

        private static bool AttachDataBase(ServerType Type, string Server, string DbName, IList<string> Files)
        {
            // The data file is the first name without the log suffix, or else the first file; an
            // empty list makes First throw. The log is the first name with the suffix, or null.
            var data = Files.FirstOrDefault(f => !f.EndsWith(cLogFileSuffix, StringComparison.OrdinalIgnoreCase)) ?? Files.First();
            var log = Files.FirstOrDefault(f => f.EndsWith(cLogFileSuffix, StringComparison.OrdinalIgnoreCase));
            return WithMaster(Type, Server, con =>
            {
                // When no log file was found, the CASE leaves out the log clause and only the data
                // file is passed to FOR ATTACH.
                var sql = "DECLARE @sql nvarchar(max) = N'CREATE DATABASE ' + QUOTENAME(@db) + N' ON (FILENAME = ' + QUOTENAME(@data, '''') + N')'"
                    + " + CASE WHEN @log IS NULL THEN N'' ELSE N', (FILENAME = ' + QUOTENAME(@log, '''') + N')' END + N' FOR ATTACH'; EXEC (@sql);";
                using (var cmd = Command(con, sql, ("@db", DbName), ("@data", data), ("@log", log)))
                    cmd.ExecuteNonQuery();
                return true;
            });
        }

        /// <summary>
        /// Die anderen Verbindungen zur Datenbank des Mandanten (Sitzung, Anmeldung, Rechner,
        /// Programm).
        /// </summary>
        public static DataTable GetConnections2Mandant(IMandantDbInfo Info)
        {
            return WithMaster(Info.ServerType, Info.Server, con =>
            {
                // @@SPID excludes this query's own session, so only other connections are listed.
                using (var cmd = Command(con, "SELECT session_id, login_name, host_name, program_name FROM sys.dm_exec_sessions WHERE database_id = DB_ID(@db) AND session_id <> @@SPID", ("@db", Info.DbName)))
                using (var reader = cmd.ExecuteReader())
                {
                    var table = new DataTable("Connections");
                    // The rows are loaded into the table before the reader and the connection
                    // close, so the returned table stays usable.
                    table.Load(reader);
                    return table;
                }
            });
        }

        /// <summary>
        /// Beendet alle anderen Verbindungen zur Datenbank; message nennt den Fehler.
        /// </summary>
        public static bool KillConnections2Db(IMandantDbInfo Info, out string message)
        {
            message = null;
            try
            {
                WithMaster(Info.ServerType, Info.Server, con =>
                {
                    // The SELECT appends one KILL per matching session, e.g. sessions 53 and 60
                    // give "KILL 53; KILL 60; ". Without other sessions @sql stays empty. The own
                    // session is excluded.
                    var sql = "DECLARE @sql nvarchar(max) = N''; SELECT @sql = @sql + N'KILL ' + CAST(session_id AS nvarchar(10)) + N'; ' FROM sys.dm_exec_sessions"
                        + " WHERE database_id = DB_ID(@db) AND session_id <> @@SPID; EXEC (@sql);";
                    using (var cmd = Command(con, sql, ("@db", Info.DbName)))
                        cmd.ExecuteNonQuery();
                    return true;
                });
                // The value from WithMaster is ignored. Reaching this line means the batch ran
                // without error, and message stays null.
                return true;
            }
            catch (Exception ex)
            {
                message = $"Die Verbindungen zur Datenbank {Info.DbName} konnten nicht beendet werden: {ex.Message}";
                return false;
            }
        }
        #endregion
    }
}
