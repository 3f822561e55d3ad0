/*
 * Parses an affix file and uses its prefix and suffix rules to expand a root word into its
 * inflected forms. The constructor reads the file into two rule tables, ptable for PFX groups and
 * stable for SFX groups. If a SET line names another encoding, parsing aborts and reruns once with
 * that encoding. encodeit compiles each rule's condition pattern into a per-character bit table.
 * AddToWordList adds the root and then calls expand_rootword, which applies suffix rules, then
 * cross-product prefixes to the suffixed forms, then plain prefixes to the root; pfx_add and
 * suf_add test each rule's strip and conditions before appending a form. GetSuffixCodes and
 * GetPrefixCodes list each group's flag and description.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace IxvoTia.Wo5.Tools
{
    /// <summary>
    /// Attempt to provide what the text mode version <code>tryme</code>
    /// programs provide: A testing ground for dictionaries.  By reading in
    /// the ispell affix file, generating some words and then adding all of
    /// the prefixes and suffixes to the mix.
    /// </summary>
    internal sealed class SpellingDictionaryHelpers
    {
        /// <summary>
        /// One rule line of a PFX or SFX group: strip is removed from and appnd added to the word,
        /// achar is the group's flag, xpflg holds the XPRODUCT bit, and numconds says how many
        /// condition bits in conds must be checked.
        /// </summary>
        private struct affent
        {
            public string appnd;
            public string strip;
            public short appndl;
            public short stripl;
            public char achar;
            public char xpflg;
            public short numconds;
            private char[] _conds;
            /// <summary>
            /// conds is allocated on first access into the struct's own field. The allocation only
            /// persists when the property is read through a variable or array element, which is why
            /// encodeit takes the entry by ref. Bit k of conds[c] is set when character c satisfies
            /// condition k.
            /// </summary>
            public char[] conds
            {
                get 
                {
                    if( _conds == null )
                        _conds = new char[SET_SIZE];
                    return _conds;
                }
            }
        }

        /// <summary>
        /// Set to 1 by a FULLSTRIP line; pfx_add and suf_add then accept words whose length equals
        /// the strip length instead of requiring them to be longer.
        /// </summary>
        private int fullstrip;

        //max size of a line to hold entire expanded dictionary word entry

        //max lenstring for affix file info
        private const int MAX_LN_LEN = 200;
        private const int MAX_WD_LEN = 200;

        //hard coded max number of prefixes
        private const int MAX_PREFIXES = 256;

        //hard coded max number of suffixes
        private const int MAX_SUFFIXES = 256;

        //arbitrary maximum word limit
        private const int MAX_WORDS = 500000;

        //number of bits to left/right circular shift hashes

        private const int ROTATE_LEN = 5;

        private void ROTATE(ref int v, int q) 
        { 
            v = (v << q) | ((v >> (32 - q)) & ((1 << q) - 1));
        }

        private const int SET_SIZE = 256; //unique character set size

        /// <summary>
        /// Bit value stored in xpflg when a group header's third field starts with 'Y';
        /// expand_rootword tests it to decide whether a prefix group may combine with suffixed
        /// forms.
        /// </summary>
        private const int XPRODUCT = (1);  //two items participate in XPRODUCT rule

        private List<affixptr> ptable = new List<affixptr>();
        private List<affixptr> stable = new List<affixptr>();
        /// <summary>
        /// Starting encoding for reading the affix file; a SET line can replace it, which restarts
        /// parsing in the constructor.
        /// </summary>
        private Encoding DictionaryEncoding = Encoding.UTF7;
        /// <summary>
        /// Holds the first non-empty token after a TRY keyword.
        /// </summary>
        private string TrySet;
        /// <summary>
        /// One PFX or SFX group: its entries, the entry count from the header, and a description
        /// built from the flag and any extra header tokens, for example "A:" or "A: extra".
        /// </summary>
        private struct affixptr
        {
            public affent[] aep;
            public int num;
            public string description;
            public affixptr(affent[] aep, int num, string description)
            {
                this.aep = aep;
                this.num = num;
                this.description = description;
            }
        }
        /// <summary>
        /// A generated word form; pallow is nonzero when a cross-product suffix produced it, so
        /// expand_rootword may still add cross-product prefixes to it.
        /// </summary>
        public struct dwords
        {
            public string word;
            public int pallow;
            public dwords(string word, int pallow)
            {
                this.word = word;
                this.pallow = pallow;
            }
        }
        /// <summary>
        /// The loop runs at most twice. In the first pass a SET line naming a different encoding
        /// stores it and throws EncoderFallbackException, and the second pass rereads the whole
        /// file with that encoding. If the second pass also throws it, Success stays false and the
        /// constructor throws.
        /// </summary>
        public SpellingDictionaryHelpers(string afile)
        {
            bool Success = false;

            for (int i = 0; i < 2; ++i)
            {
                try
                {
                    using (StreamReader affixfile = new System.IO.StreamReader(afile, DictionaryEncoding))
                    {
                        // The state is reset before each pass so that rules from an aborted pass
                        // are not duplicated.
                        fullstrip = 0;
                        ptable.Clear();
                        stable.Clear();
                        parse_aff_file(affixfile);
                    }
                }
                catch (EncoderFallbackException)
                {
                    continue;
                }
                Success = true;
                break;
            }
            if (!Success)
                throw new Exception("Affix-File konnte nicht gelesen werden - Encoding-Probleme!");
        }
        public List<dwords> CreateWordList(string word, string ap)
        {
            List<dwords> words =
            new List<dwords>();
            AddToWordList(words, word, ap);
            return words;
        }
        /// <summary>
        /// The root is always added first with pallow 0, followed by the suffix forms, the
        /// cross-product prefixed suffix forms and the prefix forms; an empty or null flag string
        /// adds only the root.
        /// </summary>
        public void AddToWordList(List<dwords> words, string word, string ap)
        {
            words.Add(new dwords(word, 0));

            if (!string.IsNullOrEmpty(ap))
                expand_rootword(words, word, word.Length, ap, ap.Length);
        }
       
        /// <summary>
        /// One entry per suffix group, taking the flag from the group's first entry.
        /// </summary>
        public AffixInfo[] GetSuffixCodes()
        {
            AffixInfo[] codes = new AffixInfo[stable.Count];
            for (int i = 0; i < stable.Count; ++i)
                codes[i] = new AffixInfo(stable[i].aep[0].achar, stable[i].description);
            return codes;
        }
        public AffixInfo[] GetPrefixCodes() 
        {
            AffixInfo[] codes = new AffixInfo[ptable.Count];
            for (int i = 0; i < ptable.Count; ++i)
                codes[i] = new AffixInfo(ptable[i].aep[0].achar, ptable[i].description);
            return codes;
        }

        /// <summary>
        /// A header line's non-empty tokens are read by position: 0 keyword, 1 flag, 2
        /// cross-product marker, 3 entry count, and any further tokens go into the description. The
        /// header is followed by exactly that many rule lines; running out of lines throws
        /// EndOfStreamException.
        /// </summary>
        private void parse_aff_file(StreamReader afflst)
        {
            int j, numents = 0;
            char ft = '\0';
            short xpf = 0;
            char offset;
            affent[] ep = null;
            int i = 0, pi = 0;
            StringBuilder Descriptor = new StringBuilder();

            while (!afflst.EndOfStream)
            {
                string str = afflst.ReadLine();
                offset = ' ';

                if (str.StartsWith("FULLSTRIP"))
                    fullstrip = 1;
                else if (str.StartsWith("PFX"))
                    offset = 'P';
                else if (str.StartsWith("SFX"))
                    offset = 'S';
                else if (str.StartsWith("SET"))
                {
                    // Each token after SET is resolved to an Encoding; matching the current one
                    // ends the scan, otherwise it is stored and parsing is aborted so the
                    // constructor can retry.
                    string[] Encodings = str.Split(' ');
                    for (int k = 1; k < Encodings.Length; ++k)
                    {
                        string EncodingName = Encodings[k];
                        if (!string.IsNullOrEmpty(EncodingName))
                        {
                            Encoding encoding = Encoding.GetEncoding(EncodingName);
                            if (encoding != null)
                            {
                                if (object.Equals(encoding, DictionaryEncoding))
                                    break;
                                else
                                {
                                    DictionaryEncoding = encoding;
                                    throw new EncoderFallbackException();
                                }
                            }
                        }
                    }
                    continue;
                }
                else if (str.StartsWith("TRY"))
                {
                    String[] Tries = str.Split(' ');
                    for (int k = 1; k < Tries.Length; ++k)
                    {
                        string TryCommand = Tries[k];
                        if (!string.IsNullOrEmpty(TryCommand))
                        {
                            TrySet = TryCommand;
                            break;
                        }
                    }
                    continue;
                }

                if (offset != ' ')
                {
                    xpf = 0;
                    i = 0;
                    foreach (string value in str.Split(' '))
                    {
                            if (!string.IsNullOrEmpty(value))
                            {
                                switch (i)
                                {
                                    case 1:
                                        ft = value[0];
                                        Descriptor.Append(value).Append(':');
                                        break;
                                    case 2:
                                        if (value[0] != 'Y') break;
                                        xpf = XPRODUCT;
                                        break;
                                    case 3:
                                        // The flag and cross-product bit are set only on entry 0
                                        // here; the rule-line loop copies them to the other
                                        // entries.
                                        numents = int.Parse(value);
                                        ep = new affent[numents];
                                        pi = 0;
                                        ep[pi].achar = ft;
                                        ep[pi].xpflg = (char)xpf;
                                        break;
                                    case 0:
                                        break;
                                    default:
                                        Descriptor.Append(' ').Append(value);
                                        break; //no other data worth anything is on the PFX or SFX header line
                                }
                                i++;
                            }
                        }

                    // tmp_pi is the index of the entry being filled, while pi stays 0 and points
                    // at the entry that holds the group's flag.
                    int tmp_pi = pi;

                    for (j = 0; j < numents; j++)
                    {
                        if (afflst.EndOfStream)
                            throw new EndOfStreamException("Affix Datei fehlerhaft oder unvollständig!");
                        str = afflst.ReadLine();
                        i = 0;
                        // Rule-line tokens by position: 0 keyword (triggers the flag copy), 1 flag
                        // (ignored), 2 strip, 3 append, 4 condition. A strip or append of "0"
                        // means empty, so "SFX A 0 en ." gives strip "" and appnd "en" with no
                        // conditions.
                        foreach (string value in str.Split(' '))
                        {
                            if (!string.IsNullOrEmpty(value))
                            {
                                switch (i)
                                {
                                    case 0:
                                        if (tmp_pi != pi)
                                        {
                                            ep[tmp_pi].achar = ep[pi].achar;
                                            ep[tmp_pi].xpflg = ep[pi].xpflg;
                                        }
                                        break;
                                    case 2:
                                        {
                                            ep[tmp_pi].strip = value;
                                            ep[tmp_pi].stripl = (short)ep[tmp_pi].strip.Length;
                                            if (string.Equals(ep[tmp_pi].strip, "0"))
                                            {
                                                ep[tmp_pi].strip = string.Empty;
                                                ep[tmp_pi].stripl = 0;
                                            }
                                        }
                                        break;

                                    case 3:
                                        {
                                            ep[tmp_pi].appnd = value;
                                            ep[tmp_pi].appndl = (short)ep[tmp_pi].appnd.Length;
                                            if (string.Equals(ep[tmp_pi].appnd, "0"))
                                            {
                                                ep[tmp_pi].appnd = string.Empty;
                                                ep[tmp_pi].appndl = 0;
                                            }
                                        }
                                        break;
                                    case 4:
                                        encodeit(ref ep[tmp_pi], value);
                                        break;

                                }
                                i++;
                            }
                        }
                        tmp_pi++;
                    }

                    if (offset == 'P')
                        ptable.Add(new affixptr(ep, numents, Descriptor.ToString()));
                    else
                        stable.Add(new affixptr(ep, numents, Descriptor.ToString()));
                    // These are reset so the next group starts with an empty description and no
                    // carried-over flag.
                    pi = 0;
                    tmp_pi = 0;
                    numents = 0;
                    ft = '\0';
                    Descriptor.Length = 0;
                }
            }
        }

        //builds for every character the bit mask of the conditions
        //it fulfils for prefixes and suffixes in the conds field
        private void encodeit(ref affent ptr, string cs)
        {
            int c, i;
            int ncond;
            bool inclass, inverse, found;
            const int SIZE_CCLASS = 200;
            // Collects the characters between '[' and ']' until the closing bracket triggers the
            // bit update for the current condition.
            char[] cclass = new char[SIZE_CCLASS];
            char nchar;
            int tmp, n, nn;

            //clear all the bits in the character conditions
            for (nn = 0; nn < SET_SIZE; nn++)
            {
                ptr.conds[nn] = '\0';
            }

            c = cs.Length;
            i = 0;
            inclass = false;
            inverse = false;
            found = false;
            ncond = 0;
            nn = 0;


            if (string.Equals(cs, "."))
            {
                ptr.numconds = 0;
                return;
            }

            while (i < c)
            {
                nchar = cs[i];

                //determine if it is a start of a character class
                if (nchar == '[')
                {
                    inclass = true; //set character class parsing flag
                    nchar = '\0';  //castrate character so its no longer recognized
                }

                //determine if character is an inverse character class
                if (inclass && nchar == '^')
                {
                    inverse = true; //set inverse charcter parsing flag
                    nchar = '\0'; //castrate character so its not recognized
                }

                //determine if it is the end of a character class
                if (nchar == ']')
                {
                    found = true; //set found_end of cclass flag
                    nchar = '\0'; //castrate character so its not recognize
                }

                //while in character class parsing mode store all chars
                //into a char array
                if (inclass && nchar != '\0')
                {
                    cclass[nn] = nchar;
                    nn++;
                    nchar = '\0'; //castrate character so its now more processed
                }

                //a single character outside a class is a condition of its own
                if (nchar != '\0')
                {
                    found = true;
                }

                if (found) //we found a character or a character class
                {
                    if (inclass) //we processed a character class
                    {
                        if (inverse)
                        {
                            // For an inverse class the bit is first set for every character and
                            // then cleared for the listed ones.
                            for (n = 0; n < SET_SIZE; n++)
                                ptr.conds[n] |= (char)(1 << ncond);
                            for (n = 0; n < nn; n++)
                            {
                                tmp = cclass[n];
                                ptr.conds[tmp] &= (char)~(1 << ncond);
                            }
                        }
                        else
                        {
                            for (n = 0; n < nn; n++)
                            {
                                tmp = cclass[n];
                                ptr.conds[tmp] |= (char)(1 << ncond);
                            }
                        }
                        inverse = false;
                        inclass = false;
                        nn = 0;
                    }
                    else if (nchar == '.')
                    {
                        for (n = 0; n < SET_SIZE; n++)
                        {
                            ptr.conds[n] |= (char)(1 << ncond);
                        }
                    } //if wild card
                    else //normal character
                    {
                        ptr.conds[(int)nchar] |= (char)(1 << ncond);
                    }
                    // Each completed single character, wildcard or class uses the next bit
                    // position, so ncond ends as the number of conditions.
                    ncond++;
                    found = false;
                } //end if found a character or character class
                i++;
            } //end of while loop
            ptr.numconds = (short)ncond;
        }

        /// <summary>
        /// Conditions are checked against the start of the word: the character at position k must
        /// have bit k set. The new form is appnd followed by the word minus its stripped prefix,
        /// added with pallow 0 so it is not prefixed again. For example, with word "happy", strip
        /// empty, appnd "un" and no conditions, the new form is "unhappy". Characters of 256 or
        /// higher fail every condition, and no form is added once the list holds MAX_WORDS entries.
        /// </summary>
        private void pfx_add(List<dwords> words, string word, int len, affent[] ep, int num)
        {
            int i;
            int cond;
            int wp = 0;
            int n;
            StringBuilder tword = new StringBuilder(MAX_WD_LEN);

            i = 0;
            for (n = num; n > 0; n--)
            {
                affent affent = ep[i];
                // Without FULLSTRIP the word must be longer than the strip; with it, the word may
                // be the same length as the strip.
                if ((len + fullstrip) > affent.stripl && len >= affent.numconds)
                {
                    if (affent.stripl == 0 ||
                        word.StartsWith(affent.strip))
                    {
                        wp = 0;
                        for (cond = 0; cond < affent.numconds; cond++)
                            if (word[wp] >= SET_SIZE || (affent.conds[word[wp++]] & (1 << cond)) == 0)
                                break;
                        if (cond >= affent.numconds)
                        {
                            tword.Length = 0;
                            if (affent.appndl > 0)
                                tword.Append(affent.appnd);
                            tword.Append(word, affent.stripl, word.Length - affent.stripl);
                            if( words.Count < MAX_WORDS )
                                words.Add(new dwords(tword.ToString(), 0));
                        }
                    }
                }
                i++;
            }
        }

        /// <summary>
        /// Conditions are checked against the end of the word, last condition against the last
        /// character, moving leftward. For "try" with strip "y", appnd "ied" and condition
        /// "[^aeiou]y": 'y' passes condition 1 and 'r' passes condition 0, so cond reaches -1 and
        /// "tr" plus "ied" gives "tried". Its pallow comes from the rule's cross-product bit.
        /// </summary>
        private void suf_add(List<dwords> words, string word, int len, affent[] ep, int num)
        {
            const int BUF_SIZE = MAX_WD_LEN;
            int i, tmp;
            int cond;
            int n;
            StringBuilder tword = new StringBuilder(BUF_SIZE);
            i = 0;
            for (n = num; n > 0; n--)
            {
                affent affent = ep[i];
                if ((len + fullstrip) > affent.stripl && len >= affent.numconds)
                {
                    if (affent.stripl == 0 ||
                        word.EndsWith(affent.strip))
                    {
                        tmp = len;
                        for (cond = affent.numconds; --cond >= 0; )
                            if (word[tmp - 1] >= SET_SIZE || (affent.conds[word[--tmp]] & (1 << cond)) == 0)
                                break;
                        if (cond < 0)
                        {
                            tword.Length = 0;
                            tword.Append(word, 0, len - affent.stripl);
                            if (affent.appndl > 0) tword.Append(affent.appnd);
                            if( words.Count < MAX_WORDS)
                                words.Add(new dwords(tword.ToString(), affent.xpflg & 1));
                        }
                    }
                }
                i++;
            }
        }

        /// <summary>
        /// A group is used when its flag character occurs in ap; for example, with ap "AB" only
        /// groups flagged 'A' or 'B' apply. The return value is always 0.
        /// </summary>
        private int expand_rootword(List<dwords> words, string ts, int wl, string ap, int al)
        {
            int j, k;
            int wp = 0;
            int first = words.Count;
            for (j = 0; j < stable.Count; ++j)
            {
                if (ap.IndexOf(stable[j].aep[0].achar) != -1)
                    suf_add(words, ts, wl, stable[j].aep, stable[j].num);
            }
            // The count is taken before prefixing, so forms created in this loop are not prefixed
            // again. Only forms added for this root, from index first on, are considered.
            wp = words.Count;
            if (wp > first)
            {
                for (k = first; k < wp; k++)
                {
                    if (words[k].pallow == 0) continue;
                    // Only prefix groups that carry XPRODUCT combine with cross-product suffix
                    // forms; prefix forms appended here lie beyond wp and are not visited.
                    for (j = 0; j < ptable.Count; j++)
                    {
                        if (ap.IndexOf(ptable[j].aep[0].achar) != -1 && 
                            ((ptable[j].aep[0].xpflg & SpellingDictionaryHelpers.XPRODUCT) != 0))//prefix & XPRODUCT
                        {
                            int len = words[k].word.Length;
                            pfx_add(words, words[k].word, len, ptable[j].aep, ptable[j].num);
                        }
                    }
                }
            }
            // Plain prefix application to the root, regardless of the cross-product bit.
            for (j = 0; j < ptable.Count; j++)
            {
                if (ap.IndexOf(ptable[j].aep[0].achar) != -1)
                    pfx_add(words, ts, wl, ptable[j].aep, ptable[j].num);
            }
            return 0;
        }

        /// <summary>
        /// Returns the encoding the affix file was finally read with, which reflects its SET line.
        /// </summary>
        internal Encoding GetEncoding()
        {
            return DictionaryEncoding;
        }

        /// <summary>
        /// Flag character and description of one affix group, as returned by GetSuffixCodes and
        /// GetPrefixCodes.
        /// </summary>
        public struct AffixInfo
        {
            public AffixInfo(char Code, string Description)
            {
                this.Code = Code;
                this.Description = Description;
            }
            public char Code;
            public string Description;
        }
    }
}
