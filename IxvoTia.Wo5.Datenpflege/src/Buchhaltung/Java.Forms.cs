/*
 * A menu plugin form lists shop cash books in a master grid and the entries of the selected book
 * in a detail grid, and exports those entries to DATEV. Initialize registers preselections on the
 * book's start date, binds the book table and the detail relation, and defines the Normal (type 1)
 * and Zusatz (type 3) pages. When data is loaded, DataSet_AttachServices binds each table and
 * gives the detail table history columns plus a filter built from IsCurrent and Geloescht. Sorting
 * by running number or date goes through a lazily created KassenbuchDetailSorting, which is
 * dropped on rebinding. The Export command passes the chosen rows, sorted by _Sorting, to the
 * nested DatevExport_Kassenbuchvorgaenge together with the selected cash account.
 */
namespace IxvoTia.Wo5.Buchhaltung {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Windows.Forms;
    using IxvoTia.OfficeKit.Data;
    using IxvoTia.OfficeKit.Data.Conditions;
    using IxvoTia.OfficeKit.Data.Conditions.Compare;
    using IxvoTia.OfficeKit.Data.Conditions.Logic;
    using IxvoTia.OfficeKit.Data.Conditions.Objects;
    using IxvoTia.OfficeKit.DataBase.DataTableTyping;
    using IxvoTia.OfficeKit.GUIBase;
    using IxvoTia.OfficeKit.GUIBase.BaseForms;
    using IxvoTia.OfficeKit.Helpers;
    using IxvoTia.OfficeKit.Krypton.Navigator;
    using IxvoTia.OfficeKit.Krypton.Toolkit;
    using IxvoTia.OfficeKit.Plugin;
    using IxvoTia.OfficeKit.Plugin.Communication;
    using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
    using IxvoTia.OfficeKit.Shared;
    using static IxvoTia.OfficeKit.UserAccessRights;
    using IxvoTia.Wo5.Buchhaltung.AttachedFile;
    using IxvoTia.Wo5.Constants;
    using IxvoTia.Wo5.Datenpflege;
    using IxvoTia.Wo5.Buchhaltung.Properties;
    using IxvoTia.Wo5.GUIBase.Helpers;
    using IxvoTia.Wo5.GUITools;
    using SimmoTech.Utils.Data;

    ////--------------------------------------------------------------------------- //
    /// <summary>
    ///    Zweck: DatevExportKassenbuecher
    /// Klasse: DatevExportKassenbuecher
    /// </summary>
    ////--------------------------------------------------------------------------- //
    [MenuListedPluginExt(
        CompanyId: "KIT",
        PluginId: "DatevExportKassenbuecher",
        ConfigurationId: "Allgemein",
        PluginTitle: "offene Laden-Kassenbücher nach DATEV exportieren",
        PluginSubtitle: "",
        Description: "Exportieren Sie Ihre offene Laden-Kassenbücher nach DATEV.",
        HtmlColor: "#0E67E2",
        CategoryEnum: MenuCategorys.Buchhaltung,
        DisplayText: "offene Laden-Kassenbücher nach DATEV exportieren",
        SortCode: "KIT2.0002",
        Scope: OfficeKit.UserAccessRights.StandardScopes.Allgemein,
        MinimalRight: OfficeKit.UserAccessRights.Right.Edit,
        RequiredLicense: "OF.PL.DATEV",
        DoesNotAffectReadOnly: false)]
    public sealed partial class DatevExportKassenbuecher : Wo5MasterDetailFiltered {
        private const string CreationIdFormat = "{0}.{1}{2}{3}";
        /// <summary>
        /// Colour style created in CustomSettings from the plugin colour and disposed in Dispose.
        /// </summary>
        private PluginColorStyle PCS;
        /// <summary>
        /// The constant's value is its own name and serves as the column name of the book key in
        /// both tables and in the exporter.
        /// </summary>
        private const string KassenBuchID = nameof(KassenBuchID);
        private const string CompanyID_PluginID_Kassenbuch = "KIT.KassenbuchDiskret";
        private const string DataSetKey_Kassenbuch = "Kassenbuch";
        private const string DataSet_KassenbuchMain = nameof(TKassenBuch);
        private const string DataSetKey_KassenbuchDATEV = "Kassenbuch_DATEV";
        private const string DataSet_KassenbuchDetails = "TKassenBuch_TKassenBuchDetail";
        private const string PageName_KassenbuchNormal = "Normal";
        private const string PageName_KassenbuchZusatz = "Zusatz";
        /// <summary>
        /// Both values are taken from a fresh TKassenBuch instance when the class is first used,
        /// and are shared by all forms.
        /// </summary>
        private static string TableKassenbuch = new TKassenBuch().Name;
        private static string Col_ColumnName_KassenbuchID = new TKassenBuch().PrimaryKey;
        /// <summary>
        /// Filled with 1 for the Normal page and 3 for the Zusatz page in Initialize.
        /// </summary>
        private const string PageConditionFormat = "[_KassenbuchTyp_FixedChoiceID] = {0}";
        /// <summary>
        /// The preselection conditions below compare the book's DatumStart with the DTI period
        /// bounds. LastYear needs both bounds, at or after the start of last year and before the
        /// start of this year, so it does not overlap ThisYear.
        /// </summary>
        private static FULLYQUALIFIEDFIELD<DateTime> StartDateKassenbuch = new FULLYQUALIFIEDFIELD<DateTime>(TableKassenbuch, "[DatumStart]");
        private static SqlConditionObject<bool> ThisQuarterYearKassenbuch = new MOREOREQUAL<DateTime>(StartDateKassenbuch, DTI.ThisQuarterYear);
        private static SqlConditionObject<bool> ThisHalfYearKassenbuch = new MOREOREQUAL<DateTime>(StartDateKassenbuch, DTI.ThisHalfYear);
        private static SqlConditionObject<bool> ThisYearKassenbuch = new MOREOREQUAL<DateTime>(StartDateKassenbuch, DTI.ThisYear);
        private static SqlConditionObject<bool> LastYearKassenbuch = new ALL(new SqlConditionObjectArray<bool>(new SqlConditionObject<bool>[] { new MOREOREQUAL<DateTime>(StartDateKassenbuch, DTI.LastYear), new LESS<DateTime>(StartDateKassenbuch, DTI.ThisYear) }));
        private static SqlConditionObject<bool> BeforeLastYearKassenbuch = new LESS<DateTime>(StartDateKassenbuch, DTI.LastYear);
        private static FULLYQUALIFIEDFIELD<int> ZaehlerKassenbuch = new FULLYQUALIFIEDFIELD<int>(TableKassenbuch, "KassenBuchID");
        /// <summary>
        /// Compares the book key with the literal -1; used by the "Keine offene Laden-Kassenbücher"
        /// preselection.
        /// </summary>
        private static SqlConditionObject<bool> NoKassenbuch = new EQUAL<int>(ZaehlerKassenbuch, new LITERAL<int>(-1));
        /// <summary>
        /// Set in Initialize from ConfigIdF; GetFinishInitPage uses it only while no page is active
        /// yet.
        /// </summary>
        private string StartPageMaster = string.Empty;
        /// <summary>
        /// Built in GetDataSet from the master table on every load; Col_Sperrdatum is read from it.
        /// </summary>
        private OfficeKit.Shared.DataColumnParser.ColumnMappingDictionary Mapping;

        private DataColumn Col_Sperrdatum;
        private ContextMenuCreationHelper CMCHelper = new ContextMenuCreationHelper();
        /// <summary>
        /// Created on the first sort request by EnsureSortingHelper and discarded in
        /// UnbindForReninitialization, because it is tied to one binding source.
        /// </summary>
        private KassenbuchDetailSorting SortingHelper;

        private const string FieldName_LaufendeNummer = "lfd Nummer";
        private const string FieldName_Datum = "Datum";
        private const string FieldName_LaufendeNummerInt = "LNrInt";

        /// <summary>
        /// Layout is built and DPI scaling set before the grids are styled. SelectedIndex 0 selects
        /// the first account in the designer list ("1000"), so an export always has a numeric
        /// account to pass to the exporter.
        /// </summary>
        public DatevExportKassenbuecher() {
            this.SuspendLayout();
            this.InitializeComponent();
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ResumeLayout(false);
            TabPagesMainMenuText = "&Kassenbuchtypen";

            this.AttachContextInfos();

            this.SetGridLayout(this.DGVMainKassenbuch, Wo5MainWindow.GridAppearance.MasterReadOnly);

            // Only one book can be selected, so the detail grid and the export always refer to a
            // single book.
            this.DGVMainKassenbuch.MultiSelect = false;
            this.SetGridLayout(this.DGVDetailKassenbucheintraege, Wo5MainWindow.GridAppearance.DetailReadOnly);

            // The lock column has no bound data; its images come from
            // DGVMainKassenbuch_CellValueNeeded, so sorting by it is turned off.
            this.SperrungPic.SortMode = DataGridViewColumnSortMode.NotSortable;

            this.OkNavigatorContent.Selecting += this.OkNavigatorContent_Selecting;

            this.Kassenkonto.SelectedIndex = 0;
        }

        protected override void OnContextInformation(object sender, OKInfoEventArgs e) {
            base.OnContextInformation(sender, e);
            return;

        }

        /// <summary>
        /// Wired to both PreselectChanged and ApplyPreselect. Reinitialising the manager reloads
        /// the data with the where condition that GetDataSetLoaderInfos takes from the preselect
        /// bar.
        /// </summary>
        private void OkPreselectBarMaster_ApplyPreselect(object sender, EventArgs e) {
            this.InitFilteredDataSetManager();
        }

        /// <summary>
        /// Shows the name of the page being selected as the header text of the master grid's first
        /// sort info provider.
        /// </summary>
        private void OkNavigatorContent_Selecting(object sender, KryptonPageCancelEventArgs e) {
            ((KitContextMenuProviderBase.ContextMenuProviderSetup)this.DGVMainKassenbuch.SortInfoProviders[0]).HeaderText = e.Item.Name;
        }

        protected override void InitializeNavigation() {
            this.InitializeNavigation(this.OkPanelButtonBar, new Control[] {
                this.OkButtonClose, null, this.OkButtonSortSplit, this.OkButtonFilterSplit, null, null, this.OkButtonExport
            });

            // Tab order follows the visible buttons: close, sort, filter, export.
            this.OkButtonClose.TabIndex = 0;
            this.OkButtonSortSplit.TabIndex = 1;
            this.OkButtonFilterSplit.TabIndex = 2;
            this.OkButtonExport.TabIndex = 3;
        }

        protected override void CustomSettings() {
            base.CustomSettings();
            this.PCS = new PluginColorStyle(this.PluginColor);
            this.OkNavigatorDetail.ActiveStyle(this.PCS);
            this.OkSplitContainerMasterDetail.ActiveStyle(this.PCS);
            this.DGVMainKassenbuch.ActiveStyle(this.PCS);
            this.DGVDetailKassenbucheintraege.ActiveStyle(this.PCS);
            this.Kassenkonto.ActiveStyle(this.PCS);
            this.OkNavigatorContent.ActiveStyleContent(this.PCS);
        }

        /// <summary>
        /// Registers preselections, bindings and pages, and only then calls base.Initialize, which
        /// needs these registrations in place.
        /// </summary>
        protected override void Initialize() {
            this.OkPreselectBarMaster.OkComboBoxPreselect.ButtonSpecs[0].Visible = false;

            // Configuration "Zusatz" opens the Zusatz page; any other value falls back to Normal.
            if (ConfigIdF == PageName_KassenbuchZusatz) {
                this.StartPageMaster = PageName_KassenbuchZusatz;
            } else {
                this.StartPageMaster = PageName_KassenbuchNormal;
            }

            var temp_Preselect_LetztesQuartalKassenbuch = new OKPreselectBar.Preselection("offene Laden-Kassenbücher aus diesem Quartal");
            temp_Preselect_LetztesQuartalKassenbuch.WhereConditions.Add(DataSetKey_Kassenbuch, DatevExportKassenbuecher.ThisQuarterYearKassenbuch);

            var temp_Preselect_LetztesHalbjahrKassenbuch = new OKPreselectBar.Preselection("offene Laden-Kassenbücher aus diesem Halbjahr");
            temp_Preselect_LetztesHalbjahrKassenbuch.WhereConditions.Add(DataSetKey_Kassenbuch, DatevExportKassenbuecher.ThisHalfYearKassenbuch);

            var temp_Preselect_LetztesJahrKassenbuch = new OKPreselectBar.Preselection("offene Laden-Kassenbücher aus diesem Jahr");
            temp_Preselect_LetztesJahrKassenbuch.WhereConditions.Add(DataSetKey_Kassenbuch, DatevExportKassenbuecher.ThisYearKassenbuch);

            var temp_Preselect_Letztes_lJahrKassenbuch = new OKPreselectBar.Preselection("offene Laden-Kassenbücher aus dem letzten Jahr");
            temp_Preselect_Letztes_lJahrKassenbuch.WhereConditions.Add(DataSetKey_Kassenbuch, DatevExportKassenbuecher.LastYearKassenbuch);

            var temp_Preselect_VorLetztes_lJahrKassenbuch = new OKPreselectBar.Preselection("offene Laden-Kassenbücher vor dem letzten Jahr");
            temp_Preselect_VorLetztes_lJahrKassenbuch.WhereConditions.Add(DataSetKey_Kassenbuch, DatevExportKassenbuecher.BeforeLastYearKassenbuch);

            var temp_Preselect_KeineoffeneLadenKassenbücher = new OKPreselectBar.Preselection("Keine offene Laden-Kassenbücher");
            temp_Preselect_KeineoffeneLadenKassenbücher.WhereConditions.Add(DataSetKey_Kassenbuch, DatevExportKassenbuecher.NoKassenbuch);

            // Index 0 makes "Alle" the initial selection; it carries no condition, so all books
            // are loaded.
            var session = new OKPreselectBar.SessionInfo(0, new OKPreselectBar.Preselection("Alle offene Laden-Kassenbücher"), temp_Preselect_KeineoffeneLadenKassenbücher, temp_Preselect_LetztesQuartalKassenbuch, temp_Preselect_LetztesHalbjahrKassenbuch, temp_Preselect_LetztesJahrKassenbuch, temp_Preselect_Letztes_lJahrKassenbuch, temp_Preselect_VorLetztes_lJahrKassenbuch);

            this.OkPreselectBarMaster.SessionState = session;

            var binding1_3 = this.Add_DataSetBinding(DataSetKey_Kassenbuch, DataSet_KassenbuchMain, this.DGVMainKassenbuch);
            // The detail binding uses the relation name "TKassenBuch_TKassenBuchDetail".
            // DataSet_AttachServices finds it through the detail table's parent relations, not
            // through a table name.
            var binding1_4 = this.Add_DataSetBinding(DataSetKey_Kassenbuch, DataSet_KassenbuchDetails, binding1_3, this.DGVDetailKassenbucheintraege);

            var componentList = new IComponent[] { this.DGVMainKassenbuch, this.DGVDetailKassenbucheintraege, this.PageDetailKassenbucheintraege };

            // Both pages share the same grids and detail page; only the filter on
            // _KassenbuchTyp_FixedChoiceID differs.
            this.Add_PageDefinition(PageName_KassenbuchNormal, new[] {
                new PageSource(DataSetKey_Kassenbuch, String.Format(PageConditionFormat, 1))//normal
            }, componentList);

            this.Add_PageDefinition(PageName_KassenbuchZusatz, new[] {
                new PageSource(DataSetKey_Kassenbuch, String.Format(PageConditionFormat, 3))//zusatz
            }, componentList);

            base.Initialize();
        }

        /// <summary>
        /// After binding, focus goes to the master grid if it has rows, otherwise to the New button
        /// if it can take focus.
        /// </summary>
        protected override void FinishInitDefault_PostBinding(string DataSetKey, Dictionary<string, BindingSourceToDataGridMapping> Mappings) {
            base.FinishInitDefault_PostBinding(DataSetKey, Mappings);
            if (DataTableInBindingSourceTools.DataAvailable(this.DGVMainKassenbuch.DataSource)) {
                if (this.DGVMainKassenbuch.CanFocus) {
                    this.DGVMainKassenbuch.Focus();
                }
            } else {
                if (this.OkButtonNew.CanFocus) {
                    this.OkButtonNew.Focus();
                }
            }
        }

        protected override void SplitContainerMasterDetail_SplitterMoved(object sender, SplitterEventArgs e) {
            base.SplitContainerMasterDetail_SplitterMoved(sender, e);
        }

        /// <summary>
        /// The handler is removed before it is added, so repeated initialisation never attaches it
        /// twice to the same binding source.
        /// </summary>
        protected override bool FinishInitDefault(string DataSetKey, bool IsDataSetOnDemand) {
            var b = base.FinishInitDefault(DataSetKey, IsDataSetOnDemand);

            if (DataSetKey == DataSetKey_Kassenbuch) {
                if (this.DGVMainKassenbuch.DataSource != null) {
                    var x = this.DGVMainKassenbuch.DataSource;
                    x.CurrentItemChanged -= this.DataSource_CurrentItemChanged;
                    x.CurrentItemChanged += this.DataSource_CurrentItemChanged;
                }
            }

            return b;
        }

        /// <summary>
        /// Detaches from the old binding source before rebinding. The sorting helper is removed
        /// there too, so the next sort request builds a new one for the new detail source.
        /// </summary>
        protected override bool UnbindForReninitialization(string DataSetKey) {
            if (DataSetKey == DataSetKey_Kassenbuch) {
                if (this.DGVMainKassenbuch.DataSource != null) {
                    var x = this.DGVMainKassenbuch.DataSource;
                    x.CurrentItemChanged -= this.DataSource_CurrentItemChanged;
                    if(this.SortingHelper != null) {
                        this.SortingHelper.RemoveSortInfrastructure();
                        this.SortingHelper = null;
                    }
                }
            }
            return base.UnbindForReninitialization(DataSetKey);
        }

        /// <summary>
        /// On the first initialisation the start page from Initialize is used; afterwards the page
        /// the user is on is kept.
        /// </summary>
        protected override KryptonPage GetFinishInitPage(string ConfigId, ref bool FoundPage) {
            if (this.ActualPage == null) {
                return base.GetFinishInitPage(this.StartPageMaster, ref FoundPage);
            } else {
                return this.ActualPage;
            }
        }

        protected override FastSerializableDataSet GetDataSet(string DataSetKey) {
            FastSerializableDataSet returnVal = base.GetDataSet(DataSetKey);

            if (returnVal != null) {
                DataTable masterTable = returnVal.Tables[new TKassenBuch().Name];
                this.Mapping = OfficeKit.Shared.DataColumnParser.GetMappingDictionary(masterTable);
                // Throws if the master table has no column that maps to "Sperrdatum"; the lock
                // icon depends on this column.
                this.Col_Sperrdatum = this.Mapping["Sperrdatum"];
                // Die Schlüssel der Bücher und Einträge und die inneren Spalten der Einträge (Buch, Historie, Löschvermerk) liest der
                // Code mit ihrem Namen (Auswahl nach Refresh, Beziehung, Historienfilter wie im Kassenbuch); das Raster zeigt sie nicht.
                masterTable.Columns[KassenBuchID].ColumnMapping = MappingType.Hidden;
                foreach (string Innen in new[] { "KassenBuchDetailID", KassenBuchID, "KassenBuchDetailID_Initial", "ZeitStempel", "Geloescht", "BenutzerID" })
                    returnVal.Tables["TKassenBuchDetail"].Columns[Innen].ColumnMapping = MappingType.Hidden;
            }

            return returnVal;
        }

        /// <summary>
        /// Only the cash book key is supported; any other key throws. The where condition is the
        /// active preselection for that key.
        /// </summary>
        protected override DataSetLoaderInfos GetDataSetLoaderInfos(string DataSetKey) {
            DataSetLoaderInfos returnVal = base.GetDataSetLoaderInfos(DataSetKey);

            if (DataSetKey == DataSetKey_Kassenbuch) {
                returnVal.AttachServices = this.DataSet_AttachServices;
                returnVal.Mode = DataSetLoaderMode.Standard;
            } else {
                throw new Exception(String.Format("Keine Definitionen für DataSetKey: {1}", Environment.NewLine, DataSetKey));
            }

            returnVal.WhereCondition = this.OkPreselectBarMaster[DataSetKey];
            return returnVal;
        }

        /// <summary>
        /// FilterConfigName becomes "&lt;CompanyId&gt;.&lt;PluginId&gt;". The object name is
        /// "Export" for the cash book key and "DATEV" for any other key.
        /// </summary>
        protected override void GetDataSetAccessStrings(string DataSetKey, out string DataSetURL, out string FilterConfigName) {
            var nameformatCFN = "{0}.{1}";
            var objectName = default(string);
            if (DataSetKey == DataSetKey_Kassenbuch) {
                objectName = "Export";
            } else {
                objectName = "DATEV";
            }
            FilterConfigName = String.Format(nameformatCFN, this.PluginInit.CompanyId, this.PluginInit.PluginId, DataSetKey);
            DataSetURL = OfficeKitHelpers.GetDataSetURI(OfficeKitHelpers.DataSetTarget.grid, ((IPluginHelperHandling)this).GetPluginInfo(), FilterConfigName, objectName);
        }

        /// <summary>
        /// Called while loading data. Sources and Searches are indexed by table position in the
        /// data set, so each binding source goes into the slot of its table.
        /// </summary>
        private void DataSet_AttachServices(string DataSetKey, FastSerializableDataSet Data, OKBindingSource[] Sources, ISearchFilter[] Searches, out DataTable[] TablesForChangeService, out FilteredDataSetManager.FilterableObjectInfo[] ObjectsWithFilterDropDown) {
            var l_TablesForChangeService = new List<DataTable>();
            var l_ObjectsWithFilterDropDown = new List<FilteredDataSetManager.FilterableObjectInfo>();

            for (var i = 0; i < Data.Tables.Count; i++) {
                var table = Data.Tables[i];
                var binding = this.GetBinding(DataSetKey, table.TableName);
                // Tables without their own binding are matched through a parent relation; the loop
                // stops at the first match.
                for (int j = 0; j < table.ParentRelations.Count && binding == null; j++) {
                    binding = this.GetBinding(DataSetKey, table.ParentRelations[j].RelationName);
                }

                // Tables with neither a table nor a relation binding are neither bound nor
                // registered for the change service.
                if (binding == null) {
                    continue;
                }

                if (i > 0) {
                    // The detail table gets computed history columns before it is bound, because
                    // the extra filter set below refers to IsCurrent and Geloescht.
                    if (table.TableName == "TKassenBuchDetail") {
                        DataRelation relation;
                        DataColumn col1;
                        DataColumn col2;

                        KassenbuchDetailHelper.CreateHistoryFilterFramework(table, out relation, out col1, out col2);

                        KassenbuchDetailHelper.CalculateHistoryColumns(table, col1, col2, null);
                        // Ihre errechneten Spalten (Anfang der Historie, aktuell) liest der Filter mit ihrem Namen; das Raster zeigt sie nicht.
                        col1.ColumnMapping = col2.ColumnMapping = MappingType.Hidden;

                        var col_IsCurrent = OfficeKit.Shared.DataColumnParser.FindColumn("IsCurrent", table);
                        var col_IsDelete = OfficeKit.Shared.DataColumnParser.FindColumn("Geloescht", table);

                        // Rows are filtered through the binding's ExtraFilter, built from the
                        // IsCurrent and Geloescht columns, rather than removed from the table.
                        binding.ExtraFilter = KassenbuchDetailHelper.GetHistoryRowFilter(false, col_IsCurrent.ColumnName, col_IsDelete.ColumnName);
                    }
                }

                Sources[i] = binding.BindToData(Data);

                // Only the first table, the book table, gets a search session and a filter
                // drop-down, shared by its grid menu and the filter button.
                if (i == 0) {
                    Searches[i] = this.OkSearchBarMaster.CreateSession((string)null);
                    var accesses = new[] {
                            ((IKitContextMenuProvider)binding.Grid).KitContextMenu.AvailableMenuAccesses[0],
                            ((IKitContextMenuProvider)this.OkButtonFilterSplit).KitContextMenu.AvailableMenuAccesses[0]
                        };
                    var text = default(string);
                    if (DataSetKey == DataSetKey_Kassenbuch) {
                        text = "{0} filtern";
                    }

                    l_ObjectsWithFilterDropDown.Add(new FilteredDataSetManager.FilterableObjectInfo(DataSetKey, text, accesses, table));
                }
                l_TablesForChangeService.Add(table);
            }

            TablesForChangeService = l_TablesForChangeService.ToArray();
            ObjectsWithFilterDropDown = l_ObjectsWithFilterDropDown.ToArray();
        }

        /// <summary>
        /// Exports the selected book's detail entries; nothing happens while a modal plugin is open
        /// or the detail grid has no data.
        /// </summary>
        protected override void CmdExport_Execute(object sender, EventArgs e) {
            // Hier wird unterschieden ob ein oder mehrere Einträge exportiert werden sollen
            if (this.ModalPluginOpened || !DataTableInBindingSourceTools.DataAvailable(this.DGVDetailKassenbucheintraege.DataSource)) {
                return;
            }

            var returnValue = DatevExport.ChooseDataResult.Abbort_ChooseDataResult;
            var exportAll = false;

            // The combo text is the account number; the exporter converts it with Convert.ToInt32
            // in its constructor.
            var temp_exp = new DatevExport_Kassenbuchvorgaenge(this.Kassenkonto.Text);
            returnValue = temp_exp.ChooseData(this.DGVDetailKassenbucheintraege, "Sollen alle offene Laden-Kassenbücher-Einträge des ausgewählten offene Laden-Kassenbuches exportiert werden?", "Sollen nur die ausgewählten offene Laden-Kassenbücher-Einträge des ausgewählten offene Laden-Kassenbuches exportiert werden?");

            // Cancelling ends the command; any answer other than All exports only the selected
            // rows.
            if (returnValue == DatevExport.ChooseDataResult.Abbort_ChooseDataResult)
                return;
            else if (returnValue == DatevExport.ChooseDataResult.All)
                exportAll = true;

            var d = (DataSet)this.Get_SpecialDS(DataSetKey_KassenbuchDATEV, this.GetDataRowsToProceed(this.DGVDetailKassenbucheintraege, exportAll), true);

            // es kommt die Spalte _Sorting zur Sortierung zur Hilfe die durch den vorangehenden InMemory SP im DS vorhanden ist.
            d.Tables[0].DefaultView.Sort = "_Sorting";
            // DefaultView.Sort does not reorder Table.Rows, so ToTable creates a new table in
            // _Sorting order for RunExport.
            var sortedTable = d.Tables[0].DefaultView.ToTable();
            temp_exp.RunExport(sortedTable);
        }

        /// <summary>
        /// Only a key equal to the literal "DataSet braucht Db-Update" reaches the base update.
        /// Every other key returns true without writing anything.
        /// </summary>
        protected override bool UpdateDataSet(string DataSetKey, RefreshType RefreshType) {
            if (DataSetKey == "DataSet braucht Db-Update") {
                return base.UpdateDataSet(DataSetKey, RefreshType);
            }
            return true;
        }

        /// <summary>
        /// The master grid runs in virtual mode, so the lock icon is supplied here per cell. Header
        /// cells (index -1) are skipped.
        /// </summary>
        private void DGVMainKassenbuch_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e) {
            if (e.ColumnIndex == -1 || e.RowIndex == -1) {
                return;
            }
            if (this.DGVMainKassenbuch.Columns[e.ColumnIndex] == this.SperrungPic) {
                var row = DataTableInBindingSourceTools.GetDataRow(this.DGVMainKassenbuch.DataSource, e.RowIndex);
                var table = row.Table;

                try {
                    // A DateTime in Sperrdatum shows the lock; DBNull or any other value shows the
                    // unlock icon. An exception while reading leaves the cell value unset.
                    if (row[this.Col_Sperrdatum] is DateTime) {
                        e.Value = Resources.Lock_16;
                    } else {
                        e.Value = Resources.Unlock_16;
                    }
                } catch {

                }
            }
        }

        /// <summary>
        /// Called with a sender, it reposts itself through BeginInvoke with a null sender. The
        /// detail grid is then sorted by Datum ascending after the current change has been handled,
        /// and only if that column exists.
        /// </summary>
        private void DataSource_CurrentItemChanged(object sender, EventArgs e) {
            if (sender != null) {
                BeginInvoke(new EventHandler(this.DataSource_CurrentItemChanged), null, null);
            } else {
                var x = this.DGVDetailKassenbucheintraege.DataSource;

                var dt = DataTableInBindingSourceTools.GetAttachedDataTable(x);

                var dc = OfficeKit.Shared.DataColumnParser.FindColumn(FieldName_Datum, dt);
                if (dc != null) {
                    var col = this.DGVDetailKassenbucheintraege.Columns[dc.ColumnName];
                    if (col != null) {
                        this.DGVDetailKassenbucheintraege.Sort(col, ListSortDirection.Ascending);
                    }
                }
            }
        }

        /// <summary>
        /// Sorting by running number or by date goes through the sorting helper, with the other
        /// column as the secondary key. e.Cancel stops the grid's own sort, and the glyph is set by
        /// hand. Any other column sorts the default way.
        /// </summary>
        private void DGVDetailKassenbucheintraege_SortRequest(object sender, OKGrid.SortRequestEventArgs e) {
            var mappingexColumn = new DataColumnParser.DataColumnParseResult(e.ColumnToSort.DataPropertyName);

            var attachedDT = DataTableInBindingSourceTools.GetAttachedDataTable(this.DGVDetailKassenbucheintraege.DataSource);
            switch (mappingexColumn.ExtDataColumnName) {
                case FieldName_LaufendeNummer:
                    if (this.EnsureSortingHelper()) {
                        this.SortingHelper.SortColumns = new[] { OfficeKit.Shared.DataColumnParser.FindColumn(FieldName_LaufendeNummer, attachedDT), OfficeKit.Shared.DataColumnParser.FindColumn(FieldName_Datum, attachedDT) };
                        this.SortingHelper.CalculateSorting(e.SortDirection == ListSortDirection.Ascending ? "ASC" : "DESC");
                        e.ColumnToSort.HeaderCell.SortGlyphDirection = (e.SortDirection == ListSortDirection.Ascending) ? SortOrder.Ascending : SortOrder.Descending;
                    }
                    e.Cancel = true;
                    break;
                case FieldName_Datum:
                    if (this.EnsureSortingHelper()) {
                        this.SortingHelper.SortColumns = new[] { OfficeKit.Shared.DataColumnParser.FindColumn(FieldName_Datum, attachedDT), OfficeKit.Shared.DataColumnParser.FindColumn(FieldName_LaufendeNummer, attachedDT) };
                        this.SortingHelper.CalculateSorting(e.SortDirection == ListSortDirection.Ascending ? "ASC" : "DESC");
                        e.ColumnToSort.HeaderCell.SortGlyphDirection = (e.SortDirection == ListSortDirection.Ascending) ? SortOrder.Ascending : SortOrder.Descending;
                    }
                    e.Cancel = true;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Creates the helper on first use and binds it to the current detail source; the return
        /// value is always true.
        /// </summary>
        private Boolean EnsureSortingHelper() {
            if (this.SortingHelper == null) {
                this.SortingHelper = new KassenbuchDetailSorting();
                this.SortingHelper.BindingSourceToSort = this.DGVDetailKassenbucheintraege.DataSource;
            }
            return this.SortingHelper != null;
        }

        /// <summary>
        /// A refresh brings in new detail rows, so the history columns KassenBuchDetailID_calcInit
        /// and IsCurrent are computed again. The history filter relies on them.
        /// </summary>
        protected override void RefreshDataSetImp(CallbackMessages<FastSerializableDataSet> sender, FastSerializableDataSet RefreshSet, string DataSetKey, bool CleanDS = true) {
            base.RefreshDataSetImp(sender, RefreshSet, DataSetKey, CleanDS);
            if (DataSetKey == DataSetKey_Kassenbuch) {
                var dtDetail = DataTableInBindingSourceTools.GetAttachedDataTable(this.DGVDetailKassenbucheintraege.DataSource);
                var colIDC = dtDetail.Columns["KassenBuchDetailID_calcInit"];
                var colIsCurrent = dtDetail.Columns["IsCurrent"];
                KassenbuchDetailHelper.CalculateHistoryColumns(dtDetail, colIDC, colIsCurrent, null);
            }
        }
    }
}
