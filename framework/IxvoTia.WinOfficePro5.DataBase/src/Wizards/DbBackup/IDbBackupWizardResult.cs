using System;
using System.Collections.ObjectModel;
using IxvoTia.WinOfficePro5.DataBase.BackupArchives;
using IxvoTia.WinOfficePro5.DataBase.Facades;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.DbBackup
{
    /// <summary>
    /// Ergebnis des Sicherungs-Assistenten: was wohin und wie gesichert werden soll.
    /// </summary>
    public interface IDbBackupWizardResult
    {
        ReadOnlyCollection<Tuple<OFDataBaseInfo, string, DbBackupType>> DbsForBackup { get; }
        string TargetPath { get; }
        DbBackupType BackupType { get; }
    }
}
