using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.Wo5.GUITools;

namespace IxvoTia.Wo5.Vorgang
{
  partial class VorgangBezug
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.BtnCancel = new OKButton();
      this.BtnOk = new OKButton();
      this.SplitContainer = new OKSplitContainer();
      this.okSearchBar1 = new OKSearchBar();
      this.okPreselectBar1 = new OKPreselectBar();
      this.HGrpVorgaenge = new OKHeaderGroupForMask();
      this.okPanel1 = new OKPanel();
      this.okSplitContainer1 = new OKSplitContainer();
      this.DGVVorgaenge = new OKGrid();
      this.DGVDetails = new OKGrid();
      this.HGrpOptions = new OKHeaderGroupForMask();
      this.ChbKopfUndFußUebernehmen = new OKCheckBox();
      this.ChbBenennungszeile = new OKCheckBox();
      this.ChbLeerzeile = new OKCheckBox();
      ((System.ComponentModel.ISupportInitialize)(this.SplitContainer)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.SplitContainer.Panel1)).BeginInit();
      this.SplitContainer.Panel1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.SplitContainer.Panel2)).BeginInit();
      this.SplitContainer.Panel2.SuspendLayout();
      this.SplitContainer.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.HGrpVorgaenge)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.HGrpVorgaenge.Panel)).BeginInit();
      this.HGrpVorgaenge.Panel.SuspendLayout();
      this.HGrpVorgaenge.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.okPanel1)).BeginInit();
      this.okPanel1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.okSplitContainer1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.okSplitContainer1.Panel1)).BeginInit();
      this.okSplitContainer1.Panel1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.okSplitContainer1.Panel2)).BeginInit();
      this.okSplitContainer1.Panel2.SuspendLayout();
      this.okSplitContainer1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.DGVVorgaenge)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.DGVDetails)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.HGrpOptions)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.HGrpOptions.Panel)).BeginInit();
      this.HGrpOptions.Panel.SuspendLayout();
      this.HGrpOptions.SuspendLayout();
      this.SuspendLayout();
      // 
      // BtnCancel
      // 
      this.BtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.BtnCancel.Location = new System.Drawing.Point(826, 544);
      this.BtnCancel.Name = "BtnCancel";
      this.BtnCancel.Size = new System.Drawing.Size(90, 28);
      this.BtnCancel.TabIndex = 2;
      this.BtnCancel.Values.Text = "Abbrechen";
      // 
      // BtnOk
      // 
      this.BtnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.BtnOk.Location = new System.Drawing.Point(725, 544);
      this.BtnOk.Name = "BtnOk";
      this.BtnOk.Size = new System.Drawing.Size(90, 28);
      this.BtnOk.TabIndex = 1;
      this.BtnOk.Values.Text = "OK";
      // 
      // SplitContainer
      // 
      this.SplitContainer.ContainerBackStyle = ((IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle)(52));
      this.SplitContainer.Cursor = System.Windows.Forms.Cursors.Default;
      this.SplitContainer.Dock = System.Windows.Forms.DockStyle.Top;
      this.SplitContainer.Location = new System.Drawing.Point(0, 0);
      this.SplitContainer.Name = "SplitContainer";
      this.SplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
      // 
      // SplitContainer.Panel1
      // 
      this.SplitContainer.Panel1.Controls.Add(this.okSearchBar1);
      this.SplitContainer.Panel1.Controls.Add(this.okPreselectBar1);
      this.SplitContainer.Panel1.Controls.Add(this.HGrpVorgaenge);
      this.SplitContainer.Panel1.Padding = new System.Windows.Forms.Padding(0, 42, 0, 0);
      this.SplitContainer.Panel1.StateCommon.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(237)))), ((int)(((byte)(237)))));
      // 
      // SplitContainer.Panel2
      // 
      this.SplitContainer.Panel2.Controls.Add(this.HGrpOptions);
      this.SplitContainer.Panel2.Padding = new System.Windows.Forms.Padding(0, 15, 0, 15);
      this.SplitContainer.Panel2.StateCommon.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(237)))), ((int)(((byte)(237)))));
      this.SplitContainer.Size = new System.Drawing.Size(931, 525);
      this.SplitContainer.SplitterDistance = 396;
      this.SplitContainer.TabIndex = 0;
      // 
      // okSearchBar1
      // 
      this.okSearchBar1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.okSearchBar1.BackColor = System.Drawing.Color.Gainsboro;
      this.okSearchBar1.CombinationColumns = new string[0];
      this.okSearchBar1.Location = new System.Drawing.Point(0, 0);
      this.okSearchBar1.Name = "okSearchBar1";
      this.okSearchBar1.PCS = null;
      this.okSearchBar1.SearchBarHeight = 40;
      this.okSearchBar1.ShowTopBorder = false;
      this.okSearchBar1.Size = new System.Drawing.Size(563, 40);
      this.okSearchBar1.TabIndex = 1;
      this.okSearchBar1.GUIRefreshNeeded += new System.EventHandler(this.okSearchBar1_GUIRefreshNeeded);
      // 
      // okPreselectBar1
      // 
      this.okPreselectBar1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.okPreselectBar1.Location = new System.Drawing.Point(542, 0);
      this.okPreselectBar1.Name = "okPreselectBar1";
      this.okPreselectBar1.PCS = null;
      this.okPreselectBar1.PreselectBarHeight = 40;
      this.okPreselectBar1.ShowTopBorder = false;
      this.okPreselectBar1.Size = new System.Drawing.Size(389, 40);
      this.okPreselectBar1.TabIndex = 2;
      this.okPreselectBar1.PreselectChanged += new System.EventHandler(this.okPreselectBar1_ApplyPreselect);
      this.okPreselectBar1.ApplyPreselect += new IxvoTia.Wo5.GUITools.OKCombobox.EditButtonClickHandler(this.okPreselectBar1_ApplyPreselect);
      // 
      // HGrpVorgaenge
      // 
      this.HGrpVorgaenge.GroupBackStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.ControlClient;
      this.HGrpVorgaenge.GroupBorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBorderStyle.ControlClient;
      this.HGrpVorgaenge.HeaderVisibleSecondary = false;
      this.HGrpVorgaenge.Location = new System.Drawing.Point(0, 40);
      this.HGrpVorgaenge.Name = "HGrpVorgaenge";
      // 
      // HGrpVorgaenge.Panel
      // 
      this.HGrpVorgaenge.Panel.Controls.Add(this.okPanel1);
      this.HGrpVorgaenge.Size = new System.Drawing.Size(931, 356);
      this.HGrpVorgaenge.TabIndex = 0;
      this.HGrpVorgaenge.ValuesPrimary.Heading = "Vorgänge...";
      this.HGrpVorgaenge.ValuesPrimary.Image = null;
      // 
      // okPanel1
      // 
      this.okPanel1.Controls.Add(this.okSplitContainer1);
      this.okPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.okPanel1.Location = new System.Drawing.Point(0, 0);
      this.okPanel1.Name = "okPanel1";
      this.okPanel1.Size = new System.Drawing.Size(929, 330);
      this.okPanel1.StateCommon.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(237)))), ((int)(((byte)(237)))));
      this.okPanel1.TabIndex = 1;
      // 
      // okSplitContainer1
      // 
      this.okSplitContainer1.Cursor = System.Windows.Forms.Cursors.Default;
      this.okSplitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.okSplitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
      this.okSplitContainer1.Location = new System.Drawing.Point(0, 0);
      this.okSplitContainer1.Name = "okSplitContainer1";
      this.okSplitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
      // 
      // okSplitContainer1.Panel1
      // 
      this.okSplitContainer1.Panel1.Controls.Add(this.DGVVorgaenge);
      // 
      // okSplitContainer1.Panel2
      // 
      this.okSplitContainer1.Panel2.Controls.Add(this.DGVDetails);
      this.okSplitContainer1.Panel2.Padding = new System.Windows.Forms.Padding(0, 15, 0, 0);
      this.okSplitContainer1.Panel2.StateCommon.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
      this.okSplitContainer1.Size = new System.Drawing.Size(929, 330);
      this.okSplitContainer1.SplitterDistance = 126;
      this.okSplitContainer1.TabIndex = 1;
      // 
      // DGVVorgaenge
      // 
      this.DGVVorgaenge.AllowUserToOrderColumns = true;
      this.DGVVorgaenge.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.DGVVorgaenge.Dock = System.Windows.Forms.DockStyle.Fill;
      this.DGVVorgaenge.DrawInfoNoData = false;
      this.DGVVorgaenge.Location = new System.Drawing.Point(0, 0);
      this.DGVVorgaenge.Name = "DGVVorgaenge";
      this.DGVVorgaenge.NonSortableMode = false;
      this.DGVVorgaenge.PluginStyle = null;
      this.DGVVorgaenge.RowHeadersWidth = 20;
      this.DGVVorgaenge.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
      this.DGVVorgaenge.Size = new System.Drawing.Size(929, 126);
      this.DGVVorgaenge.TabIndex = 0;
      this.DGVVorgaenge.OwnBindingComplete += new System.EventHandler(this.DGVVorgaenge_OwnBindingComplete);
      // 
      // DGVDetails
      // 
      this.DGVDetails.AllowUserToAddRows = false;
      this.DGVDetails.AllowUserToDeleteRows = false;
      this.DGVDetails.AllowUserToOrderColumns = true;
      this.DGVDetails.AllowUserToResizeRows = false;
      this.DGVDetails.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.DGVDetails.Dock = System.Windows.Forms.DockStyle.Fill;
      this.DGVDetails.DrawInfoNoData = false;
      this.DGVDetails.Location = new System.Drawing.Point(0, 15);
      this.DGVDetails.MultiSelect = false;
      this.DGVDetails.Name = "DGVDetails";
      this.DGVDetails.NonSortableMode = false;
      this.DGVDetails.PluginStyle = null;
      this.DGVDetails.ReadOnly = true;
      this.DGVDetails.RowHeadersVisible = false;
      this.DGVDetails.RowHeadersWidth = 20;
      this.DGVDetails.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
      this.DGVDetails.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
      this.DGVDetails.ShowRowErrors = false;
      this.DGVDetails.Size = new System.Drawing.Size(929, 184);
      this.DGVDetails.TabIndex = 0;
      // 
      // HGrpOptions
      // 
      this.HGrpOptions.Dock = System.Windows.Forms.DockStyle.Fill;
      this.HGrpOptions.GroupBackStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.ControlClient;
      this.HGrpOptions.GroupBorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBorderStyle.ControlClient;
      this.HGrpOptions.HeaderVisibleSecondary = false;
      this.HGrpOptions.Location = new System.Drawing.Point(0, 15);
      this.HGrpOptions.Name = "HGrpOptions";
      // 
      // HGrpOptions.Panel
      // 
      this.HGrpOptions.Panel.Controls.Add(this.ChbKopfUndFußUebernehmen);
      this.HGrpOptions.Panel.Controls.Add(this.ChbBenennungszeile);
      this.HGrpOptions.Panel.Controls.Add(this.ChbLeerzeile);
      this.HGrpOptions.Size = new System.Drawing.Size(931, 94);
      this.HGrpOptions.TabIndex = 0;
      this.HGrpOptions.ValuesPrimary.Heading = "Optionen";
      this.HGrpOptions.ValuesPrimary.Image = null;
      // 
      // ChbKopfUndFußUebernehmen
      // 
      this.ChbKopfUndFußUebernehmen.Location = new System.Drawing.Point(437, 15);
      this.ChbKopfUndFußUebernehmen.Name = "ChbKopfUndFußUebernehmen";
      this.ChbKopfUndFußUebernehmen.Size = new System.Drawing.Size(193, 20);
      this.ChbKopfUndFußUebernehmen.TabIndex = 2;
      this.ChbKopfUndFußUebernehmen.Values.Text = "Kopf und Fußtext übernehmen.";
      // 
      // ChbBenennungszeile
      // 
      this.ChbBenennungszeile.Location = new System.Drawing.Point(20, 38);
      this.ChbBenennungszeile.Name = "ChbBenennungszeile";
      this.ChbBenennungszeile.Size = new System.Drawing.Size(167, 20);
      this.ChbBenennungszeile.TabIndex = 1;
      this.ChbBenennungszeile.Values.Text = "Benennungszeile einfügen";
      // 
      // ChbLeerzeile
      // 
      this.ChbLeerzeile.Location = new System.Drawing.Point(20, 15);
      this.ChbLeerzeile.Name = "ChbLeerzeile";
      this.ChbLeerzeile.Size = new System.Drawing.Size(288, 20);
      this.ChbLeerzeile.TabIndex = 0;
      this.ChbLeerzeile.Values.Text = "Leerzeile vor jedem neuen Lieferschein einfügen.";
      // 
      // VorgangBezug
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
      this.BackColor = System.Drawing.Color.Teal;
      this.ClientSize = new System.Drawing.Size(931, 583);
      this.Controls.Add(this.SplitContainer);
      this.Controls.Add(this.BtnCancel);
      this.Controls.Add(this.BtnOk);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "VorgangBezug";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.StateCommon.Back.Color1 = System.Drawing.Color.Lime;
      this.StateCommon.Border.Color1 = System.Drawing.Color.Red;
      this.StateCommon.Border.DrawBorders = ((IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders)((((IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Top | IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Bottom)
            | IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Left)
            | IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Right)));
      this.Text = "Auf Vorgang beziehen";
      ((System.ComponentModel.ISupportInitialize)(this.SplitContainer.Panel1)).EndInit();
      this.SplitContainer.Panel1.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.SplitContainer.Panel2)).EndInit();
      this.SplitContainer.Panel2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.SplitContainer)).EndInit();
      this.SplitContainer.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.HGrpVorgaenge.Panel)).EndInit();
      this.HGrpVorgaenge.Panel.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.HGrpVorgaenge)).EndInit();
      this.HGrpVorgaenge.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.okPanel1)).EndInit();
      this.okPanel1.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.okSplitContainer1.Panel1)).EndInit();
      this.okSplitContainer1.Panel1.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.okSplitContainer1.Panel2)).EndInit();
      this.okSplitContainer1.Panel2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.okSplitContainer1)).EndInit();
      this.okSplitContainer1.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.DGVVorgaenge)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.DGVDetails)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.HGrpOptions.Panel)).EndInit();
      this.HGrpOptions.Panel.ResumeLayout(false);
      this.HGrpOptions.Panel.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.HGrpOptions)).EndInit();
      this.HGrpOptions.ResumeLayout(false);
      this.ResumeLayout(false);

    }

    #endregion

    private OKButton BtnCancel;
    private OKButton BtnOk;
    private OKHeaderGroupForMask HGrpOptions;
    public OKSplitContainer SplitContainer;
    public OKHeaderGroupForMask HGrpVorgaenge;
    internal OKCheckBox ChbBenennungszeile;
    internal OKCheckBox ChbLeerzeile;
    private OKPanel okPanel1;
    private OKSplitContainer okSplitContainer1;
    public OKGrid DGVDetails;
    private OKSearchBar okSearchBar1;
    private OKPreselectBar okPreselectBar1;
    public OKGrid DGVVorgaenge;
    internal OKCheckBox ChbKopfUndFußUebernehmen;
  }

}
