using IxvoTia.OfficeKit.Config;
using IxvoTia.OfficeKit.Helpers;

namespace IxvoTia.Wo5.PrintManager
{
    #region Classes

    /// <summary>
    /// Indirekt verwendete Konfiguration
    /// </summary>
    public sealed class IndirectUsedConfig : UsedConfigAttribute
    {
        #region Constructors

        /// <summary>
        /// Deklariert die für den Berichts Typ verwendete Konfigurations Sektion
        /// </summary>
        /// <param name="Typ">Auszugebender Berichts Typ</param>
        internal IndirectUsedConfig(BerichtsTypen Typ) : base((string)EnumProperties<BerichtsTypen>.GetDefaultValue(Typ))
        {
        }

        #endregion Constructors
    }

    #endregion Classes
}
