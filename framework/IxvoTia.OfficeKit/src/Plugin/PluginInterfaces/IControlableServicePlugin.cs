namespace IxvoTia.OfficeKit.Plugin.PluginInterfaces
{
    /// <summary>
    /// Ein Dienst-Plug-in, das der Host als eigene Art führt (PluginHostInfo wählt es vor den
    /// übrigen Dienst-Plug-ins als Host-Typ).
    /// </summary>
    public interface IControlableServicePlugin : IServicePlugin
    {
    }
}
