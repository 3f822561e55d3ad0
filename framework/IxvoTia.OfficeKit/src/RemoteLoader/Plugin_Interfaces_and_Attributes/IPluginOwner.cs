namespace IxvoTia.OfficeKit.RemoteLoader.Plugin_Interfaces_and_Attributes
{
    /// <summary>
    /// Ein Besitzer von Plug-ins; die Kette der Besitzer eines Plug-ins beschreibt IPluginOwnershipInfo.
    /// </summary>
    public interface IPluginOwner
    {
    }
}
