/*
 * Serializable sealed INTHardDelNoRelTT subclass that adds nothing but a parameterless
 * constructor.
 */
using System;

namespace IxvoTia.OfficeKit.DataBase.DataTableTyping
{
    [Serializable]
    public sealed class TFahrzeugModellbezeichnung_FixedChoice : INTHardDelNoRelTT
    {
		public TFahrzeugModellbezeichnung_FixedChoice() { }
    }
}
