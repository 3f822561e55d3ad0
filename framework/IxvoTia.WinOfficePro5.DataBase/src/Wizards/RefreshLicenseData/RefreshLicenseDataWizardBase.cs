/*
 * Stage handler shared by the refresh wizard's stages. Each stage reuses the previous session
 * object, every navigation hook permits the move, and finishing copies the session's license and
 * blob to the wizard's result properties. The command handler turns license text reported by the
 * "webBrowser" control into a MainLicense and reports the outcome to the sending control.
 */
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.Framework.Shared.Wizard;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.WinOfficePro5.DataBase.Wizards.MandantNeu;
using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.RefreshLicenseData
{
    public class RefreshLicenseDataWizardBase : WizardStageHandler<RefreshLicenseDataWizardSession>
    {

        /// <summary>
        /// Returning the previous session unchanged means all stages read and write one session
        /// instance.
        /// </summary>
        protected override WizardSessionData InitSessionDataForStage(WizardSessionData previousSession, bool tryToReuse = true)
        {
            return previousSession;
        }

        protected override bool ExitStageToNext(Wizard wizard, WizardSessionData currentSession)
        {
            return true;
        }

        protected override bool ExitStageToPrevious(Wizard wizard, WizardSessionData currentSession)
        {
            return true;
        }

        protected override bool InitStageFromPrevious(Wizard wizard, WizardSessionData currentSession)
        {
            return true;
        }

        protected override bool InitStageFromNext(Wizard wizard, WizardSessionData currentSession)
        {
            return true;
        }

        protected override void FinalizeWizard(Wizard Wizard, WizardSessionData Session)
        {
            base.FinalizeWizard(Wizard, Session);
            (Wizard as RefreshLicenseDataWizard).ResultLicense = (Session as RefreshLicenseDataWizardSession).License;
            (Wizard as RefreshLicenseDataWizard).ResultLicenseBlob = (Session as RefreshLicenseDataWizardSession).LicenseBlob;
        }

        /// <summary>
        /// Only a TextChangedEventArgs for the "webBrowser" command is handled; other commands fall
        /// through with no effect. The text is stripped of characters matched by InvalidBlobChars,
        /// checked against ValidateBase64 and then parsed.
        /// </summary>
        protected override void GUIControl_CommandCalled(IWizardControl sender, string CommandName, EventArgs args)
        {
            var session = (RefreshLicenseDataWizardSession)sender.Session;

            if (args is TextChangedEventArgs tce && CommandName=="webBrowser")
            {
                string licenseBlob = InvalidBlobChars.Replace(tce.CurrentText, (m) => "");
                
                // A failed format check shows the message and returns. The session's License, its
                // LicenseBlob and the validation error are all left as they were.
                if (!ValidateBase64.IsMatch(licenseBlob))
                {
                    sender.NotifyMessage(
                        "Kein gültiges Lizenz-Format!",
                        "Die eingelesenen Daten können nicht als Lizenz interpretiert werden.",
                        CommandName);
                    return;
                }

                string errorMsg;
                // The assignment comes before the null check. A failed parse therefore replaces
                // any earlier license with null and sets LicenseChanged.
                session.License = MainLicense.ExtractLicense(licenseBlob, out errorMsg);
                if (session.License == null)
                {
                    sender.NotifyMessage(
                        "Keine gültige Lizenz!",
                        errorMsg,
                        CommandName);
                    // The validation error stays until a later text parses and the success path
                    // clears it.
                    sender.WFOwner.SetValidationError("Erst Lizenz einlesen.");
                    return;
                }


                // Null arguments clear the earlier message and validation error; only now is the
                // cleaned blob stored in the session.
                sender.NotifyMessage(null, null, CommandName);
                sender.WFOwner.SetValidationError(null);
                session.LicenseBlob = licenseBlob;


            }
        }

        static Regex InvalidBlobChars = new IxvoTia.RegularExpression.InvalidLicenseBlobChars();
        static Regex ValidateBase64 = new IxvoTia.RegularExpression.ValidateBase64();


    }
}
