/*
 * Wizard page where the user enters an e-mail address and password to request a test license
 * online. The wizard cannot move on until the session holds a changed license. Clicking the button
 * raises a command carrying the credentials. Whoever handles that command fills Session, and its
 * feedback comes back through SetNotifyMessageFor, which shows the text and rebinds.
 * BindFromSession and Initialize both set or clear the frame's validation error from
 * Session.License and Session.LicenseChanged.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Framework.Shared.Wizard;
using IxvoTia.WinOfficePro5.DataBase.Wizards.RefreshLicenseData;
using IxvoTia.Wo5.GUIBase;
using IxvoTia.Wo5.GUITools;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.PluginTestLicense
{
    public class PluginTestLicenseStage2aControl : PluginTestLicenseStageControlBase
    {
        private System.ComponentModel.IContainer components;
        private IxvoTia.Wo5.GUITools.OKRichTextBox rtfDescription;
        private IxvoTia.Wo5.GUITools.OKTextboxLight tbAnmeldename;
        private IxvoTia.Wo5.GUITools.OKTextboxLight tbPasswort;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private IxvoTia.Wo5.GUITools.OKButton btGetLicenses;
        private IxvoTia.Wo5.GUITools.OKTextboxLight tbFeedback;
        private IxvoTia.Wo5.GUIBase.Helpers.CustomGUIScaling customGUIScaling1;
        private System.Windows.Forms.LinkLabel llblPwdRecovery;

        /// <summary>
        /// Runs the base settings first, then applies the shared wizard styles to the feedback box,
        /// the description and the request button.
        /// </summary>
        protected override void CustomSettings()
        {
            base.CustomSettings();
            StyleHelper.WizardInfoTextStyle(tbFeedback, PCS);
            StyleHelper.WizardInfoTextStyle(rtfDescription, PCS, false);
            StyleHelper.WizardButtonStyle(btGetLicenses, PCS);
        }
        public PluginTestLicenseStage2aControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The validation error stays set while the license is missing or not marked as changed.
        /// WFOwner is checked for null here, unlike in Initialize, so binding also works for a page
        /// not attached to a frame.
        /// </summary>
        public override void BindFromSession(PluginTestLicenseWizardSession sessionType)
        {
            if (WFOwner != null)
            {
                if (Session.License == null || !Session.LicenseChanged)
                    WFOwner.SetValidationError("Erst Lizenz holen.");
                else
                    WFOwner.SetValidationError(null);
            }

            switch (Session.CallContext)
            {
                // A stored service error triggers one fresh online check of Session.LicenseGuid,
                // and the result is written back to CallContext. Later binds therefore check again
                // only while the service keeps failing. Only a second failure replaces the
                // validation error with the unreachable-service message; every other result leaves
                // validation as set above.
                case OfficeKit.Logon.OnlineLicenseCheckResult.ServiceError:
                    if ((Session.CallContext = OfficeKit.Logon.OnlineLicenseTools.Check(Session.LicenseGuid)) == OfficeKit.Logon.OnlineLicenseCheckResult.ServiceError)
                        if (WFOwner != null)
                            WFOwner.SetValidationError("Lizenz kann nicht geholt werden. Service nicht erreichbar.");
                    break;
                case OfficeKit.Logon.OnlineLicenseCheckResult.LicenseMissing:
                    break;
                case OfficeKit.Logon.OnlineLicenseCheckResult.NotActivated:
                    break;
                case OfficeKit.Logon.OnlineLicenseCheckResult.Expired:
                    break;
                case OfficeKit.Logon.OnlineLicenseCheckResult.InvalidPackage:
                    break;
                case OfficeKit.Logon.OnlineLicenseCheckResult.Valid:
                    break;
                case OfficeKit.Logon.OnlineLicenseCheckResult.Trial:
                    break;

            }

            base.BindFromSession(sessionType);
        }

        public override void Initialize(IWizardFrame Owner)
        {
            base.Initialize(Owner);
            if (Session.License == null || !Session.LicenseChanged)
            {
                WFOwner.SetValidationError("Erst Lizenz holen.");
                return;
            }

            WFOwner.SetValidationError(null);
        }

        /// <summary>
        /// The wait cursor and disabled button cover the length of the command, and the finally
        /// block restores both even if the command throws. The session is read only after the
        /// command returns, so the page advances by itself only when the command has stored a
        /// changed license.
        /// </summary>
        private void btGetLicenses_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            btGetLicenses.Enabled = false;
            try
            {
                OnCommandCalled(sender, new CredentialsEventArgs(tbAnmeldename.Text, tbPasswort.Text));
            }
            finally
            {
                btGetLicenses.Enabled = true;
                this.Cursor = Cursors.Default;
            }

            if (Session.License != null && Session.LicenseChanged)
            {
                WFOwner.SetValidationError(null);
                WFOwner.RequestNextStep(false);
            }
        }

        protected override bool SetNotifyMessageFor(Control control, string MessageShort, string MessageDetailed)
        {
            // Only feedback for the request button is handled here, as the short message, a blank
            // line, then the detail: "A" and "B" give A, newline, newline, B. Rebinding then
            // refreshes the validation error from whatever the command stored in Session.
            if (btGetLicenses == control)
            {
                tbFeedback.Text = string.Format("{1}{0}{0}{2}", Environment.NewLine, MessageShort, MessageDetailed);
                BindFromSession(Session);
                return true;
            }

            return base.SetNotifyMessageFor(control, MessageShort, MessageDetailed);
        }

        private void llblPwdRecovery_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start(OfficeKit.OfficeKitConsts.RECOVERY_Location);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PluginTestLicenseStage2aControl));
            this.rtfDescription = new IxvoTia.Wo5.GUITools.OKRichTextBox();
            this.tbAnmeldename = new IxvoTia.Wo5.GUITools.OKTextboxLight();
            this.tbPasswort = new IxvoTia.Wo5.GUITools.OKTextboxLight();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.btGetLicenses = new IxvoTia.Wo5.GUITools.OKButton();
            this.tbFeedback = new IxvoTia.Wo5.GUITools.OKTextboxLight();
            this.customGUIScaling1 = new IxvoTia.Wo5.GUIBase.Helpers.CustomGUIScaling(this.components);
            this.llblPwdRecovery = new System.Windows.Forms.LinkLabel();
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
            this.rtfDescription.Size = new System.Drawing.Size(580, 150);
            this.rtfDescription.StateCommon.Back.Color1 = System.Drawing.SystemColors.Control;
            this.rtfDescription.StateCommon.Border.Draw = IxvoTia.OfficeKit.Krypton.Toolkit.InheritBool.False;
            this.rtfDescription.StateCommon.Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.All;
            this.rtfDescription.StateCommon.Content.Color1 = System.Drawing.Color.Black;
            this.rtfDescription.StateCommon.Content.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.rtfDescription.TabIndex = 0;
            this.rtfDescription.TabStop = false;
            this.rtfDescription.Text = resources.GetString("rtfDescription.Text");
            // 
            // tbAnmeldename
            // 
            this.tbAnmeldename.Chars_Allowed = "";
            this.tbAnmeldename.Location = new System.Drawing.Point(128, 185);
            this.tbAnmeldename.Margin = new System.Windows.Forms.Padding(6);
            this.tbAnmeldename.MarkTextOnEnter = true;
            this.tbAnmeldename.Name = "tbAnmeldename";
            this.tbAnmeldename.PCS = null;
            this.tbAnmeldename.ProvidedInfo = "";
            this.tbAnmeldename.Size = new System.Drawing.Size(277, 23);
            this.tbAnmeldename.TabIndex = 1;
            this.tbAnmeldename.TabOnEnterKey = true;
            // 
            // tbPasswort
            // 
            this.tbPasswort.Chars_Allowed = "";
            this.tbPasswort.Location = new System.Drawing.Point(128, 215);
            this.tbPasswort.Margin = new System.Windows.Forms.Padding(6);
            this.tbPasswort.MarkTextOnEnter = true;
            this.tbPasswort.Name = "tbPasswort";
            this.tbPasswort.PasswordChar = '●';
            this.tbPasswort.PCS = null;
            this.tbPasswort.ProvidedInfo = "";
            this.tbPasswort.Size = new System.Drawing.Size(126, 23);
            this.tbPasswort.TabIndex = 2;
            this.tbPasswort.TabOnEnterKey = true;
            this.tbPasswort.UseSystemPasswordChar = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(18, 190);
            this.label1.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(39, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "E-Mail:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(18, 220);
            this.label2.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(53, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "Passwort:";
            // 
            // btGetLicenses
            // 
            this.btGetLicenses.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.Custom1;
            this.btGetLicenses.Location = new System.Drawing.Point(417, 185);
            this.btGetLicenses.Margin = new System.Windows.Forms.Padding(6);
            this.btGetLicenses.Name = "btGetLicenses";
            this.btGetLicenses.Size = new System.Drawing.Size(181, 52);
            this.btGetLicenses.TabIndex = 3;
            this.btGetLicenses.Values.Text = "Testlizenz online beantragen";
            this.btGetLicenses.Click += new System.EventHandler(this.btGetLicenses_Click);
            // 
            // tbFeedback
            // 
            this.tbFeedback.Chars_Allowed = "";
            this.tbFeedback.Location = new System.Drawing.Point(18, 250);
            this.tbFeedback.Margin = new System.Windows.Forms.Padding(6);
            this.tbFeedback.MarkTextOnEnter = true;
            this.tbFeedback.Multiline = true;
            this.tbFeedback.Name = "tbFeedback";
            this.tbFeedback.PCS = null;
            this.tbFeedback.ProvidedInfo = "";
            this.tbFeedback.ReadOnly = true;
            this.tbFeedback.Size = new System.Drawing.Size(580, 70);
            this.tbFeedback.StateCommon.Back.Color1 = System.Drawing.SystemColors.Control;
            this.tbFeedback.StateCommon.Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.None;
            this.tbFeedback.TabIndex = 6;
            this.tbFeedback.TabOnEnterKey = true;
            this.tbFeedback.TabStop = false;
            // 
            // customGUIScaling1
            // 
            this.customGUIScaling1.CustomDpiX = 96F;
            this.customGUIScaling1.CustomDpiY = 96F;
            this.customGUIScaling1.Owner = this;
            // 
            // llblPwdRecovery
            // 
            this.llblPwdRecovery.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.llblPwdRecovery.Location = new System.Drawing.Point(263, 217);
            this.llblPwdRecovery.Name = "llblPwdRecovery";
            this.llblPwdRecovery.Size = new System.Drawing.Size(142, 20);
            this.llblPwdRecovery.TabIndex = 8;
            this.llblPwdRecovery.TabStop = true;
            this.llblPwdRecovery.Text = "Passwort vergessen ...";
            this.llblPwdRecovery.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.llblPwdRecovery.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llblPwdRecovery_LinkClicked);
            // 
            // PluginTestLicenseStage2aControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.llblPwdRecovery);
            this.Controls.Add(this.tbFeedback);
            this.Controls.Add(this.btGetLicenses);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tbPasswort);
            this.Controls.Add(this.tbAnmeldename);
            this.Controls.Add(this.rtfDescription);
            this.Margin = new System.Windows.Forms.Padding(12);
            this.Name = "PluginTestLicenseStage2aControl";
            ((System.ComponentModel.ISupportInitialize)(this.customGUIScaling1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
