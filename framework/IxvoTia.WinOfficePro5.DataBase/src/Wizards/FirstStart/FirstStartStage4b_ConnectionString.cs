/*
 * Stage for connecting an empty database through a connection string; validation and commands pass
 * straight to FirstStartStageBase.
 */
using IxvoTia.OfficeKit.Framework.Shared.Wizard;
using System;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.FirstStart
{
    /// <summary>
    /// The server-type stage inserts it for the filling and cloud-attach first-start types.
    /// </summary>
    [WizardStageName("Verbindung leerer Datenbank herstellen")]
    class FirstStartStage4b_ConnectionString : FirstStartStageBase
    {
        protected override void Validate(IWizardControl sender, string ValdidationKey, ValidationEventArgs args)
        {
            base.Validate(sender, ValdidationKey, args);
        }
        protected override void GUIControl_CommandCalled(IWizardControl sender, string CommandName, EventArgs args)
        {
            base.GUIControl_CommandCalled(sender, CommandName, args);
        }
    }
}
