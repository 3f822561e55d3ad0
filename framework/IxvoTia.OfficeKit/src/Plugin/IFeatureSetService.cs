namespace IxvoTia.OfficeKit.Plugin
{
    /// <summary>
    /// Ein Dienst (KitService.GetService&lt;IFeatureSetService&gt;), der sagt, welche Funktionen
    /// freigeschaltet sind, z.B. "GlobalSettings.&lt;Einstellung&gt;.Edit".
    /// </summary>
    public interface IFeatureSetService : IKitServiceService
    {
        /// <summary>false, wenn die Funktion nicht eingetragen ist.</summary>
        bool TryGetValue(string Feature, out bool Value);
    }
}
