using System;
using System.IO;

namespace IxvoTia.WinOfficePro5.DataBase.BackupArchives
{
    /// <summary>
    /// Hilfen für Dateipfade über der Windows-Grenze von 260 Zeichen: solche Pfade werden mit dem
    /// Präfix \\?\ angesprochen.
    /// </summary>
    public static class ZipExtensionsLongPath
    {
        public const string LongPathPrefix = @"\\?\";
        private const int MaxPath = 260;

        /// <summary>
        /// Schaltet unter .NET 4.6.2 und neuer die Unterstützung langer Pfade ein, soweit die
        /// Laufzeit den Schalter kennt.
        /// </summary>
        public static void OptionalActivateLongPath()
        {
            AppContext.SetSwitch("Switch.System.IO.UseLegacyPathHandling", false);
            AppContext.SetSwitch("Switch.System.IO.BlockLongPaths", false);
        }

        public static bool IsLongPath(this string path)
        {
            return path != null && path.Length >= MaxPath;
        }

        /// <summary>
        /// True, wenn der Pfad das Präfix trägt; path erhält dann den Pfad ohne Präfix.
        /// </summary>
        public static bool HasLongPathPostfix(this string path, out string pathWithout)
        {
            if (path != null && path.StartsWith(LongPathPrefix, StringComparison.Ordinal))
            {
                pathWithout = path.Substring(LongPathPrefix.Length);
                return true;
            }
            pathWithout = path;
            return false;
        }

        /// <summary>
        /// Liefert den Pfad mit Präfix, wenn er lang ist oder schon eines trägt; der Rückgabewert
        /// sagt, ob das so ist.
        /// </summary>
        public static bool EnsureLongPathPostfix(this string path, out string longPath)
        {
            if (path.HasLongPathPostfix(out var plain))
            {
                longPath = path;
                return true;
            }
            if (plain.IsLongPath())
            {
                longPath = LongPathPrefix + Path.GetFullPath(plain);
                return true;
            }
            longPath = path;
            return false;
        }

        private static string ToLongPath(string path)
        {
            path.EnsureLongPathPostfix(out var longPath);
            return longPath;
        }

        public static FileStream FileOpenRead(string path)
        {
            return new FileStream(ToLongPath(path), FileMode.Open, FileAccess.Read, FileShare.Read);
        }

        public static byte[] ReadAllBytes(string path)
        {
            return File.ReadAllBytes(ToLongPath(path));
        }

        public static void WriteAllBytes(string path, byte[] bytes)
        {
            File.WriteAllBytes(ToLongPath(path), bytes);
        }
    }
}
