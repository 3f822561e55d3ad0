using System;
using System.IO;
using System.Reflection;
using IxvoTia.OfficeKit.RemoteLoader;

namespace IxvoTia.OfficeKit.Helpers
{
    /// <summary>
    /// Die Ordner des Programms und die Adressen der DataSet-Beschreibungen.
    /// </summary>
    public static partial class OfficeKitHelpers
    {
        /// <summary>
        /// Die Art einer DataSet-Beschreibung; der Name ist das Schema der URI und die Endung der
        /// Beschreibungsdatei (z.B. KIT.ConfigurationAccess.Memento.grid).
        /// </summary>
        public enum DataSetTarget
        {
            grid,
            bo,
            view,
        }

        /// <summary>
        /// Der Programmordner: der Ordner der Framework-Assembly.
        /// </summary>
        public static string GetInstallationBasePath()
        {
            return Path.GetDirectoryName(typeof(OfficeKitHelpers).Assembly.Location);
        }

        /// <summary>
        /// Der Datenordner eines Programmbereichs (für alle Benutzer des Rechners; außerhalb von
        /// Windows der Datenordner des Benutzers).
        /// </summary>
        public static string GetApplicationDataPath(string section)
        {
            if (string.IsNullOrEmpty(section))
                throw new ArgumentNullException(nameof(section));
            var Folder = Environment.OSVersion.Platform == PlatformID.Win32NT
                ? Environment.SpecialFolder.CommonApplicationData
                : Environment.SpecialFolder.LocalApplicationData;
            return Path.Combine(Environment.GetFolderPath(Folder), section);
        }

        private static string BaseSection => string.IsNullOrEmpty(ServerPluginAccess.PrgSectionBase) ? "OfficeFreund" : ServerPluginAccess.PrgSectionBase;

        /// <summary>
        /// Der Datenordner einer Assembly: Plugins\&lt;Assemblyname&gt; im Datenordner des Programms.
        /// </summary>
        public static string GetAssemblyStorageFolder(Assembly assembly)
        {
            if (assembly == null)
                throw new ArgumentNullException(nameof(assembly));
            return Path.Combine(GetApplicationDataPath(BaseSection), "Plugins", assembly.GetName().Name);
        }

        /// <summary>
        /// Der gemeinsame Datenordner aller Assemblies (Plugins im Datenordner des Programms).
        /// </summary>
        public static string GetSharedAssemblyStorageFolder()
        {
            return Path.Combine(GetApplicationDataPath(BaseSection), "Plugins");
        }

        /// <summary>
        /// Pfade außerhalb von Programm- und Datenordner, in denen das Programm trotzdem Ordner anlegen
        /// darf: der Temp-Ordner und der Datenordner des Benutzers.
        /// </summary>
        public static bool IsKnowInScopePath(string path)
        {
            if (string.IsNullOrEmpty(path))
                return false;
            string Full = Path.GetFullPath(path);
            foreach (var Known in new[] { Path.GetTempPath(), Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) })
                if (!string.IsNullOrEmpty(Known) && Full.StartsWith(Known, StringComparison.InvariantCultureIgnoreCase))
                    return true;
            return false;
        }

        /// <summary>
        /// Der Rechnername einer Freigabe: \\Server\Freigabe ergibt Server, ein lokaler Pfad den
        /// eigenen Rechner.
        /// </summary>
        public static string GetServerName(string shareName)
        {
            if (string.IsNullOrEmpty(shareName))
                throw new ArgumentNullException(nameof(shareName));
            string Name = shareName.Replace('/', '\\');
            if (!Name.StartsWith("\\\\"))
                return Environment.MachineName;
            Name = Name.Substring(2);
            int End = Name.IndexOf('\\');
            return End < 0 ? Name : Name.Substring(0, End);
        }

        /// <summary>
        /// Die Adresse einer DataSet-Beschreibung, wie sie der Datenbank-Manager liest:
        /// grid://localhost/Plugins/KIT.ConfigurationAccess.Memento. File ist der Pfad der
        /// Beschreibung ohne Endung, relativ zum Programmordner oder darin.
        /// </summary>
        public static string GetDataSetURI(DataSetTarget Target, string File)
        {
            if (string.IsNullOrEmpty(File))
                throw new ArgumentNullException(nameof(File));
            string Base = GetInstallationBasePath();
            if (Path.IsPathRooted(File) && File.StartsWith(Base, StringComparison.InvariantCultureIgnoreCase))
                File = File.Substring(Base.Length).TrimStart('\\', '/');
            return $"{Target}://localhost/{File.Replace('\\', '/')}";
        }
    }
}
