/*
 * Wizard stage for choosing the setup type. It leaves validation entirely to the base stage. When
 * a setup type is picked from the enum list, it shows that type's display text and description as
 * a message.
 */
using IxvoTia.OfficeKit.Framework.Shared.Wizard;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.Wo5.GUIBase.Wizard;
using System;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.FirstStart
{
    [WizardStageName("Einrichtungstyp wählen")]
    class FirstStartStage2_Typ : FirstStartStageBase
    {
        protected override void Validate(IWizardControl sender, string ValdidationKey, ValidationEventArgs args)
        {
            base.Validate(sender, ValdidationKey, args);
        }
        protected override void GUIControl_CommandCalled(IWizardControl sender, string CommandName, EventArgs args)
        {
            // Only a selection change with a chosen setup type clears the validation error; every
            // other command goes to the base handling.
            switch(args) 
            {
                // A change event whose Enum is null matches no case here, so it never clears the
                // validation error.
                case SelectedEnumITemChanged<EnumProperties<FirstStartType>> changed when changed.Enum != null:
                    sender.NotifyMessage(changed.Enum.Display, changed.Enum.Description, CommandName);
                    sender.WFOwner.SetValidationError(null);
                    break;
                default:
                    base.GUIControl_CommandCalled(sender, CommandName, args);
                    break;
            }
        }
    }
}
