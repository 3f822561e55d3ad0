/*
 * A wizard page where the user picks which kind of data import a new client gets and, for any kind
 * other than None, a source file. BindFromSession fills the combo box with only the import kinds
 * whose filter bits are all granted by the session's license, then restores the earlier choice.
 * BindToSession writes the kind and path back. Changing the kind or the file reruns a regex check
 * on the file name, which shows or hides tbFehler and reports to WFOwner through
 * SetValidationError.
 */
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.Wo5.GUIBase.Helpers;
using IxvoTia.Wo5.GUITools;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.MandantNeu
{
	public class MandantNeuStage3Control : MandantNeuStageControlBase
	{
		/// <summary>
		/// The last non-None kind chosen. Choosing None does not reset it, so the file dialog and
		/// the TextChanged check keep using the previous kind.
		/// </summary>
		UebernameTyp CurrentUebernameTyp;

		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.TextBox textBox2;
		private OKCombobox cbxUebernameTyp;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.TextBox tbUebernahmeQuelle;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.TextBox tbFehler;
		private OKButton btnSelectUebername;
		private CustomGUIScaling customGUIScaling1;

		public MandantNeuStage3Control()
		{
			// Dieser Aufruf ist für den Windows Form-Designer erforderlich
			InitializeComponent();
			// The data source items are EnumProperties entries, so SelectedValue yields the
			// UebernameTyp itself, which the handlers below cast to.
			cbxUebernameTyp.DisplayMember = "Display";
			cbxUebernameTyp.ValueMember = "Enum";
		}
		protected override void CustomSettings()
		{
			base.CustomSettings();
			cbxUebernameTyp.ActiveStyle(PCS);
			tbFehler.WizardInfoTextStyle(PCS);
			textBox1.WizardInfoTextStyle(PCS);
			textBox2.WizardInfoTextStyle(PCS);
			btnSelectUebername.WizardButtonStyle(PCS);
		}
		public override void BindToSession(MandantNeuWizardSession Session)
		{
			var s = cbxUebernameTyp.SelectedValue;
			// An empty selection or a non-enum value falls back to None. For None the path is
			// stored as null, so a path picked earlier is not carried along.
			Session.UebernameTyp = s is UebernameTyp u ? u : UebernameTyp.None;
			Session.UebernahmeQuelle = (Session.UebernameTyp == UebernameTyp.None) ? null : tbUebernahmeQuelle.Text;
		}
		public override void BindFromSession(MandantNeuWizardSession Session)
		{
			if (Session.MainLicense == null)
				throw new System.InvalidProgramException("Keine Lizenz gesetzt!");
			// The masks 1, 2, 4 and 8 each address a single bit. 1 means a client license GUID is
			// set, 2 means the license is valid or inside its time slot, 4 means it is not a
			// Gruender license, and 8 means it is a full license. Bits 2, 4 and 8 are set only
			// when the license is found.
			var allowImport = new System.Collections.Specialized.BitVector32();

			allowImport[1] = Session.MandantLizenzGUID.HasValue;
			if (allowImport[1])
			{
				var Lizenz = Session.MainLicense.FindClient(Session.MandantLizenzGUID.Value, false);
				if (Lizenz != null)
				{
					allowImport[2] = Lizenz.IsInsideLicenseTimeSlot || Lizenz.IsValid;
					allowImport[4] = !Lizenz.IsGruenderLicense;
					allowImport[8] = Lizenz.IsFullLicense;
				}
			}
			// An entry stays only if every bit of its FilterCode is set. For example, a code of 9
			// (1|8) against Data 7 (1|2|4) gives 7 & 9 = 1, which is not 9, so the entry is
			// hidden. A code of 0 always passes.
			cbxUebernameTyp.DataSource = EnumProperties<UebernameTyp>.GetAll().Where(a =>
			{
				var filta = a.GetAttribute<FilterAttribute>().FilterCode;
				return (allowImport.Data & filta) == filta;
			}).ToArray();
			cbxUebernameTyp.SelectedValue = Session.UebernameTyp;
			if (Session.UebernameTyp != UebernameTyp.None)
				tbUebernahmeQuelle.Text = Session.UebernahmeQuelle;

			// This runs last, so panel visibility and the error text match the restored kind.
			AdaptToUebernahmeTypChange(Session.UebernameTyp);
		}

		private void AdaptToUebernahmeTypChange(UebernameTyp uebernameTyp)
		{
			// Acts when the kind changes or when the panel's visibility disagrees with the kind.
			if (CurrentUebernameTyp != uebernameTyp || panel1.Visible != (uebernameTyp != UebernameTyp.None))
			{
				if (uebernameTyp == UebernameTyp.None)
				{
					panel1.Visible = false;
					if (WFOwner != null)
						WFOwner.SetValidationError(null);
				}
				else
				{
					CurrentUebernameTyp = uebernameTyp;
					// Validation runs before the panel is shown, so the error text is already
					// correct when it appears.
					ValidateQuelle(EnumProperties<UebernameTyp>.Get(uebernameTyp));
					panel1.Visible = true;
				}
			}
		}
		private bool ValidateQuelle(EnumProperties<UebernameTyp> UebernameEnumProp)
		{
			// Kinds without a RegexValidationAttribute accept any source.
			var a = EnumProperties<UebernameTyp>.GetAttribute<RegexValidationAttribute>(UebernameEnumProp.Enum);
			if (a == null)
				return true;
			return ValidateQuelle(a.RegexValidator);
		}
		private bool ValidateQuelle(string regex)
		{
			if (regex == null)
				return true;
			try
			{
				// Only the file name is matched, case-insensitively, not the folder. Exceptions
				// from the regex or the path call are caught below and shown as the kind's
				// description plus the exception message.
				if (Regex.IsMatch(System.IO.Path.GetFileName(tbUebernahmeQuelle.Text), regex, RegexOptions.IgnoreCase))
				{
					tbFehler.Text = string.Empty;
					tbFehler.Visible = false;
					WFOwner?.SetValidationError(null);
					return true;
				}
				// On a mismatch only tbFehler is updated. WFOwner is told about the error in
				// cbxUebernameTyp_Validate.
				tbFehler.Text = EnumProperties<UebernameTyp>.Get(CurrentUebernameTyp).Description;
				tbFehler.Visible = true;
			}
			catch (Exception ex)
			{
				tbFehler.Text = EnumProperties<UebernameTyp>.Get(CurrentUebernameTyp).Description + System.Environment.NewLine + ex.Message;
			}
			tbFehler.Visible = true;
			return false;
		}
		private void cbxUebernameTyp_SelectionChangeCommitted(object sender, System.EventArgs e)
		{
			AdaptToUebernahmeTypChange((UebernameTyp)cbxUebernameTyp.SelectedValue);
			// Tells the wizard about the new kind after the page has adapted to it.
			OnCommandCalled(sender, new UebernameTypChangedEventArgs((UebernameTyp)cbxUebernameTyp.SelectedValue));
		}
		private void tbUebernahmeQuelle_TextChanged(object sender, System.EventArgs e)
		{
			ValidateQuelle(EnumProperties<UebernameTyp>.Get(CurrentUebernameTyp));
		}
		private void btnSelectUebername_Click(object sender, EventArgs e)
		{
			using (var d = new OpenFileDialog())
			{
				string FileName = null;
				// The first folder yielded, plus its subfolder if one is given, becomes the
				// initial directory. Every folder yielded is added as a custom place.
				foreach (var AdditionalPath in FindCustomPlacesFor(CurrentUebernameTyp))
				{
					if (FileName == null)
						FileName = AdditionalPath.Item2 == null ? AdditionalPath.Item1.Path : System.IO.Path.Combine(AdditionalPath.Item1.Path, AdditionalPath.Item2);
					d.CustomPlaces.Add(AdditionalPath.Item1);
				}
				if (FileName != null)
					d.InitialDirectory = FileName;
				// The kind's DefaultValue supplies the first filter pair, and "All files" is
				// appended after it.
				d.Filter = (EnumProperties<UebernameTyp>.Get(CurrentUebernameTyp).DefaultValue).ToString() + "|All files (*.*)|*.*";
				// Only OK or Yes take the file. Cancel leaves the current path unchanged.
				switch (d.ShowDialog())
				{
					case DialogResult.OK:
					case DialogResult.Yes:
						tbUebernahmeQuelle.Text = d.FileName;
						break;
				}
			}
		}
		private IEnumerable<System.Tuple<FileDialogCustomPlace, string>> FindCustomPlacesFor(UebernameTyp currentUebernameTyp)
		{
			string[] toAdd = null;
			string Append = null;
			switch (currentUebernameTyp)
			{
				case UebernameTyp.Wo4x:
					toAdd = new[] { @"C:\wopro\" };
					break;
				case UebernameTyp.Wo5x:
					toAdd = new[] { System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), "IxvoTia", "Wo5"),
									System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), "IxvoTia", "Wo51"),
									System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), "IxvoTia", "Wo52"),
									System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), "IxvoTia", "Wo53") };
					Append = "Daten";
					break;
				case UebernameTyp.DUS:
					toAdd = new[] { System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), "OfficeFreund", "Backup") };
					break;
				case UebernameTyp.DUS_FullBackup:
					toAdd = new[] { System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), "OfficeFreund", "Backup") };
					break;
				default:
					// Other kinds yield no folders, so the dialog opens in its default location.
					yield break;
			}
			// Candidates are tried last first, so for Wo5x the Wo53 folder, if it exists, becomes
			// the initial directory. Folders that do not exist are skipped. Only Wo5x adds the
			// "Daten" subfolder.
			foreach (var a in Enumerable.Reverse(toAdd))
				if (System.IO.Directory.Exists(a))
					yield return new System.Tuple<FileDialogCustomPlace, string>(new FileDialogCustomPlace(a), Append);
		}

		protected override bool SetNotifyMessageFor(Control control, string MessageShort, string MessageDetailed)
		{
			// Messages aimed at the source box or the error box show their short text in tbFehler
			// and their detailed text as its tooltip. All other messages go to the base class.
			if (control == tbUebernahmeQuelle || control == tbFehler)
			{
				tbFehler.Text = MessageShort;
				toolTip.SetToolTip(tbFehler, MessageDetailed);
				return true;
			}
			return base.SetNotifyMessageFor(control, MessageShort, MessageDetailed);
		}

		/// <summary>
		/// Runs on TextUpdate. It reports an error when no kind is selected, clears the error for
		/// None or a valid source, and otherwise passes on tbFehler's text.
		/// </summary>
		private void cbxUebernameTyp_Validate(object sender, System.EventArgs e)
		{
			if (!(cbxUebernameTyp.SelectedValue is UebernameTyp))
				WFOwner.SetValidationError("Bitte wählen Sie einen Übernahmetyp aus der Liste!");
			else if ((UebernameTyp)cbxUebernameTyp.SelectedValue == UebernameTyp.None || ValidateQuelle(EnumProperties<UebernameTyp>.Get((UebernameTyp)cbxUebernameTyp.SelectedValue)))
				WFOwner.SetValidationError(null);
			else
				WFOwner.SetValidationError(tbFehler.Text);
		}

		/// <summary>
		/// Verwendete Ressourcen bereinigen.
		/// </summary>
		/// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
		protected override void Dispose(bool disposing)
		{
			// Disposes the designer container, which holds the tooltip and the GUI scaling
			// component.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Vom Komponenten-Designer generierter Code

		/// <summary> 
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.tbUebernahmeQuelle = new System.Windows.Forms.TextBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.btnSelectUebername = new OKButton();
			this.tbFehler = new System.Windows.Forms.TextBox();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.textBox2 = new System.Windows.Forms.TextBox();
			this.cbxUebernameTyp = new IxvoTia.Wo5.GUITools.OKCombobox();
			this.customGUIScaling1 = new IxvoTia.Wo5.GUIBase.Helpers.CustomGUIScaling(this.components);
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.customGUIScaling1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// tbUebernahmeQuelle
			// 
			this.tbUebernahmeQuelle.BackColor = System.Drawing.Color.WhiteSmoke;
			this.tbUebernahmeQuelle.Location = new System.Drawing.Point(131, 30);
			this.tbUebernahmeQuelle.Margin = new System.Windows.Forms.Padding(6);
			this.tbUebernahmeQuelle.Name = "tbUebernahmeQuelle";
			this.tbUebernahmeQuelle.ReadOnly = true;
			this.tbUebernahmeQuelle.Size = new System.Drawing.Size(409, 20);
			this.tbUebernahmeQuelle.TabIndex = 3;
			this.tbUebernahmeQuelle.TabStop = false;
			this.toolTip.SetToolTip(this.tbUebernahmeQuelle, "Klicken Sie \'Übernahme aus\', um die gewünschte Datei für den Import der Daten zu w" +
        "ählen.");
			this.tbUebernahmeQuelle.TextChanged += new System.EventHandler(this.tbUebernahmeQuelle_TextChanged);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.btnSelectUebername);
			this.panel1.Controls.Add(this.tbUebernahmeQuelle);
			this.panel1.Controls.Add(this.tbFehler);
			this.panel1.Controls.Add(this.textBox1);
			this.panel1.Location = new System.Drawing.Point(20, 142);
			this.panel1.Margin = new System.Windows.Forms.Padding(6);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(580, 180);
			this.panel1.TabIndex = 4;
			// 
			// btnSelectUebername
			// 
			this.btnSelectUebername.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.ListHeader;
			this.btnSelectUebername.Location = new System.Drawing.Point(0, 28);
			this.btnSelectUebername.Margin = new System.Windows.Forms.Padding(6);
			this.btnSelectUebername.Name = "btnSelectUebername";
			this.btnSelectUebername.Size = new System.Drawing.Size(119, 24);
			this.btnSelectUebername.TabIndex = 2;
			this.btnSelectUebername.Values.Text = "Übernahme aus:";
			this.btnSelectUebername.Click += new System.EventHandler(this.btnSelectUebername_Click);
			// 
			// tbFehler
			// 
			this.tbFehler.AcceptsReturn = true;
			this.tbFehler.AcceptsTab = true;
			this.tbFehler.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.tbFehler.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.tbFehler.Location = new System.Drawing.Point(131, 58);
			this.tbFehler.Margin = new System.Windows.Forms.Padding(6);
			this.tbFehler.Multiline = true;
			this.tbFehler.Name = "tbFehler";
			this.tbFehler.ReadOnly = true;
			this.tbFehler.Size = new System.Drawing.Size(409, 60);
			this.tbFehler.TabIndex = 1;
			this.tbFehler.TabStop = false;
			this.tbFehler.Text = "Die ausgewählte Datei ist nicht korrekt.";
			// 
			// textBox1
			// 
			this.textBox1.AcceptsReturn = true;
			this.textBox1.AcceptsTab = true;
			this.textBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBox1.Location = new System.Drawing.Point(0, 0);
			this.textBox1.Margin = new System.Windows.Forms.Padding(6);
			this.textBox1.Multiline = true;
			this.textBox1.Name = "textBox1";
			this.textBox1.ReadOnly = true;
			this.textBox1.Size = new System.Drawing.Size(580, 20);
			this.textBox1.TabIndex = 1;
			this.textBox1.TabStop = false;
			this.textBox1.Text = "Wählen Sie bitte die Datei, aus der Daten übernommen werden sollen.";
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label1.Location = new System.Drawing.Point(20, 60);
			this.label1.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(119, 20);
			this.label1.TabIndex = 3;
			this.label1.Text = "Datenübernahme aus:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// textBox2
			// 
			this.textBox2.AcceptsReturn = true;
			this.textBox2.AcceptsTab = true;
			this.textBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.textBox2.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBox2.Location = new System.Drawing.Point(20, 29);
			this.textBox2.Margin = new System.Windows.Forms.Padding(6);
			this.textBox2.Multiline = true;
			this.textBox2.Name = "textBox2";
			this.textBox2.ReadOnly = true;
			this.textBox2.Size = new System.Drawing.Size(540, 20);
			this.textBox2.TabIndex = 1;
			this.textBox2.TabStop = false;
			this.textBox2.Text = "Sie können bestehende, bzw. alte Daten aus Vorgängerversionen in den neuen Mandant" +
    "en übernehmen.";
			// 
			// cbxUebernameTyp
			// 
			this.cbxUebernameTyp.AlwaysActive = false;
			this.cbxUebernameTyp.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.cbxUebernameTyp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxUebernameTyp.DropDownWidth = 424;
			this.cbxUebernameTyp.FormattingEnabled = false;
			this.cbxUebernameTyp.Location = new System.Drawing.Point(151, 60);
			this.cbxUebernameTyp.Margin = new System.Windows.Forms.Padding(6);
			this.cbxUebernameTyp.MarkTextOnEnter = true;
			this.cbxUebernameTyp.Name = "cbxUebernameTyp";
			this.cbxUebernameTyp.PCS = null;
			this.cbxUebernameTyp.ProvidedInfo = "";
			this.cbxUebernameTyp.ShowEditButton = false;
			this.cbxUebernameTyp.Size = new System.Drawing.Size(409, 21);
			this.cbxUebernameTyp.TabIndex = 1;
			this.cbxUebernameTyp.TabOnEnterKey = true;
			this.cbxUebernameTyp.SelectionChangeCommitted += new System.EventHandler(this.cbxUebernameTyp_SelectionChangeCommitted);
			this.cbxUebernameTyp.TextUpdate += new System.EventHandler(this.cbxUebernameTyp_Validate);
			// 
			// customGUIScaling1
			// 
			this.customGUIScaling1.CustomDpiX = 96F;
			this.customGUIScaling1.CustomDpiY = 96F;
			this.customGUIScaling1.Owner = this;
			// 
			// MandantNeuStage3Control
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.cbxUebernameTyp);
			this.Controls.Add(this.textBox2);
			this.Margin = new System.Windows.Forms.Padding(12);
			this.Name = "MandantNeuStage3Control";
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.customGUIScaling1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
