/*
 * Declares the contracts of a wizard: a frame, owned by a Wizard, hosts a current step control,
 * and both the frame and its controls attach to and detach from a shared WizardSessionData.
 * Controls raise command and validation-request events and bind data to or from the attached
 * session. The frame raises its own command event, moves between steps, shows the wizard and
 * records validation errors and pending notices.
 */
using System;

using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;

namespace IxvoTia.OfficeKit.Framework.Shared.Wizard
{
    public interface IWizardInternal
    {
        /// <summary>
        /// IsValidationError defaults to false, so callers must pass true explicitly to mark a
        /// message as a validation error.
        /// </summary>
        bool NotifyWizardGUI(string MessageShort, string MessageLong, string MessageContext, bool IsValidationError = false);
    }

    /// <summary>
    /// Command delegates pass the sender, a free-form command name string and plain EventArgs.
    /// </summary>
    public delegate void ControlCommandsHandler(IWizardControl sender, String CommandName, EventArgs args);
    public interface IWizardControl : IWizardSessionOwned
    {
        bool NotifyMessage(string MessageShort, string MessageDetailed, string DisplayContext);

        event ControlCommandsHandler CommandCalled;
        event ValidationRequestHandler RequestValidation;

        void Initialize(IWizardFrame Owner);

        IWizardFrame WFOwner { get; }

        WizardSessionData BindToAttachedSession();
        void BindFromAttachedSession();

        object WorkCallback(String Command, params object[] Params);
    }

    public delegate void ValidationRequestHandler(IWizardControl sender, string ValdidationKey, ValidationEventArgs args);

    public delegate void FrameCommandsHandler(IWizardFrame sender, String CommandName, EventArgs args);

    public interface IWizardSessionOwned
    {
        bool DetachSession(WizardSessionData Session);
        bool AttachSession(WizardSessionData Session);

        WizardSessionData Session { get; }
    }

    public interface IWizardFrame : IWizardSessionOwned
    {
        IWizardControl CurrentWizardControl { get; }

        IWizardControl GetPendingOrCurrentWizardControl();

        bool ChangeGUIToWizardControl(IWizardControl GUIControl);

        KitDialogResult ShowWizard(Wizard Owner);

        event FrameCommandsHandler CommandCalled;

        Wizard WOwner { get; }
        void Initialize(Wizard Owner);

        void SetValidationError(String ErrorDescription);

        bool RequestNextStep(Boolean force = false);
        bool RequestPreviousStep(Boolean force = false);

        bool AppendPendingNotifyControl(String messageShort, String messageLong, String messageContext);

        void SelectFirstChildControlInTabOrder();

        void RequestAbort();
    }
}
