/*
 * Checks the local Windows Update state through the WUApiLib COM API and the registry: whether a
 * reboot is pending, whether the installer is busy and which updates are not installed. GetInfo
 * and GetException combine these checks into a German user message, or into an exception that
 * carries the list of missing updates. Each check can be switched off in an ini file under the
 * application data folder, which is created with every switch false when it is missing; the all
 * switch overrides the others. Search shares one running task between concurrent callers and
 * caches its result for three hours.
 */
namespace IxvoTia.wuapi
{
    using System;
    using System.Collections.Generic;
    using System.DirectoryServices.AccountManagement;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Threading.Tasks;
    using Microsoft.Win32;
    using WUApiLib;
    using IxvoTia.OfficeKit;
    using IxvoTia.OfficeKit.Helpers;
    using IxvoTia.OfficeKit.ErrorHandling;
    using IxvoTia.OfficeKit.Remoting.Helpers;
    using ImpersonatedIO = IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO;

    public static class WindowsUpdateCheck
    {
        /// <summary>
        /// KeyValuePair.Name in ini-Datei unter dieser Überschrift sind Steuerungen, bei welchen das Auftreten eines solchen Problems ignoriert wird.
        /// </summary>
        private const string ini_ignore = "Ignore";

        /// <summary>
        /// Die Datei "WindowUpdateHandling.ini" im Anwendungsdatenverzeichnis "OfficeFreund" wird bei Bedarf mit diesen Schlüsseln angelegt.
        /// Die  per default vorhandenen Schlüssel sind False. Um Fehlermeldung über ein solches Problem zu ignorieren, setze man den jeweiligen Schlüssel auf true.
        /// Es ist auch möglich, die Überprüfung komplett zu ignorieren (all). Dieser Schlüssel hat immer Vorrang.
        /// </summary>
        private const string ini_i_requiredRestart = "requiredRestart";
        private const string ini_i_importantUpdates = "importantUpdates";
        private const string ini_i_installerBusy = "installerBusy";
        private const string ini_i_updateSearch = "updateSearch";
        private const string ini_i_all = "all";

        private static Exception Error;

        /// <summary>
        /// Reads the ini on each access. A missing or non-boolean value counts as false, and the
        /// all switch turns this switch and every other specific switch on.
        /// </summary>
        private static bool IgnoreRequiredRestart
        {
            get
            {
                bool res = false;
                return (Boolean.TryParse(ConfiguredSettings.Value[ini_ignore, ini_i_requiredRestart], out res) && res) || IgnoreAll;
            }
            set { ConfiguredSettings.Value[ini_ignore, ini_i_requiredRestart] = value.ToString(); }
        }
        private static bool IgnoreImportantUpdates
        {
            get
            {
                bool res = false;
                return (Boolean.TryParse(ConfiguredSettings.Value[ini_ignore, ini_i_importantUpdates], out res) && res) || IgnoreAll;
            }
            set { ConfiguredSettings.Value[ini_ignore, ini_i_importantUpdates] = value.ToString(); }
        }
        private static bool IgnoreInstallerBusy
        {
            get
            {
                bool res = false;
                return (Boolean.TryParse(ConfiguredSettings.Value[ini_ignore, ini_i_installerBusy], out res) && res) || IgnoreAll;
            }
            set { ConfiguredSettings.Value[ini_ignore, ini_i_installerBusy] = value.ToString(); }
        }
        private static bool IgnoreUpdateSearch
        {
            get
            {
                bool res = false;
                return (Boolean.TryParse(ConfiguredSettings.Value[ini_ignore, ini_i_updateSearch], out res) && res) || IgnoreAll;
            }
            set { ConfiguredSettings.Value[ini_ignore, ini_i_updateSearch] = value.ToString(); }
        }
        private static bool IgnoreAll
        {
            get
            {
                bool res = false;
                return Boolean.TryParse(ConfiguredSettings.Value[ini_ignore, ini_i_all], out res) && res;
            }
            set { ConfiguredSettings.Value[ini_ignore, ini_i_all] = value.ToString(); }
        }


        /// <summary>
        /// Built on first use of a switch; the default Lazy mode runs the factory once even with
        /// concurrent callers. The file's existence is checked through ImpersonatedIO with the
        /// OFAdmin type, while the file itself is opened with NoImpersonation.
        /// </summary>
        private static Lazy<IniFile_InMemory> ConfiguredSettings = new Lazy<IniFile_InMemory>(() =>
        {
            string SearchFor = Path.Combine(OfficeKitHelpers.GetApplicationDataPath("OfficeFreund"), "WindowUpdateHandling.ini");
            if (ImpersonatedIO.File<ImpersonatedIO.OFAdmin>.Exists(SearchFor))
            {
                return new IniFile_InMemory<ImpersonatedIO.NoImpersonation>(SearchFor, false, true, false);
            }
            else
            {
                // A missing file is created and written with every switch set to false, so each
                // key is present to edit.
                var res = new IniFile_InMemory<ImpersonatedIO.NoImpersonation>(SearchFor, true, true, false)
                {
                    [ini_ignore, ini_i_requiredRestart] = "false",
                    [ini_ignore, ini_i_importantUpdates] = "false",
                    [ini_ignore, ini_i_installerBusy] = "false",
                    [ini_ignore, ini_i_updateSearch] = "false",
                    [ini_ignore, ini_i_all] = "false",
                };
                res.Write();
                return res;
            }
        });

        /// <summary>
        /// Runs on the thread pool through Search; an ignored search reports no updates.
        /// </summary>
        private static string[] _Search()
        {

            if (IgnoreUpdateSearch)
            {
                return new string[0];
            }
            UpdateSession oWUSession = new UpdateSession();
            IUpdateSearcher oWUSearcher = oWUSession.CreateUpdateSearcher();

            // The Windows Update criterion IsInstalled=0 selects updates that are not installed.
            var SearchResult = oWUSearcher.Search("IsInstalled=0");

            // MsrcSeverity is a string, so the order is alphabetical: updates without a severity
            // (null) first, then Critical, Important, Low, Moderate. Within one severity, higher
            // download priority comes first.
            return GetInfos(SearchResult.Updates.OfType<IUpdate>().OrderBy(a => a.MsrcSeverity).ThenByDescending(a => (int)a.DownloadPriority));
        }

        /// <summary>
        /// Builds one text block per update. ImportantUpdateCount later searches these texts, so
        /// changing the severity line changes that count.
        /// </summary>
        private static string[] GetInfos(IEnumerable<IUpdate> upd)
        {
            return upd.Select(item =>
            {
                var Out = new StringBuilder();
                Out.AppendLine(item.Title)
                   .AppendLine("  ---")
                   .AppendLine(item.Description)
                   .AppendLine()
                   .Append("Kategorien: ").AppendLine(string.Join(", ", item.Categories.OfType<ICategory>().Select(a => a.Name).ToArray()))
                   .Append("Typ: ").AppendLine(item.Type.ToString())
                   .Append("Notwendig: ").AppendLine(item.IsMandatory ? "Ja" : "Nein")
                   .Append("Priorität: ").AppendLine(item.DownloadPriority.ToString())
                   .Append("Wichtigkeit: ").AppendLine(item.MsrcSeverity);
                return Out.ToString();
            }).ToArray();
        }
        /// <summary>
        /// Guards search and the cached results; it is held only briefly and never while waiting
        /// for a search.
        /// </summary>
        private static object SyncLock = new object();
        /// <summary>
        /// Last stored search result and its time, used as a three-hour cache.
        /// </summary>
        private static volatile string[] SearchResults = null;
        
        private static DateTime SearchResultsTimeStamp;
        /// <summary>
        /// Task of the running search, or null; callers who arrive while it runs wait on the same
        /// task.
        /// </summary>
        private static volatile Task<string[]> search = null;
        /// <summary>
        /// getCached false skips the cache but still joins a search that is already running.
        /// </summary>
        public static string[] Search(bool getCached = true)
        {
            try
            {
                if (getCached)
                {
                    if (SearchResults != null)
                    {
                        // Results never fetched, or older than three hours, fall through to a new
                        // search.
                        if (DateTime.Now.Subtract(SearchResultsTimeStamp) < TimeSpan.FromHours(3))
                        {
                            return SearchResults;
                        }
                    }
                }

                Task<string[]> Return = null;
                // Starts or joins under the lock, so two callers cannot start two searches.
                lock (SyncLock)
                {
                    if (search != null)
                    {
                        Return = search;
                    }
                    else
                    {
                        search = Task.Run(() => _Search());
                        Return = search;
                    }
                }
                // Waiting outside the lock lets other callers join. A failed search throws
                // AggregateException here, which lands in the catch.
                Return.Wait();
                lock (SyncLock)
                {
                    // Only the caller whose task is still current stores the result and clears the
                    // slot; later joiners find null or a newer task and return SearchResults as
                    // stored.
                    if (search == Return)
                    {
                        SearchResults = Return.Result;
                        SearchResultsTimeStamp = DateTime.Now;
                        search = null;
                    }
                    Error = null;
                }

                return SearchResults;
            }
            catch (Exception Ex)
            {
                lock (SyncLock)
                {
                    // Clearing a faulted task lets the next call start a fresh search instead of
                    // waiting on the old failure; earlier cached results stay in place.
                    if (search != null && search.IsFaulted)
                    {
                        search = null;
                    }
                }
                Error = Ex;
            }
            // Failure returns an empty array, the same as an ignored search or no pending updates.
            return new string[0];
        }

        /// <summary>
        /// False when the check is ignored or the installer cannot be queried; otherwise the
        /// installer's own IsBusy flag.
        /// </summary>
        public static bool IsBusy()
        {
            try
            {
                if (IgnoreInstallerBusy)
                {
                    return false;
                }
                UpdateSession oWUSession = new UpdateSession();
                var inst = oWUSession.CreateUpdateInstaller();
                Error = null;
                return inst.IsBusy;
            }
            catch (Exception Ex)
            {
                Error = Ex;
            }

            return false;
        }

        /// <summary>
        /// True if either of two registry keys exists; only their existence is checked, not their
        /// values.
        /// </summary>
        public static bool RebootRequired()
        {
            try
            {
                if (IgnoreRequiredRestart)
                {
                    return false;
                }
                Error = null;
                string[] WU_RebootRequiredKey = new string[] { "SOFTWARE", "Microsoft", "Windows", "CurrentVersion", "Component Based Servicing", "RebootPending" };
                string[] WU_RebootRequiredKeyAdmin = new string[] { "SOFTWARE", "Microsoft", "Windows", "CurrentVersion", "WindowsUpdate", "Auto Update", "RebootRequired" };


                // Opens one path segment at a time and disposes the parent once the child is open,
                // so one handle stays open; a missing segment ends the walk with null. On 64-bit
                // Windows the 64-bit view is used, so a 32-bit process sees no redirected copy.
                var res = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32);
                foreach (var i in WU_RebootRequiredKey)
                {
                    var next = res.OpenSubKey(i, false);
                    res.Dispose();
                    res = next;
                    if (res == null)
                    {
                        break;
                    }
                }
                if (res != null)
                {
                    res.Dispose();
                    return true;
                }

                // The second path starts at Registry.LocalMachine in the process's default view;
                // the comparisons keep that shared root from being disposed.
                res = Registry.LocalMachine;
                foreach (var i in WU_RebootRequiredKeyAdmin)
                {
                    var next = res.OpenSubKey(i, false);
                    if (res != Registry.LocalMachine)
                    {
                        res.Dispose();
                    }
                    res = next;
                    if (res == null)
                    {
                        break;
                    }
                }

                if (res != null)
                {
                    if (res != Registry.LocalMachine)
                    {
                        res.Dispose();
                    }
                    return true;
                }

                return false;
            }
            catch (Exception Ex)
            {
                Error = Ex;
            }

            return false;
        }
        /// <summary>
        /// Counts texts that contain Critical or Important anywhere, case-sensitively, so a title
        /// or description with either word also counts.
        /// </summary>
        private static int ImportantUpdateCount(IEnumerable<string> updates)
        {
            if (updates == null)
            {
                return 0;
            }
            return updates.Where(a => a.Contains("Critical") || a.Contains("Important")).Count();
        }

        /// <summary>
        /// An empty string means nothing to report. Each check catches its own failures and returns
        /// false or an empty list, so a failing check only drops its section. The important-updates
        /// switch is read in HasImportant, not here.
        /// </summary>
        public static string GetInfo()
        {
            if (IgnoreAll)
            {
                return String.Empty;
            }
            try
            {
                bool RR = RebootRequired();
                bool IB = IsBusy();

                var SR = Search(true);
                System.Text.StringBuilder Res = new StringBuilder();
                if (RR)
                {
                    Res.AppendLine("Achtung: Windows-Update benötigt einen Neustart.")
                        .AppendLine("Bitte führen Sie zuerst diesen Neustart aus.")
                        .AppendLine();
                }
                if (IB)
                {
                    Res.AppendLine("Achtung: Windows-Update ist gerade aktiv.")
                        .AppendLine("Bitte starten Sie office freund erneut, wenn die Updates abgeschlossen sind.")
                        .AppendLine();
                }
                if (SR != null && SR.Length > 0)
                {
                    Res.AppendLine("Achtung: Ihr System ist evtl. nicht auf dem aktuellen Windows Stand:")
                        .AppendLine()
                        .Append("Verfügbare Updates: ").Append(SR.Length).AppendLine()
                        .Append(" davon dringend: ").Append(ImportantUpdateCount(SR)).AppendLine()
                        .AppendLine()
                        .AppendLine("Bitte führen Sie Windows-Update mindestens für alle dringenden Updates aus und starten Sie dann office freund erneut!")
                        .AppendLine();
                }

                return Res.ToString();
            }
            catch (Exception Ex)
            {
                // Other errors are written to the log file WUApi.err through ErrorHandler, and the
                // result is empty.
                ErrorHandler.WriteMessageFileToLog("WUApi.err", ErrorHandler.GetDebugInfo(Ex), 3);
            }
            return String.Empty;
        }
        /// <summary>
        /// Reads the cached search, so it starts a full search if the cache is empty or older than
        /// three hours.
        /// </summary>
        public static bool HasImportant()
        {
            if (IgnoreImportantUpdates)
            {
                return false;
            }
            var SR = Search(true);
            if (SR == null)
            {
                return false;
            }
            return ImportantUpdateCount(SR) > 0;
        }
        /// <summary>
        /// The message is GetInfo, preceded by LeadIn and a blank line when one is given.
        /// Data["MissingUpdates"] holds every update text, joined by separator lines, from the
        /// cache as GetInfo left it.
        /// </summary>
        public static Exception GetException(string LeadIn = null)
        {
            string Msg = GetInfo();
            if (!String.IsNullOrEmpty(LeadIn))
            {
                Msg = LeadIn + Environment.NewLine + Environment.NewLine + Msg;
            }
            return new WuApiException(Msg)
            {
                Data = { ["MissingUpdates"] = String.Join(Environment.NewLine + "  =================" + Environment.NewLine, Search()) }
            };
        }
    }

    /// <summary>
    /// Thrown type returned by GetException; the attribute and the protected constructor follow the
    /// usual pattern for serializable exceptions.
    /// </summary>
    [Serializable]
    public class WuApiException : Exception
    {
        public WuApiException()
        {
        }

        public WuApiException(string message) : base(message)
        {
        }

        public WuApiException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Used by the runtime when an instance is deserialized.
        /// </summary>
        protected WuApiException(
          System.Runtime.Serialization.SerializationInfo info,
          System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
    }
}
