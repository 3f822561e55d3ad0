using System;
using System.Runtime.Remoting;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.RemoteLoader;

namespace IxvoTia.OfficeKit.Logon
{
    // Teil von PrincipalAccess: Sicherheitsstufe und Prüfung der Lizenz-Grenzen.
    partial class PrincipalAccess
    {
        /// <summary>
        /// Die Sicherheitsstufe des Benutzers für Konfigurationen (DbConfigLevel.AccessRightsLevel):
        /// die Nummer des höchsten Rechts, das er in irgendeinem Bereich hat (Lesen = 1 ...
        /// Entwickler = 8); 0 ohne Rechte oder ohne Anmeldung.
        /// </summary>
        public static int GetSecurityLevel()
        {
            var principal = Principal;
            if (principal?.Rights == null)
                return 0;
            int level = 0;
            foreach (UserAccessRights.Right right in principal.Rights.Values)
            {
                int bits = (int)right;
                int highest = 0;
                while (bits != 0)
                {
                    highest++;
                    bits >>= 1;
                }
                level = Math.Max(level, highest);
            }
            return level;
        }

        /// <summary>Prüfung der Lizenz-Grenzen (Benutzer und Computer) der Anmeldung.</summary>
        public static class LicenseManagement
        {
            public enum LizenceState
            {
                Nothing,
                NoLizenceFound,
                LizenceValid,
                LizenceInvalid,
                LizenceExpired,
                VorabLizenceFound,
                OwnerMisMatch,
                ModuleMisMatch,
                ErrorOnInternalLookUp,
            }

            /// <summary>Die Rückmeldung, die während einer Lizenz-Prüfung angezeigt wird.</summary>
            public interface ILizenceFeedback : IDisposable
            {
                void Init(string Title, string Message, bool CanAbort);
            }

            public delegate ObjRef PluginCreationRequestHandler(string PluginCreationId, ParamContainer CtorParams);

            /// <summary>Liefert die Rückmeldung ("#Internal.LizenceFeedback") aus der Hauptanwendung.</summary>
            public static event PluginCreationRequestHandler GetLizenceWaitForm;

            /// <summary>Zeitpunkt der letzten Lizenz-Prüfung.</summary>
            public static DateTime LicenseTimeStamp { get; set; }

            private const string CountUsers = "SELECT COUNT(*) FROM [TBenutzer] WHERE [Geloescht]=@param0";
            private const string CountComputers = "SELECT COUNT(*) FROM [TComputer]";

            /// <summary>
            /// true, wenn die Benutzer-Datenbank nicht mehr Benutzer und Computer führt, als die
            /// Lizenz erlaubt. Ohne Anmeldung, ohne Lizenz oder wenn die Datenbank nicht lesbar ist:
            /// false.
            /// </summary>
            public static bool TestUsersAndComputers()
            {
                var principal = Principal;
                var license = principal?.MainLicense;
                if (license == null || string.IsNullOrEmpty(principal.UserConnection))
                    return false;
                try
                {
                    long users, computers;
                    using (IDbAccessHelpers db = DbAccessHelpers.New("PA_LicTest", principal.UserConnection, principal.UserDBType))
                    {
                        users = Convert.ToInt64(db.ExecuteScalarExt(CountUsers, false));
                        computers = Convert.ToInt64(db.ExecuteScalarExt(CountComputers));
                    }
                    LicenseTimeStamp = DateTime.Now;
                    return users <= license.UserCount && computers <= license.ComputerCount;
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.TraceError("Lizenz-Prüfung: Benutzer-Datenbank nicht lesbar: {0}", ex.Message);
                    return false;
                }
            }
        }
    }
}
