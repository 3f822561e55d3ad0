namespace IxvoTia.OfficeKit.Memento
{
    /// <summary>
    /// Gespeicherter Zustand eines IMementoOwner. Die abstrakte Klasse Memento setzt es um;
    /// gelesen wird ein Memento über Memento.Deserializer.
    /// </summary>
    public interface IMemento : ISerializationDataNesting
    {
        /// <summary>
        /// Schreibt den Zustand in eine Datei.
        /// </summary>
        void SerializeToDisk(string Path);

        /// <summary>
        /// Gibt den Zustand als Byte-Puffer zurück (z.B. für Konfigurationen in der Datenbank).
        /// </summary>
        byte[] SerializeToBuffer();
    }
}
