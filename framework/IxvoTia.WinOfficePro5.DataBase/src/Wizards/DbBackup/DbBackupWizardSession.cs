/*
 * Holds the backup wizard's state shared by all stages: the chosen type flags, the databases to
 * back up with a string and a type each, the target path and the available clients. Through
 * IDbBackupWizardResult it exposes read-only views of these values.
 */
using IxvoTia.OfficeKit.Framework.Shared.Wizard;
using IxvoTia.WinOfficePro5.DataBase.BackupArchives;
using IxvoTia.WinOfficePro5.DataBase.Facades;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.DbBackup
{
    public class DbBackupWizardSession : WizardSessionData, IDbBackupWizardResult
    {
        public DbBackupWizardSession()
            : this(null)
        { }

        public DbBackupWizardSession(DbBackupWizardSession InitData)
            : base(InitData)
        {
        }

        /// <summary>
        /// (OF Backup XML File ID)
        /// </summary>
        public List<Tuple<OFDataBaseInfo,String,DbBackupType>> Dbs4Backup { get; set; }
        /// <summary>
        /// Each access wraps the live list in a new ReadOnlyCollection, so later list changes show
        /// through; a null Dbs4Backup makes the constructor throw ArgumentNullException.
        /// </summary>
        public ReadOnlyCollection<Tuple<OFDataBaseInfo, String, DbBackupType>> DbsForBackup => new ReadOnlyCollection<Tuple<OFDataBaseInfo, string, DbBackupType>>(Dbs4Backup);

        public String targetPath { get; set; }
        public String TargetPath => this.targetPath;

        public DbBackupType BackupType { get; internal set; }
        public ReadOnlyCollection<OFDataBaseInfo> AvailableMandants { get; internal set; }      
    }
}
