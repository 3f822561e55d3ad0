/*
 * Provides an empty base control for backup wizard steps, bound to DbBackupWizardSession.
 */
namespace IxvoTia.WinOfficePro5.DataBase.Wizards.DbBackup
{
	using IxvoTia.Wo5.GUIBase;
	using IxvoTia.Wo5.GUIBase.Wizard;

	public partial class DbBackupStageControlBase : WizardControl<DbBackupWizardSession>
	{
		public DbBackupStageControlBase()
		{
			//
			// Required for designer support
			//
			InitializeComponent();
		}
	}
}
