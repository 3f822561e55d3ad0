/*
 * Finds the service to hand out by scanning this plugin's own assembly for the first type that
 * implements an interface with the requested name, and returns null if there is none. The instance
 * is then wrapped as a remoting ObjRef: types marked as singletons are obtained through
 * GetSingletonService, and any other type is constructed fresh from Parameters.
 */
using IxvoTia.OfficeKit.Framework.Shared.TaskScheduler;
using IxvoTia.OfficeKit.LifetimeServices;
using IxvoTia.OfficeKit.Plugin;
using System;
using System.Collections.Generic;
using System.Runtime.Remoting;

namespace IxvoTia.OfficeKit.Plugins.Services
{
    [ServicePlugin("KIT", "TaskScheduler", "Services")]
    [KitSingletonService]
    public sealed class TaskSchedulerServices : KitService
    {
        public override ObjRef GetService(string ServiceTypeFullName, object[] Parameters)
        {
            var listing = new List<Type>(GetType().Assembly.GetTypes());

            var outT = listing.Find(ST => ST.GetInterface(ServiceTypeFullName) != null);
            if (outT == null)
                return null;
            if (Attribute.IsDefined(outT, typeof(KitSingletonServiceAttribute)))
            {
                // The singleton path passes the interface name as the first argument, with the
                // caller's parameters shifted one place after it.
                var NewParameters = new object[Parameters.Length + 1];
                NewParameters[0] = ServiceTypeFullName;
                Parameters.CopyTo(NewParameters, 1);
                return ServiceToObjRef(Type.GetType(ServiceTypeFullName), GetSingletonService(outT, NewParameters));
            }
            else
                return ServiceToObjRef(Type.GetType(ServiceTypeFullName), Activator.CreateInstance(outT, Parameters) as MarshalByRefObject);
        }
    }
}
