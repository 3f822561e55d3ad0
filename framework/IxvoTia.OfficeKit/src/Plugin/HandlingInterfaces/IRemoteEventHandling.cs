using IxvoTia.OfficeKit.RemoteLoader;

namespace IxvoTia.OfficeKit.Plugin.HandlingInterfaces
{
    /// <summary>
    /// Ein Plugin, dessen Ereignisse (nach Namen) auch Empfänger in einer anderen AppDomain
    /// erreichen: der Host hängt einen <see cref="RemoteEventHandler"/> an das Ereignis.
    /// </summary>
    public interface IRemoteEventHandling
    {
        RemoteEventHandler GetRemoteEventHandler();

        RemoteEventHandler AddRemoteEventHandler(string EventName);

        bool RemoveRemoteEventHandler(string EventName, RemoteEventHandler Handler);
    }
}
