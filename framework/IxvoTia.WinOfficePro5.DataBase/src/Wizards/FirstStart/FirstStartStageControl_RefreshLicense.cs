/*
 * Shows the first-start step that checks the session's license and tells the user what to do about
 * it. BindFromSession fills an empty session license from QII or from a License.Blob on a share,
 * then picks the message and whether a license is required. When one is required, the first
 * Initialize sets a validation error and clicks the download button itself. The click handler
 * moves the wizard on once a new license appears in the session.
 */
namespace IxvoTia.WinOfficePro5.DataBase.Wizards.FirstStart
{
	using IxvoTia.WinOfficePro5.DataBase.NetworkHelper;
	using IxvoTia.OfficeKit.ErrorHandling;
	using IxvoTia.OfficeKit.Framework.Shared.Wizard;
	using IxvoTia.OfficeKit.Helpers;
	using IxvoTia.OfficeKit.Logon;
	using IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO;
	using IxvoTia.Wo5.Constants;
	using IxvoTia.Wo5.GUITools;

	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.IO;
	using System.Linq;
	using System.Windows.Forms;

	using FileApi = IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO.File<IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO.OFAdmin>;

	public partial class FirstStartStageControl_RefreshLicense : FirstStartStageControlBase
	{
		/// <summary>
		/// Pairs a license loaded from a share's blob with that share path and exposes the values
		/// shown in the confirmation dialog.
		/// </summary>
		private class FoundLicenseInfo
		{
			private string share;

			public MainLicense license { get; private set; }

			public FoundLicenseInfo(string share, MainLicense license)
			{
				this.share    = share;
				this.license = license;
			}

			public string Lizenznehmer
			{
				get { return license.UserName; }
			}

			public string LizenznehmerEmail
			{
				get { return license.UserEmail; }
			}

			public bool Valid
			{
				get { return license.IsValid; }
			}

			public bool MitSupport
			{
				get { return license.IsSupportActive; }
			}

			/// <summary>
			/// Joins client names with ", ", so clients A and B give "A, B"; no clients give an
			/// empty string, which stops the offer in TryGetLicenseFromInstalledBlob.
			/// </summary>
			public string Mandanten
			{
				get { return string.Join(", ", license.Clients.Select(a => a.ClientName)); }
			}

			public string Server
			{
				get { return System.IO.Path.GetDirectoryName(share); }
			}
		}

		#region Konstruktoren / Destruktoren

		public FirstStartStageControl_RefreshLicense()
		{
			InitializeComponent();
		}

		#endregion

		#region Methoden, geschützt und privat (sortiert)


		/// <summary>
		/// Licenses found by the last blob search, newest blob first; null until a search reaches
		/// its assignment.
		/// </summary>
		private FoundLicenseInfo[]	 licenseInfos;
		/// <summary>
		/// Cleared at the end of the first Initialize, so the forced error and click happen once
		/// per control instance.
		/// </summary>
		private bool				firstTime = true;
		/// <summary>
		/// Set by BindFromSession when there is no license or only an expired test license; read by
		/// Initialize.
		/// </summary>
		private bool mustOpenLicenseWizard;

		protected override void CustomSettings()
		{
			base.CustomSettings();
			StyleHelper.WizardInfoTextStyle(okRichTextBox1, this.PCS);
			StyleHelper.WizardButtonStyle(btLizenzHolen, this.PCS);
		}

		private void btLizenzHolen_Click(object sender, EventArgs e)
		{
			okRichTextBox1.AppendTextAsRtf(Environment.NewLine + "Lizenz-Wizard gestartet." + Environment.NewLine);
			// The reference is kept from before base.OnCommandCalled; the wizard advances only if
			// the session afterwards holds a different, non-null license and a next step exists.
			MainLicense lastLicense = Session.MainLicense;
			base.OnCommandCalled(sender, e);
			if (Session != null && !ReferenceEquals(lastLicense, Session.MainLicense) && Session.MainLicense != null && Session.HasNext)
			{
				WFOwner.RequestNextStep(false);
			}
		}

		public override void BindFromSession(FirstStartWizardSession Session)
		{
			base.BindFromSession(Session);

			// Only an empty session license is filled: first from QII's license, otherwise by
			// searching share blobs, which may ask the user.
			if (Session.MainLicense == null)
			{
				if (base.Session.QII != null && Session.QII.MainLicense != null)
				{
					Session.MainLicense = Session.QII.MainLicense;
				}
				else
				{
					// This reads and writes the control's Session property, not the parameter.
					TryGetLicenseFromInstalledBlob();
				}
			}

			string message;
			// Four cases pick the message: no license, test license expired or still valid, full
			// license valid or expired; only the first two set mustOpenLicenseWizard.
			if(Session.MainLicense == null)
			{
				if(Session.LicenseContext != OnlineLicenseCheckResult.EmptyLicense)
				{
					Session.LicenseContext = OnlineLicenseCheckResult.EmptyLicense;
				}

				message = $"In dieser Einrichtung des Programms liegt aktuell keine Lizenz vor,"
						+ $"{Environment.NewLine}"
						+ $"oder ein Vorgang macht es erforderlich, dass diese erneut eingelesen wird."
						+ $"{Environment.NewLine}{Environment.NewLine}"
						+ $"Falls Sie noch keine Volllizenz in unserem Shop erworben haben,"
						+ $"{Environment.NewLine}"
						+ $"können Sie dies jetzt auf unserer Shopseite tun:"
						+ $"{Environment.NewLine}"
						+ $"{Wo5Consts.Web_Shop}"
						+ $"{Environment.NewLine}{Environment.NewLine}"
						+ $"Klicken Sie nach abgeschlossenem Kauf auf die folgende Schaltfläche, um die Lizenz einzulesen:";

				mustOpenLicenseWizard = true;
			}
			else if(Session.MainLicense.OnlyTestLicenses)
			{
				if(!Session.MainLicense.IsValid)
				{
					message  = $"In dieser Einrichtung des Programms liegt nur eine abgelaufene Testlizenz vor."
							 + $"{Environment.NewLine}{Environment.NewLine}"
							 + $"Falls Sie noch keine Volllizenz in unserem Shop erworben haben,"
							 + $"{Environment.NewLine}"
							 + $"können Sie dies jetzt auf unserer Shopseite tun:"
							 + $"{Environment.NewLine}"
							 + $"{Wo5Consts.Web_Shop}"
							 + $"{Environment.NewLine}{Environment.NewLine}"
							 + $"Klicken Sie anschließend auf die folgende Schaltfläche, um die Lizenz einzulesen.";

					mustOpenLicenseWizard = true;
				}
				else // Testlizenz, nicht ablaufend, dann normale Meldung
				{
					message = $"In dieser Einrichtung des Programms liegt aktuell "
							+ $"nur eine Testlizenz vor."
							+ $"{Environment.NewLine}{Environment.NewLine}"
							+ $"Falls Sie noch keine Volllizenz in unserem Shop erworben haben,"
							+ $"{Environment.NewLine}"
							+ $"können Sie dies jetzt auf unserer Shopseite tun:"
							+ $"{Environment.NewLine}"
							+ $"{Wo5Consts.Web_Shop}"
							+ $"{Environment.NewLine}{Environment.NewLine}"
							+ $"Um die Volllizenz ins Programm zu übertragen "
							+ $"{Environment.NewLine}"
							+ $"Klicken Sie nach abgeschlossenem Kauf auf die folgende "
							+ $"Schaltfläche, um die Lizenz einzulesen";
				}
			}
			else if(Session.MainLicense.IsValid)
			{
				message  = $"In dieser Einrichtung des Programms liegt eine Volllizenz vor,"
						 + $"{Environment.NewLine}"
						 + $"die unter Umständen jedoch nicht aktuell ist."
						 + $"{Environment.NewLine}{Environment.NewLine}"
						 + $"Bitte aktualisieren Sie die Lizenz, indem Sie"
						 + $"{Environment.NewLine}"
						 + $"auf folgende Schaltfläche klicken:";
			}
			else
			{
				message = $"In dieser Einrichtung des Programms liegt eine abgelaufene Volllizenz vor."
						+ $"{Environment.NewLine}"
						+ $"Wir empfehlen Ihnen, ihre Volllizenz zu verlängern, um in den Genuss "
						+ $"{Environment.NewLine}"
						+ $"unserer Serviceleistungen zu kommen."
						+ $"{Environment.NewLine}{Environment.NewLine}"
						+ $"Verlängern können Sie jetzt auf unserer Shopseite:"
						+ $"{Environment.NewLine}"
						+ $"{Wo5Consts.Web_Shop}"
						+ $"{Environment.NewLine}{Environment.NewLine}"
						+ $"Um die verlängerte Lizenz ins Programm zu übertragen "
						+ $"{Environment.NewLine}"
						+ $"klicken Sie bitte nach abgeschlossenem Kauf auf folgende Schaltfläche:";
			}

			okRichTextBox1.Text = message;
		}

		public override void Initialize(IWizardFrame Owner)
		{
			// mustOpenLicenseWizard is set only by BindFromSession, so the error and the automatic
			// click need that call before the first Initialize.
			bool setErrorStateFirstTime = firstTime && mustOpenLicenseWizard;

			if(setErrorStateFirstTime)
			{
				// The error is set on Owner before base.Initialize, and the click is simulated
				// only after it.
				Owner.SetValidationError("Lizenz benötigt!");
			}

			base.Initialize(Owner);

			if(setErrorStateFirstTime)
			{
				this.btLizenzHolen.PerformClick();
			}

			firstTime = false;
		}

		private void TryGetLicenseFromInstalledBlob()
		{
			// Returns at once when a license already exists, so a search runs only for an empty
			// session.
			if(Session.MainLicense != null)
			{
				return;
			}

			// Gathers info and error messages; the finally block writes them to
			// NetzwerkLizenzSuche.log whether the search succeeded or threw.
			var feedbackV2 = new LogFeedbackCollector();
			
			try
			{
				IEnumerable<string> paths;

				// Shares are taken in this order: QII's common share, the session's common share
				// for client installs, a network search only after a Yes answer (No is the default
				// button), otherwise none.
				if (Session.QII != null && Session.QII.CommonShare != null)
				{
					paths = new[] { Session.QII.CommonShare };
				}
				else if(Session.InstallType.HasFlag(InstallType.Client) || Session.InstallType == InstallType.ClientCommonShare)
				{
					paths = new[] { Session.CommonShare };
				}
				else if(MessageBox.Show(@"Verfügbare Lizenz im Netzwerk suchen:
Dies kann einige Zeit in Anspruch nehmen.

Alternativ können sie die Lizenz online abholen oder erzeugen.

Jetzt Netzwerk durchsuchen?", "Lizenz", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
				{
					// The flag is true only for the GlobalServer and GlobalServerLocalClient
					// install types.
					paths = NetworkHelpers.SearchForShare<OFAdmin>(feedbackV2, "OF_GlobalShare",
						Session.InstallType == InstallType.GlobalServer || Session.InstallType == InstallType.GlobalServerLocalClient,
						SharePermissions.AddCredentialsCallback);
				}
				else
				{
					paths = new string[0];
				}

				// Keeps shares whose LicenseShare/License.Blob exists, orders them by the blob's
				// last write time with the newest first, loads each license and drops shares that
				// yield none. For example, blobs with write times 1, 3 and 2 are read in the order
				// 3, 2, 1.
				licenseInfos = paths
					.Select(share => new
					{
						share    = share,
						blobPath = System.IO.Path.Combine(share, "LicenseShare/License.Blob")
					})
					.Where(a => FileApi.Exists(a.blobPath))
					.Select(a => new
					{
						a.share,
						a.blobPath,
						wTime = FileApi.GetLastWriteTime(a.blobPath)
					})
					.OrderByDescending(a => a.wTime)
					.Select(a =>
						{
							string sharePath;
							// Runs once for each remaining share, at the moment ToArray enumerates
							// the query.
							var result = MainLicense.GetLicenseFromSharedBlob(a.share, out var wTime, out sharePath);
							return new
							{
								share   = a.share,
								license = result,
								error   = sharePath
							};
						}
					)
					.Where(a => a.license != null)
					.Select(a => new FoundLicenseInfo(a.share, a.license))
					.ToArray();

				foreach (var info in licenseInfos)
				{
					feedbackV2.SendMessage($"Gefundene Lizenz:{Environment.NewLine}{info}", KitMessageType.Info);
				}


				// A license is offered only when exactly one share yielded one, and it is valid
				// and lists at least one client; with several results nothing is chosen here.
				if(Session.MainLicense == null && licenseInfos.Length == 1)
				{
					var info = licenseInfos[0];
					if(info.Valid && !string.IsNullOrEmpty(info.Mandanten))
					{
						if(MessageBox.Show(
							$"Es wurde eine {(info.Valid ? "gültige " : "abgelaufene ")}Lizenz " +
							$"{(info.MitSupport ? "mit Support " : "ohne Support ")}für" +
							$"{Environment.NewLine}" +
							$"{info.Lizenznehmer} ({info.LizenznehmerEmail})" +
							$"{Environment.NewLine}" +
							$"auf dem Server {info.Server} gefunden." +
							$"{Environment.NewLine}{Environment.NewLine}" +
							$"Folgende Mandanten sind dort lizensiert:" +
							$"{Environment.NewLine}" +
							$"{info.Mandanten}" +
							$"{Environment.NewLine}{Environment.NewLine}" +
							$"Soll diese Lizenz verwendet werden?",
							"Lizenz gefunden",
							MessageBoxButtons.YesNo, MessageBoxIcon.Question)
							== DialogResult.Yes)
						{
							// Only a Yes answer stores the license; No leaves the session license
							// null, so BindFromSession shows the no-license message.
							Session.MainLicense = licenseInfos[0].license;
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Any exception ends the search and is logged with debug info without being
				// rethrown, so BindFromSession carries on with whatever license the session holds.
				feedbackV2.SendMessage(ErrorHandler.GetDebugInfo(ex), KitMessageType.Error);
			}
			finally
			{
				feedbackV2.Finished();

				ErrorHandler.WriteMessageFileToLog("NetzwerkLizenzSuche.log", feedbackV2.GetMessageLog());
			}
		}

		protected override bool SetNotifyMessageFor(Control control, string MessageShort
												  , string MessageDetailed)
		{
			// Notifications for the button are appended to the text box as RTF lines and return
			// true, which skips the base handling; other controls go to the base method.
			if(control == btLizenzHolen)
			{
				okRichTextBox1.AppendTextAsRtf(Environment.NewLine + MessageShort + Environment.NewLine);

				return true; // hier kein default-Handling - das wäre eine MessageBox
			}
			else return base.SetNotifyMessageFor(control, MessageShort, MessageDetailed);
		}

		#endregion
	}
}
