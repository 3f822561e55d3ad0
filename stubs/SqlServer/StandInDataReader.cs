// Stand-in für Microsoft SQL Server / MS Access (stubs/SqlServer): der Leser. Er reicht den
// SqliteDataReader durch und gleicht nur die Typen an den SQL Server an: SQLite rechnet ganze Zahlen
// in 64 Bit; der SQL Server liefert für int-Spalten (im Stand-in INTEGER, z.B. IDENTITY-Schlüssel)
// und für Ausdrücke wie COUNT(*) ein Int32. Solche Spalten meldet der Leser als Int32, und Werte, die
// in 32 Bit passen, kommen als int (größere bleiben long, wie bigint). Ausdrücke über money-Spalten
// (SUM, Rechnungen mit int) meldet er wie der SQL Server als decimal (StandInCommand.MoneyResults).
using System;
using System.Collections;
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
        private readonly Func<string, bool> isMoney;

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
            }
        }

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
        public override bool HasRows => inner.HasRows;
        public override bool IsClosed => inner.IsClosed;
        public override int RecordsAffected => inner.RecordsAffected;
        public override int VisibleFieldCount => inner.VisibleFieldCount;

        public override bool GetBoolean(int ordinal) => inner.GetBoolean(ordinal);
        public override byte GetByte(int ordinal) => inner.GetByte(ordinal);
        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) => inner.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);
        public override char GetChar(int ordinal) => inner.GetChar(ordinal);
        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) => inner.GetChars(ordinal, dataOffset, buffer, bufferOffset, length);
        public override string GetDataTypeName(int ordinal) => asInt32[ordinal] ? "int" : asMoney[ordinal] ? "money" : inner.GetDataTypeName(ordinal);
        public override DateTime GetDateTime(int ordinal) => inner.GetDateTime(ordinal);
        public override decimal GetDecimal(int ordinal) => asMoney[ordinal] ? Convert.ToDecimal(inner.GetValue(ordinal)) : inner.GetDecimal(ordinal);
        public override double GetDouble(int ordinal) => inner.GetDouble(ordinal);
        public override IEnumerator GetEnumerator() => new DbEnumerator(this, (closeWith != null));
        public override Type GetFieldType(int ordinal) => asInt32[ordinal] ? typeof(int) : asMoney[ordinal] ? typeof(decimal) : inner.GetFieldType(ordinal);
        public override float GetFloat(int ordinal) => inner.GetFloat(ordinal);
        public override Guid GetGuid(int ordinal) => inner.GetGuid(ordinal);
        public override short GetInt16(int ordinal) => inner.GetInt16(ordinal);
        public override int GetInt32(int ordinal) => Convert.ToInt32(inner.GetValue(ordinal));
        public override long GetInt64(int ordinal) => Convert.ToInt64(inner.GetValue(ordinal));
        public override string GetName(int ordinal) => inner.GetName(ordinal);
        public override int GetOrdinal(string name) => inner.GetOrdinal(name);
        public override string GetString(int ordinal) => inner.GetString(ordinal);
        public override object GetValue(int ordinal) => Fix(ordinal, inner.GetValue(ordinal));
        public override bool IsDBNull(int ordinal) => inner.IsDBNull(ordinal);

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

        public override bool Read() => inner.Read();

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
