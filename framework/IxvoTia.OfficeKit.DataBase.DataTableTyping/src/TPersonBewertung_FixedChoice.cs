/*
 * Declares the serializable sealed table type TPersonBewertung_FixedChoice on INTHardDelNoRelTT,
 * with a nested ID enum: Normal 1, Auffällig 2, Gesperrt 3.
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
	public sealed class TPersonBewertung_FixedChoice : INTHardDelNoRelTT
	{
		#region Nested
		public enum ID : int
		{
			
			Normal= ((int)1),
			
			Auffällig= ((int)2),
			
			Gesperrt= ((int)3),
			
		}
		#endregion //Nested
	}
}
