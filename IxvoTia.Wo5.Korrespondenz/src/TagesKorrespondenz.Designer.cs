namespace IxvoTia.Wo5.Korrespondenz
{
	partial class TagesKorrespondenz
	{
		private System.ComponentModel.IContainer components;

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			IxvoTia.Wo5.GUITools.OKGridBase.SortByColumnInfoProviderSetup sortByColumnInfoProviderSetup1 = new IxvoTia.Wo5.GUITools.OKGridBase.SortByColumnInfoProviderSetup();
			this.Heading_Haeckchen = new IxvoTia.OfficeKit.Krypton.Toolkit.KryptonContextMenuHeading();
			this.MenuItem_Setzen = new IxvoTia.OfficeKit.Krypton.Toolkit.KryptonContextMenuItem();
			this.CmdHaeckchenSetzen = new IxvoTia.Wo5.GUITools.OKCommand();
			this.MenuItem_Entfernen = new IxvoTia.OfficeKit.Krypton.Toolkit.KryptonContextMenuItem();
			this.CmdHaeckchenEntfernen = new IxvoTia.Wo5.GUITools.OKCommand();
			this.CmdVersandartSearch = new IxvoTia.Wo5.GUITools.OKCommand();
			this.DGVMainPersonen = new IxvoTia.Wo5.GUITools.OKGrid();
			this.Panel_Detail = new IxvoTia.Wo5.GUITools.OKPanel();
			this.BE_Top_Detail = new IxvoTia.Wo5.GUITools.OKBorderEdge();
			this.GrpBoxZusatzVersandetikett = new System.Windows.Forms.GroupBox();
			this.LblVersandartInfo = new System.Windows.Forms.Label();
			this.CbbVersandart = new IxvoTia.Wo5.GUITools.OKCombobox();
			this.LblVersandart = new System.Windows.Forms.Label();
			this.ChDruckeUmrandung = new IxvoTia.Wo5.GUITools.OKCheckBox();
			this.GrpBoxFormat = new System.Windows.Forms.GroupBox();
			this.Op_AdrEti_70x508 = new IxvoTia.Wo5.GUITools.OKRadioButton();
			this.Op_VersEti = new IxvoTia.Wo5.GUITools.OKRadioButton();
			this.Op_AdrEti_70x422 = new IxvoTia.Wo5.GUITools.OKRadioButton();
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
			((System.ComponentModel.ISupportInitialize)(this.DGVMainPersonen)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Panel_Detail)).BeginInit();
			this.Panel_Detail.SuspendLayout();
			this.GrpBoxZusatzVersandetikett.SuspendLayout();
			this.GrpBoxFormat.SuspendLayout();
			this.SuspendLayout();
			// 
			// OkSplitContainerMasterDetail
			// 
			this.OkSplitContainerMasterDetail.IsSplitterFixed = true;
			this.OkSplitContainerMasterDetail.Location = new System.Drawing.Point(0, 56);
			// 
			// OkSplitContainerMasterDetail.Panel1
			// 
			this.OkSplitContainerMasterDetail.Panel1.Controls.Add(this.Panel_Detail);
			this.OkSplitContainerMasterDetail.Panel1.Controls.Add(this.DGVMainPersonen);
			this.OkSplitContainerMasterDetail.Panel2Collapsed = true;
			this.OkSplitContainerMasterDetail.Size = new System.Drawing.Size(893, 587);
			this.OkSplitContainerMasterDetail.SplitterDistance = 185;
			this.OkSplitContainerMasterDetail.SplitterWidth = 1;
			this.OkSplitContainerMasterDetail.TabIndex = 2;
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
			this.OkNavigatorContent.Size = new System.Drawing.Size(906, 33);
			// 
			// OkSearchBarMaster
			// 
			this.OkSearchBarMaster.CombinationColumns = new string[] {
				"Nachname,PLZ",
				"PLZ,Nachname"};
			this.OkSearchBarMaster.Location = new System.Drawing.Point(0, 0);
			this.OkSearchBarMaster.Size = new System.Drawing.Size(544, 55);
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
			// OkPanelButtonBar
			// 
			this.OkPanelButtonBar.TabIndex = 0;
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
			this.OkButtonPrintSplit.Splitter = true;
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
			// CmdVersandartSearch
			// 
			this.CmdVersandartSearch.ActiveForAutomaticMenuGeneration = true;
			this.CmdVersandartSearch.ExtraText = "";
			this.CmdVersandartSearch.ImageLarge = null;
			this.CmdVersandartSearch.ImageSmall = global::IxvoTia.Wo5.Korrespondenz.Properties.Resources.CbBox_16;
			this.CmdVersandartSearch.ImageTransparentColor = System.Drawing.Color.Fuchsia;
			this.CmdVersandartSearch.ShortcutKeyDisplayString = "";
			this.CmdVersandartSearch.ShortcutKeys = System.Windows.Forms.Keys.None;
			this.CmdVersandartSearch.Text = "";
			this.CmdVersandartSearch.TextLine1 = "";
			this.CmdVersandartSearch.TextLine2 = "";
			// 
			// DGVMainPersonen
			// 
			this.DGVMainPersonen.AllowUserToAddRows = false;
			this.DGVMainPersonen.AllowUserToOrderColumns = true;
			this.DGVMainPersonen.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.DGVMainPersonen.DrawInfoNoData = true;
			this.DGVMainPersonen.KitContextMenuItems.Items.AddRange(new IxvoTia.OfficeKit.Krypton.Toolkit.KryptonContextMenuItemBase[] {
				this.Heading_Haeckchen,
				this.MenuItem_Setzen,
				this.MenuItem_Entfernen});
			this.DGVMainPersonen.Location = new System.Drawing.Point(50, 18);
			this.DGVMainPersonen.Margin = new System.Windows.Forms.Padding(0);
			this.DGVMainPersonen.Name = "DGVMainPersonen";
			this.DGVMainPersonen.NonSortableMode = false;
			this.DGVMainPersonen.RowHeadersWidth = 20;
			this.DGVMainPersonen.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			this.DGVMainPersonen.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.DGVMainPersonen.Size = new System.Drawing.Size(337, 302);
			sortByColumnInfoProviderSetup1.Provider = this.OkButtonSortSplit;
			this.DGVMainPersonen.SortInfoProviders.Add(sortByColumnInfoProviderSetup1);
			this.DGVMainPersonen.TabIndex = 0;
			// 
			// Panel_Detail
			// 
			this.Panel_Detail.Controls.Add(this.BE_Top_Detail);
			this.Panel_Detail.Controls.Add(this.GrpBoxZusatzVersandetikett);
			this.Panel_Detail.Controls.Add(this.GrpBoxFormat);
			this.Panel_Detail.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.Panel_Detail.Location = new System.Drawing.Point(0, 460);
			this.Panel_Detail.Name = "Panel_Detail";
			this.Panel_Detail.Size = new System.Drawing.Size(893, 127);
			this.Panel_Detail.TabIndex = 1;
			// 
			// BE_Top_Detail
			// 
			this.BE_Top_Detail.BorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBorderStyle.ControlCustom1;
			this.BE_Top_Detail.Dock = System.Windows.Forms.DockStyle.Top;
			this.BE_Top_Detail.Location = new System.Drawing.Point(0, 0);
			this.BE_Top_Detail.Name = "BE_Top_Detail";
			this.BE_Top_Detail.Size = new System.Drawing.Size(893, 1);
			this.BE_Top_Detail.TabIndex = 0;
			this.BE_Top_Detail.TabStop = false;
			this.BE_Top_Detail.Text = "okBorderEdge2";
			// 
			// GrpBoxZusatzVersandetikett
			// 
			this.GrpBoxZusatzVersandetikett.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.GrpBoxZusatzVersandetikett.BackColor = System.Drawing.Color.Transparent;
			this.GrpBoxZusatzVersandetikett.Controls.Add(this.LblVersandartInfo);
			this.GrpBoxZusatzVersandetikett.Controls.Add(this.CbbVersandart);
			this.GrpBoxZusatzVersandetikett.Controls.Add(this.LblVersandart);
			this.GrpBoxZusatzVersandetikett.Controls.Add(this.ChDruckeUmrandung);
			this.GrpBoxZusatzVersandetikett.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.GrpBoxZusatzVersandetikett.Location = new System.Drawing.Point(541, 12);
			this.GrpBoxZusatzVersandetikett.Name = "GrpBoxZusatzVersandetikett";
			this.GrpBoxZusatzVersandetikett.Size = new System.Drawing.Size(340, 104);
			this.GrpBoxZusatzVersandetikett.TabIndex = 1;
			this.GrpBoxZusatzVersandetikett.TabStop = false;
			this.GrpBoxZusatzVersandetikett.Text = "Zusatzeinstellungen";
			// 
			// LblVersandartInfo
			// 
			this.LblVersandartInfo.Location = new System.Drawing.Point(80, 53);
			this.LblVersandartInfo.Name = "LblVersandartInfo";
			this.LblVersandartInfo.Size = new System.Drawing.Size(254, 20);
			this.LblVersandartInfo.TabIndex = 1;
			this.LblVersandartInfo.Text = "Wird verwendet falls nicht in Datensatz enthalten!";
			this.LblVersandartInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// CbbVersandart
			// 
			this.CbbVersandart.AlwaysActive = false;
			this.CbbVersandart.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.CbbVersandart.DropDownWidth = 195;
			this.CbbVersandart.FormattingEnabled = false;
			this.CbbVersandart.Location = new System.Drawing.Point(80, 28);
			this.CbbVersandart.MarkTextOnEnter = true;
			this.CbbVersandart.Name = "CbbVersandart";
			this.CbbVersandart.ProvidedInfo = "";
			this.CbbVersandart.ShowEditButton = true;
			this.CbbVersandart.Size = new System.Drawing.Size(211, 21);
			this.CbbVersandart.TabIndex = 0;
			this.CbbVersandart.TabOnEnterKey = true;
			// 
			// LblVersandart
			// 
			this.LblVersandart.Location = new System.Drawing.Point(10, 28);
			this.LblVersandart.Name = "LblVersandart";
			this.LblVersandart.Size = new System.Drawing.Size(64, 20);
			this.LblVersandart.TabIndex = 0;
			this.LblVersandart.Text = "Versandart:";
			this.LblVersandart.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ChDruckeUmrandung
			// 
			this.ChDruckeUmrandung.Location = new System.Drawing.Point(80, 76);
			this.ChDruckeUmrandung.Name = "ChDruckeUmrandung";
			this.ChDruckeUmrandung.Size = new System.Drawing.Size(136, 20);
			this.ChDruckeUmrandung.TabIndex = 2;
			this.ChDruckeUmrandung.Values.Text = "Umrandung drucken";
			// 
			// GrpBoxFormat
			// 
			this.GrpBoxFormat.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.GrpBoxFormat.BackColor = System.Drawing.Color.Transparent;
			this.GrpBoxFormat.Controls.Add(this.Op_AdrEti_70x508);
			this.GrpBoxFormat.Controls.Add(this.Op_VersEti);
			this.GrpBoxFormat.Controls.Add(this.Op_AdrEti_70x422);
			this.GrpBoxFormat.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.GrpBoxFormat.Location = new System.Drawing.Point(195, 12);
			this.GrpBoxFormat.Name = "GrpBoxFormat";
			this.GrpBoxFormat.Size = new System.Drawing.Size(340, 104);
			this.GrpBoxFormat.TabIndex = 0;
			this.GrpBoxFormat.TabStop = false;
			this.GrpBoxFormat.Text = "Druckformate";
			// 
			// Op_AdrEti_70x508
			// 
			this.Op_AdrEti_70x508.Location = new System.Drawing.Point(15, 54);
			this.Op_AdrEti_70x508.Name = "Op_AdrEti_70x508";
			this.Op_AdrEti_70x508.Size = new System.Drawing.Size(176, 20);
			this.Op_AdrEti_70x508.TabIndex = 1;
			this.Op_AdrEti_70x508.Values.Text = "Adressetiketten (70,0 x 50,8)";
			// 
			// Op_VersEti
			// 
			this.Op_VersEti.Location = new System.Drawing.Point(15, 76);
			this.Op_VersEti.Name = "Op_VersEti";
			this.Op_VersEti.Size = new System.Drawing.Size(197, 20);
			this.Op_VersEti.TabIndex = 2;
			this.Op_VersEti.Values.Text = "Versandetiketten (148,0 x 105,0)";
			// 
			// Op_AdrEti_70x422
			// 
			this.Op_AdrEti_70x422.Location = new System.Drawing.Point(15, 32);
			this.Op_AdrEti_70x422.Name = "Op_AdrEti_70x422";
			this.Op_AdrEti_70x422.Size = new System.Drawing.Size(176, 20);
			this.Op_AdrEti_70x422.TabIndex = 0;
			this.Op_AdrEti_70x422.Values.Text = "Adressetiketten (70,0 x 42,2)";
			// 
			// TagesKorrespondenz
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.ClientSize = new System.Drawing.Size(1008, 730);
			this.Location = new System.Drawing.Point(0, 0);
			this.Name = "TagesKorrespondenz";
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
			((System.ComponentModel.ISupportInitialize)(this.DGVMainPersonen)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Panel_Detail)).EndInit();
			this.Panel_Detail.ResumeLayout(false);
			this.Panel_Detail.PerformLayout();
			this.GrpBoxZusatzVersandetikett.ResumeLayout(false);
			this.GrpBoxZusatzVersandetikett.PerformLayout();
			this.GrpBoxFormat.ResumeLayout(false);
			this.GrpBoxFormat.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion

		private IxvoTia.Wo5.GUITools.OKCommand CmdHaeckchenSetzen;
		private IxvoTia.Wo5.GUITools.OKCommand CmdHaeckchenEntfernen;
		private IxvoTia.OfficeKit.Krypton.Toolkit.KryptonContextMenuHeading Heading_Haeckchen;
		private IxvoTia.OfficeKit.Krypton.Toolkit.KryptonContextMenuItem MenuItem_Setzen;
		private IxvoTia.OfficeKit.Krypton.Toolkit.KryptonContextMenuItem MenuItem_Entfernen;
		private IxvoTia.Wo5.GUITools.OKCommand CmdVersandartSearch;
		private IxvoTia.Wo5.GUITools.OKGrid DGVMainPersonen;
		private IxvoTia.Wo5.GUITools.OKPanel Panel_Detail;
		private System.Windows.Forms.GroupBox GrpBoxZusatzVersandetikett;
		private System.Windows.Forms.Label LblVersandart;
		private IxvoTia.Wo5.GUITools.OKCheckBox ChDruckeUmrandung;
		private System.Windows.Forms.GroupBox GrpBoxFormat;
		private IxvoTia.Wo5.GUITools.OKRadioButton Op_AdrEti_70x508;
		private IxvoTia.Wo5.GUITools.OKRadioButton Op_VersEti;
		private IxvoTia.Wo5.GUITools.OKRadioButton Op_AdrEti_70x422;
		private IxvoTia.Wo5.GUITools.OKBorderEdge BE_Top_Detail;
		private IxvoTia.Wo5.GUITools.OKCombobox CbbVersandart;
		private System.Windows.Forms.Label LblVersandartInfo;
	}
}
