/*
 * Declares the serializable sealed table type TJobDescription on INTConfDelTT, with a nested Type
 * enum whose only value, ABO_Rechnung, is 1.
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
	public sealed class TJobDescription : INTConfDelTT
	{
		#region Nested
		public enum Type : int
		{
			ABO_Rechnung= ((int)1),
		}
		#endregion //Nested
	}
}
