using System;

namespace IxvoTia.OfficeKit.LifetimeServices
{
    /// <summary>
    /// Hält Objekte, die an eine andere AppDomain gereicht werden (Rückmeldekanäle), für die Dauer
    /// eines using-Blocks am Leben: der Container ist ihr Lifetime-Guard (LiveWith), bis er
    /// entsorgt wird (LiveWithout). Die Objekte selbst entsorgt er nicht.
    /// </summary>
    public sealed class ObjectContainer<ObjectType> : IDisposable
        where ObjectType : class
    {
        private ObjectType[] Objects;

        public ObjectContainer(params ObjectType[] Objects)
        {
            this.Objects = Objects ?? new ObjectType[0];
            foreach (ObjectType o in this.Objects)
                (o as IKitLifetimeHandling)?.LiveWith(this);
        }

        public void Dispose()
        {
            ObjectType[] objects = Objects;
            Objects = null;
            if (objects == null)
                return;
            foreach (ObjectType o in objects)
            {
                try
                {
                    (o as IKitLifetimeHandling)?.LiveWithout(this);
                }
                catch (System.Runtime.Remoting.RemotingException)
                {
                    // the object is gone already
                }
            }
        }
    }
}
