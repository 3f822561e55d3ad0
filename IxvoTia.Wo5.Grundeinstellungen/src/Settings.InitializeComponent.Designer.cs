using System;
using System.Windows.Forms;

using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.Wo5.GUITools;


namespace IxvoTia.Wo5.Grundeinstellungen
{
    public sealed partial class Settings : Wo5MaskOnlyInputWindow
    {
        private void InitializeComponent()
        {
            this.SplitContainer0 = new OKSplitContainer();
            this.HGpKategorie = new OKHeaderGroupForMask();
            this.ListKategorie = new OKListBox();
            this.HGpDetail = new OKHeaderGroupForMask();
            this.SplitContainer1 = new OKSplitContainer();
            this.Content = new OKPanel();
            this.Details = new OKPanel();
            this.SucheinstellungenExtras = new OKPanel();
            this.GrpBoxSuchMaxWerte = new System.Windows.Forms.GroupBox();
            this.chUseMaxCount = new OKCheckBox();
            this.MaxDataSuche = new OKNumericUpDown();
            this.MaxDataFenster = new OKNumericUpDown();
            this.MaxDataFensterLbl = new System.Windows.Forms.Label();
            this.MaxDataSucheLbl = new System.Windows.Forms.Label();
            this.GrpBoxSuchModus = new System.Windows.Forms.GroupBox();
            this.OpNachEnterOderStrgPlusF = new OKRadioButton();
            this.OpStandard = new OKRadioButton();
            this.SuchModusLbl = new System.Windows.Forms.Label();
            this.PanelNummerPreview = new OKPanel();
            this.lblPreview = new System.Windows.Forms.Label();
            this.NummerPreview = new OKTextboxLight();
            this.NetzwerkExtras = new OKPanel();
            this.GrpBoxAktualisierungModus = new System.Windows.Forms.GroupBox();
            this.GrpBoxAktualisierungZeitIntervall = new System.Windows.Forms.GroupBox();
            this.AktualisierungsIntervallEinheitLbl = new System.Windows.Forms.Label();
            this.AktualisierungsIntervallLbl = new System.Windows.Forms.Label();
            this.AktualisierungsIntervall = new IxvoTia.Wo5.GUITools.OKNumericUpDown();
            this.AktualisierungZeitIntervallLbl = new System.Windows.Forms.Label();
            this.OpNoAutomaticRefresh = new OKRadioButton();
            this.OpAutomaticRefresh = new OKRadioButton();
            this.AktualisierungModusLbl = new System.Windows.Forms.Label();
            this.KundennummerExtras = new OKPanel();
            this.GrpBoxKNrInAdr = new System.Windows.Forms.GroupBox();
            this.OpOhneKNr = new OKRadioButton();
            this.OpMitKNr = new OKRadioButton();
            this.KNrInAdrLbl = new System.Windows.Forms.Label();
            this.GrpBoxKNrAutomatic = new System.Windows.Forms.GroupBox();
            this.OpNotAutomatic = new OKRadioButton();
            this.OpAutomatic = new OKRadioButton();
            this.KNrAutomaticLbl = new System.Windows.Forms.Label();
            this.DGV_Details = new OKGrid();
            this.StandardEditor = new OKPanel();
            this.LPStandardEditor = new System.Windows.Forms.TableLayoutPanel();
            this.Ueberschrift = new OKLabel();
            this.TextTxt = new OKTextboxLight();
            this.KontoTxt = new OKTextboxLight();
            this.FristTxt = new IxvoTia.Wo5.GUITools.OKNumericUpDown();
            this.FristLbl = new System.Windows.Forms.Label();
            this.WertLbl = new System.Windows.Forms.Label();
            this.KontoLbl = new OKLabel();
            this.MWStTxt = new OKFormatBox();
            this.MWStLbl = new OKLabel();
            this.KuerzelLbl = new System.Windows.Forms.Label();
            this.WertTxt = new OKFormatBox();
            this.KuerzelTxt = new OKTextboxLight();
            this.InfoTxt = new OKTextboxLight();
            this.IsStandard = new System.Windows.Forms.DataGridViewImageColumn();
            this.BE_ButtonBar_Top = new OKBorderEdge();
            this.ButtonNew = new IxvoTia.OfficeKit.Krypton.Toolkit.KryptonButton();
            this.ButtonDelete = new IxvoTia.OfficeKit.Krypton.Toolkit.KryptonButton();
            this.ButtonEdit = new IxvoTia.OfficeKit.Krypton.Toolkit.KryptonButton();
            this.PanelButtonDetailMode = new OKPanel();
            this.ButtonCancel = new IxvoTia.OfficeKit.Krypton.Toolkit.KryptonButton();
            this.ButtonOK = new IxvoTia.OfficeKit.Krypton.Toolkit.KryptonButton();
            this.PanelButtonEditMode = new OKPanel();
            this.Info = new OKRichTextBox();
            this.ExtrasPanel = new OKPanel();
            this.OkBtnSetEigenAsStandard = new OKButton();
            this.CmdSetEigenAsStandard = new OKCommand();
            ((System.ComponentModel.ISupportInitialize)(this.OkNavigatorContent)).BeginInit();
            this.OkNavigatorContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkPanelContent)).BeginInit();
            this.OkPanelContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain)).BeginInit();
            this.OkHeaderGroupMain.Panel.SuspendLayout();
            this.OkHeaderGroupMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkPanelButtonBar)).BeginInit();
            this.OkPanelButtonBar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SplitContainer0)).BeginInit();
            this.SplitContainer0.Panel1.SuspendLayout();
            this.SplitContainer0.Panel2.SuspendLayout();
            this.SplitContainer0.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.HGpKategorie)).BeginInit();
            this.HGpKategorie.Panel.SuspendLayout();
            this.HGpKategorie.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.HGpDetail)).BeginInit();
            this.HGpDetail.Panel.SuspendLayout();
            this.HGpDetail.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SplitContainer1)).BeginInit();
            this.SplitContainer1.Panel1.SuspendLayout();
            this.SplitContainer1.Panel2.SuspendLayout();
            this.SplitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Content)).BeginInit();
            this.Content.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.StandardEditor)).BeginInit();
            this.StandardEditor.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Details)).BeginInit();
            this.Details.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SucheinstellungenExtras)).BeginInit();
            this.SucheinstellungenExtras.SuspendLayout();
            this.GrpBoxSuchMaxWerte.SuspendLayout();
            this.GrpBoxSuchModus.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PanelNummerPreview)).BeginInit();
            this.PanelNummerPreview.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NetzwerkExtras)).BeginInit();
            this.NetzwerkExtras.SuspendLayout();
            this.GrpBoxAktualisierungModus.SuspendLayout();
            this.GrpBoxAktualisierungZeitIntervall.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.KundennummerExtras)).BeginInit();
            this.KundennummerExtras.SuspendLayout();
            this.GrpBoxKNrInAdr.SuspendLayout();
            this.GrpBoxKNrAutomatic.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGV_Details)).BeginInit();
            this.LPStandardEditor.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PanelButtonDetailMode)).BeginInit();
            this.PanelButtonDetailMode.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PanelButtonEditMode)).BeginInit();
            this.PanelButtonEditMode.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ExtrasPanel)).BeginInit();
            this.ExtrasPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // OkNavigatorContent
            // 
            // 
            // 
            // 
            this.OkNavigatorContent.Bar.BarFirstItemInset = 5;
            this.OkNavigatorContent.Bar.TabBorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.TabBorderStyle.SquareEqualSmall;
            this.OkNavigatorContent.Bar.TabStyle = IxvoTia.OfficeKit.Krypton.Toolkit.TabStyle.Dock;
            // 
            // 
            // 
            this.OkNavigatorContent.Button.ButtonDisplayLogic = IxvoTia.OfficeKit.Krypton.Navigator.ButtonDisplayLogic.None;
            this.OkNavigatorContent.Button.CloseButtonAction = IxvoTia.OfficeKit.Krypton.Navigator.CloseButtonAction.None;
            this.OkNavigatorContent.Button.CloseButtonDisplay = IxvoTia.OfficeKit.Krypton.Navigator.ButtonDisplay.Hide;
            // 
            // 
            // 
            this.OkNavigatorContent.Group.GroupBackStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.ControlGroupBox;
            this.OkNavigatorContent.Group.GroupBorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBorderStyle.ControlGroupBox;
            this.OkNavigatorContent.Size = new System.Drawing.Size(895, 643);
            // 
            // 
            // 
            ((IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDoubleRedirect)(this.OkNavigatorContent.StateCommon.HeaderGroup)).Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Top;
            ((IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDoubleRedirect)(this.OkNavigatorContent.StateCommon.HeaderGroup)).Border.Width = 1;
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
            this.OkPanelContent.Controls.Add(this.SplitContainer0);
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
            // 
            // 
            // 
            ((IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDoubleRedirect)(this.OkHeaderGroupMain.StateCommon)).Back.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(237)))), ((int)(((byte)(237)))));
            ((IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDoubleRedirect)(this.OkHeaderGroupMain.StateCommon)).Back.ColorStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteColorStyle.Solid;
            ((IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDoubleRedirect)(this.OkHeaderGroupMain.StateCommon)).Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.None;
            ((IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDoubleRedirect)(this.OkHeaderGroupMain.StateCommon)).Border.Width = 1;
            // 
            // 
            // 
            ((IxvoTia.OfficeKit.Krypton.Toolkit.PaletteTripleRedirect)(this.OkHeaderGroupMain.StateCommon.HeaderPrimary)).Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.None;
            ((IxvoTia.OfficeKit.Krypton.Toolkit.PaletteTripleRedirect)(this.OkHeaderGroupMain.StateCommon.HeaderPrimary)).Border.Width = 1;
            ((IxvoTia.OfficeKit.Krypton.Toolkit.PaletteTripleRedirect)(this.OkHeaderGroupMain.StateCommon.HeaderPrimary)).Content.LongText.Color1 = System.Drawing.Color.WhiteSmoke;
            ((IxvoTia.OfficeKit.Krypton.Toolkit.PaletteTripleRedirect)(this.OkHeaderGroupMain.StateCommon.HeaderPrimary)).Content.LongText.ColorStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteColorStyle.Solid;
            ((IxvoTia.OfficeKit.Krypton.Toolkit.PaletteTripleRedirect)(this.OkHeaderGroupMain.StateCommon.HeaderPrimary)).Content.Padding = new System.Windows.Forms.Padding(-1, 7, -1, 5);
            ((IxvoTia.OfficeKit.Krypton.Toolkit.PaletteTripleRedirect)(this.OkHeaderGroupMain.StateCommon.HeaderPrimary)).Content.ShortText.Color1 = System.Drawing.Color.White;
            ((IxvoTia.OfficeKit.Krypton.Toolkit.PaletteTripleRedirect)(this.OkHeaderGroupMain.StateCommon.HeaderPrimary)).Content.ShortText.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F);
            // 
            // 
            // 
            ((IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDouble)(this.OkHeaderGroupMain.StateNormal)).Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.None;
            ((IxvoTia.OfficeKit.Krypton.Toolkit.PaletteTriple)(this.OkHeaderGroupMain.StateNormal.HeaderPrimary)).Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.None;
            this.OkHeaderGroupMain.ValuesPrimary.Description = "12.02.2008";
            this.OkHeaderGroupMain.ValuesPrimary.Heading = "... PluginTitle";
            this.OkHeaderGroupMain.ValuesPrimary.Image = null;
            this.OkHeaderGroupMain.ValuesSecondary.Heading = "";
            // 
            // OkPanelButtonBar
            // 
            this.OkPanelButtonBar.Controls.Add(this.OkBtnSetEigenAsStandard);
            this.OkPanelButtonBar.Location = new System.Drawing.Point(898, 0);
            this.OkPanelButtonBar.Size = new System.Drawing.Size(110, 643);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OkButtonExport, 0);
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
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OkButtonSendSplit, 0);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OkButtonSortSplit, 0);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OkBtnSetEigenAsStandard, 0);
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
            // SplitContainer0
            // 
            this.SplitContainer0.Cursor = System.Windows.Forms.Cursors.Default;
            this.SplitContainer0.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SplitContainer0.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.SplitContainer0.IsSplitterFixed = true;
            this.SplitContainer0.Location = new System.Drawing.Point(0, 0);
            this.SplitContainer0.Name = "SplitContainer0";
            // 
            // 
            // 
            this.SplitContainer0.Panel1.Controls.Add(this.HGpKategorie);
            this.SplitContainer0.Panel1.Padding = new System.Windows.Forms.Padding(15, 15, 0, 15);
            ((IxvoTia.OfficeKit.Krypton.Toolkit.KryptonPanel)(this.SplitContainer0.Panel1)).PanelBackStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.ButtonCustom1;
            // 
            // 
            // 
            this.SplitContainer0.Panel2.Controls.Add(this.HGpDetail);
            this.SplitContainer0.Panel2.Padding = new System.Windows.Forms.Padding(15);
            ((IxvoTia.OfficeKit.Krypton.Toolkit.KryptonPanel)(this.SplitContainer0.Panel2)).PanelBackStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.ButtonCustom1;
            this.SplitContainer0.Size = new System.Drawing.Size(895, 643);
            this.SplitContainer0.SplitterDistance = 230;
            this.SplitContainer0.SplitterWidth = 0;
            this.SplitContainer0.TabIndex = 4;
            // 
            // HGpKategorie
            // 
            this.HGpKategorie.Dock = System.Windows.Forms.DockStyle.Fill;
            this.HGpKategorie.HeaderVisibleSecondary = false;
            this.HGpKategorie.Location = new System.Drawing.Point(15, 15);
            this.HGpKategorie.Name = "HGpKategorie";
            // 
            // HGpKategorie.Panel
            // 
            this.HGpKategorie.Panel.Controls.Add(this.ListKategorie);
            this.HGpKategorie.Size = new System.Drawing.Size(215, 613);
            this.HGpKategorie.TabIndex = 5;
            this.HGpKategorie.ValuesPrimary.Heading = "Kategorie";
            this.HGpKategorie.ValuesPrimary.Image = null;
            // 
            // ListKategorie
            // 
            this.ListKategorie.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ListKategorie.Location = new System.Drawing.Point(0, 0);
            this.ListKategorie.Name = "ListKategorie";
            this.ListKategorie.Size = new System.Drawing.Size(211, 585);
            this.ListKategorie.StateCommon.Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.None;
            this.ListKategorie.TabIndex = 0;
            // 
            // HGpDetail
            // 
            this.HGpDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.HGpDetail.HeaderVisibleSecondary = false;
            this.HGpDetail.Location = new System.Drawing.Point(15, 15);
            this.HGpDetail.Name = "HGpDetail";
            // 
            // HGpDetail.Panel
            // 
            this.HGpDetail.Panel.Controls.Add(this.SplitContainer1);
            this.HGpDetail.Panel.Padding = new System.Windows.Forms.Padding(0, 15, 0, 0);
            this.HGpDetail.Size = new System.Drawing.Size(635, 613);
            this.HGpDetail.TabIndex = 6;
            this.HGpDetail.ValuesPrimary.Heading = "Kategorie-Text";
            this.HGpDetail.ValuesPrimary.Image = null;
            // 
            // SplitContainer1
            // 
            this.SplitContainer1.Cursor = System.Windows.Forms.Cursors.Default;
            this.SplitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SplitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.SplitContainer1.IsSplitterFixed = true;
            this.SplitContainer1.Location = new System.Drawing.Point(0, 15);
            this.SplitContainer1.Name = "SplitContainer1";
            this.SplitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // 
            // 
            this.SplitContainer1.Panel1.Controls.Add(this.Content);
            // 
            // 
            // 
            this.SplitContainer1.Panel2.Controls.Add(this.BE_ButtonBar_Top);
            this.SplitContainer1.Panel2.Controls.Add(this.Info);
            this.SplitContainer1.Panel2.Controls.Add(this.PanelButtonDetailMode);
            this.SplitContainer1.Panel2.Controls.Add(this.PanelButtonEditMode);
            this.SplitContainer1.Size = new System.Drawing.Size(631, 570);
            this.SplitContainer1.SplitterDistance = 545;
            this.SplitContainer1.SplitterWidth = 0;
            this.SplitContainer1.TabIndex = 0;
            // 
            // Content
            // 
            this.Content.Controls.Add(this.Details);
            this.Content.Controls.Add(this.StandardEditor);
            this.Content.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Content.Location = new System.Drawing.Point(0,0);
            this.Content.Name = "Content";
            this.Content.Size = new System.Drawing.Size(631, 545);
            this.Content.TabIndex = 0;
            // 
            // Details
            // 
            this.Details.Controls.Add(this.SucheinstellungenExtras);
            this.Details.Controls.Add(this.PanelNummerPreview);
            this.Details.Controls.Add(this.NetzwerkExtras);
            this.Details.Controls.Add(this.KundennummerExtras);
            this.Details.Controls.Add(this.DGV_Details);
            this.Details.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Details.Location = new System.Drawing.Point(0, 0);
            this.Details.Name = "Details";
            this.Details.Size = new System.Drawing.Size(631, 545);
            this.Details.TabIndex = 19;
            // 
            // SucheinstellungenExtras
            // 
            this.SucheinstellungenExtras.Controls.Add(this.GrpBoxSuchMaxWerte);
            this.SucheinstellungenExtras.Controls.Add(this.GrpBoxSuchModus);
            this.SucheinstellungenExtras.Location = new System.Drawing.Point(0, 87);
            this.SucheinstellungenExtras.Name = "SucheinstellungenExtras";
            this.SucheinstellungenExtras.Size = new System.Drawing.Size(639, 250);
            this.SucheinstellungenExtras.StateCommon.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(237)))), ((int)(((byte)(237)))));
            this.SucheinstellungenExtras.TabIndex = 19;
            this.SucheinstellungenExtras.Visible = false;
            // 
            // GrpBoxSuchMaxWerte
            // 
            this.GrpBoxSuchMaxWerte.BackColor = System.Drawing.Color.Transparent;
            this.GrpBoxSuchMaxWerte.Controls.Add(this.chUseMaxCount);
            this.GrpBoxSuchMaxWerte.Controls.Add(this.MaxDataSuche);
            this.GrpBoxSuchMaxWerte.Controls.Add(this.MaxDataFenster);
            this.GrpBoxSuchMaxWerte.Controls.Add(this.MaxDataFensterLbl);
            this.GrpBoxSuchMaxWerte.Controls.Add(this.MaxDataSucheLbl);
            this.GrpBoxSuchMaxWerte.Location = new System.Drawing.Point(362, 10);
            this.GrpBoxSuchMaxWerte.Name = "GrpBoxSuchMaxWerte";
            this.GrpBoxSuchMaxWerte.Size = new System.Drawing.Size(262, 227);
            this.GrpBoxSuchMaxWerte.TabIndex = 1;
            this.GrpBoxSuchMaxWerte.TabStop = false;
            this.GrpBoxSuchMaxWerte.Text = "Maximalzahlen der zu ladenden Datensätze";
            // 
            // chUseMaxCount
            // 
            this.chUseMaxCount.Location = new System.Drawing.Point(11, 39);
            this.chUseMaxCount.Name = "chUseMaxCount";
            this.chUseMaxCount.Size = new System.Drawing.Size(153, 20);
            this.chUseMaxCount.TabIndex = 0;
            this.chUseMaxCount.Values.Text = "Maximalzahl begrenzen";
            // 
            // MaxDataSuche
            // 
            this.MaxDataSuche.AllowButtonSpecToolTips = true;
            this.MaxDataSuche.AlwaysActive = false;
            this.MaxDataSuche.Increment = new decimal(new int[] {
            250,
            0,
            0,
            0});
            this.MaxDataSuche.Location = new System.Drawing.Point(11, 193);
            this.MaxDataSuche.MarkTextOnEnter = true;
            this.MaxDataSuche.Name = "MaxDataSuche";
            this.MaxDataSuche.Maximum = new decimal(new int[] {
            50000,
            0,
            0,
            0});
            this.MaxDataSuche.Minimum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.MaxDataSuche.MinimumSize = new System.Drawing.Size(20, 20);
            this.MaxDataSuche.ProvidedInfo = "";
            this.MaxDataSuche.Size = new System.Drawing.Size(130, 22);
            this.MaxDataSuche.TabIndex = 2;
            this.MaxDataSuche.TabOnEnterKey = true;
            this.MaxDataSuche.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            // 
            // MaxDataFenster
            // 
            this.MaxDataFenster.AllowButtonSpecToolTips = true;
            this.MaxDataFenster.AlwaysActive = false;
            this.MaxDataFenster.Increment = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.MaxDataFenster.Location = new System.Drawing.Point(11, 126);
            this.MaxDataFenster.MarkTextOnEnter = true;
            this.MaxDataFenster.Name = "MaxDataFenster";
            this.MaxDataFenster.Maximum = new decimal(new int[] {
            200000,
            0,
            0,
            0});
            this.MaxDataFenster.Minimum = new decimal(new int[] {
            5000,
            0,
            0,
            0});
            this.MaxDataFenster.MinimumSize = new System.Drawing.Size(20, 20);
            this.MaxDataFenster.ProvidedInfo = "";
            this.MaxDataFenster.Size = new System.Drawing.Size(130, 22);
            this.MaxDataFenster.TabIndex = 1;
            this.MaxDataFenster.TabOnEnterKey = true;
            this.MaxDataFenster.Value = new decimal(new int[] {
            5000,
            0,
            0,
            0});
            // 
            // MaxDataFensterLbl
            // 
            this.MaxDataFensterLbl.Location = new System.Drawing.Point(8, 158);
            this.MaxDataFensterLbl.Name = "MaxDataFensterLbl";
            this.MaxDataFensterLbl.Size = new System.Drawing.Size(248, 37);
            this.MaxDataFensterLbl.TabIndex = 2;
            this.MaxDataFensterLbl.Text = "Zahl der Datensätze, die in Suchen geladen werden:";
            // 
            // MaxDataSucheLbl
            // 
            this.MaxDataSucheLbl.Location = new System.Drawing.Point(8, 90);
            this.MaxDataSucheLbl.Name = "MaxDataSucheLbl";
            this.MaxDataSucheLbl.Size = new System.Drawing.Size(248, 37);
            this.MaxDataSucheLbl.TabIndex = 1;
            this.MaxDataSucheLbl.Text = "Zahl der Datensätze, die in Fenster geladen werden können:";
            // 
            // GrpBoxSuchModus
            // 
            this.GrpBoxSuchModus.BackColor = System.Drawing.Color.Transparent;
            this.GrpBoxSuchModus.Controls.Add(this.OpNachEnterOderStrgPlusF);
            this.GrpBoxSuchModus.Controls.Add(this.OpStandard);
            this.GrpBoxSuchModus.Controls.Add(this.SuchModusLbl);
            this.GrpBoxSuchModus.Location = new System.Drawing.Point(13, 10);
            this.GrpBoxSuchModus.Name = "GrpBoxSuchModus";
            this.GrpBoxSuchModus.Size = new System.Drawing.Size(343, 227);
            this.GrpBoxSuchModus.TabIndex = 0;
            this.GrpBoxSuchModus.TabStop = false;
            this.GrpBoxSuchModus.Text = "Auslösung der Suche in Schnellsuchfeldern";
            // 
            // OpNachEnterOderStrgPlusF
            // 
            this.OpNachEnterOderStrgPlusF.Location = new System.Drawing.Point(23, 99);
            this.OpNachEnterOderStrgPlusF.Name = "OpNachEnterOderStrgPlusF";
            this.OpNachEnterOderStrgPlusF.Size = new System.Drawing.Size(270, 20);
            this.OpNachEnterOderStrgPlusF.TabIndex = 1;
            this.OpNachEnterOderStrgPlusF.Values.Text = "Suche erst bei \'Enter\', bzw. \'Strg+F\' ausführen";
            // 
            // OpStandard
            // 
            this.OpStandard.Checked = true;
            this.OpStandard.Location = new System.Drawing.Point(23, 70);
            this.OpStandard.Name = "OpStandard";
            this.OpStandard.Size = new System.Drawing.Size(326, 20);
            this.OpStandard.TabIndex = 0;
            this.OpStandard.Values.Text = "Suche nach dem zweiten eingegebenen Zeichen starten";
            // 
            // SuchModusLbl
            // 
            this.SuchModusLbl.Location = new System.Drawing.Point(20, 27);
            this.SuchModusLbl.Name = "SuchModusLbl";
            this.SuchModusLbl.Size = new System.Drawing.Size(248, 37);
            this.SuchModusLbl.TabIndex = 0;
            this.SuchModusLbl.Text = "Wählen Sie aus, wie die Schnellsuche gestartet werden soll.";
            // 
            // PanelNummerPreview
            // 
            this.PanelNummerPreview.Controls.Add(this.lblPreview);
            this.PanelNummerPreview.Controls.Add(this.NummerPreview);
            this.PanelNummerPreview.Location = new System.Drawing.Point(1, 278);
            this.PanelNummerPreview.Name = "PanelNummerPreview";
            this.PanelNummerPreview.Size = new System.Drawing.Size(639, 37);
            this.PanelNummerPreview.StateCommon.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(237)))), ((int)(((byte)(237)))));
            this.PanelNummerPreview.TabIndex = 18;
            this.PanelNummerPreview.Visible = false;
            // 
            // lblPreview
            // 
            this.lblPreview.BackColor = System.Drawing.Color.Transparent;
            this.lblPreview.Location = new System.Drawing.Point(12, 9);
            this.lblPreview.Name = "lblPreview";
            this.lblPreview.Size = new System.Drawing.Size(356, 20);
            this.lblPreview.TabIndex = 2;
            this.lblPreview.Text = "Vorschau:";
            this.lblPreview.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // NummerPreview
            // 
            this.NummerPreview.Chars_Allowed = "";
            this.NummerPreview.Location = new System.Drawing.Point(374, 9);
            this.NummerPreview.MarkTextOnEnter = true;
            this.NummerPreview.Name = "NummerPreview";
            this.NummerPreview.ProvidedInfo = "";
            this.NummerPreview.Size = new System.Drawing.Size(251, 20);
            this.NummerPreview.TabIndex = 1;
            this.NummerPreview.TabOnEnterKey = true;
            this.NummerPreview.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // NetzwerkExtras
            // 
            this.NetzwerkExtras.Controls.Add(this.GrpBoxAktualisierungModus);
            this.NetzwerkExtras.Location = new System.Drawing.Point(0, 54);
            this.NetzwerkExtras.Name = "NetzwerkExtras";
            this.NetzwerkExtras.Size = new System.Drawing.Size(639, 213);
            this.NetzwerkExtras.StateCommon.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(237)))), ((int)(((byte)(237)))));
            this.NetzwerkExtras.TabIndex = 0;
            this.NetzwerkExtras.Visible = false;
            // 
            // GrpBoxAktualisierungModus
            // 
            this.GrpBoxAktualisierungModus.BackColor = System.Drawing.Color.Transparent;
            this.GrpBoxAktualisierungModus.Controls.Add(this.GrpBoxAktualisierungZeitIntervall);
            this.GrpBoxAktualisierungModus.Controls.Add(this.OpNoAutomaticRefresh);
            this.GrpBoxAktualisierungModus.Controls.Add(this.OpAutomaticRefresh);
            this.GrpBoxAktualisierungModus.Controls.Add(this.AktualisierungModusLbl);
            this.GrpBoxAktualisierungModus.Location = new System.Drawing.Point(13, 12);
            this.GrpBoxAktualisierungModus.Name = "GrpBoxAktualisierungModus";
            this.GrpBoxAktualisierungModus.Size = new System.Drawing.Size(613, 187);
            this.GrpBoxAktualisierungModus.TabIndex = 0;
            this.GrpBoxAktualisierungModus.TabStop = false;
            this.GrpBoxAktualisierungModus.Text = "Daten von anderen Rechnern";
            // 
            // GrpBoxAktualisierungZeitIntervall
            // 
            this.GrpBoxAktualisierungZeitIntervall.BackColor = System.Drawing.Color.Transparent;
            this.GrpBoxAktualisierungZeitIntervall.Controls.Add(this.AktualisierungsIntervallEinheitLbl);
            this.GrpBoxAktualisierungZeitIntervall.Controls.Add(this.AktualisierungsIntervallLbl);
            this.GrpBoxAktualisierungZeitIntervall.Controls.Add(this.AktualisierungsIntervall);
            this.GrpBoxAktualisierungZeitIntervall.Controls.Add(this.AktualisierungZeitIntervallLbl);
            this.GrpBoxAktualisierungZeitIntervall.Location = new System.Drawing.Point(329, 27);
            this.GrpBoxAktualisierungZeitIntervall.Name = "GrpBoxAktualisierungZeitIntervall";
            this.GrpBoxAktualisierungZeitIntervall.Size = new System.Drawing.Size(271, 138);
            this.GrpBoxAktualisierungZeitIntervall.TabIndex = 2;
            this.GrpBoxAktualisierungZeitIntervall.TabStop = false;
            this.GrpBoxAktualisierungZeitIntervall.Text = "Aktualisierungsintervall";
            // 
            // AktualisierungsIntervallEinheitLbl
            // 
            this.AktualisierungsIntervallEinheitLbl.Location = new System.Drawing.Point(207, 93);
            this.AktualisierungsIntervallEinheitLbl.Name = "AktualisierungsIntervallEinheitLbl";
            this.AktualisierungsIntervallEinheitLbl.Size = new System.Drawing.Size(64, 19);
            this.AktualisierungsIntervallEinheitLbl.TabIndex = 4;
            this.AktualisierungsIntervallEinheitLbl.Text = "Sekunden";
            this.AktualisierungsIntervallEinheitLbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // AktualisierungsIntervallLbl
            // 
            this.AktualisierungsIntervallLbl.Location = new System.Drawing.Point(20, 93);
            this.AktualisierungsIntervallLbl.Name = "AktualisierungsIntervallLbl";
            this.AktualisierungsIntervallLbl.Size = new System.Drawing.Size(105, 19);
            this.AktualisierungsIntervallLbl.TabIndex = 0;
            this.AktualisierungsIntervallLbl.Text = "Aktualisierungszeit:";
            this.AktualisierungsIntervallLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // AktualisierungsIntervall
            // 
            this.AktualisierungsIntervall.AlwaysActive = false;
            this.AktualisierungsIntervall.Increment = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.AktualisierungsIntervall.Location = new System.Drawing.Point(131, 93);
            this.AktualisierungsIntervall.MarkTextOnEnter = true;
            this.AktualisierungsIntervall.Name = "AktualisierungsIntervall";
            this.AktualisierungsIntervall.Maximum = new decimal(new int[] {
            3600,
            0,
            0,
            0});
            this.AktualisierungsIntervall.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.AktualisierungsIntervall.ProvidedInfo = "";
            this.AktualisierungsIntervall.Size = new System.Drawing.Size(70, 22);
            this.AktualisierungsIntervall.TabIndex = 2;
            this.AktualisierungsIntervall.TabOnEnterKey = true;
            this.AktualisierungsIntervall.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            // 
            // AktualisierungZeitIntervallLbl
            // 
            this.AktualisierungZeitIntervallLbl.Location = new System.Drawing.Point(20, 29);
            this.AktualisierungZeitIntervallLbl.Name = "AktualisierungZeitIntervallLbl";
            this.AktualisierungZeitIntervallLbl.Size = new System.Drawing.Size(236, 52);
            this.AktualisierungZeitIntervallLbl.TabIndex = 1;
            this.AktualisierungZeitIntervallLbl.Text = "Wählen Sie die Zeitspanne, nach der neue bzw. bearbeitete Daten von anderen Arbeitsplätzen automatisch aktualisiert werden sollen.";
            // 
            // OpNoAutomaticRefresh
            // 
            this.OpNoAutomaticRefresh.Location = new System.Drawing.Point(23, 99);
            this.OpNoAutomaticRefresh.Name = "OpNoAutomaticRefresh";
            this.OpNoAutomaticRefresh.Size = new System.Drawing.Size(304, 20);
            this.OpNoAutomaticRefresh.TabIndex = 1;
            this.OpNoAutomaticRefresh.Values.Text = "Nicht automatisch aktualisieren  (Einzelplatzbetrieb)";
            // 
            // OpAutomaticRefresh
            // 
            this.OpAutomaticRefresh.Checked = true;
            this.OpAutomaticRefresh.Location = new System.Drawing.Point(23, 70);
            this.OpAutomaticRefresh.Name = "OpAutomaticRefresh";
            this.OpAutomaticRefresh.Size = new System.Drawing.Size(264, 20);
            this.OpAutomaticRefresh.TabIndex = 0;
            this.OpAutomaticRefresh.Values.Text = "Automatisch aktualisieren (Netzwerkbetrieb)";
            // 
            // AktualisierungModusLbl
            // 
            this.AktualisierungModusLbl.Location = new System.Drawing.Point(20, 27);
            this.AktualisierungModusLbl.Name = "AktualisierungModusLbl";
            this.AktualisierungModusLbl.Size = new System.Drawing.Size(248, 37);
            this.AktualisierungModusLbl.TabIndex = 0;
            this.AktualisierungModusLbl.Text = "Wählen Sie, wie Daten von anderen Arbeitsplatzrechnern aktualisiert werden sollen." +
                "";
            // 
            // KundennummerExtras
            // 
            this.KundennummerExtras.Controls.Add(this.GrpBoxKNrInAdr);
            this.KundennummerExtras.Controls.Add(this.GrpBoxKNrAutomatic);
            this.KundennummerExtras.Location = new System.Drawing.Point(0, 321);
            this.KundennummerExtras.Name = "KundennummerExtras";
            this.KundennummerExtras.Size = new System.Drawing.Size(639, 165);
            this.KundennummerExtras.StateCommon.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(237)))), ((int)(((byte)(237)))));
            this.KundennummerExtras.TabIndex = 17;
            this.KundennummerExtras.Visible = false;
            // 
            // GrpBoxKNrInAdr
            // 
            this.GrpBoxKNrInAdr.BackColor = System.Drawing.Color.Transparent;
            this.GrpBoxKNrInAdr.Controls.Add(this.OpOhneKNr);
            this.GrpBoxKNrInAdr.Controls.Add(this.OpMitKNr);
            this.GrpBoxKNrInAdr.Controls.Add(this.KNrInAdrLbl);
            this.GrpBoxKNrInAdr.Location = new System.Drawing.Point(328, 12);
            this.GrpBoxKNrInAdr.Name = "GrpBoxKNrInAdr";
            this.GrpBoxKNrInAdr.Size = new System.Drawing.Size(298, 138);
            this.GrpBoxKNrInAdr.TabIndex = 1;
            this.GrpBoxKNrInAdr.TabStop = false;
            this.GrpBoxKNrInAdr.Text = "In Adressfeld";
            // 
            // OpOhneKNr
            // 
            this.OpOhneKNr.Location = new System.Drawing.Point(23, 99);
            this.OpOhneKNr.Name = "OpOhneKNr";
            this.OpOhneKNr.Size = new System.Drawing.Size(144, 20);
            this.OpOhneKNr.TabIndex = 1;
            this.OpOhneKNr.Values.Text = "Ohne Kundennummer";
            // 
            // OpMitKNr
            // 
            this.OpMitKNr.Checked = true;
            this.OpMitKNr.Location = new System.Drawing.Point(23, 70);
            this.OpMitKNr.Name = "OpMitKNr";
            this.OpMitKNr.Size = new System.Drawing.Size(132, 20);
            this.OpMitKNr.TabIndex = 0;
            this.OpMitKNr.Values.Text = "Mit Kundennummer";
            // 
            // KNrInAdrLbl
            // 
            this.KNrInAdrLbl.Location = new System.Drawing.Point(20, 27);
            this.KNrInAdrLbl.Name = "KNrInAdrLbl";
            this.KNrInAdrLbl.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.KNrInAdrLbl.Size = new System.Drawing.Size(252, 37);
            this.KNrInAdrLbl.TabIndex = 1;
            this.KNrInAdrLbl.Text = "Wählen Sie, ob die Kundennummer in Adressfeldern in Druckberichten ausgegeben werd" +
                "en soll.";
            // 
            // GrpBoxKNrAutomatic
            // 
            this.GrpBoxKNrAutomatic.BackColor = System.Drawing.Color.Transparent;
            this.GrpBoxKNrAutomatic.Controls.Add(this.OpNotAutomatic);
            this.GrpBoxKNrAutomatic.Controls.Add(this.OpAutomatic);
            this.GrpBoxKNrAutomatic.Controls.Add(this.KNrAutomaticLbl);
            this.GrpBoxKNrAutomatic.Location = new System.Drawing.Point(13, 12);
            this.GrpBoxKNrAutomatic.Name = "GrpBoxKNrAutomatic";
            this.GrpBoxKNrAutomatic.Size = new System.Drawing.Size(309, 138);
            this.GrpBoxKNrAutomatic.TabIndex = 0;
            this.GrpBoxKNrAutomatic.TabStop = false;
            this.GrpBoxKNrAutomatic.Text = "Automatisch erzeugen";
            // 
            // OpNotAutomatic
            // 
            this.OpNotAutomatic.Location = new System.Drawing.Point(23, 99);
            this.OpNotAutomatic.Name = "OpNotAutomatic";
            this.OpNotAutomatic.Size = new System.Drawing.Size(176, 20);
            this.OpNotAutomatic.TabIndex = 1;
            this.OpNotAutomatic.Values.Text = "Nicht automatisch erzeugen";
            // 
            // OpAutomatic
            // 
            this.OpAutomatic.Checked = true;
            this.OpAutomatic.Location = new System.Drawing.Point(23, 70);
            this.OpAutomatic.Name = "OpAutomatic";
            this.OpAutomatic.Size = new System.Drawing.Size(145, 20);
            this.OpAutomatic.TabIndex = 0;
            this.OpAutomatic.Values.Text = "Automatisch erzeugen";
            // 
            // KNrAutomaticLbl
            // 
            this.KNrAutomaticLbl.Location = new System.Drawing.Point(20, 27);
            this.KNrAutomaticLbl.Name = "KNrAutomaticLbl";
            this.KNrAutomaticLbl.Size = new System.Drawing.Size(248, 37);
            this.KNrAutomaticLbl.TabIndex = 0;
            this.KNrAutomaticLbl.Text = "Wählen Sie, ob Kundennummern bei neuen Adressen automatisch erzeugt werden sollen" +
                ".";
            // 
            // DGV_Details
            // 
            this.DGV_Details.AllowUserToOrderColumns = true;
            this.DGV_Details.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGV_Details.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {this.IsStandard});
            this.DGV_Details.DrawInfoNoData = false;
            this.DGV_Details.Location = new System.Drawing.Point(10, 13);
            this.DGV_Details.Name = "DGV_Details";
            this.DGV_Details.NonSortableMode = false;
            this.DGV_Details.RowHeadersWidth = 20;
            this.DGV_Details.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.DGV_Details.Size = new System.Drawing.Size(215, 171);
            this.DGV_Details.TabIndex = 16;
            this.DGV_Details.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.DGV_Details_CellValueNeeded);
            // 
            // LPStandardEditor
            // 
            this.LPStandardEditor.BackColor = System.Drawing.Color.Transparent;
            this.LPStandardEditor.ColumnCount = 3;
            this.LPStandardEditor.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.LPStandardEditor.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.LPStandardEditor.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.LPStandardEditor.Controls.Add(this.Ueberschrift, 0, 0);
            this.LPStandardEditor.Controls.Add(this.TextTxt, 0, 1);
            this.LPStandardEditor.Controls.Add(this.FristTxt, 1, 2);
            this.LPStandardEditor.Controls.Add(this.FristLbl, 0, 2);
            this.LPStandardEditor.Controls.Add(this.WertLbl, 0, 3);
            this.LPStandardEditor.Controls.Add(this.KuerzelLbl, 0, 4);
            this.LPStandardEditor.Controls.Add(this.WertTxt, 1, 3);
            this.LPStandardEditor.Controls.Add(this.KuerzelTxt, 1, 4);
            this.LPStandardEditor.Controls.Add(this.ExtrasPanel, 0, 5);
            this.LPStandardEditor.Controls.Add(this.InfoTxt, 0, 6);
            this.LPStandardEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.LPStandardEditor.Location = new System.Drawing.Point(10, 10);
            this.LPStandardEditor.Name = "LPStandardEditor";
            this.LPStandardEditor.RowCount = 7;
            this.LPStandardEditor.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.LPStandardEditor.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.LPStandardEditor.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.LPStandardEditor.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.LPStandardEditor.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.LPStandardEditor.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.LPStandardEditor.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.LPStandardEditor.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.LPStandardEditor.Size = new System.Drawing.Size(611, 525);
            this.LPStandardEditor.TabIndex = 7;
            // 
            // Ueberschrift
            // 
            this.Ueberschrift.AutoSize = false;
            this.LPStandardEditor.SetColumnSpan(this.Ueberschrift, 3);
            this.Ueberschrift.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Ueberschrift.Location = new System.Drawing.Point(3, 3);
            this.Ueberschrift.Name = "Ueberschrift";
            this.Ueberschrift.Size = new System.Drawing.Size(605, 25);
            this.Ueberschrift.TabIndex = 0;
            this.Ueberschrift.TabStop = false;
            this.Ueberschrift.Values.Text = "Überschrift";
            // 
            // TextTxt
            // 
            this.TextTxt.Chars_Allowed = "";
            this.LPStandardEditor.SetColumnSpan(this.TextTxt, 3);
            this.TextTxt.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TextTxt.Location = new System.Drawing.Point(3, 34);
            this.TextTxt.MarkTextOnEnter = false;
            this.TextTxt.Multiline = true;
            this.TextTxt.Name = "TextTxt";
            this.TextTxt.ProvidedInfo = "";
            this.TextTxt.Size = new System.Drawing.Size(605, 94);
            this.TextTxt.TabIndex = 0;
            this.TextTxt.TabOnEnterKey = true;
            // 
            // KontoTxt
            // 
            this.KontoTxt.Chars_Allowed = "";
            this.KontoTxt.Location = new System.Drawing.Point(127, cMinButtonBarHeight);
            this.KontoTxt.MarkTextOnEnter = true;
            this.KontoTxt.Name = "KontoTxt";
            this.KontoTxt.ProvidedInfo = "";
            this.KontoTxt.Size = new System.Drawing.Size(363, 20);
            this.KontoTxt.TabIndex = 10;
            this.KontoTxt.TabOnEnterKey = true;
            // 
            // FristTxt
            // 
            this.FristTxt.AlwaysActive = false;
            this.LPStandardEditor.SetColumnSpan(this.FristTxt, 2);
            this.FristTxt.Dock = System.Windows.Forms.DockStyle.Fill;
            this.FristTxt.Location = new System.Drawing.Point(9, 134);
            this.FristTxt.MarkTextOnEnter = true;
            this.FristTxt.Name = "FristTxt";
            this.FristTxt.ProvidedInfo = "";
            this.FristTxt.Size = new System.Drawing.Size(599, 22);
            this.FristTxt.TabIndex = 1;
            this.FristTxt.TabOnEnterKey = true;
            this.FristTxt.UpDownAlign = System.Windows.Forms.LeftRightAlignment.Left;
            // 
            // FristLbl
            // 
            this.FristLbl.AutoSize = true;
            this.FristLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.FristLbl.Location = new System.Drawing.Point(3, 134);
            this.FristLbl.Margin = new System.Windows.Forms.Padding(3);
            this.FristLbl.Name = "FristLbl";
            this.FristLbl.Size = new System.Drawing.Size(1, 22);
            this.FristLbl.TabIndex = 3;
            // 
            // WertLbl
            // 
            this.WertLbl.AutoSize = true;
            this.WertLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.WertLbl.Location = new System.Drawing.Point(3, 162);
            this.WertLbl.Margin = new System.Windows.Forms.Padding(3);
            this.WertLbl.Name = "WertLbl";
            this.WertLbl.Size = new System.Drawing.Size(1, 20);
            this.WertLbl.TabIndex = 2;
            // 
            // KontoLbl
            // 
            this.KontoLbl.AutoSize = false;
            this.KontoLbl.Location = new System.Drawing.Point(31, cMinButtonBarHeight);
            this.KontoLbl.Name = "KontoLbl";
            this.KontoLbl.Size = new System.Drawing.Size(90, 20);
            this.KontoLbl.StateCommon.ShortText.TextH = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteRelativeAlign.Far;
            this.KontoLbl.TabIndex = 12;
            this.KontoLbl.TabStop = false;
            this.KontoLbl.Values.Text = "Konto:";
            // 
            // MWStTxt
            // 
            this.MWStTxt.Chars_Allowed = "";
            this.MWStTxt.Location = new System.Drawing.Point(127, 20);
            this.MWStTxt.MarkTextOnEnter = true;
            this.MWStTxt.Name = "MWStTxt";
            this.MWStTxt.ProvidedInfo = "";
            this.MWStTxt.Size = new System.Drawing.Size(363, 20);
            this.MWStTxt.TabIndex = 9;
            this.MWStTxt.TabOnEnterKey = true;
            // 
            // MWStLbl
            // 
            this.MWStLbl.AutoSize = false;
            this.MWStLbl.Location = new System.Drawing.Point(31, 20);
            this.MWStLbl.Name = "MWStLbl";
            this.MWStLbl.Size = new System.Drawing.Size(90, 20);
            this.MWStLbl.StateCommon.ShortText.TextH = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteRelativeAlign.Far;
            this.MWStLbl.TabIndex = 11;
            this.MWStLbl.TabStop = false;
            this.MWStLbl.Values.Text = "MWSt:";
            // 
            // KuerzelLbl
            // 
            this.KuerzelLbl.AutoSize = true;
            this.KuerzelLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.KuerzelLbl.Location = new System.Drawing.Point(3, 188);
            this.KuerzelLbl.Margin = new System.Windows.Forms.Padding(3);
            this.KuerzelLbl.Name = "KuerzelLbl";
            this.KuerzelLbl.Size = new System.Drawing.Size(1, 20);
            this.KuerzelLbl.TabIndex = 3;
            // 
            // WertTxt
            // 
            this.WertTxt.Chars_Allowed = "";
            this.LPStandardEditor.SetColumnSpan(this.WertTxt, 2);
            this.WertTxt.Dock = System.Windows.Forms.DockStyle.Fill;
            this.WertTxt.Location = new System.Drawing.Point(9, 162);
            this.WertTxt.MarkTextOnEnter = true;
            this.WertTxt.Name = "WertTxt";
            this.WertTxt.ProvidedInfo = "";
            this.WertTxt.Size = new System.Drawing.Size(599, 20);
            this.WertTxt.TabIndex = 7;
            this.WertTxt.TabOnEnterKey = true;
            // 
            // KuerzelTxt
            // 
            this.KuerzelTxt.Chars_Allowed = "";
            this.LPStandardEditor.SetColumnSpan(this.KuerzelTxt, 2);
            this.KuerzelTxt.Dock = System.Windows.Forms.DockStyle.Fill;
            this.KuerzelTxt.Location = new System.Drawing.Point(9, 188);
            this.KuerzelTxt.MarkTextOnEnter = true;
            this.KuerzelTxt.Name = "KuerzelTxt";
            this.KuerzelTxt.ProvidedInfo = "";
            this.KuerzelTxt.Size = new System.Drawing.Size(599, 20);
            this.KuerzelTxt.TabIndex = 8;
            this.KuerzelTxt.TabOnEnterKey = true;
            // 
            // InfoTxt
            // 
            this.InfoTxt.Chars_Allowed = "";
            this.LPStandardEditor.SetColumnSpan(this.InfoTxt, 3);
            this.InfoTxt.Dock = System.Windows.Forms.DockStyle.Fill;
            this.InfoTxt.Location = new System.Drawing.Point(3, 314);
            this.InfoTxt.MarkTextOnEnter = true;
            this.InfoTxt.Multiline = true;
            this.InfoTxt.Name = "InfoTxt";
            this.InfoTxt.ProvidedInfo = "";
            this.InfoTxt.ReadOnly = true;
            this.InfoTxt.Size = new System.Drawing.Size(605, 215);
            // 
            // InfoTxt.StateCommon
            // 
            this.InfoTxt.StateCommon.Back.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(128)))));
            this.InfoTxt.TabIndex = 4;
            this.InfoTxt.TabOnEnterKey = true;
            this.InfoTxt.TabStop = false;
            // 
            // IsStandard
            // 
            this.IsStandard.HeaderText = "Standard";
            this.IsStandard.Image = global::IxvoTia.Wo5.Grundeinstellungen.Properties.Resources._1x1;
            this.IsStandard.Name = "IsStandard";
            this.IsStandard.ReadOnly = true;
            this.IsStandard.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.IsStandard.Visible = false;
            // 
            // BE_ButtonBar_Top
            // 
            this.BE_ButtonBar_Top.BorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBorderStyle.HeaderPrimary;
            this.BE_ButtonBar_Top.Dock = System.Windows.Forms.DockStyle.Top;
            this.BE_ButtonBar_Top.Location = new System.Drawing.Point(0, 0);
            this.BE_ButtonBar_Top.Name = "BE_ButtonBar_Top";
            this.BE_ButtonBar_Top.Size = new System.Drawing.Size(631, 1);
            this.BE_ButtonBar_Top.TabIndex = 166;
            this.BE_ButtonBar_Top.TabStop = false;
            this.BE_ButtonBar_Top.Text = "okBorderEdge2";
            this.BE_ButtonBar_Top.Visible = false;
            // 
            // ButtonNew
            // 
            this.ButtonNew.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ButtonNew.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.ButtonSpec;
            this.ButtonNew.Location = new System.Drawing.Point(51, 0);
            this.ButtonNew.Name = "ButtonNew";
            this.ButtonNew.Size = new System.Drawing.Size(94, 27);
            this.ButtonNew.TabIndex = 0;
            this.ButtonNew.Values.Text = "Neu...";
            // 
            // ButtonDelete
            // 
            this.ButtonDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ButtonDelete.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.ButtonSpec;
            this.ButtonDelete.Location = new System.Drawing.Point(251, 0);
            this.ButtonDelete.Name = "ButtonDelete";
            this.ButtonDelete.Size = new System.Drawing.Size(94, 27);
            this.ButtonDelete.TabIndex = 2;
            this.ButtonDelete.Values.Text = "Löschen";
            // 
            // ButtonEdit
            // 
            this.ButtonEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ButtonEdit.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.ButtonSpec;
            this.ButtonEdit.Location = new System.Drawing.Point(151, 0);
            this.ButtonEdit.Name = "ButtonEdit";
            this.ButtonEdit.Size = new System.Drawing.Size(94, 27);
            this.ButtonEdit.TabIndex = 1;
            this.ButtonEdit.Values.Text = "Bearbeiten...";
            // 
            // PanelButtonDetailMode
            // 
            this.PanelButtonDetailMode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.PanelButtonDetailMode.Controls.Add(this.ButtonNew);
            this.PanelButtonDetailMode.Controls.Add(this.ButtonDelete);
            this.PanelButtonDetailMode.Controls.Add(this.ButtonEdit);
            this.PanelButtonDetailMode.Location = new System.Drawing.Point(246, 5);
            this.PanelButtonDetailMode.Name = "PanelButtonDetailMode";
            this.PanelButtonDetailMode.Size = new System.Drawing.Size(359, 27);
            this.PanelButtonDetailMode.TabIndex = 0;
            // 
            // ButtonCancel
            // 
            this.ButtonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ButtonCancel.Location = new System.Drawing.Point(251, 0);
            this.ButtonCancel.Name = "ButtonCancel";
            this.ButtonCancel.Size = new System.Drawing.Size(94, 27);
            this.ButtonCancel.TabIndex = 1;
            this.ButtonCancel.Values.Text = "Abbrechen";
            // 
            // ButtonOK
            // 
            this.ButtonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ButtonOK.Location = new System.Drawing.Point(151, 0);
            this.ButtonOK.Name = "ButtonOK";
            this.ButtonOK.Size = new System.Drawing.Size(94, 27);
            this.ButtonOK.TabIndex = 0;
            this.ButtonOK.Values.Text = "OK";
            // 
            // PanelButtonEditMode
            // 
            this.PanelButtonEditMode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.PanelButtonEditMode.Controls.Add(this.ButtonCancel);
            this.PanelButtonEditMode.Controls.Add(this.ButtonOK);
            this.PanelButtonEditMode.Location = new System.Drawing.Point(246, 5);
            this.PanelButtonEditMode.Name = "PanelButtonEditMode";
            this.PanelButtonEditMode.Size = new System.Drawing.Size(359, 27);
            this.PanelButtonEditMode.TabIndex = 1;
            // 
            // Info
            // 
            this.Info.AlwaysActive = false;
            this.Info.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Info.ForeColor = System.Drawing.Color.Black;
            this.Info.Location = new System.Drawing.Point(3, 0);
            this.Info.Name = "Info";
            this.Info.ReadOnly = true;
            this.Info.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Both;
            // 
            // 
            // 
            this.Info.StateActive.Back.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(237)))), ((int)(((byte)(237)))));
            this.Info.StateActive.Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Top;
            this.Info.StateActive.Content.Padding = new System.Windows.Forms.Padding(20);
            // 
            // 
            // 
            this.Info.StateCommon.Content.Color1 = System.Drawing.Color.Black;
            this.Info.StateCommon.Content.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            // 
            // 
            // 
            this.Info.StateNormal.Back.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(237)))), ((int)(((byte)(237)))));
            this.Info.StateNormal.Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Top;
            this.Info.StateNormal.Content.Padding = new System.Windows.Forms.Padding(20);
            this.Info.Size = new System.Drawing.Size(100, 40);
            this.Info.TabIndex = 5;
            this.Info.TabStop = false;
            this.Info.Text = "";
            // 
            // StandardEditor
            // 
            this.StandardEditor.Controls.Add(this.LPStandardEditor);
            this.StandardEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.StandardEditor.Location = new System.Drawing.Point(0, 0);
            this.StandardEditor.Name = "StandardEditor";
            this.StandardEditor.Padding = new System.Windows.Forms.Padding(10);
            this.StandardEditor.Size = new System.Drawing.Size(631, 545);
            this.StandardEditor.TabIndex = 21;
            // 
            // ExtrasPanel
            // 
            this.LPStandardEditor.SetColumnSpan(this.ExtrasPanel, 3);
            this.ExtrasPanel.Controls.Add(this.KontoLbl);
            this.ExtrasPanel.Controls.Add(this.MWStLbl);
            this.ExtrasPanel.Controls.Add(this.KontoTxt);
            this.ExtrasPanel.Controls.Add(this.MWStTxt);
            this.ExtrasPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ExtrasPanel.Location = new System.Drawing.Point(3, 214);
            this.ExtrasPanel.Name = "ExtrasPanel";
            this.ExtrasPanel.Size = new System.Drawing.Size(605, 94);
            this.ExtrasPanel.TabIndex = 9;
            // 
            // OkBtnSetEigenAsStandard
            // 
            this.OkBtnSetEigenAsStandard.KryptonCommand = this.CmdSetEigenAsStandard;
            this.OkBtnSetEigenAsStandard.Location = new System.Drawing.Point(13, 396);
            this.OkBtnSetEigenAsStandard.Name = "OkBtnSetEigenAsStandard";
            this.OkBtnSetEigenAsStandard.Size = new System.Drawing.Size(85, 25);
            this.OkBtnSetEigenAsStandard.TabIndex = 49;
            this.OkBtnSetEigenAsStandard.Values.Text = "okButton1";
            // 
            // CmdSetEigenAsStandard
            // 
            this.CmdSetEigenAsStandard.ActiveForAutomaticMenuGeneration = true;
            this.CmdSetEigenAsStandard.ExtraText = "";
            this.CmdSetEigenAsStandard.ImageLarge = null;
            this.CmdSetEigenAsStandard.ImageSmall = global::IxvoTia.Wo5.Grundeinstellungen.Properties.Resources.Currencies_16;
            this.CmdSetEigenAsStandard.ShortcutKeyDisplayString = "";
            this.CmdSetEigenAsStandard.ShortcutKeys = System.Windows.Forms.Keys.None;
            this.CmdSetEigenAsStandard.Text = "Standard";
            this.CmdSetEigenAsStandard.TextLine1 = "";
            this.CmdSetEigenAsStandard.TextLine2 = "";
            this.CmdSetEigenAsStandard.Visible = false;
            this.CmdSetEigenAsStandard.Execute += new System.EventHandler(this.CmdSetEigenAsStandard_Execute);
            // 
            // Settings
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(1008, 730);
            this.CreateTabPagesMenu = false;
            this.MaskViewMode = Wo5MaskOnlyInputWindow.ViewMode.OnlyInputWindow;
            this.Name = "Settings";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "OfficeFreund  -  Mandant: ";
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
            this.SplitContainer0.Panel1.ResumeLayout(false);
            this.SplitContainer0.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.SplitContainer0)).EndInit();
            this.SplitContainer0.ResumeLayout(false);
            this.HGpKategorie.Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.HGpKategorie)).EndInit();
            this.HGpKategorie.ResumeLayout(false);
            this.HGpDetail.Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.HGpDetail)).EndInit();
            this.HGpDetail.ResumeLayout(false);
            this.SplitContainer1.Panel1.ResumeLayout(false);
            this.SplitContainer1.Panel2.ResumeLayout(false);
            this.SplitContainer1.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SplitContainer1)).EndInit();
            this.SplitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Content)).EndInit();
            this.Content.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.StandardEditor)).EndInit();
            this.StandardEditor.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Details)).EndInit();
            this.Details.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.SucheinstellungenExtras)).EndInit();
            this.SucheinstellungenExtras.ResumeLayout(false);
            this.GrpBoxSuchMaxWerte.ResumeLayout(false);
            this.GrpBoxSuchMaxWerte.PerformLayout();
            this.GrpBoxSuchModus.ResumeLayout(false);
            this.GrpBoxSuchModus.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PanelNummerPreview)).EndInit();
            this.PanelNummerPreview.ResumeLayout(false);
            this.PanelNummerPreview.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NetzwerkExtras)).EndInit();
            this.NetzwerkExtras.ResumeLayout(false);
            this.GrpBoxAktualisierungModus.ResumeLayout(false);
            this.GrpBoxAktualisierungModus.PerformLayout();
            this.GrpBoxAktualisierungZeitIntervall.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.KundennummerExtras)).EndInit();
            this.KundennummerExtras.ResumeLayout(false);
            this.GrpBoxKNrInAdr.ResumeLayout(false);
            this.GrpBoxKNrInAdr.PerformLayout();
            this.GrpBoxKNrAutomatic.ResumeLayout(false);
            this.GrpBoxKNrAutomatic.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGV_Details)).EndInit();
            this.LPStandardEditor.ResumeLayout(false);
            this.LPStandardEditor.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PanelButtonDetailMode)).EndInit();
            this.PanelButtonDetailMode.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.PanelButtonEditMode)).EndInit();
            this.PanelButtonEditMode.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ExtrasPanel)).EndInit();
            this.ExtrasPanel.ResumeLayout(false);
            this.ExtrasPanel.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
