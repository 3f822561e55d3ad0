/*
 * Sets up the person management master-detail form and its layout. Initialize reads ConfigIdF to
 * pick the starting master page and that page's first detail page. It then builds the detail menu
 * items and the preselections: two fixed ones plus one for each visible, non-deleted group row
 * read from the database. Next it binds data set keys to tables and grids and registers four page
 * definitions, each with its data sources and the components it shows, and only then calls
 * base.Initialize. The layout methods fit the detail navigator into the lower split panel, and
 * swap the open-items grids for a message label when the user lacks the Manage right in the
 * Buchhaltung scope.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Krypton.Navigator;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUITools;
using static IxvoTia.Wo5.GUITools.OKPreselectBar;


namespace IxvoTia.Wo5.Personen
{
    public sealed partial class PersonVerwaltung:Wo5MasterDetailFiltered
    {
        protected override void Initialize()
        {
            // Only ConfigIdF decides StartPageMaster and the detail page opened first for it. For
            // example, "ArtikelEinesLieferantenAusMahnung" gives PageName_Lieferanten with
            // PageDetailArtikel.
            switch(base.ConfigIdF)
            {
                case "AutosEinesKunden":
                    StartPageMaster = PageName_Kunden;
                    PageKeyToActualDetailPage[StartPageMaster] = PageDetailAutos;
                    break;
                case "ArtikelbezugEinesKundenAusArtikel":
                case "ArtikelbezugEinesKundenAusMahnung":
                    StartPageMaster = PageName_Kunden;
                    PageKeyToActualDetailPage[StartPageMaster] = PageDetailArtikel;
                    break;
                case "ArtikelEinesLieferantenAusArtikel":
                case "ArtikelEinesLieferantenAusMahnung":
                    StartPageMaster = PageName_Lieferanten;
                    PageKeyToActualDetailPage[StartPageMaster] = PageDetailArtikel;
                    break;
                case "ArtikelEinesVertretersAusArtikel":
                case "ArtikelEinesVertretersAusMahnung":
                    StartPageMaster = PageName_Vertreter;
                    PageKeyToActualDetailPage[StartPageMaster] = PageDetailStammdatenFremd;
                    break;
                case "EigeneKonten":
                // The page name constant is also accepted as a config id, so both "EigeneKonten"
                // and PageName_Eigen open the own-address page.
                case PageName_Eigen:
                    StartPageMaster = PageName_Eigen;
                    PageKeyToActualDetailPage[StartPageMaster] = PageDetailStammdatenEigen;
                    break;
                case PageName_Kunden:
                case "FremdeKonten":
                    StartPageMaster = PageName_Kunden;
                    PageKeyToActualDetailPage[StartPageMaster] = PageDetailStammdatenFremd;
                    break;
                // Unknown ids, and a null ConfigIdF (a string switch with no null case falls to
                // default), get the same result as the PageName_Kunden case.
                default:
                    StartPageMaster = PageName_Kunden;
                    PageKeyToActualDetailPage[StartPageMaster] = PageDetailStammdatenFremd;
                    break;
            }

            // All items share the "DetailPositions" group; the Tag is the page's index in the
            // detail navigator, which OnDetailNavMenuItemClick selects.
            MenuItem_DetailStammdatenFremd = CreateMenuItem("DetailPositions", PageDetailStammdatenFremd.Text, OnDetailNavMenuItemClick, OkNavigatorDetail.Pages.IndexOf(PageDetailStammdatenFremd));
            MenuItem_DetailVorgaenge = CreateMenuItem("DetailPositions", PageDetailVorgaenge.Text, OnDetailNavMenuItemClick, OkNavigatorDetail.Pages.IndexOf(PageDetailVorgaenge));
            MenuItem_DetailKorrespondenz = CreateMenuItem("DetailPositions", PageDetailKorrespondenz.Text, OnDetailNavMenuItemClick, OkNavigatorDetail.Pages.IndexOf(PageDetailKorrespondenz));
            MenuItem_DetailUmsaetze = CreateMenuItem("DetailPositions", PageDetailUmsaetze.Text, OnDetailNavMenuItemClick, OkNavigatorDetail.Pages.IndexOf(PageDetailUmsaetze));
            MenuItem_DetailArtikel0 = CreateMenuItem("DetailPositions", PageDetailArtikel0.Text, OnDetailNavMenuItemClick, OkNavigatorDetail.Pages.IndexOf(PageDetailArtikel0));
            MenuItem_DetailArtikel = CreateMenuItem("DetailPositions", PageDetailArtikel.Text, OnDetailNavMenuItemClick, OkNavigatorDetail.Pages.IndexOf(PageDetailArtikel));
            MenuItem_DetailKundenVonV = CreateMenuItem("DetailPositions", PageDetailKundenVonV.Text, OnDetailNavMenuItemClick, OkNavigatorDetail.Pages.IndexOf(PageDetailKundenVonV));
            MenuItem_DetailOffenePosten = CreateMenuItem("DetailPositions", PageDetailOffenePosten.Text, OnDetailNavMenuItemClick, OkNavigatorDetail.Pages.IndexOf(PageDetailOffenePosten));
            MenuItem_DetailStammdatenEigen = CreateMenuItem("DetailPositions", PageDetailStammdatenEigen.Text, OnDetailNavMenuItemClick, OkNavigatorDetail.Pages.IndexOf(PageDetailStammdatenEigen));
            MenuItem_DetailVerknuepfteDateien = CreateMenuItem("DetailPositions", PageDetailVerknuepfteDateien.Text, OnDetailNavMenuItemClick, OkNavigatorDetail.Pages.IndexOf(PageDetailVerknuepfteDateien));
            MenuItem_DetailAutos = CreateMenuItem("DetailPositions", PageDetailAutos.Text, OnDetailNavMenuItemClick, OkNavigatorDetail.Pages.IndexOf(PageDetailAutos));


            // The two fixed preselections are added to the list before any group entry, so the
            // group preselections always start at position 2.
            Preselection pre1 = new Preselection("Alle Fremdadressen");
            pre1.WhereConditions.Add(DataSetKey_PersonenFremd, AllePersonen);

            Preselection pre2 = new Preselection("Keine Fremdadressen");
            pre2.WhereConditions.Add(DataSetKey_PersonenFremd, NoPersonen);

            // The {0} placeholder receives the rendered condition below; ORDER BY Bezeichnung
            // makes the group preselections appear sorted by name.
            sqlSelect = "SELECT TPersonGruppe_FixedChoice.PersonGruppe_FixedChoiceID, TPersonGruppe_FixedChoice.Bezeichnung FROM TPersonGruppe_FixedChoice WHERE {0} ORDER BY TPersonGruppe_FixedChoice.Bezeichnung;";
            // Keeps only group rows whose Visible bit is true AND whose Geloescht bit is false.
            OfficeKit.Data.Conditions.Logic.AND cond = new OfficeKit.Data.Conditions.Logic.AND(new OfficeKit.Data.Conditions.Compare.EQUAL<OfficeKit.Data.Conditions.Objects.eBit>(new OfficeKit.Data.Conditions.Objects.FULLYQUALIFIEDFIELD<OfficeKit.Data.Conditions.Objects.eBit>("TPersonGruppe_FixedChoice", "Visible"), OfficeKit.Data.Conditions.Objects.CONST_LITERAL.TRUE_BIT), new OfficeKit.Data.Conditions.Compare.EQUAL<OfficeKit.Data.Conditions.Objects.eBit>(new OfficeKit.Data.Conditions.Objects.FULLYQUALIFIEDFIELD<OfficeKit.Data.Conditions.Objects.eBit>("TPersonGruppe_FixedChoice", "Geloescht"), OfficeKit.Data.Conditions.Objects.CONST_LITERAL.FALSE_BIT));

            // dt, sqlSelect and dbAH are assigned here without being declared, so they are class
            // fields and keep these values after Initialize returns.
            dt = new DataTable("PreInfo");
            // The access object is created only when none exists yet; an existing dbAH is reused.
            if(dbAH == null)
            {
                dbAH = OfficeKit.Plugin.DbManager.CreateMainDbAccess("PV_shared(InitEditCall)");
            }
            // RenderSqlCondition turns cond into SQL text for the current database type, and
            // string.Format inserts it into the WHERE clause before the table is filled.
            dbAH.FillTable(dt, string.Format(sqlSelect, OfficeKit.Data.DbAccessHelpers.RenderSqlCondition(dbAH.GetDbType(), new StringBuilder(), cond)));
            IList<Preselection> pres = new List<Preselection>();
            pres.Add(pre1);
            pres.Add(pre2);
            // Each group row becomes one preselection. A row with id 4 and Bezeichnung "A" gives
            // "Gruppe: A" with the condition Gruppe = 4 on the foreign-person data set. If the
            // query returns no rows, only the two fixed entries remain. The (int) unboxing cast
            // throws if the id value is not a boxed int, for example DBNull.
            for(int i = 0; i < dt.Rows.Count; i++)
            {
                OfficeKit.Data.Conditions.SqlConditionObject<bool> cond1 = new OfficeKit.Data.Conditions.Compare.EQUAL<int>(Gruppe, new OfficeKit.Data.Conditions.Objects.LITERAL<int>((int)dt.Rows[i][Col_ColumnName_PersonGruppe_FixedChoiceID]));
                Preselection preseli = new Preselection("Gruppe: " + dt.Rows[i]["Bezeichnung"].ToString());
                preseli.WhereConditions.Add(DataSetKey_PersonenFremd, cond1);
                pres.Add(preseli);
            }

            // The preselect bar gets the whole list as an array, fixed entries first, with 0 as
            // the first SessionInfo argument.
            OkPreselectBarMaster.SessionState = new SessionInfo(0, pres.ToArray());


            // Each binding ties a data set key to a table name and the grid that displays it. The
            // literal keys "Umsätze" and "KundenVonV" must match the literals used in the
            // PageSource entries below exactly.
            Add_DataSetBinding(DataSetKey_PersonenFremd, "TPerson", DGVMainPersonenFremd);

            Add_DataSetBinding(DataSetKey_Vorgaenge, "TVorgang", DGVDetailVorgaenge);
            Add_DataSetBinding(DataSetKey_Korrespondenz, "TKorrespondenz", DGVDetailKorrespondenz);
            Add_DataSetBinding("Umsätze", "TVorgang", DGVDetailUmsaetze);
            Add_DataSetBinding("KundenVonV", "TPerson", DGVDetailKundenVonV);
            Add_DataSetBinding(DataSetKey_OffenePosten, "TVorgang", DGVDetailOffenePosten);
            Add_DataSetBinding(DataSetKey_ArtikelMitAllenPreisen, "TArtikel", DGVDetailArtikel);
            Add_DataSetBinding(DataSetKey_ArtikelMitAllenPreisen0, "Artikel", DGVDetailArtikel0);
            Add_DataSetBinding(DataSetKey_ArtikelMitAllenPreisen1, "TArtikel", DGVDetailArtikel1);
            Add_DataSetBinding(DataSetKey_PersonenEigen, "TPerson", DGVMainPersonenEigen);


            // These components belong to the PageName_Kunden definition. It is the only set
            // containing the Artikel0 grid, page and menu item, and the only one listing
            // PageDetailAutos.
            IComponent[] g_MasterPeopleControls = new IComponent[]
            {
                DGVMainPersonenFremd,

                DGVDetailVorgaenge, DGVDetailKorrespondenz, DGVDetailUmsaetze, DGVDetailArtikel0, DGVDetailArtikel, DGVDetailOffenePosten, DGVDetailOffenePostenSimple, DGVDetailVerknuepfteDateien, DGVDetailAutos,

                PageDetailStammdatenFremd,
                PageDetailVorgaenge,
                PageDetailKorrespondenz,
                PageDetailUmsaetze,
                PageDetailArtikel0,
                PageDetailArtikel,
                PageDetailAutos,
                PageDetailOffenePosten,
                PageDetailVerknuepfteDateien,
                MenuItem_DetailStammdatenFremd,
                MenuItem_DetailVorgaenge,
                MenuItem_DetailKorrespondenz,
                MenuItem_DetailUmsaetze,
                MenuItem_DetailArtikel0,
                MenuItem_DetailArtikel,
                MenuItem_DetailOffenePosten,
                MenuItem_DetailAutos,
                OkPreselectBarMaster,
                CmdFilterDropDown,
                CmdFilterDetail
            };

            // These components belong to the PageName_Lieferanten definition. It shows
            // DGVDetailArtikel1 on PageDetailArtikel and has no Artikel0 or KundenVonV entries.
            IComponent[] g_MasterPeopleCustomerControls = new IComponent[]
            {
                DGVMainPersonenFremd,

                DGVDetailVorgaenge, DGVDetailKorrespondenz, DGVDetailUmsaetze, DGVDetailArtikel1, DGVDetailOffenePosten, DGVDetailOffenePostenSimple, DGVDetailVerknuepfteDateien, DGVDetailAutos,

                PageDetailStammdatenFremd,
                PageDetailVorgaenge,
                PageDetailKorrespondenz,
                PageDetailUmsaetze,
                PageDetailArtikel,
                PageDetailOffenePosten,
                PageDetailVerknuepfteDateien,
                MenuItem_DetailStammdatenFremd,
                MenuItem_DetailVorgaenge,
                MenuItem_DetailKorrespondenz,
                MenuItem_DetailUmsaetze,
                MenuItem_DetailArtikel,
                MenuItem_DetailOffenePosten,
                MenuItem_DetailAutos,
                OkPreselectBarMaster,
                CmdFilterDropDown,
                CmdFilterDetail
            };

            // These components belong to the PageName_Vertreter definition. It is the only set
            // with the KundenVonV grid, page and menu item, and it has no article grids.
            IComponent[] g_MasterPeopleVendorControls = new IComponent[]
            {
                DGVMainPersonenFremd,

                DGVDetailVorgaenge, DGVDetailKorrespondenz, DGVDetailUmsaetze, DGVDetailKundenVonV, DGVDetailOffenePosten, DGVDetailOffenePostenSimple, DGVDetailVerknuepfteDateien, DGVDetailAutos,

                PageDetailStammdatenFremd,
                PageDetailVorgaenge,
                PageDetailKorrespondenz,
                PageDetailUmsaetze,
                PageDetailKundenVonV,
                PageDetailOffenePosten,
                PageDetailVerknuepfteDateien,
                MenuItem_DetailStammdatenFremd,
                MenuItem_DetailVorgaenge,
                MenuItem_DetailKorrespondenz,
                MenuItem_DetailUmsaetze,
                MenuItem_DetailKundenVonV,
                MenuItem_DetailOffenePosten,
                MenuItem_DetailAutos,
                OkPreselectBarMaster,
                CmdFilterDropDown,
                CmdFilterDetail
            };

            // The own-address page lists only its grid, its master data page and menu item, and
            // CmdSetEigenAsStandard. The preselect bar and filter commands are not part of this
            // set.
            IComponent[] g_MasterPeopleOwnControls = new IComponent[]
            {
                DGVMainPersonenEigen,
                
                PageDetailStammdatenEigen,
                MenuItem_DetailStammdatenEigen,
                CmdSetEigenAsStandard
            };


            // The number put into PageConditionFormat selects which kind of person the
            // foreign-address grid shows on this page: 1 here, 3 for suppliers, 5 for agents;
            // the own-address grid shows 7 (own companies).
            Add_PageDefinition(PageName_Kunden, new PageSource[]
            {
                new PageSource(DataSetKey_PersonenFremd, string.Format(PageConditionFormat, 1)),
                new PageSource(DataSetKey_Vorgaenge),
                new PageSource(DataSetKey_Korrespondenz),
                new PageSource("Umsätze"),
                new PageSource(DataSetKey_ArtikelMitAllenPreisen),
                new PageSource(DataSetKey_ArtikelMitAllenPreisen0),
                new PageSource(DataSetKey_OffenePosten)
            }, g_MasterPeopleControls);


            // This page differs from PageName_Kunden in its article source: it reads
            // DataSetKey_ArtikelMitAllenPreisen1 instead of DataSetKey_ArtikelMitAllenPreisen, and
            // both pages also read DataSetKey_ArtikelMitAllenPreisen0.
            Add_PageDefinition(PageName_Lieferanten, new PageSource[]
            {
                new PageSource(DataSetKey_PersonenFremd, string.Format(PageConditionFormat, 3)),
                new PageSource(DataSetKey_Vorgaenge),
                new PageSource(DataSetKey_Korrespondenz),
                new PageSource("Umsätze"),
                new PageSource(DataSetKey_ArtikelMitAllenPreisen1),
                new PageSource(DataSetKey_ArtikelMitAllenPreisen0),
                new PageSource(DataSetKey_OffenePosten)
            }, g_MasterPeopleCustomerControls);

            // This page has six sources and reads "KundenVonV" where the other foreign-address
            // pages read article data sets.
            Add_PageDefinition(PageName_Vertreter, new PageSource[]
            {
                new PageSource(DataSetKey_PersonenFremd, string.Format(PageConditionFormat, 5)),
                new PageSource(DataSetKey_Vorgaenge),
                new PageSource(DataSetKey_Korrespondenz),
                new PageSource("Umsätze"),
                new PageSource("KundenVonV"),
                new PageSource(DataSetKey_OffenePosten)
            }, g_MasterPeopleVendorControls);

            // The own-address page has a single source, the own-person data set filtered through
            // PageConditionFormat.
            Add_PageDefinition(PageName_Eigen, new PageSource[]
            {
                new PageSource(DataSetKey_PersonenEigen, string.Format(PageConditionFormat, 7))
            }, g_MasterPeopleOwnControls);

            // The base call comes last, after the start page, menu items, preselection session,
            // bindings and page definitions are all set.
            base.Initialize();
        }

        /// <summary>
        /// This override only forwards to the base handler and adds no behavior of its own.
        /// </summary>
        protected override void SplitContainerMasterDetail_SplitterMoved(object sender, SplitterEventArgs e)
        {
            base.SplitContainerMasterDetail_SplitterMoved(sender, e);
        }

        /// <summary>
        /// The base layout runs first, so AdjustDetailLayout's sizing of the navigator and button
        /// bar replaces whatever the base set for them.
        /// </summary>
        protected override void CustomLayout()
        {
            base.CustomLayout();
            AdjustDetailLayout();
        }
        /// <summary>
        /// The detail navigator fills Panel2 inside its padding and leaves room at the bottom for
        /// the button bar. For example, a 400x300 panel with padding 5 on every side and a 30-pixel
        /// bar gives the navigator position (5,5), width 390 and height 300-30-10=260. Anchoring
        /// all four sides makes it follow later resizes, and the bar docks to the bottom.
        /// </summary>
        private void AdjustDetailLayout()
        {
            // The finally block resumes layout even if a step throws. Passing false to
            // ResumeLayout skips an immediate layout pass.
            this.SuspendLayout();
            try
            {
                int PaddingVertical = OkSplitContainerMasterDetail.Panel2.Padding.Top + OkSplitContainerMasterDetail.Panel2.Padding.Bottom;
                int PaddingHorizontal = OkSplitContainerMasterDetail.Panel2.Padding.Left + OkSplitContainerMasterDetail.Panel2.Padding.Right;

                OkNavigatorDetail.Top = OkSplitContainerMasterDetail.Panel2.Padding.Top;
                OkNavigatorDetail.Left = OkSplitContainerMasterDetail.Panel2.Padding.Left;
                OkNavigatorDetail.Width = OkSplitContainerMasterDetail.Panel2.Width - PaddingHorizontal;
                OkNavigatorDetail.Height = OkSplitContainerMasterDetail.Panel2.Height - OkDetailButtonBar.Height - PaddingVertical;
                OkNavigatorDetail.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

                OkDetailButtonBar.Dock = DockStyle.Bottom;
            }
            finally
            {
                this.ResumeLayout(false);
            }
        }

        /// <summary>
        /// With the Manage right in the Buchhaltung scope, the simple open-items grid fills its
        /// area and the label is hidden. Without it, the grid is undocked and collapsed to height
        /// 0, the label fills the space with the rights message, and PanelFuss is hidden. The
        /// granted branch does not touch PanelFuss, so its visibility stays as it was before.
        /// </summary>
        private void AdjustLayout_PageDetailStammdatenFremd()
        {
            this.SuspendLayout();
            try
            {
                if(OfficeKit.UserAccessRights.HasUserRight(OfficeKit.UserAccessRights.StandardScopes.Buchhaltung, OfficeKit.UserAccessRights.Right.Manage) == true)
                {
                    DetailOffenePostenSimpleLbl.Visible = false;
                    DGVDetailOffenePostenSimple.Dock = DockStyle.Fill;
                }
                else
                {
                    DGVDetailOffenePostenSimple.Dock = DockStyle.None;
                    DetailOffenePostenSimpleLbl.Visible = true;
                    DetailOffenePostenSimpleLbl.Dock = DockStyle.Fill;
                    DetailOffenePostenSimpleLbl.Text = "Fehlende Benutzerrechte.";
                    DGVDetailOffenePostenSimple.Height = 0;
                    PanelFuss.Visible = false;
                }
            }
            finally
            {
                this.ResumeLayout(false);
            }
        }
        /// <summary>
        /// With the Manage right, the open-items grid sits below the page's top padding and fills
        /// the height above PanelFuss. For example, a page 500 high with top padding 8 and
        /// PanelFuss 40 high gives position (0,8) and height 500-40-8=452 at full page width, and
        /// the anchors keep this on resize. Without the right, the label fills the page, the grid
        /// gets height 0 and PanelFuss is hidden.
        /// </summary>
        private void AdjustLayout_PageDetailOffenePosten()
        {
            this.SuspendLayout();
            try
            {
                if(OfficeKit.UserAccessRights.HasUserRight(OfficeKit.UserAccessRights.StandardScopes.Buchhaltung, OfficeKit.UserAccessRights.Right.Manage) == true)
                {
                    DetailOffenePostenLbl.Visible = false;
                    DGVDetailOffenePosten.Location = new Point(0, PageDetailOffenePosten.Padding.Top);
                    DGVDetailOffenePosten.Height = (PageDetailOffenePosten.Height - PanelFuss.Height - PageDetailOffenePosten.Padding.Top);
                    DGVDetailOffenePosten.Width = PageDetailOffenePosten.Width;
                    DGVDetailOffenePosten.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                }
                else
                {
                    DetailOffenePostenLbl.Visible = true;
                    DetailOffenePostenLbl.Dock = DockStyle.Fill;
                    DetailOffenePostenLbl.Text = "Die Offenen Posten können mit den aktuellen Benutzerrechten nicht eingesehen werden.";
                    DGVDetailOffenePosten.Height = 0;
                    PanelFuss.Visible = false;
                }
            }
            finally
            {
                this.ResumeLayout(false);
            }
        }
    }
}
