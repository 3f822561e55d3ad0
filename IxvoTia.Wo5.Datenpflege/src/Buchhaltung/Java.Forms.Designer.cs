namespace IxvoTia.Wo5.Buchhaltung {
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using IxvoTia.OfficeKit.Krypton.Navigator;
    using IxvoTia.OfficeKit.Krypton.Toolkit;
    using IxvoTia.Wo5.GUITools;

    partial class DatevExportKassenbuecher {
        private System.ComponentModel.IContainer components = null;
        private OKGrid DGVMainKassenbuch;
        private DataGridViewImageColumn SperrungPic;
        private OKNavigator OkNavigatorDetail;
        private OKPage PageDetailKassenbucheintraege;
        private OKGrid DGVDetailKassenbucheintraege;
        private OKCombobox Kassenkonto;
        private OKLabel KassenkontoLbl;

        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (this.components != null) {
                    this.components.Dispose();
                }
                if (this.PCS != null) {
                    this.PCS.Dispose();
                }
                this.PCS = null;
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            OKGridBase.SortByColumnInfoProviderSetup sortByColumnInfoProviderSetup1 = new OKGridBase.SortByColumnInfoProviderSetup();
            this.DGVMainKassenbuch = new OKGrid();
            this.SperrungPic = new DataGridViewImageColumn();
            this.OkNavigatorDetail = new OKNavigator();
            this.PageDetailKassenbucheintraege = new OKPage();
            this.DGVDetailKassenbucheintraege = new OKGrid();
            this.Kassenkonto = new OKCombobox();
            this.KassenkontoLbl = new OKLabel();
            ((ISupportInitialize)(this.OkSplitContainerMasterDetail)).BeginInit();
            ((ISupportInitialize)(this.OkSplitContainerMasterDetail.Panel1)).BeginInit();
            this.OkSplitContainerMasterDetail.Panel1.SuspendLayout();
            ((ISupportInitialize)(this.OkSplitContainerMasterDetail.Panel2)).BeginInit();
            this.OkSplitContainerMasterDetail.Panel2.SuspendLayout();
            this.OkSplitContainerMasterDetail.SuspendLayout();
            ((ISupportInitialize)(this.OkNavigatorContent)).BeginInit();
            this.OkNavigatorContent.SuspendLayout();
            ((ISupportInitialize)(this.OkHeaderGroupMain)).BeginInit();
            ((ISupportInitialize)(this.OkHeaderGroupMain.Panel)).BeginInit();
            this.OkHeaderGroupMain.Panel.SuspendLayout();
            this.OkHeaderGroupMain.SuspendLayout();
            ((ISupportInitialize)(this.OkPanelButtonBar)).BeginInit();
            this.OkPanelButtonBar.SuspendLayout();
            ((ISupportInitialize)(this.DGVMainKassenbuch)).BeginInit();
            ((ISupportInitialize)(this.OkNavigatorDetail)).BeginInit();
            this.OkNavigatorDetail.SuspendLayout();
            ((ISupportInitialize)(this.PageDetailKassenbucheintraege)).BeginInit();
            this.PageDetailKassenbucheintraege.SuspendLayout();
            ((ISupportInitialize)(this.DGVDetailKassenbucheintraege)).BeginInit();
            this.SuspendLayout();
            // 
            // OkSplitContainerMasterDetail
            // 
            this.OkSplitContainerMasterDetail.Location = new System.Drawing.Point(0, 90);
            // 
            // OkSplitContainerMasterDetail.Panel1
            // 
            this.OkSplitContainerMasterDetail.Panel1.Controls.Add(this.DGVMainKassenbuch);
            // 
            // OkSplitContainerMasterDetail.Panel2
            // 
            this.OkSplitContainerMasterDetail.Panel2.Controls.Add(this.OkNavigatorDetail);
            this.OkSplitContainerMasterDetail.Size = new System.Drawing.Size(895, 553);
            this.OkSplitContainerMasterDetail.SplitterDistance = 175;
            // 
            // OkNavigatorContent
            // 
            this.OkNavigatorContent.Bar.BarFirstItemInset = 5;
            this.OkNavigatorContent.Bar.ItemMinimumSize = new System.Drawing.Size(20, 33);
            this.OkNavigatorContent.Bar.TabBorderStyle = TabBorderStyle.SquareEqualSmall;
            this.OkNavigatorContent.Bar.TabStyle = TabStyle.Dock;
            this.OkNavigatorContent.Button.ButtonDisplayLogic = ButtonDisplayLogic.None;
            this.OkNavigatorContent.Button.CloseButtonAction = CloseButtonAction.None;
            this.OkNavigatorContent.Button.CloseButtonDisplay = ButtonDisplay.Hide;
            this.OkNavigatorContent.Size = new System.Drawing.Size(895, 34);
            // 
            // OkSearchBarMaster
            // 
            this.OkSearchBarMaster.CombinationColumns = new string[0];
            // 
            // OkPreselectBarMaster
            // 
            this.OkPreselectBarMaster.Location = new System.Drawing.Point(546, 34);
            this.OkPreselectBarMaster.PreselectChanged += new EventHandler(this.OkPreselectBarMaster_ApplyPreselect);
            this.OkPreselectBarMaster.ApplyPreselect += new OKCombobox.EditButtonClickHandler(this.OkPreselectBarMaster_ApplyPreselect);
            // 
            // BorderSearchPreselectBottom
            // 
            this.BorderSearchPreselectBottom.Location = new System.Drawing.Point(0, 89);
            this.BorderSearchPreselectBottom.StateCommon.Color1 = System.Drawing.Color.Silver;
            this.BorderSearchPreselectBottom.StateCommon.ColorStyle = PaletteColorStyle.Solid;
            // 
            // OkHeaderGroupMain.Panel
            // 
            this.OkHeaderGroupMain.Panel.Controls.Add(this.KassenkontoLbl);
            this.OkHeaderGroupMain.Panel.Controls.Add(this.Kassenkonto);
            // 
            // OkHeaderGroupMain
            // 
            this.OkHeaderGroupMain.StateCommon.Back.Color1 = System.Drawing.Color.FromArgb(237, 237, 237);
            this.OkHeaderGroupMain.StateCommon.Back.ColorStyle = PaletteColorStyle.Solid;
            this.OkHeaderGroupMain.StateCommon.Border.DrawBorders = PaletteDrawBorders.None;
            this.OkHeaderGroupMain.StateCommon.Border.Width = 1;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Border.DrawBorders = PaletteDrawBorders.None;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Border.Width = 1;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.LongText.Color1 = System.Drawing.Color.WhiteSmoke;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.LongText.ColorStyle = PaletteColorStyle.Solid;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.Padding = new Padding(-1, 7, -1, 5);
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.ShortText.Color1 = System.Drawing.Color.White;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.ShortText.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F);
            this.OkHeaderGroupMain.StateNormal.Border.DrawBorders = PaletteDrawBorders.None;
            this.OkHeaderGroupMain.StateNormal.HeaderPrimary.Border.DrawBorders = PaletteDrawBorders.None;
            this.OkHeaderGroupMain.ValuesPrimary.Description = "12.02.2008";
            this.OkHeaderGroupMain.ValuesPrimary.Heading = "... PluginTitle";
            this.OkHeaderGroupMain.ValuesPrimary.Image = null;
            this.OkHeaderGroupMain.ValuesSecondary.Heading = "";
            // 
            // Buttons
            // 
            this.OkButtonSortSplit.Values.ExtraText = "Sortieren";
            this.OkButtonSortSplit.Values.Text = "";
            this.OkButtonSendSplit.Values.ExtraText = "Senden";
            this.OkButtonSendSplit.Values.Text = "";
            this.OkButtonExport.Values.ExtraText = "Exportieren";
            this.OkButtonExport.Values.Text = "";
            this.OkButtonCancel.Values.ExtraText = "Abbrechen";
            this.OkButtonCancel.Values.Text = "";
            this.OkButtonOK.Values.ExtraText = "OK";
            this.OkButtonOK.Values.Text = "";
            this.OkButtonOKSplit.Values.ExtraText = "OK";
            this.OkButtonOKSplit.Values.Text = "";
            this.OkButtonSettings.Values.ExtraText = "Einstellungen";
            this.OkButtonSettings.Values.Text = "";
            this.OkButtonFilterSplit.Values.ExtraText = "Filtern";
            this.OkButtonFilterSplit.Values.Text = "";
            this.OkButtonPrintSplit.Values.ExtraText = "Drucken";
            this.OkButtonPrintSplit.Values.Text = "";
            this.OkButtonNewSplit.Values.ExtraText = "Neu";
            this.OkButtonNewSplit.Values.Text = "";
            this.OkButtonPrint.Values.ExtraText = "Drucken";
            this.OkButtonPrint.Values.Text = "";
            this.OkButtonDelete.Values.ExtraText = "Löschen";
            this.OkButtonDelete.Values.Text = "";
            this.OkButtonEdit.Values.ExtraText = "Bearbeiten";
            this.OkButtonEdit.Values.Text = "";
            this.OkButtonNew.Values.ExtraText = "Neu";
            this.OkButtonNew.Values.Text = "";
            this.OkButtonClose.Values.ExtraText = "Schließen";
            this.OkButtonClose.Values.Text = "";
            // 
            // DGVMainKassenbuch
            // 
            this.DGVMainKassenbuch.AllowUserToAddRows = false;
            this.DGVMainKassenbuch.AllowUserToOrderColumns = true;
            this.DGVMainKassenbuch.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGVMainKassenbuch.Columns.AddRange(new DataGridViewColumn[] {
            this.SperrungPic});
            this.DGVMainKassenbuch.DrawInfoNoData = false;
            this.DGVMainKassenbuch.Location = new System.Drawing.Point(32, 33);
            this.DGVMainKassenbuch.Name = "DGVMainKassenbuch";
            this.DGVMainKassenbuch.NonSortableMode = false;
            this.DGVMainKassenbuch.RowHeadersWidth = 20;
            this.DGVMainKassenbuch.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.DGVMainKassenbuch.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.DGVMainKassenbuch.Size = new System.Drawing.Size(269, 72);
            sortByColumnInfoProviderSetup1.Provider = this.OkButtonSortSplit;
            this.DGVMainKassenbuch.SortInfoProviders.Add(sortByColumnInfoProviderSetup1);
            this.DGVMainKassenbuch.TabIndex = 6;
            this.DGVMainKassenbuch.VirtualMode = true;
            this.DGVMainKassenbuch.CellValueNeeded += new DataGridViewCellValueEventHandler(this.DGVMainKassenbuch_CellValueNeeded);
            // 
            // SperrungPic
            // 
            this.SperrungPic.HeaderText = "SperrPic";
            this.SperrungPic.Name = "SperrungPic";
            this.SperrungPic.ReadOnly = true;
            this.SperrungPic.SortMode = DataGridViewColumnSortMode.Automatic;
            // 
            // OkNavigatorDetail
            // 
            this.OkNavigatorDetail.Bar.TabBorderStyle = TabBorderStyle.SquareEqualSmall;
            this.OkNavigatorDetail.Bar.TabStyle = TabStyle.DockAutoHidden;
            this.OkNavigatorDetail.Bar.ItemSizing = BarItemSizing.SameHeight;
            this.OkNavigatorDetail.Button.ButtonDisplayLogic = ButtonDisplayLogic.None;
            this.OkNavigatorDetail.Button.CloseButtonAction = CloseButtonAction.None;
            this.OkNavigatorDetail.Button.CloseButtonDisplay = ButtonDisplay.Hide;
            this.OkNavigatorDetail.Dock = DockStyle.Fill;
            this.OkNavigatorDetail.Group.GroupBackStyle = PaletteBackStyle.PanelClient;
            this.OkNavigatorDetail.Group.GroupBorderStyle = PaletteBorderStyle.ControlClient;
            this.OkNavigatorDetail.Location = new System.Drawing.Point(10, 0);
            this.OkNavigatorDetail.Name = "OkNavigatorDetail";
            this.OkNavigatorDetail.PageBackStyle = PaletteBackStyle.PanelClient;
            this.OkNavigatorDetail.Pages.AddRange(new KryptonPage[] {
            this.PageDetailKassenbucheintraege});
            this.OkNavigatorDetail.Size = new System.Drawing.Size(875, 361);
            this.OkNavigatorDetail.TabIndex = 3;
            this.OkNavigatorDetail.Text = "okNavigator1";
            // 
            // PageDetailKassenbucheintraege
            // 
            this.PageDetailKassenbucheintraege.Controls.Add(this.DGVDetailKassenbucheintraege);
            this.PageDetailKassenbucheintraege.MinimumSize = new System.Drawing.Size(50, 50);
            this.PageDetailKassenbucheintraege.Name = "PageDetailKassenbucheintraege";
            this.PageDetailKassenbucheintraege.Padding = new Padding(0, 15, 0, 0);
            this.PageDetailKassenbucheintraege.Size = new System.Drawing.Size(873, 335);
            this.PageDetailKassenbucheintraege.Text = "Kassenbucheinträge";
            this.PageDetailKassenbucheintraege.TextDescription = "";
            this.PageDetailKassenbucheintraege.TextTitle = "";
            this.PageDetailKassenbucheintraege.ToolTipTitle = "Page ToolTip";
            this.PageDetailKassenbucheintraege.UniqueName = "42EEE3C54292461542EEE3C542924615";
            this.PageDetailKassenbucheintraege.Visible = false;
            // 
            // DGVDetailKassenbucheintraege
            // 
            this.DGVDetailKassenbucheintraege.AllowUserToAddRows = false;
            this.DGVDetailKassenbucheintraege.AllowUserToOrderColumns = true;
            this.DGVDetailKassenbucheintraege.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGVDetailKassenbucheintraege.Dock = DockStyle.Fill;
            this.DGVDetailKassenbucheintraege.DrawInfoNoData = false;
            this.DGVDetailKassenbucheintraege.Location = new System.Drawing.Point(0, 15);
            this.DGVDetailKassenbucheintraege.Name = "DGVDetailKassenbucheintraege";
            this.DGVDetailKassenbucheintraege.NonSortableMode = false;
            this.DGVDetailKassenbucheintraege.RowHeadersWidth = 20;
            this.DGVDetailKassenbucheintraege.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.DGVDetailKassenbucheintraege.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.DGVDetailKassenbucheintraege.Size = new System.Drawing.Size(873, 320);
            this.DGVDetailKassenbucheintraege.TabIndex = 7;
            this.DGVDetailKassenbucheintraege.SortRequest += new OKGrid.SortRequestHandler(this.DGVDetailKassenbucheintraege_SortRequest);
            // 
            // Kassenkonto
            // 
            this.Kassenkonto.AlwaysActive = false;
            this.Kassenkonto.DropDownStyle = ComboBoxStyle.DropDownList;
            this.Kassenkonto.DropDownWidth = 120;
            this.Kassenkonto.FormattingEnabled = false;
            this.Kassenkonto.Items.AddRange(new object[] {
            "1000",
            "1600",
            "1800"});
            this.Kassenkonto.Location = new System.Drawing.Point(191, 51);
            this.Kassenkonto.MarkTextOnEnter = true;
            this.Kassenkonto.Name = "Kassenkonto";
            this.Kassenkonto.ProvidedInfo = "";
            this.Kassenkonto.ShowEditButton = false;
            this.Kassenkonto.Size = new System.Drawing.Size(121, 21);
            this.Kassenkonto.TabIndex = 10;
            this.Kassenkonto.TabOnEnterKey = true;
            // 
            // KassenkontoLbl
            // 
            this.KassenkontoLbl.AutoSize = false;
            this.KassenkontoLbl.Location = new System.Drawing.Point(32, 51);
            this.KassenkontoLbl.Name = "KassenkontoLbl";
            this.KassenkontoLbl.Size = new System.Drawing.Size(153, 22);
            this.KassenkontoLbl.StateCommon.ShortText.TextH = PaletteRelativeAlign.Far;
            this.KassenkontoLbl.TabIndex = 13;
            this.KassenkontoLbl.TabStop = false;
            this.KassenkontoLbl.Values.Text = "Kassenkonto:";
            // 
            // DatevExportKassenbuecher
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(1008, 730);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "DatevExportKassenbuecher";
            this.ShowOkSearchBarMaster = false;
            this.Text = "office freund  -  Mandant: ";
            ((ISupportInitialize)(this.OkSplitContainerMasterDetail.Panel1)).EndInit();
            this.OkSplitContainerMasterDetail.Panel1.ResumeLayout(false);
            ((ISupportInitialize)(this.OkSplitContainerMasterDetail.Panel2)).EndInit();
            this.OkSplitContainerMasterDetail.Panel2.ResumeLayout(false);
            ((ISupportInitialize)(this.OkSplitContainerMasterDetail)).EndInit();
            this.OkSplitContainerMasterDetail.ResumeLayout(false);
            ((ISupportInitialize)(this.OkNavigatorContent)).EndInit();
            this.OkNavigatorContent.ResumeLayout(false);
            ((ISupportInitialize)(this.OkHeaderGroupMain.Panel)).EndInit();
            this.OkHeaderGroupMain.Panel.ResumeLayout(false);
            this.OkHeaderGroupMain.Panel.PerformLayout();
            ((ISupportInitialize)(this.OkHeaderGroupMain)).EndInit();
            this.OkHeaderGroupMain.ResumeLayout(false);
            ((ISupportInitialize)(this.OkPanelButtonBar)).EndInit();
            this.OkPanelButtonBar.ResumeLayout(false);
            ((ISupportInitialize)(this.DGVMainKassenbuch)).EndInit();
            ((ISupportInitialize)(this.OkNavigatorDetail)).EndInit();
            this.OkNavigatorDetail.ResumeLayout(false);
            ((ISupportInitialize)(this.PageDetailKassenbucheintraege)).EndInit();
            this.PageDetailKassenbucheintraege.ResumeLayout(false);
            ((ISupportInitialize)(this.DGVDetailKassenbucheintraege)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
