using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Principal;
using System.Threading.Tasks;
using Microsoft.Win32.SafeHandles;

namespace IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO
{
    /// <summary>
    /// Führt Dateizugriffe unter einem anderen Windows-Konto aus (File&lt;T&gt;, Directory&lt;T&gt;,
    /// InvokeAs&lt;T&gt;). Wo nicht impersoniert werden darf (kein Windows, Rechner in einer Domäne)
    /// oder nicht muss, läuft der Zugriff unter dem eigenen Konto.
    /// </summary>
    public abstract class ImpersonatorBase
    {
        private static Task<DomainRole> domainRoleTask;
        private static volatile bool validationComplete;

        /// <summary>
        /// Die Rolle des Rechners wird beim Start im Hintergrund ermittelt (WMI).
        /// </summary>
        public static void InitWithAsync(Task<DomainRole> DomainRoleTask)
        {
            domainRoleTask = DomainRoleTask;
        }

        /// <summary>
        /// Meldet, dass die Prüfung der Aufrufer in dieser AppDomain abgeschlossen ist; erst danach
        /// wird impersoniert.
        /// </summary>
        public static void SetValidationComplete()
        {
            validationComplete = true;
        }

        public static DomainRole DomainRole
        {
            get
            {
                var task = domainRoleTask;
                if (task == null)
                    return DomainRole.Unknown;
                try
                {
                    return task.Result;
                }
                catch (AggregateException)
                {
                    return DomainRole.Unknown;
                }
            }
        }

        /// <summary>
        /// Die lokalen Konten des Programms gelten nur auf einem Rechner außerhalb einer Domäne und
        /// nur unter Windows; sonst werden weder Konten impersoniert noch Zugriffsrechte gesetzt.
        /// </summary>
        public static bool MustNotImpersonate
        {
            get
            {
                if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                    return true;
                switch (DomainRole)
                {
                    case DomainRole.MemberWorkstation:
                    case DomainRole.MemberServer:
                    case DomainRole.BackupDomainController:
                    case DomainRole.PrimaryDomainController:
                        return true;
                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// Gesetzt von Impersonatoren, die immer unter dem eigenen Konto laufen.
        /// </summary>
        protected bool NoImpersonation { get; set; }

        public abstract bool NeedsImpersonation { get; }

        /// <summary>Die Windows-Gruppe des Kontos.</summary>
        internal abstract string GroupName { get; }

        /// <summary>Der Kontoname.</summary>
        internal abstract string Name { get; }

        /// <summary>Das Anmelde-Token des Kontos (LogonUser); der Aufrufer schließt es.</summary>
        protected abstract IntPtr GetUserHandle();

        /// <summary>Trägt das Konto in die Startdaten eines Prozesses ein.</summary>
        internal abstract void SetLogonInfo(ProcessStartInfo psi);

        private SecurityIdentifier groupSID;
        private bool groupSIDResolved;

        /// <summary>
        /// Die SID der Gruppe des Kontos, einmal aufgelöst und dann gemerkt; null, wo es die
        /// Gruppe nicht gibt oder nicht impersoniert wird.
        /// </summary>
        internal SecurityIdentifier GetGroupSID()
        {
            if (!groupSIDResolved)
            {
                if (!MustNotImpersonate)
                {
                    try
                    {
                        groupSID = (SecurityIdentifier)new NTAccount(GroupName).Translate(typeof(SecurityIdentifier));
                    }
                    catch (IdentityNotMappedException)
                    {
                        groupSID = null;
                    }
                }
                groupSIDResolved = true;
            }
            return groupSID;
        }

        private bool RunsDirect => NoImpersonation || MustNotImpersonate || !validationComplete || !NeedsImpersonation;

        public void Impersonate(Action action)
        {
            Impersonate<object>(() => { action(); return null; });
        }

        public TResult Impersonate<TResult>(Func<TResult> function)
        {
            if (RunsDirect)
                return function();

            IntPtr token = GetUserHandle();
            try
            {
                using (var handle = new SafeAccessTokenHandle(token))
                    return WindowsIdentity.RunImpersonated(handle, function);
            }
            catch (UnauthorizedAccessException ex)
            {
                throw new ImpersonationAccessException($"Zugriff als {Name} verweigert: {ex.Message}", ex);
            }
        }

        /// <summary>
        /// Wie Impersonate, schreibt dazu die Operation mit ihren Argumenten in die Ablaufverfolgung.
        /// </summary>
        public void Impersonate(Action action, string Operation, params KeyValuePair<string, object>[] Arguments)
        {
            Impersonate<object>(() => { action(); return null; }, Operation, Arguments);
        }

        public TResult Impersonate<TResult>(Func<TResult> function, string Operation, params KeyValuePair<string, object>[] Arguments)
        {
            Trace.WriteLine(string.Format("{0}({1}) als {2}", Operation,
                string.Join(", ", Arguments.Select(a => a.Key + "=" + a.Value)), GetType().Name), "ImpersonatedIO");
            return Impersonate(function);
        }
    }

    /// <summary>
    /// Gibt je Impersonator-Typ die eine gemeinsame Instanz.
    /// </summary>
    public static class IIO<Impersonator> where Impersonator : ImpersonatorBase, new()
    {
        private static readonly Impersonator instance = new Impersonator();

        /// <summary>
        /// Die gemeinsame Instanz des Impersonators.
        /// </summary>
        public static Impersonator i => instance;

        /// <summary>Die SID der Gruppe des Kontos (gemerkt); null, wo es sie nicht gibt.</summary>
        public static SecurityIdentifier GetGroupSID() => instance.GetGroupSID();
    }

    /// <summary>
    /// Die lokalen Konten des Programms (Administratorkonto OFAdmin, Benutzerkonto OFUser) samt
    /// ihrer Gruppen. Wer selbst Windows-Administrator oder Mitglied der Gruppe ist, braucht keine
    /// Impersonierung. Die Anmeldung erfolgt mit LogonUser und den bei der Einrichtung hinterlegten
    /// Anmeldedaten (SetCredentials).
    /// </summary>
    public abstract class OFAdminBase : ImpersonatorBase
    {
        private static readonly Dictionary<string, SecureString> Credentials = new Dictionary<string, SecureString>();

        /// <summary>
        /// Hinterlegt das Kennwort eines Programmkontos für diese Sitzung.
        /// </summary>
        public static void SetCredentials(string AccountName, SecureString Password)
        {
            if (!Security.FrameworkSecurityHelper.IsSaveCaller())
                throw new SecurityException("Zugriff auf Anmeldedaten in diesem Kontext nicht erlaubt!");
            lock (Credentials)
                Credentials[AccountName] = Password;
        }

        /// <summary>
        /// Nicht nötig, wenn das Programm schon unter dem Konto oder einem Mitglied seiner Gruppe läuft.
        /// </summary>
        public override bool NeedsImpersonation
        {
            get
            {
                var current = WindowsIdentity.GetCurrent();
                string CurrentName = current.Name ?? string.Empty;
                if (CurrentName.Equals(Name, StringComparison.OrdinalIgnoreCase)
                    || CurrentName.EndsWith("\\" + Name, StringComparison.OrdinalIgnoreCase))
                    return false;
                try
                {
                    return !new WindowsPrincipal(current).IsInRole(GroupName);
                }
                catch (SystemException)
                {
                    return true;
                }
            }
        }

        /// <summary>Der Kontoname; null, wo es die Programmkonten nicht gibt.</summary>
        public string GetUserName() => MustNotImpersonate ? null : Name;

        internal override string GroupName => Name + "s";

        protected override IntPtr GetUserHandle()
        {
            SecureString password;
            lock (Credentials)
                Credentials.TryGetValue(Name, out password);
            if (password == null)
                throw new ImpersonationAccessException($"Für das Konto {Name} liegen keine Anmeldedaten vor.");

            IntPtr unmanaged = Marshal.SecureStringToGlobalAllocUnicode(password);
            try
            {
                if (!LogonUser(Name, ".", unmanaged, LOGON32_LOGON_INTERACTIVE, LOGON32_PROVIDER_DEFAULT, out IntPtr token))
                    throw new ImpersonationAccessException($"Anmeldung als {Name} fehlgeschlagen (Fehler {Marshal.GetLastWin32Error()}).");
                return token;
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(unmanaged);
            }
        }

        internal override void SetLogonInfo(ProcessStartInfo psi)
        {
            if (!NeedsImpersonation || MustNotImpersonate)
                return;
            SecureString password;
            lock (Credentials)
                Credentials.TryGetValue(Name, out password);
            if (password == null)
                throw new ImpersonationAccessException($"Für das Konto {Name} liegen keine Anmeldedaten vor.");
            psi.UserName = Name;
            psi.Domain = ".";
            psi.Password = password;
            psi.UseShellExecute = false;
        }

        protected static SecurityIdentifier GetAccountSID(string AccountName)
        {
            return (SecurityIdentifier)new NTAccount(AccountName).Translate(typeof(SecurityIdentifier));
        }

        private const int LOGON32_LOGON_INTERACTIVE = 2;
        private const int LOGON32_PROVIDER_DEFAULT = 0;

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool LogonUser(string lpszUsername, string lpszDomain, IntPtr lpszPassword, int dwLogonType, int dwLogonProvider, out IntPtr phToken);
    }

    /// <summary>
    /// Das Administratorkonto des Programms; darf die Programm- und Datenverzeichnisse ändern.
    /// </summary>
    public sealed class OFAdmin : OFAdminBase
    {
        internal const string AccountName = "OFAdmin";

        internal override string Name => AccountName;

        public static SecurityIdentifier GetSID() => GetAccountSID(AccountName);

        public static SecurityIdentifier GetGroupSID() => IIO<OFAdmin>.GetGroupSID();
    }

    /// <summary>
    /// Ein Windows-Administrator arbeitet unter dem eigenen Konto, jeder andere unter OFAdmin.
    /// </summary>
    public sealed class AdminOrOFAdmin : OFAdminBase
    {
        internal override string Name => OFAdmin.AccountName;

        public override bool NeedsImpersonation => !Security.FrameworkSecurityHelper.IsWindowsAdministrator() && base.NeedsImpersonation;
    }

    /// <summary>
    /// Das Benutzerkonto des Programms; darf die Daten lesen.
    /// </summary>
    public sealed class OFUser : OFAdminBase
    {
        internal const string AccountName = "OFUser";

        internal override string Name => AccountName;

        public static SecurityIdentifier GetSID() => GetAccountSID(AccountName);
    }
}
