/*
 * Specialises the SetValue task for decimal values, so a decimal property is taken either from a
 * ProvideValue event or from a fixed value.
 */
using IxvoTia.OfficeKit.Business.BusinessObjects;
using IxvoTia.OfficeKit.Business.Logic;
using System.Windows.Forms;

namespace KIT.GlobalTasks.Binding
{
    /// <summary>
    /// SetValue&lt;decimal&gt; does the real work. These attributes only declare both parameters
    /// and the ProvideValue event as decimal, so the task is offered wherever a decimal is wanted.
    /// </summary>
    [TaskDescription("Allows setting a Property from ProvideValue Events or a given Value.")]
    [TaskParameter(0, typeof(decimal), true, false, false, "Property to set")]
    [TaskParameter(1, typeof(decimal), false, true, true, "Value to set")]
    [TaskEvent(null, null, typeof(decimal), IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue, "ParentProperties Value of the Event is copied to Target Parameter")]
    [TaskEvent(null, null, null, IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.BeforeTaskExecution, "Triggers Setting from given Value")]
    [TaskFlowDescision(FlowDescision.StaticFollowers, "not used")]
    public sealed class SetDecimalValue : SetValue<decimal>
    {
     
    }
}
