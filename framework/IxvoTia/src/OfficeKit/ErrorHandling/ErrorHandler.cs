using System;
using System.Configuration;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using static IxvoTia.OfficeKit.Logon.PrincipalAccess.LicenseManagement;

namespace IxvoTia.OfficeKit.ErrorHandling
{
    /// <summary>
    /// Die Fehlerbehandlung des Frameworks: Fehlermeldungen an den Benutzer, Fehlerprotokolle im
    /// Logging-Ordner und die Ausnahmen, mit denen Plugins das Framework steuern (Abbruch,
    /// erzwungenes Beenden ...).
    /// </summary>
    public static class ErrorHandler
    {
        #region Ausnahmen

        /// <summary>
        /// Ein Plugin ist so schwer gestört, dass es beendet werden muss.
        /// </summary>
        [Serializable]
        public class FatalPluginErrorException : Exception
        {
            public FatalPluginErrorException() : base("Schwerer Fehler im Plugin.") { }
            public FatalPluginErrorException(Exception innerException) : base(innerException?.Message ?? "Schwerer Fehler im Plugin.", innerException) { }
            protected FatalPluginErrorException(SerializationInfo info, StreamingContext context) : base(info, context) { }
        }

        /// <summary>
        /// Die AppDomain eines Plugins ist so schwer gestört, dass sie entladen werden muss.
        /// </summary>
        [Serializable]
        public class FatalAppDomainErrorException : Exception
        {
            public FatalAppDomainErrorException() : base("Schwerer Fehler in der Anwendungsdomäne.") { }
            public FatalAppDomainErrorException(Exception innerException) : base(innerException?.Message ?? "Schwerer Fehler in der Anwendungsdomäne.", innerException) { }
            protected FatalAppDomainErrorException(SerializationInfo info, StreamingContext context) : base(info, context) { }
        }

        /// <summary>
        /// Das Programm muss beendet werden; ShowMessage sagt, ob der Benutzer den Grund noch sehen
        /// soll.
        /// </summary>
        [Serializable]
        public class ForceShutDownException : Exception
        {
            public ForceShutDownException(string Message) : this(Message, true) { }

            public ForceShutDownException(string Message, bool ShowMessage) : base(Message)
            {
                this.ShowMessage = ShowMessage;
            }

            public ForceShutDownException(Exception innerException, bool ShowMessage) : base(innerException?.Message, innerException)
            {
                this.ShowMessage = ShowMessage;
            }

            protected ForceShutDownException(SerializationInfo info, StreamingContext context) : base(info, context)
            {
                ShowMessage = info.GetBoolean(nameof(ShowMessage));
            }

            public bool ShowMessage { get; private set; }

            public override void GetObjectData(SerializationInfo info, StreamingContext context)
            {
                base.GetObjectData(info, context);
                info.AddValue(nameof(ShowMessage), ShowMessage);
            }
        }

        /// <summary>
        /// Der laufende Vorgang wird abgebrochen (z.B. vom Benutzer); keine Fehlermeldung.
        /// </summary>
        [Serializable]
        public class AbortException : Exception
        {
            public AbortException() : base("Vorgang abgebrochen.") { }
            public AbortException(string Message) : base(Message) { }
            protected AbortException(SerializationInfo info, StreamingContext context) : base(info, context) { }
        }

        /// <summary>
        /// Der Fehler wurde dem Benutzer schon gemeldet; der Aufrufer soll versuchen, weiterzumachen.
        /// </summary>
        [Serializable]
        public class TryToHandleException : Exception
        {
            public TryToHandleException() : base("Fehler gemeldet, es wird versucht fortzufahren.") { }
            protected TryToHandleException(SerializationInfo info, StreamingContext context) : base(info, context) { }
        }

        /// <summary>
        /// Dem angemeldeten Benutzer fehlt ein Recht.
        /// </summary>
        [Serializable]
        public class UserRightDeniedException : Exception
        {
            public UserRightDeniedException(string Message) : base(Message) { }
            protected UserRightDeniedException(SerializationInfo info, StreamingContext context) : base(info, context) { }
        }

        #endregion

        #region Antworten, Protokoll-Arten

        /// <summary>
        /// Die Antwort des Benutzers auf eine Fehlermeldung: weitermachen, wiederholen oder
        /// abbrechen. Gleichbedeutende Namen haben denselben Wert.
        /// </summary>
        public enum ErrorHandlingResults
        {
            /// <summary>Weitermachen; der Aufrufer versucht, den Fehler zu behandeln.</summary>
            TryToHandle,
            Ignore = TryToHandle,
            Continue = TryToHandle,
            /// <summary>Den Vorgang wiederholen.</summary>
            Retry,
            /// <summary>Abbrechen bzw. beenden.</summary>
            Abort,
            Cancel = Abort,
            Exit = Abort,
        }

        /// <summary>
        /// Wie lange ein Protokolleintrag aufgehoben wird (in Tagen, als Days2Keep übergeben).
        /// </summary>
        public enum LogOption
        {
            /// <summary>Ein kurzer Texteintrag, einen Tag aufgehoben.</summary>
            SimpleText = 1,
        }

        /// <summary>
        /// Die Schwere eines Protokolleintrags; Fehler werden länger aufgehoben.
        /// </summary>
        public enum LogLevel
        {
            Headlines,
            Error,
            Light,
        }

        #endregion

        #region Einstellungen

        private static string _LoggingPath;

        /// <summary>
        /// Der Ordner der Fehlerprotokolle; ohne Einstellung der Temp-Ordner.
        /// </summary>
        public static string LoggingPath
        {
            get { return string.IsNullOrEmpty(_LoggingPath) ? Path.GetTempPath() : _LoggingPath; }
            set { _LoggingPath = value; }
        }

        /// <summary>Zeitpunkt des letzten Fehler-Screenshots.</summary>
        public static DateTime LastScreenshot { get; set; }

        private static string SoftwareName = "IxvoTia OfficeKit";
        private static string SoftwareVersion = string.Empty;
        private static double FrameworkVersion;
        private static double DataVersion;

        /// <summary>
        /// Name und Versionen des Programms für Fehlermeldungen und Protokolle.
        /// </summary>
        public static void SetSoftwareInfo(string Name, string Version, double FrameworkVersion, double DataVersion)
        {
            SoftwareName = Name ?? string.Empty;
            SoftwareVersion = Version ?? string.Empty;
            ErrorHandler.FrameworkVersion = FrameworkVersion;
            ErrorHandler.DataVersion = DataVersion;
        }

        /// <summary>
        /// Beseitigt Fehler in den Konfigurationsdateien von Windows (z.B. eine beschädigte
        /// user.config); true, wenn der Fehler behoben wurde.
        /// </summary>
        public static Func<ConfigurationException, bool> ConfigErrorCallback { get; set; }

        /// <summary>
        /// Über dieses Ereignis lassen AppDomains der Plugins Objekte in der Hauptdomäne erzeugen.
        /// </summary>
        public static event PluginCreationRequestHandler CallToLocalErrorHandler;

        #endregion

        #region Texte

        /// <summary>
        /// Setzt die Angaben zum Programm in einen Meldungstext ein: (app), (version).
        /// </summary>
        public static string ReplaceStringVals(string Text)
        {
            if (string.IsNullOrEmpty(Text))
                return Text;
            return Text.Replace("(app)", SoftwareName).Replace("(version)", SoftwareVersion);
        }

        /// <summary>
        /// Die Meldungen des Fehlers und aller inneren Fehler, je eine Zeile.
        /// </summary>
        public static string GetErrorMessages(Exception ex)
        {
            StringBuilder sb = new StringBuilder();
            for (Exception e = ex; e != null; e = e.InnerException)
            {
                if (sb.Length > 0)
                    sb.AppendLine();
                sb.Append(e.Message);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Art und Meldung des Fehlers und aller inneren Fehler, ohne Aufrufliste.
        /// </summary>
        public static string GetErrorDescription(Exception ex)
        {
            if (ex == null)
                return string.Empty;
            StringBuilder sb = new StringBuilder();
            for (Exception e = ex; e != null; e = e.InnerException)
            {
                if (sb.Length > 0)
                    sb.AppendLine().Append("--> ");
                sb.Append(e.GetType().FullName).Append(": ").Append(e.Message);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Alles zum Fehler für das Protokoll: Art, Meldung, Quelle und Aufrufliste des Fehlers und
        /// aller inneren Fehler, dazu die Systemangaben.
        /// </summary>
        public static string GetDebugInfo(this Exception ex)
        {
            StringBuilder sb = new StringBuilder();
            if (ex == null)
            {
                sb.AppendLine("(kein Fehlerobjekt)");
            }
            int Level = 0;
            for (Exception e = ex; e != null; e = e.InnerException, Level++)
            {
                sb.AppendLine(Level == 0 ? "Fehler:" : $"Innerer Fehler ({Level}):");
                sb.AppendLine("  Art:     " + e.GetType().FullName);
                sb.AppendLine("  Meldung: " + e.Message);
                if (!string.IsNullOrEmpty(e.Source))
                    sb.AppendLine("  Quelle:  " + e.Source);
                if (e.TargetSite != null)
                    sb.AppendLine("  Methode: " + e.TargetSite.DeclaringType?.FullName + "." + e.TargetSite.Name);
                if (!string.IsNullOrEmpty(e.StackTrace))
                {
                    sb.AppendLine("  Aufrufliste:");
                    sb.AppendLine(e.StackTrace);
                }
            }
            sb.AppendLine();
            sb.Append(SysInfoToString(IsError: true));
            return sb.ToString();
        }

        /// <summary>
        /// Programm, Zeit, Rechner, Benutzer, Betriebssystem und Laufzeit; bei einem Fehler auch
        /// Thread und AppDomain.
        /// </summary>
        public static string SysInfoToString(bool IsError)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine($"Programm:        {SoftwareName} {SoftwareVersion} (Framework {FrameworkVersion}, Daten {DataVersion})");
            sb.AppendLine($"Zeit:            {DateTime.Now:dd.MM.yyyy HH:mm:ss}");
            sb.AppendLine($"Rechner:         {Environment.MachineName}");
            sb.AppendLine($"Benutzer:        {Environment.UserDomainName}\\{Environment.UserName}");
            sb.AppendLine($"Betriebssystem:  {Environment.OSVersion} ({(Environment.Is64BitProcess ? "64" : "32")} Bit)");
            sb.AppendLine($"Laufzeit:        {Environment.Version}");
            if (IsError)
            {
                sb.AppendLine($"Thread:          {Thread.CurrentThread.ManagedThreadId} {Thread.CurrentThread.Name}");
                sb.AppendLine($"AppDomain:       {AppDomain.CurrentDomain.FriendlyName}");
            }
            return sb.ToString();
        }

        #endregion

        #region Protokolle

        /// <summary>
        /// Der Pfad für einen neuen Protokolleintrag: Name_Zeitstempel[PlaceHolder].Ext im
        /// Logging-Ordner. Mit Days2Keep &gt; 0 werden ältere Einträge gleichen Namens gelöscht.
        /// </summary>
        public static string GetLoggingFileNameForEntryWith(string NameBase, string Ext, int Days2Keep = 0, string PlaceHolder = "")
        {
            string Folder = LoggingPath;
            Directory.CreateDirectory(Folder);
            Ext = (Ext ?? string.Empty).TrimStart('.');
            if (Days2Keep > 0)
                DeleteOldEntries(Folder, NameBase, Ext, Days2Keep);
            string FileName = $"{NameBase}_{DateTime.Now:yyyyMMdd_HHmmss_fff}{PlaceHolder}";
            if (Ext.Length > 0)
                FileName += "." + Ext;
            return Path.Combine(Folder, FileName);
        }

        private static void DeleteOldEntries(string Folder, string NameBase, string Ext, int Days2Keep)
        {
            try
            {
                string Pattern = NameBase + "_*" + (Ext.Length > 0 ? "." + Ext : string.Empty);
                foreach (string Old in Directory.GetFiles(Folder, Pattern, SearchOption.TopDirectoryOnly))
                {
                    if (DateTime.Now.Subtract(File.GetLastWriteTime(Old)).TotalDays > Days2Keep)
                        File.Delete(Old);
                }
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }

        /// <summary>
        /// Schreibt einen Text als eigenen Protokolleintrag (LogName: Name.Endung); false, wenn das
        /// Schreiben scheiterte.
        /// </summary>
        public static bool WriteMessageFileToLog(string LogName, string Message, int Days2Keep = 3, string PlaceHolder = null)
        {
            try
            {
                string FileName = GetLoggingFileNameForEntryWith(Path.GetFileNameWithoutExtension(LogName), Path.GetExtension(LogName), Days2Keep, PlaceHolder ?? string.Empty);
                File.WriteAllText(FileName, Message ?? string.Empty, Encoding.UTF8);
                return true;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.TraceError("ErrorHandler: Protokoll {0} konnte nicht geschrieben werden: {1}", LogName, ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Schreibt Bytes als eigenen Protokolleintrag; false, wenn das Schreiben scheiterte.
        /// </summary>
        public static bool WriteBytesFileToLog(string LogName, byte[] Data, int Days2Keep = 3)
        {
            try
            {
                File.WriteAllBytes(GetLoggingFileNameForEntryWith(Path.GetFileNameWithoutExtension(LogName), Path.GetExtension(LogName), Days2Keep, string.Empty), Data ?? new byte[0]);
                return true;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.TraceError("ErrorHandler: Protokoll {0} konnte nicht geschrieben werden: {1}", LogName, ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Schreibt Objekte als JSON-Protokolleintrag (LogName.json).
        /// </summary>
        public static bool WriteJsonFileToLog(string LogName, object[] Objects, int Days2Keep = 3)
        {
            return WriteMessageFileToLog(LogName + ".json", Newtonsoft.Json.JsonConvert.SerializeObject(Objects, Newtonsoft.Json.Formatting.Indented), Days2Keep);
        }

        /// <summary>
        /// Wie WriteMessageFileToLog mit Tagen; Fehler werden 30 Tage, Übersichten 3 Tage
        /// aufgehoben.
        /// </summary>
        public static bool WriteMessageFileToLog(string LogName, string Message, LogLevel Level, string PlaceHolder = null)
        {
            return WriteMessageFileToLog(LogName, Message, Level == LogLevel.Error ? 30 : 3, PlaceHolder);
        }

        /// <summary>
        /// Wie WriteMessageFileToLog mit Tagen, nach der Schwere eines Ereignisses: Fehler 30 Tage,
        /// Warnungen 7 Tage, alles andere 3 Tage.
        /// </summary>
        public static bool WriteMessageFileToLog(string LogName, string Message, System.Diagnostics.Tracing.EventLevel Level, string PlaceHolder = null)
        {
            int Days2Keep = Level == System.Diagnostics.Tracing.EventLevel.Critical || Level == System.Diagnostics.Tracing.EventLevel.Error ? 30
                : Level == System.Diagnostics.Tracing.EventLevel.Warning ? 7 : 3;
            return WriteMessageFileToLog(LogName, Message, Days2Keep, PlaceHolder);
        }

        #endregion

        #region Meldungen

        public static ErrorHandlingResults ShowError(Exception ex, string Context)
        {
            return ShowError(ex, Context, "Fehler");
        }

        /// <summary>
        /// Protokolliert den Fehler und fragt den Benutzer, wie es weitergeht.
        /// </summary>
        public static ErrorHandlingResults ShowError(Exception ex, string Context, string Header)
        {
            WriteMessageFileToLog("ShowError.err", (Context ?? string.Empty) + Environment.NewLine + GetDebugInfo(ex));
            return Ask(GetErrorMessages(ex), Context, Header);
        }

        public static ErrorHandlingResults ShowError(string Message, string Context)
        {
            return ShowError(Message, Context, "Fehler");
        }

        public static ErrorHandlingResults ShowError(string Message, string Context, string Header)
        {
            WriteMessageFileToLog("ShowError.err", (Context ?? string.Empty) + Environment.NewLine + Message + Environment.NewLine + Environment.NewLine + SysInfoToString(IsError: false));
            return Ask(Message, Context, Header);
        }

        /// <summary>
        /// Abbrechen bricht ab (bzw. beendet), Wiederholen wiederholt, Ignorieren macht weiter.
        /// </summary>
        private static ErrorHandlingResults Ask(string Message, string Context, string Header)
        {
            string Text = ReplaceStringVals(Message)
                + Environment.NewLine + Environment.NewLine + "Bereich: " + Context
                + Environment.NewLine + Environment.NewLine + "Abbrechen: Vorgang abbrechen / beenden" + Environment.NewLine + "Wiederholen: erneut versuchen" + Environment.NewLine + "Ignorieren: fortfahren";
            string Caption = ReplaceStringVals("(app) - " + (string.IsNullOrEmpty(Header) ? "Fehler" : Header));
            switch (MessageBox.Show(Text, Caption, MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Error, MessageBoxDefaultButton.Button3))
            {
                case DialogResult.Abort:
                    return ErrorHandlingResults.Abort;
                case DialogResult.Retry:
                    return ErrorHandlingResults.Retry;
                default:
                    return ErrorHandlingResults.TryToHandle;
            }
        }

        /// <summary>
        /// Fehler, die ein Thread der Oberfläche nicht selbst behandelt hat. Konfigurationsfehler
        /// gehen an ConfigErrorCallback; sonst wird gemeldet und auf Abbrechen das Programm beendet.
        /// </summary>
        public static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            Exception ex = e.Exception;
            for (Exception c = ex; c != null; c = c.InnerException)
            {
                if (c is ConfigurationException ce && ConfigErrorCallback != null && ConfigErrorCallback(ce))
                    return;
                // Ein Abbruch bleibt auch eingepackt stumm (PrintHandling reicht ihn als PrintException weiter).
                if (c is AbortException)
                    return;
            }
            if (ex is TryToHandleException)
                return;
            if (ex is ForceShutDownException sd)
            {
                if (sd.ShowMessage)
                    MessageBox.Show(ReplaceStringVals(sd.Message), ReplaceStringVals("(app)"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
                Application.Exit();
                return;
            }
            if (ShowError(ex, "Unbehandelter Fehler", "Unbehandelter Fehler") == ErrorHandlingResults.Abort)
                Application.Exit();
        }

        /// <summary>
        /// Fehler, die keine Behandlung mehr fanden: sie werden protokolliert und, wenn das Programm
        /// deshalb endet, gemeldet.
        /// </summary>
        public static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Exception ex = e?.ExceptionObject as Exception;
            WriteMessageFileToLog("UnhandledException.err", GetDebugInfo(ex), LogLevel.Error);
            if (e != null && e.IsTerminating && Environment.UserInteractive)
            {
                try
                {
                    MessageBox.Show(ReplaceStringVals("(app) muss wegen eines schweren Fehlers beendet werden:" + Environment.NewLine + Environment.NewLine + GetErrorMessages(ex)),
                        ReplaceStringVals("(app)"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
                catch
                {
                }
            }
        }

        #endregion
    }
}
