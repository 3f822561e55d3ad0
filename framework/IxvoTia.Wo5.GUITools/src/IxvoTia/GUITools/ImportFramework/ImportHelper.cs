/*
 * Connects an import session, a mapping-grid binder and an import worker to Windows Forms grids
 * and commands. ImportHelper subscribes to two session events when it is built. When the session
 * asks for a GUI refresh, the mapping binder rebinds the mapping grid and the subclass then
 * rebinds the data grid. Before the session reads the rows to import, the grid's sort and filter
 * are copied onto the session. ImportIntoDb resets the session and hands the import to the worker.
 * The WinForms mapping binder wires the load and save commands and grid events. It keeps the
 * choice table's "used by" column in step with the target each mapping row picked, and filters the
 * drop-down list to free targets.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using IxvoTia.OfficeKit;
using IxvoTia.OfficeKit.Helpers;
using static IxvoTia.OfficeKit.Helpers.OperationThread;
using IxvoTia.OfficeKit.ImportFramework;

using IxvoTia.Wo5;
using IxvoTia.Wo5.GUITools;
using IxvoTia.OfficeKit.Krypton.Navigator;

namespace IxvoTia.GUITools.ImportFramework
{
    /// <summary>
    /// Base helper that owns one session, one mapping binder and one worker sharing that session;
    /// subclasses supply how sort, filter and data are moved between the session and a concrete
    /// GUI.
    /// </summary>
    public abstract class ImportHelper<SessionType, MappingGUIBinderType, ImportWorkerType>
                        : IImportHelper
        where SessionType : ImportSession
        where MappingGUIBinderType : ImportMappingGUIBinding
        where ImportWorkerType : ImportWorker
    {
        /// <summary>
        /// Reader the session loads from; it can stay null, in which case LoadImportData does
        /// nothing.
        /// </summary>
        private ImportDataSetReader _DatenLeser;
        public ImportDataSetReader ImportReader
        {
            get { return _DatenLeser; }
            set { _DatenLeser = value; }
        }

        /// <summary>
        /// Optional feedback target; when it is null, ImportIntoDb builds a fresh FeedbackProxy on
        /// every call.
        /// </summary>
        private IOperationFeedback _FeedbackHandler;
        public IOperationFeedback FeedbackHandler
        {
            get { return _FeedbackHandler; }
            set { _FeedbackHandler = value; }
        }

        /// <summary>
        /// A missing reader returns silently, leaving the session's data and header flag as they
        /// were.
        /// </summary>
        public void LoadImportData(bool FirstRowContainsColumnHeaders)
        {
            if (ImportReader == null)
            {
                return;
            }
            // The header flag is assigned first, so the session already holds it when
            // LoadImportData runs.
            this.Session.FirstRowContainsFieldlNames = FirstRowContainsColumnHeaders;
            this.Session.LoadImportData(ImportReader);
        }

        /// <summary>
        /// Returns the worker's own result, or false when the reset fails; showFeedback is only
        /// passed through to the worker.
        /// </summary>
        public virtual bool ImportIntoDb(bool showFeedback = true)
        {
            // The configured handler takes precedence, so callers that set FeedbackHandler get
            // every message of the import.
            IOperationFeedback feedback = this.FeedbackHandler;
            if (feedback == null)
            {
                // The negative span is passed on unchanged to FeedbackProxy, and its meaning lies
                // there.
                feedback = new FeedbackProxy("Import", "Gewählte Daten in Datenbank kopieren", TimeSpan.FromSeconds(-3));
            }
            feedback.SendMessage("Vorbereiten ...", KitMessageType.Process);

            // The worker only runs when the session could be reset; otherwise the import reports
            // false without touching the database.
            if (this.ResetImportForReuse())
            {
                feedback.SendMessage("Bereit zum Import.", KitMessageType.OK);
                // The same feedback object that got the preparation messages is handed to the
                // worker.
                return this.Worker.Import(feedback, showFeedback);
            }
            return false;
        }

        /// <summary>
        /// Virtual, so a subclass can add its own reset steps; its result decides whether
        /// ImportIntoDb runs the worker.
        /// </summary>
        protected virtual bool ResetImportForReuse()
        {
            bool ret = this.Session.ResetSessionForReuse();
            // A failed reset is remembered on the session so it is retried before the next import.
            this.Session.NeedsReset = !ret;
            return ret;
        }

        /// <summary>
        /// Set only by the constructor and never replaced, so the event subscriptions made there
        /// stay attached to the session in use.
        /// </summary>
        private SessionType _Session;
        public SessionType Session
        {
            get
            {
                return _Session;
            }
            private set
            {
                _Session = value;
            }
        }

        /// <summary>
        /// Set once in the constructor after the shared-session check.
        /// </summary>
        private ImportWorkerType _Worker;
        public ImportWorkerType Worker
        {
            get
            {
                return this._Worker;
            }
            private set { this._Worker = value; }
        }

        /// <summary>
        /// Protected setter lets subclasses swap the binder; the session's refresh handler always
        /// uses the current value.
        /// </summary>
        private MappingGUIBinderType _MappingGUIBinder;
        public MappingGUIBinderType MappingGUIBinder
        {
            get { return _MappingGUIBinder; }
            protected set { _MappingGUIBinder = value; }
        }

        /// <summary>
        /// A null Session or Worker fails with a NullReferenceException at its first use below,
        /// before any check throws.
        /// </summary>
        public ImportHelper(SessionType Session, MappingGUIBinderType MappingGuiBinder, ImportWorkerType Worker)
        {
            this.Session = Session;
            // The session raises this when its mapping or data changed; the handler rebinds both
            // grids.
            this.Session.RequiresRefreshGUI += new EventHandler(Session_RequiresRefreshGUI);
            // Raised by the session before it collects rows, so the GUI's sort and filter are
            // current at that moment.
            this.Session.GetImportRowsCall += new EventHandler(Session_GetImportRowsCall);
            this.MappingGUIBinder = MappingGuiBinder;
            this.Worker = Worker;
            // Worker and helper must share one session instance, or the import would read rows the
            // grid never showed.
            if (this.Worker.Session != this.Session)
            {
                throw new ArgumentException("The given Worker must work on the given Session!");
            }
        }

        /// <summary>
        /// Before the session reads rows to import, it takes over the grid's current sort and
        /// filter, so only what the user sees gets imported.
        /// </summary>
        private void Session_GetImportRowsCall(object sender, EventArgs e)
        {
            this.BindFilterAndSorting();
        }

        /// <summary>
        /// Must copy the GUI's current sort and filter into the session.
        /// </summary>
        protected abstract void BindFilterAndSorting();

        /// <summary>
        /// Must bind the session's import data to the GUI's data grid.
        /// </summary>
        protected abstract void BindSession();

        protected void PerformRefresh()
        {
            // Runs the same rebind as a session refresh event; the handler does not look at sender
            // or arguments, so nulls are passed.
            this.Session_RequiresRefreshGUI(null, null);
        }

        /// <summary>
        /// A session refresh rebinds the mapping grid first and the data grid second.
        /// </summary>
        private void Session_RequiresRefreshGUI(object sender, EventArgs e)
        {
            this.MappingGUIBinder.Bind2GUI(this.Session.Mapping);
            this.BindSession();
        }


    }


    /// <summary>
    /// WinForms version whose data grid is an OKGrid; the grid is stored after the base
    /// constructor, which only subscribes handlers and binds nothing yet.
    /// </summary>
    public class ImportHelper_WinForms<SessionType, MappingGUIBinderType, ImportWorkerType>
                        : ImportHelper<SessionType, MappingGUIBinderType, ImportWorkerType>
        where SessionType : ImportSession
        where MappingGUIBinderType : ImportMappingGUIBinding_WinForms
        where ImportWorkerType : ImportWorker
    {
        /// <summary>
        /// Grid showing the import rows; its binding source's Sort and Filter are what
        /// BindFilterAndSorting hands to the session.
        /// </summary>
        private OKGrid _ImportDataGrid;
        public OKGrid ImportDataGrid
        {
            get { return _ImportDataGrid; }
            private set { _ImportDataGrid = value; }
        }

        public ImportHelper_WinForms(SessionType Session, MappingGUIBinderType MappingGuiBinder,
                                        ImportWorkerType Worker, OKGrid ImportDataGrid)
                         : base(Session, MappingGuiBinder, Worker)
        {
            this.ImportDataGrid = ImportDataGrid;

        }

        protected override void BindFilterAndSorting()
        {
            // Sort and filter strings are copied as the binding source holds them, so the session
            // sees exactly what the grid shows.
            Session.SourceSort = ImportDataGrid.DataSource.Sort;
            Session.CustomSourceFilter = ImportDataGrid.DataSource.Filter;
        }

        protected override void BindSession()
        {
            // Clearing the data source first makes the grid drop its old columns before the new
            // table's columns are generated.
            this.ImportDataGrid.DataSource = null;

            // Binds to the first table of the import data set by its name; a data set with no
            // tables makes the indexer throw.
            OKBindingSource bs = new OKBindingSource(Session.ImportDataSet, Session.ImportDataSet.Tables[0].TableName);

            this.ImportDataGrid.DataSource = bs;
        }
    }

    /// <summary>
    /// Base binder that tracks which ImportMapping is shown and switches cleanly between mappings.
    /// </summary>
    public abstract class ImportMappingGUIBinding
    {
        /// <summary>
        /// Changed only by Bind2GUI, so unbinding always works on the mapping that was bound.
        /// </summary>
        public ImportMapping CurrentMapping { get; private set; }

        /// <summary>
        /// Handlers and controls of the previous mapping are detached before switching, so events
        /// from an old mapping never reach the grid.
        /// </summary>
        public void Bind2GUI(ImportMapping Mapping)
        {
            if (this.CurrentMapping != null)
            {
                // Unbinding must run before CurrentMapping is replaced, since both calls act on
                // the current mapping.
                this.UnbindEvents();
                this.UnbindGUI();
            }

            // Passing null leaves nothing bound; the next Bind2GUI then skips the unbind step.
            this.CurrentMapping = Mapping;

            if (this.CurrentMapping != null)
            {
                // The GUI is built before the mapping's events are attached, so an event raised by
                // a handler already finds the grid bound.
                this.BindGUI();
                this.BindEvents();
            }
        }

        protected abstract void BindGUI();
        protected abstract void UnbindGUI();

        /// <summary>
        /// Default reaction only shows a message; the WinForms binder overrides it to also mark the
        /// faulty row.
        /// </summary>
        protected virtual void Mapping_ExceptionOccurred_GetMappingInfo(object sender, ImportMapping.GetMappingInfoExceptionEventArgs e)
        {
            MessageBox.Show("Es liegt ein Fehler in der Zuordnung vor!", "Import", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Setting e.Cancel tells the mapping whether to go on loading.
        /// </summary>
        protected virtual void Mapping_ExceptionsOccurred_LoadImportMapping(object sender, ImportMapping.LoadImportMappingExceptionsEventArgs e)
        {
            // Answering No cancels loading; Yes applies only the assignments that fit the current
            // data.
            e.Cancel = DialogResult.No == MessageBox.Show("Fehler bei Übernahme der Zuordnung:"
                                                            + Environment.NewLine + Environment.NewLine
                                                            + "Nicht alle Zuordnungen können auf die importierten Daten angewendet werden."
                                                            + Environment.NewLine
                                                            + "Vermutlich wurde die Zuordnungs-Datei für eine andere Quelle zu importierender Daten angelegt."
                                                            + Environment.NewLine + Environment.NewLine
                                                            + "Eventuell enthält auch die erste Zeile der Importdatei nicht die Feldnamen."
                                                            + Environment.NewLine + Environment.NewLine
                                                            + "Sollen die möglichen Zuordnungen trotzdem übernommen werden?",
                                                         "Zuordnung laden", MessageBoxButtons.YesNo, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Removal with a new delegate instance works because delegates compare equal by target and
        /// method.
        /// </summary>
        protected virtual void UnbindEvents()
        {
            this.CurrentMapping.ExceptionOccurred_GetMappingInfo -= new ImportMapping.GetMappingInfoExceptionHandler(Mapping_ExceptionOccurred_GetMappingInfo);
            this.CurrentMapping.ExceptionsOccurred_LoadImportMapping -= new ImportMapping.LoadImportMappingExceptionsHandler(Mapping_ExceptionsOccurred_LoadImportMapping);
        }

        /// <summary>
        /// Bind2GUI always unbinds before binding, so each handler is attached at most once per
        /// mapping.
        /// </summary>
        protected virtual void BindEvents()
        {
            this.CurrentMapping.ExceptionOccurred_GetMappingInfo += new ImportMapping.GetMappingInfoExceptionHandler(Mapping_ExceptionOccurred_GetMappingInfo);
            this.CurrentMapping.ExceptionsOccurred_LoadImportMapping += new ImportMapping.LoadImportMappingExceptionsHandler(Mapping_ExceptionsOccurred_LoadImportMapping);
        }
    }

    /// <summary>
    /// Binds a mapping to a field-assignment grid and two commands; it relies on fixed column
    /// positions 0, 1 and 4 besides the named columns.
    /// </summary>
    public class ImportMappingGUIBinding_WinForms : ImportMappingGUIBinding
    {
        /// <summary>
        /// Grid of field assignments, one row per source field.
        /// </summary>
        protected OKGrid DGVFeldZuordnung { get; private set; }

        protected OKCommand LoadMapping { get; private set; }
        protected OKCommand SaveMapping { get; private set; }

        /// <summary>
        /// The commands' Execute events and visibility are only wired when a mapping is bound.
        /// </summary>
        public ImportMappingGUIBinding_WinForms(OKGrid dgvFeldZuordnung, OKCommand LoadMapping, OKCommand SaveMapping)
        {
            this.DGVFeldZuordnung = dgvFeldZuordnung;
            this.LoadMapping = LoadMapping;
            this.SaveMapping = SaveMapping;
        }

        /// <summary>
        /// Does nothing while no mapping is bound; the command's ExtraText, when set, replaces the
        /// default dialog title.
        /// </summary>
        private void SaveMapping_Execute(object sender, EventArgs e)
        {
            if (this.CurrentMapping != null)
            {
                OKCommand com = sender as OKCommand;
                string Msg = com != null && !string.IsNullOrEmpty(com.ExtraText) ? com.ExtraText : "Speichern der aktuellen Zuordnung";
                FileInfo fi = null;
                // The dialog is disposed before saving starts, so only the chosen path outlives
                // it.
                using (SaveFileDialog sfd = new SaveFileDialog())
                {
                    sfd.Title = Msg;
                    sfd.DefaultExt = ".txt";
                    sfd.Filter = "Text Dateien|*.txt";
                    // Only OK or Yes yield a file; any other result leaves fi null and nothing is
                    // saved.
                    switch (sfd.ShowDialog())
                    {
                        case DialogResult.OK:
                        case DialogResult.Yes:
                            fi = new FileInfo(sfd.FileName);
                            break;
                    }
                }
                if (fi != null)
                {
                    // Saving goes through the mapping's Owner, which writes the mapping currently
                    // in place.
                    this.CurrentMapping.Owner.SaveCurrentImportMapping(fi);
                }
            }
        }

        /// <summary>
        /// Loading works like saving, but afterwards the state of column 4 is rebuilt for every
        /// visible row.
        /// </summary>
        private void LoadMapping_Execute(object sender, EventArgs e)
        {
            if (this.CurrentMapping != null)
            {
                OKCommand com = sender as OKCommand;
                string Msg = com != null && !string.IsNullOrEmpty(com.ExtraText) ? com.ExtraText : "Laden einer Zuordnung für den aktuellen Import";
                FileInfo fi = null;
                using (OpenFileDialog ofd = new OpenFileDialog())
                {
                    ofd.Title = Msg;
                    ofd.DefaultExt = ".txt";
                    ofd.Filter = "Text Dateien|*.txt";
                    switch (ofd.ShowDialog())
                    {
                        case DialogResult.OK:
                        case DialogResult.Yes:
                            fi = new FileInfo(ofd.FileName);
                            break;
                    }
                }
                if (fi != null)
                {
                    // Loading may raise ExceptionsOccurred_LoadImportMapping, where the user
                    // decides whether to apply a partial mapping.
                    this.CurrentMapping.Owner.LoadImportMapping(fi);
                    // After loading, column 4 of each visible row is again editable only when its
                    // target allows strict compare, and an unmapped row (-1) is cleared to false.
                    for (int i = DGVFeldZuordnung.Rows.GetFirstRow(DataGridViewElementStates.Visible);
                         i >= 0;
                         i = DGVFeldZuordnung.Rows.GetNextRow(i, DataGridViewElementStates.Visible))
                    {
                        // Zero means no flags, so a row without a target ends up with a read-only
                        // cell.
                        MappingColumnProps props = 0;
                        DataRow r = DGVFeldZuordnung.DataSource.GetDataRow(i);
                        // The target ID column must hold an Int32; a DBNull there makes the
                        // unboxing cast throw.
                        Int32 bID = (Int32)r[CurrentMapping.MappingTargetIDCol];
                        if (bID != -1)
                        {
                            // Depends on the mapping table having its target relation as its first
                            // parent relation.
                            DataRow br = r.GetParentRow(r.Table.ParentRelations[0]);
                            props = this.CurrentMapping.GetSyncInfos(br);
                        }
                        DataGridViewCell cell = DGVFeldZuordnung[4, i];
                        cell.ReadOnly = ((props & MappingColumnProps.CanUseStrictCompare) == 0);
                        if (bID == -1)
                        {
                            cell.Value = false;
                        }
                        // Invalidating makes CellPainting run again, so a cell that turned
                        // read-only loses its check box at once.
                        DGVFeldZuordnung.InvalidateCell(cell);
                    }
                }
            }
        }

        /// <summary>
        /// Marks the mapping row that failed before telling the user, so the message points at a
        /// visible row.
        /// </summary>
        protected override void Mapping_ExceptionOccurred_GetMappingInfo(object sender, ImportMapping.GetMappingInfoExceptionEventArgs e)
        {
            // Returns -1 when the mapping row is not in the grid's binding source; then only the
            // message is shown.
            int rowIndex = this.DGVFeldZuordnung.DataSource.GetRowsIndexInBindingSource(e.MappingRow);
            if (rowIndex > -1)
            {
                DGVFeldZuordnung.ClearSelection();
                DGVFeldZuordnung.Rows[rowIndex].Selected = true;
                // Setting CurrentCell to the first visible column scrolls the grid to the marked
                // row.
                DGVFeldZuordnung.CurrentCell =
                    DGVFeldZuordnung[
                        DGVFeldZuordnung.Columns.GetFirstColumn(DataGridViewElementStates.Visible).Index,
                        rowIndex];
            }
            MessageBox.Show("Es liegt ein Fehler in der Zuordnung vor!" + Environment.NewLine + "Die entsprechende Zeile ist markiert.",
                            "Import", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// The commands are shown only while a mapping is bound and hidden again by UnbindCommands.
        /// </summary>
        private void BindCommands()
        {
            this.BindCommandEvents(this.LoadMapping, this.SaveMapping);
            this.LoadMapping.Visible = true;
            this.SaveMapping.Visible = true;
        }

        private void UnbindCommands()
        {
            this.UnbindCommandEvents(this.LoadMapping, this.SaveMapping);
            this.LoadMapping.Visible = false;
            this.SaveMapping.Visible = false;
        }

        /// <summary>
        /// Null commands are skipped here, so a binder built without one of them attaches only the
        /// other handler.
        /// </summary>
        private void BindCommandEvents(OKCommand LoadMapping, OKCommand SaveMapping)
        {
            if (LoadMapping != null)
            {
                LoadMapping.Execute += this.LoadMapping_Execute;
            }
            if (SaveMapping != null)
            {
                SaveMapping.Execute += this.SaveMapping_Execute;
            }
        }

        private void UnbindCommandEvents(OKCommand LoadMapping, OKCommand SaveMapping)
        {
            if (LoadMapping != null)
            {
                LoadMapping.Execute -= this.LoadMapping_Execute;
            }
            if (SaveMapping != null)
            {
                SaveMapping.Execute -= this.SaveMapping_Execute;
            }
        }

        /// <summary>
        /// Rebuilds the mapping grid from the mapping's table and attaches the grid handlers before
        /// styling columns.
        /// </summary>
        private void BindGrid()
        {
            // Clearing first drops the columns generated for the previous mapping table.
            this.DGVFeldZuordnung.DataSource = null;

            this.DGVFeldZuordnung.DataSource = new OKBindingSource(this.CurrentMapping.MappingSet,
                                                                        this.CurrentMapping.MappingTable.TableName);

            // Column styling below expects the grid's event handlers to be attached, so a null
            // grid stops binding with an exception.
            if (!BindGridEvents(DGVFeldZuordnung))
            {
                throw new Exception("Binding Mapping to GUI failed!");
            }

            // Columns 0 and 1 both fill with weight 50, so they split the width left over by the
            // other columns evenly.
            DGVFeldZuordnung.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            DGVFeldZuordnung.Columns[0].DefaultCellStyle.BackColor = Color.FromArgb(245, 245, 240);
            DGVFeldZuordnung.Columns[0].DefaultCellStyle.ForeColor = Color.DimGray;
            // Selection colours equal the normal colours, so selecting a row does not highlight
            // column 0.
            DGVFeldZuordnung.Columns[0].DefaultCellStyle.SelectionBackColor = Color.FromArgb(245, 245, 240);
            DGVFeldZuordnung.Columns[0].DefaultCellStyle.SelectionForeColor = Color.DimGray;
            DGVFeldZuordnung.Columns[0].FillWeight = 50f;
            DGVFeldZuordnung.Columns[1].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            DGVFeldZuordnung.Columns[1].FillWeight = 50f;
            // Optional columns are looked up by name and styled only when present.
            DataGridViewColumn dgvcol = DGVFeldZuordnung.Columns["_v_Spezial"];
            if (dgvcol != null)
            {
                dgvcol.HeaderText = "Sonderbehandlung";
                dgvcol.Width = 50;
                dgvcol.DefaultCellStyle.BackColor = Color.FromArgb(245, 245, 240);
                dgvcol.DefaultCellStyle.ForeColor = Color.DimGray;
                dgvcol.DefaultCellStyle.SelectionBackColor = Color.FromArgb(245, 245, 240);
                dgvcol.DefaultCellStyle.SelectionForeColor = Color.DimGray;
            }
            // The "_vw_(*)" column is sized to its content and cannot be edited.
            dgvcol = DGVFeldZuordnung.Columns["_vw_(*)"];
            if (dgvcol != null)
            {
                dgvcol.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
                dgvcol.ReadOnly = true;
            }
        }

        /// <summary>
        /// Only the grid handlers are detached; the old data source stays until the next BindGrid
        /// replaces it.
        /// </summary>
        private void UnbindGrid()
        {
            this.UnbindGridEvents(this.DGVFeldZuordnung);
        }

        /// <summary>
        /// Returns false only for a null grid, which BindGrid turns into an exception.
        /// </summary>
        protected virtual bool BindGridEvents(OKGrid dataGridView)
        {
            if (dataGridView == null)
            {
                return false;
            }
            dataGridView.EditingControlShowing += this.DGVFeldZuordnung_EditingControlShowing;
            dataGridView.CellEndEdit += this.DGVFeldZuordnung_CellEndEdit;
            dataGridView.CellValueChanged += this.DGVFeldZuordnung_CellValueChanged;
            dataGridView.CellPainting += this.dataGridView_CellPainting;
            return true;
        }

        /// <summary>
        /// Mirrors BindGridEvents, detaching the same four handlers.
        /// </summary>
        protected virtual bool UnbindGridEvents(OKGrid dataGridView)
        {
            if (dataGridView == null)
            {
                return false;
            }
            dataGridView.CellPainting -= this.dataGridView_CellPainting;
            dataGridView.EditingControlShowing -= this.DGVFeldZuordnung_EditingControlShowing;
            dataGridView.CellEndEdit -= this.DGVFeldZuordnung_CellEndEdit;
            dataGridView.CellValueChanged -= this.DGVFeldZuordnung_CellValueChanged;
            return true;
        }

        /// <summary>
        /// Runs for every changed cell; only the target-choice column is handled here.
        /// </summary>
        private void DGVFeldZuordnung_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Changing the target field moves the claim in the choice table: the new row is marked
            // as used by this source field and the previously chosen row is freed.
            if (DGVFeldZuordnung.Columns[e.ColumnIndex].DataPropertyName == "_vw_ZielFeld_FixedChoiceID")
            {
                OKGrid gr = DGVFeldZuordnung;
                // The target column must use OKChoiceDropDownCell, or the cast throws.
                OKChoiceDropDownCell cell = (OKChoiceDropDownCell)gr[e.ColumnIndex, e.RowIndex];
                // The choice table behind the drop-down's binding source holds the claim column
                // that is updated below.
                DataTable ds = ((OKBindingSource)cell.DataSource).GetAttachedDataTable();
                MappingColumnProps props = 0;
                // A value of -1 means no target, so nothing is claimed and column 4 ends up
                // read-only and false.
                if (!object.Equals(-1, cell.Value))
                {
                    // Rows.Find looks up by primary key, so the choice table needs one keyed on
                    // the choice value.
                    DataRow newRow = ds.Rows.Find(cell.Value);
                    if (newRow != null)
                    {
                        // The claim stores the mapping row's source ID in the chosen target row.
                        newRow[CurrentMapping.BenutztBeiIDCol] = DGVFeldZuordnung.DataSource.GetDataRow(e.RowIndex)[CurrentMapping.MappingSourceIDCol];
                    }
                    props = this.CurrentMapping.GetSyncInfos(newRow);
                }
                // Example: a row moving from target 7 to target 9 first claims row 9 with its
                // source ID, then sets row 7's claim back to DBNull.
                if (this.oldValue != null && !object.Equals(-1, this.oldValue))
                {
                    DataRow delRow = ds.Rows.Find(this.oldValue);
                    if (delRow != null)
                    {
                        delRow[CurrentMapping.BenutztBeiIDCol] = DBNull.Value;
                    }
                }
                // Column 4 follows the new target: editable only with strict compare, preset to
                // true when the target allows Lic.
                DataGridViewCell dgvCell = gr[4, e.RowIndex];
                // Example: props holding only CanUseStrictCompare makes the cell editable and
                // false; props with CanUseLic sets the cell to true.
                dgvCell.ReadOnly = ((props & MappingColumnProps.CanUseStrictCompare) == 0);
                dgvCell.Value = ((props & MappingColumnProps.CanUseLic) == MappingColumnProps.CanUseLic);
                DGVFeldZuordnung.InvalidateCell(dgvCell);
            }
        }

        /// <summary>
        /// Once editing ends, the tracked editing control is dropped, so its drop-down handlers
        /// treat it as a stale control.
        /// </summary>
        private void DGVFeldZuordnung_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            this.ec = null;
        }

        /// <summary>
        /// Editing control of the edit in progress; the drop-down handlers compare their sender
        /// against it.
        /// </summary>
        OKChoiceDropDownEditingControl ec;
        private void DGVFeldZuordnung_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // The value before editing is kept so CellValueChanged can free the row it had
            // claimed.
            if (this.DGVFeldZuordnung.EditingControl is OKChoiceDropDownEditingControl)
            {
                // Captured at edit start, before the user picks a new target, so CellValueChanged
                // can free the previous claim.
                this.oldValue = this.DGVFeldZuordnung.CurrentCell.Value;
                this.ec = (OKChoiceDropDownEditingControl)this.DGVFeldZuordnung.EditingControl;
                // Removing before adding keeps one subscription per handler, since editing
                // controls can be reused across edits.
                this.ec.DropDown -= new EventHandler(ec_DropDown);
                this.ec.DropDownClosed -= new EventHandler(ec_DropDownClosed);
                this.ec.DropDown += new EventHandler(ec_DropDown);
                this.ec.DropDownClosed += new EventHandler(ec_DropDownClosed);
            }
        }

        /// <summary>
        /// Only the editing control currently tracked restores its text after the filter is lifted;
        /// a control left over from an ended edit is unhooked.
        /// </summary>
        private void ec_DropDownClosed(object sender, EventArgs e)
        {
            // The local variable shadows the field; the comparison below uses this.ec to tell the
            // tracked control from others.
            OKChoiceDropDownEditingControl ec = (OKChoiceDropDownEditingControl)sender;
            if (ec == this.ec)
            {
                // Changing the filter can reset the shown text, so it is saved and written back.
                string s = (string)ec.EditingControlFormattedValue;
                ((OKBindingSource)ec.DataSource).Filter = null;
                ec.EditingControlFormattedValue = s;
            }
            else if (this.ec == null)
            {
                // With no edit in progress, the control is unhooked and its list filter cleared,
                // so it is not left showing only free targets.
                ec.DropDown -= new EventHandler(ec_DropDown);
                ec.DropDownClosed -= new EventHandler(ec_DropDownClosed);
                ((OKBindingSource)ec.DataSource).Filter = null;
            }
            else
            {
                // A different control is being tracked, so this one is only unhooked and its
                // filter is left to that edit.
                ec.DropDown -= new EventHandler(ec_DropDown);
                ec.DropDownClosed -= new EventHandler(ec_DropDownClosed);
            }
        }

        /// <summary>
        /// Filters the choice table to rows whose ImportFeldIndex is null, which are the targets no
        /// source field has claimed.
        /// </summary>
        private const string UsedAtID_ISNULL = "([ImportFeldIndex] IS NULL)";
        /// <summary>
        /// {0} takes the current row's source ID, so the list shows free targets plus the one this
        /// row already holds.
        /// </summary>
        private const string UsedAtID_ISNULL_OR = "([ImportFeldIndex] IS NULL) OR ([ImportFeldIndex] = {0})";
        /// <summary>
        /// Value the target cell had when editing began; read by ec_DropDown for the filter and by
        /// CellValueChanged to free the old claim.
        /// </summary>
        private object oldValue;

        /// <summary>
        /// Narrows the tracked control's list when it opens, sorted by Bezeichnung, to targets this
        /// row may pick.
        /// </summary>
        private void ec_DropDown(object sender, EventArgs e)
        {
            OKChoiceDropDownEditingControl ec = (OKChoiceDropDownEditingControl)sender;
            if (ec == this.ec)
            {
                // Changing sort and filter can reset the shown text, so it is saved here and
                // written back afterwards.
                string s = (string)ec.EditingControlFormattedValue;
                ((OKBindingSource)ec.DataSource).Sort = "Bezeichnung";
                ((OKBindingSource)ec.DataSource).Filter = (string.IsNullOrEmpty(this.oldValue.ToString())) ? UsedAtID_ISNULL : string.Format(UsedAtID_ISNULL_OR, this.DGVFeldZuordnung.DataSource.GetDataRow(ec.EditingControlRowIndex)[CurrentMapping.MappingSourceIDCol]);
                // Example: with source ID 3 the filter becomes "([ImportFeldIndex] IS NULL) OR
                // ([ImportFeldIndex] = 3)"; an empty old value, such as DBNull, whose text is
                // empty, keeps only free targets.
                ec.EditingControlFormattedValue = s;
            }
            else
            {
                // A control that is not the tracked one is unhooked and its list is left
                // unfiltered.
                ec.DropDown -= new EventHandler(ec_DropDown);
                ec.DropDownClosed -= new EventHandler(ec_DropDownClosed);
            }
        }

        /// <summary>
        /// Header cells (row index -1) and other columns keep the grid's default painting.
        /// </summary>
        private void dataGridView_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Read-only cells in column 4 are painted with background and border only, hiding
            // their check box.
            if (e.RowIndex >= 0 && e.ColumnIndex == 4
                                && (e.State & DataGridViewElementStates.ReadOnly) == DataGridViewElementStates.ReadOnly)
            {
                // Handled stops the default painting, which would otherwise draw the check box.
                e.Handled = true;
                // The brush is created per painted cell and disposed right after filling.
                using (Brush backBrush = new SolidBrush(e.CellStyle.BackColor))
                {
                    e.Graphics.FillRectangle(backBrush, e.CellBounds);
                }

                // Only background and border parts are drawn, so the cell looks empty but keeps
                // the grid lines.
                e.Paint(e.ClipBounds, DataGridViewPaintParts.Background | DataGridViewPaintParts.Border);
            }
        }

        /// <summary>
        /// The grid is bound before the commands, so the load and save handlers find a bound grid
        /// when they can first run.
        /// </summary>
        protected override void BindGUI()
        {
            this.BindGrid();
            this.BindCommands();
        }

        /// <summary>
        /// Reverses BindGUI: grid handlers are detached and the commands are unhooked and hidden.
        /// </summary>
        protected override void UnbindGUI()
        {
            this.UnbindGrid();
            this.UnbindCommands();
        }
    }
}
