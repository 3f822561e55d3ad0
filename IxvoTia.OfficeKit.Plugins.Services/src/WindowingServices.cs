/*
 * Hands out services from this assembly by interface name: it finds a type that implements the
 * requested interface, obtains an instance and returns it as an ObjRef for remoting. Types marked
 * KitSingletonService come from GetSingletonService, and all others are newly built with the
 * supplied parameters.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Windows.Forms;
using IxvoTia.OfficeKit.LifetimeServices;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.RemoteLoader;
using IxvoTia.OfficeKit.Remoting;
using IxvoTia.OfficeKit.Shared;
using IxvoTia.OfficeKit.GUIBase;

namespace IxvoTia.OfficeKit.Plugins.Services
{
    [KitSingletonService]
    [ServicePlugin("KIT", "WindowingServices", "Default")]
    [ServicePlugin("KIT", "HistoryServices", "Default")]
    [ServicePlugin("KIT", "Tools", "Services")]
    public sealed class WindowingServices : KitService
    {
        public override ObjRef GetService(string ServiceTypeFullName, object[] Parameters)
        {
            // Hier werden Services brereitgestellt.

            // 1: suchen
            List<Type> ExportedTypeList = new List<Type>(GetType().Assembly.GetTypes());
            // Searches every type in this assembly and takes the first one implementing an
            // interface of that name; if several match, the list order decides.
            Type Result = ExportedTypeList.Find(delegate (Type ST) { return ST.GetInterface(ServiceTypeFullName) != null; });

            if (Result == null)
                return null;

            // 2: erzeugen
            MarshalByRefObject ServiceInstance = null;

            if (Attribute.IsDefined(Result, typeof(KitSingletonServiceAttribute)))
            {
                ServiceInstance = GetSingletonService(Result, Parameters);
            }
            else
            {
                // Activator picks the constructor that matches Parameters, and the as-cast yields
                // null for a type that is not a MarshalByRefObject.
                ServiceInstance = Activator.CreateInstance(Result, Parameters) as MarshalByRefObject;
            }

            // 3: bereitstellen
            return ServiceToObjRef(Type.GetType(ServiceTypeFullName), ServiceInstance);
        }
    }

}
