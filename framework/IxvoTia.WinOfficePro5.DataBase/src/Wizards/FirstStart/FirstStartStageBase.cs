/*
 * Shared stage handler for the first-start wizard that ignores commands raised by its page
 * controls; the welcome stage adds nothing but its stage name.
 */
using IxvoTia.OfficeKit.Framework.Shared.Wizard;
using System;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.FirstStart
{
    class FirstStartStageBase : WizardStageHandlerSimple<FirstStartWizardSession>
    {
        protected override void GUIControl_CommandCalled(IWizardControl sender, string CommandName, EventArgs args)
        {
            // Do nothing...
        }
    }

    [WizardStageName("Willkommen")]
    class FirstStartStage1_Welcome : FirstStartStageBase
    {
    }
}
