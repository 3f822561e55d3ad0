/*
 * Extends the push service with reading or replacing the whole history as a WrappedWindowHistory.
 * It also adds store and read operations that return a bool.
 */
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.Wo5.GUIBase.WindowHistory_Interfaces_and_Classes;

namespace IxvoTia.Wo5.GUIBase.WindowHistory_Interfaces
{
    public interface IWindowHistoryService : IWindowHistoryPushService
    {
       
        WrappedWindowHistory GetHistory(); 

        bool SetHistory(WrappedWindowHistory History); 
        bool StoreHistory();
        bool ReadHistory();

       
    }
}
