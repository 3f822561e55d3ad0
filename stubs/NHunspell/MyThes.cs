/*
 * Loads a MyThes .dat thesaurus into a case-insensitive dictionary and answers a lookup with the
 * word's own entry or, failing that, with the entry of the first Hunspell stem that has one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace NHunspell
{
    /// <summary>
    /// Stand-in für NHunspell.MyThes: Thesaurus aus einer th_*.dat-Datei (UTF-8; erste Zeile nennt die Kodierung,
    /// dann je Eintrag "Wort|Anzahl" und so viele Zeilen "(Wortart)|Synonym|Synonym...").
    /// </summary>
    public class MyThes
    {
        private readonly Dictionary<string, List<ThesMeaning>> Eintraege = new Dictionary<string, List<ThesMeaning>>(StringComparer.OrdinalIgnoreCase);

        public MyThes(string datFile)
        {
            var Zeilen = File.ReadAllLines(datFile, Encoding.UTF8);
            for (int i = 1; i < Zeilen.Length; i++)
            {
                var Kopf = Zeilen[i].Split('|');
                int Anzahl;
                if (Kopf.Length != 2 || !int.TryParse(Kopf[1], out Anzahl))
                    continue;
                var Bedeutungen = new List<ThesMeaning>();
                for (int j = 0; j < Anzahl && i + 1 < Zeilen.Length; j++)
                {
                    var Teile = Zeilen[++i].Split('|');
                    Bedeutungen.Add(new ThesMeaning(Teile[0], Teile.Skip(1).ToList()));
                }
                Eintraege[Kopf[0]] = Bedeutungen;
            }
        }

        /// <summary>Die Bedeutungen des Worts, sonst die seines Stamms; null, wenn es keine gibt.</summary>
        public ThesResult Lookup(string word, Hunspell stemming)
        {
            List<ThesMeaning> Bedeutungen;
            if (Eintraege.TryGetValue(word, out Bedeutungen))
                return new ThesResult(Bedeutungen);
            foreach (var Stamm in stemming.Stem(word))
            {
                if (Eintraege.TryGetValue(Stamm, out Bedeutungen))
                    return new ThesResult(Bedeutungen);
            }
            return null;
        }
    }

    public class ThesResult
    {
        internal ThesResult(List<ThesMeaning> Meanings)
        {
            this.Meanings = Meanings;
        }

        public List<ThesMeaning> Meanings { get; private set; }
    }

    public class ThesMeaning
    {
        internal ThesMeaning(string Description, List<string> Synonyms)
        {
            this.Description = Description;
            this.Synonyms = Synonyms;
        }

        public string Description { get; private set; }

        public List<string> Synonyms { get; private set; }
    }
}
