/*
 * Holds the category colors as string constants, using the same literals as the HtmlColor
 * attributes on MenuCategorys. It also adds ToolWindows and FallBack, which have no matching menu
 * category.
 */
namespace IxvoTia.Wo5.Constants
{
    /// <summary>
    /// Constant colors (given as hex values)
    /// </summary>
    public static class PluginColors
    {
        public const string MainMenu = "#792067";
        public const string Vorgang = "#E20E41";
        public const string Personen = "#E24E0E";
        public const string Artikel = "#E2C10E";
        public const string Korrespondenz = "#8EE20E";
        public const string Buchhaltung = "#1AE20E";
        public const string Zahlungsverkehr = "#0EE274";
        public const string Sonstiges = "#0EDBE2";
        public const string Schnittstellen = "#0E67E2";
        public const string Grundeinstellungen = "#270EE2";
        public const string Datenpflege = "#9B0EE2";
        public const string Administration = "#C81CA6";
        public const string Toolanbieter = "#792067";
        public const string Help = "#0F5090";
        public const string ToolWindows = "#000000";
        /// <summary>
        /// Uses the same literal as MainMenu and Toolanbieter, and Help, Konfiguration and Test
        /// likewise share one value, so a color does not map back to a single name.
        /// </summary>
        public const string FallBack = "#792067";
        public const string Konfiguration = "#0F5090";
        public const string Test = "#0F5090";
    }
}
