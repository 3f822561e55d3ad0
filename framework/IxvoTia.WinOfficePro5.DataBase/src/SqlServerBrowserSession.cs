/*
 * Starts the local SQL Server Browser Windows service for the length of a session, and Dispose
 * returns it to the state it was found in. The constructor records the service's status and start
 * mode, then calls Start. Start, Pause and Stop each read the live status and call one another to
 * let pending transitions finish, so the target state can be reached from any status. A disabled
 * service is set to manual start before it is started, and the original start mode is written back
 * on construction failure or on Dispose. Construction errors are logged and kept in Exception
 * instead of being thrown.
 */
using System;
using System.Diagnostics;
using ServiceProcess = System.ServiceProcess;
using ErrorHandling = IxvoTia.OfficeKit.ErrorHandling;

namespace IxvoTia.WinOfficePro5.DataBase
{
    /// <summary>
    /// Wrap this in using so Dispose restores the service. When searchLocal is false or
    /// construction failed, sc is null and Dispose does nothing.
    /// </summary>
    internal class SqlServerBrowserSession : IDisposable
    {
        private ServiceProcess.ServiceController sc;
        /// <summary>
        /// Dispose uses this status to pick the state to restore. The value -1 matches no enum
        /// member and marks that nothing was recorded.
        /// </summary>
        private readonly ServiceProcess.ServiceControllerStatus initStatus;
        private readonly ServiceProcess.ServiceStartMode initStartMode;
        /// <summary>
        /// Holds the start mode as last set here, so the original is written back only when it was
        /// actually changed.
        /// </summary>
        private ServiceProcess.ServiceStartMode currentStartMode;

        /// <summary>
        /// Holds the construction error. It is null after success or when searchLocal is false.
        /// </summary>
        public Exception Exception { get; private set; }

        public SqlServerBrowserSession(bool searchLocal)
        {
            try
            {
                if (searchLocal)
                {
                    sc = new ServiceProcess.ServiceController("SQL Server Browser");
                    initStatus = sc.Status;
                    var info = ServiceHelper.GetServiceInfo(sc);
                    // info.startType is cast directly, so its numeric values are assumed to match
                    // ServiceStartMode.
                    initStartMode = currentStartMode = (ServiceProcess.ServiceStartMode)info.startType;
                    Start();
                }
                else
                    initStatus = (ServiceProcess.ServiceControllerStatus)(-1);
            }
            catch (Exception e)
            {
                Trace.TraceError("SQL Server Browser konnte nicht gestartet werden:{0}{1}", Environment.NewLine, ErrorHandling.ErrorHandler.GetDebugInfo(e));
                // EnsureStartMode may have changed Disabled to Manual before a later step failed,
                // so the start mode is restored before disposal. A failure here is only logged, so
                // the original error is still stored.
                if (sc != null)
                {
                    try
                    {
                        if (currentStartMode != initStartMode)
                            ServiceHelper.ChangeStartMode(sc, initStartMode);
                    }
                    catch (Exception restoreError)
                    {
                        Trace.TraceError("Startmodus von SQL Server Browser konnte nicht zurückgesetzt werden:{0}{1}", Environment.NewLine, ErrorHandling.ErrorHandler.GetDebugInfo(restoreError));
                    }
                    sc.Dispose();
                }
                sc = null;
                initStatus = (ServiceProcess.ServiceControllerStatus)(-1);
                Exception = e;
            }
        }

        /// <summary>
        /// ServiceController.Start fails on a disabled service, so only Disabled is changed, to
        /// Manual. Automatic, Manual and any other mode are left as they are.
        /// </summary>
        private void EnsureStartMode()
        {
            switch (currentStartMode)
            {
                case ServiceProcess.ServiceStartMode.Automatic:
                case ServiceProcess.ServiceStartMode.Manual:
                    break;
                case ServiceProcess.ServiceStartMode.Disabled:
                    ServiceHelper.ChangeStartMode(sc, ServiceProcess.ServiceStartMode.Manual);
                    currentStartMode = ServiceProcess.ServiceStartMode.Manual;
                    return;
            }
        }

        /// <summary>
        /// Brings the service to Running. A Running service matches no case and is left alone. Each
        /// WaitForStatus throws a System.ServiceProcess.TimeoutException if the status is not
        /// reached within ten seconds.
        /// </summary>
        private void Start()
        {
            switch (sc.Status)
            {
                case ServiceProcess.ServiceControllerStatus.StartPending:
                case ServiceProcess.ServiceControllerStatus.ContinuePending:
                    sc.WaitForStatus(ServiceProcess.ServiceControllerStatus.Running, TimeSpan.FromSeconds(10));
                    break;
                case ServiceProcess.ServiceControllerStatus.PausePending:
                // For PausePending, Pause waits until the service is Paused, so Continue is not
                // sent during the transition. For Paused, Pause matches no case and returns at
                // once.
                case ServiceProcess.ServiceControllerStatus.Paused:
                    Pause();
                    sc.Continue();
                    sc.WaitForStatus(ServiceProcess.ServiceControllerStatus.Running, TimeSpan.FromSeconds(10));
                    break;
                case ServiceProcess.ServiceControllerStatus.StopPending:
                    // Stop waits for the pending stop to finish, then the Stopped branch starts
                    // the service.
                    Stop();
                    goto case ServiceProcess.ServiceControllerStatus.Stopped;
                case ServiceProcess.ServiceControllerStatus.Stopped:
                    EnsureStartMode();
                    sc.Start();
                    sc.WaitForStatus(ServiceProcess.ServiceControllerStatus.Running, TimeSpan.FromSeconds(10));
                    break;
            }
        }

        /// <summary>
        /// Brings the service to Paused. A pending start or stop is finished first, because a pause
        /// can only be sent to a running service.
        /// </summary>
        private void Pause()
        {
            switch (sc.Status)
            {
                case ServiceProcess.ServiceControllerStatus.StartPending:
                case ServiceProcess.ServiceControllerStatus.ContinuePending:
                    Start();
                    sc.Pause();
                    sc.WaitForStatus(ServiceProcess.ServiceControllerStatus.Paused, TimeSpan.FromSeconds(10));
                    break;
                case ServiceProcess.ServiceControllerStatus.Running:
                    sc.Pause();
                    sc.WaitForStatus(ServiceProcess.ServiceControllerStatus.Paused, TimeSpan.FromSeconds(10));
                    break;
                case ServiceProcess.ServiceControllerStatus.PausePending:
                    sc.WaitForStatus(ServiceProcess.ServiceControllerStatus.Paused, TimeSpan.FromSeconds(10));
                    break;
                case ServiceProcess.ServiceControllerStatus.StopPending:
                    Stop();
                    goto case ServiceProcess.ServiceControllerStatus.Stopped;
                // A stopped service cannot be paused directly, so it is started first and then
                // paused.
                case ServiceProcess.ServiceControllerStatus.Stopped:
                    EnsureStartMode();
                    sc.Start();
                    sc.WaitForStatus(ServiceProcess.ServiceControllerStatus.Running, TimeSpan.FromSeconds(10));
                    sc.Pause();
                    sc.WaitForStatus(ServiceProcess.ServiceControllerStatus.Paused, TimeSpan.FromSeconds(10));
                    break;
            }
        }

        /// <summary>
        /// Brings the service to Stopped. A Stopped service matches no case, and the start mode is
        /// not changed here.
        /// </summary>
        private void Stop()
        {
            switch (sc.Status)
            {
                case ServiceProcess.ServiceControllerStatus.StartPending:
                case ServiceProcess.ServiceControllerStatus.ContinuePending:
                    Start();
                    sc.Stop();
                    sc.WaitForStatus(ServiceProcess.ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(10));
                    break;
                case ServiceProcess.ServiceControllerStatus.Running:
                    sc.Stop();
                    sc.WaitForStatus(ServiceProcess.ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(10));
                    break;
                case ServiceProcess.ServiceControllerStatus.PausePending:
                    // Waits for the pause to finish, so Stop is sent to a service that is not
                    // mid-transition.
                    Pause();
                    sc.Stop();
                    sc.WaitForStatus(ServiceProcess.ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(10));
                    break;
                case ServiceProcess.ServiceControllerStatus.Paused:
                    sc.Stop();
                    sc.WaitForStatus(ServiceProcess.ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(10));
                    break;
                case ServiceProcess.ServiceControllerStatus.StopPending:
                    sc.WaitForStatus(ServiceProcess.ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(10));
                    break;
            }
        }

        /// <summary>
        /// Brings the service back to the state group seen at construction, then restores the start
        /// mode. For example, an initStatus of StartPending leads to Start, so the service ends
        /// Running. A second call does nothing because sc is set to null.
        /// </summary>
        public void Dispose()
        {
            if (sc != null)
            {
                switch (initStatus)
                {
                    case ServiceProcess.ServiceControllerStatus.PausePending:
                    case ServiceProcess.ServiceControllerStatus.Paused:
                        Pause();
                        break;
                    case ServiceProcess.ServiceControllerStatus.StartPending:
                    case ServiceProcess.ServiceControllerStatus.Running:
                    case ServiceProcess.ServiceControllerStatus.ContinuePending:
                        Start();
                        break;
                    case ServiceProcess.ServiceControllerStatus.Stopped:
                    case ServiceProcess.ServiceControllerStatus.StopPending:
                        Stop();
                        break;
                }
                if (currentStartMode != initStartMode)
                    ServiceHelper.ChangeStartMode(sc, initStartMode);
                sc.Dispose();
                sc = null;
            }
        }
    }
}
