/*
 * INTHardDelNoRelTT subclass whose ID enum gives Set and Auswahl odd values, each followed by its
 * _Template one higher.
 */
using System;

namespace IxvoTia.OfficeKit.DataBase.DataTableTyping
{
    [Serializable]
    public sealed class TArtikelSetTyp_FixedChoice : INTHardDelNoRelTT
    {
		public TArtikelSetTyp_FixedChoice() { }

		public enum ID
		{
			Set = 1,
			Set_Template = 2,
			Auswahl = 3,
			Auswahl_Template = 4,
		}
    }
}
