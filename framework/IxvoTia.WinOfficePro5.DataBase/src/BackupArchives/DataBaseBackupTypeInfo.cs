using IxvoTia.OfficeKit.DataBase.Maintenance;

namespace IxvoTia.WinOfficePro5.DataBase.BackupArchives
{
    /// <summary>
    /// Gemeinsamer Teil der XML-Infos (mandant.xml, benutzer.xml) einer gesicherten Datenbank:
    /// wo sie lag, welche Dateien sie hatte und wie sie gesichert wurde.
    /// </summary>
    public abstract class DataBaseBackupTypeInfo
    {
        public DbBackupType BackupType { get; set; }
        public string Datenbankversion { get; set; }
        public string AnzeigeName { get; set; }
        public string DbName { get; set; }
        public string ServerName { get; set; }
        public MSSqlServer.ServerType SqlServerType { get; set; }
        public string SqlServerVersion { get; set; }
        /// <summary>Verzeichnis der Datenbankdateien; dort wird auch die Sicherungsdatei angelegt.</summary>
        public string DbFilesPath { get; set; }
        public string[] DataBaseFileNames { get; set; }
        /// <summary>Freigabe mit den gemeinsamen Dateien.</summary>
        public string Share { get; set; }
        /// <summary>Name der Sicherungsdatei (.bak) im Block.</summary>
        public string BackupFileName { get; set; }
        /// <summary>Ob der Block auch die Dateien der Freigabe (angehängte Dateien) enthält.</summary>
        public bool MitAngehaengtenDateien { get; set; }
        /// <summary>Die Datenbank-IDs, die die Datenbank bisher hatte, die letzte ist die aktuelle.</summary>
        public byte[][] UniqueDbIdHistory { get; set; }
    }
}
