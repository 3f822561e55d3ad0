/*
 * Supplies the handlers that set up a print run before output. LL_DefinePrintOptions reads
 * Setup.PrintMode and Setup.ExportPlugin and sets the export format and target. For PDF and XLS it
 * may ask for a file with a save dialog; for EMAIL it sets up an HTML export into a temporary
 * file. It ends by calling LL_DefineVariables. That method defines the global, settings, own-data,
 * foreign-data, special-data and watermark variables from PrintJobInfos.ExtraSettings, and the
 * Done_LL_DefineVariables flag keeps it from running twice. The watermark variables are drawn by
 * DrawWatermark and edited by EditWatermark. Both read their style from a "|"-separated parameter
 * string, which GetFromWatermarkParameters both parses and builds. The remaining helpers map print
 * jobs to project types and dialog titles.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Remoting.Lifetime;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.LifetimeServices;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.Shared;
using IxvoTia.OfficeKit.Printing;
using evrilix.ListLabel12;
using IxvoTia.evrilix.ListLabel12;
using IxvoTia.Wo5.PrintManager.Properties;

namespace IxvoTia.Wo5.PrintManager
{
    internal sealed partial class LL12PrintAdapter : KITDisposableMarshalByRefObject, IPrintAdapter, IWin32Window, ILlPrintAdapter<LlPrintMode, LlProject>
    {
        void LL_DefinePrintOptions(object sender, EventArgs e)
        {
            // Only Print mode with a known export plugin sets an export; an ExportPlugin value
            // other than PDF, XLS, EMAIL, MSFAX or FAX sets nothing here.
            switch (Setup.PrintMode)
            {
                case LlPrintMode.Print:
                    switch (Setup.ExportPlugin)
                    {
                        case "PDF":
                            LL.Core.LlPrintSetOptionString(LlPrintOptionString.Export, "PDF");
                            string PdfPath = null, PdfFile = null;
                            bool QuietPdf = false;
                            // Only keys beginning with "PDF" or "Export" are looked at. Path, File
                            // and Quiet are kept back to decide on the save dialog, SendAsMail is
                            // dropped, and every other key goes straight on as a PDF export
                            // parameter with its value as a string.
                            foreach (var s in PrintJobInfos.ExtraSettings)
                                if (s.Key.StartsWith("PDF") || s.Key.StartsWith("Export")) {
                                    var key = s.Key;
                                    switch (key) {
                                        case "Export.SendAsMail": continue;
                                        case "Export.Path": {
                                            // A path of "*" means the path from
                                            // EnsureTempOutputPath. A null value here throws on
                                            // ToString.
                                            if (String.Equals(s.Value.ToString(), "*")) {
                                                PdfPath = EnsureTempOutputPath();
                                                continue;
                                            }
                                            PdfPath = (s.Value as string);
                                            continue;
                                        }
                                        case "Export.File": PdfFile = (s.Value as string); continue;
                                        // Any non-null value counts as quiet, so even "0" or false
                                        // turns it on.
                                        case "Export.Quiet": QuietPdf = s.Value != null; continue;
                                        default: {
                                            LL.Core.LlXSetParameter(LlExtensionType.Export, "PDF", s.Key, (s.Value as string));
                                            continue;
                                        }
                                    }
                                }
                            // The dialog is skipped only when quiet is set, the path is given and
                            // exists, and a file name is given; any missing piece makes the user
                            // choose the file.
                            if (!QuietPdf || String.IsNullOrEmpty(PdfPath) || !Directory.Exists(PdfPath) || String.IsNullOrEmpty(PdfFile))
                                using (SaveFileDialog dlg = new SaveFileDialog()) {
                                    if (String.IsNullOrEmpty(PdfPath)) {
                                        try {
                                            // Without a given path, the last PDF folder from the
                                            // user settings is the starting point; errors reading
                                            // the settings are ignored.
                                            PdfPath = Settings.Default.PDFSaveLocation;
                                        } catch { }
                                    }
                                    dlg.InitialDirectory = (Directory.Exists(PdfPath) ? PdfPath : Environment.CurrentDirectory);
                                    if (!String.IsNullOrEmpty(PdfFile))
                                        dlg.FileName = PdfFile;
                                    else
                                        dlg.FileName = Setup.ReportName;
                                    dlg.DefaultExt = ".pdf";
                                    dlg.RestoreDirectory = true;
                                    dlg.Title = "PDF speichern";
                                    dlg.Filter = "PDF-Dateien|*.pdf";
                                    // Repeats until a file is chosen that either does not exist or
                                    // could be deleted; cancelling the dialog ends the whole print
                                    // with LL_User_Aborted_Exception.
                                    while (true) {
                                        var Result = dlg.ShowDialog(this);
                                        if (!(Result == DialogResult.OK || Result == DialogResult.Yes))
                                            throw new LL_User_Aborted_Exception("PDF-Speichern abgebrochen!");
                                        try {
                                            // The chosen folder is remembered for next time.
                                            // Saving runs on a thread-pool thread so the UI does
                                            // not wait, and runs inline only if queuing fails; any
                                            // error while storing is ignored.
                                            Settings.Default.PDFSaveLocation = Path.GetDirectoryName(dlg.FileName);
                                            if (!ThreadPool.QueueUserWorkItem((dummy) => { Settings.Default.Save(); })) Settings.Default.Save();
                                        } catch { }
                                        // An existing file is deleted before export. If the delete
                                        // fails, Cancel in the message box aborts the print and OK
                                        // shows the save dialog again.
                                        if (File.Exists(dlg.FileName)) {
                                            try {
                                                File.Delete(dlg.FileName);
                                            } catch {
                                                if (DialogResult.Cancel == MessageBox.Show($"Die Datei {Environment.NewLine}" +
                                                                                           $"{dlg.FileName}{Environment.NewLine}" +
                                                                                           "existiert bereits, kann aber nicht überschrieben werden!" + Environment.NewLine +
                                                                                           "Die Datei wird evtl. gerade von einem anderen Programm benutzt." + Environment.NewLine + Environment.NewLine +
                                                                                           "Schließen Sie das Programm und versuchen Sie es erneut," + Environment.NewLine +
                                                                                           "oder wählen Sie einen anderen Dateinamen.", "PDF speichern", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation))
                                                    throw new LL_User_Aborted_Exception("PDF-Speichern abgebrochen!");
                                                continue;
                                            }
                                        }
                                        break;
                                    }

                                    // After the dialog the choice is complete, so path and file
                                    // are taken from the chosen full name.
                                    QuietPdf = true;
                                    PdfPath = Path.GetDirectoryName(dlg.FileName);
                                    PdfFile = Path.GetFileName(dlg.FileName);
                                }
                            // These three are always set last, so they override any value
                            // forwarded from ExtraSettings in the loop above.
                            LL.Core.LlXSetParameter(LlExtensionType.Export, "PDF", "Export.File", PdfFile);
                            LL.Core.LlXSetParameter(LlExtensionType.Export, "PDF", "Export.Path", PdfPath);
                            LL.Core.LlXSetParameter(LlExtensionType.Export, "PDF", "Export.Quiet", "1");
                            break;
                        case "XLS":
                            LL.Core.LlPrintSetOptionString(LlPrintOptionString.Export, "XLS");
                            string XlsPath = null, XlsFile = null;
                            bool QuietXls = false;
                            // Same flow as PDF, but keys must begin with "EXCEL" or "Export", and
                            // the folder is stored in XLSSaveLocation.
                            foreach (var s in PrintJobInfos.ExtraSettings)
                                if (s.Key.StartsWith("EXCEL") || s.Key.StartsWith("Export")) {
                                    var key = s.Key;
                                    switch (key) {
                                        case "Export.SendAsMail": continue;
                                        case "Export.Path": {
                                            if (String.Equals(s.Value.ToString(), "*")) {
                                                XlsPath = EnsureTempOutputPath();
                                                continue;
                                            }
                                            XlsPath = (s.Value as string);
                                            continue;
                                        }
                                        case "Export.File": XlsFile = (s.Value as string); continue;
                                        case "Export.Quiet": QuietXls = s.Value != null; continue;
                                        default: {
                                            LL.Core.LlXSetParameter(LlExtensionType.Export,"XLS", s.Key, (s.Value as string));
                                            continue;
                                        }
                                    }
                                }
                            // Same condition as for PDF: the dialog is skipped only with quiet, an
                            // existing path and a file name.
                            if (!QuietXls || String.IsNullOrEmpty(XlsPath) || !Directory.Exists(XlsPath) || String.IsNullOrEmpty(XlsFile))
                                using (SaveFileDialog dlg = new SaveFileDialog()) {
                                    if (String.IsNullOrEmpty(XlsPath)) {
                                        try {
                                            XlsPath = Settings.Default.XLSSaveLocation;
                                        } catch { }
                                    }
                                    dlg.InitialDirectory = (Directory.Exists(XlsPath) ? XlsPath : Environment.CurrentDirectory);
                                    if (!String.IsNullOrEmpty(XlsFile))
                                        dlg.FileName = XlsFile;
                                    else
                                        dlg.FileName = Setup.ReportName;
                                    dlg.DefaultExt = ".xls";
                                    dlg.RestoreDirectory = true;
                                    dlg.Title = "Excel Datei speichern";
                                    dlg.Filter = "Excel-Dateien|*.xls";
                                    while (true) {
                                        var Result = dlg.ShowDialog(this);
                                        if (!(Result == DialogResult.OK || Result == DialogResult.Yes))
                                            throw new LL_User_Aborted_Exception("PDF-Speichern abgebrochen!");
                                        try {
                                            Settings.Default.XLSSaveLocation = Path.GetDirectoryName(dlg.FileName);
                                            if (!ThreadPool.QueueUserWorkItem((dummy) => { Settings.Default.Save(); })) Settings.Default.Save();
                                        } catch { }
                                        if (File.Exists(dlg.FileName)) {
                                            try {
                                                File.Delete(dlg.FileName);
                                            } catch {
                                                if (DialogResult.Cancel == MessageBox.Show($"Die Datei {Environment.NewLine}" +
                                                                                           $"{dlg.FileName}{Environment.NewLine}" +
                                                                                           "existiert bereits, kann aber nicht überschrieben werden!" + Environment.NewLine +
                                                                                           "Die Datei wird evtl. gerade von einem anderen Programm benutzt." + Environment.NewLine + Environment.NewLine +
                                                                                           "Schließen Sie das Programm und versuchen Sie es erneut," + Environment.NewLine +
                                                                                           "oder wählen Sie einen anderen Dateinamen.", "Excel Datei speichern", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation))
                                                    throw new LL_User_Aborted_Exception("Excel Datei Speichern abgebrochen!");
                                                continue;
                                            }
                                        }
                                        break;
                                    }

                                    QuietXls = true;
                                    XlsPath = Path.GetDirectoryName(dlg.FileName);
                                    XlsFile = Path.GetFileName(dlg.FileName);
                                }
                            LL.Core.LlXSetParameter(LlExtensionType.Export, "XLS", "Export.File", XlsFile);
                            LL.Core.LlXSetParameter(LlExtensionType.Export, "XLS", "Export.Path", XlsPath);
                            LL.Core.LlXSetParameter(LlExtensionType.Export, "XLS", "Export.Quiet", "1");
                            break;
                        case "EMAIL":
                            // E-mail output is an HTML export into "temp.htm" under the path from
                            // EnsureTempOutputPath. File, path and quiet are fixed here and cannot
                            // be overridden from ExtraSettings.
                            LL.Core.LlPrintSetOptionString(LlPrintOptionString.Export, "HTML");
                            LL.Core.LlXSetParameter(LlExtensionType.Export, "HTML", "Export.File", "temp.htm");
                            LL.Core.LlXSetParameter(LlExtensionType.Export, "HTML", "Export.Path", EnsureTempOutputPath());
                            LL.Core.LlXSetParameter(LlExtensionType.Export, "HTML", "Export.Quiet", "1");
                            // Keys beginning with "HTML" or "Export" are forwarded, except the
                            // five listed below, which this branch either fixes itself or does not
                            // pass on.
                            foreach (var s in PrintJobInfos.ExtraSettings)
                                if (s.Key.StartsWith("HTML") || s.Key.StartsWith("Export"))
                                    switch (s.Key) {
                                        case "Export.SendAsMail":
                                        case "Export.ShowResult":
                                        case "Export.File":
                                        case "Export.Path":
                                        case "Export.Quiet":
                                            break;
                                        default:
                                            LL.Core.LlXSetParameter(LlExtensionType.Export, "HTML", s.Key, (s.Value as string));
                                            break;
                                    }
                            break;
                        // Both plugin names select the same MSFAX export, with no further
                        // parameters.
                        case "MSFAX":
                        case "FAX":
                            LL.Core.LlPrintSetOptionString(LlPrintOptionString.Export, "MSFAX");
                            break;
                    }
                    break;
                case LlPrintMode.Preview:
                    // Preview also writes into the path from EnsureTempOutputPath.
                    LL.Core.LlPreviewSetTempPath(EnsureTempOutputPath());
                    // Forbids five viewer actions by their numeric ids.
                    LL.Core.LlViewerProhibitAction(112);
                    LL.Core.LlViewerProhibitAction(113);
                    LL.Core.LlViewerProhibitAction(115);
                    LL.Core.LlViewerProhibitAction(116);
                    LL.Core.LlViewerProhibitAction(117);
                    // Offsets are applied only in preview and in PrintToPrinter mode, and only
                    // when an OffsetHelper exists.
                    if (OffsetHelper != null)
                        OffsetHelper.LLPrint_HandleOffset(LL);
                    break;
                case LlPrintMode.WYSIWYG:
                    LL.Core.LlPreviewSetTempPath(EnsureTempOutputPath());
                    break;
                case LlPrintMode.PrintToPrinter:
                    if (OffsetHelper != null)
                        OffsetHelper.LLPrint_HandleOffset(LL);
                    break;
                case LlPrintMode.PrintToFax:
                    break;
                case LlPrintMode.ArchivePrintToPrinter:
                    break;
            }
            // Called with null sender and args on every mode, so variables exist even if no
            // define-variables event has run yet; the done flag stops a second definition.
            LL_DefineVariables(null, null);
        }

        void LL_DefineVariables(object sender, DefineElementsEventArgs e)
        {
            // The direct call (both arguments null) and a page-triggered event (UserData is
            // AutoDefineNewPageEventArgs) are skipped once variables have been defined; any other
            // event defines them again.
            if (sender == null && e == null) {
                if (Done_LL_DefineVariables) return;
            }
            else if (e.UserData is AutoDefineNewPageEventArgs && Done_LL_DefineVariables)
                return;

            LL.Variables.AddFromObject("Global.Benutzer", PrincipalAccess.CurrentIdentity);
            // One builder holds the prefix "Global.Einstellungen." (21 characters). Each name is
            // appended to it and the builder is cut back to 21 before the next, e.g.
            // "Global.Einstellungen.IsTestLicense" and then back to the prefix.
            StringBuilder VarName = new StringBuilder("Global.Einstellungen").Append('.');
            int VarNameMaxLength = VarName.Length;
            LL.Variables.Add(VarName.Append("IsTestLicense").ToString(), PrincipalAccess.IsTestLicense);
            VarName.Length = VarNameMaxLength;
            LL.Variables.Add(VarName.Append("IsValidLicense").ToString(), PrincipalAccess.IsValidLicense);
            VarName.Length = VarNameMaxLength;
            LL.Variables.Add(VarName.Append("IsPremiumLicense").ToString(), PrincipalAccess.GetValidAddonLicense("PrintManager.Premium") != null);
            VarName.Length = VarNameMaxLength;
            LL.Variables.Add(VarName.Append("NumberOfActualCopy").ToString(), NumberOfActualCopy);

            object EinstellungenObj = null;
            // Settings passed in ExtraSettings win only when they have the container type;
            // anything else falls back to SettingsManager.GetSettings(false). The cached
            // GlobalSettings property is not used here.
            if (!PrintJobInfos.ExtraSettings.TryGetValue("Global.Einstellungen", out EinstellungenObj) || !(EinstellungenObj is SettingsManager.SettingsDictionaryContainer)) {
                EinstellungenObj = SettingsManager.GetSettings(false);
            }
            // One variable for each GlobalSetting enum value, named by the enum name, e.g.
            // "Global.Einstellungen.ID_Person".
            foreach (SettingsManager.GlobalSetting setting in (SettingsManager.GlobalSetting[])Enum.GetValues(typeof(SettingsManager.GlobalSetting))) {
                VarName.Length = VarNameMaxLength;
                LL.Variables.Add(VarName.Append(setting).ToString(), ((SettingsManager.SettingsDictionaryContainer)EinstellungenObj)[setting]);
            }

            // With a Page, its dictionary is added under the "Global.Einstellungen." prefix.
            // Without one, the border and line dictionaries from ExtraSettings are added without a
            // prefix, and the two document options are added only when present.
            if (Page != null) {
                var Dic = Page.GetVarDictionary();
                VarName.Length = VarNameMaxLength;
                LL.Variables.AddFromDictionary(VarName.ToString(), Dic);
            }
            else {
                if (PrintJobInfos.ExtraSettings.TryGetValue(PageBorderDic, out var PageBorder))
                    LL.Variables.AddFromDictionary((IDictionary)PageBorder);

                if (PrintJobInfos.ExtraSettings.TryGetValue(PageLineDic, out var PageLines))
                    LL.Variables.AddFromDictionary((IDictionary)PageLines);

                if (PrintJobInfos.ExtraSettings.TryGetValue("Global.Einstellungen.Document_FaltUndLochermarkierungen", out var FaltLoch)) {
                    VarName.Length = VarNameMaxLength;
                    LL.Variables.Add(VarName.Append(VarName_FaltUndLochermarkierungen).ToString(), FaltLoch);
                }

                if (PrintJobInfos.ExtraSettings.TryGetValue("Global.Einstellungen.Document_Logo_Automatic_Size", out var LogoAutomaticSize)) {
                    VarName.Length = VarNameMaxLength;
                    LL.Variables.Add(VarName.Append(VarName_LogoAutomaticSize).ToString(), LogoAutomaticSize);
                }
            }

            // Own data is always defined. A value of the wrong type, or no value at all, is
            // replaced by the dictionary built from the ID_Person setting.
            if (PrintJobInfos.ExtraSettings.TryGetValue("Dokument.Eigendaten", out var EigenDaten)) {
                if (!(EigenDaten is Dictionary<String, Object>))
                    EigenDaten = PrintJobPersonEigenFremdHandling.GetEigenDatenDic((int)GlobalSettings[SettingsManager.GlobalSetting.ID_Person], GlobalSettings);
                AddVarsFromDictionary("Dokument.Eigendaten", (Dictionary<String, Object>)EigenDaten);
            }
            else {
                var EigenDatenDict = PrintJobPersonEigenFremdHandling.GetEigenDatenDic((int)GlobalSettings[SettingsManager.GlobalSetting.ID_Person], GlobalSettings);
                AddVarsFromDictionary("Dokument.Eigendaten", EigenDatenDict);
            }

            // Foreign data is defined only when passed, and only as Dictionary<String, Object>;
            // other types are ignored.
            if (PrintJobInfos.ExtraSettings.TryGetValue("Dokument.Fremddaten", out EigenDaten)) {
                if (EigenDaten is Dictionary<String, Object> FremdDaten)
                    AddVarsFromDictionary("Dokument.Fremddaten", FremdDaten);
            }

            // Only the draft watermark gets EditWatermark, so only it can be styled in the
            // designer. Without a name its text is empty, and DrawWatermark then draws nothing
            // outside the designer.
            if (PrintJobInfos.ExtraSettings.TryGetValue("Watermark.Draft", out var Name)) {
                LL.Variables.AddUserObject("Watermark.Draft", (string)Name, DrawWatermark, EditWatermark);
            }
            else {
                LL.Variables.AddUserObject("Watermark.Draft", string.Empty, DrawWatermark, EditWatermark);
            }

            // A passed name wins. Otherwise copies after the first (NumberOfActualCopy > 0) get
            // "Kopie", and the first copy gets an empty text.
            if (PrintJobInfos.ExtraSettings.TryGetValue("Watermark.Copy", out Name)) {
                LL.Variables.AddUserObject("Watermark.Copy", (string)Name, DrawWatermark);
            }
            else if (NumberOfActualCopy > 0) {
                LL.Variables.AddUserObject("Watermark.Copy", "Kopie", DrawWatermark);
            }
            else {
                LL.Variables.AddUserObject("Watermark.Copy", string.Empty, DrawWatermark);
            }

            if (PrintJobInfos.ExtraSettings.TryGetValue("Watermark.License", out Name)) {
                LL.Variables.AddUserObject("Watermark.License", (string)Name, DrawWatermark);
            }
            else {
                LL.Variables.AddUserObject("Watermark.License", string.Empty, DrawWatermark);
            }

            // Special data is added according to its type: a dictionary by its entries, a DataRow
            // by its columns, anything else by its object members.
            if (PrintJobInfos.ExtraSettings.TryGetValue("Dokument.Spezialdaten", out var SpezialDaten)) {
                if (SpezialDaten is System.Collections.IDictionary)
                    AddVarsFromDictionary("Dokument.Spezialdaten", (System.Collections.IDictionary)SpezialDaten);
                else if (SpezialDaten is System.Data.DataRow)
                    LL.Variables.AddFromDataRow((System.Data.DataRow)SpezialDaten, "Dokument.Spezialdaten");
                else
                    LL.Variables.AddFromObject("Dokument.Spezialdaten", SpezialDaten);
            }

            // Set only at the end, so an exception earlier leaves it false and the next call
            // defines everything again.
            Done_LL_DefineVariables = true;
        }

        private void AddVarsFromDictionary(String Prefix, System.Collections.IDictionary Dic)
        {
            LL.Variables.AddFromDictionary(Prefix, Dic);
        }

        /// <summary>
        /// Loaded lazily on first read from ExtraSettings, or from
        /// SettingsManager.GetSettings(false) when the entry is missing or of another type, then
        /// cached; the setter replaces the cache.
        /// </summary>
        public SettingsManager.SettingsDictionaryContainer GlobalSettings {
            get {
                if (_GlobalSettings == null) {
                    object EinstellungenObj;
                    PrintJobInfos.ExtraSettings.TryGetValue("Global.Einstellungen", out EinstellungenObj);
                    if (!(EinstellungenObj is SettingsManager.SettingsDictionaryContainer))
                        EinstellungenObj = SettingsManager.GetSettings(false);
                    _GlobalSettings = (SettingsManager.SettingsDictionaryContainer)EinstellungenObj;
                }
                return _GlobalSettings;
            }
            set {
                _GlobalSettings = value;
            }
        }

        private void DrawWatermark(object sender, DrawUserObjectEventArgs e)
        {
            string Text = e.Contents;

            // In designer mode an empty watermark shows a placeholder such as
            // "Watermark(Watermark.Copy)" so it can be placed; elsewhere an empty text draws
            // nothing.
            if (Setup.PrintMode == LlPrintMode.Designer && String.IsNullOrEmpty(Text))
                Text = "Watermark(" + e.Name + ")";

            if (!String.IsNullOrEmpty(Text)) {
                FontFamily Family;
                FontStyle Style;
                float FontSize;
                bool Outlining;
                float OutlineWidthInPercentOfHeight;
                Color FontColor;
                GetFromWatermarkParameters(e.Name, e.Parameters, out Family, out FontSize, out Style, out Outlining, out OutlineWidthInPercentOfHeight, out FontColor);
                Font font = null;
                Rectangle rect;
                SizeF textsize;
                try {
                    font = new Font(Family, FontSize, Style);
                    textsize = e.Graphics.MeasureString(Text, font);
                    // The text runs along the diagonal of the clip rectangle. For 600×800 the
                    // diagonal is 1000 and acos(600/1000) ≈ 53.13°, so the rotation is −53.13°; a
                    // negative GDI+ angle turns counterclockwise, from the lower left toward the
                    // upper right.
                    double pageRectHypotenuse = Math.Sqrt(Math.Pow(e.ClipRectangle.Width, 2) + Math.Pow(e.ClipRectangle.Height, 2));
                    double pageRectAngle = -((Math.Acos(e.ClipRectangle.Width / pageRectHypotenuse) * 180) / Math.PI);
                    // The origin moves to the lower left corner, raised by one text height, before
                    // rotating, so the text is placed relative to that corner.
                    e.Graphics.TranslateTransform(e.ClipRectangle.X, e.ClipRectangle.Bottom - textsize.Height);
                    e.Graphics.RotateTransform((float)pageRectAngle);
                    // Centers the text along the diagonal: a 400-wide text on a 1000 diagonal
                    // starts at (1000 − 400) / 2 = 300.
                    var textLeft = (int)Math.Round(((Math.Sqrt(Math.Pow(e.ClipRectangle.Width, 2) + Math.Pow(e.ClipRectangle.Height, 2)) - textsize.Width) / 2.0));
                    rect = new Rectangle(textLeft, (int)Math.Round((textsize.Height / 2.0)), (int)Math.Ceiling(textsize.Width), (int)Math.Ceiling(textsize.Height));

                }
                catch (Exception ex) {
                    // A failure while measuring or transforming shows a message and skips this
                    // watermark; the font is disposed here because the finally below is not
                    // reached.
                    MessageBox.Show(ex.Message, "Wasserzeichen Berechnungs-Fehler");
                    font?.Dispose();
                    return;
                }

                try {
                    using (var brush = new SolidBrush(FontColor)) {
                        if (Outlining) {
                            // The outline width is a percentage of the text height, at least 1: a
                            // 120-high text with 2 % gives 2.4.
                            float penWidth = Math.Max(1, (((float)(textsize.Height) * OutlineWidthInPercentOfHeight) / 100));
                            using (StringFormat currentsf = new StringFormat())
                            using (System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath()) {
                                currentsf.Alignment = StringAlignment.Center;
                                currentsf.LineAlignment = StringAlignment.Center;
                                // Outlined text is drawn as a path with only its outline stroked,
                                // so the inside stays unfilled; without outlining DrawString fills
                                // the glyphs.
                                gp.AddString(Text, font.FontFamily, (int)font.Style, font.Size, rect, currentsf);
                                using (var outlinePen = new Pen(brush, penWidth)) {
                                    e.Graphics.DrawPath(outlinePen, gp);
                                }
                            }
                        }
                        else {
                            e.Graphics.DrawString(Text, font, brush, rect);
                        }
                    }
                }
                catch (Exception ex) {
                    MessageBox.Show(ex.Message, "Wasserzeichen Darstellungsfehler");
                }
                finally {
                    font.Dispose();
                }

            }
        }

        /// <summary>
        /// Parses "family|size|style|outline|percent|argb" over the defaults set first: serif,
        /// bold, 80, outlined, 2 %, red for the draft watermark and dark gray otherwise. Size and
        /// percent use invariant culture; style is the FontStyle number; colour is an ARGB int.
        /// </summary>
        private void GetFromWatermarkParameters(String Name, string Parameters, out FontFamily Family, out float FontSize, out FontStyle Style, out bool Outlining, out float OutlineWidthInPercentOfHeight, out Color FontColor)
        {
            Family = FontFamily.GenericSerif;
            Style = FontStyle.Bold;
            FontSize = 80;
            Outlining = true;
            OutlineWidthInPercentOfHeight = 2;
            if (Name == "Watermark.Draft")
                FontColor = Color.Red;
            else
                FontColor = Color.DarkGray;
            if (!String.IsNullOrEmpty(Parameters)) {
                var p = Parameters.Split('|');
                String str = null;
                // Starts at the last field present and falls through to the first, so a shorter
                // string sets only its leading fields. More than six fields leaves every default,
                // and an empty or unparsable field keeps its default, e.g. "Arial|||||" changes
                // only the family.
                switch (p.Length) {
                    default: return;
                    case 6:
                        str = p[5];
                        int FontColorInt;
                        if (str != null && int.TryParse(str, out FontColorInt))
                            FontColor = Color.FromArgb(FontColorInt);
                        goto case 5;
                    case 5:
                        str = p[4];
                        float OutlineWidthInPercentOfHeightFloat;
                        if (str != null && float.TryParse(str, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out OutlineWidthInPercentOfHeightFloat))
                            OutlineWidthInPercentOfHeight = OutlineWidthInPercentOfHeightFloat;
                        goto case 4;
                    case 4:
                        str = p[3];
                        bool B;
                        if (str != null && bool.TryParse(str, out B))
                            Outlining = B;
                        goto case 3;
                    case 3:
                        str = p[2];
                        int I;
                        if (str != null && int.TryParse(str, out I))
                            Style = (FontStyle)I;
                        goto case 2;

                    case 2:
                        str = p[1];
                        float F;
                        if (str != null && float.TryParse(str, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out F))
                            FontSize = F;
                        goto case 1;

                    case 1:
                        str = p[0];
                        // A family name that FontFamily rejects keeps the default family, because
                        // the exception is swallowed.
                        if (str != null)
                            try {
                                var fam = new FontFamily(str);
                                if (fam != null)
                                    Family = fam;
                            }
                            catch { }
                        break;

                }
            }
        }

        /// <summary>
        /// The reverse of the parser: writes only the values that differ from the defaults for this
        /// name and leaves the other fields empty. With the draft defaults and size 60 this gives
        /// "|60||||"; if nothing differs it returns an empty string, so stored parameters stay
        /// empty for default styles.
        /// </summary>
        private string GetFromWatermarkParameters(String Name, FontFamily fontFamily, float fontSize, FontStyle fontStyle, bool outline, float outlinePercentage, Color fontColor)
        {
            FontFamily Family;
            FontStyle Style;
            float FontSize;
            bool Outlining;
            float OutlineWidthInPercentOfHeight;
            Color FontColor;
            GetFromWatermarkParameters(Name, null, out Family, out FontSize, out Style, out Outlining, out OutlineWidthInPercentOfHeight, out FontColor);
            var sb = new StringBuilder();
            if (!String.Equals(fontFamily.Name, Family.Name))
                sb.Append(fontFamily.Name);
            sb.Append('|');
            if (FontSize != fontSize)
                sb.Append(fontSize.ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat));
            sb.Append('|');
            if (Style != fontStyle)
                sb.Append((int)fontStyle);
            sb.Append('|');
            // StringBuilder writes the bool as "True" or "False", which bool.TryParse reads back.
            if (Outlining != outline)
                sb.Append(outline);
            sb.Append('|');
            if (OutlineWidthInPercentOfHeight != outlinePercentage)
                sb.Append(outlinePercentage.ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat));
            sb.Append('|');
            if (FontColor.ToArgb() != fontColor.ToArgb())
                sb.Append(fontColor.ToArgb());

            var Parameters = sb.ToString();
            if (Parameters.Replace("|", String.Empty).Length > 0)
                return Parameters;
            else
                return String.Empty;
        }

        /// <summary>
        /// Opens a font dialog preset with the current style. OK or Yes stores the chosen family,
        /// size, style and colour, while the outline flag and width are kept from the old
        /// parameters because the dialog cannot change them. Any other result leaves e.Parameters
        /// unchanged.
        /// </summary>
        private void EditWatermark(object sender, EditUserObjectEventArgs e)
        {
            FontFamily Family;
            FontStyle Style;
            float FontSize;
            bool Outlining;
            float OutlineWidthInPercentOfHeight;
            Color FontColor;
            GetFromWatermarkParameters(e.Name, e.Parameters, out Family, out FontSize, out Style, out Outlining, out OutlineWidthInPercentOfHeight, out FontColor);

            using (var dlg = new FontDialog()) {
                dlg.ShowColor = true;
                dlg.ShowEffects = false;
                dlg.AllowScriptChange = false;
                dlg.ShowApply = false;
                dlg.MaxSize = 200;
                dlg.MinSize = 9;
                dlg.AllowSimulations = true;
                dlg.AllowVerticalFonts = false;
                dlg.AllowVectorFonts = true;
                dlg.Font = new Font(Family, FontSize, Style);
                dlg.Color = FontColor;
                var Result = dlg.ShowDialog();
                switch (Result) {
                    case DialogResult.OK:
                    case DialogResult.Yes:
                        e.Parameters = GetFromWatermarkParameters(e.Name, dlg.Font.FontFamily, dlg.Font.Size, dlg.Font.Style, Outlining, OutlineWidthInPercentOfHeight, dlg.Color);
                        break;
                    default: break;
                }
            }
        }

        void LL_DefineFields(object sender, DefineElementsEventArgs e)
        {
        }




        /// <summary>
        /// Every branch returns LlPrintMode.Print, so the output target does not change the mode
        /// this returns.
        /// </summary>
        LlPrintMode GetDestination(PrintJob printJob)
        {
            switch (printJob.OutputTarget)
            {
                case PrintJob.Targets.Printer:
                    return LlPrintMode.Print;

                case PrintJob.Targets.Fax:
                    return LlPrintMode.Print;

                case PrintJob.Targets.Preview:
                    return LlPrintMode.Print;

                case PrintJob.Targets.PdfExport:
                    return LlPrintMode.Print;

                case PrintJob.Targets.HTMLExport:
                    return LlPrintMode.Print;

                case PrintJob.Targets.ExcelExport:
                    return LlPrintMode.Print;

                case PrintJob.Targets.Email:
                    return LlPrintMode.Print;

                default:
                    return LlPrintMode.Print;
            }

        }

        String GetDialogTitle(PrintJob printJob)
        {
            // ReplaceInvalidPathCharacters runs first because Path.GetFileName on .NET Framework
            // throws on invalid path characters; GetFileName then keeps only the last path part.
            var ReportName = String.IsNullOrEmpty(Setup.ReportName) ? String.Empty : Path.GetFileName(OfficeKitHelpers.ReplaceInvalidPathCharacters(Setup.ReportName, false));
            // Builds "<target display>-Liste: <owner> <report>" for list jobs, or with
            // "Einzeldokument" for single documents.
            return $"{EnumProperties<PrintJob.Targets>.GetDisplay(printJob.OutputTarget)}-{(printJob.PrintAsList ? "Liste" : "Einzeldokument")}: {printJob.PrintJobOwnerDisplay} {ReportName}";
        }

        /// <summary>
        /// Label and Card map directly; every other output type becomes a list project.
        /// </summary>
        internal static LlProject GetProjectType(PrintJob printJob)
        {
            switch (printJob.OutputType)
            {
                case PrintJob.Types.Label:
                    return LlProject.Label;

                case PrintJob.Types.Card:
                    return LlProject.Card;

                default:
                    return LlProject.List;
            }
        }

        /// <summary>
        /// The inverse of GetProjectType: Label and Card map back, and every other project becomes
        /// List, so the three types round-trip.
        /// </summary>
        internal static PrintJob.Types GetPrintJobType(LlProject Type)
        {
            switch (Type)
            {
                case LlProject.Label:
                    return PrintJob.Types.Label;
                case LlProject.Card:
                    return PrintJob.Types.Card;
                default:
                    return PrintJob.Types.List;
            }
        }
    }
}
