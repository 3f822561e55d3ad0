// Stand-in für Microsoft SQL Server / MS Access (stubs/SqlServer): die ADO.NET-Fabrik und die
// kleinen Provider-Klassen (Adapter, CommandBuilder, Transaktion, Ausnahme). Registriert wird die
// Fabrik in der app.config unter einem eigenen Namen ("IxvoTia.Stubs.SqlServer"); die appSettings
// "DbProvider.SqlServer" und "DbProvider.MSAccess" nennen diesen Namen, so dass
// DataBaseTypeProperties.GetDbProvider ihn liefert (Mono läßt System.Data.SqlClient nicht umlenken).
// Die Arbeit tun die Klassen von Mono.Data.Sqlite: SqliteConnection/-Command/-DataReader/-Parameter/
// -Transaction; der Adapter und der CommandBuilder sind die allgemeinen von System.Data.Common.
using System;
using System.Data;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace IxvoTia.Stubs.SqlServer
{
    public sealed class SqlServerStandInFactory : DbProviderFactory
    {
        /// <summary>Der Name, unter dem die app.config die Fabrik einträgt.</summary>
        public const string InvariantName = "IxvoTia.Stubs.SqlServer";

        public static readonly SqlServerStandInFactory Instance = new SqlServerStandInFactory();

        private SqlServerStandInFactory() { }

        public override DbConnection CreateConnection() => new StandInConnection();
        public override DbCommand CreateCommand() => new StandInCommand();
        public override DbParameter CreateParameter() => new SqliteParameter();
        public override DbDataAdapter CreateDataAdapter() => new StandInDataAdapter();
        public override DbCommandBuilder CreateCommandBuilder() => new StandInCommandBuilder();
        public override DbConnectionStringBuilder CreateConnectionStringBuilder() => new DbConnectionStringBuilder();
    }

    public delegate void StandInRowUpdatingEventHandler(object sender, RowUpdatingEventArgs e);
    public delegate void StandInRowUpdatedEventHandler(object sender, RowUpdatedEventArgs e);

    /// <summary>Der Adapter: DbDataAdapter mit den Ereignissen RowUpdating/RowUpdated.</summary>
    public sealed class StandInDataAdapter : DbDataAdapter
    {
        public event StandInRowUpdatingEventHandler RowUpdating;
        public event StandInRowUpdatedEventHandler RowUpdated;

        protected override void OnRowUpdating(RowUpdatingEventArgs value) => RowUpdating?.Invoke(this, value);
        protected override void OnRowUpdated(RowUpdatedEventArgs value) => RowUpdated?.Invoke(this, value);

        protected override RowUpdatingEventArgs CreateRowUpdatingEvent(DataRow dataRow, IDbCommand command, StatementType statementType, DataTableMapping tableMapping)
            => new RowUpdatingEventArgs(dataRow, command, statementType, tableMapping);

        protected override RowUpdatedEventArgs CreateRowUpdatedEvent(DataRow dataRow, IDbCommand command, StatementType statementType, DataTableMapping tableMapping)
            => new RowUpdatedEventArgs(dataRow, command, statementType, tableMapping);
    }

    /// <summary>
    /// Der CommandBuilder: baut INSERT/UPDATE/DELETE aus dem Schema des SELECT (Schlüsselspalten aus
    /// SQLite). Parameter heißen @p1, @p2, ...
    /// </summary>
    public sealed class StandInCommandBuilder : DbCommandBuilder
    {
        public StandInCommandBuilder()
        {
            QuotePrefix = "[";
            QuoteSuffix = "]";
        }

        protected override void ApplyParameterInfo(DbParameter parameter, DataRow row, StatementType statementType, bool whereClause)
        {
            // Mono.Data.Sqlite bestimmt den Typ aus dem Wert; die Spaltenart aus dem Schema wird übernommen.
            if (row.Table.Columns.Contains("ProviderType") && row["ProviderType"] is int providerType && Enum.IsDefined(typeof(DbType), providerType))
                parameter.DbType = (DbType)providerType;
        }

        protected override string GetParameterName(int parameterOrdinal) => "@p" + parameterOrdinal;

        protected override string GetParameterName(string parameterName) => "@" + parameterName;

        protected override string GetParameterPlaceholder(int parameterOrdinal) => "@p" + parameterOrdinal;

        protected override void SetRowUpdatingHandler(DbDataAdapter adapter)
        {
            var own = adapter as StandInDataAdapter;
            if (own == null)
                throw new ArgumentException("Der CommandBuilder braucht einen Adapter des SQLite-Stand-ins.");
            if (adapter == DataAdapter)
                own.RowUpdating -= Updating;
            else
                own.RowUpdating += Updating;
        }

        private void Updating(object sender, RowUpdatingEventArgs e) => RowUpdatingHandler(e);

        public override string QuoteIdentifier(string unquotedIdentifier) => QuotePrefix + unquotedIdentifier.Replace(QuoteSuffix, QuoteSuffix + QuoteSuffix) + QuoteSuffix;

        public override string UnquoteIdentifier(string quotedIdentifier)
        {
            if (quotedIdentifier.StartsWith(QuotePrefix) && quotedIdentifier.EndsWith(QuoteSuffix))
                return quotedIdentifier.Substring(QuotePrefix.Length, quotedIdentifier.Length - QuotePrefix.Length - QuoteSuffix.Length).Replace(QuoteSuffix + QuoteSuffix, QuoteSuffix);
            return quotedIdentifier;
        }
    }

    /// <summary>Die Transaktion: hält die SqliteTransaction der Verbindung.</summary>
    public sealed class StandInTransaction : DbTransaction
    {
        private StandInConnection connection;
        private readonly IsolationLevel level;

        internal StandInTransaction(StandInConnection Connection, SqliteTransaction Inner, IsolationLevel Level)
        {
            connection = Connection;
            this.Inner = Inner;
            level = Level == IsolationLevel.Unspecified ? IsolationLevel.ReadCommitted : Level;
        }

        internal SqliteTransaction Inner { get; private set; }

        /// <summary>Der Sicherungspunkt in der Transaktion eines Schreibers, dem die Verbindung beigetreten ist (StandInConnection).</summary>
        private string savepoint;
        private bool joined;

        internal StandInTransaction(StandInConnection Connection, IsolationLevel Level) : this(Connection, (SqliteTransaction)null, Level)
        {
            Join();
        }

        /// <summary>Die Verbindung ist der Transaktion eines Schreibers beigetreten: ihre Befehle laufen über dessen SQLite-Verbindung.</summary>
        internal void Join()
        {
            // Bis hier hat die Transaktion nur gelesen: ihre eigene SQLite-Transaktion endet, die Arbeit geht im Schreiber weiter.
            Inner?.Commit();
            Inner = null;
            joined = true;
            savepoint = "StandIn" + System.Threading.Interlocked.Increment(ref Savepoints);
            Savepoint("SAVEPOINT ");
        }

        private static int Savepoints;

        private void Savepoint(string Sql)
        {
            var con = connection.Inner;
            if (!joined)
                return;
            using (var cmd = con.CreateCommand())
            {
                cmd.Transaction = connection.SqliteTransaction(null);
                cmd.CommandText = Sql + savepoint;
                // Endete die Transaktion des Schreibers nach dem Blick auf ihn (sein Commit auf dem Oberflächenfaden, während der Refresh
                // nach dem Speichern diese hier beendet) oder mit einem äußeren Sicherungspunkt, ist ihr Punkt fort: wie beim SQL Server,
                // der keine Sicherungspunkte der Gäste kennt, ist das Ende dann ohne Wirkung.
                try { cmd.ExecuteNonQuery(); }
                catch (SqliteException ex) when (ex.Message.Contains("no such savepoint")) { }
            }
        }

        /// <summary>Vor dem ersten Schreiben einer ReadCommitted-Transaktion (StandInConnection): ihre SQLite-Transaktion beginnt, sofort.</summary>
        internal void Begin()
        {
            if (Inner == null && !joined)
                Inner = connection.Inner.BeginTransaction(IsolationLevel.Serializable);
        }

        /// <summary>Der Schreiber hat seine Transaktion beendet, und mit ihr das, was diese hier darin tat.</summary>
        internal void HostEnded() => joined = false;

        protected override DbConnection DbConnection => connection;
        public override IsolationLevel IsolationLevel => level;

        public override void Commit()
        {
            Check();
            if (joined)
                Savepoint("RELEASE ");
            else
            {
                Freigeben();
                Inner?.Commit();
            }
            End();
        }

        public override void Rollback()
        {
            Check();
            if (joined)
            {
                Savepoint("ROLLBACK TO ");
                Savepoint("RELEASE ");
            }
            else
            {
                Freigeben();
                Inner?.Rollback();
            }
            End();
        }

        /// <summary>
        /// Vor dem Ende der eigenen SQLite-Transaktion: Schreibsperre und beigetretene Verbindungen frei, damit keine Verbindung
        /// (auf dem Faden, der die Transaktion begann) ihr noch beitritt, während ein anderer Faden sie beendet.
        /// </summary>
        private void Freigeben()
        {
            if (connection.CurrentTransaction == this)
                connection.TransactionEnded();
        }

        private void Check()
        {
            if (connection == null)
                throw new InvalidOperationException("Diese SqlTransaction wurde abgeschlossen und kann nicht mehr verwendet werden.");
        }

        private void End()
        {
            if (connection != null && connection.CurrentTransaction == this)
            {
                connection.CurrentTransaction = null;
                connection.TransactionEnded();
            }
            connection = null;
            joined = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && connection != null)
            {
                try { if (connection.State == ConnectionState.Open) Rollback(); }
                finally { End(); }
            }
            if (disposing) Inner?.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>Ein Fehler des Stand-ins bzw. der Datenbank, mit der Nummer, die der SQL Server melden würde.</summary>
    [Serializable]
    public sealed class StandInException : DbException
    {
        public StandInException(string Message, int Number = 50000, Exception Inner = null) : base(Message, Inner)
        {
            this.Number = Number;
            HResult = unchecked((int)0x80131904);
        }

        private StandInException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }

        /// <summary>Die Fehlernummer des SQL Servers (z.B. 208 ungültiges Objekt, 547 Fremdschlüssel, 2627 doppelter Schlüssel).</summary>
        public int Number { get; private set; }

        public override int ErrorCode => Number;

        internal static StandInException From(SqliteException Ex, string Sql)
        {
            string message = Ex.Message;
            int number = 50000;
            if (message.IndexOf("no such table", StringComparison.OrdinalIgnoreCase) >= 0) number = 208;
            else if (message.IndexOf("no such column", StringComparison.OrdinalIgnoreCase) >= 0) number = 207;
            else if (message.IndexOf("UNIQUE constraint", StringComparison.OrdinalIgnoreCase) >= 0) number = 2627;
            else if (message.IndexOf("NOT NULL constraint", StringComparison.OrdinalIgnoreCase) >= 0) number = 515;
            else if (message.IndexOf("Einschränkung", StringComparison.Ordinal) >= 0 || message.IndexOf("FOREIGN KEY", StringComparison.OrdinalIgnoreCase) >= 0) number = 547;
            else if (message.IndexOf("already exists", StringComparison.OrdinalIgnoreCase) >= 0) number = 2714;
            else if (message.IndexOf("syntax error", StringComparison.OrdinalIgnoreCase) >= 0) number = 102;
            else if (message.IndexOf("locked", StringComparison.OrdinalIgnoreCase) >= 0 || message.IndexOf("busy", StringComparison.OrdinalIgnoreCase) >= 0) number = 1205;
            return new StandInException(message + Environment.NewLine + "SQL (SQLite): " + Sql, number, Ex);
        }
    }
}
