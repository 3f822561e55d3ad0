/*
 * Wizard step that offers three removal types for a Mandant as radio buttons and preselects or
 * limits them from the Mandant's detected state. BindFromSession reads the session's MandantState,
 * picks a default LoeschTyp, fills the header text and a table of info texts keyed by type and
 * state, and may flag an abort. The buttons share one CheckedChanged handler, which shows the
 * matching info text or falls back to the enum description. BindToSession writes the checked
 * button back as LoeschTyp, and Initialize asks the wizard frame to abort when the state matched
 * no known combination.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.Framework.Shared.Wizard;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Remoting;
using IxvoTia.Wo5.GUIBase.Helpers;
using IxvoTia.Wo5.GUITools;
using IxvoTia.WinOfficePro5.DataBase.Facades;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.MandantLoeschen
{
	public class MandantLoeschenStage2Control_Typ : MandantLoeschenStageControlBase
	{
		/// <summary>
		/// Info text per (removal type, Mandant state) pair, filled by BindFromSession and read by
		/// rb_CheckedChanged; entries are only added or overwritten, never removed, and are matched
		/// only under the state they were stored for.
		/// </summary>
		private Dictionary<Tuple<MandantLoeschenType, MandantState>, string> InfoMessages = new Dictionary<Tuple<MandantLoeschenType, MandantState>, string>();
		/// <summary>
		/// Set when the state matched no known combination; Initialize turns it into an abort
		/// request on the wizard frame.
		/// </summary>
		private bool PendingAbortRequest;

		private System.ComponentModel.IContainer components;
		private OKRichTextBox okRichTextBox1;
		private OKRichTextBox okRichTextBox2;
		private OKRadioButton rbDeleteAll;
		private OKRadioButton rbDeregisterDetach;
		private OKRadioButton rbDeregister;
		private CustomGUIScaling customGUIScaling1;

		public MandantLoeschenStage2Control_Typ()
		{
			// Dieser Aufruf ist für den Windows Form-Designer erforderlich.
			InitializeComponent();

			// Each button's Tag holds the EnumProperties of its type, which rb_CheckedChanged
			// casts back to get the enum value and fallback description; the designer texts are
			// replaced by the enum display names here.
			rbDeleteAll.Text = EnumProperties<MandantLoeschenType>
				.GetDisplay(MandantLoeschenType.FullDelete);
			rbDeleteAll.Tag = EnumProperties<MandantLoeschenType>.Get(MandantLoeschenType.FullDelete);
			rbDeregisterDetach.Text = EnumProperties<MandantLoeschenType>
				.GetDisplay(MandantLoeschenType.Remove);
			rbDeregisterDetach.Tag = EnumProperties<MandantLoeschenType>.Get(MandantLoeschenType.Remove);
			rbDeregister.Text = EnumProperties<MandantLoeschenType>
				.GetDisplay(MandantLoeschenType.Deregister);
			rbDeregister.Tag = EnumProperties<MandantLoeschenType>.Get(MandantLoeschenType.Deregister);
		}

		protected override void CustomSettings()
		{
			base.CustomSettings();

			// Both read-only boxes get the wizard info text style with PCS.
			okRichTextBox1
				.WizardInfoTextStyle(
					PCS);
			okRichTextBox2
				.WizardInfoTextStyle(
					PCS);
		}

		public override void BindFromSession(MandantLoeschenWizardSession session)
		{
			base.BindFromSession(session);

			// All three buttons are re-enabled first so limits from an earlier binding do not
			// carry over; the branches below disable them again where needed.
			rbDeleteAll.Enabled = true;
			rbDeregister.Enabled = true;
			rbDeregisterDetach.Enabled = true;

			// The state is evaluated only while no type is chosen yet; a type already in the
			// session, e.g. when returning to this step, is kept and reflected by the radio
			// buttons below, with the buttons limited again for a registration-only state.
			if (session.LoeschTyp == MandantLoeschenType.None)
			{
				bool bFoundInfo = false;
				switch (session.MandantInfo.MandantState)
				{
					case MandantState.Unknown:
						// Unknown with empty server and name is handled like a registration-only
						// Mandant; Unknown with any server or name stops binding with an
						// exception.
						if (session.MandantInfo.Server == ""
							&& session.MandantInfo.Name == "")
						{
							goto case MandantState.Known;
						}

						throw new InvalidOperationException("Datenbank kann nicht ohne Informationen gelöscht werden.");

					case MandantState.Known:
					case MandantState.Known | MandantState.DbServerAvailable:
						// Only deregistering is possible here, so the type is fixed and the other
						// two buttons are disabled.
						session.LoeschTyp = MandantLoeschenType.Deregister;
						rbDeleteAll.Enabled = false;
						rbDeregisterDetach.Enabled = false;
						this.InfoMessages[new Tuple<MandantLoeschenType, MandantState>(MandantLoeschenType.Deregister, session.MandantInfo.MandantState)] =
							"Es scheinen bereits keine Daten und Freigaben zum Mandanten mehr zu existieren. Die noch existierende Registrierung im Programm wird hiermit entfernt. Ein Wiederherstellen des Mandanten ist anschließend vermutlich nicht möglich, da bereits jetzt keine Daten zum Mandanten mehr vorhanden sind.";
						this.okRichTextBox1.Text = "Zum Mandanten konnte nur noch die Registrierung in office freund gefunden werden." + Environment.NewLine + Environment.NewLine + "Es steht daher nur die folgende Löschmethode zur Verfügung.";
						break;

					case MandantState.Known | MandantState.DataDirectoryAvailable | MandantState.DataFilesAvailable:
					case MandantState.Known | MandantState.ShareAvailable | MandantState.DataDirectoryAvailable | MandantState.DataFilesAvailable:
					case MandantState.Known | MandantState.DataDirectoryAvailable | MandantState.DataFilesAvailable | MandantState.DbServerAvailable:
					case MandantState.Known | MandantState.ShareAvailable | MandantState.DataDirectoryAvailable | MandantState.DataFilesAvailable | MandantState.DbServerAvailable:
						if (!bFoundInfo)
						{
							this.okRichTextBox1.Text = "Zum Mandanten konnte keine aktive Datenbank mehr gefunden werden. Die zugehörigen Datenbankdateien scheinen jedoch zu existieren." + Environment.NewLine + Environment.NewLine + "Bitte lesen Sie die Informationen zur von Ihnen gewählten Löschmethode.";
						}

						this.InfoMessages[new Tuple<MandantLoeschenType, MandantState>(MandantLoeschenType.FullDelete, session.MandantInfo.MandantState)] =
							"Hier werden alle bestehenden Daten und Freigaben von Ihrem Server und die Registrierung des Mandanten im Programm entfernt. Ein Wiederherstellen des Mandanten ist anschließend nicht möglich." + Environment.NewLine +
							"Dieser Löschvorgang kann evtl. scheitern, da noch Datenbankdateien vorliegen. Diese Dateien könnten daher noch gegen das Löschen gesperrt sein.";
						// bFoundInfo records that this case already wrote the header and the
						// FullDelete text; after the jump the shared case adds the Remove and
						// Deregister texts and preselects Remove but keeps this header. Example:
						// Known|DataDirectoryAvailable|DataFilesAvailable ends with Remove chosen
						// and info texts for all three types.
						bFoundInfo = true;
						goto case MandantState.Known | MandantState.DataDirectoryAvailable;

					case MandantState.Known | MandantState.DataDirectoryAvailable:
					case MandantState.Known | MandantState.ShareAvailable | MandantState.DataDirectoryAvailable:
					case MandantState.Known | MandantState.DataDirectoryAvailable | MandantState.DbServerAvailable:
					case MandantState.Known | MandantState.ShareAvailable | MandantState.DataDirectoryAvailable | MandantState.DbServerAvailable:
						// A data directory without an active database preselects Remove and leaves
						// all buttons enabled.
						session.LoeschTyp = MandantLoeschenType.Remove;
						this.InfoMessages[new Tuple<MandantLoeschenType, MandantState>(MandantLoeschenType.Remove, session.MandantInfo.MandantState)] =
							"Hier werden keine noch bestehenden Daten von Ihrem Server gelöscht. Jedoch wird versucht die Verfügbarkeit des Mandanten und seiner im Programm und über Netzwerk zu unterbinden. Ein Wiederherstellen des Mandanten ist anschließend vermutlich nicht möglich, da bereits jetzt einige Daten zu fehlen scheinen.";
						this.InfoMessages[new Tuple<MandantLoeschenType, MandantState>(MandantLoeschenType.Deregister, session.MandantInfo.MandantState)] =
							"Hier werden keine noch bestehenden Daten und Freigaben von Ihrem Server entfernt. Jedoch wird die Registrierung des Mandanten im Programm zu entfernen. Ein Wiederherstellen des Mandanten ist anschließend vermutlich nicht möglich, da bereits jetzt einige Daten zu fehlen scheinen.";
					
						if (!bFoundInfo)
						{
							this.okRichTextBox1.Text = "Zum Mandanten konnte keine aktive Datenbank mehr gefunden werden." + Environment.NewLine + Environment.NewLine + "Bitte lesen Sie die Informationen zur von Ihnen gewählten Löschmethode.";
						}

						break;

					case MandantState.Known | MandantState.DataDirectoryAvailable | MandantState.DataFilesAvailable | MandantState.DbServerAvailable | MandantState.DataBaseAvailable:
					case MandantState.AllAvailable:
						// No info texts are stored here, so rb_CheckedChanged shows each type's
						// enum description and the header keeps its designer text.
						session.LoeschTyp = MandantLoeschenType.FullDelete;
						break;

					// Any other flag combination disables all choices and sets PendingAbortRequest
					// instead of throwing, leaving LoeschTyp at None.
					default:
						// Der Status des Systems wurde hier manuell verändert
						// Generalausnahme aussprechen
						MessageBox.Show(
							"Vermutlich wurde ihr System manuell verändert." + Environment.NewLine +
							"Wir können in diesem Zustand leider kein sicheres Löschen garantieren." + Environment.NewLine +
							Environment.NewLine +
							"Der Löschvorgang wird abgebrochen. Ihr System bleibt unverändert."
							, "Unbekannter Status des Mandanten"
							, MessageBoxButtons.OK, MessageBoxIcon.Warning);

						// The entry has the Mandant name on its first line and the string form of
						// MandantInfo after a line break, e.g. "Unbekannter Status bei Mandant X:"
						// followed by that text.
						ErrorHandler.WriteMessageFileToLog("MandantLoeschen.err"
							, string.Format("Unbekannter Status bei Mandant {1}:{0}{2}"
								, Environment.NewLine
								, session.MandantInfo.Name, session.MandantInfo)
							, System.Diagnostics.Tracing.EventLevel.Warning);

						this.rbDeleteAll.Enabled = false;
						this.rbDeregister.Enabled = false;
						this.rbDeregisterDetach.Enabled = false;
						this.PendingAbortRequest = true;
						break;
				}
			}
			else if (session.MandantInfo.MandantState == MandantState.Known
				|| session.MandantInfo.MandantState == (MandantState.Known | MandantState.DbServerAvailable)
				|| (session.MandantInfo.MandantState == MandantState.Unknown
					&& session.MandantInfo.Server == ""
					&& session.MandantInfo.Name == ""))
			{
				// A type chosen earlier is kept, but for a registration-only state, including the
				// empty Unknown case, only deregistering stays selectable, matching the first
				// branch.
				rbDeleteAll.Enabled = false;
				rbDeregisterDetach.Enabled = false;
			}

			// Checking a button raises rb_CheckedChanged, which fills the lower box for the
			// current state.
			switch (session.LoeschTyp)
			{
				// None arrives here only from the unknown-state branch; a set BackupFile checks
				// the full delete button, otherwise the deregister button is checked.
				case MandantLoeschenType.None:
					if (!string.IsNullOrEmpty(session.BackupFile))
					{
						this.rbDeleteAll.Checked = true;
						break;
					}

					goto default;

				case MandantLoeschenType.FullDelete:
					this.rbDeleteAll.Checked = true;
					break;

				case MandantLoeschenType.Remove:
					this.rbDeregisterDetach.Checked = true;
					break;

				default:
					this.rbDeregister.Checked = true;
					break;
			}
		}

		public override void BindToSession(MandantLoeschenWizardSession session)
		{
			// With no button checked the type falls back to Deregister, the same as an explicit
			// Deregister choice.
			if (this.rbDeleteAll.Checked)
			{
				session.LoeschTyp = MandantLoeschenType.FullDelete;
			}
			else if (this.rbDeregisterDetach.Checked)
			{
				session.LoeschTyp = MandantLoeschenType.Remove;
			}
			else
			{
				session.LoeschTyp = MandantLoeschenType.Deregister;
			}

			// The base call runs after LoeschTyp is written, so it receives the session with the
			// chosen type.
			base.BindToSession(session);
		}

		public override void Initialize(IWizardFrame Owner)
		{
			base.Initialize(Owner);

			// PendingAbortRequest is set only by BindFromSession, so the abort is requested only
			// if that ran on this instance before Initialize.
			if (this.PendingAbortRequest)
			{
				Owner.RequestAbort();
			}
		}

		private void rb_CheckedChanged(object sender, EventArgs e)
		{
			// All three buttons share this handler, and it runs on unchecking as well as checking;
			// the text shown is looked up for the sender's type under the state in base.Session.
			var item = (sender as KryptonRadioButton).Tag as EnumProperties<MandantLoeschenType>;
			string sInfo;
			if (this.InfoMessages.TryGetValue(new Tuple<MandantLoeschenType, MandantState>(item.Enum, base.Session.MandantInfo.MandantState), out sInfo))
			{
				this.okRichTextBox2.Text = sInfo;
			}
			else
			{
				// Without a state-specific entry the enum description is shown.
				this.okRichTextBox2.Text = item.Description;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout: the buttons are stacked at y 100, 126 and 152 with tab order 1 to 3,
		/// all wired to rb_CheckedChanged; the upper box holds the header text, the lower one the
		/// info text.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.rbDeregister = new OKRadioButton();
			this.rbDeregisterDetach = new OKRadioButton();
			this.rbDeleteAll = new OKRadioButton();
			this.okRichTextBox2 = new OKRichTextBox();
			this.okRichTextBox1 = new OKRichTextBox();
			this.customGUIScaling1 = new CustomGUIScaling(this.components);
			((System.ComponentModel.ISupportInitialize)(this.customGUIScaling1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// rbDeregister
			// 
			this.rbDeregister.LabelStyle = LabelStyle.NormalControl;
			this.rbDeregister.Location = new System.Drawing.Point(18, 152);
			this.rbDeregister.Name = "rbDeregister";
			this.rbDeregister.PaletteMode = PaletteMode.Global;
			this.rbDeregister.Size = new System.Drawing.Size(188, 20);
			this.rbDeregister.TabIndex = 3;
			this.rbDeregister.Values.Text = "Mandant-Daten deregistrieren";
			this.rbDeregister.CheckedChanged += new System.EventHandler(this.rb_CheckedChanged);
			// 
			// rbDeregisterDetach
			// 
			this.rbDeregisterDetach.LabelStyle = LabelStyle.NormalControl;
			this.rbDeregisterDetach.Location = new System.Drawing.Point(18, 126);
			this.rbDeregisterDetach.Name = "rbDeregisterDetach";
			this.rbDeregisterDetach.PaletteMode = PaletteMode.Global;
			this.rbDeregisterDetach.Size = new System.Drawing.Size(228, 20);
			this.rbDeregisterDetach.TabIndex = 2;
			this.rbDeregisterDetach.Values.Text = "Mandant-Daten vollständig entfernen";
			this.rbDeregisterDetach.CheckedChanged += new System.EventHandler(this.rb_CheckedChanged);
			// 
			// rbDeleteAll
			// 
			this.rbDeleteAll.LabelStyle = LabelStyle.NormalControl;
			this.rbDeleteAll.Location = new System.Drawing.Point(18, 100);
			this.rbDeleteAll.Name = "rbDeleteAll";
			this.rbDeleteAll.PaletteMode = PaletteMode.Global;
			this.rbDeleteAll.Size = new System.Drawing.Size(298, 20);
			this.rbDeleteAll.TabIndex = 1;
			this.rbDeleteAll.Values.Text = "Mandant-Daten vollständig entfernen und löschen";
			this.rbDeleteAll.CheckedChanged += new System.EventHandler(this.rb_CheckedChanged);
			// 
			// okRichTextBox2
			// 
			this.okRichTextBox2.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
			this.okRichTextBox2.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.okRichTextBox2.ForeColor = System.Drawing.Color.Black;
			this.okRichTextBox2.InputControlStyle = InputControlStyle.Standalone;
			this.okRichTextBox2.Location = new System.Drawing.Point(18, 200);
			this.okRichTextBox2.Name = "okRichTextBox2";
			this.okRichTextBox2.PaletteMode = PaletteMode.Global;
			this.okRichTextBox2.ReadOnly = true;
			this.okRichTextBox2.ScrollBars = RichTextBoxScrollBars.Both;
			this.okRichTextBox2.Size = new System.Drawing.Size(580, 122);
			this.okRichTextBox2.StateCommon.Back.Color1 = System.Drawing.SystemColors.Control;
			this.okRichTextBox2.StateCommon.Content.Color1 = System.Drawing.Color.Black;
			this.okRichTextBox2.StateCommon.Content.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.okRichTextBox2.TabIndex = 1;
			this.okRichTextBox2.TabStop = false;
			this.okRichTextBox2.Text = "okRichTextBox2";
			// 
			// okRichTextBox1
			// 
			this.okRichTextBox1.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
			this.okRichTextBox1.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.okRichTextBox1.ForeColor = System.Drawing.Color.Black;
			this.okRichTextBox1.InputControlStyle = InputControlStyle.Standalone;
			this.okRichTextBox1.Location = new System.Drawing.Point(18, 18);
			this.okRichTextBox1.Name = "okRichTextBox1";
			this.okRichTextBox1.PaletteMode = PaletteMode.Global;
			this.okRichTextBox1.ReadOnly = true;
			this.okRichTextBox1.ScrollBars = RichTextBoxScrollBars.Both;
			this.okRichTextBox1.Size = new System.Drawing.Size(580, 60);
			this.okRichTextBox1.StateCommon.Back.Color1 = System.Drawing.SystemColors.Control;
			this.okRichTextBox1.StateCommon.Border.Draw = InheritBool.False;
			this.okRichTextBox1.StateCommon.Border.DrawBorders = ((PaletteDrawBorders)((((PaletteDrawBorders.Top | PaletteDrawBorders.Bottom) | PaletteDrawBorders.Left) | PaletteDrawBorders.Right)));
			this.okRichTextBox1.StateCommon.Border.ImageStyle = PaletteImageStyle.Inherit;
			this.okRichTextBox1.StateCommon.Content.Color1 = System.Drawing.Color.Black;
			this.okRichTextBox1.StateCommon.Content.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.okRichTextBox1.TabIndex = 0;
			this.okRichTextBox1.TabStop = false;
			this.okRichTextBox1.Text = "Bitte wählen Sie, auf welche Art gelöscht werden soll.";
			// 
			// customGUIScaling1
			// 
			this.customGUIScaling1.CustomDpiX = 96F;
			this.customGUIScaling1.CustomDpiY = 96F;
			this.customGUIScaling1.Owner = this;
			// 
			// MandantLoeschenStage2Control_Typ
			// 
			this.AutoScaleMode = AutoScaleMode.Inherit;
			this.Controls.Add(this.rbDeregister);
			this.Controls.Add(this.rbDeregisterDetach);
			this.Controls.Add(this.rbDeleteAll);
			this.Controls.Add(this.okRichTextBox2);
			this.Controls.Add(this.okRichTextBox1);
			this.Name = "MandantLoeschenStage2Control_Typ";
			((System.ComponentModel.ISupportInitialize)(this.customGUIScaling1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
