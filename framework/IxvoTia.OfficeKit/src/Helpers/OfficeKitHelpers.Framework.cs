using System;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;
using IxvoTia.Wo5.Constants;

namespace IxvoTia.OfficeKit.Helpers
{
    // Teil von OfficeKitHelpers (029): Hilfen für Start, Plugin-Cache und Anmeldung.
    public static partial class OfficeKitHelpers
    {
        /// <summary>
        /// Der Pfad relativ zum Programmordner, wenn er darin liegt; sonst unverändert.
        /// </summary>
        public static string TryGetRelativePath(string FilePath)
        {
            string Base = GetInstallationBasePath();
            if (!string.IsNullOrEmpty(FilePath) && !string.IsNullOrEmpty(Base)
                && FilePath.StartsWith(Base, StringComparison.InvariantCultureIgnoreCase))
                return FilePath.Substring(Base.Length).TrimStart('\\', '/');
            return FilePath;
        }

        /// <summary>Packt Daten (GZip) für eine Zwischenablage auf der Platte.</summary>
        public static byte[] TempCompress(byte[] Data)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                using (GZipStream zip = new GZipStream(ms, CompressionMode.Compress, true))
                    zip.Write(Data, 0, Data.Length);
                return ms.ToArray();
            }
        }

        /// <summary>Entpackt mit <see cref="TempCompress"/> gepackte Daten.</summary>
        public static byte[] TempDecompress(byte[] Data)
        {
            using (MemoryStream source = new MemoryStream(Data))
            using (GZipStream zip = new GZipStream(source, CompressionMode.Decompress))
            using (MemoryStream target = new MemoryStream())
            {
                zip.CopyTo(target);
                return target.ToArray();
            }
        }

        /// <summary>
        /// Name des Schlüssel-Containers (Crypto-API, Rechner-Speicher), mit dem die
        /// Anmeldeinformationen (Users.info) dieses Programms verschlüsselt werden.
        /// </summary>
        public static string GetKeyContainerName()
        {
            return Wo5Consts.PrgName_Technical + "." + Wo5Consts.FileName_UsersInfo_Name;
        }

        /// <summary>
        /// Gibt es im Ordner die Markierungsdatei, die ein erneutes Auspacken der Updates und einen
        /// neuen Plugin-Scan verlangt? Führt die Datei Mandanten-Namen (einen je Zeile), gilt sie
        /// nur für diese; eine leere Datei gilt für alle.
        /// </summary>
        public static bool Exist_Force_Update_Deployment_And_PluginsScan_File(string Folder, string FileName, string MandantName)
        {
            if (string.IsNullOrEmpty(Folder))
                return false;
            string path = Path.Combine(Folder, FileName);
            if (!File.Exists(path))
                return false;
            string[] mandanten = ReadMarkerLines(path);
            return mandanten.Length == 0 || mandanten.Contains(MandantName ?? string.Empty, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Nimmt den Mandanten aus der Markierungsdatei; bleibt keiner übrig (oder führte sie keinen),
        /// wird die Datei gelöscht.
        /// </summary>
        public static void Delete_Force_Update_Deployment_And_PluginsScan_File(string Folder, string FileName, string MandantName)
        {
            if (string.IsNullOrEmpty(Folder))
                return;
            string path = Path.Combine(Folder, FileName);
            if (!File.Exists(path))
                return;
            string[] rest = ReadMarkerLines(path)
                .Where(m => !string.Equals(m, MandantName, StringComparison.OrdinalIgnoreCase))
                .ToArray();
            if (rest.Length == 0)
                File.Delete(path);
            else
                File.WriteAllLines(path, rest);
        }

        private static string[] ReadMarkerLines(string path)
        {
            return File.ReadAllLines(path).Select(l => l.Trim()).Where(l => l.Length > 0).ToArray();
        }

        /// <summary>
        /// Löscht die Erledigt-Marken (*.done) der Konfigurationsverteilung im Datenordner des
        /// Programmbereichs, so daß die Konfigurationen beim nächsten Start neu verteilt werden.
        /// </summary>
        public static void DeleteDoneFiles(string Section)
        {
            string folder = GetApplicationDataPath(Section);
            if (!Directory.Exists(folder))
                return;
            foreach (string doneFile in Directory.GetFiles(folder, "*.done", SearchOption.AllDirectories))
                File.Delete(doneFile);
        }

        /// <summary>
        /// Löscht den Plugin-Cache im Datenordner des Programmbereichs (und in seinem
        /// Daten-Unterordner), so daß die Plugins beim nächsten Start neu gesucht werden.
        /// </summary>
        public static void DeletePluginsDotCacheFile(string Section, string DataFolder, string FileName)
        {
            string folder = GetApplicationDataPath(Section);
            foreach (string path in new[] { Path.Combine(folder, FileName), Path.Combine(folder, DataFolder, FileName) })
                if (File.Exists(path))
                    File.Delete(path);
        }

        /// <summary>
        /// Setzt den Zeilenstatus zurück auf State (unverändert, neu oder geändert), nachdem
        /// Werte geschrieben wurden, die den Status nicht ändern sollen.
        /// </summary>
        public static void EnsureRowState(this DataRow Row, DataRowState State)
        {
            if (Row == null || Row.RowState == State)
                return;

            switch (State)
            {
                case DataRowState.Unchanged:
                    Row.AcceptChanges();
                    break;
                case DataRowState.Added:
                    Row.AcceptChanges();
                    Row.SetAdded();
                    break;
                case DataRowState.Modified:
                    if (Row.RowState == DataRowState.Unchanged)
                        Row.SetModified();
                    break;
            }
        }
    }
}
