/*
 * Defines the wizard that sets up or connects the logon database. RegisterGUIElements creates one
 * FirstStartWizardSession with the welcome page and appends the other pages to that same session;
 * two pages are only registered as optional. The License-taking constructor hands the base a
 * pre-init action that assigns License, which RegisterGUIElements then copies into the session.
 * When the wizard finishes, Result exposes the session through IFirstStartWizardResult.
 */
namespace IxvoTia.WinOfficePro5.DataBase.Wizards.FirstStart
{
    using OfficeKit.Framework.Shared.Wizard;
    using IxvoTia.OfficeKit.Krypton.Toolkit;
    using OfficeKit.Logon;

    public class FirstStartWizard : OfficeKit.Framework.Shared.Wizard.Wizard
    {
        public FirstStartWizard(PluginColorStyle PCS, System.Action<Wizard> PreInitAction = null) : base(new AdministrationWizardBase(PCS), PreInitAction)
        {
        }

        public FirstStartWizard(MainLicense License, PluginColorStyle PCS) : this(PCS, (me) =>
        {
            var fsw = (FirstStartWizard)me;
            fsw.License = License;
        })
        {
        }

        protected override void RegisterGUIElements()
        {
            // The session returned here is the one instance shared by every page registered below.
            var Session = SetInitialGUIElement
                <FirstStartStage1Control_Welcome, FirstStartStage1_Welcome, FirstStartWizardSession>();

            Session.MainLicense = License;
            // Without a license LicenseContext stays unset.
            if (License != null)
                Session.LicenseContext = License.CanGetNewerVersion;

            AppendGUIElement<FirstStartStageControl_RefreshLicense, FirstStartStage_RefreshLicense, FirstStartWizardSession>(Session);
            AppendGUIElement<FirstStartStage2Control_Typ, FirstStartStage2_Typ, FirstStartWizardSession>(Session);
            AppendGUIElement<FirstStartStage3Control_ServerTyp, FirstStartStage3_ServerTyp, FirstStartWizardSession>(Session);
            AppendGUIElement<FirstStartStage5Control_DatenVerzeichnis, FirstStartStage5_DatenVerzeichnis, FirstStartWizardSession>(Session);
            AppendGUIElement<FirstStartStageFinalControl_Zusammenfassung, FirstStartStageFinal_Zusammenfassung, FirstStartWizardSession>(Session);

            // Optional pages are only registered, not appended like the pages above.
            RegisterOptionalGUIElement<FirstStartStage4aControl_Server, FirstStartStage4a_Server, FirstStartWizardSession>(Session);
            RegisterOptionalGUIElement<FirstStartStage4bControl_ConnectionString, FirstStartStage4b_ConnectionString, FirstStartWizardSession>(Session);
        }

        /// <summary>
        /// Stays null until FinalizeImpl runs, and is null as well if the session is not an
        /// IFirstStartWizardResult.
        /// </summary>
        public IFirstStartWizardResult Result { get; private set; }

        public override string Name => "Anmeldedatenbank einrichten/anbinden";

        protected override void FinalizeImpl(WizardSessionData Session)
        {
            base.FinalizeImpl(Session);
            Result = Session as IFirstStartWizardResult;
        }

        public MainLicense License { get; private set; }
    }
}
