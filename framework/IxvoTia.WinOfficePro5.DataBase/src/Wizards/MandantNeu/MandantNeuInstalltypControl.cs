/*
 * Wizard stage where the user picks single-workstation LocalDB or multi-workstation SQL Server for
 * the new company. The detected installation type, or a server already on the session, can lock or
 * force that choice. BindFromSession sets and locks the radio buttons. Initialize then reports a
 * validation error when neither button is checked, or replays the change handler when one is.
 * BindToSession writes nothing, so the choice lives only in the radio buttons' checked state.
 */
using IxvoTia.WinOfficePro5.DataBase.Wizards.FirstStart;
using IxvoTia.Wo5.GUIBase.Helpers;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.Wo5.GUITools;
using IxvoTia.OfficeKit.DataBase.Maintenance;
using IxvoTia.OfficeKit.Framework.Shared.Wizard;
using IxvoTia.OfficeKit.Krypton.Toolkit;

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.MandantNeu
{
    public class MandantNeuInstalltypControl : MandantNeuStageControlBase
    {
        private IContainer components;
        private ToolTip toolTip;
        private OKRichTextBox okRichTextBox1;
        private OKRadioButton rbLocalDb;
        private OKRadioButton rbSqlServer;
        private CustomGUIScaling customGUIScaling1;

        public MandantNeuInstalltypControl()
        {
            InitializeComponent();

        }

        protected override void CustomSettings()
        {
            base.CustomSettings();

            StyleHelper.WizardInfoTextStyle(this.okRichTextBox1, this.PCS);
        }

        #region INameValueGetter
        public override void BindToSession(MandantNeuWizardSession Session)
        {

        }
        #endregion
        #region IStageControl
        public override void BindFromSession(MandantNeuWizardSession Session)
        {
            // A server already fixed on the session wins over detection: both buttons are locked,
            // and the state follows whether that server is a LocalDB instance.
            if (Session.ServerInitiallySet &&
                !string.IsNullOrEmpty(Session.Server2Use))
            {
                this.rbSqlServer.Enabled = false;
                this.rbLocalDb.Enabled = false;
                SetCheckState(MSSqlServer.IsLocalDb(Session.Server2Use));
                return;
            }



            string Server;
            string SqlServer;
            //Terminal server wird erkannt und abhängig vom Installtype auf Cliententsprechend korrigiert!!!
            InstallType it = OfficeKitHelpers.GetInstallTypeOfThisInstance(out Server, out SqlServer);
            // A server found from the installation is adopted only when the session has none yet,
            // and, where this installation type allows creating a company, it is marked as set
            // initially so the first branch handles it on later visits.
            if (string.IsNullOrWhiteSpace(Session.Server2Use) && !string.IsNullOrWhiteSpace(Server))
            {
                Session.Server2Use = Server.Trim();
                if (it == InstallType.LocalMode || it == InstallType.TerminalLocal ||
                    it == InstallType.TerminalClient || it == InstallType.TerminalClientSQLExpress ||
                    it == InstallType.Internal_TerminalClient || it == InstallType.Internal_TerminalClientSQLExpress ||
                    it == InstallType.None)
                {
                    Session.ServerInitiallySet = true;
                }
            }
            switch (it)
            {
                // Client installs leave both buttons unchecked and disabled, so Initialize later
                // reports that no company setup is possible.
                case InstallType.ClientSQLExpress:
                case InstallType.ClientMode:
                    {
                        this.rbSqlServer.Enabled = false;
                        this.rbLocalDb.Enabled = false;


                        this.okRichTextBox1.AppendTextAsRtf(Environment.NewLine + "In einer Client-Installation kann kein Mandant eingerichtet werden!", this.okRichTextBox1.SelectionFont, RtfColor.DarkRed);

                        this.rbLocalDb.Checked = false;
                        this.rbSqlServer.Checked = false;

                        break;
                    }
                // Local and terminal-local installs force LocalDB.
                case InstallType.LocalMode:
                case InstallType.TerminalLocal:
                    {
                        this.rbSqlServer.Enabled = false;
                        this.rbLocalDb.Enabled = false;

                        SetCheckState(true);
                        break;
                    }
                // Terminal clients are forced to the SQL Server option.
                case InstallType.TerminalClient:
                case InstallType.TerminalClientSQLExpress:
                case InstallType.Internal_TerminalClient:
                case InstallType.Internal_TerminalClientSQLExpress:
                    {
                        this.rbSqlServer.Enabled = false;
                        this.rbLocalDb.Enabled = false;

                        SetCheckState(false);
                        break;
                    }
                // With no detected type, both buttons stay enabled and as they were. If neither is
                // checked, Initialize asks the user to choose.
                case InstallType.None:
                    {
                        break;
                    }
                case InstallType.TerminalLocalAndRemote:
                case InstallType.RemoteMode:
                // Remote installs and any type not listed above are treated like client installs:
                // both options are locked and cleared with a warning.
                default:
                    {
                        this.rbSqlServer.Enabled = false;
                        this.rbLocalDb.Enabled = false;


                        this.okRichTextBox1.AppendTextAsRtf(Environment.NewLine + "Cloud-Installationen werden noch nicht unterstützt!", this.okRichTextBox1.SelectionFont, RtfColor.DarkRed);

                        this.rbLocalDb.Checked = false;
                        this.rbSqlServer.Checked = false;

                        break;
                    }
            }
        }

        /// <summary>
        /// Only one button is set here. Setting Checked to a new value raises CheckedChanged, which
        /// reaches rb_CheckedChanged.
        /// </summary>
        private void SetCheckState(bool UseLocalDB)
        {
            if (UseLocalDB) { this.rbLocalDb.Checked = true; }
            else { this.rbSqlServer.Checked = true; }
        }


        /// <summary>
        /// Disabled, unchecked buttons mean detection ruled setup out, while enabled ones mean the
        /// user has yet to choose. This picks which error text to show.
        /// </summary>
        public override void Initialize(IWizardFrame Owner)
        {
            //initial
            base.Initialize(Owner);

            if (!this.rbLocalDb.Checked && !this.rbSqlServer.Checked)
            {
                if (this.rbLocalDb.Enabled)
                {
                    this.WFOwner.SetValidationError("Erst Installationsart wählen!");
                }
                else
                {
                    this.WFOwner.SetValidationError("Keine Mandanteneinrichtung möglich!");
                }
                return;
            }

            //set others
            this.rb_CheckedChanged((this.rbLocalDb.Checked) ? (object)this.rbLocalDb : (object)this.rbSqlServer, EventArgs.Empty);
        }
        #endregion

        protected override bool SetNotifyMessageFor(Control control, string MessageShort, string MessageDetailed)
        {
            return base.SetNotifyMessageFor(control, MessageShort, MessageDetailed);
        }

        private void rb_CheckedChanged(object sender, EventArgs e)
        {
            if (this.WFOwner == null) { return; }//Important for design surface have null owner

            base.OnCommandCalled(sender, e);

            // An uncheck event with neither button checked leaves any earlier validation error in
            // place.
            if (this.rbLocalDb.Checked || this.rbSqlServer.Checked)
            {
                this.WFOwner.SetValidationError(null);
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
        /// Builds the layout; both radio buttons are wired to the same rb_CheckedChanged handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.toolTip = new ToolTip(this.components);
            this.okRichTextBox1 = new OKRichTextBox();
            this.rbLocalDb = new OKRadioButton();
            this.rbSqlServer = new OKRadioButton();
            this.customGUIScaling1 = new CustomGUIScaling(this.components);
            ((ISupportInitialize)(this.customGUIScaling1)).BeginInit();
            ((ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // okRichTextBox1
            // 
            this.okRichTextBox1.Font = new Font("Segoe UI", 9F);
            this.okRichTextBox1.ForeColor = Color.Black;
            this.okRichTextBox1.Location = new Point(19, 22);
            this.okRichTextBox1.Margin = new Padding(6);
            this.okRichTextBox1.Name = "okRichTextBox1";
            this.okRichTextBox1.ReadOnly = true;
            this.okRichTextBox1.ScrollBars = RichTextBoxScrollBars.Both;
            this.okRichTextBox1.Size = new Size(540, 76);
            this.okRichTextBox1.StateCommon.Back.Color1 = SystemColors.Control;
            this.okRichTextBox1.StateCommon.Border.Draw = InheritBool.False;
            this.okRichTextBox1.StateCommon.Border.DrawBorders = PaletteDrawBorders.All;
            this.okRichTextBox1.StateCommon.Content.Color1 = Color.Black;
            this.okRichTextBox1.StateCommon.Content.Font = new Font("Segoe UI", 9F);
            this.okRichTextBox1.TabIndex = 0;
            this.okRichTextBox1.TabStop = false;
            this.okRichTextBox1.Text = "Ihre Einrichtung nutzt aktuell den";
            // 
            // rbLocalDb
            // 
            this.rbLocalDb.AutoSize = false;
            this.rbLocalDb.Location = new Point(83, 136);
            this.rbLocalDb.Margin = new Padding(6);
            this.rbLocalDb.Name = "rbLocalDb";
            this.rbLocalDb.Size = new Size(332, 47);
            this.rbLocalDb.TabIndex = 1;
            this.rbLocalDb.Values.Text = "Einzelplatz - Betrieb:\r\nDaten werden in einer 'Local DB - Datenbank verwaltet.\r\n";
            this.rbLocalDb.CheckedChanged += new EventHandler(this.rb_CheckedChanged);
            // 
            // rbSqlServer
            // 
            this.rbSqlServer.Location = new Point(83, 216);
            this.rbSqlServer.Margin = new Padding(6);
            this.rbSqlServer.Name = "rbSqlServer";
            this.rbSqlServer.Size = new Size(330, 36);
            this.rbSqlServer.TabIndex = 2;
            this.rbSqlServer.Values.Text = "Mehrplatz - Betrieb:\r\nDaten werden in einer 'SqlServer - Datenbank' verwaltet.\r\n";
            this.rbSqlServer.CheckedChanged += new EventHandler(this.rb_CheckedChanged);
            // 
            // customGUIScaling1
            // 
            this.customGUIScaling1.CustomDpiX = 96F;
            this.customGUIScaling1.CustomDpiY = 96F;
            this.customGUIScaling1.Owner = this;
            // 
            // MandantNeuInstalltypControl
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(this.rbSqlServer);
            this.Controls.Add(this.rbLocalDb);
            this.Controls.Add(this.okRichTextBox1);
            this.Margin = new Padding(12);
            this.Name = "MandantNeuInstalltypControl";
            ((ISupportInitialize)(this.customGUIScaling1)).EndInit();
            ((ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
