/*
 * Finds existing quick-install information on a network share or on a local share, lists it for
 * the user or takes it over without asking, and writes the choice into the wizard session.
 * BindFromSession settles the install type and starts either the visible list search (InitQIList)
 * or the silent search (InitQIListServer). Both run FindQuickInitServers on a background task,
 * which builds one info per share in parallel and publishes QIIBindingSource behind the
 * BindingSourceSet event before it posts a success or fail callback to the UI thread. Refresh
 * callbacks from each info are marshalled to the UI thread and either wait for the binding source
 * or go through RunAnbindenValidatedWhenStored. BindToSession copies the selection into the
 * session and asks the user to confirm it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using IxvoTia.WinOfficePro5.DataBase.Facades;
using IxvoTia.Wo5.GUIBase.Helpers;
using IxvoTia.Wo5.GUITools;
using IxvoTia.Wo5.Constants;
using IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO;
using IxvoTia.OfficeKit.Helpers;
using static IxvoTia.OfficeKit.Helpers.OperationThread;
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.Framework.Shared.Wizard;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.FirstStart
{
    public partial class FirstStartStage1Control_Welcome : FirstStartStageControlBase
    {
        /// <summary>
        /// Written by the background search and read on the UI thread. It blocks a second search
        /// while one runs and drives the "please wait" validation message.
        /// </summary>
        private volatile bool IsSearching = false;
        /// <summary>
        /// Reset before the infos are built and set once QIIBindingSource is assigned, or on
        /// failure. UI-thread refresh callbacks and FindQuickInitServersSuccess wait on it so that
        /// they never see the binding source before it exists.
        /// </summary>
        private System.Threading.ManualResetEvent BindingSourceSet = new ManualResetEvent(false);
        /// <summary>
        /// Stays null until a search completes successfully. BindFromSession starts a search only
        /// while it is null, so a failed search is repeated when the page is bound again.
        /// </summary>
        private volatile OKBindingSource QIIBindingSource = null;
        /// <summary>
        /// The found or selected info. BindFromSession clears it, RunAnbinden and UseAvailableQII
        /// set it, and a server clean clears it again.
        /// </summary>
        private QuickInstallInfo currentQII;
        /// <summary>
        /// Set when a refresh arrives before RunAnbinden has stored the found info.
        /// </summary>
        private bool anbindenValidatePending = false;
        /// <summary>
        /// Set only when cleaning the server fails. BindToSession then demands an explicit Yes or
        /// ends the program with ForceShutDownException.
        /// </summary>
        private bool NeedsSupportWarning = false;

        public FirstStartStage1Control_Welcome()
            : base()
        {
            InitializeComponent();

            // Assigned after InitializeComponent so that it replaces any text from the designer.
            // RunAnbinden, RunAnbindenValidated and btCleanServer_Click overwrite it later.
            okRichTextBox1.Text = $@"Ersteinrichtung der Anmeldedatenbank: {Environment.NewLine}{Environment.NewLine}- Verwaltung der Mandanten {Environment.NewLine}- Verwaltung der office freund Benutzer {Environment.NewLine}{Environment.NewLine}Die folgende Ersteinrichtung hilft Ihnen bei der Erstellung der Anmeldedatenbank, bzw. einer Anbindung an eine bereits bestehende Anmeldedatenbank.";
        }

        protected override void CustomSettings()
        {
            base.CustomSettings();

            // Every styled control receives the same PCS style settings, so the wait/error panel
            // looks like the rest of the page.
            StyleHelper.WizardInfoTextStyle(okRichTextBox1, PCS, false);
            StyleHelper.ActiveStyle(okGroup1, PCS);
            StyleHelper.ActiveStyle(lbxQuickInitServers, PCS);
            StyleHelper.WizardButtonStyle(btCleanServer, PCS);
            StyleHelper.WizardButtonStyle(btVonBackup, PCS);
            StyleHelper.ActiveStyle(pnlWaitOrError, PCS);
            StyleHelper.WizardInfoTextStyle(rtfWaitOrError, PCS, false);
        }

        public override void BindFromSession(FirstStartWizardSession sessionType)
        {
            base.BindFromSession(sessionType);

            // Cleared on every bind, so a stale selection from an earlier visit cannot reach
            // BindToSession unless it is picked again or found again.
            currentQII = null;
            // The install type is detected again only when it is still NotRelevant or when a QII
            // from an earlier pass exists. In every other case the session keeps its current type.
            if (Session.InstallType == InstallType.NotRelevant || Session.QII != null)
            {
                string serverTmp;
                string tryTypeTmp;
                var instType = OfficeKitHelpers.GetInstallTypeOfThisInstance(out serverTmp, out tryTypeTmp);
                // The detected server is used only if none is set yet. ServerInitiallySet records
                // that the value came from detection rather than from the user.
                if (String.IsNullOrWhiteSpace(Session.Server2Use) && !String.IsNullOrWhiteSpace(serverTmp))
                {
                    Session.Server2Use = serverTmp.Trim();
                    Session.ServerInitiallySet = true;
                }

                FirstStartType initialTypeTmp;
                // The start type is taken from the detected string only while the session still
                // has None and the string parses as a FirstStartType. Otherwise the existing
                // choice stays.
                if (!String.IsNullOrEmpty(tryTypeTmp) && Session.FirstStartTyp == FirstStartType.None && Enum.TryParse(tryTypeTmp, out initialTypeTmp))
                {
                    Session.FirstStartTyp = initialTypeTmp;
                }

                Session.InstallType = instType;
            }

            // The switch below starts a search at most once per successful result. The cases
            // combine InstallType flags, so each case needs an exact match of the whole
            // combination.
            if (QIIBindingSource == null)
            {
                switch (sessionType.InstallType)
                {
                    // Server2 variants show the list, start a visible search and hide the
                    // restore-from-backup button.
                    case InstallType.Server2:
                    case InstallType.Terminal | InstallType.Server2:
                        okGroup1.Visible = true;
                        llDoQiiSearch.Visible = true;
                        InitQIList(false);
                        btVonBackup.Visible = false;
                        break;
                    // Client-like types show only the search link. No search starts until the user
                    // clicks it.
                    case InstallType.NotRelevant:
                    case InstallType.Terminal:
                    case InstallType.Client:
                    case InstallType.Workstation:
                    case InstallType.Standalone:
                    case InstallType.Standalone | InstallType.Server2:
                        llDoQiiSearch.Visible = true;
                        llDoQiiSearch.Enabled = true;
                        okGroup1.Visible = false;
                        break;
                    // Server types show the list without the search link. FindQuickInitServers
                    // limits them to the local share.
                    case InstallType.Server:
                    case InstallType.PrimaryDB | InstallType.Workstation | InstallType.Automatic:
                        okGroup1.Visible = true;
                        llDoQiiSearch.Visible = false;
                        InitQIList(false);
                        break;
                    case InstallType.Automatic:
                    case InstallType.Client | InstallType.Automatic:
                    case InstallType.Workstation | InstallType.Automatic:
                    case InstallType.Standalone | InstallType.Automatic:
                    // Automatic types and any combination not listed above run the silent search,
                    // which takes over the first info found without showing a list.
                    default:
                        okGroup1.Visible = false;
                        llDoQiiSearch.Visible = false;
                        InitQIListServer(false);
                        break;
                }
            }
        }

        public override void Initialize(IWizardFrame Owner)
        {
            base.Initialize(Owner);

            SetSearchingWarning();
        }

        /// <summary>
        /// Called from Initialize and, through BeginInvoke, when a search starts. The message
        /// blocks the Next step until a search callback clears it with SetValidationError(null).
        /// </summary>
        private void SetSearchingWarning()
        {
            if (IsSearching && WFOwner != null)
            {
                WFOwner.SetValidationError("Bitte warten, bis die Suche nach vorhandenen Servern und Installationen abgeschlossen ist.");
            }
        }

        /// <summary>
        /// Silent variant of the search. The success callback takes the first info, and
        /// FirstOrDefault gives null when no share had info, which sends RunAnbinden into its empty
        /// branch.
        /// </summary>
        private void InitQIListServer(bool reinit = false)
        {
            if (IsSearching)
            {
                return;
            }

            // Runs only when forced or when the list has no data source yet. A returning page
            // therefore does not search again.
            if (reinit || lbxQuickInitServers.DataSource == null)
            {
                // The background task calls BeginInvoke and Invoke on this control, and those need
                // a window handle. Without one, WinForms throws InvalidOperationException.
                if (!IsHandleCreated)
                {
                    CreateControl();
                }
                llDoQiiSearch.Enabled = false;
                okGroup1.Visible = false;

                // Modifier keys are read at the moment of the call and compared for equality. Ctrl
                // alone turns on ping search and Alt alone turns on IP entry; with Ctrl+Alt the
                // value equals neither Keys.Control nor Keys.Alt, so both flags stay false.
                bool usePingSearch = Control.ModifierKeys == Keys.Control;
                bool useIPEnter = !usePingSearch && Control.ModifierKeys == Keys.Alt;

                rtfWaitOrError.Text = usePingSearch
                    ? "Bitte warten, bis das Netzwerk durchsucht wurde.\r\n\r\n• aktuelle Aktion: IPs per Ping überprüfen (0-255 im Adressbereich dieses Rechners)" + "\r\n\r\n• siehe auch: www.setup-help.example/einrichtung-schnellanbindung"
                    : "Bitte warten, bis das Netzwerk durchsucht wurde.\r\n\r\n• siehe auch: www.setup-help.example/einrichtung-schnellanbindung";
                Task.Run(() =>
                {
                    FindQuickInitServers(Session, play => RunAnbinden(play.FirstOrDefault()), RunAnbindenFail, usePingSearch, useIPEnter);
                });

                this.Cursor = Cursors.WaitCursor;
            }
        }

        /// <summary>
        /// Visible variant of the search. The wait panel covers the disabled list until
        /// FindQuickInitServersSuccess or FindQuickInitServersFail swaps them.
        /// </summary>
        private void InitQIList(bool reinit = false)
        {
            if (IsSearching)
            {
                return;
            }

            if (reinit || lbxQuickInitServers.DataSource == null)
            {
                if (!IsHandleCreated)
                {
                    CreateControl();
                }
                llDoQiiSearch.Enabled = false;
                okGroup1.Visible = true;

                bool usePingSearch = Control.ModifierKeys == Keys.Control;
                bool useIPEnter = !usePingSearch && Control.ModifierKeys == Keys.Alt;

                rtfWaitOrError.Text = usePingSearch
                    ? "Bitte warten, bis das Netzwerk durchsucht wurde.\r\n\r\n• aktuelle Aktion: IPs per Ping überprüfen (0-255 im Adressbereich dieses Rechners)" + "\r\n\r\n• siehe auch: www.setup-help.example/einrichtung-schnellanbindung"
                    : "Bitte warten, bis das Netzwerk durchsucht wurde.\r\n\r\n• siehe auch: www.setup-help.example/einrichtung-schnellanbindung";
                pnlWaitOrError.BringToFront();

                Task.Run(() =>
                {
                    FindQuickInitServers(Session, usePingSearch, useIPEnter);
                });

                lbxQuickInitServers.Enabled = false;
                lbxQuickInitServers.Visible = true;

                this.Cursor = Cursors.WaitCursor;
            }
        }

        /// <summary>
        /// Success callback of the silent search, run on the UI thread. With no info it only
        /// restores the cursor and clears the wait message. Otherwise it stores the info and, if a
        /// refresh arrived earlier and set anbindenValidatePending, it runs the validation now.
        /// </summary>
        private void RunAnbinden(QuickInstallInfo QI)
        {
            if (QI == null)
            {
                RunFirstStart();

                if (WFOwner != null)
                {
                    WFOwner.SetValidationError(null);
                }
                return;
            }

            currentQII = QI;

            okRichTextBox1.Text = $@"Bitte warten Sie einen Moment. {Environment.NewLine}{Environment.NewLine}Es wurden Hinweise auf eine bereits eingerichtete Datenbank auf diesem Rechner gefunden. {Environment.NewLine}Wir überprüfen dies gerade. {Environment.NewLine}{Environment.NewLine}{QI.Display}";

            if (WFOwner != null)
            {
                WFOwner.SetValidationError(null);
            }

            // The flag is cleared before validating, so a deferred validation runs only once.
            if (anbindenValidatePending)
            {
                anbindenValidatePending = false;
                RunAnbindenValidated();
            }
        }

        /// <summary>
        /// Runs RunAnbindenValidated once RunAnbinden has stored the found info.
        /// </summary>
        private void RunAnbindenValidatedWhenStored()
        {
            if (currentQII == null)
            {
                anbindenValidatePending = true;
                return;
            }
            RunAnbindenValidated();
        }

        /// <summary>
        /// The message is not shown. The silent path only restores the cursor and lets the wizard
        /// continue without a found installation.
        /// </summary>
        private void RunAnbindenFail(string Message)
        {
            RunFirstStart();

            if (WFOwner != null)
            {
                WFOwner.SetValidationError(null);
            }
        }

        /// <summary>
        /// Only restores the normal cursor. All other first-start work is left to later wizard
        /// steps.
        /// </summary>
        private void RunFirstStart()
        {
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Shows the found database with the clean button, stores currentQII in the session, sets
        /// DataBaseExists, restores the cursor and clears the wait message. On server install types
        /// the refresh callback calls this directly, so currentQII may be null here.
        /// </summary>
        private void RunAnbindenValidated()
        {
            if (currentQII == null)
            {
                RunFirstStart();
            }

            if (currentQII != null)
            {
                okRichTextBox1.Text = $@"Auf diesem Rechner wurde bereits eine Datenbank eingerichtet.{Environment.NewLine}{Environment.NewLine}{currentQII.Display}{Environment.NewLine}{Environment.NewLine} Klicken Sie auf 'Weiter >', um sich an diese Datenbank anzubinden.";
                btCleanServer.Visible = true;
            }

            if (Session != null)
            {
                Session.QII = currentQII;
                Session.DataBaseExists = true;
            }

            this.Cursor = Cursors.Default;
            if (WFOwner != null)
            {
                WFOwner.SetValidationError(null);
            }
        }

        /// <summary>
        /// Visible-list overload. It routes the results to FindQuickInitServersSuccess and
        /// FindQuickInitServersFail.
        /// </summary>
        private void FindQuickInitServers(FirstStartWizardSession session, bool usePingSearch, bool useIPEnter)
        {
            FindQuickInitServers(session, FindQuickInitServersSuccess, FindQuickInitServersFail, usePingSearch, useIPEnter);
        }

        /// <summary>
        /// Runs on a background task. Everything that touches the UI is posted with BeginInvoke, or
        /// with Invoke where the result is needed before the search can go on.
        /// </summary>
        private void FindQuickInitServers(FirstStartWizardSession session, Action<QuickInstallInfo[]> SuccessCallback, Action<string> FailCallback, bool usePingSearch, bool useIPEnter)
        {
            if (IsSearching)
            {
                return;
            }

            IOperationFeedback Logging = new LogFeedbackCollector();

            // Set before the try block. The finally block clears it, so an exception cannot leave
            // searching switched on.
            IsSearching = true;
            bool newBSSet = false;

            try
            {
                BeginInvoke(new Action(SetSearchingWarning));

                bool erpOnly = false;
                bool nwOnly = false;
                // Default refresh, run on the UI thread. It applies the update, waits until the
                // binding source has been published, then resets the bindings so that the list
                // shows the changed item.
                Action<Action> GUIRefreshCallback = bind =>
                {
                    bind();
                    BindingSourceSet.WaitOne();
                    QIIBindingSource.ResetBindings(false);
                };

                // For these install types no list is shown. A refresh therefore skips the binding
                // wait and goes to RunAnbindenValidated, which stores the found info in
                // the session.
                switch (session.InstallType)
                {
                    case InstallType.Automatic:
                        GUIRefreshCallback = bind =>
                        {
                            bind();
                            RunAnbindenValidatedWhenStored();
                        };
                        break;
                    case InstallType.Client | InstallType.Automatic:
                    case InstallType.Workstation | InstallType.Automatic:
                        // For these types erpOnly is passed to SearchForShare as its filter flag.
                        erpOnly = true;
                        GUIRefreshCallback = bind => {
                            bind();
                            RunAnbindenValidatedWhenStored();
                        };
                        break;
                    case InstallType.Server:
                    case InstallType.PrimaryDB | InstallType.Workstation | InstallType.Automatic:
                        // For server types only the local share under the application data path is
                        // checked and no network search takes place.
                        nwOnly = true;
                        GUIRefreshCallback = bind =>
                        {
                            bind();
                            RunAnbindenValidated();
                        };
                        break;
                }

                IPAddress serverIP = null;
                // The IP is asked for only when Alt was held and the search is not local. Invoke
                // is synchronous, so serverIP is set, or stays null if the dialog is cancelled,
                // before the share search starts.
                if (useIPEnter && !nwOnly)
                {
                    Invoke(new Action(() =>
                    {
                        using (EnterIP ipE = new EnterIP())
                        {
                            if (ipE.ShowDialog() == DialogResult.OK)
                            {
                                serverIP = ipE.IP;
                            }
                        }
                    }));
                }

                var shares = nwOnly
                    ? new[] { Path.Combine(OfficeKitHelpers.GetApplicationDataPath(Wo5Consts.PrgSectionDB), "OF_GlobalShare") }
                    : NetworkHelpers.SearchForShare<OFAdmin>(Logging, "OF_GlobalShare", erpOnly, null, usePingSearch, serverIP).ToArray();

                // The event is reset before the infos are built. Refresh callbacks raised while
                // building them then block until the new binding source is assigned below.
                BindingSourceSet.Reset();
                // Shares are checked in parallel and shares that give no info are dropped. ToArray
                // waits for all of them. Each info's refresh is posted to the UI thread through
                // GUIRefreshCallback.
                IEnumerable<QuickInstallInfo> infos = shares.AsParallel().Select(a => GetInstallInfosFromShare(Logging, a, bind => BeginInvoke(GUIRefreshCallback, bind))).Where(a => a != null).ToArray();

                // The source is assigned before Set, so any thread released by the event sees a
                // non-null QIIBindingSource. newBSSet tells the catch block that the event is
                // already set.
                QIIBindingSource = new OKBindingSource(infos, null);
                BindingSourceSet.Set();
                newBSSet = true;

                // infos comes from ToArray, so its runtime type is an array and matches the
                // Action<QuickInstallInfo[]> callback when BeginInvoke passes it as a single
                // argument.
                BeginInvoke(SuccessCallback, infos);
            }
            catch (Exception ex)
            {
                // If the failure happens before publication, the event is still set so that
                // UI-thread waiters do not block forever.
                if (!newBSSet)
                {
                    BindingSourceSet.Set();
                }

                // Exceptions from the parallel query arrive wrapped in AggregateException.
                // InnerException gives the first inner one, and that message is shown.
                if (ex is AggregateException)
                {
                    ex = ex.InnerException;
                }

                BeginInvoke(FailCallback, ex.Message + Environment.NewLine + Environment.NewLine + "• Hilfe unter: www.setup-help.example/einrichtung-schnellanbindung");
                Logging.SendMessage(ErrorHandler.GetDebugInfo(ex), KitMessageType.Error);
            }
            finally
            {
                // Runs on success and on failure: the collected log is written to QIISuche.log,
                // then searching is switched off.
                Logging.Finished();
                ErrorHandler.WriteMessageFileToLog("QIISuche.log", Logging.GetMessageLog(), (int)KitMessageType.Error);
                IsSearching = false;
            }

        }

        /// <summary>
        /// Returns null when the share is missing, when CreateFromShare gives no info, or when
        /// anything throws, and logs each case. It never throws, so one bad share cannot fail the
        /// whole parallel query.
        /// </summary>
        private QuickInstallInfo GetInstallInfosFromShare(IOperationFeedback Logging, string Share, Action<Action> RefreshCallback)
        {
            try
            {
                if (!Directory<OFAdmin>.Exists(Share))
                {
                    Logging?.SendMessage("Share existiert nicht: " + Share, KitMessageType.Error);
                    return null;
                }

                var ret = QuickInstallInfo.CreateFromShare(Share, RefreshCallback);
                if (Logging != null && ret == null)
                {
                    Logging.SendMessage("Info existiert nicht: " + Share, KitMessageType.Error);
                }
                return ret;
            }
            catch (Exception ex)
            {
                Logging?.SendMessage($"Fehler bei {Share}:{Environment.NewLine}{ErrorHandler.GetDebugInfo(ex)}", KitMessageType.Error);
                return null;
            }
        }

        /// <summary>
        /// The message is shown in the panel in front of the disabled list. The search link is
        /// enabled again for a retry, and the validation error is cleared so the wizard is not
        /// blocked.
        /// </summary>
        private void FindQuickInitServersFail(string Message)
        {
            lbxQuickInitServers.Enabled = false;
            lbxQuickInitServers.Visible = true;

            pnlWaitOrError.BringToFront();
            rtfWaitOrError.Text = Message;
            this.Cursor = Cursors.Default;
            llDoQiiSearch.Enabled = true;
            if (WFOwner != null)
            {
                WFOwner.SetValidationError(null);
            }
        }

        private void FindQuickInitServersSuccess(QuickInstallInfo[] Infos)
        {
            lbxQuickInitServers.DisplayMember = nameof(QuickInstallInfo.Display);

            // The success callback is posted only after Set, so this wait returns at once. It
            // still guarantees that the binding source exists before it is bound.
            BindingSourceSet.WaitOne();
            lbxQuickInitServers.DataSource = QIIBindingSource;

            lbxQuickInitServers.Enabled = lbxQuickInitServers.Visible = true;
            pnlWaitOrError.SendToBack();
            this.Cursor = Cursors.Default;

            // With an empty result, server install types hide the group. Every other case keeps
            // its earlier visibility.
            var stateBeforeClient = okGroup1.Visible;
            if (QIIBindingSource != null && QIIBindingSource.Count == 0 && Session != null)
            {
                if (Session.InstallType.HasFlag(InstallType.Server) || Session.InstallType == (InstallType.PrimaryDB | InstallType.Workstation | InstallType.Automatic))
                {
                    okGroup1.Visible = false;
                }
                else
                {
                    okGroup1.Visible = stateBeforeClient;
                }
            }
            else
            {
                okGroup1.Visible = stateBeforeClient;
            }
            llDoQiiSearch.Enabled = true;

            // Infos and QIIBindingSource come from the same array. An empty result puts the "not
            // found" text back in front of the list.
            if (Infos.Length == 0)
            {
                rtfWaitOrError.Text = "Keine Servereinrichtung gefunden.\r\n\r\n• Server/Rechner eingeschaltet und mit Netzwerk verbunden?" + "\r\n\r\n• Hilfe unter: www.setup-help.example/einrichtung-schnellanbindung";
                pnlWaitOrError.BringToFront();
            }

            if (WFOwner != null)
            {
                WFOwner.SetValidationError(null);
            }
        }

        public override void BindToSession(FirstStartWizardSession session)
        {
            // After a failed clean the user must choose Yes. No is the default button, and
            // declining ends the program through ForceShutDownException.
            if (NeedsSupportWarning && DialogResult.Yes !=
                MessageBox.Show(
                    $@"Achtung!{Environment.NewLine}Datenverlust möglich.{Environment.NewLine}{Environment.NewLine}Bei einer vorherigen Aktion ist ein Fehler aufgetreten.{Environment.NewLine}Die erwartete Systemstruktur ist nicht mehr gegeben.{Environment.NewLine}{Environment.NewLine}Dies kann durch (manuelle) Systemeingriffe entstanden sein (z.B. Umzug, Wartung, Updates, Virenscanner).{Environment.NewLine}{Environment.NewLine}Bitte fahren Sie nur in Rücksprache mit dem Support fort," +
                    $@"da es sonst zu Datenverlusten kommen kann.{Environment.NewLine}{Environment.NewLine}Dennoch fortsetzen?", "Warnung", MessageBoxButtons.YesNo, MessageBoxIcon.Warning,
                    MessageBoxDefaultButton.Button2))
            {
                throw new ErrorHandler.ForceShutDownException("Einrichtung der Anmeldedatenbank wegen Fehler abgebrochen.");
            }

            base.BindToSession(session);

            // A restore from backup never keeps found info. Otherwise the list selection, if the
            // list has items, replaces currentQII before it is stored.
            if (session.FirstStartTyp != FirstStartType.DbAusBackupWiederherstellen)
            {
                UseAvailableQII();
                session.QII = currentQII;
            }
            else
            {
                session.QII = null;
            }

            if (session.QII != null)
            {
                // Server2 and NotRelevant types are asked about connecting to the found server,
                // and other types about using the found setup. Answering No clears QII, which
                // allows a manual setup.
                if (session.InstallType.HasFlag(InstallType.Server2) || session.InstallType == InstallType.NotRelevant)
                {
                    if (DialogResult.No == MessageBox.Show(
                            $@"Es wurde ein office freund Server im Netzwerk gefunden:{Environment.NewLine}{Environment.NewLine}{session.QII.Display}{Environment.NewLine}{Environment.NewLine}[JA] versucht an diesen anzubinden (empfohlen).{Environment.NewLine}[NEIN] erlaubt manuelle Einrichtung.", "Anbinden an Server", MessageBoxButtons.YesNo,
                            MessageBoxIcon.Information,
                            MessageBoxDefaultButton.Button1))
                    {
                        session.QII = null;
                        return;
                    }
                }
                else
                {
                    if (DialogResult.No == MessageBox.Show(
                            $@"Es wurde eine vorhandene office freund Einrichtung erkannt:{Environment.NewLine}{Environment.NewLine}{session.QII.Display}{Environment.NewLine}{Environment.NewLine}[JA] versucht diese Einrichtung zu verwenden (empfohlen).{Environment.NewLine}[NEIN] erlaubt manuelle Einrichtung.", "office freund Einrichtung gefunden", MessageBoxButtons.YesNo,
                            MessageBoxIcon.Information,
                            MessageBoxDefaultButton.Button1))
                    {
                        session.QII = null;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Hit-testing the item rectangles keeps a double-click on empty list space from acting on
        /// the previous selection. The hit item is selected, taken over and the wizard moves on.
        /// </summary>
        private void lbxQuickInitServers_DoubleClick(object sender, MouseEventArgs e)
        {
            int index = -1;
            for (int i = 0; i < lbxQuickInitServers.Items.Count; i++)
            {
                if (lbxQuickInitServers.GetItemRectangle(i).Contains(e.Location))
                {
                    index = i;
                    break;
                }
            }
            if (index == -1)
            {
                return;
            }

            if (lbxQuickInitServers.SelectedIndex != index)
            {
                lbxQuickInitServers.SelectedIndex = index;
            }

            UseAvailableQII();
            WFOwner.RequestNextStep(false);
        }

        private void UseAvailableQII()
        {
            // Only overrides when the list has data. SelectedItem may still be null if nothing is
            // selected, which clears currentQII and Session.QII.
            if (lbxQuickInitServers.DataSource != null && lbxQuickInitServers.Items.Count > 0)
            {
                currentQII = lbxQuickInitServers.SelectedItem as QuickInstallInfo;
                Session.QII = currentQII;
                return;
            }
        }

        /// <summary>
        /// Forces the list to show and starts a new search. A search that is already running makes
        /// InitQIList return without doing anything.
        /// </summary>
        private void llDoQiiSearch_Click(object sender, EventArgs e)
        {
            okGroup1.Visible = true;

            InitQIList(true);
        }

        private void btCleanServer_Click(object sender, EventArgs e)
        {
            // With nothing to clean, the button is simply hidden.
            if (currentQII == null)
            {
                btCleanServer.Visible = false;
                return;
            }

            // Disabled during the call to stop repeated clicks. Error and Success both clear the
            // found info. Any other result enables the button again for another try.
            btCleanServer.Enabled = false;

            var res = MandantLoeschenFacade.CleanServer(currentQII);

            if (res == MandantLoeschenFacade.CleanServerResult.Error)
            {
                currentQII = null;
                btCleanServer.Visible = false;

                okRichTextBox1.Text =
                    $@"Beim Säubern der vorherigen Datenbank ist ein Fehler aufgetreten.{Environment.NewLine}{Environment.NewLine}Um Datenverluste zu vermeiden, bitte keine weiteren Schritte ohne Hilfe des Supports vornehmen!";
                // BindToSession uses this flag to demand confirmation before the wizard goes on.
                NeedsSupportWarning = true;

                if (Session != null)
                {
                    Session.QII = null;
                    Session.DataBaseExists = false;
                }

                MessageBox.Show(okRichTextBox1.Text, @"Alte Datenbank löschen", MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                return;
            }

            if (res == MandantLoeschenFacade.CleanServerResult.Success)
            {
                currentQII = null;
                btCleanServer.Visible = false;
                okRichTextBox1.Text = $@"Der Server wurde bereinigt. {Environment.NewLine}{Environment.NewLine}Sie können die Ersteinrichtung jetzt mit 'Weiter >' starten.";

                if (Session != null)
                {
                    Session.QII = null;
                    Session.DataBaseExists = false;
                }
                MessageBox.Show(okRichTextBox1.Text, @"Alte Datenbank löschen", MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
                return;
            }
            btCleanServer.Enabled = true;
        }

        private void btVonBackup_Click(object sender, EventArgs e)
        {
            string fileName;
            // The conditions short-circuit, so the file dialog opens only after the info prompt
            // returns true, and an empty file name is rejected. BindToSession then keeps QII null
            // because the start type is a restore.
            if (DbBackupFacade.InfoAuswahlBackupDatei("office freund Backup", true) &&
                DbBackupFacade.GetBackupFile(Handle,
                    "Vollbackup auswählen", DbBackupFacade.GetFilters(DbBackupFacade.BackupFileSelectionMode.FullBackup),
                    out fileName, DbBackupFacade.BackupFileSelectionMode.FullBackup) &&
                !String.IsNullOrWhiteSpace(fileName))
            {
                Session.FirstStartTyp = FirstStartType.DbAusBackupWiederherstellen;
                Session.QII = null;
                Session.BackupFile = fileName;
                WFOwner.RequestNextStep(false);
            }
        }
    }
}
