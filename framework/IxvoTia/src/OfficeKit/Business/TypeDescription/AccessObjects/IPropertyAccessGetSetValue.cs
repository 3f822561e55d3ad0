namespace IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects
{
    /// <summary>
    /// This interface provides access to get and set the value of a property; it is both the
    /// read and the write view.
    /// </summary>
    public interface IPropertyAccessGetSetValue : IPropertyAccessGetValue, IPropertyAccessSetValue
    {
        /// <summary>
        /// Read and write value; the type is checked at runtime against PropertyType.
        /// </summary>
        new object Value { get; set; }
    }
}
