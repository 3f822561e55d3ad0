/*
 * Stage handler for the client-selection step, with no behaviour beyond DbBackupStageBase.
 */
using IxvoTia.OfficeKit.Framework.Shared.Wizard;
using IxvoTia.WinOfficePro5.DataBase.Facades;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.DbBackup
{
    [WizardStageName("Mandanten auswählen")]
    class DbBackupHandler_Contents : DbBackupStageBase
    {
    }
}
