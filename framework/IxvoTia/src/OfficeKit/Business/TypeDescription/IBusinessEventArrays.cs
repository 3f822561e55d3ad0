/*
 * Keeps event handlers in slots addressed by an event-type index plus an event index. Overloads
 * that take BusinessEventArrays.EventTypes name the type by enum. MapToEventTypeIndex turns such a
 * value into the integer index the other overloads use.
 */
using IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects;
using System;
using System.Reflection;

namespace IxvoTia.OfficeKit.Business.TypeDescription
{
    public interface IBusinessEventArrays
    {
        void AddHandler(int EventTypeIndex, int EventIndex, Delegate Handler);
        void AddHandler(BusinessEventArrays.EventTypes EventType, int EventIndex, Delegate Handler);

        void RemoveHandler(int EventTypeIndex, int EventIndex, Delegate Handler);
        void RemoveHandler(BusinessEventArrays.EventTypes EventType, int EventIndex, Delegate Handler);

        void RaiseEvent(int EventTypeIndex, int EventIndex, EventArgs Args);
        
        /// <summary>
        /// Reports the EventArgs type that belongs to one event-type index.
        /// </summary>
        Type GetEventArgsType(int EventTypeIndex);
        int MapToEventTypeIndex(BusinessEventArrays.EventTypes ArrayEventType);

        /// <summary>
        /// Builds reflection EventInfo for one slot under the given name.
        /// </summary>
        EventInfo GetEventInfo(string Name, int EventTypeIndex, int EventIndex);
        EventInfo GetEventInfo(string Name, BusinessEventArrays.EventTypes ArrayEventType, int EventIndex);
    }
}
