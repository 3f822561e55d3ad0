/*
 * Keeps the e-invoice code lists as static data and turns them into code arrays for validating
 * settings rows and for lookups by list name. Each dictionary key is a code and its value holds
 * the description and aliases. The arrays are built lazily from the keys on first use and then
 * shared. The reason list is kept as a jagged array and becomes a new DataTable on each read of
 * MWStReasons. The partial classes at the end check a row's "ZUGFeRD" or "Grund" value against
 * these arrays.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace OF.Zugferd.Settings
{
	/// <summary>
	/// Die Codelisten der E-Rechnung (EN 16931), die die Zuordnungen und die Vorprüfung lesen: Einheiten
	/// (UN/ECE Rec. 20), Zahlungsarten (UNTDID 4461), MWSt-Kategorien (UNTDID 5305), Befreiungsgründe (VATEX),
	/// Ländercodes (ISO 3166-1), Kennungsschemata (ISO 6523 ICD) und Adressschemata (EAS).
	/// Je Code "Beschreibung|Alias|...": die Aliase wählen bei der automatischen Zuordnung den Code nach der
	/// Bezeichnung; " " markiert den Ersatzcode, "0" die Kategorien eines Nullsatzes.
	/// </summary>
	internal static class Codes
	{
		/// <summary>
		/// C62 is the only unit whose alias list ends in " ", so it is the fallback unit.
		/// </summary>
		internal static readonly Dictionary<string, string> Einheit = new Dictionary<string, string>
		{
			{ "C62", "Stück|Stk|Stk.|St|St.|Stck| " },
			{ "H87", "Stück (Teil)|Teil|Teile" },
			{ "HUR", "Stunde|Std|Std.|h|Stunden" },
			{ "MIN", "Minute|Min|Min.|Minuten" },
			{ "DAY", "Tag|Tage" },
			{ "WEE", "Woche|Wo|Wochen" },
			{ "MON", "Monat|Mon|Monate" },
			{ "ANN", "Jahr|Jahre" },
			{ "GRM", "Gramm|g" },
			{ "KGM", "Kilogramm|kg" },
			{ "TNE", "Tonne|t" },
			{ "MMT", "Millimeter|mm" },
			{ "CMT", "Zentimeter|cm" },
			{ "MTR", "Meter|m|lfm" },
			{ "KMT", "Kilometer|km" },
			{ "MTK", "Quadratmeter|m²|m2|qm" },
			{ "MTQ", "Kubikmeter|m³|m3|cbm" },
			{ "LTR", "Liter|l|ltr" },
			{ "KWH", "Kilowattstunde|kWh" },
			{ "SET", "Satz|Set|Sets" },
			{ "PR", "Paar|Pr" },
			{ "XPK", "Packung|Pack|Pck|Pkg" },
			{ "XBX", "Karton|Kiste|Box" },
			{ "LS", "Pauschale|pauschal|psch|Pausch." },
			{ "P1", "Prozent|%" },
		};

		/// <summary>
		/// Among the payment types only "58" carries the " " alias, making SEPA transfer the
		/// fallback.
		/// </summary>
		internal static readonly Dictionary<string, string> Zahlungsart = new Dictionary<string, string>
		{
			{ "10", "Barzahlung|Bar|Bargeld|Barzahlung bei Abholung" },
			{ "20", "Scheck" },
			{ "30", "Überweisung (nicht SEPA)" },
			{ "42", "Zahlung auf ein Bankkonto|Bankkonto" },
			{ "48", "Zahlung per Karte|Bankkarte|EC-Karte|Kreditkarte|Kartenzahlung" },
			{ "49", "Lastschrift (nicht SEPA)" },
			{ "57", "Dauerauftrag" },
			{ "58", "SEPA-Überweisung|Überweisung|Rechnung|Vorkasse| " },
			{ "59", "SEPA-Lastschrift|Lastschrift|Bankeinzug|Abbuchung" },
			{ "97", "Verrechnung|Aufrechnung" },
			{ "1", "nicht definiert" },
			{ "ZZZ", "gegenseitig vereinbart" },
		};

		/// <summary>
		/// Z, E, AE, K, G and O end in "0" and count as zero-rate categories; S, L and M do not.
		/// </summary>
		internal static readonly Dictionary<string, string> MWSt = new Dictionary<string, string>
		{
			{ "S", "Umsatzsteuer mit Normal- oder ermäßigtem Satz" },
			{ "Z", "Umsatzsteuer mit Nullsatz|0" },
			{ "E", "Steuerbefreit|0" },
			{ "AE", "Steuerschuldnerschaft des Leistungsempfängers (Reverse Charge)|0" },
			{ "K", "Innergemeinschaftliche Lieferung|0" },
			{ "G", "Ausfuhr außerhalb der EU|0" },
			{ "O", "Nicht steuerbar|0" },
			{ "L", "IGIC (Kanarische Inseln)" },
			{ "M", "IPSI (Ceuta und Melilla)" },
		};

		/// <summary>
		/// Befreiungsgründe: Spalte 1 Code, 2 Name, 3 Bemerkung, 6-8 Texte der Auswahl, 9 die MWSt-Kategorien
		/// ("|" getrennt, "!" schließt aus), für die der Grund gilt.
		/// </summary>
		internal static DataTable MWStReasons
		{
			get
			{
				// A new table is built on every read, so a caller can change it without affecting
				// other callers.
				var t = new DataTable("TMWStReasons");
				// Every column is a string, and the order matters: GetKategorieAutos reads by
				// position (1 Code, 2 Name, 3 Bemerkung, 6 Text, 7 Rechtsgrundlage, 8 Hinweis, 9
				// Kategorien).
				foreach (var c in new[] { "ID", "Code", "Name", "Bemerkung", "GueltigAb", "GueltigBis", "Text", "Rechtsgrundlage", "Hinweis", "Kategorien" })
					t.Columns.Add(c, typeof(string));
				int i = 0;
				// IDs count up from 1. Name and Text both take the description, Bemerkung and
				// Hinweis stay empty, and the validity dates are null. For example, the first
				// entry becomes ID "1", Code "VATEX-EU-79-C" and Kategorien "E".
				foreach (var r in mwstReasons)
					t.Rows.Add((++i).ToString(), r[0], r[1], "", null, null, r[1], r[2], "", r[3]);
				return t;
			}
		}

		/// <summary>
		/// Each entry holds the code, description, legal basis and category list, in that order.
		/// Every list here is a single category without "|" or "!", so each reason is offered for
		/// exactly one category.
		/// </summary>
		static readonly string[][] mwstReasons =
		{
			new[] { "VATEX-EU-79-C", "Befreit nach Artikel 79 Buchstabe c der Richtlinie 2006/112/EG", "Art. 79 c MwStSystRL", "E" },
			new[] { "VATEX-EU-132", "Befreit nach Artikel 132 der Richtlinie 2006/112/EG", "Art. 132 MwStSystRL, § 4 Nr. 8-29 UStG", "E" },
			new[] { "VATEX-EU-143", "Befreit nach Artikel 143 der Richtlinie 2006/112/EG", "Art. 143 MwStSystRL", "E" },
			new[] { "VATEX-EU-148", "Befreit nach Artikel 148 der Richtlinie 2006/112/EG", "Art. 148 MwStSystRL", "E" },
			new[] { "VATEX-EU-151", "Befreit nach Artikel 151 der Richtlinie 2006/112/EG", "Art. 151 MwStSystRL", "E" },
			new[] { "VATEX-EU-309", "Befreit nach Artikel 309 der Richtlinie 2006/112/EG", "Art. 309 MwStSystRL", "E" },
			new[] { "VATEX-EU-D", "Differenzbesteuerung: Reisebüros", "§ 25 UStG", "E" },
			new[] { "VATEX-EU-F", "Differenzbesteuerung: Gebrauchtgegenstände", "§ 25a UStG", "E" },
			new[] { "VATEX-EU-I", "Differenzbesteuerung: Kunstgegenstände", "§ 25a UStG", "E" },
			new[] { "VATEX-EU-J", "Differenzbesteuerung: Sammlungsstücke und Antiquitäten", "§ 25a UStG", "E" },
			new[] { "VATEX-EU-AE", "Steuerschuldnerschaft des Leistungsempfängers", "§ 13b UStG", "AE" },
			new[] { "VATEX-EU-IC", "Innergemeinschaftliche Lieferung", "§ 4 Nr. 1b UStG", "K" },
			new[] { "VATEX-EU-G", "Ausfuhrlieferung außerhalb der EU", "§ 4 Nr. 1a UStG", "G" },
			new[] { "VATEX-EU-O", "Nicht der Umsatzsteuer unterliegend", "nicht steuerbar", "O" },
		};

		/// <summary>
		/// Each Lazy builds its array on the first Value read and caches it. Later changes to the
		/// dictionaries do not show up in the cached arrays.
		/// </summary>
		internal static readonly Lazy<string[]> allEinheiten = new Lazy<string[]>(() => Einheit.Keys.ToArray());
		internal static readonly Lazy<string[]> allZahlungsart = new Lazy<string[]>(() => Zahlungsart.Keys.ToArray());
		internal static readonly Lazy<string[]> allMWSt = new Lazy<string[]>(() => MWSt.Keys.ToArray());
		/// <summary>
		/// The codes keep their upper-case spelling, which is why the reason checks upper-case the
		/// input before comparing.
		/// </summary>
		internal static readonly Lazy<string[]> allMWStReason = new Lazy<string[]>(() => mwstReasons.Select(r => r[0]).ToArray());
		/// <summary>
		/// The string is split on single spaces, so a doubled space would add an empty entry.
		/// </summary>
		internal static readonly Lazy<string[]> allCountryCodes = new Lazy<string[]>(() =>
			"AD AE AF AG AI AL AM AO AQ AR AS AT AU AW AX AZ BA BB BD BE BF BG BH BI BJ BL BM BN BO BQ BR BS BT BV BW BY BZ CA CC CD CF CG CH CI CK CL CM CN CO CR CU CV CW CX CY CZ DE DJ DK DM DO DZ EC EE EG EH ER ES ET FI FJ FK FM FO FR GA GB GD GE GF GG GH GI GL GM GN GP GQ GR GS GT GU GW GY HK HM HN HR HT HU ID IE IL IM IN IO IQ IR IS IT JE JM JO JP KE KG KH KI KM KN KP KR KW KY KZ LA LB LC LI LK LR LS LT LU LV LY MA MC MD ME MF MG MH MK ML MM MN MO MP MQ MR MS MT MU MV MW MX MY MZ NA NC NE NF NG NI NL NO NP NR NU NZ OM PA PE PF PG PH PK PL PM PN PR PS PT PW PY QA RE RO RS RU RW SA SB SC SD SE SG SH SI SJ SK SL SM SN SO SR SS ST SV SX SY SZ TC TD TF TG TH TJ TK TL TM TN TO TR TT TV TW TZ UA UG UM US UY UZ VA VC VE VG VI VN VU WF WS YE YT ZA ZM ZW XI".Split(' '));
		internal static readonly Lazy<string[]> allGlobalIDSchema = new Lazy<string[]>(() =>
			"0002 0007 0009 0037 0060 0088 0096 0097 0106 0130 0135 0142 0151 0183 0184 0188 0190 0191 0192 0193 0195 0196 0198 0199 0200 0201 0202 0204 0208 0209 0210 0211 0212 0213".Split(' '));
		internal static readonly Lazy<string[]> allUninversalCommunicationSchema = new Lazy<string[]>(() =>
			"EM AU 0002 0007 0009 0037 0060 0088 0096 0097 0106 0130 0135 0142 0151 0183 0184 0188 0190 0191 0192 0193 0195 0196 0198 0199 0200 0201 0202 0204 0208 0209 0210 0211 0212 0213 9901 9910 9913 9914 9915 9918 9919 9920 9922 9923 9924 9925 9926 9927 9928 9929 9930 9931 9932 9933 9934 9935 9936 9937 9938 9939 9940 9941 9942 9943 9944 9945 9946 9947 9948 9949 9950 9951 9952 9953 9957 9959".Split(' '));

		/// <summary>
		/// Die Codes einer Liste (Dienst "ValidCodes"): Einheiten, MWSt, Zahlungsarten, MWStReasons, Laender.
		/// </summary>
		internal static string[] Get(string Key)
		{
			// Keys must match exactly and are case-sensitive. Any other key, including the schema
			// lists, returns null. The result is the shared cached array, so writing into it
			// changes it for all callers.
			switch (Key)
			{
				case "Einheiten": return allEinheiten.Value;
				case "MWSt": return allMWSt.Value;
				case "Zahlungsarten": return allZahlungsart.Value;
				case "MWStReasons": return allMWStReason.Value;
				case "Laender": return allCountryCodes.Value;
				default: return null;
			}
		}
	}

	partial class EinheitSettingsContextItem
	{
		/// <summary>
		/// A DBNull value reads as "", which is not a code, so an empty unit fails. The comparison
		/// is case-sensitive, so "c62" fails as well.
		/// </summary>
		static bool Einheit_Validate(DataRow row) => Codes.allEinheiten.Value.Contains(row["ZUGFeRD"].ToString());
	}

	partial class ZahlungsartSettingsContextItem
	{
		static bool ZahlungsArt_Validate(DataRow row) => Codes.allZahlungsart.Value.Contains(row["ZUGFeRD"].ToString());
	}

	partial class MWStReasonSettingsContextItem
	{
		/// <summary>
		/// An empty or whitespace reason is valid. Any other reason is upper-cased first, so
		/// "vatex-eu-ae" passes.
		/// </summary>
		static bool Kategorie_Validate(DataRow row) => string.IsNullOrWhiteSpace(row["Grund"].ToString()) || Codes.allMWStReason.Value.Contains(row["Grund"].ToString().ToUpper());
	}
}
