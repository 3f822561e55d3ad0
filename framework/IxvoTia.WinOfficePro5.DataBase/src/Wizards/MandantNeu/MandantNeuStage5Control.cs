/*
 * Shows the last stage of the new-client wizard: a read-only rich-text summary of the values
 * gathered in the wizard session. BindFromSession builds the text into a StringBuilder through IDH
 * calls between StartDoc and EndDoc, then assigns it to the box's Rtf property. Each entry is a
 * label, one or two tabs, and the value as a paragraph. Some lines appear only for certain
 * takeover types or when a license GUID is set.
 */
#region Using Directives'
using System;
using System.ComponentModel;
using System.Text;
using System.IO;

using System.Windows.Forms;
using IxvoTia.Wo5.GUITools;
using IxvoTia.Wo5.GUIBase.Wizard;
using IxvoTia.OfficeKit.Helpers;

using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.Wo5.GUIBase.Helpers;
#endregion

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.MandantNeu
{
	public class MandantNeuStage5Control : MandantNeuStageControlBase
	{
		private IContainer components;
		private OKRichTextBox rtbZusammenfassung;
		private CustomGUIScaling customGUIScaling1;

		public MandantNeuStage5Control()
		{
			InitializeComponent();
		}


		protected override void CustomSettings()
		{
			base.CustomSettings();
			rtbZusammenfassung.WizardInfoTextStyle(this.PCS, true);
		}

		public override void BindFromSession(MandantNeuWizardSession Session)
		{
			base.BindFromSession(Session);

			StringBuilder doc = new StringBuilder();
			IDH.StartDoc(doc);
			IDH.AddParagraph(doc, "Zusammenfassung", System.Drawing.FontStyle.Bold, _Color.Transparent, _Indent._20mm, _Size.SIZE14, EmptyRendering.Normal);
			IDH.AddParagraph(doc, EmptyRendering.Zero);

			IDH.AddSingleText(doc, "Server:");
			// Shorter labels get two tabs and the longer ones ("Anzeigename:", "Mandant-Lizenz:")
			// get one.
			IDH.Tab(doc, 2);
			IDH.AddParagraph(doc, Session.Server2Use, System.Drawing.FontStyle.Regular, _Color.Transparent, EmptyRendering.Zero);

			IDH.AddSingleText(doc, "Anzeigename:");
			IDH.Tab(doc, 1);
			IDH.AddParagraph(doc, Session.AnzeigeName, System.Drawing.FontStyle.Regular, _Color.Transparent, EmptyRendering.Zero);

			IDH.AddSingleText(doc, "Name:");
			IDH.Tab(doc, 2);
			IDH.AddParagraph(doc, Session.MandantenName, System.Drawing.FontStyle.Regular, _Color.Transparent, EmptyRendering.Zero);

			IDH.AddSingleText(doc, "Verzeichnis:");
			IDH.Tab(doc, 2);
			// Only the parent folder of MandantVerzeichnis is shown. For example, C:\Daten\M1 is
			// shown as C:\Daten.
			IDH.AddParagraph(doc, Path.GetDirectoryName(Session.MandantVerzeichnis), System.Drawing.FontStyle.Regular, _Color.Transparent, EmptyRendering.Zero);

			IDH.AddSingleText(doc, "Übernahme:");
			IDH.Tab(doc, 2);
			IDH.AddParagraph(doc, EnumProperties<UebernameTyp>.GetDisplay(Session.UebernameTyp), System.Drawing.FontStyle.Regular, _Color.Transparent, EmptyRendering.Zero);

			// The source line is written for every takeover type except None. The source-client
			// line is added only for DUS_FullBackup.
			if (Session.UebernameTyp != UebernameTyp.None)
			{
				IDH.AddSingleText(doc, "Quelle:");
				IDH.Tab(doc, 2);
				IDH.AddParagraph(doc, Session.UebernahmeQuelle, System.Drawing.FontStyle.Regular, _Color.Transparent, EmptyRendering.Zero);

				if (Session.UebernameTyp == Wizards.MandantNeu.UebernameTyp.DUS_FullBackup)
				{
					IDH.AddSingleText(doc, "Quellmandant:");
					IDH.Tab(doc, 2);
					IDH.AddParagraph(doc, Session.UeberameArchivKey, System.Drawing.FontStyle.Regular, _Color.Transparent, EmptyRendering.Zero);

				}
			}

			// This line is skipped when no license GUID is set. If FindClient finds no client for
			// the GUID, the placeholder text is shown instead of a client name.
			if (Session.MandantLizenzGUID != null)
			{
				var lic = Session.MainLicense.FindClient(Session.MandantLizenzGUID.Value, false);
				String licName = lic == null ? "<nicht festgelegt>" : lic.ClientName_ListDisplay;

				IDH.AddSingleText(doc, "Mandant-Lizenz:");
				IDH.Tab(doc, 1);
				IDH.AddParagraph(doc, licName, System.Drawing.FontStyle.Regular, _Color.Transparent, EmptyRendering.Zero);
			}


			// The document is closed after the last line, and only then turned into a string for
			// Rtf.
			IDH.EndDoc(doc);

			rtbZusammenfassung.Rtf = doc.ToString();
		}

		protected override void Dispose(bool disposing)
		{
			// The components container is disposed only on explicit disposal, not during
			// finalization.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new Container();
			this.rtbZusammenfassung = new OKRichTextBox();
			this.customGUIScaling1 = new CustomGUIScaling(this.components);
			((ISupportInitialize)(this.customGUIScaling1)).BeginInit();
			((ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// rtbZusammenfassung
			// 
			this.rtbZusammenfassung.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.rtbZusammenfassung.ForeColor = System.Drawing.Color.Black;
			this.rtbZusammenfassung.Location = new System.Drawing.Point(18, 18);
			this.rtbZusammenfassung.Margin = new Padding(6);
			this.rtbZusammenfassung.Name = "rtbZusammenfassung";
			this.rtbZusammenfassung.ReadOnly = true;
			this.rtbZusammenfassung.ScrollBars = RichTextBoxScrollBars.Both;
			this.rtbZusammenfassung.Size = new System.Drawing.Size(580, 301);
			this.rtbZusammenfassung.StateCommon.Content.Color1 = System.Drawing.Color.Black;
			this.rtbZusammenfassung.StateCommon.Content.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.rtbZusammenfassung.TabIndex = 1;
			this.rtbZusammenfassung.TabStop = false;
			this.rtbZusammenfassung.Text = "";
			// 
			// customGUIScaling1
			// 
			this.customGUIScaling1.CustomDpiX = 96F;
			this.customGUIScaling1.CustomDpiY = 96F;
			this.customGUIScaling1.Owner = this;
			// 
			// MandantNeuStage5Control
			// 
			this.AutoScaleMode = AutoScaleMode.Inherit;
			this.Controls.Add(this.rtbZusammenfassung);
			this.Margin = new Padding(12);
			this.Name = "MandantNeuStage5Control";
			((ISupportInitialize)(this.customGUIScaling1)).EndInit();
			((ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
		}

	}
}
