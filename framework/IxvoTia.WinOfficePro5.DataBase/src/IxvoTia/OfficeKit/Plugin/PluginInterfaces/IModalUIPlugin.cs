using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;

namespace IxvoTia.OfficeKit.Plugin.PluginInterfaces
{
    /// <summary>
    /// Plugin mit eigener Oberfläche, das modal geöffnet wird und ein Dialogergebnis liefert.
    /// </summary>
    public interface IModalUIPlugin : IPlugin, IPluginEqualityHandling
    {
        KitDialogResult OpenModal();
    }
}
