/*
 * Computes an edit history for cash-book detail rows. Each edit is stored as its own row that
 * points back to the first version through KassenBuchDetailID_Initial.
 * CreateHistoryFilterFramework and CreateEditCountingFramework find or add the helper columns,
 * then CalculateHistoryColumns fills them for loaded rows and InitNewRow for a newly added row, so
 * the column setup has to come first. GetHistoryRowFilter limits a view to the current version of
 * each entry, while GetHistorieDataView lists the stored versions that share one entry's computed
 * initial key. CleanUpDataSource unbinds a grid from such a view before cleaning it.
 */
using System.Collections.Generic;
using System.Data;
using System.Runtime.InteropServices.ComTypes;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Remoting.Data;
using IxvoTia.Wo5.GUITools;

namespace IxvoTia.Wo5.Buchhaltung
{
    internal static class KassenbuchDetailHelper
    {
        internal const string relDetailHistory = "DetailHistorie";

        internal const string colKassenBuchDetailID = "KassenBuchDetailID";
        internal const string colBenutzerID = "BenutzerID";
        internal const string colKassenBuchDetailID_init = "KassenBuchDetailID_Initial";
        /// <summary>
        /// Computed key shared by every version of one entry: the initial key, or a first version's
        /// own key.
        /// </summary>
        internal const string colKassenBuchDetailID_calcInit = "KassenBuchDetailID_calcInit";
        internal const string colKassenBuchDetailID_currTemp1 = "KassenBuchDetailID_currTemp1";
        internal const string colKassenBuchDetailID_current = "KassenBuchDetailID_current";
        internal const string colIsCurrent = "IsCurrent";

        internal const string colNumEdits1 = "_edits1";
        internal const string colNumEdits2 = "_edits2";
        internal const string colNumEditsAll = "Änderungen";

        internal static void GetHistoryRelation(DataTable TKassenBuchDetail, out DataRelation Relation_DetailHistorie)
        {
            Relation_DetailHistorie = null;
        }

        /// <summary>
        /// Groups every non-deleted row by its computed initial key and marks the row with the
        /// highest primary key in each group as current. It can also write the group's edit count
        /// to each row, and then it restores the row states these writes changed. Example: rows 10,
        /// 14 and 17, where 14 and 17 carry initial key 10, form group 10; all three get calcInit
        /// 10 and edit count 2, and only row 17 gets IsCurrent true.
        /// </summary>
        internal static void CalculateHistoryColumns(DataTable TKassenBuchDetail, DataColumn KassenBuchDetailID_calcInit, DataColumn IsCurrent, DataColumn KBD_numEditsAll = null)
        {
            // Suspends notifications, index upkeep and constraint checks while many cells are
            // written; the finally block turns them back on even when an exception leaves the
            // method.
            TKassenBuchDetail.BeginLoadData();
            try
            {
                DataColumn DC_KassenBuchDetailID_Initial = TKassenBuchDetail.Columns[colKassenBuchDetailID_init];
                // The first primary-key column supplies the int values that decide which version
                // is newest.
                DataColumn key = DbManager.EnsurePrimaryKey(TKassenBuchDetail)[0];
                Dictionary<int, List<DataRow>> _cache = new Dictionary<int, List<DataRow>>();

                Stack<KeyValuePair<DataRow, DataRowState>> restoreChangeStates = new Stack<KeyValuePair<DataRow, DataRowState>>();
                // CurrentRows skips deleted rows, so a deleted version neither counts as an edit
                // nor can become current.
                foreach (DataRow row in TKassenBuchDetail.Select(null, null, DataViewRowState.CurrentRows))
                {
                    // The state is recorded before any write, because writing the computed columns
                    // moves an Unchanged row to Modified.
                    restoreChangeStates.Push(new KeyValuePair<DataRow, DataRowState>(row, row.RowState));
                    object value = row[DC_KassenBuchDetailID_Initial];
                    // A row whose initial-key cell holds no int is treated as a first version and
                    // starts its group under its own key.
                    int keyvalue = value is int ? (int)value : (int)row[key];

                    if (!_cache.TryGetValue(keyvalue, out List<DataRow> histChildren))
                    {
                        histChildren = new List<DataRow>();
                        _cache.Add(keyvalue, histChildren);
                    }
                    histChildren.Add(row);

                    if (value is int)
                    {
                        row[KassenBuchDetailID_calcInit] = value;
                    }
                    else
                    {
                        value = row[key];
                        row[KassenBuchDetailID_calcInit] = value;
                    }
                    row[IsCurrent] = false;

                }
                bool numEditsTemp = KBD_numEditsAll != null;

                foreach (KeyValuePair<int, List<DataRow>> details in _cache)
                {
                    // The first version is not an edit, so a lone row gets 0.
                    int numbEdits = details.Value.Count - 1;

                    // Starting at the group key means a version whose primary key is below the
                    // initial key is never chosen; among the rest the largest key wins whatever
                    // the list order.
                    int last_key = details.Key;
                    DataRow currRow = null;
                    for (int l = 0; l < details.Value.Count; l++)
                    {
                        DataRow chRow = details.Value[l];
                        int curr_key = (int)chRow[key];
                        if (curr_key >= last_key)
                        {
                            last_key = curr_key;
                            currRow = chRow;
                        }

                        if (numEditsTemp)
                            chRow[KBD_numEditsAll] = numbEdits;
                    }
                    if (currRow != null)
                        currRow[IsCurrent] = true;
                }

                // Rows that were Unchanged and only became Modified here get AcceptChanges, so the
                // computed values do not show as pending edits; Added and Modified rows keep their
                // state because it did not change.
                while (restoreChangeStates.Count > 0)
                {
                    KeyValuePair<DataRow, DataRowState> KVP = restoreChangeStates.Pop();

                    DataRowState end = KVP.Key.RowState;
                    DataRowState change = KVP.Value;

                    if (change != end)
                    {

                        // Any other transition is not expected from these column writes and ends
                        // the method with an exception.
                        switch (end)
                        {
                            case DataRowState.Modified:
                                if (change == DataRowState.Unchanged)
                                    KVP.Key.AcceptChanges();
                                else
                                    throw new System.InvalidOperationException($"In der aktuellen Funktion darf eine Änderung von {change.ToString()} zum folgenden RowState nicht vorkommen: {end.ToString()}");
                                break;
                            default:
                                throw new System.InvalidOperationException($"In der aktuellen Funktion darf eine Änderung zum folgenden RowState nicht vorkommen: {end.ToString()}");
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
        /// Sets up a row added after CalculateHistoryColumns as the first and current version of a
        /// new entry: its own key becomes the computed initial key and its edit count is 0. Its
        /// primary key must already be filled, since it is copied at once.
        /// </summary>
        internal static void InitNewRow(DataRow DetailRow, DataColumn KassenBuchDetailID_calcInit, DataColumn IsCurrent, DataColumn KBD_numEditsAll = null)
        {
            DataColumn key = DbManager.EnsurePrimaryKey(DetailRow.Table)[0];
            DetailRow[KassenBuchDetailID_calcInit] = DetailRow[key];
            DetailRow[IsCurrent] = true;
            if (KBD_numEditsAll != null)
                DetailRow[KBD_numEditsAll] = 0;
        }
        /// <summary>
        /// Columns with the expected names are reused, so repeated calls on the same table do not
        /// try to add duplicates, which Columns.Add would reject.
        /// </summary>
        internal static void CreateHistoryFilterFramework(DataTable TKassenBuchDetail, out DataRelation Relation_DetailHistorie, out DataColumn KassenBuchDetailID_calcInit, out DataColumn IsCurrent)
        {
            GetHistoryRelation(TKassenBuchDetail, out Relation_DetailHistorie);
            if (TKassenBuchDetail.Columns.Contains(colKassenBuchDetailID_calcInit))
                KassenBuchDetailID_calcInit = TKassenBuchDetail.Columns[colKassenBuchDetailID_calcInit];
            else
                KassenBuchDetailID_calcInit = TKassenBuchDetail.Columns.Add(colKassenBuchDetailID_calcInit, typeof(int));

            if (TKassenBuchDetail.Columns.Contains(colIsCurrent))
                IsCurrent = TKassenBuchDetail.Columns[colIsCurrent];
            else
                IsCurrent = TKassenBuchDetail.Columns.Add(colIsCurrent, typeof(bool));
            
        }
        /// <summary>
        /// The edit-count column found or added here is what CalculateHistoryColumns and InitNewRow
        /// fill when it is passed to them.
        /// </summary>
        internal static void CreateEditCountingFramework(DataTable TKassenBuchDetail, out DataRelation Relation_DetailHistorie, out DataColumn KBD_numEditsAll)
        {
            GetHistoryRelation(TKassenBuchDetail, out Relation_DetailHistorie);

            if (TKassenBuchDetail.Columns.Contains(colNumEditsAll))
                KBD_numEditsAll = TKassenBuchDetail.Columns[colNumEditsAll];
            else
                KBD_numEditsAll = TKassenBuchDetail.Columns.Add(colNumEditsAll, typeof(int));            
        }

        internal static string GetHistoryRowFilter(bool includeDeleted)
        {
            return GetHistoryRowFilter(includeDeleted, colIsCurrent, "Geloescht");
        }

        /// <summary>
        /// Keeps only current versions and, unless includeDeleted is true, only rows whose deletion
        /// flag is not True; the short overload yields [IsCurrent] AND ([Geloescht]&lt;&gt;True).
        /// </summary>
        internal static string GetHistoryRowFilter(bool includeDeleted, string IsCurrentColumnName, string GeloeschtColumnName)
        {
            if (!includeDeleted)
                return string.Concat("[", IsCurrentColumnName, "] AND ([", GeloeschtColumnName, "]<>True)");
            return string.Concat("[", IsCurrentColumnName, "]");
        }

        /// <summary>
        /// Returns the versions of one entry sorted by ZeitStempel, or null while the row's
        /// computed initial key is not an int, that is, before the history columns were filled. The
        /// state filter shows unchanged rows and the original values of modified ones, so added
        /// rows and pending edits are left out.
        /// </summary>
        internal static DataView GetHistorieDataView(DataRow row)
        {
            var oKassenBuchDetailID_calcInit = row[KassenbuchDetailHelper.colKassenBuchDetailID_calcInit];
            if (oKassenBuchDetailID_calcInit is int KassenBuchDetailID_calcInit)
            {
                return new DataView(row.Table, $"[{KassenbuchDetailHelper.colKassenBuchDetailID_calcInit}]={KassenBuchDetailID_calcInit}", "ZeitStempel", DataViewRowState.Unchanged | DataViewRowState.ModifiedOriginal);
            }
            return null;
        }

        /// <summary>
        /// The grid's DataSource must be a BindingSource, or the cast throws; when no view is
        /// attached, nothing is changed.
        /// </summary>
        internal static void CleanUpDataSource(OKGrid DGV)
        {
            DataView DV = ((BindingSource)DGV.DataSource).GetAttachedDataView();
            if (DV != null)
            {
                ((BindingSource)DGV.DataSource).DataSource = null;
                DGV.DataSource = null;
                DV.CleanDV();
            }
        }

        internal sealed class RemoveSession : System.IDisposable
        {
            bool Disposed;
            RemoveSession() { }
            public void Dispose() { }
            internal static RemoveSession RemoveDetailHistory4Save(
                OKBindingSource[] bs,
                DataTable dt,
                DataRelation Rel_DetailHistorie,
                DataColumn KBDID_calcInit,
                DataColumn KBD_iscurr,
                DataColumn KBD_numEditsAll,
                DataColumn KBD_temp = null, DataColumn KBD_curr = null,
                DataColumn KBD_numEditsTemp1 = null, DataColumn KBD_numEditsTemp2 = null)
            {
                return new RemoveSession();
            }
        }
    }
}
