using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace IxvoTia.OfficeKit.ErrorHandling
{
    /// <summary>
    /// Auswahl einer gesicherten Momentaufnahme: "Wiederherstellen" (Yes) stellt sie her und
    /// bietet sie nicht mehr an, "Wiederherstellen und behalten" (OK) stellt sie her und bietet
    /// sie weiter an, "Verwerfen" (Abort) bietet sie nicht mehr an, "Abbrechen" tut nichts.
    /// </summary>
    internal sealed class WiederherstellungsAuswahl : Form
    {
        private readonly ListBox Liste;

        public WiederherstellungsAuswahl(List<WiederherstellungsInfo> Infos)
        {
            Text = "Daten wiederherstellen";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(520, 300);

            var Hinweis = new Label
            {
                Location = new Point(12, 12),
                Size = new Size(496, 34),
                Text = "Es gibt gesicherte Daten aus einer Sitzung, die mit einem Fehler endete. Welche Sicherung soll wiederhergestellt werden?",
            };
            Liste = new ListBox { Location = new Point(12, 50), Size = new Size(496, 200) };
            foreach (var Info in Infos)
                Liste.Items.Add(Info);
            if (Liste.Items.Count > 0)
                Liste.SelectedIndex = 0;

            var BtnRestore = new Button { Text = "Wiederherstellen", DialogResult = DialogResult.Yes, Location = new Point(12, 262), Size = new Size(120, 26) };
            var BtnRestoreKeep = new Button { Text = "Herstellen, behalten", DialogResult = DialogResult.OK, Location = new Point(138, 262), Size = new Size(130, 26) };
            var BtnDiscard = new Button { Text = "Verwerfen", DialogResult = DialogResult.Abort, Location = new Point(274, 262), Size = new Size(110, 26) };
            var BtnCancel = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel, Location = new Point(398, 262), Size = new Size(110, 26) };
            AcceptButton = BtnRestore;
            CancelButton = BtnCancel;

            Controls.AddRange(new Control[] { Hinweis, Liste, BtnRestore, BtnRestoreKeep, BtnDiscard, BtnCancel });
        }

        /// <summary>Die gewählte Sicherung; null ohne Auswahl.</summary>
        public WiederherstellungsInfo Selection => Liste.SelectedItem as WiederherstellungsInfo;
    }
}
