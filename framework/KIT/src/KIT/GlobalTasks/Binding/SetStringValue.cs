/*
 * Specialises the generic SetValue task for string, so a text property is set from a ProvideValue
 * event or from a value given to the task.
 */
using IxvoTia.OfficeKit.Business.BusinessObjects;
using IxvoTia.OfficeKit.Business.Logic;
using System.Windows.Forms;

namespace KIT.GlobalTasks.Binding
{
    /// <summary>
    /// The class is sealed and adds no members, so SetValue&lt;string&gt; does the work. The
    /// attributes describe both parameters and the ProvideValue event as string.
    /// </summary>
    [TaskDescription("Allows setting a Property from ProvideValue Events or a given Value.")]
	[TaskParameter(0, typeof(string), true, false, false, "Property to set")]
    [TaskParameter(1, typeof(string), false, true, true, "Value to set")]
	[TaskEvent(null, null, typeof(string), IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue, "ParentProperties Value of the Event is copied to Target Parameter")]
    [TaskEvent(null, null, null, IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.BeforeTaskExecution, "Triggers Setting from given Value")]
    [TaskFlowDescision(FlowDescision.StaticFollowers, "not used")]
    public sealed class SetStringValue : SetValue<string>
    {
     
    }
}
