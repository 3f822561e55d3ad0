/*
 * Holds the settings of one scheduled task: trigger kind, weekday offset, start and expiry times,
 * time limit, description and the program to run. It also builds weekly entries from a
 * ProcessStartInfo. NewWeeklyCmd first moves the start time forward to the requested weekday. It
 * then copies the file name, arguments and working directory into a new weekly entry with a fixed
 * description text. ChangeWeeklyCmd returns the same result as NewWeeklyCmd.
 */
using System;
using System.Diagnostics;

namespace IxvoTia.OfficeKit.Framework.Shared.TaskScheduler
{
    public sealed class Entry
    {
        public TriggerType TriggerType { get; set; }
        public int Offset {get;set;}
        public DateTime FirstStart { get; set; }
        public DateTime Expires { get; set; }
        public TimeSpan TimeLimit { get; set; }
        public string Description { get; set; }
        public string ExecPath { get; set; }
        public string ExecArgs { get; set; }
        public string ExecDirectory { get; set; }
        public string ActionMessage { get; set; }
        public string ActionMessageTitle { get; set; }
        /// <summary>
        /// Returns startTime unchanged when it already falls on the given weekday, otherwise the
        /// next later date on that weekday, keeping the time of day.
        /// </summary>
        public static DateTime GetStartTimeWithDayOffset(DateTime startTime, DayOfWeek offset)
        {
            if (startTime.DayOfWeek != offset)
            {
                // Adding 7 before the modulo keeps the difference from going negative, and the
                // equality check above limits the result to 1..6; for example, a Friday (5) start
                // with a Monday (1) target gives (1 + 7 - 5) % 7 = 3 days.
                int num = (int)(offset + 7 - startTime.DayOfWeek) % 7;
                startTime = startTime.AddDays(num);
            }

            return startTime;
        }
        public static Entry NewWeeklyCmd(string newName, DateTime startTime, DayOfWeek offset, ProcessStartInfo info,TimeSpan? TimeLimit=null)
        {
            startTime = GetStartTimeWithDayOffset(startTime, offset);

            // Offset stores the weekday as its enum number (Sunday 0 through Saturday 6), and a
            // null TimeLimit becomes one hour; Expires and both action message fields keep their
            // defaults.
            return new Entry()
            {
                Description = "Automatisches office freund Komplett-Backup.",
                ExecPath = info.FileName,
                ExecArgs = info.Arguments,
                FirstStart = startTime,
                TimeLimit = TimeLimit == null? TimeSpan.FromHours(1) : TimeLimit.Value,
                TriggerType = TriggerType.Weekly,
                Offset = (int)offset,
                ExecDirectory = info.WorkingDirectory
            };
        }
        public static Entry ChangeWeeklyCmd(string Name, Entry oldEntry, DateTime startTime, DayOfWeek offset, ProcessStartInfo info, TimeSpan? TimeLimit=null)
        {
            // Builds a fresh entry; oldEntry is not used.
            return NewWeeklyCmd(Name, startTime, offset, info,TimeLimit);
        }
    }
}
