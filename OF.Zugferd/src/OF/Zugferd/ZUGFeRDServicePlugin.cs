/*
 * Abstract base for modal service plug-ins: subclasses supply InvokeService, while this class
 * fixes the plug-in type and forwards state-change subscription and equality checks to the shared
 * PluginStateHandling and PluginEqualityHandling helpers, passing itself as the subject.
 */
using IxvoTia.OfficeKit.LifetimeServices;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.HandlingImplementations;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.RemoteLoader;
using System;
using static IxvoTia.OfficeKit.RemoteLoader.PluginHostInfo;

namespace OF.Zugferd
{
    /// <summary>
    /// Das Gemeinsame der Dienste, die ZUGFeRDServices als Singleton ausgibt (Import, Merker): Plug-in-Typ,
    /// Zustand und Gleichheit wie bei ZUGFeRD_PreValidateData.
    /// </summary>
    public abstract class ZUGFeRDServicePlugin : KITMarshalByRefObject, IModalServicePlugin, IPluginStateHandling, IPluginEqualityHandling
    {
        /// <summary>
        /// Both arguments are ignored, so subclasses get no init info or object bag through this
        /// call.
        /// </summary>
        public void Initialize(PluginInitInfo PluginInit, FrameworksGlobalObjects ObjectBag)
        {
        }

        public abstract KitServiceResult InvokeService(params object[] Params);

        public Type PluginType
        {
            // Reports the modal service interface for every subclass, whatever other interfaces it
            // adds.
            get { return typeof(IModalServicePlugin); }
        }

        /// <summary>
        /// Plain auto-property; setting it does not itself raise PluginStateChanged in this class.
        /// </summary>
        public State PluginState { get; set; }

        public event PluginStateChangedHandler PluginStateChanged;
        public RemoteEventHandler AddStateChangedEventHandler()
        {
            // The helper receives this instance and builds the remote handler for it.
            return PluginStateHandling.AddStateChangedEventHandler(this);
        }

        public bool RemoveStateChangedEventHandler(RemoteEventHandler Handler)
        {
            return PluginStateHandling.RemoveStateChangedEventHandler(this, Handler);
        }

        public bool IsEqual(IPluginEqualityHandling Testee)
        {
            // All three comparisons pass this as the first argument, so their rules come from the
            // shared helper.
            return PluginEqualityHandling.IsEqual(this, Testee);
        }

        public bool IsEqualInstance(IPluginEqualityHandling Testee)
        {
            return PluginEqualityHandling.IsEqualInstance(this, Testee);
        }

        public bool IsEqualType(IPluginEqualityHandling Testee)
        {
            return PluginEqualityHandling.IsEqualType(this, Testee);
        }
    }
}
