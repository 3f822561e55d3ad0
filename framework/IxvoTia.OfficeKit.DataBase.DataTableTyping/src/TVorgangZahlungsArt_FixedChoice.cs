/*
 * ID enum names only Bar = 2; default(ID) is 0, and neither 0 nor 1 has a name.
 */
using System;

namespace IxvoTia.OfficeKit.DataBase.DataTableTyping
{
	[Serializable]
	public sealed class TVorgangZahlungsArt_FixedChoice : INTHardDelNoRelTT
    {
		public TVorgangZahlungsArt_FixedChoice() { }

		public enum ID
		{
			Bar = 2,
		}

	}
}
