using System.Security.AccessControl;
using System.Security.Principal;
using IxvoTia.OfficeKit.Helpers;

namespace IxvoTia.OfficeKit.ImportFramework
{
    /// <summary>
    /// Rechte für den Import-Ordner (Schema.ini und die umkodierte Importdatei): jeder
    /// angemeldete Benutzer legt die Dateien an, überschreibt und löscht sie.
    /// </summary>
    public sealed class ImportIniShareAccessInfo : AccessInfo<ImportIniShareAccessInfo.ImportIniShareRights, ImportIniShareAccessInfo.ImportIniShareRights>
    {
        public sealed class ImportIniShareRights : RightsCollectionBase
        {
            public ImportIniShareRights()
            {
                Add(WellKnownSidType.BuiltinAdministratorsSid, FileSystemRights.FullControl);
                Add(WellKnownSidType.AuthenticatedUserSid, FileSystemRights.Modify);
            }
        }
    }
}
