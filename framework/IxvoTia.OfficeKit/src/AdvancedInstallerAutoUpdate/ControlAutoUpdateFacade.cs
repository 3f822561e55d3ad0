using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using IxvoTia.OfficeKit;
using IxvoTia.OfficeKit.Logon;

namespace AdvancedInstallerAutoUpdate
{
    public static class ControlAutoUpdateFacade
    {
        /// <summary>
        /// Environment-Variable, die auf das AutoUpdater-Programm verweist.
        /// </summary>
        public const string EnvironmentVariable_Updater = "OfficeFreundUpdaterExe";

        /// <summary>
        /// XML File Name, worin die Einstellungen des AutoUpdaters gespeichert sind.
        /// </summary>
        internal const string InfoFileName = "officefreundupdateconfiguration.aiu";

        /// <summary>
        /// Environment-Variable, die das Share mit den bereits heruntergeladenen
        /// Updates enthält.
        /// </summary>
        public const string EnvironmentVariable_DownloadFolder = "OfficeFreundUpdateDownloads";

        #region Extension Methods
        /// <summary>
        /// <para>
        /// Diese Methode ermittelt für eine Programminstanz, ob ein bereits vollständig
        /// heruntergeladenes Update verfügbar ist.
        /// </para>
        /// <para>
        /// Die Update-Downloads basieren auf der im Updater hinterlegten Konfiguration.
        /// </para>
        /// </summary>
        /// <param name="queryinfo">
        /// Angaben zur Programminstanz, die in die Kommandozeile des Updaters eingesetzt werden.
        /// </param>
        /// <returns>
        /// Ergebnis anhand des Rückgabecodes des Updaters.
        /// </returns>
        public static async Task<ResultCode> CheckForDownloadedUpdates(this UpdateQueryInfo queryinfo, TaskFactory factory = null)
        {
            // The argument parts are composite format strings filled from ObjectsForFormatter, so
            // {0:N} and {1:dd'/'MM'/'yyyy} must match the position and type of the objects there;
            // unlike the other checks this one casts to AutoUpdateQueryInfo but adds the license
            // switches unconditionally.
            string strArgs = CreateArgs(queryinfo as AutoUpdateQueryInfo, new string[] { "/justcheck", "-licensendate {1:dd'/'MM'/'yyyy} -installready" });

            // Joining a one-element array returns that element, so the argument string passes
            // through unchanged.
            var autoUpdateProcess = CreateProcess(string.Join(" ", new string[] { strArgs }));

            // Without a caller factory the wait runs as LongRunning on the default scheduler,
            // because WaitForExit blocks a thread for the whole updater run; a supplied factory
            // decides the scheduling itself.
            var tsk = (factory != null ? factory.StartNew(() => ControlAutoUpdateFacade.ProcessWaitTask(autoUpdateProcess)) :
                            Task<ResultCode>.Factory.StartNew(() => ControlAutoUpdateFacade.ProcessWaitTask(autoUpdateProcess),
                            CancellationToken.None, TaskCreationOptions.LongRunning, TaskScheduler.Default));
            // Awaiting resumes on the caller's synchronization context, so a Windows Forms caller
            // continues on its UI thread.
            return await tsk;
        }

        /// <summary>
        /// <para>
        /// Für eine Programminstanz ermitteln, ob es eine verfügbares Update gibt.
        /// </para>
        /// <para>
        /// Die Update-Downloads basieren auf der im Updater hinterlegten Konfiguration.
        /// </para>
        /// </summary>
        /// <param name="queryinfo">
        /// Angaben zur Programminstanz, die in die Kommandozeile des Updaters eingesetzt werden.
        /// </param>
        /// <returns>
        /// Ergebnis anhand des Rückgabecodes des Updaters.
        /// </returns>
        public static async Task<ResultCode> CheckForUpdates(this UpdateQueryInfo queryinfo, TaskFactory factory = null)
        {
            // The license switch is only added for AutoUpdateQueryInfo, whose formatter objects
            // supply the date at index 1; a plain UpdateQueryInfo gets only /justcheck.
            AutoUpdateQueryInfo auqi = queryinfo as AutoUpdateQueryInfo;
            List<string> cmdargs = new List<string>() { "/justcheck" };
            if (auqi != null)
            {
                // Formats index 1 as day/month/year with literal slashes, e.g. 5 March 2024 gives
                // "05/03/2024" regardless of culture.
                cmdargs.Add("-licensendate {1:dd'/'MM'/'yyyy}");
            }
            string strArgs = CreateArgs(queryinfo, cmdargs.ToArray());

            var autoUpdateProcess = CreateProcess(strArgs);

            var tsk = factory != null ? factory.StartNew(() => ProcessWaitTask(autoUpdateProcess)) :
                            Task<ResultCode>.Factory.StartNew(() => ProcessWaitTask(autoUpdateProcess),
                            CancellationToken.None, TaskCreationOptions.LongRunning, TaskScheduler.Default);
            return await tsk;
        }

        /// <summary>
        /// <para>
        /// Diese Methode startet den Abfragedialog für die Updates für eine Programminstanz.
        /// </para>
        /// <para>
        /// Die Update-Downloads basieren auf der im Updater hinterlegten Konfiguration.
        /// </para>
        /// </summary>
        /// <param name="queryinfo">
        /// Angaben zur Programminstanz, die in die Kommandozeile des Updaters eingesetzt werden.
        /// </param>
        /// <returns>
        /// Ergebnis des Abfragedialogs anhand des Rückgabecodes berechnen.
        /// </returns>
        public static async Task<ResultCode> StartUpdateDialog(this UpdateQueryInfo queryinfo, TaskFactory factory = null)
        {
            AutoUpdateQueryInfo auqi = queryinfo as AutoUpdateQueryInfo;
            // /checknow starts the interactive query dialog rather than a silent check.
            List<string> cmdargs = new List<string>() { "/checknow" };
            if (auqi != null)
            {
                // {0:N} writes index 0 as 32 hex digits without hyphens, which requires a Guid
                // there, followed by the date at index 1.
                cmdargs.Add("-licenseid {0:N} {1:dd'/'MM'/'yyyy}");
            }
            string strArgs = CreateArgs(queryinfo, cmdargs.ToArray());

            var autoUpdateProcess = CreateProcess(strArgs);

            var tsk = factory != null ? factory.StartNew(() => ProcessWaitTask(autoUpdateProcess)) :
                            Task<ResultCode>.Factory.StartNew(() => ProcessWaitTask(autoUpdateProcess),
                            CancellationToken.None, TaskCreationOptions.LongRunning, TaskScheduler.Default);
            return await tsk;
        }

        /// <summary>
        /// <para>
        /// Diese Methode startet die AutoUpdaters für eine Programminstanz.
        /// </para>
        /// <para>
        /// Die Update-Downloads basieren auf der im Updater hinterlegten Konfiguration.
        /// </para>
        /// </summary>
        /// <param name="queryinfo">
        /// Angaben zur Programminstanz, die in die Kommandozeile des Updaters eingesetzt werden.
        /// </param>
        /// <param name="checknow">
        /// Prüfintervall ignorieren und sofort prüfen.
        /// </param>
        /// <param name="justdownload">
        /// Keine Installation durchführen.
        /// </param>
        /// <returns>
        /// Ergebnis zurück liefern, ein Fehlercode oder <see cref="ResultCode.SilentCall_UpdateDisabled"/>
        /// </returns>
        /// <example>
        /// <code>
        /// Dim result = queryInfo.StartUpdateSilent()
        /// </code>
        /// </example>
        public static async Task<ResultCode> StartUpdateSilent(this UpdateQueryInfo queryinfo, bool checknow = true, bool justdownload = false, TaskFactory factory = null)
        {
            AutoUpdateQueryInfo auqi = queryinfo as AutoUpdateQueryInfo;
            List<string> cmdargs = new List<string>() { "/silentall" };
            // -nofreqcheck makes the updater ignore its configured check interval.
            if (checknow)
            {
                cmdargs.Add("-nofreqcheck");
            }
            if (justdownload)
            {
                cmdargs.Add("-justdownload");
            }
            if (auqi != null)
            {
                // The license switches are appended last, after the optional mode switches.
                cmdargs.Add("-licenseid {0:N} {1:dd'/'MM'/'yyyy}");
            }
            string strArgs = CreateArgs(queryinfo, cmdargs.ToArray());

            var autoUpdateProcess = CreateProcess(strArgs);

            var tsk = factory != null ? factory.StartNew(() => ProcessWaitTask(autoUpdateProcess)) :
                            Task<ResultCode>.Factory.StartNew(() => ProcessWaitTask(autoUpdateProcess),
                            CancellationToken.None, TaskCreationOptions.LongRunning, TaskScheduler.Default);
            return await tsk;
        }

        /// <summary>
        /// <para>
        /// Hiermit wird der Konfigurationsdialog des Updaters gestartet.
        /// </para>
        /// </summary>
        /// <returns>Enumerationswert mit dem Dialogergebnis</returns>
        /// <example>
        /// <code>
        /// Dim result = queryInfo.Configure()
        /// </code>
        /// </example>
        public static async Task<ResultCode> Configure(this UpdateQueryInfo queryinfo, TaskFactory factory = null)
        {
            string strArgs = CreateArgs(queryinfo, new string[] { "/configure" });

            var autoUpdateProcess = CreateProcess(strArgs);

            var tsk = (factory != null ? factory.StartNew(() => ProcessWaitTask(autoUpdateProcess)) :
                            Task<ResultCode>.Factory.StartNew(() => ProcessWaitTask(autoUpdateProcess),
                            CancellationToken.None, TaskCreationOptions.LongRunning, TaskScheduler.Default));

            return await tsk;
        }

        /// <summary>
        /// Sets the updater log level to Error, Trace and Debug; the quotes keep the pipe-separated
        /// value as one argument.
        /// </summary>
        public static async Task<ResultCode> SetDebug(this UpdateQueryInfo queryinfo, TaskFactory factory = null)
        {
            string strArgs = CreateArgs(queryinfo, new string[] { "/set loglevel \"Error|Trace|Debug\"" });

            var autoUpdateProcess = CreateProcess(strArgs);

            var tsk = (factory != null ? factory.StartNew(() => ProcessWaitTask(autoUpdateProcess)) :
                            Task<ResultCode>.Factory.StartNew(() => ProcessWaitTask(autoUpdateProcess),
                            CancellationToken.None, TaskCreationOptions.LongRunning, TaskScheduler.Default));
            return await tsk;
        }

        /// <summary>
        /// Each part is formatted separately and joined with single spaces; a part with a
        /// placeholder beyond ObjectsForFormatter throws FormatException before the updater starts.
        /// </summary>
        private static string CreateArgs(this UpdateQueryInfo queryinfo, params string[] ArgParts) {
            StringBuilder strArgs = new StringBuilder();
            Boolean first = true;
            foreach (var Part in ArgParts) {
                if (!first) {
                    strArgs.Append(' ');
                }
                // Literal braces in a part would have to be doubled because every part goes
                // through AppendFormat.
                strArgs.AppendFormat(Part, queryinfo.ObjectsForFormatter);
                first = false;
            }
            return strArgs.ToString();
        }
        #endregion

        #region Updater Properties
        /// <summary>
        /// <para>
        /// Pfad des Updaters.
        /// </para>
        /// <para>
        /// Der Pfad wird beim Setzen in der Umgebungsvariable hinterlegt.
        /// </para>
        /// </summary>
        public static string UpdaterPath
        {
            get{
                // A custom path takes precedence over the environment variable, so the setter has
                // no effect on the getter while a custom path is set.
                if (!string.IsNullOrEmpty(OfficeKitConsts.UPDATER_CustomPath))
                {
                    return OfficeKitConsts.UPDATER_CustomPath;
                }
                return Environment.GetEnvironmentVariable(EnvironmentVariable_Updater);
            }
            // Sets the variable for the current process only, which child processes started
            // afterwards inherit.
            set{ Environment.SetEnvironmentVariable(EnvironmentVariable_Updater, value); }
        }

        /// <summary>
        /// <para>
        /// Pfad, wo der Updater die Updates hernimmt.
        /// </para>
        /// </summary>
        public static string UpdaterDownloads
        {
            get { 
                // The setter is empty, so this value can only be changed via the custom path or
                // the environment variable.
                if (!string.IsNullOrEmpty(OfficeKitConsts.UPDATES_CustomPath))
                {
                    return OfficeKitConsts.UPDATES_CustomPath;
                }
                return Environment.GetEnvironmentVariable(EnvironmentVariable_DownloadFolder);
            }
            set { }
        }

        /// <summary>
        /// Diese Methode ermittelt einen eingerichteten <see cref="Process">Process</see>
        /// für den Start des AutoUpdater-Programmes.
        /// </summary>
        /// <returns>
        /// Konfigurierten Process zurückliefern.
        /// </returns>
        private static Process CreateProcess(string cmdlineargs)
        {
            // If UpdaterPath is null or empty, Start fails later and the error is turned into a
            // result code in ProcessWaitTask.
            ProcessStartInfo psi = new ProcessStartInfo(UpdaterPath, cmdlineargs);
            // EnableRaisingEvents allows the Exited event; the ExitCode is read after WaitForExit.
            Process process = new Process() { StartInfo = psi, EnableRaisingEvents = true }; //Hernach ist der Prozess – bestehend aus dem Programm und den Argumenten – angelegt.
            return process;
        } 
        #endregion

        /// <summary>
        /// <para>
        /// Startet die Processs und wartet bis dieser ein Ergebnis liefert, welches dann als <see cref="ResultCode"/>-Value zurückgeliefert wird.
        /// </para>
        /// </summary>
        /// <param name="autoUpdateProcess">
        /// Aktuell gültiger Process.
        /// </param>
        /// <returns>
        /// ResultCode mit Ergebnis des AutoUpdate
        /// </returns>
        private static ResultCode ProcessWaitTask(Process autoUpdateProcess)
        {
            try
            {
                // Any exception, such as a missing updater executable, is mapped to
                // ERROR_URL_NOT_FOUND rather than thrown to the caller.
                autoUpdateProcess.Start();
                autoUpdateProcess.WaitForExit();
                int exitCode = autoUpdateProcess.ExitCode;

                // The process object is not disposed here.
                return MapExitCode(exitCode);
            }
            catch (Exception)
            {
                return ResultCode.ERROR_URL_NOT_FOUND;
            }
        }

        /// <summary>
        /// <para>
        /// Diese Methode berechnet zu einem Rückgabewert ein Ergebnis.
        /// </para>
        /// </summary>
        /// <param name="exitCode">Rückgabewert der Processs (<see cref="Process.ExitCode"/>)</param>
        /// <returns>Anhand des Rückgabewertes ein entsprechender  <see cref="ResultCode"/>-Enum berechnen.</returns>
        private static ResultCode MapExitCode(int exitCode)
        {
            // A direct cast: the int exit code is reinterpreted as uint, e.g. -536870895 becomes
            // 3758096401 (NoUpdatesAvailable); codes not in the enum yield unnamed values.
            return (ResultCode)exitCode;
        }

        /// <summary>
        /// Only the listed codes count as errors; success codes and unnamed values return false.
        /// </summary>
        public static Boolean IsErrorCode(this ResultCode result)
        {
            switch (result)
            {
                case ResultCode.PATH_EXPAND_ERROR:
                case ResultCode.CONFIG_FILE_NOT_FOUND:
                case ResultCode.UNDEFINED_CONFIG_FILE_FORMAT:
                case ResultCode.UNDEFINED_FILE_VERSION:
                case ResultCode.UNABLE_TO_SAVE_FILE:
                case ResultCode.INVALID_COMMAND_LINE:
                case ResultCode.INVALID_CLIENT_CONFIG:
                case ResultCode.INVALID_SERVER_CONFIG:
                case ResultCode.ERROR_INVALID_UPDATE_ENTRY:
                case ResultCode.ERROR_URL_NOT_FOUND:
                case ResultCode.ERROR_ALREADY_RUNNING:
                case ResultCode.ERROR_LICENSE_CHECK_INSTALL_DENY:
                case ResultCode.ERROR_UNKNOWN:
                    return true;
                default:
                    return false;
            }
        }
    }
}
