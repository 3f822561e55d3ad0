/*
 * Edits and shows a decimal amount as text. Before handing input to the base parser,
 * ParseFormattedValue strips the currency symbol from the owning OKCurrencyColumn's settings, the
 * culture's group separator and any spaces after a sign, and it turns any parse failure into
 * DBNull. The editor is filled with the raw value rather than the formatted text, and Paint can
 * draw a red mark above the content.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Krypton.Toolkit;

namespace IxvoTia.Wo5.GUITools {
    public class OKCurrencyCell : KryptonDataGridViewTextBoxCell {

        /// <summary>
        /// Read only in Paint, where it turns on the red top mark.
        /// </summary>
        private Boolean IsRoundedDisplay;

        public OKCurrencyCell()
            : base() {
        }

        public override Type ValueType {
            get {
                return typeof(decimal);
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
            return base.GetFormattedValue(value, rowIndex, ref cellStyle, valueTypeConverter, formattedValueTypeConverter, context);
        }


        public override object ParseFormattedValue(
            object formattedValue,
            DataGridViewCellStyle cellStyle,
            TypeConverter formattedValueTypeConverter,
            TypeConverter valueTypeConverter) {

            // if Currency like "TTTT €" remove the "€"
            if (formattedValue is String) {
                // The owning column has to be an OKCurrencyColumn, because the symbol comes from
                // its Settings.
                String cur = (String)((OKCurrencyColumn)OwningColumn).Settings[SettingsManager.GlobalSetting.Format_WaehrungSymbol];
                if (String.IsNullOrEmpty(cur)) {
                    formattedValue = ((String)formattedValue).Replace(System.Globalization.CultureInfo.CurrentCulture.NumberFormat.CurrencyGroupSeparator, String.Empty).Trim();
                }
                else {
                    formattedValue = ((String)formattedValue).Replace(cur, String.Empty)
                        .Replace(System.Globalization.CultureInfo.CurrentCulture.NumberFormat.CurrencyGroupSeparator, String.Empty).Trim();
                }
                // Removing spaces between sign and numbers
                formattedValue = System.Text.RegularExpressions.Regex.Replace((String)formattedValue,"((?<=(-|\\+))\\s*)",String.Empty).Trim();
            }

            object res = (decimal)0;
            // Any exception from the base parser, such as for text that is not a number, returns
            // DBNull.Value instead of propagating.
            try {
                res = base.ParseFormattedValue(formattedValue, cellStyle, formattedValueTypeConverter, valueTypeConverter);
            }
            catch {
                return DBNull.Value;
            }
            return res;
        }

        public override void InitializeEditingControl(int rowIndex,
            object initialFormattedValue,
            DataGridViewCellStyle dataGridViewCellStyle) {
            // Uses the stored value's ToString instead of initialFormattedValue, so the editor
            // shows no symbol or grouping. A shared row (RowIndex -1) or a null value gives an
            // empty editor.
            base.InitializeEditingControl(rowIndex, RowIndex == -1 || Value == null ? string.Empty : Value.ToString(), dataGridViewCellStyle);
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts) {
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
            if (IsRoundedDisplay && 
                (paintParts & DataGridViewPaintParts.ContentForeground) == DataGridViewPaintParts.ContentForeground) {
                // Drawn after the base paint so it lies on top. It runs one pixel below the top
                // edge from the horizontal middle to the right edge, and only when the foreground
                // is painted.
                graphics.DrawLine( Pens.Red, (cellBounds.Left+cellBounds.Right)/2, cellBounds.Top+1, cellBounds.Right,cellBounds.Top+1);            
            }
        }
	}
}
