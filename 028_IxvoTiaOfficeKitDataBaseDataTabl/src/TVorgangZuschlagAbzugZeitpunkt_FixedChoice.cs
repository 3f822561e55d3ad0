using System;
using System.Data.Common;
using SimmoTech.Utils.Data;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Data.Conditions.Bool;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.OfficeKit.Data.Conditions.Functions;
namespace IxvoTia.OfficeKit.DataBase.DataTableTyping
{
	/// <summary>
	/// Typed description of the choice table; no ID enum is declared here, so callers use raw
	/// values.
	/// </summary>
	[Serializable]
	public sealed class TVorgangZuschlagAbzugZeitpunkt_FixedChoice : INTHardDelNoRelTT
	{
	}
}
