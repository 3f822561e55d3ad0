/*
 * Declares the serializable sealed table type TZahlungsverkehrKontoTyp_FixedChoice on
 * INTHardDelNoRelTT. Its nested ID enum pairs each kind with a _Template value one above it, from
 * Eigen 1 and Eigen_Template 2 to Ausland 5 and Ausland_Template 6.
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
	public sealed class TZahlungsverkehrKontoTyp_FixedChoice : INTHardDelNoRelTT
	{
		#region Nested
		public enum ID : int
		{
			Eigen = 1,
			Eigen_Template = 2,
			Fremd = 3,
			Fremd_Template = 4,
			Ausland = 5,
			Ausland_Template = 6,
		}
		#endregion //Nested
	}
}
