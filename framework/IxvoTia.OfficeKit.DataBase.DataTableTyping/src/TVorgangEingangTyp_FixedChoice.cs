/*
 * INTHardDelNoRelTT subclass whose ID enum follows the base-then-_Template pattern: Standard is 1
 * and 2, ERechnung is 3 and 4.
 */
using System;

namespace IxvoTia.OfficeKit.DataBase.DataTableTyping
{
    [Serializable]
    public sealed class TVorgangEingangTyp_FixedChoice : INTHardDelNoRelTT
    {
		public enum ID
		{
			Standard = 1,
			Standard_Template = 2,
			ERechnung = 3,
			ERechnung_Template = 4
		}

		public TVorgangEingangTyp_FixedChoice() { }
	}
}
