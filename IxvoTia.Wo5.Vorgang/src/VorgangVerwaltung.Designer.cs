namespace IxvoTia.Wo5.Vorgang
{
    using IxvoTia.OfficeKit.Krypton.Toolkit;
    using static IxvoTia.OfficeKit.UserAccessRights;
    using IxvoTia.Wo5.Constants;
    using IxvoTia.Wo5.GUIBase.Helpers;
    using IxvoTia.Wo5.GUITools;
    using System.Windows.Forms;
    using System.Windows.Forms.VisualStyles;
    using System.Drawing;
    using IxvoTia.OfficeKit.Krypton.Navigator;

    partial class VorgangVerwaltung
    {
        /// <summary>
        /// Initialisierung des GUI. 
        /// </summary>
        private void InitializeComponent()
        {
            PageDetailMahnungsablauf = new OKPage();
            this.DetailMahnungsVerlaufLbl = new OKLabel();
            this.DGVDetailMahnungsablauf = new OKGrid();
            this.DGVMainVorgaenge = new OKGrid();
            this.DGVMainABOVorgaenge = new OKGrid();
            this.AktivierungPic = new System.Windows.Forms.DataGridViewImageColumn();
            this.OkNavigatorDetail = new OKNavigator();
            this.PageDetailPositions = new OKPage();
            this.DGVDetailPositions = new OKGrid();
            this.PageDetailAbzuegeZuschlaege = new OKPage();
            this.DGVDetailAbzuegeZuschlaegeBetragsmaessig = new OKGrid();
            this.DGVDetailAbzuegeZuschlaege = new OKGrid();
            this.PageDetailVorgaenge = new OKPage();
            this.DGVDetailVorgaenge = new OKGrid();
            this.PageDetailABOEinstellungen = new KryptonPage();
            this.LPDetailABOEinstellungen = new TableLayoutPanel();
            this.HDetailABOEinstellungenAllgemein = new OKHeader();
            this.HDetailABOEinstellungenMonate = new OKHeader();
            this.RtfDetailABOEinstellungenMonate = new OKRichTextBox();
            this.RtfDetailABOEinstellungenDatum = new OKRichTextBox();
            this.RtfDetailABOEinstellungenAllgemein = new OKRichTextBox();
            this.CmdNewDetail = new OKCommand();
            this.ContextMenuDetail = new OKContextMenu();
            this.CmdEditDetail = new OKCommand();
            this.CmdDeleteDetail = new OKCommand();
            this.CmdPrintDetail = new OKCommand();
            this.DGVMainHistory = new OKGrid();
            this.kryptonContextMenuHeading1 = new KryptonContextMenuHeading();
            this.kryptonContextMenuItem1 = new KryptonContextMenuItem();
            this.kryptonContextMenuItem2 = new KryptonContextMenuItem();
            this.OkButtonNewBruttoSplit = new OKSplitButton();
            this.CmdNewBruttoSplit = new OKCommand();
            this.PanelFuss = new OKPanel();
            this.SumZahlungsbetraegeMarkiertLbl = new System.Windows.Forms.Label();
            this.SumZahlungsbetraegeMarkiert = new OKTextboxLight();
            this.SumZahlungsbetraegeLbl = new System.Windows.Forms.Label();
            this.SumZahlungsbetraege = new OKTextboxLight();
            this.OkDetailButtonBar = new OKGroup();
            this.BtnDetailsInfo = new System.Windows.Forms.Label();
            this.BtnPrintDetail = new OKButton();
            this.BtnDeleteDetail = new OKButton();
            this.BtnEditDetail = new OKButton();
            this.BtnNewDetail = new OKButton();
            PageDetailAutos = new KryptonPage();
            this.DGVDetailAutos = new OKGrid();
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
            ((System.ComponentModel.ISupportInitialize)(PageDetailMahnungsablauf)).BeginInit();
            PageDetailMahnungsablauf.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGVDetailMahnungsablauf)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DGVMainVorgaenge)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DGVMainABOVorgaenge)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OkNavigatorDetail)).BeginInit();
            this.OkNavigatorDetail.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PageDetailPositions)).BeginInit();
            this.PageDetailPositions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGVDetailPositions)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PageDetailAbzuegeZuschlaege)).BeginInit();
            this.PageDetailAbzuegeZuschlaege.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGVDetailAbzuegeZuschlaegeBetragsmaessig)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DGVDetailAbzuegeZuschlaege)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PageDetailVorgaenge)).BeginInit();
            this.PageDetailVorgaenge.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGVDetailVorgaenge)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PageDetailABOEinstellungen)).BeginInit();
            this.PageDetailABOEinstellungen.SuspendLayout();
            this.LPDetailABOEinstellungen.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGVMainHistory)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelFuss)).BeginInit();
            this.PanelFuss.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkDetailButtonBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OkDetailButtonBar.Panel)).BeginInit();
            this.OkDetailButtonBar.Panel.SuspendLayout();
            this.OkDetailButtonBar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(PageDetailAutos)).BeginInit();
            PageDetailAutos.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGVDetailAutos)).BeginInit();
            this.SuspendLayout();
            // 
            // filteredDataSetManager
            // 
            this.filteredDataSetManager.PrepareFilterContextMenu += new FilteredDataSetManager.PrepareFilterContextMenuEventHandler(this.filteredDataSetManager_PrepareFilterContextMenu);
            // 
            // OkSplitContainerMasterDetail
            // 
            this.OkSplitContainerMasterDetail.Location = new System.Drawing.Point(0, 89);
            // 
            // OkSplitContainerMasterDetail.Panel1
            // 
            this.OkSplitContainerMasterDetail.Panel1.Controls.Add(this.PanelFuss);
            this.OkSplitContainerMasterDetail.Panel1.Controls.Add(this.DGVMainHistory);
            this.OkSplitContainerMasterDetail.Panel1.Controls.Add(this.DGVMainVorgaenge);
            this.OkSplitContainerMasterDetail.Panel1.Controls.Add(this.DGVMainABOVorgaenge);
            // 
            // OkSplitContainerMasterDetail.Panel2
            // 
            this.OkSplitContainerMasterDetail.Panel2.Controls.Add(this.OkDetailButtonBar);
            this.OkSplitContainerMasterDetail.Panel2.Controls.Add(this.OkNavigatorDetail);
            this.OkSplitContainerMasterDetail.Size = new System.Drawing.Size(903, 439);
            this.OkSplitContainerMasterDetail.SplitterDistance = 126;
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
            this.OkNavigatorContent.Selecting += this.OkNavigatorContent_Selecting;
            this.OkNavigatorContent.Deselecting += this.OkNavigatorContent_Deselecting;
            this.OkNavigatorContent.SelectedPageChanged += this.OkNavigatorContent_SelectedPageChanged;
            // 
            // OkSearchBarMaster
            // 
            this.OkSearchBarMaster.CombinationColumns = new string[] {
        "Nachname,PLZ",
        "PLZ,Nachname",
        "Firma,Nachname",
        "Nachname,Firma",
        "Vorname,Nachname,PLZ",
        "PLZ,Nachname,Vorname"};
            // 
            // OkPreselectBarMaster
            // 
            this.OkPreselectBarMaster.PreselectChanged += new System.EventHandler(this.OkPreselectBarMaster_ApplyPreselect);
            this.OkPreselectBarMaster.ApplyPreselect += new OKCombobox.EditButtonClickHandler(this.OkPreselectBarMaster_ApplyPreselect);
            // 
            // BorderSearchPreselectBottom
            // 
            this.BorderSearchPreselectBottom.Location = new System.Drawing.Point(0, 88);
            this.BorderSearchPreselectBottom.StateCommon.Color1 = Color.Silver;
            this.BorderSearchPreselectBottom.StateCommon.ColorStyle = PaletteColorStyle.Solid;
            // 
            // OkHeaderGroupMain
            // 
            this.OkHeaderGroupMain.StateCommon.Back.Color1 = Color.FromArgb(237, 237, 237);
            this.OkHeaderGroupMain.StateCommon.Back.ColorStyle = PaletteColorStyle.Solid;
            this.OkHeaderGroupMain.StateCommon.Border.DrawBorders = PaletteDrawBorders.None;
            this.OkHeaderGroupMain.StateCommon.Border.Width = 1;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Border.DrawBorders = PaletteDrawBorders.None;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Border.Width = 1;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.LongText.Color1 = Color.WhiteSmoke;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.LongText.ColorStyle = PaletteColorStyle.Solid;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.Padding = new Padding(-1, 7, -1, 5);
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.ShortText.Color1 = Color.White;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.ShortText.Font = new Font("Microsoft Sans Serif", 15.75F);
            this.OkHeaderGroupMain.StateNormal.Border.DrawBorders = PaletteDrawBorders.None;
            this.OkHeaderGroupMain.StateNormal.HeaderPrimary.Border.DrawBorders = PaletteDrawBorders.None;
            this.OkHeaderGroupMain.ValuesPrimary.Description = "12.02.2008";
            this.OkHeaderGroupMain.ValuesPrimary.Heading = "... PluginTitle";
            this.OkHeaderGroupMain.ValuesPrimary.Image = null;
            this.OkHeaderGroupMain.ValuesSecondary.Heading = "";
            // 
            // OkPanelButtonBar
            // 
            this.OkPanelButtonBar.Controls.Add(this.OkButtonNewBruttoSplit);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OkButtonExport, 0);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OkButtonSendSplit, 0);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OkButtonNewBruttoSplit, 0);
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
            this.OkButtonSendSplit.Splitter = false;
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
            this.OkButtonPrintSplit.GotFocus += this.OkButtonPrintSplit_GotFocus;
            this.OkButtonPrintSplit.DropDown += this.OkButtonPrintSplit_DropDown;
            // 
            // OkButtonNewSplit
            // 
            this.OkButtonNewSplit.Splitter = false;
            this.OkButtonNewSplit.Values.ExtraText = "Neu";
            this.OkButtonNewSplit.Values.Text = "";
            this.OkButtonNewSplit.GotFocus += this.OkButtonNewSplit_GotFocus;
            this.OkButtonNewSplit.DropDown += this.OkButtonNewSplit_DropDown;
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
            // CmdNewSplit
            // 
            this.CmdNewSplit.ActiveForAutomaticMenuGeneration = false;
            // PageDetailMahnungsablauf
            // 
            PageDetailMahnungsablauf.Controls.Add(this.DetailMahnungsVerlaufLbl);
            PageDetailMahnungsablauf.Controls.Add(this.DGVDetailMahnungsablauf);
            PageDetailMahnungsablauf.MinimumSize = new System.Drawing.Size(50, 50);
            PageDetailMahnungsablauf.Name = PageName_PageDetailMahnungsablauf;
            PageDetailMahnungsablauf.Padding = new System.Windows.Forms.Padding(0, 15, 0, 0);
            PageDetailMahnungsablauf.Size = new System.Drawing.Size(881, 214);
            PageDetailMahnungsablauf.Text = DataSetKey_Mahnungsverlauf;
            PageDetailMahnungsablauf.TextDescription = "";
            PageDetailMahnungsablauf.TextTitle = "";
            PageDetailMahnungsablauf.ToolTipTitle = "Page ToolTip";
            PageDetailMahnungsablauf.UniqueName = "E8715B0689CC46D6E8715B0689CC46D6";  // Do not localize, it is only an identifier
            PageDetailMahnungsablauf.Visible = false;
            // 
            // DetailMahnungsVerlaufLbl
            // 
            this.DetailMahnungsVerlaufLbl.AutoSize = false;
            this.DetailMahnungsVerlaufLbl.Location = new System.Drawing.Point(395, 96);
            this.DetailMahnungsVerlaufLbl.Name = "DetailMahnungsVerlaufLbl";
            this.DetailMahnungsVerlaufLbl.Size = new System.Drawing.Size(90, 25);
            this.DetailMahnungsVerlaufLbl.StateCommon.ShortText.TextH = PaletteRelativeAlign.Center;
            this.DetailMahnungsVerlaufLbl.StateCommon.ShortText.TextV = PaletteRelativeAlign.Center;
            this.DetailMahnungsVerlaufLbl.TabIndex = 11;
            this.DetailMahnungsVerlaufLbl.TabStop = false;
            this.DetailMahnungsVerlaufLbl.Values.Text = "Infotext";
            // 
            // DGVDetailMahnungsablauf
            // 
            this.DGVDetailMahnungsablauf.AllowUserToAddRows = false;
            this.DGVDetailMahnungsablauf.AllowUserToOrderColumns = true;
            this.DGVDetailMahnungsablauf.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGVDetailMahnungsablauf.DrawInfoNoData = false;
            this.DGVDetailMahnungsablauf.HScrollValue = 0;
            this.DGVDetailMahnungsablauf.Location = new System.Drawing.Point(0, 15);
            this.DGVDetailMahnungsablauf.Name = "DGVDetailMahnungsablauf";
            this.DGVDetailMahnungsablauf.NonSortableMode = false;
            this.DGVDetailMahnungsablauf.PluginStyle = null;
            this.DGVDetailMahnungsablauf.RowHeadersWidth = 20;
            this.DGVDetailMahnungsablauf.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.DGVDetailMahnungsablauf.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGVDetailMahnungsablauf.Size = new System.Drawing.Size(204, 106);
            this.DGVDetailMahnungsablauf.TabIndex = 4;
            this.DGVDetailMahnungsablauf.VScrollValue = 0;
            // 
            // DGVMainVorgaenge
            // 
            this.DGVMainVorgaenge.AllowUserToAddRows = false;
            this.DGVMainVorgaenge.AllowUserToDeleteRows = false;
            this.DGVMainVorgaenge.AllowUserToOrderColumns = true;
            this.DGVMainVorgaenge.ColumnHeadersHeight = 30;
            this.DGVMainVorgaenge.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.DGVMainVorgaenge.DrawInfoNoData = false;
            this.DGVMainVorgaenge.HScrollValue = 0;
            this.DGVMainVorgaenge.Location = new System.Drawing.Point(162, 42);
            this.DGVMainVorgaenge.Name = "DGVMainVorgaenge";
            this.DGVMainVorgaenge.NonSortableMode = false;
            this.DGVMainVorgaenge.PluginStyle = null;
            this.DGVMainVorgaenge.RowHeadersWidth = 20;
            this.DGVMainVorgaenge.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.DGVMainVorgaenge.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGVMainVorgaenge.Size = new System.Drawing.Size(272, 98);
            this.DGVMainVorgaenge.SortInfoDefaultHeader = "Vorgangs Sortierung";
            this.DGVMainVorgaenge.SortInfoProviders.Add(new OKGridBase.SortByColumnInfoProviderSetup() { Provider = this.OkButtonSortSplit, HeaderText = "Vorgänge sortieren" });
            this.DGVMainVorgaenge.TabIndex = 3;
            this.DGVMainVorgaenge.VScrollValue = 0;
            this.DGVMainVorgaenge.CellDoubleClick += this.DGVMainXXX_CellDoubleClick;
            this.DGVMainVorgaenge.KeyDown += this.DGVMain_KeyDown;
            this.DGVMainVorgaenge.MouseDown += this.DGVMainVorgaenge_MouseDown;
            // 
            // DGVMainABOVorgaenge
            // 
            this.DGVMainABOVorgaenge.AllowUserToAddRows = false;
            this.DGVMainABOVorgaenge.AllowUserToDeleteRows = false;
            this.DGVMainABOVorgaenge.AllowUserToOrderColumns = true;
            this.DGVMainABOVorgaenge.ColumnHeadersHeight = 30;
            this.DGVMainABOVorgaenge.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.DGVMainABOVorgaenge.Columns.AddRange(new DataGridViewColumn[] {
            this.AktivierungPic});
            this.DGVMainABOVorgaenge.DrawInfoNoData = false;
            this.DGVMainABOVorgaenge.HScrollValue = 0;
            this.DGVMainABOVorgaenge.Location = new System.Drawing.Point(32, 22);
            this.DGVMainABOVorgaenge.Name = "DGVMainABOVorgaenge";
            this.DGVMainABOVorgaenge.NonSortableMode = false;
            this.DGVMainABOVorgaenge.PluginStyle = null;
            this.DGVMainABOVorgaenge.RowHeadersWidth = 20;
            this.DGVMainABOVorgaenge.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.DGVMainABOVorgaenge.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGVMainABOVorgaenge.Size = new System.Drawing.Size(272, 98);
            this.DGVMainABOVorgaenge.SortInfoDefaultHeader = "ABOVorgangs Sortierung";
            this.DGVMainABOVorgaenge.SortInfoProviders.Add(new OKGridBase.SortByColumnInfoProviderSetup() { Provider = this.OkButtonSortSplit, HeaderText = "ABOVorgänge sortieren" });
            this.DGVMainABOVorgaenge.TabIndex = 3;
            this.DGVMainABOVorgaenge.VirtualMode = true;
            this.DGVMainABOVorgaenge.VScrollValue = 0;
            this.DGVMainABOVorgaenge.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.DGVABOVorgaenge_CellValueNeeded);
            this.DGVMainABOVorgaenge.KeyDown += this.DGVMain_KeyDown;
            // 
            // AktivierungPic
            // 
            this.AktivierungPic.HeaderText = "AktPic";
            this.AktivierungPic.Image = global::IxvoTia.Wo5.Vorgang.Properties.Resources._1x1;
            this.AktivierungPic.Name = "AktivierungPic";
            this.AktivierungPic.ReadOnly = true;
            this.AktivierungPic.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.AktivierungPic.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // OkNavigatorDetail
            // 
            this.OkNavigatorDetail.Bar.TabBorderStyle = TabBorderStyle.SquareEqualSmall;
            this.OkNavigatorDetail.Bar.TabStyle = TabStyle.DockAutoHidden;
            this.OkNavigatorDetail.Button.ButtonDisplayLogic = ButtonDisplayLogic.None;
            this.OkNavigatorDetail.Button.CloseButtonAction = CloseButtonAction.None;
            this.OkNavigatorDetail.Button.CloseButtonDisplay = ButtonDisplay.Hide;
            this.OkNavigatorDetail.Selected += this.OkNavigatorDetail_Selected;
            this.OkNavigatorDetail.Group.GroupBackStyle = PaletteBackStyle.FormMainClient;
            this.OkNavigatorDetail.Group.GroupBorderStyle = PaletteBorderStyle.HeaderForm;
            this.OkNavigatorDetail.Location = new System.Drawing.Point(10, 0);
            this.OkNavigatorDetail.Name = "OkNavigatorDetail";
            this.OkNavigatorDetail.PageBackStyle = PaletteBackStyle.FormMainClient;
            this.OkNavigatorDetail.Pages.AddRange(new KryptonPage[] {
            this.PageDetailPositions,
            this.PageDetailAbzuegeZuschlaege,
            PageDetailMahnungsablauf,
            this.PageDetailVorgaenge,
            this.PageDetailABOEinstellungen,
            PageDetailAutos});
            this.OkNavigatorDetail.PCS = null;
            this.OkNavigatorDetail.Size = new System.Drawing.Size(883, 240);
            this.OkNavigatorDetail.TabIndex = 0;
            this.OkNavigatorDetail.Text = "okNavigator1";
            // 
            // PageDetailPositions
            // 
            this.PageDetailPositions.Controls.Add(this.DGVDetailPositions);
            this.PageDetailPositions.MinimumSize = new System.Drawing.Size(50, 50);
            this.PageDetailPositions.Name = PageName_PageDetailPositionen;
            this.PageDetailPositions.Padding = new System.Windows.Forms.Padding(0, 15, 0, 0);
            this.PageDetailPositions.Size = new System.Drawing.Size(881, 214);
            this.PageDetailPositions.Text = "Positionen";
            this.PageDetailPositions.TextDescription = "";
            this.PageDetailPositions.TextTitle = "";
            this.PageDetailPositions.ToolTipTitle = "Page ToolTip";
            this.PageDetailPositions.UniqueName = "42EEE3C54292461542EEE3C542924615";
            this.PageDetailPositions.Visible = false;
            // 
            // DGVDetailPositions
            // 
            this.DGVDetailPositions.AllowUserToAddRows = false;
            this.DGVDetailPositions.AllowUserToOrderColumns = true;
            this.DGVDetailPositions.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGVDetailPositions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DGVDetailPositions.DrawInfoNoData = false;
            this.DGVDetailPositions.HScrollValue = 0;
            this.DGVDetailPositions.Location = new System.Drawing.Point(0, 15);
            this.DGVDetailPositions.Name = "DGVDetailPositions";
            this.DGVDetailPositions.NonSortableMode = false;
            this.DGVDetailPositions.PluginStyle = null;
            this.DGVDetailPositions.RowHeadersWidth = 20;
            this.DGVDetailPositions.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.DGVDetailPositions.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGVDetailPositions.Size = new System.Drawing.Size(881, 199);
            this.DGVDetailPositions.TabIndex = 3;
            this.DGVDetailPositions.VScrollValue = 0;
            // 
            // PageDetailAbzuegeZuschlaege
            // 
            this.PageDetailAbzuegeZuschlaege.Controls.Add(this.DGVDetailAbzuegeZuschlaegeBetragsmaessig);
            this.PageDetailAbzuegeZuschlaege.Controls.Add(this.DGVDetailAbzuegeZuschlaege);
            this.PageDetailAbzuegeZuschlaege.MinimumSize = new System.Drawing.Size(50, 50);
            this.PageDetailAbzuegeZuschlaege.Name = PageName_PageDetailAbzuegeZuschlaege;
            this.PageDetailAbzuegeZuschlaege.Padding = new System.Windows.Forms.Padding(0, 15, 0, 0);
            this.PageDetailAbzuegeZuschlaege.Size = new System.Drawing.Size(881, 214);
            this.PageDetailAbzuegeZuschlaege.Text = "Abzüge und Zuschläge";
            this.PageDetailAbzuegeZuschlaege.TextDescription = "";
            this.PageDetailAbzuegeZuschlaege.TextTitle = "";
            this.PageDetailAbzuegeZuschlaege.ToolTipTitle = "Page ToolTip";
            this.PageDetailAbzuegeZuschlaege.UniqueName = "69EDC08D66154D6369EDC08D66154D63";
            this.PageDetailAbzuegeZuschlaege.Visible = false;
            // 
            // DGVDetailAbzuegeZuschlaegeBetragsmaessig
            // 
            this.DGVDetailAbzuegeZuschlaegeBetragsmaessig.AllowUserToAddRows = false;
            this.DGVDetailAbzuegeZuschlaegeBetragsmaessig.AllowUserToOrderColumns = true;
            this.DGVDetailAbzuegeZuschlaegeBetragsmaessig.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGVDetailAbzuegeZuschlaegeBetragsmaessig.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DGVDetailAbzuegeZuschlaegeBetragsmaessig.DrawInfoNoData = false;
            this.DGVDetailAbzuegeZuschlaegeBetragsmaessig.HScrollValue = 0;
            this.DGVDetailAbzuegeZuschlaegeBetragsmaessig.Location = new System.Drawing.Point(0, 91);
            this.DGVDetailAbzuegeZuschlaegeBetragsmaessig.Name = "DGVDetailAbzuegeZuschlaegeBetragsmaessig";
            this.DGVDetailAbzuegeZuschlaegeBetragsmaessig.NonSortableMode = false;
            this.DGVDetailAbzuegeZuschlaegeBetragsmaessig.PluginStyle = null;
            this.DGVDetailAbzuegeZuschlaegeBetragsmaessig.RowHeadersWidth = 20;
            this.DGVDetailAbzuegeZuschlaegeBetragsmaessig.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.DGVDetailAbzuegeZuschlaegeBetragsmaessig.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGVDetailAbzuegeZuschlaegeBetragsmaessig.Size = new System.Drawing.Size(881, 123);
            this.DGVDetailAbzuegeZuschlaegeBetragsmaessig.TabIndex = 5;
            this.DGVDetailAbzuegeZuschlaegeBetragsmaessig.VScrollValue = 0;
            // 
            // DGVDetailAbzuegeZuschlaege
            // 
            this.DGVDetailAbzuegeZuschlaege.AllowUserToAddRows = false;
            this.DGVDetailAbzuegeZuschlaege.AllowUserToOrderColumns = true;
            this.DGVDetailAbzuegeZuschlaege.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGVDetailAbzuegeZuschlaege.Dock = System.Windows.Forms.DockStyle.Top;
            this.DGVDetailAbzuegeZuschlaege.DrawInfoNoData = false;
            this.DGVDetailAbzuegeZuschlaege.HScrollValue = 0;
            this.DGVDetailAbzuegeZuschlaege.Location = new System.Drawing.Point(0, 15);
            this.DGVDetailAbzuegeZuschlaege.Name = "DGVDetailAbzuegeZuschlaege";
            this.DGVDetailAbzuegeZuschlaege.NonSortableMode = false;
            this.DGVDetailAbzuegeZuschlaege.PluginStyle = null;
            this.DGVDetailAbzuegeZuschlaege.RowHeadersWidth = 20;
            this.DGVDetailAbzuegeZuschlaege.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.DGVDetailAbzuegeZuschlaege.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGVDetailAbzuegeZuschlaege.Size = new System.Drawing.Size(881, 76);
            this.DGVDetailAbzuegeZuschlaege.TabIndex = 4;
            this.DGVDetailAbzuegeZuschlaege.VScrollValue = 0;
            // 
            // PageDetailVorgaenge
            // 
            this.PageDetailVorgaenge.Controls.Add(this.DGVDetailVorgaenge);
            this.PageDetailVorgaenge.MinimumSize = new System.Drawing.Size(50, 50);
            this.PageDetailVorgaenge.Name = "PageDetailVorgaenge";
            this.PageDetailVorgaenge.Padding = new System.Windows.Forms.Padding(0, 15, 0, 0);
            this.PageDetailVorgaenge.Size = new System.Drawing.Size(881, 214);
            this.PageDetailVorgaenge.Text = DataSetKey_Vorgaenge;
            this.PageDetailVorgaenge.TextDescription = "";
            this.PageDetailVorgaenge.TextTitle = "";
            this.PageDetailVorgaenge.ToolTipTitle = "Page ToolTip";
            this.PageDetailVorgaenge.UniqueName = "9A35C842807D4C659A35C842807D4C65";  // Do not localize, it is only an identifier
            this.PageDetailVorgaenge.Visible = false;
            // 
            // DGVDetailVorgaenge
            // 
            this.DGVDetailVorgaenge.AllowUserToAddRows = false;
            this.DGVDetailVorgaenge.AllowUserToDeleteRows = false;
            this.DGVDetailVorgaenge.AllowUserToOrderColumns = true;
            this.DGVDetailVorgaenge.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGVDetailVorgaenge.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DGVDetailVorgaenge.DrawInfoNoData = false;
            this.DGVDetailVorgaenge.HScrollValue = 0;
            this.DGVDetailVorgaenge.Location = new System.Drawing.Point(0, 15);
            this.DGVDetailVorgaenge.Name = "DGVDetailVorgaenge";
            this.DGVDetailVorgaenge.NonSortableMode = false;
            this.DGVDetailVorgaenge.PluginStyle = null;
            this.DGVDetailVorgaenge.RowHeadersWidth = 20;
            this.DGVDetailVorgaenge.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.DGVDetailVorgaenge.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGVDetailVorgaenge.Size = new System.Drawing.Size(881, 199);
            this.DGVDetailVorgaenge.TabIndex = 4;
            this.DGVDetailVorgaenge.VScrollValue = 0;
            this.DGVDetailVorgaenge.CellDoubleClick += this.DGVDetailVorgaenge_CellDoubleClick;
            this.DGVDetailVorgaenge.KeyDown += this.DGVDetailVorgaenge_KeyDown;
            this.DGVDetailVorgaenge.MouseDown += this.DGVDetailVorgaenge_MouseDown;
            // 
            // PageDetailABOEinstellungen
            // 
            this.PageDetailABOEinstellungen.Controls.Add(this.LPDetailABOEinstellungen);
            this.PageDetailABOEinstellungen.MinimumSize = new System.Drawing.Size(50, 50);
            this.PageDetailABOEinstellungen.Name = PageName_PageDetailABOEinstellungen;
            this.PageDetailABOEinstellungen.Padding = new System.Windows.Forms.Padding(0, 15, 0, 0);
            this.PageDetailABOEinstellungen.Size = new System.Drawing.Size(881, 214);
            this.PageDetailABOEinstellungen.Text = "Einstellungen";
            this.PageDetailABOEinstellungen.TextDescription = "";
            this.PageDetailABOEinstellungen.TextTitle = "";
            this.PageDetailABOEinstellungen.ToolTipTitle = "Page ToolTip";
            this.PageDetailABOEinstellungen.UniqueName = "BCC7414ED77F4313BCC7414ED77F4313";
            this.PageDetailABOEinstellungen.Visible = false;
            // 
            // LPDetailABOEinstellungen
            // 
            this.LPDetailABOEinstellungen.BackColor = Color.FromArgb(247, 253, 250);
            this.LPDetailABOEinstellungen.ColumnCount = 5;
            this.LPDetailABOEinstellungen.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 0F));
            this.LPDetailABOEinstellungen.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 210F));
            this.LPDetailABOEinstellungen.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.LPDetailABOEinstellungen.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 420F));
            this.LPDetailABOEinstellungen.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 0F));
            this.LPDetailABOEinstellungen.Controls.Add(this.HDetailABOEinstellungenAllgemein, 1, 0);
            this.LPDetailABOEinstellungen.Controls.Add(this.HDetailABOEinstellungenMonate, 3, 0);
            this.LPDetailABOEinstellungen.Controls.Add(this.RtfDetailABOEinstellungenMonate, 3, 1);
            this.LPDetailABOEinstellungen.Controls.Add(this.RtfDetailABOEinstellungenDatum, 1, 1);
            this.LPDetailABOEinstellungen.Controls.Add(this.RtfDetailABOEinstellungenAllgemein, 2, 1);
            this.LPDetailABOEinstellungen.Dock = System.Windows.Forms.DockStyle.Fill;
            this.LPDetailABOEinstellungen.Location = new System.Drawing.Point(0, 15);
            this.LPDetailABOEinstellungen.Name = "LPDetailABOEinstellungen";
            this.LPDetailABOEinstellungen.RowCount = 2;
            this.LPDetailABOEinstellungen.RowStyles.Add(new RowStyle());
            this.LPDetailABOEinstellungen.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.LPDetailABOEinstellungen.Size = new System.Drawing.Size(881, 199);
            this.LPDetailABOEinstellungen.TabIndex = 1;
            // 
            // HDetailABOEinstellungenAllgemein
            // 
            this.LPDetailABOEinstellungen.SetColumnSpan(this.HDetailABOEinstellungenAllgemein, 2);
            this.HDetailABOEinstellungenAllgemein.Dock = System.Windows.Forms.DockStyle.Fill;
            this.HDetailABOEinstellungenAllgemein.HeaderStyle = HeaderStyle.Form;
            this.HDetailABOEinstellungenAllgemein.Location = new System.Drawing.Point(15, 0);
            this.HDetailABOEinstellungenAllgemein.Margin = new System.Windows.Forms.Padding(15, 0, 15, 0);
            this.HDetailABOEinstellungenAllgemein.Name = "HDetailABOEinstellungenAllgemein";
            this.HDetailABOEinstellungenAllgemein.Size = new System.Drawing.Size(431, 31);
            this.HDetailABOEinstellungenAllgemein.TabIndex = 10;
            this.HDetailABOEinstellungenAllgemein.Values.Description = "";
            this.HDetailABOEinstellungenAllgemein.Values.Heading = "Hauptdaten";
            this.HDetailABOEinstellungenAllgemein.Values.Image = null;
            // 
            // HDetailABOEinstellungenMonate
            // 
            this.HDetailABOEinstellungenMonate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.HDetailABOEinstellungenMonate.HeaderStyle = HeaderStyle.Form;
            this.HDetailABOEinstellungenMonate.Location = new System.Drawing.Point(461, 0);
            this.HDetailABOEinstellungenMonate.Margin = new System.Windows.Forms.Padding(0, 0, 15, 0);
            this.HDetailABOEinstellungenMonate.Name = "HDetailABOEinstellungenMonate";
            this.HDetailABOEinstellungenMonate.Size = new System.Drawing.Size(405, 31);
            this.HDetailABOEinstellungenMonate.TabIndex = 9;
            this.HDetailABOEinstellungenMonate.Values.Description = "";
            this.HDetailABOEinstellungenMonate.Values.Heading = "Ausführung in";
            this.HDetailABOEinstellungenMonate.Values.Image = null;
            // 
            // RtfDetailABOEinstellungenMonate
            // 
            this.RtfDetailABOEinstellungenMonate.AcceptsTab = true;
            this.RtfDetailABOEinstellungenMonate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.RtfDetailABOEinstellungenMonate.Font = new Font("Microsoft Sans Serif", 8.25F);
            this.RtfDetailABOEinstellungenMonate.ForeColor = Color.Black;
            this.RtfDetailABOEinstellungenMonate.InputControlStyle = InputControlStyle.Custom1;
            this.RtfDetailABOEinstellungenMonate.Location = new System.Drawing.Point(461, 31);
            this.RtfDetailABOEinstellungenMonate.Margin = new System.Windows.Forms.Padding(0, 0, 15, 15);
            this.RtfDetailABOEinstellungenMonate.Name = "RtfDetailABOEinstellungenMonate";
            this.RtfDetailABOEinstellungenMonate.ReadOnly = true;
            this.RtfDetailABOEinstellungenMonate.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Both;
            this.RtfDetailABOEinstellungenMonate.Size = new System.Drawing.Size(405, 153);
            this.RtfDetailABOEinstellungenMonate.StateCommon.Content.Color1 = Color.Black;
            this.RtfDetailABOEinstellungenMonate.StateCommon.Content.Font = new Font("Microsoft Sans Serif", 8.25F);
            this.RtfDetailABOEinstellungenMonate.TabIndex = 8;
            this.RtfDetailABOEinstellungenMonate.TabStop = false;
            this.RtfDetailABOEinstellungenMonate.Text = "";
            // 
            // RtfDetailABOEinstellungenDatum
            // 
            this.RtfDetailABOEinstellungenDatum.AcceptsTab = true;
            this.RtfDetailABOEinstellungenDatum.Dock = System.Windows.Forms.DockStyle.Fill;
            this.RtfDetailABOEinstellungenDatum.Font = new Font("Microsoft Sans Serif", 8.25F);
            this.RtfDetailABOEinstellungenDatum.ForeColor = Color.Black;
            this.RtfDetailABOEinstellungenDatum.InputControlStyle = InputControlStyle.Custom1;
            this.RtfDetailABOEinstellungenDatum.Location = new System.Drawing.Point(15, 31);
            this.RtfDetailABOEinstellungenDatum.Margin = new System.Windows.Forms.Padding(15, 0, 0, 15);
            this.RtfDetailABOEinstellungenDatum.Name = "RtfDetailABOEinstellungenDatum";
            this.RtfDetailABOEinstellungenDatum.ReadOnly = true;
            this.RtfDetailABOEinstellungenDatum.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Both;
            this.RtfDetailABOEinstellungenDatum.Size = new System.Drawing.Size(195, 153);
            this.RtfDetailABOEinstellungenDatum.StateCommon.Content.Color1 = Color.Black;
            this.RtfDetailABOEinstellungenDatum.StateCommon.Content.Font = new Font("Microsoft Sans Serif", 8.25F);
            this.RtfDetailABOEinstellungenDatum.TabIndex = 12;
            this.RtfDetailABOEinstellungenDatum.TabStop = false;
            this.RtfDetailABOEinstellungenDatum.Text = "";
            // 
            // RtfDetailABOEinstellungenAllgemein
            // 
            this.RtfDetailABOEinstellungenAllgemein.AcceptsTab = true;
            this.RtfDetailABOEinstellungenAllgemein.Dock = System.Windows.Forms.DockStyle.Fill;
            this.RtfDetailABOEinstellungenAllgemein.Font = new Font("Microsoft Sans Serif", 8.25F);
            this.RtfDetailABOEinstellungenAllgemein.ForeColor = Color.Black;
            this.RtfDetailABOEinstellungenAllgemein.InputControlStyle = InputControlStyle.Custom1;
            this.RtfDetailABOEinstellungenAllgemein.Location = new System.Drawing.Point(225, 31);
            this.RtfDetailABOEinstellungenAllgemein.Margin = new System.Windows.Forms.Padding(15, 0, 15, 15);
            this.RtfDetailABOEinstellungenAllgemein.Name = "RtfDetailABOEinstellungenAllgemein";
            this.RtfDetailABOEinstellungenAllgemein.ReadOnly = true;
            this.RtfDetailABOEinstellungenAllgemein.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Both;
            this.RtfDetailABOEinstellungenAllgemein.Size = new System.Drawing.Size(221, 153);
            this.RtfDetailABOEinstellungenAllgemein.StateCommon.Content.Color1 = Color.Black;
            this.RtfDetailABOEinstellungenAllgemein.StateCommon.Content.Font = new Font("Microsoft Sans Serif", 8.25F);
            this.RtfDetailABOEinstellungenAllgemein.TabIndex = 11;
            this.RtfDetailABOEinstellungenAllgemein.TabStop = false;
            this.RtfDetailABOEinstellungenAllgemein.Text = "";
            // 
            // CmdNewDetail
            // 
            this.CmdNewDetail.ActiveForAutomaticMenuGeneration = true;
            this.CmdNewDetail.ExtraText = "";
            this.CmdNewDetail.ImageLarge = null;
            this.CmdNewDetail.ImageSmall = global::IxvoTia.Wo5.Vorgang.Properties.Resources.Add_16;
            this.CmdNewDetail.ShortcutKeyDisplayString = "";
            this.CmdNewDetail.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.None)));
            this.CmdNewDetail.Text = "";
            this.CmdNewDetail.TextLine1 = "";
            this.CmdNewDetail.TextLine2 = "";
            this.CmdNewDetail.Execute += this.CmdNewDetail_Execute;
            // 
            // ContextMenuDetail
            // 
            this.ContextMenuDetail.PluginStyle = null;
            this.ContextMenuDetail.Tag = null;
            // 
            // CmdEditDetail
            // 
            this.CmdEditDetail.ActiveForAutomaticMenuGeneration = true;
            this.CmdEditDetail.ExtraText = "";
            this.CmdEditDetail.ImageLarge = null;
            this.CmdEditDetail.ImageSmall = global::IxvoTia.Wo5.Vorgang.Properties.Resources.Edit_16;
            this.CmdEditDetail.ShortcutKeyDisplayString = "";
            this.CmdEditDetail.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.None)));
            this.CmdEditDetail.Text = "";
            this.CmdEditDetail.TextLine1 = "";
            this.CmdEditDetail.TextLine2 = "";
            this.CmdEditDetail.Execute += this.CmdEditDetail_Execute;
            // 
            // CmdDeleteDetail
            // 
            this.CmdDeleteDetail.ActiveForAutomaticMenuGeneration = true;
            this.CmdDeleteDetail.ExtraText = "";
            this.CmdDeleteDetail.ImageLarge = null;
            this.CmdDeleteDetail.ImageSmall = global::IxvoTia.Wo5.Vorgang.Properties.Resources.Delete_16;
            this.CmdDeleteDetail.ShortcutKeyDisplayString = "";
            this.CmdDeleteDetail.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.None)));
            this.CmdDeleteDetail.Text = "";
            this.CmdDeleteDetail.TextLine1 = "";
            this.CmdDeleteDetail.TextLine2 = "";
            this.CmdDeleteDetail.Execute += this.CmdDeleteDetail_Execute;
            // 
            // CmdPrintDetail
            // 
            this.CmdPrintDetail.ActiveForAutomaticMenuGeneration = true;
            this.CmdPrintDetail.ExtraText = "";
            this.CmdPrintDetail.ImageLarge = null;
            this.CmdPrintDetail.ImageSmall = global::IxvoTia.Wo5.Vorgang.Properties.Resources.Print_16;
            this.CmdPrintDetail.ShortcutKeyDisplayString = "";
            this.CmdPrintDetail.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.None)));
            this.CmdPrintDetail.Text = "";
            this.CmdPrintDetail.TextLine1 = "";
            this.CmdPrintDetail.TextLine2 = "";
            this.CmdPrintDetail.Execute += this.CmdPrintDetail_Execute;
            // 
            // DGVMainHistory
            // 
            this.DGVMainHistory.AllowUserToAddRows = false;
            this.DGVMainHistory.AllowUserToOrderColumns = true;
            this.DGVMainHistory.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGVMainHistory.DrawInfoNoData = false;
            this.DGVMainHistory.HScrollValue = 0;
            this.DGVMainHistory.Location = new System.Drawing.Point(239, 22);
            this.DGVMainHistory.Name = "DGVMainHistory";
            this.DGVMainHistory.NonSortableMode = false;
            this.DGVMainHistory.PluginStyle = null;
            this.DGVMainHistory.RowHeadersWidth = 20;
            this.DGVMainHistory.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.DGVMainHistory.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGVMainHistory.Size = new System.Drawing.Size(272, 98);
            this.DGVMainHistory.SortInfoProviders.Add(new OKGridBase.SortByColumnInfoProviderSetup() { Provider = this.OkButtonSortSplit, HeaderText = "Historie sortieren" });
            this.DGVMainHistory.TabIndex = 4;
            this.DGVMainHistory.VScrollValue = 0;
            this.DGVMainHistory.CellDoubleClick += this.DGVMainXXX_CellDoubleClick;
            // 
            // kryptonContextMenuHeading1
            // 
            this.kryptonContextMenuHeading1.ExtraText = "";
            this.kryptonContextMenuHeading1.Text = "Test";
            // 
            // kryptonContextMenuItem1
            // 
            this.kryptonContextMenuItem1.KryptonCommand = this.CmdNewSplit;
            this.kryptonContextMenuItem1.Text = "Menu Item";
            // 
            // kryptonContextMenuItem2
            // 
            this.kryptonContextMenuItem2.Text = "Test";
            // 
            // OkButtonNewBruttoSplit
            // 
            this.OkButtonNewBruttoSplit.KryptonCommand = this.CmdNewBruttoSplit;
            this.OkButtonNewBruttoSplit.Location = new System.Drawing.Point(13, 382);
            this.OkButtonNewBruttoSplit.Name = "OkButtonNewBruttoSplit";
            this.OkButtonNewBruttoSplit.PluginStyle = null;
            this.OkButtonNewBruttoSplit.Size = new System.Drawing.Size(85, 25);
            this.OkButtonNewBruttoSplit.TabIndex = 48;
            this.OkButtonNewBruttoSplit.Values.Text = "okSplitButton1";
            // 
            // CmdNewBruttoSplit
            // 
            this.CmdNewBruttoSplit.ActiveForAutomaticMenuGeneration = true;
            this.CmdNewBruttoSplit.ExtraText = "";
            this.CmdNewBruttoSplit.ImageLarge = null;
            this.CmdNewBruttoSplit.ImageSmall = global::IxvoTia.Wo5.Vorgang.Properties.Resources.FileNew_16;
            this.CmdNewBruttoSplit.ShortcutKeyDisplayString = "";
            this.CmdNewBruttoSplit.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.N | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.Control)));
            this.CmdNewBruttoSplit.Text = "Brutto";
            this.CmdNewBruttoSplit.TextLine1 = "";
            this.CmdNewBruttoSplit.TextLine2 = "";
            // 
            // PanelFuss
            // 
            this.PanelFuss.Controls.Add(this.SumZahlungsbetraegeMarkiertLbl);
            this.PanelFuss.Controls.Add(this.SumZahlungsbetraegeMarkiert);
            this.PanelFuss.Controls.Add(this.SumZahlungsbetraegeLbl);
            this.PanelFuss.Controls.Add(this.SumZahlungsbetraege);
            this.PanelFuss.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.PanelFuss.Location = new System.Drawing.Point(0, 85);
            this.PanelFuss.Name = "PanelFuss";
            this.PanelFuss.Size = new System.Drawing.Size(903, 41);
            this.PanelFuss.TabIndex = 5;
            // 
            // SumZahlungsbetraegeMarkiertLbl
            // 
            this.SumZahlungsbetraegeMarkiertLbl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.SumZahlungsbetraegeMarkiertLbl.BackColor = System.Drawing.Color.Transparent;
            this.SumZahlungsbetraegeMarkiertLbl.Location = new System.Drawing.Point(12, 13);
            this.SumZahlungsbetraegeMarkiertLbl.Name = "SumZahlungsbetraegeMarkiertLbl";
            this.SumZahlungsbetraegeMarkiertLbl.Size = new System.Drawing.Size(395, 19);
            this.SumZahlungsbetraegeMarkiertLbl.TabIndex = 135;
            this.SumZahlungsbetraegeMarkiertLbl.Text = "Summe Zahlungsbeträge (markierte Vorgänge):";
            this.SumZahlungsbetraegeMarkiertLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // SumZahlungsbetraegeMarkiert
            // 
            this.SumZahlungsbetraegeMarkiert.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.SumZahlungsbetraegeMarkiert.Chars_Allowed = "";
            this.SumZahlungsbetraegeMarkiert.Location = new System.Drawing.Point(413, 12);
            this.SumZahlungsbetraegeMarkiert.MarkTextOnEnter = true;
            this.SumZahlungsbetraegeMarkiert.Name = "SumZahlungsbetraegeMarkiert";
            this.SumZahlungsbetraegeMarkiert.PCS = null;
            this.SumZahlungsbetraegeMarkiert.ProvidedInfo = "";
            this.SumZahlungsbetraegeMarkiert.Size = new System.Drawing.Size(156, 23);
            this.SumZahlungsbetraegeMarkiert.TabIndex = 134;
            this.SumZahlungsbetraegeMarkiert.TabOnEnterKey = true;
            this.SumZahlungsbetraegeMarkiert.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // SumZahlungsbetraegeLbl
            // 
            this.SumZahlungsbetraegeLbl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.SumZahlungsbetraegeLbl.BackColor = System.Drawing.Color.Transparent;
            this.SumZahlungsbetraegeLbl.Location = new System.Drawing.Point(575, 12);
            this.SumZahlungsbetraegeLbl.Name = "SumZahlungsbetraegeLbl";
            this.SumZahlungsbetraegeLbl.Size = new System.Drawing.Size(156, 19);
            this.SumZahlungsbetraegeLbl.TabIndex = 133;
            this.SumZahlungsbetraegeLbl.Text = "Summe Zahlungsbeträge:";
            this.SumZahlungsbetraegeLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // SumZahlungsbetraege
            // 
            this.SumZahlungsbetraege.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.SumZahlungsbetraege.Chars_Allowed = "";
            this.SumZahlungsbetraege.Location = new System.Drawing.Point(737, 11);
            this.SumZahlungsbetraege.MarkTextOnEnter = true;
            this.SumZahlungsbetraege.Name = "SumZahlungsbetraege";
            this.SumZahlungsbetraege.PCS = null;
            this.SumZahlungsbetraege.ProvidedInfo = "";
            this.SumZahlungsbetraege.Size = new System.Drawing.Size(155, 23);
            this.SumZahlungsbetraege.TabIndex = 132;
            this.SumZahlungsbetraege.TabOnEnterKey = true;
            this.SumZahlungsbetraege.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // OkDetailButtonBar
            // 
            this.OkDetailButtonBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.OkDetailButtonBar.GroupBorderStyle = PaletteBorderStyle.HeaderForm;
            this.OkDetailButtonBar.Location = new System.Drawing.Point(10, 263);
            this.OkDetailButtonBar.Name = "OkDetailButtonBar";
            this.OkDetailButtonBar.Panel.Controls.Add(this.BtnDetailsInfo);
            this.OkDetailButtonBar.Panel.Controls.Add(this.BtnPrintDetail);
            this.OkDetailButtonBar.Panel.Controls.Add(this.BtnDeleteDetail);
            this.OkDetailButtonBar.Panel.Controls.Add(this.BtnEditDetail);
            this.OkDetailButtonBar.Panel.Controls.Add(this.BtnNewDetail);
            this.OkDetailButtonBar.Size = new System.Drawing.Size(883, 33);
            this.OkDetailButtonBar.StateNormal.Border.DrawBorders = PaletteDrawBorders.None;
            this.OkDetailButtonBar.TabIndex = 3;
            // 
            // BtnDetailsInfo
            // 
            this.BtnDetailsInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnDetailsInfo.AutoSize = true;
            this.BtnDetailsInfo.BackColor = Color.FromArgb(237, 237, 237);
            this.BtnDetailsInfo.Location = new System.Drawing.Point(694, 9);
            this.BtnDetailsInfo.Name = "BtnDetailsInfo";
            this.BtnDetailsInfo.Size = new System.Drawing.Size(64, 13);
            this.BtnDetailsInfo.TabIndex = 4;
            this.BtnDetailsInfo.Text = "Detaildaten:";
            this.BtnDetailsInfo.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // BtnPrintDetail
            // 
            this.BtnPrintDetail.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnPrintDetail.ButtonStyle = ButtonStyle.Form;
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
            // BtnDeleteDetail
            // 
            this.BtnDeleteDetail.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnDeleteDetail.ButtonStyle = ButtonStyle.Form;
            this.BtnDeleteDetail.Enabled = false;
            this.BtnDeleteDetail.KryptonCommand = this.CmdDeleteDetail;
            this.BtnDeleteDetail.KryptonContextMenu = this.ContextMenuDetail;
            this.BtnDeleteDetail.Location = new System.Drawing.Point(823, 4);
            this.BtnDeleteDetail.Name = "BtnDeleteDetail";
            this.BtnDeleteDetail.Size = new System.Drawing.Size(24, 24);
            this.BtnDeleteDetail.TabIndex = 2;
            this.BtnDeleteDetail.TabStop = false;
            this.BtnDeleteDetail.Values.Text = "okButton1";
            // 
            // BtnEditDetail
            // 
            this.BtnEditDetail.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnEditDetail.ButtonStyle = ButtonStyle.Form;
            this.BtnEditDetail.Enabled = false;
            this.BtnEditDetail.KryptonCommand = this.CmdEditDetail;
            this.BtnEditDetail.KryptonContextMenu = this.ContextMenuDetail;
            this.BtnEditDetail.Location = new System.Drawing.Point(793, 4);
            this.BtnEditDetail.Name = "BtnEditDetail";
            this.BtnEditDetail.Size = new System.Drawing.Size(24, 24);
            this.BtnEditDetail.TabIndex = 1;
            this.BtnEditDetail.TabStop = false;
            this.BtnEditDetail.Values.Text = "okButton1";
            // 
            // BtnNewDetail
            // 
            this.BtnNewDetail.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnNewDetail.ButtonStyle = ButtonStyle.Form;
            this.BtnNewDetail.Enabled = false;
            this.BtnNewDetail.KryptonCommand = this.CmdNewDetail;
            this.BtnNewDetail.KryptonContextMenu = this.ContextMenuDetail;
            this.BtnNewDetail.Location = new System.Drawing.Point(763, 4);
            this.BtnNewDetail.Name = "BtnNewDetail";
            this.BtnNewDetail.Size = new System.Drawing.Size(24, 24);
            this.BtnNewDetail.TabIndex = 0;
            this.BtnNewDetail.TabStop = false;
            this.BtnNewDetail.Values.Text = "okButton1";
            // 
            // PageDetailAutos
            // 
            PageDetailAutos.Controls.Add(this.DGVDetailAutos);
            PageDetailAutos.MinimumSize = new System.Drawing.Size(50, 50);
            PageDetailAutos.Name = PageName_PageDetailAutos;
            PageDetailAutos.Padding = new System.Windows.Forms.Padding(0, 15, 0, 0);
            PageDetailAutos.Size = new System.Drawing.Size(881, 214);
            PageDetailAutos.Text = DataSetKey_Autos;
            PageDetailAutos.TextDescription = "";
            PageDetailAutos.TextTitle = "";
            PageDetailAutos.ToolTipTitle = "Page ToolTip";
            PageDetailAutos.UniqueName = "57442380609B478957442380609B4789";  // Do not localize, it is only an identifier
            PageDetailAutos.Visible = false;
            // 
            // DGVDetailAutos
            // 
            this.DGVDetailAutos.AllowUserToAddRows = false;
            this.DGVDetailAutos.AllowUserToOrderColumns = true;
            this.DGVDetailAutos.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGVDetailAutos.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DGVDetailAutos.DrawInfoNoData = false;
            this.DGVDetailAutos.HScrollValue = 0;
            this.DGVDetailAutos.Location = new System.Drawing.Point(0, 15);
            this.DGVDetailAutos.Name = "DGVDetailAutos";
            this.DGVDetailAutos.NonSortableMode = false;
            this.DGVDetailAutos.PluginStyle = null;
            this.DGVDetailAutos.RowHeadersWidth = 20;
            this.DGVDetailAutos.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.DGVDetailAutos.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGVDetailAutos.Size = new System.Drawing.Size(881, 199);
            this.DGVDetailAutos.TabIndex = 5;
            this.DGVDetailAutos.VScrollValue = 0;
            // 
            // VorgangVerwaltung
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(1008, 730);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "VorgangVerwaltung";
            this.Text = "office freund  -  Mandant: ";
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
            ((System.ComponentModel.ISupportInitialize)(PageDetailMahnungsablauf)).EndInit();
            PageDetailMahnungsablauf.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DGVDetailMahnungsablauf)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DGVMainVorgaenge)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DGVMainABOVorgaenge)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.OkNavigatorDetail)).EndInit();
            this.OkNavigatorDetail.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.PageDetailPositions)).EndInit();
            this.PageDetailPositions.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DGVDetailPositions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PageDetailAbzuegeZuschlaege)).EndInit();
            this.PageDetailAbzuegeZuschlaege.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DGVDetailAbzuegeZuschlaegeBetragsmaessig)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DGVDetailAbzuegeZuschlaege)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PageDetailVorgaenge)).EndInit();
            this.PageDetailVorgaenge.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DGVDetailVorgaenge)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PageDetailABOEinstellungen)).EndInit();
            this.PageDetailABOEinstellungen.ResumeLayout(false);
            this.LPDetailABOEinstellungen.ResumeLayout(false);
            this.LPDetailABOEinstellungen.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGVMainHistory)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelFuss)).EndInit();
            this.PanelFuss.ResumeLayout(false);
            this.PanelFuss.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkDetailButtonBar.Panel)).EndInit();
            this.OkDetailButtonBar.Panel.ResumeLayout(false);
            this.OkDetailButtonBar.Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkDetailButtonBar)).EndInit();
            this.OkDetailButtonBar.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(PageDetailAutos)).EndInit();
            PageDetailAutos.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DGVDetailAutos)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
