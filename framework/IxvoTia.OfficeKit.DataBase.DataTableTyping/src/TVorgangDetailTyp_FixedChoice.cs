/*
 * Defines the ID values for detail-row kinds and three static arrays that sort the first thirteen
 * kinds into calculation sources, calculation results and info or layout rows. Each value from 1
 * to 13 appears in exactly one array, and kinds from 14 upward appear in none. Many trailing
 * members are aliases that share the number of an earlier kind, so membership tests and switches
 * work on numbers, not names.
 */
using System;

namespace IxvoTia.OfficeKit.DataBase.DataTableTyping
{
    [Serializable]
    public sealed class TVorgangDetailTyp_FixedChoice : INTHardDelNoRelTT
    {
		/// <summary>
		/// The seven source kinds are 1, 3, 8, 9, 10, 12 and 13. Because aliases share values, a
		/// Contains test with ID.Standard matches here exactly like ID.Artikel. Being a public
		/// static array, its elements are shared by all callers and can be overwritten at run time.
		/// </summary>
		public static ID[] SourcesForCalculation = new ID[]
		{
			ID.Artikel,
			ID.FreierArtikel,
			ID.Schlussrechnung_Detail,
			ID.ZuschlagAbzug_Artikel,
			ID.ZuschlagAbzug_Frei,
			ID.ZuschlagAbzug_PortoArtikel,
			ID.ZuschlagAbzug_PortoFrei
		};

		/// <summary>
		/// Holds both subtotal kinds, 5 and 11, so aliases such as Zwischensumme, BZwischensumme,
		/// Gruppensumme and BGruppensumme match here too.
		/// </summary>
		public static ID[] ResultsInCalculation = new ID[]
		{
			ID.Zwischensumme_gruppenbezogen,
			ID.Zwischensumme_kummulierend
		};

		/// <summary>
		/// Holds the four kinds 2, 4, 6 and 7; together with the two arrays above, this covers 1 to
		/// 13 once each.
		/// </summary>
		public static ID[] InfoOrLayout = new ID[]
		{
			ID.Freitext,
			ID.AlternativArtikel,
			ID.Schlussrechnung_Ueberschrift,
			ID.Seitenwechsel,
		};

		public TVorgangDetailTyp_FixedChoice() { }

		/// <summary>
		/// Numbering runs from 1 to 35 and then from 37 to 82 without gaps; the aliases after 82
		/// add no new numbers.
		/// </summary>
		public enum ID
		{
			Artikel = 1,
			AlternativArtikel = 2,
			FreierArtikel = 3,
			Freitext = 4,
			Zwischensumme_kummulierend = 5,
			Seitenwechsel = 6,
			Schlussrechnung_Ueberschrift = 7,
			Schlussrechnung_Detail = 8,
			ZuschlagAbzug_Artikel = 9,
			ZuschlagAbzug_Frei = 10,
			Zwischensumme_gruppenbezogen = 11,
			ZuschlagAbzug_PortoArtikel = 12,
			ZuschlagAbzug_PortoFrei = 13,
			// weitere Zeilenarten (neue IDs ab 14; die IDs 1-13 bleiben unverändert)
			Material = 14,
			Dienstleistung = 15,
			Text = 16,
			Info = 17,
			Detail = 18,
			Überschrift = 19,
			Zusatztext = 20,
			Leerzeile = 21,
			NichtLieferbar = 22,
			FixeKalkulation = 23,
			Geparkt = 24,
			GesamtRabatt = 25,
			Zuschlag = 26,
			Zuschlag_ausklappbar = 27,
			Abzug = 28,
			Abzug_ausklappbar = 29,
			Nachlass_bzw_Preisnachlass = 30,
			Pauschalfaktor_NachlassProzentWert = 31,
			Pauschalfaktor_ZuschlagProzentWert = 32,
			ZwischensummeKopf = 33,
			Abschlagrechnung = 34,
			Schlussrechnung = 35,
			/// <summary>
			/// No member has the value 36, so a stored 36 casts to an ID whose ToString is the
			/// number "36".
			/// </summary>
			Interner_Aufwand = 37,
			Externer_Aufwand = 38,
			Externe_Waren = 39,
			Interner_Wareneinsatz = 40,
			direkte_Waren = 41,
			Emballage = 42,
			Leistung_pauschal_bzw_pauschale_Kostenstelle = 43,
			materialbezogener_Zuschlag = 44,
			materialbezogener_Abzug = 45,
			wertm_Zuschlag = 46,
			wertm_Nachlass = 47,
			Menge_Artikel = 48,
			Menge_Artikel_EKfix = 49,
			Universalpreis = 50,
			fixierter_Positionseinzelpreis = 51,
			Positionstemplate = 52,
			Seitentemplate = 53,
			Aktenstempel = 54,
			Umschlag = 55,
			Wasserzeichen = 56,
			Dokument_Spalte2 = 57,
			Dokument_Spalte3 = 58,
			Dokument_Haupttext = 59,
			BVorgabe = 60,
			BAbschlagszahlung = 61,
			BAbsoluterRabatt = 62,
			BAbsoluterZuschlag = 63,
			BProzentualerRabatt = 64,
			BProzentualerZuschlag = 65,
			LohnPosition = 66,
			MaterialPosition = 67,
			Verbesserung = 68,
			Überlieferung = 69,
			DefaultValue = 70,
			InvalidValue = 71,
			DefaultItem = 72,
			invalidItem = 73,
			Rabatt = 74,
			Rahmen = 75,
			Skonto_Rabatt = 76,
			Sub_Skonto = 77,
			Sub_Rabatt = 78,
			Eigenleistung = 79,
			Mourservice = 80,
			Pfand = 81,
			Schnitzelservice = 82,
			// andere Namen derselben Zeilenart (gleiche ID, damit gespeicherte Daten gültig bleiben)
			Standard = Artikel,
			/// <summary>
			/// Standard, Normal, DefaultTyp, Position, BArtikel and im_Labor all equal Artikel = 1.
			/// Enum.GetName for 1 may return any of them, so compare values, not names.
			/// </summary>
			Normal = Artikel,
			DefaultTyp = Artikel,
			Position = Artikel,
			BArtikel = Artikel,
			// die Zeile eines Artikels (mit Artikelbezug), wie das Einfügen aus der Artikelsuche sie anlegt
			im_Labor = Artikel,
			/// <summary>
			/// Alternativ and AlternativPosition share 2; a switch cannot list an alias and its
			/// target as separate case labels, because they are the same constant.
			/// </summary>
			Alternativ = AlternativArtikel,
			AlternativPosition = AlternativArtikel,
			KommentarPosition = Freitext,
			Zwischensumme = Zwischensumme_kummulierend,
			BZwischensumme = Zwischensumme_kummulierend,
			/// <summary>
			/// Equals Schlussrechnung_Ueberschrift = 7, so it falls in InfoOrLayout.
			/// </summary>
			KommentarPositionMitAutoinkrement = Schlussrechnung_Ueberschrift,
			/// <summary>
			/// ZuAbschlagVorRechnungsBetrag (9) and ZuAbschlagAbsolut (10) count as calculation
			/// sources through their targets.
			/// </summary>
			ZuAbschlagVorRechnungsBetrag = ZuschlagAbzug_Artikel,
			ZuAbschlagAbsolut = ZuschlagAbzug_Frei,
			ZwischensummeGruppe = Zwischensumme_gruppenbezogen,
			Gruppensumme = Zwischensumme_gruppenbezogen,
			BGruppensumme = Zwischensumme_gruppenbezogen,
			/// <summary>
			/// WartungRabatMeisterbereich and ServicestundenintervallDefinitionspositionen share 12
			/// and 13, so SourcesForCalculation matches them.
			/// </summary>
			WartungRabatMeisterbereich = ZuschlagAbzug_PortoArtikel,
			ServicestundenintervallDefinitionspositionen = ZuschlagAbzug_PortoFrei,
			/// <summary>
			/// Nachlass, Leer and Infozeile alias 30, 21 and 17, which belong to none of the three
			/// arrays.
			/// </summary>
			Nachlass = Nachlass_bzw_Preisnachlass,
			Leer = Leerzeile,
			Infozeile = Info,
		}
	}
}
