/*
 * Drop-down editor control that lists the rows of a BindingSource in a read-only grid and lets the
 * user pick one by its Name column. A filter box and a check item in the menu strip rebuild the
 * BindingSource filter as a LIKE pattern on Name, matching either anywhere in the name or only at
 * its start. Keys pressed anywhere in the control are routed by DoKeyDown: letters go into the
 * filter box and arrow or page keys move the grid's current row. Enter or a double-click stores
 * the chosen Name in _Selection and closes the drop-down through the editor service, after which
 * the caller reads Selection. DataSource must be set, and SetSelection may then mark a starting
 * row before the control is shown.
 */
using System;
using System.Data;
using System.Windows.Forms.Design;

using System.Windows.Forms;
using System.Drawing;

using System.Text;

namespace IxvoTia.Wo5.GUITools.Design
{
    internal partial class ComponentSelectionDropDown : UserControl
    {
        /// <summary>
        /// Name value of the accepted row; stays null until AcceptSelectAndExit finds a selected
        /// row, and is read back through Selection.
        /// </summary>
        public string _Selection;

        /// <summary>
        /// Editor service hosting this control; Exit calls its CloseDropDown to end the drop-down.
        /// </summary>
        IWindowsFormsEditorService CloseService;

        int initCurrRow = -1;

        public ComponentSelectionDropDown(IWindowsFormsEditorService CloseService)
            : base()
        {
            this.InitializeComponent();

            this.dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.Dock = DockStyle.Fill;
            this.CloseService = CloseService;
            // The grid gets two KeyDown handlers: the Enter handler runs first and may close the
            // drop-down, then Ctrl_KeyDown routes the key. RowsAdded starts with the one-shot
            // handler that installs the per-row styling.
            this.dataGridView1.CellDoubleClick += new DataGridViewCellEventHandler(PropertyDescriptorListBox_CellClick);
            this.dataGridView1.KeyDown += new KeyEventHandler(PropertyDescriptorListBox_KeyDown);
            this.dataGridView1.RowsAdded += new DataGridViewRowsAddedEventHandler(PropertySelectionControl_RowsAddedOnce);
            this.dataGridView1.KeyDown += new KeyEventHandler(Ctrl_KeyDown);
            this.toolStripTextBox1.KeyDown += new KeyEventHandler(toolStripTextBox1_KeyDown);
        }

        private void toolStripTextBox1_KeyDown(object sender, KeyEventArgs e)
        {
            // Passes the inner TextBox rather than the ToolStripTextBox so DoKeyDown can compare
            // sender with toolStripTextBox1.TextBox and leave typing inside the box to the box
            // itself.
            this.Ctrl_KeyDown(((ToolStripTextBox)sender).TextBox, e);
        }

        private void Ctrl_KeyDown(object sender, KeyEventArgs e)
        {
            this.DoKeyDown((Control)sender, e);
        }

        private void PropertySelectionControl_RowsAddedOnce(object sender, DataGridViewRowsAddedEventArgs e)
        {
            this.dataGridView1.RowsAdded -= new DataGridViewRowsAddedEventHandler(PropertySelectionControl_RowsAddedOnce);
            this.dataGridView1.RowsAdded -= new DataGridViewRowsAddedEventHandler(PropertySelectionControl_RowsAdded_standard);
            // Removing before adding keeps exactly one subscription even if the handler was
            // already attached.
            this.dataGridView1.RowsAdded += new DataGridViewRowsAddedEventHandler(PropertySelectionControl_RowsAdded_standard);
            this.dataGridView1.SelectionChanged -= new EventHandler(PropertySelectionControl_SelectionChanged);
            this.dataGridView1.SelectionChanged += new EventHandler(PropertySelectionControl_SelectionChanged);

            // The standard handler was not yet subscribed when this first batch arrived, so it is
            // called directly for these rows.
            this.PropertySelectionControl_RowsAdded_standard(sender, e);

        }

        private void PropertySelectionControl_RowsAdded_standard(object sender, DataGridViewRowsAddedEventArgs e)
        {
            // Visits rows e.RowIndex through e.RowIndex + e.RowCount - 1; RowIndex 3 with RowCount
            // 2 styles rows 3 and 4.
            for (int i = e.RowIndex + e.RowCount, n = e.RowIndex; n < i; n++)
            {
                DataGridViewRow Row = this.dataGridView1.Rows[n];

                // isCategoryRow returns false for every row, so as the code stands the white
                // branch below runs for all rows.
                if (this.isCategoryRow(Row))
                {
                    // The category font is the grid font divided by 1.2 and truncated to whole
                    // points: 8.25 pt gives 6.875, cast to 6.
                    Font NewFont = new Font(this.dataGridView1.Font.FontFamily, (int)(this.dataGridView1.Font.SizeInPoints / 1.2f), FontStyle.Bold);
                    foreach (DataGridViewCell Cell in Row.Cells)
                    {
                        Cell.Style.BackColor = Color.Aqua;
                        Cell.Style.Font = NewFont;
                    }
                    Row.Height = NewFont.Height + 4;
                }
                else
                {
                    foreach (DataGridViewCell Cell in Row.Cells)
                    {
                        Cell.Style.BackColor = Color.White;
                        Cell.Style.Font = this.dataGridView1.Font;
                    }
                    Row.Height = this.Font.Height + 4;
                }
            }
        }

        private void PropertyDescriptorListBox_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            if (this.initCurrRow > -1 && this.initCurrRow < this.dataGridView1.RowCount)
            {
                int firstColumn = this.dataGridView1.Columns.GetFirstColumn(DataGridViewElementStates.Visible).Index;
                this.dataGridView1.CurrentCell = this.dataGridView1[firstColumn, this.initCurrRow];
                this.dataGridView1.FirstDisplayedCell = this.dataGridView1.CurrentCell;
                this.initCurrRow = -1;
            }
        }

        private void PropertyDescriptorListBox_CurrentCellChanged(object sender, EventArgs e)
        {
            if (this.dataGridView1.RowCount > this.initCurrRow)
            {
                this.initCurrRow = -1;
                this.dataGridView1.RowsAdded -= new DataGridViewRowsAddedEventHandler(PropertyDescriptorListBox_RowsAdded);
                this.dataGridView1.CurrentCellChanged -= new EventHandler(PropertyDescriptorListBox_CurrentCellChanged);
            }
        }

        public string Selection
        {
            get { return this._Selection; }
        }

        /// <summary>
        /// Keys pressed while the control itself has focus go through the same routing, with the
        /// control as sender.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            this.DoKeyDown(this, e);
            base.OnKeyDown(e);
        }

        /// <summary>
        /// Turns key codes into their names so a key typed outside the filter box can be inserted
        /// there as text.
        /// </summary>
        KeysConverter kc = new KeysConverter();

        /// <summary>
        /// Modifier keys stay with the sender so pressing Shift alone does not move focus, paging
        /// and arrow keys go to the grid, and any other key goes to the filter box. When the target
        /// is the sender itself nothing more is done and the control handles the key natively.
        /// </summary>
        private void DoKeyDown(Control sender, KeyEventArgs e)
        {
            Control target = null;
            switch (e.KeyCode)
            {
                case Keys.Shift:
                case Keys.Control:
                case Keys.Alt:
                case Keys.ShiftKey:
                case Keys.ControlKey:
                case Keys.Menu:
                    target = sender;
                    break;
                case Keys.Prior:
                case Keys.Next:
                case Keys.Up:
                case Keys.Down:
                    target = this.dataGridView1;
                    break;
                // Left and Right outside the filter box move its caret by one, clamped to 0 and
                // the text length, without moving focus; target stays null so nothing else
                // happens.
                case Keys.Left:
                    if (sender != this.toolStripTextBox1.TextBox)
                    {
                        this.toolStripTextBox1.SelectionStart = Math.Max(0, this.toolStripTextBox1.SelectionStart - 1);
                        e.SuppressKeyPress = true;                       
                    }
                    break;
                case Keys.Right:
                    if (sender != this.toolStripTextBox1.TextBox)
                    {
                        this.toolStripTextBox1.SelectionStart = Math.Min(this.toolStripTextBox1.Text.Length, this.toolStripTextBox1.SelectionStart + 1);
                        e.SuppressKeyPress = true;
                    }
                    break;
                default:
                    target = this.toolStripTextBox1.TextBox;
                    break;
            }

            if (target != null && target != sender)
            {
                target.Focus();
                if (target == this.toolStripTextBox1.TextBox)
                {
                    // Only keys whose name is one character, such as letters, are inserted,
                    // lowercase unless Shift is held; longer names like "Enter" just move the
                    // focus.
                    string key = kc.ConvertToString(e.KeyCode);
                    if (key.Length == 1)
                    {
                        this.toolStripTextBox1.SelectedText = e.Shift ? key : key.ToLower();
                    }
                }
                else
                {
                    int lastRow = this.dataGridView1.RowCount - 1;
                    int currentRow = this.dataGridView1.CurrentCellAddress.Y;
                    int currentColumn = this.dataGridView1.CurrentCellAddress.X;

                    // An empty grid (lastRow -1) or no current cell (column -1) maps to Keys.None
                    // so no cell is indexed.
                    switch (lastRow < 0 || currentColumn < 0 ? Keys.None : e.KeyCode)
                    {
                        case Keys.Down:
                            // Down stops at the last row: with 10 rows and row 9 current it stays
                            // on 9; PageDown and PageUp jump straight to the last and first row.
                            this.dataGridView1.CurrentCell = this.dataGridView1[currentColumn, Math.Min(lastRow, currentRow + 1)];
                            break;
                        case Keys.Up:
                            this.dataGridView1.CurrentCell = this.dataGridView1[currentColumn, Math.Max(0, currentRow - 1)];
                            break;
                        case Keys.Next:
                            this.dataGridView1.CurrentCell = this.dataGridView1[currentColumn, lastRow];
                            break;
                        case Keys.Prior:
                            this.dataGridView1.CurrentCell = this.dataGridView1[currentColumn, 0];
                            break;
                        default:
                            break;
                    }
                }
                // Suppressing the key press keeps the key from also acting in the control that had
                // focus.
                e.SuppressKeyPress = true;
            }

        }

        /// <summary>
        /// Takes the value of the "Name" column of the first selected row, so the bound data needs
        /// a column of that name; with no selection _Selection keeps its value and the drop-down
        /// still closes.
        /// </summary>
        private void AcceptSelectAndExit()
        {
            if (this.dataGridView1.SelectedRows.Count > 0 && !this.isCategoryRow(this.dataGridView1.SelectedRows[0]))
            {
                this._Selection = this.dataGridView1.SelectedRows[0].Cells["Name"].Value as string;
            }
            this.Exit();
        }

        private void CancelAndExit()
        {
            this.Exit();
        }

        /// <summary>
        /// Detaches the handlers that the one-shot RowsAdded handler attached, then closes the
        /// drop-down through the editor service.
        /// </summary>
        private void Exit()
        {
            this.dataGridView1.RowsAdded -= new DataGridViewRowsAddedEventHandler(PropertySelectionControl_RowsAdded_standard);
            this.dataGridView1.SelectionChanged -= new EventHandler(PropertySelectionControl_SelectionChanged);
            this.CloseService.CloseDropDown();
        }

        private void PropertyDescriptorListBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter && !this.isCategoryRow(this.dataGridView1.CurrentRow))
            {
                e.SuppressKeyPress = true;
                this.AcceptSelectAndExit();
            }
        }

        /// <summary>
        /// Bound to CellDoubleClick; RowIndex -1 is the column header, which selects nothing.
        /// </summary>
        private void PropertyDescriptorListBox_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0 && !this.isCategoryRow(this.dataGridView1.Rows[e.RowIndex]))
            {
                this.AcceptSelectAndExit();
            }
        }

        private void PropertySelectionControl_SelectionChanged(object sender, EventArgs e)
        {
            DataGridViewRow Row = this.dataGridView1.CurrentRow;
        }


        private bool isCategoryRow(DataGridViewRow Row)
        {
            return false;
        }

        /// <summary>
        /// The getter yields null when the grid is bound to anything other than a BindingSource;
        /// FilterChanged and SetSelection both need a BindingSource here.
        /// </summary>
        public BindingSource DataSource
        {
            get { return this.dataGridView1.DataSource as BindingSource; }
            set { this.dataGridView1.DataSource = value; }
        }

        /// <summary>
        /// Once the handle exists, scrolls so the cell chosen by SetSelection is the first one
        /// shown.
        /// </summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            this.dataGridView1.FirstDisplayedCell = this.dataGridView1.CurrentCell;
        }

        /// <summary>
        /// Runs a DataTable.Select expression on the table behind the BindingSource, takes the
        /// first matching row's Name, finds that row's index in the BindingSource with Find and
        /// makes its first visible cell current; with no match the current cell is left unchanged.
        /// </summary>
        internal void SetSelection(string SelectionExpression)
        {
            DataRow[] Rows = (this.DataSource.DataSource as DataTable).Select(SelectionExpression);
            if (Rows.Length != 0)
            {
                this.dataGridView1.CurrentCell = this.dataGridView1[this.dataGridView1.Columns.GetFirstColumn(DataGridViewElementStates.Visible).Index, this.DataSource.Find("Name", Rows[0]["Name"])];
            }
        }

        /// <summary>
        /// Wired to the filter box's TextChanged and the check item's CheckedChanged: checked shows
        /// "als Teil" and uses *text* to match Name anywhere, unchecked shows "als Anfang" and uses
        /// text* to match only at the start.
        /// </summary>
        private void FilterChanged(object sender, EventArgs e)
        {
            this.okToolStripMenuItem1.Text = this.okToolStripMenuItem1.Checked ? "als Teil" : "als Anfang";
            this.DataSource.Filter = string.Format(this.okToolStripMenuItem1.Checked ? "[Name] LIKE '*{0}*'" : "[Name] LIKE '{0}*'", EscapeLikeValue(this.toolStripTextBox1.Text));
        }

        /// <summary>
        /// Escapes text for a quoted DataColumn LIKE literal: [, ], * and % are wrapped in brackets
        /// so they are taken literally, and a single quote is doubled, so "a*b'c" becomes
        /// "a[*]b''c". Null or empty input is returned unchanged.
        /// </summary>
        private static string EscapeLikeValue(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            StringBuilder escaped = new StringBuilder(value.Length);
            foreach (char c in value)
            {
                switch (c)
                {
                    case '[':
                    case ']':
                    case '*':
                    case '%':
                        escaped.Append('[').Append(c).Append(']');
                        break;
                    case '\'':
                        escaped.Append("''");
                        break;
                    default:
                        escaped.Append(c);
                        break;
                }
            }
            return escaped.ToString();
        }
    }
}
