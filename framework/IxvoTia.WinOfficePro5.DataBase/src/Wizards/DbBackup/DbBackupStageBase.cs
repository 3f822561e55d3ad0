/*
 * Common base of the backup stage handlers, typed to DbBackupWizardSession; its empty command
 * handler ignores every command not handled by a subclass.
 */
using IxvoTia.OfficeKit.Framework.Shared.Wizard;
using System;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.DbBackup
{
    class DbBackupStageBase : WizardStageHandlerSimple<DbBackupWizardSession>
    {
        protected override void GUIControl_CommandCalled(IWizardControl sender, string CommandName, EventArgs args)
        {
        }
    }
}
