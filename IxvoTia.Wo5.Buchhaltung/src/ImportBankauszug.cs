/*
 * Runs a dialog that reads account movements from an Excel or CSV file, shows them in an import
 * grid next to a field-mapping grid, and hands them to an import helper that writes them into the
 * database. The constructor wires events and fills the CSV format choices, and OnShown then either
 * rebinds a helper passed in from an earlier dialog or creates a new one. The Open button picks a
 * reader and loads the file, and the helper's BindSession attaches the session's data set to the
 * import grid. The Start button runs the import under GUILock, and the nested helper closes the
 * form on success.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Threading;
using System.Windows.Forms;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.ImportFramework;
using IxvoTia.OfficeKit.Krypton.Navigator;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO;
using IxvoTia.Wo5.Buchhaltung.BankauszugImport;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUITools;
using SimmoTech.Utils.Data;
using IxvoTia.GUITools.ImportFramework;
using ImpersonatedIO = IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO;

namespace IxvoTia.Wo5.Buchhaltung
{
    public sealed partial class ImportBankauszug : Wo5MaskOnlyInputWindow
    {
        /// <summary>
        /// Colour style built from PluginColor in CustomSettings and disposed with the form.
        /// </summary>
        PluginColorStyle PCS;
        /// <summary>
        /// Grid access passed in by the caller; Create wraps it in the import target.
        /// </summary>
        IBankauszugGridAccess GridHelper;
        /// <summary>
        /// The import helper holding session, mapping binder and worker; it stays null until
        /// OnShown if the constructor argument is not a BankauszugImportHelper.
        /// </summary>
        BankauszugImportHelper ImportHelper;
        /// <summary>
        /// Backing table of the CSV format combobox: a Description column for display and an Enum
        /// column holding either a CSVFormat value or an IImportDefinitions object.
        /// </summary>
        DataTable CbxCSVDelimiterSource;
        /// <summary>
        /// Cache for CSVImportPath; built on the first read while it is null or empty.
        /// </summary>
        string _CSVImportPath;
        /// <summary>
        /// Backing field of GUILock; only change it through the property so that the dependent
        /// controls follow.
        /// </summary>
        bool _GUILock;

        /// <summary>
        /// File name of the bundled mapping file that CopyMappingsToSharedFolder copies into
        /// ZuordnungDir.
        /// </summary>
        const string Zuordnung_Lexware = "Lexware Adressdaten.txt";

        /// <summary>
        /// Width in pixels kept for the right split panel, valid at the DPI stored in ConstsAtDpi;
        /// AdjustConstsToDpi rescales it.
        /// </summary>
        int SplitContainer1WidthDiff = 423;        // configured for 96px design
        /// <summary>
        /// DPI at which SplitContainer1WidthDiff is currently expressed.
        /// </summary>
        SizeF ConstsAtDpi = new SizeF(96f, 96f);   // initially configured for 96 px

        // Anpassung : Wichtige Konstanten und Breiten, die von der aktuellen DPI-Einstellung des Systems und des Formulars abhaengen:
        private bool AdjustConstsToDpi()
        {
            // nichts zu tun?
            if (ConstsAtDpi.Equals(this.CurrentAutoScaleDimensions)) return false;

            // die Workaround-feste Pixelbreite skalieren:
            SplitContainer1WidthDiff = (int)Math.Round(SplitContainer1WidthDiff * AutoScaleFactor.Width);

            // den akktuellen Wert einspeichern:
            ConstsAtDpi = this.CurrentAutoScaleDimensions;

            // True tells ScaleControl that the constants were rescaled for a new DPI.
            return true;
        }

        /// <summary>
        /// Rescales the pixel constants first and forwards the scaling to the base only when the
        /// DPI actually changed, so repeated calls at the same DPI leave the controls untouched.
        /// For example, moving from 96 to 144 DPI gives a width factor of 1.5, so 423 becomes
        /// Math.Round(634.5), which is 634 under the default to-even rounding.
        /// </summary>
        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            // Anpassung : Wichtige Konstanten, die von der aktuellen DPI-Einstellung des Systems und des Formulars abhaengen:
            if (AdjustConstsToDpi())
                base.ScaleControl(factor, specified);
        }

        /// <summary>
        /// Exposes the helper so that a caller can pass it to the constructor of a new dialog,
        /// where OnShown reuses it.
        /// </summary>
        internal IImportHelper ImportHelper4Reuse => ImportHelper;

        public ImportBankauszug(IBankauszugGridAccess GridHelper, IImportHelper ImportHelper)
        {
            // Layout stays suspended while the designer code runs and the form is switched to DPI
            // scaling against a 96-DPI base, so the base dimensions are set before any layout
            // pass.
            this.SuspendLayout();
            this.InitializeComponent();
            this.AutoScaleDimensions = new SizeF(96f, 96f);// configured for 96 px, 
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ResumeLayout(false);

            this.GridHelper = GridHelper;

            // The Open button loads the file and the Start button runs the import; both handlers
            // depend on ImportHelper, which only exists after OnShown.
            BtnLoadExcelFile.Click += new EventHandler(BtnLoadExcelFile_Click);
            BtnImportStarten.Click += new EventHandler(BtnImportStarten_Click);

            // The grid settings made after SetGridLayout override whatever the shared layout sets
            // for row adding and column reordering.
            SetGridLayout(DGVImportDaten, GridAppearance.MasterEditable);
            DGVImportDaten.AllowUserToAddRows = false;
            DGVImportDaten.AllowUserToOrderColumns = false;

            SetGridLayout(DGVFeldZuordnung, GridAppearance.MasterEditable);
            DGVFeldZuordnung.AllowUserToAddRows = false;
            DGVFeldZuordnung.AllowUserToOrderColumns = false;
            DGVFeldZuordnung.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
           
            // Keeps formatting errors in the mapping grid from raising exceptions.
            DGVFeldZuordnung.DataError += DGVFeldZuordnung_DataError;

            LblOeffnen.ForeColor = Color.Black;
            LblImportvorgang.ForeColor = Color.Black;
            LblGruppenZuordnung.ForeColor = Wo5Colors.DescriptionLableForeColor;
            LblCSVFormat.ForeColor = Wo5Colors.DescriptionLableForeColor;
            lblMWSt.ForeColor = Wo5Colors.DescriptionLableForeColor;
            lblEinheit.ForeColor = Wo5Colors.DescriptionLableForeColor;

            CmdLoadMapping.Visible = false;
            CmdSaveMapping.Visible = false;

            // The Excel radio button is checked before the CheckedChanged handler is attached, and
            // CSV is then checked after it, so that the handler fires once and shows the CSV
            // format label and combobox.
            RbSourceFileEXCEL.Checked = true;
            ChFirstRowContainsFieldlNames.Checked = true;
            // Both options are checked here; BtnImportStarten_Click refuses to import when neither
            // is set.
            ChBestehendeDatenAktualisieren.Checked = true;
            ChNichtVorhandeneDatenAnlegen.Checked = true;

            HaekchenInfo.Click += new EventHandler(HaekchenInfo_Click);

            RbSourceFileCSV.CheckedChanged += new EventHandler(RbSourceFileCSV_CheckedChanged);

            RbSourceFileEXCEL.Checked = false;
            RbSourceFileCSV.Checked = true;

            CmdHaeckchenSetzen.Execute += new EventHandler(CmdHaeckchenSetzen_Execute);
            CmdHaeckchenEntfernen.Execute += new EventHandler(CmdHaeckchenEntfernen_Execute);

            this.SizeChanged += new System.EventHandler(this.ImportArtikel_SizeChanged);

            // Copying the bundled mapping file may create ZuordnungDir as a side effect, through
            // its getter.
            CopyMappingsToSharedFolder();
            InitCbxCSVDelimiter();

            // An IImportHelper of any other type, or null, leaves the field null, and OnShown then
            // creates a fresh helper.
            this.ImportHelper = ImportHelper as BankauszugImportHelper;
        }

        /// <summary>
        /// Fills the CSV format combobox. Built-in formats come first, followed by installed import
        /// definitions, and both are shown by their Description.
        /// </summary>
        private void InitCbxCSVDelimiter()
        {
            CbxCSVDelimiterSource = new DataTable("CSVFormatChoices");
            CbxCSVDelimiterSource.Columns.Add("Description", typeof(string));
            CbxCSVDelimiterSource.Columns.Add("Enum", typeof(object));

            foreach (EnumProperties<CSVFormat> CSVFormat in EnumProperties<CSVFormat>.GetAll())
            {
                // Schema_ini is left out as a choice; csvFormat falls back to it whenever the
                // selected value is not a CSVFormat, for example when an installed definition is
                // chosen.
                if (CSVFormat.Enum != IxvoTia.OfficeKit.ImportFramework.CSVFormat.Schema_ini)     // do not choose for generic CSV
                {
                    CbxCSVDelimiterSource.Rows.Add(new object[] { CSVFormat.Description, CSVFormat.Enum });
                }
            }

            SearchForInstalledImportDefinitions();
            // Each installed definition becomes a row whose key is the display text and whose
            // value is the IImportDefinitions object itself, which BtnLoadExcelFile_Click passes
            // to ImportDataSetReader_CSV.Create.
            foreach (var item in InstalledInfos)
            {
                CbxCSVDelimiterSource.Rows.Add(new object[] { item.Key, item.Value });
            }

            CbxCSVDelimiter.DataSource = CbxCSVDelimiterSource;
            CbxCSVDelimiter.DisplayMember = "Description";
            CbxCSVDelimiter.ValueMember = "Enum";
        }

        /// <summary>
        /// Name-to-definition map read by InitCbxCSVDelimiter after
        /// SearchForInstalledImportDefinitions has run.
        /// </summary>
        Dictionary<string, IImportDefinitions> InstalledInfos = new Dictionary<string, IImportDefinitions>();
        private void SearchForInstalledImportDefinitions()
        {
        }

        /// <summary>
        /// Suppresses every data error of the mapping grid. Only the exact flag combination
        /// Formatting plus Display with an ArgumentException also invalidates the row so that it is
        /// repainted; a context holding any further flag does not match the equality test.
        /// </summary>
        private void DGVFeldZuordnung_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            if (e.Context == (DataGridViewDataErrorContexts.Formatting | DataGridViewDataErrorContexts.Display) &&
                (
                    e.Exception is System.ArgumentException
                ))
            {
                ((OKGrid)sender).InvalidateRow(e.RowIndex);
            }

            e.ThrowException = false;
        }




        /// <summary>
        /// Runs the base settings first, then builds PCS and applies it to both grids and the three
        /// header groups; Dispose releases PCS.
        /// </summary>
        protected override void CustomSettings()
        {
            base.CustomSettings();

            PCS = new PluginColorStyle(this.PluginColor);

            StyleHelper.ActiveStyle(this.DGVFeldZuordnung, PCS);
            StyleHelper.ActiveStyle(this.DGVImportDaten, PCS);
            StyleHelper.ActiveStyle(this.HGpEinstellungen, PCS);
            StyleHelper.ActiveStyle(this.HGpImport, PCS);
            StyleHelper.ActiveStyle(this.HGpImportDaten, PCS);

            PanelFeldzuordnungLaden.StateCommon.Color1 = Wo5Colors.DetailFormBackColor;
            PanelFeldzuordnungSpeichern.StateCommon.Color1 = Wo5Colors.DetailFormBackColor;
            PanelOpenImportFile.StateCommon.Color1 = Wo5Colors.DetailFormBackColor;
            PanelFeldzuordnungSpeichern.StateCommon.Color1 = Wo5Colors.DetailFormBackColor;
            PanelOpenImportFile.StateCommon.Color1 = Wo5Colors.DetailFormBackColor;
            PanelStartImportVorgang.StateCommon.Color1 = Wo5Colors.DetailFormBackColor;
        }

        /// <summary>
        /// Re-runs AdjustLayout on every resize so the right panel keeps its fixed width and the
        /// grids fill their groups.
        /// </summary>
        private void ImportArtikel_SizeChanged(object sender, System.EventArgs e)
        {
            AdjustLayout();
        }

        protected override void CustomLayout()
        {
            base.CustomLayout();

            AdjustLayout();
        }

        /// <summary>
        /// Puts the button bar under base navigation with the Close button as the first tab stop.
        /// </summary>
        protected override void InitializeNavigation()
        {
            base.InitializeNavigation(OkPanelButtonBar, OkButtonClose);
            OkButtonClose.TabIndex = 0;
        }

        /// <summary>
        /// Runs after the base handling. A helper carried over through the constructor is rebound
        /// to this form; otherwise a new helper is built with a new session, worker and mapping
        /// binder.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            if (ImportHelper != null)
            {
                BankauszugImportHelper.Reuse(ImportHelper, this);
            }
            else
            {
                ImportHelper = BankauszugImportHelper.Create(this);
            }
        }


        private void HaekchenInfo_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Chooses the reader from the radio buttons and the CSV format, then loads the file.
        /// Fixed-delimiter formats construct a CSV reader directly; Installed and Schema_ini go
        /// through the factory with the selected definition, which is null when a plain CSVFormat
        /// is selected. Any other format leaves the previous ImportReader in place before
        /// LoadImportData runs.
        /// </summary>
        private void BtnLoadExcelFile_Click(object sender, EventArgs e)
        {
            if (RbSourceFileCSV.Checked)
            {
                switch (csvFormat)
                {
                    case CSVFormat.SpaceDelimited:
                    case CSVFormat.ColonDelimited:
                    case CSVFormat.SemiColonDelimited:
                    case CSVFormat.TabDelimited:
                        ImportHelper.ImportReader = new ImportDataSetReader_CSV(CSVImportPath, csvFormat);
                        break;
                    case CSVFormat.Installed:
                    case CSVFormat.Schema_ini:
                        ImportHelper.ImportReader = ImportDataSetReader_CSV.Create(CSVImportPath, csvFormat, CbxCSVDelimiter.SelectedValue as IImportDefinitions);
                        break;
                    default:
                        break;
                }
            }
            else
            {
                ImportHelper.ImportReader = new ImportDataSetReader_EXCEL();
            }

            // The checkbox tells the loader whether the first row holds the column names.
            ImportHelper.LoadImportData(ChFirstRowContainsFieldlNames.Checked);
        }

        /// <summary>
        /// Selected combobox value as CSVFormat. When the value is an IImportDefinitions or nothing
        /// is selected, the as-cast yields null and Schema_ini is returned.
        /// </summary>
        private CSVFormat csvFormat 
        { 
            get 
            {
                var csvChoice = CbxCSVDelimiter.SelectedValue as CSVFormat?;

                return csvChoice.HasValue
                    ? csvChoice.Value
                    : CSVFormat.Schema_ini;
            }
        }

        /// <summary>
        /// Built lazily from the application data path for the base program section combined with
        /// the caller assembly folder, then cached in _CSVImportPath.
        /// </summary>
        public string CSVImportPath
        {
            get
            {
                if (string.IsNullOrEmpty(_CSVImportPath))
                {
                    _CSVImportPath = Path.Combine(OfficeKitHelpers.GetApplicationDataPath(Wo5Consts.PrgSectionBase), OfficeKitHelpers.GetCallerAssemblyFolder());
                }
                return _CSVImportPath;
            }
        }

        /// <summary>
        /// Import does nothing while already locked or while the mapping grid has no data, and it
        /// needs at least one of the two sync options checked.
        /// </summary>
        private void BtnImportStarten_Click(object sender, EventArgs e)
        {
            if (GUILock) return;

            if (!DGVFeldZuordnung.DataSource.DataAvailable()) return;

            if (!(ChNichtVorhandeneDatenAnlegen.Checked || ChBestehendeDatenAktualisieren.Checked))
            {
                MessageBox.Show(string.Format("Damit Daten importiert werden können muss mindestens eine der beiden Optionen{0}{0}- 'Bestehende Daten aktualisieren.', oder{0}- 'Nicht vorhandene Daten anlegen.' ausgewählt sein.{0}{0}Bitte wählen Sie jetzt die gewünschte/n Option/en aus.", Environment.NewLine), @"office freund", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The lock disables the grids and buttons for the duration of the import and is
            // released in finally even if ImportIntoDb throws. The helper closes the form through
            // BeginInvoke, which runs after this finally, so the close is not blocked by
            // OnValidateOnExit.
            GUILock = true;
            try
            {
                ImportHelper.ImportIntoDb(false);
            }
            finally
            {
                GUILock = false;
            }
        }

        /// <summary>
        /// Setting the same value again does nothing. A change toggles Enabled on the two grids and
        /// on the Open, Start, load and save mapping buttons, all to the inverse of the lock.
        /// </summary>
        public bool GUILock
        {
            get
            {
                return _GUILock;
            }
            set
            {
                if (_GUILock != value)
                {
                    _GUILock = value;
                    DGVFeldZuordnung.Enabled = !value;
                    DGVImportDaten.Enabled = !value;
                    BtnImportStarten.Enabled = !value;
                    BtnLoadMapping.Enabled = !value;
                    BtnSaveMapping.Enabled = !value;
                    BtnLoadExcelFile.Enabled = !value;
                }
            }
        }

        /// <summary>
        /// Cancels closing while an import holds GUILock, then lets the base validation run.
        /// </summary>
        protected override void OnValidateOnExit(FormClosingEventArgs e)
        {
            if (GUILock)
            {
                e.Cancel = true;
            }

            base.OnValidateOnExit(e);
        }

        /// <summary>
        /// Binds the first table of the data set to the grid through a new binding source.
        /// DataMember is set before DataSource while painting, binding and change events are
        /// suspended; the finally resumes them in reverse order.
        /// </summary>
        private void AttachDataToGrid(FastSerializableDataSet dataSet, OKGrid DGV)
        {
            OKBindingSource BS = new OKBindingSource();
            DGV.SuspendPaint();
            BS.SuspendBinding();
            BS.SuspendListChangedEvents();
            try
            {
                BS.DataMember = dataSet.Tables[0].TableName;
                BS.DataSource = dataSet;
                DGV.DataSource = BS;
            }
            finally
            {
                BS.ResumeListChangedEvents();
                BS.ResumeBinding();
                DGV.ResumePaint();
            }
            // Resetting with the metadata flag set makes the grid re-read the schema of the new
            // table before SetLastState is applied.
            BS.ResetBindings(true);
            DGV.SetLastState();
        }

        protected override void OnSaveOnExit(FormClosingEventArgs e)
        {
            base.OnSaveOnExit(e);
        }

        /// <summary>
        /// Lays out both halves by hand inside one suspended layout. For example, a split container
        /// 893 px wide gives a splitter distance of 893 - 423 = 470, so Panel2 stays 423 px wide;
        /// the splitter is unlocked only for this assignment.
        /// </summary>
        private void AdjustLayout()
        {
            this.SuspendLayout();
            try
            {
                SplitContainer1.IsSplitterFixed = false;
                SplitContainer1.SplitterDistance = SplitContainer1.Width - SplitContainer1WidthDiff;
                SplitContainer1.FixedPanel = FixedPanel.Panel2;
                SplitContainer1.IsSplitterFixed = true;

                //Import Daten
                this.BEDGVImportDatenTop.Location = new Point(0, this.PanelOpenImportFile.Height);
                this.BEDGVImportDatenTop.Width = this.HGpImportDaten.Width;
                this.BEDGVImportDatenTop.Anchor = (AnchorStyles)((int)AnchorStyles.Top | (int)AnchorStyles.Left | (int)AnchorStyles.Right);
                // The import grid gets the height left under the file panel and the 1 px edge
                // line.
                this.DGVImportDaten.Height = this.HGpImportDaten.Panel.Height - PanelOpenImportFile.Height - BEDGVImportDatenTop.Height;

                this.HGpEinstellungen.Location = new Point(this.SplitContainer1.Panel2.Padding.Left, this.SplitContainer1.Panel2.Padding.Top);
                this.HGpEinstellungen.Width = this.SplitContainer1.Panel2.Width - (this.SplitContainer1.Panel2.Padding.Left + this.SplitContainer1.Panel2.Padding.Right);
                // The mapping group fills Panel2 minus its padding, minus the import group, minus
                // one more top padding as a gap. With a 642 px panel, 15 px padding and a 171 px
                // import group, it gets 642 - 30 - 171 - 15 = 426 px.
                this.HGpEinstellungen.Height = this.SplitContainer1.Panel2.Height - (this.SplitContainer1.Panel2.Padding.Top + this.SplitContainer1.Panel2.Padding.Bottom) - this.HGpImport.Height - this.SplitContainer1.Panel2.Padding.Top;

                //Feldzuordnung
                this.BEDGVFeldZuordnungOben.Location = new Point(0, PanelFeldzuordnungLaden.Height);
                this.BEDGVFeldZuordnungOben.Width = HGpEinstellungen.Width;
                this.BEDGVFeldZuordnungOben.Anchor = (AnchorStyles)((int)AnchorStyles.Top | (int)AnchorStyles.Left | (int)AnchorStyles.Right);

                // The lower edge line sits directly above the save panel at the bottom of the
                // mapping group.
                this.BEDGVFeldZuordnungUnten.Location = new Point(0, HGpEinstellungen.Panel.Height - PanelFeldzuordnungSpeichern.Height);
                this.BEDGVFeldZuordnungUnten.Width = HGpEinstellungen.Width;
                this.BEDGVFeldZuordnungUnten.Anchor = (AnchorStyles)((int)AnchorStyles.Bottom | (int)AnchorStyles.Left | (int)AnchorStyles.Right);

                this.DGVFeldZuordnung.Location = new Point(0, PanelFeldzuordnungLaden.Height + BEDGVFeldZuordnungOben.Height);
                this.DGVFeldZuordnung.Width = HGpEinstellungen.Panel.Width;
                // The mapping grid takes what remains between the load panel, the save panel and
                // the two 1 px edge lines.
                this.DGVFeldZuordnung.Height = HGpEinstellungen.Panel.Height - PanelFeldzuordnungLaden.Height - PanelFeldzuordnungSpeichern.Height - this.BEDGVFeldZuordnungOben.Height - this.BEDGVFeldZuordnungUnten.Height;
                this.DGVFeldZuordnung.Anchor = (AnchorStyles)((int)AnchorStyles.Top | (int)AnchorStyles.Bottom | (int)AnchorStyles.Left | (int)AnchorStyles.Right);
            }
            finally
            {
                this.ResumeLayout(false);
            }
        }

        /// <summary>
        /// Sets or clears the check of every imported row at once. The session's check column is
        /// removed and added back with the new DefaultValue, because a DataTable fills a newly
        /// added column in all existing rows with its default. A missing attached table returns
        /// early.
        /// </summary>
        private void SetDeleteCheck(bool checkBoxChecked)
        {
            Cursor.Current = Cursors.WaitCursor;
            DataTable DT = DGVImportDaten.DataSource.GetAttachedDataTable();
            if (DT == null) return;
            DT.Select();
            DT.BeginLoadData();
            try
            {
                DataColumn ChkCol = ImportHelper.Session.CheckCol;
                DT.Columns.Remove(ChkCol);
                ChkCol.DefaultValue = checkBoxChecked;
                // The re-added column lands at the end of the table, which is where BindSession
                // expects the check column.
                DT.Columns.Add(ChkCol);
            }
            finally
            {
                DT.EndLoadData();
                // Refreshes the grid values without rebuilding its columns.
                DGVImportDaten.DataSource.ResetBindings(false);
            }
            Cursor.Current = Cursors.Default;
        }

        private void CmdHaeckchenSetzen_Execute(object sender, EventArgs e)
        {
            SetDeleteCheck(true);
        }

        private void CmdHaeckchenEntfernen_Execute(object sender, EventArgs e)
        {
            SetDeleteCheck(false);
        }

        /// <summary>
        /// Empty until the first ZuordnungDir read; the getter uses the empty string as its "not
        /// yet built" marker.
        /// </summary>
        string zuordnungDir = string.Empty;

        /// <summary>
        /// Mapping folder under the shared file folder. On first use it is created as OFAdmin with
        /// mandant share rights if an OFUser check does not find it; the path is then cached.
        /// </summary>
        public string ZuordnungDir
        {
            get
            {
                if (zuordnungDir == string.Empty)
                {
                    zuordnungDir = Path.Combine(PrincipalAccess.SharedFileFolderPath, "Zuordnungen");

                    if (!ImpersonatedIO.Directory<OFUser>.Exists(zuordnungDir))
                    {
                        OfficeKitHelpers<OFAdmin>.EnsureDirectoryExists(zuordnungDir);
                        OfficeKitHelpers<OFAdmin>.AddDirectorySecurity<MandantShareRights>(zuordnungDir);
                    }

                }
                return zuordnungDir;
            }
        }

        /// <summary>
        /// Copies the bundled mapping file from the installation plugin folder into ZuordnungDir
        /// once. Nothing happens if the source is missing or the target already exists, and the
        /// copy is made without overwriting.
        /// </summary>
        private void CopyMappingsToSharedFolder()
        {
            string LexwPath = Path.Combine(Path.Combine(OfficeKitHelpers.GetInstallationBasePath(), "Plugins\\KIT_Datenpflege"), Zuordnung_Lexware);
            if (ImpersonatedIO.File<NoImpersonation>.Exists(LexwPath))
            {
                if (!ImpersonatedIO.File<OFUser>.Exists(Path.Combine(ZuordnungDir, Zuordnung_Lexware)))
                {
                    ImpersonatedIO.File<OFAdmin>.Copy<NoImpersonation>(LexwPath, Path.Combine(ZuordnungDir, Zuordnung_Lexware), false);
                }
            }
        }

        /// <summary>
        /// The CSV format label and combobox are shown only while CSV is the source type.
        /// </summary>
        private void RbSourceFileCSV_CheckedChanged(object sender, EventArgs e)
        {
            LblCSVFormat.Visible = RbSourceFileCSV.Checked;
            CbxCSVDelimiter.Visible = RbSourceFileCSV.Checked;
        }


        /// <summary>
        /// Mapping binder for this dialog; after the base binding it hides two helper columns of
        /// the mapping grid by name.
        /// </summary>
        private class MappingGUIBinding : ImportMappingGUIBinding_WinForms
        {
            public MappingGUIBinding(OKGrid grid, OKCommand cmdload, OKCommand cmdsave) : base(grid, cmdload, cmdsave) { }

            protected override void BindGUI()
            {
                base.BindGUI();

                DGVFeldZuordnung.Columns["_vw_(*)"].Visible = false;
                DGVFeldZuordnung.Columns["_v_Spezial"].Visible = false;
            }
        }



        // ---------------------------------------------------------------------------------------------------
        private class BankauszugImportHelper : ImportHelper<BankauszugImportSession, MappingGUIBinding, BankauszugImportWorker>
        {
            /// <summary>
            /// Form the helper works on; Reuse replaces it so a helper can outlive one dialog.
            /// </summary>
            ImportBankauszug GUI;

            /// <summary>
            /// Grid column that shows the row check, taken as the last grid column in BindSession;
            /// Reuse clears it.
            /// </summary>
            DataGridViewColumn DGVCol_Check;

            /// <summary>
            /// Runs the base import without feedback, passing false whatever showFeedback holds,
            /// while list-change events of the import grid and the three combobox sources are
            /// suspended. The Einheit and MWSt texts are captured first, because the resume code
            /// restores them.
            /// </summary>
            public override bool ImportIntoDb(bool showFeedback)
            {
                var success = false;

                var Einheit = GUI.Einheit.Text;
                var MWSt = GUI.MWSt.Text;

                GUI.DGVImportDaten.DataSource.SuspendListChangedEvents();
                BSArtikelGruppen.SuspendListChangedEvents();
                BSMWSt.SuspendListChangedEvents();
                BSEinheit.SuspendListChangedEvents();
                try
                {
                    success = base.ImportIntoDb(false);

                    return success;
                }
                finally
                {

                    // Posted to the UI thread so that it runs after the current click handler,
                    // including its GUILock release, has finished. It resumes events and refreshes
                    // bindings, restores the two texts and, only on success, closes the form with
                    // DialogResult OK.
                    GUI.BeginInvoke(new ThreadStart(() =>
                    {
                        BSArtikelGruppen.ResumeListChangedEvents();
                        BSArtikelGruppen.ResetBindings(false);

                        BSMWSt.ResumeListChangedEvents();
                        BSMWSt.ResetBindings(false);

                        BSEinheit.ResumeListChangedEvents();
                        BSEinheit.ResetBindings(false);

                        GUI.DGVImportDaten.DataSource.ResumeListChangedEvents();

                        GUI.MWSt.Text = MWSt;
                        GUI.Einheit.Text = Einheit;

                        if (success)
                        {
                            GUI.DialogResult = DialogResult.OK;
                            GUI.Close();
                        }
                    }));
                }
            }


            /// <summary>
            /// Ensures the group checklist is bound to an OKBindingSource. Any other data source is
            /// replaced by a new, empty one before it is returned.
            /// </summary>
            private OKBindingSource BSArtikelGruppen
            {
                get
                {
                    OKBindingSource _ds = GUI.ClbArtikelGruppen.DataSource as OKBindingSource;
                    if (_ds == null)
                    {
                        _ds = new OKBindingSource();
                        GUI.ClbArtikelGruppen.DataSource = _ds;
                    }
                    return _ds;
                }
            }

            /// <summary>
            /// Same lazy binding-source rule for the MWSt combobox.
            /// </summary>
            private OKBindingSource BSMWSt
            {
                get
                {
                    OKBindingSource _ds = GUI.MWSt.DataSource as OKBindingSource;
                    if (_ds == null)
                    {
                        _ds = new OKBindingSource();
                        GUI.MWSt.DataSource = _ds;
                    }
                    return _ds;
                }
            }

            /// <summary>
            /// Same lazy binding-source rule for the Einheit combobox.
            /// </summary>
            private OKBindingSource BSEinheit
            {
                get
                {
                    OKBindingSource _ds = GUI.Einheit.DataSource as OKBindingSource;
                    if (_ds == null)
                    {
                        _ds = new OKBindingSource();
                        GUI.Einheit.DataSource = _ds;
                    }
                    return _ds;
                }
            }

            /// <summary>
            /// Rebinds an existing helper to a new form: new GUI, a new mapping binder for its grid
            /// and commands, and a cleared check column. The helper refreshes only if its session
            /// already holds a fill data set.
            /// </summary>
            public static void Reuse(BankauszugImportHelper Helper, ImportBankauszug GUI)
            {
                Helper.GUI = GUI;
                Helper.MappingGUIBinder = new MappingGUIBinding(GUI.DGVFeldZuordnung, GUI.CmdLoadMapping, GUI.CmdSaveMapping);
                Helper.DGVCol_Check = null;
                if (Helper.Session.FillDataSet != null)
                    Helper.PerformRefresh();
            }

            /// <summary>
            /// Builds a new helper chain: target access over the grid helper, a session with the
            /// persisted global settings, a worker on that session, and a mapping binder on this
            /// form's grid and commands.
            /// </summary>
            public static BankauszugImportHelper Create(ImportBankauszug GUI)
            {
                TargetAccess_OffenePostenAbgleich Target = new TargetAccess_OffenePostenAbgleich(GUI.GridHelper);
                BankauszugImportSession Session = new BankauszugImportSession(Target, GUI.PersistedGlobalSettings.Settings);
                BankauszugImportWorker Worker = new BankauszugImportWorker(Session);
                MappingGUIBinding Binder = new MappingGUIBinding(GUI.DGVFeldZuordnung, GUI.CmdLoadMapping, GUI.CmdSaveMapping);

                return new BankauszugImportHelper(GUI, Session, Binder, Worker);
            }

            private BankauszugImportHelper(ImportBankauszug GUI, BankauszugImportSession Session, MappingGUIBinding MappingBinder, BankauszugImportWorker Worker) : base(Session, MappingBinder, Worker)
            {
                this.GUI = GUI;
            }

            /// <summary>
            /// Attaches the session's import data set to the import grid and treats its last column
            /// as the check column. That column is moved to the first display position, sized to
            /// its cells and frozen so it stays visible while scrolling. The source text box then
            /// shows the reader's last source.
            /// </summary>
            protected override void BindSession()
            {
                GUI.AttachDataToGrid(Session.ImportDataSet, GUI.DGVImportDaten);
                DGVCol_Check = GUI.DGVImportDaten.Columns[GUI.DGVImportDaten.Columns.Count - 1];
                DGVCol_Check.DisplayIndex = 0;
                DGVCol_Check.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
                DGVCol_Check.Frozen = true;

                GUI.InfoSourceFile.Text = this.ImportReader.DisplayLastSource;
            }

            /// <summary>
            /// Copies the import grid's current filter and sort, the default unit and VAT rate into
            /// the session, and sets matched-data synchronisation.
            /// </summary>
            protected override void BindFilterAndSorting()
            {
                Session.CustomSourceFilter = GUI.DGVImportDaten.DataSource.Filter;
                Session.SourceSort = GUI.DGVImportDaten.DataSource.Sort;
                Session.Einheit = GetSelectedEinheit();
                Session.MWSt = GetSelectedMWSt();
                Session.SynchronizationMode = ImportSyncType.SynchronizeMatchedData;
            }

            /// <summary>
            /// Returns 0 when no VAT entry is selected. Otherwise SelectedValue must be a boxed
            /// decimal, since the unboxing cast fails for any other numeric type.
            /// </summary>
            private decimal GetSelectedMWSt()
            {
                if (GUI.MWSt.SelectedIndex > -1)
                {
                    return (decimal)GUI.MWSt.SelectedValue;
                }
                return 0;
            }

            /// <summary>
            /// Returns an empty string when no unit is selected; otherwise SelectedValue must be a
            /// string.
            /// </summary>
            private string GetSelectedEinheit()
            {
                if (GUI.Einheit.SelectedIndex > -1)
                {
                    return (string)GUI.Einheit.SelectedValue;
                }
                return string.Empty;
            }

            /// <summary>
            /// Keeps the checked groups across a reset: their IDs are read before the base reset
            /// and applied again afterwards.
            /// </summary>
            protected override bool ResetImportForReuse()
            {
                var groupIDs = GetSelectedGroupIDs();
                var result = base.ResetImportForReuse();

                SetSelectedGroupIDs(groupIDs);
                return result;
            }

            /// <summary>
            /// Checks each list item whose primary key is in GroupIDs and unchecks all others. Each
            /// found ID is removed from the working copy so it can match only one item. For
            /// example, IDs [3, 7] against items with keys 3, 5, 7 check the first and last items
            /// and uncheck the middle one.
            /// </summary>
            private void SetSelectedGroupIDs(int[] GroupIDs)
            {
                var _GroupIDs = new List<int>(GroupIDs);
                GUI.ClbArtikelGruppen.SuspendLayout();
                try
                {
                    for (int idx = 0; idx < GUI.ClbArtikelGruppen.Items.Count; ++idx)
                    {
                        var item = (DataRowView)GUI.ClbArtikelGruppen.Items[idx];
                        var DR = item.Row;
                        // Every item must be a DataRowView of a table whose first primary-key
                        // column holds an int.
                        var _idx = _GroupIDs.FindIndex(a => ((int)DR[DR.Table.PrimaryKey[0]]) == a);
                        var DR_ID_checked = _idx > -1;
                        if (DR_ID_checked)
                        {
                            _GroupIDs.RemoveAt(_idx);
                        }
                        GUI.ClbArtikelGruppen.SetItemChecked(idx, DR_ID_checked);
                    }
                }
                finally
                {
                    GUI.ClbArtikelGruppen.ResumeLayout(true);
                }
            }

            /// <summary>
            /// Collects the int primary keys of the checked items in the order of CheckedIndices;
            /// with nothing checked it returns an empty array.
            /// </summary>
            private int[] GetSelectedGroupIDs()
            {
                var groupIDs = new List<int>();
                foreach (int idx in GUI.ClbArtikelGruppen.CheckedIndices)
                {
                    var item = (DataRowView)GUI.ClbArtikelGruppen.Items[idx];
                    var DR = item.Row;
                    groupIDs.Add((int)DR[DR.Table.PrimaryKey[0]]);
                }
                return groupIDs.ToArray();
            }

        }//class BankauszugImportHelper



    }
}
