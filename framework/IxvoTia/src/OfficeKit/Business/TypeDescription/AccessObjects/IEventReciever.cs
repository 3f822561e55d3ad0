using IxvoTia.OfficeKit.Business.Logic;
using System;

namespace IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects
{
    /// <summary>
    /// An EventReciever receives the events it is registered for
    /// </summary>
    public interface IEventReciever
    {
         /// <summary>
         /// Called with the sender and arguments of each event this receiver is registered for.
         /// </summary>
         void EventReceiver(object sender, EventArgs Args);
    }
}
