/*
 * Handles the e-mail access settings of the person's own form: it keeps the SMTP, POP-before-SMTP
 * and OAuth2 controls consistent with the chosen authentication mode, copies the OAuth2 fields to
 * and from the first row of the mail settings table in WorkingDataSet, and tests the entered
 * settings through a plugin service. SetInternetzugangGUI is the central layout step that the
 * change handlers call after each edit. EmailAuthMode_SelectedValueChanged uses lastEmailAuthMode
 * to ignore a repeat of the current mode. The password properties turn the password boxes into
 * serialized byte arrays and back, and their change events forward to the boxes' TextChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Diagnostics;
using System.Windows.Forms;

using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.DataBase;
using IxvoTia.OfficeKit.Remoting.Data;
using IxvoTia.Wo5.GUITools;
using IxvoTia.Wo5.Email;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Shared;
using static IxvoTia.OfficeKit.UserAccessRights;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.Communication;
using IxvoTia.Wo5.Constants;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using DataTableTyping = IxvoTia.OfficeKit.DataBase.DataTableTyping;
using Plugin = IxvoTia.OfficeKit.Plugin;

namespace IxvoTia.Wo5.Personen
{
    public sealed partial class PersonEigen : Wo5MaskOnlyInputWindow
    {
		/// <summary>
		/// Rebuilds the visibility and forced values of the access controls from the current mode
		/// and POP checkbox, and may itself change EmailAuthMode.SelectedValue.
		/// </summary>
		private void SetInternetzugangGUI()
		{
			Trace.TraceInformation("PersonEigen-SetInternetzugangGUI -> in");

			// A completely empty SMTP setup that is still on Guess is moved to
			// StartTLSWhenAvailable, so only a form with no settings at all changes mode here.
			if( string.IsNullOrEmpty( EMailAnzeigeName.Text ) &&
				string.IsNullOrEmpty( SmtpServer.Text ) &&
				string.IsNullOrEmpty( SmtpPort.Text ) &&
				string.IsNullOrEmpty( SmtpUser.Text ) &&
				string.IsNullOrEmpty( SmtpPassword.Text ) &&
				!PopBeforeSmtp.Checked &&
				(DataTableTyping.TEMailSettings.AuthType)EmailAuthMode.SelectedValue == DataTableTyping.TEMailSettings.AuthType.Guess )
				EmailAuthMode.SelectedValue = DataTableTyping.TEMailSettings.AuthType.StartTLSWhenAvailable;

			PanelInternetzugang.Visible = false;

			HGrpEMailPOP3.Visible = PopBeforeSmtp.Checked;
			// With POP-before-SMTP off the checkbox is hidden and the mode picker shown; the
			// checkbox becomes visible again only through EmailAuthMode_EditButtonClick. With it
			// on, the mode is pinned to Guess and the picker hidden.
			if( PopBeforeSmtp.Checked == false )
			{
				PopBeforeSmtp.Visible = false;
				EmailAuthMode.Visible = true;
			} else
			{
				EmailAuthMode.SelectedValue = DataTableTyping.TEMailSettings.AuthType.Guess;
				EmailAuthMode.Visible = false;
			}

			// Each mode fixes the SSL box: the StartTLS modes show it and keep its state, SSL on connect,
			// Auto and OAuth2 force SSL on and hide the box.
			switch( (DataTableTyping.TEMailSettings.AuthType)EmailAuthMode.SelectedValue )
			{
				case DataTableTyping.TEMailSettings.AuthType.Guess:
					HGrpEMailOAuth2.Visible = false;
					SmtpSSL.Visible = true;
					// Guess derives SSL from the port unless lastEmailAuthMode is -1: port "25"
					// leaves the box unchecked, "587" or an empty port checks it.
					if( lastEmailAuthMode != -1 )
						SmtpSSL.Checked = SmtpPort.Text.Trim() != "25";
					break;
				case DataTableTyping.TEMailSettings.AuthType.StartTLSWhenAvailable:
				case DataTableTyping.TEMailSettings.AuthType.StartTLS:
					HGrpEMailOAuth2.Visible = false;
					SmtpSSL.Visible = true;
					break;
				case DataTableTyping.TEMailSettings.AuthType.SslOnConnect:
				case DataTableTyping.TEMailSettings.AuthType.Auto:
					HGrpEMailOAuth2.Visible = false;
					SmtpSSL.Visible = false;
					SmtpSSL.Checked = true;
					break;
				case DataTableTyping.TEMailSettings.AuthType.OAuth2:
					HGrpEMailOAuth2.Visible = true;
					SmtpSSL.Visible = false;
					SmtpSSL.Checked = true;
					break;
			}

			Trace.TraceInformation("PersonEigen-SetInternetzugangGUI -> out");
		}

		/// <summary>
		/// Offers the POP-before-SMTP mode after a Yes/No prompt whose default button is No; any
		/// answer but Yes leaves everything unchanged.
		/// </summary>
		private void EmailAuthMode_EditButtonClick( object sender, EventArgs e )
		{
			DialogResult result = MessageBox.Show( this,
				"Möchten Sie den veralteten Anmeldungsmodus" + Environment.NewLine + Environment.NewLine +
				"   POP before SMTP" + Environment.NewLine + Environment.NewLine +
				"einblenden?",
				"Unterstützung alter Email Anmeldungen",
				MessageBoxButtons.YesNo,
				MessageBoxIcon.Asterisk,
				MessageBoxDefaultButton.Button2 );

			if( result != DialogResult.Yes ) return;

			// The mode is put on Guess before the checkbox is checked, matching the state
			// SetInternetzugangGUI enforces whenever POP-before-SMTP is on.
			EmailAuthMode.SelectedValue = DataTableTyping.TEMailSettings.AuthType.Guess;

			PopBeforeSmtp.Visible = true;
			EmailAuthMode.Visible = false;

			PopBeforeSmtp.Checked = true;
		}

		/// <summary>
		/// Loads the stored mode and OAuth2 fields from the first row of the mail settings table;
		/// if either column is missing or the table has no row, no control is touched.
		/// </summary>
		private void UpdateExtraSmtpFieldsFromDb()
		{
			string _cOAuthSettings;
			DataTableTyping.TEMailSettings.AuthType _AuthType;
			DataTable dtMailSettings = WorkingDataSet.Tables[new DataTableTyping.TEMailSettings().Name];
			DataColumn dcOAuthSetting = DataColumnParser.FindColumn( @"ExtraSettings", dtMailSettings );
			DataColumn dcAuthType = DataColumnParser.FindColumn( @"AuthType", dtMailSettings );
			DataRow drMailSettings = null;

			if( dcAuthType != null && dcOAuthSetting != null )
			{
				drMailSettings = dtMailSettings.Select().FirstOrDefault();
				if( drMailSettings != null )
				{
					_cOAuthSettings = DataSetHelpers.GetValue<string>( drMailSettings, dcOAuthSetting );
					// A null AuthType cell reads as 0 before the cast to the mode enum.
					_AuthType = (DataTableTyping.TEMailSettings.AuthType)DataSetHelpers.GetValueOrDefault<int>( drMailSettings, dcAuthType, 0 );
					EmailAuthMode.SelectedValue = _AuthType;

					// The OAuth2 boxes are filled only for mode OAuth2 with a non-blank
					// ExtraSettings string, which SmtpSettings parses; scopes come back joined
					// with ", ", the form UpdateDbFromExtraSmtpFields splits again.
					if( _AuthType == DataTableTyping.TEMailSettings.AuthType.OAuth2 &&
						!string.IsNullOrWhiteSpace( _cOAuthSettings ) )
					{
						SmtpSettings ss = new SmtpSettings() { _cOAuthSettings = _cOAuthSettings };

						OAuth2ClientID.Text = ss.OAuthAppID;
						OAuth2TenantID.Text = ss.OAuthDirID;
						OAuth2Redirect.Text = ss.OAuthRedirUri;
						OAuth2Scopes.Text = string.Join( @", ", ss.OAuthScopes ?? new string[] { } );
					} else
					{
						OAuth2ClientID.Text = string.Empty;
						OAuth2TenantID.Text = string.Empty;
						OAuth2Redirect.Text = string.Empty;
						OAuth2Scopes.Text = string.Empty;
					}
				}
			}
		}

		/// <summary>
		/// Writes the chosen mode and the OAuth2 fields back into the first row of the mail
		/// settings table, under the same column and row conditions as the loading method.
		/// </summary>
		private void UpdateDbFromExtraSmtpFields()
		{
			DataTableTyping.TEMailSettings.AuthType _AuthType;
			DataTable dtMailSettings = WorkingDataSet.Tables[new DataTableTyping.TEMailSettings().Name];
			DataColumn dcOAuthSetting = DataColumnParser.FindColumn( @"ExtraSettings", dtMailSettings );
			DataColumn dcAuthType = DataColumnParser.FindColumn( @"AuthType", dtMailSettings );
			DataRow drMailSettings = null;

			if( dcAuthType != null && dcOAuthSetting != null )
			{
				drMailSettings = dtMailSettings.Select().FirstOrDefault();
				if( drMailSettings != null )
				{
					// For every mode other than OAuth2 the fresh SmtpSettings is written
					// unchanged, so ExtraSettings receives whatever an empty instance yields;
					// blank OAuth2 boxes likewise leave their property unset.
					SmtpSettings ss = new SmtpSettings();
					_AuthType = (DataTableTyping.TEMailSettings.AuthType)EmailAuthMode.SelectedValue;

					switch( _AuthType )
					{
						case DataTableTyping.TEMailSettings.AuthType.OAuth2:
							if( !string.IsNullOrWhiteSpace( OAuth2ClientID.Text ) )
								ss.OAuthAppID = OAuth2ClientID.Text;

							if( !string.IsNullOrWhiteSpace( OAuth2TenantID.Text ) )
								ss.OAuthDirID = OAuth2TenantID.Text;

							if( !string.IsNullOrWhiteSpace( OAuth2Redirect.Text ) )
								ss.OAuthRedirUri = OAuth2Redirect.Text;

							// Scopes split on commas and spaces, trimmed, with empty parts
							// dropped: "email, offline_access" yields "email", "",
							// "offline_access" and keeps two entries.
							if( !string.IsNullOrWhiteSpace( OAuth2Scopes.Text ) )
								ss.OAuthScopes = OAuth2Scopes.Text.Split( new char[] { ',', ' ' } ).Select( (string scope) => scope.Trim() ).Where( (string scope) => !string.IsNullOrWhiteSpace( scope ) ).ToArray();
							break;
					}
					drMailSettings[ dcOAuthSetting ] = ss._cOAuthSettings;
					drMailSettings[ dcAuthType ] = (int)_AuthType;
				}
			}
		}

		/// <summary>
		/// Builds SmtpSettings from the form, checks them for completeness, then asks the
		/// "Email.Smtp.Check" service to test the connection and optionally send a test mail to the
		/// person's own address. The finally block resets the status bar, input and cursor even
		/// after the early return on incomplete settings.
		/// </summary>
		private async void InternetzugangPruefen()
		{
			Cursor = Cursors.WaitCursor;
			using ( Wo5StatusBarMain.InjectFeedbackSession() )
			{
				try
				{
					OperationThread.IOperationFeedback feedback = Wo5StatusBarMain;

					Wo5StatusBarMain.SendMessage( @"Email-Einstellungen prüfen...", KitMessageType.BlendInAutomatic );
					Wo5StatusBarMain.PromilleMainProcess = -2;

					SmtpSettings smtpSettings = new SmtpSettings();

					smtpSettings.SmtpServer = SmtpServer.Text;

					int port;
					// A port that is not a whole number becomes 0, which is left to
					// AreAllRequiredParametersSet to judge.
					smtpSettings.SmtpPort = int.TryParse( SmtpPort.Text.Trim(), out port ) ? port : 0;
					smtpSettings.SmtpUser = SmtpUser.Text;
					smtpSettings.SmtpPassword = SmtpPasswordBytes;
					smtpSettings.SmtpSSL = SmtpSSL.Checked;
					smtpSettings.AuthType = (int)(DataTableTyping.TEMailSettings.AuthType)EmailAuthMode.SelectedValue;

					if( smtpSettings.AuthType == (int)DataTableTyping.TEMailSettings.AuthType.OAuth2 )
					{
						smtpSettings.OAuthAppID = OAuth2ClientID.Text;
						smtpSettings.OAuthDirID = OAuth2TenantID.Text;
						// Blank OAuth2 redirect and scope boxes fall back to fixed defaults here
						// only; these defaults are not written to the table.
						smtpSettings.OAuthRedirUri = string.IsNullOrWhiteSpace( OAuth2Redirect.Text )
							? @"https://login.microsoftonline.com/common/oauth2/nativeclient"
							: OAuth2Redirect.Text;
						smtpSettings.OAuthScopes = string.IsNullOrWhiteSpace( OAuth2Scopes.Text )
							? new string[] { @"email", @"offline_access", @"https://outlook.office.com/SMTP.Send" }
							: OAuth2Scopes.Text.Split( new char[] { ',', ' ' } ).Select( (string scope) => scope.Trim() ).Where( (string scope) => !string.IsNullOrWhiteSpace( scope ) ).ToArray();
					}
					if( PopBeforeSmtp.Checked )
					{
						smtpSettings.PopBeforeSmtp = true;
						smtpSettings.SmtpPort = int.TryParse( PopPort.Text.Trim(), out port ) ? port : 0;
						smtpSettings.PopServer = SmtpServer.Text;
						smtpSettings.PopUser = SmtpUser.Text;
						smtpSettings.PopPassword = PopPasswordBytes;
						smtpSettings.PopSSL = PopSSL.Checked;
					}

					string[] parameterErrorList;
					// Each reported problem becomes its own "- " line under the heading of the
					// message box.
					if( !smtpSettings.AreAllRequiredParametersSet( out parameterErrorList ) )
					{
						MessageBox.Show( string.Format( @"Die Smtp-Einstellungen sind unvollständig:{0}- {1}",
							Environment.NewLine,
							string.Join( Environment.NewLine + @"- ", parameterErrorList ) ),
							@"Smtp Einstellungen" );
						return;
					}

					var plugin = PrintManager.StandardManager.GetService<IModalServicePlugin>( @"Email.Smtp.Check" );
					// Without the service no test runs and no message is shown.
					if( plugin != null )
					{
						string message = null;
						List<string> debugMessageList = new List<string>();

						// cbm keeps only the latest message, because each callback overwrites it;
						// that text is what a failed check reports.
						using ( var cbm = new CallbackMessages<string>(
							this,
							(s, m) => message = m ) )
						using ( var cbmFeedback = feedback.GetFeedbackCallback() )
						{
							// cbm2 gathers every message of the test mail send, so a failure can
							// list them all.
							using ( var cbm2 = new CallbackMessages<string>(
							this,
							(s, m) => debugMessageList.Add( m ) ) )
							{
								var result = feedback.Await( () =>
									plugin.InvokeService( smtpSettings, cbm.Marshalled, cbmFeedback.Marshalled ), true );

								// Result values other than Success, NotFound and Failed show no
								// message.
								switch( result )
								{
									case Plugin.HandlingInterfaces.KitServiceResult.Success:

										DialogResult d;
										// With POP-before-SMTP the check only proves the POP
										// login, hence the different wording before offering the
										// test mail.
										if( smtpSettings.bPopBeforeSmtp == false )
										{
											d = MessageBox.Show(
												string.Format( @"Verbindung und Anmeldung erfolgreich.{0}{0}Soll jetzt eine Test-Email an{0}{1}{0}gesendet werden?",
													Environment.NewLine, EMail.Text ),
												@"Smtp Einstellungen", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1 );
										} else
										{
											d = MessageBox.Show(
												string.Format( @"Pop-Server Anmeldung erfolgreich.{0}Smtp-Server kann nicht getestet werden.{0}{0}Soll jetzt eine Test-Email an{0}{1}{0}gesendet werden?",
													Environment.NewLine, EMail.Text ),
												@"Smtp Einstellungen", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1 );
										}

										if( d == DialogResult.Yes )
										{
											string testMessage = string.Format(
												@"Hallo {1} {2},{0}diese Nachricht wurde Ihnen von Ihrer office freund Installation gesendet.{0}Wenn Sie diese Nachricht erhalten, funktioniert die getestete Smtp-Einrichtung.{0}{0}in Ihrem Auftrag,{0}Ihr office freund Team",
												Environment.NewLine, Stammdaten.Vorname, Stammdaten.Nachname );
											// The second call passes recipient, subject and body,
											// so it sends the test mail instead of only checking.
											result = feedback.Await(
												() => plugin.InvokeService( smtpSettings, cbm2.Marshalled, this.EMail.Text, @"office freund: Smtp-Server Test-Email", testMessage, cbmFeedback.Marshalled ), true );
											switch( result )
											{
												case Plugin.HandlingInterfaces.KitServiceResult.Success:
													MessageBox.Show( @"Senden der Test-Email erfolgreich", @"Smtp Einstellungen" );
													break;
												case Plugin.HandlingInterfaces.KitServiceResult.Failed:
													// Collected messages are numbered from 1: "a" and
													// "b" give the lines "1. a" and "2. b".
													MessageBox.Show( string.Format( @"Senden der Test-Email fehlgeschlagen: {0}{1}", Environment.NewLine, string.Join( Environment.NewLine, debugMessageList.Select( (m, i) => ( i + 1 ).ToString() + @". " + m ) ) ), @"Smtp Einstellungen" );
													break;
												case Plugin.HandlingInterfaces.KitServiceResult.NotFound:
													MessageBox.Show( @"Überprüfung per Test-Email nicht möglich", @"Smtp Einstellungen" );
													break;
											}
										}
										break;

									case Plugin.HandlingInterfaces.KitServiceResult.NotFound:
										MessageBox.Show( @"Überprüfung der Einstellungen nicht möglich", @"Smtp Einstellungen" );
										break;

									case Plugin.HandlingInterfaces.KitServiceResult.Failed:
										MessageBox.Show( string.Format( @"Überprüfung der Einstellungen fehlgeschlagen: {0}{1}", Environment.NewLine, message ), @"Smtp Einstellungen" );
										break;
								}
							}
						}
					}
				}
				finally
				{
					Wo5StatusBarMain.SendMessage( string.Empty, KitMessageType.BlendInAutomatic );
					Wo5StatusBarMain.UseMainProcesseFeedback = false;
					Wo5StatusBarMain.Finished();
					AllowClicks();
					AllowKeys();
					Cursor = Cursors.Default;
				}
			}
		}

		/// <summary>
		/// Returns early when the mode equals lastEmailAuthMode, so setting the same value again,
		/// as SetInternetzugangGUI can, does not rerun the layout or mark the form dirty.
		/// </summary>
		private void EmailAuthMode_SelectedValueChanged( object sender, EventArgs e )
		{
			Trace.TraceInformation( "PersonEigen-EmailAuthMode_SelectedValueChanged -> in" );

			int iNewMode = (int)EmailAuthMode.SelectedValue;
			if( this.lastEmailAuthMode == iNewMode )
			{
				Trace.TraceInformation( "PersonEigen-EmailAuthMode_SelectedValueChanged -> out (Recursion detected)" );
				return;
			}

			lastEmailAuthMode = iNewMode;
			this.SetInternetzugangGUI();
			// A mode of -1 updates the layout without setting the dirty flag.
			if( this.lastEmailAuthMode != -1 )
			{
				this.SetIsDirty( sender, e );
			}

			Trace.TraceInformation( "PersonEigen-EmailAuthMode_SelectedValueChanged -> out" );
		}

		/// <summary>
		/// Marks the form dirty and recomputes the layout after the POP checkbox changes.
		/// </summary>
		private void PopBeforeSmtp_CheckedChanged( object sender, EventArgs e )
		{
			Trace.TraceInformation( "PersonEigen-PopBeforeSmtp_CheckedChanged -> in" );
			if( !string.IsNullOrEmpty( EMail.Text ) ) 
				GUIHelpers.IsEmailValid( EMail.Text );
			this.IsDirty = true;
			this.SetInternetzugangGUI();
			Trace.TraceInformation( "PersonEigen-PopBeforeSmtp_CheckedChanged -> out" );
		}

		private void EMail_Leave( object sender, EventArgs e )
		{
			Trace.TraceInformation( "PersonEigen-PopBeforeSmtp_CheckedChanged -> in" );
			if( !string.IsNullOrEmpty( EMail.Text ) ) 
				GUIHelpers.IsEmailValid( EMail.Text );
			this.SetInternetzugangGUI();
			Trace.TraceInformation( "PersonEigen-PopBeforeSmtp_CheckedChanged -> out" );
		}

		private void EMail_TextChanged( object sender, EventArgs e )
		{
			this.IsDirty = true;
			if( !string.IsNullOrEmpty( EMail.Text ) && EMail.Text.Length > 6 )
			{
				if( GUIHelpers.IsEmailValid( EMail.Text ) == false )
				{
					ErrProvider.SetError( EMail, @"Bitte prüfen Sie die EMailadresse, da diese sehr wahrscheinlich noch nicht korrekt ist!" );
					return;
				}
			} 

			ErrProvider.SetError( EMail, string.Empty );
		}

        /// <summary>
        /// Serializes the SMTP password text with SerializationWriter.WriteOptimized; an empty box
        /// gives null rather than an array.
        /// </summary>
        public byte[] SmtpPasswordBytes
        {
            get
            {
                if( string.IsNullOrEmpty( SmtpPassword.Text ) ) return null;
                using ( SimmoTech.Utils.Serialization.SerializationWriter w = new SimmoTech.Utils.Serialization.SerializationWriter() )
                {
                    w.WriteOptimized( SmtpPassword.Text );
                    return w.ToArray();
                }
            }

            // Null, or bytes that cannot be read back as a string, leave the box empty because the
            // exception is swallowed and str keeps string.Empty.
            set
            {
                string str = string.Empty;
                if( value != null )
                {
                    try
                    {
                        using( SimmoTech.Utils.Serialization.SerializationReader r = new SimmoTech.Utils.Serialization.SerializationReader( value ) )
					    {
						    str = r.ReadOptimizedString();
					    }
                    }
                    catch{}
                }

                // The text is assigned only when it differs, so setting an equal value leaves the
                // box, and handlers on its TextChanged, alone.
                if( string.Equals( SmtpPassword.Text, str ) == false ) 
                    SmtpPassword.Text = str;
            }
        }

        /// <summary>
        /// Same scheme as SmtpPasswordBytes, applied to the POP password box.
        /// </summary>
        public byte[] PopPasswordBytes
        {
            get
            {
                if( string.IsNullOrEmpty( PopPassword.Text ) ) return null;
                using ( SimmoTech.Utils.Serialization.SerializationWriter w = new SimmoTech.Utils.Serialization.SerializationWriter() )
                {
                    w.WriteOptimized( PopPassword.Text );
                    return w.ToArray();
                }
            }

            set
            {
                string str = string.Empty;
                if( value != null )
                {
                    try
                    {
                        using( SimmoTech.Utils.Serialization.SerializationReader r = new SimmoTech.Utils.Serialization.SerializationReader( value ) )
					    {
						    str = r.ReadOptimizedString();
					    }
                    }
                    catch{}
                }

                if( string.Equals( PopPassword.Text, str ) == false ) 
                    PopPassword.Text = str;
            }
        }

        /// <summary>
        /// Forwards subscriptions to the password box's TextChanged, so handlers fire on each
        /// keystroke with the text box as sender; the name follows the PropertyNameChanged pattern
        /// that Windows Forms data binding looks for.
        /// </summary>
        public event EventHandler SmtpPasswordBytesChanged
        {
            add { SmtpPassword.TextChanged += value; }
            remove { SmtpPassword.TextChanged -= value; }
        }

        /// <summary>
        /// Same forwarding for the POP password box.
        /// </summary>
        public event EventHandler PopPasswordBytesChanged
        {
            add { PopPassword.TextChanged += value; }
            remove { PopPassword.TextChanged -= value; }
        }
    }
}
