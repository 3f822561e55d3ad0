/*
 * INTHardDelNoRelTT subclass whose ID enum holds the pair Normal = 1 and Normal_Template = 2, with
 * base and template adjacent.
 */
using System;

namespace IxvoTia.OfficeKit.DataBase.DataTableTyping
{
	[Serializable]
    public sealed class TFreieBerechnungsListeTyp_FixedChoice : INTHardDelNoRelTT
    {
		public TFreieBerechnungsListeTyp_FixedChoice() { }

		public enum ID
		{
			Normal = 1,
			Normal_Template = 2,
		}
    }
}
