namespace IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects
{
    /// <summary>
    /// This interface provides access to get the value of a property
    /// </summary>
    public interface IPropertyAccessGetValue : IPropertyAccess
    {
        /// <summary>
        /// Read-only view of a property value.
        /// </summary>
        object Value { get; }
    }
}
