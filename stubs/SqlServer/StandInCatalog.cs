// Stand-in für Microsoft SQL Server / MS Access (stubs/SqlServer): die Katalogsichten.
// SQLite führt sein Schema in sqlite_master und PRAGMA table_info/index_list/...; das Programm fragt
// den SQL Server über INFORMATION_SCHEMA.TABLES/COLUMNS/VIEWS/ROUTINES, sys.tables/columns/indexes/
// index_columns/foreign_keys/foreign_key_columns/objects, sysobjects, sys.databases/master_files,
// sys.dm_exec_sessions, und Access über GetSchema("Tables"/"Columns"/"Indexes"/"ForeignKeys"/"Views"/
// "Procedures"). Jede Verbindung hängt dafür zwei Datenbanken im Speicher an ("sys" und
// "INFORMATION_SCHEMA"); vor einer Anweisung, die sie nennt, werden deren Tabellen aus dem Schema
// der SQLite-Datei gefüllt (neu nur, wenn sich PRAGMA schema_version geändert hat). Namen vergleichen
// dort ohne Groß-/Kleinschreibung wie beim SQL Server. Verborgen bleiben die Verwaltungstabellen und
// -trigger des Stand-ins (__ixvotia_*) und die Platzhalterspalte. Gespeicherte Prozeduren kennt SQLite
// nicht: ROUTINES/Procedures sind leer; sys.dm_exec_sessions ist leer, weil eine SQLite-Datei keine
// Sitzungen führt.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace IxvoTia.Stubs.SqlServer
{
    internal sealed class StandInCatalog
    {
        internal sealed class Column
        {
            public string Table, Name, Type, Default;
            public int Id, Key;
            public bool NotNull, Identity;
        }

        internal sealed class Index
        {
            public string Table, Name;
            public int Id;
            public bool PrimaryKey, Unique;
            public List<string> Columns = new List<string>();
            public List<int> ColumnIds = new List<int>();
        }

        public readonly Dictionary<string, int> ObjectIds = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        public readonly List<string> Tables = new List<string>();
        public readonly List<Tuple<string, string>> Views = new List<Tuple<string, string>>();
        public readonly List<Tuple<string, string>> Triggers = new List<Tuple<string, string>>();
        public readonly List<Column> Columns = new List<Column>();
        public readonly List<Index> Indexes = new List<Index>();
        public readonly List<StandInSchema.ForeignKey> ForeignKeys = new List<StandInSchema.ForeignKey>();
        public long SchemaVersion;

        private static bool Hidden(string Name) => Name.StartsWith("sqlite_", StringComparison.OrdinalIgnoreCase) || Name.StartsWith("__ixvotia", StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Liest das Schema. Ohne WithColumns nur die Schlüsselspalten (die Katalogtabellen der Spalten
        /// füllt SQLite selbst, siehe SqlFill); GetSchema liest alle.
        /// </summary>
        public static StandInCatalog Read(StandInCommand Cmd, bool WithColumns)
        {
            var c = new StandInCatalog();
            c.SchemaVersion = Convert.ToInt64(Cmd.Query("PRAGMA main.schema_version")[0][0]);
            // Object ids are handed out from 1000 in sqlite_master order (type, then name), so
            // tables come first. With tables A and C they are 1000 and 1001; creating a table B
            // moves C to 1002. SQL Server keeps an object's object_id for the object's whole life,
            // but here any added or dropped object can renumber the others. The SqlFill statement
            // for sys.columns relies on the same numbering (1000 + rank of the table by name).
            int id = 1000;
            foreach (var row in Cmd.Query("SELECT type, name, tbl_name, sql FROM main.sqlite_master WHERE type IN ('table', 'view', 'trigger') ORDER BY type, name"))
            {
                string type = (string)row[0], name = (string)row[1];
                if (Hidden(name))
                    continue;
                if (type == "table") c.Tables.Add(name);
                else if (type == "view") c.Views.Add(Tuple.Create(name, ViewBody(row[3] as string)));
                else
                {
                    string shown = Regex.Replace(name, Regex.Escape(TSqlTrigger.UpdateSuffix) + @"\d*$", "");
                    if (c.Triggers.Any(t => string.Equals(t.Item1, shown, StringComparison.OrdinalIgnoreCase)))
                        continue;
                    c.Triggers.Add(Tuple.Create(shown, (string)row[2]));
                    name = shown;
                }
                c.ObjectIds[name] = id++;
            }
            var visible = new HashSet<string>(c.Tables, StringComparer.OrdinalIgnoreCase);
            // Ein Abfrage je Art über die Tabellenwert-Pragmas statt einer je Tabelle.
            const string tables = "FROM main.sqlite_master m ";
            const string onlyTables = "WHERE m.type = 'table' ";
            foreach (var row in Cmd.Query("SELECT m.name, p.cid, p.name, p.type, p.\"notnull\", p.dflt_value, p.pk " + tables + "JOIN pragma_table_info(m.name, 'main') p " + onlyTables + (WithColumns ? string.Empty : "AND p.pk > 0 ") + "ORDER BY m.name, p.cid"))
            {
                string table = (string)row[0], name = (string)row[2];
                if (!visible.Contains(table) || name == TSqlDialect.PlaceholderColumn)
                    continue;
                string type = row[3] as string ?? string.Empty;
                bool pk = Convert.ToInt64(row[6]) != 0;
                // Identity is inferred from a key column declared INTEGER, also when it is one
                // column of a composite key. SQL Server instead reports is_identity only for
                // columns with the IDENTITY property.
                c.Columns.Add(new Column
                {
                    Table = table, Id = Convert.ToInt32(row[1]) + 1, Name = name, Type = type, NotNull = Convert.ToInt64(row[4]) != 0 || pk,
                    Default = row[5] as string, Identity = pk && string.Equals(type, "INTEGER", StringComparison.OrdinalIgnoreCase), Key = pk ? (int)Convert.ToInt64(row[6]) : 0,
                });
            }
            var indexColumns = Cmd.Query("SELECT m.name, il.name, ii.seqno, ii.name, ii.cid " + tables + "JOIN pragma_index_list(m.name, 'main') il JOIN pragma_index_info(il.name, 'main') ii " + onlyTables + "ORDER BY m.name, il.name, ii.seqno")
                .GroupBy(r => (string)r[0] + "\u0001" + (string)r[1]).ToDictionary(g => g.Key, g => g.ToList());
            foreach (var row in Cmd.Query("SELECT m.name, il.name, il.\"unique\", il.origin " + tables + "JOIN pragma_index_list(m.name, 'main') il " + onlyTables + "ORDER BY m.name, il.seq DESC"))
            {
                string table = (string)row[0], name = (string)row[1];
                if (!visible.Contains(table))
                    continue;
                var index = new Index { Table = table, Name = name, Unique = Convert.ToInt64(row[2]) != 0, PrimaryKey = (row[3] as string) == "pk" };
                // SQLite's automatic indexes for PRIMARY KEY and UNIQUE constraints appear as
                // PK_<table> and UQ_<table> rather than under the name SQL Server generates for an
                // unnamed constraint.
                if (name.StartsWith("sqlite_autoindex_", StringComparison.OrdinalIgnoreCase))
                    index.Name = (index.PrimaryKey ? "PK_" : "UQ_") + table;
                else if (name.StartsWith(table + ".", StringComparison.OrdinalIgnoreCase))
                    index.Name = name.Substring(table.Length + 1);
                if (indexColumns.TryGetValue(table + "\u0001" + name, out var cols))
                    foreach (var col in cols)
                    {
                        index.Columns.Add(col[3] as string);
                        index.ColumnIds.Add((int)Convert.ToInt64(col[4]) + 1);
                    }
                c.Indexes.Add(index);
            }
            var withPk = new HashSet<string>(c.Indexes.Where(i => i.PrimaryKey).Select(i => i.Table), StringComparer.OrdinalIgnoreCase);
            var keyColumns = c.Columns.Where(x => x.Key > 0).ToLookup(x => x.Table, StringComparer.OrdinalIgnoreCase);
            foreach (var table in c.Tables)
            {
                if (withPk.Contains(table))
                    continue;
                // INTEGER PRIMARY KEY ist in SQLite die Zeilennummer und hat keinen eigenen Index.
                var keys = keyColumns[table].OrderBy(x => x.Key).ToList();
                if (keys.Count > 0)
                {
                    var pk = new Index { Table = table, Name = "PK_" + table, PrimaryKey = true, Unique = true };
                    pk.Columns.AddRange(keys.Select(x => x.Name));
                    pk.ColumnIds.AddRange(keys.Select(x => x.Id));
                    c.Indexes.Add(pk);
                }
            }
            foreach (var row in Cmd.Query("SELECT m.name, f.id, f.\"table\", f.\"from\", f.\"to\", f.on_update, f.on_delete " + tables + "JOIN pragma_foreign_key_list(m.name, 'main') f " + onlyTables + "ORDER BY m.name, f.id, f.seq"))
            {
                string table = (string)row[0];
                if (!visible.Contains(table))
                    continue;
                c.ForeignKeys.Add(new StandInSchema.ForeignKey
                {
                    Name = "FK_" + row[2] + "_" + table + (Convert.ToInt64(row[1]) == 0 ? string.Empty : "_" + row[1]),
                    DetailTable = table, DetailColumn = (string)row[3], MasterTable = (string)row[2], MasterColumn = row[4] as string,
                    UpdateRule = ((string)row[5]).ToUpperInvariant(), DeleteRule = ((string)row[6]).ToUpperInvariant(),
                });
            }
            c.ForeignKeys.AddRange(StandInSchema.ForeignKeys(Cmd));
            // index_id counts from 1 per table, primary key first. In SQL Server, 1 belongs to the
            // clustered index and nonclustered indexes start at 2, whereas here a table without a
            // primary key gives its first index the id 1.
            foreach (var group in c.Indexes.GroupBy(i => i.Table, StringComparer.OrdinalIgnoreCase))
            {
                int n = 1;
                foreach (var index in group.OrderBy(i => i.PrimaryKey ? 0 : 1).ThenBy(i => i.Name, StringComparer.OrdinalIgnoreCase))
                    index.Id = n++;
            }
            foreach (var fk in c.ForeignKeys)
                if (!c.ObjectIds.ContainsKey(fk.Name)) c.ObjectIds[fk.Name] = id++;
            foreach (var index in c.Indexes.Where(i => i.PrimaryKey))
                if (!c.ObjectIds.ContainsKey(index.Name)) c.ObjectIds[index.Name] = id++;
            return c;
        }

        private static string ViewBody(string Sql)
        {
            if (Sql == null) return null;
            var m = Regex.Match(Sql, @"^\s*CREATE\s+VIEW\s+.*?\s+AS\s+(.*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            return m.Success ? m.Groups[1].Value : Sql;
        }

        private int ObjectId(string Name) => ObjectIds.TryGetValue(Name, out int id) ? id : 0;

        /// <summary>Typname und Länge so, wie INFORMATION_SCHEMA sie zeigt: nvarchar(50) -> nvarchar, 50.</summary>
        private static void SplitType(Column Col, out string Type, out object Length, out object Precision, out object Scale)
        {
            var m = Regex.Match(Col.Type, @"^\s*([A-Za-z0-9_ ]+?)\s*(?:\(\s*(\d+)\s*(?:,\s*(\d+)\s*)?\))?\s*$");
            Type = m.Success ? m.Groups[1].Value.ToLowerInvariant() : Col.Type.ToLowerInvariant();
            if (Col.Identity || Type == "integer") Type = "int";
            Length = Precision = Scale = DBNull.Value;
            bool text = Type.Contains("char") || Type.Contains("text") || Type.Contains("binary") || Type == "image";
            if (m.Success && m.Groups[2].Success)
            {
                if (text) Length = int.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture);
                else
                {
                    Precision = int.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture);
                    Scale = m.Groups[3].Success ? int.Parse(m.Groups[3].Value, CultureInfo.InvariantCulture) : 0;
                }
            }
            else if (text)
                Length = Type == "text" || Type == "ntext" || Type == "image" ? int.MaxValue : -1;
            else if (Type == "int") { Precision = 10; Scale = 0; }
            else if (Type == "smallint") { Precision = 5; Scale = 0; }
            else if (Type == "tinyint") { Precision = 3; Scale = 0; }
            else if (Type == "bigint") { Precision = 19; Scale = 0; }
            else if (Type == "money") { Precision = 19; Scale = 4; }
            else if (Type == "float") { Precision = 53; }
        }

        #region Angehängte Katalog-Datenbanken

        private const string Nc = " COLLATE NOCASE";

        private static readonly string[] Ddl =
        {
            "CREATE TABLE INFORMATION_SCHEMA.TABLES (TABLE_CATALOG TEXT" + Nc + ", TABLE_SCHEMA TEXT" + Nc + ", TABLE_NAME TEXT" + Nc + ", TABLE_TYPE TEXT" + Nc + ")",
            "CREATE TABLE INFORMATION_SCHEMA.COLUMNS (TABLE_CATALOG TEXT" + Nc + ", TABLE_SCHEMA TEXT" + Nc + ", TABLE_NAME TEXT" + Nc + ", COLUMN_NAME TEXT" + Nc + ", ORDINAL_POSITION INT, COLUMN_DEFAULT TEXT, IS_NULLABLE TEXT" + Nc + ", DATA_TYPE TEXT" + Nc + ", CHARACTER_MAXIMUM_LENGTH INT, NUMERIC_PRECISION TINYINT, NUMERIC_SCALE INT)",
            "CREATE TABLE INFORMATION_SCHEMA.VIEWS (TABLE_CATALOG TEXT" + Nc + ", TABLE_SCHEMA TEXT" + Nc + ", TABLE_NAME TEXT" + Nc + ", VIEW_DEFINITION TEXT)",
            "CREATE TABLE INFORMATION_SCHEMA.ROUTINES (ROUTINE_CATALOG TEXT" + Nc + ", ROUTINE_SCHEMA TEXT" + Nc + ", ROUTINE_NAME TEXT" + Nc + ", ROUTINE_TYPE TEXT" + Nc + ")",
            "CREATE TABLE sys.objects (object_id INT, name TEXT" + Nc + ", type TEXT" + Nc + ", type_desc TEXT" + Nc + ", parent_object_id INT)",
            "CREATE TABLE sys.sysobjects (id INT, name TEXT" + Nc + ", xtype TEXT" + Nc + ", type TEXT" + Nc + ", parent_obj INT)",
            "CREATE TABLE sys.tables (object_id INT, name TEXT" + Nc + ", type TEXT" + Nc + ")",
            "CREATE TABLE sys.views (object_id INT, name TEXT" + Nc + ")",
            "CREATE TABLE sys.columns (object_id INT, column_id INT, name TEXT" + Nc + ", is_nullable BIT, is_identity BIT)",
            "CREATE TABLE sys.indexes (object_id INT, index_id INT, name TEXT" + Nc + ", is_primary_key BIT, is_unique BIT, type INT)",
            "CREATE TABLE sys.index_columns (object_id INT, index_id INT, column_id INT, key_ordinal INT)",
            "CREATE TABLE sys.foreign_keys (object_id INT, name TEXT" + Nc + ", parent_object_id INT, referenced_object_id INT, update_referential_action_desc TEXT, delete_referential_action_desc TEXT)",
            "CREATE TABLE sys.foreign_key_columns (constraint_object_id INT, parent_object_id INT, parent_column_id INT, referenced_object_id INT, referenced_column_id INT)",
            "CREATE TABLE sys.triggers (object_id INT, name TEXT" + Nc + ", parent_id INT)",
            "CREATE TABLE sys.databases (database_id INT, name TEXT" + Nc + ", state_desc TEXT)",
            "CREATE TABLE sys.master_files (database_id INT, file_id INT, type INT, type_desc TEXT, name TEXT" + Nc + ", physical_name TEXT" + Nc + ")",
            "CREATE TABLE sys.dm_exec_sessions (session_id INT, login_name TEXT, host_name TEXT, program_name TEXT, database_id INT)",
        };

        public static void Attach(SqliteConnection Inner)
        {
            using (var cmd = Inner.CreateCommand())
            {
                cmd.CommandText = "ATTACH DATABASE ':memory:' AS sys; ATTACH DATABASE ':memory:' AS INFORMATION_SCHEMA;";
                cmd.ExecuteNonQuery();
                foreach (var ddl in Ddl)
                {
                    cmd.CommandText = ddl;
                    cmd.ExecuteNonQuery();
                }
            }
        }

        private static readonly Regex MentionsSchema = new Regex(@"\b(?:INFORMATION_SCHEMA\s*\.\s*(\w+)|sys\s*\.\s*(\w+)|(sysobjects))\b", RegexOptions.IgnoreCase);
        private static readonly Regex Target = new Regex(@"^INSERT INTO (\S+) VALUES \((.*)\)$", RegexOptions.Singleline);

        /// <summary>
        /// Füllt vor einer Anweisung die Katalogtabellen, die sie nennt, und nur diese; neu nur,
        /// wenn sich seit dem letzten Füllen das Schema geändert hat.
        /// </summary>
        public static void Prepare(StandInCommand Cmd, string Sql)
        {
            var con = Cmd.StandInConnection;
            var mentioned = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (Match m in MentionsSchema.Matches(Sql))
                mentioned.Add(m.Groups[1].Success ? "INFORMATION_SCHEMA." + m.Groups[1].Value : m.Groups[2].Success ? "sys." + m.Groups[2].Value : "sys.sysobjects");
            if (mentioned.Count == 0)
                return;
            if (mentioned.Contains("sys.databases") || mentioned.Contains("sys.master_files"))
                FillServer(Cmd);
            mentioned.RemoveWhere(t => !Targets.Contains(t));
            if (mentioned.Count == 0)
                return;
            long version = Convert.ToInt64(Cmd.Query("PRAGMA main.schema_version")[0][0]);
            mentioned.RemoveWhere(t => con.FilledVersions.TryGetValue(t, out long filled) && filled == version);
            if (mentioned.Count == 0)
                return;
            var rows = new Dictionary<string, List<object[]>>();
            if (mentioned.Any(t => !SqlFill.ContainsKey(t)))
            {
                if (con.Catalog == null || con.Catalog.SchemaVersion != version)
                    con.Catalog = Read(Cmd, false);
                Fill(Cmd, con.Catalog, con.Database, rows);
            }
            Cmd.Exec("SAVEPOINT ixvotia_katalog");
            try
            {
                foreach (var target in mentioned)
                {
                    Cmd.Exec("DELETE FROM " + target);
                    if (SqlFill.TryGetValue(target, out string fill))
                    {
                        Cmd.Exec(fill, ("@db", con.Database));
                        continue;
                    }
                    foreach (var entry in rows.Where(r => string.Equals(Target.Match(r.Key).Groups[1].Value, target, StringComparison.OrdinalIgnoreCase)))
                        Flush(Cmd, entry.Key, entry.Value);
                }
                Cmd.Exec("RELEASE ixvotia_katalog");
            }
            catch
            {
                Cmd.Exec("ROLLBACK TO ixvotia_katalog");
                Cmd.Exec("RELEASE ixvotia_katalog");
                throw;
            }
            foreach (var target in mentioned)
                con.FilledVersions[target] = version;
        }

        private const string Visible = " NOT LIKE 'sqlite\\_%' ESCAPE '\\' AND {0}.name NOT LIKE '\\_\\_ixvotia%' ESCAPE '\\'";

        /// <summary>Spalten je Tabelle aus pragma_table_info, Typ aufgeteilt wie in SplitType (einmal berechnet).</summary>
        private static readonly string ColumnSource =
            "WITH x AS MATERIALIZED (SELECT m.name AS tn, p.cid, p.name AS cn, p.type, p.\"notnull\" AS nn, p.dflt_value, p.pk, "
            + "lower(trim(CASE WHEN instr(p.type, '(') > 0 THEN substr(p.type, 1, instr(p.type, '(') - 1) ELSE p.type END)) AS base, "
            + "CASE WHEN instr(p.type, '(') > 0 THEN CAST(substr(p.type, instr(p.type, '(') + 1) AS INTEGER) END AS a1, "
            + "CASE WHEN instr(p.type, ',') > 0 THEN CAST(substr(p.type, instr(p.type, ',') + 1) AS INTEGER) END AS a2, "
            + "m.rank FROM (SELECT name, row_number() OVER (ORDER BY name) - 1 AS rank FROM main.sqlite_master "
            + "WHERE type = 'table' AND name" + string.Format(Visible, "sqlite_master") + ") m JOIN pragma_table_info(m.name, 'main') p "
            + "WHERE p.name <> '" + TSqlDialect.PlaceholderColumn + "') ";

        private const string IsText = "(x.base LIKE '%char%' OR x.base LIKE '%text%' OR x.base LIKE '%binary%' OR x.base = 'image')";

        /// <summary>
        /// INFORMATION_SCHEMA.COLUMNS und sys.columns füllt SQLite selbst aus den Pragmas (sie werden bei
        /// jeder Spaltenprüfung gebraucht); die Objektnummern sind dieselben wie in Read (1000 + Rang der Tabelle).
        /// </summary>
        private static readonly Dictionary<string, string> SqlFill = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            ["INFORMATION_SCHEMA.COLUMNS"] = ColumnSource + "INSERT INTO INFORMATION_SCHEMA.COLUMNS SELECT @db, 'dbo', x.tn, x.cn, x.cid + 1, x.dflt_value, "
                + "CASE WHEN x.nn <> 0 OR x.pk <> 0 THEN 'NO' ELSE 'YES' END, "
                + "CASE WHEN x.base = 'integer' THEN 'int' ELSE x.base END, "
                + "CASE WHEN " + IsText + " THEN CASE WHEN x.a1 IS NOT NULL THEN x.a1 WHEN x.base IN ('text', 'ntext', 'image') THEN 2147483647 ELSE -1 END END, "
                + "CASE WHEN " + IsText + " THEN NULL WHEN x.a1 IS NOT NULL THEN x.a1 WHEN x.base IN ('int', 'integer') THEN 10 WHEN x.base = 'smallint' THEN 5 WHEN x.base = 'tinyint' THEN 3 "
                + "WHEN x.base IN ('bigint', 'money') THEN 19 WHEN x.base = 'float' THEN 53 END, "
                + "CASE WHEN " + IsText + " THEN NULL WHEN x.a1 IS NOT NULL THEN IFNULL(x.a2, 0) WHEN x.base IN ('int', 'integer', 'smallint', 'tinyint', 'bigint') THEN 0 WHEN x.base = 'money' THEN 4 END "
                + "FROM x ORDER BY x.tn, x.cid",
            ["sys.columns"] = ColumnSource + "INSERT INTO sys.columns SELECT 1000 + x.rank, x.cid + 1, x.cn, CASE WHEN x.nn <> 0 OR x.pk <> 0 THEN 0 ELSE 1 END, "
                + "CASE WHEN x.pk <> 0 AND upper(x.type) = 'INTEGER' THEN 1 ELSE 0 END FROM x ORDER BY x.tn, x.cid",
        };

        /// <summary>Die Katalogtabellen, die aus dem Schema gefüllt werden.</summary>
        private static readonly HashSet<string> Targets = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "INFORMATION_SCHEMA.TABLES", "INFORMATION_SCHEMA.COLUMNS", "INFORMATION_SCHEMA.VIEWS", "sys.objects", "sys.sysobjects", "sys.tables", "sys.views",
            "sys.columns", "sys.indexes", "sys.index_columns", "sys.foreign_keys", "sys.foreign_key_columns", "sys.triggers",
        };

        /// <summary>Merkt eine Zeile für "INSERT INTO ziel VALUES (..)" vor.</summary>
        private static void Put(StandInCommand Cmd, Dictionary<string, List<object[]>> Rows, string Sql, params (string Name, object Value)[] Parameters)
        {
            if (!Rows.TryGetValue(Sql, out var list))
                Rows[Sql] = list = new List<object[]>();
            list.Add(Parameters.Select(p => p.Value ?? DBNull.Value).ToArray());
        }

        /// <summary>Schreibt die vorgemerkten Zeilen mit einem vorbereiteten INSERT je Zieltabelle (Werte als Parameter).</summary>
        private static void Flush(StandInCommand Cmd, string Sql, List<object[]> Rows)
        {
            if (Rows.Count == 0)
                return;
            var m = Target.Match(Sql);
            // Mono.Data.Sqlite ordnet Parameter mit einer Suche über alle Namen zu: ein Befehl je Zeile, ? nach Position.
            using (var cmd = Cmd.NewSqlite("INSERT INTO " + m.Groups[1].Value + " VALUES (" + Regex.Replace(m.Groups[2].Value, @"@\w+", "?") + ")"))
            {
                foreach (var unused in Rows[0])
                    cmd.Parameters.Add(new SqliteParameter());
                foreach (var row in Rows)
                {
                    for (int i = 0; i < row.Length; i++)
                        cmd.Parameters[i].Value = row[i];
                    cmd.ExecuteNonQuery();
                }
            }
        }

        private static void Fill(StandInCommand Cmd, StandInCatalog c, string Database, Dictionary<string, List<object[]>> cache)
        {
            string db = Database, dbo = "dbo";
            foreach (var t in c.Tables)
            {
                int oid = c.ObjectId(t);
                Put(Cmd, cache, "INSERT INTO INFORMATION_SCHEMA.TABLES VALUES (@c, @s, @n, 'BASE TABLE')", ("@c", db), ("@s", dbo), ("@n", t));
                Put(Cmd, cache, "INSERT INTO sys.tables VALUES (@o, @n, 'U')", ("@o", oid), ("@n", t));
                Put(Cmd, cache, "INSERT INTO sys.objects VALUES (@o, @n, 'U', 'USER_TABLE', 0)", ("@o", oid), ("@n", t));
                Put(Cmd, cache, "INSERT INTO sys.sysobjects VALUES (@o, @n, 'U', 'U', 0)", ("@o", oid), ("@n", t));
            }
            foreach (var v in c.Views)
            {
                int oid = c.ObjectId(v.Item1);
                Put(Cmd, cache, "INSERT INTO INFORMATION_SCHEMA.TABLES VALUES (@c, @s, @n, 'VIEW')", ("@c", db), ("@s", dbo), ("@n", v.Item1));
                Put(Cmd, cache, "INSERT INTO INFORMATION_SCHEMA.VIEWS VALUES (@c, @s, @n, @d)", ("@c", db), ("@s", dbo), ("@n", v.Item1), ("@d", v.Item2));
                Put(Cmd, cache, "INSERT INTO sys.views VALUES (@o, @n)", ("@o", oid), ("@n", v.Item1));
                Put(Cmd, cache, "INSERT INTO sys.objects VALUES (@o, @n, 'V', 'VIEW', 0)", ("@o", oid), ("@n", v.Item1));
                Put(Cmd, cache, "INSERT INTO sys.sysobjects VALUES (@o, @n, 'V', 'V', 0)", ("@o", oid), ("@n", v.Item1));
            }
            foreach (var tr in c.Triggers)
            {
                int oid = c.ObjectId(tr.Item1), parent = c.ObjectId(tr.Item2);
                Put(Cmd, cache, "INSERT INTO sys.triggers VALUES (@o, @n, @p)", ("@o", oid), ("@n", tr.Item1), ("@p", parent));
                Put(Cmd, cache, "INSERT INTO sys.objects VALUES (@o, @n, 'TR', 'SQL_TRIGGER', @p)", ("@o", oid), ("@n", tr.Item1), ("@p", parent));
                Put(Cmd, cache, "INSERT INTO sys.sysobjects VALUES (@o, @n, 'TR', 'TR', @p)", ("@o", oid), ("@n", tr.Item1), ("@p", parent));
            }
            foreach (var index in c.Indexes)
            {
                int oid = c.ObjectId(index.Table);
                // Type is 1 (clustered) for every primary key and 2 (nonclustered) for every other
                // index. SQL Server reports the actual storage, where a primary key can also be
                // nonclustered and a unique index can be clustered.
                Put(Cmd, cache, "INSERT INTO sys.indexes VALUES (@o, @i, @n, @pk, @u, @ty)", ("@o", oid), ("@i", index.Id), ("@n", index.Name), ("@pk", index.PrimaryKey), ("@u", index.Unique), ("@ty", index.PrimaryKey ? 1 : 2));
                for (int k = 0; k < index.Columns.Count; k++)
                {
                    Put(Cmd, cache, "INSERT INTO sys.index_columns VALUES (@o, @i, @c, @k)", ("@o", oid), ("@i", index.Id), ("@c", index.ColumnIds[k]), ("@k", k + 1));
                }
                if (index.PrimaryKey)
                {
                    Put(Cmd, cache, "INSERT INTO sys.objects VALUES (@o, @n, 'PK', 'PRIMARY_KEY_CONSTRAINT', @p)", ("@o", c.ObjectId(index.Name)), ("@n", index.Name), ("@p", oid));
                    Put(Cmd, cache, "INSERT INTO sys.sysobjects VALUES (@o, @n, 'PK', 'K', @p)", ("@o", c.ObjectId(index.Name)), ("@n", index.Name), ("@p", oid));
                }
            }
            foreach (var fk in c.ForeignKeys)
            {
                int oid = c.ObjectId(fk.Name), parent = c.ObjectId(fk.DetailTable), referenced = c.ObjectId(fk.MasterTable);
                Put(Cmd, cache, "INSERT INTO sys.foreign_keys VALUES (@o, @n, @p, @r, @u, @d)", ("@o", oid), ("@n", fk.Name), ("@p", parent), ("@r", referenced),
                    ("@u", fk.UpdateRule.Replace(' ', '_')), ("@d", fk.DeleteRule.Replace(' ', '_')));
                int pc = ColumnId(Cmd, fk.DetailTable, fk.DetailColumn), rc = ColumnId(Cmd, fk.MasterTable, fk.MasterColumn);
                Put(Cmd, cache, "INSERT INTO sys.foreign_key_columns VALUES (@o, @p, @pc, @r, @rc)", ("@o", oid), ("@p", parent), ("@pc", pc), ("@r", referenced), ("@rc", rc));
                Put(Cmd, cache, "INSERT INTO sys.objects VALUES (@o, @n, 'F', 'FOREIGN_KEY_CONSTRAINT', @p)", ("@o", oid), ("@n", fk.Name), ("@p", parent));
                Put(Cmd, cache, "INSERT INTO sys.sysobjects VALUES (@o, @n, 'F', 'F', @p)", ("@o", oid), ("@n", fk.Name), ("@p", parent));
            }
        }

        /// <summary>column_id einer Spalte (wie in sys.columns: Position ab 1), 0 wenn es sie nicht gibt.</summary>
        private static int ColumnId(StandInCommand Cmd, string Table, string Column)
        {
            var rows = Cmd.Query("SELECT cid FROM pragma_table_info(@t, 'main') WHERE name = @c COLLATE NOCASE", ("@t", Table), ("@c", Column));
            return rows.Count == 0 ? 0 : (int)Convert.ToInt64(rows[0][0]) + 1;
        }

        private static void FillServer(StandInCommand Cmd)
        {
            var rows = new Dictionary<string, List<object[]>>();
            foreach (var db in StandInServer.Databases())
            {
                Put(Cmd, rows, "INSERT INTO sys.databases VALUES (@i, @n, 'ONLINE')", ("@i", db.Id), ("@n", db.Name));
                Put(Cmd, rows, "INSERT INTO sys.master_files VALUES (@i, 1, 0, 'ROWS', @n, @f)", ("@i", db.Id), ("@n", db.Name), ("@f", System.IO.Path.GetFullPath(db.DataFile)));
                if (!string.IsNullOrEmpty(db.LogFile))
                    Put(Cmd, rows, "INSERT INTO sys.master_files VALUES (@i, 2, 1, 'LOG', @n, @f)", ("@i", db.Id), ("@n", db.Name + "_log"), ("@f", db.LogFile));
            }
            Cmd.Exec("DELETE FROM sys.databases");
            Cmd.Exec("DELETE FROM sys.master_files");
            foreach (var entry in rows)
                Flush(Cmd, entry.Key, entry.Value);
        }

        #endregion

        #region GetSchema (Access/OleDb-Form)

        public DataTable GetSchema(string Collection, string[] Restrictions, string Database)
        {
            // Only restrictions 2 and up are applied; catalog and schema (positions 0 and 1) are
            // ignored here, while OleDb's GetSchema filters on them as well. TABLE_SCHEMA is
            // always null in the rows below.
            Func<int, string> r = i => Restrictions != null && Restrictions.Length > i ? Restrictions[i] : null;
            Func<string, string, bool> match = (value, restriction) => restriction == null || string.Equals(value, restriction, StringComparison.OrdinalIgnoreCase);
            DataTable table;
            switch ((Collection ?? string.Empty).ToUpperInvariant())
            {
                case "TABLES":
                    // The result holds only these four columns, unlike OleDb's Tables collection,
                    // which also carries TABLE_GUID, DESCRIPTION and date columns.
                    table = NewTable("Tables", "TABLE_CATALOG", "TABLE_SCHEMA", "TABLE_NAME", "TABLE_TYPE");
                    foreach (var t in Tables.Where(t => match(t, r(2)) && match("TABLE", r(3))))
                        table.Rows.Add(Database, null, t, "TABLE");
                    foreach (var v in Views.Where(v => match(v.Item1, r(2)) && match("VIEW", r(3))))
                        table.Rows.Add(Database, null, v.Item1, "VIEW");
                    return table;
                case "COLUMNS":
                    table = NewTable("Columns", "TABLE_CATALOG", "TABLE_SCHEMA", "TABLE_NAME", "COLUMN_NAME", "ORDINAL_POSITION", "COLUMN_DEFAULT", "IS_NULLABLE", "DATA_TYPE", "CHARACTER_MAXIMUM_LENGTH");
                    table.Columns["ORDINAL_POSITION"].DataType = typeof(long);
                    table.Columns["IS_NULLABLE"].DataType = typeof(bool);
                    table.Columns["CHARACTER_MAXIMUM_LENGTH"].DataType = typeof(long);
                    foreach (var col in Columns.Where(x => match(x.Table, r(2)) && match(x.Name, r(3))))
                    {
                        SplitType(col, out string type, out object length, out _, out _);
                        table.Rows.Add(Database, null, col.Table, col.Name, (long)col.Id, col.Default, !col.NotNull, type, length is int l ? (object)(long)l : DBNull.Value);
                    }
                    return table;
                case "INDEXES":
                    table = NewTable("Indexes", "TABLE_CATALOG", "TABLE_SCHEMA", "TABLE_NAME", "INDEX_NAME", "PRIMARY_KEY", "UNIQUE", "COLUMN_NAME", "ORDINAL_POSITION");
                    table.Columns["PRIMARY_KEY"].DataType = typeof(bool);
                    table.Columns["UNIQUE"].DataType = typeof(bool);
                    table.Columns["ORDINAL_POSITION"].DataType = typeof(long);
                    foreach (var index in Indexes.Where(i => match(i.Name, r(2)) && match(i.Table, r(4))))
                        for (int k = 0; k < index.Columns.Count; k++)
                            table.Rows.Add(Database, null, index.Table, index.Name, index.PrimaryKey, index.Unique, index.Columns[k], (long)(k + 1));
                    return table;
                case "FOREIGNKEYS":
                    table = NewTable("ForeignKeys", "FK_NAME", "PK_TABLE_NAME", "PK_COLUMN_NAME", "FK_TABLE_NAME", "FK_COLUMN_NAME", "UPDATE_RULE", "DELETE_RULE");
                    foreach (var fk in ForeignKeys.Where(f => match(f.MasterTable, r(2)) && match(f.DetailTable, r(5))))
                        table.Rows.Add(fk.Name, fk.MasterTable, fk.MasterColumn, fk.DetailTable, fk.DetailColumn, fk.UpdateRule, fk.DeleteRule);
                    return table;
                case "VIEWS":
                    table = NewTable("Views", "TABLE_CATALOG", "TABLE_SCHEMA", "TABLE_NAME", "VIEW_DEFINITION");
                    foreach (var v in Views.Where(v => match(v.Item1, r(2))))
                        table.Rows.Add(Database, null, v.Item1, v.Item2);
                    return table;
                case "PROCEDURES":
                    return NewTable("Procedures", "PROCEDURE_CATALOG", "PROCEDURE_SCHEMA", "PROCEDURE_NAME", "PROCEDURE_TYPE");
                default:
                    throw new ArgumentException("Die Sammlung '" + Collection + "' kennt der SQLite-Stand-in nicht.");
            }
        }

        private static DataTable NewTable(string Name, params string[] Columns)
        {
            var table = new DataTable(Name) { Locale = CultureInfo.InvariantCulture };
            foreach (var c in Columns)
                table.Columns.Add(c, typeof(string));
            return table;
        }

        #endregion
    }
}
