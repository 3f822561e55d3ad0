/*
 * Builds the parameters for an update query in one of two forms: one with license data when a
 * license is known, and one without it for a first start. Callers get instances only through the
 * static Create overloads. ObjectsForFormatter returns the values as a four-slot array, and the
 * slots hold the same positions in both forms.
 */
namespace AdvancedInstallerAutoUpdate
{
    using System;

    public abstract class UpdateQueryInfo
    {
        public abstract object[] ObjectsForFormatter { get; }
        public static UpdateQueryInfo Create(Guid License, string Version, string UpdateSharingPath, DateTime LicenseEndDate, bool TestOnline = true)
        {
            return new AutoUpdateQueryInfo(License, Version, UpdateSharingPath, LicenseEndDate, TestOnline);
        }
        public static UpdateQueryInfo Create(string Version, string UpdateSharingPath, bool TestOnline = true)
        {
            return new FirstStartUpdateQueryInfo(Version, UpdateSharingPath, TestOnline);
        }

        /// <summary>
        /// Picks the form from the license. A non-null license passes its VersionGuid and
        /// ValidUntil to the licensed overload, and null falls back to the overload without license
        /// data.
        /// </summary>
        internal static UpdateQueryInfo Create(IxvoTia.OfficeKit.Logon.MainLicense mainLicense, string Version, string UpdateSharingPath, bool TestOnline = true)
        {
            if (mainLicense != null)
            {
                return UpdateQueryInfo.Create(mainLicense.VersionGuid, Version, UpdateSharingPath, mainLicense.ValidUntil, TestOnline);
            }
            else
            {
                return UpdateQueryInfo.Create(Version, UpdateSharingPath, TestOnline);
            }
        }

        /// <summary>
        /// Because this constructor is internal, only types in this assembly can derive from the
        /// class.
        /// </summary>
        internal UpdateQueryInfo()
        {
        }
    }

    class AutoUpdateQueryInfo : UpdateQueryInfo
    {
        internal AutoUpdateQueryInfo(Guid License, string Version, string UpdateSharingPath, DateTime LicenseEndDate, bool TestOnline)
        {
            this.LicenseGuid = License;
            this.Version = Version;
            this.UpdateSharingPath = UpdateSharingPath;
            this.LicenseEndDate = LicenseEndDate;
            this.TestOnline = TestOnline;
        }

        public Guid LicenseGuid { get; private set; }
        public DateTime LicenseEndDate { get; private set; }

        public string Version { get; private set; }

        public string UpdateSharingPath { get; private set; }

        public bool TestOnline { get; private set; }
        public override object[] ObjectsForFormatter
        {
            get
            {
                // The slots are ordered license, end date, version and sharing path. TestOnline is
                // not included.
                return new object[] { this.LicenseGuid, this.LicenseEndDate, this.Version, this.UpdateSharingPath };
            }
        }
    }

    class FirstStartUpdateQueryInfo : UpdateQueryInfo
    {
        internal FirstStartUpdateQueryInfo(string Version, string UpdateSharingPath, bool TestOnline)
        {
            this.Version = Version;
            this.UpdateSharingPath = UpdateSharingPath;
            this.TestOnline = TestOnline;
        }
        public string Version { get; private set; }

        public string UpdateSharingPath { get; private set; }

        public bool TestOnline { get; private set; }
        public override object[] ObjectsForFormatter
        {
            get
            {
                // Typed nulls fill the license and date slots, so version and sharing path keep
                // positions 2 and 3, the same as in the licensed form.
                return new object[] { (Guid?)null, (DateTime?)null, this.Version, this.UpdateSharingPath };
            }
        }
    }
}
