/*
 * INTHardDelNoRelTT subclass whose ID enum pairs Normal (1) and Zusatz (3) each with a _Template
 * one higher (2 and 4).
 */
using System;

namespace IxvoTia.OfficeKit.DataBase.DataTableTyping
{
    [Serializable]
    public sealed class TKassenBuchTyp_FixedChoice : INTHardDelNoRelTT
    {
		public TKassenBuchTyp_FixedChoice() { }

		public enum ID
		{
			Normal = 1,
			Normal_Template = 2,
			Zusatz = 3,
			Zusatz_Template = 4,
		}

	}
}
