/*
 * Shows operation feedback (main and sub progress in per-mille, and doing, done, error and user
 * messages) posted from any thread, and the constructor also marshals the control for .NET
 * Remoting as IOperationFeedback. State is kept per calling thread in a Session. EnterLock finds
 * or creates the caller's Session in SessionDic and moves it to the end of ActiveSessions, whose
 * last entry is the one displayed; ExitLock removes and destroys it. Setters update the session
 * and call RefreshLayout, which hops to the UI thread with BeginInvoke, skips stale or non-active
 * sessions, and passes the current one to the virtual RefreshLayoutImpl that derived controls draw
 * with. InjectFeedbackSession swaps in a fresh session for the caller's thread until the returned
 * object is disposed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using static IxvoTia.OfficeKit.Helpers.OperationThread;
using System.Threading;
using IxvoTia.OfficeKit.Plugin.HandlingImplementations;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.LifetimeServices;
using IxvoTia.OfficeKit.RemoteLoader;
using System.Runtime.Remoting;
using IxvoTia.OfficeKit.Helpers;
using System.ComponentModel;
using IxvoTia.OfficeKit.Plugin;

namespace IxvoTia.Wo5.GUITools
{
    public class OKFeedbackControlBase : UserControl, IOperationFeedback, IPlugin, IPluginEqualityHandling,
        IKitLifetimeHandling, IKitLifetimeClient, IKitSponsor, System.Runtime.Remoting.Lifetime.ISponsor
    {
        private   int _ButtonBarWidth;
        private   string _ContextInfo;
        private   string _WorkInfo;
        private   Color _WorkInfoColor;
        private   SessionDictionary SessionDic;

        /// <summary>
        /// Marshal publishes this instance to remote callers. CreateHandle forces a window handle
        /// at once so InvokeRequired and BeginInvoke work before the control is shown. The
        /// constructing thread is recorded as OwningThread.
        /// </summary>
        public    OKFeedbackControlBase()
        {
            RemotingServices.Marshal(this,
                null,
                typeof(IOperationFeedback));
            CreateHandle();
            OwningThread = Thread.CurrentThread;
            SessionDic = new SessionDictionary(this);
        }
        private delegate void RefreshLayoutInvoker(Session S);
        protected Thread OwningThread { get; private set; }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            AdjustLayout();
        }
        protected virtual void
                  AdjustLayout() { }

        bool _allowDoEvents = true;
        [DefaultValue(true)]
        [Category("IxvoTia")]
        public bool AllowDoEvents
        {
            get { return _allowDoEvents; }
            set { _allowDoEvents = value; }
        }


        /// <summary>
        /// Pumps the message queue so repaints show during long work on the UI thread;
        /// AllowDoEvents set to false turns this off.
        /// </summary>
        protected void DoEvents()
        {
            if (AllowDoEvents) Application.DoEvents();
        }

        #region OperationFeedbackControl Members
        public int ButtonBarWidth { get { return _ButtonBarWidth; } set { _ButtonBarWidth = value; } }


        /// <summary>
        /// An unchanged value returns at once. Under the ActiveSessions lock, a caller on the UI
        /// thread with a handle first ends its own session through ExitLock. If no session is then
        /// active, the layout is refreshed with null: posted through BeginInvoke when a handle
        /// exists, otherwise called directly.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string ContextInfo
        {
            get { return _ContextInfo; }
            set
            {
                if (_ContextInfo == value) return;
                _ContextInfo = value;
                lock (ActiveSessions)
                {
                    if (IsHandleCreated && !InvokeRequired)
                        ExitLock();
                    if (ActiveSession == null)
                        if (IsHandleCreated)
                            BeginInvoke(new RefreshLayoutInvoker(RefreshLayout), 
                                        new object[] { null });
                        else
                            RefreshLayout(null);
                }
            }
        }
        /// <summary>
        /// WorkInfo and WorkInfoColor store the value and refresh with whichever session is
        /// currently active.
        /// </summary>
        public string WorkInfo
        {
            get { return _WorkInfo; }
            set
            {
                _WorkInfo = value;
                RefreshLayout();
            }
        }
        public Color WorkInfoColor
        {
            get { return _WorkInfoColor; }
            set
            {
                _WorkInfoColor = value;
                RefreshLayout();
            }
        }

        private void RefreshLayout()
        {
            RefreshLayout(ActiveSession);
        }
        /// <summary>
        /// Destroyed sessions are ignored, and calls from other threads re-post themselves to the
        /// UI thread. On the UI thread with a handle, only the session still at the end of
        /// ActiveSessions is drawn; layout is suspended around RefreshLayoutImpl and resumed in
        /// finally even if drawing throws, then the control repaints and pumps messages. Without a
        /// handle it subscribes to VisibleChanged and retries once the control becomes visible. A
        /// null S reaches RefreshLayoutImpl only when no session is active.
        /// </summary>
        private void RefreshLayout(Session S)
        {
            if (S != null && !S.IsValid) return;
            if (InvokeRequired)
            {
                BeginInvoke(new RefreshLayoutInvoker(RefreshLayout), new object[] { S });
                return;
            }
            if (IsHandleCreated)
            {
                lock (ActiveSessions)
                {
                    if (ActiveSession != S) return;
                    SuspendLayout();
                    try { RefreshLayoutImpl(S); }
                    finally { ResumeLayout(); }
                }
                Refresh();
                DoEvents();
            }
            else
                VisibleChanged += new EventHandler(Wo5StatusBar_VisibleChanged_RefreshLayout);
        }

        /// <summary>
        /// Removes its own subscription on the first visible notification, so each subscription
        /// triggers a single refresh.
        /// </summary>
        private void Wo5StatusBar_VisibleChanged_RefreshLayout(object sender, EventArgs e)
        {
            if (Visible)
            {
                VisibleChanged -= new EventHandler(Wo5StatusBar_VisibleChanged_RefreshLayout);
                RefreshLayout();
            }
        }

        /// <summary>
        /// Called on the UI thread with layout suspended and ActiveSessions locked; S is null when
        /// no session is active.
        /// </summary>
        protected virtual void RefreshLayoutImpl(Session S) { }


        /// <summary>
        /// The main progress state occupies the values 16, 32 and 48, and the sub progress state
        /// occupies 1, 2 and 3. Each combined member is the bitwise OR of one from each, e.g.
        /// MainStepping_SubPromille = 32 | 3 = 35.
        /// </summary>
        protected enum PromilleMode : int
        {
            Off = 0,
            MainRunning = 16,
            MainStepping = 32,
            MainPromille = 48,

            SubRunning = 1,
            SubStepping = 2,
            SubPromille = 3,

            MainRunning_SubRunning = 17, MainRunning_SubStepping = 18, MainRunning_SubPromille = 19,
            MainStepping_SubRunning = 33, MainStepping_SubStepping = 34, MainStepping_SubPromille = 35,
            MainPromille_SubRunning = 49, MainPromille_SubStepping = 50, MainPromille_SubPromille = 51
        }
        /// <summary>
        /// For each bar, an unused bar gives 0, a value of -2 gives Running, -1 gives Stepping and
        /// any other value gives Promille. Example: main used at -1 and sub used at 500 give 32 | 3
        /// = 35, MainStepping_SubPromille. A new Session starts both values at -2, so a bar that
        /// has just been switched on reports Running.
        /// </summary>
        protected PromilleMode getPromilleMode(Session S)
        {
            return (PromilleMode)((
                        !S.useMainProcesseFeedback ? 0 :
                        S.MainProgressPromille == -2 ? 16 :
                        S.MainProgressPromille == -1 ? 32 : 48
                        ) |
                (!S.useSubProcesseFeedback ? 0 :
                        S.SubProgresPromille == -2 ? 1 :
                        S.SubProgresPromille == -1 ? 2 : 3)
                        );
        }
        #endregion
        #region IOperationFeedback Members

        public event AbortRequestHandler AbortRequest;
        /// <summary>
        /// Always reports false and ignores assignment unless a derived class overrides it.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public virtual bool IsAbortable
        {
            get { return false; }
            set { }
        }


        /// <summary>
        /// Each Use* flag reads or writes the calling thread's session through EnterLock. Even a
        /// get creates that session if needed and makes it the displayed one. A setter refreshes
        /// only when the flag actually changes.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool UseMainProcesseFeedback
        {
            get { return EnterLock().useMainProcesseFeedback; }
            set
            {
                Session S = EnterLock();
                if (value != S.useMainProcesseFeedback)
                {
                    S.useMainProcesseFeedback = value;
                    RefreshLayout(S);
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool UseSubProcesseFeedback
        {
            get { return EnterLock().useSubProcesseFeedback; }
            set
            {
                Session S = EnterLock();
                if (value != S.useSubProcesseFeedback)
                {
                    S.useSubProcesseFeedback = value;
                    RefreshLayout(S);
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool UseDoingMessageFeedback
        {
            get { return EnterLock().useDoingMessageFeedback; }
            set
            {
                Session S = EnterLock();
                if (value != S.useDoingMessageFeedback)
                {
                    S.useDoingMessageFeedback = value;
                    RefreshLayout(S);
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool UseDoneMessageFeedback
        {
            get { return EnterLock().useDoneMessageFeedback; }
            set
            {
                Session S = EnterLock();
                if (value != S.useDoneMessageFeedback)
                {
                    S.useDoneMessageFeedback = value;
                    RefreshLayout(S);
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool UseUserMessageFeedback
        {
            get { return EnterLock().useUserMessageFeedback; }
            set
            {
                Session S = EnterLock();
                if (value != S.useUserMessageFeedback)
                {
                    S.useUserMessageFeedback = value;
                    RefreshLayout(S);
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool UseErrorMessageFeedback
        {
            get { return EnterLock().useErrorMessageFeedback; }
            set
            {
                Session S = EnterLock();
                if (value != S.useErrorMessageFeedback)
                {
                    S.useErrorMessageFeedback = value;
                    RefreshLayout(S);
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool UseMessageFeedback
        {
            get { return EnterLock().useMessageFeedback; }
            set 
            {
                Session S = EnterLock();
                if (value != S.useMessageFeedback)
                {
                    S.useMessageFeedback = value;
                    RefreshLayout(S);
                }
            }
        }


        /// <summary>
        /// Setting progress triggers the session, switches its bar on, stores the value and
        /// refreshes every time, even when the value is unchanged; PromilleSubProcess does the same
        /// for the sub bar.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public int PromilleMainProcess
        {
            get { return EnterLock().MainProgressPromille; }
            set
            {
                Session S = EnterLock();
                Trigger(S);
                S.useMainProcesseFeedback = true;
                S.MainProgressPromille = value;
                RefreshLayout(S);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public int PromilleSubProcess
        {
            get { return EnterLock().SubProgresPromille; }
            set
            {
                Session S = EnterLock();
                Trigger(S);
                S.useSubProcesseFeedback = true;
                S.SubProgresPromille = value;
                RefreshLayout(S);
            }
        }


        public void Trigger()
        {
            Trigger(EnterLock());
        }
        /// <summary>
        /// Runs TriggerInvoked on the UI thread and posts it there when called from another thread.
        /// </summary>
        private void Trigger(Session S)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new TriggerInvokedInvoker(TriggerInvoked), S);
                return;
            }
            else
                TriggerInvoked(S);
        }
        private delegate void TriggerInvokedInvoker(Session S);
        private   void TriggerInvoked(Session S)
        {
            lock(ActiveSessions)
                if (ActiveSession == S)
                {
                     _ = S.MainProgressPromille;
                     _ = S.SubProgresPromille;
                }
        }

        /// <summary>
        /// The overload without a context uses the control's current ContextInfo. Every overload
        /// ends in SendMessageHandler with this control's hash code as ID, which the handler does
        /// not read.
        /// </summary>
        public void SendMessage(string Message, string Context, KitMessageType MessageType)
        {
            SendMessage(new KitMessage(Message, Context, MessageType));
        }
        public void SendMessage(KitMessage Message)
        {
            SendMessageHandler(this.GetHashCode(), Message);
        }
        public void SendMessage(string Message, KitMessageType MessageType)
        {
            SendMessage(new KitMessage(Message, ContextInfo, MessageType));
        }

        /// <summary>
        /// Message kinds are tested in the order doing, done, error, user, and only the first match
        /// applies. A doing message replaces the session's background context and text. Done and
        /// error messages append formatted log text and switch their flag on. A user message
        /// appends without switching any flag on. A message of none of these kinds still triggers
        /// and refreshes.
        /// </summary>
        public void SendMessageHandler(int ID, KitMessage Message)
        {
            Session S = EnterLock();
            Trigger(S);
            if (Message.IsDoingMessage)
            {
                S.useDoingMessageFeedback = true;
                S.BackgroundContext = Message.Context;
                S.BackgroundMessage = Message.Message;
            }
            else
                if (Message.IsDoneMessage)
                {
                    S.useDoneMessageFeedback = true;
                    S.LogingText.Append(FormatDoneMessage(Message));
                }
                else
                    if (Message.IsErrorMessage)
                    {
                        S.useErrorMessageFeedback = true;
                        S.LogingText.Append(  FormatErrorMessage(Message));
                    }
                    else
                        if (Message.IsUserMessage)
                        {
                            S.LogingText.Append(  FormatUserMessage(Message));
                        }

            RefreshLayout(S);
        }

        /// <summary>
        /// Placeholders: {0} newline, {1} short current time, {2} context, {3} message text, giving
        /// "##&lt;time&gt;#context## INFO", then the text on the next line. The error format adds
        /// the debug info as {4} between its marker lines.
        /// </summary>
        protected virtual string FormatUserMessage(KitMessage Message)
        {
            return String.Format(
                "##<{1}>#{2}## INFO{0}{3}{0}",
                        Environment.NewLine,
                        DateTime.Now.ToShortTimeString(), Message.Context, Message.Message);
        }

        protected virtual string FormatErrorMessage(KitMessage Message)
        {
            return String.Format(
                "######## FEHLER ########{0}##<{1}>#{2}##{0}{3}{0}  ##### DEBUG INFO ####{0}{4}{0}######## FEHLER ENDE ##{0}",
                        Environment.NewLine,
                        DateTime.Now.ToShortTimeString(), Message.Context, Message.Message, Message.DebugInfo);
        }
        protected  virtual string FormatDoneMessage(KitMessage Message)
        {
            return String.Format(
                "##<{1}>#{2}##{0}{3}{0}",
                        Environment.NewLine,
                        DateTime.Now.ToShortTimeString(), Message.Context, Message.Message);
        }
        protected virtual string FormatDoingMessage(KitMessage Message)
        {
            return String.Format("Kontext: {1}{0}Operation:{0}{2}",
                                      Environment.NewLine,
                                      Message.Context, 
                                      Message.Message);
        }

        /// <summary>
        /// From a worker thread the caller's session is ended right there, because ExitLock finds
        /// sessions by the current thread. Finished then re-posts itself, and the UI thread
        /// refreshes with whatever session is active at that point.
        /// </summary>
        public void Finished()
        {
            if (InvokeRequired)
            {
                ExitLock();
                BeginInvoke(new ThreadStart(Finished));
                return;
            }
            RefreshLayout();
        }

        /// <summary>
        /// Looks up the caller's session without creating one, so S may be null. The returned
        /// object keeps a fresh session in place until it is disposed, which makes it suited to a
        /// using block.
        /// </summary>
        public IDisposable InjectFeedbackSession()
        {
            Session S = EnterLock(false);

            return new FeedbackInjector(this, S);
        }

        private class FeedbackInjector : IDisposable
        {
            OKFeedbackControlBase owner;
            Session session;
            Session injected;
            public FeedbackInjector(OKFeedbackControlBase owner, Session session)
            {
                this.owner = owner;
                this.session = session;
                 
                // The thread's existing session is set aside before a new one is opened, so injected
                // feedback starts with an empty log and default progress.
                owner.ActiveSession = session;
                lock (owner.SessionDic)
                    owner.SessionDic.Remove(Thread.CurrentThread);
                // With the dictionary entry removed, EnterLock(true) creates a new Session for
                // this thread, which becomes the last in ActiveSessions and is drawn at once.
                owner.ActiveSession = injected = owner.EnterLock(true);
                owner.RefreshLayout(injected);
            }

            /// <summary>
            /// The injected session is moved back to the front, refreshed and then destroyed by
            /// ExitLock, which must run on the thread that created the injector because it removes
            /// the current thread's entry. A still-valid original session is then put back into the
            /// dictionary, made active and redrawn.
            /// </summary>
            public void Dispose()
            {
                owner.ActiveSession = injected;
                owner.Finished();
                owner.ExitLock();
                if (session == null || session.IsValid)
                {
                    if (session != null)
                        lock (owner.SessionDic)
                            owner.SessionDic[Thread.CurrentThread] = session;
                    owner.ActiveSession = session;
                    owner.RefreshLayout(session);
                }
            }
        }

        /// <summary>
        /// Per-thread feedback state. Destruct marks it invalid and drops its log; afterwards
        /// EnterLock replaces it and RefreshLayout skips it.
        /// </summary>
        protected sealed class Session
        {
            public Thread OwningThread;
            public bool useDoingMessageFeedback;  
            public bool useDoneMessageFeedback; 
            public bool useErrorMessageFeedback;
            public bool useMainProcesseFeedback;
            public bool useSubProcesseFeedback;
            public bool useUserMessageFeedback;
            public bool useMessageFeedback;
            public int MainProgressPromille = -2; 
            public int SubProgresPromille = -2; 
            public string BackgroundMessage = String.Empty; 
            public string BackgroundContext = String.Empty;
            public StringBuilder LogingText = new StringBuilder();



            public bool IsValid { get; private set;}

            public void Destruct()
            {
                IsValid = false;
                OwningThread = null;
                LogingText = null;
            }
            public Session(Thread OwningThread)
            {
                this.OwningThread = OwningThread;
                IsValid = true;
            }
        }
        /// <summary>
        /// Maps each thread to its session. Subscribing to Application.ThreadExit lets a thread
        /// that exits while holding a session finish it, unless the control is disposing or
        /// disposed. Unsubscribing on Disposed stops the static event from keeping a reference to
        /// the dictionary and its owner.
        /// </summary>
        protected sealed class SessionDictionary : Dictionary<Thread, OKFeedbackControlBase.Session>
        {
            OKFeedbackControlBase Owner;
            public SessionDictionary(OKFeedbackControlBase Owner)
            {
                this.Owner = Owner;
                Application.ThreadExit += Application_ThreadExit;
                Owner.Disposed += (s, e) => Application.ThreadExit -= Application_ThreadExit;
            }

            void Application_ThreadExit(object sender, EventArgs e)
            {
                if (Count == 0) return;
                if (ContainsKey(Thread.CurrentThread))
                    if (!Owner.Disposing && !Owner.IsDisposed)
                        Owner.Finished();
            }
        }
        /// <summary>
        /// Sessions in activation order, the last being the one displayed; it is also the lock
        /// object for display state.
        /// </summary>
        private LinkedList<Session> ActiveSessions = new LinkedList<Session>();
        protected StringBuilder LoggingText = new StringBuilder();
        protected string BackgroundContext = String.Empty;
        protected string BackgroundMessage = String.Empty;
        /// <summary>
        /// The getter returns the last session, or null when the list is empty. The setter ignores
        /// null and a session that is already last; otherwise it moves the existing node or appends
        /// a new one, so each session appears at most once. Example: [A, B, C], set A, gives [B, C,
        /// A].
        /// </summary>
        private Session ActiveSession
        {
            get
            {
                lock (ActiveSessions)
                {
                    if (ActiveSessions.Count == 0) return null;
                    return ActiveSessions.Last.Value;
                }
            }
            set
            {
                if (value == null) return;
                lock (ActiveSessions)
                {
                    if (ActiveSession == value) return;
                    LinkedListNode<Session> node = ActiveSessions.Find(value);
                    if (node == null)
                        node = new LinkedListNode<Session>(value);
                    else
                        ActiveSessions.Remove(node);
                    ActiveSessions.AddLast(node);
                }
            }
        }
        /// <summary>
        /// A destroyed entry for the thread is dropped from both the dictionary and the list. A new
        /// session is created when createSession is true; otherwise null is returned and the active
        /// session is left unchanged. Any session returned becomes the active one, so every
        /// feedback call brings its thread's session to the display.
        /// </summary>
        private Session EnterLock(bool createSession = true)
        {
            Session S;
            Thread T = Thread.CurrentThread;

            lock (SessionDic)
            if (!SessionDic.TryGetValue(T, out S) || S == null || !S.IsValid)
            {
                if (S != null && !S.IsValid)
                {
                    SessionDic.Remove(T);
                    ActiveSessions.Remove(S);
                }
                if (createSession)
                    lock (SessionDic)
                    {
                        S = new Session(T);
                        SessionDic.Add(T, S);
                    }
                else
                    return null;
            }
            ActiveSession = S;
            return S;
        }
        /// <summary>
        /// Removes the calling thread's entry and destroys its session so later refreshes for it
        /// are skipped; it does nothing when the thread has none.
        /// </summary>
        private void ExitLock()
        {
            Session S = null;
            lock (SessionDic)
            {
                Thread T = Thread.CurrentThread;
                SessionDic.TryGetValue(T, out S);
                SessionDic.Remove(T);
            }
            if (S != null)
                lock (ActiveSessions)
                {
                    ActiveSessions.Remove(S);
                    S.Destruct();
                }
        }

        /// <summary>
        /// Calls from threads other than the UI thread are ignored; only the UI thread pumps
        /// messages here.
        /// </summary>
        public void Idle()
        {
            if (InvokeRequired)
                return;
            DoEvents();
        }

        #endregion

        #region IPlugin Members
        /// <summary>
        /// Reports IOperationFeedback as the interface this plugin provides.
        /// </summary>
        public System.Type PluginType
        {
            get { return typeof(IOperationFeedback); }
        }

        public void Initialize(IxvoTia.OfficeKit.RemoteLoader.PluginHostInfo.PluginInitInfo PluginInit, FrameworksGlobalObjects ObjectBag)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion

        #region IPluginEqualityHandling Members

        /// <summary>
        /// The three equality checks delegate to PluginEqualityHandling with this instance as the
        /// first operand.
        /// </summary>
        public bool IsEqual(IPluginEqualityHandling Testee)
        {
            return PluginEqualityHandling.IsEqual(this, Testee);
        }

        public bool IsEqualInstance(IPluginEqualityHandling Testee)
        {
            return PluginEqualityHandling.IsEqualInstance(this, Testee);
        }

        public bool IsEqualType(IPluginEqualityHandling Testee)
        {
            return PluginEqualityHandling.IsEqualType(this, Testee);
        }


        #endregion

        #region IKitLifetimeClient Members

        /// <summary>
        /// Both lifetime calls delegate to KITLifetimeService with this instance.
        /// </summary>
        public void LiveWith(object LifetimeGuard)
        {
            KITLifetimeService.LiveWith(this, LifetimeGuard);
        }

        public void LiveWithout(object LifetimeGuard)
        {
            KITLifetimeService.LiveWithout(this, LifetimeGuard);
        }

        System.Collections.Generic.List<IxvoTia.OfficeKit.LifetimeServices.IKitSponsor> 
                                    _LifetimeGuards = new List<IKitSponsor> ();
        /// <summary>
        /// Returns the list itself, so callers that add or remove guards change this control's list
        /// directly.
        /// </summary>
        public System.Collections.Generic.List<IxvoTia.OfficeKit.LifetimeServices.IKitSponsor> 
                                     LifetimeGuards
        {
            get { return _LifetimeGuards; }
        }

        #endregion

        #region ISponsor Members

        public TimeSpan Renewal(
                                         System.Runtime.Remoting.Lifetime.ILease lease)
        {
            return TimeSpan.Zero;
        }

        #endregion


        public string GetMessageLog()
        {
            return "Logging wird hier noch nicht unterstützt!";
        }
    }
}
