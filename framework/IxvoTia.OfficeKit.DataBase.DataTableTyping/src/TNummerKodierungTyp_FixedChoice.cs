/*
 * INTHardDelNoRelTT subclass whose ID enum has three members (datumskodiert 1, fortlaufend 2,
 * fortlaufendMitMonat 3) and no template pairs.
 */
using System;

namespace IxvoTia.OfficeKit.DataBase.DataTableTyping
{
	[Serializable]
    public sealed class TNummerKodierungTyp_FixedChoice : INTHardDelNoRelTT
    {
		public TNummerKodierungTyp_FixedChoice() { }

		public enum ID
		{
			datumskodiert = 1,
			fortlaufend = 2,
			fortlaufendMitMonat = 3,
		}
	}
}
