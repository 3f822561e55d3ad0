/*
 * Builds datasets from URLs that name a config file, runs lookups by composing SELECT statements,
 * hands out refresh and filter services, and passes changed rows on to the registered refresh
 * services. A refresh starts at PerformRefreshFrom and goes through GetRowsForRefresh. That method
 * parses each table's SELECT extended property into a map of table, alias and field, splits
 * multi-table results into part tables, and groups rows by database table name and primary key.
 * Each active RefreshService, except an optional one to ignore, then gets the grouped rows. The
 * shared activeRefreshServices list is locked whenever it is changed or copied, and every loop
 * over it runs on a copy, so services can register or unregister while they are being notified.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.IO;
using System.Runtime.Remoting;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

using SimmoTech.Utils.Data;

namespace IxvoTia.OfficeKit.DataBase
{
    using OfficeKit.Data;
    using OfficeKit.Data.Conditions;
    using OfficeKit.Data.Conditions.Sorting;
    using OfficeKit.ErrorHandling;
    using OfficeKit.Helpers;
    using OfficeKit.LifetimeServices;
    using OfficeKit.Plugin;
    using static IxvoTia.OfficeKit.Plugin.DbManager;
    using OfficeKit.Plugin.HandlingInterfaces;
    using OfficeKit.Plugin.PluginInterfaces;
    using OfficeKit.RemoteLoader;
    using OfficeKit.RemoteLoader.Plugin_Interfaces_and_Attributes;

    [ServicePlugin("KIT", "DataBaseManager", "Default")]
    [KitSingletonService]
    public sealed partial class DataBaseManager
        : DataBaseManagerBase,
          IDataBaseManager
    {
        /// <summary>
        /// Trace category strings are built with nameof, so renaming the class or its members keeps
        /// them in step.
        /// </summary>
        private const string sTraceDataBaseManager = nameof(DataBaseManager);
        private const string sTraceUpdate = nameof(DataBaseManager) + ".Update";
        private const string sTraceDataSetFactory = nameof(DataBaseManager) + "." + nameof(DataSetFactory);
        private const string sTraceRefreshService = nameof(DataBaseManager) + "." + nameof(RefreshService);

        private const string ExProp_DbToAlias = "DbToAlias";
        private const string ExProp_Concurrency = "Concurrency";
        private const string ExProp_Constraints = "Constraints";
        private const string ExProp_DbTableName = "DbTableName";

        ISettingsManager SettingsManager;
        private const string cTouchDate = "TouchDate";
        /// <summary>
        /// Keyed by thread, so IsBackgroundRefresh can find the owner of the refresh service
        /// running on the calling thread.
        /// </summary>
        Dictionary<Thread, IPluginOwnershipInfo> RunningRefreshServiceOwners = new Dictionary<Thread, IPluginOwnershipInfo>();
        /// <summary>
        /// Refresh services registered with this manager. The list itself is the lock object, and
        /// it is copied before any enumeration so that callbacks may add or remove entries.
        /// </summary>
        List<RefreshService> activeRefreshServices = new List<RefreshService>();

        /// <summary>
        /// Registers a hock for permanent Message logging - Caution: one Message might arrive several times!
        /// <para>Do not block - runs in Job context!</para>
        /// <para>discouraged: use KitDataHooks.ExecutedQuery[DataBaseTypes.MSAccess]</para>
        /// </summary>
        public static event ExecutedQueryEventHandler ExecutedQuery;

        #region IDataBaseManager Member Implementations

        #region Queries

        /// <summary>
        /// Runs the command through the given access helper and returns its int result unchanged.
        /// </summary>
        protected override int ExecuteQueryImpl(string cmdString, IDbAccessHelpers Db, string message, params object[] Parameters)
        {
            return Db.ExecuteQuery(cmdString, message, Parameters);
        }

        #endregion Queries

        /// <summary>
        /// Locks the list so a registration cannot interleave with the copies taken for
        /// enumeration.
        /// </summary>
        private void AddRefreshService(RefreshService refreshService)
        {
            lock (activeRefreshServices)
                activeRefreshServices.Add(refreshService);
        }

        private void RemoveRefreshService(RefreshService refreshService)
        {
            lock (activeRefreshServices)
                activeRefreshServices.Remove(refreshService);
        }

        /// <summary>
        /// Returns true for a background refresh when Info is null, when the current thread runs no
        /// refresh service, or when the ownership distance is negative or larger than
        /// MaxSyncRelationDistance. Example: with a limit of 2, distances 0 to 2 give false, while
        /// 3 or -1 give true.
        /// </summary>
        private bool IsBackgroundRefresh(IPluginOwnershipInfo Info)
        {
            int maxSyncDistance = Properties.Settings.Default.MaxSyncRelationDistance;
            if (Info is null)
                return true;
            // TryGetValue leaves Owner null when the thread has no entry, and the next check
            // treats that as background.
            RunningRefreshServiceOwners.TryGetValue(Thread.CurrentThread, out var Owner);
            if (Owner is null)
                return true;
            int distance = Owner.OwnershipDistance(Info);
            return distance < 0 || distance > maxSyncDistance;
        }

        #endregion IDataBaseManager Member Implementations

        #region BaseClass Member Implementations

        public DataBaseManager(DataBaseTypes DbType, string ConnectionKey)
            : base(DbType, ConnectionKey)
        { }

        protected override bool DoManagementCommand(ParamContainer Params)
        { return base.DoManagementCommand(Params); }

        /// <summary>
        /// Appends the entries of each active refresh service to the base info. AddInfos is called
        /// on a copy outside the lock, so a slow service does not hold up registration.
        /// </summary>
        protected override List<object> GetManagementInfo()
        {
            var result = base.GetManagementInfo();
            RefreshService[] services;
            lock (activeRefreshServices)
                services = activeRefreshServices.ToArray();
            foreach (var th in services)
                th.AddInfos(result);

            return result;
        }

        /// <summary>
        /// Services are disposed from a copy taken under the lock, so the list may change during
        /// disposal without breaking the loop. The base class is disposed last.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                RefreshService[] services;
                lock (activeRefreshServices)
                    services = activeRefreshServices.ToArray();
                foreach (var th in services)
                    th.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Splits the URL with URLScan into Path, Target and ID and returns the config file path
        /// from EnsureConfigFileExists. The optional Query part is passed back, or an empty string
        /// when the URL has none. A URL that does not match throws, with the URL stored in
        /// Exception.Data.
        /// </summary>
        private string GetDataSetDefinitionFile(string URL, out string Query)
        {
            Match match = URLScan.Match(URL);
            if (!match.Success)
                throw new Exception("DatenStrukur Anforderung fehlerhaft!" + Environment.NewLine + URL)
                { Data = { ["URL"] = URL } };
            Query = match.Groups["Query"].Success ? match.Groups["Query"].Value : string.Empty;
            string Path = match.Groups["Path"].Value;
            string Target = match.Groups["Target"].Value;
            string ID = match.Groups["ID"].Value;
            return EnsureConfigFileExists(Path, Target, ID);
        }
        /// <summary>
        /// Resolves the path against the installation base path. Path.Combine returns RelativePath
        /// unchanged when it is already rooted.
        /// </summary>
        private static string RootedPath(string RelativePath)
        {
            return Path.Combine(OfficeKitHelpers.GetInstallationBasePath(), RelativePath);
        }
        /// <summary>
        /// If the config file is missing, opens the dataset configuration plugin modally so the
        /// user can create it, then checks again and throws if the file is still absent. When the
        /// plugin cannot be created or is not modal, no dialog appears and the second check throws.
        /// </summary>
        private string EnsureConfigFileExists(string RelativePath, string Target, string ID)
        {
            var Path = RootedPath(RelativePath);

            var fileName = DataBaseManagerBase.DataSetFactoryBase.MakeFileName(Path, Target, ID);
            if (!File.Exists(fileName))
            {
                IModalUIPlugin plugin = Loader.GetLocalLoader().CreatePluginInstance("KIT.DataSetKonfiguration.Simple", ConnectionKey, Path, Target, ID) as IModalUIPlugin;
                plugin?.OpenModal();
                if (!File.Exists(fileName))
                    throw new Exception(String.Format("Informationen zur DatenStruktur <{1}> konnten nicht gefunden werden!", Environment.NewLine, System.IO.Path.GetFileName(fileName)))
                    { Data = { ["DataSetConfig"] = fileName } };
            }
            return fileName;
        }
        /// <summary>
        /// Creates a factory over the given access helper and loads the named config into it.
        /// GetDataSetInfos passes a null helper because it only needs structure information.
        /// </summary>
        private DataSetFactory GetDataSetFactory(string configName, IDbAccessHelpers Db)
        {
            var result = new DataSetFactory(Db);
            result.ConfigSet(configName);
            return result;
        }
        /// <summary>
        /// Resolves the URL to its config file first. A null file name yields a null factory, which
        /// GetDataSetInfos turns into an exception.
        /// </summary>
        private DataSetFactory GetDataSetFactory(string URL, IDbAccessHelpers Db, out string Query)
        {
            string cfgName = GetDataSetDefinitionFile(URL, out Query);
            if (cfgName is null)
                return null;
            return GetDataSetFactory(cfgName, Db);
        }
        /// <summary>
        /// Reads the mainCondition key from a URL query string and wraps it as a WHERE condition.
        /// For example, mainCondition=Active%3D1 decodes to Active=1. A missing key gives a null
        /// condition string.
        /// </summary>
        private sqlWHERE GetWhereFromQuery(string Query)
        {
            return new sqlWHERE(
                new sqlConditionString(
                    System.Web.HttpUtility.ParseQueryString(Query)["mainCondition"]
                    )
                );
        }

        /// <summary>
        /// Only the structure is needed here, so no access helper is passed and the Query part is
        /// discarded.
        /// </summary>
        protected override DataSetInfos GetDataSetInfos(string URL, SORT Sorting, GetDataSetMode Mode, DbCallbackMessage[] CallbackHandler)
        {
            var dsf = GetDataSetFactory(URL, null, out _);
            if (dsf is null)
                throw new Exception("Datenstruktur konnte nicht erzeugt werden!")
                { Data = { ["URL"] = URL } };
            return dsf.GetDataSetLoaderInfos(Sorting, true, Mode);
        }

        /// <summary>
        /// Other implementations of IRefreshService are rejected, because the fast-load calls exist
        /// only on RefreshService.
        /// </summary>
        protected override DataSetInfos GetDataSetInfos(IRefreshService Service, SORT Sorting, GetDataSetMode Mode)
        {
            if (!(Service is RefreshService))
                throw new Exception("RefreshService fehlt oder stammt nicht aus dem benutzen DataBaseManager!");
            return (Service as RefreshService).GetDataSet_FastLoad(Sorting, Mode);
        }

        protected override void ProvideDataSetForRefresh(FastSerializableDataSet DataSetForRefresh, IRefreshService Service)
        {
            if (!(Service is RefreshService))
                throw new Exception("RefreshService fehlt oder stammt nicht aus dem benutzen DataBaseManager!");
            (Service as RefreshService).ProvideDataSet_FastLoad(DataSetForRefresh);
        }

        /// <summary>
        /// The factory accepts only SqlConditionObject&lt;bool&gt;, so any other condition type is
        /// rejected before the cast.
        /// </summary>
        private FastSerializableDataSet GetDataSetImpl(DataSetFactory DSF, SqlConditionObject Condition, SORT Sorting, bool GetAllChoices, string URL, RefreshService RefreshServiceToIgnore)
        {
            if (!(Condition is SqlConditionObject<bool>))
                throw new Exception("Daten Zugriffs Bedingung ist kein Wahrheits-Typ!");

            return DSF.GetDataSet((SqlConditionObject<bool>)Condition, Sorting, GetAllChoices);
        }

        /// <summary>
        /// Always requests all choices and ignores no refresh service. The Query part of the URL is
        /// discarded here.
        /// </summary>
        protected override FastSerializableDataSet GetDataSetImpl(string URL, SqlConditionObject Condition, SORT Sorting, IDbAccessHelpers Db)
        {
            if (!(Condition is SqlConditionObject<bool>))
                throw new Exception("Daten Zugriffs Bedingung ist kein Wahrheits-Typ!");
            var factory = GetDataSetFactory(URL, Db, out _);
            return GetDataSetImpl(factory, Condition, Sorting, true, URL, null);
        }

        /// <summary>
        /// Shows the configured InformUserPlugin modally and returns its result. It returns Cancel
        /// when the plugin cannot be created or is not a MarshalByRefObject. The using block
        /// disposes the container after the dialog closes.
        /// </summary>
        private static KitDialogResult InformUser(string Message, string Head)
        {
            KitDialogResult result = KitDialogResult.Cancel;
            var plugin = Loader.GetLocalLoader().CreatePluginInstance(Properties.Settings.Default.InformUserPlugin, Head, Message) as IModalUIPlugin;
            if (plugin is System.MarshalByRefObject modalPlugin)
                using (var container = new PluginContainer<IModalUIPlugin>(modalPlugin))
                    result = container.Plugin.OpenModal();
            return result;
        }

        /// <summary>
        /// Sets Namespace to TableTypingNamespace, a dot and the table name; for example, table
        /// Orders gives &lt;TableTypingNamespace&gt;.Orders.
        /// </summary>
        private static void AddTableTypeInfo(string TableName, DataTable Table)
        {
            Table.Namespace = new StringBuilder().Append(TableTypingNamespace).Append('.').Append(TableName).ToString();
        }

        /// <summary>
        /// Parses the table's SELECT extended property into a map of database table name, then
        /// alias, then field name, then KitField. A table without SELECT yields null, which
        /// GetRowsForRefresh skips. A SELECT that cannot be parsed throws.
        /// </summary>
        private static TableFieldToFieldInfoDictionary CreateTableFieldToFieldInfo(DataTable t)
        {
            var sel = t.ExtendedProperties["SELECT"] as string;
            if (sel is null)
                return null;
            var parse = TableDefinition.Parser.SelectWQ.Match(sel);
            if (!parse.Success)
                throw new Exception($"Invalid DataTable Konfiguration: Select cannot be parsed:{Environment.NewLine}{sel}");
            TableFieldToFieldInfoDictionary result = new TableFieldToFieldInfoDictionary();
            Group FieldName = parse.Groups["FieldName"];
            Group FieldTable = parse.Groups["FieldTable"];
            Group FieldAlias = parse.Groups["FieldAlias"];
            Group MainTable = parse.Groups["MainTable"];
            Group MainTableAlias = parse.Groups["MainTableAlias"];
            Group JoinTable = parse.Groups["JoinTable"];
            Group JoinTableAlias = parse.Groups["JoinTableAlias"];
            Group JoinType = parse.Groups["JoinType"];
            Group ParentKeyName = parse.Groups["ParentKeyName"];
            Group ParentKeyTable = parse.Groups["ParentKeyTable"];
            Group ChildKeyName = parse.Groups["ChildKeyName"];
            Group ChildKeyTable = parse.Groups["ChildKeyTable"];

            // Resolves the aliases in field and join references back to database table names. Add
            // throws on a duplicate alias.
            Dictionary<string, string> DbTableNameFromAlias = new Dictionary<string, string>();
            string mainTableName = MainTable.Captures[0].Value;
            // Without an alias, the table name itself serves as the alias.
            string mainTableAlias = MainTableAlias.Success ? MainTableAlias.Captures[0].Value : mainTableName;
            DbTableNameFromAlias.Add(mainTableAlias, mainTableName);
            // Substring(1) drops the first character of the table name, so tOrders gets the key
            // field OrdersID. The same rule applies to every joined table.
            EnsureFieldExists(result, mainTableName, mainTableAlias, mainTableName.Substring(1) + "ID");

            // The join groups are read by capture index, so the i-th captures of JoinTable,
            // JoinTableAlias and the key groups all describe the same join.
            int Count = JoinTable.Captures.Count;
            for (int i = 0; i < Count; i++)
            {
                string joinedDbTableName = JoinTable.Captures[i].Value;
                string joinedTableAlias = JoinTableAlias.Captures[i].Value;
                if (joinedTableAlias == string.Empty)
                    joinedTableAlias = joinedDbTableName;
                DbTableNameFromAlias.Add(joinedTableAlias, joinedDbTableName);
                EnsureFieldExists(result, joinedDbTableName, joinedTableAlias, joinedDbTableName.Substring(1) + "ID");

                string parentKeyName = ParentKeyName.Captures[i].Value;
                string parentKeyTableAlias = ParentKeyTable.Captures[i].Value;

                string joinChildKeyName = ChildKeyName.Captures[i].Value;
                string childKeyTableAlias = ChildKeyTable.Captures[i].Value;
                // The child side of the join condition must belong to the table being joined;
                // otherwise the configuration is rejected.
                if (childKeyTableAlias != joinedTableAlias)
                    throw new Exception($"Invalid DataTable Konfiguration: JoinChildField is not part of JoinChildTable:{Environment.NewLine}Table:{childKeyTableAlias}{Environment.NewLine}Field:{joinChildKeyName}");

                // Links the joined key field to the parent table, its alias and the parent key
                // field. The parent alias must already be in DbTableNameFromAlias, so a join can
                // only refer to the main table or an earlier join; otherwise the indexer throws
                // KeyNotFoundException.
                KitField joinedField = EnsureFieldExists(result, joinedDbTableName, childKeyTableAlias, joinChildKeyName);
                var parentTableName = DbTableNameFromAlias[parentKeyTableAlias];
                joinedField.JoinCondition = parentTableName;
                joinedField.JoinConditionAlias = parentKeyTableAlias;
                KitField joinParentCondition = EnsureFieldExists(result, parentTableName, parentKeyTableAlias, parentKeyName);
                joinedField.JoinFieldInfo = joinParentCondition;
            }

            // Each selected field records its position in the SELECT list and its output alias. A
            // field that is also a join key reuses the KitField created above.
            Count = FieldName.Captures.Count;
            for (int i = 0; i < Count; i++)
            {
                var fieldName = FieldName.Captures[i].Value;
                var alias = FieldAlias.Captures[i].Value;
                var tableAlias = FieldTable.Captures[i].Value;
                var dbTableName = DbTableNameFromAlias[tableAlias];

                KitField field = EnsureFieldExists(result, dbTableName, tableAlias, fieldName);
                field.Ordinal = i;
                field.Alias = alias;
            }
            return result;
        }
        /// <summary>
        /// Gets or creates the nested dictionaries for a table and alias, so a database table
        /// joined under two aliases keeps separate field maps.
        /// </summary>
        private static FieldToFieldInfoDictionary EnsureFieldInfoDicExists(TableFieldToFieldInfoDictionary TableDictionary, string DbTableName, string TableAlias)
        {
            if (!TableDictionary.TryGetValue(DbTableName, out var aliasToFieldDic))
            {
                aliasToFieldDic = new TableAliasFieldToFieldInfoDictionary();
                TableDictionary.Add(DbTableName, aliasToFieldDic);
            }
            if (!aliasToFieldDic.TryGetValue(TableAlias, out var fieldToFieldInfoDic))
            {
                fieldToFieldInfoDic = new FieldToFieldInfoDictionary();
                aliasToFieldDic.Add(TableAlias, fieldToFieldInfoDic);
            }
            return fieldToFieldInfoDic;
        }
        /// <summary>
        /// Returns the existing KitField for this table, alias and field name, or adds a new one.
        /// Repeated references therefore share one instance, and later settings overwrite earlier
        /// ones.
        /// </summary>
        private static KitField EnsureFieldExists(TableFieldToFieldInfoDictionary TableDictionary, string DbTableName, string TableAlias, string FieldName)
        {
            var fieldToFieldInfoDic = EnsureFieldInfoDicExists(TableDictionary, DbTableName, TableAlias);
            if (!fieldToFieldInfoDic.TryGetValue(FieldName, out var field))
            {
                field = new KitField();
                fieldToFieldInfoDic.Add(FieldName, field);
            }
            return field;
        }
        /// <summary>
        /// Compares the requested full type name with IRefreshService and IFilterService and wraps
        /// the matching singleton service into an ObjRef for remoting. Any other name returns null.
        /// </summary>
        public override ObjRef GetService(string ServiceTypeFullName, object[] Parameters)
        {
            var refrType = typeof(OfficeKit.Data.IRefreshService);
            var filterType = typeof(OfficeKit.Data.IFilterService);

            MarshalByRefObject service;
            if (ServiceTypeFullName == refrType.FullName)
            {
                service = GetRefreshService(Parameters);
                return KitService.ServiceToObjRef(refrType, service);
            }

            if (ServiceTypeFullName == filterType.FullName)
            {
                service = GetFilterService(Parameters);
                return KitService.ServiceToObjRef(filterType, service);
            }
            return null;
        }
        private MarshalByRefObject GetFilterService(object[] Parameters)
        {
            return GetSingletonService(typeof(FilterService), WithOwner(Parameters));
        }
        private MarshalByRefObject GetRefreshService(object[] Parameters)
        {
            return GetSingletonService(typeof(RefreshService), WithOwner(Parameters));
        }
        /// <summary>Die Dienste erhalten nach der ConfigId ihren DataBaseManager (Owner), dann die Parameter des Aufrufers.</summary>
        private object[] WithOwner(object[] Parameters)
        {
            var Result = new List<object>(Parameters);
            Result.Insert(0, this);
            return Result.ToArray();
        }
        #region Database Utility Methods
        /// <summary>
        /// Doubles closing brackets so a name can sit inside square brackets; for example, a]b
        /// becomes a]]b and is written as [a]]b]. Null stays null.
        /// </summary>
        private static string EscapeIdentifier(string name)
        {
            return name?.Replace("]", "]]");
        }

        /// <summary>
        /// Chooses one of four SELECT forms depending on which clauses are empty. For example,
        /// field Name, source Customers and where Id=? give SELECT [Name] FROM [Customers] WHERE
        /// Id=?. The identifiers are escaped, and the WHERE and ORDER BY text is inserted as given.
        /// </summary>
        protected override DataTable LookUpImpl(string DataField, string DataSource, string WhereClause, string OrderByClause, object[] Parameters, IDbAccessHelpers Db)
        {
            DataTable result = new DataTable();

            string cmdString;
            bool IsWhereClauseEmpty = string.IsNullOrEmpty(WhereClause);
            bool IsOrderByEmpty = string.IsNullOrEmpty(OrderByClause);

            if (IsWhereClauseEmpty && IsOrderByEmpty)
                cmdString = string.Format("SELECT [{0}] FROM [{1}]", EscapeIdentifier(DataField), EscapeIdentifier(DataSource));
            else if (IsOrderByEmpty)
                cmdString = string.Format("SELECT [{0}] FROM [{1}] WHERE {2}", EscapeIdentifier(DataField), EscapeIdentifier(DataSource), WhereClause);
            else if (IsWhereClauseEmpty)
                cmdString = string.Format("SELECT [{0}] FROM [{1}] ORDER BY {2}", EscapeIdentifier(DataField), EscapeIdentifier(DataSource), OrderByClause);
            else
                cmdString = string.Format("SELECT [{0}] FROM [{1}] WHERE {2} ORDER BY {3}", EscapeIdentifier(DataField), EscapeIdentifier(DataSource), WhereClause, OrderByClause);

            // A failed fill does not throw to the caller. The table is returned as it stands after
            // the failure.
            try
            {
                Db.FillTable(result, cmdString, Parameters);
            }
            catch (Exception exception)
            {
                /* Nothing to do with this error for the caller:
                 * it is logged by the Access-Helpers automatically.
                 * But we add a little context information
                 * and send by further channels e.g. Dispatcher.
                 */
                var parameterList = "null";
                // Formats the parameters as [a,b,c], with null entries as empty text and a null
                // array as the word null. For example, 5 and null give [5,].
                if (!(Parameters is null))
                {
                    var sb = new StringBuilder();
                    sb.Append('[');
                    if (Parameters.Length > 0)
                    {
                        sb.Append(Parameters[0]?.ToString());
                        for (int i = 1; i < Parameters.Length; i++)
                        {
                            sb.Append(',');
                            sb.Append(Parameters[i]?.ToString());
                        }
                    }
                    sb.Append(']');
                    parameterList = sb.ToString();
                }
                Db.SendMessage(
                    ErrorHandler.GetErrorDescription(exception),
                    $"DataBaseManager.LookUp({Environment.NewLine}, {DataField}, {DataSource}, {parameterList})",
                    KitMessageType.Error);
            }
            return result;
        }

        #endregion Database Utility Methods

        #endregion BaseClass Member Implementations

        #region RefreshService-Synchronization

        /// <summary>
        /// Runs under a lock on the access helper. On success, every copied service handles the
        /// rows, and an exception only breaks into an attached debugger before moving to the next
        /// service. On failure, only the first service whose IsUpdateOwningRefreshService returns
        /// true handles the rows, with false passed in, and the method then returns.
        /// </summary>
        private void RefreshFrom(IDbAccessHelpers Db, RowsForRefreshDictionary RowsForRefresh, bool Success)
        {
            /* CollectionSynchronized will not work as expected,
             * because additions or removals of the registered RefreshServices occur usually while enumerating.
             * But CollectionSynchronized keeps trapped when modifying the collection from within enumeration context.
             */
            Queue<RefreshService> CopyOfServices;
            lock (activeRefreshServices)
                CopyOfServices = new Queue<RefreshService>(activeRefreshServices);

            lock (Db)
            {
                if (Success)
                {
                    while (CopyOfServices.Count > 0)
                    {
                        var service = CopyOfServices.Dequeue();
                        try { service.HandleRowsForRefresh(Db, RowsForRefresh, true); }
                        catch (Exception)
                        {
                            if (Debugger.IsAttached)
                                Debugger.Break();
                        }
                    }
                    return;
                }

                while (CopyOfServices.Count > 0)
                {
                    var service = CopyOfServices.Dequeue();
                    if (service.IsUpdateOwningRefreshService())
                    {
                        /* These services are definitely allowed to refresh: */
                        service.HandleRowsForRefresh(Db, RowsForRefresh, false);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Notifies all active services, with none excluded.
        /// </summary>
        public override void PerformRefreshFrom(FastSerializableDataSet DataSetForRefresh)
        {
            RefreshFrom(DataSetForRefresh, null);
        }
        /// <summary>
        /// Returns early when no service is registered, so no rows are grouped. The rows object is
        /// registered as a job before notification, and JobDestroy runs in finally even when
        /// grouping or a handler fails. Handlers get a null access helper, and each handler
        /// exception is traced while the loop continues.
        /// </summary>
        private void RefreshFrom(FastSerializableDataSet DataSetForRefresh, RefreshService RefreshServiceToIgnore)
        {
            if (activeRefreshServices.Count == 0)
                return;

            var RowsForRefresh = GetRowsForRefresh(DataSetForRefresh);

            RowsForRefresh.RegisterJob();

            try
            {
                Queue<RefreshService> CopyOfServices;
                lock (activeRefreshServices)
                    CopyOfServices = new Queue<RefreshService>(activeRefreshServices);

                while (CopyOfServices.Count > 0)
                {
                    try
                    {
                        var service = CopyOfServices.Dequeue();
                        if (!(service == RefreshServiceToIgnore))
                            service.HandleRowsForRefresh(null, RowsForRefresh, true);
                    }
                    catch (Exception exception)
                    {
                        /* Don't want to stop with Exception ...
                         * Gets logged and flushed anyway ...
                         */
                        Trace.WriteLine(ErrorHandler.GetErrorDescription(exception),
                            $"{nameof(DataBaseManager)}.{nameof(RefreshFrom)}");
                    }
                }
            }
            finally
            {
                RowsForRefresh.JobDestroy();
            }
        }
        /// <summary>
        /// Groups the rows of every table by database table name and primary key. When a table's
        /// SELECT map holds more than one database table, it is split into part tables per table
        /// and alias through CreatePartTable, with isFirstPass true only for the first one. A table
        /// that maps to a single database table is used directly.
        /// </summary>
        private RowsForRefreshDictionary GetRowsForRefresh(FastSerializableDataSet DataSetForRefresh)
        {
            var result = new RowsForRefreshDictionary();

            DataTable[] Tables = new DataTable[DataSetForRefresh.Tables.Count];
            DataSetForRefresh.Tables.CopyTo(Tables, 0); // crucial for maintaining RowChanged and update connected rows during this enumeration

            foreach (DataTable t in Tables)
            {
                var fieldInfoDic = DataBaseManager.CreateTableFieldToFieldInfo(t);

                if (fieldInfoDic is null)
                    continue;

                bool isFirstPass = true;
                if (fieldInfoDic.Count > 1)
                {
                    #region Sonderbehandlung für View-Manager-Anforderungen

                    foreach (var dicField in fieldInfoDic)
                    {
                        foreach (var dicFieldField in dicField.Value)
                        {
                            var partTable = CreatePartTable(dicField.Key, dicFieldField, null, t, isFirstPass, out _);
                            if (!(partTable is null))
                                CollectRefreshRows(partTable, result);
                            isFirstPass = false;
                        }
                    }

                    #endregion Sonderbehandlung für View-Manager-Anforderungen
                }
                else
                    CollectRefreshRows(t, result);
            }
            return result;
        }
        /// <summary>
        /// Uses the table's Namespace as the database table key and PrimaryKey as the row key. Rows
        /// with the same key go into one list, so rows for one record coming from several part
        /// tables stay together.
        /// </summary>
        private void CollectRefreshRows(DataTable Table, RowsForRefreshDictionary RowsForRefresh)
        {
            string dbTableName = Table.Namespace;

            if (!RowsForRefresh.TryGetValue(dbTableName, out var Dic))
            {
                Dic = new Dictionary<PrimaryKey, System.Collections.Generic.List<DataRow>>();
                RowsForRefresh.Add(dbTableName, Dic);
            }
            foreach (DataRow r in Table.Rows)
            {
                PrimaryKey pk = new PrimaryKey(r);
                if (!Dic.TryGetValue(pk, out var list))
                {
                    list = new System.Collections.Generic.List<DataRow>();
                    Dic.Add(pk, list);
                }
                list.Add(r);
            }
        }
        #endregion RefreshService-Synchronization
    }
}
