/*
 * Shows a report e-mail for checking and sending. The constructor fills the fields from the passed
 * MailMessage (or the HTML file when it has no body) and lists the attachment dictionary's keys.
 * TrySend then writes the edited fields back into that same message, rebuilds its attachments,
 * looks up the SMTP settings for the person in ID_Person and sends on a worker task. The form
 * closes with OK only after a send succeeds. The Einstellungen and Abbrechen buttons close it
 * through their DialogResult (Retry or Cancel) and leave the follow-up to the caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.Wo5.Email;

namespace IxvoTia.Wo5.PrintManager
{
    /// <summary>
    /// Versand eines Berichts als E-Mail: Empfänger, Betreff und Text (der HTML-Export des
    /// Berichts) und die Anhänge lassen sich prüfen und ändern; gesendet wird über die
    /// SMTP-Einstellungen der eigenen Daten (EmailFacade, MailKit). Retry heißt: die
    /// Versandeinstellungen bearbeiten und erneut versuchen.
    /// </summary>
    internal sealed class EmailDialog : IxvoTia.OfficeKit.Krypton.Toolkit.KryptonForm
    {
        /// <summary>
        /// The caller's MailMessage is changed in place by TrySend, so recipients, subject, body
        /// and attachments stay on it after the dialog closes.
        /// </summary>
        readonly MailMessage Message;
        readonly SettingsManager.SettingsDictionaryContainer GlobalSettings;
        /// <summary>
        /// The caller's dictionary, not a copy: removing an entry here also removes it for the
        /// caller. Keys are the attachment file names shown in the list.
        /// </summary>
        readonly Dictionary<string, byte[]> Attachments;

        internal readonly TextBox TxtAn = new TextBox { Left = 90, Top = 12, Width = 480 };
        internal readonly TextBox TxtBetreff = new TextBox { Left = 90, Top = 42, Width = 480 };
        internal readonly TextBox TxtText = new TextBox { Left = 90, Top = 72, Width = 480, Height = 220, Multiline = true, ScrollBars = ScrollBars.Both };
        internal readonly ListBox LstAnhaenge = new ListBox { Left = 90, Top = 300, Width = 380, Height = 60 };
        internal readonly Button BtnEntfernen = new Button { Text = "Entfernen", Left = 480, Top = 300, Width = 90 };
        internal readonly Button BtnSenden = new Button { Text = "Senden", Left = 330, Top = 372 };
        /// <summary>
        /// Closes the form with Retry without sending; nothing in this class handles Retry.
        /// </summary>
        internal readonly Button BtnEinstellungen = new Button { Text = "Einstellungen", Left = 410, Top = 372, Width = 90, DialogResult = DialogResult.Retry };
        internal readonly Button BtnAbbrechen = new Button { Text = "Abbrechen", Left = 505, Top = 372, DialogResult = DialogResult.Cancel };
        internal readonly Label LblStatus = new Label { Left = 12, Top = 362, Width = 310, Height = 44 };

        public EmailDialog(MailMessage Message, string HtmlFile, SettingsManager.SettingsDictionaryContainer GlobalSettings, Dictionary<string, byte[]> Attachments, bool Preview)
        {
            this.Message = Message;
            this.GlobalSettings = GlobalSettings;
            this.Attachments = Attachments;
            Text = Preview ? "E-Mail (Vorschau)" : "E-Mail senden";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(584, 408);
            CancelButton = BtnAbbrechen;
            Controls.Add(new Label { Text = "An", Left = 12, Top = 15, Width = 70 });
            Controls.Add(new Label { Text = "Betreff", Left = 12, Top = 45, Width = 70 });
            Controls.Add(new Label { Text = "Text", Left = 12, Top = 75, Width = 70 });
            Controls.Add(new Label { Text = "Anhänge", Left = 12, Top = 303, Width = 70 });
            Controls.AddRange(new Control[] { TxtAn, TxtBetreff, TxtText, LstAnhaenge, BtnEntfernen, BtnSenden, BtnEinstellungen, BtnAbbrechen, LblStatus });

            // MailAddressCollection.ToString joins the addresses with commas, which TrySend can
            // parse again.
            TxtAn.Text = Message.To.ToString();
            TxtBetreff.Text = Message.Subject ?? string.Empty;
            // An existing body takes precedence; the HTML file is read only when Body is null, and
            // a missing file leaves the text empty.
            TxtText.Text = Message.Body ?? (File.Exists(HtmlFile) ? File.ReadAllText(HtmlFile) : string.Empty);
            LstAnhaenge.Items.AddRange(Attachments.Keys.Cast<object>().ToArray());
            // Im Vorschau-Modus wird nichts gesendet.
            BtnSenden.Enabled = !Preview;

            BtnEntfernen.Click += (s, e) =>
            {
                // Removes the entry under the same key from both the dictionary and the list, so
                // what is sent matches what is shown.
                if (LstAnhaenge.SelectedItem is string name)
                {
                    Attachments.Remove(name);
                    LstAnhaenge.Items.Remove(name);
                }
            };
            // On failure TrySend returns false and the form stays open with the reason in
            // LblStatus.
            BtnSenden.Click += (s, e) =>
            {
                if (TrySend())
                    DialogResult = DialogResult.OK;
            };
        }

        /// <summary>
        /// Sendet die Nachricht mit den Angaben des Dialogs; false (mit dem Grund in der
        /// Statuszeile), wenn Empfänger oder SMTP-Einstellungen fehlen oder der Versand scheitert.
        /// </summary>
        public bool TrySend()
        {
            try
            {
                if (string.IsNullOrWhiteSpace(TxtAn.Text))
                    throw new InvalidOperationException("Kein Empfänger angegeben.");
                Message.To.Clear();
                Message.To.Add(TxtAn.Text.Replace(';', ','));
                Message.Subject = TxtBetreff.Text;
                Message.Body = TxtText.Text;
                // The body counts as HTML when it begins with '<' after leading whitespace.
                Message.IsBodyHtml = TxtText.Text.TrimStart().StartsWith("<");
                // Cleared and rebuilt on each call, so a second attempt does not add every
                // attachment twice.
                Message.Attachments.Clear();
                foreach (var item in Attachments)
                    Message.Attachments.Add(new Attachment(new MemoryStream(item.Value), item.Key));

                // The SMTP settings are looked up by the person id from the global settings; the
                // value is unboxed to int.
                var smtp = EmailFacade.GetSmtpSettings((int)GlobalSettings[SettingsManager.GlobalSetting.ID_Person]);
                if (smtp == null)
                    throw new InvalidOperationException("Für die eigenen Daten sind keine SMTP-Einstellungen hinterlegt.");
                // A sender already set on the message is kept.
                if (Message.From == null)
                    Message.From = new MailAddress(smtp.SenderEmail, smtp.SenderInfo);
                // Außerhalb des Oberflächen-Threads: der Versand setzt nach await dort fort, wo er begann (sonst wartete
                // der Dialog auf sich selbst).
                if (!System.Threading.Tasks.Task.Run(() => EmailFacade.SendEmailWithMailKit(smtp, null, Message)).GetAwaiter().GetResult())
                    throw new InvalidOperationException("Die Verbindung zum SMTP-Server ist fehlgeschlagen.");
                LblStatus.Text = "Gesendet.";
                return true;
            }
            catch (Exception ex)
            {
                LblStatus.Text = ex.Message;
                return false;
            }
        }
    }
}
