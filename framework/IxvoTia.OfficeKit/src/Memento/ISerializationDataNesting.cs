using System.Collections.Generic;

namespace IxvoTia.OfficeKit.Memento
{
    /// <summary>
    /// Ein Objekt, das neben seinen selbst serialisierten Daten interne Datensätze (byte[]-Mementos) und
    /// geschachtelte serialisierbare Objekte hat. <see cref="Memento.UpdateInternalData"/> geht damit der Tiefe nach
    /// durch alle Daten, um sie neu zu schreiben.
    /// </summary>
    public interface ISerializationDataNesting
    {
        /// <summary>
        /// Liefert die Accessoren der internen Datensätze (serialisierte Mementos als byte[]).
        /// </summary>
        IEnumerable<Memento.Accessor> GetInternalData();

        /// <summary>
        /// Liefert Zugriffe auf die geschachtelten serialisierbaren Objekte.
        /// </summary>
        IEnumerable<NestedDataGetter> GetNestedData();
    }
}
