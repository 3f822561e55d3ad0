using System.Security.AccessControl;
using System.Security.Principal;
using IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO;

namespace IxvoTia.OfficeKit.Helpers
{
    /// <summary>
    /// Dateien des Programms mit Daten für alle (z.B. Konfigurations-Sicherungen, Erledigt-Marken
    /// der Konfigurationsverteilung): Administratoren dürfen alles, jeder Benutzer lesen. Angelegt
    /// werden sie unter dem Konto OFAdmin.
    /// </summary>
    public sealed class PrgDataBaseRights : RightsCollectionBase<OFAdmin>
    {
        public PrgDataBaseRights()
        {
            Add(WellKnownSidType.BuiltinAdministratorsSid, FileSystemRights.FullControl);
            Add(WellKnownSidType.BuiltinUsersSid, FileSystemRights.ReadAndExecute);
        }
    }

    /// <summary>
    /// Sperr- und Verlaufsdateien im gemeinsamen Ordner (NetworkFileLock): jeder angemeldete
    /// Benutzer muss sie anlegen, ändern und wieder löschen können.
    /// </summary>
    public sealed class HistoryRights : RightsCollectionBase<OFAdmin>
    {
        public HistoryRights()
        {
            Add(WellKnownSidType.BuiltinAdministratorsSid, FileSystemRights.FullControl);
            Add(WellKnownSidType.AuthenticatedUserSid, FileSystemRights.Modify);
        }
    }

    /// <summary>
    /// Gespeicherte Einstellungen (SettingsManager.StoreSettings2File): geschrieben von
    /// Administratoren, gelesen von jedem Benutzer.
    /// </summary>
    public sealed class StoreSetting2FileRights : RightsCollectionBase<OFAdmin>
    {
        public StoreSetting2FileRights()
        {
            Add(WellKnownSidType.BuiltinAdministratorsSid, FileSystemRights.FullControl);
            Add(WellKnownSidType.BuiltinUsersSid, FileSystemRights.Read);
        }
    }
}
