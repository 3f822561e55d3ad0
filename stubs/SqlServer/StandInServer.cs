// Stand-in für Microsoft SQL Server / MS Access (stubs/SqlServer): der "Server", d.h. wo die
// Datenbanken liegen und die Anweisungen, die der SQL Server für den ganzen Server kennt.
//
// WO DIE SQLITE-DATEIEN LIEGEN (eine Regel für alle Server-Namen):
//   Ordner D = Umgebungsvariable IXVOTIA_SQLITE_DIR, sonst <LocalApplicationData>/IxvoTia/SqlServer
//   (unter Mono/Linux ~/.local/share/IxvoTia/SqlServer). Der Servername (Data Source) zählt nicht.
//   - D/master.sqlite ist die master-Datenbank; ihre Tabelle [__ixvotia_databases] ist der Katalog
//     der Datenbanken: Name, Datendatei, Protokolldatei.
//   - Eine Datenbank ist eine SQLite-Datei: bei CREATE DATABASE .. ON (FILENAME = 'f') die Datei f
//     selbst (die .lfd-Protokolldatei wird als leere Datei angelegt), sonst D/<Name>.sqlite.
//     Nur eingetragene Datenbanken gibt es (wie beim SQL Server); sp_detach_db trägt aus, die Datei bleibt.
//   - Verbindung mit Initial Catalog / Database = N: die Datei von N; gibt es N nicht, schlägt Open
//     wie beim SQL Server fehl (Fehler 4060). Ohne Angabe: master.
//   - AttachDbFilename = f: die Datei f (muss bestehen); sie wird unter Initial Catalog (sonst unter
//     ihrem Pfad) in den Katalog eingetragen.
//   - Access (Provider=Microsoft.Jet/ACE...; Data Source = f.mdb/.accdb): die Datei f selbst ist die
//     SQLite-Datenbank; fehlt sie, wird sie angelegt (ADOX gibt es hier nicht). Eine echte
//     Access-Datei kann nicht gelesen werden.
//
// Server-Anweisungen (auch in der Form DECLARE @sql = N'...' + QUOTENAME(@db) ...; EXEC (@sql)):
//   CREATE DATABASE [X] [ON (.. FILENAME = 'f') [LOG ON (.. FILENAME = 'l')]] [FOR ATTACH] -> Datei anlegen
//     bzw. vorhandene eintragen;  DROP DATABASE -> Dateien löschen, austragen;  sp_detach_db -> austragen;
//   ALTER DATABASE .. SET ..., KILL -> ohne Wirkung (eine Datei, keine fremden Sitzungen);
//   BACKUP DATABASE [X] TO DISK = 'p' -> konsistente Kopie der Datei (VACUUM INTO);
//   RESTORE VERIFYONLY FROM DISK = 'p' -> Prüfung der Kopie (PRAGMA integrity_check);
//   RESTORE DATABASE [X] FROM DISK = 'p' [WITH MOVE 'OF_DATA' TO 'f', MOVE 'OF_LOG' TO 'l'] -> Kopie
//     zurück an die Datendatei von X (bzw. f), Eintrag im Katalog.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace IxvoTia.Stubs.SqlServer
{
    internal static class StandInServer
    {
        public const string MasterName = "master";
        private const string CatalogTable = "__ixvotia_databases";
        private static readonly object Sync = new object();

        /// <summary>Der Ordner der SQLite-Dateien (siehe Kopf der Datei).</summary>
        public static string Folder
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("IXVOTIA_SQLITE_DIR");
                if (string.IsNullOrEmpty(dir))
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "IxvoTia", "SqlServer");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static string MasterFile => Path.Combine(Folder, MasterName + ".sqlite");

        /// <summary>Ein Pfad aus dem Programm (auch mit \) als Pfad dieses Rechners.</summary>
        public static string LocalPath(string Path)
        {
            if (string.IsNullOrEmpty(Path))
                return Path;
            if (System.IO.Path.DirectorySeparatorChar == '/')
                Path = Path.Replace('\\', '/');
            return Path;
        }

        internal sealed class DbEntry
        {
            public string Name;
            public string DataFile;
            public string LogFile;
            public int Id;
        }

        private static SqliteConnection OpenMaster()
        {
            var con = new SqliteConnection("Data Source=" + MasterFile + ";Version=3;");
            con.Open();
            using (var cmd = con.CreateCommand())
            {
                cmd.CommandText = "CREATE TABLE IF NOT EXISTS [" + CatalogTable + "] (database_id INTEGER PRIMARY KEY AUTOINCREMENT, name TEXT NOT NULL UNIQUE COLLATE NOCASE, data_file TEXT NOT NULL, log_file TEXT)";
                cmd.ExecuteNonQuery();
            }
            return con;
        }

        /// <summary>Alle Datenbanken: master und die im Katalog eingetragenen.</summary>
        public static List<DbEntry> Databases()
        {
            lock (Sync)
            {
                var list = new List<DbEntry> { new DbEntry { Name = MasterName, DataFile = MasterFile, Id = 1 } };
                using (var con = OpenMaster())
                using (var cmd = con.CreateCommand())
                {
                    cmd.CommandText = "SELECT database_id, name, data_file, log_file FROM [" + CatalogTable + "] ORDER BY database_id";
                    using (var r = cmd.ExecuteReader())
                        while (r.Read())
                            list.Add(new DbEntry { Id = 4 + Convert.ToInt32(r.GetValue(0)), Name = r.GetString(1), DataFile = r.GetString(2), LogFile = r.IsDBNull(3) ? null : r.GetString(3) });
                }
                return list;
            }
        }

        public static DbEntry Find(string Name)
        {
            return Databases().FirstOrDefault(e => string.Equals(e.Name, Name, StringComparison.OrdinalIgnoreCase));
        }

        private static void Register(string Name, string DataFile, string LogFile)
        {
            lock (Sync)
                using (var con = OpenMaster())
                using (var cmd = con.CreateCommand())
                {
                    cmd.CommandText = "INSERT OR REPLACE INTO [" + CatalogTable + "] (name, data_file, log_file) VALUES (@n, @d, @l)";
                    cmd.Parameters.Add(new SqliteParameter("@n", Name));
                    cmd.Parameters.Add(new SqliteParameter("@d", DataFile));
                    cmd.Parameters.Add(new SqliteParameter("@l", (object)LogFile ?? DBNull.Value));
                    cmd.ExecuteNonQuery();
                }
        }

        private static void Unregister(string Name)
        {
            lock (Sync)
                using (var con = OpenMaster())
                using (var cmd = con.CreateCommand())
                {
                    cmd.CommandText = "DELETE FROM [" + CatalogTable + "] WHERE name = @n";
                    cmd.Parameters.Add(new SqliteParameter("@n", Name));
                    cmd.ExecuteNonQuery();
                }
        }

        /// <summary>
        /// Die Datei zur Verbindung: Access-Datei, AttachDbFilename oder Initial Catalog (siehe Kopf).
        /// </summary>
        public static string ResolveFile(StandInConnectionInfo Info)
        {
            if (Info.IsAccess)
            {
                string file = LocalPath(Info.AccessFile);
                if (string.IsNullOrEmpty(file))
                    throw new StandInException("Die Access-Verbindung nennt keine Datei (Data Source).");
                string dir = Path.GetDirectoryName(Path.GetFullPath(file));
                if (!Directory.Exists(dir))
                    throw new StandInException("Der Pfad '" + dir + "' ist ungültig.");
                return file;
            }
            if (!string.IsNullOrEmpty(Info.AttachFile))
            {
                string file = LocalPath(Info.AttachFile.Replace("|DataDirectory|", (AppDomain.CurrentDomain.GetData("DataDirectory") as string ?? AppDomain.CurrentDomain.BaseDirectory) + Path.DirectorySeparatorChar));
                string name = string.IsNullOrEmpty(Info.Database) ? Path.GetFullPath(file) : Info.Database;
                var known = Find(name);
                if (known != null)
                    return known.DataFile;
                if (!File.Exists(file))
                    throw new StandInException("Fehler beim Versuch, eine automatisch benannte Datenbank für die Datei " + file + " anzuhängen. Die Datei ist nicht vorhanden.", 15350);
                Register(name, Path.GetFullPath(file), null);
                return file;
            }
            var entry = Find(string.IsNullOrEmpty(Info.Database) ? MasterName : Info.Database);
            if (entry == null)
                throw new StandInException("Die von der Anmeldung angeforderte Datenbank \"" + Info.Database + "\" kann nicht geöffnet werden. Fehler bei der Anmeldung.", 4060);
            return entry.DataFile;
        }

        #region Server-Anweisungen

        private static readonly Regex CreateDb = new Regex(@"\bCREATE\s+DATABASE\b", RegexOptions.IgnoreCase);
        private static readonly Regex DropDb = new Regex(@"\bDROP\s+DATABASE\b", RegexOptions.IgnoreCase);
        private static readonly Regex AlterDb = new Regex(@"\bALTER\s+DATABASE\b", RegexOptions.IgnoreCase);
        private static readonly Regex Detach = new Regex(@"\bsp_detach_db\b", RegexOptions.IgnoreCase);
        private static readonly Regex Kill = new Regex(@"\bKILL\b", RegexOptions.IgnoreCase);
        private static readonly Regex Backup = new Regex(@"\bBACKUP\s+DATABASE\b", RegexOptions.IgnoreCase);
        private static readonly Regex Verify = new Regex(@"\bRESTORE\s+VERIFYONLY\b", RegexOptions.IgnoreCase);
        private static readonly Regex Restore = new Regex(@"\bRESTORE\s+DATABASE\b", RegexOptions.IgnoreCase);
        private static readonly Regex Dynamic = new Regex(@"^\s*(?:IF\s+DB_ID\s*\(\s*@\w+\s*\)\s+IS\s+NOT\s+NULL\s+BEGIN\s+)?DECLARE\s+@sql\b.*\bEXEC\s*\(\s*@sql\s*\)", RegexOptions.IgnoreCase | RegexOptions.Singleline);

        /// <summary>
        /// Führt eine Server-Anweisung aus; false, wenn der Text keine ist. Namen kommen aus dem Text
        /// ([X] hinter DATABASE) oder, in der Form mit QUOTENAME(@db), aus dem Parameter @db.
        /// </summary>
        public static bool TryExecute(string Sql, Func<string, object> Parameter, out int Result)
        {
            Result = -1;
            string plain = Regex.Replace(Sql, @"'(?:[^']|'')*'", " ");
            if (Backup.IsMatch(plain))
            {
                BackupDatabase(Sql);
                return true;
            }
            if (Verify.IsMatch(plain))
            {
                VerifyBackup(Sql);
                return true;
            }
            if (Restore.IsMatch(plain))
            {
                RestoreDatabase(Sql);
                return true;
            }
            // In der Form DECLARE @sql = N'..'; EXEC (@sql) steht die Anweisung in Zeichenketten; sonst zählt nur Text außerhalb.
            bool dynamic = Dynamic.IsMatch(Sql);
            string text = dynamic ? Sql : plain;
            bool create = CreateDb.IsMatch(text), drop = DropDb.IsMatch(text), detach = Detach.IsMatch(plain);
            if (create)
            {
                CreateDatabase(Sql, Parameter);
                return true;
            }
            if (drop)
            {
                string name = DatabaseName(Sql, DropDb, Parameter);
                var entry = Find(name);
                if (entry == null)
                {
                    if (Regex.IsMatch(plain, @"\bIF\s+DB_ID\s*\(", RegexOptions.IgnoreCase))
                        return true;
                    throw new StandInException("Die Datenbank '" + name + "' kann nicht gelöscht werden, da sie nicht vorhanden ist oder Sie nicht über die erforderliche Berechtigung verfügen.", 3701);
                }
                if (entry.Name == MasterName)
                    throw new StandInException("Die master-Datenbank kann nicht gelöscht werden.", 3708);
                Unregister(entry.Name);
                StandInConnection.ClearPool(entry.DataFile);
                DeleteFile(entry.DataFile);
                DeleteFile(entry.LogFile);
                return true;
            }
            if (detach)
            {
                string name = Parameter("@dbname") as string ?? Parameter("@db") as string ?? Regex.Match(Sql, @"sp_detach_db\s+(?:@dbname\s*=\s*)?N?'((?:[^']|'')*)'", RegexOptions.IgnoreCase).Groups[1].Value.Replace("''", "'");
                var entry = Find(name);
                if (entry == null)
                    throw new StandInException("Die Datenbank '" + name + "' ist nicht vorhanden.", 15010);
                Unregister(entry.Name);
                StandInConnection.ClearPool(entry.DataFile);
                return true;
            }
            if (AlterDb.IsMatch(text) || (dynamic && Kill.IsMatch(text)))
                // SINGLE_USER, RECURSIVE_TRIGGERS, KILL: eine SQLite-Datei hat keine fremden Sitzungen, die
                // Trigger laufen ohnehin nicht rekursiv.
                return true;
            return false;
        }

        private static string DatabaseName(string Sql, Regex After, Func<string, object> Parameter)
        {
            var m = After.Match(Sql);
            string rest = Sql.Substring(m.Index + m.Length);
            if (Regex.IsMatch(rest, @"^\s*'\s*\+\s*QUOTENAME\s*\(\s*@db\b", RegexOptions.IgnoreCase))
                return Parameter("@db") as string;
            var name = Regex.Match(rest, @"^\s*(?:\[((?:[^\]]|\]\])+)\]|(\w+))");
            if (!name.Success)
                throw new StandInException("Name der Datenbank fehlt: " + Sql);
            return name.Groups[1].Success ? name.Groups[1].Value.Replace("]]", "]") : name.Groups[2].Value;
        }

        private static void CreateDatabase(string Sql, Func<string, object> Parameter)
        {
            string name = DatabaseName(Sql, CreateDb, Parameter);
            if (string.IsNullOrEmpty(name))
                throw new StandInException("Name der Datenbank fehlt.");
            string data = Parameter("@data") as string, log = Parameter("@log") as string;
            if (data == null)
            {
                var files = Regex.Matches(Sql, @"FILENAME\s*=\s*N?'((?:[^']|'')*)'", RegexOptions.IgnoreCase).Cast<Match>().Select(f => f.Groups[1].Value.Replace("''", "'")).ToList();
                data = files.FirstOrDefault();
                log = files.Skip(1).FirstOrDefault();
            }
            object attachParameter = Parameter("@attach");
            bool attach = Regex.IsMatch(Sql, @"FOR\s+ATTACH", RegexOptions.IgnoreCase)
                          && (attachParameter == null || Convert.ToInt32(attachParameter, CultureInfo.InvariantCulture) == 1);
            if (Find(name) != null)
                throw new StandInException("Die Datenbank '" + name + "' ist bereits vorhanden. Wählen Sie einen anderen Datenbanknamen.", 1801);
            data = string.IsNullOrEmpty(data) ? Path.Combine(Folder, name + ".sqlite") : Path.GetFullPath(LocalPath(data));
            log = string.IsNullOrEmpty(log) ? null : Path.GetFullPath(LocalPath(log));
            if (attach)
            {
                if (!File.Exists(data))
                    throw new StandInException("Die physische Datei '" + data + "' kann nicht geöffnet werden.", 5120);
            }
            else
            {
                if (File.Exists(data))
                    throw new StandInException("Die Datei '" + data + "' kann nicht erstellt werden, da sie bereits vorhanden ist.", 5170);
                Directory.CreateDirectory(Path.GetDirectoryName(data));
                using (var con = new SqliteConnection("Data Source=" + data + ";Version=3;"))
                {
                    con.Open();
                    using (var cmd = con.CreateCommand())
                    {
                        // Schreibt die erste Seite: eine leere, gültige Datenbankdatei.
                        cmd.CommandText = "PRAGMA user_version = 1";
                        cmd.ExecuteNonQuery();
                    }
                }
            }
            if (log != null && !File.Exists(log))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(log));
                File.WriteAllBytes(log, new byte[0]);
            }
            Register(name, data, log);
        }

        private static void DeleteFile(string File)
        {
            if (!string.IsNullOrEmpty(File) && System.IO.File.Exists(File))
                System.IO.File.Delete(File);
        }

        private static string DiskPath(string Sql)
        {
            var m = Regex.Match(Sql, @"DISK\s*=\s*N?'((?:[^']|'')*)'", RegexOptions.IgnoreCase);
            if (!m.Success)
                throw new StandInException("Sicherung ohne DISK = '...': " + Sql);
            return Path.GetFullPath(LocalPath(m.Groups[1].Value.Replace("''", "'")));
        }

        private static void BackupDatabase(string Sql)
        {
            string name = DatabaseName(Sql, Backup, p => null);
            var entry = Find(name);
            if (entry == null)
                throw new StandInException("Die Datenbank '" + name + "' ist nicht vorhanden.", 911);
            string target = DiskPath(Sql);
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            // INIT/FORMAT: die Sicherung ersetzt eine alte Datei.
            DeleteFile(target);
            using (var con = new SqliteConnection("Data Source=" + entry.DataFile + ";Version=3;"))
            {
                con.Open();
                using (var cmd = con.CreateCommand())
                {
                    cmd.CommandText = "VACUUM INTO @file";
                    cmd.Parameters.Add(new SqliteParameter("@file", target));
                    cmd.ExecuteNonQuery();
                }
            }
        }

        private static void VerifyBackup(string Sql)
        {
            string file = DiskPath(Sql);
            if (!File.Exists(file))
                throw new StandInException("Das Sicherungsmedium '" + file + "' kann nicht geöffnet werden.", 3201);
            using (var con = new SqliteConnection("Data Source=" + file + ";Version=3;Read Only=True;"))
            {
                con.Open();
                using (var cmd = con.CreateCommand())
                {
                    cmd.CommandText = "PRAGMA integrity_check";
                    string result = cmd.ExecuteScalar() as string;
                    if (!string.Equals(result, "ok", StringComparison.OrdinalIgnoreCase))
                        throw new StandInException("Der Sicherungssatz ist ungültig: " + result, 3013);
                }
            }
        }

        private static void RestoreDatabase(string Sql)
        {
            string name = DatabaseName(Sql, Restore, p => null);
            string source = DiskPath(Sql);
            if (!File.Exists(source))
                throw new StandInException("Das Sicherungsmedium '" + source + "' kann nicht geöffnet werden.", 3201);
            VerifyBackup(Sql);
            var moves = Regex.Matches(Sql, @"MOVE\s+N?'((?:[^']|'')*)'\s+TO\s+N?'((?:[^']|'')*)'", RegexOptions.IgnoreCase).Cast<Match>()
                .Select(m => Tuple.Create(m.Groups[1].Value, Path.GetFullPath(LocalPath(m.Groups[2].Value.Replace("''", "'"))))).ToList();
            var entry = Find(name);
            if (entry != null && !Regex.IsMatch(Sql, @"\bREPLACE\b", RegexOptions.IgnoreCase) && moves.Count == 0)
                throw new StandInException("Die Datenbank '" + name + "' ist bereits vorhanden (RESTORE ohne REPLACE).", 3159);
            string data = moves.Where(m => !m.Item1.EndsWith("LOG", StringComparison.OrdinalIgnoreCase)).Select(m => m.Item2).FirstOrDefault()
                          ?? entry?.DataFile ?? Path.Combine(Folder, name + ".sqlite");
            string log = moves.Where(m => m.Item1.EndsWith("LOG", StringComparison.OrdinalIgnoreCase)).Select(m => m.Item2).FirstOrDefault() ?? entry?.LogFile;
            Directory.CreateDirectory(Path.GetDirectoryName(data));
            StandInConnection.ClearPool(data);
            File.Copy(source, data, true);
            if (log != null && !File.Exists(log))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(log));
                File.WriteAllBytes(log, new byte[0]);
            }
            if (entry != null && !string.Equals(entry.DataFile, data, StringComparison.Ordinal))
                Unregister(entry.Name);
            Register(name, data, log);
        }

        #endregion
    }
}
