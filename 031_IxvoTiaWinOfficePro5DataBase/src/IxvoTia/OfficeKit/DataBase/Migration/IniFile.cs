using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace IxvoTia.OfficeKit.DataBase.Migration
{
    /// <summary>
    /// Liest eine Windows-INI-Datei ([Abschnitt], Schlüssel=Wert; Kommentare mit ';'). Abschnitte
    /// und Schlüssel werden ohne Rücksicht auf Groß-/Kleinschreibung gefunden.
    /// </summary>
    public class IniFile
    {
        private readonly Dictionary<string, Dictionary<string, string>> Sections =
            new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);

        public IniFile(string FilePath)
        {
            this.FilePath = FilePath;
            Dictionary<string, string> section = null;
            foreach (var raw in File.ReadAllLines(FilePath, Encoding.Default))
            {
                var line = raw.Trim();
                if (line.Length == 0 || line.StartsWith(";"))
                    continue;
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    var name = line.Substring(1, line.Length - 2).Trim();
                    if (!Sections.TryGetValue(name, out section))
                        Sections[name] = section = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    continue;
                }
                var eq = line.IndexOf('=');
                if (section == null || eq <= 0)
                    continue;
                section[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
            }
        }

        public string FilePath { get; private set; }

        /// <summary>
        /// Der Wert des Schlüssels, oder eine leere Zeichenfolge, wenn es ihn nicht gibt.
        /// </summary>
        public string ReadString(string Section, string Key)
        {
            return Sections.TryGetValue(Section, out var section) && section.TryGetValue(Key, out var value) ? value : string.Empty;
        }
    }
}
