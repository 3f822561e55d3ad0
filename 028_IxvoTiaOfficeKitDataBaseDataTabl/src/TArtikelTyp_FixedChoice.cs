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
		}
    }
}
