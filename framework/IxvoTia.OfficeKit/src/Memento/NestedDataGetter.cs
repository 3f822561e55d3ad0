namespace IxvoTia.OfficeKit.Memento
{
    /// <summary>
    /// Zugriff auf ein geschachteltes Objekt (siehe <see cref="ISerializationDataNesting.GetNestedData"/>); ist das
    /// Ergebnis selbst ein <see cref="ISerializationDataNesting"/>, geht <see cref="Memento.UpdateInternalData"/> hinein.
    /// </summary>
    public delegate object NestedDataGetter();
}
