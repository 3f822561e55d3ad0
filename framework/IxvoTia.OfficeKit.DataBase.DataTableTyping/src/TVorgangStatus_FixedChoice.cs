using System;

namespace IxvoTia.OfficeKit.DataBase.DataTableTyping
{
	[Serializable]
	public sealed class TVorgangStatus_FixedChoice : INTHardDelNoRelTT
    {
		public TVorgangStatus_FixedChoice() { }

		/// <summary>
		/// Document states; stored IDs, so existing numbers must not change.
		/// </summary>
		public enum ID
		{
			keinStatus = 1,
			wartend = 2,
			bestellt = 3,
			fertig = 4,
			gebucht = 5,
			storniert = 6,
			Abgeschlossen = 7,
			aktiv = 8,
			ZahlungskulanzGewährt = 10,
			Gelöscht = 11,
			// anderer Name von gebucht: die offenen Posten (022) buchen eine Zahlung mit bezahlt und zeigen sie als gebucht an, wenn
			// der Status 5 ist (ihr Häkchen „gebucht“ schreibt den Status beim Übernehmen zurück)
			bezahlt = gebucht,
		}
	}
}
