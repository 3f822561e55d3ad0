namespace IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects
{
    public interface ISuspendEvent
    {
        /// <summary>
        /// Determines whether an operation should avoid recursion when already in progress (e.g., to prevent infinite loops or handle circular dependencies).
        /// </summary>
        bool SuspendRecursivCalls { get; set; }

        /// <summary>
        /// Manually suspends the operation, allowing the user to control when it should be paused and resumed.
        /// </summary>
        bool ManualSuspend { get; set; }
    }
}
