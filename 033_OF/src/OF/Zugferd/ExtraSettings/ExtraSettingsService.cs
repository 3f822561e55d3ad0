using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.LifetimeServices;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.Communication;
using IxvoTia.OfficeKit.Plugin.HandlingImplementations;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.RemoteLoader;
using SimmoTech.Utils.Data;
using System;
using static IxvoTia.OfficeKit.RemoteLoader.PluginHostInfo;

namespace OF.Zugferd.ExtraSettings
{
    /// <summary>
    /// Dienst "ExtraSettings": die Merker der Rechnungstexte (Ziele, Schlüsselwörter, Schreibweisen) eines
    /// Geltungsbereichs als DataSet.
    /// </summary>
    [KitSingletonService]
    public class ExtraSettingsService : KITMarshalByRefObject, IModalServicePlugin, IPluginStateHandling, IPluginEqualityHandling
    {
        public ExtraSettingsService(string configId, string service)
        {
        }

        public void Initialize(PluginInitInfo PluginInit, FrameworksGlobalObjects ObjectBag)
        {
        }

        public KitServiceResult InvokeService(params object[] Params)
        {
            if (Params.Length == 2 && (Params[0] is string || Params[0] == null) && Params[1] is ICallbackMessages<FastSerializableDataSet> callback)
            {
                callback.SendMessage(((string)Params[0]).GetExtraSettingsDataSet());
                return KitServiceResult.OK;
            }
            throw new InvalidProgramException("Service benötigt den Geltungsbereich und einen Rückruf als Aufrufparameter.");
        }

        public Type PluginType
        {
            get { return typeof(IModalServicePlugin); }
        }

        public State PluginState { get; set; }

        public event PluginStateChangedHandler PluginStateChanged;
        public RemoteEventHandler AddStateChangedEventHandler()
        {
            return PluginStateHandling.AddStateChangedEventHandler(this);
        }

        public bool RemoveStateChangedEventHandler(RemoteEventHandler Handler)
        {
            return PluginStateHandling.RemoveStateChangedEventHandler(this, Handler);
        }

        public bool IsEqual(IPluginEqualityHandling Testee)
        {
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
