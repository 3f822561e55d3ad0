/*
 * Builds and fills a tree of table helpers for a DataSet of related tables, in three ways: it
 * loads rows directly through the database helper, it produces loader descriptions (SQL text with
 * placeholders plus relation infos) for later execution, or it refreshes an existing tree through
 * a RefreshService. BuildFillTree turns the table definitions into a chain of TableHelper nodes
 * whose first entry is the main table, and it wires parent and child links from each definition's
 * relation arrays. Every pass starts at the main table and then walks the children recursively,
 * using isLoaded so that a table with several parents is handled once and only after all of its
 * parents. Reusing a tree requires each node to get a fresh empty table and a cleared isLoaded
 * first, which GetDataSetLoaderInfos and RefreshDataSet both do.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Text;

using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Data.Conditions.Logic;
using IxvoTia.OfficeKit.Data.Conditions.Sorting;
using IxvoTia.OfficeKit.LifetimeServices;
using IxvoTia.OfficeKit.Memento;
using IxvoTia.OfficeKit.Plugin;
using static IxvoTia.OfficeKit.Plugin.DbManager;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.RemoteLoader;

using SimmoTech.Utils.Data;

namespace IxvoTia.OfficeKit.DataBase {
  public sealed partial class DataBaseManager : DataBaseManagerBase, IDataBaseManager {
    protected sealed partial class DataSetFactory : DataSetFactoryBase, IMementoOwner {
      /// <summary>
      /// Gets the loader infos for the chosen mode, then merges a caller condition into their main
      /// condition. A null or TRUE side is dropped; otherwise both are joined with AND, caller
      /// condition first. With neither side set, MainCondition stays as the inner overload left it.
      /// </summary>
      public DataSetInfos GetDataSetLoaderInfos(ref IRefreshTableHelper first, SqlConditionObject<Boolean> MainTableCondition, SORT Sorting, Boolean allChoices, GetDataSetMode Mode) {
        DataSetInfos _DataSetInfos = GetDataSetLoaderInfos(ref first, Sorting, allChoices, Mode);
        if(SqlConditionObject<Boolean>.IsNullOrTRUE(_DataSetInfos.MainCondition)) {
          if(!SqlConditionObject<Boolean>.IsNullOrTRUE(MainTableCondition)) {
            _DataSetInfos.MainCondition = MainTableCondition;
          }
        } else {
          if(!SqlConditionObject<Boolean>.IsNullOrTRUE(MainTableCondition)) {
            _DataSetInfos.MainCondition = new AND(MainTableCondition, _DataSetInfos.MainCondition);
          }
        }
        return _DataSetInfos;
      }
      /// <summary>
      /// Returns loader descriptions without touching the database. Without a tree, one is built
      /// with no database helper and no target DataSet.
      /// </summary>
      public DataSetInfos GetDataSetLoaderInfos(ref IRefreshTableHelper first, SORT Sorting, Boolean allChoices, GetDataSetMode Mode) {
        // A tree passed in is reset node by node: each node gets a fresh empty table bound to no
        // DataSet, and isLoaded is cleared so the walk below visits every node again.
        if(first == null) { first = (IRefreshTableHelper)BuildFillTree(null, null, allChoices, Tables); } else { foreach(TableHelper TH in (IEnumerable)first) { SetEmptyTable(TH, null); TH.isLoaded = false; } }
        List<DataSetTableInfo> TableLoaderInfos = new List<DataSetTableInfo>();
        List<DataSetRelationInfo> TableRelationInfos = new List<DataSetRelationInfo>();
        // The main table's own restriction becomes the result's MainCondition; the as-cast yields
        // null when the restriction is of another type.
        SqlConditionObject<Boolean> MainCondition = ((TableHelper)first).Definition.WhereRestriction as SqlConditionObject<Boolean>;
        DataSetInfos ret = null;
        // Paging and TopN only set a flag on the main node before the shared ProvideTableInfo
        // walk, and they record the mode. All and any other value leave Mode unassigned here.
        switch(Mode) {
          case GetDataSetMode.Paging:
            ProvideTableInfoPaging((TableHelper)first, TableLoaderInfos, TableRelationInfos, Sorting);
            ret = new DataSetInfos(TableLoaderInfos.ToArray(), TableRelationInfos.ToArray());
            ret.GetCountCommand = GetCountCommand((TableHelper)first);
            ret.Mode = Mode;
            break;
          case GetDataSetMode.TopN:
            ProvideTableInfoTopN((TableHelper)first, TableLoaderInfos, TableRelationInfos, Sorting);
            ret = new DataSetInfos(TableLoaderInfos.ToArray(), TableRelationInfos.ToArray());
            ret.GetCountCommand = GetCountCommand((TableHelper)first);
            ret.Mode = Mode;
            break;
          case GetDataSetMode.All:
          default:
            ProvideTableInfo((TableHelper)first, TableLoaderInfos, TableRelationInfos, Sorting);
            ret = new DataSetInfos(TableLoaderInfos.ToArray(), TableRelationInfos.ToArray());
            ret.GetCountCommand = GetCountCommand((TableHelper)first);
            break;
        }
        ret.MainCondition = MainCondition;
        return ret;
      }
      /// <summary>
      /// Returns a count query whose condition is still the placeholder {0}, for example "SELECT
      /// COUNT(*) FROM &lt;FROM clause&gt; WHERE {0}", so the condition can be formatted in later.
      /// </summary>
      string GetCountCommand(TableHelper TH) {
        return new StringBuilder("SELECT COUNT(*) FROM ").Append(TH.GetFROMClause()).Append(" WHERE ").Append("{0}").ToString();
      }
      /// <summary>
      /// Refreshes all tables into a new DataSet while holding the lock on Db. Without a tree, one
      /// is built against Db and the new DataSet with every Choice relation marked; with a tree,
      /// each node gets a fresh empty table bound to the new DataSet. Every node is then flagged
      /// isRefresh and gets its requested keys from RS before the walk starts at the main table.
      /// </summary>
      public FastSerializableDataSet RefreshDataSet(ref IRefreshTableHelper first, RefreshService RS) {
        FastSerializableDataSet DataSetToBeFilled = new FastSerializableDataSet();
        lock(Db) {
          bool refreshMode = (first != null);
          if(!refreshMode) { first = (IRefreshTableHelper)BuildFillTree(Db, DataSetToBeFilled, true, Tables); }
          foreach(TableHelper TH in (IEnumerable)first) {
            if(refreshMode) {
              SetEmptyTable(TH, DataSetToBeFilled);
              TH.isLoaded = false;
            }
            TH.isRefresh = true;
            RS.SetRequestedKeysForRefresh(TH);
          }
          Refresh(((TableHelper)first), RS);
        }
        return DataSetToBeFilled;
      }
      /// <summary>
      /// Gives a node a new empty DataTable named after the alias, or after the table name when
      /// there is no alias, and binds the node to TargetDataSet. The returned name is the key
      /// BuildFillTree uses to find child tables.
      /// </summary>
      static string SetEmptyTable(TableHelper TableHelperTreeNode, FastSerializableDataSet TargetDataSet) {
        TableDefinition Definition = TableHelperTreeNode.Definition;
        string TableName = Definition.TableNameAlias == null ? Definition.TableName : Definition.TableNameAlias;
        DataTable table = new DataTable(TableName);
        AddTableTypeInfo(Definition.TableName,table);
        table.ExtendedProperties.Add("SELECT", Definition.SelectCommand);
        // When the node already had a table, its field mapping stored under ExProp_DbToAlias is
        // carried over, so a rebuilt table keeps it.
        if(TableHelperTreeNode.Table!=null) {
          TableFieldToFieldInfoDictionary TF2FID;
          if((TF2FID = TableHelperTreeNode.Table.ExtendedProperties[ExProp_DbToAlias] as TableFieldToFieldInfoDictionary) != null) {
            table.ExtendedProperties.Add(ExProp_DbToAlias, TF2FID);
          }
        }
        // The concurrency handling is stored as the enum's integer value in text form.
        table.ExtendedProperties.Add(ExProp_Concurrency, ((int)Definition.ConcurrencyHandling).ToString());
        table.ExtendedProperties.Add(ExProp_DbTableName, Definition.TableName);
        TableHelperTreeNode.Table = table;
        TableHelperTreeNode.DataSet = TargetDataSet;
        return TableName;
      }
      /// <summary>
      /// Tables must hold at least one definition, because an empty list leaves tail null when
      /// isMainTable is set. Table names (alias or plain name) must be unique, since Dictionary.Add
      /// throws on a duplicate. Every child name used in a relation must be one of them, or the
      /// lookup throws.
      /// </summary>
      internal static TreeNode BuildFillTree(IDbAccessHelpers Db, FastSerializableDataSet myDataSet, bool allChoices, List<TableDefinition> Tables) {
        Dictionary<string, TableHelper> lookupTable = new Dictionary<string, TableHelper>();
        TableHelper tail = null;
        // Walking backwards and prepending gives a Next chain in the same order as Tables, so tail
        // ends as Tables[0], the main table. Example with A, B, C: C is created first, then B is
        // put before it, then A, giving A, B, C.
        for(int i = Tables.Count - 1; i > -1; --i) {
          TableDefinition Definition = Tables[i];
          TableHelper TH = new TableHelper();
          TH.Definition = Definition;
          string aliasName = SetEmptyTable(TH, myDataSet);
          TH.Db = Db;
          TH.Next = tail;
          tail = TH;
          lookupTable.Add(aliasName, TH);
        }
        tail.isMainTable = true;
        {
          TableHelper ParentTableHelper = tail;
          // Each table's relations are read from several arrays with the same index i (keys,
          // ordinals, child names, relation types, child keys and child ordinals), so they must be
          // at least as long as ChildRelationNames.
          while(ParentTableHelper != null) {
            DataTable ParentDataTable = ParentTableHelper.Table;
            TableDefinition ParentTableDefinition = ParentTableHelper.Definition;
            for(int i = 0; i < ParentTableDefinition.ChildRelationNames.Length; ++i) {
              string ParentColumnName = ParentTableDefinition.MyKeys[i];
              int ParentColumnOrdinal = ParentTableDefinition.MyKeyOrdinals[i];
              TableHelper ChildTableHelper = lookupTable[ParentTableDefinition.RelationChildTableNames[i]];
              // For a OneToMany relation (privateDetail, and Choice: one chosen row for many rows) the
              // DataSet relation is later created with parent and child swapped. See CreateRelations.
              bool NeedsReversedRelation = ParentTableDefinition.RelationType[i] == TableDefinition.RelationTypes.privateDetail
                  || ParentTableDefinition.RelationType[i] == TableDefinition.RelationTypes.Choice;
              DataTable ChildDataTable = ChildTableHelper.Table;
              string ChildColumnName = ParentTableDefinition.MyChildrensKeys[i];
              int ChildColumnOrdinal = ParentTableDefinition.MyChildrenKeysOrdinals[i];
              // The delegate appends one entry to each of the child's parallel relation lists, so
              // a child with two parents holds two entries, which CreateRelations reads by the
              // same index p. It captures the loop variable i, which holds this relation's index
              // because the delegate is called in this same iteration.
              CreateTreeConnection createTreeConnection = new CreateTreeConnection(
                  () => {
                    ParentTableHelper.Children.Add(ChildTableHelper);
                    ChildTableHelper.Parents.Add(ParentTableHelper);
                    ChildTableHelper.MyKeys.Add(ChildColumnName);
                    ChildTableHelper.MyKeysOrdinal.Add(ChildColumnOrdinal);
                    ChildTableHelper.MyParentsKeys.Add(ParentColumnName);
                    ChildTableHelper.MyParentKeysOrdinal.Add(ParentColumnOrdinal);
                    ChildTableHelper.RelationParentTables.Add(ParentTableHelper);
                    ChildTableHelper.NeedsReversedRelation.Add(NeedsReversedRelation);
                    ChildTableHelper.ParentRelationNames.Add(ParentTableDefinition.ChildRelationNames[i]);
                  });
              // This link closes a loop when the child is the parent, or when a path already leads
              // from the child down to the parent, which needs the child to have children.
              if(ChildTableHelper == ParentTableHelper || (ChildTableHelper.Children.Count > 0 && ChildTableHelper.IsAncestorOf(ParentTableHelper))) {
                throw (new Exception("Recursive DataSet Relations!"));
              }
              // A Choice child is flagged only when allChoices is set; RefreshDataSet always
              // passes true.
              if((ParentTableDefinition.RelationType[i] == TableDefinition.RelationTypes.Choice) && allChoices) {
                ChildTableHelper.isChoice = true;
              }
              // The link is added only after the recursion check passes, so a rejected relation is
              // never connected.
              createTreeConnection();
            }
            ParentTableHelper = ParentTableHelper.Next;
          }
        }
        return tail;
      }
      internal TreeNode BuildFillTree(IDbAccessHelpers Db, FastSerializableDataSet DataSetToBeFilled, bool allChoices) {
        return BuildFillTree(Db, DataSetToBeFilled, allChoices, Tables);
      }
      /// <summary>
      /// Sets the row limit on the main node, then fills as usual.
      /// </summary>
      static void FillTopN(TableHelper TH, SqlConditionObject<Boolean> MainCondition, SORT Sorting, int RowCount) {
        TH.RowsPerPage = RowCount;
        Fill(TH, MainCondition, Sorting);
      }
      /// <summary>
      /// Counts the rows that match the main condition, ANDed with the table's restriction when
      /// that is set. It then stores in PageOffset the rows left after Page full pages. Example
      /// with 45 rows and RowsPerPage 20: Page 2 gives an offset of 5, while Page 3 gives -15 and
      /// throws, naming page 3 and Math.Ceiling(45/20) = 3 pages.
      /// </summary>
      static void FillPaging(TableHelper TH, SqlConditionObject<Boolean> MainCondition, SORT Sorting, int RowsPerPage, int Page) {
        TH.usePaging = false;
        List<object> parsObject = new List<object>();
        string MainCountCondition = (SqlConditionObject<Boolean>.IsNullOrTRUE(TH.Definition.WhereRestriction)) ? new StringBuilder("SELECT COUNT(*) FROM ").Append(TH.GetFROMClause()).Append(" WHERE ").Append(CreateMainCondition(TH.Db.GetDbType(), MainCondition, parsObject)).ToString() : new StringBuilder("SELECT COUNT(*) FROM ").Append(TH.GetFROMClause()).Append(" WHERE ").Append(CreateMainCondition(TH.Db.GetDbType(), new AND(MainCondition, (SqlConditionObject<Boolean>)TH.Definition.WhereRestriction), parsObject)).ToString();
        int AmountRows = (int)TH.Db.ExecuteScalarExt(MainCountCondition, parsObject.ToArray());
        if((TH.PageOffset = (AmountRows - (RowsPerPage * Page))) < 0)
          throw (new Exception(string.Format("Seite {1} existiert nicht! Es gibt nur {2} Seiten!", Environment.NewLine, Page, Math.Ceiling((double)AmountRows / (double)RowsPerPage))));
        TH.RowsPerPage = RowsPerPage;
        Fill(TH, MainCondition, Sorting);
      }
      /// <summary>
      /// Renders the main-table condition for the database type; a missing or TRUE condition
      /// becomes "1=1", so it can stand after WHERE and inside the sub-select formats.
      /// </summary>
      static string CreateMainCondition(DataBaseTypes DbType, SqlConditionObject<Boolean> Condition, List<object> Parameters) {
        if(SqlConditionObject<Boolean>.IsNullOrTRUE(Condition)) return "1=1";
        return DbAccessHelpers.RenderSqlCondition(DbType, new StringBuilder(), Condition, Parameters).ToString();
      }
      /// <summary>
      /// Loads the main table and then its descendants. The caller condition and the table's
      /// restriction are combined as in GetDataSetLoaderInfos and rendered once with their
      /// parameters. The same string and parameter array then go to every child, whose sub-selects
      /// take the condition text in place of {1}.
      /// </summary>
      static void Fill(TableHelper TH, SqlConditionObject<Boolean> MainCondition, SORT Sorting) {
        List<object> parsObject = new List<object>();
        // A null sorting is replaced by an empty SORT before the select is built.
        TH.Sorting = Sorting == null ? new SORT() : Sorting;
        if(SqlConditionObject<Boolean>.IsNullOrTRUE(MainCondition)) {
          if(!SqlConditionObject<Boolean>.IsNullOrTRUE(TH.Definition.WhereRestriction)) {
            MainCondition = (SqlConditionObject<Boolean>)TH.Definition.WhereRestriction;
          }
        } else {
          if(!SqlConditionObject<Boolean>.IsNullOrTRUE(TH.Definition.WhereRestriction)) {
            MainCondition = new AND(MainCondition, (SqlConditionObject<Boolean>)TH.Definition.WhereRestriction);
          }
        }
        string MainConditionString = CreateMainCondition(TH.Db.GetDbType(),MainCondition,parsObject);
        object[] Params = parsObject.ToArray();
        // AddWithKey also adds missing columns and primary key information from the source to the
        // table schema.
        TH.Db.FillTable(TH.Table, TH.CreateMainTableSelect(MainConditionString), MissingSchemaAction.AddWithKey, Params);
        TH.DataSet.Tables.Add(TH.Table);
        TH.isLoaded = true;
        foreach(TreeNode Child in TH.Children) {
          FillChild(((TableHelper)Child), MainConditionString, Params);
        }
      }
      /// <summary>
      /// Loads one child table once all of its parents are loaded. If a parent is not loaded yet,
      /// that parent is loaded instead and this call returns; the child is reached again from that
      /// parent's own loop over its children.
      /// </summary>
      static void FillChild(TableHelper TH, string MainTableCondition, Object[] Params) {
        if(TH.isLoaded) return;
        foreach(TreeNode Parent in TH.Parents) {
          if(!((TableHelper)Parent).isLoaded) {
            FillChild(((TableHelper)Parent), MainTableCondition, Params);
            return;
          }
        }
        String Sql;
        FastSerializableDataSet DataSet = TH.DataSet;
        var td = TH.Definition;
        StringBuilder myStringBuilder = new StringBuilder();
        myStringBuilder.Append(td.SelectCommand);
        String FieldNames;
        // With a sub-select, the composed text is a format string: {0} becomes the child's own
        // restriction, rendered with a null parameter list ("1=1" when null or TRUE), and {1}
        // becomes the main condition string.
        if(TH.GetSubSelect(out FieldNames, out Sql)) {
          myStringBuilder.Append(" WHERE ").Append(Sql);
          Sql = string.Format(myStringBuilder.ToString(), CreateMainCondition(TH.Db.GetDbType(), (SqlConditionObject<Boolean>)TH.Definition.WhereRestriction, null), MainTableCondition);
        } else {
          // The restriction is only appended when it is not null or TRUE.
          if(!SqlConditionObject<Boolean>.IsNullOrTRUE(TH.Definition.WhereRestriction)) {
            myStringBuilder.Append(" WHERE ");
            DbAccessHelpers.RenderSqlCondition(TH.Db.GetDbType(), myStringBuilder, (SqlConditionObject<Boolean>)TH.Definition.WhereRestriction, null);
          }
          Sql = myStringBuilder.ToString();
        }
        TH.Db.FillTable(TH.Table, Sql, MissingSchemaAction.AddWithKey, Params);
        DataSet.Tables.Add(TH.Table);
        // Relations are created right after the table is added and before its children load, so
        // all its parent tables are already in the DataSet.
        TH.CreateRelations();
        TH.isLoaded = true;
        foreach(TableHelper Child in TH.Children) {
          FillChild(Child, MainTableCondition, Params);
        }
      }
      /// <summary>
      /// Refreshes the main table through RS with a copy of its valid-row keys, no needed keys and
      /// no extra condition, then refreshes its descendants.
      /// </summary>
      static void Refresh(TableHelper TH, RefreshService RS) {
        Dictionary<PrimaryKey, PrimaryKey> KeysToValidRows = new Dictionary<PrimaryKey, PrimaryKey>(TH.KeysToValidRows);
        RS.FillTable(TH.Table, TH, KeysToValidRows, new Dictionary<PrimaryKey, PrimaryKey>(), null);
        TH.DataSet.Tables.Add(TH.Table);
        TH.isLoaded = true;
        foreach(TableHelper Child in TH.Children) {
          RefreshChild(Child, RS);
        }
      }
      /// <summary>
      /// Uses the same parent-first ordering as FillChild. The extra condition selects the needed
      /// rows: each key column that has wanted values becomes "(column IN(v1,v2,...))", and these
      /// parts are joined with OR.
      /// </summary>
      static void RefreshChild(TableHelper TH, RefreshService RS) {
        if(TH.isLoaded) return;
        foreach(TreeNode Parent in TH.Parents) {
          if(!((TableHelper)Parent).isLoaded) {
            RefreshChild(((TableHelper)Parent), RS);
            return;
          }
        }
        FastSerializableDataSet DataSet = TH.DataSet;
        var td = TH.Definition;
        Dictionary<PrimaryKey, PrimaryKey> KeysToValidRows = new Dictionary<PrimaryKey, PrimaryKey>(TH.KeysToValidRows);
        Dictionary<string, Hashtable> subEntries = TH.NeededSubTableEntriesDictionary();
        Dictionary<PrimaryKey, PrimaryKey> KeysToNeededTableRows = TH.NeededPrimaryKeys(subEntries);
        StringBuilder ConditionSb = new StringBuilder();
        Int32 n = 1;
        // Example: entries A with {1, 2} and B with {5} give "(A IN(1,2)) OR (B IN(5))". An entry
        // with no values is skipped, and if all are empty the condition is an empty string. n only
        // decides whether " OR " is needed.
        foreach(KeyValuePair<string, Hashtable> keyValue in subEntries) {
          if(keyValue.Value.Count > 0) {
            if(n++ > 1) ConditionSb.Append(" OR ");
            ConditionSb.Append('(').Append(keyValue.Key).Append(" IN(");
            foreach(DictionaryEntry deValue in keyValue.Value) {
              ConditionSb.Append(deValue.Value).Append(',');
            }
            // The comma left after the last value is overwritten with the closing bracket of IN,
            // and the next Append closes the outer bracket.
            ConditionSb[ConditionSb.Length - 1] = ')';
            ConditionSb.Append(')');
          }
        }
        RS.FillTable(TH.Table, TH, KeysToValidRows, KeysToNeededTableRows, ConditionSb.ToString());
        DataSet.Tables.Add(TH.Table);
        TH.isLoaded = true;
        foreach(TableHelper child in TH.Children) {
          RefreshChild(child, RS);
        }
        // Unlike FillChild, relations are created only after the whole subtree below this table
        // has been refreshed.
        TH.CreateRelations();
      }
      /// <summary>
      /// Flags the main node for TOP N before the normal loader-info walk.
      /// </summary>
      void ProvideTableInfoTopN(TableHelper TH, List<DataSetTableInfo> TableLoaderInfos, List<DataSetRelationInfo> TableRelationInfos, SORT Sorting) {
        TH.useTopN = true;
        ProvideTableInfo(TH, TableLoaderInfos, TableRelationInfos, Sorting);
      }
      /// <summary>
      /// Flags the main node for paging before the normal loader-info walk.
      /// </summary>
      static void ProvideTableInfoPaging(TableHelper TH, List<DataSetTableInfo> TableLoaderInfos, List<DataSetRelationInfo> TableRelationInfos, SORT Sorting) {
        TH.usePaging = false;
        List<object> parsObject = new List<object>();
        TH.usePaging = true;
        ProvideTableInfo(TH, TableLoaderInfos, TableRelationInfos, Sorting);
      }
      /// <summary>
      /// Describes the main table with a select whose condition is the placeholder {1}, and marks
      /// it loaded so its children pass the parent check.
      /// </summary>
      static void ProvideTableInfo(TableHelper TH, List<DataSetTableInfo> TableLoaderInfos, List<DataSetRelationInfo> TableRelationInfos, SORT Sorting) {
        TH.Sorting = Sorting == null ? new SORT() : Sorting;
        TableLoaderInfos.Add(new DataSetTableInfo(TH.Table, TH.CreateMainTableSelect("{1}")));
        TH.isLoaded = true;
        foreach(TreeNode Child in TH.Children) {
          ProvideTableInfoChild(((TableHelper)Child), TableLoaderInfos, TableRelationInfos);
        }
      }
      /// <summary>
      /// Describes one child after its parents, in the same order as FillChild. A sub-select text
      /// is stored as it is, without the restriction. Otherwise any text GetSubSelect still
      /// returned becomes the WHERE clause, and the restriction is stored separately in the table
      /// info. Relation infos go into TableRelationInfos instead of being created on DataTables.
      /// </summary>
      static void ProvideTableInfoChild(TableHelper TH, List<DataSetTableInfo> TableLoaderInfos, List<DataSetRelationInfo> TableRelationInfos) {
        if(TH.isLoaded) return;
        foreach(TreeNode Parent in TH.Parents) {
          if(!((TableHelper)Parent).isLoaded) {
            ProvideTableInfoChild(((TableHelper)Parent), TableLoaderInfos, TableRelationInfos);
            return;
          }
        }
        String Sql;
        var td = TH.Definition;
        StringBuilder myStringBuilder = new StringBuilder();
        myStringBuilder.Append(td.SelectCommand);
        String FieldNames;
        if(TH.GetSubSelect(out FieldNames, out Sql)) {
          myStringBuilder.Append(" WHERE ").Append(Sql);
          Sql = myStringBuilder.ToString();
          TableLoaderInfos.Add(new DataSetTableInfo(TH.Table, Sql));
        } else {
          if(!string.IsNullOrEmpty(Sql)) {
            myStringBuilder.Append(" WHERE ").Append(Sql);
          }
          Sql = myStringBuilder.ToString();
          TableLoaderInfos.Add(new DataSetTableInfo(TH.Table, Sql, (SqlConditionObject<Boolean>)TH.Definition.WhereRestriction));
        }
        TH.CreateRelations(TableRelationInfos);
        TH.isLoaded = true;
        foreach(TreeNode Child in TH.Children) {
          ProvideTableInfoChild(((TableHelper)Child), TableLoaderInfos, TableRelationInfos);
        }
      }
      sealed partial class TableHelper : TreeNode, DataBaseManager.IRefreshTableHelper {
        /// <summary>
        /// Links the nodes in Tables order, starting at the main table; BuildFillTree follows this
        /// chain to wire relations.
        /// </summary>
        public TableHelper Next = null;
        public TableDefinition Definition = null;
        /// <summary>
        /// Set by BuildFillTree for the child of a Choice relation when all choices are requested.
        /// </summary>
        public bool isChoice = false;
        public bool isMainTable = false;
        public IDbAccessHelpers Db = null;
        /// <summary>
        /// The DataSet that Fill and Refresh add Table to; null in trees built only for loader
        /// infos.
        /// </summary>
        public FastSerializableDataSet DataSet = null;
        public DataTable Table = null;
        /// <summary>
        /// Set by RefreshDataSet; lets CreateRelations add missing parent rows instead of failing.
        /// </summary>
        public bool isRefresh = false;
        /// <summary>
        /// Marks a node as done in the current walk; it must be cleared before the tree is walked
        /// again.
        /// </summary>
        public bool isLoaded = false;
        #region Einbringen der Unterabfragen
        String _SubSelect = null;
        String _SubSelectCondition = null;
        #endregion
        #region Steuerung mit anderen Zeilen in der FremdTabelle
        /// <summary>
        /// RowsPerPage is set by FillTopN and FillPaging, and PageOffset only by FillPaging.
        /// </summary>
        internal int RowsPerPage;
        internal int PageOffset;
        internal SORT Sorting;
        String _FROMClause;
        String _SELECTClause;
        TableFieldToFieldInfoDictionary _TF2FID = null;
        #endregion

        /// <summary>
        /// Adds one relation info for each parent relation of this table. For a reversed relation,
        /// this table becomes the parent and the listed parent table becomes the child, with the
        /// ordinals swapped to match.
        /// </summary>
        internal void CreateRelations(List<DataSetRelationInfo> TableRelationInfos) {
          for(int i = ParentRelationNames.Count, p = 0; p < i; p++) {
            DataTable _ParentTable = RelationParentTables[p].Table;
            int ParentKeyOrdinal = MyParentKeysOrdinal[p];
            int ChildKeyOrdinal = MyKeysOrdinal[p];
            DataSetRelationInfo d = NeedsReversedRelation[p]
                      ? new DataSetRelationInfo(ParentRelationNames[p],
                            (Table), _ParentTable, ChildKeyOrdinal, ParentKeyOrdinal)
                      : new DataSetRelationInfo(ParentRelationNames[p],
                            _ParentTable, (Table), ParentKeyOrdinal, ChildKeyOrdinal);
            TableRelationInfos.Add(d);
          }
        }
        /// <summary>
        /// Creates the relations to this table's parents on the actual DataTables. When error
        /// tracing is on, it reports any list whose count differs from ParentRelationNames.
        /// </summary>
        internal void CreateRelations() {
          int i = ParentRelationNames.Count;
          if(Loader.PublicTrace.TraceError) {
            Trace.WriteIf((i != MyParentKeysOrdinal.Count), "ParentRelationNames und ParentKeyOrdinals entsprechen sich nicht!", sTraceDataBaseManager);
            Trace.WriteIf((i != RelationParentTables.Count), "ParentRelationNames und RelationParentTables entsprechen sich nicht!", sTraceDataBaseManager);
            Trace.WriteIf((i != MyKeysOrdinal.Count), "ParentRelationNames und ChildKeyOrdinals entsprechen sich nicht!", sTraceDataBaseManager);
          }
          for(int p = 0; p < i; p++) {
            // Columns are looked up by ordinal, so the key ordinals must match the column order of
            // the filled table.
            DataColumn ChildColumn = Table.Columns[MyKeysOrdinal[p]];
            DataTable ParentTable = RelationParentTables[p].Table;
            bool NeedsReversedRelation = this.NeedsReversedRelation[p];
            DataColumn ParentColumn=ParentTable.Columns[MyParentKeysOrdinal[p]];
            String RelationName = ParentRelationNames[p];
            try {
              if(NeedsReversedRelation) {
                DbManager.CreateRelations(RelationName,ChildColumn.Table, ParentColumn.Table, ChildColumn.Ordinal, ParentColumn.Ordinal);
              } else {
                DbManager.CreateRelations(RelationName,ParentColumn.Table, ChildColumn.Table, ParentColumn.Ordinal, ChildColumn.Ordinal);
              }
            } catch(OKConstraintException cne) {
              if(isRefresh) {
                foreach(DataRow dr in cne.CreateNeededParentRows()) {
                  dr.RowError = "<MissingRefreshParent/>";
                  cne.ParentColumn.Table.Rows.Add(dr);
                  dr.AcceptChanges();
                }
                if(!cne.TryCreateConstraint()) {
                  throw;
                }
              } else {
                throw;
              }
            }
          }
        }
      }
    }
  }
}
