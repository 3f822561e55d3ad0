namespace IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects
{
    /// <summary>
    /// Base interface of all access objects
    /// </summary>
    public interface IAccess
    {
        /// <summary>
        /// Name identifying this access object within its collection.
        /// </summary>
        string Name { get; }
    }
}
