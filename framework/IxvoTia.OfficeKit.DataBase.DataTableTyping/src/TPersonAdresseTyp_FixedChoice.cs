/*
 * INTHardDelNoRelTT subclass whose ID enum holds Lieferadresse = 1 and its Lieferadresse_Template
 * one higher, at 2.
 */
using System;

namespace IxvoTia.OfficeKit.DataBase.DataTableTyping
{
	[Serializable]
    public sealed class TPersonAdresseTyp_FixedChoice : INTHardDelNoRelTT
    {
		public TPersonAdresseTyp_FixedChoice() { }

		public enum ID
		{
			Lieferadresse = 1,
			Lieferadresse_Template = 2,
		}
	}
}
