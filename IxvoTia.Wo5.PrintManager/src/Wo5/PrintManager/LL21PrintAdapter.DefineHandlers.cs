/*
 * Handles the print-time side of LL21PrintAdapter: locating stored printer settings, building temp
 * and settings folder paths, setting output options for each print mode, defining report variables
 * and drawing watermark designer objects. LL_DefinePrintOptions is the main entry; it sets up
 * export, preview or PDF options from Setup.PrintMode and PrintJobInfos.ExtraSettings, then calls
 * LL_DefineVariables. LL_DefineVariables fills LL.Variables from license flags, global settings,
 * page dictionaries, own and third-party data, watermarks and special data.
 * Done_LL_DefineVariables and the cached _GlobalSettings are shared state, so variables are
 * normally defined once per adapter. Watermark variables create one designer object on demand, and
 * DrawWatermark renders it.
 */
namespace IxvoTia.Wo5.PrintManager
{
    using System;
    using System.Collections.Generic;
    using System.Collections;
    using System.Text;
    using global::evrilix.Reporting;
    using IxvoTia.OfficeKit.Helpers;
    using IxvoTia.OfficeKit.Logon;
    using IxvoTia.OfficeKit.Plugin;
    using IxvoTia.OfficeKit.Printing;
    using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
    using IxvoTia.OfficeKit.LifetimeServices;
    using System.Linq;
    using System.Threading;
    using System.Windows.Forms;
    using System.Drawing;
    
    internal sealed partial class LL21PrintAdapter : IDisposable, ILlPrintAdapter<LlPrintMode, LlProject>
    {
        /// <summary>
        /// Does nothing once HACK_PreOpen_Done is set; otherwise asks LL.Core for the printer
        /// stored in the designer file, with the index (LlPrinterIndex)~0, which is -1 as an int,
        /// and keeps no result.
        /// </summary>
        private void HACK_PreOpen(LlProject ProjectType, string DesignerFile)
        {
            if (HACK_PreOpen_Done)
            {
                return;
            }
			else
			{
				LL.Core.LlGetPrinterFromPrinterFile(ProjectType, DesignerFile, (LlPrinterIndex)~0);
			}
        }

        /// <summary>
        /// Returns null when the project has no parameter of that kind, so callers must handle null
        /// as well as an empty value.
        /// </summary>
        public string LlPrintGetProjectParameter(LlProjectParameter parameter, bool evaluated)
        {
            ProjectParameter param = this.LL.ProjectParameters[parameter];
            if (param == null)
            {
                return null;
            }

            // Without evaluation the stored text comes back as is; otherwise EvaluatedValue
            // returns the parameter after the project evaluates it.
            if (evaluated == false)
            {
                return param.Value;
            }

            return param.EvaluatedValue;
        }

        /// <summary>
        /// Returns true only when a DEVMODE was read, its device name gives a valid installed
        /// printer and the DEVMODE has been copied into the page settings; every other outcome
        /// returns false.
        /// </summary>
        private bool LlGetPrinterFromPrinterFile(LlProject projectType, string projectFile, LlPrinterIndex printerIndex, System.Drawing.Printing.PrinterSettings printerSettings)
        {
            DEVMODE devMod = null;
            // Any exception from reading the printer file is swallowed, and leaves devMod null so
            // that the method returns false.
            try
            {
                devMod = this.LL.Core.LlGetPrinterFromPrinterFile(projectType, projectFile, printerIndex);
            }
            catch (Exception)
            {
            }
            if (devMod != null)
            {
                // PrinterName is set before IsValid is checked, so printerSettings keeps the new
                // name even when the method goes on to return false.
                printerSettings.PrinterName = devMod.dmDeviceName;
                if (printerSettings.IsValid)
                {
                    // When DefaultPageSettings is null, the DEVMODE goes to a new PageSettings
                    // instance that is not kept.
                    PageSettingsHelpers.SetHdevmode(printerSettings.DefaultPageSettings != null ? printerSettings.DefaultPageSettings : new System.Drawing.Printing.PageSettings(), devMod);
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Builds the printer settings path from the application data folder, the assembly storage
        /// folder and the mode, printer and plugin folder, then loads an "A" and an "F" variant of
        /// it. The result is a two-element PrinterSettings array returned as object. An element is
        /// null when its file is missing, doesn't hold a PrinterSettingContainer, or names another
        /// printer than Printer.
        /// </summary>
        public object GetPrinterSettings(string Printer, string KitType, LlPrintMode llPrintMode, string ExportPlugin, LlProject ProjectType)
        {
            string PrinterFileFolder = GetPrinterFileFolder(llPrintMode, Printer, ExportPlugin);
            string basePath = System.IO.Path.Combine(OfficeKitHelpers.GetApplicationDataPath(Constants.Wo5Consts.PrgSectionBase), OfficeKitHelpers.GetAssemblyStorageFolder(this.GetType().Assembly));
            string path = System.IO.Path.Combine(basePath, PrinterFileFolder);
            string ext = this.GetFileExtension(ProjectType);
            // The last character of the project extension becomes 'p'. For example, ReportName
            // "Invoice" with LlProject.List gives "lst", which becomes "Invoice.lsp"; Card gives
            // "crp" and the fallback "LLProj" gives "LLProp".
            string fileName = new System.Text.StringBuilder().Append(this.Setup.ReportName).Append('.').Append(ext, 0, ext.Length - 1).Append('p').ToString();
            fileName = OfficeKitHelpers.ReplaceInvalidPathCharacters(fileName);
            string fullFileName = System.IO.Path.Combine(path, fileName);

            // Index 0 is read from the "A" file and index 1 from the "F" file, so "Invoice.lsp" is
            // read as "Invoice.lspA" and "Invoice.lspF".
            System.Drawing.Printing.PrinterSettings[] pss = new System.Drawing.Printing.PrinterSettings[2];

            pss[0] = this.ReadPrinterSetting(fullFileName + "A");
            pss[1] = this.ReadPrinterSetting(fullFileName + "F");
            for (int i = 0; i < pss.Length; i++)
            {
                var item = pss[i];
                // With an empty Printer, filtering is skipped and both loaded settings are kept.
                // Otherwise the names are compared after ToLower, so "HP Laser" matches "hp
                // laser".
                if (item != null && !string.IsNullOrEmpty(Printer))
                {
                    bool match = item != null && item.PrinterName.ToLower() == Printer.ToLower();
                    if (!match)
                    {
                        pss[i] = null;
                    }
                }
            }
            return pss;
        }

        /// <summary>
        /// Returns null both when the file doesn't exist and when the deserialized object isn't a
        /// PrinterSettingContainer.
        /// </summary>
        private System.Drawing.Printing.PrinterSettings ReadPrinterSetting(string Path)
        {
            PrinterSettingContainer s = null;
            if (System.IO.File.Exists(Path))
            {
                s = OfficeKit.Memento.Memento.Deserializer.FromDisk(Path, false) as PrinterSettingContainer;
            }
            if (s == null)
            {
                return null;
            }
            return s.PS;
        }

        /// <summary>
        /// These four helpers differ only in the printer part: the LASTPRINTER or DEFAULTPRINTER
        /// constant, Setup.TargetFormat or Setup.TargetFormatFirst.
        /// </summary>
        private string GetLastUsedPrinterFileFolder()
        {
            return this.GetPrinterFileFolder(this.Setup.PrintMode, LASTPRINTER, this.Setup.ExportPlugin);
        }

        private string GetDefaultPrinterFileFolder()
        {
            return this.GetPrinterFileFolder(this.Setup.PrintMode, DEFAULTPRINTER, this.Setup.ExportPlugin);
        }

        private string GetPrinterFileFolderAll()
        {
            return this.GetPrinterFileFolder(this.Setup.PrintMode, this.Setup.TargetFormat, this.Setup.ExportPlugin);
        }
        private string GetPrinterFileFolderFirst()
        {
            return this.GetPrinterFileFolder(this.Setup.PrintMode, this.Setup.TargetFormatFirst, this.Setup.ExportPlugin);
        }

        /// <summary>
        /// Builds "&lt;owner&gt;/&lt;printer&gt;(&lt;mode&gt;_&lt;plugin&gt;)" and then replaces
        /// characters that aren't valid in a path. A negative mode is written as Print, and an
        /// empty printer becomes "$". The plugin part is "$" whenever Setup.ExportPlugin is empty,
        /// whatever the Plugin argument holds. For example, owner "Sales", printer "HP", mode Print
        /// and plugin "XLS" give "Sales/HP(Print_XLS)" before the replacement.
        /// </summary>
        private string GetPrinterFileFolder(LlPrintMode Mode, string Printer, string Plugin)
        {
            return OfficeKitHelpers.ReplaceInvalidPathCharacters(string.Format("{3}/{1}({0}_{2})", (int)Mode < 0 ? LlPrintMode.Print.ToString() : Mode.ToString(), string.IsNullOrEmpty(Printer) ? "$" : Printer, string.IsNullOrEmpty(Setup.ExportPlugin) ? "$" : Plugin, this.PrintJobInfos.PrintJobOwner));
        }

        /// <summary>
        /// The file name has the form "&lt;appdata&gt;\&lt;assembly
        /// folder&gt;\Temp(&lt;TempPathGuid&gt;)\PrintSession.&lt;ext&gt;", so TempPathGuid gives
        /// each adapter its own temp folder; ext comes from LL.AutoProjectType.
        /// </summary>
        private string GetBaseTempFileName()
        {
            string ext = this.GetFileExtension(LL.AutoProjectType);
            return System.IO.Path.Combine(System.IO.Path.Combine(OfficeKitHelpers.GetApplicationDataPath(Constants.Wo5Consts.PrgSectionBase), OfficeKitHelpers.GetAssemblyStorageFolder(this.GetType().Assembly)),
                    string.Format(@"{0}({1})\{2}.{3}", "Temp", TempPathGuid, "PrintSession", ext));
        }

        private string GetTempOutputPath()
        {
            return System.IO.Path.Combine(this.GetTempSessionPath(), "OUTPUT");
        }

        /// <summary>
        /// The folder of LL.AutoProjectFile is used when that is set; otherwise it is the
        /// "Temp(&lt;guid&gt;)" folder of GetBaseTempFileName. Output then goes to an "OUTPUT"
        /// subfolder of it.
        /// </summary>
        private string GetTempSessionPath()
        {
            return string.IsNullOrEmpty(LL.AutoProjectFile) ? System.IO.Path.GetDirectoryName(GetBaseTempFileName()) : System.IO.Path.GetDirectoryName(LL.AutoProjectFile);
        }

        /// <summary>
        /// Card, Label and List have three-letter extensions, and every other project type gets
        /// "LLProj". GetPrinterSettings relies on the last character here to build the printer file
        /// extension.
        /// </summary>
        private string GetFileExtension(LlProject llProject)
        {
            switch (llProject)
            {
                case LlProject.Card:
                    return "crd";

                case LlProject.Label:
                    return "lbl";

                case LlProject.List:
                    return "lst";
            }
            return "LLProj";
        }

        /// <summary>
        /// Creates the session OUTPUT folder, which preview, PDF and quiet exports write into.
        /// </summary>
        private string EnsureTempOutputPath()
        {
            string tempOutputPath = GetTempOutputPath();
            // PrintManagerSessionRights are added only when EnsureDirectoryExists returns true;
            // either way the path is returned.
            if (OfficeKitHelpers<OfficeKit.Remoting.Helpers.ImpersonatedIO.NoImpersonation>.EnsureDirectoryExists(tempOutputPath, null) == true)
            {
                OfficeKitHelpers<OfficeKit.Remoting.Helpers.ImpersonatedIO.NoImpersonation>.AddDirectorySecurity<OfficeKit.Helpers.PrintManagerSessionRights>(tempOutputPath);
            }
            return tempOutputPath;
        }

        /// <summary>
        /// Runs before output starts, choosing export target and parameters for ExportCustom, a
        /// temp path and viewer limits for Pdf and Preview, and offset handling for printer modes.
        /// LL_DefineVariables(null, null) always runs at the end.
        /// </summary>
        private void LL_DefinePrintOptions(object sender, EventArgs e)
        {
            switch (this.Setup.PrintMode)
            {
                // For ExportCustom, Setup.ExportPlugin picks the target. An unknown plugin name
                // sets no export options here, though variables are still defined.
                case LlPrintMode.ExportCustom:
                    string ExportPlugin = this.Setup.ExportPlugin;
                    switch (ExportPlugin)
                    {
                        case "XLS":
                            LL.Core.LlPrintSetOptionString(LlPrintOptionString.Export, "XLS");
                            string xlsExportPath = null;
                            string className = null;
                            bool quiet = false;
                            // Only keys starting with "EXCEL" or "Export" are looked at. The four
                            // known "Export." keys are captured locally, and every other matching
                            // key is passed to the XLS exporter as a string, which is null when
                            // its value isn't a string.
                            foreach (var item in this.PrintJobInfos.ExtraSettings)
                            {
                                if (item.Key.StartsWith("EXCEL") || item.Key.StartsWith("Export"))
                                {
                                    switch (item.Key)
                                    {
                                        case "Export.SendAsMail": break;
                                        // The value "*" sends the export to the session OUTPUT
                                        // folder, which this call creates.
                                        case "Export.Path":
                                            if (string.Equals(item.Value.ToString(), "*"))
                                            {
                                                xlsExportPath = this.EnsureTempOutputPath();
                                            }
                                            else
                                            {
                                                xlsExportPath = item.Value as string;
                                            }
                                            break;
                                        case "Export.File":
                                            className = item.Value as string;
                                            break;
                                        // Quiet is true whenever the value is non-null, so a value
                                        // of "0" also counts as quiet.
                                        case "Export.Quiet":
                                            quiet = item.Value != null;
                                            break;
                                        default:
                                            LL.Core.LlXSetParameter(LlExtensionType.Export, "XLS", item.Key, item.Value as string);
                                            break;
                                    }
                                }
                            }
                            // The save dialog is skipped only when all four hold: quiet is
                            // requested, a path is given, that directory exists and a file name is
                            // given. If any one is missing, the user picks the target.
                            if (!quiet || string.IsNullOrEmpty(xlsExportPath) || !System.IO.Directory.Exists(xlsExportPath) || string.IsNullOrEmpty(className))
                            {
                                using (SaveFileDialog sfd = new SaveFileDialog())
                                {
                                    // When no path was given, the last saved XLSSaveLocation is
                                    // tried; errors reading the setting are ignored.
                                    if (string.IsNullOrEmpty(xlsExportPath))
                                    {
                                        try
                                        {
                                            xlsExportPath = Properties.Settings.Default.XLSSaveLocation;
                                        }
                                        catch { }
                                    }
                                    // Falls back to the process's current directory when the
                                    // candidate folder doesn't exist or is null.
                                    sfd.InitialDirectory = System.IO.Directory.Exists(xlsExportPath) ? xlsExportPath : System.Environment.CurrentDirectory;
                                    if (!string.IsNullOrEmpty(className))
                                    {
                                        sfd.FileName = className;
                                    }
                                    else
                                    {
                                        sfd.FileName = Setup.ReportName;
                                    }
                                    sfd.DefaultExt = ".xls";
                                    sfd.RestoreDirectory = true;
                                    sfd.Title = "Excel Datei speichern";
                                    sfd.Filter = "Excel-Dateien|*.xls";
                                    bool pdfOverWriteOption = false;
                                    // The loop repeats only when an existing file can't be deleted
                                    // and the user chooses OK to pick another name.
                                    while (pdfOverWriteOption == false)
                                    {
                                        DialogResult drPdf2 = sfd.ShowDialog(this);
                                        // The chosen folder is remembered as XLSSaveLocation.
                                        // Saving runs on the thread pool so the dialog isn't held
                                        // up, and runs inline if the work item can't be queued;
                                        // errors from it are ignored.
                                        if (drPdf2 == DialogResult.OK || drPdf2 == DialogResult.Yes)
                                        {
                                            try
                                            {
                                                Wo5.PrintManager.Properties.Settings.Default.XLSSaveLocation = System.IO.Path.GetDirectoryName(sfd.FileName);
                                                if (ThreadPool.QueueUserWorkItem(_ =>
                                                {
                                                    Wo5.PrintManager.Properties.Settings.Default.Save();
                                                }) == false)
                                                {
                                                    Wo5.PrintManager.Properties.Settings.Default.Save();
                                                }
                                            }
                                            catch { }
                                        }
                                        else
                                        {
                                            // Cancelling the dialog stops the print by throwing
                                            // LL_User_Aborted_Exception.
                                            throw new LL_User_Aborted_Exception("PDF-Speichern abgebrochen!");
                                        }
                                        // An existing target is deleted before export. If deletion
                                        // fails, a warning offers OK to choose again (continue) or
                                        // Cancel to abort with LL_User_Aborted_Exception.
                                        if (System.IO.File.Exists(sfd.FileName))
                                        {
                                            try
                                            {
                                                System.IO.File.Delete(sfd.FileName);
                                            }
                                            catch
                                            {
                                                if (DialogResult.Cancel == MessageBox.Show(string.Format("Die Datei {0}{1}{0}existiert bereits, kann aber nicht überschrieben werden!{0}Die Datei wird evtl. gerade von einem anderen Programm benutzt.{0}{0}Schließen Sie das Programm und versuchen Sie es erneut,{0}oder wählen Sie einen anderen Dateinamen.", Environment.NewLine, sfd.FileName), "Excel Datei speichern", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning))
                                                {
                                                    throw new LL_User_Aborted_Exception("Excel Datei Speichern abgebrochen!");
                                                }
                                                continue;
                                            }
                                        }
                                        pdfOverWriteOption = true;
                                    }
                                    // After the dialog the export counts as confirmed, and the
                                    // folder and file name are split from the full path the user
                                    // picked.
                                    quiet = true;
                                    xlsExportPath = System.IO.Path.GetDirectoryName(sfd.FileName);
                                    className = System.IO.Path.GetFileName(sfd.FileName);
                                }
                            }
                            // File, path and Quiet "1" are always passed last, so they override
                            // any earlier "Export.*" value; the exporter then writes without its
                            // own dialog.
                            LL.Core.LlXSetParameter(LlExtensionType.Export, "XLS", "Export.File", className);
                            LL.Core.LlXSetParameter(LlExtensionType.Export, "XLS", "Export.Path", xlsExportPath);
                            LL.Core.LlXSetParameter(LlExtensionType.Export, "XLS", "Export.Quiet", "1");
                            break;

                        // For EMAIL, output is HTML written as "temp.htm" into the session OUTPUT
                        // folder, without prompting.
                        case "EMAIL":
                            string tempFileName = this.LL.Core.LlGetOptionString(LlOptionString.ExportsAvailable);
                            // ";HTML" is appended to the exports list unless it already appears at
                            // the end or between semicolons, so "PDF;XLS" becomes "PDF;XLS;HTML".
                            if (!tempFileName.EndsWith(";HTML") && !tempFileName.Contains(";HTML;"))
                            {
                                this.LL.Core.LlSetOptionString(86, tempFileName + ";HTML");
                            }
                            this.LL.Core.LlPrintSetOptionString(LlPrintOptionString.Export, "HTML");
                            LL.Core.LlXSetParameter(LlExtensionType.Export, "HTML", "Export.File", "temp.htm");
                            LL.Core.LlXSetParameter(LlExtensionType.Export, "HTML", "Export.Path", this.EnsureTempOutputPath());
                            LL.Core.LlXSetParameter(LlExtensionType.Export, "HTML", "Export.Quiet", "1");
                            // "HTML*" and "Export*" keys are passed on, except the five reserved
                            // export keys, so extra settings can't change the fixed file, path or
                            // quiet values.
                            foreach (var item in this.PrintJobInfos.ExtraSettings)
                            {
                                if (item.Key.StartsWith("HTML") || item.Key.StartsWith("Export"))
                                {
                                    switch (item.Key)
                                    {
                                        case "Export.SendAsMail":
                                        case "Export.ShowResult":
                                        case "Export.File":
                                        case "Export.Path":
                                        case "Export.Quiet":
                                            break;
                                        default:
                                            LL.Core.LlXSetParameter(LlExtensionType.Export, "HTML", item.Key, item.Value as string);
                                            break;
                                    }
                                }
                            }
                            break;

                        case "MSFAX":
                        case "FAX":
                            LL.Core.LlPrintSetOptionString(LlPrintOptionString.Export, "MSFAX");
                            break;
                    }
                    break;

                // Pdf mode writes preview files into the session OUTPUT folder and turns off copy,
                // edit, open-in-new-window, print and refresh in the viewer. The offset helper
                // runs when it is set.
                case global::evrilix.Reporting.LlPrintMode.Pdf:
                    LL.Core.LlPreviewSetTempPath(this.EnsureTempOutputPath());
                    LL.Core.LlViewerProhibitAction(LlViewerAction.Copy);
                    LL.Core.LlViewerProhibitAction(LlViewerAction.Edit);
                    LL.Core.LlViewerProhibitAction(LlViewerAction.OpenInNewWindow);
                    LL.Core.LlViewerProhibitAction(LlViewerAction.Print);
                    LL.Core.LlViewerProhibitAction(LlViewerAction.Refresh);
                    if (this.OffsetHelper != null)
                    {
                        this.OffsetHelper.LLPrint_HandleOffset(LL);
                    }
                    break;

                // Preview only needs its temp path; no viewer actions are turned off and no offset
                // is applied.
                case global::evrilix.Reporting.LlPrintMode.Preview:
                    LL.Core.LlPreviewSetTempPath(this.EnsureTempOutputPath());
                    break;

                // For printing, print dialog and design mode, the offset helper runs only when it
                // is set.
                case global::evrilix.Reporting.LlPrintMode.Print:
                case global::evrilix.Reporting.LlPrintMode.PrintDialog:
                case global::evrilix.Reporting.LlPrintMode.Design:
                    if (this.OffsetHelper != null)
                    {
                        this.OffsetHelper.LLPrint_HandleOffset(LL);
                    }
                    break;
            }
            // Called with null arguments so that the Done_LL_DefineVariables guard applies and
            // variables are defined only once.
            LL_DefineVariables(null, null);
        }

        /// <summary>
        /// Shows a help message for the batch PDF save dialog that names
        /// PrintJobInfos.PrintJobOwnerDisplay. The German text says the dialog appears because no
        /// presets allow automatic saving, and points to the base settings of the data type.
        /// </summary>
        private void SFD_HelpRequest(object sender, EventArgs e)
        {
            MessageBox.Show(string.Concat(new string[]
            {
                "Automatisierte Ausgabe von PDFs für",
                Environment.NewLine,
                this.PrintJobInfos.PrintJobOwnerDisplay,
                "\r\n\r\nSie erhalten diesen Speicherdialog,\r\nweil keine Vorgaben vorliegen,\r\ndurch die automatisch gespeichert \r\nwerden kann.\r\n\r\nKonfigurieren sie diese Vorgaben,\r\num mehrere PDFs zu erzeugen, \r\nohne unterbrochen zu werden. \r\n\r\nDie Konfiguration finden Sie\r\nin den Grundeinstellungen\r\nzum jeweiligen Datentyp."
            }), "Hilfe: Batch-PDF", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// Accepts a direct call with both arguments null or an event call. Either kind returns
        /// early once Done_LL_DefineVariables is set: the direct call in every case, the event call
        /// only when its UserData is AutoDefineNewPageEventArgs. Any other event call defines every
        /// variable again.
        /// </summary>
        private void LL_DefineVariables(object sender, DefineElementsEventArgs e)
        {
            if (sender == null && e == null)
            {
                if (Done_LL_DefineVariables)
                {
                    return;
                }
            }
            else if (e.UserData is AutoDefineNewPageEventArgs && Done_LL_DefineVariables)
            {
                return;
            }
            // The current identity is added under "Global.Benutzer", and the license flags and
            // copy number under "Global.Einstellungen.".
            LL.Variables.AddFromObject("Global.Benutzer", PrincipalAccess.CurrentIdentity);
            // The builder holds the prefix "Global.Einstellungen." (21 characters). Setting Length
            // back to baseLength before each Append reuses it, so "IsTestLicense" gives
            // "Global.Einstellungen.IsTestLicense".
            var sb = new StringBuilder("Global.Einstellungen").Append('.');
            int baseLength = sb.Length;
            LL.Variables.Add(sb.Append("IsTestLicense").ToString(), PrincipalAccess.IsTestLicense);
            sb.Length = baseLength;
            LL.Variables.Add(sb.Append("IsValidLicense").ToString(), PrincipalAccess.IsValidLicense);
            sb.Length = baseLength;
            LL.Variables.Add(sb.Append("IsPremiumLicense").ToString(), PrincipalAccess.GetValidAddonLicense("PrintManager.Premium") != null);
            sb.Length = baseLength;
            LL.Variables.Add(sb.Append("NumberOfActualCopy").ToString(), NumberOfActualCopy);

            // A SettingsDictionaryContainer passed in ExtraSettings takes priority. A missing
            // entry, or one of any other type, falls back to SettingsManager.GetSettings(false).
            object GlobalSettingsObj = null;
            if (this.PrintJobInfos.ExtraSettings.TryGetValue("Global.Einstellungen", out GlobalSettingsObj) == false || !(GlobalSettingsObj is SettingsManager.SettingsDictionaryContainer))
            {
                GlobalSettingsObj = SettingsManager.GetSettings(false);
            }
            // Defines one variable for each GlobalSetting enum value, named after the enum member,
            // so adding an enum member adds a variable.
            foreach (SettingsManager.GlobalSetting settingType in (SettingsManager.GlobalSetting[])Enum.GetValues(typeof(SettingsManager.GlobalSetting)))
            {
                sb.Length = baseLength;
                LL.Variables.Add(sb.Append(settingType).ToString(), ((SettingsManager.SettingsDictionaryContainer)GlobalSettingsObj)[settingType]);
            }

            // Page variables come from exactly one source, in this order: the Page object, then a
            // PageVarDic dictionary in ExtraSettings, then the separate border, line, fold-mark
            // and logo-size entries.
            object DocEigenObj = null;
            if (this.Page != null)
            {
                var PageVarDicObj = Page.GetVarDictionary();
                sb.Length = baseLength;
                // sb.ToString() here is just the prefix "Global.Einstellungen.", which
                // AddFromObjectDictionary is given for the page dictionary.
                StaticHelper.AddFromObjectDictionary((IDictionary)LL.Variables, sb.ToString(), PageVarDicObj);
            }
            else if (this.PrintJobInfos.ExtraSettings.ContainsKey(PageVarDic))
            {
                Dictionary<string, object> PageVarDicObj = (Dictionary<string, object>)this.PrintJobInfos.ExtraSettings[PageVarDic];
                sb.Length = baseLength;
                StaticHelper.AddFromObjectDictionary((IDictionary)LL.Variables, sb.ToString(), PageVarDicObj);
            }
            else
            {
                // In this fallback, border and line dictionaries are added without a prefix; each
                // entry is added only when its key is present.
                object PageBorderDicAsObj;
                if (this.PrintJobInfos.ExtraSettings.TryGetValue(PageBorderDic, out PageBorderDicAsObj))
                {
                    LL.Variables.AddFromDictionary((System.Collections.IDictionary)PageBorderDicAsObj);
                }
                object PageLineDicAsObj;
                if (this.PrintJobInfos.ExtraSettings.TryGetValue(PageLineDic, out PageLineDicAsObj))
                {
                    LL.Variables.AddFromDictionary((System.Collections.IDictionary)PageLineDicAsObj);
                }
                object DocEigenObjAsObj;
                if (this.PrintJobInfos.ExtraSettings.TryGetValue("Global.Einstellungen.Document_FaltUndLochermarkierungen", out DocEigenObjAsObj))
                {
                    sb.Length = baseLength;
                    LL.Variables.Add(sb.Append(VarName_FaltUndLochermarkierungen).ToString(), DocEigenObjAsObj);
                }
                object DocEigenObjAsObj2;
                if (this.PrintJobInfos.ExtraSettings.TryGetValue("Global.Einstellungen.Document_Logo_Automatic_Size", out DocEigenObjAsObj2))
                {
                    sb.Length = baseLength;
                    LL.Variables.Add(sb.Append(VarName_LogoAutomaticSize).ToString(), DocEigenObjAsObj2);
                }
            }
            // An "Eigendaten" entry that is missing, or isn't a Dictionary<string, object>, is
            // rebuilt from GlobalSettings using the EigenAdressNummer setting, so
            // "Dokument.Eigendaten" is defined on every pass.
            if (this.PrintJobInfos.ExtraSettings.TryGetValue("Dokument.Eigendaten", out DocEigenObj))
            {
                var EigenDatenDic = DocEigenObj as Dictionary<string, object>;
                if (EigenDatenDic == null)
                {
                    EigenDatenDic = OfficeKit.Shared.PrintJobPersonEigenFremdHandling.GetEigenDatenDic((int)GlobalSettings[SettingsManager.GlobalSetting.EigenAdressNummer], GlobalSettings);
                }
                StaticHelper.AddFromObjectDictionary((IDictionary)LL.Variables, "Dokument.Eigendaten", EigenDatenDic);
            }
            else
            {
                var EigenDatenDic = OfficeKit.Shared.PrintJobPersonEigenFremdHandling.GetEigenDatenDic((int)GlobalSettings[SettingsManager.GlobalSetting.EigenAdressNummer], GlobalSettings);
                StaticHelper.AddFromObjectDictionary((IDictionary)LL.Variables, "Dokument.Eigendaten", EigenDatenDic);
            }

            // "Dokument.Fremddaten" is defined only when it is given as a Dictionary<string,
            // object>; any other value, or none, leaves it out.
            if (this.PrintJobInfos.ExtraSettings.TryGetValue("Dokument.Fremddaten", out DocEigenObj))
            {
                var fremdDatenDic = DocEigenObj as Dictionary<string, object>;
                if (fremdDatenDic != null)
                {
                    StaticHelper.AddFromObjectDictionary((IDictionary)LL.Variables, "Dokument.Fremddaten", fremdDatenDic);
                }
            }

            // All three watermark variables are always defined, as an empty string when there is
            // no setting, so report formulas can refer to them. Each AddWatermark call also makes
            // sure the watermark designer object exists.
            object WaterMarkObj;

            if (this.PrintJobInfos.ExtraSettings.TryGetValue("Watermark.Draft", out WaterMarkObj))
            {
                this.AddWatermark("Watermark.Draft", (string)WaterMarkObj);
            }
            else
            {
                this.AddWatermark("Watermark.Draft", string.Empty);
            }
            // Without an explicit copy text, any copy after the first (NumberOfActualCopy > 0)
            // gets "Kopie", and the first copy gets an empty text.
            if (this.PrintJobInfos.ExtraSettings.TryGetValue("Watermark.Copy", out WaterMarkObj))
            {
                this.AddWatermark("Watermark.Copy", (string)WaterMarkObj);
            }
            else if (NumberOfActualCopy > 0)
            {
                this.AddWatermark("Watermark.Copy", "Kopie");
            }
            else
            {
                this.AddWatermark("Watermark.Copy", string.Empty);
            }
            if (this.PrintJobInfos.ExtraSettings.TryGetValue("Watermark.License", out WaterMarkObj))
            {
                this.AddWatermark("Watermark.License", (string)WaterMarkObj);
            }
            else
            {
                this.AddWatermark("Watermark.License", string.Empty);
            }

            // Special data can be a dictionary (passed to both AddVarsFromDictionary and
            // AddFromObjectDictionary), a DataRow (columns become variables) or any other object
            // (members added with AddFromObject).
            if (this.PrintJobInfos.ExtraSettings.TryGetValue("Dokument.Spezialdaten", out DocEigenObj))
            {
                if (DocEigenObj is Dictionary<string, object>)
                {
                    AddVarsFromDictionary("Dokument.Spezialdaten", DocEigenObj as IDictionary);
                    StaticHelper.AddFromObjectDictionary((IDictionary)LL.Variables, "Dokument.Spezialdaten", (Dictionary<string, object>)DocEigenObj);
                }
                else if (DocEigenObj is System.Data.DataRow)
                {
                    LL.Variables.AddFromDataRow((System.Data.DataRow)DocEigenObj, "Dokument.Spezialdaten");
                }
                else
                {
                    LL.Variables.AddFromObject("Dokument.Spezialdaten", DocEigenObj);
                }
            }
            // Set last, so an exception partway through leaves the flag false and the next call
            // defines everything again.
            this.Done_LL_DefineVariables = true;
        }

        /// <summary>
        /// Returns the first designer object named ObjName_Watermark that is a
        /// WaterMarkDesignerObject. When there is none, it adds a new one, with DrawWatermark as
        /// its draw handler.
        /// </summary>
        WaterMarkDesignerObject EnsureDesignerObjects()
        {
            var DOW = LL.DesignerObjects.Cast<DesignerObject>().Where(obj => obj.ObjectName.Equals(ObjName_Watermark)).FirstOrDefault() as WaterMarkDesignerObject;
            if (DOW != null)
            {
                return DOW;
            }

            DOW = new WaterMarkDesignerObject(ObjName_Watermark,
                            "Wasserzeichen und Stempeltexte",
                            System.Drawing.SystemIcons.Application);
            DOW.DrawDesignerObject += new DrawDesignerObjectHandler(this.DrawWatermark);
            LL.DesignerObjects.Add(DOW);
            return DOW;
        }

        /// <summary>
        /// The designer object must exist before the variable is added; the text itself is stored
        /// only as a variable named ObjectName.
        /// </summary>
        void AddWatermark(string ObjectName, string Text)
        {
            this.EnsureDesignerObjects();
            LL.Variables.Add(ObjectName, Text);
        }

        void AddVarsFromDictionary(string Prefix, IDictionary Dic)
        {
            LL.Variables.AddFromDictionary(Prefix, Dic);
        }

        /// <summary>
        /// Loaded lazily on first read, from the "Global.Einstellungen" extra setting when that is
        /// a SettingsDictionaryContainer and otherwise from SettingsManager.GetSettings(false). The
        /// cached value stays until the setter replaces it.
        /// </summary>
        public OfficeKit.Plugin.SettingsManager.SettingsDictionaryContainer GlobalSettings
        {
            get
            {
                if (this._GlobalSettings == null)
                {
                    object GlobalSettingsObj;
                    this.PrintJobInfos.ExtraSettings.TryGetValue("Global.Einstellungen", out GlobalSettingsObj);
                    if (!(GlobalSettingsObj is SettingsManager.SettingsDictionaryContainer))
                    {
                        GlobalSettingsObj = SettingsManager.GetSettings(false);
                    }
                    this._GlobalSettings = (SettingsManager.SettingsDictionaryContainer)GlobalSettingsObj;
                }
                return this._GlobalSettings;
            }
            set
            {
                this._GlobalSettings = value;
            }
        }

        /// <summary>
        /// Draws the watermark text across the clip rectangle's diagonal, scaled to its length,
        /// either filled or as an outline. In Design mode, an empty text is replaced by
        /// "Watermark(&lt;name&gt;)" so the object stays visible.
        /// </summary>
        void DrawWatermark(object sender, DrawDesignerObjectEventArgs e)
        {
            if (e.IsDesignMode)
            {
                e.PrintFinished = true;
            }
            else
            {
                e.PrintFinished = true;
            }
            var dow = (WaterMarkDesignerObject)sender;
            string WaterMarkText = dow.WatermarkText.Value as string;
            // Outside Design mode an empty text draws nothing.
            if (this.Setup.PrintMode == LlPrintMode.Design && string.IsNullOrEmpty(WaterMarkText))
            {
                WaterMarkText = "Watermark(" + dow.ObjectName + ")";
            }
            if (!string.IsNullOrEmpty(WaterMarkText))
            {
                bool outline = (bool)dow.Outline.Value;
                float dOutlinePercent = Convert.ToSingle(dow.OutlinePercent.Value);
                Color FontColor;
                // The color comes from the designer object unless the text formula names a
                // "Watermark." variable; see GetWatermarkColor.
                this.GetWatermarkColor(dow, out FontColor);
                Font wmFont = null;
                Rectangle rect;
                SizeF sz;
                double factor = 0;
                try
                {
                    wmFont = dow.Font;
                    sz = e.Graphics.MeasureString(WaterMarkText, wmFont);

                    // The angle follows the diagonal from the lower-left to the upper-right
                    // corner. For a 300 x 400 clip, the diagonal is 500 and the angle is
                    // -acos(300/500), about -53.13 degrees.
                    double fDiag = Math.Sqrt(Math.Pow(e.ClipRectangle.Width, 2) + Math.Pow(e.ClipRectangle.Height, 2));
                    double dAngle = -Math.Acos((double)e.ClipRectangle.Width / (double)fDiag);

                    double dAngleDeg = dAngle * 180.0D / Math.PI;

                    // The text is scaled so its width fills the diagonal, or 80% of it for filled
                    // text. A 250-wide text on the 500 diagonal gives factor 2, or 1.6 when not
                    // outlined.
                    double d = (double)sz.Width;
                    factor = fDiag / d;
                    if (outline == false)
                    {
                        factor *= 0.8;
                    }
                    float nsziWidth = (float)(sz.Width * factor);
                    float nsziHeight = (float)(sz.Height * factor);

                    // The origin moves to the clip center and is rotated, so the rectangle is
                    // centered on (0,0) with the scaled width and height.
                    e.Graphics.TranslateTransform(e.ClipRectangle.X + e.ClipRectangle.Width / 2, e.ClipRectangle.Y + e.ClipRectangle.Height / 2);
                    e.Graphics.RotateTransform((float)dAngleDeg);
                    int ixLeft = (int)Math.Round(-nsziWidth / 2.0F);
                    int iyTop = (int)Math.Round(-nsziHeight / 2.0F);

                    rect = new Rectangle(ixLeft, iyTop, (int)Math.Ceiling(nsziWidth), (int)Math.Ceiling(nsziHeight));
                    // The font size is scaled by the same factor and rounded down; wmFont now
                    // refers to this new font, which the finally block disposes, not dow.Font.
                    wmFont = new Font(wmFont.FontFamily, (int)Math.Floor(wmFont.Size * factor), wmFont.Style);
                }
                catch (Exception ec)
                {
                    // A failure while measuring or transforming shows a message and skips drawing;
                    // the later finally block isn't reached.
                    MessageBox.Show(ec.Message, "Wasserzeichen Berechnungs-Fehler");
                    return;
                }
                try
                {
                    using (Brush b = new SolidBrush(FontColor))
                    {
                        if (outline)
                        {
                            // The pen width is the outline percentage of the scaled text height,
                            // never less than 1.
                            float fPenSize = Math.Max(1F, sz.Height * (float)factor * dOutlinePercent / 100.0f);
                            System.Drawing.StringFormat _Format = new System.Drawing.StringFormat();
                            _Format.Alignment = StringAlignment.Center;
                            _Format.LineAlignment = StringAlignment.Center;
                            System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath();
                            // The path uses the scaled font size in the rotated rectangle,
                            // centered both ways by _Format, and is stroked rather than filled.
                            gp.AddString(WaterMarkText, wmFont.FontFamily, (int)wmFont.Style, wmFont.Size, rect, _Format);
                            using (Pen p = new Pen(b, fPenSize))
                            {
                                e.Graphics.DrawPath(p, gp);
                            }
                            gp.Dispose();
                            _Format.Dispose();
                        }
                        else
                        {
                            // Filled text is drawn into the same rectangle without a StringFormat.
                            e.Graphics.DrawString(WaterMarkText, wmFont, b, rect);
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Wasserzeichen Darstellungsfehler");
                }
                finally
                {
                    wmFont.Dispose();
                }
            }
        }

        /// <summary>
        /// Starts from the designer object's Color. A formula starting with "Watermark." overrides
        /// it: "Watermark.Draft" gives red, and any other such formula, including "Watermark.Copy",
        /// gives dark gray.
        /// </summary>
        private void GetWatermarkColor(WaterMarkDesignerObject wm, out System.Drawing.Color FontColor)
        {
            string WaterMarkFormular = wm.WatermarkText.Formula as string;
            FontColor = wm.Color.Value;
            if (WaterMarkFormular != null && WaterMarkFormular.StartsWith("Watermark."))
            {
                switch (WaterMarkFormular)
                {
                    case "Watermark.Draft":
                        FontColor = System.Drawing.Color.Red;
                        return;

                    case "Watermark.Copy":
                    default:
                        FontColor = System.Drawing.Color.DarkGray;
                        return;
                }
            }
        }

        private LlPrintMode GetDestination(PrintJob printJob)
        {
            var basePrintOptions = printJob.OutputTarget;
            return LlPrintMode.ExportCustom;
        }
    }
}
