/*
 * Captures where a DataGridView's selection, current cell and scroll position are, and puts them
 * back after the bound data has been reloaded or re-sorted. The primary-key variant records rows
 * by their key value rather than by index, so a row can be found again after it has moved.
 * GridSelectionSettings is the template: its constructor stores the scroll offsets, and Restore
 * calls InitRestore and then the two Prepare methods on worker threads. It waits for their
 * lookups, then applies RestoreCurrentCell and RestoreSelection on the calling thread. The file
 * also declares small nested types used by the partial form: a detail-page key pair, a sort
 * helper, delegates and enums.
 */
using System.Collections.Generic;

using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Memento;
using IxvoTia.OfficeKit.GUIBase;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.Wo5.GUITools;
using static IxvoTia.Wo5.GUITools.DataTableInBindingSourceTools;
using IxvoTia.Wo5.GUITools.Helpers;
using IxvoTia.Wo5;

using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.Communication;
using SimmoTech.Utils.Data;

namespace IxvoTia.OfficeKit.GUIBase.BaseForms
{
    public partial class Wo5MasterDetailFiltered : Wo5MasterDetailWindow, IMementoOwner
    {
        /// <summary>
        /// Pairs a parent key string with an integer ID; the one-argument constructor sets the ID
        /// to -1.
        /// </summary>
        protected struct DetailPage
        {
            public string ParentKey;
            public int LastParentKeyID;
            public DetailPage(string parentKey)
            {
                ParentKey = parentKey;
                LastParentKeyID = -1;
            }
            public DetailPage(string parentKey, int lastParentKey)
            {
                ParentKey = parentKey;
                LastParentKeyID = lastParentKey;
            }
        }

        /// <summary>
        /// Orders rows by a precomputed rank: column 0 of each row must hold an int that is a key
        /// in ID2SortIndex.
        /// </summary>
        private sealed class SortingHelper : TableSortingWithHelperTable
        {
            public SortingHelper(Dictionary<int, int> ID2SortIndex)
            {
                this.ID2SortIndex = ID2SortIndex;
                // UsesSortColumns is switched off, so ordering comes from SortMethod's dictionary
                // lookup alone.
                this.UsesSortColumns = false;
            }

            public Dictionary<int, int> ID2SortIndex { get; set; }
            protected override int SortMethod(System.Data.DataRow left, System.Data.DataRow right)
            {
                // Unboxes column 0 as int and compares the mapped ranks; with map {5→0, 2→1}, row
                // ID 5 sorts before row ID 2. A missing ID makes the dictionary indexer throw
                // KeyNotFoundException, and a non-int value throws on the cast.
                return Comparer<int>.Default.Compare(ID2SortIndex[(int)left[0]], ID2SortIndex[(int)right[0]]);
            }
        }

        private delegate void RefreshDataSetInvoker(CallbackMessages<FastSerializableDataSet> sender, FastSerializableDataSet RefreshSet, string DataSetKey, bool CleanDS);

        /// <summary>
        /// Bundles a captured selection with the grid it is to be restored to, so both can be
        /// passed as one value.
        /// </summary>
        protected struct GridSelectionRestoreInfos
        {
            public GridSelectionSettings Selection;
            public DataGridView Grid;
            public GridSelectionRestoreInfos(GridSelectionSettings Selection, DataGridView Grid)
            {
                this.Selection = Selection;
                this.Grid = Grid;
            }
        }

        /// <summary>
        /// Records selection by primary key value and column Name instead of row and column index,
        /// so the same records can be selected again after the source has been reloaded or
        /// reordered.
        /// </summary>
        protected class GridSelectionSettingsPrimaryKey : GridSelectionSettings
        {
            public GridSelectionSettingsPrimaryKey(DataGridView Grid, OKBindingSource Source, DataTable Table) : this(Grid, Source, Table, false) { }

            /// <summary>
            /// Property descriptor of the first primary-key column, used for every Source.Find
            /// lookup; only that first key column identifies a row.
            /// </summary>
            private PropertyDescriptor PrimaryKeyPropertyDescriptor;
            private DataTable Table;
            private OKBindingSource Source;
            private string[] NamesOfSelectedColumns;
            private object[] PrimaryKeysOfSelectedRows;
            private CellAddresse[] AdressesOfSelectedCells;
            private CellAddresse AdresseOfCurrentCell;
            /// <summary>
            /// Row distance between the first displayed row and the current row, clamped at zero;
            /// it is used only when Source is null.
            /// </summary>
            private int FirstDisplayedCellOffset;

            public GridSelectionSettingsPrimaryKey(DataGridView Grid, OKBindingSource Source, 
                DataTable Table, bool AllowDeselectForOptimization) :
                base(Grid)
            {
                this.Table = Table;
                this.Source = Source;
                if (Source != null)
                {
                    // Table.PrimaryKey[0] throws if the table has no key; CreateInstance only
                    // builds this class when a key exists.
                    PrimaryKeyPropertyDescriptor = Source.GetItemProperties(null)[Table.PrimaryKey[0].ColumnName];
                }

                // Taken before any deselection below, because the optimized branch clears the
                // current cell.
                this.AdresseOfCurrentCell = GetCellAdresse(Grid, Grid.CurrentCell);

                // Example: first displayed row 20 and current row 5 give 15; first displayed 10
                // and current 14 give -4, clamped to 0. With no current cell, Y is -1 and is
                // treated as 0.
                this.FirstDisplayedCellOffset = Math.Max(0, Grid.FirstDisplayedScrollingRowIndex - Math.Max(0, Grid.CurrentCellAddress.Y));

                // The plain path only reads the grid and leaves its selection intact.
                if (!AllowDeselectForOptimization)
                {
                    // One key per selected row; a row index beyond Source.Count yields a null key
                    // (see GetPrimaryKey).
                    PrimaryKeysOfSelectedRows = new object[Grid.Rows.GetRowCount(DataGridViewElementStates.Selected)];

                    
                    int cnt = 0;
                    int nextIndex = Grid.Rows.GetFirstRow(DataGridViewElementStates.Selected);
                    while (cnt < PrimaryKeysOfSelectedRows.Length)
                    {
                        PrimaryKeysOfSelectedRows[cnt] = GetPrimaryKey(Grid, nextIndex);
                        ++cnt;
                        nextIndex = Grid.Rows.GetNextRow(nextIndex, DataGridViewElementStates.Selected);
                    }

                    NamesOfSelectedColumns = new string[Grid.Columns.GetColumnCount(DataGridViewElementStates.Selected)];
                    for (int i = 0; i < NamesOfSelectedColumns.Length; ++i)
                    {
                        NamesOfSelectedColumns[i] = GetColumnName(Grid, Grid.SelectedColumns[i]);
                    }

                    AdressesOfSelectedCells = new CellAddresse[Grid.GetCellCount(DataGridViewElementStates.Selected)];
                    for (int i = 0; i < AdressesOfSelectedCells.Length; ++i)
                    {
                        AdressesOfSelectedCells[i] = GetCellAdresse(Grid, Grid.SelectedCells[i]);
                    }
                }
                else
                {
                    // In cell-select mode each recorded item is deselected right away, so the grid
                    // is already cleared when capture ends.
                    if (Grid.SelectionMode == DataGridViewSelectionMode.CellSelect)
                    {
                        PrimaryKeysOfSelectedRows = new object[Grid.Rows.GetRowCount(DataGridViewElementStates.Selected)];
                        int cnt = 0;
                        for (int i = Grid.Rows.GetFirstRow(DataGridViewElementStates.Selected); i >= 0; i = Grid.Rows.GetNextRow(i, DataGridViewElementStates.Selected))
                        {
                            PrimaryKeysOfSelectedRows[cnt++] = GetPrimaryKey(Grid, i);
                            // GetNextRow searches after index i, so deselecting row i does not
                            // break the walk.
                            Grid.Rows[i].Selected = false;
                        }

                        NamesOfSelectedColumns = new string[Grid.Columns.GetColumnCount(DataGridViewElementStates.Selected)];
                        DataGridViewColumn col = Grid.Columns.GetFirstColumn(DataGridViewElementStates.Selected, DataGridViewElementStates.None);
                        int cnt2 = 0;
                        while (col != null)
                        {
                            NamesOfSelectedColumns[cnt2++] = GetColumnName(Grid, col);
                            col.Selected = false;
                            col = Grid.Columns.GetNextColumn(col, DataGridViewElementStates.Selected, DataGridViewElementStates.None);
                        }

                        AdressesOfSelectedCells = new CellAddresse[Grid.GetCellCount(DataGridViewElementStates.Selected)];
                        // SelectedCells is copied to an array first, because clearing
                        // cell.Selected inside the loop would change the live collection being
                        // read.
                        DataGridViewCell[] selcell = new DataGridViewCell[AdressesOfSelectedCells.Length];
                        Grid.SelectedCells.CopyTo(selcell, 0);
                        for (int i = 0; i < selcell.Length; ++i)
                        {
                            DataGridViewCell cell = selcell[i];
                            AdressesOfSelectedCells[i] = GetCellAdresse(Grid, cell);
                            cell.Selected = false;
                        }
                    }
                    else
                    {
                        // Row and column select modes: selected cells are not recorded here, so
                        // AdressesOfSelectedCells stays null and RestoreSelection skips them.
                        int cnt = Grid.Rows.GetRowCount(DataGridViewElementStates.Selected);
                        // When grid rows and source items are out of step, a grid index cannot be
                        // mapped to a source item, so no row keys are kept.
                        if (Grid.RowCount != Source.Count)
                        {
                            PrimaryKeysOfSelectedRows = new object[0];
                        }
                        else
                        {
                            PrimaryKeysOfSelectedRows = new object[cnt];
                            int cnt2;
                            int nextIndex;
                            // The loop stops at whichever comes first: the array is full or no
                            // further selected row exists.
                            for (cnt2 = 0, nextIndex = Grid.Rows.GetFirstRow(DataGridViewElementStates.Selected); 
                                cnt2 < PrimaryKeysOfSelectedRows.Length && nextIndex >= 0;
                                ++cnt2, nextIndex = Grid.Rows.GetNextRow(nextIndex, DataGridViewElementStates.Selected))
                            {
                                PrimaryKeysOfSelectedRows[cnt2] = GetPrimaryKey(Grid, nextIndex);
                            }
                        }

                        NamesOfSelectedColumns = new string[Grid.Columns.GetColumnCount(DataGridViewElementStates.Selected)];
                        DataGridViewColumn col = Grid.Columns.GetFirstColumn(DataGridViewElementStates.Selected, DataGridViewElementStates.None);
                        int cnt3 = 0;
                        while (col != null)
                        {
                            NamesOfSelectedColumns[cnt3++] = GetColumnName(Grid, col);
                            // Unlike the cell-select branch, columns are left selected here.
                            col = Grid.Columns.GetNextColumn(col, DataGridViewElementStates.Selected, DataGridViewElementStates.None);
                        }
                    }
                    // The current cell is cleared in both optimized branches; an OKGridBase
                    // receives SneekInCurrentCell(-1, -1) instead of a CurrentCell assignment.
                    if (Grid.CurrentCell != null)
                    {
                        OKGridBase OKGrid = Grid as OKGridBase;
                        if (OKGrid != null)
                        {
                            OKGrid.SneekInCurrentCell(-1, -1);
                        }
                        else
                        {
                            Grid.CurrentCell = null;
                        }
                    }
                }
            }
            /// <summary>
            /// Item count of Source taken in InitRestore; the Prepare and Restore methods treat 0
            /// as nothing to restore.
            /// </summary>
            public int SourceCount { get; set; }
            /// <summary>
            /// Locates a cell independently of its position: column by Name, row by primary key.
            /// Both fields are null when there was no cell.
            /// </summary>
            protected struct CellAddresse
            {
                public string NameOfColumn;
                public object PrimaryKeyOfRow;

                public CellAddresse(string NameOfColumn, object PrimaryKeyOfRow)
                {
                    this.NameOfColumn = NameOfColumn;
                    this.PrimaryKeyOfRow = PrimaryKeyOfRow;
                }
            }

            protected override void InitRestore(DataGridView Grid)
            {
                // If rows were captured and the grid is out of step with the source, the bindings
                // are reset so row indexes from Find match grid rows.
                if (PrimaryKeysOfSelectedRows.Length > 0 && Grid.RowCount != Source.Count)
                {
                    ResetBindings(Source);
                }

                SourceCount = Source.Count;

                ((System.ComponentModel.IBindingList)Source).AddIndex(PrimaryKeyPropertyDescriptor);
            }

            /// <summary>
            /// Starts one thread-pool Find per captured key and returns the Task&lt;int&gt;[]
            /// without waiting; Restore waits for all of them. An empty int[] means no rows are to
            /// be selected.
            /// </summary>
            protected override object PrepareRestoreSelection(DataGridView Grid)
            {
                if ((Source != null) && (SourceCount > 0))
                {
                    return PrimaryKeysOfSelectedRows.Select((PrimaryKey) =>
                    {
                        return Task.Run(() => Source.Find(PrimaryKeyPropertyDescriptor, PrimaryKey));
                    }).ToArray();
                }
                return new int[0];
            }

            /// <summary>
            /// Applies selections in this order: columns, then rows, then single cells. Names or
            /// keys that can no longer be found are skipped.
            /// </summary>
            protected override void RestoreSelection(DataGridView Grid, object SelectedRowIndexes)
            {
                if (NamesOfSelectedColumns != null)
                {
                    foreach (string name in NamesOfSelectedColumns)
                    {
                        DataGridViewColumn Column = GetDataGridViewColumn(Grid, name);
                        if (Column != null)
                        {
                            Column.Selected = true;
                        }
                    }
                }
                // Plain int[] indexes are used as grid row indexes directly.
                if (SelectedRowIndexes is int[])
                {
                    foreach (int SelectedRowIndex in (int[])SelectedRowIndexes)
                    {
                        Grid.Rows[SelectedRowIndex].Selected = true;
                    }

                }
                else if (SelectedRowIndexes is Task<int>[])
                {
                    Task<int>[] array = (Task<int>[])SelectedRowIndexes;
                    for (int i = 0; i < array.Length; ++i)
                    {
                        Task<int> tk = array[i];
                        if (tk == null)
                        {
                            continue;
                        }
                        // Each task is taken once: its slot is set to null, so a later call with
                        // the same array selects columns and cells again but no rows.
                        array[i] = null;
                        tk.Wait();
                        // Find returns -1 for a key that is not present; that result and any index
                        // at or beyond Source.Count are ignored.
                        if (tk.Result >= 0 
                            && tk.Result < Source.Count)
                        {
                            Grid.Rows[tk.Result].Selected = true;
                        }
                    }

                }
                if (AdressesOfSelectedCells != null)
                {
                    foreach (CellAddresse adr in AdressesOfSelectedCells)
                    {
                        DataGridViewCell Cell = GetDataGridViewCell(Grid, adr);
                        if (Cell != null)
                        {
                            Cell.Selected = true;
                        }
                    }
                }
            }

            /// <summary>
            /// Runs on a worker thread from Restore. It returns the current row's new index, or -1
            /// when there is no source, the source is empty, no current row was recorded or its key
            /// is gone.
            /// </summary>
            protected override int PrepareRestoreCurrentCell(DataGridView Grid)
            {
                Int32 ret = -1;
                if ((Source != null) && (SourceCount > 0))
                {
                    Int32 pk = -1;
                    if (AdresseOfCurrentCell.PrimaryKeyOfRow != null)
                    {
                        pk = Source.Find(PrimaryKeyPropertyDescriptor, AdresseOfCurrentCell.PrimaryKeyOfRow);                        
                    }
                    ret = pk;
                }
                return ret;
            }

            /// <summary>
            /// Moves the data position first and only then the grid's current cell. When Source is
            /// null, it only restores the scroll row.
            /// </summary>
            protected override void RestoreCurrentCell(DataGridView Grid, int RowIndex)
            {
                if (Source != null)
                {
                    // An empty source leaves nothing to position on, so the grid is left as it is.
                    if (SourceCount == 0)
                    {
                        return;
                    }
                    if (RowIndex >= 0)
                    {                        
                        // Setting Position and committing the edit may throw; the failure is
                        // ignored and the grid cell is still set.
                        try
                        {
                            Source.CurrencyManager.Position = RowIndex;
                            Source.CurrencyManager.EndCurrentEdit();
                        }
                        catch (Exception)
                        {
                        }
                        DataGridViewColumn Column = Grid.Columns[AdresseOfCurrentCell.NameOfColumn];
                        // The cell is set only if a column with the recorded Name still exists and
                        // is visible.
                        if (Column != null && Column.Visible)
                        {
                            try
                            {
                                OKGridBase OKGrid = Grid as OKGridBase;
                                if (OKGrid != null)
                                {
                                    OKGrid.SneekInCurrentCell(Column.Index, RowIndex);
                                }
                                else
                                {
                                    Grid.CurrentCell = Grid[Column.Index, RowIndex];
                                }
                            }
                            catch (Exception) { }
                        }
                    }
                }
                else
                {
                    try
                    {
                        if (Grid.RowCount > 0)
                        {
                            // Without a source, only scrolling is restored, using the clamped
                            // offset from the constructor as the row index; errors such as an
                            // out-of-range index are ignored.
                            Grid.FirstDisplayedScrollingRowIndex = FirstDisplayedCellOffset;
                        }
                    }
                    catch { }
                }
            }

            /// <summary>
            /// Reads the first key column from the DataRow behind the source item at RowIndex. It
            /// returns null past the end of the source or when the item is not a DataRowView.
            /// </summary>
            private object GetPrimaryKey(DataGridView Grid, int RowIndex)
            {
                if (Source.Count <= RowIndex)
                {
                    return null;
                }
                DataRowView AssociatedRecentRow = Source[RowIndex] as DataRowView;
                if (AssociatedRecentRow == null)
                {
                    return null;
                }
                return AssociatedRecentRow.Row[Table.PrimaryKey[0]];
            }

            /// <summary>
            /// Maps a key to its grid row; it returns null when the source is empty or Find gives
            /// an index outside 0..RowCount-1.
            /// </summary>
            private DataGridViewRow GetDataGridViewRow(DataGridView Grid, object PrimaryKey)
            {
                if ((Source != null) && (SourceCount == 0))
                {
                    return null;
                }
                int index = Source.Find(PrimaryKeyPropertyDescriptor, PrimaryKey);
                if (0 <= index && index < Grid.RowCount)
                {
                    return Grid.Rows[index];
                }
                return null;
            }

            /// <summary>
            /// Columns are identified by Name, so restoring needs the same Name after the grid is
            /// rebuilt.
            /// </summary>
            private string GetColumnName(DataGridView Grid, DataGridViewColumn Column)
            {
                return Column.Name;
            }

            /// <summary>
            /// Returns null for a null name or a name the grid no longer has, so callers can skip
            /// it quietly.
            /// </summary>
            private DataGridViewColumn GetDataGridViewColumn(DataGridView Grid, string ColumnName)
            {
                if (ColumnName == null)
                {
                    return null;
                }
                if (!Grid.Columns.Contains(ColumnName))
                {
                    return null;
                }
                return Grid.Columns[ColumnName];
            }

            /// <summary>
            /// A null cell gives an address with null column and key, which
            /// PrepareRestoreCurrentCell treats as no current row.
            /// </summary>
            private CellAddresse GetCellAdresse(DataGridView Grid, DataGridViewCell Cell)
            {
                if (Cell == null)
                {
                    return new CellAddresse(null, null as object);
                }
                return new CellAddresse(GetColumnName(Grid, Grid.Columns[Cell.ColumnIndex]),
                    GetPrimaryKey(Grid, Cell.RowIndex));
            }

            /// <summary>
            /// Returns null if either the column is gone or the row key is no longer found in the
            /// source.
            /// </summary>
            private DataGridViewCell GetDataGridViewCell(DataGridView Grid, CellAddresse CellAddresse)
            {
                DataGridViewColumn Column = GetDataGridViewColumn(Grid, CellAddresse.NameOfColumn);
                if (Column == null)
                {
                    return null;
                }
                int RowIndex = Source.Find(PrimaryKeyPropertyDescriptor, CellAddresse.PrimaryKeyOfRow);
                if (RowIndex < 0)
                {
                    return null;
                }
                return Grid[Column.Index, RowIndex];
            }
        }

        /// <summary>
        /// Base for captured grid state. Subclasses record what they need in their constructors and
        /// implement the Prepare and Restore steps that Restore calls in a fixed order.
        /// </summary>
        protected abstract class GridSelectionSettings
        {
            /// <summary>
            /// Horizontal and vertical scroll values, recorded only for OKGridBase grids; for other
            /// grids they stay null and no scroll is restored.
            /// </summary>
            private int? HOffs;
            private int? VOffs;

            protected abstract void InitRestore(DataGridView Grid);
            protected abstract void RestoreSelection(DataGridView Grid, object SelectedIndexes);
            protected abstract void RestoreCurrentCell(DataGridView Grid, int RowIndex);
            protected abstract object PrepareRestoreSelection(DataGridView Grid);
            protected abstract int PrepareRestoreCurrentCell(DataGridView Grid);

            protected GridSelectionSettings(DataGridView Grid)
            {
                OKGridBase OKGrid = Grid as OKGridBase;
                if (OKGrid != null)
                {
                    this.HOffs = OKGrid.HScrollValue;
                    this.VOffs = OKGrid.VScrollValue;
                }
            }

            /// <summary>
            /// Brackets the whole restore in BeginSelectionChange/EndSelectionChange for OKGrid
            /// grids; the End call sits in finally so it always pairs with Begin.
            /// </summary>
            public void Restore(DataGridView Grid)
            {
                OKGrid OKGrid = Grid as OKGrid;
                if (OKGrid != null)
                {
                    OKGrid.BeginSelectionChange();
                }
                try
                {
                    // Brings grid rows in line with the source before any index is computed; a
                    // mismatch would make Find results point to the wrong grid rows.
                    if (Grid.DataSource is OKBindingSource
                        && Grid.RowCount != ((OKBindingSource)Grid.DataSource).Count)
                    {
                        ResetBindings((OKBindingSource)Grid.DataSource);
                    }

                    // The current column is read before InitRestore, since resetting can move the
                    // current cell; it is used later as the fallback column.
                    int currColIdx = Grid.CurrentCellAddress.X;
                    InitRestore(Grid);

                    // Both lookups run concurrently on the thread pool; grid properties are
                    // changed only after they are joined on this thread.
                    Task<int> resetCC = Task.Run(() => { return PrepareRestoreCurrentCell(Grid); });
                    Task<object> resetSL = Task.Run(() => { return PrepareRestoreSelection(Grid); });

                    resetCC.Wait();
                    // All row lookups must finish before the current cell is moved, because moving
                    // it can commit a pending edit and change the source index.
                    resetSL.Wait();
                    Task<int>[] rowLookups = resetSL.Result as Task<int>[];
                    if (rowLookups != null)
                    {
                        Task.WaitAll(rowLookups);
                    }
                    RestoreCurrentCell(Grid, resetCC.Result);
                    // The selection is cleared after the current cell is set, so only the recorded
                    // selection remains.
                    DeselectAll(Grid);
                    resetSL.Wait();
                    try
                    {
                        RestoreSelection(Grid, resetSL.Result);
                    }
                    catch (OutOfMemoryException)
                    {
                        MessageBox.Show("Ihre letzte Zeilenauswahl konnte wegen Speichermangel nicht wieder hergestellt werden!", "Warnung", MessageBoxButtons.OK);
                    }
                    // Counts selected cells before the fallback, so the code can tell whether
                    // choosing a current cell dropped part of the selection.
                    int cc = Grid.GetCellCount(DataGridViewElementStates.Selected);
                    if (Grid.CurrentRow == null)
                    {
                        // No recorded current row was restored, so one is chosen from the
                        // selection using the column remembered earlier.
                        StandardCurrentRow(Grid, currColIdx);
                        if (cc > Grid.GetCellCount(DataGridViewElementStates.Selected))
                        {
                            // Selection is applied again only if setting the current cell reduced
                            // the number of selected cells.
                            RestoreSelection(Grid, resetSL.Result);
                        }
                    }

                    OKGridBase OKG = Grid as OKGridBase;
                    if (OKG != null)
                    {
                        // Scroll values are applied last so earlier current-cell moves do not
                        // override them; negative values are skipped.
                        if (HOffs.HasValue && HOffs.Value >= 0)
                        {
                            OKG.HScrollValue = HOffs.Value;
                        }
                        if (VOffs.HasValue && VOffs.Value >= 0)
                        {
                            OKG.VScrollValue = VOffs.Value;
                        }
                    }
                }
                catch (IndexOutOfRangeException) // wenn ein neuer Datatable mit vielen Rows hinterher nicht komplett geladen ist
                {
                }
                finally
                {
                    if (OKGrid != null)
                    {
                        OKGrid.EndSelectionChange();
                    }
                }
            }

            /// <summary>
            /// While list-changed events are suspended, they are resumed for one reset and then
            /// suspended again in finally. The recursive call finds events active and takes the
            /// else branch.
            /// </summary>
            protected static void ResetBindings(OKBindingSource BS)
            {
                if (BS != null)
                {
                    if (BS.IsEventSuspended)
                    {
                        BS.ResumeListChangedEvents();
                        try
                        {
                            ResetBindings(BS);
                        }
                        finally
                        {
                            BS.SuspendListChangedEvents();
                        }
                    }
                    else
                    {
                        // false is passed as the metadata flag, so only the list contents are
                        // re-read, not the item schema.
                        BS.ResetBindings(false);
                    }
                }
            }

            public static void DeselectAll(DataGridView Grid)
            {
                Grid.ClearSelection();
            }

            /// <summary>
            /// Resets bindings, clears the selection and then lets StandardCurrentRow pick one
            /// current row, which also selects that row if none was selected.
            /// </summary>
            public static void DeselectAllExceptStandardCurrentRow(DataGridView Grid)
            {
                ResetBindings(Grid.DataSource as OKBindingSource);
                DeselectAll(Grid);
                StandardCurrentRow(Grid);
            }

            public static void StandardCurrentRow(DataGridView Grid)
            {
                StandardCurrentRow(Grid, Grid.CurrentCellAddress.X);
            }

            /// <summary>
            /// Chooses a current cell from the selection or, failing that, the first row that
            /// accepts it. A column index of -1 falls back to the first selected cell's column,
            /// then to the first visible column; with neither, nothing changes.
            /// </summary>
            public static void StandardCurrentRow(DataGridView Grid, int CurrentColumnIndexToUse)
            {
                if (CurrentColumnIndexToUse == -1)
                {
                    if (Grid.GetCellCount(DataGridViewElementStates.Selected) > 0)
                    {
                        CurrentColumnIndexToUse = Grid.SelectedCells[0].ColumnIndex;
                    }
                    else
                    {
                        DataGridViewColumn col = Grid.Columns.GetFirstColumn(DataGridViewElementStates.Visible);
                        if (col != null)
                        {
                            CurrentColumnIndexToUse = col.Index;
                        }
                        else
                        {
                            return;
                        }
                    }
                }

                if (Grid.Rows.GetRowCount(DataGridViewElementStates.Selected) > 0)
                {
                    // Takes the lowest selected row index: selected rows 7, 3 and 9 put the
                    // current cell on row 3.
                    int minRowIdx = Int32.MaxValue;
                    for (int i = Grid.Rows.GetFirstRow(DataGridViewElementStates.Selected); i >= 0; i = Grid.Rows.GetNextRow(i, DataGridViewElementStates.Selected))
                    {
                        minRowIdx = Math.Min(minRowIdx, i);
                    }
                    Grid.CurrentCell = Grid[CurrentColumnIndexToUse, minRowIdx];
                }
                else if (Grid.GetCellCount(DataGridViewElementStates.Selected) > 0)
                {
                    Grid.CurrentCell = Grid.SelectedCells[0];
                }
                else
                {
                    if (Grid.RowCount > 0)
                    {
                        // Tries rows from the top; a row that throws when made current is skipped,
                        // and the first row that succeeds is also selected and ends the loop.
                        for (int i = 0; i < Grid.RowCount; ++i)
                        {
                            try
                            {
                                Grid.CurrentCell = Grid[CurrentColumnIndexToUse, i];
                                Grid.CurrentRow.Selected = true;
                            }
                            catch
                            {
                                continue;
                            }
                            break;
                        }
                    }
                }
            }

            /// <summary>
            /// Chooses the capture strategy from the table: without a table or primary key, a
            /// GridSelectionSettingsIndex is returned. Otherwise the key-based variant is built
            /// with deselect optimization on, so capturing also clears the current cell and, in
            /// cell-select mode, the selection.
            /// </summary>
            internal static GridSelectionSettings CreateInstance(DataGridView Grid, DataTable Table)
            {
                if (Table == null || Table.PrimaryKey.Length == 0)
                {
                    return new GridSelectionSettingsIndex(Grid);
                }
                else
                {
                    return new GridSelectionSettingsPrimaryKey(Grid, Grid.DataSource as OKBindingSource, 
                        Table,
                        true);
                }
            }
        }

        /// <summary>
        /// The combined members equal the OR of their parts: Standard_BigSet is 0x2|0x1 = 0x3, and
        /// RefreshService_BigSet is 0x4|0x1 = 0x5.
        /// </summary>
        public enum DataSetLoaderMode
        {
            None = 0x0,
            BigSet = 0x1,
            Standard = 0x2,
            Standard_BigSet = 0x3,
            RefreshService = 0x4,
            RefreshService_BigSet = 0x5,
            DirectQueryAccess = 0x6,
            PageSession = 0x8,
            TopSession = 0x10,
            Session = 0x20
        }

        /// <summary>
        /// Signature for loading a data set from a typed boolean SQL condition and a sort order.
        /// </summary>
        protected delegate FastSerializableDataSet DirectQueryHandler(SqlConditionObject<bool> WhereCondition, IxvoTia.OfficeKit.Data.Conditions.Sorting.SORT Sorting);

        /// <summary>
        /// No values are assigned, so Always is 0 and IfNeeded is 1.
        /// </summary>
        protected enum RefreshData
        {
            Always,
            IfNeeded
        }

        /// <summary>
        /// Values follow declaration order: ActualDetailPage 0, ActualMasterPage 1,
        /// CurrentItemChanged 2.
        /// </summary>
        protected enum TriggerTyp
        {
            ActualDetailPage,
            ActualMasterPage,
            CurrentItemChanged
        }
    }
}
