/*
 * INTHardDelNoRelTT subclass whose ID enum holds the three Frist_ variants as 1 to 3; default(ID)
 * is 0, which names no member.
 */
using System;

namespace IxvoTia.OfficeKit.DataBase.DataTableTyping
{
	[Serializable]
	public sealed class TVorgangMahnungVorgehen_FixedChoice : INTHardDelNoRelTT
	{
		public enum ID
		{
			Frist_AufRechnungsdatum = 1,
			Frist_AufLetztenMahnvorgang = 2,
			Frist_AufAktuellesDatum = 3,
		}

		public TVorgangMahnungVorgehen_FixedChoice() { }
	}
}
