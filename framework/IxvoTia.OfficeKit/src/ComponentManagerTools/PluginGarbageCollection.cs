using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;

namespace IxvoTia.OfficeKit
{
    /// <summary>
    /// Räumt Plugin-AppDomains auf, die länger nicht benutzt werden: In jeder Runde werden die
    /// Domains, die seit der letzten Runde unbenutzt geworden sind, in einem neuen Plan
    /// (<see cref="SceduledCleanup"/>) vorgemerkt; wird eine Domain wieder benutzt, fällt sie aus
    /// allen Plänen. Ist ein Plan älter als <see cref="Delay"/>, werden seine noch unbenutzten
    /// Domains entladen. Abstand und Wartezeit stehen in den Einstellungen
    /// (GarbageCollectionInterval, GarbageCollectionDelay). Was geschieht, steht im <see cref="GCLog"/>.
    /// </summary>
    internal static class PluginGarbageCollection
    {
        /// <summary>Abstand der Runden.</summary>
        static TimeSpan Interval => Properties.Settings.Default.GarbageCollectionInterval;
        /// <summary>So lange unbenutzt, dann wird eine Domain entladen.</summary>
        static TimeSpan Delay => Properties.Settings.Default.GarbageCollectionDelay;
        const int MaxLogEntries = 200;

        /// <summary>Die letzten Einträge der Aufräumarbeit (für Fehlerberichte und die Verwaltung).</summary>
        internal static readonly List<string> GCLog = new List<string>();

        static readonly SortedList<DateTime, SceduledCleanup> Schedule = new SortedList<DateTime, SceduledCleanup>();
        static Timer CleanupTimer;

        /// <summary>Die zum Entladen vorgemerkten Domain-Ordner einer Runde.</summary>
        internal sealed class SceduledCleanup
        {
            readonly List<string> Paths;

            internal SceduledCleanup(IEnumerable<string> Paths)
            {
                this.Paths = new List<string>(Paths);
            }

            /// <summary>Die Domain wurde wieder benutzt (oder ist neuer vorgemerkt): nicht mehr entladen.</summary>
            internal void RemovePaths(string Path)
            {
                lock (Paths)
                    Paths.RemoveAll(p => string.Equals(p, Path, StringComparison.OrdinalIgnoreCase));
            }

            internal string[] GetPaths()
            {
                lock (Paths)
                    return Paths.ToArray();
            }
        }

        internal static void WriteLogEntry(string Entry)
        {
            string line = DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss") + " " + Entry;
            Trace.WriteLine(line, "PluginGarbageCollection");
            lock (GCLog)
            {
                GCLog.Add(line);
                if (GCLog.Count > MaxLogEntries)
                    GCLog.RemoveRange(0, GCLog.Count - MaxLogEntries);
            }
        }

        /// <summary>Startet die regelmäßigen Runden (ein zweiter Aufruf tut nichts).</summary>
        internal static void Start()
        {
            lock (Schedule)
            {
                if (CleanupTimer != null)
                    return;
                WriteLogEntry("Start");
                CleanupTimer = new Timer(Run, null, Interval, Interval);
            }
        }

        internal static void Stop()
        {
            lock (Schedule)
            {
                if (CleanupTimer == null)
                    return;
                CleanupTimer.Dispose();
                CleanupTimer = null;
                Schedule.Clear();
                WriteLogEntry("Stop");
            }
        }

        static void Run(object state)
        {
            if (!Monitor.TryEnter(Schedule))
                return; // die vorige Runde läuft noch
            try
            {
                ComponentManager cm = Managers.Components;
                if (cm == null || OfficeKitManagement.Closing)
                    return;

                DateTime now = DateTime.Now;
                List<string> unused = cm.GetUnusedDomainFolderPathsForScedule(Schedule);
                if (unused.Count > 0 && !Schedule.ContainsKey(now))
                    Schedule.Add(now, new SceduledCleanup(unused));

                while (Schedule.Count > 0 && now - Schedule.Keys[0] >= Delay)
                {
                    DateTime planned = Schedule.Keys[0];
                    SceduledCleanup cleanup = Schedule.Values[0];
                    Schedule.RemoveAt(0);
                    foreach (string path in cleanup.GetPaths())
                        cm.TryUnloadDomainFor(path, planned);
                }
            }
            catch (Exception ex)
            {
                WriteLogEntry("Fehler: " + ex.Message);
            }
            finally
            {
                Monitor.Exit(Schedule);
            }
        }

        #region Speicherstatus (Windows)

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        internal sealed class MEMORYSTATUSEX
        {
            public uint dwLength;
            public uint dwMemoryLoad;
            public ulong ullTotalPhys;
            public ulong ullAvailPhys;
            public ulong ullTotalPageFile;
            public ulong ullAvailPageFile;
            public ulong ullTotalVirtual;
            public ulong ullAvailVirtual;
            public ulong ullAvailExtendedVirtual;

            public MEMORYSTATUSEX()
            {
                this.dwLength = (uint)Marshal.SizeOf(typeof(MEMORYSTATUSEX));
            }
        }

        [return: MarshalAs(UnmanagedType.Bool)]
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern bool GlobalMemoryStatusEx([In, Out] MEMORYSTATUSEX lpBuffer);

        #endregion
    }
}
