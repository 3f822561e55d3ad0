using System;
using System.Collections.Generic;
using System.Linq;
using WeCantSpell.Hunspell;

namespace NHunspell
{
    /// <summary>
    /// Stand-in für NHunspell.Hunspell: Rechtschreibprüfung mit einem Hunspell-Wörterbuch (.aff/.dic).
    /// Prüfen, Vorschläge und das Hinzufügen/Entfernen von Wörtern zur Laufzeit leistet
    /// WeCantSpell.Hunspell; Stamm, Analyse und Wortformen werden aus dessen Wurzelwörtern gebildet.
    /// </summary>
    public class Hunspell : IDisposable
    {
        private WordList Woerter;

        public Hunspell(string affFile, string dictFile)
        {
            Woerter = WordList.CreateFromFiles(dictFile, affFile);
        }

        public bool IsDisposed { get; private set; }

        public bool Spell(string word)
        {
            return Woerter.Check(word);
        }

        public List<string> Suggest(string word)
        {
            return Woerter.Suggest(word).ToList();
        }

        /// <summary>Nimmt das Wort ohne Affixe in das geladene Wörterbuch auf (nicht in die Datei).</summary>
        public bool Add(string word)
        {
            return Woerter.Add(word);
        }

        /// <summary>Nimmt das Wort mit den Affixen des Beispielworts auf (ohne Beispiel im Wörterbuch: ohne Affixe).</summary>
        public bool AddWithAffix(string word, string example)
        {
            var Beispiel = Woerter[example];
            if (Beispiel.Length == 0)
                return Woerter.Add(word);
            return Woerter.Add(word, Beispiel[0]);
        }

        public bool Remove(string word)
        {
            return Woerter.Remove(word) > 0;
        }

        /// <summary>Die Wurzelwörter, aus denen das Wort gebildet ist (leer bei unbekanntem Wort).</summary>
        public List<string> Stem(string word)
        {
            var Ergebnis = Woerter.CheckDetails(word);
            var Staemme = new List<string>();
            if (Ergebnis.Correct)
                Staemme.Add(string.IsNullOrEmpty(Ergebnis.Root) ? word : Ergebnis.Root);
            return Staemme;
        }

        /// <summary>Je Stamm "st:Stamm", gefolgt von den Morphologie-Angaben des Wörterbuchs.</summary>
        public List<string> Analyze(string word)
        {
            var Analysen = new List<string>();
            foreach (var Stamm in Stem(word))
            {
                var Angaben = new List<string> { "st:" + Stamm };
                foreach (var Detail in Woerter[Stamm])
                    Angaben.AddRange(Detail.Morphs);
                Analysen.Add(string.Join(" ", Angaben));
            }
            return Analysen;
        }

        /// <summary>
        /// Bildet die Formen des Worts, die dem Muster entsprechen: die Endung, die das Muster an seinen
        /// Stamm hängt, an den Stamm des Worts gehängt, sofern das Ergebnis richtig geschrieben ist.
        /// </summary>
        public List<string> Generate(string word, string sample)
        {
            var Formen = new List<string>();
            foreach (var MusterStamm in Stem(sample).Where(s => sample.StartsWith(s, StringComparison.Ordinal)))
            {
                var Endung = sample.Substring(MusterStamm.Length);
                foreach (var Stamm in Stem(word))
                {
                    var Form = Stamm + Endung;
                    if (!Formen.Contains(Form) && Spell(Form))
                        Formen.Add(Form);
                }
            }
            return Formen;
        }

        public void Dispose()
        {
            Woerter = null;
            IsDisposed = true;
        }
    }
}
