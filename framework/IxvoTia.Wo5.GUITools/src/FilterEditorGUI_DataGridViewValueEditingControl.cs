/*
 * Editing controls that FilterEditorGUI_DataGridViewValueCell.EditType chooses from: a plain text
 * box, a date picker, a relation combo and an integer spinner. Each one that implements
 * IDataGridViewEditingControl keeps the row index, owning grid and changed flag the grid assigns,
 * and on a value change sets that flag and marks the grid's current cell dirty. Values pass
 * through EditingControlFormattedValue as strings; the setters parse text and ignore any other
 * object. Each of them keeps the arrow, Home, End and page keys for itself and leaves every other
 * key to the grid.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using System.Drawing;

namespace IxvoTia.Wo5.GUITools
{
    internal sealed class FilterGUI_TextBoxEditingControl : DataGridViewTextBoxEditingControl
    {
        public override void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
        {
            // The editor always shows a white background, overriding the cell's back color before
            // the base applies the rest of the style.
            dataGridViewCellStyle.BackColor = Color.White;
            base.ApplyCellStyleToEditingControl(dataGridViewCellStyle);
        }
    }

    /// <summary>
    /// Date picker used as a grid editor, showing the short date format.
    /// </summary>
    internal sealed class FilterGUI_DateTimeEditingControl : DateTimePicker, IDataGridViewEditingControl
    {
        private DataGridView dataGridView;
        private bool valueChanged;
        private int rowIndex;

        public FilterGUI_DateTimeEditingControl()
        {
            this.Format = DateTimePickerFormat.Short;
        }

        public object EditingControlFormattedValue
        {
            // The formatted value is the short date text of the picker's value, in the current
            // culture.
            get { return this.Value.ToShortDateString(); }
            set
            {
                string text = value as string;
                if (text != null)
                {
                    // DateTime.Parse throws on text that is not a date; a non-string value leaves
                    // the picker unchanged.
                    this.Value = DateTime.Parse(text);
                }
            }
        }

        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
        {
            return EditingControlFormattedValue;
        }

        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
        {
            this.Font = dataGridViewCellStyle.Font;
            // Errors from setting the calendar colours are ignored so that the font still applies.
            try
            {
                this.CalendarForeColor = dataGridViewCellStyle.ForeColor;
                this.CalendarMonthBackground = dataGridViewCellStyle.BackColor;
            }
            catch
            {
            }
        }

        public int EditingControlRowIndex
        {
            get { return rowIndex; }
            set { rowIndex = value; }
        }

        public bool EditingControlWantsInputKey(Keys key, bool dataGridViewWantsInputKey)
        {
            // Only the modifier-free key code is compared, so Shift+Left is kept by the control as
            // well.
            switch (key & Keys.KeyCode)
            {
                case Keys.PageUp:
                case Keys.PageDown:
                case Keys.End:
                case Keys.Home:
                case Keys.Left:
                case Keys.Up:
                case Keys.Right:
                case Keys.Down:
                    return true;
                default:
                    return false;
            }
        }

        public void PrepareEditingControlForEdit(bool selectAll)
        {
        }

        public bool RepositionEditingControlOnValueChange
        {
            get { return false; }
        }

        public DataGridView EditingControlDataGridView
        {
            get { return dataGridView; }
            set { dataGridView = value; }
        }

        public bool EditingControlValueChanged
        {
            get { return valueChanged; }
            set { valueChanged = value; }
        }

        public Cursor EditingPanelCursor
        {
            get { return base.Cursor; }
        }

        /// <summary>
        /// Flags the edit and tells the grid the cell is dirty. This relies on the grid having
        /// assigned EditingControlDataGridView before the value changes.
        /// </summary>
        protected override void OnValueChanged(EventArgs eventargs)
        {
            valueChanged = true;
            EditingControlDataGridView.NotifyCurrentCellDirty(true);
            base.OnValueChanged(eventargs);
        }
    }

    /// <summary>
    /// Combo used for cells bound to a DataRelation; the cell binds it to the relation's parent
    /// table, with the key as ValueMember.
    /// </summary>
    internal sealed class FilterGUI_RelationEditingControl : IxvoTia.Wo5.GUITools.OKCombobox, IDataGridViewEditingControl
    {
        private DataGridView _EditingControlDataGridView;
        private int _EditingControlRowIndex;
        private bool _EditingControlValueChanged;

        public FilterGUI_RelationEditingControl()
        {
            ShowEditButton = false;
        }

        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
        {
            ((Control)this).Font = dataGridViewCellStyle.Font;
            ((Control)this).BackColor = dataGridViewCellStyle.BackColor;
            ((Control)this).ForeColor = dataGridViewCellStyle.ForeColor;
        }

        public DataGridView EditingControlDataGridView
        {
            get { return _EditingControlDataGridView; }
            set { _EditingControlDataGridView = value; }
        }

        /// <summary>
        /// The formatted value is the displayed text, which the cell's SetValue compares against to
        /// swap in the key.
        /// </summary>
        public object EditingControlFormattedValue
        {
            get { return ((Control)this).Text; }
            set
            {
                string text = value as string;
                if (text != null)
                {
                    ((Control)this).Text = text;
                    // If the combo's Text after assignment differs from the given text (ignoring
                    // case), the text matched no item, so the selection is cleared.
                    if (string.Compare(text, ((Control)this).Text, true, CultureInfo.CurrentCulture) != 0)
                    {
                        SelectedIndex = -1;
                    }
                }
            }
        }

        public int EditingControlRowIndex
        {
            get { return _EditingControlRowIndex; }
            set { _EditingControlRowIndex = value; }
        }

        public bool EditingControlValueChanged
        {
            get { return _EditingControlValueChanged; }
            set { _EditingControlValueChanged = value; }
        }

        public bool EditingControlWantsInputKey(Keys key, bool dataGridViewWantsInputKey)
        {
            switch (key & Keys.KeyCode)
            {
                case Keys.PageUp:
                case Keys.PageDown:
                case Keys.End:
                case Keys.Home:
                case Keys.Left:
                case Keys.Up:
                case Keys.Right:
                case Keys.Down:
                    return true;
                default:
                    return false;
            }
        }

        public Cursor EditingPanelCursor
        {
            get { return Cursors.Default; }
        }

        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
        {
            return EditingControlFormattedValue;
        }

        public void PrepareEditingControlForEdit(bool selectAll)
        {
        }

        public bool RepositionEditingControlOnValueChange
        {
            get { return false; }
        }

        /// <summary>
        /// Any change of the selected key marks the edit as changed and the grid cell dirty, as the
        /// other editors do.
        /// </summary>
        protected override void OnSelectedValueChanged(EventArgs e)
        {
            _EditingControlValueChanged = true;
            EditingControlDataGridView.NotifyCurrentCellDirty(true);
            base.OnSelectedValueChanged(e);
        }

        /// <summary>
        /// Selected key of the bound parent row, read by the cell's SetValue to store the key
        /// instead of the display text.
        /// </summary>
        public object Value
        {
            get { return base.SelectedValue; }
            set { base.SelectedValue = value; }
        }
    }

    /// <summary>
    /// Integer editor built on NumericUpDown.
    /// </summary>
    internal sealed class OKIntegerEditingControl : NumericUpDown, IDataGridViewEditingControl
    {
        private DataGridView _EditingControlDataGridView;
        private int _EditingControlRowIndex;
        private bool _EditingControlValueChanged;

        public OKIntegerEditingControl()
        {
            // The range covers every int, so stored ints between -2147483648 and 2147483647 can be
            // shown.
            this.Maximum = int.MaxValue;
            this.Minimum = int.MinValue;
        }

        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
        {
            this.Font = dataGridViewCellStyle.Font;
            this.BackColor = dataGridViewCellStyle.BackColor;
            this.ForeColor = dataGridViewCellStyle.ForeColor;
        }

        public DataGridView EditingControlDataGridView
        {
            get { return _EditingControlDataGridView; }
            set { _EditingControlDataGridView = value; }
        }

        public object EditingControlFormattedValue
        {
            // The decimal value's text is the formatted value handed back to the grid.
            get { return this.Value.ToString(); }
            set
            {
                string text = value as string;
                if (text != null)
                {
                    // decimal.Parse throws on non-numeric text, and a number outside the int
                    // range, e.g. 3000000000, is rejected by the Value setter.
                    this.Value = decimal.Parse(text);
                }
            }
        }

        public int EditingControlRowIndex
        {
            get { return _EditingControlRowIndex; }
            set { _EditingControlRowIndex = value; }
        }

        public bool EditingControlValueChanged
        {
            get { return _EditingControlValueChanged; }
            set { _EditingControlValueChanged = value; }
        }

        public bool EditingControlWantsInputKey(Keys key, bool dataGridViewWantsInputKey)
        {
            switch (key & Keys.KeyCode)
            {
                case Keys.PageUp:
                case Keys.PageDown:
                case Keys.End:
                case Keys.Home:
                case Keys.Left:
                case Keys.Up:
                case Keys.Right:
                case Keys.Down:
                    return true;
                default:
                    return false;
            }
        }

        public Cursor EditingPanelCursor
        {
            get { return Cursors.Default; }
        }

        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
        {
            return EditingControlFormattedValue;
        }

        public void PrepareEditingControlForEdit(bool selectAll)
        {
        }

        public bool RepositionEditingControlOnValueChange
        {
            get { return false; }
        }

        protected override void OnValueChanged(EventArgs e)
        {
            _EditingControlValueChanged = true;
            EditingControlDataGridView.NotifyCurrentCellDirty(true);
            base.OnValueChanged(e);
        }
    }
}
