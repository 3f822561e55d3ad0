namespace IxvoTia.Wo5.Korrespondenz
{
    using IxvoTia.OfficeKit.Krypton.Navigator;
    using IxvoTia.Wo5.Korrespondenz.Properties;
    using System.ComponentModel;
    using System.Windows.Forms;
    using IxvoTia.OfficeKit.GUIBase.BaseForms;
    using IxvoTia.OfficeKit.Krypton.Toolkit;
    using IxvoTia.Wo5.GUITools;
    using IxvoTia.Wo5.GUIBase.Helpers;

    sealed partial class SerienKorrespondenz
    {
        /// <summary>
        ///     Required designer variable.
        /// </summary>
        private IContainer components = null;

        #region Designer Controls

        private OKGrid DGVMainPersonen;
        private Label BetreffLbl;
        private Label BtnDetailsInfo;
        private OKGroup OkDetailButtonBar;
        private OKButton BtnEditDetail;
        private OKSplitButton BtnSignaturSplit;
        private Label DateLbl;
        private OKCommand CmdEditDetail;
        private KryptonContextMenuHeading Heading_Haeckchen;
        private DataGridViewImageColumn BewertungPic;
        private OKCommand CmdHaeckchenSetzen;
        private KryptonContextMenuItem MenuItem_Setzen;
        private OKCommand CmdHaeckchenEntfernen;
        private KryptonContextMenuItem MenuItem_Entfernen;
        private OKDataBaseSearch DataBaseSearch_Template;
        private OKSearchDataSetDefinition_PluginOwned SearchDataSetDefinition_Template;
        private OKDataBaseSearch.SearchTrigger_Click searchTrigger_Template;
        private TableLayoutPanel LPText;
        private OKRichTextEditorLight Editor;
        private OKHeader HText;
        private OKGroup GrpText;
        private OKTextboxLight Betreff;
        private OKDateBox Datum;
        private OKButton StandardbriefSuchen;
        private IxvoTia.Wo5.GUIBase.Helpers.OwnedSearchDefinitionExtender ownedSearchDefinitionExtender1;

        #endregion Designer Controls

        #region Windows Form Designer generated code

        /// <summary>
        ///     Required method for Designer support - do not modify
        ///     the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            IxvoTia.Wo5.GUITools.OKGridBase.SortByColumnInfoProviderSetup okGridBase1 = new IxvoTia.Wo5.GUITools.OKGridBase.SortByColumnInfoProviderSetup();
            this.DGVMainPersonen = new IxvoTia.Wo5.GUITools.OKGrid();
            this.BewertungPic = new System.Windows.Forms.DataGridViewImageColumn();
            this.Heading_Haeckchen = new IxvoTia.OfficeKit.Krypton.Toolkit.KryptonContextMenuHeading();
            this.MenuItem_Setzen = new IxvoTia.OfficeKit.Krypton.Toolkit.KryptonContextMenuItem();
            this.CmdHaeckchenSetzen = new IxvoTia.Wo5.GUITools.OKCommand();
            this.MenuItem_Entfernen = new IxvoTia.OfficeKit.Krypton.Toolkit.KryptonContextMenuItem();
            this.CmdHaeckchenEntfernen = new IxvoTia.Wo5.GUITools.OKCommand();
            this.LPText = new System.Windows.Forms.TableLayoutPanel();
            this.Editor = new IxvoTia.Wo5.GUITools.OKRichTextEditorLight();
            this.HText = new IxvoTia.Wo5.GUITools.OKHeader();
            this.GrpText = new IxvoTia.Wo5.GUITools.OKGroup();
            this.StandardbriefSuchen = new IxvoTia.Wo5.GUITools.OKButton();
            this.DateLbl = new System.Windows.Forms.Label();
            this.Datum = new IxvoTia.Wo5.GUITools.OKDateBox();
            this.BetreffLbl = new System.Windows.Forms.Label();
            this.Betreff = new IxvoTia.Wo5.GUITools.OKTextboxLight();
            this.BtnSignaturSplit = new IxvoTia.Wo5.GUITools.OKSplitButton();
            this.ownedSearchDefinitionExtender1 = new IxvoTia.Wo5.GUIBase.Helpers.OwnedSearchDefinitionExtender(this.components);
            this.DataBaseSearch_Template = new IxvoTia.Wo5.GUITools.OKDataBaseSearch();
            this.SearchDataSetDefinition_Template = new IxvoTia.Wo5.GUITools.OKSearchDataSetDefinition_PluginOwned();
            this.searchTrigger_Template = new IxvoTia.Wo5.GUITools.OKDataBaseSearch.SearchTrigger_Click();
            this.OkDetailButtonBar = new IxvoTia.Wo5.GUITools.OKGroup();
            this.BtnDetailsInfo = new System.Windows.Forms.Label();
            this.BtnEditDetail = new IxvoTia.Wo5.GUITools.OKButton();
            this.CmdEditDetail = new IxvoTia.Wo5.GUITools.OKCommand();
            ((System.ComponentModel.ISupportInitialize)(this.OkSplitContainerMasterDetail)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OkSplitContainerMasterDetail.Panel1)).BeginInit();
            this.OkSplitContainerMasterDetail.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkSplitContainerMasterDetail.Panel2)).BeginInit();
            this.OkSplitContainerMasterDetail.Panel2.SuspendLayout();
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
            this.LPText.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.GrpText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.GrpText.Panel)).BeginInit();
            this.GrpText.Panel.SuspendLayout();
            this.GrpText.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DataBaseSearch_Template)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OkDetailButtonBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OkDetailButtonBar.Panel)).BeginInit();
            this.OkDetailButtonBar.Panel.SuspendLayout();
            this.OkDetailButtonBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // OkSplitContainerMasterDetail
            // 
            // 
            // 
            // 
            this.OkSplitContainerMasterDetail.Location = new System.Drawing.Point(0, 56);
            this.OkSplitContainerMasterDetail.Orientation = System.Windows.Forms.Orientation.Vertical;
            // 
            // 
            // 
            this.OkSplitContainerMasterDetail.Panel1.Controls.Add(this.OkDetailButtonBar);
            this.OkSplitContainerMasterDetail.Panel1.Controls.Add(this.DGVMainPersonen);
            // 
            // 
            // 
            this.OkSplitContainerMasterDetail.Panel2.Controls.Add(this.LPText);
            this.OkSplitContainerMasterDetail.Panel2.Padding = new System.Windows.Forms.Padding(0);
            this.OkSplitContainerMasterDetail.Size = new System.Drawing.Size(893, 587);
            this.OkSplitContainerMasterDetail.SplitterDistance = 449;
            // 
            // OkNavigatorContent
            // 
            // 
            // 
            // 
            this.OkNavigatorContent.Bar.BarFirstItemInset = 5;
            this.OkNavigatorContent.Bar.ItemMinimumSize = new System.Drawing.Size(20, 33);
            this.OkNavigatorContent.Bar.TabBorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.TabBorderStyle.OneNote;
            this.OkNavigatorContent.Bar.TabStyle = IxvoTia.OfficeKit.Krypton.Toolkit.TabStyle.LowProfile;
            this.OkNavigatorContent.Button.ButtonDisplayLogic = IxvoTia.OfficeKit.Krypton.Navigator.ButtonDisplayLogic.None;
            this.OkNavigatorContent.Button.CloseButtonAction = IxvoTia.OfficeKit.Krypton.Navigator.CloseButtonAction.None;
            this.OkNavigatorContent.Button.CloseButtonDisplay = IxvoTia.OfficeKit.Krypton.Navigator.ButtonDisplay.Hide;
            this.OkNavigatorContent.Size = new System.Drawing.Size(906, 33);
            // 
            // OkSearchBarMaster
            // 
            this.OkSearchBarMaster.CombinationColumns = new string[0];
            this.OkSearchBarMaster.Location = new System.Drawing.Point(0, 0);
            this.OkSearchBarMaster.Size = new System.Drawing.Size(544, 55);
            // 
            // OkPreselectBarMaster
            // 
            this.OkPreselectBarMaster.Location = new System.Drawing.Point(544, 0);
            this.OkPreselectBarMaster.PreselectChanged += new System.EventHandler(this.OkPreselectBarMaster_ApplyPreselect);
            this.OkPreselectBarMaster.ApplyPreselect += new IxvoTia.Wo5.GUITools.OKCombobox.EditButtonClickHandler(this.OkPreselectBarMaster_ApplyPreselect);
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
            // CmdPrintSplit
            // 
            this.CmdPrintSplit.ImageSmall = null;
            this.CmdPrintSplit.ShortcutKeyDisplayString = "";
            this.CmdPrintSplit.Text = "Ausführen";
            // 
            // DGVMainPersonen
            // 
            this.DGVMainPersonen.AllowUserToAddRows = false;
            this.DGVMainPersonen.AllowUserToOrderColumns = true;
            this.DGVMainPersonen.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGVMainPersonen.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.BewertungPic});
            this.DGVMainPersonen.DrawInfoNoData = false;
            this.DGVMainPersonen.KitContextMenuItems.Items.AddRange(new IxvoTia.OfficeKit.Krypton.Toolkit.KryptonContextMenuItemBase[] {
            this.Heading_Haeckchen,
            this.MenuItem_Setzen,
            this.MenuItem_Entfernen});
            this.DGVMainPersonen.Location = new System.Drawing.Point(19, 16);
            this.DGVMainPersonen.Margin = new System.Windows.Forms.Padding(0);
            this.DGVMainPersonen.Name = "DGVMainPersonen";
            this.DGVMainPersonen.NonSortableMode = false;
            this.DGVMainPersonen.PluginStyle = null;
            this.DGVMainPersonen.RowHeadersWidth = 20;
            this.DGVMainPersonen.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.DGVMainPersonen.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGVMainPersonen.Size = new System.Drawing.Size(222, 181);
            okGridBase1.Provider = this.OkButtonSortSplit;
            this.DGVMainPersonen.SortInfoProviders.Add(okGridBase1);
            this.DGVMainPersonen.TabIndex = 0;
            this.DGVMainPersonen.VirtualMode = true;
            this.DGVMainPersonen.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.DGVMainPersonen_CellValueNeeded);
            // 
            // BewertungPic
            // 
            this.BewertungPic.HeaderText = "BewPic";
            this.BewertungPic.Image = global::IxvoTia.Wo5.Korrespondenz.Properties.Resources._1x1;
            this.BewertungPic.Name = "BewertungPic";
            this.BewertungPic.ReadOnly = true;
            this.BewertungPic.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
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
            // LPText
            // 
            this.LPText.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(237)))), ((int)(((byte)(237)))));
            this.LPText.ColumnCount = 1;
            this.LPText.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.LPText.Controls.Add(this.Editor, 0, 2);
            this.LPText.Controls.Add(this.HText, 0, 0);
            this.LPText.Controls.Add(this.GrpText, 0, 1);
            this.LPText.Controls.Add(this.BtnSignaturSplit, 0, 3);
            this.LPText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.LPText.Location = new System.Drawing.Point(0, 0);
            this.LPText.Name = "LPText";
            this.LPText.RowCount = 4;
            this.LPText.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.LPText.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 115F));
            this.LPText.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.LPText.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 46F));
            this.LPText.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.LPText.Size = new System.Drawing.Size(437, 587);
            this.LPText.TabIndex = 0;
            // 
            // Editor
            // 
            this.Editor.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Editor.BackColor_ButtonBar = System.Drawing.Color.LightGray;
            this.Editor.BackColor_Splitter = System.Drawing.Color.Empty;
            this.Editor.BackColor_TLSpellCheck = System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(237)))), ((int)(((byte)(237)))));
            this.Editor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Editor.Location = new System.Drawing.Point(15, 146);
            this.Editor.Margin = new System.Windows.Forms.Padding(15, 0, 15, 3);
            this.Editor.Name = "Editor";
            this.Editor.Rtf = "{\\rtf1\\ansi\\ansicpg1252\\deff0\\deflang1031{\\fonttbl{\\f0\\fnil\\fcharset0 Microsoft Sans Serif;}}\r\n\\viewkind4\\uc1\\pard\\f0\\fs17\\par\r\n}\r\n";
            this.Editor.RtfExt = "{\\rtf1\\ansi\\ansicpg1252\\deff0\\deflang1031{\\fonttbl{\\f0\\fnil\\fcharset0 Microsoft Sans Serif;}}\r\n\\viewkind4\\uc1\\pard\\f0\\fs17\\par\r\n}\r\n";
            this.Editor.Size = new System.Drawing.Size(407, 392);
            this.Editor.TabIndex = 1;
            // 
            // HText
            // 
            this.HText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.HText.HeaderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.HeaderStyle.Secondary;
            this.HText.Location = new System.Drawing.Point(15, 0);
            this.HText.Margin = new System.Windows.Forms.Padding(15, 0, 15, 0);
            this.HText.Name = "HText";
            this.HText.Size = new System.Drawing.Size(407, 31);
            this.HText.TabIndex = 0;
            this.HText.Values.Description = "";
            this.HText.Values.Heading = "Text";
            this.HText.Values.Image = null;
            // 
            // GrpText
            // 
            this.GrpText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.GrpText.GroupBackStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.PanelClient;
            this.GrpText.GroupBorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBorderStyle.HeaderPrimary;
            this.GrpText.Location = new System.Drawing.Point(15, 31);
            this.GrpText.Margin = new System.Windows.Forms.Padding(15, 0, 15, 0);
            this.GrpText.Name = "GrpText";
            // 
            // GrpText.Panel
            // 
            this.GrpText.Panel.Controls.Add(this.StandardbriefSuchen);
            this.GrpText.Panel.Controls.Add(this.DateLbl);
            this.GrpText.Panel.Controls.Add(this.Datum);
            this.GrpText.Panel.Controls.Add(this.BetreffLbl);
            this.GrpText.Panel.Controls.Add(this.Betreff);
            this.GrpText.Size = new System.Drawing.Size(407, 115);
            this.GrpText.StateCommon.Back.Color1 = System.Drawing.Color.Transparent;
            this.GrpText.TabIndex = 0;
            // 
            // StandardbriefSuchen
            // 
            this.StandardbriefSuchen.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.Alternate;
            this.StandardbriefSuchen.Location = new System.Drawing.Point(10, 12);
            this.StandardbriefSuchen.Name = "StandardbriefSuchen";
            this.StandardbriefSuchen.Size = new System.Drawing.Size(277, 28);
            this.StandardbriefSuchen.TabIndex = 0;
            this.StandardbriefSuchen.TabStop = false;
            this.StandardbriefSuchen.Values.Text = "bestehenden Standardbrief suchen...";
            // 
            // DateLbl
            // 
            this.DateLbl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.DateLbl.BackColor = System.Drawing.Color.Transparent;
            this.DateLbl.Location = new System.Drawing.Point(234, 58);
            this.DateLbl.Name = "DateLbl";
            this.DateLbl.Size = new System.Drawing.Size(52, 19);
            this.DateLbl.TabIndex = 0;
            this.DateLbl.Text = "Datum:";
            this.DateLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Datum
            // 
            this.Datum.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Datum.Chars_Allowed = "";
            this.Datum.Date = null;
            this.Datum.Location = new System.Drawing.Point(292, 57);
            this.Datum.MarkTextOnEnter = true;
            this.Datum.Name = "Datum";
            this.Datum.PCS = null;
            this.Datum.ProvidedInfo = "";
            this.Datum.Size = new System.Drawing.Size(101, 20);
            this.Datum.TabIndex = 1;
            this.Datum.TabOnEnterKey = true;
            // 
            // BetreffLbl
            // 
            this.BetreffLbl.BackColor = System.Drawing.Color.Transparent;
            this.BetreffLbl.Location = new System.Drawing.Point(7, 84);
            this.BetreffLbl.Name = "BetreffLbl";
            this.BetreffLbl.Size = new System.Drawing.Size(53, 19);
            this.BetreffLbl.TabIndex = 0;
            this.BetreffLbl.Text = "Betreff:";
            this.BetreffLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Betreff
            // 
            this.Betreff.AcceptsReturn = true;
            this.Betreff.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Betreff.Chars_Allowed = "";
            this.Betreff.Location = new System.Drawing.Point(66, 83);
            this.Betreff.MarkTextOnEnter = true;
            this.Betreff.Name = "Betreff";
            this.Betreff.PCS = null;
            this.Betreff.ProvidedInfo = "";
            this.Betreff.Size = new System.Drawing.Size(327, 20);
            this.Betreff.TabIndex = 2;
            this.Betreff.TabOnEnterKey = true;
            // 
            // BtnSignaturSplit
            // 
            this.BtnSignaturSplit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.BtnSignaturSplit.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.Alternate;
            this.BtnSignaturSplit.Location = new System.Drawing.Point(15, 543);
            this.BtnSignaturSplit.Margin = new System.Windows.Forms.Padding(15, 2, 3, 17);
            this.BtnSignaturSplit.Name = "BtnSignaturSplit";
            this.BtnSignaturSplit.PluginStyle = null;
            this.BtnSignaturSplit.Size = new System.Drawing.Size(90, 27);
            this.BtnSignaturSplit.Splitter = false;
            this.BtnSignaturSplit.TabIndex = 2;
            this.BtnSignaturSplit.TabStop = false;
            this.BtnSignaturSplit.Values.Text = "Signatur";
            // 
            // DataBaseSearch_Template
            // 
            this.DataBaseSearch_Template.Owner = this;
            this.DataBaseSearch_Template.SearchDataSetConfig_Full = this.SearchDataSetDefinition_Template;
            this.DataBaseSearch_Template.Settings.CombiSearchColumns = new string[] {
        "Schlüsselworte,Schlüsselworte,Schlüsselworte",
        "Betreff,Schlüsselworte",
        "Schlüsselworte,Betreff"};
            this.DataBaseSearch_Template.Settings.ExtraViewControlType = IxvoTia.OfficeKit.Shared.DataBaseSearch.SearchSettings.ExtraView.RTF;
            this.DataBaseSearch_Template.Settings.ExtraViewSettings.ColumnName = "Text";
            this.DataBaseSearch_Template.Trigger.Add(this.searchTrigger_Template);
            // 
            // SearchDataSetDefinition_Template
            // 
            this.SearchDataSetDefinition_Template.DisplayName = null;
            this.ownedSearchDefinitionExtender1.SetIsConnected(this.SearchDataSetDefinition_Template, true);
            this.SearchDataSetDefinition_Template.Owner = this;
            this.SearchDataSetDefinition_Template.SearchSessionName = "KorrespondenzTemplateFull";
            this.SearchDataSetDefinition_Template.Sorting = null;
            // 
            // searchTrigger_Template
            // 
            this.searchTrigger_Template.ClickTrigger = this.StandardbriefSuchen;
            this.searchTrigger_Template.SearchResultDataAvailable += new IxvoTia.Wo5.GUITools.OKDataBaseSearch.SearchTrigger.SearchResultDataAvailableEventHandler(this.searchTrigger_Template_SearchResultDataAvailable);
            this.searchTrigger_Template.BeforeSearchCall += new System.ComponentModel.CancelEventHandler(this.searchTrigger_Template_BeforeSearchCall);
            // 
            // OkDetailButtonBar
            // 
            this.OkDetailButtonBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.OkDetailButtonBar.GroupBorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBorderStyle.ControlToolTip;
            this.OkDetailButtonBar.Location = new System.Drawing.Point(0, 554);
            this.OkDetailButtonBar.Name = "OkDetailButtonBar";
            // 
            // OkDetailButtonBar.Panel
            // 
            this.OkDetailButtonBar.Panel.Controls.Add(this.BtnDetailsInfo);
            this.OkDetailButtonBar.Panel.Controls.Add(this.BtnEditDetail);
            this.OkDetailButtonBar.Size = new System.Drawing.Size(449, 33);
            this.OkDetailButtonBar.StateNormal.Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.None;
            this.OkDetailButtonBar.TabIndex = 0;
            // 
            // BtnDetailsInfo
            // 
            this.BtnDetailsInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnDetailsInfo.AutoSize = true;
            this.BtnDetailsInfo.BackColor = System.Drawing.Color.Transparent;
            this.BtnDetailsInfo.Location = new System.Drawing.Point(351, 9);
            this.BtnDetailsInfo.Name = "BtnDetailsInfo";
            this.BtnDetailsInfo.Size = new System.Drawing.Size(64, 13);
            this.BtnDetailsInfo.TabIndex = 0;
            this.BtnDetailsInfo.Text = "Detaildaten:";
            this.BtnDetailsInfo.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // BtnEditDetail
            // 
            this.BtnEditDetail.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnEditDetail.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.Alternate;
            this.BtnEditDetail.Enabled = false;
            this.BtnEditDetail.KryptonCommand = this.CmdEditDetail;
            this.BtnEditDetail.Location = new System.Drawing.Point(420, 4);
            this.BtnEditDetail.Name = "BtnEditDetail";
            this.BtnEditDetail.Size = new System.Drawing.Size(24, 24);
            this.BtnEditDetail.TabIndex = 0;
            this.BtnEditDetail.TabStop = false;
            this.BtnEditDetail.Values.Text = "okButton1";
            // 
            // CmdEditDetail
            // 
            this.CmdEditDetail.ActiveForAutomaticMenuGeneration = true;
            this.CmdEditDetail.ExtraText = "";
            this.CmdEditDetail.ImageLarge = null;
            this.CmdEditDetail.ImageSmall = global::IxvoTia.Wo5.Korrespondenz.Properties.Resources.Edit_16;
            this.CmdEditDetail.ShortcutKeyDisplayString = "";
            this.CmdEditDetail.ShortcutKeys = System.Windows.Forms.Keys.None;
            this.CmdEditDetail.Text = "";
            this.CmdEditDetail.TextLine1 = "";
            this.CmdEditDetail.TextLine2 = "";
            // 
            // ownedSearchDefinitionExtender1
            // 
            this.ownedSearchDefinitionExtender1.Owner = this;
            // 
            // SerienKorrespondenz
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(1008, 730);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "SerienKorrespondenz";
            this.ShowOkNavigatorContent = false;
            this.ShowOkSearchBarMaster = false;
            this.Text = "office freund  -  Mandant: ";
            this.OkSplitContainerMasterDetail.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OkSplitContainerMasterDetail.Panel1)).EndInit();
            this.OkSplitContainerMasterDetail.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OkSplitContainerMasterDetail.Panel2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.OkSplitContainerMasterDetail)).EndInit();
            this.OkSplitContainerMasterDetail.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OkNavigatorContent)).EndInit();
            this.OkNavigatorContent.ResumeLayout(false);
            this.OkHeaderGroupMain.Panel.ResumeLayout(false);
            this.OkHeaderGroupMain.Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain.Panel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain)).EndInit();
            this.OkHeaderGroupMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OkPanelButtonBar)).EndInit();
            this.OkPanelButtonBar.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DGVMainPersonen)).EndInit();
            this.LPText.ResumeLayout(false);
            this.LPText.PerformLayout();
            this.GrpText.Panel.ResumeLayout(false);
            this.GrpText.Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.GrpText.Panel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.GrpText)).EndInit();
            this.GrpText.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DataBaseSearch_Template)).EndInit();
            this.OkDetailButtonBar.Panel.ResumeLayout(false);
            this.OkDetailButtonBar.Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkDetailButtonBar.Panel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.OkDetailButtonBar)).EndInit();
            this.OkDetailButtonBar.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion Windows Form Designer generated code
    }
}
