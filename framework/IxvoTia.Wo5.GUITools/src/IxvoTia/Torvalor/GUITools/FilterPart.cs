/*
 * Models one row of a grid-based filter editor: a condition field, a comparison operation and a
 * comparison value, optionally applied through a detail relation, and turns that row into a
 * SqlConditionObject<bool>. Two static tables list the operations offered per field category and
 * the detail comparison modes, and grid combo-box columns bind to them through BindingSources. The
 * static DataGridView handlers narrow the operation list to the edited row's field category while
 * a cell is edited, lift that filter afterwards, and paint the detail-mode column.
 * ValidateForField reconciles a row's operation and value with its field, and GetOperation then
 * builds the condition by reflection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using IxvoTia.OfficeKit;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.OfficeKit.Data.Conditions.Compare;

namespace IxvoTia.Wo5.GUITools
{
    /// <summary>
    /// Each instance is one editor row; the grid handlers expect the grid's DataSource to be a
    /// BindingList&lt;FilterPart&gt; indexed by row.
    /// </summary>
    public sealed class FilterPart
    {
        /// <summary>
        /// Rows are (category key, display text, condition type); a category key selects a field's
        /// operations, and "ALL" rows are offered to every category that has a field type. Being
        /// static, the table is shared by every grid bound to it.
        /// </summary>
        internal static DataTable TypeOperations = new DataTable();
        /// <summary>
        /// Detail comparison modes: display text, generic condition type, and a flag that is true
        /// only for the two real modes.
        /// </summary>
        internal static DataTable DtlTypes = new DataTable();
        public const string DT_Display = "Dsp";
        public const string DT_ConditionType = "CdT";
        public const string DT_Filter = "Flt";
        const string TEXT = "Text";
        const string NUMBER = "Zahl";
        const string DATE = "Datum";
        const string UNSORTABLE = "Unsortable";
        const string ALL = "ALL";
        const string TO_TypeName = "TypeName";
        public const string TO_Operation = "Funktion";
        public const string TO_ConditionType = "FncType";

        static FilterPart()
        {
            // EndLoadData sits in finally, so notifications and index upkeep resume even if adding
            // a row throws.
            TypeOperations.BeginLoadData();
            try
            {
                TypeOperations.Columns.AddRange(new DataColumn[] 
                { 
                    new DataColumn(TO_TypeName, typeof(string)),
                    new DataColumn(TO_Operation, typeof(string)),
                    new DataColumn(TO_ConditionType, typeof(Type)),
                });
                // The empty-key row, with DBNull meaning no operation, is the only row a field
                // without a known category matches. Text and number rows hold open generic
                // definitions that are closed over the field type later, date rows hold types
                // already closed over DateTime, and LIKE is non-generic; ValidateForField matches
                // these kinds differently.
                foreach(object[] line in new object[][] 
                {
                    new object[]{string.Empty, " ", typeof(DBNull)},
                    new object[]{ALL, " ", typeof(DBNull)},
                    new object[]{ALL, "ist leer", typeof(ISNULL<>)},
                    new object[]{ALL, "ist nicht leer", typeof(NOTNULL<>)},

                    new object[]{TEXT, "gleich", typeof(EQUAL<>)},
                    new object[]{TEXT, "nicht gleich", typeof(NOTEQUAL<>)},
                    new object[]{TEXT, "größer", typeof(MORE<>)},
                    new object[]{TEXT, "größer oder gleich", typeof(MOREOREQUAL<>)},
                    new object[]{TEXT, "kleiner", typeof(LESS<>)},
                    new object[]{TEXT, "kleiner oder gleich", typeof(LESSOREQUAL<>)},
                    new object[]{TEXT, "enthält", typeof(LIKE)},

                    new object[]{NUMBER, "gleich", typeof(EQUAL<>)},
                    new object[]{NUMBER, "ungleich", typeof(NOTEQUAL<>)},
                    new object[]{NUMBER, "größer", typeof(MORE<>)},
                    new object[]{NUMBER, "größer oder gleich", typeof(MOREOREQUAL<>)},
                    new object[]{NUMBER, "kleiner", typeof(LESS<>)},
                    new object[]{NUMBER, "kleiner oder gleich", typeof(LESSOREQUAL<>)},

                    new object[]{DATE, "genau am", typeof(EQUAL<DateTime>)},
                    new object[]{DATE, "nicht am", typeof(NOTEQUAL<DateTime>)},
                    new object[]{DATE, "nach dem", typeof(MORE<DateTime>)},
                    new object[]{DATE, "genau oder nach dem", typeof(MOREOREQUAL<DateTime>)},
                    new object[]{DATE, "vor dem", typeof(LESS<DateTime>)},
                    new object[]{DATE, "genau oder vor dem", typeof(LESSOREQUAL<DateTime>)},
                })
                    TypeOperations.Rows.Add(line);
            }
            finally
            {
                TypeOperations.EndLoadData();
            }
            DtlTypes.BeginLoadData();
            try
            {
                DtlTypes.Columns.AddRange(new DataColumn[] 
                { 
                    new DataColumn(DT_Display, typeof(string)),
                    new DataColumn(DT_ConditionType, typeof(Type)),
                    new DataColumn(DT_Filter, typeof(bool)),
                });
                foreach (object[] line in new object[][] 
                {
                    new object[]{" ", typeof(DBNull), false},
                    new object[]{"ein(ige)", typeof(DtlCONTAINS<>), true},
                    new object[]{"alle", typeof(DtlALL<>), true},
                })
                    DtlTypes.Rows.Add(line);
            }
            finally
            {
                DtlTypes.EndLoadData();
            }
        }

        /// <summary>
        /// After a combo edit, removes the row-specific filter set in CellBeginEdit so the list
        /// again holds every entry, repaints the row, and turns cell tool tips back on once no
        /// editing control remains.
        /// </summary>
        public static void FilterEditorDataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            DataGridViewComboBoxCell cbCell = ((DataGridView)sender)[e.ColumnIndex, e.RowIndex] as DataGridViewComboBoxCell;
            if (cbCell == null)
                return;
            BindingSource bindingSource = cbCell.DataSource as BindingSource;
            if (bindingSource == null)
                return;
            // Comparing against the two static tables leaves combo columns bound to other data
            // untouched.
            if (bindingSource.DataSource.Equals(TypeOperations) || bindingSource.DataSource.Equals(DtlTypes))
                bindingSource.RemoveFilter();
            ((DataGridView)sender).InvalidateRow(e.RowIndex);
            ((DataGridView)sender).ShowCellToolTips = ((DataGridView)sender).EditingControl == null;
        }

        /// <summary>
        /// Before a combo edit starts, restricts the operation list to the row's field category;
        /// editing of the detail-mode column is always cancelled here.
        /// </summary>
        public static void FilterEditorDataGridView_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            DataGridViewComboBoxCell cbCell = ((DataGridView)sender)[e.ColumnIndex, e.RowIndex] as DataGridViewComboBoxCell;
            if (cbCell == null)
                return;
            BindingSource cbBindingSource = cbCell.DataSource as BindingSource;
            if (cbBindingSource == null)
                return;
            if (cbBindingSource.DataSource.Equals(TypeOperations))
            {
                // The cast throws InvalidCastException unless the grid is bound to a
                // BindingList<FilterPart>.
                BindingList<FilterPart> bindingList = (BindingList<FilterPart>)((DataGridView)sender).DataSource;
                FilterPart filterpart = bindingList[e.RowIndex];
                cbBindingSource.Filter = GetTypeOperationsFilterForPart(filterpart);
            }
            else if (cbBindingSource.DataSource.Equals(DtlTypes))
            {
                e.Cancel = true;
            }
            // Tool tips are hidden only when the edit really starts; CellEndEdit restores them.
            if (!e.Cancel)
                ((DataGridView)sender).ShowCellToolTips = false;
        }

        public static void FilterEditorDataGridView_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Left false so the grid paints every cell this method does not take over.
            e.Handled = false;
            // Header cells carry index -1 and are not combo cells of a row.
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
            {
                return;
            }
            DataGridViewComboBoxCell cbCell = ((DataGridView)sender)[e.ColumnIndex, e.RowIndex] as DataGridViewComboBoxCell;
            if (cbCell == null)
                return;
            BindingSource bindingSource = cbCell.DataSource as BindingSource;
            if (bindingSource == null)
                return;
            if (bindingSource.DataSource.Equals(DtlTypes))
            {
                BindingList<FilterPart> bindingList = (BindingList<FilterPart>)((DataGridView)sender).DataSource;
                FilterPart filterpart = bindingList[e.RowIndex];
                // For a row without a detail relation only background and border are painted, so
                // the cell looks empty with no drop-down button, and its tool tip says the mode is
                // not available.
                if (!filterpart.IsDtlField)
                {
                    using (Brush background = new SolidBrush(e.CellStyle.BackColor))
                    {
                        e.Graphics.FillRectangle(background, e.CellBounds);
                    }
                    e.Paint(e.CellBounds, DataGridViewPaintParts.Border);
                    e.Handled = true;
                    cbCell.ToolTipText = "für diesen Vergleich nicht verfügbar";
                }
                else
                {
                    // Outside edit mode a detail row shows its mode as plain text inside the style
                    // padding, without the drop-down button; in edit mode the grid paints normally
                    // and the tool tip is cleared.
                    if (!cbCell.IsInEditMode)
                    {
                        using (Brush background = new SolidBrush(e.CellStyle.BackColor))
                        {
                            e.Graphics.FillRectangle(background, e.CellBounds);
                        }
                        e.Paint(e.CellBounds, DataGridViewPaintParts.Border);
                        using (Brush foreBrush = new SolidBrush(e.CellStyle.ForeColor))
                        {
                            // Padding shrinks the text area on each side: bounds 100×20 at (10,5)
                            // with padding 2 all round give 96×16 at (12,7).
                            Rectangle bounds = new Rectangle(e.CellBounds.X + e.CellStyle.Padding.Left,
                                e.CellBounds.Y + e.CellStyle.Padding.Top,
                                e.CellBounds.Width - (e.CellStyle.Padding.Left + e.CellStyle.Padding.Right),
                                e.CellBounds.Height - (e.CellStyle.Padding.Top + e.CellStyle.Padding.Bottom));

                            e.Graphics.DrawString((string)e.FormattedValue,
                            e.CellStyle.Font, foreBrush, bounds);
                        }
                        e.Handled = true;
                        cbCell.ToolTipText = "Die Bedingung dieser Zeile wird in Details angewendet. Sie muss zutreffen sein für " + e.FormattedValue + " Details.";
                    }
                    else
                        cbCell.ToolTipText = "";
                }
            }
        }

        /// <summary>
        /// Builds a DataView filter on the DtlTypes flag column: a detail row yields "Flt=True",
        /// any other row "Flt=False".
        /// </summary>
        private static string GetDtlTypesFilterForPart(FilterPart filterPart)
        {
            return string.Format("{0}={1}", DT_Filter, filterPart.IsDtlField);
        }

        private bool IsDtlField
        {
            get
            {
                return this._dtlRel != null;
            }
        }

        /// <summary>
        /// Selects the category's own rows plus the ALL rows, e.g. "(TypeName='Zahl') OR
        /// (TypeName='ALL')" for a number field. With no field or an unknown type both terms
        /// compare with the empty key, so only the blank row matches; a Boolean field maps to
        /// "Unsortable", which has no rows, so it gets only the ALL rows.
        /// </summary>
        internal static string GetTypeOperationsFilterForPart(FilterPart filterPart)
        {
            
            return string.Format("({0}='{1}') OR ({0}='{2}')", TO_TypeName, filterPart.FunctionType, string.IsNullOrEmpty(filterPart.FunctionType) ? string.Empty : ALL);
        }

        /// <summary>
        /// DBNull, as in the tables' blank rows, stands for no operation chosen.
        /// </summary>
        Type _OperationType = typeof(DBNull);
        Type _DtlVglType;
        /// <summary>
        /// A non-null relation name is what marks the row as a detail field.
        /// </summary>
        string _dtlRel;
        SqlConditionObject _FilterField;
        object _Value;


        public FilterPart():base()
        {
        }

        public FilterPart(SqlConditionObject FilterField, Type OperationGenericTypeDefinition, object Value,IDtlSqlCondition DtlSql=null):this()
        {
            // For LIKE the value must be a non-null string; its asterisks are dropped because
            // GetOperation adds its own around it.
            _Value = OperationGenericTypeDefinition == typeof(LIKE) ? ((string)Value).Replace("*", "") : Value;
            this.Operation = OperationGenericTypeDefinition;
            this.FilterField = FilterField;
            // Only the generic definition of the detail condition's type is kept, to be closed
            // over the field type again in GetOperation.
            this._DtlVglType = DtlSql == null ? null : DtlSql.GetType().GetGenericTypeDefinition();
            this._dtlRel = DtlSql == null ? null : DtlSql.DetailRelationName;
            // No DataRelation is passed, so a detail row keeps the relation name set just above.
            this.ValidateForField(DtlSql != null);
        }

        public Type DtlVglType
        {
            get
            {
                // Computed on first read: DtlCONTAINS<> for a detail field, DBNull otherwise. A
                // stored DBNull stays even if the row later becomes a detail field, unless
                // ValidateForField resets it.
                if (this._DtlVglType == null)
                {
                    this._DtlVglType = this.IsDtlField ? typeof(DtlCONTAINS<>) : typeof(DBNull);
                }
                return this._DtlVglType;
            }
            set
            {
                this._DtlVglType = value;
            }
        }

        /// <summary>
        /// Replaces the operation with its matching TypeOperations entry for the field's category,
        /// or with the first entry in display-text order when none matches, drops a value that no
        /// longer fits, and sets or clears the detail relation.
        /// </summary>
        internal void ValidateForField(bool isChildRelationField = false, DataRelation Relation = null) 
        {
            DataRow[] foundRows = TypeOperations.Select(GetTypeOperationsFilterForPart(this), FilterPart.TO_Operation);
            // Every category key matches the blank row or the ALL rows, so foundRows has a first
            // element; it is the fallback.
            Type foundRowsType = foundRows[0][TO_ConditionType] as Type;
            if (this.Operation != null)
            {
                // An open definition such as EQUAL<> is compared directly with open or DBNull
                // rows, and with closed rows (the date rows) after closing it over the field type.
                if (this.Operation.IsGenericTypeDefinition)
                {
                    foreach (DataRow foundRow in foundRows)
                    {
                        Type foundRowType = foundRow[TO_ConditionType] as Type;
                        if(foundRowType == null || foundRowType == typeof(DBNull) || foundRowType.IsGenericTypeDefinition)
                        {
                            if (foundRowType != Operation)
                                continue;
                            foundRowsType = foundRowType;
                            break;
                        }
                        Type operationVariation;
                        try
                        {
                            // On a DateTime field, EQUAL<> becomes EQUAL<DateTime> and matches the
                            // "genau am" row.
                            operationVariation = Operation.MakeGenericType(FieldType);
                        }
                        catch (Exception)
                        {
                            // When closing over DateTime fails, the DateOffsetExtra variant is
                            // tried; any other failure propagates.
                            if(FieldType == typeof(DateTime))
                                operationVariation = Operation.MakeGenericType(typeof(DateOffsetExtra));
                            else
                                throw;
                        }
                        if (foundRowType.Equals(operationVariation))
                        {
                            foundRowsType = foundRowType;
                            break;
                        }
                    }
                }
                else 
                {
                    foreach(DataRow foundRow in foundRows)
                    {
                        Type foundRowType = foundRow[TO_ConditionType] as Type;
                        // A closed or non-generic operation (EQUAL<DateTime>, LIKE) must equal a
                        // non-generic row exactly; for open rows its generic definition is
                        // compared, so EQUAL<Int32> on a number field resolves to the EQUAL<> row.
                        if(foundRowType == null || !foundRowType.IsGenericTypeDefinition)
                        {
                            if(foundRowType != Operation)
                                continue;
                            foundRowsType = foundRowType;
                            break;
                        }
                        Type operationRowType = Operation.IsGenericType ? Operation.GetGenericTypeDefinition() : Operation;
                        if (foundRowType.Equals(operationRowType))
                        {
                            foundRowsType = foundRowType;
                            break;
                        }
                    }
                }
            }
            // Without a match this is the first row of foundRows, so an operation the category
            // does not offer is replaced.
            Operation = foundRowsType;
            if (this._Value != null)
            {
                // The value survives only if its runtime type equals the operation's ValueType;
                // evaluating ValueType here can throw InvalidOperationException when the operation
                // does not suit the field.
                if (Operation == null || Operation == typeof(DBNull) || this._Value.GetType() != ValueType)
                    Value = null;
            }
            // A non-detail row loses its relation name, and setting DtlVglType to null lets its
            // getter re-derive DBNull.
            if (!isChildRelationField)
            {
                this._dtlRel = null;
                this.DtlVglType = null;
            }
            else
            {
                if (Relation != null)
                {
                    this._dtlRel = Relation.RelationName;
                    // A stored DBNull is reset so the getter derives DtlCONTAINS<> for the newly
                    // related row.
                    if (this._DtlVglType == typeof(DBNull))
                        this._DtlVglType = null;
                }
            }
        }

        public SqlConditionObject FilterField
        {
            get
            {
                return _FilterField;
            }
            set
            {
                if (!object.ReferenceEquals(_FilterField, value))
                {
                    _FilterField = value;
                }
            }
        }

        /// <summary>
        /// The first generic argument of the field object's type, e.g. Int32 when that type is
        /// closed over int; null with no field or a non-generic field type.
        /// </summary>
        Type FieldType
        {
            get
            {
                if (_FilterField == null)
                    return null;
                Type FilterType = _FilterField.GetType();
                if (!FilterType.IsGenericType)
                    return null;
                return FilterType.GetGenericArguments()[0];
            }
        }

        /// <summary>
        /// Type a comparison value must have, from the two types
        /// SqlConditionAnalysis.GetSqlConditionTypes reports for the operation. When both are equal
        /// the field type is used if it fits (a null static type fits anything), otherwise
        /// InvalidOperationException; when only the static type is reported it is used, otherwise
        /// the variable type. Null without an operation or when the analysis returns false.
        /// </summary>
        public Type ValueType
        {
            get
            {
                Type operationType = this.Operation;
                if (operationType == null)
                    return null;
                Type staticType;
                Type varType;
                if (SqlConditionAnalysis.GetSqlConditionTypes(operationType, out staticType, out varType))
                {
                    if (varType == staticType)
                        return staticType == null || staticType.IsAssignableFrom(this.FieldType) ? this.FieldType : 
                            throw new InvalidOperationException("Operationstyp ist für das gegebene Feld nicht gültig!");
                    else if (varType == null)
                        return staticType;
                    else
                        return varType;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Maps the field type's simple name to a TypeOperations category key; matching is by Name
        /// only, not by namespace.
        /// </summary>
        string FunctionType
        {
            get
            {
                Type T = this.FieldType;
                if (T == null)
                    return string.Empty;
                switch (T.Name)
                {
                    case "String":
                        return TEXT;
                    case "UInt32":
                    case "UInt64":
                    case "UInt16":
                    case "Double":
                    case "Single":
                    case "Byte":
                    case "Int32":
                    case "Int64":
                    case "Int16":
                    case "Integer":
                    case "Decimal":
                        return NUMBER;
                    case "DateTime":
                        return DATE;
                    // "Unsortable" has no rows of its own, so Boolean fields are offered only the
                    // ALL operations.
                    case "Boolean":
                        return UNSORTABLE;
                    default:
                        return string.Empty;
                }
            }
        }

        public Type Operation
        {
            get
            {
                return _OperationType;
            }
            set
            {
                _OperationType = value;
            }
        }

        public string Value
        {
            get
            {
                if (this._Value == null)
                    return string.Empty;
                if (this._Value is DateTime)
                    return ((DateTime)this._Value).ToShortDateString();
                return this._Value.ToString();
            }
            set
            {
                if (value == null)
                {
                    _Value = null;
                    return;
                }
                // Without a value type, e.g. with no operation, the assignment is ignored and the
                // old value stays.
                Type valueType = ValueType;
                if (valueType != null)
                {
                    // An empty string clears the value for every non-string type instead of
                    // failing the conversion.
                    if (value == string.Empty && valueType != typeof(string))
                    {
                        this._Value = null;
                        return;
                    }
                    if (valueType == typeof(DateOffset))
                    {
                        this._Value = DateOffset.Parse(value);
                        return;
                    }
                    if (valueType == typeof(DateOffsetExtra))
                    {
                        this._Value = DateOffsetExtra.Parse(value);
                        return;
                    }
                    // Convert.ChangeType parses with the current culture and throws on text that
                    // does not convert, e.g. "abc" for Int32.
                    this._Value = Convert.ChangeType(value, valueType);
                }
           }
        }

        /// <summary>
        /// Throws for a missing field, operation or comparison value. HelperCount is passed by ref
        /// so each detail row built in one pass gets a distinct helper field name.
        /// </summary>
        public SqlConditionObject<bool> GetOperation(string SessionID, ref int HelperCount)
        {
            if (this.FieldType == null)
                throw new NullReferenceException("Kein Feld ausgewählt!");
            if (Operation == null || Operation == typeof(DBNull))
                throw new NullReferenceException("Keine Funktion ausgewählt!");
            // ISNULL<> and NOTNULL<> take only the field, so they need no value.
            bool isFieldTest = IsFieldTest(Operation);
            if(this._Value == null && !isFieldTest)
                throw new NullReferenceException("Vergleichswert wurde nicht gesetzt!");
            Type operationT = Operation;
            // Open definitions are closed over the field type, e.g. MORE<> on a Decimal field
            // becomes MORE<Decimal>; the date rows are already closed.
            if(operationT.IsGenericTypeDefinition)
                operationT = Operation.MakeGenericType(FieldType);
            SqlConditionObject<bool> obj;
            SqlConditionObject thisFilterField = FilterField;
            // For a detail row the comparison uses the related field's own database field; the
            // relation is applied by the wrapper built below.
            if(IsDtlField)
                thisFilterField= ((IRELATEDFIELD)FilterField).AsDBFIELD;
            if(!isFieldTest)
            {
                Type literalType = typeof(LITERAL<>).MakeGenericType(ValueType);
                object Value2 = _Value;
                // LIKE matches anywhere in the text: "abc" becomes "*abc*", with inner asterisks
                // removed.
                if (operationT == typeof(LIKE))
                    Value2 = "*" + ((string)Value2).Replace("*", "") + "*";
                object literal = Activator.CreateInstance(literalType, Value2);
                obj = (SqlConditionObject<bool>)Activator.CreateInstance(operationT, thisFilterField, literal);
            }
            else
            {
                obj = (SqlConditionObject<bool>)Activator.CreateInstance(operationT, thisFilterField);
            }
            if (IsDtlField)
            {
                // The post-increment keeps names unique: SessionID "S" with HelperCount 3 gives
                // "__FSS3" and leaves HelperCount at 4.
                string dynDBFieldName = string.Format("__FS{0}{1}", SessionID, HelperCount++);
                RELATEDFIELD<int> recordids = new RELATEDFIELD<int>(
                    ((IRELATEDFIELD)FilterField).Relation, 
                    new DBFIELD<int>(dynDBFieldName));
                // The detail mode, DtlCONTAINS<> by default, is closed over the field type and
                // built from the helper record-id field on the relation plus the inner condition.
                obj = (SqlConditionObject<bool>)Activator.CreateInstance(DtlVglType.MakeGenericType(new Type[] { FieldType }), recordids, obj);
            }
            return obj;
        }

        private bool IsFieldTest(Type type)
        {
            return type == typeof(ISNULL<>) || type == typeof(NOTNULL<>);
        }
    }

}
