/*
 * Runs a delegate on its own STA background thread while a progress feedback object reports to the
 * user, and can block the caller until the delegate ends. Each static PerformOperation method
 * compares the delegate's parameters with the passed arguments to pick a mode, builds an
 * OperationThread and calls Invoke. Invoke creates or finds the feedback, starts the worker thread
 * on Run and, in wait mode, calls Idle on the feedback between 25 ms waits. Run stores the result
 * or exception and the state, finishes the feedback, raises OperationFinished, then signals and
 * closes the wait handle that WaitForThreadExit and WaitForResult poll. FeedbackProxy records
 * feedback calls until its show time passes, then creates the real feedback plugin and replays
 * them; AbortSupport lets an operation see the feedback's abort request.
 */
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.LifetimeServices;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;

namespace IxvoTia.OfficeKit.Helpers
{
    /// <summary>
    /// Setzt Programmsteine in einem gesonderten Thread ab. Der gesamte Verweildauer des Plugins
    /// wird damit abgedeckt (auch RunThreadSave = false Plugins). Die angestossene Operation kann
    /// beliebige Parameter haben, der erste wird aber durchsucht, ob dort eine Fortschittsanzeige
    /// drauf liegt. Der Hintergundprozess wird nach Ablauf der Delay Zeit für den Benutzer mit
    /// einer Fortschrittsanzege angezeigt und dargestellt.
    /// </summary>
    public sealed class OperationThread
    {
        /// <summary>
        /// The delegate to run. It is called through DynamicInvoke, so its argument count and types
        /// are only checked when the worker thread calls it.
        /// </summary>
        private Delegate _op;
        /// <summary>
        /// Kept as a mutable list because Invoke may insert the feedback at index 0, or replace a
        /// null there, before the thread starts.
        /// </summary>
        private List<object> _parameters;
        /// <summary>
        /// 0 while running, 1 after the delegate returned, 2 after it threw; read and written under
        /// lock(this).
        /// </summary>
        private int _state;
        /// <summary>
        /// Written by Run on the worker thread before State becomes 1, so a reader that sees State
        /// 1 finds the value already stored.
        /// </summary>
        private object _result;
        /// <summary>
        /// When the target itself throws, this holds the TargetInvocationException that
        /// DynamicInvoke wraps around that exception.
        /// </summary>
        private Exception _exception;

        /// <summary>
        /// One feedback kind combined with Wait or NoWait, chosen by CheckOperation; the enum below
        /// gives the bit layout.
        /// </summary>
        private MainThreadMode _mode;
        /// <summary>
        /// Declaring type and method name by default. Used as the worker thread's name and passed
        /// to the feedback plugin or proxy.
        /// </summary>
        private string Context = string.Empty;
        /// <summary>
        /// The method name by default; the overloads that take a name replace it before Invoke
        /// reads it.
        /// </summary>
        private string Name = string.Empty;

        /// <summary>
        /// Lifetime wrapper around a feedback that is a MarshalByRefObject. Run finishes the
        /// feedback through it when the feedback is not at parameter 0, and disposes it at the end.
        /// </summary>
        private LifetimeServices.PluginContainer<OperationThread.IOperationFeedback> FeedbackContainer;

        /// <summary>
        /// The worker thread, stored just before OperationFinished is raised so that
        /// WaitForThreadExit can recognise a call made from inside a handler.
        /// </summary>
        private System.Threading.Thread FinishingThread;

        /// <summary>
        /// Three seconds by default. A negative value makes Invoke use a FeedbackProxy; zero or a
        /// positive value is handed straight to the feedback plugin.
        /// </summary>
        private TimeSpan Delay = new TimeSpan(0, 0, 3);
        /// <summary>
        /// Raised on the worker thread after the feedback was finished and before the wait handle
        /// is set, so handlers already see the final State and Result.
        /// </summary>
        public event EventHandler OperationFinished;

        /// <summary>
        /// Private, so instances come only from the static PerformOperation methods, which pass the
        /// mode worked out by CheckOperation.
        /// </summary>
        private OperationThread(Delegate op, MainThreadMode mode,bool DoNotFinishFeedback, params object[] parameter)
        {
            // None is CheckOperation's answer when the arguments cannot fill the signature, so
            // such a call fails here before any thread starts.
            if(mode == MainThreadMode.None)
            {
                throw new ArgumentException("Hintergrund Prozess konnte wegen nicht unterstütztem Modus nicht gestartet werden!");
            }
            this.DoNotFinishFeedback = DoNotFinishFeedback;
            this._op = op;
            // Copies the params array, so inserting or replacing the feedback later leaves the
            // caller's array unchanged.
            this._parameters = new List<object>(parameter);
            _state = 0;
            _mode = mode;

            // For example, a method Save declared on type A.B gives the context "A.B->Save".
            this.Context = string.Format("{0}->{1}", op.Method.DeclaringType.FullName, op.Method.Name);
            this.Name = op.Method.Name;
        }

        /// <summary>
        /// The lock keeps this read consistent with Run's writes on the worker thread.
        /// </summary>
        public int State { get { lock(this) { return _state; } } }

        public object Result
        {
            get
            {
                // A failed operation throws again on every read, with the caught exception wrapped
                // inside. While the operation is still running, the getter returns whatever
                // _result holds.
                if(State == 2)
                {
                    throw new OperationThreadException("Operation fehlgeschlagen.", _exception);
                }
                return _result;
            }

        }

        /// <summary>
        /// Set by Run when all work is done, then closed and set to null. Waiters treat both null
        /// and a disposed handle as finished.
        /// </summary>
        private ManualResetEvent ThreadSync = new ManualResetEvent(false);

        public Exception Exception => _exception;

        /// <summary>
        /// When true, Run does not call Finished on the feedback. Only
        /// PerformOperationWait_KeepFeedback passes true.
        /// </summary>
        public bool DoNotFinishFeedback { get; private set; }

        /// <summary>
        /// Meant for NoWait operations. It blocks until Run is done, pumping the feedback's Idle
        /// between 25 ms waits, and then returns Result, which throws if the operation failed.
        /// </summary>
        public object WaitForResult()
        {
            while(!WaitForThreadExit(25))
            {
                // Without a remote feedback container the loop only sleeps, so each round takes
                // about 50 ms: 25 ms waiting plus 25 ms sleeping.
                if(FeedbackContainer != null && FeedbackContainer.Plugin != null)
                {
                    FeedbackContainer.Plugin.Idle();
                }
                else
                {
                    System.Threading.Thread.Sleep(25);
                }
            }
            return Result;
        }

        /// <summary>
        /// Returns true once Run has completed. It also returns true at once on the worker thread
        /// inside an OperationFinished handler, which would otherwise wait for a signal that is
        /// only set after the handler returns.
        /// </summary>
        public bool WaitForThreadExit(int millisecondsTimeout)
        {
            if(FinishingThread == System.Threading.Thread.CurrentThread)
            {
                return true;
            }
            // Copies the field to a local because Run may set it to null at the same time; the
            // null check and the wait then use the same object.
            var Sync = ThreadSync;
            try
            {
                return Sync == null ? true : Sync.WaitOne(millisecondsTimeout, true);
            }
            catch(ObjectDisposedException)
            {
                // Run closes the handle right after setting it, so a wait that finds it closed
                // comes after a completed run.
                return true;
            }
        }

        /// <summary>
        /// Prepares the feedback and the argument list according to _mode, starts the worker thread
        /// and, in Wait mode, blocks until that thread ends. Each call edits _parameters, so each
        /// instance is invoked once by the static methods.
        /// </summary>
        private void Invoke()
        {
            OperationThread.IOperationFeedback Feedback = null;
            // The Feedback mask 14 covers bits 2, 4 and 8. WorkingFeedback (2), DurationFeedback
            // (3) and the ReplaceNull variants (7) enter here; NoFeedback (1) does not.
            if((_mode & MainThreadMode.Feedback) != 0)
            {
                // With a negative delay, such as -3 s, a proxy records the feedback calls for
                // three seconds before it creates the display.
                if(TimeSpan.Compare(Delay, TimeSpan.Zero) < 0)
                {
                    Feedback = new FeedbackProxy(Name, Context, Delay);
                }
                else
                {
                    // Otherwise the "#Internal.OperationFeedback" plugin is created at once
                    // through the local loader, with name, context and delay.
                    Feedback = (OperationThread.IOperationFeedback)RemoteLoader.Loader.GetLocalLoader().CreatePluginInstance("#Internal.OperationFeedback", this.Name, this.Context, this.Delay);
                }


                // Bit 4 is set only in the DurationFeedback_ReplaceNull modes. There the caller
                // passed null for the feedback parameter, so the created feedback fills that slot.
                if((_mode & MainThreadMode.ReplaceNull) == MainThreadMode.ReplaceNull)
                {
                    _parameters[0] = Feedback;
                }
                else if((_mode & MainThreadMode.FeedbackType) == MainThreadMode.FeedbackType)
                {
                    // FeedbackType is 3, so only the DurationFeedback modes match. WorkingFeedback
                    // gives 2 & 3 = 2, so its feedback is shown but not passed to the delegate.
                    _parameters.Insert(0, Feedback);
                }
            }
            else
            {
                // NoFeedback mode: the caller supplied its own feedback as the first argument. If
                // the list is empty, the index throws and the empty catch leaves Feedback null; a
                // first argument of another type also gives null through "as".
                try
                {
                    Feedback = _parameters[0] as OperationThread.IOperationFeedback;
                }
                catch { }
            }

            // Only marshal-by-ref feedbacks get a lifetime container. WaitForResult's Idle calls
            // and Run's fallback Finished both go through it.
            if(Feedback is MarshalByRefObject)
            {
                FeedbackContainer = new LifetimeServices.PluginContainer<OperationThread.IOperationFeedback>((MarshalByRefObject)Feedback);
            }

            // The worker thread runs Run. It is STA, a background thread (so it does not keep the
            // process alive), runs below normal priority and is named after Context.
            var T = new System.Threading.Thread(Run);
            T.SetApartmentState(System.Threading.ApartmentState.STA);
            T.IsBackground = true;
            T.Name = Context;
            T.Priority = System.Threading.ThreadPriority.BelowNormal;
            T.Start();

            // Wait bit 32: the calling thread calls Idle between 25 ms waits, so the feedback can
            // refresh while the work runs.
            if((_mode & MainThreadMode.Wait) == MainThreadMode.Wait)
            {
                do
                {
                    if(Feedback != null)
                    {
                        Feedback.Idle();
                    }
                }
                while(!WaitForThreadExit(25));
            }

            // One more Idle after the thread has started, or after it has ended in Wait mode, so
            // the feedback gets one final refresh from the calling thread.
            if(Feedback != null)
            {
                Feedback.Idle();
            }
        }

        /// <summary>
        /// Runs on the worker thread in a fixed order: call the delegate, record the outcome,
        /// finish the feedback, raise OperationFinished, release the wait handle. Each later step
        /// still runs when an earlier one fails.
        /// </summary>
        public void Run()
        {
            try
            {
                try
                {
                    // The result is stored before the state changes, so any reader that sees State
                    // 1 finds it.
                    _result = _op.DynamicInvoke(_parameters.ToArray());
                    lock(this)
                    {
                        _state = 1;
                    }
                }
                catch(Exception E)
                {
                    _exception = E;
                    // Breaks into an attached debugger where the failure happened; without a
                    // debugger this step is skipped.
                    if(System.Diagnostics.Debugger.IsAttached)
                    {
                        System.Diagnostics.Debugger.Break();
                    }
                    lock(this)
                    {
                        _state = 2;
                    }
                }
            }
            finally
            {
                try
                {

                    // In DurationFeedback and ReplaceNull modes the feedback is at parameter 0. In
                    // WorkingFeedback mode it is not, so the container is used instead. Errors
                    // while finishing are swallowed, so the event and the wait handle still
                    // follow.
                    if(!DoNotFinishFeedback)
                    {
                        OperationThread.IOperationFeedback Feedback = null;
                        if(_parameters.Count > 0)
                        {
                            Feedback = this._parameters[0] as OperationThread.IOperationFeedback;
                        }
                        if(Feedback != null)
                        {
                            Feedback.Finished();
                        }
                        else if(FeedbackContainer != null)
                        {
                            FeedbackContainer.Plugin.Finished();
                        }
                    }
                }
                catch { }

                try
                {
                    // Handlers run on this worker thread. FinishingThread lets them call
                    // WaitForResult without blocking on the handle that is set below.
                    if(OperationFinished != null)
                    {
                        FinishingThread = System.Threading.Thread.CurrentThread;
                        OperationFinished.Invoke(this, EventArgs.Empty);
                    }
                }
                finally
                {
                    // The handle is set before it is closed, so waits in progress return true. The
                    // container is disposed in between, and once the field is null
                    // WaitForThreadExit returns true directly.
                    ThreadSync.Set();
                    ((IDisposable)FeedbackContainer)?.Dispose();
                    ThreadSync.Close();
                    ThreadSync = null;
                }
            }
        }

        /// <summary>
        /// Picks the mode by comparing the delegate's declared parameters with the passed
        /// arguments. Missing is how many parameters the caller left out; Wait selects the 32 or
        /// the 16 half.
        /// </summary>
        private static MainThreadMode CheckOperation(Delegate op, object[] parameter, bool Wait)
        {
            var Params = op.Method.GetParameters();
            int Missing = Params.Length - parameter.Length;

            // A method without parameters always gets a working feedback, which is shown but not
            // handed to it.
            if(Params.Length == 0)
            {
                return Wait ? MainThreadMode.Wait_WorkingFeedback : MainThreadMode.NoWait_WorkingFeedback;
            }

            switch(Missing)
            {
                case 0:
                    {
                        var ParamType = Params[0].ParameterType;
                        // The caller filled every parameter. A non-null first argument of feedback
                        // type is the caller's own feedback: NoFeedback, and Invoke picks it up
                        // from slot 0. Any other non-null first argument gets a working feedback.
                        if(parameter[0] != null)
                        {
                            if(TestForFeedbackType(ParamType))
                            {
                                return Wait ? MainThreadMode.Wait_NoFeedback : MainThreadMode.NoWait_NoFeedback;
                            }
                            return Wait ? MainThreadMode.Wait_WorkingFeedback : MainThreadMode.NoWait_WorkingFeedback;
                        }
                        // A null first argument whose parameter is exactly IOperationFeedback is
                        // replaced by the created feedback. For example, op(IOperationFeedback fb,
                        // int n) called with (null, 5) gives ReplaceNull and runs as (feedback,
                        // 5).
                        if(ParamType == typeof(OperationThread.IOperationFeedback))
                        {
                            return Wait ? MainThreadMode.Wait_DurationFeedback_ReplaceNull : MainThreadMode.NoWait_DurationFeedback_ReplaceNull;
                        }
                        return Wait ? MainThreadMode.Wait_WorkingFeedback : MainThreadMode.NoWait_WorkingFeedback;
                    }
                // One argument short is valid only if the missing first parameter takes a
                // feedback, which Invoke inserts at index 0. For example, the same op called with
                // (5) runs as (feedback, 5).
                case 1:
                    if(TestForFeedbackType(Params[0].ParameterType))
                    {
                        return Wait ? MainThreadMode.Wait_DurationFeedback : MainThreadMode.NoWait_DurationFeedback;
                    }
                    return MainThreadMode.None;
                // Two or more missing arguments, or more arguments than parameters (negative
                // Missing), give None, and the constructor then throws.
                default:
                    return MainThreadMode.None;
            }
        }

        private static bool TestForFeedbackType(Type Type)
        {
            // Accepts the interface itself, a type that implements an interface of that simple
            // name, or a subclass of it.
            return Type == typeof(OperationThread.IOperationFeedback)
                || Type.GetInterface(typeof(OperationThread.IOperationFeedback).Name) != null
                || Type.IsSubclassOf(typeof(OperationThread.IOperationFeedback));
        }

        /// <summary>
        /// Blocks until the operation ends. A failure is thrown again as OperationThreadException
        /// with the caught exception inside; otherwise it returns the delegate's return value.
        /// </summary>
        public static object PerformOperationWait(Delegate op, params object[] parameter)
        {
            var Mode = CheckOperation(op, parameter, true);
            var Operation = new OperationThread(op, Mode, false, parameter);
            Operation.Invoke();
            if(Operation._exception != null)
            {
                throw new OperationThreadException("Operation fehlgeschlagen!", Operation._exception);
            }
            return Operation.Result;
        }

        /// <summary>
        /// Same as above, but with a caller-chosen name, context and delay, all set after
        /// construction and before Invoke reads them. A negative Delay selects the recording proxy.
        /// </summary>
        public static object PerformOperationWait(string Name, string Context, TimeSpan Delay, Delegate op, params object[] parameter)
        {
            var Mode = CheckOperation(op, parameter, true);
            var Operation = new OperationThread(op, Mode, false, parameter);
            Operation.Context = Context;
            Operation.Name = Name;
            Operation.Delay = Delay;
            Operation.Invoke();
            if(Operation._exception != null)
            {
                throw new OperationThreadException("Operation fehlgeschlagen!", Operation._exception);
            }
            return Operation.Result;
        }

        /// <summary>
        /// Returns as soon as the thread has started. The caller then follows State,
        /// OperationFinished or WaitForResult; failures show only through Result, Exception or
        /// WaitForResult.
        /// </summary>
        public static OperationThread PerformOperationNoWait(Delegate op, params object[] parameter)
        {
            var Mode = CheckOperation(op, parameter, false);
            var Operation = new OperationThread(op, Mode, false, parameter);
            Operation.Invoke();
            return Operation;
        }

        public static OperationThread PerformOperationNoWait(string Name, string Context, TimeSpan Delay, Delegate op, params object[] parameter)
        {
            var Mode = CheckOperation(op, parameter, false);
            // The object initializer runs after the constructor, so these values replace the
            // defaults before Invoke runs.
            var Operation = new OperationThread(op, Mode, false, parameter) { Context = Context, Name = Name, Delay = Delay };
            Operation.Invoke();
            return Operation;
        }

        /// <summary>
        /// Like PerformOperationWait, but Run skips Finished on the feedback; the lifetime
        /// container is still disposed at the end.
        /// </summary>
        public static object PerformOperationWait_KeepFeedback(Delegate op, params object[] parameter)
        {
            var Mode = CheckOperation(op, parameter, true);
            var Operation = new OperationThread(op, Mode, true, parameter);
            Operation.Invoke();
            if(Operation._exception != null)
            {
                throw new OperationThreadException("Operation fehlgeschlagen!", Operation._exception);
            }
            return Operation.Result;
        }

        /// <summary>
        /// Two fields packed into one value: the low bits give the feedback kind and bit 16 or 32
        /// gives the waiting mode. ReplaceNull = 7 - 3 = 4 and FeedbackType = 2 | 3 = 3, so
        /// Wait_DurationFeedback_ReplaceNull = 32 | 3 | 4 = 39 and NoWait_WorkingFeedback = 16 | 2
        /// = 18.
        /// </summary>
        private enum MainThreadMode
        {
            /// <summary>
            /// CheckOperation's answer for a signature it cannot serve; the constructor rejects it.
            /// </summary>
            None = 0,
            /// <summary>
            /// Erste Dimension
            /// </summary>
            Feedback = 14,
            ReplaceNull = DurationFeedback_ReplaceNull - DurationFeedback,
            FeedbackType = WorkingFeedback | DurationFeedback,
            NoFeedback = 1,
            WorkingFeedback = 2,
            DurationFeedback = 3,
            DurationFeedback_ReplaceNull = 7,

            /// <summary>
            /// Zweite Dimension
            /// </summary>
            Wait = 32,
            Wait_NoFeedback = Wait | NoFeedback,
            Wait_WorkingFeedback = Wait | WorkingFeedback,
            Wait_DurationFeedback = Wait | DurationFeedback,
            Wait_DurationFeedback_ReplaceNull = Wait | DurationFeedback | ReplaceNull,

            NoWait = 16,
            NoWait_NoFeedback = NoWait | NoFeedback,
            NoWait_WorkingFeedback = NoWait | WorkingFeedback,
            NoWait_DurationFeedback = NoWait | DurationFeedback,
            NoWait_DurationFeedback_ReplaceNull = NoWait | DurationFeedback | ReplaceNull,
        }

        /// <summary>
        /// Signature of the abort event a feedback raises; AbortSupport passes it on to the
        /// operation's handler.
        /// </summary>
        public delegate void AbortRequestHandler();

        /// <summary>
        /// Gibt die Mögichkeit zu Prozessinformation. Der Background-Thread erzeugt von
        /// der Datengebenden Klasse eine Kopie. Auch bei NoWait Prozessen muss dieses Interface
        /// implementiert werden!
        /// </summary>
        /// <remarks>Der Implementierer <see cref="FeedbackProxy"/> zeichnet die Werte anfangs auf und spielt dies aber auf die neue Instanz ab.</remarks>
        public interface IOperationFeedback : Plugin.PluginInterfaces.IPlugin, Plugin.HandlingInterfaces.IPluginEqualityHandling, LifetimeServices.IKitLifetimeHandling
        {
            /// <summary>
            /// Raised by the feedback when the user asks to abort; AbortSupport subscribes to it.
            /// </summary>
            event AbortRequestHandler AbortRequest;

            /// <summary>
            /// Gibt an ob der Prozess vom Benutzer abbruchbar ist.
            /// </summary>
            bool IsAbortable { get; set; }

            /// <summary>
            /// This and the switches below choose which parts of the display are used;
            /// FeedbackProxy records each change while it has no display instance.
            /// </summary>
            bool UseMainProcesseFeedback { get; set; }
            bool UseSubProcesseFeedback { get; set; }
            bool UseDoingMessageFeedback { get; set; }
            bool UseDoneMessageFeedback { get; set; }
            bool UseUserMessageFeedback { get; set; }
            bool UseErrorMessageFeedback { get; set; }
            bool UseMessageFeedback { get; set; }

            /// <summary>
            /// Skala: 0 bis 1000
            /// </summary>
            int PromilleMainProcess { get; set; }

            /// <summary>
            /// Skala: 0 bis 1000
            /// </summary>
            int PromilleSubProcess { get; set; }

            void Trigger();

            void SendMessage(string Message, string Context, KitMessageType MessageType);

            void SendMessage(KitMessage Message);

            void SendMessage(string Message, KitMessageType MessageType);

            void SendMessageHandler(int ID, KitMessage Message);

            /// <summary>
            /// Zeigt das Ende des Prozesses an und entsorgt die Unterlagen dazu
            /// </summary>
            void Finished();

            /// <summary>
            /// Wird aufgerufen im Hintergundthread um einen Fortschrittsbalken zu aktualisieren
            /// </summary>
            void Idle();

            /// <summary>
            /// FeedbackProxy builds this log from its recording as long as no display exists.
            /// </summary>
            string GetMessageLog();
        }

        /// <summary>
        /// Prüft das aufgerufene Interface auf dem Hintergundthread und leitet sln an den implementierenden
        /// Forworder weitert.
        /// </summary>
        [LifetimeServices.KitDisposableService]
        public sealed class AbortSupport : LifetimeServices.KITDisposableMarshalByRefObject
        {
            /// <summary>
            /// The watched feedback; its IsAbortable stays true from construction until Dispose.
            /// </summary>
            private OperationThread.IOperationFeedback FeedbackHandler;
            private AbortRequestHandler AbortRequestHandler;

            /// <summary>
            /// Subscribes to the feedback's abort request, chains the given handler onto the
            /// private event and marks the feedback abortable. On a FeedbackProxy, setting
            /// IsAbortable to true creates its display right away.
            /// </summary>
            public AbortSupport(IOperationFeedback FeedbackHandler, AbortRequestHandler AbortRequestHandler)
            {
                this.FeedbackHandler = FeedbackHandler;
                FeedbackHandler.AbortRequest += FeedbackHandler_AbortRequest;
                this.AbortRequestHandler = AbortRequestHandler;
                this.AbortRequest += AbortRequestHandler;
                this.FeedbackHandler.IsAbortable = true;
            }

            /// <summary>
            /// Without a handler, the operation has to poll AbortRequested.
            /// </summary>
            public AbortSupport(IOperationFeedback FeedbackHandler)
            {
                this.FeedbackHandler = FeedbackHandler;
                FeedbackHandler.AbortRequest += FeedbackHandler_AbortRequest;
                this.FeedbackHandler.IsAbortable = true;
            }

            /// <summary>
            /// Set by the first abort request and never reset.
            /// </summary>
            private bool _AbortRequested = false;
            public bool AbortRequested => _AbortRequested;

            private event AbortRequestHandler AbortRequest;

            /// <summary>
            /// Runs on whichever thread the feedback raises its event. The flag is set before the
            /// handler is called, so the handler already sees it set.
            /// </summary>
            private void FeedbackHandler_AbortRequest()
            {
                _AbortRequested = true;
                AbortRequest?.Invoke();
            }

            /// <summary>
            /// Undoes the constructor: the feedback is no longer abortable, and both the handler
            /// and this object's own subscription are removed, so later requests no longer reach
            /// it.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                if(disposing)
                {
                    FeedbackHandler.IsAbortable = false;
                    if(AbortRequest != null)
                    {
                        AbortRequest -= AbortRequestHandler;
                    }
                    FeedbackHandler.AbortRequest -= FeedbackHandler_AbortRequest;
                }
                base.Dispose(disposing);
            }
        }


        /// <summary>
        /// Leitet die Rückmledungen an diesem Proxy von einer Remote-Klasse über diese
        /// Klasse an die "Hostende" Server-ProzessInstanz zurück.
        /// Übergibt den gesamteten Lifetimezeitraum an die Remote-Instanz.
        /// </summary>
        /// <remarks>
        /// #InternalLogik
        /// Grundlage der Klasse ist, dass die Remote-Instanz nicht benötigt wird und oder nicht nur
        /// die letzte Fortschrittanzeige angezeigt werden soll.
        /// Der Proxy zeichnet nun die Werten auf. Die ersten Werte werden über den C-Tor übergeben.
        /// Erst wenn wirklich eine Remote Instanz benötigt wird, wird eine erzeugt und die aufgezeichneten
        /// Werte/Aktionen einmalig talkab gespielt und die Remote verwaltete Instanz übernimmt. Sollte kein
        /// Remote-Instanz (Fenster) benötigt werden, dann wird beim abruf von Finish diese aufgezeichnete
        /// Information verworfen und es wird keine Remote Instanz erzeugt.
        /// </remarks>
        public sealed class FeedbackProxy : LifetimeServices.KITMarshalByRefObject, IOperationFeedback
        {
            /// <summary>
            /// Holds the remote lifetime of the created display; released in Finished.
            /// </summary>
            private LifetimeServices.PluginContainer<OperationThread.IOperationFeedback> LifetimeGuard;

            private OperationThread.IOperationFeedback _Feedback;
            /// <summary>
            /// Creates the display on first use: stops the start timer, creates the plugin, wraps
            /// it, then replays the recorded items in order under the Recorder lock so no new call
            /// can get ahead of them. The sync lock serialises this with Finished and the timer
            /// callback.
            /// </summary>
            private OperationThread.IOperationFeedback Feedback
            {
                get
                {
                    lock(this.sync)
                    {
                        if(_Feedback == null)
                        {
                            if(t != null)
                            {
                                t.Dispose();
                                t = null;
                            }
                            _Feedback = CreateFeedBack();
                            LifetimeGuard = new LifetimeServices.PluginContainer<OperationThread.IOperationFeedback>((MarshalByRefObject)_Feedback);
                            lock(this.Recorder)
                            {
                                while(Recorder.Count > 0)
                                {
                                    Recorder.Dequeue().PlayTo(_Feedback);
                                }
                            }
                        }
                    }

                    return _Feedback;
                }
            }
            /// <summary>
            /// One-shot timer that fires shortly after ShowTime. It is null once it has fired, has
            /// been disposed, or the display exists.
            /// </summary>
            private System.Threading.Timer t;
            private string Name;
            private string Context;
            /// <summary>
            /// From this moment on, the next DoRecording check creates the display instead of
            /// recording.
            /// </summary>
            private DateTime ShowTime;
            /// <summary>
            /// True for negative delays, the only case in which Invoke creates a proxy; it decides
            /// which delay CreateFeedBack passes.
            /// </summary>
            private bool Minimized = true;
            private object sync = new object();

            /// <summary>
            /// Example: a Delay of -3 s gives Minimized true and ShowTime three seconds from now,
            /// so the timer is due after about 3100 ms.
            /// </summary>
            public FeedbackProxy(string Name, string Context, TimeSpan Delay)
            {
                this.Name = Name;
                this.Context = Context;

                Minimized = TimeSpan.Compare(Delay, TimeSpan.Zero) < 0;
                ShowTime = DateTime.Now.Add(Minimized ? Delay.Negate() : Delay);

                if(DoRecording)
                {
                    // Milliseconds until ShowTime plus 100. A period of -1 makes the timer fire
                    // only once, and the state 0 is the attempt counter.
                    var T = (int)ShowTime.Subtract(DateTime.Now).TotalMilliseconds + 100;
                    t = new System.Threading.Timer(HandleFeedbackStartErrorQuietly, 0, T, -1);
                }
            }

            /// <summary>
            /// Timer callback: HandleFeedbackStartError, whose errors must not end the timer thread.
            /// </summary>
            private void HandleFeedbackStartErrorQuietly(object context)
            {
                // Swallows every error from the callback, including the deliberate throw that ends
                // the retries.
                try { HandleFeedbackStartError(context); } catch(Exception) { }
            }

            /// <summary>
            /// Evaluating DoRecording here, after ShowTime, makes the Feedback getter create the
            /// display and replay the recording. Only if the proxy is still recording afterwards
            /// are the recorded items reported through ErrorHandler.ShowError.
            /// </summary>
            private void HandleFeedbackStartError(object context)
            {
                lock(this.sync)
                {
                    if(t != null)
                    {
                        t.Dispose();
                    }
                    t = null;

                    if(DoRecording && !_Finished)
                    {
                        // The attempt counter comes from the timer state: 0 on the first call,
                        // shown to the user as attempt 1.
                        var Retries = (int)context;
                        bool Retry = false;
                        var sb = new StringBuilder();
                        // Takes a snapshot with ToArray, so formatting does not dequeue anything;
                        // each item adds a line such as PromilleMainProcess: "500".
                        foreach(var RecItem in Recorder.ToArray())
                        {
                            RecItem.ToString(sb);
                        }

                        // Only TryToHandle continues. Any other answer throws to stop trying, and
                        // the quiet wrapper swallows that exception.
                        if(ErrorHandler.ShowError(string.Format("Der Hintergrundprozess {2} kann Nachrichten nicht anzeigen (Versuch {3}):{0}{1}", System.Environment.NewLine, sb, Name, Retries + 1), this.Context, "Hintergrundprozess: " + this.Name) != ErrorHandler.ErrorHandlingResults.TryToHandle)
                        {
                            Retry = false;
                            throw new Exception("Early Start failed!");
                        }

                        Retry = true;

                        if(Retry)
                        {
                            // The next attempt runs 250 ms later with the counter raised by one,
                            // so the second report shows attempt 2.
                            t = new System.Threading.Timer(HandleFeedbackStartErrorQuietly, Retries + 1, 250, -1);
                        }
                    }
                }
            }


            /// <summary>
            /// Creates the internal feedback plugin with the proxy's name and context, passing
            /// TimeSpan.MinValue as delay when minimized and TimeSpan.Zero otherwise.
            /// </summary>
            private OperationThread.IOperationFeedback CreateFeedBack() => (OperationThread.IOperationFeedback)RemoteLoader.Loader.GetLocalLoader().CreatePluginInstance("#Internal.OperationFeedback", this.Name, this.Context, this.Minimized ? TimeSpan.MinValue : TimeSpan.Zero);

            public event OperationThread.AbortRequestHandler AbortRequest;

            /// <summary>
            /// Set by Finished. After that no display is created, and calls are recorded unless a
            /// display already exists.
            /// </summary>
            private bool _Finished = false;
            /// <summary>
            /// Before ShowTime, or after Finished, this is true exactly while no display exists.
            /// Between ShowTime and Finished, reading Feedback creates the display and replays the
            /// recording, so the result becomes false. With -3 s, calls in the first three seconds
            /// are recorded and the first check after that creates the display.
            /// </summary>
            bool DoRecording => !_Finished && DateTime.Compare(ShowTime, DateTime.Now) < 0 ? Feedback == null : _Feedback == null;

            /// <summary>
            /// The getter always goes through Feedback and so creates the display at once. Setting
            /// true does the same, so an abortable operation shows its abort option without waiting
            /// for ShowTime; setting false while recording is only recorded.
            /// </summary>
            public bool IsAbortable { get => Feedback.IsAbortable; set { if(DoRecording) { if(value) { Feedback.IsAbortable = value; } else { RecordItem(new RecordedItem(RecordedItem.ItemType.IsAbortable, value));  }} else { _Feedback.IsAbortable = value; } } }

            private bool? _UseMainProcesseFeedback;
            /// <summary>
            /// This and the following properties follow one pattern. While recording, the setter
            /// queues an item and remembers the value; the getter returns the remembered value, or
            /// reads Feedback (creating the display) if it was never set. After recording ends,
            /// both go straight to the display.
            /// </summary>
            public bool UseMainProcesseFeedback { get => DoRecording ? _UseMainProcesseFeedback ?? Feedback.UseMainProcesseFeedback : _Feedback.UseMainProcesseFeedback; set { if(DoRecording) { RecordItem(new RecordedItem(RecordedItem.ItemType.UseMainProcesseFeedback, value)); _UseMainProcesseFeedback = value; } else { _Feedback.UseMainProcesseFeedback = value; } } }

            private bool? _UseSubProcesseFeedback;
            public bool UseSubProcesseFeedback { get => DoRecording ? _UseSubProcesseFeedback ?? Feedback.UseSubProcesseFeedback : _Feedback.UseSubProcesseFeedback; set { if(DoRecording) { RecordItem(new RecordedItem(RecordedItem.ItemType.UseSubProcesseFeedback, value)); _UseSubProcesseFeedback = value; } else { _Feedback.UseSubProcesseFeedback = value; } } }

            private bool? _UseDoingMessageFeedback;
            public bool UseDoingMessageFeedback { get => DoRecording ? _UseDoingMessageFeedback ?? Feedback.UseDoingMessageFeedback : _Feedback.UseDoingMessageFeedback; set { if(DoRecording) { RecordItem(new RecordedItem(RecordedItem.ItemType.UseDoingMessageFeedback, value)); _UseDoingMessageFeedback = value; } else { _Feedback.UseDoingMessageFeedback = value; } } }

            private bool? _UseDoneMessageFeedback;
            public bool UseDoneMessageFeedback { get => DoRecording ? _UseDoneMessageFeedback ?? Feedback.UseDoneMessageFeedback : _Feedback.UseDoneMessageFeedback; set { if(DoRecording) { RecordItem(new RecordedItem(RecordedItem.ItemType.UseDoneMessageFeedback, value)); _UseDoneMessageFeedback = value; } else { _Feedback.UseDoneMessageFeedback = value; } } }

            private bool? _UseUserMessageFeedback;
            public bool UseUserMessageFeedback { get => DoRecording ? _UseUserMessageFeedback ?? Feedback.UseUserMessageFeedback : _Feedback.UseUserMessageFeedback; set { if(DoRecording) { RecordItem(new RecordedItem(RecordedItem.ItemType.UseUserMessageFeedback, value)); _UseUserMessageFeedback = value; } else { _Feedback.UseUserMessageFeedback = value; } } }

            private bool? _UseErrorMessageFeedback;
            public bool UseErrorMessageFeedback { get => DoRecording ? _UseErrorMessageFeedback ?? Feedback.UseErrorMessageFeedback : _Feedback.UseErrorMessageFeedback; set { if(DoRecording) { RecordItem(new RecordedItem(RecordedItem.ItemType.UseErrorMessageFeedback, value)); _UseErrorMessageFeedback = value; } else { _Feedback.UseErrorMessageFeedback = value; } } }

            private bool? _UseMessageFeedback;
            public bool UseMessageFeedback { get => DoRecording ? _UseMessageFeedback ?? Feedback.UseMessageFeedback : _Feedback.UseMessageFeedback; set { if(DoRecording) { RecordItem(new RecordedItem(RecordedItem.ItemType.UseMessageFeedback, value)); _UseMessageFeedback = value; } else { _Feedback.UseMessageFeedback = value; } } }

            private int? _PromilleMainProcess;
            public int PromilleMainProcess { get => DoRecording ? _PromilleMainProcess ?? Feedback.PromilleMainProcess : _Feedback.PromilleMainProcess; set { if(DoRecording) { RecordItem(new RecordedItem(RecordedItem.ItemType.PromilleMainProcess, value)); _PromilleMainProcess = value; } else { _Feedback.PromilleMainProcess = value; } } }

            private int? _PromilleSubProcess;
            public int PromilleSubProcess { get => DoRecording ? _PromilleSubProcess ?? Feedback.PromilleSubProcess : _Feedback.PromilleSubProcess; set { if(DoRecording) { RecordItem(new RecordedItem(RecordedItem.ItemType.PromilleSubProcess, value)); _PromilleSubProcess = value; } else { _Feedback.PromilleSubProcess = value; } } }

            /// <summary>
            /// This and the methods below record themselves while recording and forward to the
            /// display otherwise; Trigger is recorded without data.
            /// </summary>
            public void Trigger()
            {
                if(DoRecording)
                {
                    RecordItem(new RecordedItem(RecordedItem.ItemType.Trigger));
                }
                else
                {
                    _Feedback.Trigger();
                }
            }

            /// <summary>
            /// The three SendMessage overloads use separate item types, so PlayTo calls the
            /// matching overload with the same argument order.
            /// </summary>
            public void SendMessage(string Message, string Context, KitMessageType MessageType)
            {
                if(DoRecording)
                {
                    RecordItem(new RecordedItem(RecordedItem.ItemType.SendMessage1, Message, Context, MessageType));
                }
                else
                {
                    _Feedback.SendMessage(Message, Context, MessageType);
                }
            }

            public void SendMessage(KitMessage Message)
            {
                if(DoRecording)
                {
                    RecordItem(new RecordedItem(RecordedItem.ItemType.SendMessage2, Message));
                }
                else
                {
                    _Feedback.SendMessage(Message);
                }
            }

            public void SendMessage(string Message, KitMessageType MessageType)
            {
                if(DoRecording)
                {
                    RecordItem(new RecordedItem(RecordedItem.ItemType.SendMessage3, Message, MessageType));
                }
                else
                {
                    _Feedback.SendMessage(Message, MessageType);
                }
            }

            public void SendMessageHandler(int ID, KitMessage Message)
            {
                if(DoRecording)
                {
                    RecordItem(new RecordedItem(RecordedItem.ItemType.SendMessageHandler, ID, Message));
                }
                else
                {
                    _Feedback.SendMessageHandler(ID, Message);
                }
            }

            /// <summary>
            /// Stops the timer and marks the proxy finished. A display that was ever created is
            /// finished and its guard released; if none was created, the recorded items are never
            /// shown.
            /// </summary>
            public void Finished()
            {
                lock(this.sync)
                {
                    if(t != null)
                    {
                        t.Dispose();
                        t = null;
                    }
                    _Finished = true;

                    try
                    {
                        // With _Finished set, DoRecording just means "no display exists", so this
                        // forwards only to a created display and never creates one.
                        if(!DoRecording)
                        {
                            _Feedback.Finished();
                        }
                    }
                    finally
                    {
                        ((IDisposable)this.LifetimeGuard)?.Dispose();
                        // Set to null so that a later Finished call skips the dispose.
                        this.LifetimeGuard = null;
                    }
                }
            }

            /// <summary>
            /// Called repeatedly by OperationThread's wait loops. After ShowTime, the DoRecording
            /// check here can be what creates the display; before then Idle is dropped, not
            /// recorded.
            /// </summary>
            public void Idle()
            {
                if(!DoRecording)
                {
                    _Feedback.Idle();
                }
            }

            /// <summary>
            /// One recorded call: its kind plus its boxed arguments, in call order.
            /// </summary>
            private struct RecordedItem
            {
                public enum ItemType
                {
                    None = 0,
                    IsAbortable,

                    UseMainProcesseFeedback,
                    UseSubProcesseFeedback,
                    UseDoingMessageFeedback,
                    UseDoneMessageFeedback,
                    UseUserMessageFeedback,
                    UseErrorMessageFeedback,
                    UseMessageFeedback,

                    PromilleMainProcess,
                    PromilleSubProcess,

                    Trigger,

                    SendMessage1,
                    SendMessage2,
                    SendMessage3,
                    SendMessageHandler
                }

                ItemType Type;
                object[] ItemData;

                public RecordedItem(ItemType Type, params object[] Params)
                {
                    this.Type = Type;
                    ItemData = Params;
                }

                /// <summary>
                /// Replays the call on the target. The casts follow the argument order used by the
                /// recording methods; None or an unknown type does nothing.
                /// </summary>
                internal void PlayTo(IOperationFeedback Feedback)
                {
                    switch(Type)
                    {
                        case ItemType.IsAbortable:
                            Feedback.IsAbortable = (bool)ItemData[0];
                            break;
                        case ItemType.UseMainProcesseFeedback:
                            Feedback.UseMainProcesseFeedback = (bool)ItemData[0];
                            break;
                        case ItemType.UseSubProcesseFeedback:
                            Feedback.UseSubProcesseFeedback = (bool)ItemData[0];
                            break;
                        case ItemType.UseDoingMessageFeedback:
                            Feedback.UseDoingMessageFeedback = (bool)ItemData[0];
                            break;
                        case ItemType.UseDoneMessageFeedback:
                            Feedback.UseDoneMessageFeedback = (bool)ItemData[0];
                            break;
                        case ItemType.UseUserMessageFeedback:
                            Feedback.UseUserMessageFeedback = (bool)ItemData[0];
                            break;
                        case ItemType.UseErrorMessageFeedback:
                            Feedback.UseErrorMessageFeedback = (bool)ItemData[0];
                            break;
                        case ItemType.UseMessageFeedback:
                            Feedback.UseMessageFeedback = (bool)ItemData[0];
                            break;
                        case ItemType.PromilleMainProcess:
                            Feedback.PromilleMainProcess = (int)ItemData[0];
                            break;
                        case ItemType.PromilleSubProcess:
                            Feedback.PromilleSubProcess = (int)ItemData[0];
                            break;
                        case ItemType.Trigger:
                            Feedback.Trigger();
                            break;
                        case ItemType.SendMessage1:
                            Feedback.SendMessage((string)ItemData[0], (string)ItemData[1], (KitMessageType)ItemData[2]);
                            break;
                        case ItemType.SendMessage2:
                            Feedback.SendMessage((KitMessage)ItemData[0]);
                            break;
                        case ItemType.SendMessage3:
                            Feedback.SendMessage((string)ItemData[0], (KitMessageType)ItemData[1]);
                            break;
                        case ItemType.SendMessageHandler:
                            Feedback.SendMessageHandler((int)ItemData[0], (KitMessage)ItemData[1]);
                            break;
                        case ItemType.None:
                        default:
                            break;
                    }
                }

                /// <summary>
                /// Appends one line: the type name, a colon, then each argument in quotes followed
                /// by a comma, with the last character removed. PromilleMainProcess with 500 gives
                /// PromilleMainProcess: "500"; Trigger has no data, so the space is removed
                /// instead, giving Trigger:.
                /// </summary>
                public StringBuilder ToString(StringBuilder sb)
                {
                    sb.Append(Type).Append(": ");
                    foreach(var item in ItemData)
                    {
                        sb.Append('\"').Append(item).Append("\",");
                    }
                    sb.Length -= 1;
                    sb.AppendLine();
                    return sb;
                }
            }

            /// <summary>
            /// FIFO queue of the calls made while no display exists. It is guarded by its own lock,
            /// separate from sync.
            /// </summary>
            private Queue<RecordedItem> Recorder = new Queue<RecordedItem>();

            private void RecordItem(RecordedItem item)
            {
                lock(this.Recorder)
                {
                    Recorder.Enqueue(item);
                }
            }

            /// <summary>
            /// While recording, the log is built by replaying the items into a
            /// LogFeedbackCollector. Recorder is drained and refilled in the same order, so a later
            /// replay to the display still gets every item.
            /// </summary>
            public string GetMessageLog()
            {
                if(DoRecording)
                {
                    lock(Recorder)
                    {
                        var Rec = new Queue<RecordedItem>();

                        var loge = new LogFeedbackCollector();

                        while(Recorder.Count > 0)
                        {
                            var item = Recorder.Dequeue();
                            item.PlayTo(loge);
                            Rec.Enqueue(item);
                        }

                        while(Rec.Count > 0)
                        {
                            Recorder.Enqueue(Rec.Dequeue());
                        }

                        return loge.GetMessageLog();
                    }
                }
                else
                {
                    // Once a display exists, its own log is returned.
                    return _Feedback.GetMessageLog();
                }
            }

            #region IPlugin Members

            public Type PluginType => throw new Exception("The method or operation is not implemented.");

            public void Initialize(RemoteLoader.PluginHostInfo.PluginInitInfo PluginInit, Plugin.FrameworksGlobalObjects ObjectBag) => throw new Exception("The method or operation is not implemented.");

            #endregion IPlugin Members

            #region IPluginEqualityHandling Members

            public bool IsEqual(Plugin.HandlingInterfaces.IPluginEqualityHandling Testee) => throw new Exception("The method or operation is not implemented.");

            public bool IsEqualInstance(Plugin.HandlingInterfaces.IPluginEqualityHandling Testee) => throw new Exception("The method or operation is not implemented.");

            public bool IsEqualType(Plugin.HandlingInterfaces.IPluginEqualityHandling Testee) => throw new Exception("The method or operation is not implemented.");

            #endregion IPluginEqualityHandling Members
        }
    }
}
