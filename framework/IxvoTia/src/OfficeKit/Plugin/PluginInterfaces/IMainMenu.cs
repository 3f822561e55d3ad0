using System;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;

namespace IxvoTia.OfficeKit.Plugin.PluginInterfaces
{
    /// <summary>
    /// Das Hauptmenü: ein nicht modales Plugin, dessen Start die Nachrichtenschleife des Programms
    /// trägt und das meldet, welcher Menüeintrag (Plugin-Id) gewählt wurde.
    /// </summary>
    public interface IMainMenu : IModelessUIPlugin, IRemoteEventHandling, IDisposable
    {
        event MenuPluginClickHandler MenuPluginClick;
    }

    /// <summary>
    /// Meldet die Wahl eines Menüeintrags.
    /// </summary>
    public delegate void MenuPluginClickHandler(object sender, PluginIdEventArgs e);

    /// <summary>
    /// Die Plugin-Id des gewählten Menüeintrags.
    /// </summary>
    [Serializable]
    public class PluginIdEventArgs : EventArgs
    {
        public PluginIdEventArgs(int PluginId)
        {
            this.PluginId = PluginId;
        }

        public int PluginId { get; private set; }
    }
}
