/*
 * Fits the detail tabs of the person management form to the user's rights, widens the master-data
 * layouts as the form grows, and wires the detail pages to on-demand data loading. Each
 * AdjustLayout_ method either sizes a tab's grid to sit between the top padding and the footer
 * panel PanelFuss, or covers the tab with a notice label and hides PanelFuss. When the master page
 * changes, CleanupPageContents_PostStoreSelections saves the selected detail page in
 * PageKeyToActualDetailPage and suspends detail selection. AdjustPageContents_PostShown then reads
 * that entry back, resumes selection and triggers a refresh. InitOnDemandDetailDataHandler
 * registers which grid and key column feed each page, and RefreshOnDemandDetailData sends each
 * refresh to the loader for the named detail page.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Drawing;

using System.Windows.Forms;
using System.Media;
using IxvoTia.OfficeKit;
using IxvoTia.OfficeKit.Krypton.Navigator;
using static IxvoTia.OfficeKit.UserAccessRights;
using IxvoTia.Wo5.Constants;


using IxvoTia.Wo5.GUITools;
using System.Data.OleDb;
using IxvoTia.OfficeKit.GUIBase.BaseForms;

namespace IxvoTia.Wo5.Personen
{
    public sealed partial class PersonVerwaltung : Wo5MasterDetailFiltered
    {
        #region Page anpassen
        /// <summary>
        /// With the Create right on orders, the revenue grid fills the page between its top padding
        /// and the footer height. Example: page height 500, top padding 10 and PanelFuss height 40
        /// put the grid at y = 10 with height 450. Without that right, a notice label replaces the
        /// grid.
        /// </summary>
        private void AdjustLayout_PageDetailUmsaetze()
        {
            // Several size and visibility properties change below, so layout is suspended to run
            // only once, and the finally block resumes it even if a step throws.
            // ResumeLayout(false) does not force an immediate layout pass.
            this.SuspendLayout();
            try
            {
                if (UserAccessRights.HasUserRight(StandardScopes.Auftrag, OfficeKit.UserAccessRights.Right.Create))
                {

                    DetailUmsaetzeLbl.Visible = false;
                    DGVDetailUmsaetze.Location = new Point(0, PageDetailUmsaetze.Padding.Top);
                    DGVDetailUmsaetze.Height = this.PageDetailUmsaetze.Height - this.PanelFuss.Height - this.PageDetailUmsaetze.Padding.Top;
                    DGVDetailUmsaetze.Width = this.PageDetailUmsaetze.Width;

                    // The size is set once here, and anchoring on all four sides lets the grid
                    // stretch with the page on later resizes.
                    DGVDetailUmsaetze.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                }
                else
                {
                    DetailUmsaetzeLbl.Visible = true;
                    // Docked with Fill, the label covers the whole page, and the grid height is
                    // set to zero so that no empty grid shows beside it.
                    DetailUmsaetzeLbl.Dock = DockStyle.Fill;
                    DetailUmsaetzeLbl.Text = "Die Umsätze können mit den aktuellen Benutzerrechten nicht eingesehen werden.";

                    this.DGVDetailUmsaetze.Height = 0;
                    // PanelFuss is one control shared by all detail pages, and none of these
                    // methods sets it visible again.
                    this.PanelFuss.Visible = false;
                }
            }
            finally { this.ResumeLayout(false); }
        }

        /// <summary>
        /// Uses the same layout as the revenue page, but it is gated by the Read right on orders.
        /// </summary>
        private void AdjustLayout_PageDetailVorgaenge()
        {
            this.SuspendLayout();
            try
            {
                if (UserAccessRights.HasUserRight(StandardScopes.Auftrag, OfficeKit.UserAccessRights.Right.Read))
                {
                    DetailVorgaengeLbl.Visible = false;
                    DGVDetailVorgaenge.Location = new Point(0, PageDetailVorgaenge.Padding.Top);
                    DGVDetailVorgaenge.Height = this.PageDetailVorgaenge.Height - this.PanelFuss.Height - this.PageDetailVorgaenge.Padding.Top;
                    DGVDetailVorgaenge.Width = this.PageDetailVorgaenge.Width;

                    DGVDetailVorgaenge.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                }
                else
                {
                    DetailVorgaengeLbl.Visible = true;
                    DetailVorgaengeLbl.Dock = DockStyle.Fill;
                    DetailVorgaengeLbl.Text = "Die Aufträge können mit den aktuellen Benutzerrechten nicht eingesehen werden.";

                    this.DGVDetailVorgaenge.Height = 0;
                    this.PanelFuss.Visible = false;
                }
            }
            finally { this.ResumeLayout(false); }
        }

        /// <summary>
        /// Gated by the Read right on own customers. In the denied branch, the height of the whole
        /// tab page is set to zero rather than the grid's height.
        /// </summary>
        private void AdjustLayout_PageDetailArtikel0()
        {
            this.SuspendLayout();
            try
            {
                if (UserAccessRights.HasUserRight(StandardScopes.eigeneKunden, OfficeKit.UserAccessRights.Right.Read))
                {
                    DetailArtikel0Lbl.Visible = false;
                    DGVDetailArtikel0.Location = new Point(0, PageDetailArtikel0.Padding.Top);
                    DGVDetailArtikel0.Height = this.PageDetailArtikel0.Height - this.PanelFuss.Height - this.PageDetailArtikel0.Padding.Top;
                    DGVDetailArtikel0.Width = this.PageDetailArtikel0.Width;

                    DGVDetailArtikel0.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                }
                else
                {
                    DetailArtikel0Lbl.Visible = true;
                    DetailArtikel0Lbl.Dock = DockStyle.Fill;
                    DetailArtikel0Lbl.Text = "Die dem Kunden angebotenen Artikel können mit den aktuellen Benutzerrechten nicht eingesehen werden.";

                    this.PageDetailArtikel0.Height = 0;
                    this.PanelFuss.Visible = false;
                }
            }
            finally { this.ResumeLayout(false); }
        }

        /// <summary>
        /// Chooses which right to check by the master page that is currently selected. The customer
        /// page needs read access to own customers, and every other master page needs read access
        /// to own suppliers.
        /// </summary>
        private void AdjustLayout_PageDetailArtikel()
        {
            this.SuspendLayout();
            try
            {
                // The starting value true is always overwritten by one of the two right checks
                // below.
                bool hasRights = true;
                // The match against PageName_Kunden is exact. The Vertreter, Lieferanten and Eigen
                // pages all take the supplier branch.
                var isKunde = this.OkNavigatorContent.SelectedPage.Name == PageName_Kunden;
                if (isKunde)
                    hasRights = UserAccessRights.HasUserRight(StandardScopes.eigeneKunden, OfficeKit.UserAccessRights.Right.Read);
                else
                    hasRights = UserAccessRights.HasUserRight(StandardScopes.eigeneLieferanten, OfficeKit.UserAccessRights.Right.Read);

                if (hasRights)
                {
                    DetailArtikelLbl.Visible = false;
                    // DGVDetailArtikel is sized only on the customer page, but DGVDetailArtikel1
                    // is sized in both cases.
                    if (isKunde)
                    {
                        DGVDetailArtikel.Location = new Point(0, PageDetailArtikel.Padding.Top);
                        DGVDetailArtikel.Height = this.PageDetailArtikel.Height - this.PanelFuss.Height - this.PageDetailArtikel.Padding.Top;
                        DGVDetailArtikel.Width = this.PageDetailArtikel.Width;

                        DGVDetailArtikel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                    }
                    DGVDetailArtikel1.Location = new Point(0, PageDetailArtikel.Padding.Top);
                    DGVDetailArtikel1.Height = this.PageDetailArtikel.Height - this.PanelFuss.Height - this.PageDetailArtikel.Padding.Top;
                    DGVDetailArtikel1.Width = this.PageDetailArtikel.Width;

                    DGVDetailArtikel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                }
                else
                {
                    DetailArtikelLbl.Visible = true;
                    DetailArtikelLbl.Dock = DockStyle.Fill;
                    // The notice text names customers or suppliers, matching the right that was
                    // checked above.
                    if (isKunde)
                        DetailArtikelLbl.Text = "Die vom Kunden gekauften Artikel können mit den aktuellen Benutzerrechten nicht eingesehen werden.";
                    else
                        DetailArtikelLbl.Text = "Die Artikel des Lieferanten können mit den aktuellen Benutzerrechten nicht eingesehen werden.";

                    this.PageDetailArtikel.Height = 0;
                    this.PanelFuss.Visible = false;
                }
            }
            finally { this.ResumeLayout(false); }
        }

        /// <summary>
        /// The cars page is gated by the Read right on orders, like the orders page.
        /// </summary>
        private void AdjustLayout_PageDetailAutos()
        {
            this.SuspendLayout();
            try
            {
                if (UserAccessRights.HasUserRight(StandardScopes.Auftrag, OfficeKit.UserAccessRights.Right.Read))
                {
                    DetailAutosLbl.Visible = false;
                    DGVDetailAutos.Location = new Point(0, PageDetailAutos.Padding.Top);
                    DGVDetailAutos.Height = this.PageDetailAutos.Height - this.PanelFuss.Height - this.PageDetailAutos.Padding.Top;
                    DGVDetailAutos.Width = this.PageDetailAutos.Width;

                    DGVDetailAutos.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                }
                else
                {
                    DetailAutosLbl.Visible = true;
                    DetailAutosLbl.Dock = DockStyle.Fill;
                    DetailAutosLbl.Text = "Die zugeordneten Autos können mit den aktuellen Benutzerrechten nicht eingesehen werden.";

                    this.DGVDetailAutos.Height = 0;
                    this.PanelFuss.Visible = false;
                }
            }
            finally { this.ResumeLayout(false); }
        }

        /// <summary>
        /// The page for a representative's customers is gated by the Read right on own customers.
        /// </summary>
        private void AdjustLayout_PageDetailKundenVonV()
        {
            this.SuspendLayout();
            try
            {
                if (UserAccessRights.HasUserRight(StandardScopes.eigeneKunden, OfficeKit.UserAccessRights.Right.Read))
                {
                    DetailKundenVonVLbl.Visible = false;
                    DGVDetailKundenVonV.Location = new Point(0, PageDetailKundenVonV.Padding.Top);
                    DGVDetailKundenVonV.Height = this.PageDetailKundenVonV.Height - this.PanelFuss.Height - this.PageDetailKundenVonV.Padding.Top;
                    DGVDetailKundenVonV.Width = this.PageDetailKundenVonV.Width;

                    DGVDetailKundenVonV.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                }
                else
                {
                    DetailKundenVonVLbl.Visible = true;
                    DetailKundenVonVLbl.Dock = DockStyle.Fill;
                    DetailKundenVonVLbl.Text = "Die Kunden des Vertreters können mit den aktuellen Benutzerrechten nicht eingesehen werden.";

                    this.DGVDetailKundenVonV.Height = 0;
                    this.PanelFuss.Visible = false;
                }
            }
            finally { this.ResumeLayout(false); }
        }

        /// <summary>
        /// Needs full Crud rights on all files. Here the grid is filled by docking rather than by a
        /// computed size.
        /// </summary>
        private void AdjustLayout_PageDetailVerknuepfteDateien()
        {
            this.SuspendLayout();
            try
            {
                if (UserAccessRights.HasUserRight(StandardScopes.AlleDateien, OfficeKit.UserAccessRights.Right.Crud))
                {
                    DetailVerknuepfteDateienLbl.Visible = false;
                    DGVDetailVerknuepfteDateien.Dock = DockStyle.Fill;
                }
                else
                {
                    // While a control is docked with Fill, its parent sets its size, so the grid
                    // is undocked first. Otherwise the height of zero set below would not take
                    // effect.
                    DGVDetailVerknuepfteDateien.Dock = DockStyle.None;

                    DetailVerknuepfteDateienLbl.Visible = true;
                    DetailVerknuepfteDateienLbl.Dock = DockStyle.Fill;
                    DetailVerknuepfteDateienLbl.Text = "Fehlende Benutzerrechte.";

                    DGVDetailVerknuepfteDateien.Height = 0;
                    this.PanelFuss.Visible = false;
                }
            }
            finally { this.ResumeLayout(false); }
        }
        #endregion

        /// <summary>
        /// Once the form is at least as wide as OptimizedResolution, the extra width is split
        /// evenly between columns 0 and 4 of both master-data layout panels. Example: a width of
        /// 1400 against 1200 gives 200, so each side column gets 100. Below that width nothing
        /// changes, and the columns keep their last values.
        /// </summary>
        private void OkNavigatorDetail_SizeChanged(object sender, EventArgs e)
        {
            this.OkNavigatorDetail.SuspendLayout();
            try
            {
                if (this.Width >= OptimizedResolution.Width)
                {
                    // This uses the width of the form itself, not the navigator that raised the
                    // event.
                    int newWidth = this.Width - OptimizedResolution.Width;

                    // A layout panel that has not been created yet is skipped.
                    if (this.LPDetailStammdatenEigen != null)
                    {
                        // Integer division drops an odd pixel: a surplus of 201 gives 100 to each
                        // column. Each panel needs at least five column styles, or indexing column
                        // 4 throws.
                        this.LPDetailStammdatenEigen.ColumnStyles[0].Width = newWidth / 2;
                        this.LPDetailStammdatenEigen.ColumnStyles[4].Width = newWidth / 2;
                    }
                    if (this.LPDetailStammdatenFremd != null)
                    {
                        this.LPDetailStammdatenFremd.ColumnStyles[0].Width = newWidth / 2;
                        this.LPDetailStammdatenFremd.ColumnStyles[4].Width = newWidth / 2;
                    }
                }
            }
            finally { this.OkNavigatorDetail.ResumeLayout(false); }
        }

        #region Allgemein

        /// <summary>
        /// imm Masterpage etwas löschen, was im Detail angezeigt wird
        /// </summary>
        /// <param name="ActualPage">Aktuell vorhandene Detail-Page</param>
        /// <param name="PageToShow">Detail-Page die angezeigt/ausgefüllt werden soll</param>
        protected override void CleanupPageContents_PostStoreSelections(KryptonPage ActualPage, KryptonPage PageToShow)
        {
            // The entry is saved only when the master page really changes. It records which detail
            // page was open under the outgoing master page, keyed by that page's name.
            if (ActualPage != null && ActualPage != PageToShow)
                this.PageKeyToActualDetailPage[ActualPage.Name] = this.OkNavigatorDetail.SelectedPage;


            // Detail selection stays suspended until AdjustPageContents_PostShown calls
            // ResumeSelect. That stops the navigator from reacting to selections while the new
            // master page is being prepared.
            OkNavigatorDetail.SuspendSelect();
            UpdateOnDemandDetailDataHandler(PageToShow.Name);

            // The base cleanup runs only after the selection has been saved and suspended.
            base.CleanupPageContents_PostStoreSelections(ActualPage, PageToShow);
        }

        /// <summary>
        /// im Detail etwas ausblenden, was im Masterpage angezeigt wird
        /// </summary>
        /// <param name="PageToShow"></param>
        /// <param name="GridsToPaint"></param>
        protected override void AdjustPageContents_PostShown(KryptonPage PageToShow, List<GridSelectionRestoreInfos> GridsToPaint)
        {
            // The base method runs first, so the master page is fully shown before detail
            // selection resumes.
            base.AdjustPageContents_PostShown(PageToShow, GridsToPaint);

            KryptonPage nextPage;
            //restore last shown detailpage in current page
            if (this.PageKeyToActualDetailPage.TryGetValue(PageToShow.Name, out nextPage))
            {
                if (nextPage != null)
                {
                    OkNavigatorDetail.ResumeSelect(nextPage);
                    UpdateOnDemandDetailDataHandler(TriggerTyp.ActualDetailPage, RefreshData.Always, nextPage.Name);
                }
                else
                {
                    OkNavigatorDetail.ResumeSelect();
                    //trigger update of first detailpage
                    UpdateOnDemandDetailDataHandler(TriggerTyp.ActualMasterPage, RefreshData.Always, PageToShow.Name);
                }
            }
            else
            {
                OkNavigatorDetail.ResumeSelect();
            }

            // The extra buttons are set only after the selection has settled, so they match the
            // final detail and master pages.
            SetAdditionalDetailButtons(OkNavigatorDetail.SelectedPage.Name);
            SetAdditionalMainButtons(OkNavigatorContent.SelectedPage.Name);
        }

        /// <summary>
        /// Festlegen, welche Seite beim ersten Öffnen angezeigt wird.
        /// </summary>
        /// <param name="ConfigId"></param>
        /// <param name="FoundPage"></param>
        /// <returns></returns>
        protected override KryptonPage GetFinishInitPage(string ConfigId, ref bool FoundPage)
        {
            // On first opening, ConfigId is ignored and the start page comes from StartPageMaster.
            // Later calls return the current page and leave FoundPage unchanged.
            if (this.ActualPage == null)
                return base.GetFinishInitPage(this.StartPageMaster, ref FoundPage);
            else
                return base.ActualPage;
        }
        #endregion

        /// <summary>
        /// Reloading von Detailpages oder Initialisierung
        /// </summary>
        protected override void InitOnDemandDetailDataHandler()
        {
            // Three master pages share the external-persons grid, and only the Eigen page uses the
            // own-persons grid. The ordinal comparer means page names must match exactly,
            // including case.
            var detailPageNameToGrid = new Dictionary<string, OKGrid>(StringComparer.Ordinal)
            {
                { PageName_Kunden, this.DGVMainPersonenFremd },
                { PageName_Vertreter, this.DGVMainPersonenFremd },
                { PageName_Lieferanten, this.DGVMainPersonenFremd},

                { PageName_Eigen, this.DGVMainPersonenEigen}
            };

            // Every detail page uses the person ID column as its key, so each detail query follows
            // the ID of the person selected in the master grid.
            var idsInfos = new Dictionary<string, DetailPage>(StringComparer.Ordinal)
            {
                { PageName_PageDetailStammdatenFremd, new DetailPage(Col_ColumnName_PersonID)},
                { PageName_PageDetailKorrespondenz, new DetailPage(Col_ColumnName_PersonID)},
                { PageName_PageDetailVorgaenge, new DetailPage(Col_ColumnName_PersonID)},
                { PageName_PageDetailUmsaetze, new DetailPage(Col_ColumnName_PersonID)},
                { PageName_PageDetailArtikel0, new DetailPage(Col_ColumnName_PersonID)},
                { PageName_PageDetailArtikel, new DetailPage(Col_ColumnName_PersonID)},
                { PageName_PageDetailKundenVonV, new DetailPage(Col_ColumnName_PersonID)},
                { PageName_PageDetailOffenePosten, new DetailPage(Col_ColumnName_PersonID)},
                { PageName_PageDetailStammdatenEigen, new DetailPage(Col_ColumnName_PersonID)},
                { PageName_PageDetailVerknuepfteDateien, new DetailPage(Col_ColumnName_PersonID)},
                { PageName_PageDetailAutos, new DetailPage(Col_ColumnName_PersonID)},
            };

            // The base class receives both maps and the detail navigator whose pages it loads on
            // demand.
            base.InitOnDemandDetailDataHandler(detailPageNameToGrid, idsInfos, OkNavigatorDetail);
        }

        /// <summary>
        /// Sends the refresh to the loader for the named detail page. A name that matches no case
        /// loads nothing.
        /// </summary>
        protected override void RefreshOnDemandDetailData(string detailPageName, DataRowView dataRowView, int masterID, RefreshData refreshData)
        {
            switch (detailPageName)
            {
                case PageName_PageDetailStammdatenEigen: RefreshDetailStammDatenEigenAndAttach(dataRowView, masterID); break;
                // The external master-data page also refreshes the open items, so that data is
                // current on both pages.
                case PageName_PageDetailStammdatenFremd:
                    RefreshDetailStammDatenFremdAndAttach(dataRowView, masterID);
                    RefreshDetailOffenePostenAndAttach(dataRowView, masterID);
                    break;
                case PageName_PageDetailKorrespondenz: RefreshDetailKorrespondenzAndAttach(dataRowView, masterID); break;
                case PageName_PageDetailVorgaenge: RefreshDetailVorgaengeAndAttach(dataRowView, masterID); break;
                case PageName_PageDetailUmsaetze: RefreshDetailUmsaetzeAndAttach(dataRowView, masterID); break;
                case PageName_PageDetailArtikel0: RefreshDetailArtikel0AndAttach(dataRowView, masterID); break;
                case PageName_PageDetailArtikel: RefreshDetailArtikelAndAttach(dataRowView, masterID); break;
                case PageName_PageDetailKundenVonV: RefreshDetailKundeVonVAndAttach(dataRowView, masterID); break;
                case PageName_PageDetailOffenePosten: RefreshDetailOffenePostenAndAttach(dataRowView, masterID); break;
                case PageName_PageDetailVerknuepfteDateien: RefreshDetailVerknuepfteDateien(dataRowView, masterID); break;
                case PageName_PageDetailAutos: RefreshDetailAutosAndAttach(dataRowView, masterID); break;
            }
            // Runs after every refresh, including names that matched no case.
            HandleFilterChanges(null, false, null);
        }
    }
}
