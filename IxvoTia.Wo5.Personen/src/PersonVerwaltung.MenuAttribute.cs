/*
 * Registers PersonVerwaltung in the application menu through eight MenuListedPluginExt attributes
 * and makes Wo5MasterDetailFiltered its base class; this declaration adds no members.
 */
namespace IxvoTia.Wo5.Personen
{
    using IxvoTia.OfficeKit;
    using IxvoTia.OfficeKit.GUIBase.BaseForms;
    using IxvoTia.Wo5.Constants;

    // The entries share the first two arguments, the colour and the "Adressen" value. Each varies
    // the suffix after "Allgemein+", the menu category, the caption, the ordering key and the
    // access check. For example, customer management requires the Ansehen right on
    // Adressverwaltung, choosing another own record requires Bearbeiten, and the two
    // supplier-article entries check Lieferantenverwaltung instead.
    [MenuListedPluginExt("KIT", "PersonVerwaltung", "Allgemein+Kunde", "Adressen", "Kunden", "Verwalten Sie ihre Kunden, Lieferanten und Vertreter.", "#E24E0E", MenuCategorys.Personen, "Adressen (verwalten)", "KIT0.0000", UserAccessRights.StandardScopes.Adressverwaltung, UserAccessRights.Right.Ansehen)]
    [MenuListedPluginExt("KIT", "PersonVerwaltung", "Allgemein+EigeneDaten", "Adressen", "verwalten", "Verwalten Sie ihre Kunden, Lieferanten und Vertreter.", "#E24E0E", MenuCategorys.Grundeinstellungen, "Anderen eigenen Datensatz wählen", "KIT0.0001", UserAccessRights.StandardScopes.Adressverwaltung, UserAccessRights.Right.Bearbeiten)]
    [MenuListedPluginExt("KIT", "PersonVerwaltung", "Allgemein+EigeneKonten", "Adressen", "Eigene Konten", "Verwalten Sie ihre Kunden, Lieferanten und Vertreter.", "#E24E0E", MenuCategorys.Zahlungsverkehr, "Eigene Konten (verwalten)", "KIT5.0000", UserAccessRights.StandardScopes.Adressverwaltung, UserAccessRights.Right.Teilbereiche)]
    [MenuListedPluginExt("KIT", "PersonVerwaltung", "Allgemein+FremdeKonten", "Adressen", "Fremde Konten", "Verwalten Sie ihre Kunden, Lieferanten und Vertreter.", "#E24E0E", MenuCategorys.Zahlungsverkehr, "Fremde Konten (verwalten)", "KIT5.0001", UserAccessRights.StandardScopes.Adressverwaltung, UserAccessRights.Right.Teilbereiche)]
    [MenuListedPluginExt("KIT", "PersonVerwaltung", "Allgemein+ArtikelbezugEinesKundenAusArtikel", "Adressen", "Kunden", "Schlagen Sie nach, welche Artikel ein Kunde bezogen hat.", "#E24E0E", MenuCategorys.Artikel, "Artikelbezug eines Kunden (ansehen)", "KIT4.0000", UserAccessRights.StandardScopes.Artikelverwaltung, UserAccessRights.Right.Ansehen)]
    [MenuListedPluginExt("KIT", "PersonVerwaltung", "Allgemein+ArtikelEinesLieferantenAusArtikel", "Adressen", "Lieferanten", "Schlagen Sie nach, welche Artikel von welchem Lieferanten sind.", "#E24E0E", MenuCategorys.Artikel, "Artikel eines Lieferanten (ansehen)", "KIT4.0001", UserAccessRights.StandardScopes.Lieferantenverwaltung, UserAccessRights.Right.Ansehen)]
    [MenuListedPluginExt("KIT", "PersonVerwaltung", "Allgemein+ArtikelbezugEinesKundenAusMahnung", "Adressen", "", "Verwalten Sie ihre Kunden, Lieferanten und Vertreter.", "#E24E0E", MenuCategorys.Buchhaltung, "Artikelbezug eines Kunden (ansehen)", "KIT4.0001", UserAccessRights.StandardScopes.Artikelverwaltung, UserAccessRights.Right.Ansehen)]
    [MenuListedPluginExt("KIT", "PersonVerwaltung", "Allgemein+ArtikelEinesLieferantenAusMahnung", "Adressen", "", "Verwalten Sie ihre Kunden, Lieferanten und Vertreter.", "#E24E0E", MenuCategorys.Buchhaltung, "Artikel eines Lieferanten (ansehen)", "KIT4.0002", UserAccessRights.StandardScopes.Lieferantenverwaltung, UserAccessRights.Right.Ansehen)]
    public sealed partial class PersonVerwaltung : Wo5MasterDetailFiltered
    {
    }
}
