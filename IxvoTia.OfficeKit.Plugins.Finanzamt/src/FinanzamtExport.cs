/*
 * Exports the main database in the IDEA (GDPdU) format as a zip file. Clicking export first builds
 * a v20020801.DataSet that describes the tables and columns, using the database schema and the
 * descriptions in the embedded Export.ini. It then runs the Editor and Export.ini save step,
 * writes index.xml with the DTD beside it, and writes one semicolon-separated CSV per described
 * table. All of these files go into a temporary folder owned by a TempPathSession, and that folder
 * is zipped to a path the user picks. The license applied through InitializeWithLicense sets
 * TestLicenseOnly, which OnShown, WriteToCSV and OpenModal all read; with a test license each CSV
 * is cut to TestLicLineLimit rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using IxvoTia.OfficeKit;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.Framework.Shared.Data;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.Remoting.Data;
using IxvoTia.OfficeKit.Shared;
using IxvoTia.OfficeKit.WinForms;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.Finanzamt.IDEA_Schnittstelle;
using IxvoTia.Wo5.GUIBase.Helpers;
using OF.Finanzamt.v20020801;
using v20020801 = OF.Finanzamt.v20020801;
using NoImpersonation = IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO.NoImpersonation;

namespace IxvoTia.OfficeKit.Plugins.Finanzamt
{
    [MenuListedPluginExt(
        "KIT",
        "Finanzamt",
        "Export",
        "Finanzamt-Export",
        "Datenexport für Steuerprüfung",
        "Alle relevanten Daten für das Finanzamt exportieren",
        "#0E67E2",
        MenuCategorys.Schnittstellen,
        "Finanzamt-Export (IDEA Datenformat)",
        "KIT3.0000",
        UserAccessRights.StandardScopes.Office | UserAccessRights.StandardScopes.Admin,
        UserAccessRights.Right.LocalAdmin | UserAccessRights.Right.RightsAdmin,
        "OF.PL.IDEA",
        true)]
    public sealed partial class FinanzamtExport : KitPluginForm, IModalUIPlugin, IModalDialogUIHandling
    {
        /// <summary>
        /// Both separators come from the invariant culture, so the description declares "." as
        /// decimal symbol and "," as grouping symbol, matching the invariant formatting GetCSVLine
        /// uses for numbers.
        /// </summary>
        private static string cDecimal = CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator;
        private static string cGrouping = CultureInfo.InvariantCulture.NumberFormat.NumberGroupSeparator;
        /// <summary>
        /// These three values go into every table's VariableLength description, and GetCSVLine and
        /// WriteToCSV read them back from there, so the CSV files and index.xml agree on them.
        /// </summary>
        private const string cColumnDelimiter = ";";
        private const string cTextDelimiter = "\"";
        /// <summary>
        /// WriteToCSV uses this as the StreamWriter NewLine. GetCSVLine turns any CR LF inside a
        /// text value into cLineBreak, so a record break never appears inside a field.
        /// </summary>
        private const string cRecordDelimiter = "\r\n";
        private const string cLineBreak = "\n";
        /// <summary>
        /// The same year-month-day layout written twice: once as the format string declared in
        /// index.xml, and once as the .NET pattern used to print date values.
        /// </summary>
        private const string cDateFormatXML = "YYYY-MM-DD";
        private const string cDateFormat = "yyyy-MM-dd";
        /// <summary>
        /// File name of the DTD that is copied next to index.xml and named in its DOCTYPE.
        /// </summary>
        private const string dtdFile = "gdpdu-01-08-2002.dtd";

        public FinanzamtExport()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Thread-safe lazy load, because GetTables reads it from parallel queries. If the resource
        /// cannot be read, the Lazy caches the exception, so every later ini.Value access throws
        /// and the callers' catch blocks decide the result.
        /// </summary>
        private static Lazy<IniFile_FromString> ini = new Lazy<IniFile_FromString>(() =>
        {
            using (Stream st = typeof(FinanzamtExport).Assembly.GetManifestResourceStream(typeof(FinanzamtExport), "Export.ini"))
            using (StreamReader sr = new StreamReader(st))
                return new IniFile_FromString(sr.ReadToEnd(), false, false);
        }, true);
        /// <summary>
        /// A table is exported unless it is TBenutzer or its entry in the Descriptions section is
        /// exactly "-", the marker that Adjust also writes for excluded tables.
        /// </summary>
        private bool IsTableForExport(string t)
        {
            try
            {
                if (string.Equals(t, "TBenutzer"))
                    return false;
                string s = ini.Value["Descriptions", t];
                return !"-".Equals(s);
            }
            catch
            {
                return true; //wenn keine ini halt public ziehen.
            }
        }
        /// <summary>
        /// Returns the ini value for the section and key, or null when reading the ini throws. A
        /// null lets GetColumn fall back to its generated descriptions.
        /// </summary>
        private string GetDescription(string table, string columnName)
        {
            try
            {
                return ini.Value[table, columnName];
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Column names of the schema tables returned by the db helpers and the INFORMATION_SCHEMA
        /// query.
        /// </summary>
        private static string colTableName = "TABLE_NAME";
        private static string cColumnName = "COLUMN_NAME";
        private static string cColumnType = "DATA_TYPE";
        /// <summary>
        /// Owns a freshly created, uniquely named folder for one export. Disposing it deletes the
        /// folder with everything in it.
        /// </summary>
        public sealed class TempPathSession : IDisposable
        {
            public TempPathSession()
            {
                TempPath = GetTempPath();
            }
            public string TempPath { get; private set; }
            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
            /// <summary>
            /// Runs only when Dispose was never called, as a last attempt to remove the folder.
            /// </summary>
            ~TempPathSession()
            {
                Dispose(false);
            }
            /// <summary>
            /// The disposing path locks and sets TempPath to null in finally, so a second Dispose
            /// does nothing even when the delete failed. Delete errors are swallowed on both paths.
            /// </summary>
            private void Dispose(bool disposing)
            {
                if (disposing)
                    lock (this)
                    {
                        if (TempPath != null)
                        {
                            try
                            {
                                Directory.Delete(TempPath, true);
                            }
                            catch
                            {
                            }
                            finally
                            {
                                TempPath = null;
                            }
                        }
                    }
                else if (TempPath != null)
                {
                    try
                    {
                        Directory.Delete(TempPath, true);
                    }
                    catch
                    {
                        //Durch GC schon entfernt... kein Problem. Dies hier ist nur im Notfall, wenn jemand vergisst das Objekt zu disposen.
                    }
                }
            }
            /// <summary>
            /// Builds &lt;application data&gt;\&lt;assembly storage folder&gt;\Temp&lt;new
            /// GUID&gt;. The shared parent gets the temp-directory rights when
            /// EnsureDirectoryExists returns true, and so does the new folder.
            /// </summary>
            private string GetTempPath()
            {
                string s = Path.Combine(OfficeKitHelpers.GetApplicationDataPath(Wo5Consts.PrgSectionBase), OfficeKitHelpers.GetAssemblyStorageFolder(GetType().Assembly));
                if (OfficeKitHelpers<NoImpersonation>.EnsureDirectoryExists(s))
                    OfficeKitHelpers<NoImpersonation>.AddDirectorySecurity<IxvoTia.OfficeKit.Helpers.OpenAttachmentTempDirRights>(s);
                // The GUID keeps concurrent or leftover sessions apart. The delete below only
                // matters if a folder with that name already exists.
                s = Path.Combine(s, "Temp" + Guid.NewGuid().ToString());
                try
                {
                    if (Directory.Exists(s))
                        Directory.Delete(s, true);
                }
                catch
                {
                }
                if (OfficeKitHelpers<NoImpersonation>.EnsureDirectoryExists(s))
                    OfficeKitHelpers<NoImpersonation>.AddDirectorySecurity<IxvoTia.OfficeKit.Helpers.OpenAttachmentTempDirRights>(s);
                return s;
            }
        }
        /// <summary>
        /// Runs the whole export in order: description, Adjust, DTD, index.xml, CSVs, zip. Any
        /// exception is logged to IDEA-Export.err and shown to the user.
        /// </summary>
        private void btExport_Click(object sender, EventArgs e)
        {
            // The wait cursor and the disabled button are restored in finally on every path,
            // including the early return when the zip dialog is cancelled.
            Cursor = Cursors.WaitCursor;
            btnExport.Enabled = false;
            try
            {
                // Disposing the session deletes the temp folder once the zip has been written, or
                // once an error or a cancel leaves the block.
                using (TempPathSession sessionIdea = new TempPathSession())
                {
                    using (var db = DbManager.CreateMainDbAccess("Finanzamt"))
                    {
                        // The description is built before any file is written, because index.xml,
                        // the CSV file names and the SELECT column lists all come from it.
                        v20020801.DataSet descr = GenerateDescription(db);
                        // Adjust shows the Editor with descr and writes an ini file the user
                        // chooses. Its bool result is not used here, so the export carries on
                        // either way.
                        Adjust(db, descr, ini.Value);

                        // The folder is new, so the DTD is normally missing and gets copied from
                        // the embedded resource, letting the DOCTYPE's relative file name resolve
                        // inside the zip.
                        string path = Path.Combine(sessionIdea.TempPath, dtdFile);
                        if (!File.Exists(path))
                            using (Stream streamXsd = this.GetType().Assembly.GetManifestResourceStream("IxvoTia.OfficeKit.Plugins.Finanzamt.IDEA_Schnittstelle.gdpdu-01-08-2002.dtd"))
                            using (StreamReader reader = new StreamReader(streamXsd))
                            {
                                File.WriteAllText(path, reader.ReadToEnd(), Encoding.UTF8);
                            }
                        XmlWriterSettings settings = new System.Xml.XmlWriterSettings();
                        settings.NewLineHandling = System.Xml.NewLineHandling.Replace;
                        // With CheckCharacters off, characters outside the XML character range in
                        // descriptions are written instead of making serialization throw.
                        settings.CheckCharacters = false;
                        // This string is reused in the Replace below as the literal text that
                        // stands for the record delimiter.
                        settings.NewLineChars = "&#13;&#10;";
                        settings.NamespaceHandling = System.Xml.NamespaceHandling.OmitDuplicates;
                        XmlSerializer xsDB = new XmlSerializer(descr.GetType());

                        using (StringWriter outerExport = new StringWriter())
                        using (XmlWriter export = System.Xml.XmlWriter.Create(outerExport, settings))
                        {
                            xsDB.Serialize(export, descr);

                            // The serialized text is parsed again so a DOCTYPE can be inserted and
                            // the root element can be edited as DOM nodes.
                            XmlDocument xmlExportTest = new XmlDocument();
                            xmlExportTest.LoadXml(outerExport.ToString());
                            // The current directory points at the temp folder while the DOCTYPE
                            // node is created, so its relative file name refers to the copied DTD.
                            // It is restored right after.
                            string oldDir = Environment.CurrentDirectory;
                            Environment.CurrentDirectory = sessionIdea.TempPath;
                            XmlDocumentType docType = xmlExportTest
                                .CreateDocumentType("DataSet", null, dtdFile, null);
                            Environment.CurrentDirectory = oldDir;
                            // Child nodes are now declaration, DOCTYPE and root element, which is
                            // why Skip(2) below lands on the DataSet root.
                            xmlExportTest.InsertAfter(docType, xmlExportTest.FirstChild);
                            var xmlExportTestNode = xmlExportTest.ChildNodes
                                .Cast<XmlNode>()
                                .Skip(2)
                                .First();
                            // Removes the namespace attributes XmlSerializer adds to the root,
                            // leaving a bare DataSet element. The declaration is set to utf-8
                            // because writing through a StringWriter declares utf-16, while the
                            // file is saved as UTF-8.
                            xmlExportTestNode.Attributes.RemoveAll();
                            ((XmlElement)xmlExportTestNode).RemoveAllAttributes();
                            ((XmlDeclaration)xmlExportTest.FirstChild).Encoding = "utf-8";
                            // Reloading through XmlDocument turns the character references back
                            // into a real CR LF. This Replace writes them back as "&#13;&#10;" so
                            // the record delimiter survives as text and is not read as plain
                            // whitespace.
                            File.WriteAllText(Path.Combine(sessionIdea.TempPath, "index.xml"),
                                xmlExportTest.OuterXml
                                    .Replace("<RecordDelimiter>\r\n</RecordDelimiter>", "<RecordDelimiter>" + settings.NewLineChars + "</RecordDelimiter>"),
                                Encoding.UTF8);
                        }
                        // Runs while the database connection is still open and after index.xml is
                        // written. Each CSV is named by its table's URL inside the same folder.
                        GenerateCSVs(db, descr, sessionIdea.TempPath);
                    }
                    using (SaveFileDialog sfd = new SaveFileDialog())
                    {
                        sfd.Title = "Zip-File mit Daten für das Finanzamt speichern";
                        sfd.Filter = "zip|*.zip";
                        sfd.DefaultExt = "zip";
                        DialogResult result = sfd.ShowDialog();
                        if (result == DialogResult.OK || result == DialogResult.Yes)
                        {
                            // Passing false adds no base folder entry, so index.xml, the DTD and
                            // the CSVs sit at the root of the zip. If the dialog is cancelled, no
                            // zip is written and the form stays open.
                            System.IO.Compression.ZipFile.CreateFromDirectory(sessionIdea.TempPath, sfd.FileName, System.IO.Compression.CompressionLevel.Optimal, false);
                        }
                        else
                        {
                            // Skips the success message and the Close below, so the form stays
                            // open. The using and finally blocks still clean up.
                            return;
                        }
                    }
                }
                // Reached only after the zip was created.
                MessageBox.Show("Export erfolgreich abgeschlossen.", "IDEA-Export");
            }
            catch (Exception ex)
            {
                ErrorHandler.WriteMessageFileToLog("IDEA-Export.err", ErrorHandler.GetDebugInfo(ex));
                MessageBox.Show(ex.Message + "\r\n\r\nDer IDEA Export ist fehlgeschlagen.\r\nWeitere Infos finden Sie im Logbuch.", "IDEA-Export");
            }
            finally
            {
                Cursor = Cursors.Default;
                btnExport.Enabled = true;
            }
            // Also reached after the catch block, so the form closes with OK after a failed export
            // too. Only the cancelled zip dialog keeps it open.
            DialogResult = DialogResult.OK;
            Close();
        }
        /// <summary>
        /// Lists every table and column from INFORMATION_SCHEMA, shows the Editor over descr, then
        /// writes an ini in the Export.ini layout. Described tables and columns get their
        /// descriptions and all others get "-". Returns false when either dialog is cancelled.
        /// </summary>
        private bool Adjust(IDbAccessHelpers db, v20020801.DataSet descr, IniFile_FromString ini)
        {
            DataTable schema = db.DbQueryTable(@"SELECT TABLE_NAME, COLUMN_NAME
FROM INFORMATION_SCHEMA.COLUMNS
ORDER BY TABLE_NAME, ORDINAL_POSITION");

            using (Editor wnd = new Editor(descr))
            {
                if (wnd.ShowDialog() != DialogResult.OK)
                    return false;
            }
            string fileName = null;
            using (SaveFileDialog sfd = new SaveFileDialog())
            {
                sfd.Title = "Export.ini speichern";
                sfd.FileName = "Export.ini";
                DialogResult result = sfd.ShowDialog();
                if (result == DialogResult.OK || result == DialogResult.Yes)
                {
                    fileName = sfd.FileName;
                }
                else
                {
                    return false;
                }
            }

            // The ini is built in memory and written to the chosen file by target.Write() at the
            // end.
            var target = new IniFile_InMemory<NoImpersonation>(fileName, true, false, false);
            // Groups the schema rows by table name, keeping the ORDINAL_POSITION order inside each
            // group.
            foreach (var t in (from r in (from DataRow r in schema.Rows
                                          select new { name = r[colTableName].ToString(), col = r[cColumnName].ToString() })
                               group r by r.name))
            {
                // Only Media[0] is searched, which is the single medium GenerateDescription
                // creates.
                v20020801.Table descrTable = descr.Media[0].Table.FirstOrDefault(table => table.Name == t.Key);
                if (descrTable != null)
                {
                    target["Descriptions", t.Key] = descrTable.Description;
                    foreach (var c in t)
                    {
                        // Looks the schema column up among the described columns of the table.
                        IxvoTia.Wo5.Finanzamt.IDEA_Schnittstelle.ColumnType pk = ((VariableLength)descrTable.Item1).Items
                            .FirstOrDefault(column => column.Name == c.col);
                        if (pk != null)
                        {
                            target[descrTable.Name, pk.Name] = pk.Description;
                        }
                        else
                        {
                            // Columns that are in the schema but not in the description are marked
                            // "-", the value GetColumns skips.
                            target[descrTable.Name, c.col] = "-";
                        }
                    }
                }
                else
                {
                    // Tables absent from the description get "-" under Descriptions, which
                    // IsTableForExport reads as excluded.
                    target["Descriptions", t.Key] = "-";
                }
            }
            target.Write();
            return true;
        }
        /// <summary>
        /// Runs one SELECT per described table and writes its rows to the table's CSV file.
        /// </summary>
        private void GenerateCSVs(IDbAccessHelpers db, v20020801.DataSet descr, string path)
        {
            foreach (var item in descr.Media[0].Table)
            {
                // Names are wrapped in brackets and any "]" is doubled, so a column a]b becomes
                // [a]]b]. The select lists exactly the described columns in their description
                // order, primary key first.
                string select = string.Format("SELECT {0} FROM [{1}]",
                string.Join(",", ((VariableLength)item.Item1).Items.Select(c => "[" + c.Name.Replace("]", "]]") + "]")), item.Name.Replace("]", "]]"));
                System.Data.DataTable search = db.DbQueryTable(select);
                string file = Path.Combine(path, item.URL);
                WriteToCSV(file, search, item);
            }
        }
        /// <summary>
        /// Stays null until InitializeWithLicense runs. OnShown and WriteToCSV treat null as a
        /// fatal plugin error.
        /// </summary>
        bool? TestLicenseOnly = null;
        private const int TestLicLineLimit = 5;
        /// <summary>
        /// True when the license is not a full license, which switches on the row limit.
        /// </summary>
        protected override void InitializeWithLicense(AddonLicense license)
        {
            TestLicenseOnly = !license.IsFullLicense;
            base.InitializeWithLicense(license);
        }
        /// <summary>
        /// Shows which export the license allows once the form is visible.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // No license was applied, so the dialog cannot decide what to export. OpenModal turns
            // this exception into Canceled.
            if (!TestLicenseOnly.HasValue)
                throw new ErrorHandler.FatalPluginErrorException(null);
            string s;
            if (TestLicenseOnly.Value)
            {
                s = string.Format("ACHTUNG - TEST-LIZENZ:{0}{0}Mit Ihrer Testlizenz erstellen Sie keine vollständige Ausgabe für das Finanzamt.{0}{0}Es werden jeweils maximal {1} Zeilen pro Tabelle exportiert, um Ihnen einen Eindruck des Exportes zu geben.",
                    Environment.NewLine, TestLicLineLimit);
            }
            else
            {
                s = string.Format("LIZENZ GÜLTIG:{0}{0}Per Export wird ein vollständiges Abbild der für das Finanzamt relevanten Daten erstellt.{0}{0}Diese Daten können direkt in die Prüfungssoftware Ihres Prüfers eingelesen werden.",
                    Environment.NewLine);
            }
            rtbInfo.Text = s;
        }
        private void WriteToCSV(string file, DataTable data, v20020801.Table item)
        {
            if (!TestLicenseOnly.HasValue)
                throw new ErrorHandler.FatalPluginErrorException(null);
            bool testLic = TestLicenseOnly.Value;
            using (FileStream fs = File.OpenWrite(file))
            using (StreamWriter s = new StreamWriter(fs, Encoding.UTF8))
            {
                // CR LF, matching the RecordDelimiter declared in the description.
                s.NewLine = cRecordDelimiter;

                string head = string.Join(((v20020801.VariableLength)item.Item1).ColumnDelimiter, data.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
                s.WriteLine(head);

                int i = 0;
                var lines = data.Rows.Cast<DataRow>()
                     .Select(r => GetCSVLine(r, item));

                foreach (string line in lines)
                {
                    s.WriteLine(line);
                    // With a test license, the loop stops after the fifth data row: i becomes 5
                    // right after that row is written.
                    if (testLic)
                    {
                        if (++i >= TestLicLineLimit)
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Formats one row in column order, using the column's CLR type and its description. Null
        /// values become empty fields.
        /// </summary>
        private string GetCSVLine(DataRow r, v20020801.Table item)
        {
            v20020801.VariableLength csvInfo = (v20020801.VariableLength)item.Item1;
            string[] cols = r.Table.Columns.Cast<DataColumn>().Select(col =>
            {
                // Always found here, because GenerateCSVs selects only described columns.
                var cDesc = csvInfo.Items.FirstOrDefault(a => a.Name == col.ColumnName);
                object objValue = r[col];
                if (objValue is DBNull)
                    return string.Empty;

                // CLR type names lowercased, so Int32 becomes "int32" and Byte[] becomes "byte[]".
                string valueType = col.DataType.Name.ToString().ToLower();

                switch (valueType)
                {
                    case "boolean":
                        return (bool)objValue ? "1" : "0";
                    case "string":
                        // Doubles the text delimiter and wraps the value in it. For example, He
                        // said "hi" becomes "He said ""hi""". Embedded CR LF becomes a single LF.
                        return string.Format("{1}{0}{1}", objValue.ToString().Replace(cTextDelimiter, cTextDelimiter + cTextDelimiter).Replace(cRecordDelimiter, cLineBreak), csvInfo.TextEncapsulator);
                    case "datetime":
                        // A DateTime column whose description has no Date item, for example an SQL
                        // date column described as AlphaNumeric, is written as a quoted string
                        // instead.
                        if (!cDesc.Items.Any(a => a is v20020801.Date))
                            goto case "string";
                        return ((DateTime)objValue).ToString(cDateFormat);
                    case "decimal":
                    case "double":
                    case "int32":
                    case "int16":
                    case "int64":
                    case "float":
                    case "byte":
                        // Only columns described as Numeric are printed with invariant culture, so
                        // 1234.5 becomes 1234.5 with no grouping. A bigint column, described as
                        // AlphaNumeric by GetColumn, falls through to a quoted string.
                        if (!cDesc.Items.Any(a => a is v20020801.Numeric))
                            goto case "string";
                        return string.Format(CultureInfo.InvariantCulture, "{0}", objValue);
                    case "byte[]":
                        // Only the Data column of TVorgangAenderungen is decoded. Its change info
                        // is serialized to XML and written as a quoted string.
                        if (col.ColumnName == "Data" && item.Name == "TVorgangAenderungen" && ChangesHandling<TVorgangAenderungen, TVorgang>.TryGetDataFromEntry(r, out DataSetCompareInfo data, out _, out _, out _))
                        {
                            objValue = data.XMLSerialize();
                            goto case "string";
                        }
                        // All other binary values are written as empty fields.
                        return string.Empty;
                    default:
                        return objValue.ToString();
                }
            }).ToArray();
            return string.Join(csvInfo.ColumnDelimiter, cols);
        }
        /// <summary>
        /// Builds the root description: the supplier from the own-data record, plus one medium
        /// holding all exported tables.
        /// </summary>
        private v20020801.DataSet GenerateDescription(IDbAccessHelpers db)
        {
            v20020801.DataSet retVal = new v20020801.DataSet();
            retVal.DataSupplier = GetStandardProvider(db);
            retVal.Media = new Media[]{new Media(){
                Name="OF-ZIP-01", Command=null, Command1=null,
                Table = GetTables(db)
            }};
            // Two-digit year, month, day and hour of the export time.
            retVal.Version = DateTime.Now.ToString("yyMMdd-HH");
            retVal.Command1 = null;
            retVal.Command = null;

            return retVal;
        }

        /// <summary>
        /// Runs in parallel over all tables, so the ini access and GetColumns have to tolerate
        /// concurrent calls. Sorting by name afterwards gives a stable order.
        /// </summary>
        private v20020801.Table[] GetTables(IDbAccessHelpers db)
        {
            // Table descriptions come from the Descriptions section. The CSV file name is the
            // table name plus .csv.
            return db.GetTables().Rows
                .Cast<DataRow>()
                .AsParallel()
                .Select(t => t[colTableName].ToString())
                .Where(t => IsTableForExport(t))
                .Select(t =>
                {
                    string description = GetDescription("Descriptions", t);
                    v20020801.VariableLength cols = GetColumns(db, t);

                    v20020801.Table retVal = new v20020801.Table
                    {
                        Name = t,
                        Description = description,
                        URL = string.Format("{0}.csv", t),
                        Item = new UTF8(),
                        Item1 = cols
                    };
                    retVal.Range = new Range { From = "2" };
                    retVal.DecimalSymbol = cDecimal;
                    retVal.DigitGroupingSymbol = cGrouping;
                    // The two digits of the year ten years from today.
                    retVal.Epoch = DateTime.Today.AddYears(10).ToString("yy"); // 1917 - xx (Höchst-Alter), dann sollte es eine neue Version geben
                    return retVal;
                })
                .OrderBy(t => t.Name)
                
                .ToArray();
        }

        /// <summary>
        /// Builds the CSV layout of one table: delimiters, the described columns, and foreign keys
        /// to exported tables.
        /// </summary>
        private v20020801.VariableLength GetColumns(IDbAccessHelpers db, string table)
        {
            v20020801.VariableLength retVal = new VariableLength();
            retVal.ColumnDelimiter = cColumnDelimiter;
            retVal.RecordDelimiter = cRecordDelimiter;
            retVal.TextEncapsulator = cTextDelimiter;
            DataTable schema;
            // The db object is shared by the parallel GetTables queries, so the schema call is
            // serialized.
            lock (db)
                schema = db.GetColumns(table);
            List<ForeignKey> FKs = new List<v20020801.ForeignKey>();
            // Columns marked "-" in the ini are dropped before the index is assigned. GetColumn
            // may return null, which drops a column too. The sort key puts primary keys first (1)
            // and others by position (10 + index): A(0), PK(1), B(2) give 10, 1, 12, so PK, A, B.
            retVal.Items = schema.Rows.Cast<DataRow>()
                .OrderBy(r => (int)r["ORDINAL_POSITION"])
                .Where(column => !"-".Equals(GetDescription(table, column[cColumnName].ToString())))
                .Select((column, index) => new { column = GetColumn(column, table, FKs), index })
                .Where(a => a.column != null)
                .OrderBy(a => a.column.GetType() == typeof(v20020801.VariablePrimaryKey) ? 1 : 10 + a.index)
                .Select(a => a.column)
                .ToArray();
            // GetColumn fills FKs while ToArray above enumerates, so this must come after that
            // line.
            retVal.ForeignKey = FKs.ToArray();
            return retVal;
        }

        /// <summary>
        /// Sorts a column by what DataColumnParser reads from its name. A column naming its own
        /// table becomes the primary key, and one naming another table without an ID extension
        /// becomes a foreign key. Anything with no parsed table, or with the "Initial" extension,
        /// becomes a plain data column. A column naming another table with any other extension
        /// returns null and is left out.
        /// </summary>
        private ColumnType GetColumn(DataRow columninfo, string table, List<ForeignKey> FKs)
        {
            string tableName; string additionalInfo;
            string columnName = columninfo[cColumnName].ToString();
            var flags = DataColumnParser.GetDataColumnFlags(columnName, out tableName, out additionalInfo);
            DataColumnParser.DataColumnParseResult parsedform = new DataColumnParser.DataColumnParseResult(tableName, flags, additionalInfo);
            ColumnType retVal = null;

            string description = GetDescription(table, columnName);

            // "Initial" columns skip both key branches and are described as ordinary data.
            bool pkOnly = "Initial".Equals(parsedform.IDExtension);

            if (table.Equals(parsedform.TableName) && !pkOnly)
            {
                v20020801.VariablePrimaryKey pk = new v20020801.VariablePrimaryKey();
                pk.Name = columnName;
                pk.Description = (description ?? "Datenbank-interner eindeutiger Primärschlüssel zur Identifikation des Datensatzes");
                pk.Items = new object[]{
                    new v20020801.Numeric(),
                };
                retVal = pk;
            }
            else if (!string.IsNullOrEmpty(parsedform.TableName) && !pkOnly)
            {
                // When IDExtension is set (and is not "Initial"), retVal stays null and the column
                // is dropped.
                if (string.IsNullOrEmpty(parsedform.IDExtension))
                {
                    if (description == null)
                    {
                        switch (parsedform.IDType)
                        {
                            case DataColumnParser.IDTypes.StaticVariant:
                                description = string.Format("Verweis auf übergeordneten Datensatz in Tabelle {0}.", parsedform.TableName);
                                break;
                            case DataColumnParser.IDTypes.DynamicVariant:
                            case DataColumnParser.IDTypes.DynamicVariantNamed:
                                description = string.Format("Typisierung des Datensatzes durch Eintrag in Tabelle {0}.", parsedform.TableName);
                                break;
                            default:
                                break;
                        }
                    }
                    v20020801.VariableColumn fk = new v20020801.VariableColumn();
                    fk.Name = columnName;
                    fk.Description = description;
                    fk.Items = new object[]{
                        new v20020801.Numeric(),
                    };
                    retVal = fk;
                    // A foreign key entry is added only when the referenced table is itself
                    // exported.
                    if (IsTableForExport(parsedform.TableName))
                        FKs.Add(new ForeignKey { Name = new string[]{columnName}, References = parsedform.TableName});
                }
            }
            else
            {
                // Maps the SQL data type to a description item. Types not listed here, such as
                // bigint or date, fall to AlphaNumeric, which GetCSVLine then writes as quoted
                // text.
                object cDesc = null;
                var max_length = columninfo["CHARACTER_MAXIMUM_LENGTH"];
                switch (columninfo[cColumnType].ToString())
                {
                    case "bit":
                    case "int":
                        cDesc = new v20020801.Numeric();
                        break;
                    case "money":
                    case "float":
                        cDesc = new v20020801.Numeric();
                        break;
                    case "datetime":
                    case "datetime2":
                        cDesc = new v20020801.Date { Format = cDateFormatXML };
                        break;
                    case "image":
                    case "varbinary":
                        cDesc = new v20020801.AlphaNumeric();
                        break;
                    default:
                        cDesc = new v20020801.AlphaNumeric();
                        break;
                }
                v20020801.VariableColumn item = new v20020801.VariableColumn();
                item.Name = columnName;
                item.Description = (description == null ? columnName + "-Daten" : description);
                // The length is added only for a positive int, so a column with maximum length -1,
                // or one with no length, gets only the type item.
                item.Items = max_length is int && (int)max_length > 0
                    ? new object[] { cDesc, max_length.ToString() }
                    : new object[] { cDesc };
                retVal = item;
            }
            return retVal;
        }
        /// <summary>
        /// Reads the own-data person from TPerson to fill the supplier name and location. If no row
        /// matches, me is null and the access below throws, which btExport_Click reports as a
        /// failed export.
        /// </summary>
        private DataSupplier GetStandardProvider(IDbAccessHelpers db)
        {
            int personID = (int)SettingsManager.GetSetting(SettingsManager.GlobalSetting.Reference_EigeneDaten);
            string sql = "SELECT * FROM TPerson WHERE PersonID=" + personID.ToString();
            System.Data.DataTable search = db.DbQueryTable(sql);

            var me = search.Rows.Cast<DataRow>().Select(r => new
            {
                vorname = r["VorName"] as string,
                nachname = r["NachName"] as string,
                firma = r["Firma"] as string,
                plz = r["PLZ"] as string,
                ort = r["Ort"] as string,
            }).FirstOrDefault();

            DataSupplier retVal = new DataSupplier();
            // Puts a space only between parts that are present: firma F, no first name, last name
            // N gives "F N"; no firm, first name V and last name N gives "V N".
            retVal.Name = string.Format("{0}{1}{2}{3}{4}",
                me.firma,
                me.firma == null || me.vorname == null ? "" : " ",
                me.vorname,
                me.firma == null && me.vorname == null || me.nachname == null ? "" : " ",
                me.nachname);
            retVal.Location = string.Format("{0} {1}", me.plz, me.ort);
            retVal.Comment = "automatisch aus den aktiven Eigendaten der Mandanten-Datenbank generiert";
            return retVal;
        }

        /// <summary>
        /// Opens the form modally. A fatal plugin error raised before any license was applied, such
        /// as the one from OnShown, ends as Canceled; once a license is known, the error is
        /// rethrown.
        /// </summary>
        public KitDialogResult OpenModal()
        {
            try
            {
                return ModalDialogUIHandling.OpenModal(this);
            }
            catch (ErrorHandler.FatalPluginErrorException)
            {
                if (TestLicenseOnly.HasValue)
                    throw;
                return KitDialogResult.Canceled;
            }
        }
    }
}
