using System;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;

namespace IxvoTia.OfficeKit.Plugin.PluginInterfaces
{
    /// <summary>
    /// Modaler Service mit Zustand, dessen Ressourcen der Aufrufer nach InvokeService freigibt.
    /// </summary>
    public interface IDisposableModalServicePlugin : IModalServicePlugin, IPluginEqualityHandling, IPluginStateHandling, IDisposable
    {
    }
}
