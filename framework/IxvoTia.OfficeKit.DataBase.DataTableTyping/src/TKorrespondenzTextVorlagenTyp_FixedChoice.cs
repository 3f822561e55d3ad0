/*
 * INTHardDelNoRelTT subclass whose ID enum holds Normal = 1 and Normal_Template = 2, the same
 * base-and-template pair as the other typ classes.
 */
using System;

namespace IxvoTia.OfficeKit.DataBase.DataTableTyping
{
	[Serializable]
	public sealed class TKorrespondenzTextVorlagenTyp_FixedChoice : INTHardDelNoRelTT
    {
		public TKorrespondenzTextVorlagenTyp_FixedChoice() { }

		public enum ID
		{
			Normal = 1,
			Normal_Template = 2,
		}
	}
}
