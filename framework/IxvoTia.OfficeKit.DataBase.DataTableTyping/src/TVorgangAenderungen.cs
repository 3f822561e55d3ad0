/*
 * Binds AenderungenTableType to TVorgang, so the owner key and owner table name come from a
 * TVorgang instance.
 */
using System;

namespace IxvoTia.OfficeKit.DataBase.DataTableTyping
{
    [Serializable]
    public sealed class TVorgangAenderungen : AenderungenTableType<TVorgang>
    {
		public TVorgangAenderungen() { }
    }
}
