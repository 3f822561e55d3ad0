using System;
using System.IO;

namespace IxvoTia.OfficeKit.ErrorHandling
{
    /// <summary>
    /// Eine im Logging-Ordner gesicherte Momentaufnahme eines DataSets (*.DSmem), aus der Daten
    /// nach einem Fehler wiederhergestellt werden können. Eine wiederhergestellte Aufnahme trägt
    /// eine Marke (Datei mit der Endung .restored daneben) und wird nicht mehr angeboten.
    /// </summary>
    internal sealed class WiederherstellungsInfo
    {
        private readonly string FileName;

        public WiederherstellungsInfo(string FileName)
        {
            this.FileName = FileName ?? throw new ArgumentNullException(nameof(FileName));
            Erstellt = File.GetLastWriteTime(FileName);
        }

        /// <summary>Zeitpunkt der Aufnahme.</summary>
        public DateTime Erstellt { get; private set; }

        private string MarkerFileName => FileName + ".restored";

        public bool GetWiederhergestellt()
        {
            return File.Exists(MarkerFileName);
        }

        public void AlsWiederhergestelltMarkieren()
        {
            File.WriteAllText(MarkerFileName, DateTime.Now.ToString("O"));
        }

        public byte[] GetBytes()
        {
            return File.ReadAllBytes(FileName);
        }

        public override string ToString()
        {
            return $"{Erstellt:dd.MM.yyyy HH:mm:ss}  {Path.GetFileNameWithoutExtension(FileName)}";
        }
    }
}
