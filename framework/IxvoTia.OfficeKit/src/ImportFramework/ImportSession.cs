using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;
using SimmoTech.Utils.Data;


namespace IxvoTia.OfficeKit.ImportFramework
{
    /// <summary>
    /// Represents a session where data is loaded from an external source,
    /// filtered, mapped and prepared for import.
    /// This class is the main entry point to a data import and is used
    /// to keep track of the current state of the data import process.
    /// </summary>
    public class ImportSession
    {
        private const string ColName_CheckCol = "_vw_X";
        /// <summary>
        /// DataColumn filter expression that matches only rows whose check column is true. The
        /// brackets keep the leading underscore name valid inside the expression syntax.
        /// </summary>
        private const string CheckboxSelected = "[" + ColName_CheckCol + "]=True";


        /// <summary>
        /// Gets the reference to the <see cref="TargetAccess"/> instance
        /// which belongs to this session.
        /// </summary>
        public TargetAccess TargetAccess
        { get; private set; }

        /// <summary>
        /// The target dataset containing the target table we want to import into
        /// and the source table for each target table mapped by this <see cref="ImportSession"/>.
        /// Also contains any table relations.
        /// </summary>
        public FastSerializableDataSet FillDataSet
        { get; protected set; }

        public string SourceInfo
        { get; private set; }

        public FastSerializableDataSet ImportDataSet
        { get; private set; }
        public bool FirstRowContainsFieldlNames
        { get; set; }

        /// <summary>
        /// This header is passed to each new ImportMapping, so changing it only affects mappings
        /// created afterwards.
        /// </summary>
        private string _MappingFileHeader = "OFFICEKIT 5.1 MAPPING";
        public string MappingFileHeader
        {
            get { return _MappingFileHeader; }
            set { _MappingFileHeader = value; }
        }

        public ImportMapping Mapping
        { get; private set; }

        // ################################################################
        public DataColumn CheckCol
        { get; protected set; }


        /// <summary>
        /// Gets or sets a custom filter expression to be added as an AND expression
        /// to the default filter expression (e.g. checked rows) applied to the 
        /// retrieval of the imported data rows (<see cref="GetImportedRows"/>).
        /// <seealso cref="DataColumn.Expression"/>
        /// </summary>
        public string CustomSourceFilter
        { get; set; }

        /// <summary>
        /// Gets the source data filter currently used to select a set of imported data rows
        /// (<see cref="GetImportedRows"/>) which are to be imported into the target dataset.
        /// </summary>
        /// <seealso cref="DataColumn.Expression"/>
        public string SourceFilter
        {
            get
            {
                // An empty or null custom filter falls back to the checkbox condition alone, so
                // unchecked rows are never returned.
                if (!string.IsNullOrEmpty(CustomSourceFilter))
                    return string.Format("({0})AND({1})", CustomSourceFilter, CheckboxSelected);
                else
                    return CheckboxSelected;
            }
        }

        /// <summary>
        /// Gets or sets the source data sort expression using the same sintax used by SQL's ORDER BY statement and
        /// the <see cref="DataView.Sort"/> property,
        /// used to select a set of imported data rows <see cref="GetImportedRows"/> which are to be imported into the target dataset.
        /// </summary>
        /// <seealso cref="DataView.Sort"/>
        public string SourceSort
        { get; set; }

        /// <summary>
        /// Sets this importers current synchronization mode and
        /// controls the way how a <c>SaveDataChanges</c> call
        /// saves the target data.
        /// </summary>
        /// <seealso cref="TargetAccess.SaveDataChanges"/>
        /// <returns>An ImportSyncType enum value</returns>
        /// <remarks>
        /// <para>
        /// Dataset managed datasources will commit their DataSets and
        /// SQL managed datasources may use this information to select
        /// appropriate CRUD operations (or they'd throw an error after
        /// all).
        /// </para>
        /// </remarks>
        public ImportSyncType SynchronizationMode
        { get; set; }


        // ################################################################
        /// <summary>
        /// Basic constructor. Takes a <paramref name="TargetAccess"/> access to
        /// importable target tables and keeps it for a subsequent call to <see cref="LoadImportData"/> and others.
        /// </summary>
        /// <param name="TargetAccess">The target table data source.</param>
        public ImportSession(TargetAccess TargetAccess)
        {
            this.TargetAccess = TargetAccess;
        }

        /// <summary>
        /// Loads the import data using the specified <see cref="ImportDataSetReader"/> (factory).
        /// </summary>
        /// <param name="DataSetReader">
        /// The data set reader instance which is to retrieve the import data set from an external source.
        /// </param>
        public void LoadImportData(ImportDataSetReader DataSetReader)
        {
            if (DataSetReader == null)
                throw new ArgumentNullException("DataSetReader");

            FastSerializableDataSet ResDS = null;
            string FileName = DataSetReader.GetImportFilePath();

            string ErrMsg = string.Empty;
            // An empty path, for example when no file was chosen, leaves the session state
            // unchanged.
            if (!string.IsNullOrEmpty(FileName))
            {
                SourceInfo = FileName;
                // The wait cursor is restored in finally, so it is reset even if reading the
                // dataset throws.
                Cursor.Current = Cursors.WaitCursor;
                try
                {
                    // The result is kept in the local first. ImportDataSet only takes it when the
                    // reader returns a dataset, so it stays consistent with Mapping and FillDataSet.
                    ResDS = DataSetReader.GetDataSet(FileName, FirstRowContainsFieldlNames, ref ErrMsg);
                    if (ResDS != null)
                    {
                        ImportDataSet = ResDS;
                        // JOB: extend data set with additional columns (check box etc.)
                        CreateExtraImportColumns();

                        // JOB: create a new dataset with standard data structure and mapping expression columns
                        RefreshFillDataSet();

                        // GUI subscribers are notified only after a dataset has been loaded and
                        // mapped successfully.
                        PublishTablesAndFields();
                    }
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// Loads a new set of fill columns (target mappings) according to the <see cref="TargetAccess"/>'s specifications.
        /// </summary>
        private void RefreshFillDataSet()
        {
            // Each refresh starts from a new empty target dataset, which discards any data
            // previously filled into FillDataSet.
            FillDataSet = TargetAccess.GetEmptyTargetDataSet();
            Mapping = CreateMappingInfrastructure();
            // The column predicate is passed so that helper columns such as the check column never
            // appear as mappable source fields.
            Mapping.FillMappingInfrastructure(FillDataSet, ImportDataSet, UseImportDataSetColumn4Mapping);
        }

        /// <summary>
        /// Creates some extra columns in the <see cref="System.Data.DataColumnCollection">DataColumns collection</see> 
        /// of the <see cref="ImportDataSet"/>  which will be used to
        /// store meta-information about the imported data set (the columns).
        /// Currently, the only extra column being appended is a <see cref="System.Windows.Forms.CheckBox">CheckBox</see> column
        /// (being of type bool) which responds (<c>AsBoolean</c>) to the <see cref="SourceFilter">SourceFilter Expression</see>
        /// for row filtering (-> an <see cref="DataColumn.Expression">Expression</see>.
        /// </summary>
        protected virtual void CreateExtraImportColumns()
        {
            // STEP03: add extra import columns for the import data set
            // JOB Part I: extend the column CheckCol to be used to dertermine the checked state of a row newly added to the ImportDataSet
            DataTable CurrDataTable = ImportDataSet.Tables[0];
            CheckCol = new DataColumn(ColName_CheckCol, typeof(bool));
            // DefaultValue true makes every source row, including rows already loaded into the
            // table, count as selected until the user unchecks it, so a fresh import selects all
            // rows.
            CheckCol.DefaultValue = true;
            CurrDataTable.Columns.Add(CheckCol);
        }


        /// <summary>
        /// Loads the current <see cref="ImportMapping"/> set from a file represented by a <see cref="FileInfo"/> instance.
        /// </summary>
        /// <param name="file">FileInfo pointing to the import mapping file to load.</param>
        public bool LoadImportMapping(FileInfo file)
        {
            // A missing file is reported by returning false instead of throwing. Read errors on an
            // existing file still propagate.
            if (!file.Exists) return false;

            string[] DefFile = File.ReadAllLines(file.FullName);
            LoadImportMapping(DefFile);
            return true;
        }

        /// <summary>
        /// Loads the current <see cref="ImportMapping"/> set a <see cref="StreamReader">stream</see>.
        /// </summary>
        /// <param name="MappingStream">StreamReader from which to read the import mapping.</param>
        public void LoadImportMapping(StreamReader MappingStream)
        {
            List<string> DefFile = new List<string>();
            // Reads until the end of the stream. The reader is not disposed here, so the caller
            // keeps ownership of it.
            for (string Line = MappingStream.ReadLine(); Line != null; Line = MappingStream.ReadLine())
            {
                DefFile.Add(Line);
            }
            LoadImportMapping(DefFile.ToArray());
        }


        /// <summary>
        /// Loads the current <see cref="ImportMapping"/>s from a pre-parsed
        /// <see cref="Array">array</see> of lines representing a "mapping definition".
        /// </summary>
        /// <param name="MappingDefs">Array of lines loaded from import mapping file.</param>
        public void LoadImportMapping(string[] MappingDefs)
        {
            // Requires Mapping to exist, meaning a dataset has been loaded through LoadImportData
            // first. Before that, Mapping is null.
            Mapping.FillMappingTable(MappingDefs, ImportDataSet, UseImportDataSetColumn4Mapping);
        }


        /// <summary>
        /// Saves the current mapping into a file specified by <paramref name="file"/>.
        /// </summary>
        /// <param name="file">FileInfo pointing to the import mapping file to save.</param>
        public void SaveCurrentImportMapping(FileInfo file)
        {
            string[] DefFile = Mapping.ExportCurrentMappingDefs();
            // WriteAllLines overwrites any existing file at this path.
            File.WriteAllLines(file.FullName, DefFile);
        }

        /// <summary>
        /// Saves the current <see cref="ImportMapping"/>s into a stream.
        /// </summary>
        /// <param name="MappingStream"><see cref="StreamWriter"/> to write the
        /// current set of <see cref="ImportMapping">ImportMappings</see> to.</param>
        public void SaveCurrentImportMapping(StreamWriter MappingStream)
        {
            // Each mapping line is written with the writer's newline. The writer is neither
            // flushed nor closed here.
            foreach (string line in SaveCurrentImportMapping())
                MappingStream.WriteLine(line);
        }

        /// <summary>
        /// Returns the current <see cref="ImportMapping"/>s as
        /// a set of strings.
        /// </summary>
        /// <returns>An array of mappings representing the current
        /// state of the import mapping definition.</returns>
        public string[] SaveCurrentImportMapping()
        {
            return Mapping.ExportCurrentMappingDefs();
        }

        /// <summary>
        /// Returns the imported rows contained in the <see cref="ImportDataSet"/>.
        /// </summary>
        /// <param name="SourceTable">The source data from where to select
        /// the imported rows.</param>
        /// <returns>An array of DataRow objects (originating from <paramref name="SourceTable"/>)
        /// that have been selected by applying the <see cref="SourceFilter"/> and <see cref="SourceSort"/>
        /// properties to the <paramref name="SourceTable"/>
        /// </returns>
        public DataRow[] GetImportedRows(DataTable SourceTable)
        {
            // Subscribers run before the rows are selected, so they can still adjust
            // CustomSourceFilter or SourceSort for this call.
            if (GetImportRowsCall != null)
                GetImportRowsCall(this, EventArgs.Empty);
            return OnGetImportedRows(SourceTable);
        }

        public bool NeedsReset { get; set; }
        public bool ResetSessionForReuse()
        {
            // Without a pending reset this returns true immediately and leaves the session
            // untouched. The method always returns true.
            if (!NeedsReset) return true;

            // The mapping is exported before the fill dataset is rebuilt, because
            // RefreshFillDataSet replaces Mapping with a new, empty instance. Reversing these
            // steps would lose the user's mapping.
            string[] MappingDef = SaveCurrentImportMapping();
            RefreshFillDataSet();
            // Published as a refresh before the mapping is reloaded, so subscribers rebuild their
            // display from the new fill dataset.
            PublishTablesAndFields(true);
            LoadImportMapping(MappingDef);
            NeedsReset = false;
            return true;
        }


        /// <summary>
        /// To be subscribed by the host form in order to refresh its display
        /// whenever the tables and fields of this session have been (re)published.
        /// </summary>
        public event EventHandler RequiresRefreshGUI;
        public event EventHandler GetImportRowsCall;

        protected void PublishTablesAndFields()
        {
            PublishTablesAndFields(false);
        }

        protected virtual void PublishTablesAndFields(bool IsRefresh)
        {
            // With no subscriber attached, publishing does nothing. IsRefresh is not used in this
            // base implementation.
            if (RequiresRefreshGUI != null)
                RequiresRefreshGUI(this, EventArgs.Empty);
        }

        /// <summary>
        /// Determines whether a column of the <see cref="ImportDataSet"/> takes part in the mapping.
        /// By default, every column except the <see cref="CheckCol"/> is used.
        /// </summary>
        /// <param name="Column">The column of the import data set to check.</param>
        /// <returns><c>true</c> if the column is to be used for mapping.</returns>
        protected virtual bool UseImportDataSetColumn4Mapping(DataColumn Column)
        {
            // Reference comparison. It excludes only the check column created for the current
            // dataset.
            return Column != CheckCol;
        }

        /// <summary>
        /// Annotates the <see cref="FillDataSet"/> and <see cref="ImportDataSet"/> with <see cref="ImportMapping"/>
        /// Infrastructure (DataColumns and -Relations).
        /// </summary>
        /// <returns>An infrastructure instance of type <see cref="ImportMapping"/>.</returns>
        protected virtual ImportMapping CreateMappingInfrastructure()
        {
            return new ImportMapping(this, MappingFileHeader);
        }

        /// <summary>
        /// Subclasses may overload this method (or subscribe to <see cref="GetImportRowsCall"/>) in order
        /// to control the way import-rows are (like a more complex
        /// filtering criteria that what <see cref="SourceFilter"/> may
        /// be capable of).
        /// </summary>
        /// <remarks>
        /// Note to subclasses (overloaders):
        /// If the parameter <paramref name="SourceTable"/> is not the MainTable of the instances current ImportDataSet, 
        /// then this call has to throw a <see cref="InvalidProgramException"/>, because this <see cref="ImportSession">ImportSession's</see>
        /// state (and arguments) are bound to the MainTable of the <see cref="ImportDataSet"/>.
        /// </remarks>
        protected virtual DataRow[] OnGetImportedRows(DataTable SourceTable)
        {
            // Reference comparison. Only the first table of the current ImportDataSet is accepted,
            // because the check column and the filter are only set up on that table.
            if (SourceTable != ImportDataSet.Tables[0])
                throw new InvalidProgramException("This ImportSession (" + this.GetType().Name +
                    ") does only work with ImportedRows from the MainTable of the instances current ImportDataSet!");
            // SourceSort may be null or empty, in which case Select returns the rows without a
            // specified order.
            return SourceTable.Select(SourceFilter, SourceSort);
        }
    }
}
