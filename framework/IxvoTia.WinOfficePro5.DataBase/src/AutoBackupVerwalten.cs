/*
 * Modal settings dialog for the daily automatic backup, with an on/off check box, a target folder
 * with a browse button, and a time-of-day picker. Callers fill Active, TargetPath and
 * ExecutionTime before showing the dialog and read them back after OK. DefaultPath offers a folder
 * to suggest when none is set yet. Toggling the check box enables or disables the folder and time
 * controls. The OK handler keeps the dialog open while the backup is active but has no folder.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Krypton.Toolkit;

namespace IxvoTia.WinOfficePro5.DataBase
{
    /// <summary>
    /// Einstellungen der automatischen Sicherung: ein- oder ausgeschaltet, Zielordner und tägliche
    /// Uhrzeit.
    /// </summary>
    internal sealed class AutoBackupVerwalten : Form
    {
        private readonly CheckBox cbActive;
        private readonly TextBox tbTargetPath;
        private readonly DateTimePicker dtpTime;

        public AutoBackupVerwalten(PluginColorStyle PCS)
        {
            Text = "Automatisches Backup";
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            // Controls are placed at fixed coordinates, so this client size has to stay in step
            // with their locations.
            ClientSize = new Size(460, 170);

            cbActive = new CheckBox { Text = "Tägliche Sicherung aller Datenbanken einschalten", Location = new Point(12, 12), AutoSize = true };
            var lblPath = new Label { Text = "Zielordner:", Location = new Point(12, 48), AutoSize = true };
            tbTargetPath = new TextBox { Location = new Point(100, 45), Width = 270 };
            var btBrowse = new Button { Text = "…", Location = new Point(376, 44), Width = 30 };
            btBrowse.Click += BtBrowse_Click;
            var lblTime = new Label { Text = "Uhrzeit:", Location = new Point(12, 84), AutoSize = true };
            dtpTime = new DateTimePicker { Location = new Point(100, 81), Width = 90, Format = DateTimePickerFormat.Custom, CustomFormat = "HH:mm", ShowUpDown = true };
            // A chained assignment gives the text box, browse button and picker the same Enabled
            // value as the check box whenever it changes.
            cbActive.CheckedChanged += (s, e) => tbTargetPath.Enabled = btBrowse.Enabled = dtpTime.Enabled = cbActive.Checked;

            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(284, 128), Width = 80 };
            var cancel = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel, Location = new Point(370, 128), Width = 80 };
            ok.Click += Ok_Click;
            AcceptButton = ok;
            CancelButton = cancel;
            // The background colour comes from the style only when one is passed; otherwise the
            // form keeps its default.
            if (PCS != null)
                BackColor = PCS.Heller;

            Controls.AddRange(new Control[] { cbActive, lblPath, tbTargetPath, btBrowse, lblTime, dtpTime, ok, cancel });
        }

        /// <summary>Vorschlag für den Zielordner, wenn noch keine Sicherung eingerichtet ist.</summary>
        public string DefaultPath
        {
            // Builds a path such as CommonApplicationData\IxvoTia\Wo5\AutoBackup; the folder is
            // not created here.
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "IxvoTia", "Wo5", "AutoBackup"); }
        }

        public bool Active
        {
            get { return cbActive.Checked; }
            // CheckedChanged fires only when the value changes. The explicit Enabled assignment
            // therefore also applies when false is set on a fresh dialog whose box is already
            // unchecked.
            set { cbActive.Checked = value; tbTargetPath.Enabled = dtpTime.Enabled = value; }
        }

        public string TargetPath
        {
            // Trimmed so that a folder made only of spaces counts as empty in Ok_Click.
            get { return tbTargetPath.Text.Trim(); }
            set { tbTargetPath.Text = value ?? string.Empty; }
        }

        /// <summary>Uhrzeit der täglichen Sicherung (das Datum ist heute).</summary>
        public DateTime ExecutionTime
        {
            // Only the time part of the picker is kept. For example, a picker showing 02:30 yields
            // today at 02:30.
            get { return DateTime.Today.Add(dtpTime.Value.TimeOfDay); }
            set { dtpTime.Value = value; }
        }

        private void BtBrowse_Click(object sender, EventArgs e)
        {
            // The browser opens at the current folder text, and the text changes only when the
            // user confirms.
            using (var dlg = new FolderBrowserDialog { Description = "Zielordner der automatischen Sicherung", SelectedPath = TargetPath })
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    TargetPath = dlg.SelectedPath;
        }

        private void Ok_Click(object sender, EventArgs e)
        {
            if (Active && string.IsNullOrEmpty(TargetPath))
            {
                MessageBox.Show(this, "Bitte geben Sie einen Zielordner an.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                // The OK button has already set DialogResult to OK. Resetting it to None stops the
                // form from closing, so the user can enter a folder.
                DialogResult = DialogResult.None;
            }
        }
    }
}
