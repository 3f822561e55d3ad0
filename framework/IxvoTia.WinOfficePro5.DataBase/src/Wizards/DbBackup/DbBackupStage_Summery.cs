/*
 * Summary-stage control with only its designer layout and the inherited binding.
 */
using IxvoTia.WinOfficePro5.DataBase.Facades;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.DbBackup
{
    public partial class DbBackupStage_Summery : DbBackupStageControlBase
    {
        public DbBackupStage_Summery()
        {
            InitializeComponent();
        }
    }
}
