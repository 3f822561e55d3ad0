/*
 * Declares the serializable sealed table type TZahlungsverkehrVorgangTyp_FixedChoice on
 * INTHardDelNoRelTT. Its nested ID enum lists seven kinds, each on an odd value with its _Template
 * variant on the next even value, from Ueberweisung 1 and Ueberweisung_Template 2 to
 * SEPAEigenUeberweisung 13 and SEPAEigenUeberweisung_Template 14.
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
	public sealed class TZahlungsverkehrVorgangTyp_FixedChoice : INTHardDelNoRelTT
	{
		#region Nested
		public enum ID : int
		{
			Ueberweisung = 1,
			Ueberweisung_Template = 2,
			EigenUeberweisung = 3,
			EigenUeberweisung_Template = 4,
			VerrechnungsScheck = 5,
			VerrechnungsScheck_Template = 6,
			Scheckeinreicher = 7,
			Scheckeinreicher_Template = 8,
			Nachnahme = 9,
			Nachnahme_Template = 10,
			SEPAUeberweisung = 11,
			SEPAUeberweisung_Template = 12,
			SEPAEigenUeberweisung = 13,
			SEPAEigenUeberweisung_Template = 14,
		}
		#endregion //Nested
	}
}
