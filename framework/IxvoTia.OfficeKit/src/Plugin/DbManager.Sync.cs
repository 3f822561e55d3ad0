using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using IxvoTia.OfficeKit.Helpers;
using SimmoTech.Utils.Data;

namespace IxvoTia.OfficeKit.Plugin
{
    // Teil von DbManager (029): Abgleich importierter Daten mit vorhandenen Datensätzen.
    partial class DbManager
    {
        /// <summary>
        /// Spalten-Einstellungen für den Abgleich (ExtendedProperties einer DataColumn): unter dem
        /// Schlüssel <see cref="SetColumnOptions"/> sagt <see cref="NoUpdate"/>, daß der Abgleich
        /// den vorhandenen Wert der Spalte behält.
        /// </summary>
        public static class SyncAndMergeColumnOptions
        {
            public const string SetColumnOptions = "SyncAndMergeColumnOptions";
            public const string NoUpdate = "NoUpdate";
        }

        private static readonly Regex PrimaryKeyChangeMarker = new Regex("<PrimaryKeyChange old=\"(?<old>[^\"]*)\" new=\"(?<new>[^\"]*)\" />");

        /// <summary>
        /// Gleicht neu eingelesene Zeilen (Target, mit vorläufigen Schlüsseln) mit den schon
        /// vorhandenen Datensätzen ab (Existing, aus der Datenbank). In Existing trägt jede Zeile, die
        /// einer eingelesenen entspricht, im RowError die Marke
        /// &lt;PrimaryKeyChange old="vorläufiger Schlüssel" new="Schlüssel in der Datenbank" /&gt;.
        /// Solche Zeilen werden in Target zu Änderungen des vorhandenen Datensatzes: Schlüssel aus
        /// der Datenbank (auch in den Detailzeilen), Originalwerte aus der Datenbank, neue Werte
        /// aus dem Import, außer in Spalten mit <see cref="SyncAndMergeColumnOptions.NoUpdate"/>.
        /// Vorhandene Detailzeilen ohne eingelesene Entsprechung werden zum Löschen vorgemerkt.
        /// Eingelesene Zeilen ohne Entsprechung bleiben neu.
        /// </summary>
        public static void SyncDataSet(FastSerializableDataSet Existing, FastSerializableDataSet Target, JobBreak Break, OperationThread.IOperationFeedback Feedback)
        {
            if (Existing == null || Target == null)
                return;

            bool constraints = Target.EnforceConstraints;
            Target.EnforceConstraints = false;
            try
            {
                int tableIndex = 0;
                foreach (DataTable table in Target.Tables)
                {
                    if (Break != null && Break())
                        return;
                    if (Feedback != null)
                        Feedback.PromilleSubProcess = 1000 * tableIndex++ / Math.Max(1, Target.Tables.Count);

                    DataTable existingTable = Existing.Tables[table.TableName];
                    if (existingTable == null)
                        continue;

                    DataColumn[] key = EnsurePrimaryKey(table, false);
                    DataColumn[] existingKey = EnsurePrimaryKey(existingTable, false);
                    if (key.Length != 1 || existingKey.Length != 1)
                        continue;

                    foreach (DataRow existingRow in existingTable.Rows.Cast<DataRow>().ToArray())
                    {
                        if (existingRow.RowState == DataRowState.Deleted)
                            continue;

                        Match marker = PrimaryKeyChangeMarker.Match(existingRow.RowError ?? string.Empty);
                        DataRow imported = null;
                        if (marker.Success)
                        {
                            object temporaryKey = Convert.ChangeType(marker.Groups["old"].Value, key[0].DataType);
                            imported = table.Rows.Find(temporaryKey);
                        }

                        if (imported == null)
                        {
                            // Nur Detailzeilen: die erste Tabelle ist die Haupttabelle, deren
                            // vorhandene Zeilen alle eine eingelesene Entsprechung haben.
                            if (table != Target.Tables[0] && table.Rows.Find(existingRow[existingKey[0]]) == null)
                            {
                                table.ImportRow(existingRow);
                                DataRow toDelete = table.Rows.Find(existingRow[existingKey[0]]);
                                toDelete.RowError = string.Empty;
                                toDelete.AcceptChanges();
                                toDelete.Delete();
                            }
                            continue;
                        }

                        MergeIntoExisting(imported, existingRow, key[0], existingKey[0]);
                    }
                }
            }
            finally
            {
                try
                {
                    Target.EnforceConstraints = constraints;
                }
                catch (ConstraintException ex)
                {
                    System.Diagnostics.Trace.TraceWarning("SyncDataSet: Einschränkungen nach dem Abgleich verletzt: {0}", ex.Message);
                }
            }
        }

        /// <summary>
        /// Macht aus der eingelesenen Zeile eine Änderung des vorhandenen Datensatzes.
        /// </summary>
        private static void MergeIntoExisting(DataRow Imported, DataRow ExistingRow, DataColumn Key, DataColumn ExistingKey)
        {
            DataTable table = Imported.Table;
            object temporaryKey = Imported[Key];
            object databaseKey = ExistingRow[ExistingKey];

            // Schlüssel tauschen; Detailzeilen folgen (über die Beziehungen).
            object[] importedValues = Imported.ItemArray;
            Imported[Key] = databaseKey;
            foreach (DataRelation relation in table.ChildRelations)
            {
                if (relation.ParentColumns.Length != 1 || relation.ParentColumns[0] != Key)
                    continue;
                DataColumn childColumn = relation.ChildColumns[0];
                foreach (DataRow child in relation.ChildTable.Rows)
                    if (child.RowState != DataRowState.Deleted && object.Equals(child[childColumn], temporaryKey))
                        child[childColumn] = databaseKey;
            }

            // Originalwerte aus der Datenbank, dann die eingelesenen Werte darüber. Die Vermerke des Imports an der Zeile
            // (z.B. die nach dem Abgleich zu verrechnenden Bestände des Bestands-Imports) bleiben.
            string rowError = Imported.RowError;
            foreach (DataColumn column in table.Columns)
            {
                if (ExistingRow.Table.Columns.Contains(column.ColumnName) && !column.ReadOnly && column.Expression.Length == 0)
                    Imported[column] = ExistingRow[column.ColumnName];
            }
            Imported.AcceptChanges();
            Imported.RowError = rowError;

            foreach (DataColumn column in table.Columns)
            {
                if (column == Key || column.ReadOnly || column.Expression.Length > 0)
                    continue;
                if (SyncAndMergeColumnOptions.NoUpdate.Equals(column.ExtendedProperties[SyncAndMergeColumnOptions.SetColumnOptions]))
                    continue;
                object value = importedValues[column.Ordinal];
                if (!object.Equals(Imported[column], value))
                    Imported[column] = value;
            }
        }
    }
}
