using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Lifetime;

namespace IxvoTia.OfficeKit.LifetimeServices
{
    /// <summary>
    /// Ein Objekt, das weiß, ob es schon freigegeben ist.
    /// </summary>
    public interface IDisposedState
    {
        bool IsDisposed { get; }
    }

    /// <summary>
    /// Lebensdauer der über AppDomain-Grenzen gereichten Objekte dieser AppDomain: bindet Objekte an
    /// Lifetime-Guards (ihre Lease wird verlängert, solange der Guard lebt) und führt Buch über die
    /// Plug-ins, die der RemoteLoader hier erzeugt hat.
    /// </summary>
    public static class KITLifetimeService
    {
        /// <summary>Verlängerung je Nachfrage, solange ein Guard lebt.</summary>
        private static readonly TimeSpan RenewalTime = TimeSpan.FromMinutes(2);

        public static readonly object RemoteObjectsSyncLock = new object();

        private static readonly List<WeakReference> RemotePlugins = new List<WeakReference>();
        private static DateTime noPluginsSince = DateTime.Now;

        /// <summary>Seit wann es in dieser AppDomain kein lebendes Plug-in mehr gibt.</summary>
        public static DateTime NoPluginsSince
        {
            get
            {
                lock (RemoteObjectsSyncLock)
                {
                    Cleanup();
                    return noPluginsSince;
                }
            }
        }

        /// <summary>Die Zahl der lebenden, nicht freigegebenen Plug-ins dieser AppDomain.</summary>
        public static int NumOfRemotePlugins
        {
            get
            {
                lock (RemoteObjectsSyncLock)
                {
                    Cleanup();
                    return RemotePlugins.Count;
                }
            }
        }

        /// <summary>Meldet ein in dieser AppDomain erzeugtes Plug-in an.</summary>
        public static void RegisterRemotePlugin(MarshalByRefObject Plugin)
        {
            if (Plugin == null)
                return;
            lock (RemoteObjectsSyncLock)
            {
                Cleanup();
                if (!RemotePlugins.Any(w => ReferenceEquals(w.Target, Plugin)))
                    RemotePlugins.Add(new WeakReference(Plugin));
            }
        }

        /// <summary>Gibt alle angemeldeten Plug-ins frei; Fehler einzelner Plug-ins halten die übrigen nicht auf.</summary>
        public static void TryDisposeAllPlugins()
        {
            List<object> Plugins;
            lock (RemoteObjectsSyncLock)
            {
                Cleanup();
                Plugins = RemotePlugins.Select(w => w.Target).Where(t => t != null).ToList();
            }
            foreach (var Plugin in Plugins)
            {
                try
                {
                    Dispose(Plugin);
                    if (Plugin is IDisposable d)
                        d.Dispose();
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.TraceWarning("Plugin {0} konnte nicht freigegeben werden: {1}", Plugin.GetType().FullName, ex.Message);
                }
            }
            lock (RemoteObjectsSyncLock)
                Cleanup();
        }

        /// <summary>
        /// Entfernt gestorbene, freigegebene und abgelaufene Plug-ins; wird die Liste dabei leer, gilt
        /// die AppDomain ab jetzt als unbenutzt.
        /// </summary>
        private static void Cleanup()
        {
            int Before = RemotePlugins.Count;
            RemotePlugins.RemoveAll(w => !IsAlive(w.Target));
            if (Before > 0 && RemotePlugins.Count == 0)
                noPluginsSince = DateTime.Now;
        }

        private static bool IsAlive(object Plugin)
        {
            if (Plugin == null)
                return false;
            if (Plugin is IDisposedState s && s.IsDisposed)
                return false;
            if (Plugin is MarshalByRefObject mbr)
            {
                try
                {
                    var Lease = (ILease)RemotingServices.GetLifetimeService(mbr);
                    if (Lease != null && Lease.CurrentState == LeaseState.Expired)
                        return false;
                }
                catch (RemotingException)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Hält Client am Leben, solange LifetimeGuard lebt: ein Sponsor verlängert seine Lease.
        /// </summary>
        public static void LiveWith(IKitLifetimeClient Client, object LifetimeGuard)
        {
            if (Client == null)
                throw new ArgumentNullException(nameof(Client));
            if (LifetimeGuard == null)
                throw new ArgumentNullException(nameof(LifetimeGuard));
            lock (Client.LifetimeGuards)
            {
                if (Client.LifetimeGuards.OfType<GuardSponsor>().Any(s => s.Guards(LifetimeGuard)))
                    return;
                var Sponsor = new GuardSponsor(LifetimeGuard);
                GetLease(Client)?.Register(Sponsor);
                Client.LifetimeGuards.Add(Sponsor);
            }
        }

        /// <summary>Löst die Bindung von Client an LifetimeGuard.</summary>
        public static void LiveWithout(IKitLifetimeClient Client, object LifetimeGuard)
        {
            if (Client == null)
                throw new ArgumentNullException(nameof(Client));
            lock (Client.LifetimeGuards)
            {
                foreach (var Sponsor in Client.LifetimeGuards.OfType<GuardSponsor>().Where(s => s.Guards(LifetimeGuard) || !s.GuardIsAlive).ToList())
                {
                    GetLease(Client)?.Unregister(Sponsor);
                    Client.LifetimeGuards.Remove(Sponsor);
                }
            }
        }

        /// <summary>
        /// Beendet die Lebensdauer eines Objekts: alle Guards werden gelöst und das Objekt vom
        /// Remoting getrennt.
        /// </summary>
        public static void Dispose(object Target)
        {
            if (Target is IKitLifetimeClient Client)
            {
                lock (Client.LifetimeGuards)
                {
                    var Lease = GetLease(Client);
                    foreach (var Sponsor in Client.LifetimeGuards.ToList())
                        Lease?.Unregister(Sponsor);
                    Client.LifetimeGuards.Clear();
                }
            }
            if (Target is MarshalByRefObject mbr)
                RemotingServices.Disconnect(mbr);
        }

        private static ILease GetLease(object Client)
        {
            if (!(Client is MarshalByRefObject mbr))
                return null;
            try
            {
                return (ILease)RemotingServices.GetLifetimeService(mbr);
            }
            catch (RemotingException)
            {
                return null;
            }
        }

        private sealed class GuardSponsor : MarshalByRefObject, IKitSponsor
        {
            private readonly WeakReference Guard;

            public GuardSponsor(object Guard)
            {
                this.Guard = new WeakReference(Guard);
            }

            public bool GuardIsAlive => Guard.IsAlive;

            public bool Guards(object Candidate) => ReferenceEquals(Guard.Target, Candidate);

            public TimeSpan Renewal(ILease lease) => Guard.IsAlive ? RenewalTime : TimeSpan.Zero;

            public override object InitializeLifetimeService() => null;
        }
    }
}
