/*
 * Shows a modal window with a text box above two side-by-side grids, and binds the template rows
 * to the left grid. The data constructor chains to the parameterless one, which builds the layout,
 * and then turns the passed rows into a DataTable for that grid.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using IxvoTia.Wo5.GUITools;

using IxvoTia.OfficeKit.GUIBase.BaseForms;


namespace OF.Zugferd
{
    /// <summary>
    /// Modal dialog listing the given template rows; the two option arrays are only stored in
    /// fields here.
    /// </summary>
    public class RequiredTemplateChanges : KitModalWindow
    {
        DataRow[] templateRows;
        DataRow[] optionsEinheit;
        DataRow[] optionsSteuerkategorie;

        #region Designer

        /// <summary>
        /// Nothing in InitializeComponent assigns this, so it stays null and Dispose only calls the
        /// base.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private OKSplitContainer okSplitContainer1;
        private OKRichTextBox okRichTextBox1;
        private OKSplitContainer okSplitContainer2;
        private OKGridLight gridTemplates;
        private OKGridLight gridOptions;
        /// <summary>
        /// Only this column has a DataPropertyName ("Bezeichnung"), so the other four template
        /// columns get no values from the binding.
        /// </summary>
        private DataGridViewTextBoxColumn dgvcTemplateTyp;
        private DataGridViewTextBoxColumn dgvcEinheit;
        private DataGridViewTextBoxColumn dgvcZF_Einheit;
        private DataGridViewTextBoxColumn dgvcMWSt;
        private DataGridViewTextBoxColumn dgvcZF_Steuerkategorie;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.okSplitContainer1 = new OKSplitContainer();
            this.okRichTextBox1 = new OKRichTextBox();
            this.okSplitContainer2 = new OKSplitContainer();
            this.gridTemplates = new OKGridLight();
            this.gridOptions = new OKGridLight();
            this.dgvcTemplateTyp = new DataGridViewTextBoxColumn();
            this.dgvcEinheit = new DataGridViewTextBoxColumn();
            this.dgvcZF_Einheit = new DataGridViewTextBoxColumn();
            this.dgvcMWSt = new DataGridViewTextBoxColumn();
            this.dgvcZF_Steuerkategorie = new DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.okSplitContainer1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.okSplitContainer1.Panel1)).BeginInit();
            this.okSplitContainer1.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.okSplitContainer1.Panel2)).BeginInit();
            this.okSplitContainer1.Panel2.SuspendLayout();
            this.okSplitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.okSplitContainer2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.okSplitContainer2.Panel1)).BeginInit();
            this.okSplitContainer2.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.okSplitContainer2.Panel2)).BeginInit();
            this.okSplitContainer2.Panel2.SuspendLayout();
            this.okSplitContainer2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridTemplates)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridOptions)).BeginInit();
            this.SuspendLayout();
            // 
            // okSplitContainer1
            // 
            this.okSplitContainer1.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.okSplitContainer1.Cursor = Cursors.Default;
            this.okSplitContainer1.Location = new Point(12, 12);
            this.okSplitContainer1.Name = "okSplitContainer1";
            this.okSplitContainer1.Orientation = Orientation.Horizontal;
            // 
            // okSplitContainer1.Panel1
            // 
            this.okSplitContainer1.Panel1.Controls.Add(this.okRichTextBox1);
            // 
            // okSplitContainer1.Panel2
            // 
            this.okSplitContainer1.Panel2.Controls.Add(this.okSplitContainer2);
            this.okSplitContainer1.Size = new Size(776, 378);
            this.okSplitContainer1.SplitterDistance = 92;
            this.okSplitContainer1.TabIndex = 0;
            // 
            // okRichTextBox1
            // 
            this.okRichTextBox1.Dock = DockStyle.Fill;
            this.okRichTextBox1.Font = new Font("Segoe UI", 9F);
            this.okRichTextBox1.ForeColor = Color.Black;
            this.okRichTextBox1.Location = new Point(0, 0);
            this.okRichTextBox1.Name = "okRichTextBox1";
            this.okRichTextBox1.ScrollBars = RichTextBoxScrollBars.Both;
            this.okRichTextBox1.Size = new Size(776, 92);
            this.okRichTextBox1.StateCommon.Content.Color1 = Color.Black;
            this.okRichTextBox1.StateCommon.Content.Font = new Font("Segoe UI", 9F);
            this.okRichTextBox1.TabIndex = 0;
            this.okRichTextBox1.Text = "okRichTextBox1";
            // 
            // okSplitContainer2
            // 
            this.okSplitContainer2.Cursor = Cursors.Default;
            this.okSplitContainer2.Dock = DockStyle.Fill;
            this.okSplitContainer2.Location = new Point(0, 0);
            this.okSplitContainer2.Name = "okSplitContainer2";
            // 
            // okSplitContainer2.Panel1
            // 
            this.okSplitContainer2.Panel1.Controls.Add(this.gridTemplates);
            // 
            // okSplitContainer2.Panel2
            // 
            this.okSplitContainer2.Panel2.Controls.Add(this.gridOptions);
            this.okSplitContainer2.Size = new Size(776, 281);
            this.okSplitContainer2.SplitterDistance = 625;
            this.okSplitContainer2.TabIndex = 0;
            // 
            // gridTemplates
            // 
            this.gridTemplates.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridTemplates.Columns.AddRange(new DataGridViewColumn[] {
            dgvcTemplateTyp,
            dgvcEinheit,
            dgvcZF_Einheit,
            dgvcMWSt,
            dgvcZF_Steuerkategorie});
            this.gridTemplates.Dock = DockStyle.Fill;
            this.gridTemplates.DrawInfoNoData = false;
            this.gridTemplates.HScrollValue = 0;
            this.gridTemplates.Location = new Point(0, 0);
            this.gridTemplates.Name = "gridTemplates";
            this.gridTemplates.PluginStyle = null;
            this.gridTemplates.RowHeadersWidth = 20;
            this.gridTemplates.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.gridTemplates.Size = new Size(625, 281);
            this.gridTemplates.TabIndex = 0;
            this.gridTemplates.VScrollValue = 0;
            // 
            // gridOptions
            // 
            this.gridOptions.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridOptions.Dock = DockStyle.Fill;
            this.gridOptions.DrawInfoNoData = false;
            this.gridOptions.HScrollValue = 0;
            this.gridOptions.Location = new Point(0, 0);
            this.gridOptions.Name = "gridOptions";
            this.gridOptions.PluginStyle = null;
            this.gridOptions.RowHeadersWidth = 20;
            this.gridOptions.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.gridOptions.Size = new Size(146, 281);
            this.gridOptions.TabIndex = 0;
            this.gridOptions.VScrollValue = 0;
            // 
            // dgvcTemplateTyp
            // 
            this.dgvcTemplateTyp.DataPropertyName = "Bezeichnung";
            this.dgvcTemplateTyp.HeaderText = "Template Typ";
            this.dgvcTemplateTyp.Name = "dgvcTemplateTyp";
            // 
            // dgvcEinheit
            // 
            this.dgvcEinheit.HeaderText = "Einheit";
            this.dgvcEinheit.Name = "dgvcEinheit";
            this.dgvcEinheit.ReadOnly = true;
            // 
            // dgvcZF_Einheit
            // 
            this.dgvcZF_Einheit.HeaderText = "ZF_Einheit";
            this.dgvcZF_Einheit.Name = "dgvcZF_Einheit";
            this.dgvcZF_Einheit.ReadOnly = true;
            // 
            // dgvcMWSt
            // 
            this.dgvcMWSt.HeaderText = "MWSt";
            this.dgvcMWSt.Name = "dgvcMWSt";
            this.dgvcMWSt.ReadOnly = true;
            // 
            // dgvcZF_Steuerkategorie
            // 
            this.dgvcZF_Steuerkategorie.HeaderText = "ZF_Steuerkategorie";
            this.dgvcZF_Steuerkategorie.Name = "dgvcZF_Steuerkategorie";
            this.dgvcZF_Steuerkategorie.ReadOnly = true;
            // 
            // RequiredTemplateChanges
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(800, 450);
            this.Controls.Add(this.okSplitContainer1);
            this.Name = "RequiredTemplateChanges";
            this.Text = "RequiredTemplateChanges";
            ((System.ComponentModel.ISupportInitialize)(this.okSplitContainer1.Panel1)).EndInit();
            this.okSplitContainer1.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.okSplitContainer1.Panel2)).EndInit();
            this.okSplitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.okSplitContainer1)).EndInit();
            this.okSplitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.okSplitContainer2.Panel1)).EndInit();
            this.okSplitContainer2.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.okSplitContainer2.Panel2)).EndInit();
            this.okSplitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.okSplitContainer2)).EndInit();
            this.okSplitContainer2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridTemplates)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridOptions)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Built this way, the three arrays stay null and gridTemplates has no data source.
        /// </summary>
        public RequiredTemplateChanges()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The ": this()" call runs InitializeComponent first, so gridTemplates exists before its
        /// DataSource is assigned below.
        /// </summary>
        public RequiredTemplateChanges(DataRow[] templateRows, DataRow[] optionsEinheit, DataRow[] optionsSteuerkategorie) : this()
        {
            this.templateRows = templateRows;
            this.optionsEinheit = optionsEinheit;
            this.optionsSteuerkategorie = optionsSteuerkategorie;
            // The caller's rows are copied into a table that becomes the data source, so the grid
            // binds to the rows' column values.
            this.gridTemplates.DataSource = ToTable(this.templateRows);
        }

        private static DataTable ToTable(DataRow[] rows)
        {
            // A null array leaves the grid's DataSource null, which leaves the grid unbound.
            if (rows == null)
                return null;
            // Clone copies the first row's table schema but none of its rows, and ImportRow then
            // adds a copy of each row's values. For example, three rows produce a table with three
            // rows. An empty array yields a table with no columns, so even "Bezeichnung" has
            // nothing to show.
            DataTable table = rows.Length > 0 ? rows[0].Table.Clone() : new DataTable();
            foreach (DataRow row in rows)
                table.ImportRow(row);
            return table;
        }
    }
}
