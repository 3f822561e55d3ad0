/*
 * Runs one design, print or export job through the LL object and the temporary files around it.
 * PerformPrintJobImp checks the letterhead pages and the print data, and creates temporary sketch
 * files. It then either calls Design and stores the edited design, or prints in a loop over
 * original copies and post-processes EMAIL, PDF or EXCEL output. Its finally block disposes the
 * mail message, calls LlPrintEnd while printing is active and deletes the temporary files.
 * PerformVirtualPrintJob and PerformBackgroundPrintJob call it, and the shared Output field
 * carries exported bytes back. Mail headers reach the shared MMessage through a DrawObject handler
 * that unsubscribes itself on its first call.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Drawing.Printing;
using System.IO;
using System.Net.Mail;
using System.Text;
using System.Windows.Forms;
using evrilix.ListLabel12;
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.LifetimeServices;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using static IxvoTia.OfficeKit.Plugin.SettingsManager;
using IxvoTia.OfficeKit.Printing;
using IxvoTia.OfficeKit.RemoteLoader;
using MimeKit;

namespace IxvoTia.Wo5.PrintManager
{
    internal sealed partial class LL12PrintAdapter : 
        KITDisposableMarshalByRefObject,
        IPrintAdapter,
        IKitServiceService,
        IPrintServiceInfos,
        IPluginEqualityHandling,
        IWin32Window,
        ILlPrintAdapter<LlPrintMode, LlProject>
    {
        /// <summary>
        /// Returns OK, CANCELED, UserAbort, ERROR or DONTCOPY, or passes on what EnsurePrintData
        /// reports when that stops the job. Design mode returns OK after storing the design. Dialog
        /// and preview modes return OK after printing, and every other print mode returns DONTCOPY.
        /// StoreOutput only matters for PDF and EXCEL exports, where it copies the exported file
        /// into Output. RaiseFileEvents is passed to CreateTempFiles and to the store and remove
        /// helpers; StoreTempFiles uses it to let StoreTempFilesExt subscribers take over storage.
        /// </summary>
        public KitPrintJobResult PerformPrintJobImp(OperationThread.IOperationFeedback Feedback, bool RaiseFileEvents, bool StoreOutput)
        {
            try
            {
                // When the owning print manager reports invalid pages, the user is warned that the
                // letterhead needs migration and is asked whether to continue. Answering No ends
                // the job with CANCELED before any data or files are touched. Owner must then be
                // an LL12PrintManager, since it is cast directly.
                if (Owner != null && ((LL12PrintManager)Owner).PagesValid == false)
                    if (DialogResult.No == MessageBox.Show(this,
                            String.Format(
                                "Ihr Briefpapier muss migriert werden!{0}" +
                                "Die Ausgabe könnte fehlerhaft oder nicht möglich sein!{0}{0}" +
                                "Wollen Sie es trotzdem versuchen?",
                                Environment.NewLine),
                            "Briefpapier - Warnung",
                            MessageBoxButtons.YesNo,
                            MessageBoxIcon.Warning))
                        return KitPrintJobResult.CANCELED;

                // GetDefaultSettings is only called after an owner change, and always before
                // EnsurePrintData, so the data check runs after those settings were fetched.
                if (PrintJobOwnerChanged)
                    GetDefaultSettings();

                // Stops early when EnsurePrintData returns the enum's zero-valued default or any
                // value from ERROR through CANCELED, and passes that value back. The range test
                // depends on the numeric order of KitPrintJobResult, so any member placed between
                // ERROR and CANCELED also aborts. Every other result continues.
                KitPrintJobResult servicesResult; if (((servicesResult = EnsurePrintData()) == default(KitPrintJobResult)) || (servicesResult >= KitPrintJobResult.ERROR && servicesResult <= KitPrintJobResult.CANCELED)) return (servicesResult);
                // If CreateTempFiles returns false, the job ends with OK and nothing is printed.
                // The cleanup finally block sits inside this branch, so RemoveTempFiles,
                // LlPrintEnd and the mail disposal only run once the temporary files were created.
                if (CreateTempFiles(RaiseFileEvents))
                {
                    try
                    {
                        try
                        {
                            // Applied before the mode split, so the design path and the print path
                            // both start from the same general options.
                            SetGeneralOptions(LL);
                            // The two enum types are compared through their integer values, so
                            // this check relies on ELlPrintMode.PrintModeDesign having the same
                            // number as the LlPrintMode value used for design.
                            if ((int)Setup.PrintMode == (int)ELlPrintMode.PrintModeDesign)
                            {
                                #region Edit Report Design Right Now
                                // Only EMAIL, MSFAX and FAX get default project parameters here;
                                // any other ExportPlugin value passes through the switch with
                                // nothing set. Each parameter is set only when its ExtraSettings
                                // key exists. The stored value itself is never read, so only the
                                // key's presence decides.
                                switch (Setup.ExportPlugin)
                                {
                                    case "EMAIL":
                                        {
                                            object fd;
                                            if (PrintJobInfos.ExtraSettings.TryGetValue("Dokument.Fremddaten", out fd))
                                            {
                                                string ps = "Dokument.Fremddaten.Email";
                                                // Passed with LlTypeEval, so the string is handed
                                                // over as an expression naming a data field, not as
                                                // a literal address.
                                                LL.Core.LlSetDefaultProjectParameter("LL.MAIL.To", ps, LlProjectParameterFlag.LlTypeEval);
                                            }
                                        }
                                        {
                                            object ed;
                                            if (PrintJobInfos.ExtraSettings.TryGetValue("Dokument.Eigendaten", out ed))
                                            {
                                                string ps = "Dokument.Eigendaten.Email";
                                                LL.Core.LlSetDefaultProjectParameter("LL.MAIL.From", ps, LlProjectParameterFlag.LlTypeEval);
                                            }
                                        }
                                        break;
                                    case "MSFAX":
                                    case "FAX":
                                        {
                                            object fd;
                                            if (PrintJobInfos.ExtraSettings.TryGetValue("Dokument.Fremddaten", out fd))
                                            {
                                                // Builds a recipient-name expression that puts a
                                                // comma and a space after Firma only when Firma is
                                                // not empty. With Firma "A", Vorname "B" and
                                                // Nachname "C" the text is "A, B C". With an empty
                                                // Firma it is "B C", and Atrim$ wraps the whole
                                                // result.
                                                string ps = String.Format("Atrim$({0}.Firma + If (IsNullOrEmpty ({0}.Firma), '', ', ') + {0}.Vorname + ' ' + {0}.Nachname)", "Dokument.Fremddaten");
                                                LL.Core.LlSetDefaultProjectParameter("LL.FAX.RecipName", ps, LlProjectParameterFlag.LlTypeChar);
                                                ps = String.Format("{0}.Fax", "Dokument.Fremddaten");
                                                LL.Core.LlSetDefaultProjectParameter("LL.FAX.RecipNumber", ps, LlProjectParameterFlag.LlTypeChar);
                                            }
                                            object ed;
                                            if (PrintJobInfos.ExtraSettings.TryGetValue("Dokument.Eigendaten", out ed))
                                            {
                                                // The sender name uses only Vorname and Nachname;
                                                // the company goes separately into
                                                // LL.FAX.SenderCompany.
                                                string ps = String.Format("Atrim$({0}.Vorname + ' ' + {0}.Nachname)", "Dokument.Eigendaten");
                                                LL.Core.LlSetDefaultProjectParameter("LL.FAX.SenderName", ps, LlProjectParameterFlag.LlTypeChar);
                                                ps = String.Format("{0}.Firma", "Dokument.Eigendaten");
                                                LL.Core.LlSetDefaultProjectParameter("LL.FAX.SenderCompany", ps, LlProjectParameterFlag.LlTypeChar);
                                            }
                                        }
                                        break;
                                }


                                // Designer-Start prohibits
                                DesignerProhibits();
                                // Variables are cleared and the definition flag is reset before
                                // Design, so Design does not see variables left over from an
                                // earlier job run on this instance.
                                Done_LL_DefineVariables = false;

                                LL.Variables.Clear();
                                // With advanced data binding, LL_DefineVariables is called
                                // directly with null arguments. The flag is cleared again
                                // afterwards, so it is false when ExtraPassDataStructure and any
                                // later definition pass run.
                                if (LL.AdvancedDataBinding)
                                {
                                    LL_DefineVariables(null, null);
                                    Done_LL_DefineVariables = false;
                                    LL.ExtraPassDataStructure();
                                }
                                // After Design returns, the edited files are written back through
                                // StoreTempFiles with UpdateDesign true. The job reports OK
                                // whether or not anything was stored.
                                LL.Design();
                                StoreTempFiles(false, RaiseFileEvents);
                                return KitPrintJobResult.OK;
                                #endregion
                            }
                            else
                            {
                                #region Print Job right now
                                // The destination comes from Setup.PrintMode before the
                                // plugin-specific parameters are set; the EMAIL target format
                                // below swaps it temporarily.
                                LL.AutoDestination = Setup.PrintMode;

                                try
                                {
                                    switch (Setup.ExportPlugin)
                                    {
                                        case "EMAIL":
                                            // A fresh MailMessage is created for every EMAIL job.
                                            // The outer finally disposes it and clears MMessage,
                                            // so OnceOnlyCallback_EmailParams only fills a message
                                            // while this job runs.
                                            MMessage = new MailMessage();

                                            object dum = null;
                                            {
                                                object fd;
                                                if (PrintJobInfos.ExtraSettings.TryGetValue("Dokument.Fremddaten", out fd))
                                                {
                                                    string ps = "Dokument.Fremddaten.Email";
                                                    LL.Core.LlSetDefaultProjectParameter("LL.MAIL.To", ps, LlProjectParameterFlag.LlTypeEval);
                                                }
                                            }
                                            {
                                                object ed;
                                                if (PrintJobInfos.ExtraSettings.TryGetValue("Dokument.Eigendaten", out ed))
                                                {
                                                    string ps = "Dokument.Eigendaten.Email";
                                                    LL.Core.LlSetDefaultProjectParameter("LL.MAIL.From", ps, LlProjectParameterFlag.LlTypeEval);
                                                }
                                            }
                                            if (PrintJobInfos.ExtraSettings.TryGetValue("COM.Email", out dum) && dum is string && !String.IsNullOrEmpty((string)dum))
                                            {
                                                string ps = string.Format("\"{0}\"", dum.ToString());
                                                LL.Core.LlSetDefaultProjectParameter("LL.MAIL.To", ps, LlProjectParameterFlag.LlTypeEval);
                                            }


                                            /* EMAIL OPTIONS:
                                            LL.MAIL.DisplayError,
                                            LL.MAIL.From,
                                            LL.MAIL.ReplyTo,
                                            LL.MAIL.To,
                                            LL.MAIL.CC,
                                            LL.MAIL.BCC,
                                            LL.MAIL.Subject 
                                            */
                                            AddEmailParamsReceiver();
                                            break;
                                        case "MSFAX":
                                        case "FAX":
                                            {
                                                object fd;
                                                if (PrintJobInfos.ExtraSettings.TryGetValue("Dokument.Fremddaten", out fd))
                                                {
                                                    string ps = String.Format("Atrim$({0}.Firma + If (IsNullOrEmpty ({0}.Firma), '', ', ') + {0}.Vorname + ' ' + {0}.Nachname)", "Dokument.Fremddaten");
                                                    LL.Core.LlSetDefaultProjectParameter("LL.FAX.RecipName", ps, LlProjectParameterFlag.LlTypeChar);
                                                    ps = String.Format("{0}.Fax", "Dokument.Fremddaten");
                                                    LL.Core.LlSetDefaultProjectParameter("LL.FAX.RecipNumber", ps, LlProjectParameterFlag.LlTypeChar);
                                                }
                                                object ed;
                                                if (PrintJobInfos.ExtraSettings.TryGetValue("Dokument.Eigendaten", out ed))
                                                {
                                                    string ps = String.Format("Atrim$({0}.Vorname + ' ' + {0}.Nachname)", "Dokument.Eigendaten");
                                                    LL.Core.LlSetDefaultProjectParameter("LL.FAX.SenderName", ps, LlProjectParameterFlag.LlTypeChar);
                                                    ps = String.Format("{0}.Firma", "Dokument.Eigendaten");
                                                    LL.Core.LlSetDefaultProjectParameter("LL.FAX.SenderCompany", ps, LlProjectParameterFlag.LlTypeChar);
                                                }
                                            }
                                            break;
                                    }

                                    // Every mode except dialog mode prints through the copy loop
                                    // and the export post-processing. Dialog mode uses the
                                    // embedded preview control branch instead.
                                    if ((int)Setup.PrintMode != (int)ELlPrintMode.PrintModeDialog)
                                    {
                                        // Label projects get a LabelOffsetHelper seeded with the
                                        // current print offset. LabelsPerCopy is the row count of
                                        // the first table, so LL.DataSource must be a DataSet with
                                        // at least one table here; otherwise the cast or the index
                                        // throws.
                                        if ((Setup.ProjectType & LlProject.Label) == LlProject.Label)
                                        {
                                            OffsetHelper = new LabelOffsetHelper();
                                            OffsetHelper.ShowOffsetDialogEachTime = true;
                                            OffsetHelper.NextOffset = LL.Core.LlPrintGetOption(LlPrintOption.Offset);
                                            OffsetHelper.LabelsPerCopy = ((DataSet)LL.DataSource).Tables[0].Rows.Count;
                                            OffsetHelper.LabelsPerPage = 0;
                                        }
                                        else
                                            OffsetHelper = null;

                                        // Prints once per original copy with a zero-based
                                        // NumberOfActualCopy and redefines the variables before
                                        // each pass. Preview stops after the first pass. With
                                        // NumOfOriginalCopies 3, printing calls Print three times
                                        // and preview calls it once. With 0 nothing is printed,
                                        // but the export post-processing below still runs.
                                        for (int i = 0; i < PrintJobInfos.NumOfOriginalCopies; i++)
                                        {
                                            NumberOfActualCopy = i;
                                            Done_LL_DefineVariables = false;
                                            LL.Variables.Clear();
                                            if (LL.AdvancedDataBinding)
                                            {
                                                LL_DefineVariables(null, null);
                                                Done_LL_DefineVariables = false;
                                                LL.ExtraPassDataStructure();
                                            }
                                            // This switch is on TargetFormat, not ExportPlugin.
                                            // For EMAIL, both AutoDestination and Setup.PrintMode
                                            // are set to Export for this call and restored in
                                            // finally. A Print call that throws therefore still
                                            // leaves the saved mode in place for the preview check
                                            // and the return value.
                                            switch (Setup.TargetFormat)
                                            {
                                                case "EMAIL":
                                                    {
                                                        var StorePrintMode = LL.AutoDestination;
                                                        LL.AutoDestination = LlPrintMode.Export;
                                                        Setup.PrintMode = LlPrintMode.Export;
                                                        try
                                                        {
                                                            LL.Print();
                                                        }
                                                        finally
                                                        {
                                                            LL.AutoDestination = StorePrintMode;
                                                            Setup.PrintMode = StorePrintMode;
                                                        }
                                                        break;
                                                    }
                                                default:
                                                    LL.Print();
                                                    break;
                                            }

                                            // Checked after the restore above, so an EMAIL target
                                            // in preview mode also stops after one copy.
                                            if (Setup.PrintMode == LlPrintMode.Preview)
                                                break;
                                        }

                                        switch (Setup.ExportPlugin)
                                        {
                                            case "EMAIL":
                                                {
                                                    // The mail body is the HTML export file located
                                                    // through the HTML export parameters Export.Path and
                                                    // Export.File. It is read with Encoding.Default, and
                                                    // the message body is then marked as Unicode. A
                                                    // missing file makes ReadAllText throw.
                                                    var htmlFile = LL.Core.LlXGetParameter(LlExtensionType.Export, "HTML",
                                                        "Export.File");
                                                    var htmlFullPath = Path.Combine(
                                                        LL.Core.LlXGetParameter(LlExtensionType.Export, "HTML", "Export.Path"), htmlFile);
                                                    MMessage.Body = File.ReadAllText(htmlFullPath, Encoding.Default);
                                                    MMessage.BodyEncoding = Encoding.Unicode;

                                                    // The attachments passed in through
                                                    // COM.Email.Attachments are copied into a new
                                                    // dictionary, so the dialog can add or remove
                                                    // entries without changing the caller's dictionary.
                                                    // The byte arrays themselves are shared, not copied.
                                                    // A missing setting, or one of another type, starts
                                                    // an empty dictionary.
                                                    object atO = null;
                                                    PrintJobInfos.ExtraSettings.TryGetValue("COM.Email.Attachments", out atO);
                                                    var attachmentsOld = atO as Dictionary<string, byte[]>;
                                                    var attachments = attachmentsOld == null
                                                        ? new Dictionary<string, byte[]>()
                                                        : new Dictionary<string, byte[]>(attachmentsOld);
                                                    // Export.Quiet decides whether a silent send is
                                                    // tried first. An absent key means false, a bool is
                                                    // used as it is, and any other value type counts as
                                                    // true.
                                                    var InstaSend = false;
                                                    if (PrintJobInfos.ExtraSettings.TryGetValue("Export.Quiet", out var iSO))
                                                        InstaSend = iSO is bool ? (bool)iSO : true;

                                                    // Repeats until a send completes or the user ends
                                                    // it. Every SmtpException, including the one thrown
                                                    // on a Retry result, leads to the settings prompt in
                                                    // the catch below. A confirmed settings edit goes
                                                    // round again with a new EmailDialog.
                                                    var SendDone = false;
                                                    while (!SendDone)
                                                    {
                                                        try
                                                        {
                                                            using (var eDiag = new EmailDialog(
                                                                        MMessage,
                                                                        htmlFullPath,
                                                                        GlobalSettings,
                                                                        attachments,
                                                                        Setup.PrintMode == LlPrintMode.Preview))
                                                            {
                                                                // The dialog is skipped only when quiet sending is
                                                                // on and TrySend returns true. Otherwise it is
                                                                // shown, whether quiet sending was off or the silent
                                                                // attempt did not succeed.
                                                                if (!InstaSend || !eDiag.TrySend())
                                                                {
                                                                    var result = eDiag.ShowDialog(this);
                                                                    switch (result)
                                                                    {
                                                                        case DialogResult.OK:
                                                                            {
                                                                                // Compares the edited dictionary with the original
                                                                                // through DicEquals, using a comparer that tests the
                                                                                // byte arrays by reference. The edited set is
                                                                                // published under COM.Email.AttachmentsEdit only
                                                                                // when they differ; otherwise that key is removed.
                                                                                var AnyChanges = !OfficeKitHelpers.DicEquals<string, byte[]>(
                                                                                    attachments,
                                                                                    attachmentsOld,
                                                                                    (byte[] a, byte[] b) =>
                                                                                    {
                                                                                        return a == b;
                                                                                    });
                                                                                if (AnyChanges)
                                                                                    PrintJobInfos.ExtraSettings["COM.Email.AttachmentsEdit"] = attachments;
                                                                                else
                                                                                    PrintJobInfos.ExtraSettings.Remove("COM.Email.AttachmentsEdit");
                                                                            }
                                                                            break;
                                                                        case DialogResult.Retry:
                                                                            // Retry is turned into an SmtpException so it takes
                                                                            // the same path as a failed send: the user is asked
                                                                            // about editing the settings before the loop runs
                                                                            // again.
                                                                            throw new SmtpException("Another Loop?");
                                                                        default:
                                                                            // Any other dialog result aborts. The exception
                                                                            // passes through the loop to the print-level
                                                                            // handler, and the job returns UserAbort.
                                                                            throw new LL_User_Aborted_Exception("Benutzer hat Email nicht versendet!");
                                                                    }
                                                                }
                                                            }
                                                            SendDone = true;
                                                        }
                                                        catch (SmtpException)
                                                        {
                                                            // Yes calls CallAktuelleEigenDaten and retries the
                                                            // send if that returns OK. No, or a non-OK result
                                                            // from it, aborts with UserAbort. Any other answer
                                                            // ends the loop without sending, and the job
                                                            // continues.
                                                            var AnswerDiag = MessageBox.Show(MeldungsBesitzer,
                                                                "Wollen Sie jetzt die Email-Versandeinstellungen editieren?",
                                                                "Email-Versand",
                                                                MessageBoxButtons.YesNo);
                                                            switch (AnswerDiag)
                                                            {
                                                                case DialogResult.OK:
                                                                case DialogResult.Yes:
                                                                    {
                                                                        var diagResult = CallAktuelleEigenDaten();

                                                                        if (diagResult != KitDialogResult.OK)
                                                                            throw new LL_User_Aborted_Exception("Benutzer hat Email nicht versendet!");
                                                                        break;
                                                                    }
                                                                case DialogResult.No:
                                                                    throw new LL_User_Aborted_Exception("Benutzer hat Email nicht versendet!");
                                                                default:
                                                                    SendDone = true;
                                                                    break;
                                                            }
                                                        }
                                                    }
                                                }
                                                break;
                                            case "PDF":
                                                // PDF and EXCEL output are only read back when
                                                // StoreOutput is set, as PerformVirtualPrintJob
                                                // does. A missing export file leaves Output
                                                // unchanged.
                                                if (StoreOutput)
                                                {
                                                    var pdfFile = LL.Core.LlXGetParameter(LlExtensionType.Export, "PDF",
                                                        "Export.File");
                                                    var pdfFullPath = Path.Combine(LL.Core.LlXGetParameter(LlExtensionType.Export, "PDF", "Export.Path"), pdfFile);
                                                    if (File.Exists(pdfFullPath))
                                                        Output = File.ReadAllBytes(pdfFullPath);
                                                }
                                                break;
                                            case "EXCEL":
                                                if (StoreOutput)
                                                {
                                                    // The EXCEL plugin reads its target location from
                                                    // the XLS export parameters.
                                                    var excelFile = LL.Core.LlXGetParameter(LlExtensionType.Export, "XLS", "Export.File");
                                                    var excelFullPath = Path.Combine(LL.Core.LlXGetParameter(LlExtensionType.Export, "XLS", "Export.Path"), excelFile);
                                                    if (File.Exists(excelFullPath))
                                                        Output = File.ReadAllBytes(excelFullPath);
                                                }
                                                break;
                                        }
                                    }
                                    else
                                    {
                                        // In dialog mode a preview control is attached only for
                                        // this Print call, which uses Handle as parent and the
                                        // temp session path, and LlCreateSketch follows.
                                        // PreviewControl is set back to null before the using
                                        // block disposes the control, so it never points at a
                                        // disposed control.
                                        using (var prevCtrl = new ListLabelPreviewControl())
                                        {
                                            LL.PreviewControl = prevCtrl;
                                            LL.Print(null, LL.AutoProjectType, LL.AutoDesignerFile, false, LlPrintMode.PreviewControl, LlBoxType.None, Handle, string.Empty, false, GetTempSessionPath());
                                            LL.Core.LlCreateSketch(LL.AutoProjectType, LL.AutoDesignerFile);
                                            LL.PreviewControl = null;
                                        }
                                    }
                                    // Runs after both print branches. It stores only the preview
                                    // and printer files, never the design, because
                                    // StorePrinterTempFiles passes UpdateDesign false.
                                    StorePrinterTempFiles(RaiseFileEvents);
                                }
                                catch (LL_User_Aborted_Exception)
                                {
                                    // User aborts, including those thrown from the email loop, end
                                    // the job quietly with UserAbort.
                                    return KitPrintJobResult.UserAbort;
                                }
                                catch (LL_Unknown_Exception)
                                {
                                    // LL_Unknown_Exception maps to ERROR without showing any
                                    // message.
                                    return KitPrintJobResult.ERROR;
                                }
                                catch (LL_No_Printer_Exception)
                                {
                                    // A missing printer is only reported when no printer is
                                    // installed at all, and the job then returns CANCELED. With
                                    // printers installed, the exception is rethrown to the general
                                    // handler below.
                                    if (PrinterSettings.InstalledPrinters.Count == 0)
                                    {
                                        MessageBox.Show(this,
                                            "Vorschau, Druck, PDF und Email sind nur verfügbar," + Environment.NewLine + "wenn Ihr System über mindestens einen installierten Drucker verfügt.",
                                            "Berichtsausgabe: Kein Drucker",
                                            MessageBoxButtons.OK,
                                            MessageBoxIcon.Warning);
                                    }
                                    else
                                        throw;
                                    return KitPrintJobResult.CANCELED;
                                }
                                // Dialog and preview modes report OK; every other print mode
                                // returns DONTCOPY.
                                return (int)Setup.PrintMode == (int)ELlPrintMode.PrintModeDialog ? KitPrintJobResult.OK : (Setup.PrintMode == LlPrintMode.Preview ? KitPrintJobResult.OK : KitPrintJobResult.DONTCOPY);
                                #endregion
                            }
                        }
                        catch (System.Exception e)
                        {
                            // Only exceptions from the evrilix namespaces are wrapped below. Any
                            // other exception is rethrown unchanged, except
                            // ErrorHandler.AbortException, which counts as a successful run and
                            // returns OK.
                            var t = e.GetType(); if (!t.Namespace.StartsWith("evrilix")) { if (e is ErrorHandler.AbortException) return KitPrintJobResult.OK; throw; }
                            // For LL_Expression_Exception, the message is extended by an
                            // ExpressionError header followed by each entry of ExpressionErrors on
                            // its own line.
                            string Mess;
                            if (e is LL_Expression_Exception)
                            {
                                var sb = new StringBuilder();
                                sb.AppendFormat("{1}{0}ExpressionError:{0}", Environment.NewLine, e.Message);
                                if (ExpressionErrors != null)
                                {
                                    foreach (var Exp in ExpressionErrors)
                                        sb.AppendLine(Exp);
                                }
                                Mess = sb.ToString();
                            }
                            else
                                Mess = e.Message;
                            // The wrapper text is the exception type, a new line, the message, a
                            // colon and the stack trace. For example, type T and message M give T,
                            // a line break, then M: followed by the trace. The wrapper is a plain
                            // System.Exception, so the outer handler rethrows it unchanged unless
                            // the letterhead pages are invalid.
                            throw new System.Exception(String.Format("{1}{0}{2}:{3}", Environment.NewLine, t, Mess, e.StackTrace));
                        }
                    }
                    finally
                    {
                        // A second finally is nested so that LlPrintEnd and RemoveTempFiles still
                        // run if disposing the mail message throws. LlPrintEnd is called only when
                        // _LL is not null and IsPrinting is set.
                        try
                        {
                            if (MMessage != null)
                                MMessage.Dispose();
                            MMessage = null;
                        }
                        finally
                        {
                            if (_LL != null && _LL.Core.IsPrinting)
                                _LL.Core.LlPrintEnd();
                            RemoveTempFiles(RaiseFileEvents);
                        }
                    }
                }
                else
                {
                    return KitPrintJobResult.OK;
                }
            }
            catch (System.Exception e)
            {
                // With invalid letterhead pages, every exception is swallowed. The user is told
                // that output is impossible without migration. Retry returns OK so another report
                // can be tried, and Cancel returns CANCELED.
                if (Owner != null && ((LL12PrintManager)Owner).PagesValid == false)
                    if (DialogResult.Retry == MessageBox.Show(this,
                            String.Format(
                                "Die Ausgabe mit dem gewählten Druckbericht{0}" +
                                "ist ohne Migration des Briefpapiers nicht möglich!{0}{0}" +
                                "Wollen Sie es mit einem anderen Druckbericht erneut versuchen?",
                                Environment.NewLine),
                            "Briefpapier - Fehler",
                            MessageBoxButtons.RetryCancel,
                            MessageBoxIcon.Error))
                        return KitPrintJobResult.OK;
                    else
                        return KitPrintJobResult.CANCELED;
                // Same rule as the inner handler: exceptions from outside the evrilix namespaces
                // are rethrown as they are.
                var t = e.GetType(); if (!t.Namespace.StartsWith("evrilix")) throw;
                // Same message building as the inner handler, used here for evrilix exceptions
                // raised outside the inner handler.
                string Mess;
                if (e is LL_Expression_Exception)
                {
                    var sb = new StringBuilder();
                    sb.AppendFormat("{1}{0}ExpressionError:{0}", Environment.NewLine, e.Message);
                    if (ExpressionErrors != null)
                    {
                        foreach (var Exp in ExpressionErrors)
                            sb.AppendLine(Exp);
                    }
                    Mess = sb.ToString();
                }
                else
                    Mess = e.Message;
                throw new System.Exception(String.Format("{1}{0}{2}:{3}", Environment.NewLine, t, Mess, e.StackTrace));
            }
            finally { EnsureLogFileRights.SetNeededRights(null); }
        }

        /// <summary>
        /// Creates the plugin registered under ActualEigenDatenCreationID through the local loader.
        /// If it implements IModalUIPlugin, it is wrapped in a PluginContainer for the duration of
        /// OpenModal and that result is returned. Otherwise a message is shown and ERROR is
        /// returned, which the email loop treats as an abort.
        /// </summary>
        private KitDialogResult CallAktuelleEigenDaten()
        {
            var provider = Loader.GetLocalLoader().CreatePluginInstance(ActualEigenDatenCreationID) as IModalUIPlugin;
            if (provider != null)
            using (var pc = new PluginContainer<IModalUIPlugin>((MarshalByRefObject)provider))
            {
                return pc.Plugin.OpenModal();
            }
            MessageBox.Show(this, "Bearbeitung der Eigen-Daten konnte nicht geöffnet werden!", "Eigen-Daten");
                return KitDialogResult.ERROR;
        }

        /// <summary>
        /// Locks on LL, so virtual jobs that lock on the same object run one at a time and each
        /// reads back the Output it produced. Output is cleared first. The job then runs without
        /// feedback or file events and with StoreOutput set. OutputData ends up holding the PDF or
        /// EXCEL bytes, or null for any other plugin or a missing export file.
        /// </summary>
        public KitPrintJobResult PerformVirtualPrintJob(out byte[] OutputData)
        {
            var dres = KitPrintJobResult.OK;
            lock (LL)
            {
                Output = null;
                dres = PerformPrintJobImp(null, false, true);
                OutputData = Output;
            }
            return dres;
        }

        /// <summary>
        /// Removes itself first, so it handles only the first DrawObject event after
        /// AddEmailParamsReceiver. Each header is read with LlPrintGetProjectParameter and set in
        /// its own try, so a value the call rejects skips only that field. To, CC and Bcc are added
        /// to the existing collections, while From, ReplyTo and Subject are replaced.
        /// </summary>
        private void OnceOnlyCallback_EmailParams(object sender,
                                                  DrawObjectEventArgs e)
        {
            LL.DrawObject -= OnceOnlyCallback_EmailParams;
            if (MMessage != null)
            {
                var NewMailTo = LlPrintGetProjectParameter("LL.MAIL.To", true);
                try
                {
                    MMessage.To.Add(NewMailTo);
                }
                catch { }
                var NewMailFrom = LlPrintGetProjectParameter("LL.MAIL.From", true);
                try
                {
                    MMessage.From = new MailAddress(NewMailFrom);
                }
                catch { }
                var NewMailReplyTo = LlPrintGetProjectParameter("LL.MAIL.ReplyTo", true);
                try
                {
                    MMessage.ReplyTo = new MailAddress(NewMailReplyTo);
                }
                catch { }
                var NewMailCC = LlPrintGetProjectParameter("LL.MAIL.CC", true);
                try
                {
                    MMessage.CC.Add(NewMailCC);
                }
                catch { }
                var NewMailBCC = LlPrintGetProjectParameter("LL.MAIL.BCC", true);
                try
                {
                    MMessage.Bcc.Add(NewMailBCC);
                }
                catch { }
                var NewMailSubject = LlPrintGetProjectParameter("LL.MAIL.Subject", true);
                try
                {
                    MMessage.Subject = NewMailSubject;
                }
                catch { }
            }
        }

        private void AddEmailParamsReceiver()
        {
            LL.DrawObject += OnceOnlyCallback_EmailParams;
        }

        /// <summary>
        /// Hands PerformPrintJobImp to OperationThread.PerformOperationNoWait with the given
        /// feedback and a timeout of minus one second. It returns the OperationThread without
        /// waiting for the job's result.
        /// </summary>
        public OperationThread PerformBackgroundPrintJob(OperationThread.IOperationFeedback Feedback)
        {
            return OperationThread.PerformOperationNoWait("Hintergrund Druckjob",
                                                        "Hindergrund Druckjob",
                                                        TimeSpan.FromSeconds(-1),
                                                        new PerformPrintJobHandler(PerformPrintJobImp),
                                                        Feedback);
        }

        #region Temp Files Handling
        /// <summary>
        /// Deletes the designer file, its preview and printer siblings and the Page copy in the
        /// session folder, then the output folder and the whole session folder. The sibling names
        /// replace the last character of the designer file: C:\t\R.lst gives R.lsp and R.lsv.
        /// Windows cannot delete a folder that is the process's current directory, so the current
        /// directory first moves to the parent.
        /// </summary>
        private void RemoveTempFiles(bool RaiseFileEvents)
        {
            Page = null;
            var OriginalSketch = LL.AutoDesignerFile;
            var outputFolder = GetTempOutputPath();
            var tmpFolder = GetTempSessionPath();
            if (!String.IsNullOrEmpty(OriginalSketch))
            {
                var baseSketch = OriginalSketch.Substring(0, OriginalSketch.Length - 1);
                var printerSketch = baseSketch + "p";
                var previewSketch = baseSketch + "v";
                var PageName = Path.Combine(tmpFolder, "Page" + Path.GetExtension(OriginalSketch));
                if (File.Exists(OriginalSketch))
                    File.Delete(OriginalSketch);
                if (File.Exists(previewSketch))
                    File.Delete(previewSketch);
                if (File.Exists(printerSketch))
                    File.Delete(printerSketch);
                if (File.Exists(PageName))
                    File.Delete(PageName);
            }
            if (Directory.Exists(outputFolder))          // Output löschen
                Directory.Delete(outputFolder, true);
            if (Directory.Exists(tmpFolder))                      //Session löschen
            {
                if (Environment.CurrentDirectory == tmpFolder)
                    Environment.CurrentDirectory = Path.GetDirectoryName(tmpFolder);
                Directory.Delete(tmpFolder, true);
            }
        }

        // Delegate for EventHandler that allows to store the Data sketches in a user defined way
        public event LlPrintAdapterStatic<LlPrintMode, LlProject>.StoreTempFilesEventHandler StoreTempFilesExt;
        /// <summary>
        /// Only does work when StoreTempFilesExt has subscribers. It loads whichever of the three
        /// files exist into a ReportContainer and returns the handler's answer; true makes
        /// StoreTempFiles skip its own storage. With several subscribers, the last one's return
        /// value counts. Without subscribers it returns false.
        /// </summary>
        private bool OnStoreTempFilesExt(bool IsNew, bool UpdateDesign, string DesignerFile, string PreviewFile, string PrinterFile)
        {
            if (StoreTempFilesExt != null)
            {
                // varsetup to tempClass
                var container = new ReportContainer();
                if (File.Exists(DesignerFile))
                    container.ReportFile = File.ReadAllBytes(DesignerFile);
                if (File.Exists(PreviewFile))
                    container.PreviewFile = File.ReadAllBytes(PreviewFile);
                if (File.Exists(PrinterFile))
                    container.PrinterFile = File.ReadAllBytes(PrinterFile);
                return StoreTempFilesExt(this, container);
            }
            return false;
        }

        /// <summary>
        /// Shorthand used after Design, with UpdateDesign always true.
        /// </summary>
        private bool StoreTempFiles(bool IsNew, bool RaiseFileEvents)
        {
            return StoreTempFiles(IsNew, true, RaiseFileEvents);
        }

        /// <summary>
        /// Returns false only when the designer file does not exist. With RaiseFileEvents, a
        /// StoreTempFilesExt subscriber that returns true replaces all built-in storage. A new
        /// report is added under the name from GetNewReportName, and nothing is stored when that
        /// name is empty, though the method still returns true. An existing report is looked up by
        /// Setup.ReportName in the first entry of GetReports, which therefore must not be empty.
        /// </summary>
        private bool StoreTempFiles(bool IsNew, bool UpdateDesign, bool RaiseFileEvents)
        {
            var OriginalSketch = LL.AutoDesignerFile;
            if (File.Exists(OriginalSketch))
            {
                var baseSketch = OriginalSketch.Substring(0, OriginalSketch.Length - 1);
                var printerSketch = baseSketch + "p";
                var previewSketch = baseSketch + "v";
                if (RaiseFileEvents && OnStoreTempFilesExt(IsNew, UpdateDesign, OriginalSketch, previewSketch, printerSketch))
                    return true;
                // The printer file's extension is appended to the report name before invalid path
                // characters are replaced. For example, report A with printer file R.lsp is stored
                // as A.lsp.
                var printerEx = Path.GetExtension(printerSketch);
                if (IsNew)
                {
                    var container = new ReportContainer();
                    var actualReportName = GetNewReportName();
                    if (!String.IsNullOrEmpty(actualReportName))
                    {
                        container.DisplayName = actualReportName;
                        container.ReportFile = File.ReadAllBytes(OriginalSketch);

                        if (File.Exists(previewSketch))
                            container.PreviewFile = File.ReadAllBytes(previewSketch);
                        if (File.Exists(printerSketch))
                            container.PrinterFile = File.ReadAllBytes(printerSketch);

                        AddReport(container);
                        StorePrinterTempFilesImp(printerSketch, OfficeKitHelpers.ReplaceInvalidPathCharacters(container.DisplayName + printerEx, false));
                    }
                }
                else
                {
                    var rpName = OfficeKitHelpers.ReplaceInvalidPathCharacters(Setup.ReportName + printerEx, false);
                    if (UpdateDesign)
                    {
                        var tmpContainer = GetReports()[0];
                        var container = GetReport(tmpContainer, Setup.ReportName);
                        if (container != null)
                        {
                            container.ReportFile = File.ReadAllBytes(OriginalSketch);
                            if (File.Exists(previewSketch))
                                container.PreviewFile = File.ReadAllBytes(previewSketch);
                            if (File.Exists(printerSketch))
                                container.PrinterFile = File.ReadAllBytes(printerSketch);
                            StoreReports(tmpContainer);

                            // After a design update, DeleteDefaultPrinterStorage runs for this
                            // report's printer storage name. The fresh printer file is then stored
                            // again at the end of this branch when ReportName is set.
                            DeleteDefaultPrinterStorage(printerSketch, rpName);
                        }
                    }
                    else
                    {
                        var previewInfo = new FileInfo(previewSketch);
                        // Without a design update, only the preview is saved, and only when its
                        // last write time differs from its creation time; matching times count as
                        // unchanged. A report name not found in the first container skips the
                        // save.
                        if (previewInfo.Exists && previewInfo.LastWriteTime != previewInfo.CreationTime)
                        {
                            var tmpContainer = GetReports()[0];
                            var container = GetReport(tmpContainer, Setup.ReportName);
                            if (container != null)
                            {
                                container.PreviewFile = File.ReadAllBytes(previewSketch);
                                StoreReports(tmpContainer);
                            }
                        }
                    }
                    // For existing reports, the printer file is stored only when Setup.ReportName
                    // is set, both after a design update and after a print.
                    if (!String.IsNullOrEmpty(Setup.ReportName))
                        StorePrinterTempFilesImp(printerSketch, rpName);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Called after printing with IsNew and UpdateDesign false, so the design file itself is
        /// never written back here.
        /// </summary>
        private void StorePrinterTempFiles(bool RaiseFileEvents)
        {
            StoreTempFiles(false, false, RaiseFileEvents);
        }
        #endregion
    }
}
