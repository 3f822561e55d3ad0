// Stand-in für Microsoft SQL Server / MS Access (stubs/SqlServer): schreibt die T-SQL-Formen um,
// die SQLite nicht kennt, und nur diese. Alles andere geht unverändert an SQLite.
//
// Ausdrücke (in jeder Anweisung):
//   SELECT [DISTINCT] TOP n / TOP (n) ...      -> SELECT [DISTINCT] ... LIMIT n (auch in Unterabfragen)
//   GETDATE(), SYSDATETIME(), CURRENT_TIMESTAMP -> datetime('now','localtime') (Ortszeit);  GETUTCDATE() -> datetime('now');
//   GETDATE() - n / + n (Tage) -> datetime('now','localtime','-n days')
//   Access-Datum #MM/dd/yyyy HH:mm:ss# -> 'yyyy-MM-dd HH:mm:ss' (TSqlTokens)
//   @@IDENTITY, SCOPE_IDENTITY()               -> last_insert_rowid()
//   ISNULL(a,b) -> IFNULL(a,b);  LEN(x) -> LENGTH(x);  LEFT(x,n) / RIGHT(x,n) -> substr(..);  YEAR/MONTH/DAY(x), DATEPART(teil, x) -> CAST(strftime(..)
//   AS INTEGER) (Woche/Wochentag wie SET DATEFIRST 1);  CONCAT(a, b, ..) -> (IFNULL(a,'') || IFNULL(b,'') ..)
//   CONVERT(typ, x[, stil]) -> CAST(x AS typ);  CAST('1753-1-1' AS datetime) -> '1753-01-01 00:00:00' (Daten als Text);  'a' + x (neben einer Zeichenkette) -> 'a' || x
//   N'..' -> '..';  '2020-01-02T10:00:00Z' -> '2020-01-02 10:00:00' (Form der gespeicherten Daten);  dbo.X / [dbo].[X], ebenso Schema of -> X;  Typnamen: nvarchar(max) -> nvarchar, smalldatetime und
//   datetime2(n) -> DATETIME (so liest Mono.Data.Sqlite sie als DateTime)
//   DB_NAME() -> Name der Datenbank der Verbindung; DB_ID(x)/DB_NAME(id) -> SQLite-Funktionen
//   (StandInFunctions); OBJECT_ID(x) -> Unterabfrage auf sys.objects; SERVERPROPERTY('..'),
//   DATABASEPROPERTYEX(.., 'Updateability'), @@SPID, @@VERSION -> Werte (siehe StandInConnection)
//   ? (Access-Platzhalter) -> der Name des Parameters an dieser Stelle
//   Text-Spalten (char/varchar/nchar/nvarchar/text/ntext) bekommen beim Anlegen COLLATE IXCI: Vergleich
//   ohne Groß-/Kleinschreibung wie die Standardsortierung des SQL Servers (StandInFunctions)
// Anweisungen:
//   SET IDENTITY_INSERT / SET NOCOUNT / SET ...  -> entfällt (SQLite nimmt ausdrückliche Schlüsselwerte)
//   CREATE TABLE: Spalte "int ... IDENTITY(1,1) ... PRIMARY KEY" -> "INTEGER ... PRIMARY KEY AUTOINCREMENT";
//     "CREATE TABLE X;" ohne Spalten (Access-Weg) -> Tabelle mit der verborgenen Platzhalterspalte
//   Access: UPDATE A INNER JOIN B ON c SET A.x = B.y [WHERE w] -> UPDATE A SET x = B.y FROM B WHERE c [AND (w)]
//   UPDATE T SET T.x = .. -> UPDATE T SET x = ..
//   ALTER TABLE T ADD [COLUMN] a .., b ..       -> je Spalte ADD COLUMN, wo SQLite es kann, sonst Neuaufbau
//   ALTER TABLE T ALTER COLUMN c typ            -> Neuaufbau der Tabelle mit dem neuen Typ
//   ALTER TABLE T ADD CONSTRAINT n FOREIGN KEY  -> Eintrag in [__ixvotia_fk] und Trigger (CASCADE / NO ACTION)
//   ALTER TABLE T ADD CONSTRAINT n UNIQUE|PRIMARY KEY (..) -> eindeutiger Index n
//   ALTER TABLE T DROP CONSTRAINT n             -> Fremdschlüssel bzw. Index n entfernen
//   CREATE [UNIQUE] [NON]CLUSTERED INDEX I ON T -> CREATE [UNIQUE] INDEX [T.I] ON T (Indexnamen gelten beim SQL Server
//     je Tabelle, in SQLite je Datei; der Katalog zeigt wieder I);  DROP INDEX T.I / I ON T -> DROP INDEX [T.I]
//   CREATE TRIGGER .. ON T FOR INSERT, UPDATE AS BEGIN IF [NOT] UPDATE(c) RETURN / BEGIN..END,
//     UPDATE t SET t.c = .. FROM T AS t INNER JOIN inserted AS i ON t.k = i.k END -> SQLite-Trigger
//   Server-Anweisungen (CREATE/DROP/ALTER DATABASE, sp_detach_db, BACKUP/RESTORE, KILL): StandInServer.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace IxvoTia.Stubs.SqlServer
{
    /// <summary>Was das Umschreiben von der Verbindung wissen muss.</summary>
    internal interface IDialectContext
    {
        string DatabaseName { get; }
        string ServerProperty(string Name);
        string DatabaseUpdateability { get; }
        int Spid { get; }
    }

    /// <summary>Ein Teil einer übersetzten Anweisung: SQL für SQLite oder ein eigener Schritt.</summary>
    internal sealed class SqlPiece
    {
        public string Sql;
        public Func<StandInCommand, int> Special;
        public bool ReturnsRows;
        public static SqlPiece Plain(string Sql) => new SqlPiece { Sql = Sql, ReturnsRows = LooksLikeQuery(Sql) };
        public static SqlPiece Step(Func<StandInCommand, int> Step) => new SqlPiece { Special = Step };
        private static bool LooksLikeQuery(string Sql)
        {
            var s = Sql.TrimStart().ToUpperInvariant();
            return s.StartsWith("SELECT") || s.StartsWith("WITH") || s.StartsWith("PRAGMA") || s.StartsWith("(");
        }
    }

    internal static class TSqlDialect
    {
        /// <summary>Name der verborgenen Spalte einer Tabelle, die ohne Spalten angelegt wurde.</summary>
        public const string PlaceholderColumn = "__ixvotia_leer";

        #region Anweisungen

        public static List<SqlPiece> Translate(List<Tok> Statement, IDialectContext Ctx)
        {
            var s = TSqlTokens.Solid(Statement);
            var pieces = new List<SqlPiece>();
            if (s.Count == 0)
                return pieces;
            if (s[0].Is("SET") && s.Count > 1 && !s[1].IsOp("@") && s[1].Kind != TokKind.Param)
                return pieces;
            if (s[0].Is("CREATE"))
            {
                int k = 1;
                if (s.Count > k && s[k].Is("TABLE"))
                    return CreateTable(s, Ctx);
                if (s.Count > k && s[k].Is("TRIGGER"))
                {
                    pieces.AddRange(TSqlTrigger.Translate(TSqlTokens.Render(Statement), Ctx));
                    return pieces;
                }
                int at = s.FindIndex(t => t.Is("INDEX"));
                if (at > 0 && at + 3 < s.Count && s[at + 2].Is("ON"))
                {
                    // CREATE [UNIQUE] [NON]CLUSTERED INDEX [I] ON [T] (..): beim SQL Server gilt der Name je Tabelle,
                    // in SQLite in der ganzen Datei; die SQLite-Datei führt ihn daher als [T.I].
                    string table = ObjectName(s, at + 3, out int next);
                    bool unique = s.Take(at).Any(t => t.Is("UNIQUE"));
                    string rest = string.Join(" ", s.Skip(next).Select(t => t.Text));
                    pieces.Add(SqlPiece.Plain("CREATE " + (unique ? "UNIQUE " : string.Empty) + "INDEX " + TSqlTokens.Quote(IndexName(table, s[at + 1].Name))
                        + " ON " + TSqlTokens.Quote(table) + " " + rest));
                    return pieces;
                }
            }
            if (s[0].Is("ALTER") && s.Count > 2 && s[1].Is("TABLE"))
                return AlterTable(s, Ctx);
            if (s[0].Is("DROP") && s.Count > 2 && s[1].Is("INDEX"))
            {
                // DROP INDEX [T].[I] bzw. DROP INDEX [I] ON [T]
                bool dotted = s.Count > 4 && s[3].IsOp(".");
                string index = dotted ? s[4].Name : s[2].Name;
                string table = dotted ? s[2].Name : s.Count > 4 && s[3].Is("ON") ? ObjectName(s, 4, out _) : null;
                pieces.Add(SqlPiece.Plain("DROP INDEX " + TSqlTokens.Quote(table == null ? index : IndexName(table, index))));
                return pieces;
            }
            if (s[0].Is("DROP") && s.Count > 2 && s[1].Is("TABLE"))
            {
                int at = s.Count > 4 && s[2].Is("IF") && s[3].Is("EXISTS") ? 4 : 2;
                var table = ObjectName(s, at, out _);
                pieces.Add(SqlPiece.Step(cmd => { StandInSchema.ForgetForeignKeysOf(cmd, table); return 0; }));
                pieces.Add(SqlPiece.Plain(Expressions(StripDbo(Statement), Ctx)));
                return pieces;
            }
            if (s[0].Is("DELETE") && s.Count > 2 && !s[1].Is("FROM"))
            {
                // Access: DELETE T.Feld FROM T WHERE … (vor FROM steht nur, was gelöscht wird); SQLite kennt nur DELETE FROM T.
                int delete = Statement.FindIndex(t => t.Is("DELETE")), from = Statement.FindIndex(t => t.Is("FROM"));
                if (from > delete)
                    Statement = Statement.Take(delete + 1).Concat(new[] { new Tok(TokKind.Space, " ") }).Concat(Statement.Skip(from)).ToList();
            }
            if (s[0].Is("UPDATE") && s.Count > 3 && s[2].Is("INNER") && s[3].Is("JOIN"))
            {
                // Access: UPDATE A INNER JOIN B ON c SET A.x = B.y [WHERE w]; SQLite: UPDATE A SET x = B.y FROM B WHERE c [AND (w)] (Spalten hinter SET ohne Tabelle).
                int on = s.FindIndex(t => t.Is("ON")), set = s.FindIndex(t => t.Is("SET")), where = s.FindIndex(set, t => t.Is("WHERE"));
                Func<int, int, string> part = (From, To) => string.Join(" ", s.Skip(From).Take(To - From).Select(t => t.Text));
                var assignments = TSqlTokens.SplitTopLevel(s.GetRange(set + 1, (where < 0 ? s.Count : where) - set - 1))
                    .Select(a => string.Join(" ", a.Skip(a.Count > 3 && a[1].IsOp(".") && a[3].IsOp("=") ? 2 : 0).Select(t => t.Text)));
                Statement = TSqlTokens.Tokenize("UPDATE " + s[1].Text + " SET " + string.Join(", ", assignments) + " FROM " + part(4, on) + " WHERE " + part(on + 1, set)
                    + (where < 0 ? string.Empty : " AND (" + part(where + 1, s.Count) + ")"));
            }
            else if (s[0].Is("UPDATE") && s.Count > 4 && s[2].Is("SET") && s[4].IsOp(".") && string.Equals(s[3].Name, s[1].Name, StringComparison.OrdinalIgnoreCase))
            {
                // UPDATE T SET T.x = .. (SQL Server und Access); SQLite nimmt die Spalte hinter SET nur ohne Tabelle.
                int where = s.FindIndex(3, t => t.Is("WHERE") || t.Is("FROM"));
                var assignments = TSqlTokens.SplitTopLevel(s.GetRange(3, (where < 0 ? s.Count : where) - 3))
                    .Select(a => string.Join(" ", a.Skip(a.Count > 3 && a[1].IsOp(".") && a[3].IsOp("=") && string.Equals(a[0].Name, s[1].Name, StringComparison.OrdinalIgnoreCase) ? 2 : 0).Select(t => t.Text)));
                Statement = TSqlTokens.Tokenize("UPDATE " + s[1].Text + " SET " + string.Join(", ", assignments) + (where < 0 ? string.Empty : " " + string.Join(" ", s.Skip(where).Select(t => t.Text))));
            }
            pieces.Add(SqlPiece.Plain(Expressions(StripDbo(Statement), Ctx)));
            return pieces;
        }

        /// <summary>Liest [schema].[name] ab Index i; Next zeigt hinter den Namen.</summary>
        public static string ObjectName(List<Tok> s, int i, out int Next)
        {
            string name = s[i].Name;
            Next = i + 1;
            while (Next + 1 < s.Count && s[Next].IsOp(".") && (s[Next + 1].Kind == TokKind.Ident || s[Next + 1].Kind == TokKind.Word))
            {
                name = s[Next + 1].Name;
                Next += 2;
            }
            return name;
        }

        private static List<SqlPiece> CreateTable(List<Tok> s, IDialectContext Ctx)
        {
            int next;
            string table = ObjectName(s, 2, out next);
            var pieces = new List<SqlPiece>();
            if (next >= s.Count || !s[next].IsOp("("))
            {
                // Access legt Tabellen ohne Spalten an; SQLite braucht eine: die verborgene Platzhalterspalte.
                pieces.Add(SqlPiece.Plain("CREATE TABLE " + TSqlTokens.Quote(table) + " (" + TSqlTokens.Quote(PlaceholderColumn) + " INTEGER)"));
                return pieces;
            }
            int close = TSqlTokens.Matching(s, next);
            var items = TSqlTokens.SplitTopLevel(s.GetRange(next + 1, close - next - 1));
            bool tablePk = items.Any(it => IsTableConstraint(it) && it.Any(t => t.Is("PRIMARY")));
            var rendered = new List<string>();
            foreach (var item in items)
                rendered.Add(IsTableConstraint(item) ? TableConstraint(item, Ctx) : ColumnDefinition(item, Ctx, tablePk).Sql);
            pieces.Add(SqlPiece.Plain("CREATE TABLE " + TSqlTokens.Quote(table) + " (" + string.Join(", ", rendered) + ")"));
            return pieces;
        }

        /// <summary>Der Name eines Index in der SQLite-Datei: Tabelle.Index (SQLite kennt Indexnamen nur je Datei).</summary>
        public static string IndexName(string Table, string Index) => Table + "." + Index;

        public static bool IsTableConstraint(List<Tok> Item)
        {
            return Item.Count > 0 && (Item[0].Is("CONSTRAINT") || Item[0].Is("PRIMARY") || Item[0].Is("FOREIGN") || Item[0].Is("UNIQUE") || Item[0].Is("CHECK"));
        }

        private static string TableConstraint(List<Tok> Item, IDialectContext Ctx)
        {
            return string.Join(" ", StripDbo(Item).Where(t => !t.Is("CLUSTERED") && !t.Is("NONCLUSTERED")).Select(t => t.Text));
        }

        /// <summary>Eine übersetzte Spaltendefinition.</summary>
        internal sealed class ColumnDef
        {
            public string Name;
            public string Sql;
            public bool PrimaryKey, Unique, NotNull, HasDefault, NonConstantDefault;
        }

        /// <summary>
        /// Übersetzt "[c] typ [NOT] NULL [IDENTITY(1,1)] [CONSTRAINT x] [PRIMARY KEY] [DEFAULT (..)]".
        /// IDENTITY wird zur SQLite-Schlüsselspalte INTEGER PRIMARY KEY AUTOINCREMENT.
        /// </summary>
        public static ColumnDef ColumnDefinition(List<Tok> Item, IDialectContext Ctx, bool TableHasPrimaryKey)
        {
            var def = new ColumnDef { Name = Item[0].Name };
            int i = 1;
            var type = new List<Tok>();
            // Typname aus einem oder mehreren Wörtern (z.B. "double precision"), dann (..)
            while (i < Item.Count && Item[i].Kind == TokKind.Word && !IsConstraintWord(Item[i]))
                type.Add(Item[i++]);
            if (i < Item.Count && Item[i].IsOp("("))
            {
                int close = TSqlTokens.Matching(Item, i);
                type.AddRange(Item.GetRange(i, close - i + 1));
                i = close + 1;
            }
            var rest = new List<Tok>();
            bool identity = false;
            for (; i < Item.Count; i++)
            {
                var t = Item[i];
                if (t.Is("IDENTITY"))
                {
                    identity = true;
                    if (i + 1 < Item.Count && Item[i + 1].IsOp("("))
                        i = TSqlTokens.Matching(Item, i + 1);
                    continue;
                }
                if (t.Is("CLUSTERED") || t.Is("NONCLUSTERED") || t.Is("ROWGUIDCOL"))
                    continue;
                rest.Add(t);
            }
            for (int k = 0; k < rest.Count; k++)
            {
                if (rest[k].Is("PRIMARY")) def.PrimaryKey = true;
                if (rest[k].Is("UNIQUE")) def.Unique = true;
                if (rest[k].Is("NOT") && k + 1 < rest.Count && rest[k + 1].Is("NULL")) def.NotNull = true;
                if (rest[k].Is("DEFAULT"))
                {
                    def.HasDefault = true;
                    // SQLite nimmt als DEFAULT nur Konstanten oder einen Ausdruck in Klammern.
                    if (k + 1 < rest.Count && !rest[k + 1].IsOp("(") && k + 2 < rest.Count && rest[k + 2].IsOp("("))
                    {
                        int close = TSqlTokens.Matching(rest, k + 2);
                        rest.Insert(close + 1, new Tok(TokKind.Op, ")"));
                        rest.Insert(k + 1, new Tok(TokKind.Op, "("));
                    }
                    if (k + 1 < rest.Count && rest[k + 1].IsOp("("))
                    {
                        int close = TSqlTokens.Matching(rest, k + 1);
                        var inner = rest.GetRange(k + 2, Math.Max(0, close - k - 2));
                        def.NonConstantDefault = inner.Any(t => t.Kind == TokKind.Word && !t.Is("NULL") && !t.Is("TRUE") && !t.Is("FALSE"));
                    }
                }
            }
            var sb = new StringBuilder(TSqlTokens.Quote(def.Name)).Append(' ');
            if (identity)
            {
                sb.Append("INTEGER");
                var restText = Expressions(Spaced(rest), Ctx);
                if (def.PrimaryKey)
                    restText = Regex.Replace(restText, @"\bPRIMARY\s+KEY\b", "PRIMARY KEY AUTOINCREMENT", RegexOptions.IgnoreCase);
                else if (!TableHasPrimaryKey)
                {
                    restText += " PRIMARY KEY AUTOINCREMENT";
                    def.PrimaryKey = true;
                }
                sb.Append(' ').Append(restText.Trim());
            }
            else
            {
                sb.Append(TypeName(type));
                // Text vergleicht der SQL Server (Sortierung ..._CI_AS) ohne Groß-/Kleinschreibung.
                string typeName = TypeName(type).ToLowerInvariant();
                if ((typeName.Contains("char") || typeName.Contains("text")) && !rest.Any(x => x.Is("COLLATE")))
                    sb.Append(" COLLATE ").Append(StandInFunctions.CaseInsensitive);
                if (rest.Count > 0) sb.Append(' ').Append(Expressions(Spaced(rest), Ctx).Trim());
            }
            def.Sql = sb.ToString().TrimEnd();
            return def;
        }

        private static bool IsConstraintWord(Tok t)
        {
            return t.Is("NOT") || t.Is("NULL") || t.Is("IDENTITY") || t.Is("PRIMARY") || t.Is("CONSTRAINT") || t.Is("DEFAULT")
                || t.Is("UNIQUE") || t.Is("REFERENCES") || t.Is("CHECK") || t.Is("COLLATE") || t.Is("CLUSTERED") || t.Is("NONCLUSTERED") || t.Is("ROWGUIDCOL");
        }

        /// <summary>
        /// SQL-Server-Typnamen, die SQLite nicht lesen kann oder die Mono.Data.Sqlite nicht als
        /// Datum erkennt: (max) fällt weg, smalldatetime/datetime2/datetimeoffset werden DATETIME.
        /// </summary>
        public static string TypeName(List<Tok> Type)
        {
            if (Type.Count == 0)
                return string.Empty;
            string name = string.Join(" ", Type.TakeWhile(t => !t.IsOp("(")).Where(t => t.Kind != TokKind.Space).Select(t => t.Text));
            string lower = name.ToLowerInvariant();
            if (lower == "smalldatetime" || lower == "datetime2" || lower == "datetimeoffset")
                return "DATETIME";
            int open = Type.FindIndex(t => t.IsOp("("));
            if (open < 0)
                return name;
            var args = Type.GetRange(open, Type.Count - open);
            if (args.Any(t => t.Is("MAX")))
                return name;
            return name + TSqlTokens.Render(args);
        }

        private static List<SqlPiece> AlterTable(List<Tok> s, IDialectContext Ctx)
        {
            int next;
            string table = ObjectName(s, 2, out next);
            var pieces = new List<SqlPiece>();
            if (next >= s.Count)
                throw new StandInException("ALTER TABLE ohne Änderung.");
            var action = s[next];
            var rest = s.GetRange(next + 1, s.Count - next - 1);
            if (action.Is("ADD"))
            {
                if (rest.Count > 0 && rest[0].Is("COLUMN"))
                    rest = rest.GetRange(1, rest.Count - 1);
                foreach (var item in TSqlTokens.SplitTopLevel(rest))
                {
                    if (item.Count == 0) continue;
                    if (IsTableConstraint(item))
                        pieces.Add(AddConstraint(table, item));
                    else
                    {
                        var def = ColumnDefinition(item, Ctx, false);
                        pieces.Add(SqlPiece.Step(cmd => StandInSchema.AddColumn(cmd, table, def)));
                    }
                }
                return pieces;
            }
            if (action.Is("DROP"))
            {
                if (rest.Count > 1 && rest[0].Is("CONSTRAINT"))
                {
                    string name = rest[1].Name;
                    pieces.Add(SqlPiece.Step(cmd => StandInSchema.DropConstraint(cmd, table, name)));
                    return pieces;
                }
                if (rest.Count > 0 && rest[0].Is("COLUMN"))
                    rest = rest.GetRange(1, rest.Count - 1);
                foreach (var item in TSqlTokens.SplitTopLevel(rest))
                    pieces.Add(SqlPiece.Plain("ALTER TABLE " + TSqlTokens.Quote(table) + " DROP COLUMN " + TSqlTokens.Quote(item[0].Name)));
                return pieces;
            }
            if (action.Is("ALTER") && rest.Count > 1 && rest[0].Is("COLUMN"))
            {
                var def = ColumnDefinition(rest.GetRange(1, rest.Count - 1), Ctx, true);
                pieces.Add(SqlPiece.Step(cmd => StandInSchema.AlterColumn(cmd, table, def)));
                return pieces;
            }
            // ALTER TABLE .. NOCHECK/CHECK CONSTRAINT, ENABLE/DISABLE TRIGGER und ähnliches: SQLite kennt es nicht.
            throw new StandInException("ALTER TABLE " + action.Text + " wird vom SQLite-Stand-in nicht unterstützt: " + TSqlTokens.Render(s.Select(t => new Tok(t.Kind, t.Text + " "))));
        }

        private static SqlPiece AddConstraint(string Table, List<Tok> Item)
        {
            int i = 0;
            string name = null;
            if (Item[0].Is("CONSTRAINT")) { name = Item[1].Name; i = 2; }
            if (Item[i].Is("FOREIGN"))
            {
                // FOREIGN KEY (c) REFERENCES [M] ([mc]) [ON DELETE x] [ON UPDATE y]
                int open = Item.FindIndex(i, t => t.IsOp("("));
                int close = TSqlTokens.Matching(Item, open);
                var columns = TSqlTokens.SplitTopLevel(Item.GetRange(open + 1, close - open - 1)).Select(c => c[0].Name).ToList();
                int refs = Item.FindIndex(close, t => t.Is("REFERENCES"));
                int next;
                string master = ObjectName(Item, refs + 1, out next);
                int mopen = Item.FindIndex(next, t => t.IsOp("("));
                int mclose = TSqlTokens.Matching(Item, mopen);
                var masterColumns = TSqlTokens.SplitTopLevel(Item.GetRange(mopen + 1, mclose - mopen - 1)).Select(c => c[0].Name).ToList();
                string onDelete = "NO ACTION", onUpdate = "NO ACTION";
                for (int k = mclose + 1; k + 2 < Item.Count + 1; k++)
                {
                    if (k + 1 < Item.Count && Item[k].Is("ON"))
                    {
                        string rule = k + 2 < Item.Count && Item[k + 2].Is("CASCADE") ? "CASCADE"
                            : k + 3 < Item.Count && Item[k + 2].Is("SET") ? "SET " + Item[k + 3].Text.ToUpperInvariant() : "NO ACTION";
                        if (Item[k + 1].Is("DELETE")) onDelete = rule; else if (Item[k + 1].Is("UPDATE")) onUpdate = rule;
                    }
                }
                if (name == null) name = "FK_" + Table + "_" + master;
                var fk = new StandInSchema.ForeignKey { Name = name, DetailTable = Table, DetailColumn = columns[0], MasterTable = master, MasterColumn = masterColumns[0], DeleteRule = onDelete, UpdateRule = onUpdate };
                return SqlPiece.Step(cmd => StandInSchema.AddForeignKey(cmd, fk));
            }
            if (Item[i].Is("PRIMARY") || Item[i].Is("UNIQUE"))
            {
                int open = Item.FindIndex(i, t => t.IsOp("("));
                int close = TSqlTokens.Matching(Item, open);
                var cols = string.Join(" ", Item.GetRange(open + 1, close - open - 1).Select(t => t.Text));
                string index = name ?? ((Item[i].Is("PRIMARY") ? "PK_" : "UQ_") + Table);
                return SqlPiece.Plain("CREATE UNIQUE INDEX " + TSqlTokens.Quote(IndexName(Table, index)) + " ON " + TSqlTokens.Quote(Table) + " (" + cols + ")");
            }
            throw new StandInException("ADD CONSTRAINT dieser Art wird vom SQLite-Stand-in nicht unterstützt: " + string.Join(" ", Item.Select(t => t.Text)));
        }

        #endregion

        #region Ausdrücke

        /// <summary>Tokens ohne Leerraum wieder mit Leerzeichen dazwischen, damit sie als Text lesbar bleiben.</summary>
        public static List<Tok> Spaced(IEnumerable<Tok> Solid)
        {
            var list = new List<Tok>();
            foreach (var t in Solid)
            {
                if (list.Count > 0) list.Add(new Tok(TokKind.Space, " "));
                list.Add(t);
            }
            return list;
        }

        /// <summary>Läßt dbo. bzw. [dbo]. (ebenso of.) vor Namen weg (SQLite kennt keine Schemas).</summary>
        public static List<Tok> StripDbo(List<Tok> Tokens)
        {
            var list = new List<Tok>(Tokens.Count);
            for (int i = 0; i < Tokens.Count; i++)
            {
                var t = Tokens[i];
                if ((t.Kind == TokKind.Word || t.Kind == TokKind.Ident) && (string.Equals(t.Name, "dbo", StringComparison.OrdinalIgnoreCase) || string.Equals(t.Name, "of", StringComparison.OrdinalIgnoreCase))
                    && i + 1 < Tokens.Count && Tokens[i + 1].IsOp(".") && (i == 0 || !Tokens[i - 1].IsOp(".")))
                {
                    i++;
                    continue;
                }
                list.Add(t);
            }
            return list;
        }

        /// <summary>Schreibt die Ausdrucksformen in Tokens um und liefert den SQL-Text.</summary>
        public static string Expressions(List<Tok> Tokens, IDialectContext Ctx)
        {
            var t = new List<Tok>(Tokens);
            Functions(t, Ctx);
            Top(t);
            Concat(t);
            return TSqlTokens.Render(t);
        }

        private static int NextSolid(List<Tok> t, int i)
        {
            for (int k = i + 1; k < t.Count; k++)
                if (t[k].Kind != TokKind.Space) return k;
            return -1;
        }

        private static int PrevSolid(List<Tok> t, int i)
        {
            for (int k = i - 1; k >= 0; k--)
                if (t[k].Kind != TokKind.Space) return k;
            return -1;
        }

        private static void Replace(List<Tok> t, int From, int To, string Text)
        {
            t.RemoveRange(From, To - From + 1);
            t.Insert(From, new Tok(TokKind.Word, Text));
        }

        /// <summary>Die Argumente eines Aufrufs, dessen Klammer bei Open steht.</summary>
        private static List<string> Arguments(List<Tok> t, int Open, int Close, IDialectContext Ctx)
        {
            var inner = t.GetRange(Open + 1, Close - Open - 1);
            if (TSqlTokens.Solid(inner).Count == 0)
                return new List<string>();
            return TSqlTokens.SplitTopLevel(inner).Select(a => Expressions(a, Ctx).Trim()).ToList();
        }

        private static readonly Regex IsoDate = new Regex(@"^'(\d{4}-\d{2}-\d{2})T(\d{2}:\d{2}(?::\d{2}(?:\.\d+)?)?)Z?'$");

        private static void Functions(List<Tok> t, IDialectContext Ctx)
        {
            for (int i = 0; i < t.Count; i++)
            {
                var tok = t[i];
                if (tok.Kind == TokKind.Str)
                {
                    // '2020-01-02T10:00:00Z' (ISO 8601, so rendern die Bedingungs-Objekte Daten) liest der SQL Server als
                    // Datum; Mono.Data.Sqlite speichert Daten als '2020-01-02 10:00:00': gleiche Form, damit Vergleiche stimmen.
                    var iso = IsoDate.Match(tok.Text);
                    if (iso.Success)
                        t[i] = new Tok(TokKind.Str, "'" + iso.Groups[1].Value + " " + iso.Groups[2].Value + "'");
                    continue;
                }
                if (tok.Kind == TokKind.Param)
                {
                    if (tok.Is("@@IDENTITY")) Replace(t, i, i, "last_insert_rowid()");
                    else if (tok.Is("@@SPID")) Replace(t, i, i, Ctx.Spid.ToString(CultureInfo.InvariantCulture));
                    else if (tok.Is("@@VERSION")) Replace(t, i, i, "('SQLite ' || sqlite_version())");
                    else if (tok.Is("@@ROWCOUNT")) Replace(t, i, i, "changes()");
                    continue;
                }
                if (tok.Kind == TokKind.Word && t.Count > i + 1)
                {
                    // SQL-Server-Typen in CAST(x AS typ)
                    if (tok.Is("AS"))
                    {
                        int n = NextSolid(t, i);
                        if (n > 0 && t[n].Kind == TokKind.Word && IsCastContext(t, i))
                        {
                            int end = n;
                            int open = NextSolid(t, n);
                            if (open > 0 && t[open].IsOp("(")) end = TSqlTokens.Matching(t, open);
                            var type = t.GetRange(n, end - n + 1).Where(x => x.Kind != TokKind.Space).ToList();
                            Replace(t, n, end, TypeName(type));
                        }
                        continue;
                    }
                }
                if (tok.Kind != TokKind.Word)
                    continue;
                int o = NextSolid(t, i);
                if (tok.Is("CURRENT_TIMESTAMP") && (o < 0 || !t[o].IsOp("(")))
                {
                    // SQL Server liefert die Ortszeit, SQLite die UTC-Zeit.
                    Replace(t, i, i, "(datetime('now','localtime'))");
                    continue;
                }
                if (o < 0 || !t[o].IsOp("("))
                    continue;
                int prev = PrevSolid(t, i);
                if (prev >= 0 && t[prev].IsOp("."))
                    continue;
                int c = TSqlTokens.Matching(t, o);
                if (c < 0)
                    continue;
                string name = tok.Text.ToUpperInvariant();
                switch (name)
                {
                    case "GETDATE":
                    case "SYSDATETIME":
                        {
                            // GETDATE() - n / + n: n Tage (Datumsrechnung des SQL Servers)
                            int op = NextSolid(t, c), num = op > 0 ? NextSolid(t, op) : -1;
                            if (num > 0 && (t[op].IsOp("-") || t[op].IsOp("+")) && t[num].Kind == TokKind.Num)
                                Replace(t, i, num, "datetime('now','localtime','" + t[op].Text + t[num].Text + " days')");
                            else
                                Replace(t, i, c, "datetime('now','localtime')");
                            break;
                        }
                    case "GETUTCDATE":
                    case "SYSUTCDATETIME":
                        Replace(t, i, c, "datetime('now')");
                        break;
                    case "SCOPE_IDENTITY":
                        Replace(t, i, c, "last_insert_rowid()");
                        break;
                    case "ISNULL":
                        t[i] = new Tok(TokKind.Word, "IFNULL");
                        break;
                    case "LEN":
                        t[i] = new Tok(TokKind.Word, "LENGTH");
                        break;
                    case "LEFT":
                    case "RIGHT":
                        {
                            // LEFT/RIGHT(x, n) als Funktion (ohne "(" sind es Verbund-Schlüsselwörter)
                            var args = Arguments(t, o, c, Ctx);
                            Replace(t, i, c, "substr(" + args[0] + (name == "LEFT" ? ", 1, " + args[1] : ", -(" + args[1] + ")") + ")");
                            break;
                        }
                    case "YEAR":
                    case "MONTH":
                    case "DAY":
                        {
                            var args = Arguments(t, o, c, Ctx);
                            string f = name == "YEAR" ? "%Y" : name == "MONTH" ? "%m" : "%d";
                            Replace(t, i, c, "CAST(strftime('" + f + "', " + args[0] + ") AS INTEGER)");
                            break;
                        }
                    case "CAST":
                        {
                            // CAST(x AS datetime): SQLite hätte NUMERIC daraus gemacht ('1753-1-1' -> 1753). Daten stehen als Text
                            // 'yyyy-MM-dd HH:mm:ss'; eine Zeichenkette wird in diese Form gebracht, ein anderer Ausdruck bleibt.
                            var inner = t.GetRange(o + 1, c - o - 1);
                            int asAt = -1, depth = 0;
                            for (int k = 0; k < inner.Count; k++)
                            {
                                if (inner[k].IsOp("(")) depth++;
                                else if (inner[k].IsOp(")")) depth--;
                                else if (depth == 0 && inner[k].Is("AS")) asAt = k;
                            }
                            if (asAt < 0)
                                break;
                            var type = TSqlTokens.Solid(inner.GetRange(asAt + 1, inner.Count - asAt - 1));
                            string typeName = type.Count > 0 ? type[0].Text.ToLowerInvariant() : string.Empty;
                            if (typeName != "datetime" && typeName != "smalldatetime" && typeName != "datetime2" && typeName != "date")
                                break;
                            var value = TSqlTokens.Solid(inner.GetRange(0, asAt));
                            if (value.Count == 1 && value[0].Kind == TokKind.Str && DateTime.TryParse(value[0].StrValue, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date))
                                Replace(t, i, c, TSqlTokens.Literal(date.ToString(typeName == "date" ? "yyyy-MM-dd" : "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)));
                            else
                                Replace(t, i, c, "(" + Expressions(inner.GetRange(0, asAt), Ctx).Trim() + ")");
                            break;
                        }
                    case "DATEPART":
                        {
                            var args = Arguments(t, o, c, Ctx);
                            Replace(t, i, c, DatePart(args[0], args[1]));
                            break;
                        }
                    case "CONCAT":
                        {
                            // CONCAT nimmt NULL als leere Zeichenkette.
                            var args = Arguments(t, o, c, Ctx);
                            Replace(t, i, c, "(" + string.Join(" || ", args.Select(a => "IFNULL(" + a + ", '')")) + ")");
                            break;
                        }
                    case "CONVERT":
                        {
                            var inner = t.GetRange(o + 1, c - o - 1);
                            var parts = TSqlTokens.SplitTopLevel(inner);
                            string type = TypeName(TSqlTokens.Solid(parts[0]));
                            if (parts.Count < 2)
                                break;
                            // Als CAST(x AS typ) neu einsetzen und diese Stelle noch einmal ansehen.
                            var cast = TSqlTokens.Tokenize("CAST(" + TSqlTokens.Render(parts[1]).Trim() + " AS " + type + ")");
                            t.RemoveRange(i, c - i + 1);
                            t.InsertRange(i, cast);
                            i--;
                            break;
                        }
                    case "DB_NAME":
                        {
                            // Ohne Argument: die Datenbank der Verbindung; mit Argument die SQLite-Funktion DB_NAME (StandInFunctions).
                            var args = Arguments(t, o, c, Ctx);
                            if (args.Count == 0)
                                Replace(t, i, c, TSqlTokens.Literal(Ctx.DatabaseName));
                            break;
                        }
                    case "DB_ID":
                        {
                            var args = Arguments(t, o, c, Ctx);
                            if (args.Count == 0)
                                Replace(t, i, c, "DB_ID(" + TSqlTokens.Literal(Ctx.DatabaseName) + ")");
                            break;
                        }
                    case "OBJECT_ID":
                        {
                            var args = Arguments(t, o, c, Ctx);
                            Replace(t, i, c, "(SELECT object_id FROM sys.objects WHERE name = " + ObjectNameExpression(args[0]) + ")");
                            break;
                        }
                    case "SERVERPROPERTY":
                        {
                            var inner = TSqlTokens.Solid(t.GetRange(o + 1, c - o - 1));
                            string value = inner.Count == 1 && inner[0].Kind == TokKind.Str ? Ctx.ServerProperty(inner[0].StrValue) : null;
                            Replace(t, i, c, TSqlTokens.Literal(value));
                            break;
                        }
                    case "DATABASEPROPERTYEX":
                        {
                            var inner = TSqlTokens.Solid(t.GetRange(o + 1, c - o - 1));
                            var last = inner.Count > 0 ? inner[inner.Count - 1] : null;
                            string value = last != null && last.Kind == TokKind.Str && string.Equals(last.StrValue, "Updateability", StringComparison.OrdinalIgnoreCase)
                                ? Ctx.DatabaseUpdateability : null;
                            Replace(t, i, c, TSqlTokens.Literal(value));
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// DATEPART(teil, x) über strftime. Wochentag und Woche rechnen wie ein deutscher SQL Server
        /// (SET DATEFIRST 1: die Woche beginnt am Montag; Woche 1 enthält den 1. Januar).
        /// </summary>
        private static string DatePart(string Part, string Value)
        {
            Func<string, string> f = fmt => "CAST(strftime('" + fmt + "', " + Value + ") AS INTEGER)";
            switch (Part.Trim().Trim('\'').ToLowerInvariant())
            {
                case "year": case "yyyy": case "yy": return f("%Y");
                case "quarter": case "qq": case "q": return "((" + f("%m") + " + 2) / 3)";
                case "month": case "mm": case "m": return f("%m");
                case "dayofyear": case "dy": case "y": return f("%j");
                case "day": case "dd": case "d": return f("%d");
                case "weekday": case "dw": return "(((" + f("%w") + " + 6) % 7) + 1)";
                case "week": case "wk": case "ww":
                    return "((" + f("%j") + " - 1 + ((CAST(strftime('%w', " + Value + ", 'start of year') AS INTEGER) + 6) % 7)) / 7 + 1)";
                case "hour": case "hh": return f("%H");
                case "minute": case "mi": case "n": return f("%M");
                case "second": case "ss": case "s": return f("%S");
                default: throw new StandInException("DATEPART(" + Part + ", ..) wird vom SQLite-Stand-in nicht unterstützt.");
            }
        }

        private static string ObjectNameExpression(string Arg)
        {
            // OBJECT_ID('dbo.X') bzw. OBJECT_ID(N'[dbo].[X]'): nur der letzte Teil des Namens zählt.
            var m = Regex.Match(Arg, @"^'(.*)'$", RegexOptions.Singleline);
            if (!m.Success)
                return Arg;
            string name = m.Groups[1].Value.Replace("''", "'");
            int dot = name.LastIndexOf('.');
            if (dot >= 0) name = name.Substring(dot + 1);
            return TSqlTokens.Literal(name.Trim('[', ']'));
        }

        private static bool IsCastContext(List<Tok> t, int As)
        {
            // AS innerhalb von CAST( ... ) auf derselben Klammerebene
            int depth = 0;
            for (int k = As - 1; k >= 0; k--)
            {
                if (t[k].IsOp(")")) depth++;
                else if (t[k].IsOp("("))
                {
                    if (depth == 0)
                    {
                        int f = PrevSolid(t, k);
                        return f >= 0 && (t[f].Is("CAST") || t[f].Is("TRY_CAST"));
                    }
                    depth--;
                }
            }
            return false;
        }

        /// <summary>SELECT [DISTINCT|ALL] TOP n / TOP (n) -> ... LIMIT n am Ende derselben Klammerebene.</summary>
        private static void Top(List<Tok> t)
        {
            for (int i = 0; i < t.Count; i++)
            {
                if (!t[i].Is("SELECT"))
                    continue;
                int k = NextSolid(t, i);
                if (k > 0 && (t[k].Is("DISTINCT") || t[k].Is("ALL")))
                    k = NextSolid(t, k);
                if (k < 0 || !t[k].Is("TOP"))
                    continue;
                int v = NextSolid(t, k);
                string limit;
                int end;
                if (t[v].IsOp("("))
                {
                    int close = TSqlTokens.Matching(t, v);
                    limit = TSqlTokens.Render(t.GetRange(v + 1, close - v - 1)).Trim();
                    end = close;
                }
                else
                {
                    limit = t[v].Text;
                    end = v;
                }
                int after = NextSolid(t, end);
                if (after > 0 && t[after].Is("PERCENT"))
                    throw new StandInException("TOP ... PERCENT wird vom SQLite-Stand-in nicht unterstützt.");
                if (after > 0 && t[after].Is("WITH") && NextSolid(t, after) > 0 && t[NextSolid(t, after)].Is("TIES"))
                    end = NextSolid(t, after);
                t.RemoveRange(k, end - k + 1);
                t.Insert(k, new Tok(TokKind.Space, ""));
                // Ende dieser SELECT-Ebene: schließende Klammer der Ebene, UNION, ';' oder Textende
                int depth = 0, pos = t.Count;
                for (int j = k; j < t.Count; j++)
                {
                    if (t[j].IsOp("(")) depth++;
                    else if (t[j].IsOp(")")) { if (depth == 0) { pos = j; break; } depth--; }
                    else if (depth == 0 && (t[j].IsOp(";") || t[j].Is("UNION") || t[j].Is("EXCEPT") || t[j].Is("INTERSECT"))) { pos = j; break; }
                }
                while (pos > 0 && t[pos - 1].Kind == TokKind.Space && pos - 1 > k) pos--;
                t.Insert(pos, new Tok(TokKind.Word, " LIMIT " + limit));
            }
        }

        /// <summary>'a' + x bzw. x + 'a': Verkettung von Zeichenketten ist in SQLite ||.</summary>
        private static void Concat(List<Tok> t)
        {
            bool changed = true;
            while (changed)
            {
                changed = false;
                for (int i = 0; i < t.Count; i++)
                {
                    if (!t[i].IsOp("+"))
                        continue;
                    int p = PrevSolid(t, i), n = NextSolid(t, i);
                    bool left = p >= 0 && t[p].Kind == TokKind.Str;
                    bool right = n >= 0 && t[n].Kind == TokKind.Str;
                    // Kette: x + 'a' + y -> alle + dieser Kette werden ||
                    bool chain = p >= 0 && n >= 0 && (IsConcatNeighbour(t, p, -1) || IsConcatNeighbour(t, n, +1));
                    if (left || right || chain)
                    {
                        t[i] = new Tok(TokKind.Op, "||");
                        changed = true;
                    }
                }
            }
        }

        private static bool IsConcatNeighbour(List<Tok> t, int At, int Direction)
        {
            int k = Direction < 0 ? PrevSolid(t, At) : NextSolid(t, At);
            return k >= 0 && t[k].IsOp("||");
        }

        #endregion
    }
}
