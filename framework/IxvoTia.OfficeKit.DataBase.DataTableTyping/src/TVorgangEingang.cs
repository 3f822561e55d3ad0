/*
 * Sealed INTConfDelTT table type: deleting builds its data set through
 * GetDeleteDataSet_Configured<int>.
 */
using System;

namespace IxvoTia.OfficeKit.DataBase.DataTableTyping
{
    [Serializable]
    public sealed class TVorgangEingang : INTConfDelTT
    {
		public TVorgangEingang() { }
    }
}
