using System.Security.AccessControl;
using System.Security.Principal;
using IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO;

namespace IxvoTia.OfficeKit.Helpers
{
    /// <summary>
    /// Der Logging-Ordner (Fehlerprotokolle, Screenshots, gesicherte Konfigurationen): jeder
    /// angemeldete Benutzer schreibt dort seine Einträge.
    /// </summary>
    public sealed class LoggingRights : RightsCollectionBase<OFAdmin>
    {
        public LoggingRights()
        {
            Add(WellKnownSidType.BuiltinAdministratorsSid, FileSystemRights.FullControl);
            Add(WellKnownSidType.AuthenticatedUserSid, FileSystemRights.Modify);
        }
    }

    /// <summary>
    /// Dateien und Ordner im Logging-Ordner.
    /// </summary>
    public sealed class LoggingAccessInfo : AccessInfo<LoggingRights, LoggingRights>
    {
    }
}
