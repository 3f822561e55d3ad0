/*
 * Provides two identity choices that never log on another user: one runs under the current
 * account, the other requires that account to be an administrator. Admin's NeedsImpersonation
 * throws a SecurityException for non-administrators, so Name and SetLogonInfo, which read it, fail
 * the same way.
 */
using IxvoTia.OfficeKit.Security;
using System;
using System.Diagnostics;
using System.Security;
using System.Security.Principal;

namespace IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO
{
    public sealed class NoImpersonation : OFAdminBase
    {
        public NoImpersonation() { NoImpersonation = true; }

        public override bool NeedsImpersonation => false;

        /// <summary>Das eigene Konto.</summary>
        internal override string Name => System.Security.Principal.WindowsIdentity.GetCurrent().Name;

        /// <summary>
        /// Empty because the started process keeps the current account's logon.
        /// </summary>
        internal override void SetLogonInfo(ProcessStartInfo psi)
        {

        }
    }

    public sealed class Admin : ImpersonatorBase
    {
        public override bool NeedsImpersonation
        {
            get
            {
                // True only for non-administrators, and that case throws, so the getter can only
                // return false.
                bool result = !FrameworkSecurityHelper.IsWindowsAdministrator();
                if (result)
                {
                    throw new SecurityException("Administrator-Rechte werden benötigt. Aktueller User: " + WindowsIdentity.GetCurrent().Name);
                }
                return result;
            }
        }

        internal override string GroupName
        {
            get
            {
                SecurityIdentifier identityGroup = new SecurityIdentifier(WellKnownSidType.BuiltinAdministratorsSid, null);
                // Translating the well-known SID gives the local account name, so no group name is
                // hard-coded.
                IdentityReference identityReferenceGroup = identityGroup.Translate(typeof(NTAccount));
                return identityReferenceGroup.ToString();
            }
        }

        internal override string Name
        {
            get
            {
                // NeedsImpersonation returns false or throws, so this yields the current account
                // name or propagates the SecurityException.
                return NeedsImpersonation ? null : WindowsIdentity.GetCurrent().Name;
            }
        }

        protected override IntPtr GetUserHandle()
        {
            throw new InvalidOperationException("Dieser Aufruf ist ungültig!");
        }

        internal override void SetLogonInfo(ProcessStartInfo psi)
        {
            if (NeedsImpersonation)
            {
                throw new InvalidOperationException();
            }
            return;
        }
    }
}
