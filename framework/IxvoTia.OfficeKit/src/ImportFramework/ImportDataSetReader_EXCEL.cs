/*
 * Reads an Excel workbook into a FastSerializableDataSet through OLE DB and lets the user pick the
 * workbook in a file dialog. GetDataSet builds a connection string from the file extension and the
 * header flag, then opens the connection, prompting the user to retry on one specific error. It
 * then checks the sheet name against the workbook's table list and fills one table named after
 * that sheet. The sheet used is handed back through the ref parameter. The dialog method stores
 * the last folder and file in InitialDirectory and FileName, so the next dialog starts from them.
 */
using System;
using System.Linq;
using System.IO;
using SimmoTech.Utils.Data;
using System.Windows.Forms;
using System.Data.OleDb;
using System.Data;
using IxvoTia.OfficeKit.ErrorHandling;

namespace IxvoTia.OfficeKit.ImportFramework
{
    /// <summary>
    /// Receives the DataSetReader for EXCEL Files
    /// </summary>
    public sealed class ImportDataSetReader_EXCEL : ImportDataSetReader
    {
        #region Erstell Methoden

        /// <summary>
        /// Erstellt einen EXCEL Datenreader
        /// </summary>
        /// <returns>EXCEL DatenReader wenn möglich</returns>
        public static ImportDataSetReader_EXCEL Create()
        {
            return new ImportDataSetReader_EXCEL();
        }
        public ImportDataSetReader_EXCEL() { }

        private void Init()
        {

        }

        #endregion

        public override FastSerializableDataSet GetDataSet(String file, Boolean UseHeaders, ref String SheetName)
        {
            FastSerializableDataSet DataSet = new FastSerializableDataSet();
            using (OleDbConnection conn = new OleDbConnection())
            {
                // The Data Source quote opened here is closed by the switch below, so "C:\a.xls"
                // becomes Data Source="C:\a.xls";Provider=Microsoft.Jet.OLEDB.4.0;Extended
                // Properties="Excel 8.0 before the header flag is added; ToLower lets ".XLS" match
                // as well.
                String ConnStr = "Data Source=\"" + file;
                // .xls uses the Jet provider and .xlsx the ACE provider; any other extension
                // throws before a connection opens.
                switch (Path.GetExtension(file).ToLower())
                {
                    case ".xls": ConnStr += "\";Provider=Microsoft.Jet.OLEDB.4.0;"; ConnStr += "Extended Properties=\"Excel 8.0"; break;
                    case ".xlsx": ConnStr += "\";Provider=Microsoft.ACE.OLEDB.12.0;"; ConnStr += "Extended Properties=\"Excel 12.0 Xml"; break;
                    default: throw new NotSupportedException(Path.GetExtension(file) + " Dateien werden nicht unterstützt.");
                }

                // These lines close the Extended Properties quote left open by the switch; with
                // HDR=Yes the provider takes the first row as column names, and with HDR=No it
                // generates column names itself.
                if (UseHeaders)
                    ConnStr += ";HDR=Yes\"";
                else
                    ConnStr += ";HDR=No\"";

                conn.ConnectionString = ConnStr;
                // Open attempts repeat for as long as the user chooses Retry; the loop only ends
                // with the connection open, a return of null, or a rethrown error.
                while (conn.State != ConnectionState.Open)
                {
                    try
                    {
                        conn.Open();
                    }
                    catch (OleDbException ex)
                    {
                        ErrorHandler.WriteMessageFileToLog("Import(Excel).err", ErrorHandler.GetDebugInfo(ex), 3, null);
                        // Only this error code prompts the user; any other OLE DB error is
                        // rethrown after logging.
                        if (ex.ErrorCode == -2147467259) //Wenn die Datei schon in Verwendung
                        {
                            // Only Retry continues the loop; Cancel returns null without a data
                            // set.
                            switch (MessageBox.Show("Evtl. verhindert ein anderes Programm den Zugriff auf die Datei. Bitte schließen Sie dieses.", "Datei kann nicht geöffnet werden", MessageBoxButtons.RetryCancel, MessageBoxIcon.Asterisk))
                            {
                                case DialogResult.Abort:
                                case DialogResult.Cancel:
                                case DialogResult.None:
                                case DialogResult.No:
                                case DialogResult.Ignore: return null;
                            }

                        }
                        else
                        {
                            throw;
                        }
                    }
                }

                try
                {
                    // The restriction array filters on the fourth schema column, the table type,
                    // so only rows of type "TABLE" are listed, each with its name in Table_Name.
                    DataTable exSchema = conn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" });
                    if (String.IsNullOrEmpty(SheetName))
                    {
                        // Rows[0] throws if the workbook exposes no tables.
                        SheetName = exSchema.Rows[0]["Table_Name"].ToString();
                    }
                    else
                    {
                        // A given name must equal a Table_Name exactly as the provider reports it;
                        // otherwise the call throws before any query runs.
                        if (exSchema.Select("[Table_Name]='" + SheetName + "'").Length == 0)
                        {
                            throw new ArgumentException("The given Sheet does not exist!", "SheetName");
                        }
                    }
                    // The sheet name is bracketed in the query and also becomes the DataTable name
                    // in the filled set, so the caller can find the table by the SheetName
                    // returned.
                    OleDbDataAdapter DB = new OleDbDataAdapter("SELECT * FROM [" + SheetName + "]", conn);
                    DB.Fill(DataSet, SheetName);
                }
                finally { conn.Close(); }
                // The finally block has already closed the connection by this point, and the using
                // block then disposes of it.
                return DataSet;
            }
        }

        protected override string GetImportFilePath_Imp(out string DisplaySource)
        {
            try
            {
                using (OpenFileDialog Dialog = new OpenFileDialog())
                {
                    Dialog.Title = "EXCEL Import Datei öffnen";
                    Dialog.DefaultExt = "xls";
                    Dialog.Filter = "EXCEL Datei (.xls)|*.xls|EXCEL Datei ab Microsoft Excel 2007 (.xlsx)|*.xlsx";
                    Dialog.RestoreDirectory = true;

                    Dialog.InitialDirectory = String.IsNullOrEmpty(InitialDirectory) ?
                        Environment.GetFolderPath(Environment.SpecialFolder.Personal) : InitialDirectory;
                    Dialog.FileName = String.IsNullOrEmpty(FileName) ? String.Empty : FileName;
                    // Only OK accepts a file; any other result leaves FileName and
                    // InitialDirectory unchanged and returns an empty path with null display text.
                    if (Dialog.ShowDialog() == DialogResult.OK)
                    {
                        this.InitialDirectory = Path.GetDirectoryName(Dialog.FileName);
                        // The chained assignment stores the path in FileName for the next dialog,
                        // passes it out as the display text and returns it.
                        return FileName = DisplaySource = Dialog.FileName;
                    }
                    DisplaySource = null;
                    return String.Empty;
                }
            }
            catch (Exception ex)
            {
                // Failures while building or showing the dialog are reported as "<<message>>" in
                // the display text, and the empty path tells the caller no file was chosen.
                DisplaySource = "<<" + ex.Message + ">>";
                return String.Empty;
            }
        }

        public string InitialDirectory { get; set; }
        public string FileName { get; set; }
    }
}
