/*
 * Outlook import reader whose Create simply returns a new instance and whose Init does nothing.
 * Both GetDataSet and GetImportFilePath_Imp throw NotImplementedException, so any import through
 * this reader ends in that exception.
 */
using System;
using SimmoTech.Utils.Data;
using System.Windows.Forms;
using System.Data.OleDb;

namespace IxvoTia.OfficeKit.ImportFramework
{
    /// <summary>
    /// Receives the DataSetReader for Outlook
    /// </summary>
    public sealed class ImportDataSetReader_Outlook : ImportDataSetReader
    {
        #region Erstell Methoden

        /// <summary>
        /// Erstellt einen Outlook Datenreader
        /// </summary>
        /// <returns>Outlook DatenReader wenn möglich</returns>
        public static ImportDataSetReader_Outlook Create()
        {
            return new ImportDataSetReader_Outlook();
        }
        public ImportDataSetReader_Outlook() { }

        private void Init()
        {

        }

        #endregion

        public override FastSerializableDataSet GetDataSet(String file, Boolean UseHeaders, ref String SheetName)
        {
            throw new NotImplementedException("Noch nicht implementiert. Bitte Beispiel von unten nutzen!");
        }

        protected override string GetImportFilePath_Imp(out string DisplaySource)
        {
            // The message states the contract for this method: the returned string must be usable
            // as the file argument of GetDataSet.
            throw new NotImplementedException("Muss so implementiert werden, dass der Rückgabestring als file in this.GetDataSet funktioniert und DisplaySource eine sinnvolle Anzeige liefert");
        }

        /// <summary>
        /// No shown code reads or writes these two properties.
        /// </summary>
        public string InitialDirectory { get; set; }
        public string FileName { get; set; }
    }
}
