/*
 * Sets up the person management form and keeps its column lookups and detail refresh hooks in step
 * with the data sets loaded for it. The constructor sizes and styles every grid, wires navigator,
 * button, command and grid events, and then lays out the detail pages. GetDataSet resolves named
 * columns of the person, account and group tables into Col_ fields once per data set key, and a
 * flag per key records that this is done. FinishInitDefault then hooks
 * UpdateOnDemandDetailDataHandler to the current item of the master grid's data source.
 * UnbindForReninitialization removes that hook and clears the flag, so the next GetDataSet
 * resolves the columns again against the new tables.
 */
namespace IxvoTia.Wo5.Personen
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Forms;

    using IxvoTia.OfficeKit;
    using IxvoTia.OfficeKit.DataBase;
    using IxvoTia.OfficeKit.DataBase.DataTableTyping;
    using IxvoTia.OfficeKit.GUIBase.BaseForms;
    using IxvoTia.OfficeKit.Krypton.Navigator;
    using IxvoTia.OfficeKit.Shared;

    using IxvoTia.Wo5.Constants;
    using IxvoTia.Wo5.GUITools;
    using SimmoTech.Utils.Data;


    public sealed partial class PersonVerwaltung : Wo5MasterDetailFiltered
    {


        #region *** Members ***


        /// <summary>
        /// Empty strings instead of null, so code that reads these before assignment gets no null.
        /// </summary>
        private string _configIdFragment    = string.Empty;
        private string _pluginId            = string.Empty;
        private string _colID_ColumnName    = string.Empty;

        private string sqlSelect = string.Empty;

        /// <summary>die Implementation des Contextmenues</summary>
        private ContextMenuCreationHelper CMCHelper = new ContextMenuCreationHelper();

        private string StartPageMaster = string.Empty;


        /// <summary>
        /// Two builders kept as fields, so every user of the form shares the same instances rather
        /// than allocating new ones.
        /// </summary>
        private StringBuilder sB     = new StringBuilder();
        private StringBuilder sBTemp = new StringBuilder();

        /// <summary>
        /// A private lock object, one of several below, each guarding a separate concern so
        /// unrelated work does not block on the same monitor.
        /// </summary>
        private object SyncRoot = new object();

        /// <summary>
        /// Created once with the form; a CancellationTokenSource cannot be reset once it has been
        /// cancelled, so cancelling it affects every token taken from it afterwards.
        /// </summary>
        private CancellationTokenSource CancelationSourceVerknuepfteDateien = new CancellationTokenSource();
        
        /// <summary>
        /// Keyed by Process instance, so each started process maps to exactly one string entry.
        /// </summary>
        private Dictionary<Process, string> OpenAttachementProcesses = new Dictionary<Process, string>();

        /// <summary>
        /// Maps a page key string to a navigator page; a duplicate key replaces or rejects per
        /// Dictionary rules depending on whether the indexer or Add is used.
        /// </summary>
        private Dictionary<string, KryptonPage> PageKeyToActualDetailPage = new Dictionary<string, KryptonPage>();

        private object SyncLockRefreshDetail = new object();

        private Dictionary<string, string> DetailPageIsFiltered = new Dictionary<string, string>();

        private object PrintLock = new object();
        #endregion Members



        #region *** constructors ***

        /// <summary>
        ///     Initializes a new instance of the <see cref="PersonVerwaltung"/> class.
        /// </summary>
        public PersonVerwaltung()
        {
            // Layout is suspended around designer initialization and DPI setup so the controls are
            // not laid out repeatedly while their properties change.
            this.SuspendLayout();

            this.InitializeComponent();

            // Set after InitializeComponent, so this 96 DPI baseline with Dpi scaling overrides
            // whatever the designer assigned.
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;

            // Passing false resumes layout logic without forcing an immediate layout pass.
            this.ResumeLayout(false);

            TabPagesMainMenuText = "&Adresstypen";

            AttachContextInfos();

            // Both master grids get the read-only master appearance before any per-grid property
            // below is changed.
            SetGridLayout(DGVMainPersonenFremd, Wo5MainWindow.GridAppearance.MasterReadOnly);
            SetGridLayout(DGVMainPersonenEigen, Wo5MainWindow.GridAppearance.MasterReadOnly);

            // Only the own-persons grid is forced to single selection; the other master grid keeps
            // what its layout or the designer set.
            DGVMainPersonenEigen.MultiSelect = false;

            SetGridLayout(DGVDetailArtikel0, Wo5MainWindow.GridAppearance.DetailReadOnly);
            SetGridLayout(DGVDetailArtikel, Wo5MainWindow.GridAppearance.DetailReadOnly);
            SetGridLayout(DGVDetailArtikel1, Wo5MainWindow.GridAppearance.DetailReadOnly);
#pragma warning disable CS0612
#pragma warning disable CS0618
            SetGridLayout(DGVDetailKundenVonV, Wo5MainWindow.GridAppearance.DetailReadOnly);
#pragma warning restore CS0612
#pragma warning restore CS0618
            SetGridLayout(DGVDetailVorgaenge, Wo5MainWindow.GridAppearance.DetailReadOnly);
            // Set after SetGridLayout so this value wins over anything the appearance call
            // assigns; moving it above the call could undo it.
            DGVDetailVorgaenge.RowHeadersVisible = true;
            SetGridLayout(DGVDetailKorrespondenz, Wo5MainWindow.GridAppearance.DetailReadOnly);
            DGVDetailKorrespondenz.RowHeadersVisible = true;
            SetGridLayout(DGVDetailOffenePosten, Wo5MainWindow.GridAppearance.DetailReadOnly);
            SetGridLayout(DGVDetailOffenePostenSimple, Wo5MainWindow.GridAppearance.DetailReadOnly);
            // Enables the grid's own empty-data drawing for this grid; the same is done for the
            // linked files grid below.
            DGVDetailOffenePostenSimple.DrawInfoNoData = true;
#pragma warning disable CS0612
#pragma warning disable CS0618
            DGVDetailOffenePosten.RowHeadersVisible = true;
#pragma warning restore CS0618
#pragma warning restore CS0612
            SetGridLayout(DGVDetailUmsaetze, Wo5MainWindow.GridAppearance.DetailReadOnly);
            SetGridLayout(DGVDetailVerknuepfteDateien, Wo5MainWindow.GridAppearance.DetailReadOnly);
            DGVDetailVerknuepfteDateien.DrawInfoNoData = true;
            DGVDetailVerknuepfteDateien.RowHeadersVisible = true;
            SetGridLayout(DGVDetailAutos, Wo5MainWindow.GridAppearance.DetailReadOnly);

            // Both columns are excluded from user sorting.
            BewertungPic.SortMode = DataGridViewColumnSortMode.NotSortable;
            IsStandard.SortMode   = DataGridViewColumnSortMode.NotSortable;

            // The two sum fields get the info colors, marking them as display values rather than
            // input.
            GUIHelpers.SetInputControlInfoStyle(SumNettoerloese, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);
            GUIHelpers.SetInputControlInfoStyle(SumZahlungsbetraege, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);
            LblFilterDetailInfo.ForeColor = Wo5Colors.FilterInfoColor;

        
            // Navigator events are attached once here; the handlers live in other parts of this
            // partial class.
            OkNavigatorDetail.Selected            += this.OkNavigatorDetail_Selected;
            OkNavigatorDetail.SelectedPageChanged += this.OkNavigatorDetail_SelectedPageChanged;
            OkNavigatorContent.Selecting          += OkNavigatorContent_Selecting;
            OkNavigatorContent.SelectedPageChanged += this.OkNavigatorContent_SelectedPageChanged;


            this.OkButtonNewSplit.GotFocus  += OkButtonNewSplit_GotFocus;
            this.OkButtonNewSplit.DropDown  += OkButtonNewSplit_DropDown;

            this.OkButtonPrintSplit.GotFocus  += OkButtonPrintSplit_GotFocus;
#pragma warning disable CS0612
            this.OkButtonPrintSplit.DropDown  += OkButtonPrintSplit_DropDown;
#pragma warning restore CS0612

            // Master Grids
            this.DGVMainPersonenFremd.CellDoubleClick += DGVMainXXX_CellDoubleClick;
            // Both master grids share one double-click and one key handler, so those handlers must
            // work from the sender rather than a fixed grid.
            this.DGVMainPersonenEigen.CellDoubleClick += DGVMainXXX_CellDoubleClick;

            this.DGVMainPersonenFremd.KeyDown         += DGVMainXXX_KeyDown;
            this.DGVMainPersonenEigen.KeyDown         += DGVMainXXX_KeyDown;

            // Only the processes and correspondence grids get the shared detail key handler.
            this.DGVDetailVorgaenge.KeyDown           += DGVDetailXXX_KeyDown;
            this.DGVDetailKorrespondenz.KeyDown       += DGVDetailXXX_KeyDown;

            this.DGVDetailVorgaenge.MouseDown += this.DGVDetailVorgaenge_MouseDown;

            this.CmdNewDetail.Execute    += this.CmdNewDetail_Execute;
            this.CmdEditDetail.Execute   += this.CmdEditDetail_Execute;
            this.CmdDeleteDetail.Execute += this.CmdDeleteDetail_Execute;
            this.CmdPrintDetail.Execute  += this.CmdPrintDetail_Execute;

            this.DGVDetailKorrespondenz.CellDoubleClick += DGVDetailKorrespondenz_CellDoubleClick;
            // Four detail grids, including processes, open items and the obsolete one, share the
            // correspondence double-click handler, which therefore receives senders of different
            // grids.
            this.DGVDetailVorgaenge.CellDoubleClick += DGVDetailKorrespondenz_CellDoubleClick;
            this.DGVDetailOffenePosten.CellDoubleClick += DGVDetailKorrespondenz_CellDoubleClick;
#pragma warning disable CS0612
#pragma warning disable CS0618
            this.DGVDetailKundenVonV.CellDoubleClick += DGVDetailKorrespondenz_CellDoubleClick;
#pragma warning restore CS0612
#pragma warning restore CS0618
            // The linked files grid gets its own double-click handler instead of the shared one.
            DGVDetailVerknuepfteDateien.CellDoubleClick += this.DGVDetailVerknuepfteDateien_CellDoubleClick;

            // Resizing the detail navigator triggers its size handler, separate from the one-time
            // layout calls below.
            this.OkNavigatorDetail.SizeChanged   += OkNavigatorDetail_SizeChanged;

            // Each detail page is laid out once at construction, after all grids are styled and
            // events are wired.
            this.AdjustLayout_PageDetailStammdatenFremd();
            this.AdjustLayout_PageDetailUmsaetze();
            this.AdjustLayout_PageDetailVorgaenge();
            this.AdjustLayout_PageDetailOffenePosten();
            this.AdjustLayout_PageDetailArtikel0();
            this.AdjustLayout_PageDetailArtikel();
#pragma warning disable CS0612
#pragma warning disable CS0618
            this.AdjustLayout_PageDetailKundenVonV();
#pragma warning restore CS0612
#pragma warning restore CS0618
            this.AdjustLayout_PageDetailVerknuepfteDateien();
            this.AdjustLayout_PageDetailAutos();

            // Description labels get a common fore color.
            BtnDetailsInfo.ForeColor      = Wo5Colors.DescriptionLableForeColor;
            SumZahlungsbetraegeLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            SumNettoerloeseLbl.ForeColor  = Wo5Colors.DescriptionLableForeColor;
        }

        #endregion


        #region *** overrides ***

        /// <summary>Load einer Form wenn Bereits angezeigt</summary>
        /// <param name="e">Event-Optionen</param>
        protected override void OnLoad(EventArgs e)
        {
            // The base load runs first, then path setup starts without blocking the UI thread.
            base.OnLoad(e);

            // The task is not awaited, so OnLoad returns at once and the string returned by
            // EnsurePathRoot is discarded.
            Task.Run(new Func<string>(() =>
            {
                return EnsurePathRoot();
            }));
        }


        /// <summary>
        /// Takes the base data set and, the first time a given key is seen since its last unbind,
        /// caches column references from its tables.
        /// </summary>
        protected override FastSerializableDataSet GetDataSet(string DataSetKey)
        {
            FastSerializableDataSet FastDataSet = base.GetDataSet(DataSetKey);

            // A null data set from the base is passed back unchanged and no mapping is attempted.
            if (FastDataSet == null)
            {
                return FastDataSet;
            }

            switch (DataSetKey)
            {
                case PersonVerwaltung.DataSetKey_PersonenFremd:
                {
                    // The flag limits column resolution to once per key until
                    // UnbindForReninitialization clears it.
                    if (!this.FremdMappingDone)
                    {
                        // The flag is set before the lookups run, so a repeated call while it
                        // stays true skips the whole block.
                        this.FremdMappingDone = true;

                        // Table is looked up by the name a fresh TPerson instance reports; Table
                        // and Mapping are shared fields reused for each table in turn.
                        this.Table = FastDataSet.Tables[(new TPerson()).Name];

                        // Mapping keys are the display names used below, such as "Liefer Strasse"
                        // for the delivery street.
                        this.Mapping = DataColumnParser.GetMappingDictionary(this.Table);

                        this.Col_FAnrede                     = this.Mapping["Anrede"];
                        this.Col_FAnredeInKorrespondenz      = this.Mapping["Anrede in Korrespondenz"];
                        this.Col_FTitel                      = this.Mapping["Titel"];
                        this.Col_FVorname                    = this.Mapping["Vorname"];
                        this.Col_FNachname                   = this.Mapping["Nachname"];
                        this.Col_FFirma                      = this.Mapping["Firma"];
                        this.Col_FZusatz1                    = this.Mapping["Zusatz1"];
                        this.Col_FZusatz2                    = this.Mapping["Zusatz2"];
                        this.Col_FStrasse                    = this.Mapping["Strasse"];
                        this.Col_FPLZ                        = this.Mapping["PLZ"];
                        this.Col_FOrt                        = this.Mapping["Ort"];
                        this.Col_FLand                       = this.Mapping["Land"];
                        // The Col_L fields come from the same person table as the Col_F fields,
                        // using the "Liefer" prefixed names for the delivery address.
                        this.Col_LAnrede                     = this.Mapping["Liefer Anrede"];
                        this.Col_LTitel                      = this.Mapping["Liefer Titel"];
                        this.Col_LVorname                    = this.Mapping["Liefer Vorname"];
                        this.Col_LNachname                   = this.Mapping["Liefer Nachname"];
                        this.Col_LFirma                      = this.Mapping["Liefer Firma"];
                        this.Col_LZusatz1                    = this.Mapping["Liefer Zusatz1"];
                        this.Col_LZusatz2                    = this.Mapping["Liefer Zusatz2"];
                        this.Col_LStrasse                    = this.Mapping["Liefer Strasse"];
                        this.Col_LPLZ                        = this.Mapping["Liefer PLZ"];
                        this.Col_LOrt                        = this.Mapping["Liefer Ort"];
                        this.Col_LLand                       = this.Mapping["Liefer Land"];
                        this.Col_FTelefon1                   = this.Mapping["Telefon1"];
                        this.Col_FTelefon2                   = this.Mapping["Telefon2"];
                        this.Col_FFax                        = this.Mapping["Fax"];
                        this.Col_FMobil                      = this.Mapping["Mobil"];
                        this.Col_FEmail                      = this.Mapping["Email"];
                        this.Col_FWww                        = this.Mapping["Webadresse"];
                        this.Col_FUStIdNr                    = this.Mapping["USTIdNr"];
                        this.Col_FNummer                     = this.Mapping["Kundennummer"];
                        this.Col_FNummerBeiPerson            = this.Mapping["Nummer bei Person"];
                        this.Col_FBemerkung                  = this.Mapping["Bemerkung"];
                        this.Col_FSuchnotiz                  = this.Mapping["Suchnotiz"];
                        this.Col_PersonBewertung_FixedChoiceID = this.Mapping["Bewertung"];

                        // Table and Mapping are replaced here, so lookups from this point resolve
                        // against the account table and not the person table.
                        this.Table = FastDataSet.Tables[(new TZahlungsverkehrKonto()).Name];

                        this.Mapping = DataColumnParser.GetMappingDictionary(this.Table);

                        this.Col_FKBank                    = this.Mapping["Bank"];
                        this.Col_FKInhaber                 = this.Mapping["Inhaber"];
                        this.Col_FKBLZ                     = this.Mapping["BLZ"];
                        this.Col_FKKonto                   = this.Mapping["Konto"];
                        this.Col_FKBezeichnung             = this.Mapping["Bezeichnung"];
                        this.Col_FKIBAN                    = this.Mapping["IBAN"];
                        this.Col_FKBIC                     = this.Mapping["BIC"];
                        this.Col_FMandatsrefNr             = this.Mapping["MandatsrefNr"];

                        // After this last switch, Table and Mapping keep referring to the group
                        // assignment table once the block ends.
                        this.Table = FastDataSet.Tables[(new TPersonGruppenZuordnung()).Name];

                        this.Mapping = DataColumnParser.GetMappingDictionary(this.Table);

                        // "Bezeichnung" here resolves in the group assignment table, a different
                        // column from the account "Bezeichnung" mapped above.
                        this.Col_FGBezeichnung = this.Mapping["Bezeichnung"];
                        this.Col_FGVisible = this.Mapping["Visible"];
                    }

                    break;
                }
                // The own-persons set maps a different column set: no salutation or contact
                // columns, but footer texts, signature, short sender address and logo.
                case PersonVerwaltung.DataSetKey_PersonenEigen:
                {
                    if (!this.EigenMappingDone)
                    {
                        this.EigenMappingDone = true;

                        this.Table = FastDataSet.Tables[(new TPerson()).Name];

                        this.Mapping = DataColumnParser.GetMappingDictionary(this.Table);

                        this.Col_ETitel                    = this.Mapping["Titel"];
                        this.Col_EVorname                  = this.Mapping["Vorname"];
                        this.Col_ENachname                 = this.Mapping["Nachname"];
                        this.Col_EFirma                    = this.Mapping["Firma"];
                        this.Col_EZusatz1                  = this.Mapping["Zusatz1"];
                        this.Col_EZusatz2                  = this.Mapping["Zusatz2"];
                        this.Col_EStrasse                  = this.Mapping["Strasse"];
                        this.Col_EPLZ                      = this.Mapping["PLZ"];
                        this.Col_EOrt                      = this.Mapping["Ort"];
                        this.Col_ELand                     = this.Mapping["Land"];
                        this.Col_EUStIdNr                  = this.Mapping["USTIdNr"];
                        this.Col_EFusszeilenText1          = this.Mapping["Fusszeilentext1"];
                        this.Col_EFusszeilenText2          = this.Mapping["Fusszeilentext2"];
                        this.Col_EFusszeilenText3          = this.Mapping["Fusszeilentext3"];
                        this.Col_EFusszeilenText4          = this.Mapping["Fusszeilentext4"];
                        this.Col_ESignatur                 = this.Mapping["Signatur"];
                        this.Col_EAnschriftAbsenderKurz    = this.Mapping["Anschrift Absender kurz"];
                        this.Col_ELogo                     = this.Mapping["Logo"];

                        // The account mapping for own persons matches the foreign one except that
                        // no mandate reference column is taken.
                        this.Table = FastDataSet.Tables[(new TZahlungsverkehrKonto()).Name];

                        this.Mapping = DataColumnParser.GetMappingDictionary(this.Table);

                        this.Col_EKBank                    = this.Mapping["Bank"];
                        this.Col_EKInhaber                 = this.Mapping["Inhaber"];
                        this.Col_EKBLZ                     = this.Mapping["BLZ"];
                        this.Col_EKKonto                   = this.Mapping["Konto"];
                        this.Col_EKBezeichnung             = this.Mapping["Bezeichnung"];
                        this.Col_EKIBAN                    = this.Mapping["IBAN"];
                        this.Col_EKBIC                     = this.Mapping["BIC"];
                    }

                    break;
                }
            }

            // Returned whether or not mapping happened on this call.
            return FastDataSet;
        }


        /// <summary>
        ///     The on context information.
        /// </summary>
        /// <param name="sender">
        ///     The sender.
        /// </param>
        /// <param name="e">
        ///     The e.
        /// </param>
        protected override void OnContextInformation(object sender, OKInfoEventArgs e)
        {
            // Only forwards to the base; the override adds no behavior.
            base.OnContextInformation(sender, e);
        }


        /// <summary>
        /// Runs the base initialization first and returns its result unchanged; the switch only
        /// adds the detail refresh hook.
        /// </summary>
        protected override bool FinishInitDefault(string DataSetKey, bool IsDataSetOnDemand)
        {
            bool res = base.FinishInitDefault(DataSetKey, IsDataSetOnDemand);

            switch (DataSetKey)
            {
                case PersonVerwaltung.DataSetKey_PersonenFremd:
                {
                    // Without a data source there is nothing to hook, so the base result is
                    // returned early, the same as falling through to the end.
                    if (this.DGVMainPersonenFremd.DataSource == null)
                    {
                        return res;
                    }

                    // Removing before adding keeps a single subscription when initialization runs
                    // more than once for the same source, so details are not refreshed twice per
                    // change.
                    this.DGVMainPersonenFremd.DataSource.CurrentItemChanged -= this.UpdateOnDemandDetailDataHandler;
                    this.DGVMainPersonenFremd.DataSource.CurrentItemChanged += this.UpdateOnDemandDetailDataHandler;

                    break;
                }
                case PersonVerwaltung.DataSetKey_PersonenEigen:
                {
                    // Same hook as the foreign branch, written as a guarded block instead of an
                    // early return.
                    if (this.DGVMainPersonenEigen.DataSource != null)
                    {
                        this.DGVMainPersonenEigen.DataSource.CurrentItemChanged -= this.UpdateOnDemandDetailDataHandler;
                        this.DGVMainPersonenEigen.DataSource.CurrentItemChanged += this.UpdateOnDemandDetailDataHandler;
                    }
                    
                    break;
                }
            }

            return res;
        }

        /// <summary>
        /// Reverses FinishInitDefault for the given key before the base unbinds it.
        /// </summary>
        protected override bool UnbindForReninitialization(string DataSetKey)
        {
            switch (DataSetKey)
            {
                case PersonVerwaltung.DataSetKey_PersonenFremd:
                {
                    // The handler is detached only while a data source is still present; with none
                    // there is no subscription to remove.
                    if (this.DGVMainPersonenFremd.DataSource != null)
                    {
                        this.DGVMainPersonenFremd.DataSource.CurrentItemChanged -= this.UpdateOnDemandDetailDataHandler;
                    }

                    // Clearing the flag makes the next GetDataSet for this key resolve all Col_
                    // fields again against the newly loaded tables.
                    this.FremdMappingDone = false;

                    break;
                }
                case PersonVerwaltung.DataSetKey_PersonenEigen:
                {
                    if (this.DGVMainPersonenEigen.DataSource != null)
                    {
                        this.DGVMainPersonenEigen.DataSource.CurrentItemChanged -= this.UpdateOnDemandDetailDataHandler;
                    }

                    this.EigenMappingDone = false;

                    break;
                }
            }

            // The base runs last, after the hook is removed and the flag cleared, and its result
            // is returned.
            return base.UnbindForReninitialization(DataSetKey);
        }
        #endregion Overrides
    }
}
