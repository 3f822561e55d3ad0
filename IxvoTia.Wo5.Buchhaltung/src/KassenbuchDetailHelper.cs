/*
 * Keeps change-history helper columns on a cash-book detail table. Each row is grouped under its
 * chain key: the value of KassenBuchDetailID_Initial when it is an int, otherwise the row's own
 * primary key. Within each group, the row with the highest primary key is marked current, and the
 * edit count can be stored on every row. The Create*Framework methods add or reuse the helper
 * columns and must run before CalculateHistoryColumns or InitNewRow. Filter strings and per-chain
 * views are then built on those columns to show current rows or one row's full history.
 */
using System;
using System.Data;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Remoting.Data;
using IxvoTia.Wo5.GUITools;
// Die DATEV-Exporte der Datenpflege (009) nutzen die internen Klassen dieser Assembly.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("IxvoTia.Wo5.Datenpflege, PublicKey=0024000004800000940000000602000000240000525341310004000001000100c314116d7b8e71dc3e798567b346e898df01bcfeff11a5d3e86aaf0625dce609e8cbd40efd642f8e52a7592fa4c4fbefdf8acaf5558994e7421e440fe8bd7e67510de5ead7de4367f6aed79cbb07240114c7bba6aefaa8c1e67eac3bab4b0d2c565037de3ae9a6f742a6bca2178602391b7908d3ef123a50d57640287fc51296")]

namespace IxvoTia.Wo5.Buchhaltung
{
    internal static class KassenbuchDetailHelper
    {
        internal const string relDetailHistory = "DetailHistorie";

        internal const string colKassenBuchDetailID = "KassenBuchDetailID";
        internal const string colBenutzerID = "BenutzerID";
        /// <summary>
        /// Source column that links an edited row to the first row of its chain. It is read by
        /// CalculateHistoryColumns.
        /// </summary>
        internal const string colKassenBuchDetailID_init = "KassenBuchDetailID_Initial";
        /// <summary>
        /// Computed chain key. All versions of one entry share the same value here.
        /// </summary>
        internal const string colKassenBuchDetailID_calcInit = "KassenBuchDetailID_calcInit";

        internal const string colKassenBuchDetailID_currTemp1 = "KassenBuchDetailID_currTemp1";
        internal const string colKassenBuchDetailID_current = "KassenBuchDetailID_current";
        internal const string colIsCurrent = "IsCurrent";

        internal const string colNumEdits1 = "_edits1";
        internal const string colNumEdits2 = "_edits2";
        /// <summary>
        /// Column name for the edit count, added by CreateEditCountingFramework when it is missing.
        /// </summary>
        internal const string colNumEditsAll = "Änderungen";

        /// <summary>
        /// Always sets the relation to null, so every caller of the frameworks receives a null
        /// relation.
        /// </summary>
        internal static void GetHistoryRelation(DataTable TKassenBuchDetail, out DataRelation Relation_DetailHistorie)
        {
            Relation_DetailHistorie = null;
        }

        /// <summary>
        /// Requires the column KassenBuchDetailID_Initial and an int primary key, because its
        /// values are cast to int. The edit-count column is optional, and each row's count is
        /// written only when it is passed.
        /// </summary>
        internal static void CalculateHistoryColumns(DataTable TKassenBuchDetail, DataColumn KassenBuchDetailID_calcInit, DataColumn IsCurrent, DataColumn KBD_numEditsAll = null)
        {
            bool DEFINITION_addZeile = KBD_numEditsAll != null;
            // Suspends notifications, index upkeep and constraints during the bulk writes. The
            // finally block re-enables them even when an exception is thrown.
            TKassenBuchDetail.BeginLoadData();
            try
            {
                DataColumn DetailID = TKassenBuchDetail.Columns[colKassenBuchDetailID_init];

                // Only the first key column is used.
                var primKeyAry = DbManager.EnsurePrimaryKey(TKassenBuchDetail, false);
                DataColumn PrimaryKey = primKeyAry[0];

                var KnownRows = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<DataRow>>();
                // Stores each row with its state before any writes, so the states can be restored
                // after the helper columns are filled.
                var AllRows = new System.Collections.Generic.Stack<System.Collections.Generic.KeyValuePair<DataRow, DataRowState>>();
                // CurrentRows leaves out deleted rows, so they receive no history values.
                foreach (DataRow row in TKassenBuchDetail.Select(null, null, DataViewRowState.CurrentRows))
                {
                    AllRows.Push(new System.Collections.Generic.KeyValuePair<DataRow, DataRowState>(row, row.RowState));

                    object sufID = row[DetailID];

                    // Example: a row with key 17 and initial ID 5 joins group 5. The row with key
                    // 5 and a null initial ID also joins group 5.
                    int initialrow = sufID is int ? (int)sufID : (int)row[PrimaryKey];

                    if (!KnownRows.TryGetValue(initialrow, out System.Collections.Generic.List<DataRow> list))
                    {
                        list = new System.Collections.Generic.List<DataRow>();
                        KnownRows.Add(initialrow, list);
                    }
                    list.Add(row);

                    //set initial row of change history
                    if (sufID is int)
                        row[KassenBuchDetailID_calcInit] = sufID;
                    else
                    {
                        sufID = row[PrimaryKey];
                        row[KassenBuchDetailID_calcInit] = sufID;
                    }

                    // Every row is reset first, so only the chosen row of each group ends up true.
                    row[IsCurrent] = false;
                }

                foreach (System.Collections.Generic.KeyValuePair<int, System.Collections.Generic.List<DataRow>> kvp in KnownRows)
                {
                    // Rows minus one. For example, an original plus two edits gives 3 rows and a
                    // count of 2 on each of them.
                    int CntItems = kvp.Value.Count - 1;

                    // The search starts at the group key, and >= lets the row whose key equals it
                    // win. currRow stays null only if every key in the group is below the group
                    // key.
                    int MaxID = kvp.Key;
                    DataRow currRow = null;
                    for (int i = 0; i < kvp.Value.Count; i++)
                    {
                        DataRow row = kvp.Value[i];
                        int rowID = (int)row[PrimaryKey];
                        if (rowID >= MaxID)
                        {
                            MaxID = rowID;
                            currRow = row;
                        }

                        if (DEFINITION_addZeile)
                            row[KBD_numEditsAll] = CntItems;
                    }

                    if (currRow != null)
                        currRow[IsCurrent] = true;
                }
                // Writing the helper columns turns an Unchanged row into Modified. AcceptChanges
                // returns it to Unchanged, so the computed values do not count as pending edits.
                // Added and Modified rows keep their state.
                while (AllRows.Count > 0)
                {
                    System.Collections.Generic.KeyValuePair<DataRow, DataRowState> kvp = AllRows.Pop();

                    DataRowState stillState = kvp.Key.RowState;
                    if (stillState != kvp.Value)
                    {
                        switch (stillState)
                        {
                            case DataRowState.Modified:
                                // Only the change from Unchanged to Modified is undone. Any other
                                // change of state throws.
                                if (kvp.Value == DataRowState.Unchanged)
                                    kvp.Key.AcceptChanges();
                                else
                                    throw new InvalidOperationException(
                                        "In der aktuellen Funktion darf eine Änderung von " + kvp.Value.ToString() +
                                        " zum folgenden RowState nicht vorkommen: " + stillState.ToString());
                                break;
                            default:
                                throw new InvalidOperationException(
                                    "In der aktuellen Funktion darf eine Änderung zum folgenden RowState nicht vorkommen: " +
                                    stillState.ToString());
                        }
                    }
                }
            }
            finally
            {
                TKassenBuchDetail.EndLoadData();
            }
        }

        /// <summary>
        /// Gives a newly created row its own chain: its primary key is the chain key, it is
        /// current, and it has zero edits. The primary key must already be set when this is called.
        /// </summary>
        internal static void InitNewRow(DataRow DetailRow, DataColumn KassenBuchDetailID_calcInit, DataColumn IsCurrent, DataColumn KBD_numEditsAll = null)
        {
            bool DEFINITION_addZeile = KBD_numEditsAll != null;
            DataColumn PrimaryKey = DbManager.EnsurePrimaryKey(DetailRow.Table, false)[0];
            DetailRow[KassenBuchDetailID_calcInit] = DetailRow[PrimaryKey];
            DetailRow[IsCurrent] = true;
            if (DEFINITION_addZeile)
                DetailRow[KBD_numEditsAll] = 0;
        }

        /// <summary>
        /// Reuses columns that already exist by name, so repeated calls return the same columns
        /// instead of adding duplicates.
        /// </summary>
        internal static void CreateHistoryFilterFramework(DataTable TKassenBuchDetail, out DataRelation Relation_DetailHistorie, out DataColumn KassenBuchDetailID_calcInit, out DataColumn IsCurrent)
        {
            GetHistoryRelation(TKassenBuchDetail, out Relation_DetailHistorie);

            if (TKassenBuchDetail.Columns.Contains(colKassenBuchDetailID_calcInit))
                KassenBuchDetailID_calcInit = TKassenBuchDetail.Columns[colKassenBuchDetailID_calcInit];
            else
                KassenBuchDetailID_calcInit = TKassenBuchDetail.Columns.Add(
                    colKassenBuchDetailID_calcInit,
                    typeof(int));

            if (TKassenBuchDetail.Columns.Contains(colIsCurrent))
                IsCurrent = TKassenBuchDetail.Columns[colIsCurrent];
            else
                IsCurrent = TKassenBuchDetail.Columns.Add(
                    colIsCurrent,
                    typeof(bool));

        }
        internal static void CreateEditCountingFramework(DataTable TKassenBuchDetail, out DataRelation Relation_DetailHistorie,out DataColumn KBD_numEditsAll)
        {
            GetHistoryRelation(TKassenBuchDetail, out Relation_DetailHistorie);
            if (TKassenBuchDetail.Columns.Contains(colNumEditsAll))
                KBD_numEditsAll = TKassenBuchDetail.Columns[colNumEditsAll];
            else
                KBD_numEditsAll = TKassenBuchDetail.Columns.Add(colNumEditsAll, typeof(int));
        }

        /// <summary>
        /// Uses the default names IsCurrent and Geloescht.
        /// </summary>
        internal static string GetHistoryRowFilter(bool includeDeleted)
        {
            return GetHistoryRowFilter(includeDeleted, colIsCurrent, "Geloescht");
        }

        internal static string GetHistoryRowFilter(bool includeDeleted, string IsCurrentColumnName, string GeloeschtColumnName)
        {
            // Example: true gives "[IsCurrent]", and false gives "[IsCurrent] AND
            // ([Geloescht]<>True)".
            if (includeDeleted)
                return $"[{IsCurrentColumnName}]";
            return $"[{IsCurrentColumnName}] AND ([{GeloeschtColumnName}]<>True)";
        }

        /// <summary>
        /// Returns null while the chain key is not an int, for example before
        /// CalculateHistoryColumns or InitNewRow has filled it.
        /// </summary>
        internal static DataView GetHistorieDataView(DataRow row)
        {
            object i = row[colKassenBuchDetailID_calcInit];
            if (!(i is int evtID))
                return null;


            // Lists the rows with the same chain key, sorted by ZeitStempel. Because of the
            // row-state filter, added and deleted rows are left out, and modified rows appear with
            // their original values.
            return new DataView(
                row.Table,
                $"[{colKassenBuchDetailID_calcInit}]={evtID}",
                "ZeitStempel",
                DataViewRowState.Unchanged | DataViewRowState.ModifiedOriginal);
        }

        /// <summary>
        /// Does nothing unless a DataView is attached. Both bindings are cleared before the view is
        /// handed to CleanDV.
        /// </summary>
        internal static void CleanUpDataSource(OKGrid DGV)
        {
            var dv = DataTableInBindingSourceTools.GetAttachedDataView(DGV.DataSource);
            if (dv != null)
            {
                DGV.DataSource.DataSource = null;
                DGV.DataSource = null;
                DataSetHelpers.CleanDV(dv);
            }
        }

        /// <summary>
        /// The constructor is private, so instances come only from RemoveDetailHistory4Save. Being
        /// IDisposable lets callers wrap a save in a using block.
        /// </summary>
        internal sealed class RemoveSession : IDisposable
        {
            private RemoveSession()
            {

            }

            bool Disposed = false;

            public void Dispose()
            {

            }

            internal static RemoveSession RemoveDetailHistory4Save(
                OKBindingSource[] bs,
                DataTable dt,
                DataRelation Rel_DetailHistorie,
                DataColumn KBDID_calcInit,
                DataColumn KBD_iscurr,
                DataColumn KBD_numEditsAll,
                DataColumn KBD_temp = null,
                DataColumn KBD_curr = null,
                DataColumn KBD_numEditsTemp1 = null,
                DataColumn KBD_numEditsTemp2 = null)
            {
                return new RemoveSession();
            }
        }
    }


}
