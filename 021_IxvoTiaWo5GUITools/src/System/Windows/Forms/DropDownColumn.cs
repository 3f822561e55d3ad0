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
                            return te[this.DisplayMember].ToString();
                        }
                        else
                        {
                            // No row holds this value yet, so the cell is queued for a repaint and
                            // shown empty until then.
                            base.DataGridView.Invoke(new Action<DataGridViewCell>(base.DataGridView.InvalidateCell), this);
                            return null;
                        }
                    }
                }
                return base.GetFormattedValue(value, rowIndex, ref cellStyle, valueTypeConverter, formattedValueTypeConverter, context);
            }
            catch
            {
                throw;
            }
        }
    }
}
