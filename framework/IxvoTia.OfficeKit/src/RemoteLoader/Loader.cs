/*
 * Creates and caches one remote loader per foreign AppDomain and routes plugin creation requests
 * from those loaders back to handlers in this domain. GetRemoteLoader runs a serializable Caller
 * inside the target domain, and that Caller hands the new loader back through a MarshalByRefObject
 * Returner. A single shared RequestPluginHandlerProxy subscribes to each connected loader's
 * PluginCreationRequested event and forwards calls to the registered handlers. The unregister and
 * clean-up methods remove cache entries, detach them from the proxy and dispose them. The file
 * also turns on console tracing from command-line arguments.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Remoting;
using System.Security;
using System.Security.Permissions;
using IxvoTia.OfficeKit.LifetimeServices;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO;
using IxvoTia.OfficeKit.Security;

namespace IxvoTia.OfficeKit.RemoteLoader
{
    public static class Loader
    {
        private static OKTraceSwitch _PublicTrace;
        public static OKTraceSwitch PublicTrace { 
            get {
                if (_PublicTrace == null) { _PublicTrace = OKTraceSwitch.New("TRACE", "Traceausgabe auf TraceListener", "0"); }
                return _PublicTrace; 
            } 
        }

        public static void HandleTrace() { HandleTrace(Environment.GetCommandLineArgs()); }
        /// <summary>
        /// Only the first argument starting with TRACE is handled. Digits after it set the level,
        /// clamped to 0..4: "TRACE9" gives 4 and "TRACE-2" gives 0. A bare "TRACE" keeps the
        /// current level, whose default is "0". At level Off the existing listeners stay as they
        /// are. Otherwise all listeners are replaced by one console listener writing to the error
        /// stream.
        /// </summary>
        public static void HandleTrace(string[] args)
        {
            foreach (var arg in args){
                if (arg.StartsWith("TRACE")) {
                    int l;
                    if (arg.Length > 5 && int.TryParse(arg.Substring(5), out l)) {
                        PublicTrace.Level = (TraceLevel)Math.Max(0, Math.Min(l,4));
                    }
                    if (PublicTrace.Level==TraceLevel.Off) break;
                    Trace.Listeners.Clear();
                    Trace.Listeners.Add(new ConsoleTraceListener(true));
                    return;
                }
            }
        }

        /// <summary>
        /// Created lazily and keyed by domain, so each domain gets at most one loader.
        /// </summary>
        static Dictionary<AppDomain, IRemoteLoader> RemoteLoaders;

        [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey="00240000048000009400000006020000002400005253413100040000010001004B4334239876FEFF83861BAA3179C0DD981459FF07E1E70CA2FEEDEF248230ED0E1D57E78BA3FFE3BC6F88C592D473DA1E7CAAABBD9ABAF29B982E9888978844D7757D0467EC4B79D2E91BCE5867CB315F2C317E1492E452A1C70B023573829EDBB96CD3442A2CD2A05F19846AB81858D2850A237BC27C72092EF8D7636A59DB")]
        public static IRemoteLoader GetRemoteLoader(AppDomain ApplicationDomain,DbServerAccessChangeNotify ServerChangedNotify)
        {
            // The current domain never gets a remote loader, so callers must handle null here.
            if (ApplicationDomain==AppDomain.CurrentDomain) return null;
            if (RemoteLoaders == null) RemoteLoaders = new Dictionary<AppDomain, IRemoteLoader>();
            IRemoteLoader ret;
            // On a cache miss, the Caller is copied into the target domain and runs there. Because
            // the Returner is a MarshalByRefObject, the value it sets there is visible here as a
            // proxy. ServerChangedNotify is used only on this first call for a domain.
            if(!RemoteLoaders.TryGetValue(ApplicationDomain,out ret)){
                Returner r=new Returner();
                Caller c=new Caller(r,ServerChangedNotify);
                ApplicationDomain.DoCallBack(c.Call);
                ret=r.RemoteLoader;
                RemoteLoaders.Add(ApplicationDomain,ret);
                if (ServerPluginAccess.IsRegisteredClient) ApplicationDomain.DoCallBack(ServerPluginAccess.EnsureChannel);
            }
            return ret;
        }

        [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey="00240000048000009400000006020000002400005253413100040000010001004B4334239876FEFF83861BAA3179C0DD981459FF07E1E70CA2FEEDEF248230ED0E1D57E78BA3FFE3BC6F88C592D473DA1E7CAAABBD9ABAF29B982E9888978844D7757D0467EC4B79D2E91BCE5867CB315F2C317E1492E452A1C70B023573829EDBB96CD3442A2CD2A05F19846AB81858D2850A237BC27C72092EF8D7636A59DB")]
        public static void UnregisterRemoteLoader(AppDomain ApplicationDomain)
        {
            if (RemoteLoaders == null) return;
            if (RemoteLoaders.ContainsKey(ApplicationDomain)) {
                // The entry is removed before disconnecting and disposing, and failures during
                // these steps are swallowed. This overload also drops the shared proxy once no
                // senders remain.
                var l=RemoteLoaders[ApplicationDomain] as RemoteLoader;
                RemoteLoaders.Remove(ApplicationDomain);
                try { 
                    DisconnectPluginRequestHandler(l);
                    if(l!=null) l.Dispose(); 
                }catch{};
            }
        }

        [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey="00240000048000009400000006020000002400005253413100040000010001004B4334239876FEFF83861BAA3179C0DD981459FF07E1E70CA2FEEDEF248230ED0E1D57E78BA3FFE3BC6F88C592D473DA1E7CAAABBD9ABAF29B982E9888978844D7757D0467EC4B79D2E91BCE5867CB315F2C317E1492E452A1C70B023573829EDBB96CD3442A2CD2A05F19846AB81858D2850A237BC27C72092EF8D7636A59DB")]
        public static void UnregisterRemoteLoader(IRemoteLoader RemoteLoader) {
            if (RemoteLoaders == null) return;
            if (RemoteLoaders.ContainsValue(RemoteLoader)) {
                var l=RemoteLoader as RemoteLoader;
                // The first matching entry is removed and disposed. The method then returns right
                // away, so the dictionary is never enumerated again after the change.
                foreach (var kp in RemoteLoaders) if (kp.Value==RemoteLoader) {
                    RemoveRemoteLoader(kp);
                    if (l!=null) l.Dispose();
                    return;
                }
                l.Dispose();
            }
        }

        private static void RemoveRemoteLoader(KeyValuePair<AppDomain, IRemoteLoader> Item)
        {
            // Detaching from the proxy first stops further plugin requests from reaching this
            // loader's handlers. Unlike DisconnectPluginRequestHandler, this step keeps the proxy
            // even when it becomes empty.
            if (RequestHandlerProxy != null) RequestHandlerProxy.DisconnectFrom(Item.Value);
            RemoteLoaders.Remove(Item.Key);
        }

        [StrongNameIdentityPermission(SecurityAction.LinkDemand, PublicKey="00240000048000009400000006020000002400005253413100040000010001004B4334239876FEFF83861BAA3179C0DD981459FF07E1E70CA2FEEDEF248230ED0E1D57E78BA3FFE3BC6F88C592D473DA1E7CAAABBD9ABAF29B982E9888978844D7757D0467EC4B79D2E91BCE5867CB315F2C317E1492E452A1C70B023573829EDBB96CD3442A2CD2A05F19846AB81858D2850A237BC27C72092EF8D7636A59DB")]
        public static void CleanRemoteLoaderTable()
        {
            if (RemoteLoaders == null) return;
            // ToList takes a snapshot because entries are removed inside the loop.
            foreach (var kp in RemoteLoaders.ToList())
            {

                // An entry is removed when its domain is finalizing for unload. It is also removed
                // when that check throws, because the catch skips the continue.
                try{ if(!kp.Key.IsFinalizingForUnload()) continue; } catch{}
                RemoveRemoteLoader(kp);
                try{
                    if (kp.Value is RemoteLoader) ((RemoteLoader)kp.Value).Dispose();
                }catch{}
            }
        }

        private static ILocalLoader LocalLoader;
        public static ILocalLoader GetLocalLoader()
        {
	        // Callers failing IsSaveCaller get a SecurityException. Allowed callers all share one
	        // lazily created LocalLoader.
	        if(!FrameworkSecurityHelper.IsSaveCaller(out var callerAssembly)) {
                Trace.TraceError($"##Invalid Access to LocalLoader by Assembly {callerAssembly.FullName}");
                throw new SecurityException("Es wurde von unbekanntem Code auf eine geschütze OfficeKit Funktion zugegriffen!", typeof(StrongNameIdentityPermission));                  
            }
            if (LocalLoader == null) LocalLoader = new LocalLoader();
            return LocalLoader;
        }
        internal static LocalLoader GetLocalLoaderObject()
        {
            // The cast holds because GetLocalLoader only ever stores a LocalLoader.
            return (LocalLoader)GetLocalLoader();
        }

        /// <summary>
        /// The handler is registered before the sender is connected.
        /// </summary>
        public static void ConnectPluginRequestHandler(IRemoteLoader RequestSender, RequestPluginHandler Handler) { ConnectPluginRequestHandler(Handler); ConnectPluginRequestHandler(RequestSender); }

        /// <summary>
        /// Both Connect overloads create this proxy on demand. It is cleared once its last sender
        /// disconnects, and handlers subscribed to it go away with it.
        /// </summary>
        private static RequestPluginHandlerProxy RequestHandlerProxy;
        /// <summary>
        /// Derives from KITMarshalByRefObject so remote loaders in other domains can raise their
        /// event into this domain through a proxy.
        /// </summary>
        private sealed class RequestPluginHandlerProxy : KITMarshalByRefObject 
        {
            List<IRemoteLoader> ConnectedSenders;

            internal RequestPluginHandlerProxy()
            {
                ConnectedSenders = new List<IRemoteLoader>();
            }

            // Keine Lease: der Loader hält es, bis der letzte Sender getrennt ist. Die Plug-in-Domänen setzen keinen Guard
            // (es ist kein IKitLifetimeClient), nach einigen Minuten ohne Plug-in-Anforderung lief es sonst ab ("No receiver for uri").
            public override object InitializeLifetimeService() => null;

            internal void ConnectTo(IRemoteLoader RequestSender)
            {
                // The list blocks duplicates, so a sender's event never gets this handler twice.
                if (ConnectedSenders.Contains(RequestSender)) return;
                RequestSender.PluginCreationRequested += RequestSender_PluginCreationRequested;
                ConnectedSenders.Add(RequestSender);
            }

            internal void DisconnectFrom(IRemoteLoader RequestSender)
            {
                if (!ConnectedSenders.Contains(RequestSender)) return;
                RequestSender.PluginCreationRequested -= RequestSender_PluginCreationRequested;
                ConnectedSenders.Remove(RequestSender);
            }

            internal bool NoReceiversRegistered { get { return PluginRequested == null; } }
            internal bool NoSendersConnected { get { return ConnectedSenders.Count == 0; } }

            internal event RequestPluginHandler PluginRequested;

            [DebuggerStepThrough]
            private ObjRef RequestSender_PluginCreationRequested(string PluginCreationId, ParamContainer CtorParams)
            {
                // With several handlers, the multicast call returns the last handler's ObjRef. It
                // returns null when none are registered.
                if (PluginRequested != null) return PluginRequested(PluginCreationId, CtorParams);
                return null;
            }
        }

        public static void ConnectPluginRequestHandler(IRemoteLoader RequestSender)
        {
            if (RequestHandlerProxy == null) RequestHandlerProxy = new RequestPluginHandlerProxy();
            RequestHandlerProxy.ConnectTo(RequestSender);
        }
        public static void ConnectPluginRequestHandler(RequestPluginHandler Handler)
        {
            if (RequestHandlerProxy == null) RequestHandlerProxy = new RequestPluginHandlerProxy();
            // Removing before adding keeps each handler subscribed only once, even if it is
            // connected repeatedly.
            RequestHandlerProxy. PluginRequested -= Handler;
            RequestHandlerProxy.PluginRequested += Handler;
        }

        public static void DisconnectPluginRequestHandler(IRemoteLoader RequestSender)
        {
            if (RequestHandlerProxy==null) return;
            var l = RequestHandlerProxy;
            l.DisconnectFrom(RequestSender);
            // Once the proxy is dropped, the next connect builds a fresh proxy with no handlers,
            // so handlers must be connected again.
            if (l.NoSendersConnected) RequestHandlerProxy = null;
        }
        public static void DisconnectPluginRequestHandler(RequestPluginHandler Handler)
        {
            if (RequestHandlerProxy==null) return;
            RequestHandlerProxy.PluginRequested -= Handler;
        }

        private sealed class Returner : MarshalByRefObject
        {
            public IRemoteLoader RemoteLoader;
        }

        /// <summary>
        /// DoCallBack serializes this object into the target domain. The Returner field travels as
        /// a proxy, and the license value is read here in the calling domain so the target domain
        /// can adopt it.
        /// </summary>
        [Serializable]
        private sealed class Caller
        {
            private Returner r;
            private string LicenseDerivat;
            private DbServerAccessChangeNotify del;
            public Caller(Returner r,DbServerAccessChangeNotify ServerChangedNotify) { this.r=r;del=ServerChangedNotify;LicenseDerivat=IxvoTia.OfficeKit.Build.LicenseDerivat.Value; }
            public void Call() 
            {
                // Runs inside the target domain. Removing del before adding it keeps a single
                // subscription on that domain's static event.
                var rl = new RemoteLoader();
                ImpersonatorBase.SetValidationComplete();
                if (del != null) {
                    RemoteLoader.NotifyDbServerAccessChange -= del;
                    RemoteLoader.NotifyDbServerAccessChange += del;
                }
                r.RemoteLoader = rl;
                // The target domain's license value is overwritten only when it is unset or
                // differs from the captured one.
                if (!Build.LicenseDerivat.IsSetLicenseDerivat || !Build.LicenseDerivat.Value.Equals(LicenseDerivat)) { Build.LicenseDerivat.Value = LicenseDerivat; }
            }
        }
    }
    internal sealed class LocalLoader : ILocalLoader
    {
        [DebuggerStepThrough]
        public IPlugin CreatePluginInstance(string PluginCreationId)
        {
            return CreatePluginInstance(PluginCreationId, new object[0]);
        }

        [DebuggerStepThrough]
        public IPlugin CreatePluginInstance(string PluginCreationId, params object[] CtorParams)
        {
            // Returns null when nothing is subscribed, when the handler returns no ObjRef, or when
            // the unmarshaled object is not an IPlugin.
            if (PluginCreationRequested == null) return null;
            var p = PluginCreationRequested(PluginCreationId, new ParamContainer(CtorParams));
            if (p == null) return null;
            return RemotingServices.Unmarshal(p) as IPlugin;
        }

        internal event RequestPluginHandler PluginCreationRequested;

        /// <summary>
        /// Reports true while at least one request handler is subscribed.
        /// </summary>
        public bool IsConnected { get { return (PluginCreationRequested != null); } }
    }

    /// <summary>
    /// Subscribes to a RemoteEventHandler's Transmitter and re-raises each event through its own
    /// Transmitter, passing the original sender and arguments. The constructor also calls LiveWith
    /// with that source handler.
    /// </summary>
    public sealed class RemoteEventHandlerProxy : KITMarshalByRefObject
    {

        public RemoteEventHandlerProxy(RemoteEventHandler RemoteEventHandler) { Connect(RemoteEventHandler); }

        private void Connect(RemoteEventHandler RemoteEventHandler)
        {
            RemoteEventHandler.Transmitter += Receiver;
            LiveWith(RemoteEventHandler);
        }

        private RemoteEventHandlerProxy() { }

        public event TransmittedEventHandler Transmitter;

        private void Receiver(MarshalByRefObject sender, IEventArgsWrapped e)
        {
            if (Transmitter != null) Transmitter(sender, e);
        }
    }
}
