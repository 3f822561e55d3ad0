using System;
using IxvoTia.OfficeKit.RemoteLoader;
using IxvoTia.OfficeKit.Plugin;

namespace IxvoTia.OfficeKit.Plugin.PluginInterfaces
{
    /// <summary>
    /// Grundschnittstelle jedes Plugins, das der Loader erzeugt.
    /// </summary>
    public interface IPlugin
    {
        /// <summary>
        /// Die Plugin-Schnittstelle, unter der das Plugin gehostet wird.
        /// </summary>
        Type PluginType { get; }

        /// <summary>
        /// Wird vom Loader nach dem Erzeugen mit den Startinformationen aufgerufen.
        /// </summary>
        void Initialize(PluginHostInfo.PluginInitInfo PluginInit, FrameworksGlobalObjects ObjectBag);
    }
}
