/*
 * Holds the one shared object that routes all plugin work to three helpers: folder scanning,
 * plugin creation and control of the plugin application domains. The constructor hooks the
 * creation handler to two outside events and sets the config error callback, then builds each
 * helper with this object. The helpers call back only through the explicitly implemented
 * IComponentManagerToolAccess members, which expose the scanner, the domain controller and its
 * lock, splash messages and the management window. Every other member passes its arguments
 * straight on to one helper.
 */
using IxvoTia.OfficeKit;
using IxvoTia.OfficeKit.ComponentManagerTools;
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.OfficeKit.ManagementPages;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.RemoteLoader;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Remoting;
using System.Threading;
using System.Windows.Forms;

namespace IxvoTia.OfficeKit
{
    internal sealed class ComponentManager : Manager, IComponentManagerToolAccess
    {
        // this is the application Framework
        internal OfficeKitManagement Owner;

        /// <summary>
        /// The instance is stored in Managers.Components, so code reading that field gets the same
        /// object. Only the first call runs the constructor and so subscribes the event handlers.
        /// </summary>
        internal static ComponentManager GetInstance()
        {
            if (Managers.Components == null) Managers.Components = new ComponentManager();
            return Managers.Components;
        }

        ComponentManagerTools.PluginScanner ps;
        PluginFactory pf;
        AppDomainController adc;

        private ComponentManager()
        {
            // the RemotePluginLoader.dll requestes the creation of Plugins via this event
            ErrorHandler.CallToLocalErrorHandler += ((IComponentManagerToolAccess)this).RemoteLoader_PluginCreationRequested;
            // Error handling needs to be informed about delayed configuration loading errors
            ErrorHandler.ConfigErrorCallback = ApplicationErrorHandling.HandleWindowsConfigSystemError;

            // the license management needs to request object inits after database failure
            PrincipalAccess.LicenseManagement.GetLizenceWaitForm += ((IComponentManagerToolAccess)this).RemoteLoader_PluginCreationRequested;

            // Each helper gets this object, through which it reaches the others via the
            // IComponentManagerToolAccess properties.
            ps = new ComponentManagerTools.PluginScanner(this);
            pf = new PluginFactory(this);
            adc = new AppDomainController(this);
        }

        IPluginScannerAccess IComponentManagerToolAccess.PS { get { return ps; } }
        IAppDomainControllerAccess IComponentManagerToolAccess.ADC { get { return adc; } }
        /// <summary>
        /// Reads the lock from the domain controller, so code using this property and the
        /// controller itself share one ReaderWriterLock.
        /// </summary>
        ReaderWriterLock IComponentManagerToolAccess.DomainAccessLock { get { return ((IComponentManagerToolAccess)this).ADC.DomainAccessLock; } }

        // method for Framework file interface

        internal List<AssemblyInfo> CheckFolderForPlugins(string PluginFolderPath)
        {
            return ps.CheckFolderForPlugins(PluginFolderPath);
        }

        internal List<AssemblyInfo> CheckFolderForPlugins(ScanDomainSession session, string PluginFolderPath)
        {
            // The scan uses the given session, whose short-lived domain is unloaded when the
            // caller disposes it.
            return ps.CheckFolderForPlugins(session, PluginFolderPath);
        }

        internal void AddPluginsToFramework(AssemblyInfo AI, bool TryAsRequiredComponent = false)
        {
            ps.AddPluginsToFramework(AI, TryAsRequiredComponent);
        }

        /// <summary>
        /// A relative path with a Windows backslash separator.
        /// </summary>
        internal const string RequiredComponentsFolder = @"Plugins\KIT_Required";

        internal ScanDomainSession GetTempScanDomain()
        {
            // The caller owns the new session and must dispose it to unload its domain.
            return new ScanDomainSession(this);
        }

        internal List<AssemblyInfo> CheckAllFrameworkFoldersForPlugins()
        {
            return ps.CheckAllFrameworkFoldersForPlugins();
        }

        // method for Plugin building interface

        [System.Diagnostics.DebuggerStepThrough]
        ObjRef IComponentManagerToolAccess.RemoteLoader_PluginCreationRequested(string PluginCreationId, ParamContainer CtorParams)
        {
            // Because of the DebuggerStepThrough attribute, stepping in the debugger goes past
            // this forwarder. The internal PluginCreationRequested method calls the same factory
            // method.
            return pf.RemoteLoader_PluginCreationRequested(PluginCreationId, CtorParams);
        }

        internal PluginInterfaceType CreatePlugin<PluginInterfaceType>(string PluginCreationId, params object[] CtorParams) where PluginInterfaceType : class
        {
            return pf.CreatePlugin<PluginInterfaceType>(PluginCreationId, CtorParams);
        }

        internal PluginInterfaceType CreatePlugin<PluginInterfaceType>(string PluginCreationId, object[] CtorParams,
            ServerObjectAccess ServerAccess) where PluginInterfaceType : class
        {
            return pf.CreatePlugin<PluginInterfaceType>(PluginCreationId, CtorParams, ServerAccess);
        }

        internal PluginInterfaceType CreatePlugin<PluginInterfaceType>(string PluginCreationId) where PluginInterfaceType : class
        {
            return pf.CreatePlugin<PluginInterfaceType>(PluginCreationId);
        }

        /// <summary>
        /// This form returns a remoting ObjRef instead of a typed interface.
        /// </summary>
        internal ObjRef CreatePlugin(string PluginCreationId, ParamContainer CtorParams)
        {
            return pf.CreatePlugin(PluginCreationId, CtorParams);
        }

        internal ObjRef CreatePlugin(string PluginCreationId, ParamContainer CtorParams,
            ServerObjectAccess ServerAccess)
        {
            return pf.CreatePlugin(PluginCreationId, CtorParams, ServerAccess);
        }

        internal PluginHostInfo.MenuEntryInfo[] GetMenuEntries()
        {
            // Each entry's GuiInfo is cast to MenuEntryInfo, which throws InvalidCastException for
            // any other type. The order matches GetMenuEntriesImpl, so an array index can be
            // passed to GetPluginInfoFromMenuIndex.
            return GetMenuEntriesImpl()
                .Select((a, i) =>
                {
                    return (PluginHostInfo.MenuEntryInfo)a.InitInfo.GuiInfo;
                })
                .ToArray();
        }

        private bool IsDoublicate(PluginHostInfo a, PluginHostInfo b)
        {
            var infoA = (PluginHostInfo.MenuEntryInfo)a.InitInfo.GuiInfo;
            var infoB = (PluginHostInfo.MenuEntryInfo)b.InitInfo.GuiInfo;
            // Two entries match only when their GUID byte arrays are equal.
            return Security.CryptingHelpers.ByteArraysEqual(infoA.GUID, infoB.GUID);
        }

        private List<PluginHostInfo> GetMenuEntriesImpl()
        {
            return ps.GetMenuEntriesImpl();
        }

        internal PluginHostInfo GetPluginInfoFromMenuIndex(int MenuIndex)
        {
            // An index outside the scanner's list throws ArgumentOutOfRangeException.
            return GetMenuEntriesImpl()[MenuIndex];
        }

        internal List<string> GetPluginCreationIds(params Type[] HostTypes)
        {
            return ps.GetPluginCreationIds(HostTypes);
        }

        internal void TryUnloadAllDomains()
        {
            adc.TryUnloadAllDomains();
        }

        internal List<string> GetUnusedDomainFolderPathsForScedule(SortedList<System.DateTime, PluginGarbageCollection.SceduledCleanup> Schedule)
        {
            return adc.GetUnusedDomainFolderPathsForScedule(Schedule);
        }

        internal void TryUnloadDomainFor(string AppDomainFolder, System.DateTime TimeStamp)
        {
            adc.TryUnloadDomainFor(AppDomainFolder, TimeStamp);
        }

        internal List<DomainInfo> GetDomainInfos()
        {
            return adc.GetDomainInfos();
        }

        void IComponentManagerToolAccess.OnInitMessage(string p)
        {
            OnInitMessage(p);
        }

        void IComponentManagerToolAccess.ShowFrameworkManagement()
        {
            ShowFrameworkManagement();
        }

        void IComponentManagerToolAccess.BlockConnections(object[] CtorParams)
        {
            adc.BlockConnections(CtorParams);
        }

        /// <summary>
        /// Goes through the interface property, which returns the same adc object.
        /// </summary>
        void IComponentManagerToolAccess.CleanMementoCachesInAllDomains(string Path)
        {
            ((IComponentManagerToolAccess)this).ADC.CleanMementoCachesInAllDomains(Path);
        }

        void IComponentManagerToolAccess.TryUnloadAllDomains()
        {
            TryUnloadAllDomains();
        }

        internal void ProvideRemoteLoadersWithNewObjectBag(FrameworksGlobalObjects frameworksGlobalObjects)
        {
            adc.ProvideRemoteLoadersWithNewObjectBag(frameworksGlobalObjects);
        }
        internal void ShowFrameworkManagement()
        {
            // When no Owner has been set, the call does nothing.
            if (Owner != null)
            {
                // Invoke runs the change on Owner's thread and waits for it. Each call flips
                // visibility, so two calls bring the window back to its earlier state.
                Owner.Invoke(new ThreadStart(()=>
                    {
                        Owner.Visible = !Owner.Visible;
                    }));
            }
        }
        internal ObjRef PluginCreationRequested(string PluginCreationID, ParamContainer paramContainer)
        {
           return pf.RemoteLoader_PluginCreationRequested(PluginCreationID, paramContainer);
        }
    }
}
