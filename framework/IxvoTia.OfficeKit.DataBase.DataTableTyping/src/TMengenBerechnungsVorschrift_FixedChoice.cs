using System;

namespace IxvoTia.OfficeKit.DataBase.DataTableTyping
{
    [Serializable]
    public sealed class TMengenBerechnungsVorschrift_FixedChoice : INTHardDelNoRelTT
    {
		public TMengenBerechnungsVorschrift_FixedChoice() { }

		/// <summary>
		/// Wie die Menge einer Zeile entsteht; Menge_AusPositionen ist der Vorgabewert im Artikelgrid.
		/// </summary>
		public enum ID
		{
			Menge_AusPositionen = 1,
		}
    }
}
