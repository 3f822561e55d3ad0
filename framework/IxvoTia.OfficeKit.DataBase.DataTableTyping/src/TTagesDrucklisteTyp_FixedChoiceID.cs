/*
 * INTHardDelNoRelTT subclass whose ID enum has two members, Adresse = 1 and Eigenüberweisung = 2,
 * with no _Template pairing.
 */
using System;

namespace IxvoTia.OfficeKit.DataBase.DataTableTyping
{
    [Serializable]
    public sealed class TTagesDrucklisteTyp_FixedChoiceID : INTHardDelNoRelTT
    {
		public TTagesDrucklisteTyp_FixedChoiceID() { }

		public enum ID
		{
			Adresse = 1,
			Eigenüberweisung = 2,
		}
	}
}
