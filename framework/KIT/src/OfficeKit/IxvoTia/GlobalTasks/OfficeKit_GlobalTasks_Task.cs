/*
 * Base for these tasks; its static constructor runs AssemblyInfo.CacheCallingAssembly once, before
 * any derived task is first used.
 */
using IxvoTia.OfficeKit.Business.Logic;
using IxvoTia.OfficeKit.RemoteLoader;

namespace OfficeKit.IxvoTia.GlobalTasks
{
    public abstract class OfficeKit_GlobalTasks_Task : Task
    {
        static OfficeKit_GlobalTasks_Task()
        {
            AssemblyInfo.CacheCallingAssembly();
        }

        protected OfficeKit_GlobalTasks_Task()
        { }
    }
}
