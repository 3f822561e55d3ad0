using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

namespace evrilix.cRM.COM
{
    /// <summary>
    /// Holds the automation object of one wrapper and releases it. Dispose is reached from the
    /// wrapper's Dispose and again from its destructor, so only the first call releases; later
    /// calls do nothing.
    /// </summary>
    internal class Finalizer : IDisposable
    {
        private object comObject;

        internal Finalizer(object comObject)
        {
            this.comObject = comObject;
        }

        public void Dispose()
        {
            // Taken out in one step, so an explicit Dispose and the finalizer thread cannot both
            // release the same reference.
            object toRelease = Interlocked.Exchange(ref this.comObject, null);
            if (toRelease != null && Marshal.IsComObject(toRelease))
            {
                Marshal.ReleaseComObject(toRelease);
            }
        }
    }

    /// <summary>
    /// Keeps a list of the wrappers created so far. The wrappers are held by weak references, so
    /// the list never keeps one alive: a wrapper nobody uses any more is still collected and its
    /// destructor releases the automation object.
    /// </summary>
    internal sealed class ObjectRefList
    {
        private static readonly ObjectRefList instance = new ObjectRefList();
        private readonly List<WeakReference> references = new List<WeakReference>();

        private ObjectRefList()
        {
        }

        public static ObjectRefList Instance
        {
            get { return instance; }
        }

        public void Add(object wrapper)
        {
            lock (this.references)
            {
                // Entries of collected wrappers are dropped here, so the list only grows with the
                // wrappers that are still alive.
                this.references.RemoveAll(reference => !reference.IsAlive);
                this.references.Add(new WeakReference(wrapper));
            }
        }
    }
}
