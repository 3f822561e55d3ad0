using IxvoTia.OfficeKit.Krypton.Navigator;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.Wo5.GUITools;

namespace IxvoTia.Wo5.Datenpflege
{
    partial class ArtikelBestand
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
                if (PCS != null)
                    PCS.Dispose();
                PCS = null;
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.SplitContainer1 = new OKSplitContainer();
            this.HGpImportDaten = new OKHeaderGroupForMask();
            this.PanelOpenImportFile = new OKPanel();
            this.GrpImportFile = new System.Windows.Forms.GroupBox();
            this.InfoSourceFile = new OKTextboxLight();
            this.LblOeffnen = new System.Windows.Forms.Label();
            this.BtnLoadExcelFile = new OKButton();
            this.GrpCSV = new System.Windows.Forms.GroupBox();
            this.RbSourceFileEXCEL = new OKRadioButton();
            this.RbSourceFileCSV = new OKRadioButton();
            this.CbxCSVDelimiter = new OKCombobox();
            this.LblCSVFormat = new System.Windows.Forms.Label();
            this.ChFirstRowContainsFieldlNames = new OKCheckBox();
            this.BEDGVImportDatenTop = new OKBorderEdge();
            this.DGVImportDaten = new OKGrid();
            this.Heading_Haekchen = new KryptonContextMenuHeading();
            this.MenuItem_Setzen = new KryptonContextMenuItem();
            this.CmdHaeckchenSetzen = new OKCommand();
            this.MenuItem_Entfernen = new KryptonContextMenuItem();
            this.CmdHaeckchenEntfernen = new OKCommand();
            this.HGpImport = new OKHeaderGroupForMask();
            this.PanelStartImportVorgang = new OKPanel();
            this.GrpLagerort = new System.Windows.Forms.GroupBox();
            this.LblLagerort = new OKLabel();
            this.Opt_LagerortEntfernen = new OKRadioButton();
            this.Opt_LagerortNichtVeraendern = new OKRadioButton();
            this.GrpBestand = new System.Windows.Forms.GroupBox();
            this.LblBestand = new OKLabel();
            this.Opt_BestandSetzen = new OKRadioButton();
            this.Opt_BestandVerrechnen = new OKRadioButton();
            this.GrpImport = new System.Windows.Forms.GroupBox();
            this.LblImportvorgang = new System.Windows.Forms.Label();
            this.BtnImportStarten = new OKButton();
            this.okBorderEdge1 = new OKBorderEdge();
            this.HGpEinstellungen = new OKHeaderGroupForMask();
            this.BEDGVFeldZuordnungUnten = new OKBorderEdge();
            this.PanelFeldzuordnungSpeichern = new OKPanel();
            this.HaekchenInfo = new OKButton();
            this.BtnSaveMapping = new OKButton();
            this.CmdSaveMapping = new OKCommand();
            this.PanelFeldzuordnungLaden = new OKPanel();
            this.BtnLoadMapping = new OKButton();
            this.CmdLoadMapping = new OKCommand();
            this.BEDGVFeldZuordnungOben = new OKBorderEdge();
            this.DGVFeldZuordnung = new OKGrid();
            this.OFD = new System.Windows.Forms.OpenFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.OkNavigatorContent)).BeginInit();
            this.OkNavigatorContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkPanelContent)).BeginInit();
            this.OkPanelContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain)).BeginInit();
            this.OkHeaderGroupMain.Panel.SuspendLayout();
            this.OkHeaderGroupMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkPanelButtonBar)).BeginInit();
            this.OkPanelButtonBar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SplitContainer1)).BeginInit();
            this.SplitContainer1.Panel1.SuspendLayout();
            this.SplitContainer1.Panel2.SuspendLayout();
            this.SplitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.HGpImportDaten)).BeginInit();
            this.HGpImportDaten.Panel.SuspendLayout();
            this.HGpImportDaten.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PanelOpenImportFile)).BeginInit();
            this.PanelOpenImportFile.SuspendLayout();
            this.GrpImportFile.SuspendLayout();
            this.GrpCSV.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGVImportDaten)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.HGpImport)).BeginInit();
            this.HGpImport.Panel.SuspendLayout();
            this.HGpImport.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PanelStartImportVorgang)).BeginInit();
            this.PanelStartImportVorgang.SuspendLayout();
            this.GrpLagerort.SuspendLayout();
            this.GrpBestand.SuspendLayout();
            this.GrpImport.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.HGpEinstellungen)).BeginInit();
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
            this.OkNavigatorContent.Bar.TabBorderStyle = TabBorderStyle.SquareEqualSmall;
            this.OkNavigatorContent.Bar.TabStyle = TabStyle.Dock;
            this.OkNavigatorContent.Button.ButtonDisplayLogic = ButtonDisplayLogic.None;
            this.OkNavigatorContent.Button.CloseButtonAction = CloseButtonAction.None;
            this.OkNavigatorContent.Button.CloseButtonDisplay = ButtonDisplay.Hide;
            this.OkNavigatorContent.Group.GroupBackStyle = PaletteBackStyle.ControlClient;
            this.OkNavigatorContent.Group.GroupBorderStyle = PaletteBorderStyle.ControlClient;
            this.OkNavigatorContent.Size = new System.Drawing.Size(903, 647);
            this.OkNavigatorContent.StateCommon.HeaderGroup.Border.DrawBorders = PaletteDrawBorders.Top;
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
            this.OkPanelContent.Size = new System.Drawing.Size(895, 643);
            // 
            // Wo5StatusBarMain
            // 
            this.Wo5StatusBarMain.Location = new System.Drawing.Point(0, 706);
            this.Wo5StatusBarMain.Size = new System.Drawing.Size(1008, 24);
            // 
            // OkHeaderGroupMain
            // 
            this.OkHeaderGroupMain.Size = new System.Drawing.Size(1008, 682);
            this.OkHeaderGroupMain.StateCommon.Back.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(237)))), ((int)(((byte)(237)))));
            this.OkHeaderGroupMain.StateCommon.Back.ColorStyle = PaletteColorStyle.Solid;
            this.OkHeaderGroupMain.StateCommon.Border.DrawBorders = PaletteDrawBorders.None;
            this.OkHeaderGroupMain.StateCommon.Border.Width = 1;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Border.DrawBorders = PaletteDrawBorders.None;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Border.Width = 1;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.LongText.Color1 = System.Drawing.Color.WhiteSmoke;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.LongText.ColorStyle = PaletteColorStyle.Solid;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.Padding = new System.Windows.Forms.Padding(-1, 7, -1, 5);
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.ShortText.Color1 = System.Drawing.Color.White;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.ShortText.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F);
            this.OkHeaderGroupMain.StateNormal.Border.DrawBorders = PaletteDrawBorders.None;
            this.OkHeaderGroupMain.StateNormal.HeaderPrimary.Border.DrawBorders = PaletteDrawBorders.None;
            this.OkHeaderGroupMain.ValuesPrimary.Description = "12.02.2008";
            this.OkHeaderGroupMain.ValuesPrimary.Heading = "... PluginTitle";
            this.OkHeaderGroupMain.ValuesPrimary.Image = null;
            this.OkHeaderGroupMain.ValuesSecondary.Heading = "";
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
            this.SplitContainer1.Panel1.PanelBackStyle = PaletteBackStyle.PanelAlternate;
            // 
            // SplitContainer1.Panel2
            // 
            this.SplitContainer1.Panel2.Controls.Add(this.HGpImport);
            this.SplitContainer1.Panel2.Controls.Add(this.HGpEinstellungen);
            this.SplitContainer1.Panel2.Padding = new System.Windows.Forms.Padding(15);
            this.SplitContainer1.Panel2.PanelBackStyle = PaletteBackStyle.PanelAlternate;
            this.SplitContainer1.Size = new System.Drawing.Size(895, 643);
            this.SplitContainer1.SplitterDistance = 532;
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
            this.HGpImportDaten.Size = new System.Drawing.Size(517, 613);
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
            this.PanelOpenImportFile.Size = new System.Drawing.Size(513, 280);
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
            this.GrpImportFile.Text = "Importdatei wählen";
            // 
            // InfoSourceFile
            // 
            this.InfoSourceFile.Chars_Allowed = "";
            this.InfoSourceFile.Location = new System.Drawing.Point(20, 62);
            this.InfoSourceFile.MarkTextOnEnter = true;
            this.InfoSourceFile.Name = "InfoSourceFile";
            this.InfoSourceFile.ProvidedInfo = "";
            this.InfoSourceFile.ReadOnly = true;
            this.InfoSourceFile.Size = new System.Drawing.Size(403, 20);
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
            this.LblOeffnen.Text = "Datei aus der Artikeldaten eingelesen werden sollen:";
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
            this.BEDGVImportDatenTop.BorderStyle = PaletteBorderStyle.HeaderPrimary;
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
            this.DGVImportDaten.KitContextMenuItems.Items.AddRange(new KryptonContextMenuItemBase[] {
            this.Heading_Haekchen,
            this.MenuItem_Setzen,
            this.MenuItem_Entfernen});
            this.DGVImportDaten.Location = new System.Drawing.Point(0, 398);
            this.DGVImportDaten.MultiSelect = false;
            this.DGVImportDaten.Name = "DGVImportDaten";
            this.DGVImportDaten.NonSortableMode = false;
            this.DGVImportDaten.RowHeadersVisible = false;
            this.DGVImportDaten.RowHeadersWidth = 20;
            this.DGVImportDaten.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.DGVImportDaten.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGVImportDaten.Size = new System.Drawing.Size(513, 187);
            this.DGVImportDaten.TabIndex = 1;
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
            this.HGpImport.Location = new System.Drawing.Point(15, 235);
            this.HGpImport.Name = "HGpImport";
            // 
            // HGpImport.Panel
            // 
            this.HGpImport.Panel.Controls.Add(this.PanelStartImportVorgang);
            this.HGpImport.Panel.Controls.Add(this.okBorderEdge1);
            this.HGpImport.Size = new System.Drawing.Size(333, 393);
            this.HGpImport.TabIndex = 1;
            this.HGpImport.ValuesPrimary.Heading = "3. Aktualisierung";
            this.HGpImport.ValuesPrimary.Image = null;
            // 
            // PanelStartImportVorgang
            // 
            this.PanelStartImportVorgang.Controls.Add(this.GrpLagerort);
            this.PanelStartImportVorgang.Controls.Add(this.GrpBestand);
            this.PanelStartImportVorgang.Controls.Add(this.GrpImport);
            this.PanelStartImportVorgang.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PanelStartImportVorgang.Location = new System.Drawing.Point(0, 0);
            this.PanelStartImportVorgang.Name = "PanelStartImportVorgang";
            this.PanelStartImportVorgang.Size = new System.Drawing.Size(329, 365);
            this.PanelStartImportVorgang.StateCommon.Color1 = System.Drawing.Color.WhiteSmoke;
            this.PanelStartImportVorgang.TabIndex = 0;
            // 
            // GrpLagerort
            // 
            this.GrpLagerort.BackColor = System.Drawing.Color.Transparent;
            this.GrpLagerort.Controls.Add(this.LblLagerort);
            this.GrpLagerort.Controls.Add(this.Opt_LagerortEntfernen);
            this.GrpLagerort.Controls.Add(this.Opt_LagerortNichtVeraendern);
            this.GrpLagerort.Location = new System.Drawing.Point(17, 149);
            this.GrpLagerort.Name = "GrpLagerort";
            this.GrpLagerort.Size = new System.Drawing.Size(321, 125);
            this.GrpLagerort.TabIndex = 1;
            this.GrpLagerort.TabStop = false;
            this.GrpLagerort.Text = "Lagerort";
            // 
            // LblLagerort
            // 
            this.LblLagerort.AutoSize = false;
            this.LblLagerort.Location = new System.Drawing.Point(23, 29);
            this.LblLagerort.Name = "LblLagerort";
            this.LblLagerort.Size = new System.Drawing.Size(282, 25);
            this.LblLagerort.TabIndex = 0;
            this.LblLagerort.TabStop = false;
            this.LblLagerort.Values.Text = "Bei \"leerem\" Lagerort Lagerinformation...";
            // 
            // Opt_LagerortEntfernen
            // 
            this.Opt_LagerortEntfernen.Location = new System.Drawing.Point(40, 86);
            this.Opt_LagerortEntfernen.Name = "Opt_LagerortEntfernen";
            this.Opt_LagerortEntfernen.Size = new System.Drawing.Size(78, 20);
            this.Opt_LagerortEntfernen.TabIndex = 2;
            this.Opt_LagerortEntfernen.Values.Text = "entfernen.";
            // 
            // Opt_LagerortNichtVeraendern
            // 
            this.Opt_LagerortNichtVeraendern.Location = new System.Drawing.Point(40, 60);
            this.Opt_LagerortNichtVeraendern.Name = "Opt_LagerortNichtVeraendern";
            this.Opt_LagerortNichtVeraendern.Size = new System.Drawing.Size(110, 20);
            this.Opt_LagerortNichtVeraendern.TabIndex = 1;
            this.Opt_LagerortNichtVeraendern.Values.Text = "nicht verändern.";
            // 
            // GrpBestand
            // 
            this.GrpBestand.BackColor = System.Drawing.Color.Transparent;
            this.GrpBestand.Controls.Add(this.LblBestand);
            this.GrpBestand.Controls.Add(this.Opt_BestandSetzen);
            this.GrpBestand.Controls.Add(this.Opt_BestandVerrechnen);
            this.GrpBestand.Location = new System.Drawing.Point(17, 15);
            this.GrpBestand.Name = "GrpBestand";
            this.GrpBestand.Size = new System.Drawing.Size(321, 125);
            this.GrpBestand.TabIndex = 0;
            this.GrpBestand.TabStop = false;
            this.GrpBestand.Text = "Bestand";
            // 
            // LblBestand
            // 
            this.LblBestand.AutoSize = false;
            this.LblBestand.Location = new System.Drawing.Point(23, 26);
            this.LblBestand.Name = "LblBestand";
            this.LblBestand.Size = new System.Drawing.Size(207, 25);
            this.LblBestand.TabIndex = 0;
            this.LblBestand.TabStop = false;
            this.LblBestand.Values.Text = "Neuen Bestandswert...";
            // 
            // Opt_BestandSetzen
            // 
            this.Opt_BestandSetzen.Location = new System.Drawing.Point(40, 83);
            this.Opt_BestandSetzen.Name = "Opt_BestandSetzen";
            this.Opt_BestandSetzen.Size = new System.Drawing.Size(162, 20);
            this.Opt_BestandSetzen.TabIndex = 2;
            this.Opt_BestandSetzen.Values.Text = "als neuen Bestand setzen.";
            // 
            // Opt_BestandVerrechnen
            // 
            this.Opt_BestandVerrechnen.Location = new System.Drawing.Point(40, 57);
            this.Opt_BestandVerrechnen.Name = "Opt_BestandVerrechnen";
            this.Opt_BestandVerrechnen.Size = new System.Drawing.Size(210, 20);
            this.Opt_BestandVerrechnen.TabIndex = 1;
            this.Opt_BestandVerrechnen.Values.Text = "mit aktuellem Bestand verrechnen.";
            // 
            // GrpImport
            // 
            this.GrpImport.BackColor = System.Drawing.Color.Transparent;
            this.GrpImport.Controls.Add(this.LblImportvorgang);
            this.GrpImport.Controls.Add(this.BtnImportStarten);
            this.GrpImport.Location = new System.Drawing.Point(17, 280);
            this.GrpImport.Name = "GrpImport";
            this.GrpImport.Size = new System.Drawing.Size(321, 73);
            this.GrpImport.TabIndex = 2;
            this.GrpImport.TabStop = false;
            // 
            // LblImportvorgang
            // 
            this.LblImportvorgang.BackColor = System.Drawing.Color.Transparent;
            this.LblImportvorgang.Location = new System.Drawing.Point(53, 27);
            this.LblImportvorgang.Name = "LblImportvorgang";
            this.LblImportvorgang.Size = new System.Drawing.Size(125, 28);
            this.LblImportvorgang.TabIndex = 0;
            this.LblImportvorgang.Text = "Aktualisierung:";
            this.LblImportvorgang.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // BtnImportStarten
            // 
            this.BtnImportStarten.Location = new System.Drawing.Point(184, 27);
            this.BtnImportStarten.Name = "BtnImportStarten";
            this.BtnImportStarten.Size = new System.Drawing.Size(121, 28);
            this.BtnImportStarten.TabIndex = 1;
            this.BtnImportStarten.Values.Text = "Starten";
            // 
            // okBorderEdge1
            // 
            this.okBorderEdge1.BorderStyle = PaletteBorderStyle.HeaderPrimary;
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
            this.HGpEinstellungen.Size = new System.Drawing.Size(333, 214);
            this.HGpEinstellungen.TabIndex = 0;
            this.HGpEinstellungen.ValuesPrimary.Heading = "2. Felderzuordnung";
            this.HGpEinstellungen.ValuesPrimary.Image = null;
            // 
            // BEDGVFeldZuordnungUnten
            // 
            this.BEDGVFeldZuordnungUnten.BorderStyle = PaletteBorderStyle.HeaderPrimary;
            this.BEDGVFeldZuordnungUnten.Location = new System.Drawing.Point(57, 124);
            this.BEDGVFeldZuordnungUnten.Name = "BEDGVFeldZuordnungUnten";
            this.BEDGVFeldZuordnungUnten.Size = new System.Drawing.Size(50, 1);
            this.BEDGVFeldZuordnungUnten.TabIndex = 8;
            this.BEDGVFeldZuordnungUnten.TabStop = false;
            this.BEDGVFeldZuordnungUnten.Text = "okBorderEdge1";
            // 
            // PanelFeldzuordnungSpeichern
            // 
            this.PanelFeldzuordnungSpeichern.Controls.Add(this.HaekchenInfo);
            this.PanelFeldzuordnungSpeichern.Controls.Add(this.BtnSaveMapping);
            this.PanelFeldzuordnungSpeichern.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.PanelFeldzuordnungSpeichern.Location = new System.Drawing.Point(0, 146);
            this.PanelFeldzuordnungSpeichern.Name = "PanelFeldzuordnungSpeichern";
            this.PanelFeldzuordnungSpeichern.Size = new System.Drawing.Size(329, 40);
            this.PanelFeldzuordnungSpeichern.StateCommon.Color1 = System.Drawing.Color.WhiteSmoke;
            this.PanelFeldzuordnungSpeichern.TabIndex = 7;
            // 
            // HaekchenInfo
            // 
            this.HaekchenInfo.ButtonStyle = ButtonStyle.Custom1;
            this.HaekchenInfo.Location = new System.Drawing.Point(17, 6);
            this.HaekchenInfo.Name = "HaekchenInfo";
            this.HaekchenInfo.Size = new System.Drawing.Size(25, 25);
            this.HaekchenInfo.TabIndex = 6;
            this.HaekchenInfo.TabStop = false;
            this.HaekchenInfo.Values.Text = ". . .";
            // 
            // BtnSaveMapping
            // 
            this.BtnSaveMapping.ButtonStyle = ButtonStyle.Custom1;
            this.BtnSaveMapping.KryptonCommand = this.CmdSaveMapping;
            this.BtnSaveMapping.Location = new System.Drawing.Point(80, 6);
            this.BtnSaveMapping.Name = "BtnSaveMapping";
            this.BtnSaveMapping.Size = new System.Drawing.Size(258, 28);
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
            this.PanelFeldzuordnungLaden.Size = new System.Drawing.Size(329, 40);
            this.PanelFeldzuordnungLaden.StateCommon.Color1 = System.Drawing.Color.WhiteSmoke;
            this.PanelFeldzuordnungLaden.TabIndex = 0;
            // 
            // BtnLoadMapping
            // 
            this.BtnLoadMapping.ButtonStyle = ButtonStyle.Custom1;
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
            this.BEDGVFeldZuordnungOben.BorderStyle = PaletteBorderStyle.HeaderPrimary;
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
            this.DGVFeldZuordnung.Location = new System.Drawing.Point(137, 69);
            this.DGVFeldZuordnung.MultiSelect = false;
            this.DGVFeldZuordnung.Name = "DGVFeldZuordnung";
            this.DGVFeldZuordnung.NonSortableMode = false;
            this.DGVFeldZuordnung.RowHeadersVisible = false;
            this.DGVFeldZuordnung.RowHeadersWidth = 20;
            this.DGVFeldZuordnung.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.DGVFeldZuordnung.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGVFeldZuordnung.ShowCellErrors = false;
            this.DGVFeldZuordnung.Size = new System.Drawing.Size(185, 56);
            this.DGVFeldZuordnung.TabIndex = 0;
            // 
            // OFD
            // 
            this.OFD.FileName = "openFileDialog1";
            // 
            // ArtikelBestand
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(1008, 730);
            this.ContentAreaFixedSize = false;
            this.CreateTabPagesMenu = false;
            this.MaskViewMode = IxvoTia.OfficeKit.GUIBase.BaseForms.Wo5MaskOnlyInputWindow.ViewMode.Detail;
            this.Name = "ArtikelBestand";
            this.Text = "office freund  -  Mandant: ";
            ((System.ComponentModel.ISupportInitialize)(this.OkNavigatorContent)).EndInit();
            this.OkNavigatorContent.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OkPanelContent)).EndInit();
            this.OkPanelContent.ResumeLayout(false);
            this.OkHeaderGroupMain.Panel.ResumeLayout(false);
            this.OkHeaderGroupMain.Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain)).EndInit();
            this.OkHeaderGroupMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OkPanelButtonBar)).EndInit();
            this.OkPanelButtonBar.ResumeLayout(false);
            this.SplitContainer1.Panel1.ResumeLayout(false);
            this.SplitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.SplitContainer1)).EndInit();
            this.SplitContainer1.ResumeLayout(false);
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
            this.HGpImport.Panel.ResumeLayout(false);
            this.HGpImport.Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.HGpImport)).EndInit();
            this.HGpImport.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.PanelStartImportVorgang)).EndInit();
            this.PanelStartImportVorgang.ResumeLayout(false);
            this.GrpLagerort.ResumeLayout(false);
            this.GrpLagerort.PerformLayout();
            this.GrpBestand.ResumeLayout(false);
            this.GrpBestand.PerformLayout();
            this.GrpImport.ResumeLayout(false);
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

        #endregion

        private OKSplitContainer SplitContainer1;
        private OKHeaderGroupForMask HGpImportDaten;
        private OKPanel PanelOpenImportFile;
        private System.Windows.Forms.GroupBox GrpImportFile;
        private System.Windows.Forms.Label LblOeffnen;
        private OKButton BtnLoadExcelFile;
        private System.Windows.Forms.GroupBox GrpCSV;
        private OKCombobox CbxCSVDelimiter;
        private System.Windows.Forms.Label LblCSVFormat;
        private OKCheckBox ChFirstRowContainsFieldlNames;
        private OKBorderEdge BEDGVImportDatenTop;
        private OKGrid DGVImportDaten;
        private OKHeaderGroupForMask HGpImport;
        private OKPanel PanelStartImportVorgang;
        private OKBorderEdge okBorderEdge1;
        private OKHeaderGroupForMask HGpEinstellungen;
        private OKPanel PanelFeldzuordnungLaden;
        private OKButton BtnLoadMapping;
        private OKBorderEdge BEDGVFeldZuordnungOben;
        private OKGrid DGVFeldZuordnung;
        private OKCommand CmdSaveMapping;
        private OKCommand CmdLoadMapping;
        private System.Windows.Forms.OpenFileDialog OFD;
        private OKCommand CmdHaeckchenSetzen;
        private OKCommand CmdHaeckchenEntfernen;
        private KryptonContextMenuHeading Heading_Haekchen;
        private KryptonContextMenuItem MenuItem_Setzen;
        private KryptonContextMenuItem MenuItem_Entfernen;
        private OKRadioButton RbSourceFileEXCEL;
        private OKRadioButton RbSourceFileCSV;
        private OKTextboxLight InfoSourceFile;
        private System.Windows.Forms.GroupBox GrpImport;
        private System.Windows.Forms.Label LblImportvorgang;
        private OKButton BtnImportStarten;
        private OKBorderEdge BEDGVFeldZuordnungUnten;
        private OKPanel PanelFeldzuordnungSpeichern;
        private OKButton BtnSaveMapping;
        private OKButton HaekchenInfo;
        private System.Windows.Forms.GroupBox GrpLagerort;
        private OKLabel LblLagerort;
        private OKRadioButton Opt_LagerortEntfernen;
        private OKRadioButton Opt_LagerortNichtVeraendern;
        private System.Windows.Forms.GroupBox GrpBestand;
        private OKLabel LblBestand;
        private OKRadioButton Opt_BestandSetzen;
        private OKRadioButton Opt_BestandVerrechnen;
    }
}
