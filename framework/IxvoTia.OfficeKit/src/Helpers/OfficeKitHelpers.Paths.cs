using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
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
            /// <summary>
            /// Beschreibungen über die Benutzer-/Berechtigungsdatenbank (Benutzerverwaltung): grid-Beschreibungen
            /// im Ordner der Datenbank-Werkzeuge (AuthDataFolder), wie BenutzerDbInfoHandling sie adressiert.
            /// </summary>
            AuthData,
            /// <summary>
            /// Suchbeschreibungen, die ein Steuerelement oder Plugin neben seiner Assembly mitbringt: grid-Beschreibungen
            /// (die eines Steuerelements im Programmordner, z.B. KIT.LookupSession.Anrede, im gemeinsamen Ordner Plugins).
            /// </summary>
            Resource,
            /// <summary>
            /// Beschreibungen der geplanten Jobs (JobService: KIT.Jobs.Scheduled, .Active, .All): grid-Beschreibungen.
            /// </summary>
            OKJobs,
            /// <summary>
            /// Beschreibungen über die Mandantendatenbank, die ein Plugin neben seiner Assembly mitbringt
            /// (z.B. die SMTP-Einstellungen der E-Mail-Fassade): grid-Beschreibungen.
            /// </summary>
            Lokal,
            /// <summary>
            /// Beschreibungen, die ein Zusatz-Plugin neben seiner Assembly mitbringt (z.B. KIT.MenuConfig des Menüs):
            /// grid-Beschreibungen mit der Kategorie Addin (KIT.MenuConfig.Addin).
            /// </summary>
            Addin,
        }

        /// <summary>
        /// Der Programmordner: der Ordner der Framework-Assembly.
        /// </summary>
        public static string GetInstallationBasePath()
        {
            return Path.GetDirectoryName(typeof(OfficeKitHelpers).Assembly.Location);
        }

        /// <summary>
        /// Name der Datei, in die das Setup die Angaben dieser Installation schreibt (Abschnitte
        /// [installer] mit installtype/firststarttype, [database] mit instancename, sa, sapw,
        /// dbfilepath, [support], [printmanager]).
        /// </summary>
        public const string InstallationIniFileName = "Installation.ini";

        /// <summary>
        /// Die Installations-INI: Folder (oder, wenn null, der Programmordner) + Installation.ini.
        /// Eine fehlende oder unlesbare Datei ergibt eine leere INI (alle Werte null); gelesen wird
        /// ohne Impersonation. isReadOnly: die INI kann nicht zurückgeschrieben werden.
        /// </summary>
        public static IniFile_InMemory GetInstallationIni(bool isReadOnly = true, string Folder = null)
        {
            string IniPath = Path.Combine(string.IsNullOrEmpty(Folder) ? GetInstallationBasePath() : Folder, InstallationIniFileName);
            return new IniFile_InMemory<Remoting.Helpers.ImpersonatedIO.NoImpersonation>(IniPath, isReadOnly, true, false);
        }

        /// <summary>
        /// Die Installationsart dieses Rechners aus der Installations-INI ([installer] installtype,
        /// Name eines InstallType-Wertes, Groß-/Kleinschreibung egal); NotRelevant, wenn sie fehlt
        /// oder unbekannt ist. Server ist [database] instancename, FirstStartType [installer]
        /// firststarttype (der Name des vorgesehenen Ersteinrichtungstyps); beide null, wenn nicht
        /// eingetragen.
        /// </summary>
        public static global::IxvoTia.WinOfficePro5.DataBase.Wizards.FirstStart.InstallType GetInstallTypeOfThisInstance(out string Server, out string FirstStartType)
        {
            var Ini = GetInstallationIni(true, null);
            Server = Ini["database", "instancename"];
            FirstStartType = Ini["installer", "firststarttype"];
            string TypeName = Ini["installer", "installtype"];
            if (!string.IsNullOrWhiteSpace(TypeName)
                && Enum.TryParse(TypeName.Trim(), true, out global::IxvoTia.WinOfficePro5.DataBase.Wizards.FirstStart.InstallType Result)
                && !int.TryParse(TypeName.Trim(), out _))
                return Result;
            return global::IxvoTia.WinOfficePro5.DataBase.Wizards.FirstStart.InstallType.NotRelevant;
        }

        /// <summary>
        /// Der Datenordner eines Programmbereichs (für alle Benutzer des Rechners; außerhalb von
        /// Windows der Datenordner des Benutzers, dort angelegt, wenn er fehlt).
        /// </summary>
        public static string GetApplicationDataPath(string section)
        {
            if (string.IsNullOrEmpty(section))
                throw new ArgumentNullException(nameof(section));
            var Folder = Environment.OSVersion.Platform == PlatformID.Win32NT
                ? Environment.SpecialFolder.CommonApplicationData
                : Environment.SpecialFolder.LocalApplicationData;
            string Result = Path.Combine(Environment.GetFolderPath(Folder), section);
            // Unter Windows legt die Installation den Ordner an, sonst entsteht er beim ersten Gebrauch.
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                Directory.CreateDirectory(Result);
            return Result;
        }

        private static string BaseSection => string.IsNullOrEmpty(ServerPluginAccess.PrgSectionBase) ? IxvoTia.Wo5.Constants.Wo5Consts.PrgName_Technical : ServerPluginAccess.PrgSectionBase;

        /// <summary>
        /// Der Ordner einer Assembly relativ zum Programmordner (z.B. Plugins\KIT_PrintManager); die Aufrufer
        /// setzen ihn unter den Programm- oder den Datenordner. Liegt die Assembly außerhalb des
        /// Programmordners, ihr voller Ordner.
        /// </summary>
        public static string GetAssemblyStorageFolder(this Assembly assembly)
        {
            if (assembly == null)
                throw new ArgumentNullException(nameof(assembly));
            string Folder = Path.GetDirectoryName(assembly.Location);
            string Base = GetInstallationBasePath();
            if (Folder.StartsWith(Base, StringComparison.InvariantCultureIgnoreCase))
                return Folder.Substring(Base.Length).TrimStart('\\', '/');
            return Folder;
        }

        /// <summary>
        /// Der gemeinsame Ordner der Plugins relativ zum Programmordner.
        /// </summary>
        public static string GetSharedAssemblyStorageFolder()
        {
            return "Plugins";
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
        /// Der Datenordner der aufrufenden Assembly (wie GetAssemblyStorageFolder).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetCallerAssemblyFolder()
        {
            return GetAssemblyStorageFolder(Assembly.GetCallingAssembly());
        }

        /// <summary>
        /// Verbindet die nicht leeren Teile (ohne umgebende Leerzeichen) mit Separator:
        /// { "Acme", "", "4711" } und "_" ergibt "Acme_4711".
        /// </summary>
        public static string ConcatStrings(string[] Parts, string Separator)
        {
            if (Parts == null)
                return string.Empty;
            return string.Join(Separator ?? string.Empty, Parts.Where(p => !string.IsNullOrWhiteSpace(p)).Select(p => p.Trim()));
        }

        /// <summary>
        /// Ersetzt die Zeichen, die in einem Ordnernamen nicht erlaubt sind, durch Replacement.
        /// </summary>
        public static string CleanPathName(string Name, char Replacement)
        {
            if (string.IsNullOrEmpty(Name))
                return Name;
            var Invalid = Path.GetInvalidFileNameChars();
            return new string(Name.Select(c => Invalid.Contains(c) ? Replacement : c).ToArray()).Trim();
        }

        /// <summary>
        /// Gleich, wenn beide fehlen oder beide dieselben Schlüssel mit nach Equal gleichen Werten haben.
        /// </summary>
        public static bool DicEquals<TKey, TValue>(System.Collections.Generic.IDictionary<TKey, TValue> A, System.Collections.Generic.IDictionary<TKey, TValue> B, Func<TValue, TValue, bool> Equal)
        {
            if (A == null || B == null)
                return A == null && B == null;
            if (A.Count != B.Count)
                return false;
            foreach (var item in A)
                if (!B.TryGetValue(item.Key, out TValue other) || !Equal(item.Value, other))
                    return false;
            return true;
        }

        /// <summary>
        /// Ersetzt die Zeichen, die in einem Pfad nicht erlaubt sind (auch * und ?), durch '_';
        /// Trennzeichen bleiben. Steuerzeichen werden mit removeControlCharacters entfernt, sonst
        /// ebenfalls ersetzt.
        /// </summary>
        public static string ReplaceInvalidPathCharacters(string Path, bool removeControlCharacters = false)
        {
            if (string.IsNullOrEmpty(Path))
                return Path;
            var Invalid = System.IO.Path.GetInvalidPathChars().Concat(new[] { '*', '?', '"', '<', '>', '|' }).ToArray();
            var sb = new System.Text.StringBuilder(Path.Length);
            foreach (char c in Path)
            {
                if (char.IsControl(c) && removeControlCharacters)
                    continue;
                sb.Append(char.IsControl(c) || Invalid.Contains(c) ? '_' : c);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Ersetzt die Zeichen, die in einem Dateinamen nicht erlaubt sind, durch '_'.
        /// </summary>
        public static string CleanFileName(string Name)
        {
            return CleanPathName(Name, '_');
        }

        /// <summary>
        /// Trägt den Mandanten in die Markierungsdatei ein, die ein erneutes Auspacken der Updates
        /// und einen neuen Plugin-Scan verlangt (siehe Exist_/Delete_Force_Update_...); false, wenn
        /// das nicht gelang.
        /// </summary>
        public static bool Create_Force_Update_Deployment_And_PluginsScan_File(string Folder, string FileName, string MandantName)
        {
            if (string.IsNullOrEmpty(Folder))
                return false;
            try
            {
                Directory.CreateDirectory(Folder);
                string FilePath = Path.Combine(Folder, FileName);
                var Lines = File.Exists(FilePath)
                    ? File.ReadAllLines(FilePath).Select(l => l.Trim()).Where(l => l.Length > 0).ToList()
                    : new System.Collections.Generic.List<string>();
                if (!string.IsNullOrEmpty(MandantName) && !Lines.Contains(MandantName, StringComparer.OrdinalIgnoreCase))
                    Lines.Add(MandantName);
                File.WriteAllLines(FilePath, Lines);
                return true;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                System.Diagnostics.Trace.TraceError("Markierungsdatei {0} konnte nicht geschrieben werden: {1}", FileName, ex.Message);
                return false;
            }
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
            if (Target == DataSetTarget.Addin)
                return GetDataSetURI(DataSetTarget.grid, File + "." + nameof(DataSetTarget.Addin));
            // Die Adresse braucht einen Ordner: Beschreibungen der Assemblies im Programmordner liegen im gemeinsamen.
            if (string.IsNullOrEmpty(Path.GetDirectoryName(File)))
                File = Path.Combine(GetSharedAssemblyStorageFolder(), File);
            return $"{(Target == DataSetTarget.AuthData || Target == DataSetTarget.OKJobs || Target == DataSetTarget.Resource || Target == DataSetTarget.Lokal ? DataSetTarget.grid : Target)}://localhost/{File.Replace('\\', '/')}";
        }

        /// <summary>Der Ordner der Beschreibungen über die Anmeldedatenbank (DataSetTarget.AuthData), relativ zum Programmordner.</summary>
        public const string AuthDataFolder = "Tools/KIT_DbAdminTools";

        /// <summary>
        /// Die Adresse einer DataSet-Beschreibung eines Plugins: die Datei Name (ohne Endung) im
        /// Ordner der Plugin-Assembly.
        /// </summary>
        public static string GetDataSetURI(DataSetTarget Target, Plugin.HandlingInterfaces.PluginInfo Plugin, string Name)
        {
            if (Plugin == null)
                throw new ArgumentNullException(nameof(Plugin));
            if (string.IsNullOrEmpty(Name))
                throw new ArgumentNullException(nameof(Name));
            Assembly PluginAssembly = Array.Find(AppDomain.CurrentDomain.GetAssemblies(), a => AssemblyName.ReferenceMatchesDefinition(Plugin.AssemblyName, a.GetName()));
            string Folder = Target == DataSetTarget.AuthData ? Path.Combine(GetInstallationBasePath(), AuthDataFolder)
                : PluginAssembly != null && !string.IsNullOrEmpty(PluginAssembly.Location)
                ? Path.GetDirectoryName(PluginAssembly.Location)
                : GetInstallationBasePath();
            return GetDataSetURI(Target, Path.Combine(Folder, Name));
        }

        /// <summary>
        /// Wie GetDataSetURI(Target, Plugin, Name) für die Beschreibung Name.Category (z.B.
        /// KIT.BenutzerVerwaltung_Mandanten.Allgemein); ohne Category wie ohne sie.
        /// </summary>
        public static string GetDataSetURI(DataSetTarget Target, Plugin.HandlingInterfaces.PluginInfo Plugin, string Name, string Category)
        {
            if (string.IsNullOrEmpty(Category))
                return GetDataSetURI(Target, Plugin, Name);
            if (string.IsNullOrEmpty(Name))
                throw new ArgumentNullException(nameof(Name));
            return GetDataSetURI(Target, Plugin, Name + "." + Category);
        }
    }
}
