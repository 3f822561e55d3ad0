/*
 * Binds the generic SetValue task to DateTime, so a date property is set from a ProvideValue event
 * or from a given value before the task runs.
 */
using IxvoTia.OfficeKit.Business.BusinessObjects;
using IxvoTia.OfficeKit.Business.Logic;
using System;
using System.Windows.Forms;

namespace KIT.GlobalTasks.Binding
{
    /// <summary>
    /// All behaviour is inherited from SetValue&lt;DateTime&gt;. Parameter 0 is the property
    /// written, and parameter 1 is the value used when BeforeTaskExecution triggers the set.
    /// </summary>
    [TaskDescription("Allows setting a Property from ProvideValue Events or a given Value.")]
    [TaskParameter(0, typeof(DateTime), true, false, false, "Property to set")]
    [TaskParameter(1, typeof(DateTime), false, true, true, "Value to set")]
    [TaskEvent(null, null, typeof(DateTime), IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue, "ParentProperties Value of the Event is copied to Target Parameter")]
    [TaskEvent(null, null, null, IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.BeforeTaskExecution, "Triggers Setting from given Value")]
    [TaskFlowDescision(FlowDescision.StaticFollowers, "not used")]
    public sealed class SetDateValue : SetValue<DateTime>
    {
     
    }
}
