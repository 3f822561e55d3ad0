/*
 * Defines the ID enum and classifies raw integer type values as netto, brutto, neutral or
 * template. The _InclTemplates helpers map an even value to the odd value one below it and then
 * apply the plain test. Values from 35 upward, and any int outside the enum, are neither netto,
 * brutto nor neutral.
 */
using System;

namespace IxvoTia.OfficeKit.DataBase.DataTableTyping
{
    [Serializable]
    public sealed class TVorgangTyp_FixedChoice : INTHardDelNoRelTT
    {
		/// <summary>
		/// IsTemplate and the _InclTemplates helpers rely on the layout from 1 to 34, where each
		/// _Template equals its base plus one; renumbering any pair changes their answers.
		/// </summary>
		public enum ID
		{
			Lieferschein = 1,
			Lieferschein_Template = 2,
			Angebot_netto = 3,
			Angebot_netto_Template = 4,
			Angebot_brutto = 5,
			Angebot_brutto_Template = 6,
			Auftragsbestätigung_netto = 7,
			Auftragsbestätigung_netto_Template = 8,
			Auftragsbestätigung_brutto = 9,
			Auftragsbestätigung_brutto_Template = 10,
			Rechnung_netto = 11,
			Rechnung_netto_Template = 12,
			Rechnung_brutto = 13,
			Rechnung_brutto_Template = 14,
			Korrekturrechnung_netto = 15,
			Korrekturrechnung_netto_Template = 16,
			Korrekturrechnung_brutto = 17,
			Korrekturrechnung_brutto_Template = 18,
			Bestellung_netto = 19,
			Bestellung_netto_Template = 20,
			Bestellung_brutto = 21,
			Bestellung_brutto_Template = 22,
			Kostenschätzung_netto = 23,
			Kostenschätzung_netto_Template = 24,
			Kostenschätzung_brutto = 25,
			Kostenschätzung_brutto_Template = 26,
			Schlussrechnung_netto = 27,
			Schlussrechnung_netto_Template = 28,
			Schlussrechnung_brutto = 29,
			Schlussrechnung_brutto_Template = 30,
			Rechnung_netto_ABO = 31,
			Rechnung_netto_ABO_Template = 32,
			Rechnung_brutto_ABO = 33,
			Rechnung_brutto_ABO_Template = 34,
			// weitere Vorgangsarten: ungerade IDs, die geraden bleiben den Vorlagen vorbehalten
			Mahnung = 35,
			MahnungKorrektur = 37,
			RechnungKorrekturKV = 39,
			MahnungKorrekturKV = 41,
			Gutschrift = 43,
			KorrekturGutschrift = 45,
			Sonstiges = 47,
			Bestelleingang = 49,
			Gutschriftsanzeige = 51,
			Abschlagsrechnung = 53,
			Teilrechnung = 55,
			Zwischenrechnung = 57,
			NettoSammelrechnung = 59,
			Sammelrechnung = 61,
			Angebot_ManAbschlag = 63,
			Abnahme_Abschlag = 65,
			EndAbrechnung_Abschlag = 67,
			Leistungsverzeichnis_Abschlag = 69,
			VerkaufsVorgang_Abschlag = 71,
			// andere Namen derselben Vorgangsart (gleiche ID); ohne Zusatz ist die Bruttoform gemeint
			Rechnung = Rechnung_brutto,
			/// <summary>
			/// Like Rechnung (13), RechnungKorrektur and KorrekturRechnung equal 17, so IsBrutto is
			/// true for them, and they cannot be added as extra case labels.
			/// </summary>
			RechnungKorrektur = Korrekturrechnung_brutto,
			KorrekturRechnung = Korrekturrechnung_brutto,
			Rechnung_Abschlag = Abschlagsrechnung,
		}

		/// <summary>
		/// True only for the eight netto base values 3, 7, 11, 15, 19, 23, 27 and 31. Templates,
		/// Lieferschein (1), values from 35 upward and unknown ints give false.
		/// </summary>
		public static bool IsNetto(int VorgangTyp)
		{
			switch (VorgangTyp)
			{
				case (int)ID.Angebot_netto:
				case (int)ID.Auftragsbestätigung_netto:
				case (int)ID.Rechnung_netto:
				case (int)ID.Korrekturrechnung_netto:
				case (int)ID.Bestellung_netto:
				case (int)ID.Kostenschätzung_netto:
				case (int)ID.Schlussrechnung_netto:
				case (int)ID.Rechnung_netto_ABO:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// True only for the brutto base values 5, 9, 13, 17, 21, 25, 29 and 33. For example, 13
		/// gives true while its template 14 gives false, since templates need
		/// IsBruttoInclTemplates.
		/// </summary>
		public static bool IsBrutto(int VorgangTyp)
		{
			switch (VorgangTyp)
			{
				case (int)ID.Angebot_brutto:
				case (int)ID.Auftragsbestätigung_brutto:
				case (int)ID.Rechnung_brutto:
				case (int)ID.Korrekturrechnung_brutto:
				case (int)ID.Bestellung_brutto:
				case (int)ID.Kostenschätzung_brutto:
				case (int)ID.Schlussrechnung_brutto:
				case (int)ID.Rechnung_brutto_ABO:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Example: 12 is even, so IsNetto(11) is tested and returns true, while 11 is odd and is
		/// tested as it is. 0 also counts as a template and checks IsNetto(-1), which is false.
		/// </summary>
		public static bool IsNettoInclTemplates(int VorgangTyp)
		{
			if (IsTemplate(VorgangTyp))
			{
				return IsNetto(VorgangTyp - 1);
			}
			return IsNetto(VorgangTyp);
		}

		/// <summary>
		/// Uses the same even-to-odd mapping as IsNettoInclTemplates: 14 checks 13 and returns
		/// true, and 34 checks 33 and returns true.
		/// </summary>
		public static bool IsBruttoInclTemplates(int VorgangTyp)
		{
			if (IsTemplate(VorgangTyp))
			{
				return IsBrutto(VorgangTyp - 1);
			}
			return IsBrutto(VorgangTyp);
		}

		/// <summary>
		/// Shifting right and then left clears the lowest bit, so the value is unchanged only when
		/// it is even; shifts bind tighter than ==. 4 stays 4 and gives true, while 5 becomes 4 and
		/// gives false. 0, negative evens and evens with no member, such as 36, also give true.
		/// </summary>
		public static bool IsTemplate(int VorgangTyp)
		{
			return VorgangTyp >> 1 << 1 == VorgangTyp;
		}

		/// <summary>
		/// Only Lieferschein (1) is neutral; among the base values 1 to 33, it is the one that both
		/// IsNetto and IsBrutto reject.
		/// </summary>
		public static bool IsNeutral(int VorgangTyp)
		{
			return VorgangTyp == (int)ID.Lieferschein;
		}

		/// <summary>
		/// 2 (Lieferschein_Template) maps to 1 and gives true, and 1 itself gives true; every other
		/// value gives false.
		/// </summary>
		public static bool IsNeutralInclTemplates(int VorgangTyp)
		{
			if (IsTemplate(VorgangTyp))
			{
				return IsNeutral(VorgangTyp - 1);
			}
			return IsNeutral(VorgangTyp);
		}

		public TVorgangTyp_FixedChoice() { }
	}
}
