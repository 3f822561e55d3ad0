/*
 * Imports a delimited text file through the Jet OLE DB text driver. Creation fixes a Schema text:
 * a standard one built from a CSVFormat, one from an IImportDefinitions, or one read from a file
 * the user picks. GetDataSet writes that text as Schema.ini into CSVImportPath and copies the
 * source file, re-encoded, to import.csv in the same directory. It then opens Jet on the directory
 * and reads the table "import#csv", which is how Jet names import.csv. It deletes import.csv
 * afterwards but leaves Schema.ini. GetImportFilePath_Imp shows an open dialog and remembers the
 * folder and file name for the next call.
 */
using System;
using System.Linq;
using System.IO;
using SimmoTech.Utils.Data;
using System.Windows.Forms;
using System.Data.OleDb;
using IxvoTia.OfficeKit.Remoting.Helpers;
using ImpersonatedIO = IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO;
using IxvoTia.OfficeKit.Helpers;

namespace IxvoTia.OfficeKit.ImportFramework
{
    /// <summary>
    /// Receives the DataSetReader for CSV Data Files
    /// </summary>
    public sealed class ImportDataSetReader_CSV : ImportDataSetReader
    {
        #region Erstell Methoden

        /// <summary>
        /// Erstellt einen CSV Daten Reader mit dem angegebenen Typen
        /// </summary>
        /// <param name="CSVImportPath">Der Pfad zum Import (Verzeichniss + import.csv)</param>
        /// <param name="CSV_Format">Gibt das Format der übergebenen Datei an.</param>
        /// <param name="ImportDefinitions">Giebt ggf. eine Datei mit der Datenstruktur an</param>
        /// <returns>Null wenn Abgebrochen wurde eine Instanz um Import davor.</returns>
        public static ImportDataSetReader_CSV Create(String CSVImportPath, CSVFormat CSV_Format, IImportDefinitions ImportDefinitions)
        {
            // Any exception from a constructor below is swallowed and turns into null. For
            // example, Installed with no definitions raises ArgumentNullException, and an unlisted
            // format reaching the default case raises NotSupportedException.
            try
            {
                // Installed always uses the definitions. The listed delimited formats and any
                // other value use the definitions only when given, otherwise the standard schema.
                // Schema_ini uses the definitions when given, otherwise it breaks out to the file
                // dialog below.
                switch (CSV_Format)
                {
                    case CSVFormat.SemiColonDelimited:
                    case CSVFormat.ColonDelimited:
                    case CSVFormat.TabDelimited:
                    case CSVFormat.SpaceDelimited:
                    default:
                        {
                            if (ImportDefinitions == null)
                            {
                                return new ImportDataSetReader_CSV(CSVImportPath, CSV_Format);
                            }
                            return new ImportDataSetReader_CSV(CSVImportPath, ImportDefinitions);
                        }
                    case CSVFormat.Installed:
                        {
                            return new ImportDataSetReader_CSV(CSVImportPath, ImportDefinitions);
                        }
                    case CSVFormat.Schema_ini:
                        {
                            if (ImportDefinitions != null)
                            {
                                return new ImportDataSetReader_CSV(CSVImportPath, ImportDefinitions);
                            }
                            break;
                        }
                }
            }
            catch (Exception) { return null; }

            // Only Schema_ini without definitions reaches this point.
            String Schema = null;
            using (OpenFileDialog Dialog = new OpenFileDialog())
            {
                Dialog.Title = "CSV Schema Definition wählen";
                Dialog.Filter = "CSV Schema Definition|*.schema.ini;Schema.ini";
                DialogResult DR = Dialog.ShowDialog();
                if (DR == DialogResult.OK || DR == DialogResult.Yes)
                {
                    // If the plain read fails, the file is read again through the OFAdmin
                    // impersonation, and an exception from that second read is not caught.
                    try { Schema = File.ReadAllText(Dialog.FileName); }
                    catch (Exception)
                    {
                        Schema = ImpersonatedIO.File<ImpersonatedIO.OFAdmin>.
                            ReadAllText(Dialog.FileName);
                    }
                    // A cancelled dialog or an empty schema file both give null.
                    if (!String.IsNullOrEmpty(Schema))
                    {
                        // The object initializer can set Schema here even though its setter is
                        // private, because the code is inside the class.
                        try { return new ImportDataSetReader_CSV(CSVImportPath) { Schema = Schema, }; }
                        catch (Exception) { return null; }
                    }
                }
                return null;
            }
        }

        public ImportDataSetReader_CSV(String CSVImportPath, CSVFormat CSV_Format)
            : this(CSVImportPath)
        {
            // Only the four delimited formats have a standard schema, and any other value throws.
            switch (CSV_Format)
            {
                case CSVFormat.SemiColonDelimited:
                case CSVFormat.ColonDelimited:
                case CSVFormat.TabDelimited:
                case CSVFormat.SpaceDelimited:
                    {
                        this.Schema = GetStandardSchemaIniFromCsvFormat(CSV_Format);
                        break;
                    }
                default: throw new NotSupportedException("This Ctor is not valid for CSVFormat " + CSV_Format.ToString());
            }
        }

        public ImportDataSetReader_CSV(String CSVImportPath, IImportDefinitions ImportDefinitions)
            : this(CSVImportPath)
        {
            if (ImportDefinitions == null)
            { throw new ArgumentNullException(String.Format("Die ImportDefinition ist nicht verfügbar!", Environment.NewLine)); }

            // The schema text comes entirely from the definitions, and a null or empty result is
            // rejected so that Init never writes an empty Schema.ini.
            this.Schema = ImportDefinitions.GetSchemaIni();
            if (String.IsNullOrEmpty(this.Schema))
            { throw new InvalidDataException(String.Format("Die ImportDefinition '{1}' ist fehlerhaft!",Environment.NewLine, ImportDefinitions.GetName())); }
        }

        /// <summary>
        /// Every public constructor chains here, so all three paths are set before Schema is
        /// assigned. For example, "C:\Imp" gives "C:\Imp\import.csv" and "C:\Imp\Schema.ini".
        /// </summary>
        private ImportDataSetReader_CSV(String CSVImportPath)
        {
            this.CSVImportPath = CSVImportPath;
            this.ImportPath = Path.Combine(CSVImportPath, "import.csv");
            this.SchemaPath = Path.Combine(CSVImportPath, "Schema.ini");
        }

        /// <summary>
        /// GetDataSet calls this on each import, so Schema.ini is rewritten before every read.
        /// </summary>
        private void Init()
        {
            using (var conSession = FileAccessRightsSession<ImportIniShareAccessInfo>
                .New<ImpersonatedIO.NoImpersonation>(SchemaPath, true, true))
            {

                if (!String.IsNullOrEmpty(SchemaPath))
                {
                    // An existing Schema.ini is removed first with the current rights and then
                    // again through the OFAdmin impersonation. Failures in both attempts are
                    // ignored, but a failure of the write below propagates to the caller.
                    try { if (File.Exists(SchemaPath)) { File.Delete(SchemaPath); } }
                    catch { }
                    try
                    {
                        if (ImpersonatedIO.File<ImpersonatedIO.OFAdmin>.Exists(SchemaPath))
                        {
                            ImpersonatedIO.File<ImpersonatedIO.OFAdmin>.Delete(SchemaPath);
                        }
                    }
                    catch { }
                }
                File.WriteAllText(SchemaPath, Schema);
            }
        }




        /// <summary>
        /// Shows an openFileDialog and loads the Schema from File
        /// </summary>
        /// <returns>null if canceled or error, elsewise the schema</returns>
        private static String LoadSchemaFromFile()
        {
            // The user picks a schema file. Cancel gives null, and a failed read is retried
            // through the OFAdmin impersonation, which is allowed to throw.
            using (OpenFileDialog Dialog = new OpenFileDialog())
            {
                Dialog.Title = "Schema Definition wählen";
                Dialog.Filter = "Schema Definition|*.schema.ini;Schema.ini";
                DialogResult DR = Dialog.ShowDialog();
                if (DR == DialogResult.OK || DR == DialogResult.Yes)
                {
                    try
                    {
                        return File.ReadAllText(Dialog.FileName);
                    }
                    catch { return ImpersonatedIO.File<ImpersonatedIO.OFAdmin>.ReadAllText(Dialog.FileName); }
                }
                return null;

            }
        }

        /// <summary>
        /// Gets the schemaIni for a named CSV Format.
        /// </summary>
        /// <param name="format">A defined CSV Format</param>
        /// <returns>The SchemaIni Format</returns>

        private static String GetStandardSchemaIniFromCsvFormat(CSVFormat format)
        {
            // These two formats carry no delimiter of their own, so no standard schema exists for
            // them.
            switch (format)
            {
                case CSVFormat.Schema_ini:
                case CSVFormat.Installed:
                    throw new ArgumentException(String.Format("'{1}' is not supported!",Environment.NewLine,format.ToString()));
            }
            // This builds a Schema.ini section keyed to import.csv, with lines joined by
            // Environment.NewLine. Format is the value EnumProperties returns for the given
            // format, with a double-quote text delimiter, "." as decimal symbol and ANSI character
            // set. ANSI matches the copy step, which writes in the system default code page unless
            // TargetEncoding has been set.
            return String.Format("[import.csv]{0}Format={1}{0}TextDelimiter={2}{0}DecimalSymbol=.{0}CharacterSet=ANSI",
                Environment.NewLine,
                (EnumProperties<CSVFormat>.GetDefaultValue(format)),
                '"'
                );
        }
        #endregion

        /// <summary>
        /// CSVImportPath is the directory Jet opens as its data source. ImportPath and SchemaPath
        /// are the two fixed files inside it.
        /// </summary>
        public String CSVImportPath { get; private set; }
        public String ImportPath { get; private set; }
        public String SchemaPath { get; private set; }

        /// <summary>
        /// This is the text Init writes to SchemaPath, and it is set once during creation.
        /// </summary>
        public String Schema { get; private set; }

        /// <summary>
        /// Das zu verwendende Trennzeichen - muss das gleiche, wie schon beim Erstellen sein!
        /// </summary>
        public String Delimiter { get; set; }

        /// <summary>
        /// The order matters: Schema.ini must exist before Jet opens the directory, and import.csv
        /// must be in place before the SELECT runs.
        /// </summary>
        public override FastSerializableDataSet GetDataSet(String file, Boolean UseHeaders, ref String SheetName)
        {
            FastSerializableDataSet DataSet = new FastSerializableDataSet();
            this.Init();
            using (var Session = FileAccessRightsSession<ImportIniShareAccessInfo>
                .New<ImpersonatedIO.NoImpersonation>(this.ImportPath, true, true))
            {
                // The caller's file is never read by Jet directly, only this re-encoded copy under
                // the fixed name that the schema section refers to.
                this.CopyFileToEncoding(file, this.ImportPath);
            }

            using (OleDbConnection conn = new OleDbConnection())
            {
                conn.ConnectionString = "Data Source=\"" + CSVImportPath + "\";" + "Provider=Microsoft.Jet.OLEDB.4.0;";
                // With HDR=Yes, Jet takes column names from the first row. With HDR=No, it
                // generates the names itself.
                if (UseHeaders)
                    conn.ConnectionString += "Extended Properties=\"text;HDR=Yes;FMT=Delimited\"";
                else
                    conn.ConnectionString += "Extended Properties=\"text;HDR=No;FMT=Delimited\"";

                // Whatever the caller passed is overwritten. The same name serves as the Jet table
                // and the DataSet table name.
                SheetName = "import#csv";

                conn.Open();
                try
                {
                    OleDbDataAdapter DB = new OleDbDataAdapter("SELECT * FROM [" + SheetName + "]", conn);
                    DB.Fill(DataSet, SheetName);
                }
                finally
                {
                    // The copied data file is removed even when the query fails.
                    if (File.Exists(ImportPath))
                    {
                        File.Delete(ImportPath);
                    }
                    conn.Close();
                }

            }
            return DataSet;
        }

        protected override String GetImportFilePath_Imp(out string DisplaySource)
        {
            try
            {
                using (OpenFileDialog Dialog = new OpenFileDialog())
                {
                    Dialog.Title = "CSV Import Datei öffnen";
                    Dialog.DefaultExt = "csv";

                    // Delimiter only appears in the filter label here. For example, ";" gives "CSV
                    // Datei (.csv)-(;)|*.csv".
                    Dialog.Filter = String.Format("CSV Datei (.csv)-({0})|*.csv", Delimiter);

                    Dialog.RestoreDirectory = true;
                    // Without a remembered folder, the dialog starts in the user's Personal
                    // folder.
                    Dialog.InitialDirectory = String.IsNullOrEmpty(InitialDirectory) ?
                        Environment.GetFolderPath(Environment.SpecialFolder.Personal) : InitialDirectory;
                    Dialog.FileName = String.IsNullOrEmpty(FileName) ? String.Empty : FileName;

                    if (Dialog.ShowDialog() == DialogResult.OK)
                    {
                        // The chosen folder and file are kept so that the next dialog opens on
                        // them.
                        this.InitialDirectory = Path.GetDirectoryName(Dialog.FileName);
                        return FileName = DisplaySource = Dialog.FileName;
                    }
                    // Cancel returns an empty path with a null DisplaySource.
                    DisplaySource = null;
                    return String.Empty;
                }
            }
            catch (Exception ex)
            {
                // Any failure also returns an empty path, with the message wrapped in << >> as the
                // display text that the base class stores in DisplayLastSource.
                DisplaySource = "<<" + ex.Message + ">>";
                return String.Empty;
            }
        }

        public string InitialDirectory { get; set; }
        public string FileName { get; set; }
    }
}
