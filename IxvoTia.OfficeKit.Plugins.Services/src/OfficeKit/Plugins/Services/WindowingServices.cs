/*
 * Hands out this assembly's services over remoting. GetService finds the first type that
 * implements an interface with the requested name. It then either fetches that type as a shared
 * singleton or builds a new instance.
 */
using IxvoTia.OfficeKit.Plugin;
using System;
using System.Collections.Generic;
using System.Runtime.Remoting;
using IxvoTia.OfficeKit.LifetimeServices;
using System.Reflection;

namespace IxvoTia.OfficeKit.Plugins.Services
{
    [ServicePlugin("KIT", "HistoryServices", "Default")]
    [ServicePlugin("KIT", "Tools", "Services")]
    [KitSingletonService()]
    public sealed class WindowingServices : KitService
    {

        public WindowingServices() { }

        public override ObjRef GetService(string ServiceTypeFullName, object[] Parameters)
        {
            List<Type> TS = new List<Type>(this.GetType().Assembly.GetTypes());
            Type t = TS.Find(ST => ST.GetInterface(ServiceTypeFullName) != null);
            if (t == null)
                return null;

            MarshalByRefObject so = null;

            if (Attribute.IsDefined(t, typeof(KitSingletonServiceAttribute)))
            {
                // The singleton lookup gets the requested name first, so parameters (a, b) become
                // (name, a, b).
                Object[] Params = new object[Parameters.Length + 1];
                Params[0] = ServiceTypeFullName;
                Parameters.CopyTo(Params, 1);
                so = base.GetSingletonService(t, Params);
            }
            else
            {
                // Other types are built new from the given parameters. A type that does not derive
                // from MarshalByRefObject gives null here.
                so = Activator.CreateInstance(t, Parameters) as MarshalByRefObject;
            }

            return ServiceToObjRef(Type.GetType(ServiceTypeFullName), so);
        }
    }
}
