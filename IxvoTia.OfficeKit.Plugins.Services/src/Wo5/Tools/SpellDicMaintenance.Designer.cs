namespace IxvoTia.Wo5.Tools
{
    partial class SpellDicMaintenance
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.okSearchBar1 = new IxvoTia.Wo5.GUITools.OKSearchBar();
            this.okGrid1 = new IxvoTia.Wo5.GUITools.OKGrid();
            this.RefreshGrid = new IxvoTia.Wo5.GUITools.OKButton();
            
            this.FromDictionary = new IxvoTia.Wo5.GUITools.OKButton();
            this.ToDictionary = new IxvoTia.Wo5.GUITools.OKButton();
            this.okGrid2 = new IxvoTia.Wo5.GUITools.OKGrid();
            this.PFX_CheckListBox = new IxvoTia.Wo5.GUITools.OKCheckListBox();
            this.SFX_CheckListBox = new IxvoTia.Wo5.GUITools.OKCheckListBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();

            ((System.ComponentModel.ISupportInitialize)(this.OkNavigatorContent)).BeginInit();
            this.OkNavigatorContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkPanelContent)).BeginInit();
            this.OkPanelContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain.Panel)).BeginInit();
            this.OkHeaderGroupMain.Panel.SuspendLayout();
            this.OkHeaderGroupMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkPanelButtonBar)).BeginInit();
            this.OkPanelButtonBar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.okGrid1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.okGrid2)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // OkNavigatorContent
            // 
            this.OkNavigatorContent.Bar.BarFirstItemInset = 5;
            this.OkNavigatorContent.Bar.TabBorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.TabBorderStyle.FourSidesSquare;
            this.OkNavigatorContent.Bar.TabStyle = IxvoTia.OfficeKit.Krypton.Toolkit.TabStyle.Dock;
            this.OkNavigatorContent.Button.ButtonDisplayLogic = IxvoTia.OfficeKit.Krypton.Navigator.ButtonDisplayLogic.None;
            this.OkNavigatorContent.Button.CloseButtonAction = IxvoTia.OfficeKit.Krypton.Navigator.CloseButtonAction.None;
            this.OkNavigatorContent.Button.CloseButtonDisplay = IxvoTia.OfficeKit.Krypton.Navigator.ButtonDisplay.Hide;
            this.OkNavigatorContent.Group.GroupBackStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.PanelClient;
            this.OkNavigatorContent.Group.GroupBorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBorderStyle.ControlClient;
            this.OkNavigatorContent.StateCommon.HeaderGroup.Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Top;
            this.OkNavigatorContent.StateCommon.HeaderGroup.Border.Width = 1;
            
            // 
            // OkPanelContent
            // 
            this.OkPanelContent.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.OkPanelContent.Controls.Add(this.groupBox2);
            this.OkPanelContent.Controls.Add(this.groupBox1);
            this.OkPanelContent.Controls.Add(this.okGrid2);
            this.OkPanelContent.Controls.Add(this.ToDictionary);
            this.OkPanelContent.Controls.Add(this.FromDictionary);
            this.OkPanelContent.Controls.Add(this.RefreshGrid);
            this.OkPanelContent.Controls.Add(this.okGrid1);
            this.OkPanelContent.Controls.Add(this.okSearchBar1);
            this.OkPanelContent.Location = new System.Drawing.Point(0, 0);
            this.OkPanelContent.Size = new System.Drawing.Size(903, 654);
            // 
            // OkHeaderGroupMain
            // 
            this.OkHeaderGroupMain.StateCommon.Back.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(237)))), ((int)(((byte)(237)))));
            this.OkHeaderGroupMain.StateCommon.Back.ColorStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteColorStyle.Linear;
            this.OkHeaderGroupMain.StateCommon.Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.None;
            this.OkHeaderGroupMain.StateCommon.Border.Width = 1;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.None;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Border.Width = 1;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.LongText.Color1 = System.Drawing.Color.WhiteSmoke;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.LongText.ColorStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteColorStyle.Linear;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.Padding = new System.Windows.Forms.Padding(-1, 7, -1, 5);
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.ShortText.Color1 = System.Drawing.Color.White;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.ShortText.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F);
            this.OkHeaderGroupMain.StateNormal.Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.None;
            this.OkHeaderGroupMain.StateNormal.HeaderPrimary.Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.None;
            this.OkHeaderGroupMain.ValuesPrimary.Description = "12.02.2008";
            this.OkHeaderGroupMain.ValuesPrimary.Heading = "... PluginTitle";
            this.OkHeaderGroupMain.ValuesPrimary.Image = null;
            this.OkHeaderGroupMain.ValuesSecondary.Heading = "";
            // 
            // OkButtonSortSplit
            // 
            this.OkButtonSortSplit.Values.ExtraText = "Sortieren";
            this.OkButtonSortSplit.Values.Text = "";
            // 
            // OkButtonSendSplit
            // 
            this.OkButtonSendSplit.Values.ExtraText = "Senden";
            this.OkButtonSendSplit.Values.Text = "";
            // 
            // OkButtonExport
            // 
            this.OkButtonExport.Values.ExtraText = "Exportieren";
            this.OkButtonExport.Values.Text = "";
            // 
            // OkButtonCancel
            // 
            this.OkButtonCancel.Values.ExtraText = "Abbrechen";
            this.OkButtonCancel.Values.Text = "";
            // 
            // OkButtonOK
            // 
            this.OkButtonOK.Values.ExtraText = "OK";
            this.OkButtonOK.Values.Text = "";
            // 
            // OkButtonOKSplit
            // 
            this.OkButtonOKSplit.Values.ExtraText = "OK";
            this.OkButtonOKSplit.Values.Text = "";
            // 
            // OkButtonSettings
            // 
            this.OkButtonSettings.Values.ExtraText = "Einstellungen";
            this.OkButtonSettings.Values.Text = "";
            // 
            // OkButtonFilterSplit
            // 
            this.OkButtonFilterSplit.Values.ExtraText = "Filtern";
            this.OkButtonFilterSplit.Values.Text = "";
            // 
            // OkButtonPrintSplit
            // 
            this.OkButtonPrintSplit.Values.ExtraText = "Drucken";
            this.OkButtonPrintSplit.Values.Text = "";
            // 
            // OkButtonNewSplit
            // 
            this.OkButtonNewSplit.Values.ExtraText = "Neu";
            this.OkButtonNewSplit.Values.Text = "";
            // 
            // OkButtonPrint
            // 
            this.OkButtonPrint.Values.ExtraText = "Drucken";
            this.OkButtonPrint.Values.Text = "";
            // 
            // OkButtonDelete
            // 
            this.OkButtonDelete.Values.ExtraText = "Löschen";
            this.OkButtonDelete.Values.Text = "";
            // 
            // OkButtonEdit
            // 
            this.OkButtonEdit.Values.ExtraText = "Bearbeiten";
            this.OkButtonEdit.Values.Text = "";
            // 
            // OkButtonNew
            // 
            this.OkButtonNew.Values.ExtraText = "Neu";
            this.OkButtonNew.Values.Text = "";
            // 
            // OkButtonClose
            // 
            this.OkButtonClose.Values.ExtraText = "Schließen";
            this.OkButtonClose.Values.Text = "";
            // 
            // okSearchBar1
            // 
            this.okSearchBar1.BackColor = System.Drawing.Color.Gainsboro;
            this.okSearchBar1.CombinationColumns = new string[0];
            this.okSearchBar1.Dock = System.Windows.Forms.DockStyle.Top;
            this.okSearchBar1.Location = new System.Drawing.Point(0, 0);
            this.okSearchBar1.Name = "okSearchBar1";
            this.okSearchBar1.SearchBarHeight = 40;
            this.okSearchBar1.ShowTopBorder = false;
            this.okSearchBar1.Size = new System.Drawing.Size(903, 40);
            this.okSearchBar1.TabIndex = 0;
            // 
            // okGrid1
            // 
            this.okGrid1.AllowUserToOrderColumns = true;
            this.okGrid1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.okGrid1.Dock = System.Windows.Forms.DockStyle.Left;
            this.okGrid1.DrawInfoNoData = false;
            this.okGrid1.Location = new System.Drawing.Point(0, 40);
            this.okGrid1.Name = "okGrid1";
            this.okGrid1.NonSortableMode = false;
            this.okGrid1.RowHeadersWidth = 20;
            this.okGrid1.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.okGrid1.Size = new System.Drawing.Size(200, 614);
            this.okGrid1.TabIndex = 1;
            // 
            // RefreshGrid
            // 
            this.RefreshGrid.Location = new System.Drawing.Point(532, 9);
            this.RefreshGrid.Name = "RefreshGrid";
            this.RefreshGrid.Size = new System.Drawing.Size(155, 25);
            this.RefreshGrid.TabIndex = 2;
            this.RefreshGrid.Values.Text = "Wörterbuch zurücksetzen";
            // 
            // FromDictionary
            // 
            this.FromDictionary.Location = new System.Drawing.Point(206, 191);
            this.FromDictionary.Name = "FromDictionary";
            this.FromDictionary.Size = new System.Drawing.Size(481, 25);
            this.FromDictionary.StateCommon.Content.LongText.TextH = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteRelativeAlign.Far;
            this.FromDictionary.TabIndex = 2;
            this.FromDictionary.UseMnemonic = false;
            this.FromDictionary.Values.Text = "Suffixes und Prefixes aus Wörterbuch übernehmen =>";
            // 
            // ToDictionary
            // 
            this.ToDictionary.Location = new System.Drawing.Point(206, 160);
            this.ToDictionary.Name = "ToDictionary";
            this.ToDictionary.Size = new System.Drawing.Size(481, 25);
            this.ToDictionary.StateCommon.Content.LongText.TextH = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteRelativeAlign.Near;
            this.ToDictionary.TabIndex = 2;
            this.ToDictionary.Values.Text = "<= Prefixes und Suffixes in Wörterbuch übernehmen";
            // 
            // okGrid2
            // 
            this.okGrid2.AllowUserToAddRows = false;
            this.okGrid2.AllowUserToDeleteRows = false;
            this.okGrid2.AllowUserToResizeColumns = false;
            this.okGrid2.AllowUserToResizeRows = false;
            this.okGrid2.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.okGrid2.Dock = System.Windows.Forms.DockStyle.Right;
            this.okGrid2.DrawInfoNoData = false;
            this.okGrid2.Location = new System.Drawing.Point(703, 40);
            this.okGrid2.Name = "okGrid2";
            this.okGrid2.NonSortableMode = false;
            this.okGrid2.RowHeadersVisible = false;
            this.okGrid2.RowHeadersWidth = 20;
            this.okGrid2.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.okGrid2.Size = new System.Drawing.Size(200, 614);
            this.okGrid2.TabIndex = 3;
            // 
            // PFX_CheckListBox
            // 
            this.PFX_CheckListBox.CommonMember = null;
            this.PFX_CheckListBox.DataSource = null;
            this.PFX_CheckListBox.DisplayMember = "";
            this.PFX_CheckListBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PFX_CheckListBox.Filter = null;
            this.PFX_CheckListBox.Location = new System.Drawing.Point(3, 16);
            this.PFX_CheckListBox.Name = "PFX_CheckListBox";
            this.PFX_CheckListBox.ResultDataSource = null;
            this.PFX_CheckListBox.Size = new System.Drawing.Size(305, 95);
            this.PFX_CheckListBox.StateCommon.Item.Content.LongText.Font = new System.Drawing.Font("Lucida Console", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.PFX_CheckListBox.TabIndex = 4;
            // 
            // SFX_CheckListBox
            // 
            this.SFX_CheckListBox.CommonMember = null;
            this.SFX_CheckListBox.DataSource = null;
            this.SFX_CheckListBox.DisplayMember = "";
            this.SFX_CheckListBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SFX_CheckListBox.Filter = null;
            this.SFX_CheckListBox.Location = new System.Drawing.Point(3, 16);
            this.SFX_CheckListBox.Name = "SFX_CheckListBox";
            this.SFX_CheckListBox.ResultDataSource = null;
            this.SFX_CheckListBox.Size = new System.Drawing.Size(305, 399);
            this.SFX_CheckListBox.StateCommon.Item.Content.LongText.Font = new System.Drawing.Font("Lucida Console", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SFX_CheckListBox.TabIndex = 5;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.PFX_CheckListBox);
            this.groupBox1.Location = new System.Drawing.Point(299, 40);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(311, 114);
            this.groupBox1.TabIndex = 6;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Prefixes";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.SFX_CheckListBox);
            this.groupBox2.Location = new System.Drawing.Point(299, 230);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(311, 418);
            this.groupBox2.TabIndex = 7;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Suffixes";
            // 
            // SpellDicMaintenance
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(1016, 741);
            this.CreateTabPagesMenu = false;
            this.Location = new System.Drawing.Point(0, 0);
            this.MaskViewMode = OfficeKit.GUIBase.BaseForms.Wo5MaskOnlyInputWindow.ViewMode.EditorWindow;
            this.Name = "SpellDicMaintenance";
            this.Text = "SpellDicMaintenance";

            ((System.ComponentModel.ISupportInitialize)(this.OkNavigatorContent)).EndInit();
            this.OkNavigatorContent.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OkPanelContent)).EndInit();
            this.OkPanelContent.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain.Panel)).EndInit();
            this.OkHeaderGroupMain.Panel.ResumeLayout(false);
            this.OkHeaderGroupMain.Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain)).EndInit();
            this.OkHeaderGroupMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OkPanelButtonBar)).EndInit();
            this.OkPanelButtonBar.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.okGrid1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.okGrid2)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private GUITools.OKGrid okGrid1;
        private GUITools.OKSearchBar okSearchBar1;
        private GUITools.OKButton RefreshGrid;
        private GUITools.OKButton ToDictionary;
        private GUITools.OKButton FromDictionary;
        private GUITools.OKGrid okGrid2;
        private GUITools.OKCheckListBox SFX_CheckListBox;
        private GUITools.OKCheckListBox PFX_CheckListBox;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
    }
}
