/*
 * Lays out and feeds the order management form's master grids and detail tabs, and wires up its
 * data sets. When the user switches master pages, the overrides remember which detail tab was
 * open, pause detail selection, and restore it after the new page is shown.
 * InitOnDemandDetailDataHandler maps master pages to grids and detail tabs to the process ID
 * column. RefreshOnDemandDetailData then reloads only the detail tab being shown.
 * GetDataSetLoaderInfos, GetDataSetAccessStrings and DataSet_AttachServices describe each of the
 * three data sets, and bind their tables to grids, search and filter menus.
 */
#region usings
using IxvoTia.OfficeKit.Business;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Data.Conditions.Compare;
using IxvoTia.OfficeKit.Data.Conditions.Logic;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Krypton.Navigator;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.Remoting;
using IxvoTia.OfficeKit.Shared;
using static IxvoTia.OfficeKit.UserAccessRights;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUIBase.Helpers;
using IxvoTia.Wo5.GUITools;
using SimmoTech.Utils.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
#endregion

namespace IxvoTia.Wo5.Vorgang
{
    /// <summary>
    /// <b>Verwaltung der Vorgänge bzw. Aufträge</b>
    /// </summary>
    public sealed partial class VorgangVerwaltung : Wo5MasterDetailFiltered
    {
        #region Protected methods

        /// <summary>
        /// Runs when leaving ActualPage for PageToShow. It saves the leaving page's open detail tab
        /// and suspends detail selection. AdjustPageContents_PostShown resumes that selection in
        /// every branch, so the two overrides must stay paired.
        /// </summary>
        protected override void CleanupPageContents_PostStoreSelections(KryptonPage ActualPage, KryptonPage PageToShow)
        {
            // Reselecting the same page, or the first show with no current page, stores nothing.
            // The remembered tab for that page is therefore kept as it was.
            if (ActualPage != default && ActualPage != PageToShow)
            {
                // Keyed by page name, so each master page remembers its own detail tab; the stored
                // value may be null if no tab was selected.
                PageKeyToActualDetailPage[ActualPage.Name] = OkNavigatorDetail.SelectedPage;
            }

            OkNavigatorDetail.SuspendSelect();
            // Points the on-demand handler at the new master page before the base class cleans up,
            // so detail loads follow the page being shown.
            UpdateOnDemandDetailDataHandler(PageToShow.Name);
            base.CleanupPageContents_PostStoreSelections(ActualPage, PageToShow);
        }

        protected override void AdjustPageContents_PostShown(KryptonPage PageToShow, List<GridSelectionRestoreInfos> GridsToPaint)
        {
            // Restoration happens after the base class has shown the page and repainted its grids.
            base.AdjustPageContents_PostShown(PageToShow, GridsToPaint);

            if (PageKeyToActualDetailPage.TryGetValue(PageToShow.Name, out KryptonPage Page))
            {
                // A stored tab is reselected and refreshed for that tab's name. A stored null
                // means no tab was open, so the refresh is driven by the master page name instead.
                if (Page != default)
                {
                    OkNavigatorDetail.ResumeSelect(Page);
                    UpdateOnDemandDetailDataHandler(TriggerTyp.ActualDetailPage, RefreshData.Always, Page.Name);
                }
                else
                {
                    OkNavigatorDetail.ResumeSelect();
                    UpdateOnDemandDetailDataHandler(TriggerTyp.ActualMasterPage, RefreshData.Always, PageToShow.Name);
                }
            }
            else
            {
                // A page never left before has no entry and gets a plain resume without a forced
                // refresh.
                OkNavigatorDetail.ResumeSelect();
            }
        }

        /// <summary>
        /// With no current page yet, initialisation ignores ConfigId and always opens
        /// StartPageMaster, setting its commands first. Otherwise the current page is returned and
        /// FoundPage is left unchanged.
        /// </summary>
        protected override KryptonPage GetFinishInitPage(string ConfigId, ref bool FoundPage)
        {
            if (ActualPage == default)
            {
                SetCmdsInAddictionToTabPageContext(StartPageMaster);
                return base.GetFinishInitPage(StartPageMaster, ref FoundPage);
            }

            return ActualPage;
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Fills the master panel with the three master grids stacked at the origin, so whichever
        /// one is visible covers the panel. ResumeLayout(false) applies the sizes without forcing
        /// an immediate layout pass.
        /// </summary>
        private void AdjustLayout()
        {
            SuspendLayout();
            try
            {
                DGVMainVorgaenge.Location = new Point(0, 0);
                DGVMainABOVorgaenge.Location = new Point(0, 0);
                DGVMainHistory.Location = new Point(0, 0);

                // Only with full access does the process grid leave room for the footer panel.
                // Example: panel height 500 and footer 40 give a grid height of 460, otherwise
                // 500.
                if (HasUserRight(StandardScopes.Buerosoftware, IxvoTia.OfficeKit.UserAccessRights.Right.FullAccess))
                {
                    DGVMainVorgaenge.Height = OkSplitContainerMasterDetail.Panel1.Height - PanelFuss.Height;
                }
                else
                {
                    DGVMainVorgaenge.Height = OkSplitContainerMasterDetail.Panel1.Height;
                }

                DGVMainABOVorgaenge.Height = OkSplitContainerMasterDetail.Panel1.Height;
                DGVMainHistory.Height = OkSplitContainerMasterDetail.Panel1.Height;

                DGVMainVorgaenge.Width = OkSplitContainerMasterDetail.Panel1.Width;
                // Anchoring on all four sides keeps each grid filling the panel when the splitter
                // or form is resized later.
                DGVMainVorgaenge.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                DGVMainABOVorgaenge.Width = OkSplitContainerMasterDetail.Panel1.Width;
                DGVMainABOVorgaenge.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                DGVMainHistory.Width = OkSplitContainerMasterDetail.Panel1.Width;
                DGVMainHistory.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            }
            finally
            {
                ResumeLayout(false);
            }
        }

        /// <summary>
        /// Places the detail navigator inside Panel2's padding and leaves room at the bottom for
        /// the button bar.
        /// </summary>
        private void AdjustDetailLayout()
        {
            SuspendLayout();
            try
            {
                // Example: Panel2 600 by 300, padding 4 on every side, button bar 40 high. The
                // navigator goes to (4, 4), 592 wide and 300 - 40 - 8 = 252 high.
                int VerticalPadding = OkSplitContainerMasterDetail.Panel2.Padding.Top + OkSplitContainerMasterDetail.Panel2.Padding.Bottom;
                int HorizontalPadding = OkSplitContainerMasterDetail.Panel2.Padding.Left + OkSplitContainerMasterDetail.Panel2.Padding.Right;

                OkNavigatorDetail.Top = OkSplitContainerMasterDetail.Panel2.Padding.Top;
                OkNavigatorDetail.Left = OkSplitContainerMasterDetail.Panel2.Padding.Left;
                OkNavigatorDetail.Width = OkSplitContainerMasterDetail.Panel2.Width - HorizontalPadding;
                OkNavigatorDetail.Height = OkSplitContainerMasterDetail.Panel2.Height - OkDetailButtonBar.Height - VerticalPadding;
                OkNavigatorDetail.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                // Docking the bar at the bottom fills exactly the strip the navigator height left
                // free.
                OkDetailButtonBar.Dock = DockStyle.Bottom;
            }
            finally
            {
                ResumeLayout(false);
            }
        }

        /// <summary>
        /// Shows the dunning history grid to users with read rights, or a notice in its place
        /// otherwise.
        /// </summary>
        private void AdjustLayout_PageDetailMahnungsablauf()
        {
            SuspendLayout();
            try
            {
                if (HasUserRight(StandardScopes.Buerosoftware, IxvoTia.OfficeKit.UserAccessRights.Right.Read))
                {
                    DetailMahnungsVerlaufLbl.Visible = false;

                    // Example: page height 400, top padding 5, footer 30. The grid sits at y = 5
                    // with height 400 - 30 - 5 = 365.
                    DGVDetailMahnungsablauf.Location = new Point(0, PageDetailMahnungsablauf.Padding.Top);
                    DGVDetailMahnungsablauf.Height = PageDetailMahnungsablauf.Height - PanelFuss.Height - PageDetailMahnungsablauf.Padding.Top;

                    DGVDetailMahnungsablauf.Width = PageDetailMahnungsablauf.Width;
                    DGVDetailMahnungsablauf.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                }
                else
                {
                    // Without read rights the label fills the page and the grid collapses to zero
                    // height.
                    DetailMahnungsVerlaufLbl.Visible = true;

                    DetailMahnungsVerlaufLbl.Dock = DockStyle.Fill;
                    DetailMahnungsVerlaufLbl.Text = "Der Mahnungsverlauf kann mit den aktuellen Benutzerrechten nicht eingesehen werden.";

                    DGVDetailMahnungsablauf.Height = 0;
                    // PanelFuss is shared with the other layout methods, and nothing here makes it
                    // visible again once hidden.
                    PanelFuss.Visible = false;
                }
                
            }
            finally
            {
                ResumeLayout(false);
            }
        }

        /// <summary>
        /// Same read-right split as the dunning page, but without a notice label: lacking rights,
        /// the vehicles grid collapses and the footer is hidden.
        /// </summary>
        private void AdjustLayout_PageDetailAutos()
        {
            SuspendLayout();
            try
            {
                if (HasUserRight(StandardScopes.Buerosoftware, IxvoTia.OfficeKit.UserAccessRights.Right.Read))
                {
                    DGVDetailAutos.Location = new Point(0, PageDetailAutos.Padding.Top);
                    DGVDetailAutos.Height = PageDetailAutos.Height - PanelFuss.Height - PageDetailAutos.Padding.Top;

                    DGVDetailAutos.Width = PageDetailAutos.Width;
                    DGVDetailAutos.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                }
                else
                {
                    DGVDetailAutos.Height = 0;
                    PanelFuss.Visible = false;
                }
            }
            finally
            {
                ResumeLayout(false);
            }
        }

        /// <summary>
        /// Registers which grid supplies the current master row for each master page. It also
        /// registers the detail tabs, each linked to its master by the process ID column.
        /// </summary>
        protected override void InitOnDemandDetailDataHandler()
        {
            Dictionary<string, OKGrid> MasterGridMapping = new();
            Dictionary<string, DetailPage> DetailTyps = new();

            // The all-processes page and the eight document type pages share one grid, so they
            // share one master row source. Dictionary.Add throws if two page name constants hold
            // the same string.
            MasterGridMapping.Add(PageName_AlleVorgaenge, DGVMainVorgaenge);
            MasterGridMapping.Add(PageName_Angebot, DGVMainVorgaenge);
            MasterGridMapping.Add(PageName_Kostenschaetzung, DGVMainVorgaenge);
            MasterGridMapping.Add(PageName_Auftragsbestaetigung, DGVMainVorgaenge);
            MasterGridMapping.Add(PageName_Rechnung, DGVMainVorgaenge);
            MasterGridMapping.Add(PageName_Lieferschein, DGVMainVorgaenge);
            MasterGridMapping.Add(PageName_Gutschrift, DGVMainVorgaenge);
            MasterGridMapping.Add(PageName_Bestellung, DGVMainVorgaenge);
            MasterGridMapping.Add(PageName_Rechnung_ABO, DGVMainABOVorgaenge);
            // The history page is keyed by the literal "Historie", which must match the page name
            // checked in GetDataSetLoaderInfos and DataSet_AttachServices.
            MasterGridMapping.Add("Historie", DGVMainHistory);

            DetailTyps.Add(PageName_PageDetailMahnungsablauf, new DetailPage(Col_VorgangID_ColumnName));
            DetailTyps.Add(PageName_PageDetailPositionen, new DetailPage(Col_VorgangID_ColumnName));
            DetailTyps.Add(PageName_PageDetailAbzuegeZuschlaege, new DetailPage(Col_VorgangID_ColumnName));
            DetailTyps.Add(PageName_PageDetailABOEinstellungen, new DetailPage(Col_VorgangID_ColumnName));
            DetailTyps.Add(PageName_PageDetailAutos, new DetailPage(Col_VorgangID_ColumnName));

            // The navigator is passed so the base handler can tell which detail tab is currently
            // selected.
            base.InitOnDemandDetailDataHandler(MasterGridMapping, DetailTyps, OkNavigatorDetail);
        }

        /// <summary>
        /// Reloads data only for the named detail tab with the given master row and ID. Page names
        /// not listed in the switch are silently ignored.
        /// </summary>
        protected override void RefreshOnDemandDetailData(string detailPageName, DataRowView dataRowView, int masterID, RefreshData refreshData)
        {
            switch (detailPageName)
            {
                case PageName_PageDetailMahnungsablauf:
                    RefreshMahnungsverlaufDataAndAttach(dataRowView, masterID);
                    break;

                case PageName_PageDetailPositionen:

                    // Before initialisation has finished, the positions binding source may not yet
                    // be attached to a table, so sort and filter are only set afterwards. Without a
                    // current master row (empty page) the binding source has no table to sort.
                    if (InitFinished && dataRowView != null)
                    {
                        // The positions tab loads no extra data here; it only sorts and filters
                        // the attached table. The type column is looked up by name in that table.
                        DataTable dt = ((BindingSource) DGVDetailPositions.DataSource).GetAttachedDataTable();
                        DataColumn JoinColumTyp = DataColumnParser.FindColumn("Typ", dt);
                        ((BindingSource) DGVDetailPositions.DataSource).Sort = "_PositionIntern";
                        ((BindingSource) DGVDetailPositions.DataSource).Filter = string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0} < 9 Or {0} > 10", JoinColumTyp.ColumnName);
                    }

                    break;

                case PageName_PageDetailABOEinstellungen:

                    // ABO settings are refreshed only after initialisation; before that the call
                    // is skipped, not deferred.
                    if (InitFinished)
                    {
                        RefreshDetailABOEinstellungenAndAttach(dataRowView, masterID);
                    }
                    break;

                case PageName_PageDetailAbzuegeZuschlaege:
                    RefreshAbZuBetragsmaessigVorRBEinerRechnungDataAndAttach(dataRowView, masterID);
                    break;

                case PageName_PageDetailAutos:
                    RefreshAutosDataAndAttach(dataRowView, masterID);
                    break;

            }
        }

        /// <summary>
        /// Builds the loader settings for one of three data set keys. Every key gets
        /// DataSet_AttachServices as its binder and the refresh service mode.
        /// </summary>
        protected override DataSetLoaderInfos GetDataSetLoaderInfos(string DataSetKey)
        {
            DataSetLoaderInfos MainDataSetLoaderInfos = base.GetDataSetLoaderInfos(DataSetKey);

            switch (DataSetKey)
            {
                case DataSetKey_Vorgaenge:
                    MainDataSetLoaderInfos.AttachServices = DataSet_AttachServices;
                    MainDataSetLoaderInfos.Mode = DataSetLoaderMode.RefreshService;

                    // The required filter is named and combines its conditions with ANY. A row
                    // matches when its process number equals the literal "Neu" or its type ID is
                    // one of the listed values.
                    MainDataSetLoaderInfos.RequiredFilters = new KeyValuePair<string, SqlConditionObject>[]
                    {
                        new KeyValuePair<string, SqlConditionObject>("Preset_Nur löschbare Vorgänge", new ANY(new SqlConditionObjectArray<bool>(
                        new EQUAL<string>(new FULLYQUALIFIEDFIELD<string>("TVorgang._ve_fs_Vorgangsnummer"), new LITERAL<string>("Neu")),
                        new EQUAL<int>(new FULLYQUALIFIEDFIELD<int>("TVorgang.VorgangTyp_FixedChoiceID"), new LITERAL<int>(1)),
                        new EQUAL<int>(new FULLYQUALIFIEDFIELD<int>("TVorgang.VorgangTyp_FixedChoiceID"), new LITERAL<int>(3)),
                        new EQUAL<int>(new FULLYQUALIFIEDFIELD<int>("TVorgang.VorgangTyp_FixedChoiceID"), new LITERAL<int>(5)),
                        new EQUAL<int>(new FULLYQUALIFIEDFIELD<int>("TVorgang.VorgangTyp_FixedChoiceID"), new LITERAL<int>(7)),
                        new EQUAL<int>(new FULLYQUALIFIEDFIELD<int>("TVorgang.VorgangTyp_FixedChoiceID"), new LITERAL<int>(9)),
                        new EQUAL<int>(new FULLYQUALIFIEDFIELD<int>("TVorgang.VorgangTyp_FixedChoiceID"), new LITERAL<int>(31)),
                        new EQUAL<int>(new FULLYQUALIFIEDFIELD<int>("TVorgang.VorgangTyp_FixedChoiceID"), new LITERAL<int>(33)),
                        new EQUAL<int>(new FULLYQUALIFIEDFIELD<int>("TVorgang.VorgangTyp_FixedChoiceID"), new LITERAL<int>(19)),
                        new EQUAL<int>(new FULLYQUALIFIEDFIELD<int>("TVorgang.VorgangTyp_FixedChoiceID"), new LITERAL<int>(21)),
                        new EQUAL<int>(new FULLYQUALIFIEDFIELD<int>("TVorgang.VorgangTyp_FixedChoiceID"), new LITERAL<int>(23)),
                        new EQUAL<int>(new FULLYQUALIFIEDFIELD<int>("TVorgang.VorgangTyp_FixedChoiceID"), new LITERAL<int>(25))
                        ))),
                    };

                    // The process data set loads on demand while the history or ABO page is
                    // current, and immediately otherwise. So the set behind the visible page is
                    // loaded first.
                    if (ActualPageName == "Historie" || ActualPageName == PageName_Rechnung_ABO)
                    {
                        MainDataSetLoaderInfos.DataSetOnDemand = true;
                    }

                    break;

                case DataSetKey_AboVorgaenge:
                    MainDataSetLoaderInfos.AttachServices = DataSet_AttachServices;
                    MainDataSetLoaderInfos.Mode = DataSetLoaderMode.RefreshService;

                    // The ABO set loads immediately only when the ABO invoice page is current.
                    if (ActualPageName != PageName_Rechnung_ABO)
                    {
                        MainDataSetLoaderInfos.DataSetOnDemand = true;
                    }

                    break;

                case "Historie":
                    MainDataSetLoaderInfos.AttachServices = DataSet_AttachServices;
                    MainDataSetLoaderInfos.Mode = DataSetLoaderMode.RefreshService;

                    // The history set loads immediately only when the history page is current.
                    if (ActualPageName != "Historie")
                    {
                        MainDataSetLoaderInfos.DataSetOnDemand = true;
                    }

                    break;

                default:
                    // Unknown keys throw; the message shows only DataSetKey.
                    throw new Exception(string.Format(System.Globalization.CultureInfo.CurrentCulture, "Keine Definitionen für DataSetKey: {1}", Environment.NewLine, DataSetKey));
            }

            // Applied after the switch, so every key gets the preselect bar's where condition for
            // that key.
            MainDataSetLoaderInfos.WhereCondition = OkPreselectBarMaster[DataSetKey];

            return MainDataSetLoaderInfos;
        }

        /// <summary>
        /// Derives the filter configuration name from company ID, plugin ID and key. Example:
        /// company 7, plugin 12, key "Historie" give "7.12_Historie". The grid data set URI is then
        /// built from the plugin info, that name and the section "Allgemein".
        /// </summary>
        protected override void GetDataSetAccessStrings(string DataSetKey, out string DataSetURL, out string FilterConfigName)
        {
            FilterConfigName = string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}.{1}_{2}", PluginInit.CompanyId, PluginInit.PluginId, DataSetKey);
            DataSetURL = OfficeKitHelpers.GetDataSetURI(OfficeKitHelpers.DataSetTarget.grid, ((IPluginHelperHandling)this).GetPluginInfo(), FilterConfigName, "Allgemein");
        }

        /// <summary>
        /// Binds each table of a loaded data set to its grid binding source. It returns the tables
        /// to track for changes and at most one filterable object.
        /// </summary>
        private void DataSet_AttachServices(string DataSetKey, FastSerializableDataSet Data, OKBindingSource[] Sources, ISearchFilter[] Searches, out DataTable[] TablesForChangeService, out FilteredDataSetManager.FilterableObjectInfo[] ObjectsWithFilterDropDown)
        {
            List<DataTable> TablesForChangeService_List = new();
            List<FilteredDataSetManager.FilterableObjectInfo> ObjectsWithFilterDropDown_List = new();

            for (int i = 0; i < Data.Tables.Count; i++)
            {
                DataTable dataTable = Data.Tables[i];
                // A mapping is looked up first by table name, then by each parent relation name in
                // order. The loop stops at the first match.
                BindingSourceToDataGridMapping SourceMapping = GetBinding(DataSetKey, dataTable.TableName);

                for (int i2 = 0; i2 < dataTable.ParentRelations.Count && SourceMapping == default; i2++)
                {
                    SourceMapping = GetBinding(DataSetKey, dataTable.ParentRelations[i2].RelationName);
                }

                // Tables without any mapping leave their Sources slot untouched and are not
                // tracked for changes.
                if (SourceMapping != default)
                {
                    Sources[i] = SourceMapping.BindToData(Data);

                    // Only the first table gets a search session and a filter dropdown, and only
                    // if it was mapped. A set whose first table is unmapped therefore gets
                    // neither.
                    if (i == 0)
                    {
                        Searches[i] = OkSearchBarMaster.CreateSession(DataSetKey);

                        // The filter menu is reachable both from the grid's context menu and from
                        // the filter split button, through the first menu access of each.
                        KitContextMenuProviderBase.MenuAccess[] menuAccesses = new KitContextMenuProviderBase.MenuAccess[]
                        {
                            ((OKGrid)SourceMapping.Grid).KitContextMenu.AvailableMenuAccesses[0],
                            OkButtonFilterSplit.KitContextMenu.AvailableMenuAccesses[0]
                        };

                        // The three known keys share the same title pattern, with the placeholder
                        // filled by the base class. Any other key yields null.
                        string filterMenuTitleSkeleton = DataSetKey switch
                        {
                            DataSetKey_Vorgaenge => "{0} filtern",
                            DataSetKey_AboVorgaenge => "{0} filtern",
                            "Historie" => "{0} filtern",
                            _ => null,
                        };

                        ObjectsWithFilterDropDown_List.Add(new FilteredDataSetManager.FilterableObjectInfo(DataSetKey, filterMenuTitleSkeleton, menuAccesses, dataTable));
                    }

                    TablesForChangeService_List.Add(dataTable);
                }
            }

            TablesForChangeService = TablesForChangeService_List.ToArray();
            ObjectsWithFilterDropDown = ObjectsWithFilterDropDown_List.ToArray();
        }


        /// <summary>
        /// Uses the form width, not the navigator's, to spread surplus space evenly across the
        /// outer columns of the ABO settings layout.
        /// </summary>
        private void OkNavigatorDetail_SizeChanged(object sender, EventArgs e)
        {
            OkNavigatorDetail.SuspendLayout();
            try
            {
                if (Width >= OptimizedResolution.Width)
                {
                    // Example: form width 1401 and optimized width 1200 give 201 spare pixels.
                    // Integer division makes each outer column 100 wide, so one pixel is dropped.
                    int PaintWidth = Width - OptimizedResolution.Width;

                    // The layout panel may not exist yet when the event fires, in which case
                    // nothing is resized; a form narrower than the optimized width also changes
                    // nothing.
                    if (LPDetailABOEinstellungen != default)
                    {
                        LPDetailABOEinstellungen.ColumnStyles[0].Width = PaintWidth / 2;
                        LPDetailABOEinstellungen.ColumnStyles[4].Width = PaintWidth / 2;
                    }
                }
            }
            finally
            {
                OkNavigatorDetail.ResumeLayout(false);
            }
        }
        #endregion
    }
}
