/*
 * INTHardDelNoRelTT subclass whose ID enum holds Vorne = 1 and Hinten = 2; default(ID) is 0, which
 * names no member.
 */
using System;

namespace IxvoTia.OfficeKit.DataBase.DataTableTyping
{
    [Serializable]
    public sealed class TReifenPosition_FixedChoice : INTHardDelNoRelTT
    {
        public TReifenPosition_FixedChoice() { }

        public enum ID
        {
            Vorne = 1,
            Hinten = 2,
        }
    }
}
