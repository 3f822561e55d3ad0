/*
 * Typed description of the detail table whose per-computer LastCheckDate values
 * TTableUpdateRequest.CleanOwnDetailEntries clears; it declares no members.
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
	public sealed class TTableUpdateRequestDetail : INTHardDelNoRelTT
	{
	}
}
