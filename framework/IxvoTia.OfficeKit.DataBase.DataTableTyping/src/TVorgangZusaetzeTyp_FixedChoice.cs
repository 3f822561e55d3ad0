/*
 * Declares the serializable sealed table type TVorgangZusaetzeTyp_FixedChoice on
 * INTHardDelNoRelTT, with a nested ID enum numbered 1 to 5: DruckNachParagraph13b,
 * InTagesAdressliste, InTagesEigenueberweisungsliste, BarrechnungInKassenbuch and
 * BarrechnungAutomatischBuchen.
 */
using System;
using System.Data.Common;
using SimmoTech.Utils.Data;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
namespace IxvoTia.OfficeKit.DataBase.DataTableTyping
{
	[Serializable]
	public sealed class TVorgangZusaetzeTyp_FixedChoice : INTHardDelNoRelTT
	{
		#region Nested
		public enum ID : int
		{
			
			DruckNachParagraph13b= ((int)1),
			
			InTagesAdressliste= ((int)2),
			
			InTagesEigenueberweisungsliste= ((int)3),
			
			BarrechnungInKassenbuch= ((int)4),
			
			BarrechnungAutomatischBuchen= ((int)5),
			
		}
		#endregion //Nested
	}
}
