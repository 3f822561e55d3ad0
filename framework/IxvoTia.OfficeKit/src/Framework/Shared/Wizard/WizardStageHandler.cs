/*
 * Holds the per-stage logic of a wizard: how a stage builds its session data, whether it may be
 * left or entered, and how it answers commands and validation requests. Handlers are created once
 * per type through a static cache and shared by every session. InitializeNextStage and
 * InitializePreviousStage each perform one step: the current handler agrees to leave, the index
 * moves, and the neighbour's handler builds its session and agrees to enter. If entry fails, the
 * session moves back and the old stage is re-entered, and an exception is thrown only when that
 * also fails.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using IxvoTia.OfficeKit.ErrorHandling;

namespace IxvoTia.OfficeKit.Framework.Shared.Wizard
{ 
    public abstract class WizardStageHandler
    {
        /// <summary>
        /// One instance per handler type, so any field of a handler is shared by every session and
        /// wizard that reaches that stage.
        /// </summary>
        private static Dictionary<Type, WizardStageHandler> InstanceCache = new Dictionary<Type, WizardStageHandler>();

        /// <summary>
        /// Receives the neighbour's session after the index has already moved, and returns the
        /// session object this stage works with, either that same object or one built from it.
        /// </summary>
        protected abstract WizardSessionData InitSessionDataForStage(WizardSessionData previousSession, bool tryToReuse = true);

        protected abstract bool ExitStageToNext(Wizard wizard, WizardSessionData currentSession);
        protected abstract bool ExitStageToPrevious(Wizard wizard, WizardSessionData currentSession);
        protected abstract bool InitStageFromPrevious(Wizard wizard, WizardSessionData currentSession);
        protected abstract bool InitStageFromNext(Wizard wizard, WizardSessionData currentSession);

        protected abstract Type SessionDataType { get; }
        protected abstract void GUIControl_CommandCalled(IWizardControl sender, string CommandName, EventArgs args);
        /// <summary>
        /// Creates the handler through its public parameterless constructor on the first request
        /// and serves the cached instance afterwards.
        /// </summary>
        internal static WizardStageHandler GetHandlerInstance(Type type)
        {
            if (!InstanceCache.TryGetValue(type,out WizardStageHandler handler))
            {
                handler = (Activator.CreateInstance(type) as WizardStageHandler);
                InstanceCache.Add(type, handler);
            }
            return handler;
        }
        /// <summary>
        /// Returns true only when CurrentSessionState now holds the next stage's session; false
        /// means either the current handler refused to leave, which changes nothing, or the next
        /// stage refused entry and the current stage was restored.
        /// </summary>
        public static bool InitializeNextStage(Wizard wizard, ref WizardSessionData CurrentSessionState)
        {
            WizardStageHandler handler = CurrentSessionState.CurrentHandler;
            bool nextStep = handler.ExitStageToNext(wizard, CurrentSessionState);
            if (nextStep)
            {
                // UpgradeToNext moves the index on CurrentSessionState itself before the next
                // stage builds its session.
                WizardSessionData upgraded = CurrentSessionState.UpgradeToNext();
                var nextHandler = upgraded.CurrentHandler;
                if (nextHandler.InitStageFromPrevious(wizard, upgraded))
                {
                    CurrentSessionState = upgraded;
                    upgraded.LastStepDirection = WizardStepDirection.Forwards;
                    return true;
                }
                else
                {
                    // Stepping back rebuilds the current stage's session through its own
                    // InitSessionDataForStage, starting from the upgraded session, and the handler
                    // is then re-entered as if coming from the next stage.
                    CurrentSessionState = upgraded.DowngradeToPrevious();
                    if (handler.InitStageFromNext(wizard, CurrentSessionState))
                    {
                        // This sets the flag on the restored session that CurrentSessionState
                        // now holds.
                        CurrentSessionState.LastStepDirection = WizardStepDirection.StepFailed;
                        return false;
                    }
                    else
                    {
                        // Both sessions are stored in the exception's Data; ChangeToWizardStage
                        // catches the exception and restores the original session object and
                        // index.
                        throw new InvalidProgramException("Die nächste WizardStufe konnte nicht hergestellt werden. Auch das Wiederherstellen der aktuellen Stufe ist gescheitert!")
                        {
                            Data = { { "next", upgraded }, { "current", CurrentSessionState } }
                        };
                    }
                }

            }
            return false;
        }
        /// <summary>
        /// Mirrors InitializeNextStage in the backward direction, returning true only when
        /// CurrentSessionState now holds the previous stage's session.
        /// </summary>
        public static bool InitializePreviousStage(Wizard wizard, ref WizardSessionData CurrentSessionState)
        {
            WizardStageHandler handler = CurrentSessionState.CurrentHandler;
            bool nextStep = handler.ExitStageToPrevious(wizard, CurrentSessionState);
            if (nextStep)
            {
                WizardSessionData downgraded = CurrentSessionState.DowngradeToPrevious();
                WizardStageHandler prevhandler = downgraded.CurrentHandler;
                if (prevhandler.InitStageFromNext(wizard, downgraded))
                {
                    CurrentSessionState = downgraded;
                    downgraded.LastStepDirection = WizardStepDirection.Backwards;
                    return true;
                }
                else
                {
                    CurrentSessionState = downgraded.UpgradeToNext();
                    if (handler.InitStageFromPrevious(wizard,CurrentSessionState))
                    {
                        CurrentSessionState.LastStepDirection = WizardStepDirection.StepFailed;
                        return false;
                    } 
                    else
                    {
                        // In this direction Data holds the previous stage's handler rather than
                        // its session.
                        throw new InvalidProgramException("Die vorherige WizardStufe konnte nicht hergestellt werden. Auch das Wiederherstellen der aktuellen Stufe ist gescheitert!")
                        {
                            Data = { { "previous", prevhandler }, { "current", CurrentSessionState } }
                        };
                    }
                }
                
            }
            return false;
        }

        /// <summary>
        /// Both directions call InitSessionDataForStage with the default tryToReuse value, so the
        /// call itself does not tell a stage which side it was entered from.
        /// </summary>
        internal WizardSessionData UpgradeSessionDataFromPreviousStage(WizardSessionData previousSession) => InitSessionDataForStage(previousSession);
        internal WizardSessionData DowngradeSessionDataFromNextStage(WizardSessionData nextData) => InitSessionDataForStage(nextData);

        /// <summary>
        /// Every subscription added here needs a matching removal in DetachFromControlEvents;
        /// otherwise the shared handler would receive events twice after re-entering the stage,
        /// because Wizard attaches and detaches on every stage change.
        /// </summary>
        internal virtual void AttachToControlEvents(IWizardControl GUIControl)
        {
            GUIControl.CommandCalled += GUIControl_CommandCalled;
            GUIControl.RequestValidation += GUIControl_RequestValidation;
        }
        private void GUIControl_RequestValidation(IWizardControl sender, string ValidationKey, ValidationEventArgs args)
        {
            Validate(sender, ValidationKey, args);
        }

        /// <summary>
        /// The base version forwards the args unchanged, so a request that arrives not yet
        /// validated and not async shows nothing.
        /// </summary>
        protected virtual void Validate(IWizardControl sender, string ValidationKey, ValidationEventArgs args)
        {
            NotifyValidationResultToGUI(sender, ValidationKey, args);
        }

        /// <summary>
        /// There are three cases: a valid result clears the owner's error line, an invalid one
        /// shows ErrorDescription (possibly empty), and an unvalidated one shows a wait text only
        /// when Async is set.
        /// </summary>
        protected virtual void NotifyValidationResultToGUI(IWizardControl sender, string ValdidationKey, ValidationEventArgs args)
        {
            Trace.TraceInformation("NotifyValidationResultToGUI: Async:{0}, Validated:{1}, IsValid:{2} -> {3}",
                args.Async, args.Validated, args.IsValid, args.ErrorDescription);
            if (sender != null && sender.WFOwner != null)
            {
                if (args.IsValid.HasValue)
                {
                    if (args.IsValid.Value)
                        sender.WFOwner.SetValidationError(null);
                    else
                        sender.WFOwner.SetValidationError(args.ErrorDescription);
                }
                else
                {
                    if (args.Async)
                        sender.WFOwner.SetValidationError("Bitte warten Sie einen Moment... ");
                }
            }
        }

        internal virtual void AttachToFrameEvents(IWizardFrame GUIFrame)
        {
            GUIFrame.CommandCalled += GUIFrame_CommandCalled;
        }
        /// <summary>
        /// Next and Back ask the wizard to move one stage from the frame's current session; command
        /// names other than the four constants are ignored.
        /// </summary>
        protected virtual void GUIFrame_CommandCalled(IWizardFrame sender, string CommandName, EventArgs args)
        {
            string command = CommandName == null ? "<NULL>" : CommandName;
            Trace.WriteLineIf(sender == null, "GUIFrame_CommandCalled(" + command + ") Sender == null!");
            Trace.WriteLineIf(sender.Session == null, "GUIFrame_CommandCalled(" + command + ") Sender.Session == null!");
            Trace.WriteLineIf(sender.WOwner == null, "GUIFrame_CommandCalled(" + command + ") Sender.WOwner == null!");
            WizardSessionData session = sender.Session;
            switch (CommandName)
            {
               
                case Wizard.cCmdAbort:
                    AbortWizard(sender.WOwner, session);
                    break;
                case Wizard.cCmdOK:
                    FinalizeWizard(sender.WOwner, session);
                    break;
                case Wizard.cCmdNext:
                    sender.WOwner.ChangeToWizardStage(session.CurrentStageIndex + 1, session);
                    break;
                case Wizard.cCmdBack:
                    sender.WOwner.ChangeToWizardStage(session.CurrentStageIndex - 1, session);
                    break;
            }
        }

        /// <summary>
        /// Overridable per stage; the base passes the request on to the wizard's AbortImpl.
        /// </summary>
        protected virtual void AbortWizard(Wizard Wizard, WizardSessionData Session)
        {
            Wizard.Abort(Session);
        }
        /// <summary>
        /// Overridable per stage; the base passes the request on to the wizard's FinalizeImpl.
        /// </summary>
        protected virtual void FinalizeWizard(Wizard Wizard, WizardSessionData Session)
        {
            Wizard.Finalize(Session);
        }

        internal virtual void DetachFromControlEvents(IWizardControl GUIControl)
        {
            GUIControl.CommandCalled -= GUIControl_CommandCalled;
            GUIControl.RequestValidation -= GUIControl_RequestValidation;
        }
        internal virtual void DetachFromFrameEvents(IWizardFrame GUIFrame)
        {
            GUIFrame.CommandCalled -= GUIFrame_CommandCalled;
        }
    }

    public abstract class WizardStageHandler<DataType> : WizardStageHandler
        where DataType : WizardSessionData
    {
        /// <summary>
        /// Sealed so that every handler reports the data type it was declared with.
        /// </summary>
        protected sealed override Type SessionDataType => typeof(DataType);

        /// <summary>
        /// Returns null when the session belongs to another data type.
        /// </summary>
        protected static DataType mySess(WizardSessionData Session)
        {
            return Session as DataType;
        }
    }

    public abstract class WizardStageHandlerSimple<DataType> : WizardStageHandler<DataType>
        where DataType : WizardSessionData
    {
        /// <summary>
        /// Hands the neighbour's session on unchanged, so stages built on this base share one
        /// session object.
        /// </summary>
        protected override WizardSessionData InitSessionDataForStage(WizardSessionData previousSession, bool tryToReuse = true)
        {
            return previousSession;
        }
        protected override bool ExitStageToNext(Wizard wizard, WizardSessionData currentSession) => true;
        protected override bool ExitStageToPrevious(Wizard wizard, WizardSessionData currentSession) => true;
        protected override bool InitStageFromPrevious(Wizard wizard, WizardSessionData currentSession) => true;
        protected override bool InitStageFromNext(Wizard wizard, WizardSessionData currentSession) => true;
    }
}
