/*
 * Closes the generic SetValue task over bool, so a flow can set a boolean property from a
 * ProvideValue event's value or from a value it is given.
 */
using IxvoTia.OfficeKit.Business.BusinessObjects;
using IxvoTia.OfficeKit.Business.Logic;
using System.Windows.Forms;

namespace KIT.GlobalTasks.Binding
{
    /// <summary>
    /// The body is empty, so SetValue&lt;bool&gt; does all the work. The two TaskEvent attributes
    /// name the two triggers: a ProvideValue event typed bool, and BeforeTaskExecution.
    /// </summary>
    [TaskDescription("Allows setting a Property from ProvideValue Events or a given Value.")]
    [TaskParameter(0, typeof(bool), true, false, false, "Property to set")]
    [TaskParameter(1, typeof(bool), false, true, true, "Value to set")]
    [TaskEvent(null, null, typeof(bool), IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue, "ParentProperties Value of the Event is copied to Target Parameter")]
    [TaskEvent(null, null, null, IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.BeforeTaskExecution, "Triggers Setting from given Value")]
    [TaskFlowDescision(FlowDescision.StaticFollowers, "not used")]
    public sealed class SetBoolValue : SetValue<bool>
    {

    }
}
