/*
 * Shows read-only text built from a format string whose tokens are replaced by other values. In a
 * data-bound column the cell treats its own value as a primary key, finds that row in SourceTable
 * and fills the tokens from its fields. In an unbound column it fills them from the formatted
 * values of the other cells in its grid row. The text is computed in GetFormattedValue, and again
 * in Paint while needsRefresh is set; RequestRefresh sets that flag when related data changes. The
 * cell can't be edited: it has no editing control, and parsing yields null.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using System.Text.RegularExpressions;
using System.Text;
using IxvoTia.RegularExpression;

namespace IxvoTia.Wo5.GUITools {
    public class OKCombinedViewCell : KryptonDataGridViewTextBoxCell {

		/// <summary>
		/// Table searched by key for data-bound columns. Like the format, it is set on the column's
		/// template, and Clone copies it to each new cell.
		/// </summary>
		private DataTable _SourceTable;
        private String _CombiningFormat = "{ALL, }";

        /// <summary>
        /// Shared by all cells; its Col, All and Delimiter groups drive the replacement callbacks
        /// below.
        /// </summary>
        private static Regex CombiningReplacer = new CombiningReplacer();
        /// <summary>
        /// Starts as true so the first paint computes the text, and is cleared after each
        /// computation.
        /// </summary>
        private bool needsRefresh = true;

        public OKCombinedViewCell()
            : base() {
        }


        // Override the Clone method so that the format and the source table are copied.
        public override object Clone() {
            OKCombinedViewCell cell = base.Clone() as OKCombinedViewCell;
            if (cell != null) {
                cell._CombiningFormat = _CombiningFormat;
                cell._SourceTable = _SourceTable;
            }
            return cell;
        }

        /// <summary>
        /// The stored value is an int, which a data-bound column uses as the key into SourceTable.
        /// </summary>
        public override Type ValueType {
            get {
                return typeof(int);
            }
        }
        public override Type FormattedValueType {
            get {
                return typeof(String);
            }

        }
        protected override object GetFormattedValue(object value,
            int rowIndex,
            ref DataGridViewCellStyle cellStyle,
            TypeConverter valueTypeConverter,
            TypeConverter formattedValueTypeConverter,
            DataGridViewDataErrorContexts context) {

            // The combined text replaces the raw value before base formatting applies the cell
            // style.
            value = GetFormattedValueImp( value, rowIndex);

            return base.GetFormattedValue(value, rowIndex, ref cellStyle, valueTypeConverter, formattedValueTypeConverter, context);
        }

        private object GetFormattedValueImp(object value) {
            return GetFormattedValueImp(value, RowIndex);
        }

        private object GetFormattedValueImp(object value, int rowIndex) {
            // Bound columns look the value up in SourceTable. Unbound columns need a real row, so
            // with a shared row index of -1 the value passes through unchanged.
            if (OwningColumn.IsDataBound) {
                value = GetFormattedValue(SourceTable, value);
            }
            else if (rowIndex >= 0) {
                value = GetFormattedValue( DataGridView.Rows[rowIndex]);
            }
            needsRefresh = false;
            return value;
        }

        public override object ParseFormattedValue(
            object formattedValue,
            DataGridViewCellStyle cellStyle,
            TypeConverter formattedValueTypeConverter,
            TypeConverter valueTypeConverter) {
            // Always null, so the cell never writes a value back.
            return null;
        }

        public override Type EditType {
            get {
                return null;
            }
        }

        public override void InitializeEditingControl(int rowIndex,
            object initialFormattedValue,
            DataGridViewCellStyle dataGridViewCellStyle) {
        }

        internal String CombiningFormat {
            get {
                return _CombiningFormat;
            }
            set {
                _CombiningFormat = value;
            }
        }

        public DataTable SourceTable {
            get {
                return _SourceTable;
            }
            set {
                _SourceTable = value;
            }
        }


        /// <summary>
        /// A Col token that names this cell's own column stays as literal text, so a cell never
        /// formats itself. Example: other cells "North" and "12" with delimiter ", " build "North,
        /// 12, ", and cutting the last two characters gives "North, 12".
        /// </summary>
        public String GetFormattedValue(DataGridViewRow Row) {
            return CombiningReplacer.Replace(CombiningFormat, delegate(Match m) {
                if (m.Groups["Col"].Success) {
                    DataGridViewCell cell = Row.Cells[m.Groups["Col"].Value];
                    if (cell == this || cell.ColumnIndex == ColumnIndex) {
                        return m.Value;
                    }
                    return cell.FormattedValue.ToString();
                }
                if (m.Groups["All"].Success) {
                    StringBuilder res = new StringBuilder();
                    string delimiter = m.Groups["Delimiter"].Success
                            ? m.Groups["Delimiter"].Value
                            : String.Empty;
                    foreach (DataGridViewCell cell in Row.Cells) {
                        if (cell == this || cell.ColumnIndex == ColumnIndex) {
                            continue;
                        }
                        res.Append(cell.FormattedValue);
                        res.Append(delimiter);
                    }
                    // remove last delimeter
                    if (res.Length > 0) {
                        // With an empty delimiter this removes zero characters.
                        res.Remove(res.Length - delimiter.Length, delimiter.Length);
                    }
                    return res.ToString();
                }
                return m.Value;
            });
        }

        public String GetFormattedValue(DataTable Table, Object Key) {
            if (Table == null) {
                return String.Empty;
            }
            // Rows.Find needs the table to have a primary key. A null table or a key that is not
            // found gives an empty string.
            DataRow Row = Table.Rows.Find(Key);
            if (Row == null) {
                return String.Empty;
            }
            return CombiningReplacer.Replace(CombiningFormat, delegate(Match m) {
                if (m.Groups["Col"].Success) {
                    // An unknown column name throws, and a DBNull field becomes an empty string
                    // through ToString.
                    Object val = Row[m.Groups["Col"].Value];
                    if (val == null) {
                        return String.Empty;
                    }

                    return val.ToString();
                }
                if (m.Groups["All"].Success) {
                    StringBuilder res = new StringBuilder();
                    string delimiter = m.Groups["Delimiter"].Success
                            ? m.Groups["Delimiter"].Value
                            : String.Empty;
                    // Unlike the grid version, this joins every field of the row, including the
                    // key itself, and null fields still get their delimiter.
                    foreach (Object val in Row.ItemArray) {
                        if (val!=null) {
                            res.Append( val.ToString());
                        }
                        res.Append(delimiter);
                    }
                    // remove last delimeter
                    if (res.Length > 0) {
                        res.Remove(res.Length - delimiter.Length, delimiter.Length);
                    }
                    return res.ToString();
                }
                return m.Value;
            });
        }

        public void RequestRefresh() {

            // Only the current row raises CellValueChanged, so the grid is told of the change for
            // that row. Other rows get new text on their next paint through needsRefresh. The
            // owning column ignores change events from its own index, so this raise does not come
            // back here.
            if (DataGridView.CurrentRow != null && DataGridView.CurrentRow.Index == RowIndex) {
                RaiseCellValueChanged(new DataGridViewCellEventArgs(ColumnIndex, RowIndex));
            }

            needsRefresh = true;
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts) {
            // While the flag is set, freshly combined text replaces the formattedValue passed in.
            if (needsRefresh) {
                formattedValue = GetFormattedValueImp(value, rowIndex);
            }
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
        }
	}
}
