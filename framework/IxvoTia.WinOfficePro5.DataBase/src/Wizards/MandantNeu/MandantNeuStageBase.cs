/*
 * Stage handlers for the new-mandant wizard. The base class hands one session object on from stage
 * to stage and accepts every transition. It reacts to two kinds of GUI commands. A change of
 * takeover type adds or removes Stage4 in the session's stage list. The btLizenzHolen command runs
 * a license refresh dialog and sets or clears the wizard's validation error from the result.
 * Stage1 checks the mandant name and display name text boxes. It remembers each box's last error,
 * so a valid entry in one box does not hide a pending error in the other.
 */
using System;
using System.ComponentModel;
using System.IO.Compression;
using System.Windows.Forms;
using System.Management;
using System.ServiceProcess;
using System.Diagnostics.CodeAnalysis;
using Microsoft.SqlServer.Management.Smo;
using Microsoft.Web.WebView2.WinForms;
using Microsoft.Web.WebView2.Core;


using IxvoTia.OfficeKit.Framework.Shared;
using IxvoTia.OfficeKit.Framework.Shared.Wizard;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.DataBase;
using IxvoTia.OfficeKit.DataBase.Maintenance;
using IxvoTia.OfficeKit.Remoting;


using IxvoTia.Wo5.GUIBase.Wizard; 

using IxvoTia.WinOfficePro5.DataBase.Facades;
using IxvoTia.WinOfficePro5.DataBase.Wizards.RefreshLicenseData;

using IxvoTia.WinOfficePro5.DataBase.BackupArchives;
using System.Text.RegularExpressions;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.MandantNeu
{
    public class MandantNeuStageBase : WizardStageHandler<MandantNeuWizardSession> 
    {
        /// <summary>
        /// Returns the incoming session itself rather than a new one, so the stages shown here all
        /// read and write the same MandantNeuWizardSession instance.
        /// </summary>
        protected override WizardSessionData InitSessionDataForStage(WizardSessionData previousSession, bool tryToReuse = true)
        {
            return previousSession;
        }
        /// <summary>
        /// These four transition hooks allow every move; a stage blocks a transition by overriding
        /// one and returning false, as Stage3 does for ExitStageToNext.
        /// </summary>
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
            
        protected override void GUIControl_CommandCalled(IWizardControl sender, string CommandName, EventArgs args)
        {
            MandantNeuWizardSession Session = mySess(sender.Session); 
            // Dispatch happens first on the type of the event args and only then, for all other
            // args, on the command name.
            switch (args)
            {
                case UebernameTypChangedEventArgs uebernameTypChanged:
                {
                    if (uebernameTypChanged.CurrentUebernameTyp != UebernameTyp.DUS_FullBackup)
                    {
                        // The empty do-while calls RemoveLastStageWithKey again until it returns
                        // false, so every Stage4 entry is stripped, not just the last one.
                        do  {} while (Session.RemoveLastStageWithKey(new StageKey<Stage4, MandantNeuWizardSession>()));
                        
                        // The session is attached again after each change to its stage list, so
                        // the wizard owner works with the updated list.
                        sender.WFOwner.AttachSession(Session);
                    }
                    // This condition is the exact complement of the one above, so exactly one of
                    // the two branches runs per event.
                    if (uebernameTypChanged.CurrentUebernameTyp == UebernameTyp.DUS_FullBackup)
                    {
                        // Removing all Stage4 entries before inserting one keeps a single Stage4,
                        // even when the full-backup type is selected several times in a row.
                        do  {} while (Session.RemoveLastStageWithKey(new StageKey<Stage4, MandantNeuWizardSession>()));
                        Session.InsertNextStage(new StageKey<Stage4, MandantNeuWizardSession>());
                        sender.WFOwner.AttachSession(Session);
                    }
                    // Returning here skips the command-name switch for takeover-type events.
                    return;
                }
                default:
                {
                    switch (CommandName)
                    {
                        case "btLizenzHolen":
                        {
                            // The color style is passed on only when the sender implements
                            // IWizardPluginColorStyle; otherwise the dialog gets null.
                            PluginColorStyle pcs = sender is IWizardPluginColorStyle withStyle ? withStyle.PCS : (PluginColorStyle)null;
                            RefreshLicenseDataWizard refreshLicenseData = new RefreshLicenseDataWizard(Session.MainLicense, Session.LicenseContext, pcs);
                            var dlgResult = refreshLicenseData.ShowDialog();
                            // If the dialog ends with Ok but ResultLicense is null, nothing
                            // changes: no message is shown and the validation error stays as it
                            // was.
                            if (dlgResult == KitDialogResult.Ok)
                            {
                                if (refreshLicenseData.ResultLicense is not null)
                                {
                                    Session.MainLicense = refreshLicenseData.ResultLicense;
                                    Session.MainLicenseBlob = refreshLicenseData.ResultLicenseBlob;

                                    // An expired license made only of test licenses is still
                                    // stored, but the validation error reports it as expired.
                                    if (Session.MainLicense.OnlyTestLicenses && !Session.MainLicense.IsValid)
                                    {
                                        sender.NotifyMessage("Lizenz wurde aufgefrischt.", "Die eingelesene Lizenz wurde übernommen, ist jedoch nicht mehr gültig.", CommandName);

                                        sender.WFOwner.SetValidationError("Die vorliegende Lizenz ist abgelaufen. Es wird eine gültige Lizenz benötigt, um einen Mandanten anzulegen!");
                                    }
                                    else
                                    {
                                        sender.NotifyMessage("Lizenz wurde aufgefrischt.", "Die eingelesene Lizenz wurde erfolgreich übernommen.", CommandName);

                                        // Passing null clears any earlier license error now that a
                                        // usable license is present.
                                        sender.WFOwner.SetValidationError(null);
                                    }
                                }
                            }
                            else
                            {
                                // For any result other than Ok, the license already held is
                                // checked again. A missing license, an expired test-only license,
                                // or otherwise a cleared error, in that order.
                                sender.NotifyMessage("Lizenz konnte nicht aufgefrischt werden.", "Der Vorgang des Auffrischens der Lizenz konnten nicht erfolgreich abgeschlossen werden.", CommandName);

                                if (Session.MainLicense is null)
                                {
                                    sender.WFOwner.SetValidationError("Es wird eine Lizenz benötigt, um einen Mandanten anzulegen!");
                                }
                                else if (Session.MainLicense.OnlyTestLicenses && !Session.MainLicense.IsValid)
                                {
                                    sender.WFOwner.SetValidationError("Die vorliegende Lizenz ist abgelaufen. Es wird eine gültige Lizenz benötigt, um einen Mandanten anzulegen!");
                                }
                                else
                                {
                                    sender.WFOwner.SetValidationError(null);
                                }
                            }
                            break;
                        }
                    }
                    break;
                }
            }
        }
    }

    /// <summary>
    /// First stage: validates the mandant name and the display name as they are typed.
    /// </summary>
    [WizardStageName("Name")]
    public class Stage1:MandantNeuStageBase
    {
        /// <summary>
        /// Only TextChangedEventArgs are handled, and the base handler is not called, so
        /// takeover-type and license commands have no effect in this stage.
        /// </summary>
        protected override void GUIControl_CommandCalled(IWizardControl sender, string CommandName, EventArgs args)
        {
            MandantNeuWizardSession Session = (MandantNeuWizardSession)sender.Session; 
            switch (args)
            {
                case TextChangedEventArgs textChanged:
                {
                    string strText = textChanged.CurrentText;

                    // Empty text skips the character checks and falls through to the "fill in
                    // completely" error below.
                    if (!string.IsNullOrEmpty(strText))
                    {
                        switch (CommandName)
                        {
                            case "tbMandantenName":
                            {
                                // Allows only word characters. For example, "Firma_1" matches,
                                // while "Firma 1" fails on the space and "Firma-1" fails on the
                                // hyphen.
                                if (!System.Text.RegularExpressions.Regex.IsMatch(strText, @"^(\w|[_])+$"))
                                {
                                    sender.NotifyMessage("Unerlaubte Zeichen!", "Mandantennamen dürfen keine Sonderzeichen oder Leerzeichen enthalten!", CommandName);
                                    // The invalid-character error goes through Validate. The early
                                    // return keeps the notification from being cleared below.
                                    Validate( sender, CommandName, new ValidationEventArgs("Unerlaubte Zeichen!", true));
                                    return;
                                }
                                break;
                            }
                            case "tbAnzeigeName":
                            {
                                // The display name also allows spaces and the characters - + , . ;
                                // '. For example, "Meier & Co" fails on the ampersand.
                                if (!System.Text.RegularExpressions.Regex.IsMatch(strText, @"^(\w|[_]|[ ]|[-+,.;'])+$"))
                                {
                                    sender.NotifyMessage("Unerlaubte Zeichen!", "Anzeigenamen dürfen keine Sonderzeichen enthalten!", CommandName);
                                    Validate( sender, CommandName, new ValidationEventArgs("Unerlaubte Zeichen!", true));
                                   return;
                                }
                                break;
                            }
                        }
                    }


                    // The text passed its character check, so any earlier notification for this
                    // control is cleared.
                    sender.NotifyMessage(null, null, CommandName);

                    // Whitespace-only text is rejected here. For example, "   " passes the
                    // display-name regex because spaces are allowed, and still ends with "Bitte
                    // vollständig ausfüllen!".
                    if (string.IsNullOrWhiteSpace(strText))
                    {
                        Validate( sender, CommandName, new ValidationEventArgs("Bitte vollständig ausfüllen!", true));
                    }
                    else
                    {
                        // No error description, so this field no longer holds an error in
                        // messageName or messageDisplayName.
                        Validate( sender, CommandName, new ValidationEventArgs(null, true));
                    }
                    break;
                }
            }
        }
        
        

        /// <summary>
        /// The last error description of each name box, kept across calls. This lets validating one
        /// box report the other box's unresolved error.
        /// </summary>
        private string messageName = null;
        private string messageDisplayName = null;
        /// <summary>
        /// Stores this key's error description and picks up the other box's stored one. For keys
        /// other than the two text boxes, nothing is stored and otherMessage stays null.
        /// </summary>
        protected override void Validate(IWizardControl sender, string ValidationKey, ValidationEventArgs args)
        {
            string otherMessage = null;

            if (ValidationKey == "tbMandantenName")
            {
                messageName = args.ErrorDescription;
                otherMessage = messageDisplayName;
            }
            else if (ValidationKey == "tbAnzeigeName")
            {
                messageDisplayName = args.ErrorDescription;
                otherMessage = messageName;
            }

            // Arguments that are validated and explicitly invalid go straight to the base
            // validation.
            if(args.Validated && args.IsValid.HasValue)
            {
                if (!args.IsValid.Value)
                {
                    base.Validate(sender, ValidationKey, args);
                    return;
                }
            }

            // When the other box still has an error, that error is shown. For example, name "a b"
            // stores an error; then typing a valid display name shows the name error again instead
            // of clearing it.
            if (!string.IsNullOrEmpty(otherMessage))
            {
                sender.WFOwner.SetValidationError(otherMessage);
            }
            else
            {
                // Neither box has a pending error from the other, so the base validation decides.
                base.Validate(sender, ValidationKey, args);
            }
        }
    }
}
