/*
 * Provides spell checking, suggestions, morphology, hyphenation and thesaurus lookup through
 * NHunspell. The constructor takes file paths from NHunspellInfo.GetInfo and builds the Hunspell
 * speller. The user dictionary, the hyphenator and the thesaurus are then loaded inside an action
 * run as OFAdmin. A thesaurus that fails to load leaves Thesaurus null, and ThesLookup then
 * returns null. The extension AddDictionary loads a word list line by line into a Hunspell
 * instance under a chosen impersonation.
 */
using System;
using System.IO;
using IxvoTia.Wo5.Constants;
using IxvoTia.OfficeKit.Memento;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.OfficeKit.LifetimeServices;
using IxvoTia.Wo5.GUITools.Controls.OKRichTextEditor;
using IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO;
using IxvoTia.OfficeKit.Plugin;
using NHunspell;

namespace IxvoTia.Wo5.Tools
{
    #region Spell and Hyphen-Service
    internal class SpellingService : KITDisposableMarshalByRefObject, ISpellingService, IKitServiceService
    {
        private Hunspell Speller;
        private Hyphen Hyphener;
        private MyThes Thesaurus;


        public SpellingService()
        {
            var nh = NHunspellInfo.GetInfo();
            // user.dic and the thesaurus data file are looked for in the same folder as the main
            // dictionary.
            var BaseDir = Path.GetDirectoryName(nh.Spelling_DIC_Filename);
            var UserDic = Path.Combine(BaseDir, "user.dic");
            Speller = new Hunspell(nh.Spelling_AFF_Filename, nh.Spelling_DIC_Filename);
            // The user dictionary is added only if it exists; any exception from the thesaurus
            // constructor is swallowed so the service still starts without it.
            new Action(() =>
                {
                    if (File.Exists(UserDic))
                        Speller.AddDictionary<OFAdmin>(UserDic);
                    Hyphener = new Hyphen(nh.Hyphen_DIC_Filename);
                    try
                    {
                        var ThesDat = Path.Combine(BaseDir, "th_de_DE.dat");
                        Thesaurus = new MyThes(ThesDat);
                    }
                    catch (Exception) {}
                }
            ).InvokeAs<OFAdmin>();
        }

        public bool SpellCheck(string Word)
        {
            return Speller.Spell(Word);
        }

        /// <summary>
        /// Returns one result per input word, in the same order; the array overloads below follow
        /// the same pattern.
        /// </summary>
        public bool[] SpellCheck(string[] Words)
        {
            bool[] spell = new bool[Words.Length];
            for (int i = 0; i < Words.Length; ++i)
                spell[i] = Speller.Spell(Words[i]);
            return spell;
        }

        public string[] SpellSuggest(string Word)
        {
            return Speller.Suggest(Word).ToArray();
        }

        public string[][] SpellSuggest(string[] Words)
        {
            string[][] suggests = new string[Words.Length][];
            for (int i = 0; i < Words.Length; ++i)
                suggests[i] = Speller.Suggest(Words[i]).ToArray();
            return suggests;
        }

        public bool SpellAdd(string Word)
        {
            return Speller.Add(Word);
        }

        public bool SpellAddWithAffix(string Word, string Affix)
        {
            return Speller.AddWithAffix(Word, Affix);
        }

        public bool SpellRemove(string Word)
        {
            return Speller.Remove(Word);
        }

        /// <summary>
        /// Reads the word list without impersonation; the generic overload lets the caller pick the
        /// impersonation used for the existence check and read.
        /// </summary>
        public bool SpellAddDictionary(string DicName)
        {
            return Speller.AddDictionary<NoImpersonation>(DicName);
        }

        public bool SpellAddDictionary<Impersonator>(string DicName)
            where Impersonator : ImpersonatorBase, new()
        {
            return Speller.AddDictionary<Impersonator>(DicName);
        }

        public string[] SpellAnalyse(string Word)
        {
            return Speller.Analyze(Word).ToArray();
        }

        public string[] SpellStem(string Word)
        {
            return Speller.Stem(Word).ToArray();
        }

        public string[] SpellGenerate(string Word, string Sample)
        {
            return Speller.Generate(Word, Sample).ToArray();
        }


        public string[] HyphenSuggest(string Word)
        {
            // HyphenatedWord marks break points with '=', so a result such as "a=b=c" yields the
            // three parts "a", "b" and "c".
            return Hyphener.Hyphenate(Word).HyphenatedWord.Split('=');
        }

        public string[][] HyphenSuggest(string[] Words)
        {
            string[][] hyph = new string[Words.Length][];
            for (int i = 0; i < Words.Length; ++i)
                hyph[i] = HyphenSuggest(Words[i]);
            return hyph;
        }

        /// <summary>
        /// Each row starts with the meaning's description, followed by its synonyms, so a meaning
        /// with two synonyms gives a three-element row. Null is returned when no thesaurus is
        /// loaded or the lookup finds nothing.
        /// </summary>
        public string[][] ThesLookup(string Word)
        {
            if (Thesaurus != null)
            {
                var thres = Thesaurus.Lookup(Word, Speller);
                if (thres == null)
                    return null;
                var result = new string[thres.Meanings.Count][];
                for (int i = 0; i < result.Length; ++i)
                {
                    var r = new string[thres.Meanings[i].Synonyms.Count + 1];
                    r[0] = thres.Meanings[i].Description;
                    for (int j = 1; j < r.Length; ++j)
                        r[j] = thres.Meanings[i].Synonyms[j - 1];
                    result[i] = r;
                }
                return result;
            }
            else
                return null;
        }

        #region IDisposable Members

        /// <summary>
        /// The fields are set to null after disposal, so a repeated call skips them.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (Speller != null && !Speller.IsDisposed)
            {
                Speller.Dispose();
                Speller = null;
            }
            if (Hyphener != null && !Hyphener.IsDisposed)
            {
                Hyphener.Dispose();
                Hyphener = null;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The finalizer also goes through Dispose, passing false.
        /// </summary>
        ~SpellingService()
        {
            Dispose(false);
        }
        #endregion
    }

    internal static class HunspellExtensions
    { 

        /// <summary>
        /// Returns false if the file does not exist. Otherwise each line is passed to Add, and the
        /// result is true only if every Add returned true; adding continues after a failed line,
        /// and an empty file gives true.
        /// </summary>
        internal static bool AddDictionary<Impersonator>(this Hunspell hunspell, string DictionaryFile)
                where Impersonator : ImpersonatorBase, new()
        {
            if (!File<Impersonator>.Exists(DictionaryFile))
                return false;
            bool b = true;
            foreach (var s in File<Impersonator>.ReadAllLines(DictionaryFile))
                b &= hunspell.Add(s);
            return b;
        }
    }
    #endregion

}
