// Stand-in für Microsoft SQL Server / MS Access (stubs/SqlServer): der Leser. Er liest den
// SqliteDataReader und gleicht die Typen an den SQL Server an: SQLite rechnet ganze Zahlen
// in 64 Bit; der SQL Server liefert für int-Spalten (im Stand-in INTEGER, z.B. IDENTITY-Schlüssel)
// und für Ausdrücke wie COUNT(*) ein Int32. Solche Spalten meldet der Leser als Int32, und Werte, die
// in 32 Bit passen, kommen als int (größere bleiben long, wie bigint). Ausdrücke über money-Spalten
// (SUM, Rechnungen mit int) meldet er wie der SQL Server als decimal (StandInCommand.MoneyResults).
// Jedes Ergebnis liest er sofort ganz (Fetch): der SQL Server liest eine Abfrage unter READ COMMITTED zu Ende und
// hält danach keine Sperre, auch wenn das Programm den Leser noch offen hat oder zwischen den Zeilen anderes tut;
// eine SQLite-Anweisung hielte die Lesesperre der Datei bis zu ihrer letzten Zeile, und ein COMMIT wartete darauf.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Data;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace IxvoTia.Stubs.SqlServer
{
    public sealed class StandInDataReader : DbDataReader
    {
        private readonly SqliteDataReader inner;
        private readonly StandInConnection closeWith;
        private bool[] asInt32, asMoney;
        private string[] typeNames;
        private Type[] types;
        private readonly Func<string, bool> isMoney;
        private List<object[]> rows;
        private int row;

        internal StandInDataReader(SqliteDataReader Inner, StandInConnection CloseWith, Func<string, bool> IsMoney = null)
        {
            inner = Inner;
            closeWith = CloseWith;
            isMoney = IsMoney;
            Map();
        }

        private void Map()
        {
            int n = inner.IsClosed ? 0 : inner.FieldCount;
            asInt32 = new bool[n];
            asMoney = new bool[n];
            typeNames = new string[n];
            types = new Type[n];
            for (int i = 0; i < n; i++)
            {
                string declared = inner.GetDataTypeName(i) ?? string.Empty;
                Type type;
                try { type = inner.GetFieldType(i); }
                catch (Exception) { type = null; }
                // Ausdrücke über money (ohne deklarierten Typ) liefert der SQL Server als money (decimal), auch wenn alle Werte NULL sind
                // (SQLite nennt dann Object).
                asMoney[i] = declared.Length == 0 && (type == typeof(long) || type == typeof(double) || type == typeof(object)) && isMoney != null && isMoney(inner.GetName(i));
                asInt32[i] = !asMoney[i] && (string.Equals(declared, "INTEGER", StringComparison.OrdinalIgnoreCase)
                             || (declared.Length == 0 && type == typeof(long)));
                typeNames[i] = asInt32[i] ? "int" : asMoney[i] ? "money" : declared;
                types[i] = asInt32[i] ? typeof(int) : asMoney[i] ? typeof(decimal) : type;
            }
            Fetch();
        }

        /// <summary>Liest alle Zeilen des Ergebnisses: danach hält die SQLite-Anweisung keine Sperre mehr.</summary>
        private void Fetch()
        {
            rows = new List<object[]>();
            row = -1;
            while (!inner.IsClosed && inner.Read())
            {
                var values = new object[asInt32.Length];
                for (int i = 0; i < values.Length; i++)
                    values[i] = Fix(i, inner.GetValue(i));
                rows.Add(values);
            }
        }

        private object[] Current => row >= 0 && row < rows.Count ? rows[row] : throw new InvalidOperationException("Es sind keine Daten vorhanden.");

        private object Fix(int i, object Value)
        {
            if (asInt32[i] && Value is long l && l >= int.MinValue && l <= int.MaxValue)
                return (int)l;
            if (asMoney[i] && (Value is long || Value is double))
                return Convert.ToDecimal(Value);
            return Value;
        }

        public override object this[int ordinal] => GetValue(ordinal);
        public override object this[string name] => GetValue(GetOrdinal(name));
        public override int Depth => inner.Depth;
        public override int FieldCount => inner.FieldCount;
        public override bool HasRows => rows.Count > 0;
        public override bool IsClosed => inner.IsClosed;
        public override int RecordsAffected => inner.RecordsAffected;
        public override int VisibleFieldCount => inner.VisibleFieldCount;

        public override bool GetBoolean(int ordinal) => Convert.ToBoolean(GetValue(ordinal), CultureInfo.InvariantCulture);
        public override byte GetByte(int ordinal) => Convert.ToByte(GetValue(ordinal), CultureInfo.InvariantCulture);
        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length)
        {
            var bytes = (byte[])GetValue(ordinal);
            if (buffer == null)
                return bytes.Length;
            int n = (int)Math.Max(0, Math.Min(length, bytes.Length - dataOffset));
            Array.Copy(bytes, dataOffset, buffer, bufferOffset, n);
            return n;
        }
        public override char GetChar(int ordinal) => Convert.ToChar(GetValue(ordinal), CultureInfo.InvariantCulture);
        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length)
        {
            string text = GetString(ordinal);
            if (buffer == null)
                return text.Length;
            int n = (int)Math.Max(0, Math.Min(length, text.Length - dataOffset));
            text.CopyTo((int)dataOffset, buffer, bufferOffset, n);
            return n;
        }
        public override string GetDataTypeName(int ordinal) => typeNames[ordinal];
        public override DateTime GetDateTime(int ordinal) => Convert.ToDateTime(GetValue(ordinal), CultureInfo.InvariantCulture);
        public override decimal GetDecimal(int ordinal) => Convert.ToDecimal(GetValue(ordinal), CultureInfo.InvariantCulture);
        public override double GetDouble(int ordinal) => Convert.ToDouble(GetValue(ordinal), CultureInfo.InvariantCulture);
        public override IEnumerator GetEnumerator() => new DbEnumerator(this, (closeWith != null));
        public override Type GetFieldType(int ordinal) => types[ordinal];
        public override float GetFloat(int ordinal) => Convert.ToSingle(GetValue(ordinal), CultureInfo.InvariantCulture);
        public override Guid GetGuid(int ordinal)
        {
            object value = GetValue(ordinal);
            return value is Guid guid ? guid : value is byte[] bytes ? new Guid(bytes) : new Guid(Convert.ToString(value, CultureInfo.InvariantCulture));
        }
        public override short GetInt16(int ordinal) => Convert.ToInt16(GetValue(ordinal), CultureInfo.InvariantCulture);
        public override int GetInt32(int ordinal) => Convert.ToInt32(GetValue(ordinal), CultureInfo.InvariantCulture);
        public override long GetInt64(int ordinal) => Convert.ToInt64(GetValue(ordinal), CultureInfo.InvariantCulture);
        public override string GetName(int ordinal) => inner.GetName(ordinal);
        public override int GetOrdinal(string name) => inner.GetOrdinal(name);
        public override string GetString(int ordinal) => GetValue(ordinal) as string ?? Convert.ToString(GetValue(ordinal), CultureInfo.InvariantCulture);
        public override object GetValue(int ordinal) => Current[ordinal];
        public override bool IsDBNull(int ordinal) => GetValue(ordinal) is DBNull;

        public override int GetValues(object[] values)
        {
            int n = Math.Min(values.Length, FieldCount);
            for (int i = 0; i < n; i++)
                values[i] = GetValue(i);
            return n;
        }

        public override DataTable GetSchemaTable()
        {
            var table = inner.GetSchemaTable();
            if (table == null)
                return null;
            for (int i = 0; i < table.Rows.Count && i < asInt32.Length; i++)
                if (asInt32[i])
                {
                    table.Rows[i]["DataType"] = typeof(int);
                    if (table.Columns.Contains("DataTypeName")) table.Rows[i]["DataTypeName"] = "int";
                }
                else if (asMoney[i])
                {
                    table.Rows[i]["DataType"] = typeof(decimal);
                    if (table.Columns.Contains("DataTypeName")) table.Rows[i]["DataTypeName"] = "money";
                }
            return table;
        }

        public override bool NextResult()
        {
            bool more = inner.NextResult();
            Map();
            return more;
        }

        public override bool Read()
        {
            if (row < rows.Count)
                row++;
            return row < rows.Count;
        }

        public override void Close()
        {
            inner.Close();
            closeWith?.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Close();
            base.Dispose(disposing);
        }
    }
}
