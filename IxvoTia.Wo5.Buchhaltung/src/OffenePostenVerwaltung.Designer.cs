namespace IxvoTia.Wo5.Buchhaltung
{
    public sealed partial class OffenePostenVerwaltung : global::IxvoTia.OfficeKit.GUIBase.BaseForms.Wo5MasterDetailFiltered, IBankauszugGridAccess
    {
        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            global::IxvoTia.Wo5.GUITools.OKGridBase.SortByColumnInfoProviderSetup sortByColumnInfoProviderSetup1 = new global::IxvoTia.Wo5.GUITools.OKGridBase.SortByColumnInfoProviderSetup();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.DGVMainOffenePosten = new global::IxvoTia.Wo5.GUITools.OKGrid();
            this.GebuchtColumn = new global::IxvoTia.OfficeKit.Krypton.Toolkit.KryptonDataGridViewCheckBoxColumn();
            this.GebuchtDatumColumn = new global::IxvoTia.Wo5.GUITools.OKDateColumn();
            this.OkNavigatorDetail = new global::IxvoTia.Wo5.GUITools.OKNavigator();
            this.PageDetailOffenePosten = new global::IxvoTia.Wo5.GUITools.OKPage();
            this.LPDetailDetailinformationen = new System.Windows.Forms.TableLayoutPanel();
            this.TxtDetailDetailBemKunde = new global::IxvoTia.Wo5.GUITools.OKTextbox();
            this.HDetailDetailBemKunde = new global::IxvoTia.Wo5.GUITools.OKHeader();
            this.HDetailDetailBemAuftrag = new global::IxvoTia.Wo5.GUITools.OKHeader();
            this.TxtDetailDetailBemAuftrag = new global::IxvoTia.Wo5.GUITools.OKTextbox();
            this.Bewertung = new global::IxvoTia.Wo5.GUITools.OKCombobox();
            this.GPDetailMahnungsverlauf = new global::IxvoTia.Wo5.GUITools.OKGroup();
            this.OkDetailButtonBar = new global::IxvoTia.Wo5.GUITools.OKGroup();
            this.BtnPrintDetail = new global::IxvoTia.Wo5.GUITools.OKButton();
            this.CmdPrintDetail = new global::IxvoTia.Wo5.GUITools.OKCommand();
            this.BtnNewDetail = new global::IxvoTia.Wo5.GUITools.OKButton();
            this.CmdNewDetail = new global::IxvoTia.Wo5.GUITools.OKCommand();
            this.BtnDetailsInfo = new System.Windows.Forms.Label();
            this.BtnDeleteDetail = new global::IxvoTia.Wo5.GUITools.OKButton();
            this.CmdDeleteDetail = new global::IxvoTia.Wo5.GUITools.OKCommand();
            this.DGVDetailMahnungsverlauf = new global::IxvoTia.Wo5.GUITools.OKGrid();
            this.PageDetailAutomatischBuchen = new global::IxvoTia.OfficeKit.Krypton.Navigator.KryptonPage();
            this.LPDetailAutomatischBuchen = new System.Windows.Forms.TableLayoutPanel();
            this.PanelDetailAutomatischBuchenBtn = new global::IxvoTia.Wo5.GUITools.OKPanel();
            this.BtnBankauszugZuordnen = new global::IxvoTia.Wo5.GUITools.OKButton();
            this.BtnBankauszugEinlesen = new global::IxvoTia.Wo5.GUITools.OKButton();
            this.PanelDetailAutomatischBuchenDGV = new global::IxvoTia.Wo5.GUITools.OKPanel();
            this.DGVDetailAutomatischBuchen = new global::IxvoTia.Wo5.GUITools.OKGrid();
            this.CmdPdfDetail = new global::IxvoTia.Wo5.GUITools.OKCommand();
            this.RtfDetailKorrespondenz = new global::IxvoTia.Wo5.GUITools.OKRichTextBox();
            this.HDetailKorrespondenz = new global::IxvoTia.Wo5.GUITools.OKHeader();
            this.PanelFuss = new global::IxvoTia.Wo5.GUITools.OKPanel();
            this.LblSumGesamtbetraege = new System.Windows.Forms.Label();
            this.SumGesamtbetraege = new global::IxvoTia.Wo5.GUITools.OKTextboxLight();
            this.LblDatumKontoauszug = new System.Windows.Forms.Label();
            this.DatumBuchung = new global::IxvoTia.Wo5.GUITools.OKDateBox();
            this.LblSumZahlungsbetraege = new System.Windows.Forms.Label();
            this.SumZahlungsbetraege = new global::IxvoTia.Wo5.GUITools.OKTextboxLight();
            this.OkButtonMahnenSplit = new global::IxvoTia.Wo5.GUITools.OKSplitButton();
            this.cmdMahnenSplit = new global::IxvoTia.Wo5.GUITools.OKCommand();
            this.ContextMenuDetail = new global::IxvoTia.Wo5.GUITools.OKContextMenu();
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
            ((System.ComponentModel.ISupportInitialize)(this.DGVMainOffenePosten)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OkNavigatorDetail)).BeginInit();
            this.OkNavigatorDetail.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PageDetailOffenePosten)).BeginInit();
            this.PageDetailOffenePosten.SuspendLayout();
            this.LPDetailDetailinformationen.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.GPDetailMahnungsverlauf)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.GPDetailMahnungsverlauf.Panel)).BeginInit();
            this.GPDetailMahnungsverlauf.Panel.SuspendLayout();
            this.GPDetailMahnungsverlauf.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkDetailButtonBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OkDetailButtonBar.Panel)).BeginInit();
            this.OkDetailButtonBar.Panel.SuspendLayout();
            this.OkDetailButtonBar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGVDetailMahnungsverlauf)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PageDetailAutomatischBuchen)).BeginInit();
            this.PageDetailAutomatischBuchen.SuspendLayout();
            this.LPDetailAutomatischBuchen.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PanelDetailAutomatischBuchenBtn)).BeginInit();
            this.PanelDetailAutomatischBuchenBtn.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PanelDetailAutomatischBuchenDGV)).BeginInit();
            this.PanelDetailAutomatischBuchenDGV.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGVDetailAutomatischBuchen)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelFuss)).BeginInit();
            this.PanelFuss.SuspendLayout();
            this.SuspendLayout();
            // 
            // OkSplitContainerMasterDetail
            // 
            this.OkSplitContainerMasterDetail.Location = new System.Drawing.Point(0, 56);
            this.OkSplitContainerMasterDetail.Panel1.Controls.Add(this.PanelFuss);
            this.OkSplitContainerMasterDetail.Panel1.Controls.Add(this.DGVMainOffenePosten);
            this.OkSplitContainerMasterDetail.Panel2.Controls.Add(this.OkNavigatorDetail);
            this.OkSplitContainerMasterDetail.Size = new System.Drawing.Size(893, 586);
            this.OkSplitContainerMasterDetail.SplitterDistance = 276;
            // 
            // OkNavigatorContent
            // 
            this.OkNavigatorContent.Bar.BarFirstItemInset = 5;
            this.OkNavigatorContent.Bar.ItemMinimumSize = new System.Drawing.Size(20, 33);
            this.OkNavigatorContent.Bar.TabBorderStyle = global::IxvoTia.OfficeKit.Krypton.Toolkit.TabBorderStyle.SquareEqualSmall;
            this.OkNavigatorContent.Bar.TabStyle = global::IxvoTia.OfficeKit.Krypton.Toolkit.TabStyle.DockEnabled;
            this.OkNavigatorContent.Button.ButtonDisplayLogic = global::IxvoTia.OfficeKit.Krypton.Navigator.ButtonDisplayLogic.None;
            this.OkNavigatorContent.Button.CloseButtonAction = global::IxvoTia.OfficeKit.Krypton.Navigator.CloseButtonAction.None;
            this.OkNavigatorContent.Button.CloseButtonDisplay = global::IxvoTia.OfficeKit.Krypton.Navigator.ButtonDisplay.Hide;
            this.OkNavigatorContent.Size = new System.Drawing.Size(901, 33);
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
            this.OkSearchBarMaster.Location = new System.Drawing.Point(0, 0);
            this.OkSearchBarMaster.Size = new System.Drawing.Size(544, 55);
            // 
            // OkPreselectBarMaster
            // 
            this.OkPreselectBarMaster.Location = new System.Drawing.Point(544, 0);
            this.OkPreselectBarMaster.PreselectChanged += new System.EventHandler(this.OkPreselectBarMaster_ApplyPreselect);
            this.OkPreselectBarMaster.ApplyPreselect += new global::IxvoTia.Wo5.GUITools.OKCombobox.EditButtonClickHandler(this.OkPreselectBarMaster_ApplyPreselect);
            // 
            // BorderSearchPreselectBottom
            // 
            this.BorderSearchPreselectBottom.Location = new System.Drawing.Point(0, 55);
            this.BorderSearchPreselectBottom.StateCommon.Color1 = System.Drawing.Color.Silver;
            this.BorderSearchPreselectBottom.StateCommon.ColorStyle = global::IxvoTia.OfficeKit.Krypton.Toolkit.PaletteColorStyle.Solid;
            // 
            // Wo5StatusBarMain
            // 
            this.Wo5StatusBarMain.Location = new System.Drawing.Point(0, 705);
            // 
            // okHeaderGroupMain
            // 
            this.OkHeaderGroupMain.Size = new System.Drawing.Size(1008, 681);
            this.OkHeaderGroupMain.StateCommon.Back.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(237)))), ((int)(((byte)(237)))));
            this.OkHeaderGroupMain.StateCommon.Back.ColorStyle = global::IxvoTia.OfficeKit.Krypton.Toolkit.PaletteColorStyle.Solid;
            this.OkHeaderGroupMain.StateCommon.Border.DrawBorders = global::IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.None;
            this.OkHeaderGroupMain.StateCommon.Border.Width = 1;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Border.DrawBorders = global::IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.None;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Border.Width = 1;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.LongText.Color1 = System.Drawing.Color.WhiteSmoke;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.LongText.ColorStyle = global::IxvoTia.OfficeKit.Krypton.Toolkit.PaletteColorStyle.Solid;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.Padding = new System.Windows.Forms.Padding(-1, 7, -1, 5);
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.ShortText.Color1 = System.Drawing.Color.White;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.ShortText.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F);
            this.OkHeaderGroupMain.StateNormal.Border.DrawBorders = global::IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.None;
            this.OkHeaderGroupMain.StateNormal.HeaderPrimary.Border.DrawBorders = global::IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.None;
            this.OkHeaderGroupMain.ValuesPrimary.Description = "12.02.2008";
            this.OkHeaderGroupMain.ValuesPrimary.Heading = "... PluginTitle";
            this.OkHeaderGroupMain.ValuesPrimary.Image = null;
            this.OkHeaderGroupMain.ValuesSecondary.Heading = "";
            // 
            // okBorderEdgeButtonBar
            // 
            this.OkBorderEdgeButtonBar.Size = new System.Drawing.Size(1, 642);
            // 
            // okPanelButtonBar
            // 
            this.OkPanelButtonBar.Controls.Add(this.OkButtonMahnenSplit);
            this.OkPanelButtonBar.Size = new System.Drawing.Size(110, 642);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OkButtonExport, 0);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OkButtonSendSplit, 0);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OkButtonMahnenSplit, 0);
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
            // okButtonSettings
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
            // DGVMainOffenePosten
            // 
            this.DGVMainOffenePosten.AllowUserToAddRows = false;
            this.DGVMainOffenePosten.AllowUserToOrderColumns = true;
            this.DGVMainOffenePosten.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGVMainOffenePosten.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.GebuchtColumn,
            this.GebuchtDatumColumn});
            this.DGVMainOffenePosten.DrawInfoNoData = false;
            this.DGVMainOffenePosten.HScrollValue = 0;
            this.DGVMainOffenePosten.Location = new System.Drawing.Point(35, 23);
            this.DGVMainOffenePosten.Name = "DGVMainOffenePosten";
            this.DGVMainOffenePosten.NonSortableMode = false;
            this.DGVMainOffenePosten.PluginStyle = null;
            this.DGVMainOffenePosten.RowHeadersWidth = 20;
            this.DGVMainOffenePosten.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.DGVMainOffenePosten.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGVMainOffenePosten.Size = new System.Drawing.Size(216, 72);
            sortByColumnInfoProviderSetup1.Provider = this.OkButtonSortSplit;
            this.DGVMainOffenePosten.SortInfoProviders.Add(sortByColumnInfoProviderSetup1);
            this.DGVMainOffenePosten.TabIndex = 6;
            this.DGVMainOffenePosten.VirtualMode = true;
            this.DGVMainOffenePosten.VScrollValue = 0;
            this.DGVMainOffenePosten.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.DGVMainOffenePosten_CellValueNeeded);
            this.DGVMainOffenePosten.CellValuePushed += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.DGVMainOffenePosten_CellValuePushed);
            // 
            // GebuchtColumn
            // 
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.NullValue = false;
            this.GebuchtColumn.DefaultCellStyle = dataGridViewCellStyle1;
            this.GebuchtColumn.FalseValue = null;
            this.GebuchtColumn.HeaderText = "Gebucht";
            this.GebuchtColumn.IndeterminateValue = null;
            this.GebuchtColumn.Name = "GebuchtColumn";
            this.GebuchtColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.GebuchtColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.GebuchtColumn.TrueValue = null;
            this.GebuchtColumn.Width = 50;
            // 
            // GebuchtDatumColumn
            // 
            this.GebuchtDatumColumn.HeaderText = "Datum Buchung";
            this.GebuchtDatumColumn.Name = "GebuchtDatumColumn";
            this.GebuchtDatumColumn.ReferenceDate = new global::System.DateTime(((long)(0)));
            // 
            // OkNavigatorDetail
            // 
            this.OkNavigatorDetail.Bar.TabBorderStyle = global::IxvoTia.OfficeKit.Krypton.Toolkit.TabBorderStyle.SquareEqualSmall;
            this.OkNavigatorDetail.Bar.TabStyle = global::IxvoTia.OfficeKit.Krypton.Toolkit.TabStyle.DockAutoHidden;
            this.OkNavigatorDetail.Button.ButtonDisplayLogic = global::IxvoTia.OfficeKit.Krypton.Navigator.ButtonDisplayLogic.None;
            this.OkNavigatorDetail.Button.CloseButtonAction = global::IxvoTia.OfficeKit.Krypton.Navigator.CloseButtonAction.None;
            this.OkNavigatorDetail.Button.CloseButtonDisplay = global::IxvoTia.OfficeKit.Krypton.Navigator.ButtonDisplay.Hide;
            this.OkNavigatorDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.OkNavigatorDetail.Group.GroupBackStyle = global::IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.ControlClient;
            this.OkNavigatorDetail.Group.GroupBorderStyle = global::IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBorderStyle.ControlClient;
            this.OkNavigatorDetail.Location = new System.Drawing.Point(10, 10);
            this.OkNavigatorDetail.Name = "OkNavigatorDetail";
            this.OkNavigatorDetail.PageBackStyle = global::IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.ControlClient;
            this.OkNavigatorDetail.Pages.AddRange(new global::IxvoTia.OfficeKit.Krypton.Navigator.KryptonPage[] {
            this.PageDetailOffenePosten,
            this.PageDetailAutomatischBuchen});
            this.OkNavigatorDetail.PCS = null;
            this.OkNavigatorDetail.Size = new System.Drawing.Size(873, 283);
            this.OkNavigatorDetail.TabIndex = 3;
            this.OkNavigatorDetail.Text = "okNavigator1";
            // 
            // PageDetailOffenePosten
            // 
            this.PageDetailOffenePosten.Controls.Add(this.LPDetailDetailinformationen);
            this.PageDetailOffenePosten.MinimumSize = new System.Drawing.Size(50, 50);
            this.PageDetailOffenePosten.Name = PageDetailOffenePosten_Name;
            this.PageDetailOffenePosten.Padding = new System.Windows.Forms.Padding(0, 15, 0, 0);
            this.PageDetailOffenePosten.Size = new System.Drawing.Size(871, 257);
            this.PageDetailOffenePosten.Text = "Detailinformationen";
            this.PageDetailOffenePosten.TextDescription = "";
            this.PageDetailOffenePosten.TextTitle = "";
            this.PageDetailOffenePosten.ToolTipTitle = "Page ToolTip";
            this.PageDetailOffenePosten.UniqueName = "42EEE3C54292461542EEE3C542924615";
            this.PageDetailOffenePosten.Visible = false;
            // 
            // LPDetailDetailinformationen
            // 
            this.LPDetailDetailinformationen.BackColor = System.Drawing.Color.WhiteSmoke;
            this.LPDetailDetailinformationen.ColumnCount = 2;
            this.LPDetailDetailinformationen.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 60F));
            this.LPDetailDetailinformationen.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 40F));
            this.LPDetailDetailinformationen.Controls.Add(this.TxtDetailDetailBemKunde, 1, 3);
            this.LPDetailDetailinformationen.Controls.Add(this.HDetailDetailBemKunde, 1, 2);
            this.LPDetailDetailinformationen.Controls.Add(this.HDetailDetailBemAuftrag, 1, 0);
            this.LPDetailDetailinformationen.Controls.Add(this.TxtDetailDetailBemAuftrag, 1, 1);
            this.LPDetailDetailinformationen.Controls.Add(this.Bewertung, 1, 4);
            this.LPDetailDetailinformationen.Controls.Add(this.GPDetailMahnungsverlauf, 0, 0);
            this.LPDetailDetailinformationen.Dock = System.Windows.Forms.DockStyle.Fill;
            this.LPDetailDetailinformationen.Location = new System.Drawing.Point(0, 15);
            this.LPDetailDetailinformationen.Name = "LPDetailDetailinformationen";
            this.LPDetailDetailinformationen.RowCount = 5;
            this.LPDetailDetailinformationen.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.LPDetailDetailinformationen.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.LPDetailDetailinformationen.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.LPDetailDetailinformationen.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.LPDetailDetailinformationen.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.LPDetailDetailinformationen.Size = new System.Drawing.Size(871, 242);
            this.LPDetailDetailinformationen.TabIndex = 1;
            // 
            // TxtDetailDetailBemKunde
            // 
            this.TxtDetailDetailBemKunde.AcceptsTab = true;
            this.TxtDetailDetailBemKunde.Chars_Allowed = "";
            this.TxtDetailDetailBemKunde.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TxtDetailDetailBemKunde.Location = new System.Drawing.Point(537, 137);
            this.TxtDetailDetailBemKunde.Margin = new System.Windows.Forms.Padding(15, 0, 15, 5);
            this.TxtDetailDetailBemKunde.MarkTextOnEnter = true;
            this.TxtDetailDetailBemKunde.Multiline = true;
            this.TxtDetailDetailBemKunde.Name = "TxtDetailDetailBemKunde";
            this.TxtDetailDetailBemKunde.PCS = null;
            this.TxtDetailDetailBemKunde.ProvidedInfo = "";
            this.TxtDetailDetailBemKunde.Size = new System.Drawing.Size(319, 70);
            this.TxtDetailDetailBemKunde.TabIndex = 11;
            this.TxtDetailDetailBemKunde.TabOnEnterKey = true;
            // 
            // HDetailDetailBemKunde
            // 
            this.HDetailDetailBemKunde.Dock = System.Windows.Forms.DockStyle.Fill;
            this.HDetailDetailBemKunde.HeaderStyle = global::IxvoTia.OfficeKit.Krypton.Toolkit.HeaderStyle.Form;
            this.HDetailDetailBemKunde.Location = new System.Drawing.Point(537, 106);
            this.HDetailDetailBemKunde.Margin = new System.Windows.Forms.Padding(15, 0, 15, 0);
            this.HDetailDetailBemKunde.Name = "HDetailDetailBemKunde";
            this.HDetailDetailBemKunde.Size = new System.Drawing.Size(319, 31);
            this.HDetailDetailBemKunde.TabIndex = 10;
            this.HDetailDetailBemKunde.Values.Description = "";
            this.HDetailDetailBemKunde.Values.Heading = "Kunde (Bemerkung, Bewertung)";
            this.HDetailDetailBemKunde.Values.Image = null;
            // 
            // HDetailDetailBemAuftrag
            // 
            this.HDetailDetailBemAuftrag.Dock = System.Windows.Forms.DockStyle.Fill;
            this.HDetailDetailBemAuftrag.HeaderStyle = global::IxvoTia.OfficeKit.Krypton.Toolkit.HeaderStyle.Form;
            this.HDetailDetailBemAuftrag.Location = new System.Drawing.Point(537, 0);
            this.HDetailDetailBemAuftrag.Margin = new System.Windows.Forms.Padding(15, 0, 15, 0);
            this.HDetailDetailBemAuftrag.Name = "HDetailDetailBemAuftrag";
            this.HDetailDetailBemAuftrag.Size = new System.Drawing.Size(319, 31);
            this.HDetailDetailBemAuftrag.TabIndex = 9;
            this.HDetailDetailBemAuftrag.Values.Description = "";
            this.HDetailDetailBemAuftrag.Values.Heading = "Auftrag (Bemerkung)";
            this.HDetailDetailBemAuftrag.Values.Image = null;
            // 
            // TxtDetailDetailBemAuftrag
            // 
            this.TxtDetailDetailBemAuftrag.AcceptsTab = true;
            this.TxtDetailDetailBemAuftrag.Chars_Allowed = "";
            this.TxtDetailDetailBemAuftrag.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TxtDetailDetailBemAuftrag.Location = new System.Drawing.Point(537, 31);
            this.TxtDetailDetailBemAuftrag.Margin = new System.Windows.Forms.Padding(15, 0, 15, 15);
            this.TxtDetailDetailBemAuftrag.MarkTextOnEnter = true;
            this.TxtDetailDetailBemAuftrag.Multiline = true;
            this.TxtDetailDetailBemAuftrag.Name = "TxtDetailDetailBemAuftrag";
            this.TxtDetailDetailBemAuftrag.PCS = null;
            this.TxtDetailDetailBemAuftrag.ProvidedInfo = "";
            this.TxtDetailDetailBemAuftrag.Size = new System.Drawing.Size(319, 60);
            this.TxtDetailDetailBemAuftrag.TabIndex = 8;
            this.TxtDetailDetailBemAuftrag.TabOnEnterKey = true;
            // 
            // Bewertung
            // 
            this.Bewertung.AlwaysActive = false;
            this.Bewertung.Dock = System.Windows.Forms.DockStyle.Left;
            this.Bewertung.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Bewertung.DropDownWidth = 145;
            this.Bewertung.FormattingEnabled = false;
            this.Bewertung.Location = new System.Drawing.Point(537, 212);
            this.Bewertung.Margin = new System.Windows.Forms.Padding(15, 0, 15, 15);
            this.Bewertung.MarkTextOnEnter = true;
            this.Bewertung.Name = "Bewertung";
            this.Bewertung.PCS = null;
            this.Bewertung.ProvidedInfo = "";
            this.Bewertung.ShowEditButton = false;
            this.Bewertung.Size = new System.Drawing.Size(146, 21);
            this.Bewertung.TabIndex = 12;
            this.Bewertung.TabOnEnterKey = true;
            // 
            // GPDetailMahnungsverlauf
            // 
            this.GPDetailMahnungsverlauf.Dock = System.Windows.Forms.DockStyle.Fill;
            this.GPDetailMahnungsverlauf.GroupBackStyle = global::IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.ControlLowProfile;
            this.GPDetailMahnungsverlauf.GroupBorderStyle = global::IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBorderStyle.ControlLowProfile;
            this.GPDetailMahnungsverlauf.Location = new System.Drawing.Point(0, 0);
            this.GPDetailMahnungsverlauf.Margin = new System.Windows.Forms.Padding(0, 0, 0, 11);
            this.GPDetailMahnungsverlauf.Name = "GPDetailMahnungsverlauf";
            // 
            // GPDetailMahnungsverlauf.Panel
            // 
            this.GPDetailMahnungsverlauf.Panel.Controls.Add(this.OkDetailButtonBar);
            this.GPDetailMahnungsverlauf.Panel.Controls.Add(this.DGVDetailMahnungsverlauf);
            this.LPDetailDetailinformationen.SetRowSpan(this.GPDetailMahnungsverlauf, 5);
            this.GPDetailMahnungsverlauf.Size = new System.Drawing.Size(522, 231);
            this.GPDetailMahnungsverlauf.StateNormal.Border.DrawBorders = global::IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Top | global::IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Bottom | global::IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Right;
            this.GPDetailMahnungsverlauf.TabIndex = 13;
            // 
            // OkDetailButtonBar
            // 
            this.OkDetailButtonBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.OkDetailButtonBar.GroupBorderStyle = global::IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBorderStyle.ControlClient;
            this.OkDetailButtonBar.Location = new System.Drawing.Point(0, 196);
            this.OkDetailButtonBar.Name = "OkDetailButtonBar";
            // 
            // OkDetailButtonBar.Panel
            // 
            this.OkDetailButtonBar.Panel.Controls.Add(this.BtnPrintDetail);
            this.OkDetailButtonBar.Panel.Controls.Add(this.BtnNewDetail);
            this.OkDetailButtonBar.Panel.Controls.Add(this.BtnDetailsInfo);
            this.OkDetailButtonBar.Panel.Controls.Add(this.BtnDeleteDetail);
            this.OkDetailButtonBar.Size = new System.Drawing.Size(521, 33);
            this.OkDetailButtonBar.StateNormal.Border.DrawBorders = global::IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.None;
            this.OkDetailButtonBar.TabIndex = 7;
            // 
            // BtnPrintDetail
            // 
            this.BtnPrintDetail.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.BtnPrintDetail.ButtonStyle = global::IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.StandaloneForm;
            this.BtnPrintDetail.Enabled = false;
            this.BtnPrintDetail.KryptonCommand = this.CmdPrintDetail;
            this.BtnPrintDetail.Location = new System.Drawing.Point(432, 4);
            this.BtnPrintDetail.Name = "BtnPrintDetail";
            this.BtnPrintDetail.Size = new System.Drawing.Size(24, 24);
            this.BtnPrintDetail.TabIndex = 5;
            this.BtnPrintDetail.TabStop = false;
            this.BtnPrintDetail.Values.Text = "okButton1";
            // 
            // CmdPrintDetail
            // 
            this.CmdPrintDetail.ActiveForAutomaticMenuGeneration = true;
            this.CmdPrintDetail.ExtraText = "";
            this.CmdPrintDetail.ImageLarge = null;
            this.CmdPrintDetail.ImageSmall = global::IxvoTia.Wo5.Buchhaltung.Properties.Resources.Print_16;
            this.CmdPrintDetail.ShortcutKeyDisplayString = "";
            this.CmdPrintDetail.ShortcutKeys = global::System.Windows.Forms.Keys.None;
            this.CmdPrintDetail.Text = "okCommand1";
            this.CmdPrintDetail.TextLine1 = "";
            this.CmdPrintDetail.TextLine2 = "";
            // 
            // BtnNewDetail
            // 
            this.BtnNewDetail.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.BtnNewDetail.ButtonStyle = global::IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.StandaloneForm;
            this.BtnNewDetail.Enabled = false;
            this.BtnNewDetail.KryptonCommand = this.CmdNewDetail;
            this.BtnNewDetail.Location = new System.Drawing.Point(463, 4);
            this.BtnNewDetail.Name = "BtnNewDetail";
            this.BtnNewDetail.Size = new System.Drawing.Size(24, 24);
            this.BtnNewDetail.TabIndex = 5;
            this.BtnNewDetail.TabStop = false;
            this.BtnNewDetail.Values.Text = "okButton1";
            // 
            // CmdNewDetail
            // 
            this.CmdNewDetail.ActiveForAutomaticMenuGeneration = true;
            this.CmdNewDetail.ExtraText = "";
            this.CmdNewDetail.ImageLarge = null;
            this.CmdNewDetail.ImageSmall = global::IxvoTia.Wo5.Buchhaltung.Properties.Resources.Add_16;
            this.CmdNewDetail.ShortcutKeyDisplayString = "";
            this.CmdNewDetail.ShortcutKeys = global::System.Windows.Forms.Keys.None;
            this.CmdNewDetail.Text = "";
            this.CmdNewDetail.TextLine1 = "";
            this.CmdNewDetail.TextLine2 = "";
            // 
            // BtnDetailsInfo
            // 
            this.BtnDetailsInfo.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.BtnDetailsInfo.AutoSize = true;
            this.BtnDetailsInfo.BackColor = System.Drawing.Color.Transparent;
            this.BtnDetailsInfo.Location = new System.Drawing.Point(321, 11);
            this.BtnDetailsInfo.Name = "BtnDetailsInfo";
            this.BtnDetailsInfo.Size = new System.Drawing.Size(99, 13);
            this.BtnDetailsInfo.TabIndex = 4;
            this.BtnDetailsInfo.Text = "Mahnungsvorgang:";
            this.BtnDetailsInfo.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // BtnDeleteDetail
            // 
            this.BtnDeleteDetail.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.BtnDeleteDetail.ButtonStyle = global::IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.StandaloneForm;
            this.BtnDeleteDetail.KryptonCommand = this.CmdDeleteDetail;
            this.BtnDeleteDetail.Location = new System.Drawing.Point(493, 4);
            this.BtnDeleteDetail.Name = "BtnDeleteDetail";
            this.BtnDeleteDetail.Size = new System.Drawing.Size(24, 24);
            this.BtnDeleteDetail.TabIndex = 2;
            this.BtnDeleteDetail.TabStop = false;
            this.BtnDeleteDetail.Values.Text = "okButton1";
            // 
            // CmdDeleteDetail
            // 
            this.CmdDeleteDetail.ActiveForAutomaticMenuGeneration = true;
            this.CmdDeleteDetail.ExtraText = "";
            this.CmdDeleteDetail.ImageLarge = null;
            this.CmdDeleteDetail.ImageSmall = global::IxvoTia.Wo5.Buchhaltung.Properties.Resources.Delete_16;
            this.CmdDeleteDetail.ShortcutKeyDisplayString = "";
            this.CmdDeleteDetail.ShortcutKeys = global::System.Windows.Forms.Keys.None;
            this.CmdDeleteDetail.Text = "";
            this.CmdDeleteDetail.TextLine1 = "";
            this.CmdDeleteDetail.TextLine2 = "";
            // 
            // DGVDetailMahnungsverlauf
            // 
            this.DGVDetailMahnungsverlauf.AllowUserToAddRows = false;
            this.DGVDetailMahnungsverlauf.AllowUserToOrderColumns = true;
            this.DGVDetailMahnungsverlauf.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGVDetailMahnungsverlauf.Dock = System.Windows.Forms.DockStyle.Top;
            this.DGVDetailMahnungsverlauf.DrawInfoNoData = false;
            this.DGVDetailMahnungsverlauf.HScrollValue = 0;
            this.DGVDetailMahnungsverlauf.Location = new System.Drawing.Point(0, 0);
            this.DGVDetailMahnungsverlauf.Margin = new System.Windows.Forms.Padding(0);
            this.DGVDetailMahnungsverlauf.Name = "DGVDetailMahnungsverlauf";
            this.DGVDetailMahnungsverlauf.NonSortableMode = false;
            this.DGVDetailMahnungsverlauf.PluginStyle = null;
            this.DGVDetailMahnungsverlauf.RowHeadersWidth = 20;
            this.DGVDetailMahnungsverlauf.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.DGVDetailMahnungsverlauf.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGVDetailMahnungsverlauf.Size = new System.Drawing.Size(521, 151);
            this.DGVDetailMahnungsverlauf.TabIndex = 6;
            this.DGVDetailMahnungsverlauf.VScrollValue = 0;
            // 
            // PageDetailAutomatischBuchen
            // 
            this.PageDetailAutomatischBuchen.Controls.Add(this.LPDetailAutomatischBuchen);
            this.PageDetailAutomatischBuchen.MinimumSize = new System.Drawing.Size(50, 50);
            this.PageDetailAutomatischBuchen.Name = PageDetailAutomatischBuchen_Name;
            this.PageDetailAutomatischBuchen.Padding = new System.Windows.Forms.Padding(0, 15, 0, 0);
            this.PageDetailAutomatischBuchen.Size = new System.Drawing.Size(871, 257);
            this.PageDetailAutomatischBuchen.Text = "Automatisch buchen";
            this.PageDetailAutomatischBuchen.TextDescription = "";
            this.PageDetailAutomatischBuchen.TextTitle = "";
            this.PageDetailAutomatischBuchen.ToolTipTitle = "Page ToolTip";
            this.PageDetailAutomatischBuchen.UniqueName = "3FFDEDCBA4F541A13FFDEDCBA4F541A1";
            this.PageDetailAutomatischBuchen.Visible = false;
            // 
            // LPDetailAutomatischBuchen
            // 
            this.LPDetailAutomatischBuchen.BackColor = System.Drawing.Color.WhiteSmoke;
            this.LPDetailAutomatischBuchen.ColumnCount = 2;
            this.LPDetailAutomatischBuchen.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.LPDetailAutomatischBuchen.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 150F));
            this.LPDetailAutomatischBuchen.Controls.Add(this.PanelDetailAutomatischBuchenBtn, 1, 0);
            this.LPDetailAutomatischBuchen.Controls.Add(this.PanelDetailAutomatischBuchenDGV, 0, 0);
            this.LPDetailAutomatischBuchen.Dock = System.Windows.Forms.DockStyle.Fill;
            this.LPDetailAutomatischBuchen.Location = new System.Drawing.Point(0, 15);
            this.LPDetailAutomatischBuchen.Name = "LPDetailAutomatischBuchen";
            this.LPDetailAutomatischBuchen.RowCount = 2;
            this.LPDetailAutomatischBuchen.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.LPDetailAutomatischBuchen.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.LPDetailAutomatischBuchen.Size = new System.Drawing.Size(871, 242);
            this.LPDetailAutomatischBuchen.TabIndex = 0;
            // 
            // PanelDetailAutomatischBuchenBtn
            // 
            this.PanelDetailAutomatischBuchenBtn.Controls.Add(this.BtnBankauszugZuordnen);
            this.PanelDetailAutomatischBuchenBtn.Controls.Add(this.BtnBankauszugEinlesen);
            this.PanelDetailAutomatischBuchenBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PanelDetailAutomatischBuchenBtn.Location = new System.Drawing.Point(724, 3);
            this.PanelDetailAutomatischBuchenBtn.Name = "PanelDetailAutomatischBuchenBtn";
            this.PanelDetailAutomatischBuchenBtn.Size = new System.Drawing.Size(144, 216);
            this.PanelDetailAutomatischBuchenBtn.StateCommon.Color1 = System.Drawing.Color.WhiteSmoke;
            this.PanelDetailAutomatischBuchenBtn.TabIndex = 8;
            // 
            // BtnBankauszugZuordnen
            // 
            this.BtnBankauszugZuordnen.Location = new System.Drawing.Point(11, 48);
            this.BtnBankauszugZuordnen.Name = "BtnBankauszugZuordnen";
            this.BtnBankauszugZuordnen.Size = new System.Drawing.Size(120, 30);
            this.BtnBankauszugZuordnen.TabIndex = 1;
            this.BtnBankauszugZuordnen.Values.Text = "Zuordnen";
            this.BtnBankauszugZuordnen.Visible = false;
            // 
            // BtnBankauszugEinlesen
            // 
            this.BtnBankauszugEinlesen.Location = new System.Drawing.Point(11, 12);
            this.BtnBankauszugEinlesen.Name = "BtnBankauszugEinlesen";
            this.BtnBankauszugEinlesen.Size = new System.Drawing.Size(120, 30);
            this.BtnBankauszugEinlesen.TabIndex = 0;
            this.BtnBankauszugEinlesen.Values.Text = "Auszug einlesen";
            // 
            // PanelDetailAutomatischBuchenDGV
            // 
            this.PanelDetailAutomatischBuchenDGV.Controls.Add(this.DGVDetailAutomatischBuchen);
            this.PanelDetailAutomatischBuchenDGV.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PanelDetailAutomatischBuchenDGV.Location = new System.Drawing.Point(3, 3);
            this.PanelDetailAutomatischBuchenDGV.Name = "PanelDetailAutomatischBuchenDGV";
            this.PanelDetailAutomatischBuchenDGV.Size = new System.Drawing.Size(715, 216);
            this.PanelDetailAutomatischBuchenDGV.TabIndex = 9;
            // 
            // DGVDetailAutomatischBuchen
            // 
            this.DGVDetailAutomatischBuchen.AllowUserToAddRows = false;
            this.DGVDetailAutomatischBuchen.AllowUserToOrderColumns = true;
            this.DGVDetailAutomatischBuchen.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGVDetailAutomatischBuchen.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DGVDetailAutomatischBuchen.DrawInfoNoData = false;
            this.DGVDetailAutomatischBuchen.HScrollValue = 0;
            this.DGVDetailAutomatischBuchen.Location = new System.Drawing.Point(0, 0);
            this.DGVDetailAutomatischBuchen.Margin = new System.Windows.Forms.Padding(0);
            this.DGVDetailAutomatischBuchen.Name = "DGVDetailAutomatischBuchen";
            this.DGVDetailAutomatischBuchen.NonSortableMode = false;
            this.DGVDetailAutomatischBuchen.PluginStyle = null;
            this.DGVDetailAutomatischBuchen.RowHeadersWidth = 20;
            this.DGVDetailAutomatischBuchen.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.DGVDetailAutomatischBuchen.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGVDetailAutomatischBuchen.Size = new System.Drawing.Size(715, 216);
            this.DGVDetailAutomatischBuchen.StateCommon.BackStyle = global::IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.GridBackgroundList;
            this.DGVDetailAutomatischBuchen.StateCommon.HeaderRow.Back.Color1 = System.Drawing.Color.Blue;
            this.DGVDetailAutomatischBuchen.TabIndex = 7;
            this.DGVDetailAutomatischBuchen.VScrollValue = 0;
            // 
            // CmdPdfDetail
            // 
            this.CmdPdfDetail.ActiveForAutomaticMenuGeneration = true;
            this.CmdPdfDetail.ExtraText = "";
            this.CmdPdfDetail.ImageLarge = null;
            this.CmdPdfDetail.ImageSmall = global::IxvoTia.Wo5.Buchhaltung.Properties.Resources.Pdf_16;
            this.CmdPdfDetail.ShortcutKeyDisplayString = "";
            this.CmdPdfDetail.ShortcutKeys = global::System.Windows.Forms.Keys.None;
            this.CmdPdfDetail.Text = "okCommand1";
            this.CmdPdfDetail.TextLine1 = "";
            this.CmdPdfDetail.TextLine2 = "";
            // 
            // RtfDetailKorrespondenz
            // 
            this.RtfDetailKorrespondenz.AcceptsTab = true;
            this.RtfDetailKorrespondenz.Dock = System.Windows.Forms.DockStyle.Fill;
            this.RtfDetailKorrespondenz.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.RtfDetailKorrespondenz.ForeColor = System.Drawing.Color.Black;
            this.RtfDetailKorrespondenz.InputControlStyle = global::IxvoTia.OfficeKit.Krypton.Toolkit.InputControlStyle.Custom1;
            this.RtfDetailKorrespondenz.Location = new System.Drawing.Point(15, 20);
            this.RtfDetailKorrespondenz.Margin = new System.Windows.Forms.Padding(15, 0, 15, 15);
            this.RtfDetailKorrespondenz.Name = "RtfDetailKorrespondenz";
            this.RtfDetailKorrespondenz.ReadOnly = true;
            this.RtfDetailKorrespondenz.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Both;
            this.RtfDetailKorrespondenz.Size = new System.Drawing.Size(170, 65);
            this.RtfDetailKorrespondenz.StateCommon.Content.Color1 = System.Drawing.Color.Black;
            this.RtfDetailKorrespondenz.StateCommon.Content.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.RtfDetailKorrespondenz.TabIndex = 11;
            this.RtfDetailKorrespondenz.Text = "";
            // 
            // HDetailKorrespondenz
            // 
            this.HDetailKorrespondenz.Dock = System.Windows.Forms.DockStyle.Fill;
            this.HDetailKorrespondenz.HeaderStyle = global::IxvoTia.OfficeKit.Krypton.Toolkit.HeaderStyle.Form;
            this.HDetailKorrespondenz.Location = new System.Drawing.Point(15, 0);
            this.HDetailKorrespondenz.Margin = new System.Windows.Forms.Padding(15, 0, 15, 0);
            this.HDetailKorrespondenz.Name = "HDetailKorrespondenz";
            this.HDetailKorrespondenz.Size = new System.Drawing.Size(855, 26);
            this.HDetailKorrespondenz.TabIndex = 10;
            this.HDetailKorrespondenz.Values.Description = "";
            this.HDetailKorrespondenz.Values.Heading = "Text";
            this.HDetailKorrespondenz.Values.Image = null;
            // 
            // PanelFuss
            // 
            this.PanelFuss.Controls.Add(this.LblSumGesamtbetraege);
            this.PanelFuss.Controls.Add(this.SumGesamtbetraege);
            this.PanelFuss.Controls.Add(this.LblDatumKontoauszug);
            this.PanelFuss.Controls.Add(this.DatumBuchung);
            this.PanelFuss.Controls.Add(this.LblSumZahlungsbetraege);
            this.PanelFuss.Controls.Add(this.SumZahlungsbetraege);
            this.PanelFuss.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.PanelFuss.Location = new System.Drawing.Point(0, 235);
            this.PanelFuss.Name = "PanelFuss";
            this.PanelFuss.Size = new System.Drawing.Size(893, 41);
            this.PanelFuss.StateNormal.Color1 = System.Drawing.Color.Gainsboro;
            this.PanelFuss.StateNormal.Color2 = System.Drawing.Color.Silver;
            this.PanelFuss.StateNormal.ColorStyle = global::IxvoTia.OfficeKit.Krypton.Toolkit.PaletteColorStyle.Switch90;
            this.PanelFuss.TabIndex = 7;
            // 
            // LblSumGesamtbetraege
            // 
            this.LblSumGesamtbetraege.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.LblSumGesamtbetraege.BackColor = System.Drawing.Color.Transparent;
            this.LblSumGesamtbetraege.Location = new System.Drawing.Point(251, 12);
            this.LblSumGesamtbetraege.Name = "LblSumGesamtbetraege";
            this.LblSumGesamtbetraege.Size = new System.Drawing.Size(156, 19);
            this.LblSumGesamtbetraege.TabIndex = 137;
            this.LblSumGesamtbetraege.Text = "Summe Gesamtbeträge:";
            this.LblSumGesamtbetraege.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // SumGesamtbetraege
            // 
            this.SumGesamtbetraege.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.SumGesamtbetraege.Chars_Allowed = "";
            this.SumGesamtbetraege.Location = new System.Drawing.Point(413, 11);
            this.SumGesamtbetraege.MarkTextOnEnter = true;
            this.SumGesamtbetraege.Name = "SumGesamtbetraege";
            this.SumGesamtbetraege.PCS = null;
            this.SumGesamtbetraege.ProvidedInfo = "";
            this.SumGesamtbetraege.Size = new System.Drawing.Size(156, 23);
            this.SumGesamtbetraege.TabIndex = 136;
            this.SumGesamtbetraege.TabOnEnterKey = true;
            this.SumGesamtbetraege.TextAlign = global::System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // LblDatumKontoauszug
            // 
            this.LblDatumKontoauszug.BackColor = System.Drawing.Color.Transparent;
            this.LblDatumKontoauszug.Location = new System.Drawing.Point(12, 11);
            this.LblDatumKontoauszug.Name = "LblDatumKontoauszug";
            this.LblDatumKontoauszug.Size = new System.Drawing.Size(117, 19);
            this.LblDatumKontoauszug.TabIndex = 135;
            this.LblDatumKontoauszug.Text = "Datum Kontoauszug:";
            this.LblDatumKontoauszug.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // DatumBuchung
            // 
            this.DatumBuchung.Chars_Allowed = "";
            this.DatumBuchung.Date = null;
            this.DatumBuchung.Location = new System.Drawing.Point(135, 11);
            this.DatumBuchung.MarkTextOnEnter = true;
            this.DatumBuchung.Name = "DatumBuchung";
            this.DatumBuchung.PCS = null;
            this.DatumBuchung.ProvidedInfo = "";
            this.DatumBuchung.Size = new System.Drawing.Size(100, 23);
            this.DatumBuchung.TabIndex = 134;
            this.DatumBuchung.TabOnEnterKey = true;
            // 
            // LblSumZahlungsbetraege
            // 
            this.LblSumZahlungsbetraege.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.LblSumZahlungsbetraege.BackColor = System.Drawing.Color.Transparent;
            this.LblSumZahlungsbetraege.Location = new System.Drawing.Point(565, 12);
            this.LblSumZahlungsbetraege.Name = "LblSumZahlungsbetraege";
            this.LblSumZahlungsbetraege.Size = new System.Drawing.Size(156, 19);
            this.LblSumZahlungsbetraege.TabIndex = 133;
            this.LblSumZahlungsbetraege.Text = "Summe Zahlungsbeträge:";
            this.LblSumZahlungsbetraege.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // SumZahlungsbetraege
            // 
            this.SumZahlungsbetraege.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.SumZahlungsbetraege.Chars_Allowed = "";
            this.SumZahlungsbetraege.Location = new System.Drawing.Point(727, 11);
            this.SumZahlungsbetraege.MarkTextOnEnter = true;
            this.SumZahlungsbetraege.Name = "SumZahlungsbetraege";
            this.SumZahlungsbetraege.PCS = null;
            this.SumZahlungsbetraege.ProvidedInfo = "";
            this.SumZahlungsbetraege.Size = new System.Drawing.Size(156, 23);
            this.SumZahlungsbetraege.TabIndex = 132;
            this.SumZahlungsbetraege.TabOnEnterKey = true;
            this.SumZahlungsbetraege.TextAlign = global::System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // OkButtonMahnenSplit
            // 
            this.OkButtonMahnenSplit.KryptonCommand = this.cmdMahnenSplit;
            this.OkButtonMahnenSplit.Location = new System.Drawing.Point(13, 384);
            this.OkButtonMahnenSplit.Name = "OkButtonMahnenSplit";
            this.OkButtonMahnenSplit.PluginStyle = null;
            this.OkButtonMahnenSplit.Size = new System.Drawing.Size(85, 25);
            this.OkButtonMahnenSplit.TabIndex = 48;
            this.OkButtonMahnenSplit.Values.Text = "okSplitButton1";
            // 
            // cmdMahnenSplit
            // 
            this.cmdMahnenSplit.ActiveForAutomaticMenuGeneration = true;
            this.cmdMahnenSplit.ExtraText = "";
            this.cmdMahnenSplit.ImageLarge = null;
            this.cmdMahnenSplit.ImageSmall = null;
            this.cmdMahnenSplit.ShortcutKeyDisplayString = "";
            this.cmdMahnenSplit.ShortcutKeys = global::System.Windows.Forms.Keys.None;
            this.cmdMahnenSplit.Text = DataSetKey_Mahnen;
            this.cmdMahnenSplit.TextLine1 = "";
            this.cmdMahnenSplit.TextLine2 = "";
            this.cmdMahnenSplit.Visible = false;
            // 
            // ContextMenuDetail
            // 
            this.ContextMenuDetail.PluginStyle = null;
            this.ContextMenuDetail.Tag = null;
            // 
            // OffenePostenVerwaltung
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(1008, 729);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "OffenePostenVerwaltung";
            this.ShowOkNavigatorContent = false;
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
            ((System.ComponentModel.ISupportInitialize)(this.DGVMainOffenePosten)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.OkNavigatorDetail)).EndInit();
            this.OkNavigatorDetail.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.PageDetailOffenePosten)).EndInit();
            this.PageDetailOffenePosten.ResumeLayout(false);
            this.LPDetailDetailinformationen.ResumeLayout(false);
            this.LPDetailDetailinformationen.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.GPDetailMahnungsverlauf.Panel)).EndInit();
            this.GPDetailMahnungsverlauf.Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.GPDetailMahnungsverlauf)).EndInit();
            this.GPDetailMahnungsverlauf.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OkDetailButtonBar.Panel)).EndInit();
            this.OkDetailButtonBar.Panel.ResumeLayout(false);
            this.OkDetailButtonBar.Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkDetailButtonBar)).EndInit();
            this.OkDetailButtonBar.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DGVDetailMahnungsverlauf)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PageDetailAutomatischBuchen)).EndInit();
            this.PageDetailAutomatischBuchen.ResumeLayout(false);
            this.LPDetailAutomatischBuchen.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.PanelDetailAutomatischBuchenBtn)).EndInit();
            this.PanelDetailAutomatischBuchenBtn.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.PanelDetailAutomatischBuchenDGV)).EndInit();
            this.PanelDetailAutomatischBuchenDGV.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DGVDetailAutomatischBuchen)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelFuss)).EndInit();
            this.PanelFuss.ResumeLayout(false);
            this.PanelFuss.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
