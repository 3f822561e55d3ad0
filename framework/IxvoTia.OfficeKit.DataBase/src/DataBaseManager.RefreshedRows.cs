/*
 * Re-reads rows of a client's refresh table from the database and merges them back, keeping the
 * row states the client had. ThreadRemember ties the current thread to a RefreshService by adding
 * itself to the service's CallingThread list and to the owner's RunningRefreshServiceOwners map,
 * and Dispose undoes both, which is what IsUpdateOwningRefreshService checks.
 * AddRefreshedRows_Online takes local row states and errors from RefreshPool, builds one SELECT
 * from the table's stored "SELECT" text plus key IN lists and conditions, fills a column-less
 * clone, and loads the results into the target table. UpdateRequestedRefreshes keeps a sorted key
 * list per namespace and table name in RequestedRefreshes, and SetRequestedKeysForRefresh copies
 * those keys into a helper's RequestedRefreshRows.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using IxvoTia.OfficeKit.LifetimeServices;
using IxvoTia.OfficeKit.Remoting;
using System.Threading;
using System.Data.SqlClient;
using System.Data;
using System.Linq;
using System.Text;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Data.Conditions.Compare;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.OfficeKit.Helpers;
using SimmoTech.Utils.Data;
using System.Text.RegularExpressions;

namespace IxvoTia.OfficeKit.DataBase
{
    using System.Collections;
    using System.Linq;
    using IxvoTia.OfficeKit.Data;
    using IxvoTia.OfficeKit.Data.Conditions.Sorting;
    using IxvoTia.OfficeKit.Plugin;

    /// <summary>
    /// Verwaltung der DataGestütztKlassen.
    /// </summary>
    public sealed partial class DataBaseManager : DataBaseManagerBase, IxvoTia.OfficeKit.Plugin.PluginInterfaces.IDataBaseManager
    {

        /// <summary>
        /// Hilfs-Proxy, das am HS.KIT oder in "Self" den eigentlichen DbManager kapselt. 
        /// </summary>
        protected sealed partial class RefreshService : KITDisposableMarshalByRefObject, IRefreshService
        {
            /// <summary>
            /// Stellt eine Verbindung da von einem Thread zu einem RefreshService. Ein RefreshService kann mehrere Threads "SteuernRemember"n
            /// </summary>
            private sealed class ThreadRemember : IDisposable
            {
                /// <summary>
                /// Der zugrundeliegende RefreshService.
                /// </summary>
                private RefreshService RS;

                /// <summary>
                /// Der Thread, der den RefreshService "kapert", bis ThreadRemember.Dispose gerufen wird.
                /// </summary>
                private Thread _CallingThread;

                /// <summary>
                /// Baut eine Beziehung vom Wert des Threads zum RefreshService auf.
                /// </summary>
                /// <param name="RS">Den RefreshService vom aktuellen Thread.</param>
                public ThreadRemember(RefreshService RS)
                {
                    // The service reference must be set first, because the next two lines reach
                    // its CallingThread list and its Owner through it.
                    this.RS = RS;
                    // The thread is captured once here, so the entry keeps pointing to the
                    // creating thread even if Dispose later runs on another thread.
                    _CallingThread = Thread.CurrentThread;
                    // Adding itself to the service's list is what lets
                    // IsUpdateOwningRefreshService find this thread until Dispose removes it.
                    this.RS.CallingThread.Add(this);
                    // Uses the indexer, so a second registration on the same thread overwrites the
                    // earlier owner info instead of throwing on a duplicate key.
                    RS.Owner.RunningRefreshServiceOwners[this.CallingThread] = this.RS.OwnerShipInfo;
                }

                /// <summary>
                /// Der Thread, der den RefreshService "kapert", bis ThreadRemember.Dispose gerufen wird.
                /// </summary>
                public Thread CallingThread
                {
                    // Returns null once Dispose(true) has run, because the disposal clears the
                    // field.
                    get { return _CallingThread; }
                }

                /// <summary>
                /// Speichert, ob ThreadRemember.Dispose() schon gerufen wurde.
                /// </summary>
                bool disposed;

                /// <summary>
                /// Dereferenziert das RefreshService.
                /// </summary>
                public void Dispose()
                {
                    // Runs the managed cleanup, then stops the finalizer so Dispose(false) will
                    // not run later for this instance.
                    Dispose(true);
                    GC.SuppressFinalize(this);
                }

                /// <summary>
                /// Destruiert den ThreadRemember.
                /// </summary>
                /// <param name="disposing">Gibt an, ob verwaltete Objekte freigegeben werden.</param>
                void Dispose(bool disposing)
                {
                    // Makes repeated Dispose calls no-ops; the flag is set before any cleanup, so
                    // a second call does nothing even if the first call threw.
                    if (!this.disposed)
                    {
                        this.disposed = true;
                        // Only an explicit Dispose unregisters the thread; the finalizer path
                        // (disposing false) just marks the instance disposed and leaves the
                        // service's list and owner map alone.
                        if (disposing)
                        {
                            // Both removals use the thread and service that are still set, so they
                            // must run before the two fields are cleared below.
                            RS.CallingThread.Remove(this);
                            // Removes by thread key, so the owner map no longer reports this
                            // thread as running the service.
                            RS.Owner.RunningRefreshServiceOwners.Remove(this.CallingThread);
                            // Clearing the references lets the thread and the service be collected
                            // even if this object lives on.
                            _CallingThread = null;
                            this.RS = null;
                        }
                    }
                }

                /// <summary>
                /// Destruktor, ruft Dispose.
                /// </summary>
                ~ThreadRemember()
                {
                    // Runs only if Dispose was never called; with disposing false it does not
                    // touch the other objects.
                    Dispose(false);
                }

                #region Properties
                /// <summary>
                /// Wird von SQLAccessBase gehandhabt. Gibt an, ob ein Refresh erlaubt ist.
                /// </summary>
                public bool RefreshAllowed = true;
                #endregion
            }


            /// <summary>
            /// Bit values: 1 allows refresh and 2 marks background, BackgroundAllowed (3) combines
            /// both, and ForegroundAllowed shares value 1 with IsRefreshAllowed, so those two names
            /// compare equal.
            /// </summary>
            private enum RefreshFlag
            {
                NoRefresh = 0,
                IsRefreshAllowed = 1,
                IsBackground = 2,
                BackgroundAllowed = 3,
                ForegroundAllowed = 1
            }

            /// <summary>
            /// Used only when AddRefreshedRows_Online handles the main table; a null or TRUE value
            /// leaves the extra condition out of the generated SQL.
            /// </summary>
            public SqlConditionObject ExtraRefreshCondition
            {
                get { return _ExtraRefreshCondition; }
                set
                {
                    _ExtraRefreshCondition = value;
                }
            }

            /// <summary>
            /// Re-reads the requested and added keys of one table from the database and merges the
            /// rows into dataTable, which must come in with no columns. Row states and errors from
            /// RefreshPool are put back on the loaded rows. Cond is raw SQL that is ORed into the
            /// WHERE clause when not empty.
            /// </summary>
            void AddRefreshedRows_Online(
                DataTable dataTable
                , IRefreshTableHelper TableHelper
                , List<PrimaryKey> RequestedRowKeys
                , List<PrimaryKey> AddedRowKeys
                , string Cond
            )
            {
                // The definition supplies the WHERE restriction, the primary key name for the
                // schema fallback, and the qualified key name used in the IN lists.
                DataBaseManager.TableDefinition TableDefinition = TableHelper.TableDefinition;
                if (RemoteLoader.Loader.PublicTrace.TraceError)
                {
                    // Only when error tracing is on; added keys are expected only for the main or
                    // a choice table, so any on a dependent table is reported but still processed.
                    Trace.WriteLineIf(AddedRowKeys.Count != 0 && !(TableHelper.isChoice || TableHelper.isMainTable), "AddRefreshedRows_Online: #Error# Hinzufügen nicht verlangter Zeilen zu einem abhängigen Relations-Untertable ist verboten!", sTraceRefreshService);
                }
                // The extra condition counts only for the main table and only when it is set and
                // not TRUE; every later use of _ExtraRefreshCondition checks this flag.
                bool ExtraRefreshConditionEnabled = !SqlConditionObject<bool>.IsNullOrTRUE(_ExtraRefreshCondition) && TableHelper.isMainTable;
                // Starts as TRUE, so dependent tables and choice tables without a restriction
                // filter added rows with no extra condition.
                SqlConditionObject<bool> SRC = CONST_LITERAL.TRUE_BOOL;
                // When true, local unchanged rows whose Geloescht column is true are treated as
                // deleted further down.
                bool ContainsDelFlagCondition = false;
                // For the main table the filter for added rows is picked from the service
                // condition, the table restriction and the extra refresh condition, depending on
                // RefreshFlags.
                if (TableHelper.isMainTable)
                {
                    // Any flag value other than 1 (for example 0, 2 or 3) uses the service
                    // Condition together with the table's WHERE restriction.
                    if (RefreshFlags != RefreshFlag.IsRefreshAllowed)
                    {
                        if (SqlConditionObject<bool>.IsNullOrTRUE(TableDefinition.WhereRestriction))
                        {
                            // With no restriction the service Condition alone is the filter.
                            SRC = Condition;
                        }
                        else if (SqlConditionObject<bool>.IsNullOrTRUE((SqlConditionObject)Condition))
                        {
                            // With a restriction and a null or TRUE Condition, only the
                            // restriction filters.
                            SRC = (SqlConditionObject<bool>)TableDefinition.WhereRestriction;
                        }
                        else
                        {
                            // With both set, a row has to meet the service Condition and the
                            // restriction.
                            SRC = new Data.Conditions.Logic.AND(Condition, (SqlConditionObject<bool>)TableDefinition.WhereRestriction);
                        }
                    }
                    else if (ExtraRefreshConditionEnabled)
                    {
                        // When refresh is allowed and an extra condition is set, that condition
                        // replaces the service condition for added rows.
                        SRC = (SqlConditionObject<bool>)_ExtraRefreshCondition;
                        // The deleteFlag conditions serves for blocking backrefreshing the deleted rows, which are not allowed to appear in a GetDataSet-Request!
                        ContainsDelFlagCondition = HasDeleteFlagCondition((SqlConditionObject<bool>)TableDefinition.WhereRestriction);
                    }
                    else
                    {
                        // The deleteFlag conditions serves for blocking backrefreshing the deleted rows, which are not allowed to appear in a GetDataSet-Request!
                        ContainsDelFlagCondition = HasDeleteFlagCondition((SqlConditionObject<bool>)TableDefinition.WhereRestriction);
                    }
                    // The deleteFlag conditions serves for blocking backrefreshing the deleted rows, which are not allowed to appear in a GetDataSet-Request!
                    ContainsDelFlagCondition |= HasDeleteFlagCondition(SRC);
                }
                else if (TableHelper.isChoice && !SqlConditionObject<bool>.IsNullOrTRUE(TableDefinition.WhereRestriction))
                {
                    // A choice table with a restriction filters added rows by that restriction and
                    // checks it for the delete flag.
                    SRC = (SqlConditionObject<bool>)TableDefinition.WhereRestriction;
                    ContainsDelFlagCondition = HasDeleteFlagCondition(SRC);
                }
                // The stored text is a SELECT with no WHERE clause; the clauses built below are
                // appended to it.
                string SQLSelect = (string)dataTable.ExtendedProperties["SELECT"];
                // Only the first part of each PrimaryKey is collected, so the IN lists below match
                // on one key column.
                List<object> RequestedKeys = new System.Collections.Generic.List<object>();
                List<object> AddedKeys = new System.Collections.Generic.List<object>();
                // These arrays run parallel to RequestedKeys: every branch below adds exactly one
                // key and moves RowStateIndex once per requested key, so index i matches across
                // all of them.
                DataRowState[] RequestedRowsStates = new System.Data.DataRowState[RequestedRowKeys.Count];
                string[] RequestedRowsErrors = new string[RequestedRowKeys.Count];
                bool[] RefreshedRowsWasNetwork = new bool[RequestedRowKeys.Count];
                // Only added keys found in the pool fill these slots, so AddedKeys[i] matches
                // AddedRowsStates[i] and AddedRowsErrors[i], and trailing slots may stay unused.
                DataRowState[] AddedRowsStates = new DataRowState[AddedRowKeys.Count];
                string[] AddedRowsErrors = new string[AddedRowKeys.Count];
                int RowStateIndex = 0;
                Dictionary<PrimaryKey, List<DataRow>> RowsNamespace;
                // RefreshPool maps a table namespace to the client's rows by key; Rows[0] is taken
                // as the row whose state and error are kept.
                if (RefreshPool.TryGetValue(dataTable.Namespace, out RowsNamespace))
                {
                    foreach (var RowKey in RequestedRowKeys)
                    {
                        List<DataRow> Rows;
                        if (RowsNamespace.TryGetValue(RowKey, out Rows))
                        {
                            DataRow Row = Rows[0];
                            // An unchanged row whose Geloescht value is true is counted as deleted
                            // when the filter contains the delete-flag condition, so it is sent as
                            // a deletion.
                            if (ContainsDelFlagCondition && Row.RowState == DataRowState.Unchanged && Row.Table.Columns.Contains("Geloescht") && object.Equals(Row["Geloescht"], true))
                            {
                                RequestedRowsStates[RowStateIndex] = DataRowState.Deleted;
                            }
                            else
                            {
                                RequestedRowsStates[RowStateIndex] = Row.RowState;
                            }
                            // The key is added whether or not the row is in the pool, which keeps
                            // RequestedKeys lined up with the state arrays.
                            RequestedKeys.Add(RowKey[0]);
                            // Records whether the pool row's table has the NETWORK property, so
                            // the unchanged case can pass that flag on later.
                            RefreshedRowsWasNetwork[RowStateIndex] = Row.Table.ExtendedProperties.ContainsKey("NETWORK");
                            RequestedRowsErrors[RowStateIndex++] = Row.RowError;
                        }
                        else
                        {
                            // A key missing from the pool is treated as unchanged with no error,
                            // so it is only refreshed if the database still has it.
                            RequestedKeys.Add(RowKey[0]);
                            RequestedRowsStates[RowStateIndex] = DataRowState.Unchanged;
                            RefreshedRowsWasNetwork[RowStateIndex] = false;
                            RequestedRowsErrors[RowStateIndex++] = string.Empty;
                        }
                    }
                    // The same counter is reused for the added-row arrays, which start at zero.
                    RowStateIndex = 0;
                    foreach (var AddedKey in AddedRowKeys)
                    {
                        List<DataRow> Rows;
                        if (RowsNamespace.TryGetValue(AddedKey, out Rows))
                        {
                            if (RemoteLoader.Loader.PublicTrace.TraceError)
                            {
                                Trace.WriteLineIf(Rows[0].RowState != DataRowState.Added, "AddRefreshedRows_Online: #Error# Nur hinzugefügte Zeilen dürfen gegen Bedingungen getestet werden!", sTraceRefreshService);
                            }
                            // The state is always recorded as Added; a pool row with another state
                            // is only traced, not changed.
                            AddedRowsStates[RowStateIndex] = DataRowState.Added;
                            AddedKeys.Add(AddedKey[0]);
                            AddedRowsErrors[RowStateIndex++] = Rows[0].RowError;
                        }
                        else if (RemoteLoader.Loader.PublicTrace.TraceError)
                        {
                            Trace.WriteLine("AddRefreshedRows_Online: Hinzugefügte RefreshRows ohne zugehörige Einträge im RefreshPool!", sTraceRefreshService);
                        }
                    }
                }
                else
                {
                    // With no pool for this namespace, every requested key is handled as unchanged
                    // and added keys are ignored, since none of them reaches AddedKeys.
                    foreach (var RowKey in RequestedRowKeys)
                    {
                        RequestedKeys.Add(RowKey[0]);
                        RequestedRowsStates[RowStateIndex] = DataRowState.Unchanged;
                        RefreshedRowsWasNetwork[RowStateIndex] = false;
                        RequestedRowsErrors[RowStateIndex++] = string.Empty;
                    }
                    if (RemoteLoader.Loader.PublicTrace.TraceError)
                    {
                        Trace.WriteLineIf(AddedRowKeys.Count != 0, "AddRefreshedRows_Online: #Error# Hinzugefügte RefreshRows ohne zugehörigen RefreshTable!", sTraceRefreshService);
                    }
                }
                // The qualified key name is used in both IN lists.
                string PKFullNameSelect = TableDefinition.GetPrimaryKeyFullNameSelect();
                // SqlClient und OleDB unterscheiden sich in der Behandlung eines leeren IN Clauses => "WHERE 0 IN ()" ist richtig in SqlClient und der Language, 
                // allerdings löst OleDB dieses Konstrukt nicht richtig auf! "WHERE First = 0 AND First IN () AND SrcTable <> -1" funktioniert aber für beide...
                sqlIN ReqRowsClause = new sqlIN(PKFullNameSelect, RequestedKeys);
                // Adds -1 to the value list, so an empty RequestedKeys still gives an IN clause
                // with one entry.
                ReqRowsClause.right.Add("-1");
                // Clone copies only the schema, so the query results land in an empty table; since
                // dataTable has no columns, FillTable with AddWithKey builds the columns and key
                // from the query.
                DataTable RefreshDataTable = dataTable.Clone();
                // Queries on RefreshDb run one at a time; only the query runs under the lock, the
                // merge into dataTable runs after it.
                lock (RefreshDb)
                {
                    var DbType = RefreshDb.GetDbType();
                    // With added keys the WHERE reads as ((requested [AND extra])) OR (((added)
                    // AND (filter)) [OR ((Cond [AND extra]))]), so requested rows ignore the
                    // filter while added rows must match it.
                    if (AddedKeys.Count > 0)
                    {
                        sqlIN AddRowsClause = new sqlIN(PKFullNameSelect, AddedKeys);
                        AddRowsClause.right.Add("-1");
                        // Collects the parameter values produced when conditions are rendered;
                        // they are passed to FillTable in the same order.
                        List<object> SQLData_ = new List<object>();
                        StringBuilder SQL_ = new StringBuilder();
                        SQL_.Append(SQLSelect);
                        SQL_.Append(" WHERE ((");
                        ReqRowsClause.CreateSQLClause(SQL_);
                        if (ExtraRefreshConditionEnabled)
                        {
                            SQL_.Append(") AND (");
                            DbAccessHelpers.RenderSqlCondition(DbType, SQL_, (SqlConditionObject<bool>)_ExtraRefreshCondition, SQLData_);

                        }
                        SQL_.Append(")) OR (((");
                        AddRowsClause.CreateSQLClause(SQL_);
                        SQL_.Append(") AND (");
                        DbAccessHelpers.RenderSqlCondition(DbType, SQL_, SRC, SQLData_);
                        if (!string.IsNullOrEmpty(Cond))
                        {
                            SQL_.Append(")) OR ((").Append(Cond);
                            if (ExtraRefreshConditionEnabled)
                            {
                                SQL_.Append(") AND (");
                                DbAccessHelpers.RenderSqlCondition(DbType, SQL_, (SqlConditionObject<bool>)_ExtraRefreshCondition, SQLData_);

                            }
                        }
                        SQL_.Append(")))");
                        RefreshDb.FillTable(RefreshDataTable, SQL_.ToString(), MissingSchemaAction.AddWithKey, SQLData_.ToArray());
                    }
                    else
                    {
                        // Without added keys the WHERE reads as ((requested) OR (Cond)) AND
                        // (extra), so here the extra condition limits the Cond rows as well.
                        StringBuilder SQL_ = new StringBuilder();
                        List<object> SQLData_ = new List<object>();
                        SQL_.Append(SQLSelect).Append(" WHERE ((");
                        ReqRowsClause.CreateSQLClause(SQL_);
                        if (!string.IsNullOrEmpty(Cond))
                        {
                            SQL_.Append(") OR (").Append(Cond);
                        }
                        SQL_.Append("))");
                        if (ExtraRefreshConditionEnabled)
                        {
                            SQL_.Append(" AND (");
                            DbAccessHelpers.RenderSqlCondition(DbType, SQL_, (SqlConditionObject<bool>)_ExtraRefreshCondition, SQLData_).Append(')');
                        }
                        RefreshDb.FillTable(RefreshDataTable, SQL_.ToString(), MissingSchemaAction.AddWithKey, SQLData_.ToArray());
                    }
                }
                // Copies the fetched columns into the column-less target and sets its key when the
                // clone's first key column is found; a target that already has columns throws
                // NotSupportedException.
                ApplyTableColumns(RefreshDataTable, dataTable);
                // Falls back to the definition's key column name if no key was set while copying.
                if (dataTable.PrimaryKey == null || dataTable.PrimaryKey.Length == 0)
                {
                    dataTable.PrimaryKey = new DataColumn[] { dataTable.Columns[TableDefinition.GetPrimaryKeyName()] };
                }
                // For each requested key, the fetched row (if any) is loaded into dataTable and
                // its local state is put back; LoadDataRow with true leaves loaded rows Unchanged.
                for (int i = 0; i < RequestedKeys.Count; i++)
                {
                    var UpdatedRow = RefreshDataTable.Rows.Find(RequestedKeys[i]);
                    DataRow UpdatedRowOnMainTable;
                    // A locally deleted row with no error is not reloaded; the Deleted case below
                    // adds a key-only row for it instead.
                    if (RequestedRowsStates[i] == DataRowState.Deleted && string.IsNullOrEmpty(RequestedRowsErrors[i]))
                    {
                        UpdatedRowOnMainTable = null;
                    }
                    else if (UpdatedRow == null)
                    {
                        // A key the database no longer returns is skipped unless its local state
                        // is Detached, which also gets a key-only deleted row.
                        if (RequestedRowsStates[i] != DataRowState.Detached)
                        {
                            continue;
                        }
                        UpdatedRowOnMainTable = null;
                    }
                    else
                    {
                        // Updates the row with the same key or adds a new one, then accepts
                        // changes, so the row state is restored afterwards.
                        UpdatedRowOnMainTable = dataTable.LoadDataRow(UpdatedRow.ItemArray, true);
                    }
                    switch (RequestedRowsStates[i])
                    {
                        case DataRowState.Added:
                            if (RemoteLoader.Loader.PublicTrace.TraceError)
                            {
                                Trace.WriteLineIf(UpdatedRowOnMainTable == null, "AddRefreshedRows_Online: #Error# Refresh war nicht erfolgreich! Der Datensatz konnte nicht aus der Datenbank geladen werden!", sTraceRefreshService);
                            }
                            if (UpdatedRowOnMainTable != null)
                            {
                                // Puts the row back in Added state so the client still treats it
                                // as a new row.
                                UpdatedRowOnMainTable.SetAdded();
                                UpdatedRowOnMainTable.RowError = RequestedRowsErrors[i];
                            }
                            else if (Debugger.IsAttached)
                            {
                                Debugger.Break();
                            }
                            break;
                        case DataRowState.Detached:
                        case DataRowState.Deleted:
                            if (UpdatedRowOnMainTable == null)
                            {
                                // Example: for key 42 this adds a row holding only 42, accepts it
                                // and then deletes it, so dataTable carries a Deleted row for key
                                // 42.
                                DataRow Deleted = dataTable.Rows.Add(new object[] { RequestedKeys[i] });
                                Deleted.AcceptChanges();
                                Deleted.Delete();
                            }
                            else
                            {
                                // A deleted row that carries an error is reloaded and stays
                                // Unchanged; only its error text is kept.
                                UpdatedRowOnMainTable.RowError = RequestedRowsErrors[i];
                            }
                            break;
                        case DataRowState.Modified:
                            if (RemoteLoader.Loader.PublicTrace.TraceError)
                            {
                                Trace.WriteLineIf(UpdatedRowOnMainTable == null, "AddRefreshedRows_Online: #Error# Refresh war nicht erfolgreich! Der Datensatz konnte nicht aus der Datenbank geladen werden!", sTraceRefreshService);
                            }
                            // Restores the Modified state on the freshly loaded values and keeps
                            // the local error.
                            UpdatedRowOnMainTable.SetModified();
                            UpdatedRowOnMainTable.RowError = RequestedRowsErrors[i];
                            break;

                        default:
                            // An unchanged row from a NETWORK table passes the flag on to the
                            // target table and to the children that are not loaded yet.
                            if (RefreshedRowsWasNetwork[i])
                            {
                                UpdatedRowOnMainTable.Table.ExtendedProperties["NETWORK"] = true;
                                MarkChildrenAsNetworkRefresh(TableHelper);
                            }
                            if (RemoteLoader.Loader.PublicTrace.TraceError)
                            {
                                Trace.WriteLineIf(UpdatedRowOnMainTable == null, "AddRefreshedRows_Online: #Error# Refresh war nicht erfolgreich! Der Datensatz konnte nicht aus der Datenbank geladen werden!", sTraceRefreshService);
                            }
                            break;

                    }
                    if (UpdatedRow != null)
                    {
                        // Removing handled rows leaves in RefreshDataTable only the rows that came
                        // back through the added-key or Cond parts of the query.
                        RefreshDataTable.Rows.Remove(UpdatedRow);
                    }
                }
                // Added keys are loaded as Added again with their errors; keys not returned by the
                // query (failing the filter) stay out of dataTable.
                for (int i = 0; i < AddedKeys.Count; i++)
                {
                    var UpdatedRow = RefreshDataTable.Rows.Find(AddedKeys[i]);
                    if (UpdatedRow != null)
                    { 
                        var UpdatedRowOnMainTable = dataTable.LoadDataRow(UpdatedRow.ItemArray, true);

                        if (AddedRowsStates[i] == DataRowState.Added)
                        {
                            if (UpdatedRowOnMainTable != null)
                            {
                                UpdatedRowOnMainTable.SetAdded();
                                UpdatedRowOnMainTable.RowError = AddedRowsErrors[i];
                            }
                        }
                        else if (RemoteLoader.Loader.PublicTrace.TraceError)
                        {
                            Trace.WriteLine("AddRefreshedRows_Online: #Error# RowState != Added when handling Errors and RowStates of AddedRows!", sTraceRefreshService);
                        }
                        // Removed so the remaining-rows pass below does not load the row a second
                        // time.
                        RefreshDataTable.Rows.Remove(UpdatedRow);
                    }
                }
                // Leftover rows are merged only if their key is in the pool; rows with no pool
                // entry are dropped.
                if (RowsNamespace != null)
                {
                    foreach (DataRow ReminingRow in RefreshDataTable.Rows)
                    {
                        List<DataRow> Rows;
                        if (RowsNamespace.TryGetValue(new PrimaryKey(ReminingRow), out Rows))
                        {
                            DataRowState RowState = Rows[0].RowState;
                            string RowError = Rows[0].RowError;
                            // Loaded as Unchanged first; Added, Deleted and Modified are then put
                            // back, and any other state stays Unchanged.
                            DataRow UpdatedRowOnMainTable = dataTable.LoadDataRow(ReminingRow.ItemArray, true);
                            switch (RowState)
                            {
                                case DataRowState.Added:
                                    UpdatedRowOnMainTable.SetAdded();
                                    UpdatedRowOnMainTable.RowError = RowError;
                                    break;
                                case DataRowState.Deleted:
                                    // Delete on a row that was just accepted puts it in Deleted
                                    // state, as the client had it.
                                    UpdatedRowOnMainTable.Delete();
                                    UpdatedRowOnMainTable.RowError = RowError;
                                    break;
                                case DataRowState.Modified:
                                    UpdatedRowOnMainTable.SetModified();
                                    UpdatedRowOnMainTable.RowError = RowError;
                                    break;
                            }
                        }
                    }
                }
                else if(RefreshDataTable.Rows.Count > 0)
                {
                    // Without a pool, a NETWORK table takes every leftover row and flags its
                    // children for network refresh.
                    if (dataTable.ExtendedProperties.ContainsKey("NETWORK"))
                    {
                        foreach (DataRow ReminingRow in RefreshDataTable.Rows)
                        {
                            dataTable.LoadDataRow(ReminingRow.ItemArray, true);
                        }
                        MarkChildrenAsNetworkRefresh(TableHelper);
                    }
                    else 
                    {
                        // The field info is built once and stored on the helper for later calls.
                        if(TableHelper.TF2FID == null)
                        {
                            TableHelper.TF2FID = DataBaseManager.CreateTableFieldToFieldInfo(dataTable);
                        }
                    // With more than one entry, leftover rows are loaded only if some other listed
                    // table has a pool entry under TableTypingNamespace plus "." plus its name.
                    if(TableHelper.TF2FID != null && TableHelper.TF2FID.Count > 1)
                        {
                            foreach (string RelationTable in TableHelper.TF2FID.Keys)
                            {
                                if (RelationTable != dataTable.TableName && RefreshPool.ContainsKey(DataBaseManager.TableTypingNamespace + "." + RelationTable))
                                {
                                    foreach (DataRow ReminingRow in RefreshDataTable.Rows)
                                    {
                                        dataTable.LoadDataRow(ReminingRow.ItemArray, true);
                                    }
                                    // One match is enough; breaking stops the same rows from being
                                    // loaded again for later tables.
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Sets NETWORK only on the RefreshTable of children not yet loaded; loaded children
            /// keep their current properties.
            /// </summary>
            void MarkChildrenAsNetworkRefresh(IRefreshTableHelper TableHelper)
            {
                foreach (DataSetFactory.TreeNode ChildHelper in ((DataSetFactory.TreeNode)TableHelper).Children)
                {
                    if (!((IRefreshTableHelper)ChildHelper).isLoaded) // Dann existiert noch keine Helper. Dieser erzeugt die Table dann mit dem NETWORK Flag.
                    {
                        ((IRefreshTableHelper)ChildHelper).RefreshTable.ExtendedProperties["NETWORK"] = true;
                    }
                }
            }

            /// <summary>
            /// A comparison of the Geloescht field with FALSE_BIT; its text is the pattern used to
            /// spot delete-flag filters.
            /// </summary>
            static EQUAL<eBit> Geloescht = new EQUAL<eBit>(new DBFIELD<eBit>("Geloescht"), CONST_LITERAL.FALSE_BIT);
            /// <summary>
            /// Parentheses are stripped from the pattern so it can match the same comparison inside
            /// a larger rendered condition.
            /// </summary>
            static string sGeloescht = Regex.Replace(Geloescht.ToString(), @"\(|\)", "");
            /// <summary>
            /// Matching is textual: true only when the condition's string contains the stripped
            /// pattern, and a null condition returns false.
            /// </summary>
            bool HasDeleteFlagCondition(SqlConditionObject<bool> Condition)
            {
                if (Condition == null)
                {
                    return false;
                }
                return Condition.ToString().Contains(sGeloescht);
            }

            /// <summary>
            /// Precondition: dataTable has no columns, otherwise NotSupportedException. Columns get
            /// the same names and types as the source, and the copy of the source's first key
            /// column becomes the key.
            /// </summary>
            static void ApplyTableColumns(DataTable dataTableGet, DataTable dataTable)
            {
                // Makes sure the fetched table has a key before PrimaryKey[0] is read in the loop.
                DbManager.EnsurePrimaryKey(dataTableGet, false);
                if (dataTable.Columns.Count == 0)
                {
                    foreach (DataColumn Column in dataTableGet.Columns)
                    {
                        var ColumnClone = dataTable.Columns.Add(Column.ColumnName, Column.DataType);
                        if (Column == dataTableGet.PrimaryKey[0])
                        {
                            dataTable.PrimaryKey = new DataColumn[] { ColumnClone };
                        }
                    }
                }
                else
                {
                    throw new NotSupportedException("Applying Columns to table that contains Columns is not supported!");
                }
            }

            bool AddRefreshedRow_NewLineOffline(DataTable dataTable, PrimaryKey RowKey)
            {
                return false;
            }

            /// <summary>
            /// True only for dependent tables, meaning neither the main table nor a choice table.
            /// </summary>
            bool AddRefreshedRow_NewLineOffline(DataTable dataTable, PrimaryKey RowKey, IRefreshTableHelper TableHelper)
            {
                return !(TableHelper.isMainTable || TableHelper.isChoice);
            }

            bool AddRefreshedRow_TryOffline(DataTable dataTable, PrimaryKey RowKey)
            {
                return false;
            }

            bool AddRefreshedRow_Offline(DataTable dataTable, PrimaryKey RowKey)
            {
                return false;
            }


            /// <summary>
            /// Copies the keys recorded for this table's namespace and name into the helper's
            /// RequestedRefreshRows, with each key as both key and value; keys already present are
            /// skipped.
            /// </summary>
            internal void SetRequestedKeysForRefresh(IRefreshTableHelper RefreshTableHelper)
            {
                LinkedList<PrimaryKey> RefreshedRows;
                DataTable ForRefreshTable = RefreshTableHelper.RefreshTable;

                ArrayKey mkSmallSkey = new ArrayKey(ForRefreshTable.Namespace, ForRefreshTable.TableName);
                if (RequestedRefreshes.TryGetValue(mkSmallSkey, out RefreshedRows))
                {
                    var RequestedRorRefresh = RefreshTableHelper.RequestedRefreshRows;
                    foreach (var RefreshedRow in RefreshedRows)
                    {
                        if (!RequestedRorRefresh.ContainsKey(RefreshedRow))
                        {
                            RequestedRorRefresh.Add(RefreshedRow, RefreshedRow);
                        }
                    }
                }
            }

            /// <summary>
            /// Die Key redundanten Daten die aus der RefreshSource gelesen wurden sind in einer verwaltungsstruktur gespeichert; SourceForRequests ist diese Verwaltung.
            /// </summary>
            /// <param name="SourceForRequests"></param>
            bool UpdateRequestedRefreshes(FastSerializableDataSet SourceForRequests, bool Success = true)
            {
                // A failed read returns true right away and records nothing.
                if (!Success) { return true; }
                // Otherwise the result is true only if some table had rows; an empty DataSet gives
                // false.
                bool Result = false;
                foreach (DataTable table in SourceForRequests.Tables)
                {
                    if (table.Rows.Count > 0)
                    {
                        UpdateRequestedRefreshes(table);
                        Result = true;
                    }
                }
                return Result;
            }

            /// <summary>
            /// Die Key redundanten Daten die aus der RefreshSource gelesen wurden sind in einer verwaltungsstruktur gespeichert; SourceForRequests ist diese Verwaltung.
            /// </summary>
            /// <param name="SourceForRequests"></param>
            void UpdateRequestedRefreshes(DataTable SourceForRequests)
            {
                // Lists are kept per namespace and table name, and a new empty list is created the
                // first time a table shows up.
                ArrayKey mkSmallSkey = new ArrayKey(SourceForRequests.Namespace, SourceForRequests.TableName);
                LinkedList<PrimaryKey> RefreshedRows;
                if (!RequestedRefreshes.TryGetValue(mkSmallSkey, out RefreshedRows))
                {
                    RefreshedRows = new LinkedList<PrimaryKey>();
                    RequestedRefreshes.Add(mkSmallSkey, RefreshedRows);
                }
                int loopIndex = 0;
                DataRowCollection LoopRows = SourceForRequests.Rows;
                LinkedListNode<PrimaryKey> now = RefreshedRows.First;
                // A merge of two sorted sequences: the list and the rows have to be in
                // PrimaryKey.Comparer's ascending order for the list to stay sorted and free of
                // duplicates.
                while (loopIndex < LoopRows.Count && now != null)
                {
                    var OldRow = new PrimaryKey(LoopRows[loopIndex]);
                    var OldKey = now.Value;
                    var cmp = PrimaryKey.Comparer.Compare(OldKey, OldRow);
                    if (cmp < 0)
                    {
                        // The stored key is smaller, so the list moves on and the same row is
                        // compared again.
                        now = now.Next;
                    }
                    else if (cmp > 0)
                    {
                        // The row's key is smaller, so it is inserted before the current node,
                        // which stays current for the next row. Example: list [2,5] and rows
                        // [1,5,7] give [1,2,5] here, 5 matches, and 7 is appended below.
                        RefreshedRows.AddBefore(now, new System.Collections.Generic.LinkedListNode<PrimaryKey>(OldRow));
                        ++loopIndex;
                    }
                    else
                    {
                        // An equal key is already stored, so both sides move on and nothing is
                        // added.
                        ++loopIndex;
                        now = now.Next;
                    }
                }
                while (loopIndex < LoopRows.Count)
                {
                    // Rows beyond the list's largest key are appended in order.
                    RefreshedRows.AddLast(new LinkedListNode<PrimaryKey>(new PrimaryKey(LoopRows[loopIndex])));
                    ++loopIndex;
                }

                // Once the list holds more than BigRefreshSet keys, IsBigRefreshSet is set; it is
                // never cleared here.
                if (RefreshedRows.Count > BigRefreshSet)
                {
                    IsBigRefreshSet = true;
                }
            }
            #region Properties
            /// <summary>
            /// Gibt an, ob der RefreshReceiver eingeschaltet ist. Nur wenn der RefreshReceiver eingeschaltet ist, werden updates der IRefreshTables an den Client geleitet. Für Clients die nur Daten holen wollen wird der RefreshReceiver nicht benutzt.
            /// </summary>
            public bool RefreshReceiverEnabled
            {
                get { return _RefreshReceiverEnabled; }
                set
                {
                    // Only a change registers or unregisters the service with Owner, so setting
                    // the same value twice has no effect.
                    if (_RefreshReceiverEnabled != value)
                    {
                        _RefreshReceiverEnabled = value;
                        if (value)
                        {
                            Owner.AddRefreshService(this);
                        }
                        else
                        {
                            Owner.RemoveRefreshService(this);
                        }
                    }
                }
            }

            /// <summary>
            /// True only if the current thread holds a ThreadRemember on this service that has not
            /// been disposed yet.
            /// </summary>
            internal bool IsUpdateOwningRefreshService()
            {
                // Gerade im Foreground Backrefreshing oder Backrefreshing...
                return CallingThread.Find(Testee => Testee.CallingThread == Thread.CurrentThread) != null;
            }


            internal void AddInfos(List<object> Infos)
            {
                // Writes "URI(IsDisposed/RefreshReceiverEnabled): Condition", for example
                // "X(False/True): cond" for URI X and condition text cond.
                Infos.Add(string.Format("{1}({3}/{4}): {2}", Environment.NewLine, URI, Condition.ToString(), IsDisposed, RefreshReceiverEnabled));
            }

            public bool AllowEmptyRefreshSets { get; set; }
            #endregion
        }
    }
}
