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
			// andere Namen derselben Vorschrift (gleiche ID): MitMWStAbzug ohne Einschränkung,
			// KeinSkonto nicht skontierbar, KeinMWStAbzug kein prozentualer Abzug, KeinMWSt beides
			[DefaultValue(0)]
			MitMWStAbzug = Neutral,
			[DefaultValue(1)]
			KeinSkonto = nicht_skontierbar,
			[DefaultValue(2)]
			KeinMWStAbzug = nicht_rabattierbar,
			[DefaultValue(3)]
			KeinMWSt = weder_skont_noch_rabattierbar,
		}

		public TBerechnungsVorschrift_FixedChoice() { }
	}
}
