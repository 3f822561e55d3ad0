/*
 * Discovers the installed SQL Server LocalDB versions and runs SqlLocalDB.exe for them.
 * MSSqlLocalDb wraps one registry entry and locates its tool under the instance's tools root.
 * InstancesWithTool filters and orders the entries and logs the list once per process. LocalDbTool
 * turns each command into an argument string for the tool and runs it as a hidden process. It
 * records the command kind and the collected output in LastCommandType and LastMessages, which
 * callers read after a call returns false. The registry table is read once and cached, so later
 * enumerations build new wrapper objects from the same rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;

using Microsoft.SqlServer.Management.Sdk.Sfc;
using Microsoft.SqlServer.Management.Smo;
using Microsoft.SqlServer.Management.Smo.Wmi;
using Microsoft.SqlServer.Management.Common;
using System.Diagnostics;
using System.Data.SqlClient;
using System.Threading;

using IxvoTia.OfficeKit.ErrorHandling;

namespace IxvoTia.OfficeKit.DataBase.Maintenance
{
    public sealed class MSSqlLocalDb
    {
        private static System.Data.DataTable _localDbInstances;
        /// <summary>
        /// Each access rebuilds both arrays from the cached table. For example, instances 11.0,
        /// 12.0 and 13.0 come back ordered 12.0, 13.0, 11.0. Entries whose tool file is missing are
        /// dropped.
        /// </summary>
        public static MSSqlLocalDb[] InstancesWithTool
        {
            get
            {
                MSSqlLocalDb[] all = EnumerateInstances().ToArray();

                MSSqlLocalDb[] use = EnumerateInstances()
                                         .Where(a => a.Path2LocalDbTool != null)
                                         .OrderBy(a => (a.Version.Major == 12) ? 0 : 1)//Es muss unbedingt diese SQL LocalDb Version benutzt werden. (Datenbanken sind nicht kompatibel.)
                                         .ThenByDescending(a => a.Version)
                                         .ToArray();

                WriteLocalDbInfoToLog(all, use.FirstOrDefault());

                return use;//'use' is an empty sequence if no instances at all.
            }
        }

        /// <summary>
        /// Double-checked flag: volatile makes the first unlocked read see a completed write, and
        /// the check inside the lock keeps two racing callers from both logging.
        /// </summary>
        static volatile bool alreadyWritten = false;
        static object SyncLock = new object();
        /// <summary>
        /// Each line reads "Name (Version) &lt;connection name&gt; -&gt; tool path". The format
        /// indices are: {0} the line break, {1} the name, {2} the connection name, {3} the tool
        /// path and {4} the version.
        /// </summary>
        static void WriteLocalDbInfoToLog(MSSqlLocalDb[] instances, MSSqlLocalDb SelectedInstance)
        {
            if (alreadyWritten) return;
            lock (SyncLock)
            {
                if (alreadyWritten) return;

                var sb = new StringBuilder().Append(instances.Length).AppendLine(" registrierte Instanzen:");
                foreach (var it in instances)
                {
                    sb.AppendFormat("{1} ({4}) <{2}> -> {3}{0}", Environment.NewLine, it.Name, it.Name4ConnectionString, it.Path2LocalDbTool, it.Version);
                }
                if (SelectedInstance != null)
                {
                    sb.AppendLine().AppendLine("Empfohlene Instanz:")
                        .AppendFormat("{1} ({4}) <{2}> -> {3}{0}", Environment.NewLine, SelectedInstance.Name, SelectedInstance.Name4ConnectionString, SelectedInstance.Path2LocalDbTool, SelectedInstance.Version);
                }
                ErrorHandler.WriteMessageFileToLog("LocalDb.info", sb.ToString(), 3, null);

                alreadyWritten = true;
            }
        }

        /// <summary>
        /// Rows whose values cannot be turned into an MSSqlLocalDb are traced and skipped, so the
        /// sequence holds only the rows that parsed.
        /// </summary>
        public static IEnumerable<MSSqlLocalDb> EnumerateInstances()
        {
            foreach (DataRow ro in _EnumerateLocalDbInstances().Rows)
            {
                MSSqlLocalDb newLocalDb;
                try
                {
                    // Throws when Version is null or not a dotted version string, which the catch
                    // above turns into a skipped row.
                    newLocalDb = new MSSqlLocalDb(ro["InstanceName"] as string, ro["Version"] as string, ro["ToolsPath"] as string);
                }
                catch (Exception e)
                {
                    Trace.TraceError($"LocalDb Installtion fehlerhaft? Instanz {ro["InstanceName"]}, Version {ro["Version"]}, Path {ro["ToolsPath"]}:");
                    Trace.TraceError(ErrorHandler.GetDebugInfo(e));
                    continue;
                }
                yield return newLocalDb;
            }
        }

        public MSSqlLocalDb(string Name, string Version, string ToolsPath)
        {
            this.Name = Name;
            this.Version = new System.Version(Version);
            // Strips three path levels to reach the tools root. Example: "C:\S\Tools\Binn\"
            // becomes "C:\S\Tools\Binn", then "C:\S\Tools", then "C:\S".
            this.ToolsPath = Path.GetDirectoryName(Path.GetDirectoryName(Path.GetDirectoryName(ToolsPath)));
        }

        public string ToolsPath { get; private set; }
        public System.Version Version { get; private set; }
        public string Name { get; private set; }
        /// <summary>
        /// Uses only the major version. Example: 13.1.4001.0 gives "(localDb)\v13.0".
        /// </summary>
        public string Name4ConnectionString => $"(localDb)\\v{Version.Major}.0";

        /// <summary>
        /// Checks the file system on each read, and is null when SqlLocalDB.exe is not present
        /// under the tools root.
        /// </summary>
        public string Path2LocalDbTool
        {
            get
            {
                var tool = Path.Combine(ToolsPath, "Tools\\Binn\\SqlLocalDB.exe");
                if (!File.Exists(tool))
                    return null;
                return tool;
            }
        }
        private LocalDbTool _Tool;
        /// <summary>
        /// Created on first use and then reused for this object, so LastMessages persists across
        /// calls on the same instance object.
        /// </summary>
        public LocalDbTool Tool => _Tool ??= new LocalDbTool(Path2LocalDbTool);

        /// <summary>
        /// Filled on the first call and never refreshed, so instances added or removed later are
        /// not seen in this process.
        /// </summary>
        private static System.Data.DataTable _EnumerateLocalDbInstances()
        {
            if (_localDbInstances == null)
            {
                _localDbInstances = MSSqlServer._EnumerateSqlServerInstance(MSSqlServer.SqlInstanceEnumMethod.Registry_LocalDb);
            }

            return _localDbInstances;
        }
    }
    public sealed class LocalDbTool
    {
        public const string Label_ERFOLG = "ERFOLG!";
        public const string Label_FEHLER = "#FEHLER#";
        public const string Label_ERRORMESSAGE = "#ERROR#: ";

        public LocalDbTool(string path)
        {
            this.path = path;
        }
        public string path { get; private set; }
        public enum CommandType
        {
            CreateAndStart,
            Info,
            Delete,
            Start,
            StopWait,
            StopNoWait,
            StopKill,
            Create
        }
        public CommandType LastCommandType { get; private set; }
        public string LastMessages { get; private set; }

        /// <summary>
        /// Short-circuits: when Start succeeds only one tool call runs. Otherwise Create runs, and
        /// Start is retried only if Create succeeded. LastMessages then describes whichever call
        /// ran last.
        /// </summary>
        public bool EnsureLocalDbServer(string InstanceName, System.Version Version)
        {
            return (Start(InstanceName) || (Create(InstanceName, Version) && Start(InstanceName)));
        }

        /// <summary>
        /// Removes embedded double quotes and wraps the name in quotes, for example OF becomes "OF"
        /// and A"B becomes "AB". A null or blank name yields an empty string, so the tool receives
        /// no instance argument.
        /// </summary>
        private static string QuoteInstanceName(string InstanceName)
        {
            return System.String.IsNullOrWhiteSpace(InstanceName) ? "" : "\"" + InstanceName.Replace("\"", "") + "\"";
        }

        #region LocalDb Tool Methoden
        public bool GetInfo(string InstanceName = null)
        {
            string args = "info" + (System.String.IsNullOrWhiteSpace(InstanceName) ? "" : " " + QuoteInstanceName(InstanceName));

            return Call(args, CommandType.Info);
        }
        public bool Create(string InstanceName, System.Version Version)
        {
            // Version.ToString(2) keeps major and minor only. Example: OF with 12.0.2000.8 gives
            // create "OF" 12.0.
            string args = $"create {QuoteInstanceName(InstanceName)} {Version.ToString(2)}";

            return Call(args, CommandType.Create);
        }
        public bool CreateAndStart(string InstanceName, System.Version Version)
        {
            string args = $"create {QuoteInstanceName(InstanceName)} {Version.ToString(2)} -s";

            return Call(args, CommandType.CreateAndStart);
        }
        public bool Delete(string InstanceName)
        {
            string args = $"delete {QuoteInstanceName(InstanceName)}";

            return Call(args, CommandType.Delete);
        }
        public bool Start(string InstanceName = "")
        {
            string args = $"start {QuoteInstanceName(InstanceName)}";

            return Call(args, CommandType.Start);
        }
        public bool StopWait(string InstanceName = "")
        {
            return this.Stop(InstanceName, CommandType.StopWait);
        }

        public bool StopNoWait(string InstanceName = "")
        {
            return this.Stop(InstanceName, CommandType.StopNoWait);
        }

        public bool StopKill(string InstanceName = "")
        {
            return this.Stop(InstanceName, CommandType.StopKill);
        }
        /// <summary>
        /// The switch maps only the three stop kinds to their suffixes: none, " -i" or " -k". The
        /// public wrappers are the only callers, so the default branch guards against any other
        /// CommandType.
        /// </summary>
        private bool Stop(string InstanceName, CommandType Caller)
        {
            string k;
            switch (Caller)
            {
                case CommandType.StopWait:
                    k = ""; break;
                case CommandType.StopNoWait:
                    k = " -i"; break;
                case CommandType.StopKill:
                    k = " -k"; break;
                default:
                    throw new InvalidProgramException("This Caller is not allowed for this Method!");
            }
            string args = $"stop {QuoteInstanceName(InstanceName)}{k}";

            return Call(args, Caller);
        }
        #endregion

        /// <summary>
        /// Runs the tool hidden, with both output streams redirected. It returns true only when no
        /// non-empty line arrived on standard error and the exit code is 0. The local hasErrors
        /// therefore holds success, and the calls below pass its negation as the failure flag.
        /// </summary>
        private bool Call(string args, CommandType Caller)
        {
            var Output = new List<Tuple<string, bool>>();
            bool hasErrors = true;

            ProcessStartInfo psi = new ProcessStartInfo(path, args);
            psi.RedirectStandardError = true;
            psi.RedirectStandardOutput = true;
            psi.UseShellExecute = false;
            psi.WindowStyle = ProcessWindowStyle.Hidden;
            psi.CreateNoWindow = true;

            using (Process proc = new Process()
            {
                StartInfo = psi
            })
            {
                proc.Start();
                using (StreamReader streamSTDOUT = proc.StandardOutput)
                using (StreamReader streamERROR = proc.StandardError)
                {
                    // Keeps reading until the process has exited and both streams are at end, so
                    // trailing output after exit is still collected. The 10 ms sleep spaces the
                    // polling rounds.
                    while (!proc.HasExited || !streamSTDOUT.EndOfStream || !streamERROR.EndOfStream)
                    {
                        string S = streamSTDOUT.ReadLine();
                        string E = streamERROR.ReadLine();
                        if (!String.IsNullOrEmpty(S))
                            Output.Add(new Tuple<string, bool>(S, false));
                        if (!String.IsNullOrEmpty(E))
                        {
                            Output.Add(new Tuple<string, bool>(E, true));
                            // Any non-empty error-stream line marks the call as failed, even when
                            // the exit code is 0.
                            hasErrors = false;
                        }
                        Thread.Sleep(10);
                    }
                }

                if (proc.ExitCode != 0)
                    hasErrors = false;

                // The exit code line is always appended, and is marked as an error line whenever
                // the call failed.
                Output.Add(new Tuple<string, bool>("ExitCode: " + proc.ExitCode.ToString(), !hasErrors));

                this.LastCommandType = Caller;
                this.LastMessages = CreateInfo(Output, !hasErrors);                    

                return hasErrors;
            }
        }
        /// <summary>
        /// The hasErrors argument here is true on failure. Example: exit code 1 with no other
        /// output gives "#FEHLER#" on one line, then "#ERROR#: ExitCode: 1".
        /// </summary>
        private string CreateInfo(List<Tuple<string, bool>> Output, bool hasErrors)
        {
            StringBuilder sbOut = new StringBuilder();
            sbOut.AppendLine(hasErrors ? Label_FEHLER : Label_ERFOLG);
            foreach (var Line in Output)
            {
                if (Line.Item2) sbOut.Append(Label_ERRORMESSAGE);
                sbOut.AppendLine(Line.Item1);
            }
            return sbOut.ToString();
        }

        public override string ToString()
        {
            return string.Format("LocalDbTool: {0}", path);
        }
    }
}
