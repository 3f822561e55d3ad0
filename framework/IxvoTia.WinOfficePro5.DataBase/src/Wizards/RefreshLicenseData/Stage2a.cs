/*
 * Stage that fetches the license online, using the name and password from a "btGetLicenses"
 * command. The returned blob is parsed into a MainLicense. On success the blob is stored in the
 * session. On failure one of three messages is shown, and the last two cases are also logged.
 */
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.Framework.Shared.Wizard;
using IxvoTia.OfficeKit.Logon;
using System;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.RefreshLicenseData
{
    [WizardStageName("Daten online abrufen")]
    public class Stage2a : RefreshLicenseDataWizardBase
    {
        protected override void GUIControl_CommandCalled(IWizardControl sender, string CommandName, EventArgs args)
        {
            var session = mySess(sender.Session);

            if (CommandName == "btGetLicenses")
            {
                // Any other argument type throws InvalidProgramException.
                var dat = args as CredentialsEventArgs;
                if (dat == null)
                {
                    throw new System.InvalidProgramException("Falscher EventArgs Typ!");
                }
                string blob = OfficeKit.Logon.OnlineLicenseTools.GetLicenseBlobOnline(dat.Name, dat.Passwort);
                string errorMsg;
                // As in the base handler, assigning first sets LicenseChanged and replaces an
                // earlier license with null when parsing fails.
                session.License = MainLicense.ExtractLicense(blob, out errorMsg);
                if (session.License == null)
                {
                    // A blob starting with "#ERROR#:" carries a server message. Replace strips the
                    // marker, so "#ERROR#:x" is shown as "x". This branch and the next return
                    // before CallContext is reset.
                    if (blob != null && blob.StartsWith("#ERROR#:"))
                    {
                        errorMsg = blob.Replace("#ERROR#:", "");
                        sender.NotifyMessage("Fehler bei der Anfrage:", errorMsg, CommandName);
                        return;
                    }
                    else if (!string.IsNullOrEmpty(errorMsg))
                    {
                        sender.NotifyMessage("Fehler beim Auswerten der Lizenz:", errorMsg, CommandName);
                        ErrorHandler.WriteMessageFileToLog("Lizenz.err", string.Format("{1}{0}{0}[{2}]", Environment.NewLine, errorMsg, blob));
                        return;
                    }
                    else
                    {
                        sender.NotifyMessage(
                            "Kein gültiges Lizenz-Format!",
                            "Aus den eingelesenen Daten konnte keine Lizenz extrahiert werden.",
                            CommandName);
                        if (blob != null)
                        {
                            ErrorHandler.WriteMessageFileToLog("Lizenz.err", string.Format("{1}{0}{0}[{2}]", Environment.NewLine, "Aus den eingelesenen Daten konnte keine Lizenz extrahiert werden.", blob));
                        }
                        else
                        {
                            // Only argument {1} appears in the format string, so only the fixed
                            // text is logged.
                            ErrorHandler.WriteMessageFileToLog("Lizenz.err", string.Format("{1}", Environment.NewLine, "Kein Lizenzblob verfügbar.", blob));
                        }
                    }

                    // Reached only when there was neither a server message nor parse error text.
                    session.CallContext = OnlineLicenseCheckResult.Unknown;
                    return;
                }

                sender.NotifyMessage("Lizenz wurde abgeholt!", "", CommandName);
                session.LicenseBlob = blob;

            }
            // The base handler reacts only to "webBrowser" text changes, so for this command it
            // does nothing further.
            base.GUIControl_CommandCalled(sender, CommandName, args);
        }



    }
}
