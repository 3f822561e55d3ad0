/*
 * Compares the configured property's value with the value of the property that raised the
 * triggering event, and routes the flow by the result. Both values are read through get-value
 * access objects. A parent access without read access yields Failed; otherwise equal values yield
 * equalValue and different ones otherValue.
 */
using IxvoTia.OfficeKit.Business;
using IxvoTia.OfficeKit.Business.Logic;
using IxvoTia.OfficeKit.Business.TypeDescription;
using IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects;
using IxvoTia.OfficeKit.Remoting;
using System;
using OfficeKit.IxvoTia.GlobalTasks;

namespace KIT.GlobalTasks.Logic
{
    /// <summary>
    /// Compares the value of a Property to a property source of an Event.
    /// </summary>
    [TaskDescription("Compare a Property to an Events PropertySource")]
    [TaskFlowDescision(FlowDescision.Failed, "Comparing failed!")]
    [TaskFlowDescision(FlowDescision.otherValue, "!=")]
    [TaskFlowDescision(FlowDescision.equalValue, "==")]
    [TaskEvent(null, null, null, EventAccessCategory.data_Valuechanged, "Provides Property as a part for Equal Testing")]
    [TaskParameter((int)Parameters.Property, typeof(object), false, true, true, "Property tested against the Events PropertySource")]
    public sealed class PnE_Equal : OfficeKit_GlobalTasks_Task        
    {
        internal enum Parameters
        {
            Property
        }

        /// <summary>
        /// Compares the value of a Property to a property source of an Event.
        /// </summary>
        public PnE_Equal() : base() { }

        public override FlowDescision Invoke(IEventAccess EventArgs)
        {
            // This is a hard cast, so a bound slot that cannot be read throws
            // InvalidCastException, while an unbound slot stays null.
            IPropertyAccessGetValue prop = (IPropertyAccessGetValue)this[(int)Parameters.Property];
            // The 'as' cast turns a parent access that cannot be read into null instead of
            // throwing, which the next check maps to Failed.
            IPropertyAccessGetValue eventProp = EventArgs.ParentPropertyAccess as IPropertyAccessGetValue;
            if (eventProp == null)
                return FlowDescision.Failed;
            // An unbound parameter counts as null, so it equals an event property whose value is
            // null. Object.Equals accepts null on either side and otherwise uses the first value's
            // Equals, so boxed 5 and 5L compare unequal.
            return Object.Equals(prop != null ? prop.Value : null, eventProp.Value) ? FlowDescision.equalValue : FlowDescision.otherValue;
        }

    }
}
