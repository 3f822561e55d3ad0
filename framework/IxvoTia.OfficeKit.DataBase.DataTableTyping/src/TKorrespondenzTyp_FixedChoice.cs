/*
 * INTHardDelNoRelTT subclass whose ID enum gives Brief, Fax, Kurzbrief and EMail the odd values 1
 * to 7, each followed by its _Template at the next even number.
 */
using System;

namespace IxvoTia.OfficeKit.DataBase.DataTableTyping
{
	[Serializable]
    public sealed class TKorrespondenzTyp_FixedChoice : INTHardDelNoRelTT
    {
		public TKorrespondenzTyp_FixedChoice() { }

		public enum ID
		{
			Brief = 1,
			Brief_Template = 2,
			Fax = 3,
			Fax_Template = 4,
			Kurzbrief = 5,
			Kurzbrief_Template = 6,
			EMail = 7,
			EMail_Template = 8,
		}
	}
}
