/*
 * Manages scheduled tasks kept in one fixed subfolder of the Windows Task Scheduler root, through
 * the Microsoft.Win32.TaskScheduler wrapper. The constructor creates that folder if it is absent,
 * because every other method looks it up by name without checking. CreateTask and ChangeTask both
 * fill a definition through SetDefinition, which maps an Entry to actions, a single trigger and
 * settings. CreateEntry does the reverse mapping for GetTaskListing. Tasks are matched by exact
 * name within the folder.
 */
using IxvoTia.OfficeKit.Framework.Shared.TaskScheduler;
using IxvoTia.OfficeKit.LifetimeServices;
using IxvoTia.OfficeKit.Plugin;
using Microsoft.Win32.TaskScheduler;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace OF.TaskScheduler
{
    class WindowsTaskScheduler : KITDisposableMarshalByRefObject, IWindowsTaskScheduler, IKitServiceService
    {
        public WindowsTaskScheduler()
        {
            EnsureOfficeFreundFolder();
        }
        void EnsureOfficeFreundFolder()
        {
            if (!TaskService.Instance.RootFolder.SubFolders.Any(a => a.Name == "OfficeFreund"))
                TaskService.Instance.RootFolder.CreateFolder("OfficeFreund");
        }
        /// <summary>
        /// Returns false without registering anything if the name is already taken or the
        /// definition fails to build or validate. It returns true only when registration gives back
        /// a task.
        /// </summary>
        public bool CreateTask(string Name, Entry TaskInfo)
        {
            var folder = TaskService.Instance.GetFolder("OfficeFreund");
            var task = folder.AllTasks.FirstOrDefault(a => a.Name == Name);
            if (task != null)
                return false;

            var td = TaskService.Instance.NewTask();

            if (!SetDefinition(td, TaskInfo))
                return false;
            task = folder.RegisterTaskDefinition(Name, td);

            return task != null;
        }

        /// <summary>
        /// Overwrites the actions and triggers on td, so it serves both a new definition and one
        /// already stored. Returns false for null input or for TriggerType None or unknown values;
        /// otherwise it returns the result of Validate.
        /// </summary>
        private bool SetDefinition(TaskDefinition td, Entry TaskInfo)
        {
            if (td == null)
                return false;
            if (TaskInfo == null)
                return false;
            td.RegistrationInfo.Description = TaskInfo.Description;
            td.RegistrationInfo.Source = "OfficeFreund by Example Software Ltd";

            // Clearing first means an edited task keeps only the actions in TaskInfo. The task can
            // end up with an exec action, a message action, both or neither.
            td.Actions.Clear();
            if (!string.IsNullOrWhiteSpace(TaskInfo.ExecPath))
            {
                var exec = new ExecAction(TaskInfo.ExecPath, TaskInfo.ExecArgs, TaskInfo.ExecDirectory);

                td.Actions.Add(exec);
            }
            if (!string.IsNullOrEmpty(TaskInfo.ActionMessage))
            {
                var MessageAction = new ShowMessageAction(TaskInfo.ActionMessage, TaskInfo.ActionMessageTitle);
                td.Actions.Add(MessageAction);
            }

            Trigger trigger = null;

            switch (TaskInfo.TriggerType)
            {
                case TriggerType.Once:
                    // A one-time task ends at its expiry, or at its first start when it has none, and
                    // is deleted ten days after it has expired; the boundaries set below are skipped for it.
                    trigger = new TimeTrigger(TaskInfo.FirstStart);
                    // MaxValue and MinValue both count as no expiry; for example, Expires =
                    // MinValue with FirstStart at 09:00 gives an end boundary of 09:00.
                    trigger.EndBoundary = TaskInfo.Expires != DateTime.MaxValue && TaskInfo.Expires != DateTime.MinValue ? TaskInfo.Expires : TaskInfo.FirstStart;
                    td.Settings.DeleteExpiredTaskAfter = TimeSpan.FromDays(10);
                    break;
                case TriggerType.Daily:
                    // The interval is at least one day: an Offset of 0 or less runs the task
                    // daily, and an Offset of 3 runs it every third day.
                    trigger = new DailyTrigger((short)Math.Max(1, TaskInfo.Offset));
                    break;
                case TriggerType.Weekly:
                    // Offset is a bit position here, not a flags value.
                    trigger = new WeeklyTrigger(GetDayOfWeekFromOffset(TaskInfo.Offset));
                    break;
                case TriggerType.Monthly:
                    // Fires in every month on the day number given by Offset.
                    var monthsOfTheYear = MonthsOfTheYear.AllMonths;
                    var DaysOfTheMonth = TaskInfo.Offset;
                    trigger = new MonthlyTrigger(DaysOfTheMonth, monthsOfTheYear);
                    break;
                case TriggerType.None:
                default:
                    return false;
            }
            // For repeating triggers, a real Expires date ends the trigger and lets the scheduler
            // delete the task ten days later. A MaxValue or MinValue expiry leaves it open-ended.
            if (TaskInfo.TriggerType != TriggerType.Once)
            {
                if (TaskInfo.Expires != DateTime.MaxValue && TaskInfo.Expires != DateTime.MinValue)
                {
                    trigger.EndBoundary = TaskInfo.Expires;
                    td.Settings.DeleteExpiredTaskAfter = TimeSpan.FromDays(10);
                }
                else
                {
                    trigger.EndBoundary = DateTime.MaxValue;
                }
                if (TaskInfo.FirstStart != DateTime.MinValue)
                {
                    trigger.StartBoundary = TaskInfo.FirstStart;
                }
                else
                {
                    trigger.StartBoundary = DateTime.MinValue;
                }
            }

            // A zero limit is written when none is given, and the same value is applied both to
            // the trigger and, further down, to the task settings.
            if (TaskInfo.TimeLimit != TimeSpan.Zero)
            {
                trigger.ExecutionTimeLimit = TaskInfo.TimeLimit;
            }
            else
            {
                trigger.ExecutionTimeLimit = TimeSpan.Zero;
            }

            // Only one trigger is kept, which matches CreateEntry reading back only the first one.
            td.Triggers.Clear();
            td.Triggers.Add(trigger);

            if (TaskInfo.TimeLimit != TimeSpan.Zero)
            {
                td.Settings.ExecutionTimeLimit = TaskInfo.TimeLimit;
            }
            else
            {
                td.Settings.ExecutionTimeLimit = TimeSpan.Zero;
            }

            // Settings are the same for every task: hidden, overlapping runs allowed in parallel,
            // the machine is woken to run, and a missed start runs as soon as possible.
            td.Settings.Hidden = true;
            td.Settings.MultipleInstances = TaskInstancesPolicy.Parallel;
            td.Settings.WakeToRun = true;

            td.Settings.StartWhenAvailable = true;
            return td.Validate();

        }
        /// <summary>
        /// Reuses the stored definition, so parts SetDefinition does not touch, such as the
        /// principal, are kept. The task is re-registered as an update under that principal's user
        /// id with S4U logon. Returns false if the name is unknown or the new definition is
        /// rejected.
        /// </summary>
        public bool ChangeTask(string Name, Entry TaskInfo)
        {
            var folder = TaskService.Instance.GetFolder("OfficeFreund");
            var task = folder.AllTasks.FirstOrDefault(a => a.Name == Name);
            if (task == null)
                return false;
            var td = task.Definition;

            if (!SetDefinition(td, TaskInfo))
                return false;

            folder.RegisterTaskDefinition(task.Name, td, TaskCreation.Update, td.Principal.UserId, null, TaskLogonType.S4U, null);
            return true;
        }
        /// <summary>
        /// Returning false for an unknown name lets callers tell a no-op from a deletion.
        /// </summary>
        public bool DeleteTask(string Name)
        {
            var folder = TaskService.Instance.GetFolder("OfficeFreund");
            var task = folder.AllTasks.FirstOrDefault(a => a.Name == Name);
            if (task == null)
                return false;
            folder.DeleteTask(Name);
            return true;
        }

        /// <summary>
        /// Treats offset as a bit index into the DaysOfTheWeek flags: 0 gives Sunday, 1 Monday and
        /// 6 Saturday. Offsets outside 0–6 give values that match no single day.
        /// </summary>
        private DaysOfTheWeek GetDayOfWeekFromOffset(int offset)
        {
            return (DaysOfTheWeek)(1 << offset);
        }

        public IEnumerable<Tuple<string, Entry>> GetTaskListing(string Path = null)
        {
            // Select is deferred, so each task's definition is read only when the sequence is
            // enumerated.
            return TaskService.Instance.GetFolder("OfficeFreund").AllTasks.Select(a => new Tuple<string, Entry>(a.Name, CreateEntry(a)));
        }

        /// <summary>
        /// Reads only the first message action, the first exec action and the first trigger; fields
        /// with no source keep the defaults of a new Entry.
        /// </summary>
        private static Entry CreateEntry(Task t)
        {
            var tEntry = new Entry();

            var def = t.Definition;
            var sma = def.Actions.OfType<ShowMessageAction>().FirstOrDefault();
            if (sma != null)
            {
                tEntry.ActionMessage = sma.MessageBody;
                tEntry.ActionMessageTitle = sma.Title;
            }
            var ea = def.Actions.OfType<ExecAction>().FirstOrDefault();
            if (ea != null)
            {
                tEntry.ExecDirectory = ea.WorkingDirectory;
                tEntry.ExecPath = ea.Path;
                tEntry.ExecArgs = ea.Arguments;

            }

            tEntry.Description = def.RegistrationInfo.Description;

            var trigger = def.Triggers.FirstOrDefault();
            if (trigger != null)
            {
                // Boundaries and the time limit are copied for any trigger type. Types the switch
                // does not handle leave TriggerType and Offset at their defaults.
                tEntry.Expires = trigger.EndBoundary;
                tEntry.FirstStart = trigger.StartBoundary;
                tEntry.TimeLimit = trigger.ExecutionTimeLimit;
                switch (trigger.TriggerType)
                {
                    case TaskTriggerType.Time:
                        tEntry.FirstStart = ((TimeTrigger)trigger).StartBoundary;
                        tEntry.TriggerType = TriggerType.Once;
                        break;
                    case TaskTriggerType.Daily:
                        // Daily: Offset is the days interval.
                        tEntry.Offset = (int)((DailyTrigger)trigger).DaysInterval;
                        tEntry.TriggerType = TriggerType.Daily;
                        break;
                    case TaskTriggerType.Weekly:
                        // Weekly: Offset receives the whole flags value, so Monday plus Wednesday
                        // gives 2 + 8 = 10.
                        tEntry.Offset = (int)((WeeklyTrigger)trigger).DaysOfWeek;
                        tEntry.TriggerType = TriggerType.Weekly;
                        break;
                    case TaskTriggerType.Monthly:
                        // Monthly: Offset is the first listed day of the month, or 1 if none is
                        // listed.
                        tEntry.Offset = ((MonthlyTrigger)trigger).DaysOfMonth.DefaultIfEmpty(1).First();
                        tEntry.TriggerType = TriggerType.Monthly;
                        break;
                }

            }
            return tEntry;
        }

        protected override void Dispose(bool disposing)
        {
            try
            {

            }
            finally
            {
                // Only the base class disposal does any work here.
                base.Dispose(disposing);
            }
        }
    }
}
