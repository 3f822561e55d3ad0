/*
 * Lists the files of an info folder once, at construction, and serves their contents by file name.
 * Each file is read only on its first request and its bytes are kept afterwards. Keys are bare
 * file names, and the constants name the files expected in such a folder; any other file is also
 * collected with its full path. A display.html file marks the folder's document as an e-invoice.
 */
using System.Collections.Generic;
using System.IO;

namespace IxvoTia.Wo5.Vorgang.ZUGFeRD
{
    internal class ZF_InfoFiles
    {
        public const string cDaten = "daten.xml";
        public const string cHtml = "display.html";
        public const string cPdf = "display.pdf";
        public const string cInfo = "info.json";
        public const string cRechnung = "Rechnung.xml";

        #region members
        public readonly string path;

        private readonly string[] _keys = new string[] {
            cDaten, cHtml, cPdf , cInfo ,cRechnung};
        private List<string> _other = new List<string>();
        private Dictionary<string, byte[]> _files = new Dictionary<string, byte[]>();

        /// <summary>
        /// A missing folder leaves the object empty, so every lookup then returns null or false.
        /// </summary>
        public ZF_InfoFiles(string infofolder)
        {
            path = infofolder;
            if (Directory.Exists(infofolder))
            {
                string[] files = Directory.GetFiles(infofolder);
                foreach (var f in files)
                {
                    var fileName = Path.GetFileName(f);
                    // A null value marks a file that is listed but not read yet.
                    _files.Add(fileName, null);

                    // The comparison uses the file name, matching the case-sensitive keys.
                    // Files that are not known end up in _other.
                    switch (fileName)
                    {
                        case cDaten:
                        case cHtml:
                        case cPdf:
                        case cInfo:
                        case cRechnung: break;
                        default:
                            _other.Add(f); break;
                    }

                }
            }
        }
        public bool Has(string key)
        {
            return _files.ContainsKey(key);
        }
        /// <summary>
        /// Returns null for names not listed at construction. A listed file that has since
        /// disappeared is dropped, so Has reports false for it afterwards.
        /// </summary>
        public byte[] GetBytes(string key)
        {
            if (_files.TryGetValue(key, out var bytes))
            {
                if (bytes == null)
                {
                    var subPath = Path.Combine(path, key);
                    if (!File.Exists(subPath))
                    {
                        _files.Remove(key);
                        return null;
                    }

                    bytes = File.ReadAllBytes(subPath);
                    _files[key] = bytes;
                }
                return bytes;
            }
            return null;
        }
        public string GetText(string key)
        {
            // PDF content is never turned into text.
            if(string.Equals(key, cPdf, System.StringComparison.OrdinalIgnoreCase)) return null;
            return OfficeKit.Helpers.DebugHelpers.GetText(GetBytes(key));
        }


        /// <summary>
        /// Only checks the listing made at construction, not whether the file still exists.
        /// </summary>
        public string GetFilePath(string key)
        {
            if (_files.ContainsKey(key))
            {
                return Path.Combine(path, key);
            }
            return null;
        }

        internal bool IsEInvoice()
        {
            return GetHtmlPath() != null;
        }

        internal string GetHtmlPath()
        {
            return GetFilePath(cHtml);            
        }
        internal object GetRechnungPath()
        {
            return GetFilePath(cRechnung);
        }

        #endregion

    }
}
