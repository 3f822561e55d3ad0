/*
 * Writes the changes of a set of DataTables to the database in foreign-key order and then
 * reconciles the results. TableUpdateInfo groups the tables by namespace into collections. It
 * links each collection that inserts or updates to the collections of its parent tables, and Sort
 * reorders the shared linked list so that required collections come first. UpdateJob walks that
 * list: it remaps foreign-key columns to keys that earlier inserts received, writes each table
 * through Db.UpdateDataTable and handles every row result in DataSet_RowUpdated. Inserted rows get
 * their database keys only when the run ends or fails, and processed rows are collected in
 * RowsForRefresh.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Text;
using IxvoTia.OfficeKit.Data;
using static IxvoTia.OfficeKit.Data.DbAccessHelpers;
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.Helpers;
using static IxvoTia.OfficeKit.Helpers.OperationThread;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.RemoteLoader;
using IxvoTia.OfficeKit.Remoting.Data;
using SimmoTech.Utils.Data;

namespace IxvoTia.OfficeKit.DataBase {
    public sealed partial class DataBaseManager : DataBaseManagerBase, IDataBaseManager, IServicePlugin {
        private sealed partial class TableUpdateInfo {
            /// <summary>
            /// Registers Table under its namespace and sets up the ordering. The collection is
            /// created on first use, the info is appended and its actions are OR-ed into the
            /// collection total, so one Insert entry and one Update entry give InsertUpdate (3).
            /// Only when that total contains Insert or Update are the foreign keys of SourceTable
            /// scanned. Each parent collection found is linked into InsertSorting if it is not
            /// there yet, and is recorded once as required. The collection itself is then linked
            /// right after its first required parent, or at the front if it has none.
            /// </summary>
            public static void AddToTablesForUpdate(
                Dictionary<string, TableUpdateInfoCollection>
                    TablesForUpdate,
                LinkedList<TableUpdateInfoCollection>
                    InsertSorting,
                DataTable SourceTable,
                DataTable Table, string SqlSelect,
                RequiredUpdateTypes UpdateActions) {
                TableUpdateInfoCollection tuis = EnsureTableUpdateInfoExists(
                    TablesForUpdate, Table.Namespace);
                tuis.Add(new TableUpdateInfo(Table, SqlSelect, UpdateActions));
                tuis.UpdateActions |= UpdateActions;
                if ((tuis.UpdateActions & RequiredUpdateTypes.InsertUpdate) !=
                    0) { //wenn Inserts aus der Datenbank eine fremde Tabelle erfordern, muss sichergestellt werden, dass diese vorher aktualisiert werden
                    foreach (Constraint constraint in SourceTable.Constraints) {
                        if (constraint is ForeignKeyConstraint fkconstraint) {
                            // A foreign key counts when Table is the source table itself or when
                            // Table has a column named like the key's first column; further key
                            // columns are not checked.
                            if (Table == SourceTable ||
                                Table.Columns.Contains(
                                    fkconstraint.Columns[0].ColumnName)) {
                                string nmspc = fkconstraint.RelatedTable.Namespace;
                                TableUpdateInfoCollection parent =
                                    EnsureTableUpdateInfoExists(
                                        TablesForUpdate, nmspc);
                                // A parent seen here for the first time goes to the front; Sort
                                // later moves any entry that still misses a parent.
                                if (!parent.IsConnected) {
                                    InsertSorting.AddFirst(parent.SortNode);
                                }
                                // A self-referencing key yields the collection itself as its
                                // parent and is not recorded, so Sort never waits on a collection
                                // for itself.
                                if (parent != tuis &&
                                    !tuis.RequiredTablesForUpdateEntries.Contains(
                                        parent)) {
                                    tuis.RequiredTablesForUpdateEntries.Add(
                                        parent);
                                }
                            }
                        }
                    }
                }
                // A collection that is already linked keeps its place even when new parents were
                // added; Sort corrects the order.
                if (!tuis.IsConnected) {
                    if (tuis.RequiredTablesForUpdateEntries.Count > 0) {
                        InsertSorting.AddAfter(
                            tuis.RequiredTablesForUpdateEntries[0].SortNode,
                            tuis.SortNode);
                    } else {
                        InsertSorting.AddFirst(tuis.SortNode);
                    }
                }
            }

            /// <summary>
            /// Reorders InsertSorting so that every collection comes after the collections it
            /// requires, with AvailableInfos holding the IDs of those already passed. When the
            /// current node still misses one, it is unlinked and reinserted right after the first
            /// missing collection, and the walk resumes at the node that followed it. Example: with
            /// A, B and A requiring B, A is moved behind B, giving B, A. B is then marked
            /// available, and A misses nothing and, being last, ends the walk.
            /// </summary>
            public static void Sort(
                Dictionary<string, TableUpdateInfoCollection> TablesForUpdate,
                LinkedList<TableUpdateInfoCollection> InsertSorting) {
                var curNode = InsertSorting.First;

                var actualCollection = curNode.Value;

                var AvailableInfos =
                    new Dictionary<int, TableUpdateInfoCollection>();
                while (curNode != null) {
                    var requiredCollections =
                        curNode.Value.InfosMissing(AvailableInfos);

                    // InfosMissing also drops satisfied entries from the required list, so each
                    // collection's list shrinks as the walk proceeds.
                    while (requiredCollections.Count == 0) {
                        // The last node ends the walk as soon as it misses nothing; it is neither
                        // added to AvailableInfos nor marked Sorted.
                        if (curNode == InsertSorting.Last) {
                            return;
                        }
                        AvailableInfos.Add(actualCollection.IDInDictionary,
                            actualCollection);
                        actualCollection.Sorted = true;
                        curNode = curNode.Next;

                        actualCollection = curNode.Value;
                        requiredCollections =
                            curNode.Value.InfosMissing(AvailableInfos);
                    }

                    // The successor is taken before Remove, because a node that has been removed
                    // no longer has a Next.
                    var nNode = curNode.Next;
                    InsertSorting.Remove(curNode);
                    var brkCollection = requiredCollections[0];
                    // Reports a circle when the collection blocking the current one itself
                    // requires the current one, for example two tables with inserts whose foreign
                    // keys point at each other.
                    if (brkCollection.RequiredTablesForUpdateEntries.Contains(
                            curNode.Value)) {
                        throw new Exception(
                            "Circular Related Tables are all containing Inserts! Update is not allowed!");
                    }
                    // The moved node is visited again when the walk reaches the position after
                    // brkCollection.
                    InsertSorting.AddAfter(brkCollection.SortNode, curNode);

                    curNode = nNode;
                    actualCollection = curNode.Value;
                }
            }

            /// <summary>
            /// The ID is the dictionary count right after the add, so IDs run 1, 2, 3 in creation
            /// order and serve as keys in Sort's AvailableInfos.
            /// </summary>
            private static TableUpdateInfoCollection
                EnsureTableUpdateInfoExists(
                    Dictionary<string, TableUpdateInfoCollection>
                        TablesForUpdate,
                    string TableNamespace) {
                TableUpdateInfoCollection tuis;
                if (!TablesForUpdate.TryGetValue(
                        TableNamespace, out tuis)) {
                    tuis = new TableUpdateInfoCollection();
                    TablesForUpdate.Add(TableNamespace, tuis);
                    tuis.IDInDictionary = TablesForUpdate.Count;
                }
                return tuis;
            }

            /// <summary>
            /// Holds every TableUpdateInfo of one table namespace together with the state used for
            /// ordering: the combined actions, the collections that must be written first, and the
            /// node that places this collection in the insert order.
            /// </summary>
            internal sealed class TableUpdateInfoCollection :
                List<TableUpdateInfo> {
                internal bool Sorted;
                internal int IDInDictionary;
                internal
                    List<TableUpdateInfoCollection>
                    RequiredTablesForUpdateEntries =
                        new List<TableUpdateInfoCollection>();
                internal
                    LinkedListNode<TableUpdateInfoCollection>
                    SortNode;

                internal RequiredUpdateTypes UpdateActions;

                public TableUpdateInfoCollection() {
                    // The node is created once and reused, so the collection sits in at most one
                    // list at a time; IsConnected tells whether it is linked.
                    SortNode =
                        new LinkedListNode<TableUpdateInfoCollection>(this);
                }

                internal bool IsConnected => SortNode.List != null;

                /// <summary>
                /// Returns the required collections that are not yet in AvailableInfos. Satisfied
                /// entries are gathered on a stack and removed afterwards, since a List must not
                /// change while it is being enumerated. The returned list is the field itself, not
                /// a copy.
                /// </summary>
                internal List<TableUpdateInfoCollection> InfosMissing(
                    Dictionary<int, TableUpdateInfoCollection> AvailableInfos) {
                    var stk = new Stack<TableUpdateInfoCollection>();
                    foreach (TableUpdateInfoCollection tuic in
                        RequiredTablesForUpdateEntries) {
                        if (AvailableInfos.ContainsKey(tuic.IDInDictionary)) {
                            stk.Push(tuic);
                        }
                    }
                    while (stk.Count > 0) {
                        RequiredTablesForUpdateEntries.Remove(
                            stk.Pop());
                    }
                    return RequiredTablesForUpdateEntries;
                }

                /// <summary>
                /// Destroys every entry, drops the sort node, then copies and clears the required
                /// list before destroying each required collection in turn.
                /// </summary>
                internal void Destroy() {
                    foreach (TableUpdateInfo tui in
                        this) {
                        tui.Destroy();
                    }
                    SortNode = null;
                    if (RequiredTablesForUpdateEntries != null) {
                        var required = RequiredTablesForUpdateEntries.ToArray();
                        RequiredTablesForUpdateEntries.Clear();
                        foreach (TableUpdateInfoCollection tuic in
                            required) {
                            tuic.Destroy();
                        }
                    }
                }
            }

            /// <summary>
            /// The values act as bit flags: Insert 1, Update 2 and Delete 4, with each combined
            /// member being their OR, for example UpdateDelete 6 = Update | Delete.
            /// AddToTablesForUpdate combines them with |= and tests them with &amp;.
            /// </summary>
            public enum RequiredUpdateTypes {
                None = 0,
                Insert = 1,
                Update = 2,
                InsertUpdate = 3,
                Delete = 4,
                InsertDelete = 5,
                UpdateDelete = 6,
                All = 7
            }

            public TableUpdateInfo(
                DataTable Table, string SqlSelect,
                RequiredUpdateTypes UpdateActions) {
                _SqlSelect = SqlSelect;
                _Table = Table;
                _UpdateActions = UpdateActions;
            }

            public DataTable Table => _Table;
            public string SqlSelect => _SqlSelect;
            public RequiredUpdateTypes UpdateActions => _UpdateActions;

            /// <summary>
            /// Equality is reference identity, so Contains and Remove on lists of infos find only
            /// the same instance.
            /// </summary>
            public override bool Equals(object obj) {
                return obj == this;
            }
            public override int GetHashCode() {
                return base.GetHashCode() ^
                    Table.GetHashCode() ^
                    SqlSelect.GetHashCode();
            }
            public override string ToString() {
                return string.Format("{0}:{1}", Table, UpdateActions);
            }

            public void Destroy() {
                _SqlSelect = null;
                _Table = null;
            }

            /// <summary>
            /// Clears the ordering list, destroys each collection in the dictionary and empties the
            /// dictionary; either argument may be null.
            /// </summary>
            internal static void Destroy(
                Dictionary<string, TableUpdateInfoCollection>
                    tablesForUpdate,
                LinkedList<TableUpdateInfoCollection>
                    insertSorting) {
                insertSorting?.Clear();
                if (tablesForUpdate != null) {
                    foreach (KeyValuePair<string,
                        TableUpdateInfoCollection> kvpTUIC in
                        tablesForUpdate) {
                        kvpTUIC.Value?.Destroy();
                    }
                    tablesForUpdate.Clear();
                }
            }
        }

        /// <summary>
        /// Performs one update run. Tables are written in the order of the collections passed to
        /// Update, every row result passes through DataSet_RowUpdated, and processed rows end up in
        /// RowsForRefresh, keyed by namespace and primary key. UpdateBreakingException is set by
        /// the row error handling and ends the run after the current table.
        /// </summary>
        private sealed class UpdateJob : ClientSpecificJob {
            private RowsForRefreshDictionary RowsForRefresh;

            private DataBaseManager DBM;

            private DataTable ActualTableInUpdate;

            private bool _UpdateHadErrors;

            internal Exception UpdateBreakingException;

            /// <summary>
            /// For each table namespace, holds the inserted rows with their provisional and
            /// assigned keys. Later tables read it to remap foreign keys, and the keys are written
            /// back to the rows when the run ends.
            /// </summary>
            private Dictionary<string, List<PrimaryKeyChangeInfo>>
                InsertedRows = new Dictionary<
                    string, List<PrimaryKeyChangeInfo>>();

            internal UpdateJob(
                RowsForRefreshDictionary RowsForRefresh,
                IDbAccessHelpers Db,
                DataBaseManager DBM)
                : base(Db) {
                this.RowsForRefresh = RowsForRefresh;
                this.DBM = DBM;
            }

            private List<PrimaryKeyChangeInfo>
                EnsureTableInsertsExists(
                    string TableNamespace) {
                List<PrimaryKeyChangeInfo> tuis;
                if (!InsertedRows.TryGetValue(
                        TableNamespace, out tuis)) {
                    tuis = new List<PrimaryKeyChangeInfo>();
                    InsertedRows.Add(TableNamespace, tuis);
                }
                return tuis;
            }

            long progressCnt;

            long displaySteps = 100;
            long lastDisplayed;

            /// <summary>
            /// Counts one processed row and sends a progress message once more than displaySteps
            /// rows have passed since the last message. Example: with TotalRowCount 5000, Update
            /// sets displaySteps to 50, so the first message comes at row 51 and shows about 1.0%.
            /// </summary>
            private void ProgressNxtRow() {
                ++progressCnt;
                if (progressCnt - lastDisplayed >
                    displaySteps) {
                    lastDisplayed = progressCnt;
                    float progress =
                        (float)progressCnt /
                        (float)TotalRowCount;
                    Db.SendMessage(
                        string.Format("{0: 0.0%} -> DB", progress),
                        "DB-Update",
                        KitMessageType.INFO);
                }
            }

            internal void Update(
                LinkedList<TableUpdateInfo.TableUpdateInfoCollection>
                    SortingForUpdate) {
                // The step is 1% of the total row count, clamped to 20..100: 1000 rows give 20,
                // 5000 give 50 and 50000 give 100.
                displaySteps =
                    Math.Max(20, Math.Min(100, TotalRowCount / 100));
                try {
                    int cnt = 1;
                    foreach (TableUpdateInfo.TableUpdateInfoCollection
                        itUic in SortingForUpdate) {
                        Db.SendMessage(
                            string.Format("{0}/{1} -> DB", cnt++,SortingForUpdate.Count), "DB-Update", 
                            KitMessageType.INFO);
                        Update(itUic);
                    }
                } catch {
                    // The assigned keys are written back even when a table fails, so rows inserted
                    // before the failure carry their database keys when the exception propagates.
                    FinishInsertedRowInfos();
                    throw;
                }
                FinishInsertedRowInfos();
            }

            /// <summary>
            /// Writes each assigned key into its inserted row, replacing the negated provisional
            /// key set in DataSet_RowUpdated, then registers the row for refresh under its final
            /// key.
            /// </summary>
            private void FinishInsertedRowInfos() {
                foreach (KeyValuePair<string,
                    List<PrimaryKeyChangeInfo>> itOuter in
                    InsertedRows) {
                    foreach (PrimaryKeyChangeInfo itInner in
                        itOuter.Value) {
                        itInner.InsertedRow[itInner.PKColumn] =
                            itInner.newPK;
                        RegisterRowAsRefreshInfo(itInner.InsertedRow);
                    }
                }
            }

            /// <summary>
            /// Die Zeilen des Updates stehen meist in der Kopie (GetChanges) des DataSets des Aufrufers: die vergebenen
            /// Schlüssel kommen in dessen gleichnamige Tabellen, in die neuen Zeilen mit dem vorläufigen Schlüssel.
            /// </summary>
            internal void WriteInsertedKeysTo(DataSet Target) {
                // Skips rows whose table belongs to no DataSet, belongs to Target itself, or has
                // no table of the same name in Target. A match needs an Added row whose key equals
                // oldPK; because oldPK is a boxed int, a key cell of another numeric type never
                // matches.
                var found = new List<KeyValuePair<DataRow, PrimaryKeyChangeInfo>>();
                foreach (List<PrimaryKeyChangeInfo> itOuter in InsertedRows.Values) {
                    foreach (PrimaryKeyChangeInfo itInner in itOuter) {
                        DataTable source = itInner.InsertedRow.Table;
                        if (source.DataSet == null || source.DataSet == Target || !Target.Tables.Contains(source.TableName)) continue;
                        foreach (DataRow dr in Target.Tables[source.TableName].Rows) {
                            if (dr.RowState == DataRowState.Added && itInner.oldPK.Equals(dr[itInner.PKColumn.ColumnName]))
                                found.Add(new KeyValuePair<DataRow, PrimaryKeyChangeInfo>(dr, itInner));
                        }
                    }
                }
                // Erst alle Zeilen suchen, dann schreiben: ein neuer Schlüssel kann der vorläufige einer anderen Zeile sein.
                foreach (var it in found) {
                    // The column is looked up in the target row's own table, and ReadOnly is
                    // cleared because key columns may be read-only.
                    DataColumn col = it.Key.Table.Columns[it.Value.PKColumn.ColumnName];
                    col.ReadOnly = false;
                    it.Key[col] = it.Value.newPK;
                }
            }

            /// <summary>
            /// Writes each table of one collection. First, every foreign-key column listed in the
            /// table's ExProp_Constraints dictionary is remapped from provisional to assigned keys.
            /// The dictionary's key is looked up in InsertedRows, which is keyed by namespace, and
            /// its value names the column. A breaking error recorded during the write is thrown
            /// after that table, which stops the run.
            /// </summary>
            internal void Update(
                TableUpdateInfo.TableUpdateInfoCollection TableUpdateInfos) {
                foreach (TableUpdateInfo tui in TableUpdateInfos) {
                    DataTable table = tui.Table;

                    if (table.ExtendedProperties[
                            ExProp_Constraints] is
                        Dictionary<string, string>
                        constraints) {
                        foreach (KeyValuePair<string,
                                string> kvp in
                            constraints) {
                            List<PrimaryKeyChangeInfo>
                                inserts;
                            if (InsertedRows.TryGetValue(
                                kvp.Key,
                                out inserts)) {
                                DataColumn col =
                                    table.Columns[kvp.Value];
                                Stack<DataRow> rows =
                                    new Stack<DataRow>();
                                foreach
                                    (PrimaryKeyChangeInfo
                                        pki in
                                        inserts
                                    ) {
                                    // The remap goes through negative values: matching rows first
                                    // get -newPK and are flipped back after all inserts are
                                    // processed. Example: with inserts 5→7 and 7→9, writing 7
                                    // directly would let the later filter for 7 catch the rows
                                    // already remapped and turn them into 9. The values -7 and -9
                                    // match neither filter and end up as 7 and 9.
                                    foreach (DataRow drr in
                                        table.Select(
                                            $"{kvp.Value}={pki.oldPK}",
                                            null,
                                            DataViewRowState
                                                .CurrentRows)) {
                                        drr[col] = -pki.newPK;
                                        rows.Push(drr);
                                    }
                                }
                                while (rows.Count >
                                    0) {
                                    DataRow row =
                                        rows.Pop();
                                    // The cast requires the foreign-key column to hold int values.
                                    row[col] = -(int)row[col];
                                }
                            }
                        }
                    }
                    // DataSet_RowUpdated runs for each row during this call and may set
                    // UpdateBreakingException.
                    Db.UpdateDataTable(
                        table, tui.SqlSelect,
                        DataSet_RowUpdated, true);
                    if (UpdateBreakingException != null) {
                        if (Loader.PublicTrace
                            .TraceWarning) {
                            Trace.WriteLine(
                                string.Format(
                                    "Update: #Warning# Update failed: SQL: {1} | MSG: {0}",
                                    UpdateBreakingException
                                        .Message,
                                    tui.SqlSelect),
                                sTraceUpdate);
                        }
                        throw UpdateBreakingException;
                    }
                }
            }

            internal void DataSet_RowUpdating(
                object sender,
                KITRowUpdatingEventArgs e) { }
            /// <summary>
            /// Handles one row result from the adapter. Errors go to HandleRowUpdatedError, which
            /// may change the status. A successful insert is recorded with its provisional and
            /// assigned keys, its key is set to the negated provisional value and it is marked
            /// skipped; FinishInsertedRowInfos registers it later. Rows ending in Continue are
            /// registered now. Other non-insert rows also set the error flag, while an insert that
            /// does not end in Continue is neither flagged nor registered.
            /// </summary>
            internal void DataSet_RowUpdated(
                object sender,
                KITRowUpdatedEventArgs KITArgs) {
                ProgressNxtRow();
                RowUpdatedEventArgs e = KITArgs.EventArgs;
                if (e.Status ==
                    UpdateStatus.ErrorsOccurred) {
                    HandleRowUpdatedError(e);
                } else if (e.StatementType ==
                    StatementType.Insert) {
                    List<PrimaryKeyChangeInfo>
                        rows = EnsureTableInsertsExists(
                            e.Row.Table.Namespace);
                    // Only the first primary-key column is used, and both casts require it to hold
                    // int values.
                    var PKColumn = e.Row.Table
                        .PrimaryKey[0];
                    var oldPK = (int)e.Row[PKColumn];
                    rows.Add(
                        new PrimaryKeyChangeInfo(
                            e.Row, PKColumn, oldPK,
                            (int)KITArgs.DbPrimaryKeyAfterInsert));
                    if (PKColumn.ReadOnly) {
                        PKColumn.ReadOnly = false;
                    }
                    // Negating frees the provisional key value while the table's other rows are
                    // still being written; the assigned key is set only when the run ends.
                    e.Row[PKColumn] = -oldPK;
                    e.Status =
                        UpdateStatus.SkipCurrentRow;
                }
                if (e.Status ==
                    UpdateStatus.Continue) {
                    RegisterRowAsRefreshInfo(e.Row);
                } else if (e.StatementType !=
                    StatementType.Insert) {
                    _UpdateHadErrors = true;
                    RegisterRowAsRefreshInfo(e.Row);
                }
            }

            public bool UpdateHadErrors => _UpdateHadErrors ||
                UpdateBreakingException != null;

            /// <summary>
            /// Adds the row under its table's namespace and a PrimaryKey built from the row,
            /// creating both levels on first use. Rows with equal keys share one list, and a row
            /// registered twice appears twice.
            /// </summary>
            private void RegisterRowAsRefreshInfo(
                DataRow Row) {
                DataTable Table = Row.Table;
                Dictionary<PrimaryKey, List<DataRow>>
                    dict;
                if (!RowsForRefresh.TryGetValue(
                        Table.Namespace, out dict)) {
                    dict =
                        new Dictionary<PrimaryKey,
                            List<DataRow>>();
                    RowsForRefresh.Add(Table.Namespace, dict);
                }
                PrimaryKey pk =
                    new PrimaryKey(Row);
                List<DataRow> rows;
                if (!dict.TryGetValue(pk, out rows)) {
                    rows = new List<DataRow>();
                    dict.Add(pk, rows);
                }
                rows.Add(Row);
            }

            private void PerformRefreshCaller(object RefreshSet) {
                // Acts only on a FastSerializableDataSet and ignores any other argument.
                if (RefreshSet is FastSerializableDataSet
                    sds) {
                    ((DbManager)DBM).PerformRefreshFrom(sds);
                }
            }

            /// <summary>
            /// Decides how a failed row continues; without an error object nothing changes. A
            /// DbException gets the command text attached, and if Db rates it as breaking, all
            /// remaining rows are skipped and the exception is kept for Update to throw. Otherwise
            /// the row is fetched again by its primary key. A provider exception on an existing row
            /// reports a duplicate key. A DBConcurrencyException either keeps the database values
            /// or overwrites them; if the row is gone, a delete counts as done and an update is
            /// reported.
            /// </summary>
            private void HandleRowUpdatedError(
                RowUpdatedEventArgs e) {
                if (e.Errors == null) {
                    return;
                }
                if (e.Errors is DbException dbe) {
                    e.Errors.Data["SqlCommand"] = e.Command.CommandText;
                    if (Db.ExceptionBreakesUpdate(dbe)) {
                        if (Loader.PublicTrace.TraceError) {
                            Trace.WriteLine(
                                string.Format(
                                    "HandleRowUpdatedError: #Error# Breaking Update -> ErrorCode {1}{0}{2}",
                                    Environment.NewLine,
                                    dbe.ErrorCode, e.Errors.Message),
                                sTraceUpdate);
                        }
                        // SkipAllRemainingRows stops the adapter for this table; Update then
                        // throws the stored exception.
                        e.Status =
                            UpdateStatus.SkipAllRemainingRows;
                        UpdateBreakingException = e.Errors;
                        return;
                    }
                }
                StringBuilder detail =
                    new StringBuilder();
                List<string>
                    changedColumnNames =
                        new List<string>();
                DataTable table = e.Row.Table;

                sqlWHERE WHERE = new sqlWHERE();
                var deleted =
                    e.Row.RowState ==
                    DataRowState.Deleted;
                // A deleted row's current values cannot be read, so the row is restored briefly to
                // build the key condition and is deleted again in the finally block, even if
                // reading fails.
                if (deleted) {
                    e.Row.RejectChanges();
                }
                try {
                    foreach (DataColumn column in
                        table.PrimaryKey) {
                        string columnName =
                            column.ColumnName;
                        WHERE.AddWithAND(
                            new sqlConditionString(
                                columnName
                                + "="
                                + e.Row[column]));
                    }
                } finally {
                    if (deleted) {
                        e.Row.Delete();
                    }
                }
                if (!deleted) {
                    // Rows with both versions list each changed column with its loaded and current
                    // value; an unchanged column is listed only when the row is being edited and
                    // has a Proposed version.
                    if (e.Row.HasVersion(
                            DataRowVersion
                                .Original) &&
                        e.Row.HasVersion(
                            DataRowVersion
                                .Current)) {
                        foreach (DataColumn column in
                            table.Columns) {
                            if (!e.Row[column,
                                    DataRowVersion
                                        .Original]
                                .Equals(
                                    e.Row[column, DataRowVersion.Current])) {
                                changedColumnNames.Add(
                                    column
                                        .ColumnName);
                                detail.AppendFormat(
                                    "{1} war beim Laden {2}. Sie haben den Wert auf {3} geändert.{0}",
                                    Environment
                                        .NewLine,
                                    column
                                        .ColumnName,
                                    e.Row[column,
                                        DataRowVersion
                                            .Original],
                                    e.Row[column,
                                        DataRowVersion
                                            .Current]);
                            } else if (e.Row
                                .HasVersion(
                                    DataRowVersion
                                        .Proposed)) {
                                detail.AppendFormat(
                                    "{1}:beim Laden {2}:geändert auf {3}:proposed {4}{0}",
                                    Environment
                                        .NewLine,
                                    column.ColumnName,
                                    e.Row[column,
                                        DataRowVersion
                                            .Original],
                                    e.Row[column,
                                        DataRowVersion
                                            .Current],
                                    e.Row[column,
                                        DataRowVersion
                                            .Proposed]);
                            }
                        }
                    } else if (e.Row.RowState ==
                        DataRowState.Added) {
                        foreach (DataColumn column in
                            table.Columns) {
                            detail.AppendFormat(
                                "{1}:neu {2}{0}",
                                Environment
                                    .NewLine,
                                column.ColumnName,
                                e.Row[column,
                                    DataRowVersion
                                        .Current]);
                        }
                    } else {
                        detail
                            .AppendLine("RowState erlaubt keine Detail-Analyse: " +
                                e.Row.RowState);
                    }
                }
                StringBuilder sql =
                    new StringBuilder();
                // The query is the table's SELECT extended property followed by a WHERE clause on
                // the row's primary-key values.
                sql.Append(e.Row.Table.ExtendedProperties["SELECT"]);
                sql.Append(' ');
                WHERE.CreateSQLClause(sql);
                var sqlStr = sql.ToString();
                DataTable dt = new DataTable();
                var dtFills = Db.FillTable(dt,
                    sqlStr);
                bool exists =
                    dtFills == 1;
                // Existence is decided by the rows actually filled.
                exists = dt.Rows.Count > 0;
                // IsSubclassOf is strict: provider exceptions derived from DbException match, but
                // a plain DbException does not.
                if (e.Errors.GetType()
                    .IsSubclassOf(typeof(DbException))) {
                    // The status stays ErrorsOccurred, so DataSet_RowUpdated flags an error for
                    // updates and deletes.
                    if (exists) {
                        string message =
                            string.Format(
                                "{1}{0}PrimaryKey existiert bereits.",
                                Environment.NewLine,
                                e.Row.RowError);
                        Db.SendMessage(message,
                            "DataBaseManager.RowUpdateHandler",
                            KitMessageType.ERROR);
                        if (Loader.PublicTrace
                            .TraceError) {
                            Trace.WriteLine(
                                string.Format(
                                    "HandleRowUpdatedError: #Error# {1}{0}{3}:{2}",
                                    Environment
                                        .NewLine,
                                    message,
                                    e.Errors
                                        .Message,
                                    ((DbException)e.Errors).ErrorCode),
                                sTraceUpdate);
                        }
                        if (Debugger.IsAttached) {
                            Debugger.Break();
                        }
                    }
                } else if (e.Errors.GetType() ==
                    typeof(
                        DBConcurrencyException)) {
                    if (exists) {
                        if (Loader.PublicTrace
                            .TraceWarning) {
                            Trace.WriteLine(
                                string.Format(
                                    "HandleRowUpdatedError: #Warning# Modified-Concurrency: {0}",
                                    e.Errors
                                        .Message),
                                sTraceUpdate);
                        }
                        DataRow found =
                            dt.Rows[0];
                        detail.AppendLine();
                        detail.AppendLine(
                            "Aktueller Wert in der Datenbank:");

                        // For rows that are not deleted, the client's values are copied into the
                        // fetched row, where the overwrite path needs them; the report reads the
                        // Original version, so the copy does not change it.
                        var simplySaveRow =
                            !(e.Row.RowState ==
                                DataRowState
                                    .Deleted);
                        for (int i = 0;
                            i <
                            dt.Columns.Count;
                            ++i) {
                            string columnName =
                                dt.Columns[i]
                                    .ColumnName;
                            detail
                                .Append(columnName);
                            detail.Append(" : ");
                            detail.AppendLine(
                                found[i,
                                    DataRowVersion
                                        .Original]
                                    .ToString());
                            if (simplySaveRow) {
                                DataSetHelpers.ForceSetColumnOnRow(
                                    found, i,
                                    e.Row[columnName]);
                            }
                        }

                        // By default the database values are kept; a row from a joined table whose
                        // main row was newly added switches to overwriting.
                        ConcurrencyStrategy
                            action =
                                ConcurrencyStrategy
                                    .LastWriterLooses;
                        if (e.Row is UpdateDataRow urow &&
                            urow.FromJoinedTable &&
                            urow.JoinMainTable_DataRowState ==
                            DataRowState
                                .Added) {
                            if (Debugger.IsAttached) {
                                Debugger
                                    .Break();
                            }
                            action =
                                ConcurrencyStrategy
                                    .LastWriterWins;
                        }
                        // The message asks whether to overwrite. An AbortException from the log or
                        // message call keeps the database values, and a TryToHandleException
                        // overwrites them; if neither is thrown, the strategy chosen above stands.
                        try {
                            string errmessage =
                                $"{e.Row.RowError}{Environment.NewLine}Die Daten in Tabelle {e.Row.Table.TableName} wurden zwischenzeitlich geändert!{Environment.NewLine}Wollen Sie die aktuellen Werte in der Datenbank mit Ihren Änderungen überschreiben?{Environment.NewLine}{Environment.NewLine}{detail}";
                            ErrorHandler.WriteMessageFileToLog(
                                "ConcurrencyDetail.info",
                                errmessage);
                            Db.SendMessage(
                                errmessage,
                                "DataBaseManage.RowUpdateHandler",
                                KitMessageType.ERROR);
                        } catch (ErrorHandler
                            .AbortException) {
                            action =
                                ConcurrencyStrategy
                                    .LastWriterLooses;
                        } catch (ErrorHandler
                            .TryToHandleException) {
                            action =
                                ConcurrencyStrategy
                                    .LastWriterWins;
                        }

                        // Keep database values: the row takes the current database values as its
                        // original version, and then the client values are set again as pending
                        // changes. The row stays modified (a deleted row is deleted again) and is
                        // skipped for now, so a later update no longer conflicts on stale original
                        // values.
                        if (action ==
                            ConcurrencyStrategy
                                .LastWriterLooses
                        ) {
                            // The deleted row is restored so its values can be read and rewritten;
                            // it is deleted again below.
                            if (deleted) {
                                e.Row.RejectChanges();
                            }
                            var colvals =
                                e.Row.ItemArray;
                            // Values are copied by column position, so the SELECT must return the
                            // columns in the order of the row's table.
                            for (int i = 0;
                                i <
                                found.ItemArray.Length;
                                ++i) {
                                DataSetHelpers.ForceSetColumnOnRow(
                                    e.Row, i,
                                    found[i,
                                        DataRowVersion
                                            .Original]);
                            }
                            e.Row.AcceptChanges();
                            for (int i = 0;
                                i <
                                colvals.Length;
                                ++i) {
                                DataSetHelpers.ForceSetColumnOnRow(
                                    e.Row, i,
                                    colvals[i]);
                            }
                            // A row that ended up Unchanged is set to Modified so it stays a
                            // pending change.
                            if (deleted) {
                                e.Row.Delete();
                            } else if (e.Row.RowState ==
                                DataRowState
                                    .Unchanged) {
                                e.Row
                                    .SetModified();
                            }
                            e.Status =
                                UpdateStatus
                                    .SkipCurrentRow;
                        } else {
                            // Overwrite: the client values (or the delete) are written through the
                            // refetched table, which carries the current originals, and the adapter
                            // continues as if the row had succeeded.
                            if (deleted) {
                                found.Delete();
                            } else {
                                foreach (DataColumn
                                    column in
                                    dt.Columns) {
                                    DataSetHelpers.ForceSetColumnOnRow(
                                        found, column,
                                        e.Row[column
                                            .ColumnName,
                                            DataRowVersion
                                                .Current]);
                                }
                            }
                            // Writes the fetched row, now holding the client values or marked
                            // deleted, back through the same SELECT; Continue then lets
                            // DataSet_RowUpdated register the row as successful.
                            Db.UpdateDataTable(
                                dt, sqlStr);
                            e.Status =
                                UpdateStatus
                                    .Continue;
                        }
                    } else {
                        // The row no longer exists in the database, so a delete counts as done,
                        // while an update of a vanished row stays in error.
                        if (deleted) {
                            e.Status =
                                UpdateStatus
                                    .Continue;
                        } else {
                            string message =
                                string.Format(
                                    "{1}{0}Datensatz wurde zwischenzeitlich gelöscht.",
                                    Environment
                                        .NewLine,
                                    e.Row.RowError);
                            if (Loader.PublicTrace
                                .TraceError) {
                                Trace.WriteLine(
                                    string.Format(
                                        "HandleRowUpdatedError: #Error# Deleted-Concurrency: {0}{1}{0}{2}",
                                        Environment
                                            .NewLine,
                                        e.Errors
                                            .Message,
                                        message),
                                    sTraceUpdate);
                            }
                            Db.SendMessage(
                                message,
                                "DataBaseManager.RowUpdateHandler",
                                KitMessageType
                                    .ERROR);
                            if (Debugger.IsAttached
                            ) {
                                Debugger.Break();
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// LastWriterWins writes the client's values over the database; LastWriterLooses keeps
            /// the database values and leaves the client changes pending.
            /// </summary>
            private enum ConcurrencyStrategy {
                LastWriterWins,
                LastWriterLooses
            }

            /// <summary>
            /// Must be set before Update; it sets the progress step and is the denominator of the
            /// percentage.
            /// </summary>
            public long TotalRowCount {
                get;
                set;
            }

            /// <summary>
            /// Describes one inserted row: the provisional key it had, the key the database
            /// assigned, the row itself and its key column.
            /// </summary>
            private struct PrimaryKeyChangeInfo {
                public int oldPK;
                public int newPK;
                public DataRow InsertedRow;
                public DataColumn PKColumn;
                public PrimaryKeyChangeInfo(
                    DataRow InsertedRow,
                    DataColumn PKColumn,
                    int oldPK,
                    int newPK) {
                    this.oldPK = oldPK;
                    this.newPK = newPK;
                    this.PKColumn = PKColumn;
                    this.InsertedRow =
                        InsertedRow;
                }
            }
        }

        protected interface IRefreshTableHelper {
            DataTable RefreshTable {
                get;
                set;
            }
            Dictionary<PrimaryKey, PrimaryKey>
                RequestedRefreshRows {
                get;
            }
            DataBaseManagerBase.TableDefinition
                TableDefinition {
                get;
            }
            bool isLoaded {
                get;
                set;
            }
            bool isMainTable {
                get;
            }
            bool isChoice {
                get;
            }
            TableFieldToFieldInfoDictionary TF2FID {
                get;
                set;
            }
            void Destroy();
        }

        #region Optimierung

        #region Table Creation

        private delegate void JoinTableCreationHelper();

        #endregion

        #endregion

        #region Delegate

        private delegate KitServiceResult
            ServiceInvoker(
                IOperationFeedback Feedback);

        private delegate void SetCurrentValuesHelper(
            DataRow DestinationRow);

        #endregion
    }
}
