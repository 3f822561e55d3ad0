/*
 * Obtains the Windows task scheduler service through a plugin instance and uses it to create
 * one-time reminder tasks.
 */
using System;
using System.Runtime.InteropServices.ComTypes;

namespace IxvoTia.OfficeKit.Framework.Shared.TaskScheduler
{
  public static class TaskSchedulerFacade
  {

    /// <summary>
    /// Returns null when the created plugin instance is not a KitService.
    /// </summary>
    public static IWindowsTaskScheduler GetWindowsTaskScheduler()
    {
      var pi = RemoteLoader.Loader.GetLocalLoader().CreatePluginInstance("KIT.Tools.Services");
      if (pi is Plugin.KitService ks)
      {
        return Plugin.KitService.GetService<IWindowsTaskScheduler>(ks);
      }
      return null;
    }

    public static bool CreateReminderTask(DateTime Date, string Message, string Title, bool throwExceptions = true)
    {
      var wts = GetWindowsTaskScheduler();
      if (wts == null)
      {
        if (throwExceptions)
        {
          throw new NotSupportedException("Der WindowsTaskScheduler Service ist nicht verfügbar.");
        }
        return false;
      }
      // The name joins title and time. Example: title Call gives "Reminder-Call-" followed by Date
      // as yyMMdd-HHmm. The task fires once at Date and shows Message under Title.
      return wts.CreateTask(string.Format("Reminder-{1}-{0:yyMMdd-HHmm}", Date, Title), new Entry() { TriggerType = TriggerType.Once, FirstStart = Date, ActionMessage = Message, ActionMessageTitle = Title });
    }

  }
}
