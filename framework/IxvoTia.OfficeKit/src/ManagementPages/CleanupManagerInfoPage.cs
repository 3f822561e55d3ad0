/*
 * Shows the plugin cleanup log as text, and has a button that unloads unused plugin domains at
 * once. After each attempt, whether it worked or not, the page rebuilds its text, so the new log
 * lines appear.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace IxvoTia.OfficeKit.ManagementPages
{
    /// <summary>
    /// Zeigt das Protokoll der Plugin-Aufräumarbeit und entlädt auf Wunsch sofort alle
    /// unbenutzten Plugin-Domains.
    /// </summary>
    internal sealed class CleanupManagerInfoPage : InfoTextPageBase
    {
        private readonly Button btnCleanup;

        public CleanupManagerInfoPage()
            : base("CleanupManager Info")
        {
            this.btnCleanup = new Button();
            this.btnCleanup.Dock = DockStyle.Top;
            this.btnCleanup.Name = "btnCleanup";
            this.btnCleanup.Text = "Unbenutzte Plugin-Bereiche jetzt entladen";
            this.btnCleanup.Click += BtnCleanup_Click;
            this.groupBox1.Controls.Add(this.btnCleanup);
        }

        /// <summary>
        /// The log entry is written before the unload, so the log records the manual start even if
        /// unloading throws.
        /// </summary>
        private void BtnCleanup_Click(object sender, EventArgs e)
        {
            try
            {
                PluginGarbageCollection.WriteLogEntry("Aufräumen von Hand gestartet");
                Managers.Components.TryUnloadAllDomains();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Aufräumen fehlgeschlagen: " + ex.Message, "CleanupManager");
            }
            // Runs after a failure too, so the page always shows the current log.
            InitPage();
        }

        protected override string BuildInfoText()
        {
            var sb = new StringBuilder();
            // The lock is held on the log list while its lines are copied, so another thread that
            // locks the same list cannot change it mid-copy.
            lock (PluginGarbageCollection.GCLog)
                foreach (string line in PluginGarbageCollection.GCLog)
                    sb.Append(line).Append(Environment.NewLine);
            return sb.ToString();
        }
    }
}
