/*
 * PropertySelectionControl is a DataGridView used as a drop-down for a Windows Forms property
 * editor to pick one row from a bound list of properties. Rows whose Category cell holds a
 * non-empty string are headings: they are drawn bold on aqua, cannot be accepted, and put their
 * category text into a companion label, while other rows show their Description in that label. A
 * click on a non-heading row or the Enter key stores the selected row index in Selection and
 * closes the drop-down through the editor service. The first RowsAdded event (after data binding
 * creates the columns) hides the Description column, caches the Category column index and switches
 * on the per-row styling and selection handlers. The constructor that takes a row index also makes
 * that row current once enough rows exist.
 */
namespace IxvoTia.Wo5.GUITools.Design
{
    using System;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;
    using System.Drawing;

    sealed class PropertySelectionControl : DataGridView
    {
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Cached on the first RowsAdded event; isCategoryRow depends on it, so heading detection
        /// only works after rows have arrived.
        /// </summary>
        int CategoryIndex;

        /// <summary>
        /// Row to make current once it exists; -1 means there is nothing pending.
        /// </summary>
        private int initCurrRow = -1;
        /// <summary>
        /// Result read through Selection. It keeps the initial row (or -1) when the user cancels or
        /// tries to accept a heading row.
        /// </summary>
        public int _Selection = -1;
        IWindowsFormsEditorService CloseService;


        PropertySelectionControl() {}

        public PropertySelectionControl(IWindowsFormsEditorService CloseService) : this() {
            this.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.RowHeadersVisible = false;
            this.Dock = DockStyle.Top;
            this.CloseService = CloseService;

            this.CellClick += new DataGridViewCellEventHandler(PropertyDescriptorListBox_CellClick);
            this.KeyDown += new KeyEventHandler(PropertyDescriptorListBox_KeyDown);
            this.RowsAdded += new DataGridViewRowsAddedEventHandler(PropertySelectionControl_RowsAddedOnce);

            

            label1 = new System.Windows.Forms.Label();
            this.label1.Parent = this.Parent;
            label1.Dock = DockStyle.Top;
        }

        /// <summary>
        /// The label is kept in the same parent as the grid, so it follows the grid into whatever
        /// container hosts the drop-down.
        /// </summary>
        protected override void OnParentChanged(EventArgs e) {
            base.OnParentChanged(e);
            this.label1.Parent = this.Parent;
        }

        public PropertySelectionControl(int CurrentRow, IWindowsFormsEditorService CloseService) : this(CloseService) {
            this.initCurrRow = CurrentRow;
            this._Selection = CurrentRow;

            // Removing before adding keeps this handler subscribed at most once.
            this.RowsAdded -= new DataGridViewRowsAddedEventHandler(PropertyDescriptorListBox_RowsAdded);
            this.RowsAdded += new DataGridViewRowsAddedEventHandler(PropertyDescriptorListBox_RowsAdded);
            this.CurrentCellChanged += new EventHandler(PropertyDescriptorListBox_CurrentCellChanged);
        }

        /// <summary>
        /// Runs for the first batch of rows only: it unsubscribes itself, then hands this batch and
        /// every later one to the standard styling handler.
        /// </summary>
        void PropertySelectionControl_RowsAddedOnce(object sender, DataGridViewRowsAddedEventArgs e) {
            this.RowsAdded -= new DataGridViewRowsAddedEventHandler(PropertySelectionControl_RowsAddedOnce);
            this.RowsAdded -= new DataGridViewRowsAddedEventHandler(PropertySelectionControl_RowsAdded_standard);
            this.RowsAdded += new DataGridViewRowsAddedEventHandler(PropertySelectionControl_RowsAdded_standard);
            this.SelectionChanged -= new EventHandler(PropertySelectionControl_SelectionChanged);
            this.SelectionChanged += new EventHandler(PropertySelectionControl_SelectionChanged);

            // The columns exist only after binding, which is why these name lookups are made here
            // and not in the constructor.
            this.Columns["Description"].Visible = false;
            this.CategoryIndex = this.Columns["Category"].Index; 
            
            this.PropertySelectionControl_RowsAdded_standard(sender, e);
        }

        void PropertySelectionControl_RowsAdded_standard(object sender, DataGridViewRowsAddedEventArgs e) {
            // Styles only the rows just added; for example, RowIndex 3 with RowCount 2 styles rows
            // 3 and 4.
            for (int ix = e.RowIndex + e.RowCount, i = e.RowIndex; i < ix; i++) {
                DataGridViewRow row = this.Rows[i];
                if (this.isCategoryRow(row)) {
                    // The heading font is the grid font divided by 1.2 and truncated to whole
                    // points; for example, 9pt gives 7.5, so 7pt bold.
                    Font f = new Font(this.Font.FontFamily, (float)(int)((float)this.Font.SizeInPoints / 1.2f), FontStyle.Bold);
                    foreach (DataGridViewCell cell in row.Cells) {
                        cell.Style.BackColor = Color.Aqua;
                        cell.Style.Font = f;
                    }
                    row.Height = f.Height + 4;
                
                } else {

                    foreach (DataGridViewCell cell in row.Cells) {
                        cell.Style.BackColor = Color.White;
                        cell.Style.Font = this.Font;
                    }
                    row.Height = this.Font.Height + 4;
                }
            }
        }

        void PropertyDescriptorListBox_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e) {
            // Makes the requested row current at the first visible column as soon as it exists,
            // then clears the request so this happens only once.
            if (initCurrRow > -1 && initCurrRow < RowCount) {
                CurrentCell = this[Columns.GetFirstColumn(DataGridViewElementStates.Visible).Index, initCurrRow];
                initCurrRow = -1;
            }
        }

        void PropertyDescriptorListBox_CurrentCellChanged(object sender, EventArgs e) {
            //vor Databinding
            if (RowCount > initCurrRow) {
                initCurrRow = -1;
                this.RowsAdded -= new DataGridViewRowsAddedEventHandler(PropertyDescriptorListBox_RowsAdded);
                this.CurrentCellChanged -= new EventHandler(PropertyDescriptorListBox_CurrentCellChanged);                
            }
        }

        public int Selection {
            get { return _Selection; }
        }

        private void AcceptSelectAndExit() {
            // A selected heading row leaves _Selection unchanged, but the drop-down still closes.
            if (this.SelectedRows.Count > 0 && !this.isCategoryRow(this.SelectedRows[0])) {
                _Selection = this.SelectedRows[0].Index;
            }
            Exit();
        }

        private void CancelAndExit() {
            Exit();
        }

        private void Exit() {
            // Handlers are detached before the drop-down closes, so no styling or label updates
            // run during teardown.
            this.RowsAdded -= new DataGridViewRowsAddedEventHandler(PropertySelectionControl_RowsAdded_standard);
            this.SelectionChanged -= new EventHandler(PropertySelectionControl_SelectionChanged);
            CloseService.CloseDropDown();
        }

        private void PropertyDescriptorListBox_KeyDown(object sender, KeyEventArgs e) {
            if (e.KeyCode == Keys.Return) {
                // Suppressing the key press keeps the grid's own Enter handling from moving the
                // current cell before the row is read.
                e.SuppressKeyPress = true;
                AcceptSelectAndExit();
            }
        }

        private void PropertyDescriptorListBox_CellClick(object sender, DataGridViewCellEventArgs e) {
            // Clicks on the column header report row index -1 and are ignored.
            if (e.RowIndex < 0) { return; }
            if (!this.isCategoryRow(this.Rows[e.RowIndex])) {
                AcceptSelectAndExit();
            }
        }

        void PropertySelectionControl_SelectionChanged(object sender, EventArgs e) {
            if (this.CurrentRow == null) {
                return;
            }            
            if (this.isCategoryRow(this.CurrentRow)) {
                // Heading rows are deselected right away, so they cannot be accepted, and the
                // label shows the category name instead of a description.
                CurrentRow.Selected = false;
                this.label1.Text = this.CurrentRow.Cells[this.CategoryIndex].Value.ToString();
                
            } else {
                Rectangle rect = GetRowDisplayRectangle(this.CurrentRow.Index, false);        
                this.label1.Text = this.CurrentRow.Cells["Description"].Value.ToString();
                this.label1.Show();
            }
        }

        bool isCategoryRow(DataGridViewRow Row) {
            DataGridViewCell cell = Row.Cells[this.CategoryIndex];
            if (cell.Value == null) {
                return false;
            }
            // Only a non-empty string counts as a heading; null or non-string values give false.
            return (!string.IsNullOrEmpty(cell.Value as string));
        }
    }
}
