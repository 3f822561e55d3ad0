/*
 * Creates BusinessArrayEventInfo objects that each describe one event of an event array,
 * identified by a name, an event type index and an event index; EventTypes lists the event kinds.
 */
using System;
using IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects;
using System.Reflection;

namespace IxvoTia.OfficeKit.Business.TypeDescription
{
    public static class BusinessEventArrays
    {
        public enum EventTypes
        {
            beforeGet,
            afterGet,
            beforeChange,
            afterChange,
            contentChanged,
            validated,
            validating,
        };

        public delegate EventInfo GetEventInfoDelegate<EventArgsType>(String Name, int EventTypeIndex, int EventIndex) where EventArgsType : EventArgs;

        public static EventInfo GetEventInfo(IBusinessEventArrays EventArray, String Name, int EventTypeIndex, int EventIndex)
        {
            // Closes BusinessArrayEventInfo<> over the args type that the array reports for this
            // event type index, then calls its three-argument constructor by reflection; the
            // generic overload below does the same with an args type known at compile time.
            return (EventInfo)Activator.CreateInstance(typeof(BusinessArrayEventInfo<>).MakeGenericType(EventArray.GetEventArgsType(EventTypeIndex)), Name, EventTypeIndex, EventIndex);
        }

        public static EventInfo GetEventInfo<EventArgsType>(String Name, int EventTypeIndex, int EventIndex) where EventArgsType : EventArgs
        {
            return new BusinessArrayEventInfo<EventArgsType>(Name, EventTypeIndex, EventIndex);
        }
    }
}
