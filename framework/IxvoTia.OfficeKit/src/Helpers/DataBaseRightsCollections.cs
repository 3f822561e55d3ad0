using System.Security.AccessControl;
using System.Security.Principal;
using IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO;

namespace IxvoTia.OfficeKit.Helpers
{
    /// <summary>
    /// Die Lizenzdatei im gemeinsamen Ordner (LicenseShare/License.Blob): geschrieben von
    /// Administratoren, gelesen von jedem Benutzer.
    /// </summary>
    public sealed class LicenseShareRights : RightsCollectionBase<OFAdmin>
    {
        public LicenseShareRights()
        {
            Add(WellKnownSidType.BuiltinAdministratorsSid, FileSystemRights.FullControl);
            Add(WellKnownSidType.BuiltinUsersSid, FileSystemRights.ReadAndExecute);
        }
    }

    /// <summary>
    /// Verzeichnisse und Dateien der Datenbanken (Mandanten und Benutzerdatenbank): jeder
    /// angemeldete Benutzer muss sie lesen und ändern können (bei Access-Dateien öffnet jeder
    /// Arbeitsplatz die Datei selbst).
    /// </summary>
    public sealed class DbDataRights : RightsCollectionBase<OFAdmin>
    {
        public DbDataRights()
        {
            Add(WellKnownSidType.BuiltinAdministratorsSid, FileSystemRights.FullControl);
            Add(WellKnownSidType.AuthenticatedUserSid, FileSystemRights.Modify);
        }
    }

    /// <summary>
    /// Eine Access-Datenbankdatei: wie DbDataRights.
    /// </summary>
    public sealed class AccessDbFileRights : RightsCollectionBase<OFAdmin>
    {
        public AccessDbFileRights()
        {
            Add(WellKnownSidType.BuiltinAdministratorsSid, FileSystemRights.FullControl);
            Add(WellKnownSidType.AuthenticatedUserSid, FileSystemRights.Modify);
        }
    }

    /// <summary>
    /// Der gemeinsame Ordner aller Arbeitsplätze: jeder angemeldete Benutzer legt dort Dateien an
    /// und ändert sie.
    /// </summary>
    public sealed class CommonShareRights : RightsCollectionBase<OFAdmin>
    {
        public CommonShareRights()
        {
            Add(WellKnownSidType.BuiltinAdministratorsSid, FileSystemRights.FullControl);
            Add(WellKnownSidType.AuthenticatedUserSid, FileSystemRights.Modify);
        }
    }

    /// <summary>
    /// Die Freigabe eines Mandanten (angehängte Dateien, Vorlagen): wie der gemeinsame Ordner.
    /// </summary>
    public sealed class MandantShareRights : RightsCollectionBase<OFAdmin>
    {
        public MandantShareRights()
        {
            Add(WellKnownSidType.BuiltinAdministratorsSid, FileSystemRights.FullControl);
            Add(WellKnownSidType.AuthenticatedUserSid, FileSystemRights.Modify);
        }
    }

    /// <summary>
    /// Die Schnellinstallations-Info eines Servers: geschrieben von Administratoren, gelesen von
    /// jedem Benutzer.
    /// </summary>
    public sealed class QuickInitInfoRights : RightsCollectionBase<OFAdmin>
    {
        public QuickInitInfoRights()
        {
            Add(WellKnownSidType.BuiltinAdministratorsSid, FileSystemRights.FullControl);
            Add(WellKnownSidType.BuiltinUsersSid, FileSystemRights.ReadAndExecute);
        }
    }

    /// <summary>
    /// Das Protokoll der automatischen Sicherung: jeder Arbeitsplatz, der die Sicherung ausführt,
    /// schreibt hinein.
    /// </summary>
    public sealed class AutoBackupLogRights : RightsCollectionBase<OFAdmin>
    {
        public AutoBackupLogRights()
        {
            Add(WellKnownSidType.BuiltinAdministratorsSid, FileSystemRights.FullControl);
            Add(WellKnownSidType.AuthenticatedUserSid, FileSystemRights.Modify);
        }
    }

    /// <summary>
    /// Die Marken- und Sperrdateien der Routineprüfung einer Datenbank: jeder Arbeitsplatz legt
    /// sie an, schreibt das Ergebnis hinein und löscht die Sperre wieder.
    /// </summary>
    public sealed class DbCheckAccessInfo : AccessInfo<DbCheckAccessInfo.DbCheckRights, DbCheckAccessInfo.DbCheckRights>
    {
        public sealed class DbCheckRights : RightsCollectionBase<OFAdmin>
        {
            public DbCheckRights()
            {
                Add(WellKnownSidType.BuiltinAdministratorsSid, FileSystemRights.FullControl);
                Add(WellKnownSidType.AuthenticatedUserSid, FileSystemRights.Modify);
            }
        }
    }
}
