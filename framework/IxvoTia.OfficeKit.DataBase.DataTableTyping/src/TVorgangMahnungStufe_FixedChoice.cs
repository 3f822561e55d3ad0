/*
 * INTHardDelNoRelTT subclass whose ID enum orders five stages, from KeinMahnVorgang = 1 to
 * DritteMahnung = 5, each carrying a System.ComponentModel Description text. That text must be
 * read through reflection, since ToString returns the member name.
 */
using System;
using System.ComponentModel;

namespace IxvoTia.OfficeKit.DataBase.DataTableTyping
{
	[Serializable]
	public sealed class TVorgangMahnungStufe_FixedChoice : INTHardDelNoRelTT
	{
		public enum ID
		{
			[Description("Kein Mahnvorgang")]
			KeinMahnVorgang = 1,
			[Description("Zahlungserinnerung")]
			Zahlungserinnerung = 2,
			[Description("1. Mahnung")]
			ErsteMahnung = 3,
			[Description("2. Mahnung")]
			ZweiteMahnung = 4,
			[Description("3. Mahnung")]
			DritteMahnung = 5,
		}

		public TVorgangMahnungStufe_FixedChoice() { }
	}
}
