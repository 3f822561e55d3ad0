/*
 * Kit service contract for a client that docks itself to a given host window.
 */
using IxvoTia.OfficeKit.Plugin;

namespace IxvoTia.OfficeKit.GUIBase
{
    public interface IRemoteDockableClient:IKitServiceService
    {
        void DockToHost(IWindowParameters Host);
    }
}
