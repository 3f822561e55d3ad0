using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace IxvoTia.Wo5.GUITools
{
    /// <summary>
    /// Gridspalte für Rtf-Inhalte: die Zellen zeigen und bearbeiten den reinen Text; ein Wert, der
    /// mit "{\rtf" beginnt, wird zur Anzeige in Text umgewandelt.
    /// </summary>
    public class OKRichTextBoxDataGridViewColumn : DataGridViewColumn
    {
        public OKRichTextBoxDataGridViewColumn()
            : base(new OKRichTextBoxDataGridViewCell())
        {
            SortMode = DataGridViewColumnSortMode.Automatic;
        }
    }

    /// <summary>
    /// Zelle der OKRichTextBoxDataGridViewColumn.
    /// </summary>
    public class OKRichTextBoxDataGridViewCell : DataGridViewTextBoxCell
    {
        [ThreadStatic]
        private static RichTextBox Converter;

        protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle,
            TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
        {
            string text = value as string;
            if (text != null && text.TrimStart().StartsWith(@"{\rtf", StringComparison.Ordinal))
                return ToPlainText(text);
            return base.GetFormattedValue(value, rowIndex, ref cellStyle, valueTypeConverter, formattedValueTypeConverter, context);
        }

        /// <summary>
        /// Der Text eines Rtf-Dokuments; ein unlesbares Dokument wird unverändert gezeigt.
        /// </summary>
        private static string ToPlainText(string rtf)
        {
            if (Converter == null) Converter = new RichTextBox();
            try
            {
                Converter.Rtf = rtf;
                return Converter.Text;
            }
            catch (ArgumentException)
            {
                return rtf;
            }
        }
    }
}
