namespace IxvoTia.Wo5.Vorgang {
    partial class VorgangEingangBestandBuchung {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.BtnAbort = new IxvoTia.Wo5.GUITools.OKButton();
            this.BtnOK = new IxvoTia.Wo5.GUITools.OKButton();
            this.BtnReset = new IxvoTia.Wo5.GUITools.OKButton();
            this.BtnNull = new IxvoTia.Wo5.GUITools.OKButton();
            this.LblInfo = new IxvoTia.Wo5.GUITools.OKLabel();
            this.PanelContainer = new IxvoTia.Wo5.GUITools.OKPanel();
            this.DataGrid_ArtikelBuchen = new IxvoTia.Wo5.GUITools.OKGridBase();
            this.Position = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColArtikelnummer = new IxvoTia.OfficeKit.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.ColBezeichnung = new IxvoTia.OfficeKit.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.ColMenge = new IxvoTia.OfficeKit.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.ColMengeBuchen = new IxvoTia.OfficeKit.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.PositionIntern = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.artikelIDDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.artikelBestandUpdateInfoBindingSource = new System.Windows.Forms.BindingSource(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.PanelContainer)).BeginInit();
            this.PanelContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DataGrid_ArtikelBuchen)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.artikelBestandUpdateInfoBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // BtnAbort
            // 
            this.BtnAbort.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnAbort.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.BtnAbort.Location = new System.Drawing.Point(536, 456);
            this.BtnAbort.Name = "BtnAbort";
            this.BtnAbort.Size = new System.Drawing.Size(90, 29);
            this.BtnAbort.TabIndex = 1;
            this.BtnAbort.Values.Text = "Nicht buchen";
            this.BtnAbort.Visible = false;
            this.BtnAbort.Click += new System.EventHandler(this.BtnAbort_Click);
            // 
            // BtnOK
            // 
            this.BtnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.BtnOK.Location = new System.Drawing.Point(632, 456);
            this.BtnOK.Name = "BtnOK";
            this.BtnOK.Size = new System.Drawing.Size(90, 29);
            this.BtnOK.TabIndex = 1;
            this.BtnOK.Values.Text = "Schließen";
            // 
            // BtnReset
            // 
            this.BtnReset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.BtnReset.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.Custom1;
            this.BtnReset.Enabled = false;
            this.BtnReset.Location = new System.Drawing.Point(210, 456);
            this.BtnReset.Name = "BtnReset";
            this.BtnReset.Size = new System.Drawing.Size(188, 29);
            this.BtnReset.TabIndex = 3;
            this.BtnReset.TabStop = false;
            this.BtnReset.Values.Text = "auf Ausgangszustand setzen";
            this.BtnReset.Click += new System.EventHandler(this.BtnReset_Click);
            // 
            // BtnNull
            // 
            this.BtnNull.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.BtnNull.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.Custom1;
            this.BtnNull.Enabled = false;
            this.BtnNull.Location = new System.Drawing.Point(103, 456);
            this.BtnNull.Name = "BtnNull";
            this.BtnNull.Size = new System.Drawing.Size(101, 29);
            this.BtnNull.TabIndex = 2;
            this.BtnNull.TabStop = false;
            this.BtnNull.Values.Text = "auf 0 setzen";
            this.BtnNull.Click += new System.EventHandler(this.BtnNull_Click);
            // 
            // LblInfo
            // 
            this.LblInfo.AutoSize = false;
            this.LblInfo.Location = new System.Drawing.Point(12, 456);
            this.LblInfo.Name = "LblInfo";
            this.LblInfo.Size = new System.Drawing.Size(81, 29);
            this.LblInfo.StateCommon.ShortText.TextH = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteRelativeAlign.Far;
            this.LblInfo.StateCommon.ShortText.TextV = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteRelativeAlign.Center;
            this.LblInfo.TabIndex = 2;
            this.LblInfo.TabStop = false;
            this.LblInfo.Values.Text = "zu Buchen:";
            // 
            // PanelContainer
            // 
            this.PanelContainer.Controls.Add(this.DataGrid_ArtikelBuchen);
            this.PanelContainer.Location = new System.Drawing.Point(12, 12);
            this.PanelContainer.Name = "PanelContainer";
            this.PanelContainer.Padding = new System.Windows.Forms.Padding(1);
            this.PanelContainer.Size = new System.Drawing.Size(710, 430);
            this.PanelContainer.TabIndex = 3;
            // 
            // DataGrid_ArtikelBuchen
            // 
            this.DataGrid_ArtikelBuchen.AllowUserToAddRows = false;
            this.DataGrid_ArtikelBuchen.AllowUserToDeleteRows = false;
            this.DataGrid_ArtikelBuchen.AutoGenerateColumns = false;
            this.DataGrid_ArtikelBuchen.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DataGrid_ArtikelBuchen.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Position,
            this.ColArtikelnummer,
            this.ColBezeichnung,
            this.ColMenge,
            this.ColMengeBuchen,
            this.PositionIntern,
            this.artikelIDDataGridViewTextBoxColumn});
            this.DataGrid_ArtikelBuchen.DataSource = this.artikelBestandUpdateInfoBindingSource;
            this.DataGrid_ArtikelBuchen.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DataGrid_ArtikelBuchen.DrawInfoNoData = false;
            this.DataGrid_ArtikelBuchen.HideOuterBorders = true;
            this.DataGrid_ArtikelBuchen.Location = new System.Drawing.Point(1, 1);
            this.DataGrid_ArtikelBuchen.Name = "DataGrid_ArtikelBuchen";
            this.DataGrid_ArtikelBuchen.RowHeadersWidth = 20;
            this.DataGrid_ArtikelBuchen.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.DataGrid_ArtikelBuchen.Size = new System.Drawing.Size(708, 428);
            this.DataGrid_ArtikelBuchen.TabIndex = 0;
            // 
            // Position
            // 
            this.Position.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.Position.DataPropertyName = "Position";
            this.Position.HeaderText = "Pos.";
            this.Position.Name = "Position";
            this.Position.ReadOnly = true;
            this.Position.Width = 58;
            // 
            // ColArtikelnummer
            // 
            this.ColArtikelnummer.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            this.ColArtikelnummer.DataPropertyName = "ArtikelNummer";
            this.ColArtikelnummer.HeaderText = "Artikelnr.";
            this.ColArtikelnummer.IsDropDownSearch = false;
            this.ColArtikelnummer.Name = "ColArtikelnummer";
            this.ColArtikelnummer.ReadOnly = true;
            this.ColArtikelnummer.SearchTrigger = null;
            this.ColArtikelnummer.Width = 84;
            // 
            // ColBezeichnung
            // 
            this.ColBezeichnung.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColBezeichnung.DataPropertyName = "Bezeichnung";
            this.ColBezeichnung.HeaderText = "Bezeichnung";
            this.ColBezeichnung.IsDropDownSearch = false;
            this.ColBezeichnung.Name = "ColBezeichnung";
            this.ColBezeichnung.ReadOnly = true;
            this.ColBezeichnung.SearchTrigger = null;
            // 
            // ColMenge
            // 
            this.ColMenge.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            this.ColMenge.DataPropertyName = "Menge";
            this.ColMenge.HeaderText = "Menge";
            this.ColMenge.IsDropDownSearch = false;
            this.ColMenge.Name = "ColMenge";
            this.ColMenge.ReadOnly = true;
            this.ColMenge.SearchTrigger = null;
            this.ColMenge.ToolTipText = "Menge, wie in der Bestellung hinterlegt";
            this.ColMenge.Width = 73;
            // 
            // ColMengeBuchen
            // 
            this.ColMengeBuchen.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            this.ColMengeBuchen.DataPropertyName = "MengeBuchen";
            this.ColMengeBuchen.HeaderText = "zu Buchen";
            this.ColMengeBuchen.IsDropDownSearch = false;
            this.ColMengeBuchen.Name = "ColMengeBuchen";
            this.ColMengeBuchen.SearchTrigger = null;
            this.ColMengeBuchen.ToolTipText = "Menge die tatsächlich mit dem Lager verbucht werden soll";
            this.ColMengeBuchen.Width = 91;
            // 
            // PositionIntern
            // 
            this.PositionIntern.DataPropertyName = "PositionIntern";
            this.PositionIntern.HeaderText = "PositionIntern";
            this.PositionIntern.Name = "PositionIntern";
            this.PositionIntern.ReadOnly = true;
            this.PositionIntern.Visible = false;
            // 
            // artikelIDDataGridViewTextBoxColumn
            // 
            this.artikelIDDataGridViewTextBoxColumn.DataPropertyName = "ArtikelID";
            this.artikelIDDataGridViewTextBoxColumn.HeaderText = "ArtikelID";
            this.artikelIDDataGridViewTextBoxColumn.Name = "artikelIDDataGridViewTextBoxColumn";
            this.artikelIDDataGridViewTextBoxColumn.ReadOnly = true;
            this.artikelIDDataGridViewTextBoxColumn.Visible = false;
            // 
            // artikelBestandUpdateInfoBindingSource
            // 
            this.artikelBestandUpdateInfoBindingSource.DataSource = typeof(ArtikelBestandUpdateInfo);
            // 
            // VorgangEingangBestandBuchung
            // 
            this.AcceptButton = this.BtnOK;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(734, 496);
            this.ControlBox = false;
            this.Controls.Add(this.PanelContainer);
            this.Controls.Add(this.LblInfo);
            this.Controls.Add(this.BtnNull);
            this.Controls.Add(this.BtnReset);
            this.Controls.Add(this.BtnOK);
            this.Controls.Add(this.BtnAbort);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "VorgangEingangBestandBuchung";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Bestellte Artikel einbuchen";
            ((System.ComponentModel.ISupportInitialize)(this.PanelContainer)).EndInit();
            this.PanelContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DataGrid_ArtikelBuchen)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.artikelBestandUpdateInfoBindingSource)).EndInit();
            this.ResumeLayout(false);
        }

        private IxvoTia.Wo5.GUITools.OKButton BtnAbort;
        private IxvoTia.Wo5.GUITools.OKButton BtnOK;
        private IxvoTia.Wo5.GUITools.OKButton BtnReset;
        private System.Windows.Forms.BindingSource artikelBestandUpdateInfoBindingSource;
        private IxvoTia.Wo5.GUITools.OKButton BtnNull;
        private IxvoTia.Wo5.GUITools.OKLabel LblInfo;
        private IxvoTia.Wo5.GUITools.OKPanel PanelContainer;
        private IxvoTia.Wo5.GUITools.OKGridBase DataGrid_ArtikelBuchen;
        private System.Windows.Forms.DataGridViewTextBoxColumn Position;
        private IxvoTia.OfficeKit.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn ColArtikelnummer;
        private IxvoTia.OfficeKit.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn ColBezeichnung;
        private IxvoTia.OfficeKit.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn ColMenge;
        private IxvoTia.OfficeKit.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn ColMengeBuchen;
        private System.Windows.Forms.DataGridViewTextBoxColumn PositionIntern;
        private System.Windows.Forms.DataGridViewTextBoxColumn artikelIDDataGridViewTextBoxColumn;
    }
}
