/*
 * Configures the VorgangVerwaltung master-detail form through overrides of its base form.
 * Initialize chooses the start page and builds the detail menu items, the date-range
 * preselections, the grid-to-data-set bindings and one page definition per main page, and only
 * then calls the base Initialize. AfterLastMainTabPagesItem and AfterAktionenItem place those menu
 * items and the copy command into the base menus. CustomSettings styles the grids and panels with
 * one PluginColorStyle, and CustomLayout adds page-specific layout on top of the base layout.
 * SetCmdsInAddictionToTabPageContext shows and enables the command buttons for the selected main
 * page, based on the user's rights.
 */
using System;
using static IxvoTia.Wo5.Constants.Wo5Colors;
using System.Collections.Generic;
using System.Windows.Forms;
using IxvoTia.OfficeKit;
using IxvoTia.Wo5.GUITools;
using IxvoTia.Wo5.Constants;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Krypton.Navigator;
using IxvoTia.OfficeKit.GUIBase.BaseForms;

using wo5 = IxvoTia.Wo5;

namespace IxvoTia.Wo5.Vorgang
{
    public sealed partial class VorgangVerwaltung : Wo5MasterDetailFiltered
    {
        #region Commands

        /// <summary>
        /// First disables the four detail commands, then sets the visibility and enabled state of
        /// the master commands by main page name. All document pages share one branch, Historie
        /// swaps master commands for detail commands, and any other name only restores the new
        /// button. Example: on Historie with the Edit right but not the Delete right, new, edit and
        /// print detail end up enabled, while delete detail stays disabled from the reset.
        /// </summary>
        private void SetCmdsInAddictionToTabPageContext(string mainPageName)
        {
            // Layout of the detail navigator is suspended while the buttons change and resumed in
            // finally, so it is resumed even if a statement in between throws.
            OkNavigatorDetail.SuspendLayout();
            try
            {
                // Only the Historie branch turns these back on, so every other page leaves all
                // four detail commands disabled.
                CmdNewDetail.Enabled = false;
                CmdEditDetail.Enabled = false;
                CmdDeleteDetail.Enabled = false;
                CmdPrintDetail.Enabled = false;

                switch (mainPageName)
                {
                    case PageName_AlleVorgaenge:
                    case PageName_Angebot:
                    case PageName_Auftragsbestaetigung:
                    case PageName_Kostenschaetzung:
                    case PageName_Rechnung:
                    case PageName_Gutschrift:
                    case PageName_Bestellung:
                    case PageName_Lieferschein:
                    case PageName_Rechnung_ABO:
                        // The new button is shown with the plain text Neu and Splitter off, and
                        // the Brutto variant is hidden; the default branch sets the same text and
                        // Splitter value.
                        CmdNewSplit.Visible = true;
                        CmdNewSplit.Text = "Neu";
                        OkButtonNewSplit.Splitter = false;
                        CmdNewAsCopy.Visible = true;
                        CmdDelete.Visible = true;
                        CmdNewBruttoSplit.Visible = false;

                        // The Edit right in the Person scope gates new, new-as-copy, edit and
                        // print together, and without it all four are disabled. Print is kept off
                        // on the Rechnung_ABO page even when the right is present.
                        if (UserAccessRights.HasUserRight(UserAccessRights.StandardScopes.Person, UserAccessRights.Right.Edit))        // Ändern
                        {
                            CmdNewSplit.Enabled = true;
                            CmdNewAsCopy.Enabled = true;
                            CmdEdit.Enabled = true;
                            if (mainPageName == PageName_Rechnung_ABO)
                            {
                                CmdPrintSplit.Enabled = false;
                            }
                            else
                            {
                                CmdPrintSplit.Enabled = true;
                            }
                        }
                        else
                        {
                            CmdNewSplit.Enabled = false;
                            CmdNewAsCopy.Enabled = false;
                            CmdEdit.Enabled = false;
                            CmdPrintSplit.Enabled = false;
                        }

                        // Delete is checked on its own, so a user can edit without being able to
                        // delete, or the other way round.
                        if (UserAccessRights.HasUserRight(UserAccessRights.StandardScopes.Person, UserAccessRights.Right.Delete))
                        {
                            CmdDelete.Enabled = true;
                        }
                        else
                        {
                            CmdDelete.Enabled = false;
                        }

                        break;

                    // On the history page the master create, copy and delete commands are hidden,
                    // and the detail commands are enabled right by right. There are no else
                    // branches because the reset above already disabled them. CmdEdit,
                    // CmdPrintSplit and CmdNewBruttoSplit are not touched here and keep whatever
                    // state they had before.
                    case "Historie":
                        CmdNewSplit.Visible = false;
                        CmdNewAsCopy.Visible = false;
                        CmdDelete.Visible = false;

                        if (UserAccessRights.HasUserRight(UserAccessRights.StandardScopes.Person, UserAccessRights.Right.Edit))        // Ändern
                        {
                            CmdNewDetail.Enabled = true;
                            CmdEditDetail.Enabled = true;
                            CmdPrintDetail.Enabled = true;
                        }

                        if (UserAccessRights.HasUserRight(UserAccessRights.StandardScopes.Person, UserAccessRights.Right.Delete))
                        {
                            CmdDeleteDetail.Enabled = true;
                        }

                        break;

                    // Any other page name shows the new button but leaves the enabled state and
                    // visibility of the other master commands as they were.
                    default:
                        CmdNewSplit.Visible = true;
                        CmdNewSplit.Text = "Neu";
                        OkButtonNewSplit.Splitter = false;
                        break;
                }
            }
            finally
            {
                OkNavigatorDetail.ResumeLayout();
            }
        }
        #endregion
        #region SetPageMenus
        /// <summary>
        /// Appends a named separator and the five detail navigation items after the base form's
        /// page entries in the pages menu. The items are the fields assigned in Initialize, and
        /// their order in the array is their order in the menu.
        /// </summary>
        protected override void AfterLastMainTabPagesItem()
        {
            base.AfterLastMainTabPagesItem();

            TabPagesMenu.DropDownItems.Add(CreateMenuSeparator("MasterDetailSeparator"));
            TabPagesMenu.DropDownItems.AddRange(new ToolStripItem[] {
                 MenuItem_DetailPositions,
                 MenuItem_DetailAbzuegeZuschlaege,
                 MenuItem_DetailMahnungsablauf,
                 MenuItem_DetailVorgaenge,
                 MenuItem_DetailAutos
            });
        }
        /// <summary>
        /// Switches the detail navigator to the page whose index is stored in the clicked item's
        /// Tag; Initialize passes each page's index from OkNavigatorDetail.Pages when it builds the
        /// items. The index is applied only when that page exists and is enabled, so clicking the
        /// item of a disabled page does nothing.
        /// </summary>
        private void OnDetailNavMenuItemClick(object sender, EventArgs e)
        {
            var Idx = (int)((OKToolStripMenuItem)sender).Tag;
            if ((OkNavigatorDetail.Pages[Idx] != null) && OkNavigatorDetail.Pages[Idx].Enabled)
            {
                OkNavigatorDetail.SelectedIndex = Idx;
            }
        }
        /// <summary>
        /// When the base reaches Aktionen index 2, the copy command is added to the Aktionen menu
        /// before the base call for that index runs.
        /// </summary>
        protected override void AfterAktionenItem(int Index)
        {
            if (Index == 2)
            {
                AktionenMenu.DropDownItems.Add(CreateMenuItem(CmdNewAsCopy, "Aktionen"));
            };
            base.AfterAktionenItem(Index);
        }


        #endregion
        #region OVERRIDES_Initialisation_CustomSettings
        /// <summary>
        /// The Grundeinstellung configuration gets only OK and Cancel in the button bar; every
        /// other configuration gets the close, new, edit, delete, print, sort and filter buttons.
        /// </summary>
        protected override void InitializeNavigation()
        {
            if (ConfigIdP == "Grundeinstellung")
            {
                InitializeNavigation(OkPanelButtonBar, new[] { OkButtonOK, OkButtonCancel });
                OkButtonOK.TabIndex = 0;
                OkButtonCancel.TabIndex = 1;
            }
            else
            {
                // The null entries are passed on as they stand. Tab order is then set to 0, 1, 3,
                // 4, 5, 6, 7, so Tab moves through Close, New, Edit, Delete, Print, Sort and
                // Filter in that order.
                InitializeNavigation(OkPanelButtonBar, new Control[] { OkButtonClose, null, null, null, OkButtonNewSplit, OkButtonEdit, OkButtonDelete, null, OkButtonPrintSplit, null, OkButtonSortSplit, OkButtonFilterSplit });
                OkButtonClose.TabIndex = 0;
                OkButtonNewSplit.TabIndex = 1;
                OkButtonEdit.TabIndex = 3;
                OkButtonDelete.TabIndex = 4;
                OkButtonPrintSplit.TabIndex = 5;
                OkButtonSortSplit.TabIndex = 6;
                OkButtonFilterSplit.TabIndex = 7;
            }
        }

        #region SetLableColors
        /// <summary>
        /// Both sum labels take the shared description label fore color; the method below does the
        /// same for the back color.
        /// </summary>
        private void SetLableForeColors()
        {
            SumZahlungsbetraegeMarkiertLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            SumZahlungsbetraegeLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
        }
        private void SetLableBackColors()
        {
            SumZahlungsbetraegeMarkiertLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            SumZahlungsbetraegeLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
        }
        #endregion
        /// <summary>
        /// Base settings run first. The color style is then built once from PluginColor and applied
        /// to the detail navigator, the split container, all nine grids, the detail button bar and
        /// the content navigator.
        /// </summary>
        protected override void CustomSettings()
        {
            base.CustomSettings();

            // PCS must be assigned before the ActiveStyle calls below, because every one of them
            // takes it.
            PCS = new PluginColorStyle(PluginColor);

            StyleHelper.ActiveStyle(OkNavigatorDetail, PCS);
            StyleHelper.ActiveStyle(OkSplitContainerMasterDetail, PCS);

            StyleHelper.ActiveStyle(DGVMainHistory, PCS);
            StyleHelper.ActiveStyle(DGVMainVorgaenge, PCS);
            StyleHelper.ActiveStyle(DGVMainABOVorgaenge, PCS);
            StyleHelper.ActiveStyle(DGVDetailAbzuegeZuschlaege, PCS);
            StyleHelper.ActiveStyle(DGVDetailAbzuegeZuschlaegeBetragsmaessig, PCS);
            StyleHelper.ActiveStyle(DGVDetailMahnungsablauf, PCS);
            StyleHelper.ActiveStyle(DGVDetailPositions, PCS);
            StyleHelper.ActiveStyle(DGVDetailVorgaenge, PCS);
            StyleHelper.ActiveStyle(DGVDetailAutos, PCS);
            // The footer panel and the info button are not styled through PCS; they take
            // DetailFormBackColor from Wo5Colors directly through the static import.
            PanelFuss.StateNormal.Color1 = DetailFormBackColor;           

            StyleHelper.ActiveStyle(OkDetailButtonBar, PCS);
            BtnDetailsInfo.BackColor = DetailFormBackColor;

            StyleHelper.ActiveStyleContent(OkNavigatorContent, PCS);
        }
        #endregion

        /// <summary>
        /// Everything the base initialization works with is set up here first: the start page, the
        /// menu items, the preselections, the bindings and the page definitions.
        /// </summary>
        protected override void Initialize()
        {
            // Opened with the Mahnungsablauf config, the form starts on Rechnung with the
            // Mahnungsablauf detail page and reuses the subtitle as sub-subtitle; otherwise it
            // starts on AlleVorgaenge with the positions page. PageKeyToActualDetailPage records
            // which detail page belongs to the chosen start page.
            if (ConfigIdF == PageName_PageDetailMahnungsablauf)
            {
                StartPageMaster = PageName_Rechnung;
                PluginSubSubTitle = PluginSubTitle;
                PageKeyToActualDetailPage[StartPageMaster] = PageDetailMahnungsablauf;
            }
            else
            {
                StartPageMaster = PageName_AlleVorgaenge;
                PageKeyToActualDetailPage[StartPageMaster] = PageDetailPositions;
            }

            // The last argument of each item is the page's index in the detail navigator, which
            // OnDetailNavMenuItemClick uses to select that page.
            MenuItem_DetailPositions = CreateMenuItem("DetailPositions", PageDetailPositions.Text, OnDetailNavMenuItemClick, OkNavigatorDetail.Pages.IndexOf(PageDetailPositions));
            MenuItem_DetailAbzuegeZuschlaege = CreateMenuItem("DetailAbzuegeZuschlaege", PageDetailAbzuegeZuschlaege.Text, OnDetailNavMenuItemClick, OkNavigatorDetail.Pages.IndexOf(PageDetailAbzuegeZuschlaege));
            MenuItem_DetailMahnungsablauf = CreateMenuItem("DetailMahnungsablauf", PageDetailMahnungsablauf.Text, OnDetailNavMenuItemClick, OkNavigatorDetail.Pages.IndexOf(PageDetailMahnungsablauf));
            MenuItem_DetailVorgaenge = CreateMenuItem("DetailVorgaenge", PageDetailVorgaenge.Text, OnDetailNavMenuItemClick, OkNavigatorDetail.Pages.IndexOf(PageDetailVorgaenge));
            // This item takes the index of the cars page in the detail navigator.
            MenuItem_DetailAutos = CreateMenuItem("DetailAutos", PageDetailAutos.Text, OnDetailNavMenuItemClick, OkNavigatorDetail.Pages.IndexOf(PageDetailAutos));

            // Each preselection sets one where condition per data set key. Both Vorgaenge keys
            // share the same condition, and Historie gets its own condition for the same period.
            var pl1 = new OKPreselectBar.Preselection("Vorgänge der letzten 7 Tage");
            pl1.WhereConditions.Add(DataSetKey_Vorgaenge, LastSevenDaysVorgaenge);
            pl1.WhereConditions.Add(DataSetKey_AboVorgaenge, LastSevenDaysVorgaenge);
            pl1.WhereConditions.Add("Historie", LastSevenDaysHistorie);

            var pl2 = new OKPreselectBar.Preselection("Vorgänge der letzten 12 Monate");
            pl2.WhereConditions.Add(DataSetKey_Vorgaenge, Last12MonthVorgaenge);
            pl2.WhereConditions.Add(DataSetKey_AboVorgaenge, Last12MonthVorgaenge);
            pl2.WhereConditions.Add("Historie", Last12MonthHistorie);

            var pl3 = new OKPreselectBar.Preselection("Vorgänge der letzten 24 Monate");
            pl3.WhereConditions.Add(DataSetKey_Vorgaenge, Last24MonthVorgaenge);
            pl3.WhereConditions.Add(DataSetKey_AboVorgaenge, Last24MonthVorgaenge);
            pl3.WhereConditions.Add("Historie", Last24MonthHistorie);

            var pl4 = new OKPreselectBar.Preselection("Vorgänge der letzten 36 Monate");
            pl4.WhereConditions.Add(DataSetKey_Vorgaenge, Last36MonthVorgaenge);
            pl4.WhereConditions.Add(DataSetKey_AboVorgaenge, Last36MonthVorgaenge);
            pl4.WhereConditions.Add("Historie", Last36MonthHistorie);

            var pl5 = new OKPreselectBar.Preselection("Vorgänge aus diesem Monat");
            pl5.WhereConditions.Add(DataSetKey_Vorgaenge, ThisMonthVorgaenge);
            pl5.WhereConditions.Add(DataSetKey_AboVorgaenge, ThisMonthVorgaenge);
            pl5.WhereConditions.Add("Historie", ThisMonthHistorie);

            var pl6 = new OKPreselectBar.Preselection("Vorgänge aus dem letzten Monat");
            pl6.WhereConditions.Add(DataSetKey_Vorgaenge, LastMonthVorgaenge);
            pl6.WhereConditions.Add(DataSetKey_AboVorgaenge, LastMonthVorgaenge);
            pl6.WhereConditions.Add("Historie", LastMonthHistorie);

            var pl7 = new OKPreselectBar.Preselection("Vorgänge aus diesem Quartal");
            pl7.WhereConditions.Add(DataSetKey_Vorgaenge, ThisQuarterYearVorgaenge);
            pl7.WhereConditions.Add(DataSetKey_AboVorgaenge, ThisQuarterYearVorgaenge);
            pl7.WhereConditions.Add("Historie", ThisQuarterYearHistorie);

            var pl8 = new OKPreselectBar.Preselection("Vorgänge aus diesem Halbjahr");
            pl8.WhereConditions.Add(DataSetKey_Vorgaenge, ThisHalfYearVorgaenge);
            pl8.WhereConditions.Add(DataSetKey_AboVorgaenge, ThisHalfYearVorgaenge);
            pl8.WhereConditions.Add("Historie", ThisHalfYearHistorie);

            var pl9 = new OKPreselectBar.Preselection("Vorgänge aus diesem Jahr");
            pl9.WhereConditions.Add(DataSetKey_Vorgaenge, ThisYearVorgaenge);
            pl9.WhereConditions.Add(DataSetKey_AboVorgaenge, ThisYearVorgaenge);
            pl9.WhereConditions.Add("Historie", ThisYearHistorie);

            var pl10 = new OKPreselectBar.Preselection("Vorgänge aus dem letzten Jahr");
            pl10.WhereConditions.Add(DataSetKey_Vorgaenge, LastYearVorgaenge);
            pl10.WhereConditions.Add(DataSetKey_AboVorgaenge, LastYearVorgaenge);
            pl10.WhereConditions.Add("Historie", LastYearHistorie);

            var pl11 = new OKPreselectBar.Preselection("Vorgänge vor dem letzten Jahr");
            pl11.WhereConditions.Add(DataSetKey_Vorgaenge, BeforeLastYearVorgaenge);
            pl11.WhereConditions.Add(DataSetKey_AboVorgaenge, BeforeLastYearVorgaenge);
            pl11.WhereConditions.Add("Historie", BeforeLastYearHistorie);

            var pl12 = new OKPreselectBar.Preselection("Keine Vorgänge");
            pl12.WhereConditions.Add(DataSetKey_Vorgaenge, NoVorgaenge);
            pl12.WhereConditions.Add(DataSetKey_AboVorgaenge, NoVorgaenge);
            pl12.WhereConditions.Add("Historie", NoHistorie);

            // The default entry gets no where conditions and carries the same name as the
            // AlleVorgaenge page.
            var DefaultPreselection1 = new OKPreselectBar.Preselection(PageName_AlleVorgaenge);

            // The list order is the order the bar receives: the default entry first, then Keine
            // Vorgänge, then the periods from the last 7 days through to before last year. The
            // session state is built from 0 and this list, and the default entry sits at position
            // 0.
            var Prelist = new OKPreselectBar.Preselection[] { DefaultPreselection1, pl12, pl1, pl2, pl3, pl4, pl5, pl6, pl7, pl8, pl9, pl10, pl11 };
            var Si_Idx0_Preselection1 = new OKPreselectBar.SessionInfo(0, Prelist);

            OkPreselectBarMaster.SessionState = Si_Idx0_Preselection1;

            //***************************
            // Control <=> DataSource Verbindungen:
            //***************************
            var DgvColMappingsMain = Add_DataSetBinding(DataSetKey_Vorgaenge, "TVorgang", DGVMainVorgaenge);
            // Add_DataSetBinding returns the column mappings of the master grid. Passing them here
            // ties the positions grid and the surcharge grid to the main Vorgaenge grid.
            Add_DataSetBinding(DataSetKey_Vorgaenge, DataSet_VorgaengeDetails, DgvColMappingsMain, DGVDetailPositions);
            Add_DataSetBinding(DataSetKey_Vorgaenge, DataSet_ZuschlagAbzug, DgvColMappingsMain, DGVDetailAbzuegeZuschlaege);

            // The ABO grid reads the same table name under its own key and gets no detail binding.
            Add_DataSetBinding(DataSetKey_AboVorgaenge, "TVorgang", DGVMainABOVorgaenge);

            //---
            var DgvColHistory = Add_DataSetBinding("Historie", DataSet_HistoryMain, DGVMainHistory);
            // The history detail grid is tied to the history master grid through the mappings
            // returned above, the same way as the Vorgaenge details.
            Add_DataSetBinding("Historie", DataSet_HistoryDetails, DgvColHistory, DGVDetailVorgaenge);

            //***************************
            // Seiten <=> Content Verbindungen:
            //***************************

            Add_PageDefinition(PageName_AlleVorgaenge,
                new PageSource[] {
                    new PageSource(DataSetKey_Vorgaenge,
                    String.Format("NOT (([VorgangTyp_FixedChoiceID] = {0}) Or ([VorgangTyp_FixedChoiceID] = {1}))", 31, 33))
                },
                      // Main:
                      DGVMainVorgaenge,
                      // Detail:
                      DGVDetailPositions,
                      DGVDetailAbzuegeZuschlaege,
                      DGVDetailAbzuegeZuschlaegeBetragsmaessig,
                      DGVDetailMahnungsablauf,
                      DGVDetailAutos,
                      //
                      PageDetailPositions,
                      PageDetailAbzuegeZuschlaege,
                      PageDetailMahnungsablauf,
                      PageDetailAutos,
                      //
                      MenuItem_DetailPositions,
                      MenuItem_DetailAbzuegeZuschlaege,
                      MenuItem_DetailMahnungsablauf,
                      MenuItem_DetailAutos,

                      PanelFuss);

            // AlleVorgaenge above excludes rows whose VorgangTyp_FixedChoiceID is 31 or 33, the
            // same pair the Rechnung_ABO page selects under its own key. This page filters the
            // shared Vorgaenge key with PageConditionFormat and its own pair of ids. Unlike
            // AlleVorgaenge and Rechnung, it lists the Mahnungsablauf grid but not the
            // Mahnungsablauf page or its menu item.
            Add_PageDefinition(PageName_Angebot,
                new PageSource[] { new PageSource(
                    DataSetKey_Vorgaenge,
                    String.Format(PageConditionFormat, 3, 5))},

                    // Main:
                    DGVMainVorgaenge,
                    // Detail:
                    DGVDetailPositions,
                    DGVDetailAbzuegeZuschlaege,
                    DGVDetailAbzuegeZuschlaegeBetragsmaessig,
                    DGVDetailMahnungsablauf,
                    DGVDetailAutos,
                    //
                    PageDetailPositions,
                    PageDetailAbzuegeZuschlaege,
                    PageDetailAutos,
                    //
                    MenuItem_DetailPositions,
                    MenuItem_DetailAbzuegeZuschlaege,
                    MenuItem_DetailAutos,
                   
                    PanelFuss);

            // Kostenschaetzung, Auftragsbestaetigung, Gutschrift and Bestellung follow the same
            // pattern as Angebot, each with its own id pair in PageConditionFormat.
            Add_PageDefinition(PageName_Kostenschaetzung,
                new PageSource[] { new PageSource(
                    DataSetKey_Vorgaenge,
                    String.Format(PageConditionFormat, 23, 25))},

                     // Main:
                     DGVMainVorgaenge,
                     // Detail:
                     DGVDetailPositions,
                     DGVDetailAbzuegeZuschlaege,
                     DGVDetailAbzuegeZuschlaegeBetragsmaessig,
                     DGVDetailMahnungsablauf,
                     DGVDetailAutos,
                     //
                     PageDetailPositions,
                     PageDetailAbzuegeZuschlaege,
                     PageDetailAutos,
                     //
                     MenuItem_DetailPositions,
                     MenuItem_DetailAbzuegeZuschlaege,
                     MenuItem_DetailAutos,
                   
                     PanelFuss);

            Add_PageDefinition(PageName_Auftragsbestaetigung,
                new PageSource[] { new PageSource(
                    DataSetKey_Vorgaenge,
                    String.Format(PageConditionFormat, 7, 9))},

                    // Main:
                    DGVMainVorgaenge,
                    // Detail:
                    DGVDetailPositions,
                    DGVDetailAbzuegeZuschlaege,
                    DGVDetailAbzuegeZuschlaegeBetragsmaessig,
                    DGVDetailMahnungsablauf,
                    DGVDetailAutos,
                    //
                    PageDetailPositions,
                    PageDetailAbzuegeZuschlaege,
                    PageDetailAutos,
                    //
                    MenuItem_DetailPositions,
                    MenuItem_DetailAbzuegeZuschlaege,
                    MenuItem_DetailAutos,
                   
                    PanelFuss);

            // Rechnung uses its own condition format with four ids. Like AlleVorgaenge, it
            // includes the Mahnungsablauf page and menu item, which is the detail page chosen as
            // start page in Mahnungsablauf mode.
            Add_PageDefinition(PageName_Rechnung,
                new PageSource[] { new PageSource(
                    DataSetKey_Vorgaenge,
                    String.Format(PageConditionFormat_Rechnung, 11, 13, 27, 29))},

                    // Main:
                    DGVMainVorgaenge,
                    // Detail:
                    DGVDetailPositions,
                    DGVDetailAbzuegeZuschlaege,
                    DGVDetailAbzuegeZuschlaegeBetragsmaessig,
                    DGVDetailMahnungsablauf,
                    DGVDetailAutos,
                    //
                    PageDetailPositions,
                    PageDetailAbzuegeZuschlaege,
                    PageDetailMahnungsablauf,
                    PageDetailAutos,
                    //
                    MenuItem_DetailPositions,
                    MenuItem_DetailAbzuegeZuschlaege,
                    MenuItem_DetailMahnungsablauf,
                    MenuItem_DetailAutos,
                    
                    PanelFuss);

            // Lieferschein uses its own condition format, filled with a single value instead of a
            // pair.
            Add_PageDefinition(PageName_Lieferschein,
                new PageSource[] { new PageSource(
                    DataSetKey_Vorgaenge,
                    String.Format(PageConditionFormat_Lieferschein, 1))},

                    // Main:
                    DGVMainVorgaenge,
                    // Detail:
                    DGVDetailPositions,
                    DGVDetailAbzuegeZuschlaege,
                    DGVDetailAbzuegeZuschlaegeBetragsmaessig,
                    DGVDetailMahnungsablauf,
                    DGVDetailAutos,
                    //
                    PageDetailPositions,
                    PageDetailAbzuegeZuschlaege,
                    PageDetailAutos,
                    //
                    MenuItem_DetailPositions,
                    MenuItem_DetailAbzuegeZuschlaege,
                    MenuItem_DetailAutos,
                  
                    PanelFuss);

            Add_PageDefinition(PageName_Gutschrift,
                new PageSource[] { new PageSource(
                    DataSetKey_Vorgaenge,
                    String.Format(PageConditionFormat, 15, 17))},

                    // Main:
                    DGVMainVorgaenge,
                    // Detail:
                    DGVDetailPositions,
                    DGVDetailAbzuegeZuschlaege,
                    DGVDetailAbzuegeZuschlaegeBetragsmaessig,
                    DGVDetailMahnungsablauf,
                    DGVDetailAutos,
                    //
                    PageDetailPositions,
                    PageDetailAbzuegeZuschlaege,
                    PageDetailAutos,
                    //
                    MenuItem_DetailPositions,
                    MenuItem_DetailAbzuegeZuschlaege,
                    MenuItem_DetailAutos,
                    
                    PanelFuss);

            Add_PageDefinition(PageName_Bestellung,
                new PageSource[] { new PageSource(
                    DataSetKey_Vorgaenge,
                    String.Format(PageConditionFormat, 19, 21))},

                    // Main:
                    DGVMainVorgaenge,
                    // Detail:
                    DGVDetailPositions,
                    DGVDetailAbzuegeZuschlaege,
                    DGVDetailAbzuegeZuschlaegeBetragsmaessig,
                    DGVDetailMahnungsablauf,
                    DGVDetailAutos,
                    //
                    PageDetailPositions,
                    PageDetailAbzuegeZuschlaege,
                    PageDetailAutos,
                    //
                    MenuItem_DetailPositions,
                    MenuItem_DetailAbzuegeZuschlaege,
                    MenuItem_DetailAutos,
                   
                    PanelFuss);

            // Rechnung_ABO reads from the separate AboVorgaenge key with the ids 31 and 33. It
            // lists only its own grid and the ABOEinstellungen page, so none of the detail menu
            // items are registered for it.
            Add_PageDefinition(PageName_Rechnung_ABO,
                new PageSource[] { new PageSource(
                    DataSetKey_AboVorgaenge,
                    String.Format(PageConditionFormat, 31, 33))},

                    // Main:
                    DGVMainABOVorgaenge,
                    // Detail:
                    PageDetailABOEinstellungen);

            // Historie has no filter condition and shows only the history detail grid, its page
            // and its menu item.
            Add_PageDefinition("Historie",
               new PageSource[] { new PageSource(
                   "Historie")},

                   // Main:
                   DGVMainHistory,
                   // Detail:
                   DGVDetailVorgaenge,
                   PageDetailVorgaenge,
                   MenuItem_DetailVorgaenge);

            // Without the read right in the Vertrieb scope, the footer panel is collapsed to zero
            // height; it stays listed in the page definitions above.
            if (!UserAccessRights.HasUserRight(UserAccessRights.StandardScopes.Vertrieb, UserAccessRights.Right.Read))
            {
                PanelFuss.Height = 0;
            };
            // The base Initialize is called last, after the start page, the preselections, the
            // bindings and the page definitions are all set.
            base.Initialize();
        }
        #region Events_SplitContainerMasterDetail
        /// <summary>
        /// Historie keeps the base splitter handling. Every other page skips the base handling and
        /// instead holds the splitter at no less than
        /// localSplitContainerMasterDetailMinSplitterDistance. Example: with a minimum of 200, a
        /// move to 150 is reset to 200, while a move to 260 stays. When no content page is
        /// selected, nothing happens.
        /// </summary>
        protected override void SplitContainerMasterDetail_SplitterMoved(object sender, SplitterEventArgs e)
        {
            if (OkNavigatorContent.SelectedPage != null)
            {
                switch (OkNavigatorContent.SelectedPage.Name)
                {
                    case "Historie":
                        base.SplitContainerMasterDetail_SplitterMoved(sender, e);
                        return;
                    default:
                        if (OkSplitContainerMasterDetail.SplitterDistance < localSplitContainerMasterDetailMinSplitterDistance)
                        {
                            OkSplitContainerMasterDetail.SplitterDistance = localSplitContainerMasterDetailMinSplitterDistance;
                        }
                        return;
                }
            }
        }
        #endregion
        #region OVERRIDES
        /// <summary>
        /// The master and detail layouts are adjusted after the base layout, so they work from the sizes the base
        /// layout has set (without these the lists stayed at their designer size, a small box in the panel).
        /// </summary>
        protected override void CustomLayout()
        {
            base.CustomLayout();

            // The master layout is adjusted first, then the general detail layout.
            AdjustLayout();
            AdjustDetailLayout();
            // The page-specific adjustments for Mahnungsablauf and Autos run after the general
            // detail layout, so they apply on top of it.
            AdjustLayout_PageDetailMahnungsablauf();
            AdjustLayout_PageDetailAutos();
        }

        #endregion
    }
}
