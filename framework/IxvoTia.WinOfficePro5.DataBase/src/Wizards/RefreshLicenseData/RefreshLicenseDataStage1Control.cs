/*
 * Shows a wizard page where the user picks how license data is obtained: online, from a file or
 * the clipboard, or, while no license exists yet, by registering for a trial or a founder license.
 * BindFromSession sets the radio buttons from the session's method and hides the free-license
 * options once the session holds a license. BindToSession writes the checked option back as a
 * LicenseMethod. Initialize can skip the page: after an unfinished account creation it preselects
 * the matching free option and asks the wizard frame for the next step.
 */
using IxvoTia.OfficeKit.Framework.Shared.Wizard;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUIBase;
using IxvoTia.Wo5.GUIBase.Helpers;
using IxvoTia.Wo5.GUITools;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.RefreshLicenseData
{
    public class RefreshLicenseDataStage1Control : RefreshLicenseDataStageControlBase
    {
        private IContainer components;
        private GroupBox groupBox1;
        private OKRadioButton rbGetClipboardOrFile;
        private ToolTip toolTip1;
        private OKRadioButton rbGetOnline;
        private TextBox tbEinfuehrungLizenz;
        private OKRadioButton rbRegisterAndTest;
        private CustomGUIScaling customGUIScaling1;
        private OKRadioButton rbGruender;
        private Label label2;
        private Label label1;

        public RefreshLicenseDataStage1Control()
        {
            this.InitializeComponent();
            // The resource text is used as a format string, and the web site constant fills its
            // placeholder, so any literal braces in that text must be doubled or string.Format
            // throws.
            this.tbEinfuehrungLizenz.Text = string.Format(this.tbEinfuehrungLizenz.Text, Wo5Consts.Web_Site);
        }

        protected override void CustomSettings()
        {
            base.CustomSettings();
            Wo5.GUITools.StyleHelper.WizardInfoTextStyle(this.tbEinfuehrungLizenz, this.PCS);
            
        }

        /// <summary>
        /// Checks the options in display order and stores the first checked one; the
        /// register-and-test option and having nothing checked both store Default.
        /// </summary>
        public override void BindToSession(RefreshLicenseDataWizardSession sessionType)
        {
            base.BindToSession(sessionType);

            if (this.rbGetOnline.Checked)
            {
                sessionType.Method = LicenseMethod.Online;
            }
            else if (this.rbGetClipboardOrFile.Checked)
            {
                sessionType.Method = LicenseMethod.Text;
            }
            else if (this.rbGruender.Checked)
            {
                sessionType.Method = LicenseMethod.Gruender;
            }
            else if (this.rbRegisterAndTest.Checked)
            {
                sessionType.Method = LicenseMethod.Default;
            }
            else
            {
                sessionType.Method = LicenseMethod.Default;
            }
        }

        public override void BindFromSession(RefreshLicenseDataWizardSession sessionType)
        {
            switch (Session.CallContext)
            {
                case OnlineLicenseCheckResult.LicenseNotFound:   // z.B. nach Rückkehr aus Hardwareanmeldung
                    if (Session.LicenseUserID == null)
                    {
                        // z.B. Benutzerdaten gar nie eingegeben, ungespeichert hardwareregistrieren
                    }
                    break;

                case OnlineLicenseCheckResult.UserNotFound:   // z.B. nach Rückkehr aus Hardwareanmeldung
                    // soll ich hier gar nicht her kommen
                    break;

                case OnlineLicenseCheckResult.NotConnected:
                    break;

                case OnlineLicenseCheckResult.NoMatch:
                    break;

                case OnlineLicenseCheckResult.IncompleteAccess:
                    break;

                case OnlineLicenseCheckResult.IncompleteAccountCreation:
                    break;

                case OnlineLicenseCheckResult.EMailConfirmationPending:
                    break;
            }

            base.BindFromSession(sessionType);

            // Without a license both free options are offered; Default or any unknown method
            // checks online, so a stored register-and-test choice comes back as online.
            if (sessionType.License == null)
            {
                this.rbRegisterAndTest.Enabled = true;
                this.rbRegisterAndTest.Visible = true;

                this.rbGruender.Enabled = true;
                this.rbGruender.Visible = true;

                switch (sessionType.Method)
                {
                    case LicenseMethod.Online:
                        this.rbGetOnline.Checked = true;
                        this.rbGetClipboardOrFile.Checked = false;
                        this.rbRegisterAndTest.Checked = false;
                        this.rbGruender.Checked = false;
                        break;

                    case LicenseMethod.Text:
                        this.rbGetOnline.Checked = false;
                        this.rbGetClipboardOrFile.Checked = true;
                        this.rbRegisterAndTest.Checked = false;
                        this.rbGruender.Checked = false;
                        break;

                    case LicenseMethod.Gruender:
                        this.rbGetOnline.Checked = false;
                        this.rbGetClipboardOrFile.Checked = false;
                        this.rbRegisterAndTest.Checked = false;
                        this.rbGruender.Checked = true;
                        break;

                    case LicenseMethod.Default:
                    default:
                        this.rbGetOnline.Checked = true;
                        this.rbGetClipboardOrFile.Checked = false;
                        this.rbRegisterAndTest.Checked = false;
                        this.rbGruender.Checked = false;
                        break;
                }
            }
            else
            {
                // With a license only fetching is offered; the hidden options are also unchecked
                // so BindToSession cannot pick them, and any method other than Text falls back to
                // online.
                this.label2.Visible = false;
                this.rbRegisterAndTest.Enabled = false;
                this.rbRegisterAndTest.Visible = false;
                this.rbGruender.Enabled = false;
                this.rbGruender.Visible = false;
                this.rbRegisterAndTest.Checked = false;
                this.rbGruender.Checked = false;

                switch (sessionType.Method)
                {
                    case LicenseMethod.Text:
                        this.rbGetOnline.Checked = false;
                        this.rbGetClipboardOrFile.Checked = true;
                        break;

                    default:
                        this.rbGetOnline.Checked = true;
                        this.rbGetClipboardOrFile.Checked = false;
                        break;
                }
            }
        }
        public override void Initialize(IWizardFrame Owner)
        {
            base.Initialize(Owner);

            // The enabled checks depend on BindFromSession, which disables both free options when
            // the session already holds a license; Session.License is tested again directly.
            if (this.rbGruender.Enabled && this.rbRegisterAndTest.Enabled && Session.License == null)
            {
                bool IsGruender;
                // IsGruender is filled by the call and decides which free option is preselected;
                // any stage other than None counts as an unfinished account creation.
                if (OnlineLicenseTools.HasIncompleteAccountCreation(out IsGruender) != OnlineLicenseTools.AccountCreationStage.None)
                {
                    // Arriving forwards skips the page without asking; arriving backwards first
                    // asks the user, so answering No keeps them on this page instead of pushing
                    // them forward again.
                    if (Session.LastStepDirection != WizardStepDirection.Backwards ||
                        DialogResult.Yes == MessageBox.Show("Nochmals zurück zur Eingabe des Aktivierungscodes?", "Unvollständige Accounterzeugung", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                    {
                        if (IsGruender)
                            rbGruender.Checked = true;
                        else
                            rbRegisterAndTest.Checked = true;
                        // The option is checked before the step request so that BindToSession,
                        // which reads the checked option, records Gruender or Default for the
                        // following steps.
                        Owner.RequestNextStep(true);
                    }
                }
            }
        }

        /// <summary>
        /// The designer container owns the tooltip and the scaling component, so disposing it
        /// releases both along with the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the designer layout; layout is suspended while children are added and positioned,
        /// and the scaling component is set to a 96 DPI baseline with this control as its owner.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(RefreshLicenseDataStage1Control));
            this.groupBox1 = new GroupBox();
            this.label2 = new Label();
            this.label1 = new Label();
            this.rbGruender = new OKRadioButton();
            this.rbRegisterAndTest = new OKRadioButton();
            this.rbGetClipboardOrFile = new OKRadioButton();
            this.rbGetOnline = new OKRadioButton();
            this.toolTip1 = new ToolTip(this.components);
            this.tbEinfuehrungLizenz = new TextBox();
            this.customGUIScaling1 = new CustomGUIScaling(this.components);
            this.groupBox1.SuspendLayout();
            ((ISupportInitialize)this.customGUIScaling1).BeginInit();
            ((ISupportInitialize)this).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.rbGruender);
            this.groupBox1.Controls.Add(this.rbRegisterAndTest);
            this.groupBox1.Controls.Add(this.rbGetClipboardOrFile);
            this.groupBox1.Controls.Add(this.rbGetOnline);
            this.groupBox1.Location = new Point(18, 113);
            this.groupBox1.Margin = new Padding(6);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new Padding(6);
            this.groupBox1.Size = new Size(580, 202);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            this.label2.Location = new Point(9, 111);
            this.label2.Name = "label2";
            this.label2.Size = new Size(179, 13);
            this.label2.TabIndex = 5;
            this.label2.Text = "Kostenlose Lizenzen erstellen:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            this.label1.Location = new Point(9, 19);
            this.label1.Name = "label1";
            this.label1.Size = new Size(386, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "Bestehende Lizenzen abholen (gekaufte, Test- und Gründerlizenz):";
            // 
            // rbGruender
            // 
            this.rbGruender.LabelStyle = LabelStyle.NormalControl;
            this.rbGruender.Location = new Point(177, 163);
            this.rbGruender.Margin = new Padding(6);
            this.rbGruender.Name = "rbGruender";
            this.rbGruender.PaletteMode = PaletteMode.Inherit;
            this.rbGruender.Size = new Size(187, 20);
            this.rbGruender.TabIndex = 3;
            this.rbGruender.Values.Text = "gratis Jahreslizenz für Gründer";
            // 
            // rbRegisterAndTest
            // 
            this.rbRegisterAndTest.LabelStyle = LabelStyle.NormalControl;
            this.rbRegisterAndTest.Location = new Point(177, 131);
            this.rbRegisterAndTest.Margin = new Padding(6);
            this.rbRegisterAndTest.Name = "rbRegisterAndTest";
            this.rbRegisterAndTest.PaletteMode = PaletteMode.Inherit;
            this.rbRegisterAndTest.Size = new Size(270, 20);
            this.rbRegisterAndTest.TabIndex = 3;
            this.rbRegisterAndTest.Values.Text = "registrieren und 30 Tage unverbindlich testen";
            // 
            // rbGetClipboardOrFile
            // 
            this.rbGetClipboardOrFile.LabelStyle = LabelStyle.NormalControl;
            this.rbGetClipboardOrFile.Location = new Point(177, 70);
            this.rbGetClipboardOrFile.Margin = new Padding(6);
            this.rbGetClipboardOrFile.Name = "rbGetClipboardOrFile";
            this.rbGetClipboardOrFile.PaletteMode = PaletteMode.Inherit;
            this.rbGetClipboardOrFile.Size = new Size(192, 20);
            this.rbGetClipboardOrFile.TabIndex = 2;
            this.toolTip1.SetToolTip(this.rbGetClipboardOrFile, "Sie können sich aus ihrem Benutzeraccount die\r\nLizenzdaten per Email zuschicken lassen.\r\nDiese können Sie dann per Zwischenablage oder\r\nals Datei (z.B. von einem USB-Stick) einlesen.");
            this.rbGetClipboardOrFile.Values.Text = "per Datei oder Zwischenablage";
            // 
            // rbGetOnline
            // 
            this.rbGetOnline.Checked = true;
            this.rbGetOnline.LabelStyle = LabelStyle.NormalControl;
            this.rbGetOnline.Location = new Point(177, 38);
            this.rbGetOnline.Margin = new Padding(6);
            this.rbGetOnline.Name = "rbGetOnline";
            this.rbGetOnline.PaletteMode = PaletteMode.Inherit;
            this.rbGetOnline.Size = new Size(56, 20);
            this.rbGetOnline.TabIndex = 1;
            this.toolTip1.SetToolTip(this.rbGetOnline, "Sie benötigen die Anmelde Daten zu ihrem Benutzeraccount\r\nund müssen mit dem Internet verbunden sein.\r\nDie Daten werden dann direkt von ihrem Account geladen.");
            this.rbGetOnline.Values.Text = "online";
            // 
            // tbEinfuehrungLizenz
            // 
            this.tbEinfuehrungLizenz.BorderStyle = BorderStyle.None;
            this.tbEinfuehrungLizenz.Location = new Point(18, 18);
            this.tbEinfuehrungLizenz.Margin = new Padding(6);
            this.tbEinfuehrungLizenz.Multiline = true;
            this.tbEinfuehrungLizenz.Name = "tbEinfuehrungLizenz";
            this.tbEinfuehrungLizenz.ReadOnly = true;
            this.tbEinfuehrungLizenz.Size = new Size(580, 90);
            this.tbEinfuehrungLizenz.TabIndex = 0;
            this.tbEinfuehrungLizenz.TabStop = false;
            this.tbEinfuehrungLizenz.Text = resources.GetString("tbEinfuehrungLizenz.Text");
            // 
            // customGUIScaling1
            // 
            this.customGUIScaling1.CustomDpiX = 96F;
            this.customGUIScaling1.CustomDpiY = 96F;
            this.customGUIScaling1.Owner = this;
            // 
            // RefreshLicenseDataStage1Control
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(this.tbEinfuehrungLizenz);
            this.Controls.Add(this.groupBox1);
            this.Margin = new Padding(12);
            this.Name = "RefreshLicenseDataStage1Control";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((ISupportInitialize)this.customGUIScaling1).EndInit();
            ((ISupportInitialize)this).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
