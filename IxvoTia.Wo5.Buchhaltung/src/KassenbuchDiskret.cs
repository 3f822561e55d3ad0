/*
 * Sets up a cash book form, then lets its position grid copy rows to the clipboard and paste them
 * back as new entries of the open book. Initialize starts the lock helper, shows either the
 * description labels or the totals and current balance depending on the configuration id, and
 * reads an optional start date preset before the base initialisation runs. OnShown sorts the grid,
 * blocks header sorting and starts dirty tracking, then queues registration of an extra context
 * menu. Copying puts a pruned copy of the working data set into a ClipboardRowData object next to
 * the grid's own clipboard content. Pasting reads that object back, may remove a blank placeholder
 * row, builds new rows through DGVPositionen_CreateDetailGroup, adds them and recalculates.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Printing;
using IxvoTia.OfficeKit.Shared;
using static IxvoTia.OfficeKit.UserAccessRights;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUITools;

using SimmoTech.Utils.Data;

namespace IxvoTia.Wo5.Buchhaltung
{
    public sealed partial class KassenbuchDiskret : Wo5MaskOnlyInputWindow
    {
        #region Initialisierung

        /// <summary>
        /// The lock helper, Local_ConfigIdP and dNewStartDate are all set before base.Initialize is
        /// called at the end, so they already hold their values when the base initialisation runs.
        /// </summary>
        protected override void Initialize()
        {
            KassenBuchSperrHelper.Initialize((DbManager)ObjectBag.DataBaseManager);

            Local_ConfigIdP = ConfigIdP;

            // The configuration "Grundeinstellung" hides the income, expense and VAT sums, the
            // current balance and LblDatumStart, and shows the two description labels. Any other
            // configuration reverses this for every control except LblDatumStart, which the else
            // branch leaves as it is.
            if (Local_ConfigIdP == "Grundeinstellung")
            {
                LblDatumStart.Visible = false;

                SummeEinnahmenLbl.Visible = false;
                SummeAusgabenLbl.Visible = false;

                SummeMWStEinnahmenLbl.Visible = false;
                SummeMWStAusgabenLbl.Visible = false;

                AktuellerBestandLbl.Visible = false;

                SummeEinnahmen.Visible = false;
                SummeAusgaben.Visible = false;

                SummeMWStEinnahmen.Visible = false;
                SummeMWStAusgaben.Visible = false;

                AktuellerBestand.Visible = false;

                Beschreibung_OnlyBasic.Visible = true;
                Beschreibung_AdditionalValues.Visible = true;
            }
            else
            {
                SummeEinnahmenLbl.Visible = true;
                SummeAusgabenLbl.Visible = true;

                SummeMWStEinnahmenLbl.Visible = true;
                SummeMWStAusgabenLbl.Visible = true;

                AktuellerBestandLbl.Visible = true;

                SummeEinnahmen.Visible = true;
                SummeAusgaben.Visible = true;

                SummeMWStEinnahmen.Visible = true;
                SummeMWStAusgaben.Visible = true;

                AktuellerBestand.Visible = true;

                Beschreibung_OnlyBasic.Visible = false;
                Beschreibung_AdditionalValues.Visible = false;
            }

            //erst als Preset vorgegebene Daten extrahieren

            if (CtorPresets != null)
            {
                // Only the key "StartDate" is read and all other preset keys are ignored. An empty
                // value leaves dNewStartDate unchanged. Convert.ToDateTime throws on text it
                // cannot parse, and nothing in this method catches that.
                foreach (KeyValuePair<string, string> POs in CtorPresets)
                {
                    if (POs.Key == "StartDate")
                    {
                        if (!String.IsNullOrEmpty(POs.Value))
                        {
                            //anhand des Datums arbeiten
                            dNewStartDate = Convert.ToDateTime(POs.Value);
                        }
                    }
                }
            }

            base.Initialize();
        }

        #endregion

        #region DGVPositionen

        /// <summary>
        /// On a remote session the method returns at once, so the sort, the focus, the dirty
        /// handlers, base.OnShown and the context menu registration are all skipped.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            if (IsRemote)
            {
                return;
            }

            // The sort button handler is called with a null sender to apply the sort order once at
            // startup. Header sorting is then switched off for every column, so clicking a header
            // cannot change the row order afterwards.
            BtnSortierung_Click(null, EventArgs.Empty);

            FocusFirstNeededControl(String.Empty);

            foreach (DataGridViewColumn C in DGVPositionen.Columns)
            {
                C.SortMode = DataGridViewColumnSortMode.NotSortable;
            }

            // The dirty handlers are attached only after the initial sort and focus, so those
            // programmatic changes are not counted as edits.
            Beschreibung.TextChanged += SetIsDirty;
            DGVPositionen.CurrentCellDirtyStateChanged += SetIsDirty;

            IsDirty = false; //damit von automatischen Anzeigevorgängen nicht dauernd "Änderungen verworfen?" gefragt wird!

            base.OnShown(e);

            //Do async

            this.BeginInvoke(new ThreadStart(this.InitExtraContextMenu));
        }

        #region extra ContextMenu für DGVPositionen

        /// <summary>
        /// Adds ExtrasMenu to the first available menu part of the grid's context menu and hooks
        /// its opening event. _ExtrasMenuEnabled is set last, so ExtrasMenuShowing builds no items
        /// before both steps are done.
        /// </summary>
        private void InitExtraContextMenu()
        {
            DGVPositionen.KitContextMenu.RegisterMenuPart(DGVPositionen.KitContextMenu.AvailableMenuNames[0], ExtrasMenu);
            DGVPositionen.KitContextMenu.AvailableMenuAccesses[0].ContextMenuShowing += ExtrasMenuShowing;

            _ExtrasMenuEnabled = true;
        }

        /// <summary>
        /// Rebuilds the menu from scratch each time it opens, so it matches the current state of
        /// the grid. It offers "copy current row" when there is a current row and "copy marked
        /// rows" when any rows are selected. It offers "append at end", preceded by a separator,
        /// only when the clipboard holds copied rows and the grid is editable.
        /// </summary>
        private void ExtrasMenuShowing(object sender, EventArgs e)
        {
            if (!_ExtrasMenuEnabled)
            {
                return;
            }

            ContextMenuCreationHelper H = new ContextMenuCreationHelper();

            ExtrasMenu.Items.Clear();

            ExtrasMenu.Items.Add(H.CreateMenuHeading("Kassenbucheinträge"));
            Boolean Sep = true;

            if (DGVPositionen.CurrentRow != null)
            {
                if (!Sep)
                {
                    ExtrasMenu.Items.Add(H.CreateSeparator());
                }
                Sep = true;

                ExtrasMenu.Items.Add(H.CreateItem("aktuelle Zeile kopieren",
                  null,
                  ExtrasMenu_CopyRow));
            }

            if (DGVPositionen.Rows.GetRowCount(DataGridViewElementStates.Selected) > 0)
            {
                if (!Sep)
                {
                    ExtrasMenu.Items.Add(H.CreateSeparator());
                }

                ExtrasMenu.Items.Add(H.CreateItem("markierte Zeilen kopieren",
                  null,
                  ExtrasMenu_CopyRows));
            }

            if (ClipboardHasRows)
            {
                if (!DGVPositionen.ReadOnly)
                {
                    ExtrasMenu.Items.Add(H.CreateSeparator());

                    ExtrasMenu.Items.Add(H.CreateItem("am Ende anhängen",
                      null,
                      ExtrasMenu_Append));
                }
            }
        }

        /// <summary>
        /// Any pending edit on the current row view is ended first, whether the row is new or being
        /// edited. This way the committed row, with the values typed so far, is what gets copied.
        /// </summary>
        private void ExtrasMenu_CopyRow(object sender, EventArgs e)
        {
            DataRowView Current = (DataRowView)DGVPositionen.DataSource.Current;

            if (Current.IsNew)
            {
                Current.EndEdit();
            }

            if (Current.IsEdit)
            {
                Current.EndEdit();
            }

            DataRow Current_Row = Current.Row;

            CopyRowsToClipBoard(
              new List<DataRow>(
                new DataRow[] { Current_Row }
              )
            );
        }

        /// <summary>
        /// Copies every selected row through the overload that collects them from the grid.
        /// </summary>
        private void ExtrasMenu_CopyRows(object sender, EventArgs e)
        {
            CopyRowsToClipBoard();
        }

        /// <summary>
        /// Passing NewRowIndex makes the paste take its append-at-end branch, which also removes a
        /// blank placeholder row.
        /// </summary>
        private void ExtrasMenu_Append(object sender, EventArgs e)
        {
            PasteRowsFromClipBoard(DGVPositionen.NewRowIndex);
        }

        /// <summary>
        /// Returns true only for data stored under the full type name of ClipboardRowData, that is
        /// rows copied by this form. Plain text that the grid placed on the clipboard does not
        /// count.
        /// </summary>
        public Boolean ClipboardHasRows
        {
            get
            {
                //nur eigene Zeilen anbieten können.
                if (Clipboard.ContainsData(typeof(ClipboardRowData).FullName))
                {
                    return true;
                }

                return false;
            }
        }

        
        #region Paste

        /// <summary>
        /// Returns false when the grid is read-only, when the clipboard holds no usable rows, or
        /// when the user declines. Any exception is logged and shown as a warning; the
        /// ClipBoardRowFormat data is then set to null and false is returned. Otherwise the rows
        /// are pasted at Pos, the cursor moves to that row, and the pasted rows are selected.
        /// </summary>
        public Boolean PasteRowsFromClipBoard(Int32 Pos)
        {
            if (DGVPositionen.ReadOnly)
            {
                return false;
            }

            try
            {
                //nur eigene Zeilen anbieten können.

                ClipboardRowData ClipData = (ClipboardRowData)Clipboard.GetDataObject().GetData(typeof(ClipboardRowData));

                if (ClipData == null || ClipData.SourceTable == null || ClipData.SourceTable.Select().Length == 0)
                {
                    return false;
                }

                //Dürfen die Datensätze rein ?

                DataColumn DC = DataColumnParser.FindColumn("Typ", DGVPositionen.DataSource.GetAttachedDataTable());
                DataColumn DC2 = DataColumnParser.FindColumn("Sorting", ClipData.SourceTable);

                // The rows are ordered by the source table's Sorting column. Select without a
                // filter returns only current rows, and the checks below compare that number with
                // all rows in SourceTable.Rows.
                DataRow[] Rows = ClipData.SourceTable.Select(null, DC2.ColumnName);

                // When none of the source rows can be taken but the table still has rows, a
                // warning is shown and nothing is pasted.
                if (Rows.Length == 0 && ClipData.SourceTable.Rows.Count > 0)
                {
                    MessageBox.Show(
                        "Diese Tabelle kann die in der Zwischenablage vorhandenen Daten nicht anzeigen." + Environment.NewLine +
                        "Die Zeilen besitzen einen unverträglichen Typ und werden daher nicht eingefügt.",
                        "Zeilen aus Zwischenablage einfügen",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);

                    return false;
                }

                // When only some rows can be taken, the user is asked whether to go on. The
                // message shows usable/total, for example "(3/5)" when 3 of 5 rows can be pasted.
                if (Rows.Length < ClipData.SourceTable.Rows.Count)
                {
                    if (MessageBox.Show(
                        String.Format(
                            "Diese Tabelle kann nicht alle in der Zwischenablage vorhandenen Daten anzeigen" +
                            " ({2}/{1}).{0}Einige Zeilen besitzen einen unverträglichen Typ." +
                            " Diese Zeilen können nicht eingefügt werden.{0}{0}Sollen die anderen Zeilen eingefügt werden?",
                            Environment.NewLine,
                            ClipData.SourceTable.Rows.Count,
                            Rows.Length,
                            ClipData.SourceTable.Rows.Count - Rows.Length)
                        ,
                        "Zeilen aus Zwischenablage einfügen",
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question
                        ) != System.Windows.Forms.DialogResult.Yes)
                    {
                        return false;
                    }
                }

                //Die Daten ins Grid einfügen

                if (Pos == DGVPositionen.NewRowIndex)
                {
                    if (Pos == 1)
                    {
                        DataRow TmpRow = DGVPositionen.DataSource.GetDataRow(0);
                        if (IsDefaultRow(TmpRow, null, null, DataRowVersion.Current, true))
                        {
                            DGVPositionen.DataSource.RemoveAt(0);

                            Pos = DGVPositionen.NewRowIndex;
                        }
                    }

                    //Falls im Einfügebereich (letzte noch leere Zeile, COUNT = NEWROWINDEX - 1)
                    //ein Leerzeile angelegt worden ist, dann muss diese entfernt werden
                    if (DGVPositionen.DataSource.Count == Pos + 1)
                    {
                        //CountNewRow wird schon beim Eingeben in getippte Zeile mitgezählt!
                        //(und sofort beim Sichtbarmachen der ein Zelle)
                        //In diesem Fall wird die leere Zeile weggeworfen (=nach Paste angelegt)
                        DataRowView TmpRowView = DGVPositionen.DataSource.GetDataRowView(Pos);
                        if (TmpRowView.Row.RowState == DataRowState.Added &&
                            TmpRowView.IsEdit)
                        {
                            DGVPositionen.CancelEdit();
                            TmpRowView.CancelEdit();
                        }

                        DGVPositionen.DataSource.RemoveAt(Pos);
                        DGVPositionen.DataSource.ResetBindings(false);
                    }
                }
                else if (Pos < DGVPositionen.DataSource.Count)
                {
                    //Falls die aktuelle Datenzeile eine neue leere Zeile ist
                    //(noch nicht gespeichert, auch noch nicht als RowState.Added!!! dann wär's eh wurscht),
                    //dann kommen 2 Möglichkeiten in Frage:
                    // * a) diese Leerzeile wird gelöscht und ans Ende gehängt
                    // * b) diese Leerzeile wird behalten: das ist aber nur möglich, wenn das Bindingsource noch die neue Zeile kennt.
                    //Das ist zwar meistens der Fall, wenn aber eine Leerzeile beim einfügen gelöscht wird, dann ist
                    //das eben schon wurscht.

                    DataRow TmpRow = DGVPositionen.DataSource.GetDataRow(Pos);
                    if (IsDefaultRow(TmpRow, null, null, DataRowVersion.Current, true))
                    {
                        //90% Löschen

                        Boolean Remove = true;

                        if (Pos > 0)
                        {
                            if (DialogResult.No == MessageBox.Show(
                              "Wollen Sie die aktuelle (unausgefüllte) Zeile" + Environment.NewLine +
                              "durch den Einfügevorgang überschreiben?",
                              "Einfügen auf Leerzeile",
                              MessageBoxButtons.YesNo,
                              MessageBoxIcon.Question))
                            {
                                Remove = false;
                            }
                        }

                        if (Remove)
                        {
                            DGVPositionen.DataSource.RemoveAt(Pos);
                        }
                    }
                }



                // OldCount is taken before the paste, so the check below can tell whether exactly
                // Rows.Length rows were added.
                Int32 OldCount = DGVPositionen.DataSource.Count; //hinteres Ende des einzufügenden Bereichs
                PasteCopiedRows(Pos, Rows);

                // Mono: GetFirstColumn gibt immer null; dann die sichtbare Spalte mit dem kleinsten DisplayIndex
                DGVPositionen.CurrentCell = DGVPositionen[(DGVPositionen.Columns.GetFirstColumn(DataGridViewElementStates.Displayed)
                    ?? DGVPositionen.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).First()).Index, Pos];

                //2011-02-05: Selektieren der eingefügten Zeilen (da sie oft verändert werden sollen)
                if (DGVPositionen.DataSource.Count == OldCount + Rows.Length)
                {
                    Int32 TmpPos = Pos;

                    // Starting at Pos, it walks the visible rows and selects one row per pasted
                    // row. It stops early if GetNextRow returns -1.
                    for (Int32 i = 0; TmpPos > -1 && i < Rows.Length; i++)
                    {
                        DGVPositionen.Rows[TmpPos].Selected = true;

                        TmpPos = DGVPositionen.Rows.GetNextRow(TmpPos, DataGridViewElementStates.Visible);
                    }
                }
            }
            catch (Exception Exc)
            {
                System.Diagnostics.Trace.TraceError("##Error## Einfügen von Kassenbuchzeilen fehlgeschlagen!{0}{1}", Environment.NewLine, ErrorHandler.GetDebugInfo(Exc));

                MessageBox.Show(
                    "Die Zeilen aus der Zwischenablage konnten nicht (vollständig) eingefügt werden.",
                    "Zeilen aus Zwischenablage einfügen",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);

                Clipboard.SetData(ClipBoardRowFormat, null);

                return false;
            }

            return true;
        }

        /// <summary>
        /// Pastes at the binding source's current position.
        /// </summary>
        public Boolean PasteRowsFromClipBoard()
        {
            return PasteRowsFromClipBoard(DGVPositionen.DataSource.Position);
        }

        #endregion


        #region Copy

        /// <summary>
        /// Collects the selected rows in grid order using GetFirstRow and GetNextRow, ending any
        /// pending edit on each row view so its committed row is copied. Returns false when no row
        /// is selected or when any step throws.
        /// </summary>
        public Boolean CopyRowsToClipBoard()
        {
            if (DGVPositionen.Rows.GetRowCount(DataGridViewElementStates.Selected) == 0)
            {
                return false;
            }

            try
            {
                List<DataRow> CopyRows = new List<DataRow>();

                Int32 CurrPos = DGVPositionen.Rows.GetFirstRow(DataGridViewElementStates.Selected);

                while (CurrPos > -1)
                {
                    DataRowView TmpRowView = (DataRowView)DGVPositionen.DataSource[CurrPos];

                    if (TmpRowView.IsNew)
                    {
                        TmpRowView.EndEdit();
                    }

                    if (TmpRowView.IsEdit)
                    {
                        TmpRowView.EndEdit();
                    }

                    CopyRows.Add(TmpRowView.Row);

                    CurrPos = DGVPositionen.Rows.GetNextRow(CurrPos, DataGridViewElementStates.Selected);
                }

                return CopyRowsToClipBoard(CopyRows);
            }
            catch
            {
                return false;
            }
        }

        

        /// <summary>
        /// Copies the whole working data set and prunes the copy so that the table of the given
        /// rows keeps only those rows. The copy is then put on the clipboard. All rows are taken to
        /// come from the table of the first row, and its first primary key column identifies them.
        /// </summary>
        private Boolean CopyRowsToClipBoard(List<DataRow> Rows)
        {
            if (Rows == null || Rows.Count == 0)
            {
                return false;
            }

            try
            {
                FastSerializableDataSet WorkingSet = WorkingDataSet.Copy();

                DataColumn PK = DbManager.EnsurePrimaryKey(Rows[0].Table, false)[0];

                System.Text.StringBuilder Filter = new System.Text.StringBuilder();
                System.Text.StringBuilder Filter_IntCols = new System.Text.StringBuilder();

                Filter.Append("NOT ");
                // For key values 7, 9 and 12 and a key column named Id, Filter_IntCols becomes
                // "([Id] IN(7,9,12))" and Filter becomes "NOT ([Id] IN(7,9,12))". The key values
                // are placed in the text as they are.
                Filter_IntCols.Append("([" + PK.ColumnName + "] IN(" + Rows[0][PK]);

                for (Int32 r = 1; r < Rows.Count; r++)
                {
                    Filter_IntCols.Append(',' + Rows[r][PK].ToString());
                }

                Filter_IntCols.Append("))");
                Filter.Append(Filter_IntCols.ToString());



                DataTable TmpDataTable = WorkingSet.Tables[Rows[0].Table.TableName];

                // For a table whose namespace equals the full name of TKassenBuchDetail,
                // GetMappingDictionary is called with true before the column lookups below.
                if (
                    String.Equals(
                        TmpDataTable.Namespace,
                        typeof(TKassenBuchDetail).FullName,
                        StringComparison.Ordinal))
                {
                    DataColumnParser.GetMappingDictionary(TmpDataTable, true);
                }

                // In the copied rows, the "KassenBuchDetail(Initial)" and DatumSperrung values are
                // cleared, so the clipboard data carries neither value.
                DataRow[] Remove1 = TmpDataTable.Select(Filter_IntCols.ToString());
                DataColumn DC_KForKassenBuchDetail = IxvoTia.OfficeKit.Shared.DataColumnParser.FindColumn("KassenBuchDetail(Initial)", TmpDataTable);
                DataColumn DC_KForDatumSperrung = IxvoTia.OfficeKit.Shared.DataColumnParser.FindColumn("DatumSperrung", TmpDataTable);

                foreach (DataRow dr in Remove1)
                {
                    dr[DC_KForKassenBuchDetail] = DBNull.Value;
                    dr[DC_KForDatumSperrung] = DBNull.Value;
                }

                // Every other row is deleted. An Added row is detached at once by Delete. Any
                // other row is marked Deleted and then removed by AcceptChanges, so the table
                // keeps only the copied rows.
                DataRow[] Remove2 = TmpDataTable.Select(Filter.ToString());

                foreach (DataRow R in Remove2)
                {
                    R.Delete();

                    if (R.RowState == DataRowState.Deleted)
                    {
                        R.AcceptChanges();
                    }
                }

                // Pending edits on the remaining rows are ended, and modified rows, including
                // those with the cleared columns, are accepted so that they appear Unchanged. Rows
                // in the Added state stay Added.
                foreach (DataRow R in TmpDataTable.Select())
                {
                    if (R.HasVersion(DataRowVersion.Proposed))
                    {
                        R.EndEdit();
                    }

                    if (R.RowState == DataRowState.Modified)
                    {
                        R.AcceptChanges();
                    }
                }

                // The data object starts from the grid's own clipboard content for the selected
                // cells, and the row data is added under the ClipboardRowData type. SetDataObject
                // keeps the data after the application exits and retries up to 10 times, 100 ms
                // apart, when the clipboard is busy.
                ClipboardRowData ClipData = new ClipboardRowData();
                ClipData.SourceTable = WorkingSet.Tables[Rows[0].Table.TableName];

                DataObject DO =DGVPositionen.GetClipboardContent();
                DO.SetData(typeof (ClipboardRowData), ClipData);

                Clipboard.SetDataObject(DO, true, 10, 100);
            }
            catch (Exception Exc)
            {
                System.Diagnostics.Trace.TraceError("##Error## Kopieren von Kassenbuchzeilen fehlgeschlagen!{0}{1}", Environment.NewLine, ErrorHandler.GetDebugInfo(Exc));
                return false;
            }

            return true;
        }

        #endregion


        /// <summary>
        /// Pastes the given rows at the binding source's current position without any clipboard or
        /// confirmation checks. A placeholder row already counted at the new-row position is
        /// removed first. The pasted rows are then selected in the same way as in
        /// PasteRowsFromClipBoard.
        /// </summary>
        public void PasteCopiedRows(DataRow[] SourceRows)
        {
            Int32 Pos = DGVPositionen.DataSource.Position;
            if (Pos == DGVPositionen.NewRowIndex &&
                DGVPositionen.DataSource.Count == Pos + 1)
            {
                //CountNewRow wird schon beim Eingeben in getippte Zeile mitgezählt!
                //(und sofort beim Sichtbarmachen der ein Zelle)
                //In diesem Fall wird die leere Zeile weggeworfen (=nach Paste angelegt)
                DGVPositionen.DataSource.RemoveAt(Pos);
            }

            Int32 OldCount = DGVPositionen.DataSource.Count; //hinteres Ende des einzufügenden Bereichs
            PasteCopiedRows(Pos, SourceRows);

            DGVPositionen.CurrentCell = DGVPositionen[DGVPositionen.Columns.GetFirstColumn(DataGridViewElementStates.Displayed).Index, Pos];

            //2011-02-05: Selektieren der eingefügten Zeilen (da sie oft Verändert werden sollen)
            if (DGVPositionen.DataSource.Count == OldCount + SourceRows.Length)
            {
                Int32 TmpPos = Pos;

                for (Int32 i = 0; TmpPos > -1 && i < SourceRows.Length; i++)
                {
                    DGVPositionen.Rows[TmpPos].Selected = true;
                    TmpPos = DGVPositionen.Rows.GetNextRow(TmpPos, DataGridViewElementStates.Visible);
                }
            }
        }

        /// <summary>
        /// Does nothing when the grid is read-only or there are no source rows. The new rows are
        /// added to their DataTable through Rows.Add. ResetBindings(false) lets the grid show them,
        /// and Calculate(-1) then runs on the changed data.
        /// </summary>
        public void PasteCopiedRows(Int32 index, DataRow[] SourceRows)
        {
            if (DGVPositionen.ReadOnly)
            {
                return;
            }

            if (SourceRows == null || SourceRows.Length == 0)
            {
                return;
            }

            List<DataRow> NewRows = new List<DataRow>();

            NewRows.AddRange(DGVPositionen_CreateDetailGroup(SourceRows));

            foreach (DataRow R in NewRows)
            {
                R.Table.Rows.Add(R);
            }

            DGVPositionen.DataSource.ResetBindings(false);

            Calculate(-1);
        }

        #endregion

        #endregion

        /// <summary>
        /// Builds one unattached row per source row and returns them in source order; the caller
        /// adds them to the table. The column mapping is built once, from the first source row's
        /// table, and applied to every source row.
        /// </summary>
        private IEnumerable<DataRow> DGVPositionen_CreateDetailGroup(DataRow[] SourceRows)
        {
            //Buchungs-Datentabelle herausfinden

            List<DataRow> NewRows = new List<DataRow>();

            DataTable TmpTable = DGVPositionen.DataSource.GetAttachedDataTable();

            DataColumnParser.ColumnMappingDictionary DC_Map = null;

            String CurrtNextLfdNr = GenerateNextLfdNr(null);

            foreach (DataRow R in SourceRows)
            {
                DataRow NewRow = DGVPositionen.DataSource.CreateNewShownDataRow();
                // Die Positionen hängen an der Kindansicht des Buchs (KassenbuchDiskret.DataSetAndConfig), nicht an der Beziehung, deren Schlüssel
                // CreateNewShownDataRow setzt: die Zeile bekam den Schlüssel der Vorlagezeile und landete im Voreinstellungs-Kassenbuch.
                DataRelation BuchRelation = ((DataSet)WorkingDataSet).Relations["TKassenBuch_TKassenBuchDetail"];
                // Rows[0] requires the parent table of this relation to hold at least one row;
                // otherwise this line throws.
                NewRow[BuchRelation.ChildColumns[0]] = BuchRelation.ParentTable.Rows[0][BuchRelation.ParentColumns[0]];

                if (DC_Map == null)
                {
                    DC_Map = DataColumnParser.GetMappingDictionary(R.Table);
                }

                foreach (DataColumn C in TmpTable.Columns)
                {
                    // Only writable columns without an expression are filled. Columns whose main
                    // key is in the list below keep the value CreateNewShownDataRow gave them.
                    if (String.IsNullOrEmpty(C.Expression) && !C.ReadOnly)
                    {
                        String MainKey;
                        String SubKey;

                        DataColumnParser.GetDataColumnFlags(C.ColumnName, out MainKey, out SubKey);

                        switch (MainKey)
                        {
                            case "KassenBuchDetail":
                            case "Bestandsänderung":
                            case "KassenBuch":
                            case FieldName_Datum:
                            case "Vorgang":
                            case "MWSt Einnahme":
                            case "Kassenbericht":
                            case "MWSt Ausgabe":
                            case "aktueller Bestand":
                                break;

                            // Each new row gets its own running number instead of the copied one.
                            case FieldName_LaufendeNummer:
                                {
                                    NewRow[C] = CurrtNextLfdNr;
                                    break;
                                }

                            default:
                                {
                                    // The source value is matched by main key. When the mapping
                                    // has no column for that key, the target keeps its default.
                                    DataColumn DC = DC_Map[MainKey];
                                    if (DC != null)
                                    {
                                        NewRow[C] = R[DC];
                                    }
                                    
                                    break;
                                }
                        }
                    }
                }

                // Each number is made from the previous one: the first row gets
                // GenerateNextLfdNr(null), the second gets the next number after that, and so on.
                CurrtNextLfdNr = GenerateNextLfdNr(CurrtNextLfdNr);
                NewRows.Add(NewRow);
            }
            
            return NewRows;
        }
    }
}
