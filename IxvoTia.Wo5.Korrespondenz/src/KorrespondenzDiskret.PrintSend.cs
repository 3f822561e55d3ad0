/*
 * Routes the correspondence form's print and send actions into the shared Print pipeline and adds
 * data specific to each document kind before a job runs. Menu items and the send button carry a
 * CallType_PrintSend in a KryptonContextMenuItem's Tag. CmdPrint_Execute reads that value,
 * requires a selected customer, and maps it to a PrintJob target, while InvokeRemotePrinting maps
 * the ConfigIdP string to a target instead. HandlePrintJob commits pending input, then
 * PerformPrintJob fills PJ.ExtraSettings according to ConfigIdF (Kurzbrief, EMail, Fax, Brief),
 * runs the base job and, on success, stores the record. OnValidateOnExit keeps the form open
 * without a customer, or with unsaved changes unless the user confirms, except in the print modes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Linq;
using System.Data;
using static IxvoTia.OfficeKit.UserAccessRights;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using static IxvoTia.OfficeKit.Plugin.SettingsManager;
using IxvoTia.Wo5.Constants;
using IxvoTia.OfficeKit.Printing;
using IxvoTia.Wo5.GUITools;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.GUIBase;
using SimmoTech.Utils.Data;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.ErrorHandling;

namespace IxvoTia.Wo5.Korrespondenz
    {
    public sealed partial class KorrespondenzDiskret : Wo5MaskOnlyInputWindow
        {
        /// <summary>
        /// Builds and runs a Card job with no menu involved; OnLoad is invoked directly so the
        /// form's load handling has run before the target is chosen.
        /// </summary>
        protected override KitPrintJobResult InvokeRemotePrinting(bool performPrint = true, Dictionary<string, object> extraParams = null)
            {
            Korrespondenz.KorrespondenzDiskret Form = this;
            OnLoad(EventArgs.Empty);

            // With a nonzero SerialCallTyp, the enum's description text is written to configIdP
            // before ConfigIdP is matched; description text that matches none of the case labels
            // below ends in Targets.None.
            if (SerialCallTyp != 0)
                {
                configIdP = EnumProperties<KorrespondenzTyp>.GetDescription(SerialCallTyp);
                }
            PrintJob.Targets target;
            switch (ConfigIdP)
                {
                case "Print":
                    target = PrintJob.Targets.Printer;
                    break;
                case "PrintAsPDF":
                    target = PrintJob.Targets.PdfExport;
                    break;
                case "PrintAsEXCEL":
                    target = PrintJob.Targets.Excel;
                    break;
                case "SendAsEMail":
                    target = PrintJob.Targets.Email;
                    break;
                case "SendAsFax":
                    target = PrintJob.Targets.Fax;
                    break;
                // An unknown or empty ConfigIdP still reaches Print, with Targets.None as the
                // target.
                default:
                    target = PrintJob.Targets.None;
                    break;
                }
            return Print(Form.PrintOwner, Form.ConfigIdF, target, PrintJob.Types.Card, performPrint);
            }

        /// <summary>
        /// The menus are rebuilt each time the button gets focus, so in default mode the checkmark
        /// always shows the currently stored default.
        /// </summary>
        private void OkButtonPrintSend_GotFocus(object sender, EventArgs e)
            {
            CreatePrintContextMenuItems();
            }

        /// <summary>
        /// Das Menü der Ausgabe-Schaltfläche (Drucken bzw. Senden, je nach Art gezeigt): die Ausgaben, die CmdPrint_Execute kennt.
        /// In den Voreinstellungen setzt ein Eintrag statt dessen die Ausgabe-Voreinstellung der Art (SetAusgabeVoreinstellungen,
        /// danach neu gebaut); die gesetzte ist angehakt. (Das Menü der Basis füllte nur die Drucken-Schaltfläche und gab aus.)
        /// </summary>
        private new void CreatePrintContextMenuItems()
            {
            // In "Grundeinstellung" mode the menu entries store a default output instead of
            // printing; Gesetzt only matters in that mode, because Checked below also requires
            // Voreinstellung.
            bool Voreinstellung = this.ConfigIdP == "Grundeinstellung";
            CallType_PrintSend Gesetzt = Voreinstellung ? GetVoreinstellungAusgabeCtype() : CallType_PrintSend.KorrespondenzDiskret_PrintDocument;
            // Both split buttons get the same five entries; clearing first keeps repeated rebuilds
            // from stacking duplicates.
            foreach (OKSplitButton Button in new[] { OkButtonPrintSplit, OkButtonSendSplit })
                {
                Button.KitContextMenuItems.Items.Clear();
                foreach (var Entry in new[] { Tuple.Create("drucken", CallType_PrintSend.KorrespondenzDiskret_PrintDocument), Tuple.Create("als PDF abspeichern", CallType_PrintSend.KorrespondenzDiskret_ExportPDF),
                    Tuple.Create("in EXCEL Datei abspeichern", CallType_PrintSend.KorrespondenzDiskret_ExportEXCEL), Tuple.Create("als Fax senden", CallType_PrintSend.KorrespondenzDiskret_PrintSendFax),
                    Tuple.Create("als EMail senden", CallType_PrintSend.KorrespondenzDiskret_PrintSendEMail) })
                    {
                    // Both possible handlers read the chosen CallType_PrintSend back from the
                    // sender's Tag, so the second tuple value decides what a click does.
                    KryptonContextMenuItem Item = CMCHelper.CreateItem(Entry.Item1, Entry.Item2, Voreinstellung ? (EventHandler)SetAusgabeVoreinstellungen : CmdPrint_Execute);
                    // Outside default mode no entry is checked; in default mode exactly the entry
                    // equal to the stored default is.
                    Item.Checked = Voreinstellung && Entry.Item2 == Gesetzt;
                    Button.KitContextMenuItems.Items.Add(Item);
                    }
                }
            }

        /// <summary>
        /// Validates customer and address, then sends through CmdPrint_Execute with a throwaway
        /// menu item whose Tag carries the call type, so sending takes the same path as a menu
        /// click.
        /// </summary>
        protected override void CmdSend_Execute(object sender, EventArgs e)
            {
            KryptonContextMenuItem KCMI = new KryptonContextMenuItem();
            // An EMail config needs an address that passes IsEmailValid; any other config only
            // needs a non-empty fax string.
            bool HasSendAdress;
            if (ConfigIdF == "EMail")
                {
                HasSendAdress = GUIHelpers.IsEmailValid(Kunde.EMail);
                }
            else
                {
                HasSendAdress = !string.IsNullOrEmpty(Kunde.Fax);
                }
            // Any PersonID below 1 blocks sending here, including the -1 that PerformPrintJob
            // treats as a foreign customer.
            if (Kunde.PersonID < 1 || !HasSendAdress)
                {
                StringBuilder SB = new StringBuilder();
                SB.Append("Damit");
                // The German article follows the config, e.g. "Damit eine <PluginTitle> gesendet
                // werden kann ..." for EMail and "Damit ein ..." otherwise.
                if (ConfigIdF == "EMail")
                    {
                    SB.Append(" eine ");
                    }
                else
                    {
                    SB.Append(" ein ");
                    }
                SB.Append(PluginTitle);
                SB.Append(" gesendet werden kann muß ein Kunde ausgewählt werden und eine");
                if (ConfigIdF == "EMail")
                    {
                    SB.Append(" gültige eMail-Adresse ");
                    }
                else
                    {
                    SB.Append(" Faxnummer ");
                    }
                SB.Append("angegeben werden.");
                System.Windows.Forms.MessageBox.Show(SB.ToString(), "Hinweis", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                // Focus goes to what is missing: the first required control when no customer is
                // chosen, otherwise the email or fax field.
                if (Kunde.PersonID < 1)
                    {
                    this.FocusFirstNeededControl(string.Empty);
                    }
                else
                    {
                    // Stays null when the field cannot take focus; then no control is focused.
                    System.Windows.Forms.Control ThisControl = null;
                    if (ConfigIdF == "EMail")
                        {
                        if (Kunde._EMail.CanFocus)
                            {
                            ThisControl = Kunde._EMail.TabControlTranslator();
                            }
                        }
                    else
                        {
                        if (Kunde._Fax.CanFocus)
                            {
                            ThisControl = Kunde._Fax.TabControlTranslator();
                            }
                        }
                    if (ThisControl != null)
                        {
                        ThisControl.Focus();
                        }
                    }
                // Nothing is printed or sent after the notice.
                return;
                }
            // Any config other than EMail is sent as a fax, matching the address check above.
            switch (ConfigIdF)
                {
                case "Fax":
                default:
                    KCMI.Tag = CallType_PrintSend.KorrespondenzDiskret_PrintSendFax;
                    break;
                case "EMail":
                    KCMI.Tag = CallType_PrintSend.KorrespondenzDiskret_PrintSendEMail;
                    break;
                }
            // The customer check in CmdPrint_Execute passes again here, since PersonID was already
            // found to be at least 1.
            CmdPrint_Execute(KCMI, EventArgs.Empty);
            }


        /// <summary>
        /// Stores the clicked call type as the default output and rebuilds the menus so the
        /// checkmark moves; a sender that is not a menu item stores PrintDocument.
        /// </summary>
        private void SetAusgabeVoreinstellungen(object sender, EventArgs e)
            {
            CallType_PrintSend cType = CallType_PrintSend.KorrespondenzDiskret_PrintDocument;
            // wir erwarten entweder kommt der Type im .Tag des Senders (KryptonContextMenuItem) oder
            // schon im cType
            if (sender is KryptonContextMenuItem)
                {
                // A Tag that is null or not a boxed CallType_PrintSend makes this unboxing throw.
                cType = (CallType_PrintSend)(((KryptonContextMenuItem)sender).Tag);
                }
            SetVoreinstellung_AusgabeCType(cType);
            CreatePrintContextMenuItems();
            }

        protected override void CmdPrint_Execute(object sender, EventArgs e)
            {
            // Plain printing is the fallback when the sender is not a menu item.
            CallType_PrintSend cType = CallType_PrintSend.KorrespondenzDiskret_PrintDocument;
            // wir erwarten entweder kommt der Type im .Tag des Senders (KryptonContextMenuItem) oder
            // schon im cType
            if (sender is KryptonContextMenuItem)
                {
                cType = (CallType_PrintSend)(((KryptonContextMenuItem)sender).Tag);
                }

            string CallType = string.Empty;
            // The verb in the notice follows the call type: PrintDocument gives "gedruckt",
            // ExportPDF "erzeugt", and every other type, including the Excel export, "gesendet".
            if (Kunde.PersonID < 1)
                {
                StringBuilder SB = new StringBuilder();
                switch (cType)
                    {
                    case CallType_PrintSend.KorrespondenzDiskret_PrintDocument:
                        CallType = "gedruckt";
                        break;
                    case CallType_PrintSend.KorrespondenzDiskret_ExportPDF:
                        CallType = "erzeugt";
                        break;
                    default:
                        CallType = "gesendet";
                        break;
                    }
                SB.Append("Damit");
                if (ConfigIdF == "EMail")
                    {
                    SB.Append(" eine ");
                    }
                else
                    {
                    SB.Append(" ein ");
                    }
                SB.Append(PluginTitle);
                SB.Append(" ");
                SB.Append(CallType);
                SB.Append(" werden kann muß ein Kunde ausgewählt werden.");
                System.Windows.Forms.MessageBox.Show(SB.ToString(), "Hinweis", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                this.FocusFirstNeededControl(string.Empty);
                return;
                }
            // Each supported call type maps one to one onto a PrintJob target, always as a Card
            // job.
            switch (cType)
                {
                case CallType_PrintSend.KorrespondenzDiskret_PrintDocument:
                    Print(PrintOwner, ConfigIdF, PrintJob.Targets.Printer, PrintJob.Types.Card);
                    break;
                case CallType_PrintSend.KorrespondenzDiskret_ExportPDF:
                    Print(PrintOwner, ConfigIdF, PrintJob.Targets.PdfExport, PrintJob.Types.Card);
                    break;
                case CallType_PrintSend.KorrespondenzDiskret_ExportEXCEL:
                    Print(PrintOwner, ConfigIdF, PrintJob.Targets.Excel, PrintJob.Types.Card);
                    break;
                case CallType_PrintSend.KorrespondenzDiskret_PrintSendFax:
                    Print(PrintOwner, ConfigIdF, PrintJob.Targets.Fax, PrintJob.Types.Card);
                    break;
                case CallType_PrintSend.KorrespondenzDiskret_PrintSendEMail:
                    Print(PrintOwner, ConfigIdF, PrintJob.Targets.Email, PrintJob.Types.Card);
                    break;
                default:
                    // Any other call type value only shows this notice and produces no output.
                    MessageBox.Show("Dieser Drucktyp wird nicht unterstützt.");
                    break;
                }
            }
        #region overrides

        /// <summary>
        /// Passes straight through to PersistedGlobalSettings.Settings, the same object
        /// PerformPrintJob hands to PersonEigenFremd.
        /// </summary>
        public SettingsDictionaryContainer GlobalSettings
            {
            get
                {
                return PersistedGlobalSettings.Settings;
                }
            set
                {
                PersistedGlobalSettings.Settings = value;
                }
            }
        /// <summary>
        /// Apart from committing pending input first, the job is left to the base implementation.
        /// </summary>
        protected override KitPrintJobResult HandlePrintJob(IPrintAdapter PA, PrintJob PJ, bool performPrint = true, PrintJob.Targets extra = PrintJob.Targets.None)
            {
            // Der Druck-Manager erhält den Datensatz als Kopie: die Eingaben stehen vorher in seiner Zeile.
            EndEditInput();
            return base.HandlePrintJob(PA, PJ, performPrint);
            }

        /// <summary>
        /// Adds extra settings to the job according to ConfigIdF, runs the base job, and performs
        /// the follow-up steps only when the result is Success.
        /// </summary>
        protected override KitPrintJobResult PerformPrintJob(IPrintAdapter PA, PrintJob PJ, FastSerializableDataSet Data)
            {
            //hier werden die nur in diesem Plugin benutzen Settings und Docvars angelegt
            this.PersonEigenFremd.AddToPrintJob(PJ, PersistedGlobalSettings.Settings);

            // Spezifische Dokvars (ugh)
            Dictionary<string, object> Style = new Dictionary<string, object>();

            KitPrintJobResult RetVal = KitPrintJobResult.None;

            // Stays null unless the Brief branch adds a temporary row; the finally block removes
            // only that row.
            DataRow DR = null;

            try
                {
                switch (configIdF)
                    {
                    // Each checkbox state becomes an Is_ flag in the dictionary passed to the job
                    // under Dokument.Spezialdaten.
                    case "Kurzbrief":
                        Style.Add("Is_Zeichnung", Zeichnung.Checked);
                        Style.Add("Is_Original", Original.Checked);
                        Style.Add("Is_Kopie", Kopie.Checked);
                        Style.Add("Is_Prospekt", Prospekt.Checked);
                        Style.Add("Is_Muster", Muster.Checked);
                        Style.Add("Is_CD", CD.Checked);
                        Style.Add("Is_AnlageExtra", AnlageExtra.Checked);
                        Style.Add("Is_Ruecksprache", Ruecksprache.Checked);
                        Style.Add("Is_Kenntnisnahme", Kenntnisnahme.Checked);
                        Style.Add("Is_Erledigung", Erledigung.Checked);
                        Style.Add("Is_Zusendung", Zusendung.Checked);
                        Style.Add("Is_Stellungnahme", Stellungnahme.Checked);
                        Style.Add("Is_Anruf", Anruf.Checked);
                        Style.Add("Is_MitBitteExtra", MitBitteExtra.Checked);

                        PJ.ExtraSettings["Dokument.Spezialdaten"] = Style;
                        break;
                    case "EMail":
                        // A customer with PersonID -1 gets the form's address written into
                        // Fremddaten; for any other customer, an address that differs from the
                        // Fremddaten value is passed as the COM.Email override. Equals compares
                        // the strings by value, and two nulls count as equal.
                        if (Kunde.PersonID == -1)
                            {
                            // der Kunde ist also 'fremd'
                            ((Dictionary<string, object>)PJ.ExtraSettings["Dokument.Fremddaten"])["Email"] = Kunde.EMail;
                            }
                        else if (!Equals(Kunde.EMail, ((Dictionary<string, object>)PJ.ExtraSettings["Dokument.Fremddaten"])["Email"]))
                            {
                            // hier ist eine Änderung in der EMail-Adresse von Kunde
                            PJ.ExtraSettings["COM.Email"] = Kunde.EMail;
                            }

                        if ((PJ.OutputTarget == PrintJob.Targets.Email) ||
                            (PJ.OutputTarget == PrintJob.Targets.EMail_PDF)
                            )
                            {
                            //ausdruck ist falsch, sonst holt später die GUI wegen einer Fehlermeldung den Focus
                            Style.Add("Is_Ausdruck", false);
                            }
                        else
                            {
                            // setzt PrintMode auf ausdruck
                            Style.Add("Is_Ausdruck", true);
                            }
                        PJ.ExtraSettings["Dokument.Spezialdaten"] = Style;
                        // A prepared attachment list from the serial call takes precedence;
                        // otherwise the list is built, and an AbortException ends the job with
                        // PrintingError before the base job runs. The finally block still runs,
                        // but DR is null in this branch.
                        if (ChangedSerialEmailAttachments != null)
                            {
                            PJ.ExtraSettings["COM.Email.Attachments"] = ChangedSerialEmailAttachments;
                            }
                        else
                            {
                            try
                                {
                                var PS = GetAttachmentDictionary();
                                PJ.ExtraSettings["COM.Email.Attachments"] = PS;

                                }
                            catch (ErrorHandler.AbortException)
                                {
                                return KitPrintJobResult.PrintingError;
                                }
                            }

                        // The same flag also suppresses the success message after the job.
                        if (IsQuietEmail)
                            {
                            PJ.ExtraSettings["Export.Quiet"] = true;
                            }
                        break;
                    case "Fax":
                        // For a known customer, a changed fax number sets COM.Fax and also updates
                        // Fremddaten; for PersonID -1 only Fremddaten is written.
                        if (Kunde.PersonID != -1)
                            {
                            if (!Equals(Kunde.Fax, ((Dictionary<string, object>)PJ.ExtraSettings["Dokument.Fremddaten"])["Fax"]))
                                {
                                // hier ist eine Änderung in der Faxnummer von Kunde
                                PJ.ExtraSettings["COM.Fax"] = Kunde.Fax;
                                ((Dictionary<string, object>)PJ.ExtraSettings["Dokument.Fremddaten"])["Fax"] = Kunde.Fax;
                                }
                            }
                        else
                            {
                            // der Kunde ist also 'fremd'
                            ((Dictionary<string, object>)PJ.ExtraSettings["Dokument.Fremddaten"])["Fax"] = Kunde.Fax;
                            }

                        break;
                    case "Brief":
                        // für das Listing des Briefes muß das Changed Created progmäßig gesetzt werden
                        DataTable TKorres = Data.Tables["TKorrespondenzZusaetze"];
                        // When no supplement row exists, a blank row linked to the KorrespondenzID
                        // of the first row in the first table is added. AcceptChanges leaves its
                        // RowState Unchanged, so it is not counted as an edit. This requires that
                        // table to hold at least one row.
                        if (TKorres.Rows.Count == 0)
                            {
                            // es wurde gerade ein nagelneuer Datensatz angelegt
                            DR = TKorres.NewRow();
                            DR["KorrespondenzID"] = Data.Tables[0].Rows[0]["KorrespondenzID"];
                            TKorres.Rows.Add(DR);
                            DR.AcceptChanges();
                            }
                        break;
                    }

                // The actual output happens in the base implementation, using the settings
                // assembled above.
                RetVal = base.PerformPrintJob(PA, PJ, Data);
                }
            finally
                {
                if (DR != null)
                    {
                    // Delete on an Unchanged row marks it Deleted, and AcceptChanges then removes
                    // it from the table, leaving the data set as it was before the job. This runs
                    // even if the base job throws.
                    DR.Delete();
                    DR.AcceptChanges();
                    }
                }

            if (RetVal == KitPrintJobResult.Success)
                {
                if (ConfigIdF == "EMail")
                    {
                    // Any successful EMail-config job sets the send date, including jobs whose
                    // target is the printer rather than Email.
                    DatumVersand.Date = DateTime.Today;
                    // es hilft nichts, das Changed zu setzen, damit es die Daten aus dem control ziehen kann
                    base.IsDirty = true;
                    if (PJ.OutputTarget == PrintJob.Targets.Email)
                        {
                        // For example, "Versand erfolgreich (14:05)"; this subtitle is only set
                        // for the Email target.
                        PluginSubTitle = "Versand erfolgreich (" + DateTime.Now.ToString("HH:mm") + ")";
                        // der Titel muß hier noch gleich geändert getzt werden da er sonst
                        // erst beim naechsten Clearcall (i.d.R Hinweis an den User des Erfolges)
                        // angezeigt wird.
                        UpdatePluginTitelValues();
                        }

                    // Hinweis bringen, wenn keine stille Email-Übergabe ausgeführt wurde.
                    if (!IsQuietEmail && PJ.OutputTarget == PrintJob.Targets.Email)
                        {
                        System.Windows.Forms.MessageBox.Show("Die EMail wurde versendet.", "office freund", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }
                    }
                // Regular use saves the data set; a serial call stores its data through its own
                // routine.
                if (SerialCallTyp == 0)
                    {
                    SaveDataSetImp();
                    }
                else
                    {
                    // sonderbehandlung der CallTypes aus dem Serienbrief: eMail, Fax
                    SerialCallStoreKorrespondenzData();
                    }
                // Only non-EMail configs write the daily print entries.
                if (ConfigIdF != "EMail")
                    {
                    // falls ein "Ausdruck" in der Baumstruktur aufgetaucht ist, jetzt den Datensatz ergänzen
                    writeTagesdruckEntriesIfNeeded();
                    }
                }
            return RetVal;
            }
        /// <summary>
        /// Does nothing if closing was already cancelled, and skips every check in the five print
        /// modes.
        /// </summary>
        protected override void OnValidateOnExit(FormClosingEventArgs e)
            {
            if (!e.Cancel)
                {
                switch (base.ConfigIdP)
                    {
                    case "Print":
                    case "PrintAsPDF":
                    case "PrintAsEXCEL":
                    case "SendAsEMail":
                    case "SendAsFax":
                        break;

                    default:
                        // nicht im Datendruck
                        StringBuilder SB = new StringBuilder();
                        // Closing with OK requires a customer, except in "Grundeinstellung" mode;
                        // without one, the close is cancelled and focus moves to the first
                        // required control.
                        if (DialogResult == DialogResult.OK)
                            {
                            if (base.ConfigIdP != "Grundeinstellung" && Kunde.PersonID < 1)
                                {
                                SB.Append("Damit");
                                if (ConfigIdF == "EMail")
                                    {
                                    SB.Append(" eine ");
                                    }
                                else
                                    {
                                    SB.Append(" ein ");
                                    }
                                SB.Append(PluginTitle);
                                SB.Append(" gespeichert werden kann muß mindestens ein Kunde ausgewählt werden.");
                                System.Windows.Forms.MessageBox.Show(SB.ToString(), "Hinweis", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                this.FocusFirstNeededControl(string.Empty);
                                e.Cancel = true;
                                return;
                                }
                            }
                        else
                            {
                            // Closing any other way with unsaved changes asks for confirmation; No
                            // is the default button, and answering No cancels the close.
                            if (base.IsDirty)
                                {
                                SB.Append("Es sind Änderungen in");
                                if (ConfigIdF == "EMail")
                                    {
                                    SB.Append(" der ");
                                    }
                                else
                                    {
                                    SB.Append(" dem ");
                                    }
                                SB.Append(PluginTitle);
                                SB.Append(" gemacht worden, die noch nicht gespeichert wurden.");
                                SB.Append(Environment.NewLine);
                                SB.Append(Environment.NewLine);
                                SB.Append("Wollen Sie wirklich abbrechen?");
                                if (System.Windows.Forms.MessageBox.Show(SB.ToString(), "Bestätigung", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
                                    {
                                    e.Cancel = true;
                                    }
                                }
                            }
                        break;
                    }
                }
            }

        #endregion overrides
        }
    }
