/*
 * ID enum holds Erinnerung = 1 and MahnungErste to MahnungDritte as 2 to 4, whereas
 * TVorgangMahnungStufe_FixedChoice.ID has ErsteMahnung = 3.
 */
using System;

namespace IxvoTia.OfficeKit.DataBase.DataTableTyping
{
	[Serializable]
    public sealed class TVorgangMahnungDetail_FixedChoice : INTHardDelNoRelTT
    {
		public enum ID
		{
			Erinnerung = 1,
			MahnungErste = 2,
			MahnungZweite = 3,
			MahnungDritte = 4,
		}

		public TVorgangMahnungDetail_FixedChoice() { }
    }
}
