/*
 * Restore selection dialog that lists the user database, if the request has one, and each Mandant
 * as pre-checked items. Each item wraps a callback that stores its RestoreOptions back into the
 * request. On OK, unchecked items get null and checked items get options with database restore and
 * fail-all-on-database-failure, plus file restore when the check box is set. The server is the
 * program's LocalDB instance on a single-seat installation, otherwise the server recorded in the
 * backup. If both request flags then say nothing is restored, the dialog stays open.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using IxvoTia.OfficeKit.DataBase.Maintenance;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.WinOfficePro5.DataBase.BackupArchives;
using IxvoTia.WinOfficePro5.DataBase.Facades;

namespace IxvoTia.WinOfficePro5.DataBase
{
    /// <summary>
    /// Fragt vor dem Wiederherstellen einer Sicherung, was wiederhergestellt werden soll: die
    /// Benutzerdatenbank und die einzelnen Mandanten, jeweils mit Datenbank und Dateien. Mit OK
    /// erhält jeder gewählte Eintrag seine Antwort (RestoreOptions): auf einem Einzelplatz die
    /// LocalDB-Instanz des Programms, sonst der Server aus der Sicherung.
    /// </summary>
    internal sealed class BackupWiederherstellenInfo : Form
    {
        private readonly DbBackupFacade.RestoreRequest Request;
        private readonly bool IsEinzelPlatzInstallation;
        private readonly CheckedListBox clbItems;
        private readonly CheckBox cbFiles;

        public BackupWiederherstellenInfo(DbBackupFacade.RestoreRequest Request, PluginColorStyle PCS, bool IsEinzelPlatzInstallation)
        {
            this.Request = Request;
            this.IsEinzelPlatzInstallation = IsEinzelPlatzInstallation;

            Text = "Backup wiederherstellen";
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            Size = new Size(520, 420);

            var info = new Label
            {
                Dock = DockStyle.Top,
                Height = 56,
                Text = "Wählen Sie, was aus der Sicherung wiederhergestellt werden soll." + Environment.NewLine +
                       "Vorhandene Datenbanken gleichen Namens werden dabei ersetzt.",
                Padding = new Padding(8),
            };
            clbItems = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true, IntegralHeight = false };
            // The user database is listed first and starts checked. Its callback writes into
            // Request.UserDb.Answer.
            if (Request.UserDb != null)
                clbItems.Items.Add(new Entry("Benutzerdatenbank", Request.UserDb.BackupInfo, (o) => Request.UserDb.Answer = o, null, Request.UserDb.Info), true);
            // Each lambda captures its own loop variable, so each item sets the Answer of its own
            // Mandant. The caption falls back to the key when the Mandant has no display name.
            foreach (var m in Request.Mandants)
                clbItems.Items.Add(new Entry("Mandant " + (m.Info.AnzeigeName ?? m.Key), m.BackupInfo, (o) => m.Answer = o, m.Key, m.Info), true);

            cbFiles = new CheckBox { Dock = DockStyle.Bottom, Text = "Angehängte Dateien (Freigabe) ebenfalls wiederherstellen", Checked = true, Padding = new Padding(8, 0, 0, 0) };

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Padding = new Padding(8) };
            var cancel = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel, AutoSize = true };
            var ok = new Button { Text = "Wiederherstellen", DialogResult = DialogResult.OK, AutoSize = true };
            ok.Click += Ok_Click;
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            AcceptButton = ok;
            CancelButton = cancel;

            // Only the info label takes the style colour.
            if (PCS != null)
                info.BackColor = PCS.Hell;

            // The Fill list must be added first. WinForms docks from the last-added control
            // backwards, so the label takes the top, the buttons the bottom edge, the check box
            // sits above them, and the list fills the rest.
            Controls.Add(clbItems);
            Controls.Add(cbFiles);
            Controls.Add(buttons);
            Controls.Add(info);
        }

        private void Ok_Click(object sender, EventArgs e)
        {
            // These flags apply to every checked item alike, so file restore cannot be chosen per
            // item.
            var options = RestoreOptions.Opts.RestoreDataBase | RestoreOptions.Opts.FailAllIfFailedDataBase;
            if (cbFiles.Checked)
                options |= RestoreOptions.Opts.RestoreFiles;
            for (int i = 0; i < clbItems.Items.Count; i++)
            {
                var entry = (Entry)clbItems.Items[i];
                // Unchecked items get null explicitly. This also clears an answer left by an
                // earlier OK press that kept the dialog open.
                if (!clbItems.GetItemChecked(i))
                {
                    entry.SetAnswer(null);
                    continue;
                }
                string server;
                MSSqlServer.ServerType type;
                // On a single-seat installation the restore always targets the local LocalDB
                // instance, whatever server made the backup.
                if (IsEinzelPlatzInstallation)
                {
                    server = MSSqlServer.GetLocalDbInstanceServer();
                    type = MSSqlServer.ServerType.SqlServerExpressLocalDb;
                }
                else
                {
                    server = entry.Info.ServerName;
                    type = entry.Info.SqlServerType;
                }
                // For the user database MandantName is null, because its item was built without
                // one.
                entry.SetAnswer(new RestoreOptions(server, type, options, IsEinzelPlatzInstallation)
                {
                    MandantName = entry.MandantName,
                    DisplayName = entry.Info.AnzeigeName,
                });
            }
            // Checked after all answers are written. If nothing was chosen, every answer is null
            // and resetting DialogResult keeps the dialog open.
            if (Request.NoUserDbRestore && Request.NoMandantDbRestore)
            {
                MessageBox.Show(this, "Es wurde nichts zum Wiederherstellen gewählt.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                DialogResult = DialogResult.None;
            }
        }

        private sealed class Entry
        {
            public Entry(string Caption, BackupInfo Backup, Action<RestoreOptions> SetAnswer, string MandantName, DataBaseBackupTypeInfo Info)
            {
                this.Caption = Caption;
                this.Backup = Backup;
                this.SetAnswer = SetAnswer;
                this.MandantName = MandantName;
                this.Info = Info;
            }

            public string Caption { get; }
            public BackupInfo Backup { get; }
            public Action<RestoreOptions> SetAnswer { get; }
            public string MandantName { get; }
            public DataBaseBackupTypeInfo Info { get; }

            public override string ToString()
            {
                // Without backup info only the caption is shown. Otherwise the creation time uses
                // the short date and time pattern, for example "Mandant AData (gesichert am ...
                // von ...)".
                return Backup == null ? Caption : $"{Caption} (gesichert am {Backup.Creation:g} von {Backup.CreatorName})";
            }
        }
    }
}
