namespace IxvoTia.OfficeKit.Business.Logic
{
    /// <summary>
    /// A task of a task list: it runs (IRunningTask), describes itself (ITaskInfo) and is wired
    /// to its parameters and successors (ITaskConfig). TaskList registers every type implementing it.
    /// </summary>
    public interface ITask : IRunningTask, ITaskInfo, ITaskConfig
    {
    }
}
