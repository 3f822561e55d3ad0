/*
 * Builds a small fixed-border form with one text box in a group box and OK/Cancel buttons that
 * close it with their DialogResult. EditValue moves the value between T and the text box, using
 * the TypeConverter of T in both directions; strings are passed through unconverted.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace IxvoTia.OfficeKit.GUITools
{
    /// <summary>
    /// Kleiner Dialog zum Bearbeiten eines einzelnen Wertes. Der Wert wird als Text bearbeitet und
    /// über den TypeConverter von T gewandelt; groupBox1 trägt die Beschreibung des Wertes.
    /// </summary>
    public class EditBox<T> : Form
    {
        public GroupBox groupBox1;
        private TextBox ValueBox;
        private Button OkButton;
        private Button CancelButton_;

        public EditBox()
        {
            groupBox1 = new GroupBox();
            ValueBox = new TextBox();
            OkButton = new Button();
            CancelButton_ = new Button();
            // Layout is suspended while positions and anchors are set and resumed at the end, so
            // the group box and the form are each laid out once.
            SuspendLayout();
            groupBox1.SuspendLayout();

            ValueBox.Location = new Point(8, 20);
            ValueBox.Size = new Size(344, 20);
            ValueBox.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;

            groupBox1.Text = "Wert";
            groupBox1.Location = new Point(8, 8);
            groupBox1.Size = new Size(360, 52);
            groupBox1.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            groupBox1.Controls.Add(ValueBox);

            OkButton.Text = "OK";
            OkButton.DialogResult = DialogResult.OK;
            OkButton.Location = new Point(212, 68);
            OkButton.Size = new Size(75, 23);

            CancelButton_.Text = "Abbrechen";
            CancelButton_.DialogResult = DialogResult.Cancel;
            CancelButton_.Location = new Point(293, 68);
            CancelButton_.Size = new Size(75, 23);

            Text = "Bearbeiten";
            ClientSize = new Size(376, 99);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            // Enter triggers OK and Escape triggers Cancel; each button's DialogResult then closes
            // the dialog with that result.
            AcceptButton = OkButton;
            CancelButton = CancelButton_;
            Controls.Add(groupBox1);
            Controls.Add(OkButton);
            Controls.Add(CancelButton_);

            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ResumeLayout(false);
        }

        /// <summary>
        /// Der bearbeitete Wert. Ein leerer Text ergibt für Nicht-String-Typen default(T).
        /// </summary>
        public T EditValue
        {
            get
            {
                // For string the text is returned as is, so an empty box gives an empty string,
                // not null.
                if (typeof(T) == typeof(string))
                    return (T)(object)ValueBox.Text;
                // Empty text for other types yields default(T), for example 0 for int.
                if (ValueBox.Text.Length == 0)
                    return default(T);
                // Text the converter cannot parse makes ConvertFromString throw, and nothing here
                // catches the exception.
                return (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromString(ValueBox.Text);
            }
            set
            {
                // Null becomes empty text, which the getter reads back as default(T) for
                // non-string types.
                ValueBox.Text = value == null ? string.Empty : TypeDescriptor.GetConverter(typeof(T)).ConvertToString(value);
            }
        }
    }
}
