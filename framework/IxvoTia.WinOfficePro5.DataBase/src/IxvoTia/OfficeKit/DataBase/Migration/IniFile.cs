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

        /// <summary>
        /// Der Wert des Schlüssels als Zahl; 0, wenn es ihn nicht gibt oder er keine Zahl ist.
        /// </summary>
        public int ReadInteger(string Section, string Key)
        {
            int.TryParse(ReadString(Section, Key), out var value);
            return value;
        }

        /// <summary>
        /// Setzt den Wert des Schlüssels (legt Abschnitt und Schlüssel bei Bedarf an) und schreibt die Datei neu.
        /// </summary>
        public void IniWriteValue(string Section, string Key, string Value)
        {
            if (!Sections.TryGetValue(Section, out var section))
                Sections[Section] = section = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            section[Key] = Value;
            var text = new StringBuilder();
            foreach (var s in Sections)
            {
                text.Append('[').Append(s.Key).AppendLine("]");
                foreach (var entry in s.Value)
                    text.Append(entry.Key).Append('=').AppendLine(entry.Value);
            }
            File.WriteAllText(FilePath, text.ToString(), Encoding.Default);
        }
    }
}
