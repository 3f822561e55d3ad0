/*
 * Handles the stages of the plugin test license wizard. Each stage gets the previous session
 * object back unchanged, so all stages share one session, and none of the enter or exit hooks
 * blocks navigation. Text entered in tbLicenseBlob is cleaned, checked as Base64 and extracted
 * into a MainLicense, which updates the session and the owner's validation error. On finish, the
 * session's license and blob are copied to the wizard's result properties.
 */
using IxvoTia.OfficeKit.Logon;
using IxvoTia.RegularExpression;
using IxvoTia.WinOfficePro5.DataBase.Wizards.MandantNeu;
using IxvoTia.Wo5.GUIBase.Wizard;
using IxvoTia.Wo5.GUITools;
using System;
using System.Security.Principal;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Framework.Shared.Wizard;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.PluginTestLicense
{
    public class PluginTestLicenseWizardBase : WizardStageHandler<PluginTestLicenseWizardSession>
    {
        private static Regex InvalidBlobChars = new IxvoTia.RegularExpression.InvalidLicenseBlobChars();
        private static Regex ValidateBase64 = new IxvoTia.RegularExpression.ValidateBase64();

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
            ((PluginTestLicenseWizard)Wizard).ResultLicense = ((PluginTestLicenseWizardSession)Session).License;
            ((PluginTestLicenseWizard)Wizard).ResultLicenseBlob = ((PluginTestLicenseWizardSession)Session).LicenseBlob;
        }

        /// <summary>
        /// Only a TextChangedEventArgs from the command named tbLicenseBlob is handled; any other
        /// call returns without effect.
        /// </summary>
        protected override void GUIControl_CommandCalled(IWizardControl sender, string CommandName, EventArgs args)
        {
            var Session = (PluginTestLicenseWizardSession)sender.Session;

            // im folgenden einige Operationen die nach bestimmten Controls durchgeführt werden
            if (args is TextChangedEventArgs && CommandName == "tbLicenseBlob")
            {
                // Every match of InvalidBlobChars is removed first, so validation, extraction and
                // the stored blob all use the cleaned text.
                string licRaw = InvalidBlobChars.Replace(((TextChangedEventArgs)args).CurrentText, match => "");
                // On a format failure only a message is shown; the session keeps its earlier
                // license and blob, and the validation error is left unchanged.
                if (!ValidateBase64.IsMatch(licRaw))
                {
                    sender.NotifyMessage(
                        "Kein gültiges Lizenz-Format!",
                        "Die eingelesenen Daten können nicht als Lizenz interpretiert werden.", CommandName);
                    return;
                }
                string Error;
                var License = MainLicense.ExtractLicense(licRaw, out Error);
                // ExtractLicense signals failure by returning null with the reason in Error. That
                // reason is shown, the owner gets a validation error, and the session stays as it
                // was.
                if (License == null)
                {
                    sender.NotifyMessage("Keine gültige Lizenz!", Error, CommandName);
                    sender.WFOwner.SetValidationError("Erst Lizenz einlesen.");
                    return;
                }

                Session.License = License;

                // A null title and text clear this control's message, and a null validation error
                // clears one left by an earlier failure.
                sender.NotifyMessage(null, null, CommandName);
                sender.WFOwner.SetValidationError(null);                    
                
                Session.LicenseBlob = licRaw; // die einzelnen Orte müssen dann "früh" reagieren, sonst gibt es ev. ein paar kleine Unstimmigkeiten in der Dateninterpretation
            }
        }
    }
}
