/*
 * Requests a plugin test license online with the entered credentials when the "btGetLicenses"
 * command arrives. It parses the returned blob into a MainLicense and, on success, stores both in
 * the session. Each failure is reported to the sending control and returns before base handling.
 * Other commands go straight to the base class.
 */
using System;
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.Framework.Shared.Wizard;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.WinOfficePro5.DataBase.Wizards.RefreshLicenseData;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.PluginTestLicense
{
	[WizardStageName("Plugin Testlizenz online beantragen")]
	public class Stage2a : PluginTestLicenseWizardBase
	{
		protected override void GUIControl_CommandCalled(IWizardControl sender, string CommandName, EventArgs args)
		{
			// The sender must implement IWizardSessionOwned, or the cast throws.
			PluginTestLicenseWizardSession Sess = WizardStageHandler<PluginTestLicenseWizardSession>.mySess(((IWizardSessionOwned)sender).Session);

			if (CommandName == "btGetLicenses")
			{
				CredentialsEventArgs Credentials = args as CredentialsEventArgs;
				if (Credentials == null)
					throw new InvalidProgramException("Falscher EventArgs Typ!");

				// The session's current license must be a License to supply the UserID.
				string LicenseBlob = OnlineLicenseTools.RequestPluginTestLicenseBlobOnline(((License)Sess.License).UserID,
					Credentials.Name, Credentials.Passwort, Sess.LizenzKennung, Sess.Level);

				string ErrorText;
				MainLicense NewLicense = MainLicense.ExtractLicense(LicenseBlob, out ErrorText);
				// Failures are checked in order: a server error prefix, then a parse error text,
				// and otherwise a generic invalid-format message.
				if (NewLicense == null)
				{
					if (LicenseBlob != null && LicenseBlob.StartsWith("#ERROR#:"))
					{
						// For example, "#ERROR#:abc" is shown as "abc"; Replace strips every
						// occurrence, not only the prefix.
						ErrorText = LicenseBlob.Replace("#ERROR#:", "");
						sender.NotifyMessage("Fehler bei der Anfrage:", ErrorText, CommandName);
						return;
					}

					if (!string.IsNullOrEmpty(ErrorText))
					{
						sender.NotifyMessage("Fehler beim Auswerten der Lizenz:", ErrorText, CommandName);
						ErrorHandler.WriteMessageFileToLog("Lizenz.err",
							string.Format("{1}{0}{0}[{2}]", Environment.NewLine, ErrorText, LicenseBlob), 3, null);
						return;
					}

					sender.NotifyMessage("Kein gültiges Lizenz-Format!", "Aus den eingelesenen Daten konnte keine Lizenz extrahiert werden.", CommandName);
					// Only this failure path sets CallContext.
					Sess.CallContext = OnlineLicenseCheckResult.InvalidLicense;
					return;
				}

				sender.NotifyMessage("Lizenz wurde abgeholt!", "", CommandName);
				Sess.License = NewLicense;
				Sess.LicenseBlob = LicenseBlob;
			}

			base.GUIControl_CommandCalled(sender, CommandName, args);
		}
	}
}
