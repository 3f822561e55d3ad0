namespace IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects
{
    /// <summary>
    /// This interface provides access to set the value of a property
    /// </summary>
    public interface IPropertyAccessSetValue : IPropertyAccess
    {
        /// <summary>
        /// Write-only view of a property value.
        /// </summary>
        object Value { set; }
    }
}
