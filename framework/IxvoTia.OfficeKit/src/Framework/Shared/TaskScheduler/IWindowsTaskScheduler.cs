/*
 * Declares a disposable kit service that lists, creates, changes and deletes named scheduled
 * tasks, each described by an Entry. The listing returns name–Entry pairs and optionally takes a
 * path, and TriggerType enumerates the schedule kinds.
 */
using System;
using System.Collections.Generic;

using IxvoTia.OfficeKit.Plugin;

namespace IxvoTia.OfficeKit.Framework.Shared.TaskScheduler
{
    public enum TriggerType
    {
        None = 0,
        Daily = 1,
        Weekly = 2,
        Monthly = 3,
        Once = 4,

    }

    public interface IWindowsTaskScheduler : IKitServiceService, IDisposable
    {
        IEnumerable<Tuple<string, Entry>> GetTaskListing(string Path = null);
        bool CreateTask(string Name, Entry TaskInfo);
        bool ChangeTask(string Name, Entry TaskInfo);
        bool DeleteTask(string Name);
    }
}
