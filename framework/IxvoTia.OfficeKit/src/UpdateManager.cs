/*
 * Checks for, downloads and installs program updates through the Advanced Installer auto-updater,
 * and lets the user choose what happens with a found update. A public entry point builds an
 * UpdateQueryInfo and runs the check on a long-running background task. Continuations then either
 * open the updater's own dialog at once, or ask the user through feedback dialogs and carry out
 * the chosen action. The choice "install after close" queues a second check that runs after
 * logout. Every failure path stores its exception in LastException. A nested linked-list type
 * reads release notes from the updater's configuration file and turns them into text.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using AdvancedInstallerAutoUpdate;

using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.OfficeKit.Remoting.Helpers;
using ImpersonatedIO = IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO;
using IxvoTia.Wo5.Constants;

using System.Diagnostics;
using System.Windows.Forms;
using IxvoTia.OfficeKit.UpdateManagerGUI;

#endregion Using Directives


namespace IxvoTia.OfficeKit {
    /// <summary>
    /// The single instance is kept in Managers.Updates, so all callers share the same LastException
    /// and DownloadPfad.
    /// </summary>
    internal class UpdateManager : Manager {

        /// <summary>
        /// Set by every failing path: a thrown exception, a faulted task, or an error code from the
        /// updater. It is never reset on success, so it can still hold an older error.
        /// </summary>
        public System.Exception LastException { get; private set; }

        /// <summary>
        /// greifen Sie über GetInstance() auf die einzige Instanz zu!
        /// </summary>
        internal static UpdateManager GetInstance() {
            // Created lazily on first access; later calls return the stored instance.
            if (Managers.Updates == null) {
                Managers.Updates = new UpdateManager();
            }
            return Managers.Updates;
        }

        /// <summary>
        /// greifen Sie über GetInstance() auf die einzige Instanz zu!
        /// dieser Konstruktor kann nicht von extern aufgerufen werden
        /// </summary>
        private UpdateManager() {
        }

        /// <summary>
        /// Der Ordner im gemeinsamen Datenverzeichnis, in dem der Updater die Updates ablegt.
        /// </summary>
        private string DownloadPfad;

        /// <summary>
        /// Always returns true. The path is only read when UpdateQueryInfo.Create runs, so it must
        /// be set before CheckForUpdatesAsyncAndNotify or StartUpdateDialog, or those calls pass a
        /// null path.
        /// </summary>
        public bool SetDownloadPfad(string path) {
            DownloadPfad = path;
            return true;
        }

        /// <summary>
        /// Runs the whole check and notify chain, but blocks the caller until it ends. Windows
        /// messages keep being processed, so the UI stays responsive while the dialogs are shown.
        /// </summary>
        private void CheckForUpdatesAsyncAndNotifySync(UpdateQueryInfo qi, bool IsInstallAfterClose = false) {
            // Unlike the public entry points, this path tells the user with a message box instead
            // of OnInitMessage, since it runs after logout.
            if (File.Exists(ControlAutoUpdateFacade.UpdaterPath) == false) {
                MessageBox.Show("Der AutoUpdater wurde nicht gefunden.", "Prüfung auf neue Version", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Trace.TraceError("Der AutoUpdater wurde nicht gefunden. Der ermittelte Pfad ist: " + ControlAutoUpdateFacade.UpdaterPath);
                return;
            }
            using (var waiter = new System.Threading.ManualResetEvent(false)) {
                // The continuation sets the event whether the chain succeeded, faulted or was
                // cancelled, so the loop below always ends.
                CheckForUpdatesAsyncAndNotifyImp(qi, IsInstallAfterClose)
                    .ContinueWith(t => waiter.Set());
                // Waits in 100 ms slices and pumps the message queue between them, instead of
                // blocking the UI thread outright.
                while (waiter.WaitOne(100) == false) {
                    Application.DoEvents();
                }
            }
        }

        /// <summary>
        /// Returns true as soon as the check has been started, not when it succeeds. The task is
        /// not observed, so its outcome shows only through dialogs and LastException.
        /// startUpdaterIfAvailable is passed on as startInstallerDirectly.
        /// </summary>
        public bool CheckForUpdatesAsyncAndNotify(MainLicense MainLicense, bool startUpdaterIfAvailable = true) {
            if (File.Exists(ControlAutoUpdateFacade.UpdaterPath) == false) {
                OnInitMessage("Der AutoUpdater wurde nicht gefunden.");
                Trace.TraceError("Der AutoUpdater wurde nicht gefunden. Der ermittelte Pfad ist: " + ControlAutoUpdateFacade.UpdaterPath);
                return false;
            }

            // qi carries the license, the program version constant and the download folder set
            // earlier through SetDownloadPfad.
            var qi = UpdateQueryInfo.Create(MainLicense, Wo5Consts.Version_Wo5, DownloadPfad);
            CheckForUpdatesAsyncAndNotifyImp(qi, false, startUpdaterIfAvailable);
            return true;
        }

        /// <summary>
        /// Opens the updater's dialog without a check of our own first. The returned task is not
        /// awaited, so true only means the dialog was started.
        /// </summary>
        public bool StartUpdateDialog(MainLicense MainLicense) {
            if (File.Exists(ControlAutoUpdateFacade.UpdaterPath) == false) {
                OnInitMessage("Der AutoUpdater wurde nicht gefunden.");
                Trace.TraceError("Der AutoUpdater wurde nicht gefunden. Der ermittelte Pfad ist: " + ControlAutoUpdateFacade.UpdaterPath);
                return false;
            }

            var qi = UpdateQueryInfo.Create(MainLicense, Wo5Consts.Version_Wo5, DownloadPfad);
            ControlAutoUpdateFacade.StartUpdateDialog(qi, null);
            return true;
        }

        /// <summary>
        /// Starts the check on a dedicated long-running thread. Two continuation paths follow: a
        /// direct path that hands over to the updater's dialog, or a user-choice path through
        /// NotifyCheckResult and PerformRequestedAction.
        /// </summary>
        private Task<UpdateResultCode> CheckForUpdatesAsyncAndNotifyImp(UpdateQueryInfo qi, bool IsInstallAfterClose = false, bool startInstallerDirectly = false) {

            Task<UpdateResultCode> t = null;
            // CheckForUpdatesSync blocks on the updater, so LongRunning keeps it off the shared
            // thread pool workers.
            t = Task.Factory.StartNew(() => CheckForUpdatesSync(qi), System.Threading.CancellationToken.None, TaskCreationOptions.LongRunning, TaskScheduler.Default);

            // wollen wir Schnellstart ?
            if (startInstallerDirectly) {
                // dann sehen wir uns erst das Resultat vom Prüfen an ...
                return t.ContinueWith(t1 => {
                    // welches result hatten wir denn ?
                    UpdateResultCode rc = GetResultCode(t1);
                    // Only the three "update exists" codes lead on to the dialog. None, Aborted,
                    // ErrorOcurred and the rest are passed back unchanged.
                    if (rc == UpdateResultCode.DownloadedUpdateAvailable || rc == UpdateResultCode.UpdateOnServerAvailable || rc == UpdateResultCode.UpdateOnServerAvailableButNotLicensed) {
                        // Only for a first-start query. Here the license can't be checked yet, so
                        // the user must agree first; answering No ends with Aborted.
                        if ((qi is FirstStartUpdateQueryInfo) && (NotifyUpdateMayNeedNewerLicense() == false)) {
                            // wir kommen nur einmal auf diese Seite - wenn die Frage nach neuerer Software verneint wird, dann wird die prüfung nicht mehr
                            // vorgenommen.
                            return UpdateResultCode.Aborted;
                        }
                        // A pending Windows Update can block this path. NotifyWindowUpdateActive
                        // returns false when the user declines, or whenever Windows Update is
                        // busy.
                        if (NotifyWindowUpdateActive() == false)
                            return UpdateResultCode.Aborted;
                        // die Software löst einen Download aus...
                        var dialogTask = ControlAutoUpdateFacade.StartUpdateDialog(qi, null);
                        // Blocks this continuation thread until the updater's dialog has finished.
                        dialogTask.Wait();
                        ResultCode dialogResult = dialogTask.IsCompleted ? dialogTask.Result : ResultCode.ERROR_UNKNOWN;
                        // Turns the updater's ResultCode into this class's UpdateResultCode. Every
                        // code not listed, including ones added later to ResultCode, counts as OK.
                        switch (dialogResult) {
                            case ResultCode.UpdateAvailable:
                                return UpdateResultCode.UpdateOnServerAvailable;
                            case ResultCode.NoUpdatesAvailable:
                            case ResultCode.SilentCall_UpdateDisabled:
                            case ResultCode.SilentCall_CheckIntervalNotElapsed:
                                return UpdateResultCode.None;
                            case ResultCode.ERROR_ALREADY_RUNNING:
                                return UpdateResultCode.DownloadInProgress;
                            case ResultCode.JustCheck_FoundButOutsideLicense:
                                return UpdateResultCode.UpdateOnServerAvailableButNotLicensed;
                            case ResultCode.PATH_EXPAND_ERROR:
                            case ResultCode.CONFIG_FILE_NOT_FOUND:
                            case ResultCode.UNDEFINED_CONFIG_FILE_FORMAT:
                            case ResultCode.UNDEFINED_FILE_VERSION:
                            case ResultCode.UNABLE_TO_SAVE_FILE:
                            case ResultCode.INVALID_COMMAND_LINE:
                            case ResultCode.INVALID_CLIENT_CONFIG:
                            case ResultCode.INVALID_SERVER_CONFIG:
                            case ResultCode.ERROR_INVALID_UPDATE_ENTRY:
                            case ResultCode.ERROR_URL_NOT_FOUND:
                            case ResultCode.ERROR_LICENSE_CHECK_INSTALL_DENY:
                            case ResultCode.ERROR_UNKNOWN:
                                return UpdateResultCode.ErrorOcurred;
                            default:
                                return UpdateResultCode.OK;
                        }
                    } else
                        return rc;
                }, TaskScheduler.Default);
            }
            // sonst holen wir die Entscheidung vom Benutzer ...
            return t.ContinueWith(t2 => NotifyCheckResult(qi, t2, IsInstallAfterClose))
                    .ContinueWith(t3 => PerformRequestedAction(qi, t3, IsInstallAfterClose));

        }

        /// <summary>
        /// Turns the user's choice into a call to the updater. RequestedAction.ErrorOcurred and
        /// None both end up as UpdateResultCode.None here, so a failed check is not reported as an
        /// error by this step.
        /// </summary>
        private UpdateResultCode PerformRequestedAction(UpdateQueryInfo qi, Task<RequestedAction> t, bool IsInstallAfterClose) {

            switch (t.Result) {
                case RequestedAction.Download:
                    return DownloadSync(qi);
                case RequestedAction.InstallAfterClose: {
                        // In the run that follows logout, "install after close" would queue itself
                        // again without end, so it is treated as an error instead.
                        if (IsInstallAfterClose)
                            return UpdateResultCode.ErrorOcurred;
                        return RegisterInstallAfterClose(qi);
                    }
                case RequestedAction.InstallNow:
                    return InstallSync(qi);

                case RequestedAction.NotifyAfterDownload: {
                        // As with InstallAfterClose, this choice is refused in the run that
                        // follows logout.
                        if (IsInstallAfterClose)
                            return UpdateResultCode.ErrorOcurred;
                        // The download result is kept and returned after the follow-up
                        // registration.
                        UpdateResultCode rc = DownloadSync(qi);
                        RegisterNotifyAfterDownload(qi);
                        return rc;
                    }


                case RequestedAction.None:
                default:
                    break;
            }

            return UpdateResultCode.None;
        }

        /// <summary>
        /// Uses the same updater call as DownloadSync, but with false as the third argument. An
        /// exception or an error code becomes ErrorOcurred, with the cause kept in LastException.
        /// </summary>
        private UpdateResultCode InstallSync(UpdateQueryInfo qi) {
            ResultCode u;
            try {
                u = AsyncHelper.RunSync(() => ControlAutoUpdateFacade.StartUpdateSilent(qi, true, false));
            } catch (Exception e) {
                LastException = e;
                return UpdateResultCode.ErrorOcurred;
            }
            // Error codes are checked before the switch, so the switch only ever sees codes that
            // are not errors.
            if (ControlAutoUpdateFacade.IsErrorCode(u)) {
                return ReturnErrorCode(u);
            }
            switch (u) {
                // Only UpdateAvailable counts as success. Every other non-error code
                // means nothing was done.
                case ResultCode.UpdateAvailable:
                    return UpdateResultCode.OK;
            }

            return UpdateResultCode.None;
        }


        #region ... Installieren nach dem Beenden ...
        /// <summary>
        /// Registiert Office Kit für das Prüfen nach dem Beenden (InstallAfterClose)
        /// 
        /// die entsprechende Aktion wird nach dem Logout aufgerufen
        /// </summary>
        private UpdateResultCode RegisterInstallAfterClose(UpdateQueryInfo qi) {
            // Queues InstallAfterClose with qi as its argument, to run after logout. This method
            // returns at once without waiting for it.
            Managers.AppendTaskAfterLogout(new ParameterizedThreadStart(InstallAfterClose), qi);
            // Nothing has been installed yet, so None is reported instead of OK.
            return UpdateResultCode.None;
        }


        /// <summary>
        /// Runs after logout. It repeats the check synchronously with IsInstallAfterClose set, so
        /// the dialogs no longer offer "remind after close". The default startInstallerDirectly of
        /// false sends it down the user-choice path.
        /// </summary>
        private void InstallAfterClose(object obj) {
            UpdateQueryInfo qi = obj as UpdateQueryInfo;
            if (qi == null)
                return;
            CheckForUpdatesAsyncAndNotifySync(qi, true);
        }
        #endregion



        private void RegisterNotifyAfterDownload(UpdateQueryInfo qi) {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Same handling as InstallSync, except that a success from the updater is reported as
        /// DownloadInProgress instead of OK.
        /// </summary>
        private UpdateResultCode DownloadSync(UpdateQueryInfo qi) {
            ResultCode u;
            try {
                u = AsyncHelper.RunSync(() => ControlAutoUpdateFacade.StartUpdateSilent(qi, true, true));
            } catch (Exception e) {
                LastException = e;
                return UpdateResultCode.ErrorOcurred;
            }
            if (ControlAutoUpdateFacade.IsErrorCode(u)) {
                return ReturnErrorCode(u);
            }
            switch (u) {
                case ResultCode.UpdateAvailable:
                    return UpdateResultCode.DownloadInProgress;
            }

            return UpdateResultCode.None;
        }

        /// <summary>
        /// Reads a result only from a task that ran to completion. A cancelled or faulted task
        /// gives ErrorOcurred, and a faulted task's AggregateException is kept in LastException.
        /// </summary>
        private UpdateResultCode GetResultCode(Task<UpdateResultCode> t) {
            if (t.IsCompleted == true && t.IsCanceled == false && t.IsFaulted == false) {
                return t.Result;
            } else {
                if (t.Exception != null)
                    LastException = t.Exception;
            }
            return UpdateResultCode.ErrorOcurred;
        }

        /// <summary>
        /// Maps the check result to a dialog that fits the situation. Errors and failed tasks
        /// become RequestedAction.ErrorOcurred, while None, Aborted and unknown codes need no
        /// question and give None.
        /// </summary>
        private RequestedAction NotifyCheckResult(UpdateQueryInfo qi, Task<UpdateResultCode> t, bool IsInstallAfterClose) {
            if (t.IsCompleted == true && t.IsCanceled == false && t.IsFaulted == false) {
                switch (t.Result) {
                    case UpdateResultCode.DownloadedUpdateAvailable:
                        return Ask4Action_DownloadedUpdate(IsInstallAfterClose);
                    case UpdateResultCode.UpdateOnServerAvailable:
                        return Ask4Action_UpdateOnServer(IsInstallAfterClose);
                    case UpdateResultCode.UpdateOnServerAvailableButNotLicensed:
                        return Ask4Action_UnlicensedUpdateOnServer(IsInstallAfterClose);
                    case UpdateResultCode.ErrorOcurred:
                        return RequestedAction.ErrorOcurred;
                    case UpdateResultCode.None:
                    case UpdateResultCode.Aborted:
                    default:
                        return RequestedAction.None;
                }
            } else {
                if (t.Exception != null)
                    LastException = t.Exception;
            }
            return RequestedAction.ErrorOcurred;
        }


        /// <summary>
        /// Button2 (No) is the default, so pressing Enter declines. Only an explicit Yes returns
        /// true.
        /// </summary>
        private bool NotifyUpdateMayNeedNewerLicense() {
            return (DialogResult.Yes == MessageBox.Show("Eine neue Version von office freund ist verfügbar." + Environment.NewLine + Environment.NewLine
                + "Es konnte jedoch nicht geprüft werden, ob Sie für die aktuellste Version eine gültige Lizenz besitzen." + Environment.NewLine + Environment.NewLine
                + "Sie bekommen das Update auch noch zu einem späteren Zeitpunkt angeboten." + Environment.NewLine
                + "Dann liegen Ihre Lizenzinformationen vor und eine Überprüfung ist möglich." + Environment.NewLine + Environment.NewLine
                + "Jetzt ist ein Update nur notwendig, wenn Sie die letzten Verbesserungen der Ersteinrichtung benötigen." + Environment.NewLine + Environment.NewLine
                + "Wollen Sie jetzt die Verbesserungen ansehen und ein Update auswählen?", "office freund: Update verfügbar",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2));
        }


        private bool NotifyWindowUpdateActive() {

            // isBusy means an update is running or a reboot is pending. hasIssues also counts
            // important updates that are not yet installed.
            bool isBusy = wuapi.WindowsUpdateCheck.IsBusy() || wuapi.WindowsUpdateCheck.RebootRequired();
            bool hasIssues = isBusy || wuapi.WindowsUpdateCheck.HasImportant();
            string txt = wuapi.WindowsUpdateCheck.GetInfo();
            // When Windows Update has no issues, the box is skipped and the update may go ahead.
            if (hasIssues) {
                // When busy, only an OK button is shown. OK never equals Yes, so the result is
                // false and the update is blocked. With only important updates pending, the user
                // can still choose Yes to go ahead.
                return (DialogResult.Yes == MessageBox.Show("Eine neue Version von office freund ist verfügbar." + Environment.NewLine + Environment.NewLine
                    + "Bitte kümmern Sie sich jedoch zuvor um Windows-Update:" + Environment.NewLine + Environment.NewLine
                    + txt
                    + (isBusy ? "" : Environment.NewLine + Environment.NewLine + "Dennoch jetzt Update für office freund durchführen?"), "office freund: Update verfügbar",
                    (isBusy == true) ? MessageBoxButtons.OK : MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question, MessageBoxDefaultButton.Button2));
            }
            return true;
        }


        /// <summary>
        /// The explanation text names the shop address from Wo5Consts.Web_Shop. InstallNow is
        /// passed separately as the main action; the list holds the other choices.
        /// </summary>
        private RequestedAction Ask4Action_UnlicensedUpdateOnServer(bool IsInstallAfterClose) {
            var sb = new StringBuilder()
                .AppendLine("Für das Update benötigen Sie eine aktuelle Lizenz.")
                .AppendLine("Sie können das Update zwar installieren, jedoch nicht ohne neue Lizenz nutzen.")
                .AppendLine().AppendLine("Eine neue Liezenz erhalten Sie hier:").AppendLine(Wo5Consts.Web_Shop);

            bool isDisposed = false;


            var lst = new List<UpdateAction>();
            // In the run after logout, the "remind after close" choice is left out;
            // PerformRequestedAction would refuse it anyway.
            if (IsInstallAfterClose == false)
                lst.Add(new UpdateAction(RequestedAction.InstallAfterClose, "Nach Beenden erinnern", "Sie werden an die Installation erinnert, wenn Sie office freund beenden."));
            lst.Add(new UpdateAction(RequestedAction.None, "Jetzt ignorieren", "Sie werden beim nächsten Programmstart erneut erinnert."));
            using (var f = new UpdaterFeedbackGUI("Neue Version verfügbar, neue Lizenz nötig", sb.ToString(), isDisposed,
                new UpdateAction(RequestedAction.InstallNow, "Laden und installiern", "Um jetzt zu laden und zu installieren, klicken Sie hier. Beenden Sie dann ihre Arbeit in office freund und schließen Sie das Programm."),
                lst.ToArray())) {
                // The choice is read while the dialog still exists, and the using block disposes
                // it afterwards.
                return f.ShowDialogAndGetAction();
            }
        }


        /// <summary>
        /// Same layout as the unlicensed dialog, with an empty message text and an extra choice to
        /// download only.
        /// </summary>
        private RequestedAction Ask4Action_UpdateOnServer(bool IsInstallAfterClose) {
            var sb = new StringBuilder();

            bool isDisposed = false;
            var lst = new List<UpdateAction>();
            if (IsInstallAfterClose == false)
                lst.Add(new UpdateAction(RequestedAction.InstallAfterClose, "Nach Beenden erinnern", "Sie werden an die Installation erinnert, wenn Sie office freund beenden."));
            lst.Add(new UpdateAction(RequestedAction.Download, "Nur Laden", "Laden Sie die Installation im Hintergrund. Die Installation kann später erfolgen."));
            lst.Add(new UpdateAction(RequestedAction.None, "Jetzt ignorieren", "Sie werden beim nächsten Programmstart erneut erinnert."));
            using (var f = new UpdaterFeedbackGUI("Eine neue Version steht zum Download bereit", sb.ToString(), isDisposed,
                new UpdateAction(RequestedAction.InstallNow, "Laden und installiern", "Um jetzt zu laden und zu installieren, klicken Sie hier. Beenden Sie dann ihre Arbeit in office freund und schließen Sie das Programm."),
                lst.ToArray())) {
                return f.ShowDialogAndGetAction();
            }
        }


        /// <summary>
        /// The update has already been downloaded, so no download-only choice is offered, and the
        /// main action installs at once.
        /// </summary>
        private RequestedAction Ask4Action_DownloadedUpdate(bool IsInstallAfterClose) {
            var sb = new StringBuilder();

            bool isDisposed = false;
            var lst = new List<UpdateAction>();
            if (IsInstallAfterClose == false)
                lst.Add(new UpdateAction(RequestedAction.InstallAfterClose, "Nach Beenden erinnern", "Sie werden an die Installation erinnert, wenn Sie office freund beenden."));
            lst.Add(new UpdateAction(RequestedAction.None, "Jetzt ignorieren", "Sie werden beim nächsten Programmstart erneut erinnert."));
            using (var f = new UpdaterFeedbackGUI("Neue Version bereit zur Installation", sb.ToString(), isDisposed,
                new UpdateAction(RequestedAction.InstallNow, "Jetzt installieren", "Um jetzt zu installieren, klicken Sie hier. Beenden Sie dann ihre Arbeit in office freund und schließen Sie das Programm."),
                lst.ToArray())) {
                return f.ShowDialogAndGetAction();
            }
        }


        /// <summary>
        /// The plain check that runs on the background thread. UpdateAvailable and
        /// JustCheck_FoundButOutsideLicense are the only codes that report an update; every other
        /// code that is not an error gives None.
        /// </summary>
        private UpdateResultCode CheckForUpdatesSync(UpdateQueryInfo qi) {
            ResultCode u;
            try {
                u = AsyncHelper.RunSync(() => ControlAutoUpdateFacade.CheckForUpdates(qi));
            } catch (Exception e) {
                LastException = e;
                return UpdateResultCode.ErrorOcurred;
            }
            if (ControlAutoUpdateFacade.IsErrorCode(u)) {
                return ReturnErrorCode(u);
            }
            switch (u) {
                case ResultCode.UpdateAvailable:
                    return UpdateResultCode.UpdateOnServerAvailable;
                case ResultCode.JustCheck_FoundButOutsideLicense:
                    return UpdateResultCode.UpdateOnServerAvailableButNotLicensed;
            }
            return UpdateResultCode.None;
        }

        /// <summary>
        /// Stores the exception derived from the updater's code, so the caller only needs to return
        /// ErrorOcurred.
        /// </summary>
        private UpdateResultCode ReturnErrorCode(ResultCode result) {
            var ex = result.GetException();
            LastException = ex;
            return UpdateResultCode.ErrorOcurred;
        }

        /// <summary>
        /// One release-notes section of the update configuration, linked to its neighbours through
        /// prev and next. GetUpdateInfos sets the links in descending section-key order, so each
        /// text method collects this entry and all entries after it.
        /// </summary>
        public sealed class InfoItem {
            public bool IsFirst => prev == null;
            public bool IsLast => next == null;
            /// <summary>
            /// A release counts as covered when its date is on or before the license's end date.
            /// Equal dates count as inside.
            /// </summary>
            public bool IsInsideLicense(DateTime ValidUntilDate) {
                return releasedate <= ValidUntilDate;
            }
            public bool IsFirstInsideLicense(DateTime ValidUntilDate) {
                // True for the entry where the chain enters the license range, meaning the
                // previous entry is missing or outside it.
                return IsInsideLicense(ValidUntilDate) && (prev == null || prev.IsInsideLicense(ValidUntilDate) == false);
            }
            /// <summary>
            /// Builds the description followed by three headed sections. Each section walks the
            /// chain from this entry to the end.
            /// </summary>
            public string GetAllText() {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine(this.description).AppendLine().AppendLine("Neue Features:").AppendLine();
                this.GetFeatures(sb).AppendLine().AppendLine("Verbesserungen:").AppendLine();
                this.GetEnhancements(sb).AppendLine().AppendLine("Behobene Fehler:").AppendLine();
                return this.GetBugFixes(sb).ToString();
            }

            /// <summary>
            /// Writes this entry's name and its "- " lines, then recurses into next. Example: for a
            /// chain A→B, the result is A's name, A's features, B's name, B's features.
            /// </summary>
            public StringBuilder GetFeatures(StringBuilder sb) {
                sb.AppendLine(this.name);
                foreach (var item in this.features) {
                    sb.Append("- ").AppendLine(item);
                }
                if (next != null)
                    next.GetFeatures(sb);
                return sb;
            }
            public StringBuilder GetBugFixes(StringBuilder sb) {
                sb.AppendLine(this.name);
                foreach (var item in this.bugfixes) {
                    sb.Append("- ").AppendLine(item);
                }
                if (next != null)
                    next.GetBugFixes(sb);
                return sb;
            }
            public StringBuilder GetEnhancements(StringBuilder sb) {
                sb.AppendLine(this.name);
                foreach (var item in this.enhancements) {
                    sb.Append("- ").AppendLine(item);
                }
                if (next != null)
                    next.GetEnhancements(sb);
                return sb;
            }

            internal string key;
            internal string name;
            internal DateTime releasedate;
            internal string description;
            internal IEnumerable<string> features;
            internal IEnumerable<string> bugfixes;
            internal IEnumerable<string> enhancements;
            /// <summary>
            /// next and prev are set only by GetUpdateInfos; entries built elsewhere stay unlinked,
            /// so IsFirst and IsLast are both true for them.
            /// </summary>
            internal InfoItem next;
            internal InfoItem prev;
        }

        /// <summary>
        /// Looks for the release-notes file in the updater's download folder and keeps only
        /// releases newer than Wo5Consts.Version_ReleaseDate.
        /// </summary>
        private InfoItem[] GetUpdateInfos() {
            var path = System.IO.Path.Combine(AdvancedInstallerAutoUpdate.ControlAutoUpdateFacade.UpdaterDownloads, "officefreundupdateconfiguration.aiu");
            var lic = PrincipalAccess.GetCopyOfMainLicense();
            DateTime ValidUntilDate = lic == null ? DateTime.MinValue : ((Logon.License)lic).ValidUntil;
            return GetUpdateInfos(path, Wo5Consts.Version_ReleaseDate);
        }
        /// <summary>
        /// Returns an empty array, not null, when the file does not exist.
        /// </summary>
        private InfoItem[] GetUpdateInfos(string path, DateTime ReleaseDate) {
            if (File.Exists(path) == true) {
                var ini = new IniFile_InMemory<ImpersonatedIO.NoImpersonation>(path, false, true, false);
                InfoItem helper = null;
                // Skips the "general" section in any letter case, then sorts the other sections by
                // descending key.
                return ((IniFile_InMemory)ini).Enumerate()
                    .Where(a => a.Key.ToLower().Equals("general") == false)
                    .OrderByDescending(a => a.Key)
                    .Select(a => new { Key = a.Key, values = a.Value.Select(b => new KeyValuePair<string, string>(b.Key.ToLower(), b.Value)) })
                    .Select(a => new InfoItem() {
                        key = a.Key,
                        name = a.values.Where(b => b.Key == "name").Select(b => b.Value).FirstOrDefault(),
                        releasedate = a.values.Where(b => b.Key == "releasedate").Select(b => DateTime.Parse(b.Value)).FirstOrDefault(),
                        description = a.values.Where(b => b.Key == "description").Select(b => b.Value).FirstOrDefault(),
                        features = a.values.Where(b => b.Key.StartsWith("feature")).Select(b => b.Value),
                        bugfixes = a.values.Where(b => b.Key.StartsWith("bugfix")).Select(b => b.Value),
                        enhancements = a.values.Where(b => b.Key.StartsWith("enhancement")).Select(b => b.Value)
                    })
                    .Where(a => a.releasedate > ReleaseDate)
                    .Select(a => {
                        // Links each entry to the one before it in the sorted order. This side
                        // effect works because ToArray runs the query exactly once, in order, and
                        // helper is shared across that run.
                        if (helper != null) {
                            helper.next = a;
                            a.prev = helper;
                        }
                        helper = a; return a;
                    })
                    .ToArray();
            } else return new InfoItem[0];
        }

    }
}
