// Stand-in für Microsoft SQL Server / MS Access (stubs/SqlServer): Schemaänderungen, die SQLite
// nicht mit einer Anweisung kann.
// - Spalte hinzufügen: ADD COLUMN, wo SQLite es kann; sonst (Schlüssel, UNIQUE, NOT NULL ohne
//   Vorgabe, Vorgabe mit Funktion, Tabelle mit nur der Platzhalterspalte) Neuaufbau der Tabelle.
// - Spaltentyp ändern (ALTER COLUMN): Neuaufbau mit der neuen Definition.
// - Fremdschlüssel (ALTER TABLE .. ADD CONSTRAINT .. FOREIGN KEY): SQLite kann keine nachträglich
//   anlegen; der Schlüssel steht in der Tabelle [__ixvotia_fk] (daraus lesen die Schemaabfragen) und
//   wird mit Triggern durchgesetzt: ON DELETE/UPDATE CASCADE gibt Änderungen weiter, NO ACTION weist
//   sie wie der SQL Server ab, ebenso Detailzeilen ohne Stammzeile.
// Neuaufbau: neue Tabelle anlegen, Zeilen der gemeinsamen Spalten kopieren, alte Tabelle löschen,
// neue umbenennen, Indizes und Trigger der Tabelle neu anlegen.
using System;
using System.Collections.Generic;
using System.Linq;

namespace IxvoTia.Stubs.SqlServer
{
    /// <summary>
    /// Emulates SQL Server schema changes on SQLite. Columns are added with ADD COLUMN when SQLite
    /// allows it; otherwise, as with every ALTER COLUMN, they go through Rebuild. Rebuild recreates
    /// the table from its stored CREATE text, copies the columns both versions share, swaps the
    /// tables under legacy_alter_table and replays the table's indexes and triggers. Foreign keys
    /// are recorded in the __ixvotia_fk table, which ForeignKeys reads back, and are enforced by
    /// four triggers per key. Those triggers share one name prefix, so DropForeignKey and
    /// ForgetForeignKeysOf can remove them by name.
    /// </summary>
    internal static class StandInSchema
    {
        public const string ForeignKeyTable = "__ixvotia_fk";
        private const string RebuildTable = "__ixvotia_neu";

        internal sealed class ForeignKey
        {
            public string Name, DetailTable, DetailColumn, MasterTable, MasterColumn, DeleteRule, UpdateRule;
        }

        #region Spalten

        public static int AddColumn(StandInCommand Cmd, string Table, TSqlDialect.ColumnDef Def)
        {
            var columns = Columns(Cmd, Table);
            if (columns.Count == 0)
                throw new StandInException("Ungültiger Objektname '" + Table + "'.", 208);
            if (columns.Any(c => string.Equals(c, Def.Name, StringComparison.OrdinalIgnoreCase)))
                throw new StandInException("Die Spaltennamen in jeder Tabelle müssen eindeutig sein. Der Spaltenname '" + Def.Name + "' in der Tabelle '" + Table + "' ist mehrmals angegeben.", 2705);
            bool placeholder = columns.Count == 1 && columns[0] == TSqlDialect.PlaceholderColumn;
            bool simple = !placeholder && !Def.PrimaryKey && !Def.Unique && !Def.NonConstantDefault && (!Def.NotNull || Def.HasDefault);
            if (simple)
            {
                Cmd.Exec("ALTER TABLE " + TSqlTokens.Quote(Table) + " ADD COLUMN " + Def.Sql);
                return -1;
            }
            Rebuild(Cmd, Table, items =>
            {
                var list = items.Where(i => ItemName(i) != TSqlDialect.PlaceholderColumn).ToList();
                int firstConstraint = list.FindIndex(i => TSqlDialect.IsTableConstraint(TSqlTokens.Solid(TSqlTokens.Tokenize(i))));
                if (firstConstraint < 0) list.Add(Def.Sql); else list.Insert(firstConstraint, Def.Sql);
                return list;
            });
            return -1;
        }

        public static int AlterColumn(StandInCommand Cmd, string Table, TSqlDialect.ColumnDef Def)
        {
            bool found = false;
            // SQL Server changes the column in place; here the whole table is recreated and its
            // rows are copied, and indexes or triggers that fail to replay afterwards are silently
            // left out.
            Rebuild(Cmd, Table, items => items.Select(i =>
            {
                if (!string.Equals(ItemName(i), Def.Name, StringComparison.OrdinalIgnoreCase))
                    return i;
                found = true;
                // Schlüssel und Identität bleiben, Typ und NULL-Angabe kommen aus der neuen Definition.
                var old = TSqlTokens.Solid(TSqlTokens.Tokenize(i));
                bool key = old.Any(t => t.Is("PRIMARY"));
                if (key && old.Count > 1 && old[1].Is("INTEGER"))
                    return i;
                return Def.Sql + (key && !Def.PrimaryKey ? " PRIMARY KEY" : "");
            }).ToList());
            if (!found)
                throw new StandInException("Die Spalte '" + Def.Name + "' gibt es in der Tabelle '" + Table + "' nicht.", 4924);
            return -1;
        }

        private static string ItemName(string Item)
        {
            var s = TSqlTokens.Solid(TSqlTokens.Tokenize(Item));
            return s.Count == 0 ? string.Empty : s[0].Name;
        }

        public static List<string> Columns(StandInCommand Cmd, string Table)
        {
            return Cmd.Query("PRAGMA table_info(" + TSqlTokens.Quote(Table) + ")").Select(r => (string)r[1]).ToList();
        }

        /// <summary>Baut die Tabelle mit den von Change gelieferten Spalten/Einschränkungen neu auf.</summary>
        public static void Rebuild(StandInCommand Cmd, string Table, Func<List<string>, List<string>> Change)
        {
            var rows = Cmd.Query("SELECT name, sql FROM sqlite_master WHERE type = 'table' AND name = @t COLLATE NOCASE", ("@t", Table));
            if (rows.Count == 0)
                throw new StandInException("Ungültiger Objektname '" + Table + "'.", 208);
            string realName = (string)rows[0][0];
            var tokens = TSqlTokens.Tokenize((string)rows[0][1]);
            int open = tokens.FindIndex(t => t.IsOp("("));
            int close = TSqlTokens.Matching(tokens, open);
            var items = TSqlTokens.SplitTopLevel(tokens.GetRange(open + 1, close - open - 1)).Select(i => TSqlTokens.Render(i).Trim()).ToList();
            var oldColumns = Columns(Cmd, realName);
            var newItems = Change(items);
            var newColumns = newItems.Where(i => !TSqlDialect.IsTableConstraint(TSqlTokens.Solid(TSqlTokens.Tokenize(i)))).Select(ItemName).ToList();
            var common = oldColumns.Where(c => newColumns.Any(n => string.Equals(n, c, StringComparison.OrdinalIgnoreCase))).Select(TSqlTokens.Quote).ToList();
            var dependents = Cmd.Query("SELECT sql FROM sqlite_master WHERE tbl_name = @t COLLATE NOCASE AND type IN ('index', 'trigger') AND sql IS NOT NULL", ("@t", realName))
                .Select(r => (string)r[0]).ToList();
            Cmd.Exec("PRAGMA legacy_alter_table = ON");
            try
            {
                Cmd.Exec("DROP TABLE IF EXISTS " + TSqlTokens.Quote(RebuildTable));
                Cmd.Exec("CREATE TABLE " + TSqlTokens.Quote(RebuildTable) + " (" + string.Join(", ", newItems) + ")");
                if (common.Count > 0)
                    Cmd.Exec("INSERT INTO " + TSqlTokens.Quote(RebuildTable) + " (" + string.Join(", ", common) + ") SELECT " + string.Join(", ", common) + " FROM " + TSqlTokens.Quote(realName));
                Cmd.Exec("DROP TABLE " + TSqlTokens.Quote(realName));
                Cmd.Exec("ALTER TABLE " + TSqlTokens.Quote(RebuildTable) + " RENAME TO " + TSqlTokens.Quote(realName));
                foreach (var sql in dependents)
                {
                    try { Cmd.Exec(sql); }
                    catch (Mono.Data.Sqlite.SqliteException)
                    {
                        // Ein Index auf eine weggefallene Spalte entfällt mit ihr.
                    }
                }
            }
            finally
            {
                Cmd.Exec("PRAGMA legacy_alter_table = OFF");
            }
        }

        #endregion

        #region Fremdschlüssel

        private static void EnsureForeignKeyTable(StandInCommand Cmd)
        {
            Cmd.Exec("CREATE TABLE IF NOT EXISTS " + TSqlTokens.Quote(ForeignKeyTable)
                + " (name TEXT PRIMARY KEY COLLATE NOCASE, pk_table TEXT, pk_column TEXT, fk_table TEXT, fk_column TEXT, delete_rule TEXT, update_rule TEXT)");
        }

        public static List<ForeignKey> ForeignKeys(StandInCommand Cmd)
        {
            if (Cmd.Query("SELECT 1 FROM sqlite_master WHERE type = 'table' AND name = @t", ("@t", ForeignKeyTable)).Count == 0)
                return new List<ForeignKey>();
            return Cmd.Query("SELECT name, pk_table, pk_column, fk_table, fk_column, delete_rule, update_rule FROM " + TSqlTokens.Quote(ForeignKeyTable))
                .Select(r => new ForeignKey
                {
                    Name = (string)r[0], MasterTable = (string)r[1], MasterColumn = (string)r[2], DetailTable = (string)r[3],
                    DetailColumn = (string)r[4], DeleteRule = (string)r[5], UpdateRule = (string)r[6],
                }).ToList();
        }

        public static int AddForeignKey(StandInCommand Cmd, ForeignKey Fk)
        {
            EnsureForeignKeyTable(Cmd);
            if (Cmd.Query("SELECT 1 FROM " + TSqlTokens.Quote(ForeignKeyTable) + " WHERE name = @n", ("@n", Fk.Name)).Count > 0
                || Cmd.Query("SELECT 1 FROM sqlite_master WHERE name = @n COLLATE NOCASE", ("@n", Fk.Name)).Count > 0)
                throw new StandInException("In der Datenbank ist bereits ein Objekt mit dem Namen '" + Fk.Name + "' vorhanden.", 2714);
            string d = TSqlTokens.Quote(Fk.DetailTable), dc = TSqlTokens.Quote(Fk.DetailColumn);
            string m = TSqlTokens.Quote(Fk.MasterTable), mc = TSqlTokens.Quote(Fk.MasterColumn);
            // Wie beim SQL Server (WITH CHECK): vorhandene Detailzeilen ohne Stammzeile verhindern den Schlüssel.
            var orphans = Cmd.Query("SELECT COUNT(*) FROM " + d + " WHERE " + dc + " IS NOT NULL AND NOT EXISTS (SELECT 1 FROM " + m + " WHERE " + m + "." + mc + " = " + d + "." + dc + ")");
            if (Convert.ToInt64(orphans[0][0]) > 0)
                throw new StandInException("Die ALTER TABLE-Anweisung steht in Konflikt mit der FOREIGN KEY-Einschränkung \"" + Fk.Name + "\". Der Konflikt trat in der Tabelle \"" + Fk.MasterTable + "\", Spalte '" + Fk.MasterColumn + "' auf.", 547);
            string conflict = "'Die {0}-Anweisung steht in Konflikt mit der " + (Fk.Name.Replace("'", "''")) + "-Einschränkung.'";
            string prefix = TriggerPrefix(Fk.Name);
            if (Fk.DeleteRule == "CASCADE")
                Cmd.Exec("CREATE TRIGGER " + TSqlTokens.Quote(prefix + "del") + " AFTER DELETE ON " + m + " BEGIN DELETE FROM " + d + " WHERE " + dc + " = OLD." + mc + "; END");
            else if (Fk.DeleteRule == "SET NULL")
                Cmd.Exec("CREATE TRIGGER " + TSqlTokens.Quote(prefix + "del") + " AFTER DELETE ON " + m + " BEGIN UPDATE " + d + " SET " + dc + " = NULL WHERE " + dc + " = OLD." + mc + "; END");
            else
                Cmd.Exec("CREATE TRIGGER " + TSqlTokens.Quote(prefix + "del") + " BEFORE DELETE ON " + m + " WHEN EXISTS (SELECT 1 FROM " + d + " WHERE " + dc + " = OLD." + mc + ") BEGIN SELECT RAISE(ABORT, " + string.Format(conflict, "DELETE") + "); END");
            if (Fk.UpdateRule == "CASCADE")
                Cmd.Exec("CREATE TRIGGER " + TSqlTokens.Quote(prefix + "upd") + " AFTER UPDATE OF " + mc + " ON " + m + " WHEN NEW." + mc + " IS NOT OLD." + mc + " BEGIN UPDATE " + d + " SET " + dc + " = NEW." + mc + " WHERE " + dc + " = OLD." + mc + "; END");
            else
                Cmd.Exec("CREATE TRIGGER " + TSqlTokens.Quote(prefix + "upd") + " BEFORE UPDATE OF " + mc + " ON " + m + " WHEN NEW." + mc + " IS NOT OLD." + mc + " AND EXISTS (SELECT 1 FROM " + d + " WHERE " + dc + " = OLD." + mc + ") BEGIN SELECT RAISE(ABORT, " + string.Format(conflict, "UPDATE") + "); END");
            string check = " WHEN NEW." + dc + " IS NOT NULL AND NOT EXISTS (SELECT 1 FROM " + m + " WHERE " + mc + " = NEW." + dc + ")";
            Cmd.Exec("CREATE TRIGGER " + TSqlTokens.Quote(prefix + "ins") + " BEFORE INSERT ON " + d + check + " BEGIN SELECT RAISE(ABORT, " + string.Format(conflict, "INSERT") + "); END");
            Cmd.Exec("CREATE TRIGGER " + TSqlTokens.Quote(prefix + "chk") + " BEFORE UPDATE OF " + dc + " ON " + d + check + " BEGIN SELECT RAISE(ABORT, " + string.Format(conflict, "UPDATE") + "); END");
            Cmd.Exec("INSERT INTO " + TSqlTokens.Quote(ForeignKeyTable) + " (name, pk_table, pk_column, fk_table, fk_column, delete_rule, update_rule) VALUES (@n, @pt, @pc, @ft, @fc, @dr, @ur)",
                ("@n", Fk.Name), ("@pt", Fk.MasterTable), ("@pc", Fk.MasterColumn), ("@ft", Fk.DetailTable), ("@fc", Fk.DetailColumn), ("@dr", Fk.DeleteRule), ("@ur", Fk.UpdateRule));
            return -1;
        }

        private static string TriggerPrefix(string FkName) => "__ixvotia_fk_" + FkName + "_";

        private static void DropForeignKey(StandInCommand Cmd, ForeignKey Fk)
        {
            foreach (var suffix in new[] { "del", "upd", "ins", "chk" })
                Cmd.Exec("DROP TRIGGER IF EXISTS " + TSqlTokens.Quote(TriggerPrefix(Fk.Name) + suffix));
            Cmd.Exec("DELETE FROM " + TSqlTokens.Quote(ForeignKeyTable) + " WHERE name = @n", ("@n", Fk.Name));
        }

        /// <summary>
        /// SQL Server drops any named constraint this way, including primary key, CHECK and DEFAULT
        /// constraints; this stub finds only foreign keys from its catalog and indexes, and throws
        /// 3728 for everything else.
        /// </summary>
        public static int DropConstraint(StandInCommand Cmd, string Table, string Name)
        {
            var fk = ForeignKeys(Cmd).FirstOrDefault(f => string.Equals(f.Name, Name, StringComparison.OrdinalIgnoreCase)
                                                          && string.Equals(f.DetailTable, Table, StringComparison.OrdinalIgnoreCase));
            if (fk != null)
            {
                DropForeignKey(Cmd, fk);
                return -1;
            }
            var index = Cmd.Query("SELECT name FROM sqlite_master WHERE type = 'index' AND name IN (@n, @q) COLLATE NOCASE AND tbl_name = @t COLLATE NOCASE",
                ("@n", Name), ("@q", TSqlDialect.IndexName(Table, Name)), ("@t", Table));
            if (index.Count > 0)
            {
                Cmd.Exec("DROP INDEX " + TSqlTokens.Quote((string)index[0][0]));
                return -1;
            }
            throw new StandInException("'" + Name + "' ist keine Einschränkung.", 3728);
        }

        /// <summary>DROP TABLE: die Fremdschlüssel, deren Detailtabelle sie ist, fallen mit ihr weg.</summary>
        public static void ForgetForeignKeysOf(StandInCommand Cmd, string Table)
        {
            var keys = ForeignKeys(Cmd);
            var referencing = keys.FirstOrDefault(f => string.Equals(f.MasterTable, Table, StringComparison.OrdinalIgnoreCase)
                                                      && !string.Equals(f.DetailTable, Table, StringComparison.OrdinalIgnoreCase));
            if (referencing != null)
                throw new StandInException("Das Objekt '" + Table + "' kann nicht gelöscht werden, da auf das Objekt von einer FOREIGN KEY-Einschränkung ('" + referencing.Name + "') verwiesen wird.", 3726);
            foreach (var fk in keys.Where(f => string.Equals(f.DetailTable, Table, StringComparison.OrdinalIgnoreCase)))
                DropForeignKey(Cmd, fk);
        }

        #endregion
    }
}
