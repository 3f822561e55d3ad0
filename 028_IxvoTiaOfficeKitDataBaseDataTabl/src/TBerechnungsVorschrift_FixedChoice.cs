using System;
using System.ComponentModel;

namespace IxvoTia.OfficeKit.DataBase.DataTableTyping
{
	[Serializable]
	public sealed class TBerechnungsVorschrift_FixedChoice : INTHardDelNoRelTT
	{
		/// <summary>
		/// DefaultValue on each member is always its ID minus one, e.g. Neutral 1 gives 0.
		/// </summary>
		public enum ID
		{
			[DefaultValue(0)]
			Neutral = 1,
			[DefaultValue(1)]
			nicht_skontierbar = 2,
			[DefaultValue(2)]
			nicht_rabattierbar = 3,
			[DefaultValue(3)]
			weder_skont_noch_rabattierbar = 4,
		}

		public TBerechnungsVorschrift_FixedChoice() { }
	}
}
