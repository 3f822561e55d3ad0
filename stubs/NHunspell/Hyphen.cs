using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace NHunspell
{
    /// <summary>
    /// Stand-in für NHunspell.Hyphen: Silbentrennung nach den Mustern einer Trennmuster-Datei
    /// (hyph_*.dic in UTF-8: erste Zeile nennt die Kodierung, dann je Zeile ein Muster wie "1ba" oder ".ab3c";
    /// eine ungerade Ziffer erlaubt die Trennung an ihrer Stelle, die größte Ziffer gilt).
    /// </summary>
    public class Hyphen : IDisposable
    {
        private const int MindestLaenge = 2;
        private Dictionary<string, int[]> Muster = new Dictionary<string, int[]>();

        public Hyphen(string dictFile)
        {
            var Zeilen = File.ReadAllLines(dictFile, Encoding.UTF8);
            for (int i = 1; i < Zeilen.Length; i++)
            {
                var Zeile = Zeilen[i].Trim();
                if (Zeile.Length == 0 || Zeile.StartsWith("%") || Zeile.Contains("HYPHENMIN"))
                    continue;
                var Buchstaben = new StringBuilder();
                var Werte = new List<int> { 0 };
                foreach (var c in Zeile)
                {
                    if (char.IsDigit(c))
                        Werte[Werte.Count - 1] = c - '0';
                    else
                    {
                        Buchstaben.Append(char.ToLowerInvariant(c));
                        Werte.Add(0);
                    }
                }
                Muster[Buchstaben.ToString()] = Werte.ToArray();
            }
        }

        public bool IsDisposed { get; private set; }

        /// <summary>Das Wort mit '=' an jeder erlaubten Trennstelle, z.B. "Rech=nung".</summary>
        public HyphenResult Hyphenate(string word)
        {
            var Wort = "." + word.ToLowerInvariant() + ".";
            var Punkte = new int[Wort.Length + 1];
            for (int Anfang = 0; Anfang < Wort.Length; Anfang++)
            {
                for (int Ende = Anfang + 1; Ende <= Wort.Length; Ende++)
                {
                    int[] Werte;
                    if (Muster.TryGetValue(Wort.Substring(Anfang, Ende - Anfang), out Werte))
                    {
                        for (int k = 0; k < Werte.Length; k++)
                            Punkte[Anfang + k] = Math.Max(Punkte[Anfang + k], Werte[k]);
                    }
                }
            }
            var Ergebnis = new StringBuilder();
            for (int i = 0; i < word.Length; i++)
            {
                // Punkte[i + 1] steht vor dem Buchstaben i des Worts (Wort beginnt mit dem Punkt).
                if (i >= MindestLaenge && word.Length - i >= MindestLaenge && Punkte[i + 1] % 2 == 1)
                    Ergebnis.Append('=');
                Ergebnis.Append(word[i]);
            }
            return new HyphenResult(Ergebnis.ToString());
        }

        public void Dispose()
        {
            Muster = null;
            IsDisposed = true;
        }
    }

    public class HyphenResult
    {
        internal HyphenResult(string HyphenatedWord)
        {
            this.HyphenatedWord = HyphenatedWord;
        }

        public string HyphenatedWord { get; private set; }
    }
}
