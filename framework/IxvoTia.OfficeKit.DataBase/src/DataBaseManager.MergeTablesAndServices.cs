/*
 * Merges rows that several source tables hold for one database table into one combined DataTable
 * with a SELECT that reloads it. The file also runs the database structure check through a plugin,
 * keeps named filter conditions, and builds and feeds a refresh service. MergeTablesForUpdate
 * takes its columns from the first row set and writes each set's original values into a new row.
 * It then passes the row to CreateRowWithDesiredState, whose callback copies current values and
 * removes the source rows. RefreshService builds a DataSetFactory for its URI, registers itself
 * with its owner, and passes the data sets it loads to Owner.RefreshFrom, often on a background
 * operation.
 */
using System;
using System.IO;
using System.Data;
using System.Diagnostics;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Runtime.Remoting;
using System.Web;
using System.Xml.Schema;
using System.Xml.Serialization;

using SimmoTech.Utils.Data;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.OfficeKit;
using IxvoTia.OfficeKit.Data.Conditions.Sorting;
using static IxvoTia.OfficeKit.Helpers.OperationThread;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.Plugin.Communication;
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.LifetimeServices;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.RemoteLoader;
using IxvoTia.OfficeKit.RemoteLoader.Plugin_Interfaces_and_Attributes;
using IxvoTia.RegularExpression;
using System.Threading;

namespace IxvoTia.OfficeKit.DataBase
{
    partial class DataBaseManager
    {
        /// <summary>
        /// RowSetsForMerge must hold at least one set. Every set must list rows of the same tables,
        /// in the same order and at least as many as set 0, and each table must carry
        /// ExProp_DbToAlias. The merged table is appended to MergeTables only when no row set
        /// conflicts.
        /// </summary>
        private void MergeTablesForUpdate(IDbAccessHelpers Db, string DbTableName, List<TableUpdateInfo> MergeTables, List<List<RowUpdateInfo>> RowSetsForMerge)
        {

            // The merged table is named by joining the source table names with '&', so tables
            // "Orders" and "Items" give "Orders&Items". That name is also the alias in the FROM
            // clause and the inner key of the alias map built below.
            var SqlForUpdate = new StringBuilder(RowSetsForMerge[0][0].TableForUpdate.Table.TableName);
            for (int I = 1; I < RowSetsForMerge[0].Count; I++)
            {
                RowUpdateInfo RowInfo = RowSetsForMerge[0][I];
                SqlForUpdate.Append('&');
                SqlForUpdate.Append(RowInfo.TableForUpdate.Table.TableName);
            }
            string FullSelect = SqlForUpdate.ToString();
            var MergeTable = new DataTable(FullSelect);
            // BeginLoadData suspends notifications, index upkeep and constraints while rows are
            // added; the finally block always ends it, also on the early returns.
            MergeTable.BeginLoadData();
            try
            {
                // UpdateTyp is never changed in this method, so every merged table is registered
                // with None.
                var UpdateTyp = TableUpdateInfo.RequiredUpdateTypes.None;

                // Maps each field key to a KitField whose Ordinal is the merged column. The row
                // loops look up every source field here, so a key that set 0 does not contain
                // throws KeyNotFoundException.
                var MergeFieldInfo = new FieldToFieldInfoDictionary();
                var MergeFields = new List<string>();
                var RefreshMergeTableAlias_Ids = new List<string>();
                string FirstColumnName = null;
                // Columns come only from the tables of row set 0. A key named by several tables
                // gets one column, created by the first table that names it.
                for (int RowSetId = 0; RowSetId < RowSetsForMerge[0].Count; RowSetId++)
                {
                    DataTable CurrentToUpdateTable = RowSetsForMerge[0][RowSetId].TableForUpdate.Table;
                    // Only the first entry of the table's alias dictionary is read; its inner
                    // dictionary is then indexed by the table's own name to get the field list.
                    var AliasInfo = ((TableFieldToFieldInfoDictionary)CurrentToUpdateTable.ExtendedProperties[ExProp_DbToAlias]).Values.GetEnumerator();
                    AliasInfo.MoveNext();

                    var thisTableFields = AliasInfo.Current[CurrentToUpdateTable.TableName];

                    foreach (var FieldPair in thisTableFields)
                    {
                        KitField thisFieldInfo;
                        if (!MergeFieldInfo.TryGetValue(FieldPair.Key, out thisFieldInfo))
                        {
                            thisFieldInfo = new KitField();
                            MergeFieldInfo.Add(FieldPair.Key, thisFieldInfo);

                            // For the touch-date field the merged table records the field's alias,
                            // or cTouchDate itself when the alias is null or empty.
                            if (string.Equals(FieldPair.Key, cTouchDate))
                            {
                                KitField ThisRefreshing = FieldPair.Value;
                                MergeTable.ExtendedProperties[cTouchDate] = string.IsNullOrEmpty(ThisRefreshing.Alias) ? cTouchDate : ThisRefreshing.Alias;
                            }

                            DataColumn CopyColumn = MergeTable.Columns.Add(FieldPair.Key);
                            thisFieldInfo.Ordinal = CopyColumn.Ordinal;
                            MergeFields.Add(FieldPair.Key);
                            // The first field of the first table becomes the IN column of the
                            // refresh SELECT, and the merged table takes that table's namespace.
                            if (FirstColumnName == null)
                            {
                                FirstColumnName = FieldPair.Key;
                                MergeTable.Namespace = CurrentToUpdateTable.Namespace;
                            }
                        }
                    }
                }
                // firstField1a is reset for every row set. firstField1b is set once and is
                // captured by all callbacks, so it is true only for the very first field any
                // callback sees.
                bool firstField1a = true;
                bool firstField1b = true;
                // Each row set becomes one merged row.
                for (int RowSetId = 0; RowSetId < RowSetsForMerge.Count; RowSetId++)
                {
                    firstField1a = true;

                    // The row stays detached while the original values are written into it.
                    // CreateRowWithDesiredState adds it to the table and accepts it, so those
                    // values become its baseline.
                    DataRow CopyRow = MergeTable.NewRow();
                    DataRowState DesiredState = DataRowState.Detached;

                    for (int RowId = 0; RowId < RowSetsForMerge[0].Count; RowId++)
                    {
                        RowUpdateInfo SourceRow = RowSetsForMerge[RowSetId][RowId];
                        DataTable CurrentToUpdateTable = SourceRow.TableForUpdate.Table;
                        var AliasInfo = ((TableFieldToFieldInfoDictionary)CurrentToUpdateTable.ExtendedProperties[ExProp_DbToAlias]).Values.GetEnumerator();
                        AliasInfo.MoveNext();
                        FieldToFieldInfoDictionary thisTableFields = AliasInfo.Current[CurrentToUpdateTable.TableName];

                        DataRow thisRow = SourceRow.Row;
                        // The first row fixes the state, and each further row must fit it. Added
                        // and Deleted must match exactly. Modified and Unchanged may mix, and any
                        // Modified makes the result Modified: Unchanged then Modified gives
                        // Modified. Added then Modified, or any Detached row after the first, is a
                        // conflict.
                        if (DesiredState == DataRowState.Detached)
                            DesiredState = thisRow.RowState;
                        else
                        {
                            bool ThrowException = false;
                            switch (thisRow.RowState)
                            {
                                case DataRowState.Added:
                                case DataRowState.Deleted:
                                    ThrowException = DesiredState != thisRow.RowState;
                                    break;
                                case DataRowState.Modified:
                                    ThrowException = DesiredState != DataRowState.Modified && DesiredState != DataRowState.Unchanged;
                                    if (!ThrowException)
                                        DesiredState = DataRowState.Modified;
                                    break;
                                case DataRowState.Unchanged:
                                    ThrowException = DesiredState != DataRowState.Modified && DesiredState != DataRowState.Unchanged;
                                    break;
                                case DataRowState.Detached:
                                default:
                                    ThrowException = true;
                                    break;
                            }
                            // Returning here abandons the whole merge: MergeTable is not added to
                            // MergeTables, while rows of earlier row sets have already been
                            // removed from their source tables by their callbacks.
                            if (ThrowException)
                            {
                                Db.SendMessage(string.Format(
                                    "Eine Zeile soll mehrfach upgedated werden,{0}" +
                                    "der Zustand der Zeilen ist jedoch nicht identisch!{0}" +
                                    "Table: {1}, RowKey: {2}, RowStates {3}, {4}",
                                    Environment.NewLine, CurrentToUpdateTable.TableName, thisRow[CurrentToUpdateTable.PrimaryKey[0]],
                                    DesiredState, thisRow.RowState),
                                    "DataBaseManager.UpdateDataSet.MergeTablesForUpdate");
                                return;
                            }
                        }

                        // firstColumn is reset for each source table, so each table's first field
                        // is skipped below. Only the very first field of the set, taken through
                        // firstField1a, writes that column.
                        bool firstColumn = true;
                        foreach (var FieldPair in thisTableFields)
                        {
                            KitField thisFieldInfo = MergeFieldInfo[FieldPair.Key];
                            DataColumn destinationColumn = MergeTable.Columns[thisFieldInfo.Ordinal];

                            DataColumn ToUpdateColumn = CurrentToUpdateTable.Columns[FieldPair.Value.Ordinal];
                            // Only the first field of each row set takes this path. For that
                            // field the row's original key value goes into the merged row and
                            // the IN list.
                            if (firstField1a)
                            {
                                // The original value of the first field is also collected as a
                                // key: two row sets whose first fields were 5 and 7 give the list
                                // "5", "7" for the IN clause.
                                var Orig = thisRow[ToUpdateColumn, DataRowVersion.Original];
                                CopyRow[destinationColumn] = Orig;
                                RefreshMergeTableAlias_Ids.Add(Orig.ToString());
                            }
                            else
                            {

                                // CopyRow was created by NewRow, so a column that was never
                                // assigned holds DBNull. This branch only runs for such a column.
                                if (!firstColumn && CopyRow.IsNull(destinationColumn))
                                {
                                    // A column already filled by an earlier table of this set
                                    // keeps that table's original value. Clearing "IsSet" lets the
                                    // callback treat the column as not yet written for this row.
                                    CopyRow[destinationColumn] = thisRow[ToUpdateColumn, DataRowVersion.Original];
                                    destinationColumn.ExtendedProperties.Remove("IsSet");
                                }
                            }
                            firstField1a = false;
                            firstColumn = false;
                        }
                    }
                    // The callback runs synchronously inside CreateRowWithDesiredState within this
                    // iteration, so the captured loop variable RowSetId still names the current
                    // row set. It is not called for a Deleted set, so those source rows are
                    // neither copied nor removed.
                    SetCurrentValuesHelper CopyNewValues = delegate(DataRow DestinationRow)
                    {
                        for (int RowId = 0; RowId < RowSetsForMerge[0].Count; RowId++)
                        {
                            RowUpdateInfo SourceRow = RowSetsForMerge[RowSetId][RowId];
                            DataTable CurrentToUpdateTable = SourceRow.TableForUpdate.Table;
                            var AliasInfo = ((TableFieldToFieldInfoDictionary)CurrentToUpdateTable.ExtendedProperties[ExProp_DbToAlias]).Values.GetEnumerator();
                            AliasInfo.MoveNext();
                            FieldToFieldInfoDictionary thisTableFields = AliasInfo.Current[CurrentToUpdateTable.TableName];
                            DataRow thisRow = SourceRow.Row;

                            bool firstColumn = true;

                            foreach (var FieldPair in thisTableFields)
                            {
                                KitField thisFieldInfo = MergeFieldInfo[FieldPair.Key];
                                DataColumn destinationColumn = MergeTable.Columns[thisFieldInfo.Ordinal];
                                DataColumn ToUpdateColumn = CurrentToUpdateTable.Columns[FieldPair.Value.Ordinal];

                                // Apart from the very first field, firstColumn alone decides the
                                // skip, so each table's first column never takes current values
                                // here.
                                if (!firstField1b && !firstColumn)
                                {
                                    // "IsSet" sits on the column, not on the row; it is removed
                                    // when each merged row's original values are written. For a
                                    // later source writing the same
                                    // column, a differing value aborts the delegate. Rows not yet
                                    // handled are then neither compared nor removed from their
                                    // tables.
                                    if (destinationColumn.ExtendedProperties.ContainsKey("IsSet"))
                                    {
                                        if (!object.Equals(DestinationRow[destinationColumn], thisRow[ToUpdateColumn]))
                                        {
                                            Db.SendMessage(string.Format(
                                                "Eine Zeile soll mehrfach upgedated werden,{0}" +
                                                "der Inhalt der Zeilen ist jedoch nicht identisch!{0}" +
                                                "Table: {1}, RowKey: {2}, {3}: {4}, {5}",
                                                Environment.NewLine, CurrentToUpdateTable.TableName, thisRow[CurrentToUpdateTable.PrimaryKey[0]],
                                                ToUpdateColumn.ColumnName, DestinationRow[destinationColumn], thisRow[ToUpdateColumn])
                                                , "DataBaseManager.UpdateDataSet.MergeTablesForUpdate");
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        // With object operands, != compares references, so equal
                                        // boxed values normally still lead to the assignment.
                                        if (DestinationRow[destinationColumn] != thisRow[ToUpdateColumn])
                                        {
                                            DestinationRow[destinationColumn] = thisRow[ToUpdateColumn];
                                        }
                                        // Marks the column as written, so a later table of this
                                        // set that carries the same column is compared instead of
                                        // written.
                                        destinationColumn.ExtendedProperties.Add("IsSet", true);
                                    }
                                }
                                firstField1b = false;
                                firstColumn = false;
                            }
                            // Once its current values are taken, the source row leaves its table;
                            // the merged row now stands for it.
                            CurrentToUpdateTable.Rows.Remove(thisRow);
                        }
                    };
                    CreateRowWithDesiredState(CopyRow, DesiredState, MergeTable, CopyNewValues);
                }

                // The SELECT reads all merged fields from DbTableName under the merged name as
                // alias, restricted to FirstColumnName IN the collected original key values.
                var MergedFields = new sqlSELECT(MergeFields);
                var WhereClausel = new sqlWHERE(new sqlIN(FirstColumnName, RefreshMergeTableAlias_Ids));
                var FromClause = new sqlFROM(DbTableName + " AS " + MergeTable.TableName);
                string Sql = new SQLClause(MergedFields, FromClause, WhereClausel, null).CreateSQLClause();

                // The alias map is nested DbTableName, then merged name, then MergeFieldInfo. The
                // loops above read the same ExProp_DbToAlias shape from the source tables.
                var RefreshingTable = new TableFieldToFieldInfoDictionary();
                var AliasDb = new TableAliasFieldToFieldInfoDictionary();
                AliasDb.Add(FullSelect, MergeFieldInfo);
                RefreshingTable.Add(DbTableName, AliasDb);
                MergeTable.ExtendedProperties.Add(ExProp_DbToAlias, RefreshingTable);
                MergeTable.ExtendedProperties.Add("SELECT", Sql);
                MergeTables.Add(new TableUpdateInfo(MergeTable, Sql, UpdateTyp));

            }
            finally
            {
                MergeTable.EndLoadData();
            }
        }


        /// <summary>
        /// Adds DestinationRow to DestinationTable so that it ends in DesiredState. Values already
        /// in the row become its original version, and SetCurrentVals, when given, writes current
        /// values. DesiredState comes from the state rule in MergeTablesForUpdate.
        /// </summary>
        private void CreateRowWithDesiredState(DataRow DestinationRow, DataRowState DesiredState, DataTable DestinationTable, DataBaseManager.SetCurrentValuesHelper SetCurrentVals)
        {

            // Taken before the switch so that a Modified request still yields Modified when the
            // callback changes nothing.
            bool RowHasChanged = DesiredState == DataRowState.Modified;
            switch (DesiredState)
            {
                // For Added the values are set before the row is attached. The row enters as Added
                // with no original version, and the originals already written stay where the
                // callback does not overwrite them.
                case DataRowState.Added:
                    if (SetCurrentVals != null)
                        SetCurrentVals(DestinationRow);
                    DestinationTable.Rows.Add(DestinationRow);
                    break;
                // Accepting before Delete makes the written values the original version of a
                // Deleted row; current values are never applied.
                case DataRowState.Deleted:
                    DestinationTable.Rows.Add(DestinationRow);
                    DestinationRow.AcceptChanges();
                    DestinationRow.Delete();
                    break;
                // Modified and Unchanged, plus a Detached state when set 0 is empty: accepting
                // fixes the originals, so the callback's writes show as changes against them.
                default:
                    DestinationTable.Rows.Add(DestinationRow);
                    DestinationRow.AcceptChanges();
                    if (SetCurrentVals != null)
                        SetCurrentVals(DestinationRow);
                    // Forces Modified when the callback wrote nothing.
                    if (RowHasChanged && DestinationRow.RowState == DataRowState.Unchanged) DestinationRow.SetModified();
                    break;
            }

        }

        /// <summary>
        /// This overload always throws InvalidOperationException; the update runs only through the
        /// overload without a Db argument.
        /// </summary>
        protected override int UpdateDataBaseImpl(IDbAccessHelpers Db, bool WithVersionCheck)
        {
            throw new InvalidOperationException("DataBaseMangerRefreshDataSet->UpdateDataBaseImpl nicht implementiert");
        }
        protected override int UpdateDataBaseImpl(bool WithVersionCheck)
        {
            var cKITLoader = Loader.GetLocalLoader();
           
            MarshalByRefObject DbAction = cKITLoader.CreatePluginInstance("KIT.DbAdminTools.CheckStructure") as MarshalByRefObject;
            // The delay passed to the feedback plugin is ten seconds with a version check and zero
            // without.
            TimeSpan DelayTime = WithVersionCheck ? TimeSpan.FromSeconds(10) : TimeSpan.Zero;
            var _FeedBack = (IOperationFeedback)cKITLoader.CreatePluginInstance("#Internal.OperationFeedback", "Datenbank Strukturtest", "Datenbank Strukturtest", DelayTime);

            
            // Without the check plugin the feedback is finished inside its container before
            // ForceShutDownException is thrown, and the message asks for a restart or reinstall.
            if (DbAction == null)
            {
                using (new PluginContainer<IOperationFeedback>((MarshalByRefObject)_FeedBack))
                    _FeedBack.Finished();
                throw new  ErrorHandler.ForceShutDownException(
                    string.Format(
                    "Datenbank AdminTools konnten nicht geladen werden.{0}" +
                    "Bitte starten Sie {1} neu.{0}" +
                    "Sollte das nicht erfolgreich sein installieren Sie bitte nochmals Ihre aktuelle Version bzw. Servicedatei.", Environment.NewLine, "OfficeFreund"), true);
            }
            // The try/finally sits inside the using blocks, so the log is read and Finished is
            // called while the feedback container still exists. The containers and DbAction are
            // then disposed in reverse order.
            using (DbAction as IDisposable)
            using (var PC = new PluginContainer<IDisposableModalServicePlugin>(DbAction))
            using (var FBC = new PluginContainer<IOperationFeedback>((MarshalByRefObject)_FeedBack))
            try
            {
                // PerformOperationWait runs the service call with the feedback and waits for it;
                // the object it returns is unboxed to int as the result.
                return (int)OperationThread.PerformOperationWait(
                    new ServiceInvoker(delegate(IOperationFeedback Feedback)
                    {
                        return ((IInvokeServiceHandling)PC.Plugin).InvokeService(Feedback, WithVersionCheck);
                    })
                    , FBC.Plugin);
            }
            finally
            {
                // The message log is written to "UpdateDataBase.log" only when it is neither null
                // nor empty.
                string fs = FBC.Plugin.GetMessageLog();
                if(fs != null)
                    if (fs != string.Empty)
                        ErrorHandler.WriteMessageFileToLog("UpdateDataBase.log", fs, 3);
                FBC.Plugin.Finished();

            }
        }
        #region RefreshService

        /// <summary>
        /// Keeps named SQL condition objects for a data set URI in a dictionary. The indexer treats
        /// the always-true literal as "no filter": reading a missing name returns it, and storing
        /// it removes the name.
        /// </summary>
        protected sealed class FilterService : KITDisposableMarshalByRefObject, IFilterService, IFilterService<WHERE_RenderingAttribute>
        {
            private string _DataSetURI;

            Dictionary<string, SqlConditionObject> Filters = new Dictionary<string, SqlConditionObject>();
            public FilterService(string ConfigId, DbManager Owner, string URI)
            {
                _DataSetURI = URI;
            }
#region IFilterService Member                

            public SqlConditionObject this[string FilterName]
            {
                get
                {
                    SqlConditionObject retval;
                    if (Filters.TryGetValue(FilterName, out retval))
                        return retval;
                    return CONST_LITERAL.TRUE_BOOL;
                }
                set
                {
                    // A value is stored unless it equals TRUE_BOOL and is exactly LITERAL<bool>.
                    // Storing null or TRUE_BOOL removes the entry, and the next read again yields
                    // TRUE_BOOL.
                    if (value != null)
                    {
                        if (!value.Equals(CONST_LITERAL.TRUE_BOOL) || value.GetType() != typeof(LITERAL<bool>))
                        {
                            Filters[FilterName] = value;
                            return;
                        }
                    }
                    Filters.Remove(FilterName);
                }
            }

            public string DataSetURI
            {
                get { return _DataSetURI; }
            }

            public string[] GetAvailableFilterNames()
            {
                throw new Exception("The method or operation is not implemented.");
            }

            public IFilterObjectTreeAccess Objects
            {
                get { throw new Exception("The method or operation is not implemented."); }
            }

            public IFilterRenderer<WHERE_RenderingAttribute> Renderer
            {
                get { throw new Exception("The method or operation is not implemented."); }
            }

            public KeyValuePair<string, SqlConditionObject>[] GetAvailableFilters()
            {
                throw new Exception("The method or operation is not implemented.");
            }

            #endregion

            #region IFilterRenderer<WHERE_RenderingAttribute> Member

            RenderResult IFilterRenderer<WHERE_RenderingAttribute>.this[string FilterName]
            {
                get { throw new Exception("The method or operation is not implemented."); }
            }

            KeyValuePair<string, RenderResult>[] IFilterRenderer<WHERE_RenderingAttribute>.GetAvailableFilters()
            {
                throw new Exception("The method or operation is not implemented.");
            }

            #endregion
        }
        #endregion
        #region RefreshService
#region Konfiguration
        /// <summary>
        /// Repräsentiert einen DataSetRefreshService für PlugIns 
        /// - Es wird empfohlen, die den Code in der durch #Region Konfiguration begrenzte Region nicht zu manipulieren
        ///   um schwerwiegene Fehler zu vermeiden.
        /// </summary>
        [KitDisposableServiceAttribute]
        protected sealed partial class RefreshService : KITDisposableMarshalByRefObject, IRefreshService, IDataBaseManager, IKitServiceService

        {
            private List<ThreadRemember> CallingThread = new List<ThreadRemember>();
            object RefreshSyncRoot = new object();
            /// <summary>
            /// Created signaled.
            /// </summary>
            private ManualResetEvent RefreshSyncEvent = new System.Threading.ManualResetEvent(true);

            object HandleRowsForRefreshImpSyncRoot = new object();
            private Dictionary<ArrayKey, LinkedList<PrimaryKey>> RequestedRefreshes = new Dictionary<ArrayKey, LinkedList<PrimaryKey>>();

            private bool usesRemoting;

            public bool ExportForUnitTests { get; set; }

            private string ConfigId;
            private DataBaseManager Owner;
            private string URI;
            private SqlConditionObject<bool> Condition;
            private string Query;
       
            private ICallbackMessages<FastSerializableDataSet> RefreshCallback;
            private bool disposed;
            private Dictionary<string, Dictionary<PrimaryKey, List<DataRow>>> RefreshPool;
            private IPluginOwnershipInfo OwnerShipInfo;
            private IDbAccessHelpers RefreshDb;
            private DataSetFactory RefreshFactory;
            private IRefreshTableHelper RefreshTree;
            /// <summary>
            /// Row count constant of 1000.
            /// </summary>
            private const int BigRefreshSet = 1000;
            private bool IsBigRefreshSet;
            private SqlConditionObject _ExtraRefreshCondition;
            private bool _RefreshReceiverEnabled = true;

            /// <summary>
            /// Without a condition the service uses the always-true literal, so no rows are
            /// excluded.
            /// </summary>
            public RefreshService(string ConfigId, DbManager Owner, string URI, ICallbackMessages<FastSerializableDataSet> RefreshCallback)
                : this(ConfigId, Owner, URI, CONST_LITERAL.TRUE_BOOL, RefreshCallback)
            {
            }
            public RefreshService(string ConfigId, DbManager Owner, string URI, WrappedSqlConditionObject Condition, ICallbackMessages<FastSerializableDataSet> RefreshCallback)
            {
                this.ConfigId = ConfigId;
                // Owner and Condition are cast at once, so an owner that is not a DataBaseManager,
                // or a condition that is not a SqlConditionObject<bool>, throws here.
                this.Owner = (DataBaseManager)Owner;
                this.URI = URI;
                this.Condition = (SqlConditionObject<bool>)Condition;
                this.RefreshCallback = RefreshCallback;

                // True when the callback object lives in another application domain and is reached
                // through remoting.
                usesRemoting = RemotingServices.IsObjectOutOfAppDomain(RefreshCallback);

                // The factory gets access helpers named "DBM_RS_DSF:" plus the URI and returns the
                // query text through Query. A null factory throws before the service registers
                // with its owner.
                RefreshFactory = this.Owner.GetDataSetFactory(URI, this.Owner.GetDbAccessHelpers("DBM_RS_DSF:" + URI), out Query);
                if (RefreshFactory == null)
                    throw new Exception(string.Format("Es konnte keine DataSet Struktur für folgende Anforderung aufgebaut werden:{0}{1}", Environment.NewLine, URI));
                AllowEmptyRefreshSets = false;

                // Registration comes last, so only fully built services are added to the owner.
                this.Owner.AddRefreshService(this);
            }
            #endregion
            #region IDataBaseManager Member
            /// <summary>
            /// Resolved through RefreshFactory on every access, so it always uses the factory's
            /// helpers.
            /// </summary>
            private IDbAccessHelpers Db
            {
                get 
                {
                    return RefreshFactory.Db;
                }
            }

            /// <summary>
            /// The shorter GetDataSet overloads fill in the always-true condition and a null sort,
            /// then call the four-argument overload.
            /// </summary>
            public FastSerializableDataSet GetDataSet(string URI, DbManager.DbCallbackMessage[] CallbackHandler)
            {
                return GetDataSet(URI, CONST_LITERAL.TRUE_BOOL, (SORT)null, CallbackHandler);
            }

            public FastSerializableDataSet GetDataSet(string URI, SqlConditionObject Condition, DbManager.DbCallbackMessage[] CallbackHandler)
            {
                return GetDataSet(URI, Condition, (SORT)null, CallbackHandler);
            }
            public FastSerializableDataSet GetDataSet(string URI, SORT Sorting, DbManager.DbCallbackMessage[] CallbackHandler)
            {
                return GetDataSet(URI, CONST_LITERAL.TRUE_BOOL, Sorting, CallbackHandler);
            }
            public FastSerializableDataSet GetDataSet(string URI, SqlConditionObject Condition, SORT Sorting, DbManager.DbCallbackMessage[] CallbackHandler)
            {
                // The ThreadRemember scope covers the whole call, including the return paths.
                using (new ThreadRemember(this))
                {
                    FastSerializableDataSet retval;
                    // The call counts as remoted when the immediate caller's type lies in the
                    // System.Runtime.Remoting.Messaging namespace.
                    var First = (new StackFrame(1)).GetMethod().DeclaringType.Namespace == "System.Runtime.Remoting.Messaging";
                    if( string.IsNullOrEmpty(URI) )
                    {
                        // An empty URI loads this service's own data. It uses the condition given
                        // at construction, not the Condition argument, and passes RefreshTree by
                        // reference so the factory can build or reuse it.
                        retval = RefreshFactory.GetDataSet(ref RefreshTree, this.Condition, Sorting, true);
                        UpdateRequestedRefreshes(retval, true);
                        if (First)
                        {
                            // On the remoted path the background refresh uses retval itself and
                            // disposes it when done. The lock is held until the method returns, so
                            // the background delegate, which also locks retval, cannot start on it
                            // before then.
                            lock (retval)
                            {
                                OperationThread.PerformOperationNoWait("System Daten auffrischen (RS.GD)...", string.Format("Auffrischen aus RefreshService.GetData() über {0}", retval.Tables[0].TableName), TimeSpan.FromSeconds(-10),
                                    new ThreadStart(delegate()
                                    {
                                        lock (retval)
                                        using (retval)
                                        {
                                            Owner.RefreshFrom(retval, this);
                                        }
                                    }));
                                return retval;
                            }
                        }
                        else
                        {
                            
                            // A local caller keeps retval, so the background refresh works on a
                            // copy and disposes only the copy.
                            var RefreshCopy = retval.Copy();
                            OperationThread.PerformOperationNoWait("System Daten auffrischen (RS.GD)...", string.Format("Auffrischen aus RefreshService.GetData() über {0}", retval.Tables[0].TableName), TimeSpan.FromSeconds(-10),
                                new ThreadStart(delegate()
                                {
                                    lock (retval)
                                    using (RefreshCopy)
                                    {
                                        Owner.RefreshFrom(RefreshCopy, this);
                                    }
                                }));
                            return retval;
                        }
                    }
                    // A non-empty URI is forwarded to the owner with the given condition and sort;
                    // the service's own condition does not apply.
                    retval = Owner.GetDataSet(URI, Condition, Sorting, CallbackHandler);
                    // On the remoted path the using block disposes the data set as the return
                    // leaves it; local callers get it undisposed.
                    if(First)
                        using (retval)
                        {
                            return retval;
                        }
                    return retval;
                }

            }
            internal DbManager.DataSetInfos GetDataSet_FastLoad(SORT Sorting, DbManager.GetDataSetMode Mode)
            {
                using (new ThreadRemember(this))
                {
                    // Uses the service's own condition and shares RefreshTree with GetDataSet.
                    return  RefreshFactory.GetDataSetLoaderInfos(ref RefreshTree, Condition, Sorting, true, Mode);
                }
            }

            internal void ProvideDataSet_FastLoad(byte[] SerializedDS)
            {
                using (new ThreadRemember(this))
                {
                    // The byte array is turned back into a data set before the shared handling
                    // runs.
                    var DataSetForRefresh = (FastSerializableDataSet)
                    AdoNetHelper.DeserializeDataSet(SerializedDS);
                    ProvideDataSet_FastLoadImpl(DataSetForRefresh);
                }
            }
            internal void ProvideDataSet_FastLoad(FastSerializableDataSet DataSetForRefresh)
            {
                using (new ThreadRemember(this))
                {
                    ProvideDataSet_FastLoadImpl(DataSetForRefresh);
                }
            }
            private void ProvideDataSet_FastLoadImpl(FastSerializableDataSet DataSetForRefresh)
            {
                // Disposal is checked before and after UpdateRequestedRefreshes, so a service
                // disposed during that step never passes the data to RefreshFrom.
                if (disposed) return;
                UpdateRequestedRefreshes(DataSetForRefresh, true);
                if (disposed) return;
                Owner.RefreshFrom(DataSetForRefresh, this);
            }


            public bool UpdateDataSet(string FilePath, DbManager.DbCallbackMessage[] CallbackHandler)
            {
                // A missing file returns false without an exception.
                if (!File.Exists(FilePath))
                    return false;
                // The whole file is read into memory and deserialized into a new
                // FastSerializableDataSet.
                var LoadedDataSet = (FastSerializableDataSet)AdoNetHelper.DeserializeDataSet(new FastSerializableDataSet(), File.ReadAllBytes(FilePath));
                return UpdateDataSet(LoadedDataSet, CallbackHandler);
            }
            public bool UpdateDataSet(FastSerializableDataSet theDataSet, DbManager.DbCallbackMessage[] CallbackHandler)
            {
                // Uses RefreshType.Auto.
                return UpdateDataSet(theDataSet, CallbackHandler, RefreshType.Auto);
            }


            #endregion
        }
        #endregion
        #region private Constances
        /// <summary>
        /// Shared parser for data set URLs, created once for the type.
        /// </summary>
        static System.Text.RegularExpressions.Regex URLScan = new URLParser_DataSetDefinition();
		/// <summary>
		/// Namespace of DataTableTyping.AnyTable, read once for the type.
		/// </summary>
		private static readonly string TableTypingNamespace = typeof(DataTableTyping.AnyTable).Namespace;
#endregion
    }
}
