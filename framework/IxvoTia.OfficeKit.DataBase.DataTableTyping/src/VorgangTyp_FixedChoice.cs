using System;

namespace IxvoTia.OfficeKit.DataBase.DataTableTyping
{
	/// <summary>
	/// Vorgangsarten unter den Namen, mit denen sie in Abfragen auf VorgangTyp_FixedChoiceID
	/// verglichen werden; jeder Wert ist die ID aus TVorgangTyp_FixedChoice.ID. Ohne Zusatz ist
	/// die Bruttoform gemeint, "Netto..." die Nettoform.
	/// </summary>
	public enum VorgangTyp_FixedChoice
	{
		Lieferschein = TVorgangTyp_FixedChoice.ID.Lieferschein,
		Auftragsbestaetigung = TVorgangTyp_FixedChoice.ID.Auftragsbestätigung_netto,
		Bestellung = TVorgangTyp_FixedChoice.ID.Bestellung_netto,
		Bestelleingang = TVorgangTyp_FixedChoice.ID.Bestelleingang,
		NettoRechnung = TVorgangTyp_FixedChoice.ID.Rechnung_netto,
		Rechnung = TVorgangTyp_FixedChoice.ID.Rechnung,
		Schlussrechnung = TVorgangTyp_FixedChoice.ID.Schlussrechnung_netto,
		Abschlussrechnung = TVorgangTyp_FixedChoice.ID.Schlussrechnung_brutto,
		Abschlagsrechnung = TVorgangTyp_FixedChoice.ID.Abschlagsrechnung,
		Teilrechnung = TVorgangTyp_FixedChoice.ID.Teilrechnung,
		Zwischenrechnung = TVorgangTyp_FixedChoice.ID.Zwischenrechnung,
		Gutschrift = TVorgangTyp_FixedChoice.ID.Gutschrift,
		Gutschriftsanzeige = TVorgangTyp_FixedChoice.ID.Gutschriftsanzeige,
		NettoSammelrechnung = TVorgangTyp_FixedChoice.ID.NettoSammelrechnung,
		Sammelrechnung = TVorgangTyp_FixedChoice.ID.Sammelrechnung,
		RECHNUNG = Rechnung,
		ABO_RECHNUNG = TVorgangTyp_FixedChoice.ID.Rechnung_brutto_ABO,
		LIEFERSCHEIN = Lieferschein,
	}
}
