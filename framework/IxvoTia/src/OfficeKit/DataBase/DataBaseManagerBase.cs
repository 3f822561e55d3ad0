/*
 * Provides the shared base for database managers: each public data call gets connection helpers
 * for the stored connection key and attaches the caller's message handlers to them. It then runs a
 * provider-specific abstract implementation, detaches the handlers and disposes the helpers. The
 * same base tracks a plugin state that raises an event only when the state changes, and reads
 * table and column names from ADO.NET schema collections. DataSetFactoryBase keeps a list of
 * TableDefinition objects that it saves and restores through a memento. TableDefinition describes
 * one table and its relations as arrays of equal length, and writes only its non-default members
 * behind BitVector32 flag words.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Data.OleDb;
using System.Data.Common;
using System.IO;
using System.Text.RegularExpressions;
using System.Diagnostics;
using System.Linq;


using SimmoTech.Utils.Data;
using SimmoTech.Utils.Serialization;


using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.OfficeKit.Data.Conditions.Sorting;

using IxvoTia.OfficeKit.Logon;
using IxvoTia.OfficeKit.Memento;
using IxvoTia.OfficeKit.RemoteLoader;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.Plugin.Communication;

using IxvoTia.RegularExpression;


using System.Text;


namespace IxvoTia.OfficeKit.DataBase
{
    /// <summary>Super class of all database managers </summary>
    public abstract class DataBaseManagerBase : DbManager, IServicePlugin
    {
        
        /// <summary>
        /// Recomputed by the constructor, so the initializer only matters for code that runs before
        /// that assignment.
        /// </summary>
        protected bool DbInfoIsDbNameOnly = true;
        /// <summary>
        /// After construction this holds either the bare database name or the string
        /// "#&lt;DbType&gt;#&lt;original key&gt;"; every helper request passes it to
        /// DbConnectionFactory unchanged.
        /// </summary>
        protected string ConnectionKey;
        protected DataBaseTypes DbType;

        /// <summary>
        /// Subclass overrides of UpdateDataBaseImpl called from here run before the subclass
        /// constructor body, so they can rely only on field initializers and the fields this
        /// constructor has already set.
        /// </summary>
        public DataBaseManagerBase(DataBaseTypes DbType, string ConnectionKey)
        {
            this.ConnectionKey = ConnectionKey;
            this.DbType = DbType;
            // A key with neither '=' nor ';' is taken as a database name only; "Data Source=x;..."
            // fails this test, while "Sales" passes it.
            DbInfoIsDbNameOnly = !ConnectionKey.Contains("=") && !ConnectionKey.Contains(";");

            if (DbInfoIsDbNameOnly == true)
            {
                // A name-only key runs the database update with version checking and returns
                // early, so the key is never prefixed with the type.
                UpdateDataBaseImpl((DbCallbackMessage[])null, true);
                return;
            }
            // Example: with DbType printing as Access and key "Provider=X;Data Source=y", the
            // stored key becomes "#Access#Provider=X;Data Source=y".
            this.ConnectionKey = String.Format("#{0}#{1}", DbType, ConnectionKey);
        }


        /// <summary>
        /// The name is a caller tag such as "DBMB_GDS:" plus the URI; it is handed to the factory
        /// together with ConnectionKey.
        /// </summary>
        protected IDbAccessHelpers GetDbAccessHelpers(String Name)
        {
            return GetDbAccessHelpers(Name, false);
        }
        /// <summary>
        /// The helper is opened before it is returned, so callers wrap it in a using block and
        /// never call Open themselves.
        /// </summary>
        protected IDbAccessHelpers GetDbAccessHelpers(String Name, bool OpenConnenction)
        {
            IDbAccessHelpers DbHlp = DbConnectionFactory.Instance.GetDbAccessHelpers(Name, ConnectionKey);
            DbHlp.Open();
            return DbHlp;
        }

        protected void DbConnectionCleanup()
        {
        }


        public override Type PluginType { get { return typeof(IDataBaseManager); } }

        #region IServicePlugin
        //-----------------------------------------------IServicePlugin

        public void Initialize(string ConfigId, FrameworksGlobalObjects ObjectBag)
        {

        }
        #endregion

        #region IPluginStateHandling
        //-----------------------------------------------IPluginStateHandling

        State _PluginState = State.Stopped;


        /// <summary>
        /// The setter compares old and new values, so assigning the current state raises no event.
        /// </summary>
        public override State PluginState
        {
            get { return _PluginState; }
            protected set {

                if (value != _PluginState)
                {
                    // The old value is captured before the field is overwritten so that listeners
                    // receive both sides of the change.
                    State old = _PluginState;
                    _PluginState = value;
                    OnPluginStateChanged(old, value);
                }
            }
        }
        /// <summary>Report state change to listeners </summary>
        /// <param name="oldState">The state before the change </param><param name="newState">The state after  the change </param>
        private void OnPluginStateChanged(State oldState, State newState)
        {
            // No subscribers leaves the event null; the check lets state changes happen without
            // listeners.
            if (PluginStateChanged != null)
            {
                PluginStateChanged(this, new PluginStateChangedEventArgs(oldState, newState));
            }
        }
        /// <summary>
        /// The event is found by its name string, so renaming PluginStateChanged would break this
        /// method and RemoveStateChangedEventHandler.
        /// </summary>
        public override RemoteEventHandler AddStateChangedEventHandler()
        {
            return RemoteEventHandler.AddHandler(this, "PluginStateChanged");
        }
        public override bool RemoveStateChangedEventHandler(RemoteEventHandler Handler)
        {
            return RemoteEventHandler.RemoveHandler(this, "PluginStateChanged", Handler);
        }

        /// <summary>Event to notify all listeners of a change of the plugin state </summary>
        public override event PluginStateChangedHandler PluginStateChanged;
        #endregion IPluginStateHandling


        #region IDataBaseManager

        //-----------------------------------------------IDataBaseManager

        protected const string ExProp_Select = "SELECT";
        /// <summary>
        /// ExProp_Select is handed to GetDataSetInfos as EP_Select; ExProp_ConfigUrl is not read
        /// anywhere in this class.
        /// </summary>
        protected const string ExProp_ConfigUrl = "ConfigUrl";


        #region > GetDataSet <


        /// <summary>
        /// Receives an already opened helper with the caller's handlers attached; it must not
        /// dispose the helper, because GetDataSet does that.
        /// </summary>
        protected abstract FastSerializableDataSet GetDataSetImpl(string URI, SqlConditionObject Condition, SORT Sorting, IDbAccessHelpers Db);

        /// <summary>
        /// The helper name embeds the URI, so each requested data set produces its own tag.
        /// </summary>
        public override FastSerializableDataSet GetDataSet(string URI, SqlConditionObject Condition, SORT Sorting, DbCallbackMessage[] CallbackHandler)
        {
            Stopwatch MyWatch = new Stopwatch();
            MyWatch.Start();
            FastSerializableDataSet dsResult;

            using (IDbAccessHelpers Db = GetDbAccessHelpers("DBMB_GDS:" + URI))
            {
                // Handlers are attached before the implementation runs so that messages raised
                // during the query reach the caller; if the implementation throws, the detach step
                // is skipped, but the using block still disposes the helper.
                DbCallbackMessage.AttachToDbMessages(CallbackHandler, Db);

                MyWatch.ElapsedMilliseconds.ToString();


                dsResult = GetDataSetImpl(URI, Condition, Sorting, Db);

                MyWatch.ElapsedMilliseconds.ToString();

                DbCallbackMessage.DetachFromDbMessages(CallbackHandler, Db);
            }
            DbConnectionCleanup();

            MyWatch.Stop();
            return dsResult;
        }
        #endregion



        #region >  UpdateDataSet <


        /// <summary>
        /// Saves/Updates the given Dataset in database.
        /// </summary>
        /// <param name="FilePath">Path/file containing a serialized dataset </param>
        /// <returns>True if operation where successfull, otherwise false</returns>
        public override bool UpdateDataSet(string FilePath, DbCallbackMessage[] CallbackHandler)
        {
            // A missing file yields false rather than an exception.
            if (File.Exists(FilePath) == false)
            {
                return false;
            }
            // The file bytes are deserialized into a fresh FastSerializableDataSet and then take
            // the same path as a data set passed in directly.
            FastSerializableDataSet theChanges = (FastSerializableDataSet)
                   AdoNetHelper.DeserializeDataSet(new FastSerializableDataSet(), File.ReadAllBytes(FilePath));
            return UpdateDataSet(theChanges, CallbackHandler);
        }


        /// <summary>
        /// Default implementation used by functions UpdateDataSet(string FilePath, DbCallbackMessage[] CallbackHandler) and 
        /// UpdateDataSet(FastSerializableDataSet theDataSet, DbCallbackMessage[] CallbackHandler)
        /// </summary>
        protected abstract bool UpdateDataSetImpl(FastSerializableDataSet theDataSet, IDbAccessHelpers Connection, ICallbackMessages<object> ResultNotify);


        /// <summary> <inheritdoc />  </summary>
        public override bool UpdateDataSet(FastSerializableDataSet theDataSet, DbCallbackMessage[] CallbackHandler)
        {
            bool bRes;
            // The tag uses the data set's name, so the DataSetName must be readable before any
            // work starts.
            using (IDbAccessHelpers Db = GetDbAccessHelpers("DBMB_UDS:" + theDataSet.DataSetName))
            {
                DbCallbackMessage.AttachToDbMessages(CallbackHandler, Db);

                // This path goes through the two-argument overload, which passes a null result
                // notifier to the abstract implementation.
                bRes = UpdateDataSetImpl(theDataSet, Db);

                DbCallbackMessage.DetachFromDbMessages(CallbackHandler, Db);
            }
            DbConnectionCleanup();
            return bRes;
        }

        /// <summary>Implementation of UpdateDataSet(theDataSet, CallbackHandler, ResultNotifier)  </summary>
        /// <param name="ResultNotify">A notifier object, that keeps all uncommited changes and make it available to receiver </param>
        protected bool UpdateDataSet(FastSerializableDataSet theDataSet, DbCallbackMessage[] CallbackHandler,
                                    CallbackMessages<object> ResultNotify)
        {
            bool bRes;
            // Same sequence as the public overload, but it passes the caller's notifier through,
            // and the helper tag "DBMB_UDSRN:" keeps the two paths apart.
            using (IDbAccessHelpers Db = GetDbAccessHelpers("DBMB_UDSRN:" + theDataSet.DataSetName))
            {
                DbCallbackMessage.AttachToDbMessages(CallbackHandler, Db);
                bRes = UpdateDataSetImpl(theDataSet, Db, ResultNotify);
                DbCallbackMessage.DetachFromDbMessages(CallbackHandler, Db);
            }
            DbConnectionCleanup();
            return bRes;
        }

        /// <summary>
        /// Forwards with a null notifier, so UpdateDataSetImpl overrides must accept ResultNotify
        /// being null.
        /// </summary>
        protected bool UpdateDataSetImpl(FastSerializableDataSet theDataSet, IDbAccessHelpers Connection)
        {
            return UpdateDataSetImpl(theDataSet, Connection, null);
        }


        #endregion




        #region >  LookUp  <

        /// <summary>
        /// Returns the count produced by ExecuteQueryImpl; the message and parameters are passed on
        /// unchanged.
        /// </summary>
        public override int ExecuteQuery(string sqlCmd, string message, DbCallbackMessage[] CallbackHandler, params object[] Parameters)
        {
            int iRowCount;
            using (IDbAccessHelpers Db = GetDbAccessHelpers("DBMB_ExcQ"))
            {
                DbCallbackMessage.AttachToDbMessages(CallbackHandler, Db);
                iRowCount = ExecuteQueryImpl(sqlCmd, Db, message, Parameters);
                DbCallbackMessage.DetachFromDbMessages(CallbackHandler, Db);
            }
            DbConnectionCleanup();
            return iRowCount;
        }

        protected abstract int ExecuteQueryImpl(string sqlCmd, IDbAccessHelpers Db, string message, params object[] Parameters);



        /// <summary>
        /// The clauses are handed to LookUpImpl as strings, and Parameters are passed separately
        /// for the implementation to bind.
        /// </summary>
        public override DataTable LookUp(string DataField, string DataSource, string WhereClause, string OrderByClause,
                                       DbCallbackMessage[] CallbackHandler,
                                       params object[] Parameters)
        {
            DataTable LookUpData;
            using (IDbAccessHelpers Db = GetDbAccessHelpers("DBMB_LkUp"))
            {
                DbCallbackMessage.AttachToDbMessages(CallbackHandler, Db);
                LookUpData = LookUpImpl(DataField, DataSource, WhereClause, OrderByClause, Parameters, Db);
                DbCallbackMessage.DetachFromDbMessages(CallbackHandler, Db);
            }
            DbConnectionCleanup();
            return LookUpData;
        }

        protected abstract DataTable LookUpImpl(string DataField, string DataSource, string WhereClause, string OrderByClause,
                                              object[] Parameters, IDbAccessHelpers Db);




        /// <summary>
        /// Keeps only the first column of each row, in row order; a DBNull cell becomes an empty
        /// string through ToString.
        /// </summary>
        public override string[] LookUpString(string DataField, string DataSource, string WhereClause, string OrderByClause,
                                            DbCallbackMessage[] CallbackHandler,
                                            params object[] Parameters)
        {
            DataTable LookUpData = LookUp(DataField, DataSource, WhereClause, OrderByClause, CallbackHandler, Parameters);
            string[] LookUpValues = new string[LookUpData.Rows.Count];
            for (int i = 0; i < LookUpData.Rows.Count; ++i)
            {
                // Column 0 is read by position, so the first field named in DataField decides the
                // output.
                LookUpValues[i] = LookUpData.Rows[i][0].ToString();
            }
            return LookUpValues;
        }
        /// <summary>
        /// Passes a null ORDER BY clause, so row order is whatever LookUpImpl returns without
        /// sorting.
        /// </summary>
        public override object[] LookUpValue(string DataField, string DataSource, string WhereClause,
                                           DbCallbackMessage[] CallbackHandler,
                                       params object[] Parameters)
        {
            DataTable LookUpData = LookUp(DataField, DataSource, WhereClause, null, CallbackHandler, Parameters);
            object[] LookUpValues = new object[LookUpData.Rows.Count];
            for (int i = 0; i < LookUpData.Rows.Count; ++i)
            {
                // Raw values are kept, so a database null stays DBNull.Value here instead of
                // becoming text.
                LookUpValues[i] = LookUpData.Rows[i][0];
            }
            return LookUpValues;
        }
        #endregion


        #region >  GetSchema  <
        /// <summary>
        /// Retrives all table names from a given connection key
        /// </summary>
        /// <returns>all table names as string collection</returns>
        protected static List<String> GetAllTables(String ConnectionKey)
        {
            List<String> TableNames = new List<String>();
            // The connection is created straight from the factory, not through IDbAccessHelpers,
            // so no callback handlers are involved.
            using (DbConnection Con = DbConnectionFactory.Instance.CreateDbConnection(ConnectionKey))
            {
                Con.Open();
                DataTable Tables = Con.GetSchema("Tables");
                // The schema DataTable is disconnected, so closing before iterating its rows is
                // fine.
                Con.Close();
                /* Table defs:
                 For details: http://msdn2.microsoft.com/de-de/library/ms254934%28en-us%29.aspx
                 "TABLE_CATALOG"    The catalog in which the table is contained.
                 "TABLE_SCHEMA"     The owner name of the table (Example: dbo for SQL Server).
                 "TABLE_NAME"       The name of the table.
                 "TABLE_TYPE"       The type of table entry.
                 "DATA_TYPE"        Not applicable.
                 "TABLE_PROPID"     Not applicable.
                 "DESCRIPTION"      The description of the table entry.
                */
                foreach (DataRow tmpRow in Tables.Rows)
                {
                    // Index 2 is TABLE_NAME in the column layout listed below; the list holds
                    // every entry the provider returns, views included if it reports them.
                    TableNames.Add(tmpRow[2].ToString());
                }
            }
            return TableNames;
        }

        /// <summary>
        /// Returns column names ordered by their ordinal position in the table, not by the order of
        /// the schema rows.
        /// </summary>
        protected static List<String> GetAllFields(String TableName, String ConnectionKey)
        {

            String CollectionName = "Columns";

            // The four restriction slots are catalog, schema, table and column; only the table
            // name is fixed, so tables of that name in every schema match.
            String[] restrictions = new String[] { null, null, TableName, null };


            List<String> Results;


            using (DbConnection Con = DbConnectionFactory.Instance.CreateDbConnection(ConnectionKey))
            {
                Con.Open();
                DataTable Fields = Con.GetSchema(CollectionName, restrictions);
                Con.Close();


                // The list is pre-filled with nulls, one slot per schema row, so that names can be
                // stored by position.
                Results = new List<string>(new String[Fields.Rows.Count]);

                foreach (DataRow tmpRow in Fields.Rows)
                {
                    // ORDINAL_POSITION is 1-based: a column at position 3 goes to index 2; a
                    // position above the row count throws ArgumentOutOfRangeException, and a
                    // repeated position leaves a null slot.
                    Results[Convert.ToInt32(tmpRow["ORDINAL_POSITION"]) - 1] = tmpRow["COLUMN_NAME"].ToString(); ;
                }
                
            }

            return Results;
        }
        #endregion



        #region > Manage Db <

        /// <summary>
        /// The overload with a helper runs only after the connectionless overload below has
        /// returned a negative value.
        /// </summary>
        protected abstract int UpdateDataBaseImpl(IDbAccessHelpers Db, bool WithVersionCheck);
        protected abstract int UpdateDataBaseImpl(bool WithVersionCheck);

        public override int UpdateDataBase(DbCallbackMessage[] CallbackHandler)
        {
            // Public updates skip version checking; only the constructor's name-only path asks for
            // it.
            return UpdateDataBaseImpl(CallbackHandler, false);
        }
        private int UpdateDataBaseImpl(DbCallbackMessage[] CallbackHandler, bool WithVersionCheck)
        {
            int Capacity;
            // The connectionless implementation is tried first; a value of 0 or more is returned
            // directly and no connection helper is opened.
            Capacity = UpdateDataBaseImpl(WithVersionCheck);
            // A negative result, such as -1, sends the work to the helper-based overload, and its
            // result replaces the first one.
            if (Capacity < 0)
            {
                using (IDbAccessHelpers Db = GetDbAccessHelpers("DBMB_UpdDB"))
                {
                    DbCallbackMessage.AttachToDbMessages(CallbackHandler, Db);
                    Capacity = UpdateDataBaseImpl(Db, WithVersionCheck);
                    DbCallbackMessage.DetachFromDbMessages(CallbackHandler, Db);
                }
                DbConnectionCleanup();
            }
            return Capacity;
        }

        #endregion

        #endregion

        /// <see cref="TableDefinition.Parser.SelectWQ"/>
        protected override DataSetInfos GetDataSetInfos(string URI, SORT Sorting, GetDataSetMode getDataSetMode, DbCallbackMessage[] CallbackHandler, bool IncludeColumnAnalysisRegex)
        {
            // The base result is adjusted so that the group names match
            // TableDefinition.Parser.SelectFieldAlias, SelectFieldTable and SelectFieldName, and
            // the column analysis pattern is the SelectWQ regex's source text.
            DataSetInfos DsInfo = base.GetDataSetInfos(URI, Sorting, getDataSetMode, CallbackHandler, IncludeColumnAnalysisRegex);
            DsInfo.GN_FieldAlias = "FieldAlias";
            DsInfo.GN_FieldTable = "FieldTable";
            DsInfo.GN_FieldName = "FieldName";
            DsInfo.ColumnAnalysisRegex = TableDefinition.Parser.SelectWQ.ToString();
            DsInfo.EP_Select = ExProp_Select;
            return DsInfo;
        }

        #region Class DataSetFactoryBase
        //________________________________________________________________________________________

        [Serializable]
        protected abstract class DataSetFactoryBase : IMementoOwner
        {
            /// <summary>
            /// Set by SetState; GetState reads it directly, so it must hold a list before GetState
            /// is called.
            /// </summary>
            protected List<TableDefinition> Tables;

            static DataSetFactoryBase()
            {
                AssemblyInfo.CacheCallingAssembly();
            }

            protected DataSetFactoryBase()
            {
            }

            // implementation, This can't differ depending on the database, 
            // because DataReaders don't implement any DataTable-Related interface
            public abstract FastSerializableDataSet GetDataSet(SqlConditionObject<bool> MainTableCondition, SORT Sorting, bool allChoices);

            /// <summary>
            /// Example: folder "plugins", target "xml" and id "A1" give Path.Combine("plugins",
            /// "A1.xml").
            /// </summary>
            public static String MakeFileName(string PluginFolderPath, string Target, string PluginCreationId)
            {
                return Path.Combine(PluginFolderPath, PluginCreationId + "." + Target);
            }

            public void ConfigSet(string theConfigName)
            {
                // Loads a memento from the named file and applies it; the bool returned by
                // SetState is discarded here.
                SetState(Memento.Memento.Deserializer.FromDisk(theConfigName, true));
            }



            #region IMementoOwner Members

            /// <summary>
            /// Copies the current list into a new array on a fresh setup object, so later list
            /// changes do not alter the returned memento's array.
            /// </summary>
            public IMemento GetState()
            {
                DataSetFactorySetup Result = new DataSetFactorySetup();
                Result.DataSetDefinition = Tables.ToArray();

                return Result;
            }

            public bool SetState(IMemento State)
            {
                // Any memento of another type, or null, returns false and leaves Tables unchanged.
                DataSetFactorySetup IsInstance = (State as DataSetFactorySetup);
                if (IsInstance == null) return false;

                // The list is built from the stored array; a setup that was deserialized without
                // definitions has a null array here, which gives an empty list.
                Tables = new List<TableDefinition>(IsInstance.DataSetDefinition ?? new TableDefinition[0]);
                return true;
            }

            void IMementoOwner.SerializeState(String Path)
            {
                throw new Exception("The method or operation is not implemented.");
            }

            bool IMementoOwner.DeserializeState(String Path)
            {
                throw new Exception("The method or operation is not implemented.");
            }


            #endregion

            #region INSTANCE EXTENSION

            /// <summary>
            /// Memento payload for DataSetFactoryBase: it holds the table definitions and writes
            /// them with a one-bit header.
            /// </summary>
            [Serializable]
            protected class DataSetFactorySetup : MementoInstanceFactory, IOwnedDataSerializableAndRecreatable
            {
                /// <summary>
                /// May be null after deserialization when the flag was clear; SetState handles that
                /// case.
                /// </summary>
                internal TableDefinition[] DataSetDefinition;
                public override Type MementoOwnerType { get { return typeof(DataSetFactoryBase); } }

                /// <summary>
                /// Bit mask value for BitVector32, not a bit index; 1 selects the lowest bit.
                /// </summary>
                private const int HasTableDefinitions = 1;
                public DataSetFactorySetup()
                {
                }

                /// <summary>
                /// The flag is set only for a non-empty array, so an empty array and a null array
                /// are both written as absent.
                /// </summary>
                private BitVector32 GetSerializationContext()
                {
                    return new BitVector32
                    {
                        // __________Data related settings_________
                        [HasTableDefinitions] = DataSetDefinition != null && DataSetDefinition.Length > 0,
                    };
                }


                #region IOwnedDataSerializable Members

                public void SerializeOwnedData(SerializationWriter writer, object context)
                {
                    BitVector32 MyState = GetSerializationContext();
                    // The flag word is written first so that DeserializeOwnedData can decide
                    // whether an array follows; the two methods must read and write in the same
                    // order.
                    writer.WriteOptimized(MyState);

                    if (MyState[HasTableDefinitions]) writer.WriteTypedArray(DataSetDefinition);
                }

                public void DeserializeOwnedData(SerializationReader reader, object context)
                {
                    BitVector32 MyState = reader.ReadOptimizedBitVector32();
                    // A clear flag leaves DataSetDefinition at whatever the instance already held.
                    if (MyState[HasTableDefinitions]) DataSetDefinition = (TableDefinition[])reader.ReadTypedArray();

                }

                #endregion

                #region ISerializationDataNesting Members

                public override IEnumerable<Memento.Memento.Accessor> GetInternalData()
                {
                    yield break;
                }

                /// <summary>
                /// Yields one getter per definition; each lambda captures its own loop element, so
                /// the getters return different items.
                /// </summary>
                public override IEnumerable<NestedDataGetter> GetNestedData()
                {
                    if (DataSetDefinition != null)
                        foreach (var item in DataSetDefinition)
                        {
                            yield return ()=>item;
                        }
                }
                #endregion
            }

            #endregion
        }


        #endregion


        #region Class DataSetDefinitionManager.Relation & DataSetDefinitionManager.TableDefinition + Parser


        /// <summary>
        /// Table description used by the factory; its seven relation arrays are created with one
        /// shared length.
        /// </summary>
        [Serializable]
        public class TableDefinition : IOwnedDataSerializableAndRecreatable, ISerializationDataNesting
        {
            /// <summary>
            /// Only a value other than UserWriteWins is serialized, so the default needs no stored
            /// bytes.
            /// </summary>
            public enum ConcurrencyType
            {
                DataBaseStateWins,
                UserWriteWins,
                AskForChangedFieldsOnly,
                AskForChangedRowsOnly,
                AskForAllRowsWithStateChange,
                AbortSynchronisationAndThrowException
            }

            public enum RelationTypes
            {
                /// <summary>
                /// Only one of the child datasets can be connected to any one parent dataset. For example, DataRelation(Customers.PK_Customers_ID, Orders.FK_Customers_ID) only allows one Customers row to the many Orders rows while DataRelation(Orders.PK_Orders_ID, Order_ItemDetail.PK_Orders_ID) allows you to relate on parent Order rows many Order_ItemDetail rows. This is like a dependency relationship.
                /// </summary>
                [System.ComponentModel.Description("Choice")]
                Choice,

                /// <summary>
                /// This is the default setting. It forces deletion of the child records. Only rows within a result set are deleted. If FK rows can exists without the parent key field, PK rows will NOT be deleted.
                /// </summary>
                [System.ComponentModel.Description("privateDetail")]
                privateDetail,

                /// <summary>
                /// This setting allows one table to use detail records from multiple parent datasets. For example, a Food detail record may be used by several Nutrition records.
                /// </summary>
                [System.ComponentModel.Description("sharedDetail")]
                sharedDetail
            }

            /// <summary>
            /// Masks for the first flag word of SerializeOwnedData; each is a distinct power of
            /// two.
            /// </summary>
            private const int HasRelations = 1;
            private const int HasSelectCommand = 2;
            private const int HasFromCommand = 4;
            private const int HasWhereRestriction = 8;
            private const int HasTableName = 16;
            private const int HasTableAlias = 32;
            private const int HasConcurrencyHandling = 64;

            /// <summary>
            /// Masks for the second flag word, which is written only when relations exist; their
            /// values overlap those above because they live in a separate BitVector32.
            /// </summary>
            private const int HasRelationType = 1;
            private const int HasRelationNames = 2;
            private const int HasRelationChildTableNames = 4;
            private const int HasRelationChildrensKeys = 8;
            private const int HasRelationOwnKeys = 16;
            private const int HasRelationChildrenKeysOrdinals = 32;
            private const int HasRelationOwnKeysOrdinals = 64;

            /// <summary>
            /// Reading an instance that had the default leaves this initializer value in place,
            /// because nothing was written for it.
            /// </summary>
            public ConcurrencyType ConcurrencyHandling = ConcurrencyType.UserWriteWins;


            // Allows a TableDefintion to Hang other TableDefiniton beneath it
            #region Constructors

            public TableDefinition()
            {
                // Runable defaults, that meet the requirements of the serializer using them 
                // but wordking, when being set by hand.
                ChildRelationNames = new String[0];
                // Empty arrays rather than nulls, so that code looping over the relation arrays
                // works on a definition built by hand.
                RelationChildTableNames = new String[0];
                RelationType = new RelationTypes[0];
                MyChildrensKeys = new String[0];
                MyChildrenKeysOrdinals = new int[0];
                MyKeys = new String[0];
                MyKeyOrdinals = new int[0];
            }

            /// <summary>
            /// Every relation array is created with RelationCount entries, all null or zero until
            /// filled; a RelationCount of 0 gives empty arrays and no relations are serialized.
            /// </summary>
            public TableDefinition(String TableName, string TableNameAlias, String Select, SqlConditionObject WhereRestriction, int RelationCount)
            {
                this.TableName = TableName;
                this.TableNameAlias = TableNameAlias;
                this.SelectCommand = Select;
                this.WhereRestriction = WhereRestriction;
                // RelationType is what the serializer checks to decide whether any relation data
                // is written at all.
                this.RelationType = new RelationTypes[RelationCount];
                this.RelationChildTableNames = new String[RelationCount];
                this.ChildRelationNames = new String[RelationCount];
                this.MyKeys = new string[RelationCount];
                this.MyChildrensKeys = new String[RelationCount];
                this.MyKeyOrdinals = new int[RelationCount];
                this.MyChildrenKeysOrdinals = new int[RelationCount];
            }

            #endregion

            #region PUBLIC PROPERTIES
            /// <summary>
            /// The setters are protected, so outside code can fill these only through the
            /// constructors or deserialization.
            /// </summary>
            public string SelectCommand { get; protected set; }
            public SqlConditionObject WhereRestriction { get; protected set; }
            public string TableName { get; protected set; }
            public string TableNameAlias { get; protected set; }

            public String[] ChildRelationNames { get; protected set; }
            public String[] RelationChildTableNames { get; protected set; }
            public RelationTypes[] RelationType { get; protected set; }
            public String[] MyChildrensKeys { get; protected set; }
            public int[] MyChildrenKeysOrdinals { get; protected set; }
            public String[] MyKeys { get; protected set; }
            public int[] MyKeyOrdinals { get; protected set; }

            #endregion

            /// <summary>
            /// Builds the key name from the table name; see the StringBuilder overload for how it
            /// is formed.
            /// </summary>
            public string GetPrimaryKeyName()
            {
                StringBuilder sb = new StringBuilder();
                GetPrimaryKeyName(sb);
                return sb.ToString();
            }
            public StringBuilder GetPrimaryKeyName(StringBuilder sb)
            {
                // Drops the first character of the table name and appends "ID": "tCustomer" gives
                // "CustomerID"; an empty name throws ArgumentOutOfRangeException because the count
                // becomes -1.
                sb.Append(TableName, 1, TableName.Length - 1);
                sb.Append("ID");
                return sb;
            }


            /// <summary>
            /// Example: "tCustomer" gives "tCustomer.CustomerID", using the table name and never
            /// the alias.
            /// </summary>
            public string GetPrimaryKeyFullNameDb()
            {
                StringBuilder sb = new StringBuilder();
                GetPrimaryKeyFullNameDb(sb);
                return sb.ToString();
            }
            public StringBuilder GetPrimaryKeyFullNameDb(StringBuilder sb)
            {
                sb.Append(TableName);
                sb.Append('.');
                return GetPrimaryKeyName(sb);
            }

            public string GetPrimaryKeyFullNameSelect()
            {
                StringBuilder sb = new StringBuilder();
                GetPrimaryKeyFullNameSelect(sb);
                return sb.ToString();
            }
            public StringBuilder GetPrimaryKeyFullNameSelect(StringBuilder sb)
            {
                // The alias takes precedence when it is non-empty: alias "c" gives
                // "[c].[CustomerID]", and no alias gives "[tCustomer].[CustomerID]".
                if (string.IsNullOrEmpty(TableNameAlias))
                {
                    sb.AppendFormat("[{0}]", TableName);
                }
                else
                {
                    sb.AppendFormat("[{0}]", TableNameAlias);
                }
                sb.Append(".[");
                GetPrimaryKeyName(sb);

                sb.Append(']');
                return sb;
            }



            #region Parser RegEx

            /// <summary>
            /// Regex instances shared by every caller through static fields, plus string constants
            /// that name parts of parsed SELECT text.
            /// </summary>
            public static class Parser
            {

                public static Regex Select = new SelectParser_NoQueries();

                /// <summary>
                /// GetDataSetInfos passes this instance's pattern text to consumers as
                /// ColumnAnalysisRegex.
                /// </summary>
                public static Regex SelectWQ = new SelectParser_Queries();

                public static Regex FullyQualifiedName = new SQLFullNameFinder();

                /// <summary>
                /// These three values equal the group names that GetDataSetInfos assigns, so
                /// changing one means changing both places.
                /// </summary>
                public const String SelectFieldTable = "FieldTable";
                public const String SelectFieldName = "FieldName";
                public const String SelectFieldAlias = "FieldAlias";
                public const String SelectField = "Field";

                public const String MainTableName = "MainTable";
                public const String MainTableAlias = "MainTableAlias";

                public const String JoinTableName = "JoinTable";
                public const String JoinTableAlias = "JoinTableAlias";
                public const String JoinType = "JoinType";

                public const String JoinKeyParent = "ParentKey";
                public const String JoinKeyParentFieldTable = "ParentKeyTable";
                public const String JoinKeyParentFieldName = "ParentKeyName";

                public const String JoinKeyChild = "ChildKey";
                public const String JoinKeyChildFieldTable = "ChildKeyTable";
                public const String JoinKeyChildFieldName = "ChildKeyName";

                public const String JoinSubSelectConditionField = "JoinSubSelectConditionField";
                public const String JoinSubSelectConditionValue = "JoinSubSelectConditionValue";
                public const String JoinExtraConditionField1 = "JoinExtraConditionField1";
                public const String JoinExtraConditionField2 = "JoinExtraConditionField2";
            }
            #endregion



            /// <summary>
            /// Each flag marks a member that SerializeOwnedData writes and DeserializeOwnedData
            /// reads back, in the same order.
            /// </summary>
            private BitVector32 GetSerializationContext()
            {
                // HasRelations depends only on RelationType, so the other relation arrays are not
                // written when RelationType is empty.
                return new BitVector32
                {
                    // __________Bit vector related settings_________
                    [HasRelations] = RelationType != null && RelationType.Length > 0,

                    [HasSelectCommand] = !String.IsNullOrEmpty(SelectCommand),
                    [HasFromCommand] = false,
                    [HasWhereRestriction] = WhereRestriction != null && !ReferenceEquals(WhereRestriction, CONST_LITERAL.TRUE_BOOL),
                    [HasTableName] = !String.IsNullOrEmpty(TableName),
                    [HasTableAlias] = !String.IsNullOrEmpty(TableNameAlias),

                    [HasConcurrencyHandling] = (ConcurrencyHandling != ConcurrencyType.UserWriteWins)

                };
            }

            /// <summary>
            /// The type and child-table-name flags copy HasRelations instead of checking their own
            /// arrays, so those two arrays are written whenever relations exist.
            /// </summary>
            private BitVector32 GetRelationSerializationContext(BitVector32 MyContext)
            {
                return new BitVector32
                {
                    // __________Bit vector related settings_________
                    [HasRelationType] = MyContext[HasRelations],
                    [HasRelationNames] = (ChildRelationNames != null && ChildRelationNames.Length > 0),
                    [HasRelationChildTableNames] = MyContext[HasRelations],
                    [HasRelationChildrensKeys] = (MyChildrensKeys != null && MyChildrensKeys.Length > 0),
                    [HasRelationOwnKeys] = (MyKeys != null && MyKeys.Length > 0),

                    [HasRelationChildrenKeysOrdinals] = (MyChildrenKeysOrdinals != null && MyChildrenKeysOrdinals.Length > 0), 
                    [HasRelationOwnKeysOrdinals] = (MyKeyOrdinals != null && MyKeyOrdinals.Length > 0),
                };
            }

            #region IOwnedDataSerializable Members

            public void SerializeOwnedData(SerializationWriter writer, object context)
            {
                BitVector32 MyState = GetSerializationContext();
                // The flag word comes first because the reader needs it to know which fields
                // follow.
                writer.WriteOptimized(MyState);

                if (MyState[HasSelectCommand]) writer.WriteOptimized(SelectCommand);

                // A restriction that is the shared TRUE_BOOL literal is not written, so on reading
                // the property keeps the value the instance already had.
                if (MyState[HasWhereRestriction]) writer.WriteObject(WhereRestriction);

                if (MyState[HasTableName]) writer.WriteOptimized(TableName);
                if (MyState[HasTableAlias]) writer.WriteOptimized(TableNameAlias);
                // The enum is written as a general object, while the strings use the optimized
                // writer.
                if (MyState[HasConcurrencyHandling]) writer.WriteObject(ConcurrencyHandling);

                //----------------------------RELATIONS

                if (MyState[HasRelations])
                {
                    // The second flag word is only written inside this block, so the reader must
                    // read it only when HasRelations is set.
                    BitVector32 RelationData = GetRelationSerializationContext(MyState);
                    writer.WriteOptimized(RelationData);

                    // Array write order is type, names, child table names, children's keys, own
                    // keys, then the two ordinal arrays; DeserializeOwnedData reads them in the
                    // same sequence.
                    if (RelationData[HasRelationType]) writer.WriteTypedArray(RelationType);
                    if (RelationData[HasRelationNames]) writer.WriteTypedArray(ChildRelationNames);
                    if (RelationData[HasRelationChildTableNames]) writer.WriteTypedArray(RelationChildTableNames);
                    if (RelationData[HasRelationChildrensKeys]) writer.WriteTypedArray(MyChildrensKeys);
                    if (RelationData[HasRelationOwnKeys]) writer.WriteTypedArray(MyKeys);

                    if (RelationData[HasRelationChildrenKeysOrdinals]) writer.WriteTypedArray(MyChildrenKeysOrdinals);
                    if (RelationData[HasRelationOwnKeysOrdinals]) writer.WriteTypedArray(MyKeyOrdinals);
                }
            }

            public void DeserializeOwnedData(SerializationReader reader, object context)
            {
                // Members whose flag is clear are not touched, so they keep the values set by the
                // instance's constructor or initializers.
                BitVector32 MyState = reader.ReadOptimizedBitVector32();
                if (MyState[HasSelectCommand]) this.SelectCommand = (String)reader.ReadOptimizedString();

                if (MyState[HasWhereRestriction]) this.WhereRestriction = (SqlConditionObject)reader.ReadObject();

                if (MyState[HasTableName]) this.TableName = (String)reader.ReadOptimizedString();
                if (MyState[HasTableAlias]) this.TableNameAlias = (String)reader.ReadOptimizedString();
                if (MyState[HasConcurrencyHandling]) this.ConcurrencyHandling = (ConcurrencyType)reader.ReadObject();

                //----------------------------RELATIONS
                if (MyState[HasRelations])
                {
                    // Read only when HasRelations is set, which matches the writer's layout.
                    BitVector32 RelationData = (BitVector32)reader.ReadOptimizedBitVector32();
                    if (RelationData[HasRelationType]) RelationType = (RelationTypes[])reader.ReadTypedArray();
                    if (RelationData[HasRelationNames]) ChildRelationNames = (string[])reader.ReadTypedArray();
                    if (RelationData[HasRelationChildTableNames]) RelationChildTableNames = (string[])reader.ReadTypedArray();
                    if (RelationData[HasRelationChildrensKeys]) MyChildrensKeys = (string[])reader.ReadTypedArray();
                    if (RelationData[HasRelationOwnKeys]) MyKeys = (String[])reader.ReadTypedArray();

                    if (RelationData[HasRelationChildrenKeysOrdinals]) MyChildrenKeysOrdinals = (int[])reader.ReadTypedArray();
                    if (RelationData[HasRelationOwnKeysOrdinals]) MyKeyOrdinals = (int[])reader.ReadTypedArray();
                }
            }

            #endregion

            #region ISerializationDataNesting Members

            public IEnumerable<Memento.Memento.Accessor> GetInternalData()
            {
                yield break;
            }

            /// <summary>
            /// Only the where restriction is reported as nested data; the string and array members
            /// are not yielded.
            /// </summary>
            public IEnumerable<NestedDataGetter> GetNestedData()
            {
                if (WhereRestriction != null)
                    yield return ()=>WhereRestriction;
            }


            #endregion
        
            public override string ToString()
            {
                // Example: "tOrder" with alias "o" gives "tOrder AS o"; an empty alias, or one
                // equal to the name, gives just "tOrder".
                return String.Format("{0}{1}", TableName, !String.IsNullOrEmpty(TableNameAlias) && TableName != TableNameAlias? " AS " + TableNameAlias : "");
            }
        }
        #endregion
    }
}
