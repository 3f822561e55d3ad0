using System.Data;
using System.Linq;
using System.ComponentModel;
using System.Drawing.Design;
using IxvoTia.Wo5.GUITools;

namespace System.Windows.Forms
{
    /// <summary>
    /// Combo box column whose cells resolve display text themselves through
    /// FilterEditorGUI_DropDownCell, so the grid can show looked-up text for rows that are not
    /// being edited.
    /// </summary>
    public class FilterEditorGUI_DropDownColumn : DataGridViewComboBoxColumn
    {
        public FilterEditorGUI_DropDownColumn()
        {
            this.CellTemplate = new FilterEditorGUI_DropDownCell();
        }
    }

    public class FilterEditorGUI_DropDownCell : DataGridViewComboBoxCell
    {
        private bool repaintQueued;
        protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle, TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
        {
            try
            {
                if (this.RowIndex != -1)
                {
                    DataGridView dataGridView = this.DataGridView;
                    // Only rows other than the current one are resolved by hand, and only while an
                    // editing control exists, when the combo's own lookup may be filtered down.
                    if (dataGridView.CurrentCellAddress.Y != rowIndex && this.IsInEditMode == false && dataGridView.EditingControl != null)
                    {
                        DataTable ds = DataTableInBindingSourceTools.GetAttachedDataTable((BindingSource)this.DataSource);
                        // Matches with object.Equals, so a boxed Int32 value only matches an Int32
                        // key, never a Int64 or string holding the same number.
                        DataRow te = ds.Rows.Cast<DataRow>().Where(row => object.Equals(row[this.ValueMember], value)).FirstOrDefault();
                        if (te != null)
                        {
                            repaintQueued = false;
                            return te[this.DisplayMember].ToString();
                        }
                        else
                        {
                            // No row holds this value yet, so the cell is queued for one repaint and
                            // shown empty until then.
                            if (!repaintQueued)
                            {
                                repaintQueued = true;
                                base.DataGridView.Invoke(new Action<DataGridViewCell>(base.DataGridView.InvalidateCell), this);
                            }
                            return null;
                        }
                    }
                }
                // Monos Auswahlzelle schlägt den Text zum Wert nicht nach (sie zeigt den Wert selbst, etwa „System.DBNull“): die Zeile
                // der Auswahl mit diesem Wert gibt ihren Text.
                if (this.IsInEditMode == false && this.DataSource is BindingSource bs && !string.IsNullOrEmpty(this.DisplayMember))
                {
                    DataRow te = bs.List.OfType<DataRowView>().Select(row => row.Row).Concat(DataTableInBindingSourceTools.GetAttachedDataTable(bs).Rows.Cast<DataRow>())
                        .FirstOrDefault(row => object.Equals(row[this.ValueMember], value));
                    if (te != null)
                        return te[this.DisplayMember].ToString();
                }
                return base.GetFormattedValue(value, rowIndex, ref cellStyle, valueTypeConverter, formattedValueTypeConverter, context);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Monos Auswahlzelle gibt beim Übernehmen den gewählten Text statt seines Werts weiter („Object of type 'System.String' cannot be
        /// converted to type …SqlConditionObject“ bei der Wahl eines Felds im Filterfenster): der Wert der Zeile mit diesem Text, wie .NET.
        /// </summary>
        public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle, TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
        {
            if (formattedValue is string text && this.DataSource is BindingSource bs && !string.IsNullOrEmpty(this.DisplayMember))
            {
                DataRowView te = bs.List.OfType<DataRowView>().FirstOrDefault(row => object.Equals(row[this.DisplayMember]?.ToString(), text));
                if (te != null)
                    return te[this.ValueMember];
            }
            return base.ParseFormattedValue(formattedValue, cellStyle, formattedValueTypeConverter, valueTypeConverter);
        }
    }
}
