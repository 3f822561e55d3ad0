using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.Wo5.GUITools;
using IxvoTia.Wo5.GUIBase.Helpers;
using IxvoTia.OfficeKit.Business;
using IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Krypton.Navigator;

namespace IxvoTia.Wo5.Vorgang
{
    public sealed partial class VorgangEingang : Wo5MaskOnlyInputWindow, IPluginColorStyleOwner
    {
        /// <summary>
        /// Builds the layout; lateBinder1 binds controls through property names held as strings, so
        /// renaming a control or property silently breaks its binding.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            var gUIEventAccess1 = new GUIEventAccess();
            var gUIEventAccess2 = new GUIEventAccess();
            var gUIEventAccess3 = new GUIEventAccess();
            var gUIPropertyAccess1 = new GUIPropertyAccess();
            var gUIEventAccess4 = new GUIEventAccess();
            var gUIPropertyAccess2 = new GUIPropertyAccess();
            var gUIEventAccess5 = new GUIEventAccess();
            var gUIPropertyAccess3 = new GUIPropertyAccess();
            var gUIEventAccess6 = new GUIEventAccess();
            var gUIPropertyAccess4 = new GUIPropertyAccess();
            var gUIEventAccess7 = new GUIEventAccess();
            var gUIPropertyAccess5 = new GUIPropertyAccess();
            var gUIEventAccess8 = new GUIEventAccess();
            var gUIPropertyAccess6 = new GUIPropertyAccess();
            var gUIEventAccess9 = new GUIEventAccess();
            var gUIPropertyAccess7 = new GUIPropertyAccess();
            var gUIEventAccess10 = new GUIEventAccess();
            var gUIPropertyAccess8 = new GUIPropertyAccess();
            var gUIEventAccess11 = new GUIEventAccess();
            var gUIPropertyAccess9 = new GUIPropertyAccess();
            var controlText_GUIEA1 = new ControlText_GUIEA();
            var controlText_GUIPA1 = new ControlText_GUIPA();
            var controlText_GUIEA2 = new ControlText_GUIEA();
            var controlText_GUIPA2 = new ControlText_GUIPA();
            var controlText_GUIEA3 = new ControlText_GUIEA();
            var controlText_GUIPA3 = new ControlText_GUIPA();
            var controlText_GUIEA4 = new ControlText_GUIEA();
            var controlText_GUIPA4 = new ControlText_GUIPA();
            var controlText_GUIEA5 = new ControlText_GUIEA();
            var controlText_GUIPA5 = new ControlText_GUIPA();
            var controlText_GUIEA6 = new ControlText_GUIEA();
            var controlText_GUIPA6 = new ControlText_GUIPA();
            var gUIEventAccess12 = new GUIEventAccess();
            var gUIPropertyAccess10 = new GUIPropertyAccess();
            var gUIEventAccess13 = new GUIEventAccess();
            var gUIPropertyAccess11 = new GUIPropertyAccess();
            var gUIEventAccess14 = new GUIEventAccess();
            var gUIPropertyAccess12 = new GUIPropertyAccess();
            var gUIEventAccess15 = new GUIEventAccess();
            var gUIPropertyAccess13 = new GUIPropertyAccess();
            var gUIEventAccess16 = new GUIEventAccess();
            var gUIPropertyAccess14 = new GUIPropertyAccess();
            var controlText_GUIEA7 = new ControlText_GUIEA();
            var controlText_GUIPA7 = new ControlText_GUIPA();
            var gUIEventAccess17 = new GUIEventAccess();
            var gUIPropertyAccess15 = new GUIPropertyAccess();
            var gUIEventAccess18 = new GUIEventAccess();
            var gUIPropertyAccess16 = new GUIPropertyAccess();
            var gUIEventAccess19 = new GUIEventAccess();
            var gUIPropertyAccess17 = new GUIPropertyAccess();
            var controlText_GUIEA8 = new ControlText_GUIEA();
            var controlText_GUIPA8 = new ControlText_GUIPA();
            var gUIPropertyAccess18 = new GUIPropertyAccess();
            var gUIPropertyAccess19 = new GUIPropertyAccess();
            var gUIPropertyAccess20 = new GUIPropertyAccess();
            var gUIPropertyAccess21 = new GUIPropertyAccess();
            var gUIPropertyAccess22 = new GUIPropertyAccess();
            this.AttachedFile_Split = new OKSplitButton();
            this.CmdAttachedFile = new OKCommand();
            Lieferant = new OKMaskSearch();
            GesamtbetragVorRabatt = new OKFormatBox();
            enthalteneMWSt = new OKFormatBox();
            Rabatt = new OKFormatBox();
            Rabattbetrag = new OKFormatBox();
            DateFaelligkeit = new OKDateBox();
            DateBuchung = new OKDateBox();
            Anzahlung = new OKFormatBox();
            Zahlbetrag = new OKFormatBox();
            Rechnungsgegenstand = new OKAutoCompleteBox();
            Bemerkungen = new OKTextboxLight();
            EigeneBestellung_VorgangNummer = new OKTextboxLight();
            RechnungsNummer = new OKTextboxLight();
            Konto = new OKCombobox();
            LaufendeNr = new OKNumericUpDown();
            DateRechnung = new OKDateBox();
            DGVMWStDetails = new OKGrid();
            DateLfdNrErzeugung = new OKDateBox();
            Zusaetze = new OKCheckListBox();
            HGrpLieferant = new OKHeaderGroupForMask();
            BtnSpcBewertung = new ButtonSpecHeaderGroup();
            HGrpEingangsRechnung = new OKHeaderGroupForMask();
            TeilbetragVorRabattLbl = new Label();
            GroupMWStDetails = new OKGroup();
            BtnBestandBuchen = new OKButton();
            BtnERechnung = new OKButton();
            Netto = new OKFormatBox();
            NettoLbl = new Label();
            LaufendeNrInfoLbl = new Label();
            RechnungsKontoLbl = new Label();
            RabattbetragLbl = new Label();
            RabattLbl = new Label();
            enthalteneMWStLbl = new Label();
            RechnungsgegenstandLbl = new Label();
            EigeneBestellung_VorgangNummerLbl = new Label();
            LaufendeNrLbl = new Label();
            RechnungsNummerLbl = new Label();
            DateFaelligkeitLbl = new Label();
            GesamtbetragVorRabattLbl = new Label();
            AufVorgangBeziehen = new OKButton();
            chbBestandBuchen = new OKCheckBox();
            DateBuchungLbl = new Label();
            HGrpBemerkungen = new OKHeaderGroupForMask();
            BemerkungenLbl = new Label();
            HGrpZahlung = new OKHeaderGroupForMask();
            ZahlbetragLbl = new Label();
            AnzahlungLbl = new Label();
            lateBinder1 = new LateBinder();
            Lookup_RechGegenstand = new OKDataBaseSearch();
            Lookup_RechGegenstand_Definition = new OKDataBaseSearchDefinition_Lookup();
            searchTrigger_RechGegenstandLookUp = new OKDataBaseSearch.SearchTrigger_Command();
            CmdLookup_RechGegenstand = new OKCommand();
            DataBaseSearch_BezugAuf = new OKDataBaseSearch();
            SearchDataSetDefinition_BezugAuf = new OKSearchDataSetDefinition_PluginOwned();
            searchTrigger_BezugAuf = new OKDataBaseSearch.SearchTrigger_Click();
            ownedSearchDefinitionExtender1 = new OwnedSearchDefinitionExtender(components);
            HGrpZusaetze = new OKHeaderGroupForMask();
            DataBaseSearch_MWSt = new OKDataBaseSearch();
            Lookup_MWSt_Definition = new OKDataBaseSearchDefinition_Lookup();
            searchTrigger_MWSt_Lookup = new OKDataBaseSearch.SearchTrigger_DGVColumnSearchOnly();
            ((System.ComponentModel.ISupportInitialize)(OkNavigatorContent)).BeginInit();
            OkNavigatorContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(OkPanelContent)).BeginInit();
            OkPanelContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(OkHeaderGroupMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(OkHeaderGroupMain.Panel)).BeginInit();
            OkHeaderGroupMain.Panel.SuspendLayout();
            OkHeaderGroupMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(OkPanelButtonBar)).BeginInit();
            OkPanelButtonBar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(Lieferant)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(DGVMWStDetails)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(HGrpLieferant)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(HGrpLieferant.Panel)).BeginInit();
            HGrpLieferant.Panel.SuspendLayout();
            HGrpLieferant.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(HGrpEingangsRechnung)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(HGrpEingangsRechnung.Panel)).BeginInit();
            HGrpEingangsRechnung.Panel.SuspendLayout();
            HGrpEingangsRechnung.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(GroupMWStDetails)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(GroupMWStDetails.Panel)).BeginInit();
            GroupMWStDetails.Panel.SuspendLayout();
            GroupMWStDetails.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(HGrpBemerkungen)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(HGrpBemerkungen.Panel)).BeginInit();
            HGrpBemerkungen.Panel.SuspendLayout();
            HGrpBemerkungen.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(HGrpZahlung)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(HGrpZahlung.Panel)).BeginInit();
            HGrpZahlung.Panel.SuspendLayout();
            HGrpZahlung.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(Lookup_RechGegenstand)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(DataBaseSearch_BezugAuf)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(HGrpZusaetze)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(HGrpZusaetze.Panel)).BeginInit();
            HGrpZusaetze.Panel.SuspendLayout();
            HGrpZusaetze.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(DataBaseSearch_MWSt)).BeginInit();
            SuspendLayout();
            // 
            // OkNavigatorContent
            // 
            OkNavigatorContent.Bar.BarFirstItemInset = 5;
            OkNavigatorContent.Bar.ItemMinimumSize = new Size(20, 33);
            OkNavigatorContent.Bar.TabBorderStyle = TabBorderStyle.SquareEqualSmall;
            OkNavigatorContent.Bar.TabStyle = TabStyle.Dock;
            OkNavigatorContent.Button.ButtonDisplayLogic = ButtonDisplayLogic.None;
            OkNavigatorContent.Button.CloseButtonAction = CloseButtonAction.None;
            OkNavigatorContent.Button.CloseButtonDisplay = ButtonDisplay.Hide;
            OkNavigatorContent.Group.GroupBackStyle = PaletteBackStyle.FormMainLight;
            OkNavigatorContent.Group.GroupBorderStyle = PaletteBorderStyle.HeaderForm;
            OkNavigatorContent.Size = new Size(895, 643);
            OkNavigatorContent.StateCommon.HeaderGroup.Border.DrawBorders = PaletteDrawBorders.Top;
            OkNavigatorContent.StateCommon.HeaderGroup.Border.Width = 1;
            // 
            // OkNavigatorControllerContent
            // 
            OkNavigatorControllerContent.Location = new Point(0, 643);
            OkNavigatorControllerContent.Size = new Size(906, 1);
            // 
            // OkPanelContent
            // 
            OkPanelContent.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right));
            OkPanelContent.Controls.Add(HGrpZusaetze);
            OkPanelContent.Controls.Add(HGrpLieferant);
            OkPanelContent.Controls.Add(HGrpZahlung);
            OkPanelContent.Controls.Add(HGrpBemerkungen);
            OkPanelContent.Controls.Add(HGrpEingangsRechnung);
            OkPanelContent.Controls.Add(BtnERechnung);
            OkPanelContent.Location = new Point(0, 0);
            OkPanelContent.PanelBackStyle = PaletteBackStyle.FormMainLight;
            OkPanelContent.Size = new Size(893, 643);
            // 
            // OkHeaderGroupMain
            // 
            OkHeaderGroupMain.Size = new Size(1008, 682);
            OkHeaderGroupMain.StateCommon.Back.Color1 = Color.FromArgb(237, 237, 237);
            OkHeaderGroupMain.StateCommon.Back.ColorStyle = PaletteColorStyle.Solid;
            OkHeaderGroupMain.StateCommon.Border.DrawBorders = PaletteDrawBorders.None;
            OkHeaderGroupMain.StateCommon.Border.Width = 1;
            OkHeaderGroupMain.StateCommon.HeaderPrimary.Border.DrawBorders = PaletteDrawBorders.None;
            OkHeaderGroupMain.StateCommon.HeaderPrimary.Border.Width = 1;
            OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.LongText.Color1 = Color.WhiteSmoke;
            OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.LongText.ColorStyle = PaletteColorStyle.Solid;
            OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.Padding = new Padding(-1, 7, -1, 5);
            OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.ShortText.Color1 = Color.White;
            OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.ShortText.Font = new Font("Microsoft Sans Serif", 15.75F);
            OkHeaderGroupMain.StateNormal.Border.DrawBorders = PaletteDrawBorders.None;
            OkHeaderGroupMain.StateNormal.HeaderPrimary.Border.DrawBorders = PaletteDrawBorders.None;
            OkHeaderGroupMain.ValuesPrimary.Description = "12.02.2008";
            OkHeaderGroupMain.ValuesPrimary.Heading = "... PluginTitle";
            OkHeaderGroupMain.ValuesPrimary.Image = null;
            OkHeaderGroupMain.ValuesSecondary.Heading = "";
            // 
            // OkBorderEdgeButtonBar
            // 
            this.OkBorderEdgeButtonBar.Location = new Point(897, 0);
            this.OkBorderEdgeButtonBar.Size = new Size(1, 643);
            // 
            // OkPanelButtonBar
            // 
            this.OkPanelButtonBar.Location = new Point(898, 0);
            this.OkPanelButtonBar.Size = new Size(110, 643);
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
            // AttachedFile_Split
            // 
            this.AttachedFile_Split.ButtonStyle = ButtonStyle.Standalone;
            this.AttachedFile_Split.Location = new Point(353, 12);
            this.AttachedFile_Split.Name = "ArtikelEinlesen_Split";
            this.AttachedFile_Split.PluginStyle = null;
            this.AttachedFile_Split.Size = new Size(144, 28);
            this.AttachedFile_Split.Splitter = false;
            this.AttachedFile_Split.TabIndex = 1;
            this.AttachedFile_Split.TabStop = false;
            this.AttachedFile_Split.Values.Text = "einlesen...";
            // 
            // CmdAttachedFile
            // 
            this.CmdAttachedFile.ActiveForAutomaticMenuGeneration = true;
            this.CmdAttachedFile.ExtraText = "";
            this.CmdAttachedFile.ImageLarge = null;
            this.CmdAttachedFile.ImageSmall = null;
            this.CmdAttachedFile.ShortcutKeyDisplayString = "";
            this.CmdAttachedFile.ShortcutKeys = Keys.None;
            this.CmdAttachedFile.Text = "Beleg";
            this.CmdAttachedFile.TextLine1 = "";
            this.CmdAttachedFile.TextLine2 = "";
            // 
            // Lieferant
            // 
            Lieferant.AnredeInKorrespondenz = null;
            Lieferant.Bemerkung = null;
            Lieferant.Dock = DockStyle.Fill;
            Lieferant.Location = new Point(15, 15);
            Lieferant.ManualInput = false;
            Lieferant.Name = "Lieferant";
            Lieferant.OrientationMode = OKMaskSearch.Orientation.vertical;
            Lieferant.PCS = null;
            Lieferant.PersonBewertung_FixedChoiceID = 0;
            Lieferant.PersonID = 0;
            Lieferant.PersonPreisGruppe_FixedChoiceID = 0;
            Lieferant.SearchMode = OKMaskSearch.Search.Lieferant;
            Lieferant.ShowMode = OKMaskSearch.Mode.search_editable_with_editbutton;
            Lieferant.Size = new Size(448, 100);
            Lieferant.SuchNotiz = null;
            Lieferant.TabIndex = 0;
            Lieferant.UnsereNummerdort = null;
            Lieferant.ViewMode = OKMaskSearch.View.All;
            Lieferant.ZahlungsverkehrKontoID = 0;
            // 
            // GesamtbetragVorRabatt
            // 
            GesamtbetragVorRabatt.Anchor = (AnchorStyles.Left | AnchorStyles.Bottom);
            GesamtbetragVorRabatt.Chars_Allowed = "";
            GesamtbetragVorRabatt.Enabled = false;
            GesamtbetragVorRabatt.Format = FormatTyp.Currency;
            GesamtbetragVorRabatt.Location = new Point(189, 273);
            GesamtbetragVorRabatt.MarkTextOnEnter = true;
            GesamtbetragVorRabatt.Name = "GesamtbetragVorRabatt";
            GesamtbetragVorRabatt.PCS = null;
            GesamtbetragVorRabatt.PersistedGlobalSettings = PersistedGlobalSettings;
            GesamtbetragVorRabatt.ProvidedInfo = "";
            GesamtbetragVorRabatt.Size = new Size(120, 20);
            GesamtbetragVorRabatt.TabIndex = 8;
            GesamtbetragVorRabatt.TabOnEnterKey = true;
            GesamtbetragVorRabatt.TabStop = false;
            GesamtbetragVorRabatt.TextAlign = HorizontalAlignment.Right;
            GesamtbetragVorRabatt.ValueText = 0;
            // 
            // enthalteneMWSt
            // 
            enthalteneMWSt.Anchor = (AnchorStyles.Left | AnchorStyles.Bottom);
            enthalteneMWSt.Chars_Allowed = "";
            enthalteneMWSt.Enabled = false;
            enthalteneMWSt.Format = FormatTyp.Currency;
            enthalteneMWSt.Location = new Point(189, 296);
            enthalteneMWSt.MarkTextOnEnter = true;
            enthalteneMWSt.Name = "enthalteneMWSt";
            enthalteneMWSt.PCS = null;
            enthalteneMWSt.PersistedGlobalSettings = PersistedGlobalSettings;
            enthalteneMWSt.ProvidedInfo = "";
            enthalteneMWSt.Size = new Size(120, 20);
            enthalteneMWSt.TabIndex = 9;
            enthalteneMWSt.TabOnEnterKey = true;
            enthalteneMWSt.TabStop = false;
            enthalteneMWSt.TextAlign = HorizontalAlignment.Right;
            enthalteneMWSt.ValueText = 0;
            // 
            // Rabatt
            // 
            Rabatt.Anchor = (AnchorStyles.Left | AnchorStyles.Bottom);
            Rabatt.Chars_Allowed = "";
            Rabatt.Format = FormatTyp.Percent;
            Rabatt.Location = new Point(189, 345);
            Rabatt.MarkTextOnEnter = true;
            Rabatt.Name = "Rabatt";
            Rabatt.PCS = null;
            Rabatt.PersistedGlobalSettings = PersistedGlobalSettings;
            Rabatt.ProvidedInfo = "";
            Rabatt.Size = new Size(120, 20);
            Rabatt.TabIndex = 11;
            Rabatt.TabOnEnterKey = true;
            Rabatt.TextAlign = HorizontalAlignment.Right;
            Rabatt.ValueText = 0;
            // 
            // Rabattbetrag
            // 
            Rabattbetrag.Anchor = (AnchorStyles.Left | AnchorStyles.Bottom);
            Rabattbetrag.Chars_Allowed = "";
            Rabattbetrag.Format = FormatTyp.Currency;
            Rabattbetrag.Location = new Point(189, 368);
            Rabattbetrag.MarkTextOnEnter = true;
            Rabattbetrag.Name = "Rabattbetrag";
            Rabattbetrag.PCS = null;
            Rabattbetrag.PersistedGlobalSettings = PersistedGlobalSettings;
            Rabattbetrag.ProvidedInfo = "";
            Rabattbetrag.Size = new Size(120, 20);
            Rabattbetrag.TabIndex = 12;
            Rabattbetrag.TabOnEnterKey = true;
            Rabattbetrag.TextAlign = HorizontalAlignment.Right;
            Rabattbetrag.ValueText = 0;
            // 
            // DateFaelligkeit
            // 
            DateFaelligkeit.Anchor = (AnchorStyles.Left | AnchorStyles.Bottom);
            DateFaelligkeit.Chars_Allowed = "";
            DateFaelligkeit.Date = null;
            DateFaelligkeit.Location = new Point(189, 391);
            DateFaelligkeit.MarkTextOnEnter = true;
            DateFaelligkeit.Name = "DateFaelligkeit";
            DateFaelligkeit.PCS = null;
            DateFaelligkeit.ProvidedInfo = "";
            DateFaelligkeit.Size = new Size(120, 20);
            DateFaelligkeit.TabIndex = 13;
            DateFaelligkeit.TabOnEnterKey = true;
            // 
            // DateBuchung
            // 
            DateBuchung.Chars_Allowed = "";
            DateBuchung.Date = null;
            DateBuchung.Location = new Point(158, 15);
            DateBuchung.MarkTextOnEnter = true;
            DateBuchung.Name = "DateBuchung";
            DateBuchung.PCS = null;
            DateBuchung.ProvidedInfo = "";
            DateBuchung.Size = new Size(120, 20);
            DateBuchung.TabIndex = 0;
            DateBuchung.TabOnEnterKey = true;
            // 
            // Anzahlung
            // 
            Anzahlung.Chars_Allowed = "";
            Anzahlung.Format = FormatTyp.Currency;
            Anzahlung.Location = new Point(158, 38);
            Anzahlung.MarkTextOnEnter = true;
            Anzahlung.Name = "Anzahlung";
            Anzahlung.PCS = null;
            Anzahlung.PersistedGlobalSettings = PersistedGlobalSettings;
            Anzahlung.ProvidedInfo = "";
            Anzahlung.Size = new Size(120, 20);
            Anzahlung.TabIndex = 1;
            Anzahlung.TabOnEnterKey = true;
            Anzahlung.TextAlign = HorizontalAlignment.Right;
            Anzahlung.ValueText = 0;
            // 
            // Zahlbetrag
            // 
            Zahlbetrag.Chars_Allowed = "";
            Zahlbetrag.Enabled = false;
            Zahlbetrag.Format = FormatTyp.Currency;
            Zahlbetrag.Location = new Point(158, 61);
            Zahlbetrag.MarkTextOnEnter = true;
            Zahlbetrag.Name = "Zahlbetrag";
            Zahlbetrag.PCS = null;
            Zahlbetrag.PersistedGlobalSettings = PersistedGlobalSettings;
            Zahlbetrag.ProvidedInfo = "";
            Zahlbetrag.Size = new Size(120, 20);
            Zahlbetrag.TabIndex = 2;
            Zahlbetrag.TabOnEnterKey = true;
            Zahlbetrag.TabStop = false;
            Zahlbetrag.TextAlign = HorizontalAlignment.Right;
            Zahlbetrag.ValueText = 0;
            // 
            // Rechnungsgegenstand
            // 
            Rechnungsgegenstand.Chars_Allowed = "";
            Rechnungsgegenstand.Location = new Point(189, 162);
            Rechnungsgegenstand.MarkTextOnEnter = true;
            Rechnungsgegenstand.Name = "Rechnungsgegenstand";
            Rechnungsgegenstand.PCS = null;
            Rechnungsgegenstand.ProvidedInfo = "";
            Rechnungsgegenstand.Size = new Size(274, 20);
            Rechnungsgegenstand.TabIndex = 6;
            Rechnungsgegenstand.TabOnEnterKey = true;
            // 
            // Bemerkungen
            // 
            Bemerkungen.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
            Bemerkungen.Chars_Allowed = "";
            Bemerkungen.Location = new Point(31, 45);
            Bemerkungen.MarkTextOnEnter = false;
            Bemerkungen.MinimumSize = new Size(0, 22);
            Bemerkungen.Multiline = true;
            Bemerkungen.Name = "Bemerkungen";
            Bemerkungen.PCS = null;
            Bemerkungen.ProvidedInfo = "";
            Bemerkungen.ShortcutsEnabled = false;
            Bemerkungen.Size = new Size(293, 107);
            Bemerkungen.TabIndex = 0;
            Bemerkungen.TabOnEnterKey = true;
            // 
            // EigeneBestellung_VorgangNummer
            // 
            EigeneBestellung_VorgangNummer.Chars_Allowed = "";
            EigeneBestellung_VorgangNummer.Location = new Point(189, 77);
            EigeneBestellung_VorgangNummer.MarkTextOnEnter = true;
            EigeneBestellung_VorgangNummer.MinimumSize = new Size(0, 20);
            EigeneBestellung_VorgangNummer.Name = "EigeneBestellung_VorgangNummer";
            EigeneBestellung_VorgangNummer.PCS = null;
            EigeneBestellung_VorgangNummer.ProvidedInfo = "";
            EigeneBestellung_VorgangNummer.Size = new Size(145, 20);
            EigeneBestellung_VorgangNummer.TabIndex = 2;
            EigeneBestellung_VorgangNummer.TabOnEnterKey = true;
            // 
            // RechnungsNummer
            // 
            RechnungsNummer.Chars_Allowed = "";
            RechnungsNummer.Location = new Point(189, 139);
            RechnungsNummer.MarkTextOnEnter = true;
            RechnungsNummer.MinimumSize = new Size(0, 20);
            RechnungsNummer.Name = "RechnungsNummer";
            RechnungsNummer.PCS = null;
            RechnungsNummer.ProvidedInfo = "";
            RechnungsNummer.Size = new Size(145, 20);
            RechnungsNummer.TabIndex = 4;
            RechnungsNummer.TabOnEnterKey = true;
            // 
            // Konto
            // 
            Konto.AlwaysActive = false;
            Konto.DropDownStyle = ComboBoxStyle.DropDownList;
            Konto.DropDownWidth = 195;
            Konto.Enabled = false;
            Konto.FormattingEnabled = false;
            Konto.Location = new Point(189, 186);
            Konto.MarkTextOnEnter = true;
            Konto.Name = "Konto";
            Konto.PCS = null;
            Konto.ProvidedInfo = "";
            Konto.ShowEditButton = true;
            Konto.Size = new Size(274, 21);
            Konto.TabIndex = 7;
            Konto.TabOnEnterKey = true;
            // 
            // LaufendeNr
            // 
            LaufendeNr.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
            | AnchorStyles.Right)));
            LaufendeNr.AlwaysActive = false;
            LaufendeNr.Location = new Point(189, 14);
            LaufendeNr.MarkTextOnEnter = true;
            LaufendeNr.Maximum = new decimal(new int[] { 100000000, 0, 0, 0 });
            LaufendeNr.MinimumSize = new Size(0, 20);
            LaufendeNr.Name = "LaufendeNr";
            LaufendeNr.PCS = null;
            LaufendeNr.ProvidedInfo = "";
            LaufendeNr.Size = new Size(91, 22);
            LaufendeNr.TabIndex = 0;
            LaufendeNr.TabOnEnterKey = true;
            // 
            // DateRechnung
            // 
            DateRechnung.Chars_Allowed = "";
            DateRechnung.Date = null;
            DateRechnung.Location = new Point(343, 139);
            DateRechnung.MarkTextOnEnter = true;
            DateRechnung.Name = "DateRechnung";
            DateRechnung.PCS = null;
            DateRechnung.ProvidedInfo = "";
            DateRechnung.Size = new Size(120, 20);
            DateRechnung.TabIndex = 5;
            DateRechnung.TabOnEnterKey = true;
            // 
            // DGVMWStDetails
            // 
            DGVMWStDetails.AllowUserToOrderColumns = true;
            DGVMWStDetails.AllowUserToResizeRows = false;
            DGVMWStDetails.ColumnHeadersHeight = 30;
            DGVMWStDetails.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            DGVMWStDetails.Dock = DockStyle.Fill;
            DGVMWStDetails.DrawInfoNoData = false;
            DGVMWStDetails.Location = new Point(0, 0);
            DGVMWStDetails.Name = "DGVMWStDetails";
            DGVMWStDetails.NonSortableMode = false;
            DGVMWStDetails.PersistedGlobalSettings = PersistedGlobalSettings;
            DGVMWStDetails.PluginStyle = null;
            DGVMWStDetails.RowHeadersWidth = 20;
            DGVMWStDetails.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            DGVMWStDetails.Size = new Size(272, 52);
            DGVMWStDetails.TabIndex = 0;
            DGVMWStDetails.VirtualMode = true;
            // 
            // DateLfdNrErzeugung
            // 
            DateLfdNrErzeugung.Chars_Allowed = "";
            DateLfdNrErzeugung.Date = null;
            DateLfdNrErzeugung.Location = new Point(15, 14);
            DateLfdNrErzeugung.MarkTextOnEnter = true;
            DateLfdNrErzeugung.Name = "DateLfdNrErzeugung";
            DateLfdNrErzeugung.PCS = null;
            DateLfdNrErzeugung.ProvidedInfo = "";
            DateLfdNrErzeugung.Size = new Size(58, 20);
            DateLfdNrErzeugung.TabIndex = 183;
            DateLfdNrErzeugung.TabOnEnterKey = true;
            DateLfdNrErzeugung.TabStop = false;
            DateLfdNrErzeugung.Visible = false;
            // 
            // Zusaetze
            // 
            Zusaetze.AlwaysActive = false;
            Zusaetze.CheckOnClick = true;
            Zusaetze.CommonMember = null;
            Zusaetze.DataSource = null;
            Zusaetze.DisplayMember = "";
            Zusaetze.Filter = null;
            Zusaetze.Location = new Point(31, 34);
            Zusaetze.Name = "Zusaetze";
            Zusaetze.PCS = null;
            Zusaetze.ResultDataSource = null;
            Zusaetze.Size = new Size(291, 102);
            Zusaetze.TabIndex = 0;
            Zusaetze.SelectedValueChanged += new EventHandler(Zusaetze_SelectedValueChanged);
            // 
            // HGrpLieferant
            // 
            HGrpLieferant.AllowButtonSpecToolTips = true;
            HGrpLieferant.ButtonSpecs.AddRange(new ButtonSpecHeaderGroup[] { BtnSpcBewertung });
            HGrpLieferant.HeaderVisibleSecondary = false;
            HGrpLieferant.Location = new Point(15, 15);
            HGrpLieferant.Name = "HGrpLieferant";
            // 
            // HGrpLieferant.Panel
            // 
            HGrpLieferant.Panel.Controls.Add(Lieferant);
            HGrpLieferant.Panel.Padding = new Padding(15, 15, 15, 10);
            HGrpLieferant.Size = new Size(480, 152);
            HGrpLieferant.TabIndex = 0;
            HGrpLieferant.ValuesPrimary.Heading = "Lieferant";
            HGrpLieferant.ValuesPrimary.Image = null;
            // 
            // BtnSpcBewertung
            // 
            this.BtnSpcBewertung.Style = PaletteButtonStyle.Form;
            this.BtnSpcBewertung.ToolTipImage = IxvoTia.Wo5.Vorgang.Properties.Resources.InfoVista_16;
            this.BtnSpcBewertung.ToolTipStyle = LabelStyle.SuperTip;
            this.BtnSpcBewertung.ToolTipTitle = "Bemerkungen";
            this.BtnSpcBewertung.UniqueName = "D093F3F1E287432BD093F3F1E287432B";
            // 
            // HGrpEingangsRechnung
            // 
            HGrpEingangsRechnung.Anchor = ((AnchorStyles)(((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)
            | AnchorStyles.Bottom)));
            HGrpEingangsRechnung.HeaderVisibleSecondary = false;
            HGrpEingangsRechnung.Location = new Point(15, 181);
            HGrpEingangsRechnung.Name = "HGrpEingangsRechnung";
            // 
            // HGrpEingangsRechnung.Panel
            // 
            HGrpEingangsRechnung.Panel.Controls.Add(DateLfdNrErzeugung);
            HGrpEingangsRechnung.Panel.Controls.Add(TeilbetragVorRabattLbl);
            HGrpEingangsRechnung.Panel.Controls.Add(GroupMWStDetails);
            HGrpEingangsRechnung.Panel.Controls.Add(DateRechnung);
            HGrpEingangsRechnung.Panel.Controls.Add(BtnBestandBuchen);
            HGrpEingangsRechnung.Panel.Controls.Add(Netto);
            HGrpEingangsRechnung.Panel.Controls.Add(NettoLbl);
            HGrpEingangsRechnung.Panel.Controls.Add(LaufendeNr);
            HGrpEingangsRechnung.Panel.Controls.Add(LaufendeNrInfoLbl);
            HGrpEingangsRechnung.Panel.Controls.Add(Konto);
            HGrpEingangsRechnung.Panel.Controls.Add(RechnungsKontoLbl);
            HGrpEingangsRechnung.Panel.Controls.Add(Rechnungsgegenstand);
            HGrpEingangsRechnung.Panel.Controls.Add(Rabattbetrag);
            HGrpEingangsRechnung.Panel.Controls.Add(Rabatt);
            HGrpEingangsRechnung.Panel.Controls.Add(enthalteneMWSt);
            HGrpEingangsRechnung.Panel.Controls.Add(GesamtbetragVorRabatt);
            HGrpEingangsRechnung.Panel.Controls.Add(RabattbetragLbl);
            HGrpEingangsRechnung.Panel.Controls.Add(RabattLbl);
            HGrpEingangsRechnung.Panel.Controls.Add(enthalteneMWStLbl);
            HGrpEingangsRechnung.Panel.Controls.Add(RechnungsgegenstandLbl);
            HGrpEingangsRechnung.Panel.Controls.Add(EigeneBestellung_VorgangNummerLbl);
            HGrpEingangsRechnung.Panel.Controls.Add(EigeneBestellung_VorgangNummer);
            HGrpEingangsRechnung.Panel.Controls.Add(LaufendeNrLbl);
            HGrpEingangsRechnung.Panel.Controls.Add(RechnungsNummerLbl);
            HGrpEingangsRechnung.Panel.Controls.Add(DateFaelligkeitLbl);
            HGrpEingangsRechnung.Panel.Controls.Add(GesamtbetragVorRabattLbl);
            HGrpEingangsRechnung.Panel.Controls.Add(RechnungsNummer);
            HGrpEingangsRechnung.Panel.Controls.Add(DateFaelligkeit);
            HGrpEingangsRechnung.Panel.Controls.Add(AufVorgangBeziehen);
            HGrpEingangsRechnung.Panel.Controls.Add(chbBestandBuchen);
            HGrpEingangsRechnung.Size = new Size(485, 451);
            HGrpEingangsRechnung.TabIndex = 1;
            HGrpEingangsRechnung.ValuesPrimary.Heading = "Daten aus der Eingangsrechnung";
            HGrpEingangsRechnung.ValuesPrimary.Image = null;
            // 
            // TeilbetragVorRabattLbl
            // 
            TeilbetragVorRabattLbl.BackColor = Color.Transparent;
            TeilbetragVorRabattLbl.Location = new Point(29, 213);
            TeilbetragVorRabattLbl.Name = "TeilbetragVorRabattLbl";
            TeilbetragVorRabattLbl.Size = new Size(154, 19);
            TeilbetragVorRabattLbl.TabIndex = 182;
            TeilbetragVorRabattLbl.Text = "Teilbeträge vor Rabatt:";
            TeilbetragVorRabattLbl.TextAlign = ContentAlignment.MiddleRight;
            // 
            // GroupMWStDetails
            // 
            GroupMWStDetails.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
            GroupMWStDetails.GroupBorderStyle = PaletteBorderStyle.ControlGroupBox;
            GroupMWStDetails.Location = new Point(189, 213);
            GroupMWStDetails.Name = "GroupMWStDetails";
            GroupMWStDetails.Panel.Controls.Add(DGVMWStDetails);
            GroupMWStDetails.Size = new Size(274, 54);
            GroupMWStDetails.TabIndex = 181;
            // 
            // BtnBestandBuchen
            // 
            this.BtnBestandBuchen.ButtonStyle = ButtonStyle.Form;
            this.BtnBestandBuchen.Location = new Point(189, 100);
            this.BtnBestandBuchen.Name = "BtnBestandBuchen";
            this.BtnBestandBuchen.Size = new Size(274, 28);
            this.BtnBestandBuchen.TabIndex = 3;
            this.BtnBestandBuchen.TabStop = false;
            this.BtnBestandBuchen.Values.Text = "Zu buchende Bestände anpassen...";
            this.BtnBestandBuchen.Click += new EventHandler(this.BtnBestandBuchen_Click);
            // 
            // BtnERechnung
            // 
            this.BtnERechnung.ButtonStyle = ButtonStyle.Standalone;
            this.BtnERechnung.Location = new Point(189, 100);
            this.BtnERechnung.Name = "BtnERechnung";
            this.BtnERechnung.Size = new Size(274, 28);
            this.BtnERechnung.TabIndex = 0;
            this.BtnERechnung.TabStop = true;
            this.BtnERechnung.Values.Text = "E-Rechnung einlesen...";
            // 
            // Netto
            // 
            Netto.Anchor = (AnchorStyles.Left | AnchorStyles.Bottom);
            Netto.Chars_Allowed = "";
            Netto.Enabled = false;
            Netto.Format = FormatTyp.Currency;
            Netto.Location = new Point(189, 319);
            Netto.MarkTextOnEnter = true;
            Netto.Name = "Netto";
            Netto.PCS = null;
            Netto.PersistedGlobalSettings = PersistedGlobalSettings;
            Netto.ProvidedInfo = "";
            Netto.Size = new Size(120, 20);
            Netto.TabIndex = 10;
            Netto.TabOnEnterKey = true;
            Netto.TabStop = false;
            Netto.TextAlign = HorizontalAlignment.Right;
            Netto.ValueText = 0;
            // 
            // NettoLbl
            // 
            NettoLbl.Anchor = (AnchorStyles.Left | AnchorStyles.Bottom);
            NettoLbl.BackColor = Color.Transparent;
            NettoLbl.Location = new Point(146, 319);
            NettoLbl.Name = "NettoLbl";
            NettoLbl.Size = new Size(37, 19);
            NettoLbl.TabIndex = 180;
            NettoLbl.Text = "Netto:";
            NettoLbl.TextAlign = ContentAlignment.MiddleRight;
            // 
            // LaufendeNrInfoLbl
            // 
            LaufendeNrInfoLbl.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
            LaufendeNrInfoLbl.BackColor = Color.Transparent;
            LaufendeNrInfoLbl.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            LaufendeNrInfoLbl.Location = new Point(275, 15);
            LaufendeNrInfoLbl.Name = "LaufendeNrInfoLbl";
            LaufendeNrInfoLbl.Size = new Size(188, 19);
            LaufendeNrInfoLbl.TabIndex = 1;
            LaufendeNrInfoLbl.Text = "bei 0 wird Nr automatisch vergeben";
            LaufendeNrInfoLbl.TextAlign = ContentAlignment.MiddleRight;
            // 
            // RechnungsKontoLbl
            // 
            RechnungsKontoLbl.BackColor = Color.Transparent;
            RechnungsKontoLbl.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            RechnungsKontoLbl.Location = new Point(6, 186);
            RechnungsKontoLbl.Name = "RechnungsKontoLbl";
            RechnungsKontoLbl.Size = new Size(177, 19);
            RechnungsKontoLbl.TabIndex = 176;
            RechnungsKontoLbl.Text = "Re. zuordnen (Sachkonto):";
            RechnungsKontoLbl.TextAlign = ContentAlignment.MiddleRight;
            // 
            // RabattbetragLbl
            // 
            RabattbetragLbl.Anchor = (AnchorStyles.Left | AnchorStyles.Bottom);
            RabattbetragLbl.BackColor = Color.Transparent;
            RabattbetragLbl.Location = new Point(29, 369);
            RabattbetragLbl.Name = "RabattbetragLbl";
            RabattbetragLbl.Size = new Size(154, 19);
            RabattbetragLbl.TabIndex = 173;
            RabattbetragLbl.Text = "Rabatt:";
            RabattbetragLbl.TextAlign = ContentAlignment.MiddleRight;
            // 
            // RabattLbl
            // 
            RabattLbl.Anchor = (AnchorStyles.Left | AnchorStyles.Bottom);
            RabattLbl.BackColor = Color.Transparent;
            RabattLbl.Location = new Point(29, 346);
            RabattLbl.Name = "RabattLbl";
            RabattLbl.Size = new Size(154, 19);
            RabattLbl.TabIndex = 169;
            RabattLbl.Text = "Rabatt (z.B Skonto):";
            RabattLbl.TextAlign = ContentAlignment.MiddleRight;
            // 
            // enthalteneMWStLbl
            // 
            enthalteneMWStLbl.Anchor = (AnchorStyles.Left | AnchorStyles.Bottom);
            enthalteneMWStLbl.BackColor = Color.Transparent;
            enthalteneMWStLbl.Location = new Point(79, 296);
            enthalteneMWStLbl.Name = "enthalteneMWStLbl";
            enthalteneMWStLbl.Size = new Size(104, 19);
            enthalteneMWStLbl.TabIndex = 167;
            enthalteneMWStLbl.Text = "enthaltene MWSt:";
            enthalteneMWStLbl.TextAlign = ContentAlignment.MiddleRight;
            // 
            // RechnungsgegenstandLbl
            // 
            RechnungsgegenstandLbl.BackColor = Color.Transparent;
            RechnungsgegenstandLbl.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            RechnungsgegenstandLbl.Location = new Point(29, 163);
            RechnungsgegenstandLbl.Name = "RechnungsgegenstandLbl";
            RechnungsgegenstandLbl.Size = new Size(154, 19);
            RechnungsgegenstandLbl.TabIndex = 166;
            RechnungsgegenstandLbl.Text = "Rechnungsgegenstand:";
            RechnungsgegenstandLbl.TextAlign = ContentAlignment.MiddleRight;
            // 
            // EigeneBestellung_VorgangNummerLbl
            // 
            EigeneBestellung_VorgangNummerLbl.BackColor = Color.Transparent;
            EigeneBestellung_VorgangNummerLbl.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            EigeneBestellung_VorgangNummerLbl.Location = new Point(12, 78);
            EigeneBestellung_VorgangNummerLbl.Name = "EigeneBestellung_VorgangNummerLbl";
            EigeneBestellung_VorgangNummerLbl.Size = new Size(171, 19);
            EigeneBestellung_VorgangNummerLbl.TabIndex = 164;
            EigeneBestellung_VorgangNummerLbl.Text = "Nummer der eigenen Bestellung:";
            EigeneBestellung_VorgangNummerLbl.TextAlign = ContentAlignment.MiddleRight;
            // 
            // LaufendeNrLbl
            // 
            LaufendeNrLbl.BackColor = Color.Transparent;
            LaufendeNrLbl.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            LaufendeNrLbl.Location = new Point(79, 15);
            LaufendeNrLbl.Name = "LaufendeNrLbl";
            LaufendeNrLbl.Size = new Size(104, 19);
            LaufendeNrLbl.TabIndex = 162;
            LaufendeNrLbl.Text = "Laufende Nr.:";
            LaufendeNrLbl.TextAlign = ContentAlignment.MiddleRight;
            // 
            // RechnungsNummerLbl
            // 
            RechnungsNummerLbl.BackColor = Color.Transparent;
            RechnungsNummerLbl.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            RechnungsNummerLbl.Location = new Point(3, 140);
            RechnungsNummerLbl.Name = "RechnungsNummerLbl";
            RechnungsNummerLbl.Size = new Size(180, 19);
            RechnungsNummerLbl.TabIndex = 158;
            RechnungsNummerLbl.Text = "Rechnungs-Nr/Datum.:";
            RechnungsNummerLbl.TextAlign = ContentAlignment.MiddleRight;
            // 
            // DateFaelligkeitLbl
            // 
            DateFaelligkeitLbl.Anchor = (AnchorStyles.Left | AnchorStyles.Bottom);
            DateFaelligkeitLbl.BackColor = Color.Transparent;
            DateFaelligkeitLbl.Location = new Point(81, 392);
            DateFaelligkeitLbl.Name = "DateFaelligkeitLbl";
            DateFaelligkeitLbl.Size = new Size(102, 19);
            DateFaelligkeitLbl.TabIndex = 125;
            DateFaelligkeitLbl.Text = "Fälligkeitsdatum:";
            DateFaelligkeitLbl.TextAlign = ContentAlignment.MiddleRight;
            // 
            // GesamtbetragVorRabattLbl
            // 
            GesamtbetragVorRabattLbl.Anchor = (AnchorStyles.Left | AnchorStyles.Bottom);
            GesamtbetragVorRabattLbl.BackColor = Color.Transparent;
            GesamtbetragVorRabattLbl.Location = new Point(29, 274);
            GesamtbetragVorRabattLbl.Name = "GesamtbetragVorRabattLbl";
            GesamtbetragVorRabattLbl.Size = new Size(154, 19);
            GesamtbetragVorRabattLbl.TabIndex = 124;
            GesamtbetragVorRabattLbl.Text = "Gesamtbetrag vor Rabatt:";
            GesamtbetragVorRabattLbl.TextAlign = ContentAlignment.MiddleRight;
            // 
            // AufVorgangBeziehen
            // 
            this.AufVorgangBeziehen.ButtonStyle = ButtonStyle.Form;
            this.AufVorgangBeziehen.Location = new Point(189, 42);
            this.AufVorgangBeziehen.Name = "AufVorgangBeziehen";
            this.AufVorgangBeziehen.Size = new Size(274, 28);
            this.AufVorgangBeziehen.TabIndex = 1;
            this.AufVorgangBeziehen.TabStop = false;
            this.AufVorgangBeziehen.Values.Text = "auf Bestellung beziehen...";
            // 
            // chbBestandBuchen
            // 
            this.chbBestandBuchen.Location = new Point(9, 54);
            this.chbBestandBuchen.Name = "chbBestandBuchen";
            this.chbBestandBuchen.Size = new Size(186, 20);
            this.chbBestandBuchen.TabIndex = 1;
            this.chbBestandBuchen.Values.Text = "Bei Schließen Bestand buchen";
            this.chbBestandBuchen.Visible = false;
            this.chbBestandBuchen.CheckedChanged += new EventHandler(this.chbBestandBuchen_CheckedChanged);
            // 
            // DateBuchungLbl
            // 
            DateBuchungLbl.BackColor = Color.Transparent;
            DateBuchungLbl.Location = new Point(45, 16);
            DateBuchungLbl.Name = "DateBuchungLbl";
            DateBuchungLbl.Size = new Size(107, 19);
            DateBuchungLbl.TabIndex = 123;
            DateBuchungLbl.Text = "Buchungsdatum:";
            DateBuchungLbl.TextAlign = ContentAlignment.MiddleRight;
            // 
            // HGrpBemerkungen
            // 
            HGrpBemerkungen.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
            HGrpBemerkungen.HeaderVisibleSecondary = false;
            HGrpBemerkungen.Location = new Point(514, 181);
            HGrpBemerkungen.Name = "HGrpBemerkungen";
            // 
            // HGrpBemerkungen.Panel
            // 
            HGrpBemerkungen.Panel.Controls.Add(BemerkungenLbl);
            HGrpBemerkungen.Panel.Controls.Add(Bemerkungen);
            HGrpBemerkungen.Size = new Size(365, 208);
            HGrpBemerkungen.TabIndex = 3;
            HGrpBemerkungen.ValuesPrimary.Heading = "Bemerkungen";
            HGrpBemerkungen.ValuesPrimary.Image = null;
            // 
            // BemerkungenLbl
            // 
            BemerkungenLbl.BackColor = Color.Transparent;
            BemerkungenLbl.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            BemerkungenLbl.Location = new Point(31, 21);
            BemerkungenLbl.Name = "BemerkungenLbl";
            BemerkungenLbl.Size = new Size(300, 19);
            BemerkungenLbl.TabIndex = 160;
            BemerkungenLbl.Text = "Notizen zu der eingehenden Rechnung:";
            BemerkungenLbl.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // HGrpZahlung
            // 
            HGrpZahlung.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
            HGrpZahlung.HeaderVisibleSecondary = false;
            HGrpZahlung.Location = new Point(514, 15);
            HGrpZahlung.Name = "HGrpZahlung";
            // 
            // HGrpZahlung.Panel
            // 
            HGrpZahlung.Panel.Controls.Add(Zahlbetrag);
            HGrpZahlung.Panel.Controls.Add(Anzahlung);
            HGrpZahlung.Panel.Controls.Add(ZahlbetragLbl);
            HGrpZahlung.Panel.Controls.Add(AnzahlungLbl);
            HGrpZahlung.Panel.Controls.Add(DateBuchung);
            HGrpZahlung.Panel.Controls.Add(DateBuchungLbl);
            HGrpZahlung.Size = new Size(365, 152);
            HGrpZahlung.TabIndex = 2;
            HGrpZahlung.ValuesPrimary.Heading = "Zahlung";
            HGrpZahlung.ValuesPrimary.Image = null;
            // 
            // ZahlbetragLbl
            // 
            ZahlbetragLbl.BackColor = Color.Transparent;
            ZahlbetragLbl.Location = new Point(60, 64);
            ZahlbetragLbl.Name = "ZahlbetragLbl";
            ZahlbetragLbl.Size = new Size(92, 19);
            ZahlbetragLbl.TabIndex = 177;
            ZahlbetragLbl.Text = "Zahlbetrag:";
            ZahlbetragLbl.TextAlign = ContentAlignment.MiddleRight;
            // 
            // AnzahlungLbl
            // 
            AnzahlungLbl.BackColor = Color.Transparent;
            AnzahlungLbl.Location = new Point(60, 41);
            AnzahlungLbl.Name = "AnzahlungLbl";
            AnzahlungLbl.Size = new Size(92, 19);
            AnzahlungLbl.TabIndex = 175;
            AnzahlungLbl.Text = "Anzahlung:";
            AnzahlungLbl.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lateBinder1
            // 
            gUIEventAccess1.Event = "Load";
            gUIEventAccess1.EventCategory = EventAccessCategory.TriggerAction;
            gUIEventAccess1.Name = "VorgangEingang.Load";
            gUIEventAccess1.Owner = this;
            gUIEventAccess2.Event = "Shown";
            gUIEventAccess2.EventCategory = EventAccessCategory.TriggerAction;
            gUIEventAccess2.Name = "VorgangEingang.Shown";
            gUIEventAccess2.Owner = this;
            gUIEventAccess3.EventCategory = EventAccessCategory.ProvideValue;
            gUIEventAccess3.Name = "Lieferant.PersonID.ValueChanged";
            gUIEventAccess3.Owner = Lieferant;
            gUIPropertyAccess1.Name = "Lieferant.PersonID";
            gUIPropertyAccess1.Owner = Lieferant;
            gUIPropertyAccess1.Property = "PersonID";
            gUIEventAccess3.ParentPropertyAccess = gUIPropertyAccess1;
            gUIEventAccess4.EventCategory = EventAccessCategory.ProvideValue;
            gUIEventAccess4.Name = "GesamtbetragVorRabatt.ValueText.ValueChanged";
            gUIEventAccess4.Owner = GesamtbetragVorRabatt;
            gUIPropertyAccess2.Name = "GesamtbetragVorRabatt.ValueText";
            gUIPropertyAccess2.Owner = GesamtbetragVorRabatt;
            gUIPropertyAccess2.Property = "ValueText";
            gUIEventAccess4.ParentPropertyAccess = gUIPropertyAccess2;
            gUIEventAccess5.EventCategory = EventAccessCategory.ProvideValue;
            gUIEventAccess5.Name = "enthalteneMWSt.ValueText.ValueChanged";
            gUIEventAccess5.Owner = enthalteneMWSt;
            gUIPropertyAccess3.Name = "enthalteneMWSt.ValueText";
            gUIPropertyAccess3.Owner = enthalteneMWSt;
            gUIPropertyAccess3.Property = "ValueText";
            gUIEventAccess5.ParentPropertyAccess = gUIPropertyAccess3;
            gUIEventAccess6.EventCategory = EventAccessCategory.ProvideValue;
            gUIEventAccess6.Name = "Rabatt.ValueText.ValueChanged";
            gUIEventAccess6.Owner = Rabatt;
            gUIPropertyAccess4.Name = "Rabatt.ValueText";
            gUIPropertyAccess4.Owner = Rabatt;
            gUIPropertyAccess4.Property = "ValueText";
            gUIEventAccess6.ParentPropertyAccess = gUIPropertyAccess4;
            gUIEventAccess7.EventCategory = EventAccessCategory.ProvideValue;
            gUIEventAccess7.Name = "Rabattbetrag.ValueText.ValueChanged";
            gUIEventAccess7.Owner = Rabattbetrag;
            gUIPropertyAccess5.Name = "Rabattbetrag.ValueText";
            gUIPropertyAccess5.Owner = Rabattbetrag;
            gUIPropertyAccess5.Property = "ValueText";
            gUIEventAccess7.ParentPropertyAccess = gUIPropertyAccess5;
            gUIEventAccess8.EventCategory = EventAccessCategory.ProvideValue;
            gUIEventAccess8.Name = "DateFaelligkeit.Date.ValueChanged";
            gUIEventAccess8.Owner = DateFaelligkeit;
            gUIPropertyAccess6.Name = "DateFaelligkeit.Date";
            gUIPropertyAccess6.Owner = DateFaelligkeit;
            gUIPropertyAccess6.Property = "Date";
            gUIEventAccess8.ParentPropertyAccess = gUIPropertyAccess6;
            gUIEventAccess9.EventCategory = EventAccessCategory.ProvideValue;
            gUIEventAccess9.Name = "DateBuchung.Date.ValueChanged";
            gUIEventAccess9.Owner = DateBuchung;
            gUIPropertyAccess7.Name = "DateBuchung.Date";
            gUIPropertyAccess7.Owner = DateBuchung;
            gUIPropertyAccess7.Property = "Date";
            gUIEventAccess9.ParentPropertyAccess = gUIPropertyAccess7;
            gUIEventAccess10.EventCategory = EventAccessCategory.ProvideValue;
            gUIEventAccess10.Name = "Anzahlung.ValueText.ValueChanged";
            gUIEventAccess10.Owner = Anzahlung;
            gUIPropertyAccess8.Name = "Anzahlung.ValueText";
            gUIPropertyAccess8.Owner = Anzahlung;
            gUIPropertyAccess8.Property = "ValueText";
            gUIEventAccess10.ParentPropertyAccess = gUIPropertyAccess8;
            gUIEventAccess11.EventCategory = EventAccessCategory.ProvideValue;
            gUIEventAccess11.Name = "Zahlbetrag.ValueText.ValueChanged";
            gUIEventAccess11.Owner = Zahlbetrag;
            gUIPropertyAccess9.Name = "Zahlbetrag.ValueText";
            gUIPropertyAccess9.Owner = Zahlbetrag;
            gUIPropertyAccess9.Property = "ValueText";
            gUIEventAccess11.ParentPropertyAccess = gUIPropertyAccess9;
            controlText_GUIEA1.EventCategory = EventAccessCategory.ProvideValue;
            controlText_GUIEA1.Name = "Rechnungsgegenstand.Text.ValueChanged";
            controlText_GUIEA1.Owner = Rechnungsgegenstand;
            controlText_GUIPA1.Name = "Rechnungsgegenstand.Text";
            controlText_GUIPA1.Owner = Rechnungsgegenstand;
            controlText_GUIEA1.ParentPropertyAccess = controlText_GUIPA1;
            controlText_GUIEA2.EventCategory = EventAccessCategory.ProvideValue;
            controlText_GUIEA2.Name = "DateFaelligkeit.Text.ValueChanged";
            controlText_GUIEA2.Owner = DateFaelligkeit;
            controlText_GUIPA2.Name = "DateFaelligkeit.Text";
            controlText_GUIPA2.Owner = DateFaelligkeit;
            controlText_GUIEA2.ParentPropertyAccess = controlText_GUIPA2;
            controlText_GUIEA3.EventCategory = EventAccessCategory.ProvideValue;
            controlText_GUIEA3.Name = "DateBuchung.Text.ValueChanged";
            controlText_GUIEA3.Owner = DateBuchung;
            controlText_GUIPA3.Name = "DateBuchung.Text";
            controlText_GUIPA3.Owner = DateBuchung;
            controlText_GUIEA3.ParentPropertyAccess = controlText_GUIPA3;
            controlText_GUIEA4.EventCategory = EventAccessCategory.ProvideValue;
            controlText_GUIEA4.Name = "Bemerkungen.Text.ValueChanged";
            controlText_GUIEA4.Owner = Bemerkungen;
            controlText_GUIPA4.Name = "Bemerkungen.Text";
            controlText_GUIPA4.Owner = Bemerkungen;
            controlText_GUIEA4.ParentPropertyAccess = controlText_GUIPA4;
            controlText_GUIEA5.EventCategory = EventAccessCategory.ProvideValue;
            controlText_GUIEA5.Name = "EigeneBestellung_VorgangNummer.Text.ValueChanged";
            controlText_GUIEA5.Owner = EigeneBestellung_VorgangNummer;
            controlText_GUIPA5.Name = "EigeneBestellung_VorgangNummer.Text";
            controlText_GUIPA5.Owner = EigeneBestellung_VorgangNummer;
            controlText_GUIEA5.ParentPropertyAccess = controlText_GUIPA5;
            controlText_GUIEA6.EventCategory = EventAccessCategory.ProvideValue;
            controlText_GUIEA6.Name = "RechnungsNummer.Text.ValueChanged";
            controlText_GUIEA6.Owner = RechnungsNummer;
            controlText_GUIPA6.Name = "RechnungsNummer.Text";
            controlText_GUIPA6.Owner = RechnungsNummer;
            controlText_GUIEA6.ParentPropertyAccess = controlText_GUIPA6;
            gUIEventAccess12.EventCategory = EventAccessCategory.ProvideValue;
            gUIEventAccess12.Name = "Konto.DisplayMember.ValueChanged";
            gUIEventAccess12.Owner = Konto;
            gUIPropertyAccess10.Name = "Konto.DisplayMember";
            gUIPropertyAccess10.Owner = Konto;
            gUIPropertyAccess10.Property = "DisplayMember";
            gUIEventAccess12.ParentPropertyAccess = gUIPropertyAccess10;
            gUIEventAccess13.EventCategory = EventAccessCategory.ProvideValue;
            gUIEventAccess13.Name = "Konto.SelectedIndex.ValueChanged";
            gUIEventAccess13.Owner = Konto;
            gUIPropertyAccess11.Name = "Konto.SelectedIndex";
            gUIPropertyAccess11.Owner = Konto;
            gUIPropertyAccess11.Property = "SelectedIndex";
            gUIEventAccess13.ParentPropertyAccess = gUIPropertyAccess11;
            gUIEventAccess14.EventCategory = EventAccessCategory.ProvideValue;
            gUIEventAccess14.Name = "Konto.DataSource.ValueChanged";
            gUIEventAccess14.Owner = Konto;
            gUIPropertyAccess12.Name = "Konto.DataSource";
            gUIPropertyAccess12.Owner = Konto;
            gUIPropertyAccess12.Property = "DataSource";
            gUIEventAccess14.ParentPropertyAccess = gUIPropertyAccess12;
            gUIEventAccess15.EventCategory = EventAccessCategory.ProvideValue;
            gUIEventAccess15.Name = "LaufendeNr.Value.ValueChanged";
            gUIEventAccess15.Owner = LaufendeNr;
            gUIPropertyAccess13.Name = "LaufendeNr.Value";
            gUIPropertyAccess13.Owner = LaufendeNr;
            gUIPropertyAccess13.Property = "Value";
            gUIEventAccess15.ParentPropertyAccess = gUIPropertyAccess13;
            gUIEventAccess16.EventCategory = EventAccessCategory.ProvideValue;
            gUIEventAccess16.Name = "DateRechnung.Date.ValueChanged";
            gUIEventAccess16.Owner = DateRechnung;
            gUIPropertyAccess14.Name = "DateRechnung.Date";
            gUIPropertyAccess14.Owner = DateRechnung;
            gUIPropertyAccess14.Property = "Date";
            gUIEventAccess16.ParentPropertyAccess = gUIPropertyAccess14;
            controlText_GUIEA7.EventCategory = EventAccessCategory.ProvideValue;
            controlText_GUIEA7.Name = "DateRechnung.Text.ValueChanged";
            controlText_GUIEA7.Owner = DateRechnung;
            controlText_GUIPA7.Name = "DateRechnung.Text";
            controlText_GUIPA7.Owner = DateRechnung;
            controlText_GUIEA7.ParentPropertyAccess = controlText_GUIPA7;
            gUIEventAccess17.EventCategory = EventAccessCategory.ProvideValue;
            gUIEventAccess17.Name = "VorgangEingang.PersonID_Eigen.ValueChanged";
            gUIEventAccess17.Owner = this;
            gUIPropertyAccess15.Name = "VorgangEingang.PersonID_Eigen";
            gUIPropertyAccess15.Owner = this;
            gUIPropertyAccess15.Property = "PersonID_Eigen";
            gUIEventAccess17.ParentPropertyAccess = gUIPropertyAccess15;
            gUIEventAccess18.EventCategory = EventAccessCategory.ProvideValue;
            gUIEventAccess18.Name = "DGVMWStDetails.DataSource.ValueChanged";
            gUIEventAccess18.Owner = DGVMWStDetails;
            gUIPropertyAccess16.Name = "DGVMWStDetails.DataSource";
            gUIPropertyAccess16.Owner = DGVMWStDetails;
            gUIPropertyAccess16.Property = "DataSource";
            gUIEventAccess18.ParentPropertyAccess = gUIPropertyAccess16;
            gUIEventAccess19.EventCategory = EventAccessCategory.ProvideValue;
            gUIEventAccess19.Name = "DateLfdNrErzeugung.Date.ValueChanged";
            gUIEventAccess19.Owner = DateLfdNrErzeugung;
            gUIPropertyAccess17.Name = "DateLfdNrErzeugung.Date";
            gUIPropertyAccess17.Owner = DateLfdNrErzeugung;
            gUIPropertyAccess17.Property = "Date";
            gUIEventAccess19.ParentPropertyAccess = gUIPropertyAccess17;
            controlText_GUIEA8.EventCategory = EventAccessCategory.ProvideValue;
            controlText_GUIEA8.Name = "DateLfdNrErzeugung.Text.ValueChanged";
            controlText_GUIEA8.Owner = DateLfdNrErzeugung;
            controlText_GUIPA8.Name = "DateLfdNrErzeugung.Text";
            controlText_GUIPA8.Owner = DateLfdNrErzeugung;
            controlText_GUIEA8.ParentPropertyAccess = controlText_GUIPA8;
            this.lateBinder1.BindingEvents.Add(gUIEventAccess1);
            this.lateBinder1.BindingEvents.Add(gUIEventAccess2);
            this.lateBinder1.BindingEvents.Add(gUIEventAccess3);
            this.lateBinder1.BindingEvents.Add(gUIEventAccess4);
            this.lateBinder1.BindingEvents.Add(gUIEventAccess5);
            this.lateBinder1.BindingEvents.Add(gUIEventAccess6);
            this.lateBinder1.BindingEvents.Add(gUIEventAccess7);
            this.lateBinder1.BindingEvents.Add(gUIEventAccess8);
            this.lateBinder1.BindingEvents.Add(gUIEventAccess9);
            this.lateBinder1.BindingEvents.Add(gUIEventAccess10);
            this.lateBinder1.BindingEvents.Add(gUIEventAccess11);
            this.lateBinder1.BindingEvents.Add(controlText_GUIEA1);
            this.lateBinder1.BindingEvents.Add(controlText_GUIEA2);
            this.lateBinder1.BindingEvents.Add(controlText_GUIEA3);
            this.lateBinder1.BindingEvents.Add(controlText_GUIEA4);
            this.lateBinder1.BindingEvents.Add(controlText_GUIEA5);
            this.lateBinder1.BindingEvents.Add(controlText_GUIEA6);
            this.lateBinder1.BindingEvents.Add(gUIEventAccess12);
            this.lateBinder1.BindingEvents.Add(gUIEventAccess13);
            this.lateBinder1.BindingEvents.Add(gUIEventAccess14);
            this.lateBinder1.BindingEvents.Add(gUIEventAccess15);
            this.lateBinder1.BindingEvents.Add(gUIEventAccess16);
            this.lateBinder1.BindingEvents.Add(controlText_GUIEA7);
            this.lateBinder1.BindingEvents.Add(gUIEventAccess17);
            this.lateBinder1.BindingEvents.Add(gUIEventAccess18);
            this.lateBinder1.BindingEvents.Add(gUIEventAccess19);
            this.lateBinder1.BindingEvents.Add(controlText_GUIEA8);
            gUIPropertyAccess18.Name = "Zusaetze.DataSource";
            gUIPropertyAccess18.Owner = this.Zusaetze;
            gUIPropertyAccess18.Property = "DataSource";
            gUIPropertyAccess19.Name = "Zusaetze.DisplayMember";
            gUIPropertyAccess19.Owner = this.Zusaetze;
            gUIPropertyAccess19.Property = "DisplayMember";
            gUIPropertyAccess20.Name = "Zusaetze.ResultDataSource";
            gUIPropertyAccess20.Owner = this.Zusaetze;
            gUIPropertyAccess20.Property = "ResultDataSource";
            gUIPropertyAccess21.Name = "Zusaetze.Filter";
            gUIPropertyAccess21.Owner = this.Zusaetze;
            gUIPropertyAccess21.Property = "Filter";
            gUIPropertyAccess22.Name = "Zusaetze.CommonMember";
            gUIPropertyAccess22.Owner = this.Zusaetze;
            gUIPropertyAccess22.Property = "CommonMember";
            this.lateBinder1.BindingProperties.Add(gUIPropertyAccess1);
            this.lateBinder1.BindingProperties.Add(gUIPropertyAccess15);
            this.lateBinder1.BindingProperties.Add(controlText_GUIPA1);
            this.lateBinder1.BindingProperties.Add(gUIPropertyAccess2);
            this.lateBinder1.BindingProperties.Add(gUIPropertyAccess3);
            this.lateBinder1.BindingProperties.Add(gUIPropertyAccess4);
            this.lateBinder1.BindingProperties.Add(gUIPropertyAccess5);
            this.lateBinder1.BindingProperties.Add(gUIPropertyAccess6);
            this.lateBinder1.BindingProperties.Add(controlText_GUIPA2);
            this.lateBinder1.BindingProperties.Add(gUIPropertyAccess7);
            this.lateBinder1.BindingProperties.Add(controlText_GUIPA3);
            this.lateBinder1.BindingProperties.Add(gUIPropertyAccess8);
            this.lateBinder1.BindingProperties.Add(gUIPropertyAccess9);
            this.lateBinder1.BindingProperties.Add(controlText_GUIPA4);
            this.lateBinder1.BindingProperties.Add(controlText_GUIPA5);
            this.lateBinder1.BindingProperties.Add(controlText_GUIPA6);
            this.lateBinder1.BindingProperties.Add(gUIPropertyAccess10);
            this.lateBinder1.BindingProperties.Add(gUIPropertyAccess11);
            this.lateBinder1.BindingProperties.Add(gUIPropertyAccess12);
            this.lateBinder1.BindingProperties.Add(gUIPropertyAccess13);
            this.lateBinder1.BindingProperties.Add(gUIPropertyAccess14);
            this.lateBinder1.BindingProperties.Add(controlText_GUIPA7);
            this.lateBinder1.BindingProperties.Add(gUIPropertyAccess18);
            this.lateBinder1.BindingProperties.Add(gUIPropertyAccess19);
            this.lateBinder1.BindingProperties.Add(gUIPropertyAccess20);
            this.lateBinder1.BindingProperties.Add(gUIPropertyAccess21);
            this.lateBinder1.BindingProperties.Add(gUIPropertyAccess22);
            this.lateBinder1.BindingProperties.Add(gUIPropertyAccess16);
            this.lateBinder1.BindingProperties.Add(gUIPropertyAccess17);
            this.lateBinder1.BindingProperties.Add(controlText_GUIPA8);
            this.lateBinder1.ConfigDialogLocation = new Point(0, 0);
            this.lateBinder1.ConfigDialogSize = new Size(697, 395);
            this.lateBinder1.EditOnSelect = false;
            // 
            // Lookup_RechGegenstand
            // 
            Lookup_RechGegenstand.Owner = this;
            Lookup_RechGegenstand.SearchDataSetConfig_Full = Lookup_RechGegenstand_Definition;
            Lookup_RechGegenstand.Settings.SearchType = IxvoTia.OfficeKit.Shared.DataBaseSearch.SearchSettings.Behavior.Search;
            Lookup_RechGegenstand.Trigger.Add(searchTrigger_RechGegenstandLookUp);
            // 
            // Lookup_RechGegenstand_Definition
            // 
            Lookup_RechGegenstand_Definition.DataSetKey = "RechGegenstand";
            Lookup_RechGegenstand_Definition.DisplayName = null;
            Lookup_RechGegenstand_Definition.Sorting = new string[]
{
    "TVorgangEingangGegenstand_LookUp.Bezeichnung, A"
};

            // 
            // searchTrigger_RechGegenstandLookUp
            // 
            searchTrigger_RechGegenstandLookUp.DropDownControl = Rechnungsgegenstand;
            searchTrigger_RechGegenstandLookUp.DropDownKryptonTextBox = Rechnungsgegenstand;
            searchTrigger_RechGegenstandLookUp.SearchColumn = "Bezeichnung";
            searchTrigger_RechGegenstandLookUp.TriggerCommand = CmdLookup_RechGegenstand;
            // 
            // CmdLookup_RechGegenstand
            // 
            CmdLookup_RechGegenstand.ActiveForAutomaticMenuGeneration = true;
            CmdLookup_RechGegenstand.ExtraText = "";
            CmdLookup_RechGegenstand.ImageLarge = null;
            CmdLookup_RechGegenstand.ImageSmall = null;
            CmdLookup_RechGegenstand.ShortcutKeyDisplayString = "";
            CmdLookup_RechGegenstand.ShortcutKeys = Keys.None;
            CmdLookup_RechGegenstand.Text = "okCommand1";
            CmdLookup_RechGegenstand.TextLine1 = "";
            CmdLookup_RechGegenstand.TextLine2 = "";
            // 
            // DataBaseSearch_BezugAuf
            // 
            DataBaseSearch_BezugAuf.Owner = this;
            DataBaseSearch_BezugAuf.SearchDataSetConfig_Full = SearchDataSetDefinition_BezugAuf;
            DataBaseSearch_BezugAuf.Settings.CombiSearchColumns = new string[]{ "" };
            DataBaseSearch_BezugAuf.Settings.ExtraViewSettings.ColumnName = "Text";
            DataBaseSearch_BezugAuf.Settings.HeaderText = "";
            DataBaseSearch_BezugAuf.Trigger.Add(searchTrigger_BezugAuf);
            // 
            // SearchDataSetDefinition_BezugAuf
            // 
            SearchDataSetDefinition_BezugAuf.DisplayName = null;
            ownedSearchDefinitionExtender1.SetIsConnected(this.SearchDataSetDefinition_BezugAuf, true);
            SearchDataSetDefinition_BezugAuf.Owner = this;
            SearchDataSetDefinition_BezugAuf.SearchSessionName = "BezugAuf";
            SearchDataSetDefinition_BezugAuf.Sorting = new string[]
{
    "TVorgang.Datum,D"
};

            // 
            // searchTrigger_BezugAuf
            // 
            searchTrigger_BezugAuf.ClickTrigger = AufVorgangBeziehen;
            searchTrigger_BezugAuf.DropDownControl = AufVorgangBeziehen;
            searchTrigger_BezugAuf.SearchColumn = "Bestellnummer";
            // 
            // ownedSearchDefinitionExtender1
            // 
            ownedSearchDefinitionExtender1.Owner = this;
            // 
            // HGrpZusaetze
            // 
            HGrpZusaetze.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
            HGrpZusaetze.HeaderVisibleSecondary = false;
            HGrpZusaetze.Location = new Point(514, 448);
            HGrpZusaetze.Name = "HGrpZusaetze";
            // 
            // HGrpZusaetze.Panel
            // 
            HGrpZusaetze.Panel.Controls.Add(Zusaetze);
            HGrpZusaetze.Size = new Size(365, 184);
            HGrpZusaetze.TabIndex = 4;
            HGrpZusaetze.ValuesPrimary.Heading = "Zusätze";
            HGrpZusaetze.ValuesPrimary.Image = null;
            // 
            // DataBaseSearch_MWSt
            // 
            DataBaseSearch_MWSt.NewPluginID = "KIT.Settings.Artikel_MWSt";
            DataBaseSearch_MWSt.Owner = this;
            DataBaseSearch_MWSt.SearchDataSetConfig_Full = Lookup_MWSt_Definition;
            DataBaseSearch_MWSt.Settings.DropDown_NewButtonText = "Neue MWSt...";
            DataBaseSearch_MWSt.Settings.SearchType = IxvoTia.OfficeKit.Shared.DataBaseSearch.SearchSettings.Behavior.Lookup;
            DataBaseSearch_MWSt.Trigger.Add(searchTrigger_MWSt_Lookup);
            // 
            // Lookup_MWSt_Definition
            // 
            Lookup_MWSt_Definition.DataSetKey = "MWSt";
            Lookup_MWSt_Definition.DisplayName = null;
            Lookup_MWSt_Definition.Sorting = new string[]{
                "TArtikelMWSt_FixedChoice.Wert, A"
            };
            // 
            // searchTrigger_MWSt_Lookup
            // 
            searchTrigger_MWSt_Lookup.ColumnOwner = DGVMWStDetails;
            searchTrigger_MWSt_Lookup.DropDown_MaxWidth = 200;
            searchTrigger_MWSt_Lookup.SearchColumn = "Wert";
            searchTrigger_MWSt_Lookup.TriggerColumnName = "MWSt";
            searchTrigger_MWSt_Lookup.SearchResultDataAvailable += new OKDataBaseSearch.SearchTrigger.SearchResultDataAvailableEventHandler(searchTrigger_MWSt_Lookup_SearchResultDataAvailable);
            searchTrigger_MWSt_Lookup.BeforeSearchCall += new CancelEventHandler(searchTrigger_MWSt_Lookup_BeforeSearchCall);
            // 
            // VorgangEingang
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.ClientSize = new Size(1008, 730);
            this.MaskViewMode = ViewMode.ModeEntire;
            this.Name = "VorgangEingang";
            this.OptimizedResolution = new Size(1360, 1030);
            this.Text = "office freund  -  Mandant: ";
            ((System.ComponentModel.ISupportInitialize)(OkNavigatorContent)).EndInit();
            OkNavigatorContent.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(OkPanelContent)).EndInit();
            OkPanelContent.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(OkHeaderGroupMain.Panel)).EndInit();
            OkHeaderGroupMain.Panel.ResumeLayout(false);
            OkHeaderGroupMain.Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(OkHeaderGroupMain)).EndInit();
            OkHeaderGroupMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(OkPanelButtonBar)).EndInit();
            OkPanelButtonBar.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(Lieferant)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(DGVMWStDetails)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(HGrpLieferant.Panel)).EndInit();
            HGrpLieferant.Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(HGrpLieferant)).EndInit();
            HGrpLieferant.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(HGrpEingangsRechnung.Panel)).EndInit();
            HGrpEingangsRechnung.Panel.ResumeLayout(false);
            HGrpEingangsRechnung.Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(HGrpEingangsRechnung)).EndInit();
            HGrpEingangsRechnung.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(GroupMWStDetails.Panel)).EndInit();
            GroupMWStDetails.Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(GroupMWStDetails)).EndInit();
            GroupMWStDetails.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(HGrpBemerkungen.Panel)).EndInit();
            HGrpBemerkungen.Panel.ResumeLayout(false);
            HGrpBemerkungen.Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(HGrpBemerkungen)).EndInit();
            HGrpBemerkungen.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(HGrpZahlung.Panel)).EndInit();
            HGrpZahlung.Panel.ResumeLayout(false);
            HGrpZahlung.Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(HGrpZahlung)).EndInit();
            HGrpZahlung.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(Lookup_RechGegenstand)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(DataBaseSearch_BezugAuf)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(HGrpZusaetze.Panel)).EndInit();
            HGrpZusaetze.Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(HGrpZusaetze)).EndInit();
            HGrpZusaetze.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(DataBaseSearch_MWSt)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
