using IxvoTia.OfficeKit.Plugin;

namespace IxvoTia.OfficeKit.Plugin.PluginInterfaces
{
    /// <summary>Ein Plugin, das als Dienst im Hintergrund läuft.</summary>
    public interface IServicePlugin
    {
        void Initialize(string ConfigId, FrameworksGlobalObjects ObjectBag);
    }
}
