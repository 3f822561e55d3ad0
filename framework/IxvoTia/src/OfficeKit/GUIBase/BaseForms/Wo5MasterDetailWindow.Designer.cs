namespace IxvoTia.OfficeKit.GUIBase.BaseForms
{
    partial class Wo5MasterDetailWindow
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
            this.OkSplitContainerMasterDetail = new IxvoTia.Wo5.GUITools.OKSplitContainer();
            this.OkNavigatorContent = new IxvoTia.Wo5.GUITools.OKNavigator();
            this.OkSearchBarMaster = new IxvoTia.Wo5.GUITools.OKSearchBar();
            this.OkPreselectBarMaster = new IxvoTia.Wo5.GUITools.OKPreselectBar();
            this.BorderSearchPreselectBottom = new IxvoTia.Wo5.GUITools.OKBorderEdge();
            ((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain.Panel)).BeginInit();
            this.OkHeaderGroupMain.Panel.SuspendLayout();
            this.OkHeaderGroupMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkPanelButtonBar)).BeginInit();
            this.OkPanelButtonBar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkSplitContainerMasterDetail)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OkSplitContainerMasterDetail.Panel1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OkSplitContainerMasterDetail.Panel2)).BeginInit();
            this.OkSplitContainerMasterDetail.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkNavigatorContent)).BeginInit();
            this.OkNavigatorContent.SuspendLayout();
            this.SuspendLayout();
            // 
            // Wo5StatusBarMain
            // 
            this.Wo5StatusBarMain.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.Wo5StatusBarMain.Location = new System.Drawing.Point(0, 706);
            this.Wo5StatusBarMain.Size = new System.Drawing.Size(1008, 24);
            // 
            // OkHeaderGroupMain
            // 
            this.OkHeaderGroupMain.GroupBackStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.PanelClient;
            // 
            // OkHeaderGroupMain.Panel
            // 
            this.OkHeaderGroupMain.Panel.Controls.Add(this.BorderSearchPreselectBottom);
            this.OkHeaderGroupMain.Panel.Controls.Add(this.OkSplitContainerMasterDetail);
            this.OkHeaderGroupMain.Panel.Controls.Add(this.OkNavigatorContent);
            this.OkHeaderGroupMain.Panel.Controls.Add(this.OkSearchBarMaster);
            this.OkHeaderGroupMain.Panel.Controls.Add(this.OkPreselectBarMaster);
            this.OkHeaderGroupMain.Size = new System.Drawing.Size(1008, 682);
            this.OkHeaderGroupMain.StateCommon.Back.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(237)))), ((int)(((byte)(237)))));
            this.OkHeaderGroupMain.StateCommon.Back.ColorStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteColorStyle.Solid;
            this.OkHeaderGroupMain.StateCommon.Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.None;
            this.OkHeaderGroupMain.StateCommon.Border.Width = 1;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.None;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Border.Width = 1;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.LongText.Color1 = System.Drawing.Color.WhiteSmoke;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.LongText.ColorStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteColorStyle.Solid;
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
            // OkBorderEdgeButtonBar
            // 
            this.OkBorderEdgeButtonBar.Location = new System.Drawing.Point(897, 0);
            this.OkBorderEdgeButtonBar.Size = new System.Drawing.Size(1, 643);
            // 
            // OkPanelButtonBar
            // 
            this.OkPanelButtonBar.Location = new System.Drawing.Point(898, 0);
            this.OkPanelButtonBar.Size = new System.Drawing.Size(110, 643);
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
            // CmdFilterDropDown
            // 
            this.CmdFilterDropDown.Checked = true;
            this.CmdFilterDropDown.CheckState = System.Windows.Forms.CheckState.Checked;
            // 
            // OkSplitContainerMasterDetail
            // 
            this.OkSplitContainerMasterDetail.Cursor = System.Windows.Forms.Cursors.Default;
            this.OkSplitContainerMasterDetail.Location = new System.Drawing.Point(12, 217);
            this.OkSplitContainerMasterDetail.Name = "OkSplitContainerMasterDetail";
            this.OkSplitContainerMasterDetail.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // OkSplitContainerMasterDetail.Panel1
            // 
            this.OkSplitContainerMasterDetail.Panel1.PanelBackStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.PanelClient;
            // 
            // OkSplitContainerMasterDetail.Panel2
            // 
            this.OkSplitContainerMasterDetail.Panel2.PanelBackStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.PanelClient;
            this.OkSplitContainerMasterDetail.SeparatorStyle = IxvoTia.OfficeKit.Krypton.Toolkit.SeparatorStyle.HighProfile;
            this.OkSplitContainerMasterDetail.Size = new System.Drawing.Size(840, 399);
            this.OkSplitContainerMasterDetail.SplitterDistance = 136;
            this.OkSplitContainerMasterDetail.SplitterWidth = 7;
            this.OkSplitContainerMasterDetail.TabIndex = 7;
            // 
            // OkNavigatorContent
            // 
            this.OkNavigatorContent.Bar.BarFirstItemInset = 5;
            this.OkNavigatorContent.Bar.ItemMinimumSize = new System.Drawing.Size(20, 33);
            this.OkNavigatorContent.Bar.TabBorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.TabBorderStyle.SquareEqualSmall;
            this.OkNavigatorContent.Bar.TabStyle = IxvoTia.OfficeKit.Krypton.Toolkit.TabStyle.Dock;
            this.OkNavigatorContent.Button.ButtonDisplayLogic = IxvoTia.OfficeKit.Krypton.Navigator.ButtonDisplayLogic.None;
            this.OkNavigatorContent.Button.CloseButtonAction = IxvoTia.OfficeKit.Krypton.Navigator.CloseButtonAction.None;
            this.OkNavigatorContent.Button.CloseButtonDisplay = IxvoTia.OfficeKit.Krypton.Navigator.ButtonDisplay.Hide;
            this.OkNavigatorContent.Location = new System.Drawing.Point(12, 62);
            this.OkNavigatorContent.Name = "OkNavigatorContent";
            this.OkNavigatorContent.NavigatorMode = IxvoTia.OfficeKit.Krypton.Navigator.NavigatorMode.BarTabOnly;
            this.OkNavigatorContent.PageBackStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.PanelClient;
            this.OkNavigatorContent.Size = new System.Drawing.Size(245, 29);
            this.OkNavigatorContent.TabIndex = 5;
            this.OkNavigatorContent.Text = "okNavigator1";
            // 
            // OkSearchBarMaster
            // 
            this.OkSearchBarMaster.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(253)))), ((int)(((byte)(250)))));
            this.OkSearchBarMaster.CombinationColumns = new string[0];
            this.OkSearchBarMaster.Location = new System.Drawing.Point(12, 134);
            this.OkSearchBarMaster.Name = "OkSearchBarMaster";
            this.OkSearchBarMaster.PCS = null;
            this.OkSearchBarMaster.SearchBarHeight = 53;
            this.OkSearchBarMaster.ShowTopBorder = false;
            this.OkSearchBarMaster.Size = new System.Drawing.Size(522, 53);
            this.OkSearchBarMaster.TabIndex = 6;
            // 
            // OkPreselectBarMaster
            // 
            this.OkPreselectBarMaster.BackColor = System.Drawing.Color.Cyan;
            this.OkPreselectBarMaster.Location = new System.Drawing.Point(540, 134);
            this.OkPreselectBarMaster.Name = "OkPreselectBarMaster";
            this.OkPreselectBarMaster.PCS = null;
            this.OkPreselectBarMaster.PreselectBarHeight = 53;
            this.OkPreselectBarMaster.ShowTopBorder = false;
            this.OkPreselectBarMaster.Size = new System.Drawing.Size(343, 53);
            this.OkPreselectBarMaster.TabIndex = 8;
            this.OkPreselectBarMaster.TabStop = false;
            // 
            // BorderSearchPreselectBottom
            // 
            this.BorderSearchPreselectBottom.AutoSize = false;
            this.BorderSearchPreselectBottom.Location = new System.Drawing.Point(63, 110);
            this.BorderSearchPreselectBottom.Name = "BorderSearchPreselectBottom";
            this.BorderSearchPreselectBottom.Size = new System.Drawing.Size(50, 1);
            this.BorderSearchPreselectBottom.StateCommon.Color1 = System.Drawing.Color.Gray;
            this.BorderSearchPreselectBottom.StateCommon.ColorStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteColorStyle.Solid;
            this.BorderSearchPreselectBottom.TabIndex = 9;
            this.BorderSearchPreselectBottom.TabStop = false;
            this.BorderSearchPreselectBottom.Text = "okBorderEdge1";
            // 
            // Wo5MasterDetailWindow
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(1008, 730);
            this.ContentAreaBorders = false;
            this.ContentAreaFixedSize = false;
            this.Name = "Wo5MasterDetailWindow";
            this.PaddingButtonBar = new System.Windows.Forms.Padding(0, 0, 3, 0);
            ((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain.Panel)).EndInit();
            this.OkHeaderGroupMain.Panel.ResumeLayout(false);
            this.OkHeaderGroupMain.Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain)).EndInit();
            this.OkHeaderGroupMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OkPanelButtonBar)).EndInit();
            this.OkPanelButtonBar.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OkSplitContainerMasterDetail.Panel1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.OkSplitContainerMasterDetail.Panel2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.OkSplitContainerMasterDetail)).EndInit();
            this.OkSplitContainerMasterDetail.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OkNavigatorContent)).EndInit();
            this.OkNavigatorContent.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        protected IxvoTia.Wo5.GUITools.OKSplitContainer OkSplitContainerMasterDetail;
        protected IxvoTia.Wo5.GUITools.OKNavigator OkNavigatorContent;
        protected IxvoTia.Wo5.GUITools.OKSearchBar OkSearchBarMaster;
        protected IxvoTia.Wo5.GUITools.OKPreselectBar OkPreselectBarMaster;
        protected IxvoTia.Wo5.GUITools.OKBorderEdge BorderSearchPreselectBottom;
    }
}
