namespace IxvoTia.OfficeKit.Memento
{
    /// <summary>
    /// Ein Memento, aus dem sich eine neue Instanz seines Besitzers erzeugen lässt.
    /// </summary>
    public interface IMementoInstanceFactory
    {
        /// <summary>Die neue Instanz mit dem Zustand dieses Mementos; null, wenn das nicht gelingt.</summary>
        object CreateInstance();
    }
}
