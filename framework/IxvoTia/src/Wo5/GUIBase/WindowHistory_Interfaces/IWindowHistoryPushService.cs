/*
 * Kit service contract for adding window history entries and removing them. Both operations report
 * their outcome as a bool.
 */
using IxvoTia.OfficeKit.Plugin;
using static IxvoTia.OfficeKit.RemoteLoader.PluginHostInfo;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;

namespace IxvoTia.Wo5.GUIBase.WindowHistory_Interfaces
{
    public interface IWindowHistoryPushService : IKitServiceService
    {
        bool Push(PluginInitInfo CreationInfo, string ReopenID, object[] CtorParams,string Description);

        bool RemoveEntry(string ReopenID,TableKey ID);

       
    }
}
