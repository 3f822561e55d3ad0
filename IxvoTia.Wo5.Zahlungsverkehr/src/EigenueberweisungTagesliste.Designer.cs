namespace IxvoTia.Wo5.Zahlungsverkehr
{
    partial class EigenueberweisungTagesliste
    {
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            IxvoTia.Wo5.GUITools.OKGridBase.SortByColumnInfoProviderSetup sortByColumnInfoProviderSetup1 = new IxvoTia.Wo5.GUITools.OKGridBase.SortByColumnInfoProviderSetup();
            this.DGVMain = new IxvoTia.Wo5.GUITools.OKGrid();
            this.Heading_Haeckchen = new IxvoTia.OfficeKit.Krypton.Toolkit.KryptonContextMenuHeading();
            this.MenuItem_Setzen = new IxvoTia.OfficeKit.Krypton.Toolkit.KryptonContextMenuItem();
            this.CmdHaeckchenSetzen = new IxvoTia.Wo5.GUITools.OKCommand();
            this.MenuItem_Entfernen = new IxvoTia.OfficeKit.Krypton.Toolkit.KryptonContextMenuItem();
            this.CmdHaeckchenEntfernen = new IxvoTia.Wo5.GUITools.OKCommand();
            this.Panel_Detail = new IxvoTia.Wo5.GUITools.OKPanel();
            this.BE_Top_Detail = new IxvoTia.Wo5.GUITools.OKBorderEdge();
            this.GrpBoxZusatzeinstellungen = new System.Windows.Forms.GroupBox();
            this.EigenesKonto = new IxvoTia.Wo5.GUITools.OKCombobox();
            this.ChkBox_Datum = new IxvoTia.Wo5.GUITools.OKCheckBox();
            this.LblEigenesKonto = new System.Windows.Forms.Label();
            this.ChkBox_Betrag = new IxvoTia.Wo5.GUITools.OKCheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.OkSplitContainerMasterDetail)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OkSplitContainerMasterDetail.Panel1)).BeginInit();
            this.OkSplitContainerMasterDetail.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkSplitContainerMasterDetail.Panel2)).BeginInit();
            this.OkSplitContainerMasterDetail.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkNavigatorContent)).BeginInit();
            this.OkNavigatorContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain.Panel)).BeginInit();
            this.OkHeaderGroupMain.Panel.SuspendLayout();
            this.OkHeaderGroupMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkPanelButtonBar)).BeginInit();
            this.OkPanelButtonBar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGVMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Panel_Detail)).BeginInit();
            this.Panel_Detail.SuspendLayout();
            this.GrpBoxZusatzeinstellungen.SuspendLayout();
            this.SuspendLayout();
            // 
            // OkSplitContainerMasterDetail
            // 
            this.OkSplitContainerMasterDetail.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.OkSplitContainerMasterDetail.IsSplitterFixed = true;
            this.OkSplitContainerMasterDetail.Location = new System.Drawing.Point(0, 56);
            // 
            // OkSplitContainerMasterDetail.Panel1
            // 
            this.OkSplitContainerMasterDetail.Panel1.Controls.Add(this.Panel_Detail);
            this.OkSplitContainerMasterDetail.Panel1.Controls.Add(this.DGVMain);
            this.OkSplitContainerMasterDetail.Panel2Collapsed = true;
            this.OkSplitContainerMasterDetail.Size = new System.Drawing.Size(893, 587);
            this.OkSplitContainerMasterDetail.SplitterDistance = 185;
            this.OkSplitContainerMasterDetail.SplitterWidth = 0;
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
            this.OkNavigatorContent.Size = new System.Drawing.Size(903, 33);
            // 
            // OkSearchBarMaster
            // 
            this.OkSearchBarMaster.CombinationColumns = new string[] {
        "Nachname,PLZ",
        "PLZ,Nachname"};
            this.OkSearchBarMaster.Location = new System.Drawing.Point(0, 0);
            this.OkSearchBarMaster.Size = new System.Drawing.Size(544, 55);
            this.OkSearchBarMaster.TabIndex = 0;
            // 
            // OkPreselectBarMaster
            // 
            this.OkPreselectBarMaster.Location = new System.Drawing.Point(544, 0);
            // 
            // BorderSearchPreselectBottom
            // 
            this.BorderSearchPreselectBottom.Location = new System.Drawing.Point(0, 55);
            this.BorderSearchPreselectBottom.Size = new System.Drawing.Size(893, 1);
            this.BorderSearchPreselectBottom.StateCommon.Color1 = System.Drawing.Color.Silver;
            this.BorderSearchPreselectBottom.StateCommon.ColorStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteColorStyle.Solid;
            // 
            // OkHeaderGroupMain
            // 
            this.OkHeaderGroupMain.StateCommon.Back.Color1 = System.Drawing.Color.FromArgb(237, 237, 237);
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
            // DGVMain
            // 
            this.DGVMain.AllowUserToAddRows = false;
            this.DGVMain.AllowUserToOrderColumns = true;
            this.DGVMain.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGVMain.DrawInfoNoData = true;
            this.DGVMain.KitContextMenuItems.Items.AddRange(new IxvoTia.OfficeKit.Krypton.Toolkit.KryptonContextMenuItemBase[] {
            this.Heading_Haeckchen,
            this.MenuItem_Setzen,
            this.MenuItem_Entfernen});
            this.DGVMain.Location = new System.Drawing.Point(67, 31);
            this.DGVMain.Margin = new System.Windows.Forms.Padding(0);
            this.DGVMain.Name = "DGVMain";
            this.DGVMain.NonSortableMode = false;
            this.DGVMain.RowHeadersWidth = 20;
            this.DGVMain.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.DGVMain.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGVMain.Size = new System.Drawing.Size(337, 143);
            sortByColumnInfoProviderSetup1.Provider = this.OkButtonSortSplit;
            this.DGVMain.SortInfoProviders.Add(sortByColumnInfoProviderSetup1);
            this.DGVMain.TabIndex = 0;
            // 
            // Heading_Haeckchen
            // 
            this.Heading_Haeckchen.ExtraText = "";
            this.Heading_Haeckchen.Text = "Druckhäkchen";
            // 
            // MenuItem_Setzen
            // 
            this.MenuItem_Setzen.KryptonCommand = this.CmdHaeckchenSetzen;
            this.MenuItem_Setzen.Text = "Menu Item";
            // 
            // CmdHaeckchenSetzen
            // 
            this.CmdHaeckchenSetzen.ActiveForAutomaticMenuGeneration = true;
            this.CmdHaeckchenSetzen.ExtraText = "";
            this.CmdHaeckchenSetzen.ImageLarge = null;
            this.CmdHaeckchenSetzen.ImageSmall = null;
            this.CmdHaeckchenSetzen.ShortcutKeyDisplayString = "";
            this.CmdHaeckchenSetzen.ShortcutKeys = System.Windows.Forms.Keys.None;
            this.CmdHaeckchenSetzen.Text = "Setzen";
            this.CmdHaeckchenSetzen.TextLine1 = "";
            this.CmdHaeckchenSetzen.TextLine2 = "";
            // 
            // MenuItem_Entfernen
            // 
            this.MenuItem_Entfernen.KryptonCommand = this.CmdHaeckchenEntfernen;
            this.MenuItem_Entfernen.Text = "Menu Item";
            // 
            // CmdHaeckchenEntfernen
            // 
            this.CmdHaeckchenEntfernen.ActiveForAutomaticMenuGeneration = true;
            this.CmdHaeckchenEntfernen.ExtraText = "";
            this.CmdHaeckchenEntfernen.ImageLarge = null;
            this.CmdHaeckchenEntfernen.ImageSmall = null;
            this.CmdHaeckchenEntfernen.ShortcutKeyDisplayString = "";
            this.CmdHaeckchenEntfernen.ShortcutKeys = System.Windows.Forms.Keys.None;
            this.CmdHaeckchenEntfernen.Text = "Entfernen";
            this.CmdHaeckchenEntfernen.TextLine1 = "";
            this.CmdHaeckchenEntfernen.TextLine2 = "";
            // 
            // Panel_Detail
            // 
            this.Panel_Detail.Controls.Add(this.BE_Top_Detail);
            this.Panel_Detail.Controls.Add(this.GrpBoxZusatzeinstellungen);
            this.Panel_Detail.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.Panel_Detail.Location = new System.Drawing.Point(0, 460);
            this.Panel_Detail.Name = "Panel_Detail";
            this.Panel_Detail.Size = new System.Drawing.Size(893, 127);
            this.Panel_Detail.TabIndex = 1;
            // 
            // BE_Top_Detail
            // 
            this.BE_Top_Detail.BorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBorderStyle.GridDataCellSheet;
            this.BE_Top_Detail.Dock = System.Windows.Forms.DockStyle.Top;
            this.BE_Top_Detail.Location = new System.Drawing.Point(0, 0);
            this.BE_Top_Detail.Name = "BE_Top_Detail";
            this.BE_Top_Detail.Size = new System.Drawing.Size(893, 1);
            this.BE_Top_Detail.TabIndex = 0;
            this.BE_Top_Detail.TabStop = false;
            this.BE_Top_Detail.Text = "okBorderEdge2";
            // 
            // GrpBoxZusatzeinstellungen
            // 
            this.GrpBoxZusatzeinstellungen.BackColor = System.Drawing.Color.Transparent;
            this.GrpBoxZusatzeinstellungen.Controls.Add(this.EigenesKonto);
            this.GrpBoxZusatzeinstellungen.Controls.Add(this.ChkBox_Datum);
            this.GrpBoxZusatzeinstellungen.Controls.Add(this.LblEigenesKonto);
            this.GrpBoxZusatzeinstellungen.Controls.Add(this.ChkBox_Betrag);
            this.GrpBoxZusatzeinstellungen.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.GrpBoxZusatzeinstellungen.Location = new System.Drawing.Point(447, 12);
            this.GrpBoxZusatzeinstellungen.Name = "GrpBoxZusatzeinstellungen";
            this.GrpBoxZusatzeinstellungen.Size = new System.Drawing.Size(444, 104);
            this.GrpBoxZusatzeinstellungen.TabIndex = 0;
            this.GrpBoxZusatzeinstellungen.TabStop = false;
            this.GrpBoxZusatzeinstellungen.Text = "Zusatzeinstellungen";
            // 
            // EigenesKonto
            // 
            this.EigenesKonto.AlwaysActive = false;
            this.EigenesKonto.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.EigenesKonto.DropDownWidth = 234;
            this.EigenesKonto.FormattingEnabled = false;
            this.EigenesKonto.Location = new System.Drawing.Point(105, 27);
            this.EigenesKonto.MarkTextOnEnter = true;
            this.EigenesKonto.Name = "EigenesKonto";
            this.EigenesKonto.ProvidedInfo = "";
            this.EigenesKonto.ShowEditButton = true;
            this.EigenesKonto.Size = new System.Drawing.Size(251, 21);
            this.EigenesKonto.TabIndex = 0;
            this.EigenesKonto.TabOnEnterKey = true;
            // 
            // ChkBox_Datum
            // 
            this.ChkBox_Datum.Location = new System.Drawing.Point(105, 80);
            this.ChkBox_Datum.Name = "ChkBox_Datum";
            this.ChkBox_Datum.Size = new System.Drawing.Size(125, 20);
            this.ChkBox_Datum.TabIndex = 2;
            this.ChkBox_Datum.Values.Text = "Datum mitdrucken";
            // 
            // LblEigenesKonto
            // 
            this.LblEigenesKonto.Location = new System.Drawing.Point(11, 27);
            this.LblEigenesKonto.Name = "LblEigenesKonto";
            this.LblEigenesKonto.Size = new System.Drawing.Size(88, 20);
            this.LblEigenesKonto.TabIndex = 0;
            this.LblEigenesKonto.Text = "eigenes Konto:";
            this.LblEigenesKonto.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ChkBox_Betrag
            // 
            this.ChkBox_Betrag.Location = new System.Drawing.Point(105, 58);
            this.ChkBox_Betrag.Name = "ChkBox_Betrag";
            this.ChkBox_Betrag.Size = new System.Drawing.Size(124, 20);
            this.ChkBox_Betrag.TabIndex = 1;
            this.ChkBox_Betrag.Values.Text = "Betrag mitdrucken";
            // 
            // EigenueberweisungTagesliste
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(1008, 730);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "EigenueberweisungTagesliste";
            this.ShowOkNavigatorContent = false;
            this.ShowOkPreselectBarMaster = false;
            this.Text = "office freund  -  Mandant: ";
            ((System.ComponentModel.ISupportInitialize)(this.OkSplitContainerMasterDetail.Panel1)).EndInit();
            this.OkSplitContainerMasterDetail.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OkSplitContainerMasterDetail.Panel2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.OkSplitContainerMasterDetail)).EndInit();
            this.OkSplitContainerMasterDetail.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OkNavigatorContent)).EndInit();
            this.OkNavigatorContent.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain.Panel)).EndInit();
            this.OkHeaderGroupMain.Panel.ResumeLayout(false);
            this.OkHeaderGroupMain.Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain)).EndInit();
            this.OkHeaderGroupMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OkPanelButtonBar)).EndInit();
            this.OkPanelButtonBar.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DGVMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Panel_Detail)).EndInit();
            this.Panel_Detail.ResumeLayout(false);
            this.Panel_Detail.PerformLayout();
            this.GrpBoxZusatzeinstellungen.ResumeLayout(false);
            this.GrpBoxZusatzeinstellungen.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private IxvoTia.Wo5.GUITools.OKGrid DGVMain;
        private IxvoTia.Wo5.GUITools.OKPanel Panel_Detail;
        private IxvoTia.Wo5.GUITools.OKBorderEdge BE_Top_Detail;
        private System.Windows.Forms.GroupBox GrpBoxZusatzeinstellungen;
        private System.Windows.Forms.Label LblEigenesKonto;
        private IxvoTia.Wo5.GUITools.OKCheckBox ChkBox_Betrag;
        private IxvoTia.Wo5.GUITools.OKCheckBox ChkBox_Datum;
        private IxvoTia.Wo5.GUITools.OKCommand CmdHaeckchenSetzen;
        private IxvoTia.Wo5.GUITools.OKCommand CmdHaeckchenEntfernen;
        private IxvoTia.Wo5.GUITools.OKCombobox EigenesKonto;
        private IxvoTia.OfficeKit.Krypton.Toolkit.KryptonContextMenuHeading Heading_Haeckchen;
        private IxvoTia.OfficeKit.Krypton.Toolkit.KryptonContextMenuItem MenuItem_Setzen;
        private IxvoTia.OfficeKit.Krypton.Toolkit.KryptonContextMenuItem MenuItem_Entfernen;
    }
}
