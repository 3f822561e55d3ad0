/*
 * Shows a wizard step for choosing between single-workstation storage in a LocalDB database and
 * multi-workstation storage in a SQL Server database. BindFromSession preselects a button from the
 * session and may lock both. Initialize, given the owner frame, then checks the resulting state.
 * It reports a validation error when nothing is checked, and otherwise replays the shared check
 * handler. BindToSession only marks the step as visited in the session, and that flag decides
 * whether a fully locked step is skipped.
 */
using IxvoTia.OfficeKit.Framework.Shared.Wizard;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.Wo5.GUIBase.Helpers;
using IxvoTia.Wo5.GUITools;
using System;
using System.Windows.Forms;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.FirstStart
{
    public partial class FirstStartStage3Control_ServerTyp : FirstStartStageControlBase
    {
        #region Konstruktoren und Destruktoren

        public FirstStartStage3Control_ServerTyp()
        {
            InitializeComponent();
        }
        #endregion

        #region Methoden für Steuerelemente

        protected override void CustomSettings()
        {
            base.CustomSettings();

            StyleHelper.WizardInfoTextStyle(okRichTextBox1, PCS, false);
        }

        #endregion

        #region Methoden

        public override void BindToSession(FirstStartWizardSession Session)
        {
            // Setting this flag stops Initialize from requesting the next step automatically when
            // the step is shown again.
            Session.ServerTypeSelectionVisited = true;
        }

        public override void BindFromSession(FirstStartWizardSession Session)
        {
            // A server already fixed in the session overrides the install-type rules and locks the
            // choice.
            if (Session.ServerInitiallySet && !string.IsNullOrEmpty(Session.Server2Use))
            {
                rbSqlServer.Enabled = false;
                rbLocalDb.Enabled = false;
                // Portable_X86 selects LocalDB even when the server name is not recognised as
                // LocalDB by IsLocalDb.
                SetCheckState(Session.InstallType == InstallType.Portable_X86 || IxvoTia.OfficeKit.DataBase.Maintenance.MSSqlServer.IsLocalDb(Session.Server2Use));

                return;
            }

            // Install types not listed here leave both buttons enabled and unchecked, so the user
            // has to choose.
            switch (Session.InstallType)
            {
                case InstallType.Core_MasterClient:
                case InstallType.Core_TrialClient:
                case InstallType.Core_LicenceClient:
                    rbSqlServer.Enabled = false;
                    rbLocalDb.Enabled = false;
                    SetCheckState(false);
                    break;

                // These types can only use LocalDB, so it is checked and locked.
                case InstallType.Core_TrialLocalDb:
                case InstallType.Portable_X86:
                    rbSqlServer.Enabled = false;
                    rbLocalDb.Enabled = false;
                    SetCheckState(true);
                    break;

                case InstallType.Tools:
                case InstallType.Tools_Offline:
                case InstallType.Tools4ConfigurationProcessing:
                case InstallType.Tools4ConfigurationProcessingOffline:
                case InstallType.Tools_AutoUpdate:
                case InstallType.Tools_AutoUpdateOffline:
                    rbSqlServer.Enabled = false;
                    rbLocalDb.Enabled = false;
                    SetCheckState(false);
                    break;
            }
        }

        private void SetCheckState(bool UseLocalDB)
        {
            // Checking one button of the group unchecks the other, and both raise
            // rb_CheckedChanged.
            if (UseLocalDB)
                rbLocalDb.Checked = true;
            else
                rbSqlServer.Checked = true;
        }

        public override void Initialize(IWizardFrame Owner)
        {
            base.Initialize(Owner);

            // The early returns keep the automatic advance below from running while no choice
            // exists.
            if (!rbLocalDb.Checked && !rbSqlServer.Checked)
            {
                if (rbLocalDb.Enabled)
                {
                    WFOwner.SetValidationError("Erst Installationsart wählen!");
                    return;
                }
                else
                {
                    WFOwner.SetValidationError("Keine Mandanteneinrichtung möglich!");
                    return;
                }
            }
            else
                rb_CheckedChanged(rbLocalDb.Checked ? rbLocalDb : rbSqlServer, EventArgs.Empty);

            // When both buttons are locked and the step has not been visited yet, the wizard is
            // asked to move on.
            if (!rbLocalDb.Enabled && !rbSqlServer.Enabled)
            {
                if (!Session.ServerTypeSelectionVisited)
                {
                    WFOwner.RequestNextStep(false);
                }
            }
        }

        protected override bool SetNotifyMessageFor(Control control, string MessageShort, string MessageDetailed)
        {
            return base.SetNotifyMessageFor(control, MessageShort, MessageDetailed);
        }

        #endregion
        #region Desingerbasierte Methoden

        private void rb_CheckedChanged(object sender, EventArgs e)
        {
            // Checking a button in BindFromSession can happen before an owner frame exists, so
            // nothing is reported then.
            if (WFOwner == null)
                return;

            OnCommandCalled(sender, e);

            // The error is cleared only if one button remains checked after the change.
            if (rbLocalDb.Checked || rbSqlServer.Checked)
                WFOwner.SetValidationError(null);
        }

        #endregion
    }
}
