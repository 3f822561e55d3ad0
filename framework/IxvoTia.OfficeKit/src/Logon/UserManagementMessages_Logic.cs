/*
 * Maps a client license to a flags value naming which license message a user needs. Composite
 * states are built from the NoLicense bit plus a license-kind bit, so the kind and the failure can
 * be tested separately.
 */
using System;

namespace IxvoTia.OfficeKit.Logon {
    public static class UserManagementMessages_Logic {
        [Flags]
        public enum NeededLicenseMessageState {
            None = 0x0, //0b00000000

            NoLicense = 0x1, //0b00000001

            NotValidForSoftware = NoLicense | Software, //0b00001001

            InvaldidGruenderLicense = NoLicense | Gruender, //0b00010001

            InvalidTestLicense = NoLicense | Test, //0b00100001
            InvalidFullLicense = NoLicense | Full, //0b01000001

            ValidFullLicenseWithoutSupport = 0x42, //0b01000010

            NotifyEnd_GruenderLicense = 0x13, //0b00010011
            NotifyEnd_TestLicense = 0x23, //0b00100011
            NotifyEnd_FullLicense = 0x43, //0b01000011

            NotifySupportEnd_FullLicense = 0x44, //0b01000100

            Software = 0x08, //0b00001000
            Gruender = 0x10, //0b00010000
            Test = 0x20, //0b00100000
            Full = 0x40, //0b01000000

            HasOtherTimeouts = 0x80, //0b10000000
            
        }

        /// <summary>
        /// A null license gives NoLicense; a valid non-full license, or a valid full one with
        /// active support, gives None. Example: an invalid, non-full Gruender license gives
        /// InvaldidGruenderLicense (0x11); if it is not Gruender, InvalidTestLicense (0x21) is
        /// chosen. No branch here returns the NotifyEnd, NotifySupportEnd, Software or
        /// HasOtherTimeouts values.
        /// </summary>
        public static NeededLicenseMessageState GetNeededLicenseMessageState(this ClientLicense License) {
            var n = NeededLicenseMessageState.None;
            if (License != null) {
                if (!License.IsValid && !License.IsFullLicense) {
                    n = License.IsGruenderLicense ? NeededLicenseMessageState.InvaldidGruenderLicense : NeededLicenseMessageState.InvalidTestLicense;
                } else if (!License.IsValid && License.IsFullLicense) {
                    n = NeededLicenseMessageState.InvalidFullLicense;
                } else if (License.IsValid && License.IsFullLicense && !License.IsSupportActive) {
                    n = NeededLicenseMessageState.ValidFullLicenseWithoutSupport;
                }
            } else {
                n = NeededLicenseMessageState.NoLicense;
            }
            return n;
        }
    }
}
