/*
 * Sets up how the person management form loads, binds and filters its data sets: two master person
 * sets and several detail lists. GetDataSetLoaderInfos picks a loading mode and a start condition
 * for each key and registers loader helpers in DataSetKeyToLoaderHelper. DataSet_AttachServices is
 * handed over as AttachServices; it later binds the loaded tables to their grids, hides inner
 * columns and reports which tables go to the change service and to the filter menus.
 * HandleFilterChanges records in DetailPageIsFiltered which filter is active for each master page
 * and detail page, and updates the detail filter button from that record. The context menu query
 * shows a detail filter only for the selected detail page, a refresh of either person set redraws
 * its master data page, and a right click on the transaction grid opens a reference menu.
 */
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Krypton.Navigator;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using static IxvoTia.OfficeKit.UserAccessRights;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUIBase.Helpers;
using IxvoTia.Wo5.GUITools;
using IxvoTia.Wo5.Personen.Properties;
using SimmoTech.Utils.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

namespace IxvoTia.Wo5.Personen
{

    [SuppressMessage("Style", "IDE1006:Benennungsstile", Justification = "Spiegelt SQL-Server text-sensitive Namen wider, da diese nahezu 1:1 in CTOR-Funktionen übernommen werden. Vollständige Ausrichtung hier, insbesondere wegen anzupassensten Resource-Kompilaten und SQL-Texten.")]
    [SuppressMessage("Minor Code Smell", "S101:Benennen Sie Typen mithilfe von Pascal Case", Justification = "Spiegelt SQL-Server text-sensitive Namen wider, da diese nahezu 1:1 in CTOR-Funktionen übernommen werden. Vollständige Ausrichtung hier, insbesondere wegen anzupassensten Resource-Kompilaten und SQL-Texten.")]
    public sealed partial class PersonVerwaltung : Wo5MasterDetailFiltered
    {
        #region Helpers

        /// <summary>
        /// Starts from the base loader infos and fills them per key. The string labels "AllMain",
        /// "AllDetailOnDemand" and "AllDetailDirectQuery" are shared tails reached by goto case, so
        /// each key first sets its own fields and then jumps to the common where condition and
        /// mode. Any key without a case throws, so every new data set key needs a case here.
        /// </summary>
        protected override DataSetLoaderInfos GetDataSetLoaderInfos(string DataSetKey)
        {
            DataSetLoaderInfos ret = base.GetDataSetLoaderInfos(DataSetKey);

            switch (DataSetKey)
            {
                // The foreign key is always loaded on demand when the own page is active, and it
                // is always restricted by the extra refresh condition for all persons. Both master
                // keys load through a refresh service: it is the loader helper that deleting reads.
                case DataSetKey_PersonenFremd:
                    ret.AttachServices = DataSet_AttachServices;
                    ret.Mode = DataSetLoaderMode.RefreshService;
                    // Foreign persons load on demand while the own page is shown, so at first only
                    // the set of the visible page is fetched; the own set below follows the
                    // opposite rule.
                    if (ActualPageName == PageName_Eigen)
                    {
                        ret.DataSetOnDemand = true;
                    }
                    ret.ExtraRefreshWhereCondition = AllePersonen;
                    goto case "AllMain";

                case DataSetKey_PersonenEigen:
                    ret.AttachServices = DataSet_AttachServices;
                    ret.Mode = DataSetLoaderMode.RefreshService;
                    if (ActualPageName == PageName_Eigen)
                    {
                        goto case "AllMain";
                    }
                    else
                    {
                        ret.DataSetOnDemand = true;
                        goto case "AllMain";
                    }

                case DataSetKey_Vorgaenge:
                    // The session helper is registered again on every call, so the key's entry in
                    // DataSetKeyToLoaderHelper is replaced and never added twice. The shared tail
                    // then gives the set a false where condition, so the first load returns no
                    // rows until the page session loads them.
                    DataSetKeyToLoaderHelper[DataSetKey_Vorgaenge] = SessionVorgaengeEinesKunden;
                    goto case "AllDetailOnDemand";

                case DataSetKey_Korrespondenz:
                    DataSetKeyToLoaderHelper[DataSetKey_Korrespondenz] = SessionKorrespondenzEinesKunden;
                    goto case "AllDetailOnDemand";

                case "Umsätze":
                    DataSetKeyToLoaderHelper["Umsätze"] = SessionUmsaetzeEinesKunden;
                    goto case "AllDetailOnDemand";

                case DataSetKey_ArtikelMitAllenPreisen:
                    // Each article key wraps its own query method in a DirectQueryHandler; the
                    // three keys differ only in that method and, later, in the detail page they
                    // belong to.
                    DataSetKeyToLoaderHelper[DataSetKey_ArtikelMitAllenPreisen] = new DirectQueryHandler(DirectQueryArtikel);
                    goto case "AllDetailDirectQuery";

                case DataSetKey_ArtikelMitAllenPreisen1:
                    DataSetKeyToLoaderHelper[DataSetKey_ArtikelMitAllenPreisen1] = new DirectQueryHandler(DirectQueryArtikel1);
                    goto case "AllDetailDirectQuery";

                case DataSetKey_ArtikelMitAllenPreisen0:
                    DataSetKeyToLoaderHelper[DataSetKey_ArtikelMitAllenPreisen0] = new DirectQueryHandler(DirectQueryArtikel0);
                    goto case "AllDetailDirectQuery";

                case "KundenVonV":
                    DataSetKeyToLoaderHelper["KundenVonV"] = SessionKundenEinesVertreters;
                    goto case "AllDetailOnDemand";

                case DataSetKey_OffenePosten:
                    DataSetKeyToLoaderHelper[DataSetKey_OffenePosten] = SessionOffenePostenEinesKunden;
                    goto case "AllDetailOnDemand";

                case DataSetKey_Autos:
                    DataSetKeyToLoaderHelper[DataSetKey_Autos] = SessionAutosEinesKunden;
                    goto case "AllDetailOnDemand";

                case "AllMain":
                    // A master set takes its where condition from the preselect bar entry stored
                    // under the same key, so the preselection chosen there limits the first load.
                    ret.WhereCondition = OkPreselectBarMaster[DataSetKey];
                    break;
                case "AllDetailOnDemand":
                    ret.AttachServices = DataSet_AttachServices;
                    ret.Mode = DataSetLoaderMode.PageSession;
                    ret.WhereCondition = CONST_LITERAL.FALSE_BOOL;
                    break;
                case "AllDetailDirectQuery":
                    ret.AttachServices = DataSet_AttachServices;
                    // Direct query sets also start empty, and their rows come through the handler
                    // registered for the key.
                    ret.Mode = DataSetLoaderMode.DirectQueryAccess;
                    ret.WhereCondition = CONST_LITERAL.FALSE_BOOL;
                    break;
                default:
                    // Reached for any key without a case; the key is put into the exception
                    // message.
                    throw new Exception(string.Format("Keine Definitionen für DataSetKey: {1}", Environment.NewLine, DataSetKey));
            }

            return ret;
        }

        protected override void GetDataSetAccessStrings(string DataSetKey, out string DataSetURL, out string FilterConfigName)
        {
            // Example: with company 12, plugin 4 and key K the config name is "12.4_K", so filter
            // configurations are kept apart per company, plugin and data set.
            FilterConfigName = string.Format("{0}.{1}_{2}", PluginInit.CompanyId, PluginInit.PluginId, DataSetKey);

            // The same config name also builds the grid data set URI, together with the plugin
            // info and the fixed argument "Allgemein".
            DataSetURL = OfficeKitHelpers.GetDataSetURI(OfficeKitHelpers.DataSetTarget.grid,
                   ((IPluginHelperHandling)this).GetPluginInfo(),
                   FilterConfigName,
                   "Allgemein");
        }

        /// <summary>
        /// Walks the loaded tables in order, binds each table that has a grid binding and collects
        /// the bound tables for the change service. A table without a binding of its own may still
        /// be bound through its parent relations. Tables with no binding at all are skipped: they
        /// get no source, are left out of TablesForChangeService and, at index 0, add no filter
        /// entry. Sources is written at the table's index, so it must have at least as many slots
        /// as the set has tables.
        /// </summary>
        private void DataSet_AttachServices(string DataSetKey, FastSerializableDataSet Data, OKBindingSource[] Sources, ISearchFilter[] Searches, out DataTable[] TablesForChangeService, out FilteredDataSetManager.FilterableObjectInfo[] ObjectsWithFilterDropDown)
        {
            List<DataTable> attachedTables = new();
            List<FilteredDataSetManager.FilterableObjectInfo> objectsWithFilterDropDown = new();

            for (int td = 0; td < Data.Tables.Count; td++)
            {
                DataTable table = Data.Tables[td];
                BindingSourceToDataGridMapping binding = GetBinding(DataSetKey, table.TableName);

                for (int p = 0; p < table.ParentRelations.Count && binding == null; p++)
                {
                    // The loop stops at the first parent relation whose name has a binding for
                    // this key.
                    binding = GetBinding(DataSetKey, table.ParentRelations[p].RelationName);
                }

                if (binding == null)
                {
                    continue;
                }

                // Schlüssel, Typ und Löschvermerk der Personen liest der Code mit ihrem Namen (Auswahl nach Refresh und Bearbeiten, Seitenfilter,
                // Abgleich); das Raster zeigt sie nicht.
                if (td == 0 && (DataSetKey == DataSetKey_PersonenFremd || DataSetKey == DataSetKey_PersonenEigen))
                    table.Columns["PersonID"].ColumnMapping = table.Columns["PersonTyp_FixedChoiceID"].ColumnMapping = table.Columns["Geloescht"].ColumnMapping = MappingType.Hidden;
                // Ebenso Schlüssel, Typ, Person und Löschvermerk der Detaillisten (Auswahl nach Neu und Bearbeiten, Kontextmenü), der
                // Text des Schriftverkehrs (Rtf; das Textfeld der Seite zeigt ihn) und der Schlüssel der Artikel eines Lieferanten.
                if (td == 0 && (DataSetKey == DataSetKey_Vorgaenge || DataSetKey == DataSetKey_Umsaetze || DataSetKey == DataSetKey_OffenePosten || DataSetKey == DataSetKey_Korrespondenz || DataSetKey == DataSetKey_KundenVonV || DataSetKey == DataSetKey_ArtikelMitAllenPreisen1))
                    foreach (string innen in new[] { "VorgangID", "VorgangTyp_FixedChoiceID", "PersonID_Fremd", "Geloescht", "KorrespondenzID", "KorrespondenzTyp_FixedChoiceID", "PersonID", "PersonID_Related", "Text", "ArtikelID" })
                        if (table.Columns.Contains(innen))
                            table.Columns[innen].ColumnMapping = MappingType.Hidden;
                // Sources is indexed like Data.Tables, so a skipped table leaves its slot
                // untouched.
                Sources[td] = binding.BindToData(Data);
                // Only the first table gets a filter entry and, for the person sets, a search
                // session; child tables are just bound and passed on to the change service.
                if (td == 0)
                {
                    KitContextMenuProviderBase.MenuAccess[] availableMenuAccesses = null;
                    string menuText = null;
                    string tableName = null;

                    switch (DataSetKey)
                    {
                        case DataSetKey_PersonenFremd:
                            availableMenuAccesses = new KitContextMenuProviderBase.MenuAccess[]
                            {
                                ((OKGridBase)binding.Grid).KitContextMenu.AvailableMenuAccesses[0],
                                this.OkButtonFilterSplit.KitContextMenu.AvailableMenuAccesses[0],
                            };
                            // The placeholder stays in the text. Only foreign persons get a menu
                            // text and menu accesses; the own person set falls through with both
                            // still null.
                            menuText = "{0} filtern";
                            goto case DataSetKey_PersonenEigen;

                        case DataSetKey_PersonenEigen:
                        case "AllMain":
                            // Both person sets get a new session of the master search bar. Detail
                            // sets get none, so their Searches slot keeps whatever it held.
                            Searches[td] = this.OkSearchBarMaster.CreateSession(null);
                            break;

                        case DataSetKey_Vorgaenge:
                            tableName = PageName_PageDetailVorgaenge;
                            goto case "AllDetail";
                        case DataSetKey_Korrespondenz:
                            tableName = PageName_PageDetailKorrespondenz;
                            goto case "AllDetail";
                        case "Umsätze":
                            tableName = PageName_PageDetailUmsaetze;
                            // The sales set and the article sets change their table before its
                            // filter entry is created.
                            AdjustDetailUmsaetzeDataSet(Data);
                            goto case "AllDetail";
                        case DataSetKey_ArtikelMitAllenPreisen:
                        case DataSetKey_ArtikelMitAllenPreisen1:
                            tableName = PageName_PageDetailArtikel;
                            AdjustDetailArtikelDataSet(Data);
                            goto case "AllDetail";
                        case DataSetKey_ArtikelMitAllenPreisen0:
                            tableName = PageName_PageDetailArtikel0;
                            AdjustDetailArtikelDataSet(Data);
                            goto case "AllDetail";
                        case "KundenVonV":
                            tableName = PageName_PageDetailKundenVonV;
                            goto case "AllDetail";
                        case DataSetKey_OffenePosten:
                            tableName = PageName_PageDetailOffenePosten;
                            goto case "AllDetail";
                        case DataSetKey_Autos:
                            tableName = PageName_PageDetailAutos;
                            goto case "AllDetail";

                        case "AllDetail":
                            availableMenuAccesses = new KitContextMenuProviderBase.MenuAccess[]
                            {
                                ((OKGridBase)binding.Grid).KitContextMenu.AvailableMenuAccesses[0],
                                this.BtnFilterDetail.KitContextMenu.AvailableMenuAccesses[0],
                            };
                            // The menu text uses the caption of the key's detail page, so a page
                            // captioned X gives "X filtern". The page name must exist in the
                            // detail navigator.
                            menuText = OkNavigatorDetail.Pages[tableName].Text + " filtern";
                            break;
                    }

                    // An entry is added for every bound first table, also when the key matched no
                    // case and the menu text and accesses are still null.
                    objectsWithFilterDropDown.Add(new FilteredDataSetManager.FilterableObjectInfo(DataSetKey,
                        menuText,
                        availableMenuAccesses,
                        table));
                }
                attachedTables.Add(table);
            }
            // Both out arrays are always assigned; they are empty when no table had a binding.
            TablesForChangeService = attachedTables.ToArray();
            ObjectsWithFilterDropDown = objectsWithFilterDropDown.ToArray();
        }

        /// <summary>
        /// Adds a computed DateTime column named ColumnName_ArtikelDatumsFilter whose expression is
        /// the column "Von", so it always holds that column's value. Nothing happens if "Von" is
        /// missing, and the Contains check keeps a repeated attach of the same set from adding the
        /// column twice.
        /// </summary>
        private void AdjustDetailArtikelDataSet(FastSerializableDataSet Data)
        {
            var tb = Data.Tables[0];
            if (tb.Columns.Contains("Von") && !tb.Columns.Contains(ColumnName_ArtikelDatumsFilter))
            {
                Data.Tables[0].Columns.Add(
                    new DataColumn(ColumnName_ArtikelDatumsFilter, typeof(DateTime), "Von")
                );
            }
        }

        /// <summary>
        /// Records which filter is active for a detail data set, then updates the detail filter
        /// button and label for the detail page now selected. Keys without a case go to the base
        /// handler, and a null key records nothing but still updates the button.
        /// </summary>
        protected override void HandleFilterChanges(string DataSetKey, bool IsFiltered, string Filtername)
        {
            // The pseudo filter "_ShowAll_" counts as no filter, so it is stored as null like an
            // unfiltered state.
            bool nowIsFiltered = IsFiltered && Filtername != "_ShowAll_";

            // nsp is null when no detail page is selected; it drives the article reload check and
            // the lookup at the end.
            string nsp = OkNavigatorDetail.SelectedPage != null ? OkNavigatorDetail.SelectedPage.Name : null;

            switch (DataSetKey)
            {
                case null:
                    break;

                case DataSetKey_Vorgaenge:
                    // Keys have the form "[master page][detail page]", e.g. "[P][D]" for page P
                    // and detail page D, so each master page keeps its own filter state for each
                    // detail page.
                    this.DetailPageIsFiltered[string.Format("[{0}][{1}]",
                        this.ActualPageName,
                        PageName_PageDetailVorgaenge)] = nowIsFiltered ? Filtername : null;

                    break;

                case DataSetKey_Korrespondenz:
                    this.DetailPageIsFiltered[string.Format("[{0}][{1}]",
                       this.ActualPageName,
                       PageName_PageDetailKorrespondenz)] = nowIsFiltered ? Filtername : null;
                    break;

                case "Umsätze":
                    this.DetailPageIsFiltered[string.Format("[{0}][{1}]",
                       this.ActualPageName,
                       PageName_PageDetailUmsaetze)] = nowIsFiltered ? Filtername : null;


                    // Both calculations run again after every filter change of this set.
                    CalculateNettoerloese();
                    CalculateZahlungsbetraege();
                    break;

                case DataSetKey_ArtikelMitAllenPreisen1:
                case DataSetKey_ArtikelMitAllenPreisen:
                    this.DetailPageIsFiltered[string.Format("[{0}][{1}]",
                        this.ActualPageName,
                        PageName_PageDetailArtikel)] = nowIsFiltered ? Filtername : null;

                    // Article sets reload at once, with RefreshData.Always, but only when their
                    // detail page is the one shown.
                    if (PageName_PageDetailArtikel.Equals(nsp))
                    {
                        this.UpdateOnDemandDetailDataHandler(TriggerTyp.ActualDetailPage,
                              RefreshData.Always, nsp);
                    }
                    break;
                case DataSetKey_ArtikelMitAllenPreisen0:

                    this.DetailPageIsFiltered[string.Format("[{0}][{1}]",
                       this.ActualPageName,
                       PageName_PageDetailArtikel0)] = nowIsFiltered ? Filtername : null;

                    if (PageName_PageDetailArtikel0.Equals(nsp))
                    {
                        this.UpdateOnDemandDetailDataHandler(TriggerTyp.ActualDetailPage,
                              RefreshData.Always, nsp);
                    }
                    break;
                case "KundenVonV":
                    this.DetailPageIsFiltered[string.Format("[{0}][{1}]",
                       this.ActualPageName,
                       PageName_PageDetailKundenVonV)] = nowIsFiltered ? Filtername : null;
                    break;

                case DataSetKey_OffenePosten:
                    this.DetailPageIsFiltered[string.Format("[{0}][{1}]",
                       this.ActualPageName,
                       PageName_PageDetailOffenePosten)] = nowIsFiltered ? Filtername : null;
                    break;

                case DataSetKey_Autos:
                    this.DetailPageIsFiltered[string.Format("[{0}][{1}]",
                       this.ActualPageName,
                       PageName_PageDetailAutos)] = nowIsFiltered ? Filtername : null;
                    break;

                default:
                    base.HandleFilterChanges(DataSetKey, IsFiltered, Filtername);
                    break;
            }

            // Without an active master page there is no key to look up, so the button and label
            // keep their current state.
            if (this.ActualPageName == null)
            {
                return;
            }

            // Uses the null-safe page name nsp looked up above.
            if (!this.DetailPageIsFiltered.TryGetValue(string.Format("[{0}][{1}]",
                this.ActualPageName,
                nsp),
                out string filterInfo))
            {
                // A missing entry counts as no filter, the same as a stored null.
                filterInfo = null;
            }

            // A stored filter name switches the button to the active filter image and the text
            // "Gefiltert" and shows the name in the label; an empty or missing entry resets both.
            if (!string.IsNullOrEmpty(filterInfo))
            {
                this.CmdFilterDetail.ImageSmall = Resources.Filter_Aktiv_16;
                this.CmdFilterDetail.Text = "Gefiltert";

                LblFilterDetailInfo.Text = "Detaildaten Filter: " + filterInfo + ".";
            }
            else
            {
                this.CmdFilterDetail.ImageSmall = Resources.Filter_16;
                this.CmdFilterDetail.Text = "Filter";

                LblFilterDetailInfo.Text = string.Empty;
            }
        }

        /// <summary>
        /// Person set filters always show in the context menu; detail filters show only while their
        /// detail page is the page selected in the detail navigator.
        /// </summary>
        protected override bool filteredDataSetManager_IsFilterContextMenuVisibleQuery(FilteredDataSetManager manager, FilteredDataSetManager.DataTableFilterInfo filter)
        {
            string pn = null;
            switch (filter.Key)
            {
                case DataSetKey_PersonenEigen:
                case DataSetKey_PersonenFremd:
                    return true;

                case DataSetKey_Vorgaenge:
                    pn = PageName_PageDetailVorgaenge;
                    break;
                case DataSetKey_Korrespondenz:
                    pn = PageName_PageDetailKorrespondenz;
                    break;
                case "Umsätze":
                    pn = PageName_PageDetailUmsaetze;
                    break;
                case DataSetKey_ArtikelMitAllenPreisen:
                case DataSetKey_ArtikelMitAllenPreisen1:
                    pn = PageName_PageDetailArtikel;
                    break;
                case DataSetKey_ArtikelMitAllenPreisen0:
                    pn = PageName_PageDetailArtikel0;
                    break;
                case "KundenVonV":
                    pn = PageName_PageDetailKundenVonV;
                    break;

                case DataSetKey_OffenePosten:
                    pn = PageName_PageDetailOffenePosten;
                    break;

                case DataSetKey_Autos:
                    pn = PageName_PageDetailAutos;
                    break;

            }

            // Person keys have already returned, so a missing detail page hides only detail
            // filters.
            KryptonPage kp = this.OkNavigatorDetail.SelectedPage;
            
                if( kp is null )
                {
                    return false;
                }
            
            return kp.Name == pn;
        }

        /// <summary>
        /// Only the key "DataSet braucht Db-Update" reaches the base update; every other key
        /// reports success without calling the base.
        /// </summary>
        protected override bool UpdateDataSet(string DataSetKey, RefreshType RefreshType)
        {
            if (DataSetKey != "DataSet braucht Db-Update")
            {
                return true;
            }
            return base.UpdateDataSet(DataSetKey, RefreshType);
        }

        // The master data pages draw their panes, accounts and groups included, from the data set
        // only when the selected person changes. A refresh often arrives after an edit call has
        // already redrawn the page (it comes from the background), so the page is drawn again
        // once the refresh is merged.
        protected override void RefreshDataSetImp(IxvoTia.OfficeKit.Plugin.Communication.CallbackMessages<FastSerializableDataSet> sender, FastSerializableDataSet RefreshSet, string DataSetKey, bool CleanDS = true)
        {
            base.RefreshDataSetImp(sender, RefreshSet, DataSetKey, CleanDS);
            // The refresh may complete after the form is closed; the IsDisposed check keeps it
            // from touching the form's controls then.
            if ((DataSetKey == DataSetKey_PersonenFremd || DataSetKey == DataSetKey_PersonenEigen) && !IsDisposed)
            {
                // Marks the master data page of the refreshed set, foreign or own, to be drawn
                // again. It then requests an update as if the current item had changed, with an
                // empty page name.
                ForceNextDetailPageRefresh(DataSetKey == DataSetKey_PersonenFremd ? PageName_PageDetailStammdatenFremd : PageName_PageDetailStammdatenEigen);
                UpdateOnDemandDetailDataHandler(TriggerTyp.CurrentItemChanged, RefreshData.IfNeeded, string.Empty);
            }
        }

        #endregion
        #region Verknüpfungen aufrufen

        /// <summary>
        /// Only a right click opens the reference menu; any other button returns at once.
        /// </summary>
        private void DGVDetailVorgaenge_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right)
            {
                return;
            }

            // Reads the history ID of the grid's current row and derives from it the transaction
            // kind and whether an invoice exists; both are passed on to the menu builder.
            GUIHelpers.GetVArtAndExistRechnungFromHistorie(GUIHelpers.GetVorgangHistorieID(DGVDetailVorgaenge), out GUIHelpers.VArt vArtEinBeziehung, out bool existRechnungEinBeziehung);

            // CMCHelper is passed by ref, so the helper can create or replace the stored menu; the
            // chosen entries are handled by FromContext.
            GUIHelpers.CreateBezugAufContextMenu(sender, e, DGVDetailVorgaenge, vArtEinBeziehung, existRechnungEinBeziehung, ref CMCHelper,
                new EventHandler(FromContext));
        }
        #endregion
    }
}
