using IxvoTia.OfficeKit.DataBase.Maintenance;
using System;
using System.IO;
using System.IO.Compression;
using System.Text.RegularExpressions;

namespace IxvoTia.WinOfficePro5.DataBase.BackupArchives
{
    /// <summary>
    /// Eine Datei eines Archivblocks: entweder aus einem gelesenen Archiv oder zum Schreiben
    /// vorgemerkt (dann liefert GetStream den Inhalt erst beim Schreiben).
    /// </summary>
    public class DUSArchiveEntry
    {
        private readonly ZipArchiveEntry Entry;
        private readonly GetFileStreamCallback GetStream;
        private readonly IDUSArchiveBlockContainer Container;

        /// <summary>
        /// Eintrag eines gelesenen Archivs.
        /// </summary>
        public DUSArchiveEntry(ZipArchiveEntry Entry, IDUSArchiveBlockContainer Container)
        {
            this.Entry = Entry;
            this.Container = Container;
            ZipEntryPath = Entry.FullName.Replace('/', '\\');
            var prefix = Container.Folder + "\\";
            FilePath = ZipEntryPath.StartsWith(prefix, StringComparison.OrdinalIgnoreCase) ? ZipEntryPath.Substring(prefix.Length) : ZipEntryPath;
        }

        /// <summary>
        /// Zum Schreiben vorgemerkte Datei; FileName ist relativ zum Block.
        /// </summary>
        public DUSArchiveEntry(string FileName, GetFileStreamCallback GetStream, IDUSArchiveBlockContainer Container)
        {
            this.GetStream = GetStream;
            this.Container = Container;
            FilePath = FileName;
            ZipEntryPath = Path.Combine(Container.Folder ?? string.Empty, FileName);
        }

        /// <summary>Pfad relativ zum Block.</summary>
        public string FilePath { get; private set; }
        /// <summary>Voller Pfad im Archiv.</summary>
        public string ZipEntryPath { get; private set; }

        public bool IsValid
        {
            get { return Entry != null ? Entry.Length >= 0 : GetStream != null; }
        }

        /// <summary>
        /// Schreibt die Datei unter Folder ins Archiv, wenn AllowWrite(Dateipfad, Mandant) es
        /// zulässt.
        /// </summary>
        public bool WriteFile2Zip(string Folder, string MandantName, ZipArchive Archive, Func<string, string, bool> AllowWrite)
        {
            if (GetStream == null || (AllowWrite != null && !AllowWrite(FilePath, MandantName)))
                return false;
            var target = Archive.CreateEntry(Path.Combine(Folder, FilePath));
            using (var source = GetStream(FilePath))
            using (var s = target.Open())
                source.CopyTo(s);
            return true;
        }

        /// <summary>
        /// Stellt die Datei unter TargetDirectory wieder her. Wird unter einem anderen Mandanten
        /// wiederhergestellt, so wird der Name des Original-Mandanten im Pfad ersetzt (z.B.
        /// "OF_AData.ofdb" wird "OF_BData.ofdb"). BeforeWrite erhält den Zielpfad und kann
        /// abbrechen.
        /// </summary>
        public bool WriteZip2File(string TargetDirectory, string Mandant, Func<string, bool> BeforeWrite)
        {
            if (Entry == null)
                return false;
            var relative = FilePath;
            var original = Container.MandantName;
            if (!string.IsNullOrEmpty(Mandant) && !string.IsNullOrEmpty(original)
                && original != DUSArchiveBlockBase<UserDbInfo>.UserBlockKey
                && !string.Equals(original, Mandant, StringComparison.OrdinalIgnoreCase))
                relative = Regex.Replace(relative, Regex.Escape(original), Mandant.Replace("$", "$$"), RegexOptions.IgnoreCase);
            var target = Path.Combine(TargetDirectory, relative);
            if (BeforeWrite != null && !BeforeWrite(target))
                return false;
            try
            {
                target.EnsureLongPathPostfix(out var longTarget);
                var dir = Path.GetDirectoryName(longTarget);
                if (!string.IsNullOrEmpty(dir))
                    Directory.CreateDirectory(dir);
                using (var source = Entry.Open())
                using (var s = new FileStream(longTarget, FileMode.Create, FileAccess.Write))
                    source.CopyTo(s);
                return true;
            }
            catch (IOException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }
    }
}
