namespace IxvoTia.Wo5.Artikel
{
    using IxvoTia.Wo5.Constants;
    using IxvoTia.Wo5.GUITools;

    public sealed partial class ArtikelVerwaltung : global::IxvoTia.OfficeKit.GUIBase.BaseForms.Wo5MasterDetailFiltered
    {
        #region Generated Code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ArtikelVerwaltung));
            IxvoTia.Wo5.GUITools.OKGridBase.SortByColumnInfoProviderSetup sortByColumnInfoProviderSetup1 = new IxvoTia.Wo5.GUITools.OKGridBase.SortByColumnInfoProviderSetup();
            IxvoTia.Wo5.GUITools.OKGridBase.SortByColumnInfoProviderSetup sortByColumnInfoProviderSetup2 = new IxvoTia.Wo5.GUITools.OKGridBase.SortByColumnInfoProviderSetup();
            this.DGVDetailEnthaltenIn = new IxvoTia.Wo5.GUITools.OKGrid();
            this.DGVMainArtikel = new IxvoTia.Wo5.GUITools.OKGrid();
            this.OkNavigatorDetail = new IxvoTia.Wo5.GUITools.OKNavigator();
            this.PageDetailDetails = new IxvoTia.Wo5.GUITools.OKPage();
            this.LPDetail = new System.Windows.Forms.TableLayoutPanel();
            this.RtfDetailVerkauf = new IxvoTia.Wo5.GUITools.OKRichTextBox();
            this.RtfDetailBeschreibung = new IxvoTia.Wo5.GUITools.OKRichTextBox();
            this.HDetailBeschreibung = new IxvoTia.Wo5.GUITools.OKHeader();
            this.RtfDetailZusaetze = new IxvoTia.Wo5.GUITools.OKRichTextBox();
            this.HDetailZusaetze = new IxvoTia.Wo5.GUITools.OKHeader();
            this.HDetailVerkauf = new IxvoTia.Wo5.GUITools.OKHeader();
            this.HDetailEinkauf = new IxvoTia.Wo5.GUITools.OKHeader();
            this.RtfDetailEinkauf = new IxvoTia.Wo5.GUITools.OKRichTextBox();
            this.PageDetailAuswahlArtikel = new IxvoTia.Wo5.GUITools.OKPage();
            this.DGVDetailArtikelAuswahl = new IxvoTia.Wo5.GUITools.OKGrid();
            this.PageDetailFreitext = new IxvoTia.Wo5.GUITools.OKPage();
            this.LPText = new System.Windows.Forms.TableLayoutPanel();
            this.RtfDetailTextZusaetze = new IxvoTia.Wo5.GUITools.OKRichTextBox();
            this.HDetailTextZusaetze = new IxvoTia.Wo5.GUITools.OKHeader();
            this.RtfDetailTextBeschreibung = new IxvoTia.Wo5.GUITools.OKRichTextBox();
            this.HDetailTextBeschreibung = new IxvoTia.Wo5.GUITools.OKHeader();
            this.PageDetailEnthaltenIn = new IxvoTia.Wo5.GUITools.OKPage();
            this.PageDetailAuswertung = new IxvoTia.Wo5.GUITools.OKPage();
            this.PageDetailFahrzeuge = new IxvoTia.OfficeKit.Krypton.Navigator.KryptonPage();
            this.LPFahrzeugDetails = new System.Windows.Forms.TableLayoutPanel();
            this.RtfDetailAuto = new IxvoTia.Wo5.GUITools.OKRichTextBox();
            this.HDetailReifen = new IxvoTia.Wo5.GUITools.OKHeader();
            this.HDetailAuto = new IxvoTia.Wo5.GUITools.OKHeader();
            this.GDetailReifen = new IxvoTia.Wo5.GUITools.OKGroup();
            this.DGVDetailReifen = new IxvoTia.Wo5.GUITools.OKGrid();
            this.PageDetailFahrzeugeInVorgaengenEnthalten = new IxvoTia.OfficeKit.Krypton.Navigator.KryptonPage();
            this.DGVDetailFahrzeugeInVorgaengenEnthalten = new IxvoTia.Wo5.GUITools.OKGrid();
            this.PageDetailFahrzeugePersonenZugeordnet = new IxvoTia.OfficeKit.Krypton.Navigator.KryptonPage();
            this.DGVDetailFahrzeugePersonenZugeordnet = new IxvoTia.Wo5.GUITools.OKGrid();
            this.CmdPrintDetail = new IxvoTia.Wo5.GUITools.OKCommand();
            this.ContextMenuDetail = new IxvoTia.Wo5.GUITools.OKContextMenu();
            this.OkDetailButtonBar = new IxvoTia.Wo5.GUITools.OKGroup();
            this.BtnEditDetail = new IxvoTia.Wo5.GUITools.OKButton();
            this.CmdEditDetail = new IxvoTia.Wo5.GUITools.OKCommand();
            this.BtnDetailsInfo = new System.Windows.Forms.Label();
            this.BtnPrintDetail = new IxvoTia.Wo5.GUITools.OKButton();
            this.BtnGemeinsam = new IxvoTia.Wo5.GUITools.OKButton();
            this.DGVMainFahrzeuge = new IxvoTia.Wo5.GUITools.OKGrid();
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
            ((System.ComponentModel.ISupportInitialize)(this.DGVDetailEnthaltenIn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DGVMainArtikel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OkNavigatorDetail)).BeginInit();
            this.OkNavigatorDetail.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PageDetailDetails)).BeginInit();
            this.PageDetailDetails.SuspendLayout();
            this.LPDetail.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PageDetailAuswahlArtikel)).BeginInit();
            this.PageDetailAuswahlArtikel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGVDetailArtikelAuswahl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PageDetailFreitext)).BeginInit();
            this.PageDetailFreitext.SuspendLayout();
            this.LPText.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PageDetailEnthaltenIn)).BeginInit();
            this.PageDetailEnthaltenIn.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PageDetailAuswertung)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PageDetailFahrzeuge)).BeginInit();
            this.PageDetailFahrzeuge.SuspendLayout();
            this.LPFahrzeugDetails.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.GDetailReifen)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.GDetailReifen.Panel)).BeginInit();
            this.GDetailReifen.Panel.SuspendLayout();
            this.GDetailReifen.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGVDetailReifen)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PageDetailFahrzeugeInVorgaengenEnthalten)).BeginInit();
            this.PageDetailFahrzeugeInVorgaengenEnthalten.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGVDetailFahrzeugeInVorgaengenEnthalten)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PageDetailFahrzeugePersonenZugeordnet)).BeginInit();
            this.PageDetailFahrzeugePersonenZugeordnet.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGVDetailFahrzeugePersonenZugeordnet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OkDetailButtonBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OkDetailButtonBar.Panel)).BeginInit();
            this.OkDetailButtonBar.Panel.SuspendLayout();
            this.OkDetailButtonBar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGVMainFahrzeuge)).BeginInit();
            this.SuspendLayout();
            // 
            // OkSplitContainerMasterDetail
            // 
            this.OkSplitContainerMasterDetail.Panel1.Controls.Add(this.DGVMainFahrzeuge);
            this.OkSplitContainerMasterDetail.Panel1.Controls.Add(this.DGVMainArtikel);
            this.OkSplitContainerMasterDetail.Panel2.Controls.Add(this.OkDetailButtonBar);
            this.OkSplitContainerMasterDetail.Panel2.Controls.Add(this.OkNavigatorDetail);
            this.OkSplitContainerMasterDetail.Size = new System.Drawing.Size(903, 545);
            this.OkSplitContainerMasterDetail.SplitterDistance = 127;
            // 
            // OkNavigatorContent
            // 
            this.OkNavigatorContent.Bar.BarFirstItemInset = 5;
            this.OkNavigatorContent.Bar.ItemMinimumSize = new System.Drawing.Size(20, 33);
            this.OkNavigatorContent.Bar.TabBorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.TabBorderStyle.RoundedEqual;
            this.OkNavigatorContent.Bar.TabStyle = IxvoTia.OfficeKit.Krypton.Toolkit.TabStyle.StandardProfile;
            this.OkNavigatorContent.Button.ButtonDisplayLogic = IxvoTia.OfficeKit.Krypton.Navigator.ButtonDisplayLogic.None;
            this.OkNavigatorContent.Button.CloseButtonAction = IxvoTia.OfficeKit.Krypton.Navigator.CloseButtonAction.None;
            this.OkNavigatorContent.Button.CloseButtonDisplay = IxvoTia.OfficeKit.Krypton.Navigator.ButtonDisplay.None;
            this.OkNavigatorContent.Size = new System.Drawing.Size(901, 33);
            // 
            // OkSearchBarMaster
            // 
            this.OkSearchBarMaster.CombinationColumns = new string[0];
            // 
            // OkPreselectBarMaster
            // 
            this.OkPreselectBarMaster.PreselectChanged += new System.EventHandler(this.OkPreselectBarMaster_ApplyPreselect);
            this.OkPreselectBarMaster.ApplyPreselect += new IxvoTia.Wo5.GUITools.OKCombobox.EditButtonClickHandler(this.OkPreselectBarMaster_ApplyPreselect);
            // 
            // BorderSearchPreselectBottom
            // 
            this.BorderSearchPreselectBottom.StateCommon.Color1 = System.Drawing.Color.Silver;
            this.BorderSearchPreselectBottom.StateCommon.ColorStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteColorStyle.Linear;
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
            // OkPanelButtonBar
            // 
            this.OkPanelButtonBar.Controls.Add(this.BtnGemeinsam);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OkButtonExport, 0);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OkButtonSendSplit, 0);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.BtnGemeinsam, 0);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OkButtonClose, 0);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OkButtonNew, 0);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OkButtonEdit, 0);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OkButtonDelete, 0);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OkButtonPrint, 0);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OkButtonNewSplit, 0);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OkButtonPrintSplit, 0);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OkButtonFilterSplit, 0);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OkButtonSettings, 0);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OkButtonOKSplit, 0);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OkButtonOK, 0);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OkButtonCancel, 0);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OkButtonSortSplit, 0);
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
            this.OkButtonPrintSplit.DropDown += this.OkButtonPrintSplit_DropDown;
            this.OkButtonPrintSplit.Values.ExtraText = "Drucken";
            this.OkButtonPrintSplit.Values.Text = "";
            // 
            // OkButtonNewSplit
            // 
            this.OkButtonNewSplit.Splitter = false;
            this.OkButtonNewSplit.DropDown += this.OkButtonNewSplit_DropDown;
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
            // CmdNew
            // 
            this.CmdNew.ImageSmall = ((System.Drawing.Image)(resources.GetObject("CmdNew.ImageSmall")));
            // 
            // DGVDetailEnthaltenIn
            // 
            this.DGVDetailEnthaltenIn.AllowUserToAddRows = false;
            this.DGVDetailEnthaltenIn.AllowUserToOrderColumns = true;
            this.DGVDetailEnthaltenIn.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGVDetailEnthaltenIn.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DGVDetailEnthaltenIn.DrawInfoNoData = false;
            this.DGVDetailEnthaltenIn.HScrollValue = 0;
            this.DGVDetailEnthaltenIn.Location = new System.Drawing.Point(0, 15);
            this.DGVDetailEnthaltenIn.Name = "DGVDetailEnthaltenIn";
            this.DGVDetailEnthaltenIn.NonSortableMode = false;
            this.DGVDetailEnthaltenIn.PluginStyle = null;
            this.DGVDetailEnthaltenIn.RowHeadersWidth = 20;
            this.DGVDetailEnthaltenIn.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.DGVDetailEnthaltenIn.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGVDetailEnthaltenIn.Size = new System.Drawing.Size(881, 282);
            this.DGVDetailEnthaltenIn.TabIndex = 4;
            this.DGVDetailEnthaltenIn.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DGVDetailEnthaltenIn_CellDoubleClick);
            this.DGVDetailEnthaltenIn.VScrollValue = 0;
            // 
            // DGVMainArtikel
            // 
            this.DGVMainArtikel.AllowUserToAddRows = false;
            this.DGVMainArtikel.AllowUserToOrderColumns = true;
            this.DGVMainArtikel.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGVMainArtikel.DrawInfoNoData = false;
            this.DGVMainArtikel.HScrollValue = 0;
            this.DGVMainArtikel.Location = new System.Drawing.Point(30, 24);
            this.DGVMainArtikel.Name = "DGVMainArtikel";
            this.DGVMainArtikel.NonSortableMode = false;
            this.DGVMainArtikel.PluginStyle = null;
            this.DGVMainArtikel.RowHeadersWidth = 20;
            this.DGVMainArtikel.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.DGVMainArtikel.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGVMainArtikel.Size = new System.Drawing.Size(169, 69);
            sortByColumnInfoProviderSetup1.Provider = this.OkButtonSortSplit;
            this.DGVMainArtikel.SortInfoProviders.Add(sortByColumnInfoProviderSetup1);
            this.DGVMainArtikel.TabIndex = 5;
            this.DGVMainArtikel.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DGVMain_CellDoubleClick);
            this.DGVMainArtikel.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DGVMain_KeyDown);
            this.DGVMainArtikel.VScrollValue = 0;
            // 
            // OkNavigatorDetail
            // 
            this.OkNavigatorDetail.Bar.TabBorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.TabBorderStyle.RoundedEqual;
            this.OkNavigatorDetail.Bar.TabStyle = IxvoTia.OfficeKit.Krypton.Toolkit.TabStyle.LowProfile;
            this.OkNavigatorDetail.Button.ButtonDisplayLogic = IxvoTia.OfficeKit.Krypton.Navigator.ButtonDisplayLogic.None;
            this.OkNavigatorDetail.Button.CloseButtonAction = IxvoTia.OfficeKit.Krypton.Navigator.CloseButtonAction.None;
            this.OkNavigatorDetail.Button.CloseButtonDisplay = IxvoTia.OfficeKit.Krypton.Navigator.ButtonDisplay.None;
            this.OkNavigatorDetail.Group.GroupBackStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.PanelWeb;
            this.OkNavigatorDetail.Group.GroupBorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBorderStyle.GroupWholeRoundNoHeaderProfessional;
            this.OkNavigatorDetail.Location = new System.Drawing.Point(10, 0);
            this.OkNavigatorDetail.Name = "OkNavigatorDetail";
            this.OkNavigatorDetail.PageBackStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.PanelWeb;
            this.OkNavigatorDetail.Pages.AddRange(new IxvoTia.OfficeKit.Krypton.Navigator.KryptonPage[] {
            this.PageDetailDetails,
            this.PageDetailAuswahlArtikel,
            this.PageDetailFreitext,
            this.PageDetailEnthaltenIn,
            this.PageDetailAuswertung,
            this.PageDetailFahrzeuge,
            this.PageDetailFahrzeugeInVorgaengenEnthalten,
            this.PageDetailFahrzeugePersonenZugeordnet});
            this.OkNavigatorDetail.PCS = null;
            this.OkNavigatorDetail.Size = new System.Drawing.Size(883, 323);
            this.OkNavigatorDetail.TabIndex = 2;
            this.OkNavigatorDetail.Text = "okNavigator1";
            // 
            // PageDetailDetails
            // 
            this.PageDetailDetails.Controls.Add(this.LPDetail);
            this.PageDetailDetails.MinimumSize = new System.Drawing.Size(50, 50);
            this.PageDetailDetails.Name = global::IxvoTia.OfficeKit.GUIBase.BaseForms.Wo5MasterDetailFiltered.PageName_DetailDetails;
            this.PageDetailDetails.Padding = new System.Windows.Forms.Padding(0, 15, 0, 0);
            this.PageDetailDetails.Size = new System.Drawing.Size(881, 297);
            this.PageDetailDetails.Text = "Details";
            this.PageDetailDetails.TextDescription = "";
            this.PageDetailDetails.TextTitle = "";
            this.PageDetailDetails.ToolTipTitle = "Page ToolTip";
            this.PageDetailDetails.UniqueName = "42EEE3C54292461542EEE3C542924615";
            this.PageDetailDetails.Visible = false;
            // 
            // LPDetail
            // 
            this.LPDetail.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(237)))), ((int)(((byte)(237)))));
            this.LPDetail.ColumnCount = 5;
            this.LPDetail.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 0F));
            this.LPDetail.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33332F));
            this.LPDetail.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33334F));
            this.LPDetail.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33334F));
            this.LPDetail.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 12F));
            this.LPDetail.Controls.Add(this.RtfDetailVerkauf, 2, 3);
            this.LPDetail.Controls.Add(this.RtfDetailBeschreibung, 1, 1);
            this.LPDetail.Controls.Add(this.HDetailBeschreibung, 1, 0);
            this.LPDetail.Controls.Add(this.RtfDetailZusaetze, 3, 1);
            this.LPDetail.Controls.Add(this.HDetailZusaetze, 3, 0);
            this.LPDetail.Controls.Add(this.HDetailVerkauf, 2, 2);
            this.LPDetail.Controls.Add(this.HDetailEinkauf, 1, 2);
            this.LPDetail.Controls.Add(this.RtfDetailEinkauf, 1, 3);
            this.LPDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.LPDetail.Location = new System.Drawing.Point(0, 15);
            this.LPDetail.Name = "LPDetail";
            this.LPDetail.RowCount = 4;
            this.LPDetail.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.LPDetail.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 35F));
            this.LPDetail.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.LPDetail.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 65F));
            this.LPDetail.Size = new System.Drawing.Size(881, 282);
            this.LPDetail.TabIndex = 1;
            // 
            // RtfDetailVerkauf
            // 
            this.RtfDetailVerkauf.AcceptsTab = true;
            this.RtfDetailVerkauf.Dock = System.Windows.Forms.DockStyle.Fill;
            this.RtfDetailVerkauf.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.RtfDetailVerkauf.ForeColor = System.Drawing.Color.Black;
            this.RtfDetailVerkauf.InputControlStyle = IxvoTia.OfficeKit.Krypton.Toolkit.InputControlStyle.Standalone;
            this.RtfDetailVerkauf.Location = new System.Drawing.Point(289, 139);
            this.RtfDetailVerkauf.Margin = new System.Windows.Forms.Padding(0, 0, 0, 15);
            this.RtfDetailVerkauf.Name = "RtfDetailVerkauf";
            this.RtfDetailVerkauf.ReadOnly = true;
            this.RtfDetailVerkauf.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Both;
            this.RtfDetailVerkauf.Size = new System.Drawing.Size(289, 128);
            this.RtfDetailVerkauf.StateCommon.Content.Color1 = System.Drawing.Color.Black;
            this.RtfDetailVerkauf.StateCommon.Content.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.RtfDetailVerkauf.StateNormal.Border.DrawBorders = ((IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders)(((IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Top | IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Left) 
            | IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Right)));
            this.RtfDetailVerkauf.TabIndex = 16;
            this.RtfDetailVerkauf.Text = "";
            // 
            // RtfDetailBeschreibung
            // 
            this.RtfDetailBeschreibung.AcceptsTab = true;
            this.LPDetail.SetColumnSpan(this.RtfDetailBeschreibung, 2);
            this.RtfDetailBeschreibung.Dock = System.Windows.Forms.DockStyle.Fill;
            this.RtfDetailBeschreibung.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.RtfDetailBeschreibung.ForeColor = System.Drawing.Color.Black;
            this.RtfDetailBeschreibung.InputControlStyle = IxvoTia.OfficeKit.Krypton.Toolkit.InputControlStyle.Standalone;
            this.RtfDetailBeschreibung.Location = new System.Drawing.Point(15, 31);
            this.RtfDetailBeschreibung.Margin = new System.Windows.Forms.Padding(15, 0, 0, 15);
            this.RtfDetailBeschreibung.Name = "RtfDetailBeschreibung";
            this.RtfDetailBeschreibung.ReadOnly = true;
            this.RtfDetailBeschreibung.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Both;
            this.RtfDetailBeschreibung.Size = new System.Drawing.Size(563, 62);
            this.RtfDetailBeschreibung.StateCommon.Content.Color1 = System.Drawing.Color.Black;
            this.RtfDetailBeschreibung.StateCommon.Content.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.RtfDetailBeschreibung.TabIndex = 15;
            this.RtfDetailBeschreibung.Text = "";
            // 
            // HDetailBeschreibung
            // 
            this.LPDetail.SetColumnSpan(this.HDetailBeschreibung, 2);
            this.HDetailBeschreibung.Dock = System.Windows.Forms.DockStyle.Fill;
            this.HDetailBeschreibung.HeaderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.HeaderStyle.Form;
            this.HDetailBeschreibung.Location = new System.Drawing.Point(15, 0);
            this.HDetailBeschreibung.Margin = new System.Windows.Forms.Padding(15, 0, 0, 0);
            this.HDetailBeschreibung.Name = "HDetailBeschreibung";
            this.HDetailBeschreibung.Size = new System.Drawing.Size(563, 31);
            this.HDetailBeschreibung.TabIndex = 14;
            this.HDetailBeschreibung.Values.Description = "";
            this.HDetailBeschreibung.Values.Heading = "Bezeichnung";
            this.HDetailBeschreibung.Values.Image = null;
            // 
            // RtfDetailZusaetze
            // 
            this.RtfDetailZusaetze.AcceptsTab = true;
            this.RtfDetailZusaetze.Dock = System.Windows.Forms.DockStyle.Fill;
            this.RtfDetailZusaetze.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.RtfDetailZusaetze.ForeColor = System.Drawing.Color.Black;
            this.RtfDetailZusaetze.InputControlStyle = IxvoTia.OfficeKit.Krypton.Toolkit.InputControlStyle.Standalone;
            this.RtfDetailZusaetze.Location = new System.Drawing.Point(593, 31);
            this.RtfDetailZusaetze.Margin = new System.Windows.Forms.Padding(15, 0, 15, 15);
            this.RtfDetailZusaetze.Name = "RtfDetailZusaetze";
            this.RtfDetailZusaetze.ReadOnly = true;
            this.LPDetail.SetRowSpan(this.RtfDetailZusaetze, 3);
            this.RtfDetailZusaetze.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Both;
            this.RtfDetailZusaetze.Size = new System.Drawing.Size(259, 236);
            this.RtfDetailZusaetze.StateCommon.Content.Color1 = System.Drawing.Color.Black;
            this.RtfDetailZusaetze.StateCommon.Content.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.RtfDetailZusaetze.TabIndex = 12;
            this.RtfDetailZusaetze.Text = "";
            // 
            // HDetailZusaetze
            // 
            this.HDetailZusaetze.Dock = System.Windows.Forms.DockStyle.Fill;
            this.HDetailZusaetze.HeaderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.HeaderStyle.Form;
            this.HDetailZusaetze.Location = new System.Drawing.Point(593, 0);
            this.HDetailZusaetze.Margin = new System.Windows.Forms.Padding(15, 0, 15, 0);
            this.HDetailZusaetze.Name = "HDetailZusaetze";
            this.HDetailZusaetze.Size = new System.Drawing.Size(259, 31);
            this.HDetailZusaetze.TabIndex = 11;
            this.HDetailZusaetze.Values.Description = "";
            this.HDetailZusaetze.Values.Heading = "Zusätze";
            this.HDetailZusaetze.Values.Image = null;
            // 
            // HDetailVerkauf
            // 
            this.HDetailVerkauf.Dock = System.Windows.Forms.DockStyle.Fill;
            this.HDetailVerkauf.HeaderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.HeaderStyle.Form;
            this.HDetailVerkauf.Location = new System.Drawing.Point(289, 108);
            this.HDetailVerkauf.Margin = new System.Windows.Forms.Padding(0);
            this.HDetailVerkauf.Name = "HDetailVerkauf";
            this.HDetailVerkauf.Size = new System.Drawing.Size(289, 31);
            this.HDetailVerkauf.TabIndex = 10;
            this.HDetailVerkauf.Values.Description = "";
            this.HDetailVerkauf.Values.Heading = "Verkauf";
            this.HDetailVerkauf.Values.Image = null;
            // 
            // HDetailEinkauf
            // 
            this.HDetailEinkauf.Dock = System.Windows.Forms.DockStyle.Fill;
            this.HDetailEinkauf.HeaderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.HeaderStyle.Form;
            this.HDetailEinkauf.Location = new System.Drawing.Point(15, 108);
            this.HDetailEinkauf.Margin = new System.Windows.Forms.Padding(15, 0, 15, 0);
            this.HDetailEinkauf.Name = "HDetailEinkauf";
            this.HDetailEinkauf.Size = new System.Drawing.Size(259, 31);
            this.HDetailEinkauf.TabIndex = 9;
            this.HDetailEinkauf.Values.Description = "";
            this.HDetailEinkauf.Values.Heading = "Einkauf";
            this.HDetailEinkauf.Values.Image = null;
            // 
            // RtfDetailEinkauf
            // 
            this.RtfDetailEinkauf.AcceptsTab = true;
            this.RtfDetailEinkauf.Dock = System.Windows.Forms.DockStyle.Fill;
            this.RtfDetailEinkauf.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.RtfDetailEinkauf.ForeColor = System.Drawing.Color.Black;
            this.RtfDetailEinkauf.InputControlStyle = IxvoTia.OfficeKit.Krypton.Toolkit.InputControlStyle.Standalone;
            this.RtfDetailEinkauf.Location = new System.Drawing.Point(15, 139);
            this.RtfDetailEinkauf.Margin = new System.Windows.Forms.Padding(15, 0, 15, 15);
            this.RtfDetailEinkauf.Name = "RtfDetailEinkauf";
            this.RtfDetailEinkauf.ReadOnly = true;
            this.RtfDetailEinkauf.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Both;
            this.RtfDetailEinkauf.Size = new System.Drawing.Size(259, 128);
            this.RtfDetailEinkauf.StateCommon.Content.Color1 = System.Drawing.Color.Black;
            this.RtfDetailEinkauf.StateCommon.Content.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.RtfDetailEinkauf.TabIndex = 8;
            this.RtfDetailEinkauf.Text = "";
            // 
            // PageDetailAuswahlArtikel
            // 
            this.PageDetailAuswahlArtikel.Controls.Add(this.DGVDetailArtikelAuswahl);
            this.PageDetailAuswahlArtikel.MinimumSize = new System.Drawing.Size(50, 50);
            this.PageDetailAuswahlArtikel.Name = global::IxvoTia.OfficeKit.GUIBase.BaseForms.Wo5MasterDetailFiltered.PageName_DetailAuswahlArtikel;
            this.PageDetailAuswahlArtikel.Padding = new System.Windows.Forms.Padding(0, 15, 0, 0);
            this.PageDetailAuswahlArtikel.Size = new System.Drawing.Size(881, 297);
            this.PageDetailAuswahlArtikel.Text = "Artikel";
            this.PageDetailAuswahlArtikel.TextDescription = "";
            this.PageDetailAuswahlArtikel.TextTitle = "";
            this.PageDetailAuswahlArtikel.ToolTipTitle = "Page ToolTip";
            this.PageDetailAuswahlArtikel.UniqueName = "21C09954D96745B721C09954D96745B7";
            this.PageDetailAuswahlArtikel.Visible = false;
            // 
            // DGVDetailArtikelAuswahl
            // 
            this.DGVDetailArtikelAuswahl.AllowUserToAddRows = false;
            this.DGVDetailArtikelAuswahl.AllowUserToOrderColumns = true;
            this.DGVDetailArtikelAuswahl.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGVDetailArtikelAuswahl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DGVDetailArtikelAuswahl.DrawInfoNoData = false;
            this.DGVDetailArtikelAuswahl.HScrollValue = 0;
            this.DGVDetailArtikelAuswahl.Location = new System.Drawing.Point(0, 15);
            this.DGVDetailArtikelAuswahl.Name = "DGVDetailArtikelAuswahl";
            this.DGVDetailArtikelAuswahl.NonSortableMode = false;
            this.DGVDetailArtikelAuswahl.PluginStyle = null;
            this.DGVDetailArtikelAuswahl.RowHeadersWidth = 20;
            this.DGVDetailArtikelAuswahl.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.DGVDetailArtikelAuswahl.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGVDetailArtikelAuswahl.Size = new System.Drawing.Size(881, 282);
            this.DGVDetailArtikelAuswahl.TabIndex = 5;
            this.DGVDetailArtikelAuswahl.VScrollValue = 0;
            // 
            // PageDetailFreitext
            // 
            this.PageDetailFreitext.Controls.Add(this.LPText);
            this.PageDetailFreitext.MinimumSize = new System.Drawing.Size(50, 50);
            this.PageDetailFreitext.Name = global::IxvoTia.OfficeKit.GUIBase.BaseForms.Wo5MasterDetailFiltered.PageName_DetailFreitext;
            this.PageDetailFreitext.Padding = new System.Windows.Forms.Padding(0, 15, 0, 0);
            this.PageDetailFreitext.Size = new System.Drawing.Size(881, 297);
            this.PageDetailFreitext.Text = "Details";
            this.PageDetailFreitext.TextDescription = "";
            this.PageDetailFreitext.TextTitle = "";
            this.PageDetailFreitext.ToolTipTitle = "Page ToolTip";
            this.PageDetailFreitext.UniqueName = "DC89EC199FC1421CDC89EC199FC1421C";
            this.PageDetailFreitext.Visible = false;
            // 
            // LPText
            // 
            this.LPText.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(237)))), ((int)(((byte)(237)))));
            this.LPText.ColumnCount = 5;
            this.LPText.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 0F));
            this.LPText.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33332F));
            this.LPText.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33334F));
            this.LPText.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33334F));
            this.LPText.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 12F));
            this.LPText.Controls.Add(this.RtfDetailTextZusaetze, 2, 1);
            this.LPText.Controls.Add(this.HDetailTextZusaetze, 2, 0);
            this.LPText.Controls.Add(this.RtfDetailTextBeschreibung, 1, 1);
            this.LPText.Controls.Add(this.HDetailTextBeschreibung, 1, 0);
            this.LPText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.LPText.Location = new System.Drawing.Point(0, 15);
            this.LPText.Name = "LPText";
            this.LPText.RowCount = 2;
            this.LPText.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.LPText.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.LPText.Size = new System.Drawing.Size(881, 282);
            this.LPText.TabIndex = 2;
            // 
            // RtfDetailTextZusaetze
            // 
            this.RtfDetailTextZusaetze.AcceptsTab = true;
            this.RtfDetailTextZusaetze.Dock = System.Windows.Forms.DockStyle.Fill;
            this.RtfDetailTextZusaetze.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.RtfDetailTextZusaetze.ForeColor = System.Drawing.Color.Black;
            this.RtfDetailTextZusaetze.InputControlStyle = IxvoTia.OfficeKit.Krypton.Toolkit.InputControlStyle.Standalone;
            this.RtfDetailTextZusaetze.Location = new System.Drawing.Point(289, 31);
            this.RtfDetailTextZusaetze.Margin = new System.Windows.Forms.Padding(0, 0, 15, 15);
            this.RtfDetailTextZusaetze.Name = "RtfDetailTextZusaetze";
            this.RtfDetailTextZusaetze.ReadOnly = true;
            this.RtfDetailTextZusaetze.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Both;
            this.RtfDetailTextZusaetze.Size = new System.Drawing.Size(274, 236);
            this.RtfDetailTextZusaetze.StateCommon.Content.Color1 = System.Drawing.Color.Black;
            this.RtfDetailTextZusaetze.StateCommon.Content.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.RtfDetailTextZusaetze.TabIndex = 17;
            this.RtfDetailTextZusaetze.Text = "";
            // 
            // HDetailTextZusaetze
            // 
            this.HDetailTextZusaetze.Dock = System.Windows.Forms.DockStyle.Fill;
            this.HDetailTextZusaetze.HeaderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.HeaderStyle.Form;
            this.HDetailTextZusaetze.Location = new System.Drawing.Point(289, 0);
            this.HDetailTextZusaetze.Margin = new System.Windows.Forms.Padding(0, 0, 15, 0);
            this.HDetailTextZusaetze.Name = "HDetailTextZusaetze";
            this.HDetailTextZusaetze.Size = new System.Drawing.Size(274, 31);
            this.HDetailTextZusaetze.TabIndex = 16;
            this.HDetailTextZusaetze.Values.Description = "";
            this.HDetailTextZusaetze.Values.Heading = "Zusätze";
            this.HDetailTextZusaetze.Values.Image = null;
            // 
            // RtfDetailTextBeschreibung
            // 
            this.RtfDetailTextBeschreibung.AcceptsTab = true;
            this.RtfDetailTextBeschreibung.Dock = System.Windows.Forms.DockStyle.Fill;
            this.RtfDetailTextBeschreibung.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.RtfDetailTextBeschreibung.ForeColor = System.Drawing.Color.Black;
            this.RtfDetailTextBeschreibung.InputControlStyle = IxvoTia.OfficeKit.Krypton.Toolkit.InputControlStyle.Standalone;
            this.RtfDetailTextBeschreibung.Location = new System.Drawing.Point(15, 31);
            this.RtfDetailTextBeschreibung.Margin = new System.Windows.Forms.Padding(15, 0, 15, 15);
            this.RtfDetailTextBeschreibung.Name = "RtfDetailTextBeschreibung";
            this.RtfDetailTextBeschreibung.ReadOnly = true;
            this.RtfDetailTextBeschreibung.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Both;
            this.RtfDetailTextBeschreibung.Size = new System.Drawing.Size(259, 236);
            this.RtfDetailTextBeschreibung.StateCommon.Content.Color1 = System.Drawing.Color.Black;
            this.RtfDetailTextBeschreibung.StateCommon.Content.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.RtfDetailTextBeschreibung.TabIndex = 15;
            this.RtfDetailTextBeschreibung.Text = "";
            // 
            // HDetailTextBeschreibung
            // 
            this.HDetailTextBeschreibung.Dock = System.Windows.Forms.DockStyle.Fill;
            this.HDetailTextBeschreibung.HeaderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.HeaderStyle.Form;
            this.HDetailTextBeschreibung.Location = new System.Drawing.Point(15, 0);
            this.HDetailTextBeschreibung.Margin = new System.Windows.Forms.Padding(15, 0, 15, 0);
            this.HDetailTextBeschreibung.Name = "HDetailTextBeschreibung";
            this.HDetailTextBeschreibung.Size = new System.Drawing.Size(259, 31);
            this.HDetailTextBeschreibung.TabIndex = 14;
            this.HDetailTextBeschreibung.Values.Description = "";
            this.HDetailTextBeschreibung.Values.Heading = "Freitext";
            this.HDetailTextBeschreibung.Values.Image = null;
            // 
            // PageDetailEnthaltenIn
            // 
            this.PageDetailEnthaltenIn.Controls.Add(this.DGVDetailEnthaltenIn);
            this.PageDetailEnthaltenIn.MinimumSize = new System.Drawing.Size(50, 50);
            this.PageDetailEnthaltenIn.Name = global::IxvoTia.OfficeKit.GUIBase.BaseForms.Wo5MasterDetailFiltered.PageName_DetailEnthaltenIn;
            this.PageDetailEnthaltenIn.Padding = new System.Windows.Forms.Padding(0, 15, 0, 0);
            this.PageDetailEnthaltenIn.Size = new System.Drawing.Size(881, 297);
            this.PageDetailEnthaltenIn.Text = "in Vorgängen enthalten";
            this.PageDetailEnthaltenIn.TextDescription = "";
            this.PageDetailEnthaltenIn.TextTitle = "";
            this.PageDetailEnthaltenIn.ToolTipTitle = "Page ToolTip";
            this.PageDetailEnthaltenIn.UniqueName = "9A35C842807D4C659A35C842807D4C65";
            this.PageDetailEnthaltenIn.Visible = false;
            // 
            // PageDetailAuswertung
            // 
            this.PageDetailAuswertung.MinimumSize = new System.Drawing.Size(50, 50);
            this.PageDetailAuswertung.Name = global::IxvoTia.OfficeKit.GUIBase.BaseForms.Wo5MasterDetailFiltered.PageName_DetailAuswertung;
            this.PageDetailAuswertung.Size = new System.Drawing.Size(881, 297);
            this.PageDetailAuswertung.Text = "Auswertung";
            this.PageDetailAuswertung.TextDescription = "";
            this.PageDetailAuswertung.TextTitle = "";
            this.PageDetailAuswertung.ToolTipTitle = "Page ToolTip";
            this.PageDetailAuswertung.UniqueName = "EE1CCE80D3734357EE1CCE80D3734357";
            this.PageDetailAuswertung.Visible = false;
            // 
            // PageDetailFahrzeuge
            // 
            this.PageDetailFahrzeuge.Controls.Add(this.LPFahrzeugDetails);
            this.PageDetailFahrzeuge.MinimumSize = new System.Drawing.Size(50, 50);
            this.PageDetailFahrzeuge.Name = global::IxvoTia.OfficeKit.GUIBase.BaseForms.Wo5MasterDetailFiltered.PageName_DetailFahrzeuge;
            this.PageDetailFahrzeuge.Padding = new System.Windows.Forms.Padding(0, 15, 0, 0);
            this.PageDetailFahrzeuge.Size = new System.Drawing.Size(881, 297);
            this.PageDetailFahrzeuge.Text = "Details";
            this.PageDetailFahrzeuge.TextDescription = "";
            this.PageDetailFahrzeuge.TextTitle = "";
            this.PageDetailFahrzeuge.ToolTipTitle = "Page ToolTip";
            this.PageDetailFahrzeuge.UniqueName = "E56FA5B6CFE44881E56FA5B6CFE44881";
            this.PageDetailFahrzeuge.Visible = false;
            // 
            // LPFahrzeugDetails
            // 
            this.LPFahrzeugDetails.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(237)))), ((int)(((byte)(237)))));
            this.LPFahrzeugDetails.ColumnCount = 5;
            this.LPFahrzeugDetails.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 0F));
            this.LPFahrzeugDetails.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33332F));
            this.LPFahrzeugDetails.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33334F));
            this.LPFahrzeugDetails.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33334F));
            this.LPFahrzeugDetails.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 12F));
            this.LPFahrzeugDetails.Controls.Add(this.RtfDetailAuto, 1, 1);
            this.LPFahrzeugDetails.Controls.Add(this.HDetailReifen, 2, 0);
            this.LPFahrzeugDetails.Controls.Add(this.HDetailAuto, 1, 0);
            this.LPFahrzeugDetails.Controls.Add(this.GDetailReifen, 2, 1);
            this.LPFahrzeugDetails.Dock = System.Windows.Forms.DockStyle.Fill;
            this.LPFahrzeugDetails.Location = new System.Drawing.Point(0, 15);
            this.LPFahrzeugDetails.Name = "LPFahrzeugDetails";
            this.LPFahrzeugDetails.RowCount = 2;
            this.LPFahrzeugDetails.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.LPFahrzeugDetails.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.LPFahrzeugDetails.Size = new System.Drawing.Size(881, 282);
            this.LPFahrzeugDetails.TabIndex = 3;
            // 
            // RtfDetailAuto
            // 
            this.RtfDetailAuto.AcceptsTab = true;
            this.RtfDetailAuto.Dock = System.Windows.Forms.DockStyle.Fill;
            this.RtfDetailAuto.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.RtfDetailAuto.ForeColor = System.Drawing.Color.Black;
            this.RtfDetailAuto.InputControlStyle = IxvoTia.OfficeKit.Krypton.Toolkit.InputControlStyle.Standalone;
            this.RtfDetailAuto.Location = new System.Drawing.Point(15, 31);
            this.RtfDetailAuto.Margin = new System.Windows.Forms.Padding(15, 0, 0, 15);
            this.RtfDetailAuto.Name = "RtfDetailAuto";
            this.RtfDetailAuto.ReadOnly = true;
            this.RtfDetailAuto.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Both;
            this.RtfDetailAuto.Size = new System.Drawing.Size(274, 236);
            this.RtfDetailAuto.StateCommon.Border.DrawBorders = ((IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders)((((IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Left | IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Right) 
            | IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Bottom) 
            | IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Top)));
            this.RtfDetailAuto.StateCommon.Content.Color1 = System.Drawing.Color.Black;
            this.RtfDetailAuto.StateCommon.Content.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.RtfDetailAuto.TabIndex = 18;
            this.RtfDetailAuto.TabStop = false;
            this.RtfDetailAuto.Text = "";
            // 
            // HDetailReifen
            // 
            this.LPFahrzeugDetails.SetColumnSpan(this.HDetailReifen, 2);
            this.HDetailReifen.Dock = System.Windows.Forms.DockStyle.Fill;
            this.HDetailReifen.HeaderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.HeaderStyle.Form;
            this.HDetailReifen.Location = new System.Drawing.Point(304, 0);
            this.HDetailReifen.Margin = new System.Windows.Forms.Padding(15, 0, 0, 0);
            this.HDetailReifen.Name = "HDetailReifen";
            this.HDetailReifen.Size = new System.Drawing.Size(563, 31);
            this.HDetailReifen.TabIndex = 16;
            this.HDetailReifen.Values.Description = "";
            this.HDetailReifen.Values.Heading = "Reifen";
            this.HDetailReifen.Values.Image = null;
            // 
            // HDetailAuto
            // 
            this.HDetailAuto.Dock = System.Windows.Forms.DockStyle.Fill;
            this.HDetailAuto.HeaderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.HeaderStyle.Form;
            this.HDetailAuto.Location = new System.Drawing.Point(15, 0);
            this.HDetailAuto.Margin = new System.Windows.Forms.Padding(15, 0, 0, 0);
            this.HDetailAuto.Name = "HDetailAuto";
            this.HDetailAuto.Size = new System.Drawing.Size(274, 31);
            this.HDetailAuto.TabIndex = 14;
            this.HDetailAuto.Values.Description = "";
            this.HDetailAuto.Values.Heading = "Auto";
            this.HDetailAuto.Values.Image = null;
            // 
            // GDetailReifen
            // 
            this.LPFahrzeugDetails.SetColumnSpan(this.GDetailReifen, 2);
            this.GDetailReifen.Dock = System.Windows.Forms.DockStyle.Fill;
            this.GDetailReifen.GroupBackStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.PanelAlternate;
            this.GDetailReifen.GroupBorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBorderStyle.HeaderAlternate;
            this.GDetailReifen.Location = new System.Drawing.Point(304, 31);
            this.GDetailReifen.Margin = new System.Windows.Forms.Padding(15, 0, 0, 15);
            this.GDetailReifen.Name = "GDetailReifen";
            // 
            // GDetailReifen.Panel
            // 
            this.GDetailReifen.Panel.Controls.Add(this.DGVDetailReifen);
            this.GDetailReifen.Panel.Padding = new System.Windows.Forms.Padding(0, 15, 0, 0);
            this.GDetailReifen.Size = new System.Drawing.Size(563, 236);
            this.GDetailReifen.TabIndex = 17;
            // 
            // DGVDetailReifen
            // 
            this.DGVDetailReifen.AllowUserToAddRows = false;
            this.DGVDetailReifen.AllowUserToOrderColumns = true;
            this.DGVDetailReifen.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGVDetailReifen.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DGVDetailReifen.DrawInfoNoData = true;
            this.DGVDetailReifen.HScrollValue = 0;
            this.DGVDetailReifen.Location = new System.Drawing.Point(0, 15);
            this.DGVDetailReifen.Name = "DGVDetailReifen";
            this.DGVDetailReifen.NonSortableMode = false;
            this.DGVDetailReifen.PluginStyle = null;
            this.DGVDetailReifen.RowHeadersWidth = 20;
            this.DGVDetailReifen.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.DGVDetailReifen.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGVDetailReifen.Size = new System.Drawing.Size(561, 219);
            this.DGVDetailReifen.StateCommon.Background.Color1 = System.Drawing.Color.White;
            this.DGVDetailReifen.StateCommon.BackStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.DockingTab;
            this.DGVDetailReifen.TabIndex = 10;
            this.DGVDetailReifen.VScrollValue = 0;
            // 
            // PageDetailFahrzeugeInVorgaengenEnthalten
            // 
            this.PageDetailFahrzeugeInVorgaengenEnthalten.Controls.Add(this.DGVDetailFahrzeugeInVorgaengenEnthalten);
            this.PageDetailFahrzeugeInVorgaengenEnthalten.MinimumSize = new System.Drawing.Size(50, 50);
            this.PageDetailFahrzeugeInVorgaengenEnthalten.Name = global::IxvoTia.OfficeKit.GUIBase.BaseForms.Wo5MasterDetailFiltered.PageName_DetailFahrzeugeInVorgaengenEnthalten;
            this.PageDetailFahrzeugeInVorgaengenEnthalten.Padding = new System.Windows.Forms.Padding(0, 15, 0, 0);
            this.PageDetailFahrzeugeInVorgaengenEnthalten.Size = new System.Drawing.Size(881, 297);
            this.PageDetailFahrzeugeInVorgaengenEnthalten.Text = "in Vorgängen enthalten";
            this.PageDetailFahrzeugeInVorgaengenEnthalten.TextDescription = "";
            this.PageDetailFahrzeugeInVorgaengenEnthalten.TextTitle = "";
            this.PageDetailFahrzeugeInVorgaengenEnthalten.ToolTipTitle = "Page ToolTip";
            this.PageDetailFahrzeugeInVorgaengenEnthalten.UniqueName = "B24475025D6842A5B24475025D6842A5";
            this.PageDetailFahrzeugeInVorgaengenEnthalten.Visible = false;
            // 
            // DGVDetailFahrzeugeInVorgaengenEnthalten
            // 
            this.DGVDetailFahrzeugeInVorgaengenEnthalten.AllowUserToAddRows = false;
            this.DGVDetailFahrzeugeInVorgaengenEnthalten.AllowUserToOrderColumns = true;
            this.DGVDetailFahrzeugeInVorgaengenEnthalten.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGVDetailFahrzeugeInVorgaengenEnthalten.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DGVDetailFahrzeugeInVorgaengenEnthalten.DrawInfoNoData = false;
            this.DGVDetailFahrzeugeInVorgaengenEnthalten.HScrollValue = 0;
            this.DGVDetailFahrzeugeInVorgaengenEnthalten.Location = new System.Drawing.Point(0, 15);
            this.DGVDetailFahrzeugeInVorgaengenEnthalten.Name = "DGVDetailFahrzeugeInVorgaengenEnthalten";
            this.DGVDetailFahrzeugeInVorgaengenEnthalten.NonSortableMode = false;
            this.DGVDetailFahrzeugeInVorgaengenEnthalten.PluginStyle = null;
            this.DGVDetailFahrzeugeInVorgaengenEnthalten.RowHeadersWidth = 20;
            this.DGVDetailFahrzeugeInVorgaengenEnthalten.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.DGVDetailFahrzeugeInVorgaengenEnthalten.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGVDetailFahrzeugeInVorgaengenEnthalten.Size = new System.Drawing.Size(881, 282);
            this.DGVDetailFahrzeugeInVorgaengenEnthalten.TabIndex = 5;
            this.DGVDetailFahrzeugeInVorgaengenEnthalten.VScrollValue = 0;
            // 
            // PageDetailFahrzeugePersonenZugeordnet
            // 
            this.PageDetailFahrzeugePersonenZugeordnet.Controls.Add(this.DGVDetailFahrzeugePersonenZugeordnet);
            this.PageDetailFahrzeugePersonenZugeordnet.MinimumSize = new System.Drawing.Size(50, 50);
            this.PageDetailFahrzeugePersonenZugeordnet.Name = global::IxvoTia.OfficeKit.GUIBase.BaseForms.Wo5MasterDetailFiltered.PageName_DetailFahrzeugePersonenZugeordnet;
            this.PageDetailFahrzeugePersonenZugeordnet.Padding = new System.Windows.Forms.Padding(0, 15, 0, 0);
            this.PageDetailFahrzeugePersonenZugeordnet.Size = new System.Drawing.Size(881, 297);
            this.PageDetailFahrzeugePersonenZugeordnet.Text = "Personen zugeordnet";
            this.PageDetailFahrzeugePersonenZugeordnet.TextDescription = "";
            this.PageDetailFahrzeugePersonenZugeordnet.TextTitle = "";
            this.PageDetailFahrzeugePersonenZugeordnet.ToolTipTitle = "Page ToolTip";
            this.PageDetailFahrzeugePersonenZugeordnet.UniqueName = "F21DAB5F9F41427DF21DAB5F9F41427D";
            this.PageDetailFahrzeugePersonenZugeordnet.Visible = false;
            // 
            // DGVDetailFahrzeugePersonenZugeordnet
            // 
            this.DGVDetailFahrzeugePersonenZugeordnet.AllowUserToAddRows = false;
            this.DGVDetailFahrzeugePersonenZugeordnet.AllowUserToOrderColumns = true;
            this.DGVDetailFahrzeugePersonenZugeordnet.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGVDetailFahrzeugePersonenZugeordnet.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DGVDetailFahrzeugePersonenZugeordnet.DrawInfoNoData = false;
            this.DGVDetailFahrzeugePersonenZugeordnet.HScrollValue = 0;
            this.DGVDetailFahrzeugePersonenZugeordnet.Location = new System.Drawing.Point(0, 15);
            this.DGVDetailFahrzeugePersonenZugeordnet.Name = "DGVDetailFahrzeugePersonenZugeordnet";
            this.DGVDetailFahrzeugePersonenZugeordnet.NonSortableMode = false;
            this.DGVDetailFahrzeugePersonenZugeordnet.PluginStyle = null;
            this.DGVDetailFahrzeugePersonenZugeordnet.RowHeadersWidth = 20;
            this.DGVDetailFahrzeugePersonenZugeordnet.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.DGVDetailFahrzeugePersonenZugeordnet.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGVDetailFahrzeugePersonenZugeordnet.Size = new System.Drawing.Size(881, 282);
            this.DGVDetailFahrzeugePersonenZugeordnet.TabIndex = 5;
            this.DGVDetailFahrzeugePersonenZugeordnet.VScrollValue = 0;
            // 
            // CmdPrintDetail
            // 
            this.CmdPrintDetail.ActiveForAutomaticMenuGeneration = true;
            this.CmdPrintDetail.ExtraText = "";
            this.CmdPrintDetail.ImageLarge = null;
            this.CmdPrintDetail.ImageSmall = global::IxvoTia.Wo5.Artikel.Properties.Resources.Print_16;
            this.CmdPrintDetail.ShortcutKeyDisplayString = "";
            this.CmdPrintDetail.ShortcutKeys = System.Windows.Forms.Keys.None;
            this.CmdPrintDetail.Text = "";
            this.CmdPrintDetail.TextLine1 = "";
            this.CmdPrintDetail.TextLine2 = "";
            this.CmdPrintDetail.Execute += new System.EventHandler(this.CmdPrintDetail_Execute);
            // 
            // ContextMenuDetail
            // 
            this.ContextMenuDetail.PluginStyle = null;
            this.ContextMenuDetail.Tag = null;
            // 
            // OkDetailButtonBar
            // 
            this.OkDetailButtonBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.OkDetailButtonBar.GroupBorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBorderStyle.GroupWholeRoundNoHeaderProfessional;
            this.OkDetailButtonBar.Location = new System.Drawing.Point(10, 368);
            this.OkDetailButtonBar.Name = "OkDetailButtonBar";
            // 
            // OkDetailButtonBar.Panel
            // 
            this.OkDetailButtonBar.Panel.Controls.Add(this.BtnEditDetail);
            this.OkDetailButtonBar.Panel.Controls.Add(this.BtnDetailsInfo);
            this.OkDetailButtonBar.Panel.Controls.Add(this.BtnPrintDetail);
            this.OkDetailButtonBar.Size = new System.Drawing.Size(883, 33);
            this.OkDetailButtonBar.StateNormal.Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.None;
            this.OkDetailButtonBar.TabIndex = 3;
            // 
            // BtnEditDetail
            // 
            this.BtnEditDetail.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnEditDetail.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.ButtonSpec;
            this.BtnEditDetail.Enabled = false;
            this.BtnEditDetail.KryptonCommand = this.CmdEditDetail;
            this.BtnEditDetail.KryptonContextMenu = this.ContextMenuDetail;
            this.BtnEditDetail.Location = new System.Drawing.Point(823, 4);
            this.BtnEditDetail.Name = "BtnEditDetail";
            this.BtnEditDetail.Size = new System.Drawing.Size(24, 24);
            this.BtnEditDetail.TabIndex = 5;
            this.BtnEditDetail.TabStop = false;
            this.BtnEditDetail.Values.Text = "okButton1";
            // 
            // CmdEditDetail
            // 
            this.CmdEditDetail.ActiveForAutomaticMenuGeneration = true;
            this.CmdEditDetail.Enabled = false;
            this.CmdEditDetail.ExtraText = "";
            this.CmdEditDetail.ImageLarge = null;
            this.CmdEditDetail.ImageSmall = global::IxvoTia.Wo5.Artikel.Properties.Resources.Edit_16;
            this.CmdEditDetail.ShortcutKeyDisplayString = "";
            this.CmdEditDetail.ShortcutKeys = System.Windows.Forms.Keys.None;
            this.CmdEditDetail.Text = "";
            this.CmdEditDetail.TextLine1 = "";
            this.CmdEditDetail.TextLine2 = "";
            // 
            // BtnDetailsInfo
            // 
            this.BtnDetailsInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnDetailsInfo.AutoSize = true;
            this.BtnDetailsInfo.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(237)))), ((int)(((byte)(237)))));
            this.BtnDetailsInfo.Location = new System.Drawing.Point(754, 9);
            this.BtnDetailsInfo.Name = "BtnDetailsInfo";
            this.BtnDetailsInfo.Size = new System.Drawing.Size(64, 13);
            this.BtnDetailsInfo.TabIndex = 4;
            this.BtnDetailsInfo.Text = "Detaildaten:";
            this.BtnDetailsInfo.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // BtnPrintDetail
            // 
            this.BtnPrintDetail.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnPrintDetail.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.ButtonSpec;
            this.BtnPrintDetail.Enabled = false;
            this.BtnPrintDetail.KryptonCommand = this.CmdPrintDetail;
            this.BtnPrintDetail.KryptonContextMenu = this.ContextMenuDetail;
            this.BtnPrintDetail.Location = new System.Drawing.Point(853, 4);
            this.BtnPrintDetail.Name = "BtnPrintDetail";
            this.BtnPrintDetail.Size = new System.Drawing.Size(24, 24);
            this.BtnPrintDetail.TabIndex = 3;
            this.BtnPrintDetail.TabStop = false;
            this.BtnPrintDetail.Values.Text = "okButton1";
            // 
            // BtnGemeinsam
            // 
            this.BtnGemeinsam.Location = new System.Drawing.Point(17, 403);
            this.BtnGemeinsam.Name = "BtnGemeinsam";
            this.BtnGemeinsam.Size = new System.Drawing.Size(80, 28);
            this.BtnGemeinsam.TabIndex = 48;
            this.BtnGemeinsam.Values.Text = "Ändern...";
            this.BtnGemeinsam.Click += new System.EventHandler(this.BtnGemeinsam_Click);
            // 
            // DGVMainFahrzeuge
            // 
            this.DGVMainFahrzeuge.AllowUserToAddRows = false;
            this.DGVMainFahrzeuge.AllowUserToOrderColumns = true;
            this.DGVMainFahrzeuge.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGVMainFahrzeuge.DrawInfoNoData = false;
            this.DGVMainFahrzeuge.HScrollValue = 0;
            this.DGVMainFahrzeuge.Location = new System.Drawing.Point(367, 29);
            this.DGVMainFahrzeuge.Name = "DGVMainFahrzeuge";
            this.DGVMainFahrzeuge.NonSortableMode = false;
            this.DGVMainFahrzeuge.PluginStyle = null;
            this.DGVMainFahrzeuge.RowHeadersWidth = 20;
            this.DGVMainFahrzeuge.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.DGVMainFahrzeuge.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGVMainFahrzeuge.Size = new System.Drawing.Size(169, 69);
            sortByColumnInfoProviderSetup2.Provider = this.OkButtonSortSplit;
            this.DGVMainFahrzeuge.SortInfoProviders.Add(sortByColumnInfoProviderSetup2);
            this.DGVMainFahrzeuge.TabIndex = 6;
            this.DGVMainFahrzeuge.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DGVMain_CellDoubleClick);
            this.DGVMainFahrzeuge.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DGVMain_KeyDown);
            this.DGVMainFahrzeuge.VScrollValue = 0;
            // 
            // ArtikelVerwaltung
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(1008, 729);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "ArtikelVerwaltung";
            this.Text = "OfficeFreund  -  Mandant: ";
            ((System.ComponentModel.ISupportInitialize)(this.OkSplitContainerMasterDetail.Panel1)).EndInit();
            this.OkSplitContainerMasterDetail.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OkSplitContainerMasterDetail.Panel2)).EndInit();
            this.OkSplitContainerMasterDetail.Panel2.ResumeLayout(false);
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
            ((System.ComponentModel.ISupportInitialize)(this.DGVDetailEnthaltenIn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DGVMainArtikel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.OkNavigatorDetail)).EndInit();
            this.OkNavigatorDetail.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.PageDetailDetails)).EndInit();
            this.PageDetailDetails.ResumeLayout(false);
            this.LPDetail.ResumeLayout(false);
            this.LPDetail.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PageDetailAuswahlArtikel)).EndInit();
            this.PageDetailAuswahlArtikel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DGVDetailArtikelAuswahl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PageDetailFreitext)).EndInit();
            this.PageDetailFreitext.ResumeLayout(false);
            this.LPText.ResumeLayout(false);
            this.LPText.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PageDetailEnthaltenIn)).EndInit();
            this.PageDetailEnthaltenIn.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.PageDetailAuswertung)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PageDetailFahrzeuge)).EndInit();
            this.PageDetailFahrzeuge.ResumeLayout(false);
            this.LPFahrzeugDetails.ResumeLayout(false);
            this.LPFahrzeugDetails.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.GDetailReifen.Panel)).EndInit();
            this.GDetailReifen.Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.GDetailReifen)).EndInit();
            this.GDetailReifen.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DGVDetailReifen)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PageDetailFahrzeugeInVorgaengenEnthalten)).EndInit();
            this.PageDetailFahrzeugeInVorgaengenEnthalten.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DGVDetailFahrzeugeInVorgaengenEnthalten)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PageDetailFahrzeugePersonenZugeordnet)).EndInit();
            this.PageDetailFahrzeugePersonenZugeordnet.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DGVDetailFahrzeugePersonenZugeordnet)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.OkDetailButtonBar.Panel)).EndInit();
            this.OkDetailButtonBar.Panel.ResumeLayout(false);
            this.OkDetailButtonBar.Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkDetailButtonBar)).EndInit();
            this.OkDetailButtonBar.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DGVMainFahrzeuge)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        private System.ComponentModel.IContainer components = null;
        private IxvoTia.Wo5.GUITools.OKGrid DGVDetailEnthaltenIn;
        private IxvoTia.Wo5.GUITools.OKGrid DGVMainArtikel;
        private IxvoTia.Wo5.GUITools.OKNavigator OkNavigatorDetail;
        private IxvoTia.Wo5.GUITools.OKPage PageDetailDetails;
        private System.Windows.Forms.TableLayoutPanel LPDetail;
        private IxvoTia.Wo5.GUITools.OKRichTextBox RtfDetailVerkauf;
        private IxvoTia.Wo5.GUITools.OKRichTextBox RtfDetailBeschreibung;
        private IxvoTia.Wo5.GUITools.OKHeader HDetailBeschreibung;
        private IxvoTia.Wo5.GUITools.OKRichTextBox RtfDetailZusaetze;
        private IxvoTia.Wo5.GUITools.OKHeader HDetailZusaetze;
        private IxvoTia.Wo5.GUITools.OKHeader HDetailVerkauf;
        private IxvoTia.Wo5.GUITools.OKHeader HDetailEinkauf;
        private IxvoTia.Wo5.GUITools.OKRichTextBox RtfDetailEinkauf;
        private IxvoTia.Wo5.GUITools.OKPage PageDetailAuswahlArtikel;
        private IxvoTia.Wo5.GUITools.OKGrid DGVDetailArtikelAuswahl;
        private IxvoTia.Wo5.GUITools.OKPage PageDetailFreitext;
        private System.Windows.Forms.TableLayoutPanel LPText;
        private IxvoTia.Wo5.GUITools.OKRichTextBox RtfDetailTextZusaetze;
        private IxvoTia.Wo5.GUITools.OKHeader HDetailTextZusaetze;
        private IxvoTia.Wo5.GUITools.OKRichTextBox RtfDetailTextBeschreibung;
        private IxvoTia.Wo5.GUITools.OKHeader HDetailTextBeschreibung;
        private IxvoTia.Wo5.GUITools.OKPage PageDetailEnthaltenIn;
        private IxvoTia.Wo5.GUITools.OKPage PageDetailAuswertung;
        private IxvoTia.OfficeKit.Krypton.Navigator.KryptonPage PageDetailFahrzeuge;
        private System.Windows.Forms.TableLayoutPanel LPFahrzeugDetails;
        private IxvoTia.Wo5.GUITools.OKRichTextBox RtfDetailAuto;
        private IxvoTia.Wo5.GUITools.OKHeader HDetailReifen;
        private IxvoTia.Wo5.GUITools.OKHeader HDetailAuto;
        private IxvoTia.Wo5.GUITools.OKGroup GDetailReifen;
        private IxvoTia.Wo5.GUITools.OKGrid DGVDetailReifen;
        private IxvoTia.OfficeKit.Krypton.Navigator.KryptonPage PageDetailFahrzeugeInVorgaengenEnthalten;
        private IxvoTia.Wo5.GUITools.OKGrid DGVDetailFahrzeugeInVorgaengenEnthalten;
        private IxvoTia.OfficeKit.Krypton.Navigator.KryptonPage PageDetailFahrzeugePersonenZugeordnet;
        private IxvoTia.Wo5.GUITools.OKGrid DGVDetailFahrzeugePersonenZugeordnet;
        private IxvoTia.Wo5.GUITools.OKCommand CmdPrintDetail;
        private IxvoTia.Wo5.GUITools.OKContextMenu ContextMenuDetail;
        private IxvoTia.Wo5.GUITools.OKGroup OkDetailButtonBar;
        private IxvoTia.Wo5.GUITools.OKButton BtnEditDetail;
        private IxvoTia.Wo5.GUITools.OKCommand CmdEditDetail;
        private System.Windows.Forms.Label BtnDetailsInfo;
        private IxvoTia.Wo5.GUITools.OKButton BtnPrintDetail;
        private IxvoTia.Wo5.GUITools.OKButton BtnGemeinsam;
        private IxvoTia.Wo5.GUITools.OKGrid DGVMainFahrzeuge;

    }
}
