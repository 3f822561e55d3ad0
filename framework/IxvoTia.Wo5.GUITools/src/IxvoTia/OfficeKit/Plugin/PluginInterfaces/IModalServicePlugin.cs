using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;

namespace IxvoTia.OfficeKit.Plugin.PluginInterfaces
{
    /// <summary>
    /// Plugin, das ohne eigenes Fenster einen Dienst ausführt und das Ergebnis zurückmeldet.
    /// </summary>
    public interface IModalServicePlugin : IPlugin, IInvokeServiceHandling
    {
    }
}
