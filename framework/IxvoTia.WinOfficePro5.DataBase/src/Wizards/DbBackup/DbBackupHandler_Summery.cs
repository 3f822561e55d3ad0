/*
 * Stage handler for the summary step, adding nothing to DbBackupStageBase.
 */
using IxvoTia.OfficeKit.Framework.Shared.Wizard;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.DbBackup
{
    [WizardStageName("Zusammenfassung")]
    class DbBackupHandler_Summery : DbBackupStageBase
    {
    }
}
