/*
 * Hosts a form for importing stock data from an Excel or CSV file into the database through the
 * import framework. The constructor wires the controls, copies the bundled mapping file into the
 * shared folder and fills the CSV format list. OnShown creates the search session and, from it,
 * the nested ArtikelImportHelper, which owns the session, the mapping-grid binding and the worker.
 * A load click builds a reader and loads the data, and BindSession then shows it in the import
 * grid. The start click copies the radio-button choices into the session through
 * BindFilterAndSorting and runs the import while GUILock keeps the controls disabled.
 */
using IxvoTia.GUITools.ImportFramework;
using IxvoTia.OfficeKit.Data.Conditions.Sorting;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.ImportFramework;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUITools;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using static IxvoTia.OfficeKit.GUIBase.BaseForms.Wo5MainWindow;

namespace IxvoTia.Wo5.Datenpflege
{
    public sealed partial class ArtikelBestand : Wo5MaskOnlyInputWindow
    {
        /// <summary>
        /// Colour style built in CustomSettings and released in the designer's Dispose.
        /// </summary>
        PluginColorStyle PCS;
        /// <summary>
        /// Created in OnShown, so handlers that use it depend on the form having been shown first.
        /// </summary>
        ArtikelImportHelper ImportHelper;
        /// <summary>
        /// Same table that InitCbxCSVDelimiter binds as the combobox data source.
        /// </summary>
        DataTable CbxCSVDelimiterSource;
        /// <summary>
        /// Search session created in OnShown; ArtikelImportHelper.Create passes it to the import
        /// target, so it must exist before the helper is built.
        /// </summary>
        DbManager.ISession ImportSession;

        /// <summary>
        /// Cached by CSVImportPath; an empty or null value makes the getter build the path again.
        /// </summary>
        string _CSVImportPath;
        /// <summary>
        /// Backing field for GUILock; write it only through the property so the control states
        /// follow it.
        /// </summary>
        bool _GUILock;

        /// <summary>
        /// Name of the bundled mapping file that CopyMappingsToSharedFolder places in ZuordnungDir.
        /// </summary>
        const string Zuordnung_Lexware = "Lexware Adressdaten.txt";
        /// <summary>
        /// Width in pixels, valid at the DPI held in ConstsAtDpi, that AdjustLayout subtracts from
        /// the split container width to place the splitter.
        /// </summary>
        private int SplitContainer1WidthDiff = 423;
        /// <summary>
        /// DPI at which SplitContainer1WidthDiff is currently expressed; it starts at 96 to match
        /// the AutoScaleDimensions set in the constructor.
        /// </summary>
        private SizeF ConstsAtDpi = new SizeF(96, 96);

        private bool AdjustConstsToDpi()
        {
            // Nothing to rescale when the current DPI equals the stored one, and the false result
            // tells ScaleControl to skip base scaling.
            if (Equals(ConstsAtDpi, CurrentAutoScaleDimensions)) return false;

            // AutoScaleFactor is current over design dimensions; at 144 DPI against 96 it is 1.5,
            // so 423 × 1.5 = 634.5, which Math.Round rounds to even as 634.
            SplitContainer1WidthDiff = (int)Math.Round(SplitContainer1WidthDiff * AutoScaleFactor.Width);

            // Records the new DPI so a repeated call at the same DPI does not scale the constant a
            // second time.
            ConstsAtDpi = CurrentAutoScaleDimensions;

            return true;
        }

        /// <see cref="Control.ScaleControl(SizeF, BoundsSpecified)"/>
        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            // Base scaling of the child controls runs only in a call where AdjustConstsToDpi
            // changed the constant.
            if (AdjustConstsToDpi()) base.ScaleControl(factor, specified);
        }

        #region Bien "ctor"

        /// <summary>
        /// Initializes a new instance of the <see cref="ArtikelBestand" /> class.
        /// </summary>
        public ArtikelBestand()
            : base()
        {
            // Layout stays suspended while the designer controls are created and the DPI scaling
            // mode is set, so no intermediate layout pass runs.
            this.SuspendLayout();
            InitializeComponent();
            // The design DPI is set before the Dpi mode, so the scale factor is computed against
            // 96.
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ResumeLayout(false);

            BtnLoadExcelFile.Click += BtnLoadExcelFile_Click;
            BtnImportStarten.Click += BtnImportStarten_Click;

            // SetGridLayout may change grid options, so the add-row and reorder settings below are
            // applied after it.
            SetGridLayout(DGVImportDaten, GridAppearance.MasterEditable);
            DGVImportDaten.AllowUserToAddRows = false;
            DGVImportDaten.AllowUserToOrderColumns = false;
            
            SetGridLayout(DGVFeldZuordnung, GridAppearance.MasterEditable);
            DGVFeldZuordnung.AllowUserToAddRows = false;
            DGVFeldZuordnung.AllowUserToOrderColumns = false;
            DGVFeldZuordnung.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            DGVFeldZuordnung.DataError += DGVFeldZuordnung_DataError;

            LblOeffnen.ForeColor = Color.Black;
            LblImportvorgang.ForeColor = Color.Black; 
            LblCSVFormat.ForeColor = Wo5Colors.DescriptionLableForeColor;
            
            // Both mapping commands start hidden.
            CmdLoadMapping.Visible = false; 
            CmdSaveMapping.Visible = false;

            // Defaults: Excel source, header row on, stock balanced against the current value, and
            // storage location left unchanged when empty.
            RbSourceFileEXCEL.Checked = true;
            ChFirstRowContainsFieldlNames.Checked = true;
            Opt_BestandVerrechnen.Checked = true;
            Opt_LagerortNichtVeraendern.Checked = true;

            HaekchenInfo.Click += HaekchenInfo_Click;
            RbSourceFileCSV.CheckedChanged += RbSourceFileCSV_CheckedChanged;
            CmdHaeckchenSetzen.Execute += CmdHaeckchenSetzen_Execute;
            CmdHaeckchenEntfernen.Execute += CmdHaeckchenEntfernen_Execute;
            this.SizeChanged += ArtikelBestand_SizeChanged;

            // Reading ZuordnungDir here may create the shared mapping directory during
            // construction.
            CopyMappingsToSharedFolder();

            InitCbxCSVDelimiter();
        }
        #endregion

        /// <summary>
        /// Füllt die Combobox des DataSets
        /// </summary>
        private void InitCbxCSVDelimiter()
        {
            // The Enum column is typed object because its rows hold either a CSVFormat value or an
            // IImportDefinitions instance.
            DataTable csvDelimiters = CbxCSVDelimiterSource = new DataTable("CSVFormatChoices");
            csvDelimiters.Columns.Add("Description", typeof(string));
            csvDelimiters.Columns.Add("Enum", typeof(object));

            // Installed is left out as a plain entry; installed definitions are listed from
            // InstalledInfos instead.
            foreach (var EP in EnumProperties<CSVFormat>.GetAll())
                if(EP.Enum != CSVFormat.Installed)
                    csvDelimiters.Rows.Add(EP.Description, EP.Enum);

            SearchForInstalledImportDefinitions();
            // Each installed definition becomes one row whose value is the definition object,
            // which csvFormat then reports as CSVFormat.Installed.
            foreach (var kv in InstalledInfos)
                csvDelimiters.Rows.Add(kv.Key, kv.Value);

            // With ValueMember "Enum", SelectedValue returns the CSVFormat or the
            // IImportDefinitions object of the chosen row.
            CbxCSVDelimiter.DataSource = csvDelimiters;
            CbxCSVDelimiter.DisplayMember = "Description";
            CbxCSVDelimiter.ValueMember = "Enum";
        }

        /// <summary>
        /// Definitions keyed by their display text; InitCbxCSVDelimiter reads this after
        /// SearchForInstalledImportDefinitions runs.
        /// </summary>
        Dictionary<string, IImportDefinitions> InstalledInfos = new Dictionary<string, IImportDefinitions>();
        private void SearchForInstalledImportDefinitions()
        {

        }

        /// <summary>
        /// Cells - Column(auto) - DataError
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DGVFeldZuordnung_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // The context must be exactly Formatting together with Display; only then is the row
            // redrawn for an ArgumentException.
            if (e.Context == (DataGridViewDataErrorContexts.Formatting | DataGridViewDataErrorContexts.Display)
                && e.Exception is ArgumentException)
                ((OKGrid)sender).InvalidateRow(e.RowIndex);
            
            // The exception is suppressed for every data error, not only for the case handled
            // above.
            e.ThrowException = false;
        }      

        #region Stylistic
        /// <summary>
        /// Customs the settings.
        /// </summary>
        protected override void CustomSettings()
        {
            base.CustomSettings();

            // PCS is created here rather than in the constructor; it needs PluginColor, and every
            // style call below uses it.
            PCS = new PluginColorStyle(PluginColor);

            StyleHelper.ActiveStyle(DGVFeldZuordnung, PCS);
            StyleHelper.ActiveStyle(DGVImportDaten, PCS);
            StyleHelper.ActiveStyle(HGpEinstellungen, PCS);
            StyleHelper.ActiveStyle(HGpImport, PCS);
            StyleHelper.ActiveStyle(HGpImportDaten, PCS);

            PanelFeldzuordnungLaden.StateCommon.Color1 = Wo5Colors.DetailFormBackColor;
            PanelFeldzuordnungSpeichern.StateCommon.Color1 = Wo5Colors.DetailFormBackColor;
            PanelOpenImportFile.StateCommon.Color1 = Wo5Colors.DetailFormBackColor;
            PanelFeldzuordnungSpeichern.StateCommon.Color1 = Wo5Colors.DetailFormBackColor;
            PanelOpenImportFile.StateCommon.Color1 = Wo5Colors.DetailFormBackColor;
            PanelStartImportVorgang.StateCommon.Color1 = Wo5Colors.DetailFormBackColor;
        }
        #endregion

        void ArtikelBestand_SizeChanged(object sender, EventArgs e)
        {
            // The splitter and the grid heights are computed values, so they are recalculated on
            // each resize.
            AdjustLayout();
        }

        /// <summary>
        /// Customs the layout.
        /// </summary>
        protected override void CustomLayout()
        {
            base.CustomLayout();
            // Runs after the base layout so the computed sizes are not overwritten by it.
            AdjustLayout();
        }

        /// <summary>
        /// Inits the navigation.
        /// </summary>
        protected override void InitializeNavigation()
        {
            // Registers the button bar with the close button, which then gets the first tab stop.
            base.InitializeNavigation(OkPanelButtonBar, OkButtonClose);
            OkButtonClose.TabIndex = 0;
        }

        /// <summary>
        /// Raises the <see cref="E:Shown" /> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs" /> that contains the event data.</param>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // The session must exist before ArtikelImportHelper.Create, which passes it to the
            // import target.
            ImportSession = DbManager.CreateSearchSession((DbManager)ObjectBag.DataBaseManager,
                OfficeKitHelpers.GetDataSetURI(OfficeKitHelpers.DataSetTarget.grid, GetPluginInfo(), "KIT.ArtikelBestand.Import"), SORT.Empty);
            ImportHelper = ArtikelImportHelper.Create(this);
        }

        #region GUI - Event - Handler       
        private void HaekchenInfo_Click(object sender, EventArgs e)
        {
            // Explains how the (*) column marks the fields used to match imported rows against
            // existing data.
            MessageBox.Show("Falls Sie Artikel aktualisieren wollen und das Häckchen bei:" + Environment.NewLine
                          + "'Import ausführen -> Bestehende Daten aktualisieren' gesetzt haben," + Environment.NewLine
                          + "dann müssen Sie bei mindestens einer 'ImportFeld -> ZielFeld' Zuordnung," + Environment.NewLine
                          + "ein Häkchen in der (*) Spalte setzen." + Environment.NewLine + Environment.NewLine

                          + "Die entsprechend angekreuzten Daten werden auf Gleichheit zu schon" + Environment.NewLine
                          + "bestehenden Daten abgeprüft." + Environment.NewLine + Environment.NewLine

                          + "Falls Sie mehrere Felder ankreuzen, dann werden alle diese Daten auf Gleichheit geprüft." + Environment.NewLine
                          + "Sobald in einem der angekreuzten Felder gleiche Daten gefunden werden" + Environment.NewLine
                          + "gilt dieser Datensatz als vorhanden und kann aktualisiert werden."
                          , "office freund", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Handles the Click event of the BtnLoadExcelFile control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void BtnLoadExcelFile_Click(object sender, EventArgs e)
        {
            // For CSV the reader depends on the selected format; any other choice uses the Excel
            // reader.
            if (RbSourceFileCSV.Checked)
            {
                switch (csvFormat)
                {
                    case CSVFormat.TabDelimited:
                    case CSVFormat.SpaceDelimited:
                        ImportHelper.ImportReader = new ImportDataSetReader_CSV(this.CSVImportPath, csvFormat);
                        break;
                    // Schema files and installed definitions go through the Create factory, which
                    // also receives the selected definition; for Schema_ini the `as` cast yields
                    // null because the selected value is a CSVFormat.
                    case CSVFormat.Schema_ini:
                    case CSVFormat.Installed:
                        ImportHelper.ImportReader = ImportDataSetReader_CSV.Create(this.CSVImportPath, csvFormat, CbxCSVDelimiter.SelectedValue as IImportDefinitions);
                        break;
                    case CSVFormat.SemiColonDelimited:
                    case CSVFormat.ColonDelimited:
                        ImportHelper.ImportReader = new ImportDataSetReader_CSV(this.CSVImportPath, csvFormat);
                        break;
                }
            }
            else
                ImportHelper.ImportReader = new ImportDataSetReader_EXCEL();

            
            // Loading ends in BindSession, which binds the result to the import grid.
            ImportHelper.LoadImportData(ChFirstRowContainsFieldlNames.Checked);
        }

        /// <summary>
        /// A selected definition object is not a CSVFormat, so it maps to Installed; a null
        /// selection does too.
        /// </summary>
        CSVFormat csvFormat => CbxCSVDelimiter.SelectedValue is CSVFormat v ? v : CSVFormat.Installed;
        
        public string CSVImportPath
        {
            get
            {
                // Built from the application data path and the calling assembly's folder, then
                // kept for later calls.
                if (string.IsNullOrEmpty(_CSVImportPath))
                    _CSVImportPath = Path.Combine(OfficeKitHelpers.GetApplicationDataPath(Wo5Consts.PrgSectionBase), OfficeKitHelpers.GetCallerAssemblyFolder());

                return _CSVImportPath;
            }
        }

        /// <summary>
        /// Handles the Click event of the BtnImportStarten control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void BtnImportStarten_Click(object sender, EventArgs e)
        {
            // Stops a second start while an import is already running.
            if (GUILock) return;

            // Does nothing when the mapping grid has no data.
            if (!DataTableInBindingSourceTools.DataAvailable(DGVFeldZuordnung.DataSource)) return;
            // The lock is released in finally, so the controls are enabled again even if the
            // import throws.
            GUILock = true;
            try
            {
                ImportHelper.ImportIntoDb(showFeedback:true);
            }
            finally { GUILock = false; }
        }

        public bool GUILock
        {
            get { return _GUILock; }
            set
            {
                // Control states change only when the value really changes.
                if (_GUILock != value)
                {
                    this._GUILock = value;

                    DGVFeldZuordnung.Enabled=!value;
                    DGVImportDaten.Enabled = !value;
                    BtnImportStarten.Enabled = !value;
                    BtnLoadMapping.Enabled = !value;
                    BtnSaveMapping.Enabled = !value;
                    BtnLoadExcelFile.Enabled = !value;
                }
            }
        }


        protected override void OnValidateOnExit(FormClosingEventArgs e)
        {
            // The form cannot be closed while an import holds the lock.
            if (GUILock) e.Cancel = true;

            base.OnValidateOnExit(e);
        }
        #endregion

        void AttachDataToGrid(SimmoTech.Utils.Data.FastSerializableDataSet dataSet, OKGrid DGV)
        {
            // Each call creates a new binding source, which replaces the grid's previous one.
            OKBindingSource bdSource = new OKBindingSource();

            // Painting, binding and list events stay suspended while the member and source are
            // set, so the grid does not redraw for each step.
            DGV.SuspendPaint();
            bdSource.SuspendBinding();
            bdSource.SuspendListChangedEvents();
            try
            {
                // DataMember is set before DataSource and binds to the first table only.
                bdSource.DataMember = dataSet.Tables[0].TableName;
                bdSource.DataSource = dataSet;
                DGV.DataSource = bdSource;
            }
            finally
            {
                bdSource.ResumeListChangedEvents();
                bdSource.ResumeBinding();
                DGV.ResumePaint();
            }

            // Passing true tells bound controls the schema changed, so the grid rebuilds its
            // columns for the new table.
            bdSource.ResetBindings(true);
            // Called after the rebind so the grid's stored state applies to the new columns.
            DGV.SetLastState();
        }


        /// <summary>
        /// Pruefen ob die Daten der Mask gespeichert werden sollen
        /// </summary>
        /// <param name="e"></param>
        protected override void OnSaveOnExit(FormClosingEventArgs e)
        {
            base.OnSaveOnExit(e);
        }
                
        /// <summary>
        /// Adjusts the layout.
        /// </summary>
        private void AdjustLayout()
        {
            this.SuspendLayout();
            try
            {
                // The splitter must be unfixed to move it; with the designer width of 895, the
                // distance becomes 895 − 423 = 472.
                this.SplitContainer1.IsSplitterFixed = false;
                this.SplitContainer1.SplitterDistance = this.SplitContainer1.Width - SplitContainer1WidthDiff;
                this.SplitContainer1.FixedPanel = FixedPanel.Panel2;
                this.SplitContainer1.IsSplitterFixed = true;

                // The border edge sits just below the open-file panel, and the grid fills the
                // space left under it.
                BEDGVImportDatenTop.Location = new Point(0, PanelOpenImportFile.Height);
                BEDGVImportDatenTop.Width = HGpImportDaten.Width;
                BEDGVImportDatenTop.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

                DGVImportDaten.Height = HGpImportDaten.Panel.Height - PanelOpenImportFile.Height - BEDGVImportDatenTop.Height;


                HGpEinstellungen.Location = new Point(SplitContainer1.Panel2.Padding.Left, SplitContainer1.Panel2.Padding.Top);
                HGpEinstellungen.Width = SplitContainer1.Panel2.Width - (SplitContainer1.Panel2.Padding.Left + SplitContainer1.Panel2.Padding.Right);
                // One extra top padding is subtracted as a gap above HGpImport; with the designer
                // values, 643 − 30 − 393 − 15 = 205.
                HGpEinstellungen.Height = SplitContainer1.Panel2.Height - (SplitContainer1.Panel2.Padding.Top + SplitContainer1.Panel2.Padding.Bottom) - HGpImport.Height - SplitContainer1.Panel2.Padding.Top;

                BEDGVFeldZuordnungOben.Location = new Point(0, PanelFeldzuordnungLaden.Height);
                BEDGVFeldZuordnungOben.Width = HGpEinstellungen.Width;
                BEDGVFeldZuordnungOben.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

                BEDGVFeldZuordnungUnten.Location = new Point(0, HGpEinstellungen.Panel.Height - PanelFeldzuordnungSpeichern.Height);
                BEDGVFeldZuordnungUnten.Width = HGpEinstellungen.Width;
                BEDGVFeldZuordnungUnten.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

                DGVFeldZuordnung.Location = new Point(0, PanelFeldzuordnungLaden.Height + BEDGVFeldZuordnungOben.Height);
                DGVFeldZuordnung.Width = HGpEinstellungen.Panel.Width;
                // The grid takes what remains between the load and save panels and the two
                // one-pixel edges; at the designer sizes this is panel height − 82.
                DGVFeldZuordnung.Height = HGpEinstellungen.Panel.Height - PanelFeldzuordnungLaden.Height - PanelFeldzuordnungSpeichern.Height - BEDGVFeldZuordnungOben.Height - BEDGVFeldZuordnungUnten.Height;
                DGVFeldZuordnung.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            }
            finally
            {
                this.ResumeLayout(false);
            }
        }
        
        /// <summary>
        /// Setz/Entfernt das häkchen für das Löschen bzw. Drucken in der Tabelle
        /// </summary>
        /// <param name="checkBoxChecked">häkchen bool zustand</param>
        private void SetDeleteCheck(bool checkBoxChecked)
        {
            Cursor.Current = Cursors.WaitCursor;

            // Without an attached table there is nothing to mark.
            DataTable dt = DGVImportDaten.DataSource.GetAttachedDataTable();
            if (dt == null) return;

            dt.Select();
            // BeginLoadData suspends notifications and constraints during the column swap;
            // EndLoadData in finally ends it even on failure.
            dt.BeginLoadData();

            try
            {
                DataColumn dc = ImportHelper.Session.CheckCol;

                // Removing the column and adding it back with a new DefaultValue fills that value
                // into every existing row in one step.
                dt.Columns.Remove(dc);

                dc.DefaultValue = checkBoxChecked;

                dt.Columns.Add(dc);
            }
            finally
            {
                // ResetBindings(false) refreshes the values only, since the column set stays the
                // same.
                dt.EndLoadData();

                ((BindingSource)DGVImportDaten.DataSource).ResetBindings(false);
            }

            Cursor.Current = Cursors.Default;
        }

        #region Context Menu - Event - Handler
        private void CmdHaeckchenSetzen_Execute(object sender, EventArgs e)
        {
            SetDeleteCheck(true);
        }

        private void CmdHaeckchenEntfernen_Execute(object sender, EventArgs e)
        {
            SetDeleteCheck(false);
        }
        #endregion

        string zuordnungDir = string.Empty;
        public string ZuordnungDir
        {
            get
            {
                // An empty field means the path has not been resolved yet; it is resolved once and
                // then cached.
                if (zuordnungDir == string.Empty)
                {
                    zuordnungDir = Path.Combine(PrincipalAccess.SharedFileFolderPath, "Zuordnungen");
                    if (!Directory<OFUser>.Exists(zuordnungDir))
                    {
                        // A missing directory is created and gets the share access rights for
                        // import files.
                        OfficeKitHelpers<OFAdmin>.EnsureDirectoryExists(zuordnungDir, true);
                        OfficeKitHelpers<OFAdmin>.AddDirectorySecurity<ImportIniShareAccessInfo.ImportIniShareRights>(zuordnungDir);
                    }
                }

                return zuordnungDir;
            }
        }

        /// <summary>
        /// Kopiert die Spalten - Zuordnungen in den CommonData Ordner
        /// </summary>
        private void CopyMappingsToSharedFolder()
        {
            string InstallationBasePath = OfficeKitHelpers.GetInstallationBasePath();

            string targetFileQualified = Path.Combine(Path.Combine(InstallationBasePath, @"Plugins\KIT_Datenpflege"), Zuordnung_Lexware);
            // Copies only when the bundled file exists and no copy exists yet, and never
            // overwrites, so an edited shared copy is kept.
            if (File<NoImpersonation>.Exists(targetFileQualified))
                if (!File<OFUser>.Exists(Path.Combine(ZuordnungDir, Zuordnung_Lexware)))
                   File<OFAdmin>.Copy<NoImpersonation>(targetFileQualified, Path.Combine(ZuordnungDir, Zuordnung_Lexware), false);
        }
        #region IMPORT
        /// <summary>
        /// Import Einstellungen
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RbSourceFileCSV_CheckedChanged(object sender, EventArgs e)
        {
            // The CSV format label and list are shown only while the CSV source is selected.
            LblCSVFormat.Visible = RbSourceFileCSV.Checked;
            CbxCSVDelimiter.Visible = RbSourceFileCSV.Checked;
        }

        #endregion
        #region IMPORT (Custom Mapping)

        private class MappingGUIBinding : ImportMappingGUIBinding_WinForms
        {
            public MappingGUIBinding(OKGrid grid, OKCommand cmdload, OKCommand cmdsave) : base(grid, cmdload, cmdsave) {}

            protected override void BindGUI()
            {
                base.BindGUI();
                // After the base binding builds the mapping columns, these two are hidden.
                DGVFeldZuordnung.Columns["_vw_(*)"].Visible = false;
                DGVFeldZuordnung.Columns["_v_Spezial"].Visible = false;                
            }
        }

        private class ArtikelImportHelper : ImportHelper<ArtikelBestandImportSession, MappingGUIBinding, ArtikelBestandImportWorker>
        {
            ArtikelBestand GUI;
            DataGridViewColumn DGVCol_Check;

            #region Le "CTor"
            public static ArtikelImportHelper Create(ArtikelBestand GUI)
            {
                // Session, worker and mapping binding are built in this order because the worker
                // needs the session and the binding needs the form's grid and commands.
                ArtikelBestandImportSession session = new ArtikelBestandImportSession(new TargetAccess_Wo5Db(GUI.ImportSession, GUI.ObjectBag.DataBaseManager, ".ArtBestImport"));
                ArtikelBestandImportWorker worker = new ArtikelBestandImportWorker(session);
                MappingGUIBinding binding = new MappingGUIBinding(GUI.DGVFeldZuordnung, GUI.CmdLoadMapping, GUI.CmdSaveMapping);
                return new ArtikelImportHelper(GUI, session, binding, worker);
            }

            private ArtikelImportHelper(ArtikelBestand GUI, ArtikelBestandImportSession Session, MappingGUIBinding MappingBinder, ArtikelBestandImportWorker Worker)
                : base(Session, MappingBinder, Worker) 
            {
                this.GUI = GUI;     
            }
            #endregion

            public override bool ImportIntoDb(bool showFeedback)
            {
                /* Der Import schlägt sich unmittelbar auf den Datenbestand nieder.
                 * Wg. Performancegründen wird daher auf eine Neuberechnung der GriD-Daten im Zuge deren Aktualisierung verzichtet.
                 */
                GUI.DGVImportDaten.DataSource.SuspendListChangedEvents();
                try { return base.ImportIntoDb(true); }
                finally
                {
                    // BeginInvoke runs the resume on the form's thread after the pending messages,
                    // including when the import throws.
                    GUI.BeginInvoke(new ThreadStart(() => { GUI.DGVImportDaten.DataSource.ResumeListChangedEvents(); }));
                }
            }

            protected override void BindSession()
            {
                GUI.AttachDataToGrid(Session.ImportDataSet, GUI.DGVImportDaten);
                // The check column is looked up by the session's column name.
                DGVCol_Check = GUI.DGVImportDaten.Columns[Session.CheckCol.ColumnName];

                /* In einer früheren Version gab es keine sprechende Spaltenbezeichnung für das Loescheinzelexemplar Flag. Wer eine solche Tabellenvorlage mit
                 * dieser alten Tabellenbezeichnung hat, den sollten wir auch noch bedienen können
                 */ 
                if (DGVCol_Check == null) DGVCol_Check = GUI.DGVImportDaten.Columns["X"];
                // The check column is moved to the first display position and sized to its cells.
                DGVCol_Check.DisplayIndex = 0;
                DGVCol_Check.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;                

                // Shows the source the reader loaded last.
                GUI.InfoSourceFile.Text = ImportReader.DisplayLastSource;
            }

            protected override void BindFilterAndSorting()
            {
                // The grid's current filter and sort are passed on, so the import uses the rows in
                // the order the user sees them.
                Session.CustomSourceFilter = GUI.DGVImportDaten.DataSource.Filter;
                Session.SourceSort = GUI.DGVImportDaten.DataSource.Sort;
                Session.SynchronizationMode = ImportSyncType.SynchronizeMatchedData;

                // "Set" writes the value in place; otherwise it is balanced against the current
                // stock.
                Session.ValueMode = GUI.Opt_BestandSetzen.Checked ? BestandValueMode.Inplace : BestandValueMode.Balance;                
                // "Leave unchanged" skips empty storage locations; otherwise the Exception mode is
                // used.
                Session.EmptyMode = GUI.Opt_LagerortNichtVeraendern.Checked ? BestandNullMode.LeaveOut : BestandNullMode.Exception;
            }

           #region Exporting - Methoden
          
            protected override bool ResetImportForReuse()
            {
                // Adds nothing to the base reset.
                return base.ResetImportForReuse();
            }


            #endregion
        }
        #endregion
    }
}
