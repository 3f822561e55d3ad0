/*
 * Manages the detail half of the person master-detail form: which commands each detail page
 * enables, the menu entries for switching detail pages, the action menu, the colour styling and
 * the bottom button bar. SetAdditionalDetailButtons first disables every detail command. It then
 * enables commands again based on the page name it is given and the current user's rights.
 * AfterLastMainTabPagesItem and AfterAktionenItem add entries to menus the base form builds, and
 * OnDetailNavMenuItemClick uses the menu items' Tag values to select pages in OkNavigatorDetail.
 * CustomSettings must create PCS before any control can be styled with it.
 */
#region Using Directives

using System;
using System.Windows.Forms;
using IxvoTia.OfficeKit;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUITools;
using static IxvoTia.OfficeKit.UserAccessRights;

#endregion Using Directives

namespace IxvoTia.Wo5.Personen
{
    public sealed partial class PersonVerwaltung : Wo5MasterDetailFiltered
    {
        #region private members

        /// <summary>
        /// Shared colour style built from PluginColor in CustomSettings and handed to every
        /// ActiveStyle call there; it stays null until CustomSettings has run.
        /// </summary>
        private PluginColorStyle PCS;

        #endregion private members

        #region Detail Page Names as Consts

        /// <summary>
        /// Compared by exact string match against the page name passed to
        /// SetAdditionalDetailButtons; a detail page whose name matches none of these gets every
        /// detail command disabled.
        /// </summary>
        private const string PageName_PageDetailKorrespondenz = "PageDetailKorrespondenz";
        private const string PageName_PageDetailVorgaenge = "PageDetailVorgaenge";
        private const string PageName_PageDetailUmsaetze = "PageDetailUmsaetze";
        private const string PageName_PageDetailArtikel0 = "PageDetailArtikel0";
        private const string PageName_PageDetailArtikel = "PageDetailArtikel";
        private const string PageName_PageDetailAutos = "PageDetailAutos";
        private const string PageName_PageDetailKundenVonV = "PageDetailKundenVonV";
        private const string PageName_PageDetailOffenePosten = "PageDetailOffenePosten";
        private const string PageName_PageDetailVerknuepfteDateien = "PageDetailVerknuepfteDateien";

        /// <summary>
        /// Appended to the tab-pages menu in AfterLastMainTabPagesItem; each item's Tag must hold a
        /// boxed int page index, because OnDetailNavMenuItemClick casts it directly and a missing
        /// or non-int Tag throws there.
        /// </summary>
        private OKToolStripMenuItem MenuItem_DetailStammdatenFremd;
        private OKToolStripMenuItem MenuItem_DetailVorgaenge;
        private OKToolStripMenuItem MenuItem_DetailKorrespondenz;
        private OKToolStripMenuItem MenuItem_DetailUmsaetze;
        private OKToolStripMenuItem MenuItem_DetailArtikel0;
        private OKToolStripMenuItem MenuItem_DetailArtikel;
        private OKToolStripMenuItem MenuItem_DetailKundenVonV;
        private OKToolStripMenuItem MenuItem_DetailOffenePosten;
        private OKToolStripMenuItem MenuItem_DetailStammdatenEigen;
        private OKToolStripMenuItem MenuItem_DetailVerknuepfteDateien;
        private OKToolStripMenuItem MenuItem_DetailAutos;

        // welche seite im Content Table enthaelt auch die ensprechende Detailsicht aus dem DB Zugriff
        private const string PageName_Kunden = "Kunde";

        #endregion Detail Page Names as Consts

        #region Gui member für Detailseite

        /// <summary>
        /// Detail page container: OnDetailNavMenuItemClick selects its pages, and
        /// SetAdditionalDetailButtons suspends its layout while toggling commands.
        /// </summary>
        private OKNavigator OkNavigatorDetail;
        private OKGrid DGVDetailArtikel;
        private OKGrid DGVMainPersonenFremd;
        private OKGrid DGVDetailOffenePosten;

        private OKGrid DGVMainPersonenEigen;
        private OKGrid DGVDetailUmsaetze;
        private TableLayoutPanel LPDetailStammdatenFremd;
        private OKRichTextBox RtfDetailFremdHauptdaten;
        private OKRichTextBox RtfDetailFremdLieferdaten;
        private OKRichTextBox RtfDetailFremdZusaetze;
        private OKRichTextBox RtfDetailFremdBemerkungen;
        private OKRichTextBox RtfDetailFremdKonto;
        private TableLayoutPanel LPDetailStammdatenEigen;
        private OKRichTextBox RtfDetailEigenHauptdaten;
        private OKRichTextBox RtfDetailEigenZusaetze;
        private OKRichTextBox RtfDetailEigenKonto;
        private OKGroup GEigenLogo;
        private OKGrid DGVDetailKorrespondenz;
        private OKRichTextBox RtfDetailKurzBrief;
        private TableLayoutPanel LPDetailKorrespondenz;
        private OKRichTextBox RtfDetailKorrespondenz;
        /// <summary>
        /// Detail commands whose Enabled state is recomputed from scratch on every call to
        /// SetAdditionalDetailButtons.
        /// </summary>
        private OKCommand CmdPrintDetail;
        private OKCommand CmdNewDetail;
        private OKCommand CmdEditDetail;
        private OKCommand CmdDeleteDetail;
        private OKGrid DGVDetailVorgaenge;
        private OKGrid DGVDetailArtikel0;
        private OKGrid DGVDetailKundenVonV;
        private OKButton OkBtnSetEigenAsStandard;
        private OKGroup GFremdUmsaetze;
        private OKGrid DGVDetailOffenePostenSimple;
        private OKGridLight DGVDetailVerknuepfteDateien;
        private OKSplitButton BtnFilterDetail;
        private OKCommand CmdFilterDetail;
        private OKGrid DGVDetailArtikel1;
        /// <summary>
        /// Visible only in the cases where SetAdditionalDetailButtons also enables CmdFilterDetail;
        /// it is hidden again at the start of each call.
        /// </summary>
        private Label LblFilterDetailInfo;
        private OKGrid DGVDetailAutos;

        #endregion Gui member für Detailseite
        
        #region Hilfsmethoden für die FormGestaltung

        /// <summary>
        /// Every detail command is disabled and the filter label hidden first, and only then does
        /// the switch turn commands back on according to the page and the user's rights. A page
        /// name with no case keeps everything off. The layout suspend is paired with a resume in
        /// finally, so an exception from a rights check still resumes layout.
        /// </summary>
        private void SetAdditionalDetailButtons(string DetailPageName)
        {
            // Only the two article-page cases read this flag, and both overwrite the default
            // before using it.
            bool berecht = true;
            OkNavigatorDetail.SuspendLayout();
            try
            {
                // This reset is required because most cases set only some of the commands. For
                // example, after Vorgaenge enables Delete, the Umsaetze case never touches
                // CmdDeleteDetail, so without the reset Delete would stay enabled on Umsaetze.
                CmdNewDetail.Enabled = false;
                CmdEditDetail.Enabled = false;
                CmdDeleteDetail.Enabled = false;
                CmdPrintDetail.Enabled = false;
                CmdFilterDetail.Enabled = false;
                LblFilterDetailInfo.Visible = false;

                switch (DetailPageName)
                {
                    // Delete needs ChangeDelete on the customer scope, while New, Edit, Print and
                    // Filter need CreateViewChangeDelete on that same scope. The two checks are
                    // independent, so a user can get Delete without New, or New without Delete.
                    case PageName_PageDetailVorgaenge:
                        #region PageName_PageDetailVorgaenge

                        //loeschen llaub
                        if (UserAccessRights.HasUserRight(StandardScopes.PersonenKunden, UserAccessRights.Right.ChangeDelete,false))
                        {
                            CmdDeleteDetail.Enabled = true;
                        }
                        else
                        {
                            CmdDeleteDetail.Enabled = false;
                        }
                        
                        if (UserAccessRights.HasUserRight(StandardScopes.PersonenKunden, UserAccessRights.Right.CreateViewChangeDelete,false))
                        {
                            CmdNewDetail.Enabled = true;
                            CmdEditDetail.Enabled = true;
                            CmdPrintDetail.Enabled = true;
                            CmdFilterDetail.Enabled = true;
                            LblFilterDetailInfo.Visible = true;
                        }
                        else
                        {
                            CmdNewDetail.Enabled = false;
                            CmdEditDetail.Enabled = false;
                            CmdPrintDetail.Enabled = false;
                            CmdFilterDetail.Enabled = false;
                        }
                        break;

                    #endregion PageName_PageDetailVorgaenge

                    // Same pattern as Vorgaenge, checked against the PersonenKorrespondenzIm scope
                    // instead of the customer scope.
                    case PageName_PageDetailKorrespondenz:
                        #region PageName_PageDetailKorrespondenz

                        //loeschen llaub
                        if (UserAccessRights.HasUserRight(StandardScopes.PersonenKorrespondenzIm, UserAccessRights.Right.ChangeDelete,false))
                        {
                            CmdDeleteDetail.Enabled = true;
                        }
                        else
                        {
                            CmdDeleteDetail.Enabled = false;
                        }

                        if (UserAccessRights.HasUserRight(StandardScopes.PersonenKorrespondenzIm, UserAccessRights.Right.CreateViewChangeDelete,false))
                        {
                            CmdNewDetail.Enabled = true;
                            CmdEditDetail.Enabled = true;
                            CmdPrintDetail.Enabled = true;
                            CmdFilterDetail.Enabled = true;
                            LblFilterDetailInfo.Visible = true;
                        }
                        else
                        {
                            CmdNewDetail.Enabled = false;
                            CmdEditDetail.Enabled = false;
                            CmdPrintDetail.Enabled = false;
                            CmdFilterDetail.Enabled = false;
                        }


                        break;

                    #endregion PageName_PageDetailKorrespondenz

                    // Only Print and Filter can be enabled here. Print is governed by ChangeDelete
                    // on PersonenEigeneKonten, and Filter by CreateViewChangeDelete on
                    // PersonenKorrespondenzIm. New, Edit and Delete keep their reset state.
                    case PageName_PageDetailUmsaetze:
                        #region PageName_PageDetailUmsaetze

                        if (UserAccessRights.HasUserRight(StandardScopes.PersonenEigeneKonten, UserAccessRights.Right.ChangeDelete,false))
                        {
                            CmdPrintDetail.Enabled = true;
                        }
                        else
                        {
                            CmdPrintDetail.Enabled = false;
                        }
                        
                        if (UserAccessRights.HasUserRight(StandardScopes.PersonenKorrespondenzIm, UserAccessRights.Right.CreateViewChangeDelete,false))
                        {
                            CmdFilterDetail.Enabled = true;
                            LblFilterDetailInfo.Visible = true;
                        }
                        else
                        {
                            CmdFilterDetail.Enabled = false;
                        }
                        
                        break;

                    #endregion PageName_PageDetailUmsaetze

                    // Both article pages share one case. The scope checked depends on the page
                    // selected in the main content navigator: if that page is named "Kunde",
                    // Configuration on PersonenKunden decides; for any other name, Configuration
                    // on PersonenLieferanten decides.
                    case PageName_PageDetailArtikel0:
                    case PageName_PageDetailArtikel:
                    #region PageName_PageDetailArtikel
                        
                        if ((OkNavigatorContent.SelectedPage.Name == PageName_Kunden)) // ist eine Person, kein Lieferant und kein Vetreter
                        {
                            berecht = UserAccessRights.HasUserRight(StandardScopes.PersonenKunden, UserAccessRights.Right.Configuration,false);
                        }
                        else
                        {
                            berecht = UserAccessRights.HasUserRight(StandardScopes.PersonenLieferanten, UserAccessRights.Right.Configuration,false);
                        }


                        // A single right controls both Print and Filter here; New, Edit and Delete
                        // stay disabled on article pages.
                        if (berecht)
                        {
                            CmdPrintDetail.Enabled = true;
                            CmdFilterDetail.Enabled = true;
                            LblFilterDetailInfo.Visible = true;
                        }
                        else
                        {
                            CmdPrintDetail.Enabled = false;
                            CmdFilterDetail.Enabled = false;
                        }


                        break;
                    #endregion PageName_PageDetailArtikel
                    
                    // These assignments repeat the reset, so on this page every detail command
                    // stays disabled and the filter label stays hidden.
                    case PageName_PageDetailAutos:
                        #region PageName_PageDetailAutos
                        CmdPrintDetail.Enabled = false;
                        CmdFilterDetail.Enabled = false;
                        break;
                    #endregion PageName_PageDetailAutos
                    
                    // Edit, Print and Filter depend on CreateViewChangeDelete for the supplier
                    // scope; New and Delete are never enabled on this page.
                    case PageName_PageDetailKundenVonV:
                        #region PageName_PageDetailKundenVonV
                        
                        if (UserAccessRights.HasUserRight(StandardScopes.PersonenLieferanten, UserAccessRights.Right.CreateViewChangeDelete,false))
                        {
                            CmdEditDetail.Enabled = true;
                            CmdPrintDetail.Enabled = true;
                            CmdFilterDetail.Enabled = true;
                            LblFilterDetailInfo.Visible = true;
                        }
                        else
                        {
                            CmdEditDetail.Enabled = false;
                            CmdPrintDetail.Enabled = false;
                            CmdFilterDetail.Enabled = false;
                        }
                        break;
                    #endregion PageName_PageDetailKundenVonV
                    // Same shape as the previous case, but checked against the
                    // PersonenEigeneKonten scope; New and Delete stay disabled.
                    case PageName_PageDetailOffenePosten:
                        #region PageName_PageDetailOffenePosten
                        
                        if (UserAccessRights.HasUserRight(StandardScopes.PersonenEigeneKonten, UserAccessRights.Right.CreateViewChangeDelete,false))
                        {
                            CmdEditDetail.Enabled = true;
                            CmdPrintDetail.Enabled = true;
                            CmdFilterDetail.Enabled = true;
                            LblFilterDetailInfo.Visible = true;
                        }
                        else
                        {
                            CmdEditDetail.Enabled = false;
                            CmdPrintDetail.Enabled = false;
                            CmdFilterDetail.Enabled = false;
                        }
                        break;
                        
                    #endregion PageName_PageDetailOffenePosten

                    // Only New, Edit and Delete can be enabled here, all under the
                    // PersonenKorrespondenzIm scope. Print and Filter keep their reset state, so
                    // the filter label stays hidden.
                    case PageName_PageDetailVerknuepfteDateien:
                        
                        //loeschen llaub
                        if (UserAccessRights.HasUserRight(StandardScopes.PersonenKorrespondenzIm, UserAccessRights.Right.ChangeDelete,false))
                        {
                            CmdDeleteDetail.Enabled = true;
                        }
                        else
                        {
                            CmdDeleteDetail.Enabled = false;
                        }

                        if (UserAccessRights.HasUserRight(StandardScopes.PersonenKorrespondenzIm, UserAccessRights.Right.CreateViewChangeDelete,false))
                        {
                            CmdNewDetail.Enabled = true;
                            CmdEditDetail.Enabled = true;
                        }
                        else
                        {
                            CmdNewDetail.Enabled = false;
                            CmdEditDetail.Enabled = false;
                        }


                        break;
                }
            }
            finally
            {
                // Runs even when a rights check throws, so OkNavigatorDetail is never left with
                // its layout suspended.
                OkNavigatorDetail.ResumeLayout();
            }
        }

        #endregion Hilfsmethoden für die FormGestaltung




        /// <summary>
        /// Extends the tab-pages menu the base form builds. After the base items, a separator is
        /// added, followed by the eleven detail navigation items in the order listed. That order
        /// only sets how the items are displayed; which page an item opens comes from its Tag.
        /// </summary>
        protected override void AfterLastMainTabPagesItem()
        {
            //nach dieser bereits von basis definierten Linie werden menu Details angehängt

            base.AfterLastMainTabPagesItem();
            // The named separator divides the base form's entries from the detail entries that
            // follow.
            TabPagesMenu.DropDownItems.Add(CreateMenuSeparator("MasterDetailSeparator"));

            TabPagesMenu.DropDownItems.AddRange(
                new ToolStripItem[]
                    {
                        MenuItem_DetailStammdatenFremd,
                        MenuItem_DetailVorgaenge,
                        MenuItem_DetailKorrespondenz,
                        MenuItem_DetailUmsaetze,
                        MenuItem_DetailArtikel0,
                        MenuItem_DetailArtikel,
                        MenuItem_DetailKundenVonV,
                        MenuItem_DetailOffenePosten,
                        MenuItem_DetailStammdatenEigen,
                        MenuItem_DetailVerknuepfteDateien,
                        MenuItem_DetailAutos
                    });
        }


        /// <summary>
        /// The clicked item's Tag is read as an index into OkNavigatorDetail.Pages. The page is
        /// selected only when an entry exists at that index and is enabled; otherwise the click has
        /// no effect and the current page stays selected.
        /// </summary>
        private void OnDetailNavMenuItemClick(object sender, EventArgs e)
        {
            //Index to select;
            var index = (int)((OKToolStripMenuItem)sender).Tag;

            if (OkNavigatorDetail.Pages[index] != null && OkNavigatorDetail.Pages[index].Enabled)
            {
                OkNavigatorDetail.SelectedIndex = index;
            }
        }

        /// <summary>
        /// Hook the base form calls while building the action menu. At index 2, the copy-as-new
        /// command is added before the base implementation runs for that index, so it appears ahead
        /// of anything the base adds at that point.
        /// </summary>
        protected override void AfterAktionenItem(int Index)
        {
            if (Index == 2)
            {
                    AktionenMenu.DropDownItems.Add(CreateMenuItem(CmdNewAsCopy, "Aktionen"));
            }
            base.AfterAktionenItem(Index);
        }



        #region Settings, inkl. Farben und auch hier alle ControlEvents, etc, die aus perf.gruenden sonst im designer landen wuerden


        /// <summary>
        /// The base settings run first. PCS is then rebuilt from the current PluginColor, and only
        /// after that are the styles applied, because every ActiveStyle call below receives PCS.
        /// Calling this again restyles all listed controls with a fresh style object.
        /// </summary>
        protected override void CustomSettings()
        {
            base.CustomSettings();

            PCS = new PluginColorStyle(PluginColor);

            #region SetStyles

            // The detail navigator and the master-detail splitter are styled first, followed by
            // the rich text boxes, groups, grids and layout panels of the detail pages.
            OkNavigatorDetail.ActiveStyle(PCS);

            OkSplitContainerMasterDetail.ActiveStyle(PCS);


            RtfDetailEigenHauptdaten.ActiveStyle(PCS);
            RtfDetailEigenKonto.ActiveStyle(PCS);
            RtfDetailEigenZusaetze.ActiveStyle(PCS);
            RtfDetailFremdBemerkungen.ActiveStyle(PCS);
            RtfDetailFremdHauptdaten.ActiveStyle(PCS);
            RtfDetailFremdKonto.ActiveStyle(PCS);
            RtfDetailFremdLieferdaten.ActiveStyle(PCS);
            RtfDetailFremdZusaetze.ActiveStyle(PCS);
            RtfDetailKorrespondenz.ActiveStyle(PCS);
            RtfDetailKurzBrief.ActiveStyle(PCS);
            GFremdUmsaetze.ActiveStyle(PCS);
            GEigenLogo.ActiveStyle(PCS);

            DGVMainPersonenEigen.ActiveStyle(PCS);
            DGVMainPersonenFremd.ActiveStyle(PCS);

            DGVDetailArtikel.ActiveStyle(PCS);
            DGVDetailArtikel0.ActiveStyle(PCS);
            DGVDetailArtikel1.ActiveStyle(PCS);
            DGVDetailKorrespondenz.ActiveStyle(PCS);
            DGVDetailKundenVonV.ActiveStyle(PCS);
            DGVDetailOffenePosten.ActiveStyle(PCS);
            DGVDetailOffenePostenSimple.ActiveStyle(PCS);
            DGVDetailUmsaetze.ActiveStyle(PCS);
            DGVDetailVerknuepfteDateien.ActiveStyle(PCS);
            DGVDetailVorgaenge.ActiveStyle(PCS);
            DGVDetailOffenePostenSimple.ActiveStyle(PCS);
            DGVDetailVerknuepfteDateien.ActiveStyle(PCS);
            DGVDetailAutos.ActiveStyle(PCS);

            LPDetailKorrespondenz.ActiveStyle(PCS);
            LPDetailStammdatenEigen.ActiveStyle(PCS);
            LPDetailStammdatenFremd.ActiveStyle(PCS);

            // The main content navigator uses the ActiveStyleContent variant rather than
            // ActiveStyle, unlike every other control in this method.
            OkNavigatorContent.ActiveStyleContent(PCS);




            BtnFilterDetail.ActiveStyle(PCS);

            #endregion SetStyles
        }

        /// <summary>
        /// Chooses between two button-bar layouts and then sets the tab order to match the buttons'
        /// visible order.
        /// </summary>
        protected override void InitializeNavigation()
        {
            // Exact, case-sensitive string comparison: only the value "Grundeinstellung" selects
            // the short OK/Cancel bar, and any other value, including null, gets the full bar.
            if (ConfigIdP == "Grundeinstellung") // nur die Kurzform
            {
                base.InitializeNavigation(OkPanelButtonBar, new Control[] { OkButtonOK, OkButtonCancel });

                OkButtonOK.TabIndex = 0;
                OkButtonCancel.TabIndex = 1;
            }
            else
            {
                // Each array position sets where a button sits in the bar, and the null entries
                // are passed through to the base method in their positions. The eight non-null
                // buttons receive tab indices 0 to 7 below, in the same order as they appear in
                // the array.
                base.InitializeNavigation(OkPanelButtonBar,
                    new Control[]
                        {
                            OkButtonClose, null, null, null,
                            OkButtonNewSplit, OkButtonEdit, OkButtonDelete, null,
                            OkBtnSetEigenAsStandard, null,
                            OkButtonPrintSplit, null,
                            OkButtonSortSplit, OkButtonFilterSplit
                        });

                OkButtonClose.TabIndex = 0;
                OkButtonNewSplit.TabIndex = 1;
                OkButtonEdit.TabIndex = 2;
                OkButtonDelete.TabIndex = 3;
                OkBtnSetEigenAsStandard.TabIndex = 4;
                OkButtonPrintSplit.TabIndex = 5;
                OkButtonSortSplit.TabIndex = 6;
                OkButtonFilterSplit.TabIndex = 7;
            }
        }

        #endregion Settings, inkl. Farben und auch hier alle ControlEvents, etc, die aus perf.gruenden sonst im designer landen wuerden
    }
}
