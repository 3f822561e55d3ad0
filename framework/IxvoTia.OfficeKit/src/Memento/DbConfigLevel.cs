namespace IxvoTia.OfficeKit.Memento
{
    using System;

    /// <summary>
    /// Ebene, auf der eine Konfiguration gelesen und geschrieben wird (ConfigAccess). Die Ebenen
    /// der Datenbank unterscheiden sich in den Schlüsseln UserID, ComputerProfileID,
    /// SecurityLevel und CompanyKeyHash; ComputerID liegt als Datei auf diesem Rechner.
    /// Die übrigen Namen sind die Ebenen, unter denen die Aufrufer sie kennen.
    /// </summary>
    [Flags]
    public enum DbConfigLevel
    {
        Global = 1,
        User = 2,
        AccessRightsLevel = 4,
        ComputerProfile = 8,
        CompanyKey = 16,
        ComputerID = 32,

        /// <summary>Auslieferungsstand für alle (Konfigurationsverteilung).</summary>
        Default = Global,
        Factory = Global,
        DefaulValues = Global,
        DesignerConfig = Global,
        /// <summary>Einstellungen des angemeldeten Benutzers.</summary>
        UserConfig = User,
        Plugin_HKCU = User,
        /// <summary>Einstellungen der Firma (des Kunden).</summary>
        Customer = CompanyKey,
        Management = CompanyKey,
        /// <summary>Briefpapier und Berichte des Druck-Managers: liest den Auslieferungsstand mit, schreibt die der Firma.</summary>
        System = CompanyKey,
    }
}
