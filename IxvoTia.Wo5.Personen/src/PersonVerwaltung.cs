/*
 * Declares the state of a sealed person-management form derived from Wo5MasterDetailFiltered, with
 * no behaviour of its own here. The fields fall into groups: fixed string keys for plugins, print
 * categories with their German display labels, data set keys and page names; static table, column
 * and query-field names and sort orders, which every instance of the form shares; per-instance
 * DataColumn references and database sessions for the detail views; and the Krypton-based controls
 * of the detail pages and footer. Static members that are not const start as null or false, so
 * code reading them must run after whatever assigns them.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.OfficeKit.Data.Conditions.Sorting;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Krypton.Navigator;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using static IxvoTia.OfficeKit.Plugin.DbManager;
using static IxvoTia.OfficeKit.Shared.DataColumnParser;
using static IxvoTia.OfficeKit.UserAccessRights;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUITools;

namespace IxvoTia.Wo5.Personen
{
    public sealed partial class PersonVerwaltung : Wo5MasterDetailFiltered
    {
        /// <summary>
        /// Being static, this single Regex field is shared by every instance of the form and is
        /// null until assigned.
        /// </summary>
        private static Regex rgxLines;
        private string[] sLines;

        /// <summary>
        /// Composite format with four placeholders: the first is followed by a dot and the other
        /// three are joined directly, so the arguments "A", "B", "C", "D" give "A.BCD".
        /// </summary>
        private const string CreationIdFormat = "{0}.{1}{2}{3}";
        /// <summary>
        /// All five plugin identifiers share the "KIT." prefix followed by the plugin name.
        /// </summary>
        private const string CompanyID_PluginID_Korrespondenz = "KIT.KorrespondenzDiskret";
        private const string CompanyID_PluginID_Vorgang = "KIT.VorgangDiskret";
        private const string CompanyID_PluginID_PersonDiskret = "KIT.PersonDiskret";
        private const string CompanyID_PluginID_PersonEigen = "KIT.PersonEigen";
        private const string CompanyID_PluginID_OffenePostenVerwaltung = "KIT.OffenePosten";

        /// <summary>
        /// dt and Table are separate fields of the same type; each starts as null, so neither can
        /// be assumed to mirror the other.
        /// </summary>
        private OKGrid _dgv;
        private IDbAccessHelpers dbAH;
        private DataTable dt;
        private DataTable Table;
        private ColumnMappingDictionary Mapping;

        /// <summary>
        /// Unlike the const keys, these static column-name strings are not compile-time constants:
        /// they start as null and, once set, are shared by all instances.
        /// </summary>
        private static string Col_ColumnName_PersonID;
        private static string Col_ColumnName_VorgangID;
        private static string Col_ColumnName_KorrespondenzID;
        private static string Col_ColumnName_PersonGruppe_FixedChoiceID;
        private static string Col_ColumnName_PersonID_Related;


        /// <summary>
        /// Print keys come in pairs: each PrintCategory_ constant is a short internal key and the
        /// PrintDisplay_ constant with the same suffix is its German label, e.g. "Eti70x50_8_mLD"
        /// pairs with "Adress-Etiketten (70,0 x 50,8) mit Lieferdaten". Label sizes use a comma as
        /// the decimal separator.
        /// </summary>
        private const string PrintCategory_Adressen = "Adressen";
        private const string PrintCategory_Stammdaten = "Stammdaten";
        private const string PrintCategory_Stammdaten_JedesAufSeite = "StammdatenJedesAufSeite";
        private const string PrintCategory_Eti70x50_8_MitStammdaten = "Eti70x50_8";
        private const string PrintCategory_Eti70x42_2_MitStammdaten = "Eti70x42_2";
        private const string PrintCategory_Eti148x105_MitStammdaten = "Eti148x105";
        /// <summary>
        /// The _mLD suffix marks the label variants with delivery data, as against the otherwise
        /// identical variants above that carry master data.
        /// </summary>
        private const string PrintCategory_Eti70x50_8_MitLieferdaten = "Eti70x50_8_mLD";
        private const string PrintCategory_Eti70x42_2_MitLieferdaten = "Eti70x42_2_mLD";
        private const string PrintCategory_Eti148x105_MitLieferdaten = "Eti148x105_mLD";
        private const string PrintCategory_VKarten = "VKarten";
        private const string PrintDisplay_Adressen = "Adressen";
        private const string PrintDisplay_Stammdaten = "Adress-Stammdaten";
        private const string PrintDisplay_Stammdaten_JedesAufSeite = "Adress-Stammdaten (jede Adresse eine Seite)";
        private const string PrintDisplay_Eti70x50_8_MitStammdaten = "Adress-Etiketten (70,0 x 50,8)";
        private const string PrintDisplay_Eti70x42_2_MitStammdaten = "Adress-Etiketten (70,0 x 42,2)";
        private const string PrintDisplay_Eti148x105_MitStammdaten = "Versand-Etiketten (148,0 x 105,0)";
        private const string PrintDisplay_Eti70x50_8_MitLieferdaten = "Adress-Etiketten (70,0 x 50,8) mit Lieferdaten";
        private const string PrintDisplay_Eti70x42_2_MitLieferdaten = "Adress-Etiketten (70,0 x 42,2) mit Lieferdaten";
        private const string PrintDisplay_Eti148x105_MitLieferdaten = "Versand-Etiketten (148,0 x 105,0) mit Lieferdaten";
        private const string PrintDisplay_VKarten = "Visitenkarten";
        /// <summary>
        /// This second block pairs keys and labels the same way, but its key texts differ from the
        /// constant suffixes, e.g. PrintCategory_Korrespondenz holds "Schriftverkehr" and
        /// PrintCategory_ArtikelBezug_Kunde holds "ArtikelBezugK".
        /// </summary>
        private const string PrintCategory_Vorgaenge = "Vorgaenge";
        private const string PrintCategory_Korrespondenz = "Schriftverkehr";
        private const string PrintCategory_Umsaetze = "Umsaetze";
        private const string PrintCategory_ArtikelBezug_Kunde = "ArtikelBezugK";
        private const string PrintCategory_ArtikelVon_Lieferant = "ArtikelVonLie";
        private const string PrintCategory_ArtikelMitAllenPreisenVon_Lieferant = "AllePreiseVonLie";
        private const string PrintCategory_KundenVon_Vertreter = "KundenVonV";
        private const string PrintCategory_OffenePosten = "OffenePosten";
        private const string PrintDisplay_Vorgaenge = "Aufträge";
        private const string PrintDisplay_Korrespondenz = "Schriftverkehr";
        private const string PrintDisplay_Umsaetze = "Umsätze";
        private const string PrintDisplay_ArtikelAngeboten_Kunde = "angebotene Artikel";
        private const string PrintDisplay_ArtikelBezug_Kunde = "gekaufte Artikel";
        private const string PrintDisplay_ArtikelVon_Lieferant = "Artikel eines Lieferanten";
        private const string PrintDisplay_ArtikelMitAllenPreiseVon_Lieferant = "Preisliste (alle Preise) eines Lieferanten";
        private const string PrintDisplay_KundenVon_Vertreter = "Kunden eines Vertreters";
        private const string PrintDisplay_OffenePosten = "Offene Posten";

        /// <summary>
        /// A base key and two variants that append 0 and 1 to it.
        /// </summary>
        private const string DataSetKey_ArtikelMitAllenPreisen = "ArtikelMitAllenPreisen";
        private const string DataSetKey_ArtikelMitAllenPreisen0 = "ArtikelMitAllenPreisen0";
        private const string DataSetKey_ArtikelMitAllenPreisen1 = "ArtikelMitAllenPreisen1";

        /// <summary>
        /// These page name strings equal the names of the matching OKPage fields declared below,
        /// such as PageDetailStammdatenFremd.
        /// </summary>
        private const string PageName_PageDetailStammdatenFremd = "PageDetailStammdatenFremd";
        private const string PageName_PageDetailStammdatenEigen = "PageDetailStammdatenEigen";

        /// <summary>
        /// Both flags start false and, as instance fields, are held separately for each form.
        /// </summary>
        private bool FremdMappingDone;
        private bool EigenMappingDone;

        /// <summary>
        /// Fields prefixed Col_F, Col_L and Col_E form three parallel sets of address columns; the
        /// E set has no Anrede column. Each is a DataColumn reference that is null until assigned.
        /// </summary>
        private DataColumn Col_FAnrede;
        private DataColumn Col_FAnredeInKorrespondenz;
        private DataColumn Col_FTitel;
        private DataColumn Col_FVorname;
        private DataColumn Col_FNachname;
        private DataColumn Col_FFirma;
        private DataColumn Col_FZusatz1;
        private DataColumn Col_FZusatz2;
        private DataColumn Col_FStrasse;
        private DataColumn Col_FPLZ;
        private DataColumn Col_FOrt;
        private DataColumn Col_FLand;
        private DataColumn Col_LAnrede;
        private DataColumn Col_LTitel;
        private DataColumn Col_LVorname;
        private DataColumn Col_LNachname;
        private DataColumn Col_LFirma;
        private DataColumn Col_LZusatz1;
        private DataColumn Col_LZusatz2;
        private DataColumn Col_LStrasse;
        private DataColumn Col_LPLZ;
        private DataColumn Col_LOrt;
        private DataColumn Col_LLand;
        /// <summary>
        /// Contact, number and bank columns extend only the F set; the ones whose names continue
        /// with K after the F (KBank, KIBAN, KBIC and so on) form the bank account group.
        /// </summary>
        private DataColumn Col_FTelefon1;
        private DataColumn Col_FTelefon2;
        private DataColumn Col_FFax;
        private DataColumn Col_FMobil;
        private DataColumn Col_FEmail;
        private DataColumn Col_FWww;
        private DataColumn Col_FUStIdNr;
        private DataColumn Col_FNummer;
        private DataColumn Col_FNummerBeiPerson;
        private DataColumn Col_FKBank;
        private DataColumn Col_FKInhaber;
        private DataColumn Col_FKBLZ;
        private DataColumn Col_FKKonto;
        private DataColumn Col_FKBezeichnung;
        private DataColumn Col_FKIBAN;
        private DataColumn Col_FKBIC;
        private DataColumn Col_FMandatsrefNr;
        private DataColumn Col_FGBezeichnung;
        private DataColumn Col_FGVisible;
        private DataColumn Col_FBemerkung;
        private DataColumn Col_FSuchnotiz;
        private DataColumn Col_PersonBewertung_FixedChoiceID;
        private DataColumn Col_ETitel;
        private DataColumn Col_EVorname;
        private DataColumn Col_ENachname;
        private DataColumn Col_EFirma;
        private DataColumn Col_EZusatz1;
        private DataColumn Col_EZusatz2;
        private DataColumn Col_EStrasse;
        private DataColumn Col_EPLZ;
        private DataColumn Col_EOrt;
        private DataColumn Col_ELand;
        private DataColumn Col_EUStIdNr;
        /// <summary>
        /// The four numbered footer text columns, signature, short sender address and logo columns
        /// exist only in the E set.
        /// </summary>
        private DataColumn Col_EFusszeilenText1;
        private DataColumn Col_EFusszeilenText2;
        private DataColumn Col_EFusszeilenText3;
        private DataColumn Col_EFusszeilenText4;
        private DataColumn Col_ESignatur;
        private DataColumn Col_EAnschriftAbsenderKurz;
        private DataColumn Col_ELogo;
        private DataColumn Col_EKBank;
        private DataColumn Col_EKInhaber;
        private DataColumn Col_EKBLZ;
        private DataColumn Col_EKKonto;
        private DataColumn Col_EKBezeichnung;
        private DataColumn Col_EKIBAN;
        private DataColumn Col_EKBIC;
        private DataColumn Col_KorrespondenzTyp_FixedChoiceID;
        private DataColumn Col_Text;
        private DataColumn Col_Anlage;
        private DataColumn Col_Bitte;
        private DataColumn Col_PNr;


        /// <summary>
        /// Static table names, null until assigned and then shared by all instances.
        /// </summary>
        private static string TableName_Vorgang;
        private static string TableName_Person;
        private static string TableName_Artikel;
        private static string TableName_Korrespondenz;
        private static string TableName_ZahlungsverkehrKonto;
        private static string TableName_PersonGruppenZuordnung;
        private static string TableName_PersonRelationZuPerson;
        private static string TableName_PersonRelationZuFahrzeug;
        private static string TableName_TFahrzeug;

        /// <summary>
        /// DataSet_PersonenFremdMain and DataSet_PersonenEigenMain both hold "TPerson", so the two
        /// distinct data set keys refer to the same main table text.
        /// </summary>
        private const string DataSetKey_PersonenFremd = "Fremdadressen";
        private const string DataSet_PersonenFremdMain = "TPerson";
        private const string PageName_Lieferanten = "Lieferant";
        private const string PageName_Vertreter = "Vertreter";
        /// <summary>
        /// One placeholder builds a comparison on the bracketed column, e.g. the argument 3 gives
        /// "[PersonTyp_FixedChoiceID] = 3". The argument is inserted as text, so it must already be
        /// in valid literal form.
        /// </summary>
        private const string PageConditionFormat = "[PersonTyp_FixedChoiceID] = {0}";
        private const string DataSetKey_Korrespondenz = "Korrespondenz";
        private const string DataSetKey_Umsaetze = "Umsätze";
        private const string DataSetKey_Vorgaenge = "Vorgänge";
        private const string DataSetKey_KundenVonV = "KundenVonV";
        /// <summary>
        /// This key is spelled "Offeneposten", while PrintCategory_OffenePosten holds
        /// "OffenePosten", so the two strings are not interchangeable.
        /// </summary>
        private const string DataSetKey_OffenePosten = "Offeneposten";
        private const string DataSetKey_Autos = "Autos";
        private const string DataSetKey_PersonenEigen = "Eigeneadressen";
        private const string DataSet_PersonenEigenMain = "TPerson";
        private const string PageName_Eigen = "EigeneDaten";

        /// <summary>
        /// Condition and literal objects held per instance, unlike the static query fields further
        /// down.
        /// </summary>
        private SqlConditionObject<bool> PersonID_FremdDetailGleichMaster;
        private SqlConditionObject<bool> PersonID_RelatedGleichMaster;
        private LITERAL<int> PersonIDMaster;
        private bool IsRefreshing;
        private bool Helper;
        private string[] s;
        private DataRow[] Rows;

        /// <summary>
        /// Query fields and sort orders are static and so shared across instances, while each
        /// ISession field is per instance, with one session per detail view: Vorgänge, Autos,
        /// Korrespondenz, Umsätze, customers of a Vertreter and OffenePosten.
        /// </summary>
        private static FULLYQUALIFIEDFIELD<int> VorgangNummer;
        private static FULLYQUALIFIEDFIELD<int> NachName;
        private static FULLYQUALIFIEDFIELD<int> PersonID_FremdDetailVorgang;
        private static FULLYQUALIFIEDFIELD<int> PersonID_FremdDetailAuto;
        private static FULLYQUALIFIEDFIELD<int> PersonID_Related;
        private static SORT VorgaengeEinesKundenSorting;
        private ISession _SessionVorgaengeEinesKunden;
        private static FULLYQUALIFIEDFIELD<DateTime> Von;
        private static SORT AutosEinesKundenSorting;
        private ISession _SessionAutosEinesKunden;
        private static FULLYQUALIFIEDFIELD<DateTime> Datum;
        private static FULLYQUALIFIEDFIELD<string> Betreff;
        private static SORT KorrespondenzEinesKundenSorting;
        private static FULLYQUALIFIEDFIELD<int> PersonID_FremdDetailKorrespondenz;
        private ISession _SessionKorrespondenzEinesKunden;
        private static SORT UmsaetzeEinesKundenSorting;
        private ISession _SessionUmsaetzeEinesKunden;
        private ISession _SessionKundenEinesVertreters;
        private static SORT OffenePostenEinesKundenSorting;
        private ISession _SessionOffenePostenEinesKunden;

        /// <summary>
        /// Lazy&lt;string&gt; defers computing the path until Value is first read, and later reads
        /// of the same instance reuse that result.
        /// </summary>
        private Lazy<string> _path_VerknuepfteDateien_Detail;
        /// <summary>
        /// Static, so this flag is shared by all instances, while the exception field beside it is
        /// per instance.
        /// </summary>
        private static bool pathRootExists;
        private Exception exPath_VerknuepfteDateien_Detail;

        private static FULLYQUALIFIEDFIELD<int> Gruppe;
        private static SqlConditionObject<bool> NoPersonen;
        private static SqlConditionObject<bool> AllePersonen;
        private ArrayKey RefreshOnDemandDetailDataTicket;
        /// <summary>
        /// Column name constant starting with "_i_fs_".
        /// </summary>
        private const string ColumnName_ArtikelDatumsFilter = "_i_fs_Datum";
        private bool _MainCall;
        private Local_CallType_PrintSend PrintContext;
        private bool DetailDataNeeded;

        /// <summary>
        /// The fields from here on are the form's controls: detail headers, pages, buttons, labels
        /// and footer sum fields.
        /// </summary>
        private IContainer components;
        private OKHeader HDetailFremdZusaetze;
        private OKHeader HDetailFremdLieferdaten;
        private OKHeader HDetailFremdHauptdaten;
        private OKHeader HDetailFremdBemerkungen;
        private OKHeader HDetailFremdKonto;
        private OKHeader HDetailEigenZusaetze;
        private OKHeader HDetailEigenLogo;
        private OKHeader HDetailEigenHauptdaten;
        private OKHeader HDetailEigenKonten;
        private OKLogoBox PBEigenLogo;
        private OKHeader HDetailKorrespondenz;
        private OKContextMenu ContextMenuDetail;
        private OKCommand CmdSetEigenAsStandard;
        private OKGroup OkDetailButtonBar;
        private OKButton BtnPrintDetail;
        private OKButton BtnDeleteDetail;
        private OKButton BtnEditDetail;
        private OKButton BtnNewDetail;
        private Label BtnDetailsInfo;
        private OKPanel PanelFuss;
        private Label SumZahlungsbetraegeLbl;
        private OKTextboxLight SumZahlungsbetraege;
        private Label SumNettoerloeseLbl;
        private OKTextboxLight SumNettoerloese;
        /// <summary>
        /// Image columns rather than text columns in the grid.
        /// </summary>
        private DataGridViewImageColumn IsStandard;
        private DataGridViewImageColumn BewertungPic;
        private OKHeader HDetailFremdOffenePosten;
        private OKPage PageDetailKorrespondenz;
        private OKPage PageDetailUmsaetze;
        private OKPage PageDetailArtikel;
        private OKPage PageDetailOffenePosten;
        private OKPage PageDetailStammdatenFremd;
        private OKPage PageDetailStammdatenEigen;
        private OKPage PageDetailVorgaenge;
        private OKPage PageDetailArtikel0;
        private OKPage PageDetailKundenVonV;
        private OKLabel DetailUmsaetzeLbl;
        private OKLabel DetailVorgaengeLbl;
        private OKLabel DetailOffenePostenLbl;
        private OKLabel DetailArtikel0Lbl;
        private OKLabel DetailArtikelLbl;
        private OKLabel DetailKundenVonVLbl;
        private OKLabel DetailOffenePostenSimpleLbl;
        /// <summary>
        /// Unlike the OKPage fields above, this page and PageDetailAutos are typed as KryptonPage.
        /// </summary>
        private KryptonPage PageDetailVerknuepfteDateien;
        private OKLabel DetailVerknuepfteDateienLbl;
        private KryptonDataGridViewTextBoxColumn colDateiName;
        private KryptonDataGridViewTextBoxColumn colDateiTyp;
        private OKDateColumn colDateiVerknuepfungsDatum;
        /// <summary>
        /// colDateiPath is a plain DataGridViewTextBoxColumn, while the other file columns use
        /// Krypton or OK column types.
        /// </summary>
        private DataGridViewTextBoxColumn colDateiPath;
        private KryptonPage PageDetailAutos;
        private OKLabel DetailAutosLbl;
    }
}
