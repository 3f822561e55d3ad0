/*
 * Validates the backup-type stage. A command from the check list named "clbBackupTypes" binds the
 * control to the session first. The handler then sets or clears the wizard's validation error
 * depending on the chosen backup type, and any other command goes to the base handler.
 */
using IxvoTia.OfficeKit.Framework.Shared.Wizard;
using IxvoTia.WinOfficePro5.DataBase.BackupArchives;
using System;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.DbBackup
{
    [WizardStageName("Art des Backups wählen")]
    class DbBackupHandler_BackupType : DbBackupStageBase
    {
        protected override void GUIControl_CommandCalled(IWizardControl sender, string CommandName, EventArgs args)
        {
            if (CommandName == "clbBackupTypes")
            {
                sender.BindToAttachedSession();
                if (mySess(sender.Session).BackupType != DbBackupType.None)
                {
                    // BackupType is None when no box is checked, because BindToSession starts from
                    // None and ORs in only the checked flags; passing null clears an earlier
                    // error.
                    sender.WFOwner.SetValidationError(null);
                }
                else
                {
                    sender.WFOwner.SetValidationError("Bitte wählen Sie zuerst einen Backup-Typ!");
                }
            }
            else
                base.GUIControl_CommandCalled(sender, CommandName, args);
        }
    }
}
