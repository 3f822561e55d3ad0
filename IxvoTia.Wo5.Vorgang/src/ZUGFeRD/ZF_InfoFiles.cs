/*
 * Indexes the files directly inside one folder by bare name and reads their contents lazily: the
 * constructor stores each name with a null placeholder, and GetBytes loads and caches a file on
 * its first request. Names outside the five known file names are also collected as full paths in
 * _other. Path lookups answer only for names found at construction, and the presence of
 * display.html marks an e-invoice.
 */
using IxvoTia.OfficeKit.Helpers;
using System;
using System.Collections.Generic;
using System.IO;

namespace IxvoTia.Wo5.Vorgang.ZUGFeRD
{
    class ZF_InfoFiles
    {
        public readonly string path;
        public const string cDaten = "daten.xml";
        public const string cHtml = "display.html";
        public const string cPdf = "display.pdf";
        public const string cInfo = "info.json";
        public const string cRechnung = "Rechnung.xml";

        private readonly string[] _keys = new string[] { cDaten, cHtml, cPdf, cInfo, cRechnung };
        private List<string> _other = new List<string>();
        /// <summary>
        /// A null value means not yet read; lookups are case-sensitive, so a file stored as
        /// DATEN.XML is not found under cDaten.
        /// </summary>
        private Dictionary<string, byte[]> _files = new Dictionary<string, byte[]>();


        public ZF_InfoFiles(string infofolder)
        {
            path = infofolder;
            // Without the folder the index stays empty and every lookup fails.
            if (Directory.Exists(infofolder))
                foreach (string s in Directory.GetFiles(infofolder))
                {
                    string name = Path.GetFileName(s);
                    _files.Add(name,null);

                    // The bare file name is compared to the known names ignoring case; anything else
                    // lands in _other.
                    if (!Array.Exists(_keys, key => string.Equals(key, name, StringComparison.OrdinalIgnoreCase)))
                    {
                        _other.Add(s);
                    }
                }
        }

        public bool Has(string key)
        {
            return _files.ContainsKey(key);
        }

        public byte[] GetBytes(string key)
        {
            byte[] content;
            if ( _files.TryGetValue(key, out content))
            {
                // If the file vanished since construction its entry is dropped, so null is
                // returned and later Has calls give false.
                if ( content == null)
                {
                    string file = Path.Combine( path,key);
                    if (File.Exists(file))
                    {
                        content = File.ReadAllBytes(file);
                        _files[key] = content;
                    }
                    else
                        _files.Remove(key);
                }
                return content;
            }
            return null;
        }

        public string GetText(string key)
        {
            // The PDF is binary, so no text is produced for it.
            if (String.Equals(key, cPdf, StringComparison.OrdinalIgnoreCase))
                return null;

            return DebugHelpers.GetText(GetBytes(key));
        }

        public string GetFilePath(string key)
        {
            // Only the index is checked, not whether the file still exists.
            if (_files.ContainsKey(key))
                return Path.Combine(path, key);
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
    }
}
