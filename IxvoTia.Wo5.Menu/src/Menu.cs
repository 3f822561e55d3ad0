/*
 * Shows the main menu from the menu entries passed to the public constructor. On the first
 * initialization, `MenuSession` creates a single `MenuInfoCreationSession`, which fills the
 * navigator page and the entry grid; the session's events bind and unbind the grid, reset its
 * bindings and style separator rows. A double-click or Enter on a non-separator row passes that
 * row's `CreationIndex` to `OnPluginRequest`. "Einstellungen" opens the menu-management plug-in
 * modally with the same entries and then runs initialization again.
 */
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Krypton.Navigator;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.RemoteLoader;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUITools;
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace IxvoTia.Wo5.Menu
{
    /// <summary>
    /// Das Hauptmenü (KIT.Menu.Allgemein, vom Framework mit den Menüeinträgen der gefundenen Plug-ins erzeugt): je
    /// Kategorie eine Seite mit ihren Einträgen, wie der Benutzer sie in "Menü anpassen" sortiert und ausgeblendet hat
    /// (MenuInfoCreationSession). Doppelklick oder Eingabe auf einem Eintrag meldet ihn dem Framework
    /// (MenuPluginClick mit seinem Erzeugungsindex), das das Plug-in öffnet; "Einstellungen" öffnet "Menü anpassen".
    /// </summary>
    [GUIPlugin("KIT", "Menu", "Allgemein", "Hauptmenü", "", "Das Hauptmenü mit den Plug-ins des Programms.", PluginColors.MainMenu)]
    public sealed class Menu : MainMenuBase
    {
        private const string MenuVerwaltung_PluginID = "KIT.MenuVerwaltung.Grundeinstellungen";

        private MenuInfoCreationSession Session;
        private OKNavigator OKNavigatorMenu;
        private OKPage PageMenu;
        private OKGridLight EntriesForCategory;
        private KryptonDataGridViewTextBoxColumn DisplayText;

        /// <summary>Der Inhalt der Seite "Neuigkeiten" (nur mit OfficeKitConsts.INFO_Visible).</summary>
        public Control InfoPage { get; } = new Panel { Dock = DockStyle.Fill };

        /// <summary>
        /// The designer controls are built here, so the public constructor, which chains to this
        /// one, sets `CtorMenuEntries` on a form whose controls already exist.
        /// </summary>
        private Menu()
            : base()
        {
            SuspendLayout();
            InitializeComponent();
            ResumeLayout(false);
        }
        public Menu(PluginHostInfo.MenuEntryInfo[] MenuEntries)
            : this()
        {
            this.CtorMenuEntries = MenuEntries;
        }

        protected override void Initialize()
        {
            base.Initialize();
            // `MenuSession` is passed as a method rather than a session, so the session is created
            // only when the initializer calls for it.
            MenuInfoCreationSession.InitializeInBackground(this, "Menü Initialisierung", MenuSession);
        }

        /// <summary>Die Sitzung des Menüs, beim ersten Laden angelegt.</summary>
        private MenuInfoCreationSession MenuSession()
        {
            // The session and its event handlers are created only on the first call. Later
            // initializations, such as the one after the settings dialog, reuse the session
            // without attaching the handlers a second time.
            if (Session == null)
            {
                Session = new MenuInfoCreationSession(this, (DbManager)this.ObjectBag.DataBaseManager, this.OKNavigatorMenu, this.PageMenu, this.EntriesForCategory, this.CtorMenuEntries, this.Wo5StatusBarMain);
                Session.ReadyForBinding += (s, e) =>
                {
                    // Set before `DataSource` so the grid shows only the `DisplayText` column,
                    // which finds its value through `DataPropertyName`.
                    EntriesForCategory.AutoGenerateColumns = false;
                    EntriesForCategory.DataSource = Session.MenuInfoSource;
                };
                // The grid is detached while the session rebuilds its source; `ReadyForBinding`
                // binds it again afterwards.
                Session.RecreatingMenuInfoSource += (s, e) => EntriesForCategory.DataSource = null;
                // `ResetBindings(false)` reloads the values without a schema change, and the
                // separator styles are applied again after the reset.
                Session.RefreshMenu += (s, e) => { Session.MenuInfoSource?.ResetBindings(false); Session.SetSeperatorRowStyles(); };
                Session.SetSeperatorRowStyle += SetSeperatorRowStyle;
            }
            return Session;
        }

        protected override void InitializeNavigation()
        {
            base.InitializeNavigation(this.OkPanelButtonBar, this.OkButtonSettings, this.OkButtonClose);
        }

        /// <summary>
        /// "Einstellungen" des Hauptmenüs: "Menü anpassen" mit denselben Menüeinträgen; danach lädt das Menü seine Einstellungen
        /// neu und zeigt, was dort gespeichert wurde.
        /// </summary>
        protected override void OpenSettingsPluign(object sender, EventArgs e)
        {
            OpenPluginModal(MenuVerwaltung_PluginID, new object[] { CtorMenuEntries });
            // Runs once the modal plug-in has closed and reuses the existing session.
            MenuInfoCreationSession.InitializeInBackground(this, "Menü Initialisierung", MenuSession);
        }

        private void SetSeperatorRowStyle(int RowIndex)
        {
            DataGridViewRow Row = EntriesForCategory.Rows[RowIndex];
            Row.Height = Session.SeperatorCellHeigth;
            Row.DefaultCellStyle = Session.SeperatorCellStyle;
        }

        /// <summary>Der Eintrag der Zeile wird geöffnet; Trennlinien öffnen nichts.</summary>
        private void OpenEntry(int RowIndex)
        {
            // This skips the call when no session exists, when the index is negative or past the
            // last row, and for separator rows. A double-click on a separator row therefore opens
            // nothing.
            if (Session == null || RowIndex < 0 || RowIndex >= EntriesForCategory.RowCount || Session.IsSeperator(RowIndex))
                return;
            // The grid row index serves directly as the index into `MenuInfoSource`, the grid's
            // data source.
            DataRow Row = ((DataRowView)Session.MenuInfoSource[RowIndex]).Row;
            OnPluginRequest((int)Row["CreationIndex"]);
        }

        private void EntriesForCategory_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Gibt die Maus frei, die das Raster beim Klick genommen hat (unter Mono hielte sie sonst das modal geöffnete Plug-in fest).
            EntriesForCategory.Capture = false;
            OpenEntry(e.RowIndex);
        }

        private void EntriesForCategory_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter && EntriesForCategory.CurrentRow != null)
            {
                // Marking the key as handled keeps the grid from treating Enter as its own
                // navigation key, so the current row is the one that gets opened.
                e.Handled = true;
                OpenEntry(EntriesForCategory.CurrentRow.Index);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && Session != null)
            {
                Session.Dispose();
                // Clearing the field makes `OpenEntry` return early for any later call.
                Session = null;
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.OKNavigatorMenu = new OKNavigator();
            this.PageMenu = new OKPage();
            this.EntriesForCategory = new OKGridLight();
            this.DisplayText = new KryptonDataGridViewTextBoxColumn();
            this.OkHeaderGroupMain.Panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // OKNavigatorMenu
            // 
            this.OKNavigatorMenu.Bar.BarOrientation = VisualOrientation.Left;
            this.OKNavigatorMenu.Bar.ItemMinimumSize = new Size(170, 40);
            this.OKNavigatorMenu.Bar.ItemOrientation = ButtonOrientation.FixedTop;
            this.OKNavigatorMenu.Bar.TabStyle = TabStyle.OneNote;
            this.OKNavigatorMenu.Button.ButtonDisplayLogic = ButtonDisplayLogic.None;
            this.OKNavigatorMenu.Dock = DockStyle.Fill;
            this.OKNavigatorMenu.Name = "OKNavigatorMenu";
            this.OKNavigatorMenu.Pages.AddRange(new KryptonPage[] { this.PageMenu });
            this.OKNavigatorMenu.StateCommon.Tab.Content.ShortText.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.OKNavigatorMenu.TabIndex = 0;
            // 
            // PageMenu
            // 
            this.PageMenu.Controls.Add(this.EntriesForCategory);
            this.PageMenu.MinimumSize = new Size(50, 50);
            this.PageMenu.Name = "PageMenu";
            this.PageMenu.Text = "";
            this.PageMenu.Visible = false;
            // 
            // EntriesForCategory
            // 
            this.EntriesForCategory.AllowUserToAddRows = false;
            this.EntriesForCategory.AllowUserToDeleteRows = false;
            this.EntriesForCategory.AllowUserToResizeRows = false;
            this.EntriesForCategory.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.EntriesForCategory.ColumnHeadersVisible = false;
            this.EntriesForCategory.Columns.AddRange(new DataGridViewColumn[] { this.DisplayText });
            this.EntriesForCategory.Dock = DockStyle.Fill;
            this.EntriesForCategory.MultiSelect = false;
            this.EntriesForCategory.Name = "EntriesForCategory";
            this.EntriesForCategory.ReadOnly = true;
            this.EntriesForCategory.RowHeadersVisible = false;
            this.EntriesForCategory.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.EntriesForCategory.CellDoubleClick += new DataGridViewCellEventHandler(this.EntriesForCategory_CellDoubleClick);
            this.EntriesForCategory.KeyDown += new KeyEventHandler(this.EntriesForCategory_KeyDown);
            // 
            // DisplayText
            // 
            this.DisplayText.DataPropertyName = "DisplayText";
            this.DisplayText.HeaderText = "Eintrag";
            this.DisplayText.Name = "DisplayText";
            this.DisplayText.ReadOnly = true;
            // 
            // OkHeaderGroupMain
            // 
            this.OkHeaderGroupMain.Panel.Controls.Add(this.OKNavigatorMenu);
            // Als letztes angedockt (vorn): neben der Knopfleiste, nicht unter ihr (sonst lag die Bildlaufleiste der Einträge darunter).
            this.OKNavigatorMenu.BringToFront();
            this.OkHeaderGroupMain.ValuesPrimary.Heading = "Hauptmenü";
            // 
            // Menu
            // 
            this.Name = "Menu";
            this.Text = "Hauptmenü";
            this.OkHeaderGroupMain.Panel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
