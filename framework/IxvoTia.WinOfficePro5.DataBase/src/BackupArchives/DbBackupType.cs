using System;
using System.ComponentModel;
using IxvoTia.OfficeKit.Helpers;

namespace IxvoTia.WinOfficePro5.DataBase.BackupArchives
{
    /// <summary>
    /// Wie eine Datenbank gesichert wird; im Sicherungs-Assistenten als Auswahl angeboten (nur die
    /// Werte mit Anzeigetext, vorausgewählt nach DefaultValue).
    /// </summary>
    [Flags]
    public enum DbBackupType
    {
        None = 0,
        /// <summary>Vollsicherung über den SQL Server (BACKUP DATABASE ... COPY_ONLY).</summary>
        [EnumDisplayText("Vollständige Datenbanksicherung")]
        [DefaultValue(true)]
        SqlSrv_FullBackup = 1,
    }
}
