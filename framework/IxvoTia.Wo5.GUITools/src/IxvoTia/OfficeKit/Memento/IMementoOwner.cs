namespace IxvoTia.OfficeKit.Memento
{
    /// <summary>
    /// Objekt, dessen Zustand als IMemento abgegriffen und wieder gesetzt werden kann
    /// (Grid-Layouts, Suchkonfigurationen, Fensteraufteilungen ...).
    /// </summary>
    public interface IMementoOwner
    {
        /// <summary>
        /// Liefert den aktuellen Zustand.
        /// </summary>
        IMemento GetState();

        /// <summary>
        /// Übernimmt einen Zustand; false, wenn das Memento nicht zu diesem Besitzer passt.
        /// </summary>
        bool SetState(IMemento State);

        /// <summary>
        /// Schreibt den aktuellen Zustand in eine Datei.
        /// </summary>
        void SerializeState(string Path);

        /// <summary>
        /// Liest einen Zustand aus einer Datei und übernimmt ihn.
        /// </summary>
        bool DeserializeState(string Path);
    }
}
