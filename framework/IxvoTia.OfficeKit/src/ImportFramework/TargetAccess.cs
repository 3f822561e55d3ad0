/*
 * Describes where imported data is written. TargetAccess is the contract for reading, writing and
 * describing a target data set. TargetTableInfo binds one target DataTable to an optional extra
 * ID, a mapping prefix and postfix and a RelatedRowAccess, and at construction asks a
 * ColumnPropsDef, StdColPropsDef by default, for one MappingColumnProps value per column. The
 * RelatedRowAccess subclasses find a main row's detail rows in whichever data set the row lives
 * in, caching relations per data set by name, and render the matching SQL JOIN clause.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Collections.Generic;
using SimmoTech.Utils.Data;
using System.Windows.Forms;
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.Shared;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.ImportFramework;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Data.Conditions.Logic;
using IxvoTia.OfficeKit.Data.Conditions.Compare;
using IxvoTia.OfficeKit.Data.Conditions.Objects;

namespace IxvoTia.OfficeKit.ImportFramework {
    public abstract class TargetAccess
    {
        public abstract FastSerializableDataSet GetEmptyTargetDataSet();
        public abstract bool WriteDataSetToTarget(FastSerializableDataSet TargetDataSet, DbManager.DbCallbackMessage[] Callbacks);
        public abstract Dictionary<string, string> GetAliasToDbFieldDictionary(DataTable TargetDataTable);
        public abstract FastSerializableDataSet GetTargetDataSet(IN<int> WHERE);
    }

    public sealed class TargetTableInfo {
        /// <summary>
        /// Every constructor forwards to the seven-argument one; this overload uses no extra ID, no
        /// related-row access, an empty prefix and postfix and default column properties.
        /// </summary>
        public TargetTableInfo(DataTable TargetTable) : this(TargetTable, (object)null, (DataColumn)null, string.Empty, string.Empty, (RelatedRowAccess)null, (ColumnPropsDef)null) { }
        public TargetTableInfo(DataTable TargetTable, string MappingPrefix, RelatedRowAccess DataAccess)
            : this(TargetTable, null, null, MappingPrefix, string.Empty, DataAccess, (ColumnPropsDef)null) { }
        public TargetTableInfo(DataTable TargetTable, object ExtraIDValue, DataColumn ExtraIDColumn, string MappingPrefix, string MappingPostfix, TargetTableInfo.RelatedRowAccess DataAccess)
            : this(TargetTable, ExtraIDValue, ExtraIDColumn, MappingPrefix, MappingPostfix, DataAccess, (ColumnPropsDef)null) { }
        public TargetTableInfo(DataTable TargetTable, ColumnPropsDef ColumnPropertyDefinitions): this(TargetTable, (object)null, (DataColumn)null, string.Empty, string.Empty, (RelatedRowAccess)null, ColumnPropertyDefinitions) { }
        public TargetTableInfo(DataTable TargetTable, string MappingPrefix, RelatedRowAccess DataAccess, ColumnPropsDef ColumnPropertyDefinitions)
            : this(TargetTable, (object)null, (DataColumn)null, MappingPrefix, string.Empty, DataAccess, ColumnPropertyDefinitions) { }
        public TargetTableInfo(DataTable TargetTable, object ExtraIDValue, DataColumn ExtraIDColumn, string MappingPrefix, string MappingPostfix, TargetTableInfo.RelatedRowAccess DataAccess, ColumnPropsDef ColumnPropertyDefinitions){
            this.TargetTable = TargetTable;
            this.ExtraIDValue = ExtraIDValue;
            this.ExtraIDColumn = ExtraIDColumn;
            this.MappingPrefix = MappingPrefix;
            this.MappingPostfix = MappingPostfix;
            this.DataAccess = DataAccess;

            if (ColumnPropertyDefinitions == null)
                ColumnPropertyDefinitions = new StdColPropsDef();
            // Runs last because CreatePropsArray reads TargetTable and DataAccess from this
            // instance, so both must already be set.
            ColumnProperties = ColumnPropertyDefinitions.CreatePropsArray(this);

        }
        public DataTable TargetTable{ get; private set; }
        public object ExtraIDValue { get; private set; }
        public DataColumn ExtraIDColumn { get; private set; }
        public string MappingPrefix { get; private set; }
        /// <summary>
        /// Alle Targetmappings bekommen diese Endung. Beispiele: sind _InsertVal und _UpdateVal_Unterschied
        /// </summary>
        public string MappingPostfix { get; private set; }
        public RelatedRowAccess DataAccess { get; private set; }
        /// <summary>
        /// One flag set per column of TargetTable, in column order, computed once at construction.
        /// </summary>
        public MappingColumnProps[] ColumnProperties { get; private set; }
        
        /// <summary>
        /// Lets a TargetTableInfo be passed where a DataTable is expected; a null info throws
        /// NullReferenceException here.
        /// </summary>
        public static implicit operator DataTable(TargetTableInfo TTInfo) {
            return TTInfo.TargetTable;
        }
        

        //*------ TargetData Interface --*
        public abstract class RelatedRowAccess {
            public abstract DataRow[] GetRows4MainRow(DataRow MainRow);
            /// <summary>
            /// Convenience overload that renders the JOIN into a new StringBuilder and returns its
            /// text.
            /// </summary>
            public string GetSQLJOIN2MainRow(DataBaseTypes DbType){
                return this.GetSQLJOIN2MainRow(DbType, new StringBuilder()).ToString();
            }
            public abstract StringBuilder GetSQLJOIN2MainRow(DataBaseTypes DbType, StringBuilder sb);
            /// <summary>
            /// CreatePropsArray gives every column for which this returns true no mapping flags at
            /// all.
            /// </summary>
            public abstract bool IsAccessRelationKey(DataColumn IDColumn);
        }

        public abstract class SimpleJOINRelatedRowAccess : TargetTableInfo.RelatedRowAccess {
            public SimpleJOINRelatedRowAccess(DBTABLE DbChildTable, SqlConditionObject<bool> JoinCondition, string JoinString){
                this.DbChildTable  = DbChildTable;
                this.JoinCondition = JoinCondition;
                this.JoinString    = JoinString;
            }
            protected DBTABLE DbChildTable{ get; private set; }
            protected SqlConditionObject<bool> JoinCondition { get; private set; }
            protected string JoinString { get; private set; }
            /// <summary>
            /// Appends a leading space, the join keyword, the child table, ON and the condition;
            /// e.g. JoinString "LEFT JOIN" gives " LEFT JOIN &lt;table&gt; ON &lt;condition&gt;".
            /// The same builder is returned for chaining.
            /// </summary>
            public override StringBuilder GetSQLJOIN2MainRow(DataBaseTypes DbType, StringBuilder sb) {
                List<object> LiteralObjectExtender = new List<object>(2);
                sb.Append(' ').Append(this.JoinString).Append(' ');
                DbAccessHelpers.RenderSqlConditionObject(DbType, sb, this.DbChildTable).Append(" ON " );
                DbAccessHelpers.RenderSqlCondition(DbType, sb, this.JoinCondition, LiteralObjectExtender);
                return sb;
            }
           
        }


        //*------ TargetData Interface --*

        public sealed class DirectDetailsAccess : SimpleJOINRelatedRowAccess
        {
            private DataRelation ChildRelation;
            /// <summary>
            /// Relation cache per data set, seeded with the relation's own data set; other data
            /// sets are resolved by relation name on first use.
            /// </summary>
            private Dictionary<FastSerializableDataSet, DataRelation> ChildRelations = new Dictionary<FastSerializableDataSet, DataRelation>();
            /// <summary>
            /// The JOIN condition equates the parent and child ID fields.
            /// </summary>
            public DirectDetailsAccess(DataRelation ChildRelation, string JoinString, DBTABLE DbChildTable, FULLYQUALIFIEDFIELD<int> DbParentIDField, FULLYQUALIFIEDFIELD<int> DbChildIDField)
                : base(DbChildTable, new EQUAL<int>(DbParentIDField, DbChildIDField), JoinString)
            {
                this.ChildRelation = ChildRelation;
                ChildRelations[(FastSerializableDataSet)ChildRelation.DataSet] = ChildRelation;
            }
            private DBTABLE DbChildTable;
            private EQUAL<int> JoinCondition;
            private string JoinString;
            public override DataRow[] GetRows4MainRow(DataRow MainRow)
            {
                DataRelation rel = this.GetChildRelationsForDataSet((FastSerializableDataSet)MainRow.Table.DataSet);
                // Child rows come from the relation of the row's own data set, so one access
                // object serves every data set that has a relation of the same name.
                return MainRow.GetChildRows(rel);
            }
            DataRelation GetChildRelationsForDataSet(FastSerializableDataSet DS)
            {
                DataRelation RetVal;
                if (!ChildRelations.TryGetValue(DS, out RetVal))
                {
                    // A data set seen for the first time is resolved by the relation name and
                    // remembered for later calls.
                    RetVal = DS.Relations[ChildRelation.RelationName];
                    ChildRelations.Add(DS, RetVal);
                }
                return RetVal;
            }
            public override bool IsAccessRelationKey(DataColumn IDColumn)
            {
                // Only the first child column of the relation counts as relation key.
                return this.ChildRelation.ChildColumns[0].Equals(IDColumn);
            }
        }
        /// <summary>
        /// Löscht immer die Details mit ExtraIDColumn und ExtraIDValue
        /// </summary>
        public sealed class DirectDetailsWithExtraIDAccess : SimpleJOINRelatedRowAccess
        {
            private Dictionary<FastSerializableDataSet, DataRelation> ChildRelations = new Dictionary<FastSerializableDataSet, DataRelation>();
            /// <summary>
            /// The JOIN condition requires both parent-child ID equality and the extra ID field to
            /// equal ExtraIDValue as a literal.
            /// </summary>
            public DirectDetailsWithExtraIDAccess(DataRelation ChildRelation, DataColumn ExtraIDColumn, int ExtraIDValue, string JoinString, DBTABLE DbChildTable, FULLYQUALIFIEDFIELD<int> DbParentIDField, FULLYQUALIFIEDFIELD<int> DbChildIDField, FULLYQUALIFIEDFIELD<int> DbExtraIDField)
                : base(DbChildTable, new AND(
                        new EQUAL<int>(DbParentIDField, DbChildIDField), 
                        new EQUAL<int>(DbExtraIDField, new LITERAL<int>(ExtraIDValue))), 
                       JoinString )
            {
                this.ExtraIDColumn = ExtraIDColumn;
                this.ExtraIDValue  = ExtraIDValue;
                this.ChildRelation = ChildRelation;
                ChildRelations[(FastSerializableDataSet)ChildRelation.DataSet] = ChildRelation;
            }
            private DataRelation ChildRelation;
            private DataColumn ExtraIDColumn;
            private int ExtraIDValue;
            public override DataRow[] GetRows4MainRow(DataRow MainRow)
            {
                DataRelation rel = this.GetChildRelationsForDataSet((FastSerializableDataSet)MainRow.Table.DataSet);
                // Filters the child table with the cached template, inserting the parent key
                // value; e.g. template "[MainID]={0} AND [Kind]=3" and parent value 42 give
                // "[MainID]=42 AND [Kind]=3". The value goes in as plain text without quotes.
                return rel.ChildTable.Select(string.Format(this.Select, MainRow[rel.ParentColumns[0]]));
            }
            DataRelation GetChildRelationsForDataSet(FastSerializableDataSet DS)
            {
                DataRelation RetVal;
                if (!ChildRelations.TryGetValue(DS, out RetVal))
                {
                    RetVal = DS.Relations[ChildRelation.RelationName];
                    ChildRelations.Add(DS, RetVal);
                }
                return RetVal;
            }
            public override bool IsAccessRelationKey(DataColumn IDColumn)
            {
                // Both the relation's first child column and the extra ID column count as relation
                // keys, so neither gets mapping flags.
                return this.ChildRelation.ChildColumns[0].Equals(IDColumn) || this.ExtraIDColumn.Equals(IDColumn);
            }

            string _Select;
            string Select
            {
                get
                {
                    if (_Select == null)
                    {
                        // "{0}" is passed as an argument so it survives this first formatting as a
                        // placeholder for the parent value, while the extra ID value is fixed into
                        // the template.
                        _Select = string.Format("[{0}]={1} AND [{2}]={3}", this.ChildRelation.ChildColumns[0].ColumnName, "{0}", this.ExtraIDColumn.ColumnName, this.ExtraIDValue);
                    }
                    return _Select;
                }
            }
            AND JoinCondition;
            DBTABLE DbChildTable;
            string JoinString = "JOIN";
        }

        #region ** ColumnPropsDef **

        public abstract class ColumnPropsDef{
            public abstract MappingColumnProps[] CreatePropsArray(TargetTableInfo Owner);
        }
        /// <summary>
        /// Wenn der Konstruktor mit null aufgerufen wird, dann wird als Default 
        /// 'updatefähig' und 'mappingfähig' verwendet.
        /// </summary>
        public sealed class StdColPropsDef : ColumnPropsDef{
            string[] ShouldSync;
            string[] SyncEditable;
            string[] NoMapping;

            /// <summary>
            /// With these defaults, a null SyncEditable lets every column be edited on sync, an
            /// empty ShouldSync marks no column as synced by default, and an empty NoMapping
            /// excludes no column from mapping.
            /// </summary>
            public StdColPropsDef(){
                this.SyncEditable = null;
                this.ShouldSync = new string[0];
                this.NoMapping = new string[0];
            }
            /// <summary>
            /// Wenn Null, dann wird angenommen ALL, ausgenommen NoMapping,
            /// Parameter erlauben Spalten, die nicht in der DatabaseSchemeTable vorhanden sind. 
            /// In diesem fall werden solche spalten aus der DatabaseSchemeTable ignoriert.
            /// </summary>
            public StdColPropsDef(
                string[] ShouldSync,
                string[] SyncEditable,
                string[] NoMapping)
            {
                // The arrays are stored as given; CreatePropsArray works on list copies of them,
                // so it never changes them.
                this.ShouldSync = ShouldSync;
                this.NoMapping = NoMapping;
                this.SyncEditable = SyncEditable;
            }
            /// <summary>
            /// SyncEditable und ShouldSync sind nur bei einem Update von Bedeutung.
            /// </summary>
            public override MappingColumnProps[] CreatePropsArray(TargetTableInfo Owner)
            {
                try
                {
                    // Makes sure a primary key exists, since PrimaryKey[0] is read below; a
                    // failure is logged to Import-Target.err and rethrown.
                    DbManager.EnsurePrimaryKey(Owner.TargetTable, true);
                }
                catch(Exception ex){
                    ErrorHandler.WriteMessageFileToLog("Import-Target.err", ErrorHandler.GetDebugInfo(ex), 3, null);
                    throw;
                }
                int Length = Owner.TargetTable.Columns.Count;
                MappingColumnProps[] RetVal = new MappingColumnProps[Length];
                // Working copies: matched names are removed, so each list entry applies to at most
                // one column, the first whose parsed name matches.
                List<string> ShouldSync  = this.ShouldSync  == null ? null : new List<string>(this.ShouldSync);
                List<string> SyncEditable = this.SyncEditable == null ? null : new List<string>(this.SyncEditable);
                List<string> NoMapping   = this.NoMapping   == null ? null : new List<string>(this.NoMapping);

                for (int i = 0; i < Length; i++)
                {
                    DataColumn TargetColumn = Owner.TargetTable.Columns[i];
                    // The primary key column and any column the related-row access uses as
                    // relation key get no flags at all.
                    if (Owner.TargetTable.PrimaryKey[0].Equals(TargetColumn) || Owner.DataAccess != null && Owner.DataAccess.IsAccessRelationKey(TargetColumn))
                    {
                        RetVal[i] = MappingColumnProps.None;
                    }
                    else
                    {
                        // List entries are compared with the parsed ExtDataColumnName, not with
                        // the raw column name.
                        DataColumnParser.DataColumnParseResult ParsedTargetColumn = new DataColumnParser.DataColumnParseResult(TargetColumn.ColumnName);
                        MappingColumnProps ColumnProps = MappingColumnProps.None;

                        // Null marks every column as synced by default; otherwise only columns
                        // whose parsed names are listed get the flag.
                        if (ShouldSync == null)
                            ColumnProps |= MappingColumnProps.flag_Default4Sync;
                        else
                            if (ShouldSync.Contains(ParsedTargetColumn.ExtDataColumnName))
                            {
                                ColumnProps |= MappingColumnProps.flag_Default4Sync;
                                ShouldSync.Remove(ParsedTargetColumn.ExtDataColumnName);
                            }

                        if (SyncEditable == null)
                            ColumnProps |= MappingColumnProps.flag_Allowed4Sync;
                        else
                            if (SyncEditable.Contains(ParsedTargetColumn.ExtDataColumnName))
                            {
                                ColumnProps |= MappingColumnProps.flag_Allowed4Sync;
                                SyncEditable.Remove(ParsedTargetColumn.ExtDataColumnName);
                            }
                        // With NoMapping null, every column gets the mapping flag; otherwise
                        // only columns not in the list get it.
                        if (NoMapping == null)
                            ColumnProps |= MappingColumnProps.flag_Allowed4Mapping;
                        else
                        {
                            // With two columns of the same parsed name listed once, the first
                            // loses the mapping flag and the second keeps it, since the entry is
                            // removed after its first match.
                            if (NoMapping.Contains(ParsedTargetColumn.ExtDataColumnName))
                                NoMapping.Remove(ParsedTargetColumn.ExtDataColumnName);
                            else
                                ColumnProps |= MappingColumnProps.flag_Allowed4Mapping;
                        }

                        RetVal[i] = ColumnProps;
                    }
                }
                return RetVal;
            }
        }
        #endregion
    }
}
