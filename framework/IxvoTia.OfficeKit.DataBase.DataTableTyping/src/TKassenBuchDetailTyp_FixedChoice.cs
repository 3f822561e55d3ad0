/*
 * INTHardDelNoRelTT subclass whose ID enum lists five detail kinds, 1 to 5, from Manuell to
 * Sperreintrag, with no _Template values.
 */
using System;

namespace IxvoTia.OfficeKit.DataBase.DataTableTyping
{
    [Serializable]
    public sealed class TKassenBuchDetailTyp_FixedChoice : INTHardDelNoRelTT
    {
		public enum ID
		{
			Manuell = 1,
			Bar = 2,
			Bank = 3,
			Privat = 4,
			Sperreintrag = 5,
		}

		public TKassenBuchDetailTyp_FixedChoice() { }
    }
}
