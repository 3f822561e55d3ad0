namespace IxvoTia.OfficeKit.Plugin.HandlingInterfaces
{
    /// <summary>
    /// Zustand eines Plugins oder Dienstes, wie ihn IPluginStateHandling.PluginState meldet.
    /// </summary>
    public enum State
    {
        undefined,
        Unknown,
        NotInitialized,
        Initializing,
        NotStarted,
        Loaded,
        Started,
        Running,
        DialogVisible,
        Paused,
        Stopped,
        Closed,
        Ended,
        PluginEnded,
        ShutDown,
        Failed,
        Disposed,
    }
}
