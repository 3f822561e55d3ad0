/*
 * Serializable sealed INTHardDelNoRelTT subclass that adds only a parameterless constructor.
 */
using System;

namespace IxvoTia.OfficeKit.DataBase.DataTableTyping
{
    [Serializable]
    public sealed class TArtikelEinkauf : INTHardDelNoRelTT
    {
		public TArtikelEinkauf() { }
    }
}
