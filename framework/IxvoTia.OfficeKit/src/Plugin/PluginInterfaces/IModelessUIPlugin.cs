using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;

namespace IxvoTia.OfficeKit.Plugin.PluginInterfaces
{
    /// <summary>
    /// Plugin mit eigener Oberfläche, das nicht modal läuft (Start, Pause, End) und seinen
    /// Zustand meldet.
    /// </summary>
    public interface IModelessUIPlugin : IPlugin, IModelessDialogUIHandling, IPluginStateHandling
    {
    }
}
