/*
 * Shows a print setup dialog that writes the chosen output target, printer, copies and report into
 * a print adapter's setup and saves them as defaults. SetupDialogLogic is the dialog's only route
 * to the adapter. The constructor reads its values once to fill the controls, and Apply writes
 * them back when OK or Vorschau is clicked. Apply reads the current target before changing it, so
 * Save can store the defaults under both the chosen target and the target the job was requested
 * with. ShowDialogWithCallbackPrint then turns the dialog result into a print, preview or abort
 * request sent over the callback channel.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Plugin.Communication;
using IxvoTia.OfficeKit.Printing;

namespace IxvoTia.Wo5.PrintManager
{
    /// <summary>
    /// Druckeinstellungen eines Druckauftrags: Ausgabe (Drucker, Vorschau, PDF, Excel, E-Mail),
    /// Drucker, Anzahl der Exemplare und Formular (Bericht). OK speichert sie als Vorgabe für den
    /// Auftraggeber und das Ziel; der nächste Druck nutzt sie.
    /// </summary>
    internal sealed class PrintSetupDialog : IxvoTia.OfficeKit.Krypton.Toolkit.KryptonForm
    {
        /// <summary>Liest und schreibt die Einstellungen am Druckadapter.</summary>
        internal sealed class SetupDialogLogic<PrintModeType, ProjectType> : IDisposable
            where PrintModeType : struct, IComparable, IConvertible, IFormattable
            where ProjectType : struct, IComparable, IConvertible, IFormattable
        {
            /// <summary>
            /// Every member reads and writes this adapter's Setup and PrintJobInfos. Dispose sets
            /// it to null, so the logic can only be used before that.
            /// </summary>
            ILlPrintAdapter<PrintModeType, ProjectType> Adapter;

            public SetupDialogLogic(ILlPrintAdapter<PrintModeType, ProjectType> Adapter)
            {
                this.Adapter = Adapter;
            }

            /// <summary>
            /// Platz des Druckers einer Druckerdatei im Feld der Druckeinstellungen: 0 alle Seiten
            /// (Vorschau-Platz oder ausgeschaltete Vorgabe), 1 die erste Seite (Vorgabe).
            /// </summary>
            public static int PrinterIndexMap(global::evrilix.ListLabel12.LlPrinterIndex Index)
            {
                // Example: Default gives 1, and any other index gives 0.
                return Index == global::evrilix.ListLabel12.LlPrinterIndex.Default ? 1 : 0;
            }

            public PrintJob.Targets Target
            {
                // Without job info the target counts as Printer. This also makes Save stop after
                // its first save.
                get { return Adapter.PrintJobInfos == null ? PrintJob.Targets.Printer : Adapter.PrintJobInfos.OutputTarget; }
            }

            public string[] ReportNames
            {
                get
                {
                    // Skips null project entries, null report lists and null reports. Distinct
                    // compares the display names case-sensitively.
                    return Adapter.GetReports().Where(p => p != null && p.Reports != null)
                        .SelectMany(p => p.Reports).Where(r => r != null)
                        .Select(r => r.DisplayName).Distinct().ToArray();
                }
            }

            public string ReportName
            {
                get { return Adapter.Setup.ReportName; }
                set { Adapter.Setup.ReportName = value; }
            }

            public string PrinterName
            {
                // Null when the setup holds no settings, or holds an object that is not a
                // PrinterSettings.
                get { return (Adapter.Setup.PrinterSettings as PrinterSettings)?.PrinterName; }
                set
                {
                    // Ohne gewählten Drucker (keiner eingerichtet) gilt der Standarddrucker: keine eigenen Einstellungen.
                    Adapter.Setup.PrinterSettings = string.IsNullOrEmpty(value) ? null : new PrinterSettings { PrinterName = value };
                }
            }

            public int Copies
            {
                // A stored count of zero or less is reported as 1: 0 gives 1, while 3 stays 3.
                get { return Math.Max(1, Adapter.Setup.NumOfOriginalCopies); }
                set
                {
                    // Die Exemplare druckt der Adapter nach dem Auftrag (PrintJobInfos), die Einstellung bleibt als Vorgabe.
                    Adapter.Setup.NumOfOriginalCopies = value;
                    // Without job info, only the setup value changes.
                    if (Adapter.PrintJobInfos != null)
                        Adapter.PrintJobInfos.NumOfOriginalCopies = value;
                }
            }

            /// <summary>Das Ziel mit Druckart und Export, wie sie der Druckadapter auswertet.</summary>
            public void SetTarget(PrintJob.Targets Target)
            {
                var setup = Adapter.Setup;
                // Only the default branch uses the helper, to turn the engine's printer mode into
                // the adapter's PrintModeType.
                var helper = LLHelpers<PrintModeType, ProjectType>.Helper;
                switch (Target)
                {
                    // Preview and printer output clear ExportPlugin and TargetFormat, so an
                    // earlier export choice does not remain.
                    case PrintJob.Targets.Preview:
                        setup.PrintMode = setup.GetPreviewPrintMode();
                        setup.ExportPlugin = string.Empty;
                        setup.TargetFormat = string.Empty;
                        break;
                    case PrintJob.Targets.PDF:
                        setup.PrintMode = setup.GetExportPrintMode();
                        // The assignment chain sets TargetFormat first and copies the same name
                        // into ExportPlugin.
                        setup.ExportPlugin = setup.TargetFormat = "PDF";
                        break;
                    case PrintJob.Targets.Excel:
                        setup.PrintMode = setup.GetExportPrintMode();
                        setup.ExportPlugin = setup.TargetFormat = "XLS";
                        break;
                    case PrintJob.Targets.Email:
                        setup.PrintMode = setup.GetExportPrintMode();
                        setup.ExportPlugin = setup.TargetFormat = "EMAIL";
                        break;
                    case PrintJob.Targets.Fax:
                        setup.PrintMode = setup.GetExportPrintMode();
                        setup.ExportPlugin = setup.TargetFormat = "MSFAX";
                        break;
                    // Printer, and any target without its own case, ends here with direct printer
                    // output.
                    default:
                        setup.PrintMode = helper.ToPrintMode((int)global::evrilix.ListLabel12.LlPrintMode.PrintToPrinter);
                        setup.ExportPlugin = string.Empty;
                        setup.TargetFormat = string.Empty;
                        break;
                }
                // Target reads OutputTarget back, so whenever job info exists, Target returns the
                // new value after this call.
                if (Adapter.PrintJobInfos != null)
                    Adapter.PrintJobInfos.OutputTarget = Target;
            }

            /// <summary>
            /// Speichert die Einstellungen als Vorgabe des Auftraggebers für das gewählte Ziel (der Druck liest sie gleich
            /// wieder) und für das, mit dem er den Druck anforderte (so findet sein nächster Auftrag sie).
            /// </summary>
            public void Save(PrintJob.Targets RequestedTarget)
            {
                // Read before the first save, because the second save changes OutputTarget for a
                // moment.
                var chosen = Target;
                Adapter.SaveSettingsAsDefault();
                // One save is enough when there is no job info or the user kept the requested
                // target.
                if (Adapter.PrintJobInfos == null || RequestedTarget == chosen)
                    return;
                // Example: requested Printer, chosen PDF. Defaults are saved under PDF, then under
                // Printer, and OutputTarget goes back to PDF so the running job still exports PDF.
                Adapter.PrintJobInfos.OutputTarget = RequestedTarget;
                Adapter.SaveSettingsAsDefault();
                Adapter.PrintJobInfos.OutputTarget = chosen;
            }

            public void Dispose()
            {
                Adapter = null;
            }
        }

        /// <summary>
        /// Order of the Ausgabe list. A combo index maps straight into this array, so the items and
        /// the array must keep the same order. Fax has no entry here.
        /// </summary>
        static readonly PrintJob.Targets[] Targets = { PrintJob.Targets.Printer, PrintJob.Targets.Preview, PrintJob.Targets.PDF, PrintJob.Targets.Excel, PrintJob.Targets.Email };

        readonly SetupDialogLogic<global::evrilix.ListLabel12.LlPrintMode, global::evrilix.ListLabel12.LlProject> Logic;
        readonly ICallbackMessages<Tuple<PrintSetupCallbackRequest, ICallbackMessages<KitPrintJobResult>>> Message;
        /// <summary>
        /// Stays UserAborted unless the answer channel reports a job result.
        /// </summary>
        KitPrintJobResult CallbackResult = KitPrintJobResult.UserAborted;

        internal readonly ComboBox CbxZiel = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Left = 110, Top = 12, Width = 240 };
        internal readonly ComboBox CbxDrucker = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Left = 110, Top = 42, Width = 240 };
        /// <summary>
        /// Copies are limited to 1 through 99.
        /// </summary>
        internal readonly NumericUpDown NudKopien = new NumericUpDown { Left = 110, Top = 72, Width = 60, Minimum = 1, Maximum = 99 };
        /// <summary>
        /// DropDown rather than DropDownList, so a report name that is not in the list can be
        /// typed.
        /// </summary>
        internal readonly ComboBox CbxFormular = new ComboBox { DropDownStyle = ComboBoxStyle.DropDown, Left = 110, Top = 102, Width = 240 };
        /// <summary>
        /// OK and Abbrechen close the dialog through their DialogResult. Vorschau has none and sets
        /// Retry in its own click handler.
        /// </summary>
        internal readonly Button BtnOK = new Button { Text = "OK", Left = 110, Top = 140, DialogResult = DialogResult.OK };
        internal readonly Button BtnVorschau = new Button { Text = "Vorschau", Left = 190, Top = 140 };
        internal readonly Button BtnAbbrechen = new Button { Text = "Abbrechen", Left = 270, Top = 140, DialogResult = DialogResult.Cancel };

        public PrintSetupDialog(SetupDialogLogic<global::evrilix.ListLabel12.LlPrintMode, global::evrilix.ListLabel12.LlProject> Logic)
        {
            this.Logic = Logic;
            Text = "Drucken";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(370, 180);
            AcceptButton = BtnOK;
            CancelButton = BtnAbbrechen;
            Controls.Add(new Label { Text = "Ausgabe", Left = 12, Top = 15, Width = 90 });
            Controls.Add(new Label { Text = "Drucker", Left = 12, Top = 45, Width = 90 });
            Controls.Add(new Label { Text = "Exemplare", Left = 12, Top = 75, Width = 90 });
            Controls.Add(new Label { Text = "Formular", Left = 12, Top = 105, Width = 90 });
            Controls.AddRange(new Control[] { CbxZiel, CbxDrucker, NudKopien, CbxFormular, BtnOK, BtnVorschau, BtnAbbrechen });

            foreach (var target in Targets)
                CbxZiel.Items.Add(OfficeKit.Helpers.EnumProperties<PrintJob.Targets>.GetDisplay(target));
            // IndexOf returns -1 for a target that is not in the list, such as Fax, and Math.Max
            // turns that into the first entry, Printer.
            CbxZiel.SelectedIndex = Math.Max(0, Array.IndexOf(Targets, Logic.Target));
            foreach (string printer in PrinterSettings.InstalledPrinters)
                CbxDrucker.Items.Add(printer);
            // A stored printer that is not installed is replaced by the first installed one. With
            // no printers installed nothing is selected, and Apply then passes null, which removes
            // the printer settings.
            if (Logic.PrinterName != null && CbxDrucker.Items.Contains(Logic.PrinterName))
                CbxDrucker.SelectedItem = Logic.PrinterName;
            else if (CbxDrucker.Items.Count > 0)
                CbxDrucker.SelectedIndex = 0;
            // Example: a stored count of 150 shows as 99. Copies never returns less than 1, so
            // Minimum always holds.
            NudKopien.Value = Math.Min(NudKopien.Maximum, Logic.Copies);
            var reportNames = Logic.ReportNames;
            CbxFormular.Items.AddRange(reportNames.Cast<object>().ToArray());
            // Ohne gewähltes Formular gilt das erste vorhandene (sonst fragte der Druck nach einem neuen Bericht).
            CbxFormular.Text = string.IsNullOrEmpty(Logic.ReportName) ? reportNames.FirstOrDefault() ?? string.Empty : Logic.ReportName;

            // With no target selected, the output goes to the printer.
            BtnOK.Click += (s, e) => Apply(CbxZiel.SelectedIndex < 0 ? PrintJob.Targets.Printer : Targets[CbxZiel.SelectedIndex]);
            BtnVorschau.Click += (s, e) =>
            {
                // Preview is applied and saved as the chosen target whatever the Ausgabe selection
                // is. Retry then tells ShowDialogWithCallbackPrint to request a preview.
                Apply(PrintJob.Targets.Preview);
                DialogResult = DialogResult.Retry;
            };
        }

        public PrintSetupDialog(SetupDialogLogic<global::evrilix.ListLabel12.LlPrintMode, global::evrilix.ListLabel12.LlProject> Logic,
            ICallbackMessages<Tuple<PrintSetupCallbackRequest, ICallbackMessages<KitPrintJobResult>>> Message) : this(Logic)
        {
            this.Message = Message;
        }

        /// <summary>Übernimmt die Auswahl in die Einstellungen des Adapters und speichert sie als Vorgabe.</summary>
        void Apply(PrintJob.Targets Target)
        {
            // Must be read before SetTarget, which overwrites OutputTarget. Save uses it to store
            // the defaults under the requested target as well.
            var requested = Logic.Target;
            Logic.SetTarget(Target);
            Logic.PrinterName = CbxDrucker.SelectedItem as string;
            Logic.Copies = (int)NudKopien.Value;
            // An empty Formular box leaves the stored report name unchanged.
            if (!string.IsNullOrEmpty(CbxFormular.Text))
                Logic.ReportName = CbxFormular.Text;
            // Saving comes last, so the default includes the target, printer, copies and report
            // written above.
            Logic.Save(requested);
        }

        /// <summary>Zeigt den Dialog; Eingabe übernimmt, Escape bricht ab.</summary>
        public DialogResult ShowDialogWithShortCut(IWin32Window Owner)
        {
            // Lets the form see keys before the focused control. Enter and Escape act through
            // AcceptButton and CancelButton, set in the constructor.
            KeyPreview = true;
            return ShowDialog(Owner);
        }

        /// <summary>
        /// Zeigt den Dialog und lässt den Auftraggeber über den Rückkanal drucken (OK) oder die
        /// Vorschau zeigen; das Ergebnis ist das des Druckauftrags, Abbrechen gibt UserAborted.
        /// </summary>
        public KitPrintJobResult ShowDialogWithCallbackPrint(IWin32Window Owner)
        {
            var result = ShowDialogWithShortCut(Owner);
            // OK becomes Print and Retry from Vorschau becomes Preview. Any other result, such as
            // Cancel or closing the window, becomes Abort.
            PrintSetupCallbackRequest request = result == DialogResult.OK ? PrintSetupCallbackRequest.Print
                : result == DialogResult.Retry ? PrintSetupCallbackRequest.Preview : PrintSetupCallbackRequest.Abort;
            // Without a callback channel (the one-argument constructor), the result is UserAborted
            // even after OK, though Apply has already saved the settings.
            if (Message == null || request == PrintSetupCallbackRequest.Abort)
                return KitPrintJobResult.UserAborted;
            // The answer channel writes the job result into CallbackResult and is disposed once
            // SendMessage returns. Whatever CallbackResult holds at that point is returned.
            using (var answer = new CallbackMessages<KitPrintJobResult>(this, (s, m) => CallbackResult = m))
                Message.SendMessage(new Tuple<PrintSetupCallbackRequest, ICallbackMessages<KitPrintJobResult>>(request, answer));
            return CallbackResult;
        }
    }
}
