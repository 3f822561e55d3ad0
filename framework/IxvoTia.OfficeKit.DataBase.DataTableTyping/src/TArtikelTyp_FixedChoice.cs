using System;

namespace IxvoTia.OfficeKit.DataBase.DataTableTyping
{
    [Serializable]
    public sealed class TArtikelTyp_FixedChoice : INTHardDelNoRelTT
    {
		public TArtikelTyp_FixedChoice() { }

		/// <summary>
		/// Article kinds; even IDs are templates, e.g. 6 is the template of 5.
		/// </summary>
		public enum ID
		{
			Artikel = 1,
			Artikel_Template = 2,
			ArtikelSetKopf = 3,
			ArtikelSetKopf_Template = 4,
			ArtikelAuswahlKopf = 5,
			ArtikelAuswahlKopf_Template = 6,
			Freitext = 7,
			Freitext_Template = 8,
			// weitere Artikelarten: ungerade IDs, die geraden bleiben den Vorlagen vorbehalten
			Leistung = 9,
			Regie_Stunden = 13,
			Regie_Normstunden = 15,
			Gruppe_geöffnet = 21,
			Info = 23,
			Textbaustein = 25,
			// andere Namen derselben Artikelart (gleiche ID)
			Einzelartikel = Artikel,
			Einzelstück = Artikel,
			Material = Artikel,
			// die Artikelkombination (ArtikelKombinationDiskret speichert 5): die Suchen finden sie, eingefügt kommt ihre Stückliste
			KombinationArtikel = ArtikelAuswahlKopf,
			Kombistück = ArtikelAuswahlKopf,
			Gruppe_geschlossen = ArtikelAuswahlKopf,
			// Kopfzeile samt Stückliste (ArtikelSetKopf); ein Freitext kommt als eine Zeile wie ein Artikel
			Text = ArtikelSetKopf,
			Regie_KM = Freitext,
		}
    }
}
