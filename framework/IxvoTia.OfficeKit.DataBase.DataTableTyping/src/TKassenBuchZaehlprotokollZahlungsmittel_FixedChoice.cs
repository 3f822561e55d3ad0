/*
 * Serializable sealed INTHardDelNoRelTT subclass that declares no ID enum, only a parameterless
 * constructor.
 */
using System;

namespace IxvoTia.OfficeKit.DataBase.DataTableTyping
{
    [Serializable]
    public sealed class TKassenBuchZaehlprotokollZahlungsmittel_FixedChoice : INTHardDelNoRelTT
    {
        public TKassenBuchZaehlprotokollZahlungsmittel_FixedChoice() { }
    }
}
