/*
 * Hooks WinForms thread exceptions and AppDomain unhandled exceptions so that each one is logged,
 * PNG screenshots are saved to the logging folder, and the event is then handed on to
 * ErrorHandler. It also builds a message-box-style error dialog, repairs a broken user.config
 * under local app data by moving it into the logging folder, and lets the user choose a recent
 * recovery file to deserialize back into a dataset. AddGlobalErrorHandler runs
 * AddThreadErrorHandler first, and that call sets ErrorHandler.LoggingPath, which later logging
 * and GetLogMementoDataSet read from. ErrorHandler.LastScreenshot is also shared with
 * ErrorHandler.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Windows.Forms;
using SimmoTech.Utils.Data;
using SimmoTech.Utils.Serialization;

using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Remoting.Helpers;
using IxvoTia.Wo5.Constants;

using Application = System.Windows.Forms.Application;

namespace IxvoTia.OfficeKit.ErrorHandling;

public static class ApplicationErrorHandling
{
    /// <summary>
    /// Each thread has its own copy of this flag, starting false, so the exception-mode switch is
    /// tried once per thread.
    /// </summary>
    [ThreadStatic]
    private static bool ThreadErrorHandlerAdded;

    public static void AddThreadErrorHandler()
    {
        try
        {
            if (!ApplicationErrorHandling.ThreadErrorHandlerAdded)
            {
                // WinForms throws InvalidOperationException here if a window already exists on
                // this thread; the catch swallows it and the flag stays false, so a later call
                // tries again.
                Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
                ApplicationErrorHandling.ThreadErrorHandlerAdded = true;
            }
        }
        catch (InvalidOperationException)
        {
        }
        catch
        {
        }

        // Removing before adding keeps a single subscription however often this is called, because
        // removing a handler that is not attached does nothing.
        Application.ThreadException -= ApplicationErrorHandling.Application_ThreadException;
        Application.ThreadException += ApplicationErrorHandling.Application_ThreadException;

        // Runs on every call, even when the mode switch failed, so logging always has a path once
        // this method has run.
        ErrorHandler.LoggingPath = OfficeKitHelpers.GetApplicationDataPath(Wo5Consts.PrgSectionLogging);
        ErrorHandler.SetSoftwareInfo("office freund", Wo5Consts.Version_Wo5, 2.6, 1.4);
    }

    public static void AddGlobalErrorHandler()
    {
        // The thread handler is set up first so LoggingPath and the software info exist before
        // domain exceptions can arrive.
        ApplicationErrorHandling.AddThreadErrorHandler();
        AppDomain.CurrentDomain.UnhandledException -= ApplicationErrorHandling.CurrentDomain_UnhandledException;
        AppDomain.CurrentDomain.UnhandledException += ApplicationErrorHandling.CurrentDomain_UnhandledException;
    }

    [DebuggerStepThrough()]
    private static void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
    {
        // In .NETv2.0 ConfigurationException is not handled correctly on default,
        // if +applicationSettings+-Group is defined, but the group is empty
        // We handle it here to create a reasonable error message.
        if (e.Exception is System.Configuration.ConfigurationException confEx && ApplicationErrorHandling.HandleWindowsConfigSystemError(confEx))
        {
            return;
        }

        // These fatal exception types are thrown on instead of being logged; an inner
        // ConfigurationException is still offered for repair first, and the result of that repair
        // is ignored.
        if (e.Exception is ErrorHandler.FatalPluginErrorException || e.Exception is ErrorHandler.FatalAppDomainErrorException || e.Exception is ErrorHandler.ForceShutDownException)
        {
            if (e.Exception.InnerException is System.Configuration.ConfigurationException innerConf)
            {
                ApplicationErrorHandling.HandleWindowsConfigSystemError(innerConf);
            }

            throw e.Exception;
        }

        // Logging and the screenshot share one try, so a failure in either only produces a trace
        // error and forwarding still happens. LastScreenshot is set only when the screenshot
        // succeeded.
        try
        {
            ErrorHandler.WriteMessageFileToLog("UnhandledThreadException.err", ErrorHandler.GetDebugInfo(e.Exception));
            ApplicationErrorHandling.TakeScreenShot(Form.ActiveForm);
            ErrorHandler.LastScreenshot = DateTime.Now;
        }
        catch
        {
            Trace.TraceError("##ERROR## - Screenshot: Fehler-Screenshot konnte nicht erzeugt werden!");
        }

        ErrorHandler.Application_ThreadException(sender, e);
    }

    private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
    {
        try
        {
            // When ExceptionObject is not an Exception, the as-cast hands null to GetDebugInfo.
            if (e is not null)
            {
                ErrorHandler.WriteMessageFileToLog("UnhandledDomainException.err", ErrorHandler.GetDebugInfo(e.ExceptionObject as Exception));
            }
            else
            {
                ErrorHandler.WriteMessageFileToLog("UnhandledDomainException.err", "Übergebene Exception == null ! OutOfMemory?");
            }

            ApplicationErrorHandling.TakeScreenShot(Form.ActiveForm);
            ErrorHandler.LastScreenshot = DateTime.Now;
        }
        catch
        {
            Trace.TraceError("##ERROR## - Screenshot: Fehler-Screenshot konnte nicht erzeugt werden!");
        }

        ErrorHandler.CurrentDomain_UnhandledException(sender, e);
    }

    /// <summary>
    /// With no active form every screen is captured; otherwise only the screen that shows the given
    /// control is captured.
    /// </summary>
    private static void TakeScreenShot(Control windowToShoot)
    {
        string loggingPath = OfficeKitHelpers.GetApplicationDataPath(Wo5Consts.PrgSectionLogging);
        Screen[] screens;

        if (windowToShoot is null)
        {
            screens = Screen.AllScreens;
        }
        else
        {
            screens = new[] { Screen.FromControl(windowToShoot) };
        }

        // The "_{0}" placeholder becomes a 1-based screen number, so two screens give two files
        // formatted with 1 and 2.
        string template = ApplicationErrorHandling.GetLoggingFileNameForEntryWith("FehlerScreenshot", "png", 0, "_{0}");

        for (int i = 0; i < screens.Length; i++)
        {
            string fileName = string.Format(template, i + 1);

            // Each file write runs inside its own FileAccessRightsSession for that file name,
            // which is disposed right after the write.
            using (FileAccessRightsSession<LoggingAccessInfo>.New<Remoting.Helpers.ImpersonatedIO.OFAdmin>(fileName, true))
            {
                ApplicationErrorHandling.ScreenShot(screens[i], fileName);
            }

        }
    }

    /// <summary>
    /// Thin pass-through to ErrorHandler; Days2Keep defaults to 0 here, against 3 in
    /// WriteMessageFileToLog.
    /// </summary>
    public static string GetLoggingFileNameForEntryWith(string NameBase, string Ext, int Days2Keep = 0, string PlaceHolder = "")
    {
        return ErrorHandler.GetLoggingFileNameForEntryWith(NameBase, Ext, Days2Keep, PlaceHolder);
    }

    public static bool WriteMessageFileToLog(string LogName, string Message, int Days2Keep = 3)
    {
        return ErrorHandler.WriteMessageFileToLog(LogName, Message, Days2Keep);
    }

    /// <summary>
    /// The image is encoded to PNG in memory first, then written in one call that replaces any
    /// existing file with the same name.
    /// </summary>
    private static void ScreenShot(Screen screen, string fileName)
    {
        using Bitmap bitMap = ApplicationErrorHandling.ScreenShot(screen);

        byte[] data;
        using (MemoryStream memory = new())
        {
            bitMap.Save(memory, ImageFormat.Png);
            data = memory.ToArray();
        }

        System.IO.File.WriteAllBytes(fileName, data);
    }

    internal static Bitmap ScreenShot(Screen ScreenToShoot)
    {
        // Bounds carries the screen's desktop offset, which can be negative for monitors left of
        // or above the primary one, so the capture starts at the right place.
        Size size = new(ScreenToShoot.Bounds.Width, ScreenToShoot.Bounds.Height);
        return ApplicationErrorHandling.ScreenShot(ScreenToShoot.Bounds.X, ScreenToShoot.Bounds.Y, size);
    }

    internal static Bitmap ScreenShot(Form WindowToShoot)
    {
        Size size = new(WindowToShoot.Bounds.Width, WindowToShoot.Bounds.Height);
        // The Form overload takes its origin from Location and its size from Bounds.
        return ApplicationErrorHandling.ScreenShot(WindowToShoot.Location.X, WindowToShoot.Location.Y, size);
    }

    /// <summary>
    /// The caller owns the returned bitmap; the Graphics is released by the using before the bitmap
    /// is handed back.
    /// </summary>
    private static Bitmap ScreenShot(int X, int Y, Size ImageSize)
    {
        Bitmap bitMap = new(ImageSize.Width, ImageSize.Height, PixelFormat.Format24bppRgb);

        using (Graphics g = Graphics.FromImage(bitMap))
        {
            // Copies screen pixels starting at (X, Y) into the bitmap's top-left corner.
            g.CopyFromScreen(X, Y, 0, 0, ImageSize);
            System.Windows.Forms.Cursor cur = Cursor.Current;
            Point loc = Control.MousePosition;

            // The mouse position is turned into bitmap coordinates by subtracting the capture
            // origin and the cursor hotspot. Example: capture at (1920, 0), mouse at (2000, 300),
            // hotspot (1, 1) draws the cursor at (79, 299). With no current cursor nothing is
            // drawn.
            cur?.Draw(g, new Rectangle(Point.Subtract(loc, new Size(X + cur.HotSpot.X, Y + cur.HotSpot.Y)), cur.Size));

            return bitMap;
        }
    }

    public enum UserErrorDefaultButton
    {
        /// <summary>
        /// Default (0) leaves the accept button as the Buttons switch set it.
        /// </summary>
        Default,
        Button1 = 1,
        Button2 = 2,
        Button3 = 3
    }

    private static DialogResult ShowDialogInternal(string strWhatHappened, string strHowUserAffected, string strWhatUserCanDo, string strMoreDetails, MessageBoxButtons Buttons, MessageBoxIcon Icon, ApplicationErrorHandling.UserErrorDefaultButton DefaultButton)
    {
        // All four texts go through ReplaceStringVals, and empty details are first filled with
        // system info.
        ApplicationErrorHandling.ProcessStrings(ref strWhatHappened, ref strHowUserAffected, ref strWhatUserCanDo, ref strMoreDetails);
        using ExceptionDialog dialog = new();
        dialog.Text = ErrorHandler.ReplaceStringVals(dialog.Text);
        dialog.ErrorBox.Text = strWhatHappened;
        dialog.ScopeBox.Text = strHowUserAffected;
        dialog.ActionBox.Text = strWhatUserCanDo;
        dialog.txtMore.Text = strMoreDetails;
        // btn3 always takes the last or only choice and unused buttons are hidden. YesNoCancel and
        // YesNo set no AcceptButton, so Enter has a target there only through DefaultButton. Any
        // other MessageBoxButtons value keeps the dialog's own button setup.
        switch (Buttons)
        {
            case MessageBoxButtons.OK:
                dialog.btn3.Text = "OK";
                dialog.btn3.DialogResult = System.Windows.Forms.DialogResult.OK;
                dialog.btn2.Visible = false;
                dialog.btn1.Visible = false;
                dialog.AcceptButton = dialog.btn3;
                break;
            case MessageBoxButtons.OKCancel:
                dialog.btn3.Text = "Cancel";
                dialog.btn3.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                dialog.btn2.Text = "OK";
                dialog.btn2.DialogResult = System.Windows.Forms.DialogResult.OK;
                dialog.btn1.Visible = false;
                dialog.AcceptButton = dialog.btn2;
                dialog.CancelButton = dialog.btn3;
                break;
            case MessageBoxButtons.AbortRetryIgnore:
                dialog.btn1.Text = "&Abort";
                dialog.btn1.DialogResult = System.Windows.Forms.DialogResult.Abort;
                dialog.btn2.Text = "&Retry";
                dialog.btn2.DialogResult = System.Windows.Forms.DialogResult.Retry;
                dialog.btn3.Text = "&Ignore";
                dialog.btn3.DialogResult = System.Windows.Forms.DialogResult.Ignore;
                dialog.AcceptButton = dialog.btn2;
                dialog.CancelButton = dialog.btn3;
                break;
            case MessageBoxButtons.YesNoCancel:
                dialog.btn3.Text = "Cancel";
                dialog.btn3.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                dialog.btn2.Text = "&No";
                dialog.btn2.DialogResult = System.Windows.Forms.DialogResult.No;
                dialog.btn1.Text = "&Yes";
                dialog.btn1.DialogResult = System.Windows.Forms.DialogResult.Yes;
                dialog.CancelButton = dialog.btn3;
                break;
            case MessageBoxButtons.YesNo:
                dialog.btn3.Text = "&No";
                dialog.btn3.DialogResult = System.Windows.Forms.DialogResult.No;
                dialog.btn2.Text = "&Yes";
                dialog.btn2.DialogResult = System.Windows.Forms.DialogResult.Yes;
                dialog.btn1.Visible = false;
                break;
            case MessageBoxButtons.RetryCancel:
                dialog.btn3.Text = "Cancel";
                dialog.btn3.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                dialog.btn2.Text = "&Retry";
                dialog.btn2.DialogResult = System.Windows.Forms.DialogResult.Retry;
                dialog.btn1.Visible = false;
                dialog.AcceptButton = dialog.btn2;
                dialog.CancelButton = dialog.btn3;
                break;
        }

        // MessageBoxIcon.Error and Stop share Hand's value, Warning shares Exclamation's, and
        // Information shares Asterisk's, so those aliases match here too. None and any other value
        // get the error icon.
        if (Icon == MessageBoxIcon.Hand)
        {
            dialog.PictureBox1.Image = System.Drawing.SystemIcons.Error.ToBitmap();
        }
        else if (Icon == MessageBoxIcon.Exclamation)
        {
            dialog.PictureBox1.Image = System.Drawing.SystemIcons.Exclamation.ToBitmap();
        }
        else if (Icon == MessageBoxIcon.Asterisk)
        {
            dialog.PictureBox1.Image = System.Drawing.SystemIcons.Information.ToBitmap();
        }
        else if (Icon == MessageBoxIcon.Question)
        {
            dialog.PictureBox1.Image = System.Drawing.SystemIcons.Question.ToBitmap();
        }
        else
        {
            dialog.PictureBox1.Image = System.Drawing.SystemIcons.Error.ToBitmap();
        }

        switch (DefaultButton)
        {
            case ApplicationErrorHandling.UserErrorDefaultButton.Button1:
                dialog.AcceptButton = dialog.btn1;
                // TabIndex 0 gives the chosen default button first place in the tab order.
                dialog.btn1.TabIndex = 0;
                break;
            case ApplicationErrorHandling.UserErrorDefaultButton.Button2:
                dialog.AcceptButton = dialog.btn2;
                dialog.btn2.TabIndex = 0;
                break;
            case ApplicationErrorHandling.UserErrorDefaultButton.Button3:
                dialog.AcceptButton = dialog.btn3;
                dialog.btn3.TabIndex = 0;
                break;
        }

        DialogResult result = dialog.ShowDialog();
        // ToBitmap made a new bitmap for the picture box, so it is disposed here once the modal
        // dialog has closed.
        dialog.PictureBox1.Image?.Dispose();
        return result;
    }

    private static void ProcessStrings(ref string strWhatHappened, ref string strHowUserAffected, ref string strWhatUserCanDo, ref string strMoreDetails)
    {
        strWhatHappened = ErrorHandler.ReplaceStringVals(strWhatHappened);
        strHowUserAffected = ErrorHandler.ReplaceStringVals(strHowUserAffected);
        strWhatUserCanDo = ErrorHandler.ReplaceStringVals(strWhatUserCanDo);
        // The default is applied before replacement, so placeholders inside the system info text
        // are replaced too.
        strMoreDetails = ErrorHandler.ReplaceStringVals(ApplicationErrorHandling.GetDefaultMore(strMoreDetails));
    }

    private static string GetDefaultMore(string strMoreDetails)
    {
        // Null or empty details are replaced by ErrorHandler's system info text; any other text is
        // returned unchanged.
        if (string.IsNullOrEmpty(strMoreDetails))
        {
            StringBuilder sb = new();
            sb.Append(ErrorHandler.SysInfoToString(IsError: true));

            return sb.ToString();
        }

        return strMoreDetails;
    }

    /// <summary>
    /// Returns true only after a user.config inside %localAppData% was moved into the logging
    /// folder and the user was told. A missing file, a file elsewhere, any other file name, or any
    /// exception along the way returns false.
    /// </summary>
    public static bool HandleWindowsConfigSystemError(System.Configuration.ConfigurationException e)
    {
        try
        {
            System.Configuration.ConfigurationException configEx = e;

            if (!string.IsNullOrEmpty(configEx.Filename) && System.IO.File.Exists(configEx.Filename))
            {
                string localAppData = Environment.ExpandEnvironmentVariables("%localAppData%").ToLower();

                // Both sides are lowercased, so the prefix and name checks ignore case.
                if (configEx.Filename.ToLower().StartsWith(localAppData) && System.IO.Path.GetFileName(configEx.Filename).ToLower() == "user.config")
                {
                    string nameBase = (System.IO.Path.GetDirectoryName(configEx.Filename.Substring(localAppData.Length))).Replace('\\', '_').Replace('/', '_');

                    // The backup name and the info file written next are both kept for 30 days;
                    // the info file records the exception details and where the backup went.
                    string backup = GetLoggingFileNameForEntryWith(nameBase, ".config", 30);

                    WriteMessageFileToLog(nameBase + ".info", ErrorHandler.GetDebugInfo(configEx) + Environment.NewLine + Environment.NewLine + "Backup of user.config: " + backup, 30);

                    using (FileAccessRightsSession<AccessInfo<LoggingRights>>.New<Remoting.Helpers.ImpersonatedIO.OFAdmin>(backup, true))
                    {
                        // The file is moved rather than copied, so the broken config is gone from
                        // its place and the program will not read it again.
                        System.IO.File.Move(configEx.Filename, backup);
                    }

                    MessageBox.Show("Das Windows-Konfigurationssystem enthielt beschädigte Konfigurationsdateien für den aktuellen Vorgang." + Environment.NewLine + "Wir haben versucht den Fehler zu beheben. Bitte schließen Sie das Programm umgehend starten Sie es neu!", "Windows-Konfigurationssystem", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return true;
                }
            }
        }
        catch
        {
        }

        return false;
    }

    /// <summary>
    /// Lists the recovery files that match the name base, asks the user to pick one, and
    /// deserializes it. Returns null when there are no files, the user discards or cancels, nothing
    /// is selected, the object is not a FastSerializableDataSet, or any exception occurs.
    /// </summary>
    public static FastSerializableDataSet GetLogMementoDataSet(string MementoNameBase, int DayRange)
    {
        // AS dies ist nur für Menschen verwendbar, wird hier nichts geloggt!

        try
        {
            // Alle memento Dateien aus dem Logging-Ordner abfragen:
            string[] fileNames = Directory.GetFiles(ErrorHandler.LoggingPath, MementoNameBase + "*.DSmem", SearchOption.TopDirectoryOnly);

            // No matching "*.DSmem" file in the top level of the logging folder means there is
            // nothing to offer.
            if (fileNames is null || fileNames.Length == 0)
            {
                return null;
            }

            // Aus der Liste der Dateien eine Wiederherstellungsinfo-Liste erstellen
            List<WiederherstellungsInfo> infoList = new();

            foreach (string fileName in fileNames)
            {
                // Only files last written within one day are candidates, and files already marked
                // as restored are skipped.
                if (DateTime.Now.Subtract(System.IO.File.GetLastWriteTime(fileName)).TotalDays <= 1)
                {
                    WiederherstellungsInfo curInfo = new(fileName);

                    if (!curInfo.GetWiederhergestellt())
                    {
                        infoList.Add(curInfo);
                    }
                }
            }

            // Untersuchen, ob irgendwelche Files verwendbar sind ...
            if (infoList.Count == 0)
            {
                return null;
            }

            // Negating the comparison sorts the newest Erstellt first.
            infoList.Sort((a, b) => -a.Erstellt.CompareTo(b.Erstellt));

            WiederherstellungsInfo selectedInfo = null;
            // WiederherstellungsInfo als Liste von Wiederherstellungsdatasets ...
            using (WiederherstellungsAuswahl curSelection = new(infoList))
            {
                DialogResult ret = curSelection.ShowDialog();

                switch (ret)
                {
                    // Abort discards the chosen entry: it is marked as restored so it is not
                    // offered again, and nothing is returned.
                    case System.Windows.Forms.DialogResult.Abort:
                        if (curSelection.Selection is not null)
                        {
                            curSelection.Selection.AlsWiederhergestelltMarkieren();
                        }

                        return null;
                    case System.Windows.Forms.DialogResult.OK:
                        break;
                    default:
                        // Yes marks the selection as restored and still loads it, while OK loads
                        // it without marking. Any other result returns null.
                        if (ret == System.Windows.Forms.DialogResult.Yes)
                        {
                            if (curSelection.Selection is not null)
                            {
                                curSelection.Selection.AlsWiederhergestelltMarkieren();
                            }
                        }
                        else
                        {
                            return null;
                        }

                        break;
                }

                selectedInfo = curSelection.Selection;
            }

            if (selectedInfo is null)
            {
                return null;
            }

            byte[] bytets = selectedInfo.GetBytes();

            // WiederherstellungsInfo deserialisieren ...
            FastSerializableDataSet tmpDS = null;
            // The file bytes are read back as one serialized object; the as-cast yields null for
            // any other type.
            using (SerializationReader sr = new(bytets))
            {
                tmpDS = sr.ReadObject() as FastSerializableDataSet;
            }

            return tmpDS;
        }
        catch
        {
            // Failures are swallowed without logging and turn into null, the same result as "no
            // recovery".
            return null;
        }
    }
}
