/*
 * Lets the user see and, if needed, change the directory for the tenant's files during first-start
 * setup. BindFromSession fills the read-only text box from the session, and when the session marks
 * the directory as a share it locks the box and the button and shows a notice. Every change of the
 * text, including a forced one at initialization, disables the folder button and asks the base for
 * validation; the validation callback re-enables the button and normally moves the wizard on.
 * BindToSession copies the text back into MandantVerzeichnis.
 */
using IxvoTia.OfficeKit.Framework.Shared.Wizard;
using IxvoTia.Wo5.GUITools;
using System;
using System.Windows.Forms;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.FirstStart
{
    public partial class FirstStartStage5Control_DatenVerzeichnis : FirstStartStageControlBase
    {
        public FirstStartStage5Control_DatenVerzeichnis()
        {
            InitializeComponent();
        }

        protected override void CustomSettings()
        {
            base.CustomSettings();
            StyleHelper.WizardInfoTextStyle(rtbInfo, PCS, false);
            StyleHelper.WizardInfoTextStyle(textBox2, PCS);
            StyleHelper.WizardInfoTextStyle(tbFehlermeldung, PCS);
            StyleHelper.ActiveStyle(tbVerzeichnis, PCS);
            StyleHelper.WizardButtonStyle(btnSelectFolder, PCS);
        }

        /// <summary>
        /// Stays false until the user confirms the warning once; it is never reset, so later clicks
        /// on this control instance open the folder dialog directly, while a cancelled warning
        /// keeps it false.
        /// </summary>
        private bool WarningShown;

        private void btnSelectFolder_Click(object sender, EventArgs e)
        {
            // Short-circuit: once WarningShown is true the message box is not shown again.
            if ( WarningShown
                || (DialogResult.OK == MessageBox.Show("Wenn Sie dieses Verzeichnis ändern, kann Ihnen der Support u.U. bei einigen Fragen nicht weiterhelfen.",
                                                    "Datenverzeichnis des Mandanten", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) )
                )
            {
                WarningShown = true;

                using (var dlg = new FolderBrowserDialog())
                {
                    // Opens the dialog at the current directory so the user starts from the
                    // existing choice.
                    dlg.SelectedPath = tbVerzeichnis.Text;
                    switch (dlg.ShowDialog())
                    {
                        case DialogResult.OK:
                        case DialogResult.Yes:
                            // OK and Yes both accept the path; any other result leaves the text
                            // untouched. Setting the text raises TextChanged, which starts a new
                            // validation.
                            tbVerzeichnis.Text = dlg.SelectedPath;
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        public override void BindToSession(FirstStartWizardSession Session)
        {
            Session.MandantVerzeichnis = tbVerzeichnis.Text;
        }

        public override void BindFromSession(FirstStartWizardSession Session)
        {
            tbVerzeichnis.Text = Session.MandantVerzeichnis;
            // For a share the directory comes from the database and can't be edited here, so both
            // controls are disabled and the explanation goes into tbFehlermeldung through the
            // override below.
            if (Session.MandantVerzeichnisIsShare)
            {
                tbVerzeichnis.Enabled
                    = btnSelectFolder.Enabled
                    = false;

                SetNotifyMessageFor(tbVerzeichnis,
                    "Verzeichnis für mandantenübergreifende Daten, wie in DatenBank hinterlegt.",
                    "Das Verzeichnis für mandantenübergreifende Daten wird nur zu Ihrer Information angezeigt. Es kann hier nicht geändert werden. Änderungen sind nur auf dem Server möglich.");
            }
        }

        /// <summary>
        /// Messages for tbVerzeichnis go to the short text in tbFehlermeldung, with the long text
        /// as its tooltip, and true is returned; all other controls fall through to the base.
        /// </summary>
        protected override bool SetNotifyMessageFor(Control control, string MessageShort, string MessageDetailed)
        {
            if (ReferenceEquals(control, tbVerzeichnis))
            {
                tbFehlermeldung.Text = MessageShort;
                toolTip.SetToolTip(tbFehlermeldung, MessageDetailed);
                return true;
            }
            else
                return base.SetNotifyMessageFor(control, MessageShort, MessageDetailed);
        }

        public override void Initialize(IWizardFrame Owner)
        {
            base.Initialize(Owner);
            // The handler returns early while WFOwner is null, so it is called here once, after
            // base initialization, to validate the initial directory.
            tbVerzeichnis_TextChanged(tbVerzeichnis, EventArgs.Empty);
        }

        private void tbVerzeichnis_TextChanged(object sender, EventArgs e)
        {
            // Skips validation when Session.QII is set.
            if (WFOwner == null || Session.QII != null) return;
            // Disabled until ValidationRequestFinished runs, so the dialog can't be opened while a
            // validation is pending.
            btnSelectFolder.Enabled = false;
            OnValidationRequest(sender, null, false, ValidationRequestFinished);
        }

        private void ValidationRequestFinished(ValidationEventArgs args)
        {
            btnSelectFolder.Enabled = true;
            // Holding Alt when validation finishes keeps the wizard on this page instead of
            // advancing.
            if (!ModifierKeys.HasFlag(Keys.Alt))
                InvokeRequestNextStep();
        }
    }
}
