/*
 * Holds the process-wide choice of database server (Access flag, SQL Server type, server name and
 * credential) and reads values from the installation ini. It also creates Access database files
 * through ADOX. The ini is loaded once, lazily, through InstallInfo, and the cloud-server check
 * reads its "installer" and "database" sections. MSAccess.CreateEmptyDatabase builds its
 * connection string with GetConnectionString and creates the file inside an access-rights session.
 * When given an undo stack, it registers deletion of the file it just created.
 */
using IxvoTia.OfficeKit.LifetimeServices;
using IxvoTia.OfficeKit.RemoteLoader;
using Microsoft.SqlServer.Management.Common;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Security;

namespace IxvoTia.OfficeKit.DataBase.Maintenance
{
    static class DbServerSelectionInfo
    {
        #region Von OF
        internal const string cClouldServer = "CloudServer";
        internal const string cStandardServer = "StandardServer";
        /// <summary>
        /// Copies each character into a new SecureString and makes it read-only, so callers cannot
        /// append to it later. A null string throws on ToCharArray.
        /// </summary>
        static internal SecureString ToSecureString(this string txt)
        {
            var secstrPassword = new SecureString();
            foreach (char c in txt.ToCharArray())
            {
                secstrPassword.AppendChar(c);
            }
            secstrPassword.MakeReadOnly();
            return secstrPassword;
        }
        /// <summary>
        /// Copies the secure content into an unmanaged Unicode buffer and builds a managed string
        /// from it. The finally block zeroes and frees that buffer even when the conversion throws.
        /// </summary>
        static internal string ToUnSecureString(this SecureString secstrPassword)
        {
            IntPtr unmanagedString = IntPtr.Zero;
            try
            {
                unmanagedString = System.Runtime.InteropServices.Marshal.SecureStringToGlobalAllocUnicode(secstrPassword);
                return System.Runtime.InteropServices.Marshal.PtrToStringUni(unmanagedString);
            }
            finally
            {
                System.Runtime.InteropServices.Marshal.ZeroFreeGlobalAllocUnicode(unmanagedString);
            }
        }

        /// <summary>
        /// Null if the ini has no "database" section; unlike Ini_installer it is not null-checked
        /// below, so reading a key then fails.
        /// </summary>
        static internal Dictionary<string, string> Ini_database => InstallInfo.Value["database"];
        static internal Dictionary<string, string> Ini_installer => InstallInfo.Value["installer"];
        /// <summary>
        /// Null when the ini has no "installer" section, or when that section lacks the
        /// "installtype" key.
        /// </summary>
        static internal string Ini_installtype => Ini_installer != null && Ini_installer.TryGetValue("installtype", out var it) ? it : null;

        /// <summary>
        /// True only when installtype equals "CloudServer" exactly (ordinal, case-sensitive) and
        /// the "database" section holds non-blank "sa" and "sapw" values. The &amp;&amp; chain
        /// stops at the first false term, so the database section is read only for cloud installs.
        /// </summary>
        static internal bool Ini_IsCloudServerWithSA => cClouldServer.Equals(Ini_installtype)
                                                        && Ini_database.TryGetValue("sa", out var sa)
                                                        && Ini_database.TryGetValue("sapw", out var sapw)
                                                        && !string.IsNullOrWhiteSpace(sa)
                                                        && !string.IsNullOrWhiteSpace(sapw);
        #endregion

        /// <summary>
        /// Mutable process-wide defaults: any code that assigns these changes the server selection
        /// for every later reader.
        /// </summary>
        public static bool UseAccessDb = false;

        public static MSSqlServer.ServerType SqlServerType = MSSqlServer.ServerType.SqlServerExpressLocalDb;
        public static string SqlServerName = "OF";
        public static SqlCredential SqlCredential = new("OFUser", "<ofuser-password>".ToSecureString());

        /// <summary>
        /// The ini is loaded only on first access. Every Ini_ property above indexes this one
        /// cached instance.
        /// </summary>
        static internal Lazy<Helpers.IniFile_InMemory> InstallInfo = new (() => Helpers.OfficeKitHelpers.GetInstallationIni(true, null));
    }

    public class MSAccess
    {
        public enum DbVersions
        {
            Access2 = 3,
            Access97 = 4,
            Access2000 = 5
        }

        /// <summary>
        /// Creates the file inside a FileAccessRightsSession opened on FilePath, which is disposed
        /// once creation and undo registration are done.
        /// </summary>
        public static void CreateEmptyDatabase(string FilePath, string PassWord, DbVersions DbVersion, Helpers.UndoActions UndoActions)
        {
            using (var AccessSession = Helpers.FileAccessRightsSession<Helpers.AccessInfo<Helpers.AccessDbFileRights>>.New<IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO.Admin>(FilePath, true, true, null))
            {
                // Recorded before creation, so the undo step below is registered only for a file
                // this call produced, never for one that already existed.
                var Exists = System.IO.File.Exists(FilePath);

                AdoxCreateClass(GetConnectionString(FilePath, PassWord, DbVersion, false));

                if (UndoActions != null && System.IO.File.Exists(FilePath) && !Exists)
                    UndoActions.Push(() =>
                    {
                        if (System.IO.File.Exists(FilePath)) System.IO.File.Delete(FilePath);
                    });
            }
        }
        private static void AdoxCreateClass(string ConnectionString)
        {
            ADOX.Catalog cat = new ADOX.CatalogClass();
            try
            {
                cat.Create(ConnectionString);
            }
            finally
            {
                // Releases the COM catalog reference even when Create throws, then forces a
                // garbage collection.
                System.Runtime.InteropServices.Marshal.ReleaseComObject(cat);
                GC.Collect();
            }
        }
        public static string GetConnectionString(string FilePath, string PassWord, DbVersions DbVersion = DbVersions.Access2000, bool OpenExclusiv = false)
        {
            var Provider = string.Empty;
            var PassWordString = string.Empty;
            var ExclusivString = string.Empty;
            var EngineString = string.Empty;

            // PassWord must not be null. An empty password adds no password clause.
            if (PassWord.Length > 0)
                PassWordString = string.Format("Jet OLEDB:Database Password={0};", PassWord);

            if (OpenExclusiv)
                ExclusivString = string.Format("Mode=12;");
            // The provider follows process bitness: the ACE 12.0 provider in a 64-bit process, Jet
            // 4.0 otherwise.
            if (Environment.Is64BitProcess)
                Provider = "Provider=Microsoft.ACE.OLEDB.12.0;";
            else
                Provider = "Provider=Microsoft.Jet.OLEDB.4.0;";

            // Example: "C:\d\x.ofdb", empty password, Access2000, not exclusive, in a 64-bit
            // process gives "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=C:\d\x.ofdb;Jet
            // OLEDB:Engine Type=5;". A password or exclusive mode appends its clause after the
            // engine type.
            return string.Format("{4}Data Source={0};Jet OLEDB:Engine Type={1};{2}{3}",
                FilePath, (int)DbVersion, PassWordString, ExclusivString, Provider);
        }

        internal static string CreateFullFileName(string Wo5DatenDirectory, string MandantName)
        {
            // Example: ("D:\Daten", "A1") gives "D:\Daten\OF_A1Data.ofdb".
            return System.IO.Path.Combine(Wo5DatenDirectory, string.Format("OF_{0}Data.ofdb", MandantName));
        }
    }
}
