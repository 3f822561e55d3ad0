/*
 * Runs background upkeep jobs. Initialize starts the start-up list once on a pool thread and a
 * timer that runs the daily list again and again. Each action runs in its own try/catch, so a
 * failing action is written to a log file named after its list and the next one still runs. The
 * backup check reads the write times of the config, info, error and opt-out files in a shared
 * AutoBackup-Log folder and picks at most one dialog. When the user answers No to "remind again?",
 * it writes a fresh opt-out file. Exit stops and frees the timer.
 */
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO;
using System;
using System.IO;
using System.Runtime;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Timer = System.Threading.Timer;

namespace IxvoTia.OfficeKit
{
    static class MaintenanceJobs
    {
        /// <summary>
        /// Each entry pairs a display name, used only in the error log text, with the action to
        /// run.
        /// </summary>
        static Tuple<string, Action>[] InitActions = new Tuple<string, Action>[]
        {
            new Tuple<string, Action>("AutoBackup prüfen", NotifyAutoBackupProblems)
        };

        static Tuple<string, Action>[] DailyActions = new Tuple<string, Action>[]
        {
            new Tuple<string, Action>("AutoBackup prüfen", NotifyAutoBackupProblems),
            new Tuple<string, Action>("Auf Updates prüfen", CheckForAvailableUpdates)
        };

        static Timer timer;

        internal static void Initialize(TimeSpan? intervall = null)
        {
            // Runs on a pool thread, so the caller is not blocked by message boxes. The timer is
            // set up at the same time.
            Task.Run(InitActionsExecute);
            InitTimer(intervall);
        }

        internal static void Exit()
        {
            if (timer != null)
            {
                // The field is cleared before the timer is stopped, so a second Exit finds null
                // and does nothing. A callback that is already running can still finish.
                Timer temp = timer;
                timer = null;
                temp.Change(Timeout.Infinite, Timeout.Infinite);
                temp.Dispose();
            }
        }

        static void InitTimer(TimeSpan? intervall)
        {
            // With no value the period is one day. The due time equals the period, so the first
            // daily run comes one period after start. For example, two hours gives runs at 2h, 4h
            // and so on.
            TimeSpan period = intervall ?? TimeSpan.FromDays(1);
            timer = new Timer(DailyActionsExecute, DateTime.Now, period, period);
        }

        static void InitActionsExecute()
        {
            foreach (var a in InitActions)
            {
                try
                {
                    a.Item2();
                }
                catch (Exception e)
                {
                    // {0} is a line break, {1} the action name and {2} the debug info, giving the
                    // name, a colon, a blank line and then the details.
                    string m = string.Format("Fehler bei Ausführen von Maintenance.InitAction {1}:{0}{0}{2}", Environment.NewLine, a.Item1, ErrorHandler.GetDebugInfo(e));
                    ErrorHandler.WriteMessageFileToLog("Maintenance-Init.err", m);
                }
            }
        }

        /// <summary>
        /// Runs on a timer thread. If an action, such as a dialog left open, takes longer than the
        /// period, a new callback can start while the old one is still running.
        /// </summary>
        static void DailyActionsExecute(object state)
        {
            foreach (var a in DailyActions)
            {
                try
                {
                    a.Item2();
                }
                catch (Exception e)
                {
                    string m = string.Format("Fehler bei Ausführen von Maintenance.DailyAction {1}:{0}{0}{2}", Environment.NewLine, a.Item1, ErrorHandler.GetDebugInfo(e));
                    ErrorHandler.WriteMessageFileToLog("Maintenance-Daily.err", m);
                }
            }
        }

        static void NotifyAutoBackupProblems()
        {
            string globalLogPath = Path.Combine(PrincipalAccess.GlobalSharedFileFolderPath, @"AutoBackup-Log");

            // Only execute a reminder at client logon if user opts in regularly
            bool doReminderOnLogon = true;
            bool RemindersDeactivated = false;
            // Set when the config file exists. This turns off the general logon reminder in favour
            // of the log-based checks below.
            bool checkLocalLog = false;
            string noHintsFile = Path.Combine(globalLogPath, "AutoBackupReminder.optout");
            // When the folder is missing, the code goes to the first-start branch and then to the
            // general reminder.
            if (Directory<OFAdmin>.Exists(globalLogPath))
            {
                string infoPath = Path.Combine(globalLogPath, "AutoBackup.info");
                string errPath = Path.Combine(globalLogPath, "AutoBackup.err");
                string configPath = Path.Combine(globalLogPath, "AutoBackup.ini");

                // A missing file keeps MinValue and loses every "newer than" comparison.
                // optOutTime keeps MaxValue unless the marker file exists.
                DateTime localInfo = DateTime.MinValue;
                DateTime localErr = DateTime.MinValue;
                DateTime localConfig = DateTime.MinValue;
                DateTime optOutTime = DateTime.MaxValue;

                if (File<OFAdmin>.Exists(configPath))
                {
                    checkLocalLog = true;
                    doReminderOnLogon = false;
                    localConfig = File<OFAdmin>.GetLastWriteTime(configPath);
                }

                if (File<OFAdmin>.Exists(infoPath))
                {
                    doReminderOnLogon = !checkLocalLog;
                    localInfo = File<OFAdmin>.GetLastWriteTime(infoPath);
                }

                if (File<OFAdmin>.Exists(errPath))
                {
                    doReminderOnLogon = !checkLocalLog;
                    localErr = File<OFAdmin>.GetLastWriteTime(errPath);
                }

                if (File<OFAdmin>.Exists(noHintsFile))
                {
                    optOutTime = File<OFAdmin>.GetLastWriteTime(noHintsFile);
                    // The opt-out counts only if it is at least as new as all three log files, so
                    // any later log write turns reminders back on. For example, an opt-out on day
                    // 10 and an error on day 12 give false.
                    RemindersDeactivated = optOutTime >= localInfo && optOutTime >= localErr && optOutTime >= localConfig;
                    doReminderOnLogon &= !RemindersDeactivated;
                }

                // The info file is the newest, so the last backup ran. If it is more than five
                // days old, the user is warned that backups are missing. In either case the method
                // returns, so the general reminder is skipped.
                if (localInfo > localErr && localInfo > localConfig)
                {
                    // backup was created as configured
                    if (DateTime.Now.Subtract(localInfo) > TimeSpan.FromDays(5))
                    {
                        // backup warning needed
                        if (!RemindersDeactivated || optOutTime < localInfo)
                        {
                            if (!RemindersDeactivated)
                            {
                                // True means the user answered No, so the opt-out file is written.
                                if (Notify_BackupsNotCreated(localInfo))
                                {
                                    WriteOptOut(noHintsFile);
                                }
                            }
                        }
                    }
                    return;
                }
                else if (localErr > localConfig)
                {
                    // backup action seems to have failed
                    if (DateTime.Now.Subtract(localErr) < TimeSpan.FromDays(5))
                    {
                        // failure is new to this user
                        if (!RemindersDeactivated || optOutTime < localErr)
                        {
                            if (!RemindersDeactivated)
                            {
                                // Shows the error file's text, which Notify_BackupError shortens.
                                if (Notify_BackupError(localErr, File<OFAdmin>.ReadAllText(errPath)))
                                {
                                    WriteOptOut(noHintsFile);
                                }
                            }
                            // Returns only when the error is newer than five days and reminders
                            // are on. Otherwise the code falls through to the general reminder,
                            // which doReminderOnLogon controls.
                            return;
                        }
                    }
                }
                else if (localConfig > localInfo && localConfig > localErr)
                {
                    // never backed up
                    if (DateTime.Now.Subtract(localConfig) > TimeSpan.FromDays(5))
                    {
                        if (!RemindersDeactivated || optOutTime < localConfig)
                        {
                            // The config is the newest file and more than five days old, so no
                            // backup has run. The error dialog is reused with a fixed text.
                            if (!RemindersDeactivated && Notify_BackupError(localConfig, "Backup wurde konfiguriert, aber bisher nie ausgeführt!"))
                            {
                                WriteOptOut(noHintsFile);
                            }
                        }
                    }
                }
            }
            else if (!UserManagement.FirstStartWizardExecuted)
            {
                // user never logged on before
                WriteOptOut(noHintsFile, true);
                // Writes an automatic opt-out and returns, so a user who has never logged on sees
                // no backup dialog.
                return;
            }

            // if nothing else happened, print automatic reminder
            if (doReminderOnLogon && Notify_BackupReminder())
            {
                // Reached when the folder is missing after the first-start wizard ran, or when no
                // branch above returned.
                WriteOptOut(noHintsFile);
            }
        }

        static bool Notify_BackupReminder()
        {
            DialogResult result = MessageBox.Show("Bitte richten sie ein regelmäßiges automatisches Backup ihrer Daten ein!\r\n\r\nWechseln Sie hierfür in die Mandantenverwaltung (siehe Grundeinstellungen).\r\nDort finden Sie unter Backup die Möglichkeit der Konfiguration.\r\n\r\nErneut erinnern?",
                "Automatisches Backup einrichten", MessageBoxButtons.YesNo, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
            // The dialog asks "remind again?", so No means opt out and returns true.
            return result == DialogResult.No;
        }

        private static bool Notify_BackupError(DateTime date, string content)
        {
            // Null or empty content is shown unchanged.
            if (!string.IsNullOrEmpty(content))
            {
                // shorten large logs
                using (StringReader sr = new StringReader(content))
                {
                    bool atEnd = false;
                    System.Text.StringBuilder sb = new System.Text.StringBuilder();
                    // Reads at most 80 lines and stops once 400 characters are collected, checked
                    // before each read. For example, 50-character lines stop after 8 lines, with j
                    // at 400.
                    for (int i = 0, j = 0; i < 80 && j < 400; i++)
                    {
                        string l = sr.ReadLine();
                        if (l == null)
                        {
                            atEnd = true;
                            break;
                        }
                        // Counts characters only, without line breaks.
                        j += l.Length;
                        sb.AppendLine(l);
                    }
                    // When the loop was ended by a limit rather than by the end of the text, a
                    // marker is added. The 800 cap handles long lines: one 2000-character line
                    // gives j 2000 after one read, so sb is cut to 800.
                    if (!atEnd)
                    {
                        if (sb.Length > 800) sb.Length = 800;
                        sb.Append(" [...] ");
                    }
                    content = sb.ToString();
                }
            }

            DialogResult result = MessageBox.Show(string.Format("Beim letzten Backup am {0}\r\nist ein Fehler aufgetreten.\r\n\r\nBitte überprüfen Sie die Backup-Konfiguration!\r\n\r\nFehler:\r\n{1}\r\n\r\nErneut erinnern?",
                date, content),
                "Automatisches Backup einrichten", MessageBoxButtons.YesNo, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
            // No means stop reminding, the same as in Notify_BackupReminder.
            return result == DialogResult.No;
        }

        private static bool Notify_BackupsNotCreated(DateTime date)
        {
            DialogResult result = MessageBox.Show(string.Format("Ihr letztes Backup wurde am {0}\r\nausgeführt. \r\nEinige Backups wurden offenbar nicht erstellt.\r\n\r\nBitte überprüfen Sie die Backup-Konfiguration!\r\n\r\nErneut erinnern?",
                date),
                "Automatisches Backup einrichten", MessageBoxButtons.YesNo, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
            return result == DialogResult.No;
        }

        static void WriteOptOut(string infoPath, bool automatic = false)
        {
            // deactivate reminder for current user
            string info = automatic
                ? "Automatischer OptOut durch Update bei bestehender Version am " + DateTime.Now.ToString()
                : string.Format("OptOut durch {0} am {1} auf Rechner {2}.", PrincipalAccess.CurrentIdentity.Name, DateTime.Now, Environment.MachineName);
            // The old file is deleted, so the marker is created anew. Its last-write time becomes
            // now, which is what the opt-out comparison reads.
            if (File<OFAdmin>.Exists(infoPath))
                File<OFAdmin>.Delete(infoPath);
            // The write happens inside this access-rights session, which is disposed right after.
            using (var logAccess = Helpers.FileAccessRightsSession<Helpers.AccessInfo<Helpers.AutoBackupLogRights>>.New<OFAdmin>(infoPath, true, true))
            {
                File<OFAdmin>.WriteAllText(infoPath, info);
            }
        }

        static void CheckForAvailableUpdates()
        {
        }

        static void DoScheduledJobs()
        {
        }
    }
}
