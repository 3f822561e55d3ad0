namespace IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects
{
    /// <summary>
    /// Indicates the providing of Events throu a IEventAccessCollection
    /// </summary>
    public interface IEventAccessProvider
    {
        /// <summary>
        /// Events offered by this object for tasks to subscribe to.
        /// </summary>
        IEventAccessCollection Events { get; }
    }
}
