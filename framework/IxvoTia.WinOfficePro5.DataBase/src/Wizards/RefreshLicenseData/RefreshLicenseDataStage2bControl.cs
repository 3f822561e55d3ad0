using System;
using System.Drawing;
using System.Windows.Forms;
using IxvoTia.WinOfficePro5.DataBase.Wizards.MandantNeu;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.RefreshLicenseData
{
    /// <summary>
    /// Seite "Daten aus E-Mail übertragen": die Lizenzdaten aus der E-Mail werden in das Textfeld
    /// eingefügt. Jede Änderung geht als Befehl "webBrowser" mit dem Text an den Assistenten, der
    /// die Lizenz daraus liest; seine Meldung erscheint im Feld darunter ("webBrowserMSG").
    /// </summary>
    public class RefreshLicenseDataStage2bControl : RefreshLicenseDataStageControlBase
    {
        private readonly Label lblHinweis;
        private readonly TextBox webBrowser;
        private readonly TextBox webBrowserMSG;

        public RefreshLicenseDataStage2bControl()
        {
            SuspendLayout();
            lblHinweis = new Label
            {
                Name = "lblHinweis",
                Dock = DockStyle.Top,
                Height = 48,
                Text = "Bitte fügen Sie hier die Lizenzdaten ein, die Sie per E-Mail erhalten haben" + Environment.NewLine +
                       "(den gesamten Block zwischen Anfang und Ende der Lizenzdaten).",
            };
            webBrowser = new TextBox
            {
                Name = "webBrowser",
                Dock = DockStyle.Fill,
                Multiline = true,
                ScrollBars = ScrollBars.Vertical,
                Font = new Font(FontFamily.GenericMonospace, 8.25f),
            };
            webBrowser.TextChanged += WebBrowser_TextChanged;
            webBrowserMSG = new TextBox
            {
                Name = "webBrowserMSG",
                Dock = DockStyle.Bottom,
                Height = 60,
                Multiline = true,
                ReadOnly = true,
                BorderStyle = BorderStyle.None,
                ForeColor = Color.DarkRed,
                TabStop = false,
            };
            Controls.Add(webBrowser);
            Controls.Add(webBrowserMSG);
            Controls.Add(lblHinweis);
            Name = "RefreshLicenseDataStage2bControl";
            ResumeLayout(false);
            PerformLayout();
        }

        private void WebBrowser_TextChanged(object sender, EventArgs e)
        {
            OnCommandCalled(webBrowser, new TextChangedEventArgs(webBrowser.Text));
        }

        /// <summary>
        /// Meldungen zum Textfeld erscheinen im Feld darunter statt in einer MessageBox.
        /// </summary>
        protected override bool SetNotifyMessageFor(Control control, string MessageShort, string MessageDetailed)
        {
            if (control != webBrowser)
                return base.SetNotifyMessageFor(control, MessageShort, MessageDetailed);
            webBrowserMSG.Text = string.IsNullOrWhiteSpace(MessageShort) ? "" : MessageShort + Environment.NewLine + MessageDetailed;
            return true;
        }
    }
}
