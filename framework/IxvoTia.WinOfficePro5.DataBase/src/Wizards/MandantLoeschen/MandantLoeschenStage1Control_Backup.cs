/*
 * Wizard page that keeps Next blocked until the user either makes a backup (a single export or a
 * full backup) or ticks the checkbox accepting the risk. Next is controlled only through the
 * wizard frame's validation error: a message blocks it and null clears it. BindFromSession must
 * run before Initialize, because Initialize reads the session and IsDbAvailable throws without
 * one. If the database is not fully available, Initialize skips the gating and lets a message box
 * choose between going straight on and aborting.
 */
using System;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Framework.Shared.Wizard;
using IxvoTia.WinOfficePro5.DataBase.Facades;
using IxvoTia.Wo5.GUITools;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.MandantLoeschen
{
	public partial class MandantLoeschenStage1Control_Backup : MandantLoeschenStageControlBase
	{
		//--- Konstruktor -----------------------------------------------------

		public MandantLoeschenStage1Control_Backup()
			: base()
		{
			this.InitializeComponent();
		}
		
		protected override void CustomSettings()
		{
			base.CustomSettings();

			StyleHelper.WizardInfoTextStyle(this.okRichTextBox1, base.PCS, false);
			StyleHelper.WizardButtonStyle(this.btBackup, base.PCS);
			StyleHelper.WizardButtonStyle(this.btnExport, base.PCS);
		}

		public override void BindFromSession(MandantLoeschenWizardSession Session)
		{
			base.BindFromSession(Session);

			// Both click handlers read BackupBeforeDeleteInfos, so without it the buttons are
			// hidden and the checkbox is the only way to unblock Next.
			if (Session.BackupBeforeDeleteInfos == null)
			{
				this.btBackup.Visible = false;
				this.btnExport.Visible = false;
			}
		}

		public override void Initialize(IWizardFrame Owner)
		{
			base.Initialize(Owner);

			//Den Wizardcontrol-Next-Button nur dann zulassen, wenn der Checkbox aktiviert wird, der die Gefahr bestätigt
			//oder wenn ein Backup erfolgreich angefertigt wurde.
			//Wird eine Mandantendatenabzug angelegt, gilt das als zulässiges Backup.
			if (!this.IsDbAvailable())
			{
				// OK moves to the next step at once and Cancel aborts the wizard, so the checkbox
				// and backup gating do not apply here.
				if (DialogResult.OK == MessageBox.Show("Ein Backup ist nicht möglich:" + Environment.NewLine + Environment.NewLine +
					"Die Datenbank ist nicht erreichbar." + Environment.NewLine +
					"Alle verbleibenden Informationen des Mandanten werden jetzt entfernt." + Environment.NewLine + Environment.NewLine +
					"Diese Aktion kann nicht rückgängig gemacht werden.",
					this.Session.MandantInfo.AnzeigeName,
					MessageBoxButtons.OKCancel,
					MessageBoxIcon.Warning))
					this.WFOwner.RequestNextStep(true);
				else
					this.WFOwner.RequestAbort();
			}
			else
			{
				// Only the click handlers disable the checkbox, after a backup has succeeded, so
				// the blocking message is set only while no backup exists.
				if (this.cbMyResponsibility.Enabled)
					SetNeedsBackupMessage();
			}
		}

		/// <summary>
		/// Gibt true, wenn die Datenbanken verfügbar sind, ansonsten false ('Halbtote' Mandantendatenbanken, z.B. durch Backuprestore)
		/// </summary>
		private bool IsDbAvailable()
		{
			if (this.Session == null)
				throw new InvalidOperationException("Methode kann erst nach Anbinden der Session verwendet werden.");

			if (this.Session.MandantInfo == null)
				throw new InvalidOperationException("Keine Informationen über Datenbank vorhanden!");

			// Any state other than AllAvailable counts as unavailable and sends Initialize down
			// the message-box path.
			return (this.Session.MandantInfo.MandantState == MandantState.AllAvailable);
		}

		private void btnExport_Click(object sender, EventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;

			try
			{
				string MDEFile;
				// If the export fails (false), nothing changes and Next stays blocked.
				if (DbBackupFacade.CreateExport(this.Session.MandantInfo, this.Session.BackupBeforeDeleteInfos.InfoOfExecutingUser, out MDEFile))
				{
					this.Session.BackupFile = MDEFile;
					this.AllowNext();
					//Checkbox deaktivieren, jetzt hat man ja genügend Sicherheit
					this.cbMyResponsibility.Enabled = false;
				}
			}
			finally
			{
				// Runs even if the facade throws, so the wait cursor never sticks.
				this.Cursor = Cursors.Default;
			}
		}

		private void btBackup_Click(object sender, EventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;

			try
			{
				string BackupFile;
				// The full backup uses FullSetOfDBInfo instead of the single MandantInfo that the
				// export uses.
				if (DbBackupFacade.CreateFullBackup(this.Session.BackupBeforeDeleteInfos.FullSetOfDBInfo,
						this.Session.BackupBeforeDeleteInfos.InfoOfExecutingUser, out BackupFile))
				{
					this.Session.BackupFile = BackupFile;
					this.AllowNext();
					//Checkbox deaktivieren, jetzt hat man ja genügend Sicherheit
					this.cbMyResponsibility.Enabled = false;
				}
			}
			finally
			{
				this.Cursor = Cursors.Default;
			}
		}

		private void cbMyResponsibility_CheckedChanged(object sender, EventArgs e)
		{
			//Vorgelegte Warnung wird gelesen und akzeptiert
			if (!this.cbMyResponsibility.Checked)
				SetNeedsBackupMessage();
			else 
				AllowNext();
		}
		private void AllowNext()
		{
			this.WFOwner.SetValidationError(null);
		}
		private void SetNeedsBackupMessage()
		{
			this.WFOwner.SetValidationError("Fertigen Sie ein Backup an oder bestätigen Sie, dass Sie den Text gelesen haben.");
		}

	}
}
