/*
 * Collects a text trace of assembly loads, resolve requests, first-chance exceptions and unhandled
 * exceptions in the current AppDomain. The constructor subscribes four handlers, and all of them
 * append to one shared StringBuilder. Dispose unsubscribes the handlers. Only when the
 * unhandled-exception handler has set writeLog does Dispose put a header in front of the buffer
 * and pass it to ErrorHandler.WriteMessageFileToLog. The static search-path table is separate from
 * any instance: AddExtraSearchPaths fills it and NeedsResolver reports on it.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.ExceptionServices;
using System.Text;
using IxvoTia.OfficeKit.ErrorHandling;

namespace IxvoTia.OfficeKit.Remoting.Helpers
{
    /// <summary>
    /// Records load, resolve and exception events of the current AppDomain while it is alive.
    /// Dispose writes the log only if an unhandled exception was seen; one that ends the process
    /// disposes at once.
    /// </summary>
    public class AssemblyLoadResolveWatcher : IDisposable
    {
        static string[] warnAssemblyNameParts = new string[] {
            "officekit."
            , "wo5."
        };
        private string LogFileName;
        /// <summary>
        /// Only the unhandled-exception handler sets this. First-chance exceptions are recorded but
        /// never cause the log to be written on their own.
        /// </summary>
        private bool writeLog;
        /// <summary>
        /// Dispose sets this to null once the log has been written, and the null check there
        /// depends on that when Dispose runs a second time.
        /// </summary>
        private StringBuilder sb = new StringBuilder();
        public AssemblyLoadResolveWatcher(string LogFileName)
        {
            Trace.TraceInformation
                ("in: AssemblyLoadResolveWatcher(" + LogFileName + ") in Domain " + AppDomain.CurrentDomain.FriendlyName);

            AppDomain.CurrentDomain.AssemblyLoad += CurrentDomain_AssemblyLoad;
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;
            AppDomain.CurrentDomain.FirstChanceException += CurrentDomain_FirstChanceException;
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            this.LogFileName = LogFileName;
        }

        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            sb.AppendLine("==== Unhandled Exception ====");
            if (e.ExceptionObject is Exception ex)
            {
                sb.AppendLine(ErrorHandling.ErrorHandler.GetDebugInfo(ex));
            }
            else
            {
                sb.AppendFormat("Exception-Object: {0}", e.ExceptionObject).AppendLine();
            }
            sb.AppendLine("==== ====");
            writeLog = true;
            // The runtime ends the process right after this event, so a later Dispose would not
            // run; the log is written here.
            if (e.IsTerminating) Dispose();
        }

        private void CurrentDomain_FirstChanceException(object sender, FirstChanceExceptionEventArgs e)
        {
            sb.AppendLine("==== First-Chance Exception ====");
            sb.AppendLine(ErrorHandling.ErrorHandler.GetDebugInfo(e.Exception));
            sb.AppendLine("==== ====");
        }

        private Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            sb.AppendLine(string.Format("Resolve Assembly <{0}> requested by <{1}>", args.Name, args.RequestingAssembly != null ? args.RequestingAssembly.FullName : "NULL"));
            // The request is only logged. Returning null leaves resolution to other handlers, or
            // else the load fails.
            return null;
        }

        private void CurrentDomain_AssemblyLoad(object sender, AssemblyLoadEventArgs args)
        {
            sb.AppendLine(string.Format("Loaded Assembly <{0}>", args.LoadedAssembly.FullName));
        }

        #region IDisposable Members

        public void Dispose()
        {
            AppDomain.CurrentDomain.AssemblyLoad -= CurrentDomain_AssemblyLoad;
            AppDomain.CurrentDomain.AssemblyResolve -= CurrentDomain_AssemblyResolve;
            AppDomain.CurrentDomain.FirstChanceException -= CurrentDomain_FirstChanceException;
            AppDomain.CurrentDomain.UnhandledException -= CurrentDomain_UnhandledException;
            var logWritten = false;
            // The null check covers a Dispose that runs after the log was already written and this
            // buffer was released.
            if (sb != null && this.sb.Length > 0 && writeLog)
            {
                // This local buffer hides the field. The header is built first: the domain name,
                // every loaded assembly's full name, and a blank line. The events recorded in
                // this.sb are appended after it.
                var sb = new StringBuilder().Append("AppDomain: ").AppendLine(AppDomain.CurrentDomain.FriendlyName)
                    .AppendLine("Loaded Assemblies:");

                foreach (var item in AppDomain.CurrentDomain.GetAssemblies())
                {
                    sb.AppendLine(item.FullName);
                }
                sb.AppendLine();

                logWritten = ErrorHandling.ErrorHandler.WriteMessageFileToLog(LogFileName, sb.Append(this.sb).ToString());
                this.sb = null;
            }
            Trace.TraceInformation
                ("out: AssemblyLoadResolveWatcher(" + LogFileName + ") in Domain " + AppDomain.CurrentDomain.FriendlyName);
            if (logWritten)
            {
                Trace.TraceInformation("Log has been written: " + LogFileName);
            }
        }

        #endregion
        /// <summary>
        /// The key is the relative path as given. The value is that path joined to the directory of
        /// the code base passed with it.
        /// </summary>
        static Dictionary<string, string> AppDomainExtraSearchPathes = new Dictionary<string, string>();
        /// <summary>
        /// True as soon as any path has been registered. Nothing here ever removes an entry.
        /// </summary>
        public static bool NeedsResolver { get { return AppDomainExtraSearchPathes.Count > 0; } }

        internal static void AddExtraSearchPaths(string path, string codeBase)
        {
            // Only the first registration of a path is kept. Example: path "plugins" with code
            // base C:\App\Host.dll stores C:\App\plugins, and a later call for "plugins" with a
            // different code base changes nothing.
            if (AppDomainExtraSearchPathes.ContainsKey(path) == false)
            {
                AppDomainExtraSearchPathes.Add(path, System.IO.Path.Combine(System.IO.Path.GetDirectoryName(codeBase), path));
            }
        }
    }
}
