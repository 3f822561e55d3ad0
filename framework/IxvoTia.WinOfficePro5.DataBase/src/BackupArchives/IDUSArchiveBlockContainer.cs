namespace IxvoTia.WinOfficePro5.DataBase.BackupArchives
{
    /// <summary>
    /// Block eines Sicherungsarchivs, dem Einträge (DUSArchiveEntry) gehören.
    /// </summary>
    public interface IDUSArchiveBlockContainer
    {
        /// <summary>Ordner des Blocks im Archiv (klein geschrieben).</summary>
        string Folder { get; }
        /// <summary>Mandant des Blocks, bei der Benutzerdatenbank DUSArchiveBlockBase.UserBlockKey.</summary>
        string MandantName { get; }
    }
}
