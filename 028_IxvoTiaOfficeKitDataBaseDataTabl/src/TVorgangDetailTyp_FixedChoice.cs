using System;

namespace IxvoTia.OfficeKit.DataBase.DataTableTyping
{
    [Serializable]
    public sealed class TVorgangDetailTyp_FixedChoice : INTHardDelNoRelTT
    {
		/// <summary>
		/// Line kinds whose amounts feed into the calculation.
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
		/// Line kinds that hold subtotals computed from the source lines.
		/// </summary>
		public static ID[] ResultsInCalculation = new ID[]
		{
			ID.Zwischensumme_gruppenbezogen,
			ID.Zwischensumme_kummulierend
		};

		/// <summary>
		/// Line kinds for text or layout only; they carry no amounts here.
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
		/// Line kinds; every value is listed in at most one of the three arrays above.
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
		}
	}
}
