/*
 * INTHardDelNoRelTT subclass whose ID enum holds seven groups, 1 to 7, each tagged with an
 * EnumDisplayText. Normal reuses value 1 with the same text as Neutral, so converting 1 back to a
 * name may report either Neutral or Normal.
 */
using System;
using IxvoTia.OfficeKit.Helpers;

namespace IxvoTia.OfficeKit.DataBase.DataTableTyping
{
	[Serializable]
	public sealed class TBerechnungsGruppe_FixedChoice : INTHardDelNoRelTT
	{
		public enum ID
		{
			[EnumDisplayText("Neutral")]
			Neutral = 1,
			[EnumDisplayText("Arbeitsleistung")]
			Arbeitsleistung = 2,
			[EnumDisplayText("Materialkosten")]
			Materialkosten = 3,
			[EnumDisplayText("durchlaufend")]
			DurchlaufenderPosten = 4,
			[EnumDisplayText("mit MWSt")]
			MitMWSt = 5,
			[EnumDisplayText("ohne MWSt")]
			OhneMWSt = 6,
			[EnumDisplayText("Brutto")]
			Brutto = 7,
			// anderer Name derselben Gruppe (gleiche ID)
			[EnumDisplayText("Neutral")]
			Normal = Neutral,
		}

		public TBerechnungsGruppe_FixedChoice() { }
	}
}
