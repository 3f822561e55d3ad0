/*
 * Keeps one plugin host per domain key and lets the rest of the kit find, inspect, block, clean
 * and unload these hosts. A host is either a local AppDomain with its own remote loader, or a
 * remote server reached through a loader. GetAppDomainKey turns a PluginHostInfo into a key, which
 * is looked up in PluginFolderToAppDomain; on a miss, one of the two CreatePluginDomainInfo
 * overloads builds the entry. Each entry adds itself to that dictionary in its constructor and
 * removes itself on Dispose, so the dictionary must only change under the writer side of
 * DomainAccessLock. Bulk operations copy the values under the reader lock and then act on the
 * copy, so unloading entries does not disturb the loop.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Security.Policy;
using System.Threading;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.ManagementPages;
using IxvoTia.OfficeKit.Memento;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.RemoteLoader;
using IxvoTia.OfficeKit.Security;

namespace IxvoTia.OfficeKit.ComponentManagerTools {

    /// <summary>
    /// The interface members are implemented explicitly, so they are reached only through
    /// IAppDomainControllerAccess, which is why CreatePluginDomainInfo casts this before calling
    /// CreatePluginDomain.
    /// </summary>
    internal class AppDomainController : IAppDomainControllerAccess {

        private readonly IComponentManagerToolAccess ME;

        /// <summary>
        /// Maps a key from GetAppDomainKey to its host entry. The key is a plugin folder or the
        /// shared KIT_Required folder, with the "server:" prefix for remote-server hosts.
        /// </summary>
        readonly Dictionary<string, AppDomainInfo> PluginFolderToAppDomain = new Dictionary<string, AppDomainInfo>();
        /// <summary>
        /// Guards PluginFolderToAppDomain. A thread holding the reader lock may take it again and
        /// may upgrade to the writer lock, which the creation paths rely on when they run inside a
        /// read section. A timed-out acquire throws ApplicationException.
        /// </summary>
        readonly ReaderWriterLock DomainAccessLock = new ReaderWriterLock();
        ReaderWriterLock IAppDomainControllerAccess.DomainAccessLock => DomainAccessLock;

        const AppDomainMode UsedAppDomainMode = AppDomainMode.DomainByPathes;
        /// <summary>
        /// Separates keys of remote-server hosts from local ones, so the same folder served
        /// remotely and loaded locally maps to two entries.
        /// </summary>
        const string KeyServerPrefix = "server:";

        private enum AppDomainMode {
            DomainByPathes,
            AllInOne,
            AllSecureInOne
        }

        /// <summary>
        /// Base of the dictionary entries. It holds the domain (null for remote servers), the
        /// loader used to talk to it and the key it is stored under. Subclasses supply the friendly
        /// name, the per-thread error handling and how a callback is run.
        /// </summary>
        private abstract class AppDomainInfo : IDisposable, IAppDomainInfo {

            private readonly AppDomainController Factory;

            private bool _isExternal;
            private string _PluginFolder;
            private AppDomain _ApplicationDomain;
            private IRemoteLoader _RemoteLoader;

            internal abstract string FriendlyName { get; }

            bool IAppDomainInfo.isExternal => isExternal;

            public bool isExternal => _isExternal;

            public bool isAppDomainInfoReal => this is AppDomainInfoReal;

            public string PluginFolder => _PluginFolder;

            protected AppDomain ApplicationDomain => _ApplicationDomain;

            /// <summary>
            /// Each read first calls EnsureThreadErrorHandling, so for a local domain every access
            /// to the loader also makes a cross-domain call.
            /// </summary>
            public IRemoteLoader RemoteLoader {
                get {
                    EnsureThreadErrorHandling();
                    return _RemoteLoader;
                }
            }

            public AppDomainInfo(AppDomainController Factory, string PluginFolder, AppDomain ApplicationDomain, IRemoteLoader RemoteLoader, bool isExternalPluginDomain) {
                this.Factory = Factory;
                this._PluginFolder = PluginFolder;
                this._ApplicationDomain = ApplicationDomain;
                this._RemoteLoader = RemoteLoader;
                this._isExternal = isExternalPluginDomain;

                // Because registration happens here, a duplicate key makes Dictionary.Add throw
                // ArgumentException. The creation paths therefore check the key again under the
                // writer lock before constructing an entry.
                Factory.PluginFolderToAppDomain.Add(PluginFolder, this);

                // Remote-server entries pass a null domain, so only local domains get the global
                // error handler installed inside them.
                if (ApplicationDomain != null)
                    _ApplicationDomain.DoCallBack(new CrossAppDomainDelegate(ApplicationErrorHandling.AddGlobalErrorHandler));
            }

            protected abstract void EnsureThreadErrorHandling();

            internal abstract void Execute(CrossAppDomainDelegate Callback);

            public void UnloadDomain() {
                Dispose();
            }

            #region IDisposable implementation

            bool disposed = false;

            public void Dispose() {
                Dispose(true /*disposing*/);
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// The flag is set first, so repeated or re-entrant calls do nothing. Only an explicit
            /// Dispose removes the entry, unregisters the loader and unloads the domain; the
            /// finalizer path only sets the flag.
            /// </summary>
            protected virtual void Dispose(bool disposing) {
                if (!this.disposed) {
                    this.disposed = true;

                    if (disposing) {
                        // Removing the key before the unload means lookups stop returning this
                        // entry even if the unload below throws.
                        this.Factory.PluginFolderToAppDomain.Remove(PluginFolder);

                        //unregister remote loader
                        Loader.UnregisterRemoteLoader(ApplicationDomain);

                        // An unload failure is swallowed, breaking into an attached debugger, so
                        // the fields below are still cleared.
                        try {
                            if (this.ApplicationDomain != null)
                                AppDomain.Unload(ApplicationDomain);
                        }
                        catch (Exception) {
                            if (Debugger.IsAttached)
                                Debugger.Break();
                        }
                    }

                    if (disposing) {
                        this._ApplicationDomain = null;
                        this._PluginFolder = null;
                        this._RemoteLoader = null;
                    }
                }
            }

            ~AppDomainInfo() {
                Dispose(false);
            }

            #endregion

            /// <summary>
            /// The loader is read several times, and each read crosses into the domain.
            /// NrOfLoadedAssemblies is the count of the list just copied, not a separate query.
            /// </summary>
            internal virtual DomainInfo GetInfos() {
                DomainInfo ret = new DomainInfo() {
                    BaseDirectory = this.ApplicationDomain.BaseDirectory,
                    DomainSource = this.ApplicationDomain.FriendlyName,
                    PrivateBinPaths = this.ApplicationDomain.RelativeSearchPath,
                    LoadedAssemblies = new System.Collections.Generic.List<AssemblyInfo>(this.RemoteLoader.GetAssemblyInfos()),
                };
                ret.NrOfLoadedAssemblies = ret.LoadedAssemblies.Count;
                ret.NrOfActivePlugins = this.RemoteLoader.GetNumOfRemotedPlugins();
                ret.LastTimeOfBeeingUnused = this.RemoteLoader.GetLastTimeUnusedTime();
                return ret;
            }

            internal virtual void TryUnloadDomain() {
                // The entry is unloaded when it has no remoted plugins. While closing, it is also
                // unloaded if TryUnloadRemotedPlugins returns true. Example: while not closing and
                // with 2 remoted plugins, nothing happens. While closing with the same 2, the
                // domain goes if TryUnloadRemotedPlugins succeeds.
                if ((OfficeKitManagement.Closing && this.RemoteLoader.TryUnloadRemotedPlugins()) || this.RemoteLoader.GetNumOfRemotedPlugins() < 1) {
                    string friendlyname = this.FriendlyName;
                    this.UnloadDomain();

                    // Idle unloads outside shutdown go to the garbage-collection log; shutdown
                    // unloads only go to Trace.
                    if (!OfficeKitManagement.Closing)
                        PluginGarbageCollection.WriteLogEntry("... unloaded unused AppDomain: " + friendlyname);
                    else
                        Trace.WriteLine("... unloaded AppDomain: " + friendlyname);
                }
            }

            internal virtual void BlockConnections(bool block) {
                this.RemoteLoader.BlockAllNewConnections(block);
            }

            /// <summary>
            /// Tries to recreate the remote loader
            /// </summary>
            public void RecreateRemoteLoader() {
                // The old registration is dropped before a new loader is requested for the same
                // domain, and the result replaces the stored loader.
                Loader.UnregisterRemoteLoader(this.ApplicationDomain);
                this._RemoteLoader = Loader.GetRemoteLoader(ApplicationDomain, ServerDbHelpers.SetDbServerAccess);
            }
        }

        private sealed class AppDomainInfoReal : AppDomainInfo {

            /// <summary>
            /// Set only after TryCreateServer returns. A throwing attempt leaves it false, so the
            /// next call tries again, while a successful start is never repeated for this entry.
            /// </summary>
            bool ServerStarted = false;

            public AppDomainInfoReal(AppDomainController Factory, string PluginFolder, AppDomain ApplicationDomain, IRemoteLoader RemoteLoader, bool isExternalPluginDomain)
                : base(Factory, PluginFolder, ApplicationDomain, RemoteLoader, isExternalPluginDomain) {
            }

            internal override string FriendlyName => ApplicationDomain.FriendlyName;

            protected override void EnsureThreadErrorHandling() {
                if (this.ApplicationDomain != null)
                    this.ApplicationDomain.DoCallBack(new CrossAppDomainDelegate(ApplicationErrorHandling.AddThreadErrorHandler));
            }

            internal override void Execute(CrossAppDomainDelegate Callback) {
                this.ApplicationDomain.DoCallBack(Callback);
            }

            internal void TryStartServer(PluginHostInfo PHI) {
                if (ServerStarted)
                    return;
                ServerPluginAccess.TryCreateServer(PHI, ApplicationDomain, RemoteLoader);
                ServerStarted = true;
            }
        }

        /// <summary>
        /// Entry for a host served by a remote server. It has no local AppDomain and gets its
        /// loader from ServerPluginAccess before the base constructor registers it.
        /// </summary>
        private sealed class RemoteServerInfo : AppDomainInfo {
            /// <summary>
            /// AppDomainKey is stored as PluginFolder, so for these entries PluginFolder holds the
            /// "server:"-prefixed key.
            /// </summary>
            public RemoteServerInfo(AppDomainController Factory, string AppDomainKey, string FriendlyName, string ServerName, string RemoteLoaderUri) :
            base(Factory, AppDomainKey, null, GetLoader(ServerName, RemoteLoaderUri), true) {
                this._FriendlyName = FriendlyName;
            }

            private static IRemoteLoader GetLoader(string ServerName, string RemoteLoaderUri) {
                return ServerPluginAccess.GetRemoteLoader(ServerName, RemoteLoaderUri);
            }

            internal override string FriendlyName => _FriendlyName;

            /// <summary>
            /// There is no local domain to enter, so nothing is installed.
            /// </summary>
            protected override void EnsureThreadErrorHandling() { }

            /// <summary>
            /// Callbacks go through the loader, since DoCallBack needs a local domain.
            /// </summary>
            internal override void Execute(CrossAppDomainDelegate Callback) {
                this.RemoteLoader.CallExecute(Callback);
            }

            private string _FriendlyName { get; set; }

            /// <summary>
            /// Fixed placeholder text replaces the directory fields, which have no meaning without
            /// a local domain.
            /// </summary>
            internal override DomainInfo GetInfos() {
                DomainInfo ret = new DomainInfo() {
                    BaseDirectory = "RemoteServer",
                    DomainSource = this.FriendlyName,
                    PrivateBinPaths = "RemoteServer",
                    LoadedAssemblies = new System.Collections.Generic.List<AssemblyInfo>(this.RemoteLoader.GetAssemblyInfos())
                };
                ret.NrOfLoadedAssemblies = ret.LoadedAssemblies.Count;
                ret.NrOfActivePlugins = this.RemoteLoader.GetNumOfRemotedPlugins();
                ret.LastTimeOfBeeingUnused = this.RemoteLoader.GetLastTimeUnusedTime();
                return ret;
            }
        }

        public AppDomainController(IComponentManagerToolAccess ME) {
            this.ME = ME;
        }

        IAppDomainInfo IAppDomainControllerAccess.GetAppDomainInfoForPlugin(PluginHostInfo PHI) {
            string key = GetAppDomainKey(PHI);

            AppDomainInfo ret;
            // Lookup runs under the reader lock; creation repeats the lookup under the writer
            // lock, so two threads that both miss here end up with the same entry.
            DomainAccessLock.AcquireReaderLock(20000);
            try {
                if (!PluginFolderToAppDomain.TryGetValue(key, out ret)) {
                    // This is the same condition that adds the "server:" prefix in
                    // GetAppDomainKey, so local domains never get a prefixed key and remote
                    // entries always do.
                    if (PHI.AllowsRemoteServer && PHI.RemoteServerAvailable)
                        ret = CreatePluginDomainInfo(key, PHI);
                    else
                        ret = CreatePluginDomainInfo(key, PHI.PrivateBinPaths);
                }
            }
            finally {
                DomainAccessLock.ReleaseReaderLock();
            }

            // This runs after the reader lock is released and only for local domains. An entry
            // found from an earlier call also reaches here, where TryStartServer returns at once
            // after its first success.
            if (PHI.AllowsRemoteServer && PHI.ShouldBeServer && ret is AppDomainInfoReal)
                ((AppDomainInfoReal)ret).TryStartServer(PHI);

            return ret;
        }

        /// <summary>
        /// Example: AssemblyPath C:\App\Plugins\Foo\Foo.dll gives C:\App\Plugins\Foo, and with
        /// AllowsRemoteServer and RemoteServerAvailable both set it gives
        /// server:C:\App\Plugins\Foo. With AllowRequiredKey and PutInRequiredComponents, every such
        /// plugin gets &lt;base&gt;\Plugins\KIT_Required and so shares one entry.
        /// </summary>
        static string GetAppDomainKey(PluginHostInfo PHI, bool AllowRequiredKey = true) {
            string ret;
            bool useServerPrefix = false;

            if (PHI.AllowsRemoteServer && PHI.RemoteServerAvailable)
                useServerPrefix = true;

            if (AllowRequiredKey && PHI.PutInRequiredComponents)
                ret = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Plugins\\KIT_Required");
            else
                ret = Path.GetDirectoryName(PHI.AssemblyPath);

            // Keys are compared as plain strings, so a path with the "file:\" prefix and the same
            // path without it would otherwise map to two different domains.
            // Unter Unix bleibt von "file:///pfad" nach GetDirectoryName "file:/pfad": dort fällt nur "file:" weg.
            ret = ret.Replace("file:\\", string.Empty).Replace("file:", string.Empty);
            if (useServerPrefix)
                ret = KeyServerPrefix + ret;

            return ret;
        }

        /// <summary>
        /// Sets the new bag on the loader of every local entry; remote-server entries are skipped.
        /// Only loader properties change, not the dictionary, so the reader lock is enough.
        /// </summary>
        internal void ProvideRemoteLoadersWithNewObjectBag(FrameworksGlobalObjects frameworksGlobalObjects) {
            ReaderWriterLock dal = this.ME.DomainAccessLock;
            dal.AcquireReaderLock(20000);
            try {
                AppDomainInfo[] domains = new AppDomainInfo[PluginFolderToAppDomain.Count];
                PluginFolderToAppDomain.Values.CopyTo(domains, 0);

                foreach (AppDomainInfo info in domains) {
                    if (!(info is RemoteServerInfo))
                        info.RemoteLoader.ObjectBag = frameworksGlobalObjects;
                }
            }
            finally {
                dal.ReleaseReaderLock();
            }
        }

        internal void BlockConnections(object[] CtorParams) {
            if (Debugger.IsAttached)
                Debugger.Break();

            const int frameOfCaller = 3; //0=here, 1=BlockConnections, 2=ComponentManger.OpenScreenWatch, 3=Startscreen.dll...

            // The frame index is fixed, so the check tests the assembly of whatever method sits
            // three frames up. An added wrapper or an inlined method in the chain changes which
            // assembly is tested. A rejected caller is traced and gets AccessViolationException
            // before the arguments are checked.
            if (!FrameworkSecurityHelper.IsSaveAssembly(new StackTrace().GetFrame(frameOfCaller).GetMethod().DeclaringType.Assembly, out AssemblyName asmName)) {
                Trace.TraceError("##Illegal call to BlockConnections by Assembly " + asmName.FullName);
                throw new AccessViolationException("Connections can only be blocked from Assemblies considered as save by Framework!");
            }

            // Exactly one boxed bool is accepted: new object[] { true } blocks new connections in
            // all domains and { false } allows them again.
            if (CtorParams.Length != 1 || !(CtorParams[0] is bool))
                throw new ArgumentException("Method requires only one bool Parameter!");

            bool block = (bool)CtorParams[0];

            ReaderWriterLock dal = this.ME.DomainAccessLock;
            dal.AcquireReaderLock(30000);
            try {
                List<AppDomainInfo> allDomains = new List<AppDomainInfo>(GetAllAppDomains());
                // A domain that throws is skipped, so the remaining domains are still switched.
                foreach (AppDomainInfo domInfo in allDomains) {
                    try {
                        domInfo.BlockConnections(block);
                    }
                    catch { }
                }
            }
            finally {
                dal.ReleaseReaderLock();
            }
        }

        /// <summary>
        /// Example: DomainName "Foo" with paths "Foo" and "Foo\lib" gives ApplicationBase
        /// &lt;base&gt;\Plugins, PrivateBinPath "Foo;Foo\lib" and configuration file
        /// &lt;base&gt;\Plugins\Foo\plugin.config.
        /// </summary>
        AppDomain IAppDomainControllerAccess.CreatePluginDomain(string DomainName, params string[] PrivatePaths) {
            AppDomainSetup domainSetup = new AppDomainSetup();

            domainSetup.ApplicationBase = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Plugins");

            domainSetup.PrivateBinPath = string.Join(";", PrivatePaths);
            domainSetup.ConfigurationFile = Path.Combine(Path.Combine(domainSetup.ApplicationBase, DomainName), "plugin.config");

            domainSetup.DisallowBindingRedirects = false;

            //Evidences are copied per default --> no access to raw data, just local or http...
            Evidence evidence = new Evidence(AppDomain.CurrentDomain.Evidence);

            ME.OnInitMessage(string.Format("Neue PluginDomain <{0}>.", DomainName));
            return AppDomain.CreateDomain(DomainName, evidence, domainSetup);
        }

        /// <summary>
        /// Builds a local domain for a folder key and registers it. The domain and its loader are
        /// created before the writer lock is taken, so two threads can both build one; the later
        /// thread discards its own domain.
        /// </summary>
        private AppDomainInfo CreatePluginDomainInfo(string PluginFolderPath, params string[] PrivateBinPaths) {
            String UseFolderPath;

            // Drops six characters, the prefix plus the separator after it: "file:\C:\Plugins\A"
            // becomes "C:\Plugins\A".
            if (PluginFolderPath.StartsWith("file:"))
                UseFolderPath = PluginFolderPath.Substring(6);
            else
                UseFolderPath = PluginFolderPath;

            AppDomainInfo ret = null;
            // This unlocked lookup is only a shortcut; the deciding check is repeated under the
            // writer lock below.
            if (PluginFolderToAppDomain.TryGetValue(UseFolderPath, out ret))
                return ret;

            String DomainName = UseFolderPath;
            List<String> fixedPaths = new List<string>();
            bool isExternalPlugin = true;

            string baseFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Plugins");
            // Example: C:\App\Plugins\Foo under base folder C:\App\Plugins gives DomainName "Foo",
            // and the folder is then added to the private paths as "Foo", relative to
            // ApplicationBase.
            if (UseFolderPath.StartsWith(baseFolder)) {
                DomainName = UseFolderPath.Substring(baseFolder.Length + 1);
                isExternalPlugin = false; //Plugin from Plugindirectory, so use regular AppDomain (no shadow copying is possible!)
            }

            if (!isExternalPlugin)
                fixedPaths.Add(DomainName);

            // For a folder inside Plugins with DomainName "Foo": C:\App\Plugins\Shared becomes
            // "Shared", "lib" becomes "Foo\lib", and D:\Ext stays as given. For external folders,
            // paths are kept as given unless rooted under the base folder.
            foreach (string path in PrivateBinPaths) {
                if (Path.IsPathRooted(path)) {
                    if (path.StartsWith(baseFolder))
                        fixedPaths.Add(path.Substring(baseFolder.Length + 1));
                    else
                        fixedPaths.Add(path);
                }
                else {
                    if (!isExternalPlugin) {//in Plugins.. private paths has to be relative to root directory fix this here...
                        string fixedPath = Path.Combine(DomainName, path);
                        fixedPaths.Add(fixedPath);
                    }
                    else
                        fixedPaths.Add(path);
                }
            }

            AppDomain aDomain = ((IAppDomainControllerAccess)this).CreatePluginDomain(DomainName, fixedPaths.ToArray());
            // A null domain or loader returns null without touching the dictionary, and
            // GetAppDomainInfoForPlugin passes that null on.
            if (aDomain == null)
                return null;

            IRemoteLoader domainLoader =
                            Loader.GetRemoteLoader(aDomain, ServerDbHelpers.SetDbServerAccess);
            if (domainLoader == null) {
                AppDomain.Unload(aDomain);
                return null;
            }
            bool created = false;

            // The loader gets its object bag and the plugin creation handler before the entry is
            // stored, so other threads never find a loader without them.
            domainLoader.ObjectBag = RequiredComponentsManager.GetInstance().ObjectBag;
            Loader.ConnectPluginRequestHandler(domainLoader, ME.RemoteLoader_PluginCreationRequested);

            //store the Domain in the known domain collection
            if (this.DomainAccessLock.IsReaderLockHeld) {
                // The upgrade can let another writer run first, so the key is checked again before
                // constructing.
                LockCookie lc = this.DomainAccessLock.UpgradeToWriterLock(40000);
                try {
                    if (!PluginFolderToAppDomain.TryGetValue(UseFolderPath, out ret)) {
                        ret = new AppDomainInfoReal(this, UseFolderPath, aDomain, domainLoader, isExternalPlugin);
                        created = true;
                    }
                }
                finally {
                    this.DomainAccessLock.DowngradeFromWriterLock(ref lc);
                }
            }
            else {
                this.DomainAccessLock.AcquireWriterLock(40000);
                try {
                    if (!PluginFolderToAppDomain.TryGetValue(UseFolderPath, out ret)) {
                        ret = new AppDomainInfoReal(this, UseFolderPath, aDomain, domainLoader, isExternalPlugin);
                        created = true;
                    }
                }
                finally {
                    this.DomainAccessLock.ReleaseWriterLock();
                }
            }

            // The losing thread unregisters and unloads its own new domain and returns the entry
            // that won.
            if (!created) {
                Loader.UnregisterRemoteLoader(aDomain);
                try {
                    AppDomain.Unload(aDomain);
                }
                catch (Exception) {
                    if (Debugger.IsAttached)
                        Debugger.Break();
                }
            }

            return ret;
        }

        /// <summary>
        /// No AppDomain is built here. The RemoteServerInfo constructor fetches the loader using
        /// PHI.key and PHI.RemoteServerUri, so that call runs while the writer lock is held.
        /// </summary>
        private AppDomainInfo CreatePluginDomainInfo(string PluginFolderPath, PluginHostInfo PHI) {
            String UseFolderPath;

            if (PluginFolderPath.StartsWith("file:"))
                UseFolderPath = PluginFolderPath.Substring(6);
            else
                UseFolderPath = PluginFolderPath;

            AppDomainInfo ret = null;
            if (PluginFolderToAppDomain.TryGetValue(UseFolderPath, out ret))
                return ret;

            if (this.DomainAccessLock.IsReaderLockHeld) {
                LockCookie lc = this.DomainAccessLock.UpgradeToWriterLock(40000);
                try {
                    if (!PluginFolderToAppDomain.TryGetValue(UseFolderPath, out ret))
                        ret = new RemoteServerInfo(this, UseFolderPath, PHI.AssemblyName, PHI.key, PHI.RemoteServerUri);
                }
                finally {
                    this.DomainAccessLock.DowngradeFromWriterLock(ref lc);
                }
            }
            else {
                this.DomainAccessLock.AcquireWriterLock(40000);
                try {
                    if (!PluginFolderToAppDomain.TryGetValue(UseFolderPath, out ret))
                        ret = new RemoteServerInfo(this, UseFolderPath, PHI.AssemblyName, PHI.key, PHI.RemoteServerUri);
                }
                finally {
                    this.DomainAccessLock.ReleaseWriterLock();
                }
            }
            return ret;
        }

        /// <summary>
        /// The copy is taken before the writer lock. Each entry removes itself from the dictionary
        /// while the lock is held, and a failing entry is skipped so the rest are still processed.
        /// </summary>
        private void UnloadAllDomains(bool forceUnload) {
            AppDomainInfo[] infos = GetAllAppDomains();

            DomainAccessLock.AcquireWriterLock(40000);
            try {
                foreach (AppDomainInfo info in infos) {
                    try {
                        if (forceUnload)
                            info.Dispose();
                        else
                            info.TryUnloadDomain();
                    }
                    catch (Exception) {

                    }
                }
            }
            finally {
                DomainAccessLock.ReleaseWriterLock();
            }
        }

        /// <summary>
        /// Unloads only entries without remoted plugins, and while closing also those whose plugins
        /// TryUnloadRemotedPlugins could unload.
        /// </summary>
        internal void TryUnloadAllDomains() {
            UnloadAllDomains(forceUnload: false);
        }

        /// <summary>
        /// An idle domain is returned only if it has been unused since or after every schedule key.
        /// Its folder is dropped from each scheduled cleanup whose key it has reached. With keys
        /// 10:00, 10:05 and 10:10, a domain unused since 10:07 is dropped from the first two but
        /// not returned. Unused since 10:12, it is dropped from all three, logged and returned. An
        /// empty schedule returns every idle domain.
        /// </summary>
        internal List<string> GetUnusedDomainFolderPathsForScedule(SortedList<DateTime, PluginGarbageCollection.SceduledCleanup> Schedule) {
            DomainAccessLock.AcquireReaderLock(30000);
            try {
                List<AppDomainInfo> DomainInfos = new List<AppDomainInfo>(GetAllAppDomains());

                List<string> unusedPaths = new List<string>();
                foreach (AppDomainInfo info in DomainInfos) {
                    if (info.RemoteLoader.GetNumOfRemotedPlugins() < 1) {
                        DateTime UnusedSince = info.RemoteLoader.GetLastTimeUnusedTime();
                        bool allThree = true;
                        foreach (KeyValuePair<DateTime, PluginGarbageCollection.SceduledCleanup> sched in Schedule) {
                            if (DateTime.Compare(UnusedSince, sched.Key) < 0)
                                allThree = false;
                            else
                                sched.Value.RemovePaths(info.PluginFolder);
                        }

                        if (allThree) {
                            PluginGarbageCollection.WriteLogEntry("... Schedule for Cleanup: " + info.FriendlyName + " (unused since " + UnusedSince.ToString() + ")");
                            unusedPaths.Add(info.PluginFolder);
                        }
                    }
                    else {
                        // A domain in use is removed from every scheduled cleanup, so it starts
                        // over once it becomes idle.
                        foreach (KeyValuePair<DateTime, PluginGarbageCollection.SceduledCleanup> sched in Schedule) {
                            sched.Value.RemovePaths(info.PluginFolder);
                        }
                    }
                }
                return unusedPaths;
            }
            finally {
                DomainAccessLock.ReleaseReaderLock();
            }
        }

        /// <summary>
        /// Returns a copy of the values, so callers can unload entries while iterating. If the
        /// caller already holds the lock, the nested acquire only adds to its count.
        /// </summary>
        private AppDomainInfo[] GetAllAppDomains() {
            DomainAccessLock.AcquireReaderLock(20000);
            try {
                AppDomainInfo[] DomainInfos = new AppDomainInfo[PluginFolderToAppDomain.Count];
                PluginFolderToAppDomain.Values.CopyTo(DomainInfos, 0);
                return DomainInfos;
            }
            finally {
                DomainAccessLock.ReleaseReaderLock();
            }
        }

        internal void TryUnloadDomainFor(string AppDomainFolder, DateTime TimeStamp) {
            AppDomainInfo info;

            // An unknown folder does nothing. The lookup runs before the lock, so the folder must
            // be the exact dictionary key, such as a path returned by
            // GetUnusedDomainFolderPathsForScedule.
            if (PluginFolderToAppDomain.TryGetValue(AppDomainFolder, out info))
                try {
                    DomainAccessLock.AcquireWriterLock(30000);

                    try {
                        // The entry is unloaded only if its loader reports the domain unused since
                        // TimeStamp, so a domain used again after scheduling survives. Other
                        // errors are swallowed here.
                        if (info.RemoteLoader != null && info.RemoteLoader.DomainUnusedSince(TimeStamp)) {
                            info.TryUnloadDomain();
                        }
                    }
                    catch {
                        if (Debugger.IsAttached)
                            Debugger.Break();
                    }
                    finally {
                        DomainAccessLock.ReleaseWriterLock();
                    }
                }
                catch (ApplicationException) {
                    if (Debugger.IsAttached)
                        Debugger.Break();
                }
        }

        /// <summary>
        /// Each GetInfos call crosses into its domain while the reader lock is held. If one throws,
        /// the finally still releases the lock and the exception reaches the caller.
        /// </summary>
        internal List<DomainInfo> GetDomainInfos() {
            List<DomainInfo> ret = new List<DomainInfo>();
            DomainAccessLock.AcquireReaderLock(20000);
            try {
                AppDomainInfo[] infos = new AppDomainInfo[PluginFolderToAppDomain.Count];
                PluginFolderToAppDomain.Values.CopyTo(infos, 0);
                foreach (AppDomainInfo info in infos) {
                    ret.Add(info.GetInfos());
                }

                return ret;
            }
            finally {
                DomainAccessLock.ReleaseReaderLock();
            }
        }

        /// <summary>
        /// Runs the cache cleanup for Path inside every known host: local domains through
        /// DoCallBack, remote servers through the loader's CallExecute. The calls run outside the
        /// lock, and an exception from one host ends the loop for the remaining ones.
        /// </summary>
        void IAppDomainControllerAccess.CleanMementoCachesInAllDomains(string Path) {
            foreach (AppDomainInfo info in GetAllAppDomains()) {
                info.Execute(new Memento.Memento.CleanCachesCrossDomainCall(Path).CleanCache);
            }
        }
    }
}
