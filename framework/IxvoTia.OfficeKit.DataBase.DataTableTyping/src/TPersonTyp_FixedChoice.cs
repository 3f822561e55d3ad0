/*
 * INTHardDelNoRelTT subclass whose ID enum pairs each of Kunde, Lieferant, Vertreter and Eigen (1,
 * 3, 5, 7) with a _Template one higher. The roles from PrivatKunde = 9 to Mitarbeiter = 19 take
 * only odd values.
 */
using System;

namespace IxvoTia.OfficeKit.DataBase.DataTableTyping
{
    [Serializable]
    public sealed class TPersonTyp_FixedChoice : INTHardDelNoRelTT
    {
		public TPersonTyp_FixedChoice() { }

		public enum ID
		{
			Kunde = 1,
			Kunde_Template = 2,
			Lieferant = 3,
			Lieferant_Template = 4,
			Vertreter = 5,
			Vertreter_Template = 6,
			Eigen = 7,
			Eigen_Template = 8,
			// weitere Rollen: ungerade IDs, die geraden bleiben den Vorlagen vorbehalten
			PrivatKunde = 9,
			PrivatLieferant = 11,
			Geschäftskunde = 13,
			Geschäftslieferant = 15,
			Geschäftspartner = 17,
			Mitarbeiter = 19,
		}
    }
}
