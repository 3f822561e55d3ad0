/*
 * Builds the SQL for loading a set of related tables and keeps the keys and rows needed to refresh
 * and update them. TableHelper objects are linked as nodes with parents and children and as a
 * chain through Next. Each helper collects key values from its related parent tables. It turns its
 * table definition's select command into SELECT and FROM parts and nests its parents' conditions
 * as IN sub-selects. For the main table it adds a paging or top-N sub-select. The WHERE text is
 * built in two string.Format passes that leave {0} to {3} placeholders for the condition, row
 * count and offset, and the result is cached. KitField records field and join state in three
 * nested string-keyed dictionaries. RowsForRefreshDictionary gathers rows by PrimaryKey and tears
 * everything down when its job count returns to zero; PrimaryKey reads Original values from
 * deleted rows and provides an ordering comparer.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Collections;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.DataBase;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using SimmoTech.Utils.Data;
using IxvoTia.OfficeKit.Data.Conditions.Sorting;
using IxvoTia.OfficeKit.Helpers;
using Regex = System.Text.RegularExpressions.Regex;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.LifetimeServices;
using IxvoTia.OfficeKit.Data.Conditions;
using DataSet = SimmoTech.Utils.Data.FastSerializableDataSet;
using DataTable = System.Data.DataTable;
using IxvoTia.OfficeKit.Remoting.Data;
using System.Collections.ObjectModel;

namespace IxvoTia.OfficeKit.DataBase
{
    public sealed partial class DataBaseManager
    : DataBaseManagerBase, IDataBaseManager
    {
        #region DataSetFactory
        protected sealed partial class DataSetFactory : DataSetFactoryBase
        {
            #region TableCreate-Sorting
            private sealed partial class TableHelper : TreeNode, IEnumerable, IRefreshTableHelper
            {
                #region TableHelper private Properties/Variables
                public List<string> ParentRelationNames = new List<string>();
                /// <summary>
                /// The methods below read RelationParentTables[a] together with MyKeys[a],
                /// MyParentsKeys[a] and MyParentKeysOrdinal[a], so these lists must be filled in
                /// step and must be at least as long as RelationParentTables.
                /// </summary>
                public List<TableHelper> RelationParentTables = new List<TableHelper>();
                public List<bool> NeedsReversedRelation = new List<bool>();

                /// <summary>
                /// MyParentsKeys is the column text selected from the parent in a sub-select,
                /// MyParentKeysOrdinal is the column index read from the parent's loaded rows, and
                /// MyKeys is the text on this side that is compared against them and used as a
                /// dictionary name.
                /// </summary>
                public List<string> MyParentsKeys = new List<string>();
                public List<int> MyParentKeysOrdinal = new List<int>();
                public List<string> MyKeys = new List<string>();
                public List<int> MyKeysOrdinal = new List<int>();
                #endregion

				/// <summary>
				/// Maps each requested key to itself and is used as a set; TypedTableKeysToINClause
				/// reads its keys, and the refresh interface hands out this same dictionary object
				/// as RequestedRefreshRows.
				/// </summary>
				public Dictionary<PrimaryKey, PrimaryKey> KeysToValidRows = new Dictionary<PrimaryKey, PrimaryKey>();

                #region NeededSubTableEntriesDictionary
                //erstellt ein Dict aufgrund der referenzierten Tailbles
                //die Hashtable wird mit den benötigten Keys gefüllt
                internal Dictionary<string, System.Collections.Hashtable> NeededSubTableEntriesDictionary()
                {
                    // For each MyKeys name, collects the distinct non-null values of the parent
                    // key column found in the related parent table's rows. Relations sharing a
                    // MyKeys name share one Hashtable, so their values are merged. Example: parent
                    // rows with key values 3, 3, DBNull and 8 give a Hashtable holding 3 and 8.
                    Dictionary<string, Hashtable> RV = new Dictionary<string, Hashtable>();
                    for (int a = 0; a < this.RelationParentTables.Count; a++)
                    {
                        string SubTableFullname = this.MyKeys[a];
                        Hashtable NeededKeys;
                        if (!RV.TryGetValue(SubTableFullname, out NeededKeys))
                        {
                            NeededKeys = new Hashtable();
                            RV.Add(SubTableFullname, NeededKeys);
                        }
                        System.Data.DataTable ParentTable = this.RelationParentTables[a].Table;
                        int Ordinal = this.MyParentKeysOrdinal[a];
                        foreach (System.Data.DataRow Row in ParentTable.Rows)
                        {
                            // Deleted rows are skipped; ADO.NET does not allow reading the current
                            // values of a deleted row.
                            if (Row.RowState == System.Data.DataRowState.Deleted)
                                continue;
                            object Key = Row[Ordinal];
                            if (Key == null || Key is System.DBNull)
                                continue;
                            // Using the value as both key and value drops duplicates while keeping
                            // the value itself for NeededPrimaryKeys to read.
                            NeededKeys[Key] = Key;
                        }
                    }
                    return RV;
                }
                #endregion

                #region TypedTableKeysToINClause
                /// <summary>
                /// Builds an IN condition on this table's primary-key select name from the first
                /// value of each key in KeysToValidRows, converted to text; any further key columns
                /// are not used. Example: keys 5 and 7 give the list "5", "7".
                /// </summary>
                internal sqlIN TypedTableKeysToINClause()
                {
                    List<string> Keys = new List<string>();
                    foreach (PrimaryKey Key in this.KeysToValidRows.Keys)
                    {
                        Keys.Add(Key[0].ToString());
                    }
                    return new sqlIN(this.Definition.GetPrimaryKeyFullNameSelect(), Keys);
                }
                #endregion

                /// <summary>
                /// Looks up the Hashtable that NeededSubTableEntriesDictionary stored under a name
                /// equal to this table's primary-key select name, and wraps each collected value in
                /// a one-value PrimaryKey mapped to itself. If there is no entry with that name,
                /// the result is empty.
                /// </summary>
                internal Dictionary<PrimaryKey, PrimaryKey> NeededPrimaryKeys(Dictionary<string, Hashtable> NeededRelationRowsQueries)
                {
                    Dictionary<PrimaryKey, PrimaryKey> RV = new Dictionary<PrimaryKey, PrimaryKey>();
                    string MyTableName = this.Definition.GetPrimaryKeyFullNameSelect();
                    Hashtable NeededChilds;
                    if (NeededRelationRowsQueries.TryGetValue(MyTableName, out NeededChilds))
                    {
                        foreach (object Key in NeededChilds.Values)
                        {
                            PrimaryKey NeededKey = new PrimaryKey(Key);
                            RV.Add(NeededKey, NeededKey);
                        }
                    }
                    return RV;
                }

                /// <summary>
                /// Paging means that both RowsPerPage and PageOffset are non-zero. Setting paging
                /// on stores -1 in both as a marker that still satisfies the getter, and setting it
                /// off sets both to zero. Example: 20 rows at offset 40 is paging, 20 rows at
                /// offset 0 is top-N, and 0 rows is neither.
                /// </summary>
                internal bool usePaging
                {
                    get
                    {
                        return this.RowsPerPage != 0 && this.PageOffset != 0;
                    }
                    set
                    {
                        // Returning early keeps existing counts: turning paging on when it is
                        // already on does not overwrite real values with -1, and turning it off
                        // while in top-N mode leaves top-N untouched.
                        if (this.usePaging == value)
                            return;
                        if (!value)
                            this.PageOffset = this.RowsPerPage = 0;
                        else
                            this.PageOffset = this.RowsPerPage = -1;
                    }
                }

                /// <summary>
                /// Top-N means a non-zero RowsPerPage with PageOffset 0, so it never overlaps with
                /// paging. Switching it on sets RowsPerPage to the -1 marker, and switching it off
                /// sets both values to zero.
                /// </summary>
                internal bool useTopN
                {
                    get
                    {
                        return this.RowsPerPage != 0 && this.PageOffset == 0;
                    }
                    set
                    {
                        if (this.useTopN == value)
                            return;
                        if (value)
                        {
                            this.PageOffset = 0;
                            this.RowsPerPage = -1;
                        }
                        else
                            this.PageOffset = this.RowsPerPage = 0;
                    }
                }

                /// <summary>
                /// Gives the row count as text to put into the SQL, or the placeholder {2} when
                /// PageOffset is not positive, which covers top-N mode and the -1 markers. The
                /// placeholder is left for a later string.Format pass. Example: RowsPerPage 20 with
                /// PageOffset 40 gives "20"; with PageOffset 0 it gives "{2}".
                /// </summary>
                internal string RowsPerPageString
                {
                    get
                    {
                        if (this.PageOffset <= 0)
                            return "{2}";
                        return this.RowsPerPage.ToString();
                    }
                }

                /// <summary>
                /// The same rule applies to the offset: a positive PageOffset is written as text,
                /// and otherwise the placeholder {3} is kept for a later format pass.
                /// </summary>
                internal string PageOffsetString
                {
                    get
                    {
                        if (this.PageOffset <= 0)
                            return "{3}";
                        return this.PageOffset.ToString();
                    }
                }

                #region CreateMainTableSelect
                /// <summary>
                /// Builds the full SELECT. The condition format from GetSubSelect is formatted with
                /// {0} kept as a literal placeholder, {1} replaced by ConditionString, and {2} and
                /// {3} replaced by the row-count and offset strings, which may themselves still be
                /// placeholders. The sort is rendered after formatting, so its text does not go
                /// through format parsing.
                /// </summary>
                internal string CreateMainTableSelect(string ConditionString)
                {
                    string ConditionFormat;
                    string SubSelects;
                    this.GetSubSelect(out SubSelects, out ConditionFormat);

                    StringBuilder Sb = new StringBuilder();

                    // Example: a main table without relation parents, in top-N mode and without
                    // sorting, gets "K IN (SELECT TOP {2} K FROM F WHERE cond ORDER BY K ASC)",
                    // where K is the key select name and F the FROM part; {2} is still left to be
                    // filled.
                    Sb.Append("SELECT ")
                        .Append(this.GetSelectClause())
                        .Append(" FROM ")
                        .Append(this.GetFROMClause())
                        .Append(" WHERE ")
                        .AppendFormat(ConditionFormat, "{0}", ConditionString, this.RowsPerPageString, this.PageOffsetString);
                    this.Sorting.RenderIncludingORDERBY<WHERE_RenderingAttribute>(Sb, false, null);

                    return Sb.ToString();
                }
                #endregion

                #region GetSubSelect
                /// <summary>
                /// Returns false and no sub-select when the table is a choice table or has no
                /// relation parents. Its condition is then the main-table format for the main
                /// table, or the bare placeholder {0} for any other table. Otherwise it builds,
                /// once, an OR of one IN sub-select per relation parent, each wrapping that
                /// parent's own condition, and caches the result.
                /// </summary>
                public bool GetSubSelect(out string SubSelects, out string Condition)
                {
                    if (this.isChoice || RelationParentTables.Count == 0)
                    {
                        if (this.isMainTable)
                        {
                            Condition = this.CreateMainTableConditionFormat();
                        }
                        else
                        {
                            Condition = "{0}";
                        }
                        SubSelects = null;
                        return false;
                    }
                    // Cached text is reused, so later changes to relations, paging or sorting do
                    // not change it unless these fields are reset.
                    if (_SubSelect != null)
                    {
                        SubSelects = _SubSelect;
                        Condition = _SubSelectCondition;
                        return true;
                    }

                    StringBuilder Subselects = new StringBuilder();
                    StringBuilder Condition_SB = new StringBuilder();

                    for (int a = 0; a < RelationParentTables.Count; a++)
                    {
                        TableHelper SubTable = RelationParentTables[a];
                        string ParentConditionFormat;
                        string ParentSubSelect;
                        // Recurses up the relation parents. RelationParentTables must not lead
                        // back to this helper, because this recursion has no guard of its own. A
                        // parent without relations contributes its main-table format or {0}, so
                        // its placeholders carry into this condition.
                        SubTable.GetSubSelect(out ParentSubSelect, out ParentConditionFormat);

                        // Example: two parents give "(K1 IN (SELECT P1 FROM F1 WHERE c1)) OR (K2
                        // IN (SELECT P2 FROM F2 WHERE c2))", so a row qualifies if it matches any
                        // one parent.
                        if (Condition_SB.Length > 0)
                        {
                            Condition_SB.Append(" OR ");
                        }
                        Condition_SB.Append('(')
                            .Append(this.MyKeys[a])
                            .Append(" IN (SELECT ")
                            .Append(this.MyParentsKeys[a])
                            .Append(" FROM ")
                            .Append(SubTable.GetFROMClause())
                            .Append(" WHERE ")
                            .Append(ParentConditionFormat)
                            .Append("))");
                    }
                    Condition = _SubSelectCondition = Condition_SB.ToString();
                    SubSelects = _SubSelect = Subselects.ToString();
                    return true;
                }
                #endregion

                #region CreateMainTableConditionFormat
                /// <summary>
                /// Produces the main table's WHERE format, with {1} for the caller's condition, {2}
                /// for the row count and {3} for the offset, and caches it in _SubSelectCondition.
                /// In paging mode the inner query takes the first {3} keys in inverted sort order,
                /// and the outer query takes {2} of those in normal order. In top-N mode a single
                /// sub-select takes the first {2} keys. Otherwise the format is just {1}, which is
                /// not cached.
                /// </summary>
                public string CreateMainTableConditionFormat()
                {
                    string Format;
                    if (usePaging)
                    {
                        if (this._SubSelectCondition != null)
                        {
                            Format = _SubSelectCondition;
                        }
                        else
                        {
                            StringBuilder ORDERBY = new StringBuilder();
                            // The templates write the ORDER BY keyword around this text
                            // themselves. An empty rendering selects the templates that sort by
                            // key only.
                            string ORDERBYString = ((SqlConditionObject)Sorting).Render<WHERE_RenderingAttribute>(ORDERBY, null, null).ToString();
                            string format;
                            string InvertedOrder;

                            if (ORDERBYString.Length > 0)
                            {
                                format =
                                "{0} IN" +
                                " (SELECT TOP {3} [{2}]" +
                                " FROM {1} WHERE [{2}] IN" +
                                " (SELECT TOP {4} {0} FROM {5} WHERE {6} ORDER BY {8}, {0} DESC)" +
                                " ORDER BY {7}, [{2}] ASC)";
                                // The builder is emptied so that the inverted rendering does not
                                // start with the normal one.
                                ORDERBY.Length = 0;
                                InvertedOrder = Sorting.RenderInverted<WHERE_RenderingAttribute>(ORDERBY, null, null).ToString();
                            }
                            else
                            {
                                format =
                                    "{0} IN" +
                                    " (SELECT TOP {3} [{2}]" +
                                    " FROM {1} WHERE [{2}] IN" +
                                    " (SELECT TOP {4} {0} FROM {5} WHERE {6} ORDER BY {0} DESC)" +
                                    " ORDER BY [{2}] ASC)";
                                InvertedOrder = string.Empty;
                            }
                            // First format pass: the key names, table name, FROM part and sort
                            // texts are filled in, while {2}, {3} and {1} are written back as
                            // placeholders. Example without sorting, with key select name K, key
                            // name Id, table T and FROM part F: "K IN (SELECT TOP {2} [Id] FROM T
                            // WHERE [Id] IN (SELECT TOP {3} K FROM F WHERE {1} ORDER BY K DESC)
                            // ORDER BY [Id] ASC)".
                            this._SubSelectCondition = Format = string.Format(format, new object[]{Definition.GetPrimaryKeyFullNameSelect()
										,Definition.TableName	//Main table name
										,Definition.GetPrimaryKeyName()
										,"{2}"
										,"{3}"
										,GetFROMClause()
                                        ,"{1}"
										,ORDERBYString
                                        ,InvertedOrder
										});
                        }
                    }
                    else
                        if (useTopN)
                    {
                        if (this._SubSelectCondition != null)
                        {
                            Format = _SubSelectCondition;
                        }
                        else
                        {
                            StringBuilder ORDERBY = new StringBuilder();
                            string ORDERBYString = ((SqlConditionObject)Sorting).Render<WHERE_RenderingAttribute>(ORDERBY, null, null).ToString();
                            string format;

                            if (ORDERBYString.Length > 0)
                            {
                                format =
                                "{0} IN" +
                                " (SELECT TOP {1} {0} FROM {2} WHERE {3} ORDER BY {5})";
                            }
                            else
                            {
                                format =
                                    "{0} IN" +
                                    " (SELECT TOP {1} {0} FROM {2} WHERE {3} ORDER BY {0} ASC)";

                            }
                            // This is the same two-pass scheme for top-N: the key name, FROM part
                            // and sort are filled in now, while {2} and {1} stay behind for the
                            // row count and the caller's condition.
                            this._SubSelectCondition = Format = string.Format(format, new object[]{Definition.GetPrimaryKeyFullNameSelect()
							    ,"{2}"
							    ,GetFROMClause()
							    ,"{1}"
							    ,"{0}"
							    ,ORDERBYString
							    });
                        }
                    }
                    else Format = "{1}";
                    return Format;
                }
                #endregion

                #region GetFROMClause
                /// <summary>
                /// Both clause getters split the select command on first use and return the cached
                /// parts afterwards. Both test _FROMClause because CreateClauses sets the two
                /// fields together.
                /// </summary>
                internal string GetFROMClause()
                {
                    if (this._FROMClause == null)
                    {
                        CreateClauses();
                    }
                    return _FROMClause;
                }
                #endregion

                #region GetSelectClause
                internal string GetSelectClause()
                {
                    if (this._FROMClause == null)
                    {
                        CreateClauses();
                    }
                    return _SELECTClause;
                }
                #endregion

                #region CreateClauses
                /// <summary>
                /// Splits the command at the first "FROM ". The FROM part starts 5 characters
                /// later, and the select list skips the leading 7 characters and drops the one
                /// character before FROM. Example: "SELECT a, b FROM T" has FROM at index 12, which
                /// gives the select list "a, b" and the FROM part "T". If "FROM " is missing,
                /// IndexOf returns -1 and the select-list Substring throws.
                /// </summary>
                private void CreateClauses()
                {
                    int FROM_start_Pos = Definition.SelectCommand.IndexOf("FROM ");
                    _FROMClause = Definition.SelectCommand.Substring(FROM_start_Pos + 5);
                    _SELECTClause = Definition.SelectCommand.Substring(7, FROM_start_Pos - 8);
                }
                #endregion

                /// <summary>
                /// Enumerates the whole chain of helpers linked by Next, starting from the root
                /// reached through first parents, not just this helper.
                /// </summary>
                public IEnumerator GetEnumerator()
                {
                    return new Enumerator(this);
                }

                /// <summary>
                /// These explicit members give refresh code that only knows IRefreshTableHelper
                /// access to the helper's table, requested keys, load flag, definition and role
                /// flags.
                /// </summary>
                DataTable IRefreshTableHelper.RefreshTable
                {
                    get
                    {
                        return this.Table;
                    }
                    set
                    {
                        this.Table = value;
                    }
                }

                Dictionary<PrimaryKey, PrimaryKey> IRefreshTableHelper.RequestedRefreshRows
                {
                    get { return this.KeysToValidRows; }
                }

                bool IRefreshTableHelper.isLoaded
                {
                    get
                    {
                        return this.isLoaded;
                    }
                    set
                    {
                        this.isLoaded = value;
                    }
                }

                TableDefinition IRefreshTableHelper.TableDefinition
                {
                    get { return this.Definition; }
                }

                bool IRefreshTableHelper.isChoice
                {
                    get { return this.isChoice; }
                }

                bool IRefreshTableHelper.isMainTable
                {
                    get { return this.isMainTable; }
                }

                #region TF2FID
                public TableFieldToFieldInfoDictionary TF2FID
                {
                    get { return this._TF2FID; }
                    set { this._TF2FID = value; }
                }
                #endregion

                /// <summary>
                /// Shows the definition, the parent and child counts, the role flags and the load
                /// state; Children.Count is argument {1} and Parents.Count is argument {2}, which
                /// matches the labels.
                /// </summary>
                public override string ToString()
                {
                    return string.Format("{0}: Parents:{2} Children:{1} Main:{3}, Choice:{4} - {5}",
                        new object[]{Definition,Children.Count,Parents.Count,isMainTable,isChoice
						 ,isLoaded?"loaded":"pending"});
                }

                /// <summary>
                /// Empties and drops every list and reference so the helpers can be collected.
                /// After this call the list fields are null, so the helper must not be used again
                /// and Destroy must run only once.
                /// </summary>
                public void Destroy()
                {
                    DataSet = null;
                    Db = null;
                    Definition = null;
                    KeysToValidRows.Clear();
                    KeysToValidRows = null;
                    MyKeys.Clear();
                    MyKeys = null;
                    MyKeysOrdinal.Clear();
                    MyKeysOrdinal = null;
                    MyParentKeysOrdinal.Clear();
                    MyParentKeysOrdinal = null;
                    MyParentsKeys.Clear();
                    MyParentsKeys = null;
                    NeedsReversedRelation.Clear();
                    NeedsReversedRelation = null;
                    ParentRelationNames.Clear();
                    ParentRelationNames = null;
                    RelationParentTables.Clear();
                    RelationParentTables = null;
                    Table = null;
                    Parents.Clear();
                    Parents = null;
                    Children.Clear();
                    Children = null;
                    if (TF2FID != null)
                    {
                        TF2FID.Clear();
                    }
                    TF2FID = null;
                    // Because the call continues along Next, calling Destroy on the first helper
                    // of the chain tears down the entire chain.
                    if (Next != null)
                    {
                        Next.Destroy();
                        Next = null;
                    }
                }

                #region Enumerator
                /// <summary>
                /// Walks up the first-parent links from the owner to a root, then yields that root
                /// and each helper after it through Next.
                /// </summary>
                private sealed class Enumerator : IEnumerator
                {
                    private TableHelper Start;
                    private TableHelper _Current;

                    public Enumerator(TableHelper Owner)
                    {
                        TableHelper Child = Owner;
                        // Only Parents[0] is followed at each level. Coming back to the owner
                        // means the first-parent links loop through it, and that is reported as an
                        // exception.
                        while (Child.Parents.Count > 0)
                        {
                            Child = Child.Parents[0] as TableHelper;
                            if (Child == Owner)
                                throw new Exception("Zirkulär aufgebauter DataTable-Tree!");
                        }
                        _Current = null;
                        Start = Child;
                    }

                    public object Current
                    {
                        get
                        {
                            return _Current;
                        }
                    }

                    /// <summary>
                    /// The first call yields Start, and later calls follow Next until it is null.
                    /// Reset returns to the position before Start.
                    /// </summary>
                    public bool MoveNext()
                    {
                        if (_Current == null)
                        {
                            _Current = Start;
                            return _Current != null;
                        }
                        if (_Current.Next != null)
                        {
                            _Current = _Current.Next;
                            return true;
                        }
                        return false;
                    }

                    public void Reset()
                    {
                        _Current = null;
                    }
                }
                #endregion
            }

            /// <summary>
            /// A graph node with collections of parents and children, so a node can have several
            /// parents.
            /// </summary>
            internal class TreeNode
            {
                public TreeNodeCollection Parents;
                public TreeNodeCollection Children;

                #region isNotInCircularConnection
                /// <summary>
                /// Jeder Node ist nur einmal ein Ancestor.
                /// </summary>
                public static bool isNotInCircularConnection(TreeNode Node)
                {
                    // A node lies on a cycle exactly when it is its own ancestor, so this returns
                    // true only when no path over parents leads back to the node.
                    return !Node.IsAncestorOf(Node);
                }
                #endregion

                /// <summary>
                /// Tests whether this node can be reached by going upward from Node over parent
                /// links, using a fresh visited set for each query. Example: if A is the parent of
                /// B and B the parent of C, then A.IsAncestorOf(C) checks B, then B's parent A, and
                /// returns true.
                /// </summary>
                public bool IsAncestorOf(TreeNode Node)
                {
                    return IsAncestorOf(Node, new Dictionary<TreeNode, object>());
                }

                private bool IsAncestorOf(TreeNode Node, Dictionary<TreeNode, object> Visited)
                {
                    // Every parent of a node is searched; each node is visited only once.
                    foreach (TreeNode ParentNode in Node.Parents)
                    {
                        if (ParentNode == this)
                            return true;
                        if (Visited.ContainsKey(ParentNode))
                            continue;
                        Visited.Add(ParentNode, null);
                        if (IsAncestorOf(ParentNode, Visited))
                            return true;
                    }
                    return false;
                }

                public TreeNode()
                {
                    Parents = new TreeNodeCollection();
                    Children = new TreeNodeCollection();
                }

                public sealed class TreeNodeCollection : Collection<TreeNode>
                {
                }
            }
            #endregion


            private delegate void CreateTreeConnection();
        }
        #endregion

        #region RefreshHelper classes
        #region TableFieldToFieldInfoDictionary
        /// <summary>
        /// Three nested string-keyed levels that end in KitField: this outer level maps to
        /// alias-level dictionaries, and those map to field-level dictionaries.
        /// </summary>
        protected sealed class TableFieldToFieldInfoDictionary : Dictionary<string, TableAliasFieldToFieldInfoDictionary>
        {
            public override string ToString()
            {
                return null;
            }
        }
        #endregion

        #region TableAliasFieldToFieldInfoDictionary
        protected sealed class TableAliasFieldToFieldInfoDictionary : Dictionary<string, FieldToFieldInfoDictionary>
        {
            public override string ToString()
            {
                return null;
            }
        }
        #endregion

        #region FieldToFieldInfoDictionary
        protected sealed class FieldToFieldInfoDictionary : Dictionary<string, KitField>
        {
            public override string ToString()
            {
                return null;
            }
        }
        #endregion

        #region KitField
        /// <summary>
        /// Field information: an alias, a join condition and a join field name as text, a link to
        /// the joined KitField, and an ordinal where -1 means the field is not selected.
        /// </summary>
        protected sealed class KitField
        {
            #region Immutable (user set)

            private string alias;
            private string joincondition;
            private string joinconditionalias;
            private string joinfieldname;
            private KitField joinfield;

            /// <summary>
            /// The text members start as empty strings rather than null; the join link starts as
            /// null and the ordinal as -1.
            /// </summary>
            public KitField()
            {
                this.alias = String.Empty;
                joincondition = String.Empty;
                joinconditionalias = String.Empty;
                joinfieldname = String.Empty;
            }

            public string Alias
            {
                get
                {
                    return this.alias;
                }
                set
                {
                    this.alias = value;
                }
            }


            public string JoinCondition
            {
                get
                {
                    return this.joincondition;
                }
                set
                {
                    this.joincondition = value;
                }
            }

            public string JoinConditionAlias
            {
                get
                {
                    return this.joinconditionalias;
                }
                set
                {
                    this.joinconditionalias = value;
                }
            }

            /// <summary>
            /// Reads and writes the ordinal of the linked join field, not any value of this object.
            /// JoinFieldInfo must be set first, or this throws NullReferenceException.
            /// </summary>
            public int Joinfield
            {
                get
                {
                    return this.joinfield.ordinal;
                }
                set
                {
                    this.joinfield.ordinal = value;
                }
            }

            public string JoinfieldName
            {
                get
                {
                    return this.joinfieldname;
                }
                set
                {
                    this.joinfieldname = value;
                }
            }

            public KitField JoinFieldInfo
            {
                get
                {
                    return this.joinfield;
                }
                set
                {
                    this.joinfield = value;
                }

            }


            #endregion

            #region Mutable

            private int ordinal = -1;

            public int Ordinal
            {
                get
                {
                    return this.ordinal;
                }
                set
                {
                    this.ordinal = value;
                }
            }
            #endregion

            #region ObjectStates
            /// <summary>
            /// A field counts as selected once it has an ordinal of zero or more.
            /// </summary>
            internal bool IsSelected
            {
                get
                {
                    return this.ordinal >= 0;
                }
            }

            /// <summary>
            /// Specifies whether the field is used to verify/know whether a child row exists
            /// </summary>
            internal bool IsChildJoinKey
            {
                get
                {
                    return joinfield != null;
                }
            }

            /// <summary>
            /// Both ends must be selected. IsChildJoinKey is tested first, so joinfield is
            /// dereferenced only when it is set. Example: an ordinal of 3 here and -1 on the join
            /// field gives false here, but true for CanJoinBeVerified, which needs only one end.
            /// </summary>
            internal bool IsJoinInfoAvailable
            {
                get
                {
                    return IsChildJoinKey && IsSelected && joinfield.IsSelected;
                }
            }

            internal bool CanJoinBeVerified
            {
                get
                {
                    return IsChildJoinKey && (IsSelected || joinfield.IsSelected);
                }
            }
            #endregion
        }
        #endregion
        #endregion

        #region ClientSpecificJob
        /// <summary>
        /// Base class for jobs that need the database access helpers; it only stores the
        /// IDbAccessHelpers it was given, for use by derived classes.
        /// </summary>
        private class ClientSpecificJob
        {
            protected IDbAccessHelpers Db;

            internal ClientSpecificJob(IDbAccessHelpers Db)
            {
                this.Db = Db;
            }
        }
        #endregion

        #region RowsForRefreshDictionary
        /// <summary>
        /// Maps a string key to primary keys and each key to the rows waiting for refresh; the job
        /// counter at the end decides when the whole structure is torn down.
        /// </summary>
        protected sealed class RowsForRefreshDictionary : Dictionary<string, Dictionary<PrimaryKey, List<DataRow>>>
        {
            /// <summary>
            /// Merges another dictionary into this one. Row lists under the same outer and inner
            /// key are appended, duplicates included. Entries that are missing here take over the
            /// other dictionary's inner dictionary or list object itself, so later changes to those
            /// objects also show up here.
            /// </summary>
            internal void AddMerge(RowsForRefreshDictionary XtraRefreshes)
            {
                foreach (System.Collections.Generic.KeyValuePair<string, Dictionary<PrimaryKey, List<DataRow>>> Kvp in XtraRefreshes)
                {
                    Dictionary<PrimaryKey, List<DataRow>> LocalRow2RefreshingKeys;
                    if (this.TryGetValue(Kvp.Key, out LocalRow2RefreshingKeys))
                    {
                        foreach (System.Collections.Generic.KeyValuePair<PrimaryKey, List<DataRow>> innerKvp in Kvp.Value)
                        {
                            List<DataRow> LocalRefreshingKeys;
                            if (LocalRow2RefreshingKeys.TryGetValue(innerKvp.Key, out LocalRefreshingKeys))
                            {
                                LocalRefreshingKeys.AddRange(innerKvp.Value);
                            }
                            else
                            {
                                LocalRow2RefreshingKeys[innerKvp.Key] = innerKvp.Value;
                            }
                        }
                    }
                    else
                    {
                        this[Kvp.Key] = Kvp.Value;
                    }
                }
            }

            /// <summary>
            /// Under a lock on the dictionary, this empties every row list and inner dictionary and
            /// remembers each distinct UpdateDataTable that owned a listed row. It then destroys
            /// the primary keys, cleans each remembered table once with DataSetHelpers.CleanDT, and
            /// clears itself.
            /// </summary>
            internal void Destroy()
            {
                lock (this)
                {
                    var ProcessedTables = new Dictionary<DataTable, object>();
                    foreach (System.Collections.Generic.KeyValuePair<string, Dictionary<PrimaryKey, List<DataRow>>> TableMachingKVP in this)
                    {
                        if (TableMachingKVP.Value == null)
                            continue;
                        // Keys are collected on a stack and destroyed only after their inner
                        // dictionary has been cleared.
                        Stack<PrimaryKey> KeyStack = new Stack<PrimaryKey>();
                        foreach (System.Collections.Generic.KeyValuePair<PrimaryKey, List<DataRow>> kvp in TableMachingKVP.Value)
                        {
                            if (kvp.Value != null)
                            {
                                foreach (DataRow Row in kvp.Value)
                                {
                                    // Only tables of type UpdateDataTable are passed to the
                                    // cleaning step, and the dictionary holds each table once even
                                    // when many rows share it.
                                    if ((Row.Table is UpdateDataTable) && !ProcessedTables.ContainsKey(Row.Table))
                                        ProcessedTables.Add(Row.Table, null);
                                }
                                KeyStack.Push(kvp.Key);
                                kvp.Value.Clear();
                            }
                        }
                        TableMachingKVP.Value.Clear();
                        while (KeyStack.Count > 0)
                            KeyStack.Pop().Destroy();
                    }
                    foreach (DataTable Table in ProcessedTables.Keys)
                        DataSetHelpers.CleanDT(Table);
                    ProcessedTables.Clear();
                    this.Clear();
                }
            }

            #region Total result
            /// <summary>
            /// Jede Schicht zählt ihre Umschaltungen und drückt sich wenn sie den entgültigen Zustand erreicht hat
            /// </summary>
            volatile int JobCount;

            /// <summary>
            /// Each registered job must be matched by exactly one JobDestroy call, and the call
            /// that brings the count to zero runs Destroy on its own thread. Example: two
            /// RegisterJob calls followed by two JobDestroy calls destroy the dictionary on the
            /// second call. Extra JobDestroy calls push the count below zero and do not run
            /// Destroy.
            /// </summary>
            internal void RegisterJob()
            {
                // The count is changed atomically, so jobs may register or finish from several
                // threads at the same time.
                System.Threading.Interlocked.Increment(ref JobCount);
            }

            internal void JobDestroy()
            {
                // Decrement returns the new value, so only one caller sees zero for each drop to
                // zero.
                int Remaining = System.Threading.Interlocked.Decrement(ref JobCount);
                if (Remaining == 0)
                    this.Destroy();
            }
            #endregion
        }
        #endregion

        #region UpdateDataTable
        /// <summary>
        /// A DataTable whose rows are built as UpdateDataRow, so each row it builds carries the
        /// join-state fields.
        /// </summary>
        internal sealed class UpdateDataTable : DataTable
        {
            #region Constructors
            public UpdateDataTable()
            {
            }
            public UpdateDataTable(string tableName)
                : base(tableName)
            {
            }
            public UpdateDataTable(string tableName, string tableNamespace)
                : base(tableName, tableNamespace)
            {
            }
            /// <summary>
            /// Serialization constructor; it passes the data to the base class so the table can be
            /// deserialized.
            /// </summary>
            public UpdateDataTable(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
                : base(info, context)
            {
            }
            #endregion

            /// <summary>
            /// Tells DataTable which row type it holds; this must match the type that
            /// NewRowFromBuilder creates.
            /// </summary>
            protected override Type GetRowType()
            {
                return typeof(UpdateDataRow);
            }

            // needed to avoid calls of DataRow's standard constructor with the right protection
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new UpdateDataRow(builder);
            }
        }
        #endregion

        #region UpdateDataRow
        /// <summary>
        ///		Erweiterungen gegenüber des normalen DataRow:
        ///		<para>
        ///		Für Updatezecke kan in einem Join der MainTable der ursprüngliche 
        ///		DataRowState einer Joiniertabelle gespeichert werden (JoinMainTable_DataRowState)
        ///		</para>
        /// </summary>
        internal sealed class UpdateDataRow : DataRow
        {
            /// <summary>
            /// Marks a row taken from a joined table; only such rows keep a separate join state.
            /// </summary>
            internal bool FromJoinedTable;
            private DataRowState _JoinMainTable_DataRowState = DataRowState.Unchanged;

            public UpdateDataRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            /// <summary>
            /// For ordinary rows this returns the real RowState and ignores writes. For
            /// joined-table rows it returns the stored state, which starts as Unchanged.
            /// FromJoinedTable must therefore be set before the state is assigned, or the value is
            /// lost.
            /// </summary>
            internal DataRowState JoinMainTable_DataRowState
            {
                get
                {
                    if (!this.FromJoinedTable)
                        return this.RowState;
                    return this._JoinMainTable_DataRowState;
                }
                set
                {
                    if (this.FromJoinedTable)
                        this._JoinMainTable_DataRowState = value;
                }
            }
        }
        #endregion

        #region PrimaryKey
        /// <summary>
        /// A key made of one or more column values, with lazily computed type information, an
        /// ordering comparer and, optionally, the primary keys of rows grouped under a main-table
        /// key.
        /// </summary>
        protected sealed class PrimaryKey : ArrayKey
        {
            private Type[] _Types;

            private static System.Collections.Generic.IComparer<PrimaryKey> _Comparer;
            private Dictionary<ArrayKey, List<PrimaryKey>> MainTableInfos;

            public PrimaryKey(object KeyValue)
                : base(new object[] { KeyValue })
            {
            }

            /// <summary>
            /// Takes the single value of the join column and records the row's own primary key
            /// under MainTableKey. Deleted rows are read through their Original version, because
            /// ADO.NET does not allow reading their current values.
            /// </summary>
            public PrimaryKey(DataRow Row, DataColumn JoinTableKeyColumn, ArrayKey MainTableKey)
            {
                this.Keys = new object[1];
                if (Row.RowState == DataRowState.Deleted)
                    Keys[0] = Row[JoinTableKeyColumn, DataRowVersion.Original];
                else
                    Keys[0] = Row[JoinTableKeyColumn];
                AddMainTableInfo(Row, MainTableKey);
            }

            /// <summary>
            /// Builds the key from the columns that DbManager.EnsurePrimaryKey returns for the
            /// row's table, in that order, and again reads Original values for deleted rows.
            /// </summary>
            public PrimaryKey(DataRow Row)
            {
                DataColumn[] PKColumns = DbManager.EnsurePrimaryKey(Row.Table, false);
                this.Keys = new object[PKColumns.Length];
                if (Row.RowState == DataRowState.Deleted)
                    for (int a = 0; a < PKColumns.Length; a++)
                    {
                        this.Keys[a] = Row[PKColumns[a], DataRowVersion.Original];
                    }
                else
                    for (int a = 0; a < PKColumns.Length; a++)
                    {
                        this.Keys[a] = Row[PKColumns[a]];
                    }
            }

            /// <summary>
            /// Computed on first use and cached. A null key value makes GetType throw, and that
            /// exception is rethrown with its own message; DBNull values have a type and pass.
            /// </summary>
            public Type[] Types
            {
                get
                {
                    if (_Types == null)
                    {
                        try
                        {
                            this._Types = new Type[Keys.Length];
                            for (int a = 0; a < _Types.Length; a++)
                            {
                                _Types[a] = Keys[a].GetType();
                            }
                        }
                        catch (NullReferenceException)
                        {
                            throw new NullReferenceException("PrimaryKey Werte dürfen niemals null sein!");
                        }
                    }
                    return _Types;
                }
            }

            public object this[int index]
            {
                get
                {
                    return Keys[index];
                }
            }

            public int KeysCount
            {
                get
                {
                    return Keys.Length;
                }
            }

            #region Comparer<PrimaryKey>
            /// <summary>
            /// Orders keys column by column over the shorter length, and the first non-zero result
            /// decides. If all shared columns are equal, the shorter key comes first.
            /// </summary>
            private sealed class PrimaryKeyComparer : System.Collections.Generic.IComparer<PrimaryKey>
            {
                public int Compare(PrimaryKey x, PrimaryKey y)
                {
                    // Types is read for both keys before comparing, so a null value in either key
                    // throws even when an earlier column would have decided the order.
                    Type[] xTypes = x.Types;
                    Type[] yTypes = y.Types;
                    int n = Math.Min(x.Keys.Length, y.Keys.Length);
                    int RV = 0;
                    for (int a = 0; a < n && RV == 0; a++)
                    {
                        //ArgumentException if parameters have not the same type = PrimaryKeys are incompatible Tables
                        if (xTypes[a] != yTypes[a])
                            throw new ArgumentException("PrimaryKeys are not of compatible Tables!");
                        // Values that implement IComparable use the invariant-culture comparer;
                        // other values are ordered by their hash codes. Example: (1,"a") against
                        // (1,"b") is equal on 1 and decided by "a" before "b"; (1) against (1,2)
                        // is equal on 1, so the shorter key comes first.
                        IComparable Compare = x.Keys[a] as IComparable;
                        if (Compare != null)
                        {
                            RV = System.Collections.Comparer.DefaultInvariant.Compare(Compare, y.Keys[a]);
                        }
                        else
                        {
                            RV = Comparer<int>.Default.Compare(x.Keys[a].GetHashCode(), y.Keys[a].GetHashCode());
                        }
                    }
                    if (RV != 0)
                        return RV;
                    return Comparer<Int32>.Default.Compare(x.Keys.Length, y.Keys.Length);
                }
            }

            /// <summary>
            /// Created on first access and shared after that.
            /// </summary>
            public static System.Collections.Generic.IComparer<PrimaryKey> Comparer
            {
                get
                {
                    if (_Comparer == null)
                    {
                        _Comparer = new PrimaryKeyComparer();
                    }
                    return _Comparer;
                }
            }

            #endregion

            #region AddMainTableInfo
            /// <summary>
            /// Groups the given row's own primary key under MainTableKey, creating the map and the
            /// list on first use. Contains relies on the key type's Equals, so a key that is
            /// already listed as equal is not added a second time.
            /// </summary>
            internal void AddMainTableInfo(DataRow dataRow, ArrayKey MainTableKey)
            {
                if (this.MainTableInfos == null)
                {
                    this.MainTableInfos = new Dictionary<ArrayKey, List<PrimaryKey>>();
                }
                List<PrimaryKey> KeysList;
                if (!this.MainTableInfos.TryGetValue(MainTableKey, out KeysList))
                {
                    KeysList = new List<PrimaryKey>();
                    MainTableInfos.Add(MainTableKey, KeysList);
                }
                PrimaryKey Key = new PrimaryKey(dataRow);
                if (!KeysList.Contains(Key))
                {
                    KeysList.Add(Key);
                }
            }
            #endregion

            #region Destroy
            /// <summary>
            /// Releases the key values, destroys every nested key in the main-table groups and
            /// empties their lists. After this the indexer, KeysCount and Types fail, because Keys
            /// is null.
            /// </summary>
            internal void Destroy()
            {
                this.Keys = null;
                if (this.MainTableInfos != null)
                {
                    foreach (KeyValuePair<ArrayKey, List<PrimaryKey>> Kvp in this.MainTableInfos)
                    {
                        foreach (PrimaryKey Key in Kvp.Value)
                        {
                            Key.Destroy();
                        }
                        Kvp.Value.Clear();
                    }
                }
                this.MainTableInfos = null;
                this._Types = null;
            }
            #endregion
        }
        #endregion
        #region TableCombinationKey
        /// <summary>
        /// A key whose elements are the TableForUpdate of each row info in list order, so the order
        /// of the list is part of the key.
        /// </summary>
        private sealed class TableCombinationKey : ArrayKey
        {
            public TableCombinationKey(List<RowUpdateInfo> RowsForMerge)
            {
                this.Keys = new object[RowsForMerge.Count];
                for (int a = 0; a < RowsForMerge.Count; a++)
                {
                    this.Keys[a] = RowsForMerge[a].TableForUpdate;
                }
            }
        }
        #endregion
        #region RowUpdateInfo
        private sealed class RowUpdateInfo
        {
            private DataRow _Row;
            private TableUpdateInfo _TableForUpdate;
            /// <summary>
            /// Groups update infos by the row's primary key, creating the list for a key on first
            /// use; one key can collect several infos.
            /// </summary>
            public static void AddToRowsForUpdate(Dictionary<PrimaryKey, List<RowUpdateInfo>> RowsForUpdate, DataRow Row, TableUpdateInfo TableForUpdate)
            {
                List<RowUpdateInfo> UpdateList;
                PrimaryKey key = new PrimaryKey(Row);
                if (!RowsForUpdate.TryGetValue(key, out UpdateList))
                {
                    UpdateList = new List<RowUpdateInfo>();
                    RowsForUpdate.Add(key, UpdateList);
                }
                UpdateList.Add(new RowUpdateInfo(Row, TableForUpdate));
            }

            public RowUpdateInfo(DataRow Row, TableUpdateInfo TableForUpdate)
            {
                this._Row = Row;
                this._TableForUpdate = TableForUpdate;
            }

            public DataRow Row
            {
                get
                {
                    return this._Row;
                }
            }

            public TableUpdateInfo TableForUpdate
            {
                get
                {
                    return this._TableForUpdate;
                }
            }
        }
        #endregion
        #region TableUpdateInfo
        private sealed partial class TableUpdateInfo
        {
            private DataTable _Table;
            private string _SqlSelect;
            private RequiredUpdateTypes _UpdateActions;

            #region AddToTablesForUpdate
            /// <summary>
            /// Calls the six-argument overload, passing the same DataTable for both of its table
            /// arguments.
            /// </summary>
            public static void AddToTablesForUpdate(Dictionary<string, TableUpdateInfoCollection> TablesForUpdate, LinkedList<TableUpdateInfoCollection> InsertSorting,
                DataTable Table, string SqlSelect, RequiredUpdateTypes UpdateActions)
            {
                AddToTablesForUpdate(TablesForUpdate, InsertSorting, Table, Table, SqlSelect, UpdateActions);
            }
            #endregion
        }
        #endregion
    }
}
