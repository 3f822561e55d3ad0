using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Plugin;
using SimmoTech.Utils.Data;
using static IxvoTia.OfficeKit.Plugin.DbManager;
using IxvoTia.Wo5.GUITools;

namespace IxvoTia.Wo5.Artikel
{
    /// <summary>
    /// Die Felder der Artikelverwaltung, die ihre Teile lesen und setzen: Namen der Tabellen, Spalten und
    /// Seiten, Textbausteine der Detailanzeige, Druckkontext.
    /// </summary>
    public sealed partial class ArtikelVerwaltung : Wo5MasterDetailFiltered
    {
        // Seite der Einzelartikel; zugleich der Teil der Plugin-Kennung nach dem "+" (z.B. "NeuVonTemplate+Einzelartikel").
        internal const string PageName_Artikel = "Einzelartikel";
        // Vier Platzhalter, der erste gefolgt von einem Punkt: "KIT.ArtikelDiskret", "Bearbeiten", "+", "Einzelartikel"
        // ergibt "KIT.ArtikelDiskret.Bearbeiten+Einzelartikel".
        private const string CreationIdFormat = "{0}.{1}{2}{3}";
        private const string CompanyID_PluginID_Vorgang = "KIT.VorgangDiskret";
        private const string FieldName_VorgangTyp_FixedChoiceID = "VorgangTyp_FixedChoiceID";

        // Druckkategorien (interner Schlüssel) und die Texte, die der Benutzer sieht.
        private const string PrintCategory_Bestaende = "Bestaende";
        private const string PrintDisplay_Bestaende = "Bestände";
        private const string PrintDisplay_ArtikelMitAllenPreisen = "Artikel mit allen Preisen";
        private const string PrintCategory_EnthalteneArtikel = "EnthalteneArtikel";
        private const string PrintDisplay_EnthalteneArtikel = "Enthaltene Artikel";
        private const string PrintCategory_EnthalteneFreitexte = "EnthalteneFreitexte";
        private const string PrintDisplay_EnthalteneFreitexte = "Enthaltene Freitexte";
        private const string PrintCategory_EnthalteneArtikelkombinationen = "EnthalteneArtikelkombinationen";
        private const string PrintDisplay_EnthalteneArtikelkombinationen = "Enthaltene Artikelkombinationen";
        // Sonderwerte des Etikettendrucks: Netto- oder Bruttopreise, und die Preisgruppe.
        private const string cEinzelpreise_Netto = "Einzelpreise_Netto";
        private const string cPreisgruppe = "ArtikelPreisGruppe";

        private static readonly Regex rgxLines = new Regex("\r\n|\r|\n");
        private static readonly string Col_ColumnName_ArtikelID = new TArtikel().PrimaryKey;
        private static readonly string Col_ColumnName_FahrzeugID = new TFahrzeug().PrimaryKey;
        private static readonly string Col_ColumnName_VorgangID = new TVorgang().PrimaryKey;
        private static readonly string TableName_Artikel = new TArtikel().Name;
        private static readonly string TableName_ArtikelEinkauf = new TArtikelEinkauf().Name;
        private static readonly string TableName_ArtikelPreisVK = new TArtikelPreisVK().Name;
        private static readonly string TableName_ArtikelGruppenZuordnung = new TArtikelGruppenZuordnung().Name;

        // Spalten des DataSets "Artikel", nach ihren Namen (Aliasen) in der DataSet-Beschreibung.
        private static readonly DataColumn Col_Bezeichnung = new DataColumn("_v_fs_Bezeichnung");
        private static readonly DataColumn Col_Matchcode = new DataColumn("Matchcode");
        private static readonly DataColumn Col_EANCode = new DataColumn("EANCode");
        private static readonly DataColumn Col_Nachkommastellen = new DataColumn("DecimalPlace");
        private static readonly DataColumn Col_Gewicht = new DataColumn("Gewicht");
        private static readonly DataColumn Col_Breite = new DataColumn("Breite");
        private static readonly DataColumn Col_Hoehe = new DataColumn("Hoehe");
        private static readonly DataColumn Col_Tiefe = new DataColumn("Tiefe");
        // Einkauf mit dem Lieferanten
        private static readonly DataColumn Col_LArtikelNummer = new DataColumn("LArtikelNummer");
        private static readonly DataColumn Col_NettoEK = new DataColumn("Netto");
        private static readonly DataColumn Col_Marge = new DataColumn("Marge");
        private static readonly DataColumn Col_LPersonID = new DataColumn("LPersonID");
        private static readonly DataColumn Col_LFirma = new DataColumn("LFirma");
        private static readonly DataColumn Col_LAnrede = new DataColumn("LAnrede");
        private static readonly DataColumn Col_LTitel = new DataColumn("LTitel");
        private static readonly DataColumn Col_LVorname = new DataColumn("LVorname");
        private static readonly DataColumn Col_LNachname = new DataColumn("LNachname");
        private static readonly DataColumn Col_LZusatz1 = new DataColumn("LZusatz1");
        private static readonly DataColumn Col_LZusatz2 = new DataColumn("LZusatz2");
        private static readonly DataColumn Col_LStrasse = new DataColumn("LStrasse");
        private static readonly DataColumn Col_LLand = new DataColumn("LLand");
        private static readonly DataColumn Col_LPLZ = new DataColumn("LPLZ");
        private static readonly DataColumn Col_LOrt = new DataColumn("LOrt");
        // Verkaufspreise je Preisgruppe
        private static readonly DataColumn Col_Preisgruppe = new DataColumn("Preisgruppe");
        private static readonly DataColumn Col_NettoVK = new DataColumn("NettoVK");
        private static readonly DataColumn Col_BruttoVK = new DataColumn("BruttoVK");
        // Gruppen eines Artikels
        private static readonly DataColumn Col_GBezeichnung = new DataColumn("GBezeichnung");
        private static readonly DataColumn Col_GVisible = new DataColumn("GVisible");

        private readonly ContextMenuCreationHelper CMCHelper = new ContextMenuCreationHelper();
        private readonly object PrintLock = new object();
        private Local_CallType_Print PrintContext;
        private bool _MainCall;
        private IDbAccessHelpers dbAH;

        // Bausteine der Detailanzeige (RTF); gesetzt während einer Aktualisierung.
        private readonly StringBuilder sB = new StringBuilder();
        private readonly StringBuilder sBTemp = new StringBuilder();
        private string[] s;
        private string[] sLines;
        private DataTable dt;
        private DataRow[] Rows;
        private bool IsRefreshing;
        private bool WasRefreshing;
        private string sqlSelect;

        public ArtikelVerwaltung()
        {
            // Der Aufbau des Designers wird einmal angelegt und erst danach ausgerichtet.
            this.SuspendLayout();
            this.InitializeComponent();
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ResumeLayout(false);

            SetGridLayout(DGVMainArtikel, Wo5MainWindow.GridAppearance.MasterReadOnly);
            SetGridLayout(DGVMainFahrzeuge, Wo5MainWindow.GridAppearance.MasterReadOnly);
            SetGridLayout(DGVDetailArtikelAuswahl, Wo5MainWindow.GridAppearance.DetailReadOnly);
            SetGridLayout(DGVDetailEnthaltenIn, Wo5MainWindow.GridAppearance.DetailReadOnly);
            SetGridLayout(DGVDetailFahrzeugeInVorgaengenEnthalten, Wo5MainWindow.GridAppearance.DetailReadOnly);
            SetGridLayout(DGVDetailFahrzeugePersonenZugeordnet, Wo5MainWindow.GridAppearance.DetailReadOnly);
            SetGridLayout(DGVDetailReifen, Wo5MainWindow.GridAppearance.DetailReadOnly);
            // Der Rechtsklick in die Artikelliste bietet die Sammeländerung der markierten Artikel an.
            DGVMainArtikel.MouseDown += DGVMainArtikel_MouseDown;
            // Die Detailseiten der Fahrzeuge laden ihre Daten erst, wenn ihre Seite gewählt wird (wie PersonVerwaltung).
            OkNavigatorDetail.Selected += OkNavigatorDetail_Selected;
        }

        private void OkNavigatorDetail_Selected(object sender, OfficeKit.Krypton.Navigator.KryptonPageEventArgs e)
        {
            UpdateOnDemandDetailDataHandler(TriggerTyp.ActualDetailPage, RefreshData.IfNeeded, e.Item.Name);
        }

        // Die DataSets der Hauptlisten: alle Artikel (je Seite nach dem Artikeltyp gefiltert) und die Fahrzeuge.
        private const string DataSetKey_Artikel = "Artikel";
        private const string DataSetKey_Fahrzeug = "Fahrzeug";
        private const string PageConditionFormat = "[{0}] = {1}";

        /// <summary>
        /// Meldet die Listen an (DataSets und ihre Raster) und legt die Seiten an: Einzelartikel, Freitexte und
        /// Artikelkombinationen zeigen die Artikel ihres Typs, die Seite Fahrzeug die Fahrzeuge.
        /// </summary>
        protected override void Initialize()
        {
            Add_DataSetBinding(DataSetKey_Artikel, TableName_Artikel, DGVMainArtikel);
            Add_DataSetBinding(DataSetKey_Fahrzeug, new TFahrzeug().Name, DGVMainFahrzeuge);
            foreach (var Seite in new[] { new { Name = PageName_Artikel, Typ = TArtikelTyp_FixedChoice.ID.Artikel, Detail = PageDetailDetails },
                new { Name = "Freitext", Typ = TArtikelTyp_FixedChoice.ID.Freitext, Detail = PageDetailFreitext },
                new { Name = "Artikelkombination", Typ = TArtikelTyp_FixedChoice.ID.ArtikelAuswahlKopf, Detail = PageDetailAuswahlArtikel } })
                Add_PageDefinition(Seite.Name, new[] { new PageSource(DataSetKey_Artikel, string.Format(PageConditionFormat, "ArtikelTyp_FixedChoiceID", (int)Seite.Typ)) },
                    new System.ComponentModel.IComponent[] { DGVMainArtikel, Seite.Detail, PageDetailEnthaltenIn, PageDetailAuswertung, OkPreselectBarMaster });
            Add_PageDefinition(DataSetKey_Fahrzeug, new[] { new PageSource(DataSetKey_Fahrzeug, string.Format(PageConditionFormat, "FahrzeugTyp_FixedChoiceID", (int)TFahrzeugTyp_FixedChoice.ID.Auto)) },
                new System.ComponentModel.IComponent[] { DGVMainFahrzeuge, PageDetailFahrzeuge, PageDetailFahrzeugeInVorgaengenEnthalten, PageDetailFahrzeugePersonenZugeordnet });
            base.Initialize();
        }

        /// <summary>Die Liste der Seitenart des Menüeintrags lädt sofort, die andere erst, wenn ihre Seite gezeigt wird.</summary>
        protected override DataSetLoaderInfos GetDataSetLoaderInfos(string DataSetKey)
        {
            DataSetLoaderInfos ret = base.GetDataSetLoaderInfos(DataSetKey);
            ret.AttachServices = DataSet_AttachServices;
            // Über einen Refresh-Dienst: er schreibt auch das Löschen aus der Liste zurück.
            ret.Mode = DataSetLoaderMode.RefreshService;
            ret.DataSetOnDemand = (DataSetKey == DataSetKey_Fahrzeug) != (ConfigIdF == DataSetKey_Fahrzeug);
            return ret;
        }

        /// <summary>
        /// Bindet die Hauptliste des DataSets an ihr Raster, mit Suche und Filter; die übrigen Tabellen bleiben ungebunden.
        /// </summary>
        private void DataSet_AttachServices(string DataSetKey, FastSerializableDataSet Data, OKBindingSource[] Sources, ISearchFilter[] Searches,
            out DataTable[] TablesForChangeService, out IxvoTia.Wo5.GUIBase.Helpers.FilteredDataSetManager.FilterableObjectInfo[] ObjectsWithFilterDropDown)
        {
            BindingSourceToDataGridMapping Binding = GetBinding(DataSetKey, Data.Tables[0].TableName);
            // Schlüssel und Typ (ArtikelID/ArtikelTyp_FixedChoiceID bzw. FahrzeugID/FahrzeugTyp_FixedChoiceID) liest der Code mit ihrem
            // Namen (Auswahl nach Refresh und Bearbeiten, Seitenfilter, Detailseiten); das Raster zeigt sie nicht. Ebenso die
            // Nachkommastellen des Artikels (DecimalPlace, Format der Preise in den Details) und der Löschvermerk der Fahrzeuge (Abgleich).
            string Art = Data.Tables[0].TableName.Substring(1);
            Data.Tables[0].Columns[Art + "ID"].ColumnMapping = Data.Tables[0].Columns[Art + "Typ_FixedChoiceID"].ColumnMapping = MappingType.Hidden;
            foreach (string Innen in new[] { "DecimalPlace", "Geloescht" })
                if (Data.Tables[0].Columns.Contains(Innen))
                    Data.Tables[0].Columns[Innen].ColumnMapping = MappingType.Hidden;
            Sources[0] = Binding.BindToData(Data);
            Searches[0] = OkSearchBarMaster.CreateSession(null);
            TablesForChangeService = new[] { Data.Tables[0] };
            ObjectsWithFilterDropDown = new[] { new IxvoTia.Wo5.GUIBase.Helpers.FilteredDataSetManager.FilterableObjectInfo(DataSetKey, "{0} filtern",
                new KitContextMenuProviderBase.MenuAccess[] { ((OKGridBase)Binding.Grid).KitContextMenu.AvailableMenuAccesses[0],
                    OkButtonFilterSplit.KitContextMenu.AvailableMenuAccesses[0] }, Data.Tables[0]) };
        }

        /// <summary>Die Startseite nennt der Menüeintrag (Allgemein+Einzelartikel, …+Fahrzeug).</summary>
        protected override OfficeKit.Krypton.Navigator.KryptonPage GetFinishInitPage(string ConfigId, ref bool FoundPage)
        {
            return base.GetFinishInitPage(ConfigIdF, ref FoundPage);
        }

        /// <summary>
        /// Die Detailseiten Details (Artikel) und Details (Freitext) lesen die aktuelle Zeile der Artikelliste: Beschreibung,
        /// Einkauf, Verkaufspreise je Preisgruppe, Gruppen und Zusätze; die Seite Artikel einer Artikelkombination deren Teile.
        /// </summary>
        protected override void InitOnDemandDetailDataHandler()
        {
            Dictionary<string, OKGrid> MasterGridMapping = new Dictionary<string, OKGrid>();
            foreach (string Seite in new[] { PageName_Artikel, "Freitext", "Artikelkombination" })
                MasterGridMapping.Add(Seite, DGVMainArtikel);
            MasterGridMapping.Add(DataSetKey_Fahrzeug, DGVMainFahrzeuge);
            Dictionary<string, DetailPage> DetailTyps = new Dictionary<string, DetailPage>();
            DetailTyps.Add(PageName_DetailDetails, new DetailPage(Col_ColumnName_ArtikelID));
            DetailTyps.Add(PageName_DetailFreitext, new DetailPage(Col_ColumnName_ArtikelID));
            DetailTyps.Add(PageName_DetailAuswahlArtikel, new DetailPage(Col_ColumnName_ArtikelID));
            DetailTyps.Add(PageName_DetailEnthaltenIn, new DetailPage(Col_ColumnName_ArtikelID));
            DetailTyps.Add(PageName_DetailFahrzeuge, new DetailPage(Col_ColumnName_FahrzeugID));
            DetailTyps.Add(PageName_DetailFahrzeugeInVorgaengenEnthalten, new DetailPage(Col_ColumnName_FahrzeugID));
            DetailTyps.Add(PageName_DetailFahrzeugePersonenZugeordnet, new DetailPage(Col_ColumnName_FahrzeugID));
            base.InitOnDemandDetailDataHandler(MasterGridMapping, DetailTyps, OkNavigatorDetail);
            MainPageName = ConfigIdF ?? PageName_Artikel;
        }

        protected override void RefreshOnDemandDetailData(string detailPageName, DataRowView dataRowView, int masterID, RefreshData refreshData)
        {
            if (detailPageName == PageName_DetailDetails)
                RefreshDetailDetailsAndAttach(dataRowView, masterID);
            else if (detailPageName == PageName_DetailFreitext)
                RefreshDetailFreitextAndAttach(dataRowView, masterID);
            else if (detailPageName == PageName_DetailAuswahlArtikel)
                RefreshDetailArtikelAuswahlAndAttach(masterID);
            else if (detailPageName == PageName_DetailEnthaltenIn)
                RefreshDetailEnthaltenInAndAttach(masterID);
            else if (detailPageName == PageName_DetailFahrzeuge)
                RefreshDetailFahrzeugAndAttach(dataRowView, masterID);
            else if (detailPageName == PageName_DetailFahrzeugeInVorgaengenEnthalten)
                AttachDataToDetailGrid(SessionFahrzeugeInVorgaengenEnthalten.GetDataSet(FahrzeugIDGleich(new TVorgangFahrzeug().Name, masterID)), new TVorgangFahrzeug().Name, DGVDetailFahrzeugeInVorgaengenEnthalten);
            else if (detailPageName == PageName_DetailFahrzeugePersonenZugeordnet)
                AttachDataToDetailGrid(SessionPersonenAutoZugeordnet.GetDataSet(FahrzeugIDGleich(new TPersonFahrzeug().Name, masterID)), new TPersonFahrzeug().Name, DGVDetailFahrzeugePersonenZugeordnet);
        }

        // Die Zeilen der Vorgänge bzw. Personen (TVorgangFahrzeug, TPersonFahrzeug) zum gewählten Fahrzeug.
        private static IxvoTia.OfficeKit.Data.Conditions.Compare.EQUAL<int> FahrzeugIDGleich(string TableName, int masterID)
        {
            return new IxvoTia.OfficeKit.Data.Conditions.Compare.EQUAL<int>(new IxvoTia.OfficeKit.Data.Conditions.Objects.FULLYQUALIFIEDFIELD<int>(TableName, Col_ColumnName_FahrzeugID),
                new IxvoTia.OfficeKit.Data.Conditions.Objects.LITERAL<int>(masterID));
        }

        // Die Seite Details eines Fahrzeugs: seine Daten aus der Zeile der Liste (ohne Zeile leer).
        private void RefreshDetailFahrzeugAndAttach(DataRowView drv, int ID)
        {
            sB.Length = 0;
            if (ID != -1)
            {
                IDH.StartDoc(sB, _Size.SIZE14, RtfDetailAuto.Font.Name);
                IDH.AddParagraph(sB, IDH.GetStr("KFZKennzeichen", drv.Row), FontStyle.Bold);
                foreach (var Feld in new[] { new { Text = "FIN: ", Spalte = "FIN" }, new { Text = "HSN: ", Spalte = "HSN" }, new { Text = "TSN: ", Spalte = "TSN" },
                    new { Text = "Erstzulassung: ", Spalte = "Erstzulassung" }, new { Text = "HU/AU: ", Spalte = "HUAU" },
                    new { Text = "Letzter Service: ", Spalte = "LetzterService" }, new { Text = "Laufleistung: ", Spalte = "Laufleistung" } })
                {
                    object Wert = drv.Row[Feld.Spalte];
                    if (Wert is DateTime)
                        Wert = ((DateTime)Wert).ToShortDateString();
                    if (Wert != DBNull.Value && Wert.ToString() != string.Empty)
                    {
                        IDH.AddSingleText(sB, Feld.Text, FontStyle.Regular, _Color.Red);
                        IDH.AddParagraph(sB, Wert.ToString());
                    }
                }
                foreach (string Zeile in rgxLines.Split(IDH.GetStr("Bemerkung", drv.Row)))
                    IDH.AddParagraph(sB, Zeile, FontStyle.Regular);
                IDH.EndDoc(sB);
            }
            RtfDetailAuto.Rtf = sB.ToString();
            // Das Raster „Reifen“: die Reifen des Fahrzeugs aus der Kindtabelle der Liste (wie Einkauf und Preise der Artikel), ohne ihre Schlüssel.
            DataSet Liste = GetDataSet(DataSetKey_Fahrzeug);
            if (Liste == null)
                return;
            DataTable Reifen = Liste.Tables[new TReifen().Name], Gezeigt = Reifen.Clone();
            Gezeigt.Columns["ReifenID"].ColumnMapping = Gezeigt.Columns[Col_ColumnName_FahrzeugID].ColumnMapping = MappingType.Hidden;
            foreach (DataRow Zeile in Reifen.Select(Col_ColumnName_FahrzeugID + " = " + ID.ToString()))
                Gezeigt.ImportRow(Zeile);
            AttachDataToDetailGrid(Gezeigt, DGVDetailReifen);
        }

        // Die Detailseiten zeichnen den Artikel nur bei einem Wechsel der Zeile; der Refresh nach dem Speichern kommt oft erst
        // nach dem Neuzeichnen (aus dem Hintergrund), darum zeichnen sie ihn nach jedem Refresh der Artikel neu (wie PersonVerwaltung);
        // ebenso die Teile einer Artikelkombination (eine neue stand sonst ohne Teile in der offenen Liste).
        protected override void RefreshDataSetImp(IxvoTia.OfficeKit.Plugin.Communication.CallbackMessages<FastSerializableDataSet> sender, FastSerializableDataSet RefreshSet, string DataSetKey, bool CleanDS = true)
        {
            base.RefreshDataSetImp(sender, RefreshSet, DataSetKey, CleanDS);
            if (DataSetKey == DataSetKey_Artikel && !IsDisposed)
            {
                ForceNextDetailPageRefresh(PageName_DetailDetails);
                ForceNextDetailPageRefresh(PageName_DetailFreitext);
                ForceNextDetailPageRefresh(PageName_DetailAuswahlArtikel);
                UpdateOnDemandDetailDataHandler(TriggerTyp.CurrentItemChanged, RefreshData.IfNeeded, string.Empty);
            }
        }

        // Die Seite Artikel einer Artikelkombination: ihre Teile (TArtikelSetDetail über ArtikelID_Kopf) mit Anzahl.
        private const string DataSetKey_ArtikelEinerArtikelkombination = "ArtikelEinerArtikelkombination";
        private void RefreshDetailArtikelAuswahlAndAttach(int masterID)
        {
            string TableName_ArtikelSetDetail = new TArtikelSetDetail().Name;
            FastSerializableDataSet FSDS = SessionArtikelEinerArtikelkombination.GetDataSet(new IxvoTia.OfficeKit.Data.Conditions.Compare.EQUAL<int>(
                new IxvoTia.OfficeKit.Data.Conditions.Objects.FULLYQUALIFIEDFIELD<int>(TableName_ArtikelSetDetail, "ArtikelID_Kopf"),
                new IxvoTia.OfficeKit.Data.Conditions.Objects.LITERAL<int>(masterID)));
            // Die Schlüssel der Teile und der Kombination zeigt das Raster nicht (wie die Hauptliste).
            FSDS.Tables[TableName_ArtikelSetDetail].Columns["ArtikelSetDetailID"].ColumnMapping = FSDS.Tables[TableName_ArtikelSetDetail].Columns["ArtikelID_Kopf"].ColumnMapping = System.Data.MappingType.Hidden;
            AttachDataToDetailGrid(FSDS, TableName_ArtikelSetDetail, DGVDetailArtikelAuswahl);
        }

        // Die Seite „enthalten in“: die nicht gelöschten Vorgänge, in deren Positionen (TVorgangDetail über ArtikelID) der Artikel steht;
        // Schlüssel und Typ des Vorgangs liest der Doppelklick unter ihrem Namen, das Raster zeigt sie nicht.
        private void RefreshDetailEnthaltenInAndAttach(int masterID)
        {
            FastSerializableDataSet FSDS = SessionArtikelInVorgaengenEnthalten.GetDataSet(new IxvoTia.OfficeKit.Data.Conditions.Compare.EQUAL<int>(
                new IxvoTia.OfficeKit.Data.Conditions.Objects.FULLYQUALIFIEDFIELD<int>(new TVorgangDetail().Name, Col_ColumnName_ArtikelID),
                new IxvoTia.OfficeKit.Data.Conditions.Objects.LITERAL<int>(masterID)));
            DataTable Vorgaenge = FSDS.Tables[new TVorgang().Name];
            Vorgaenge.Columns[Col_ColumnName_VorgangID].ColumnMapping = Vorgaenge.Columns[FieldName_VorgangTyp_FixedChoiceID].ColumnMapping = MappingType.Hidden;
            AttachDataToDetailGrid(FSDS, Vorgaenge.TableName, DGVDetailEnthaltenIn);
        }

        // Die Detailseiten folgen dem Raster der gezeigten Seite.
        protected override void CleanupPageContents_PostStoreSelections(OfficeKit.Krypton.Navigator.KryptonPage ActualPage, OfficeKit.Krypton.Navigator.KryptonPage PageToShow)
        {
            UpdateOnDemandDetailDataHandler(PageToShow.Name);
            base.CleanupPageContents_PostStoreSelections(ActualPage, PageToShow);
        }

        protected override void GetDataSetAccessStrings(string DataSetKey, out string DataSetURL, out string FilterConfigName)
        {
            FilterConfigName = string.Format("{0}.{1}_{2}", PluginInit.CompanyId, PluginInit.PluginId, DataSetKey);
            DataSetURL = OfficeKit.Helpers.OfficeKitHelpers.GetDataSetURI(OfficeKit.Helpers.OfficeKitHelpers.DataSetTarget.grid,
                ((OfficeKit.Plugin.HandlingInterfaces.IPluginHelperHandling)this).GetPluginInfo(), FilterConfigName, "Allgemein");
        }

        // Detail-Sitzungen der Artikel, Artikelkombinationen und Fahrzeuge; beim Schließen freigegeben.
        private ISession _SessionArtikelEinerArtikelkombination;
        private ISession _SessionArtikelInVorgaengenEnthalten;
        private ISession _SessionPersonenAutoZugeordnet;
        private ISession _SessionFahrzeugeInVorgaengenEnthalten;
        private ISession SessionArtikelEinerArtikelkombination
        {
            get
            {
                if (_SessionArtikelEinerArtikelkombination == null)
                {
                    string DataSetURL, FilterConfigName;
                    GetDataSetAccessStrings(DataSetKey_ArtikelEinerArtikelkombination, out DataSetURL, out FilterConfigName);
                    // Die Teile in der Reihenfolge der Stückliste (PositionIntern), wie die Positionen der Vorgänge.
                    _SessionArtikelEinerArtikelkombination = DbManager.CreateSession(ObjectBag.DataBaseManager, DataSetURL, new IxvoTia.OfficeKit.Data.Conditions.Sorting.SORT(
                        new IxvoTia.OfficeKit.Data.Conditions.SqlConditionObjectArray<IxvoTia.OfficeKit.Data.Conditions.Sorting.Sorting>(new IxvoTia.OfficeKit.Data.Conditions.Sorting.ASC<string>(
                            new IxvoTia.OfficeKit.Data.Conditions.Objects.FULLYQUALIFIEDFIELD<string>(new TArtikelSetDetail().Name, "PositionIntern")))));
                }
                return _SessionArtikelEinerArtikelkombination;
            }
        }
        // Die Personen eines Fahrzeugs (TPersonFahrzeug) nach Von, die Vorgänge (TVorgangFahrzeug) nach dem Datum, die neuesten zuerst.
        private ISession SessionPersonenAutoZugeordnet
        {
            get
            {
                if (_SessionPersonenAutoZugeordnet == null)
                    _SessionPersonenAutoZugeordnet = CreateFahrzeugSession("PersonenAutoZugeordnet", new TPersonFahrzeug().Name, "Von");
                return _SessionPersonenAutoZugeordnet;
            }
        }
        // Die Vorgänge eines Artikels nach dem Datum, die neuesten zuerst (wie die eines Fahrzeugs).
        private ISession SessionArtikelInVorgaengenEnthalten
        {
            get
            {
                if (_SessionArtikelInVorgaengenEnthalten == null)
                    _SessionArtikelInVorgaengenEnthalten = CreateFahrzeugSession("ArtikelInVorgaengenEnthalten", new TVorgang().Name, "Datum");
                return _SessionArtikelInVorgaengenEnthalten;
            }
        }
        private ISession SessionFahrzeugeInVorgaengenEnthalten
        {
            get
            {
                if (_SessionFahrzeugeInVorgaengenEnthalten == null)
                    _SessionFahrzeugeInVorgaengenEnthalten = CreateFahrzeugSession("FahrzeugeInVorgaengenEnthalten", new TVorgang().Name, "Datum");
                return _SessionFahrzeugeInVorgaengenEnthalten;
            }
        }
        private ISession CreateFahrzeugSession(string DataSetKey, string TableName, string SortField)
        {
            string DataSetURL, FilterConfigName;
            GetDataSetAccessStrings(DataSetKey, out DataSetURL, out FilterConfigName);
            return DbManager.CreateSession(ObjectBag.DataBaseManager, DataSetURL, new IxvoTia.OfficeKit.Data.Conditions.Sorting.SORT(
                new IxvoTia.OfficeKit.Data.Conditions.SqlConditionObjectArray<IxvoTia.OfficeKit.Data.Conditions.Sorting.Sorting>(new IxvoTia.OfficeKit.Data.Conditions.Sorting.DESC<DateTime>(
                    new IxvoTia.OfficeKit.Data.Conditions.Objects.FULLYQUALIFIEDFIELD<DateTime>(TableName, SortField)))));
        }

        // Die Vorauswahl lädt die Liste neu.
        private void OkPreselectBarMaster_ApplyPreselect(object sender, EventArgs e)
        {
            InitFilteredDataSetManager();
        }

        /// <summary>
        /// Das Menü des Schalters "Neu": ein neuer Datensatz der gewählten Seite mit Voreinstellungen oder als Kopie
        /// des markierten (der Tag trägt die Aufrufart für CmdNewEditRemote_FromGrid).
        /// </summary>
        private void CreateContextMenuItems(string PageName)
        {
            string Text = PageName == PageName_Artikel ? "Artikel" : PageName;
            OkButtonNewSplit.KitContextMenuItems.Items.Clear();
            OkButtonNewSplit.KitContextMenuItems.Items.Add(CMCHelper.CreateMenuHeading(Text + " neu"));
            OkButtonNewSplit.KitContextMenuItems.Items.Add(CMCHelper.CreateItem("mit Voreinstellungen", Wo5MainWindow.CallType.NewWithSettings, CmdNewEditRemote_FromGrid));
            OkButtonNewSplit.KitContextMenuItems.Items.Add(CMCHelper.CreateItem("als Kopie des markierten Datensatzes", Wo5MainWindow.CallType.NewAsCopy, CmdNewEditRemote_FromGrid));
        }

        // Das Menü des Schalters Drucken (OkButtonPrintSplit_DropDown): die Listen der Seite als Druck, PDF und Excel,
        // ein Eintrag ruft CmdPrint_Execute mit seiner Druckart im Tag (Prepare_PrintJob). Fahrzeuge druckt die Seite nicht.
        private new void CreatePrintContextMenuItems()
        {
            var Items = OkButtonPrintSplit.KitContextMenuItems.Items;
            Items.Clear();
            string PageName = OkNavigatorContent.SelectedPage.Name;
            if (PageName == PageName_Artikel)
            {
                AddPrintItems(PrintDisplay_ArtikelMitAllenPreisen, Local_CallType_Print.Print_Main_ArtikelAllePreise_List, Local_CallType_Print.Print_Main_ArtikelAllePreise_ListAsPDF, Local_CallType_Print.Print_Main_ArtikelAllePreise_ListAsExcel);
                AddPrintItems("Preise", Local_CallType_Print.Print_Main_Preis_List, Local_CallType_Print.Print_Main_Preis_ListAsPDF, Local_CallType_Print.Print_Main_Preis_ListAsEXCEL);
                AddPrintItems("Artikel", Local_CallType_Print.Print_Main_Artikel_List, Local_CallType_Print.Print_Main_Artikel_ListAsPDF, Local_CallType_Print.Print_Main_Artikel_ListAsEXCEL);
                AddPrintItems(PrintDisplay_Bestaende, Local_CallType_Print.Print_Main_Bestand_List, Local_CallType_Print.Print_Main_Bestand_ListAsPDF, Local_CallType_Print.Print_Main_Bestand_ListAsEXCEL);
                Items.Add(CMCHelper.CreateMenuHeading("Etiketten"));
                Items.Add(CMCHelper.CreateItem("drucken", Local_CallType_Print.Print_Main_Etiketten, CmdPrint_Execute));
            }
            else if (PageName != "Fahrzeug")
                AddPrintItems(PageName, Local_CallType_Print.Print_Main_List, Local_CallType_Print.Print_Main_ListAsPDF, Local_CallType_Print.Print_Main_ListAsEXCEL);
        }

        private void AddPrintItems(string Heading, Local_CallType_Print Drucken, Local_CallType_Print AlsPDF, Local_CallType_Print AlsExcel)
        {
            var Items = OkButtonPrintSplit.KitContextMenuItems.Items;
            Items.Add(CMCHelper.CreateMenuHeading(Heading));
            Items.Add(CMCHelper.CreateItem("drucken", Drucken, CmdPrint_Execute));
            Items.Add(CMCHelper.CreateItem("als PDF abspeichern", Properties.Resources.Pdf_16, AlsPDF, CmdPrint_Execute));
            Items.Add(CMCHelper.CreateItem("in EXCEL Datei abspeichern", Properties.Resources.ExcelExport_16, AlsExcel, CmdPrint_Execute));
        }

        // Die Kontextmenüs, die dieses Fenster füllt, werden vor dem Freigeben geleert.
        private void DetachContextInfos()
        {
            DGVMainArtikel.KitContextMenuItems.Items.Clear();
            OkButtonNewSplit.KitContextMenuItems.Items.Clear();
        }

        /// <summary>
        /// Sammeländerung der markierten Artikel bzw. Freitexte (Kontextmenü der Liste, Schalter "Gemeinsam"): der
        /// Dialog nimmt die Änderungen auf, die Zeilen werden über einen Refresh-Dienst auf die markierten Schlüssel
        /// geladen, geändert, mit dem Änderungsdatum versehen und zurückgeschrieben.
        /// </summary>
        private void FromContext(object sender, EventArgs e)
        {
            bool IsArtikel = OkNavigatorContent.SelectedPage.Name == PageName_Artikel;
            using (Form Dialog = IsArtikel ? (Form)new ArtikelBatchAenderung() : new FreitextBatchAenderung())
            {
                if (Dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                using (RefreshServiceSession RSS = Get_ArtikelBatchDS(OkNavigatorContent.SelectedPage.Name))
                {
                    if (RSS == null || RSS.RefreshService == null)
                        return;
                    FastSerializableDataSet ds = RSS.RefreshService.GetDataSet(null, null, null, null);
                    Dictionary<DataRow, DataColumn> RowsForTouchDate = new Dictionary<DataRow, DataColumn>();
                    if (IsArtikel)
                        PerformArtikelBatch((ArtikelBatchAenderung)Dialog, ds, RowsForTouchDate);
                    else
                        PerformFreitextBatch((FreitextBatchAenderung)Dialog, ds, RowsForTouchDate);
                    DateTime Jetzt = DateTime.Now;
                    foreach (KeyValuePair<DataRow, DataColumn> Eintrag in RowsForTouchDate)
                        if (Eintrag.Value != null)
                            Eintrag.Key[Eintrag.Value] = Jetzt;
                    RSS.RefreshService.UpdateDataSet(ds, null, RefreshType.EnsureRefresh);
                }
            }
        }
    }
}
