/*
 * Provides a base for step-by-step dialogs in which each stage pairs a UI control type, a stage
 * handler type and a session data type. During construction a derived class registers its stages
 * in RegisterGUIElements, starting with SetInitialGUIElement, which creates the stage table and
 * the starting session. ShowDialog initializes the frame, enters stage 0 and shows the frame.
 * Every later move goes through ChangeToWizardStage, which unbinds the current stage, steps one
 * stage at a time through the handlers and rebinds whichever stage it ends on.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;

using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;

namespace IxvoTia.OfficeKit.Framework.Shared.Wizard
{
    public abstract class Wizard : IWizardInternal
    {
        #region Properties

        /// <summary>
        /// Session created by SetInitialGUIElement and used by ShowDialog as the starting session;
        /// its key list defines the order of the stages.
        /// </summary>
        private WizardSessionData InitialSession;
        /// <summary>
        /// Maps each handler and data type pair to its registered control; one control instance per
        /// key serves every occurrence of that stage in a session's list.
        /// </summary>
        private Dictionary<StageKey, StageInfo> GUIElements { get; set; }

        #endregion

        #region Constructor
        /// <summary>
        /// PreInitAction runs before RegisterGUIElements, so state it sets is visible to the
        /// derived class's registration code; RegisterGUIFrame runs last, so Frame is still null
        /// while stages are registered.
        /// </summary>
        public Wizard(IWizardFrame Frame, Action<Wizard> PreInitAction = null)
        {
            if (PreInitAction != null)
                PreInitAction(this);

            RegisterGUIElements();
            RegisterGUIFrame(Frame);
        }
        #endregion
        #region Überschreibbare Funktionen
        /// <summary>
        /// Must call SetInitialGUIElement before any other registration, since that call creates
        /// the table the other registration methods add to.
        /// </summary>
        protected abstract void RegisterGUIElements();
        #endregion
        #region Interface Aufbau Bereich
        protected dataType SetInitialGUIElement<gUIType,handlerType,dataType>()
            where gUIType : class,IWizardControl,new()
            where handlerType: WizardStageHandler<dataType>
            where dataType : WizardSessionData,new()
        {
            // The table is replaced on each call, so a second call discards every stage registered
            // before it.
            this.GUIElements = new Dictionary<StageKey, StageInfo>();
            InitialSession = new dataType();
            // Keys compare by handler and data type only, so the UI type is not part of a stage's
            // identity.
            StageKey key = new StageKey<handlerType,dataType>();
            InitialSession.SetFirstStage(key);
            GUIElements.Add(key, new StageInfo<gUIType,handlerType,dataType>());
            return (dataType)this.InitialSession;
        }
        /// <summary>
        /// Adds the stage to the end of the given session's list even when it is already listed
        /// there, so a stage can appear more than once.
        /// </summary>
        protected void AppendGUIElement<gUIType, handlerType,dataType>(WizardSessionData CurrentSession)
             where gUIType : class, IWizardControl, new()
            where handlerType : WizardStageHandler<dataType>
            where dataType : WizardSessionData, new()
        {
            StageKey appended = RegisterOptionalGUIElement<gUIType, handlerType, dataType>(CurrentSession);
            CurrentSession.AppendStage(appended);
        }
        /// <summary>
        /// Registers a stage without placing it in any session's list; the returned key can later
        /// be passed to a session's AppendStage or InsertNextStage. Registering the same pair again
        /// with identical types returns the existing key, while a different UI type for that pair
        /// throws InvalidProgramException.
        /// </summary>
        protected StageKey RegisterOptionalGUIElement<gUIType, handlerType, dataType>(WizardSessionData CurrentSession)
             where gUIType : class, IWizardControl, new()
             where handlerType : WizardStageHandler<dataType>
             where dataType : WizardSessionData, new()
        {
            StageKey key = new StageKey<handlerType, dataType>();
            if (GUIElements.TryGetValue(key, out StageInfo val))
            {
                if (val.GUIType != typeof(gUIType) ||
                    val.HandlerType != typeof(handlerType) ||
                    val.DataType != typeof(dataType))
                    throw new InvalidProgramException("Jede Kombination aus DatenTyp und HandlerTyp darf nur genau einem Control zugeordnet werden!");
            }
            else
            {
                GUIElements.Add(key, new StageInfo<gUIType, handlerType, dataType>());
            }
            return key;
        }
        #endregion
        #region Klassenbezogener Aufbau
        /// <summary>
        /// Runs last in the constructor, after all stages have been registered.
        /// </summary>
        protected virtual void RegisterGUIFrame(IWizardFrame Frame)
        {
            this.Frame = Frame;
        }
        protected IWizardFrame Frame { get;private set; }
        #endregion

        #region Anzeigemethoden

        public abstract string Name { get; }
        public KitDialogResult ShowDialog()
        {
            // The order matters: the frame is initialized, stage 0 is entered to bind handler and
            // control to the session, and only then is the frame shown; a new session's index is
            // already 0, so no steps are taken.
            Frame.Initialize(this);
            ChangeToWizardStage(0, InitialSession);
            return this.Frame.ShowWizard(this);
        }
        /// <summary>
        /// Moves the session to Index one stage at a time, so every stage in between runs its exit
        /// and entry checks; handlers may hand back a different session object, which is why the
        /// session is passed along by ref.
        /// </summary>
        public void ChangeToWizardStage(int Index, WizardSessionData Session)
        {
            // Keeps the incoming session object so it can be restored if a step throws; this local
            // hides the field of the same name.
            WizardSessionData InitialSession = Session;
            int current = Session.CurrentStageIndex;
            IWizardControl initialControl = Frame.CurrentWizardControl;
            // Unbinds the old stage before any step, so its handler stops receiving control and
            // frame events; Attach below binds the stage the session ends on.
            Detach(Session);
            IWizardControl Container;
            Exception ex = null;
            try
            {
                // Example: going from index 1 to 3 gives sign 1 and steps 2, so
                // InitializeNextStage runs twice; an Index equal to the current one gives no steps
                // and only rebinds the current stage.
                int sign = Math.Sign(Index - Session.CurrentStageIndex);
                int steps = Math.Abs(Index - Session.CurrentStageIndex);
                for (int count = 0; count < steps; count++)
                {
                    WizardStageHandler handler = Session.CurrentHandler;
                    switch (sign)
                    {
                        case -1:
                            // A true result means the step succeeded and the loop continues; false
                            // falls through to the break after the switch.
                            if (WizardStageHandler.InitializePreviousStage(this, ref Session))
                                continue;
                            break;
                        case 1:
                            if (WizardStageHandler.InitializeNextStage(this, ref Session))
                                continue;
                            break;
                    }
                    // Reached only when a step returned false, which ends the loop and leaves the
                    // session on the stage where it stopped.
                    break;
                }
                // The control is looked up by the session's current key, so it belongs to
                // whichever stage the loop ended on.
                Container = GetControl(Session);
            }
            catch (Exception e)
            {
                // On any exception the error is traced and written to a log file named after the
                // wizard type, and the original session object and control are restored.
                ex = e;
                string errText = string.Format("ChangeToWizardStage({0}->{1}): {2}", current, Index, ErrorHandling.ErrorHandler.GetDebugInfo(e));
                Trace.TraceError(errText);
                ErrorHandling.ErrorHandler.WriteMessageFileToLog((Frame != null && Frame.WOwner != null ? Frame.WOwner.GetType().Name : "UnknownWizard") + ".err", errText, 3);
                Session = InitialSession;
                Container = initialControl;

                // Failed steps may have moved the index, because UpgradeToNext and
                // DowngradeToPrevious change it on the same object; this restores the index the
                // call started from.
                Session.ForceSessionIndex(current);
            }

            // Attach runs on both the success and the failure path, so the stage being shown is
            // bound again in either case.
            Attach(Session);
            Frame.ChangeGUIToWizardControl(Container);
            // The exception text goes to the validation line only after the frame has switched to
            // the control.
            if (ex != null)
                Frame.SetValidationError(string.Format("{0}: {1}", ex.GetType().Name, ex.Message));
        }

        /// <summary>
        /// Subscribes the current stage's handler to its control's and the frame's events, then
        /// hands the session to both.
        /// </summary>
        private void Attach(WizardSessionData Session)
        {
            WizardStageHandler handler = Session.CurrentHandler;
            IWizardControl control = GetControl(Session);
            handler.AttachToControlEvents(control);
            handler.AttachToFrameEvents(Frame);
            control.AttachSession(Session);
            Frame.AttachSession(Session);
        }
        /// <summary>
        /// Undoes Attach step for step in reverse order.
        /// </summary>
        private void Detach(WizardSessionData Session)
        {
            WizardStageHandler handler = Session.CurrentHandler;
            IWizardControl control = GetControl(Session);
            Frame.DetachSession(Session);
            control.DetachSession(Session);
            handler.DetachFromControlEvents(control);
            handler.DetachFromFrameEvents(Frame);
        }
        /// <summary>
        /// A session without a current stage yields a null key, which makes the dictionary throw
        /// ArgumentNullException; a key that was never registered throws KeyNotFoundException.
        /// </summary>
        private IWizardControl GetControl(WizardSessionData Session)
        {
            StageKey key = Session.CurrentStageKey;
            IWizardControl control = GUIElements[key].Instance;
            return control;
        }
        #endregion

        #region Routing
        /// <summary>
        /// Command names raised by the frame; WizardStageHandler routes them to back, next, abort
        /// and finish.
        /// </summary>
        public const string cCmdBack = "WBack";
        public const string cCmdNext = "WNext";
        public const string cCmdAbort = "WAbort";
        public const string cCmdOK = "WOK";

        /// <summary>
        /// Runs when a stage handler receives the abort command; derived wizards react by
        /// overriding AbortImpl.
        /// </summary>
        internal void Abort(WizardSessionData Session)
        {
            this.AbortImpl(Session);
        }
        protected virtual void AbortImpl(WizardSessionData Session) { }
        /// <summary>
        /// Takes a session, so it is an overload beside Object.Finalize and not a finalizer; stage
        /// handlers call it for the OK command.
        /// </summary>
        internal void Finalize(WizardSessionData Session)
        {
            this.FinalizeImpl(Session);
        }
        protected virtual void FinalizeImpl(WizardSessionData Session) { }
        #endregion

        /// <summary>
        /// Sends the message to the current control when one is shown, otherwise the frame keeps it
        /// pending; the result comes from whichever of the two handled it, and a validation error
        /// also sets the frame's error line.
        /// </summary>
        bool IWizardInternal.NotifyWizardGUI(string MessageShort, string MessageLong, string MessageContext, bool IsValidationError)
        {
            bool retVal = false;

            if (Frame.CurrentWizardControl != null)
                retVal = Frame.CurrentWizardControl.NotifyMessage(MessageShort, MessageLong, MessageContext);
            else
                retVal = Frame.AppendPendingNotifyControl(MessageShort, MessageLong, MessageContext);

            if (IsValidationError)
                Frame.SetValidationError(MessageShort);

            return retVal;
        }


        #region Intens
        /// <summary>
        /// A non-generic view of a registered stage, so stages with different generic arguments fit
        /// into one dictionary.
        /// </summary>
        private abstract class StageInfo
        {
            public abstract Type GUIType { get; }
            public abstract Type HandlerType { get; }
            public abstract Type DataType { get; }
            public abstract IWizardControl Instance { get; }
        }
        private sealed class StageInfo<gUIType, handlerType, dataType> : StageInfo
            where gUIType : class, IWizardControl, new()
            where handlerType : WizardStageHandler<dataType>
            where dataType : WizardSessionData
        {
            #region Properties
            public override Type DataType { get { return typeof(dataType); } }
            public override Type GUIType { get { return typeof(gUIType); } }
            public override Type HandlerType { get { return typeof(handlerType); } }
            private gUIType _Instance;
            /// <summary>
            /// The control is created on first access and then reused, so returning to a stage
            /// shows the same instance.
            /// </summary>
            public override IWizardControl Instance { get { if (_Instance == null) _Instance = new gUIType(); return _Instance; } }
            #endregion
        }
        #endregion
    }

    /// <summary>
    /// Identifies a stage by its handler and data types; two separately created keys with the same
    /// types are equal and hash alike, which the stage table and List.LastIndexOf depend on.
    /// </summary>
    public abstract class StageKey
    {
        public abstract Type HandlerType { get; }
        public abstract Type DataType { get; }
        public override bool Equals(object obj)
        {
            return obj is StageKey test && test.HandlerType == this.HandlerType && test.DataType == this.DataType;
        }
        public override int GetHashCode()
        {
            // Combines the two type hashes with XOR; equal keys give equal hashes because Equals
            // compares exactly these two types.
            return this.HandlerType.GetHashCode() ^ DataType.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format("StageKey<{0},{1}>", this.HandlerType.Name, DataType.Name);
        }

        public static StageKey New<handlerType, dataType>() 
            where handlerType : WizardStageHandler<dataType>
            where dataType : WizardSessionData
            => new StageKey<handlerType,dataType>();
    }
    public sealed class StageKey<handlerType, dataType> : StageKey
        where handlerType : WizardStageHandler<dataType>
        where dataType : WizardSessionData
    {

        public override Type DataType => typeof(dataType);
        public override Type HandlerType => typeof(handlerType);
    }


}
