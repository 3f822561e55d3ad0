/*
 * Backup, restore and export of the mandant databases from the mandant grid, plus saving the form
 * layout, a cached shared-folder setting and the status and licence cells of that grid. The Backup
 * handler picks an action from the clicked menu item's Tag. Each action first refuses while
 * initialisation is unfinished or while the login database server is not the local machine. Backup
 * and export then take an in-process lock and a network file lock on the auto-backup lock file
 * before calling the backup facade. Restore runs the facade on an operation thread with a feedback
 * window and marshals its callback back to the UI thread.
 */
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.Wo5.GUITools;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Windows.Forms;

namespace IxvoTia.WinOfficePro5.DataBase;

public sealed partial class BenutzerVerwaltung : OfficeKit.GUIBase.BaseForms.Wo5MasterDetailFiltered
{
    #region Backup

    /// <summary>
    /// Restores a backup through the facade while UI clicks are suppressed, then rebuilds the
    /// filtered data set manager and reports success or cancellation.
    /// </summary>
    private void RestoreBackup()
    {
        //wenn Init noch nicht fertig alles abbrechen.
        if (!InitFinished)
        {
            System.Windows.Forms.MessageBox.Show(@"Bitte warten Sie bis die Initialisierung beendet wurde.", @"office freund", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }

        //Nur auf Server verfügbar.
        if (!OfficeKit.DataBase.Maintenance.MSSqlServer.IsOnLocalMachine(GetBenutzerDbServer()))
        {
            System.Windows.Forms.MessageBox.Show(@"Das Wiederherstellen von Backups ist nur auf dem Server möglich!", @"Nur Server", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }

        // Stays false unless the operation returns true. If the operation throws, the finally
        // block still runs, but no result message is shown because the exception propagates.
        bool Done = false;
        Cursor = Cursors.WaitCursor;
        SupressClicks();
        // The window handle is read here on the UI thread because the delegate below runs on
        // another thread, and touching Control.Handle from there would be a cross-thread access.
        IntPtr Handle = this.Handle;
        try
        {
            OfficeKit.Helpers.OperationThread.IOperationFeedback Feedback = new OfficeKit.Helpers.OperationFeedbackForm("Backup wiederherstellen", TimeSpan.Zero);

            // The result comes back as an object and is unboxed to bool. The callback passed as
            // the last facade argument runs on the worker side and must not touch controls
            // directly.
            Done = (bool)OfficeKit.Helpers.OperationThread.PerformOperationWait(new Func<OfficeKit.Helpers.OperationThread.IOperationFeedback, bool>(feedback => DataBase.Facades.DbBackupFacade.RestoreBackup(Handle, feedback, IsEinzelPlatz, (OfficeKit.Plugin.DbManager)ObjectBag.DataBaseManager, Connection, () =>
                {
                    // Invoke runs the block on the UI thread. AcceptChanges marks the rows in both
                    // data sets as unchanged, so rows loaded before the restore no longer count as
                    // pending edits. The server name and PCS are then stored in the facade's
                    // static members.
                    Invoke(new Action(() =>
                    {
                        foreach (string DataSetName in new string[] { "Mandanten", "Authentifizierung" })
                        {
                            var Data = GetDataSet(DataSetName);
                            Data?.AcceptChanges();
                        }
                        DataBase.Facades.DbBackupFacade.RestoreServer = GetBenutzerDbServer();
                        DataBase.Facades.DbBackupFacade.PCS = PCS;
                    }));
                })), Feedback);
        }
        finally
        {
            // The nested try/finally re-enables clicks and resets the cursor even if
            // reinitialising the data set manager throws. Reinitialisation runs whether the
            // restore succeeded, was cancelled or threw.
            try
            {
                InitFilteredDataSetManager();
            }
            finally
            {
                AllowClicks();
                Cursor = Cursors.Default;
            }
        }

        if (Done)
            System.Windows.Forms.MessageBox.Show(@"Wiederherstellung abgeschlossen.", @"Backup", MessageBoxButtons.OK, MessageBoxIcon.Information);
        else
            System.Windows.Forms.MessageBox.Show(@"Wiederherstellung abgebrochen.", @"Backup", MessageBoxButtons.OK, MessageBoxIcon.Warning);

        // Taken after the data set manager was rebuilt, so the count reflects the grid as it
        // stands after the restore.
        Wizards.MandantNeu.MandantFacade.MandantCount = DGVMandanten.RowCount;
    }

    /// <summary>
    /// Exports the current grid row's mandant through the facade and, on success, offers to take a
    /// mandant that was online offline.
    /// </summary>
    private void CreateExport()
    {
        // The wait cursor is set before the checks so the finally block resets it on every early
        // return.
        Cursor = Cursors.WaitCursor;
        try
        {
            //wenn Init noch nicht fertig alles abbrechen.
            if (!InitFinished)
            {
                System.Windows.Forms.MessageBox.Show(@"Bitte warten Sie bis die Initialisierung beendet wurde.", @"office freund", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            //Nur auf Server verfügbar.
            if (!OfficeKit.DataBase.Maintenance.MSSqlServer.IsOnLocalMachine(GetBenutzerDbServer()))
            {
                System.Windows.Forms.MessageBox.Show(@"Das Exportieren von Mandanten ist nur auf dem Server möglich!", @"Nur Server", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            DataRow SelectedMandant = DataTableInBindingSourceTools.GetDataRow(DGVMandanten.CurrentRow);
            bool ExportingOfflineAlready = DataBase.Facades.BenutzerDbFacade.IsOffline(SelectedMandant);
            // For a mandant that is already offline, the user must confirm. The default button is
            // No, so pressing Enter cancels the export.
            if (ExportingOfflineAlready && (DialogResult.No == MessageBox.Show("Der Mandant ist offline." + Environment.NewLine
                                                                     + Environment.NewLine + "Wollen Sie ihn dennoch exportieren?",
                                                                       @"Mandant offline", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2)))
                return;

            DataBase.Facades.OFDataBaseInfo oddbi = DataBase.Facades.BenutzerDbFacade.GetInfoFor(SelectedMandant, BenutzerID, CompanyID);
            string UserName = GetUserName(BenutzerID);
            // The static FileLocks object serialises lock handling inside this process. The
            // NetworkFileLock below guards the same lock file across processes.
            lock (Wo5.Tools.NetworkFileLock.FileLocks)
            {
                Wo5.Tools.NetworkFileLock AutoBackupLock;
                try
                {
                    // If the lock cannot be taken, the constructor's TimeoutException is turned
                    // into a retry-later message. Any other exception propagates and the finally
                    // block resets the cursor.
                    AutoBackupLock = new Wo5.Tools.NetworkFileLock(DataBase.Plugins.AutoBackupPlugin.BackupLockFilePath, TimeSpan.FromSeconds(10), false, null, TimeSpan.FromHours(6));
                }
                catch (TimeoutException)
                {
                    System.Windows.Forms.MessageBox.Show("Aktion ist aktuell durch einen anderen Vorgang gesperrt." + Environment.NewLine + "Bitte versuchen Sie es später nochmals.", @"Export erzeugen", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                // The lock is held until the export and the follow-up offline prompt have both
                // finished. The prompt therefore keeps the lock while it waits for the user.
                using (AutoBackupLock)
                    if (DataBase.Facades.DbBackupFacade.CreateExport(oddbi, new Tuple<string, int>(UserName, BenutzerID), null))
                    {
                        //Wenn Mandant online, dann anbieten diesen "offlinezuschalten".
                        DataColumn Disabled = OfficeKit.Shared.DataColumnParser.FindColumn("Disabled", SelectedMandant.Table);
                        // The offer is skipped when the mandant was already offline or when the
                        // table has no Disabled column.
                        if (!ExportingOfflineAlready && Disabled != null)
                        {
                            DialogResult Answ = MessageBox.Show(@"Mandant jetzt offline schalten?" + Environment.NewLine + Environment.NewLine + @"Dies sollte verwendet werden," + Environment.NewLine + @"wenn die Arbeit am Mandanten" + Environment.NewLine + @"bis zum erneuten Import verhindert werden soll.",
                                            @"Mandant Export", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);

                            if (Answ == DialogResult.Yes)
                            {
                                // Writing the current short date into Disabled marks the row
                                // offline. Invalidating the status column makes CellValueNeeded
                                // recompute the icon, and UpdateDataSet saves the change.
                                SelectedMandant[Disabled] = OfficeKit.Data.DbAccessHelpers.Db_Now_Short;
                                DGVMandanten.InvalidateColumn(dgvcStatusPic.Index);
                                UpdateDataSet("Mandanten");
                            }
                        }
                    }
            }
        }
        finally
        {
            Cursor = Cursors.Default;
        }
    }

    /// <summary>
    /// allMandants true backs up every grid row; false backs up only the rows GetDataRowsToProceed
    /// selects.
    /// </summary>
    private void CreateBackup(bool allMandants)
    {
        //wenn Init noch nicht fertig alles abbrechen.
        if (!InitFinished)
        {
            System.Windows.Forms.MessageBox.Show(@"Bitte warten Sie bis die Initialisierung beendet wurde.", @"office freund", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }

        //Nur auf Server verfügbar.
        if (!OfficeKit.DataBase.Maintenance.MSSqlServer.IsOnLocalMachine(GetBenutzerDbServer()))
        {
            System.Windows.Forms.MessageBox.Show(@"Das Erstellen von Backups ist nur auf dem Server möglich!", @"Nur Server", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }

        Cursor = Cursors.WaitCursor;
        try
        {
            var odbiList = GetMandantRowsForBackup(allMandants);

            // A null list means the binding source had no data, so nothing happens and no message
            // is shown.
            if (odbiList != null)
                CreateBackup(odbiList);
        }
        finally
        {
            Cursor = Cursors.Default;
        }
    }

    /// <summary>
    /// Returns null when the grid's BindingSource has no data. Otherwise it turns the chosen rows
    /// into database infos for the backup facade, using the connection and current user and company
    /// IDs.
    /// </summary>
    private IEnumerable<DataBase.Facades.OFDataBaseInfo> GetMandantRowsForBackup(bool allMandants)
    {
        var OkGrid = DGVMandanten;
        return DataTableInBindingSourceTools.DataAvailable((BindingSource)OkGrid.DataSource) ?
                DataBase.Facades.BenutzerDbFacade.GetMandantInfosForBackup(GetDataRowsToProceed(OkGrid, allMandants),
                Connection, BenutzerID, CompanyID) : null;
    }

    /// <summary>
    /// Repeats the initialisation and local-server checks itself, then runs a full backup of the
    /// given items under the same two-level locking as the export.
    /// </summary>
    private void CreateBackup(IEnumerable<DataBase.Facades.OFDataBaseInfo> BackupItemInfos)
    {
        Cursor = Cursors.WaitCursor;
        try
        {
            //wenn Init noch nicht fertig alles abbrechen.
            if (!InitFinished)
            {
                System.Windows.Forms.MessageBox.Show(@"Bitte warten Sie bis die Initialisierung beendet wurde.", @"office freund", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            //Nur auf Server verfügbar.
            if (!OfficeKit.DataBase.Maintenance.MSSqlServer.IsOnLocalMachine(GetBenutzerDbServer()))
            {
                System.Windows.Forms.MessageBox.Show(@"Das Löschen von Mandanten ist nur auf dem Server möglich!", @"Nur Server", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            //erstmal ein FullBackup erstellen.
            string UserName = GetUserName(BenutzerID);

            lock (Wo5.Tools.NetworkFileLock.FileLocks)
            {
                Wo5.Tools.NetworkFileLock AutoBackupLock;
                try
                {
                    AutoBackupLock = new Wo5.Tools.NetworkFileLock(DataBase.Plugins.AutoBackupPlugin.BackupLockFilePath, TimeSpan.FromSeconds(10), false, null, TimeSpan.FromHours(6));
                }
                catch (TimeoutException)
                {
                    System.Windows.Forms.MessageBox.Show("Die Aktion wird aktuell durch einen anderen Vorgang gesperrt." + Environment.NewLine + "Bitte versuchen Sie es später nochmals.", @"Backup erstellen", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                // The lock file is released when the full backup returns or throws.
                using (AutoBackupLock)
                    DataBase.Facades.DbBackupFacade.CreateFullBackup(BackupItemInfos, new Tuple<string, int>(UserName, BenutzerID), null, false);
            }
        }
        finally
        {
            Cursor = Cursors.Default;
        }
    }

    #endregion

    /// <summary>
    /// Looks the user name up through the login database connection. It is passed to the facade
    /// together with the ID as the acting user.
    /// </summary>
    private string GetUserName(int benutzerID)
    {
        return DataBase.Facades.BenutzerDbFacade.GetUserName(benutzerID, Connection);
    }

    /// <summary>
    /// Per-user layout file: the application data folder for the program section, then the calling
    /// assembly's folder name, then MementoName.
    /// </summary>
    private string MemUserPath
    {
        get
        {
            return System.IO.Path.Combine(OfficeKit.Helpers.OfficeKitHelpers.GetApplicationDataPath(Wo5.Constants.Wo5Consts.PrgSectionBase), System.IO.Path.Combine(OfficeKit.Helpers.OfficeKitHelpers.GetCallerAssemblyFolder(), MementoName));
        }
    }

    /// <summary>
    /// Installation-wide layout file: the same relative path, but under the installation base path
    /// instead of application data.
    /// </summary>
    private string MemInstallPath
    {
        get { return System.IO.Path.Combine(OfficeKit.Helpers.OfficeKitHelpers.GetInstallationBasePath(), System.IO.Path.Combine(OfficeKit.Helpers.OfficeKitHelpers.GetCallerAssemblyFolder(), MementoName)); }
    }

    /// <summary>
    /// Loads the layout fallback in this order: per-user file, then installation file, then the
    /// base class fallback. The first that yields a non-null memento wins. The files are read
    /// without impersonation.
    /// </summary>
    protected override OfficeKit.Memento.IMemento GetFallbackPageMemento(OfficeKit.Memento.DbConfigLevel ConfigLevel)
    {
        OfficeKit.Memento.IMemento mem = null;

        OfficeKit.Remoting.Helpers.ImpersonatedIO.ImpersonatedIOExtensions.InvokeAs<OfficeKit.Remoting.Helpers.ImpersonatedIO.NoImpersonation>(() =>
        {
            if (System.IO.File.Exists(MemUserPath))
                mem = OfficeKit.Memento.Memento.Deserializer.FromDisk(MemUserPath, false);
            if (mem == null && System.IO.File.Exists(MemInstallPath))
                mem = OfficeKit.Memento.Memento.Deserializer.FromDisk(MemInstallPath, false);
            if (mem == null)
                mem = base.GetFallbackPageMemento(ConfigLevel);
        });
        // mem is assigned inside the InvokeAs delegate and read here once InvokeAs has returned.
        return mem;
    }

    /// <summary>
    /// Saves the current state to the per-user file on exit. A reset deletes that file instead, so
    /// the next GetFallbackPageMemento falls back to the installation file or the base class.
    /// </summary>
    protected override void SerializeStateOnExit(string AccessPath, bool ResetToDefault)
    {
        OfficeKit.Memento.Memento Ret;
        if (!ResetToDefault)
        {
            Ret = (OfficeKit.Memento.Memento)GetState();
            // When GetState yields null, nothing is written and any existing per-user file stays
            // as it was.
            if (Ret != null)
                using (OfficeKit.Helpers.FileAccessRightsSession<OfficeKit.Helpers.AccessInfo<OfficeKit.Helpers.PrgDataBaseRights>>.
                    New<OfficeKit.Remoting.Helpers.ImpersonatedIO.OFAdmin>(MemUserPath, true, false, null))
                {
                    // The write runs as OFAdmin inside a file access rights session opened on the
                    // same path.
                    OfficeKit.Remoting.Helpers.ImpersonatedIO.ImpersonatedIOExtensions.InvokeAs<OfficeKit.Remoting.Helpers.ImpersonatedIO.OFAdmin>(() => Ret.SerializeToDisk(MemUserPath));
                }
        }
        else if (OfficeKit.Remoting.Helpers.ImpersonatedIO.File<OfficeKit.Remoting.Helpers.ImpersonatedIO.OFAdmin>.Exists(MemUserPath))
            OfficeKit.Remoting.Helpers.ImpersonatedIO.File<OfficeKit.Remoting.Helpers.ImpersonatedIO.OFAdmin>.Delete(MemUserPath);
    }

    #region Vorgabe GUI



    #region Menu 'Info'

    /// <summary>
    /// Shows an about box that includes the data source of the OLE DB connection string.
    /// </summary>
    private void cmdLocalAbout_Execute(object sender, EventArgs e)
    {
        var CsBuilder = new System.Data.OleDb.OleDbConnectionStringBuilder(Connection);// Pa => Pfad wo die Adminfile liegt (kann Remote sein)
        string BenutzerverDbPfad = CsBuilder.DataSource;

        // AppendLine(Environment.NewLine) writes the newline text and then another line break.
        // Each such call therefore leaves two empty lines between the sections.
        string Content = new System.Text.StringBuilder()
            .AppendLine("office freund")
            .AppendLine(Environment.NewLine)
            .AppendLine("Version: " + Wo5.Constants.Wo5Consts.Version_Wo5)
            .AppendLine(Environment.NewLine)
            .AppendLine(@"Benutzerdatei: " + BenutzerverDbPfad)
            .AppendLine(Environment.NewLine)
            .AppendLine("Die Unternehmersoftware")
            .AppendLine("Musterfirma AG")
            .AppendLine("Beispielweg 1")
            .AppendLine("12345 Musterstadt")
            .AppendLine(Wo5.Constants.Wo5Consts.Copyright)
            .ToString();
        System.Windows.Forms.MessageBox.Show(Content, @"Über", MessageBoxButtons.OK, MessageBoxIcon.Information);
    }
    #endregion

    /// <summary>
    /// The value is read lazily from the database and cached. A cached value that is null, empty or
    /// only whitespace counts as missing, so every read queries again until a real path comes back.
    /// </summary>
    public string GlobalSharedFolder
    {
        get
        {
            if (string.IsNullOrWhiteSpace(_globalSharedFolder))
            {
                using (OfficeKit.Data.IDbAccessHelpers dbAccess = OfficeKit.Data.DbAccessHelpers.New(@"BnV_GetGlobalSharedFolder", Connection, UserDbType))
                    _globalSharedFolder = dbAccess.GetDbSharedFolder();
            }
            return _globalSharedFolder;
        }
        private set
        {

            // The database is updated only when the new path differs from the current value and
            // exists as a directory for OFUser. Comparing against the getter may itself trigger a
            // database read.
            if (value != this.GlobalSharedFolder && OfficeKit.Remoting.Helpers.ImpersonatedIO.Directory<OfficeKit.Remoting.Helpers.ImpersonatedIO.OFUser>.Exists(value))
                using (OfficeKit.Data.IDbAccessHelpers dbAccess = OfficeKit.Data.DbAccessHelpers.New(@"BnV_GetGlobalSharedFolder", Connection, UserDbType))
                {
                    // Single quotes are doubled for the SQL literal, so a path like \\srv\it's is
                    // stored as \\srv\it''s. Only the row with SharedFolderID 1 changes.
                    dbAccess.ExecuteQueryExt(string.Format(@"UPDATE [TSharedFolder] SET [SharedFolderUNC] = '{0}' WHERE [SharedFolderID]=1", value.Replace("'", "''")));
                    // Clearing the cache makes the next read fetch the stored value from the
                    // database instead of trusting value.
                    _globalSharedFolder = null;
                }
        }
    }

    /// <summary>
    /// A UNC shared folder means more than one workstation. For example, \\server\share gives
    /// false, while C:\Daten gives true.
    /// </summary>
    public bool IsEinzelPlatz => !GlobalSharedFolder.StartsWith(@"\\");

    /// <summary>
    /// Any sender other than a KryptonContextMenuItem runs a backup of all mandants. A menu item's
    /// Tag is cast to Local_CallType_Backup, and a value with no case here throws
    /// NotImplementedException.
    /// </summary>
    private void Backup(object sender, EventArgs e)
    {
        var Call = Local_CallType_Backup.Ausfuehren_All;
        if (sender is KryptonContextMenuItem clk)
            Call = (Local_CallType_Backup)clk.Tag;
        switch (Call)
        {
            case Local_CallType_Backup.Ausfuehren_All:
                CreateBackup(true);
                break;
            case Local_CallType_Backup.Ausfuehren_Selected:
                CreateBackup(false);
                break;
            case Local_CallType_Backup.Einlesen:
                RestoreBackup();
                break;
            case Local_CallType_Backup.Export:
                CreateExport();
                break;
            case Local_CallType_Backup.Konfigurieren:
                ConfigureBackup();
                break;
            default:
                throw new NotImplementedException("Diese Backup-Funktionalität wird nicht unterstützt.");
        }
    }

    /// <summary>
    /// Splits the login database connection into server and database file path and returns the
    /// server. The local-machine checks above compare against this value.
    /// </summary>
    internal string GetBenutzerDbServer()
    {
        string SqlServer, DbFullPath;
        DataBase.Facades.BenutzerDbFacade.GetNamesFromBenutzerDbConnection(Connection, out SqlServer, out DbFullPath);
        // The flag limits the log entry with both values to the first call while it stays set.
        if (!hasWrittenBenutzerDbInfo)
        {
            OfficeKit.ErrorHandling.ErrorHandler.WriteMessageFileToLog("AnmeldeDatenbank.log", $"Anmelde-Datenbank {DbFullPath} befindet sich auf:{Environment.NewLine}{SqlServer}", 3, null);
            hasWrittenBenutzerDbInfo = true;
        }
        return SqlServer;
    }

    internal string GetBenutzerDbPath()
    {
        // Runs without a cancellation option, so the call cannot be cancelled.
        return Wo5.GUITools.OKDataBaseInfos.GetDbFilesFolderPath(DataBaseType, Connection, System.Threading.CancellationToken.None);
    }

    #region DataGridView

    /// <summary>
    /// Supplies values for the status icon and licence columns on demand. Header cells, which have
    /// index -1, are skipped.
    /// </summary>
    private void DGVMandanten_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
    {
        if (e.ColumnIndex == -1 || e.RowIndex == -1) return;

        if (e.ColumnIndex == dgvcStatusPic.Index)
        {
            var Row = DataTableInBindingSourceTools.GetDataRow((BindingSource)DGVMandanten.DataSource, e.RowIndex);
            if (Row == null)
                return;
            var Table = Row.Table;
            try
            {
                // A row without a licence client ID, or whose ID the main licence does not know,
                // gets the block icon.
                Guid? ClientID = DataBase.Facades.BenutzerDbFacade.GetMandantLicense(Row);
                if (ClientID == null)
                {
                    e.Value = Properties.Resources.Block_16;
                    return;
                }
                var Cli = License.FindClient((Guid)ClientID, false);
                if (Cli == null)
                {
                    e.Value = Properties.Resources.Block_16;
                    return;
                }

                bool Offline = DataBase.Facades.BenutzerDbFacade.IsOffline(Row);

                bool Exists;
                bool Online_Licensed = DataBase.Facades.BenutzerDbFacade.IsActiveMandant(Row, out Exists, null, true);

                var LicenseLastActivate = DataBase.Facades.BenutzerDbFacade.GetMandantLicenseLastActivate(Row);
                // Pending needs a licensed mandant whose last activation time lies in the future.
                // Without a licence the mandant never counts as pending.
                bool PendingActive = Online_Licensed && LicenseLastActivate.HasValue && LicenseLastActivate.Value > DateTime.Now;

                // The three flags are ORed into one state. For example, an online mandant that is
                // licensed and not pending gives Online|Active, which selects the read-write icon.
                MandantState State = (Offline ? MandantState.None : MandantState.Online) | (Online_Licensed ? MandantState.Active : MandantState.None) | (PendingActive ? MandantState.Pending : MandantState.None);
                switch (State)
                {
                    case (MandantState.None):                                                       // offline, nicht aktiv/unlizensiert
                        e.Value = Properties.Resources.DBreadOnlyOffline_16;
                        break;
                    case (MandantState.Active):                                                     // offline, aktiv.
                        e.Value = Properties.Resources.DBreadWriteOffline_16;
                        break;
                    case (MandantState.Online):                                                     // online, nicht aktiv/unlizensiert
                        e.Value = Properties.Resources.DBreadOnly_16;
                        break;
                    case (MandantState.Online_Active):                                              // online, lizenziert bis
                        e.Value = Properties.Resources.DBreadWrite_16;
                        break;
                    case (MandantState.Online_Pending):
                        e.Value = Properties.Resources.DBreadOnlyPending_16;
                        break;
                    case (MandantState.Offline_Pending):
                        e.Value = Properties.Resources.DBreadOnlyOfflinePending_16;
                        break;
                    // Any combination without its own case, such as one that is unlicensed and
                    // pending, shows the block icon.
                    default:
                        e.Value = Properties.Resources.Block_16;
                        break;
                }
            }
            catch { }
        }
        // Checked independently of the status branch above, which does not return when it finishes
        // normally.
        if (e.ColumnIndex == dgvcLizenz.Index)
        {
            // Without a main licence, every row shows a placeholder text instead of a client name.
            if (License == null)
            {
                e.Value = "# keine Hauptlizenz";
                return;
            }
            var Row = DataTableInBindingSourceTools.GetDataRow((BindingSource)DGVMandanten.DataSource, e.RowIndex);
            if (Row == null)
                return;
            var Table = Row.Table;
            try
            {
                Guid? ClientID = DataBase.Facades.BenutzerDbFacade.GetMandantLicense(Row);
                if (ClientID == null)
                {
                    e.Value = "# nicht zugewiesen";
                    return;
                }
                var Cli = License.FindClient((Guid)ClientID, false);
                if (Cli == null)
                {
                    e.Value = "# nicht gefunden";
                    return;
                }
                e.Value = Cli.ClientName_ListDisplay;
            }
            catch
            {
                // Unlike the status column, errors here are rethrown and reach the grid.
                throw;
            }
        }
    }

    #endregion

    #endregion
    /// <summary>
    /// PCS is disposed and cleared only on an explicit dispose. Designer components follow, then
    /// the base form.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            PCS?.Dispose();
            PCS = null;
        }

        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }
}
