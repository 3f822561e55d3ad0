/*
 * Shows the progress and messages of a background operation in a window. Callers on any thread set
 * per-mille progress, send doing/done/error/user messages, and finally call Finished. Most entry
 * points take SyncLock and re-route themselves to the UI thread with Invoke or BeginInvoke. The
 * constructor decides when the window appears: at once, after a timer delay, minimized after a
 * delay, or on its own message-loop thread. Each Use…Feedback flag toggles a panel, and
 * RefreshLayout recomputes the window height from the visible panels. Messages that arrive before
 * the window handle exists are buffered in Doing and Logging and flushed by the first message
 * handled after the handle is created.
 */
using System;
using System.Linq;
using System.Text;
using static IxvoTia.OfficeKit.Helpers.OperationThread;
using System.Windows.Forms;
using System.Threading;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.Wo5.GUITools;

namespace IxvoTia.OfficeKit.Helpers
{
    public partial class OperationFeedbackForm : KitWindow, IOperationFeedback, IxvoTia.OfficeKit.LifetimeServices.IKitLifetimeClient
    {
        /// <summary>
        /// Raised with no arguments by AbortOperationButton_Click; nothing is raised when no
        /// handler is attached.
        /// </summary>
        public event AbortRequestHandler AbortRequest;
        /// <summary>
        /// Signature used to queue SendMessageHandler onto the UI thread through BeginInvoke.
        /// </summary>
        private delegate void KitMessageHandler(int ID, KitMessage Message);
        /// <summary>
        /// Set by the MinValue branch of the constructor and by PrepareShowInvoke, either to the
        /// caller's thread or to a new thread that runs the form's message loop.
        /// </summary>
        private Thread thread;
        /// <summary>
        /// When false, a timer tick only sets it back to true, so showing waits one more interval.
        /// </summary>
        private bool ShowNow = true;
        /// <summary>
        /// Context given to messages sent through the SendMessage overload that takes no context.
        /// </summary>
        private string OwnContext;

        /// <summary>
        /// Colour style built in the constructor, read by CustomSettings, and disposed and nulled
        /// in Dispose.
        /// </summary>
        public PluginColorStyle PCS { get; private set; }

        /// <summary>
        /// Builds the designer controls, then switches to DPI scaling based on 96 DPI.
        /// RefreshLayout(false) applies the default flags without showing the window: only main
        /// progress is on, so only ProgressPanel stays visible, at 121 - 59 = 62 designer pixels.
        /// </summary>
        private OperationFeedbackForm()
        {
            SuspendLayout();
            InitializeComponent();
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            this.ResumeLayout(false);

            RefreshLayout(false);
            PCS = new PluginColorStyle(
                    System.Drawing.ColorTranslator.FromHtml("#270EE2"));
        }
        /// <summary>
        /// Uses the message context as the window title too.
        /// </summary>
        public OperationFeedbackForm(string MessageContext, TimeSpan WaitBeforeShow)
            : this(MessageContext, MessageContext, WaitBeforeShow)
        {
        }
        /// <summary>
        /// WaitBeforeShow selects the show mode. MinValue runs PrepareShowInvoke on the current
        /// thread. Zero shows now, or defers to Idle while no handle exists. A positive span starts
        /// the timer with that interval. Any other negative span starts the timer with its absolute
        /// value and a minimized window; for example, -2 seconds gives Interval 2000.
        /// </summary>
        public OperationFeedbackForm(string Title,string MessageContext, TimeSpan WaitBeforeShow) : this()
        {
            this.OwnContext=MessageContext;
            Text = Title;
            // Must be tested before the negative branch, because MinValue is itself negative.
            if (WaitBeforeShow.Equals(TimeSpan.MinValue))
            {
                thread = Thread.CurrentThread;
                PrepareShowInvoke(Thread.CurrentThread);
            }
            else if (WaitBeforeShow.Equals(TimeSpan.Zero))
            {
                ShowInvoke();
            }
            else if (TimeSpan.Compare(WaitBeforeShow, TimeSpan.Zero) > 0)
            {
                DelayShowTimer.Interval = (int)WaitBeforeShow.TotalMilliseconds;
                DelayShowTimer.Enabled = true;
            }
            else
            {
                DelayShowTimer.Interval = (int)WaitBeforeShow.Negate().TotalMilliseconds;
                WindowState = FormWindowState.Minimized;
                DelayShowTimer.Enabled = true;
            }
        }


        /// <summary>
        /// With no message loop on the calling thread, a new thread runs Application.Run(this),
        /// which shows the form inside that thread's loop. Otherwise, reading Handle creates the
        /// handle if it is missing, and the form is shown from the given thread.
        /// </summary>
        private void PrepareShowInvoke(Thread thread)
        {
            if (!Application.MessageLoop)
            {
                this.thread = new Thread(p => Application.Run(this));
                this.thread.Start();
            }
            else if (Handle != IntPtr.Zero)
            {
                this.thread = thread;
                ShowInvoke();
            }

        }
        /// <summary>
        /// The first tick with ShowNow set stops and disposes the timer, then shows the form unless
        /// it was disposed in the meantime.
        /// </summary>
        private void DelayShowTimer_Tick(object sender, EventArgs e)
        {
            if (ShowNow)
            {
                DelayShowTimer.Enabled = false;
                DelayShowTimer.Dispose();
                if (!IsDisposed)
                    this.Show();
            }
            else
            {
                ShowNow = true;
            }
        }
        /// <summary>
        /// Monitor lock shared by the show, layout, progress, message and finish paths. It is
        /// re-entrant on one thread, so nested paths such as SendMessageHandler → property setter →
        /// RefreshLayout do not block themselves.
        /// </summary>
        private readonly Object SyncLock = new Object();

        /// <summary>
        /// Records a show requested before the handle existed. Idle acts on it and Finished clears
        /// it.
        /// </summary>
        private bool ShowOnIdle = false;
        /// <summary>
        /// The first call without a handle only records ShowOnIdle and returns. A further call
        /// while the flag is still set goes on to show. DoEvents afterwards lets the window paint
        /// straight away.
        /// </summary>
        private void ShowInvoke()
        {
            lock (SyncLock)
            {
                if (!IsHandleCreated && !ShowOnIdle)
                {
                    ShowOnIdle = true;
                    return;
                }
                if (InvokeRequired)
                {
                    Invoke(new ThreadStart(ShowInvoke));
                    return;
                }
                Show();
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Set on the first Shown event; RefreshLayout(true) calls ShowInvoke only while it is
        /// false.
        /// </summary>
        private bool IsShown = false;
        /// <summary>
        /// Disposing the delay timer on the first show stops a pending tick from showing the form
        /// again. The layout is then recomputed for the now visible window.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            lock (SyncLock)
            {
                if (!IsShown) DelayShowTimer.Dispose();
                IsShown = true;
                RefreshLayout();
                base.OnShown(e);
            }
        }

        /// <summary>
        /// Colours are applied after the base load has run.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            CustomSettings();
        }

        /// <summary>
        /// Progress panels get the medium tone with white labels; the other panels and the form use
        /// lighter tones from PCS.
        /// </summary>
        private void CustomSettings()
        {
            this.BackColor = PCS.Heller;
            DoingPanel.StateCommon.Color1 = PCS.Hell;
            LogingPanel.StateCommon.Color1 = PCS.Hell;
            ProgressPanel.StateCommon.Color1 = PCS.Mittel; SubProgressPanel.StateCommon.Color1 = PCS.Mittel;
            AbortPanel.StateCommon.Color1 = PCS.Hell;
            StyleHelper.FeedbackInfoStyle(DoingTextBox, PCS);
            StyleHelper.FeedbackInfoStyle(LogingTextBox, PCS);
            TeilaufgabeLbl.ForeColor = PCS.White;
            FortschrittLbl.ForeColor = PCS.White;
            StyleHelper.FeedbackStyle(AbortOperationButton, PCS);
        }

        /// <summary>
        /// Blocks re-entry. SetProgressFeedbackLayout can set PromilleMainProcess, whose setter
        /// flips UseMainProcesseFeedback and calls RefreshLayout again while a layout pass is still
        /// running.
        /// </summary>
        private bool InsideRefreshLayout = false;
        /// <summary>
        /// Does nothing before the handle exists. From another thread it is queued asynchronously
        /// and returns at once. On the UI thread it runs a visible layout pass and repaints.
        /// </summary>
        private void RefreshLayout()
        {
            lock (SyncLock)
            {
                if (!IsHandleCreated) return;
                if (InvokeRequired)
                {
                    BeginInvoke(new ThreadStart(RefreshLayout));
                    return;
                }
                RefreshLayout(true);
                Refresh();
            }
        }
        /// <summary>
        /// Stacks the top-docked panels by summing the heights of the visible ones, so hiding a
        /// panel collapses the window. For example, abortable with doing text and main progress
        /// only gives frame + 50 + 180 + 62 designer pixels.
        /// </summary>
        private void RefreshLayout(bool visible)
        {
            if (InsideRefreshLayout) return;
            InsideRefreshLayout = true;
            try
            {
                
                this.SuspendLayout();
                // Starts from the non-client part of the window, the title bar and borders.
                int DeltaHeight = Height - this.ClientSize.Height;

                if (IsAbortable) DeltaHeight += AbortPanel.Height;
                AbortPanel.Visible = IsAbortable;

                if (UseDoingMessageFeedback) DeltaHeight += DoingPanel.Height;
                DoingPanel.Visible = UseDoingMessageFeedback;

                if (UseDoneMessageFeedback || UseErrorMessageFeedback)
                    DeltaHeight += LogingPanel.Height;
                LogingPanel.Visible = UseDoneMessageFeedback || UseErrorMessageFeedback;

                // Progress height depends on whether the sub bar is on; see
                // GetProgressFeedbackHeight.
                if (UseMainProcesseFeedback || UseSubProcesseFeedback)
                    DeltaHeight += GetProgressFeedbackHeight();
                SetProgressFeedbackLayout();

                // WinForms clamps the height to the form's MaximumSize of 600.
                Height = DeltaHeight;

                this.ResumeLayout();

                // Only visible passes show the window; the constructor's pass keeps it hidden.
                if (visible)
                {
                    if (!IsShown) ShowInvoke();
                    if ((!IsDisposed) && (!Disposing))
                        Visible = true;
                }
            }
            finally
            {
                InsideRefreshLayout = false;
            }
        }

        /// <summary>
        /// MaximumSize is used because ProgressPanel.Height is overwritten from this result. Sub on
        /// gives 121 (both bars); main only gives 121 - 59 = 62; neither gives 0.
        /// </summary>
        private int GetProgressFeedbackHeight()
        {
            if (UseSubProcesseFeedback)
            {
                return ProgressPanel.MaximumSize.Height;
            }
            if (UseMainProcesseFeedback)
            {
                return ProgressPanel.MaximumSize.Height - SubProgressPanel.Height;
            }
            return 0;
        }

        /// <summary>
        /// When only the sub bar is requested, setting PromilleMainProcess to -2 turns main
        /// feedback on in marquee mode, so the sub bar never shows alone.
        /// </summary>
        private void SetProgressFeedbackLayout()
        {
            bool ProgressFeedback = UseMainProcesseFeedback
                || UseSubProcesseFeedback;

            bool OnlySub = !UseMainProcesseFeedback && UseSubProcesseFeedback;

            ProgressPanel.Height = GetProgressFeedbackHeight();
            if (OnlySub) PromilleMainProcess = -2;

            SubProgressPanel.Visible = UseSubProcesseFeedback;
            ProgressPanel.Visible = ProgressFeedback;
        }

        private bool isAbortable;
        /// <summary>
        /// This setter and the other Use… setters below relayout only when the value actually
        /// changes, so repeated assignments cost nothing.
        /// </summary>
        public bool IsAbortable
        {
            get { return isAbortable; }
            set
            {
                if (value != isAbortable)
                {
                    isAbortable = value;
                    RefreshLayout();
                }
            }
        }

        private bool useMainProcesseFeedback = true;
        /// <summary>
        /// The only feedback flag that defaults to true.
        /// </summary>
        public bool UseMainProcesseFeedback
        {
            get { return useMainProcesseFeedback; }
            set
            {
                if (value != useMainProcesseFeedback)
                {
                    useMainProcesseFeedback = value;
                    RefreshLayout();
                }
            }
        }
        private bool useSubProcesseFeedback;
        public bool UseSubProcesseFeedback
        {
            get { return useSubProcesseFeedback; }
            set
            {
                if (value != useSubProcesseFeedback)
                {
                    useSubProcesseFeedback = value;
                    RefreshLayout();
                }
            }
        }
        private bool useDoingMessageFeedback;
        public bool UseDoingMessageFeedback
        {
            get { return useDoingMessageFeedback; }
            set
            {
                if (value != useDoingMessageFeedback)
                {
                    useDoingMessageFeedback = value;
                    RefreshLayout();
                }
            }
        }
        private bool useDoneMessageFeedback;
        public bool UseDoneMessageFeedback
        {
            get { return useDoneMessageFeedback; }
            set
            {
                if (value != useDoneMessageFeedback)
                {
                    useDoneMessageFeedback = value;
                    RefreshLayout();
                }
            }
        }
        private bool useUserMessageFeedback;
        public bool UseUserMessageFeedback
        {
            get { return useUserMessageFeedback; }
            set
            {
                if (value != useUserMessageFeedback)
                {
                    useUserMessageFeedback = value;
                    RefreshLayout();
                }
            }
        }
        private bool useErrorMessageFeedback;
        public bool UseErrorMessageFeedback
        {
            get { return useErrorMessageFeedback; }
            set
            {
                if (value != useErrorMessageFeedback)
                {
                    useErrorMessageFeedback = value;
                    RefreshLayout();
                }
            }
        }
        private bool useMessageFeedback;
        public bool UseMessageFeedback
        {
            get { return useMessageFeedback; }
            set
            {
                if (value != useMessageFeedback)
                {
                    useMessageFeedback = value;
                    RefreshLayout();
                }
            }
        }

        /// <summary>
        /// Per-mille value on a bar with Maximum 1000. While the bar is in marquee style, the
        /// getter returns the stored mode (-2 or -1) instead of the bar value. Setting any value
        /// switches main feedback on. Values other than -2 and -1 go to ProgressBar.Value, which
        /// rejects anything outside 0..1000.
        /// </summary>
        public int PromilleMainProcess
        {
            get
            {
                if (MainprogressBar.Style == ProgressBarStyle.Marquee)
                    return MainProgressMode;
                return MainprogressBar.Value;
            }
            set
            {
                UseMainProcesseFeedback = true;
                PromilleSet(value, MainprogressBar,ref MainProgressMode);
            }
        }
        /// <summary>
        /// Same contract as PromilleMainProcess, applied to the sub bar and UseSubProcesseFeedback.
        /// </summary>
        public int PromilleSubProcess
        {
            get
            {
                if (SubProgressBar.Style == ProgressBarStyle.Marquee)
                    return SubProgressMode;
                return SubProgressBar.Value;
            }
            set
            {
                UseSubProcesseFeedback = true;
                PromilleSet(value, SubProgressBar,ref SubProgressMode);
            }
        }

        /// <summary>
        /// Mode per bar: -2 and -1 keep the bar in marquee style, and Trigger acts only on bars in
        /// mode -1. Any other value is the last continuous value.
        /// </summary>
        private int MainProgressMode = -2;
        private int SubProgressMode = -2;

        /// <summary>
        /// Only the style assignment belongs to each if below; Mode is assigned whether or not the
        /// style changed.
        /// </summary>
        private void PromilleSet(int value, ProgressBar PB, ref int Mode)
        {
            lock (SyncLock)
            {
                // Off the UI thread the call is queued and returns at once. C# does not allow a
                // ref parameter inside a lambda, so the matching field is named once per bar.
                if (InvokeRequired)
                {
                    // Queued to the UI thread. The mode field that belongs to the bar is passed by
                    // reference there.
                    if (PB == MainprogressBar)
                        BeginInvoke(new MethodInvoker(() => PromilleSet(value, PB, ref MainProgressMode)));
                    else
                        BeginInvoke(new MethodInvoker(() => PromilleSet(value, PB, ref SubProgressMode)));
                    return;
                }
                switch (value)
                {
                    case -2:
                        if (PB.Style != ProgressBarStyle.Marquee)
                            PB.Style = ProgressBarStyle.Marquee; Mode = -2;
                        break;
                    case -1:
                        if (PB.Style != ProgressBarStyle.Marquee)
                            PB.Style = ProgressBarStyle.Marquee; Mode = -1;
                        break;
                    default:
                        // Leaving marquee resets the step sign and RightToLeftLayout that Trigger
                        // may have flipped.
                        if (PB.Style != ProgressBarStyle.Continuous)
                        {
                            PB.Style = ProgressBarStyle.Continuous;
                            PB.Step = Math.Abs(PB.Step);
                            PB.RightToLeftLayout = false;
                        }
                        PB.Value = value; Mode = value; break;
                }
                Trigger();
            }
        }
        /// <summary>
        /// Called after every progress change and every message. Off the UI thread it is queued. It
        /// steps only the bars whose mode is -1 and reverses the step once a bar reaches Maximum.
        /// </summary>
        public void Trigger()
        {
            lock (SyncLock)
            {
                if (InvokeRequired)
                {
                    BeginInvoke(new ThreadStart(Trigger));
                    return;
                }
                if (MainProgressMode == -1)
                {
                    MainprogressBar.PerformStep();
                    if (MainprogressBar.Value >= MainprogressBar.Maximum)
                    {
                        MainprogressBar.RightToLeftLayout = !MainprogressBar.RightToLeftLayout;
                        MainprogressBar.Step = -MainprogressBar.Step;
                    }
                }
                if (SubProgressMode == -1)
                {
                    SubProgressBar.PerformStep();
                    if (SubProgressBar.Value >= SubProgressBar.Maximum)
                    {
                        SubProgressBar.RightToLeftLayout = !SubProgressBar.RightToLeftLayout;
                        SubProgressBar.Step = -SubProgressBar.Step;
                    }
                }
            }
        }

        /// <summary>
        /// Done, error and user texts collected before the handle exists. It is set to null once
        /// flushed, after which texts go straight to LogingTextBox. It is locked on itself and
        /// re-checked for null inside the lock.
        /// </summary>
        private StringBuilder Logging = new StringBuilder();
        /// <summary>
        /// Holds only the latest doing text from before the handle exists, because each doing
        /// message overwrites it.
        /// </summary>
        private String Doing;


        /// <summary>
        /// All overloads end in SendMessageHandler, with the form's hash code as ID.
        /// </summary>
        public void SendMessage(string Message, string Context, KitMessageType MessageType)
        {
            SendMessage(new KitMessage(Message, Context, MessageType));
        }
        public void SendMessage(KitMessage Message)
        {
            SendMessageHandler(GetHashCode(), Message);
        }
        public void SendMessage(string Message,KitMessageType MessageType)
        {
            SendMessage(new KitMessage(Message, OwnContext, MessageType));
        }

        /// <summary>
        /// Without a handle and not disposing, texts are buffered. Otherwise the buffers are
        /// flushed first, so older texts come before the current one. A doing message replaces
        /// DoingTextBox; done, error and user messages append to LogingTextBox.
        /// </summary>
        public void SendMessageHandler(int ID, KitMessage Message)
        {
            lock (SyncLock)
            {
                if (InvokeRequired)
                {
                    BeginInvoke(new KitMessageHandler(SendMessageHandler), ID, Message);
                    return;
                }

                bool isnorenderd = ((!IsHandleCreated) && (!Disposing) && (!IsDisposed));

                if (!isnorenderd)
                {
                    if (Doing!=null)
                    {
                        if (!IsDisposed)
                        {
                            UseDoingMessageFeedback = true;
                            DoingTextBox.Text = Doing;
                        }
                        Doing = null;
                    }
                    // Null is checked again inside the lock because the buffer is nulled after its
                    // contents are flushed.
                    if (Logging != null) lock (Logging)
                        if (Logging != null)
                        {
                            if (!IsDisposed)
                            {
                                UseErrorMessageFeedback = true;
                                UseDoneMessageFeedback = true;
                                if (Logging != null) LogingTextBox.AppendText(Logging.ToString());
                            }
                            Logging = null;
                        }
                }
                string Text = null;
                if (Message.IsDoingMessage)
                {
                    if (isnorenderd)
                        Doing = Text = FormatDoingMessage(Message);
                    else
                    {
                        UseDoingMessageFeedback = true;
                        DoingTextBox.Text = Text = FormatDoingMessage(Message);
                    }
                }
                else if (Message.IsDoneMessage)
                {
                    if (isnorenderd && Logging != null) lock (Logging)
                            if (Logging != null) Logging.Append(Text = FormatDoneMessage(Message));
                    // Writes directly once the form is rendered or the buffer has already been
                    // flushed.
                    if (!isnorenderd || Logging == null)
                    {
                        UseDoneMessageFeedback = true;
                        LogingTextBox.AppendText(Text = FormatDoneMessage(Message));
                    }
                }
                else if (Message.IsErrorMessage)
                {
                    if (isnorenderd && Logging != null) lock (Logging)
                            if (Logging != null) Logging.Append(Text = FormatErrorMessage(Message));
                    if (!isnorenderd || Logging == null)
                    {
                        UseErrorMessageFeedback = true;
                        LogingTextBox.AppendText(Text = FormatErrorMessage(Message));
                    }
                }
                else if (Message.IsUserMessage)
                {
                    if (isnorenderd && Logging != null) lock (Logging)
                            if (Logging != null) Logging.Append(Text = FormatUserMessage(Message));
                    // User messages append without switching on any feedback panel.
                    if (!isnorenderd || Logging == null)
                        LogingTextBox.AppendText(Text = FormatUserMessage(Message));
                }
                
                // Text stays null when the message matches none of the four kinds.
                System.Diagnostics.Trace.WriteIf(RemoteLoader.Loader.PublicTrace.TraceVerbose, Text, "OperationFeedbackForm.SendMessage");

                Trigger();
            }
        }

        /// <summary>
        /// Gives, for example, "##&lt;14:05&gt;#Ctx## INFO" followed by the message on its own
        /// line, using the current culture's short time format.
        /// </summary>
        private string FormatUserMessage(KitMessage Message)
        {
            return string.Format("##<{1}>#{2}## INFO{0}{3}{0}", 
                Environment.NewLine, 
                DateTime.Now.ToShortTimeString(), 
                Message.Context, Message.Message);
        }
        /// <summary>
        /// Frames context, message and DebugInfo between FEHLER marker lines, one item per line.
        /// </summary>
        private string FormatErrorMessage(KitMessage Message)
        {
            return string.Format("######## FEHLER ########{0}##<{1}>#{2}##{0}{3}{0}  ##### DEBUG INFO ####{0}{4}{0}######## FEHLER ENDE ##{0}",
                Environment.NewLine,
                DateTime.Now.ToShortTimeString(),
                Message.Context,
                Message.Message,
                Message.DebugInfo
                );
        }
        /// <summary>
        /// Gives "Ctx (14:05)", then the message, then a blank line.
        /// </summary>
        private string FormatDoneMessage(KitMessage Message)
        {
            return string.Format("{2} ({1}){0}{3}{0}{0}",
               Environment.NewLine,
               DateTime.Now.ToShortTimeString(),
               Message.Context, Message.Message);
        }
        /// <summary>
        /// Has no time stamp because the text replaces the doing box rather than piling up.
        /// </summary>
        private string FormatDoingMessage(KitMessage Message)
        {
            return string.Format("Kontext: {1}{0}{0}Operation:{0}{2}",
                Environment.NewLine,
                Message.Context, Message.Message);
        }
        /// <summary>
        /// Only raises AbortRequest; the form stays open.
        /// </summary>
        private void AbortOperationButton_Click(object sender, EventArgs e)
        {
            if (AbortRequest != null)
                AbortRequest();
        }

        /// <summary>
        /// Queued when called off the UI thread. If error feedback was used, the log box text goes
        /// to a file named after the window title plus ".err". ShowOnIdle is cleared so a later
        /// Idle cannot show the closed form.
        /// </summary>
        public void Finished()
        {
            lock (SyncLock)
            {
                if (InvokeRequired)
                {
                    BeginInvoke(new ThreadStart(Finished));
                    return;
                }
                if ((!IsDisposed) && (!Disposing))
                    if (UseErrorMessageFeedback)
                        OfficeKit.ErrorHandling.ErrorHandler.WriteMessageFileToLog(Text+".err",LogingTextBox.Text);
                ShowOnIdle = false;
                Close();
            }
        }
        /// <summary>
        /// Shows a deferred window on the calling thread and returns. With no handle, or from a
        /// non-UI thread, it does nothing else. DoEvents runs after the lock is released, so other
        /// threads are not held up while queued messages are processed.
        /// </summary>
        public void Idle()
        {
            lock (SyncLock)
            {
                if ((!IsHandleCreated) && (ShowOnIdle))
                {
                    ShowOnIdle = false;
                    Show();
                    return;
                }
                if (!IsHandleCreated) return;
                if (InvokeRequired) return;
            }

            Application.DoEvents();
        }

        /// <summary>
        /// Puts text still waiting in the buffer before the text already in the log box.
        /// </summary>
        public string GetMessageLog()
        {
            string tLogging = string.Empty;
            if (Logging != null)
            {
                lock (Logging)
                {
                    if (Logging != null)
                        tLogging = Logging.ToString() + Environment.NewLine;
                }
            }
            return tLogging + LogingTextBox.Text;
        }

        #region IKitLifetimeHandling

        /// <summary>
        /// Hands this form and the guard to KITLifetimeService.
        /// </summary>
        public void LiveWith(object LifetimeGuard)
        {
            IxvoTia.OfficeKit.LifetimeServices.KITLifetimeService.LiveWith(this, LifetimeGuard);
        }

        /// <summary>
        /// Counterpart of LiveWith; removes the link through the same service.
        /// </summary>
        public void LiveWithout(object LifetimeGuard)
        {
            IxvoTia.OfficeKit.LifetimeServices.KITLifetimeService.LiveWithout(this, LifetimeGuard);
        }

        /// <summary>
        /// Sponsor list exposed by LifetimeGuards; the getter returns this same instance every
        /// time.
        /// </summary>
        private readonly System.Collections.Generic.List<IxvoTia.OfficeKit.LifetimeServices.IKitSponsor> _LifetimeGuards = new System.Collections.Generic.List<IxvoTia.OfficeKit.LifetimeServices.IKitSponsor>();

        public System.Collections.Generic.List<IxvoTia.OfficeKit.LifetimeServices.IKitSponsor> LifetimeGuards
        {
            get { return _LifetimeGuards; }
        }

        #endregion
    }
}
