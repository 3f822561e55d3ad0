using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Serialization;

using IxvoTia.OfficeKit.LicenseService;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;

namespace IxvoTia.OfficeKit.Logon
{
    /// <summary>
    /// Der Weg zum Lizenzdienst: prüfen, ob es eine neuere Lizenz gibt, Lizenzpakete abholen und
    /// ein Konto mit Testlizenz anlegen. Das Anlegen eines Kontos geht über mehrere Schritte
    /// (Registrieren, Aktivieren mit dem per E-Mail gesandten Code, Lizenz abholen); wie weit es
    /// kam, wird für den Windows-Benutzer gespeichert, damit ein abgebrochener Versuch später
    /// fortgesetzt werden kann. Das Kennwort wird dabei nur mit DPAPI geschützt abgelegt.
    /// </summary>
    public static class OnlineLicenseTools
    {
        private const string cErrorPrefix = "#ERROR#:";

        #region Typen
        public enum AccountCreationStage
        {
            /// <summary>Kein angefangenes Konto.</summary>
            None = 0,
            NoOrCompleted = None,
            /// <summary>Daten erfasst, Registrierung noch nicht gesendet.</summary>
            Register = 1,
            /// <summary>Für die E-Mail gibt es schon ein Konto.</summary>
            AccountExists = 2,
            /// <summary>Konto angelegt, Aktivierung mit dem E-Mail-Code steht aus.</summary>
            AccountCreated = 3,
            /// <summary>Der Aktivierungscode wurde eingegeben, aber noch nicht bestätigt.</summary>
            FreischaltcodeNoticed = 4,
            /// <summary>Konto aktiviert, Lizenz noch nicht abgeholt.</summary>
            AccountCompleted = 5,
            /// <summary>Lizenzpaket abgeholt, aber nicht auspackbar.</summary>
            AccountAndLicenseCompleted = 6,
            /// <summary>Konto fertig, die Lizenz ließ sich mit den Zugangsdaten nicht abholen.</summary>
            AllCompleted = 7,
            Complete = AllCompleted,
        }

        public enum AccountCreationErrorType
        {
            ErrCreatingAccount,
            ErrAccessingLicense,
            ErrActivation,
            ErrGettingLicense,
            ErrLicenseStatus,
            ErrDecryptLicenseBlob,
            ErrFetchingAccount,
            UserActionCancelActivation,
        }

        public sealed class AccountCreationError
        {
            public AccountCreationError(AccountCreationErrorType Type, string Message)
            {
                this.Type = Type;
                this.Message = Message;
            }

            public AccountCreationErrorType Type { get; private set; }
            public string Message { get; private set; }
        }

        /// <summary>
        /// Gespeicherter Stand eines angefangenen Kontos.
        /// </summary>
        public sealed class PendingAccount
        {
            public AccountCreationStage Stage { get; set; }
            public string Vorname { get; set; }
            public string Nachname { get; set; }
            public string Firma { get; set; }
            public string Email { get; set; }
            public byte[] ProtectedPassword { get; set; }
            public bool DatenschutzAccepted { get; set; }
            public bool IsGruender { get; set; }
            public DateTime LastTriggered { get; set; }
        }
        #endregion

        #region Gespeicherter Stand
        private static string StateFile
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "IxvoTia", "OfficeKit", "AccountCreation.xml");
            }
        }

        private static PendingAccount LoadState()
        {
            try
            {
                if (!File.Exists(StateFile))
                    return null;
                using (var s = File.OpenRead(StateFile))
                    return new XmlSerializer(typeof(PendingAccount)).Deserialize(s) as PendingAccount;
            }
            catch (Exception ex) when (ex is IOException || ex is InvalidOperationException || ex is UnauthorizedAccessException)
            {
                System.Diagnostics.Trace.TraceWarning("Gespeicherter Stand der Kontoanlage nicht lesbar: " + ex.Message);
                return null;
            }
        }

        private static void SaveState(PendingAccount State)
        {
            if (State == null || State.Stage == AccountCreationStage.None)
            {
                if (File.Exists(StateFile))
                    File.Delete(StateFile);
                return;
            }
            State.LastTriggered = DateTime.Now;
            Directory.CreateDirectory(Path.GetDirectoryName(StateFile));
            using (var s = File.Create(StateFile))
                new XmlSerializer(typeof(PendingAccount)).Serialize(s, State);
        }

        private static byte[] Protect(string Password)
        {
            return Password == null ? null : ProtectedData.Protect(Encoding.UTF8.GetBytes(Password), null, DataProtectionScope.CurrentUser);
        }

        private static string Unprotect(byte[] Protected)
        {
            try
            {
                return Protected == null ? null : Encoding.UTF8.GetString(ProtectedData.Unprotect(Protected, null, DataProtectionScope.CurrentUser));
            }
            catch (CryptographicException)
            {
                return null;
            }
        }

        public static AccountCreationStage HasIncompleteAccountCreation()
        {
            return LoadState()?.Stage ?? AccountCreationStage.None;
        }

        public static AccountCreationStage HasIncompleteAccountCreation(out bool IsGruender)
        {
            var state = LoadState();
            IsGruender = state != null && state.IsGruender;
            return state?.Stage ?? AccountCreationStage.None;
        }

        /// <summary>
        /// Der gespeicherte Stand mit den erfassten Daten; ohne angefangenes Konto sind sie leer.
        /// </summary>
        public static AccountCreationStage HasIncompleteAccountCreation(out string Vorname, out string Nachname, out string Firma, out string Email,
            out string Password, out bool DatenschutzAccepted, out DateTime LastTriggered)
        {
            var state = LoadState();
            Vorname = state?.Vorname;
            Nachname = state?.Nachname;
            Firma = state?.Firma;
            Email = state?.Email;
            Password = Unprotect(state?.ProtectedPassword);
            DatenschutzAccepted = state != null && state.DatenschutzAccepted;
            LastTriggered = state?.LastTriggered ?? DateTime.MinValue;
            return state?.Stage ?? AccountCreationStage.None;
        }
        #endregion

        #region Lizenzdienst
        /// <summary>
        /// Fragt, ob die Lizenz mit dieser Versions-ID die aktuelle ist: dann gibt es keine
        /// neuere (NoNewerVersion), sonst liegt eine neuere bereit (Success). Ein eingezogene oder
        /// entwertete Lizenz meldet InvalidLicense, ein nicht erreichbarer Dienst NotConnected.
        /// </summary>
        public static OnlineLicenseCheckResult Check(Guid LicenseGuid)
        {
            if (LicenseGuid == Guid.Empty)
                return OnlineLicenseCheckResult.EmptyLicense;
            try
            {
                return LicenseApiAccessFacade.ExistsCurrentLicenseGuid(LicenseGuid) ? OnlineLicenseCheckResult.NoNewerVersion : OnlineLicenseCheckResult.Success;
            }
            catch (LicenseApiException ex)
            {
                System.Diagnostics.Trace.TraceWarning("Lizenzprüfung: " + ex.Message);
                return OnlineLicenseCheckResult.InvalidLicense;
            }
            catch (Exception ex) when (ex is System.Net.Http.HttpRequestException || ex is System.Net.WebException || ex is TaskCanceledException || ex is AggregateException)
            {
                System.Diagnostics.Trace.TraceWarning("Lizenzdienst nicht erreichbar: " + ex.Message);
                return OnlineLicenseCheckResult.NotConnected;
            }
        }

        /// <summary>
        /// Das Lizenzpaket (Base64) des Kontos; bei einem Fehler "#ERROR#:" und der Grund.
        /// </summary>
        public static string GetLicenseBlobOnline(string UserName, string Password)
        {
            return LicenseApiAccessFacade.GetLicensesBlob(null, UserName, Password);
        }

        public static string RequestPluginTestLicenseBlobOnline(string ShopUserID, string UserName, string Password, string LizenzKennung, int? Level)
        {
            return LicenseApiAccessFacade.RequestPluginTestLicenseBlob(ShopUserID, UserName, Password, LizenzKennung, Level);
        }

        /// <summary>
        /// Ohne Zugangsdaten lässt sich nur feststellen, ob die Lizenz noch die aktuelle ist: dann
        /// kommt sie selbst zurück, sonst null.
        /// </summary>
        public static Task<MainLicense> GetCurrentLicenseFromPortal(MainLicense License)
        {
            return Task.Run(() => License != null && Check(License.VersionGuid) == OnlineLicenseCheckResult.NoNewerVersion ? License : null);
        }

        /// <summary>
        /// Legt ein Konto mit Testlizenz an (oder setzt einen angefangenen Versuch fort), aktiviert
        /// es mit dem Code, den ActivationCallback erfragt, und holt die Lizenz. Bricht der Benutzer
        /// die Code-Eingabe ab, ist das Ergebnis null ohne Fehler; der Stand bleibt gespeichert.
        /// Mit trialStage endet der Ablauf nach der Aktivierung.
        /// </summary>
        public static MainLicense RegisterAccountAndGetLicense(string Vorname, string Nachname, string Firma, string Email, string Passwort,
            Func<FreischaltCodeValidation> ActivationCallback, out AccountCreationError Error, out string LicenseBlob, bool trialStage)
        {
            Error = null;
            LicenseBlob = null;
            var state = LoadState();
            if (state == null || !string.Equals(state.Email, Email, StringComparison.OrdinalIgnoreCase))
                state = new PendingAccount { Stage = AccountCreationStage.Register };
            state.Vorname = Vorname;
            state.Nachname = Nachname;
            state.Firma = Firma;
            state.Email = Email;
            state.ProtectedPassword = Protect(Passwort);
            state.DatenschutzAccepted = true;
            SaveState(state);

            if (state.Stage == AccountCreationStage.Register || state.Stage == AccountCreationStage.AccountExists)
            {
                try
                {
                    LicenseApiAccessFacade.RegisterAccount(Vorname, Nachname, Firma, Email, Passwort);
                }
                catch (Exception ex)
                {
                    state.Stage = AccountCreationStage.AccountExists;
                    SaveState(state);
                    Error = new AccountCreationError(AccountCreationErrorType.ErrCreatingAccount, ex.Message);
                    return null;
                }
                state.Stage = AccountCreationStage.AccountCreated;
                SaveState(state);
            }

            if (state.Stage == AccountCreationStage.AccountCreated || state.Stage == AccountCreationStage.FreischaltcodeNoticed)
            {
                var validation = ActivationCallback?.Invoke();
                if (validation == null)
                    return null;
                string activationError = null;
                var result = validation.Start(() =>
                {
                    state.Stage = AccountCreationStage.FreischaltcodeNoticed;
                    SaveState(state);
                    var response = LicenseApiAccessFacade.ActivateAccount(validation.Code, Email);
                    var ok = response == null || !response.StartsWith(cErrorPrefix, StringComparison.Ordinal);
                    activationError = ok ? null : response.Substring(cErrorPrefix.Length);
                    validation.NotifyValidationResult?.Invoke(ok, activationError);
                });
                if (result != KitDialogResult.OK)
                {
                    if (activationError != null)
                        Error = new AccountCreationError(AccountCreationErrorType.ErrActivation, activationError);
                    else if (result != KitDialogResult.Cancel)
                        Error = new AccountCreationError(AccountCreationErrorType.UserActionCancelActivation, "Die Eingabe des Aktivierungscodes wurde abgebrochen.");
                    return null;
                }
                state.Stage = AccountCreationStage.AccountCompleted;
                SaveState(state);
            }

            if (trialStage)
                return null;

            var blob = GetLicenseBlobOnline(Email, Passwort);
            if (blob == null || blob.StartsWith(cErrorPrefix, StringComparison.Ordinal))
            {
                state.Stage = AccountCreationStage.AllCompleted;
                SaveState(state);
                Error = new AccountCreationError(AccountCreationErrorType.ErrGettingLicense, blob == null ? "Keine Antwort des Lizenzdienstes." : blob.Substring(cErrorPrefix.Length));
                return null;
            }
            var license = MainLicense.ExtractLicense(blob, out var extractError);
            if (license == null)
            {
                state.Stage = AccountCreationStage.AccountAndLicenseCompleted;
                SaveState(state);
                Error = new AccountCreationError(AccountCreationErrorType.ErrDecryptLicenseBlob, extractError);
                return null;
            }
            if (!license.IsValid)
            {
                Error = new AccountCreationError(AccountCreationErrorType.ErrLicenseStatus, "Die abgeholte Lizenz ist nicht gültig.");
                return null;
            }
            SaveState(null);
            LicenseBlob = blob;
            return license;
        }
        #endregion
    }
}
