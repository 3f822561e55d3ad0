/*
 * Imports the rows of the session's first import table into one or more target tables. It then
 * matches them against existing database records and writes the result through the session's
 * target access. Import runs two phases. PrepareImport copies every source row field by field
 * along the mapping, sorts failures into two error dictionaries on a shared RowCopyJob, and
 * removes rejected rows. It then builds a sync key per master row, looks up matching records and
 * splits rows into new, single-match, multi-match and duplicate-key sets. StoreImport then writes
 * the data set. Subclasses supply the abstract signalling and error callbacks and can override the
 * virtual steps to change validation, grouping and sync behaviour.
 */
#pragma warning disable

namespace IxvoTia.OfficeKit.ImportFramework
{
    using IxvoTia.OfficeKit.DataBase;
    using IxvoTia.OfficeKit.DataBase.DataTableTyping;
    using IxvoTia.OfficeKit.Data;
    using IxvoTia.OfficeKit.Data.Conditions;
    using IxvoTia.OfficeKit.Data.Conditions.Compare;
    using IxvoTia.OfficeKit.Data.Conditions.Objects;
    using IxvoTia.OfficeKit.ErrorHandling;
    using IxvoTia.OfficeKit.Helpers;
    using IxvoTia.OfficeKit.LifetimeServices;
    using IxvoTia.OfficeKit.Logon;
    using IxvoTia.OfficeKit.Plugin;
    using IxvoTia.OfficeKit.Shared;
    using SimmoTech.Utils.Data;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.Serialization;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Threading.Tasks;
    using IOperationFeedback = IxvoTia.OfficeKit.Helpers.OperationThread.IOperationFeedback;
    
    /// <summary>
    /// Base class for a single import run bound to one ImportSession. Instance state such as
    /// RefToSourceColumn is set during preparation and read by the later steps, so the steps must
    /// run in the order Import drives them.
    /// </summary>
    public abstract class ImportWorker
    {
        /// <summary>
        /// Per-mapping extra settings: which target table the value goes to, and an optional Regex
        /// that cuts the string value down to its first match.
        /// </summary>
        public class ExtraMappingInfo
        {
			public Regex Regex;
            public int? DetailKenn;
			/// <summary>
			/// Index into the RowCopyJob.TargetTables and NewTargetRows arrays; index 0 is the main
			/// target table.
			/// </summary>
			public int TargetTableIndex;

			public ExtraMappingInfo(int TargetTableIndex,int? DetailKenn, Regex Regex)
			{
				this.Regex = Regex;
				this.DetailKenn = DetailKenn;
				this.TargetTableIndex= TargetTableIndex;
			}
		}

        /// <summary>
        /// One mapping entry pairing a column of the import source table with its target column and
        /// extra settings.
        /// </summary>
        public struct MappingListItem
        {
            public DataColumn SourceColumn;
            public TargetInfo Target;

            public MappingListItem(DataColumn Key, TargetInfo Value)
            {
                this.SourceColumn = Key;
                this.Target = Value;
            }

            /// <summary>
            /// Convenience constructor that builds the nested TargetInfo from the target column and
            /// its extra settings.
            /// </summary>
            public MappingListItem(DataColumn Key, DataColumn ValueKey, ExtraMappingInfo ValueValue)
                : this(Key, new TargetInfo(ValueKey, ValueValue))
            {
            }


            public struct TargetInfo
            {
                public DataColumn TargetColumn;
                public ExtraMappingInfo Infos;

                public TargetInfo(DataColumn TargetColumn, ExtraMappingInfo Infos)
                {
                    this.TargetColumn = TargetColumn;
                    this.Infos = Infos;
                }
            }
        }

        /// <summary>
        /// Ordered list of mapping entries; CopyMappedRowData and MarkUnmappedTargetColumns walk it
        /// in list order.
        /// </summary>
        public class MappingList : List<MappingListItem>
        {
            
        }

        /// <summary>
        /// Error locations identify the rows that have errors not only by their index in the source table but also in the
        /// target table. The index in the import source table might be altered
        /// </summary>
        public class ErrorLocation
        {
            /// <summary>
            /// p is the row index in the imported row array; dataRow is the main target row created
            /// for that source row.
            /// </summary>
            public ErrorLocation(int p, DataRow dataRow)
            {
                this.SourceIndex = p;
                this.TargetMainRow = dataRow;
            }
            public int SourceIndex { get; set; }
            public DataRow TargetMainRow { get; set; }

            /// <summary>
            /// Follows the hidden reference column of the main target row back to the import source
            /// row. It yields null once that column has been removed from the target table, as
            /// PrepareDataForUpdate does at its end.
            /// </summary>
            public DataRow SourceRow 
            { 
                get 
                { 
                    return this.TargetMainRow.Table.Columns.Contains(_refToSourceColumnName) ? this.TargetMainRow[_refToSourceColumnName] as DataRow: null; 
                } 
            }
            
        }

        /// <summary>
        /// All error locations collected for one source column.
        /// </summary>
        public class ErrorLocationList : List<ErrorLocation>
        {
        }

        /// <summary>
        /// Keyed by source column, so every row failing on the same column lands in one list. The
        /// whole list is then passed to one handler call.
        /// </summary>
        public class ErrorDictionary : Dictionary<DataColumn, ImportWorker.ErrorLocationList>
        {
            
        }

        /// <summary>
        /// Carries the shared state of one import pass: the mapping, the target tables, both error
        /// dictionaries and the group handler. It also holds the per-row fields (RowIndex,
        /// ImportedRow, NewTargetRows, ImportValidator) that ImportRows overwrites for each source
        /// row.
        /// </summary>
        public class RowCopyJob
        {
            public int RowIndex { get; set; }
            public MappingList Mapping { get; set; }
            public DataRow ImportedRow { get; set; }
            public DataTable[] TargetTables { get; set; }
            public DataRow[] NewTargetRows { get; set; }
            public RowImportValid ImportValidator { get; set; }
            /// <summary>
            /// Collects exceptions thrown while copying a value, for example a conversion failure
            /// when the value is assigned to the target column.
            /// </summary>
            public ImportWorker.ErrorDictionary MappingFehlerCount { get; set; }
            /// <summary>
            /// Collects values that the row validator rejected (RequiredDataMissingException).
            /// </summary>
            public ImportWorker.ErrorDictionary MissingDataErrorCount { get; set; } /* n> 0 Definitionslücke vermutet */
            public int BenutzerID { get; set; }
            /// <summary>
            /// Running counter that ImportRows uses only to throttle progress messages.
            /// </summary>
            public int cnt { get; set; }
            public IOperationFeedback Feedback { get; set; }
            public DataTable SourceTable { get; set; }
            /// <summary>
            /// Das initialisieren ist notwendig, wenn die Zeilen nach den Importschritt weiter verwendet werden
            /// </summary>
            public virtual void CleanDiscreteRowImportInformation()
            {
                // Clears the state of the last processed row so that later steps cannot act on it
                // by mistake.
                this.NewTargetRows = null;
                this.ImportValidator = null;
                this.ImportedRow = null;
            }
            public GroupHandler GroupHandler { get; set; }
            public DateTime TouchDate { get; set; }
        }

        /// <summary>
        /// One field copy for one source row. It bundles the mapping entry, the read value and the
        /// target row and table it goes into.
        /// </summary>
        public class MappingJob
        {
            public MappingListItem Mapping;
            public object Value;
            public DataTable TargetTable;
            public DataRow TargetRow;

            public DataColumn SourceColumn
            {
                get { return this.Mapping.SourceColumn; }
            }

            public DataColumn TargetColumn
            {
                get { return this.Mapping.Target.TargetColumn; }
            }

            public ExtraMappingInfo TargetInfo
            {
                get { return this.Mapping.Target.Infos; }
            }

            /// <summary>
            /// For string targets: the value's text, or, when the mapping has a Regex, only the
            /// part that the Regex matches.
            /// </summary>
            public string ValueString
            {
                get { return TargetInfo.Regex == null ? Value.ToString() : ParseValueWithRegex(Value.ToString()); }
            }

            private string ParseValueWithRegex(string ValueString)
            {
                if (string.IsNullOrEmpty(ValueString)) return ValueString;

                // Match.Value is the empty string when nothing matches; for example a Regex of \d+
                // on "AB-123-7" yields "123" and on "ABC" yields "".
                return TargetInfo.Regex.Match(ValueString).Value;
            }

        }


        /// <summary>
        /// Default row validator that accepts every field and every row. Subclasses override it to
        /// reject values or whole rows.
        /// </summary>
        public class RowImportValid : CollectionValidTest<MappingJob>
        {
            public override bool IsItemValid(MappingJob Item)
            {
                return true;
            }

            public override bool IsCollectionValid
            {
                get { return true; }
            }

            /// <summary>
            /// Die MappingItems welche angeben welche Mappings nicht gültig 
            /// waren und zur nicht Gültigkeit der Zeile geführt haben
            /// </summary>
            /// <returns></returns>
            public virtual MappingJob[] GetInvalidMappings()
            {
                // Null makes SetValidateStandardValues record one generic error named after the
                // validator type instead of one error per field.
                return null;
            }

        }

        /// <summary>
        /// Internal marker exception. CopyMappedRowData throws it when the row validator rejects a
        /// value, and SelectErrorDictionary uses its type to route the error to
        /// MissingDataErrorCount.
        /// </summary>
        [Serializable]
        private sealed class RequiredDataMissingException : Exception
        {
            public RequiredDataMissingException() { }
            public RequiredDataMissingException(string message) : base(message) { }
            public RequiredDataMissingException(string message, System.Exception inner) : base(message, inner) { }
            protected RequiredDataMissingException(SerializationInfo info,StreamingContext context) : base(info, context) { }
        }



        /// <summary>
        /// Hook for assigning imported rows to import groups. The default methods accept every row,
        /// and GroupsNotSupported gives a handler without a group table.
        /// </summary>
        public class GroupHandler
        {
            public static GroupHandler GroupsNotSupported()
            {
                return new GroupHandler();
            }

            /// <summary>
            /// Field initializers run before the constructor body, so the name, which includes the
            /// construction time, is already set when the public constructor selects matching rows.
            /// </summary>
            protected string Name_ImportGruppe = "importiert (" + DateTime.Now.ToString() +")";
            
            private GroupHandler() 
            {
            }

            public GroupHandler(FastSerializableDataSet FillDataSet,string GruppeTableName,string GruppeNameColumnName)
            {
                this.TargetTableGruppen = FillDataSet.Tables[GruppeTableName];
                // Selects the rows of the group table whose name column equals exactly this
                // import's group name; the value is quoted in the filter expression.
                this.ImportGruppenRows = TargetTableGruppen.Select(string.Format("[{0}]='{1}'", GruppeNameColumnName, Name_ImportGruppe));
            }

            public DataTable TargetTableGruppen { get; set; }
            public DataRow[] ImportGruppenRows { get; set; }

            /// <summary>
            /// Called once per source row by SetValidateStandardValues; false records a row error
            /// but does not stop the import.
            /// </summary>
            public virtual bool HandleGroups(RowCopyJob RCJ)
            {
                return true;
            }

            /// <summary>
            /// Called by PrepareDataForUpdate after syncing; false aborts the import before
            /// anything is written.
            /// </summary>
            public virtual bool ValidateGroupsForUpdate(RowCopyJob RCJ)
            {
                return true;
            }
        }




        /// <summary>
        /// Two-level validation contract: IsItemValid per element and IsCollectionValid once all
        /// elements have been seen.
        /// </summary>
        public abstract class CollectionValidTest<Type>
        {
            public abstract bool IsItemValid(Type Item);
            public abstract bool IsCollectionValid { get; }
        }


		/// <summary>
		/// Checks that certain target and source columns each appear in at least one mapping entry.
		/// Each column seen in an item is struck off, so the collection is valid only when the
		/// lists have been emptied. An instance is single-use: after one pass its lists are already
		/// consumed.
		/// </summary>
		public class MappingInfosValid : CollectionValidTest<MappingListItem>
		{
			private List<DataColumn> MappingRequired_TargetColumns;
			private List<DataColumn> MappingRequired_SourceColumns;
			
			/// <summary>
			/// Null arrays mean there is no requirement on that side; the arrays are copied into
			/// lists so removing entries leaves the caller's arrays untouched.
			/// </summary>
			public MappingInfosValid(DataColumn[] MappingRequired_TargetColumns, DataColumn[] MappingRequired_SourceColumns)
			{
				if (MappingRequired_TargetColumns != null)
					this.MappingRequired_TargetColumns = new List<DataColumn>(MappingRequired_TargetColumns);

				if (MappingRequired_SourceColumns != null)
					this.MappingRequired_SourceColumns = new List<DataColumn>(MappingRequired_SourceColumns);
			}

			public override bool IsCollectionValid
			{
				get
				{
					// True when both requirement lists are null or empty, meaning every required
					// column was met by some item passed to IsItemValid.
					return
						(
							(MappingRequired_SourceColumns == null || (MappingRequired_SourceColumns.Count == 0)) &&
							(MappingRequired_TargetColumns == null || (MappingRequired_TargetColumns.Count == 0))
						)
						;
				}
			}

			/// <summary>
			/// Never rejects an item; it only removes the item's target and source column from the
			/// outstanding requirements.
			/// </summary>
			public override bool IsItemValid(MappingListItem Item)
			{
				if (MappingRequired_TargetColumns != null)
				{
					DataColumn SrcC = Item.Target.TargetColumn;
					if (MappingRequired_TargetColumns.Contains(SrcC))
					{
						MappingRequired_TargetColumns.Remove(SrcC);
					}
				}

				if (MappingRequired_SourceColumns != null)
				{
					DataColumn DestC = Item.SourceColumn;
					if (MappingRequired_SourceColumns.Contains(DestC))
					{
						MappingRequired_SourceColumns.Remove(DestC);
					}
				}

				return true;
			}


			/// <summary>
			/// Builds one line per column that is still required. With the default validator (both
			/// lists null) this is empty.
			/// </summary>
			public virtual string Message
			{
				get
				{
					StringBuilder Result = new StringBuilder();
					if (MappingRequired_TargetColumns != null)
						foreach (var item in MappingRequired_TargetColumns)
						{
							// The column name is shown through DataColumnParser's external name
							// rather than the raw ColumnName.
							Result.Append("Dem Zielfeld ").Append(new DataColumnParser.DataColumnParseResult(item.ColumnName).ExtDataColumnName).Append(" muss etwas zugewiesen werden!").AppendLine();
						}


					if (MappingRequired_SourceColumns != null)
						foreach (var item in MappingRequired_SourceColumns)
						{
							Result.Append("Das Quellfeld ").Append(new DataColumnParser.DataColumnParseResult(item.ColumnName).ExtDataColumnName).Append(" muss zugewiesen werden!").AppendLine();
						}
					return Result.ToString();
				}
			}
		}

		/// <summary>
		/// Name of the hidden column added to the main target table that holds a reference to the
		/// import source DataRow of each target row.
		/// </summary>
		private const string _refToSourceColumnName = "___tempref___";
        /// <summary>
        /// Optional callback that receives every source row whose target row was removed, together
        /// with the reason; RemoveImportedRow calls it through StoreToRemovedSourcesLists.
        /// </summary>
        public Action<DataRow, string> StoreToRemovedSourcesListsHandler;

		/// <summary>
		/// True while Import is running; reset in Import's finally block even when a step throws.
		/// </summary>
		public bool GUILock { get; protected set; }
		/// <summary>
		/// The hidden source-reference column of the main target table, set by the virtual
		/// PrepareImport overload.
		/// </summary>
		protected DataColumn RefToSourceColumn{ get; private set; }

		public ImportWorker(ImportSession Session)
		{
			this.Session = Session;
		}

		public ImportSession Session { get; private set; }

		/// <summary>
		/// Führt den Import auszuführen
		/// </summary>
		/// <returns>gibt genau dann true zurück, wenn der Vorgang erfolgreich beendet wurde</returns>
		public bool Import(IOperationFeedback Feedback, bool showFeedback)
        {
            // The lock and SignalWorking come before the try, so SignalFinished in the finally
            // always pairs with them.
            GUILock = true;
            this.SignalWorking();
            try
            {
                // Forces a collection before each heavy phase, since both phases work on large
                // in-memory data sets.
                GC.Collect();
                int UpdateCnt, TotalCnt, SyncCnt, MultiSyncCnt;
                // The counts produced here are handed unchanged to StoreImport and its result
                // callbacks.
                if (!PrepareImport(Feedback, out UpdateCnt, out TotalCnt, out SyncCnt, out MultiSyncCnt))
                {
                    return false;
                }

                GC.Collect();
                if (!this.StoreImport(Feedback, UpdateCnt, TotalCnt, SyncCnt, MultiSyncCnt, showFeedback))
                {
                    return false;
                }
            }
            finally
            {
                // Runs on success, failure and exception alike, so feedback is always closed and
                // the GUI lock released.
                Feedback.SendMessage(null, KitMessageType.ThreadProgressInformation);
                Feedback.UseMainProcesseFeedback = false;
                Feedback.UseSubProcesseFeedback = false;
                Feedback.Finished();
                
                SignalFinished();
                GUILock = false;
            }
            return true;
        }

        protected abstract void SignalWorking();

        protected abstract void SignalFinished();

        protected abstract void HandleMissingValueErrors(KeyValuePair<DataColumn, ImportWorker.ErrorLocationList> KVErrors, out bool abortAll);

        protected abstract void HandleValuesThatCannotBeMapped(KeyValuePair<DataColumn, ImportWorker.ErrorLocationList> KVErrors, out bool abortAll, out bool removeRows);

        protected abstract GroupHandler GetGroupHandler();

        /// <summary>
        /// Resets the session, checks mapping and sync requirements, and copies all rows into the
        /// target tables. For each master row it then builds a sync key from the mapped sync
        /// columns and looks up existing database records, then lets PrepareDataForUpdate act on
        /// the results. Each failed requirement closes the feedback, calls its handler and returns
        /// false.
        /// </summary>
        private bool PrepareImport(IOperationFeedback Feedback, out int UpdateCnt, out int TotalCnt, out int SyncCnt, out int MultiSyncCnt)
        {
            UpdateCnt = 0;
            TotalCnt = 0;
            SyncCnt = 0;
            MultiSyncCnt = 0;

            Feedback.SendMessage("Import initialisieren ...", "Import", KitMessageType.ThreadProgressInformation);
            Feedback.UseMainProcesseFeedback = true;



            // If the session cannot be reset for reuse nothing else is done.
            if (!this.Session.ResetSessionForReuse())
            {
                this.HandlePrepareImportFailed();
                return false;
            }

            // Marks the session as changed so that a later run resets it first.
            this.Session.NeedsReset = true;

           
            
            // Only the first table of the import data set is used as source.
            var SourceTable = this.Session.ImportDataSet.Tables[0];
            var TargetTables = this.Session.Mapping.GetMappingTargetTables(this.Session.FillDataSet);


            // The virtual overload clears the target tables and ensures the source-reference
            // column; it must run before GetMappingInfo and ImportRows.
            if (!this.PrepareImport(SourceTable, TargetTables))
            {
                this.HandlePrepareImportFailed();
                return false;
            }

            MappingInfosValid MLValidator = GetMappingListValidator();
            List<DataColumn>[] MappingColumnCnt;
            MappingList Mapping;

            // MappingColumnCnt holds, per target table index, the columns used as sync fields. A
            // null Mapping means no mapping exists at all; otherwise an item was rejected.
            if (!this.Session.Mapping.GetMappingInfo(SourceTable, TargetTables, MLValidator, out Mapping, out MappingColumnCnt))
            {
                Feedback.UseMainProcesseFeedback = false;
                Feedback.UseSubProcesseFeedback = false;
                Feedback.Finished();
                if (Mapping == null)
                    HandleNoMappingAvailable();
                else
                    HandleItemNotValid(MLValidator);

                return false;
            }

            // Requirements are checked only after GetMappingInfo, since the validator learns which
            // columns were mapped from the items it was given.
            if (!MLValidator.IsCollectionValid)
            {
                Feedback.UseMainProcesseFeedback = false;
                Feedback.UseSubProcesseFeedback = false;
                Feedback.Finished();

                HandleMappingRequirementsNotMet(MLValidator);
                return false;
            }


            if (NeedsSyncFields)
            {
                // When NeedsSyncFields is set, at least one target table must contribute a sync
                // column; otherwise matching against existing data is impossible.
                if (-1 == Array.FindIndex(MappingColumnCnt, (a) => a.Count > 0))
                {
                    Feedback.UseMainProcesseFeedback = false;
                    Feedback.UseSubProcesseFeedback = false;
                    Feedback.Finished();
                    HandleSyncRequirementsNotMet();
                    return false;
                }
            }

            Feedback.SendMessage("Importdaten verarbeiten ...", "Import", KitMessageType.ThreadProgressInformation);

            // The session decides which source rows take part; ImportRows walks exactly this
            // array.
            var ImportedRows = Session.GetImportedRows(SourceTable);

            // CreateRowCopyJob is virtual, so subclasses can provide a job type carrying extra
            // state.
            var RCJ = CreateRowCopyJob();
            
            RCJ.SourceTable = SourceTable;
            RCJ.TargetTables = TargetTables;
            RCJ.GroupHandler = this.GetGroupHandler();
            RCJ.MappingFehlerCount = new ErrorDictionary();
            RCJ.MissingDataErrorCount = new ErrorDictionary();
            RCJ.BenutzerID = PrincipalAccess.CurrentIdentity.BenutzerID;
            RCJ.TouchDate = DateTime.Now;
            RCJ.Feedback = Feedback;
            RCJ.Mapping = Mapping;
			
			// Must run before rows are copied and synced so that only mapped columns are updated
			// on existing records.
			MarkUnmappedTargetColumns(RCJ);
			
			//Die Daten müssen Abhängigkeitskorrekt eingefügt werden.

            var EnforceConstraints = this.Session.FillDataSet.EnforceConstraints;
            
            // Rows are copied one table at a time, so constraints and index maintenance are
            // suspended until every row is in place.
            this.Session.FillDataSet.EnforceConstraints = false;
            foreach (var target in TargetTables)
            {
                // BeginLoadData suspends notifications, index maintenance and constraints for each
                // target table while rows are loaded.
                target.BeginLoadData();
            }
            try
            {
                // Returning from inside the try still runs the finally, so load mode and
                // constraint setting are restored on every path.
                if (!this.ImportRows(ImportedRows, RCJ))
                    return false;
            }
            finally
            {
                foreach (var target in TargetTables)
                {
                    target.EndLoadData();
                }
                // Restores the caller's setting instead of forcing it back on.
                this.Session.FillDataSet.EnforceConstraints = EnforceConstraints;
            }


            // The per-row fields still point at the last imported row; clearing them keeps later
            // steps from touching it.
            RCJ.CleanDiscreteRowImportInformation();


            // Marks and removes rows with mapping or missing-data errors before matching, so
            // rejected rows are never looked up in the database.
            if (!this.ValidateCompletedRowImport(RCJ))
            {
                return false;
            }


            // Matching runs only when some table has sync columns; otherwise every remaining row
            // is treated as new.
            if (Array.Exists(MappingColumnCnt, (a) => a.Count > 0))
            {
                Feedback.SendMessage("Importdaten verarbeitet.", "Import", KitMessageType.ThreadFinalMessage);
                Feedback.PromilleMainProcess = this.MainPromilleImportdateVerarbeitet;

                Feedback.SendMessage("Mehrfach Importe ausschließen ...", "Import", KitMessageType.ThreadProgressInformation);

                // Rows with exactly one existing record, mapped to that record's id.
                Dictionary<DataRow, object> ListForSimpleSync = new Dictionary<DataRow, object>();
                Dictionary<DataRow, object[]> ListForMultiSync = new Dictionary<DataRow, object[]>();
                // Sync keys that occur on more than one imported row, each with all rows that
                // share it.
                Dictionary<ArrayKey, List<DataRow>> AmbiguousSources = new Dictionary<ArrayKey, List<DataRow>>();
                var DbDoubleCheckError = new List<DataRow>();
                


                // One database connection is opened for all lookups of this pass and closed in the
                // finally.
                using (var Db = DbManager.CreateMainDbAccess("ImpWrk"))
                {
                    var opened = Db.Open();
                    try
                    {
                        int tLen = TargetTables.Length;

                        // Keeps only the indexes of target tables that have sync columns; for
                        // example with counts [2, 0, 1] the result is [0, 2].
                        int[] MappedTableIndizises;
                        {
                            var temp = new List<int>();
                            for (int i = 0; i < tLen; i++)
                            {
                                var cnt = MappingColumnCnt[i].Count;
                                if (cnt == 0) continue;
                                temp.Add(i);
                            }
                            MappedTableIndizises = temp.ToArray();
                        }

                        var MappedcTable = MappedTableIndizises.Length;
                        var MappedcTables = new DataTable[MappedcTable];

                        // Per mapped table, the sync values of the current master row's related
                        // row, or null when it has none; this array is passed to FindAllExisting.
                        var MappedcfilterValues = new object[MappedcTable][];
                        // First master row seen for each sync key; later rows with the same key
                        // are duplicates.
                        Dictionary<ArrayKey, DataRow> FirstSync = new Dictionary<ArrayKey, DataRow>();
                        var MappedcColumns = new DataColumn[MappedcTable][];
                        var SyncColumns = new string[MappedcTable][];



                        int columnCnt = 0;

                        // Translates each mapped table's sync column aliases into database field
                        // names and totals the sync columns across tables.
                        for (int i = 0; i < MappedcTable; i++)
                        {
                            var index = MappedTableIndizises[i];
                            var MappedcColumn = MappingColumnCnt[index];
                            var cnt = MappedcColumn.Count;

                            MappedcColumns[i] = MappedcColumn.ToArray();

                            var Table = MappedcTables[i] = TargetTables[index];

                            // The dictionary maps the DataTable column name (alias) to the
                            // database field name used in the lookup.
                            var dict = Session.TargetAccess.GetAliasToDbFieldDictionary(Table);
                            SyncColumns[i] = new string[cnt];

                            for (int j = 0; j < cnt; j++)
                            {
                                SyncColumns[i][j] = dict[MappedcColumn[j].ColumnName];
                            }

                            columnCnt += cnt;
                        }

                        // Example: two mapped tables with 2 sync columns each give 4, which
                        // exceeds the default limit of 3 and aborts.
                        if (columnCnt > MaxSyncFieldCnt)
                        {
                            Feedback.UseMainProcesseFeedback = false;
                            Feedback.UseSubProcesseFeedback = false;
                            Feedback.Finished();
                            HandleToManySyncFields(MaxSyncFieldCnt);
                            return false;
                        }


                        // Row counter used only for progress throttling.
                        int i2 = 0;

                        var MasterTargetRows = TargetTables[0].Select();

                        TotalCnt = MasterTargetRows.Length;
                        DataRow[][] MappedcRows = new DataRow[MappedcTable][];
                        // TotalCnt is the number of master target rows before any of them are
                        // removed by syncing.
                        foreach (DataRow row in MasterTargetRows)
                        {
                            // Fortschritt an das GUI durchreichen

                            if (i2++ % 20 == 0)
                            {
                                // Reported every 20 rows using the already incremented counter;
                                // with TotalCnt 200, the 21st row gives 21*1000/200 = 105 per
                                // mille, shown as 10%.
                                var promille = i2 * 1000 / TotalCnt;
                                Feedback.SendMessage("Mehrfach Importe ausschließen ... " + ((promille / 10).ToString()) + "%", "Import", KitMessageType.ThreadProgressInformation);
                                Feedback.PromilleSubProcess = promille;
                            }


                            try
                            {
                                for (int i = 0; i < MappedcTable; i++)
                                {
                                    // Related rows of this master row in the mapped table, found
                                    // through the mapping's relation for that table index.
                                    var rows = MappedcRows[i] = Session.Mapping.TargetRow_GetRelatedRows(Session.FillDataSet, row, MappedcTables[i], MappedTableIndizises[i]);
                                    int cnt = rows.Length;

                                    switch (cnt)
                                    {
                                        // No related row: this table's part of the key is filled
                                        // with placeholders below.
                                        case 0: // es gibt weniger
                                            MappedcfilterValues[i] = null;
                                            break;

                                        // Exactly one related row: its sync column values form
                                        // this table's part of the key.
                                        case 1:
                                            {
                                                DataColumn[] TestColumns = MappedcColumns[i];
                                                var res = new object[TestColumns.Length];
                                                MappedcfilterValues[i] = res;

                                                for (int j = 0; j < res.Length; j++)
                                                {
                                                    var value = rows[0][TestColumns[j]];
                                                    if (value is DBNull)
                                                    {
                                                        // DBNull is replaced by the static Value of
                                                        // TypedDbNull for the column's type, so the filter
                                                        // value still carries the column type.
                                                        value = typeof(TypedDbNull<>).MakeGenericType(TestColumns[j].DataType).GetProperty("Value", BindingFlags.Public | BindingFlags.Static).GetValue(null, null);
                                                    }
                                                    res[j] = value;
                                                }

                                                break;
                                            }

                                        // More than one related detail row cannot form a single
                                        // key, so the whole import stops with this exception.
                                        default:
                                            throw new NotSupportedException("Synchronisation mit beliebiger Anzahl an Detaildatensätzen ist nicht möglich!");
                                    }
                                }
                            }
                            catch (NotSupportedException)
                            {
                                throw;
                            }

                            // Concatenates all tables' parts, in mapped-table order, into one key
                            // for this master row.
                            var source = new List<object>();

                            for (int i = 0; i < MappedcTable; i++)
                            {
                                var res = MappedcfilterValues[i];
                                if (res != null)
                                    source.AddRange(res);
                                else
                                    source.AddRange(MissingSyncItem.MissingItemsFor(MappedcColumns[i]));
                            }


                            // Two master rows are duplicates when their keys compare equal as
                            // dictionary keys.
                            var filterKey = new ArrayKey(source.ToArray());
                            DataRow res2;
                            // gleiche sources aussondern
                            if (!FirstSync.TryGetValue(filterKey, out res2))
                            {
                                // First row with this key: it goes on to the database lookup
                                // below.
                                FirstSync.Add(filterKey, row);
                            }
                            else
                            {
                                // A repeated key: both the first row and every later one are
                                // recorded, since HandleAbiguousSources drops all rows of a group.
                                List<DataRow> val;
                                if (!AmbiguousSources.TryGetValue(filterKey, out val))
                                {
                                    val = new List<DataRow>();
                                    val.Add(res2);
                                    AmbiguousSources.Add(filterKey, val);
                                }
                                val.Add(row);

                                object res;
                                // If the first row of the group already matched one record, the
                                // duplicate takes the same match and skips the lookup.
                                if (ListForSimpleSync.TryGetValue(res2, out res))
                                {
                                    ListForSimpleSync.Add(row, res);
                                    continue;
                                }


                                object[] res3;
                                // Same reuse for a first row that matched several records.
                                if (ListForMultiSync.TryGetValue(res2, out res3))
                                {
                                    ListForMultiSync.Add(row, res3);
                                    continue;
                                }
                            }
                            // gibt es einen sync und mehr als einen ?

                            var found = Session.Mapping.FindAllExisting(Db, MappedTableIndizises, MappedcTables, SyncColumns, MappedcfilterValues);

                            // Null from FindAllExisting aborts the import; an empty array means no
                            // existing record.
                            if (found == null)
                            {
                                Feedback.UseMainProcesseFeedback = false;
                                Feedback.UseSubProcesseFeedback = false;
                                Feedback.Finished();
                                HandleNoSyncField();
                                return false;
                            }
                            else
                            {
                                var cnt = found.Length;

                                switch (cnt)
                                {
                                    case 0:

                                        break;



                                    // One existing record: the row will update it; the stored
                                    // value is later cast to int as that record's id.
                                    case 1:
                                        ListForSimpleSync.Add(row, found[0]);
                                        break;

                                    // Several existing records: the row cannot be matched
                                    // unambiguously.
                                    default:
                                        ListForMultiSync.Add(row, found);
                                        break;
                                }
                            }


                        }
                        Feedback.SendMessage("Mehrfachimport-Überprüfung vorbereitet.", KitMessageType.ThreadFinalMessage);
                        Feedback.PromilleMainProcess = this.MainPromilleSyncVorbereitet;

                        // Acts on the four result sets; false aborts the import before anything is
                        // written.
                        if (!PrepareDataForUpdate(Db, RCJ, ListForSimpleSync, ListForMultiSync, AmbiguousSources))
                        {
                            return false;
                        }

                        // The counts are taken after PrepareDataForUpdate, so rows it removed from
                        // the lists are no longer counted.
                        SyncCnt = ListForSimpleSync.Count;
                        MultiSyncCnt = ListForMultiSync.Count;
                        var AmbiguousSourcesCnt = AmbiguousSources.Count;
                    }
                    finally
                    {
                        // Close receives the result of Open, so the connection is closed
                        // consistently with how it was opened.
                        Db.Close(opened);
                    }
                }
                Feedback.SendMessage("Mehrfachimporte überprüft.", "Import", KitMessageType.ThreadFinalMessage);
                Feedback.PromilleMainProcess = this.MainPromilleReadyForUpdate;
            }
            else
            {
                // es gab gar keine Spezifizierenden Felder Zeilen und es handelt sich daher um bereits ausgeschlossene mehrfache Importzeilen
                TotalCnt = TargetTables[0].Rows.Count;
                // Without sync columns no row can match an existing record.
                SyncCnt = 0;
                MultiSyncCnt = 0;
            }
            // Counts the main target rows left after all removals; zero makes StoreImport skip the
            // write.
            UpdateCnt = TargetTables[0].Rows.Count;
            return true;
        }

        /// <summary>
        /// Writes the filled data set when there is at least one row. A failed write can be retried
        /// as long as HandleImportUpdateFailed returns true. Exceptions from the write are passed
        /// to HandleImportUpdateException and turned into false.
        /// </summary>
        private bool StoreImport(IOperationFeedback Feedback,int UpdateCnt, int TotalCnt, int SyncCnt, int MultiSyncCnt, bool showFeedback)
        {
            // With no remaining rows nothing is written and the outcome still counts as success.
            if (UpdateCnt > 0)
            {
                Feedback.SendMessage("Daten in Db sichern ...", "Import", KitMessageType.ThreadProgressInformation);
                try
                {
                    using (var dbMessage = new DbManager.DbCallbackMessage(this, Feedback.SendMessageHandler, KitMessageType.ThreadInformation))
                    using (new ObjectContainer<DbManager.DbCallbackMessage>(new[] { dbMessage }))
                    {
                        var UpdateFinished = false;
                        bool UpdateStatus;
                        // Loops until the write succeeds or the failure handler declines a retry;
                        // the default handler declines, so by default there is a single attempt.
                        do
                        {
                            // The callback message forwards database progress text to the
                            // feedback's message handler.
                            UpdateStatus = OnUpdateDataSet(Session.FillDataSet, new[] { dbMessage });
                            UpdateFinished = UpdateStatus;
                        }
                        while (!UpdateStatus && HandleImportUpdateFailed(Feedback, UpdateCnt, TotalCnt, SyncCnt, MultiSyncCnt));

                        // True only when the last attempt succeeded; a declined retry returns
                        // false without calling the success handler.
                        if (UpdateFinished)
                        {
                            HandleImportUpdateSucceeded(Feedback, UpdateCnt, TotalCnt, SyncCnt, MultiSyncCnt, showFeedback);
                        }
                        else
                        {
                            return false;
                        }
                    }

                }
                catch (Exception DbEx)
                {
                    // The exception does not propagate; Import sees false and still runs its
                    // finally block.
                    HandleImportUpdateException(Feedback, DbEx, UpdateCnt, TotalCnt, SyncCnt, MultiSyncCnt);
                    return false;
                }
            }
            else
            {
                // Reached when all rows were filtered out or none were imported.
                HandleNoDataToImport(Feedback, UpdateCnt, TotalCnt, SyncCnt, MultiSyncCnt);
            }
            return true;
        }

        protected virtual void HandleNoSyncField()
        {
        }
        protected virtual void HandleToManySyncFields(int maxCnt)
        {
        }
        protected virtual void HandleNoMappingAvailable()
        {
        }

        /// <summary>
        /// Default write goes through the session's target access; overriding it changes where the
        /// data set is stored.
        /// </summary>
        protected virtual bool OnUpdateDataSet(FastSerializableDataSet dataSet, DbManager.DbCallbackMessage[] dbCallbackMessage)
        {
			return Session.TargetAccess.WriteDataSetToTarget(dataSet, dbCallbackMessage);
        }

		/// <summary>
		/// Default success handling only closes the feedback; subclasses add reporting.
		/// </summary>
		protected virtual void HandleImportUpdateSucceeded(IOperationFeedback Feedback, int UpdateCnt, int TotalCnt, int SyncCnt, int MultiSyncCnt, bool showFeedback)
		{
			Feedback.UseMainProcesseFeedback = false;
			Feedback.UseSubProcesseFeedback = false;
			Feedback.Finished();
		}

		/// <summary>
		/// Return true to retry the write; the default closes the feedback and gives up.
		/// </summary>
		protected virtual bool HandleImportUpdateFailed(IOperationFeedback Feedback, int UpdateCnt, int TotalCnt, int SyncCnt, int MultiSyncCnt)
		{
			Feedback.UseMainProcesseFeedback = false;
			Feedback.UseSubProcesseFeedback = false;
			Feedback.Finished();
            return false;
		}

		/// <summary>
		/// Default handling closes the feedback and gets the error description.
		/// </summary>
		protected virtual void HandleImportUpdateException(IOperationFeedback Feedback, Exception DbEx, int UpdateCnt, int TotalCnt, int SyncCnt, int MultiSyncCnt)
		{
			Feedback.UseMainProcesseFeedback = false;
			Feedback.UseSubProcesseFeedback = false;
			Feedback.Finished();
			var msg = ErrorHandler.GetErrorDescription(DbEx);
		}

		

		/// <summary>
		/// Default handling only closes the feedback.
		/// </summary>
		protected virtual void HandleNoDataToImport(IOperationFeedback Feedback, int UpdateCnt, int TotalCnt, int SyncCnt, int MultiSyncCnt)
		{
			Feedback.UseMainProcesseFeedback = false;
			Feedback.UseSubProcesseFeedback = false;
			Feedback.Finished();
		}

		/// <returns>true wenn alles OK, false wenn Abbruch</returns>

		protected virtual bool PrepareDataForUpdate(IDbAccessHelpers Db, RowCopyJob RCJ, Dictionary<DataRow, object> ListForSimpleSync, Dictionary<DataRow, object[]> ListForMultiSync, Dictionary<ArrayKey, List<DataRow>> AmbiguousSources)
		{
			// Duplicate-key rows are handled first, since that removes them from both sync lists
			// before multi-match and single-match handling.
			if (AmbiguousSources.Count > 0 && !HandleAbiguousSources(RCJ, AmbiguousSources, ListForSimpleSync, ListForMultiSync))
				return false;

			if (ListForMultiSync.Count > 0 && !HandleAmbigousSync(Db, RCJ, ListForMultiSync))
				return false;

			if (ListForSimpleSync.Count > 0)
			{
				if (!HandleSync(Db, RCJ, ListForSimpleSync))
					return false;
			}

			// Without the AddUnmatchedData flag, every row without an existing match is dropped so
			// that only existing records are touched.
			if ((Session.SynchronizationMode & ImportSyncType.AddUnmatchedData) != ImportSyncType.AddUnmatchedData)
			{
				foreach (var row in RCJ.TargetTables[0].Select())
				{
					if (!ListForSimpleSync.ContainsKey(row) && !ListForMultiSync.ContainsKey(row))
						RemoveImportedRow(row);
				}
			}



			// A group check runs once all rows are final; false aborts before the write.
			if (!RCJ.GroupHandler.ValidateGroupsForUpdate(RCJ)) return false;

			// The hidden source-reference column is removed before writing, so it is never sent to
			// the target; afterwards ErrorLocation.SourceRow yields null.
			RCJ.TargetTables[0].Columns.Remove(RefToSourceColumn);

			return true;
		}

		/// <summary>
		/// Hier werden nur einmalig haargenau gleiche Synchronisationsschlüssel offengelegt, indem die DataRows  deren syncKey in Db und Datei vorhanden ist angezeigt werden sollen.
		/// </summary>
		protected virtual bool HandleAbiguousSources(RowCopyJob RCJ,Dictionary<ArrayKey, List<DataRow>> AmbiguousSources, Dictionary<DataRow, object> ListForSimpleSync, Dictionary<DataRow, object[]> ListForMultiSync)
		{
			// Load mode on the import table while error texts are set on many of its rows.
			Session.ImportDataSet.Tables[0].BeginLoadData();
			try
			{
				int Cnt = 0;
				foreach (var kv in AmbiguousSources)
				{
					Cnt += kv.Value.Count;
				}

				double Progress = 0;
				// Per-row progress share; for example groups of 2 and 3 rows give Cnt 5 and Inc
				// 200 per mille.
				double Inc = 1000.0 / Cnt;
				int Gruppe = 1;
				foreach (var kv in AmbiguousSources)
				{
					var Dt = kv.Value;

					var cnt = Dt.Count;
					// Every row of a group gets the same group number in its error text, so the
					// user can see which rows collide.
					var Msg = "Gruppe " + Gruppe + " mit gleichem Synchronisations Schlüssel";
					for (int i = 0; i < cnt; i++)
					{
						var row = Dt[i];


						// The source row is read from the hidden reference column before the
						// target row is removed.
						var sr = row[RefToSourceColumn] as DataRow;
						if (sr != null)
						{
							SetSourceRowError(sr, null, Msg);
						}

						// Removed from both lists so that neither HandleSync nor
						// HandleAmbigousSync acts on this row.
						ListForSimpleSync.Remove(row);
						ListForMultiSync.Remove(row);

						// Every row of the group is dropped, including the first one seen with
						// this key.
						RemoveImportedRow(row);

						Progress += Inc;
						// Progress is reported for rows 0, 5, 10 and so on within each group.
						if (i % 5 == 0)
						{
							RCJ.Feedback.PromilleSubProcess = (int)Progress;
							RCJ.Feedback.SendMessage($"{i.ToString()}/{cnt.ToString()}: {Msg}", KitMessageType.ThreadProgressInformation);
						}
					}

					Gruppe++;
				}
				return true;
			}
			finally
			{
				Session.ImportDataSet.Tables[0].EndLoadData();
			}

		}

        /// <summary>
        /// Diese Methode kanppt aus pragmatischen Gründen dir Datei, Package und Tabellenstruktur ab und überträgt sämtliche übergeordneten ID's per SQL Befehl in den Aktuellen Baum.
        /// Oder es müste der gesamte Baum als Typed Arraz übertragen werden um die ergänzenden Zeilen für Lookup-Tabellen zu haben
        /// </summary>
        protected virtual bool HandleSync(IDbAccessHelpers Db, RowCopyJob RCJ, Dictionary<DataRow, object> ListForSimpleSync)
		{
			// With SynchronizeMatchedData set, matched rows are merged into their existing
			// records; otherwise they are dropped so that existing records stay unchanged.
			if ((Session.SynchronizationMode & ImportSyncType.SynchronizeMatchedData) == ImportSyncType.SynchronizeMatchedData)
            {
                // Abgleich der Datensätze einlesen und vorbereiten

                if (ListForSimpleSync.Count == 0)
                    return true;

                // The target tables belong to the session's fill data set; ds is that data set.
                var tables = RCJ.TargetTables;

                var ds = (FastSerializableDataSet)tables[0].DataSet;

                var MainTable = ds.Tables[0];
                // The main table's single key column, made sure to exist, holds the id of each
                // imported row.
                var MainTableKey = DbManager.EnsurePrimaryKey(MainTable, false)[0];


                // A typed table instance for the main table's namespace, used for its fully
                // qualified primary key name in the fetch filter.
                var TableTypesObject = (AnyTable)Activator.CreateInstance(AnyTable.CreateTypedTable(MainTable.Namespace));


                // die benötigten Daten in ein eigenes DataSet holen um sie später über UniqueKeys identifizieren zu können
                // da zum Aktualisierungszeitpunkt die Keys geändert wurden

                var TheirDataSet = GetSimpleSyncDataSet(RCJ, ListForSimpleSync, TableTypesObject);


                // Main table of the fetched data set, holding the existing records by their
                // database ids.
                var TheirMainTable = TheirDataSet.Tables[0];
                DataTable[] TargetTables2ndSet = new DataTable[tables.Length];


                // DataTable wird für später temporäre IDs benötigt
                for (int i = 0; i < tables.Length; i++)
                {
                    // Tables of the fetched set are found by name and given primary keys so that
                    // Rows.Find and the key-change marks work.
                    TargetTables2ndSet[i] = TheirDataSet.Tables[tables[i].TableName];
                    DbManager.EnsurePrimaryKey(TargetTables2ndSet[i], false);
                }

                // damit müssen die Beziehungen wieder hergestellt werden

                var Mapping = Session.Mapping;


                // Update der temporären PrimaryKeys


                foreach (var kv in ListForSimpleSync)
                {
					// The stored value is the id of the existing record; the imported row carries
					// its own key.
					var OldId = (int)kv.Value;
                    var NewId = (int)kv.Key[MainTableKey];
                    var Row = kv.Key;

                    // Looks up the fetched existing record by its database id.
                    var TemporaryRow = TheirMainTable.Rows.Find(OldId);
                    

                    // Records the pairing of ids in the fetched row's RowError; SyncDataSet runs
                    // after this loop, once every pair has been recorded.
                    SetPrimaryKeyChange(TemporaryRow, NewId, OldId);


                    for (int i = 0; i < tables.Length; i++)
                    {

                        var TargetTable = tables[i];

                        if (TargetTable != MainTable) // also geht es hier NICHT um mich, sondern um die zugehörigen Daten
                        {
                            var TargetTable2 = TargetTables2ndSet[i];

                            // Related detail rows on the fetched side and on the import side are
                            // found with the same mapping relation for table index i.
                            var TemporaryRows = Mapping.TargetRow_GetRelatedRows(TheirDataSet, TemporaryRow,TargetTable2, i);
                            var ImportedRows = Mapping.TargetRow_GetRelatedRows(ds, Row, TargetTable, i);

                            // One detail row on each side: their ids are paired like the main
                            // rows.
                            if (TemporaryRows.Length == 1 && ImportedRows.Length == 1) // die gefundene IDs müssten gleich sein
                            {
                                var TemporaryRow2nd = TemporaryRows[0];
                                var ImportedRow2nd = ImportedRows[0];

                                var oldID2 = (int)TemporaryRow2nd[TargetTable2.PrimaryKey[0]];
                                var newID2 = (int)ImportedRow2nd[TargetTable.PrimaryKey[0]];


                                SetPrimaryKeyChange(TemporaryRow2nd, newID2, oldID2);
                            }
                            else if (TemporaryRows.Length == 1 && ImportedRows.Length == 0) // es wurden noch nicht alle Details angelegt, daher müssen sie beim Abgleich auch gelöscht werden
                            {
                                // keine Änderung der Ids notwendig
                            }
                            else if (TemporaryRows.Length == 0 && ImportedRows.Length == 1)
                            {
                                //wird beim Abgleich als Insert behandelt werden
                            }
                            else if (TemporaryRows.Length == 0 && ImportedRows.Length == 0)
                            {
                            }
                            else
                            {
                                // More than one related row on either side cannot be paired, so
                                // the whole import stops.
                                throw new Exception("Uneindeutige Werte. Bitte reparieren Sie gegebenenfalls die Datenbank und versuchen Sie es erneut. Falls der Fehler weiterhin auftritt kontaktieren sie bitten den Support.");
                            }

                            
                        }
                    }
                }
                // Synchronises the fetched existing data with the imported data set.
                RCJ.Feedback.SendMessage("Daten Abgleich durchführen", KitMessageType.ThreadProgressInformation);

                // hier wird der Abgleich durchgeführt daher müssen die temp_ids angepasst werden
				DbManager.SyncDataSet(TheirDataSet, ds, null, RCJ.Feedback);

                      
                // Main progress reaches the "sync done" milestone (700 per mille by default).
                RCJ.Feedback.SendMessage("Daten Abgleich durchgeführt", KitMessageType.ThreadFinalMessage);
                RCJ.Feedback.PromilleMainProcess = this.MainPromilleAbgleichDurchgeführt;
            }
            else // Daten ohne Abgleich
            {
                // Without SynchronizeMatchedData, matched rows are removed so that existing
                // records are not changed.
                foreach (var row in ListForSimpleSync.Keys)
                {
					RemoveImportedRow(row);
                }
            }
            return true;
        }

        /// <summary>
        /// Loads the existing records for all single-match ids from the target, 500 ids per query,
        /// and merges the results into one data set. With no ids it returns null; HandleSync
        /// returns before calling it in that case.
        /// </summary>
        private FastSerializableDataSet GetSimpleSyncDataSet(RowCopyJob RCJ, Dictionary<DataRow, object> ListForSimpleSync, AnyTable MainTable)
        {
            var Ids = new List<LITERAL<int>>();
            RCJ.Feedback.SendMessage("Daten für Abgleich holen" , KitMessageType.ThreadProgressInformation);
            RCJ.Feedback.PromilleSubProcess = 0;
            foreach (var kv in ListForSimpleSync)
            {
                var Id = (int)kv.Value;
                Ids.Add(new LITERAL<int>(Id));
            }


            FastSerializableDataSet TheirDataSet = null;
            // Example: 1234 ids give queries of 500, 500 and 234 ids starting at 0, 500 and 1000.
            for (int i = 0; i < Ids.Count; i+=500)
            {
                // The last batch takes only the remaining ids.
                var newInterval = Math.Min(500, Ids.Count - i);
                var newIntervall = new LITERAL<int>[newInterval];
                Ids.CopyTo(i, newIntervall, 0, newInterval);
                var TableFilter = new IN<int>(new FULLYQUALIFIEDFIELD<int>(MainTable.FullyQualifiedPrimaryKey), new SqlConditionObjectArray<int>(newIntervall));

                var tempSet = Session.TargetAccess.GetTargetDataSet(TableFilter);
                if (TheirDataSet == null)
                {
                    TheirDataSet = tempSet;
                }
                else
                {
                    TheirDataSet.Merge(tempSet);
                }
                // Reports the share of ids before this batch, so the value after the last batch is
                // below 1000, e.g. 810 for 1234 ids.
                RCJ.Feedback.PromilleSubProcess = (int)Math.Round(((double)i / (double)Ids.Count) * 1000);
            }
            RCJ.Feedback.SendMessage("Daten für Abgleich geholt", KitMessageType.ThreadFinalMessage);
            RCJ.Feedback.PromilleMainProcess = this.MainPromilleAbgleichDatenGeholt;

            return TheirDataSet;
        }

        /// <summary>
        /// Appends a PrimaryKeyChange element to the row's existing RowError; the second argument
        /// is written as the old attribute and the third as new.
        /// </summary>
        protected static void SetPrimaryKeyChange(DataRow Row,int oldID,int newID)
        {
            // With an empty RowError, 7 and 12 give <PrimaryKeyChange old="7" new="12" />.
            Row.RowError = string.Format("{3}<PrimaryKeyChange old=\"{1}\" new=\"{2}\" />",Environment.NewLine,oldID,newID,Row.RowError);
        }

        /// <summary>
        /// Default handling drops every row that matched more than one existing record.
        /// </summary>
        protected virtual bool HandleAmbigousSync(IDbAccessHelpers Db, RowCopyJob RCJ,Dictionary<DataRow, object[]> ListForMultiSync)
		{
            // remove all rows
			foreach (var row in ListForMultiSync.Keys)
			{
				RemoveImportedRow(row);
			}
			
			return true;
		}

		/// <summary>
		/// Factory for the shared job; override to return a subclass with extra per-import state.
		/// </summary>
		protected virtual RowCopyJob CreateRowCopyJob()
		{
			return new RowCopyJob();
		}

		/// <summary>
		/// Jede übergebene Zeile wird in mindestens eine Mappingtabelle kopiert, bei Erfolgreicher Kopie entsteht eine Fehlerliste von auf Terminalebene fehlenden Zeiten
		/// auf möglicherweise übergeordneter Ebene andere Zeile kann jedoch das Verhältnis bereits zu ergänzt worden sein, daher wird die Fehlerliste auf Terminale kaskadiert.
		/// Bei nicht Erfolgreicher Kopie wird der Inhalt dem Benutzer zur Berichtigung angezeigt.
		/// </summary>
		protected virtual bool ImportRows(DataRow[] ImportedRows, RowCopyJob RCJ)
        {
            // Resets the progress counter; RowIndex, used later in error locations, is the loop
            // variable.
            RCJ.cnt = 0;
            // für jede Zeile des Import DataSets

            for (RCJ.RowIndex = 0; RCJ.RowIndex < ImportedRows.Length; RCJ.RowIndex++)
            {
                // Each source row replaces the previous row's state on the shared job.
                RCJ.ImportedRow = ImportedRows[RCJ.RowIndex];

                // A new validator per row, so per-row validation state cannot leak to the next
                // row.
                RCJ.ImportValidator = GetRowImportValidator(RCJ);

            #region Fortschritt an das GUIIntefrace melden
                // Same throttled progress formula as the sync loop, based on the number of
                // imported rows.
                if (RCJ.cnt++ % 20 == 0)
                {
                    var promille = RCJ.cnt * 1000 / ImportedRows.Length;
                    RCJ.Feedback.SendMessage("ImportDaten verarbeiten ... " + ((promille / 10).ToString()) + "%", "Import", KitMessageType.ThreadProgressInformation);
                    RCJ.Feedback.PromilleSubProcess = promille;
                }
            #endregion


                
                //Zeile in die Zieltabelle kopieren

                //es werden nur solche Daten importiert die mit Vorgaben (Mapping aus der IDb.FileMapping.xml)
                //in mindestens eine Zielzeile zugeordnet werden können

				RCJ.NewTargetRows = new DataRow[RCJ.TargetTables.Length];

				// The main target row is always created; detail rows are only created in
				// CopyMappedRowData when a value exists.
				RCJ.NewTargetRows[0] = RCJ.TargetTables[0].NewRow();
				// Links the target row back to its source row for error marking and removal.
				RCJ.NewTargetRows[0][RefToSourceColumn] = RCJ.ImportedRow;


				// Per-field errors are collected, not returned; false here would stop the loop.
				if (!CopyMappedRowData(RCJ))
                    return false;
				
				// Runs the group handler and row-level validation after all fields are copied.
				if (!this.SetValidateStandardValues(RCJ))
                {
                    HandleStandardValuesFailed();
                    return false;
                }

            }
            return true;
        }

        /// <summary>
        /// Zur Prüfung der gesamten Zeilen
        /// </summary>
        protected virtual bool ValidateCompletedRowImport(RowCopyJob RCJ)
        {
			//Den ImportZeilen die Quellfelder anzeigen, denen kein Wert entnommen werden konnte.
			if (RCJ.MappingFehlerCount.Count > 0)
			{
                // Marks each source row with a column-specific error for values that could not be
                // assigned.
                foreach (var kv in RCJ.MappingFehlerCount)
                {
                    foreach (var item in kv.Value)
					{
						var SourceRow = item.SourceRow;

						if (SourceRow != null)
						{
							SetSourceRowError(SourceRow, kv.Key, "Wert kann nicht zugewiesen werden!");
						}
					}
                }
			}
			
			if (RCJ.MissingDataErrorCount.Count > 0)
			{
                foreach (var kv in RCJ.MissingDataErrorCount)
                {
                    foreach (var item in kv.Value)
					{
						var SourceRow = item.SourceRow;

						if (SourceRow != null)
						{
							SetSourceRowError(SourceRow, kv.Key, "Benötigter Wert fehlt!");
						}

					}
                }
			}
            


            //Wenn es Import-Source-Zeilen gibt die kein Ziel haben;
            //dann besteht die Möglichkeit dass sie als nicht importierbar aus der Source-Tabelle
            //im Nachhinein entfernt werden
            if (RCJ.MappingFehlerCount.Count > 0)
            {
				// Per column, the subclass decides whether to abort the whole import or to drop
				// the affected rows.
				foreach (var kv in RCJ.MappingFehlerCount)
				{
					bool AbortAll, DeleteRows;
					// Both out values must be set by the subclass; DeleteRows false keeps the rows
					// despite the error.
					HandleValuesThatCannotBeMapped(kv, out AbortAll, out DeleteRows);

                    if (AbortAll)
                        return false; // frühzeitiger Abbruch

                    if (DeleteRows)
                    {
						RemoveImportedSetOfRows(kv);
                    }
				}

            }
			
			// Missing-data errors give the subclass only an abort choice; otherwise the affected
			// rows are always removed.
			if (RCJ.MissingDataErrorCount.Count > 0)
			{
				foreach (var kv in RCJ.MissingDataErrorCount)
				{
					bool AbortAll;
					HandleMissingValueErrors(kv, out AbortAll);

                    if (AbortAll)
                        return false; // frühzeitiger Abbruch

					// Removal happens per column, so a row listed under several columns is handled
					// again; RemoveImportedRow returns early once the row is detached.
					RemoveImportedSetOfRows(kv);


				}
			}

            // Reached only when no handler asked to abort.
            return true;
        }


		/// <summary>
		/// Setzt einen Fehler in eine DataRow der Importtable
		/// </summary>
		/// <param name="sourceRow"></param>
		/// <param name="dataColumn"></param>
		/// <param name="errorMessage"></param>
		protected virtual void SetSourceRowError(DataRow sourceRow, DataColumn dataColumn, string errorMessage)
		{
			// A null column with an empty message clears all errors of the row.
			if(dataColumn == null && string.IsNullOrEmpty(errorMessage))
			{
				sourceRow.RowError = null;
				return;
			}

			// With a column, the message is prefixed with its name, e.g. "[Name] Benötigter Wert
			// fehlt!".
			var msg = dataColumn == null?errorMessage:string.Format("[{0}] {1}", dataColumn.ColumnName, errorMessage);
			// Messages accumulate separated by "|", so a row failing two columns shows both
			// errors.
			if (sourceRow.HasErrors)
			{
				sourceRow.RowError += "|" + msg;
			}
			else
			{
				sourceRow.RowError = msg;
			}
		}

		/// <summary>
		/// Löscht eine Zeile der Importtabelle mit allen bis jetzt gesammelten Fehlerlocations.
		/// </summary>
		/// <param name="KVErrors"></param>
		/// <param name="reason"></param>
		protected virtual void RemoveImportedSetOfRows(KeyValuePair<DataColumn, ImportWorker.ErrorLocationList> KVErrors,string reason = null)
		{
			// Removes the main target row of each error location in the list.
			foreach (var item in KVErrors.Value)
			{
                RemoveImportedRow(item.TargetMainRow, reason);
			}
		}


        /// <summary>
        /// Drops a target row from the import and reports its source row to the removed-sources
        /// callback. Only rows still in the Added state are taken out of their table.
        /// </summary>
        protected virtual void RemoveImportedRow(DataRow TargetRow2Remove,string reason = null)
        {
            // Rows already removed are skipped, so repeated removal of the same row is harmless.
            if (TargetRow2Remove.RowState == DataRowState.Detached)
                return;

            // Only rows of the table holding the hidden reference column can point back to a
            // source row.
            if (TargetRow2Remove.Table == RefToSourceColumn.Table)
            {
                var SourceRow = TargetRow2Remove[RefToSourceColumn] as DataRow;
                if (SourceRow != null)
                {
                    // The callback runs on a thread-pool task, so it can run while the import goes
                    // on and must not rely on the import's state.
                    Task.Run(() => StoreToRemovedSourcesLists(SourceRow, reason));
                }
            }


            Task.Run(() => TargetRow2Remove);
            // Only rows added by this import are removed; rows in other states stay in their
            // table.
            if (TargetRow2Remove.RowState == DataRowState.Added)
                TargetRow2Remove.Table.Rows.Remove(TargetRow2Remove);
        }

        /// <summary>
        /// Calls the optional callback and swallows any exception it throws, so a failing callback
        /// never stops the import.
        /// </summary>
        private void StoreToRemovedSourcesLists(DataRow sourceRow, string reason)
        {
            if (StoreToRemovedSourcesListsHandler != null)
            {
                try
                {
                    StoreToRemovedSourcesListsHandler(sourceRow, reason);
                }
                catch
                {

                }
            }
        }

		/// <summary>
		/// Sets every column of every target table to NoUpdate for DbManager's sync-and-merge, then
		/// clears that option again on each mapped target column. Only mapped columns therefore
		/// carry changes into existing records; the clearing pass has to come second.
		/// </summary>
		protected virtual void MarkUnmappedTargetColumns(RowCopyJob RCJ)
		{
			//DEAKtiviert die Column für das Update
			foreach (var TargetTable in RCJ.TargetTables)
			{
                foreach(DataColumn dataColumn in TargetTable.Columns)
                {
                    // The hidden source-reference column of the main table is marked as well.
                    dataColumn.ExtendedProperties [DbManager.SyncAndMergeColumnOptions.SetColumnOptions] = DbManager.SyncAndMergeColumnOptions.NoUpdate;
                }
                
			}
			//.. und reaktiviert sie optimistisch lieber nochmal bei der Zuweisung
			foreach (var item in RCJ.Mapping)
			{
                // A target column mapped by several items is cleared more than once, which has no
                // further effect.
                item.Target.TargetColumn.ExtendedProperties.Remove(DbManager.SyncAndMergeColumnOptions.SetColumnOptions);
			}
		}

		/// <summary>
		/// Hier findet das Kernstück der Aufgabe des ImportWorker statt:
		/// Kopieren der Daten von der Quelle in die Zieltabellen
		/// anhand des Mappings und der Validator klasse
		/// </summary>
		protected virtual bool CopyMappedRowData(RowCopyJob RCJ)
		{
			// Runs every mapping item for the current row; errors are recorded per item and the
			// loop always continues.
			foreach (var item in RCJ.Mapping)
			{
                // Je Feld ein eigener Auftrag: ein Prüfer, der ungültige Aufträge sammelt, meldet sonst das letzte Feld.
                MappingJob MappingJob = new MappingJob();
                MappingJob.Mapping = item;

                var TargetTableIndex = MappingJob.TargetInfo.TargetTableIndex;

                // A detail row is created the first time its table gets a non-DBNull value. If
                // every value for that table is DBNull the row stays null and those items are
                // skipped without error.
                if (RCJ.NewTargetRows[TargetTableIndex] == null)
					if(!(RCJ.ImportedRow[item.SourceColumn] is DBNull))
						RCJ.NewTargetRows[TargetTableIndex] = RCJ.TargetTables[TargetTableIndex].NewRow();

                // May be null, in which case the item is skipped below.
                MappingJob.TargetRow = RCJ.NewTargetRows[TargetTableIndex];
                MappingJob.TargetTable = RCJ.TargetTables[TargetTableIndex];

				//demnach auch beim setzen der Werte (ohne die Default Values) folgendes apsieren
				if (MappingJob.TargetRow != null)
				{
					try
					{
                        // Reading the value and the validator check both sit inside the try, so
                        // any exception, including one from the copy, is recorded for this column.
                        MappingJob.Value = RCJ.ImportedRow[MappingJob.SourceColumn];
						
						//final die Arbeitsmethode

                        
                        if(RCJ.ImportValidator.IsItemValid(MappingJob))
                            CopyImportRowDataItem(MappingJob);
						else
							throw new RequiredDataMissingException();
					}
					catch (Exception ex)
					{
						// The exception type decides which error dictionary receives the location;
						// see SelectErrorDictionary.
						CollectImportRowErrorInformation(ex, RCJ, MappingJob);
					}
				}
			}
			// Always true; failures are reported through the error dictionaries instead.
			return true;
		}

		

        /// <summary>
        /// Writes one value to its target column. Strings go through the Regex filter of the
        /// mapping and are cut to the column's MaxLength.
        /// </summary>
        protected virtual void CopyImportRowDataItem(MappingJob Job)
        {
            // Null becomes DBNull, so a null source value is stored as a database null.
            if (Job.Value == null)
                Job.Value = DBNull.Value;



            // For string columns DBNull becomes the empty string, since its ToString returns "".
            if (Job.TargetColumn.DataType == typeof(string))
            {
                var val = Job.ValueString;
                var MaxLength = Job.TargetColumn.MaxLength;
                // MaxLength -1 means unlimited; with MaxLength 5, "Hamburg" is stored as "Hambu".
                Job.TargetRow[Job.TargetColumn] = (MaxLength > -1 && val.Length > MaxLength) ? val.Substring(0, MaxLength) : val;
            }
            else
            {
                // Conversion to the column type is left to the DataRow indexer; if it throws,
                // CopyMappedRowData records a mapping error.
                Job.TargetRow[Job.TargetColumn] = Job.Value;
            }
        }

        /// <summary>
        /// Called once per source row; override to return a validator with real rules.
        /// </summary>
        protected virtual RowImportValid GetRowImportValidator(RowCopyJob RCJ)
        {
            return new RowImportValid();
        }

        /// <summary>
        /// Führt die Ablage von fehlgeschlagenen Mappings durch.
        /// </summary>
        /// <param name="ex">Exception die zu dem Fehler führte. Falls diese null ist, so
        /// war es kein explizites Mapping Problem.</param>
        protected void CollectImportRowErrorInformation(Exception ex, RowCopyJob RCJ,MappingJob Job)
        {
            // RequiredDataMissingException goes to the missing-data dictionary; every other case,
            // including a null exception, goes to the mapping error dictionary.
            ErrorDictionary eD = SelectErrorDictionary(ex, RCJ);

            ErrorLocationList ErrorLocations;

			// Creates the column's location list on first use.
			if (!eD.TryGetValue(Job.SourceColumn, out ErrorLocations))
            {
				ErrorLocations = new ErrorLocationList();
				eD[Job.SourceColumn] = ErrorLocations;
            }


			ErrorLocations.Add(CreateErrorLocation(ex,RCJ,Job));
        }

		/// <summary>
		/// Override to route further exception types to other dictionaries.
		/// </summary>
		protected virtual ErrorDictionary SelectErrorDictionary(Exception ex,RowCopyJob RCJ)
		{
			if (ex is RequiredDataMissingException)
				return RCJ.MissingDataErrorCount;
			else
				return RCJ.MappingFehlerCount;
		}

		/// <summary>
		/// The location stores the row's index and its main target row; the source row is reached
		/// later through the hidden reference column.
		/// </summary>
		protected virtual ErrorLocation CreateErrorLocation(Exception ex,RowCopyJob RCJ,MappingJob Job)
		{
			return new ErrorLocation(RCJ.RowIndex, RCJ.NewTargetRows[0]);
		}



        /// <summary>
        /// Runs the group handler and the row validator's collection check for the finished row;
        /// failures become error locations. It always returns true, so the import goes on to the
        /// next row.
        /// </summary>
        protected virtual bool SetValidateStandardValues(RowCopyJob RCJ)
        {
            // A group failure is recorded with an exception named after the handler type and an
            // empty mapping job.
            if (!RCJ.GroupHandler.HandleGroups(RCJ))
            {
                CollectImportRowErrorInformation(new Exception(RCJ.GroupHandler.GetType().Name), RCJ, new MappingJob());
            }

            // Row-level rejection after all fields have been copied.
            if (!RCJ.ImportValidator.IsCollectionValid)
            {
                // When the validator names the failing mappings, each one is recorded with a null
                // exception.
                var InvalidItems = RCJ.ImportValidator.GetInvalidMappings();
                if (InvalidItems != null)
                {
                    foreach (var InvalidItem in InvalidItems)
                    {
                        CollectImportRowErrorInformation(null, RCJ, InvalidItem);
                    }
                }
                else
                {
                    // Without named mappings, one generic error named after the validator type is
                    // recorded.
                    CollectImportRowErrorInformation(new Exception(RCJ.ImportValidator.GetType().Name), RCJ, new MappingJob());
                }
                
            }

            return true;
        }

        

        /// <summary>
        /// Called by ImportRows when SetValidateStandardValues returns false; empty by default.
        /// </summary>
        private void HandleStandardValuesFailed()
        {
        }

		/// <summary>
		/// Muss sehr oft überschrieben werden, je nach dem wie viele TargetTables importiert 
		/// im Mapping mehr Sntries importiersollen
		/// </summary>
		/// <returns></returns>
		protected virtual bool PrepareImport(DataTable SourceTable, DataTable[] TargetTables)
		{
            // Builds the DataColumnParser mapping dictionary for every table of the target data
            // set before importing.
            foreach (DataTable Table in TargetTables[0].DataSet.Tables)
            {
                DataColumnParser.GetMappingDictionary(Table);
            }

            // Clears rows from earlier runs so that only this import's rows are present.
            foreach (var Table in TargetTables)
	        {
                Table.Clear();
	        }


            // Reuses the hidden column when an earlier run left it in place, otherwise adds it
            // with type DataRow.
            if (TargetTables[0].Columns.Contains(_refToSourceColumnName))
            {
                RefToSourceColumn = TargetTables[0].Columns[_refToSourceColumnName];
            }
            else
            {
                RefToSourceColumn = TargetTables[0].Columns.Add(_refToSourceColumnName, typeof(DataRow));
            }
			return true;
		}

		/// <summary>
		/// Called when the session cannot be reset or preparation fails; empty by default.
		/// </summary>
		protected virtual void HandlePrepareImportFailed()
		{
		}

		/// <summary>
		/// Called when GetMappingInfo fails but did produce a mapping.
		/// </summary>
		protected virtual void HandleItemNotValid(MappingInfosValid MLValidator)
        {
        }
        protected virtual void HandleMappingRequirementsNotMet(MappingInfosValid MLValidator)
        {
        }
        protected virtual void HandleSyncRequirementsNotMet()
        {
        }

        /// <summary>
        /// The default validator has no required columns, so mapping requirements always pass.
        /// </summary>
        protected virtual MappingInfosValid GetMappingListValidator() 
        {
            return new MappingInfosValid(null, null);
        }

		/// <summary>
		/// Milestones of the main progress bar in per mille, set as each phase of preparation
		/// completes.
		/// </summary>
		protected int MainPromilleImportdateVerarbeitet = 100;
		private int MainPromilleSyncVorbereitet = 250;
		protected int MainPromilleAbgleichDatenGeholt = 400;
		protected int MainPromilleAbgleichDurchgeführt = 700;
		private int MainPromilleReadyForUpdate = 750;


        /// <summary>
        /// Upper limit on the total number of sync columns across all mapped tables.
        /// </summary>
        public int MaxSyncFieldCnt = 3;

        /// <summary>
        /// When true, the import aborts unless at least one target table has sync columns.
        /// </summary>
        public bool NeedsSyncFields = true;
    }

}
