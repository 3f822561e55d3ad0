/*
 * Provides the design-time settings, row styles and host callbacks for an article grid, and builds
 * new rows for it, then copies them to, pastes them from and inserts them into that grid. Copying
 * ends pending edits on the selected rows and copies the whole working DataSet. It then strips
 * every unselected row from the copy and puts the copy on the clipboard along with the netto mode
 * and price group. Pasting reads that payload back and filters it by type. It then creates new
 * rows filled with defaults, copies the source values into them, registers them with the row
 * sorting helper and only then adds them to the table. Inserting an empty row follows the same
 * write order with a blank info row.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data;

using IxvoTia.OfficeKit;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Memento;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.Shared;
using static IxvoTia.Wo5.GUITools.OKDataBaseSearch;

namespace IxvoTia.Wo5.GUITools.ArtikelGridHelpers
{
    public partial class ArtikelGridHelper : Component, ISupportInitialize, IMementoOwner, INeedOwnedSearchDefinitionExtender
    {
        /// <summary>
        /// Second source in the Settings fallback chain: it is used only when no container has been
        /// assigned to Settings directly.
        /// </summary>
        [Description("Allows to set the PersistedGlobalSettings from the Owner Form")]
        [DefaultValue(null)]
        public Controls.OKPersistedGlobalSettings PersistedGlobalSettings
        {
            get { return _PersistedGlobalSettings; }
            set { _PersistedGlobalSettings = value; }
        }

        /// <summary>
        /// Used by DGVArtikel_CopyDefaults when no default row is supplied: a new row whose type
        /// column does not already hold an int receives this value cast to int.
        /// </summary>
        [Description("The DetailTyp that is used if a null value is found.")]
        [DefaultValue(TVorgangDetailTyp_FixedChoice.ID.Artikel)]
        public TVorgangDetailTyp_FixedChoice.ID StandardVorgangDetailTyp
        {
            get { return _StandardVorgangDetailTyp; }
            set { _StandardVorgangDetailTyp = value; }
        }

        /// <summary>
        /// Resolved on every read: an explicitly assigned container wins, otherwise the persisted
        /// global settings container is used, otherwise SettingsManager.GetSettings(false) is
        /// called. Assigning null brings back the fallback chain.
        /// </summary>
        [DefaultValue(null)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SettingsManager.SettingsDictionaryContainer Settings
        {
            get
            {
                if (_Settings != null)
                    return _Settings;

                if (_PersistedGlobalSettings != null)
                    return _PersistedGlobalSettings.Settings;

                return SettingsManager.GetSettings(false);
            }
            set
            {
                _Settings = value;
            }
        }
        
        // properties for design time
        [Description("Controls Text Property will receive the Current Rows Bezeichnung Content if set.")]
        [DefaultValue(null)]
        public Control BezeichnungDisplayControl
        {
            get { return Bezeichnung; }
            set { Bezeichnung = value; }
        }

        /// <summary>
        /// Compared with the source's netto flag in DGVArtikel_CreateDetailGroup to decide whether
        /// copied prices need netto/brutto translation, and stored as the Netto flag of the
        /// clipboard payload when copying.
        /// </summary>
        [Description("Allows Selection of proper calculation and copy behavior")]
        [DefaultValue(true)]
        public bool IsNettoGridHandling
        {
            get { return IsNetto; }
            set { IsNetto = value; }
        }


        /// <summary>
        /// Built lazily on first read as a copy of the grid's RowsDefaultCellStyle with a Gainsboro
        /// background. Later changes to the grid's default style are not picked up, and assigning
        /// null makes the next read build it again.
        /// </summary>
        [Category("KIT.DGVArtikel.Design")]
        [Description("Defines the CellStyle of the Seitenwechsel Rows")]
        public DataGridViewCellStyle SeitenwechselCellStyle
        {
            get
            {
                if (_SeitenwechselCellStyle == null)
                {
                    if (DGVArtikel.RowsDefaultCellStyle != null)
                        _SeitenwechselCellStyle = new DataGridViewCellStyle(DGVArtikel.RowsDefaultCellStyle);
                    else _SeitenwechselCellStyle = new DataGridViewCellStyle();

                    _SeitenwechselCellStyle.BackColor = Color.Gainsboro;
                }
                return _SeitenwechselCellStyle;
            }
            set
            {
                _SeitenwechselCellStyle = value;
            }
        }

        /// <summary>
        /// Built lazily like SeitenwechselCellStyle, but with a dark blue background and white
        /// text.
        /// </summary>
        [Category("KIT.DGVArtikel.Design")]
        [Description("Defines the CellStyle of the Schlussrechnung Rows")]
        public DataGridViewCellStyle SchlussrechnungCellStyle
        {
            get
            {
                if (_SchlussrechnungCellStyle == null)
                {
                    if (DGVArtikel.RowsDefaultCellStyle != null)
                        _SchlussrechnungCellStyle = new DataGridViewCellStyle(DGVArtikel.RowsDefaultCellStyle);
                    else _SchlussrechnungCellStyle = new DataGridViewCellStyle();

                    _SchlussrechnungCellStyle.BackColor = Color.DarkBlue;
                    _SchlussrechnungCellStyle.ForeColor = Color.White;
                }
                return _SchlussrechnungCellStyle;
            }
            set
            {
                _SchlussrechnungCellStyle = value;
            }
        }


        /// <summary>
        /// Built lazily from the grid's RowsDefaultCellStyle with a fixed RGB background. Assigning
        /// null makes the next read rebuild it.
        /// </summary>
        [Category("KIT.DGVArtikel.Design")]
        [Description("Defines the CellStyle of the Zwischensumme kummulieren ZWK Rows")]
        public DataGridViewCellStyle ZWKCellStyle
        {
            get
            {
                if (_ZWKCellStyle == null)
                {
                    if (DGVArtikel.RowsDefaultCellStyle != null)
                        _ZWKCellStyle = new DataGridViewCellStyle(DGVArtikel.RowsDefaultCellStyle);
                    else _ZWKCellStyle = new DataGridViewCellStyle();

                    _ZWKCellStyle.BackColor = Color.FromArgb(215, 235, 188);
                }
                return _ZWKCellStyle;
            }
            set
            {
                _ZWKCellStyle = value;
            }
        }

        /// <summary>
        /// Built lazily from the grid's RowsDefaultCellStyle with its own fixed RGB background.
        /// Assigning null makes the next read rebuild it.
        /// </summary>
        [Category("KIT.DGVArtikel.Design")]
        [Description("Defines the CellStyle of the Grouped-Zwischensumme ZWG Rows")]
        public DataGridViewCellStyle ZWGCellStyle
        {
            get
            {
                if (_ZWGCellStyle == null)
                {
                    if (DGVArtikel.RowsDefaultCellStyle != null)
                        _ZWGCellStyle = new DataGridViewCellStyle(DGVArtikel.RowsDefaultCellStyle);
                    else _ZWGCellStyle = new DataGridViewCellStyle();

                    _ZWGCellStyle.BackColor = Color.FromArgb(148, 227, 151);
                }
                return _ZWGCellStyle;
            }
            set
            {
                _ZWGCellStyle = value;
            }
        }

        /// <summary>
        /// Built lazily. Unlike the other row styles, its background is derived from the grid's
        /// existing colour rather than set to a fixed value.
        /// </summary>
        [Category("KIT.DGVArtikel.Design")]
        [Description("Defines the CellStyle of the Zwischensumme kummulieren ZWK Rows")]
        public DataGridViewCellStyle DLCellStyle
        {
            get
            {
                if (_DLCellStyle == null)
                {
                    if (DGVArtikel.RowsDefaultCellStyle != null)
                        _DLCellStyle = new DataGridViewCellStyle(DGVArtikel.RowsDefaultCellStyle);
                    else _DLCellStyle = new DataGridViewCellStyle();

                    // A copied RowsDefaultCellStyle can carry Color.Empty as its background, which
                    // gives the colour adjustments nothing real to work on. In that case the
                    // grid's DefaultCellStyle background is used as the base instead.
                    Color originalColor = _DLCellStyle.BackColor.Equals(Color.Empty) ? DGVArtikel.DefaultCellStyle.BackColor : _DLCellStyle.BackColor;
                    // The base colour goes through the saturation, brightness and hue adjustments
                    // of the colour extension methods in the order written, so changing the order
                    // changes the resulting colour.
                    _DLCellStyle.BackColor = originalColor.ModifySaturation(1.2).ModifyBrightness(0.95).ToHSL().RotateHue(0.4).ToRGB();
                }
                return _DLCellStyle;
            }
            set
            {
                _DLCellStyle = value;
            }
        }

        /// <summary>
        /// Recomputed on each access from the table attached to the grid's data source. The cast
        /// throws if that table's DataSet is not a FastSerializableDataSet. CopyRowsToClipBoard
        /// copies this DataSet, so the copy holds every table of the working data.
        /// </summary>
        private SimmoTech.Utils.Data.FastSerializableDataSet WorkingDataSet { get { return (SimmoTech.Utils.Data.FastSerializableDataSet)DGVArtikel.DataSource.GetAttachedDataTable().DataSet; } }

        
        #region private helpers

        /// <summary>
        /// Asks the host each time it is read and returns 1 when no handler is attached. If several
        /// handlers are attached, the multicast call returns the last handler's value.
        /// </summary>
        private int Preisgruppe
        {
            get
            {
                if (NeedActualPreisgruppeID != null)
                    return NeedActualPreisgruppeID();

                return 1;
            }
        }
        #endregion

        #region Events and Event Raising

        /// <summary>
        /// Callback signature for NeedActualPreisgruppeID: it returns the id directly instead of
        /// passing it through event args.
        /// </summary>
        public delegate int GetIDCallback();
        [Description("Raised when a price has to be selected from multiple price groups. THIS IS NOT A STANDARD EVENTHANDLER WITH EVENTARGS! IT IS A SPECIALIZED CALLBACK!")]
        public event GetIDCallback NeedActualPreisgruppeID;
        
        /// <summary>
        /// Callback signature for NeedArtikelDefaultRows. The first row of the returned array
        /// serves as the template for new grid rows.
        /// </summary>
        public delegate DataRow[] GetDataRowsCallback();
        [Description("Raised when the DefaultRows are needed for createn of new GridRows. THIS IS NOT A STANDARD EVENTHANDLER WITH EVENTARGS! IT IS A SPECIALIZED CALLBACK!")]
        public event GetDataRowsCallback NeedArtikelDefaultRows;
        #endregion

        #region private Methods

        /// <summary>
        /// Applies only to the price column when it supports drop-down search. The search is
        /// enabled only when the row's Artikel value is an int of at least 1 and the column was not
        /// read-only. For example, Artikel = DBNull disables it, while Artikel = 42 on an editable
        /// column enables it.
        /// </summary>
        private void DGVArtikel_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            DataGridViewColumn column = DGVArtikel.Columns[e.ColumnIndex];
            bool wasReadOnly = column.ReadOnly;
            if (column is IColumnSearchDropDownHandling && (column.Name == "_vewcyS2_Preis"))
            {
                IColumnSearchDropDownHandling handler = (IColumnSearchDropDownHandling)column;
                DataRow row = DGVArtikel.DataSource.GetDataRow(e.RowIndex);
                DataColumn colArtikel = DataColumnParser.FindColumn("Artikel", row.Table);
                object o = row[colArtikel];
                if (!(o is int) || ((int)o) < 1)
                {
                    handler.IsDropDownSearch = false;
                }
                else
                {
                    handler.IsDropDownSearch = !wasReadOnly;
                }
            }
        }

        /// <summary>
        /// Returns the row an article search result should be written into. It reuses the current
        /// row unless the trigger is leaving a cell in the new row or the current cell sits on the
        /// grid's new-row index.
        /// </summary>
        private System.Data.DataRow GetArtikelTargetRow(OKDataBaseSearch.SearchTrigger sender)
        {
            DataRow dr = null;

            if (!searchTrigger_ArtikelBezeichnung.DGV_LeavingCellInNewRow && DGVArtikel.CurrentCellAddress.Y != DGVArtikel.NewRowIndex)
                dr = DGVArtikel.DataSource.GetDataRow(DGVArtikel.CurrentCellAddress.Y);

            // A new row is created when no current row exists, or when the search starts from (or
            // leaves a cell in) the new-row line. The row is placed at the end of the sorting helper before it is
            // added to the table.
            if (dr == null)
            {
                DataTable dt = DGVArtikel.DataSource.GetAttachedDataTable();
                // Using the current row count as the index places the new row after all existing
                // rows in the sorting helper.
                int index = dt.Rows.Count;
                dr = DGVArtikel.DataSource.CreateNewShownDataRow();
                okGridRowSortingArtikel.InsertAt(index, new DataRow[] { dr }, false, true);
                // Defaults are filled before Rows.Add, so the row already carries its type,
                // visibility and parent link when it enters the table.
                DGVArtikel_CopyDefaults(dr);
                dt.Rows.Add(dr);
            }
            return dr;
        }

        /// <summary>
        /// Builds an info row by matching each column's parsed external name: the text goes to
        /// Bezeichnung, Info to Typ, Normal to Gruppe and true to Sichtbar. Position is set only
        /// for a non-blank PosNr. The row is not added to the table, so the caller must add it. It
        /// also gets no values from DGVArtikel_CopyDefaults.
        /// </summary>
        public DataRow DGVArtikel_CreateInfoRow(string InfoText, string PosNr = null)
        {
            DataRow NewDataRow = DGVArtikel.DataSource.CreateNewShownDataRow();
            foreach (DataColumn col in NewDataRow.Table.Columns)
            {
                var parseResult = new DataColumnParser.DataColumnParseResult(col.ColumnName);
                if (parseResult.ExtDataColumnName == "Bezeichnung") NewDataRow[col] = InfoText;
                else if (parseResult.ExtDataColumnName == "Typ") NewDataRow[col] = TVorgangDetailTyp_FixedChoice.ID.Info;
                else if (parseResult.ExtDataColumnName == "Gruppe") NewDataRow[col] = TBerechnungsGruppe_FixedChoice.ID.Normal;
                else if (parseResult.ExtDataColumnName == "Sichtbar") NewDataRow[col] = true;
                else if (parseResult.ExtDataColumnName == "Position") { if (!string.IsNullOrWhiteSpace(PosNr)) NewDataRow[col] = PosNr; }
            }
            return NewDataRow;
        }

        /// <summary>
        /// Creates one defaulted target row per source row and copies the sources into them. The
        /// rows are returned without being added to any table. An empty group yields an empty array
        /// after the empty-group message from DGVArtikel_CopyGroupArtikel.
        /// </summary>
        public DataRow[] DGVArtikel_CreateDetailGroup(DataRow[] ArtikelGroup, int Preisgruppe, bool ImportFromNetto, out int UnallowedZA, out int UnallowedSR, bool SourceIsImportFramework = false)
        {
            UnallowedZA = 0;
            UnallowedSR = 0;

            DataRow[] newDetailRows = new DataRow[ArtikelGroup.Length];

            for (int i = 0; i < ArtikelGroup.Length; i++)
            {
                DataRow newDetailRow = DGVArtikel.DataSource.CreateNewShownDataRow();
                DGVArtikel_CopyDefaults(newDetailRow);
                newDetailRows[i] = newDetailRow;
            }

            // Translation is needed only when the grid mode and the source mode differ. For
            // example, IsNetto = true with ImportFromNetto = false gives true, and matching modes
            // give false.
            NettoBruttoTranslateNeeded = !(IsNetto == ImportFromNetto);

            try
            {
                DGVArtikel_CopyGroupArtikel(newDetailRows, ArtikelGroup, Preisgruppe, out UnallowedZA, out UnallowedSR, SourceIsImportFramework);
            }
            finally
            {
                // Reset in finally so a failing copy cannot leave translation switched on for
                // later copies.
                NettoBruttoTranslateNeeded = false;
            }
            
            return newDetailRows;
        }

        /// <summary>
        /// Lazily fetched from the host callback with a wait cursor shown during the call. Only a
        /// non-null result is cached, so while no handler exists or the handler returns null, every
        /// read asks again.
        /// </summary>
        private DataRow[] DGVArtikel_DefaultRows
        {
            get
            {
                if (_DGVArtikel_DefaultRows == null)
                {
                    Cursor.Current = Cursors.WaitCursor;
                    try
                    {
                        if (NeedArtikelDefaultRows != null)
                            _DGVArtikel_DefaultRows = NeedArtikelDefaultRows();
                    }
                    finally { Cursor.Current = Cursors.Default; }
                }
                return _DGVArtikel_DefaultRows;
            }
        }

        /// <summary>
        /// A row is filled from the first default row if the callback supplies one. Otherwise, each
        /// int link column to the DataSet's first table that is still unset is tied to that table's
        /// first row, the visibility column is set to true and an unset type column gets
        /// StandardVorgangDetailTyp.
        /// </summary>
        private void DGVArtikel_CopyDefaults(DataRow TargetRow)
        {
            // The property getter may invoke the host callback on its first evaluation here. Later
            // reads return the cached array.
            DataRow defaultRow = null;
            if (DGVArtikel_DefaultRows != null && DGVArtikel_DefaultRows.Length != 0)
            {
                defaultRow = DGVArtikel_DefaultRows[0];
            }
            if (defaultRow != null)
            {
                DGVArtikel_CopyDefaultRowData(defaultRow, TargetRow);
            }
            else
            {
                // Only relations whose parent is the DataSet's first table are handled, and only
                // their first child column is checked. The parent link is set only when that
                // column is typed int, does not yet hold an int, and the parent table has at least
                // one row.
                foreach (DataRelation relation in TargetRow.Table.ParentRelations)
                {
                    DataTable parent = relation.ParentTable;
                    if (parent == parent.DataSet.Tables[0])
                    {
                        DataColumn childColumn = relation.ChildColumns[0];
                        if (!(TargetRow[childColumn] is int) && childColumn.DataType == typeof(int))
                        {
                            if (relation.ParentTable.Rows.Count > 0)
                            {
                                TargetRow.SetParentRow(relation.ParentTable.Rows[0]);
                            }
                        }
                    }
                }

                // The "Visible" column is preferred, and "Sichtbar" is searched only when it is
                // absent.
                DataColumn VisibleCol = DataColumnParser.FindColumn("Visible", TargetRow.Table);
                if (VisibleCol == null)
                    VisibleCol = DataColumnParser.FindColumn("Sichtbar", TargetRow.Table);
                if (VisibleCol != null)
                    TargetRow[VisibleCol] = true;
                // Die Art neuer Zeilen, wie sie die Vorgabezeile der Voreinstellungen trägt: eine Zeile ohne Art blendete der Filter
                // des Rasters mit ihrer Übernahme aus, und die Suche nach einer getippten Artikelnummer brach ab.
                DataColumn TypCol = DataColumnParser.FindColumn("Typ", TargetRow.Table);
                if (TypCol != null && !(TargetRow[TypCol] is int))
                    TargetRow[TypCol] = (int)StandardVorgangDetailTyp;
            }
        }

        /// <summary>
        /// Copies values by column position into target cells that are null or DBNull, so existing
        /// target values are kept. The target table needs at least as many columns, in the same
        /// order, as the default row. The final parent link needs the DataSet's first table to
        /// contain a row.
        /// </summary>
        private void DGVArtikel_CopyDefaultRowData(DataRow DefaultRow, DataRow TargetRow)
        {
            for (int i = 0; i < DefaultRow.ItemArray.Length; i++)
            {
                object r = TargetRow[i];
                if (r == null || (r is DBNull))
                    TargetRow[i] = DefaultRow[i];
            }
            TargetRow.SetParentRow(TargetRow.Table.DataSet.Tables[0].Rows[0]);
        }

        /// <summary>
        /// Built once from the attached table, mapping each parsed DataColumnName to its column.
        /// When two columns parse to the same name, the later column overwrites the earlier one.
        /// Columns added to the table afterwards are not included.
        /// </summary>
        private Dictionary<string, DataColumn> ArtikelColumnMapping
        {
            get
            {
                if (_ArtikelColumnMapping == null)
                {
                    _ArtikelColumnMapping = new Dictionary<string, DataColumn>();

                    foreach (DataColumn c in DGVArtikel.DataSource.GetAttachedDataTable().Columns)
                    {
                        DataColumnParser.DataColumnParseResult r = new DataColumnParser.DataColumnParseResult(c.ColumnName);
                        _ArtikelColumnMapping[r.DataColumnName] = c;
                    }
                }
                return _ArtikelColumnMapping;
            }
        }

        /// <summary>
        /// Checks for the format named after ClipboardRowData's full type name, which is the format
        /// that SetData(typeof(ClipboardRowData), ...) in the copy writes.
        /// </summary>
        public bool ClipboardHasRows { get { return Clipboard.ContainsData(typeof(ClipboardRowData).FullName); } }
        /// <summary>
        /// Returns false when the grid is read-only, when the clipboard has no payload, or when the
        /// payload table has no rows. Any exception raised while pasting clears the data under
        /// ClipBoardRowFormat and also returns false.
        /// </summary>
        public bool PasteRowsFromClipBoard(int Pos)
        {
            if (DGVArtikel.ReadOnly)
                return false;

            try
            {
                ClipboardRowData CD = (ClipboardRowData)(Clipboard.GetDataObject().GetData(typeof(ClipboardRowData)));
                if (CD == null || CD.SourceTable == null || CD.SourceTable.Select("").Length == 0)
                {
                    return false;
                }

                DataColumn WC = DataColumnParser.FindColumn("Typ", DGVArtikel.DataSource.GetAttachedDataTable());
                DataColumn SC = DataColumnParser.FindColumn("Sorting", CD.SourceTable);
                DataColumn TC = DataColumnParser.FindColumn("Typ", CD.SourceTable);
                // Clipboard tables may name their type column either "Typ" or "VorgangDetailTyp".
                // If neither exists, no type filtering is applied.
                if (TC == null)
                    TC = DataColumnParser.FindColumn("VorgangDetailTyp", CD.SourceTable);

                // ExtraTypeFilter is written against the grid's own type column. Replacing that
                // column's name with the source's type column name runs the same restriction on
                // the clipboard table. The result is ordered by the source's Sorting column.
                DataRow[] rows = TC == null ?
                        CD.SourceTable.Select(null, SC.ColumnName) :
                        CD.SourceTable.Select(ExtraTypeFilter.Replace(WC.ColumnName, TC.ColumnName), SC.ColumnName);

                // When type filtering drops every row, nothing is pasted. When it drops only some,
                // the user chooses whether to continue. For example, with 3 of 5 rows compatible,
                // answering Yes pastes those 3.
                if (rows.Length == 0 && CD.SourceTable.Rows.Count > 0)
                {
                    MessageBox.Show($"Diese Tabelle kann die in der Zwischenablage vorhandenen Daten nicht anzeigen.{Environment.NewLine}Die Zeilen besitzen einen unverträglichen Typ und werden daher nicht eingefügt.",
                        "Zeilen aus Zwischenablage einfügen", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
                else if (rows.Length < CD.SourceTable.Rows.Count)
                {
                    switch (MessageBox.Show(
                        $"Diese Tabelle kann nicht alle in der Zwischenablage vorhandenen Daten anzeigen ({rows.Length}/{CD.SourceTable.Rows.Count}).{Environment.NewLine}" +
                        $"Einige Zeilen besitzen einen unverträglichen Typ. Diese Zeilen können nicht eingefügt werden.{Environment.NewLine}{Environment.NewLine}" +
                        $"Sollen die anderen Zeilen eingefügt werden?",
                        "Zeilen aus Zwischenablage einfügen", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                    {
                        case DialogResult.Yes:
                            break;
                        case DialogResult.No:
                        default:
                            // leave, don't insert anything
                            return false;
                    }
                }

                // Now get Rid of the NewItemPlaceHolder Row
                if (Pos == ArtikelGrid.NewRowIndex && DGVArtikel.DataSource.Count == Pos + 1)
                {
                    ArtikelGrid.DataSource.RemoveAt(Pos);
                }

                int oldCount = ArtikelGrid.DataSource.Count;

                Int32 UnallowedZA, UnallowedSR;
                PasteCopiedRows(Pos, rows, CD.Preisgruppe, CD.Netto, out UnallowedZA, out UnallowedSR);
                ArtikelGrid.CurrentCell = ArtikelGrid[ArtikelGrid.Columns.GetFirstColumn(DataGridViewElementStates.Displayed).Index, Pos];
                // Rows are selected only if the list grew by exactly the pasted count. Starting at
                // Pos, the loop walks visible rows until it has selected that many or runs out of
                // rows (-1).
                if (ArtikelGrid.DataSource.Count == oldCount + rows.Length)
                {
                    for (int i = Pos, l = 0;
                        i > -1 && l < rows.Length;
                        i = ArtikelGrid.Rows.GetNextRow(i, DataGridViewElementStates.Visible), l++)
                    {
                        ArtikelGrid.Rows[i].Selected = true;
                    }
                }
            }
            catch (Exception)
            {
                Clipboard.SetData(ClipBoardRowFormat, null);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Pastes at the binding source's current position.
        /// </summary>
        public bool PasteRowsFromClipBoard()
        {
            return PasteRowsFromClipBoard(ArtikelGrid.DataSource.Position);
        }

        /// <summary>
        /// Collects the selected rows in grid order. Returns false when nothing is selected or when
        /// any step throws.
        /// </summary>
        public bool CopyRowsToClipBoard()
        {
            if (ArtikelGrid.Rows.GetRowCount(DataGridViewElementStates.Selected) == 0)
                return false;

            try
            {
                List<DataRow> SelectedRows = new List<DataRow>();
                for (int i = ArtikelGrid.Rows.GetFirstRow(DataGridViewElementStates.Selected);
                    i > -1;
                    i = ArtikelGrid.Rows.GetNextRow(i, DataGridViewElementStates.Selected))
                {
                    var rowView = (DataRowView)ArtikelGrid.DataSource[i];
                    // Ending the edit commits a pending new row into the table and applies pending
                    // cell edits, so the copied DataRow holds the values shown in the grid.
                    if (rowView.IsNew)
                    {
                        rowView.EndEdit();
                    }
                    if (rowView.IsEdit)
                    {
                        rowView.EndEdit();
                    }
                    SelectedRows.Add(rowView.Row);
                }
                return CopyRowsToClipBoard(SelectedRows);
            }
            catch { return false; }
        }

        /// <summary>
        /// Works on a copy of the whole working DataSet, so deleting unselected rows there leaves
        /// the grid's data untouched. All rows must come from the same table, whose first primary
        /// key column identifies them.
        /// </summary>
        private bool CopyRowsToClipBoard(List<DataRow> Rows)
        {
            if (Rows == null || Rows.Count == 0)
            {
                return false;
            }

            try
            {
                SimmoTech.Utils.Data.FastSerializableDataSet workingDataSet = 
                    WorkingDataSet.Copy();
                DataColumn p = DbManager.EnsurePrimaryKey(Rows[0].Table, false)[0];
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                // Builds a filter for every row outside the selection. For example, key column Id
                // with selected keys 4 and 7 gives "NOT ([Id] IN(4,7))".
                sb.Append("NOT ([").Append(p.ColumnName).Append("] IN(").Append(Rows[0][p]);
                for (int i = 1; i < Rows.Count; i++)
                {
                    sb.Append(',').Append(Rows[i][p]);
                }
                sb.Append("))");
                DataTable TBL = workingDataSet.Tables[Rows[0].Table.TableName];
                // In TVorgangDetail tables, the mapped Brutto and Netto columns are dropped from
                // the copy before it goes to the clipboard.
                if (System.String.Equals(TBL.Namespace, typeof(TVorgangDetail).FullName))
                {
                    Dictionary<string, DataColumn> mapping_col = (Dictionary<string, DataColumn>)(DataColumnParser.GetMappingDictionary(TBL, true));
                    DataColumn tmp;
                    tmp = mapping_col["Brutto"];
                    if (tmp != null)
                        TBL.Columns.Remove(tmp);
                    tmp = mapping_col["Netto"];
                    if (tmp != null)
                        TBL.Columns.Remove(tmp);
                }

                // A deleted row that was already stored stays in the table marked Deleted until
                // AcceptChanges removes it. After this loop, the copy holds only the selected
                // rows.
                foreach (DataRow unwanted in TBL.Select(sb.ToString()))
                {
                    unwanted.Delete();
                    if (unwanted.RowState == DataRowState.Deleted)
                        unwanted.AcceptChanges();
                }
                TBL.Select();
                // Pending proposed values are committed and modified rows are accepted, so the
                // clipboard rows carry their current values without pending edits or
                // modifications.
                foreach (DataRow r in TBL.Rows)
                {
                    if (r.HasVersion(DataRowVersion.Proposed))
                        r.EndEdit();
                    if (r.RowState == DataRowState.Modified)
                        r.AcceptChanges();
                }
                // Besides the table, the payload records the netto mode, the IsBestellung() result
                // and the current price group. Pasting passes the Netto and Preisgruppe values on
                // to the row copy.
                ClipboardRowData crd = new ClipboardRowData();
                crd.SourceTable = workingDataSet.Tables[Rows[0].Table.TableName];
                crd.Netto = IsNetto;
                crd.Einkauf = IsBestellung();
                crd.Preisgruppe = this.Preisgruppe;

                // The grid's own clipboard content is kept so other applications still receive the
                // selected cells. The typed payload is added alongside it, and SetDataObject keeps
                // the data after exit and retries 10 times, 100 ms apart, if the clipboard is
                // busy.
                DataObject DO = ArtikelGrid.GetClipboardContent();
                DO.SetData(typeof(ClipboardRowData), crd);
                Clipboard.SetDataObject(DO, true, 10, 100);
            }
            catch (Exception) { return false; }
            return true;
        }

        /// <summary>
        /// Pastes the given rows at the current position using the current price group and the
        /// grid's own netto mode, so no netto/brutto translation happens. The new-row placeholder
        /// is removed first, as in PasteRowsFromClipBoard.
        /// </summary>
        public void PasteCopiedRows(DataRow[] SourceRows, out Int32 errZA, out int errSR, bool SourceIsImportFramework = false)
        {
            errZA = errSR = 0;
            int srt = ArtikelGrid.DataSource.Position;
            if (srt == ArtikelGrid.NewRowIndex && DGVArtikel.DataSource.Count == srt + 1)
            {
                ArtikelGrid.DataSource.RemoveAt(srt);
            }
            int oldCount = ArtikelGrid.DataSource.Count;
            PasteCopiedRows(srt, SourceRows, Preisgruppe, IsNetto, out errZA, out errSR, SourceIsImportFramework);
            var c = ArtikelGrid.Columns.GetFirstColumn(DataGridViewElementStates.Displayed);
            int ci = (c != null) ? c.Index : 0;
            // Math.Max guards a position of -1, and column index 0 is used when no column is
            // displayed.
            ArtikelGrid.CurrentCell = ArtikelGrid[ci, Math.Max(0, srt)];
            if (ArtikelGrid.DataSource.Count == oldCount + SourceRows.Length)
            {
                for (int i = srt, l = 0;
                    i > -1 && l < SourceRows.Length;
                    i = ArtikelGrid.Rows.GetNextRow(i, DataGridViewElementStates.Visible), l++)
                {
                    ArtikelGrid.Rows[i].Selected = true;
                }
            }
        }

        /// <summary>
        /// Does nothing, and reports zero for both counts, when the grid is read-only or there are
        /// no source rows. Sort strings are applied and the rows are registered with
        /// RowSortingHelper at index before each row is added to its table. ResetBindings(false)
        /// then refreshes the list values without rereading the schema.
        /// </summary>
        public void PasteCopiedRows(int index, DataRow[] SourceRows, int Preisgruppe, bool PasteFromCopiedNetto, out Int32 UnallowedZA, out Int32 UnallowedSR, bool SourceIsImportFramework = false)
        {
            UnallowedZA = 0;
            UnallowedSR = 0;
            if (DGVArtikel.ReadOnly || SourceRows == null || SourceRows.Length== 0)
            {
                return;
            }

            List<DataRow> CopiedRows = new List<DataRow>();
            CopiedRows.AddRange(DGVArtikel_CreateDetailGroup(SourceRows, Preisgruppe, PasteFromCopiedNetto, out UnallowedZA, out UnallowedSR, SourceIsImportFramework));

            ApplySortStringsToRowArray(CopiedRows.ToArray());

            // Write
            RowSortingHelper.InsertAt(index, CopiedRows.ToArray(), false, true);
            foreach (DataRow dr in CopiedRows)
            {
                dr.Table.Rows.Add(dr);
            }
            ArtikelGrid.DataSource.ResetBindings(false);
            
            SetDirty();
        }

        public void InsertEmptyRow()
        {
            InsertEmptyRow(DGVArtikel.DataSource.Position);
        }

        /// <summary>
        /// Inserts a blank info row at index, following the same order as PasteCopiedRows: sort
        /// string, sorting helper, table, binding refresh, dirty flag. Read-only grids are left
        /// unchanged.
        /// </summary>
        public void InsertEmptyRow(int index)
        {
            if (DGVArtikel.ReadOnly)
            {
                return;
            }

            DataRow[] newRows = new DataRow[] { DGVArtikel_CreateInfoRow(string.Empty) };

            this.ApplySortStringsToRowArray(newRows);

            // Write
            RowSortingHelper.InsertAt(index, newRows, false, true);
            foreach (DataRow dr in newRows)
            {
                dr.Table.Rows.Add(dr);
            }
            ArtikelGrid.DataSource.ResetBindings(false);

            SetDirty();
        }
        #endregion

        #region private Methods

        /// <summary>
        /// Copies each source row into the target row at the same index and sums the per-row
        /// unallowed counts into UnallowedZA and UnallowedSR. Null arrays or arrays of different
        /// lengths throw. An empty target array shows a message and returns with zero counts.
        /// </summary>
        private void DGVArtikel_CopyGroupArtikel(DataRow[] TargetRows, DataRow[] SourceRows, int Preisgruppe, out int UnallowedZA, out int UnallowedSR, bool SourceIsImportFramework = false)
        {
            UnallowedZA = 0;
            UnallowedSR = 0;
            if (TargetRows == null)
            {
                throw new ArgumentNullException("Parameter TargetRows darf nicht null sein.");
            }
            if (SourceRows == null)
            {
                throw new ArgumentException("Parameter SourceRows darf nicht null sein.");
            }
            if (TargetRows.Length < 1)
            {
                MessageBox.Show(OwnerForm, "Die gewählte Artikelgruppe ist leer!","Einfügen von mehreren Artikeln");
                return;
            }
            if (TargetRows.Length != SourceRows.Length)
            {
                throw new ArgumentException("Source und Target müssen eine identische Länge haben.");
            }

            // The set-price prompt flags are reset both before and after the loop, so whatever
            // values the per-row copies leave in them do not carry over to later calls.
            this.NeedsUserAnswerInsertSetPrices = true;
            InsertArtikelSetPrices = false;
            for (int i = 0; i < SourceRows.Length; i++)
            {
                Int32 errZA, errSR;
                DGVArtikel_CopySimpleArtikel(TargetRows[i], SourceRows[i], Preisgruppe, out errZA, out errSR, SourceIsImportFramework);
                UnallowedZA += errZA;
                UnallowedSR += errSR;
            }
            this.NeedsUserAnswerInsertSetPrices = true;
            InsertArtikelSetPrices = false;
        }

        #endregion
    }
}
