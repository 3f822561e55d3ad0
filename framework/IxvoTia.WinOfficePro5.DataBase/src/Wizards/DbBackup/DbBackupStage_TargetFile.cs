/*
 * Target-file stage control holding only its designer layout.
 */
namespace IxvoTia.WinOfficePro5.DataBase.Wizards.DbBackup
{
    public partial class DbBackupStage_TargetFile : DbBackupStageControlBase
    {
        public DbBackupStage_TargetFile()
        {
            InitializeComponent();
        }
    }
}
