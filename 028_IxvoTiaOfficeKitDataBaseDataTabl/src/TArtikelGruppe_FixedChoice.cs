using System;

namespace IxvoTia.OfficeKit.DataBase.DataTableTyping
{
    /// <summary>
    /// Article group choice list; no fixed IDs are defined in code.
    /// </summary>
    [Serializable]
    public sealed class TArtikelGruppe_FixedChoice : INTHardDelNoRelTT
    {
		public TArtikelGruppe_FixedChoice() { }
    }
}
