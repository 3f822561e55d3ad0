using System;

namespace IxvoTia.OfficeKit.Plugin.PluginInterfaces
{
    /// <summary>
    /// Modaler Service, dessen Ressourcen der Aufrufer nach InvokeService freigibt.
    /// </summary>
    public interface IDisposableModalServicePlugin : IModalServicePlugin, IDisposable
    {
    }
}
