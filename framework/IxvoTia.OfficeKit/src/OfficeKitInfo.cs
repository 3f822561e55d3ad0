using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using IxvoTia.Wo5.Constants;

namespace IxvoTia.OfficeKit
{
    /// <summary>
    /// Info-Fenster zu "Made with OfficeKit" auf dem Splash: Programm, Framework-Version und
    /// Hersteller.
    /// </summary>
    internal sealed class OfficeKitInfo : Form
    {
        public OfficeKitInfo()
        {
            Label info = new Label();
            Button ok = new Button();
            this.SuspendLayout();

            info.Dock = DockStyle.Fill;
            info.Padding = new Padding(12);
            info.TextAlign = ContentAlignment.MiddleCenter;
            // {0} is the line break, so each {0}{0} leaves an empty line between the text blocks.
            info.Text = string.Format("{1}{0}{0}Made with OfficeKit{0}Framework-Version {2}{0}{0}{3}{0}{4}",
                Environment.NewLine,
                Wo5Consts.PrgName_Full,
                Assembly.GetExecutingAssembly().GetName().Version,
                Wo5Consts.Company_Full,
                Wo5Consts.Copyright);

            ok.Dock = DockStyle.Bottom;
            ok.Text = "OK";
            ok.DialogResult = DialogResult.OK;

            // OK is both accept and cancel button, so Enter and Escape both close the dialog with
            // DialogResult.OK.
            this.AcceptButton = ok;
            this.CancelButton = ok;
            this.ClientSize = new Size(360, 200);
            // WinForms docks controls in reverse order of addition, so the bottom button gets its
            // space first and the label fills the rest.
            this.Controls.Add(info);
            this.Controls.Add(ok);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "OfficeKit";
            this.ResumeLayout(false);
        }
    }
}
