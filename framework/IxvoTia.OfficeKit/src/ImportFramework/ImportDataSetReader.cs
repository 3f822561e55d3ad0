using System;
using System.Linq;
using System.Text;
using System.IO;
using SimmoTech.Utils.Data;
using System.Windows.Forms;
using System.Data.OleDb;

namespace IxvoTia.OfficeKit.ImportFramework
{
    /// <summary>
    /// Defines a Import Data Source and the Methode to get a DataSet
    /// </summary>
    public abstract class ImportDataSetReader
    {
        #region Felder
        protected System.Text.Encoding SourceEncoding;
        protected System.Text.Encoding TargetEncoding;
        
        #endregion

        /// <summary>
        /// Creates a dataSet from the given file
        /// </summary>
        /// <param name="file">The file to use as a input for the DataSet</param>
        /// <param name="UseHeaders">If the first row of the file is to use as row headers</param>
        /// <param name="Sheetname">nulls as input Causes the method to use the first sheet and return it's name</param>
        /// <returns></returns>
        public abstract FastSerializableDataSet GetDataSet(String file, Boolean UseHeaders, ref String Sheetname);
        #region Hilfen

        protected virtual void CopyFileToEncoding(String source, String target)
        {
            // With no target encoding set, the system ANSI code page is used, matching
            // CharacterSet=ANSI in the generated schema.
            if (TargetEncoding == null)
            {
                TargetEncoding = Encoding.GetEncoding(0); //'1252
            }
            // Without a source encoding the reader detects a BOM and otherwise assumes UTF-8.
            using (StreamReader Reader = SourceEncoding == null ? 
                new StreamReader(source) : 
                new StreamReader(source, SourceEncoding))
            {
                using (StreamWriter Writer = new StreamWriter(target, false, TargetEncoding))
                {
                    // Lines are rewritten one by one, so line breaks become Environment.NewLine
                    // and a final line always ends with one.
                    while (!Reader.EndOfStream)
                    {
                        Writer.WriteLine(Reader.ReadLine());
                    }
                }
            }
        }

        #endregion
        private String _DisplayLastSource;
        /// <summary>
        /// The last displayable string representation of source used to retrived data.
        /// </summary>
        public String DisplayLastSource { get { return _DisplayLastSource; } }

        /// <summary>
        /// Retrives the file path/url of the source from user input.
        /// </summary>
        /// <returns></returns>
        public String GetImportFilePath()
        {
            // The display text of every request is kept, including null on cancel and the error
            // text on failure.
            return GetImportFilePath_Imp(out _DisplayLastSource);
        }

        protected abstract String GetImportFilePath_Imp(out String DisplaySource);

        /// <summary>
        ///This function determines an unicode File Encoding by BOM
        /// in the file with the given filename
        /// binary {0xef,0xbb,0xbf} <=> UTF-8 
        /// </summary>
        /// <param name="filePath">The path to the file to determine the encoding for.</param>
        /// <returns>The Encoding of the file. The default encoding is returned if there is no Unicode BOM in the file.</returns>
        private static Encoding DetectEncodingWithBOM(String filePath)
        {
            Encoding DefaultEncoding = Encoding.Default;
            byte[] Bytes = new byte[4];
            try
            {
                using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                {
                    // A file shorter than four bytes leaves the rest zero, which matches none of
                    // the BOMs and falls to the default.
                    fs.Read(Bytes, 0, 4);
                }
            }
            catch (Exception)
            {
                // An unreadable file yields null, not the default encoding.
                return null;
            }

            // Analyze the BOM
            if (Bytes[0] == 0xef && Bytes[1] == 0xbb && Bytes[2] == 0xbf)
                return Encoding.UTF8;
            else if (Bytes[0] == 0xfe && Bytes[1] == 0xff)
                return Encoding.BigEndianUnicode; //with BOM
            else if (Bytes[0] == 0xff && Bytes[1] == 0xfe)
                return Encoding.Unicode; //with BOM
            return DefaultEncoding;
        }
    }
}
