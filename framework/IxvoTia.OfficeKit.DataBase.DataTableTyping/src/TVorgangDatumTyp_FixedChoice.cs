using System;

namespace IxvoTia.OfficeKit.DataBase.DataTableTyping
{
    [Serializable]
    public sealed class TVorgangDatumTyp_FixedChoice : INTHardDelNoRelTT
    {
		public TVorgangDatumTyp_FixedChoice() { }

		/// <summary>
		/// Date kinds per document; no template variants, IDs are stored.
		/// </summary>
		public enum ID
		{
			Bestell_Datum = 1,
			Rechnungs_Datum = 2,
			Liefer_Datum = 3,
			Buchungs_Datum = 4,
			Storno_Datum = 5,
			// The booking date of the open items (022 GetBuchungsDatumRow); the sales lists read it as Buchungs_Datum.
			MahnungDatum = Buchungs_Datum,
		}
	}
}
