namespace IxvoTia.OfficeKit.Plugin
{
    /// <summary>
    /// Kennzeichnet die Schnittstelle eines Dienstes, den ein KitService liefert
    /// (KitService.GetService&lt;ServiceType&gt;).
    /// </summary>
    public interface IKitServiceService
    {
    }
}
