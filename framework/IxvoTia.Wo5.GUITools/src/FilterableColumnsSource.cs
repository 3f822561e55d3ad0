using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using static IxvoTia.OfficeKit.Shared.DataColumnParser;
using IxvoTia.OfficeKit.Data.Conditions;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.Wo5.GUITools;
namespace IxvoTia.Wo5.GUITools
{
    /// <summary>
    /// Bietet Funktionalität zum befüllen eines DataTables mit Spalten, allerdings gefiltert nach den per Construktor des Columns Objekts
    /// übermittelten FLAGS für SearchBar und ColumnLister. Dadurch lassen sich benutzerdefinierte Controls aus diesen Spalten zusammenbauen.
    /// 
    /// Die Flags zur Filterung sind: <see cref="DataColumnParseResult.IsFilterVisible"/> und <see cref="DataColumnParseResult.IsSearchBarVisible"/>
    /// </summary>
    /// <remarks>
    /// Im Datatable können noch weitere Zeilen eingefügt werden, bei der Create() mit dem Parameter AddRowEmpty ist fälschlicherweise angegeben, dass eine Leere unten angehängt wird. In Wirklichkeit wird die leere Zeile oben eingefügt damit beim Öffnen überhaupt kein Element ausgewählt ist.
    /// </remarks>
    public static class FilterableColumnsSource
    {
        /// <summary>
        /// Spaltenname für die DataColumn-Spalte
        /// </summary>
        public const string ColumnName_Object = "Obj";
        /// <summary>
        /// Spaltenname für die SqlConditionObject-Spalte
        /// </summary>
        public const string ColumnName_DBFIELD = "DBF";
        /// <summary>
        /// Spaltenname für die Spalte mit dem Display-Text
        /// </summary>
        public const string ColumnName_DisplayName = "Disp";
        /// <summary>
        /// Spaltenname für die Spalte mit dem Configtext
        /// </summary>
        public const string ColumnName_ConfigName = "Conf";
        /// <summary>
        /// Spaltenname für die Spalte mit dem Namen der Spalte ohne TableName oder Alias
        /// </summary>
        public const string ColumnName_Name = "Nam";
        /// <summary>
        /// Spaltenname für die Spalte mit dem Namen des Datentyps
        /// </summary>
        public const string ColumnName_TypeName = "TpN";
        /// <summary>
        /// Spaltenname für die Spalte mit dem Type
        /// </summary>
        public const string ColumnName_Type = "Tp";
        /// <summary> 
        /// Spaltenname für die Spalte mit Parent-Relation
        /// </summary>
        public const string ColumnName_Relation = "R";
        /// <summary>
        /// Spaltenname für die Spalte mit dem Namen der Parent-Relation
        /// </summary>
        public const string ColumnName_RelationName = "RN";
        /// <summary>
        /// Spaltenname für die Spalte ob ColumnVisible
        /// </summary>
        public const string ColumnName_Visible = "V";
        /// <summary>
        /// Spaltenname für die Spalte mit dem Wert für <see cref="DataColumnParseResult.IDType"/>
        /// </summary>
        public const string ColumnName_IDType = "ID";
        /// <summary>
        /// Spaltenname für die Spalte mit dem Flag, ob die Spalte aus einer Child-Relation stammt
        /// </summary>
        public const string ColumnName_Child = "Cld";
        /// <summary>
        /// Spaltenname für die Spalte mit Child-Relation
        /// </summary>
        public const string ColumnName_ChildRelation = "CR";
        /// <summary>
        /// Spaltenname für die Spalte mit dem Namen der Child-Relation
        /// </summary>
        public const string ColumnName_ChildRelationName = "CRN";
        /// <summary>
        /// Spaltenname für Spalten mit Kombinierten Spalten
        /// </summary>
        public const string ColumnName_CombinedColumns = "Combi";

        /// <summary>
        /// Returns null when no column collection is given, and CreateSource treats that as no
        /// mapping at all. Columns without a DataPropertyName or HeaderText are skipped. If two
        /// columns share a DataPropertyName, the later one wins.
        /// </summary>
        public static Dictionary<string, string> GetDataPropertyToColumnHeaderMapping(DataGridViewColumnCollection DGVColumnsForMapping)
        {
            if (DGVColumnsForMapping == null) { return null; }
            Dictionary<string, string> DataPropertyToColumnHeader = new Dictionary<string, string>();
            foreach (DataGridViewColumn Column in DGVColumnsForMapping)
            {
                if (!string.IsNullOrEmpty(Column.DataPropertyName) && !string.IsNullOrEmpty(Column.HeaderText))
                {
                    DataPropertyToColumnHeader[Column.DataPropertyName] = Column.HeaderText;
                }
            }
            return DataPropertyToColumnHeader;
        }
        
        /// <summary>
        /// This marker type lets RefreshSource and Check reject any table that CreateSource did not
        /// produce.
        /// </summary>
        private sealed class FilterableColumnsSourceTable : DataTable
        {
            public FilterableColumnsSourceTable()
            {
            }
        }

        /// <summary>
        /// Open generic types. They are closed over each column's DataType in AddRowForColumn.
        /// </summary>
        private static Type SqlField = typeof(DBFIELD<>);
        private static Type RelSqlField = typeof(RELATEDFIELD<>);

        public enum VisibilityType { All, Search, Filter, SearchAndFilter, SearchOrFilter }

        /// <summary>
        /// The grid's HeaderText values become display names, keyed by DataPropertyName.
        /// </summary>
        public static DataTable CreateSource(DataColumnCollection Columns, bool AddRowEmpty, bool FilterIDsWithoutRelation, VisibilityType VisibilityType, DataGridViewColumnCollection DGVColumnsForMapping)
        {
            return CreateSource(Columns, AddRowEmpty, FilterIDsWithoutRelation, VisibilityType, GetDataPropertyToColumnHeaderMapping(DGVColumnsForMapping));
        }

        public static DataTable CreateSource(DataColumnCollection Columns, bool AddRowEmpty, bool FilterIDsWithoutRelation, VisibilityType VisibilityType)
        {
            return CreateSource(Columns, AddRowEmpty, FilterIDsWithoutRelation, VisibilityType, (Dictionary<string, string>)null);
        }
        /// <summary>
        /// Erzeugt einen neuen DataTable mit entsprechenden Spalten: <see cref="ColumnName_Object"/> vom typ DataColumn, <see cref="ColumnName_DisplayName"/>, <see cref="ColumnName_ConfigName"/>, <see cref="ColumnName_Name"/> vom Typ string, <see cref="ColumnName_Type"/> vom Typ System.Type, <see cref="ColumnName_DBFIELD"/> vom Typ SqlConditionObject und <see cref="ColumnName_Visible"/> vom Typ bool, <see cref="ColumnName_Relation"/> vom Typ DataRelation.
        /// <para>Dieser Table ist spezieller und filtert die Columns-Einträge in die eingefügt werden sollen. Es wird nur ein Table akzeptiert, welcher durch diese Funktion erstellt wurde.</para>
        /// <para>Spalten, bei denen die csParser <see cref="DataColumnParseResult"/> Flag <see cref="DataColumnParseResult.IsSearchBarVisible"/> und <see cref="DataColumnParseResult.IsFilterVisible"/> gesetzt sind, sind sichtbar. Die Eigenschaft <see cref="ColumnName_Visible"/> ist auch gesetzt.</para>
        /// </summary>
        /// <param name="Columns">Die Spalten-Collection aus der die Columns entnommen werden</param>
        /// <param name="AddRowEmpty">Fügt ganz oben die Zeile &apos;&apos; ein</param>
        /// <param name="FilterIDsWithoutRelation">Es werden Spalten, welche eine ID sind, die auf keinen Parent zeichen, nicht aufgelistet</param>
        /// <param name="VisibilityType">Welche Spalten sollen angezeigt werden: <see cref="VisibilityType.All"/> = <see cref="ColumnName_Visible"/>; <see cref="VisibilityType.SearchAndFilter"/> = <see cref="DataColumnParseResult.IsFilterVisible"/>s und <see cref="DataColumnParseResult.IsSearchBarVisible"/>; <see cref="VisibilityType.Search"/> = <see cref="DataColumnParseResult.IsSearchBarVisible"/>; <see cref="VisibilityType.Filter"/> = <see cref="DataColumnParseResult.IsFilterVisible"/></param>
        /// <param name="ColumnToDisplayNameMapping">Zuordnung von Spaltennamen zu Anzeigetexten, um die Texte mappen zu können</param>
        /// <returns></returns>
        public static DataTable CreateSource(DataColumnCollection Columns, bool AddRowEmpty, bool FilterIDsWithoutRelation, VisibilityType VisibilityType, Dictionary<string, string> ColumnToDisplayNameMapping)
        {
            // Built empty here; RefreshSource adds the schema on the first call, because the table
            // has no columns yet.
            DataTable FilterableColumns = new FilterableColumnsSourceTable();
            RefreshSource(ref FilterableColumns, Columns, AddRowEmpty, FilterIDsWithoutRelation, VisibilityType, ColumnToDisplayNameMapping);
            return FilterableColumns;
        }

        public static void RefreshSource(ref DataTable FilterableColumns, DataColumnCollection Columns, bool AddRowEmpty, bool FilterIDsWithoutRelation, VisibilityType VisibilityType)
        {
            RefreshSource(ref FilterableColumns, Columns, AddRowEmpty, FilterIDsWithoutRelation, VisibilityType, (Dictionary<string, string>)null);
        }

        public static void RefreshSource(ref DataTable FilterableColumns, DataColumnCollection Columns, bool AddRowEmpty, bool FilterIDsWithoutRelation, VisibilityType VisibilityType, DataGridViewColumnCollection DGVColumnsForMapping)
        {
            RefreshSource(ref FilterableColumns, Columns, AddRowEmpty, FilterIDsWithoutRelation, VisibilityType, GetDataPropertyToColumnHeaderMapping(DGVColumnsForMapping));
        }

        public static void RefreshSource(ref DataTable FilterableColumns, DataColumnCollection Columns, bool AddRowEmpty, bool FilterIDsWithoutRelation, VisibilityType VisibilityType, Dictionary<string, string> ColumnToDisplayNameMapping)
        {
            // Bulk load mode is always ended in the finally block, even when the type check below
            // throws.
            FilterableColumns.BeginLoadData();
            try
            {
                // Only tables created by CreateSource are accepted, so the fixed schema below can
                // be relied on.
                if (!(FilterableColumns is FilterableColumnsSourceTable))
                {
                    throw new ArgumentException(string.Format("Der zum Refresh übergebene Table muss durch {1}.CreateSource() erzeugt worden sein!", Environment.NewLine, typeof(FilterableColumnsSource).Name), nameof(FilterableColumns));
                }
                // Rows are cleared but the schema is kept, so bound controls keep their column
                // layout on refresh.
                FilterableColumns.Rows.Clear();
                if (FilterableColumns.Columns.Count == 0)
                {
                    // The order here fixes the positional layout that every Rows.Add array in this
                    // class must follow.
                    FilterableColumns.Columns.AddRange(new DataColumn[] {
                                                               new DataColumn(ColumnName_Object, typeof(DataColumn)),
                                                               new DataColumn(ColumnName_DisplayName, typeof(string)),
                                                               new DataColumn(ColumnName_ConfigName, typeof(string)),
                                                               new DataColumn(ColumnName_Name, typeof(string)),
                                                               new DataColumn(ColumnName_Type, typeof(Type)),
                                                               new DataColumn(ColumnName_DBFIELD, typeof(SqlConditionObject)),
                                                               new DataColumn(ColumnName_Relation, typeof(DataRelation)),
                                                               new DataColumn(ColumnName_RelationName, typeof(string)),
                                                               new DataColumn(ColumnName_CombinedColumns, typeof(DataRow[])),
                                                               new DataColumn(ColumnName_TypeName, typeof(string)),
                                                               new DataColumn(ColumnName_IDType, typeof(int)),
                                                               new DataColumn(ColumnName_Visible, typeof(bool)),
                                                               new DataColumn(ColumnName_Child, typeof(bool)),
                                                               new DataColumn(ColumnName_ChildRelation, typeof(DataRelation)),
                                                               new DataColumn(ColumnName_ChildRelationName, typeof(string))
                    });
                }
                // The rows were just cleared, so this empty row is always the first row, above all
                // column rows.
                if (AddRowEmpty)
                {
                    // It has an empty display name, Visible is true, Child is false, and every
                    // other value is null. There are 15 values, matching the column order above.
                    FilterableColumns.Rows.Add(new object[] { null, string.Empty, null, null, null, null, null, null, null, null, null, true, false, null, null });
                }
                // With an empty collection, no rows are added beyond the optional empty row.
                if (Columns.Count > 0)
                {
                    Dictionary<DataColumn, DataRelation> Relations = new Dictionary<DataColumn, DataRelation>();
                    // All given columns are treated as belonging to the first column's table. If
                    // that column has no table, no column rows are added.
                    DataTable MainTable = Columns[0].Table;
                    if (MainTable != null)
                    {
                        #region hauptelement relations
                        // Columns of child tables are added before the main table's own columns.
                        foreach (DataRelation ChildRelation in MainTable.ChildRelations)
                        {
                            DataTable ChildTable = ChildRelation.ChildTable;
                            string ChildRelationName = ChildRelation.RelationName;
                            // A relation from the table to itself is skipped here.
                            if (MainTable != ChildTable)
                            {
                                // The dictionary is reused, so it is cleared for each child table.
                                Relations.Clear();
                                // The relation back to MainTable is excluded, so the child's key
                                // column to the main table is not listed as a parent relation.
                                AddParentRelations(ChildTable, MainTable, Relations);
                                foreach (DataColumn Column in ChildTable.Columns)
                                {
                                    DataRelation Relation = null;
                                    string RelationName = null;
                                    if (Relations.TryGetValue(Column, out Relation))
                                    {
                                        RelationName = Relation.RelationName;
                                    }
                                    AddRowForColumn(Column, FilterableColumns, ColumnToDisplayNameMapping, RelationName, Relation, VisibilityType, FilterIDsWithoutRelation, MainTable, ChildRelationName, ChildRelation);
                                }
                            }
                        }
                        #endregion
                        #region objekt main elemente
                        Relations.Clear();
                        // A null exclusion keeps every parent relation of the main table.
                        AddParentRelations(MainTable, null, Relations);
                        foreach (DataColumn Column in Columns)
                        {
                            DataRelation Relation = null;
                            string RelationName = null;
                            if (Relations.TryGetValue(Column, out Relation))
                            {
                                RelationName = Relation.RelationName;
                            }
                            AddRowForColumn(Column, FilterableColumns, ColumnToDisplayNameMapping, RelationName, Relation, VisibilityType, FilterIDsWithoutRelation, MainTable);
                        }
                        #endregion
                    }
                }
            }
            finally
            {
                FilterableColumns.EndLoadData();
            }
        }


        private static void AddParentRelations(DataTable current, DataTable excludedParent, Dictionary<DataColumn, DataRelation> Relations)
        {
            // Declared outside the try block so the error message can name the relation that
            // failed.
            DataRelation Dummy = null;
            try
            {
                DataRelationCollection ParentRelations = current.ParentRelations;
                for (int i = 0; i < ParentRelations.Count; i++)
                {
                    Dummy = ParentRelations[i];
                    if (Dummy.ParentTable != excludedParent)
                    {
                        // Keyed by the first child column only. A composite key is reduced to its
                        // first column. A second relation with the same first child column makes
                        // Add throw, and the catch block below handles that.
                        Relations.Add(Dummy.ChildColumns[0], Dummy);
                    }
                }
            }
            catch (Exception ex)
            {
                // Lists the relations collected before the failure, to help diagnose duplicate
                // keys.
                StringBuilder sb = new StringBuilder();
                foreach (DataRelation Relation in Relations.Values)
                {
                    sb.Append('<').Append(Relation.RelationName).Append('>');
                }
                throw new Exception(string.Format("ParentRelations zu Table {1} können nicht in Dictionary nach mit ChildColumn Keys eingefügt werden!{0}Relationen in Dictionary: {2}{0}Relation causing Error: {3}", Environment.NewLine, current.TableName, sb.ToString(), Dummy.RelationName), ex);
            }
        }

        const String DefaultTextForDGVColumns = "Detail";

        private static void AddRowForColumn(DataColumn Column, DataTable FilterableColumns, Dictionary<string, string> ColumnToDisplayNameMapping, string RelationName, DataRelation Relation, VisibilityType VisibilityType, bool FilterIDsWithoutRelation, DataTable MainTable, string ChildRelationName = null, DataRelation ChildRelation = null)
        {
            DataColumnParseResult csParser = new DataColumnParseResult(Column.ColumnName);
            SqlConditionObject SqlFieldObject;

            bool IsChildRelation = (ChildRelation != null);

            // The field type follows the column's data type. For example, an int column produces
            // DBFIELD<int>, constructed with the column name.
            SqlFieldObject = (SqlConditionObject)Activator.CreateInstance(SqlField.MakeGenericType(Column.DataType), Column.ColumnName);

            string ChildText = DefaultTextForDGVColumns;
            // Child columns are wrapped in RELATEDFIELD, which carries the join condition between
            // parent and child.
            if (IsChildRelation)
            {
                // The join uses only the first parent and first child column, and both are typed
                // as int.
                RELATION tmp = (RELATION)(new RELATION<int>(new FULLYQUALIFIEDFIELD<int>(ChildRelation.ParentTable.TableName, ChildRelation.ParentColumns[0].ColumnName), new FULLYQUALIFIEDFIELD<int>(ChildRelation.ChildTable.TableName, ChildRelation.ChildColumns[0].ColumnName)));
                SqlFieldObject = (SqlConditionObject)Activator.CreateInstance(RelSqlField.MakeGenericType(Column.DataType), tmp, SqlFieldObject);
                // The first character of the child table name is dropped. For example, "tOrders"
                // gives " (Orders)". An empty table name makes Substring throw.
                ChildText = " (" + ChildRelation.ChildTable.TableName.Substring(1) + ")";
            }

            bool ColumnVisible = true;
            switch (VisibilityType)
            {
                case VisibilityType.Search:
                    // Search and SearchAndFilter never show child-relation columns; Filter and
                    // SearchOrFilter do.
                    ColumnVisible = csParser.IsSearchBarVisible && !IsChildRelation;
                    break;
                case VisibilityType.Filter:
                    ColumnVisible = csParser.IsFilterVisible;
                    break;
                case VisibilityType.SearchAndFilter:
                    ColumnVisible = csParser.IsFilterVisible && csParser.IsSearchBarVisible && !IsChildRelation;
                    break;
                case VisibilityType.SearchOrFilter:
                    ColumnVisible = csParser.IsSearchBarVisible || csParser.IsFilterVisible;
                    break;
                // All leaves every column visible, whatever the parser flags say.
                case VisibilityType.All:
                default:
                    break;
            }
            string DBColumnName = csParser.DataColumnName;
            // Child columns are looked up as "[Table].[Column]" first, then by bare column name.
            // Otherwise they fall back to the parsed name plus the child suffix.
            string SearchColumnFullyQualified = IsChildRelation ? string.Format(@"[{0}].[{1}]", Column.Table.TableName, Column.ColumnName) : Column.ColumnName;
            string TransString; 

            if (!(ColumnToDisplayNameMapping != null && ColumnToDisplayNameMapping.TryGetValue(SearchColumnFullyQualified, out TransString)))
            {
                if (!(ColumnToDisplayNameMapping != null && ColumnToDisplayNameMapping.TryGetValue(Column.ColumnName, out TransString)))
                {
                    TransString = IsChildRelation ? DBColumnName + ChildText : DBColumnName;
                }
                else
                {
                    TransString = TransString + ChildText;
                }
            }

            // Visible is the visibility result, and when FilterIDsWithoutRelation is set, ID
            // columns also need a parent relation. CombinedColumns stays null for plain columns.
            FilterableColumns.Rows.Add(new object[]{Column, TransString, DBColumnName, Column.ColumnName, Column.DataType, SqlFieldObject, Relation, RelationName, null, Column.DataType.Name, (int)csParser.IDType,
                                                    (ColumnVisible && (!FilterIDsWithoutRelation || csParser.IDType == IDTypes.None || RelationName != null)), ChildRelation != null, ChildRelation, ChildRelationName });
        }

        /// <summary>
        /// Guards every accessor: a row from any other table throws ArgumentException.
        /// </summary>
        private static void Check(DataRow Row)
        {
            if (!(Row.Table is FilterableColumnsSourceTable))
            {
                throw new ArgumentException("Die Zeile muss aus einem von FilterableColumnsSource erzeugten Table stammen!", nameof(Row));
            }
        }

        /// <summary>
        /// The accessors cast directly, so they expect rows built by AddRowForColumn. On the empty
        /// row or a combined row, the fields left null hold DBNull.
        /// </summary>
        public static DataColumn GetColumn(DataRow Row)
        {
            Check(Row);
            return (DataColumn)Row[ColumnName_Object];
        }

        public static string GetDisplayName(DataRow Row)
        {
            Check(Row);
            return (string)Row[ColumnName_DisplayName];
        }

        public static string GetConfigName(DataRow Row)
        {
            Check(Row);
            return (string)Row[ColumnName_ConfigName];
        }

        public static string GetName(DataRow Row)
        {
            Check(Row);
            return (string)Row[ColumnName_Name];
        }

        public static Type GetType(DataRow Row)
        {
            Check(Row);
            return (Type)Row[ColumnName_Type];
        }

        public static SqlConditionObject GetDBFIELD(DataRow Row)
        {
            Check(Row);
            return (SqlConditionObject)Row[ColumnName_DBFIELD];
        }

        public static DataRelation GetRelation(DataRow Row)
        {
            Check(Row);
            return (DataRelation)Row["R"];
        }

        public static string GetRelationName(DataRow Row)
        {
            Check(Row);
            return (string)Row[ColumnName_RelationName];
        }

        public static string GetTypeName(DataRow Row)
        {
            Check(Row);
            return (string)Row[ColumnName_TypeName];
        }

        public static bool GetVisibile(DataRow Row)
        {
            Check(Row);
            return (bool)Row["V"];
        }

        /// <summary>
        /// The new row gets only a display name, the combined rows and Visible = true. CombiColumn
        /// must have at least one entry. For example, {"A","B"} with '/' gives "A/B". All source
        /// rows must come from a table built by this class.
        /// </summary>
        public static void AddCombiSource(DataTable ColumnsTable, string[] CombiColumn, DataRow[] CombiColumnRows, char Seperator)
        {
            // NewRow is created first so that Check can validate the target table before the row
            // is added.
            DataRow CombiRow = ColumnsTable.NewRow();
            Check(CombiRow);
            foreach (DataRow row in CombiColumnRows)
            {
                Check(row);
            }
            StringBuilder sb = new StringBuilder(CombiColumn[0]);
            for (int i = 1; i < CombiColumn.Length; i++)
            {
                sb.Append(Seperator);
                sb.Append(CombiColumn[i]);
            }
            CombiRow[ColumnName_DisplayName] = sb.ToString();
            CombiRow[ColumnName_CombinedColumns] = CombiColumnRows;
            CombiRow[ColumnName_Visible] = true;
            ColumnsTable.Rows.Add(CombiRow);
        }
    }
}
