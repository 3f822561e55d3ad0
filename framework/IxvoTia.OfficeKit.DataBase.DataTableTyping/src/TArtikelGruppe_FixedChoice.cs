using System;

namespace IxvoTia.OfficeKit.DataBase.DataTableTyping
{
    /// <summary>
    /// Article group choice list; the user adds groups, only the two fixed ones below are
    /// named in code.
    /// </summary>
    [Serializable]
    public sealed class TArtikelGruppe_FixedChoice : INTHardDelNoRelTT
    {
		public TArtikelGruppe_FixedChoice() { }

		/// <summary>
		/// Feste Gruppen: Standard für neue Zeilen, Detail für Detailzeilen.
		/// </summary>
		public enum ID
		{
			Standard = 1,
			Detail = 2,
		}
    }
}
