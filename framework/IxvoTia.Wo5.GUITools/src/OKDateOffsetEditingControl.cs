/*
 * Adapts a date-offset box to act as a DataGridView cell editor. The grid reads and writes the
 * cell as text through EditingControlFormattedValue, pushes cell styles through
 * ApplyCellStyleToEditingControl, and asks EditingControlWantsInputKey which navigation keys the
 * editor keeps. Every text change flags the editor as changed and marks the grid's current cell
 * dirty. Detach closes the date drop-down menu when the grid removes the editor.
 */
using System;
using System.Windows.Forms;
using IxvoTia.OfficeKit;
using IxvoTia.OfficeKit.Krypton.Toolkit;

namespace IxvoTia.Wo5.GUITools
{
    public class OKDateOffsetEditingControl : OKDateOffsetBox, IDataGridViewEditingControl, IEditingControlDetaching
    {
        public OKDateOffsetEditingControl()
        {
        }

        /// <summary>
        /// The value round-trips through DateOffset text. The getter returns DO.ToString(), or an
        /// empty string when there is no value. The setter parses a non-empty string; otherwise it
        /// assigns the value as a DateOffset, so null, an empty string or any other type leaves
        /// DateOffset_Value null.
        /// </summary>
        public object EditingControlFormattedValue
        {
            get
            {
                DateOffset DO = this.DateOffset_Value;
                if (DO != null) return DO.ToString();
                return String.Empty;
            }
            set
            {
                string s = value as String;
                if (!String.IsNullOrEmpty(s))
                    DateOffset_Value = DateOffset.Parse(s);
                else
                    DateOffset_Value = value as DateOffset;
            }
        }
        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
        {
            return EditingControlFormattedValue;
        }

        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
        {
            this.Font = dataGridViewCellStyle.Font;
            // Any exception from setting the colours is swallowed, and the font assigned above
            // stays applied.
            try
            {
                this.ForeColor = dataGridViewCellStyle.ForeColor;
                this.BackColor = dataGridViewCellStyle.BackColor;
            }
            catch { ;}
        }

        int rowIndex;
        public int EditingControlRowIndex
        {
            get
            {
                return rowIndex;
            }
            set
            {
                rowIndex = value;
            }
        }

        /// <summary>
        /// Left and Up stay in the editor unless the caret sits at position 0 with no selection and
        /// the grid wants the key. Down and Right follow the same rule at the end of the text.
        /// Home, End, Next and Prior always stay in the editor, and every other key goes to the
        /// grid. Example: caret at 0, Left pressed, grid wants it, so the result is false and the
        /// grid moves to the previous cell.
        /// </summary>
        public bool EditingControlWantsInputKey(Keys key, bool dataGridViewWantsInputKey)
        {
            switch (key & Keys.KeyCode)
            {
                case Keys.Left:
                case Keys.Up:
                    return !(((this.SelectionStart == 0) && (this.SelectionLength == 0)) && dataGridViewWantsInputKey);

                case Keys.Down:
                case Keys.Right:
                    return !(((this.SelectionStart == this.Text.Length) && (this.SelectionLength == 0)) && dataGridViewWantsInputKey);

                case Keys.Home:
                case Keys.End:
                case Keys.Next:
                case Keys.Prior:
                    return true;
            }
            return false;
        }

        public void PrepareEditingControlForEdit(bool selectAll)
        {
        }

        public bool RepositionEditingControlOnValueChange
        {
            get { return false; }
        }

        DataGridView dataGridView;
        public DataGridView EditingControlDataGridView
        {
            get
            {
                return dataGridView;
            }
            set
            {
                dataGridView = value;
            }
        }

        bool valueChanged;
        public bool EditingControlValueChanged
        {
            get { return valueChanged; }
            set { valueChanged = value; }
        }

        public Cursor EditingPanelCursor
        {
            get
            {
                return this.Cursor;
            }
        }

        /// <summary>
        /// Setting valueChanged and calling NotifyCurrentCellDirty before base raises TextChanged
        /// lets the grid see the edit as pending, so it commits the value when the cell is left.
        /// </summary>
        protected override void OnTextChanged(EventArgs e)
        {
            this.valueChanged = true;
            this.EditingControlDataGridView.NotifyCurrentCellDirty(true);
            base.OnTextChanged(e);
        }

        #region IEditingControlDetaching Members

        /// <summary>
        /// Closes the date context menu so it does not stay open after the grid takes the editor
        /// away.
        /// </summary>
        public void Detach()
        {
            this.ContextMenuDate.Close(ToolStripDropDownCloseReason.CloseCalled);
        }

        #endregion
    }
}
