/*
 * Turns the grid commands for new, copy and edit into plugin calls for Vorgang records, and opens
 * records of the history page in a modal plugin. Each plugin call is named by a creation id built
 * from CreationIdFormat with a position text and a config fragment. For the detail grid of a
 * history, it builds a context menu of the document types that may still be added. That list is
 * filtered by the types already present, their net or gross kind and their stage. Choosing an item
 * attaches the new document to the latest stage. When a plugin call returns a positive key, the
 * edit and attach paths reload the detail data and select that row again.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using IxvoTia.OfficeKit;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.Shared;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUITools;
using static IxvoTia.OfficeKit.UserAccessRights;
using static IxvoTia.Wo5.Constants.PCHelpers;
using static IxvoTia.Wo5.GUITools.GUIHelpers;

namespace IxvoTia.Wo5.Vorgang
{
    public sealed partial class VorgangVerwaltung : Wo5MasterDetailFiltered
    {
        #region Visual
        #region Events controlled by Binding
        /// <summary>
        /// Only an OKCommand sender is handled; any other sender does nothing. The sender decides
        /// which call is made: a new record from a template, a copy, an edit, or, on the history
        /// page, a modal edit of the history record.
        /// </summary>
        protected override void CmdNewEditRemote_FromGrid(object sender, EventArgs e)
        {
            // Dieses Event wird bei CmdNewSplit und CmdEdit bzw. Bindung der Events an DGV ausgelöst!
            if (sender is OKCommand)
            {
                // A return inside this lambda leaves only the lambda; the handler itself then ends
                // without further work.
                CallWithoutConcurrentCalls(() =>
                {
                    string creationId = string.Empty;
                    string sConfigIdFragment = string.Empty;
                    int iVorgTyp;
                    // currDGV and sConfigIdFragment are set only when the selected page is not
                    // Historie; the history branch at the end uses neither.
                    OKGrid currDGV = null;

                    if (OkNavigatorContent.SelectedPage.Name != "Historie")
                    {
                        // The ABO invoice page has its own grid; every other non-history page
                        // works on DGVMainVorgaenge.
                        currDGV = OkNavigatorContent.SelectedPage.Name == PageName_Rechnung_ABO ? DGVMainABOVorgaenge: DGVMainVorgaenge;
                        // With rows present, the type comes from the current row. On an empty grid
                        // it is derived from the page: net for CmdNewSplit, gross for any other
                        // sender. Example: an empty Angebot page with CmdNewBruttoSplit gives
                        // Angebot_brutto.
                        iVorgTyp = currDGV.DataSource.DataAvailable()
                            ? currDGV.GetGenericTyp_FixedChoiceID<TVorgangTyp_FixedChoice>()
                            : GetVorgangTypFromMainPage(OkNavigatorContent.SelectedPage.Name, sender == CmdNewSplit);
                        // GetVorgangTypFromMainPage returns -1 for an unmapped page after showing
                        // its message; the command then does nothing.
                        if (iVorgTyp < 0) return;
                        
                        // Split commands take the fragment from the page and the net flag, so with
                        // rows present iVorgTyp only serves the check above. Copy and edit take
                        // the fragment from the row's type.
                        sConfigIdFragment = sender == CmdNewSplit || sender == CmdNewBruttoSplit
                            ? GetConfigIdFragment(OkNavigatorContent.SelectedPage.Name, sender == CmdNewSplit)
                            : GetConfigIdFragment_VorgangTyp(iVorgTyp);

                    }

                    if (sender == CmdNewSplit || sender == CmdNewBruttoSplit)
                    {
                        // The format arguments are the plugin id, a position text, "+" and the
                        // config fragment; only the position text and the mode tell the new, copy
                        // and edit calls apart.
                        creationId = string.Format(CreationIdFormat
                                                   , CompanyID_PluginID_Vorgang
                                                   , "NeuVonTemplate"// Position
                                                   , "+"
                                                   , sConfigIdFragment);
                        
                        NewEdit<TVorgang>(currDGV, Col_ColumnName_VorgangID, creationId, CallMode.TemplateNew_ResultingId);
                    }
                    else if (sender == CmdNewAsCopy)
                    {
                        // Copy uses the same fragment as edit, taken from the type of the current
                        // row.
                        creationId = string.Format(CreationIdFormat
                                                   , CompanyID_PluginID_Vorgang
                                                   , "NeuAlsKopie"// Position
                                                   , "+"
                                                   , sConfigIdFragment);
                        
                        NewEdit<TVorgang>(currDGV, Col_ColumnName_VorgangID, creationId, CallMode.FromExistingNew_NoResult);
                    }
                    else if (OkNavigatorContent.SelectedPage.Name != "Historie")
                    {
                        // Any other command on a non-history page opens the selected record for
                        // editing.
                        creationId = string.Format(CreationIdFormat
                                                   , CompanyID_PluginID_Vorgang
                                                   , "Bearbeiten"// Position
                                                   , "+"
                                                   , sConfigIdFragment);
                        
                        NewEdit<TVorgang>(currDGV, Col_ColumnName_VorgangID, creationId, CallMode.Edit_NoResult);
                    }
                    else
                    {
                        // Kein Selected -> return
                        if (!DGVMainHistory.DataSource.DataAvailable()) { return; }

                        // On the history page the record is a history entry, not a Vorgang. It
                        // uses the history plugin id and the fixed fragment "Historie", and the
                        // key of the current history row is wrapped as a typed TVorgangHistorie
                        // key.
                        int vorgangHistorieIDKey = -1;
                        vorgangHistorieIDKey = GetPrimaryKeyOfCurrentRow<TVorgangHistorie>(DGVMainHistory).TypedKey;

                        creationId = string.Format(CreationIdFormat
                                                   , CompanyID_PluginID_VorgangHistorie
                                                   , "Bearbeiten"// Position
                                                   , "+"
                                                   , "Historie");

                        // Unlike NewEdit, no grid is passed here, so this path reselects no row
                        // afterwards.
                        GUIHelpers.ShowModalPlugin(creationId, TableKeyCreator.CreateTypedTableKey(typeof(TVorgangHistorie), vorgangHistorieIDKey));
                    }
                 }
                    );
            }
        }
        #endregion

        /// <summary>
        /// Maps a main page name to the default Vorgang type used for a new record on an empty
        /// grid; isNetto chooses between the net and gross variants.
        /// </summary>
        private int GetVorgangTypFromMainPage(string mainPageName, bool isNetto)
        {
            switch (mainPageName)
            {
                case PageName_Angebot:
                    return isNetto ? (int)TVorgangTyp_FixedChoice.ID.Angebot_netto : (int)TVorgangTyp_FixedChoice.ID.Angebot_brutto;

                case PageName_Kostenschaetzung:
                    return isNetto ? (int)TVorgangTyp_FixedChoice.ID.Kostenschätzung_netto : (int)TVorgangTyp_FixedChoice.ID.Kostenschätzung_brutto;

                case PageName_Auftragsbestaetigung:
                    return isNetto ? (int)TVorgangTyp_FixedChoice.ID.Auftragsbestätigung_netto : (int)TVorgangTyp_FixedChoice.ID.Auftragsbestätigung_brutto;

                case PageName_Lieferschein:
                    // Delivery notes have a single type, so isNetto is ignored.
                    return (int)TVorgangTyp_FixedChoice.ID.Lieferschein;

                case PageName_Rechnung:
                    return isNetto ? (int)TVorgangTyp_FixedChoice.ID.Rechnung_netto : (int)TVorgangTyp_FixedChoice.ID.Rechnung_brutto;

                case PageName_Rechnung_ABO:
                    return isNetto ? (int)TVorgangTyp_FixedChoice.ID.Rechnung_netto_ABO : (int)TVorgangTyp_FixedChoice.ID.Rechnung_brutto_ABO;

                case PageName_Gutschrift:
                    return isNetto ? (int)TVorgangTyp_FixedChoice.ID.Korrekturrechnung_netto : (int)TVorgangTyp_FixedChoice.ID.Korrekturrechnung_brutto;

                case PageName_Bestellung:
                    return isNetto ? (int)TVorgangTyp_FixedChoice.ID.Bestellung_netto : (int)TVorgangTyp_FixedChoice.ID.Bestellung_brutto;

                // Any other page shows a message and returns -1, which the caller treats as the
                // signal to abort.
                default:
                    MessageBox.Show(string.Format("Die Seite {0} hat keine eindeutige Typzuordnung", MainPageName));
                    return -1;
            }
        }

        #region Handling CMIs
        /// <summary>
        /// Without edit rights on the Auftrag scope it returns silently, before any menu is built.
        /// </summary>
        private void CmdNewDetail_Execute(object sender, EventArgs e)
        {
            if (!UserAccessRights.HasUserRight(StandardScopes.Auftrag, UserAccessRights.Right.Edit))
                return;

            CreateCMI_DetailNew();
        }
        private void CmdEditDetail_Execute(object sender, EventArgs e)
        {
            // Both edit paths check the right through GUIHelpers.HasUserRight with true as third
            // argument, while the new path calls UserAccessRights.HasUserRight directly.
            if (GUIHelpers.HasUserRight(StandardScopes.Auftrag, UserAccessRights.Right.Edit, true)) { EditVorgang(sender, e); }
        }

        private void DGVDetailVorgaenge_CellDoubleClick(object sender
                                                           , DataGridViewCellEventArgs e)
        {
            // A double-click on a data row edits exactly as the edit command does, passing empty
            // event args.
            if (GUIHelpers.HasUserRight(StandardScopes.Auftrag, UserAccessRights.Right.Edit, true) && e.RowIndex != -1) // Immer wenn ich auf eine Overlay clicke ist RowIndex -1
            {
                EditVorgang(sender, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Builds and shows the menu of document types that may still be added to the selected
        /// history. A fixed table lists every candidate. A row filter built from the history's
        /// existing documents removes types already present, types of the opposite net or gross
        /// kind, and stages below the latest one. An empty detail grid shows nothing.
        /// </summary>
        private void CreateCMI_DetailNew()
        {
            if (!DGVDetailVorgaenge.DataSource.DataAvailable()) { return; }
            // Detail rows are picked below by comparing their VorgangHistorie column with this
            // key.
            int vorgangHistorieIDKey = GetPrimaryKeyOfCurrentRow<TVorgangHistorie>(DGVMainHistory).TypedKey;
            int foundDependency = -1;
            VArt compareArt = VArt.netto;

            DataRow[] rows;
            DataRow[] selRows;
            string selString;
            int vorgFC = -1;

            System.Text.StringBuilder siblingFilterString = new System.Text.StringBuilder();

            
            
            // Candidate table. Art is 1 for net, 2 for gross and 0 for the delivery note.
            // Dependency is the stage used for sorting and for the minimum-stage filter.
            // VorgangTyp is compared with existing documents. LocalMenuIdentifier goes into the
            // plugin call of the menu item.
            DataTable tDataSource = new DataTable();
            tDataSource.Columns.Add("Text", typeof(string));
            tDataSource.Columns.Add("Art", typeof(int));
            tDataSource.Columns.Add("ConfigIdFragment", typeof(string));
            tDataSource.Columns.Add("Dependency", typeof(int));
            tDataSource.Columns.Add("VorgangTyp", typeof(int));
            tDataSource.Columns.Add("LocalMenuIdentifier", typeof(int));

            tDataSource.Rows.Add("Angebot - netto", 1, "AngebotNetto", 0, 3, BezugAuf_LCMI.Netto_OpenCreate);
            tDataSource.Rows.Add("Angebot - brutto", 2, "AngebotBrutto", 0, 5, BezugAuf_LCMI.Brutto_OpenCreate);

            tDataSource.Rows.Add("Kostenschätzung - netto", 1, "KostenschaetzungNetto", 0, 23, BezugAuf_LCMI.Netto_OpenCreate);
            tDataSource.Rows.Add("Kostenschätzung - brutto", 2, "KostenschaetzungBrutto", 0, 25, BezugAuf_LCMI.Brutto_OpenCreate);

            // AB bezieht sich auf Angebot, im Fall es an einem solchen hängt
            tDataSource.Rows.Add("Auftragsbestätigung - netto", 1, "AuftragsbestätigungNetto", 1, 7, BezugAuf_LCMI.Netto_OpenCreate);
            tDataSource.Rows.Add("Auftragsbestätigung - brutto", 2, "AuftragsbestätigungBrutto", 1, 9, BezugAuf_LCMI.Brutto_OpenCreate);

            tDataSource.Rows.Add("Rechnung - netto", 1, "RechnungNetto", 2, 11, BezugAuf_LCMI.Netto_OpenCreate);    // Rechnung
            tDataSource.Rows.Add("Rechnung - brutto", 2, "RechnungBrutto", 2, 13, BezugAuf_LCMI.Brutto_OpenCreate);   // Rechnung

            // The delivery note has Art 0 and VorgangTyp 1. Neither Art exclusion removes it, and
            // type 1 is never excluded as already present, so it stays offered.
            tDataSource.Rows.Add(PageName_Lieferschein, 0, PageName_Lieferschein, 2, 1, BezugAuf_LCMI.Lieferschein_OpenCreate);    // LieferscheinOhne Preise

            tDataSource.Rows.Add("Korrekturrechnung - netto", 1, "GutschriftNetto", 3, 15, BezugAuf_LCMI.Netto_OpenCreate);    // Gutschrift
            tDataSource.Rows.Add("Korrekturrechnung - brutto", 2, "GutschriftBrutto", 3, 17, BezugAuf_LCMI.Brutto_OpenCreate);    // Gutschrift

            tDataSource.Rows.Add("Bestellung - netto", 1, "BestellungNetto", 3, 19, BezugAuf_LCMI.Netto_OpenCreate);   // Bestellung
            tDataSource.Rows.Add("Bestellung - brutto", 2, "BestellungBrutto", 3, 21, BezugAuf_LCMI.Brutto_OpenCreate);    // Bestellung

            // Physical column names of the detail table are resolved through DataColumnParser's
            // mapping by logical name; the candidate table's own names are fixed and used
            // literally in its filter.
            DataTable tabData = DGVDetailVorgaenge.DataSource.GetAttachedDataTable();
            if (tabData is null || tabData.Rows.Count <= 0) { return; }
            Dictionary<string, DataColumn> tabData_CTD_DataColumns =
                (Dictionary<string, DataColumn>)DataColumnParser.GetMappingDictionary(tabData);

            DataColumn refDataColumn_Dependency = tabData_CTD_DataColumns["Dependency"];
            DataColumn refDataColumn_Bezieht = tabData_CTD_DataColumns["VorgangHistorie"];
            DataColumn refDataColumn_VType = tabData_CTD_DataColumns["VorgangTyp"];

            // Rows of the current history, lowest stage first, so the last row carries the highest
            // Dependency.
            selString = $"{refDataColumn_Bezieht.ColumnName} = {vorgangHistorieIDKey}";
            rows = tabData.Select(selString
                                         , refDataColumn_Dependency.ColumnName + " ASC");
            if (rows != null && rows.Length > 0)
            {
                // Each existing type other than 1 adds its own exclusion; a type present twice
                // repeats the same condition, which is harmless.
                for (int i = 0; i < rows.Length; i++)
                {
                    // 1 geht immer 
                    vorgFC = (int)rows[i][refDataColumn_VType];
                    // The first row never needs an AND. Later rows add one only if something was
                    // appended before, for example when the first row was type 1.
                    if (i == 0)
                    {
                        if (vorgFC != 1)
                        { siblingFilterString.Append($"(VorgangTyp <> {vorgFC}) "); }
                    }
                    else
                    {
                        if (vorgFC != 1)
                        {
                            if (siblingFilterString.Length > 0)
                            {
                                // Und an;
                                siblingFilterString.Append(
                                    $"AND (VorgangTyp <> {vorgFC}) ");
                            }
                            else
                            {
                                // Es beginnt;
                                siblingFilterString.Append(
                                    $"(VorgangTyp <> {vorgFC}) ");
                            }
                        }
                    }

                    // Bei Lieferscheinen macht das Verhinder des Anhängens an Vorgängen mit unterschiedlicher Art nicht Sinn
                    // Besonders wenn auch an Lieferscheine weitere Lieferscheine anzuhängen möglich sein sollen.
                    if (compareArt != VArt.neutral && vorgFC != 1)
                    {
                        // A net document hides gross candidates (Art 2) and a gross one hides net
                        // candidates (Art 1). A history holding both kinds hides both, leaving
                        // only Art 0.
                        if (IsCurrentVorgangNetto(vorgFC))
                        {
                            if (siblingFilterString.Length > 0)
                            {
                                siblingFilterString.Append(
                                    $"AND (Art <> {(int)VArt.brutto}) ");
                            }
                            else
                            {
                                siblingFilterString.Append(
                                    $"(Art <> {(int)VArt.brutto}) ");
                            }

                            compareArt = VArt.netto;
                        }
                        else
                        {
                            // Brutto -> Netto ausblenden
                            if (siblingFilterString.Length > 0)
                            {
                                siblingFilterString.Append(
                                    $"AND (Art <> {(int)VArt.netto}) ");
                            }
                            else
                            {
                                siblingFilterString.Append(
                                    $"(Art <> {(int)VArt.netto}) ");
                            }

                            compareArt = VArt.brutto;
                        }
                    }
                }

                // The highest stage of the history, taken from the last row of the ascending sort.
                foundDependency = (int)rows[rows.Length - 1][refDataColumn_Dependency.ColumnName];

                // Drops candidates below that stage. Example: a history holding only an Angebot
                // netto of type 3 with Dependency 0, where IsCurrentVorgangNetto(3) is true, gives
                // (VorgangTyp <> 3) AND (Art <> 2) AND (Dependency >= 0). That leaves the other
                // net types and the delivery note.
                siblingFilterString.Append(siblingFilterString.Length > 0
                    ? $"AND (Dependency >= {foundDependency}) "
                    : $"(Dependency >= {foundDependency}) ");
            }

            // With no rows for this history the filter stays empty, and DataTable.Select then
            // returns every candidate, sorted by stage and then by text.
            selRows = tDataSource.Select(siblingFilterString.ToString(), "Dependency ASC, Text ASC");

            // If the filter leaves nothing, it returns before the old menu items are cleared or
            // the menu is shown.
            if (selRows is null || selRows.Length <= 0) { return; }

            ContextMenuDetail.Items.Clear();
            KryptonContextMenuItems orderItems = new KryptonContextMenuItems();

            #region Style-Default
            // Apply the standard plugin style
            ContextMenuDetail.PluginStyle = PCS;
            #endregion

            orderItems.Items.Add(CMCHelper.CreateMenuHeading("Zu Historie hinzufügen"));
            // Each item gets the result of GetPluginCall: a template-based new Vorgang on the
            // detail grid with the row's config fragment and LocalMenuIdentifier. A click runs
            // NewBezugVorgangWith_RelatedID, which reads a PluginCall from the item's Tag.
            foreach (DataRow DR in selRows)
            {

                orderItems.Items.Add(CMCHelper.CreateItem(DR["Text"].ToString()
                                     , GetPluginCall(CompanyID_PluginID_Vorgang, "NeuVonTemplate", "+", DR["ConfigIdFragment"].ToString()
                                                   , CallMode.TemplateNew_ResultingId, DGVDetailVorgaenge, Col_ColumnName_VorgangID,(int)DR["LocalMenuIdentifier"])
                                     , NewBezugVorgangWith_RelatedID));
            }

            ContextMenuDetail.Items.Add(orderItems);

            ContextMenuDetail.Show();
        }


        #endregion
        #region Data Changing
        /// <summary>
        /// Edits the selected detail Vorgang with a creation id whose fragment comes from that
        /// row's type. It returns at once when the detail grid has no data or a modal plugin is
        /// open.
        /// </summary>
        private void EditVorgang(object sender, EventArgs e)
        {
            #region Local Variables
            DataTableInBindingSourceTools.CurrentRowSelector history;
            DataTableInBindingSourceTools.CurrentRowSelector order = new DataTableInBindingSourceTools.CurrentRowSelector(DGVDetailVorgaenge, Col_ColumnName_VorgangID);

            int currentHistoryId = -1;
            int retValDTCRS = -1;

            #endregion

            if (!(DGVDetailVorgaenge.DataSource.DataAvailable()) || ModalPluginOpened) {
                return;
            }

            // The history row is remembered before the call and selected again by key after it, so
            // the main grid stays on the same history.
            currentHistoryId = GetPrimaryKeyOfCurrentRow<TVorgangHistorie>(DGVMainHistory).TypedKey;
            history = new DataTableInBindingSourceTools.CurrentRowSelector(DGVMainHistory, Col_ColumnName_VorgangHistorieID);
            string creationId = string.Format(CreationIdFormat
                                               , CompanyID_PluginID_Vorgang
                                               , "Bearbeiten"// Position
                                               , "+"
                                               , GetConfigIdFragment_VorgangTyp(DGVDetailVorgaenge.GetGenericTyp_FixedChoiceID<TVorgangTyp_FixedChoice>()));
            // A positive return is taken as the key of the edited row: detail data is reloaded and
            // that row is selected. Zero or a negative value leaves the detail grid untouched.
            retValDTCRS = CmdNewEditRemote_FromGrid<TVorgang>(DGVDetailVorgaenge, creationId, CallMode.Edit_NoResult, order);
            history.SelectCurrentRowByKey(currentHistoryId);

            if (retValDTCRS > 0)
            {
                UpdateOnDemandDetailDataHandler(TriggerTyp.CurrentItemChanged, RefreshData.Always, String.Empty);

                order.SelectCurrentRowByKey(retValDTCRS);
            }
        }

        private void NewVorgang(object sender, EventArgs e)
        {
            // The sender must be a KryptonContextMenuItem whose Tag holds a PluginCall; any other
            // type makes a cast throw InvalidCastException. A null sender leaves PC null and
            // nothing happens.
            PluginCall PC = (KryptonContextMenuItem)sender != null
                ? (PluginCall)((KryptonContextMenuItem)sender).Tag
                : null;

            if (PC != null)
            {
                NewEdit<TVorgang>(DGVMainVorgaenge, Col_ColumnName_VorgangID, PC.CreationId, PC.Mode);
            }
        }
        /// <summary>
        /// Same as NewVorgang, but the new record is placed in the ABO grid.
        /// </summary>
        private void NewABOVorgang(object sender, EventArgs e)
        {
            PluginCall PC = (KryptonContextMenuItem)sender != null
                ? (PluginCall)((KryptonContextMenuItem)sender).Tag
                : null;

            if (PC != null)
            {
                NewEdit<TVorgang>(DGVMainABOVorgaenge, Col_ColumnName_VorgangID, PC.CreationId, PC.Mode);
            }
        }



        /// <summary>
        /// Anhängen an einen bestehenden Auftrags-Typ, also Angebot
        /// </summary>
        /// <param name="sender">Anhängen an einen bestehenden Auftrags-Typ, also Angebot</param>
        /// <param name="e">CMI Text ConfigFragment</param>
        private void NewBezugVorgangWith_RelatedID(object sender, EventArgs e)
        {
            // Attaches the new document to the latest stage of the selected history. The Vorgang
            // with the highest _Dependency and its foreign person id become the reference keys,
            // and the history key is passed as well.
            if (ModalPluginOpened) { return; }

            PluginCall PC = (KryptonContextMenuItem)sender != null
                ? (PluginCall)((KryptonContextMenuItem)sender).Tag
                : null
                ;

            if (PC !=null)
            {
                TableKey creationPersonTableKey;
                TypedTableTypedKey<TVorgang, int>[] creationVorgangKeyArr;
                TypedTableTypedKey<TVorgangHistorie, int> creationVorgangHistorieKey, vorgangHistKey;
                int DGVMainDetailPrimaryIDHighestDependency;
                int relatedIDHighestDependency = -1;

                vorgangHistKey = GetPrimaryKeyOfCurrentRow<TVorgangHistorie>(DGVMainHistory);

                // If the history has no detail rows, both ids stay -1 and the keys below are built
                // from -1.
                DGVMainDetailPrimaryIDHighestDependency = GetPrimaryIDOfHighestDependencyRow(vorgangHistKey.TypedKey, out relatedIDHighestDependency);

                // The person key uses the id returned through the out parameter, not a column of
                // the current row.
                creationPersonTableKey = TableKeyCreator.CreateTypedTableKey(typeof(TPerson), relatedIDHighestDependency) as TypedTableTypedKey<TPerson, int>;
                creationVorgangHistorieKey = TableKeyCreator.CreateTypedTableKey(typeof(TVorgangHistorie), vorgangHistKey.Key) as TypedTableTypedKey<TVorgangHistorie, int>;
                // The array always holds exactly one referenced Vorgang, the one at the latest
                // stage.
                creationVorgangKeyArr = new TypedTableTypedKey<TVorgang, int>[1] { TableKeyCreator.CreateTypedTableKey(typeof(TVorgang), DGVMainDetailPrimaryIDHighestDependency) as TypedTableTypedKey<TVorgang, int> };

                DataTableInBindingSourceTools.CurrentRowSelector createdRowPos = null;
                int retVal = -1;

                // The selector uses the grid and id column carried in the PluginCall; for the
                // detail menu these are DGVDetailVorgaenge and the Vorgang id column.
                createdRowPos = new DataTableInBindingSourceTools.CurrentRowSelector(PC.DGV, PC.ColId_ColumnName);
                retVal = BezugAufRemote_FromGrid<TVorgang>(PC.DGV, PC.CreationId, PC.Mode, createdRowPos, creationPersonTableKey, creationVorgangKeyArr, creationVorgangHistorieKey, true, false);
                // A positive result is the key of the created record: detail data is reloaded
                // first, then that row is selected.
                if (retVal > 0)
                {
                    UpdateOnDemandDetailDataHandler(TriggerTyp.CurrentItemChanged, RefreshData.Always, String.Empty);

                    createdRowPos.SelectCurrentRowByKey(retVal);
                }
            }
        }
        /// <summary>
        /// Returns the Vorgang id of the first row in _Dependency descending order (the latest stage) for the given
        /// history, and gives its foreign person id through iRelatedID. Both stay -1 when no row
        /// matches.
        /// </summary>
        private int GetPrimaryIDOfHighestDependencyRow(int iVorgangHistorieID, out int iRelatedID)
        {
            // Filter and sort use the literal names VorgangHistorieID and _Dependency, while the
            // values below are read through the mapping by logical name.
            DataRow[] highestDependencyRow = DGVDetailVorgaenge.DataSource.GetAttachedDataTable().Select("VorgangHistorieID = " + iVorgangHistorieID.ToString(), "_Dependency DESC");

            int retVal = -1;

            iRelatedID = -1;

            if (highestDependencyRow != null && highestDependencyRow.Length > 0)
            {

                DataColumn col_VorgangID = null;
                DataColumn col_PersonFremdID = null;
                DataTable tab =
                    DGVDetailVorgaenge.DataSource.GetAttachedDataTable();
                if (tab != null && tab.Rows.Count > 0)
                {
                    Dictionary<string, DataColumn> tabData_CTD_DataColumns =
                        (Dictionary<string, DataColumn>)DataColumnParser.GetMappingDictionary(tab);

                    col_VorgangID = tabData_CTD_DataColumns["Vorgang"];
                    col_PersonFremdID = tabData_CTD_DataColumns["Person(Fremd)"];

                    // Both columns are unboxed to int, so a DBNull value in either throws
                    // InvalidCastException.
                    retVal = (int)highestDependencyRow[0][col_VorgangID.ColumnName];
                    iRelatedID = (int)highestDependencyRow[0][col_PersonFremdID.ColumnName];
                }
            }

            return retVal;
        }
        #endregion
        #endregion
        #region Events Handling
        private void DGVMain_KeyDown(object sender, KeyEventArgs e)
        {
            // Only the Delete key is handled; it calls CmdDelete_Execute with null for both sender
            // and event args.
            if (e.KeyCode == Keys.Delete)
                { CmdDelete_Execute(null, null); }
        }

        #endregion
    }
}
