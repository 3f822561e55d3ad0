/*
 * Shows free calculation lists in a master grid, with the entries of the selected list in a detail
 * grid, and lets the user create, copy, edit, delete and print them. The constructor builds the
 * controls and wires events. Initialize sets up the date preselections, binds the main table and
 * its detail relation to the grids, and enables commands by user right. The overridden loader
 * hooks supply the where condition and attach search, filter and change services to the loaded
 * tables. GetDataSet resolves the header columns that SetHeaderText later reads when the master
 * selection changes. Printing passes through the shared PrintContext, which Prepare_PrintJob sets
 * just before PrintList and HandlePrintJob reads.
 */
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.Printing;
using IxvoTia.OfficeKit.Shared;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUIBase.Helpers;
using IxvoTia.Wo5.GUITools;
using SimmoTech.Utils.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using static IxvoTia.OfficeKit.UserAccessRights;
using Data = IxvoTia.OfficeKit.Data;

namespace IxvoTia.Wo5.Sonstiges
{
    [MenuListedPluginExt("KIT", "FreieBerechnungslisteVerwaltung", "Allgemein", "freie Berechnungslisten", "", "Verwalten Sie Ihre freien Berechnungslisten.", "#0EDBE2", MenuCategorys.Sonstiges,
        "freie Berechnungsliste (verwalten)", "KIT0.0000", OfficeKit.UserAccessRights.StandardScopes.Allgemein, OfficeKit.UserAccessRights.Right.Read, "", false)]
    public sealed partial class FreieBerechnungslisteVerwalten : Wo5MasterDetailFiltered
    {
        #region PluginStyle

        /// <summary>
        /// Created in CustomSettings from PluginColor and used to style the navigators, the split
        /// container and both grids. The form owns it: Dispose releases it and sets it to null.
        /// </summary>
        PluginColorStyle PCS;

        #endregion

        #region Services fuer Datenaenderungen

        
        #region Spaltenzuordnungen

        /// <summary>
        /// Master-table columns whose values become the detail grid's header captions. GetDataSet
        /// resolves the first six once; until a data set has loaded they stay null.
        /// </summary>
        DataColumn
            Col_Datumseingaben, Col_Beschreibungstext, Col_Anzahl, Col_Einzelpreis, Col_Berechnungswert, Col_Gesamtsumme, Col_Operator1, Col_Operator2;

        #region Spalten im DataGridView

        /// <summary>
        /// Detail-grid column names whose header texts SetHeaderText replaces with values from the
        /// selected master row.
        /// </summary>
        const string
            DGVCol_Datumseingaben = "_vedt_Datum",
            DGVCol_Beschreibungstext = "_ve_Beschreibung",
            DGVCol_Anzahl = "_veflt2_Anzahl",
            DGVCol_Einzelpreis = "_veflt2_Einzelpreis",
            DGVCol_Berechnungswert = "_veflt2_Faktor",
            DGVCol_Gesamtsumme = "_veflt2_Summe";

        #endregion

        #endregion


        #endregion

        #region Verwaltungsvariablen

        #region Datenverwaltung

        //Varibalen zur Unterstützung der Datenverwaltung
        const string FreieBerechnungsListeID = "FreieBerechnungsListeID";
        #endregion

        #endregion

        #region DBAnbindungsvariablen

        /// <summary>
        /// Both grids share the data set key "FB". The details entry is the name of a relation, not
        /// a table, which is why DataSet_AttachServices also looks up bindings by parent relation
        /// name.
        /// </summary>
        const string
            DataSetKey_FreieBerechnungsliste = "FB",
            DataSet_FreieBerchnungslisteMain = "TFreieBerechnungsListe",
            PrimaryKey_FreieBerchnungslisteMain = "FreieBerechnungsListeID",
            DataSet_FreieBerchnungslisteDetails = "TFreieBerechnungsListe_TFreieBerechnungsListeDetail";

        /// <summary>
        /// Static initializers run in textual order, so this table name must stay above
        /// DateFreieBerechnungsliste, which reads it.
        /// </summary>
        static string
            TableFreieBerechnungsListe = new TFreieBerechnungsListe().Name;

        /// <summary>
        /// The TouchDate field of the main table. Every date preselection below compares against
        /// it.
        /// </summary>
        static Data.Conditions.Objects.FULLYQUALIFIEDFIELD<DateTime>
           DateFreieBerechnungsliste = new Data.Conditions.Objects.FULLYQUALIFIEDFIELD<DateTime>(TableFreieBerechnungsListe, "[TouchDate]");

        /// <summary>
        /// LastYear means TouchDate &gt;= DTI.LastYear and &lt; DTI.ThisYear. Together with
        /// BeforeLastYear (&lt; DTI.LastYear) and ThisYear (&gt;= DTI.ThisYear), these three ranges
        /// do not overlap. The quarter, half-year and year conditions have only a lower bound.
        /// </summary>
        static Data.Conditions.SqlConditionObject<bool>
            ThisQuarterYearFreieBerechnungsliste = new Data.Conditions.Compare.MOREOREQUAL<DateTime>(DateFreieBerechnungsliste, DTI.ThisQuarterYear),
            ThisHalfYearFreieBerechnungsliste = new Data.Conditions.Compare.MOREOREQUAL<DateTime>(DateFreieBerechnungsliste, DTI.ThisHalfYear),
            ThisYearFreieBerechnungsliste = new Data.Conditions.Compare.MOREOREQUAL<DateTime>(DateFreieBerechnungsliste, DTI.ThisYear),
            LastYearFreieBerechnungsliste = new Data.Conditions.Logic.ALL(
                new Data.Conditions.SqlConditionObjectArray<bool>(
                    new Data.Conditions.Compare.MOREOREQUAL<DateTime>(DateFreieBerechnungsliste, DTI.LastYear),
                    new Data.Conditions.Compare.LESS<DateTime>(DateFreieBerechnungsliste, DTI.ThisYear)
                )
            ),
            BeforeLastYearFreieBerechnungsliste = new Data.Conditions.Compare.LESS<DateTime>(DateFreieBerechnungsliste, DTI.LastYear);

        /// <summary>
        /// The list ID field, qualified with the main table name, for the "no lists" condition
        /// below.
        /// </summary>
        static Data.Conditions.Objects.FULLYQUALIFIEDFIELD<int>
            ZaehlerFreieBerechnungsliste = new Data.Conditions.Objects.FULLYQUALIFIEDFIELD<int>(TableFreieBerechnungsListe, FreieBerechnungsListeID);

        /// <summary>
        /// Compares the list ID with the literal -1. It is the where condition of the "Keine freie
        /// Berechnungslisten" preselection.
        /// </summary>
        static Data.Conditions.SqlConditionObject<bool>
            NoFreieBerechnungsliste = new Data.Conditions.Compare.EQUAL<int>(ZaehlerFreieBerechnungsliste, new Data.Conditions.Objects.LITERAL<int>(-1));

        /// <summary>
        /// Page name registered by Add_PageDefinition in Initialize.
        /// </summary>
        const string PageName_FreieBerechnungsListe = "freie Berechnungslisten";

        /// <summary>
        /// The category becomes the last segment of the print config id in Prepare_PrintJob. The
        /// display text is the title passed to PrintList.
        /// </summary>
        const string
            PrintCategory_FBListe_Standard = "FBLStandard",
            PrintDisplay_FBListe_Standard = "freie Berechnungsliste";

        /// <summary>
        /// Records which print menu entry started the current job. Prepare_PrintJob writes it while
        /// holding PrintLock, and HandlePrintJob reads it to choose settings. Any value other than
        /// the three list outputs makes HandlePrintJob throw.
        /// </summary>
        CallType_PrintSend PrintContext;
        /// <summary>
        /// Held while PrintContext is set and PrintList runs, so the context and the job it belongs
        /// to are set together.
        /// </summary>
        object PrintLock = new object();

        #endregion

        #region Sortierungshelfer fuer DatagridView

        /// <summary>
        /// Created lazily by EnsureSortingHelper and bound to the detail grid's data source when it
        /// is created.
        /// </summary>
        FreieBerechnungsListeDetailSorting SortingHelper;

        /// <summary>
        /// Extended column names that the detail sort handlers look up in the detail table.
        /// </summary>
        const string
            FieldName_Beschreibung = "Beschreibung",
            FieldName_Datum = "Datum";

        #endregion
        
        #region Kontextmenuunterstuetzung

        ContextMenuCreationHelper CMCHelper = new ContextMenuCreationHelper();

        #endregion

        #region Oeffentliche Methoden

        #region Controller

        /// <summary>
        /// Layout stays suspended while InitializeComponent builds the controls. DPI scaling is set
        /// before ResumeLayout. Both grids then get read-only layouts, and the event handlers are
        /// attached last.
        /// </summary>
        public FreieBerechnungslisteVerwalten() : base()
        {
            SuspendLayout();
            InitializeComponent();
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            ResumeLayout(false);
            AttachContextInfos();
            SetGridLayout(DGVMain, IxvoTia.OfficeKit.GUIBase.BaseForms.Wo5MainWindow.GridAppearance.MasterReadOnly);
            SetGridLayout(DGVDetail, IxvoTia.OfficeKit.GUIBase.BaseForms.Wo5MainWindow.GridAppearance.DetailReadOnly);

            // Each time the New and Print split buttons gain focus, their drop-down menus are
            // rebuilt, so the New menu follows the currently selected content page.
            OkNavigatorContent.Selecting += OkNavigatorContent_Selecting;
            OkButtonNewSplit.GotFocus += OkButtonNewSplit_GotFocus;
            DGVMain.CellDoubleClick += DGVMain_CellDoubleClick;
            DGVMain.KeyDown += DGVMain_KeyDown;
            OkButtonPrintSplit.GotFocus += OkButtonPrintSplit_GotFocus;
        }

        /// <summary>
        /// Only forwards to the base implementation.
        /// </summary>
        protected override void OnContextInformation(object sender, OKInfoEventArgs e)
        {
            base.OnContextInformation(sender, e);
        }
        #endregion

        #region Methoden fuer den Suchebereich

        /// <summary>
        /// PreselectChanged and ApplyPreselect both land here. InitFilteredDataSetManager starts
        /// over, so the load can use the where condition that GetDataSetLoaderInfos reads from the
        /// preselection bar.
        /// </summary>
        private void OkPreselectBarMaster_ApplyPreselect(object sender, EventArgs e)
        {
            InitFilteredDataSetManager();
        }

        #endregion

        #region Controls mit variablen Inhalt

        #region OkNavigatorContent

        /// <summary>
        /// Copies the name of the page being selected into the header text of the master grid's
        /// first sort info provider.
        /// </summary>
        private void OkNavigatorContent_Selecting(object sender, IxvoTia.OfficeKit.Krypton.Navigator.KryptonPageCancelEventArgs e)
        {
            (DGVMain.SortInfoProviders[0] as KitContextMenuProviderBase.ContextMenuProviderSetup).HeaderText = e.Item.Name;
        }

        #endregion

        #region Aktionen

        /// <summary>
        /// Builds the New menu entries for the page now selected in the content navigator.
        /// </summary>
        private void OkButtonNewSplit_GotFocus(object sender, EventArgs e)
        {
            CreateContextMenuItems(OkNavigatorContent.SelectedPage.Name);
        }

        #endregion

        #endregion

        #region Methoden für das Aktionenmenü

        /// <summary>
        /// After the Aktionen item with index 2, appends an entry for the "new as copy" command.
        /// The base method then continues with its own handling.
        /// </summary>
        protected override void AfterAktionenItem(int Index)
        {
            if (Index == 2)
            {
                (AktionenMenu as ToolStripDropDownItem).DropDownItems.Add(CreateMenuItem(CmdNewAsCopy, "Aktionen"));
            }
            base.AfterAktionenItem(Index);
        }

        #endregion

        #region Implementierung der View-Methoden

        #region AbstractController-Members
        /// <summary>
        /// The "Grundeinstellung" configuration shows only OK and Cancel. Every other configuration
        /// shows the full bar, where null passes a slot without a button. The tab indices follow
        /// the visual order of the buttons.
        /// </summary>
        protected override void InitializeNavigation()
        {
            switch(ConfigIdP)
            {
                case "Grundeinstellung":
                    InitializeNavigation(OkPanelButtonBar, new Control[] { OkButtonOK, OkButtonCancel });
                    OkButtonOK.TabIndex = 0;
                    OkButtonCancel.TabIndex = 1;
                    break;

                default:
                    InitializeNavigation(OkPanelButtonBar, new Control[] { OkButtonClose, null, null, null, OkButtonNewSplit, OkButtonEdit, OkButtonDelete, null, OkButtonPrintSplit, null, OkButtonSortSplit, OkButtonFilterSplit });
                    OkButtonClose.TabIndex = 0;
                    OkButtonNewSplit.TabIndex = 1;
                    OkButtonEdit.TabIndex = 2;
                    OkButtonDelete.TabIndex = 3;
                    OkButtonPrintSplit.TabIndex = 4;
                    OkButtonSortSplit.TabIndex = 6;
                    OkButtonFilterSplit.TabIndex = 7;
                    break;
            }
        }

        /// <summary>
        /// The base settings run first. PCS is then built from PluginColor and applied to the
        /// navigators, the split container and both grids.
        /// </summary>
        protected override void CustomSettings()
        {
            base.CustomSettings();

            PCS = new PluginColorStyle(PluginColor);

            StyleHelper.ActiveStyle(OkNavigatorDetail, PCS);
            StyleHelper.ActiveStyle(OkSplitContainerMasterDetail, PCS);
            StyleHelper.ActiveStyle(DGVMain, PCS);
            StyleHelper.ActiveStyle(DGVDetail, PCS);
            StyleHelper.ActiveStyleContent(OkNavigatorContent, PCS);
        }

        /// <summary>
        /// Preselections, grid bindings, the page definition and command states are all set up
        /// before base.Initialize runs at the end.
        /// </summary>
        protected override void Initialize()
        {
            #region Positionseinträge für den OKPreselectBarMaster

            // Each label is paired below with one of the static conditions under the "FB" key.
            OKPreselectBar.Preselection
                pagePreselectionFreieBerechnungsliste_QUARTAL = new OKPreselectBar.Preselection("freie Be.-Listen aus diesem Quartal"),
                pagePreselectionFreieBerechnungsliste_HALFYEAR = new OKPreselectBar.Preselection("freie Be.-Listen aus diesem Halbjahr"),
                pagePreselectionFreieBerechnungsliste_THISYEAR = new OKPreselectBar.Preselection("freie Be.-Listen aus diesem Jahr"),
                pagePreselectionFreieBerechnungsliste_LASTYEAR = new OKPreselectBar.Preselection("freie Be.-Listen aus dem letzten Jahr"),
                pagePreselectionFreieBerechnungsliste_BEFORELASTYEAR = new OKPreselectBar.Preselection("freie Be.-Listen vor dem letzten Jahr"),
                pagePreselectionFreieBerechnungsliste_NO = new OKPreselectBar.Preselection("Keine freie Berechnungslisten");


            // Gets no where condition, so it loads every list.
            OKPreselectBar.Preselection
                   pagePreselectionFreieBerechnungsliste_ALL = new OKPreselectBar.Preselection("Alle freien Berechnungslisten");

            pagePreselectionFreieBerechnungsliste_QUARTAL.WhereConditions.Add(DataSetKey_FreieBerechnungsliste, ThisQuarterYearFreieBerechnungsliste);
            pagePreselectionFreieBerechnungsliste_HALFYEAR.WhereConditions.Add(DataSetKey_FreieBerechnungsliste, ThisHalfYearFreieBerechnungsliste);
            pagePreselectionFreieBerechnungsliste_THISYEAR.WhereConditions.Add(DataSetKey_FreieBerechnungsliste, ThisYearFreieBerechnungsliste);
            pagePreselectionFreieBerechnungsliste_LASTYEAR.WhereConditions.Add(DataSetKey_FreieBerechnungsliste, LastYearFreieBerechnungsliste);
            pagePreselectionFreieBerechnungsliste_BEFORELASTYEAR.WhereConditions.Add(DataSetKey_FreieBerechnungsliste, BeforeLastYearFreieBerechnungsliste);
            pagePreselectionFreieBerechnungsliste_NO.WhereConditions.Add(DataSetKey_FreieBerechnungsliste, NoFreieBerechnungsliste);

            // The entries appear in the order given here: "Alle" first, then "Keine", then the
            // date ranges from newest to oldest.
            OkPreselectBarMaster.SessionState = new OKPreselectBar.SessionInfo(0,
                pagePreselectionFreieBerechnungsliste_ALL,
                pagePreselectionFreieBerechnungsliste_NO,
                pagePreselectionFreieBerechnungsliste_QUARTAL,
                pagePreselectionFreieBerechnungsliste_HALFYEAR,
                pagePreselectionFreieBerechnungsliste_THISYEAR,
                pagePreselectionFreieBerechnungsliste_LASTYEAR,
                pagePreselectionFreieBerechnungsliste_BEFORELASTYEAR);

            #endregion

            #region Daten-Grid-Zuordnung

            //Datenseite: Datagridview (außen) -> DataSource TFreieBerechnungsListe
            //Datenseite: Datagridview (innen) -> DataSource TFreieBerechnungsListe_TFreieBerechnungsListeDetail (Name der Beziehung in der DataSource)

            BindingSourceToDataGridMapping
                    mappingFreieBerechnungsListe = Add_DataSetBinding(DataSetKey_FreieBerechnungsliste, DataSet_FreieBerchnungslisteMain, DGVMain),
                    mappingFreieBerechnungsListeDetails = Add_DataSetBinding(DataSetKey_FreieBerechnungsliste, DataSet_FreieBerchnungslisteDetails, mappingFreieBerechnungsListe, DGVDetail);

            #region Definition der Seite

            // Registers the page with the "FB" data set and the two grids and the detail page it
            // shows.
            Add_PageDefinition(PageName_FreieBerechnungsListe,
                new PageSource[] { new PageSource(DataSetKey_FreieBerechnungsliste) },
                new System.ComponentModel.IComponent[] { DGVMain, DGVDetail, PageDetail }
            );

            #endregion

            #endregion

            #region Berechtigungen

            // The Delete right alone controls the delete command.
            if (IxvoTia.OfficeKit.UserAccessRights.HasUserRight(StandardScopes.FreieBerechnungsliste, OfficeKit.UserAccessRights.Right.Delete, false))
            {
                CmdDelete.Enabled = true;
            }
            else
            {
                CmdDelete.Enabled = false;
            }

            // The Edit right controls new, new as copy, the New split button, edit and also the
            // Print split button.
            if (IxvoTia.OfficeKit.UserAccessRights.HasUserRight(StandardScopes.FreieBerechnungsliste, OfficeKit.UserAccessRights.Right.Edit, false))
            {
                CmdNew.Enabled = true;
                CmdNewAsCopy.Enabled = true;
                CmdNewSplit.Enabled = true;
                CmdEdit.Enabled = true;
                CmdPrintSplit.Enabled = true;
            }
            else
            {
                CmdNew.Enabled = false;
                CmdNewAsCopy.Enabled = false;
                CmdNewSplit.Enabled = false;
                CmdEdit.Enabled = false;
                CmdPrintSplit.Enabled = false;
            }

            #endregion

            base.Initialize();
        }

        /// <summary>
        /// If the master grid has data, focus moves to the search box and the selection handler is
        /// attached. Removing the handler before adding it keeps a single subscription when binding
        /// runs more than once. With no data, focus goes to the New button.
        /// </summary>
        protected override void FinishInitDefault_PostBinding(string DataSetKey, Dictionary<string, BindingSourceToDataGridMapping> Mappings)
        {
            base.FinishInitDefault_PostBinding(DataSetKey, Mappings);
            if (DataTableInBindingSourceTools.DataAvailable(DGVMain.DataSource))
            {
                if (OkSearchBarMaster.TextBoxSearch.CanFocus)
                {
                    OkSearchBarMaster.TextBoxSearch.Focus();
                }
                DGVMain.SelectionChanged -= DataSource_CurrentItemChanged;
                DGVMain.SelectionChanged += DataSource_CurrentItemChanged;
            }
            else if(OkButtonNewSplit.CanFocus)
            {
                OkButtonNewSplit.Focus();
            }
        }

        /// <summary>
        /// For the "FB" key, detaches the selection handler before rebinding. The handler is
        /// attached again in FinishInitDefault_PostBinding.
        /// </summary>
        protected override bool UnbindForReninitialization(string DataSetKey)
        {
            if (DGVMain.DataSource != null && DataSetKey == DataSetKey_FreieBerechnungsliste)
            {
                DGVMain.SelectionChanged -= DataSource_CurrentItemChanged;
            }
            return base.UnbindForReninitialization(DataSetKey);
        }

        /// <summary>
        /// Only the "FB" key is handled: it gets the attach callback and refresh-service mode.
        /// Every other key throws. The where condition comes from the preselection bar for that
        /// key, so "Alle" loads unfiltered.
        /// </summary>
        protected override DataSetLoaderInfos GetDataSetLoaderInfos(string DataSetKey)
        {
            DataSetLoaderInfos
                loaderInfos = base.GetDataSetLoaderInfos(DataSetKey);

            switch (DataSetKey)
            {
                case DataSetKey_FreieBerechnungsliste:
                    {
                        loaderInfos.AttachServices = this.DataSet_AttachServices;
                        loaderInfos.Mode = DataSetLoaderMode.RefreshService;
                        break;
                    }

                default:
                    throw new Exception(string.Format(
                        "Keine Definitionen für DataSetKey: {1}", Environment.NewLine, DataSetKey
                        ));
            }

            loaderInfos.WhereCondition = OkPreselectBarMaster[DataSetKey];

            return loaderInfos;
        }

        /// <summary>
        /// The filter config name is built as "&lt;CompanyId&gt;.&lt;PluginId&gt;_&lt;key&gt;", so
        /// key "FB" ends in "_FB". The same name goes into the grid data set URI under the
        /// "Allgemein" section.
        /// </summary>
        protected override void GetDataSetAccessStrings(string DataSetKey, out string DataSetURL, out string FilterConfigName)
        {
            FilterConfigName = string.Format("{0}.{1}_{2}", PluginInit.CompanyId, PluginInit.PluginId, DataSetKey);

            DataSetURL
                = OfficeKitHelpers.GetDataSetURI(OfficeKitHelpers.DataSetTarget.grid, ((IPluginHelperHandling)this).GetPluginInfo(), FilterConfigName, "Allgemein");
        }

        /// <summary>
        /// Walks the loaded tables in order. A table is served only if a binding exists under its
        /// own name or under one of its parent relation names. Each served table gets its source at
        /// the same index in Sources and joins the change-service list. Only table 0, the main
        /// list, also gets a search session and a filter drop-down entry. Slots for tables without
        /// a binding stay as they were passed in.
        /// </summary>
        private void DataSet_AttachServices(string DataSetKey, FastSerializableDataSet Data, OKBindingSource[] Sources, ISearchFilter[] Searches, out DataTable[] TablesForChangeService, out FilteredDataSetManager.FilterableObjectInfo[] ObjectsWithFilterDropDown)
        {
            List<DataTable>
                tablesForChangeService = new List<DataTable>();
            List<FilteredDataSetManager.FilterableObjectInfo>
                objectsWithFilterDropDown = new List<FilteredDataSetManager.FilterableObjectInfo>();

            for (int i = 0; i < Data.Tables.Count; ++i)
            {
                DataTable
                    table = Data.Tables[i];
                BindingSourceToDataGridMapping
                    mapping = GetBinding(DataSetKey, table.TableName);

                // Stops at the first parent relation that has a binding. This is how the detail
                // table finds the relation-named binding from Initialize.
                for (int j = 0; j < table.ParentRelations.Count && mapping == null; ++j)
                {
                    mapping = GetBinding(DataSetKey, table.ParentRelations[j].RelationName);
                }

                if (mapping != null)
                {
                    // Schlüssel (Auswahl der neuen Liste) und Löschvermerk (Abgleich) liest der Code mit ihrem Namen; die Liste zeigt sie nicht.
                    if (i == 0)
                        table.Columns[FreieBerechnungsListeID].ColumnMapping = table.Columns["Geloescht"].ColumnMapping = MappingType.Hidden;
                    // The bound source goes into the slot with the same index as its table.
                    Sources[i] = mapping.BindToData(Data);

                    if (i == 0)
                    {
                        // Only the master table is searchable through the search bar.
                        Searches[i] = OkSearchBarMaster.CreateSession();

                        // The filter drop-down can be opened from two places: the first menu
                        // access of the master grid's context menu and the first of the Filter
                        // button's.
                        KitContextMenuProviderBase.MenuAccess[]
                            menuAccesses = new KitContextMenuProviderBase.MenuAccess[]{
                                ((IKitContextMenuProvider)mapping.Grid).KitContextMenu.AvailableMenuAccesses[0],
                                ((IKitContextMenuProvider)OkButtonFilterSplit).KitContextMenu.AvailableMenuAccesses[0]
                            };

                        string
                            providerFilterStringFormat = null;
                        // This callback is attached only for "FB", so the format is always "{0}
                        // filtern" here.
                        if (DataSetKey == DataSetKey_FreieBerechnungsliste)
                        {
                            providerFilterStringFormat = "{0} filtern";
                        }

                        objectsWithFilterDropDown.Add(
                            new FilteredDataSetManager.FilterableObjectInfo(DataSetKey, providerFilterStringFormat, menuAccesses, table)
                        );
                    }

                    // Both master and detail tables are registered for change tracking.
                    tablesForChangeService.Add(table);
                }
            }

            TablesForChangeService = tablesForChangeService.ToArray();
            ObjectsWithFilterDropDown = objectsWithFilterDropDown.ToArray();
        }

        /// <summary>
        /// The header columns are resolved only on the first load that returns a data set. Later
        /// loads skip this step because Col_Datumseingaben is no longer null.
        /// </summary>
        protected override FastSerializableDataSet GetDataSet(string DataSetKey)
        {
            FastSerializableDataSet
                dsNew = base.GetDataSet(DataSetKey);

            //Nach erfolgreichem Laden der DataSet: Spaltenzuordnung einrichten
            if (dsNew != null && Col_Datumseingaben == null)
            {
                // The mapping is keyed by extended column names, for example "HeaderAnzahl", and
                // taken from the main table.
                DataColumnParser.ColumnMappingDictionary
                  columnMapping = DataColumnParser.GetMappingDictionary(dsNew.Tables[new TFreieBerechnungsListe().Name]);

                Col_Datumseingaben = columnMapping["HeaderDatum"];
                Col_Beschreibungstext = columnMapping["HeaderBeschreibung"];
                Col_Anzahl = columnMapping["HeaderAnzahl"];
                Col_Einzelpreis = columnMapping["HeaderEinzelpreis"];
                Col_Berechnungswert = columnMapping["HeaderFaktor"];
                Col_Gesamtsumme = columnMapping["HeaderSumme"];
            }

            return dsNew;
        }

        /// <summary>
        /// Does nothing before InitFinished, without data, or without a current cell, where the row
        /// index is -1.
        /// </summary>
        private void SetHeaderText()
        {
            if (InitFinished && DataTableInBindingSourceTools.DataAvailable(DGVMain.DataSource))
            {
                int
                    aktuelleZeile = DGVMain.CurrentCellAddress.Y;

                if (aktuelleZeile < 0)
                {
                    return;
                }

                DataRow
                    selectedRow = DataTableInBindingSourceTools.GetDataRow(DGVMain.DataSource, aktuelleZeile);
                // While a deleted list leaves the grid, Mono reports the selection change before the
                // current cell moves: the row index is already past the end of the list.
                if (selectedRow == null)
                {
                    return;
                }

                // Each detail column takes its caption from the selected list. For example, if the
                // row's HeaderAnzahl value is "Stunden", column _veflt2_Anzahl is headed
                // "Stunden". A DBNull value gives an empty header.
                DGVDetail.Columns[DGVCol_Datumseingaben].HeaderText = selectedRow[Col_Datumseingaben.ColumnName].ToString();
                DGVDetail.Columns[DGVCol_Beschreibungstext].HeaderText = selectedRow[Col_Beschreibungstext.ColumnName].ToString();
                DGVDetail.Columns[DGVCol_Anzahl].HeaderText = selectedRow[Col_Anzahl.ColumnName].ToString();
                DGVDetail.Columns[DGVCol_Einzelpreis].HeaderText = selectedRow[Col_Einzelpreis.ColumnName].ToString();
                DGVDetail.Columns[DGVCol_Berechnungswert].HeaderText = selectedRow[Col_Berechnungswert.ColumnName].ToString();
                DGVDetail.Columns[DGVCol_Gesamtsumme].HeaderText = selectedRow[Col_Gesamtsumme.ColumnName].ToString();
            }
        }

        /// <summary>
        /// This one literal key returns true without calling the base. Every other key, "FB"
        /// included, goes to the base implementation.
        /// </summary>
        protected override bool UpdateDataSet(string DataSetKey, Data.RefreshType RefreshType)
        {
            if (DataSetKey == "DataSet braucht Db-Update")
            {
                return true;
            }
            return base.UpdateDataSet(DataSetKey, RefreshType);
        }
        #endregion

        #region Grid Events

        /// <summary>
        /// A header row reports RowIndex -1, so only a double-click on a data row, with the Edit
        /// right, runs the edit command.
        /// </summary>
        private void DGVMain_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (GUIHelpers.HasUserRight(StandardScopes.FreieBerechnungsliste, OfficeKit.UserAccessRights.Right.Edit, true) && e.RowIndex != -1)
            {
                CmdEdit.PerformExecute();
            }
        }

        #endregion

        #region Fuer Funktion: ToolStrip (Neu, Bearbeiten, Loeschen, Drucken, Senden)

        #region ToolStrip unabhaengig vom Plugin

        /// <summary>
        /// Does nothing while a modal plugin is open. The work itself runs through
        /// CallWithoutConcurrentCalls.
        /// </summary>
        protected override void CmdNewEditRemote_FromGrid(object sender, EventArgs e)
        {
            if (!ModalPluginOpened)
            {
                CallWithoutConcurrentCalls(() =>
                {
                    CallMode mode = CallMode.None;
                    CallType callType = CallType.NewWithSettings;
                    string configId = string.Empty;

                    string kategorie = "Standard";

                    // Context menu items carry the CallType in their Tag. Commands map to one:
                    // CmdNewSplit means new, CmdNewAsCopy means copy, and any other command means
                    // edit. Other senders keep the NewWithSettings default.
                    if (sender is KryptonContextMenuItem)
                    {
                        callType = (CallType)(sender as KryptonContextMenuItem).Tag;
                    }
                    else if (sender is OKCommand)
                    {
                        if (sender == CmdNewSplit)
                        {
                            callType = CallType.NewWithSettings;
                        }
                        else if (sender == CmdNewAsCopy)
                        {
                            callType = CallType.NewAsCopy;
                        }
                        else
                        {
                            callType = CallType.Edit;
                        }
                    }

                    // Unknown call types return without opening anything. For example, NewAsCopy
                    // gives config id "KIT.FreieBerechnungslisteDiskret.NeuAlsKopie+Standard" with
                    // mode FromExistingNew_NoResult. Only the "new" path asks for a resulting ID.
                    switch (callType)
                    {
                        default:
                            return;

                        case CallType.NewWithSettings:
                            configId = $"KIT.FreieBerechnungslisteDiskret.NeuVonTemplate+{kategorie}";
                            mode = CallMode.EmptyNew_ResultingId;
                            break;

                        case CallType.NewAsCopy:
                            configId = $"KIT.FreieBerechnungslisteDiskret.NeuAlsKopie+{kategorie}";
                            mode = CallMode.FromExistingNew_NoResult;
                            break;
                        case CallType.Edit:
                            configId = $"KIT.FreieBerechnungslisteDiskret.Bearbeiten+{kategorie}";
                            mode = CallMode.Edit_NoResult;
                            break;
                    }

                    // Passes the master grid and the list ID column, so the selected row's ID can
                    // be handed to the edit or copy call.
                    NewEdit<TFreieBerechnungsListe>(DGVMain, FreieBerechnungsListeID, configId, mode);
                });
            }
        }

        /// <summary>
        /// The Delete key reuses the delete command. Null arguments are fine because the override
        /// does not read them.
        /// </summary>
        private void DGVMain_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                CmdDelete_Execute(null, null);
            }
        }

        /// <summary>
        /// Deletes only when the master grid has data and the user has the Delete right. The
        /// selected detail page name and AnyTable.DeleteRows are passed on.
        /// </summary>
        protected override void CmdDelete_Execute(object sender, EventArgs e)
        {
            if (DataTableInBindingSourceTools.DataAvailable(DGVMain.DataSource) && GUIHelpers.HasUserRight(StandardScopes.FreieBerechnungsliste, OfficeKit.UserAccessRights.Right.Delete, true))
            {
                Delete(DataSetKey_FreieBerechnungsliste, DGVMain, OkNavigatorDetail.SelectedPage.Name, AnyTable.DeleteRows);
            }
        }
        protected override void CmdExport_Execute(object sender, EventArgs e)
        {
            MessageBox.Show("Export nach Excel -> muß noch implememntiert werden");
        }

        #endregion

        #region ToolStrip (Drucken, Senden)

        #region Drucken

        /// <summary>
        /// Returns false only when the master grid has no data. It also returns true when a modal
        /// plugin is open, even though nothing is printed then.
        /// </summary>
        private bool Prepare_PrintJob(object sender, EventArgs e)
        {
            if (!ModalPluginOpened)
            {
                if (!DataTableInBindingSourceTools.DataAvailable(DGVMain.DataSource))
                {
                    return false;
                }

                // The Print command itself is not a menu item, so it keeps the default of a list
                // preview.
                CallType_PrintSend callType = CallType_PrintSend.Print_Main_List;
                if (sender is KryptonContextMenuItem)
                {
                    callType = (CallType_PrintSend)(sender as KryptonContextMenuItem).Tag;
                }

                //Die Druckkategorie ist im Grunde genommen nur eine Zugabe, da man bei den meissten Grund-GUIs (nicht die Listen-Verwaltung), wie hier, nur ein Print-Template hat.
                string Category = PrintCategory_FBListe_Standard;
                string Display = PrintDisplay_FBListe_Standard;

                // Produces "<CompanyId>.<PluginId>.FBLStandard".
                string configId = string.Format("{0}.{1}.{2}", PluginInit.CompanyId, PluginInit.PluginId, Category);
                PrintJob.Targets target = PrintJob.Targets.None;

                // Preview, PDF and Excel are the only supported outputs. Any other Tag value
                // throws before anything is printed.
                switch (callType)
                {
                    // Die Einträge des Druckmenüs (CreateCMI_MasterPrint): Liste, als PDF, als Excel.
                    case CallType_PrintSend.Print_Main_List:

                        target = PrintJob.Targets.Preview;
                        break;

                    case CallType_PrintSend.Print_Main_ListAsPDF:

                        target = PrintJob.Targets.PDF;
                        break;

                    case CallType_PrintSend.Print_Main_ListAsEXCEL:

                        target = PrintJob.Targets.Excel;
                        break;

                    default:

                        throw new NotImplementedException("Diese Druck-Ausgabe wird nicht unterstützt.");
                }

                if (target != PrintJob.Targets.None)
                {
                    // The context must be in place before PrintList, because HandlePrintJob reads
                    // it while handling this job.
                    lock (PrintLock)
                    {
                        PrintContext = callType;
                        PrintList(configId, Display, target, PrintJob.Types.List);
                    }
                }

            }
            return true;
        }

        /// <summary>
        /// All three list outputs let the user choose between all and selected rows. The initial
        /// choice is preset from the master grid's selection.
        /// </summary>
        protected override KitPrintJobResult HandlePrintJob(IPrintAdapter PA, PrintJob PJ, bool performPrint = true, PrintJob.Targets extra = PrintJob.Targets.None)
        {
            /* Context-dependent Druck-Einstellungen ... */
            switch (PrintContext)
            {
                case CallType_PrintSend.Print_Main_List:
                case CallType_PrintSend.Print_Main_ListAsPDF:
                case CallType_PrintSend.Print_Main_ListAsEXCEL:

                    PJ.AllowSelectAllOrSelected = true;
                    break;

                default:
                    throw new NotImplementedException("Diese Ausgabe-Art wird nicht unterstützt.");
            }
            PJ.PrintSelectedOnly = Preset_PrintSelectedOnly(DGVMain);

            return base.HandlePrintJob(PA, PJ, performPrint);
        }

        /// <summary>
        /// Builds the printed data from the current "FB" data set, sorted and filtered, and
        /// restricted to the master grid rows chosen through the negated PrintSelectedOnly flag, in
        /// place of the Data argument.
        /// </summary>
        protected override KitPrintJobResult PerformPrintJob(IPrintAdapter PA, PrintJob PJ, FastSerializableDataSet Data)
        {
            return base.PerformPrintJob(
                PA, PJ, GetSortedFilteredDataSet(GetDataSet(DataSetKey_FreieBerechnungsliste), GetDataRowsToProceed(DGVMain, !PJ.PrintSelectedOnly))
            );
        }

        /// <summary>
        /// Rebuilds the print menu each time the Print split button gains focus.
        /// </summary>
        private void OkButtonPrintSplit_GotFocus(object sender, EventArgs e)
        {
            CreateCMI_MasterPrint();
        }

        /// <summary>
        /// The result of Prepare_PrintJob is not used here.
        /// </summary>
        protected override void CmdPrint_Execute(object sender, EventArgs e)
        {
            Prepare_PrintJob(sender, e);
        }

        #endregion

        #region Senden

        private void Proceed_Distinct(object sender, EventArgs e)
        {
            MessageBox.Show("Direkt Aufrufe müssen noch eingebaut werden");
        }
        #endregion

        #endregion

        #endregion

        #endregion

        #region spezifische Methoden

        #region Sortierung

        /// <summary>
        /// Runs in two passes. The event call, with a non-null sender, updates the headers and
        /// posts itself through BeginInvoke with a null sender. The posted call updates the headers
        /// again and then sorts the detail rows by date, ascending.
        /// </summary>
        private void DataSource_CurrentItemChanged(object sender, EventArgs e)
        {
            SetHeaderText();
            if (sender != null)
            {
                BeginInvoke(new EventHandler(DataSource_CurrentItemChanged), new object[] { null, null });
                return;
            }
            // No detail source means there is nothing to sort.
            if (DGVDetail.DataSource == null)
            {
                return;
            }
            DataTable
                table = DataTableInBindingSourceTools.GetAttachedDataTable(DGVDetail.DataSource);
            // Looks up the table column by its extended name "Datum", then the grid column by that
            // table column's actual name. If either is missing, no sort happens.
            DataColumn
                col = DataColumnParser.FindColumn(FieldName_Datum, table);

            if (col != null)
            {
                DataGridViewColumn
                    dataGridCol = DGVDetail.Columns[col.ColumnName];
                if (dataGridCol != null)
                {
                    DGVDetail.Sort(dataGridCol, System.ComponentModel.ListSortDirection.Ascending);
                }
            }
        }

        /// <summary>
        /// Replaces the grid's own sort for two columns. Description sorts by Beschreibung then
        /// Datum; date sorts by Datum then Beschreibung. For example, a descending click on the
        /// date column sets SortColumns to Datum, Beschreibung and calls CalculateSorting("DESC").
        /// Setting e.Cancel stops the grid from sorting on its own. Other columns leave the event
        /// unchanged.
        /// </summary>
        private void DGVDetail_SortRequest(object sender, OKGrid.SortRequestEventArgs e)
        {
            DataColumnParser.DataColumnParseResult
                result = new DataColumnParser.DataColumnParseResult(e.ColumnToSort.DataPropertyName);

            DataTable
                table = DataTableInBindingSourceTools.GetAttachedDataTable(DGVDetail.DataSource);

            switch (result.ExtDataColumnName)
            {
                //Beschreibung, Datum
                case FieldName_Beschreibung:
                    {
                        if (EnsureSortingHelper())
                        {
                            SortingHelper.SortColumns = new DataColumn[] {
                                        DataColumnParser.FindColumn(FieldName_Beschreibung, table),
                                        DataColumnParser.FindColumn(FieldName_Datum, table)
                                    };
                            SortingHelper.CalculateSorting((e.SortDirection == System.ComponentModel.ListSortDirection.Ascending ? "ASC" : "DESC"));
                            e.ColumnToSort.HeaderCell.SortGlyphDirection = e.SortDirection == System.ComponentModel.ListSortDirection.Ascending ? System.Windows.Forms.SortOrder.Ascending : System.Windows.Forms.SortOrder.Descending;
                        }
                        e.Cancel = true;
                        break;
                    }

                //Datum, Beschreibung
                case FieldName_Datum:
                    {
                        if (EnsureSortingHelper())
                        {
                            SortingHelper.SortColumns = new DataColumn[]{
                                        DataColumnParser.FindColumn(FieldName_Datum, table),
                                        DataColumnParser.FindColumn(FieldName_Beschreibung, table)
                                    };
                            SortingHelper.CalculateSorting((e.SortDirection == System.ComponentModel.ListSortDirection.Ascending ? "ASC" : "DESC"));
                            e.ColumnToSort.HeaderCell.SortGlyphDirection = e.SortDirection == System.ComponentModel.ListSortDirection.Ascending ? System.Windows.Forms.SortOrder.Ascending : System.Windows.Forms.SortOrder.Descending;
                        }
                        e.Cancel = true;
                        break;
                    }
            }
        }

        /// <summary>
        /// Creates the helper on the first sort request and binds it to the detail data source of
        /// that moment. Later calls do not rebind it. Returns true once the helper exists.
        /// </summary>
        private bool EnsureSortingHelper()
        {
            if (SortingHelper == null)
            {
                SortingHelper = new FreieBerechnungsListeDetailSorting();
                SortingHelper.BindingSourceToSort = DGVDetail.DataSource;
            }
            return SortingHelper != null;
        }

        #endregion

        #endregion


        #region IDisposable Support
        /// <summary>
        /// Designer components and PCS are released only when disposing; the base class disposes
        /// afterwards.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                
                if (PCS != null)
                {
                    PCS.Dispose();
                    PCS = null;
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #endregion

        #region Windows Form-Designer

        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Created in InitializeComponent: the detail navigator holds PageDetail, which holds
        /// DGVDetail, and DGVMain sits in the upper split panel.
        /// </summary>
        private OKNavigator OkNavigatorDetail;
        private OKGrid DGVDetail;
        private OKGrid DGVMain;
        private OKPage PageDetail;

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {

            OkNavigatorDetail = new OKNavigator();
            PageDetail = new OKPage();
            DGVDetail = new OKGrid();
            DGVMain = new OKGrid();

            // 
            // OkSplitContainerMasterDetail
            // 

            ((System.ComponentModel.ISupportInitialize)(this.OkSplitContainerMasterDetail)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OkSplitContainerMasterDetail.Panel1)).BeginInit();
            this.OkSplitContainerMasterDetail.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkSplitContainerMasterDetail.Panel2)).BeginInit();
            this.OkSplitContainerMasterDetail.Panel2.SuspendLayout();
            OkSplitContainerMasterDetail.SuspendLayout();

            ((System.ComponentModel.ISupportInitialize)(this.OkNavigatorContent)).BeginInit();
            this.OkNavigatorContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain.Panel)).BeginInit();
            this.OkHeaderGroupMain.Panel.SuspendLayout();
            this.OkHeaderGroupMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkPanelButtonBar)).BeginInit();
            this.OkPanelButtonBar.SuspendLayout();

            OkButtonSortSplit.Values.ExtraText = "Sortieren";
            OkButtonSortSplit.Values.Text = "";

            OkButtonSendSplit.Values.ExtraText = "Senden";
            OkButtonSendSplit.Values.Text = "";

            OkButtonExport.Values.ExtraText = "Exportieren";
            OkButtonExport.Values.Text = "";

            OkButtonCancel.Values.ExtraText = "Abbrechen";
            OkButtonCancel.Values.Text = "";

            OkButtonOK.Values.ExtraText = "OK";
            OkButtonOK.Values.Text = "";

            OkButtonOKSplit.Values.ExtraText = "OK";
            OkButtonOKSplit.Values.Text = "";

            OkButtonSettings.Values.ExtraText = "Einstellungen";
            OkButtonSettings.Values.Text = "";

            OkButtonFilterSplit.Values.ExtraText = "Filtern";
            OkButtonFilterSplit.Values.Text = "";

            OkButtonPrintSplit.Splitter = true;
            OkButtonPrintSplit.Values.ExtraText = "Drucken";
            OkButtonPrintSplit.Values.Text = "";

            OkButtonNewSplit.Splitter = false;
            OkButtonNewSplit.Values.ExtraText = "Neu";
            OkButtonNewSplit.Values.Text = "";

            OkButtonPrint.Values.ExtraText = "Drucken";
            OkButtonPrint.Values.Text = "";

            OkButtonDelete.Values.ExtraText = "Löschen";
            OkButtonDelete.Values.Text = "";

            OkButtonEdit.Values.ExtraText = "Bearbeiten";
            OkButtonEdit.Values.Text = "";

            OkButtonNew.Values.ExtraText = "Neu";
            OkButtonNew.Values.Text = "";

            OkButtonClose.Values.ExtraText = "Schließen";
            OkButtonClose.Values.Text = "";

            ((System.ComponentModel.ISupportInitialize)(this.OkNavigatorDetail)).BeginInit();
            OkNavigatorDetail.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PageDetail)).BeginInit();
            PageDetail.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGVDetail)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DGVMain)).BeginInit();
            this.SuspendLayout();

            // 
            // OkSplitContainerMasterDetail
            // 
            this.OkSplitContainerMasterDetail.Location = new System.Drawing.Point(0, 56);
            this.OkSplitContainerMasterDetail.Panel1.Controls.Add(this.DGVMain);
            this.OkSplitContainerMasterDetail.Panel2.Controls.Add(this.OkNavigatorDetail);
            this.OkSplitContainerMasterDetail.Size = new System.Drawing.Size(893, 587);
            this.OkSplitContainerMasterDetail.SplitterDistance = 201;

            // 
            // OkNavigatorContent
            // 

            OkNavigatorContent.Bar.BarFirstItemInset = 5;

            OkNavigatorContent.Bar.ItemMinimumSize = new System.Drawing.Size(20, 33);
            OkNavigatorContent.Bar.TabBorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.TabBorderStyle.SquareEqualSmall;
            OkNavigatorContent.Bar.TabStyle = IxvoTia.OfficeKit.Krypton.Toolkit.TabStyle.Dock;
            OkNavigatorContent.Button.ButtonDisplayLogic = IxvoTia.OfficeKit.Krypton.Navigator.ButtonDisplayLogic.None;
            OkNavigatorContent.Button.CloseButtonAction = IxvoTia.OfficeKit.Krypton.Navigator.CloseButtonAction.None;
            OkNavigatorContent.Button.CloseButtonDisplay = IxvoTia.OfficeKit.Krypton.Navigator.ButtonDisplay.Hide;

            // 
            // OkSearchBarMaster
            // 
            this.OkSearchBarMaster.CombinationColumns = new string[0];
            this.OkSearchBarMaster.Location = new System.Drawing.Point(0, 0);
            this.OkSearchBarMaster.Size = new System.Drawing.Size(544, 55);

            // 
            // OkPreselectBarMaster
            // 
            this.OkPreselectBarMaster.Location = new System.Drawing.Point(544, 0);
            this.OkPreselectBarMaster.PreselectChanged += OkPreselectBarMaster_ApplyPreselect;
            this.OkPreselectBarMaster.ApplyPreselect += OkPreselectBarMaster_ApplyPreselect;
            // 
            // BorderSearchPreselectBottom
            // 
            this.BorderSearchPreselectBottom.Location = new System.Drawing.Point(0, 55);
            this.BorderSearchPreselectBottom.Size = new System.Drawing.Size(893, 1);
            this.BorderSearchPreselectBottom.StateCommon.Color1 = System.Drawing.Color.Silver;
            this.BorderSearchPreselectBottom.StateCommon.ColorStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteColorStyle.Solid;

            // 
            // OkHeaderGroupMain
            // 
            this.OkHeaderGroupMain.StateCommon.Back.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(237)))), ((int)(((byte)(237)))));
            this.OkHeaderGroupMain.StateCommon.Back.ColorStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteColorStyle.Solid;
            this.OkHeaderGroupMain.StateCommon.Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.None;
            this.OkHeaderGroupMain.StateCommon.Border.Width = 1;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.None;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Border.Width = 1;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.LongText.Color1 = System.Drawing.Color.WhiteSmoke;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.LongText.ColorStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteColorStyle.Solid;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.Padding = new System.Windows.Forms.Padding(-1, 7, -1, 5);
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.ShortText.Color1 = System.Drawing.Color.White;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.ShortText.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F);
            this.OkHeaderGroupMain.StateNormal.Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.None;
            this.OkHeaderGroupMain.StateNormal.HeaderPrimary.Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.None;
            this.OkHeaderGroupMain.ValuesPrimary.Description = "12.02.2008";
            this.OkHeaderGroupMain.ValuesPrimary.Heading = "... PluginTitle";
            this.OkHeaderGroupMain.ValuesPrimary.Image = null;
            this.OkHeaderGroupMain.ValuesSecondary.Heading = "";

            // 
            // OkNavigatorDetail
            // 
            OkNavigatorDetail.Bar.TabBorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.TabBorderStyle.SquareEqualSmall;
            OkNavigatorDetail.Bar.TabStyle = IxvoTia.OfficeKit.Krypton.Toolkit.TabStyle.DockAutoHidden;
            OkNavigatorDetail.Button.ButtonDisplayLogic = IxvoTia.OfficeKit.Krypton.Navigator.ButtonDisplayLogic.None;
            OkNavigatorDetail.Button.CloseButtonAction = IxvoTia.OfficeKit.Krypton.Navigator.CloseButtonAction.None;
            OkNavigatorDetail.Button.CloseButtonDisplay = IxvoTia.OfficeKit.Krypton.Navigator.ButtonDisplay.Hide;

            OkNavigatorDetail.Dock = System.Windows.Forms.DockStyle.Fill;

            OkNavigatorDetail.Group.GroupBackStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.PanelClient;
            OkNavigatorDetail.Group.GroupBorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBorderStyle.GroupClient;
            OkNavigatorDetail.Location = new System.Drawing.Point(10, 10);
            OkNavigatorDetail.Name = "OkNavigatorDetail";
            OkNavigatorDetail.PageBackStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.PanelClient;
            OkNavigatorDetail.Pages.AddRange(new IxvoTia.OfficeKit.Krypton.Navigator.KryptonPage[] {PageDetail});
            OkNavigatorDetail.Size = new System.Drawing.Size(873, 359);
            OkNavigatorDetail.TabIndex = 4;
            OkNavigatorDetail.Text = "okNavigator1";

            // 
            // PageDetail
            // 
            PageDetail.Controls.Add(this.DGVDetail);
            PageDetail.MinimumSize = new System.Drawing.Size(50, 50);
            PageDetail.Name = "PageDetail";
            PageDetail.Padding = new System.Windows.Forms.Padding(0, 15, 0, 0);
            PageDetail.Size = new System.Drawing.Size(871, 333);
            PageDetail.Text = "Listeneinträge";
            PageDetail.TextDescription = "";
            PageDetail.TextTitle = "";
            PageDetail.ToolTipTitle = "Page ToolTip";
            PageDetail.UniqueName = "42EEE3C54292461542EEE3C542924615";
            PageDetail.Visible = false;

            // 
            // DGVDetail
            // 
            DGVDetail.AllowUserToAddRows = false;
            DGVDetail.AllowUserToOrderColumns = true;
            DGVDetail.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            DGVDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            DGVDetail.DrawInfoNoData = false;
            DGVDetail.Location = new System.Drawing.Point(0, 15);
            DGVDetail.Name = "DGVDetail";
            DGVDetail.NonSortableMode = false;
            DGVDetail.RowHeadersWidth = 20;
            DGVDetail.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            DGVDetail.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            DGVDetail.Size = new System.Drawing.Size(871, 318);
            DGVDetail.TabIndex = 7;
            DGVDetail.SortRequest += this.DGVDetail_SortRequest;

            // 
            // DGVMain
            // 
            DGVMain.AllowUserToAddRows = false;
            DGVMain.AllowUserToOrderColumns = true;
            DGVMain.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            DGVMain.DrawInfoNoData = false;
            DGVMain.Location = new System.Drawing.Point(23, 30);
            DGVMain.Name = "DGVMain";
            DGVMain.NonSortableMode = false;
            DGVMain.RowHeadersWidth = 20;
            DGVMain.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            DGVMain.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            DGVMain.Size = new System.Drawing.Size(269, 72);

            OKGridBase.SortByColumnInfoProviderSetup test = new OKGridBase.SortByColumnInfoProviderSetup();
            test.Provider = this.OkButtonSortSplit;

            DGVMain.SortInfoProviders.Add(test);
            DGVMain.TabIndex = 7;

            // 
            // FreieBerechnungslisteVerwalten
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(1008, 730);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "FreieBerechnungslisteVerwalten";
            this.ShowOkNavigatorContent = false;
            this.Text = "OfficeFreund  -  Mandant: ";

            ((System.ComponentModel.ISupportInitialize)(this.OkSplitContainerMasterDetail.Panel1)).EndInit();
            this.OkSplitContainerMasterDetail.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OkSplitContainerMasterDetail.Panel2)).EndInit();
            this.OkSplitContainerMasterDetail.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OkSplitContainerMasterDetail)).EndInit();
            this.OkSplitContainerMasterDetail.ResumeLayout(false);

            ((System.ComponentModel.ISupportInitialize)(this.OkNavigatorContent)).EndInit();
            this.OkNavigatorContent.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain.Panel)).EndInit();
            this.OkHeaderGroupMain.Panel.ResumeLayout(false);
            this.OkHeaderGroupMain.Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain)).EndInit();
            this.OkHeaderGroupMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OkPanelButtonBar)).EndInit();
            this.OkPanelButtonBar.ResumeLayout(false);

            ((System.ComponentModel.ISupportInitialize)(this.OkNavigatorDetail)).EndInit();
            OkNavigatorDetail.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.PageDetail)).EndInit();
            PageDetail.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DGVDetail)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DGVMain)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

    }
}
