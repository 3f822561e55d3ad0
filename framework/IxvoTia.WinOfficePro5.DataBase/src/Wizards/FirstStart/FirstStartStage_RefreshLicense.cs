/*
 * Lets the user refresh the main license from a license stage. The "btLizenzHolen" command opens a
 * modal license refresh wizard with the session's license, license context and color style. A Yes
 * result that carries a license stores it and its blob in the session. The frame's validation
 * error is then set or cleared from the license state and a message is shown; other commands do
 * nothing.
 */
using IxvoTia.OfficeKit.Framework.Shared.Wizard;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.Wo5.GUIBase.Wizard;
using IxvoTia.WinOfficePro5.DataBase.Wizards.RefreshLicenseData;
using System;
using IxvoTia.OfficeKit.DataBase.Maintenance;
using IxvoTia.OfficeKit.ErrorHandling;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.FirstStart
{
    class FirstStartStage_RefreshLicense : FirstStartStageBase
    {
        protected override void GUIControl_CommandCalled(IWizardControl sender, string CommandName, EventArgs args)
        {
            FirstStartWizardSession sess = mySess(sender.Session);
            if (CommandName == "btLizenzHolen")
            {
                // The color style is passed only when the control implements
                // IWizardPluginColorStyle; otherwise it is null.
                PluginColorStyle pCS = sender is IWizardPluginColorStyle pluginColored ? pluginColored.PCS : null;
                RefreshLicenseDataWizard wizard = new RefreshLicenseDataWizard(sess.MainLicense, sess.LicenseContext, pCS);
                if (wizard.ShowDialog() == KitDialogResult.Yes)
                {
                    // A Yes without a result license changes nothing: no message is shown and the
                    // validation error is not updated.
                    if (wizard.ResultLicense != null)
                    {
                        sess.MainLicense = wizard.ResultLicense;
                        sess.MainLicenseBlob = wizard.ResultLicenseBlob;
                        // Only an expired test-only license keeps an error; an invalid license
                        // that is not test-only clears it, as does any valid one.
                        if (sess.MainLicense.OnlyTestLicenses && !sess.MainLicense.IsValid)
                        {
                            sender.NotifyMessage("Lizenz wurde aufgefrischt.", "Die eingelesene Lizenz wurde übernommen, ist jedoch nicht mehr gültig.", CommandName);
                            sender.WFOwner.SetValidationError("Die vorliegende Lizenz ist abgelaufen. Es wird eine gültige Lizenz benötigt, um mit der Einrichtung zu beginnen!");
                        }
                        else
                        {
                            sender.NotifyMessage("Lizenz wurde aufgefrischt.", "Die eingelesene Lizenz wurde erfolgreich übernommen.", CommandName);
                            sender.WFOwner.SetValidationError(null);
                        }
                    }
                }
                else
                {
                    // Any result other than Yes keeps the old license and recomputes the error
                    // from it: a missing license sets one, an expired test-only license sets one,
                    // and anything else clears it.
                    sender.NotifyMessage("Lizenz konnte nicht aufgefrischt werden.", "Der Vorgang des Auffrischens der Lizenz konnten nicht erfolgreich abgeschlossen werden.", CommandName);
                    if (sess.MainLicense == null)
                        sender.WFOwner.SetValidationError("Es wird eine Lizenz benötigt, um mit der Einrichtung zu beginnen!");
                    else
                    {
                        if (sess.MainLicense.OnlyTestLicenses && !sess.MainLicense.IsValid)
                            sender.WFOwner.SetValidationError("Die vorliegende Lizenz ist abgelaufen. Es wird eine gültige Lizenz benötigt, um mit der Einrichtung zu beginnen!");
                        else
                            sender.WFOwner.SetValidationError(null);
                    }
                }
            }
        }
    }
}
