using System.Security.AccessControl;
using System.Security.Principal;

namespace IxvoTia.OfficeKit.Helpers
{
    /// <summary>
    /// Rechte für die Wörterbücher im gemeinsamen Ordner Spelling (NHunspellInfo): jeder angemeldete
    /// Benutzer liest sie und pflegt sie (Wörterbuchpflege, user.dic).
    /// </summary>
    public sealed class SpellingShareAccessInfo : AccessInfo<SpellingShareAccessInfo.SpellingShareRights, SpellingShareAccessInfo.SpellingShareRights>
    {
        public sealed class SpellingShareRights : RightsCollectionBase
        {
            public SpellingShareRights()
            {
                Add(WellKnownSidType.BuiltinAdministratorsSid, FileSystemRights.FullControl);
                Add(WellKnownSidType.AuthenticatedUserSid, FileSystemRights.Modify);
            }
        }
    }
}
