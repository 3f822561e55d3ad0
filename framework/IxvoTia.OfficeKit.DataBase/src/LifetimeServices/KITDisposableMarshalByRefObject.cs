using System;
using System.Runtime.Remoting;

namespace IxvoTia.OfficeKit.LifetimeServices
{
    /// <summary>
    /// Basis der Objekte, die über AppDomain-Grenzen gereicht werden und ihre Lebensdauer selbst
    /// bestimmen: kein Leasing (lebt bis Dispose), Dispose trennt das Objekt vom Remoting.
    /// </summary>
    public class KITDisposableMarshalByRefObject : MarshalByRefObject, IDisposable, IDisposedState
    {
        ~KITDisposableMarshalByRefObject()
        {
            Dispose(false);
        }

        /// <summary>true, sobald Dispose gelaufen ist.</summary>
        public bool IsDisposed { get; private set; }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (IsDisposed)
                return;
            IsDisposed = true;
            if (disposing)
                RemotingServices.Disconnect(this);
        }

        /// <summary>Keine Lease: das Objekt bleibt erreichbar, bis es freigegeben wird.</summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }
    }
}
