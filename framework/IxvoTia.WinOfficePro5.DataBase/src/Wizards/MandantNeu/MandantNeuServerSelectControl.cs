using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IxvoTia.Wo5.GUIBase;
using IxvoTia.Wo5.GUIBase.Helpers;
using IxvoTia.OfficeKit.Framework.Shared.Wizard;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.Wo5.GUITools;
using IxvoTia.OfficeKit.DataBase.Maintenance;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.MandantNeu
{
	/// <summary>
	/// Eine WizardPage zur Auswahl der Datenbankinstanz für die neuen Mandantendatenbanken.
	/// </summary>
	public class MandantNeuServerSelectControl : MandantNeuStageControlBase
	{
		#region Konstruktoren
		/// <summary>
		/// Konstruktor
		/// </summary>
		public MandantNeuServerSelectControl()
		{
			// Dieser Aufruf ist für den Windows Form-Designer erforderlich.
			InitializeComponent();

		} // public MandantNeuServerSelectControl()
		#endregion Konstruktoren

		#region OverridingsOwnerhip
		/// <summary>
		/// CustomSettings
		/// </summary>
		protected override void CustomSettings()
		{
			base.CustomSettings();
			StyleHelper.WizardInfoTextStyle(okRichTextBox1, PCS, false);

			StyleHelper.ActiveStyle(cbxServerSelect, PCS);
		} // protected override void CustomSettings()

		/// <summary>
		/// BindToSession
		/// Bindet die aktuell verfügbaren Eingabefeldwerte in die Wizardsystzung.
		/// </summary>
		/// <param name="Session">Die Wizardsitzungsdaten.</param>
		public override void BindToSession(MandantNeuWizardSession Session)
		{
			// While DataSource is still null the server search has not filled the list, so the
			// session keeps whatever server it already held.
			if (cbxServerSelect.DataSource != null)
			{
				// SelectedValue is not always a string, and "as" turns that into null, so
				// Server2Use can be cleared to null here.
				string SelectedServer2Use = cbxServerSelect.SelectedValue as string;
				Session.Server2Use = SelectedServer2Use;
			}
		} // public override void BindToSession(MandantNeuWizardSession Session)

		/// <summary>
		/// SelectionSourceAvailable
		/// Leitet alle Folgeschritte für eine erfolgreich mit Servern gefüllte Serverauswahl ein.
		/// </summary>
		private void SelectionSourceAvailable( MandantNeuWizardSession Session)
		{
			// Only a server the session already knows is preselected. SetErrorStates then compares
			// the combobox selection against it to find out whether that server is actually in the
			// list.
			if (Session.Server2Use != null)
			{
				cbxServerSelect.SelectedValue = Session.Server2Use;
			} // if (Session.Server2Use != null)
			// This has to run after the preselection above, because SetErrorStates reads the
			// resulting SelectedValue.
			SetErrorStates();
			// Bildschirmmaus wieder erlauben...
			this.Cursor = Cursors.Default;
		} // private void SelectionSourceAvailable()

		/// <summary>
		/// InitializeServerSearch
		/// Leitet die Suche nach neuen Servern auf diesem Rechner ein.
		/// </summary>
		private void InitializeServerSearch()
		{
			SetValidationError("... bitte warten. Verfügbare Server werden ermittelt ...", "Bitte auf Serverermittlung warten.");
			this.Cursor = Cursors.WaitCursor;
		} // private void InitializeServerSearch()

		/// <summary>
		/// ServerSearchFailCallback
		/// Callback für den fehlgeschlagenen Versuch einen oder mehrere Server auf dem aktuellen Rechner festzustellen.
		/// </summary>
		private void ServerSearchFailCallback()
		{
			SetValidationError("Das Ermitteln der Server ist fehlgeschlagen. Keine Server gefunden!", "Es wurden keine Datenbank-Server gefunden.");
			this.Cursor = Cursors.Default;
		} // private void ServerSearchFailCallback()

		/// <summary>
		/// SetValidationError
		/// Setzt einen Validierungsfehler für die Seite, sofern möglich.
		/// </summary>
		/// <param name="Message"></param>
		private void SetValidationError(string Message, string Error)
		{
			tbxFeedback.Text = Message;
			// Before Initialize has run there is no wizard frame, so the error is kept and set
			// later by Initialize. The feedback text box is updated either way.
			if (WFOwner != null)
			{
				WFOwner.SetValidationError(Error);
				WFOwner.SelectFirstChildControlInTabOrder();
			} // if (WFOwner != null)
			else
			{
				// Only the latest error is kept. A null Error also clears an earlier pending one.
				PendingValidationError = Error;
			}
		} // private void SetValidationError(string Error)

		/// <summary>
		/// BindFromSession
		/// Bindet die in der Wizardsitzung gespeicherten Werte in die Eingabecontrols.
		/// </summary>
		/// <param name="Session">Die Wizardsitzungsdaten.</param>
		public override void BindFromSession(MandantNeuWizardSession Session)
		{
			// Dann noch prüfen ob die Serverinstanz noch gültig verfügbar ist...
			if (Session.ServerInitiallySet && !string.IsNullOrEmpty(Session.Server2Use))
			{
				MSSqlServer.ServerType ActualServerType;
				// The server is checked only when it was set in advance and is not empty.
				// Otherwise ServerIsValid keeps its previous value, which starts out false.
				ServerIsValid = MSSqlServer.IsServerValid(Session.Server2Use, out ActualServerType);
			} // if (Session.ServerInitiallySet)

			// Die Auswahlliste muß gefüllt werden :
			if (!ServerIsValid)
			{
				// The same action serves as the asynchronous success callback and as the direct
				// call below, so both paths end in SelectionSourceAvailable.
				Action AfterSelectionSourceAvailableSuccess = () =>
				{
					// Informieren dass die Serverauswahl jetzt abgeschlossen ist.
					SelectionSourceAvailable(Session);
				};
				// A true result means the selection source was already available and no callback
				// will follow, so the success step is run directly. On false, the callbacks report
				// back later.
				if (MSSqlServerSelectControl.EnsureServerSelectionSource(cbxServerSelect,
					InitializeServerSearch,
					AfterSelectionSourceAvailableSuccess,
					ServerSearchFailCallback,
					MSSqlServerSelectControl.SourceCreationState.Server))
				{
					// This runs only when EnsureServerSelectionSource returned true.
					AfterSelectionSourceAvailableSuccess();
				} // if (MSSQlServerSelectControl.EnsureServerSelectionSource(cbxServerSelect) == true)
			} // if (!ServerIsValid)
		}
		#endregion OverridesOwnership

		/// <summary>
		/// SetErrorStates
		/// Setzt die Fehlermeldungen.
		/// </summary>
		private void SetErrorStates()
		{
			// Sieht man von der Bedingung, dass ein gefordeter SqlServer nicht verfügbar ist ab, ist es völlig gleich, ob der gewünschte Server ganz oben ist, ich kann in dieser Wizardsitzung jede verfügbare Instanz verwenden.
			if (Session.Server2Use == null || ( Session.ServerInitiallySet && (string.Compare(cbxServerSelect.SelectedValue as string, Session.Server2Use, true ) ==0)))
			{
				// This branch covers two cases: no server was requested at all, or the required
				// server is the one selected. The comparison ignores case, so "PC\SQL" and
				// "pc\sql" count as the same server.
				SetValidationError("Verfügbare Server wurden ermittelt.", null);
				if (WFOwner != null)
				{
					WFOwner.SelectFirstChildControlInTabOrder();
				}   // if (WFOwner != null)}
			}
			else // if (Session.Server2Use == null || ( Session.ServerInitiallySet && (cbxServerSelect.SelectedValue as string) == Session.Server2Use))
			{
				// A required server counts as missing when it is not the selected value after the
				// preselection.
				if (Session.ServerInitiallySet)
				{
					SetValidationError("Verfügbare Server wurden ermittelt, jedoch ist der erforderliche Server " + Session.Server2Use + " nicht verfügbar!", "Der erforderliche Server " + Session.Server2Use + " kann nicht gefunden werden!" );
				} // if (Session.ServerInitiallySet)
				else // if (Session.ServerInitiallySet)
				if (!Session.ServerInitiallySet && (string.Compare(cbxServerSelect.SelectedValue as string, Session.Server2Use, true) != 0))
				{
					// This branch is reached only for a server chosen earlier in this session, not
					// a required one. The case-insensitive test repeats what the outer condition
					// already left open.
					SetValidationError("Zuvor ausgewählter Server " + Session.Server2Use + " kann nicht mehr gefunden werden!", "Verfügbare Server wurden ermittelt, jedoch ist der zuvor gewählte Server " + Session.Server2Use + " nicht mehr verfügbar!" );
				} // if (!Session.ServerInitiallySet && (cbxServerSelect.SelectedValue as string) != Session.Server2Use)
					else
				{
					// Reached when the earlier choice was restored successfully.
					SetValidationError("Verfügbare Server wurden ermittelt.", null);
				} // else SelectedValue == MandantNeuWizardSession.Server2Use
			} // if (Session.Server2Use == null || ( Session.ServerInitiallySet && (cbxServerSelect.SelectedValue as string) == Session.Server2Use))
		} // private void SetErrorStates()

		/// <summary>
		/// Initialize
		/// Initialisiert das ohm aktuellen Wizardschritt für die Anzeige.
		/// </summary>
		/// <param name="Owner">Der aktuelle Wizardframe.</param>
		public override void Initialize(IWizardFrame Owner)
		{
			base.Initialize(Owner);
			// Wenn hier abort, ist alles in Ordnung und wurde angenommen....
			if (ServerIsValid && Owner.RequestNextStep(true))
			{
				return;
			} // if (ServerIsValid && Owner.RequestNextStep(true))
			// This replays an error that SetValidationError stored while WFOwner was still null.
			if (!string.IsNullOrEmpty(PendingValidationError))
			{
				WFOwner.SetValidationError(PendingValidationError);
				PendingValidationError = null;
			} // if (PendingValidationError != null)
			// Nur wenn kein Abfrage-WaitCursor da ist, muss auf eventueller Servererror geprüft, bzw dieser wieder gesetzt werden.
			if (this.Cursor == Cursors.WaitCursor)
			{
				WFOwner.SetValidationError("Bitte auf Serverermittlung warten.");
			} // if (this.Cursor == Cursors.WaitCursor)
			else
			{
				SetErrorStates();
			}
		} // public override void Initialize(IWizardFrame Owner)

		/// <summary>
		/// SetNotifyMessageFor
		/// Setzt die Fehlermeldungen im Wizard auf Grundlage der Eingabe der Controls.
		/// </summary>
		/// <param name="control">Das Control mit der Meldung.</param>
		/// <param name="MessageShort">Die kurze Meldung.</param>
		/// <param name="MessageDetailed">Der die ausführliche Meldung.</param>
		protected override bool SetNotifyMessageFor(Control control, string MessageShort, string MessageDetailed)
		{
		return base.SetNotifyMessageFor(control, MessageShort, MessageDetailed);
		} // private bool SetNotifyMessageFor(System.Windows.Forms.Control control, string MessageShort, string MessageDetailed)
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
			toolTip = new System.Windows.Forms.ToolTip(components);
			okRichTextBox1 = new IxvoTia.Wo5.GUITools.OKRichTextBox();
			cbxServerSelect = new IxvoTia.Wo5.GUITools.OKCombobox();
			okLabel1 = new IxvoTia.Wo5.GUITools.OKLabel();
			tbxFeedback = new IxvoTia.Wo5.GUITools.OKTextboxLight();
			customGUIScaling1 = new IxvoTia.Wo5.GUIBase.Helpers.CustomGUIScaling(components);
			((System.ComponentModel.ISupportInitialize)(customGUIScaling1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			SuspendLayout();
			// 
			// okRichTextBox1
			// 
			okRichTextBox1.Font = new System.Drawing.Font("Segoe UI", 9F);
			okRichTextBox1.ForeColor = System.Drawing.Color.Black;
			okRichTextBox1.Location = new System.Drawing.Point(20, 20);
			okRichTextBox1.Margin = new System.Windows.Forms.Padding(6);
			okRichTextBox1.Name = "okRichTextBox1";
			okRichTextBox1.ReadOnly = true;
			okRichTextBox1.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Both;
			okRichTextBox1.Size = new System.Drawing.Size(583, 53);
			okRichTextBox1.StateCommon.Back.Color1 = System.Drawing.SystemColors.Control;
			okRichTextBox1.StateCommon.Border.Draw = IxvoTia.OfficeKit.Krypton.Toolkit.InheritBool.False;
			okRichTextBox1.StateCommon.Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Top | IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Bottom | IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Left | IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Right;
			okRichTextBox1.StateCommon.Content.Color1 = System.Drawing.Color.Black;
			okRichTextBox1.StateCommon.Content.Font = new System.Drawing.Font("Segoe UI", 9F);
			okRichTextBox1.TabIndex = 0;
			okRichTextBox1.TabStop = false;
			okRichTextBox1.Text = "Ihre Daten liegen auf folgendem Server (SqlServer Instanz) auf diesem Rechner";
			// 
			// cbxServerSelect
			// 
			cbxServerSelect.AlwaysActive = false;
			cbxServerSelect.DropDownWidth = 567;
			cbxServerSelect.FormattingEnabled = false;
			cbxServerSelect.Location = new System.Drawing.Point(85, 114);
			cbxServerSelect.Margin = new System.Windows.Forms.Padding(6);
			cbxServerSelect.MarkTextOnEnter = true;
			cbxServerSelect.Name = "cbxServerSelect";
			cbxServerSelect.PCS = null;
			cbxServerSelect.ProvidedInfo = "";
			cbxServerSelect.ShowEditButton = false;
			cbxServerSelect.Size = new System.Drawing.Size(511, 21);
			cbxServerSelect.TabIndex = 1;
			cbxServerSelect.TabOnEnterKey = true;
			cbxServerSelect.Text = "... bitte warten ...";
			// 
			// okLabel1
			// 
			okLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			okLabel1.AutoSize = false;
			okLabel1.Location = new System.Drawing.Point(16, 111);
			okLabel1.Margin = new System.Windows.Forms.Padding(6);
			okLabel1.Name = "okLabel1";
			okLabel1.Size = new System.Drawing.Size(68, 24);
			okLabel1.StateCommon.ShortText.TextH = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteRelativeAlign.Far;
			okLabel1.StateCommon.ShortText.TextV = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteRelativeAlign.Far;
			okLabel1.TabIndex = 2;
			okLabel1.TabStop = false;
			okLabel1.Values.Text = "Server:";
			// 
			// tbxFeedback
			// 
			tbxFeedback.Chars_Allowed = "";
			tbxFeedback.Location = new System.Drawing.Point(20, 153);
			tbxFeedback.Margin = new System.Windows.Forms.Padding(6);
			tbxFeedback.MarkTextOnEnter = true;
			tbxFeedback.Multiline = true;
			tbxFeedback.Name = "tbxFeedback";
			tbxFeedback.PCS = null;
			tbxFeedback.ProvidedInfo = "";
			tbxFeedback.ReadOnly = true;
			tbxFeedback.Size = new System.Drawing.Size(583, 121);
			tbxFeedback.StateCommon.Back.Color1 = System.Drawing.SystemColors.Control;
			tbxFeedback.TabIndex = 3;
			tbxFeedback.TabOnEnterKey = true;
			tbxFeedback.TabStop = false;
			tbxFeedback.Text = "... bitte einen Augenblick warten ...\r\n\r\ndie verfügbaren Server auf diesem Rechner werden noch ermittelt.";
			// 
			// customGUIScaling1
			// 
			customGUIScaling1.CustomDpiX = new float?(96F);
			customGUIScaling1.CustomDpiY = new float?(96F);
			customGUIScaling1.Owner = this;
			// 
			// MandantNeuServerSelectControl
			// 
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			Controls.Add(tbxFeedback);
			Controls.Add(okLabel1);
			Controls.Add(cbxServerSelect);
			Controls.Add(okRichTextBox1);
			Margin = new System.Windows.Forms.Padding(12);
			Name = "MandantNeuServerSelectControl";
			((System.ComponentModel.ISupportInitialize)(customGUIScaling1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			ResumeLayout(false);
			PerformLayout();

		}
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.ToolTip toolTip;
		private OKRichTextBox okRichTextBox1;
  		private OKCombobox cbxServerSelect;
		private OKLabel okLabel1;
		private OKTextboxLight tbxFeedback;
		private CustomGUIScaling customGUIScaling1;
		/// <summary>
		/// PendingValidationError
		/// Validierungsfehler, der gesetzt wird, sobald ein Wizardframe verfügbar ist.
		/// </summary>
		private string PendingValidationError;

		/// <summary>
		/// ServerIsValid
		/// Zeigt an, dass der verwendene Server angenommen wird.
		/// </summary>
		private bool ServerIsValid;
		#endregion AutomaticWorkaround
	} // public class MandantNeuServerSelectControl : MandandtNeuStageControlBase
} // namespace IxvoTia.WinOfficePro5.DataBase.Wizards.MandandtenNeu
