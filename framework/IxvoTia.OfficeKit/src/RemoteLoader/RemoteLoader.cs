/*
 * Runs inside a separate application domain and serves a host across the remoting boundary: it
 * loads plugin assemblies, creates plugin instances, marshals them and hands back an ObjRef.
 * Expected creation failures are not thrown; GetPluginCore returns null and records a
 * PluginFailReason in the logical call context, which the caller reads through
 * PluginFailReasonMessage. ObjectBag carries shared global objects into the domain and forwards
 * changes in database access and configuration to their static consumers. The remaining members
 * let the host count remote plugins, try to release them and ask KITLifetimeService whether the
 * domain has been idle long enough to unload.
 */
using IxvoTia.OfficeKit.Build;
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.LifetimeServices;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.RemoteLoader.Helpers;
using IxvoTia.OfficeKit.Remoting.Helpers;
using IxvoTia.OfficeKit.Remoting.Loaders;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Lifetime;
using System.Security;
using System.Security.Permissions;

namespace IxvoTia.OfficeKit.RemoteLoader
{
    [StrongNameIdentityPermission(SecurityAction.InheritanceDemand, PublicKey = "0024000004800000940000000602000000240000525341310004000001000100E1585C884E713B189066ED2208569BCF651AC4B167F40D882E4F9D086A3CBD66E1A6C1D9D27A7829B1442E69EEAFDAC2D95E166CDE8B535B53D0D4FE752104D7630AB2361D4B5B14445075765D16131105B91EB356CDB84F23B0DB04FCE2A99C5C94915DA6E68B5BC727AA2F526D81F53D9783B1F9B8F1CD7AECFF4681DFB2DF")]
    internal sealed class RemoteLoader : KITDisposableMarshalByRefObject, IRemoteLoader
    {
        FrameworksGlobalObjects _ObjectBag = null;

        internal RemoteLoader()
        {
            Loader.HandleTrace();
            // Typen eines Plug-ins, die in Daten über die Domänengrenze kommen (z.B. Spaltentypen eines DataSets an den
            // DataBaseManager), findet die Domäne in den Plug-in-Ordnern (unter Windows lagen die Assemblies im GAC).
            new Memento.ResolveAllAssemblies(AppDomain.CurrentDomain.BaseDirectory);
        }

        public FrameworksGlobalObjects ObjectBag
        {
            get => _ObjectBag;
            set
            {
                // A null value only clears the field. The first non-null value pushes out both
                // database access and configuration manager; later values pass on only the parts
                // that differ from the previous bag, compared by Object.Equals and
                // IsEqualInstance.
                if (value != null)
                {
                    if (_ObjectBag != null)
                    {
                        if (!Object.Equals(value.DbServerAccess, _ObjectBag.DbServerAccess))
                            SetDbServerAccess(value.DbServerAccess);

                        if (!value.ConfiguratonManager.IsEqualInstance(_ObjectBag.ConfiguratonManager))
                        {
                            GUISetupProvider.AttachNotify(value.ConfiguratonManager);
                            SettingsManager.SetInstance( value.ConfiguratonManager);
                        }
                    }
                    else
                    {
                        SetDbServerAccess(value.DbServerAccess);
                        GUISetupProvider.AttachNotify(value.ConfiguratonManager);
                        SettingsManager.SetInstance(value.ConfiguratonManager);
                    }
                }
                _ObjectBag = value;
            }
        }


        static public event DbServerAccessChangeNotify NotifyDbServerAccessChange;
        static void SetDbServerAccess(IServerObjectAccess DbServerAccess)
        {
            // Subscribers are told first, also for null; the channel is set up only for a non-null
            // access, and ServerPluginAccess receives it only when it is a ServerObjectAccess.
            NotifyDbServerAccessChange?.Invoke(DbServerAccess);

            if (DbServerAccess != null)
                IxvoTia.OfficeKit.RemoteLoader.ServerPluginAccess.EnsureChannel();

            if (DbServerAccess is ServerObjectAccess)
                IxvoTia.OfficeKit.RemoteLoader.ServerPluginAccess.SetDbServerAccess((ServerObjectAccess)DbServerAccess);
        }

        /// <summary>
        /// Takes the text after the last dot, e.g. "a.b.Config" gives "Config"; with no dot
        /// LastIndexOf returns -1, so the whole string comes back.
        /// </summary>
        static string ExtractConfigId(string PluginId) => PluginId.Substring(PluginId.LastIndexOf('.') + 1);

        /// <summary>
        /// Returns null so a failing path can record the reason and return the empty ObjRef in one
        /// statement.
        /// </summary>
        static ObjRef AddGetPluginFailReasonToContext(PluginFailReason Reason)
        {
            PluginFailReasonMessage.SetPluginFailReason(Reason);
            return null;
        }

        [DebuggerStepThrough]
        AssemblyInfo IRemoteLoader.Load(string AssemblyPath) => new AssemblyInfo(_Load(AssemblyPath));

        /// <summary>
        /// Only assemblies of the same build version as this code are reported.
        /// </summary>
        public AssemblyInfo[] GetAssemblyInfos()
        {
            var l = new List<AssemblyInfo>();
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
                if (BuildVersion.BelongsToSameVersion(a))
                    l.Add(new AssemblyInfo(a, true));
            return l.ToArray();
        }

        [DebuggerStepThrough]
        private Assembly _Load(string AssemblyPath)
        {
            // The assembly name is the file name without folder and extension, e.g.
            // "C:\plug\Foo.Bar.dll" gives "Foo.Bar".
            var AssName = new AssemblyName(Path.GetFileNameWithoutExtension(AssemblyPath));

            // Registers the extra probe paths that AppDomainExtraSourcePathAttribute declares on
            // the assembly; it runs on every call, whether or not the assembly came from the
            // cache.
            Action<Assembly> handelAttribs = (a) =>
            {
                foreach (var v in a.GetCustomAttributes<AppDomainExtraSourcePathAttribute>())
                    AssemblyLoadResolveWatcher.AddExtraSearchPaths(v.Path, a.CodeBase);
            };


            var asm = AssemblyInfo.LoadUsingCache(AssName, () =>
              {
                  Assembly asmx = null;

                  // Without a private search path the name cannot be found by probing, so the file
                  // path is given as CodeBase before the first attempt.
                  if (string.IsNullOrEmpty(AppDomain.CurrentDomain.RelativeSearchPath))
                      AssName.CodeBase = AssemblyPath;

                  try { asmx = Assembly.Load(AssName); }
                  catch
                  {
                      // With the search path value "KIT_Required", a failed load by name is
                      // retried once from the file path; any other failure is rethrown.
                      if (AppDomain.CurrentDomain.RelativeSearchPath == "KIT_Required")
                      {
                          AssName.CodeBase = AssemblyPath;
                          asmx = Assembly.Load(AssName);
                      }
                      else
                          throw;
                  }

                  return asmx;
              }
            );
            handelAttribs(asm);

            BuildVersion.EnsureSameVersion(asm);

            return asm;
        }

        [DebuggerStepThrough]
        public ObjRef GetPluginCore(Assembly asm, Type RealPluginType, Type PluginType, bool isSingleton, PluginHostInfo.PluginInitInfo PluginInit, object[] CtorParams)
        {
            BuildVersion.EnsureSameVersion(asm);
            IPlugin x;
            // Singletons come from SingletonPluginFactory, and a null from there ends with
            // SingletonCreationError; other plugins are built on each call with the given
            // constructor arguments.
            if (isSingleton)
            {
                x = SingletonPluginFactory.GetInstance<IPlugin>(RealPluginType, CtorParams);
                if (x == null)
                {
                    ErrorHandler.WriteMessageFileToLog("RemoteLoader.err", $"{RealPluginType} in {asm.FullName}: {"Plugin konnte nicht als Singleton erzeugt werden."}", System.Diagnostics.Tracing.EventLevel.Warning);
                    return AddGetPluginFailReasonToContext(PluginFailReason.SingletonCreationError);
                }
            }
            else
            {
                try
                {

                    x = (IPlugin)Activator.CreateInstance(RealPluginType, CtorParams);

                } catch (SecurityException sx) {
                    ErrorHandler.WriteMessageFileToLog("RemoteLoader.err", $"{RealPluginType} in {asm.FullName}: PluginTyp {sx.GetDebugInfo()}", System.Diagnostics.Tracing.EventLevel.Warning);
                    return AddGetPluginFailReasonToContext(PluginFailReason.SecurityRestrictsCreation);
                }
                catch (System.Reflection.TargetInvocationException tx)
                {
                    // The plugin constructor itself threw; after logging, its inner exception is
                    // rethrown so the caller sees the constructor's own error rather than the
                    // reflection wrapper.
                    ErrorHandler.WriteMessageFileToLog("RemoteLoader.err", $"{RealPluginType} in {asm.FullName}: {tx.GetDebugInfo()}", System.Diagnostics.Tracing.EventLevel.Warning);
                    throw (tx.InnerException);
                }
                catch (Exception ex)
                {
                    // Any other creation failure, such as no constructor matching CtorParams, is
                    // logged and reported as RequestedCtorTypeNotFound. A
                    // DontCatchOnPluginCreationException, thrown directly or held as inner
                    // exception, propagates instead.
                    ErrorHandler.WriteMessageFileToLog("RemoteLoader.err", $"{RealPluginType} in {asm.FullName}: {ex.GetDebugInfo()}", System.Diagnostics.Tracing.EventLevel.Warning);

                    if (ex is ErrorHandling.DontCatchOnPluginCreationException)
                        throw;

                    if (ex.InnerException is DontCatchOnPluginCreationException)
                        throw (ex.InnerException);

                    return AddGetPluginFailReasonToContext(PluginFailReason.RequestedCtorTypeNotFound);
                }

                // Only marshal-by-reference instances can be handed out as an ObjRef; a null
                // instance also fails this check.
                if (!(x is MarshalByRefObject))
                {
                    ErrorHandler.WriteMessageFileToLog("RemoteLoader.err", $"{RealPluginType} in {asm.FullName}: {$"PluginTyp {(x == null ? "ist null" : "ist kein MarshalByRefObject")}"}", System.Diagnostics.Tracing.EventLevel.Warning);
                    return AddGetPluginFailReasonToContext(PluginFailReason.BaseTypeNotRemotable);
                }
            }

            using (new PluginContainer<IPlugin>((MarshalByRefObject)x))
            {
                // A DbManager is marked as running on the server whenever this loader has a server
                // plugin access.
                if (ServerPluginAccess != null && x is DbManager dbm)
                    dbm.IsRunningOnServer = true;

                // Marshalled under the requested PluginType with no URI, then registered with the
                // lifetime service before Initialize, so it already counts in
                // GetNumOfRemotedPlugins while it initializes.
                var oref = RemotingServices.Marshal(x as MarshalByRefObject, null, PluginType);
                KITLifetimeService.RegisterRemotePlugin((MarshalByRefObject)x);
                try
                {
                    x.Initialize(PluginInit, ObjectBag);

                    return oref;
                }
                catch (Exception ex)
                {
                    // If Initialize fails, the plugin is logged, released through
                    // FatalErrorDispose when it implements that and otherwise through Dispose, and
                    // the exception is rethrown, so no ObjRef is returned.
                    ErrorHandler.WriteMessageFileToLog("RemoteLoader-pInit.err", ex.GetDebugInfo(), System.Diagnostics.Tracing.EventLevel.Warning);
                    if (x is IFatalErrorDispose)
                        ((IFatalErrorDispose)x).FatalErrorDispose();
                    else if (x is IDisposable)
                        ((IDisposable)x).Dispose();
                    throw;
                }

            }
        }

        [DebuggerStepThrough]
        public ObjRef GetPlugin(CreationParams CI) => GetPlugin(CI.InitInfo, CI.AssemblyName, CI.PluginType, CI.TypeIndex, CI.Params);

        /// <summary>
        /// Passes an empty argument array, which selects the parameterless constructor.
        /// </summary>
        [DebuggerStepThrough]
        public ObjRef GetPlugin(PluginHostInfo.PluginInitInfo Plugin, string AssemblyName, Type PluginType, int TypeIndex)
            => GetPlugin(Plugin, AssemblyName, PluginType, TypeIndex, new object[] { });


        [DebuggerStepThrough]
        public ObjRef GetPlugin(PluginHostInfo.PluginInitInfo Plugin, string AssemblyName, Type PluginType, int TypeIndex, object[] CtorParams)
        {

            Assembly asm;

            // On a cache miss the assembly is loaded by name, checked against the build version
            // and cached, so later calls skip the load.
            if ((asm = AssemblyInfo.CachedAssembly(AssemblyName)) == null)
            {

                asm = Assembly.Load(AssemblyName);
                BuildVersion.EnsureSameVersion(asm);
                AssemblyInfo.CacheAssembly(asm);
            }

            // TypeIndex addresses the exported types in the order GetExportedTypes returns them;
            // an index past the end throws IndexOutOfRangeException.
            var RealPluginType = asm.GetExportedTypes()[TypeIndex];

            // The singleton path is chosen only by the presence of KitSingletonServiceAttribute on
            // the plugin type.
            return GetPluginCore(asm, RealPluginType, PluginType, Attribute.IsDefined(RealPluginType, typeof(KitSingletonServiceAttribute)), Plugin, CtorParams);
        }

        event RequestPluginHandler IRemoteLoader.PluginCreationRequested
        {
            add
            {
                // Handlers go to the local loader object, not to this instance; removing before
                // adding keeps one delegate from being attached twice. Targets that implement
                // IKitLifetimeClient are tied to that object's lifetime.
                var locl = Loader.GetLocalLoaderObject();
                locl.PluginCreationRequested -= value;
                locl.PluginCreationRequested += value;
                if (value.Target is IKitLifetimeClient c)
                    KITLifetimeService.LiveWith(c, locl);
            }
            remove
            {
                var locl = Loader.GetLocalLoaderObject();
                locl.PluginCreationRequested -= value;
                if (value.Target is IKitLifetimeClient c)
                    KITLifetimeService.LiveWithout(c, locl);
            }
        }

        public int GetNumOfRemotedPlugins() => KITLifetimeService.NumOfRemotePlugins;

        public bool TryUnloadRemotedPlugins()
        {
            // Returns true only when no remote plugin is left after the attempt.
            KITLifetimeService.TryDisposeAllPlugins();
            return KITLifetimeService.NumOfRemotePlugins == 0;
        }

        public bool DomainUnusedSince(DateTime TimeStamp)
        {
            // Count and timestamp are read under the lifetime lock so they belong together. Any
            // live plugin gives false; otherwise the result is true only if the domain has been
            // free since a time strictly before TimeStamp.
            lock (KITLifetimeService.RemoteObjectsSyncLock)
            {
                if (KITLifetimeService.NumOfRemotePlugins > 0)
                    return false;
                return KITLifetimeService.NoPluginsSince.CompareTo(TimeStamp) < 0;
            }
        }

        public DateTime GetLastTimeUnusedTime() => KITLifetimeService.NoPluginsSince;

        void IRemoteLoader.BlockAllNewConnections(bool block) => IxvoTia.OfficeKit.Data.DbAccessHelpers.BlockAllNewConnections = block;

        public void CallExecute(CrossAppDomainDelegate Callback)
        {
            // Only a callback whose target is a CleanCachesCrossDomainCall is run; every other
            // delegate, including a static method with a null Target, raises SecurityException.
            if (Callback.Target is OfficeKit.Memento.Memento.CleanCachesCrossDomainCall c)
                Callback();
            else
                throw new SecurityException("Not Allowed!");
        }

        public IServerPluginAccess ServerPluginAccess { get; internal set; }
    }


    /// <summary>
    /// Serializable and ILogicalThreadAffinative, so the stored instance travels in the logical
    /// call context across the remoting call back to the caller of GetPlugin.
    /// </summary>
    [Serializable]
    public sealed class PluginFailReasonMessage: System.Runtime.Remoting.Messaging.ILogicalThreadAffinative
    {
        const string MessageName = "GetPluginFailReason";

        public PluginFailReason Reason;

        public static void SetPluginFailReason( PluginFailReason Reason) => System.Runtime.Remoting.Messaging.CallContext.LogicalSetData(MessageName, new PluginFailReasonMessage( Reason));


        /// <summary>
        /// When nothing is stored, LogicalGetData yields null, the cast passes and reading Reason
        /// throws NullReferenceException, which maps to PluginFailReason.None.
        /// </summary>
        public static PluginFailReason GetPluginFailReason() {
            try {
                return ((PluginFailReasonMessage)System.Runtime.Remoting.Messaging.CallContext.LogicalGetData(MessageName)).Reason;
            }
            catch ( NullReferenceException) {
                return PluginFailReason.None;
            }
        }

        /// <summary>
        /// Reads the reason, then frees the slot, so a later call does not report an old failure.
        /// </summary>
        public static PluginFailReason RemovePluginFailReason()
        {
            var res = GetPluginFailReason();
            System.Runtime.Remoting.Messaging.CallContext.FreeNamedDataSlot(MessageName);
            return res;
        }

        /// <summary>
        /// Private, so instances are only made through SetPluginFailReason.
        /// </summary>
        PluginFailReasonMessage(PluginFailReason Reason) => this.Reason = Reason;

    }
}
