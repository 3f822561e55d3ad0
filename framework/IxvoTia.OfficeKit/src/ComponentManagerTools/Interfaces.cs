/*
 * Internal contracts through which component-manager tools reach the plugin scanner and the
 * app-domain controller. A plugin creation id is looked up as a PluginHostInfo, and the controller
 * maps that to domain info that exposes a remote loader.
 */
using IxvoTia.OfficeKit.RemoteLoader;
using System;
using System.Runtime.Remoting;
using System.Threading;

namespace IxvoTia.OfficeKit.ComponentManagerTools
{
    interface IComponentManagerToolAccess
    {
        ReaderWriterLock DomainAccessLock { get; }

        IPluginScannerAccess PS { get; }

        IAppDomainControllerAccess ADC { get; }

        void BlockConnections(Object[] p);

        /// <summary>
        /// This returns an ObjRef, the remoting reference by which an object created in another
        /// AppDomain is handed back across the domain boundary.
        /// </summary>
        ObjRef RemoteLoader_PluginCreationRequested(string PluginCreationId, ParamContainer CtorParams);

        void OnInitMessage(string p);
        void ShowFrameworkManagement();
        void CleanMementoCachesInAllDomains(string p);
        void TryUnloadAllDomains();
    }

    interface IPluginScannerAccess
    {
        PluginHostInfo FindPluginHostInfo(String PluginCreationId);
    }

    interface IAppDomainControllerAccess
    {
        IAppDomainInfo GetAppDomainInfoForPlugin(PluginHostInfo PHI);

        AppDomain CreatePluginDomain(string DomainName, params string[] PrivatePaths);

        ReaderWriterLock DomainAccessLock { get; }
        void CleanMementoCachesInAllDomains(string Path);
    }

    interface IAppDomainInfo
    {
        bool isExternal { get; }
        bool isAppDomainInfoReal { get; }
        IRemoteLoader RemoteLoader { get; }

        void RecreateRemoteLoader();
    }
}
