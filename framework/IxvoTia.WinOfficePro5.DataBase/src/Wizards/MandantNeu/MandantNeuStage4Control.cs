/*
 * Wizard page that lists the company entries found in a full-backup archive and records the chosen
 * key in the session. BindFromSession opens the archive named by UebernahmeQuelle and fills both
 * the list and InfoLookup. Initialize rejects any other transfer type and reports a deferred
 * binding error, then runs the selection handler once. The selection handler shows the details of
 * the chosen entry and sets or clears the wizard's validation error. BindToSession then writes the
 * selected key to UeberameArchivKey.
 */
#region Using Directives'
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;

using System.Windows.Forms;

using IxvoTia.Wo5.GUITools;
using IxvoTia.Wo5.GUIBase.Wizard;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Framework.Shared.Wizard;

using IxvoTia.WinOfficePro5.DataBase.BackupArchives;

using IxvoTia.Wo5.GUIBase.Helpers;
#endregion

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.MandantNeu
{
	public class MandantNeuStage4Control : MandantNeuStageControlBase
	{
		/// <summary>
		/// InfoLookup maps each archive entry key to its company and backup info. It stays null
		/// until a full-backup bind succeeds.
		/// </summary>
		public Dictionary<String, Tuple<MandantInfo, BackupInfo>> InfoLookup { get; private set; }
		/// <summary>
		/// ExceptionOnBinding holds the message of a bind that failed while WFOwner was null.
		/// Initialize reads it.
		/// </summary>
		public String ExceptionOnBinding;

		private IContainer components;
		private TextBox textBox2;
		private TextBox textBox1;
		private OKListBox okListBox1;
		private OKRichTextBox rtbInfos;
		private CustomGUIScaling customGUIScaling1;

		public MandantNeuStage4Control()
		{
			InitializeComponent();
		}

		protected override void CustomSettings()
		{
			base.CustomSettings();

			okListBox1.ActiveStyle(this.PCS);
			rtbInfos.WizardInfoTextStyle(this.PCS, true);
			textBox1.WizardInfoTextStyle(this.PCS);
			textBox2.WizardInfoTextStyle(this.PCS);
		}

		public override void BindFromSession(MandantNeuWizardSession Session)
		{
			base.BindFromSession(Session);
			// This reset means an error left over from an earlier bind cannot block the page after
			// a successful rebind.
			this.ExceptionOnBinding = null;

			// For any other transfer type, the list and InfoLookup keep whatever an earlier bind
			// left in them.
			if (base.Session.UebernameTyp == UebernameTyp.DUS_FullBackup)
			{
				try
				{
					// The archive is disposed at the end of this block, so everything the page
					// needs later is copied into the list source and InfoLookup here.
					using (DUSArchive dus = new DUSArchive(base.Session.UebernahmeQuelle))
					{
						// Each item carries Key and Display. Display shows the quoted name,
						// followed by the creator and the creation time in the general short "g"
						// format.
						okListBox1.DataSource = dus.Mandanten.Select(
							a => new { Key = a.Key, Display = String.Format("\"{0}\" ({1} am {2:g})", a.Value.Info.AnzeigeName, a.Value.BackupInfo.CreatorName, a.Value.BackupInfo.Creation) }).ToList();
						// Keyed like the list's ValueMember, so the selection handler can look up
						// details without reopening the archive.
						InfoLookup = dus.Mandanten.ToDictionary(item => item.Key, item => new Tuple<MandantInfo, BackupInfo>(item.Value.Info, item.Value.BackupInfo));
						okListBox1.DisplayMember = "Display";
						okListBox1.ValueMember = "Key";
					}
				}
				catch (Exception Ex)
				{
					// Binding can run before the wizard frame is attached; the message is then
					// kept and reported from Initialize.
					if (WFOwner != null)
						WFOwner.SetValidationError(Ex.Message);
					else
						this.ExceptionOnBinding = Ex.Message;
				}
			}
		}

		public override void BindToSession(MandantNeuWizardSession sessionType)
		{
			base.BindToSession(sessionType);

			// SelectedValue yields null when nothing is selected, and that null is stored in the
			// session.
			base.Session.UeberameArchivKey = okListBox1.SelectedValue as String;
		}

		public override void Initialize(IxvoTia.OfficeKit.Framework.Shared.Wizard.IWizardFrame Owner)
		{
			base.Initialize(Owner);

			// This page is only reached for a full backup; any other transfer type sends the user
			// back a step.
			if (base.Session.UebernameTyp != global::IxvoTia.WinOfficePro5.DataBase.Wizards.MandantNeu.UebernameTyp.DUS_FullBackup)
			{
				Owner.SetValidationError("Dieses Fenster ist nur für die Auswahl einer Datenbank aus einem Vollbackup geeignet.");
				Owner.RequestPreviousStep(false);
				return;
			}

			// Reports a binding failure that happened while no owner was available to show it.
			if (!String.IsNullOrEmpty(ExceptionOnBinding))
			{
				Owner.SetValidationError(ExceptionOnBinding);
				Owner.RequestPreviousStep(false);
				return;
			}

			// Runs the selection handler once so the details box and the validation state match
			// the initial selection, even when no event fired.
			okListBox1_SelectedIndexChanged(okListBox1, null);
		}

		private void okListBox1_SelectedIndexChanged(object sender, EventArgs e)
		{
			String selectedkey = okListBox1.SelectedValue as String;
			Tuple<MandantInfo, BackupInfo> info;
			// A null key, a failed binding or an unknown key all count as no selection and block
			// the wizard through a validation error.
			if (selectedkey != null && this.InfoLookup != null && this.InfoLookup.TryGetValue(selectedkey, out info))
			{
				MandantInfo mandantInfo = info.Item1;
				BackupInfo backupInfo = info.Item2;


				// {0} is Environment.NewLine and ends each detail line. Placeholders {1} to {6}
				// fill in the backup's creation time, creator and remarks, then the source server,
				// data directory and database name.
				rtbInfos.Text = String.Format(
					"Das Backup wurde am {1} von {2} erzeugt:{0}Bemerkungen: {3}{0}Ursprünglicher Server: {4}{0}Ursprüngliches Datenverzeichnis: {5}{0}Ursprünglicher Datenbankname: {6}{0}",
					Environment.NewLine,
					backupInfo.Creation,
					backupInfo.CreatorName,
					backupInfo.Remarks,
					mandantInfo.ServerName,
					mandantInfo.DbFilesPath,
					mandantInfo.DbName
				);

				// Clears any earlier error so a valid selection lets the user continue.
				if (WFOwner != null)
					WFOwner.SetValidationError(null);
			}
			else
			{
				rtbInfos.Text = "Kein gültiges Mandantenbackup gewählt.";
				if (WFOwner != null)
					WFOwner.SetValidationError("Keine gültige Auswahl.");
			}
		}

		protected override void Dispose(bool disposing)
		{
			// components contains customGUIScaling1, because it was created with that container.
			// Disposing components therefore also releases customGUIScaling1.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the controls and wires SelectedIndexChanged to the selection handler.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			this.textBox2 = new TextBox();
			this.textBox1 = new TextBox();
			this.okListBox1 = new OKListBox();
			this.rtbInfos = new OKRichTextBox();
			this.customGUIScaling1 = new CustomGUIScaling(this.components);
			((ISupportInitialize)(this.customGUIScaling1)).BeginInit();
			((ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// textBox2
			// 
			this.textBox2.AcceptsReturn = true;
			this.textBox2.AcceptsTab = true;
			this.textBox2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.textBox2.BorderStyle = BorderStyle.None;
			this.textBox2.Location = new System.Drawing.Point(20, 192);
			this.textBox2.Margin = new Padding(6);
			this.textBox2.Multiline = true;
			this.textBox2.Name = "textBox2";
			this.textBox2.ReadOnly = true;
			this.textBox2.Size = new System.Drawing.Size(580, 20);
			this.textBox2.TabIndex = 2;
			this.textBox2.TabStop = false;
			this.textBox2.Text = "Sie können bestehende, bzw. alte Daten aus Vorgängerversionen in den neuen Mandanten übernehmen.";
			// 
			// textBox1
			// 
			this.textBox1.AcceptsReturn = true;
			this.textBox1.AcceptsTab = true;
			this.textBox1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.textBox1.BorderStyle = BorderStyle.None;
			this.textBox1.Location = new System.Drawing.Point(20, 33);
			this.textBox1.Margin = new Padding(6);
			this.textBox1.Multiline = true;
			this.textBox1.Name = "textBox1";
			this.textBox1.ReadOnly = true;
			this.textBox1.Size = new System.Drawing.Size(580, 20);
			this.textBox1.TabIndex = 2;
			this.textBox1.TabStop = false;
			this.textBox1.Text = "Wählen Sie den Mandanten aus dem Backup, aus dem Sie Daten einlesen möchten.";
			// 
			// okListBox1
			// 
			this.okListBox1.Location = new System.Drawing.Point(20, 60);
			this.okListBox1.Margin = new Padding(6);
			this.okListBox1.Name = "okListBox1";
			this.okListBox1.Padding = new Padding(2);
			this.okListBox1.PCS = null;
			this.okListBox1.Size = new System.Drawing.Size(580, 100);
			this.okListBox1.TabIndex = 1;
			this.okListBox1.SelectedIndexChanged += new EventHandler(this.okListBox1_SelectedIndexChanged);
			// 
			// rtbInfos
			// 
			this.rtbInfos.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.rtbInfos.ForeColor = System.Drawing.Color.Black;
			this.rtbInfos.Location = new System.Drawing.Point(20, 220);
			this.rtbInfos.Margin = new Padding(5);
			this.rtbInfos.Name = "rtbInfos";
			this.rtbInfos.ReadOnly = true;
			this.rtbInfos.ScrollBars = RichTextBoxScrollBars.Both;
			this.rtbInfos.Size = new System.Drawing.Size(580, 100);
			this.rtbInfos.StateCommon.Back.Color1 = System.Drawing.SystemColors.Control;
			this.rtbInfos.StateCommon.Content.Color1 = System.Drawing.Color.Black;
			this.rtbInfos.StateCommon.Content.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.rtbInfos.TabIndex = 3;
			this.rtbInfos.TabStop = false;
			this.rtbInfos.Text = "";
			// 
			// customGUIScaling1
			// 
			this.customGUIScaling1.CustomDpiX = 96F;
			this.customGUIScaling1.CustomDpiY = 96F;
			this.customGUIScaling1.Owner = this;
			// 
			// MandantNeuStage4Control
			// 
			this.AutoScaleMode = AutoScaleMode.Inherit;
			this.Controls.Add(this.rtbInfos);
			this.Controls.Add(this.okListBox1);
			this.Controls.Add(this.textBox1);
			this.Controls.Add(this.textBox2);
			this.Margin = new Padding(12);
			this.Name = "MandantNeuStage4Control";
			((ISupportInitialize)(this.customGUIScaling1)).EndInit();
			((ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
