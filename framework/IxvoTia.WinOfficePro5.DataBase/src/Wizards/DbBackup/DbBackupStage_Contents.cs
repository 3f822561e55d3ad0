/*
 * Lists the session's available clients, minus the first, as checkable items. An item is checked
 * when its database already appears as Item1 in Dbs4Backup. BindToSession only defers to the base,
 * so this class does not write check changes back into the session.
 */
using IxvoTia.OfficeKit.Framework.Shared.Wizard;
using IxvoTia.WinOfficePro5.DataBase.Facades;
using System.Linq;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.DbBackup
{
    /// <summary>
    /// Control für Inhalte des Backups
    /// </summary>
    public partial class DbBackupStage_Contents : DbBackupStageControlBase
    {
        OFDataBaseInfo[] items;
        public DbBackupStage_Contents()
        {
            InitializeComponent();
            this.clbMandanten.DisplayMember = "AnzeigeName";
        }

        public override void BindToSession(DbBackupWizardSession sessionType)
        {
            base.BindToSession(sessionType);
        }

        public override void BindFromSession(DbBackupWizardSession session)
        {
            base.BindFromSession(session);

            // With zero or one available client the list ends up empty.
            items = session.AvailableMandants.Skip(1).ToArray(); // Mandanten -1 da erster ins zu sichernden Muster schon enthalten
            this.clbMandanten.DataSource = items;

            for (int i = 0; i < items.Length; i++)
            {
                var dbi = items[i];

                // Matching uses Equals on the tuple's first element, so checks follow the entries
                // already in Dbs4Backup.
                clbMandanten.SetItemChecked(i, session.Dbs4Backup.Any(db4b => db4b.Item1.Equals(dbi)));
            }
        }
    }
}
