/*
 * Shows each DbBackupType value that carries a display-text attribute as a checkable item, and
 * shows the selected item's description in the info box. BindFromSession sets the checks from the
 * session's flag value, or from each item's default when the session holds None. BindToSession ORs
 * the checked items back into one flag value. Check changes are raised as command calls later
 * through BeginInvoke.
 */
using IxvoTia.OfficeKit.Framework.Shared.Wizard;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.WinOfficePro5.DataBase.BackupArchives;
using System;
using System.Linq;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.DbBackup
{
    public partial class DbBackupStage_BackupType : DbBackupStageControlBase
    {
        EnumProperties<DbBackupType>[] items;

        public DbBackupStage_BackupType()
        {
            InitializeComponent();
            // Values without EnumDisplayTextAttribute are left out; an index in items is the same
            // index that SetItemChecked and GetItemChecked use on the list.
            items = EnumProperties<DbBackupType>.GetAll().Where(a => a.GetAttribute<EnumDisplayTextAttribute>() != null).ToArray();
            this.clbBackupTypes.DataSource = items;
            this.clbBackupTypes.DisplayMember = "Display";

            clbBackupTypes.SelectedIndexChanged += ClbBackupTypes_SelectedIndexChanged;
            // Called once by hand so the info box already holds the description of the initially
            // selected item before any selection change.
            ClbBackupTypes_SelectedIndexChanged(null, null);

            clbBackupTypes.ItemCheck += ClbBackupTypes_ItemCheck;
        }

        private void ClbBackupTypes_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
        {
            // ItemCheck is raised before the new check state is applied, so deferring the command
            // lets the handler read the updated state.
            this.BeginInvoke(new EventHandler(this.OnCommandCalled), sender, e);
        }

        private void ClbBackupTypes_SelectedIndexChanged(object sender, EventArgs e)
        {
            tbInfos.Text = ((EnumProperties<DbBackupType>)clbBackupTypes.SelectedItem).Description;
        }

        public override void BindFromSession(DbBackupWizardSession session)
        {
            base.BindFromSession(session);

            var bt = session.BackupType;
            for (int i = 0; i < items.Length; i++)
            {
                // Example: with flags A|C, items A and C are checked and B is unchecked; with
                // None, each item takes its boolean default.
                if (bt == DbBackupType.None)
                    clbBackupTypes.SetItemChecked(i, (bool)items[i].DefaultValue);
                else if (bt.HasFlag(items[i].Enum))
                    clbBackupTypes.SetItemChecked(i, true);
                else 
                    clbBackupTypes.SetItemChecked(i, false);
            }
        }

        public override void BindToSession(DbBackupWizardSession sessionType)
        {
            var bt = DbBackupType.None;
            for (int i = 0; i < items.Length; i++)
            {
                // Example: with A and C checked, bt goes None, then A, then A|C; with nothing
                // checked it stays None.
                if (clbBackupTypes.GetItemChecked(i)) bt |= (items[i].Enum);
            }

            sessionType.BackupType = bt;

            base.BindToSession(sessionType);
        }
    }
}
