/*
 * Lets the user reorder and show or hide menu entries in a grid that is split into groups by
 * separator rows, and stores the result when the dialog is closed with OK. Initialize creates a
 * MenuInfoCreationSession through a background helper. The session owns the data and the binding
 * source and raises events that detach, rebind, restyle and refresh the grid. Order is kept in
 * each row's SortCode text: items use "GGGG.IIII" (group and index), and separators carry only the
 * group part. Every move, insert or remove command runs inside a MenuLayoutSession, which suspends
 * painting and, on success, refreshes the grid through RefreshMenu. OnValidateOnExit asks before
 * discarding pending changes, and OnSaveOnExit saves through the session and then disposes it.
 */
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Krypton.Navigator;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.RemoteLoader;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUITools;
using IxvoTia.Wo5.Menu.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace IxvoTia.Wo5.Menu
{
    [GUIPlugin("KIT", "MenuVerwaltung", "Grundeinstellungen", "Menü anpassen", "", "Verändern Sie die Sortierung bzw. die Sichtbarkeit von Menüeinträgen.", "#270EE2")]
    public sealed class MenuVerwaltung : MainMenuBase
    {
        /// <summary>
        /// Created in CustomSettings from PluginColor, shared with the navigator, and disposed in
        /// Dispose.
        /// </summary>
        private PluginColorStyle PCS;
        /// <summary>
        /// Null until the lambda passed to InitializeInBackground creates it. RefreshMenu,
        /// RowPrePaint and both closing handlers check for null before using it.
        /// </summary>
        private MenuInfoCreationSession Session;
        private bool InsideSeperatorRowStyles;
        private IContainer components;
        /// <summary>
        /// The left panel holds the menu grid and the right panel holds the command buttons.
        /// AdjustLayout sizes it at run time.
        /// </summary>
        private OKSplitContainer OkSplitContainerMenu;
        private OKHeaderGroupForMask OkHeaderGroupMenu;
        /// <summary>
        /// Holds PageMenu. The selected page's Text is passed to Session.AddSeperator when a
        /// separator is inserted.
        /// </summary>
        private OKNavigator OKNavigatorMenu;
        private OKPage PageMenu;
        /// <summary>
        /// Grid rows are read by index and mapped to DataRows at the same position of
        /// Session.MenuInfoSource, so grid order and binding source order must match for every edit
        /// below.
        /// </summary>
        private OKGridLight EntriesForCategory;
        private KryptonDataGridViewCheckBoxColumn HideColumn;
        /// <summary>
        /// These commands feed both the side buttons and the Aktionen menu.
        /// EntriesForCategory_RowEnter enables MoveUp, MoveDown and RemoveSeperator per row.
        /// </summary>
        private OKCommand CmdMoveUp;
        private OKCommand CmdMoveDown;
        private OKCommand CmdAddSeperator;
        private OKCommand CmdRemoveSeperator;
        private OKCommand CmdDefaultSettings;
        private OKLabel okLabel3;
        private OKBorderEdge okBorderEdge3;
        private OKLabel okLabel2;
        private OKBorderEdge okBorderEdge2;
        private OKLabel okLabel1;
        private OKBorderEdge okBorderEdge1;
        private OKButton OkButtonDefaultSettings;
        private OKButton OkButtonDown;
        private OKButton OkButtonUp;
        private OKButton OkButtonDeleteDivider;
        private OKButton OkButtonAddDivider;
        private OKHeaderGroupForMask OkHeaderGroupMenuSettings;
        private KryptonDataGridViewTextBoxColumn DisplayText;
        private DataGridViewTextBoxColumn Color;
        private KryptonDataGridViewTextBoxColumn CreationIndex;
        private KryptonDataGridViewTextBoxColumn SortCode;
        /// <summary>
        /// Bound to the Hide data column with inverted check values: a checked box stores false and
        /// an unchecked one stores true, which fits the visibility header text.
        /// </summary>
        private KryptonDataGridViewCheckBoxColumn Hide;
        private KryptonDataGridViewTextBoxColumn PluginID;
        private KryptonDataGridViewTextBoxColumn MenueID;

        #region << ctor >>
        /// <summary>
        /// Builds the designer controls while layout is suspended and switches to DPI scaling.
        /// Outside code reaches it only through the public constructor.
        /// </summary>
        private MenuVerwaltung()
            : base()
        {
            SuspendLayout();
            InitializeComponent();
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ResumeLayout(false);
        }
        /// <summary>
        /// The entries are kept in CtorMenuEntries until Initialize passes them to the new
        /// MenuInfoCreationSession.
        /// </summary>
        public MenuVerwaltung(PluginHostInfo.MenuEntryInfo[] MenuEntries)
            : this()
        {
            this.CtorMenuEntries = MenuEntries;
        }
        #endregion
        #region << OnShown >>
        /// <summary>
        /// Focus is moved to the navigator, when it can take it, before the base handler runs.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            if (OKNavigatorMenu.CanFocus)
                OKNavigatorMenu.Focus();
            base.OnShown(e);
        }
        #endregion

        #region << Session Event Handler >>
        /// <summary>
        /// Routes the session's change notice through RefreshMenu, so the re-entry and null guards
        /// there apply to it as well.
        /// </summary>
        void Session_RefreshMenu(object sender, EventArgs e)
        {
            RefreshMenu();
        }
        void Session_RecreatingMenuInfoSource(object sender, EventArgs e)
        {
            // The grid is detached while the session rebuilds its source, and ReadyForBinding
            // attaches it again.
            this.EntriesForCategory.DataSource = null;
        }
        void Session_ReadyForBinding(object sender, EventArgs e)
        {
            // This is turned off before binding, so only the designer columns bound by
            // DataPropertyName appear.
            EntriesForCategory.AutoGenerateColumns = false;
            EntriesForCategory.DataSource = Session.MenuInfoSource;
        }
        /// <summary>
        /// Called through the session's SetSeperatorRowStyle event with a grid row index. It copies
        /// the session's separator height and cell style onto that row.
        /// </summary>
        private void SetSeperatorRowStyles(int RowIndex)
        {
            // Setting a row's height or style can trigger a refresh that calls back here. The flag
            // blocks this re-entry, and RefreshMenu also returns early while it is set.
            if (!InsideSeperatorRowStyles)
            {
                this.InsideSeperatorRowStyles = true;
                try
                {
                    // RowIndex must be a valid grid row index here.
                    DataGridViewRow WorkRow = this.EntriesForCategory.Rows[RowIndex];
                    WorkRow.Height = this.Session.SeperatorCellHeigth;
                    WorkRow.DefaultCellStyle = this.Session.SeperatorCellStyle;
                }
                finally
                {
                    this.InsideSeperatorRowStyles = false;
                }
            }
        }
        #endregion

        #region << Initialize >>
        /// <summary>
        /// The lambda is handed to InitializeInBackground together with the form and a status text,
        /// and it returns the session to that helper.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            MenuInfoCreationSession.InitializeInBackground(this, "MenuSettings Initialisierung", () =>
                {
                    // The session and its event hookups are created only once. Re-running
                    // Initialize only reloads the menu data.
                    if (Session == null)
                    {
                        // The session gets the database manager, navigator, page, grid,
                        // constructor entries and status bar, so it can fill and bind the grid on
                        // its own.
                        this.Session = new MenuInfoCreationSession(this, (DbManager)this.ObjectBag.DataBaseManager, this.OKNavigatorMenu, this.PageMenu, this.EntriesForCategory, this.CtorMenuEntries, this.Wo5StatusBarMain);
                        this.Session.FilterMenuEntries = false;
                        Session.ReadyForBinding += new EventHandler(Session_ReadyForBinding);
                        Session.RecreatingMenuInfoSource += new EventHandler(Session_RecreatingMenuInfoSource);
                        Session.RefreshMenu += new EventHandler(Session_RefreshMenu);
                        Session.SetSeperatorRowStyle += new MenuInfoCreationSession.SetSeperatorRowStylesEventHandler(SetSeperatorRowStyles);
                        // The grid's RowPostPaint event is handled by the session, so the session
                        // has to exist before this subscription.
                        EntriesForCategory.RowPostPaint += new DataGridViewRowPostPaintEventHandler(Session.EntriesForCategory_RowPostPaint);
                    }
                    return Session;
                });
        }
        #endregion
        #region << CustomSettings >>
        /// <summary>
        /// Recolours the navigator from the plugin colour set. Common tabs and the panel use the
        /// dark shade, the selected tab blends into the page background, and a hovered tab uses the
        /// middle shade.
        /// </summary>
        protected override void CustomSettings()
        {
            base.CustomSettings();

            PCS = new PluginColorStyle(this.PluginColor);

            // OkNavigator
            this.OKNavigatorMenu.Bar.TabStyle = TabStyle.Dock;
            this.OKNavigatorMenu.Button.ButtonDisplayLogic = ButtonDisplayLogic.NextPrevious;
            this.OKNavigatorMenu.StateCommon.Tab.Border.DrawBorders = PaletteDrawBorders.TopBottomLeft;
            this.OKNavigatorMenu.StateCommon.Tab.Border.ColorStyle = PaletteColorStyle.Solid;
            this.OKNavigatorMenu.StateCommon.Tab.Border.Color1 = PCS.Dunkel;
            this.OKNavigatorMenu.StateCommon.Tab.Back.ColorStyle = PaletteColorStyle.Solid;
            this.OKNavigatorMenu.StateCommon.Tab.Back.Color1 = PCS.Dunkel;

            this.OKNavigatorMenu.StateCommon.Panel.ColorStyle = PaletteColorStyle.Solid;
            this.OKNavigatorMenu.StateCommon.Panel.Color1 = PCS.Dunkel;
            this.OKNavigatorMenu.StateCommon.Page.Color1 = Wo5Colors.DetailFormBackColor;
            // OkNavigator.SelectedPage.TabPage
            this.OKNavigatorMenu.StateSelected.Tab.Back.Color1 = Wo5Colors.DetailFormBackColor;
            this.OKNavigatorMenu.StateSelected.Tab.Border.ColorStyle = PaletteColorStyle.Solid;
            this.OKNavigatorMenu.StateSelected.Tab.Border.Color1 = Wo5Colors.DetailFormBackColor;

            // OkNavigator TrackingPage
            this.OKNavigatorMenu.StateTracking.Tab.Back.Color1 = PCS.Mittel;
            this.OKNavigatorMenu.StateTracking.Tab.Border.ColorStyle = PaletteColorStyle.Solid;
            this.OKNavigatorMenu.StateTracking.Tab.Border.Color1 = PCS.Mittel;
            // The navigator receives the same instance that this form disposes in Dispose.
            this.OKNavigatorMenu.PCS = this.PCS;
        }
        #endregion

        #region << CustomLayout >>
        protected override void CustomLayout()
        {
            base.CustomLayout();
            AdjustLayout();
        }
        #endregion

        #region << InitializeNavigation >>
        /// <summary>
        /// Hands the button bar and the OK and Cancel buttons to the base class, then puts OK first
        /// and Cancel second in the tab order.
        /// </summary>
        protected override void InitializeNavigation()
        {
            base.InitializeNavigation(this.OkPanelButtonBar, this.OkButtonOK, this.OkButtonCancel);

            this.OkButtonOK.TabIndex = 0;
            this.OkButtonCancel.TabIndex = 1;
		}
		#endregion

		#region << OnValidateOnExit >>
		protected override void OnValidateOnExit(FormClosingEventArgs e)
        {
            // The prompt appears only when leaving without OK and the data set has pending
            // changes. Answering No keeps the dialog open.
            if (DialogResult != DialogResult.OK) // Bei OK wird nicht gefragt
            {
                if (Session != null && Session.MenuInfo.DataSet.HasChanges())
                {
                    if (MessageBox.Show("Wollen Sie das Fenster wirklich ohne Ihre Änderungen zu speichern verlassen?",
                        "Abbrechen", MessageBoxButtons.YesNo) == DialogResult.No)
                        e.Cancel = true;
                }
            }
            // The base handler runs even when e.Cancel has just been set above.
            base.OnValidateOnExit(e);
        }
        #endregion
        #region << OnSaveOnExit >>
        /// <summary>
        /// The base handler runs first and may cancel. Saving happens only after that. A failed
        /// save shows a message but does not cancel the close.
        /// </summary>
        protected override void OnSaveOnExit(FormClosingEventArgs e)
        {
            try
            {
                base.OnSaveOnExit(e);

                // Saving happens only when the base handler did not cancel and the dialog was
                // confirmed with OK.
                if ((!e.Cancel) && DialogResult == DialogResult.OK && Session != null)
                {
                    if (!Session.SaveToDb())
                        MessageBox.Show("Speichern der Einstellungen fehlgeschlagen!");
                }
            }
            catch
            {
                if (Debugger.IsAttached)
                    Debugger.Break();
                // Cancel is cleared before rethrowing, so the finally block still disposes the
                // session when an exception leaves this method.
                e.Cancel = false;
                throw;
            }
            finally
            {
                // The session is kept while closing is cancelled, because the dialog stays open
                // and still needs it.
                if (!e.Cancel && Session != null)
                    Session.Dispose();
            }
        }
        #endregion

        #region << AdjustLayout >>
        /// <summary>
        /// Fills the main panel with the split container, minus the button bar and its border edge
        /// when that edge is visible, and fixes the split at five eighths of the width.
        /// </summary>
        private void AdjustLayout()
        {
            SuspendLayout();
            try
            {
                OkSplitContainerMenu.Location = new Point(0, 0);
                OkSplitContainerMenu.Height = OkHeaderGroupMain.Panel.Height;
                if (OkBorderEdgeButtonBar.Visible)
                    OkSplitContainerMenu.Width = OkHeaderGroupMain.Panel.Width - OkBorderEdgeButtonBar.Width - OkPanelButtonBar.Width;
                else
                    OkSplitContainerMenu.Width = OkHeaderGroupMain.Panel.Width - OkPanelButtonBar.Width;
                // A zero-width splitter combined with IsSplitterFixed keeps the divider from being
                // dragged.
                OkSplitContainerMenu.SplitterWidth = 0;
                // The split is made with integer division before multiplying: a width of 854 gives
                // 106 * 5 = 530 pixels for the menu side.
                OkSplitContainerMenu.SplitterDistance = (OkSplitContainerMenu.Width / 8) * 5;
                OkSplitContainerMenu.IsSplitterFixed = true;
                OkSplitContainerMenu.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            }
            finally
            {
                ResumeLayout(true);
            }
        }


        #endregion

        #region << AfterLastAktionenItem >>
        /// <summary>
        /// Appends three groups after the base items: separator insert and remove, move up and
        /// down, and default sorting, each preceded by a named menu separator.
        /// </summary>
        protected override void AfterLastAktionenItem()
        {
            base.AfterLastAktionenItem();

            AktionenMenu.DropDownItems.Add(CreateMenuSeparator("AdditionalSep1"));

            AktionenMenu.DropDownItems.Add(CreateMenuItem(CmdAddSeperator, "Aktionen"));
            AktionenMenu.DropDownItems.Add(CreateMenuItem(CmdRemoveSeperator, "Aktionen"));

            AktionenMenu.DropDownItems.Add(CreateMenuSeparator("AdditionalSep2"));

            AktionenMenu.DropDownItems.Add(CreateMenuItem(CmdMoveUp, "Aktionen"));
            AktionenMenu.DropDownItems.Add(CreateMenuItem(CmdMoveDown, "Aktionen"));


            AktionenMenu.DropDownItems.Add(CreateMenuSeparator("AdditionalSep3"));

            AktionenMenu.DropDownItems.Add(CreateMenuItem(CmdDefaultSettings, "Aktionen"));
        }
        #endregion
        #region << OnActivated >>
        /// <summary>
        /// The caption falls back to MainTitle only when it is empty.
        /// </summary>
        protected override void OnActivated(EventArgs e)
        {
            if (string.IsNullOrEmpty(this.Text))
                Text = MainTitle;
            base.OnActivated(e);
        }
        #endregion
        #region << OnVisibleChanged >>
        /// <summary>
        /// Unlike OnActivated, this sets the caption to MainTitle every time the form becomes
        /// visible, after the base handler has run.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (this.Visible)
                Text = MainTitle;
        }
        #endregion

        #region << RefreshMenu >>
        /// <summary>
        /// Called from MenuLayoutSession.Dispose and directly from Seperator_Insert. It refreshes
        /// the bindings with metadata, lets the session restyle separator rows, and repaints the
        /// form.
        /// </summary>
        private void RefreshMenu()
        {
            if (InsideSeperatorRowStyles)
                return;
            // Session is null until the background initialisation has created it.
            if (Session == null)//Kann vorkommen wenn MenuDeklare SourceCode setzt
                return;
            BindingSource bs = Session.MenuInfoSource;
            // A missing binding source skips only the rebinding; the separator styles and the
            // repaint still run.
            if (bs != null)
                bs.ResetBindings(true);
            Session.SetSeperatorRowStyles();
            Refresh();
        }
        #endregion

        /// <summary>
        /// Looks the row up in the session by its index. Unlike the int overload, it gives no
        /// special meaning to -1.
        /// </summary>
        private bool IsSeperator(DataGridViewRow Row)
        {
            return Session.IsSeperator(Row.Index);
        }
        private bool IsSeperator(int RowIndex)
        {
            // Row index -1 acts as a virtual separator above the first row. The upward searches
            // stop there, and the group arithmetic treats the top of the list as a group boundary.
            if (RowIndex == -1)
                return true;
            return Session.IsSeperator(RowIndex);
        }
        private bool IsSeperator(string SortCode)
        {
            // Separator rows carry only a group part (at most four characters) and no ".IIII"
            // index, so any sort code shorter than five characters counts as a separator. Regular
            // rows are always nine characters long.
            return (SortCode.Length < 5);
        }

        private void EntriesForCategory_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
        }
        private void EntriesForCategory_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            // Row index -1 counts as a separator, so it is excluded explicitly. Up is disabled on
            // the first row and Down on the last row.
            this.CmdRemoveSeperator.Enabled = IsSeperator(e.RowIndex) && e.RowIndex > -1;
            this.CmdMoveUp.Enabled = e.RowIndex > 0;
            this.CmdMoveDown.Enabled = e.RowIndex < this.EntriesForCategory.RowCount - 1;
        }

        /// <summary>
        /// Resetting is left entirely to the session and is not wrapped in a MenuLayoutSession.
        /// </summary>
        private void CmdDefaultSettings_Execute(object sender, EventArgs e)
        {
            Session.ResetToDefault();
        }
        /// <summary>
        /// Painting stays suspended for the whole move. The group around the current row is
        /// numbered first, and then the row moves as a separator or as a menu item.
        /// </summary>
        private void ItemUp_Click(object sender, EventArgs e)
        {
            using (MenuLayoutSession session = new MenuLayoutSession(this))
            {
                int WorkRowIndex = EntriesForCategory.CurrentRow.Index;
                // Seperator oder OK das auf Position -1 rauft
                if (WorkRowIndex == 0)
                    return;
                // Numbering opens its own nested MenuLayoutSession and refreshes when it succeeds,
                // before the move itself runs.
                EnsureNumberedSorting(WorkRowIndex);
                if (IsSeperator(WorkRowIndex))
                    session.Success = Seperator_MoveUp(WorkRowIndex);
                else
                    session.Success = MenuItem_MoveUp(WorkRowIndex);
                // After a successful move, the selection follows the moved row so that repeated
                // commands keep working on it.
                if (session.Success)
                    this.EntriesForCategory.CurrentCell = this.EntriesForCategory[0, WorkRowIndex - 1];
            }
        }
        /// <summary>
        /// Mirrors ItemUp_Click. There is no early return for the last row here; RowEnter disables
        /// CmdMoveDown there.
        /// </summary>
        private void ItemDown_Click(object sender, EventArgs e)
        {
            using (MenuLayoutSession session = new MenuLayoutSession(this))
            {
                int WorkRowIndex = EntriesForCategory.CurrentRow.Index;
                EnsureNumberedSorting(WorkRowIndex);
                if (IsSeperator(WorkRowIndex))
                    session.Success = Seperator_MoveDown(WorkRowIndex);
                else
                    session.Success = MenuItem_MoveDown(WorkRowIndex);
                if (session.Success)
                    this.EntriesForCategory.CurrentCell = this.EntriesForCategory[0, WorkRowIndex + 1];
            }
        }
        /// <summary>
        /// Seperator_Insert refreshes on its own when it succeeds. When it returns false, the
        /// session skips its refresh as well.
        /// </summary>
        private void AddDivider_Click(object sender, EventArgs e)
        {
            using (MenuLayoutSession session = new MenuLayoutSession(this))
            {
                session.Success = Seperator_Insert(EntriesForCategory.CurrentRow);
            }
        }
        /// <summary>
        /// Seperator_Remove always returns true, so the session refreshes after every removal.
        /// </summary>
        private void RemoveDivider_Click(object sender, EventArgs e)
        {
            using (MenuLayoutSession session = new MenuLayoutSession(this))
            {
                session.Success = Seperator_Remove(EntriesForCategory.CurrentRow);
            }
        }


        /// <summary>
        /// Numbers the separator at or above RowIndex (the search starts at RowIndex + 1, so a
        /// separator at RowIndex itself is found). The move operations then always see numeric
        /// groups.
        /// </summary>
        private void EnsureNumberedSorting(int RowIndex)
        {
            Seperator_ToNumbered(FindPreviousSeperator(RowIndex + 1));
        }
        /// <summary>
        /// DialogResult is set before Close, so OnValidateOnExit and OnSaveOnExit can tell OK apart
        /// from Cancel.
        /// </summary>
        private void CmdOk_Execute(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }
        /// <summary>
        /// Cancel goes through OnValidateOnExit, which may keep the dialog open when there are
        /// unsaved changes.
        /// </summary>
        private void CmdCancel_Execute(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }






        /// <summary>
        /// Example: with a separator at row 3, a call with 6 checks rows 5, 4 and 3 and returns 3.
        /// With no real separator above, the result is -1.
        /// </summary>
        int FindPreviousSeperator(int RowIndex)
        {
            // Always stops at -1 at the latest, because that index counts as a separator.
            for (int index = RowIndex - 1; index >= -1; index--)
            {
                if (IsSeperator(index))
                    return index;
            }
            // This is reached only when RowIndex is -1 or lower, because then the loop body never
            // runs.
            return -2;
        }
        /// <summary>
        /// The search starts at RowIndex + 1, so a separator at RowIndex itself is not returned.
        /// </summary>
        private int FindNextSeperator(int RowIndex)
        {
            for (int index = RowIndex + 1; index < EntriesForCategory.RowCount; index++)
            {
                if (IsSeperator(index))
                    return index;
            }
            // -1 means no separator follows. Callers then use RowCount as the end of the group.
            return -1;
        }
        bool Seperator_ToNumbered(DataGridViewRow Row)
        {
            return Seperator_ToNumbered(Row.Index);
        }
        /// <summary>
        /// If the separator at RowIndex is already numbered, nothing is pushed and no row changes.
        /// Example: separator at row 2 is "0001" and the separator at row 5 has a non-numeric
        /// group. The walk pushes row 5 and its items, stops at row 2 and returns 2, so row 5
        /// becomes "0002" and its items become "0002.0000", "0002.0001" and so on.
        /// </summary>
        bool Seperator_ToNumbered(int RowIndex)
        {
            using (MenuLayoutSession session = new MenuLayoutSession(this))
            {
                if (RowIndex != -1)
                {
                    // This early return leaves Success true, so the session still refreshes.
                    if (!IsSeperator(RowIndex))
                        return false;
                }
                // These two stacks are filled in parallel: each separator has exactly one queue
                // holding the items below it, so the Pop calls in the loop stay paired.
                Stack<DataRow> SeperatorsToChange = new Stack<DataRow>();
                Stack<Queue<DataRow>> GroupMenuItems = new Stack<Queue<DataRow>>();
                int GroupIndex = Seperator_ToNumberedImp(RowIndex, SeperatorsToChange, GroupMenuItems);
                if (GroupIndex < 0)
                {
                    session.Success = false;
                    return session.Success;
                }
                while (SeperatorsToChange.Count > 0)
                {
                    DataRow TreeRow = SeperatorsToChange.Pop();
                    // This is null for the virtual top separator (index -1), which has no data
                    // row. Its item group is still renumbered.
                    if (TreeRow != null)
                        SetSortGroup(TreeRow, GroupIndex);
                    // Nummerierung der MenuItems einer Gruppe muss von Null beginnen
                    Queue<DataRow> MenuItemTreeRows = GroupMenuItems.Pop();
                    int SortIndex = 0;
                    while (MenuItemTreeRows.Count > 0)
                    {
                        DataRow TreeRow2 = MenuItemTreeRows.Dequeue();
                        SetSortCode(TreeRow2, GroupIndex, SortIndex);
                        SortIndex += 1;
                    }
                    // Popped groups get consecutive numbers from top to bottom.
                    GroupIndex += 1;
                }
                session.Success = true;
            }
            return true;
        }

        /// <summary>
        /// Walks upward from a separator whose group does not parse as a number, pushing that
        /// separator and its following item rows until it reaches a numbered separator or the top.
        /// Because the stacks are popped top-first, the caller numbers the groups downward. It
        /// returns the group number the topmost pushed separator should get, or -1 when no previous
        /// separator exists.
        /// </summary>
        int Seperator_ToNumberedImp(int RowIndex, Stack<DataRow> SeperatorsToChange, Stack<Queue<DataRow>> GroupMenuItems)
        {
            int CurrGroupIndex = GetSortGroup(RowIndex);
            if (CurrGroupIndex < 0)
            {
                SeperatorsToChange.Push(GetDataRow_FromDataGridView(RowIndex));
                GroupMenuItems.Push(GetGroupDataRows_FromDataGridView(RowIndex));
                // Row 0 and the virtual -1 both start the numbering at group 0.
                if (RowIndex > 0)
                {
                    int PrevSeperatorRowIndex = FindPreviousSeperator(RowIndex);
                    if (PrevSeperatorRowIndex < -1)
                        return -1;
                    CurrGroupIndex = Seperator_ToNumberedImp(PrevSeperatorRowIndex, SeperatorsToChange, GroupMenuItems);
                }
                else
                {
                    // an der Spitze Anfängen.
                    CurrGroupIndex = 0;
                }
            }
            else
            {
                // A numbered separator ends the walk. The first unnumbered separator below it gets
                // the next group number.
                CurrGroupIndex += 1;
            }
            return CurrGroupIndex;
        }
        /// <summary>
        /// Collects the DataRows strictly between this separator and the next one, in grid order.
        /// For example, separators at rows 2 and 6 give rows 3, 4 and 5. For -1, the collection
        /// starts at row 0.
        /// </summary>
        Queue<DataRow> GetGroupDataRows_FromDataGridView(int SeperatorRowIndex)
        {
            int StartRowIndex = SeperatorRowIndex + 1;
            int EndRowIndex = FindNextSeperator(SeperatorRowIndex);
            // The last group runs to the end of the grid.
            if (EndRowIndex == -1)
                EndRowIndex = EntriesForCategory.RowCount;
            Queue<DataRow> returnList = new Queue<DataRow>();
            for (int index = StartRowIndex; index < EndRowIndex; index++)
                returnList.Enqueue(GetDataRow_FromDataGridView(index));
            return returnList;
        }
        bool Seperator_MoveUp(DataGridViewRow Row)
        {
            return Seperator_MoveUp(Row.Index);
        }
        bool Seperator_MoveUp(int RowIndex)
        {
            // Moving a separator up is done by moving the item above it down. Two adjacent
            // separators are left as they are, and the move still reports success.
            if (IsSeperator(RowIndex - 1)) // Zwei unmittelbare Nachbar Seperator zusammenlegen
                return true;
            // Seperator an die Stelle des darüber gelegenen MenuItems versetzen.
            return MenuItem_MoveDown(RowIndex - 1);
        }
        bool Seperator_MoveDown(DataGridViewRow Row)
        {
            return Seperator_MoveDown(Row.Index);
        }
        bool Seperator_MoveDown(int RowIndex)
        {
            // Moving a separator down is done by moving the item below it up. Against an adjacent
            // separator, nothing changes.
            if (IsSeperator(RowIndex + 1)) // Zwei unmittelbare Nachbar Seperator zusammenlegen
                return true;
            return MenuItem_MoveUp(RowIndex + 1);
        }
        bool Seperator_Remove(DataGridViewRow Row)
        {
            return Seperator_Remove(Row.Index);
        }
        bool Seperator_Remove(int RowIndex)
        {
            // This is the index the first item after the removed separator will get, so the merged
            // group continues without a gap. For example, if the previous item is "0002.0003", the
            // items "0003.0000" and "0003.0001" become "0002.0004" and "0002.0005".
            int OldSortIndex = RowIndex > 0 ? GetSortIndex(RowIndex - 1) + 1 : 0;
            // The group is read before the separator is removed. It decides whether the later
            // groups are shifted down by one or take over the previous group's text.
            int OldSortGroup = GetSortGroup(RowIndex);
            string OldSortGroupString = OldSortGroup < 0 ? GetSortGroupString(RowIndex - 1) : string.Empty;
            // Seperator entfernen (JA das ist wirklich möglich, auch der erste und letzte kann entfernt werden)
            Session.RemoveSeperatorFromGrid(RowIndex);
            int CurrIndex = RowIndex;
            bool Scanning = true;
            Stack<DataRow> AfterSort = new Stack<DataRow>();
            Queue<DataRow> GroupQueue = new Queue<DataRow>();
            // The scan covers the rows after the removed separator. Only the first group (while
            // Scanning) gets new indices. Group changes continue through every following numbered
            // separator and stop at the first unnumbered one or at the end.
            while (CurrIndex < EntriesForCategory.RowCount)
            {
                while ((CurrIndex < EntriesForCategory.RowCount) && (!IsSeperator(CurrIndex)))
                {
                    DataRow TreeRow = GetDataRow_FromDataGridView(CurrIndex);
                    GroupQueue.Enqueue(TreeRow);
                    if (Scanning)
                        AfterSort.Push(TreeRow);
                    CurrIndex += 1;
                }
                if ((CurrIndex < EntriesForCategory.RowCount) && (GetSortGroup(CurrIndex) >= 0))
                {
                    GroupQueue.Enqueue(GetDataRow_FromDataGridView(CurrIndex));
                    CurrIndex += 1;
                    Scanning = false;
                }
                else
                    break;
            }
            // OldSortIndex is 0 when RowIndex is 0 or when the row above is a separator, because
            // GetSortIndex returns -1 for it. In that case the merged items keep their own
            // indices.
            while (AfterSort.Count > 0)
                AddToSortIndex(AfterSort.Pop(), OldSortIndex);
            // With a numeric removed group, every queued row, including numbered separators met
            // later, drops one group. For example, items of 0003 become 0002 and a following
            // separator 0004 becomes 0003.
            if (OldSortGroup >= 0)
            {
                while (GroupQueue.Count > 0)
                    AddToSortGroup(GroupQueue.Dequeue(), -1);
            }
            else
            {
                // For separators in the queue, SetSortGroup(string, string) writes only the copied
                // group text.
                while (GroupQueue.Count > 0)
                    SetSortGroup(GroupQueue.Dequeue(), OldSortGroupString);
            }
            return true;
        }
        bool Seperator_Insert(DataGridViewRow Row)
        {
            return Seperator_Insert(Row.Index);
        }
        bool Seperator_Insert(int RowIndex)
        {
            // The row the separator is inserted above opens the new group. Its index becomes the
            // offset that renumbers the rest of the old group from 0. If that row is a separator,
            // the offset is -1, Scanning stays false and no index is changed.
            int OldSortIndex = RowIndex > 0 ? GetSortIndex(RowIndex) : 0;
            int OldSortGroup;
            if (RowIndex > 0)
            {
                // A result of 0 here means GetSortGroup returned -1, that is, the group above is
                // not numeric. Numbering is attempted once before giving up.
                OldSortGroup = GetSortGroup(RowIndex) + 1;
                if (OldSortGroup == 0) // Es ist ein unsortierter Seperator vorhanden
                {
                    // Numbering starts from the separator above RowIndex. If it succeeds, the
                    // row's group becomes numeric and the insert continues.
                    Seperator_ToNumbered(FindPreviousSeperator(RowIndex));
                    OldSortGroup = GetSortGroup(RowIndex) + 1;
                    if (OldSortGroup == 0) // es wurde doch keine Sortierung gefunden ==> hier ist oben ist Stopp !
                        return false;
                }
            }
            else
                OldSortGroup = 0;
            // Worked example: inserting above "0002.0004", followed by "0002.0005", changes them
            // to "0003.0000" and "0003.0001". Every group below is also raised by one.
            bool Scanning = OldSortIndex >= 0;
            int index = RowIndex;
            Queue<DataRow> ToChange = new Queue<DataRow>();
            Stack<DataRow> GroupStack = new Stack<DataRow>();
            // The scan stops at the first unnumbered separator or at the end, so groups beyond
            // such a separator keep their numbers.
            while (index < EntriesForCategory.RowCount)
            {
                while ((index < EntriesForCategory.RowCount) && (!IsSeperator(index)))
                {
                    DataRow TreeRow = GetDataRow_FromDataGridView(index);
                    GroupStack.Push(TreeRow);
                    if (Scanning)
                        ToChange.Enqueue(TreeRow);
                    index += 1;
                }
                if ((index < EntriesForCategory.RowCount) && (GetSortGroup(index) >= 0))
                {
                    GroupStack.Push(GetDataRow_FromDataGridView(index));
                    index += 1;
                    Scanning = false;
                }
                else
                    break;
            }
            // Group and index each rewrite only their own part of the code, so raising groups
            // before shifting indices gives the same result as the other order.
            while (GroupStack.Count > 0)
                AddToSortGroup(GroupStack.Pop(), 1);
            while (ToChange.Count > 0)
                AddToSortIndex(ToChange.Dequeue(), -OldSortIndex);
            // This is read after the shift, so the new separator carries the raised group of the
            // row below it. At the top it is always "0000".
            string SortGroup = RowIndex == 0 ? "0000" : GetSortGroupString(RowIndex);
            // The session creates the new separator row for the selected navigator page, using the
            // computed group.
            this.Session.AddSeperator(OKNavigatorMenu.SelectedPage.Text, SortGroup);
            RefreshMenu();
            return true;
        }
        bool MenuItem_MoveUp(DataGridViewRow Row)
        {
            return MenuItem_MoveUp(Row.Index);
        }
        bool MenuItem_MoveUp(int RowIndex)
        {
            if (IsSeperator(RowIndex - 1))
            {
                // The queue starts right after the separator, so its first entry is the item being
                // moved.
                Queue<DataRow> GroupDataRows = GetGroupDataRows_FromDataGridView(RowIndex - 1);
                // When the item moves over a separator, it becomes the last item of the group
                // above: its index is one past the previous item, or 0 when that group is empty.
                // The items left behind are renumbered from 0.
                int SortIndex = IsSeperator(RowIndex - 2) ? 0 : GetSortIndex(RowIndex - 2) + 1;
                // For RowIndex 1, the separator sits at row 0 and RowIndex - 2 is -1. Both helpers
                // then treat the row as the virtual top, giving index 0 and group "0000".
                string SortGroup = GetSortGroupString(RowIndex - 2);
                SetSortCode(GroupDataRows.Dequeue(), SortGroup, SortIndex);
                SortIndex = 0;
                while (GroupDataRows.Count > 0)
                {
                    SetSortIndex(GroupDataRows.Dequeue(), SortIndex);
                    SortIndex += 1;
                }
                return true;
            }
            DataRow DataRowTo_Row = GetDataRow_FromDataGridView(RowIndex);
            DataRow DataRowTo_RowMinusOne = GetDataRow_FromDataGridView(RowIndex - 1);
            string SortCodeTo_Row = GetSortCode(DataRowTo_Row);
            string SortCodeTo_RowMinusOne = GetSortCode(DataRowTo_RowMinusOne);
            // A swap needs both codes. A null code on either row aborts the move and leaves both
            // rows unchanged.
            if ((SortCodeTo_Row == null) || (SortCodeTo_RowMinusOne == null))
                return false;
            // Swapping whole codes exchanges both group and index. Neither row crosses a
            // separator, so both stay in their group.
            SetSortCode(DataRowTo_Row, SortCodeTo_RowMinusOne);
            SetSortCode(DataRowTo_RowMinusOne, SortCodeTo_Row);
            return true;
        }
        bool MenuItem_MoveDown(DataGridViewRow Row)
        {
            return MenuItem_MoveDown(Row.Index);
        }
        bool MenuItem_MoveDown(int RowIndex)
        {
            // When the item moves over a separator, it becomes index 0 of the next group, and that
            // group's items shift to 1, 2, and so on. Without a separator in between, moving down
            // is the same as swapping with the row below.
            if (IsSeperator(RowIndex + 1))
            {
                Queue<DataRow> GroupDataRows = GetGroupDataRows_FromDataGridView(RowIndex + 1);
                DataRow DataRowTo_Row = GetDataRow_FromDataGridView(RowIndex);
                string SortGroup = GetSortGroupString(RowIndex + 1);
                // Example: moving "0001.0003" down across separator "0002" makes it "0002.0000",
                // and that group's items "0002.0000" and "0002.0001" become "0002.0001" and
                // "0002.0002".
                SetSortCode(DataRowTo_Row, SortGroup, 0);
                int SortIndex = 1;
                while (GroupDataRows.Count > 0)
                {
                    SetSortIndex(GroupDataRows.Dequeue(), SortIndex);
                    SortIndex += 1;
                }
            }
            else
                return MenuItem_MoveUp(RowIndex + 1);
            return true;
        }
        int GetSortIndex(DataGridViewRow Row)
        {
            return GetSortIndex(Row.Index);
        }
        /// <summary>
        /// Separators return -1 without reading their code. For items, the index is parsed from
        /// characters 5 to 8.
        /// </summary>
        int GetSortIndex(int RowIndex)
        {
            if (IsSeperator(RowIndex))
                return -1;
            return GetSortIndex((string)EntriesForCategory["SortCode", RowIndex].Value);
        }
        int GetSortGroup(DataGridViewRow Row)
        {
            return GetSortGroup(Row.Index);
        }
        int GetSortGroup(int RowIndex)
        {
            // The virtual separator above the top takes the group of row 0 when row 0 is a menu
            // item, otherwise group 0.
            if (RowIndex == -1)
            {
                if (!IsSeperator(0))
                    return GetSortGroup(0);
                else
                    return 0;
            }
            // A result of -1 means the four group characters do not parse, and the callers treat
            // that as an unnumbered group.
            return GetSortGroup((string)EntriesForCategory["SortCode", RowIndex].Value);
        }
        /// <summary>
        /// Follows the same -1 rule as GetSortGroup, but returns the raw four characters, so a
        /// non-numeric group can be copied unchanged.
        /// </summary>
        string GetSortGroupString(int RowIndex)
        {
            if (RowIndex == -1)
            {
                if (!IsSeperator(0))
                    return GetSortGroupString(0);
                else
                    return "0000";
            }
            return ((string)EntriesForCategory["SortCode", RowIndex].Value).Substring(0, 4);
        }
        DataRow GetDataRow(int TMenuID)
        {
            return Session.MenuInfo.Rows.Find(TMenuID);
        }
        DataRow GetDataRow_FromDataGridView(DataGridViewRow DataGridViewRow)
        {
            return GetDataRow_FromDataGridView(DataGridViewRow.Index);
        }
        /// <summary>
        /// Maps a grid row index to the DataRow behind the binding source item at the same
        /// position. The virtual top (-1) has no DataRow.
        /// </summary>
        DataRow GetDataRow_FromDataGridView(int DataGridViewRowIndex)
        {
            if (DataGridViewRowIndex == -1)
                return null;
            else
                return ((DataRowView)Session.MenuInfoSource[DataGridViewRowIndex]).Row;
        }
        string GetSortCode(DataRow Row)
        {
            return (string)Row["SortCode"];
        }
        void SetSortCode(DataRow Row, int SortGroup, int SortIndex)
        {
            SetSortCode(Row, SetSortCode(SortGroup, SortIndex));
        }
        void SetSortCode(DataRow Row, string SortGroup, int SortIndex)
        {
            SetSortCode(Row, SetSortCode(SortGroup, SortIndex));
        }
        void SetSortCode(DataRow Row, string SortCode)
        {
            Row["SortCode"] = SortCode;
        }
        int GetSortIndex(DataRow Row)
        {
            return GetSortIndex(GetSortCode(Row));
        }
        /// <summary>
        /// The row is written only when the string helper succeeds. A null result (separator,
        /// unparsable index or negative result) leaves the row unchanged and returns false.
        /// </summary>
        bool AddToSortIndex(DataRow Row, int Amount)
        {
            string SortCode = GetSortCode(Row);
            SortCode = AddToSortIndex(SortCode, Amount);
            if (string.IsNullOrEmpty(SortCode))
                return false;
            SetSortCode(Row, SortCode);
            return true;
        }
        /// <summary>
        /// Replaces only the index part and keeps the first four characters of the code.
        /// </summary>
        bool SetSortIndex(DataRow Row, int Value)
        {
            string SortCode = GetSortCode(Row);
            SortCode = SetSortIndex(SortCode, Value);
            if (string.IsNullOrEmpty(SortCode))
                return false;
            SetSortCode(Row, SortCode);
            return true;
        }



        int GetSortGroup(DataRow Row)
        {
            return GetSortGroup(GetSortCode(Row));
        }
        string GetSortGroupString(DataRow Row)
        {
            return GetSortGroupString(GetSortCode(Row));
        }
        /// <summary>
        /// Shifts the group part. Separators keep their short form and items keep their index, as
        /// handled in SetSortGroup(string, int).
        /// </summary>
        bool AddToSortGroup(DataRow Row, int Amount)
        {
            string SortCode = GetSortCode(Row);
            SortCode = AddToSortGroup(SortCode, Amount);
            if (string.IsNullOrEmpty(SortCode))
                return false;
            SetSortCode(Row, SortCode);
            return true;
        }
        bool SetSortGroup(DataRow Row, int Value)
        {
            string SortCode = GetSortCode(Row);
            SortCode = SetSortGroup(SortCode, Value);
            if (string.IsNullOrEmpty(SortCode))
                return false;
            SetSortCode(Row, SortCode);
            return true;
        }
        /// <summary>
        /// Copies group text unchanged. Remove and ToNumbered use it to pass a non-numeric group on
        /// to other rows.
        /// </summary>
        bool SetSortGroup(DataRow Row, string Value)
        {
            string SortCode = GetSortCode(Row);
            SortCode = SetSortGroup(SortCode, Value);
            if (string.IsNullOrEmpty(SortCode))
                return false;
            SetSortCode(Row, SortCode);
            return true;
        }



        /// <summary>
        /// Reads fixed positions 5 to 8, so the code must be a full nine-character item code.
        /// GetSortIndex(int) and AddToSortIndex filter out separators before calling it.
        /// </summary>
        int GetSortIndex(string SortCode)
        {
            int SortIndex;
            if (int.TryParse(SortCode.Substring(5, 4), out SortIndex))
                return SortIndex;
            else
                return -1;
        }

        string GetSortGroupString(string SortCode)
        {
            return SortCode.Substring(0, 4);
        }
        /// <summary>
        /// Example: "0012.0003" gives 12. Since int.TryParse accepts surrounding white space, a
        /// space-padded group such as "  12" also gives 12, while a group containing letters gives
        /// -1.
        /// </summary>
        int GetSortGroup(string SortCode)
        {
            int SortGroup;
            if (int.TryParse(GetSortGroupString(SortCode), out SortGroup))
                return SortGroup;
            else
                return -1;
        }
        // Nur für die verwendung von regulär sortierten Zeilen wird hier die Funktion zur Verfügung gestellt
        string AddToSortIndex(string SortCode, int Amount)
        {
            if (IsSeperator(SortCode))
                return null;
            int SortIndex = GetSortIndex(SortCode);
            if (SortIndex < 0)
                return null;
            SortIndex += Amount;
            // A shift that would go below zero returns null. The DataRow overloads treat null or
            // empty as failure and leave the row unchanged.
            if (SortIndex < 0)
                return null;
            return SetSortIndex(SortCode, SortIndex);
        }
        string SetSortIndex(string SortCode, int Value)
        {
            // Pads the group left-aligned to four characters and the index to four digits, so
            // "0002" with 7 gives "0002.0007". Regular rows always have this nine-character
            // GGGG.IIII layout; GetSortIndex relies on the index starting at offset 5.
            return string.Format("{0,-4}.{1,4:0000}", SortCode.Substring(0, 4), Value);
        }
        /// <summary>
        /// Example: "0003.0001" shifted by -1 gives "0002.0001", and separator "0003" shifted by +1
        /// gives "0004". A non-numeric group returns null.
        /// </summary>
        string AddToSortGroup(string SortCode, int Amount)
        {
            int SortIndex = GetSortGroup(SortCode);
            if (SortIndex < 0)
                return null;
            SortIndex += Amount;
            if (SortIndex < 0)
                return null;
            return SetSortGroup(SortCode, SortIndex);
        }
        // Vorsicht !!!   wegen IsSeperatorErrorhandling wegen noch nicht abgeschlossenem Bubblesorting wird nur ein nummerischer Wert = SortGroup entsprechend formatiert. 
        string SetSortGroup(string SortCode, int Value)
        {
            // A separator receives only the four-digit group, so its code stays shorter than five
            // characters. A regular row keeps its existing index part.
            if (IsSeperator(SortCode))
                return string.Format("{0,4:0000}", Value);
            else
                return string.Format("{0,4:0000}.{1}", Value, SortCode.Substring(5, 4));
        }
        // Für Strings die nicht zusätzlich mit Spaces per Format aufgefüllt werden müssen (nicht bei Seperators, immer erst recht bei regulären Rows)
        string SetSortGroup(string SortCode, string Value)
        {
            // Longer values are cut to four characters. "{0,4}" pads shorter ones with leading
            // spaces, not zeros.
            Value = Value.Substring(0, Math.Min(4, Value.Length));
            if (IsSeperator(SortCode))
                return string.Format("{0,4}", Value);
            else
                return string.Format("{0,4}.{1}", Value, SortCode.Substring(5, 4));
        }
        /// <summary>
        /// Both parts are zero-padded numbers, so (2, 7) gives "0002.0007".
        /// </summary>
        string SetSortCode(int SortGroup, int SortIndex)
        {
            return string.Format("{0,4:0000}.{1,4:0000}", SortGroup, SortIndex);
        }
        string SetSortCode(string SortGroup, int SortIndex)
        {
            // Same truncation and space padding as SetSortGroup(string, string). The index is
            // still zero-padded.
            SortGroup = SortGroup.Substring(0, Math.Min(4, SortGroup.Length));
            return string.Format("{0,4}.{1,4:0000}", SortGroup, SortIndex);
        }

        private void EntriesForCategory_RowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e)
        {
            // Separator rows paint only background, focus and selection, with no cell content, so
            // they appear as a plain line.
            if (Session != null && Session.IsSeperator(e.RowIndex))
                e.PaintParts &= DataGridViewPaintParts.Background |
                    DataGridViewPaintParts.Focus |
                    DataGridViewPaintParts.SelectionBackground;
        }
        #region << Disposing >>
        /// <summary>
        /// Releases the designer components and the colour style. The session is disposed in
        /// OnSaveOnExit, not here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if ((object)components != null)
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

        #region << InitializeComponent >>
        /// <summary>
        /// Creates the commands and the split layout, with the navigator and grid on the left and
        /// the command buttons on the right. It binds the grid columns by DataPropertyName and
        /// connects command Execute events and grid events to the handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();

            this.CmdDefaultSettings = new OKCommand();

            this.CmdMoveDown = new OKCommand();

            this.CmdMoveUp = new OKCommand();

            this.CmdRemoveSeperator = new OKCommand();

            this.CmdAddSeperator = new OKCommand();

            this.OkSplitContainerMenu = new OKSplitContainer();

            this.OkHeaderGroupMenu = new OKHeaderGroupForMask();

            this.OKNavigatorMenu = new OKNavigator();

            this.PageMenu = new OKPage();

            this.EntriesForCategory = new OKGridLight();
            this.DisplayText = new KryptonDataGridViewTextBoxColumn();
            this.Color = new DataGridViewTextBoxColumn();
            this.CreationIndex = new KryptonDataGridViewTextBoxColumn();
            this.SortCode = new KryptonDataGridViewTextBoxColumn();
            this.Hide = new KryptonDataGridViewCheckBoxColumn();
            this.PluginID = new KryptonDataGridViewTextBoxColumn();
            this.MenueID = new KryptonDataGridViewTextBoxColumn();

            this.OkHeaderGroupMenuSettings = new OKHeaderGroupForMask();

            this.okLabel3 = new OKLabel();

            this.okBorderEdge3 = new OKBorderEdge();

            this.okLabel2 = new OKLabel();

            this.okBorderEdge2 = new OKBorderEdge();

            this.okLabel1 = new OKLabel();

            this.okBorderEdge1 = new OKBorderEdge();

            this.OkButtonDefaultSettings = new OKButton();

            this.OkButtonDown = new OKButton();

            this.OkButtonUp = new OKButton();

            this.OkButtonDeleteDivider = new OKButton();

            this.OkButtonAddDivider = new OKButton();
            ((ISupportInitialize)(this.OkHeaderGroupMain)).BeginInit();
            ((ISupportInitialize)(this.OkHeaderGroupMain.Panel)).BeginInit();
            this.OkHeaderGroupMain.Panel.SuspendLayout();
            this.OkHeaderGroupMain.SuspendLayout();
            ((ISupportInitialize)(this.OkPanelButtonBar)).BeginInit();
            this.OkPanelButtonBar.SuspendLayout();
            ((ISupportInitialize)(this.OkSplitContainerMenu)).BeginInit();
            ((ISupportInitialize)(this.OkSplitContainerMenu.Panel1)).BeginInit();
            this.OkSplitContainerMenu.Panel1.SuspendLayout();
            ((ISupportInitialize)(this.OkSplitContainerMenu.Panel2)).BeginInit();
            this.OkSplitContainerMenu.Panel2.SuspendLayout();
            this.OkSplitContainerMenu.SuspendLayout();
            ((ISupportInitialize)(this.OkHeaderGroupMenu)).BeginInit();
            ((ISupportInitialize)(this.OkHeaderGroupMenu.Panel)).BeginInit();
            this.OkHeaderGroupMenu.Panel.SuspendLayout();
            this.OkHeaderGroupMenu.SuspendLayout();
            ((ISupportInitialize)(this.OKNavigatorMenu)).BeginInit();
            this.OKNavigatorMenu.SuspendLayout();
            ((ISupportInitialize)(this.PageMenu)).BeginInit();
            this.PageMenu.SuspendLayout();
            ((ISupportInitialize)(this.EntriesForCategory)).BeginInit();
            ((ISupportInitialize)(this.OkHeaderGroupMenuSettings)).BeginInit();
            ((ISupportInitialize)(this.OkHeaderGroupMenuSettings.Panel)).BeginInit();
            this.OkHeaderGroupMenuSettings.Panel.SuspendLayout();
            this.OkHeaderGroupMenuSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // Wo5StatusBarMain
            // 
            this.Wo5StatusBarMain.Dock = DockStyle.Bottom;
            this.Wo5StatusBarMain.Location = new Point(0, 706);
            this.Wo5StatusBarMain.Size = new Size(1008, 24);

            this.OkHeaderGroupMain.Panel.Controls.Add(this.OkSplitContainerMenu);
            this.OkHeaderGroupMain.Size = new Size(1008, 682);
            this.OkHeaderGroupMain.StateCommon.Back.Color1 = System.Drawing.Color.FromArgb(237, 237, 237);
            this.OkHeaderGroupMain.StateCommon.Back.ColorStyle = PaletteColorStyle.Solid;
            this.OkHeaderGroupMain.StateCommon.Border.DrawBorders = PaletteDrawBorders.None;
            this.OkHeaderGroupMain.StateCommon.Border.Width = 1;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Border.DrawBorders = PaletteDrawBorders.None;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Border.Width = 1;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.LongText.Color1 = System.Drawing.Color.WhiteSmoke;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.LongText.ColorStyle = PaletteColorStyle.Solid;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.Padding = new Padding(-1, 7, -1, 5);
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.ShortText.Color1 = System.Drawing.Color.White;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.ShortText.Font = new Font("Microsoft Sans Serif",
                15.75F);
            this.OkHeaderGroupMain.StateNormal.Border.DrawBorders = PaletteDrawBorders.None;
            this.OkHeaderGroupMain.StateNormal.HeaderPrimary.Border.DrawBorders = PaletteDrawBorders.None;
            this.OkHeaderGroupMain.ValuesPrimary.Description = "12.02.2008";
            this.OkHeaderGroupMain.ValuesPrimary.Heading = "... PluginTitle";
            this.OkHeaderGroupMain.ValuesPrimary.Image = null;
            this.OkHeaderGroupMain.ValuesSecondary.Heading = "";

            this.OkBorderEdgeButtonBar.Location = new Point(897, 0);
            this.OkBorderEdgeButtonBar.Size = new Size(1, 643);

            this.OkPanelButtonBar.Location = new Point(898, 0);
            this.OkPanelButtonBar.Size = new Size(110, 643);

            this.OkButtonSortSplit.Values.ExtraText = "Sortieren";
            this.OkButtonSortSplit.Values.Text = "";

            this.OkButtonSendSplit.Values.Text = "";

            this.OkButtonExport.Values.Text = "";

            this.OkButtonCancel.Values.ExtraText = "Abbrechen";
            this.OkButtonCancel.Values.Text = "";

            this.OkButtonOK.DialogResult = DialogResult.OK;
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


            this.CmdOk.Execute += new EventHandler(CmdOk_Execute);
            this.CmdCancel.Execute += new EventHandler(CmdCancel_Execute);


            // 
            // CmdDefaultSettings
            // 
            this.CmdDefaultSettings.ActiveForAutomaticMenuGeneration = true;
            this.CmdDefaultSettings.ExtraText = "";
            this.CmdDefaultSettings.ImageLarge = null;
            this.CmdDefaultSettings.ImageSmall = null;
            this.CmdDefaultSettings.ShortcutKeyDisplayString = "";
            this.CmdDefaultSettings.ShortcutKeys = Keys.None;
            this.CmdDefaultSettings.Text = "Standardsortierung";
            this.CmdDefaultSettings.TextLine1 = "";
            this.CmdDefaultSettings.TextLine2 = "";
            this.CmdDefaultSettings.Execute += new EventHandler(CmdDefaultSettings_Execute);
            // 
            // CmdMoveDown
            // 
            this.CmdMoveDown.ActiveForAutomaticMenuGeneration = true;
            this.CmdMoveDown.Checked = true;
            this.CmdMoveDown.CheckState = CheckState.Checked;
            this.CmdMoveDown.ExtraText = "";
            this.CmdMoveDown.ImageLarge = null;
            this.CmdMoveDown.ImageSmall = Resources.DownBlue_16;
            this.CmdMoveDown.ShortcutKeyDisplayString = "Strg+Ab";
            this.CmdMoveDown.ShortcutKeys = Keys.Control | Keys.Down;
            this.CmdMoveDown.Text = "Abwärts";
            this.CmdMoveDown.TextLine1 = "";
            this.CmdMoveDown.TextLine2 = "";
            this.CmdMoveDown.Execute += new EventHandler(ItemDown_Click);
            // 
            // CmdMoveUp
            // 
            this.CmdMoveUp.ActiveForAutomaticMenuGeneration = true;
            this.CmdMoveUp.Checked = true;
            this.CmdMoveUp.CheckState = CheckState.Checked;
            this.CmdMoveUp.ExtraText = "";
            this.CmdMoveUp.ImageLarge = null;
            this.CmdMoveUp.ImageSmall = Resources.UpBlue_16;
            this.CmdMoveUp.ShortcutKeyDisplayString = "Strg+Auf";
            this.CmdMoveUp.ShortcutKeys = Keys.Control | Keys.Up;
            this.CmdMoveUp.Text = "Aufwärts";
            this.CmdMoveUp.TextLine1 = "";
            this.CmdMoveUp.TextLine2 = "";
            this.CmdMoveUp.Execute += new EventHandler(ItemUp_Click);
            // 
            // CmdRemoveSeperator
            // 
            this.CmdRemoveSeperator.ActiveForAutomaticMenuGeneration = true;
            this.CmdRemoveSeperator.ExtraText = "";
            this.CmdRemoveSeperator.ImageLarge = null;
            this.CmdRemoveSeperator.ImageSmall = Resources.Delete_16;
            this.CmdRemoveSeperator.ShortcutKeyDisplayString = "Strg+Entf";
            this.CmdRemoveSeperator.ShortcutKeys = Keys.Control | Keys.Delete;
            this.CmdRemoveSeperator.Text = "Trenner entfernen";
            this.CmdRemoveSeperator.TextLine1 = "";
            this.CmdRemoveSeperator.TextLine2 = "";
            this.CmdRemoveSeperator.Execute += new EventHandler(RemoveDivider_Click);
            // 
            // CmdAddSeperator
            // 
            this.CmdAddSeperator.ActiveForAutomaticMenuGeneration = true;
            this.CmdAddSeperator.Checked = true;
            this.CmdAddSeperator.CheckState = CheckState.Checked;
            this.CmdAddSeperator.ExtraText = "";
            this.CmdAddSeperator.ImageLarge = null;
            this.CmdAddSeperator.ImageSmall = Resources.Add_16;
            this.CmdAddSeperator.ShortcutKeyDisplayString = "Strg+N";
            this.CmdAddSeperator.ShortcutKeys = Keys.Control | Keys.N;
            this.CmdAddSeperator.Text = "Trenner einfügen";
            this.CmdAddSeperator.TextLine1 = "";
            this.CmdAddSeperator.TextLine2 = "";
            this.CmdAddSeperator.Execute += new EventHandler(AddDivider_Click);
            // 
            // OkSplitContainerMenu
            // 
            this.OkSplitContainerMenu.Cursor = Cursors.Default;
            this.OkSplitContainerMenu.Location = new Point(24, 28);
            this.OkSplitContainerMenu.Name = "OkSplitContainerMenu";
            // 
            // OkSplitContainerMenu.Panel1
            // 
            this.OkSplitContainerMenu.Panel1.Controls.Add(this.OkHeaderGroupMenu);
            this.OkSplitContainerMenu.Panel1.Padding = new Padding(20, 20, 10, 20);
            this.OkSplitContainerMenu.Panel1.PanelBackStyle = PaletteBackStyle.PanelStandardForm;
            // 
            // OkSplitContainerMenu.Panel2
            // 
            this.OkSplitContainerMenu.Panel2.Controls.Add(this.OkHeaderGroupMenuSettings);
            this.OkSplitContainerMenu.Panel2.Padding = new Padding(10, 20, 20, 20);
            this.OkSplitContainerMenu.Panel2.PanelBackStyle = PaletteBackStyle.PanelStandardForm;
            this.OkSplitContainerMenu.Size = new Size(854, 595);
            this.OkSplitContainerMenu.SplitterDistance = 494;
            this.OkSplitContainerMenu.TabIndex = 19;
            // 
            // OkHeaderGroupMenu
            // 
            this.OkHeaderGroupMenu.Dock = DockStyle.Fill;
            this.OkHeaderGroupMenu.HeaderVisibleSecondary = false;
            this.OkHeaderGroupMenu.Location = new Point(20, 20);
            this.OkHeaderGroupMenu.Name = "OkHeaderGroupMenu";
            // 
            // OkHeaderGroupMenu.Panel
            // 
            this.OkHeaderGroupMenu.Panel.Controls.Add(this.OKNavigatorMenu);
            this.OkHeaderGroupMenu.Panel.Padding = new Padding(0, 15, 0, 0);
            this.OkHeaderGroupMenu.Size = new Size(464, 555);
            this.OkHeaderGroupMenu.TabIndex = 0;
            this.OkHeaderGroupMenu.ValuesPrimary.Heading = "Menü";
            this.OkHeaderGroupMenu.ValuesPrimary.Image = null;
            // 
            // OKNavigatorMenu
            // 
            this.OKNavigatorMenu.Bar.BarOrientation = VisualOrientation.Left;
            this.OKNavigatorMenu.Bar.ItemMaximumSize = new Size(250, 200);
            this.OKNavigatorMenu.Bar.ItemMinimumSize = new Size(170, 40);
            this.OKNavigatorMenu.Bar.ItemOrientation = ButtonOrientation.FixedTop;
            this.OKNavigatorMenu.Bar.ItemSizing = BarItemSizing.SameWidthAndHeight;
            this.OKNavigatorMenu.Bar.TabBorderStyle = TabBorderStyle.SquareEqualSmall;
            this.OKNavigatorMenu.Bar.TabStyle = TabStyle.OneNote;
            this.OKNavigatorMenu.Button.ButtonDisplayLogic = ButtonDisplayLogic.None;
            this.OKNavigatorMenu.Button.CloseButtonAction = CloseButtonAction.None;
            this.OKNavigatorMenu.Button.CloseButtonDisplay = ButtonDisplay.Logic;
            this.OKNavigatorMenu.Dock = DockStyle.Fill;
            this.OKNavigatorMenu.Group.GroupBorderStyle = PaletteBorderStyle.ListTripleCustom1;
            this.OKNavigatorMenu.Location = new Point(0, 15);
            this.OKNavigatorMenu.Name = "OKNavigatorMenu";
            this.OKNavigatorMenu.PageBackStyle = PaletteBackStyle.PanelStandardListArea;
            this.OKNavigatorMenu.Pages.AddRange(new KryptonPage[] {
            this.PageMenu});
            this.OKNavigatorMenu.Size = new Size(462, 514);
            this.OKNavigatorMenu.StateCommon.Bar.BarPaddingInside = new Padding(0, -1, -1, -1);
            this.OKNavigatorMenu.StateCommon.Bar.BarPaddingTabs = new Padding(0);
            this.OKNavigatorMenu.StateCommon.HeaderGroup.Border.Color1 = System.Drawing.Color.DarkGray;
            this.OKNavigatorMenu.StateCommon.HeaderGroup.Border.Color2 = System.Drawing.Color.DarkGray;
            this.OKNavigatorMenu.StateCommon.HeaderGroup.Border.DrawBorders = PaletteDrawBorders.Left;
            this.OKNavigatorMenu.StateCommon.Panel.Color1 = System.Drawing.Color.Silver;
            this.OKNavigatorMenu.StateCommon.Panel.Color2 = System.Drawing.Color.LightGray;
            this.OKNavigatorMenu.StateCommon.Panel.ColorStyle = PaletteColorStyle.ButtonListItem;
            this.OKNavigatorMenu.StateCommon.Tab.Content.ShortText.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.OKNavigatorMenu.TabIndex = 0;
            this.OKNavigatorMenu.Text = "Vorgang";


            // 
            // PageMenu
            // 
            this.PageMenu.Controls.Add(this.EntriesForCategory);
            this.PageMenu.MinimumSize = new Size(50, 50);
            this.PageMenu.Name = "PageMenu";
            this.PageMenu.Size = new Size(293, 514);
            this.PageMenu.Text = "";
            this.PageMenu.TextTitle = "Vorgang";
            this.PageMenu.ToolTipTitle = "Page ToolTip";
            this.PageMenu.UniqueName = "F7128A3BCDD74BD0F7128A3BCDD74BD0";
            this.PageMenu.Visible = false;
            // 
            // EntriesForCategory
            // 
            this.EntriesForCategory.AllowUserToAddRows = false;
            this.EntriesForCategory.AllowUserToDeleteRows = false;
            this.EntriesForCategory.AllowUserToResizeColumns = false;
            this.EntriesForCategory.AllowUserToResizeRows = false;
            this.EntriesForCategory.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.DisplayedCells;
            this.EntriesForCategory.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.EntriesForCategory.Columns.AddRange(new DataGridViewColumn[] {
            this.DisplayText,
            this.Color,
            this.CreationIndex,
            this.SortCode,
            this.Hide,
            this.PluginID,
            this.MenueID});
            this.EntriesForCategory.Dock = DockStyle.Fill;
            this.EntriesForCategory.DrawInfoNoData = false;
            this.EntriesForCategory.GridStyles.Style = DataGridViewStyle.Custom1;
            this.EntriesForCategory.GridStyles.StyleBackground = PaletteBackStyle.PanelStandardTable;
            this.EntriesForCategory.GridStyles.StyleColumn = GridStyle.Custom1;
            this.EntriesForCategory.GridStyles.StyleDataCells = GridStyle.Custom1;
            this.EntriesForCategory.GridStyles.StyleRow = GridStyle.Custom1;
            this.EntriesForCategory.Location = new Point(0, 0);
            this.EntriesForCategory.Margin = new Padding(0);
            this.EntriesForCategory.MultiSelect = false;
            this.EntriesForCategory.Name = "EntriesForCategory";
            this.EntriesForCategory.RowHeadersVisible = false;
            this.EntriesForCategory.RowHeadersWidth = 20;
            this.EntriesForCategory.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.EntriesForCategory.RowTemplate.DefaultCellStyle.BackColor = System.Drawing.Color.WhiteSmoke;
            this.EntriesForCategory.RowTemplate.DefaultCellStyle.ForeColor = System.Drawing.Color.Black;
            this.EntriesForCategory.RowTemplate.DefaultCellStyle.Padding = new Padding(10, 0, 0, 0);
            this.EntriesForCategory.RowTemplate.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.Lavender;
            this.EntriesForCategory.RowTemplate.DefaultCellStyle.SelectionForeColor = System.Drawing.Color.Navy;
            this.EntriesForCategory.RowTemplate.Height = 35;
            this.EntriesForCategory.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.EntriesForCategory.ShowCellToolTips = false;
            this.EntriesForCategory.Size = new Size(293, 514);
            this.EntriesForCategory.TabIndex = 0;
            this.EntriesForCategory.CellMouseDown += new DataGridViewCellMouseEventHandler(EntriesForCategory_CellMouseDown);
            this.EntriesForCategory.RowEnter += new DataGridViewCellEventHandler(EntriesForCategory_RowEnter);
            this.EntriesForCategory.RowPrePaint += new DataGridViewRowPrePaintEventHandler(EntriesForCategory_RowPrePaint);
            // 
            // DisplayText
            // 
            this.DisplayText.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.DisplayText.DataPropertyName = "DisplayText";
            this.DisplayText.HeaderText = "Beschreibung";
            this.DisplayText.IsDropDownSearch = false;
            this.DisplayText.Name = "DisplayText";
            this.DisplayText.ReadOnly = true;
            this.DisplayText.SearchTrigger = null;
            this.DisplayText.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // Color
            // 
            this.Color.DataPropertyName = "Color";
            this.Color.HeaderText = "Color";
            this.Color.Name = "Color";
            this.Color.ReadOnly = true;
            this.Color.Visible = false;
            this.Color.Width = 60;
            // 
            // CreationIndex
            // 
            this.CreationIndex.DataPropertyName = "CreationIndex";
            this.CreationIndex.HeaderText = "CreationIndex";
            this.CreationIndex.IsDropDownSearch = false;
            this.CreationIndex.Name = "CreationIndex";
            this.CreationIndex.ReadOnly = true;
            this.CreationIndex.SearchTrigger = null;
            this.CreationIndex.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.CreationIndex.Visible = false;
            this.CreationIndex.Width = 82;
            // 
            // SortCode
            // 
            this.SortCode.DataPropertyName = "SortCode";
            this.SortCode.HeaderText = "SortCode";
            this.SortCode.IsDropDownSearch = false;
            this.SortCode.Name = "SortCode";
            this.SortCode.SearchTrigger = null;
            this.SortCode.Visible = false;
            this.SortCode.Width = 80;
            // 
            // Hide
            // 
            this.Hide.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            this.Hide.DataPropertyName = "Hide";
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.NullValue = false;
            this.Hide.DefaultCellStyle = dataGridViewCellStyle1;
            this.Hide.FalseValue = true;
            this.Hide.FillWeight = 5F;
            this.Hide.HeaderText = "sichtbar";
            this.Hide.IndeterminateValue = null;
            this.Hide.MinimumWidth = 20;
            this.Hide.Name = "Hide";
            this.Hide.Resizable = DataGridViewTriState.False;
            this.Hide.TrueValue = false;
            this.Hide.Width = 70;
            // 
            // PluginID
            // 
            this.PluginID.DataPropertyName = "PluginID";
            this.PluginID.HeaderText = "PluginID";
            this.PluginID.IsDropDownSearch = false;
            this.PluginID.Name = "PluginID";
            this.PluginID.ReadOnly = true;
            this.PluginID.SearchTrigger = null;
            this.PluginID.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.PluginID.Visible = false;
            this.PluginID.Width = 57;
            // 
            // MenueID
            // 
            this.MenueID.DataPropertyName = "MenueID";
            this.MenueID.HeaderText = "MenueID";
            this.MenueID.IsDropDownSearch = false;
            this.MenueID.Name = "MenueID";
            this.MenueID.ReadOnly = true;
            this.MenueID.SearchTrigger = null;
            this.MenueID.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.MenueID.Visible = false;
            this.MenueID.Width = 61;
            // 
            // OkHeaderGroupMenuSettings
            // 
            this.OkHeaderGroupMenuSettings.Dock = DockStyle.Fill;
            this.OkHeaderGroupMenuSettings.HeaderVisibleSecondary = false;
            this.OkHeaderGroupMenuSettings.Location = new Point(10, 20);
            this.OkHeaderGroupMenuSettings.Name = "OkHeaderGroupMenuSettings";
            // 
            // OkHeaderGroupMenuSettings.Panel
            // 
            this.OkHeaderGroupMenuSettings.Panel.Controls.Add(this.okLabel3);
            this.OkHeaderGroupMenuSettings.Panel.Controls.Add(this.okBorderEdge3);
            this.OkHeaderGroupMenuSettings.Panel.Controls.Add(this.okLabel2);
            this.OkHeaderGroupMenuSettings.Panel.Controls.Add(this.okBorderEdge2);
            this.OkHeaderGroupMenuSettings.Panel.Controls.Add(this.okLabel1);
            this.OkHeaderGroupMenuSettings.Panel.Controls.Add(this.okBorderEdge1);
            this.OkHeaderGroupMenuSettings.Panel.Controls.Add(this.OkButtonDefaultSettings);
            this.OkHeaderGroupMenuSettings.Panel.Controls.Add(this.OkButtonDown);
            this.OkHeaderGroupMenuSettings.Panel.Controls.Add(this.OkButtonUp);
            this.OkHeaderGroupMenuSettings.Panel.Controls.Add(this.OkButtonDeleteDivider);
            this.OkHeaderGroupMenuSettings.Panel.Controls.Add(this.OkButtonAddDivider);
            this.OkHeaderGroupMenuSettings.Size = new Size(325, 555);
            this.OkHeaderGroupMenuSettings.TabIndex = 0;
            this.OkHeaderGroupMenuSettings.ValuesPrimary.Heading = "Untermenü anpassen";
            this.OkHeaderGroupMenuSettings.ValuesPrimary.Image = null;
            // 
            // okLabel3
            // 
            this.okLabel3.AutoSize = false;
            this.okLabel3.Location = new Point(20, 262);
            this.okLabel3.Name = "okLabel3";
            this.okLabel3.Size = new Size(282, 25);
            this.okLabel3.TabIndex = 31;
            this.okLabel3.TabStop = false;
            this.okLabel3.Values.Text = "Standardsortierung inkl. Trenner wiederherstellen:";
            // 
            // okBorderEdge3
            // 
            this.okBorderEdge3.AutoSize = false;
            this.okBorderEdge3.Location = new Point(20, 291);
            this.okBorderEdge3.Name = "okBorderEdge3";
            this.okBorderEdge3.Size = new Size(272, 1);
            this.okBorderEdge3.TabIndex = 30;
            this.okBorderEdge3.TabStop = false;
            this.okBorderEdge3.Text = "okBorderEdge3";
            // 
            // okLabel2
            // 
            this.okLabel2.AutoSize = false;
            this.okLabel2.Location = new Point(19, 142);
            this.okLabel2.Name = "okLabel2";
            this.okLabel2.Size = new Size(283, 25);
            this.okLabel2.TabIndex = 29;
            this.okLabel2.TabStop = false;
            this.okLabel2.Values.Text = "Menüeinträge oder Trenner umsortieren:";
            // 
            // okBorderEdge2
            // 
            this.okBorderEdge2.AutoSize = false;
            this.okBorderEdge2.Location = new Point(19, 171);
            this.okBorderEdge2.Name = "okBorderEdge2";
            this.okBorderEdge2.Size = new Size(272, 1);
            this.okBorderEdge2.TabIndex = 28;
            this.okBorderEdge2.TabStop = false;
            this.okBorderEdge2.Text = "okBorderEdge2";
            // 
            // okLabel1
            // 
            this.okLabel1.AutoSize = false;
            this.okLabel1.Location = new Point(19, 24);
            this.okLabel1.Name = "okLabel1";
            this.okLabel1.Size = new Size(283, 25);
            this.okLabel1.TabIndex = 27;
            this.okLabel1.TabStop = false;
            this.okLabel1.Values.Text = "Trenner einfügen oder entfernen:";
            // 
            // okBorderEdge1
            // 
            this.okBorderEdge1.AutoSize = false;
            this.okBorderEdge1.Location = new Point(19, 53);
            this.okBorderEdge1.Name = "okBorderEdge1";
            this.okBorderEdge1.Size = new Size(272, 1);
            this.okBorderEdge1.TabIndex = 26;
            this.okBorderEdge1.TabStop = false;
            this.okBorderEdge1.Text = "okBorderEdge1";
            // 
            // OkButtonDefaultSettings
            // 
            this.OkButtonDefaultSettings.ButtonStyle = ButtonStyle.Standalone;
            this.OkButtonDefaultSettings.KryptonCommand = this.CmdDefaultSettings;
            this.OkButtonDefaultSettings.Location = new Point(23, 298);
            this.OkButtonDefaultSettings.Name = "OkButtonDefaultSettings";
            this.OkButtonDefaultSettings.Size = new Size(124, 29);
            this.OkButtonDefaultSettings.TabIndex = 25;
            this.OkButtonDefaultSettings.Values.Text = "okButton4";
            // 
            // OkButtonDown
            // 
            this.OkButtonDown.ButtonStyle = ButtonStyle.Standalone;
            this.OkButtonDown.KryptonCommand = this.CmdMoveDown;
            this.OkButtonDown.Location = new Point(23, 210);
            this.OkButtonDown.Name = "OkButtonDown";
            this.OkButtonDown.Size = new Size(124, 29);
            this.OkButtonDown.TabIndex = 24;
            this.OkButtonDown.Values.Text = "okButton4";
            // 
            // OkButtonUp
            // 
            this.OkButtonUp.ButtonStyle = ButtonStyle.Standalone;
            this.OkButtonUp.KryptonCommand = this.CmdMoveUp;
            this.OkButtonUp.Location = new Point(23, 179);
            this.OkButtonUp.Name = "OkButtonUp";
            this.OkButtonUp.Size = new Size(124, 29);
            this.OkButtonUp.TabIndex = 23;
            this.OkButtonUp.Values.Text = "okButton3";
            // 
            // OkButtonDeleteDivider
            // 
            this.OkButtonDeleteDivider.ButtonStyle = ButtonStyle.Standalone;
            this.OkButtonDeleteDivider.KryptonCommand = this.CmdRemoveSeperator;
            this.OkButtonDeleteDivider.Location = new Point(23, 95);
            this.OkButtonDeleteDivider.Name = "OkButtonDeleteDivider";
            this.OkButtonDeleteDivider.Size = new Size(124, 29);
            this.OkButtonDeleteDivider.TabIndex = 22;
            this.OkButtonDeleteDivider.Values.Text = "okButton2";
            // 
            // OkButtonAddDivider
            // 
            this.OkButtonAddDivider.ButtonStyle = ButtonStyle.Standalone;
            this.OkButtonAddDivider.KryptonCommand = this.CmdAddSeperator;
            this.OkButtonAddDivider.Location = new Point(23, 60);
            this.OkButtonAddDivider.Name = "OkButtonAddDivider";
            this.OkButtonAddDivider.Size = new Size(124, 29);
            this.OkButtonAddDivider.TabIndex = 21;
            this.OkButtonAddDivider.Values.Text = "okButton1";
            
            // MenuVerwaltung
            // 
            this.ClientSize = new Size(1008, 730);
            this.ContentAreaBorders = false;
            this.Name = "MenuVerwaltung";
            this.PaddingButtonBar = new Padding(0, 0, 3, 0);
            ((ISupportInitialize)(this.OkHeaderGroupMain.Panel)).EndInit();
            this.OkHeaderGroupMain.Panel.ResumeLayout(false);
            this.OkHeaderGroupMain.Panel.PerformLayout();
        ((ISupportInitialize)(this.OkHeaderGroupMain)).EndInit();
            this.OkHeaderGroupMain.ResumeLayout(false);
            ((ISupportInitialize)(this.OkPanelButtonBar)).EndInit();
            this.OkPanelButtonBar.ResumeLayout(false);
            ((ISupportInitialize)(this.OkSplitContainerMenu.Panel1)).EndInit();
            this.OkSplitContainerMenu.Panel1.ResumeLayout(false);
            ((ISupportInitialize)(this.OkSplitContainerMenu.Panel2)).EndInit();
            this.OkSplitContainerMenu.Panel2.ResumeLayout(false);
            ((ISupportInitialize)(this.OkSplitContainerMenu)).EndInit();
            this.OkSplitContainerMenu.ResumeLayout(false);
            ((ISupportInitialize)(this.OkHeaderGroupMenu.Panel)).EndInit();
            this.OkHeaderGroupMenu.Panel.ResumeLayout(false);
        ((ISupportInitialize)(this.OkHeaderGroupMenu)).EndInit();
            this.OkHeaderGroupMenu.ResumeLayout(false);
            ((ISupportInitialize)(this.OKNavigatorMenu)).EndInit();
            this.OKNavigatorMenu.ResumeLayout(false);
            ((ISupportInitialize)(this.PageMenu)).EndInit();
            this.PageMenu.ResumeLayout(false);
            ((ISupportInitialize)(this.EntriesForCategory)).EndInit();
            ((ISupportInitialize)(this.OkHeaderGroupMenuSettings.Panel)).EndInit();
            this.OkHeaderGroupMenuSettings.Panel.ResumeLayout(false);
        ((ISupportInitialize)(this.OkHeaderGroupMenuSettings)).EndInit();
            this.OkHeaderGroupMenuSettings.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        #region << MenuLayoutSession >>
        /// <summary>
        /// Suspends grid painting for the duration of one edit. On Dispose it refreshes the grid
        /// only if Success is still true, then resumes painting. Sessions nest: for example,
        /// Seperator_ToNumbered opens its own session inside the move handlers.
        /// </summary>
        sealed private class MenuLayoutSession : IDisposable
        {
            /// <summary>
            /// The form whose grid this session suspends and refreshes.
            /// </summary>
            MenuVerwaltung Owner;
            string Sort;
            /// <summary>
            /// Callers set this from the operation's result. False skips the refresh, but painting
            /// still resumes.
            /// </summary>
            public bool Success = true;
            public MenuLayoutSession(MenuVerwaltung Owner)
            {
                this.Owner = Owner;
                // Painting stays suspended until Dispose, which is why every caller opens the
                // session in a using block.
                this.Owner.EntriesForCategory.SuspendPaint();
            }
            public void Dispose()
            {
                // Success starts as true, so a session left without setting it still triggers a
                // refresh.
                if (Success)
                    Owner.RefreshMenu();
                // Painting resumes only after the refresh, so the refreshed state is what gets
                // drawn.
                Owner.EntriesForCategory.ResumePaint();
            }
        }
        #endregion
    }
}
