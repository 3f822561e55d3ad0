using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using IxvoTia.OfficeKit.Data;

namespace IxvoTia.OfficeKit.Logon
{
    // Teil von PrincipalAccess: gemeinsame Ordner, Lizenz des Mandanten, andere Benutzer.
    partial class PrincipalAccess
    {
        #region Gemeinsame Ordner

        private static readonly object SharedFolderLock = new object();
        private static OfficeKitPrincipal _SharedFolderPrincipal;
        private static string _SharedFileFolderPath;
        private static string _GlobalSharedFileFolderPath;

        /// <summary>
        /// Der gemeinsame Dateiordner des Mandanten (TSharedFolder der Mandanten-Datenbank).
        /// </summary>
        public static string SharedFileFolderPath
        {
            get
            {
                EnsureSharedFolders();
                return _SharedFileFolderPath;
            }
        }

        /// <summary>
        /// Der gemeinsame Ordner der Installation (TSharedFolder der Benutzer-Datenbank).
        /// </summary>
        public static string GlobalSharedFileFolderPath
        {
            get
            {
                EnsureSharedFolders();
                return _GlobalSharedFileFolderPath;
            }
        }

        /// <summary>Liest die Ordner einmal je Anmeldung aus den Datenbanken.</summary>
        private static void EnsureSharedFolders()
        {
            var principal = Principal;
            if (principal == null)
                throw new InvalidOperationException("Die gemeinsamen Ordner sind erst nach der Anmeldung bekannt.");
            lock (SharedFolderLock)
            {
                if (ReferenceEquals(_SharedFolderPrincipal, principal))
                    return;
                _SharedFileFolderPath = string.IsNullOrEmpty(principal.Connection) ? null
                    : DbAccessHelpers.GetDbSharedFolder(principal.DBType, principal.Connection);
                _GlobalSharedFileFolderPath = string.IsNullOrEmpty(principal.UserConnection) ? null
                    : DbAccessHelpers.GetDbSharedFolder(principal.UserDBType, principal.UserConnection);
                _SharedFolderPrincipal = principal;
            }
        }

        #endregion

        #region Lizenz

        /// <summary>Die Lizenz-Angaben der Anmeldung (Bezeichnung, Wert) zur Anzeige.</summary>
        public static List<KeyValuePair<string, object>> LicenseInfos => Principal?.Infos;

        /// <summary>Das Ergebnis der Online-Prüfung der Lizenz bei der Anmeldung.</summary>
        public static OnlineLicenseCheckResult OnlineLicenseState { get; set; }

        /// <summary>Eine Kopie der Hauptlizenz (Änderungen wirken nicht auf die Anmeldung).</summary>
        public static MainLicense GetCopyOfMainLicense()
        {
            var license = Principal?.MainLicense;
            if (license == null)
                return null;
            var formatter = new BinaryFormatter();
            using (var stream = new MemoryStream())
            {
                formatter.Serialize(stream, license);
                stream.Position = 0;
                return (MainLicense)formatter.Deserialize(stream);
            }
        }

        /// <summary>Die Lizenz des gewählten Mandanten; null ohne Anmeldung oder Lizenz.</summary>
        private static ClientLicense MandantLicense
        {
            get
            {
                var principal = Principal;
                return principal?.MainLicense?.FindClient(principal.DBGUID, false);
            }
        }

        /// <summary>Die Kennung des lizenzierten Mandanten.</summary>
        public static Guid? MandantLicenseGuid => MandantLicense?.ClientUID;

        /// <summary>true, wenn der Mandant keine Vollizenz hat (auch ohne Lizenz).</summary>
        public static bool IsTestLicense => !(MandantLicense?.IsFullLicense ?? false);

        public static bool IsValidLicense => MandantLicense?.IsValid ?? false;

        /// <summary>
        /// Die gültige Zusatz-Lizenz des Mandanten mit dem Namen; null, wenn es keine gibt.
        /// </summary>
        public static AddonLicense GetValidAddonLicense(string AddonName)
        {
            if (string.IsNullOrEmpty(AddonName))
                return null;
            var principal = Principal;
            var client = principal?.MainLicense?.FindClient(principal.DBGUID, true);
            if (client == null || client.Addons == null)
                return null;
            return client.Addons.FirstOrDefault(a => a.IsValid && string.Equals(a.AddonName, AddonName, StringComparison.OrdinalIgnoreCase));
        }

        #endregion

        #region Andere Benutzer

        private const string QueryUserInfo =
            "SELECT TBenutzer.BenutzerID, TAuthentifizierung.NickName, TBenutzer.VorName, TBenutzer.NachName, TBenutzer.Abteilung, TBenutzer.Email, TBenutzer.Telefon, TBenutzer.Signatur " +
            "FROM TAuthentifizierung INNER JOIN TBenutzer ON TAuthentifizierung.BenutzerID = TBenutzer.BenutzerID WHERE TBenutzer.BenutzerID = @param0";

        /// <summary>
        /// Die Angaben eines Benutzers aus der Benutzer-Datenbank; null, wenn es ihn nicht gibt.
        /// </summary>
        public static OfficeKitIdentity QueryUserInfoFor(int BenutzerID)
        {
            var principal = Principal;
            if (principal == null)
                throw new InvalidOperationException("Benutzer-Angaben erst nach der Anmeldung.");
            var current = principal.Identity;
            if (current != null && current.BenutzerID == BenutzerID)
                return current;
            using (IDbAccessHelpers db = DbAccessHelpers.New("PA_QUI", principal.UserConnection, principal.UserDBType))
            {
                DataTable table = db.DbQueryTable(QueryUserInfo, BenutzerID);
                if (table.Rows.Count == 0)
                    return null;
                DataRow row = table.Rows[0];
                return new OfficeKitIdentity(row["NickName"] as string, "OfficeKit UserDB Query", null, BenutzerID,
                    row["VorName"] as string, row["NachName"] as string, row["Abteilung"] as string,
                    row["Email"] as string, row["Telefon"] as string, row["Signatur"] as string, -1, null);
            }
        }

        #endregion
    }
}
