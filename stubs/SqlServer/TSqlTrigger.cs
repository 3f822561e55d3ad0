// Stand-in für Microsoft SQL Server (stubs/SqlServer): übersetzt die T-SQL-Trigger, die das
// Programm anlegt (Stempel-Trigger "<Tabelle>_changed" / "<Tabelle>_touched"), in SQLite-Trigger:
//
//   CREATE TRIGGER [dbo].[N] ON [dbo].[T] FOR INSERT, UPDATE AS
//   BEGIN
//       IF [NOT] UPDATE(c) RETURN                      -- beliebig viele Wächter
//       IF [NOT] UPDATE(c) BEGIN ... END               -- verschachtelter Block
//       UPDATE t SET t.x = <Ausdruck>[, ...] FROM [dbo].[T] AS t INNER JOIN inserted AS i ON t.k = i.k;
//   END
//
// Beim INSERT ist UPDATE(c) im SQL Server für jede Spalte wahr; die Wächter werden dafür beim
// Übersetzen ausgewertet. Beim UPDATE wird "UPDATE(c) ist wahr" zu "c steht in der SET-Liste"
// (SQLite: AFTER UPDATE OF c), "UPDATE(c) ist falsch" zu "NEW.c IS OLD.c". Der Trigger heißt in SQLite
// N für INSERT und N__upd für UPDATE; der Katalog zeigt beide als N. Andere Trigger-Formen meldet der
// Stand-in als nicht unterstützt.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace IxvoTia.Stubs.SqlServer
{
    internal static class TSqlTrigger
    {
        public const string UpdateSuffix = "__upd";

        private const RegexOptions Opt = RegexOptions.IgnoreCase | RegexOptions.Singleline;
        private const string Name = @"(?:\[?\w+\]?\s*\.\s*)?\[?(\w+)\]?";
        private static readonly Regex Header = new Regex(@"^\s*CREATE\s+TRIGGER\s+" + Name + @"\s+ON\s+" + Name + @"\s+(?:FOR|AFTER)\s+([\w\s,]+?)\s+AS\s+BEGIN\b(.*)\bEND\s*;?\s*$", Opt);
        private static readonly Regex Guard = new Regex(@"^\s*IF\s+(NOT\s+)?UPDATE\s*\(\s*\[?(\w+)\]?\s*\)\s+RETURN\b\s*;?", Opt);
        private static readonly Regex Block = new Regex(@"^\s*IF\s+(NOT\s+)?UPDATE\s*\(\s*\[?(\w+)\]?\s*\)\s+BEGIN\b(.*)\bEND\s*;?\s*$", Opt);
        private static readonly Regex Update = new Regex(@"^\s*UPDATE\s+(\w+)\s+SET\s+(.*?)\s+FROM\s+" + Name + @"\s+(?:AS\s+)?(\w+)\s+INNER\s+JOIN\s+inserted\s+(?:AS\s+)?(\w+)\s+ON\s+(\w+)\.\[?(\w+)\]?\s*=\s*(\w+)\.\[?(\w+)\]?\s*;?\s*$", Opt);

        /// <summary>Eine Bedingung: Spalte c ist (Updated) bzw. ist nicht in der Änderung enthalten.</summary>
        private sealed class Condition
        {
            public string Column;
            public bool Updated;
        }

        public static List<SqlPiece> Translate(string Sql, IDialectContext Ctx)
        {
            var m = Header.Match(Sql);
            if (!m.Success)
                throw new StandInException("Diese Trigger-Form wird vom SQLite-Stand-in nicht unterstützt: " + Sql.Trim());
            string trigger = m.Groups[1].Value, table = m.Groups[2].Value;
            var events = m.Groups[3].Value.Split(',').Select(e => e.Trim().ToUpperInvariant()).ToList();
            var actions = new List<Tuple<List<Condition>, string>>();
            Parse(m.Groups[4].Value, new List<Condition>(), actions, table, Ctx);
            var pieces = new List<SqlPiece>();
            if (events.Contains("INSERT"))
            {
                // Beim INSERT gilt UPDATE(c) für jede Spalte: Aktionen, die "nicht geändert" verlangen, entfallen.
                var body = actions.Where(a => a.Item1.All(c => c.Updated)).Select(a => a.Item2).ToList();
                if (body.Count > 0)
                    pieces.Add(SqlPiece.Plain("CREATE TRIGGER " + TSqlTokens.Quote(trigger) + " AFTER INSERT ON " + TSqlTokens.Quote(table)
                        + " FOR EACH ROW BEGIN " + string.Join(" ", body) + " END"));
            }
            if (events.Contains("UPDATE"))
            {
                int n = 0;
                foreach (var action in actions)
                {
                    var of = action.Item1.Where(c => c.Updated).Select(c => TSqlTokens.Quote(c.Column)).ToList();
                    var when = action.Item1.Where(c => !c.Updated).Select(c => "NEW." + TSqlTokens.Quote(c.Column) + " IS OLD." + TSqlTokens.Quote(c.Column)).ToList();
                    string name = trigger + UpdateSuffix + (n++ == 0 ? string.Empty : n.ToString());
                    pieces.Add(SqlPiece.Plain("CREATE TRIGGER " + TSqlTokens.Quote(name) + " AFTER UPDATE" + (of.Count > 0 ? " OF " + string.Join(", ", of) : string.Empty)
                        + " ON " + TSqlTokens.Quote(table) + " FOR EACH ROW" + (when.Count > 0 ? " WHEN " + string.Join(" AND ", when) : string.Empty)
                        + " BEGIN " + action.Item2 + " END"));
                }
            }
            if (pieces.Count == 0)
                // Der Trigger tut bei keinem Ereignis etwas; angelegt wird er trotzdem, damit die Prüfung ihn findet.
                pieces.Add(SqlPiece.Plain("CREATE TRIGGER " + TSqlTokens.Quote(trigger) + " AFTER INSERT ON " + TSqlTokens.Quote(table) + " WHEN 0 BEGIN SELECT 1; END"));
            return pieces;
        }

        private static void Parse(string Body, List<Condition> Conditions, List<Tuple<List<Condition>, string>> Actions, string Table, IDialectContext Ctx)
        {
            var conditions = new List<Condition>(Conditions);
            string rest = Body;
            while (rest.Trim().Length > 0)
            {
                var block = Block.Match(rest);
                if (block.Success)
                {
                    var inner = new List<Condition>(conditions) { new Condition { Column = block.Groups[2].Value, Updated = block.Groups[1].Length == 0 } };
                    Parse(block.Groups[3].Value, inner, Actions, Table, Ctx);
                    return;
                }
                var guard = Guard.Match(rest);
                if (guard.Success)
                {
                    // IF NOT UPDATE(c) RETURN: weiter nur, wenn c geändert wurde; IF UPDATE(c) RETURN: nur, wenn nicht.
                    conditions.Add(new Condition { Column = guard.Groups[2].Value, Updated = guard.Groups[1].Length > 0 });
                    rest = rest.Substring(guard.Length);
                    continue;
                }
                var update = Update.Match(rest);
                if (update.Success)
                {
                    Actions.Add(Tuple.Create(conditions, UpdateStatement(update, Table, Ctx)));
                    return;
                }
                throw new StandInException("Dieser Trigger-Inhalt wird vom SQLite-Stand-in nicht unterstützt: " + rest.Trim());
            }
        }

        private static string UpdateStatement(Match m, string Table, IDialectContext Ctx)
        {
            // Gruppen: 1 Ziel, 2 SET-Liste, 3 Tabelle, 4 ihr Alias, 5 Alias von inserted, 6/7 und 8/9 die beiden Seiten von ON
            string target = m.Groups[1].Value, alias = m.Groups[4].Value, inserted = m.Groups[5].Value;
            string keyAlias1 = m.Groups[6].Value, key1 = m.Groups[7].Value, key2 = m.Groups[9].Value;
            string targetKey = string.Equals(keyAlias1, alias, StringComparison.OrdinalIgnoreCase) ? key1 : key2;
            string insertedKey = string.Equals(keyAlias1, alias, StringComparison.OrdinalIgnoreCase) ? key2 : key1;
            var sets = TSqlTokens.SplitTopLevel(TSqlTokens.Tokenize(m.Groups[2].Value));
            var sb = new StringBuilder("UPDATE ").Append(TSqlTokens.Quote(Table)).Append(" SET ");
            bool first = true;
            foreach (var set in sets)
            {
                var tokens = set.Select(t => t).ToList();
                // t.x -> x, i.x -> NEW.x
                for (int i = 0; i + 2 < tokens.Count; i++)
                {
                    if (tokens[i].Kind == TokKind.Word && tokens[i + 1].IsOp("."))
                    {
                        if (string.Equals(tokens[i].Text, alias, StringComparison.OrdinalIgnoreCase) || string.Equals(tokens[i].Text, target, StringComparison.OrdinalIgnoreCase))
                            tokens.RemoveRange(i, 2);
                        else if (string.Equals(tokens[i].Text, inserted, StringComparison.OrdinalIgnoreCase))
                            tokens[i] = new Tok(TokKind.Word, "NEW");
                    }
                }
                if (!first) sb.Append(", ");
                sb.Append(TSqlDialect.Expressions(tokens, Ctx).Trim());
                first = false;
            }
            sb.Append(" WHERE ").Append(TSqlTokens.Quote(targetKey)).Append(" = NEW.").Append(TSqlTokens.Quote(insertedKey)).Append(';');
            return sb.ToString();
        }
    }
}
