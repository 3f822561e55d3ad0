/*
 * A combo box that works as a DataGridView editing control: the cell's value is the combo's Text,
 * and choosing a list entry marks the current cell dirty. The grid sets the value through
 * EditingControlFormattedValue and reads it back through GetEditingControlFormattedValue.
 * EditingControlWantsInputKey decides which keys stay with the open list and which go to the grid.
 */
using System;
using System.Windows.Forms;

namespace IxvoTia.Wo5.GUITools
{
    /// <summary>
    /// Editing-Control der OKChoiceDropDownCell: ein OKCombobox, das dem Grid jede Auswahl als
    /// Wertänderung meldet.
    /// </summary>
    public class OKChoiceDropDownEditingControl : OKCombobox, IDataGridViewEditingControl
    {
        /// <summary>
        /// Set to true only by a real selection in OnSelectedIndexChanged; the grid reads and
        /// resets it through EditingControlValueChanged.
        /// </summary>
        private bool valueChanged;

        public OKChoiceDropDownEditingControl()
        {
            TabStop = false;
        }

        public DataGridView EditingControlDataGridView { get; set; }

        public object EditingControlFormattedValue
        {
            get { return GetEditingControlFormattedValue(DataGridViewDataErrorContexts.Formatting); }
            set
            {
                string text = value as string;
                if (text == null) return;
                Text = text;
                // If the combo did not keep the assigned text (compared ignoring case), the
                // selection is cleared so it cannot contradict the text.
                if (string.Compare(text, Text, true, System.Globalization.CultureInfo.CurrentCulture) != 0)
                    SelectedIndex = -1;
            }
        }

        public int EditingControlRowIndex { get; set; }

        public bool EditingControlValueChanged
        {
            get { return valueChanged; }
            set { valueChanged = value; }
        }

        public Cursor EditingPanelCursor
        {
            get { return Cursors.Default; }
        }

        public bool RepositionEditingControlOnValueChange
        {
            get { return false; }
        }

        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
        {
            Font = dataGridViewCellStyle.Font;
            if (dataGridViewCellStyle.BackColor.A < 255)
            {
                // The combo box cannot be transparent; blend with the grid background instead.
                var opaque = System.Drawing.Color.FromArgb(255, dataGridViewCellStyle.BackColor);
                StateCommon.ComboBox.Back.Color1 = opaque;
                EditingControlDataGridView.EditingPanel.BackColor = opaque;
            }
            else
                StateCommon.ComboBox.Back.Color1 = dataGridViewCellStyle.BackColor;
            StateCommon.ComboBox.Content.Color1 = dataGridViewCellStyle.ForeColor;
        }

        /// <summary>
        /// Pfeiltasten, Bild-auf/ab, Pos1/Ende und F4 bleiben beim Control, solange die Liste
        /// aufgeklappt ist oder sie die Liste bedienen; alles andere entscheidet das Grid.
        /// </summary>
        public bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
        {
            // Masking with KeyCode drops the modifiers, so Alt+Down is handled the same as Down.
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Down:
                case Keys.Up:
                case Keys.PageDown:
                case Keys.PageUp:
                case Keys.F4:
                    return true;
                case Keys.Home:
                case Keys.End:
                case Keys.Enter:
                case Keys.Escape:
                    // While the list is closed, these keys go to the grid, for example so Enter
                    // and Escape commit or cancel the edit.
                    return DroppedDown;
            }
            // For any other key, the control takes it only when the grid does not want it.
            return !dataGridViewWantsInputKey;
        }

        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
        {
            return Text;
        }

        public void PrepareEditingControlForEdit(bool selectAll)
        {
            // DropDownList has no editable text, so there is nothing to select.
            if (selectAll && DropDownStyle != ComboBoxStyle.DropDownList)
                SelectAll();
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            // Index -1 (for example, after the formatted-value setter clears the selection) is not
            // reported, and without a grid there is nobody to notify.
            if (SelectedIndex != -1 && EditingControlDataGridView != null)
            {
                valueChanged = true;
                EditingControlDataGridView.NotifyCurrentCellDirty(true);
            }
        }
    }
}
