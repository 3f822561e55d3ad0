using IxvoTia.WinOfficePro5.DataBase.Facades;

namespace IxvoTia.WinOfficePro5.DataBase.BackupArchives
{
    /// <summary>
    /// Inhalt von benutzer.xml: die gesicherte Benutzerdatenbank mit den Benutzern und
    /// registrierten Mandanten, die sie zum Zeitpunkt der Sicherung enthielt.
    /// </summary>
    public class UserDbInfo : DataBaseBackupTypeInfo
    {
        public UserIdentity[] Benutzer { get; set; }
        public MandantIdentity[] Mandanten { get; set; }
    }
}
