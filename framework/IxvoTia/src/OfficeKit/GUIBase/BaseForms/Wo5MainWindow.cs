/*
 * A partial main window that lays out the buttons of a vertical button bar and mirrors their
 * commands into the "Aktionen" menu. It also sets preset behaviour on grids, builds the header
 * title from the plugin titles, opens internal plugins for the database admin commands, and opens
 * remote plugins modally to create or edit records. During layout, a running counter of added menu
 * entries is handed to the AfterAktionenItem hook after each entry. The remote calls share the
 * ModalPluginOpened flag, so only one such plugin is open at a time; the flag is cleared again
 * when the call ends, even on an exception.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Logon;

using IxvoTia.Wo5.GUITools;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using static IxvoTia.OfficeKit.Plugin.DbManager;
using IxvoTia.OfficeKit.RemoteLoader;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.LifetimeServices;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.Printing;
using IxvoTia.OfficeKit.Plugin.Communication;

namespace IxvoTia.OfficeKit.GUIBase.BaseForms
{
    public partial class Wo5MainWindow : Wo5BasisWindow
    {

        #region [#] Menüplugin Management


        /// <summary>
        /// Places controls top to bottom inside parent and adds a menu entry for each button
        /// command. With childs == null it walks parent.Controls and positions only the visible
        /// ones. With childs given, each null entry acts as a gap that also adds a menu separator.
        /// Calling with no extra arguments passes an empty array rather than null, so that call
        /// takes the childs branch and only runs the Before/After hooks.
        /// </summary>
        protected void InitializeNavigation(Control parent, params Control[] childs)
        {
            // Layout starts at the padding's top-left corner, and every control gets the same
            // width. For example, a parent 200 wide with left and right padding 5 gives controls
            // 190 wide.
            int XPos = PaddingButtonBar.Left;
            int YPos = PaddingButtonBar.Top;
            int ControlWidth = parent.Width - PaddingButtonBar.Left - PaddingButtonBar.Right;

            // Ct counts the menu entries added so far (items and separators) and is passed to
            // AfterAktionenItem after each one.
            int Ct = 0;
            PluginColorStyle PCS = this.PCS;

            // Plugin-Navigation
            if (childs == null)
            {
                foreach (Control c in parent.Controls)
                {
                    SetButtonStyleForButtonBar(c);

                    // Invisible controls are still styled but get no menu entry and take up no
                    // vertical space.
                    if (c.Visible)
                    {
                        if ((c is OKButton) || (c is OKSplitButton))
                        {
                            if (c is OKButton)
                            {
                                // In this branch every visible OKButton is mirrored into the menu,
                                // whatever ActiveForAutomaticMenuGeneration says.
                                AktionenMenu.DropDownItems.Add(CreateMenuItem(((OKButton)c).KryptonCommand, "Aktionen"));
                            }
                            else
                            {
                                OKSplitButton b = (OKSplitButton)c;
                                AktionenMenu.DropDownItems.Add(CreateMenuItem(b.KryptonCommand, "Aktionen"));
                                b.PluginStyle = PCS;
                            }
                            AfterAktionenItem(Ct);
                            Ct++;
                        }
                        // Each placed control moves the next one down by ChildHeight + ChildDist.
                        // With Top 5, ChildHeight 30 and ChildDist 4, the second control starts at
                        // 39.
                        c.SetBounds(XPos, YPos, ControlWidth, ChildHeight);
                        YPos = YPos + ChildHeight + ChildDist;
                    }
                }
            }
            else        // Hauptplugin-Navigation
            {
                // Set after a separator and cleared by any control that adds a menu item or is a
                // plain control. This keeps runs of null entries from adding more than one
                // separator. It starts false, so a leading null does add a separator.
                bool AkSeperatorNullActive = false;
                // Advances on every null entry, even when no separator is added, so the number
                // given to CreateMenuSeparator reflects the null's position in childs.
                int AkSeperatorCt = 1;
                // The before-hook runs once, just before the first entry, and only if childs has
                // at least one element.
                bool BeforeFirstCommandItemEvent = true;
                foreach (Control c in childs)
                {
                    if (BeforeFirstCommandItemEvent)
                    {
                        BeforeFirstCommandItemEvent = false;
                        BeforeFirstAktionenItem();
                    }
                    if (c != null)
                    {
                        SetButtonStyleForButtonBar(c);

                        if ((c is OKButton) || (c is OKSplitButton))
                        {
                            if (c is OKButton)
                            {
                                // A button without a command is only made visible. It adds no menu
                                // entry and leaves the separator flag unchanged.
                                if (((OKButton)c).KryptonCommand == null)
                                {
                                    c.Visible = true;
                                }
                                else
                                {
                                    // The attached command must be an OKCommand. Any other command
                                    // type throws here, and the controls after this one are left
                                    // unplaced.
                                    OKCommand CloseCmd = ((OKButton)c).KryptonCommand as OKCommand;
                                    if (CloseCmd == null)
                                        throw new Exception("OKButton in ButtonBar can only attach OKCommands");
                                    CloseCmd.Visible = true;
                                    // Only commands marked for automatic menu generation get a
                                    // menu item. A button whose command is not marked still gets
                                    // placed, but it does not clear the separator flag.
                                    if (CloseCmd.ActiveForAutomaticMenuGeneration)
                                    {
                                        AktionenMenu.DropDownItems.Add(CreateMenuItem(((OKButton)c).KryptonCommand, "Aktionen"));
                                        AfterAktionenItem(Ct);
                                        AkSeperatorNullActive = false;
                                        Ct++;
                                    }
                                }
                            }
                            else
                            {

                                if (((OKSplitButton)c).KryptonCommand == null)
                                {
                                    c.Visible = true;
                                }
                                else
                                {
                                    // Same rules as for OKButton: the command must be an
                                    // OKCommand, and only marked commands reach the menu.
                                    OKCommand CloseCmd = ((OKSplitButton)c).KryptonCommand as OKCommand;
                                    if (CloseCmd == null)
                                        throw new Exception("OKSplitButton in ButtonBar can only attach OKCommands");
                                    CloseCmd.Visible = true;
                                    if (CloseCmd.ActiveForAutomaticMenuGeneration)
                                    {
                                        AktionenMenu.DropDownItems.Add(CreateMenuItem(((OKSplitButton)c).KryptonCommand, "Aktionen"));
                                        AfterAktionenItem(Ct);
                                        AkSeperatorNullActive = false;
                                        Ct++;
                                    }
                                }

                                // Every split button gets the window's plugin colour style, with
                                // or without a command.
                                OKSplitButton b = (OKSplitButton)c;
                                b.PluginStyle = PCS;
                            }
                        }
                        else
                        {
                            // Controls that are not buttons are forced visible and count as
                            // content that ends a separator run.
                            c.Visible = true;
                            AkSeperatorNullActive = false;
                        }
                        c.SetBounds(XPos, YPos, ControlWidth, ChildHeight);
                        YPos = YPos + ChildHeight + ChildDist;
                    }

                    else                        // NullControl
                    {
                        // Only the first null of a run adds a separator. For childs {A, null,
                        // null, B}, one separator is added, yet both nulls add ChildNullDist to
                        // the vertical gap.
                        if (!AkSeperatorNullActive)
                        {
                            AktionenMenu.DropDownItems.Add(CreateMenuSeparator(AkSeperatorCt));
                            AfterAktionenItem(Ct);
                            Ct++;
                        }
                        YPos = YPos + ChildNullDist;
                        AkSeperatorCt++;
                        AkSeperatorNullActive = true;
                    }
                }
                // The after-hook runs even when childs is empty.
                AfterLastAktionenItem();
            }
        }

        #endregion



        #region [#] GUI-Setup

        /// <summary>
        /// Dots has the same underlying value as MasterEditable, so SetGridLayout gives it the
        /// MasterEditable settings. The NoAutomaticLayout variants match their counterparts except
        /// that Dock is left unchanged.
        /// </summary>
        public enum GridAppearance
        {
            MasterReadOnly,
            MasterReadOnly_NoAutomaticLayout,
            MasterEditable,
            MasterEditable_NoAutomticLayout,
            DetailReadOnly,
            SettingsEditable,
            /// <summary>Ein bearbeitbares Grid mit punktierten Zeilen (Positionen einer Maske).</summary>
            Dots = MasterEditable
        }

        /// <summary>
        /// Sets the layout of a grid and fixing this layout for further users
        /// </summary>
        /// <param name="grid">Grid to set</param>
        /// <param name="gridAppearance">Appearance of grid</param>
        protected void SetGridLayout(OKGridLight grid, GridAppearance gridAppearance)
        {
            // These settings apply to every appearance before the switch adds the mode-specific
            // ones. Properties a case does not touch keep their earlier value. For instance,
            // RowHeadersVisible is set only by DetailReadOnly, so switching a grid to another
            // appearance later does not turn row headers back on.
            grid.ColumnHeadersVisible = true;
            grid.ColumnHeadersHeight = _GridColumnHeadersHeight;
            grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            grid.EditMode = DataGridViewEditMode.EditOnEnter;
            grid.AllowUserToDeleteRows = false;
            grid.AllowUserToResizeRows = true;
            grid.ShowCellToolTips = true;

            // MasterReadOnly and DetailReadOnly select full rows and hide both cell and row
            // errors; DetailReadOnly also hides row headers and allows multi-select. The editable
            // modes select single cells and hide only cell errors. SettingsEditable also forbids
            // adding rows and reordering columns.
            switch (gridAppearance)
            {
                case GridAppearance.MasterReadOnly:
                    grid.Dock = DockStyle.Fill;
                    grid.ReadOnly = true;
                    grid.AllowUserToAddRows = false;
                    grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
                    grid.ShowCellErrors = false;
                    grid.ShowRowErrors = false;
                    break;
                case GridAppearance.MasterReadOnly_NoAutomaticLayout:
                    grid.ReadOnly = true;
                    grid.AllowUserToAddRows = false;
                    grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
                    grid.ShowCellErrors = false;
                    grid.ShowRowErrors = false;
                    break;
                case GridAppearance.MasterEditable:
                    grid.Dock = DockStyle.Fill;
                    grid.ReadOnly = false;
                    grid.AllowUserToAddRows = true;
                    grid.SelectionMode = DataGridViewSelectionMode.CellSelect;
                    grid.ShowCellErrors = false;
                    break;
                case GridAppearance.MasterEditable_NoAutomticLayout:
                    grid.ReadOnly = false;
                    grid.AllowUserToAddRows = true;
                    grid.SelectionMode = DataGridViewSelectionMode.CellSelect;
                    grid.ShowCellErrors = false;
                    break;
                case GridAppearance.DetailReadOnly:
                    grid.ReadOnly = true;
                    grid.RowHeadersVisible = false;
                    grid.AllowUserToAddRows = false;
                    grid.MultiSelect = true;
                    grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
                    grid.ShowCellErrors = false;
                    grid.ShowRowErrors = false;
                    break;
                case GridAppearance.SettingsEditable:
                    grid.Dock = DockStyle.Fill;
                    grid.ReadOnly = false;
                    grid.AllowUserToAddRows = false;
                    grid.AllowUserToOrderColumns = false;
                    grid.SelectionMode = DataGridViewSelectionMode.CellSelect;
                    grid.ShowCellErrors = false;
                    break;
            }
        }


        /// <summary>
        /// Sets the layout of a grid and fixing this layout for further users
        /// </summary>
        /// <param name="grid">Grid to set</param>
        /// <param name="gridAppearance">Appearance of grid</param>
        protected void SetGridLayout(OKGrid grid, GridAppearance gridAppearance)
        {
            // Applies exactly the same settings as the OKGridLight overload, so any change to one
            // appearance must be made in both methods to keep the two grid types consistent.
            grid.ColumnHeadersVisible = true;
            grid.ColumnHeadersHeight = _GridColumnHeadersHeight;
            grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            grid.EditMode = DataGridViewEditMode.EditOnEnter;
            grid.AllowUserToDeleteRows = false;
            grid.AllowUserToResizeRows = true;
            grid.ShowCellToolTips = true;

            switch (gridAppearance)
            {
                case GridAppearance.MasterReadOnly:
                    grid.Dock = DockStyle.Fill;
                    grid.ReadOnly = true;
                    grid.AllowUserToAddRows = false;
                    grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
                    grid.ShowCellErrors = false;
                    grid.ShowRowErrors = false;
                    break;
                case GridAppearance.MasterReadOnly_NoAutomaticLayout:
                    grid.ReadOnly = true;
                    grid.AllowUserToAddRows = false;
                    grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
                    grid.ShowCellErrors = false;
                    grid.ShowRowErrors = false;
                    break;
                case GridAppearance.MasterEditable:
                    grid.Dock = DockStyle.Fill;
                    grid.ReadOnly = false;
                    grid.AllowUserToAddRows = true;
                    grid.SelectionMode = DataGridViewSelectionMode.CellSelect;
                    grid.ShowCellErrors = false;
                    break;
                case GridAppearance.MasterEditable_NoAutomticLayout:
                    grid.ReadOnly = false;
                    grid.AllowUserToAddRows = true;
                    grid.SelectionMode = DataGridViewSelectionMode.CellSelect;
                    grid.ShowCellErrors = false;
                    break;
                case GridAppearance.DetailReadOnly:
                    grid.ReadOnly = true;
                    grid.RowHeadersVisible = false;
                    grid.AllowUserToAddRows = false;
                    grid.MultiSelect = true;
                    grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
                    grid.ShowCellErrors = false;
                    grid.ShowRowErrors = false;
                    break;
                case GridAppearance.SettingsEditable:
                    grid.Dock = DockStyle.Fill;
                    grid.ReadOnly = false;
                    grid.AllowUserToAddRows = false;
                    grid.AllowUserToOrderColumns = false;
                    grid.SelectionMode = DataGridViewSelectionMode.CellSelect;
                    grid.ShowCellErrors = false;
                    break;
            }
        }



        protected void UpdatePluginTitelValues()
        {
            // Builds "Title: Sub (SubSub)", leaving out empty parts. For example, "Orders", "Open"
            // and "" give "Orders: Open", while "Orders", "" and "3" give "Orders (3)". Both
            // subtitles must be non-null, because their Length is read.
            string Gesamt = PluginTitle;
            if (PluginSubTitle.Length > 0)
            {
                Gesamt = Gesamt + ": " + PluginSubTitle;
            }

            if (PluginSubSubTitle.Length > 0)
            {
                Gesamt = Gesamt + " (" + PluginSubSubTitle + ")";
            }
            OkHeaderGroupMain.ValuesPrimary.Heading = Gesamt;
            // The header description line shows PluginDate.
            OkHeaderGroupMain.ValuesPrimary.Description = this.PluginDate;
        }

        #endregion GUI-Setup

        #region [#] DB-Manager Actions

        /// <summary>
        /// CmdNewMandant: Neuen Mandanten anlegen
        /// </summary>
        private void NewMandant(object sender, EventArgs e)
        {
            MessageBox.Show("<NewMandant> Must be implemented!");
        }



        /// <summary>
        /// CmdSwitchMandant: Mandant wählen
        /// </summary>
        private void OpenMandant(object sender, EventArgs e)
        {
            MessageBox.Show("<OpenMandant> Must be implemented!");
        }


        /// <summary>
        /// CmdImportWo4xData: Import Wo4x-Data
        /// </summary>
        private void ImportWo4xData(object sender, EventArgs e)
        {
            MessageBox.Show("<ImportWo4xData> Must be implemented!");
        }



        /// <summary>
        /// CmdDBStructTest: Struktur aller Datenbanken testen
        /// </summary>
        private void DBStructTest(object sender, EventArgs e)
        {
            // Access is granted to the identity with BenutzerID 1, or to anyone for whom
            // HasUserRight reports the administrate right. If the first condition holds,
            // HasUserRight is not called.
            if (((PrincipalAccess.CurrentIdentity != null) && (PrincipalAccess.CurrentIdentity.BenutzerID == 1)) || GUIHelpers.HasUserRight(UserAccessRights.StandardScopes.AdministratorRights, UserAccessRights.Right.Administrate, true, false))
            {
                // The {0} placeholder receives an extra line break, so a blank line appears before
                // the question.
                if (MessageBox.Show(String.Format("Die Datenbankstruktur soll getestet und gegebenenfalls ergänzt werden." + Environment.NewLine +
                    "Dies kann einige Zeit in anspruch nehmen." + Environment.NewLine + "{0}Soll jetzt fortgefahren werden?", Environment.NewLine),
                    "Bestätigung", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    IDataBaseManager dbm = ObjectBag.DataBaseManager;
                    // A return value of 0 counts as success; any other value leads to the retry
                    // prompt.
                    if (dbm.UpdateDataBase(null) == 0)
                    {
                        MessageBox.Show("Die Struktur der Datenbanken wurde getestet und ergänzt.", "office freund");
                    }
                    else
                    {
                        if (MessageBox.Show("Die Struktur der Datenbanken konnte nicht ergänzt werden!" + Environment.NewLine + "Soll der Strukturtest noch einmal durchgeführt werden?", "office freund", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            // On Yes the update runs once more; no message reports the outcome of
                            // this second run.
                            dbm.UpdateDataBase(null);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// CmdBenutzerverwaltung: Benutzerverwaltung des Mandanten ausführen
        /// </summary>
        private void CmdBenutzerverwaltung_Execute(object sender, EventArgs e)
        {
            // Asks the local loader to create the user management plugin by its creation ID. The
            // returned instance is not kept.
            Loader.GetLocalLoader().CreatePluginInstance("#Internal.UserManagement.Default");
        }




        /// <summary>
        /// MdacMSJetRepair: MdacMSJetRepair
        /// </summary>
        private void MdacMSJetRepair(object sender, EventArgs e)
        {
            // Each of the database tool commands creates the same DbAdminTools plugin, and the
            // second argument selects the tool, here the MDAC/Jet repair.
            Loader.GetLocalLoader().CreatePluginInstance("#Internal.DbAdminTools", "DB_MdacMsjetRepair");
        }




        /// <summary>
        /// OpenDBBackupTool
        /// </summary>
        private void DBBackup(object sender, EventArgs e)
        {
            // Same DbAdminTools plugin, with the backup tool selected.
            Loader.GetLocalLoader().CreatePluginInstance("#Internal.DbAdminTools", "DB_Backup");
        }



        /// <summary>
        /// DBRestoreBackup
        /// </summary>
        private void DBRestoreBackup(object sender, EventArgs e)
        {
            // Same DbAdminTools plugin, with the restore tool selected.
            Loader.GetLocalLoader().CreatePluginInstance("#Internal.DbAdminTools", "DB_RestoreBackup");
        }



        /// <summary>
        /// DBReorganize (Compress + Repair)
        /// </summary>
        private void DBReorganize(object sender, EventArgs e)
        {
            // Same DbAdminTools plugin, with the reorganize tool selected.
            Loader.GetLocalLoader().CreatePluginInstance("#Internal.DbAdminTools", "DB_Reorganize");
        }

        #endregion



	#region Create, Update, View, Delete via Remote
	/// <summary>
	/// Opens the plugin named by CreationID and returns the key that the plugin reports back
	/// through the callback. It returns -1 if another modal plugin is already open, and 0 if
	/// creation was cancelled or no key was reported. CallMode.Remoting_NoResult treats the plugin
	/// as a print remoter; any other mode opens it as a modal dialog.
	/// </summary>
	protected int BezugAufRemote_FromGrid<TableType>(OKGrid DGV, string CreationID, CallMode Mode, DataTableInBindingSourceTools.CurrentRowSelector Selector, TableKey RelatedID, TypedTableTypedKey<TVorgang, int>[] BezugAuf_ImportIDs, TypedTableTypedKey<TVorgangHistorie, int> BezugAuf_History, bool UseInfoRows, bool UseEmptyRows)
	    where TableType: AnyTable, new()
	{
	    // Re-entry guard: a second call while a plugin is open returns -1 at once, without
	    // touching the flag.
	    if (ModalPluginOpened)
	        return -1;
	    ModalPluginOpened = true;
	    // The finally clears the flag on every exit after it was set, including the early return 0
	    // and exceptions.
	    try
	    {
	        // Written only by the callback, so it stays 0 unless the plugin sends a key.
	        int ID = 0;
	        // Each message from the plugin stores its key and, if a selector was given, selects
	        // the matching row. The callback object is disposed when the using block ends.
	        using (var resultMessages = new CallbackMessages<TypedTableTypedKey<TableType, int>>(this, (sender, Message) =>
	            {
	                ID = Message.TypedKey;
	                if (Selector != null)
	                    Selector.SelectCurrentRowByKey(ID);
	            }))
	        {
	            Cursor.Current = Cursors.WaitCursor;
	            // The plugin receives these values by position: callback, related key, import IDs,
	            // history key, the two row flags and a final true. Their order must match what the
	            // plugin expects.
	            object[] PluginParams = new Object[] { resultMessages, RelatedID, BezugAuf_ImportIDs, BezugAuf_History, UseInfoRows, UseEmptyRows, true };
	            ILocalLoader loader = Loader.GetLocalLoader();
	            // In print mode the plugin is used only if it implements IDisposable. It is then
	            // wrapped as an IPrintRemoter and printed with this window's handle, and disposed
	            // afterwards. A plugin that does not implement IDisposable is created and nothing
	            // more happens.
	            if (Mode == CallMode.Remoting_NoResult)
	            {
	                IPlugin plugin = loader.CreatePluginInstance(CreationID, PluginParams);
	                if (plugin is IDisposable)
	                {
	                    using (plugin as IDisposable)
	                    using (PluginContainer<IPrintRemoter> container = new PluginContainer<IPrintRemoter>((MarshalByRefObject)plugin))
	                    {
	                        container.Plugin.InvokeRemotePrinting(this.Handle, true, null);
	                    }
	                }
	            }
	            else
	            {
	                // For every other mode the created instance is wrapped as an IModalUIPlugin
	                // and opened modally. The container is disposed once the dialog returns.
	                using (PluginContainer<IModalUIPlugin> pluginContainter = new PluginContainer<IModalUIPlugin>((MarshalByRefObject)loader.CreatePluginInstance(CreationID, PluginParams)))
	                {
	                    // A null plugin means activation was cancelled.
	                    if (pluginContainter.Plugin == null)
	                        return 0; //Aktivierung wurde abgebrochen
	                    pluginContainter.Plugin.OpenModal();
	                }
	            }
	            Cursor.Current = Cursors.Default;
	            // By now the callback has had its chance to set ID during the modal call.
	            return ID;
	        }
	    }
	    finally
	    {
	        ModalPluginOpened = false;
	    }
	}

	/// <summary>
	/// Convenience overload that drops the dialog result. RelatedID and Presets default to null.
	/// </summary>
	protected int CmdNewEditRemote_FromGrid<TableType>(OKGrid DGV, string CreationID, CallMode Mode, DataTableInBindingSourceTools.CurrentRowSelector Selector, TableKey RelatedID = null, Dictionary<string, string> Presets = null) where TableType : AnyTable, new()
	{
	    KitDialogResult dialogResult;
	    return CmdNewEditRemote_FromGrid<TableType>(DGV, CreationID, Mode, Selector, RelatedID, Presets, out dialogResult);
	}
	protected int CmdNewEditRemote_FromGrid<TableType>(OKGrid DGV, string CreationID, CallMode Mode, DataTableInBindingSourceTools.CurrentRowSelector Selector, TableKey RelatedID, Dictionary<string, string> Presets, out KitDialogResult DialogResult) where TableType : AnyTable, new()
	{
	    // Without a grid there is no current row to read a key from, so the call reports Close,
	    // shows an error and returns 0.
	    if (DGV == null)
	    {
	        DialogResult = KitDialogResult.Close;
	        MessageBox.Show("Das zughörige Datengrid ist nicht angebunden.", "Neu", MessageBoxButtons.OK, MessageBoxIcon.Error);
	        return 0;
	    }
	    // Reads the primary key of the grid's current row and hands it to the key-based overload
	    // with the other arguments. The returned ID and DialogResult come from that call.
	    TypedTableTypedKey<TableType, int> EditKey = GetPrimaryKeyOfCurrentRow<TableType>(DGV);
	    return CmdNewEditRemote_FromGrid<TableType>(EditKey, CreationID, Mode, Selector, RelatedID, Presets, out DialogResult);
	}
	#endregion
    }
}
