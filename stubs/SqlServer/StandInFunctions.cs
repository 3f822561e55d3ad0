// Stand-in für Microsoft SQL Server / MS Access (stubs/SqlServer): SQL-Server-Funktionen und die
// Sortierung, die SQLite fehlen, als Funktionen von Mono.Data.Sqlite (in jeder Verbindung bekannt):
//   DB_ID(name) / DB_NAME(id)  -> aus dem Datenbank-Katalog von StandInServer
//   Sortierung IXCI            -> Vergleich ohne Groß-/Kleinschreibung wie die Standardsortierung des
//                                 SQL Servers (..._CI_AS); der Stand-in gibt sie Text-Spalten beim Anlegen.
using System;
using System.Globalization;
using System.Linq;
using Mono.Data.Sqlite;

namespace IxvoTia.Stubs.SqlServer
{
    internal static class StandInFunctions
    {
        public const string CaseInsensitive = "IXCI";
        private static bool registered;
        private static readonly object Sync = new object();

        public static void Register()
        {
            lock (Sync)
            {
                if (registered) return;
                SqliteFunction.RegisterFunction(typeof(DbIdFunction));
                SqliteFunction.RegisterFunction(typeof(DbNameFunction));
                SqliteFunction.RegisterFunction(typeof(CaseInsensitiveCollation));
                registered = true;
            }
        }
    }

    [SqliteFunction(Name = "DB_ID", Arguments = 1, FuncType = FunctionType.Scalar)]
    internal sealed class DbIdFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            var name = args[0] as string;
            var db = name == null ? null : StandInServer.Find(name);
            return db == null ? (object)DBNull.Value : db.Id;
        }
    }

    [SqliteFunction(Name = "DB_NAME", Arguments = 1, FuncType = FunctionType.Scalar)]
    internal sealed class DbNameFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            if (args[0] == null || args[0] is DBNull)
                return DBNull.Value;
            long id = Convert.ToInt64(args[0], CultureInfo.InvariantCulture);
            var db = StandInServer.Databases().FirstOrDefault(d => d.Id == id);
            return db == null ? (object)DBNull.Value : db.Name;
        }
    }

    [SqliteFunction(Name = StandInFunctions.CaseInsensitive, FuncType = FunctionType.Collation)]
    internal sealed class CaseInsensitiveCollation : SqliteFunction
    {
        public override int Compare(string param1, string param2)
        {
            return string.Compare(param1, param2, CultureInfo.InvariantCulture, CompareOptions.IgnoreCase);
        }
    }
}
