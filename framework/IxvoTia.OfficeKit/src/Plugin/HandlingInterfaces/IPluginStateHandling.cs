using IxvoTia.OfficeKit.RemoteLoader;

namespace IxvoTia.OfficeKit.Plugin.HandlingInterfaces
{
    /// <summary>
    /// Ein Plugin mit Zustand (geladen, pausiert, beendet ...), dessen Wechsel es meldet; über
    /// AppDomain-Grenzen hinweg hängen sich Empfänger mit einem <see cref="RemoteEventHandler"/> an.
    /// </summary>
    public interface IPluginStateHandling
    {
        State PluginState { get; }

        RemoteEventHandler AddStateChangedEventHandler();

        bool RemoveStateChangedEventHandler(RemoteEventHandler Handler);

        event PluginStateChangedHandler PluginStateChanged;
    }
}
