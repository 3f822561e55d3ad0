using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO;

namespace IxvoTia.OfficeKit.Helpers
{
    /// <summary>
    /// Eine INI-Datei im Speicher: Abschnitte [Name] mit Zeilen Schlüssel=Wert; Zeilen mit ; oder #
    /// am Anfang sind Kommentare. Die Reihenfolge der Abschnitte und Schlüssel bleibt erhalten.
    /// Ein fehlender Wert liest sich als null.
    /// </summary>
    public abstract class IniFile_InMemory
    {
        private readonly StringComparer Comparer;
        private readonly List<KeyValuePair<string, List<KeyValuePair<string, string>>>> Sections
            = new List<KeyValuePair<string, List<KeyValuePair<string, string>>>>();

        protected IniFile_InMemory(bool IgnoreCase)
        {
            Comparer = IgnoreCase ? StringComparer.OrdinalIgnoreCase : StringComparer.Ordinal;
        }

        public string this[string Section, string Key]
        {
            get
            {
                var Entries = FindSection(Section);
                if (Entries == null)
                    return null;
                int i = Entries.FindIndex(e => Comparer.Equals(e.Key, Key));
                return i < 0 ? null : Entries[i].Value;
            }
            set
            {
                var Entries = FindSection(Section);
                if (Entries == null)
                {
                    Entries = new List<KeyValuePair<string, string>>();
                    Sections.Add(new KeyValuePair<string, List<KeyValuePair<string, string>>>(Section, Entries));
                }
                int i = Entries.FindIndex(e => Comparer.Equals(e.Key, Key));
                if (value == null)
                {
                    if (i >= 0)
                        Entries.RemoveAt(i);
                }
                else if (i < 0)
                    Entries.Add(new KeyValuePair<string, string>(Key, value));
                else
                    Entries[i] = new KeyValuePair<string, string>(Entries[i].Key, value);
            }
        }

        /// <summary>
        /// Die Einträge eines Abschnitts als Wörterbuch (eine Kopie, bei doppelten Schlüsseln gilt
        /// der letzte); null, wenn es den Abschnitt nicht gibt.
        /// </summary>
        public Dictionary<string, string> this[string Section]
        {
            get
            {
                var Entries = FindSection(Section);
                if (Entries == null)
                    return null;
                var result = new Dictionary<string, string>(Comparer);
                foreach (var e in Entries)
                    result[e.Key] = e.Value;
                return result;
            }
        }

        /// <summary>Schreibt den Inhalt in die Datei.</summary>
        public abstract void Write();

        /// <summary>Die Abschnitte mit ihren Einträgen in Dateireihenfolge.</summary>
        public IEnumerable<KeyValuePair<string, IEnumerable<KeyValuePair<string, string>>>> Enumerate()
        {
            return Sections.Select(s => new KeyValuePair<string, IEnumerable<KeyValuePair<string, string>>>(s.Key, s.Value.ToArray()));
        }

        private List<KeyValuePair<string, string>> FindSection(string Section)
        {
            int i = Sections.FindIndex(s => Comparer.Equals(s.Key, Section));
            return i < 0 ? null : Sections[i].Value;
        }

        /// <summary>Liest INI-Text ein; Einträge vor dem ersten Abschnitt gehören zum Abschnitt "".</summary>
        protected void Parse(string Text)
        {
            string Section = string.Empty;
            using (var Reader = new StringReader(Text ?? string.Empty))
            {
                string Line;
                while ((Line = Reader.ReadLine()) != null)
                {
                    Line = Line.Trim();
                    if (Line.Length == 0 || Line[0] == ';' || Line[0] == '#')
                        continue;
                    if (Line[0] == '[' && Line[Line.Length - 1] == ']')
                    {
                        Section = Line.Substring(1, Line.Length - 2).Trim();
                        if (FindSection(Section) == null)
                            Sections.Add(new KeyValuePair<string, List<KeyValuePair<string, string>>>(Section, new List<KeyValuePair<string, string>>()));
                        continue;
                    }
                    int Split = Line.IndexOf('=');
                    if (Split <= 0)
                        continue;
                    this[Section, Line.Substring(0, Split).Trim()] = Line.Substring(Split + 1).Trim();
                }
            }
        }

        /// <summary>
        /// Fügt INI-Dateien zusammen: Abschnitte und Schlüssel in der Reihenfolge der Dateien, ein späterer
        /// Wert ersetzt einen früheren; auch leere Abschnitte bleiben erhalten. Mit IgnoreCase stehen alle Namen
        /// in Kleinbuchstaben.
        /// </summary>
        public static IniFile_InMemory Join(IniFile_InMemory[] Files, bool IgnoreCase)
        {
            var Result = new JoinedIniFile(IgnoreCase);
            Func<string, string> Name = n => IgnoreCase ? n.ToLowerInvariant() : n;
            foreach (var File in Files)
                foreach (var Section in File.Enumerate())
                {
                    if (Result.FindSection(Section.Key) == null)
                        Result.Sections.Add(new KeyValuePair<string, List<KeyValuePair<string, string>>>(Name(Section.Key), new List<KeyValuePair<string, string>>()));
                    foreach (var Entry in Section.Value)
                        Result[Section.Key, Name(Entry.Key)] = Entry.Value;
                }
            return Result;
        }

        private sealed class JoinedIniFile : IniFile_InMemory
        {
            public JoinedIniFile(bool IgnoreCase) : base(IgnoreCase) { }

            public override void Write()
            {
                throw new InvalidOperationException("Zusammengefügte INI-Dateien haben keine Datei zum Schreiben.");
            }
        }

        /// <summary>Der Inhalt als INI-Text.</summary>
        protected string Render()
        {
            var sb = new StringBuilder();
            foreach (var Section in Sections)
            {
                if (Section.Key.Length > 0 || sb.Length > 0)
                    sb.Append('[').Append(Section.Key).AppendLine("]");
                foreach (var Entry in Section.Value)
                    sb.Append(Entry.Key).Append('=').AppendLine(Entry.Value);
                sb.AppendLine();
            }
            return sb.ToString();
        }
    }

    /// <summary>
    /// Eine INI-Datei, die unter dem Konto Impersonator gelesen und geschrieben wird.
    /// </summary>
    public class IniFile_InMemory<Impersonator> : IniFile_InMemory
        where Impersonator : ImpersonatorBase, new()
    {
        /// <summary>
        /// isReadOnly: setzen die Aufrufer gerade, wenn sie die Datei (neu) schreiben; Lesen und
        /// Write hängen nicht davon ab. firstStart: eine fehlende Datei beginnt leer. bubbleExceptions:
        /// Lesefehler (auch eine fehlende Datei außerhalb des ersten Starts) werden geworfen, sonst
        /// protokolliert, und die Datei beginnt leer. Schlüssel gelten ohne Rücksicht auf
        /// Groß-/Kleinschreibung.
        /// </summary>
        public IniFile_InMemory(string Path, bool isReadOnly, bool firstStart, bool bubbleExceptions = false)
            : base(true)
        {
            this.Path = Path ?? throw new ArgumentNullException(nameof(Path));
            try
            {
                if (File<Impersonator>.Exists(Path))
                    Parse(File<Impersonator>.ReadAllText(Path));
                else if (!firstStart)
                    throw new FileNotFoundException("Die INI-Datei fehlt.", Path);
            }
            catch (Exception ex) when (!bubbleExceptions)
            {
                System.Diagnostics.Trace.TraceWarning("INI-Datei {0} konnte nicht gelesen werden: {1}", Path, ex.Message);
            }
        }

        public string Path { get; private set; }

        public override void Write()
        {
            File<Impersonator>.WriteAllText(Path, Render(), Encoding.UTF8);
        }
    }

    /// <summary>
    /// Eine INI-Datei aus einem Text (z.B. einer eingebetteten Ressource). Write schreibt den Inhalt
    /// zurück in Text; isReadOnly wie bei IniFile_InMemory&lt;Impersonator&gt;.
    /// </summary>
    public class IniFile_FromString : IniFile_InMemory
    {
        public IniFile_FromString(string Text, bool isReadOnly, bool IgnoreCase)
            : base(IgnoreCase)
        {
            this.Text = Text;
            Parse(Text);
        }

        public string Text { get; private set; }

        public override void Write()
        {
            Text = Render();
        }
    }
}
