namespace IxvoTia.OfficeKit.Plugin.HandlingInterfaces
{
    /// <summary>
    /// Ein Plugin, das Auskunft über sich gibt (Objekte, Konfiguration, Ablageordner, Assembly),
    /// z.B. für die Adressen seiner DataSets und Filter.
    /// </summary>
    public interface IPluginHelperHandling : IPluginEqualityHandling
    {
        PluginInfo GetPluginInfo();
    }
}
