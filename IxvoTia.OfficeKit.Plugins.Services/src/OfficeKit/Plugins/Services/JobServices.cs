/*
 * Runs the database job service's automatic jobs on a one-shot timer that re-arms itself, and
 * hands out this assembly's services over remoting. Initialize keeps the first object bag and
 * starts the timer. Each tick pauses the timer, runs the jobs under jobLock, then re-arms it.
 * Dispose stops the timer through Exit, then releases the job service under the same lock.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Remoting;
using IxvoTia.OfficeKit.Plugin;
using System.Reflection;
using IxvoTia.OfficeKit.LifetimeServices;
using System.Threading;

namespace IxvoTia.OfficeKit.Plugins.Services
{
    [ServicePlugin("KIT", "JobServices", "Default", typeof(KitJobServices))]
    [KitSingletonService()]
    public sealed class JobServices : KitJobServices
    {
        /// <summary>
        /// This gap runs from the end of one job run to the start of the next, because the timer is
        /// re-armed only after a run finishes.
        /// </summary>
        private static TimeSpan Intervall = TimeSpan.FromHours(1);

        public FrameworksGlobalObjects ObjectBag { get; internal set; }

        public override void Initialize(RemoteLoader.PluginHostInfo.PluginInitInfo PluginInit, FrameworksGlobalObjects ObjectBag)
        {
            base.Initialize(PluginInit, ObjectBag);
            // Only the first non-null bag is stored, so a repeated Initialize starts no second
            // timer.
            if (this.ObjectBag == null && ObjectBag != null)
            {
                this.ObjectBag = ObjectBag;
                this.InitializeAutomaticJobCalls();
            }
        }

        private Timer timer = null;

        private void InitializeAutomaticJobCalls()
        {
            // The first run comes after 20 seconds. A period of -1 turns off repeating, so every
            // later run is scheduled by JobTimerExecute.
            timer = new Timer(JobTimerExecute, DateTime.Now, TimeSpan.FromSeconds(20), TimeSpan.FromMilliseconds(-1));
        }

        private JobService jobService = null;

        private JobService JobService
        {
            get
            {
                // After disposal no new service is built and null comes back, which the tick
                // checks for.
                if (jobService == null && !this.IsDisposed)
                {
                    jobService = new JobService((IxvoTia.OfficeKit.Plugin.DbManager)ObjectBag.DataBaseManager);
                }
                return jobService;
            }
        }

        private readonly object jobLock = new object();

        private void JobTimerExecute(object state)
        {
            // The field is read once because Exit may set it to null at any time; null means
            // shutdown is under way.
            Timer current = timer;
            if (current == null)
                return;
            try
            {
                // Pausing first keeps a slow run from overlapping the next tick.
                current.Change(-1, -1);
                lock (jobLock)
                {
                    JobService js = this.JobService;
                    if (js != null)
                        js.DoJobsAutomaticCall();
                }
            }
            catch (Exception)
            {
                // A failed run must not end the process; the next run is still scheduled below.
            }
            finally
            {
                // The field is read again because Exit may have cleared it during the run, in
                // which case nothing is re-armed.
                Timer t = timer;
                if (t != null)
                {
                    try
                    {
                        // Exit may dispose the timer between the null check and this call.
                        t.Change(Intervall, TimeSpan.FromMilliseconds(-1));
                    }
                    catch (ObjectDisposedException)
                    {
                    }
                }
            }
        }

        internal void Exit()
        {
            if (timer != null)
            {
                Timer t = timer;
                // The field is cleared before disposal so that a running tick sees null and skips
                // re-arming.
                timer = null;
                t.Change(-1, -1);
                t.Dispose();
            }
        }

        protected override void Dispose(bool disposing)
        {
            this.Exit();
            base.Dispose(disposing);
            // Taking jobLock waits for any job run in progress to finish before its service is
            // disposed.
            lock (jobLock)
            {
                if (this.jobService != null)
                {
                    this.jobService.Dispose();
                    this.jobService = null;
                }
            }
        }

        public override ObjRef GetService(string ServiceTypeFullName, object[] Parameters)
        {
            List<Type> TS = new List<Type>(this.GetType().Assembly.GetTypes());
            // This takes the first type implementing an interface with the requested name.
            Type t = TS.Find(ST => ST.GetInterface(ServiceTypeFullName) != null);
            if (t == null)
                return null;

            MarshalByRefObject so = null;

            if (Attribute.IsDefined(t, typeof(KitSingletonServiceAttribute)))
            {
                Object[] Params = new object[Parameters.Length + 1];
                Params[0] = ServiceTypeFullName;
                Parameters.CopyTo(Params, 1);
                so = base.GetSingletonService(t, Params);
            }
            else
            {
                so = Activator.CreateInstance(t, Parameters) as MarshalByRefObject;
            }

            return ServiceToObjRef(Type.GetType(ServiceTypeFullName), so);
        }
    }
}
