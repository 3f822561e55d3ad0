/*
 * Serializable sealed INTHardDelNoRelTT subclass that adds only a parameterless constructor.
 */
using System;

namespace IxvoTia.OfficeKit.DataBase.DataTableTyping
{
	[Serializable]
    public sealed class TLagerOrt_FixedChoice : INTHardDelNoRelTT
    {
		public TLagerOrt_FixedChoice() { }
    }
}
