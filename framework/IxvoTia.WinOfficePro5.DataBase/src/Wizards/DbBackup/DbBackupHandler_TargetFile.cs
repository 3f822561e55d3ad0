/*
 * Stage handler for the target-file step, adding nothing to DbBackupStageBase.
 */
using IxvoTia.OfficeKit.Framework.Shared.Wizard;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.DbBackup
{
    [WizardStageName("Zieldatei auswählen")]
    class DbBackupHandler_TargetFile : DbBackupStageBase
    {
    }
}
