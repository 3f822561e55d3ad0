/*
 * INTHardDelNoRelTT subclass whose ID enum numbers Sommer, Winter and Ganzjahr as 1, 2 and 3; here
 * 2 is a plain value, not a template.
 */
using System;

namespace IxvoTia.OfficeKit.DataBase.DataTableTyping
{
    [Serializable]
    public sealed class TReifenEinsatzart_FixedChoice : INTHardDelNoRelTT
    {
        public TReifenEinsatzart_FixedChoice() { }

        public enum ID
        {
            Sommer = 1,
            Winter = 2,
            Ganzjahr = 3,
        }
    }
}
