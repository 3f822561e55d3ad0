/*
 * Shows a settings window in which each entry of a list owns a table of assignments that is edited
 * in a grid and saved when the window closes. OnLoad builds the entries from the configuration
 * manager and the persisted global settings, runs the automatic assignment if the facade asks for
 * it, and binds the entries to the list. Selecting an entry binds its table to the grid. The edit
 * button, the clear button and double clicks then change the bound DataRows in memory only.
 * OnSaveOnExit stores every entry and adjusts the templates in one transaction, while the menu
 * checkbox writes its global setting at once.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Krypton.Navigator;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.OfficeKit.Plugin;
using static IxvoTia.OfficeKit.UserAccessRights;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUITools;
using OF.Zugferd.Settings;

namespace OF.Zugferd
{
    /// <summary>
    /// Plugin menu metadata: the window is listed in the Grundeinstellungen menu category under
    /// scope Allgemein with the Edit access right.
    /// </summary>
    [MenuListedPluginExtAttribute("KIT", "ZUGFeRD", "Grundeinstellung", "Grundeinstellungen", "ZUGFeRD", "Verwalten Sie Einstellungen zu ZUGFeRD.", "#270EE2", MenuCategorys.Grundeinstellungen, "ZUGFeRD-Einstellungen", "KIT2.0001", StandardScopes.Allgemein, IxvoTia.OfficeKit.UserAccessRights.Right.Edit, "", false)]
    public sealed class ZUGFeRDSettings : Wo5MaskOnlyInputWindow
    {
        /// <summary>
        /// Pixel height of the lower part of the detail split; AdjustLayout_Auswahlbox uses it both
        /// for the splitter position and for centring the button panel.
        /// </summary>
        private const int cMinButtonBarHeight = 46;
        /// <summary>
        /// Colour style built from PluginColor in CustomSettings; this form owns it and releases it
        /// in Dispose.
        /// </summary>
        private IxvoTia.OfficeKit.Krypton.Toolkit.PluginColorStyle PCS;
        /// <summary>
        /// True while cbxZUGFeRDzeigen_Refresh sets the checkbox in code, so the CheckedChanged
        /// handler can tell code changes from user clicks.
        /// </summary>
        private bool isInsideRefresh;
        private ContextMenuCreationHelper CMCHelper = new ContextMenuCreationHelper();
        /// <summary>
        /// Null until OnLoad fills it; the list binding, both automatic-setup handlers and the save
        /// loop all work on this same array.
        /// </summary>
        private SettingsContextItem[] items;

        private IContainer components;
        private OKSplitContainer SplitContainer1;
        private OKHeaderGroupForMask HGpEinstellungen;
        private OKHeaderGroupForMask HGpErweiterteEinstellungen;
        private OKHeaderGroupForMask HGpEinstellungenInfo;
        private OKListBox ListEinheiten_Codes;
        private OKGrid DGV_Details;
        private OKSplitContainer okSplitContainer1;
        private OKPanel PanelButtonDetailMode;
        private KryptonButton ButtonEdit;
        private KryptonButton ButtonZuordnungAufheben;
        private KryptonButton ButtonAutoEinstellungen;
        private KryptonButton ButtonAutoEinstellungenAll;
        private OKCheckBox cbxZUGFeRDzeigen;

        public ZUGFeRDSettings()
            : base()
        {
            // Layout stays suspended across InitializeComponent and the scaling setup, and
            // ResumeLayout(false) ends it without forcing an immediate layout pass.
            SuspendLayout();
            InitializeComponent();
            // resize to fit into dpi settings
            AutoScaleDimensions = new SizeF(96F, 96F);
            // Set after InitializeComponent because the designer code sets AutoScaleMode to
            // Inherit, and this setting has to replace it.
            AutoScaleMode = AutoScaleMode.Dpi;
            ResumeLayout(false);
        }

        protected override void CustomSettings()
        {
            // The base settings run first, so PluginColor is read only after the base class has
            // handled it.
            base.CustomSettings();

            // Set correct color scheme                
            PCS = new PluginColorStyle(PluginColor);

            StyleHelper.ActiveStyle(HGpErweiterteEinstellungen, PCS);
            StyleHelper.ActiveStyle(HGpEinstellungen, PCS);
            StyleHelper.ActiveStyle(HGpEinstellungenInfo, PCS);
            StyleHelper.ActiveStyle(DGV_Details, PCS);
            StyleHelper.ActiveStyle(ListEinheiten_Codes, PCS);

            PanelButtonDetailMode.StateCommon.ColorStyle = PaletteColorStyle.Solid;
            PanelButtonDetailMode.StateCommon.Color1 = Wo5Colors.DetailFormBackColor;

            okSplitContainer1.Panel2.StateCommon.ColorStyle = PaletteColorStyle.Solid;
            okSplitContainer1.Panel2.StateCommon.Color1 = Wo5Colors.DetailFormBackColor;

            // Only the four button handlers are attached here; the list and checkbox handlers are
            // attached in InitializeComponent.
            ButtonEdit.Click += ButtonEdit_Click;
            ButtonZuordnungAufheben.Click += ButtonZuordnungAufheben_Click;
            ButtonAutoEinstellungen.Click += ButtonAutoEinstellungen_Click;
            ButtonAutoEinstellungenAll.Click += ButtonAutoEinstellungenAll_Click;
        }

        /// <summary>
        /// Runs the automatic assignment over every loaded entry; a failure reports the facade's
        /// info text in the context area, and only success shows a confirmation box.
        /// </summary>
        private void ButtonAutoEinstellungenAll_Click(object sender, EventArgs e)
        {
            string info;
            if (!ZUGFeRDSettingsFacade.DoAutoSettingsFor(items, out info))
            {
                ContextInformation = info;
            }
            else
            {
                MessageBox.Show("Die ZUGFeRD Zuordnungen wurden gesetzt.", "ZUGFeRD", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Same as the handler above but limited to the entry selected in the list, and success
        /// produces no message.
        /// </summary>
        private void ButtonAutoEinstellungen_Click(object sender, EventArgs e)
        {
            var item = (SettingsContextItem)ListEinheiten_Codes.SelectedItem;
            string info;
            if (!ZUGFeRDSettingsFacade.DoAutoSettingsFor(new SettingsContextItem[] { item }, out info))
            {
                ContextInformation = info;
            }
        }

        protected override void HandleConfigIdFsOnInitialization()
        {
            base.HandleConfigIdFsOnInitialization();

            AdjustLayout_Auswahlbox();

            SetGridLayout(DGV_Details, GridAppearance.SettingsEditable);
            // A single full-row selection matches the edit and clear handlers, which act on the
            // one row given by CurrentCellAddress.Y.
            DGV_Details.MultiSelect = false;
            DGV_Details.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

            DGV_Details.ShowCellToolTips = true;

            // Double clicks go through DGV_Details_CellDoubleClick, which ButtonEdit_Click also
            // calls directly.
            DGV_Details.CellDoubleClick += DGV_Details_CellDoubleClick;
        }

        protected override void InitializeNavigation()
        {
            InitializeNavigation(OkPanelButtonBar, OkButtonClose);
            // Tab order starts at the close button, the only navigation button passed in.
            OkButtonClose.TabIndex = 0;
        }

        protected override void OnLoad(EventArgs e)
        {
            // Entries are created and, if required, auto-configured before the list is bound, so
            // the first grid fill already shows any automatic assignments.
            base.OnLoad(e);

            // load all items
            items = ZUGFeRDSettingsFacade.CreateSettingsContextItems(ObjectBag.ConfiguratonManager, PersistedGlobalSettings.Settings);

            // do the automatic setup if needed
            if (ZUGFeRDSettingsFacade.AreAutoSettingsRequired())
            {
                // Trace entry and exit lines bracket the automatic setup so its result can be
                // followed in the trace output.
                System.Diagnostics.Trace.TraceInformation("IN ZUGFeRD.DoAutoSettingsFor()");
                string info;
                if (!ZUGFeRDSettingsFacade.DoAutoSettingsFor(items, out info))
                {
                    ContextInformation = info;
                }
                // info may be null on success, so NULL is logged in its place.
                System.Diagnostics.Trace.TraceInformation("OUT ZUGFeRD.DoAutoSettingsFor() -> {0}", (info != null) ? info : "NULL");
            }

            // Setting DataSource selects the first item and raises SelectedIndexChanged, which
            // fills the grid.
            ListEinheiten_Codes.DataSource = items;
            // Set after DataSource, so each list row shows the entry's Titel property.
            ListEinheiten_Codes.DisplayMember = "Titel";

            // initialize dependent on current license state
            cbxZUGFeRDzeigen_Refresh();

        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
        }

        private void AdjustLayout_Auswahlbox()
        {
            // The try/finally keeps layout from staying suspended if a step throws, and
            // ResumeLayout(true) then applies the pending changes at once.
            SuspendLayout();

            try
            {
                // The button panel is made visible and brought to the top of its panel before its
                // position is calculated.
                PanelButtonDetailMode.Visible = true;
                PanelButtonDetailMode.BringToFront();
                // The splitter must be unlocked first so its distance can be changed, and it is
                // locked again afterwards.
                okSplitContainer1.IsSplitterFixed = false;
                // The lower panel keeps exactly cMinButtonBarHeight pixels for the buttons. With
                // the designer height of 571 the splitter sits at 525.
                okSplitContainer1.SplitterDistance = okSplitContainer1.Height - cMinButtonBarHeight;
                // Fixing Panel2 keeps the button bar at its height when the window is resized, and
                // the grid above takes the change.
                okSplitContainer1.FixedPanel = FixedPanel.Panel2;
                okSplitContainer1.IsSplitterFixed = true;

                // This centres the button panel vertically in the bar: (46 - 27) / 2 = 9.5,
                // truncated to 9.
                int distanceFromTop = (int)((cMinButtonBarHeight - PanelButtonDetailMode.Height) / (double)2);
                // Only Top is set; the horizontal position stays at the designer value.
                PanelButtonDetailMode.Top = distanceFromTop;
            }
            finally
            {
                ResumeLayout(true);
            }
        }

        protected override void OnSaveOnExit(FormClosingEventArgs e)
        {
            // The base handler runs first and may already have set Cancel, which is checked next.
            base.OnSaveOnExit(e);

            // Saving runs only when the base save did not cancel the close and the dialog was not
            // cancelled; otherwise nothing is written and no transaction is opened.
            if (!e.Cancel && DialogResult != DialogResult.Cancel)
            {
                // The using block disposes the database access after Close has run in the finally.
                using (IDbAccessHelpers db = DbManager.CreateMainDbAccess("ZF_Store"))
                {
                    bool errorDuringSave = false;
                    // The result of Open is handed back to Close, so the connection is closed here
                    // only in the way Open reported.
                    bool Wo5 = db.Open();
                    // All Store calls and the template adjustment share this one transaction.
                    db.OpenTransaction();
                    try
                    {
                        // Entries are stored in list order, each from its own table.
                        foreach (SettingsContextItem item in items)
                        {
                            if (!item.Store(db))
                            {
                                // Setting Cancel keeps the window open after a failed store so the
                                // user can correct the mapping and try again.
                                e.Cancel = true;
                                MessageBox.Show(item.Titel + " kann nicht gespeichert werden!", "Fehler beim Speichern", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                errorDuringSave = true;
                                // The loop stops at the first failure, so later entries are not
                                // attempted, and the message names only the failing one.
                                break;
                            }
                        }

                        // Templates are adjusted inside the same transaction, so they are rolled
                        // back together with the mappings if anything fails.
                        if (!errorDuringSave)
                        {
                            // The flag is set before the call and cleared only after it returns,
                            // so an exception thrown inside AdjustVorgangTemplates leaves it true
                            // and the finally rolls back.
                            errorDuringSave = true;
                            AdjustVorgangTemplates(db);
                            errorDuringSave = false;
                        }
                    }
                    finally
                    {
                        // Commits only when no item failed and nothing else set Cancel; a single
                        // failed Store rolls back every mapping written before it, so the database
                        // never holds a partial set.
                        db.CloseTransaction(!e.Cancel && !errorDuringSave);
                        db.Close(Wo5);
                    }
                }
            }
        }

        /// <summary>
        /// Runs inside the save transaction and receives its open database access from
        /// OnSaveOnExit.
        /// </summary>
        private void AdjustVorgangTemplates(IDbAccessHelpers db)
        {
            // Templates are adjusted only while the menu entries are shown; the info and details
            // outputs are not used here.
            if (cbxZUGFeRDzeigen.Checked)
            {
                string info;
                string details;
                ZUGFeRDSettingsFacade.AdjustVorgangTemplates(db, out info, out details);
            }
        }

        /// <summary>
        /// Rebinds the grid every time the list selection changes, using a fresh binding source
        /// over the selected entry's table, so grid edits go into that entry's rows.
        /// </summary>
        private void okListBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            var item = (SettingsContextItem)ListEinheiten_Codes.SelectedItem;
            var bindingSource = new OKBindingSource(item.Table, "");
            // Rows marked as deleted stay in the table so they are still saved, but they are
            // hidden from the grid.
            bindingSource.Filter = "[_Geloescht] <> true";
            DGV_Details.DataSource = bindingSource;
            // Columns are bound after the new source is set, and the edit column indexes are read
            // only from the columns this produces.
            DGV_Details.DoOfficeKitColumnBinding();

            // Indexes are grid column indexes, as the handlers below use them with
            // DGV_Details.Columns.
            int[] indexes = item.GetEditColumnIndex(DGV_Details);
            foreach (var index in indexes)
            {
                // Edit columns take up the remaining grid width so the assigned codes stay
                // readable.
                DGV_Details.Columns[index].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            }
        }

        private void ButtonEdit_Click(object sender, EventArgs e)
        {
            // Runs only with a bound, non-empty grid and a current row; otherwise the click does
            // nothing.
            if (DGV_Details.DataSource != null && DGV_Details.DataSource.Count > 0 && DGV_Details.DataSource.Position >= 0)
            {
                var item = (SettingsContextItem)ListEinheiten_Codes.SelectedItem;
                int[] indexes = item.GetEditColumnIndex(DGV_Details);
                // Example: with edit columns {3, 5} and the current cell in row 2, column 0, the
                // call below receives ColumnIndex 3 and RowIndex 2.
                if (indexes.Length > 0)
                {
                    // The first edit column is the target, whichever cell is current, so Edit
                    // behaves like a double click on that column.
                    DGV_Details_CellDoubleClick(sender, new DataGridViewCellEventArgs(indexes[0], DGV_Details.CurrentCellAddress.Y));
                }
            }
        }

        private void ButtonZuordnungAufheben_Click(object sender, EventArgs e)
        {
            if (DGV_Details.DataSource != null && DGV_Details.DataSource.Count > 0 && DGV_Details.DataSource.Position >= 0)
            {
                // The wait cursor is restored in the finally even if a column lookup throws.
                Cursor.Current = Cursors.WaitCursor;
                try
                {
                    // The DataTable behind the binding source; its columns are needed to write
                    // into the DataRow.
                    var table = DGV_Details.DataSource.GetAttachedDataTable();
                    var item = (SettingsContextItem)ListEinheiten_Codes.SelectedItem;
                    int[] indexes = item.GetEditColumnIndex(DGV_Details);
                    // CurrentCellAddress.Y is the grid row index, which is turned into the bound
                    // DataRow here.
                    var row = DGV_Details.DataSource.GetDataRow(DGV_Details.CurrentCellAddress.Y);

                    // Am selektierten Eintrag die Zuordnung aufheben
                    foreach (var index in indexes)
                    {
                        var col = DGV_Details.Columns[index];
                        // Mapping through DataPropertyName writes to the bound table column
                        // whatever the grid column's position.
                        var colDB = table.Columns[col.DataPropertyName];
                        // Clearing writes DBNull into every edit column of the row; the change is
                        // stored only when the window is saved.
                        row[colDB] = DBNull.Value;
                    }
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }
        }

        private void DGV_Details_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header clicks report a column or row index of -1 and are ignored.
            if (e.ColumnIndex < 0 || e.RowIndex < 0)
            {
                return;
            }

            Cursor.Current = Cursors.WaitCursor;
            try
            {
                // Both the entry and the table are read at click time, so they follow the current
                // list selection.
                var item = (SettingsContextItem)ListEinheiten_Codes.SelectedItem;
                var table = DGV_Details.DataSource.GetAttachedDataTable();

                int[] indexes = item.GetEditColumnIndex(DGV_Details);
                // Without any edit column the clicked column is edited instead.
                int index1 = (indexes == null || indexes.Length == 0) ? e.ColumnIndex : indexes[0];

                var Column = DGV_Details.Columns[index1];
                var columnDB = table.Columns[Column.DataPropertyName];

                // The grid row index is turned into its DataRow through the binding source,
                // because the filter on _Geloescht makes grid row numbers differ from table row
                // numbers.
                var row = DGV_Details.DataSource.GetDataRow(e.RowIndex);

                // The entry decides how the new value is chosen for this row and column and
                // returns it as a string.
                string value = item.Select(row, columnDB);
                // A null result means the selection was cancelled, so the existing value is kept.
                if (value != null)
                {
                    // The value goes into the DataRow only; it reaches the database when the
                    // window is saved.
                    row[columnDB] = value;
                }
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void cbxZUGFeRDzeigen_CheckedChanged(object sender, EventArgs e)
        {
            // Changes made by cbxZUGFeRDzeigen_Refresh must not be written back as a user choice;
            // the flag suppresses the setting write while the box is set in code.
            if (isInsideRefresh) return;

            // The menu setting is stored as 2 for shown and 0 for hidden, and the persisted
            // settings are then refreshed from the configuration manager.
            ObjectBag.ConfiguratonManager.SetSetting(SettingsManager.GlobalSetting.ZUGFeRD_MenuesZeigen, cbxZUGFeRDzeigen.Checked ? 2 : 0);
            // Replacing PersistedGlobalSettings.Settings lets cbxZUGFeRDzeigen_Refresh, which
            // reads it, see the new value.
            PersistedGlobalSettings.Settings = ObjectBag.ConfiguratonManager.Settings;
        }

        private void cbxZUGFeRDzeigen_Refresh()
        {
            // The previous flag value is saved and restored instead of set to false, so a nested
            // refresh does not clear the guard of an outer one.
            bool isInside = isInsideRefresh;
            isInsideRefresh = true;

            try
            {
                // Setting Checked here raises CheckedChanged, which returns early because
                // isInsideRefresh is true.
                cbxZUGFeRDzeigen.Checked = AddonLicense.ShouldBeShown(PersistedGlobalSettings.Settings, SettingsManager.GlobalSetting.ZUGFeRD_MenuesZeigen, "OF.PL.ZUGFeRD");

                // The license is looked up under the same key that is passed to ShouldBeShown
                // above.
                var addonLicense = PrincipalAccess.GetValidAddonLicense("OF.PL.ZUGFeRD");

                // The box stays editable only while there is no valid add-on license; with a valid
                // license the shown state is fixed.
                cbxZUGFeRDzeigen.Enabled = (addonLicense == null || !addonLicense.IsValid);
            }
            finally
            {
                isInsideRefresh = isInside;
            }
        }

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // PCS is created in CustomSettings and is set to null after disposing, so a second
                // Dispose call does nothing.
                if (PCS != null)
                {
                    PCS.Dispose();
                    PCS = null;
                }
                // The designer container is disposed together with the form's own colour style.
                if (components != null)
                {
                    components.Dispose();
                }
            }
            // The base disposal runs last, after this form's own resources are released.
            base.Dispose(disposing);
        }
        #endregion

        #region Designer
        /// <summary>
        /// Designer layout: the left split panel holds the entry list above the extended settings
        /// group with the checkbox and both automatic-setup buttons, and the right panel holds the
        /// grid above the fixed button bar. The list's SelectedIndexChanged and the checkbox's
        /// CheckedChanged handlers are attached here, and ButtonAutoEinstellungen is created
        /// hidden.
        /// </summary>
        private void InitializeComponent()
        {
            SplitContainer1 = new OKSplitContainer();
            HGpEinstellungenInfo = new OKHeaderGroupForMask();
            ListEinheiten_Codes = new OKListBox();
            HGpErweiterteEinstellungen = new OKHeaderGroupForMask();
            HGpEinstellungen = new OKHeaderGroupForMask();
            okSplitContainer1 = new OKSplitContainer();
            DGV_Details = new OKGrid();
            PanelButtonDetailMode = new OKPanel();
            ButtonZuordnungAufheben = new KryptonButton();
            ButtonEdit = new KryptonButton();
            ButtonAutoEinstellungen = new KryptonButton();
            ButtonAutoEinstellungenAll = new KryptonButton();
            cbxZUGFeRDzeigen = new OKCheckBox();
            ((ISupportInitialize)OkNavigatorContent).BeginInit();
            OkNavigatorContent.SuspendLayout();
            ((ISupportInitialize)OkPanelContent).BeginInit();
            OkPanelContent.SuspendLayout();
            ((ISupportInitialize)OkHeaderGroupMain).BeginInit();
            ((ISupportInitialize)OkHeaderGroupMain.Panel).BeginInit();
            OkHeaderGroupMain.Panel.SuspendLayout();
            OkHeaderGroupMain.SuspendLayout();
            ((ISupportInitialize)OkPanelButtonBar).BeginInit();
            OkPanelButtonBar.SuspendLayout();
            ((ISupportInitialize)SplitContainer1).BeginInit();
            ((ISupportInitialize)SplitContainer1.Panel1).BeginInit();
            SplitContainer1.Panel1.SuspendLayout();
            ((ISupportInitialize)SplitContainer1.Panel2).BeginInit();
            SplitContainer1.Panel2.SuspendLayout();
            SplitContainer1.SuspendLayout();
            ((ISupportInitialize)HGpEinstellungenInfo).BeginInit();
            ((ISupportInitialize)HGpEinstellungenInfo.Panel).BeginInit();
            HGpEinstellungenInfo.Panel.SuspendLayout();
            HGpEinstellungenInfo.SuspendLayout();
            ((ISupportInitialize)HGpErweiterteEinstellungen).BeginInit();
            ((ISupportInitialize)HGpErweiterteEinstellungen.Panel).BeginInit();
            HGpErweiterteEinstellungen.Panel.SuspendLayout();
            HGpErweiterteEinstellungen.SuspendLayout();
            ((ISupportInitialize)HGpEinstellungen).BeginInit();
            ((ISupportInitialize)HGpEinstellungen.Panel).BeginInit();
            HGpEinstellungen.Panel.SuspendLayout();
            HGpEinstellungen.SuspendLayout();
            ((ISupportInitialize)okSplitContainer1).BeginInit();
            ((ISupportInitialize)okSplitContainer1.Panel1).BeginInit();
            okSplitContainer1.Panel1.SuspendLayout();
            ((ISupportInitialize)okSplitContainer1.Panel2).BeginInit();
            okSplitContainer1.Panel2.SuspendLayout();
            okSplitContainer1.SuspendLayout();
            ((ISupportInitialize)DGV_Details).BeginInit();
            ((ISupportInitialize)PanelButtonDetailMode).BeginInit();
            PanelButtonDetailMode.SuspendLayout();
            SuspendLayout();
            // 
            // OkNavigatorContent
            // 
            OkNavigatorContent.Bar.BarFirstItemInset = 5;
            OkNavigatorContent.Bar.ItemMinimumSize = new Size(20, 33);
            OkNavigatorContent.Bar.TabBorderStyle = (TabBorderStyle)0;
            OkNavigatorContent.Bar.TabStyle = TabStyle.Dock;
            OkNavigatorContent.Button.ButtonDisplayLogic = ButtonDisplayLogic.None;
            OkNavigatorContent.Button.CloseButtonAction = CloseButtonAction.None;
            OkNavigatorContent.Button.CloseButtonDisplay = (ButtonDisplay)0;
            OkNavigatorContent.Group.GroupBackStyle = (PaletteBackStyle)45;
            OkNavigatorContent.Group.GroupBorderStyle = (PaletteBorderStyle)44;
            OkNavigatorContent.Size = new Size(895, 643);
            OkNavigatorContent.StateCommon.HeaderGroup.Border.DrawBorders = PaletteDrawBorders.Top;
            OkNavigatorContent.StateCommon.HeaderGroup.Border.Width = 1;
            // 
            // OkNavigatorControllerContent
            // 
            OkNavigatorControllerContent.Location = new Point(0, 647);
            OkNavigatorControllerContent.Size = new Size(903, 0);
            // 
            // OkPanelContent
            // 
            OkPanelContent.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            OkPanelContent.Controls.Add(SplitContainer1);
            OkPanelContent.Location = new Point(0, 0);
            OkPanelContent.PanelBackStyle = (PaletteBackStyle)52;
            OkPanelContent.Size = new Size(893, 642);
            // 
            // Wo5StatusBarMain
            // 
            Wo5StatusBarMain.Location = new Point(0, 705);
            // 
            // OkHeaderGroupMain
            // 
            OkHeaderGroupMain.Size = new Size(1008, 681);
            OkHeaderGroupMain.StateCommon.Back.Color1 = Color.FromArgb(237, 237, 237);
            OkHeaderGroupMain.StateCommon.Back.ColorStyle = PaletteColorStyle.Solid;
            OkHeaderGroupMain.StateCommon.Border.DrawBorders = PaletteDrawBorders.None;
            OkHeaderGroupMain.StateCommon.Border.Width = 1;
            OkHeaderGroupMain.StateCommon.HeaderPrimary.Border.DrawBorders = PaletteDrawBorders.None;
            OkHeaderGroupMain.StateCommon.HeaderPrimary.Border.Width = 1;
            OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.LongText.Color1 = Color.WhiteSmoke;
            OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.LongText.ColorStyle = PaletteColorStyle.Solid;
            OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.Padding = new Padding(-1, 7, -1, 5);
            OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.ShortText.Color1 = Color.White;
            OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.ShortText.Font = new Font("Microsoft Sans Serif", 15.75F);
            OkHeaderGroupMain.StateNormal.Border.DrawBorders = PaletteDrawBorders.None;
            OkHeaderGroupMain.StateNormal.HeaderPrimary.Border.DrawBorders = PaletteDrawBorders.None;
            OkHeaderGroupMain.ValuesPrimary.Description = "12.02.2008";
            OkHeaderGroupMain.ValuesPrimary.Heading = "... PluginTitle";
            OkHeaderGroupMain.ValuesPrimary.Image = null;
            OkHeaderGroupMain.ValuesSecondary.Heading = "";
            // 
            // OkBorderEdgeButtonBar
            // 
            OkBorderEdgeButtonBar.Location = new Point(897, 0);
            OkBorderEdgeButtonBar.Size = new Size(1, 642);
            // 
            // OkPanelButtonBar
            // 
            OkPanelButtonBar.Location = new Point(898, 0);
            OkPanelButtonBar.Size = new Size(110, 642);
            OkPanelButtonBar.TabIndex = 0;
            // 
            // standard buttons
            // 
            OkButtonSortSplit.Values.ExtraText = "Sortieren";
            OkButtonSortSplit.Values.Text = "";
            OkButtonSendSplit.Values.ExtraText = "Senden";
            OkButtonSendSplit.Values.Text = "";
            OkButtonExport.Values.ExtraText = "Exportieren";
            OkButtonExport.Values.Text = "";
            OkButtonCancel.Values.ExtraText = "Abbrechen";
            OkButtonCancel.Values.Text = "";
            OkButtonOK.Values.ExtraText = "OK";
            OkButtonOK.Values.Text = "";
            OkButtonOKSplit.Values.ExtraText = "OK";
            OkButtonOKSplit.Values.Text = "";
            OkButtonSettings.Values.ExtraText = "Einstellungen";
            OkButtonSettings.Values.Text = "";
            OkButtonFilterSplit.Values.ExtraText = "Filtern";
            OkButtonFilterSplit.Values.Text = "";
            OkButtonPrintSplit.Values.ExtraText = "Drucken";
            OkButtonPrintSplit.Values.Text = "";
            OkButtonNewSplit.Values.ExtraText = "Neu";
            OkButtonNewSplit.Values.Text = "";
            OkButtonPrint.Values.ExtraText = "Drucken";
            OkButtonPrint.Values.Text = "";
            OkButtonDelete.Values.ExtraText = "Löschen";
            OkButtonDelete.Values.Text = "";
            OkButtonEdit.Values.ExtraText = "Bearbeiten";
            OkButtonEdit.Values.Text = "";
            OkButtonNew.Values.ExtraText = "Neu";
            OkButtonNew.Values.Text = "";
            OkButtonClose.Values.ExtraText = "Schließen";
            OkButtonClose.Values.Text = "";
            // 
            // SplitContainer1
            // 
            SplitContainer1.Cursor = Cursors.Default;
            SplitContainer1.Dock = DockStyle.Fill;
            SplitContainer1.IsSplitterFixed = true;
            SplitContainer1.Location = new Point(0, 0);
            SplitContainer1.Name = "SplitContainer1";
            SplitContainer1.Panel1.Controls.Add(HGpEinstellungenInfo);
            SplitContainer1.Panel1.Controls.Add(HGpErweiterteEinstellungen);
            SplitContainer1.Panel1.Padding = new Padding(15, 15, 0, 15);
            SplitContainer1.Panel1.PanelBackStyle = (PaletteBackStyle)52;
            SplitContainer1.Panel2.Controls.Add(HGpEinstellungen);
            SplitContainer1.Panel2.Padding = new Padding(15);
            SplitContainer1.Panel2.PanelBackStyle = (PaletteBackStyle)52;
            SplitContainer1.Size = new Size(893, 642);
            SplitContainer1.SplitterDistance = 392;
            SplitContainer1.SplitterWidth = 0;
            SplitContainer1.TabIndex = 0;
            // 
            // HGpEinstellungenInfo
            // 
            HGpEinstellungenInfo.Dock = DockStyle.Top;
            HGpEinstellungenInfo.HeaderVisibleSecondary = false;
            HGpEinstellungenInfo.Location = new Point(15, 15);
            HGpEinstellungenInfo.Name = "HGpEinstellungenInfo";
            HGpEinstellungenInfo.Panel.Controls.Add(ListEinheiten_Codes);
            HGpEinstellungenInfo.Size = new Size(377, 270);
            HGpEinstellungenInfo.TabIndex = 0;
            HGpEinstellungenInfo.ValuesPrimary.Heading = "Zuordnung von Einheiten und Codes";
            HGpEinstellungenInfo.ValuesPrimary.Image = null;
            // 
            // ListEinheiten_Codes
            // 
            ListEinheiten_Codes.Dock = DockStyle.Fill;
            ListEinheiten_Codes.Location = new Point(0, 0);
            ListEinheiten_Codes.Name = "ListEinheiten_Codes";
            ListEinheiten_Codes.PCS = null;
            ListEinheiten_Codes.Size = new Size(375, 244);
            ListEinheiten_Codes.StateCommon.Border.DrawBorders = PaletteDrawBorders.None;
            ListEinheiten_Codes.TabIndex = 0;
            ListEinheiten_Codes.SelectedIndexChanged += okListBox1_SelectedIndexChanged;
            // 
            // HGpErweiterteEinstellungen
            // 
            HGpErweiterteEinstellungen.Dock = DockStyle.Bottom;
            HGpErweiterteEinstellungen.HeaderVisibleSecondary = false;
            HGpErweiterteEinstellungen.Location = new Point(15, 299);
            HGpErweiterteEinstellungen.Name = "HGpErweiterteEinstellungen";
            HGpErweiterteEinstellungen.Panel.Controls.Add(cbxZUGFeRDzeigen);
            HGpErweiterteEinstellungen.Panel.Controls.Add(ButtonAutoEinstellungen);
            HGpErweiterteEinstellungen.Panel.Controls.Add(ButtonAutoEinstellungenAll);
            HGpErweiterteEinstellungen.Size = new Size(377, 328);
            HGpErweiterteEinstellungen.TabIndex = 1;
            HGpErweiterteEinstellungen.ValuesPrimary.Heading = "Erweiterte Einstellungen";
            HGpErweiterteEinstellungen.ValuesPrimary.Image = null;
            // 
            // HGpEinstellungen
            // 
            HGpEinstellungen.Dock = DockStyle.Fill;
            HGpEinstellungen.HeaderVisibleSecondary = false;
            HGpEinstellungen.Location = new Point(15, 15);
            HGpEinstellungen.Name = "HGpEinstellungen";
            HGpEinstellungen.Panel.Controls.Add(okSplitContainer1);
            HGpEinstellungen.Panel.Padding = new Padding(0, 15, 0, 0);
            HGpEinstellungen.Size = new Size(471, 612);
            HGpEinstellungen.TabIndex = 0;
            HGpEinstellungen.ValuesPrimary.Heading = "Einstellungen";
            HGpEinstellungen.ValuesPrimary.Image = null;
            // 
            // okSplitContainer1
            // 
            okSplitContainer1.Cursor = Cursors.Default;
            okSplitContainer1.Dock = DockStyle.Fill;
            okSplitContainer1.FixedPanel = FixedPanel.Panel2;
            okSplitContainer1.IsSplitterFixed = true;
            okSplitContainer1.Location = new Point(0, 15);
            okSplitContainer1.Name = "okSplitContainer1";
            okSplitContainer1.Orientation = Orientation.Horizontal;
            okSplitContainer1.Panel1.Controls.Add(DGV_Details);
            okSplitContainer1.Panel2.Controls.Add(PanelButtonDetailMode);
            okSplitContainer1.Size = new Size(469, 571);
            okSplitContainer1.SplitterDistance = 545;
            okSplitContainer1.SplitterWidth = 1;
            okSplitContainer1.TabIndex = 1;
            // 
            // DGV_Details
            // 
            DGV_Details.AllowUserToAddRows = false;
            DGV_Details.AllowUserToOrderColumns = true;
            DGV_Details.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            DGV_Details.Dock = DockStyle.Fill;
            DGV_Details.DrawInfoNoData = false;
            DGV_Details.Location = new Point(0, 0);
            DGV_Details.Name = "DGV_Details";
            DGV_Details.NonSortableMode = false;
            DGV_Details.PluginStyle = null;
            DGV_Details.RowHeadersWidth = 20;
            DGV_Details.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            DGV_Details.Size = new Size(469, 545);
            DGV_Details.TabIndex = 0;
            // 
            // PanelButtonDetailMode
            // 
            PanelButtonDetailMode.Controls.Add(ButtonZuordnungAufheben);
            PanelButtonDetailMode.Controls.Add(ButtonEdit);
            PanelButtonDetailMode.Location = new Point(138, 0);
            PanelButtonDetailMode.Name = "PanelButtonDetailMode";
            PanelButtonDetailMode.Size = new Size(331, 27);
            PanelButtonDetailMode.TabIndex = 1;
            // 
            // ButtonZuordnungAufheben
            // 
            ButtonZuordnungAufheben.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            ButtonZuordnungAufheben.ButtonStyle = (ButtonStyle)13;
            ButtonZuordnungAufheben.Location = new Point(117, 0);
            ButtonZuordnungAufheben.Name = "ButtonZuordnungAufheben";
            ButtonZuordnungAufheben.Size = new Size(189, 27);
            ButtonZuordnungAufheben.TabIndex = 3;
            ButtonZuordnungAufheben.Values.Text = "Zuordnung aufheben...";
            // 
            // ButtonEdit
            // 
            ButtonEdit.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            ButtonEdit.ButtonStyle = (ButtonStyle)13;
            ButtonEdit.Location = new Point(17, 0);
            ButtonEdit.Name = "ButtonEdit";
            ButtonEdit.Size = new Size(94, 27);
            ButtonEdit.TabIndex = 2;
            ButtonEdit.Values.Text = "Bearbeiten...";
            // 
            // cbxZUGFeRDzeigen
            // 
            cbxZUGFeRDzeigen.Location = new Point(14, 13);
            cbxZUGFeRDzeigen.Name = "cbxZUGFeRDzeigen";
            cbxZUGFeRDzeigen.Size = new Size(188, 20);
            cbxZUGFeRDzeigen.TabIndex = 0;
            cbxZUGFeRDzeigen.Values.Text = "zeige ZUGFeRD Menüeinträge";
            cbxZUGFeRDzeigen.CheckedChanged += cbxZUGFeRDzeigen_CheckedChanged;
            // 
            // ButtonAutoEinstellungen
            // 
            ButtonAutoEinstellungen.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            ButtonAutoEinstellungen.ButtonStyle = (ButtonStyle)13;
            ButtonAutoEinstellungen.Location = new Point(14, 70);
            ButtonAutoEinstellungen.Name = "ButtonAutoEinstellungen";
            ButtonAutoEinstellungen.Size = new Size(188, 27);
            ButtonAutoEinstellungen.TabIndex = 1;
            ButtonAutoEinstellungen.Values.Text = "Autom. setzen (angezeigte)";
            ButtonAutoEinstellungen.Visible = false;
            // 
            // ButtonAutoEinstellungenAll
            // 
            ButtonAutoEinstellungenAll.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            ButtonAutoEinstellungenAll.ButtonStyle = (ButtonStyle)13;
            ButtonAutoEinstellungenAll.Location = new Point(14, 38);
            ButtonAutoEinstellungenAll.Name = "ButtonAutoEinstellungen";
            ButtonAutoEinstellungenAll.Size = new Size(250, 27);
            ButtonAutoEinstellungenAll.TabIndex = 1;
            ButtonAutoEinstellungenAll.Values.Text = "ZUGFeRD Zuordnungen automatisch setzen";
            // 
            // ZUGFeRDSettings
            // 
            AutoScaleMode = AutoScaleMode.Inherit;
            ClientSize = new Size(1008, 729);
            CreateTabPagesMenu = false;
            MaskViewMode = ViewMode.Settings;
            Name = "ZUGFeRDSettings";
            Text = "office freund  -  Mandant: ";
            ((ISupportInitialize)OkNavigatorContent).EndInit();
            OkNavigatorContent.ResumeLayout(false);
            ((ISupportInitialize)OkPanelContent).EndInit();
            OkPanelContent.ResumeLayout(false);
            ((ISupportInitialize)OkHeaderGroupMain.Panel).EndInit();
            OkHeaderGroupMain.Panel.ResumeLayout(false);
            OkHeaderGroupMain.Panel.PerformLayout();
            ((ISupportInitialize)OkHeaderGroupMain).EndInit();
            OkHeaderGroupMain.ResumeLayout(false);
            ((ISupportInitialize)OkPanelButtonBar).EndInit();
            OkPanelButtonBar.ResumeLayout(false);
            ((ISupportInitialize)SplitContainer1.Panel1).EndInit();
            SplitContainer1.Panel1.ResumeLayout(false);
            ((ISupportInitialize)SplitContainer1.Panel2).EndInit();
            SplitContainer1.Panel2.ResumeLayout(false);
            ((ISupportInitialize)SplitContainer1).EndInit();
            SplitContainer1.ResumeLayout(false);
            ((ISupportInitialize)HGpEinstellungenInfo.Panel).EndInit();
            HGpEinstellungenInfo.Panel.ResumeLayout(false);
            ((ISupportInitialize)HGpEinstellungenInfo).EndInit();
            HGpEinstellungenInfo.ResumeLayout(false);
            ((ISupportInitialize)HGpErweiterteEinstellungen.Panel).EndInit();
            HGpErweiterteEinstellungen.Panel.ResumeLayout(false);
            HGpErweiterteEinstellungen.Panel.PerformLayout();
            ((ISupportInitialize)HGpErweiterteEinstellungen).EndInit();
            HGpErweiterteEinstellungen.ResumeLayout(false);
            ((ISupportInitialize)HGpEinstellungen.Panel).EndInit();
            HGpEinstellungen.Panel.ResumeLayout(false);
            ((ISupportInitialize)HGpEinstellungen).EndInit();
            HGpEinstellungen.ResumeLayout(false);
            ((ISupportInitialize)okSplitContainer1.Panel1).EndInit();
            okSplitContainer1.Panel1.ResumeLayout(false);
            ((ISupportInitialize)okSplitContainer1.Panel2).EndInit();
            okSplitContainer1.Panel2.ResumeLayout(false);
            ((ISupportInitialize)okSplitContainer1).EndInit();
            okSplitContainer1.ResumeLayout(false);
            ((ISupportInitialize)DGV_Details).EndInit();
            ((ISupportInitialize)PanelButtonDetailMode).EndInit();
            PanelButtonDetailMode.ResumeLayout(false);
            ResumeLayout(false);
        }
        #endregion
    }
}
