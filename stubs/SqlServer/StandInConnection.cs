// Stand-in für Microsoft SQL Server / MS Access (stubs/SqlServer): die Verbindung. Sie liest die
// Verbindungszeichenfolge des SQL Servers (Data Source, Initial Catalog/Database, AttachDbFilename,
// ...) oder von Access (Provider=...;Data Source=Datei.mdb), findet über StandInServer die SQLite-Datei
// und öffnet sie mit Mono.Data.Sqlite; die eigentliche Arbeit tut die SqliteConnection. Geschlossene
// Verbindungen hält sie wie SqlClient je Datei bereit (Pooling=false schaltet das ab).
// Dazu hängt sie die Katalog-Datenbanken "sys" und "INFORMATION_SCHEMA" an (StandInCatalog).
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Reflection;
using System.Threading;
using Mono.Data.Sqlite;

namespace IxvoTia.Stubs.SqlServer
{
    /// <summary>Was die Verbindungszeichenfolge nennt.</summary>
    internal sealed class StandInConnectionInfo
    {
        public bool IsAccess;
        public string AccessFile;
        public string Server;
        public string Database;
        public string AttachFile;
        public int Timeout = 15;

        public static StandInConnectionInfo Parse(string ConnectionString)
        {
            var info = new StandInConnectionInfo();
            var b = new DbConnectionStringBuilder { ConnectionString = ConnectionString ?? string.Empty };
            Func<string[], string> get = keys =>
            {
                foreach (var k in keys)
                    if (b.TryGetValue(k, out object v) && v != null && v.ToString().Length > 0)
                        return v.ToString();
                return null;
            };
            info.IsAccess = get(new[] { "Provider" }) != null;
            string source = get(new[] { "Data Source", "Server", "Address", "Addr", "Network Address", "DBQ" });
            if (info.IsAccess)
                info.AccessFile = source;
            else
                info.Server = source;
            info.Database = get(new[] { "Initial Catalog", "Database" });
            info.AttachFile = get(new[] { "AttachDbFilename", "Extended Properties", "Initial File Name" });
            if (int.TryParse(get(new[] { "Connect Timeout", "Connection Timeout", "Timeout" }), out int timeout))
                info.Timeout = timeout;
            return info;
        }
    }

    public sealed class StandInConnection : DbConnection, IDialectContext
    {
        private static int SpidCounter = 50;

        private string connectionString = string.Empty;
        private StandInConnectionInfo info = new StandInConnectionInfo();
        private SqliteConnection inner;
        private string file;
        private readonly int spid = Interlocked.Increment(ref SpidCounter);

        internal StandInCatalog Catalog;
        internal Dictionary<string, long> FilledVersions = new Dictionary<string, long>(StringComparer.OrdinalIgnoreCase);
        internal StandInTransaction CurrentTransaction;

        static StandInConnection()
        {
            StandInFunctions.Register();
        }

        public StandInConnection() { }

        internal SqliteConnection Inner
        {
            get
            {
                if (host != null)
                    return host.Inner;
                if (fremd != null && FremdGilt())
                    return fremd;
                if (inner == null || inner.State != ConnectionState.Open)
                    throw new InvalidOperationException("Die Verbindung ist nicht geöffnet.");
                return inner;
            }
        }

        public override string ConnectionString
        {
            get => connectionString;
            set
            {
                if (State != ConnectionState.Closed)
                    throw new InvalidOperationException("Die Verbindungszeichenfolge kann nur bei geschlossener Verbindung geändert werden.");
                connectionString = value ?? string.Empty;
                info = StandInConnectionInfo.Parse(connectionString);
            }
        }

        public override int ConnectionTimeout => info.Timeout;

        public override string Database
        {
            get
            {
                if (info.IsAccess) return Path.GetFileNameWithoutExtension(info.AccessFile ?? string.Empty);
                if (!string.IsNullOrEmpty(info.Database)) return info.Database;
                return string.IsNullOrEmpty(info.AttachFile) ? StandInServer.MasterName : Path.GetFullPath(StandInServer.LocalPath(info.AttachFile));
            }
        }

        public override string DataSource => info.IsAccess ? info.AccessFile : info.Server;

        /// <summary>Die SQLite-Datei der geöffneten Verbindung.</summary>
        public string FileName => file;

        public override string ServerVersion => inner != null && inner.State == ConnectionState.Open ? inner.ServerVersion : SqliteConnection.SQLiteVersion;

        public override ConnectionState State => inner == null ? ConnectionState.Closed : inner.State;

        #region Pool

        /// <summary>
        /// Wie SqlClient hält der Stand-in geschlossene Verbindungen je Datei bereit (Pooling=false schaltet
        /// das ab): das Programm öffnet und schließt für jeden Befehl, und eine bereitgehaltene Verbindung
        /// behält ihre gefüllten Katalogtabellen.
        /// </summary>
        private sealed class Pooled
        {
            public SqliteConnection Inner;
            public Dictionary<string, long> Filled;
            public StandInCatalog Catalog;
        }

        private const int PoolSize = 16;
        private static readonly Dictionary<string, Stack<Pooled>> Pool = new Dictionary<string, Stack<Pooled>>(StringComparer.Ordinal);

        private static string PoolKey(string File) => Path.GetFullPath(File);

        private bool Pooling
        {
            get
            {
                var b = new DbConnectionStringBuilder { ConnectionString = connectionString };
                return !(b.TryGetValue("Pooling", out object value) && string.Equals(Convert.ToString(value), "false", StringComparison.OrdinalIgnoreCase));
            }
        }

        /// <summary>Schließt die bereitgehaltenen Verbindungen einer Datei (vor Löschen, Abkoppeln, Wiederherstellen).</summary>
        internal static void ClearPool(string File)
        {
            if (string.IsNullOrEmpty(File))
                return;
            Stack<Pooled> stack;
            lock (Pool)
            {
                if (!Pool.TryGetValue(PoolKey(File), out stack))
                    return;
                Pool.Remove(PoolKey(File));
            }
            foreach (var pooled in stack)
                pooled.Inner.Dispose();
        }

        #endregion

        public override void Open()
        {
            if (State == ConnectionState.Open)
                throw new InvalidOperationException("Die Verbindung ist bereits geöffnet.");
            file = StandInServer.ResolveFile(info);
            if (Pooling)
            {
                Pooled pooled = null;
                lock (Pool)
                    if (Pool.TryGetValue(PoolKey(file), out var stack) && stack.Count > 0)
                        pooled = stack.Pop();
                if (pooled != null && pooled.Inner.State == ConnectionState.Open)
                {
                    inner = pooled.Inner;
                    FilledVersions = pooled.Filled;
                    Catalog = pooled.Catalog;
                    OnStateChange(new StateChangeEventArgs(ConnectionState.Closed, ConnectionState.Open));
                    return;
                }
            }
            var con = new SqliteConnection("Data Source=" + file + ";Version=3;Default Timeout=" + Math.Max(info.Timeout, 5) + ";");
            con.Open();
            try
            {
                using (var cmd = con.CreateCommand())
                {
                    // Warten statt sofort "database is locked", wenn eine andere Verbindung schreibt.
                    cmd.CommandText = "PRAGMA busy_timeout = " + (Math.Max(info.Timeout, 5) * 1000);
                    cmd.ExecuteNonQuery();
                }
                StandInCatalog.Attach(con);
            }
            catch
            {
                con.Dispose();
                throw;
            }
            inner = con;
            Catalog = null;
            FilledVersions = new Dictionary<string, long>(StringComparer.OrdinalIgnoreCase);
            OnStateChange(new StateChangeEventArgs(ConnectionState.Closed, ConnectionState.Open));
        }

        public override void Close()
        {
            if (inner == null)
                return;
            var con = inner;
            var tx = CurrentTransaction;
            if (tx != null)
            {
                // Eine offene Transaktion endet mit dem Schließen (wie beim SQL Server).
                try { tx.Rollback(); } catch (Exception) { }
            }
            Leave();
            inner = null;
            CurrentTransaction = null;
            bool keep = false;
            if (tx == null && Pooling && con.State == ConnectionState.Open)
            {
                lock (Pool)
                {
                    if (!Pool.TryGetValue(PoolKey(file), out var stack))
                        Pool[PoolKey(file)] = stack = new Stack<Pooled>();
                    if (stack.Count < PoolSize)
                    {
                        stack.Push(new Pooled { Inner = con, Filled = FilledVersions, Catalog = Catalog });
                        keep = true;
                    }
                }
            }
            if (!keep)
                con.Dispose();
            OnStateChange(new StateChangeEventArgs(ConnectionState.Open, ConnectionState.Closed));
        }

        public override void ChangeDatabase(string databaseName)
        {
            bool open = State == ConnectionState.Open;
            if (open) Close();
            var b = new DbConnectionStringBuilder { ConnectionString = connectionString };
            b.Remove("Database");
            b["Initial Catalog"] = databaseName;
            ConnectionString = b.ConnectionString;
            if (open) Open();
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            if (CurrentTransaction != null)
                throw new InvalidOperationException("Die Verbindung hat bereits eine Transaktion; parallele Transaktionen gibt es nicht.");
            if (host != null || fremd != null && FremdGilt())
                return CurrentTransaction = new StandInTransaction(this, isolationLevel);
            // SQLite kennt nur serialisierbare Transaktionen. ReadCommitted liest wie beim SQL Server ohne bleibende Lesesperre: die
            // SQLite-Transaktion beginnt erst vor dem ersten Schreiben, sofort (BeforeWrite). Eine verzögerte hielte ab dem ersten
            // Lesen die Lesesperre der Datei, und zwei solche Schreiber warteten bis zum Timeout aufeinander (der Refresh nach dem
            // Speichern schließt seine auf einem anderen Faden, während dort die nächste schreiben will). Alles andere sofort.
            bool readCommitted = isolationLevel == IsolationLevel.ReadCommitted || isolationLevel == IsolationLevel.Unspecified;
            var tx = new StandInTransaction(this, readCommitted ? null : Inner.BeginTransaction(IsolationLevel.Serializable), isolationLevel);
            CurrentTransaction = tx;
            if (!readCommitted)
                BeforeWrite();
            return tx;
        }

        #region Schreibsperre

        // SQLite läßt je Datei nur einen Schreiber zu, der SQL Server sperrt Zeilen: schreibt eine Verbindung in eine andere
        // Tabelle, während eine zweite Verbindung desselben Fadens eine offene Transaktion mit Schreibsperre hält (der
        // Nummernkreis hält seinen Zähler so und schreibt seine Sperre über eine Hilfsverbindung), läuft sie beim SQL Server
        // weiter, bei SQLite wartete sie auf sich selbst ("database is locked"). Sie tritt dann der Transaktion jener
        // Verbindung bei: ihre Befehle laufen bis zu deren Ende über deren SQLite-Verbindung, eine eigene Transaktion als
        // Sicherungspunkt darin. Verbindungen anderer Fäden warten wie bisher (busy_timeout).
        // Ebenso über die Grenze einer AppDomain (das Plug-in hält den Nummernkreis, der Datenbank-Manager in KIT_Required
        // schreibt die Person auf demselben Faden): der Schreiber nennt Faden und SQLite-Handle in den Daten der
        // Standard-Domäne, die Verbindung der anderen Domäne arbeitet über eine eigene SqliteConnection auf diesem Handle.
        private static readonly Dictionary<string, StandInConnection> Writers = new Dictionary<string, StandInConnection>(StringComparer.Ordinal);
        private StandInConnection host;
        private readonly List<StandInConnection> guests = new List<StandInConnection>();
        private int writerThread;

        /// <summary>Vor einer schreibenden Anweisung: Schreibsperre merken oder der Transaktion des Schreibers beitreten.</summary>
        internal void BeforeWrite()
        {
            if (host != null || fremd != null || file == null)
                return;
            StandInConnection writer;
            string fremder = Prozess.GetData(ProzessKey) as string;
            lock (Writers)
                Writers.TryGetValue(PoolKey(file), out writer);
            if (writer == null && fremder == null && CurrentTransaction != null)
            {
                // Auf die Schreibsperre der Datei nicht unter lock (Writers) warten: ihr Halter (ein anderer Faden) braucht
                // das Wörterbuch, um seine Transaktion zu beenden oder eine Verbindung zu schließen.
                CurrentTransaction.Begin();
                lock (Writers)
                {
                    Writers[PoolKey(file)] = this;
                    writerThread = Thread.CurrentThread.ManagedThreadId;
                    Prozess.SetData(ProzessKey, writerThread + "|" + Handle(inner).ToInt64());
                }
                return;
            }
            if (writer == null && fremder != null && fremder.StartsWith(Thread.CurrentThread.ManagedThreadId + "|"))
            {
                fremd = new SqliteConnection("Data Source=:memory:");
                fremd.Open();
                Handle(fremd, new IntPtr(long.Parse(fremder.Substring(fremder.IndexOf('|') + 1))));
                fremdWert = fremder;
                CurrentTransaction?.Join();
                return;
            }
            if (writer == null || writer == this || writer.writerThread != Thread.CurrentThread.ManagedThreadId)
            {
                CurrentTransaction?.Begin();
                return;
            }
            // Nur einem Schreiber beitreten, dessen Transaktion noch läuft: ein anderer Faden kann sie eben beenden (der Refresh
            // nach dem Speichern); trat sie nach deren Ende bei, bliebe ihr Sicherungspunkt als Transaktion mit Schreibsperre offen.
            lock (Writers)
                if (Writers.TryGetValue(PoolKey(file), out var noch) && noch == writer)
                {
                    host = writer;
                    writer.guests.Add(this);
                    CurrentTransaction?.Join();
                    return;
                }
            CurrentTransaction?.Begin();
        }

        /// <summary>Die SQLite-Transaktion, in der ein Befehl dieser Verbindung läuft.</summary>
        internal SqliteTransaction SqliteTransaction(StandInTransaction Transaction) => host != null ? host.CurrentTransaction?.Inner : fremd != null ? null : Transaction?.Inner;

        private static readonly AppDomain Prozess = (AppDomain)typeof(AppDomain).GetProperty("DefaultDomain", BindingFlags.NonPublic | BindingFlags.Static)?.GetValue(null) ?? AppDomain.CurrentDomain;
        private string ProzessKey => "IxvoTia.Stubs.SqlServer.Schreiber:" + PoolKey(file);
        private SqliteConnection fremd;
        private string fremdWert;

        private static readonly FieldInfo SqlFeld = typeof(SqliteConnection).GetField("_sql", BindingFlags.NonPublic | BindingFlags.Instance);

        /// <summary>Das SQLite-Handle einer SqliteConnection (Mono.Data.Sqlite: _sql._sql); mit Neu: dieses statt dessen, das alte verworfen.</summary>
        private static IntPtr Handle(SqliteConnection Connection, IntPtr? Neu = null)
        {
            object sqlite3 = SqlFeld.GetValue(Connection);
            FieldInfo feld = sqlite3.GetType().GetField("_sql", BindingFlags.NonPublic | BindingFlags.Instance);
            object handle = feld.GetValue(sqlite3);
            if (Neu == null)
                return (IntPtr)handle.GetType().GetMethod("op_Implicit", new[] { handle.GetType() }).Invoke(null, new[] { handle });
            // Die eigene :memory:-Verbindung wird geschlossen, das fremde Handle nie (als ungültig markiert, bevor es freigegeben wird).
            feld.SetValue(sqlite3, handle.GetType().GetMethod("op_Implicit", new[] { typeof(IntPtr) }).Invoke(null, new object[] { Neu.Value }));
            handle.GetType().GetMethod("Dispose", Type.EmptyTypes).Invoke(handle, null);
            return Neu.Value;
        }

        /// <summary>Ob der Schreiber der anderen Domäne seine Transaktion noch hält; sonst verläßt die Verbindung sie.</summary>
        private bool FremdGilt()
        {
            if (Prozess.GetData(ProzessKey) as string == fremdWert)
                return true;
            FremdVerlassen();
            CurrentTransaction?.HostEnded();
            return false;
        }

        private void FremdVerlassen()
        {
            if (fremd == null)
                return;
            object handle = SqlFeld.GetValue(fremd).GetType().GetField("_sql", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(SqlFeld.GetValue(fremd));
            handle.GetType().GetMethod("SetHandleAsInvalid").Invoke(handle, null);
            fremd.Dispose();
            fremd = null;
        }

        /// <summary>Die Transaktion dieser Verbindung ist beendet: ihre Schreibsperre und die beigetretenen Verbindungen frei.</summary>
        internal void TransactionEnded()
        {
            lock (Writers)
            {
                if (file != null && Writers.TryGetValue(PoolKey(file), out var writer) && writer == this)
                {
                    Writers.Remove(PoolKey(file));
                    Prozess.SetData(ProzessKey, null);
                }
                foreach (var guest in guests)
                {
                    guest.host = null;
                    guest.CurrentTransaction?.HostEnded();
                }
                guests.Clear();
            }
        }

        private void Leave()
        {
            TransactionEnded();
            FremdVerlassen();
            host?.guests.Remove(this);
            host = null;
        }

        #endregion

        protected override DbCommand CreateDbCommand() => new StandInCommand { Connection = this };

        protected override DbProviderFactory DbProviderFactory => SqlServerStandInFactory.Instance;

        public override DataTable GetSchema() => GetSchema("MetaDataCollections");

        public override DataTable GetSchema(string collectionName) => GetSchema(collectionName, null);

        public override DataTable GetSchema(string collectionName, string[] restrictionValues)
        {
            switch ((collectionName ?? string.Empty).ToUpperInvariant())
            {
                case "METADATACOLLECTIONS":
                case "DATASOURCEINFORMATION":
                case "DATATYPES":
                case "RESERVEDWORDS":
                case "RESTRICTIONS":
                    // Angaben über den Provider selbst (Parameterform usw., vom CommandBuilder gelesen): die von SQLite.
                    return Inner.GetSchema(collectionName, restrictionValues);
            }
            using (var cmd = new StandInCommand { Connection = this, Transaction = CurrentTransaction })
                return StandInCatalog.Read(cmd, true).GetSchema(collectionName, restrictionValues, Database);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Close();
            base.Dispose(disposing);
        }

        #region IDialectContext

        string IDialectContext.DatabaseName => Database;

        string IDialectContext.ServerProperty(string Name)
        {
            switch ((Name ?? string.Empty).ToLowerInvariant())
            {
                case "productversion": return SqliteConnection.SQLiteVersion;
                case "edition": return "SQLite (Stand-in)";
                case "machinename":
                case "servername": return Environment.MachineName;
                case "instancedefaultdatapath":
                case "instancedefaultlogpath": return StandInServer.Folder + Path.DirectorySeparatorChar;
                default: return null;
            }
        }

        string IDialectContext.DatabaseUpdateability
        {
            get
            {
                bool readOnly = file != null && File.Exists(file) && (File.GetAttributes(file) & FileAttributes.ReadOnly) != 0;
                return readOnly ? "READ_ONLY" : "READ_WRITE";
            }
        }

        int IDialectContext.Spid => spid;

        #endregion
    }
}
