using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting;
using System.Security.Permissions;
using IxvoTia.OfficeKit.LifetimeServices;
using IxvoTia.OfficeKit.Plugin.HandlingImplementations;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.RemoteLoader;
using IxvoTia.OfficeKit.Security;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;

namespace IxvoTia.OfficeKit.Plugin
{
    /// <summary>
    /// Base Class of Services, implements the interfaces IPluginEqualityHandling and IPlugin 
    /// </summary>
    public abstract class KitService : KITDisposableMarshalByRefObject, IKitService, IPluginEqualityHandling 
    {
        /// <summary>
        /// Assigned once by Initialize and never reset; until then PluginInit and ConfigId both
        /// read as null.
        /// </summary>
        private RemoteLoader.PluginHostInfo.PluginInitInfo _PluginInit = null;


        [StrongNameIdentityPermissionAttribute(System.Security.Permissions.SecurityAction.InheritanceDemand)]
        public KitService() 
        {
            AssemblyName CallerAssembly;

            // The check runs against the runtime type's assembly, so the derived class's assembly
            // is the one that must pass; if it fails, construction throws and no instance is
            // produced.
            if (!FrameworkSecurityHelper.IsSaveAssembly(this.GetType().Assembly, out CallerAssembly))
            {
                // Logged before throwing, so the rejected assembly is recorded even when a caller
                // catches the exception.
                Trace.TraceError("##Illegally derived from KitService in Assembly " + CallerAssembly.FullName);
                throw new Exception(string.Format("Framework Sicherheit gefährdet durch:{0}Assembly: {1}{0}CodeBase: {2}{0}Type {3} will ohne passende Sicherheitsstufe als KitService agieren.", Environment.NewLine, CallerAssembly.FullName, CallerAssembly.CodeBase, this.GetType().FullName));
            }
        }

        #region ServiceMethods

        /// <summary>
        /// returns a ObjRef of the service with the given type name
        /// </summary>
        /// <param name="ServiceTypeFullName">full name of the requested service type</param>
        /// <param name="Parameters">a array of initialization parameters for the service</param>
        public abstract ObjRef GetService(string ServiceTypeFullName, object[] Parameters);

        /// <summary>
        /// The service object which provides the specified service 
        /// </summary>
        /// <param name="ServiceProvider">the service provider</param>
        /// <param name="Parameters">a array of initialization parameters for the service</param>
        public static ServiceType GetService<ServiceType>(KitService ServiceProvider, params object[] Parameters) where ServiceType : class, IKitServiceService
        {
            // The service is requested by the full name of ServiceType; a null ObjRef means the
            // provider has none, and the result is null.
            ObjRef ServiceObjRef = ServiceProvider.GetService(typeof(ServiceType).FullName, Parameters);

            if (ServiceObjRef == null)
                return default(ServiceType);

            // The as cast yields null instead of throwing when the proxy does not implement
            // ServiceType.
            return RemotingServices.Unmarshal(ServiceObjRef) as ServiceType;
        }



        ///<inheritdoc cref="IKitService.GetService"/>
        public ServiceType GetService<ServiceType>(string ServiceName, params object[] Parameters) where ServiceType : class
        {
            // Unlike the static overload, the lookup uses the caller's ServiceName, so it need not
            // equal ServiceType's full name.
            ObjRef ServiceObjRef = GetService(ServiceName, Parameters);

            if (ServiceObjRef == null)
                return default(ServiceType);

            return RemotingServices.Unmarshal(ServiceObjRef) as ServiceType;
        }
        #endregion


        #region Plugin entstehung

        /// <summary>
        /// creates a ObjRef from a service
        /// </summary>
        /// <param name="ServiceType">Type to hide the service's type</param>
        /// <param name="Service">MarshalByRefObject to marshal</param>
        protected static ObjRef ServiceToObjRef(Type ServiceType, MarshalByRefObject Service)
        {
            if (Service == null)
                return null;

            // Passing ServiceType as the requested type makes the ObjRef describe that type
            // instead of the concrete class; with a null URI, remoting generates one.
            return RemotingServices.Marshal(Service, null, ServiceType);
        }


        /// <summary>
        /// get a MarshalByRefObject with the given parameters
        /// </summary>
        /// <returns>a MarshalByRefObject of requested type</returns>
        protected MarshalByRefObject GetSingletonService(Type ServiceType, object[] Parameters)
        {
            // Copies the array into a growable list because the overload below inserts into it;
            // the caller's array stays unchanged, and a null array throws here.
            List<object> ParamList = new List<object>(Parameters);

            return GetSingletonService(ServiceType, ParamList);
        }


        /// <summary>
        /// get a MarshalByRefObject with the given parameters
        /// </summary>
        /// <returns>a MarshalByRefObject of requested type</returns>
        protected virtual MarshalByRefObject GetSingletonService(Type ServiceType, List<object> Parameters)
        {
            // ConfigId always becomes parameter 0, so caller parameters [a, b] reach the factory
            // as [ConfigId, a, b]. It is null if Initialize has not run.
            Parameters.Insert(0, ConfigId);

            return SingletonPluginFactory.GetInstance(ServiceType, Parameters.ToArray());
        }
        #endregion


        /* IPlugin */
        /// <inheritdoc cref="IPlugin.PluginType"/>
        public virtual Type PluginType
        { get { return typeof(KitService); } }

        /* IPlugin */
        /// <inheritdoc cref="IPlugin.PluginInit"/>
        public RemoteLoader.PluginHostInfo.PluginInitInfo PluginInit
            { get { return _PluginInit; } }


        /// <summary>
        /// ConfigurationId of the Service
        /// Serves also as unique identifier, because each service is bound to a particual configuration
        /// </summary>
        public string ConfigId
        {
            get 
            {
                if (_PluginInit == null)
                    return null;

                return PluginInit.ConfigurationId;
            }
        }


        /* IPlugin */
        /// <inheritdoc cref="IPlugin.Initialize"/>
        public virtual void Initialize(RemoteLoader.PluginHostInfo.PluginInitInfo PluginInit, FrameworksGlobalObjects ObjectBag)
        {
            // Only the first call takes effect, so a later call cannot rebind the service to
            // another configuration.
            if (_PluginInit == null)
                _PluginInit = PluginInit;
        }


        /* IPluginEqualityHandling */
        /// <summary>
        /// Implements bool IsEqual(IPluginEqualityHandling Testee)
        /// checks both classes for the same instance and for the same type 
        /// </summary> 
        public bool IsEqual(IPluginEqualityHandling Testee)
        {
            return PluginEqualityHandling.IsEqual(this, Testee);
        }


        /* IPluginEqualityHandling */
        /// <summary>
        /// Implements bool IsEqualInstance(IPluginEqualityHandling Testee)
        /// checks for the same instance
        /// </summary> 
        public bool IsEqualInstance(IPluginEqualityHandling Testee)
        {
            return PluginEqualityHandling.IsEqualInstance(this, Testee);
        }


        /* IPluginEqualityHandling */
        /// <summary>
        /// Implements bool IsEqualType(IPluginEqualityHandling Testee)
        /// checks for the same type
        /// </summary> 
        public bool IsEqualType(IPluginEqualityHandling Testee)
        {
            return PluginEqualityHandling.IsEqualType(this, Testee);
        }


        #region Generic administrative extentability
        /// <summary>
        /// Entry 0 is the runtime type's full name, followed by one UniqueId per PluginAttribute on
        /// the type, e.g. ["X.MyService", "&lt;Abc.Mail.Std&gt;"]. Overrides can append more
        /// entries.
        /// </summary>
        protected virtual List<object> GetManagementInfo()
        {
            List<object> result = new List<object>();
            result.Add(this.GetType().FullName);
            foreach(PluginAttribute attr in Attribute.GetCustomAttributes(GetType(), typeof(PluginAttribute)))
            {
                result.Add(attr.UniqueId);
            }
            return result;
        }

        /// <summary>
        /// Return true when the command was handled; returning false makes the static wrapper throw
        /// NotSupportedException.
        /// </summary>
        protected virtual bool DoManagementCommand(ParamContainer Params)
        {
            return false;
        }

        public static ParamContainer GetManagementInfo(KitService Service)
        {
            AssemblyName CallerAssembly;
            // Only a caller accepted by the helper reaches the override; a rejected caller gets a
            // trace entry and null, the same result as an override that returns null.
            if (FrameworkSecurityHelper.IsSaveCaller(out CallerAssembly))
            {
                List<object> result = Service.GetManagementInfo();
                if (result != null)
                    return new ParamContainer(result.ToArray());
            }
            else
            {
                Trace.TraceError("##Illegal access to KitService ManagementInfo by Assembly " + CallerAssembly.FullName);
            }
            return null;
        }

        /// <summary>
        /// A rejected caller is only traced: no exception is thrown and the command is not run.
        /// </summary>
        public static void DoManagementCommand(KitService Service, ParamContainer Command)
        {
            AssemblyName CallerAssembly;
            if (FrameworkSecurityHelper.IsSaveCaller(out CallerAssembly))
            {
                if (!Service.DoManagementCommand(Command))
                    throw new NotSupportedException("Management Command not supported");
            }
            else
            {
                Trace.TraceError("##Illegal access to KitService ManagementCommand by Assembly " + CallerAssembly.FullName);
            }
        }

        #endregion


    }

}
