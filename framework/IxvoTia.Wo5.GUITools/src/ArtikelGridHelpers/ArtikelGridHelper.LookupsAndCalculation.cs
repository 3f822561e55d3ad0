/*
 * Handles lookup results for the article grid's unit, VAT and price cells, and sets up the row
 * price calculation. For unit and VAT lookups, the chosen value is shown in the editing text box
 * as a preview. A one-shot Validated handler then either writes the matching ZUGFeRD code into its
 * column or clears it, depending on whether that preview survived the edit. Price lookups write a
 * rounded net or gross price as text into the editor. Before-search handlers pass a saved search
 * dialog memento to the trigger and copy it back into Config once the call ends. When the grid's
 * data source changes, column triggers, filters and the calculation are set up again, and
 * calculation results are passed on through CalculationResultsAvailable.
 */
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Data.Conditions.Compare;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.OfficeKit.DataBase;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Memento;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using static IxvoTia.OfficeKit.Plugin.SettingsManager;
using IxvoTia.OfficeKit.Shared;
using IxvoTia.Wo5.GUITools.Controls;
using static IxvoTia.Wo5.GUITools.OKGrid;
using static IxvoTia.Wo5.GUITools.OKDataBaseSearch;
using SimmoTech.Utils.Data;
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace IxvoTia.Wo5.GUITools.ArtikelGridHelpers
    {
    public partial class ArtikelGridHelper : Component, ISupportInitialize, IMementoOwner, INeedOwnedSearchDefinitionExtender
        {

        /// <summary>
        /// The ResultsAvailabe event of the Attached CalculationManager - but managed: only fired when valid!
        /// </summary>
        [Description("The ResultsAvailabe event of the Attached CalculationManager - but managed: only fired when valid!")]
        public event ArtikelCalculationManager.CalculationResultsAvailableHandler CalculationResultsAvailable;

        /// <summary>
        /// Only OK changes anything. The first result row gives both the unit shown in the cell and
        /// the ZUGFeRD code. The code is not written here but later, from the Validated handler, so
        /// the unit and its code stay in step with what the user finally commits.
        /// </summary>
        private void searchTrigger_EinheitLookup_SearchResultDataAvailable(object sender, OKDataBaseSearch.SearchTrigger.SearchResultDataAvailableEventArgs e)
            {
            #region die Werte MANUELL übernehmen: während dem Edit-Prozeß wird der BRUTTO-Wert VERLOREN
            // Actions listed explicitly with an empty body need no handling. Any other action is
            // passed on to the grid column trigger as TriggerFinishing.
            switch (e.Action)
                {
                case OfficeKit.Shared.DataBaseSearch.RequestedAction.OK:

                    using (FastSerializableDataSet FDS = e.GetFullDataSet())
                        {
                        // Breaking here leaves the switch, and the using block disposes the
                        // dataset. A null dataset, a missing table or an empty result leaves the
                        // editor text unchanged.
                        if (FDS == null) break;
                        DataTable SearchTable = FDS.Tables[0];
                        if (SearchTable == null || SearchTable.Rows.Count == 0) break;
                        // CV holds the display value and CZF the ZUGFeRD lookup code. Both are
                        // found by name in the search result table.
                        DataColumn CV = DataColumnParser.FindColumn("Einheit", SearchTable);
                        DataColumn CZF = DataColumnParser.FindColumn(ZUGFeRD_LU, SearchTable);

                        IDataGridViewEditingControl EditingControl = this.searchTrigger_EinheitLookup.EditingControl;

                        if (EditingControl == null) break;
                        DataGridView DGV = EditingControl.EditingControlDataGridView;
                        int RowIndex = EditingControl.EditingControlRowIndex;
                        // The edited cell is taken from the grid's current column and the editing
                        // control's row, not from the search trigger.
                        DataGridViewCell Cell = DGV[DGV.CurrentCellAddress.X, RowIndex];
                        // The value before the lookup and its formatted text are kept so the
                        // Validated handler can tell a revert apart from a changed value.
                        object helper = Cell.Value;
                        object helperFormatted = Cell.FormattedValue;
                        // The looked-up value is assigned only briefly, so the cell's own
                        // formatting yields its display text. The old value is then restored, so
                        // the bound row does not change until the edit is committed.
                        object val = SearchTable.Rows[0][CV];
                        Cell.Value = val;
                        var Formatted = Cell.FormattedValue as string;
                        Cell.Value = helper;
                        TextBoxBase TextEditor = (TextBoxBase)EditingControl;
                        // The cast requires an editing control that derives from TextBoxBase; any
                        // other control throws InvalidCastException here.
                        TextEditor.Text = Formatted;/* set als erste Annährung*/

                        /* im Validated-Event prüfen wir dann, ob wir noch im EditMode sind (ist nur dann der Fall,
                         * ist w noch im Edit-Mode,  wird die Einheit übernommen (der GUID als letztes)*/
                        EventHandler validated = null;
                        // The handler removes itself first, so it runs once per lookup. It writes
                        // the code if the committed value equals the looked-up one, or if the cell
                        // is still being edited and its text still matches the preview. Otherwise
                        // the code is cleared, but only when the value differs from the original
                        // and the text no longer matches the original display.
                        validated = (s, args) =>
                            {
                                ((TextBoxBase)EditingControl).Validated -= validated;
                            // For example, if the user picks a unit and tabs out, the committed
                            // value equals val and the code is written. If the user picks a unit
                            // and then types a different one, the first branch fails and the
                            // clearing branch is tested.
                            if (object.Equals(Cell.Value, val) ||
                                    (Cell.IsInEditMode && string.Equals(TextEditor.Text, Formatted)))
                                {
                                /* wir wollen es übernehmen */
                                DataGridViewColumn ZF_EinheitColumn = DGV.Columns.Cast<DataGridViewColumn>().Where(c => DataColumnParser.GetParsedName(c.DataPropertyName).Equals(ZUGFeRD_Einheit)).FirstOrDefault();
                                // The target column is found by the parsed name of its
                                // DataPropertyName, not by the grid column name.
                                DGV[ZF_EinheitColumn.Index, RowIndex].Value = SearchTable.Rows[0][CZF];

                                }
                                else if (!object.Equals(Cell.Value, helper))
                                {
                                // While still editing with the original text restored, nothing is
                                // cleared, because the user has effectively undone the lookup.
                                if (!Cell.IsInEditMode || !object.Equals(TextEditor.Text, helperFormatted))
                                {
                                    /* wieder löschen */
                                    DataGridViewColumn ZF_EinheitColumn = DGV.Columns.Cast<DataGridViewColumn>().Where(c => DataColumnParser.GetParsedName(c.DataPropertyName).Equals(ZUGFeRD_Einheit)).FirstOrDefault();
                                    // DBNull empties the code so it cannot describe a unit other
                                    // than the one entered.
                                    DGV[ZF_EinheitColumn.Index, RowIndex].Value = DBNull.Value;
                                    }
                                }
                            };
                        ((TextBoxBase)EditingControl).Validated += validated;
                        ((SearchTrigger)sender).Owner.Searching = false;/* EXPLIZIT! Siehe SearchTrigger.SearchResultDataAvailableEventArgs*/
                        // Only grid column event args carry navigation. After a taken result, the
                        // grid moves one cell forward.
                        if (e is SearchTrigger_DGVColumn.DGVSearchResultDataAvailableEventArgs)
                            {
                            ((SearchTrigger_DGVColumn.DGVSearchResultDataAvailableEventArgs)e).TriggerFinishingNavigation =
                                    OKGridBase.CellNav_StandardAction.TabForward;
                            }
                        }
                    break;
                // These actions produce no value to apply, so nothing is passed back to the
                // trigger.
                case OfficeKit.Shared.DataBaseSearch.RequestedAction.None:
                case OfficeKit.Shared.DataBaseSearch.RequestedAction.Cancel:
                case OfficeKit.Shared.DataBaseSearch.RequestedAction.Search:
                case OfficeKit.Shared.DataBaseSearch.RequestedAction.Refresh:
                case OfficeKit.Shared.DataBaseSearch.RequestedAction.Close:
                    break;
                // Unlisted actions are handed to the grid column trigger to finish on, if the args
                // support it.
                default:
                    if (e is SearchTrigger_DGVColumn.DGVSearchResultDataAvailableEventArgs)
                        {
                        ((SearchTrigger_DGVColumn.DGVSearchResultDataAvailableEventArgs)e).TriggerFinishing = e.Action;
                        }
                    break;
                }
            #endregion
            }

        /// <summary>
        /// Runs before the VAT search dialog opens. It gives the dialog its saved memento and the
        /// plugin color, and it registers a handler that saves the memento back into Config after
        /// this one call.
        /// </summary>
        private void searchTrigger_MWStLookup_BeforeSearchCall(object sender, CancelEventArgs e)
            {
            SearchTrigger_DGVColumn Trigger = (SearchTrigger_DGVColumn)sender;
            Trigger.Owner.Settings.SearchDialogMemento = this.Config.MWStSearch;
            Trigger.Owner.Settings.CallingPluginColor = this.PCS.refColor;
            Trigger.DropDown_MaxHeight = 0;
            EventHandler AfterSearchCall_Once = null;
            // The handler unsubscribes before saving, so each BeforeSearchCall pairs with exactly
            // one write-back and handlers do not build up over repeated searches.
            AfterSearchCall_Once = (Sender, Args) =>
            {
                Trigger.AfterSearchCall -= AfterSearchCall_Once;
                this.Config.MWStSearch = Trigger.Owner.Settings.SearchDialogMemento;
            };
            Trigger.AfterSearchCall += AfterSearchCall_Once;
            }
        /// <summary>
        /// Works like the unit lookup, but reads the VAT value from the "Wert" column. The matching
        /// category code is written into, or cleared from, the column whose parsed DataPropertyName
        /// equals ZUGFeRD_MWStCategory.
        /// </summary>
        private void searchTrigger_MWStLookup_SearchResultDataAvailable(object sender, SearchTrigger.SearchResultDataAvailableEventArgs e)
            {
            #region die Werte MANUELL übernehmen: während dem Edit-Prozeß wird der BRUTTO-Wert VERLOREN
            switch (e.Action)
                {
                case OfficeKit.Shared.DataBaseSearch.RequestedAction.OK:

                    using (FastSerializableDataSet FDS = e.GetFullDataSet())
                        {
                        if (FDS == null) break;
                        DataTable SearchTable = FDS.Tables[0];
                        if (SearchTable == null || SearchTable.Rows.Count == 0) break;
                        DataColumn CV = DataColumnParser.FindColumn("Wert", SearchTable);
                        DataColumn CZF = DataColumnParser.FindColumn(ZUGFeRD_LU_MWStCategory, SearchTable);

                        IDataGridViewEditingControl EditingControl = this.searchTrigger_MWStLookup.EditingControl;

                        if (EditingControl == null) break;
                        DataGridView DGV = EditingControl.EditingControlDataGridView;
                        int RowIndex = EditingControl.EditingControlRowIndex;
                        DataGridViewCell Cell = DGV[DGV.CurrentCellAddress.X, RowIndex];
                        object helper = Cell.Value;
                        object helperFormatted = Cell.FormattedValue;
                        // val stays captured by the Validated handler and is compared there
                        // against the committed cell value.
                        object val = SearchTable.Rows[0][CV];
                        Cell.Value = val;

                        var Formatted = Cell.FormattedValue as string;
                        Cell.Value = helper;
                        TextBoxBase TextEditor = (TextBoxBase)EditingControl;
                        TextEditor.Text = Formatted;/* set als erste Annährung*/

                        /* im Validated-Event prüfen wir dann, ob wir noch im EditMode sind (ist nur dann der Fall,
                         * ist wir noch im Edit-Mode,  wird die Einheit übernommen (der GUID als letztes)*/
                        EventHandler validated = null;
                        // This uses the same once-only rule as the unit lookup. The code is kept
                        // if the value was committed or the preview text is still there. It is
                        // cleared when a different value ends up in the cell.
                        validated = (s, args) =>
                        {
                            ((TextBoxBase)EditingControl).Validated -= validated;
                            if (object.Equals(Cell.Value, val) ||
                                    (Cell.IsInEditMode && string.Equals(TextEditor.Text, Formatted)))
                            {
                                /* wir wollen es übernehmen */
                                DataGridViewColumn ZF_EinheitColumn = DGV.Columns.Cast<DataGridViewColumn>().Where(c => DataColumnParser.GetParsedName(c.DataPropertyName).Equals(ZUGFeRD_MWStCategory)).FirstOrDefault();
                                // The code is read from the first search row at validation time,
                                // not when the result arrived.
                                DGV[ZF_EinheitColumn.Index, RowIndex].Value = SearchTable.Rows[0][CZF];
                            }
                            else if (!object.Equals(Cell.Value, helper))
                            {
                                if (!Cell.IsInEditMode || !object.Equals(TextEditor.Text, helperFormatted))
                                {
                                    /* wieder löschen */
                                    DataGridViewColumn ZF_EinheitColumn = DGV.Columns.Cast<DataGridViewColumn>().Where(c => DataColumnParser.GetParsedName(c.DataPropertyName).Equals(ZUGFeRD_MWStCategory)).FirstOrDefault();
                                    // The category code is cleared so it does not stay behind
                                    // after another VAT value is entered.
                                    DGV[ZF_EinheitColumn.Index, RowIndex].Value = DBNull.Value;
                                }
                            }
                        };
                        ((TextBoxBase)EditingControl).Validated += validated;
                        ((SearchTrigger)sender).Owner.Searching = false;/* EXPLIZIT! Siehe SearchTrigger.SearchResultDataAvailableEventArgs*/
                        if (e is SearchTrigger_DGVColumn.DGVSearchResultDataAvailableEventArgs)
                            {
                            ((SearchTrigger_DGVColumn.DGVSearchResultDataAvailableEventArgs)e).TriggerFinishingNavigation =
                                    OKGridBase.CellNav_StandardAction.TabForward;
                            }
                        }
                    break;
                case OfficeKit.Shared.DataBaseSearch.RequestedAction.None:
                case OfficeKit.Shared.DataBaseSearch.RequestedAction.Cancel:
                case OfficeKit.Shared.DataBaseSearch.RequestedAction.Search:
                case OfficeKit.Shared.DataBaseSearch.RequestedAction.Refresh:
                case OfficeKit.Shared.DataBaseSearch.RequestedAction.Close:
                    break;
                default:
                    if (e is SearchTrigger_DGVColumn.DGVSearchResultDataAvailableEventArgs)
                        {
                        ((SearchTrigger_DGVColumn.DGVSearchResultDataAvailableEventArgs)e).TriggerFinishing = e.Action;
                        }
                    break;
                }
            #endregion
            }

        /// <summary>
        /// Shared by the three price triggers; any other sender cancels the search. It also cancels
        /// when no cell is being edited or when the row has no valid article id. Otherwise it
        /// limits the search to that article's sales prices and restores the saved dialog memento.
        /// </summary>
        private void searchTrigger_ArtikelPreis_BeforeSearchCall(object sender, CancelEventArgs e)
            {
            if (sender != this.searchTrigger_ArtikelPreis && sender != this.searchTrigger_ArtikelPreisNetto
                && sender != this.searchTrigger_ArtikelPreisBrutto)
                {
                e.Cancel = true;
                return;
                }
            /* damit wir nach dem letzten Preis sortiert bekommen, müssen wir preselect den einen Wert anhängen */
            SearchTrigger_DGVColumnOptional Trigger = (SearchTrigger_DGVColumnOptional)sender;
            // Without an editing control there is no row index to read the article from.
            if (Trigger.ColumnOwner.EditingControl == null)
                {
                e.Cancel = true;
                return;
                }
            Trigger.Owner.Settings.CallingPluginColor = this.PCS.refColor;
            int Row = ((IDataGridViewEditingControl)Trigger.ColumnOwner.EditingControl).EditingControlRowIndex;
            // Assumes the column's DataSource is a BindingSource. The grid row index is mapped to
            // its DataRow through it.
            DataRow DR = ((BindingSource)Trigger.ColumnOwner.DataSource).GetDataRow(Row);
            DataColumn DC = DataColumnParser.FindColumn("Artikel", DR.Table);
            object artID = DR[DC];
            // A null, DBNull or non-int value, or an id of 0 or less, cancels the search. For
            // example, a new row with no article yet holds DBNull and opens no dialog.
            if (!(artID is int) || (int)artID < 1)
                {
                e.Cancel = true;
                return;
                }
            // The preselect condition compares ArtikelID in the TArtikelPreisVK table with the
            // row's article id.
            Trigger.Owner.Settings.Preselect =
                new EQUAL<int>(
                new FULLYQUALIFIEDFIELD<int>(new DBTABLE(new TArtikelPreisVK().Name), new DBFIELD<int>("ArtikelID")),
                new LITERAL<int>((int)artID));
            Trigger.Owner.Settings.SearchDialogMemento = this.Config.PreisSearch;
            // Here the drop-down width is set to 0, where the VAT lookup sets the height.
            Trigger.DropDown_MaxWidth = 0;
            EventHandler AfterSearchCall_Once = null;
            // This is a one-shot write-back of the price dialog memento into Config, as in the VAT
            // lookup.
            AfterSearchCall_Once = (Sender, Args) =>
            {
                Trigger.AfterSearchCall -= AfterSearchCall_Once;
                this.Config.PreisSearch = Trigger.Owner.Settings.SearchDialogMemento;
            };
            Trigger.AfterSearchCall += AfterSearchCall_Once;
            }
        /// <summary>
        /// On OK, reads Netto or Brutto from the first result row depending on IsNetto. It rounds
        /// the price and writes it as text into the editor. The bound cell itself is not set here,
        /// so the value is committed through the normal edit path.
        /// </summary>
        private void searchTrigger_ArtikelPreis_SearchResultDataAvailable(object sender, SearchTrigger.SearchResultDataAvailableEventArgs e)
            {
            #region die Werte MANUELL übernehmen: während dem Edit-Prozeß wird der BRUTTO-Wert VERLOREN
            switch (e.Action)
                {
                case OfficeKit.Shared.DataBaseSearch.RequestedAction.OK:

                    using (FastSerializableDataSet FDS = e.GetFullDataSet())
                        {
                        if (FDS == null) break;


                        IDataGridViewEditingControl EditingControl = this.searchTrigger_ArtikelPreis.EditingControl;


                        if (EditingControl == null) break;
                        DataGridView DGV = EditingControl.EditingControlDataGridView;

                        DataTable SearchTable = FDS.Tables[0];
                        object PreisValue;
                        if (this.IsNetto)
                            {
                            PreisValue = SearchTable.Rows[0][DataColumnParser.FindColumn("Netto", SearchTable)];
                            }
                        else
                            {
                            PreisValue = SearchTable.Rows[0][DataColumnParser.FindColumn("Brutto", SearchTable)];
                            }
                        // A null, DBNull or non-convertible price is treated as 0.
                        if (!(PreisValue is IConvertible) || Convert.IsDBNull(PreisValue))
                            {
                            PreisValue = 0d;
                            }
                        decimal Preis = Convert.ToDecimal(PreisValue as IConvertible);
                        // At least two decimal places are used. A stored 0 or 1 becomes 2, and a
                        // stored 4 stays 4.
                        int DecimalPlace = Math.Max(2, Convert.ToInt32(SearchTable.Rows[0][DataColumnParser.FindColumn("DecimalPlace", SearchTable)] as IConvertible));
                        int RowIndex = EditingControl.EditingControlRowIndex;
                        DataGridViewCell Cell = DGV[DGV.CurrentCellAddress.X, RowIndex];

                        ((TextBoxBase)EditingControl).Text = Calculations.Round(Preis, DecimalPlace).ToString();
                        ((SearchTrigger)sender).Owner.Searching = false;/* EXPLIZIT! Siehe SearchTrigger.SearchResultDataAvailableEventArgs*/
                        if (e is SearchTrigger_DGVColumn.DGVSearchResultDataAvailableEventArgs)
                            {
                            ((SearchTrigger_DGVColumn.DGVSearchResultDataAvailableEventArgs)e).TriggerFinishingNavigation =
                                    OKGridBase.CellNav_StandardAction.TabForward;
                            }
                        }
                    break;
                case OfficeKit.Shared.DataBaseSearch.RequestedAction.None:
                case OfficeKit.Shared.DataBaseSearch.RequestedAction.Cancel:
                case OfficeKit.Shared.DataBaseSearch.RequestedAction.Search:
                case OfficeKit.Shared.DataBaseSearch.RequestedAction.Refresh:
                case OfficeKit.Shared.DataBaseSearch.RequestedAction.Close:
                    break;
                default:
                    if (e is SearchTrigger_DGVColumn.DGVSearchResultDataAvailableEventArgs)
                        {
                        ((SearchTrigger_DGVColumn.DGVSearchResultDataAvailableEventArgs)e).TriggerFinishing = e.Action;
                        }
                    break;
                }
            #endregion
            }

        /// <summary>
        /// Unlike the shared price handler, this always reads the Netto column, whatever IsNetto
        /// says, and only DBNull falls back to 0.
        /// </summary>
        private void searchTrigger_ArtikelPreisNetto_SearchResultDataAvailable(object sender, SearchTrigger.SearchResultDataAvailableEventArgs e)
            {
            #region die Werte MANUELL übernehmen: während dem Edit-Prozeß wird der BRUTTO-Wert VERLOREN
            switch (e.Action)
                {
                case OfficeKit.Shared.DataBaseSearch.RequestedAction.OK:

                        {
                        FastSerializableDataSet FDS = e.GetFullDataSet();
                        if (FDS == null) break;


                        IDataGridViewEditingControl EditingControl = this.searchTrigger_ArtikelPreisNetto.EditingControl;


                        if (EditingControl == null) break;
                        DataGridView DGV = EditingControl.EditingControlDataGridView;

                        DataTable SearchTable = FDS.Tables[0];
                        object PreisValue = SearchTable.Rows[0][DataColumnParser.FindColumn("Netto", SearchTable)];
                        // DBNull gives 0. Any other value goes through Convert.ToDecimal as an
                        // IConvertible.
                        decimal Preis = Convert.IsDBNull(PreisValue) ? 0m : Convert.ToDecimal(PreisValue as IConvertible);
                        // This uses the same minimum of two decimal places as the shared price
                        // handler.
                        int DecimalPlace = Math.Max(2, Convert.ToInt32(SearchTable.Rows[0][DataColumnParser.FindColumn("DecimalPlace", SearchTable)] as IConvertible));
                        int RowIndex = EditingControl.EditingControlRowIndex;
                        DataGridViewCell Cell = DGV[DGV.CurrentCellAddress.X, RowIndex];

                        ((TextBoxBase)EditingControl).Text = Calculations.Round(Preis, DecimalPlace).ToString();
                        ((SearchTrigger)sender).Owner.Searching = false;/* EXPLIZIT! Siehe SearchTrigger.SearchResultDataAvailableEventArgs*/
                        if (e is SearchTrigger_DGVColumn.DGVSearchResultDataAvailableEventArgs)
                            {
                            ((SearchTrigger_DGVColumn.DGVSearchResultDataAvailableEventArgs)e).TriggerFinishingNavigation =
                                    OKGridBase.CellNav_StandardAction.TabForward;
                            }
                        }
                    break;
                case OfficeKit.Shared.DataBaseSearch.RequestedAction.None:
                case OfficeKit.Shared.DataBaseSearch.RequestedAction.Cancel:
                case OfficeKit.Shared.DataBaseSearch.RequestedAction.Search:
                case OfficeKit.Shared.DataBaseSearch.RequestedAction.Refresh:
                case OfficeKit.Shared.DataBaseSearch.RequestedAction.Close:
                    break;
                default:
                    if (e is SearchTrigger_DGVColumn.DGVSearchResultDataAvailableEventArgs)
                        {
                        ((SearchTrigger_DGVColumn.DGVSearchResultDataAvailableEventArgs)e).TriggerFinishing = e.Action;
                        }
                    break;
                }
            #endregion
            }

        /// <summary>
        /// This is the gross counterpart: it always reads the Brutto column and then rounds and
        /// writes the price in the same way.
        /// </summary>
        private void searchTrigger_ArtikelPreisBrutto_SearchResultDataAvailable(object sender, SearchTrigger.SearchResultDataAvailableEventArgs e)
            {
            #region die Werte MANUELL übernehmen: während dem Edit-Prozeß wird der BRUTTO-Wert VERLOREN
            switch (e.Action)
                {
                case OfficeKit.Shared.DataBaseSearch.RequestedAction.OK:

                        {
                        FastSerializableDataSet FDS = e.GetFullDataSet();
                        if (FDS == null) break;


                        IDataGridViewEditingControl EditingControl = this.searchTrigger_ArtikelPreisBrutto.EditingControl;


                        if (EditingControl == null) break;
                        DataGridView DGV = EditingControl.EditingControlDataGridView;

                        DataTable SearchTable = FDS.Tables[0];
                        object PreisValue = SearchTable.Rows[0][DataColumnParser.FindColumn("Brutto", SearchTable)];
                        // DBNull gives 0. Any other value goes through Convert.ToDecimal as an
                        // IConvertible.
                        decimal Preis = Convert.IsDBNull(PreisValue) ? 0m : Convert.ToDecimal(PreisValue as IConvertible);
                        int DecimalPlace = Math.Max(2, Convert.ToInt32(SearchTable.Rows[0][DataColumnParser.FindColumn("DecimalPlace", SearchTable)] as IConvertible));
                        int RowIndex = EditingControl.EditingControlRowIndex;
                        DataGridViewCell Cell = DGV[DGV.CurrentCellAddress.X, RowIndex];

                        ((TextBoxBase)EditingControl).Text = Calculations.Round(Preis, DecimalPlace).ToString();
                        ((SearchTrigger)sender).Owner.Searching = false;/* EXPLIZIT! Siehe SearchTrigger.SearchResultDataAvailableEventArgs*/
                        if (e is SearchTrigger_DGVColumn.DGVSearchResultDataAvailableEventArgs)
                            {
                            ((SearchTrigger_DGVColumn.DGVSearchResultDataAvailableEventArgs)e).TriggerFinishingNavigation =
                                    OKGridBase.CellNav_StandardAction.TabForward;
                            }
                        }
                    break;
                case OfficeKit.Shared.DataBaseSearch.RequestedAction.None:
                case OfficeKit.Shared.DataBaseSearch.RequestedAction.Cancel:
                case OfficeKit.Shared.DataBaseSearch.RequestedAction.Search:
                case OfficeKit.Shared.DataBaseSearch.RequestedAction.Refresh:
                case OfficeKit.Shared.DataBaseSearch.RequestedAction.Close:
                    break;
                default:
                    if (e is SearchTrigger_DGVColumn.DGVSearchResultDataAvailableEventArgs)
                        {
                        ((SearchTrigger_DGVColumn.DGVSearchResultDataAvailableEventArgs)e).TriggerFinishing = e.Action;
                        }
                    break;
                }
            #endregion
            }
        /// <summary>
        /// Does nothing while Calculation is null. It detaches the calculation and picks the
        /// calculator version from WorkingDataSet. It then initializes a net or gross row
        /// calculator for the grid's table and reattaches the results handler before rebuilding the
        /// grid binding. With ConnectEvents set, it also reconnects trigger events and applies the
        /// currency format to the result columns.
        /// </summary>
        private void InitDetailCalculation(bool ConnectEvents)
            {
            if (this.Calculation != null)
                {
                this.Calculation.ResultsAvailable -= Calculation_ResultsAvailable;
                this.Calculation.DisconnectTriggerEvents();

                // The table name is read before the binding is rebuilt and is passed to Init, so
                // the calculator works on the grid's table.
                string MyTableName = this.DGVArtikel.DataSource.GetAttachedDataTable().TableName;
                /* damit dürfte spätestens mit PXX das richtige Binding ausgewählt werden*/
                this.DGVArtikel.AutoGenerateColumns = false;
                this.DGVArtikel.AutoGenerateColumns = true;
                // The version defaults to 1. It is read only when the first table is named
                // "TVorgang", has exactly one row and holds an int CalculatorVersion. For example,
                // a value of 2 gives csVersion 2, while DBNull or two rows keep 1.
                int csVersion = 1;
                DataTable testTable = null;
                DataTable DT = WorkingDataSet.Tables[0];
                testTable = DT;
                if (DT != null && testTable.TableName == "TVorgang" && testTable.Rows.Count == 1)
                    {
                    DataColumn csv = DataColumnParser.FindColumn("CalculatorVersion", testTable);
                    if (csv != null)
                        {
                        var value = testTable.Rows[0][csv];
                        if (value is int)
                            {
                            csVersion = (int)value;
                            }
                        }
                    }
                // IsNetto alone decides the row calculator type passed to Init.
                if (this.IsNetto)
                    {
                    this.Calculation.Init<Calculations.RowCalculatorNetto>(this.OwnerForm,
                            WorkingDataSet, MyTableName, this.Settings, csVersion);
                    }
                else
                    {
                    this.Calculation.Init<Calculations.RowCalculatorBrutto>(this.OwnerForm,
                            WorkingDataSet, MyTableName, this.Settings, csVersion);
                    }
                if (ConnectEvents) { this.Calculation.ConnectTriggerEvents(true); }
                //WORKAROUND: Clear Event - Handler von Calculation_ResultsAvailable
                this.Calculation.ResultsAvailable -= Calculation_ResultsAvailable;
                // Together with the removal at the top of the method, removing right before adding
                // keeps repeated calls from stacking subscriptions.
                this.Calculation.ResultsAvailable += Calculation_ResultsAvailable;

                // The bindings are reset and the grid's own binding rebuilt after Init, so the
                // columns exist when their formats are set below.
                this.DGVArtikel.DataSource.ResetBindings(true);
                this.DGVArtikel.DoOwnBinding();
                if (ConnectEvents)
                    {
                    /* unser "CE" zu geben, setzt voraus, daß wir schon die RICHTOGEN Columns haben
                     * jede andere Lösung löst beim Bearbeiten der Daten einen EXCEPTION aus*/
                    string FormatString = FloatFormatHelpers.AdjustCurrencyFormat(GlobalSetting.Format_CurrencyShort,
                            this.PersistedGlobalSettings.Settings, (int)this.PersistedGlobalSettings.Settings[GlobalSetting.Calculation_RoundingDecimalPlaceBasicItem],
                            (string)this.PersistedGlobalSettings.Settings[GlobalSetting.Format_WaehrungSymbol]);
                    // Brutto and Netto result columns are always formatted. The single-price
                    // columns are formatted only when the manager defines them.
                    if (this.DGVArtikel.AllowOwnBinding)
                        {
                        this.DGVArtikel.Columns[this.CalculationMgr.BruttoResult.ColumnName].DefaultCellStyle.Format = FormatString;
                        this.DGVArtikel.Columns[this.CalculationMgr.NettoResult.ColumnName].DefaultCellStyle.Format = FormatString;

                        if (this.CalculationMgr.PriceForOne != null)
                            {
                            this.DGVArtikel.Columns[this.CalculationMgr.PriceForOne.ColumnName].DefaultCellStyle.Format = FormatString;
                            }
                        if (this.CalculationMgr.PriceForOneBrutto != null)
                            {
                            this.DGVArtikel.Columns[this.CalculationMgr.PriceForOneBrutto.ColumnName].DefaultCellStyle.Format = FormatString;
                            }
                        if (this.CalculationMgr.PriceForOneNetto != null)
                            {
                            this.DGVArtikel.Columns[this.CalculationMgr.PriceForOneNetto.ColumnName].DefaultCellStyle.Format = FormatString;
                            }
                        }
                    }
                }
            }

        /// <summary>
        /// Passes sender and args on unchanged, and only when a handler is attached to
        /// CalculationResultsAvailable.
        /// </summary>
        private void Calculation_ResultsAvailable(object sender, ArtikelCalculationManager.CalculationResultsAvailableEventArgs e)
            {
            if (this.CalculationResultsAvailable != null)
                {
                this.CalculationResultsAvailable(sender, e);
                }
            }

        /// <summary>
        /// A null data source only detaches the results handler. Otherwise AddingNew is
        /// re-subscribed with remove-then-add, so it is attached once. Setup waits for
        /// OwnBindingComplete when there is no sort and own binding is allowed; otherwise it runs
        /// right away.
        /// </summary>
        private void DGVArtikel_DataSourceChanged(object sender, EventArgs e)
            {
            var BS = this.DGVArtikel.DataSource;
            if (BS == null)
                {
                if (this.Calculation != null) { this.Calculation.ResultsAvailable -= Calculation_ResultsAvailable; }
                return;
                }
            BS.AddingNew -= BS_AddingNew;
            BS.AddingNew += BS_AddingNew;
            if (string.IsNullOrEmpty(BS.Sort) && this.DGVArtikel.AllowOwnBinding)
                {
                this.DGVArtikel.OwnBindingComplete -= DGVArtikel_OwnBindingComplete;
                this.DGVArtikel.OwnBindingComplete += DGVArtikel_OwnBindingComplete;
                }
            else
                {
                DGVArtikel_OwnBindingComplete(sender, e);
                }
            }

        /// <summary>
        /// The handler unsubscribes itself, so setup runs once per data source change. Column
        /// triggers come first, then filters, and then the calculation with events connected, which
        /// formats the result columns.
        /// </summary>
        private void DGVArtikel_OwnBindingComplete(object sender, EventArgs e)
               {
            DGVArtikel.OwnBindingComplete -= DGVArtikel_OwnBindingComplete;
            InitColumnTriggers();
                   /* On Set DataSource and BindingSource.AddingNew, attach a method that fills the FilterList with new values */
            EnsureFilters();
            InitDetailCalculation(true);
            }
        /// <summary>
        /// A filter change only rebuilds the filter list.
        /// </summary>
        private void BS_FilterChanged(object sender, EventArgs e)
            {
            EnsureFilters();
            }
        /// <summary>
        /// Delegates to the EnsureFilters overload with null as its argument.
        /// </summary>
        private void EnsureFilters()
            {
            this.EnsureFilters(null);
            }
        }
    }
