/*
 * A small always-on-top wait window for license checks. A check calls Init, from any thread and as
 * often as needed, to set the title and message and to show or hide the abort button. The button
 * is the only way for the user to close the window, and it appears only while CanAbort is true.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace IxvoTia.OfficeKit.Logon
{
    /// <summary>
    /// Warte-Fenster während einer Lizenz-Prüfung ("#Internal.LizenceFeedback"): zeigt Titel und
    /// Meldung; wenn die Prüfung es erlaubt, kann der Benutzer das Fenster schließen. Es schließt
    /// sich, wenn die Prüfung es freigibt (Dispose).
    /// </summary>
    internal sealed class WaitAbortForm : Form, PrincipalAccess.LicenseManagement.ILizenceFeedback
    {
        private readonly Label MessageLabel;
        private readonly Button AbortButton;

        public WaitAbortForm()
        {
            this.MessageLabel = new Label();
            this.AbortButton = new Button();
            this.SuspendLayout();

            this.MessageLabel.Dock = DockStyle.Fill;
            this.MessageLabel.Padding = new Padding(12);
            this.MessageLabel.TextAlign = ContentAlignment.MiddleLeft;

            this.AbortButton.Dock = DockStyle.Bottom;
            this.AbortButton.Text = "Abbrechen";
            this.AbortButton.Visible = false;
            // Clicking the button closes the form.
            this.AbortButton.Click += (sender, e) => this.Close();

            this.ClientSize = new Size(420, 140);
            this.Controls.Add(this.MessageLabel);
            this.Controls.Add(this.AbortButton);
            // Without a control box the title bar has no close button.
            this.ControlBox = false;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The first call shows the window, and later calls update the text in place.
        /// </summary>
        public void Init(string Title, string Message, bool CanAbort)
        {
            // Once the window is closed, calls are ignored, because Invoke and Show on a disposed
            // form would throw.
            if (this.IsDisposed)
                return;
            // Called from a worker thread, the call switches to the UI thread and waits there
            // until the text is set.
            if (this.InvokeRequired)
            {
                this.Invoke(new Action<string, string, bool>(Init), Title, Message, CanAbort);
                return;
            }
            this.Text = Title;
            this.MessageLabel.Text = Message;
            this.AbortButton.Visible = CanAbort;
            if (!this.Visible)
                this.Show();
            // Refresh repaints at once, so the new message is visible even while the UI thread is
            // busy with the check.
            this.Refresh();
        }
    }
}
