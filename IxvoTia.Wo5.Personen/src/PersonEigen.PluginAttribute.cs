/*
 * Attaches seven action entries to the PersonEigen input window through plugin attributes: six
 * plain GUI plugin entries and one menu-listed entry. It also declares a nested business class and
 * a relation name built from two table types.
 */
using IxvoTia.OfficeKit.Business.BusinessObjects;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.Wo5.Constants;

namespace IxvoTia.Wo5.Personen
{
    // The first and third entries carry identical captions and descriptions and differ only in
    // their action keys, NeuVonTemplate versus VonSichSelbst.
    [OfficeKit.Plugin.GUIPluginAttribute("KIT", "PersonEigen", "NeuVonTemplate+EigeneDaten", "Eigene Daten", "Neu", "Erstellen Sie neue Eigene Daten.", "#E24E0E")]
    [OfficeKit.Plugin.GUIPluginAttribute("KIT", "PersonEigen", "NeuAlsKopie+EigeneDaten", "Eigene Daten", "Neu als Kopie", "Erstellen Sie neue Eigene Daten als Kopie bestehender.", "#E24E0E")]
    [OfficeKit.Plugin.GUIPluginAttribute("KIT", "PersonEigen", "VonSichSelbst+EigeneDaten", "Eigene Daten", "Neu", "Erstellen Sie neue Eigene Daten.", "#E24E0E")]
    [OfficeKit.Plugin.GUIPluginAttribute("KIT", "PersonEigen", "Bearbeiten+EigeneDaten", "Eigene Daten", "bearbeiten", "Bearbeiten Sie diese Eigene Daten.", "#E24E0E")]
    [IxvoTia.Wo5.Constants.MenuListedPluginExtAttribute("KIT", "PersonEigen", "Bearbeiten+AktuelleEigeneDaten", "Eigene Daten", "bearbeiten", "Bearbeiten Sie ihre aktuellen eigenen Daten.", "#E24E0E", MenuCategorys.Grundeinstellungen, "Aktuelle Eigene Daten", "KIT0.0000", IxvoTia.OfficeKit.UserAccessRights.StandardScopes.Eigene, IxvoTia.OfficeKit.UserAccessRights.Right.Edit, "", false)]
    [OfficeKit.Plugin.GUIPluginAttribute("KIT", "PersonEigen", "Bearbeiten+AktuelleEigeneDaten_Konten", "Eigene Daten-Konten", "bearbeiten", "Bearbeiten Sie ihre eigenen Konten.", "#E24E0E")]
    [OfficeKit.Plugin.GUIPluginAttribute("KIT", "PersonEigen", "Bearbeiten+AktuelleEigeneDaten_EMail", "Eigene EMaileinstellungen", "bearbeiten", "Bearbeiten Sie ihre eigenen EMaileinstellungen.", "#E24E0E")]
    public sealed partial class PersonEigen : Wo5MaskOnlyInputWindow
    {
        // Empty subclass, so all its behaviour comes from BusinessClassBase.
        public class PersonEigenBCB : BusinessClassBase { }

        // Computed once per type from the Name of new instances of both table types, joined by an
        // underscore: names A and B give A_B.
        private static readonly string DataRelation_KontoZusaetze = new TZahlungsverkehrKonto().Name + "_" + new TZahlungsverkehrKontoZusaetze().Name;
    }
}
