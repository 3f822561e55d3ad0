/*
 * Builds the database backup wizard from four stages that share one session: backup type, clients,
 * target file and summary. The list-taking constructor passes a pre-init action that stores the
 * clients and target in fields. RegisterGUIElements reads the client field and copies it into the
 * session as a read-only list, so that action must run first. When the wizard finishes, the
 * session becomes the public Result.
 */
using IxvoTia.OfficeKit.Framework.Shared.Wizard;
using IxvoTia.WinOfficePro5.DataBase.Facades;
using System;
using System.Collections.Generic;
using System.Linq;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.DbBackup
{
    public class DbBackupWizard : Wizard
    {
        public IDbBackupWizardResult Result { get; internal set; }

        IEnumerable<OFDataBaseInfo> _Mandanten;
        string _TargetDirectory;

        public DbBackupWizard(Action<Wizard> PreInitAction = null)
            : base(new AdministrationWizardBase(), PreInitAction) { }

        /// <summary>
        /// The lambda receives the wizard itself, so it can fill the private fields before the base
        /// constructor's setup continues.
        /// </summary>
        public DbBackupWizard(IEnumerable<OFDataBaseInfo> Mandanten, string Target = null)
            : this(new Action<Wizard>(me =>
            {
                var dbbm = (me as DbBackupWizard);

                dbbm._Mandanten = Mandanten;
                dbbm._TargetDirectory = Target;
            }))
        {
        }

        public override string Name => "Sicherung der Datenbank";

        protected override void RegisterGUIElements()
        {
            // data is the one session object that every appended stage is bound to.
            var data = this.SetInitialGUIElement<DbBackupStage_BackupType, DbBackupHandler_BackupType, DbBackupWizardSession>();

            this.AppendGUIElement<DbBackupStage_Contents, DbBackupHandler_Contents, DbBackupWizardSession>(data);
            this.AppendGUIElement<DbBackupStage_TargetFile, DbBackupHandler_TargetFile, DbBackupWizardSession>(data);
            this.AppendGUIElement<DbBackupStage_Summery, DbBackupHandler_Summery, DbBackupWizardSession>(data);

            // Uses _Mandanten when set; the parameterless constructor leaves it null, which gives an
            // empty list.
            data.AvailableMandants = new System.Collections.ObjectModel.ReadOnlyCollection<OFDataBaseInfo>((_Mandanten ?? Enumerable.Empty<OFDataBaseInfo>()).ToArray());
        }

        protected override void FinalizeImpl(WizardSessionData Session)
        {
            // The as cast gives null when the session is not an IDbBackupWizardResult;
            // DbBackupWizardSession implements that interface.
            this.Result = Session as IDbBackupWizardResult;

            base.FinalizeImpl(Session);
        }
    }
}
