// Stand-in für Microsoft SQL Server / MS Access (stubs/SqlServer): der Befehl. Er nimmt T-SQL (bzw.
// Access-SQL) an, führt Server-Anweisungen selbst aus (StandInServer), läßt den Rest von TSqlDialect
// umschreiben und von einem SqliteCommand ausführen. Die Parameter sind die von Mono.Data.Sqlite
// (SqliteParameter, @Name); Access-Platzhalter "?" bekommen die Namen der Parameter in ihrer Reihenfolge.
// Gespeicherte Prozeduren (CommandType.StoredProcedure) gibt es in SQLite nicht: solche Befehle
// scheitern mit einer DbException, wie beim SQL Server eine fehlende Prozedur; nur InitNetworkRefresh
// (die Anmeldung eines Arbeitsplatzes bei den Änderungsmeldungen) führt der Stand-in selbst aus.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using Mono.Data.Sqlite;

namespace IxvoTia.Stubs.SqlServer
{
    public sealed class StandInCommand : DbCommand
    {
        private readonly SqliteCommand inner = new SqliteCommand();
        private StandInConnection connection;
        private StandInTransaction transaction;
        private string commandText = string.Empty;

        internal StandInConnection StandInConnection => connection;

        public override string CommandText { get => commandText; set => commandText = value ?? string.Empty; }
        public override int CommandTimeout { get; set; } = 30;
        public override CommandType CommandType { get; set; } = CommandType.Text;
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; } = UpdateRowSource.Both;

        protected override DbConnection DbConnection
        {
            get => connection;
            set
            {
                if (value != null && !(value is StandInConnection))
                    throw new ArgumentException("Der Befehl braucht eine Verbindung des SQLite-Stand-ins.");
                connection = (StandInConnection)value;
            }
        }

        protected override DbTransaction DbTransaction
        {
            get => transaction;
            set => transaction = (StandInTransaction)value;
        }

        protected override DbParameterCollection DbParameterCollection => inner.Parameters;

        protected override DbParameter CreateDbParameter() => new SqliteParameter();

        public override void Cancel() => inner.Cancel();

        public override void Prepare() { }

        #region Ausführen

        private StandInConnection OpenConnection()
        {
            if (connection == null)
                throw new InvalidOperationException("Der Befehl hat keine Verbindung.");
            if (connection.State != ConnectionState.Open)
                throw new InvalidOperationException("ExecuteReader erfordert eine geöffnete und verfügbare Verbindung. Der aktuelle Status der Verbindung ist geschlossen.");
            return connection;
        }

        private SqliteCommand Sqlite(string Sql)
        {
            var con = OpenConnection();
            if (Writes(Sql))
                con.BeforeWrite();
            inner.Connection = con.Inner;
            inner.Transaction = con.SqliteTransaction(transaction ?? con.CurrentTransaction);
            inner.CommandText = Sql;
            inner.CommandTimeout = CommandTimeout;
            return inner;
        }

        /// <summary>
        /// Die Prozedur der Mandantendatenbank, mit der ein Arbeitsplatz die Tabellen-Änderungsmeldungen
        /// (TTableUpdateRequest) abonniert: je gemeldeter Tabelle eine Zeile dieses Rechners in
        /// TTableUpdateRequestDetail, geprüft ab jetzt.
        /// </summary>
        private const string InitNetworkRefresh =
            "INSERT INTO [TTableUpdateRequestDetail] ([TableUpdateRequestID], [ComputerID], [LastCheckDate]) " +
            "SELECT r.[TableUpdateRequestID], @Rechner, GETDATE() FROM [TTableUpdateRequest] AS r " +
            "WHERE NOT EXISTS (SELECT 1 FROM [TTableUpdateRequestDetail] AS d WHERE d.[TableUpdateRequestID] = r.[TableUpdateRequestID] " +
            "AND d.[ComputerID] = @Rechner)";

        /// <summary>Übersetzt den Text in Teile; Server-Anweisungen sind danach schon ausgeführt.</summary>
        private List<SqlPiece> Translate(out bool Server, out int ServerResult)
        {
            var con = OpenConnection();
            Server = false;
            ServerResult = -1;
            if (CommandType == CommandType.StoredProcedure && string.Equals(CommandText, "InitNetworkRefresh", StringComparison.OrdinalIgnoreCase))
            {
                if (!inner.Parameters.Contains("@Rechner"))
                    inner.Parameters.Add(new SqliteParameter("@Rechner", Environment.MachineName));
                return TSqlDialect.Translate(TSqlTokens.Tokenize(InitNetworkRefresh), con).ToList();
            }
            if (CommandType == CommandType.StoredProcedure)
                throw new StandInException("Die gespeicherte Prozedur '" + CommandText + "' wurde nicht gefunden (SQLite kennt keine gespeicherten Prozeduren).", 2812);
            var tokens = NamePositionalParameters(TSqlTokens.Tokenize(CommandText));
            string text = TSqlTokens.Render(tokens);
            Server = StandInServer.TryExecute(text, ParameterValue, out ServerResult);
            if (Server)
                return new List<SqlPiece>();
            var pieces = new List<SqlPiece>();
            foreach (var statement in TSqlTokens.SplitStatements(tokens))
                pieces.AddRange(TSqlDialect.Translate(statement, con));
            return pieces;
        }

        private object ParameterValue(string Name)
        {
            foreach (SqliteParameter p in inner.Parameters)
                if (string.Equals(p.ParameterName, Name, StringComparison.OrdinalIgnoreCase)
                    || string.Equals("@" + p.ParameterName, Name, StringComparison.OrdinalIgnoreCase))
                    return p.Value is DBNull ? null : p.Value;
            return null;
        }

        /// <summary>Access-Platzhalter "?": der n-te bekommt den Namen des n-ten Parameters.</summary>
        private List<Tok> NamePositionalParameters(List<Tok> Tokens)
        {
            int n = 0;
            for (int i = 0; i < Tokens.Count; i++)
            {
                if (!Tokens[i].IsOp("?"))
                    continue;
                if (n >= inner.Parameters.Count)
                    throw new StandInException("Zu wenige Parameter für die Platzhalter '?' im Befehl.");
                var p = inner.Parameters[n++];
                if (string.IsNullOrEmpty(p.ParameterName))
                    p.ParameterName = "@p" + n;
                Tokens[i] = new Tok(TokKind.Param, p.ParameterName.StartsWith("@") ? p.ParameterName : "@" + p.ParameterName);
            }
            return Tokens;
        }

        private int Run(SqlPiece Piece)
        {
            if (Piece.Special != null)
                return Piece.Special(this);
            StandInCatalog.Prepare(this, Piece.Sql);
            try
            {
                return Sqlite(Piece.Sql).ExecuteNonQuery();
            }
            catch (SqliteException ex)
            {
                throw StandInException.From(ex, Piece.Sql);
            }
        }

        public override int ExecuteNonQuery()
        {
            var pieces = Translate(out bool server, out int serverResult);
            if (server)
                return serverResult;
            int total = -1;
            foreach (var piece in pieces)
            {
                int n = Run(piece);
                if (piece.Special == null && n >= 0 && !IsDdl(piece.Sql))
                    total = (total < 0 ? 0 : total) + n;
            }
            return total;
        }

        /// <summary>Ob die Anweisung in die Datei schreibt (nicht nur liest).</summary>
        private static bool Writes(string Sql)
        {
            var s = Sql.TrimStart();
            return !(s.StartsWith("SELECT", StringComparison.OrdinalIgnoreCase) || s.StartsWith("PRAGMA", StringComparison.OrdinalIgnoreCase)
                || s.StartsWith("WITH", StringComparison.OrdinalIgnoreCase) || s.StartsWith("ATTACH", StringComparison.OrdinalIgnoreCase)
                || s.StartsWith("DETACH", StringComparison.OrdinalIgnoreCase) || s.Length == 0);
        }

        private static bool IsDdl(string Sql)
        {
            var s = Sql.TrimStart();
            return s.StartsWith("CREATE", StringComparison.OrdinalIgnoreCase) || s.StartsWith("DROP", StringComparison.OrdinalIgnoreCase)
                || s.StartsWith("ALTER", StringComparison.OrdinalIgnoreCase) || s.StartsWith("PRAGMA", StringComparison.OrdinalIgnoreCase);
        }

        public override object ExecuteScalar()
        {
            using (var reader = ExecuteDbDataReader(CommandBehavior.Default))
            {
                do
                {
                    if (reader.FieldCount > 0)
                        return reader.Read() ? reader.GetValue(0) : null;
                }
                while (reader.NextResult());
                return null;
            }
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            var pieces = Translate(out bool server, out _);
            // Teile vor dem ersten Abfrageteil laufen sofort; ab dort liest SQLite die Ergebnisse.
            int first = pieces.FindIndex(p => p.ReturnsRows);
            if (server || first < 0)
            {
                foreach (var piece in pieces)
                    Run(piece);
                // For a batch without a query, the reader comes from a select that yields no rows,
                // so it has one column; SqlCommand gives a reader with no columns in that case.
                return Reader(SqlPiece.Plain("SELECT 1 WHERE 0"), behavior, true);
            }
            for (int i = 0; i < first; i++)
                Run(pieces[i]);
            var rest = pieces.Skip(first).ToList();
            if (rest.Any(p => p.Special != null))
            {
                // Nach dem Abfrageteil folgen eigene Schritte: die Ergebnisse werden gelesen, bevor sie laufen.
                var table = new DataSet();
                using (var reader = Reader(rest[0], CommandBehavior.Default, false))
                    table.Load(reader, LoadOption.OverwriteChanges, "Ergebnis");
                foreach (var piece in rest.Skip(1))
                    Run(piece);
                return table.Tables[0].CreateDataReader();
            }
            string sql = string.Join(";\n", rest.Select(p => p.Sql));
            return Reader(SqlPiece.Plain(sql), behavior, false);
        }

        private DbDataReader Reader(SqlPiece Piece, CommandBehavior Behavior, bool Empty)
        {
            StandInCatalog.Prepare(this, Piece.Sql);
            try
            {
                var cmd = Sqlite(Piece.Sql);
                var reader = cmd.ExecuteReader(Behavior & ~CommandBehavior.CloseConnection);
                return new StandInDataReader(reader, (Behavior & CommandBehavior.CloseConnection) != 0 ? connection : null, MoneyResults(Piece.Sql));
            }
            catch (SqliteException ex)
            {
                throw StandInException.From(ex, Piece.Sql);
            }
        }

        #endregion

        /// <summary>
        /// Welche Ergebnisspalten ohne deklarierten Typ der SQL Server als money liefert: ein Ausdruck mit einer
        /// money-Spalte der Datenbank, mit CAST(.. AS money) oder mit dem Alias eines solchen Ausdrucks
        /// (money mit int verrechnet und SUM über money bleiben money); COUNT bleibt int.
        /// </summary>
        private Func<string, bool> MoneyResults(string Sql)
        {
            HashSet<string> money = null;
            Dictionary<string, List<List<Tok>>> items = null;
            return Name =>
            {
                if (items == null)
                    items = AliasedItems(TSqlTokens.Tokenize(Sql));
                if (!items.ContainsKey(Name))
                    return false;
                if (money == null)
                    money = new HashSet<string>(Query("SELECT DISTINCT p.name FROM main.sqlite_master m, pragma_table_info(m.name) p WHERE m.type = 'table' AND lower(p.type) = 'money'")
                        .Select(r => (string)r[0]), StringComparer.OrdinalIgnoreCase);
                return IsMoney(Name, items, money, new HashSet<string>(StringComparer.OrdinalIgnoreCase));
            };
        }

        /// <summary>Je Alias ("Ausdruck AS Alias") die Token seiner Ausdrücke in der Anweisung.</summary>
        private static Dictionary<string, List<List<Tok>>> AliasedItems(List<Tok> t)
        {
            var items = new Dictionary<string, List<List<Tok>>>(StringComparer.OrdinalIgnoreCase);
            var starts = new Stack<int>();
            int start = 0;
            for (int i = 0; i < t.Count; i++)
            {
                if (t[i].IsOp("(")) { starts.Push(start); start = i + 1; }
                else if (t[i].IsOp(")")) start = starts.Count > 0 ? starts.Pop() : 0;
                else if (t[i].IsOp(",") || t[i].Is("SELECT") || t[i].Is("DISTINCT")) start = i + 1;
                else if (t[i].Is("AS"))
                {
                    int j = i + 1;
                    while (j < t.Count && t[j].Kind == TokKind.Space) j++;
                    if (j < t.Count && (t[j].Kind == TokKind.Ident || t[j].Kind == TokKind.Word))
                    {
                        if (!items.TryGetValue(t[j].Name, out var list))
                            items[t[j].Name] = list = new List<List<Tok>>();
                        list.Add(t.GetRange(start, i - start));
                    }
                }
            }
            return items;
        }

        private static bool IsMoney(string Name, Dictionary<string, List<List<Tok>>> Items, HashSet<string> Money, HashSet<string> Seen)
        {
            if (!Seen.Add(Name) || !Items.TryGetValue(Name, out var list))
                return false;
            foreach (var item in list)
            {
                if (item.Any(x => x.Is("COUNT")))
                    continue;
                if (item.Any(x => x.Is("money") || (x.Kind == TokKind.Ident || x.Kind == TokKind.Word) && (Money.Contains(x.Name) || IsMoney(x.Name, Items, Money, Seen))))
                    return true;
            }
            return false;
        }

        #region Hilfen für die eigenen Schritte

        private SqliteCommand Helper(string Sql, (string Name, object Value)[] Parameters)
        {
            var con = OpenConnection();
            var cmd = con.Inner.CreateCommand();
            cmd.Transaction = con.SqliteTransaction(transaction ?? con.CurrentTransaction);
            cmd.CommandText = Sql;
            foreach (var p in Parameters)
                cmd.Parameters.Add(new SqliteParameter(p.Name, p.Value ?? DBNull.Value));
            return cmd;
        }

        /// <summary>Ein SqliteCommand in der Verbindung und Transaktion des Befehls (der Aufrufer gibt ihn frei).</summary>
        internal SqliteCommand NewSqlite(string Sql) => Helper(Sql, new (string, object)[0]);

        /// <summary>Führt SQLite-SQL (ohne Umschreiben) in der Verbindung und Transaktion des Befehls aus.</summary>
        internal int Exec(string Sql, params (string Name, object Value)[] Parameters)
        {
            using (var cmd = Helper(Sql, Parameters))
            {
                try { return cmd.ExecuteNonQuery(); }
                catch (SqliteException ex) { throw StandInException.From(ex, Sql); }
            }
        }

        /// <summary>Liest alle Zeilen einer SQLite-Abfrage.</summary>
        internal List<object[]> Query(string Sql, params (string Name, object Value)[] Parameters)
        {
            var rows = new List<object[]>();
            using (var cmd = Helper(Sql, Parameters))
            using (var reader = cmd.ExecuteReader())
                while (reader.Read())
                {
                    var row = new object[reader.FieldCount];
                    reader.GetValues(row);
                    rows.Add(row);
                }
            return rows;
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                inner.Dispose();
            base.Dispose(disposing);
        }
    }
}
