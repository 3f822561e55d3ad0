/*
 * Runs the application's main menu as a modal dialog inside its own application context, showing
 * it again after recoverable errors and ending the message loop once it closes for good. The first
 * call to Start runs a message loop on a nested context, whose timer-driven starter either shows
 * the menu or exits at once when the thread principal is not an OfficeKitPrincipal. Showing,
 * hiding, closing and disposing the form move a plugin state property that raises a change event,
 * which remote handlers can also subscribe to. The context's thread-exit handler waits on a reset
 * event that ShowWindow holds until its loop ends. After an error termination, that handler runs
 * one more message loop with a flag that makes the form end itself as soon as it turns visible.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.ComponentModel;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.ErrorHandling;
using static IxvoTia.OfficeKit.Logon.PrincipalAccess;
using IxvoTia.OfficeKit.Shared.GUIBase.Helpers;
using System.Threading;

namespace IxvoTia.OfficeKit.RemoteLoader {
    public class MainMenuBase : Wo5MainWindow, IMainMenu {

        /// <summary>
        /// Set by the constructor and passed by Initialize to BuildPluginMenu; it stays null when
        /// the parameterless constructor is used.
        /// </summary>
        protected PluginHostInfo.MenuEntryInfo[] CtorMenuEntries;
        /// <summary>
        /// While true, OnVisibleChanged calls End instead of the normal visibility handling; the
        /// context sets it before its cleanup message loop so the form closes as soon as that loop
        /// shows it.
        /// </summary>
        protected bool CleanupReRun = false;
        /// <summary>
        /// Cleared by the first OnShown; Start runs its message loop only while this is true, and
        /// later calls just make the form visible and mark it started.
        /// </summary>
        protected bool firstStart = true;

        private sealed class MainMenuContext : ApplicationContext {
            /// <summary>
            /// Running and ReRunning share bit 0x10 (0x10 and 0x11), and the exiting states share
            /// 0x20 (0x20 to 0x23); ShowWindow's loop tests only the 0x10 bit, so both running
            /// states keep it going.
            /// </summary>
            private enum State {
                None,
                ExitProcess_ReRunMessageLoop=1,
                Running=0x10,
                ReRunning,
                Exiting=0x20,
                Exiting_UserClosing,
                Exiting_PrincipalMissing,
                Exiting_ErrorTerminated,
            }
            const int DelayInMS = 10;

            /// <summary>
            /// Starts signalled so the thread-exit handler does not block when ShowWindow never
            /// ran; ShowWindow resets it for the length of its loop and sets it again in its
            /// finally block.
            /// </summary>
            ManualResetEvent ExitCoordination = new ManualResetEvent(true);
            State ContextState;
            IMainMenu MainMenuForm;
            OfficeKitPrincipal Principal;
            System.Threading.Timer t;

            public MainMenuContext(IMainMenu MainMenuForm) {
                this.MainMenuForm = MainMenuForm;
                // Captured once so ShowWindow can put it back on each pass if the thread's
                // principal was replaced; it is null when the current principal has another type.
                Principal = Thread.CurrentPrincipal as OfficeKitPrincipal;
                ThreadExit += MainMenuContext_ThreadExit;

                MainMenuStarter Starter = new MainMenuStarter(DelayInMS);
                // Without a principal, the starter's timeout ends the context with the
                // principal-missing state instead of showing the menu.
                if (Principal == null) {
                    Starter.Timeout += ExitOfficeKit;
                    Starter.State = State.Exiting_PrincipalMissing;
                } else {
                    Starter.Timeout += ShowWindow;
                    Starter.State = null;
                }
                Starter.Show();
            }

            protected override void Dispose(bool disposing) {
                if (disposing) {
                    ExitCoordination.Close();
                }
                base.Dispose(disposing);
            }

            /// <summary>
            /// Waits until ShowWindow's loop has finished, then decides by state: during the
            /// cleanup loop it does nothing; for an exiting state it disposes the form, first
            /// running the cleanup loop after an error termination; for any other state it exits
            /// the whole application.
            /// </summary>
            private void MainMenuContext_ThreadExit(object sender, EventArgs e) {
                ExitCoordination.WaitOne();
                switch (ContextState) {
                    case State.ExitProcess_ReRunMessageLoop: break;
                    case State.Exiting_UserClosing:
                    case State.Exiting_PrincipalMissing:
                    case State.Exiting_ErrorTerminated:
                        if (ContextState == State.Exiting_ErrorTerminated) {
                            CleanupReRun();
                        }
                        if (MainMenuForm != null) {
                            ((IDisposable)MainMenuForm).Dispose();
                        }
                        break;
                    default:
                        Application.Exit();
                        break;
                }
            }

            /// <summary>
            /// Runs a nested message loop on the form with its CleanupReRun flag set, so showing
            /// the form closes it again through End. The state is switched first so that this
            /// loop's own thread exit is ignored by the handler above, and it is restored
            /// afterwards whatever happens.
            /// </summary>
            private void CleanupReRun() {
                State oldState = ContextState;
                try {
                    ContextState = State.ExitProcess_ReRunMessageLoop;
                    ((MainMenuBase)MainMenuForm).CleanupReRun = true;
                    Application.Run((Form)MainMenuForm);
                } catch {
                } finally {
                    ContextState = oldState;
                }
            }

            /// <summary>
            /// Maps how each ShowDialog ended to a state. A normal close or a forced shutdown gives
            /// UserClosing, and fatal app-domain or plugin errors give ErrorTerminated. Other
            /// exceptions go to ShowError, where an Exit answer terminates and any other answer
            /// gives ReRunning. For example, an exception answered without Exit sets 0x11, the bit
            /// test passes and the menu is shown again.
            /// </summary>
            private void ShowWindow(object dummy) {
                if (t != null) {
                    t.Dispose();
                    t = null;
                }

                Form p = (Form)MainMenuForm;
                try {
                    // Holds the thread-exit handler back until the finally block below releases
                    // it.
                    ExitCoordination.Reset();
                    ContextState = State.Running;
                    while ((ContextState & State.Running) == State.Running) {
                        try {
                            try {
                                Trace.WriteLineIf(Loader.PublicTrace.TraceVerbose, "Ensure OfficeKitPrincipal", "MainMenuContext");
                                if (!(Thread.CurrentPrincipal is OfficeKitPrincipal)) {
                                    Thread.CurrentPrincipal = Principal;
                                }
                                Trace.WriteLineIf(Loader.PublicTrace.TraceVerbose, "MainMenuForm.ShowDialog()", "MainMenuContext");

                                ((MainMenuBase)MainMenuForm).ShowDialog();
                                // Reached only when ShowDialog returns normally; this state clears
                                // the Running bit and ends the loop.
                                ContextState = State.Exiting_UserClosing;
                            } catch (ErrorHandler.FatalAppDomainErrorException) {
                                ContextState = State.Exiting_ErrorTerminated;
                            } catch (ErrorHandler.FatalPluginErrorException) {
                                ContextState = State.Exiting_ErrorTerminated;
                            } catch (ErrorHandler.ForceShutDownException) {

                                // gehe vor wie bei ModalUIDialog bei einem beendenden Fehler
                                if (!((MainMenuBase)MainMenuForm).IsDisposed) {
                                    // Event OnFormClosing() auslösen
                                    try {
                                        ((MainMenuBase)MainMenuForm).OnFormClosing(new FormClosingEventArgs(CloseReason.TaskManagerClosing, false));
                                        ((MainMenuBase)MainMenuForm).End();
                                    } catch { }
                                }

                                // Disposes the form if closing it did not already, and drops the
                                // reference afterwards.
                                if (!((MainMenuBase)MainMenuForm).IsDisposed) {
                                    try {
                                        ((IDisposable)MainMenuForm).Dispose();
                                        MainMenuForm = null;
                                    } catch { }
                                }

                                if ((MainMenuBase)MainMenuForm is MainMenuBase clsMain && !((MainMenuBase)MainMenuForm).IsDisposed) {
                                    try {
                                        clsMain.FatalPluginErrorDispose();
                                    } catch { }
                                }
                                // A forced shutdown counts as a user close, so the exit handler
                                // disposes the form without running the cleanup loop.
                                ContextState = State.Exiting_UserClosing;
                            } catch (Exception Ex) {

                                // Exception anzeigen
                                ErrorHandler.ErrorHandlingResults result = ErrorHandler.ShowError(Ex, "MainMenu-Context", "Fehler");

                                // Exit-Code aus Message-Box 
                                if (result == ErrorHandler.ErrorHandlingResults.Exit) {
                                    ContextState = State.Exiting_ErrorTerminated;
                                } else {
                                    ContextState = State.ReRunning;
                                }
                            }
                        } finally {
                            Trace.WriteLineIf(Loader.PublicTrace.TraceVerbose, "Exit-MainMenuForm.ShowDialog()->" + ContextState.ToString(), "MainMenuContext");
                        }
                    }
                } catch {
                    // unvorhergesehener Fehler -> OfficeKit beenden
                    ContextState = State.Exiting_ErrorTerminated;
                } finally {
                    // Releases the thread-exit handler before ExitThread below ends this context's
                    // message loop.
                    ExitCoordination.Set();
                    // Mono schickt das Ende der Schleife (WM_QUIT) an das Hauptfenster des Kontexts, ohne eines an das erste Fenster
                    // der Domäne (auf einem anderen Thread), und verwirft es ohne Fenster: das geschlossene Menü wird dafür Hauptfenster.
                    if (!p.IsDisposed) {
                        // Reading Handle creates the window handle if it does not exist yet, so
                        // the closed menu can act as the context's main form.
                        GC.KeepAlive(p.Handle);
                        MainForm = p;
                    }
                    ExitThread();
                }
            }

            /// <summary>
            /// Handles the starter's timeout when the principal is missing. Off the form's UI
            /// thread it posts itself back with BeginInvoke; on that thread it stores the passed
            /// value as the context state and ends the context.
            /// </summary>
            private void ExitOfficeKit(object State) {
                if (t != null) {
                    t.Dispose();
                    t = null;
                }
                Form p = (Form)MainMenuForm;
                if (p.InvokeRequired) {
                    p.BeginInvoke(new TimerCallback(ExitOfficeKit), new object[] { State });
                } else {
                    ContextState = (State)State;
                    ExitThread();
                }
            }
        }

        #region Public Construc
        /// <summary>
        /// The closed and disposed handlers keep PluginState in step with the form's lifetime.
        /// </summary>
        protected MainMenuBase() {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            FormClosed += new FormClosedEventHandler(Menu_FormClosed);
            Disposed += Menu_Disposed;
        }

        public MainMenuBase(PluginHostInfo.MenuEntryInfo[] MenuEntries) : this() {
            CtorMenuEntries = MenuEntries;
        }

        /// <summary>
        /// Disposal resets the state to NotStarted, even after a close has set it to PluginEnded.
        /// </summary>
        private void Menu_Disposed(object sender, EventArgs e) {
            PluginState = State.NotStarted;
        }

        private void Menu_FormClosed(object sender, FormClosedEventArgs e) {
            PluginState = State.PluginEnded;
        }

        /// <summary>
        /// During the cleanup loop, becoming visible ends the form at once and skips the normal
        /// handling, including the base call.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e) {
            if (CleanupReRun) {
                End();
            } else {
                OnVisibleChanged_Overrides(e);
            }
        }

        protected virtual void OnVisibleChanged_Overrides(EventArgs e) {
            base.OnVisibleChanged(e);
        }

        protected virtual void BuildPluginMenu(PluginHostInfo.MenuEntryInfo[] MenuEntries) {
        }

        /// <summary>
        /// Raises MenuPluginClick for the given id and ignores requests while one is still being
        /// handled. The flag is cleared in finally even when a handler throws, and the menu is made
        /// visible again if a handler hid it and the form is still alive.
        /// </summary>
        protected virtual void OnPluginRequest(int PluginId) {
            if (ModalPluginOpened) {
                // schon aktiv
                return;
            }
            ModalPluginOpened = true;
            try {
                _MenuPluginClick?.Invoke(this, new PluginIdEventArgs(PluginId));
            } finally {
                ModalPluginOpened = false;
                if (!IsDisposed && !Disposing && !Visible) {
                    Visible = true;
                }
            }
        }

        #endregion Public Construc

        #region Public Event

        public event MenuPluginClickHandler MenuPluginClick {
            add { _MenuPluginClick += value; }
            remove { _MenuPluginClick -= value; }
        }
        /// <summary>
        /// The public event forwards to this field so that OnPluginRequest can raise it.
        /// </summary>
        private event MenuPluginClickHandler _MenuPluginClick;

        Type IPlugin.PluginType => typeof(IMainMenu);

        #endregion Public Event

        #region Private / Protected

        /// <summary>
        /// PluginState passes through Initializing and goes back to its old value unless that value
        /// was NotStarted, raising a change event on each step; for example Paused goes to
        /// Initializing and then back to Paused, which raises two events.
        /// </summary>
        protected override void Initialize() {
            base.Initialize();

            State origState = PluginState;
            PluginState = State.Initializing;
            if (origState != State.NotStarted) {
                PluginState = origState;
            }
            BuildPluginMenu(CtorMenuEntries);
        }

        #endregion Private / Protected

        #region Wo5MainWindow Overrides
        /// <summary>
        /// The first call hooks Menu_Exit and blocks in Application.Run until the context ends; an
        /// exception is kept for the trace line and then rethrown.
        /// </summary>
        public void Start() {
            if (firstStart) {
                FormClosed += new FormClosedEventHandler(Menu_Exit);
                Trace.WriteLineIf(Loader.PublicTrace.TraceVerbose, "Start OfficeKit-Application within Manager", "MainMenuBase");
                Exception err = null;
                try {
                    Application.Run(new MainMenuContext(this));
                } catch (Exception ex) {
                    err = ex;
                    throw;
                } finally {
                    Trace.WriteLineIf(Loader.PublicTrace.TraceVerbose,
                        err != null ? $"OfficeKit-Application ended with Exception:{Environment.NewLine}{err.GetType().Name} at {err.TargetSite}{Environment.NewLine}{err.Message}" : "OfficeKit-Application ended!",
                        "MainMenuBase");
                }
                return;
            }
            Visible = true;
            PluginState = State.Started;
        }

        /// <summary>
        /// In design mode only the base runs; otherwise Menu_Init runs before the base call, and
        /// the state becomes Started unless UsesLateActivation leaves that to a derived class.
        /// </summary>
        protected override void OnShown(EventArgs e) {

            if (DesignMode) {
                base.OnShown(e);
                return;
            }

            Menu_Init(this, EventArgs.Empty);
            base.OnShown(e);

            if (!UsesLateActivation) {
                PluginState = State.Started;
            }
        }

        [Browsable(false)]
        protected virtual bool UsesLateActivation => false;

        /// <summary>
        /// Removing the handler through a new delegate works because delegates compare equal by
        /// target and method.
        /// </summary>
        private void Menu_Exit(object sender, FormClosedEventArgs e) {
            MainWindowHandling(KitMainWindow.MainWindowHandlingCommand.Stop);
            FormClosed -= new FormClosedEventHandler(Menu_Exit);
        }

        /// <summary>
        /// Only the first show starts main-window handling; clearing the flag also turns later
        /// Start calls into a plain show.
        /// </summary>
        private void Menu_Init(object sender, EventArgs e) {
            if (firstStart) {
                MainWindowHandling(KitMainWindow.MainWindowHandlingCommand.Start);
            }
            firstStart = false;
        }
        #endregion Wo5MainWindow Overrides

        #region IMenu IF

        State _PluginState = State.NotStarted;

        public void Pause() {
            Hide();
            PluginState = State.Paused;
        }

        public void End() {
            Close();
            PluginState = State.PluginEnded;
        }

        #endregion IMenu IF

        #region IModelessMenu with Event
        /// <summary>
        /// The event fires only on a real change, so assigning the current value raises nothing.
        /// </summary>
        public State PluginState {
            get => _PluginState;
            private set {
                if (value != _PluginState) {
                    State oldState = _PluginState;
                    _PluginState = value;
                    OnPluginStateChanged(oldState, value);
                }
            }
        }

        private void OnPluginStateChanged(State oldState, State newState) {
            PluginStateChanged?.Invoke(this, new PluginStateChangedEventArgs(oldState, newState));
        }

        public event PluginStateChangedHandler PluginStateChanged;
        #endregion IModelessMenu with Event

        #region IModelessMenu with Event Implementation
        public RemoteEventHandler AddStateChangedEventHandler() {
            return AddRemoteEventHandler(nameof(PluginStateChanged));
        }

        public bool RemoveStateChangedEventHandler(RemoteEventHandler Handler) {
            return RemoveRemoteEventHandler(nameof(PluginStateChanged), Handler);
        }

        /// <summary>
        /// Always returns false, since a menu is always disposed on end, as DisposePluginOnEnd
        /// reports.
        /// </summary>
        public bool TrySetDisposeOnEnd(bool DisposePlugin) {
            return false;
        }

        public bool DisposePluginOnEnd => true;

        #endregion IModelessMenu with Event Implementation

        #region IRemoteEventHandling
        public RemoteEventHandler GetRemoteEventHandler() => new RemoteEventHandler();
        public RemoteEventHandler AddRemoteEventHandler(string EventName) => RemoteEventHandler.AddHandler(this, EventName);
        public bool RemoveRemoteEventHandler(string EventName, RemoteEventHandler Handler) => RemoteEventHandler.RemoveHandler(this, EventName, Handler);

        #endregion IRemoteEventHandling

        #region Vom Designer
        //Required designer variable.
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Frees the designer's components before the base class disposes the form.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        private void InitializeComponent() {
            ((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain)).BeginInit();
            this.OkHeaderGroupMain.Panel.BeginInit();
            this.OkHeaderGroupMain.Panel.SuspendLayout();
            this.OkHeaderGroupMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkPanelButtonBar)).BeginInit();
            this.OkPanelButtonBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // OkHeaderGroupMain
            // 
            this.OkHeaderGroupMain.StateCommon.Back.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(237)))), ((int)(((byte)(237)))));
            this.OkHeaderGroupMain.StateCommon.Back.ColorStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteColorStyle.Solid;
            this.OkHeaderGroupMain.StateCommon.Back.ImageStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteImageStyle.Inherit;
            this.OkHeaderGroupMain.StateCommon.Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.None;
            this.OkHeaderGroupMain.StateCommon.Border.ImageStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteImageStyle.Inherit;
            this.OkHeaderGroupMain.StateCommon.Border.Width = 1;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.None;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Border.ImageStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteImageStyle.Inherit;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Border.Width = 1;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.LongText.Color1 = System.Drawing.Color.WhiteSmoke;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.LongText.ColorStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteColorStyle.Solid;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.LongText.ImageStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteImageStyle.Inherit;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.LongText.Trim = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteTextTrim.Inherit;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.Padding = new System.Windows.Forms.Padding(-1, 7, -1, 5);
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.ShortText.Color1 = System.Drawing.Color.White;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.ShortText.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F);
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.ShortText.ImageStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteImageStyle.Inherit;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.ShortText.Trim = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteTextTrim.Inherit;
            this.OkHeaderGroupMain.StateNormal.Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.None;
            this.OkHeaderGroupMain.StateNormal.Border.ImageStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteImageStyle.Inherit;
            this.OkHeaderGroupMain.StateNormal.HeaderPrimary.Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.None;
            this.OkHeaderGroupMain.StateNormal.HeaderPrimary.Border.ImageStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteImageStyle.Inherit;
            this.OkHeaderGroupMain.ValuesPrimary.Description = "12.02.2008";
            this.OkHeaderGroupMain.ValuesPrimary.Heading = "... PluginTitle";
            this.OkHeaderGroupMain.ValuesPrimary.Image = null;
            this.OkHeaderGroupMain.ValuesSecondary.Heading = "";
            // 
            // OkButtonSortSplit
            // 
            this.OkButtonSortSplit.Values.Text = "";
            // 
            // OkButtonCancel
            // 
            this.OkButtonCancel.Values.Text = "";
            // 
            // OkButtonOK
            // 
            this.OkButtonOK.Values.Text = "";
            // 
            // OkButtonOKSplit
            // 
            this.OkButtonOKSplit.Values.Text = "";
            // 
            // OkButtonSettings
            // 
            this.OkButtonSettings.Values.Text = "";
            // 
            // OkButtonFilterSplit
            // 
            this.OkButtonFilterSplit.Values.Text = "";
            // 
            // OkButtonPrintSplit
            // 
            this.OkButtonPrintSplit.Values.Text = "";
            // 
            // OkButtonNewSplit
            // 
            this.OkButtonNewSplit.Values.Text = "";
            // 
            // OkButtonPrint
            // 
            this.OkButtonPrint.Values.Text = "";
            // 
            // OkButtonDelete
            // 
            this.OkButtonDelete.Values.Text = "";
            // 
            // OkButtonEdit
            // 
            this.OkButtonEdit.Values.Text = "";
            // 
            // OkButtonNew
            // 
            this.OkButtonNew.Values.Text = "";
            // 
            // OkButtonClose
            // 
            this.OkButtonClose.Values.Text = "";
            // 
            // MainMenuBase
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(1014, 729);
            this.Name = "MainMenuBase";
            this.OkHeaderGroupMain.Panel.EndInit();
            this.OkHeaderGroupMain.Panel.ResumeLayout(false);
            this.OkHeaderGroupMain.Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain)).EndInit();
            this.OkHeaderGroupMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OkPanelButtonBar)).EndInit();
            this.OkPanelButtonBar.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion Vom Designye
    }
}
