namespace IxvoTia.OfficeKit.Plugin.HandlingInterfaces
{
    /// <summary>Ein Plugin, dessen Dienst mit Parametern aufgerufen wird.</summary>
    public interface IInvokeServiceHandling
    {
        KitServiceResult InvokeService(params object[] Params);
    }
}
