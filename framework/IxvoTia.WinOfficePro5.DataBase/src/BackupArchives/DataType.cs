namespace IxvoTia.WinOfficePro5.DataBase.BackupArchives
{
    /// <summary>
    /// Art des gesicherten Blocks in backup.xml.
    /// </summary>
    public enum DataType
    {
        Unknown = 0,
        MandantenDb = 1,
        MandantDB = MandantenDb,
        UserDb = 2,
        UserDB = UserDb,
    }
}
