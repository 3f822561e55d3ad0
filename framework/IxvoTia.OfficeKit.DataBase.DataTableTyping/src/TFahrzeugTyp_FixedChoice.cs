/*
 * INTHardDelNoRelTT subclass whose ID enum holds Auto = 1 and its counterpart Auto_Template = 2.
 */
using System;

namespace IxvoTia.OfficeKit.DataBase.DataTableTyping
{
    [Serializable]
    public sealed class TFahrzeugTyp_FixedChoice : INTHardDelNoRelTT
    {
		public TFahrzeugTyp_FixedChoice() { }

		public enum ID
		{
			Auto = 1,
			Auto_Template = 2,
		}
    }
}
