/*
 * Wizard stage that handles the register-and-test command by creating an online account from the
 * form data, obtaining a license and reporting the outcome to the calling control. During
 * registration the licensing call can ask the control for an activation-code validation through a
 * callback. Failures and a missing license end the handling with a message. Only success stores
 * the license blob and passes the command on to the base handler, while other command names go
 * straight to it.
 */
using System;
using IxvoTia.OfficeKit.Framework.Shared.Wizard;
using IxvoTia.Wo5.GUIBase;
using IxvoTia.Wo5.GUIBase.Helpers;
using IxvoTia.Wo5.GUIBase.Wizard;
using IxvoTia.Wo5.GUITools;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.RefreshLicenseData
{
    [WizardStageName("Registrieren und Testlizenz freischalten")]
    public class Stage2c : RefreshLicenseDataWizardBase
    {
        protected override void GUIControl_CommandCalled(OfficeKit.Framework.Shared.Wizard.IWizardControl sender, string CommandName, EventArgs args)
        {
            var session = WizardStageHandler<RefreshLicenseDataWizardSession>.mySess(sender.Session);
            if (CommandName == "btRegisterAndTest")
            {
                // Any other argument type for this command is a programming error, so it throws
                // instead of notifying the user.
                if (!(args is RegisterForTrialEventArgs rftea))
                    throw new InvalidProgramException("Falscher EventArgs Typ!");

                // Wrapped in a delegate so the licensing call decides whether and when the control
                // is asked for the e-mail opt-in validation.
                Func<OfficeKit.Logon.FreischaltCodeValidation> callback = () =>
                {
                    return RegisterCallback(sender, session, args);
                };

                // The returned license is stored in the session before the error is examined, so
                // session.License holds whatever the call returned even when an error is reported.
                session.License = OfficeKit.Logon.OnlineLicenseTools.RegisterAccountAndGetLicense(rftea.Vorname, rftea.Nachname, rftea.Firma, rftea.Email, rftea.Passwort, callback, out OfficeKit.Logon.OnlineLicenseTools.AccountCreationError error, out string licenseBlob, trialStage: false);
                if (error != null)
                {
                    // Error types are grouped under user-facing headings, with error.Message
                    // passed as the detail and CommandName telling the control which command the
                    // message belongs to. Every branch returns, so the base handler never receives
                    // a failed command.
                    switch (error.Type)
                    {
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
                        case OfficeKit.Logon.OnlineLicenseTools.AccountCreationErrorType.ErrFetchingAccount:
                            sender.NotifyMessage("Zugriff auf Account mit gegebenen Daten nicht möglich!", error.Message, CommandName);
                            return;
                        default:
                            sender.NotifyMessage("Unbekannter Fehler!", error.Message, CommandName);
                            return;
                    }
                }
                else if (session.License == null)
                {
                    // No error but no license means the activation-code prompt was left. The
                    // account already exists, so the message says the code can still be entered
                    // after a restart.
                    sender.NotifyMessage("Eingabe des Aktivierungscodes abgebrochen!","Ihr Benutzerkonto wurde vorbereitet, jedoch fehlt die Eingabe des Aktivierungscodes. \r\nDiesen sollten Sie per E-Mail erhalten. Falls nicht, melden Sie sich bitte beim Support! \r\n\r\nSie könnnen den Code auch später nach erneutem Programmstart eingeben.",CommandName);
                    return;
                }
                else
                {
                    // This is the only path that stores the blob and falls through to the base
                    // handler.
                    sender.NotifyMessage("Lizenz wurde abgeholt!", "", CommandName); 
                    session.LicenseBlob = licenseBlob;
                }
            }

            base.GUIControl_CommandCalled(sender, CommandName, args);
        }

        /// <summary>
        /// Asks the control's "EmailOptIn" work callback; a result of any other type becomes null
        /// through the as cast.
        /// </summary>
        private OfficeKit.Logon.FreischaltCodeValidation RegisterCallback(OfficeKit.Framework.Shared.Wizard.IWizardControl sender, RefreshLicenseDataWizardSession session, EventArgs args)
        {
            return sender.WorkCallback("EmailOptIn") as OfficeKit.Logon.FreischaltCodeValidation;
        }
    }
}
