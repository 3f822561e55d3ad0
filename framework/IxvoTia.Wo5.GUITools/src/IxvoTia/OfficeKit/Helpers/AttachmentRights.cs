using System.Security.AccessControl;
using System.Security.Principal;
using IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO;

namespace IxvoTia.OfficeKit.Helpers
{
    /// <summary>
    /// Ordner der verknüpften Dateien im gemeinsamen Ablageordner: jeder angemeldete Benutzer legt
    /// Dateien an, benennt sie um und löscht sie; Administratoren dürfen alles. Angelegt werden
    /// die Ordner unter dem Konto OFAdmin.
    /// </summary>
    public sealed class AttachedFilesRights : RightsCollectionBase<OFAdmin>
    {
        public AttachedFilesRights()
        {
            Add(WellKnownSidType.BuiltinAdministratorsSid, FileSystemRights.FullControl);
            Add(WellKnownSidType.AuthenticatedUserSid, FileSystemRights.Modify);
        }
    }

    /// <summary>
    /// Temporärer Ordner, in den eine Anlage zum Öffnen kopiert wird: der Benutzer, der sie öffnet,
    /// muss die Kopie ändern und wieder löschen können.
    /// </summary>
    public sealed class OpenAttachmentTempDirRights : RightsCollectionBase
    {
        public OpenAttachmentTempDirRights()
        {
            Add(WellKnownSidType.BuiltinAdministratorsSid, FileSystemRights.FullControl);
            Add(WellKnownSidType.AuthenticatedUserSid, FileSystemRights.Modify);
        }
    }
}
