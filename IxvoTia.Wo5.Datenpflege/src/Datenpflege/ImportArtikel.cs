using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Data;
using System.Collections.Generic;

using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Krypton.Navigator;
using static IxvoTia.OfficeKit.UserAccessRights;
using IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO;
using IxvoTia.OfficeKit.Logon;
using static IxvoTia.OfficeKit.Plugin.DbManager;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.ImportFramework;
using IxvoTia.GUITools.ImportFramework;
using IxvoTia.Wo5.Datenpflege.ArtikelImport;
using IxvoTia.Wo5.GUITools;
using IxvoTia.Wo5.Constants;
using SimmoTech.Utils.Data;

namespace IxvoTia.Wo5.Datenpflege
{
    /// <summary>
    /// The attribute arguments carry the menu texts, the color, the Artikel menu category, the
    /// Allgemein scope and the Crud and Execute rights under which the dialog is listed.
    /// </summary>
    [MenuListedPluginExtAttribute("KIT", "ImportArtikel", "Allgemein",
    @"Artikeldaten aus Excel-, bzw. CSV-Dateien importieren, bzw. aktualisieren",
    @"",
    @"Importieren, bzw. aktualisieren Sie Artikeldaten, aus Excel-, bzw. CSV-Dateien.",
    "#0E67E2", MenuCategorys.Artikel, @"Artikeldaten aus Excel-, bzw. CSV-Dateien importieren, bzw. aktualisieren", "KIT1.0000",
    OfficeKit.UserAccessRights.StandardScopes.Allgemein, OfficeKit.UserAccessRights.Right.Crud | OfficeKit.UserAccessRights.Right.Execute, "", false)]
    public sealed class ImportArtikel : Wo5MaskOnlyInputWindow
    {
        #region private Members
        /// <summary>
        /// Created in CustomSettings from PluginColor and shared by every StyleHelper.ActiveStyle
        /// call there; Dispose releases it and sets it back to null.
        /// </summary>
        PluginColorStyle PCS = null;
        /// <summary>
        /// Null until OnShown runs ArtikelImportHelper.Create; the load and start handlers call
        /// through it without a null check.
        /// </summary>
        ArtikelImportHelper ImportHelper;
        /// <summary>
        /// When this is null or empty, StoreToRemovedSourcesListsHandler returns before touching
        /// SyncLocks.
        /// </summary>
        string RemovedSourcesListsFolder = null;
        /// <summary>
        /// Refers to the same DataTable that InitCbxCSVDelimiter binds to CbxCSVDelimiter.
        /// </summary>
        DataTable CbxCSVDelimiterSource = null;
        /// <summary>
        /// Assigned in OnShown before the helper is created, because Create wraps it in
        /// TargetAccess_Wo5Db.
        /// </summary>
        ISession ImportSession = null;
        /// <summary>
        /// Backing field for CSVImportPath; null or empty means the path has not been built yet.
        /// </summary>
        string _CSVImportPath = null;
        bool _GUILock = false;
        /// <summary>
        /// The bare file name is joined both to the plugin's installation folder and to
        /// ZuordnungDir, so source and copy carry the same name.
        /// </summary>
        const string Zuordnung_Lexware = "Lexware Adressdaten.txt";

        /// <summary>
        /// Maps a reason string to its lock object. Entries are created on demand and never
        /// removed, so there is one object per distinct reason for the dialog's lifetime.
        /// </summary>
        Dictionary<string, object> SyncLocks = new Dictionary<string, object>();

        /// <summary>
        /// The key becomes the Description text of a CbxCSVDelimiter row, and the value is stored
        /// in that row's Enum cell.
        /// </summary>
        Dictionary<string, IImportDefinitions> InstalledInfos = new Dictionary<string, IImportDefinitions>();

        /// <summary>
        /// Starts as the empty string, which ZuordnungDir treats as "not computed". A null here
        /// would never equal string.Empty, so the lazy build would be skipped.
        /// </summary>
        string zuordnungDir = string.Empty;

        #endregion

        /// <summary>
        /// Width of the right column at 96 dpi. AdjustConstsToDpi rescales it when the dpi changes.
        /// </summary>
        private int SplitContainer1WidthDiff = 423;
        /// <summary>
        /// Records the dpi that SplitContainer1WidthDiff is currently scaled for. It starts at 96
        /// to match the AutoScaleDimensions the constructor sets.
        /// </summary>
        private SizeF ConstsAtDpi = new SizeF(96, 96);
		private Guid CurrentImportRunID = Guid.NewGuid();
		#region For Semi-High DPI
		/// <summary>
		/// Returns true only after it has rescaled SplitContainer1WidthDiff and recorded the new
		/// dpi, so each dpi change scales the constant exactly once.
		/// </summary>
		private bool AdjustConstsToDpi()
		{
			// Object.Equals on the two boxed SizeF values, so this is true only when width and
			// height both match.
			if (string.Equals(ConstsAtDpi, this.CurrentAutoScaleDimensions))
				return false;

			// At 96 dpi the value is 423. At 144 dpi (factor 1.5) it becomes Math.Round(634.5) =
			// 634, because midpoint rounding goes to the even number. At 120 dpi it becomes
			// Math.Round(528.75) = 529.
			this.SplitContainer1WidthDiff = (int)Math.Round((double)this.SplitContainer1WidthDiff * this.AutoScaleFactor.Width);

			// Stored after scaling, so a later call at the same dpi takes the early return and the
			// constant is not multiplied a second time.
			this.ConstsAtDpi = this.CurrentAutoScaleDimensions;
			return true;
		}
		/// <summary>
		/// Overrides the framework's per-control scaling, so that the width constant and the
		/// controls are scaled together or not at all.
		/// </summary>
		protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
		{
			// Base scaling runs only when the dpi differs from the one the constants were last
			// adjusted for, so a repeated call at the same dpi leaves the controls unscaled.
			if (this.AdjustConstsToDpi())
			{
				base.ScaleControl(factor, specified);
			}
		}
		#endregion

		#region Constructors
		/// <summary>
		/// Standard Constructor
		/// </summary>
		public ImportArtikel() : base()
        {
            // Layout stays suspended across InitializeComponent and the dpi settings, so the
            // designer sizes are not laid out before the scaling mode is final.
            this.SuspendLayout();

            InitializeComponent();

			// Set after InitializeComponent, which sets Inherit. This makes 96 dpi the baseline
			// for SplitContainer1WidthDiff and ConstsAtDpi.
			this.AutoScaleDimensions = new SizeF(96, 96);
			// Dpi mode compares the 96 dpi baseline with the screen dpi. At 120 dpi, for example,
			// AutoScaleFactor.Width is 1.25.
			this.AutoScaleMode = AutoScaleMode.Dpi;

			// Passing false skips an immediate layout pass. The hand-made layout comes later from
			// CustomLayout and SizeChanged through AdjustLayout.
			this.ResumeLayout(false);

            // Both handlers use ImportHelper, which exists only once OnShown has run.
            this.BtnLoadExcelFile.Click += BtnLoadExcelFile_Click;
            this.BtnImportStarten.Click += BtnImportStarten_Click;
            
            // These settings come after InitializeComponent, so they override the designer value
            // of true for AllowUserToOrderColumns on both grids.
            this.SetGridLayout(this.DGVImportDaten, Wo5MainWindow.GridAppearance.MasterEditable);
            this.DGVImportDaten.AllowUserToAddRows = false;
            this.DGVImportDaten.AllowUserToOrderColumns = false;
            
            this.SetGridLayout(this.DGVFeldZuordnung, Wo5MainWindow.GridAppearance.MasterEditable);
            this.DGVFeldZuordnung.AllowUserToAddRows = false;
            this.DGVFeldZuordnung.AllowUserToOrderColumns = false;
            this.DGVFeldZuordnung.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            // Only the mapping grid gets this handler. Data errors on DGVImportDaten keep the
            // grid's own handling.
            this.DGVFeldZuordnung.DataError += new DataGridViewDataErrorEventHandler(DGVFeldZuordnung_DataError);


            // The two step labels are black, and the descriptive labels take the shared
            // description color.
            this.LblOeffnen.ForeColor = Color.Black;
            this.LblImportvorgang.ForeColor = Color.Black;
            this.LblGruppenZuordnung.ForeColor = Wo5Colors.DescriptionLableForeColor;
            this.LblCSVFormat.ForeColor = Wo5Colors.DescriptionLableForeColor;
            this.lblNachkommastellen.ForeColor = Wo5Colors.DescriptionLableForeColor;
            this.lblMWSt.ForeColor = Wo5Colors.DescriptionLableForeColor;
            this.lblEinheit.ForeColor = Wo5Colors.DescriptionLableForeColor;

            // These commands are bound to BtnLoadMapping and BtnSaveMapping through KryptonCommand
            // in InitializeComponent, and they are also handed to the mapping binder in
            // ArtikelImportHelper.Create.
            CmdLoadMapping.Visible = false;
            CmdSaveMapping.Visible = false;

            // Both sync options start checked, so the start button passes its option check without
            // further input.
            this.RbSourceFileEXCEL.Checked = true;
            // Its value is passed to LoadImportData on each load and decides whether the first
            // source row is read as field names.
            this.ChFirstRowContainsFieldlNames.Checked = true;
            this.ChBestehendeDatenAktualisieren.Checked = true;
            this.ChNichtVorhandeneDatenAnlegen.Checked = true;
            // This is the default that GetSelectedNachkommastellen hands to the session when the
            // field is not mapped.
            this.Nachkommastellen.Value = 2;
            // The button only opens an information box about the (*) compare column.
            HaekchenInfo.Click += new EventHandler(HaekchenInfo_Click);

            // Attached after the Excel option has been checked, so the CSV label and combo keep
            // their hidden designer state until the user picks CSV.
            this.RbSourceFileCSV.CheckedChanged += new EventHandler(RbSourceFileCSV_CheckedChanged);

            // These are the Setzen and Entfernen commands behind the import grid's context menu.
            // They set or clear the check column on every row.
            this.CmdHaeckchenSetzen.Execute += CmdHaeckchenSetzen_Execute;
            this.CmdHaeckchenEntfernen.Execute += CmdHaeckchenEntfernen_Execute;

            // Every resize reruns AdjustLayout, because the control positions are computed by hand
            // rather than by docking alone.
            this.SizeChanged += new EventHandler(ImportArtikel_SizeChanged);

            // Runs in the constructor, so ZuordnungDir is created, if missing, when the dialog
            // opens.
            CopyMappingsToSharedFolder();

            // Runs last in the constructor, so the combo is filled before the form is shown and
            // before any CSV load can read csvFormat.
            InitCbxCSVDelimiter();
        }

		/// <summary>
		/// Handed to ArtikelImportWorker in ArtikelImportHelper.Create as its
		/// StoreToRemovedSourcesListsHandler, and receives a source row together with a reason
		/// text.
		/// </summary>
		private void StoreToRemovedSourcesListsHandler(DataRow sourceRow, string reason)
        {
            if (string.IsNullOrEmpty(RemovedSourcesListsFolder))
                return;
            // A null reason shares the empty-string key, because Dictionary does not accept null
            // keys.
            if (reason == null)
                reason = string.Empty;
			// The lock on SyncLocks makes lookup and insert one step, so two callers with the same
			// reason get the same lock object.
			lock (SyncLocks)
			{
				object Lock;
				if (!SyncLocks.TryGetValue(reason, out Lock))
				{
					Lock = new object();
					SyncLocks.Add(reason, Lock);
				}
            }
        }
        #endregion

        /// <summary>
        /// Builds a two-column table for CbxCSVDelimiter. Description is what the user sees, and
        /// Enum is the SelectedValue, which holds either a CSVFormat or an IImportDefinitions
        /// object. The csvFormat property tells the two apart.
        /// </summary>
        private void InitCbxCSVDelimiter()
        {
            // The same table object is kept in CbxCSVDelimiterSource.
            DataTable dtNew = CbxCSVDelimiterSource = new DataTable("CSVFormatChoices");
            dtNew.Columns.Add("Description", typeof(string));
            // The column is typed object so it can hold either a CSVFormat value or an
            // IImportDefinitions instance.
            dtNew.Columns.Add("Enum", typeof(object));

            // Each item carries a Description and its CSVFormat value. They become one combo row,
            // in the order GetAll returns them.
            foreach (var item in IxvoTia.OfficeKit.Helpers.EnumProperties<IxvoTia.OfficeKit.ImportFramework.CSVFormat>.GetAll())
            {
                // GENERIC_OTHER is not offered directly. It is only reached through csvFormat when
                // an installed definition is selected.
                if (item.Enum == CSVFormat.Installed)
                    continue;
                dtNew.Rows.Add(item.Description, item.Enum);
            }

			// find and add csv import modules
			SearchForInstalledImportDefinitions();
            // An installed definition shows its dictionary key as the text and stores the
            // definition object itself as the row value.
            foreach (KeyValuePair<string, IImportDefinitions> installed in InstalledInfos)
                dtNew.Rows.Add(installed.Key, installed.Value);
			
			// DataSource is set first, and then DisplayMember and ValueMember name the two columns
			// of the table.
			CbxCSVDelimiter.DataSource = dtNew;
            CbxCSVDelimiter.DisplayMember = "Description";
            CbxCSVDelimiter.ValueMember = "Enum";
        }

        private void SearchForInstalledImportDefinitions()
        {
		}

        /// <summary>
        /// Runs for every data error raised by DGVFeldZuordnung, whatever the context.
        /// </summary>
        private void DGVFeldZuordnung_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // The context must equal exactly Formatting plus Display. Only then is the row
            // redrawn.
            if (e.Context == (DataGridViewDataErrorContexts.Formatting | DataGridViewDataErrorContexts.Display)
                && e.Exception is ArgumentException)
            {
                ((OKGrid)sender).InvalidateRow(e.RowIndex);
            }
            // Every grid data error is swallowed, so the default DataGridView error dialog never
            // appears.
            e.ThrowException = false;
        }

        #region Standard Events
        /// <summary>
        /// Applies the plugin color style to the grids, header groups, default-value inputs, CSV
        /// combo and group list. It also paints the panels with DetailFormBackColor, which replaces
        /// the WhiteSmoke set in the designer.
        /// </summary>
        protected override void CustomSettings()
        {
            base.CustomSettings();

            // A new style object is created on each call, and the field keeps only the latest one,
            // which Dispose releases.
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
            StyleHelper.ActiveStyle(Nachkommastellen, PCS);
            StyleHelper.ActiveStyle(MWSt, PCS);
            StyleHelper.ActiveStyle(Einheit, PCS);

            StyleHelper.ActiveStyle(CbxCSVDelimiter, PCS);
            StyleHelper.ActiveStyle(ClbArtikelGruppen, PCS);
        }

        /// <summary>
        /// Reruns the manual layout on every size change of the form.
        /// </summary>
        private void ImportArtikel_SizeChanged(object sender, EventArgs e)
        {
            AdjustLayout();
        }

        /// <summary>
        /// The base layout runs first, so AdjustLayout works with the sizes the base class leaves
        /// behind.
        /// </summary>
        protected override void CustomLayout()
        {
            base.CustomLayout();
            AdjustLayout();
        }

		/// <summary>
		/// The button bar and close button are passed to the base navigation setup.
		/// </summary>
		protected override void InitializeNavigation()
		{
			base.InitializeNavigation(this.OkPanelButtonBar, this.OkButtonClose);
			// TabIndex 0 puts the close button first in the tab order of its container.
			this.OkButtonClose.TabIndex = 0;
		}

		protected override void OnShown(EventArgs e)
		{
			// The base OnShown runs before the session and helper exist, so anything the base
			// triggers cannot yet use ImportHelper.
			base.OnShown(e);

			// Wie in ImportPersonen: erst die Suchsitzung, aus der Create den Zielzugriff baut, dann der Helfer.
			ImportSession = CreateSearchSession((OfficeKit.Plugin.DbManager)ObjectBag.DataBaseManager,
				OfficeKitHelpers.GetDataSetURI(OfficeKitHelpers.DataSetTarget.grid, GetPluginInfo(), "KIT.ImportArtikel.Import"),
				OfficeKit.Data.Conditions.Sorting.SORT.Empty);
			// Until this line ImportHelper is null, and the load and start buttons would fail if
			// they were clicked before.
			ImportHelper = ArtikelImportHelper.Create(this);
		}
		#endregion Standard Events

		#region LocalMethods
		#region GUI EventHandler
		/// <summary>
		/// Shows a fixed information text about the (*) column in the field mapping grid. Nothing
		/// else changes.
		/// </summary>
		void HaekchenInfo_Click(object sender, EventArgs e)
        {
            MessageBox.Show("" + "Falls Sie Artikel aktualisieren wollen und das Häckchen bei:" + Environment.NewLine +
        "'Import ausführen -> Bestehende Daten aktualisieren' gesetzt haben," + Environment.NewLine +
        "dann müssen Sie bei mindestens einer 'ImportFeld -> ZielFeld' Zuordnung," + Environment.NewLine +
        "ein Häkchen in der (*) Spalte setzen." + Environment.NewLine +
        Environment.NewLine +
        "Die entsprechend angekreuzten Daten werden auf Gleichheit zu schon" + Environment.NewLine +
        "bestehenden Daten abgeprüft." + Environment.NewLine +
        Environment.NewLine +
        "Falls Sie mehrere Felder ankreuzen, dann werden alle diese Daten auf Gleichheit geprüft." + Environment.NewLine +
        "Sobald in einem der angekreuzten Felder gleiche Daten gefunden werden" + Environment.NewLine +
        "gilt dieser Datensatz als vorhanden und kann aktualisiert werden.",
        "office freund",
        MessageBoxButtons.OK,
        MessageBoxIcon.Information);
        }

        /// <summary>
        /// Chooses a reader from the source type and CSV format, then loads through the helper. For
        /// example, Semikolon gives new ImportDataSetReader_CSV(CSVImportPath, SemiColonDelimited),
        /// while an installed definition gives Create(CSVImportPath, Installed, definition).
        /// </summary>
        void BtnLoadExcelFile_Click(object sender, EventArgs e)
        {
            if (RbSourceFileCSV.Checked)
            {
                // A format without a case here leaves the previous ImportReader in place.
                switch (csvFormat)
                {
                    // The four fixed delimiter formats go straight to the reader constructor, and
                    // the selected combo value is not needed beyond csvFormat.
                    case CSVFormat.ColonDelimited:
                    case CSVFormat.SemiColonDelimited:
                    case CSVFormat.TabDelimited:
                    case CSVFormat.SpaceDelimited:
                        ImportHelper.ImportReader = new ImportDataSetReader_CSV(CSVImportPath, csvFormat);
                        break;
                    // For Schema_ini the selected value is a CSVFormat, so the as cast passes
                    // null. For Installed it passes the chosen IImportDefinitions.
                    case CSVFormat.Schema_ini:
                    case CSVFormat.Installed:
                        {
                            // The cast yields null when the selection is a plain CSVFormat.
                            ImportHelper.ImportReader
                                = ImportDataSetReader_CSV.Create(CSVImportPath, csvFormat, CbxCSVDelimiter.SelectedValue as IImportDefinitions);
                        }
                        break;
                }
            }
            else
            {
                // The Excel reader is created without a path argument.
                ImportHelper.ImportReader = new ImportDataSetReader_EXCEL();
            }
            // The first-row checkbox is read at the moment of loading, so changing it later has no
            // effect until the next load.
            ImportHelper.LoadImportData(this.ChFirstRowContainsFieldlNames.Checked);
        }

        private CSVFormat csvFormat
        {
            get
            {
                // Rows added from InstalledInfos carry an IImportDefinitions instead of a
                // CSVFormat. For those rows this yields GENERIC_OTHER, which routes loading
                // through ImportDataSetReader_CSV.Create.
                return CbxCSVDelimiter.SelectedValue is CSVFormat ? (CSVFormat)CbxCSVDelimiter.SelectedValue : CSVFormat.Installed;
            }
        }

        /// <summary>
        /// Used as the source path for both CSV reader variants in BtnLoadExcelFile_Click.
        /// </summary>
        public string CSVImportPath
        {
            get
            {
                // Computed on first use and cached for the lifetime of the dialog.
                if (string.IsNullOrEmpty(_CSVImportPath) == true)
                {
                    // Joins the application data path for Wo5Consts.PrgSectionBase with the folder
                    // that GetCallerAssemblyFolder returns.
                    _CSVImportPath = Path.Combine(OfficeKitHelpers.GetApplicationDataPath(Wo5Consts.PrgSectionBase), OfficeKitHelpers.GetCallerAssemblyFolder());
                }
                return _CSVImportPath;
            }
        }

        /// <summary>
        /// Runs three guards before the import: a run already in progress, an empty mapping grid,
        /// and neither sync option checked. Only when all three pass is the import started under
        /// GUILock.
        /// </summary>
        void BtnImportStarten_Click(object sender, EventArgs e)
        {
            // Ignores a second click while an import is running.
            if (GUILock)
                return;

            // Nothing happens without field mapping rows, and no message is shown.
            if (DataTableInBindingSourceTools.DataAvailable((BindingSource)this.DGVFeldZuordnung.DataSource) == false)
                return;

            // At least one of update or create must be chosen, otherwise the import would have
            // nothing to do.
            if (this.ChNichtVorhandeneDatenAnlegen.Checked == false
                && this.ChBestehendeDatenAktualisieren.Checked == false)
            {
				// Hand icon and OK only; the handler returns afterwards without starting anything.
				MessageBox.Show(
                    "Damit Daten importiert werden können muss mindestens eine der beiden Optionen" + Environment.NewLine + Environment.NewLine +
                    "- 'Bestehende Daten aktualisieren.', oder" + Environment.NewLine +
                    "- 'Nicht vorhandene Daten anlegen.' ausgewählt sein." + Environment.NewLine + Environment.NewLine +
                    "Bitte wählen Sie jetzt die gewünschte/n Option/en aus.",
					"office freund",
					MessageBoxButtons.OK,
					MessageBoxIcon.Hand
					);
                return;
            }

            // The lock disables the grids and buttons and makes OnValidateOnExit cancel closing
            // while the import runs. The finally block releases it even when ImportIntoDb throws.
            GUILock = true;
            try
            {
                // Runs on the UI thread, so the form stays locked by GUILock until ImportIntoDb
                // returns.
                ImportHelper.ImportIntoDb(true);
            }
            finally
            {
                GUILock = false;
            }
        }

        /// <summary>
        /// Read by BtnImportStarten_Click and OnValidateOnExit. Setting it enables or disables the
        /// grids and the load, save and start buttons.
        /// </summary>
        public bool GUILock
        {
            get
            {
                return _GUILock;
            }
            set
            {
                // Controls are toggled only on an actual change, so setting the same value twice
                // does nothing.
                if (_GUILock != value)
                {
                    _GUILock = value;
                    // Only the two grids and four buttons are toggled. The group list, checkboxes
                    // and default-value inputs stay enabled during a run.
                    DGVFeldZuordnung.Enabled = ! value;
                    DGVImportDaten.Enabled = ! value;
                    BtnImportStarten.Enabled = ! value;
                    BtnLoadMapping.Enabled = ! value;
                    BtnSaveMapping.Enabled = ! value;
                    BtnLoadExcelFile.Enabled = ! value;
                }
            }
        }

        protected override void OnValidateOnExit(FormClosingEventArgs e)
        {
            // Closing is refused while GUILock is set.
            if (GUILock)
                e.Cancel = true;
            // The base method still runs, and at that point e may already be cancelled.
            base.OnValidateOnExit(e);
        }
        #endregion


        /// <summary>
        /// Binds the first table of dataSet to DGV through a new OKBindingSource each time. Paint,
        /// binding and list-changed events are held back during setup, and the grid is then
        /// refreshed in full.
        /// </summary>
        private void AttachDataToGrid(FastSerializableDataSet dataSet, OKGrid DGV)
        {
            OKBindingSource BS = new OKBindingSource();
            // These three suspends are undone in reverse order in the finally block, so the grid
            // paints again even when binding throws.
            DGV.SuspendPaint();
            BS.SuspendBinding();
            BS.SuspendListChangedEvents();
            try
            {
                // DataMember is set before DataSource, so the binding goes straight to the first
                // table. The data set must contain at least one table.
                BS.DataMember = dataSet.Tables[0].TableName;
                // DataSource is assigned after DataMember, so the source resolves to the named
                // table as soon as it gets the data set.
                BS.DataSource = dataSet;
                DGV.DataSource = BS;
            }
            finally
            {
                // Resumed in the reverse order of suspension: list-changed events first, then
                // binding, and painting last.
                BS.ResumeListChangedEvents();
                BS.ResumeBinding();
                DGV.ResumePaint();
            }
            // List-changed events were suppressed while binding was set up, so a full reset with
            // metadata makes the grid pick up the new columns.
            BS.ResetBindings(true);

            DGV.SetLastState();
        }

        protected override void OnSaveOnExit(FormClosingEventArgs e)
        {
            base.OnSaveOnExit(e);
        }

        /// <summary>
        /// Places the controls of both columns from the current panel sizes. SuspendLayout batches
        /// the changes, and ResumeLayout(false) in the finally block ends the batch without an
        /// extra layout pass.
        /// </summary>
        private void AdjustLayout()
        {
            this.SuspendLayout();
            try
            {
                // Splitter
                this.SplitContainer1.IsSplitterFixed = false;
                // The right panel keeps SplitContainer1WidthDiff pixels. For example, at a width
                // of 893 the left panel gets 893 - 423 = 470.
                this.SplitContainer1.SplitterDistance = this.SplitContainer1.Width - SplitContainer1WidthDiff;
                // Panel2 is fixed, so the right column keeps its width when the form resizes. The
                // splitter is then locked again so the user cannot drag it.
                this.SplitContainer1.FixedPanel = FixedPanel.Panel2;
                this.SplitContainer1.IsSplitterFixed = true;

                // Left Column
                this.BEDGVImportDatenTop.Location = new System.Drawing.Point(0, this.PanelOpenImportFile.Height);
                // The border edge spans the whole header group, directly under the open-file
                // panel.
                this.BEDGVImportDatenTop.Width = this.HGpImportDaten.Width;
                this.BEDGVImportDatenTop.Anchor = ((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right);

                // The import grid fills what remains below the open-file panel and the border
                // edge. For example, a panel height of 586 minus 280 minus 1 gives 305.
                this.DGVImportDaten.Height = this.HGpImportDaten.Panel.Height - this.PanelOpenImportFile.Height - this.BEDGVImportDatenTop.Height;

                // Right Column
                // obere Spalte
                this.HGpEinstellungen.Location = new System.Drawing.Point(this.SplitContainer1.Panel2.Padding.Left, this.SplitContainer1.Panel2.Padding.Top);
                // Fills Panel2 between its left and right padding. With a 423 wide panel and 15
                // padding on each side, the width is 423 - 30 = 393.
                this.HGpEinstellungen.Width = this.SplitContainer1.Panel2.Width - (this.SplitContainer1.Panel2.Padding.Left + this.SplitContainer1.Panel2.Padding.Right);
                // The top padding is subtracted a second time as the gap above HGpImport. For
                // example, with a height of 642 and padding of 15: 642 - 30 - 355 - 15 = 242.
                this.HGpEinstellungen.Height = this.SplitContainer1.Panel2.Height - (this.SplitContainer1.Panel2.Padding.Top + this.SplitContainer1.Panel2.Padding.Bottom) - this.HGpImport.Height - this.SplitContainer1.Panel2.Padding.Top;

                // The top border edge sits directly under the load-mapping panel, which is 40 high
                // in the designer, so y = 40.
                this.BEDGVFeldZuordnungOben.Location = new System.Drawing.Point(0, this.PanelFeldzuordnungLaden.Height);
                this.BEDGVFeldZuordnungOben.Width = this.HGpEinstellungen.Width;
                this.BEDGVFeldZuordnungOben.Anchor = ((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right);

                // The bottom edge sits at the top of the save-mapping panel. With a panel height
                // of 225 and a save panel 77 high, y = 225 - 77 = 148.
                this.BEDGVFeldZuordnungUnten.Location = new System.Drawing.Point(0, this.HGpEinstellungen.Panel.Height - this.PanelFeldzuordnungSpeichern.Height);
                this.BEDGVFeldZuordnungUnten.Width = this.HGpEinstellungen.Width;
                this.BEDGVFeldZuordnungUnten.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right);

                // The mapping grid starts below the load panel and the top edge, for example at 40
                // + 1 = 41.
                this.DGVFeldZuordnung.Location = new System.Drawing.Point(0, this.PanelFeldzuordnungLaden.Height + this.BEDGVFeldZuordnungOben.Height);
                this.DGVFeldZuordnung.Width = this.HGpEinstellungen.Panel.Width;
                // The mapping grid takes the height left after both panels and both edges. For
                // example, 225 - 40 - 77 - 1 - 1 = 106.
                this.DGVFeldZuordnung.Height = this.HGpEinstellungen.Panel.Height - this.PanelFeldzuordnungLaden.Height - this.PanelFeldzuordnungSpeichern.Height - this.BEDGVFeldZuordnungOben.Height - this.BEDGVFeldZuordnungUnten.Height;
                this.DGVFeldZuordnung.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right;
            }
            finally
            {
                this.ResumeLayout(false);
            }
        }

        /// <summary>
        /// Sets the check column of every row in the table behind the import grid to the given
        /// value. It returns at once when no table is attached.
        /// </summary>
        private void SetDeleteCheck(bool checkBoxChecked)
        {
            Cursor.Current = Cursors.WaitCursor;
            // Finds the DataTable behind the grid's BindingSource, which AttachDataToGrid set up.
            var dt = DataTableInBindingSourceTools.GetAttachedDataTable((BindingSource)DGVImportDaten.DataSource);
            if (dt == null) return;
            dt.Select();
            // BeginLoadData turns off notifications, index upkeep and constraints until
            // EndLoadData, so the column swap is not checked row by row.
            dt.BeginLoadData();
            try
            {
                // Remove requires this exact DataColumn to belong to dt, which holds as long as
                // the grid is bound to the session's data set.
                var dc = ImportHelper.Session.CheckCol;
                // Removing the column and adding it again with a new DefaultValue fills every
                // existing row with that value in one step, without looping over rows. The
                // re-added column ends up last in the table's column collection.
                dt.Columns.Remove(dc);
                dc.DefaultValue = checkBoxChecked;
                dt.Columns.Add(dc);
            }
            finally
            {
                dt.EndLoadData();
                // Tells the bound grid to reread the rows after the bulk change.
                DGVImportDaten.DataSource.ResetBindings(false);
            }
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Context-menu Setzen: every row gets a checked check column.
        /// </summary>
        void CmdHaeckchenSetzen_Execute(object sender, EventArgs e)
        {
            SetDeleteCheck(true);
        } // END void CmdHaeckchenSetzen_Execute

        /// <summary>
        /// Context-menu Entfernen: every row gets an unchecked check column.
        /// </summary>
        void CmdHaeckchenEntfernen_Execute(object sender, EventArgs e)
        {
            SetDeleteCheck(false);
        } // END void CmdHaeckchenEntfernen_Execute

        /// <summary>
        /// Folder named Zuordnungen under PrincipalAccess.SharedFileFolderPath.
        /// CopyMappingsToSharedFolder reads it, so the folder is created on first use.
        /// </summary>
        public string ZuordnungDir
        {
            get
            {
                // The empty string marks "not computed yet". The path is built once per instance.
                if (this.zuordnungDir == string.Empty)
                {
                    this.zuordnungDir = Path.Combine(PrincipalAccess.SharedFileFolderPath, "Zuordnungen");
                    // Existence is checked as the user. Creation and setting rights run as admin,
                    // and rights are added only when the folder is newly created.
                    if (!Directory<OFUser>.Exists(this.zuordnungDir))
                    {
                        OfficeKitHelpers<OFAdmin>.EnsureDirectoryExists(this.zuordnungDir, true, null);
                        OfficeKitHelpers<OFAdmin>.AddDirectorySecurity<ImportIniShareAccessInfo.ImportIniShareRights>(this.zuordnungDir);
                    }
                }
                return this.zuordnungDir;
            }
        }

        /// <summary>
        /// Copies the bundled mapping file from the plugin's installation folder into ZuordnungDir.
        /// ZuordnungDir is read only when the source file exists, so only then can the folder be
        /// created here.
        /// </summary>
        private void CopyMappingsToSharedFolder()
        {
            // For an installation base path B, the source is B\Plugins\KIT_Datenpflege\Lexware
            // Adressdaten.txt.
            string Lexware = Path.Combine(Path.Combine(OfficeKitHelpers.GetInstallationBasePath(), @"Plugins\KIT_Datenpflege"), Zuordnung_Lexware);
            // The source is checked without impersonation, while the target check and the copy run
            // as OFUser. When the source is missing, nothing happens and no message is shown.
            if (File<NoImpersonation>.Exists(Lexware))
            {
                // Copies only when the target is missing, and with overwrite off, so a mapping
                // file already in the shared folder is never replaced.
                if (File<OFUser>.Exists(Path.Combine(ZuordnungDir, Zuordnung_Lexware)) == false)
                    File<OFUser>.Copy<NoImpersonation>(Lexware, Path.Combine(ZuordnungDir, Zuordnung_Lexware), false);
            }
        }

        /// <summary>
        /// The CSV format label and combo follow the CSV option. Checking Excel clears CSV, fires
        /// this handler and hides them again.
        /// </summary>
        void RbSourceFileCSV_CheckedChanged(object sender, EventArgs e)
        {
            LblCSVFormat.Visible = RbSourceFileCSV.Checked;
            CbxCSVDelimiter.Visible = RbSourceFileCSV.Checked;
        }

        // *** END - Event Methoden - END ***

        #endregion

        #region Disposing
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed parts are released only when disposing is true. The base Dispose runs in
            // both cases.
            if (disposing)
            {
                // PCS is created in CustomSettings and is owned here, so it is disposed with the
                // form.
                if (components != null)
                    components.Dispose();

                if (PCS != null)
                {
                    PCS.Dispose();
                    PCS = null;
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code
        private System.ComponentModel.IContainer components = null;
        private OKSplitContainer SplitContainer1;
        private OKHeaderGroupForMask HGpImportDaten;
        private OKPanel PanelOpenImportFile;
        private GroupBox GrpImportFile;
        private Label LblOeffnen;
        private OKButton BtnLoadExcelFile;
        private GroupBox GrpCSV;
        /// <summary>
        /// InitializeComponent sets DropDownList, so only rows of the table built by
        /// InitCbxCSVDelimiter can be chosen.
        /// </summary>
        private OKCombobox CbxCSVDelimiter;
        private Label LblCSVFormat;
        private OKCheckBox ChFirstRowContainsFieldlNames;
        private OKBorderEdge BEDGVImportDatenTop;
        /// <summary>
        /// Docked at the bottom of its group, with its height set by AdjustLayout. Its context menu
        /// carries the Setzen and Entfernen commands.
        /// </summary>
        private OKGrid DGVImportDaten;
        private OKHeaderGroupForMask HGpImport;
        private OKPanel PanelStartImportVorgang;
        private OKBorderEdge okBorderEdge1;
        private OKHeaderGroupForMask HGpEinstellungen;
        private OKPanel PanelFeldzuordnungLaden;
        private OKButton BtnLoadMapping;
        private OKBorderEdge BEDGVFeldZuordnungOben;
        /// <summary>
        /// Shown to the user as the field mapping grid and handed to
        /// ImportMappingGUIBinding_WinForms in Create.
        /// </summary>
        private OKGrid DGVFeldZuordnung;
        private OKCommand CmdSaveMapping;
        private OKCommand CmdLoadMapping;
        private OpenFileDialog OFD;
        private OKCommand CmdHaeckchenSetzen;
        private OKCommand CmdHaeckchenEntfernen;
        private GroupBox GrpDefaultValues;
        private Label lblEinheit;
        private Label lblMWSt;
        private Label lblNachkommastellen;
        /// <summary>
        /// Its Value is a decimal and goes to Session.Nachkommastellen unchanged.
        /// </summary>
        private OKNumericUpDown Nachkommastellen;
        /// <summary>
        /// Bound through the helper's BSMWSt. Its SelectedValue must be an int for GetSelectedMWSt.
        /// </summary>
        private OKCombobox MWSt;
        /// <summary>
        /// Bound through the helper's BSEinheit. Its SelectedValue must be an int for
        /// GetSelectedEinheit.
        /// </summary>
        private OKCombobox Einheit;
        private KryptonContextMenuHeading Heading_Haekchen;
        private KryptonContextMenuItem MenuItem_Setzen;
        private KryptonContextMenuItem MenuItem_Entfernen;
        private OKRadioButton RbSourceFileEXCEL;
        private OKRadioButton RbSourceFileCSV;
        private OKTextboxLight InfoSourceFile;
        private GroupBox GrpImport;
        private Label LblImportvorgang;
        private OKButton BtnImportStarten;
        private OKCheckBox ChNichtVorhandeneDatenAnlegen;
        private OKCheckBox ChBestehendeDatenAktualisieren;
        private GroupBox GrpGruppenZuordnung;
        private Label LblGruppenZuordnung;
        /// <summary>
        /// Bound through BSArtikelGruppen to Session.GruppenView. Its checked items become
        /// Session.SelectedGroupIDs.
        /// </summary>
        private OKCheckListBox ClbArtikelGruppen;
        private OKBorderEdge BEDGVFeldZuordnungUnten;
        private OKPanel PanelFeldzuordnungSpeichern;
        private OKButton BtnSaveMapping;
        private Label VerleichLbl;
        private OKButton HaekchenInfo;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SplitContainer1 = new OKSplitContainer();
            this.HGpImportDaten = new OKHeaderGroupForMask();
            this.PanelOpenImportFile = new OKPanel();
            this.GrpImportFile = new GroupBox();
            this.InfoSourceFile = new OKTextboxLight();
            this.LblOeffnen = new Label();
            this.BtnLoadExcelFile = new OKButton();
            this.GrpCSV = new GroupBox();
            this.RbSourceFileEXCEL = new OKRadioButton();
            this.RbSourceFileCSV = new OKRadioButton();
            this.CbxCSVDelimiter = new OKCombobox();
            this.LblCSVFormat = new Label();
            this.ChFirstRowContainsFieldlNames = new OKCheckBox();
            this.BEDGVImportDatenTop = new OKBorderEdge();
            this.DGVImportDaten = new OKGrid();
            this.Heading_Haekchen = new KryptonContextMenuHeading();
            this.MenuItem_Setzen = new KryptonContextMenuItem();
            this.CmdHaeckchenSetzen = new OKCommand();
            this.MenuItem_Entfernen = new KryptonContextMenuItem();
            this.CmdHaeckchenEntfernen = new OKCommand();
            this.HGpImport = new OKHeaderGroupForMask();
            this.PanelStartImportVorgang = new OKPanel();
            this.GrpGruppenZuordnung = new GroupBox();
            this.LblGruppenZuordnung = new Label();
            this.ClbArtikelGruppen = new OKCheckListBox();
            this.GrpImport = new GroupBox();
            this.ChNichtVorhandeneDatenAnlegen = new OKCheckBox();
            this.ChBestehendeDatenAktualisieren = new OKCheckBox();
            this.LblImportvorgang = new Label();
            this.BtnImportStarten = new OKButton();
            this.GrpDefaultValues = new GroupBox();
            this.lblEinheit = new Label();
            this.lblMWSt = new Label();
            this.lblNachkommastellen = new Label();
            this.Nachkommastellen = new OKNumericUpDown();
            this.MWSt = new OKCombobox();
            this.Einheit = new OKCombobox();
            this.okBorderEdge1 = new OKBorderEdge();
            this.HGpEinstellungen = new OKHeaderGroupForMask();
            this.BEDGVFeldZuordnungUnten = new OKBorderEdge();
            this.PanelFeldzuordnungSpeichern = new OKPanel();
            this.HaekchenInfo = new OKButton();
            this.VerleichLbl = new Label();
            this.BtnSaveMapping = new OKButton();
            this.CmdSaveMapping = new OKCommand();
            this.PanelFeldzuordnungLaden = new OKPanel();
            this.BtnLoadMapping = new OKButton();
            this.CmdLoadMapping = new OKCommand();
            this.BEDGVFeldZuordnungOben = new OKBorderEdge();
            this.DGVFeldZuordnung = new OKGrid();
            this.OFD = new OpenFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.OkNavigatorContent)).BeginInit();
            this.OkNavigatorContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkPanelContent)).BeginInit();
            this.OkPanelContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain.Panel)).BeginInit();
            this.OkHeaderGroupMain.Panel.SuspendLayout();
            this.OkHeaderGroupMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkPanelButtonBar)).BeginInit();
            this.OkPanelButtonBar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SplitContainer1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SplitContainer1.Panel1)).BeginInit();
            this.SplitContainer1.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SplitContainer1.Panel2)).BeginInit();
            this.SplitContainer1.Panel2.SuspendLayout();
            this.SplitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.HGpImportDaten)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.HGpImportDaten.Panel)).BeginInit();
            this.HGpImportDaten.Panel.SuspendLayout();
            this.HGpImportDaten.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PanelOpenImportFile)).BeginInit();
            this.PanelOpenImportFile.SuspendLayout();
            this.GrpImportFile.SuspendLayout();
            this.GrpCSV.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGVImportDaten)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.HGpImport)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.HGpImport.Panel)).BeginInit();
            this.HGpImport.Panel.SuspendLayout();
            this.HGpImport.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PanelStartImportVorgang)).BeginInit();
            this.PanelStartImportVorgang.SuspendLayout();
            this.GrpGruppenZuordnung.SuspendLayout();
            this.GrpImport.SuspendLayout();
            this.GrpDefaultValues.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.HGpEinstellungen)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.HGpEinstellungen.Panel)).BeginInit();
            this.HGpEinstellungen.Panel.SuspendLayout();
            this.HGpEinstellungen.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PanelFeldzuordnungSpeichern)).BeginInit();
            this.PanelFeldzuordnungSpeichern.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PanelFeldzuordnungLaden)).BeginInit();
            this.PanelFeldzuordnungLaden.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGVFeldZuordnung)).BeginInit();
            this.SuspendLayout();
            // 
            // OkNavigatorContent
            // 
            // 
            // OkNavigatorContent.Bar
            // 
            this.OkNavigatorContent.Bar.BarFirstItemInset = 5;
            this.OkNavigatorContent.Bar.ItemMinimumSize = new System.Drawing.Size(20, 33);
            this.OkNavigatorContent.Bar.TabBorderStyle = TabBorderStyle.SquareEqualSmall;
            this.OkNavigatorContent.Bar.TabStyle = TabStyle.Dock;
            // 
            // OkNavigatorContent.Button
            // 
            this.OkNavigatorContent.Button.ButtonDisplayLogic = ButtonDisplayLogic.None;
            this.OkNavigatorContent.Button.CloseButtonAction = CloseButtonAction.None;
            this.OkNavigatorContent.Button.CloseButtonDisplay = ButtonDisplay.Hide;
            // 
            // OkNavigatorContent.Group
            // 
            this.OkNavigatorContent.Group.GroupBackStyle = PaletteBackStyle.FormMainClient;
            this.OkNavigatorContent.Group.GroupBorderStyle = PaletteBorderStyle.FormMainClient;
            this.OkNavigatorContent.Size = new System.Drawing.Size(903, 647);
            this.OkNavigatorContent.StateCommon.HeaderGroup.Border.DrawBorders = PaletteDrawBorders.Top;
            this.OkNavigatorContent.StateCommon.HeaderGroup.Border.Width = 1;
            // 
            // OkNavigatorControllerContent
            // 
            this.OkNavigatorControllerContent.Location = new System.Drawing.Point(0, 643);
            this.OkNavigatorControllerContent.Size = new System.Drawing.Size(895, 0);
            // 
            // OkPanelContent
            // 
            this.OkPanelContent.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left) 
                        | AnchorStyles.Right));
            this.OkPanelContent.Controls.Add(this.SplitContainer1);
            this.OkPanelContent.Location = new System.Drawing.Point(0, 0);
            this.OkPanelContent.Size = new System.Drawing.Size(893, 642);
            // 
            // Wo5StatusBarMain
            // 
            this.Wo5StatusBarMain.Location = new System.Drawing.Point(0, 705);
            // 
            // OkHeaderGroupMain
            // 
            this.OkHeaderGroupMain.Size = new System.Drawing.Size(1008, 681);
            this.OkHeaderGroupMain.StateCommon.Back.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(237)))), ((int)(((byte)(237)))));
            this.OkHeaderGroupMain.StateCommon.Back.ColorStyle = PaletteColorStyle.Solid;
            this.OkHeaderGroupMain.StateCommon.Border.DrawBorders = PaletteDrawBorders.None;
            this.OkHeaderGroupMain.StateCommon.Border.Width = 1;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Border.DrawBorders = PaletteDrawBorders.None;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Border.Width = 1;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.LongText.Color1 = System.Drawing.Color.WhiteSmoke;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.LongText.ColorStyle = PaletteColorStyle.Solid;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.Padding = new Padding(-1, 7, -1, 5);
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.ShortText.Color1 = System.Drawing.Color.White;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.ShortText.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F);
            this.OkHeaderGroupMain.StateNormal.Border.DrawBorders = PaletteDrawBorders.None;
            this.OkHeaderGroupMain.StateNormal.HeaderPrimary.Border.DrawBorders = PaletteDrawBorders.None;
            this.OkHeaderGroupMain.ValuesPrimary.Description = "12.02.2008";
            this.OkHeaderGroupMain.ValuesPrimary.Heading = "... PluginTitle";
            this.OkHeaderGroupMain.ValuesPrimary.Image = null;
            this.OkHeaderGroupMain.ValuesSecondary.Heading = "";
            // 
            // OkBorderEdgeButtonBar
            // 
            this.OkBorderEdgeButtonBar.Location = new System.Drawing.Point(897, 0);
            this.OkBorderEdgeButtonBar.Size = new System.Drawing.Size(1, 642);
            // 
            // OkPanelButtonBar
            // 
            this.OkPanelButtonBar.Location = new System.Drawing.Point(898, 0);
            this.OkPanelButtonBar.Size = new System.Drawing.Size(110, 642);
            // 
            // OkButtonSortSplit
            // 
            this.OkButtonSortSplit.Values.ExtraText = "Sortieren";
            this.OkButtonSortSplit.Values.Text = "";
            // 
            // OkButtonSendSplit
            // 
            this.OkButtonSendSplit.Values.ExtraText = "Senden";
            this.OkButtonSendSplit.Values.Text = "";
            // 
            // OkButtonExport
            // 
            this.OkButtonExport.Values.ExtraText = "Exportieren";
            this.OkButtonExport.Values.Text = "";
            // 
            // OkButtonCancel
            // 
            this.OkButtonCancel.Values.ExtraText = "Abbrechen";
            this.OkButtonCancel.Values.Text = "";
            // 
            // OkButtonOK
            // 
            this.OkButtonOK.Values.ExtraText = "OK";
            this.OkButtonOK.Values.Text = "";
            // 
            // OkButtonOKSplit
            // 
            this.OkButtonOKSplit.Values.ExtraText = "OK";
            this.OkButtonOKSplit.Values.Text = "";
            // 
            // OkButtonSettings
            // 
            this.OkButtonSettings.Values.ExtraText = "Einstellungen";
            this.OkButtonSettings.Values.Text = "";
            // 
            // OkButtonFilterSplit
            // 
            this.OkButtonFilterSplit.Values.ExtraText = "Filtern";
            this.OkButtonFilterSplit.Values.Text = "";
            // 
            // OkButtonPrintSplit
            // 
            this.OkButtonPrintSplit.Values.ExtraText = "Drucken";
            this.OkButtonPrintSplit.Values.Text = "";
            // 
            // OkButtonNewSplit
            // 
            this.OkButtonNewSplit.Values.ExtraText = "Neu";
            this.OkButtonNewSplit.Values.Text = "";
            // 
            // OkButtonPrint
            // 
            this.OkButtonPrint.Values.ExtraText = "Drucken";
            this.OkButtonPrint.Values.Text = "";
            // 
            // OkButtonDelete
            // 
            this.OkButtonDelete.Values.ExtraText = "Löschen";
            this.OkButtonDelete.Values.Text = "";
            // 
            // OkButtonEdit
            // 
            this.OkButtonEdit.Values.ExtraText = "Bearbeiten";
            this.OkButtonEdit.Values.Text = "";
            // 
            // OkButtonNew
            // 
            this.OkButtonNew.Values.ExtraText = "Neu";
            this.OkButtonNew.Values.Text = "";
            // 
            // OkButtonClose
            // 
            this.OkButtonClose.Values.ExtraText = "Schließen";
            this.OkButtonClose.Values.Text = "";
            // 
            // SplitContainer1
            // 
            this.SplitContainer1.Cursor = Cursors.Default;
            this.SplitContainer1.Dock = DockStyle.Fill;
            this.SplitContainer1.FixedPanel = FixedPanel.Panel2;
            this.SplitContainer1.IsSplitterFixed = true;
            this.SplitContainer1.Location = new Point(0, 0);
            this.SplitContainer1.Name = "SplitContainer1";
            // 
            // SplitContainer1.Panel1
            // 
            this.SplitContainer1.Panel1.Controls.Add(this.HGpImportDaten);
            this.SplitContainer1.Panel1.Padding = new Padding(15, 15, 0, 15);
            this.SplitContainer1.Panel1.PanelBackStyle = PaletteBackStyle.PanelClient;
            // 
            // SplitContainer1.Panel2
            // 
            this.SplitContainer1.Panel2.Controls.Add(this.HGpImport);
            this.SplitContainer1.Panel2.Controls.Add(this.HGpEinstellungen);
            this.SplitContainer1.Panel2.Padding = new Padding(15, 15, 15, 15);
            this.SplitContainer1.Panel2.PanelBackStyle = PaletteBackStyle.PanelClient;
            this.SplitContainer1.Size = new System.Drawing.Size(893, 642);
            this.SplitContainer1.SplitterDistance = 505;
            this.SplitContainer1.SplitterWidth = 0;
            this.SplitContainer1.TabIndex = 2;
            // 
            // HGpImportDaten
            // 
            this.HGpImportDaten.Dock = DockStyle.Fill;
            this.HGpImportDaten.HeaderVisibleSecondary = false;
            this.HGpImportDaten.Location = new Point(15, 15);
            this.HGpImportDaten.Name = "HGpImportDaten";
            // 
            // HGpImportDaten.Panel
            // 
            this.HGpImportDaten.Panel.Controls.Add(this.PanelOpenImportFile);
            this.HGpImportDaten.Panel.Controls.Add(this.BEDGVImportDatenTop);
            this.HGpImportDaten.Panel.Controls.Add(this.DGVImportDaten);
            this.HGpImportDaten.Size = new System.Drawing.Size(490, 612);
            this.HGpImportDaten.TabIndex = 0;
            this.HGpImportDaten.ValuesPrimary.Heading = "1. Zu importierende Daten";
            this.HGpImportDaten.ValuesPrimary.Image = null;
            // 
            // PanelOpenImportFile
            // 
            this.PanelOpenImportFile.Controls.Add(this.GrpImportFile);
            this.PanelOpenImportFile.Controls.Add(this.GrpCSV);
            this.PanelOpenImportFile.Dock = DockStyle.Top;
            this.PanelOpenImportFile.Location = new Point(0, 0);
            this.PanelOpenImportFile.Name = "PanelOpenImportFile";
            this.PanelOpenImportFile.Size = new System.Drawing.Size(488, 280);
            this.PanelOpenImportFile.StateCommon.Color1 = System.Drawing.Color.WhiteSmoke;
            this.PanelOpenImportFile.TabIndex = 6;
            // 
            // GrpImportFile
            // 
            this.GrpImportFile.BackColor = Color.Transparent;
            this.GrpImportFile.Controls.Add(this.InfoSourceFile);
            this.GrpImportFile.Controls.Add(this.LblOeffnen);
            this.GrpImportFile.Controls.Add(this.BtnLoadExcelFile);
            this.GrpImportFile.Location = new Point(16, 158);
            this.GrpImportFile.Name = "GrpImportFile";
            this.GrpImportFile.Size = new System.Drawing.Size(436, 100);
            this.GrpImportFile.TabIndex = 1;
            this.GrpImportFile.TabStop = false;
            this.GrpImportFile.Text = "Importdatei wählen";
            // 
            // InfoSourceFile
            // 
            this.InfoSourceFile.Chars_Allowed = "";
            this.InfoSourceFile.Location = new Point(20, 62);
            this.InfoSourceFile.MarkTextOnEnter = true;
            this.InfoSourceFile.Name = "InfoSourceFile";
            this.InfoSourceFile.PCS = null;
            this.InfoSourceFile.ProvidedInfo = "";
            this.InfoSourceFile.ReadOnly = true;
            this.InfoSourceFile.Size = new System.Drawing.Size(403, 23);
            this.InfoSourceFile.StateCommon.Back.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(237)))), ((int)(((byte)(237)))));
            this.InfoSourceFile.StateCommon.Content.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.InfoSourceFile.TabIndex = 63;
            this.InfoSourceFile.TabOnEnterKey = true;
            // 
            // LblOeffnen
            // 
            this.LblOeffnen.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.LblOeffnen.BackColor = Color.Transparent;
            this.LblOeffnen.Location = new Point(20, 25);
            this.LblOeffnen.Name = "LblOeffnen";
            this.LblOeffnen.Size = new System.Drawing.Size(308, 27);
            this.LblOeffnen.TabIndex = 4;
            this.LblOeffnen.Text = "Datei aus der Artikeldaten eingelesen werden sollen:";
            this.LblOeffnen.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // BtnLoadExcelFile
            // 
            this.BtnLoadExcelFile.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.BtnLoadExcelFile.Location = new Point(334, 25);
            this.BtnLoadExcelFile.Name = "BtnLoadExcelFile";
            this.BtnLoadExcelFile.Size = new System.Drawing.Size(89, 28);
            this.BtnLoadExcelFile.TabIndex = 0;
            this.BtnLoadExcelFile.Values.Text = "Öffnen...";
            // 
            // GrpCSV
            // 
            this.GrpCSV.BackColor = Color.Transparent;
            this.GrpCSV.Controls.Add(this.RbSourceFileEXCEL);
            this.GrpCSV.Controls.Add(this.RbSourceFileCSV);
            this.GrpCSV.Controls.Add(this.CbxCSVDelimiter);
            this.GrpCSV.Controls.Add(this.LblCSVFormat);
            this.GrpCSV.Controls.Add(this.ChFirstRowContainsFieldlNames);
            this.GrpCSV.Location = new Point(16, 14);
            this.GrpCSV.Name = "GrpCSV";
            this.GrpCSV.Size = new System.Drawing.Size(436, 138);
            this.GrpCSV.TabIndex = 0;
            this.GrpCSV.TabStop = false;
            this.GrpCSV.Text = "Einstellungen für den Import";
            // 
            // RbSourceFileEXCEL
            // 
            this.RbSourceFileEXCEL.Location = new Point(20, 31);
            this.RbSourceFileEXCEL.Name = "RbSourceFileEXCEL";
            this.RbSourceFileEXCEL.Size = new System.Drawing.Size(88, 20);
            this.RbSourceFileEXCEL.TabIndex = 0;
            this.RbSourceFileEXCEL.Values.Text = "EXCEL Datei";
            // 
            // RbSourceFileCSV
            // 
            this.RbSourceFileCSV.Location = new Point(20, 55);
            this.RbSourceFileCSV.Name = "RbSourceFileCSV";
            this.RbSourceFileCSV.Size = new System.Drawing.Size(76, 20);
            this.RbSourceFileCSV.TabIndex = 1;
            this.RbSourceFileCSV.Values.Text = "CSV Datei";
            // 
            // CbxCSVDelimiter
            // 
            this.CbxCSVDelimiter.AlwaysActive = false;
            this.CbxCSVDelimiter.DropDownStyle = ComboBoxStyle.DropDownList;
            this.CbxCSVDelimiter.DropDownWidth = 194;
            this.CbxCSVDelimiter.FormattingEnabled = false;
            this.CbxCSVDelimiter.Location = new Point(287, 55);
            this.CbxCSVDelimiter.MarkTextOnEnter = true;
            this.CbxCSVDelimiter.Name = "CbxCSVDelimiter";
            this.CbxCSVDelimiter.PCS = null;
            this.CbxCSVDelimiter.ProvidedInfo = "";
            this.CbxCSVDelimiter.ShowEditButton = false;
            this.CbxCSVDelimiter.Size = new System.Drawing.Size(136, 21);
            this.CbxCSVDelimiter.TabIndex = 2;
            this.CbxCSVDelimiter.TabOnEnterKey = true;
            this.CbxCSVDelimiter.Visible = false;
            // 
            // LblCSVFormat
            // 
            this.LblCSVFormat.BackColor = Color.Transparent;
            this.LblCSVFormat.Location = new Point(136, 55);
            this.LblCSVFormat.Name = "LblCSVFormat";
            this.LblCSVFormat.Size = new System.Drawing.Size(145, 19);
            this.LblCSVFormat.TabIndex = 5;
            this.LblCSVFormat.Text = "Format der CSV Datei:";
            this.LblCSVFormat.TextAlign = ContentAlignment.MiddleRight;
            this.LblCSVFormat.Visible = false;
            // 
            // ChFirstRowContainsFieldlNames
            // 
            this.ChFirstRowContainsFieldlNames.Checked = true;
            this.ChFirstRowContainsFieldlNames.CheckState = CheckState.Checked;
            this.ChFirstRowContainsFieldlNames.Location = new Point(20, 107);
            this.ChFirstRowContainsFieldlNames.Name = "ChFirstRowContainsFieldlNames";
            this.ChFirstRowContainsFieldlNames.Size = new System.Drawing.Size(318, 20);
            this.ChFirstRowContainsFieldlNames.TabIndex = 3;
            this.ChFirstRowContainsFieldlNames.Values.Text = "Die erste Zeile der Importdatei enthält die Feldnamen.";
            // 
            // BEDGVImportDatenTop
            // 
            this.BEDGVImportDatenTop.BorderStyle = PaletteBorderStyle.HeaderPrimary;
            this.BEDGVImportDatenTop.Location = new Point(369, 373);
            this.BEDGVImportDatenTop.Name = "BEDGVImportDatenTop";
            this.BEDGVImportDatenTop.Size = new System.Drawing.Size(50, 1);
            this.BEDGVImportDatenTop.TabIndex = 5;
            this.BEDGVImportDatenTop.TabStop = false;
            this.BEDGVImportDatenTop.Text = "okBorderEdge1";
            // 
            // DGVImportDaten
            // 
            this.DGVImportDaten.AllowUserToAddRows = false;
            this.DGVImportDaten.AllowUserToDeleteRows = false;
            this.DGVImportDaten.AllowUserToOrderColumns = true;
            this.DGVImportDaten.AllowUserToResizeRows = false;
            this.DGVImportDaten.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGVImportDaten.Dock = DockStyle.Bottom;
            this.DGVImportDaten.DrawInfoNoData = false;
            this.DGVImportDaten.HScrollValue = 0;
            this.DGVImportDaten.KitContextMenuItems.Items.AddRange(new KryptonContextMenuItemBase[] {
            this.Heading_Haekchen,
            this.MenuItem_Setzen,
            this.MenuItem_Entfernen});
            this.DGVImportDaten.Location = new Point(0, 399);
            this.DGVImportDaten.MultiSelect = false;
            this.DGVImportDaten.Name = "DGVImportDaten";
            this.DGVImportDaten.NonSortableMode = false;
            this.DGVImportDaten.PluginStyle = null;
            this.DGVImportDaten.RowHeadersVisible = false;
            this.DGVImportDaten.RowHeadersWidth = 20;
            this.DGVImportDaten.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.DGVImportDaten.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.DGVImportDaten.Size = new System.Drawing.Size(488, 187);
            this.DGVImportDaten.TabIndex = 1;
            this.DGVImportDaten.VScrollValue = 0;
            // 
            // Heading_Haekchen
            // 
            this.Heading_Haekchen.ExtraText = "";
            this.Heading_Haekchen.Text = "Druckhäkchen";
            // 
            // MenuItem_Setzen
            // 
            this.MenuItem_Setzen.KryptonCommand = this.CmdHaeckchenSetzen;
            this.MenuItem_Setzen.Text = "Menu Item";
            // 
            // CmdHaeckchenSetzen
            // 
            this.CmdHaeckchenSetzen.ActiveForAutomaticMenuGeneration = true;
            this.CmdHaeckchenSetzen.ExtraText = "";
            this.CmdHaeckchenSetzen.ImageLarge = null;
            this.CmdHaeckchenSetzen.ImageSmall = null;
            this.CmdHaeckchenSetzen.ShortcutKeyDisplayString = "";
            this.CmdHaeckchenSetzen.ShortcutKeys = Keys.None;
            this.CmdHaeckchenSetzen.Text = "Setzen";
            this.CmdHaeckchenSetzen.TextLine1 = "";
            this.CmdHaeckchenSetzen.TextLine2 = "";
            // 
            // MenuItem_Entfernen
            // 
            this.MenuItem_Entfernen.KryptonCommand = this.CmdHaeckchenEntfernen;
            this.MenuItem_Entfernen.Text = "Menu Item";
            // 
            // CmdHaeckchenEntfernen
            // 
            this.CmdHaeckchenEntfernen.ActiveForAutomaticMenuGeneration = true;
            this.CmdHaeckchenEntfernen.ExtraText = "";
            this.CmdHaeckchenEntfernen.ImageLarge = null;
            this.CmdHaeckchenEntfernen.ImageSmall = null;
            this.CmdHaeckchenEntfernen.ShortcutKeyDisplayString = "";
            this.CmdHaeckchenEntfernen.ShortcutKeys = Keys.None;
            this.CmdHaeckchenEntfernen.Text = "Entfernen";
            this.CmdHaeckchenEntfernen.TextLine1 = "";
            this.CmdHaeckchenEntfernen.TextLine2 = "";
            // 
            // HGpImport
            // 
            this.HGpImport.Dock = DockStyle.Bottom;
            this.HGpImport.HeaderVisibleSecondary = false;
            this.HGpImport.Location = new Point(15, 272);
            this.HGpImport.Name = "HGpImport";
            // 
            // HGpImport.Panel
            // 
            this.HGpImport.Panel.Controls.Add(this.PanelStartImportVorgang);
            this.HGpImport.Panel.Controls.Add(this.okBorderEdge1);
            this.HGpImport.Size = new System.Drawing.Size(358, 355);
            this.HGpImport.TabIndex = 1;
            this.HGpImport.ValuesPrimary.Heading = "3. Import";
            this.HGpImport.ValuesPrimary.Image = null;
            // 
            // PanelStartImportVorgang
            // 
            this.PanelStartImportVorgang.Controls.Add(this.GrpGruppenZuordnung);
            this.PanelStartImportVorgang.Controls.Add(this.GrpImport);
            this.PanelStartImportVorgang.Controls.Add(this.GrpDefaultValues);
            this.PanelStartImportVorgang.Dock = DockStyle.Fill;
            this.PanelStartImportVorgang.Location = new Point(0, 0);
            this.PanelStartImportVorgang.Name = "PanelStartImportVorgang";
            this.PanelStartImportVorgang.Size = new System.Drawing.Size(356, 329);
            this.PanelStartImportVorgang.StateCommon.Color1 = System.Drawing.Color.WhiteSmoke;
            this.PanelStartImportVorgang.TabIndex = 0;
            // 
            // GrpGruppenZuordnung
            // 
            this.GrpGruppenZuordnung.BackColor = Color.Transparent;
            this.GrpGruppenZuordnung.Controls.Add(this.LblGruppenZuordnung);
            this.GrpGruppenZuordnung.Controls.Add(this.ClbArtikelGruppen);
            this.GrpGruppenZuordnung.Location = new Point(17, 102);
            this.GrpGruppenZuordnung.Name = "GrpGruppenZuordnung";
            this.GrpGruppenZuordnung.Size = new System.Drawing.Size(356, 94);
            this.GrpGruppenZuordnung.TabIndex = 1;
            this.GrpGruppenZuordnung.TabStop = false;
            this.GrpGruppenZuordnung.Text = "Gruppen";
            // 
            // LblGruppenZuordnung
            // 
            this.LblGruppenZuordnung.BackColor = Color.Transparent;
            this.LblGruppenZuordnung.Location = new Point(13, 18);
            this.LblGruppenZuordnung.Name = "LblGruppenZuordnung";
            this.LblGruppenZuordnung.Size = new System.Drawing.Size(152, 45);
            this.LblGruppenZuordnung.TabIndex = 24;
            this.LblGruppenZuordnung.Text = "Importierten Datensätzen Gruppen zuordnen:";
            this.LblGruppenZuordnung.TextAlign = ContentAlignment.TopRight;
            // 
            // ClbArtikelGruppen
            // 
            this.ClbArtikelGruppen.CheckOnClick = true;
            this.ClbArtikelGruppen.CommonMember = null;
            this.ClbArtikelGruppen.DataSource = null;
            this.ClbArtikelGruppen.DisplayMember = "";
            this.ClbArtikelGruppen.Filter = null;
            this.ClbArtikelGruppen.Location = new Point(174, 18);
            this.ClbArtikelGruppen.Name = "ClbArtikelGruppen";
            this.ClbArtikelGruppen.PCS = null;
            this.ClbArtikelGruppen.ResultDataSource = null;
            this.ClbArtikelGruppen.Size = new System.Drawing.Size(161, 65);
            this.ClbArtikelGruppen.TabIndex = 0;
            // 
            // GrpImport
            // 
            this.GrpImport.BackColor = Color.Transparent;
            this.GrpImport.Controls.Add(this.ChNichtVorhandeneDatenAnlegen);
            this.GrpImport.Controls.Add(this.ChBestehendeDatenAktualisieren);
            this.GrpImport.Controls.Add(this.LblImportvorgang);
            this.GrpImport.Controls.Add(this.BtnImportStarten);
            this.GrpImport.Location = new Point(17, 202);
            this.GrpImport.Name = "GrpImport";
            this.GrpImport.Size = new System.Drawing.Size(356, 114);
            this.GrpImport.TabIndex = 2;
            this.GrpImport.TabStop = false;
            this.GrpImport.Text = "Import ausführen";
            // 
            // ChNichtVorhandeneDatenAnlegen
            // 
            this.ChNichtVorhandeneDatenAnlegen.Location = new Point(40, 46);
            this.ChNichtVorhandeneDatenAnlegen.Name = "ChNichtVorhandeneDatenAnlegen";
            this.ChNichtVorhandeneDatenAnlegen.Size = new System.Drawing.Size(206, 20);
            this.ChNichtVorhandeneDatenAnlegen.TabIndex = 1;
            this.ChNichtVorhandeneDatenAnlegen.Values.Text = "Nicht vorhandene Daten anlegen.";
            // 
            // ChBestehendeDatenAktualisieren
            // 
            this.ChBestehendeDatenAktualisieren.Location = new Point(40, 21);
            this.ChBestehendeDatenAktualisieren.Name = "ChBestehendeDatenAktualisieren";
            this.ChBestehendeDatenAktualisieren.Size = new System.Drawing.Size(198, 20);
            this.ChBestehendeDatenAktualisieren.TabIndex = 0;
            this.ChBestehendeDatenAktualisieren.Values.Text = "Bestehende Daten aktualisieren.";
            // 
            // LblImportvorgang
            // 
            this.LblImportvorgang.BackColor = Color.Transparent;
            this.LblImportvorgang.Location = new Point(73, 76);
            this.LblImportvorgang.Name = "LblImportvorgang";
            this.LblImportvorgang.Size = new System.Drawing.Size(125, 28);
            this.LblImportvorgang.TabIndex = 7;
            this.LblImportvorgang.Text = "Importvorgang:";
            this.LblImportvorgang.TextAlign = ContentAlignment.MiddleRight;
            // 
            // BtnImportStarten
            // 
            this.BtnImportStarten.Location = new Point(204, 76);
            this.BtnImportStarten.Name = "BtnImportStarten";
            this.BtnImportStarten.Size = new System.Drawing.Size(131, 28);
            this.BtnImportStarten.TabIndex = 2;
            this.BtnImportStarten.Values.Text = "Starten";
            // 
            // GrpDefaultValues
            // 
            this.GrpDefaultValues.BackColor = Color.Transparent;
            this.GrpDefaultValues.Controls.Add(this.lblEinheit);
            this.GrpDefaultValues.Controls.Add(this.lblMWSt);
            this.GrpDefaultValues.Controls.Add(this.lblNachkommastellen);
            this.GrpDefaultValues.Controls.Add(this.Nachkommastellen);
            this.GrpDefaultValues.Controls.Add(this.MWSt);
            this.GrpDefaultValues.Controls.Add(this.Einheit);
            this.GrpDefaultValues.Location = new Point(17, 13);
            this.GrpDefaultValues.Name = "GrpDefaultValues";
            this.GrpDefaultValues.Size = new System.Drawing.Size(356, 83);
            this.GrpDefaultValues.TabIndex = 0;
            this.GrpDefaultValues.TabStop = false;
            this.GrpDefaultValues.Text = "Standardwerte falls die Felder nicht zugeordnet sind:";
            // 
            // lblEinheit
            // 
            this.lblEinheit.BackColor = Color.Transparent;
            this.lblEinheit.Location = new Point(174, 51);
            this.lblEinheit.Name = "lblEinheit";
            this.lblEinheit.Size = new System.Drawing.Size(65, 20);
            this.lblEinheit.TabIndex = 20;
            this.lblEinheit.Text = "Einheit:";
            this.lblEinheit.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblMWSt
            // 
            this.lblMWSt.BackColor = Color.Transparent;
            this.lblMWSt.Location = new Point(171, 27);
            this.lblMWSt.Name = "lblMWSt";
            this.lblMWSt.Size = new System.Drawing.Size(68, 20);
            this.lblMWSt.TabIndex = 19;
            this.lblMWSt.Text = "MWSt:";
            this.lblMWSt.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblNachkommastellen
            // 
            this.lblNachkommastellen.BackColor = Color.Transparent;
            this.lblNachkommastellen.Location = new Point(17, 24);
            this.lblNachkommastellen.Name = "lblNachkommastellen";
            this.lblNachkommastellen.Size = new System.Drawing.Size(107, 23);
            this.lblNachkommastellen.TabIndex = 18;
            this.lblNachkommastellen.Text = "Nachkommastellen:";
            this.lblNachkommastellen.TextAlign = ContentAlignment.MiddleRight;
            // 
            // Nachkommastellen
            // 
            this.Nachkommastellen.AlwaysActive = false;
            this.Nachkommastellen.Location = new Point(130, 25);
            this.Nachkommastellen.MarkTextOnEnter = true;
            this.Nachkommastellen.Name = "Nachkommastellen";
            this.Nachkommastellen.ProvidedInfo = "";
            this.Nachkommastellen.Size = new System.Drawing.Size(35, 22);
            this.Nachkommastellen.TabIndex = 0;
            this.Nachkommastellen.TabOnEnterKey = true;
            // 
            // MWSt
            // 
            this.MWSt.AlwaysActive = false;
            this.MWSt.DropDownWidth = 194;
            this.MWSt.FormattingEnabled = false;
            this.MWSt.Location = new Point(245, 24);
            this.MWSt.MarkTextOnEnter = true;
            this.MWSt.Name = "MWSt";
            this.MWSt.PCS = null;
            this.MWSt.ProvidedInfo = "";
            this.MWSt.ShowEditButton = false;
            this.MWSt.Size = new System.Drawing.Size(89, 21);
            this.MWSt.TabIndex = 1;
            this.MWSt.TabOnEnterKey = true;
            // 
            // Einheit
            // 
            this.Einheit.AlwaysActive = false;
            this.Einheit.DropDownWidth = 194;
            this.Einheit.FormattingEnabled = false;
            this.Einheit.Location = new Point(245, 51);
            this.Einheit.MarkTextOnEnter = true;
            this.Einheit.Name = "Einheit";
            this.Einheit.PCS = null;
            this.Einheit.ProvidedInfo = "";
            this.Einheit.ShowEditButton = false;
            this.Einheit.Size = new System.Drawing.Size(90, 21);
            this.Einheit.TabIndex = 2;
            this.Einheit.TabOnEnterKey = true;
            // 
            // okBorderEdge1
            // 
            this.okBorderEdge1.BorderStyle = PaletteBorderStyle.HeaderPrimary;
            this.okBorderEdge1.Location = new Point(80, 503);
            this.okBorderEdge1.Name = "okBorderEdge1";
            this.okBorderEdge1.Size = new System.Drawing.Size(50, 1);
            this.okBorderEdge1.TabIndex = 6;
            this.okBorderEdge1.TabStop = false;
            this.okBorderEdge1.Text = "okBorderEdge1";
            // 
            // HGpEinstellungen
            // 
            this.HGpEinstellungen.Dock = DockStyle.Top;
            this.HGpEinstellungen.HeaderVisibleSecondary = false;
            this.HGpEinstellungen.Location = new Point(15, 15);
            this.HGpEinstellungen.Name = "HGpEinstellungen";
            // 
            // HGpEinstellungen.Panel
            // 
            this.HGpEinstellungen.Panel.Controls.Add(this.BEDGVFeldZuordnungUnten);
            this.HGpEinstellungen.Panel.Controls.Add(this.PanelFeldzuordnungSpeichern);
            this.HGpEinstellungen.Panel.Controls.Add(this.PanelFeldzuordnungLaden);
            this.HGpEinstellungen.Panel.Controls.Add(this.BEDGVFeldZuordnungOben);
            this.HGpEinstellungen.Panel.Controls.Add(this.DGVFeldZuordnung);
            this.HGpEinstellungen.Size = new System.Drawing.Size(358, 251);
            this.HGpEinstellungen.TabIndex = 0;
            this.HGpEinstellungen.ValuesPrimary.Heading = "2. Felderzuordnung";
            this.HGpEinstellungen.ValuesPrimary.Image = null;
            // 
            // BEDGVFeldZuordnungUnten
            // 
            this.BEDGVFeldZuordnungUnten.BorderStyle = PaletteBorderStyle.HeaderPrimary;
            this.BEDGVFeldZuordnungUnten.Location = new Point(57, 139);
            this.BEDGVFeldZuordnungUnten.Name = "BEDGVFeldZuordnungUnten";
            this.BEDGVFeldZuordnungUnten.Size = new System.Drawing.Size(50, 1);
            this.BEDGVFeldZuordnungUnten.TabIndex = 8;
            this.BEDGVFeldZuordnungUnten.TabStop = false;
            this.BEDGVFeldZuordnungUnten.Text = "okBorderEdge1";
            // 
            // PanelFeldzuordnungSpeichern
            // 
            this.PanelFeldzuordnungSpeichern.Controls.Add(this.HaekchenInfo);
            this.PanelFeldzuordnungSpeichern.Controls.Add(this.VerleichLbl);
            this.PanelFeldzuordnungSpeichern.Controls.Add(this.BtnSaveMapping);
            this.PanelFeldzuordnungSpeichern.Dock = DockStyle.Bottom;
            this.PanelFeldzuordnungSpeichern.Location = new Point(0, 148);
            this.PanelFeldzuordnungSpeichern.Name = "PanelFeldzuordnungSpeichern";
            this.PanelFeldzuordnungSpeichern.Size = new System.Drawing.Size(356, 77);
            this.PanelFeldzuordnungSpeichern.StateCommon.Color1 = System.Drawing.Color.WhiteSmoke;
            this.PanelFeldzuordnungSpeichern.TabIndex = 7;
            // 
            // HaekchenInfo
            // 
            this.HaekchenInfo.ButtonStyle = ButtonStyle.StackCalendar;
            this.HaekchenInfo.Location = new Point(17, 40);
            this.HaekchenInfo.Name = "HaekchenInfo";
            this.HaekchenInfo.Size = new System.Drawing.Size(25, 25);
            this.HaekchenInfo.TabIndex = 6;
            this.HaekchenInfo.TabStop = false;
            this.HaekchenInfo.Values.Text = ". . .";
            // 
            // VerleichLbl
            // 
            this.VerleichLbl.BackColor = Color.Transparent;
            this.VerleichLbl.Location = new Point(14, 10);
            this.VerleichLbl.Name = "VerleichLbl";
            this.VerleichLbl.Size = new System.Drawing.Size(349, 27);
            this.VerleichLbl.TabIndex = 5;
            this.VerleichLbl.Text = "(*) nach den mit Häkchen gekennzeichneten Verknüpfungen wird auf Gleichheit zu sc" +
    "hon bestehenden Daten geprüft.";
            this.VerleichLbl.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // BtnSaveMapping
            // 
            this.BtnSaveMapping.ButtonStyle = ButtonStyle.StackCalendar;
            this.BtnSaveMapping.KryptonCommand = this.CmdSaveMapping;
            this.BtnSaveMapping.Location = new Point(122, 40);
            this.BtnSaveMapping.Name = "BtnSaveMapping";
            this.BtnSaveMapping.Size = new System.Drawing.Size(230, 28);
            this.BtnSaveMapping.TabIndex = 0;
            // 
            // CmdSaveMapping
            // 
            this.CmdSaveMapping.ActiveForAutomaticMenuGeneration = true;
            this.CmdSaveMapping.ExtraText = "";
            this.CmdSaveMapping.ImageLarge = null;
            this.CmdSaveMapping.ImageSmall = null;
            this.CmdSaveMapping.ShortcutKeyDisplayString = "";
            this.CmdSaveMapping.ShortcutKeys = Keys.None;
            this.CmdSaveMapping.Text = "Aktuelle Zuordnung speichern...";
            this.CmdSaveMapping.TextLine1 = "";
            this.CmdSaveMapping.TextLine2 = "";
            // 
            // PanelFeldzuordnungLaden
            // 
            this.PanelFeldzuordnungLaden.Controls.Add(this.BtnLoadMapping);
            this.PanelFeldzuordnungLaden.Dock = DockStyle.Top;
            this.PanelFeldzuordnungLaden.Location = new Point(0, 0);
            this.PanelFeldzuordnungLaden.Name = "PanelFeldzuordnungLaden";
            this.PanelFeldzuordnungLaden.Size = new System.Drawing.Size(356, 40);
            this.PanelFeldzuordnungLaden.StateCommon.Color1 = System.Drawing.Color.WhiteSmoke;
            this.PanelFeldzuordnungLaden.TabIndex = 0;
            // 
            // BtnLoadMapping
            // 
            this.BtnLoadMapping.ButtonStyle = ButtonStyle.StackCalendar;
            this.BtnLoadMapping.KryptonCommand = this.CmdLoadMapping;
            this.BtnLoadMapping.Location = new Point(17, 6);
            this.BtnLoadMapping.Name = "BtnLoadMapping";
            this.BtnLoadMapping.Size = new System.Drawing.Size(230, 28);
            this.BtnLoadMapping.TabIndex = 0;
            this.BtnLoadMapping.Values.Text = "Zuordnung laden...";
            // 
            // CmdLoadMapping
            // 
            this.CmdLoadMapping.ActiveForAutomaticMenuGeneration = true;
            this.CmdLoadMapping.ExtraText = "";
            this.CmdLoadMapping.ImageLarge = null;
            this.CmdLoadMapping.ImageSmall = null;
            this.CmdLoadMapping.ShortcutKeyDisplayString = "";
            this.CmdLoadMapping.ShortcutKeys = Keys.None;
            this.CmdLoadMapping.Text = "Bestehende Zuordnung laden...";
            this.CmdLoadMapping.TextLine1 = "";
            this.CmdLoadMapping.TextLine2 = "";
            // 
            // BEDGVFeldZuordnungOben
            // 
            this.BEDGVFeldZuordnungOben.BorderStyle = PaletteBorderStyle.HeaderPrimary;
            this.BEDGVFeldZuordnungOben.Location = new Point(57, 93);
            this.BEDGVFeldZuordnungOben.Name = "BEDGVFeldZuordnungOben";
            this.BEDGVFeldZuordnungOben.Size = new System.Drawing.Size(50, 1);
            this.BEDGVFeldZuordnungOben.TabIndex = 6;
            this.BEDGVFeldZuordnungOben.TabStop = false;
            this.BEDGVFeldZuordnungOben.Text = "okBorderEdge1";
            // 
            // DGVFeldZuordnung
            // 
            this.DGVFeldZuordnung.AllowUserToAddRows = false;
            this.DGVFeldZuordnung.AllowUserToDeleteRows = false;
            this.DGVFeldZuordnung.AllowUserToOrderColumns = true;
            this.DGVFeldZuordnung.AllowUserToResizeColumns = false;
            this.DGVFeldZuordnung.AllowUserToResizeRows = false;
            this.DGVFeldZuordnung.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGVFeldZuordnung.DrawInfoNoData = false;
            this.DGVFeldZuordnung.HScrollValue = 0;
            this.DGVFeldZuordnung.Location = new Point(153, 69);
            this.DGVFeldZuordnung.MultiSelect = false;
            this.DGVFeldZuordnung.Name = "DGVFeldZuordnung";
            this.DGVFeldZuordnung.NonSortableMode = false;
            this.DGVFeldZuordnung.PluginStyle = null;
            this.DGVFeldZuordnung.RowHeadersVisible = false;
            this.DGVFeldZuordnung.RowHeadersWidth = 20;
            this.DGVFeldZuordnung.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.DGVFeldZuordnung.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.DGVFeldZuordnung.ShowCellErrors = false;
            this.DGVFeldZuordnung.Size = new System.Drawing.Size(185, 56);
            this.DGVFeldZuordnung.TabIndex = 0;
            this.DGVFeldZuordnung.VScrollValue = 0;
            // 
            // OFD
            // 
            this.OFD.FileName = "openFileDialog1";
            // 
            // ImportArtikel
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(1008, 729);
            this.ContentAreaFixedSize = false;
            this.CreateTabPagesMenu = false;
            this.MaskViewMode = Wo5MaskOnlyInputWindow.ViewMode.Input;
            this.Name = "ImportArtikel";
            this.Text = "office freund  -  Mandant: ";
            ((System.ComponentModel.ISupportInitialize)(this.OkNavigatorContent)).EndInit();
            this.OkNavigatorContent.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OkPanelContent)).EndInit();
            this.OkPanelContent.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain.Panel)).EndInit();
            this.OkHeaderGroupMain.Panel.ResumeLayout(false);
            this.OkHeaderGroupMain.Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain)).EndInit();
            this.OkHeaderGroupMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OkPanelButtonBar)).EndInit();
            this.OkPanelButtonBar.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.SplitContainer1.Panel1)).EndInit();
            this.SplitContainer1.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.SplitContainer1.Panel2)).EndInit();
            this.SplitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.SplitContainer1)).EndInit();
            this.SplitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.HGpImportDaten.Panel)).EndInit();
            this.HGpImportDaten.Panel.ResumeLayout(false);
            this.HGpImportDaten.Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.HGpImportDaten)).EndInit();
            this.HGpImportDaten.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.PanelOpenImportFile)).EndInit();
            this.PanelOpenImportFile.ResumeLayout(false);
            this.GrpImportFile.ResumeLayout(false);
            this.GrpImportFile.PerformLayout();
            this.GrpCSV.ResumeLayout(false);
            this.GrpCSV.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGVImportDaten)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.HGpImport.Panel)).EndInit();
            this.HGpImport.Panel.ResumeLayout(false);
            this.HGpImport.Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.HGpImport)).EndInit();
            this.HGpImport.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.PanelStartImportVorgang)).EndInit();
            this.PanelStartImportVorgang.ResumeLayout(false);
            this.GrpGruppenZuordnung.ResumeLayout(false);
            this.GrpImport.ResumeLayout(false);
            this.GrpImport.PerformLayout();
            this.GrpDefaultValues.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.HGpEinstellungen.Panel)).EndInit();
            this.HGpEinstellungen.Panel.ResumeLayout(false);
            this.HGpEinstellungen.Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.HGpEinstellungen)).EndInit();
            this.HGpEinstellungen.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.PanelFeldzuordnungSpeichern)).EndInit();
            this.PanelFeldzuordnungSpeichern.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.PanelFeldzuordnungLaden)).EndInit();
            this.PanelFeldzuordnungLaden.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DGVFeldZuordnung)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        #region Nested Types
        /// <summary>
        /// Wires the article import session, worker and mapping binder to this dialog's controls.
        /// It also pushes the dialog's defaults and group choice into the session before each
        /// import.
        /// </summary>
        private class ArtikelImportHelper : ImportHelper<ArtikelImport.ArtikelImportSession, ImportMappingGUIBinding_WinForms, ArtikelImport.ArtikelImportWorker>
        {
            /// <summary>
            /// Back reference set once in the private constructor. Every control the helper reads
            /// or writes is reached through it.
            /// </summary>
            private ImportArtikel GUI;
            /// <summary>
            /// Both column fields are reassigned by each BindSession run and point into the current
            /// grid columns.
            /// </summary>
            private DataGridViewColumn DGVCol_Group;
            private DataGridViewColumn DGVCol_Check;

            /// <summary>
            /// Builds a session on a TargetAccess_Wo5Db over GUI.ImportSession with the
            /// ".ArtImport" suffix and the persisted global settings, then a worker on that session
            /// and a mapping binder. GUI.ImportSession must therefore be set first.
            /// </summary>
            public static ArtikelImportHelper Create(ImportArtikel GUI)
            {
                ArtikelImport.ArtikelImportSession Session = new ArtikelImport.ArtikelImportSession
                (
                    new TargetAccess_Wo5Db(GUI.ImportSession, GUI.ObjectBag.DataBaseManager, ".ArtImport"), GUI.PersistedGlobalSettings.Settings
                );
                // The dialog's method is attached as a delegate, so the worker calls back into
                // this form instance.
                ArtikelImport.ArtikelImportWorker Worker = new ArtikelImport.ArtikelImportWorker(Session)
                {
                    StoreToRemovedSourcesListsHandler = GUI.StoreToRemovedSourcesListsHandler
                };
                // The binder works on DGVFeldZuordnung and the load/save mapping commands.
                ImportMappingGUIBinding_WinForms MappingBinder = new ImportMappingGUIBinding_WinForms(GUI.DGVFeldZuordnung, GUI.CmdLoadMapping, GUI.CmdSaveMapping);

                // The private constructor is reachable only from here, so every helper is created
                // through Create.
                return new ArtikelImportHelper(GUI, Session, MappingBinder, Worker);
            }

            /// <summary>
            /// Passes session, binder and worker to the generic base and keeps the dialog for
            /// control access.
            /// </summary>
            private ArtikelImportHelper(ImportArtikel GUI, ArtikelImport.ArtikelImportSession Session, ImportMappingGUIBinding_WinForms MappingBinder, ArtikelImport.ArtikelImportWorker Worker)
                : base(Session, MappingBinder, Worker)
            {
                this.GUI = GUI;
            }

            /// <summary>
            /// Wraps the base import. Bindings are held back while it runs and restored afterwards,
            /// even when the base import throws.
            /// </summary>
            public override bool ImportIntoDb(bool showFeedback)
            {
                // The texts are captured before events are suspended, so they can be restored once
                // the bindings have been reset.
                string LastSelectedEinheit = GUI.Einheit.Text;
                string LastSelectedMWSt = GUI.MWSt.Text;
                // List-changed events on the import grid and the three lookups are held back
                // during the import, so database changes don't repaint them row by row.
                GUI.DGVImportDaten.DataSource.SuspendListChangedEvents();
                BSArtikelGruppen.SuspendListChangedEvents();
                BSMWSt.SuspendListChangedEvents();
                BSEinheit.SuspendListChangedEvents();
                try
                {
                    // The base result is returned as is, and the finally block still schedules the
                    // restore before the value leaves.
                    return base.ImportIntoDb(true);
                }
                finally
                {
                    // Resuming is posted to the UI thread and runs after the current message. The
                    // saved texts are written back last, because ResetBindings can change the
                    // combo selections.
                    GUI.BeginInvoke(new System.Threading.ThreadStart
                    (
                        delegate()
                        {
                            BSArtikelGruppen.ResumeListChangedEvents();
                            BSArtikelGruppen.ResetBindings(false);
                            BSMWSt.ResumeListChangedEvents();
                            BSMWSt.ResetBindings(false);
                            BSEinheit.ResumeListChangedEvents();
                            BSEinheit.ResetBindings(false);
                            // The import grid's source only resumes events here and gets no
                            // ResetBindings call, unlike the three lookups above.
                            GUI.DGVImportDaten.DataSource.ResumeListChangedEvents();
                            GUI.MWSt.Text = LastSelectedMWSt;
                            GUI.Einheit.Text = LastSelectedEinheit;
                        }
                    ));
                }
            }

            /// <summary>
            /// Creates and attaches a binding source on first access, so suspend and resume calls
            /// never meet a null source.
            /// </summary>
            private OKBindingSource BSArtikelGruppen
            {
                get
                {
                    OKBindingSource result = GUI.ClbArtikelGruppen.DataSource as OKBindingSource;
                    // The as cast also yields null for any other kind of DataSource, so a
                    // non-OKBindingSource source is replaced by a new empty one.
                    if (result == null)
                    {
                        result = new OKBindingSource();
                        GUI.ClbArtikelGruppen.DataSource = result;
                    }
                    return result;
                }
            }

            /// <summary>
            /// Same lazy pattern as BSArtikelGruppen, for the MWSt combo.
            /// </summary>
            private OKBindingSource BSMWSt
            {
                get
                {
                    OKBindingSource result = GUI.MWSt.DataSource as OKBindingSource;
                    if (result == null)
                    {
                        result = new OKBindingSource();
                        GUI.MWSt.DataSource = result;
                    }
                    return result;
                }
            }

            /// <summary>
            /// Same lazy pattern as BSArtikelGruppen, for the Einheit combo.
            /// </summary>
            private OKBindingSource BSEinheit
            {
                get
                {
                    OKBindingSource result = GUI.Einheit.DataSource as OKBindingSource;
                    if (result == null)
                    {
                        result = new OKBindingSource();
                        GUI.Einheit.DataSource = result;
                    }
                    return result;
                }
            }

            /// <summary>
            /// Binds the loaded data set to the import grid, brings the check and group columns to
            /// the front, shows the source name, and binds the group, MWSt and Einheit lists while
            /// keeping the current selections.
            /// </summary>
            protected override void BindSession()
            {
                GUI.AttachDataToGrid(Session.ImportDataSet, GUI.DGVImportDaten);

                // Treats the last grid column as the group column, which relies on the column
                // order of the session table.
                DGVCol_Group = GUI.DGVImportDaten.Columns[GUI.DGVImportDaten.Columns.Count - 1];
                DGVCol_Group.DisplayIndex = 0;

                // Setting group to display index 0 and then check to 0 pushes group to 1, so the
                // check column shows first and the group column second. This relies on the session
                // table ending with the group column, with the check column just before it.
                DGVCol_Check = GUI.DGVImportDaten.Columns[GUI.DGVImportDaten.Columns.Count - 2];
                DGVCol_Check.DisplayIndex = 0;
                DGVCol_Check.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;

                // Shows the reader's last source in the read-only InfoSourceFile box.
                GUI.InfoSourceFile.Text = ImportReader.DisplayLastSource;

                // The group list is rebound on every call, unlike MWSt and Einheit, which rebind
                // only for a new view object.
                BSArtikelGruppen.DataSource = Session.GruppenView;
                GUI.ClbArtikelGruppen.DisplayMember = Session.GruppenBS_DisplayMember;

                // The index is read before any rebinding, because replacing the data source can
                // change it.
                int LastSelectedMWSt = GUI.MWSt.SelectedIndex;
                // Rebinding happens only when the session hands out a different view object. This
                // keeps the current list and selection across reloads of the same session.
                if (BSMWSt.DataSource != Session.MWStView)
                {
                    BSMWSt.DataSource = Session.MWStView;
                    GUI.MWSt.DisplayMember = Session.MWStBS_DisplayMember;
                    GUI.MWSt.ValueMember = Session.MWStBS_ValueMember;
                }
                // If nothing was selected, the index is -1 and Math.Max picks the first entry. A
                // previously chosen index is kept.
                GUI.MWSt.SelectedIndex = Math.Max(0, LastSelectedMWSt);

                // Same keep-selection rule as for MWSt. For example, an index of -1 becomes 0 and
                // an index of 3 stays 3.
                int LastSelectedEinheit = GUI.Einheit.SelectedIndex;
                if (BSEinheit.DataSource != Session.EinheitView)
                {
                    BSEinheit.DataSource = Session.EinheitView;
                    GUI.Einheit.DisplayMember = Session.EinheitBS_DisplayMember;
                    GUI.Einheit.ValueMember = Session.EinheitBS_ValueMember;
                }
                GUI.Einheit.SelectedIndex = Math.Max(0, LastSelectedEinheit);
            }

            /// <summary>
            /// Copies the grid's filter and sort, the checked groups, the default values and the
            /// sync mode into the session. For example, with only "anlegen" checked the mode is
            /// AddUnmatchedData, and with both checked it is SynchronizeMatchedData |
            /// AddUnmatchedData.
            /// </summary>
            protected override void BindFilterAndSorting()
            {
                // Copies the grid's current filter and sort, so the import processes the rows in
                // the view the user sees.
                Session.CustomSourceFilter = ((BindingSource)GUI.DGVImportDaten.DataSource).Filter;
                Session.SourceSort = ((BindingSource)GUI.DGVImportDaten.DataSource).Sort;
                // An empty array means no group is checked. Einheit and MWSt are -1 when their
                // combo has no selection.
                Session.SelectedGroupIDs = GetSelectedGroupIDs();
                Session.Einheit = GetSelectedEinheit();
                Session.MWSt = GetSelectedMWSt();
                Session.Nachkommastellen = GetSelectedNachkommastellen();

                // The mode is set anew from both checkboxes, so a flag from an earlier run is
                // dropped when its checkbox is now cleared.
                Session.SynchronizationMode = (GUI.ChBestehendeDatenAktualisieren.Checked ? ImportSyncType.SynchronizeMatchedData : ImportSyncType.None) | (GUI.ChNichtVorhandeneDatenAnlegen.Checked ? ImportSyncType.AddUnmatchedData : ImportSyncType.None);
            }

            /// <summary>
            /// Returns the up-down value, which the constructor sets to 2.
            /// </summary>
            private decimal GetSelectedNachkommastellen()
            {
                return GUI.Nachkommastellen.Value;
            }

            private int GetSelectedMWSt()
            {
                // Returns -1 when nothing is selected. Otherwise SelectedValue must be a boxed
                // int, given by the ValueMember column.
                if (GUI.MWSt.SelectedIndex > -1)
                    return (int)GUI.MWSt.SelectedValue;
                return -1;
            }

            /// <summary>
            /// Same rule as GetSelectedMWSt: -1 without a selection, otherwise SelectedValue cast
            /// to int.
            /// </summary>
            private int GetSelectedEinheit()
            {
                if (GUI.Einheit.SelectedIndex > -1)
                    return (int)GUI.Einheit.SelectedValue;
                return -1;
            }

            protected override bool ResetImportForReuse()
            {
                // Checked groups are read before the base reset and applied again afterwards, so
                // the user's group choice carries over to the next run.
                int[] SelectedGroups = GetSelectedGroupIDs();
                bool result = base.ResetImportForReuse();
                SetSelectedGroupIDs(SelectedGroups);
                return result;
            }

            /// <summary>
            /// Checks exactly the items whose key is in GroupIDs and unchecks all the others. For
            /// example, IDs [4, 7] with item keys 2, 4 and 9 check only the item with key 4, and 7
            /// is ignored.
            /// </summary>
            private void SetSelectedGroupIDs(int[] GroupIDs)
            {
                // The list is a copy, so the RemoveAt calls below leave the caller's array
                // untouched.
                List<int> GroupIDList = new List<int>(GroupIDs);
                // Layout is suspended while items are checked one by one and resumed with a full
                // layout pass at the end.
                GUI.ClbArtikelGruppen.SuspendLayout();
                try
                {
                    for (int i = 0; i < GUI.ClbArtikelGruppen.Items.Count; i++)
                    {
                        // The cast requires the items to be DataRowView, as they are when the list
                        // is bound to Session.GruppenView.
                        DataRowView dvr = (DataRowView)GUI.ClbArtikelGruppen.Items[i];
                        DataRow DR = dvr.Row;
                        int idx = GroupIDList.FindIndex
                        (
                            delegate(int a)
                            {
                                // Matching uses the first primary key column, which must hold an
                                // int. The group table therefore needs a primary key.
                                return (int)DR[DR.Table.PrimaryKey[0]] == a;
                            }
                        );
                        bool check = idx > -1;
                        // A matched ID is removed, so each ID checks at most one item. IDs that
                        // match no item are ignored.
                        if (check)
                            GroupIDList.RemoveAt(idx);

                        GUI.ClbArtikelGruppen.SetItemChecked(i, check);
                    }
                }
                finally
                {
                    GUI.ClbArtikelGruppen.ResumeLayout(true);
                }
            }

            /// <summary>
            /// Returns the first primary-key value of each checked item in CheckedIndices order.
            /// When nothing is checked, it returns an empty array.
            /// </summary>
            private int[] GetSelectedGroupIDs()
            {
                List<int> result = new List<int>();
                // CheckedIndices refers to positions in Items, so each index maps back to its
                // bound DataRowView.
                foreach (int i in GUI.ClbArtikelGruppen.CheckedIndices)
                {
                    DataRow DR = ((DataRowView)GUI.ClbArtikelGruppen.Items[i]).Row;
                    // The key cell must hold an int, and the group table must have a primary key,
                    // otherwise PrimaryKey[0] fails.
                    result.Add((int)DR[DR.Table.PrimaryKey[0]]);
                }
                return result.ToArray();
            }
        }
        #endregion
    }
}
