/*
 * Provides an article import mask that reads an Excel or CSV file into a grid, maps source fields
 * to target fields and writes the rows to the database. The constructor builds the controls,
 * switches to DPI scaling, wires handlers, copies a bundled mapping into the shared folder and
 * fills the CSV format list. OnShown creates the search session and then the nested helper, which
 * shares one import session with its worker and mapping binder. Until then DATANORMHelper is null.
 * The helper's hooks move the loaded table, defaults and group choices between form and session,
 * while GUILock blocks a second start and closing during an import.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using SimmoTech.Utils.Data;
using IxvoTia.OfficeKit.Data.Conditions.Sorting;
using IxvoTia.Wo5.GUITools;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.GUITools.ImportFramework;
using IxvoTia.Wo5.Datenpflege.DATANORMImport;
using IxvoTia.OfficeKit.ImportFramework;
using System.Data;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Krypton.Navigator;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.Wo5.Constants;

namespace IxvoTia.Wo5.Datenpflege
{
    /// <summary>
    /// The form owns the controls and the layout, and the nested ArtikelDATANORMHelper owns the
    /// import session, reader and worker.
    /// </summary>
    public sealed class ArtikelDATANORM : Wo5MaskOnlyInputWindow
    {
        /// <summary>
        /// Width in pixels at 96 DPI that AdjustLayout reserves for Panel2. ConstsAtDpi records the
        /// DPI this value currently belongs to.
        /// </summary>
        private int SplitContainer1WidthDiff = 423;
        private SizeF ConstsAtDpi = new SizeF(96F, 96F);
        /// <summary>
        /// Rescales SplitContainer1WidthDiff by AutoScaleFactor once per DPI change and returns
        /// true only when it did. At 144 DPI the factor is 1.5, so 423 becomes Math.Round(634.5),
        /// which is 634 because Math.Round rounds halves to even. At an unchanged DPI it returns
        /// false and the value is left alone.
        /// </summary>
        private bool AdjustConstsToDpi()
        {
            // Equals boxes both SizeF values and compares width and height, so a change in either
            // DPI axis counts as a change.
            if (Equals(ConstsAtDpi, CurrentAutoScaleDimensions))
                return false;

            // Only the horizontal factor is applied, because the constant is a width reserved for
            // Panel2.
            SplitContainer1WidthDiff = (int)Math.Round((SplitContainer1WidthDiff * AutoScaleFactor.Width));
            // Recording the new DPI makes a repeated ScaleControl call at the same DPI return
            // false and skip scaling.
            ConstsAtDpi = CurrentAutoScaleDimensions;
            return true;
        }

        /// <summary>
        /// WinForms calls this while it applies automatic scaling, so this gate decides whether the
        /// form's controls are rescaled at all.
        /// </summary>
        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            // Base scaling runs only when the constants were rescaled. The controls are never
            // scaled at a DPI that ConstsAtDpi already records, so the splitter constant and the
            // control sizes move together.
            if (AdjustConstsToDpi())
                base.ScaleControl(factor, specified);
        }

        /// <summary>
        /// Maps a display name to an import definition. InitCbxCSVDelimiter adds one combo row per
        /// entry, with the definition object as the row value.
        /// </summary>
        Dictionary<string, IImportDefinitions> InstalledInfos = new Dictionary<string, IImportDefinitions>();
        string zuordnungDir = string.Empty;
        /// <summary>
        /// Created in OnShown. The button handlers and SetDeleteCheck dereference it without a null
        /// check.
        /// </summary>
        ArtikelDATANORMHelper DATANORMHelper;
        /// <summary>
        /// Holds the table that InitCbxCSVDelimiter binds to CbxCSVDelimiter.
        /// </summary>
        DataTable CbxCSVDelimiterSource;
        /// <summary>
        /// Created in OnShown and handed to TargetAccess_Wo5Db by ArtikelDATANORMHelper.Create.
        /// </summary>
        DbManager.ISession ImportSession;

        public ArtikelDATANORM()
        {
            // Together with ResumeLayout(false) below, this keeps layout from running between the
            // designer setup and the DPI settings.
            SuspendLayout();
            InitializeComponent();
            // Dpi scaling with a 96 DPI base is set after InitializeComponent, which leaves
            // AutoScaleMode at Inherit. The base has to match the initial ConstsAtDpi, or
            // AdjustConstsToDpi would scale from the wrong baseline.
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ResumeLayout(false);

            // These two click handlers are wired here rather than in InitializeComponent.
            BtnLoadExcelFile.Click += new System.EventHandler(this.BtnLoadExcelFile_Click);
            this.BtnImportStarten.Click += new System.EventHandler(this.BtnImportStarten_Click);

            // SetGridLayout runs first and the flags are set after it, so they win over both the
            // designer values and the grid appearance, which the designer had set to allow column
            // reordering.
            SetGridLayout(DGVImportDaten, GridAppearance.MasterEditable);
            DGVImportDaten.AllowUserToAddRows = false;
            DGVImportDaten.AllowUserToOrderColumns = false;

            SetGridLayout(DGVFeldZuordnung, GridAppearance.MasterEditable);
            DGVFeldZuordnung.AllowUserToAddRows = false;
            DGVFeldZuordnung.AllowUserToOrderColumns = false;
            DGVFeldZuordnung.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            // Handles grid data errors, for example a cell value that fails to format for display.
            DGVFeldZuordnung.DataError += new DataGridViewDataErrorEventHandler(DGVFeldZuordnung_DataError);

            // The two headline labels are black, and the descriptive labels use the shared
            // description color.
            LblOeffnen.ForeColor = Color.Black;
            LblImportvorgang.ForeColor = Color.Black;
            LblGruppenZuordnung.ForeColor = Wo5Colors.DescriptionLableForeColor;
            LblCSVFormat.ForeColor = Wo5Colors.DescriptionLableForeColor;
            lblNachkommastellen.ForeColor = Wo5Colors.DescriptionLableForeColor;
            lblMWSt.ForeColor = Wo5Colors.DescriptionLableForeColor;
            lblEinheit.ForeColor = Wo5Colors.DescriptionLableForeColor;

            // Both mapping commands are hidden, yet they are still passed to
            // ImportMappingGUIBinding_WinForms in Create and drive BtnLoadMapping and
            // BtnSaveMapping through KryptonCommand.
            CmdLoadMapping.Visible = false;
            CmdSaveMapping.Visible = false;

            // Defaults are the Excel source, a header row, both sync options and 2 decimal places.
            // With both options checked, the start button's option check passes at once.
            RbSourceFileEXCEL.Checked = true;
            ChFirstRowContainsFieldlNames.Checked = true;
            ChBestehendeDatenAktualisieren.Checked = true;
            ChNichtVorhandeneDatenAnlegen.Checked = true;
            Nachkommastellen.Value = 2;

            HaekchenInfo.Click += new EventHandler(HaekchenInfo_Click);
            // The designer hides the CSV label and combo, and this handler shows them only while
            // the CSV radio button is checked.
            RbSourceFileCSV.CheckedChanged += new EventHandler(RbSourceFileCSV_CheckedChanged);
            CmdHaeckchenSetzen.Execute += new EventHandler(this.CmdHaeckchenSetzen_Execute);
            CmdHaeckchenEntfernen.Execute += new EventHandler(this.CmdHaeckchenEntfernen_Execute);

            // Resizing recalculates the splitter and the grid sizes through AdjustLayout.
            SizeChanged += new EventHandler(ArtikelDATANORM_SizeChanged);

            // Reading ZuordnungDir here creates the shared mapping folder during construction when
            // it is missing.
            CopyMappingsToSharedFolder();

            InitCbxCSVDelimiter();
        }

        /// <summary>
        /// Builds the data source for the CSV format combo: built-in formats first, then installed
        /// definitions.
        /// </summary>
        private void InitCbxCSVDelimiter()
        {
            DataTable CSVFormatChoices = CbxCSVDelimiterSource = new DataTable("CSVFormatChoices");
            CSVFormatChoices.Columns.Add("Description", typeof(string));
            // The value column is typed object so that a row can hold either a CSVFormat or an
            // IImportDefinitions. The csvFormat property tells the two apart by type.
            CSVFormatChoices.Columns.Add("Enum", typeof(object));

            foreach (var item in EnumProperties<CSVFormat>.GetAll())
            {
                // UserDefinedCVSFormat is never offered as its own entry. It is reached only
                // through rows that carry an installed definition.
                if (item.Enum == CSVFormat.Installed)
                    continue;

                CSVFormatChoices.Rows.Add(item.Description, item.Enum);
            }

            // Definitions are searched after the enum rows are added, so they always appear below
            // the built-in formats.
            SearchForInstalledImportDefinitions();

            // Each installed definition is shown under its dictionary key, and the definition
            // object itself serves as the row value.
            foreach (KeyValuePair<string, IImportDefinitions> item in InstalledInfos)
                CSVFormatChoices.Rows.Add(item.Key, item.Value);

            // The DataSource is set before DisplayMember and ValueMember, and the members name the
            // two columns created above.
            CbxCSVDelimiter.DataSource = CSVFormatChoices;
            CbxCSVDelimiter.DisplayMember = "Description";
            CbxCSVDelimiter.ValueMember = "Enum";
        }

        private void SearchForInstalledImportDefinitions()
        {
        }

        /// <summary>
        /// this method is here to prevent a bug with the GRid. 
        /// </summary>
        private void DGVFeldZuordnung_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Only an ArgumentException raised while formatting for display triggers a row
            // repaint. Every grid data error is swallowed afterwards.
            if (e.Context == (DataGridViewDataErrorContexts.Formatting | DataGridViewDataErrorContexts.Display) &&
                e.Exception is ArgumentException)
            {
                ((OKGrid)sender).InvalidateRow(e.RowIndex);
            }
            e.ThrowException = false;
        }

        /// <summary>
        /// Beim Desktopvertauschen ist die Größenänderung der Gruppe beim Anlegen noch nicht sichtbar
        /// 
        /// Dies wird mit diesem Event behoben...
        /// </summary>
        void ArtikelDATANORM_SizeChanged(object sender, EventArgs e)
        {
            // Also runs from CustomLayout, so both a resize and a layout pass recompute the same
            // sizes.
            AdjustLayout();
        }

        protected override void CustomLayout()
        {
            base.CustomLayout();

            AdjustLayout();
        }

        protected override void InitializeNavigation()
        {
            // The base navigation gets this form's button bar and close button.
            base.InitializeNavigation(OkPanelButtonBar, OkButtonClose);

            // Set after the base call so that the close button keeps the first tab position.
            OkButtonClose.TabIndex = 0;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // The session must exist before ArtikelDATANORMHelper.Create, which passes it to
            // TargetAccess_Wo5Db. Until OnShown has run, DATANORMHelper is null.
            ImportSession = DbManager.CreateSearchSession((DbManager)this.ObjectBag.DataBaseManager, OfficeKitHelpers.GetDataSetURI(OfficeKitHelpers.DataSetTarget.grid, this.GetPluginInfo(), "KIT.ArtikelDATANORM.Import"), SORT.Empty);

            // Create reads ImportSession, so this call has to stay after the session is created.
            DATANORMHelper = ArtikelDATANORMHelper.Create(this);
        }

        void HaekchenInfo_Click(object sender, EventArgs e)
        {
            // Explains the (*) column in the mapping grid: checked mappings are compared with
            // existing data to find rows to update, and a match in any checked field counts as
            // existing.
            MessageBox.Show(
                $"Falls Sie Artikel aktualisieren wollen und das Häckchen bei:" +
                $"{Environment.NewLine}'Import ausführen -> Bestehende Daten aktualisieren' gesetzt haben," +
                $"{Environment.NewLine}dann müssen Sie bei mindestens einer 'ImportFeld -> ZielFeld' Zuordnung," +
                $"{Environment.NewLine}ein Häkchen in der (*) Spalte setzen." +
                $"{Environment.NewLine}{Environment.NewLine}Die entsprechend angekreuzten Daten werden auf Gleichheit zu schon" +
                $"{Environment.NewLine}bestehenden Daten abgeprüft." +
                $"{Environment.NewLine}{Environment.NewLine}Falls Sie mehrere Felder ankreuzen, dann werden alle diese Daten auf Gleichheit geprüft." +
                $"{Environment.NewLine}Sobald in einem der angekreuzten Felder gleiche Daten gefunden werden" +
                $"{Environment.NewLine}gilt dieser Datensatz als vorhanden und kann aktualisiert werden.",
                "office freund", MessageBoxButtons.OK,
                MessageBoxIcon.Asterisk);
        }

        #region GUI Elemente

        /// <summary>
        /// Chooses a reader from the source radio buttons and the CSV format, then loads the file
        /// into the import session.
        /// </summary>
        private void BtnLoadExcelFile_Click(object sender, EventArgs e)
        {
            if (RbSourceFileCSV.Checked)
            {
                // The four built-in delimiter formats construct their reader directly.
                // Excellonesqueform and UserDefinedCVSFormat go through Create with the selected
                // IImportDefinitions, which is null unless the row carries a definition.
                switch (csvFormat)
                {
                    // Space, colon, semicolon and tab formats build the reader from the import
                    // path and the format alone.
                    case CSVFormat.SpaceDelimited:
                    case CSVFormat.ColonDelimited:
                    case CSVFormat.SemiColonDelimited:
                    case CSVFormat.TabDelimited:
                        DATANORMHelper.ImportReader = new ImportDataSetReader_CSV(CSVImportPath, csvFormat);
                        break;
                    // For these two formats Create also receives the selected row value as
                    // IImportDefinitions. For the Schema_ini row that value is a CSVFormat, so
                    // null is passed.
                    case CSVFormat.Schema_ini:
                    case CSVFormat.Installed:
                        DATANORMHelper.ImportReader = ImportDataSetReader_CSV.Create(CSVImportPath, csvFormat, CbxCSVDelimiter.SelectedValue as IImportDefinitions);
                        break;
                }
            }
            else
                DATANORMHelper.ImportReader = new ImportDataSetReader_EXCEL();

            // Loads with whichever reader is set. A CSVFormat value that matches no case leaves
            // the previous ImportReader in place.
            DATANORMHelper.LoadImportData(ChFirstRowContainsFieldlNames.Checked);
        }

        /// <summary>
        /// A null SelectedValue also fails the type test, so an empty selection maps to
        /// CSVFormat.Installed as well.
        /// </summary>
        CSVFormat csvFormat
        {
            get
            {
                // Rows added from InstalledInfos carry an IImportDefinitions instead of a
                // CSVFormat, so they map to UserDefinedCVSFormat here.
                if (!(CbxCSVDelimiter.SelectedValue is CSVFormat)) return CSVFormat.Installed;
                else return (CSVFormat)CbxCSVDelimiter.SelectedValue;
            }
        }

        string _CSVImportPath;
        /// <summary>
        /// Passed to the CSV readers as their path.
        /// </summary>
        public string CSVImportPath
        {
            get
            {
                // Combines the application data path with the caller's assembly folder. The result
                // is built on first access and cached.
                if (string.IsNullOrEmpty(_CSVImportPath))
                    _CSVImportPath = Path.Combine(
                        OfficeKitHelpers.GetApplicationDataPath(Wo5Consts.PrgSectionBase),
                        OfficeKitHelpers.GetCallerAssemblyFolder());
                return _CSVImportPath;
            }
        }

        /// <summary>
        /// Starts the import only when no import is running, mapping data is present and at least
        /// one sync option is checked.
        /// </summary>
        private void BtnImportStarten_Click(object sender, EventArgs e)
        {
            // Clicks made while an import is running are ignored.
            if (GUILock) return;

            // Returns without a message when the mapping grid has no data.
            if (!DataTableInBindingSourceTools.DataAvailable((BindingSource)DGVFeldZuordnung.DataSource)) return;

            // With neither option checked the sync mode would be ImportSyncType.None, so the user
            // is stopped here.
            if (!ChNichtVorhandeneDatenAnlegen.Checked && !ChBestehendeDatenAktualisieren.Checked)
            {
                MessageBox.Show(
                    $"Damit Daten importiert werden können muss mindestens eine der beiden Optionen" +
                    $"{Environment.NewLine}{Environment.NewLine}- 'Bestehende Daten aktualisieren.', oder" +
                    $"{Environment.NewLine}- 'Nicht vorhandene Daten anlegen.' ausgewählt sein." +
                    $"{Environment.NewLine}{Environment.NewLine}" +
                    $"Bitte wählen Sie jetzt die gewünschte/n Option/en aus.",
                    "office freund",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Stop);

                return;
            }

            // The lock disables the grids and the buttons. Releasing it in finally re-enables them
            // even when the import throws.
            GUILock = true;

            try
            {
                // The helper's override ignores this argument and always passes true to its base.
                DATANORMHelper.ImportIntoDb(true);
            }
            finally
            {
                GUILock = false;
            }
        }

        bool _GUILock;
        /// <summary>
        /// Shared by the start button, the close check and the setter, which enables or disables
        /// the import controls.
        /// </summary>
        public bool GUILock
        {
            get
            {
                return _GUILock;
            }
            set
            {
                // Controls are toggled only when the value actually changes.
                if (_GUILock != value)
                {
                    _GUILock = value;

                    // Freeze Components
                    DGVFeldZuordnung.Enabled = !value;
                    DGVImportDaten.Enabled = !value;
                    BtnImportStarten.Enabled = !value;
                    // The mapping buttons are locked too, so a mapping cannot be loaded or saved
                    // in the middle of an import.
                    BtnLoadMapping.Enabled = !value;
                    BtnSaveMapping.Enabled = !value;
                    BtnLoadExcelFile.Enabled = !value;
                }
            }
        }

        /// <summary>
        /// Cancel is set before the base call, so the base validation already sees the refusal.
        /// </summary>
        protected override void OnValidateOnExit(FormClosingEventArgs e)
        {
            // Closing is refused while an import holds the lock.
            if (GUILock) e.Cancel = true;

            base.OnValidateOnExit(e);
        }

        /// <summary>
        /// Binds the first table of the data set, so the set must contain at least one table.
        /// Binding and list-changed events stay suspended until DataMember, DataSource and the
        /// grid's DataSource are all set, so the grid sees one complete binding.
        /// </summary>
        void AttachDataToGrid(FastSerializableDataSet dataSet, OKGrid DGV)
        {
            // Each call creates a new binding source, so every load replaces the grid's previous
            // binding entirely.
            OKBindingSource bsImportData = new OKBindingSource();

            DGV.SuspendPaint();
            bsImportData.SuspendBinding();
            bsImportData.SuspendListChangedEvents();

            try
            {
                // Tables[0] throws when the data set has no tables.
                bsImportData.DataMember = dataSet.Tables[0].TableName;
                bsImportData.DataSource = dataSet;

                DGV.DataSource = bsImportData;
            }
            finally
            {
                bsImportData.ResumeListChangedEvents();
                bsImportData.ResumeBinding();
                DGV.ResumePaint();
            }

            // Passing true signals that the schema changed, so the grid rebuilds its columns for
            // the new table.
            bsImportData.ResetBindings(true);
            // Called after the reset so that it works on the rebuilt columns.
            DGV.SetLastState();
        }

        /// <summary>
        /// Only forwards to the base class.
        /// </summary>
        protected override void OnSaveOnExit(FormClosingEventArgs e)
        {
            base.OnSaveOnExit(e);
        }

        /// <summary>
        /// Recomputes the splitter position and the sizes of the grids and border edges from the
        /// current container sizes.
        /// </summary>
        private void AdjustLayout()
        {
            this.SuspendLayout();

            try
            {
                // The splitter is unfixed while the distance is set and fixed again afterwards.
                // With SplitterWidth 0, Panel2 stays SplitContainer1WidthDiff wide: a width of 895
                // and a diff of 423 give a distance of 472. FixedPanel.Panel2 then keeps that
                // width on resize.
                SplitContainer1.IsSplitterFixed = false;
                SplitContainer1.SplitterDistance = SplitContainer1.Width - SplitContainer1WidthDiff;
                SplitContainer1.FixedPanel = FixedPanel.Panel2;
                SplitContainer1.IsSplitterFixed = true;

                // The top edge sits right under the file panel and spans the full width of the
                // group.
                BEDGVImportDatenTop.Location = new System.Drawing.Point(0, PanelOpenImportFile.Height);
                BEDGVImportDatenTop.Width = HGpImportDaten.Width;
                BEDGVImportDatenTop.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                // Fills what is left of the group panel below the file panel and the border edge.
                DGVImportDaten.Height = HGpImportDaten.Panel.Height - PanelOpenImportFile.Height - BEDGVImportDatenTop.Height;

                // The settings group starts at Panel2's padding origin, for example at (15, 15)
                // with Padding(15).
                HGpEinstellungen.Location = new System.Drawing.Point(SplitContainer1.Panel2.Padding.Left, SplitContainer1.Panel2.Padding.Top);
                // Panel2 width minus left and right padding. For example, 423 − 15 − 15 = 393.
                HGpEinstellungen.Width = SplitContainer1.Panel2.Width - (SplitContainer1.Panel2.Padding.Left + SplitContainer1.Panel2.Padding.Right);
                // Panel2 height minus top and bottom padding, minus HGpImport, minus a further top
                // padding as the gap between the groups. For example, 643 − 30 − 355 − 15 = 243.
                HGpEinstellungen.Height = SplitContainer1.Panel2.Height -
                    (SplitContainer1.Panel2.Padding.Top + SplitContainer1.Panel2.Padding.Bottom) -
                                            HGpImport.Height - SplitContainer1.Panel2.Padding.Top;

                // The upper edge sits directly below the load-mapping panel.
                BEDGVFeldZuordnungOben.Location = new System.Drawing.Point(0, PanelFeldzuordnungLaden.Height);
                BEDGVFeldZuordnungOben.Width = HGpEinstellungen.Width;
                BEDGVFeldZuordnungOben.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

                // The lower edge sits directly above the save panel. With a panel height of 223
                // and a save panel 77 high, y is 146.
                BEDGVFeldZuordnungUnten.Location = new System.Drawing.Point(0,
                    HGpEinstellungen.Panel.Height - PanelFeldzuordnungSpeichern.Height);
                BEDGVFeldZuordnungUnten.Width = HGpEinstellungen.Width;
                BEDGVFeldZuordnungUnten.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

                // The grid starts below the load panel and the upper edge, for example at 40 + 1 =
                // 41.
                DGVFeldZuordnung.Location = new System.Drawing.Point(0, PanelFeldzuordnungLaden.Height + BEDGVFeldZuordnungOben.Height);
                DGVFeldZuordnung.Width = HGpEinstellungen.Panel.Width;
                // The grid fills what the two panels and two edges leave. For example, 223 − 40 −
                // 77 − 1 − 1 = 104.
                DGVFeldZuordnung.Height = HGpEinstellungen.Panel.Height - 
                                            PanelFeldzuordnungLaden.Height - 
                                            PanelFeldzuordnungSpeichern.Height-
                                            BEDGVFeldZuordnungOben.Height - 
                                            BEDGVFeldZuordnungUnten.Height;
                // Anchored on all sides, so it follows later resizes of the group between
                // AdjustLayout calls.
                DGVFeldZuordnung.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            }
            finally
            {
                // ResumeLayout(false) restores layout without forcing an immediate layout pass.
                this.ResumeLayout(false);
            }
        }

        #endregion

        #region Zusatztasten

        /// <summary>
        /// Sets the check column on every row at once. Removing CheckCol and adding it back with a
        /// new DefaultValue fills that value into all existing rows.
        /// </summary>
        void SetDeleteCheck(bool checkBoxChecked)
        {
            Cursor.Current = Cursors.WaitCursor;

            // Returns early when the import grid has no bound table, for example before any file
            // was loaded.
            System.Data.DataTable IMPORTTable = DataTableInBindingSourceTools.GetAttachedDataTable((BindingSource)DGVImportDaten.DataSource);
            if (IMPORTTable == null) return;

            IMPORTTable.Select();
            // BeginLoadData suspends notifications and constraints while the column is swapped.
            // EndLoadData in the finally block re-enables them even if the swap throws.
            IMPORTTable.BeginLoadData();

            try
            {
                // Uses the session's own check column object, so the column the session reads is
                // the one that receives the new default.
                DataColumn CheckCol = DATANORMHelper.Session.CheckCol;
                IMPORTTable.Columns.Remove(CheckCol);

                CheckCol.DefaultValue = checkBoxChecked;
                IMPORTTable.Columns.Add(CheckCol);
            }
            finally
            {
                IMPORTTable.EndLoadData();
                // Refreshes the bound grid so that it shows the swapped column's values.
                DGVImportDaten.DataSource.ResetBindings(false);
            }

            Cursor.Current = Cursors.Default;
        }

        #endregion

        #region Command-Handler

        /// <summary>
        /// Context-menu command of the import grid that checks every row.
        /// </summary>
        private void CmdHaeckchenSetzen_Execute(object sender, EventArgs e)
        {
            this.SetDeleteCheck(true);
        }

        /// <summary>
        /// Context-menu command of the import grid that clears every row.
        /// </summary>
        private void CmdHaeckchenEntfernen_Execute(object sender, EventArgs e)
        {
            this.SetDeleteCheck(false);
        }
        #endregion

        #region Zuordnungen

        /// <summary>
        /// Shared folder for saved field mappings. CopyMappingsToSharedFolder copies the bundled
        /// mapping into it.
        /// </summary>
        public string ZuordnungDir
        {
            get
            {
                // The path is built on first access. When the folder is missing it is created as
                // OFAdmin and given ImportIniShareRights. The constructor reaches this through
                // CopyMappingsToSharedFolder.
                if (zuordnungDir == string.Empty)
                {
                    zuordnungDir = System.IO.Path.Combine(PrincipalAccess.SharedFileFolderPath, "Zuordnungen");
                    // Existence is tested with the OFUser type argument, while creation and the
                    // security change use OFAdmin.
                    if (!Directory<OFUser>.Exists(zuordnungDir))
                    {
                        OfficeKitHelpers<OFAdmin>.EnsureDirectoryExists(zuordnungDir, true, null);
                        OfficeKitHelpers<OFAdmin>.AddDirectorySecurity<ImportIniShareAccessInfo.ImportIniShareRights>(zuordnungDir);
                    }
                }
                return zuordnungDir;
            }
        }

        /// <summary>
        /// File name of the bundled mapping, used for both the source and the shared copy.
        /// </summary>
        private const string Zuordnung_Lexware = "Lexware Adressdaten.txt";

        private void CopyMappingsToSharedFolder()
        {
            // Source path, for example <installation base>\Plugins\KIT_Datenpflege\Lexware
            // Adressdaten.txt.
            string lexwareSource = System.IO.Path.Combine(System.IO.Path.Combine(OfficeKitHelpers.GetInstallationBasePath(), "Plugins\\KIT_Datenpflege") , Zuordnung_Lexware);
            // Copies the bundled mapping only when the source exists and the shared copy is
            // absent. Overwrite is false, so an existing shared file is never replaced.
            if (File<NoImpersonation>.Exists(lexwareSource) && !File<OFUser>.Exists(System.IO.Path.Combine(ZuordnungDir, Zuordnung_Lexware)))
                File<OFUser>.Copy<NoImpersonation>(lexwareSource, System.IO.Path.Combine(ZuordnungDir, Zuordnung_Lexware), false);
        }

        #endregion

        /// <summary>
        /// Shows the CSV format label and combo only while the CSV source is chosen, and hides them
        /// for Excel.
        /// </summary>
        void RbSourceFileCSV_CheckedChanged(object sender, EventArgs e)
        {
            LblCSVFormat.Visible = RbSourceFileCSV.Checked;
            CbxCSVDelimiter.Visible = RbSourceFileCSV.Checked;
        }

        #region Import Helper

        /// <summary>
        /// Connects the form's controls to the generic import pipeline. The base class calls
        /// BindSession, BindFilterAndSorting and ResetImportForReuse, and this class overrides them
        /// to read from and write to the form.
        /// </summary>
        private class ArtikelDATANORMHelper : ImportHelper<ArtikelDATANORMSession, ImportMappingGUIBinding_WinForms, ArtikelDATANORMWorker>
        {
            /// <summary>
            /// Back reference used to reach the form's grids, combos and check boxes.
            /// </summary>
            ArtikelDATANORM GUI;

            /// <summary>
            /// List-changed events on the import grid and on the VAT and unit sources are suspended
            /// for the whole import. The current combo texts are saved first so they can be put
            /// back afterwards.
            /// </summary>
            public override bool ImportIntoDb(bool showFeedback)
            {
                // Saved before events are suspended, so the texts can be restored after the
                // bindings are reset.
                string currEinheit = GUI.Einheit.Text;
                string currMWSt = GUI.MWSt.Text;

                GUI.DGVImportDaten.DataSource.SuspendListChangedEvents(); 
                Session.MWStBS.SuspendListChangedEvents(); 
                Session.EinheitBS.SuspendListChangedEvents();

                try
                {
                    // The finally block posts the restore even when the base import throws.
                    return base.ImportIntoDb(true);
                }
                finally
                {
                    // The restore is posted with BeginInvoke, so it runs on the UI thread after
                    // the current message has been handled. The texts are set only after
                    // ResetBindings, because a reset can change what the combos show.
                    GUI.BeginInvoke(new System.Threading.ThreadStart( () =>
                    {
                        // Each source resumes its list-changed events before ResetBindings(false),
                        // so the reset reaches its bound combo.
                        this.Session.MWStBS.ResumeListChangedEvents(); this.Session.MWStBS.ResetBindings(false);
                        this.Session.EinheitBS.ResumeListChangedEvents(); this.Session.EinheitBS.ResetBindings(false);

                        GUI.DGVImportDaten.DataSource.ResumeListChangedEvents();
                        GUI.MWSt.Text = currMWSt;
                        GUI.Einheit.Text = currEinheit;
                    }));
                }
            }

            /// <summary>
            /// Needs GUI.ImportSession to be set already. One session object is shared by the
            /// target access, the worker and the helper.
            /// </summary>
            public static ArtikelDATANORMHelper Create(ArtikelDATANORM GUI)
            {
                // The target access receives the form's search session, its database manager and
                // the ".DNormImport" text. The session also receives the persisted global
                // settings.
                ArtikelDATANORMSession session = new ArtikelDATANORMSession(
                    new TargetAccess_Wo5Db(
                        GUI.ImportSession,
                        GUI.ObjectBag.DataBaseManager,
                        ".DNormImport"),
                        GUI.PersistedGlobalSettings.Settings);

                // The worker receives the same session object that the helper's base receives
                // below.
                ArtikelDATANORMWorker ImportWorker = new ArtikelDATANORMWorker(session);

                // Binds the mapping grid and the two mapping commands, so loading and saving
                // mappings act on DGVFeldZuordnung.
                ImportMappingGUIBinding_WinForms MappingBinder = new ImportMappingGUIBinding_WinForms(GUI.DGVFeldZuordnung, GUI.CmdLoadMapping, GUI.CmdSaveMapping);

                return new ArtikelDATANORMHelper(GUI, session, MappingBinder, ImportWorker);
            }


            /// <summary>
            /// Private constructor, so Create is the only way to build a helper.
            /// </summary>
            private ArtikelDATANORMHelper(ArtikelDATANORM GUI, ArtikelDATANORMSession Session, ImportMappingGUIBinding_WinForms MappingBinder, ArtikelDATANORMWorker Worker)
                : base(Session, MappingBinder, Worker)
            {
                this.GUI = GUI;
            }

            DataGridViewColumn DGVCol_Group;
            DataGridViewColumn DGVCol_Check;
            /// <summary>
            /// Assumes the last column of the import table is the group column and the one before
            /// it is the check column. Both are moved to display index 0, and the check column is
            /// moved second, so it ends up leftmost with the group column next to it.
            /// </summary>
            protected override void BindSession()
            {
                // Rebinds the import grid to the session's data set. AttachDataToGrid uses its
                // first table.
                GUI.AttachDataToGrid(Session.ImportDataSet, GUI.DGVImportDaten);

                DGVCol_Group = GUI.DGVImportDaten.Columns[GUI.DGVImportDaten.Columns.Count - 1];
                DGVCol_Group.DisplayIndex = 0;

                DGVCol_Check = GUI.DGVImportDaten.Columns[GUI.DGVImportDaten.Columns.Count - 2];
                DGVCol_Check.DisplayIndex = 0;
                DGVCol_Check.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;

                // Shows the source the current reader loaded last.
                GUI.InfoSourceFile.Text = ImportReader.DisplayLastSource;

                // The group checklist shows the session's group view, and its checked rows supply
                // the group IDs.
                GUI.ClbArtikelGruppen.DataSource = Session.GruppenView;
                GUI.ClbArtikelGruppen.DisplayMember = Session.GruppenBS_DisplayMember;

                int idx;

                // Keeps the previous selection across rebinding. Math.Max(0, idx) selects the
                // first entry when nothing was selected (-1), so the list must hold at least one
                // entry when it is bound.
                idx = GUI.MWSt.SelectedIndex;
                // The data source is reassigned only when it differs, so a rebind on the same
                // session keeps the combo's list.
                if (GUI.MWSt.DataSource != Session.MWStBS)
                {
                    GUI.MWSt.DataSource = Session.MWStBS;
                    GUI.MWSt.DisplayMember = Session.MWStBS_DisplayMember;
                    GUI.MWSt.ValueMember = Session.MWStBS_ValueMember;
                }
                GUI.MWSt.SelectedIndex = Math.Max(0, idx);

                idx = GUI.Einheit.SelectedIndex;
                if (GUI.Einheit.DataSource != Session.EinheitBS)
                {
                    GUI.Einheit.DataSource = Session.EinheitBS;
                    GUI.Einheit.DisplayMember = Session.EinheitBS_DisplayMember;
                    GUI.Einheit.ValueMember = Session.EinheitBS_ValueMember;
                }
                GUI.Einheit.SelectedIndex = Math.Max(0, idx);
            }

            /// <summary>
            /// Copies the import grid's current filter and sort into the session, followed by the
            /// default values and the chosen groups.
            /// </summary>
            protected override void BindFilterAndSorting()
            {
                Session.CustomSourceFilter = GUI.DGVImportDaten.DataSource.Filter;
                Session.SourceSort = GUI.DGVImportDaten.DataSource.Sort;

                Session.SelectedGroupIDs = GetSelectedGroupIDs();
                Session.Einheit = GetSelectedEinheit();
                Session.MWSt = GetSelectedMWSt();
                Session.Nachkommastellen = GetSelectedNachkommastellen();
                // The mode is set anew from both boxes on every run, so a box unchecked since an
                // earlier run drops its flag.
                Session.SynchronizationMode = (GUI.ChBestehendeDatenAktualisieren.Checked ? ImportSyncType.SynchronizeMatchedData : ImportSyncType.None) |
                    (GUI.ChNichtVorhandeneDatenAnlegen.Checked ? ImportSyncType.AddUnmatchedData : ImportSyncType.None);
            }

            /// <summary>
            /// Reads the decimal places, 2 by default from the constructor.
            /// </summary>
            private decimal GetSelectedNachkommastellen()
            {
                return GUI.Nachkommastellen.Value;
            }

            /// <summary>
            /// Returns -1 when nothing is selected. Otherwise it relies on the ValueMember column
            /// holding an int.
            /// </summary>
            private int GetSelectedMWSt()
            {
                // The cast to int throws if ValueMember yields any other type.
                if (GUI.MWSt.SelectedIndex > -1)
                    return (int)GUI.MWSt.SelectedValue;
                else
                    return -1;
            }

            /// <summary>
            /// Same rule as GetSelectedMWSt, applied to the unit combo: -1 when nothing is
            /// selected.
            /// </summary>
            private int GetSelectedEinheit()
            {
                if (GUI.Einheit.SelectedIndex > -1)
                    return (int)GUI.Einheit.SelectedValue;
                else
                    return -1;
            }

            /// <summary>
            /// Wird verwendet um beim Vorgang Import unterbrechen -> Import fortsetzen, die Gruppen 
            /// wieder richtig in die Gruppen Checklist zu bekommmen.
            /// </summary>
            protected override bool ResetImportForReuse()
            {
                // The checked group IDs are read before the base reset and reapplied after it, so
                // the checklist keeps its state across the reset.
                int[] SelectedGroupIDs = GetSelectedGroupIDs();
                bool rv = base.ResetImportForReuse();

                SetSelectedGroupIDs(SelectedGroupIDs);

                return rv;
            }

            /// <summary>
            /// Matches items by the first primary-key column of their row. Each ID checks at most
            /// one item and is then removed from the working list. IDs with no matching item are
            /// ignored, and every item not in the list is unchecked.
            /// </summary>
            private void SetSelectedGroupIDs(int[] GroupIDs)
            {
                // A working copy, so the caller's array is left unchanged while matched IDs are
                // removed.
                List<int> GroupIDsWorking = new List<int>(GroupIDs);
                // Layout is suspended while the items change and resumed with a layout pass in
                // finally, even if a cast throws.
                GUI.ClbArtikelGruppen.SuspendLayout();

                try
                {
                    for (int i = 0; i < GUI.ClbArtikelGruppen.Items.Count; i++)
                    {
                        System.Data.DataRowView Row = (System.Data.DataRowView)GUI.ClbArtikelGruppen.Items[i];
                        System.Data.DataRow DR = Row.Row;

                        // The row's first primary-key value is cast to int, so a key of another
                        // type throws here.
                        int index = GroupIDsWorking.FindIndex(delegate(int a) { return (int)DR[DR.Table.PrimaryKey[0]] == a; });
                        bool bChecked = index > -1;
                        if (bChecked) GroupIDsWorking.RemoveAt(index);

                        // Every item is set explicitly, so items checked before the call and
                        // missing from the IDs end up unchecked.
                        GUI.ClbArtikelGruppen.SetItemChecked(i, bChecked);
                    }
                }
                finally
                {
                    GUI.ClbArtikelGruppen.ResumeLayout(true);
                }
            }

            /// <summary>
            /// Reads the first primary-key column of each checked row as an int. The result is an
            /// empty array when nothing is checked.
            /// </summary>
            private int[] GetSelectedGroupIDs()
            {
                List<int> rv = new List<int>();

                var checkedIndices = GUI.ClbArtikelGruppen.CheckedIndices;
                // Each checked index is mapped back to its row, so the result follows the order of
                // the list.
                foreach (int index in checkedIndices)
                {
                    System.Data.DataRow DR = ((System.Data.DataRowView)GUI.ClbArtikelGruppen.Items[index]).Row;
                    rv.Add((int)DR[DR.Table.PrimaryKey[0]]);
                }

                return rv.ToArray();
            }
        }

        #endregion

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// With disposing true, the components container is released before the base dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and positions all controls with fixed sizes. AdjustLayout recalculates the
        /// splitter and grid sizes at run time, and the constructor replaces the Inherit scale mode
        /// set here.
        /// </summary>
        private void InitializeComponent()
        {
            this.SplitContainer1 = new OKSplitContainer();
            this.HGpImportDaten = new OKHeaderGroupForMask();
            this.PanelOpenImportFile = new OKPanel();
            this.GrpImportFile = new System.Windows.Forms.GroupBox();
            this.InfoSourceFile = new OKTextboxLight();
            this.LblOeffnen = new System.Windows.Forms.Label();
            this.BtnLoadExcelFile = new OKButton();
            this.GrpCSV = new System.Windows.Forms.GroupBox();
            this.RbSourceFileEXCEL = new OKRadioButton();
            this.RbSourceFileCSV = new OKRadioButton();
            this.CbxCSVDelimiter = new OKCombobox();
            this.LblCSVFormat = new System.Windows.Forms.Label();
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
            this.GrpGruppenZuordnung = new System.Windows.Forms.GroupBox();
            this.LblGruppenZuordnung = new System.Windows.Forms.Label();
            this.ClbArtikelGruppen = new OKCheckListBox();
            this.GrpImport = new System.Windows.Forms.GroupBox();
            this.ChNichtVorhandeneDatenAnlegen = new OKCheckBox();
            this.ChBestehendeDatenAktualisieren = new OKCheckBox();
            this.LblImportvorgang = new System.Windows.Forms.Label();
            this.BtnImportStarten = new OKButton();
            this.GrpDefaultValues = new System.Windows.Forms.GroupBox();
            this.lblEinheit = new System.Windows.Forms.Label();
            this.lblMWSt = new System.Windows.Forms.Label();
            this.lblNachkommastellen = new System.Windows.Forms.Label();
            this.Nachkommastellen = new OKNumericUpDown();
            this.MWSt = new OKCombobox();
            this.Einheit = new OKCombobox();
            this.okBorderEdge1 = new OKBorderEdge();
            this.HGpEinstellungen = new OKHeaderGroupForMask();
            this.BEDGVFeldZuordnungUnten = new OKBorderEdge();
            this.PanelFeldzuordnungSpeichern = new OKPanel();
            this.HaekchenInfo = new OKButton();
            this.VerleichLbl = new System.Windows.Forms.Label();
            this.BtnSaveMapping = new OKButton();
            this.CmdSaveMapping = new OKCommand();
            this.PanelFeldzuordnungLaden = new OKPanel();
            this.BtnLoadMapping = new OKButton();
            this.CmdLoadMapping = new OKCommand();
            this.BEDGVFeldZuordnungOben = new OKBorderEdge();
            this.DGVFeldZuordnung = new OKGrid();
            this.OFD = new System.Windows.Forms.OpenFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.OkNavigatorContent)).BeginInit();
            this.OkNavigatorContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkPanelContent)).BeginInit();
            this.OkPanelContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain)).BeginInit();
            this.OkHeaderGroupMain.Panel.SuspendLayout();
            this.OkHeaderGroupMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkPanelButtonBar)).BeginInit();
            this.OkPanelButtonBar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SplitContainer1)).BeginInit();
            this.SplitContainer1.Panel1.SuspendLayout();
            this.SplitContainer1.Panel2.SuspendLayout();
            this.SplitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.HGpImportDaten)).BeginInit();
            this.HGpImportDaten.Panel.SuspendLayout();
            this.HGpImportDaten.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PanelOpenImportFile)).BeginInit();
            this.PanelOpenImportFile.SuspendLayout();
            this.GrpImportFile.SuspendLayout();
            this.GrpCSV.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGVImportDaten)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.HGpImport)).BeginInit();
            this.HGpImport.Panel.SuspendLayout();
            this.HGpImport.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PanelStartImportVorgang)).BeginInit();
            this.PanelStartImportVorgang.SuspendLayout();
            this.GrpGruppenZuordnung.SuspendLayout();
            this.GrpImport.SuspendLayout();
            this.GrpDefaultValues.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.HGpEinstellungen)).BeginInit();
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
            this.OkNavigatorContent.Bar.BarFirstItemInset = 5;
            this.OkNavigatorContent.Bar.TabBorderStyle = TabBorderStyle.SquareEqualSmall;
            this.OkNavigatorContent.Bar.TabStyle = TabStyle.Dock;
            this.OkNavigatorContent.Button.ButtonDisplayLogic = ButtonDisplayLogic.None;
            this.OkNavigatorContent.Button.CloseButtonAction = CloseButtonAction.None;
            this.OkNavigatorContent.Button.CloseButtonDisplay = ButtonDisplay.Hide;
            this.OkNavigatorContent.Group.GroupBackStyle = PaletteBackStyle.ControlClient;
            this.OkNavigatorContent.Group.GroupBorderStyle = PaletteBorderStyle.ControlClient;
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
            this.OkPanelContent.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.OkPanelContent.Controls.Add(this.SplitContainer1);
            this.OkPanelContent.Location = new System.Drawing.Point(0, 0);
            this.OkPanelContent.Size = new System.Drawing.Size(895, 643);
            // 
            // Wo5StatusBarMain
            // 
            this.Wo5StatusBarMain.Location = new System.Drawing.Point(0, 706);
            this.Wo5StatusBarMain.Size = new System.Drawing.Size(1008, 24);
            // 
            // OkHeaderGroupMain
            // 
            this.OkHeaderGroupMain.Size = new System.Drawing.Size(1008, 682);
            this.OkHeaderGroupMain.StateCommon.Back.Color1 = Color.FromArgb(237, 237, 237);
            this.OkHeaderGroupMain.StateCommon.Back.ColorStyle = PaletteColorStyle.Solid;
            this.OkHeaderGroupMain.StateCommon.Border.DrawBorders = PaletteDrawBorders.None;
            this.OkHeaderGroupMain.StateCommon.Border.Width = 1;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Border.DrawBorders = PaletteDrawBorders.None;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Border.Width = 1;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.LongText.Color1 = Color.WhiteSmoke;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.LongText.ColorStyle = PaletteColorStyle.Solid;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.Padding = new Padding(-1, 7, -1, 5);
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.ShortText.Color1 = Color.White;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.ShortText.Font = new Font("Microsoft Sans Serif", 15.75F);
            this.OkHeaderGroupMain.StateNormal.Border.DrawBorders = PaletteDrawBorders.None;
            this.OkHeaderGroupMain.StateNormal.HeaderPrimary.Border.DrawBorders = PaletteDrawBorders.None;
            this.OkHeaderGroupMain.ValuesPrimary.Description = "12.02.2008";
            this.OkHeaderGroupMain.ValuesPrimary.Heading = "... PluginTitle";
            this.OkHeaderGroupMain.ValuesPrimary.Image = null;
            this.OkHeaderGroupMain.ValuesSecondary.Heading = "";
            // 
            // OkPanelButtonBar
            // 
            this.OkPanelButtonBar.Location = new System.Drawing.Point(898, 0);
            this.OkPanelButtonBar.Size = new System.Drawing.Size(110, 643);
            // 
            // Buttons
            // 
            this.OkButtonSortSplit.Values.ExtraText = "Sortieren";
            this.OkButtonSortSplit.Values.Text = "";
            this.OkButtonSendSplit.Values.ExtraText = "Senden";
            this.OkButtonSendSplit.Values.Text = "";
            this.OkButtonExport.Values.ExtraText = "Exportieren";
            this.OkButtonExport.Values.Text = "";
            this.OkButtonCancel.Values.ExtraText = "Abbrechen";
            this.OkButtonCancel.Values.Text = "";
            this.OkButtonOK.Values.ExtraText = "OK";
            this.OkButtonOK.Values.Text = "";
            this.OkButtonOKSplit.Values.ExtraText = "OK";
            this.OkButtonOKSplit.Values.Text = "";
            this.OkButtonSettings.Values.ExtraText = "Einstellungen";
            this.OkButtonSettings.Values.Text = "";
            this.OkButtonFilterSplit.Values.ExtraText = "Filtern";
            this.OkButtonFilterSplit.Values.Text = "";
            this.OkButtonPrintSplit.Values.ExtraText = "Drucken";
            this.OkButtonPrintSplit.Values.Text = "";
            this.OkButtonNewSplit.Values.ExtraText = "Neu";
            this.OkButtonNewSplit.Values.Text = "";
            this.OkButtonPrint.Values.ExtraText = "Drucken";
            this.OkButtonPrint.Values.Text = "";
            this.OkButtonDelete.Values.ExtraText = "Löschen";
            this.OkButtonDelete.Values.Text = "";
            this.OkButtonEdit.Values.ExtraText = "Bearbeiten";
            this.OkButtonEdit.Values.Text = "";
            this.OkButtonNew.Values.ExtraText = "Neu";
            this.OkButtonNew.Values.Text = "";
            this.OkButtonClose.Values.ExtraText = "Schließen";
            this.OkButtonClose.Values.Text = "";
            // 
            // SplitContainer1
            // 
            this.SplitContainer1.Cursor = Cursors.Default;
            this.SplitContainer1.Dock = DockStyle.Fill;
            this.SplitContainer1.FixedPanel = FixedPanel.Panel2;
            this.SplitContainer1.IsSplitterFixed = true;
            this.SplitContainer1.Location = new System.Drawing.Point(0, 0);
            this.SplitContainer1.Name = "SplitContainer1";
            this.SplitContainer1.Panel1.Controls.Add(this.HGpImportDaten);
            this.SplitContainer1.Panel1.Padding = new Padding(15, 15, 0, 15);
            this.SplitContainer1.Panel1.PanelBackStyle = PaletteBackStyle.PanelClient;
            this.SplitContainer1.Panel2.Controls.Add(this.HGpImport);
            this.SplitContainer1.Panel2.Controls.Add(this.HGpEinstellungen);
            this.SplitContainer1.Panel2.Padding = new Padding(15);
            this.SplitContainer1.Panel2.PanelBackStyle = PaletteBackStyle.PanelClient;
            this.SplitContainer1.Size = new System.Drawing.Size(895, 643);
            this.SplitContainer1.SplitterDistance = 502;
            this.SplitContainer1.SplitterWidth = 0;
            this.SplitContainer1.TabIndex = 2;
            // 
            // HGpImportDaten
            // 
            this.HGpImportDaten.Dock = DockStyle.Fill;
            this.HGpImportDaten.HeaderVisibleSecondary = false;
            this.HGpImportDaten.Location = new System.Drawing.Point(15, 15);
            this.HGpImportDaten.Name = "HGpImportDaten";
            this.HGpImportDaten.Panel.Controls.Add(this.PanelOpenImportFile);
            this.HGpImportDaten.Panel.Controls.Add(this.BEDGVImportDatenTop);
            this.HGpImportDaten.Panel.Controls.Add(this.DGVImportDaten);
            this.HGpImportDaten.Size = new System.Drawing.Size(487, 613);
            this.HGpImportDaten.TabIndex = 0;
            this.HGpImportDaten.ValuesPrimary.Heading = "1. Zu importierende Daten";
            this.HGpImportDaten.ValuesPrimary.Image = null;
            // 
            // PanelOpenImportFile
            // 
            this.PanelOpenImportFile.Controls.Add(this.GrpImportFile);
            this.PanelOpenImportFile.Controls.Add(this.GrpCSV);
            this.PanelOpenImportFile.Dock = DockStyle.Top;
            this.PanelOpenImportFile.Location = new System.Drawing.Point(0, 0);
            this.PanelOpenImportFile.Name = "PanelOpenImportFile";
            this.PanelOpenImportFile.Size = new System.Drawing.Size(483, 280);
            this.PanelOpenImportFile.StateCommon.Color1 = Color.WhiteSmoke;
            this.PanelOpenImportFile.TabIndex = 6;
            // 
            // GrpImportFile
            // 
            this.GrpImportFile.BackColor = Color.Transparent;
            this.GrpImportFile.Controls.Add(this.InfoSourceFile);
            this.GrpImportFile.Controls.Add(this.LblOeffnen);
            this.GrpImportFile.Controls.Add(this.BtnLoadExcelFile);
            this.GrpImportFile.Location = new System.Drawing.Point(16, 158);
            this.GrpImportFile.Name = "GrpImportFile";
            this.GrpImportFile.Size = new System.Drawing.Size(436, 100);
            this.GrpImportFile.TabIndex = 1;
            this.GrpImportFile.TabStop = false;
            this.GrpImportFile.Text = "Importdatei wählen";
            // 
            // InfoSourceFile
            // 
            this.InfoSourceFile.Chars_Allowed = "";
            this.InfoSourceFile.Location = new System.Drawing.Point(20, 62);
            this.InfoSourceFile.MarkTextOnEnter = true;
            this.InfoSourceFile.Name = "InfoSourceFile";
            this.InfoSourceFile.ProvidedInfo = "";
            this.InfoSourceFile.ReadOnly = true;
            this.InfoSourceFile.Size = new System.Drawing.Size(403, 20);
            this.InfoSourceFile.StateCommon.Back.Color1 = Color.FromArgb(237, 237, 237);
            this.InfoSourceFile.StateCommon.Content.Color1 = Color.FromArgb(64, 64, 64);
            this.InfoSourceFile.TabIndex = 63;
            this.InfoSourceFile.TabOnEnterKey = true;
            // 
            // LblOeffnen
            // 
            this.LblOeffnen.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.LblOeffnen.BackColor = Color.Transparent;
            this.LblOeffnen.Location = new System.Drawing.Point(20, 25);
            this.LblOeffnen.Name = "LblOeffnen";
            this.LblOeffnen.Size = new System.Drawing.Size(308, 27);
            this.LblOeffnen.TabIndex = 4;
            this.LblOeffnen.Text = "Datei aus der Artikeldaten eingelesen werden sollen:";
            this.LblOeffnen.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // BtnLoadExcelFile
            // 
            this.BtnLoadExcelFile.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.BtnLoadExcelFile.Location = new System.Drawing.Point(334, 25);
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
            this.GrpCSV.Location = new System.Drawing.Point(16, 14);
            this.GrpCSV.Name = "GrpCSV";
            this.GrpCSV.Size = new System.Drawing.Size(436, 138);
            this.GrpCSV.TabIndex = 0;
            this.GrpCSV.TabStop = false;
            this.GrpCSV.Text = "Einstellungen für den Import";
            // 
            // RbSourceFileEXCEL
            // 
            this.RbSourceFileEXCEL.Location = new System.Drawing.Point(20, 31);
            this.RbSourceFileEXCEL.Name = "RbSourceFileEXCEL";
            this.RbSourceFileEXCEL.Size = new System.Drawing.Size(88, 20);
            this.RbSourceFileEXCEL.TabIndex = 0;
            this.RbSourceFileEXCEL.Values.Text = "EXCEL Datei";
            // 
            // RbSourceFileCSV
            // 
            this.RbSourceFileCSV.Location = new System.Drawing.Point(20, 55);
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
            this.CbxCSVDelimiter.Location = new System.Drawing.Point(287, 55);
            this.CbxCSVDelimiter.MarkTextOnEnter = true;
            this.CbxCSVDelimiter.Name = "CbxCSVDelimiter";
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
            this.LblCSVFormat.Location = new System.Drawing.Point(136, 55);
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
            this.ChFirstRowContainsFieldlNames.Location = new System.Drawing.Point(20, 107);
            this.ChFirstRowContainsFieldlNames.Name = "ChFirstRowContainsFieldlNames";
            this.ChFirstRowContainsFieldlNames.Size = new System.Drawing.Size(318, 20);
            this.ChFirstRowContainsFieldlNames.TabIndex = 3;
            this.ChFirstRowContainsFieldlNames.Values.Text = "Die erste Zeile der Importdatei enthält die Feldnamen.";
            // 
            // BEDGVImportDatenTop
            // 
            this.BEDGVImportDatenTop.BorderStyle = PaletteBorderStyle.HeaderPrimary;
            this.BEDGVImportDatenTop.Location = new System.Drawing.Point(369, 373);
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
            this.DGVImportDaten.KitContextMenuItems.Items.AddRange(new KryptonContextMenuItemBase[] {
                this.Heading_Haekchen,
                this.MenuItem_Setzen,
                this.MenuItem_Entfernen});
            this.DGVImportDaten.Location = new System.Drawing.Point(0, 398);
            this.DGVImportDaten.MultiSelect = false;
            this.DGVImportDaten.Name = "DGVImportDaten";
            this.DGVImportDaten.NonSortableMode = false;
            this.DGVImportDaten.RowHeadersVisible = false;
            this.DGVImportDaten.RowHeadersWidth = 20;
            this.DGVImportDaten.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.DGVImportDaten.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.DGVImportDaten.Size = new System.Drawing.Size(483, 187);
            this.DGVImportDaten.TabIndex = 1;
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
            this.HGpImport.Location = new System.Drawing.Point(15, 273);
            this.HGpImport.Name = "HGpImport";
            this.HGpImport.Panel.Controls.Add(this.PanelStartImportVorgang);
            this.HGpImport.Panel.Controls.Add(this.okBorderEdge1);
            this.HGpImport.Size = new System.Drawing.Size(363, 355);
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
            this.PanelStartImportVorgang.Location = new System.Drawing.Point(0, 0);
            this.PanelStartImportVorgang.Name = "PanelStartImportVorgang";
            this.PanelStartImportVorgang.Size = new System.Drawing.Size(359, 327);
            this.PanelStartImportVorgang.StateCommon.Color1 = Color.WhiteSmoke;
            this.PanelStartImportVorgang.TabIndex = 0;
            // 
            // GrpGruppenZuordnung
            // 
            this.GrpGruppenZuordnung.BackColor = Color.Transparent;
            this.GrpGruppenZuordnung.Controls.Add(this.LblGruppenZuordnung);
            this.GrpGruppenZuordnung.Controls.Add(this.ClbArtikelGruppen);
            this.GrpGruppenZuordnung.Location = new System.Drawing.Point(17, 102);
            this.GrpGruppenZuordnung.Name = "GrpGruppenZuordnung";
            this.GrpGruppenZuordnung.Size = new System.Drawing.Size(356, 94);
            this.GrpGruppenZuordnung.TabIndex = 1;
            this.GrpGruppenZuordnung.TabStop = false;
            this.GrpGruppenZuordnung.Text = "Gruppen";
            // 
            // LblGruppenZuordnung
            // 
            this.LblGruppenZuordnung.BackColor = Color.Transparent;
            this.LblGruppenZuordnung.Location = new System.Drawing.Point(13, 18);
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
            this.ClbArtikelGruppen.Location = new System.Drawing.Point(174, 18);
            this.ClbArtikelGruppen.Name = "ClbArtikelGruppen";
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
            this.GrpImport.Location = new System.Drawing.Point(17, 202);
            this.GrpImport.Name = "GrpImport";
            this.GrpImport.Size = new System.Drawing.Size(356, 114);
            this.GrpImport.TabIndex = 2;
            this.GrpImport.TabStop = false;
            this.GrpImport.Text = "Import ausführen";
            // 
            // ChNichtVorhandeneDatenAnlegen
            // 
            this.ChNichtVorhandeneDatenAnlegen.Location = new System.Drawing.Point(40, 46);
            this.ChNichtVorhandeneDatenAnlegen.Name = "ChNichtVorhandeneDatenAnlegen";
            this.ChNichtVorhandeneDatenAnlegen.Size = new System.Drawing.Size(206, 20);
            this.ChNichtVorhandeneDatenAnlegen.TabIndex = 1;
            this.ChNichtVorhandeneDatenAnlegen.Values.Text = "Nicht vorhandene Daten anlegen.";
            // 
            // ChBestehendeDatenAktualisieren
            // 
            this.ChBestehendeDatenAktualisieren.Location = new System.Drawing.Point(40, 21);
            this.ChBestehendeDatenAktualisieren.Name = "ChBestehendeDatenAktualisieren";
            this.ChBestehendeDatenAktualisieren.Size = new System.Drawing.Size(198, 20);
            this.ChBestehendeDatenAktualisieren.TabIndex = 0;
            this.ChBestehendeDatenAktualisieren.Values.Text = "Bestehende Daten aktualisieren.";
            // 
            // LblImportvorgang
            // 
            this.LblImportvorgang.BackColor = Color.Transparent;
            this.LblImportvorgang.Location = new System.Drawing.Point(73, 76);
            this.LblImportvorgang.Name = "LblImportvorgang";
            this.LblImportvorgang.Size = new System.Drawing.Size(125, 28);
            this.LblImportvorgang.TabIndex = 7;
            this.LblImportvorgang.Text = "Importvorgang:";
            this.LblImportvorgang.TextAlign = ContentAlignment.MiddleRight;
            // 
            // BtnImportStarten
            // 
            this.BtnImportStarten.Location = new System.Drawing.Point(204, 76);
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
            this.GrpDefaultValues.Location = new System.Drawing.Point(17, 13);
            this.GrpDefaultValues.Name = "GrpDefaultValues";
            this.GrpDefaultValues.Size = new System.Drawing.Size(356, 83);
            this.GrpDefaultValues.TabIndex = 0;
            this.GrpDefaultValues.TabStop = false;
            this.GrpDefaultValues.Text = "Standardwerte falls die Felder nicht zugeordnet sind:";
            // 
            // lblEinheit
            // 
            this.lblEinheit.BackColor = Color.Transparent;
            this.lblEinheit.Location = new System.Drawing.Point(174, 51);
            this.lblEinheit.Name = "lblEinheit";
            this.lblEinheit.Size = new System.Drawing.Size(65, 20);
            this.lblEinheit.TabIndex = 20;
            this.lblEinheit.Text = "Einheit:";
            this.lblEinheit.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblMWSt
            // 
            this.lblMWSt.BackColor = Color.Transparent;
            this.lblMWSt.Location = new System.Drawing.Point(171, 27);
            this.lblMWSt.Name = "lblMWSt";
            this.lblMWSt.Size = new System.Drawing.Size(68, 20);
            this.lblMWSt.TabIndex = 19;
            this.lblMWSt.Text = "MWSt:";
            this.lblMWSt.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblNachkommastellen
            // 
            this.lblNachkommastellen.BackColor = Color.Transparent;
            this.lblNachkommastellen.Location = new System.Drawing.Point(17, 24);
            this.lblNachkommastellen.Name = "lblNachkommastellen";
            this.lblNachkommastellen.Size = new System.Drawing.Size(107, 23);
            this.lblNachkommastellen.TabIndex = 18;
            this.lblNachkommastellen.Text = "Nachkommastellen:";
            this.lblNachkommastellen.TextAlign = ContentAlignment.MiddleRight;
            // 
            // Nachkommastellen
            // 
            this.Nachkommastellen.AlwaysActive = false;
            this.Nachkommastellen.Location = new System.Drawing.Point(130, 25);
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
            this.MWSt.Location = new System.Drawing.Point(245, 24);
            this.MWSt.MarkTextOnEnter = true;
            this.MWSt.Name = "MWSt";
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
            this.Einheit.Location = new System.Drawing.Point(245, 51);
            this.Einheit.MarkTextOnEnter = true;
            this.Einheit.Name = "Einheit";
            this.Einheit.ProvidedInfo = "";
            this.Einheit.ShowEditButton = false;
            this.Einheit.Size = new System.Drawing.Size(90, 21);
            this.Einheit.TabIndex = 2;
            this.Einheit.TabOnEnterKey = true;
            // 
            // okBorderEdge1
            // 
            this.okBorderEdge1.BorderStyle = PaletteBorderStyle.HeaderPrimary;
            this.okBorderEdge1.Location = new System.Drawing.Point(80, 503);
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
            this.HGpEinstellungen.Location = new System.Drawing.Point(15, 15);
            this.HGpEinstellungen.Name = "HGpEinstellungen";
            this.HGpEinstellungen.Panel.Controls.Add(this.BEDGVFeldZuordnungUnten);
            this.HGpEinstellungen.Panel.Controls.Add(this.PanelFeldzuordnungSpeichern);
            this.HGpEinstellungen.Panel.Controls.Add(this.PanelFeldzuordnungLaden);
            this.HGpEinstellungen.Panel.Controls.Add(this.BEDGVFeldZuordnungOben);
            this.HGpEinstellungen.Panel.Controls.Add(this.DGVFeldZuordnung);
            this.HGpEinstellungen.Size = new System.Drawing.Size(363, 251);
            this.HGpEinstellungen.TabIndex = 0;
            this.HGpEinstellungen.ValuesPrimary.Heading = "2. Felderzuordnung";
            this.HGpEinstellungen.ValuesPrimary.Image = null;
            // 
            // BEDGVFeldZuordnungUnten
            // 
            this.BEDGVFeldZuordnungUnten.BorderStyle = PaletteBorderStyle.HeaderPrimary;
            this.BEDGVFeldZuordnungUnten.Location = new System.Drawing.Point(57, 139);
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
            this.PanelFeldzuordnungSpeichern.Location = new System.Drawing.Point(0, 146);
            this.PanelFeldzuordnungSpeichern.Name = "PanelFeldzuordnungSpeichern";
            this.PanelFeldzuordnungSpeichern.Size = new System.Drawing.Size(359, 77);
            this.PanelFeldzuordnungSpeichern.StateCommon.Color1 = Color.WhiteSmoke;
            this.PanelFeldzuordnungSpeichern.TabIndex = 7;
            // 
            // HaekchenInfo
            // 
            this.HaekchenInfo.ButtonStyle = ButtonStyle.Custom1;
            this.HaekchenInfo.Location = new System.Drawing.Point(17, 40);
            this.HaekchenInfo.Name = "HaekchenInfo";
            this.HaekchenInfo.Size = new System.Drawing.Size(25, 25);
            this.HaekchenInfo.TabIndex = 6;
            this.HaekchenInfo.TabStop = false;
            this.HaekchenInfo.Values.Text = ". . .";
            // 
            // VerleichLbl
            // 
            this.VerleichLbl.BackColor = Color.Transparent;
            this.VerleichLbl.Location = new System.Drawing.Point(14, 10);
            this.VerleichLbl.Name = "VerleichLbl";
            this.VerleichLbl.Size = new System.Drawing.Size(349, 27);
            this.VerleichLbl.TabIndex = 5;
            this.VerleichLbl.Text = "(*) nach den mit Häkchen gekennzeichneten Verknüpfungen wird auf Gleichheit zu schon bestehenden Daten geprüft.";
            this.VerleichLbl.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // BtnSaveMapping
            // 
            this.BtnSaveMapping.ButtonStyle = ButtonStyle.Custom1;
            this.BtnSaveMapping.KryptonCommand = this.CmdSaveMapping;
            this.BtnSaveMapping.Location = new System.Drawing.Point(122, 40);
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
            this.PanelFeldzuordnungLaden.Location = new System.Drawing.Point(0, 0);
            this.PanelFeldzuordnungLaden.Name = "PanelFeldzuordnungLaden";
            this.PanelFeldzuordnungLaden.Size = new System.Drawing.Size(359, 40);
            this.PanelFeldzuordnungLaden.StateCommon.Color1 = Color.WhiteSmoke;
            this.PanelFeldzuordnungLaden.TabIndex = 0;
            // 
            // BtnLoadMapping
            // 
            this.BtnLoadMapping.ButtonStyle = ButtonStyle.Custom1;
            this.BtnLoadMapping.KryptonCommand = this.CmdLoadMapping;
            this.BtnLoadMapping.Location = new System.Drawing.Point(17, 6);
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
            this.BEDGVFeldZuordnungOben.Location = new System.Drawing.Point(57, 93);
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
            this.DGVFeldZuordnung.Location = new System.Drawing.Point(153, 69);
            this.DGVFeldZuordnung.MultiSelect = false;
            this.DGVFeldZuordnung.Name = "DGVFeldZuordnung";
            this.DGVFeldZuordnung.NonSortableMode = false;
            this.DGVFeldZuordnung.RowHeadersVisible = false;
            this.DGVFeldZuordnung.RowHeadersWidth = 20;
            this.DGVFeldZuordnung.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.DGVFeldZuordnung.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.DGVFeldZuordnung.ShowCellErrors = false;
            this.DGVFeldZuordnung.Size = new System.Drawing.Size(185, 56);
            this.DGVFeldZuordnung.TabIndex = 0;
            // 
            // OFD
            // 
            this.OFD.FileName = "openFileDialog1";
            // 
            // ArtikelDATANORM
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(1008, 730);
            this.ContentAreaFixedSize = false;
            this.CreateTabPagesMenu = false;
            this.MaskViewMode = Wo5MaskOnlyInputWindow.ViewMode.FullSize;
            this.Name = "ImportArtikel";
            this.Text = "office freund  -  Mandant: ";
            ((System.ComponentModel.ISupportInitialize)(this.OkNavigatorContent)).EndInit();
            this.OkNavigatorContent.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OkPanelContent)).EndInit();
            this.OkPanelContent.ResumeLayout(false);
            this.OkHeaderGroupMain.Panel.ResumeLayout(false);
            this.OkHeaderGroupMain.Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain)).EndInit();
            this.OkHeaderGroupMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OkPanelButtonBar)).EndInit();
            this.OkPanelButtonBar.ResumeLayout(false);
            this.SplitContainer1.Panel1.ResumeLayout(false);
            this.SplitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.SplitContainer1)).EndInit();
            this.SplitContainer1.ResumeLayout(false);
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

        /// <summary>
        /// AdjustLayout sets its splitter distance so that Panel2 keeps SplitContainer1WidthDiff
        /// pixels.
        /// </summary>
        private OKSplitContainer SplitContainer1;
        private OKHeaderGroupForMask HGpImportDaten;
        private OKPanel PanelOpenImportFile;
        private System.Windows.Forms.GroupBox GrpImportFile;
        private System.Windows.Forms.Label LblOeffnen;
        private OKButton BtnLoadExcelFile;
        private System.Windows.Forms.GroupBox GrpCSV;
        /// <summary>
        /// Its row values decide between the built-in CSV formats and installed definitions through
        /// the csvFormat property.
        /// </summary>
        private OKCombobox CbxCSVDelimiter;
        private System.Windows.Forms.Label LblCSVFormat;
        private OKCheckBox ChFirstRowContainsFieldlNames;
        private OKBorderEdge BEDGVImportDatenTop;
        /// <summary>
        /// Shows the loaded import rows. The helper moves its group and check columns to the front.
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
        /// Shows the field mappings and is bound through ImportMappingGUIBinding_WinForms.
        /// </summary>
        private OKGrid DGVFeldZuordnung;
        private OKCommand CmdSaveMapping;
        private OKCommand CmdLoadMapping;
        private System.Windows.Forms.OpenFileDialog OFD;
        private OKCommand CmdHaeckchenSetzen;
        private OKCommand CmdHaeckchenEntfernen;
        private System.Windows.Forms.GroupBox GrpDefaultValues;
        private System.Windows.Forms.Label lblEinheit;
        private System.Windows.Forms.Label lblMWSt;
        private System.Windows.Forms.Label lblNachkommastellen;
        /// <summary>
        /// Its Value is copied into Session.Nachkommastellen on each import.
        /// </summary>
        private OKNumericUpDown Nachkommastellen;
        /// <summary>
        /// Its selected value becomes Session.MWSt, and its text is saved and restored around each
        /// import.
        /// </summary>
        private OKCombobox MWSt;
        /// <summary>
        /// Its selected value becomes Session.Einheit, and its text is saved and restored around
        /// each import.
        /// </summary>
        private OKCombobox Einheit;
        private KryptonContextMenuHeading Heading_Haekchen;
        private KryptonContextMenuItem MenuItem_Setzen;
        private KryptonContextMenuItem MenuItem_Entfernen;
        private OKRadioButton RbSourceFileEXCEL;
        private OKRadioButton RbSourceFileCSV;
        private OKTextboxLight InfoSourceFile;
        private System.Windows.Forms.GroupBox GrpImport;
        private System.Windows.Forms.Label LblImportvorgang;
        private OKButton BtnImportStarten;
        private OKCheckBox ChNichtVorhandeneDatenAnlegen;
        private OKCheckBox ChBestehendeDatenAktualisieren;
        private System.Windows.Forms.GroupBox GrpGruppenZuordnung;
        private System.Windows.Forms.Label LblGruppenZuordnung;
        /// <summary>
        /// Its checked rows supply the group IDs that are assigned to the imported records.
        /// </summary>
        private OKCheckListBox ClbArtikelGruppen;
        private OKBorderEdge BEDGVFeldZuordnungUnten;
        private OKPanel PanelFeldzuordnungSpeichern;
        private OKButton BtnSaveMapping;
        private System.Windows.Forms.Label VerleichLbl;
        private OKButton HaekchenInfo;

        #endregion
    }
}
