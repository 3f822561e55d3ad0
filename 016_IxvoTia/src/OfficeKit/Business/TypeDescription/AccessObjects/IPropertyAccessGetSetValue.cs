namespace IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects
{
    /// <summary>
    /// This interface provides access to get and set the value of a property
    /// </summary>
    public interface IPropertyAccessGetSetValue
    {
        /// <summary>
        /// Read and write value; the type is checked at runtime against PropertyType.
        /// </summary>
        object Value { get; set; }
    }
}
