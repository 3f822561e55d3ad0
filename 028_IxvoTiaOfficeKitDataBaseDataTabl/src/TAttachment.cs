using System;
using System.Data.Common;
using SimmoTech.Utils.Data;
using SimmoTech.Utils.Data.Extensions;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Data.Conditions.Bool;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.OfficeKit.Data.Conditions.Functions;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Data.Transactions;
using IxvoTia.OfficeKit.Graphic.Printing;

namespace IxvoTia.OfficeKit.DataBase.DataTableTyping
{
	/// <summary>
	/// Typed description of the mail attachment table; the class adds no members.
	/// </summary>
	[Serializable]
	public sealed class TAttachment : INTHardDelNoRelTT
	{
	}
}
