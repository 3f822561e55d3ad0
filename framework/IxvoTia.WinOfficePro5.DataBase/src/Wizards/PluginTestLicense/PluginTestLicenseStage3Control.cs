/*
 * Renders the license held in the wizard session as a read-only rich text report. BindFromSession
 * builds an RTF document in a StringBuilder, opened with IDH.StartDoc and closed with IDH.EndDoc,
 * and assigns it to rtfLizenzInfos before calling the base binding. ShowInfosFor appends one block
 * per client to that same builder, with the client's addons nested inside. CustomSettings styles
 * both text boxes from PCS, and Dispose releases the container that owns the scaling component.
 */
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.Wo5.GUIBase.Helpers;
using IxvoTia.Wo5.GUIBase.Wizard;
using IxvoTia.Wo5.GUITools;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.PluginTestLicense
{
    public class PluginTestLicenseStage3Control : PluginTestLicenseStageControlBase
    {
        private IContainer components;
        private OKRichTextBox rtfDescription;
        private Label label1;
        private OKRichTextBox rtfLizenzInfos;
        private CustomGUIScaling customGUIScaling1;

        public PluginTestLicenseStage3Control()
        {
            InitializeComponent();
        }

        protected override void CustomSettings()
        {
            base.CustomSettings();
            StyleHelper.WizardInfoTextStyle(rtfDescription, PCS, false);
            StyleHelper.WizardInfoTextStyle(rtfLizenzInfos, PCS, true);
        }

        /// <summary>
        /// Builds the report from the Session property, not from the sessionType argument. With no
        /// session or no license, the document holds only a red bold notice that no license is
        /// present. Otherwise a header lists the user, the runtime, whether a successor license
        /// exists, the client count and the support state, followed by one block per client.
        /// </summary>
        public override void BindFromSession(PluginTestLicenseWizardSession sessionType)
        {
            var ResultDocument = new StringBuilder();
            IDH.StartDoc(ResultDocument);
            if (Session == null || Session.License == null)
            {
                IDH.AddParagraph(ResultDocument, "Es liegt keine Lizenz vor.", FontStyle.Bold, _Color.Red, EmptyRendering.CREATE);
            }
            else // if Session != null && Session.License != null
            {
                IDH.AddParagraph(ResultDocument, "Lizenz:", FontStyle.Bold, _Color.Black, (_Indent)20, (_Size)4, EmptyRendering.CREATE);

                // Each entry is a label written with AddSingleText, then tab stops, then the value
                // as a paragraph. Fewer tabs follow longer labels: the client license name label
                // gets one tab, while the runtime label gets three.
                IDH.AddParagraph(ResultDocument, EmptyRendering.INCLUDE_ADDEMPTYLINE);
                IDH.AddSingleText(ResultDocument, "Registriert für:", FontStyle.Regular, _Color.Black);
                IDH.Tab(ResultDocument, 2);
                IDH.AddParagraph(ResultDocument, new string[] { Session.License.UserName, Session.License.UserEmail }, EmptyRendering.INCLUDE_ADDEMPTYLINE);

                IDH.AddSingleText(ResultDocument, "Laufzeit bis:", FontStyle.Regular, _Color.Black);
                IDH.Tab(ResultDocument, 3);
                IDH.AddParagraph(ResultDocument, new string[] { Session.License.ValidUntil.ToShortDateString() }, EmptyRendering.INCLUDE_ADDEMPTYLINE);

                IDH.AddSingleText(ResultDocument, "Nachfolgelizenz:", FontStyle.Regular, _Color.Black);
                IDH.Tab(ResultDocument, 2);
                IDH.AddParagraph(ResultDocument, new string[] { Session.License.NextLicense != null ? "vorhanden" : "nicht vorhanden" }, EmptyRendering.INCLUDE_ADDEMPTYLINE);

                IDH.AddSingleText(ResultDocument, "gültige Mandanten:", FontStyle.Regular, _Color.Black);
                IDH.Tab(ResultDocument, 3);
                IDH.AddParagraph(ResultDocument, new string[] { Session.License.Clients.Count.ToString() }, EmptyRendering.INCLUDE_ADDEMPTYLINE);

                IDH.AddSingleText(ResultDocument, "Support:", FontStyle.Regular, _Color.Black);
                IDH.Tab(ResultDocument, 3);
                IDH.AddParagraph(ResultDocument, new string[] { Session.License.IsSupportActive ? "Support berechtigt" : "ohne Support" }, EmptyRendering.INCLUDE_ADDEMPTYLINE);

                // Valid clients are the filtered Clients list. Invalid clients are the entries of
                // Clients_Unfiltered that are not found in Clients by reference, because the
                // object casts make == compare references. For example, with Clients = [A, B] and
                // Clients_Unfiltered = [A, B, C], only C is invalid; a distinct copy of A that
                // merely equals A would also count as invalid.
                var valid = Session.License.Clients;
                var invalid = Session.License.Clients_Unfiltered.Where(c => !valid.Any(v => (object)v == (object)c));
                // The counter carries on across both loops, so in the example A and B become
                // client 1 and 2 and C becomes client 3, shown with red validity labels.
                int i = 0;
                foreach (ClientLicense client in valid)
                {
                    ShowInfosFor(ResultDocument, client, i++, true);
                }

                foreach (ClientLicense client in invalid)
                {
                    ShowInfosFor(ResultDocument, client, i++, false);
                }
            }

            // The document is closed only after both loops, so the whole text is assigned to Rtf
            // in one step.
            IDH.EndDoc(ResultDocument);
            this.rtfLizenzInfos.Rtf = ResultDocument.ToString();

            base.BindFromSession(sessionType);
        }

        /// <summary>
        /// Appends one client block to sb: a separator, a heading numbered i + 1, the name with its
        /// UID, the workstation count, the validity dates and the addon count. A sub-block follows
        /// for each addon, numbered from 1 within this client. The valid flag only colours the two
        /// validity labels, green or red. A null client yields a red notice and no block.
        /// </summary>
        private void ShowInfosFor(StringBuilder sb, ClientLicense client, int i, bool valid)
        {
            if (client == null)
            {
                IDH.AddParagraph(sb, "Es wurde keine Lizenz gefunden!", FontStyle.Bold, _Color.Red, EmptyRendering.CREATE);
                return;
            }

            IDH.AddParagraph(sb, EmptyRendering.INCLUDE_ADDEMPTYLINE);
            IDH.AddParagraph(sb, "==============================", EmptyRendering.INCLUDE_ADDEMPTYLINE);
            IDH.AddParagraph(sb, "Mandant " + (i + 1).ToString() + ":", FontStyle.Bold, _Color.Black, (_Indent)20, (_Size)4, EmptyRendering.CREATE);

            IDH.AddParagraph(sb, EmptyRendering.INCLUDE_ADDEMPTYLINE);
            IDH.AddSingleText(sb, "Mandantlizenzname:", FontStyle.Regular, _Color.Black);
            IDH.Tab(sb, 1);
            IDH.AddParagraph(sb, new string[] { client.ClientName_ListDisplay, "(" + client.ClientUID.ToString() + ")" }, EmptyRendering.INCLUDE_ADDEMPTYLINE);

            IDH.AddSingleText(sb, "Arbeitsplätze:", FontStyle.Regular, _Color.Black);
            IDH.Tab(sb, 2);
            IDH.AddParagraph(sb, new string[] { client.ComputerCount.ToString() }, EmptyRendering.INCLUDE_ADDEMPTYLINE);

            IDH.AddSingleText(sb, "gültig von:", FontStyle.Regular, valid ? _Color.Green : _Color.Red);
            IDH.Tab(sb, 3);
            IDH.AddParagraph(sb, new string[] { client.ValidFrom.ToShortDateString() }, EmptyRendering.INCLUDE_ADDEMPTYLINE);

            IDH.AddSingleText(sb, "gültig bis:", FontStyle.Regular, valid ? _Color.Green : _Color.Red);
            IDH.Tab(sb, 3);
            IDH.AddParagraph(sb, new string[] { client.ValidUntil.ToShortDateString() }, EmptyRendering.INCLUDE_ADDEMPTYLINE);

            IDH.AddSingleText(sb, "Addons:", FontStyle.Regular, _Color.Black);
            IDH.Tab(sb, 3);
            IDH.AddParagraph(sb, new string[] { client.Addons.Count.ToString() }, EmptyRendering.INCLUDE_ADDEMPTYLINE);

            for (int i2 = 0; i2 < client.Addons.Count; i2++)
            {
                AddonLicense addon = client.Addons[i2];

                IDH.AddParagraph(sb, EmptyRendering.INCLUDE_ADDEMPTYLINE);
                IDH.AddParagraph(sb, "------------------------------", EmptyRendering.INCLUDE_ADDEMPTYLINE);
                IDH.AddParagraph(sb, "Addon " + (i2 + 1).ToString() + ":", FontStyle.Bold, _Color.Black, (_Indent)20, (_Size)4, EmptyRendering.CREATE);

                IDH.AddParagraph(sb, EmptyRendering.INCLUDE_ADDEMPTYLINE);
                IDH.AddSingleText(sb, "Name:", FontStyle.Regular, _Color.Black);
                IDH.Tab(sb, 3);
                IDH.AddParagraph(sb, new string[] { addon.AddonName }, EmptyRendering.INCLUDE_ADDEMPTYLINE);

                IDH.AddSingleText(sb, "Menge:", FontStyle.Regular, _Color.Black);
                IDH.Tab(sb, 3);
                IDH.AddParagraph(sb, new string[] { addon.ComputerCount.ToString() }, EmptyRendering.INCLUDE_ADDEMPTYLINE);

                // This label is green for every addon, regardless of the client's valid flag.
                IDH.AddSingleText(sb, "Laufzeit bis:", FontStyle.Regular, _Color.Green);
                IDH.Tab(sb, 3);
                IDH.AddParagraph(sb, new string[] { addon.ValidUntil.ToShortDateString() }, EmptyRendering.INCLUDE_ADDEMPTYLINE);
                IDH.AddParagraph(sb, EmptyRendering.INCLUDE_ADDEMPTYLINE);
            }
        }

        /// <summary>
        /// customGUIScaling1 is created with this container, so disposing the container also
        /// disposes the scaling component.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Places the description box, its caption and the license box at fixed positions and loads
        /// the description text from resources. It also attaches a scaling component at 96 DPI that
        /// is owned by this control.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PluginTestLicenseStage3Control));
            this.rtfDescription = new OKRichTextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.rtfLizenzInfos = new OKRichTextBox();
            this.customGUIScaling1 = new CustomGUIScaling(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.customGUIScaling1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // rtfDescription
            // 
            this.rtfDescription.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.rtfDescription.ForeColor = System.Drawing.Color.Black;
            this.rtfDescription.Location = new System.Drawing.Point(18, 18);
            this.rtfDescription.Margin = new System.Windows.Forms.Padding(6);
            this.rtfDescription.Name = "rtfDescription";
            this.rtfDescription.ReadOnly = true;
            this.rtfDescription.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Both;
            this.rtfDescription.Size = new System.Drawing.Size(580, 120);
            this.rtfDescription.StateCommon.Back.Color1 = System.Drawing.SystemColors.Control;
            this.rtfDescription.StateCommon.Border.Draw = InheritBool.False;
            this.rtfDescription.StateCommon.Border.DrawBorders = PaletteDrawBorders.All;
            this.rtfDescription.StateCommon.Content.Color1 = System.Drawing.Color.Black;
            this.rtfDescription.StateCommon.Content.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.rtfDescription.TabIndex = 0;
            this.rtfDescription.TabStop = false;
            this.rtfDescription.Text = resources.GetString("rtfDescription.Text");
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(18, 160);
            this.label1.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(110, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Die importierte Lizenz:";
            // 
            // rtfLizenzInfos
            // 
            this.rtfLizenzInfos.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.rtfLizenzInfos.ForeColor = System.Drawing.Color.Black;
            this.rtfLizenzInfos.Location = new System.Drawing.Point(18, 180);
            this.rtfLizenzInfos.Margin = new System.Windows.Forms.Padding(6);
            this.rtfLizenzInfos.Name = "rtfLizenzInfos";
            this.rtfLizenzInfos.ReadOnly = true;
            this.rtfLizenzInfos.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Both;
            this.rtfLizenzInfos.Size = new System.Drawing.Size(580, 150);
            this.rtfLizenzInfos.StateCommon.Content.Color1 = System.Drawing.Color.Black;
            this.rtfLizenzInfos.StateCommon.Content.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.rtfLizenzInfos.TabIndex = 2;
            this.rtfLizenzInfos.TabStop = false;
            this.rtfLizenzInfos.Text = "";
            // 
            // customGUIScaling1
            // 
            this.customGUIScaling1.CustomDpiX = 96F;
            this.customGUIScaling1.CustomDpiY = 96F;
            this.customGUIScaling1.Owner = this;
            // 
            // PluginTestLicenseStage3Control
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.rtfLizenzInfos);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.rtfDescription);
            this.Margin = new System.Windows.Forms.Padding(12);
            this.Name = "PluginTestLicenseStage3Control";
            ((System.ComponentModel.ISupportInitialize)(this.customGUIScaling1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
