namespace IxvoTia.OfficeKit.Plugin.HandlingInterfaces
{
    /// <summary>
    /// Eine Oberfläche, die nicht modal läuft: zeigen, verbergen, schließen; ihren Zustand meldet
    /// sie über IPluginStateHandling.
    /// </summary>
    public interface IModelessDialogUIHandling : IPluginStateHandling
    {
        void Start();
        void Pause();
        void End();
    }
}
