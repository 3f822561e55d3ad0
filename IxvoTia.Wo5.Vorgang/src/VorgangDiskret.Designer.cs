using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.Wo5.GUITools;
using IxvoTia.Wo5.GUITools.ArtikelGridHelpers;

namespace IxvoTia.Wo5.Vorgang
{
    public sealed partial class VorgangDiskret
    {
        private IContainer components;
        private OKHeaderGroupForMask HGrpKunde;
        private OKMaskSearch Kunde;
        private OKHeaderGroupForMask HGrpVorgang;
        private Label DatumLbl;
        private OKDateBox Datum;
        private Label VorgangNummerLbl;
        private OKTextboxLight VorgangNummer;
        private Label ZusaetzeLbl;
        private OKCheckListBox Zusaetze;
        private Label ZahlungsartLbl;
        private OKCombobox Zahlungsart;
        private OKHeaderGroupForMask HGrpPositionen;
        private OKGrid DGVPositionen;
        private OKHeaderGroupForMask HGrpZuschlagAbzug;
        private OKGrid DGVZuschlagAbzug;
        private OKButton ZuschlagAbzugHinzufuegen;
        private OKHeaderGroupForMask HGrpSummen;
        private Label NettoLbl;
        private OKFormatBox Netto;
        private Label enthalteneMWStLbl;
        private OKFormatBox enthalteneMWSt;
        private Label BruttoLbl;
        private OKFormatBox Brutto;
        private OKButton ArtikelSuchen;
        private OKCommand CmdSearchArtikel;
        private ArtikelGridHelper artikelGridHelper;
        private OKGridRowSorting okGridRowSorting;
        private IxvoTia.Wo5.GUIBase.Helpers.OwnedSearchDefinitionExtender ownedSearchDefinitionExtender1;

        /// <summary>
        /// Die Maske: Kunde (Personensuche), Kopf (Datum, Nummer), Positionen (Raster der TVorgangDetail-Zeilen mit der
        /// Artikelsuche des ArtikelGridHelper, „Artikel suchen...“) und die Summen, die die Berechnung der Positionen liefert.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.HGrpKunde = new OKHeaderGroupForMask();
            this.Kunde = new OKMaskSearch();
            this.HGrpVorgang = new OKHeaderGroupForMask();
            this.DatumLbl = new Label();
            this.Datum = new OKDateBox();
            this.VorgangNummerLbl = new Label();
            this.VorgangNummer = new OKTextboxLight();
            this.ZusaetzeLbl = new Label();
            this.Zusaetze = new OKCheckListBox();
            this.ZahlungsartLbl = new Label();
            this.Zahlungsart = new OKCombobox();
            this.HGrpPositionen = new OKHeaderGroupForMask();
            this.DGVPositionen = new OKGrid();
            this.HGrpZuschlagAbzug = new OKHeaderGroupForMask();
            this.DGVZuschlagAbzug = new OKGrid();
            this.ZuschlagAbzugHinzufuegen = new OKButton();
            this.HGrpSummen = new OKHeaderGroupForMask();
            this.NettoLbl = new Label();
            this.Netto = new OKFormatBox();
            this.enthalteneMWStLbl = new Label();
            this.enthalteneMWSt = new OKFormatBox();
            this.BruttoLbl = new Label();
            this.Brutto = new OKFormatBox();
            this.ArtikelSuchen = new OKButton();
            this.CmdSearchArtikel = new OKCommand();
            this.artikelGridHelper = new ArtikelGridHelper(this.components);
            this.okGridRowSorting = new OKGridRowSorting();
            this.ownedSearchDefinitionExtender1 = new IxvoTia.Wo5.GUIBase.Helpers.OwnedSearchDefinitionExtender(this.components);
            ((ISupportInitialize)(this.Kunde)).BeginInit();
            ((ISupportInitialize)(this.DGVPositionen)).BeginInit();
            ((ISupportInitialize)(this.DGVZuschlagAbzug)).BeginInit();
            ((ISupportInitialize)(this.artikelGridHelper)).BeginInit();
            ((ISupportInitialize)(this.okGridRowSorting)).BeginInit();
            this.SuspendLayout();
            // 
            // Kunde
            // 
            this.Kunde.Dock = DockStyle.Fill;
            this.Kunde.Name = "Kunde";
            this.Kunde.OrientationMode = OKMaskSearch.Orientation.vertical;
            this.Kunde.SearchMode = OKMaskSearch.Search.Kunde;
            this.Kunde.ShowMode = OKMaskSearch.Mode.search_editable_with_editbutton;
            this.Kunde.ViewMode = OKMaskSearch.View.All;
            this.Kunde.TabIndex = 0;
            // 
            // HGrpKunde
            // 
            this.HGrpKunde.HeaderVisibleSecondary = false;
            this.HGrpKunde.Location = new Point(15, 15);
            this.HGrpKunde.Name = "HGrpKunde";
            this.HGrpKunde.Panel.Controls.Add(this.Kunde);
            this.HGrpKunde.Panel.Padding = new Padding(15, 15, 15, 10);
            this.HGrpKunde.Size = new Size(480, 190);
            this.HGrpKunde.TabIndex = 0;
            this.HGrpKunde.ValuesPrimary.Heading = "Kunde";
            this.HGrpKunde.ValuesPrimary.Image = null;
            // 
            // Kopf: Datum und Nummer
            // 
            this.DatumLbl.Location = new Point(15, 18);
            this.DatumLbl.Size = new Size(110, 20);
            this.DatumLbl.Text = "Datum:";
            this.Datum.Location = new Point(130, 15);
            this.Datum.Name = "Datum";
            this.Datum.Size = new Size(120, 24);
            this.Datum.TabIndex = 1;
            this.VorgangNummerLbl.Location = new Point(15, 50);
            this.VorgangNummerLbl.Size = new Size(110, 20);
            this.VorgangNummerLbl.Text = "Nummer:";
            this.VorgangNummer.Location = new Point(130, 47);
            this.VorgangNummer.Name = "VorgangNummer";
            this.VorgangNummer.Size = new Size(200, 24);
            this.VorgangNummer.TabIndex = 2;
            this.ZusaetzeLbl.Location = new Point(15, 82);
            this.ZusaetzeLbl.Size = new Size(110, 20);
            this.ZusaetzeLbl.Text = "Zusätze:";
            this.Zusaetze.CheckOnClick = true;
            this.Zusaetze.Location = new Point(130, 79);
            this.Zusaetze.Name = "Zusaetze";
            this.Zusaetze.Size = new Size(220, 40);
            this.Zusaetze.TabIndex = 3;
            // 
            // ZahlungsartLbl / Zahlungsart
            // 
            this.ZahlungsartLbl.Location = new Point(15, 130);
            this.ZahlungsartLbl.Size = new Size(110, 20);
            this.ZahlungsartLbl.Text = "Zahlungsart:";
            this.Zahlungsart.DropDownStyle = ComboBoxStyle.DropDownList;
            this.Zahlungsart.Location = new Point(130, 127);
            this.Zahlungsart.Name = "Zahlungsart";
            this.Zahlungsart.Size = new Size(200, 24);
            this.Zahlungsart.TabIndex = 4;
            this.HGrpVorgang.HeaderVisibleSecondary = false;
            this.HGrpVorgang.Location = new Point(510, 15);
            this.HGrpVorgang.Name = "HGrpVorgang";
            this.HGrpVorgang.Panel.Controls.Add(this.DatumLbl);
            this.HGrpVorgang.Panel.Controls.Add(this.Datum);
            this.HGrpVorgang.Panel.Controls.Add(this.VorgangNummerLbl);
            this.HGrpVorgang.Panel.Controls.Add(this.VorgangNummer);
            this.HGrpVorgang.Panel.Controls.Add(this.ZusaetzeLbl);
            this.HGrpVorgang.Panel.Controls.Add(this.Zusaetze);
            this.HGrpVorgang.Panel.Controls.Add(this.ZahlungsartLbl);
            this.HGrpVorgang.Panel.Controls.Add(this.Zahlungsart);
            this.HGrpVorgang.Size = new Size(365, 190);
            this.HGrpVorgang.TabIndex = 1;
            this.HGrpVorgang.ValuesPrimary.Heading = "Vorgang";
            this.HGrpVorgang.ValuesPrimary.Image = null;
            // 
            // DGVPositionen
            // 
            this.DGVPositionen.AllowUserToResizeRows = false;
            this.DGVPositionen.Dock = DockStyle.Fill;
            this.DGVPositionen.Name = "DGVPositionen";
            this.DGVPositionen.PersistedGlobalSettings = this.PersistedGlobalSettings;
            this.DGVPositionen.RowHeadersWidth = 20;
            this.DGVPositionen.TabIndex = 0;
            this.HGrpPositionen.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.HGrpPositionen.HeaderVisibleSecondary = false;
            this.HGrpPositionen.Location = new Point(15, 218);
            this.HGrpPositionen.Name = "HGrpPositionen";
            this.HGrpPositionen.Panel.Controls.Add(this.DGVPositionen);
            this.HGrpPositionen.Panel.Controls.Add(this.ArtikelSuchen);
            this.HGrpPositionen.Size = new Size(860, 192);
            this.HGrpPositionen.TabIndex = 2;
            this.HGrpPositionen.ValuesPrimary.Heading = "Positionen";
            this.HGrpPositionen.ValuesPrimary.Image = null;
            // 
            // ArtikelSuchen, CmdSearchArtikel: die Artikelsuche des Rasters (Einzelartikel und Freitexte)
            // 
            this.ArtikelSuchen.Dock = DockStyle.Top;
            this.ArtikelSuchen.KryptonCommand = this.CmdSearchArtikel;
            this.ArtikelSuchen.Name = "ArtikelSuchen";
            this.ArtikelSuchen.Size = new Size(860, 28);
            this.ArtikelSuchen.TabIndex = 1;
            this.CmdSearchArtikel.Text = "Artikel suchen...";
            // 
            // artikelGridHelper
            // 
            this.artikelGridHelper.ArtikelGrid = this.DGVPositionen;
            this.artikelGridHelper.ExtraTypeFilter = "";
            this.ownedSearchDefinitionExtender1.Owner = this;
            this.ownedSearchDefinitionExtender1.SetIsConnected(this.artikelGridHelper, true);
            this.artikelGridHelper.Owner = this;
            this.artikelGridHelper.PersistedGlobalSettings = this.PersistedGlobalSettings;
            this.artikelGridHelper.RowSortingHelper = this.okGridRowSorting;
            this.artikelGridHelper.TriggerCommand_FullArtikelSearch_Single = this.CmdSearchArtikel;
            this.artikelGridHelper.NeedActualPreisgruppeID += new ArtikelGridHelper.GetIDCallback(this.artikelGridHelper_NeedActualPreisgruppeID);
            this.okGridRowSorting.Activated = true;
            this.okGridRowSorting.Owner = this.DGVPositionen;
            // 
            // Abzüge und Zuschläge (TVorgangZuschlagAbzug): das Raster und der Knopf, der einen Eintrag der Grundeinstellungen übernimmt
            // 
            this.DGVZuschlagAbzug.Name = "DGVZuschlagAbzug";
            this.DGVZuschlagAbzug.PersistedGlobalSettings = this.PersistedGlobalSettings;
            this.DGVZuschlagAbzug.TabIndex = 0;
            this.ZuschlagAbzugHinzufuegen.Dock = DockStyle.Right;
            this.ZuschlagAbzugHinzufuegen.Name = "ZuschlagAbzugHinzufuegen";
            this.ZuschlagAbzugHinzufuegen.Size = new Size(160, 60);
            this.ZuschlagAbzugHinzufuegen.TabIndex = 1;
            this.ZuschlagAbzugHinzufuegen.Text = "Abzug/Zuschlag...";
            this.ZuschlagAbzugHinzufuegen.Click += new System.EventHandler(this.ZuschlagAbzugHinzufuegen_Click);
            this.HGrpZuschlagAbzug.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.HGrpZuschlagAbzug.HeaderVisibleSecondary = false;
            this.HGrpZuschlagAbzug.Location = new Point(15, 418);
            this.HGrpZuschlagAbzug.Name = "HGrpZuschlagAbzug";
            this.HGrpZuschlagAbzug.Panel.Controls.Add(this.DGVZuschlagAbzug);
            this.HGrpZuschlagAbzug.Panel.Controls.Add(this.ZuschlagAbzugHinzufuegen);
            this.HGrpZuschlagAbzug.Size = new Size(860, 92);
            this.HGrpZuschlagAbzug.TabIndex = 3;
            this.HGrpZuschlagAbzug.ValuesPrimary.Heading = "Abzüge und Zuschläge";
            this.HGrpZuschlagAbzug.ValuesPrimary.Image = null;
            // 
            // Summen
            // 
            this.NettoLbl.Location = new Point(15, 18);
            this.NettoLbl.Size = new Size(110, 20);
            this.NettoLbl.Text = "Netto:";
            this.Netto.Location = new Point(130, 15);
            this.Netto.Name = "Netto";
            this.Netto.Size = new Size(120, 24);
            this.enthalteneMWStLbl.Location = new Point(270, 18);
            this.enthalteneMWStLbl.Size = new Size(110, 20);
            this.enthalteneMWStLbl.Text = "MWSt:";
            this.enthalteneMWSt.Location = new Point(385, 15);
            this.enthalteneMWSt.Name = "enthalteneMWSt";
            this.enthalteneMWSt.Size = new Size(120, 24);
            this.BruttoLbl.Location = new Point(525, 18);
            this.BruttoLbl.Size = new Size(110, 20);
            this.BruttoLbl.Text = "Brutto:";
            this.Brutto.Location = new Point(640, 15);
            this.Brutto.Name = "Brutto";
            this.Brutto.Size = new Size(120, 24);
            this.HGrpSummen.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.HGrpSummen.HeaderVisibleSecondary = false;
            this.HGrpSummen.Location = new Point(15, 520);
            this.HGrpSummen.Name = "HGrpSummen";
            this.HGrpSummen.Panel.Controls.Add(this.NettoLbl);
            this.HGrpSummen.Panel.Controls.Add(this.Netto);
            this.HGrpSummen.Panel.Controls.Add(this.enthalteneMWStLbl);
            this.HGrpSummen.Panel.Controls.Add(this.enthalteneMWSt);
            this.HGrpSummen.Panel.Controls.Add(this.BruttoLbl);
            this.HGrpSummen.Panel.Controls.Add(this.Brutto);
            this.HGrpSummen.Size = new Size(860, 80);
            this.HGrpSummen.TabIndex = 4;
            this.HGrpSummen.ValuesPrimary.Heading = "Summen";
            this.HGrpSummen.ValuesPrimary.Image = null;
            // 
            // VorgangDiskret
            // 
            this.OkPanelContent.Location = new Point(0, 0);
            this.OkPanelContent.Size = new Size(893, 643);
            this.OkPanelContent.Controls.Add(this.HGrpKunde);
            this.OkPanelContent.Controls.Add(this.HGrpVorgang);
            this.OkPanelContent.Controls.Add(this.HGrpPositionen);
            this.OkPanelContent.Controls.Add(this.HGrpZuschlagAbzug);
            this.OkPanelContent.Controls.Add(this.HGrpSummen);
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.ClientSize = new Size(1008, 730);
            this.MaskViewMode = IxvoTia.OfficeKit.GUIBase.BaseForms.Wo5MaskOnlyInputWindow.ViewMode.StandardMask;
            this.Name = "VorgangDiskret";
            this.Text = "office freund  -  Mandant: ";
            ((ISupportInitialize)(this.Kunde)).EndInit();
            ((ISupportInitialize)(this.DGVPositionen)).EndInit();
            ((ISupportInitialize)(this.DGVZuschlagAbzug)).EndInit();
            ((ISupportInitialize)(this.artikelGridHelper)).EndInit();
            ((ISupportInitialize)(this.okGridRowSorting)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
