/*
 * Handles the "btRegisterAndTest" command of a licence wizard stage. It reads the registration
 * fields from the event args and calls the online licence tool with trialStage true. It also
 * passes a callback that asks the GUI control for an activation-code validation, then stores the
 * returned licence on the shared wizard session. Each error type, or a null licence, is reported
 * to the control and ends handling there. Only a success or any other command reaches the base
 * handler, and the licence blob is written only after success.
 */
using System;
using IxvoTia.OfficeKit.Framework.Shared.Wizard;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.Wo5.GUIBase;
using IxvoTia.Wo5.GUIBase.Helpers;
using IxvoTia.Wo5.GUIBase.Wizard;
using IxvoTia.Wo5.GUITools;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.RefreshLicenseData
{
    /// <summary>
    /// Same flow as Stage2c, but requests the licence with trialStage true and has no separate case
    /// for ErrFetchingAccount.
    /// </summary>
    [WizardStageName("Gründerlizenz freischalten")]
    public class Stage2d : RefreshLicenseDataWizardBase
    {
        protected override void GUIControl_CommandCalled(OfficeKit.Framework.Shared.Wizard.IWizardControl sender, string CommandName, EventArgs args)
        {
            // The session is resolved for every command, though only the registration branch uses
            // it.
            var session = WizardStageHandler<RefreshLicenseDataWizardSession>.mySess(sender.Session);
            // Any other command name, compared exactly and case-sensitively, goes straight to the
            // base handler.
            if (CommandName == "btRegisterAndTest")
            {
                // A wrong args type throws instead of notifying the user. The pattern variable
                // supplies the name, company, e-mail and password fields.
                if (!(args is RegisterForTrialEventArgs rftea))
                    throw new InvalidProgramException("Falscher EventArgs Typ!");

                // The lambda captures sender, session and args. RegisterCallback runs only when
                // the licence call invokes it, so the control is asked for the activation code at
                // that point rather than up front.
                Func<OfficeKit.Logon.FreischaltCodeValidation> callback = () =>
                {
                    return RegisterCallback(sender, session, args);
                };

                // trialStage true is the only argument that differs from the registration stage;
                // the result lands on the session before errors are checked.
                session.License = OfficeKit.Logon.OnlineLicenseTools.RegisterAccountAndGetLicense(rftea.Vorname, rftea.Nachname, rftea.Firma, rftea.Email, rftea.Passwort, callback, out OfficeKit.Logon.OnlineLicenseTools.AccountCreationError error, out string licenseBlob, trialStage: true);
                // On any error the method returns before the base handler, keeping the user on
                // this stage.
                if (error != null)
                {
                    switch (error.Type)
                    {
                        // These two error types share one message. The control gets error.Message
                        // as detail and CommandName to tie the notice to the button.
                        case OfficeKit.Logon.OnlineLicenseTools.AccountCreationErrorType.ErrCreatingAccount:
                        case OfficeKit.Logon.OnlineLicenseTools.AccountCreationErrorType.ErrAccessingLicense:
                            sender.NotifyMessage("Benutzer konnte nicht angelegt werden!",error.Message,CommandName);
                            return;
                        case OfficeKit.Logon.OnlineLicenseTools.AccountCreationErrorType.ErrActivation:
                        case OfficeKit.Logon.OnlineLicenseTools.AccountCreationErrorType.ErrGettingLicense:
                            sender.NotifyMessage("Aktivierung fehlgeschlagen!", error.Message, CommandName); 
                            return;
                        case OfficeKit.Logon.OnlineLicenseTools.AccountCreationErrorType.ErrLicenseStatus:
                            sender.NotifyMessage("Keine gültigen Lizenzdaten!", error.Message, CommandName); 
                            return;
                        case OfficeKit.Logon.OnlineLicenseTools.AccountCreationErrorType.UserActionCancelActivation:
                            sender.NotifyMessage("Aktivierungscode-Eingabe abgebrochen!", error.Message, CommandName); 
                            return;
                        case OfficeKit.Logon.OnlineLicenseTools.AccountCreationErrorType.ErrDecryptLicenseBlob:
                            sender.NotifyMessage("Lizenz konnte nicht ausgepackt werden!", error.Message, CommandName); 
                            return;
                        // ErrFetchingAccount is not listed here and falls into this generic
                        // message.
                        default:
                            sender.NotifyMessage("Unbekannter Fehler!", error.Message, CommandName);
                            return;
                    }
                }
                else if (session.License == null)
                {
                    // No error but no licence is treated as a missing activation code. The user is
                    // told the account is prepared and that the code can be entered after a
                    // restart.
                    sender.NotifyMessage("Eingabe des Aktivierungscodes abgebrochen!","Ihr Benutzerkonto wurde vorbereitet, jedoch fehlt die Eingabe des Aktivierungscodes. \r\nDiesen sollten Sie per E-Mail erhalten. Falls nicht, melden Sie sich bitte beim Support! \r\n\r\nSie könnnen den Code auch später nach erneutem Programmstart eingeben.",CommandName);
                    return;
                }
                else
                {
                    // The empty detail string means the success notice carries only its title.
                    sender.NotifyMessage("Lizenz wurde abgeholt!", "", CommandName); 
                    // The blob is only stored together with a successfully fetched license.
                    session.LicenseBlob = licenseBlob;
                }
            }

            // Only reached when nothing failed or for a different command.
            base.GUIControl_CommandCalled(sender, CommandName, args);
        }

        private OfficeKit.Logon.FreischaltCodeValidation RegisterCallback(OfficeKit.Framework.Shared.Wizard.IWizardControl sender, RefreshLicenseDataWizardSession session, EventArgs args)
        {
            // The control's answer to the "EmailOptIn" request is passed on as is. An answer of
            // any other type becomes null through the as cast.
            return sender.WorkCallback("EmailOptIn") as OfficeKit.Logon.FreischaltCodeValidation;
        }
    }
}
