using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.IO;
using System.Security.Permissions;
using System.Reflection.Emit;
using System.Security;
using System.Management;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Collections;
using System.Net.Mail;
using System.Threading;
using System.Resources;
using System.Security.Principal;
using System.Threading.Tasks;



using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Remoting;



using IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO;
using IxvoTia.OfficeKit.RemoteLoader;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.Wo5.Constants;


namespace IxvoTia.OfficeKit
{
  public sealed class Startup : ApplicationContext
  {
    /// <summary>
    /// Runs queued tasks in order on one foreground STA thread; each task is paired with its
    /// context and finish callback through three parallel queues that must always be enqueued and
    /// dequeued together.
    /// </summary>
    internal sealed class FrameworkThread : IDisposable
    {
      internal delegate void ThreadFinished(object StartContext);

      private ManualResetEvent WaitingForTask
        = new ManualResetEvent(false);
      Queue<ParameterizedThreadStart> Tasks
        = new Queue<ParameterizedThreadStart>();
      Queue<ThreadFinished> Notifys
        = new Queue<ThreadFinished>();
      Queue<object> TaskContexts
       = new Queue<object>();
      bool MainTaskDone = false;
      Startup Owner;
      Thread LoopThread;
      bool disposed = false;

      public FrameworkThread(Startup Owner)
      {
        this.Owner = Owner;
        LoopThread = new Thread(TaskLoop);
        // STA is set before Start because the apartment cannot be changed once the thread runs;
        // COM and UI work from tasks depends on it.
        LoopThread.SetApartmentState(ApartmentState.STA);
        LoopThread.IsBackground = false;
        LoopThread.Name = "OfficeKit";
        LoopThread.Start();
      }

      public void AddTask(ParameterizedThreadStart Task
        ,
        ThreadFinished NotifyFinished, object TaskContext)
      {
        lock (Tasks)
        {
          Tasks.Enqueue(Task);
          TaskContexts.Enqueue(TaskContext); Notifys.Enqueue(NotifyFinished);
          WaitingForTask.Set();
        }
      }
      public void AddMainTask(ParameterizedThreadStart Task
        ,
        ThreadFinished NotifyFinished, object TaskContext)
      {
        // Wraps the caller's callback so the flag is set first; the forced idle shutdown in
        // WaitForTask only applies after this has run.
        ThreadFinished SetFlag = (context) =>
        {
          MainTaskDone = true;
          if (NotifyFinished != null)
            NotifyFinished(context);
        };
        AddTask(Task, SetFlag, TaskContext);
      }
      private void WaitForTask()
      {
        int nCountToLog = 0;
        // The loop polls every 25 ms until a task is signalled or the worker is disposed; a
        // cleared field (set to null on dispose) also ends it, so callers must expect a return
        // with no task queued.
        ManualResetEvent waitHandle;
        while ((waitHandle = WaitingForTask) != null &&
              !WaitSignalled(waitHandle) &&
              !disposed)
        {
          if (Owner.disposed) { Dispose(); return; }
          if (Owner != null)
          {
            // A missing splash screen, or one disposed while the session asked to abort, means no
            // login can follow, so the worker stops and the message loop is ended.
            if (Owner.SplashScreen == null
            || (Owner.SplashScreen.IsDisposed &&
               OfficeKitSession.AbortSplash))
            {
              Owner.SplashScreen = null; Dispose(); Owner.ExitThread();
            }
          }
          // The counter wraps at 250, so 249 polls of 25 ms is about 6.2 seconds; only once the
          // main task has finished does an idle worker force the whole application context to
          // exit.
          if (nCountToLog == 249 && MainTaskDone)
          {
            if (Debugger.IsAttached) Debugger.Break();
            Trace.TraceWarning(
              "TaskLoop->Force Shutdown nach 5 Sekunden");
            Dispose();
            Owner.ExitThread();
            return;
          }
          nCountToLog = (nCountToLog + 1) % 250;
        }
      }
      private static bool WaitSignalled(ManualResetEvent waitHandle)
      {
        try { return waitHandle.WaitOne(25, true); }
        catch (ObjectDisposedException) { return true; }
      }
      void TaskLoop()
      {
        ApplicationErrorHandling.AddGlobalErrorHandler();
        WaitForTask();
        // The queue is drained one item at a time; after each task the worker waits again, and an
        // empty queue after waiting ends the loop and the thread.
        while (Tasks.Count > 0)
        {
          ParameterizedThreadStart Task;
          ThreadFinished NotifyFinished; object TaskContext;
          lock (Tasks)
          {
            Task = Tasks.Dequeue();
            TaskContext = TaskContexts.Dequeue();
            NotifyFinished = Notifys.Dequeue();
            // The event is reset under the same lock used by AddTask, so a task enqueued
            // concurrently cannot be lost between the dequeue and the reset.
            ManualResetEvent waitHandle = WaitingForTask;
            if (Tasks.Count == 0 && !disposed && waitHandle != null)
              try { waitHandle.Reset(); } catch (ObjectDisposedException) { }
          }
          if (Task != null)
          {
            Exception TaskError = null;
            try
            {
              Task(TaskContext);
            }
            catch (Exception ex)
            {
              TaskError = ex;
              try
              {
                ex.Data["TaskLoop.Disposed"] = disposed;
                ex.Data["TaskLoop.CurrentContext"] = TaskContext;
                ex.Data["TaskLoop.TaskCount"] = Tasks == null ? 0 : Tasks.Count;
                Trace.TraceError(ErrorHandler.GetDebugInfo(ex));
              }
              catch { }
            }
            try
            {
              // The notify callback receives the exception instead of the context when the task
              // failed, so handlers must check the argument's type.
              NotifyFinished?.Invoke(TaskError != null ? TaskError : TaskContext);
            }
            catch (Exception ex)
            {
              ex.Data["TaskLoop.Disposed"] = disposed;
              ex.Data["TaskLoop.TaskCount"] = Tasks == null ? 0 : Tasks.Count;
              Trace.TraceError(ErrorHandler.GetDebugInfo(ex));
            }

            // An exception whose message is exactly this text is treated as expected and is
            // neither logged again nor shown.
            if (TaskError != null && TaskError.Message != "DB_BackupAutomaticCheck")
            {
              string errinfo = ErrorHandler.GetDebugInfo(TaskError);
              Trace.TraceError(errinfo);
              ApplicationErrorHandling.WriteMessageFileToLog("Startup.TaskLoop.Error", errinfo);
              // A forced-shutdown wrapper is unwrapped so a configuration error carried inside it
              // still reaches the configuration error display.
              if (TaskError is ErrorHandler.ForceShutDownException sderr)
                TaskError = sderr.InnerException;

              // wenn es einen ConfigurationError gibt, dann soll über diesen Weg angezeigt werden
              // und nicht mit ErrorText
              if (TaskError is ConfigurationException cfgerr)
                ApplicationErrorHandling.HandleWindowsConfigSystemError(cfgerr);
            }
          }
          WaitForTask();
        }
        Trace.TraceInformation("TaskLoop: doing Exit-Cleanup");
        try
        {
          LoopThread = null;
          ManualResetEvent waiting = WaitingForTask;
          if (waiting != null)
          {
            WaitingForTask = null;
            waiting.Dispose();
          }
          Tasks = null; TaskContexts = null;
        }
        catch { }
        Trace.TraceInformation("TaskLoop: Exit");
      }
      public void Dispose()
      {
        Dispose(true); GC.SuppressFinalize(this);
      }
      ~FrameworkThread()
      {
        Dispose(false);
      }
      void Dispose(bool disposing)
      {
        Trace.TraceInformation("TaskLoop: Disposing!");
        try
        {
          disposed = true;
        }
        catch (Exception dispex)
        {
          Trace.TraceError(ErrorHandler.GetDebugInfo(dispex));
        }
        try
        {
          // Setting the event before disposing wakes a worker blocked in WaitOne so it can see the
          // disposed flag and leave.
          ManualResetEvent waiting = WaitingForTask;
          if (waiting != null)
          {
            waiting.Set();
            WaitingForTask = null;
            waiting.Dispose();
          }
        }
        catch (Exception dispex)
        {
          Trace.TraceError(ErrorHandler.GetDebugInfo(dispex));
        }
        Trace.TraceInformation("TaskLoop: Disposed!");
      }

      internal Thread GetThread()
      {
        return LoopThread;
      }
    }
    FrameworkThread OfficeKitThread;
    public static void InitGlobalErrorHandling()
    {
      // Setze den allgemeinen Ausführungsthreadnamen, falls bis zu 
      // diesem Zeitpunkt noch kein anderer Name belegt wurde...
      try { Thread.CurrentThread.Name = "Framework Startup"; } catch { } //ignore

      // Immer "Plugins" also Unterordner in die AppDomain aufnehmen,
      // so daß Add In´s (Plugins) in den Unterordner geladen werden können...
      AppDomain.CurrentDomain.AppendPrivatePath("Plugins");

      AfterPrivatePath_InitGlobalErrorHandling();
      // Manager mal vorher instanzieren
      ComponentManager cm = ComponentManager.GetInstance();
    }

    private static void AfterPrivatePath_InitGlobalErrorHandling()
    {
      // Fehlerereignisbehandlung initialisieren
      Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
      Application.ThreadException += new ThreadExceptionEventHandler(ErrorHandler.Application_ThreadException);
      AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(ErrorHandler.CurrentDomain_UnhandledException);
      ErrorHandler.LoggingPath = OfficeKitHelpers.GetApplicationDataPath(Wo5Consts.PrgSectionLogging);
      ErrorHandler.SetSoftwareInfo("office freund", Wo5Consts.Version_Wo5, 2.6, 1.4);

      // die Flyin-Infos von nicht instanzierten Loader-Klassenobjekten auch mit einer bestimmten Priorität in den Trace-Stream schreiben...
      Loader.HandleTrace();
    }

    public SplashScreenBase SplashScreen { get; private set; }
    public static void TraceExit()
    {
      Trace.TraceInformation("Exit mit Exitcode: " + Environment.ExitCode.ToString());
    }
    static public void RunFramework(SplashScreenBase SplashScreen, string[] args)
    {
      Test_IsDomainController();

      try
      {
        using (ApplicationContext frmOfficeKit = new Startup(SplashScreen))
        {
          Application.Run(frmOfficeKit);
        }
      }
      catch (Exception ex)
      {
        string errinfo = ErrorHandler.GetDebugInfo(ex);
        Trace.TraceError(errinfo);
        ApplicationErrorHandling.WriteMessageFileToLog("Application.Run.Error", errinfo);
      }
      finally
      {
        // wenn der Isolated Store fehl schlägt, dann wird ein Fehler "Keine Berechtigung für Applikation" ausgelöst...
        // danach muss der AppDomain-Unload aber auf jeden Fall wiederholt werden, wenn er zuerst fehlgeschlagen sein sollte!!!
        OfficeKitManagement.Closing = true;
        // Unloading is retried up to 15 times because a first attempt can fail on isolated storage
        // permissions; the first success stops the loop.
        for (int lp = 0; lp < 15; lp++)
          try
          {
            Managers.Components.TryUnloadAllDomains();
            break;
          }
          catch (Exception) { }
      }
      Trace.TraceInformation("RunFramework->Exit");
    }

    private static void Test_IsDomainController()
    {
      // dort wo wieder auf ImpersonatedIO umgestellt wird, muß > in IsDomainController() existiert dieser Code <
      ImpersonatorBase.InitWithAsync(Task.Run(Test_DomainRole));
    }

    private static DomainRole Test_DomainRole()
    {
      try
      {
        ManagementScope ms = new ManagementScope(@"\\.\ROOT\cimv2");
        ObjectQuery query =
            new ObjectQuery("SELECT * FROM Win32_ComputerSystem");
        // -1 marks an unknown role; it is returned when the query yields no rows or any error
        // occurs.
        DomainRole dr = unchecked((DomainRole)(-1));
        using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(ms, query))
        using (ManagementObjectCollection Queryer = searcher.Get())
          foreach (ManagementBaseObject mbObject in Queryer)
          {
            // With several rows the last one wins; Win32_ComputerSystem normally returns one.
            dr = (DomainRole)(ushort)((ManagementObject)mbObject)["DomainRole"];
            Trace.WriteLine(string.Format("DomainRole: {0}", dr));
          }
        return dr;
      }
      catch (ManagementException mex)
      {
        Trace.WriteLine("DomainRole: WMI Fehler: " + mex.Message);
      }
      catch (UnauthorizedAccessException uex)
      {
        Trace.WriteLine("DomainRole: Zugriffsfehler: " + uex.Message);
      }
      catch (Exception ex)
      {
        Trace.WriteLine("DomainRole: Allgemeiner Fehler: " + ex.Message);
      }
      return unchecked((DomainRole)(-1));
    }

    ManualResetEvent OfficeKitPrincipalSet = new ManualResetEvent(false);
    private Startup(SplashScreenBase SplashScreen)
    {
      this.SplashScreen = SplashScreen;
      this.SplashScreen.Logon = OfficeKitLogon.Authenticate;
      OfficeKitThread = new FrameworkThread(this);
      SplashScreen.FrameworkThread = OfficeKitThread;
      SplashScreen.FormClosed += SplashScreen_FormClosed;
      SplashScreen.FrameworkPreparationsDone += SplashScreen_FrameworkPreparationsDone;
      SplashScreen.Show();
    }

    private void SplashScreen_FrameworkPreparationsDone(object sender, ParameterizedThreadStart Callback)
    {
      SplashScreenBase _SplashScreen = sender as SplashScreenBase;
      if (_SplashScreen == null)
        ExitThread();
      if (_SplashScreen.DialogResult != DialogResult.OK)
      {
        Callback(new Exception("Initialisierung fehlgeschlagen!"));
        return;
      }
      if (_SplashScreen.Principal == null)
      {
        Callback(new Exception("Initialisierung fehlgeschlagen!"));
        return;
      }
      // The principal is set here for the UI thread, and the queued task sets it for the worker
      // thread, since each thread carries its own principal.
      Thread.CurrentPrincipal = _SplashScreen.Principal;

      // Identität im OfficeKitThread setzen, unbedingt synchron die AdminForm starten
      OfficeKitThread.AddTask((dummy =>
      {
        Thread.CurrentPrincipal = _SplashScreen.Principal;
      }), context =>
       {
         OfficeKitPrincipalSet.Set();
       }, null);
      // Message pumping continues while waiting, so the splash screen stays responsive until the
      // worker has taken over the principal.
      while (!disposed && !OfficeKitPrincipalSet.WaitOne(25))
      {
        // bis zur Freigabe Ereignisse weiterabarbeiten
        Application.DoEvents();
      }
      // Disposal during the wait means the application is shutting down, so no management window
      // is opened.
      if (disposed) return;

      // AdminForm eventuell starten, wenn notwendig und auch die AdminForm benutzen
      OfficeKitManagement AdministrationForm = new OfficeKitManagement(Callback);
      AdministrationForm.FormClosed += OfficeKitManagement_FormClosed;
      AdministrationForm.FrameworkThread = OfficeKitThread;
      AdministrationForm.Show();
    }

    private void SplashScreen_FormClosed(object sender, FormClosedEventArgs e)
    {
      var dlg = sender as SplashScreenBase;
      if (!(sender is SplashScreenBase))
        ExitThread();

      // erst den Handler lösen, damit ein eventuell hier verzögern aufgerufener weiterer Ereignissaufruf nicht doppelt aufgerufen wird
      dlg.FormClosed -= SplashScreen_FormClosed;

      // eventuell gesamten Login aufgehoben, dann muß die Anwendung auch beendet werden...
      if (dlg.DialogResult != DialogResult.OK)
      {
        Startup.CloseReason = e.CloseReason;
        ExitThread();
        return;
      }

      // Only shutdown, MDI closing, task manager and explicit exit reasons are recorded; the
      // remaining reasons return and leave the stored reason unchanged.
      switch (e.CloseReason)
      {
        //Summary:
        //    The cause of closure was not defined or could not be determined.
        case CloseReason.None:
          return;
        //Summary:
        //    Windows is shutting down.This value is passed to the FormClosed and FormClosing
        //    event handlers.
        case CloseReason.WindowsShutDown:
          break;
        //Summary:
        //    The parent form of this multiple-document interface (MDI) form is closing.This
        //    value is passed to the FormClosed and FormClosing event handlers.
        case CloseReason.MdiFormClosing:
          break;
        //Summary:
        //    The user is closing the form through the user interface (UI), for example by
        //    clicking the Close button on the form window, selecting Close from the window's
        //    control menu, or pressing ALT+F4.This value is passed to the FormClosed and
        //    FormClosing event handlers.
        case CloseReason.UserClosing:
          return;
        //Summary:
        //    The Microsoft Windows Task Manager is closing the application.This value is
        //    passed to the FormClosed and FormClosing event handlers.
        case CloseReason.TaskManagerClosing:
          break;
        //Summary:
        //    The owner form is closing. This value is passed to the FormClosed and FormClosing
        //    event handlers.
        case CloseReason.FormOwnerClosing:
          return;
        //Summary:
        //    The Windows Forms Application.Exit method or ExitThread method was explicitly
        //    called. This value is passed to the FormClosed and FormClosing event handlers.
        case CloseReason.ApplicationExitCall:
          break;
        default:
          return;
      }
      Startup.CloseReason = e.CloseReason;
    }

    private void OfficeKitManagement_FormClosed(object sender, FormClosedEventArgs e)
    {
      // The static flag makes logout and exit run only once even if the close event fires again
      // after Close and Dispose below.
      if (inFormClosed)
        return;
      inFormClosed = true;
      Trace.TraceInformation("{0} ...OfficeKitManagement_FormClosed", Thread.CurrentThread.Name);

      var ctlk = sender as OfficeKitManagement;
      if (ctlk == null)
      {
        ErrorHandler.WriteMessageFileToLog("OfficeKitManagementClosed.err",
          string.Format("Sender is {0}, Reason is {1}", sender, e.CloseReason));
        ExitThread();
      }
      else
      {
        try
        {
          if (!ctlk.IsDisposed && !ctlk.Disposing)
          {
            ctlk.Close(); ctlk.Dispose();
          }
        }
        catch { }
      }
      OfficeKitLogon.Logout();
      ExitThread();
    }

    internal static CloseReason CloseReason = CloseReason.None;
    static volatile bool inFormClosed;

    /// <summary>
    /// The worker is disposed before the base exit so its wait loop ends and the foreground thread
    /// does not keep the process alive.
    /// </summary>
    protected override void ExitThreadCore()
    {
      OfficeKitThread.Dispose();
      base.ExitThreadCore();
    }

    bool disposed = false;
    protected override void Dispose(bool disposing)
    {
      base.Dispose(disposing);
      // Disposal of the worker is repeated here because ExitThreadCore may not have run; a second
      // Dispose only finds the event already cleared.
      try { OfficeKitThread.Dispose(); } catch { }
      disposed = true;
    }
  }
}
