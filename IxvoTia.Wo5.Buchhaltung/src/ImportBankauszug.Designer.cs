namespace IxvoTia.Wo5.Buchhaltung
{
    partial class ImportBankauszug
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                if (PCS != null)
                {
                    PCS.Dispose();
                    PCS = null;
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SplitContainer1 = new IxvoTia.Wo5.GUITools.OKSplitContainer();
            this.HGpImportDaten = new IxvoTia.Wo5.GUITools.OKHeaderGroupForMask();
            this.PanelOpenImportFile = new IxvoTia.Wo5.GUITools.OKPanel();
            this.GrpImportFile = new System.Windows.Forms.GroupBox();
            this.InfoSourceFile = new IxvoTia.Wo5.GUITools.OKTextboxLight();
            this.LblOeffnen = new System.Windows.Forms.Label();
            this.BtnLoadExcelFile = new IxvoTia.Wo5.GUITools.OKButton();
            this.GrpCSV = new System.Windows.Forms.GroupBox();
            this.RbSourceFileEXCEL = new IxvoTia.Wo5.GUITools.OKRadioButton();
            this.RbSourceFileCSV = new IxvoTia.Wo5.GUITools.OKRadioButton();
            this.CbxCSVDelimiter = new IxvoTia.Wo5.GUITools.OKCombobox();
            this.LblCSVFormat = new System.Windows.Forms.Label();
            this.ChFirstRowContainsFieldlNames = new IxvoTia.Wo5.GUITools.OKCheckBox();
            this.BEDGVImportDatenTop = new IxvoTia.Wo5.GUITools.OKBorderEdge();
            this.DGVImportDaten = new IxvoTia.Wo5.GUITools.OKGrid();
            this.Heading_Haekchen = new IxvoTia.OfficeKit.Krypton.Toolkit.KryptonContextMenuHeading();
            this.MenuItem_Setzen = new IxvoTia.OfficeKit.Krypton.Toolkit.KryptonContextMenuItem();
            this.CmdHaeckchenSetzen = new IxvoTia.Wo5.GUITools.OKCommand();
            this.MenuItem_Entfernen = new IxvoTia.OfficeKit.Krypton.Toolkit.KryptonContextMenuItem();
            this.CmdHaeckchenEntfernen = new IxvoTia.Wo5.GUITools.OKCommand();
            this.HGpImport = new IxvoTia.Wo5.GUITools.OKHeaderGroupForMask();
            this.PanelStartImportVorgang = new IxvoTia.Wo5.GUITools.OKPanel();
            this.GrpImport = new System.Windows.Forms.GroupBox();
            this.ChNichtVorhandeneDatenAnlegen = new IxvoTia.Wo5.GUITools.OKCheckBox();
            this.ChBestehendeDatenAktualisieren = new IxvoTia.Wo5.GUITools.OKCheckBox();
            this.LblImportvorgang = new System.Windows.Forms.Label();
            this.BtnImportStarten = new IxvoTia.Wo5.GUITools.OKButton();
            this.GrpGruppenZuordnung = new System.Windows.Forms.GroupBox();
            this.LblGruppenZuordnung = new System.Windows.Forms.Label();
            this.ClbArtikelGruppen = new IxvoTia.Wo5.GUITools.OKCheckListBox();
            this.GrpDefaultValues = new System.Windows.Forms.GroupBox();
            this.lblEinheit = new System.Windows.Forms.Label();
            this.lblMWSt = new System.Windows.Forms.Label();
            this.MWSt = new IxvoTia.Wo5.GUITools.OKCombobox();
            this.Einheit = new IxvoTia.Wo5.GUITools.OKCombobox();
            this.okBorderEdge1 = new IxvoTia.Wo5.GUITools.OKBorderEdge();
            this.HGpEinstellungen = new IxvoTia.Wo5.GUITools.OKHeaderGroupForMask();
            this.BEDGVFeldZuordnungUnten = new IxvoTia.Wo5.GUITools.OKBorderEdge();
            this.PanelFeldzuordnungSpeichern = new IxvoTia.Wo5.GUITools.OKPanel();
            this.HaekchenInfo = new IxvoTia.Wo5.GUITools.OKButton();
            this.VerleichLbl = new System.Windows.Forms.Label();
            this.BtnSaveMapping = new IxvoTia.Wo5.GUITools.OKButton();
            this.CmdSaveMapping = new IxvoTia.Wo5.GUITools.OKCommand();
            this.PanelFeldzuordnungLaden = new IxvoTia.Wo5.GUITools.OKPanel();
            this.BtnLoadMapping = new IxvoTia.Wo5.GUITools.OKButton();
            this.CmdLoadMapping = new IxvoTia.Wo5.GUITools.OKCommand();
            this.BEDGVFeldZuordnungOben = new IxvoTia.Wo5.GUITools.OKBorderEdge();
            this.DGVFeldZuordnung = new IxvoTia.Wo5.GUITools.OKGrid();
            this.OFD = new System.Windows.Forms.OpenFileDialog();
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
            ((System.ComponentModel.ISupportInitialize)(this.SplitContainer1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SplitContainer1.Panel1)).BeginInit();
            this.SplitContainer1.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SplitContainer1.Panel2)).BeginInit();
            this.SplitContainer1.Panel2.SuspendLayout();
            this.SplitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.HGpImportDaten)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.HGpImportDaten.Panel)).BeginInit();
            this.HGpImportDaten.Panel.SuspendLayout();
            this.HGpImportDaten.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PanelOpenImportFile)).BeginInit();
            this.PanelOpenImportFile.SuspendLayout();
            this.GrpImportFile.SuspendLayout();
            this.GrpCSV.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGVImportDaten)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.HGpImport)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.HGpImport.Panel)).BeginInit();
            this.HGpImport.Panel.SuspendLayout();
            this.HGpImport.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PanelStartImportVorgang)).BeginInit();
            this.PanelStartImportVorgang.SuspendLayout();
            this.GrpImport.SuspendLayout();
            this.GrpGruppenZuordnung.SuspendLayout();
            this.GrpDefaultValues.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.HGpEinstellungen)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.HGpEinstellungen.Panel)).BeginInit();
            this.HGpEinstellungen.Panel.SuspendLayout();
            this.HGpEinstellungen.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PanelFeldzuordnungSpeichern)).BeginInit();
            this.PanelFeldzuordnungSpeichern.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PanelFeldzuordnungLaden)).BeginInit();
            this.PanelFeldzuordnungLaden.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGVFeldZuordnung)).BeginInit();
            this.SuspendLayout();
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
            this.OkNavigatorContent.Group.GroupBackStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.HeaderCustom1;
            this.OkNavigatorContent.Group.GroupBorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBorderStyle.HeaderCustom1;
            this.OkNavigatorContent.Size = new System.Drawing.Size(903, 647);
            this.OkNavigatorContent.StateCommon.HeaderGroup.Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Top;
            this.OkNavigatorContent.StateCommon.HeaderGroup.Border.Width = 1;
            // 
            // OkNavigatorControllerContent
            // 
            this.OkNavigatorControllerContent.Location = new System.Drawing.Point(0, 643);
            this.OkNavigatorControllerContent.Size = new System.Drawing.Size(895, 0);
            // 
            // OkPanelContent
            // 
            this.OkPanelContent.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.OkPanelContent.Controls.Add(this.SplitContainer1);
            this.OkPanelContent.Location = new System.Drawing.Point(0, 0);
            this.OkPanelContent.Size = new System.Drawing.Size(893, 642);
            // 
            // Wo5StatusBarMain
            // 
            this.Wo5StatusBarMain.Location = new System.Drawing.Point(0, 705);
            // 
            // OkHeaderGroupMain
            // 
            this.OkHeaderGroupMain.Size = new System.Drawing.Size(1008, 681);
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
            this.OkBorderEdgeButtonBar.Size = new System.Drawing.Size(1, 642);
            // 
            // OkPanelButtonBar
            // 
            this.OkPanelButtonBar.Location = new System.Drawing.Point(898, 0);
            this.OkPanelButtonBar.Size = new System.Drawing.Size(110, 642);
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
            // SplitContainer1
            // 
            this.SplitContainer1.Cursor = System.Windows.Forms.Cursors.Default;
            this.SplitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SplitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.SplitContainer1.IsSplitterFixed = true;
            this.SplitContainer1.Location = new System.Drawing.Point(0, 0);
            this.SplitContainer1.Name = "SplitContainer1";
            // 
            // SplitContainer1.Panel1
            // 
            this.SplitContainer1.Panel1.Controls.Add(this.HGpImportDaten);
            this.SplitContainer1.Panel1.Padding = new System.Windows.Forms.Padding(15, 15, 0, 15);
            this.SplitContainer1.Panel1.PanelBackStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.PanelCustom1;
            // 
            // SplitContainer1.Panel2
            // 
            this.SplitContainer1.Panel2.Controls.Add(this.HGpImport);
            this.SplitContainer1.Panel2.Controls.Add(this.HGpEinstellungen);
            this.SplitContainer1.Panel2.Padding = new System.Windows.Forms.Padding(15);
            this.SplitContainer1.Panel2.PanelBackStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.PanelCustom1;
            this.SplitContainer1.Size = new System.Drawing.Size(893, 642);
            this.SplitContainer1.SplitterDistance = 478;
            this.SplitContainer1.SplitterWidth = 0;
            this.SplitContainer1.TabIndex = 2;
            // 
            // HGpImportDaten
            // 
            this.HGpImportDaten.Dock = System.Windows.Forms.DockStyle.Fill;
            this.HGpImportDaten.HeaderVisibleSecondary = false;
            this.HGpImportDaten.Location = new System.Drawing.Point(15, 15);
            this.HGpImportDaten.Name = "HGpImportDaten";
            // 
            // HGpImportDaten.Panel
            // 
            this.HGpImportDaten.Panel.Controls.Add(this.PanelOpenImportFile);
            this.HGpImportDaten.Panel.Controls.Add(this.BEDGVImportDatenTop);
            this.HGpImportDaten.Panel.Controls.Add(this.DGVImportDaten);
            this.HGpImportDaten.Size = new System.Drawing.Size(463, 612);
            this.HGpImportDaten.TabIndex = 0;
            this.HGpImportDaten.ValuesPrimary.Heading = "1. Zu importierende Daten";
            this.HGpImportDaten.ValuesPrimary.Image = null;
            // 
            // PanelOpenImportFile
            // 
            this.PanelOpenImportFile.Controls.Add(this.GrpImportFile);
            this.PanelOpenImportFile.Controls.Add(this.GrpCSV);
            this.PanelOpenImportFile.Dock = System.Windows.Forms.DockStyle.Top;
            this.PanelOpenImportFile.Location = new System.Drawing.Point(0, 0);
            this.PanelOpenImportFile.Name = "PanelOpenImportFile";
            this.PanelOpenImportFile.Size = new System.Drawing.Size(461, 280);
            this.PanelOpenImportFile.StateCommon.Color1 = System.Drawing.Color.WhiteSmoke;
            this.PanelOpenImportFile.TabIndex = 6;
            // 
            // GrpImportFile
            // 
            this.GrpImportFile.BackColor = System.Drawing.Color.Transparent;
            this.GrpImportFile.Controls.Add(this.InfoSourceFile);
            this.GrpImportFile.Controls.Add(this.LblOeffnen);
            this.GrpImportFile.Controls.Add(this.BtnLoadExcelFile);
            this.GrpImportFile.Location = new System.Drawing.Point(16, 158);
            this.GrpImportFile.Name = "GrpImportFile";
            this.GrpImportFile.Size = new System.Drawing.Size(436, 100);
            this.GrpImportFile.TabIndex = 1;
            this.GrpImportFile.TabStop = false;
            this.GrpImportFile.Text = "Kontoauszugdatei wählen";
            // 
            // InfoSourceFile
            // 
            this.InfoSourceFile.Chars_Allowed = "";
            this.InfoSourceFile.Location = new System.Drawing.Point(20, 62);
            this.InfoSourceFile.MarkTextOnEnter = true;
            this.InfoSourceFile.Name = "InfoSourceFile";
            this.InfoSourceFile.PCS = null;
            this.InfoSourceFile.ProvidedInfo = "";
            this.InfoSourceFile.ReadOnly = true;
            this.InfoSourceFile.Size = new System.Drawing.Size(403, 23);
            this.InfoSourceFile.StateCommon.Back.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(237)))), ((int)(((byte)(237)))));
            this.InfoSourceFile.StateCommon.Content.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.InfoSourceFile.TabIndex = 63;
            this.InfoSourceFile.TabOnEnterKey = true;
            // 
            // LblOeffnen
            // 
            this.LblOeffnen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LblOeffnen.BackColor = System.Drawing.Color.Transparent;
            this.LblOeffnen.Location = new System.Drawing.Point(20, 25);
            this.LblOeffnen.Name = "LblOeffnen";
            this.LblOeffnen.Size = new System.Drawing.Size(308, 27);
            this.LblOeffnen.TabIndex = 4;
            this.LblOeffnen.Text = "Datei aus der die Kontobewegungen eingelesen werden sollen:";
            this.LblOeffnen.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // BtnLoadExcelFile
            // 
            this.BtnLoadExcelFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnLoadExcelFile.Location = new System.Drawing.Point(334, 25);
            this.BtnLoadExcelFile.Name = "BtnLoadExcelFile";
            this.BtnLoadExcelFile.Size = new System.Drawing.Size(89, 28);
            this.BtnLoadExcelFile.TabIndex = 0;
            this.BtnLoadExcelFile.Values.Text = "Öffnen...";
            // 
            // GrpCSV
            // 
            this.GrpCSV.BackColor = System.Drawing.Color.Transparent;
            this.GrpCSV.Controls.Add(this.RbSourceFileEXCEL);
            this.GrpCSV.Controls.Add(this.RbSourceFileCSV);
            this.GrpCSV.Controls.Add(this.CbxCSVDelimiter);
            this.GrpCSV.Controls.Add(this.LblCSVFormat);
            this.GrpCSV.Controls.Add(this.ChFirstRowContainsFieldlNames);
            this.GrpCSV.Location = new System.Drawing.Point(16, 14);
            this.GrpCSV.Name = "GrpCSV";
            this.GrpCSV.Size = new System.Drawing.Size(436, 138);
            this.GrpCSV.TabIndex = 0;
            this.GrpCSV.TabStop = false;
            this.GrpCSV.Text = "Einstellungen für den Import";
            // 
            // RbSourceFileEXCEL
            // 
            this.RbSourceFileEXCEL.Location = new System.Drawing.Point(20, 31);
            this.RbSourceFileEXCEL.Name = "RbSourceFileEXCEL";
            this.RbSourceFileEXCEL.Size = new System.Drawing.Size(88, 20);
            this.RbSourceFileEXCEL.TabIndex = 0;
            this.RbSourceFileEXCEL.Values.Text = "EXCEL Datei";
            // 
            // RbSourceFileCSV
            // 
            this.RbSourceFileCSV.Location = new System.Drawing.Point(20, 55);
            this.RbSourceFileCSV.Name = "RbSourceFileCSV";
            this.RbSourceFileCSV.Size = new System.Drawing.Size(76, 20);
            this.RbSourceFileCSV.TabIndex = 1;
            this.RbSourceFileCSV.Values.Text = "CSV Datei";
            // 
            // CbxCSVDelimiter
            // 
            this.CbxCSVDelimiter.AlwaysActive = false;
            this.CbxCSVDelimiter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CbxCSVDelimiter.DropDownWidth = 194;
            this.CbxCSVDelimiter.FormattingEnabled = false;
            this.CbxCSVDelimiter.Location = new System.Drawing.Point(287, 55);
            this.CbxCSVDelimiter.MarkTextOnEnter = true;
            this.CbxCSVDelimiter.Name = "CbxCSVDelimiter";
            this.CbxCSVDelimiter.PCS = null;
            this.CbxCSVDelimiter.ProvidedInfo = "";
            this.CbxCSVDelimiter.ShowEditButton = false;
            this.CbxCSVDelimiter.Size = new System.Drawing.Size(136, 21);
            this.CbxCSVDelimiter.TabIndex = 2;
            this.CbxCSVDelimiter.TabOnEnterKey = true;
            this.CbxCSVDelimiter.Visible = false;
            // 
            // LblCSVFormat
            // 
            this.LblCSVFormat.BackColor = System.Drawing.Color.Transparent;
            this.LblCSVFormat.Location = new System.Drawing.Point(136, 55);
            this.LblCSVFormat.Name = "LblCSVFormat";
            this.LblCSVFormat.Size = new System.Drawing.Size(145, 19);
            this.LblCSVFormat.TabIndex = 5;
            this.LblCSVFormat.Text = "Format der CSV Datei:";
            this.LblCSVFormat.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.LblCSVFormat.Visible = false;
            // 
            // ChFirstRowContainsFieldlNames
            // 
            this.ChFirstRowContainsFieldlNames.Checked = true;
            this.ChFirstRowContainsFieldlNames.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ChFirstRowContainsFieldlNames.Location = new System.Drawing.Point(20, 107);
            this.ChFirstRowContainsFieldlNames.Name = "ChFirstRowContainsFieldlNames";
            this.ChFirstRowContainsFieldlNames.Size = new System.Drawing.Size(318, 20);
            this.ChFirstRowContainsFieldlNames.TabIndex = 3;
            this.ChFirstRowContainsFieldlNames.Values.Text = "Die erste Zeile der Importdatei enthält die Feldnamen.";
            // 
            // BEDGVImportDatenTop
            // 
            this.BEDGVImportDatenTop.BorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBorderStyle.ControlCustom1;
            this.BEDGVImportDatenTop.Location = new System.Drawing.Point(369, 373);
            this.BEDGVImportDatenTop.Name = "BEDGVImportDatenTop";
            this.BEDGVImportDatenTop.Size = new System.Drawing.Size(50, 1);
            this.BEDGVImportDatenTop.TabIndex = 5;
            this.BEDGVImportDatenTop.TabStop = false;
            this.BEDGVImportDatenTop.Text = "okBorderEdge1";
            // 
            // DGVImportDaten
            // 
            this.DGVImportDaten.AllowUserToAddRows = false;
            this.DGVImportDaten.AllowUserToDeleteRows = false;
            this.DGVImportDaten.AllowUserToOrderColumns = true;
            this.DGVImportDaten.AllowUserToResizeRows = false;
            this.DGVImportDaten.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGVImportDaten.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.DGVImportDaten.DrawInfoNoData = false;
            this.DGVImportDaten.HScrollValue = 0;
            this.DGVImportDaten.KitContextMenuItems.Items.AddRange(new IxvoTia.OfficeKit.Krypton.Toolkit.KryptonContextMenuItemBase[] {
            this.Heading_Haekchen,
            this.MenuItem_Setzen,
            this.MenuItem_Entfernen});
            this.DGVImportDaten.Location = new System.Drawing.Point(0, 399);
            this.DGVImportDaten.MultiSelect = false;
            this.DGVImportDaten.Name = "DGVImportDaten";
            this.DGVImportDaten.NonSortableMode = false;
            this.DGVImportDaten.PluginStyle = null;
            this.DGVImportDaten.RowHeadersVisible = false;
            this.DGVImportDaten.RowHeadersWidth = 20;
            this.DGVImportDaten.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.DGVImportDaten.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGVImportDaten.Size = new System.Drawing.Size(461, 187);
            this.DGVImportDaten.TabIndex = 1;
            this.DGVImportDaten.VScrollValue = 0;
            // 
            // Heading_Haekchen
            // 
            this.Heading_Haekchen.ExtraText = "";
            this.Heading_Haekchen.Text = "Druckhäkchen";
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
            // HGpImport
            // 
            this.HGpImport.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.HGpImport.HeaderVisibleSecondary = false;
            this.HGpImport.Location = new System.Drawing.Point(15, 456);
            this.HGpImport.Name = "HGpImport";
            // 
            // HGpImport.Panel
            // 
            this.HGpImport.Panel.Controls.Add(this.PanelStartImportVorgang);
            this.HGpImport.Panel.Controls.Add(this.okBorderEdge1);
            this.HGpImport.Size = new System.Drawing.Size(385, 171);
            this.HGpImport.TabIndex = 1;
            this.HGpImport.ValuesPrimary.Heading = "3. Import";
            this.HGpImport.ValuesPrimary.Image = null;
            // 
            // PanelStartImportVorgang
            // 
            this.PanelStartImportVorgang.Controls.Add(this.GrpImport);
            this.PanelStartImportVorgang.Controls.Add(this.GrpGruppenZuordnung);
            this.PanelStartImportVorgang.Controls.Add(this.GrpDefaultValues);
            this.PanelStartImportVorgang.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PanelStartImportVorgang.Location = new System.Drawing.Point(0, 0);
            this.PanelStartImportVorgang.Name = "PanelStartImportVorgang";
            this.PanelStartImportVorgang.Size = new System.Drawing.Size(383, 145);
            this.PanelStartImportVorgang.StateCommon.Color1 = System.Drawing.Color.WhiteSmoke;
            this.PanelStartImportVorgang.TabIndex = 0;
            // 
            // GrpImport
            // 
            this.GrpImport.BackColor = System.Drawing.Color.Transparent;
            this.GrpImport.Controls.Add(this.ChNichtVorhandeneDatenAnlegen);
            this.GrpImport.Controls.Add(this.ChBestehendeDatenAktualisieren);
            this.GrpImport.Controls.Add(this.LblImportvorgang);
            this.GrpImport.Controls.Add(this.BtnImportStarten);
            this.GrpImport.Location = new System.Drawing.Point(17, 15);
            this.GrpImport.Name = "GrpImport";
            this.GrpImport.Size = new System.Drawing.Size(356, 114);
            this.GrpImport.TabIndex = 2;
            this.GrpImport.TabStop = false;
            this.GrpImport.Text = "Kontobewegungen einlesen";
            // 
            // ChNichtVorhandeneDatenAnlegen
            // 
            this.ChNichtVorhandeneDatenAnlegen.Location = new System.Drawing.Point(40, 46);
            this.ChNichtVorhandeneDatenAnlegen.Name = "ChNichtVorhandeneDatenAnlegen";
            this.ChNichtVorhandeneDatenAnlegen.Size = new System.Drawing.Size(206, 20);
            this.ChNichtVorhandeneDatenAnlegen.TabIndex = 1;
            this.ChNichtVorhandeneDatenAnlegen.Values.Text = "Nicht vorhandene Daten anlegen.";
            this.ChNichtVorhandeneDatenAnlegen.Visible = false;
            // 
            // ChBestehendeDatenAktualisieren
            // 
            this.ChBestehendeDatenAktualisieren.Location = new System.Drawing.Point(40, 21);
            this.ChBestehendeDatenAktualisieren.Name = "ChBestehendeDatenAktualisieren";
            this.ChBestehendeDatenAktualisieren.Size = new System.Drawing.Size(198, 20);
            this.ChBestehendeDatenAktualisieren.TabIndex = 0;
            this.ChBestehendeDatenAktualisieren.Values.Text = "Bestehende Daten aktualisieren.";
            this.ChBestehendeDatenAktualisieren.Visible = false;
            // 
            // LblImportvorgang
            // 
            this.LblImportvorgang.BackColor = System.Drawing.Color.Transparent;
            this.LblImportvorgang.Location = new System.Drawing.Point(73, 76);
            this.LblImportvorgang.Name = "LblImportvorgang";
            this.LblImportvorgang.Size = new System.Drawing.Size(125, 28);
            this.LblImportvorgang.TabIndex = 7;
            this.LblImportvorgang.Text = "Importvorgang:";
            this.LblImportvorgang.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // BtnImportStarten
            // 
            this.BtnImportStarten.Location = new System.Drawing.Point(204, 76);
            this.BtnImportStarten.Name = "BtnImportStarten";
            this.BtnImportStarten.Size = new System.Drawing.Size(131, 28);
            this.BtnImportStarten.TabIndex = 2;
            this.BtnImportStarten.Values.Text = "Starten";
            // 
            // GrpGruppenZuordnung
            // 
            this.GrpGruppenZuordnung.BackColor = System.Drawing.Color.Transparent;
            this.GrpGruppenZuordnung.Controls.Add(this.LblGruppenZuordnung);
            this.GrpGruppenZuordnung.Controls.Add(this.ClbArtikelGruppen);
            this.GrpGruppenZuordnung.Location = new System.Drawing.Point(17, 16);
            this.GrpGruppenZuordnung.Name = "GrpGruppenZuordnung";
            this.GrpGruppenZuordnung.Size = new System.Drawing.Size(356, 94);
            this.GrpGruppenZuordnung.TabIndex = 1;
            this.GrpGruppenZuordnung.TabStop = false;
            this.GrpGruppenZuordnung.Text = "Gruppen";
            this.GrpGruppenZuordnung.Visible = false;
            // 
            // LblGruppenZuordnung
            // 
            this.LblGruppenZuordnung.BackColor = System.Drawing.Color.Transparent;
            this.LblGruppenZuordnung.Location = new System.Drawing.Point(13, 18);
            this.LblGruppenZuordnung.Name = "LblGruppenZuordnung";
            this.LblGruppenZuordnung.Size = new System.Drawing.Size(152, 45);
            this.LblGruppenZuordnung.TabIndex = 24;
            this.LblGruppenZuordnung.Text = "Importierten Datensätzen Gruppen zuordnen:";
            this.LblGruppenZuordnung.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // ClbArtikelGruppen
            // 
            this.ClbArtikelGruppen.CheckOnClick = true;
            this.ClbArtikelGruppen.CommonMember = null;
            this.ClbArtikelGruppen.DataSource = null;
            this.ClbArtikelGruppen.DisplayMember = "";
            this.ClbArtikelGruppen.Filter = null;
            this.ClbArtikelGruppen.Location = new System.Drawing.Point(174, 18);
            this.ClbArtikelGruppen.Name = "ClbArtikelGruppen";
            this.ClbArtikelGruppen.PCS = null;
            this.ClbArtikelGruppen.ResultDataSource = null;
            this.ClbArtikelGruppen.Size = new System.Drawing.Size(161, 65);
            this.ClbArtikelGruppen.TabIndex = 0;
            // 
            // GrpDefaultValues
            // 
            this.GrpDefaultValues.BackColor = System.Drawing.Color.Transparent;
            this.GrpDefaultValues.Controls.Add(this.lblEinheit);
            this.GrpDefaultValues.Controls.Add(this.lblMWSt);
            this.GrpDefaultValues.Controls.Add(this.MWSt);
            this.GrpDefaultValues.Controls.Add(this.Einheit);
            this.GrpDefaultValues.Location = new System.Drawing.Point(17, 13);
            this.GrpDefaultValues.Name = "GrpDefaultValues";
            this.GrpDefaultValues.Size = new System.Drawing.Size(356, 83);
            this.GrpDefaultValues.TabIndex = 0;
            this.GrpDefaultValues.TabStop = false;
            this.GrpDefaultValues.Text = "Standardwerte falls die Felder nicht zugeordnet sind:";
            this.GrpDefaultValues.Visible = false;
            // 
            // lblEinheit
            // 
            this.lblEinheit.BackColor = System.Drawing.Color.Transparent;
            this.lblEinheit.Location = new System.Drawing.Point(174, 51);
            this.lblEinheit.Name = "lblEinheit";
            this.lblEinheit.Size = new System.Drawing.Size(65, 20);
            this.lblEinheit.TabIndex = 20;
            this.lblEinheit.Text = "Einheit:";
            this.lblEinheit.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblMWSt
            // 
            this.lblMWSt.BackColor = System.Drawing.Color.Transparent;
            this.lblMWSt.Location = new System.Drawing.Point(171, 27);
            this.lblMWSt.Name = "lblMWSt";
            this.lblMWSt.Size = new System.Drawing.Size(68, 20);
            this.lblMWSt.TabIndex = 19;
            this.lblMWSt.Text = "MWSt:";
            this.lblMWSt.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // MWSt
            // 
            this.MWSt.AlwaysActive = false;
            this.MWSt.DropDownWidth = 194;
            this.MWSt.FormattingEnabled = false;
            this.MWSt.Location = new System.Drawing.Point(245, 24);
            this.MWSt.MarkTextOnEnter = true;
            this.MWSt.Name = "MWSt";
            this.MWSt.PCS = null;
            this.MWSt.ProvidedInfo = "";
            this.MWSt.ShowEditButton = false;
            this.MWSt.Size = new System.Drawing.Size(89, 21);
            this.MWSt.TabIndex = 1;
            this.MWSt.TabOnEnterKey = true;
            // 
            // Einheit
            // 
            this.Einheit.AlwaysActive = false;
            this.Einheit.DropDownWidth = 194;
            this.Einheit.FormattingEnabled = false;
            this.Einheit.Location = new System.Drawing.Point(245, 51);
            this.Einheit.MarkTextOnEnter = true;
            this.Einheit.Name = "Einheit";
            this.Einheit.PCS = null;
            this.Einheit.ProvidedInfo = "";
            this.Einheit.ShowEditButton = false;
            this.Einheit.Size = new System.Drawing.Size(90, 21);
            this.Einheit.TabIndex = 2;
            this.Einheit.TabOnEnterKey = true;
            // 
            // okBorderEdge1
            // 
            this.okBorderEdge1.BorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBorderStyle.ControlCustom1;
            this.okBorderEdge1.Location = new System.Drawing.Point(80, 503);
            this.okBorderEdge1.Name = "okBorderEdge1";
            this.okBorderEdge1.Size = new System.Drawing.Size(50, 1);
            this.okBorderEdge1.TabIndex = 6;
            this.okBorderEdge1.TabStop = false;
            this.okBorderEdge1.Text = "okBorderEdge1";
            // 
            // HGpEinstellungen
            // 
            this.HGpEinstellungen.Dock = System.Windows.Forms.DockStyle.Top;
            this.HGpEinstellungen.HeaderVisibleSecondary = false;
            this.HGpEinstellungen.Location = new System.Drawing.Point(15, 15);
            this.HGpEinstellungen.Name = "HGpEinstellungen";
            // 
            // HGpEinstellungen.Panel
            // 
            this.HGpEinstellungen.Panel.Controls.Add(this.BEDGVFeldZuordnungUnten);
            this.HGpEinstellungen.Panel.Controls.Add(this.PanelFeldzuordnungSpeichern);
            this.HGpEinstellungen.Panel.Controls.Add(this.PanelFeldzuordnungLaden);
            this.HGpEinstellungen.Panel.Controls.Add(this.BEDGVFeldZuordnungOben);
            this.HGpEinstellungen.Panel.Controls.Add(this.DGVFeldZuordnung);
            this.HGpEinstellungen.Size = new System.Drawing.Size(385, 427);
            this.HGpEinstellungen.TabIndex = 0;
            this.HGpEinstellungen.ValuesPrimary.Heading = "2. Felderzuordnung";
            this.HGpEinstellungen.ValuesPrimary.Image = null;
            // 
            // BEDGVFeldZuordnungUnten
            // 
            this.BEDGVFeldZuordnungUnten.BorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBorderStyle.ControlCustom1;
            this.BEDGVFeldZuordnungUnten.Location = new System.Drawing.Point(57, 139);
            this.BEDGVFeldZuordnungUnten.Name = "BEDGVFeldZuordnungUnten";
            this.BEDGVFeldZuordnungUnten.Size = new System.Drawing.Size(50, 1);
            this.BEDGVFeldZuordnungUnten.TabIndex = 8;
            this.BEDGVFeldZuordnungUnten.TabStop = false;
            this.BEDGVFeldZuordnungUnten.Text = "okBorderEdge1";
            // 
            // PanelFeldzuordnungSpeichern
            // 
            this.PanelFeldzuordnungSpeichern.Controls.Add(this.HaekchenInfo);
            this.PanelFeldzuordnungSpeichern.Controls.Add(this.VerleichLbl);
            this.PanelFeldzuordnungSpeichern.Controls.Add(this.BtnSaveMapping);
            this.PanelFeldzuordnungSpeichern.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.PanelFeldzuordnungSpeichern.Location = new System.Drawing.Point(0, 324);
            this.PanelFeldzuordnungSpeichern.Name = "PanelFeldzuordnungSpeichern";
            this.PanelFeldzuordnungSpeichern.Size = new System.Drawing.Size(383, 77);
            this.PanelFeldzuordnungSpeichern.StateCommon.Color1 = System.Drawing.Color.WhiteSmoke;
            this.PanelFeldzuordnungSpeichern.TabIndex = 7;
            // 
            // HaekchenInfo
            // 
            this.HaekchenInfo.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.InputControl;
            this.HaekchenInfo.Location = new System.Drawing.Point(17, 40);
            this.HaekchenInfo.Name = "HaekchenInfo";
            this.HaekchenInfo.Size = new System.Drawing.Size(25, 25);
            this.HaekchenInfo.TabIndex = 6;
            this.HaekchenInfo.TabStop = false;
            this.HaekchenInfo.Values.Text = ". . .";
            // 
            // VerleichLbl
            // 
            this.VerleichLbl.BackColor = System.Drawing.Color.Transparent;
            this.VerleichLbl.Location = new System.Drawing.Point(14, 10);
            this.VerleichLbl.Name = "VerleichLbl";
            this.VerleichLbl.Size = new System.Drawing.Size(349, 27);
            this.VerleichLbl.TabIndex = 5;
            this.VerleichLbl.Text = "(*) nach den mit Häkchen gekennzeichneten Verknüpfungen wird auf Gleichheit zu schon bestehenden Daten geprüft.";
            this.VerleichLbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.VerleichLbl.Visible = false;
            // 
            // BtnSaveMapping
            // 
            this.BtnSaveMapping.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.InputControl;
            this.BtnSaveMapping.KryptonCommand = this.CmdSaveMapping;
            this.BtnSaveMapping.Location = new System.Drawing.Point(122, 40);
            this.BtnSaveMapping.Name = "BtnSaveMapping";
            this.BtnSaveMapping.Size = new System.Drawing.Size(230, 28);
            this.BtnSaveMapping.TabIndex = 0;
            // 
            // CmdSaveMapping
            // 
            this.CmdSaveMapping.ActiveForAutomaticMenuGeneration = true;
            this.CmdSaveMapping.ExtraText = "";
            this.CmdSaveMapping.ImageLarge = null;
            this.CmdSaveMapping.ImageSmall = null;
            this.CmdSaveMapping.ShortcutKeyDisplayString = "";
            this.CmdSaveMapping.ShortcutKeys = System.Windows.Forms.Keys.None;
            this.CmdSaveMapping.Text = "Aktuelle Zuordnung speichern...";
            this.CmdSaveMapping.TextLine1 = "";
            this.CmdSaveMapping.TextLine2 = "";
            // 
            // PanelFeldzuordnungLaden
            // 
            this.PanelFeldzuordnungLaden.Controls.Add(this.BtnLoadMapping);
            this.PanelFeldzuordnungLaden.Dock = System.Windows.Forms.DockStyle.Top;
            this.PanelFeldzuordnungLaden.Location = new System.Drawing.Point(0, 0);
            this.PanelFeldzuordnungLaden.Name = "PanelFeldzuordnungLaden";
            this.PanelFeldzuordnungLaden.Size = new System.Drawing.Size(383, 40);
            this.PanelFeldzuordnungLaden.StateCommon.Color1 = System.Drawing.Color.WhiteSmoke;
            this.PanelFeldzuordnungLaden.TabIndex = 0;
            // 
            // BtnLoadMapping
            // 
            this.BtnLoadMapping.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.InputControl;
            this.BtnLoadMapping.KryptonCommand = this.CmdLoadMapping;
            this.BtnLoadMapping.Location = new System.Drawing.Point(17, 6);
            this.BtnLoadMapping.Name = "BtnLoadMapping";
            this.BtnLoadMapping.Size = new System.Drawing.Size(230, 28);
            this.BtnLoadMapping.TabIndex = 0;
            this.BtnLoadMapping.Values.Text = "Zuordnung laden...";
            // 
            // CmdLoadMapping
            // 
            this.CmdLoadMapping.ActiveForAutomaticMenuGeneration = true;
            this.CmdLoadMapping.ExtraText = "";
            this.CmdLoadMapping.ImageLarge = null;
            this.CmdLoadMapping.ImageSmall = null;
            this.CmdLoadMapping.ShortcutKeyDisplayString = "";
            this.CmdLoadMapping.ShortcutKeys = System.Windows.Forms.Keys.None;
            this.CmdLoadMapping.Text = "Bestehende Zuordnung laden...";
            this.CmdLoadMapping.TextLine1 = "";
            this.CmdLoadMapping.TextLine2 = "";
            // 
            // BEDGVFeldZuordnungOben
            // 
            this.BEDGVFeldZuordnungOben.BorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBorderStyle.ControlCustom1;
            this.BEDGVFeldZuordnungOben.Location = new System.Drawing.Point(57, 93);
            this.BEDGVFeldZuordnungOben.Name = "BEDGVFeldZuordnungOben";
            this.BEDGVFeldZuordnungOben.Size = new System.Drawing.Size(50, 1);
            this.BEDGVFeldZuordnungOben.TabIndex = 6;
            this.BEDGVFeldZuordnungOben.TabStop = false;
            this.BEDGVFeldZuordnungOben.Text = "okBorderEdge1";
            // 
            // DGVFeldZuordnung
            // 
            this.DGVFeldZuordnung.AllowUserToAddRows = false;
            this.DGVFeldZuordnung.AllowUserToDeleteRows = false;
            this.DGVFeldZuordnung.AllowUserToOrderColumns = true;
            this.DGVFeldZuordnung.AllowUserToResizeColumns = false;
            this.DGVFeldZuordnung.AllowUserToResizeRows = false;
            this.DGVFeldZuordnung.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGVFeldZuordnung.DrawInfoNoData = false;
            this.DGVFeldZuordnung.HScrollValue = 0;
            this.DGVFeldZuordnung.Location = new System.Drawing.Point(153, 69);
            this.DGVFeldZuordnung.MultiSelect = false;
            this.DGVFeldZuordnung.Name = "DGVFeldZuordnung";
            this.DGVFeldZuordnung.NonSortableMode = false;
            this.DGVFeldZuordnung.PluginStyle = null;
            this.DGVFeldZuordnung.RowHeadersVisible = false;
            this.DGVFeldZuordnung.RowHeadersWidth = 20;
            this.DGVFeldZuordnung.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.DGVFeldZuordnung.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGVFeldZuordnung.ShowCellErrors = false;
            this.DGVFeldZuordnung.Size = new System.Drawing.Size(185, 56);
            this.DGVFeldZuordnung.TabIndex = 0;
            this.DGVFeldZuordnung.VScrollValue = 0;
            // 
            // OFD
            // 
            this.OFD.FileName = "openFileDialog1";
            // 
            // ImportBankauszug
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(1008, 729);
            this.ContentAreaFixedSize = false;
            this.CreateTabPagesMenu = false;
            this.MaskViewMode = IxvoTia.OfficeKit.GUIBase.BaseForms.Wo5MaskOnlyInputWindow.ViewMode.Dialog;
            this.Name = "ImportBankauszug";
            this.Text = "office freund  -  Mandant: ";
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
            ((System.ComponentModel.ISupportInitialize)(this.SplitContainer1.Panel1)).EndInit();
            this.SplitContainer1.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.SplitContainer1.Panel2)).EndInit();
            this.SplitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.SplitContainer1)).EndInit();
            this.SplitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.HGpImportDaten.Panel)).EndInit();
            this.HGpImportDaten.Panel.ResumeLayout(false);
            this.HGpImportDaten.Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.HGpImportDaten)).EndInit();
            this.HGpImportDaten.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.PanelOpenImportFile)).EndInit();
            this.PanelOpenImportFile.ResumeLayout(false);
            this.GrpImportFile.ResumeLayout(false);
            this.GrpImportFile.PerformLayout();
            this.GrpCSV.ResumeLayout(false);
            this.GrpCSV.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGVImportDaten)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.HGpImport.Panel)).EndInit();
            this.HGpImport.Panel.ResumeLayout(false);
            this.HGpImport.Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.HGpImport)).EndInit();
            this.HGpImport.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.PanelStartImportVorgang)).EndInit();
            this.PanelStartImportVorgang.ResumeLayout(false);
            this.GrpImport.ResumeLayout(false);
            this.GrpImport.PerformLayout();
            this.GrpGruppenZuordnung.ResumeLayout(false);
            this.GrpDefaultValues.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.HGpEinstellungen.Panel)).EndInit();
            this.HGpEinstellungen.Panel.ResumeLayout(false);
            this.HGpEinstellungen.Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.HGpEinstellungen)).EndInit();
            this.HGpEinstellungen.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.PanelFeldzuordnungSpeichern)).EndInit();
            this.PanelFeldzuordnungSpeichern.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.PanelFeldzuordnungLaden)).EndInit();
            this.PanelFeldzuordnungLaden.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DGVFeldZuordnung)).EndInit();
            this.ResumeLayout(false);
        }

        private IxvoTia.Wo5.GUITools.OKSplitContainer SplitContainer1;
        private IxvoTia.Wo5.GUITools.OKHeaderGroupForMask HGpImportDaten;
        private IxvoTia.Wo5.GUITools.OKPanel PanelOpenImportFile;
        private System.Windows.Forms.GroupBox GrpImportFile;
        private System.Windows.Forms.Label LblOeffnen;
        private IxvoTia.Wo5.GUITools.OKButton BtnLoadExcelFile;
        private System.Windows.Forms.GroupBox GrpCSV;
        private IxvoTia.Wo5.GUITools.OKCombobox CbxCSVDelimiter;
        private System.Windows.Forms.Label LblCSVFormat;
        private IxvoTia.Wo5.GUITools.OKCheckBox ChFirstRowContainsFieldlNames;
        private IxvoTia.Wo5.GUITools.OKBorderEdge BEDGVImportDatenTop;
        private IxvoTia.Wo5.GUITools.OKGrid DGVImportDaten;
        private IxvoTia.Wo5.GUITools.OKHeaderGroupForMask HGpImport;
        private IxvoTia.Wo5.GUITools.OKPanel PanelStartImportVorgang;
        private IxvoTia.Wo5.GUITools.OKBorderEdge okBorderEdge1;
        private IxvoTia.Wo5.GUITools.OKHeaderGroupForMask HGpEinstellungen;
        private IxvoTia.Wo5.GUITools.OKPanel PanelFeldzuordnungLaden;
        private IxvoTia.Wo5.GUITools.OKButton BtnLoadMapping;
        private IxvoTia.Wo5.GUITools.OKBorderEdge BEDGVFeldZuordnungOben;
        private IxvoTia.Wo5.GUITools.OKGrid DGVFeldZuordnung;
        private IxvoTia.Wo5.GUITools.OKCommand CmdSaveMapping;
        private IxvoTia.Wo5.GUITools.OKCommand CmdLoadMapping;
        private System.Windows.Forms.OpenFileDialog OFD;
        private IxvoTia.Wo5.GUITools.OKCommand CmdHaeckchenSetzen;
        private IxvoTia.Wo5.GUITools.OKCommand CmdHaeckchenEntfernen;
        private System.Windows.Forms.GroupBox GrpDefaultValues;
        private System.Windows.Forms.Label lblEinheit;
        private System.Windows.Forms.Label lblMWSt;
        private IxvoTia.Wo5.GUITools.OKCombobox MWSt;
        private IxvoTia.Wo5.GUITools.OKCombobox Einheit;
        private IxvoTia.OfficeKit.Krypton.Toolkit.KryptonContextMenuHeading Heading_Haekchen;
        private IxvoTia.OfficeKit.Krypton.Toolkit.KryptonContextMenuItem MenuItem_Setzen;
        private IxvoTia.OfficeKit.Krypton.Toolkit.KryptonContextMenuItem MenuItem_Entfernen;
        private IxvoTia.Wo5.GUITools.OKRadioButton RbSourceFileEXCEL;
        private IxvoTia.Wo5.GUITools.OKRadioButton RbSourceFileCSV;
        private IxvoTia.Wo5.GUITools.OKTextboxLight InfoSourceFile;
        private System.Windows.Forms.GroupBox GrpImport;
        private System.Windows.Forms.Label LblImportvorgang;
        private IxvoTia.Wo5.GUITools.OKButton BtnImportStarten;
        private IxvoTia.Wo5.GUITools.OKCheckBox ChNichtVorhandeneDatenAnlegen;
        private IxvoTia.Wo5.GUITools.OKCheckBox ChBestehendeDatenAktualisieren;
        private System.Windows.Forms.GroupBox GrpGruppenZuordnung;
        private System.Windows.Forms.Label LblGruppenZuordnung;
        private IxvoTia.Wo5.GUITools.OKCheckListBox ClbArtikelGruppen;
        private IxvoTia.Wo5.GUITools.OKBorderEdge BEDGVFeldZuordnungUnten;
        private IxvoTia.Wo5.GUITools.OKPanel PanelFeldzuordnungSpeichern;
        private IxvoTia.Wo5.GUITools.OKButton BtnSaveMapping;
        private System.Windows.Forms.Label VerleichLbl;
        private IxvoTia.Wo5.GUITools.OKButton HaekchenInfo;
    }
}
