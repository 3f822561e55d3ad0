/*
 * A DataGridView cell that edits the value of one filter condition per row, with the editor and
 * value type chosen from two other cells in the same row. ValueType reads the condition held in
 * the owning column's type source cell, and EditType picks an editing control from that type or
 * from a DataRelation found through the relation source combo cell. InitializeEditingControl binds
 * a relation combo to the relation's parent table and converts the stored value before handing it
 * to the control. SetValue, GetFormattedValue and ParseFormattedValue translate between what is
 * shown (display text, offset text) and what is stored (key values, DateOffset objects, DBNull).
 * ValueType and EditType are read again on every call, so changing the operation or column cell in
 * the row changes this cell's behaviour at once.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using IxvoTia.OfficeKit;
using IxvoTia.OfficeKit.Data.Conditions;

namespace IxvoTia.Wo5.GUITools
{
    /// <summary>
    /// Works only inside a FilterEditorGUI_DataGridViewValueColumn, because GetValueRelation and
    /// GetValueTypeFromRelationSource cast OwningColumn to that type.
    /// </summary>
    internal sealed class FilterEditorGUI_DataGridViewValueCell : DataGridViewTextBoxCell
    {

        /// <summary>
        /// Column of the relation's parent table whose content is shown in place of the key value,
        /// both in the combo and in the formatted cell text.
        /// </summary>
        private const string RelationDisplayMember = "Bezeichnung";

        public FilterEditorGUI_DataGridViewValueCell()
        {
        }

        /// <summary>
        /// For a relation editor the bindings are rebuilt before the base call, so the combo
        /// already lists the parent table when the base method and the value transfer below run.
        /// </summary>
        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            if (DataGridView.EditingControl is FilterGUI_RelationEditingControl)
            {
                FilterGUI_RelationEditingControl editingControl = DataGridView.EditingControl as FilterGUI_RelationEditingControl;
                DataRelation relation = this.GetValueRelation();

                // All three bindings are cleared first so that the new ValueMember and
                // DisplayMember are set on an unbound combo and the DataSource is assigned last,
                // once both members name columns of the new table.
                editingControl.DataSource = null; // wil bei SetValue nicht nochmals die Datasource gesetzt werden
                editingControl.ValueMember = null;
                editingControl.DisplayMember = null;
 
                // The first parent column is the key stored in the cell, and RelationDisplayMember
                // supplies the visible text.
                editingControl.ValueMember = relation.ParentColumns[0].ColumnName;
                editingControl.DisplayMember = RelationDisplayMember;
                editingControl.DataSource = relation.ParentTable;
            }

            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);

            Type dataType = this.ValueType;

            object typeSafeValue;

            try
            {

                // Offset types are parsed from their text form. Any other value goes through
                // Convert.ChangeType, so a stored "5" with an int ValueType becomes 5.
                if (dataType == typeof(DateOffset) && this.Value is string)
                {
                    typeSafeValue = DateOffset.Parse((string)Value);
                }
                else if (dataType == typeof(DateOffsetExtra) && this.Value is string)
                {
                    typeSafeValue = DateOffsetExtra.Parse((string)Value);
                }
                else
                {
                    // DBNull, null for a value type, or text that does not match the target type
                    // makes ChangeType throw, and the catch turns that into null.
                    typeSafeValue = Convert.ChangeType(this.Value, dataType);
                }
            }
            catch
            {
                typeSafeValue = null;
            }

            // The property is found by reflection on the editor type. The setters in this document
            // act only on string values, so other values leave those controls as they are.
            if (typeSafeValue != null)
            {
                try
                {
                    this.EditType.GetProperty("EditingControlFormattedValue").SetValue(DataGridView.EditingControl, typeSafeValue, null);
                }
                catch
                {
                }
            }
            else
            {
                ((IDataGridViewEditingControl)DataGridView.EditingControl).EditingControlValueChanged = true;
                // When the value could not be converted, the control is flagged as changed and the
                // cell as dirty, so the grid treats the cell as edited and commits the control's
                // content on leaving.
                DataGridView.NotifyCurrentCellDirty(true);
            }

            //Wenn das INitializeEditingControl gestartet wird, wird SetValue zwar nochmal gestartet, die ValueChanged
            //Funktion aber nicht
        }

        /// <summary>
        /// Swaps displayed text for the typed value the current editor holds, so the cell stores
        /// keys and offset objects rather than their text.
        /// </summary>
        protected override bool SetValue(int rowIndex, object value)
        {
            if (DataGridView != null)
            {
                if (DataGridView.EditingControl is FilterGUI_RelationEditingControl)
                {
                    FilterGUI_RelationEditingControl editingControl = (FilterGUI_RelationEditingControl)DataGridView.EditingControl;
                    // Example: a combo showing "North" for key 3 commits the text "North"; that
                    // matches the control's Text, so 3 (the SelectedValue) is stored instead.
                    if (((Control)editingControl).Text.Equals(value))
                    {
                        return base.SetValue(rowIndex, editingControl.Value);
                    }
                }
                else if (DataGridView.EditingControl is OKDateOffsetEditingControl)
                {
                    OKDateOffsetEditingControl editingControl = (OKDateOffsetEditingControl)DataGridView.EditingControl;
                    // A string equal to the offset's ToString output is replaced by the DateOffset
                    // object itself; any other value falls through unchanged.
                    if (editingControl.DateOffset_Value.ToString().Equals(value))
                    {
                        return base.SetValue(rowIndex, editingControl.DateOffset_Value);
                    }
                }
            }
            return base.SetValue(rowIndex, value);
        }

        /// <summary>
        /// Turns the stored value into something the base formatter can display: a relation key
        /// becomes its display text, and offset text becomes a parsed offset.
        /// </summary>
        protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle, TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
        {
            Type editType = this.EditType;
            object returnObj = value;

            if (editType == typeof(FilterGUI_RelationEditingControl))
            {
                returnObj = this.GetDisplayValueFor(value);
            }
            else if (editType == typeof(OKDateOffsetEditingControl) && value is string && !string.IsNullOrEmpty((string)value))
            {
                // Empty date-offset text is left unparsed. Other text reaches the base formatter
                // as a DateOffset or DateOffsetExtra, following the ValueType.
                if (this.ValueType == typeof(DateOffsetExtra))
                {
                    returnObj = DateOffsetExtra.Parse((string)value);
                }
                else
                {
                    returnObj = DateOffset.Parse((string)value);
                }
            }


            return base.GetFormattedValue(returnObj, rowIndex, ref cellStyle, valueTypeConverter, formattedValueTypeConverter, context);
        }

        /// <summary>
        /// An empty formatted value for a non-string ValueType, or a null one, is stored as DBNull
        /// instead of going through the base parser.
        /// </summary>
        public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle, TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
        {
            if (formattedValue == String.Empty && this.ValueType != typeof(string))
            {
                return DBNull.Value;
            }

            if (formattedValue == null)
            {
                return DBNull.Value;
            }

            return base.ParseFormattedValue(formattedValue, cellStyle, formattedValueTypeConverter, valueTypeConverter);
        }

        /// <summary>
        /// Looks up the parent row whose first key column equals the value and returns its
        /// RelationDisplayMember entry. With no relation, no match, or any exception, the value
        /// comes back unchanged.
        /// </summary>
        private object GetDisplayValueFor(object value)
        {
            DataRelation relation = GetValueRelation();
            if (relation != null)
            {
                Type columnType = relation.ParentColumns[0].DataType;
                try
                {
                    // The value is converted to the key column's type first so the filter literal
                    // fits that column.
                    object filterValue = Convert.ChangeType(value, columnType);
                    if (filterValue is string)
                    {
                        // Doubling single quotes keeps a text key inside its quoted literal:
                        // O'Neil becomes 'O''Neil'.
                        filterValue = ((string)filterValue).Replace("'", "''");
                    }
                    // Only string keys are quoted, e.g. "[Id] = 7" for an int column and "[Name] =
                    // 'North'" for a string column.
                    string filter = string.Format(columnType == typeof(string) ? "[{0}] = '{1}'" : "[{0}] = {1}", 
                                                  relation.ParentColumns[0].ColumnName, 
                                                  filterValue);
                    DataRow[] displayRow = relation.ParentTable.Select(filter);
                    if (displayRow.Length != 0)
                    {
                        return displayRow[0][RelationDisplayMember];
                    }
                }
                catch
                {
                }
            }
            // Reached when nothing matched or an exception was swallowed, so the raw value is
            // shown.
            return value;
        }


        public override void DetachEditingControl()
        {
            // Gives editors that implement IEditingControlDetaching a chance to release their
            // state before the base detaches them.
            if (DataGridView != null && DataGridView.EditingControl is IEditingControlDetaching)
            {
                ((IEditingControlDetaching) DataGridView.EditingControl).Detach();
            }
            base.DetachEditingControl();
        }


        /// <summary>
        /// Checks run in order and the first match wins: a relation always gets the combo, whatever
        /// the value type.
        /// </summary>
        public override Type EditType
        {
            get
            {
                if (this.GetValueRelation() != null)
                {
                    return typeof(FilterGUI_RelationEditingControl);
                }

                Type dataType = this.ValueType;
                // A DBNull value type comes from a condition that takes no value (see ValueType)
                // and yields no editor type.
                if (dataType == typeof(DBNull))
                {
                    return null;
                }
                else if (dataType.IsAssignableFrom(typeof(DateTime)))
                {
                    return typeof(OKDateEditingControl);
                }
                else if (dataType.IsAssignableFrom(typeof(DateOffset)) || dataType.IsAssignableFrom(typeof(DateOffsetExtra)))
                {
                    return typeof(OKDateOffsetEditingControl);
                }
                else if (dataType.IsAssignableFrom(typeof(int)))
                {
                    return typeof(OKIntegerEditingControl);
                }

                return typeof(FilterGUI_TextBoxEditingControl);

            }
        }

        /// <summary>
        /// Finds the DataRelation chosen in the relation source combo of this row. Any missing link
        /// (shared row, no column, no BindingSource, no table, no matching row) gives null.
        /// </summary>
        private DataRelation GetValueRelation()
        {
            if (this.RowIndex < 0)
            {
                return null;
            }
            // Assumes OwningColumn is a FilterEditorGUI_DataGridViewValueColumn; another column
            // type makes this cast throw.
            DataGridViewComboBoxColumn rowTypeComboColumn = ((FilterEditorGUI_DataGridViewValueColumn)OwningColumn).RelationSourceColumn;
            if (rowTypeComboColumn == null)
            {
                return null;
            }
            BindingSource source = rowTypeComboColumn.DataSource as BindingSource;
            if (source == null)
            {
                return null;
            }
            //DataRelation's werden auf keinen Fall in einem Filter verwendet!
            //Deswegeen sollte hier in jedem Fall auch ein Datatable übrig bleiben!
            DataTable sourceTable = DataTableInBindingSourceTools.GetAttachedDataTable(source);
            if (sourceTable == null)
            {
                return null;
            }
            // The combo's displayed text is matched against the "Disp" column, with single quotes
            // doubled so the text stays one literal.
            DataRow[] rows = sourceTable.Select(string.Format("[{0}] = '{1}'", "Disp", Convert.ToString(DataGridView[rowTypeComboColumn.Index, this.RowIndex].FormattedValue).Replace("'", "''")));
            if (rows.Length == 0)
            {
                return null;
            }
            // The first matching row wins; if its "R" entry is not a DataRelation, the result is
            // null.
            return rows[0]["R"] as DataRelation;
        }
        #region Properties

        /// <summary>
        ///  Gets the type of the cell's value, taken from the condition chosen in the type source column.
        /// </summary>
        public override Type ValueType
        {
            get
            {
                // A negative RowIndex means a shared or template cell with no row to read from, so
                // the base type is used.
                if (this.RowIndex < 0)
                {
                    return base.ValueType;
                }
                FilterEditorGUI_DataGridViewValueColumn column = this.OwningColumn as FilterEditorGUI_DataGridViewValueColumn;
                if (column != null && column.TypeSourceColumn != null)
                {
                    // The type source cell holds either a condition Type or a condition instance;
                    // both cases are handled below.
                    object typeObject = DataGridView[column.TypeSourceColumn.Index, RowIndex].Value;
                    if (typeObject is Type)
                    {
                        Type regularType;
                        Type genericType;
                        // A condition type with a generic value type uses it directly. When it has
                        // none, the type comes from the column selected in the relation source
                        // cell.
                        if (SqlConditionAnalysis.GetSqlConditionTypes((Type)typeObject, out regularType, out genericType))
                        {
                            if (genericType == null)
                            {
                                return GetValueTypeFromRelationSource();
                            }
                            else
                            {
                                return genericType;
                            }
                        }
                        else if(SqlConditionAnalysis.GetSqlConditionTypes((Type)typeObject, out regularType))
                        {
                            return typeof(DBNull);
                        }
                        return (Type)typeObject;
                    }
                    if (typeObject != null)
                    {
                        // For a condition instance the base chain is walked up to the first closed
                        // SqlCondition<,>; its second type argument is the value type, e.g. int
                        // for a base SqlCondition<T1, int>.
                        for (Type objectType = typeObject.GetType(); objectType != null; objectType = objectType.BaseType)
                        {
                            if (objectType.IsGenericType && typeof(SqlCondition<,>) == objectType.GetGenericTypeDefinition())
                            {
                                return objectType.GetGenericArguments()[1];
                            }
                        }
                    }
                }
                return base.ValueType;
            }
        }

        /// <summary>
        /// Reads the SqlConditionObject in this row's relation source cell and returns its closed
        /// type argument, e.g. DateTime for an object deriving from
        /// SqlConditionObject&lt;DateTime&gt;.
        /// </summary>
        private Type GetValueTypeFromRelationSource()
        {
            DataGridViewComboBoxColumn rowTypeComboColumn = ((FilterEditorGUI_DataGridViewValueColumn)this.OwningColumn).RelationSourceColumn;
            if (rowTypeComboColumn != null)
            {
                SqlConditionObject relationSource = DataGridView[rowTypeComboColumn.Index, this.RowIndex].Value as SqlConditionObject;
                if (relationSource != null)
                {
                    for (Type objectType = relationSource.GetType(); objectType != null; objectType = objectType.BaseType)
                    {
                        if (objectType.IsGenericType && typeof(SqlConditionObject<>) == objectType.GetGenericTypeDefinition())
                        {
                            Type typeArgument = objectType.GetGenericArguments()[0];
                            // An open generic parameter carries no usable type, so the walk stops
                            // and the base type is returned.
                            if (!typeArgument.IsGenericParameter)
                            {
                                return typeArgument;
                            }
                            break;
                        }
                    }
                }    
            }
            return base.ValueType;
        }

        /// <summary>
        ///     Gets the default value that will be assigned to this cell when the user
        ///     has entered a new row but has not yet modified the cell.
        /// </summary>
        /// <value>Always null.</value>
        public override object DefaultNewRowValue
        {
            get
            {
                return null;
            }
        }
        #endregion

        public override Rectangle PositionEditingPanel(Rectangle cellBounds, Rectangle cellClip, DataGridViewCellStyle cellStyle, bool singleVerticalBorderAdded, bool singleHorizontalBorderAdded, bool isFirstDisplayedColumn, bool isFirstDisplayedRow)
        {
            // The edit panel is forced to a white background whatever the cell style says. A date
            // editor inside an OKGridBase also gets the grid's plugin style before the base
            // positions the panel.
            cellStyle.BackColor = Color.White;
            if(this.DataGridView is OKGridBase && this.DataGridView.EditingControl is OKDateEditingControl)
            {
                StyleHelper.ActiveStyle((OKDateEditingControl)DataGridView.EditingControl, ((OKGridBase)DataGridView).PluginStyle);
            }
            return base.PositionEditingPanel(cellBounds, cellClip, cellStyle, singleVerticalBorderAdded, singleHorizontalBorderAdded, isFirstDisplayedColumn, isFirstDisplayedRow);
        }

    }

}
