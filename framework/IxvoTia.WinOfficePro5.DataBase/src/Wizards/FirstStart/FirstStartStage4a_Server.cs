/*
 * Stage for choosing the SQL Server instance; both overrides only hand validation and commands to
 * FirstStartStageBase, so all its behavior is the base class's.
 */
using IxvoTia.OfficeKit.DataBase.Maintenance;
using IxvoTia.OfficeKit.Framework.Shared.Wizard;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Krypton.Navigator;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.Wo5.GUIBase.Wizard;
using System;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.FirstStart
{
    /// <summary>
    /// The server-type stage inserts this stage only on its last branch, when the installation ini
    /// does not force an instance.
    /// </summary>
    [WizardStageName("SqlServer Instanz wählen")]
    class FirstStartStage4a_Server : FirstStartStageBase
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
