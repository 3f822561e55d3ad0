/*
 * Builds a fixed-size dialog with its input fields stacked in a fill panel between a top info
 * panel and a bottom button panel. InitializeComponent places each field through AddTextbox or
 * AddCheckBox, which share a running y offset that also sets the form's final height. After
 * layout, the constructor wires both checkboxes to SetPopEnabled and calls it once, so the enabled
 * state is right before any user click.
 */
using System.Drawing;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.Wo5.GUITools;

namespace IxvoTia.Wo5.Personen
{
    /// <summary>
    /// Dialog für den E-Mail-Zugang der eigenen Daten: Absender, SMTP-Server und, für das alte
    /// "POP before SMTP", der POP-Server. PersonEigen füllt die Felder vor und übernimmt sie nach OK.
    /// </summary>
    public sealed class Internetzugang : KryptonForm
    {
        public OKPanel PanInfo;
        public OKBorderEdge BorderTop;
        public OKPanel PanNavigation;
        public OKBorderEdge BorderBottom;
        public OKTextbox EMailAdresse;
        public OKTextbox EMailAnzeigeName;
        public OKTextbox SmtpServer;
        public OKTextbox SmtpPort;
        public OKTextbox SmtpUser;
        public OKTextbox SmtpPassword;
        public OKCheckBox SmtpSSL;
        public OKCheckBox PopBeforeSmtp;
        public OKCheckBox KontoNameGleich;
        public OKTextbox PopServer;
        public OKTextbox PopPort;
        public OKTextbox PopUser;
        public OKTextbox PopPassword;
        public OKCheckBox PopSSL;
        private OKButton BtnOk;
        private OKButton BtnCancel;
        private Panel PanFelder;

        public Internetzugang()
        {
            this.SuspendLayout();
            InitializeComponent();
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ResumeLayout(false);

            // Die POP-Felder gelten nur mit "POP before SMTP"; mit gleichem Kontonamen nimmt die
            // POP-Anmeldung Benutzer und Kennwort des SMTP-Kontos.
            PopBeforeSmtp.CheckedChanged += (sender, e) => SetPopEnabled();
            KontoNameGleich.CheckedChanged += (sender, e) => SetPopEnabled();
            SetPopEnabled();
        }

        private void SetPopEnabled()
        {
            // Turning POP before SMTP off disables every POP field, including KontoNameGleich
            // itself.
            PopServer.Enabled = PopPort.Enabled = PopSSL.Enabled = KontoNameGleich.Enabled = PopBeforeSmtp.Checked;
            // Example: with PopBeforeSmtp and KontoNameGleich both checked, PopServer stays
            // enabled but PopUser and PopPassword are disabled.
            PopUser.Enabled = PopPassword.Enabled = PopBeforeSmtp.Checked && !KontoNameGleich.Checked;
        }

        /// <summary>
        /// 10 text boxes at 28 and 4 checkboxes at 26 move y from 12 to 396, so ClientSize gets a
        /// height of 396 + 48 + 44 + 16 = 504.
        /// </summary>
        private void InitializeComponent()
        {
            PanInfo = new OKPanel { Name = "PanInfo", Dock = DockStyle.Top, Height = 48 };
            BorderTop = new OKBorderEdge { Name = "BorderTop", Dock = DockStyle.Top };
            PanNavigation = new OKPanel { Name = "PanNavigation", Dock = DockStyle.Bottom, Height = 44 };
            BorderBottom = new OKBorderEdge { Name = "BorderBottom", Dock = DockStyle.Bottom };
            PanFelder = new Panel { Name = "PanFelder", Dock = DockStyle.Fill };

            var info = new Label { Text = "E-Mail-Zugang für den Versand aus dem Programm", AutoSize = true, Location = new Point(12, 16) };
            PanInfo.Controls.Add(info);

            int y = 12;
            EMailAdresse = AddTextbox("EMailAdresse", "E-Mail-Adresse:", ref y);
            EMailAnzeigeName = AddTextbox("EMailAnzeigeName", "Anzeigename:", ref y);
            SmtpServer = AddTextbox("SmtpServer", "SMTP-Server:", ref y);
            SmtpPort = AddTextbox("SmtpPort", "SMTP-Port:", ref y);
            SmtpUser = AddTextbox("SmtpUser", "Benutzer:", ref y);
            SmtpPassword = AddTextbox("SmtpPassword", "Kennwort:", ref y);
            SmtpPassword.UseSystemPasswordChar = true;
            SmtpSSL = AddCheckBox("SmtpSSL", "SSL verwenden", ref y);
            PopBeforeSmtp = AddCheckBox("PopBeforeSmtp", "POP before SMTP", ref y);
            KontoNameGleich = AddCheckBox("KontoNameGleich", "POP-Anmeldung wie SMTP", ref y);
            PopServer = AddTextbox("PopServer", "POP-Server:", ref y);
            PopPort = AddTextbox("PopPort", "POP-Port:", ref y);
            PopUser = AddTextbox("PopUser", "POP-Benutzer:", ref y);
            PopPassword = AddTextbox("PopPassword", "POP-Kennwort:", ref y);
            PopPassword.UseSystemPasswordChar = true;
            PopSSL = AddCheckBox("PopSSL", "POP mit SSL", ref y);

            BtnOk = new OKButton { Name = "BtnOk", DialogResult = DialogResult.OK, Location = new Point(226, 8), Size = new Size(90, 28), TabIndex = 100 };
            BtnOk.Values.Text = "OK";
            BtnCancel = new OKButton { Name = "BtnCancel", DialogResult = DialogResult.Cancel, Location = new Point(322, 8), Size = new Size(90, 28), TabIndex = 101 };
            BtnCancel.Values.Text = "Abbrechen";
            PanNavigation.Controls.Add(BtnOk);
            PanNavigation.Controls.Add(BtnCancel);

            this.Controls.Add(PanFelder);
            this.Controls.Add(BorderTop);
            this.Controls.Add(PanInfo);
            this.Controls.Add(BorderBottom);
            this.Controls.Add(PanNavigation);
            this.AcceptButton = BtnOk;
            this.CancelButton = BtnCancel;
            this.ClientSize = new Size(424, y + 48 + 44 + 16);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Internetzugang";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Internetzugang";
        }

        private OKTextbox AddTextbox(string Name, string Text, ref int y)
        {
            PanFelder.Controls.Add(new Label { Text = Text, AutoSize = true, Location = new Point(12, y + 4) });
            // TabIndex is the control count after the label was added, so tab order follows
            // creation order.
            var box = new OKTextbox { Name = Name, Location = new Point(130, y), Size = new Size(280, 22), TabIndex = PanFelder.Controls.Count };
            PanFelder.Controls.Add(box);
            // A row of 28 leaves 6 pixels below the 22-pixel box.
            y += 28;
            return box;
        }

        private OKCheckBox AddCheckBox(string Name, string Text, ref int y)
        {
            var box = new OKCheckBox { Name = Name, Text = Text, AutoSize = true, Location = new Point(130, y), TabIndex = PanFelder.Controls.Count };
            PanFelder.Controls.Add(box);
            y += 26;
            return box;
        }
    }
}
