/*
 * Compares the values of two configured properties when the trigger event fires, and routes the
 * flow to equalValue or otherValue. The event carries no data for this task; only the two
 * parameter slots are read.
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
    /// Compares the values of two Properties.
    /// </summary>
    [TaskDescription("Compare a Property to an Events PropertySource")]
    [TaskFlowDescision(FlowDescision.Failed, "Comparing failed!")]
    [TaskFlowDescision(FlowDescision.otherValue, "!=")]
    [TaskFlowDescision(FlowDescision.equalValue, "==")]
    [TaskEvent(null, null, null, EventAccessCategory.Standartevent2, "just a Trigger")]
    [TaskParameter((int)Parameters.Property1, typeof(object), false, true, true, "Property1 tested against the Property2 (empty == null)")]
    [TaskParameter((int)Parameters.Property2, typeof(object), false, true, true, "Property2 tested against the Property2 (empty == null)")]
    public sealed class PnP_Equal : OfficeKit_GlobalTasks_Task
    {
        internal enum Parameters
        {
            Property1,
            Property2
        }

        /// <summary>
        /// Compares the values of two Properties.
        /// </summary>
        public PnP_Equal() : base() { }

        public override FlowDescision Invoke(IEventAccess EventArgs)
        {
            // Hard casts, so a bound slot without read access throws InvalidCastException instead
            // of leading to a flow result.
            IPropertyAccessGetValue prop1 = (IPropertyAccessGetValue)this[(int)Parameters.Property1];
            IPropertyAccessGetValue prop2 = (IPropertyAccessGetValue)this[(int)Parameters.Property2];

            // An unbound slot reads as null, so an empty parameter matches a property whose value
            // is null, as the parameter descriptions state.
            object val1 = prop1 != null ? prop1.Value : null;
            object val2 = prop2 != null ? prop2.Value : null;

            // Object.Equals returns true when both values are null and otherwise calls val1's
            // Equals. Boxed values of different types, such as int 1 and double 1.0, count as
            // different.
            if (Object.Equals(val1, val2))
            {
                return FlowDescision.equalValue;
            }
            return FlowDescision.otherValue;
        }

    }
}
