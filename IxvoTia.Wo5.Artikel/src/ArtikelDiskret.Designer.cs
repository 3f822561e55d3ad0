#pragma warning disable 1591


namespace IxvoTia.Wo5.Artikel
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data.SqlTypes;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Text.RegularExpressions;
    using System.Xml.Serialization;
    using static IxvoTia.OfficeKit.UserAccessRights;
    using IxvoTia.OfficeKit.GUIBase;
    using IxvoTia.OfficeKit.GUIBase.BaseForms;
    using IxvoTia.OfficeKit.Plugin;
    using IxvoTia.OfficeKit.Remoting;
    using IxvoTia.OfficeKit.Krypton.Toolkit;

    using IxvoTia.OfficeKit.Business;
    using IxvoTia.Wo5.Constants;
    using IxvoTia.Wo5.GUITools;
    using IxvoTia.OfficeKit.Krypton.Navigator;

    


    public sealed partial class ArtikelDiskret : Wo5MaskOnlyInputWindow
    {

        
        
        #region Cusom Init
        
        private void InitializeComponent()
        {

            this.components = new System.ComponentModel.Container();
            this.Einheit = new IxvoTia.Wo5.GUITools.OKCombobox();
            this.MWSt = new IxvoTia.Wo5.GUITools.OKCombobox();
            this.Lagerort = new IxvoTia.Wo5.GUITools.OKCombobox();
            this.MWSt1 = new IxvoTia.Wo5.GUITools.OKCombobox();
            this.BestandDetailsToControlBinder = new IxvoTia.OfficeKit.Business.OKDetailBusinessObjectToControlBinder();
            this.DB_Bestand = new IxvoTia.OfficeKit.Business.OKDetailBusinessObjectToControlBinder.DetailBinding();
            this.DB_LagerOrt = new IxvoTia.OfficeKit.Business.OKDetailBusinessObjectToControlBinder.DetailBinding();
            this.VKDetailsToControlBinder = new IxvoTia.OfficeKit.Business.OKDetailBusinessObjectToControlBinder();
            this.DB_NettoVK1 = new IxvoTia.OfficeKit.Business.OKDetailBusinessObjectToControlBinder.DetailBinding();
            this.DB_BruttoVK1 = new IxvoTia.OfficeKit.Business.OKDetailBusinessObjectToControlBinder.DetailBinding();
            this.EKDetailsToControlBinder = new IxvoTia.OfficeKit.Business.OKDetailBusinessObjectToControlBinder();
            this.DB_EK = new IxvoTia.OfficeKit.Business.OKDetailBusinessObjectToControlBinder.DetailBinding();
            this.DB_Marge = new IxvoTia.OfficeKit.Business.OKDetailBusinessObjectToControlBinder.DetailBinding();
            this.DB_NummerDort = new IxvoTia.OfficeKit.Business.OKDetailBusinessObjectToControlBinder.DetailBinding();
            this.DB_LieferantID = new IxvoTia.OfficeKit.Business.OKDetailBusinessObjectToControlBinder.DetailBinding();
            this.DGVKalkulation = new IxvoTia.Wo5.GUITools.OKGrid();
            this.PreisgruppeColumn = new IxvoTia.OfficeKit.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.ProzentVonEKColumn = new IxvoTia.Wo5.GUITools.OKPercentColumn();
            this.TriggerRowCalcColumn = new System.Windows.Forms.DataGridViewImageColumn();
            this.Lieferant = new IxvoTia.Wo5.GUITools.OKMaskSearch();
            this.ArtikelZusätzeToControlBinder = new IxvoTia.OfficeKit.Business.OKDetailBusinessObjectToControlBinder();
            this.DB_MatchCode = new IxvoTia.OfficeKit.Business.OKDetailBusinessObjectToControlBinder.DetailBinding();
            this.DB_EANCode = new IxvoTia.OfficeKit.Business.OKDetailBusinessObjectToControlBinder.DetailBinding();
            this.DB_Gewicht = new IxvoTia.OfficeKit.Business.OKDetailBusinessObjectToControlBinder.DetailBinding();
            this.DB_Breite = new IxvoTia.OfficeKit.Business.OKDetailBusinessObjectToControlBinder.DetailBinding();
            this.DB_Hoehe = new IxvoTia.OfficeKit.Business.OKDetailBusinessObjectToControlBinder.DetailBinding();
            this.DB_Tiefe = new IxvoTia.OfficeKit.Business.OKDetailBusinessObjectToControlBinder.DetailBinding();
            this.NettoVK1 = new IxvoTia.Wo5.GUITools.OKFormatBox();
            this.BruttoVK1 = new IxvoTia.Wo5.GUITools.OKFormatBox();
            this.EK = new IxvoTia.Wo5.GUITools.OKFormatBox();
            this.EK1 = new IxvoTia.Wo5.GUITools.OKFormatBox();
            this.Marge = new IxvoTia.Wo5.GUITools.OKFormatBox();
            this.Artikelnummer = new IxvoTia.Wo5.GUITools.OKTextboxLight();
            this.Bezeichnung = new IxvoTia.Wo5.GUITools.OKTextboxLight();
            this.Matchcode = new IxvoTia.Wo5.GUITools.OKTextboxLight();
            this.EANCode = new IxvoTia.Wo5.GUITools.OKTextboxLight();
            this.MWStWert = new System.Windows.Forms.Label();
            this.MWStWert1 = new System.Windows.Forms.Label();
            this.Decimalplaces = new IxvoTia.Wo5.GUITools.OKNumericUpDown();
            this.BtnSpecDefaultDecimalplaces = new IxvoTia.OfficeKit.Krypton.Toolkit.ButtonSpecAny();
            this.ArtikelnummerBeiLieferant = new IxvoTia.Wo5.GUITools.OKTextboxLight();
            this.Gewicht = new IxvoTia.Wo5.GUITools.OKFormatBox();
            this.BtnSpcInfo = new IxvoTia.OfficeKit.Krypton.Toolkit.ButtonSpecAny();
            this.Breite = new IxvoTia.Wo5.GUITools.OKFormatBox();
            this.BtnSpcBreiteInfo = new IxvoTia.OfficeKit.Krypton.Toolkit.ButtonSpecAny();
            this.Tiefe = new IxvoTia.Wo5.GUITools.OKFormatBox();
            this.BtnSpcTiefeInfo = new IxvoTia.OfficeKit.Krypton.Toolkit.ButtonSpecAny();
            this.Hoehe = new IxvoTia.Wo5.GUITools.OKFormatBox();
            this.BtnSpcHoeheInfo = new IxvoTia.OfficeKit.Krypton.Toolkit.ButtonSpecAny();
            this.BestandFrei = new IxvoTia.Wo5.GUITools.OKFormatBox();
            this.Gruppen = new IxvoTia.Wo5.GUITools.OKCheckListBox();
            this.FixedSizeBindingList_PreisGruppe = new IxvoTia.OfficeKit.Business.BusinessGUI.OKFixedSizeDetailBindingList(this.components);
            this.ArtikelnummerBeiLieferantLbl = new System.Windows.Forms.Label();
            this.PageAllgemein = new IxvoTia.Wo5.GUITools.OKPage();
            this.HGrpZusaetze = new IxvoTia.Wo5.GUITools.OKHeaderGroupForMask();
            this.EANCodePlusLbl = new System.Windows.Forms.Label();
            this.EANCodeStellenInfoLbl = new System.Windows.Forms.Label();
            this.EANCodeErgebnisLbl = new System.Windows.Forms.Label();
            this.EANCodePruefziffer = new IxvoTia.Wo5.GUITools.OKTextboxLight();
            this.EANCodePruefzifferLbl = new System.Windows.Forms.Label();
            this.GruppenEdit = new IxvoTia.Wo5.GUITools.OKButton();
            this.TiefeLbl = new System.Windows.Forms.Label();
            this.BreiteLbl = new System.Windows.Forms.Label();
            this.HoeheLbl = new System.Windows.Forms.Label();
            this.GewichtLbl = new System.Windows.Forms.Label();
            this.GruppenLbl = new System.Windows.Forms.Label();
            this.MatchcodeLbl = new System.Windows.Forms.Label();
            this.EANCodeLbl = new System.Windows.Forms.Label();
            this.HGrpHauptdaten = new IxvoTia.Wo5.GUITools.OKHeaderGroupForMask();
            this.BtnVorhandeneErzeugen_0 = new IxvoTia.Wo5.GUITools.OKButton();
            this.CalculateWeiterPreise = new System.Windows.Forms.Label();
            this.BerechungsInfoLbl = new System.Windows.Forms.Label();
            this.BE_Preis = new IxvoTia.Wo5.GUITools.OKBorderEdge();
            this.VK5Lbl = new System.Windows.Forms.Label();
            this.VK4Lbl = new System.Windows.Forms.Label();
            this.VK3Lbl = new System.Windows.Forms.Label();
            this.VK2Lbl = new System.Windows.Forms.Label();
            this.VK1Lbl = new System.Windows.Forms.Label();
            this.BruttoVK5 = new IxvoTia.Wo5.GUITools.OKFormatBox();
            this.BruttoVK4 = new IxvoTia.Wo5.GUITools.OKFormatBox();
            this.BruttoVK3 = new IxvoTia.Wo5.GUITools.OKFormatBox();
            this.BruttoVK2 = new IxvoTia.Wo5.GUITools.OKFormatBox();
            this.NettoVK5 = new IxvoTia.Wo5.GUITools.OKFormatBox();
            this.NettoVK4 = new IxvoTia.Wo5.GUITools.OKFormatBox();
            this.NettoVK3 = new IxvoTia.Wo5.GUITools.OKFormatBox();
            this.NettoVK2 = new IxvoTia.Wo5.GUITools.OKFormatBox();
            this.LagerortLbl = new System.Windows.Forms.Label();
            this.BezeichnungLbl = new System.Windows.Forms.Label();
            this.BruttoLbl = new System.Windows.Forms.Label();
            this.NettoLbl = new System.Windows.Forms.Label();
            this.EKLbl = new System.Windows.Forms.Label();
            this.BestandFreiLbl = new System.Windows.Forms.Label();
            this.MWStLbl = new System.Windows.Forms.Label();
            this.EinheitLbl = new System.Windows.Forms.Label();
            this.ArtikelnummerLbl = new System.Windows.Forms.Label();
            this.PagePreiskalkulation = new IxvoTia.Wo5.GUITools.OKPage();
            this.HGrpKalkulation = new IxvoTia.Wo5.GUITools.OKHeaderGroupForMask();
            this.FesterAufschlagInfoLbl = new System.Windows.Forms.Label();
            this.BtnVorhandeneErzeugen = new IxvoTia.Wo5.GUITools.OKButton();
            this.BtnAlleErzeugen = new IxvoTia.Wo5.GUITools.OKButton();
            this.PreisGruppenEdit = new IxvoTia.Wo5.GUITools.OKButton();
            this.BtnPreiseBerechnen = new IxvoTia.Wo5.GUITools.OKSplitButton();
            this.KalkulationInfoLbl = new System.Windows.Forms.Label();
            this.BtnStandardPreisStufenEinlesen = new IxvoTia.Wo5.GUITools.OKButton();
            this.DecimalplacesLbl = new System.Windows.Forms.Label();
            this.KalkulationLbl = new System.Windows.Forms.Label();
            this.GroupKalkulation = new IxvoTia.Wo5.GUITools.OKGroup();
            this.FesterAufschlagLbl = new System.Windows.Forms.Label();
            this.MWSt1Lbl = new System.Windows.Forms.Label();
            this.EK1Lbl = new System.Windows.Forms.Label();
            this.HGrpLieferant = new IxvoTia.Wo5.GUITools.OKHeaderGroupForMask();
            this.lateBinder1 = new IxvoTia.OfficeKit.Business.LateBinder();
            this.PageEinfuegeoptionen = new IxvoTia.OfficeKit.Krypton.Navigator.KryptonPage();
            this.HGrpEinfuegeoptionen = new IxvoTia.Wo5.GUITools.OKHeaderGroupForMask();
            this.Typ = new IxvoTia.Wo5.GUITools.OKCombobox();
            this.TypLbl = new System.Windows.Forms.Label();
            this.Berechnungsvorschrift = new IxvoTia.Wo5.GUITools.OKCombobox();
            this.BerechnungsvorschriftLbl = new System.Windows.Forms.Label();
            this.Gruppe = new IxvoTia.Wo5.GUITools.OKCombobox();
            this.GruppeLbl = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.OkNavigatorContent)).BeginInit();
            this.OkNavigatorContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkPanelContent)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain.Panel)).BeginInit();
            this.OkHeaderGroupMain.Panel.SuspendLayout();
            this.OkHeaderGroupMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkPanelButtonBar)).BeginInit();
            this.OkPanelButtonBar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGVKalkulation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Lieferant)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.FixedSizeBindingList_PreisGruppe)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PageAllgemein)).BeginInit();
            this.PageAllgemein.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.HGrpZusaetze)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.HGrpZusaetze.Panel)).BeginInit();
            this.HGrpZusaetze.Panel.SuspendLayout();
            this.HGrpZusaetze.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.HGrpHauptdaten)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.HGrpHauptdaten.Panel)).BeginInit();
            this.HGrpHauptdaten.Panel.SuspendLayout();
            this.HGrpHauptdaten.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PagePreiskalkulation)).BeginInit();
            this.PagePreiskalkulation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.HGrpKalkulation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.HGrpKalkulation.Panel)).BeginInit();
            this.HGrpKalkulation.Panel.SuspendLayout();
            this.HGrpKalkulation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.GroupKalkulation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.GroupKalkulation.Panel)).BeginInit();
            this.GroupKalkulation.Panel.SuspendLayout();
            this.GroupKalkulation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.HGrpLieferant)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.HGrpLieferant.Panel)).BeginInit();
            this.HGrpLieferant.Panel.SuspendLayout();
            this.HGrpLieferant.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PageEinfuegeoptionen)).BeginInit();
            this.PageEinfuegeoptionen.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.HGrpEinfuegeoptionen)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.HGrpEinfuegeoptionen.Panel)).BeginInit();
            this.HGrpEinfuegeoptionen.Panel.SuspendLayout();
            this.HGrpEinfuegeoptionen.SuspendLayout();
            this.SuspendLayout();
            // 
            // OkNavigatorContent
            // 
            this.OkNavigatorContent.Bar.BarFirstItemInset = 5;
            this.OkNavigatorContent.Bar.ItemMaximumSize = new System.Drawing.Size(250, 200);
            this.OkNavigatorContent.Bar.ItemMinimumSize = new System.Drawing.Size(20, 33);
            this.OkNavigatorContent.Bar.TabBorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.TabBorderStyle.SquareEqualSmall;
            this.OkNavigatorContent.Bar.TabStyle = IxvoTia.OfficeKit.Krypton.Toolkit.TabStyle.Dock;
            this.OkNavigatorContent.Button.ButtonDisplayLogic = IxvoTia.OfficeKit.Krypton.Navigator.ButtonDisplayLogic.None;
            this.OkNavigatorContent.Button.CloseButtonAction = IxvoTia.OfficeKit.Krypton.Navigator.CloseButtonAction.None;
            this.OkNavigatorContent.Button.CloseButtonDisplay = IxvoTia.OfficeKit.Krypton.Navigator.ButtonDisplay.Hide;
            this.OkNavigatorContent.Group.GroupBackStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.TabNavigatorPage;
            this.OkNavigatorContent.Group.GroupBorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBorderStyle.ControlClient;
            this.OkNavigatorContent.Pages.AddRange(new IxvoTia.OfficeKit.Krypton.Navigator.KryptonPage[] {
            this.PageAllgemein,
            this.PagePreiskalkulation,
            this.PageEinfuegeoptionen});
            this.OkNavigatorContent.Size = new System.Drawing.Size(905, 617);
            this.OkNavigatorContent.StateCommon.HeaderGroup.Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Top;
            this.OkNavigatorContent.StateCommon.HeaderGroup.Border.Width = 1;
            this.OkNavigatorContent.TabIndex = 0;
            // 
            // OkNavigatorControllerContent
            // 
            this.OkNavigatorControllerContent.Location = new System.Drawing.Point(0, 613);
            this.OkNavigatorControllerContent.Size = new System.Drawing.Size(897, 30);
            this.OkNavigatorControllerContent.TabIndex = 1;
            // 
            // OkPanelContent
            // 
            this.OkPanelContent.TabIndex = 0;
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
            // Einheit
            // 
            this.Einheit.AlwaysActive = false;
            this.Einheit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.Einheit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Einheit.DropDownWidth = 195;
            this.Einheit.FormattingEnabled = false;
            this.Einheit.Location = new System.Drawing.Point(108, 234);
            this.Einheit.MarkTextOnEnter = true;
            this.Einheit.Name = "Einheit";
            this.Einheit.PCS = null;
            this.Einheit.ProvidedInfo = "";
            this.Einheit.ShowEditButton = true;
            this.Einheit.Size = new System.Drawing.Size(114, 21);
            this.Einheit.TabIndex = 2;
            this.Einheit.TabOnEnterKey = true;
            // 
            // MWSt
            // 
            this.MWSt.AlwaysActive = false;
            this.MWSt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.MWSt.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.MWSt.DropDownWidth = 195;
            this.MWSt.FormattingEnabled = false;
            this.MWSt.Location = new System.Drawing.Point(58, 428);
            this.MWSt.MarkTextOnEnter = true;
            this.MWSt.Name = "MWSt";
            this.MWSt.PCS = null;
            this.MWSt.ProvidedInfo = "";
            this.MWSt.ShowEditButton = true;
            this.MWSt.Size = new System.Drawing.Size(163, 21);
            this.MWSt.TabIndex = 8;
            this.MWSt.TabOnEnterKey = true;
            // 
            // Lagerort
            // 
            this.Lagerort.AlwaysActive = false;
            this.Lagerort.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.Lagerort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Lagerort.DropDownWidth = 195;
            this.Lagerort.FormattingEnabled = false;
            this.Lagerort.Location = new System.Drawing.Point(108, 288);
            this.Lagerort.MarkTextOnEnter = true;
            this.Lagerort.Name = "Lagerort";
            this.Lagerort.PCS = null;
            this.Lagerort.ProvidedInfo = "";
            this.Lagerort.ShowEditButton = true;
            this.Lagerort.Size = new System.Drawing.Size(336, 21);
            this.Lagerort.TabIndex = 4;
            this.Lagerort.TabOnEnterKey = true;
            // 
            // MWSt1
            // 
            this.MWSt1.AlwaysActive = false;
            this.MWSt1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.MWSt1.DropDownWidth = 195;
            this.MWSt1.FormattingEnabled = false;
            this.MWSt1.Location = new System.Drawing.Point(355, 40);
            this.MWSt1.MarkTextOnEnter = true;
            this.MWSt1.Name = "MWSt1";
            this.MWSt1.PCS = null;
            this.MWSt1.ProvidedInfo = "";
            this.MWSt1.ShowEditButton = true;
            this.MWSt1.Size = new System.Drawing.Size(120, 21);
            this.MWSt1.TabIndex = 1;
            this.MWSt1.TabOnEnterKey = true;
            // 
            // BestandDetailsToControlBinder
            // 
            this.BestandDetailsToControlBinder.ExposedBindingDetails.Add(this.DB_Bestand);
            this.BestandDetailsToControlBinder.ExposedBindingDetails.Add(this.DB_LagerOrt);
            this.DB_Bestand.ColumnName = "BestandFrei";
            this.DB_Bestand.Owner = this.BestandDetailsToControlBinder;
            this.DB_LagerOrt.ColumnName = "Lagerort";
            this.DB_LagerOrt.Owner = this.BestandDetailsToControlBinder;
            // 
            // VKDetailsToControlBinder
            // 
            this.VKDetailsToControlBinder.ExposedBindingDetails.Add(this.DB_NettoVK1);
            this.VKDetailsToControlBinder.ExposedBindingDetails.Add(this.DB_BruttoVK1);
            this.DB_NettoVK1.ColumnName = "Netto";
            this.DB_NettoVK1.Owner = this.VKDetailsToControlBinder;
            this.DB_NettoVK1.ValueObjectChanged += new System.EventHandler(this.NettoVK1_ValueObjectChanged);
            this.DB_BruttoVK1.ColumnName = "Brutto";
            this.DB_BruttoVK1.Owner = this.VKDetailsToControlBinder;
            this.DB_BruttoVK1.ValueObjectChanged += new System.EventHandler(this.BruttoVK1_ValueObjectChanged);
            // 
            // EKDetailsToControlBinder
            // 
            this.EKDetailsToControlBinder.ExposedBindingDetails.Add(this.DB_EK);
            this.EKDetailsToControlBinder.ExposedBindingDetails.Add(this.DB_Marge);
            this.EKDetailsToControlBinder.ExposedBindingDetails.Add(this.DB_NummerDort);
            this.EKDetailsToControlBinder.ExposedBindingDetails.Add(this.DB_LieferantID);
            this.DB_EK.ColumnName = "Netto";
            this.DB_EK.Owner = this.EKDetailsToControlBinder;
            this.DB_EK.ValueObjectChanged += new System.EventHandler(this.EK_ValueObjectChanged);
            this.DB_Marge.ColumnName = "Marge";
            this.DB_Marge.Owner = this.EKDetailsToControlBinder;
            this.DB_Marge.ValueObjectChanged += new System.EventHandler(this.Marge_ValueObjectChanged);
            this.DB_NummerDort.ColumnName = "Nummer";
            this.DB_NummerDort.Owner = this.EKDetailsToControlBinder;
            this.DB_LieferantID.ColumnName = "PersonID";
            this.DB_LieferantID.Owner = this.EKDetailsToControlBinder;
            // 
            // DGVKalkulation
            // 
            this.DGVKalkulation.AllowUserToOrderColumns = true;
            this.DGVKalkulation.ColumnHeadersHeight = 19;
            this.DGVKalkulation.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.DGVKalkulation.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.PreisgruppeColumn,
            this.ProzentVonEKColumn,
            this.TriggerRowCalcColumn});
            this.DGVKalkulation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DGVKalkulation.DrawInfoNoData = false;
            this.DGVKalkulation.HScrollValue = 0;
            this.DGVKalkulation.Location = new System.Drawing.Point(0, 0);
            this.DGVKalkulation.MultiSelect = false;
            this.DGVKalkulation.Name = "DGVKalkulation";
            this.DGVKalkulation.NonSortableMode = false;
            this.DGVKalkulation.PersistedGlobalSettings = this.PersistedGlobalSettings;
            this.DGVKalkulation.PluginStyle = null;
            this.DGVKalkulation.RowHeadersWidth = 20;
            this.DGVKalkulation.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.DGVKalkulation.Size = new System.Drawing.Size(481, 132);
            this.DGVKalkulation.TabIndex = 3;
            this.DGVKalkulation.VirtualMode = true;
            this.DGVKalkulation.VScrollValue = 0;
            this.DGVKalkulation.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.DGVKalkulation_CellMouseClick);
            this.DGVKalkulation.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.DGVKalkulation_CellValueChanged);
            this.DGVKalkulation.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.DGVKalkulation_CellValueNeeded);
            this.DGVKalkulation.CellValuePushed += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.DGVKalkulation_CellValuePushed);
            // 
            // PreisgruppeColumn
            // 
            this.PreisgruppeColumn.HeaderText = "Preisgruppe";
            this.PreisgruppeColumn.IsDropDownSearch = false;
            this.PreisgruppeColumn.Name = "PreisgruppeColumn";
            this.PreisgruppeColumn.ReadOnly = true;
            this.PreisgruppeColumn.SearchTrigger = null;
            // 
            // ProzentVonEKColumn
            // 
            this.ProzentVonEKColumn.HeaderText = "% von (EK+fester Aufschlag)";
            this.ProzentVonEKColumn.IsDropDownSearch = false;
            this.ProzentVonEKColumn.Name = "ProzentVonEKColumn";
            this.ProzentVonEKColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.ProzentVonEKColumn.SearchTrigger = null;
            this.ProzentVonEKColumn.Width = 140;
            // 
            // TriggerRowCalcColumn
            // 
            this.TriggerRowCalcColumn.HeaderText = "";
            this.TriggerRowCalcColumn.Image = global::IxvoTia.Wo5.Artikel.Properties.Resources.Refresh_16;
            this.TriggerRowCalcColumn.Name = "TriggerRowCalcColumn";
            this.TriggerRowCalcColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.TriggerRowCalcColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.TriggerRowCalcColumn.ToolTipText = "einzelne Zeile berechnen";
            this.TriggerRowCalcColumn.Width = 20;
            // 
            // Lieferant
            // 
            this.Lieferant.AnredeInKorrespondenz = null;
            this.Lieferant.Bemerkung = null;
            this.Lieferant.Dock = System.Windows.Forms.DockStyle.Top;
            this.Lieferant.Location = new System.Drawing.Point(15, 15);
            this.Lieferant.ManualInput = false;
            this.Lieferant.Name = "Lieferant";
            this.Lieferant.OrientationMode = IxvoTia.Wo5.GUITools.OKMaskSearch.Orientation.horizontal;
            this.Lieferant.PCS = null;
            this.Lieferant.PersonBewertung_FixedChoiceID = 0;
            this.Lieferant.PersonID = 0;
            this.Lieferant.PersonPreisGruppe_FixedChoiceID = 0;
            this.Lieferant.SearchMode = IxvoTia.Wo5.GUITools.OKMaskSearch.Search.Lieferant;
            this.Lieferant.ShowMode = IxvoTia.Wo5.GUITools.OKMaskSearch.Mode.search_editable_with_editbutton;
            this.Lieferant.Size = new System.Drawing.Size(460, 100);
            this.Lieferant.SuchNotiz = null;
            this.Lieferant.TabIndex = 0;
            this.Lieferant.UnsereNummerdort = null;
            this.Lieferant.ViewMode = IxvoTia.Wo5.GUITools.OKMaskSearch.View.Info;
            this.Lieferant.ZahlungsverkehrKontoID = 0;
            // 
            // ArtikelZusätzeToControlBinder
            // 
            this.ArtikelZusätzeToControlBinder.ExposedBindingDetails.Add(this.DB_MatchCode);
            this.ArtikelZusätzeToControlBinder.ExposedBindingDetails.Add(this.DB_EANCode);
            this.ArtikelZusätzeToControlBinder.ExposedBindingDetails.Add(this.DB_Gewicht);
            this.ArtikelZusätzeToControlBinder.ExposedBindingDetails.Add(this.DB_Breite);
            this.ArtikelZusätzeToControlBinder.ExposedBindingDetails.Add(this.DB_Hoehe);
            this.ArtikelZusätzeToControlBinder.ExposedBindingDetails.Add(this.DB_Tiefe);
            this.DB_MatchCode.ColumnName = "MatchCode";
            this.DB_MatchCode.Owner = this.ArtikelZusätzeToControlBinder;
            this.DB_EANCode.ColumnName = "EANCode";
            this.DB_EANCode.Owner = this.ArtikelZusätzeToControlBinder;
            this.DB_Gewicht.ColumnName = "Gewicht";
            this.DB_Gewicht.Owner = this.ArtikelZusätzeToControlBinder;
            this.DB_Breite.ColumnName = "Breite";
            this.DB_Breite.Owner = this.ArtikelZusätzeToControlBinder;
            this.DB_Hoehe.ColumnName = "Hoehe";
            this.DB_Hoehe.Owner = this.ArtikelZusätzeToControlBinder;
            this.DB_Tiefe.ColumnName = "Tiefe";
            this.DB_Tiefe.Owner = this.ArtikelZusätzeToControlBinder;
            // 
            // NettoVK1
            // 
            this.NettoVK1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.NettoVK1.Chars_Allowed = "";
            this.NettoVK1.Format = IxvoTia.Wo5.GUITools.FormatTyp.Currency;
            this.NettoVK1.Location = new System.Drawing.Point(58, 405);
            this.NettoVK1.MarkTextOnEnter = true;
            this.NettoVK1.Name = "NettoVK1";
            this.NettoVK1.PCS = null;
            this.NettoVK1.PersistedGlobalSettings = this.PersistedGlobalSettings;
            this.NettoVK1.ProvidedInfo = "";
            this.NettoVK1.Size = new System.Drawing.Size(81, 23);
            this.NettoVK1.TabIndex = 7;
            this.NettoVK1.TabOnEnterKey = true;
            this.NettoVK1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.NettoVK1.ValueText = ((object)(0));
            // 
            // BruttoVK1
            // 
            this.BruttoVK1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.BruttoVK1.Chars_Allowed = "";
            this.BruttoVK1.Format = IxvoTia.Wo5.GUITools.FormatTyp.Currency;
            this.BruttoVK1.Location = new System.Drawing.Point(58, 451);
            this.BruttoVK1.MarkTextOnEnter = true;
            this.BruttoVK1.Name = "BruttoVK1";
            this.BruttoVK1.PCS = null;
            this.BruttoVK1.PersistedGlobalSettings = this.PersistedGlobalSettings;
            this.BruttoVK1.ProvidedInfo = "";
            this.BruttoVK1.Size = new System.Drawing.Size(81, 23);
            this.BruttoVK1.TabIndex = 9;
            this.BruttoVK1.TabOnEnterKey = true;
            this.BruttoVK1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.BruttoVK1.ValueText = ((object)(0));
            // 
            // EK
            // 
            this.EK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.EK.Chars_Allowed = "";
            this.EK.Format = IxvoTia.Wo5.GUITools.FormatTyp.Currency;
            this.EK.Location = new System.Drawing.Point(58, 349);
            this.EK.MarkTextOnEnter = true;
            this.EK.Name = "EK";
            this.EK.PCS = null;
            this.EK.PersistedGlobalSettings = this.PersistedGlobalSettings;
            this.EK.ProvidedInfo = "";
            this.EK.Size = new System.Drawing.Size(81, 23);
            this.EK.TabIndex = 5;
            this.EK.TabOnEnterKey = true;
            this.EK.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.EK.ValueText = ((object)(0));
            // 
            // EK1
            // 
            this.EK1.Chars_Allowed = "";
            this.EK1.Format = IxvoTia.Wo5.GUITools.FormatTyp.Currency;
            this.EK1.Location = new System.Drawing.Point(150, 40);
            this.EK1.MarkTextOnEnter = true;
            this.EK1.Name = "EK1";
            this.EK1.PCS = null;
            this.EK1.PersistedGlobalSettings = this.PersistedGlobalSettings;
            this.EK1.ProvidedInfo = "";
            this.EK1.Size = new System.Drawing.Size(130, 23);
            this.EK1.TabIndex = 0;
            this.EK1.TabOnEnterKey = true;
            this.EK1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.EK1.ValueText = ((object)(0));
            // 
            // Marge
            // 
            this.Marge.Chars_Allowed = "";
            this.Marge.Format = IxvoTia.Wo5.GUITools.FormatTyp.Currency;
            this.Marge.Location = new System.Drawing.Point(150, 65);
            this.Marge.MarkTextOnEnter = true;
            this.Marge.Name = "Marge";
            this.Marge.PCS = null;
            this.Marge.PersistedGlobalSettings = this.PersistedGlobalSettings;
            this.Marge.ProvidedInfo = "";
            this.Marge.Size = new System.Drawing.Size(130, 23);
            this.Marge.TabIndex = 2;
            this.Marge.TabOnEnterKey = true;
            this.Marge.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.Marge.ValueText = ((object)(0));
            // 
            // Artikelnummer
            // 
            this.Artikelnummer.Chars_Allowed = "";
            this.Artikelnummer.Location = new System.Drawing.Point(108, 25);
            this.Artikelnummer.MarkTextOnEnter = true;
            this.Artikelnummer.Name = "Artikelnummer";
            this.Artikelnummer.PCS = null;
            this.Artikelnummer.ProvidedInfo = "";
            this.Artikelnummer.Size = new System.Drawing.Size(336, 23);
            this.Artikelnummer.TabIndex = 0;
            this.Artikelnummer.TabOnEnterKey = true;
            // 
            // Bezeichnung
            // 
            this.Bezeichnung.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left))));
            this.Bezeichnung.Chars_Allowed = "";
            this.Bezeichnung.Location = new System.Drawing.Point(108, 48);
            this.Bezeichnung.MarkTextOnEnter = false;
            this.Bezeichnung.Multiline = true;
            this.Bezeichnung.Name = "Bezeichnung";
            this.Bezeichnung.PCS = null;
            this.Bezeichnung.ProvidedInfo = "";
            this.Bezeichnung.Size = new System.Drawing.Size(336, 171);
            this.Bezeichnung.TabIndex = 1;
            this.Bezeichnung.TabOnEnterKey = true;
            // 
            // Matchcode
            // 
            this.Matchcode.Chars_Allowed = "";
            this.Matchcode.Location = new System.Drawing.Point(116, 25);
            this.Matchcode.MarkTextOnEnter = true;
            this.Matchcode.Name = "Matchcode";
            this.Matchcode.PCS = null;
            this.Matchcode.ProvidedInfo = "";
            this.Matchcode.Size = new System.Drawing.Size(212, 23);
            this.Matchcode.TabIndex = 0;
            this.Matchcode.TabOnEnterKey = true;
            // 
            // EANCode
            // 
            this.EANCode.Chars_Allowed = "0123456789";
            this.EANCode.Location = new System.Drawing.Point(116, 84);
            this.EANCode.MarkTextOnEnter = true;
            this.EANCode.MaxLength = 12;
            this.EANCode.Name = "EANCode";
            this.EANCode.PCS = null;
            this.EANCode.ProvidedInfo = "";
            this.EANCode.Size = new System.Drawing.Size(178, 23);
            this.EANCode.TabIndex = 1;
            this.EANCode.TabOnEnterKey = true;
            // 
            // MWStWert
            // 
            this.MWStWert.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.MWStWert.BackColor = System.Drawing.Color.Transparent;
            this.MWStWert.Location = new System.Drawing.Point(222, 429);
            this.MWStWert.Name = "MWStWert";
            this.MWStWert.Size = new System.Drawing.Size(81, 19);
            this.MWStWert.TabIndex = 0;
            this.MWStWert.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // MWStWert1
            // 
            this.MWStWert1.BackColor = System.Drawing.Color.Transparent;
            this.MWStWert1.Location = new System.Drawing.Point(481, 41);
            this.MWStWert1.Name = "MWStWert1";
            this.MWStWert1.Size = new System.Drawing.Size(166, 19);
            this.MWStWert1.TabIndex = 0;
            this.MWStWert1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // Decimalplaces
            // 
            this.Decimalplaces.AllowButtonSpecToolTips = true;
            this.Decimalplaces.AlwaysActive = false;
            this.Decimalplaces.ButtonSpecs.AddRange(new IxvoTia.OfficeKit.Krypton.Toolkit.ButtonSpecAny[] {
            this.BtnSpecDefaultDecimalplaces});
            this.Decimalplaces.Location = new System.Drawing.Point(150, 263);
            this.Decimalplaces.MarkTextOnEnter = true;
            this.Decimalplaces.Maximum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.Decimalplaces.MinimumSize = new System.Drawing.Size(20, 20);
            this.Decimalplaces.Name = "Decimalplaces";
            this.Decimalplaces.ProvidedInfo = "";
            this.Decimalplaces.Size = new System.Drawing.Size(130, 22);
            this.Decimalplaces.TabIndex = 4;
            this.Decimalplaces.TabOnEnterKey = true;
            this.Decimalplaces.ValueChanged += new System.EventHandler(this.Decimalplaces_ValueChanged);
            // 
            // BtnSpecDefaultDecimalplaces
            // 
            this.BtnSpecDefaultDecimalplaces.Style = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteButtonStyle.Standalone;
            this.BtnSpecDefaultDecimalplaces.Text = "Voreinstellung";
            this.BtnSpecDefaultDecimalplaces.UniqueName = "6AB69EEB23324ABA6AB69EEB23324ABA";
            // 
            // ArtikelnummerBeiLieferant
            // 
            this.ArtikelnummerBeiLieferant.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ArtikelnummerBeiLieferant.Chars_Allowed = "";
            this.ArtikelnummerBeiLieferant.Location = new System.Drawing.Point(186, 127);
            this.ArtikelnummerBeiLieferant.MarkTextOnEnter = true;
            this.ArtikelnummerBeiLieferant.Name = "ArtikelnummerBeiLieferant";
            this.ArtikelnummerBeiLieferant.PCS = null;
            this.ArtikelnummerBeiLieferant.ProvidedInfo = "";
            this.ArtikelnummerBeiLieferant.Size = new System.Drawing.Size(290, 23);
            this.ArtikelnummerBeiLieferant.TabIndex = 1;
            this.ArtikelnummerBeiLieferant.TabOnEnterKey = true;
            // 
            // Gewicht
            // 
            this.Gewicht.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.Gewicht.ButtonSpecs.AddRange(new IxvoTia.OfficeKit.Krypton.Toolkit.ButtonSpecAny[] {
            this.BtnSpcInfo});
            this.Gewicht.Chars_Allowed = "";
            this.Gewicht.Format = IxvoTia.Wo5.GUITools.FormatTyp.Weight_Kg;
            this.Gewicht.Location = new System.Drawing.Point(116, 216);
            this.Gewicht.MarkTextOnEnter = true;
            this.Gewicht.Name = "Gewicht";
            this.Gewicht.PCS = null;
            this.Gewicht.PersistedGlobalSettings = this.PersistedGlobalSettings;
            this.Gewicht.ProvidedInfo = "";
            this.Gewicht.Size = new System.Drawing.Size(100, 23);
            this.Gewicht.TabIndex = 2;
            this.Gewicht.TabOnEnterKey = true;
            this.Gewicht.ValueText = ((object)(0));
            // 
            // BtnSpcInfo
            // 
            this.BtnSpcInfo.Image = global::IxvoTia.Wo5.Artikel.Properties.Resources.InfoVista_16;
            this.BtnSpcInfo.Style = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteButtonStyle.Standalone;
            this.BtnSpcInfo.ToolTipBody = "Der Inhalt dieses Feldes wird im Moment\r\nnicht weiterverarbeitet.\r\n\r\nSie können a" +
    "ber die Daten für eine \r\nkommende Version schon eingeben.";
            this.BtnSpcInfo.ToolTipStyle = IxvoTia.OfficeKit.Krypton.Toolkit.LabelStyle.BoldPanel;
            this.BtnSpcInfo.ToolTipTitle = "Keine Weiterverarbeitung";
            this.BtnSpcInfo.UniqueName = "208D526E361B499A208D526E361B499A";
            this.BtnSpcInfo.Visible = false;
            // 
            // Breite
            // 
            this.Breite.AllowButtonSpecToolTips = true;
            this.Breite.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.Breite.ButtonSpecs.AddRange(new IxvoTia.OfficeKit.Krypton.Toolkit.ButtonSpecAny[] {
            this.BtnSpcBreiteInfo});
            this.Breite.Chars_Allowed = "";
            this.Breite.Format = IxvoTia.Wo5.GUITools.FormatTyp.Float;
            this.Breite.Location = new System.Drawing.Point(116, 247);
            this.Breite.MarkTextOnEnter = true;
            this.Breite.Name = "Breite";
            this.Breite.PCS = null;
            this.Breite.PersistedGlobalSettings = this.PersistedGlobalSettings;
            this.Breite.ProvidedInfo = "";
            this.Breite.Size = new System.Drawing.Size(100, 23);
            this.Breite.TabIndex = 3;
            this.Breite.TabOnEnterKey = true;
            this.Breite.ValueText = ((object)(0));
            // 
            // BtnSpcBreiteInfo
            // 
            this.BtnSpcBreiteInfo.Image = global::IxvoTia.Wo5.Artikel.Properties.Resources.InfoVista_16;
            this.BtnSpcBreiteInfo.Style = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteButtonStyle.Standalone;
            this.BtnSpcBreiteInfo.ToolTipBody = "Der Inhalt dieses Feldes wird im Moment\r\nnicht weiterverarbeitet.\r\n\r\nSie können a" +
    "ber die Daten für eine \r\nkommende Version schon eingeben.";
            this.InitializeComponentPart2();
            this.InitializeComponentPart3();
            this.InitializeComponentPart4();
        }

        #endregion Cusom Init
        

    }

}
