/*
 * Lets a user load person address data from an Excel or CSV file, map its columns to target fields
 * and import the rows into the database, creating new records, updating matched ones, or both. The
 * constructor wires the controls and copies a shipped Lexware mapping file into a shared folder.
 * OnShown then creates the search session and, from it, the nested PersonImportHelper, which binds
 * the mapping grid and its load and save commands. The open button picks a reader for the chosen
 * source type and asks the helper to load the data. The start button checks the options, locks the
 * controls and runs the helper's import. The helper's overrides fill the import grid and group
 * list, and copy the filter, sort, selected groups and sync mode into the session.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using SimmoTech.Utils.Data;

using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.OfficeKit.ImportFramework;
using ImpersonatedIO = IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO;
using static IxvoTia.OfficeKit.Plugin.DbManager;

using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUITools;
using IxvoTia.Wo5.Datenpflege.ArtikelImport;
using IxvoTia.GUITools.ImportFramework;

using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.GUIBase;
using IxvoTia.OfficeKit.Krypton.Navigator;
using IxvoTia.OfficeKit.Data.Conditions.Sorting;



namespace IxvoTia.Wo5.Datenpflege
{
    /// <summary>
    /// The attribute lists the form under MenuCategorys.Datenpflege and ties it to the Edit right
    /// of the Buerosoftware scope.
    /// </summary>
    [MenuListedPluginExt("KIT", "ImportPersonen", "Allgemein", "Adressdaten aus Excel-, bzw. CSV-Dateien importieren, bzw. aktualisieren", "",
    "Importieren, bzw. aktualisieren Sie Adressdaten, aus Excel-, bzw. CSV-Dateien.", "#0E67E2", MenuCategorys.Datenpflege, "Adressdaten aus Excel-, bzw. CSV-Dateien importieren, bzw. aktualisieren",
    "KIT0.0000", OfficeKit.UserAccessRights.StandardScopes.Buerosoftware, OfficeKit.UserAccessRights.Right.Edit, "", false)]
    public sealed class ImportPersonen : Wo5MaskOnlyInputWindow
    {
        /// <summary>
        /// Created in CustomSettings and disposed in Dispose, so it is null before CustomSettings
        /// has run.
        /// </summary>
        private PluginColorStyle PCS;

        /// <summary>
        /// Null until OnShown runs, so the load, import and check-mark handlers that use it depend
        /// on the form having been shown first.
        /// </summary>
        private PersonImportHelper ImportHelper;
        private ISession ImportSession;
        /// <summary>
        /// InitCbxCSVDelimiter adds each entry to the format list, with the key as the shown text
        /// and the definition object as the value.
        /// </summary>
        private Dictionary<string, IImportDefinitions> InstalledInfos = new Dictionary<string, IImportDefinitions>();
        /// <summary>
        /// Keeps the table that InitCbxCSVDelimiter binds to the format combo box.
        /// </summary>
        private DataTable CbxCSVDelimiterSource;


        /// <summary>
        /// Backing field for CSVImportPath. Null or empty means the path is computed again on the
        /// next read.
        /// </summary>
        private string _CSVImportPath;
        /// <summary>
        /// Backing field for GUILock. It is set through the property so that the controls are
        /// toggled with it.
        /// </summary>
        private bool _GUILock;

        /// <summary>
        /// File name of the shipped mapping, both in the plugin folder and in the shared mapping
        /// folder.
        /// </summary>
        private const string Zuordnung_Lexware = "Lexware Adressdaten.txt";
        /// <summary>
        /// Empty means ZuordnungDir has not built and cached the folder path yet.
        /// </summary>
        private string zuordnungDir = string.Empty;

        public ImportPersonen()
        {
            // Layout stays suspended over InitializeComponent and the DPI settings and is resumed
            // once, without forcing an immediate layout pass.
            this.SuspendLayout();
            // Required for Windows Form Designer support
            this.InitializeComponent();
            // Scaling is DPI-based at 96 DPI, which matches the ConstsAtDpi baseline used by
            // AdjustConstsToDpi.
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            // InitializeComponent sets AutoScaleMode to Inherit, so this line must come after it
            // to take effect.
            this.AutoScaleMode = AutoScaleMode.Dpi;
            // Add any constructor code after InitializeComponent call

            this.ResumeLayout(false);

            // The handlers are wired here because InitializeComponent attaches none for these
            // buttons.
            BtnLoadExcelFile.Click += new EventHandler(this.BtnLoadExcelFile_Click);
            BtnImportStarten.Click += new EventHandler(this.BtnImportStarten_Click);

            // The two settings that follow are applied after SetGridLayout, so they are the last
            // values assigned and override the designer's AllowUserToOrderColumns = true.
            this.SetGridLayout(this.DGVImportDaten, Wo5MainWindow.GridAppearance.MasterEditable);
            this.DGVImportDaten.AllowUserToAddRows = false;
            this.DGVImportDaten.AllowUserToOrderColumns = false;

            this.SetGridLayout(this.DGVFeldZuordnung, Wo5MainWindow.GridAppearance.MasterEditable);
            this.DGVFeldZuordnung.AllowUserToAddRows = false;
            this.DGVFeldZuordnung.AllowUserToOrderColumns = false;
            this.DGVFeldZuordnung.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

            // Routes grid data errors of the mapping grid to DGVFeldZuordnung_DataError.
            this.DGVFeldZuordnung.DataError += DGVFeldZuordnung_DataError;

            this.LblOeffnen.ForeColor = Color.Black;

            this.LblCSVFormat.ForeColor = Wo5Colors.DescriptionLableForeColor;

            // The mapping commands start hidden. The mapping binder created in
            // PersonImportHelper.Create receives them.
            CmdLoadMapping.Visible = false;
            CmdSaveMapping.Visible = false;

            // The CheckedChanged handler is attached only further down, so setting Excel as the
            // default does not run it. That is why the format label and combo box are hidden
            // explicitly at the end of the constructor.
            this.RbSourceFileEXCEL.Checked = true;
            this.ChFirstRowContainsFieldlNames.Checked = true;

            // With both options on, BindFilterAndSorting builds a sync mode with both flags.
            this.ChBestehendeDatenAktualisieren.Checked = true;
            this.ChNichtVorhandeneDatenAnlegen.Checked = true;

            this.HaekchenInfo.Click += HaekchenInfo_Click;
            this.RbSourceFileCSV.CheckedChanged += RbSourceFileCSV_CheckedChanged;

            // These commands sit in the import grid's context menu and set or clear the check
            // column for every loaded row.
            this.CmdHaeckchenSetzen.Execute += CmdHaeckchenSetzen_Execute;
            this.CmdHaeckchenEntfernen.Execute += CmdHaeckchenEntfernen_Execute;

            // Each resize runs AdjustLayout again, so the computed sizes follow the form.
            this.SizeChanged += ImportPersonen_SizeChanged;

            // This runs in the constructor, so opening the form may create the shared mapping
            // folder.
            CopyMappingsToSharedFolder();

            // The list starts with every CSVFormat value. InitCbxCSVDelimiter builds a filtered
            // list with installed definitions instead.
            CbxCSVDelimiter.DataSource = EnumProperties<CSVFormat>.GetAll();
            CbxCSVDelimiter.DisplayMember = "Description";
            CbxCSVDelimiter.ValueMember = "Enum";
            CbxCSVDelimiter.Visible = false;
            LblCSVFormat.Visible = false;
        }

        /// <summary>
        /// The Display and Formatting check compares the context with both flags combined, so it
        /// matches only when exactly those two flags are set.
        /// </summary>
        private void DGVFeldZuordnung_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Display or formatting errors from an ArgumentException only cause the row to be
            // repainted. All grid data errors are kept from throwing.
            if(e.Context == (DataGridViewDataErrorContexts.Display | DataGridViewDataErrorContexts.Formatting) &&
               e.Exception is ArgumentException)
            {
                ((OKGrid)sender).InvalidateRow(e.RowIndex);
            }
            e.ThrowException = false;
        }

        protected override void CustomSettings()
        {
            base.CustomSettings();

            // The style object is built from the plugin color and then passed to every StyleHelper
            // call below.
            PCS = new PluginColorStyle(base.PluginColor);

            StyleHelper.ActiveStyle(this.DGVFeldZuordnung, PCS);
            StyleHelper.ActiveStyle(this.DGVImportDaten, PCS);
            StyleHelper.ActiveStyle(this.HGpEinstellungen, PCS);
            StyleHelper.ActiveStyle(this.HGpImport, PCS);
            StyleHelper.ActiveStyle(this.HGpImportDaten, PCS);

            // These panels get the detail back color instead of the WhiteSmoke set in
            // InitializeComponent.
            this.PanelFeldzuordnungLaden.StateCommon.Color1 = Wo5Colors.DetailFormBackColor;
            this.PanelFeldzuordnungSpeichern.StateCommon.Color1 = Wo5Colors.DetailFormBackColor;
            this.PanelOpenImportFile.StateCommon.Color1 = Wo5Colors.DetailFormBackColor;
            this.PanelFeldzuordnungSpeichern.StateCommon.Color1 = Wo5Colors.DetailFormBackColor;
            this.PanelOpenImportFile.StateCommon.Color1 = Wo5Colors.DetailFormBackColor;
            this.PanelStartImportVorgang.StateCommon.Color1 = Wo5Colors.DetailFormBackColor;

            StyleHelper.ActiveStyle(this.CbxCSVDelimiter, PCS);
            StyleHelper.ActiveStyle(this.ClbPersonGruppen, PCS);
        }

        private void ImportPersonen_SizeChanged(object sender, EventArgs e)
        {
            AdjustLayout();
        }

        protected override void CustomLayout()
        {
            base.CustomLayout();

            AdjustLayout();
        }

        /// <summary>
        /// The button bar and close button are handed to the base navigation. The close button gets
        /// TabIndex 0 so it comes first in the tab order.
        /// </summary>
        protected override void InitializeNavigation()
        {
            base.InitializeNavigation(OkPanelButtonBar, OkButtonClose);
            OkButtonClose.TabIndex = 0;
        }


        protected override void OnShown(EventArgs e)
        {
            // The base OnShown runs before the session and the helper are created.
            base.OnShown(e);

            // The search session has to exist before the helper is created, because Create builds
            // its target access from ImportSession. These two steps must stay in this order.
            this.ImportSession = OfficeKit.Plugin.DbManager.CreateSearchSession((OfficeKit.Plugin.DbManager)this.ObjectBag.DataBaseManager,
                OfficeKitHelpers.GetDataSetURI(OfficeKitHelpers.DataSetTarget.grid, GetPluginInfo(), "KIT.ImportPersonen.Import"),
                OfficeKit.Data.Conditions.Sorting.SORT.Empty);

            // Create also binds the mapping grid and the hidden load and save commands.
            this.ImportHelper = PersonImportHelper.Create(this);
        }

        /// <summary>
        /// Explains in a message box that rows are matched on the mapping rows marked in the (*)
        /// column, and that a match in any one marked field counts as an existing record.
        /// </summary>
        private void HaekchenInfo_Click(object sender, EventArgs e)
        {
            MessageBox.Show(String.Format("Falls Sie Personen aktualisieren wollen und das Häckchen bei:{0}" +
                "'Import ausführen -> Bestehende Daten aktualisieren' gesetzt haben,{0}" +
                "dann müssen Sie bei mindestens einer 'ImportFeld -> ZielFeld' Zuordnung,{0}" +
                "ein Häkchen in der (*) Spalte setzen.{0}{0}" +
                "Die entsprechend angekreuzten Daten werden auf Gleichheit zu schon{0}" +
                "bestehenden Daten abgeprüft.{0}{0}" +
                "Falls Sie mehrere Felder ankreuzen, dann werden alle diese Daten auf Gleichheit geprüft.{0}" +
                "Sobald in einem der angekreuzten Felder gleiche Daten gefunden werden{0}" +
                "gilt dieser Datensatz als vorhanden und kann aktualisiert werden.", Environment.NewLine),
                "office freund", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }


        /// <summary>
        /// Builds the format list as a DataTable of Description and Enum. Every CSVFormat except
        /// Installed comes first, then one row for each installed definition. SelectedValue is
        /// therefore either a CSVFormat or an IImportDefinitions object, and csvFormat maps the
        /// latter to Installed.
        /// </summary>
        private void InitCbxCSVDelimiter()
        {
            DataTable csvFormatChoices;
            // The same table is also kept in CbxCSVDelimiterSource.
            csvFormatChoices = CbxCSVDelimiterSource = new DataTable("CSVFormatChoices");
            csvFormatChoices.Columns.Add("Description", typeof(string));
            // The Enum column is typed object so it can hold both CSVFormat values and definition
            // objects.
            csvFormatChoices.Columns.Add("Enum", typeof(object));

            foreach (var e in EnumProperties<CSVFormat>.GetAll())
            {
                // LexwareADS is kept out of the list because it is only reached through an
                // installed definition entry, which csvFormat maps to it.
                if(e.Enum != CSVFormat.Installed)
                    csvFormatChoices.Rows.Add(new object[] { e.Description, e.Enum });
            }

            // This fills InstalledInfos, so it has to run before the loop that reads it.
            SearchForInstalledImportDefinitions();
            foreach (var defInfo in InstalledInfos)
            {
                csvFormatChoices.Rows.Add(new object[] { defInfo.Key, defInfo.Value });
            }

            // Binding the new table replaces the plain enum list that the constructor bound.
            CbxCSVDelimiter.DataSource = csvFormatChoices;
            CbxCSVDelimiter.DisplayMember = "Description";
            CbxCSVDelimiter.ValueMember = "Enum";
        }

        private void SearchForInstalledImportDefinitions()
        {
        }

        /// <summary>
        /// Picks the reader from the source radio buttons and the format choice, then loads the
        /// file through the helper.
        /// </summary>
        private void BtnLoadExcelFile_Click(object sender, EventArgs e)
        {
            if (this.RbSourceFileCSV.Checked)
            {
                // Any selection that is not a CSVFormat value arrives here as CSVFormat.Installed.
                switch (csvFormat)
                {
                    // Unknown enum values fall back to the plain delimiter reader.
                    default:
                    case CSVFormat.ColonDelimited:
                    case CSVFormat.SemiColonDelimited:
                    case CSVFormat.TabDelimited:
                        // The plain reader gets only the path and the delimiter format.
                        ImportHelper.ImportReader = new ImportDataSetReader_CSV(CSVImportPath, csvFormat);
                        break;
                    case CSVFormat.Schema_ini:
                    case CSVFormat.Installed:
                        // SelectedValue is passed as IImportDefinitions. For a plain enum entry
                        // the cast yields null.
                        ImportHelper.ImportReader = ImportDataSetReader_CSV.Create(CSVImportPath, csvFormat, CbxCSVDelimiter.SelectedValue as IImportDefinitions);
                        break;
                }
            }
            else
            {
                // The Excel reader is created without a path or format.
                ImportHelper.ImportReader = new ImportDataSetReader_EXCEL();
            }
            // The reader must be assigned before loading. The checkbox decides whether row 1 is
            // taken as field names.
            ImportHelper.LoadImportData(ChFirstRowContainsFieldlNames.Checked);
        }

        /// <summary>
        /// Any selection that is not a plain CSVFormat, such as a custom definition added to the
        /// list, is treated as LexwareADS. That routes it through ImportDataSetReader_CSV.Create,
        /// together with the selected definition object.
        /// </summary>
        private CSVFormat csvFormat { get {
                // A null SelectedValue also fails this check and ends up as Installed.
                if (this.CbxCSVDelimiter.SelectedValue is CSVFormat)
                    return (CSVFormat) CbxCSVDelimiter.SelectedValue;

                return CSVFormat.Installed; } }

        public string CSVImportPath
        {
            get
            {
            

                // The path is computed lazily, and recomputed while the field is null or empty.
                if (String.IsNullOrEmpty(_CSVImportPath))
                {
                    // Path.Combine returns the second part unchanged if that part is rooted.
                    _CSVImportPath = Path.Combine(OfficeKitHelpers.GetApplicationDataPath(Wo5Consts.PrgSectionBase), OfficeKitHelpers.GetCallerAssemblyFolder());
                }
            
                return _CSVImportPath;
            }


        }

        /// <summary>
        /// Diese Funktion liest das Tabellenschema eines Arbeitsblatts einer Excel-Datei in ein DataSet ein.
        /// </summary>
        /// <param name="excelFile">Die zu lesende Excel-Datei</param>
        /// <param name="sheetName">Die zu lesende Sheet-Seite (Arbeitsblatt) in der Excel-Datei</param>
        /// <returns>DataSet mit der gelesenen Schematabelle, oder null</returns>
        private FastSerializableDataSet GetExcelColumnSchemaDataSet(string excelFile, string sheetName)
        {
            // The DataSet is returned holding only the schema table, and is set to null below if
            // no table comes back.
            FastSerializableDataSet ds = new FastSerializableDataSet();
            DataTable dt = new DataTable("ColumnName");
            OleDbConnection objConn = new OleDbConnection();

            // This uses the Jet 4.0 provider with Excel 8.0 properties, so it reads .xls
            // workbooks. The connection is opened and closed here.
            objConn.ConnectionString = "Data Source=" + excelFile + ";Provider=Microsoft.Jet.OLEDB.4.0;";
            objConn.ConnectionString += "Extended Properties=\"Excel 8.0\"";
            objConn.Open();
            // The restriction array is catalog, schema, table name and table type, so only the row
            // for sheetName is requested.
            dt = objConn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables,
                new object[] { null, null, sheetName, null });
            objConn.Close();

            // When no schema table is returned, the method returns null instead of an empty
            // DataSet.
            if (dt != null)
            {
                ds.Tables.Add(dt);
            }
            else
            {
                ds = null;
            }

            return ds;
        }

        /// <summary>
        /// Runs the import only when it is not already running, a mapping with data is bound and at
        /// least one sync option is checked.
        /// </summary>
        private void BtnImportStarten_Click(object sender, EventArgs e)
        {
            // A running import ignores further clicks.
            if (this.GUILock) return;

            // Nothing is imported until a field mapping with data is bound.
            if (!DataTableInBindingSourceTools.DataAvailable((BindingSource)DGVFeldZuordnung.DataSource))
                return;

            // With neither box checked, the sync mode would have no flags, so the user is asked to
            // choose one first.
            if (!ChNichtVorhandeneDatenAnlegen.Checked && !ChBestehendeDatenAktualisieren.Checked)
            {
                MessageBox.Show(String.Format("Damit Daten importiert werden können muss mindestens eine der beiden Optionen{0}" +
                    "{0}- 'Bestehende Daten aktualisieren.', oder{0}" +
                    "- 'Nicht vorhandene Daten anlegen.' ausgewählt sein.{0}{0}" +
                    "Bitte wählen Sie jetzt die gewünschte/n Option/en aus.", Environment.NewLine), "office freund",
                    MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            try
            {
                // The lock is always released in finally, even when the import throws, so the
                // controls are re-enabled.
                this.GUILock = true;
                // The helper's override always passes true to the base import, whatever is passed
                // here.
                ImportHelper.ImportIntoDb(true);
            }
            finally
            {
                this.GUILock = false;
            }
        }

        /// <summary>
        /// While true, both grids, the import button, the mapping buttons and the open button are
        /// disabled.
        /// </summary>
        public bool GUILock
        {
            get { return _GUILock; }
            set
            {
                // Controls are only toggled when the lock state actually changes.
                if (_GUILock != value)
                {
                    _GUILock = value;

                    this.DGVFeldZuordnung.Enabled = !value;
                    this.DGVImportDaten.Enabled = !value;

                    BtnImportStarten.Enabled = !value;
                    BtnLoadMapping.Enabled = !value;
                    BtnSaveMapping.Enabled = !value;
                    BtnLoadExcelFile.Enabled = !value;
                }
            }
        }

        protected override void OnValidateOnExit(FormClosingEventArgs e)
        {
            // Closing the form is refused while an import holds the lock.
            if (this.GUILock)
                e.Cancel = true;
            // The base method is still called, with Cancel already set when the lock is held.
            base.OnValidateOnExit(e);
        }

        /// <summary>
        /// Mit dieser Methode lassen sich Daten in einem OKGrid anzeigen.
        /// </summary>
        /// <param name="dataSet">enthält die darzustellenden Daten</param>
        /// <param name="DGV">Das Grid, in dem die erste Tabelle des DataSets angezeigt wird.</param>
        private void AttachDataToGrid(FastSerializableDataSet dataSet, OKGrid DGV)
        {
            // Each call creates a new binding source. The grid's previous source is simply
            // replaced.
            OKBindingSource bs = new OKBindingSource();

            // Painting stays suspended until finally, so the grid is not drawn while its source
            // changes.
            DGV.SuspendPaint();
            // Binding and list events are suspended while DataMember and DataSource are set, so
            // the grid does not bind to a half-configured source. They are resumed in finally.
            bs.SuspendBinding();
            bs.SuspendListChangedEvents();

            try
            {
                // DataMember is set before DataSource so the binding goes straight to the first
                // table.
                bs.DataMember = dataSet.Tables[0].TableName;
                // Only the first table of the DataSet is shown.
                bs.DataSource = dataSet;

                DGV.DataSource = bs;
            }
            finally
            {
                bs.ResumeListChangedEvents();
                bs.ResumeBinding();
                DGV.ResumePaint();
            }

            // A full reset after resuming makes the grid pick up the new schema.
            bs.ResetBindings(true);
            // Called after the reset so the grid's saved state is applied to the rebound columns.
            DGV.SetLastState();
        }

        protected override void OnSaveOnExit(FormClosingEventArgs e)
        {
            base.OnSaveOnExit(e);
        }


        /// <summary>
        /// Width in pixels that Panel2 keeps, stated at 96 DPI and rescaled by AdjustConstsToDpi.
        /// </summary>
        private int SplitContainer1WidthDiff = 423;

        /// <summary>
        /// The DPI that SplitContainer1WidthDiff currently matches.
        /// </summary>
        private SizeF ConstsAtDpi = new SizeF(96F, 96F);

        private bool AdjustConstsToDpi()
        {
            // Returns false when the constants already match the current DPI, so nothing is
            // rescaled.
            if (ConstsAtDpi.Equals(this.CurrentAutoScaleDimensions))
                return false;

            // The fixed right-panel width is scaled with the DPI. For example, at factor 1.5, 423
            // becomes 635.
            SplitContainer1WidthDiff = (int)Math.Round(SplitContainer1WidthDiff * this.AutoScaleFactor.Width);

            // Storing the new DPI makes the next call at the same DPI return false.
            ConstsAtDpi = this.CurrentAutoScaleDimensions;
            return true;
        }

        /// <summary>
        /// Base scaling runs only when the DPI differs from the one the layout constants were last
        /// adjusted for. This stops repeated scale passes from shrinking or growing the form twice.
        /// </summary>
        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            // The base scaling is skipped when the DPI is unchanged, so the controls are not
            // scaled again.
            if (AdjustConstsToDpi()) { 
                base.ScaleControl(factor, specified);
            }
        }


        /// <summary>
        /// Sizes both grids, their border edges and the settings group by hand from the current
        /// panel sizes. It runs on resize and from CustomLayout.
        /// </summary>
        private void AdjustLayout()
        {
            this.SuspendLayout();
            try
            {
                this.SplitContainer1.IsSplitterFixed = false;
                // The splitter distance is recomputed so Panel2 keeps a fixed width. For example,
                // a width of 893 minus 423 gives a distance of 470. IsSplitterFixed is briefly
                // cleared so the distance can be set.
                this.SplitContainer1.SplitterDistance = this.SplitContainer1.Width - SplitContainer1WidthDiff;
                // Panel2 is fixed so that when the form is resized, only Panel1 changes width.
                this.SplitContainer1.FixedPanel = FixedPanel.Panel2;
                this.SplitContainer1.IsSplitterFixed = true;


                // The top border edge sits directly under the open-file panel and is as wide as
                // the data group.
                BEDGVImportDatenTop.Location = new Point(0, this.PanelOpenImportFile.Height);
                BEDGVImportDatenTop.Width = this.HGpImportDaten.Width;
                BEDGVImportDatenTop.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;

                // The data grid fills what is left below the open-file panel and the border edge.
                DGVImportDaten.Height = HGpImportDaten.Panel.Height - PanelOpenImportFile.Height - BEDGVImportDatenTop.Height;


                //Panel2: 
                this.HGpEinstellungen.Location = new Point(SplitContainer1.Panel2.Padding.Left, SplitContainer1.Panel2.Padding.Top);

                // The settings group is as wide as Panel2 without its side padding. At the
                // designer padding of 15, a 398 wide Panel2 gives 368.
                this.HGpEinstellungen.Width = SplitContainer1.Panel2.Width - (SplitContainer1.Panel2.Padding.Left + SplitContainer1.Panel2.Padding.Right);
                // The settings group takes the remaining height of Panel2 above the import group,
                // less the padding.
                this.HGpEinstellungen.Height = SplitContainer1.Panel2.Height - (SplitContainer1.Panel2.Padding.Top + SplitContainer1.Panel2.Padding.Bottom) - HGpImport.Height - SplitContainer1.Panel2.Padding.Top;


                // The top edge of the mapping grid sits just under the load panel.
                BEDGVFeldZuordnungOben.Location = new Point(0, PanelFeldzuordnungLaden.Height);
                BEDGVFeldZuordnungOben.Width = this.HGpEinstellungen.Width;
                BEDGVFeldZuordnungOben.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;


                // The bottom edge sits just above the save panel. With the designer sizes, a panel
                // height of 306 minus a save panel height of 77 gives a y of 229.
                BEDGVFeldZuordnungUnten.Location = new Point(0, HGpEinstellungen.Panel.Height - PanelFeldzuordnungSpeichern.Height);
                BEDGVFeldZuordnungUnten.Width = this.HGpEinstellungen.Width;
                BEDGVFeldZuordnungUnten.Anchor = AnchorStyles.Left | AnchorStyles.Bottom | AnchorStyles.Right;


                // The grid starts under the load panel and the top edge. With the designer
                // heights, 40 plus 1 gives a y of 41.
                DGVFeldZuordnung.Location = new Point(0, PanelFeldzuordnungLaden.Height + BEDGVFeldZuordnungOben.Height);
                DGVFeldZuordnung.Width = this.HGpEinstellungen.Panel.Width;
                // The mapping grid takes the height left between the load and save panels and both
                // border edges.
                DGVFeldZuordnung.Height = (HGpEinstellungen.Panel.Height - PanelFeldzuordnungLaden.Height - PanelFeldzuordnungSpeichern.Height - BEDGVFeldZuordnungOben.Height - BEDGVFeldZuordnungUnten.Height);
                // Anchoring on all four sides lets the grid grow and shrink with the group between
                // AdjustLayout calls.
                DGVFeldZuordnung.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            }
            finally
            {
                // Layout is resumed without an immediate pass.
                this.ResumeLayout(false);
            }
        }


        /// <summary>
        /// Sets or clears the check mark of every row in the loaded import data at once, through
        /// the helper session's check column.
        /// </summary>
        private void SetDeleteCheck(bool checkBoxChecked)
        {
            Cursor.Current = Cursors.WaitCursor;
            // Gets the table behind the import grid's binding source, or null when nothing is
            // loaded.
            var dt = DataTableInBindingSourceTools.GetAttachedDataTable((BindingSource)DGVImportDaten.DataSource);
            // With no data loaded there is nothing to mark, and the cursor is left unchanged.
            if (dt == null) return;
            dt.Select();
                
            dt.BeginLoadData();

            try
            {

                // The check column is removed and re-added with a new DefaultValue. Adding a
                // column to a table that already has rows fills every row with that default, so
                // all rows are set or cleared at once. BeginLoadData/EndLoadData keep this from
                // firing per-row notifications.
                var oldCol = ImportHelper.Session.CheckCol;
                // The column object is reused rather than replaced, so the session's CheckCol
                // reference stays valid.
                dt.Columns.Remove(oldCol);
                oldCol.DefaultValue = checkBoxChecked;
                dt.Columns.Add(oldCol);
            }
            finally
            {
                dt.EndLoadData();
                // The import grid's bindings are refreshed so that it redraws the changed check
                // marks.
                DGVImportDaten.DataSource.ResetBindings(false);
            }
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Context menu command that marks all rows.
        /// </summary>
        private void CmdHaeckchenSetzen_Execute(object sender, EventArgs e)
        {
            SetDeleteCheck(true);

        }

        /// <summary>
        /// Context menu command that clears all rows.
        /// </summary>
        private void CmdHaeckchenEntfernen_Execute(object sender, EventArgs e)
        {
            SetDeleteCheck(false);
        }

        /// <summary>
        /// A folder named Zuordnungen under the shared file folder, where the mapping files are
        /// kept.
        /// </summary>
        public string ZuordnungDir
        {
            get
            {
                // The folder path is built once and cached. If the folder is missing, it is
                // created with admin impersonation and given share rights.
                if (zuordnungDir == String.Empty)
                {
                    zuordnungDir = Path.Combine(PrincipalAccess.SharedFileFolderPath, "Zuordnungen");
                    // Existence is checked as the ordinary user, while creation and permissions
                    // run under admin impersonation.
                    if (!ImpersonatedIO.Directory<ImpersonatedIO.OFUser>.Exists(zuordnungDir))
                    {
                        OfficeKitHelpers<ImpersonatedIO.OFAdmin>.EnsureDirectoryExists(zuordnungDir, true, null);
                        // The ImportIniShareRights permissions are added only when the folder is
                        // newly created here.
                        OfficeKitHelpers<ImpersonatedIO.OFAdmin>.AddDirectorySecurity<ImportIniShareAccessInfo.ImportIniShareRights>(zuordnungDir);
                    }
                }
                return zuordnungDir;
            }
        }

        /// <summary>
        /// Copies the Lexware mapping from the installation's Plugins\KIT_Datenpflege folder into
        /// the shared mapping folder. If the source file is missing, nothing happens.
        /// </summary>
        private void CopyMappingsToSharedFolder()
        {
            string dbMappingSsourceFilePath = Path.Combine(Path.Combine(OfficeKitHelpers.GetInstallationBasePath(), @"Plugins\KIT_Datenpflege"), Zuordnung_Lexware);
            // The source is read without impersonation, and the target is checked and written as
            // the ordinary user.
            if (ImpersonatedIO.File<ImpersonatedIO.NoImpersonation>.Exists(dbMappingSsourceFilePath))
            {
                // The shipped Lexware mapping is copied only if the shared folder lacks it. An
                // existing copy is never overwritten.
                if (!ImpersonatedIO.File<ImpersonatedIO.OFUser>.Exists(Path.Combine(ZuordnungDir, Zuordnung_Lexware)))
                    ImpersonatedIO.File<ImpersonatedIO.OFUser>.Copy<ImpersonatedIO.NoImpersonation>(dbMappingSsourceFilePath, Path.Combine(ZuordnungDir, Zuordnung_Lexware), false);
            }
        }

        /// <summary>
        /// Keeps the format label and the combo box visible only while the CSV source is chosen.
        /// </summary>
        private void RbSourceFileCSV_CheckedChanged(object sender, EventArgs e)
        {
            // The format choice is shown only for CSV sources.
            LblCSVFormat.Visible = RbSourceFileCSV.Checked;
            CbxCSVDelimiter.Visible = RbSourceFileCSV.Checked;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The designer component container is disposed first.
                if (components != null) components.Dispose();
                // PCS is created in CustomSettings and disposed here. It is then set to null so a
                // second dispose does nothing.
                if (PCS != null) PCS.Dispose();
                PCS = null;
            }
            // The base disposal runs whether or not disposing is true.
            base.Dispose(disposing);
        }

        #region Vom Designer generierter Code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Designer layout. Several values set here are replaced later: AutoScaleMode in the
        /// constructor, column ordering on both grids, panel back colors in CustomSettings, and the
        /// splitter distance and control sizes in AdjustLayout.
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
            this.label1 = new System.Windows.Forms.Label();
            this.ClbPersonGruppen = new OKCheckListBox();
            this.GrpImport = new System.Windows.Forms.GroupBox();
            this.ChNichtVorhandeneDatenAnlegen = new OKCheckBox();
            this.ChBestehendeDatenAktualisieren = new OKCheckBox();
            this.LblImportvorgang = new System.Windows.Forms.Label();
            this.BtnImportStarten = new OKButton();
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
            this.OkNavigatorContent.Bar.BarFirstItemInset = 5;
            this.OkNavigatorContent.Bar.ItemMinimumSize = new System.Drawing.Size(20, 33);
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
            this.OkNavigatorControllerContent.Location = new System.Drawing.Point(0, 647);
            this.OkNavigatorControllerContent.Size = new System.Drawing.Size(903, 0);
            // 
            // OkPanelContent
            // 
            this.OkPanelContent.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.OkPanelContent.Controls.Add(this.SplitContainer1);
            this.OkPanelContent.Location = new System.Drawing.Point(0, 0);
            this.OkPanelContent.Size = new System.Drawing.Size(893, 643);
            // 
            // OkHeaderGroupMain
            // 
            this.OkHeaderGroupMain.Size = new System.Drawing.Size(1008, 682);
            this.OkHeaderGroupMain.StateCommon.Back.Color1 = System.Drawing.Color.FromArgb(237, 237, 237);
            this.OkHeaderGroupMain.StateCommon.Back.ColorStyle = PaletteColorStyle.Solid;
            this.OkHeaderGroupMain.StateCommon.Border.DrawBorders = PaletteDrawBorders.None;
            this.OkHeaderGroupMain.StateCommon.Border.Width = 1;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Border.DrawBorders = PaletteDrawBorders.None;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Border.Width = 1;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.LongText.Color1 = System.Drawing.Color.WhiteSmoke;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.LongText.ColorStyle = PaletteColorStyle.Solid;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.Padding = new System.Windows.Forms.Padding(-1, 7, -1, 5);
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
            this.OkBorderEdgeButtonBar.Size = new System.Drawing.Size(1, 643);
            // 
            // OkPanelButtonBar
            // 
            this.OkPanelButtonBar.Location = new System.Drawing.Point(898, 0);
            this.OkPanelButtonBar.Size = new System.Drawing.Size(110, 643);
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
            this.SplitContainer1.Cursor = System.Windows.Forms.Cursors.Default;
            this.SplitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SplitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.SplitContainer1.IsSplitterFixed = true;
            this.SplitContainer1.Location = new System.Drawing.Point(0, 0);
            this.SplitContainer1.Name = "SplitContainer1";
            // 
            // SplitContainer1.Panel1
            // 
            this.SplitContainer1.Panel1.Controls.Add(this.HGpImportDaten);
            this.SplitContainer1.Panel1.Padding = new System.Windows.Forms.Padding(15, 15, 0, 15);
            this.SplitContainer1.Panel1.PanelBackStyle = PaletteBackStyle.PanelClient;
            // 
            // SplitContainer1.Panel2
            // 
            this.SplitContainer1.Panel2.Controls.Add(this.HGpImport);
            this.SplitContainer1.Panel2.Controls.Add(this.HGpEinstellungen);
            this.SplitContainer1.Panel2.Padding = new System.Windows.Forms.Padding(15);
            this.SplitContainer1.Panel2.PanelBackStyle = PaletteBackStyle.PanelClient;
            this.SplitContainer1.Size = new System.Drawing.Size(893, 643);
            this.SplitContainer1.SplitterDistance = 495;
            this.SplitContainer1.SplitterWidth = 0;
            this.SplitContainer1.TabIndex = 1;
            // 
            // HGpImportDaten
            // 
            this.HGpImportDaten.Dock = System.Windows.Forms.DockStyle.Fill;
            this.HGpImportDaten.HeaderVisibleSecondary = false;
            this.HGpImportDaten.Location = new System.Drawing.Point(15, 15);
            this.HGpImportDaten.Name = "HGpImportDaten";
            // 
            // HGpImportDaten.Panel
            // 
            this.HGpImportDaten.Panel.Controls.Add(this.PanelOpenImportFile);
            this.HGpImportDaten.Panel.Controls.Add(this.BEDGVImportDatenTop);
            this.HGpImportDaten.Panel.Controls.Add(this.DGVImportDaten);
            this.HGpImportDaten.Size = new System.Drawing.Size(480, 613);
            this.HGpImportDaten.TabIndex = 0;
            this.HGpImportDaten.ValuesPrimary.Heading = "1. Zu importierende Daten";
            this.HGpImportDaten.ValuesPrimary.Image = null;
            // 
            // PanelOpenImportFile
            // 
            this.PanelOpenImportFile.Controls.Add(this.GrpImportFile);
            this.PanelOpenImportFile.Controls.Add(this.GrpCSV);
            this.PanelOpenImportFile.Dock = System.Windows.Forms.DockStyle.Top;
            this.PanelOpenImportFile.Location = new System.Drawing.Point(0, 0);
            this.PanelOpenImportFile.Name = "PanelOpenImportFile";
            this.PanelOpenImportFile.Size = new System.Drawing.Size(478, 280);
            this.PanelOpenImportFile.StateCommon.Color1 = System.Drawing.Color.WhiteSmoke;
            this.PanelOpenImportFile.TabIndex = 6;
            // 
            // GrpImportFile
            // 
            this.GrpImportFile.BackColor = System.Drawing.Color.Transparent;
            this.GrpImportFile.Controls.Add(this.InfoSourceFile);
            this.GrpImportFile.Controls.Add(this.LblOeffnen);
            this.GrpImportFile.Controls.Add(this.BtnLoadExcelFile);
            this.GrpImportFile.Location = new System.Drawing.Point(16, 158);
            this.GrpImportFile.Name = "GrpImportFile";
            this.GrpImportFile.Size = new System.Drawing.Size(436, 100);
            this.GrpImportFile.TabIndex = 1;
            this.GrpImportFile.TabStop = false;
            this.GrpImportFile.Text = "Importdatei";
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
            this.InfoSourceFile.StateCommon.Back.Color1 = System.Drawing.Color.FromArgb(237, 237, 237);
            this.InfoSourceFile.StateCommon.Content.Color1 = System.Drawing.Color.FromArgb(64, 64, 64);
            this.InfoSourceFile.TabIndex = 64;
            this.InfoSourceFile.TabOnEnterKey = true;
            // 
            // LblOeffnen
            // 
            this.LblOeffnen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LblOeffnen.BackColor = System.Drawing.Color.Transparent;
            this.LblOeffnen.Location = new System.Drawing.Point(20, 25);
            this.LblOeffnen.Name = "LblOeffnen";
            this.LblOeffnen.Size = new System.Drawing.Size(308, 27);
            this.LblOeffnen.TabIndex = 4;
            this.LblOeffnen.Text = "Datei aus der Personendaten eingelesen werden sollen:";
            this.LblOeffnen.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // BtnLoadExcelFile
            // 
            this.BtnLoadExcelFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnLoadExcelFile.Location = new System.Drawing.Point(334, 25);
            this.BtnLoadExcelFile.Name = "BtnLoadExcelFile";
            this.BtnLoadExcelFile.Size = new System.Drawing.Size(89, 28);
            this.BtnLoadExcelFile.TabIndex = 0;
            this.BtnLoadExcelFile.Values.Text = "Öffnen...";
            // 
            // GrpCSV
            // 
            this.GrpCSV.BackColor = System.Drawing.Color.Transparent;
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
            this.CbxCSVDelimiter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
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
            // 
            // LblCSVFormat
            // 
            this.LblCSVFormat.BackColor = System.Drawing.Color.Transparent;
            this.LblCSVFormat.Location = new System.Drawing.Point(136, 55);
            this.LblCSVFormat.Name = "LblCSVFormat";
            this.LblCSVFormat.Size = new System.Drawing.Size(145, 19);
            this.LblCSVFormat.TabIndex = 5;
            this.LblCSVFormat.Text = "Format der CSV Datei:";
            this.LblCSVFormat.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ChFirstRowContainsFieldlNames
            // 
            this.ChFirstRowContainsFieldlNames.Checked = true;
            this.ChFirstRowContainsFieldlNames.CheckState = System.Windows.Forms.CheckState.Checked;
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
            this.DGVImportDaten.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGVImportDaten.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.DGVImportDaten.DrawInfoNoData = false;
            this.DGVImportDaten.KitContextMenuItems.Items.AddRange(new KryptonContextMenuItemBase[] {
            this.Heading_Haekchen,
            this.MenuItem_Setzen,
            this.MenuItem_Entfernen});
            this.DGVImportDaten.Location = new System.Drawing.Point(0, 400);
            this.DGVImportDaten.MultiSelect = false;
            this.DGVImportDaten.Name = "DGVImportDaten";
            this.DGVImportDaten.NonSortableMode = false;
            this.DGVImportDaten.RowHeadersVisible = false;
            this.DGVImportDaten.RowHeadersWidth = 20;
            this.DGVImportDaten.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.DGVImportDaten.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGVImportDaten.Size = new System.Drawing.Size(478, 187);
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
            this.CmdHaeckchenSetzen.ShortcutKeys = System.Windows.Forms.Keys.None;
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
            this.CmdHaeckchenEntfernen.ShortcutKeys = System.Windows.Forms.Keys.None;
            this.CmdHaeckchenEntfernen.Text = "Entfernen";
            this.CmdHaeckchenEntfernen.TextLine1 = "";
            this.CmdHaeckchenEntfernen.TextLine2 = "";
            // 
            // HGpImport
            // 
            this.HGpImport.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.HGpImport.HeaderVisibleSecondary = false;
            this.HGpImport.Location = new System.Drawing.Point(15, 356);
            this.HGpImport.Name = "HGpImport";
            // 
            // HGpImport.Panel
            // 
            this.HGpImport.Panel.Controls.Add(this.PanelStartImportVorgang);
            this.HGpImport.Panel.Controls.Add(this.okBorderEdge1);
            this.HGpImport.Size = new System.Drawing.Size(368, 272);
            this.HGpImport.TabIndex = 1;
            this.HGpImport.ValuesPrimary.Heading = "3. Import";
            this.HGpImport.ValuesPrimary.Image = null;
            // 
            // PanelStartImportVorgang
            // 
            this.PanelStartImportVorgang.Controls.Add(this.GrpGruppenZuordnung);
            this.PanelStartImportVorgang.Controls.Add(this.GrpImport);
            this.PanelStartImportVorgang.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PanelStartImportVorgang.Location = new System.Drawing.Point(0, 0);
            this.PanelStartImportVorgang.Name = "PanelStartImportVorgang";
            this.PanelStartImportVorgang.Size = new System.Drawing.Size(366, 246);
            this.PanelStartImportVorgang.StateCommon.Color1 = System.Drawing.Color.WhiteSmoke;
            this.PanelStartImportVorgang.TabIndex = 0;
            // 
            // GrpGruppenZuordnung
            // 
            this.GrpGruppenZuordnung.BackColor = System.Drawing.Color.Transparent;
            this.GrpGruppenZuordnung.Controls.Add(this.label1);
            this.GrpGruppenZuordnung.Controls.Add(this.ClbPersonGruppen);
            this.GrpGruppenZuordnung.Location = new System.Drawing.Point(17, 13);
            this.GrpGruppenZuordnung.Name = "GrpGruppenZuordnung";
            this.GrpGruppenZuordnung.Size = new System.Drawing.Size(356, 94);
            this.GrpGruppenZuordnung.TabIndex = 0;
            this.GrpGruppenZuordnung.TabStop = false;
            this.GrpGruppenZuordnung.Text = "Gruppen";
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Location = new System.Drawing.Point(13, 18);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(152, 45);
            this.label1.TabIndex = 24;
            this.label1.Text = "Importierten Datensätzen Gruppen zuordnen:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // ClbPersonGruppen
            // 
            this.ClbPersonGruppen.CheckOnClick = true;
            this.ClbPersonGruppen.CommonMember = null;
            this.ClbPersonGruppen.DataSource = null;
            this.ClbPersonGruppen.DisplayMember = "";
            this.ClbPersonGruppen.Filter = null;
            this.ClbPersonGruppen.Location = new System.Drawing.Point(174, 18);
            this.ClbPersonGruppen.Name = "ClbPersonGruppen";
            this.ClbPersonGruppen.ResultDataSource = null;
            this.ClbPersonGruppen.Size = new System.Drawing.Size(161, 65);
            this.ClbPersonGruppen.TabIndex = 0;
            // 
            // GrpImport
            // 
            this.GrpImport.BackColor = System.Drawing.Color.Transparent;
            this.GrpImport.Controls.Add(this.ChNichtVorhandeneDatenAnlegen);
            this.GrpImport.Controls.Add(this.ChBestehendeDatenAktualisieren);
            this.GrpImport.Controls.Add(this.LblImportvorgang);
            this.GrpImport.Controls.Add(this.BtnImportStarten);
            this.GrpImport.Location = new System.Drawing.Point(17, 113);
            this.GrpImport.Name = "GrpImport";
            this.GrpImport.Size = new System.Drawing.Size(356, 114);
            this.GrpImport.TabIndex = 1;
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
            this.LblImportvorgang.BackColor = System.Drawing.Color.Transparent;
            this.LblImportvorgang.Location = new System.Drawing.Point(73, 76);
            this.LblImportvorgang.Name = "LblImportvorgang";
            this.LblImportvorgang.Size = new System.Drawing.Size(125, 28);
            this.LblImportvorgang.TabIndex = 7;
            this.LblImportvorgang.Text = "Importvorgang:";
            this.LblImportvorgang.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // BtnImportStarten
            // 
            this.BtnImportStarten.Location = new System.Drawing.Point(204, 76);
            this.BtnImportStarten.Name = "BtnImportStarten";
            this.BtnImportStarten.Size = new System.Drawing.Size(131, 28);
            this.BtnImportStarten.TabIndex = 2;
            this.BtnImportStarten.Values.Text = "Starten";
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
            this.HGpEinstellungen.Dock = System.Windows.Forms.DockStyle.Top;
            this.HGpEinstellungen.HeaderVisibleSecondary = false;
            this.HGpEinstellungen.Location = new System.Drawing.Point(15, 15);
            this.HGpEinstellungen.Name = "HGpEinstellungen";
            // 
            // HGpEinstellungen.Panel
            // 
            this.HGpEinstellungen.Panel.Controls.Add(this.BEDGVFeldZuordnungUnten);
            this.HGpEinstellungen.Panel.Controls.Add(this.PanelFeldzuordnungSpeichern);
            this.HGpEinstellungen.Panel.Controls.Add(this.PanelFeldzuordnungLaden);
            this.HGpEinstellungen.Panel.Controls.Add(this.BEDGVFeldZuordnungOben);
            this.HGpEinstellungen.Panel.Controls.Add(this.DGVFeldZuordnung);
            this.HGpEinstellungen.Size = new System.Drawing.Size(368, 332);
            this.HGpEinstellungen.TabIndex = 0;
            this.HGpEinstellungen.ValuesPrimary.Heading = "2. Felderzuordnung";
            this.HGpEinstellungen.ValuesPrimary.Image = null;
            // 
            // BEDGVFeldZuordnungUnten
            // 
            this.BEDGVFeldZuordnungUnten.BorderStyle = PaletteBorderStyle.HeaderPrimary;
            this.BEDGVFeldZuordnungUnten.Location = new System.Drawing.Point(61, 84);
            this.BEDGVFeldZuordnungUnten.Name = "BEDGVFeldZuordnungUnten";
            this.BEDGVFeldZuordnungUnten.Size = new System.Drawing.Size(50, 1);
            this.BEDGVFeldZuordnungUnten.TabIndex = 9;
            this.BEDGVFeldZuordnungUnten.TabStop = false;
            this.BEDGVFeldZuordnungUnten.Text = "okBorderEdge1";
            // 
            // PanelFeldzuordnungSpeichern
            // 
            this.PanelFeldzuordnungSpeichern.Controls.Add(this.HaekchenInfo);
            this.PanelFeldzuordnungSpeichern.Controls.Add(this.VerleichLbl);
            this.PanelFeldzuordnungSpeichern.Controls.Add(this.BtnSaveMapping);
            this.PanelFeldzuordnungSpeichern.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.PanelFeldzuordnungSpeichern.Location = new System.Drawing.Point(0, 229);
            this.PanelFeldzuordnungSpeichern.Name = "PanelFeldzuordnungSpeichern";
            this.PanelFeldzuordnungSpeichern.Size = new System.Drawing.Size(366, 77);
            this.PanelFeldzuordnungSpeichern.StateCommon.Color1 = System.Drawing.Color.WhiteSmoke;
            this.PanelFeldzuordnungSpeichern.TabIndex = 10;
            // 
            // HaekchenInfo
            // 
            this.HaekchenInfo.ButtonStyle = ButtonStyle.LowProfile;
            this.HaekchenInfo.Location = new System.Drawing.Point(17, 40);
            this.HaekchenInfo.Name = "HaekchenInfo";
            this.HaekchenInfo.Size = new System.Drawing.Size(25, 25);
            this.HaekchenInfo.TabIndex = 7;
            this.HaekchenInfo.TabStop = false;
            this.HaekchenInfo.Values.Text = ". . .";
            // 
            // VerleichLbl
            // 
            this.VerleichLbl.BackColor = System.Drawing.Color.Transparent;
            this.VerleichLbl.Location = new System.Drawing.Point(14, 8);
            this.VerleichLbl.Name = "VerleichLbl";
            this.VerleichLbl.Size = new System.Drawing.Size(349, 27);
            this.VerleichLbl.TabIndex = 6;
            this.VerleichLbl.Text = "(*) nach den mit Häkchen gekennzeichneten Verknüpfungen wird auf Gleichheit zu schon bestehenden Daten geprüft.";
            this.VerleichLbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // BtnSaveMapping
            // 
            this.BtnSaveMapping.ButtonStyle = ButtonStyle.LowProfile;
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
            this.CmdSaveMapping.ShortcutKeys = System.Windows.Forms.Keys.None;
            this.CmdSaveMapping.Text = "Zuordnung speichern...";
            this.CmdSaveMapping.TextLine1 = "";
            this.CmdSaveMapping.TextLine2 = "";
            // 
            // PanelFeldzuordnungLaden
            // 
            this.PanelFeldzuordnungLaden.Controls.Add(this.BtnLoadMapping);
            this.PanelFeldzuordnungLaden.Dock = System.Windows.Forms.DockStyle.Top;
            this.PanelFeldzuordnungLaden.Location = new System.Drawing.Point(0, 0);
            this.PanelFeldzuordnungLaden.Name = "PanelFeldzuordnungLaden";
            this.PanelFeldzuordnungLaden.Size = new System.Drawing.Size(366, 40);
            this.PanelFeldzuordnungLaden.StateCommon.Color1 = System.Drawing.Color.WhiteSmoke;
            this.PanelFeldzuordnungLaden.TabIndex = 0;
            // 
            // BtnLoadMapping
            // 
            this.BtnLoadMapping.ButtonStyle = ButtonStyle.LowProfile;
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
            this.CmdLoadMapping.ShortcutKeys = System.Windows.Forms.Keys.None;
            this.CmdLoadMapping.Text = "Zuordnung laden...";
            this.CmdLoadMapping.TextLine1 = "";
            this.CmdLoadMapping.TextLine2 = "";
            // 
            // BEDGVFeldZuordnungOben
            // 
            this.BEDGVFeldZuordnungOben.BorderStyle = PaletteBorderStyle.HeaderPrimary;
            this.BEDGVFeldZuordnungOben.Location = new System.Drawing.Point(61, 60);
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
            this.DGVFeldZuordnung.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGVFeldZuordnung.DrawInfoNoData = false;
            this.DGVFeldZuordnung.Location = new System.Drawing.Point(161, 60);
            this.DGVFeldZuordnung.MultiSelect = false;
            this.DGVFeldZuordnung.Name = "DGVFeldZuordnung";
            this.DGVFeldZuordnung.NonSortableMode = false;
            this.DGVFeldZuordnung.RowHeadersVisible = false;
            this.DGVFeldZuordnung.RowHeadersWidth = 20;
            this.DGVFeldZuordnung.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.DGVFeldZuordnung.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGVFeldZuordnung.ShowCellErrors = false;
            this.DGVFeldZuordnung.Size = new System.Drawing.Size(162, 98);
            this.DGVFeldZuordnung.TabIndex = 0;
            // 
            // OFD
            // 
            this.OFD.FileName = "openFileDialog1";
            // 
            // ImportPersonen
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(1008, 730);
            this.ContentAreaFixedSize = false;
            this.CreateTabPagesMenu = false;
            this.MaskViewMode = Wo5MaskOnlyInputWindow.ViewMode.Fill;
            this.Name = "ImportPersonen";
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

        private OKSplitContainer SplitContainer1;
        private OKHeaderGroupForMask HGpImportDaten;
        /// <summary>
        /// Shows the loaded source rows. BindSession moves the check and group columns to the
        /// front.
        /// </summary>
        private OKGrid DGVImportDaten;
        private OKHeaderGroupForMask HGpEinstellungen;
        private OpenFileDialog OFD;
        /// <summary>
        /// The mapping grid, bound by the mapping binder that Create builds.
        /// </summary>
        private OKGrid DGVFeldZuordnung;
        private OKBorderEdge BEDGVImportDatenTop;
        private OKBorderEdge BEDGVFeldZuordnungOben;
        private OKPanel PanelOpenImportFile;
        private OKButton BtnLoadExcelFile;
        private System.Windows.Forms.Label LblOeffnen;
        private OKButton BtnLoadMapping;
        /// <summary>
        /// Both mapping commands are passed to the mapping binder in Create.
        /// </summary>
        private OKCommand CmdSaveMapping;
        private OKCommand CmdLoadMapping;
        private OKHeaderGroupForMask HGpImport;
        private OKBorderEdge okBorderEdge1;
        private OKPanel PanelStartImportVorgang;
        private OKPanel PanelFeldzuordnungLaden;
        private OKCommand CmdHaeckchenSetzen;
        private OKCommand CmdHaeckchenEntfernen;
        private KryptonContextMenuHeading Heading_Haekchen;
        private KryptonContextMenuItem MenuItem_Setzen;
        private KryptonContextMenuItem MenuItem_Entfernen;
        /// <summary>
        /// Its SelectedValue decides both the csvFormat value and the definition passed to the CSV
        /// reader.
        /// </summary>
        private OKCombobox CbxCSVDelimiter;
        private OKCheckBox ChFirstRowContainsFieldlNames;
        private Label LblCSVFormat;
        private GroupBox GrpImportFile;
        private GroupBox GrpCSV;
        private OKTextboxLight InfoSourceFile;
        private OKRadioButton RbSourceFileEXCEL;
        private OKRadioButton RbSourceFileCSV;
        private OKBorderEdge BEDGVFeldZuordnungUnten;
        private OKPanel PanelFeldzuordnungSpeichern;
        private OKButton BtnSaveMapping;
        private GroupBox GrpGruppenZuordnung;
        private Label label1;
        /// <summary>
        /// Its checked items are read and restored by the helper as group IDs.
        /// </summary>
        private OKCheckListBox ClbPersonGruppen;
        private GroupBox GrpImport;
        private OKCheckBox ChNichtVorhandeneDatenAnlegen;
        private OKCheckBox ChBestehendeDatenAktualisieren;
        private Label LblImportvorgang;
        private OKButton BtnImportStarten;
        private Label VerleichLbl;
        private OKButton HaekchenInfo;
        #endregion




        /// <summary>
        /// Connects the form to the generic import helper. It supplies the person session, the
        /// WinForms mapping binding and the person worker, and overrides the hooks that bind data
        /// to the form and carry the form's settings into the session.
        /// </summary>
        class PersonImportHelper : ImportHelper<PersonImportSession, ImportMappingGUIBinding_WinForms, PersonImportWorker>
        {
            /// <summary>
            /// The owning form, used to reach its grids, checkboxes and group list.
            /// </summary>
            private ImportPersonen GUI;




            /// <summary>
            /// Found in BindSession as the last column of the import grid.
            /// </summary>
            private DataGridViewColumn DGVCol_Group;
            /// <summary>
            /// Found in BindSession as the next-to-last column of the import grid.
            /// </summary>
            private DataGridViewColumn DGVCol_Check;


            /// <summary>
            /// Wraps the base import so the import grid's list notifications are paused for its
            /// whole length.
            /// </summary>
            public override bool ImportIntoDb(bool showFeedback)
            {
                // List-change events of the import grid are paused during the import so row
                // updates do not repaint per row. They are resumed in finally even on failure.
                GUI.DGVImportDaten.DataSource.SuspendListChangedEvents();
                try
                {
                    // Feedback is always shown, whatever value is passed in.
                    return base.ImportIntoDb(true);
                }
                finally
                {
                    GUI.DGVImportDaten.DataSource.ResumeListChangedEvents();
                }
            }


            /// <summary>
            /// Builds the session on a target access made from the form's ImportSession and
            /// database manager. It then builds the binder on the mapping grid and commands and a
            /// worker sharing that session.
            /// </summary>
            public static PersonImportHelper Create(ImportPersonen GUI)
            {
                // This depends on GUI.ImportSession and GUI.ObjectBag being set, which OnShown
                // does first.
                var session = new PersonImportSession(new TargetAccess_Wo5Db(GUI.ImportSession, GUI.ObjectBag.DataBaseManager, ".PersImport"));
                var mappingSessionBinder = new ImportMappingGUIBinding_WinForms(GUI.DGVFeldZuordnung, GUI.CmdLoadMapping, GUI.CmdSaveMapping);
                // The worker is given the same session object that the helper receives.
                var worker = new PersonImportWorker(session);

                return new PersonImportHelper(GUI, session, mappingSessionBinder, worker);
            }

            /// <summary>
            /// Private, so Create is the only way to build a helper.
            /// </summary>
            private PersonImportHelper(ImportPersonen GUI, PersonImportSession Session, ImportMappingGUIBinding_WinForms MappingBinder, PersonImportWorker Worker)
                : base(Session, MappingBinder, Worker)
            {
                this.GUI = GUI;
            }

            /// <summary>
            /// Shows the session's import data in the import grid, puts the check and group columns
            /// first, shows the source name and binds the group list.
            /// </summary>
            protected override void BindSession()
            {
                // Binding first is required, because the column lookups below read the columns
                // this creates.
                GUI.AttachDataToGrid(base.Session.ImportDataSet, GUI.DGVImportDaten);
            

                // The last two grid columns are taken to be the group column and then the check
                // column, counting from the end. Both are moved to DisplayIndex 0, group first and
                // check second, so the check column ends up first and the group column second.
                DGVCol_Group = GUI.DGVImportDaten.Columns[GUI.DGVImportDaten.Columns.Count - 1];
                DGVCol_Group.DisplayIndex = 0;
                // This column has to be moved after the group column. Moving it first would leave
                // the group column in front.
                DGVCol_Check = GUI.DGVImportDaten.Columns[GUI.DGVImportDaten.Columns.Count - 2];
                DGVCol_Check.DisplayIndex = 0;
                // Only the check column sizes itself to its content.
                DGVCol_Check.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
                // The field shows the source the reader loaded last.
                GUI.InfoSourceFile.Text = base.ImportReader.DisplayLastSource;

                // Group choices come from the session, so the list is rebound every time a session
                // is bound.
                GUI.ClbPersonGruppen.DataSource = base.Session.GruppenView;
                // The display member is set after the data source, both taken from the session.
                GUI.ClbPersonGruppen.DisplayMember = base.Session.GruppenBS_DisplayMember;
            }


            protected override void BindFilterAndSorting()
            {
                // The session takes the import grid's current filter and sort, so the import uses
                // the same rows and order that the grid shows.
                base.Session.CustomSourceFilter = GUI.DGVImportDaten.DataSource.Filter;
                base.Session.SourceSort = GUI.DGVImportDaten.DataSource.Sort;
                // The currently checked groups are copied as an ID array.
                base.Session.SelectedGroupIDs = this.GetSelectedGroupIDs();

                // The price group is always 1 for person imports.
                base.Session.Preisgruppe = 1;


                // The sync mode is set anew from both checkboxes. Each checkbox adds its own
                // flag, for example both checked gives Update | Create. The click handler rejects
                // the case where neither box is checked before this runs.
                base.Session.SynchronizationMode = (GUI.ChBestehendeDatenAktualisieren.Checked ? ImportSyncType.SynchronizeMatchedData : ImportSyncType.None)
                    | (GUI.ChNichtVorhandeneDatenAnlegen.Checked ? ImportSyncType.AddUnmatchedData : ImportSyncType.None);
            }

            /// <summary>
            /// The group selection is read before the base reset and written back afterwards, so
            /// the user's group choice survives reuse of the import.
            /// </summary>
            protected override bool ResetImportForReuse()
            {
                // IDs are read before the base reset in case the reset changes the list.
                int[] selected = GetSelectedGroupIDs();
                var result = base.ResetImportForReuse();
                SetSelectedGroupIDs(selected);
                return result;
            }

            /// <summary>
            /// Checks exactly the list items whose key is in GroupIDs and unchecks all others. For
            /// example, IDs [3, 7] over items keyed 7, 5, 3 check the first item, uncheck the
            /// second and check the third.
            /// </summary>
            private void SetSelectedGroupIDs(int[] GroupIDs)
            {
                List<int> Ids = new List<int>(GroupIDs);

                // Layout is suspended while items are checked and resumed with a layout pass in
                // finally.
                GUI.ClbPersonGruppen.SuspendLayout();
                try
                {
                    for (int i = 0; i < GUI.ClbPersonGruppen.Items.Count; i++)
                    {
                        var item = (DataRowView)GUI.ClbPersonGruppen.Items[i];
                        DataRow DR = item.Row;
                        // Groups are matched by the first primary-key column cast to int. The key
                        // must therefore be a single int column, or the cast throws.
                        int index = Ids.FindIndex(a => (int)DR[DR.Table.PrimaryKey[0]] == a);
                        bool check = index > -1;
                        // Removing the matched ID means each ID checks at most one list item.
                        // Every other item is explicitly unchecked.
                        if (check)
                            Ids.RemoveAt(index);
                        GUI.ClbPersonGruppen.SetItemChecked(i, check);
                    }
                }
                finally
                {
                    GUI.ClbPersonGruppen.ResumeLayout(true);
                }
            }

            /// <summary>
            /// Returns the keys of the checked group items in list order.
            /// </summary>
            private int[] GetSelectedGroupIDs()
            {
                List<int> GroupIDs = new List<int>();
                // Only checked items are collected. With nothing checked the result is an empty
                // array, not null.
                foreach (int i in GUI.ClbPersonGruppen.CheckedIndices)
                {
                    DataRow DR = ((DataRowView)GUI.ClbPersonGruppen.Items[i]).Row;
                    // Uses the same first-key int cast as SetSelectedGroupIDs, so the IDs
                    // round-trip between the two methods.
                    GroupIDs.Add((int)DR[DR.Table.PrimaryKey[0]]);
                }
                return GroupIDs.ToArray();
            }
        }
    }
}
