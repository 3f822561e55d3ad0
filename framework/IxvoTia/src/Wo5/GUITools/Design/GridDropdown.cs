/*
 * UserControl shown inside a property-editor drop-down, with a grid of NameNType entries above a
 * read-only description box. Rows with a non-empty Category are headers: they are drawn bold on
 * aqua and can never be accepted. A double-click or Enter on another row stores its index in
 * Selection and closes the drop-down through the editor service. Handlers change as rows arrive:
 * the first RowsAdded batch sets up columns and swaps in the per-batch styling. With a preselected
 * row, the extra handlers move the grid to that row once and then detach themselves.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace IxvoTia.Wo5.GUITools.Design
{
  class GridDropDown : UserControl
  {
    /// <summary>
    /// Index of the "Category" column; it is set by the first RowsAdded and is 0 until then.
    /// </summary>
    private int CategoryIndex = 0;
    private IWindowsFormsEditorService CloseService;
    private IContainer components;
    private SplitContainer splitContainer1;
    private DataGridView dataGridView1;
    private TextBox textBox1;
    private GroupBox groupBox1;
    /// <summary>
    /// Row to make current once enough rows exist; -1 means there is none or it was already
    /// applied.
    /// </summary>
    private int initCurrRow = -1;
    /// <summary>
    /// Index reported back to the editor; -1 means nothing was accepted.
    /// </summary>
    public int _Selection = -1;

    public GridDropDown(IWindowsFormsEditorService CloseService)
    {
      InitializeComponent();
      dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
      dataGridView1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
      this.Dock = DockStyle.Fill;
      this.CloseService = CloseService;
      dataGridView1.CellDoubleClick += new DataGridViewCellEventHandler(PropertyDescriptorListBox_CellClick);
      dataGridView1.KeyDown += new KeyEventHandler(PropertyDescriptorListBox_KeyDown);
      // Columns only exist once DataSource is bound, so column setup waits for the first rows.
      this.dataGridView1.RowsAdded += new DataGridViewRowsAddedEventHandler(this.PropertySelectionControl_RowsAddedOnce);
    }

    public GridDropDown(int CurrentRow, IWindowsFormsEditorService CloseService)
      : this(CloseService)
    {
      initCurrRow = CurrentRow;
      _Selection = CurrentRow;
      // Handlers run in the order they were added, so header styling and CategoryIndex are ready
      // before this one moves to the preselected row.
      this.dataGridView1.RowsAdded += new DataGridViewRowsAddedEventHandler(PropertyDescriptorListBox_RowsAdded);
      this.dataGridView1.CurrentCellChanged += new EventHandler(PropertyDescriptorListBox_CurrentCellChanged);
    }

    private void PropertySelectionControl_RowsAddedOnce(object sender, DataGridViewRowsAddedEventArgs e)
    {
      dataGridView1.RowsAdded -= PropertySelectionControl_RowsAddedOnce;
      this.dataGridView1.RowsAdded -= PropertySelectionControl_RowsAdded_standard;
      this.dataGridView1.RowsAdded += new DataGridViewRowsAddedEventHandler(this.PropertySelectionControl_RowsAdded_standard);
      this.dataGridView1.SelectionChanged -= PropertySelectionControl_SelectionChanged;
      this.dataGridView1.SelectionChanged += new EventHandler(PropertySelectionControl_SelectionChanged);
      // Both columns come from NameNType's public properties; the description goes to the text box
      // instead of the grid.
      this.dataGridView1.Columns["Description"].Visible = false;
      this.CategoryIndex = this.dataGridView1.Columns["Category"].Index;

      PropertySelectionControl_RowsAdded_standard(sender, e);
    }

    private void PropertySelectionControl_RowsAdded_standard(object sender, DataGridViewRowsAddedEventArgs e)
    {
      // Covers rows RowIndex through RowIndex + RowCount - 1; RowIndex 0 and RowCount 12 style
      // rows 0 to 11.
      for (int i = e.RowIndex + e.RowCount, n = e.RowIndex; n < i; n++)
      {
        DataGridViewRow row = this.dataGridView1.Rows[n];
        if (this.isCategoryRow(row))
        {
          // Header text is smaller than the grid font: 8.25 pt / 1.2 = 6.875, truncated to 6 pt
          // bold.
          Font font = new Font(dataGridView1.Font.FontFamily, (int)(dataGridView1.Font.SizeInPoints / 1.2f), FontStyle.Bold);
          foreach (DataGridViewCell cell in row.Cells)
          {
            cell.Style.BackColor = Color.Aqua;
            cell.Style.Font = font;
          }
          row.Height = font.Height + 4;
        }
        else
        {
          foreach (DataGridViewCell cell in row.Cells)
          {
            cell.Style.BackColor = Color.White;
            cell.Style.Font = dataGridView1.Font;
          }
          row.Height = this.Font.Height + 4;
        }
      }
    }

    void PropertyDescriptorListBox_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
    {
      // The range check skips batches that do not yet hold the target row. Resetting to -1 makes
      // later batches leave the current row alone.
      if (initCurrRow > -1 && initCurrRow < dataGridView1.RowCount)
      {
        // The first visible column is used because Description is hidden, and DataGridView throws
        // when an invisible cell is made current.
        int firstColumn = this.dataGridView1.Columns.GetFirstColumn(DataGridViewElementStates.Visible).Index;
        this.dataGridView1.CurrentCell = this.dataGridView1[firstColumn, initCurrRow];
        this.dataGridView1.FirstDisplayedCell = this.dataGridView1.CurrentCell;
        initCurrRow = -1;
      }
    }

    void PropertyDescriptorListBox_CurrentCellChanged(object sender, EventArgs e)
    {
      // Once initCurrRow is -1 this holds for any row count, so the first change after focusing
      // detaches both setup handlers. With a target of 5 and only 3 rows, they stay attached.
      if (this.dataGridView1.RowCount > initCurrRow)
      {
        initCurrRow = -1;
        dataGridView1.RowsAdded -= PropertyDescriptorListBox_RowsAdded;
        dataGridView1.CurrentCellChanged -= PropertyDescriptorListBox_CurrentCellChanged;
      }
    }

    public int Selection
    {
      get { return _Selection; }
    }

    private void AcceptSelectAndExit()
    {
      // Header rows and an empty selection leave _Selection unchanged, but the drop-down closes
      // anyway.
      if (this.dataGridView1.SelectedRows.Count > 0 && !isCategoryRow(dataGridView1.SelectedRows[0]))
      {
        this._Selection = dataGridView1.SelectedRows[0].Index;
      }
      Exit();
    }

    private void CancelAndExit()
    {
      Exit();
    }

    /// <summary>
    /// Detaching first keeps styling and description updates from running while the drop-down
    /// closes; CloseDropDown lets the editor's DropDownControl call return.
    /// </summary>
    private void Exit()
    {
      dataGridView1.RowsAdded -= PropertySelectionControl_RowsAdded_standard;
      dataGridView1.SelectionChanged -= PropertySelectionControl_SelectionChanged;
      CloseService.CloseDropDown();
    }


    // <summary>
    // Accepts the value and closes when enter is pressed.
    // </summary>
    private void PropertyDescriptorListBox_KeyDown(object sender, KeyEventArgs e)
    {

      if (e.KeyCode == Keys.Return && dataGridView1.CurrentRow != null && !isCategoryRow(dataGridView1.CurrentRow))
      {
        // SuppressKeyPress stops the grid from also moving to the next row on Enter.
        e.SuppressKeyPress = true;
        AcceptSelectAndExit();
      }
    }

    private void PropertyDescriptorListBox_CellClick(object sender, DataGridViewCellEventArgs e)
    {
      // Double-clicking the column header gives a RowIndex of -1, which is ignored.
      if (e.RowIndex >= 0 && !isCategoryRow(dataGridView1.Rows[e.RowIndex]))
      {
        AcceptSelectAndExit();
      }
    }


    private void PropertySelectionControl_SelectionChanged(object sender, EventArgs e)
    {
      if (dataGridView1.CurrentRow == null)
      {
        return;
      }

      if (this.isCategoryRow(dataGridView1.CurrentRow))
      {
        // A header row is deselected at once, and its category name stands in the description box.
        dataGridView1.CurrentRow.Selected = false;
        this.textBox1.Text = this.dataGridView1.CurrentRow.Cells[this.CategoryIndex].Value.ToString();
        return;
      }

      DataGridViewCell cell = dataGridView1.CurrentRow.Cells["Description"];
      // A null description shows as "<not available>".
      string Description = (cell.Value != null) ? cell.Value.ToString() : "<not available>";
      this.textBox1.Text = Description;
    }

    private bool isCategoryRow(DataGridViewRow Row)
    {
      DataGridViewCell cell = Row.Cells[this.CategoryIndex];
      if (cell.Value == null)
      {
        return false;
      }
      // Item entries hold string.Empty here, so only header entries have a non-empty string.
      return !string.IsNullOrEmpty(cell.Value as string);
    }

    public List<NameNType> DataSource
    {
      get
      {
        // Reads back null if the grid is bound to anything other than a List<NameNType>.
        return this.dataGridView1.DataSource as List<NameNType>;
      }

      set
      {
        this.dataGridView1.DataSource = value;
      }
    }

    protected override void OnCreateControl()
    {
      base.OnCreateControl();
      this.dataGridView1.FirstDisplayedCell = this.dataGridView1.CurrentCell;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Panel2 with the description keeps a fixed height, so resizing the drop-down grows only the
    /// grid.
    /// </summary>
    private void InitializeComponent()
    {
      this.splitContainer1 = new System.Windows.Forms.SplitContainer();
      this.dataGridView1 = new System.Windows.Forms.DataGridView();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.textBox1 = new System.Windows.Forms.TextBox();
      this.splitContainer1.Panel1.SuspendLayout();
      this.splitContainer1.Panel2.SuspendLayout();
      this.splitContainer1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
      this.groupBox1.SuspendLayout();
      this.SuspendLayout();
      // 
      // splitContainer1
      // 
      this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
      this.splitContainer1.Location = new System.Drawing.Point(0, 0);
      this.splitContainer1.Name = "splitContainer1";
      this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
      // 
      // splitContainer1.Panel1
      // 
      this.splitContainer1.Panel1.BackColor = System.Drawing.SystemColors.Control;
      this.splitContainer1.Panel1.Controls.Add(this.dataGridView1);
      // 
      // splitContainer1.Panel2
      // 
      this.splitContainer1.Panel2.Controls.Add(this.groupBox1);
      this.splitContainer1.Size = new System.Drawing.Size(323, 297);
      this.splitContainer1.SplitterDistance = 218;
      this.splitContainer1.TabIndex = 0;
      // 
      // dataGridView1
      // 
      this.dataGridView1.AllowUserToAddRows = false;
      this.dataGridView1.AllowUserToDeleteRows = false;
      this.dataGridView1.AllowUserToResizeRows = false;
      this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.dataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.dataGridView1.Location = new System.Drawing.Point(0, 0);
      this.dataGridView1.Name = "dataGridView1";
      this.dataGridView1.ReadOnly = true;
      this.dataGridView1.RowHeadersVisible = false;
      this.dataGridView1.Size = new System.Drawing.Size(323, 218);
      this.dataGridView1.TabIndex = 0;
      // 
      // groupBox1
      // 
      this.groupBox1.BackColor = System.Drawing.Color.WhiteSmoke;
      this.groupBox1.Controls.Add(this.textBox1);
      this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.groupBox1.Location = new System.Drawing.Point(0, 0);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new System.Drawing.Size(323, 75);
      this.groupBox1.TabIndex = 1;
      this.groupBox1.TabStop = false;
      this.groupBox1.Text = "Description";
      // 
      // textBox1
      // 
      this.textBox1.BackColor = System.Drawing.SystemColors.ControlLightLight;
      this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.textBox1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.textBox1.Location = new System.Drawing.Point(3, 16);
      this.textBox1.Multiline = true;
      this.textBox1.Name = "textBox1";
      this.textBox1.ReadOnly = true;
      this.textBox1.Size = new System.Drawing.Size(317, 56);
      this.textBox1.TabIndex = 0;
      // 
      // GridDropDown
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.Controls.Add(this.splitContainer1);
      this.Name = "GridDropDown";
      this.Size = new System.Drawing.Size(323, 297);
      this.splitContainer1.Panel1.ResumeLayout(false);
      this.splitContainer1.Panel2.ResumeLayout(false);
      this.splitContainer1.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      this.ResumeLayout(false);

    }
  }
}
