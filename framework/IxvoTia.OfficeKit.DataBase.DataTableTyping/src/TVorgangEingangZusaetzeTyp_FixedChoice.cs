/*
 * Declares the serializable sealed table type TVorgangEingangZusaetzeTyp_FixedChoice on
 * INTHardDelNoRelTT, whose nested ID enum holds a single value, BestandAutomatischBuchen = 1.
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
	public sealed class TVorgangEingangZusaetzeTyp_FixedChoice : INTHardDelNoRelTT
	{
		#region Nested
		public enum ID : int
		{
			
			BestandAutomatischBuchen= ((int)1),
			
		}
		#endregion //Nested
	}
}
