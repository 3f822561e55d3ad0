/*
 * Declares TVorgangEingangZusaetze, a serializable sealed class on INTHardDelNoRelTT that adds no
 * members of its own.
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
	public sealed class TVorgangEingangZusaetze : INTHardDelNoRelTT
	{
	}
}
