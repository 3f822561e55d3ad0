/*
 * Shared base for the delete wizard's stage handlers; it types each stage to
 * MandantLoeschenWizardSession, so every stage reads and writes the one session object the wizard
 * passes along.
 */
#region Using Directives

using IxvoTia.OfficeKit.Framework.Shared.Wizard;

using System;

#endregion

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.MandantLoeschen
{
    /// <summary>
    /// Each Stage has its own Instance
    /// </summary>
    internal class MandantLoeschenStageBase
        : WizardStageHandlerSimple<MandantLoeschenWizardSession>
    {
        protected override void GUIControl_CommandCalled(IWizardControl sender, string CommandName, EventArgs args)
        {
        }
    }
}
