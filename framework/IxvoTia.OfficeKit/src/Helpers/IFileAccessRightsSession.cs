namespace IxvoTia.OfficeKit.Helpers
{
    /// <summary>
    /// Eine Sitzung, die einer Datei und ihrem Verzeichnis die Zugriffsrechte gibt, sobald es sie gibt
    /// (FileAccessRightsSession).
    /// </summary>
    public interface IFileAccessRightsSession
    {
        string Directory { get; }
        string File { get; }
    }
}
