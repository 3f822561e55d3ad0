/*
 * A dialog that collects an emailed activation code and hands it to a waiting caller. A button
 * click stores the code, locks the controls and signals an event, which WaitForUserAction polls
 * for. The caller then reports its check through NotifyValidation. On success that method closes
 * the form; otherwise it unlocks the form for another try. OnClosing blocks any close until a code
 * validated or the user aborted.
 */
using IxvoTia.Wo5.GUIBase.Helpers;
using IxvoTia.Wo5.GUITools;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using System;
using System.Threading;
using System.Windows.Forms;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.RefreshLicenseData {
    public partial class EmailOptInForm : KryptonForm {
        /// <summary>
        /// Auto-reset, so each Set releases one wait and the next WaitForUserAction call blocks
        /// until the next click.
        /// </summary>
        private AutoResetEvent waitForUserAction = new AutoResetEvent(false);
        private DialogResult myDialogResult = DialogResult.None;
        /// <summary>
        /// Set only by a successful validation; OnClosing refuses to close while it is false unless
        /// the user aborted.
        /// </summary>
        private bool isValid = false;

        public EmailOptInForm() {
            InitializeComponent();
        }

        internal string OptinCode { get; private set; }
        public PluginColorStyle PCS { get; private set; }

        public EmailOptInForm(string email, PluginColorStyle PCS) : this() {
            var optinText = string.Format("Wir haben Ihnen eine E-Mail an die angegebene EMailadresse:{1}{1}{0}{1}{1}gesendet.{1}{1}Bitte tragen Sie den darin enthaltenen 'Aktivierungscode' weiter unten in das Textfeld ein und klicken danach auf die 'Bestätigen' Schaltfläche.", email, Environment.NewLine);
            tbOptInText.Text = optinText;
            // Stays disabled until tbOptInCode_TextChanged sees non-blank text.
            btOK.Enabled = false;
            this.PCS = PCS;
            CustomSettings();
            btOK.Click += BtOK_Click;
            btAbort.Click += BtAbort_Click;
        }

        private void BtAbort_Click(object sender, EventArgs e) {
            OptinCode = null;
            // Abort is set before Close so that OnClosing lets the form close.
            this.DialogResult = myDialogResult = DialogResult.Abort;
            Lock();
            waitForUserAction.Set();
            this.Close();
        }

        /// <summary>
        /// The form stays open with its controls locked until NotifyValidation reports the check of
        /// OptinCode.
        /// </summary>
        private void BtOK_Click(object sender, EventArgs e) {
            OptinCode = tbOptInCode.Text.Trim();
            myDialogResult = DialogResult.OK;
            Lock();
            waitForUserAction.Set();
        }

        private void CustomSettings() {
            StyleHelper.ActiveStyle(tbOptInCode, PCS);
            StyleHelper.WizardInfoTextStyle(tbOptInText, PCS, false);
            this.BackColor = PCS.Heller;
        }

        private void tbOptInCode_TextChanged(object sender, EventArgs e) {
            btOK.Enabled = !string.IsNullOrWhiteSpace(tbOptInCode.Text);
        }

        /// <summary>
        /// Waits in 150 ms slices so that it stops once the form is disposed. It returns true only
        /// after an OK click, and false after an abort or disposal.
        /// </summary>
        internal bool WaitForUserAction() {
            bool success = false;
            while(!success && !this.IsDisposed && !this.Disposing)
                success = waitForUserAction.WaitOne(150);
            return success && myDialogResult == DialogResult.OK;
        }

        /// <summary>
        /// Runs itself on the UI thread. A null success only shows the message and keeps the
        /// controls locked. Example: false after an OK click shows the message, resets both results
        /// to None, clears OptinCode and unlocks the form for a new code.
        /// </summary>
        internal void NotifyValidation(bool? success, string message) {
            if(this.IsDisposed || this.Disposing) return;
            if(this.InvokeRequired) {
                this.BeginInvoke(new Action(() => {
                    NotifyValidation(success, message);
                }));
                return;
            }
            // Closing needs a positive check and a pending OK; a success after abort falls to the
            // else branch.
            if(success.HasValue && success.Value && myDialogResult == DialogResult.OK) {
                tbValidierung.Text = message ?? "Erfolg!";
                isValid = true;
                this.DialogResult = myDialogResult;
                this.Close();
            } else {
                tbValidierung.Text = message ?? "";
                if(myDialogResult != DialogResult.Abort && success.HasValue) {
                    this.DialogResult = myDialogResult = DialogResult.None;
                } else if(success.HasValue) {
                    this.DialogResult = myDialogResult;
                }
                if(success.HasValue) OptinCode = null;
            }
            if(success.HasValue)
                Unlock();
        }

        private void Lock() {
            this.Cursor = Cursors.WaitCursor;
            btOK.Enabled = btAbort.Enabled = tbOptInCode.Enabled = false;
            tbValidierung.Text = "Aktivierungscode wird überprüft...";
        }

        private void Unlock() {
            if(this.IsDisposed || this.Disposing) return;
            if(this.InvokeRequired) {
                this.BeginInvoke(new Action(Unlock));
                return;
            }
            this.Cursor = Cursors.Default;
            btOK.Enabled = btAbort.Enabled = tbOptInCode.Enabled = true;
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e) {
            // With ControlBox hidden, only validation or abort lets the form close.
            e.Cancel = !isValid && this.DialogResult != DialogResult.Abort;
            base.OnClosing(e);
        }

        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
            if(disposing) {
                PCS = null;
            }
        }
    }
}
