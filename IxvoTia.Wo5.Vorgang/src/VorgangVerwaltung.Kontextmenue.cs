/*
 * Prepares the Vorgang data tables for binding and drives the right-click and split-button menus
 * that create, edit or print a follow-up document from a selected Vorgang. Before binding,
 * computed columns and a self-relation on TVorgang mark each row by whether its history chain
 * already holds a row of certain type values, and key columns are hidden in both data sets. A
 * right-click on the main or detail Vorgang grid builds a context menu whose item handler calls
 * FromContext, passing which grid it came from. FromContext turns the clicked item's Tag into a
 * document kind, an edit mode and a call mode, then either opens the existing follow-up by key or
 * starts a new one from the grid, and afterwards reselects the affected rows. Double-clicking a
 * data row runs the edit command when the user has edit rights.
 */
using System;
using System.Collections.Generic;
using System.Data;

using System.Runtime.InteropServices;
using System.Runtime.Remoting;
using System.Windows.Forms;
using System.Xml.Serialization;

using SimmoTech.Utils.Data;

using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUITools;

using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.DataBase;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Krypton.Navigator;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Remoting;
using IxvoTia.OfficeKit.Shared;
using static IxvoTia.Wo5.GUITools.GUIHelpers;

using static IxvoTia.OfficeKit.UserAccessRights;


namespace IxvoTia.Wo5.Vorgang
{
	public sealed partial class VorgangVerwaltung : Wo5MasterDetailFiltered
	{

        /// <summary>
        /// Runs before the grids are bound, so the columns added and hidden here are already in the
        /// schema the bindings see; each data set key gets its own preparation.
        /// </summary>
        protected override void FinishInitDefault_PreBinding(string DataSetKey, System.Collections.Generic.Dictionary<string, BindingSourceToDataGridMapping> Mappings)
        {
            FastSerializableDataSet ds = GetDataSet(DataSetKey);

            switch (DataSetKey)
            {
                case DataSetKey_Vorgaenge:
                    try
                    {
                        DataTable Tab = ds.Tables["TVorgang"];

                        // ermitteln, ob der aktuelle Vorgang eine Rechnung ist
                        var c1 = DataColumnParser.FindColumn("VorgangTyp", Tab);

                        // Expression column: 1 when the type column equals 13 or 11, otherwise 0.
                        // It must exist before the aggregate column below reads it through the
                        // relation.
                        Tab.Columns.Add("_IsRechnung",typeof(int), 
                            string.Format(
                                "IIF(([{0}]={1} OR [{0}]={2}),1,0)",
                                c1.ColumnName,
                                13,
                                11
                            ) );
                        // Same pattern as _IsRechnung; both compared values here are 1, so the
                        // column is 1 only for that single type value.
                        Tab.Columns.Add("_IsLieferschein", typeof(int),
                            string.Format(
                                "IIF(([{0}]={1} OR [{0}]={2}),1,0)",
                                c1.ColumnName,
                                1,
                                1
                            ));

                        var c2 = DataColumnParser.FindColumn("VorgangHistorie", Tab);

                        // Child side of the self-relation: a copy of VorgangHistorie with null
                        // turned into 0, so each row links to every row that has the same
                        // VorgangHistorie value.
                        var newHistorieChild = Tab.Columns.Add("VorgangHistorieChild", typeof(int), String.Format("ISNULL([{0}], 0)", c2.ColumnName));
                        // createConstraints is false because many rows share one VorgangHistorie
                        // value; with constraints, the parent column would get a unique constraint
                        // and adding the relation would fail on those duplicates.
                        var rel = new DataRelation(
                                    "_r_Vorgang2HistoryVorgang"
                                    , c2
                                    , newHistorieChild
                                    , false
                                    );

                        Tab.ChildRelations.Add(rel);
                        // True when any row in the same history chain has _IsRechnung = 1.
                        // Example: rows with types 13 and 5 in chain 7 give every row of chain 7
                        // true here. This needs the relation added first.
                        Tab.Columns.Add("_i_fs_Rechnung erzeugt", typeof(bool), @"MAX(child(_r_Vorgang2HistoryVorgang)._IsRechnung) > 0");
                        Tab.Columns.Add("_i_fs_Lieferschein erzeugt", typeof(bool), @"MAX(child(_r_Vorgang2HistoryVorgang)._IsLieferschein) > 0");

                        // Schlüssel, Typ, Person, Historie (auch ihre Kopie für die Beziehung) und Löschvermerk liest der Code mit ihrem
                        // Namen aus der Zeile (Auswahl nach Refresh und Bearbeiten, Seitenfilter, Kontextmenü); das Raster zeigt sie nicht.
                        foreach (string Innen in new[] { "VorgangID", "VorgangTyp_FixedChoiceID", "PersonID_Fremd", "VorgangHistorieID", "VorgangHistorieChild", "Geloescht" })
                            Tab.Columns[Innen].ColumnMapping = MappingType.Hidden;
                    }
                    catch (Exception)
                    {

                        throw;
                    }
                    break;

                case DataSetKey_AboVorgaenge:
                    break;

                case DataSetKey_History:
                    // Die Schlüssel der Detailliste „Vorgänge“ liest der Code mit ihrem Namen (VorgangHistorieID bei der Auswahl des
                    // letzten Vorgangs der Kette, VorgangID beim Bearbeiten, den Typ beim Löschen); das Raster zeigt sie nicht. Ohne
                    // geladene Daten (die Seite wird erst beim Zeigen geladen) ist nichts zu verbergen.
                    if (ds == null)
                        break;
                    foreach (string Innen in new[] { "VorgangHistorieDetailID", "VorgangHistorieID", "VorgangID", "VorgangTyp_FixedChoiceID", "PersonID_Fremd" })
                        ds.Tables["TVorgangHistorieDetail"].Columns[Innen].ColumnMapping = MappingType.Hidden;
                    // Ebenso Schlüssel, Person und Löschvermerk der Hauptliste.
                    foreach (string Innen in new[] { "VorgangHistorieID", "PersonID_Fremd", "Geloescht" })
                        ds.Tables["TVorgangHistorie"].Columns[Innen].ColumnMapping = MappingType.Hidden;
                    break;
            }
        }

        /// <summary>
        /// Only the key "DataSet braucht Db-Update" reaches the base update. Every other key
        /// returns true without touching the database, so a new data set key that should reload has
        /// to be added to this switch.
        /// </summary>
        protected override bool UpdateDataSet(string DataSetKey, RefreshType RefreshType)
        {
            switch (DataSetKey)
            {
                case "DataSet braucht Db-Update":
                    return base.UpdateDataSet(DataSetKey, RefreshType);
            }
            return true;
        }




		/// <summary>
		/// Only the right button builds the menu. The menu state is read from the history ID of the
		/// current main grid row, so it describes the chain of the row under selection.
		/// </summary>
		private void DGVMainVorgaenge_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
            if (e.Button != MouseButtons.Right) return;


            VArt ArtderVorhandenenbezugsquelle;
            bool ExistRechnung;
            GUIHelpers.GetVArtAndExistRechnungFromHistorie(GUIHelpers.GetVorgangHistorieID(this.DGVMainVorgaenge), out ArtderVorhandenenbezugsquelle, out ExistRechnung);

            // Passes true so FromContext works on DGVMainVorgaenge and, after the call, reselects
            // the result by its Vorgang ID.
            var navigationMenuItemClickHandler = new EventHandler((object s, EventArgs args) => { FromContext(s, args, true); });

            // CMCHelper is passed by ref, so the helper may replace the shared instance that
            // OkButtonNewSplit_GotFocus later uses to build menu headings.
            GUIHelpers.CreateBezugAufContextMenu(
                            sender
                            , e
                            , DGVMainVorgaenge
                            , ArtderVorhandenenbezugsquelle
                            , ExistRechnung
                            , ref CMCHelper, navigationMenuItemClickHandler);
        }

        private void DGVABOVorgaenge_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right) return;
            
        }


        /// <summary>
        /// Detail variant: the menu state comes from the current row of DGVMainHistory, not from
        /// the detail grid itself, because the detail rows belong to that history entry.
        /// </summary>
        private void DGVDetailVorgaenge_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right) return;


            VArt ArtderVorhandenenbezugsquelle;
            bool ExistRechnung;
            GUIHelpers.GetVArtAndExistRechnungFromHistorie(Wo5MainWindow.GetPrimaryKeyOfCurrentRow<TVorgangHistorie>(DGVMainHistory).TypedKey, out ArtderVorhandenenbezugsquelle, out ExistRechnung);

            // Passes false so FromContext uses DGVDetailVorgaenge and restores focus through the
            // history grid first.
            var navigationMenuItemClickHandler = new EventHandler((object s, EventArgs args) => { FromContext(s, args, false); });

            GUIHelpers.CreateBezugAufContextMenu(
                            sender
                            , e
                            , DGVDetailVorgaenge
                            , ArtderVorhandenenbezugsquelle
                            , ExistRechnung
                            , ref CMCHelper, navigationMenuItemClickHandler);
        }

        /// <summary>
        /// Shared handler for every item of the reference context menu. It runs three switches on
        /// the same Direction, for target kind, netto/sammel flags and edit and call mode, and then
        /// starts the remote call. Nothing happens while a modal plugin is open.
        /// </summary>
        private void FromContext(object sender, EventArgs e, bool CallFromMainVorgaenge)
        {
            if (ModalPluginOpened)
                return;

            // welches Item wurde geklickt
            BezugAuf_LCMI Direction = BezugAuf_LCMI.Netto_Print;
            // Any sender that is not a KryptonContextMenuItem keeps the default Netto_Print. A
            // menu item's Tag must hold a BezugAuf_LCMI, or the cast throws.
            if (sender is KryptonContextMenuItem)
                Direction = (BezugAuf_LCMI)((KryptonContextMenuItem)sender).Tag;

            // um welchen Typ des Vorgans handelt es sich in der Quelle
            string CrumbListForConfig = "RechnungNetto";
            // Picks the configuration fragment of the document to be made: both netto kinds map to
            // "RechnungNetto", both brutto kinds to "RechnungBrutto", and the delivery note kinds
            // to PageName_Lieferschein.
            switch (Direction)
            {
                case BezugAuf_LCMI.Netto_OpenCreate:
                case BezugAuf_LCMI.Netto_Print:
                case BezugAuf_LCMI.NettoSammel_OpenCreate:
                case BezugAuf_LCMI.NettoSammel_Print:
                    CrumbListForConfig = "RechnungNetto";
                    break;

                case BezugAuf_LCMI.Brutto_OpenCreate:
                case BezugAuf_LCMI.Brutto_Print:
                case BezugAuf_LCMI.BruttoSammel_OpenCreate:
                case BezugAuf_LCMI.BruttoSammel_Print:
                    CrumbListForConfig = "RechnungBrutto";
                    break;

                case BezugAuf_LCMI.Lieferschein_OpenCreate:
                case BezugAuf_LCMI.Lieferschein_Print:
                    CrumbListForConfig = PageName_Lieferschein;
                    break;
            }


            // wie ist der Vorgang bei dem per Kontextmenu geklickt wurde zu behandeln
            // ist der Vorgang netto?
            bool IsNetto = true;
            // soll die neu zu erzeugende Rechung netto oder brutto sein?
            bool IsRechnungNetto = false;

            bool AlsNeuenVorgang = false;


            // Single kinds (Netto, Brutto, Lieferschein) set AlsNeuenVorgang true and
            // IsRechnungNetto false; the Sammel kinds set AlsNeuenVorgang false and
            // IsRechnungNetto true. IsNetto is true in every case shown.
            switch (Direction)
            {
                case BezugAuf_LCMI.Netto_OpenCreate:
                case BezugAuf_LCMI.Netto_Print:
                case BezugAuf_LCMI.Brutto_OpenCreate:
                case BezugAuf_LCMI.Brutto_Print:
                case BezugAuf_LCMI.Lieferschein_OpenCreate:
                case BezugAuf_LCMI.Lieferschein_Print:
                    IsNetto = true; IsRechnungNetto = false;
                    AlsNeuenVorgang = true;
                    break;

                case BezugAuf_LCMI.NettoSammel_OpenCreate:
                case BezugAuf_LCMI.NettoSammel_Print:
                case BezugAuf_LCMI.BruttoSammel_OpenCreate:
                case BezugAuf_LCMI.BruttoSammel_Print:
                    IsNetto = true; IsRechnungNetto = true;
                    AlsNeuenVorgang = false;
                    break;
            }

            OKGrid DGV;
            if (CallFromMainVorgaenge == true)
                DGV = DGVMainVorgaenge;
            else
                DGV = DGVDetailVorgaenge;

            // für Editieren, wenn der Vorgaenge schon existiert
            string FormName = "VorgangHistorie";
            string View = "Vorgang";
            string ViewCrumbFooter = "Person(Fremd)";
            TableKey ChoosenRechnungsVorlage__typed;
            TypedTableTypedKey<TVorgang, int>[] BezugAufVorgaenge;
            TypedTableTypedKey<TVorgangHistorie, int> BezugAufVorgangHistorie;
            // Fills the template key, the referenced Vorgang keys and the history key from the
            // chosen grid. AlsNeuenVorgang decides how they are gathered there, so this runs
            // before the existing follow-up is looked up.
            getBezugAufIDs(AlsNeuenVorgang, DGV, View, FormName, ViewCrumbFooter, out ChoosenRechnungsVorlage__typed, out BezugAufVorgaenge, out BezugAufVorgangHistorie);

            TypedTableTypedKey<TVorgang, int> k = null;
            // k receives the key of a follow-up of the target kind already in this history chain;
            // null or -1 means none exists yet.
            GUIHelpers.ExistAlreadyVorgang(CrumbListForConfig, BezugAufVorgangHistorie, out k);

            // soll eine Bearbeitungsansicht gezeigt werden?
            var EditMode = "NeuVonTemplate";
            // Example: Brutto_OpenCreate with no existing invoice gives "NeuVonTemplate"; with one
            // it gives "Bearbeiten". Every Print kind gives "Print". A Tag outside the ten listed
            // values throws here, after getBezugAufIDs has already run.
            switch (Direction)
            {
                case BezugAuf_LCMI.Netto_OpenCreate:
                case BezugAuf_LCMI.NettoSammel_OpenCreate:
                case BezugAuf_LCMI.Brutto_OpenCreate:
                case BezugAuf_LCMI.BruttoSammel_OpenCreate:
                case BezugAuf_LCMI.Lieferschein_OpenCreate:
                    if (k == null || k.TypedKey == -1)
                        EditMode = "NeuVonTemplate";
                    else
                        EditMode = "Bearbeiten";
                    break;

                case BezugAuf_LCMI.Netto_Print:
                case BezugAuf_LCMI.NettoSammel_Print:
                case BezugAuf_LCMI.Brutto_Print:
                case BezugAuf_LCMI.BruttoSammel_Print:
                case BezugAuf_LCMI.Lieferschein_Print:
                    EditMode = "Print";
                    break;

                default:
                    throw new Exception("Diesen Aufruftyp gibt es nicht!");
            }


            // In welchem Mode soll callremote gestartet werden
            Wo5MainWindow.CallMode CallMode = Wo5MainWindow.CallMode.Edit_NoResult;

            // Mirrors the edit mode: new from template gives TemplateNew_NoResult, an existing
            // follow-up gives Edit_NoResult, and printing gives Remoting_NoResult.
            switch (Direction)
            {
                case BezugAuf_LCMI.Netto_OpenCreate:
                case BezugAuf_LCMI.NettoSammel_OpenCreate:
                case BezugAuf_LCMI.Brutto_OpenCreate:
                case BezugAuf_LCMI.BruttoSammel_OpenCreate:
                case BezugAuf_LCMI.Lieferschein_OpenCreate:
                    if (k == null || k.TypedKey == -1)
                        CallMode = Wo5MainWindow.CallMode.TemplateNew_NoResult;
                    else
                        CallMode = Wo5MainWindow.CallMode.Edit_NoResult;
                    break;

                case BezugAuf_LCMI.Netto_Print:
                case BezugAuf_LCMI.NettoSammel_Print:
                case BezugAuf_LCMI.Brutto_Print:
                case BezugAuf_LCMI.BruttoSammel_Print:
                case BezugAuf_LCMI.Lieferschein_Print:
                    CallMode = Wo5MainWindow.CallMode.Remoting_NoResult;
                    break;
            }


            // Builds the creation ID from plugin, edit mode, "+" and target fragment. In the
            // Brutto example above this combines EditMode "NeuVonTemplate" with "RechnungBrutto".
            string NewIdToFind = string.Format(CreationIdFormat, CompanyID_PluginID_Vorgang, EditMode, "+", CrumbListForConfig);
            DataTableInBindingSourceTools.CurrentRowSelector CallFromDataRowView = null;
            DataTableInBindingSourceTools.CurrentRowSelector CallFromDataRowView_Detail = null;
            int Parent_VorgangHistorieID = -1;
            if (CallFromMainVorgaenge == true)
            {
                CallFromDataRowView = new DataTableInBindingSourceTools.CurrentRowSelector(DGVMainVorgaenge, Col_ColumnName_VorgangID);
            }
            else
            {
                // From the detail grid, focus goes back in two steps: first to the history row,
                // then to the Vorgang inside it, which is why a second selector is kept.
                CallFromDataRowView = new DataTableInBindingSourceTools.CurrentRowSelector(DGVMainHistory, Col_ColumnName_VorgangHistorieID);
                CallFromDataRowView_Detail = new DataTableInBindingSourceTools.CurrentRowSelector(DGVDetailVorgaenge, Col_ColumnName_VorgangID);
                //das aktuelle VorgangHistorieID merken, damit, bei einem Neuanlauf, der Focus wieder auch die MainGrid kommt.
                Parent_VorgangHistorieID = Wo5MainWindow.GetPrimaryKeyOfCurrentRow<TVorgangHistorie>(this.DGVMainHistory).TypedKey;
            }


            int CallResult = -1;
            // Without an existing follow-up the new document is created with the grid's source
            // data; otherwise the existing one is opened by its key, and the source keys gathered
            // above are not passed.
            if (k == null || k.TypedKey == -1)
            {
                CallResult = BezugAufRemote_FromGrid<TVorgang>(
                                        DGV
                                        , NewIdToFind
                                        , CallMode
                                        , CallFromDataRowView
                                        , ChoosenRechnungsVorlage__typed
                                        , BezugAufVorgaenge
                                        , BezugAufVorgangHistorie
                                        , IsNetto
                                        , IsRechnungNetto
                                    );
            }
            else
                CallResult = EditRemote_FromPKey<TVorgang>(k, NewIdToFind, CallMode);


            // Only a positive result (the key returned by the remote call) triggers reselection.
            // Zero or -1 leaves the grids as they are.
            if (CallResult > 0)
            {
                //wenn der Vorgang abgeschlossen wurde, den Vorgang wieder in den Focus holen
                if (CallFromMainVorgaenge == true)
                {
                    CallFromDataRowView.SelectCurrentRowByKey(CallResult);
                }
                else
                {
                    CallFromDataRowView.SelectCurrentRowByKey(Parent_VorgangHistorieID);
                }
                // Reloads the on-demand detail data after the main selection is restored, so the
                // detail grid holds the new row before it is selected by key.
                UpdateOnDemandDetailDataHandler(TriggerTyp.CurrentItemChanged, RefreshData.Always, String.Empty);

                //wenn vorhanden 
                if (CallFromDataRowView_Detail != null)
                {
                    CallFromDataRowView_Detail.SelectCurrentRowByKey(CallResult);
                }

            }
        }

        /// <summary>
        /// Switches on ActualPageName and returns the brutto or netto fragment for that page.
        /// Lieferschein has a single fragment whatever isNetto is, and an unknown page gives an
        /// empty string.
        /// </summary>
        private string GetConfigIdFragment(string mainPageName, bool isNetto)
        {
            switch (ActualPageName)
            {
                case PageName_Angebot:
                    if (!isNetto) return "AngebotBrutto";
                    else return "AngebotNetto";

                case PageName_Kostenschaetzung:
                    if (!isNetto) return "KostenschaetzungBrutto";
                    else return "KostenschaetzungNetto";

                case PageName_Auftragsbestaetigung:
                    if (!isNetto) return "AuftragsbestätigungBrutto";
                    else return "AuftragsbestätigungNetto";

                case PageName_Lieferschein:
                    return "Lieferschein";

                case PageName_Rechnung:
                    if (!isNetto) return "RechnungBrutto";
                    else return "RechnungNetto";

                case PageName_Rechnung_ABO:
                    if (!isNetto) return "RechnungBrutto_ABO";
                    else return "RechnungNetto_ABO";

                case PageName_Gutschrift:
                    if (!isNetto) return "GutschriftBrutto";
                    else return "GutschriftNetto";

                case PageName_Bestellung:
                    if (!isNetto) return "BestellungBrutto";
                    else return "BestellungNetto";

            }
            return String.Empty;
        }

        private bool IsCurrentVorgangNetto(int VorgangTyp)
        {
            return TVorgangTyp_FixedChoice.IsNetto(VorgangTyp);
        }
        /// <summary>
        /// Reads the type choice ID of the grid's current row and asks TVorgangTyp_FixedChoice
        /// whether that type is netto.
        /// </summary>
        private bool IsCurrentVorgangNetto(OKGrid DGV)
        {
            return IsCurrentVorgangNetto(DataTableInBindingSourceTools.GetGenericTyp_FixedChoiceID<TVorgangTyp_FixedChoice>(DGV));
        }

        /// <summary>
        /// Before either split button's menu is built, its items are replaced by a single
        /// "creating..." heading. Any sender not named "OkButtonNewSplit" resets the brutto split
        /// button.
        /// </summary>
        private void OkButtonNewSplit_GotFocus(object sender, EventArgs e)
        {
            if (((Control)sender).Name == "OkButtonNewSplit")
            {
                //(bei Verweis auf Quellvorgang)
                OkButtonNewSplit.KitContextMenuItems.Items.Clear();
                OkButtonNewSplit.KitContextMenuItems.Items.Add(CMCHelper.CreateMenuHeading("creating..."));
            }
            else
            {
                //(Kein Verweis zum Vorgang vorhanden)
                OkButtonNewBruttoSplit.KitContextMenuItems.Items.Clear();
                OkButtonNewBruttoSplit.KitContextMenuItems.Items.Add(CMCHelper.CreateMenuHeading("creating..."));
            }
        }





        /// <summary>
        /// Builds the new-document menu for the selected navigator page. The flag is true only when
        /// the sender is OkButtonNewSplit, which tells CreateCMI_MainNew which of the two split
        /// buttons to fill.
        /// </summary>
        private void OkButtonNewSplit_DropDown(object sender, ContextPositionMenuArgs e)
        {

            CreateCMI_MainNew(((Control)this.OkNavigatorContent.SelectedPage).Name, (((Control)sender).Name == "OkButtonNewSplit"));

        }

        /// <summary>
        /// RowIndex -1 is the column header, so header double-clicks never start an edit. The edit
        /// command runs only when the user holds the edit right for scope Eigene.
        /// </summary>
        private void DGVMainXXX_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (GUIHelpers.HasUserRight(StandardScopes.Eigene, IxvoTia.OfficeKit.UserAccessRights.Right.Edit, true, false)
                && e.RowIndex != -1)
            {
                CmdEdit.PerformExecute();
            }
        }
	}
}
