/*
 * Keeps an object reachable across AppDomains for as long as at least one of its lifetime guards
 * is still alive. Guards are held only through weak references, so a guard lasts only while
 * something else holds it. When the lease is first set up, the object registers a sponsor with it.
 * Each time the lease runs out, the lease manager asks that sponsor. The sponsor drops dead
 * guards, then grants two more minutes while any guard remains, or zero so the lease expires.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Remoting.Lifetime;

namespace IxvoTia.OfficeKit.LifetimeServices
{
    /// <summary>
    /// Basis der Objekte, die über AppDomain-Grenzen gereicht werden. Sie leben nach den üblichen
    /// Leasing-Regeln; solange eines ihrer Lifetime-Guards (LiveWith) lebt, wird die Lease verlängert.
    /// </summary>
    public class KITMarshalByRefObject : MarshalByRefObject, IKitLifetimeHandling
    {
        /// <summary>Verlängerung je Nachfrage, solange ein Guard lebt.</summary>
        private static readonly TimeSpan RenewalTime = TimeSpan.FromMinutes(2);

        /// <summary>
        /// Weak references, so being a guard never keeps the guard object itself alive; the list is
        /// locked because the sponsor reads it from the lease manager's thread.
        /// </summary>
        private readonly List<WeakReference> LifetimeGuards = new List<WeakReference>();

        public override object InitializeLifetimeService()
        {
            ILease lease = (ILease)base.InitializeLifetimeService();
            // The sponsor is registered only while the lease is still Initial, so it is added
            // once, when the lease is first created.
            if (lease != null && lease.CurrentState == LeaseState.Initial)
                lease.Register(new GuardSponsor(this));
            return lease;
        }

        public void LiveWith(object LifetimeGuard)
        {
            if (LifetimeGuard == null)
                throw new ArgumentNullException(nameof(LifetimeGuard));
            lock (LifetimeGuards)
            {
                // Dead guards are pruned on every call, and an already listed guard is not added a
                // second time.
                LifetimeGuards.RemoveAll(w => !w.IsAlive);
                if (!LifetimeGuards.Exists(w => ReferenceEquals(w.Target, LifetimeGuard)))
                    LifetimeGuards.Add(new WeakReference(LifetimeGuard));
            }
        }

        public void LiveWithout(object LifetimeGuard)
        {
            // A null or unknown guard removes only dead entries.
            lock (LifetimeGuards)
                LifetimeGuards.RemoveAll(w => !w.IsAlive || ReferenceEquals(w.Target, LifetimeGuard));
        }

        private bool HasLivingGuard
        {
            get
            {
                // The lock guards against LiveWith and LiveWithout running at the same moment.
                lock (LifetimeGuards)
                {
                    LifetimeGuards.RemoveAll(w => !w.IsAlive);
                    return LifetimeGuards.Count > 0;
                }
            }
        }

        /// <summary>
        /// Verlängert die Lease des Objekts, solange es einen lebenden Guard hat.
        /// </summary>
        private sealed class GuardSponsor : MarshalByRefObject, ISponsor
        {
            /// <summary>
            /// Weak, so the sponsor does not keep its owner alive; once the owner is collected,
            /// Renewal returns zero.
            /// </summary>
            private readonly WeakReference Owner;

            public GuardSponsor(KITMarshalByRefObject Owner)
            {
                this.Owner = new WeakReference(Owner);
            }

            public TimeSpan Renewal(ILease lease)
            {
                return Owner.Target is KITMarshalByRefObject o && o.HasLivingGuard ? RenewalTime : TimeSpan.Zero;
            }

            /// <summary>
            /// Returning null gives the sponsor an unlimited lease, so it stays reachable for the
            /// lease manager.
            /// </summary>
            public override object InitializeLifetimeService()
            {
                return null;
            }
        }
    }
}
