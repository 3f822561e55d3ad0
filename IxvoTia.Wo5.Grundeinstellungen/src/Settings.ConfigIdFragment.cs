/*
 * Holds two separate pieces: part of the Settings window class, which declares a private delegate
 * returning KitDialogResult and a private enum of three work modes, and a static class of string
 * constants naming configuration groups. Any lookup sees the constants' string values, not their
 * field names.
 */
using System.Windows.Forms;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.GUIBase.BaseForms;

namespace IxvoTia.Wo5.Grundeinstellungen
{
    /// <summary>
    ///     Das Grundeinstellungen Service Plugin zum Bearbeiten von werten für Dropdowns
    /// </summary>
    public sealed partial class Settings : Wo5MaskOnlyInputWindow
    {
        #region Private Delegates

        // ReSharper disable once InconsistentNaming
        private delegate KitDialogResult OpenModalDelegate();

        #endregion Private Delegates

        #region Private Enums

        /// <summary>
        /// The three modes an entry edit can be in: creating, changing or removing. With no
        /// explicit values, New is 0, Edit is 1 and Delete is 2.
        /// </summary>
        private enum WorkMode
        {
            New,

            Edit,

            Delete
        }

        #endregion Private Enums
    }

    /// <summary>
    ///     Konfigidentifizierer für die Controllerpart
    /// </summary>
    public static class ConfigIdFragment
    {
        #region Public Fields

        /// <summary>
        /// These fields are const, so the C# compiler copies each value into every assembly that
        /// reads it; changing a value means rebuilding those callers as well.
        /// </summary>
        public const string Alle = "Alle";

        public const string Vorgang_Typ = "Vorgang_Typ";

        public const string Vorgang_Bestellart = "Vorgang_Bestellart";

        public const string Vorgang_Fusstext = "Vorgang_Fusstext";

        public const string Vorgang_Kopftext = "Vorgang_Kopftext";

        public const string Vorgang_Vorgangsnummern = "Vorgang_Vorgangsnummern";

        public const string Vorgang_Skonto = "Vorgang_Skonto";

        public const string Vorgang_Versandart = "Vorgang_Versandart";

        public const string Vorgang_Zahlungsart = "Vorgang_Zahlungsart";

        public const string Vorgang_Zahlungsziel = "Vorgang_Zahlungsziel";

        public const string Vorgang_ZuschlagAbzugVRB = "Vorgang_ZuschlagAbzugVRB";

        public const string Vorgang_ZuschlagAbzugNRB = "Vorgang_ZuschlagAbzugNRB";

        public const string Vorgang_Waehrung = "Vorgang_Waehrung";

        /// <summary>
        /// This is the only entry whose value differs from its field name. The key is
        /// "Vorgang_EingangRG", so renaming the field keeps the key, while editing the string
        /// changes it.
        /// </summary>
        public const string Vorgang_EingangRechnungsGegenstand = "Vorgang_EingangRG";

        public const string Vorgang_EingangKonto = "Vorgang_EingangKonto";

        public const string Artikel_Einheit = "Artikel_Einheit";

        public const string Artikel_Gruppen = "Artikel_Gruppen";

        public const string Artikel_Lagerort = "Artikel_Lagerort";

        public const string Artikel_MWSt = "Artikel_MWSt";

        public const string Artikel_Preisgruppen = "Artikel_Preisgruppen";

        public const string Fahrzeug_Hersteller = "Fahrzeug_Hersteller";

        public const string Fahrzeug_Modellbezeichnung = "Fahrzeug_Modellbezeichnung";

        public const string Reifen_Hersteller = "Reifen_Hersteller";

        public const string Reifen_Typ = "Reifen_Typ";

        public const string Kassenbuch_Verwendungszweck = "Kassenbuch_Verwendungszweck";

        public const string Kassenbuch_Konto = "Kassenbuch_Konto";

        public const string Person_Anrede = "Person_Anrede";

        public const string Person_Gruppen = "Person_Gruppen";

        public const string Person_Land = "Person_Land";

        public const string Person_Kundennummern = "Person_Kundennummern";

        public const string Person_Titel = "Person_Titel";

        /// <summary>
        /// This entry and Sucheinstellungen have no area prefix, unlike the groups above.
        /// </summary>
        public const string Netzwerk = "Netzwerk";

        public const string Sucheinstellungen = "Sucheinstellungen";

        #endregion Public Fields
    }
}
