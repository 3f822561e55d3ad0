/*
 * Lists the menu categories and attaches four attributes to each one: a German display text, a
 * German description, a sort rank and a hex color. Each member's numeric value comes from where it
 * is declared, while the Sort attribute holds a separate display rank, so the two orders differ.
 * The color literals repeat those in PluginColors, but they are plain strings, so editing one
 * place leaves the other unchanged.
 */
using System.ComponentModel;
using IxvoTia.OfficeKit.Helpers;

namespace IxvoTia.Wo5.Constants
{
    /// <summary>
    /// Each Sort rank from 1 to 16 is used exactly once, so a new member needs a rank that is not
    /// already taken. No member has an explicit value, so inserting one mid-list shifts the number
    /// of every member after it.
    /// </summary>
    public enum MenuCategorys
    {
        [EnumDisplayText("Schaltzentrale")]
        [Description("Hauptmenü")]
        [Sort(1)]
        [HtmlColor("#792067")]
        MainMenu,

        [EnumDisplayText("Auftrag")]
        [Description("Angebot, Rechnung ...")]
        [Sort(2)]
        [HtmlColor("#E20E41")]
        Vorgang,

        [EnumDisplayText("Artikel")]
        [Description("Artikel, Artikelsets ...")]
        [Sort(4)]
        [HtmlColor("#E2C10E")]
        Artikel,

        [EnumDisplayText("Buchhaltung")]
        [Description("offene Laden-Kassenbücher, Inventurliste, Auswertungen")]
        [Sort(6)]
        [HtmlColor("#1AE20E")]
        Buchhaltung,

        [EnumDisplayText("Grundeinstellungen")]
        [Description("Grundeinstellungen")]
        [Sort(10)]
        [HtmlColor("#270EE2")]
        Grundeinstellungen,

        [EnumDisplayText("Hilfe")]
        [Description("Hilfe")]
        [Sort(12)]
        [HtmlColor("#0F5090")]
        Help,

        [EnumDisplayText("Schriftverkehr")]
        [Description("Brief, Fax, EMail ...")]
        [Sort(5)]
        [HtmlColor("#8EE20E")]
        Korrespondenz,

        /// <summary>
        /// This member is declared eighth, so its numeric value is 7, yet Sort 3 places it after
        /// Vorgang and before Artikel.
        /// </summary>
        [EnumDisplayText("Adressen")]
        [Description("Kunden, Lieferanten, Vertreter ...")]
        [Sort(3)]
        [HtmlColor("#E24E0E")]
        Personen,

        [EnumDisplayText("Schnittstellen")]
        [Description("DataNorm, Gaeb, Exportformate ...")]
        [Sort(9)]
        [HtmlColor("#0E67E2")]
        Schnittstellen,

        [EnumDisplayText("Sonstiges")]
        [Description("Freie Berechnungsliste, Etikettendruck ...")]
        [Sort(8)]
        [HtmlColor("#0EDBE2")]
        Sonstiges,

        [EnumDisplayText("Tools")]
        [Description("Tools von Fremdherstellern")]
        [Sort(11)]
        [HtmlColor("#792067")]
        Toolanbieter,

        [EnumDisplayText("Zahlungsverkehr")]
        [Description("Überweisung, Verrechnungsscheck ...")]
        [Sort(7)]
        [HtmlColor("#0EE274")]
        Zahlungsverkehr,

        [EnumDisplayText("Datenpflege")]
        [Description("Datensicherung und Pflege")]
        [Sort(13)]
        [HtmlColor("#9B0EE2")]
        Datenpflege,

        [EnumDisplayText("Administration")]
        [Description("Zur Administration durch einen Administrator")]
        [Sort(14)]
        [HtmlColor("#C81CA6")]
        Administration,

        [EnumDisplayText("Konfiguration")]
        [Description("Nur zur internen Nutzung zur Konfiguration")]
        [Sort(15)]
        [HtmlColor("#0F5090")]
        Konfiguration,

        [EnumDisplayText("Test")]
        [Description("Nur zur internen Nutzung als Test")]
        [Sort(16)]
        [HtmlColor("#0F5090")]
        Test
    }
}
