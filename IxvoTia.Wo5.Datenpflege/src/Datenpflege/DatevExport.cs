/*
 * Writes a DataTable to a delimited text file for a DATEV export, after asking the user for a
 * target path. RunExport drives the flow: it gets the path, opens the file, optionally opens an
 * in-memory zip for attachments, then walks the rows once. On each row the virtual hooks can
 * exclude columns, write a header, inject extra entries and format the row, and all rows collect
 * in one StringBuilder that is written to the file in a single call. Subclasses customise the
 * output through these protected virtual members and through the format properties, which must be
 * set before RunExport. ChooseData is a separate helper that asks whether a grid's selected rows
 * or all of its rows should be exported.
 */
using IxvoTia.OfficeKit.Shared;
using IxvoTia.Wo5.GUITools;
using System;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
namespace IxvoTia.Wo5.Datenpflege {
    public class DatevExport {
        public enum ExportResult { Success = 1, Abbort_GettingFileName = 2 }
        public enum ChooseDataResult { Selected = 1, All = 2, Abbort_ChooseDataResult = 3 }
        /// <summary>
        /// Reused buffer for one row at a time; WriteExportRow clears it on entry and passes it by
        /// ref to InjectEntryBeforeColumn, so anything injected lands in the same row line.
        /// </summary>
        protected StringBuilder sbHelper = new StringBuilder();
        /// <summary>
        /// Standard .NET custom numeric format for decimal and double columns; group and decimal
        /// signs come from the current culture, so 1234.5 becomes 1.234,50 under a German culture
        /// and 1,234.50 under an English one.
        /// </summary>
        private string _Format_Currency = "#,##0.00";
        public string Format_Currency {
            get { return _Format_Currency; }
            set { _Format_Currency = value; }
        }
        /// <summary>
        /// Applied to DateTime columns: day, month and four-digit year with no separators, eight
        /// characters in all.
        /// </summary>
        private string _DateFormat = "ddMMyyyy";
        public string DateFormat {
            get { return _DateFormat; }
            set { _DateFormat = value; }
        }
        /// <summary>
        /// Encoding of the main export file's StreamWriter; the attachment zip does not use it.
        /// </summary>
        private Encoding _CharacterSet = Encoding.Default;
        public Encoding CharacterSet {
            get { return _CharacterSet; }
            set { _CharacterSet = value; }
        }
        private string _DelimiterField = ";";
        public string DelimiterField {
            get { return _DelimiterField; }
            set { _DelimiterField = value; }
        }
        protected string _StringBraketSign = "\"";
        public string StringBraketSign {
            get { return _StringBraketSign; }
            set { _StringBraketSign = value; }
        }
        private bool _UseFirstLineAsHeading;
        public bool UseFirstLineAsHeading {
            get { return _UseFirstLineAsHeading; }
            set { _UseFirstLineAsHeading = value; }
        }
        /// <summary>
        /// When true, non-empty text values get the bracket sign twice on each side instead of
        /// once.
        /// </summary>
        private bool _UseDoubleStringBraketSign = true;
        public bool UseDoubleStringBraketSign {
            get { return _UseDoubleStringBraketSign; }
            set { _UseDoubleStringBraketSign = value; }
        }
        private string _ExportFileNamePath;
        public string ExportFileNamePath {
            get { return _ExportFileNamePath; }
            set { _ExportFileNamePath = value; }
        }
        /// <summary>
        /// Runs the ExportSettings hook so a subclass can change the format properties before any
        /// export.
        /// </summary>
        public DatevExport() {
            ExportSettings();
        }
        /// <summary>
        /// This overload does not call ExportSettings, so the field defaults stay in effect unless
        /// the caller changes the properties.
        /// </summary>
        public DatevExport(params string[] AdditionalArgs) { }
        public ExportResult RunExport(DataTable ExportTable) {
            // Captured by the row lambda and cleared after the first row, so an empty table
            // produces an empty file with no header.
            bool FirstRow = true;
            // Get the filename we want to export to and the table that gets exported
            ExportFileNamePath = GetExportFileName(string.Empty, "Datev Datei");
            if (string.IsNullOrEmpty(_ExportFileNamePath))
                return ExportResult.Abbort_GettingFileName;
            // Read once so the file layout and the attachment handling agree for the whole run.
            bool exportAttachments = CanExportAttachedFiles;
            // Opens the target file with append set to false, replacing any existing content, and
            // disposes the writer after the callback.
            Action<Action<StreamWriter>> usingFile = (Action<StreamWriter> call) => {
                using (StreamWriter sw = new StreamWriter(ExportFileNamePath, false, _CharacterSet)) {
                    call(sw);
                };
            };
            // Builds the attachment archive in memory; leaveOpen is true so the stream survives
            // disposing the archive, which writes the zip directory, and only then are the bytes
            // saved next to the export as its path plus .anlagen.zip.
            Action<Action<ZipArchive>> usingZipArchive = (Action<ZipArchive> call) => {
                using (MemoryStream ms = new MemoryStream()) {
                    using (ZipArchive archive = new ZipArchive(ms, ZipArchiveMode.Create, true)) {
                        call(archive);
                    }
                    ms.Position = 0;
                    File.WriteAllBytes(ExportFileNamePath + ".anlagen.zip", ms.ToArray());
                }
            };
            // Builds the whole export in memory, so nothing reaches the file until every row has
            // been formatted.
            Action<StreamWriter, ZipArchive> innerCode = (StreamWriter writer, ZipArchive files) => {
                StringBuilder ExportRow = new StringBuilder();
                DataColumnParser.ColumnMappingDictionary ExportMapping;
                // Computed once from the table and handed to every hook for every row.
                ExportMapping = DataColumnParser.GetMappingDictionary(ExportTable);
                foreach (DataRow dr in ExportTable.Rows) {
                    if (FirstRow) {
                        // Exclusion runs once, before the header, so the header and all rows see
                        // the same set of columns.
                        ExcludeColumnsFromExport(dr, ExportMapping);
                        if (_UseFirstLineAsHeading) {
                            WriteExportHeader(dr, ref ExportRow, ExportMapping);
                            ExportRow.AppendLine();
                        }
                        FirstRow = false;
                    }
                    WriteExportRow(dr, ref ExportRow, ExportMapping);
                    // files is null when attachments are off, so this hook runs only in the zip
                    // branch.
                    if (exportAttachments && files != null)
                        WriteAttachedFiles(dr, files);
                }
                writer.Write(ExportRow.ToString());
                writer.Close();
            };
            // The zip scope sits inside the file scope, so the archive is saved after the main
            // file's text has been written.
            if (exportAttachments) {
                usingFile((StreamWriter w) => {
                    usingZipArchive((ZipArchive z) => {
                        innerCode(w, z);
                    });
                });
            } else {
                usingFile((StreamWriter w) => {
                    innerCode(w, null);
                });
            }
            // Reached only after the writes complete; an exception from any hook skips this
            // message and propagates to the caller.
            FinishExport(string.Empty, _ExportFileNamePath);
            return ExportResult.Success;
        }
        /// <summary>
        /// Default false; a subclass returning true gets WriteAttachedFiles called for each row and
        /// a second file holding the archive.
        /// </summary>
        protected virtual bool CanExportAttachedFiles {
            get { return false; }
        }
        protected virtual void WriteAttachedFiles(DataRow dr, ZipArchive files) {
        }
        protected virtual void ExportSettings() {
        }
        /// <summary>
        /// Default shows a save dialog; an empty return makes RunExport stop with
        /// Abbort_GettingFileName before any file is touched.
        /// </summary>
        protected virtual string GetExportFileName(string InitDir, string FileName) {
            return _GetExportFilePath(InitDir, FileName);
        }
        protected virtual void ExcludeColumnsFromExport(DataRow ExportRow, DataColumnParser.ColumnMappingDictionary Mapping) {
        }
        /// <summary>
        /// Writes column names in table order and skips read-only columns; a delimiter follows
        /// every written name except that of the table's last column.
        /// </summary>
        protected virtual void WriteExportHeader(DataRow ExportRow, ref StringBuilder sbExportFile, DataColumnParser.ColumnMappingDictionary Mapping) {
            for (int i = 0; i < ExportRow.Table.Columns.Count; i++) {
                if (ExportRow.Table.Columns[i].ReadOnly) continue;
                sbExportFile.Append(ExportRow.Table.Columns[i]);
                if (i < ExportRow.Table.Columns.Count - 1)
                    sbExportFile.Append(_DelimiterField);
            }
        }
        protected virtual void InjectEntryBeforeColumn(string ColumnName, DataRow ExportRow, ref StringBuilder sbHelper, DataColumnParser.ColumnMappingDictionary Mapping) {
        }
        /// <summary>
        /// For each column it first lets InjectEntryBeforeColumn add to the buffer, even for
        /// read-only columns, then skips read-only columns and converts the value according to the
        /// column's data type.
        /// </summary>
        protected virtual void WriteExportRow(DataRow ExportRow, ref StringBuilder sbExportFile, DataColumnParser.ColumnMappingDictionary Mapping) {
            sbHelper.Length = 0;
            string val = string.Empty;
            for (int i = 0; i < ExportRow.Table.Columns.Count; i++) {
                InjectEntryBeforeColumn(ExportRow.Table.Columns[i].ColumnName, ExportRow, ref sbHelper, Mapping);
                if (ExportRow.Table.Columns[i].ReadOnly) continue;
                // A date equal to DateTime.MinValue is written as an empty field.
                if (ExportRow.Table.Columns[i].DataType == typeof(DateTime)) {
                    if (IDH.GetDate(ExportRow.Table.Columns[i].ColumnName, ExportRow) == DateTime.MinValue)
                        val = string.Empty;
                    else
                        val = IDH.GetDate(ExportRow.Table.Columns[i].ColumnName, ExportRow).ToString(_DateFormat);
                } else if (ExportRow.Table.Columns[i].DataType == typeof(string)) {
                    val = IDH.GetStr(ExportRow.Table.Columns[i].ColumnName, ExportRow);
                    // Empty text stays unquoted; with default settings abc is written as two quote
                    // signs, abc, then two quote signs.
                    if (!string.IsNullOrEmpty(val)) {
                        if (_UseDoubleStringBraketSign)
                            val = string.Format("{1}{1}{0}{1}{1}", val, _StringBraketSign);
                        else
                            val = string.Format("{1}{0}{1}", val, _StringBraketSign);
                    }
                } else if ((ExportRow.Table.Columns[i].DataType == typeof(decimal)) || (ExportRow.Table.Columns[i].DataType == typeof(double))) {
                    // Decimal and double values both go through GetDouble before the currency
                    // format is applied.
                    val = IDH.GetDouble(ExportRow.Table.Columns[i].ColumnName, ExportRow).ToString(_Format_Currency);
                } else if ((ExportRow.Table.Columns[i].DataType == typeof(short)) || ExportRow.Table.Columns[i].DataType == typeof(int)) {
                    val = IDH.GetInt(ExportRow.Table.Columns[i].ColumnName, ExportRow).ToString();
                } else {
                    val = IDH.GetStr(ExportRow.Table.Columns[i].ColumnName, ExportRow);
                    if (!string.IsNullOrEmpty(val)) {
                        if (_UseDoubleStringBraketSign)
                            val = string.Format("{1}{1}{0}{1}{1}", val, _StringBraketSign);
                        else
                            val = string.Format("{1}{0}{1}", val, _StringBraketSign);
                    }
                }
                // An empty value adds nothing, but the delimiter step below still runs for its
                // position.
                if (!string.IsNullOrEmpty(val))
                    sbHelper.Append(val);
                if (i < ExportRow.Table.Columns.Count - 2)
                    sbHelper.Append(_DelimiterField);
            }
            // Each row ends with the platform newline.
            sbExportFile.AppendLine(sbHelper.ToString());
        }
        /// <summary>
        /// An empty msg shows the default success text; otherwise the caller's message is shown
        /// above the file path.
        /// </summary>
        protected virtual void FinishExport(string msg, string ExportFilePath) {
            if (string.IsNullOrEmpty(msg))
                MessageBox.Show("Für die ausgewählten Daten wurde die Datev Exportdatei: " + ExportFilePath + " erzeugt.", "DATEV Export", MessageBoxButtons.OK, MessageBoxIcon.Information);
            else
                MessageBox.Show(msg + System.Environment.NewLine + System.Environment.NewLine + "Exportdatei: " + ExportFilePath, "DATEV Export", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        public ChooseDataResult ChooseData(OKGrid okG) {
            return ChooseData(okG, "Sollen alle Datensätze exportiert werden?", "Sollen nur die ausgewählten Datensätze exportiert werden?");
        }
        /// <summary>
        /// When every row is selected no question is asked: a one-row grid gives All, any other
        /// gives Selected, including an empty grid where both counts are zero. Otherwise one
        /// selected row asks OneSelected, where Yes means All and No means Selected; any other
        /// count, zero included, asks MoreSelected, where Yes means Selected and No means All.
        /// Cancel keeps Abbort_ChooseDataResult.
        /// </summary>
        public ChooseDataResult ChooseData(OKGrid okG, string OneSelected, string MoreSelected) {
            ChooseDataResult result = ChooseDataResult.Abbort_ChooseDataResult;
            DialogResult choice = DialogResult.Abort;
            if (okG.SelectedRows.Count == okG.Rows.Count) {
                if (okG.SelectedRows.Count == 1)
                    result = ChooseDataResult.All;
                else
                    result = ChooseDataResult.Selected;
            } else {
                if (okG.SelectedRows.Count == 1) {
                    choice = MessageBox.Show(OneSelected, "Datensätze wählen", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    switch (choice) {
                        case DialogResult.Yes:
                            result = ChooseDataResult.All; break;
                        case DialogResult.No:
                            result = ChooseDataResult.Selected; break;
                    }
                } else {
                    choice = MessageBox.Show(MoreSelected, "Datensätze wählen", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    switch (choice) {
                        case DialogResult.Yes:
                            result = ChooseDataResult.Selected; break;
                        case DialogResult.No:
                            result = ChooseDataResult.All; break;
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Returns the chosen path, or an empty string unless the dialog ends with OK or Yes;
        /// OverwritePrompt asks before replacing an existing file and RestoreDirectory restores the
        /// working directory afterwards.
        /// </summary>
        private string _GetExportFilePath(string InitDir, string FileName) {
            string result = string.Empty;
            using (SaveFileDialog objSFD = new SaveFileDialog()) {
                if (!string.IsNullOrEmpty(InitDir))
                    objSFD.InitialDirectory = InitDir;
                if (!string.IsNullOrEmpty(FileName))
                    objSFD.FileName = FileName;
                objSFD.OverwritePrompt = true;
                objSFD.Title = "DATEV Exportzieldateinamen wählen.";
                objSFD.RestoreDirectory = true;
                objSFD.CheckPathExists = true;
                objSFD.DefaultExt = "csv";
                switch (objSFD.ShowDialog()) {
                    case DialogResult.OK:
                    case DialogResult.Yes:
                        result = objSFD.FileName;
                        break;
                }
            }
            return result;
        }
        private void dataAdapter_RowUpdated(object sender, System.Data.OleDb.OleDbRowUpdatedEventArgs e) {
            Exception Errors = e.Errors;
            switch (e.Status) {
                case UpdateStatus.Continue:
                    break;
                case UpdateStatus.ErrorsOccurred:
                    break;
                case UpdateStatus.SkipCurrentRow:
                    break;
                case UpdateStatus.SkipAllRemainingRows:
                    break;
            }
        }
        private void dataAdapter_RowUpdating(object sender, System.Data.OleDb.OleDbRowUpdatingEventArgs e) {
            Exception Errors = e.Errors;
            switch (e.Status) {
                case UpdateStatus.Continue:
                    break;
                case UpdateStatus.ErrorsOccurred:
                    break;
                case UpdateStatus.SkipCurrentRow:
                    break;
                case UpdateStatus.SkipAllRemainingRows:
                    break;
            }
        }

    }
}
