/*
 * A DataGridView column whose cells hold a double but are edited as text with an optional percent
 * sign. Parsing strips the percent sign and spacing, then divides by 100, so typing "50 %" stores
 * 0.5. The column accepts only OKPercentCell templates, right-aligns and sorts automatically,
 * pushes MaxInputLength into cells that already exist, and carries its drop-down search settings
 * through Clone.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using System.ComponentModel;
using System.Text.RegularExpressions;

namespace IxvoTia.Wo5.GUITools
{
    [ToolboxBitmapAttribute(typeof(OKPercentColumn), "ToolboxBitmaps.KryptonTextBox.bmp")]
    public sealed class OKPercentColumn : DataGridViewColumn,
        IColumnSearchDropDownHandling
    {
        public OKPercentColumn()
            : base(new OKPercentCell())
        {
            this.SortMode = DataGridViewColumnSortMode.Automatic;
            this.TextBoxCellTemplate.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
        }

        public override string ToString()
        {
            // Can't be sure about the CellTemplate value, so construct our own string
            System.Text.StringBuilder sb = new System.Text.StringBuilder(64);
            sb.Append("KryptonDataGridViewTextBoxColumn { Name=");
            sb.Append(this.Name);
            sb.Append(", Index=");
            sb.Append(this.Index.ToString(System.Globalization.CultureInfo.CurrentCulture));
            sb.Append(" }");
            return sb.ToString();
        }

        #region MaxInputLength
        /// <summary>
        /// The getter throws when there is no cell template. The setter updates the template and
        /// then the cell in this column on every row. SharedRow reads rows without unsharing them,
        /// and cells that are not text box cells are skipped.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(typeof(int), "32767")]
        public int MaxInputLength
        {
            get
            {
                if (TextBoxCellTemplate == null)
                {
                    throw new System.InvalidOperationException("KryptonDataGridViewTextBoxColumn cell template required");
                }

                return TextBoxCellTemplate.MaxInputLength;
            }

            set
            {
                if (this.MaxInputLength != value)
                {
                    TextBoxCellTemplate.MaxInputLength = value;

                    DataGridView dataGridView = this.DataGridView;
                    if (dataGridView != null)
                    {
                        DataGridViewRowCollection rows = dataGridView.Rows;
                        int rowCount = rows.Count;
                        for (int i = 0; i < rowCount; i++)
                        {
                            DataGridViewRow dataGridViewRow = rows.SharedRow(i);
                            DataGridViewTextBoxCell dataGridViewCell = dataGridViewRow.Cells[this.Index] as DataGridViewTextBoxCell;
                            if (dataGridViewCell != null)
                            {
                                dataGridViewCell.MaxInputLength = value;
                            }
                        }
                    }
                }
            }
        }
        #endregion		

        /// <summary>
        /// Re-declared so the designer default matches the Automatic mode set in the constructor.
        /// </summary>
        [DefaultValue(typeof(DataGridViewColumnSortMode), "Automatic")]
        public new DataGridViewColumnSortMode SortMode
        {
            get { return base.SortMode; }
            set
            {
                base.SortMode = value;
            }
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public override DataGridViewCell CellTemplate
        {
            get { return base.CellTemplate; }
            set
            {
                // Ensure that the cell used for the template is an OKPercentCell.
                if (value != null && !(value is OKPercentCell))
                {
                    throw new InvalidCastException("Can only assign a object of type OKPercentCell");
                }
                base.CellTemplate = value;
            }
        }

        /// <summary>
        /// The cast cannot fail, because the CellTemplate setter admits only OKPercentCell or null.
        /// </summary>
        private OKPercentCell TextBoxCellTemplate
        {
            get { return (OKPercentCell)CellTemplate; }
        }

        #region IColumnSearchDropDownHandling Members
        bool isDropDownSearch;
        public bool IsDropDownSearch
        {
            get { return isDropDownSearch; }
            set { isDropDownSearch = value; }
        }
        IColumnSearchTrigger _SearchTrigger;
        public IColumnSearchTrigger SearchTrigger
        {
            get
            {
                return _SearchTrigger;
            }
            set
            {
                _SearchTrigger = value;
            }
        }
        #endregion

        /// <summary>
        /// Copies the drop-down search flag and trigger onto the clone; the trigger object is
        /// shared by reference, not duplicated.
        /// </summary>
        public override object Clone()
        {
            object ret = base.Clone();
            if (ret is OKPercentColumn)
            {
                ((OKPercentColumn)ret).isDropDownSearch = this.isDropDownSearch;
                ((OKPercentColumn)ret)._SearchTrigger = this._SearchTrigger;
            }
            return ret;
        }
    }
    
    /// <summary>
    /// Holds a double and edits it as a string, converting from percent text to a fraction on
    /// parse.
    /// </summary>
    public class OKPercentCell : KryptonDataGridViewTextBoxCell
    {
        public OKPercentCell()
        {
        }

        public override Type ValueType
        {
            get { return typeof(System.Double); }
        }

        public override object Clone()
        {
            return base.Clone() as OKPercentCell;
        }
        public override Type FormattedValueType
        {
            get
            {
                return typeof(string);
            }
        }
        protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle, TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
        {
            return base.GetFormattedValue(value, rowIndex, ref cellStyle, valueTypeConverter, formattedValueTypeConverter, context);
        }
        /// <summary>
        /// The regex removes a percent sign together with any whitespace before it, and any
        /// whitespace right after '+' or '-'; Trim then strips the ends. With '.' as the decimal
        /// separator, " - 12.5 %" becomes "-12.5", parses to -12.5 and returns -0.125. A parse
        /// failure is swallowed and leaves the preset 0.0, which returns 0. Results that are not
        /// double are returned unchanged.
        /// </summary>
        public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle, TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
        {
            if (formattedValue is String)
                formattedValue = Regex.Replace((string)formattedValue, @"(\s*%)|((?<=(-|\+))\s*)", String.Empty).Trim();
            object result = (double)0;
            try
            {
                result = base.ParseFormattedValue(formattedValue, cellStyle, formattedValueTypeConverter, valueTypeConverter);
            }
            catch
            {
                ;
            }

            if (result is double)
                return ((double)result) / 100;
            else
                return result;
        }
    }

}
