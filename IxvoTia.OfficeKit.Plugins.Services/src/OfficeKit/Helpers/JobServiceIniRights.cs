using System.Security.AccessControl;
using System.Security.Principal;
using IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO;

namespace IxvoTia.OfficeKit.Helpers
{
    /// <summary>
    /// Die Statusdatei der Job-Services (JobService\Status.ini im gemeinsamen Ordner): jeder
    /// angemeldete Benutzer, auf dessen Rechner die Jobs laufen, schreibt sie.
    /// </summary>
    public sealed class JobServiceIniRights : RightsCollectionBase<OFAdmin>
    {
        public JobServiceIniRights()
        {
            Add(WellKnownSidType.BuiltinAdministratorsSid, FileSystemRights.FullControl);
            Add(WellKnownSidType.AuthenticatedUserSid, FileSystemRights.Modify);
        }
    }
}
