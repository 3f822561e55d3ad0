using System;
using System.Data;

namespace IxvoTia.OfficeKit.Remoting.Data
{
    /// <summary>
    /// Hilfen für DataSets, DataTables und DataRows: Speicher freigeben, Daten austauschen und
    /// Werte setzen, ohne den Zeilenstatus oder einen Schreibschutz zu beachten.
    /// </summary>
    public static class DataSetHelpers
    {
        /// <summary>
        /// Gibt den Speicher eines DataSets frei: Beziehungen, Einschränkungen, Zeilen und Tabellen
        /// werden entfernt und das DataSet entsorgt. Danach ist es leer.
        /// </summary>
        public static void CleanDS(DataSet ds)
        {
            if (ds == null)
                return;

            bool enforce = ds.EnforceConstraints;
            try
            {
                ds.EnforceConstraints = false;
                ds.Relations.Clear();
                foreach (DataTable table in ds.Tables)
                    table.Constraints.Clear();
                foreach (DataTable table in ds.Tables)
                    CleanDT(table);
                ds.Tables.Clear();
            }
            catch (Exception)
            {
                // a data set that is still bound cannot give up its tables; its rows are gone anyway
                ds.EnforceConstraints = enforce;
            }
            ds.Dispose();
        }

        /// <summary>
        /// Löst eine Tabelle mit ihren Zeilen aus ihrem DataSet, damit sie in ein anderes gelegt werden
        /// kann: Beziehungen und Fremdschlüssel zu anderen Tabellen und Ausdrucksspalten (die über
        /// Beziehungen rechnen können) werden entfernt.
        /// </summary>
        public static void ExtractFromDataSet(DataTable dt)
        {
            DataSet ds = dt?.DataSet;
            if (ds == null)
                return;
            for (int i = ds.Relations.Count - 1; i >= 0; i--)
            {
                DataRelation relation = ds.Relations[i];
                if (relation.ParentTable == dt || relation.ChildTable == dt)
                    ds.Relations.RemoveAt(i);
            }
            foreach (DataTable table in ds.Tables)
                for (int i = table.Constraints.Count - 1; i >= 0; i--)
                    if (table.Constraints[i] is ForeignKeyConstraint fk && (fk.Table == dt || fk.RelatedTable == dt))
                        table.Constraints.RemoveAt(i);
            for (int i = dt.Columns.Count - 1; i >= 0; i--)
                if (!string.IsNullOrEmpty(dt.Columns[i].Expression))
                    dt.Columns.RemoveAt(i);
            ds.Tables.Remove(dt);
        }

        /// <summary>
        /// Der Wert einer Spalte der Zeile; default, wenn Zeile oder Spalte fehlen oder der Wert DBNull ist.
        /// </summary>
        public static T GetValue<T>(this DataRow row, DataColumn column)
        {
            if (row == null || column == null || row.IsNull(column))
                return default(T);
            object value = row[column];
            return value is T typed ? typed : (T)Convert.ChangeType(value, typeof(T));
        }

        /// <summary>
        /// Gibt den Speicher einer DataTable frei: Zeilen und Ausdrucksspalten werden entfernt und
        /// die Tabelle entsorgt.
        /// </summary>
        public static void CleanDT(DataTable dt)
        {
            if (dt == null)
                return;

            dt.BeginLoadData();
            try
            {
                dt.Clear();
            }
            finally
            {
                dt.EndLoadData();
            }
            dt.Dispose();
        }

        /// <summary>
        /// Löst eine DataView von ihrer Tabelle (Filter und Sortierung gehen mit) und entsorgt sie;
        /// die Tabelle selbst bleibt.
        /// </summary>
        public static void CleanDV(DataView dv)
        {
            if (dv == null)
                return;

            dv.RowFilter = null;
            dv.Sort = null;
            dv.Table = null;
            dv.Dispose();
        }

        /// <summary>
        /// Setzt den Wert der Spalte auch dann, wenn sie schreibgeschützt ist.
        /// </summary>
        public static void ForceSetColumnOnRow(DataRow Row, int ColumnIndex, object Value)
        {
            DataColumn column = Row.Table.Columns[ColumnIndex];
            bool readOnly = column.ReadOnly;
            column.ReadOnly = false;
            try
            {
                Row[ColumnIndex] = Value ?? DBNull.Value;
            }
            finally
            {
                column.ReadOnly = readOnly;
            }
        }

        public static void ForceSetColumnOnRow(DataRow Row, DataColumn Column, object Value)
        {
            ForceSetColumnOnRow(Row, Column.Ordinal, Value);
        }

        /// <summary>
        /// Ersetzt die Daten von Target durch die von Source, Tabelle für Tabelle (nach Namen).
        /// Target bleibt dasselbe Objekt, damit Bindungen an es bestehen bleiben; Tabellen, die es
        /// noch nicht hat, werden übernommen.
        /// </summary>
        public static void ReplaceDataInDataSet(DataSet Target, DataSet Source)
        {
            if (Target == null || Source == null || ReferenceEquals(Target, Source))
                return;

            bool enforce = Target.EnforceConstraints;
            Target.EnforceConstraints = false;
            try
            {
                // Ein Ausdruck (SUM, MIN ...) hat über eine leere Abfrage den Typ Object, über Zeilen den seiner Werte; Merge lehnt
                // abweichende Typen ab ("DataType property mismatch"): eine leere Tabelle aus Source bleibt dann weg, sonst nimmt die
                // Spalte, solange sie noch keine Daten hatte, den Typ aus Source an.
                var skip = new System.Collections.Generic.List<DataTable>();
                foreach (DataTable table in Target.Tables)
                {
                    table.Clear();
                    DataTable source = Source.Tables[table.TableName];
                    if (source != null)
                        foreach (DataColumn column in table.Columns)
                        {
                            DataColumn sourceColumn = source.Columns[column.ColumnName];
                            if (sourceColumn == null || sourceColumn.DataType == column.DataType)
                                continue;
                            if (source.Rows.Count == 0) { skip.Add(source); break; }
                            column.DataType = sourceColumn.DataType;
                        }
                }
                if (skip.Count == 0)
                    Target.Merge(Source, false, MissingSchemaAction.Add);
                else
                    foreach (DataTable source in Source.Tables)
                        if (!skip.Contains(source))
                            Target.Merge(source, false, MissingSchemaAction.Add);
            }
            finally
            {
                Target.EnforceConstraints = enforce;
            }
        }

        /// <summary>
        /// Der Wert der Spalte als T? (z.B. tinyint als int); DBNull und null ergeben null.
        /// </summary>
        public static T? GetNullableValue<T>(this DataRow dataRow, DataColumn Column) where T : struct
        {
            return dataRow.IsNull(Column) ? (T?)null : dataRow.GetValue<T>(Column);
        }

        /// <summary>
        /// Der Wert der Spalte als T; DBNull und null ergeben DefaultValue.
        /// </summary>
        public static T GetValueOrDefault<T>(this DataRow dataRow, DataColumn Column, T DefaultValue = default(T))
        {
            return dataRow.IsNull(Column) ? DefaultValue : dataRow.GetValue<T>(Column);
        }

        /// <summary>
        /// Eine Tabelle mit dem Aufbau von Table und Kopien der Zeilen Rows.
        /// </summary>
        public static DataTable CloneAndCopy(DataTable Table, DataRow[] Rows)
        {
            DataTable Result = Table.Clone();
            foreach (DataRow Row in Rows)
                Result.ImportRow(Row);
            return Result;
        }

        /// <summary>
        /// Je Spalte der Zeile ihr Wert in den beiden Ständen Version1 und Version2.
        /// </summary>
        public static ColumnCompareInfo[] CompareRowVersions(DataRow Row, DataRowVersion Version1, DataRowVersion Version2)
        {
            ColumnCompareInfo[] Result = new ColumnCompareInfo[Row.Table.Columns.Count];
            for (int i = 0; i < Result.Length; i++)
            {
                DataColumn Col = Row.Table.Columns[i];
                Result[i] = new ColumnCompareInfo(Col, Row.HasVersion(Version1) ? Row[Col, Version1] : null, Row.HasVersion(Version2) ? Row[Col, Version2] : null);
            }
            return Result;
        }

        /// <summary>
        /// Die Spalten, deren Werte sich unterscheiden.
        /// </summary>
        public static ColumnCompareInfo[] FindDifferences(ColumnCompareInfo[] Columns)
        {
            return Array.FindAll(Columns, c => !c.HasEqualValues);
        }

        /// <summary>
        /// Für einen using-Block: Änderungen an der Zeile lassen ihren Zeilenstatus
        /// (unverändert, neu, geändert) unberührt.
        /// </summary>
        public sealed class KeepRowState : IDisposable
        {
            private DataRow Row;
            private readonly DataRowState State;

            public KeepRowState(DataRow Row)
            {
                this.Row = Row;
                this.State = Row.RowState;
            }

            public void Dispose()
            {
                DataRow row = Row;
                Row = null;
                IxvoTia.OfficeKit.Helpers.OfficeKitHelpers.EnsureRowState(row, State);
            }
        }
    }
}
