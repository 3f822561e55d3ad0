namespace IxvoTia.WinOfficePro5.DataBase.BackupArchives
{
    /// <summary>
    /// Inhalt von mandant.xml: die gesicherte Datenbank eines Mandanten.
    /// </summary>
    public class MandantInfo : DataBaseBackupTypeInfo
    {
        /// <summary>Interner Name des Mandanten, Schlüssel des Blocks im Archiv.</summary>
        public string MandantenName { get; set; }
    }
}
