/*
 * A wizard step that shows and changes the directory for the Mandant's files, moving that path
 * between the wizard session and the read-only tbVerzeichnis. Changing the folder passes a warning
 * box, at most once per control instance, and then a folder browser. Every change of the path text
 * runs validation and shows the reset button only for a custom directory. The reset button hands
 * its click to the base command handler and then reloads the page from the session. Messages for
 * the directory go to the bold info box, with the detailed text as its tooltip.
 */
using System;
using System.Windows.Forms;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.MandantNeu
{
    public partial class MandantNeuStage2Control : MandantNeuStageControlBase
    {
        /// <summary>
        /// Set after the first confirmed warning, so later folder-button clicks skip the message
        /// box. Nothing in this control sets it back to false.
        /// </summary>
        private bool WarningShown;

        public MandantNeuStage2Control()
        {
            InitializeComponent();
        }

        protected override void CustomSettings()
        {
            base.CustomSettings();

            Wo5.GUITools.StyleHelper.WizardInfoTextStyle(tbFehlermeldung, this.PCS);
            Wo5.GUITools.StyleHelper.WizardInfoTextStyle(textBox1, this.PCS);
            Wo5.GUITools.StyleHelper.WizardInfoTextStyle(textBox2, this.PCS);

            Wo5.GUITools.StyleHelper.WizardButtonStyle(btnSelectFolder, this.PCS);
            Wo5.GUITools.StyleHelper.WizardButtonStyle(btReset2Standard, this.PCS);
        }

        private void btnSelectFolder_Click(object sender, EventArgs e)
        {
            // Short-circuit: once WarningShown is true, MessageBox.Show is not called at all.
            // Otherwise only OK in the warning lets the user continue.
            if (WarningShown || DialogResult.OK == MessageBox.Show(
                "Sie wollen ein nicht standardmäßiges Verzeichnis wählen.\r\n" +
                "\r\n" +
                "Wenn Sie dieses Verzeichnis wählen, kann Ihnen der Support u.U. bei einigen Fragen nicht weiterhelfen.\r\n" +
                "\r\n" +
                "Sie selbst müssen dem SqlServer-Dienst die Rechte für den Dateizugriff (Vollzugriff) auf das gewählte Verzeichnis ermöglichen.\r\n" +
                "\r\n" +
                "!!Nur dann kann der Mandant eingerichtet werden!!\r\n",
                "Datenverzeichnis des Mandanten",
                MessageBoxButtons.OKCancel,
                MessageBoxIcon.Exclamation))
            {
                WarningShown = true;

                // Only OK or Yes writes the chosen path; every other result leaves tbVerzeichnis
                // as it was. A changed Text raises tbVerzeichnis_TextChanged, which validates
                // again.
                using (var dlg = new FolderBrowserDialog())
                {
                    var dr = dlg.ShowDialog();
                    switch (dr)
                    {
                        case DialogResult.OK:
                        case DialogResult.Yes:
                            tbVerzeichnis.Text = dlg.SelectedPath;
                            break;

                        default:
                        case DialogResult.None:
                        case DialogResult.Cancel:
                        case DialogResult.Abort:
                        case DialogResult.Retry:
                        case DialogResult.Ignore:
                        case DialogResult.No:
                            break;
                    }
                }
            }
        }

        public override void BindToSession(MandantNeuWizardSession Session)
        {
            // Copies the shown path without any check; validation happens in the TextChanged
            // handler instead.
            Session.MandantVerzeichnis = tbVerzeichnis.Text;
        }

        public override void BindFromSession(MandantNeuWizardSession Session)
        {
            // A differing path raises TextChanged here, so validation and the reset-button update
            // run before the notify message below is set.
            tbVerzeichnis.Text = Session.MandantVerzeichnis;

            // Reset Button f. Verzeichnis
            //
            btReset2Standard.Visible = btReset2Standard.Enabled = Session.IsCustomVerzeichnis;

            // Mandantenname geändert?
            //
            if (!Session.MandantenName.Equals(Session.MandantenName_AsUsed))
            {
                SetNotifyMessageFor(tbVerzeichnis,
                    string.Format("Mandantenname hat sich geändert! Bitte Verzeichnisname prüfen!"),
                    string.Format(
                        "Der Mandantenname wurde von {0} auf {1} geändert. " + Environment.NewLine + Environment.NewLine +
                        "Falls der alte Mandantname im Verzeichnisnamen vorkommt, sollten Sie diesen ändern!",
                            Session.MandantenName_AsUsed, Session.MandantenName));
            }
            else
            {
                SetNotifyMessageFor(tbVerzeichnis,
                    string.Format("Ihr Mandantenname lautet {0}", Session.MandantenName),
                    string.Format(
                        "Ihr Mandantenname für Verzeichnisse lautet {0}. " + Environment.NewLine + Environment.NewLine +
                        "Verwenden Sie den Namen im Verzeichnisnamen, um die Mandantendaten besser identifizieren zu können.",
                            Session.MandantenName));
            }
        }

        /// <summary>
        /// Short text goes to tbFehlermeldung and the detail to its tooltip, returning true for
        /// tbVerzeichnis. Any other control is handed to the base handling.
        /// </summary>
        protected override bool SetNotifyMessageFor(Control control, string MessageShort, string MessageDetailed)
        {
            if (control == tbVerzeichnis)
            {
                tbFehlermeldung.Text = MessageShort;
                toolTip.SetToolTip(tbFehlermeldung, MessageDetailed);
                return true;
            }

            return base.SetNotifyMessageFor(control, MessageShort, MessageDetailed);
        }

        public override void Initialize(OfficeKit.Framework.Shared.Wizard.IWizardFrame Owner)
        {
            base.Initialize(Owner);
            // Validates the initial path right away, so the reset button state is set without
            // waiting for a user edit.
            tbVerzeichnis_TextChanged(tbVerzeichnis, EventArgs.Empty);
        }

        private void tbVerzeichnis_TextChanged(object sender, EventArgs e)
        {
            // A null or false result leaves MandantenName_AsUsed unchanged, so BindFromSession
            // keeps warning that the name changed. A true result records the current name as the
            // one the directory was checked against.
            var result = OnValidationRequest(sender, null);

            if (result != null && result.Value)
            {
                Session.MandantenName_AsUsed = Session.MandantenName;
            }

            // Reset Button f. Verzeichnis
            //
            btReset2Standard.Visible = btReset2Standard.Enabled = Session.IsCustomVerzeichnis;
        }

        private void btReset2Standard_Click(object sender, EventArgs e)
        {
            // Disabled before the base call so it can't be clicked again meanwhile.
            // BindFromSession then sets both Visible and Enabled from IsCustomVerzeichnis again.
            btReset2Standard.Enabled = false;
            base.OnCommandCalled(sender, e);
            BindFromSession(this.Session);
        }

    }
}
