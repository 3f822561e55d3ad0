/*
 * INTHardDelNoRelTT subclass whose ID enum numbers the four operators Mal, Geteilt, Minus and Plus
 * as 1 to 4, in that order.
 */
using System;

namespace IxvoTia.OfficeKit.DataBase.DataTableTyping
{
	[Serializable]
    public sealed class TFreieBerechnungsListeOperator_FixedChoice : INTHardDelNoRelTT
    {
		public TFreieBerechnungsListeOperator_FixedChoice() { }

		public enum ID
		{
			Mal = 1,
			Geteilt = 2,
			Minus = 3,
			Plus = 4,
		}
    }
}
