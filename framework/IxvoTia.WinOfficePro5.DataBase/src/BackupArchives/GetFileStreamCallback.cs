using System.IO;

namespace IxvoTia.WinOfficePro5.DataBase.BackupArchives
{
    /// <summary>
    /// Öffnet die Datei mit dem im Block relativen Pfad zum Lesen, wenn das Archiv geschrieben
    /// wird.
    /// </summary>
    public delegate Stream GetFileStreamCallback(string RelativePath);
}
