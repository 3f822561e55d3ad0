/*
 * Collects the display name and the client name for a new client and derives the client name from
 * the display name until the user edits it. Each change in either text box is reported through
 * OnCommandCalled. A display-name change also runs tbAnzeigeName_Validated, which rebuilds
 * tbMandantenName with a regex while the noChanges flag is true or the client name is empty.
 * Writing tbMandantenName.Text fires MandantenName_Changed, which clears noChanges, so the
 * derivation sets the flag back afterwards. SetNotifyMessageFor sends validation messages to the
 * red error boxes under each input.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IxvoTia.Wo5.GUIBase;
using IxvoTia.Wo5.GUIBase.Helpers;
using IxvoTia.OfficeKit.Framework.Shared.Wizard;
using IxvoTia.Wo5.GUITools;

using RegularExpressions = System.Text.RegularExpressions;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.MandantNeu
{
  /// <summary>
  /// MandantNeuStage1Control.
  /// </summary>
  public class MandantNeuStage1Control : MandantNeuStageControlBase
  {
    #region Konstruktoren
    /// <summary>
    /// Konstruktor
    /// </summary>
    public MandantNeuStage1Control()
    {
      // Dieser Aufruf ist für den Windows Form-Designer erforderlich.
      InitializeComponent();

    } // public MandantNeuStage1Control()
    #endregion Konstruktoren

    #region Overrides
    /// <summary>
    /// CustomSettings
    /// </summary>
    protected override void CustomSettings()
    {
      // Applies the wizard info-text style to the two read-only hint boxes and the two error
      // boxes.
      base.CustomSettings();
      StyleHelper.WizardInfoTextStyle(textBox1, PCS);
      StyleHelper.WizardInfoTextStyle(textBox3, PCS);
      StyleHelper.WizardInfoTextStyle(tbAnzeigeNameError, PCS);
      StyleHelper.WizardInfoTextStyle(tbMandantenNameError, PCS);
    } // protected override void CustomSettings()

    /// <summary>
    /// MandantenName_Changed
    /// </summary>
    /// <param name="sender">Object.</param>
    /// <param name="e">EventArgs.</param>
    private void MandantenName_Changed(object sender, EventArgs e)
    {
      if (sender is System.Windows.Forms.TextBoxBase)
      {
        // Reports the new text to the wizard so it can validate the page and call
        // SetNotifyMessageFor.
        OnCommandCalled(sender, new TextChangedEventArgs((sender as System.Windows.Forms.TextBoxBase).Text));
        // Any change marks the client name as user-edited. This includes the change made by the
        // derivation itself, which resets the flag right after.
        noChanges = false;
      } // if (sender as System.Windows.Forms.TextBoxBase)
    } // private void MandantenName_Changed(object sender, EventArgs e)

    /// <summary>
    /// AnzeigeName_Changed
    /// </summary>
    /// <param name="sender">Object.</param>
    /// <param name="e">EventArgs.</param>
    private void AnzeigeName_Changed(object sender, EventArgs e)
    {
      if (sender is System.Windows.Forms.TextBoxBase)
      {
        OnCommandCalled(sender, new TextChangedEventArgs((sender as System.Windows.Forms.TextBoxBase).Text));
        // Derives the client name on every keystroke, not only when focus leaves the box.
        tbAnzeigeName_Validated(null, null);
      } // if (sender is System.Windows.Forms.TextBoxBase)
    } // private void AnzeigeName_Changed(object sender, EventArgs e)

    /// <summary>
    /// BindToSession
    /// </summary>
    /// <param name="Session">Die Wizardsession.</param>
    public override void BindToSession(MandantNeuWizardSession Session)
    {
      Session.MandantenName = tbMandantenName.Text;
      Session.AnzeigeName = tbAnzeigeName.Text;
    } // public override void BindToSession(MandantNeuWizardSession Session)

    /// <summary>
    /// BindFromSession
    /// </summary>
    /// <param name="Session">Die Wizardsession.</param>
    public override void BindFromSession(MandantNeuWizardSession Session)
    {
      // If the text actually changes, MandantenName_Changed fires and clears noChanges. The next
      // line then cannot overwrite a restored non-empty client name.
      tbMandantenName.Text = Session.MandantenName;
      tbAnzeigeName.Text = Session.AnzeigeName;
    } // public override void BindFromSession(MandantNeuWizardSession Session)

    /// <summary>
    /// Initialize
    /// </summary>
    /// <param name="Owner">Der Wizardframe.</param>
    public override void Initialize(IWizardFrame Owner)
    {
      // After the base initialization the controls are initialized again by calling their change handlers...
      base.Initialize(Owner);
      // Runs both handlers once so the wizard validates the current values. This call clears
      // noChanges, so the next call derives a client name only when the field is empty.
      MandantenName_Changed(tbMandantenName, EventArgs.Empty);
      AnzeigeName_Changed(tbAnzeigeName, EventArgs.Empty);
    } // public override void Initialize(IWizardFrame Owner)

    /// <summary>
    /// SetNotifyMessageFor
    /// </summary>
    /// <param name="control">Das Control.</param>
    /// <param name="MessageShort">Die kurze Meldung.</param>
    /// <param name="MessageDetailed">Die lange Meldung.</param>
    /// <returns>-true.</returns>
    protected override bool SetNotifyMessageFor(Control control, string MessageShort, string MessageDetailed)
    {
      if (control == tbMandantenName)
      {
        // Shows the short message in the error box and the detailed one as its tooltip. Returning
        // true marks the message as handled here.
        tbMandantenNameError.Text = MessageShort;
        toolTip.SetToolTip(tbMandantenNameError, MessageDetailed);
        return true;
      } // if (control == tbMandantenName)

      if (control == tbAnzeigeName)
      {
        tbAnzeigeNameError.Text = MessageShort;
        toolTip.SetToolTip(tbAnzeigeNameError, MessageDetailed);
        return true;
      } // if (control == tbAnzeigeName)

      // Messages for other controls go to the base class.
      return base.SetNotifyMessageFor(control, MessageShort, MessageDetailed);
    } // protected override bool SetNotifyMessageFor(Control control, string MessageShort, string MessageDetailed)
    #endregion Overrides

    /// <summary>
    /// tbAnzeigeName_Validated
    /// </summary>
    /// <param name="sender">Object.</param>
    /// <param name="e">EventArgs.</param>
    private void tbAnzeigeName_Validated(object sender, EventArgs e)
    {
      // If the user has changed the Mandantenname, do NOT overwrite it !
      if (string.IsNullOrEmpty(tbMandantenName.Text) || noChanges)
      {
        // Uppercases an ASCII lowercase letter at a word start, spells out umlauts and ß, and
        // drops every other character outside 0-9, A-Z and a-z. For example, "Müller gmbh & co"
        // becomes "MuellerGmbhCo". An umlaut at a word start, as in "über", becomes lowercase
        // "ueber", because the Umlaut branch does not uppercase.
        tbMandantenName.Text =
        RegularExpressions.Regex.Replace(tbAnzeigeName.Text, @"(?<camelCase>(?=\b)[a-z])|(?<Umlaut>[ÜÄÖüäöß])|(?<InvalidChar>[^0-9A-ZÜÖÄa-züöä])", Replacer);
        // Must follow the assignment above, because the TextChanged handler it fires has just set
        // noChanges to false.
        noChanges = true;
      }
    } // private void tbAnzeigeName_Validated(object sender, EventArgs e)

    /// <summary>
    /// Replacer
    /// </summary>
    /// <param name="match">Das Match.</param>
    /// <returns>-Die ersetzte Umlaute.</returns>
    private string Replacer(RegularExpressions.Match match)
    {
      if (match.Groups["camelCase"].Success)
      {
        // An uppercased ASCII letter matches no case, so passing null returns it unchanged.
        return ReplaceUmlaut(match.Value.ToUpper(), null);
      } // if (match.Groups["camelCase"].Success)

      if (match.Groups["Umlaut"].Success)
      {
        // Every character this group matches has a case in the switch, so the empty default is not
        // reached here.
        return ReplaceUmlaut(match.Value, "");
      } // if (match.Groups["Umlaut"].Success)

      // Only the InvalidChar group is left, so the character is removed.
      return "";
    } // private string Replacer(System.Text.RegularExpressions.Match match)

    /// <summary>
    /// ReplaceUmlaut
    /// </summary>
    /// <param name="Char">Das Char.</param>
    /// <param name="Default">Das Standardzeichen.</param>
    /// <returns>Der richtige di-Laut.</returns>
    private static string ReplaceUmlaut(string Char, string Default = "")
    {
      switch (Char)
      {
        case "ä":
          return "ae";
        case "Ä":
          return "Ae";
        case "ü":
          return "ue";
        case "Ü":
          return "Ue";
        case "ö":
          return "oe";
        case "Ö":
          return "Oe";
        case "ß":
          return "ss";
        default:
          // A null default returns the input unchanged, while any other default replaces it.
          if (Default==null)
          {
            return Char;
          } // if (Default==null)
          else
          {
            return Default;
          } // if (Default!=null)
      } // switch (Char)
    } // ReplaceUmlaut(string Char, string Default = "")

    #region AutomaticWorkaround
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
			components = new System.ComponentModel.Container();
			textBox1 = new System.Windows.Forms.TextBox();
			label1 = new System.Windows.Forms.Label();
			tbMandantenName = new System.Windows.Forms.TextBox();
			textBox3 = new System.Windows.Forms.TextBox();
			label2 = new System.Windows.Forms.Label();
			tbAnzeigeName = new System.Windows.Forms.TextBox();
			tbMandantenNameError = new System.Windows.Forms.TextBox();
			tbAnzeigeNameError = new System.Windows.Forms.TextBox();
			toolTip = new System.Windows.Forms.ToolTip(components);
			customGUIScaling1 = new IxvoTia.Wo5.GUIBase.Helpers.CustomGUIScaling(components);
			((System.ComponentModel.ISupportInitialize)(customGUIScaling1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			SuspendLayout();
			// 
			// textBox1
			// 
			textBox1.AcceptsReturn = true;
			textBox1.AcceptsTab = true;
			textBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			textBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
			textBox1.Location = new System.Drawing.Point(20, 182);
			textBox1.Margin = new System.Windows.Forms.Padding(6);
			textBox1.Multiline = true;
			textBox1.Name = "textBox1";
			textBox1.ReadOnly = true;
			textBox1.Size = new System.Drawing.Size(580, 50);
			textBox1.TabIndex = 0;
			textBox1.TabStop = false;
			textBox1.Text = "Bitte geben Sie dem neuen Mandanten einen Mandantennamen.\r\nDer Mandantenname dient zur Kennzeichnung der Datenbankdatei.";
			// 
			// label1
			// 
			label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			label1.Location = new System.Drawing.Point(20, 237);
			label1.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(110, 20);
			label1.TabIndex = 1;
			label1.Text = "Mandantenname:";
			label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// tbMandantenName
			// 
			tbMandantenName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			tbMandantenName.Location = new System.Drawing.Point(142, 237);
			tbMandantenName.Margin = new System.Windows.Forms.Padding(6);
			tbMandantenName.Name = "tbMandantenName";
			tbMandantenName.Size = new System.Drawing.Size(438, 20);
			tbMandantenName.TabIndex = 2;
			toolTip.SetToolTip(tbMandantenName, "Dieser Name bildet die Basis für die Benennung von Datenbanken, Dateien und Datei" + "ordnern");
			tbMandantenName.TextChanged += new System.EventHandler(MandantenName_Changed);
			// 
			// textBox3
			// 
			textBox3.AcceptsReturn = true;
			textBox3.AcceptsTab = true;
			textBox3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			textBox3.BorderStyle = System.Windows.Forms.BorderStyle.None;
			textBox3.Location = new System.Drawing.Point(20, 20);
			textBox3.Margin = new System.Windows.Forms.Padding(6);
			textBox3.Multiline = true;
			textBox3.Name = "textBox3";
			textBox3.ReadOnly = true;
			textBox3.Size = new System.Drawing.Size(580, 50);
			textBox3.TabIndex = 4;
			textBox3.TabStop = false;
			textBox3.Text = "Bitte geben Sie dem neuen Mandanten einen Anzeigenamen.\r\nDer Anzeigename wird zur" + " Auswahl des gewünschten Mandanten während des Programmstarts verwendet.";
			// 
			// label2
			// 
			label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			label2.Location = new System.Drawing.Point(20, 76);
			label2.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
			label2.Name = "label2";
			label2.Size = new System.Drawing.Size(110, 20);
			label2.TabIndex = 5;
			label2.Text = "Anzeigename:";
			label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// tbAnzeigeName
			// 
			tbAnzeigeName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			tbAnzeigeName.Location = new System.Drawing.Point(142, 77);
			tbAnzeigeName.Margin = new System.Windows.Forms.Padding(6);
			tbAnzeigeName.Name = "tbAnzeigeName";
			tbAnzeigeName.Size = new System.Drawing.Size(438, 20);
			tbAnzeigeName.TabIndex = 1;
			toolTip.SetToolTip(tbAnzeigeName, "Unter diesem Namen wählen Sie den Mandanten beim Programmstart aus.");
			tbAnzeigeName.TextChanged += new System.EventHandler(AnzeigeName_Changed);
			tbAnzeigeName.Validated += new System.EventHandler(tbAnzeigeName_Validated);
			// 
			// tbMandantenNameError
			// 
			tbMandantenNameError.AcceptsReturn = true;
			tbMandantenNameError.AcceptsTab = true;
			tbMandantenNameError.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			tbMandantenNameError.BorderStyle = System.Windows.Forms.BorderStyle.None;
			tbMandantenNameError.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			tbMandantenNameError.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
			tbMandantenNameError.Location = new System.Drawing.Point(142, 269);
			tbMandantenNameError.Margin = new System.Windows.Forms.Padding(6);
			tbMandantenNameError.Multiline = true;
			tbMandantenNameError.Name = "tbMandantenNameError";
			tbMandantenNameError.ReadOnly = true;
			tbMandantenNameError.Size = new System.Drawing.Size(438, 40);
			tbMandantenNameError.TabIndex = 3;
			tbMandantenNameError.TabStop = false;
			tbMandantenNameError.Text = "Bitte nur die Zeichen A-Z, a-z, 0-9 ohne Leerzeichen verwenden.";
			// 
			// tbAnzeigeNameError
			// 
			tbAnzeigeNameError.AcceptsReturn = true;
			tbAnzeigeNameError.AcceptsTab = true;
			tbAnzeigeNameError.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			tbAnzeigeNameError.BorderStyle = System.Windows.Forms.BorderStyle.None;
			tbAnzeigeNameError.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			tbAnzeigeNameError.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
			tbAnzeigeNameError.Location = new System.Drawing.Point(142, 109);
			tbAnzeigeNameError.Margin = new System.Windows.Forms.Padding(6);
			tbAnzeigeNameError.Multiline = true;
			tbAnzeigeNameError.Name = "tbAnzeigeNameError";
			tbAnzeigeNameError.ReadOnly = true;
			tbAnzeigeNameError.Size = new System.Drawing.Size(438, 40);
			tbAnzeigeNameError.TabIndex = 7;
			tbAnzeigeNameError.TabStop = false;
			tbAnzeigeNameError.Text = "Bitte nur die Zeichen A-Z, a-z, 0-9 und Leerzeichen verwenden.";
			// 
			// customGUIScaling1
			// 
			customGUIScaling1.CustomDpiX = new float?(96F);
			customGUIScaling1.CustomDpiY = new float?(96F);
			customGUIScaling1.Owner = this;
			// 
			// MandantNeuStage1Control
			// 
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			Controls.Add(label2);
			Controls.Add(tbAnzeigeName);
			Controls.Add(tbMandantenName);
			Controls.Add(label1);
			Controls.Add(textBox3);
			Controls.Add(tbAnzeigeNameError);
			Controls.Add(tbMandantenNameError);
			Controls.Add(textBox1);
			Margin = new System.Windows.Forms.Padding(12);
			Name = "MandantNeuStage1Control";
			((System.ComponentModel.ISupportInitialize)(customGUIScaling1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox tbMandantenName;
		private System.Windows.Forms.TextBox textBox3;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox tbAnzeigeName;
		private System.Windows.Forms.TextBox tbMandantenNameError;
		private System.Windows.Forms.TextBox tbAnzeigeNameError;
		private System.Windows.Forms.ToolTip toolTip;
		private CustomGUIScaling customGUIScaling1;
		/// <summary>
		/// Starts true. It is cleared by any change to tbMandantenName and set again after each
		/// derived name is written.
		/// </summary>
		private bool noChanges = true;
		#endregion AutomaticWorkaround
	} // public class MandantNeuStage1Control : MandandtNeuStageControlBase
} // namespace IxvoTia.WinOfficePro5.DataBase.Wizards.MandandtenNeu
