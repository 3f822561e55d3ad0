/*
 * Gives the program database access through ADO.NET for several database kinds, choosing the
 * provider factory from the database kind and stripping any "#Type#" prefix from the connection
 * key in New. Each instance owns one connection, guarded by SyncRoot: Run opens it for a single
 * command and closes it again, unless a transaction holds it open. Nested callers share one
 * transaction by registration count, and calls queued meanwhile run once it ends. Commands take
 * positional parameters or ready DbParameter objects, and UpdateDataTable writes DataTable changes
 * back through a command builder. Static helpers probe a connection without keeping an instance,
 * and failures are reported through the Message and ErrorMessage events before being rethrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Logon;
using SimmoTech.Utils.Data;

namespace IxvoTia.OfficeKit.Data
{
    /// <summary>
    /// Datenzugriff über ADO.NET: die Fabrik des Providers kommt aus
    /// <see cref="DbProviderFactories.GetFactory(string)"/> mit dem Namen aus
    /// <see cref="DataBaseTypeProperties.GetDbProvider"/>.
    /// </summary>
    public partial class DbAccessHelpers : IDbAccessHelpers
    {
        #region Typen

        /// <summary>
        /// ID comes from a counter shared by all instances and raised atomically, so each message
        /// in the process gets its own number.
        /// </summary>
        public delegate void DbAccessMessageHandler(int ID, DbMessage Message);
        /// <summary>
        /// Signature of the per-row callback that UpdateDataTable accepts; it is called once for
        /// every row the adapter writes.
        /// </summary>
        public delegate void KITRowUpdatedEventHandler(object sender, KITRowUpdatedEventArgs e);

        /// <summary>Eine Meldung des Datenzugriffs.</summary>
        [Serializable]
        public class DbMessage : KitMessage
        {
            /// <summary>
            /// Passes all four values on to KitMessage unchanged; SendMessage builds one of these
            /// for every report.
            /// </summary>
            public DbMessage(string Message, string Context, string DebugInfo, KitMessageType Type)
                : base(Message, Context, DebugInfo, Type)
            {
            }
        }

        /// <summary>
        /// Thrown by this class for its own refusals: no connection data in New, blocked new
        /// connections in Open, a transaction that cannot begin, and a provider without a
        /// RowUpdated event.
        /// </summary>
        [Serializable]
        public class DbAccessHelperException : Exception
        {
            public DbAccessHelperException(string Message) : base(Message) { }
            public DbAccessHelperException(string Message, Exception Inner) : base(Message, Inner) { }
            /// <summary>
            /// Deserialization constructor, which a [Serializable] exception needs in order to be
            /// rebuilt from SerializationInfo.
            /// </summary>
            protected DbAccessHelperException(SerializationInfo info, StreamingContext context) : base(info, context) { }
        }

        /// <summary>
        /// Ein Wert, der als SQL-Text unverändert in INSERT/UPDATE eingesetzt wird
        /// (z.B. "CURRENT_TIMESTAMP"), statt als Parameter übergeben zu werden.
        /// </summary>
        [Serializable]
        public sealed class SqlInjection
        {
            /// <summary>
            /// AppendValue writes this text into the statement where a parameter name would
            /// otherwise stand, so it is never passed as a value.
            /// </summary>
            public readonly string Sql;
            public SqlInjection(string Sql) { this.Sql = Sql; }
            /// <summary>
            /// Returns the bare SQL text, so the object reads as SQL wherever it is turned into a
            /// string.
            /// </summary>
            public override string ToString() { return Sql; }
        }

        /// <summary>Nach dem Schreiben einer Zeile; bei INSERT mit dem neuen Schlüssel der Datenbank.</summary>
        public class KITRowUpdatedEventArgs : EventArgs
        {
            /// <summary>
            /// DbPrimaryKeyAfterInsert holds whatever GetKeyAfterInsert found, which is null for
            /// updates, deletes, failed rows and inserts that produced no key.
            /// </summary>
            public KITRowUpdatedEventArgs(RowUpdatedEventArgs EventArgs, object DbPrimaryKeyAfterInsert)
            {
                this.EventArgs = EventArgs;
                this.DbPrimaryKeyAfterInsert = DbPrimaryKeyAfterInsert;
            }
            public RowUpdatedEventArgs EventArgs { get; private set; }
            public object DbPrimaryKeyAfterInsert { get; private set; }
        }

        /// <summary>Vor dem Schreiben einer Zeile.</summary>
        public class KITRowUpdatingEventArgs : EventArgs
        {
            /// <summary>
            /// Wraps the provider's RowUpdatingEventArgs unchanged.
            /// </summary>
            public KITRowUpdatingEventArgs(RowUpdatingEventArgs EventArgs) { this.EventArgs = EventArgs; }
            public RowUpdatingEventArgs EventArgs { get; private set; }
        }

        #endregion

        #region Statisch

        /// <summary>
        /// Legt einen Zugriff an. Ist DbType unbekannt, wird die Art aus dem Verbindungsschlüssel
        /// ermittelt ("#DbType#..." oder die Form der Verbindungszeichenfolge).
        /// </summary>
        public static IDbAccessHelpers New(string Name, string ConnectionString, DataBaseTypes DbType)
        {
            // The split always runs, even when DbType is given, because a "#Type#" prefix must be
            // removed before the string reaches the provider. Example: "#SqlServer#Data
            // Source=srv" gives SqlServer and "Data Source=srv".
            string conString;
            DataBaseTypes found = DataBaseTypeProperties.SplitConnectionKey(ConnectionString, out conString);
            // A DbType passed in explicitly wins over the one named in the key.
            if (DbType == DataBaseTypes.Unknown)
                DbType = found;
            // Unknown survives the split only when the key, or whatever follows its "#...#"
            // prefix, is empty.
            if (DbType == DataBaseTypes.Unknown)
                throw new DbAccessHelperException("Datenbankzugriff '" + Name + "': keine Verbindungsangabe!");
            // The constructor resolves the provider factory and creates a closed connection;
            // nothing is opened yet.
            return new DbAccessHelpers(Name, conString, DbType);
        }

        /// <summary>Ein Zugriff, dessen Datenbankart aus der Verbindungszeichenfolge folgt.</summary>
        public static IDbAccessHelpers New(string Name, string ConnectionString)
        {
            // Passing Unknown lets the key or the form of the connection string decide the kind.
            return New(Name, ConnectionString, DataBaseTypes.Unknown);
        }

        /// <summary>Die aktuelle Zeit für Zeitstempel in der Datenbank.</summary>
        public static DateTime Db_NOW => DateTime.Now;

        /// <summary>Die aktuelle Zeit auf ganze Sekunden gekürzt (Access speichert keine Bruchteile).</summary>
        public static DateTime Db_Now_Short
        {
            get
            {
                DateTime now = DateTime.Now;
                // Subtracting the remainder below one second drops the fraction, and Kind is kept.
                // Example: 12,345,678 ticks lose 2,345,678 and become 10,000,000, which is exactly
                // one second.
                return new DateTime(now.Ticks - now.Ticks % TimeSpan.TicksPerSecond, now.Kind);
            }
        }

        /// <summary>
        /// Access schreibt verzögert ("lazy write"): andere Verbindungen sehen Änderungen erst nach
        /// einer Weile. Wartet die Zeit nur, wenn die Hauptdatenbank eine Access-Datenbank ist.
        /// </summary>
        public static void MainDbWaitLazyWrite(int Milliseconds)
        {
            // If looking up the main database kind fails, IsMainDbLazyWrite returns false and no
            // wait happens.
            if (IsMainDbLazyWrite())
                Thread.Sleep(Milliseconds);
        }

        /// <summary>
        /// Prüft Condition, bis sie erfüllt ist, höchstens etwa TimeoutSeconds Sekunden lang, mit
        /// BlindTimeMS Millisekunden Pause zwischen den Versuchen. true, wenn sie erfüllt wurde.
        /// Wie oben nur bei einer Access-Hauptdatenbank; sonst ist das Geschriebene sofort sichtbar.
        /// </summary>
        public static bool MainDbWaitLazyWrite(int TimeoutSeconds, Func<bool> Condition, int BlindTimeMS)
        {
            // When the main database is not Access, this returns true at once without calling
            // Condition at all.
            if (!IsMainDbLazyWrite())
                return true;
            Stopwatch watch = Stopwatch.StartNew();
            while (true)
            {
                // Condition is checked before the time is tested, so it runs at least once even
                // when TimeoutSeconds is 0 or negative.
                if (Condition())
                    return true;
                // The limit is only checked between attempts, so the total time can exceed it by
                // about one pause plus one Condition call.
                if (watch.Elapsed.TotalSeconds >= TimeoutSeconds)
                    return false;
                // A pause of at least 1 ms is enforced, so a BlindTimeMS of 0 or less does not
                // make the loop spin. Example: TimeoutSeconds 2 with 500 ms pauses gives about
                // five checks.
                Thread.Sleep(Math.Max(1, BlindTimeMS));
            }
        }

        /// <summary>Solange true, öffnet kein Datenzugriff eine neue Verbindung (z.B. während einer Sicherung).</summary>
        public static bool BlockAllNewConnections { get; set; }

        /// <summary>Liefert den gemeinsamen Ordner der Installation (von der Anmeldung gesetzt).</summary>
        public static Func<string> GetGlobalShare { get; set; }

        /// <summary>
        /// true bei Fehlern, nach denen ein erneuter Versuch sinnvoll ist: Verklemmung (1205),
        /// Zeitüberschreitung (-2), abgerissene oder noch nicht bereite Verbindung, gesperrte Datei.
        /// </summary>
        public static bool UseRetryForDbException(Exception Exception)
        {
            // Walks the exception and each of its inner exceptions; the first match anywhere in
            // the chain decides.
            for (Exception ex = Exception; ex != null; ex = ex.InnerException)
            {
                // Every SqlError in the collection is tested, not just the first, so one listed
                // number among several errors is enough.
                if (ex is SqlException sql)
                    foreach (SqlError error in sql.Errors)
                        switch (error.Number)
                        {
                            case 1205: case -2: case 53: case 64: case 233: case 4060: case 10053: case 10054: case 10060: case 40613:
                                return true;
                        }
                // Applies to any DbException, including a SqlException that matched no listed
                // number: text containing "gesperrt" or "locked", in any letter case, counts as
                // retryable.
                if (ex is DbException && (ex.Message.IndexOf("gesperrt", StringComparison.OrdinalIgnoreCase) >= 0
                                          || ex.Message.IndexOf("locked", StringComparison.OrdinalIgnoreCase) >= 0))
                    return true;
            }
            // Nothing in the chain matched, so the caller should not retry.
            return false;
        }

        public static bool IsDbAvailable(DataBaseTypes DbType, string ConnectionString)
        {
            // Same check with the reason thrown away.
            return IsDbAvailable(DbType, ConnectionString, out _);
        }

        /// <summary>true, wenn sich die Datenbank öffnen läßt; sonst steht der Grund in Exception.</summary>
        public static bool IsDbAvailable(DataBaseTypes DbType, string ConnectionString, out Exception Exception)
        {
            Exception = null;
            try
            {
                // A throw-away instance; Dispose at the end of the using closes the connection
                // that Open opened.
                using (var db = (DbAccessHelpers)New("DbAvail", ConnectionString, DbType))
                {
                    db.Open();
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Any failure counts as unavailable, including one from New itself, such as a key
                // with no connection data or an unknown provider.
                Exception = ex;
                return false;
            }
        }

        /// <summary>
        /// true, wenn in die Datenbank geschrieben werden kann: bei SQL Server meldet die Datenbank
        /// READ_WRITE, bei Access ist die Datei nicht schreibgeschützt.
        /// </summary>
        public static bool IsDbWritable(DataBaseTypes DbType, string ConnectionString)
        {
            // Unlike IsDbAvailable, this catches nothing, so connection and query errors reach the
            // caller.
            using (var db = (DbAccessHelpers)New("DbWrite", ConnectionString, DbType))
            {
                switch (db.DbType)
                {
                    case DataBaseTypes.SqlServer:
                        // ExecuteScalarExt opens and closes the connection itself through Run. A
                        // result that is not a string, such as DBNull, compares unequal and gives
                        // false.
                        return string.Equals(db.ExecuteScalarExt("SELECT CONVERT(nvarchar(20), DATABASEPROPERTYEX(DB_NAME(), 'Updateability'))") as string, "READ_WRITE", StringComparison.OrdinalIgnoreCase);
                    case DataBaseTypes.MSAccess:
                        // The Access connection string is parsed generically, only to read the
                        // file path from "Data Source".
                        var builder = new DbConnectionStringBuilder { ConnectionString = db.ConnectionString };
                        string file = builder.TryGetValue("Data Source", out object source) ? source as string : null;
                        // Opening and then closing proves the file can be opened at all; a failure
                        // throws before the read-only test is made.
                        db.Open();
                        db.Close(true);
                        // No path in the string, or a file that does not exist, also gives false.
                        return !string.IsNullOrEmpty(file) && System.IO.File.Exists(file)
                               && (System.IO.File.GetAttributes(file) & System.IO.FileAttributes.ReadOnly) == 0;
                    // For the remaining kinds, a connection that opens is taken as writable.
                    default:
                        db.Open();
                        db.Close(true);
                        return true;
                }
            }
        }

        /// <summary>true, wenn die Datenbank eine Mandanten-Datenbank des Programms ist (TVersion mit dem KIT-Eintrag).</summary>
        public static bool IsMainDbCorrect(DataBaseTypes DbType, string ConnectionString)
        {
            try
            {
                // Counts TVersion rows whose CompanyId is "KIT": TestExistance builds "SELECT
                // COUNT(*) FROM [TVersion] WHERE [CompanyId]=@param0".
                using (IDbAccessHelpers db = New("DbCorrect", ConnectionString, DbType))
                    return db.TestExistance("TVersion", new[] { "CompanyId" }, "KIT");
            }
            catch (DbException)
            {
                // Only provider errors, such as a missing table, become false; other exceptions,
                // for example from New or from blocked connections, propagate.
                return false;
            }
        }

        /// <summary>
        /// true, wenn dieser Rechner ein Client ist: der Datenbank-Server läuft auf einem anderen
        /// Rechner. Eine Access-Datei oder ein lokaler Server ("(local)", ".", "localhost",
        /// "(localdb)", der eigene Rechnername) heißt: kein Client.
        /// </summary>
        public static bool IsClient(DataBaseTypes DbType, string ConnectionString)
        {
            // Same split and precedence as in New: an explicit DbType wins, otherwise the key
            // decides.
            DataBaseTypes found = DataBaseTypeProperties.SplitConnectionKey(ConnectionString, out string conString);
            if (DbType == DataBaseTypes.Unknown)
                DbType = found;
            // Access and every kind other than SQL Server are never treated as client
            // installations.
            if (DbType != DataBaseTypes.SqlServer)
                return false;
            // A missing Data Source becomes empty, which counts as local below.
            string server = new SqlConnectionStringBuilder(conString).DataSource ?? string.Empty;
            // Drops a protocol prefix. Example: "tcp:srv\SQL,1433" becomes "srv\SQL,1433".
            if (server.StartsWith("tcp:", StringComparison.OrdinalIgnoreCase) || server.StartsWith("np:", StringComparison.OrdinalIgnoreCase))
                server = server.Substring(server.IndexOf(':') + 1);
            // Keeps only the host before an instance name or a port. Example: "srv\SQL,1433" gives
            // "srv".
            string host = server.Split('\\', ',')[0].Trim();
            // The "(local" prefix covers both "(local)" and "(localdb)", and is compared without
            // regard to case.
            if (host.Length == 0 || host == "." || host.StartsWith("(local", StringComparison.OrdinalIgnoreCase))
                return false;
            return !string.Equals(host, "localhost", StringComparison.OrdinalIgnoreCase)
                && !string.Equals(host, "127.0.0.1", StringComparison.Ordinal)
                && !string.Equals(host, Environment.MachineName, StringComparison.OrdinalIgnoreCase);
        }

        private static bool IsMainDbLazyWrite()
        {
            // Any exception from the lookup reads as "not Access", so the lazy-write waits are
            // skipped rather than failing.
            try { return PrincipalAccess.GetMainDbType() == DataBaseTypes.MSAccess; }
            catch { return false; }
        }

        /// <summary>
        /// Schreibt die Bedingung im SQL der Datenbankart an sb an; Werte kommen als Parameter in
        /// Parameters (null: Werte stehen im Text).
        /// </summary>
        public static StringBuilder RenderSqlCondition(DataBaseTypes DbType, StringBuilder sb, SqlConditionObject<bool> Condition, List<object> Parameters = null)
        {
            // Typed wrapper for boolean conditions; the rendering itself happens in
            // RenderSqlConditionObject.
            return RenderSqlConditionObject(DbType, sb, Condition, Parameters);
        }

        public static StringBuilder RenderSqlConditionObject(DataBaseTypes DbType, StringBuilder sb, SqlConditionObject Condition, List<object> Parameters = null)
        {
            // The dialect is chosen by the attribute type passed to Render: Access gets its own,
            // and every other kind shares the WHERE one.
            if (DbType == DataBaseTypes.MSAccess)
                return Condition.Render<ACCESS_RenderingAttribute>(sb, Parameters);
            return Condition.Render<WHERE_RenderingAttribute>(sb, Parameters);
        }

        /// <summary>Schreibt einen Wert als SQL-Literal der Datenbankart an sb an.</summary>
        public static StringBuilder RenderSqlLiteral(DataBaseTypes DbType, StringBuilder sb, SqlConditionObject Literal)
        {
            // A null parameter list makes the value go into the text itself instead of becoming a
            // parameter.
            return RenderSqlConditionObject(DbType, sb, Literal, null);
        }

        #endregion

        #region Felder

        /// <summary>
        /// Static and shared by all instances; Interlocked.Increment in SendMessage keeps the ids
        /// unique across threads.
        /// </summary>
        private static int MessageCounter;

        /// <summary>
        /// Run holds this lock across open, command and close, so one instance executes one command
        /// at a time. The lock can be re-entered, so the nested Open and Close inside Run work.
        /// </summary>
        private readonly object SyncRoot = new object();
        private readonly DataBaseTypes DbType;
        private readonly string ConnectionString;
        private readonly DbProviderFactory Factory;
        /// <summary>
        /// The only connection of the instance. It is opened per call, or kept open for as long as
        /// a transaction exists.
        /// </summary>
        private DbConnection Connection;
        /// <summary>
        /// While this is set, CreateCommand enlists every command in it, and Close leaves the
        /// connection open.
        /// </summary>
        private DbTransaction Transaction;
        /// <summary>
        /// Number of open registrations. Only the first begins the transaction and only the last
        /// ends it.
        /// </summary>
        private int TransactionRegistrations;
        /// <summary>
        /// Sticky: a single rollback vote from any registration makes the whole transaction roll
        /// back at the end.
        /// </summary>
        private bool TransactionRollback;
        /// <summary>
        /// Remembers whether beginning the transaction opened the connection, so ending it closes
        /// the connection only in that case.
        /// </summary>
        private bool TransactionOpenedConnection;
        /// <summary>
        /// Calls queued by InitializationTransactionCall while a transaction is open. They are
        /// swapped out under the lock and run after it ends.
        /// </summary>
        private List<Func<IDbAccessHelpers, object>> TransactionEndCalls = new List<Func<IDbAccessHelpers, object>>();
        /// <summary>
        /// Starts at 1 for the owner. Each RegisterBackgroundJob adds one, and Dispose only tears
        /// down when the count reaches zero.
        /// </summary>
        private int Jobs = 1;
        /// <summary>
        /// Dispose compares this with the remaining registrations to tell whether only background
        /// jobs still hold the transaction.
        /// </summary>
        private int BackgroundJobs;
        private bool disposed;

        /// <summary>
        /// Receives every message, errors included.
        /// </summary>
        public event DbAccessMessageHandler Message;
        /// <summary>
        /// Receives error messages only, and gets them before Message does.
        /// </summary>
        public event DbAccessMessageHandler ErrorMessage;

        /// <summary>
        /// Protected, so callers obtain instances through New, which strips the key prefix first.
        /// The provider name may be overridden in appSettings through GetDbProvider.
        /// </summary>
        protected DbAccessHelpers(string Name, string ConnectionString, DataBaseTypes DbType)
        {
            this.Name = Name;
            this.ConnectionString = ConnectionString;
            this.DbType = DbType;
            Factory = DbProviderFactories.GetFactory(DataBaseTypeProperties.GetDbProvider(DbType));
            Connection = Factory.CreateConnection();
            // The connection is created closed; Open opens it when work needs it.
            Connection.ConnectionString = ConnectionString;
        }

        /// <summary>
        /// Used as the context of reports and as the object name in ObjectDisposedException.
        /// </summary>
        public string Name { get; private set; }

        public DataBaseTypes GetDbType() => DbType;

        #endregion

        #region Verbindung und Transaktion

        public bool IsAvailable()
        {
            try
            {
                // Open reports whether this call opened the connection; passing that to Close
                // leaves a connection that was already open, for example by a transaction,
                // untouched.
                bool opened = Open();
                Close(opened);
                return true;
            }
            catch (Exception)
            {
                // Any failure, including a disposed instance or blocked connections, gives false;
                // a failed open has already been reported by Open.
                return false;
            }
        }

        /// <summary>
        /// Returns true only if this call opened the connection. Callers pass that value to Close
        /// so that they close only what they opened.
        /// </summary>
        public bool Open()
        {
            lock (SyncRoot)
            {
                if (disposed) throw new ObjectDisposedException(Name);
                // An already open connection is reused even while BlockAllNewConnections is set,
                // so work already under way can continue.
                if (Connection.State == ConnectionState.Open)
                    return false;
                if (BlockAllNewConnections)
                    throw new DbAccessHelperException("Neue Datenbank-Verbindungen sind gerade gesperrt (" + Name + ").");
                // A connection in another state, such as Broken, is closed first, since ADO.NET
                // refuses to open a connection that is not closed.
                if (Connection.State != ConnectionState.Closed)
                    Connection.Close();
                try
                {
                    Connection.Open();
                }
                catch (Exception ex)
                {
                    // Reported with the exception, then rethrown unchanged.
                    SendMessage("Die Datenbank-Verbindung konnte nicht geöffnet werden: " + ex.Message, Name, KitMessageType.Error, ex);
                    throw;
                }
                return true;
            }
        }

        public void Close(bool CloseConnection)
        {
            lock (SyncRoot)
            {
                // Close(false) does nothing. The connection also stays open while a transaction
                // exists, and a disposed instance is left alone.
                if (CloseConnection && Transaction == null && !disposed)
                    Connection.Close();
            }
        }

        public void OpenTransaction()
        {
            // Turns a false result into an exception; the cause has already been reported by
            // OpenRegisterTransaction.
            if (!OpenRegisterTransaction())
                throw new DbAccessHelperException("Datenbank-Transaktion konnte nicht begonnen werden (" + Name + ")");
        }

        public void CloseTransaction(bool Commit)
        {
            // Has the same nested semantics: only the last close commits or rolls back.
            CloseUnregisterTransaction(Commit);
        }

        public bool OpenRegisterTransaction()
        {
            lock (SyncRoot)
            {
                // Only the first registration opens the connection and begins the transaction;
                // later ones only raise the count.
                if (TransactionRegistrations == 0)
                {
                    try
                    {
                        TransactionOpenedConnection = Open();
                        Transaction = Connection.BeginTransaction();
                    }
                    catch (Exception ex)
                    {
                        SendMessage("Die Datenbank-Transaktion konnte nicht begonnen werden: " + ex.Message, Name, KitMessageType.Error, ex);
                        // On failure the count is not raised, so the caller must not unregister.
                        return false;
                    }
                    // The rollback vote is reset only for a fresh transaction, never for a nested
                    // registration.
                    TransactionRollback = false;
                }
                TransactionRegistrations++;
                return true;
            }
        }

        public void CloseUnregisterTransaction(bool commit)
        {
            List<Func<IDbAccessHelpers, object>> calls = null;
            lock (SyncRoot)
            {
                // An unregister with no open registration is ignored.
                if (TransactionRegistrations == 0)
                    return;
                // Example: three registrations; the second closes with false and the last with
                // true, so the transaction still rolls back.
                if (!commit)
                    TransactionRollback = true;
                // Inner registrations only count down; the transaction ends at zero.
                if (--TransactionRegistrations > 0)
                    return;
                DbTransaction tx = Transaction;
                // Clearing the field before commit lets Close in the finally block actually close
                // the connection, because Close refuses while a transaction is set.
                Transaction = null;
                try
                {
                    if (TransactionRollback)
                        tx.Rollback();
                    else
                        tx.Commit();
                }
                catch (Exception ex)
                {
                    SendMessage("Die Datenbank-Transaktion konnte nicht abgeschlossen werden: " + ex.Message, Name, KitMessageType.Error, ex);
                    // Rethrown after the finally block has run; since the exception leaves before
                    // the loop below, the calls that were swapped out are not run.
                    throw;
                }
                finally
                {
                    tx.Dispose();
                    Close(TransactionOpenedConnection);
                    calls = TransactionEndCalls;
                    // Swapped under the lock so that calls queued from now on belong to the next
                    // transaction.
                    TransactionEndCalls = new List<Func<IDbAccessHelpers, object>>();
                }
            }
            // Runs outside the lock after the transaction has ended, after a rollback too; each
            // call gets this instance and may start new work on it.
            foreach (var call in calls)
                call(this);
        }

        public void RegisterBackgroundJob()
        {
            // Both counters rise together, so the owner's Dispose leaves the connection alive
            // while the job runs.
            Interlocked.Increment(ref Jobs);
            Interlocked.Increment(ref BackgroundJobs);
        }

        public object InitializationTransactionCall(Func<IDbAccessHelpers, object> Call)
        {
            lock (SyncRoot)
            {
                // While a transaction is open the call is deferred until the transaction ends, and
                // its result is later discarded; the caller gets null now.
                if (Transaction != null)
                {
                    TransactionEndCalls.Add(Call);
                    return null;
                }
            }
            // Without a transaction the call runs at once and its result is returned.
            return Call(this);
        }

        public void Dispose()
        {
            // Only the last holder goes on. Example: owner plus one background job gives Jobs 2;
            // the first Dispose leaves 1 and returns, the second reaches 0.
            if (Interlocked.Decrement(ref Jobs) > 0)
                return;
            // Ein Hintergrundjob (der Refresh nach dem Speichern) trägt die Transaktion mit, in der er gestartet wurde
            // (OpenRegisterTransaction), und endet mit Dispose: bleiben nur seine Anmeldungen, endet sie hier wie verlangt.
            while (Transaction != null && !disposed && BackgroundJobs > 0 && TransactionRegistrations <= BackgroundJobs && !TransactionRollback)
                CloseUnregisterTransaction(true);
            // Whatever transaction is still open after the commit loop above is rolled back here,
            // not committed.
            lock (SyncRoot)
            {
                // A second full Dispose does nothing.
                if (disposed) return;
                disposed = true;
                try
                {
                    if (Transaction != null)
                    {
                        // Errors from the rollback are swallowed so that the transaction and the
                        // connection are still disposed.
                        try { Transaction.Rollback(); } catch { }
                        Transaction.Dispose();
                        Transaction = null;
                    }
                    Connection.Dispose();
                }
                finally
                {
                    // Cleared in finally, so subscribers receive no further messages even if
                    // disposing the connection threw.
                    Message = null;
                    ErrorMessage = null;
                }
            }
        }

        #endregion

        #region Befehle

        private DbCommand CreateCommand(string Query, object[] Parameters, string ParameterPrefix = "@param")
        {
            // Every command runs on the instance's single connection.
            DbCommand cmd = Connection.CreateCommand();
            cmd.CommandText = Query;
            // Enlists the command in the pending transaction, or in none when it is null;
            // providers such as SqlClient reject a command on a connection with a pending
            // transaction unless it is assigned.
            cmd.Transaction = Transaction;
            AddParameters(cmd, Parameters, ParameterPrefix);
            return cmd;
        }

        private void AddParameters(DbCommand cmd, object[] Parameters, string ParameterPrefix)
        {
            // A null array adds no parameters.
            if (Parameters == null)
                return;
            for (int i = 0; i < Parameters.Length; i++)
            {
                // A DbParameter passed in keeps its own name. Every other value is named after its
                // position, and that position counts the DbParameter entries too.
                if (Parameters[i] is DbParameter given)
                    cmd.Parameters.Add(given);
                else
                    cmd.Parameters.Add(NewParameter(ParameterName(cmd.CommandText, ParameterPrefix, i), Parameters[i]));
            }
        }

        /// <summary>
        /// Der Name des i-ten Parameters: "@param{i}"; schreibt die Abfrage "@P{i}" (so rendern die
        /// Bedingungs-Objekte ihre Parameter), heißt er so.
        /// </summary>
        private static string ParameterName(string Query, string Prefix, int Index)
        {
            // Example: with "WHERE a=@P0 AND b=@P1" the value at index 1 is named "@P1"; with
            // "WHERE a=@param0" it falls back to Prefix + index.
            string rendered = "@P" + Index;
            // The lookahead stops "@P1" from matching inside "@P10". The match is case-sensitive
            // and is repeated for every parameter.
            if (Query != null && System.Text.RegularExpressions.Regex.IsMatch(Query, rendered + @"(?!\w)"))
                return rendered;
            return Prefix + Index;
        }

        private DbParameter NewParameter(string Name, object Value)
        {
            // The parameter comes from the provider factory, so its type matches the connection.
            DbParameter p = Factory.CreateParameter();
            p.ParameterName = Name;
            // null and DBNull both become DBNull without a DbType.
            if (Value == null || Value is DBNull)
                p.Value = DBNull.Value;
            else if (Value is TypedDbNull typedNull)
            {
                // A typed null sends NULL but still sets the column type it carries.
                p.DbType = typedNull.DbType;
                p.Value = DBNull.Value;
            }
            else if (Value is Type ValueType)
            {
                // Gerufen mit dem Typ statt eines Werts (z.B. typeof(DateTime)): ein Parameter dieses Typs, den Wert setzt der Aufrufer.
                p.DbType = (DbType)Enum.Parse(typeof(DbType), Type.GetTypeCode(ValueType).ToString());
                // The DbType is found by the TypeCode name. Example: typeof(int) gives "Int32",
                // which is DbType.Int32. A TypeCode name that is not a DbType member, such as
                // Char, makes Enum.Parse throw.
                p.Value = DBNull.Value;
            }
            else if (Value is Enum)
                p.Value = Convert.ChangeType(Value, Enum.GetUnderlyingType(Value.GetType()));
            else if (Value is DateTime date && DbType == DataBaseTypes.MSAccess)
                // Access kennt keine Sekundenbruchteile; mit ihnen scheitert der Vergleich.
                p.Value = new DateTime(date.Ticks - date.Ticks % TimeSpan.TicksPerSecond, date.Kind);
            else
                p.Value = Value;
            // Any other value is handed to the provider as it is.
            return p;
        }

        public DbParameter CreateParameter(object Value, string Name)
        {
            // Adds the "@" only when it is missing. Example: "Id" becomes "@Id", while "@Id" stays
            // unchanged.
            return NewParameter(Name.StartsWith("@") ? Name : "@" + Name, Value);
        }

        /// <summary>Führt Work mit offener Verbindung aus; Fehler werden gemeldet und weitergegeben.</summary>
        private T Run<T>(string Query, string Context, Func<T> Work)
        {
            // Open, work and close happen under one lock. The opened flag makes the finally block
            // close only a connection this call opened, and errors are reported with the SQL text
            // before being rethrown.
            lock (SyncRoot)
            {
                bool opened = Open();
                try
                {
                    return Work();
                }
                catch (Exception ex)
                {
                    // A null Context falls back to the instance name.
                    SendMessage(ex.Message, Context ?? Name, KitMessageType.Error, ex, Query);
                    throw;
                }
                finally
                {
                    Close(opened);
                }
            }
        }

        /// <summary>
        /// Message only names the context of an error report. The result is the provider's count of
        /// affected rows.
        /// </summary>
        public int ExecuteQuery(string Query, string Message, params object[] Parameters)
        {
            return Run(Query, Message, () =>
            {
                using (DbCommand cmd = CreateCommand(Query, Parameters))
                    return cmd.ExecuteNonQuery();
            });
        }

        public int ExecuteQueryExt(string Query, params object[] Parameters)
        {
            // Without a context, errors are reported under the instance name.
            return ExecuteQuery(Query, null, Parameters);
        }

        /// <summary>
        /// The result is the first column of the first row; depending on the provider and the data
        /// it can be null or DBNull.
        /// </summary>
        public object ExecuteScalarExt(string Query, params object[] Parameters)
        {
            return Run(Query, null, () =>
            {
                using (DbCommand cmd = CreateCommand(Query, Parameters))
                    return cmd.ExecuteScalar();
            });
        }

        public int FillTable(DataTable Table, string Query, params object[] Parameters)
        {
            // With Add, columns the table lacks are created from the query.
            return FillTable(Table, Query, MissingSchemaAction.Add, Parameters);
        }

        /// <summary>
        /// Parameters are positional; an explicit SchemaAction controls how columns the table lacks
        /// are handled.
        /// </summary>
        public int FillTable(DataTable Table, string Query, MissingSchemaAction SchemaAction, params object[] Parameters)
        {
            return Run(Query, null, () =>
            {
                using (DbCommand cmd = CreateCommand(Query, Parameters))
                using (DbDataAdapter adapter = Factory.CreateDataAdapter())
                {
                    adapter.SelectCommand = cmd;
                    // Ignore gilt den Spalten einer vorhandenen Tabelle; eine Tabelle ohne Spalten erhält die der Abfrage
                    // (so lesen die Auswertungen ihre Ergebnisse in eine neue Tabelle).
                    adapter.MissingSchemaAction = SchemaAction == MissingSchemaAction.Ignore && Table.Columns.Count == 0 ? MissingSchemaAction.Add : SchemaAction;
                    // Zeilen mit gleichem Primärschlüssel führt Fill zusammen (wie unter .NET, z. B. eine Person mit zwei Gruppen
                    // in einem Join); Monos Fill fügt sie ohne Ladeoption doppelt an und scheitert dann am Schlüssel.
                    adapter.FillLoadOption = LoadOption.OverwriteChanges;
                    // Returns the number of rows added or refreshed in the table.
                    return adapter.Fill(Table);
                }
            });
        }

        /// <summary>
        /// A fresh table without columns, so its columns come from the query.
        /// </summary>
        public DataTable DbQueryTable(string Query, params object[] Parameters)
        {
            DataTable result = new DataTable();
            FillTable(result, Query, Parameters);
            return result;
        }

        private static string Quote(string Identifier)
        {
            // Brackets with a doubled "]" inside. Example: "a]b" becomes "[a]]b]".
            return "[" + Identifier.Replace("]", "]]") + "]";
        }

        /// <summary>
        /// Fields and Values are paired by index, so Values needs at least as many entries as
        /// Fields. With no fields the whole table is counted.
        /// </summary>
        public bool TestExistance(string Table, string[] Fields, params object[] Values)
        {
            StringBuilder sql = new StringBuilder("SELECT COUNT(*) FROM ").Append(Quote(Table));
            var parameters = new List<object>();
            for (int i = 0; i < Fields.Length; i++)
            {
                sql.Append(i == 0 ? " WHERE " : " AND ").Append(Quote(Fields[i]));
                object value = Values[i];
                // A comparison with NULL matches no row in SQL, so null values are tested with IS
                // NULL and get no parameter.
                if (value == null || value is DBNull || value is TypedDbNull)
                    sql.Append(" IS NULL");
                else
                {
                    sql.Append("=@param").Append(i);
                    // Created as DbParameter objects, so AddParameters keeps the names
                    // "@param{i}".
                    parameters.Add(NewParameter("@param" + i, value));
                }
            }
            // COUNT(*) is converted to Int64, which accepts whichever integer type the provider
            // returns.
            return Convert.ToInt64(ExecuteScalarExt(sql.ToString(), parameters.ToArray())) > 0;
        }

        public int InsertData(string Table, string[] Fields, object[] Values)
        {
            StringBuilder sql = new StringBuilder("INSERT INTO ").Append(Quote(Table)).Append(" (");
            StringBuilder values = new StringBuilder();
            var parameters = new List<object>();
            for (int i = 0; i < Fields.Length; i++)
            {
                if (i > 0) { sql.Append(", "); values.Append(", "); }
                sql.Append(Quote(Fields[i]));
                // The column list and the value list are built in step, so each field gets the
                // value at its own index.
                AppendValue(values, parameters, "@ins", i, Values[i]);
            }
            sql.Append(") VALUES (").Append(values).Append(')');
            // Returns the affected row count, normally 1.
            return ExecuteQuery(sql.ToString(), "InsertData " + Table, parameters.ToArray());
        }

        /// <summary>
        /// Wie InsertData; IdentityInsert erlaubt beim SQL Server einen ausdrücklichen Wert für die
        /// Identitätsspalte (SET IDENTITY_INSERT), ReturnIdentity liefert statt der Zeilenzahl den
        /// neuen Identitätswert.
        /// </summary>
        public int InsertData(string Table, string[] Fields, object[] Values, bool ReturnIdentity, bool IdentityInsert)
        {
            // IdentityInsert is ignored outside SQL Server, so with ReturnIdentity false the plain
            // insert is used.
            if (!ReturnIdentity && !(IdentityInsert && DbType == DataBaseTypes.SqlServer))
                return InsertData(Table, Fields, Values);
            StringBuilder sql = new StringBuilder();
            bool identityInsert = IdentityInsert && DbType == DataBaseTypes.SqlServer;
            // ON and OFF surround the insert within one batch of the same command, so the setting
            // lasts only for this statement.
            if (identityInsert)
                sql.Append("SET IDENTITY_INSERT ").Append(Quote(Table)).Append(" ON; ");
            sql.Append("INSERT INTO ").Append(Quote(Table)).Append(" (");
            StringBuilder values = new StringBuilder();
            var parameters = new List<object>();
            for (int i = 0; i < Fields.Length; i++)
            {
                if (i > 0) { sql.Append(", "); values.Append(", "); }
                sql.Append(Quote(Fields[i]));
                AppendValue(values, parameters, "@ins", i, Values[i]);
            }
            sql.Append(") VALUES (").Append(values).Append(");");
            if (identityInsert)
                sql.Append(" SET IDENTITY_INSERT ").Append(Quote(Table)).Append(" OFF;");
            // With only IdentityInsert requested, the row count is returned, as in the plain
            // insert.
            if (!ReturnIdentity)
                return ExecuteQuery(sql.ToString(), "InsertData " + Table, parameters.ToArray());
            // The query that reads the key is appended to the same batch: SQL Server uses
            // SCOPE_IDENTITY cast to int, other kinds use @@IDENTITY.
            sql.Append(DbType == DataBaseTypes.SqlServer ? " SELECT CAST(SCOPE_IDENTITY() AS int);" : " SELECT @@IDENTITY;");
            return Convert.ToInt32(ExecuteScalarExt(sql.ToString(), parameters.ToArray()));
        }

        /// <summary>
        /// WhereClause is appended word for word after a space, so it must contain the WHERE
        /// keyword itself; an empty one updates every row.
        /// </summary>
        public int UpdateData(string Table, string WhereClause, string[] Fields, object[] Values, DbParameter[] Parameters = null)
        {
            StringBuilder sql = new StringBuilder("UPDATE ").Append(Quote(Table)).Append(" SET ");
            var parameters = new List<object>();
            for (int i = 0; i < Fields.Length; i++)
            {
                if (i > 0) sql.Append(", ");
                sql.Append(Quote(Fields[i])).Append('=');
                // SET values are named "@upd{i}", or written as SQL text when they are a
                // SqlInjection.
                AppendValue(sql, parameters, "@upd", i, Values[i]);
            }
            if (!string.IsNullOrEmpty(WhereClause))
                sql.Append(' ').Append(WhereClause);
            // The WHERE parameters follow the SET parameters; as DbParameter objects they keep
            // their own names.
            if (Parameters != null)
                parameters.AddRange(Parameters);
            return ExecuteQuery(sql.ToString(), "UpdateData " + Table, parameters.ToArray());
        }

        private void AppendValue(StringBuilder sql, List<object> parameters, string Prefix, int Index, object Value)
        {
            // An injected value adds text and no parameter, so parameter indices may skip numbers.
            // Example: "@ins0, CURRENT_TIMESTAMP, @ins2".
            if (Value is SqlInjection injection)
            {
                sql.Append(injection.Sql);
                return;
            }
            string name = Prefix + Index;
            sql.Append(name);
            // Built here as a DbParameter, so AddParameters keeps the name written into the SQL.
            parameters.Add(NewParameter(name, Value));
        }

        public int CallProcedureNonQuery(string Procedure, params object[] Parameters)
        {
            return Run(Procedure, null, () =>
            {
                using (DbCommand cmd = CreateCommand(Procedure, Parameters))
                {
                    // Set after CreateCommand so that the procedure name itself is run as a stored
                    // procedure.
                    cmd.CommandType = CommandType.StoredProcedure;
                    return cmd.ExecuteNonQuery();
                }
            });
        }

        public FastSerializableDataSet GetDataSetFromProcedure(string Procedure, params object[] Parameters)
        {
            return Run(Procedure, null, () =>
            {
                FastSerializableDataSet result = new FastSerializableDataSet();
                using (DbCommand cmd = CreateCommand(Procedure, Parameters))
                using (DbDataAdapter adapter = Factory.CreateDataAdapter())
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    adapter.SelectCommand = cmd;
                    // Each result set of the procedure becomes its own table in the data set.
                    adapter.Fill(result);
                }
                return result;
            });
        }

        public void FillTableSet(Func<DataTable> NextTable, string Query, params object[] Parameters)
        {
            Run(Query, null, () =>
            {
                using (DbCommand cmd = CreateCommand(Query, Parameters))
                using (DbDataReader reader = cmd.ExecuteReader())
                {
                    do
                    {
                        // NextTable supplies one target table per result set; returning null stops
                        // reading before the rest.
                        DataTable table = NextTable();
                        if (table == null)
                            break;
                        // LoadOption.OverwriteChanges replaces rows with equal keys that the table
                        // already holds.
                        table.Load(reader, LoadOption.OverwriteChanges);
                        // DataTable.Load geht selbst zur nächsten Ergebnismenge weiter.
                    }
                    while (!reader.IsClosed);
                }
                // A dummy value only so that Run<T> can be used.
                return 0;
            });
        }

        public void DoBulkCopy(string Table, DataTable Source, IDbAccessHelpers SourceDb)
        {
            // An empty source writes nothing and starts no transaction.
            if (Source.Rows.Count == 0)
                return;
            // The source column names are used as target fields, so they must exist in Table.
            string[] fields = Source.Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToArray();
            // If no transaction can be begun, the rows are still inserted, each one on its own.
            bool transaction = OpenRegisterTransaction();
            bool ok = false;
            try
            {
                foreach (DataRow row in Source.Rows)
                    if (row.RowState != DataRowState.Deleted)
                        InsertData(Table, fields, row.ItemArray);
                // Reached only when every insert succeeded, so any failure votes for rollback when
                // the registration closes.
                ok = true;
            }
            finally
            {
                if (transaction)
                    CloseUnregisterTransaction(ok);
            }
        }

        #region Schema

        private DataTable SchemaQuery(string Query, params object[] Parameters)
        {
            return DbQueryTable(Query, Parameters);
        }

        private DataTable ProviderSchema(string Collection, params string[] Restrictions)
        {
            // GetSchema uses the provider's restriction positions; null entries do not restrict.
            // Run opens the connection if needed.
            return Run(Collection, "GetSchema " + Collection, () => Restrictions.Length == 0 ? Connection.GetSchema(Collection) : Connection.GetSchema(Collection, Restrictions));
        }

        public DataTable GetTables()
        {
            // SQL Server is read from INFORMATION_SCHEMA, limited to base tables.
            if (DbType == DataBaseTypes.SqlServer)
                return SchemaQuery("SELECT TABLE_CATALOG, TABLE_SCHEMA, TABLE_NAME, TABLE_TYPE FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_TYPE='BASE TABLE'");
            // The fourth restriction is the table type, which limits the result to tables.
            return ProviderSchema("Tables", null, null, null, "TABLE");
        }

        public DataTable GetUserTables()
        {
            // Returns the same result as GetTables.
            return GetTables();
        }

        public DataTable GetViews()
        {
            if (DbType == DataBaseTypes.SqlServer)
                return SchemaQuery("SELECT TABLE_CATALOG, TABLE_SCHEMA, TABLE_NAME FROM INFORMATION_SCHEMA.VIEWS");
            return ProviderSchema("Views");
        }

        public DataTable GetColumns(string TableName)
        {
            // TableName is passed by position and so becomes @param0.
            if (DbType == DataBaseTypes.SqlServer)
                return SchemaQuery("SELECT TABLE_NAME, COLUMN_NAME, ORDINAL_POSITION, COLUMN_DEFAULT, IS_NULLABLE, DATA_TYPE, CHARACTER_MAXIMUM_LENGTH, NUMERIC_PRECISION, NUMERIC_SCALE FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME=@param0 ORDER BY ORDINAL_POSITION", TableName);
            // The third restriction is the table name.
            return ProviderSchema("Columns", null, null, TableName, null);
        }

        public DataTable GetIndexes(string TableName)
        {
            // Entries without a name, which are heaps rather than indexes, are excluded; there is
            // one row per index column, in key order.
            if (DbType == DataBaseTypes.SqlServer)
                return SchemaQuery(
                    "SELECT t.name AS TABLE_NAME, i.name AS INDEX_NAME, c.name AS COLUMN_NAME, i.is_primary_key AS PRIMARY_KEY, i.is_unique AS [UNIQUE], ic.key_ordinal AS ORDINAL_POSITION " +
                    "FROM sys.indexes i INNER JOIN sys.tables t ON t.object_id = i.object_id " +
                    "INNER JOIN sys.index_columns ic ON ic.object_id = i.object_id AND ic.index_id = i.index_id " +
                    "INNER JOIN sys.columns c ON c.object_id = ic.object_id AND c.column_id = ic.column_id " +
                    "WHERE t.name=@param0 AND i.name IS NOT NULL ORDER BY i.name, ic.key_ordinal", TableName);
            // The table name is the last of five restrictions.
            return ProviderSchema("Indexes", null, null, null, null, TableName);
        }

        public DataTable GetForeignKeys(string MasterTableName)
        {
            // Lists keys whose referenced (primary key) table is MasterTableName; REPLACE turns
            // "NO_ACTION" into "NO ACTION".
            if (DbType == DataBaseTypes.SqlServer)
                return SchemaQuery(
                    "SELECT fk.name AS FK_CONSTRAINT_NAME, tp.name AS PK_TABLE_NAME, cp.name AS PK_COLUMN_NAME, tr.name AS FK_TABLE_NAME, cr.name AS FK_COLUMN_NAME, " +
                    "REPLACE(fk.update_referential_action_desc, '_', ' ') AS UPDATE_RULE, REPLACE(fk.delete_referential_action_desc, '_', ' ') AS DELETE_RULE " +
                    "FROM sys.foreign_keys fk INNER JOIN sys.foreign_key_columns fkc ON fkc.constraint_object_id = fk.object_id " +
                    "INNER JOIN sys.tables tp ON tp.object_id = fkc.referenced_object_id INNER JOIN sys.columns cp ON cp.object_id = fkc.referenced_object_id AND cp.column_id = fkc.referenced_column_id " +
                    "INNER JOIN sys.tables tr ON tr.object_id = fkc.parent_object_id INNER JOIN sys.columns cr ON cr.object_id = fkc.parent_object_id AND cr.column_id = fkc.parent_column_id " +
                    "WHERE tp.name=@param0", MasterTableName);
            // The third of six restrictions names the table.
            return ProviderSchema("ForeignKeys", null, null, MasterTableName, null, null, null);
        }

        public DataTable GetProcedures()
        {
            // The routine columns are renamed to the PROCEDURE_ names.
            if (DbType == DataBaseTypes.SqlServer)
                return SchemaQuery("SELECT ROUTINE_CATALOG AS PROCEDURE_CATALOG, ROUTINE_SCHEMA AS PROCEDURE_SCHEMA, ROUTINE_NAME AS PROCEDURE_NAME FROM INFORMATION_SCHEMA.ROUTINES WHERE ROUTINE_TYPE='PROCEDURE'");
            return ProviderSchema("Procedures");
        }

        #endregion

        private const string SelectVersionDerivat = "SELECT [Derivat] FROM [TVersion] WHERE [CompanyId]=@param0";

        /// <summary>
        /// Vergleicht das Derivat, für das die Datenbank angelegt wurde (TVersion, CompanyId "KIT"),
        /// mit dem der Software: gleich ist Perfect; ohne Eintrag (neue oder alte Datenbank) läßt sie
        /// sich heben (Upgradable); ein anderes Derivat paßt nicht (NoWrongDbDerivat).
        /// </summary>
        public VersionDerivatCompatibility WorksWithCurrentSoftware(string Derivat)
        {
            // Without a derivat to compare, the database is not queried at all.
            if (string.IsNullOrEmpty(Derivat))
                return VersionDerivatCompatibility.Unknown;
            DataTable version;
            try
            {
                // Reads the derivat stored in the "KIT" row.
                version = DbQueryTable(SelectVersionDerivat, "KIT");
            }
            catch (DbException)
            {
                // Ohne Tabelle TVersion: die Struktur wird erst angelegt.
                return VersionDerivatCompatibility.Upgradable;
            }
            // No row, a non-string value such as DBNull, or blank text all count as Upgradable.
            if (version.Rows.Count == 0 || !(version.Rows[0][0] is string stored) || stored.Trim().Length == 0)
                return VersionDerivatCompatibility.Upgradable;
            // Only the stored value is trimmed, and case is ignored. Example: stored "Std "
            // against "std" gives Perfect.
            return string.Equals(stored.Trim(), Derivat, StringComparison.OrdinalIgnoreCase)
                ? VersionDerivatCompatibility.Perfect
                : VersionDerivatCompatibility.NoWrongDbDerivat;
        }

        private const string SelectSharedFolder = "SELECT [SharedFolderUNC] FROM [TSharedFolder] WHERE [SharedFolderID]=1";

        public string GetDbSharedFolder()
        {
            // Always reads the row with SharedFolderID 1.
            object folder = ExecuteScalarExt(SelectSharedFolder);
            // No row, DBNull or any other non-string value gives null.
            return folder as string;
        }

        /// <summary>Der gemeinsame Ordner, den die Datenbank der Verbindung nennt.</summary>
        public static string GetDbSharedFolder(DataBaseTypes DbType, string ConnectionString)
        {
            // A temporary instance that is disposed right after the read.
            using (IDbAccessHelpers db = New("DbShare", ConnectionString, DbType))
                return db.GetDbSharedFolder();
        }

        #endregion

        #region Zurückschreiben

        /// <summary>
        /// Schreibt die Änderungen der Tabelle zurück. Die Befehle entstehen aus SelectCommand
        /// (der den Primärschlüssel enthalten muss). rowUpdated erhält jede geschriebene Zeile,
        /// bei INSERT mit dem neuen Schlüssel der Datenbank; er kann den Status ändern.
        /// </summary>
        public int UpdateDataTable(DataTable Table, string SelectCommand, KITRowUpdatedEventHandler rowUpdated = null, bool ContinueUpdateOnError = false)
        {
            return Run(SelectCommand, "UpdateDataTable " + Table.TableName, () =>
            {
                // The command builder derives the insert, update and delete commands from the
                // schema of this select, which runs without parameters.
                using (DbCommand select = CreateCommand(SelectCommand, null))
                using (DbDataAdapter adapter = Factory.CreateDataAdapter())
                using (DbCommandBuilder builder = Factory.CreateCommandBuilder())
                {
                    adapter.SelectCommand = select;
                    builder.DataAdapter = adapter;
                    // Brackets are used as quotes in the generated commands.
                    builder.QuotePrefix = "[";
                    builder.QuoteSuffix = "]";
                    // Eine Tabelle mit Änderungsdatum (vom DataBaseManager in ExtendedProperties["TouchDate"] genannt, die Spalte
                    // [TouchDate]) erkennt fremde Änderungen an Schlüssel und Änderungsdatum; sonst zählen alle Originalwerte.
                    string TouchDate = Table.ExtendedProperties["TouchDate"] as string;
                    // OverwriteChanges makes the builder match rows by primary key alone; the
                    // TouchDate test is then appended. Without a TouchDate column the builder's
                    // default compares the original values.
                    if (TouchDate != null && Table.Columns.Contains(TouchDate))
                        builder.ConflictOption = ConflictOption.OverwriteChanges;
                    else
                        TouchDate = null;
                    // The builder's commands do not inherit the transaction, so each one is
                    // assigned it explicitly.
                    adapter.InsertCommand = builder.GetInsertCommand(true);
                    adapter.InsertCommand.Transaction = Transaction;
                    // Ändern und Löschen brauchen die Schlüsselspalten in der Abfrage; nur neue Zeilen (Nummernkreise der eigenen Daten) kommen ohne sie aus.
                    if (Table.Select(null, null, DataViewRowState.ModifiedCurrent | DataViewRowState.Deleted).Length > 0)
                    {
                        adapter.UpdateCommand = builder.GetUpdateCommand(true);
                        adapter.DeleteCommand = builder.GetDeleteCommand(true);
                        adapter.UpdateCommand.Transaction = adapter.DeleteCommand.Transaction = Transaction;
                        if (TouchDate != null)
                        {
                            CompareTouchDate(adapter.UpdateCommand, TouchDate);
                            CompareTouchDate(adapter.DeleteCommand, TouchDate);
                        }
                    }
                    // With true, failed rows get a RowError and the remaining rows are still
                    // written.
                    adapter.ContinueUpdateOnError = ContinueUpdateOnError;
                    if (rowUpdated != null)
                        AttachRowUpdated(adapter, (sender, e) => rowUpdated(sender, new KITRowUpdatedEventArgs(e, GetKeyAfterInsert(e))));
                    // Returns the number of rows the adapter wrote successfully.
                    return adapter.Update(Table);
                }
            });
        }

        /// <summary>Ändern/Löschen trifft die Zeile nur, wenn ihr Änderungsdatum (Spalte Column) noch das geladene ist.</summary>
        private static void CompareTouchDate(DbCommand Command, string Column)
        {
            // Extends the builder's WHERE clause. When the loaded value was NULL, the IsNull flag
            // is 1 and the first branch matches, because = never matches NULL; otherwise the value
            // must be equal.
            Command.CommandText += " AND (([" + Column + "] IS NULL AND @TouchDate_IsNull = 1) OR [" + Column + "] = @TouchDate_Original)";
            foreach (bool IsNull in new[] { true, false })
            {
                DbParameter Parameter = Command.CreateParameter();
                Parameter.ParameterName = IsNull ? "@TouchDate_IsNull" : "@TouchDate_Original";
                Parameter.DbType = IsNull ? System.Data.DbType.Int32 : System.Data.DbType.DateTime;
                Parameter.SourceColumn = Column;
                // SourceColumnNullMapping makes the flag 1 when the original value is null and 0
                // otherwise.
                Parameter.SourceColumnNullMapping = IsNull;
                // Both parameters take the value loaded from the database, not the edited one.
                Parameter.SourceVersion = DataRowVersion.Original;
                Command.Parameters.Add(Parameter);
            }
        }

        /// <summary>
        /// DbDataAdapter hat kein gemeinsames RowUpdated-Ereignis: jeder Provider bringt sein eigenes
        /// mit eigenem Delegat-Typ. Der Handler wird daher an das Ereignis des Providers gebunden.
        /// </summary>
        private static void AttachRowUpdated(DbDataAdapter adapter, Action<object, RowUpdatedEventArgs> handler)
        {
            // Looks the event up on the concrete provider adapter.
            EventInfo ev = adapter.GetType().GetEvent("RowUpdated");
            if (ev == null)
                throw new DbAccessHelperException("Der Datenbank-Provider meldet keine geschriebenen Zeilen (RowUpdated fehlt).");
            var relay = new RowUpdatedRelay(handler);
            // Binding a method that takes the base RowUpdatedEventArgs works for a provider
            // delegate with derived event args, because the parameter type may be less derived.
            ev.AddEventHandler(adapter, Delegate.CreateDelegate(ev.EventHandlerType, relay, typeof(RowUpdatedRelay).GetMethod(nameof(RowUpdatedRelay.OnRowUpdated))));
        }

        /// <summary>
        /// Gives CreateDelegate an instance method with a fixed signature that forwards to the
        /// closure.
        /// </summary>
        private sealed class RowUpdatedRelay
        {
            private readonly Action<object, RowUpdatedEventArgs> Handler;
            public RowUpdatedRelay(Action<object, RowUpdatedEventArgs> Handler) { this.Handler = Handler; }
            public void OnRowUpdated(object sender, RowUpdatedEventArgs e) { Handler(sender, e); }
        }

        private object GetKeyAfterInsert(RowUpdatedEventArgs e)
        {
            // Only inserts that succeeded without errors are asked for a key; anything else gives
            // null.
            if (e.StatementType != StatementType.Insert || e.Status != UpdateStatus.Continue || e.Errors != null)
                return null;
            // Uses the same connection and transaction, so @@IDENTITY sees the insert just made.
            using (DbCommand cmd = CreateCommand("SELECT @@IDENTITY", null))
            {
                object key = cmd.ExecuteScalar();
                if (key == null || key is DBNull)
                    return null;
                // A key the database reports is returned as int; no key gives null.
                return Convert.ToInt32(key);
            }
        }

        public bool ExceptionBreakesUpdate(DbException Exception)
        {
            // Ohne offene Verbindung kann keine weitere Zeile geschrieben werden.
            if (Connection.State != ConnectionState.Open)
                return true;
            // Only SQL Server errors are classified; other providers' errors with an open
            // connection let the update continue.
            if (Exception is SqlException sql)
            {
                // Schwere Fehler (ab Klasse 20) brechen die Verbindung ab; dazu Deadlock-Opfer
                // (1205) und Zeitüberschreitung (-2), nach denen die Transaktion verloren ist.
                return sql.Class >= 20 || sql.Number == 1205 || sql.Number == -2;
            }
            return false;
        }

        #endregion

        #region Meldungen

        public void SendMessage(string Message, string Context, KitMessageType Type = KitMessageType.Error)
        {
            // Public overload with no exception and no SQL text attached.
            SendMessage(Message, Context, Type, null);
        }

        private void SendMessage(string Message, string Context, KitMessageType Type, Exception Exception, string Query = null)
        {
            string debug = null;
            // The debug text holds an "SQL: ..." line followed by the exception text, each only
            // when present.
            if (Exception != null || Query != null)
                debug = (Query == null ? string.Empty : "SQL: " + Query + Environment.NewLine) + (Exception == null ? string.Empty : Exception.ToString());
            var msg = new DbMessage(Message, Context, debug, Type);
            // Atomic, because instances on different threads share the counter.
            int id = Interlocked.Increment(ref MessageCounter);
            // Errors are traced and sent to ErrorMessage first, then every message goes to
            // Message, so a subscriber to both gets an error twice with the same id.
            if (msg.IsErrorMessage)
            {
                Trace.TraceError("{0}: {1}{2}{3}", Context, Message, Environment.NewLine, debug);
                ErrorMessage?.Invoke(id, msg);
            }
            // The "this." is needed because the parameter named Message hides the event.
            this.Message?.Invoke(id, msg);
        }

        #endregion
    }
}
