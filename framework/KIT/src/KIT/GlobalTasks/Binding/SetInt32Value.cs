/*
 * Provides the SetValue task for int values, so an integer property is set from a ProvideValue
 * event or from a given value.
 */
using IxvoTia.OfficeKit.Business.BusinessObjects;
using IxvoTia.OfficeKit.Business.Logic;
using System.Windows.Forms;

namespace KIT.GlobalTasks.Binding
{
    /// <summary>
    /// Parameter 0 is the int target and parameter 1 is the int source. BeforeTaskExecution uses
    /// the source, while ProvideValue copies the event's value.
    /// </summary>
    [TaskDescription("Allows setting a Property from ProvideValue Events or a given Value.")]
    [TaskParameter(0, typeof(int), true, false, false, "Property to set")]
    [TaskParameter(1, typeof(int), false, true, true, "Value to set")]
    [TaskEvent(null, null, typeof(int), IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue, "ParentProperties Value of the Event is copied to Target Parameter")]
    [TaskEvent(null, null, null, IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.BeforeTaskExecution, "Triggers Setting from given Value")]
    [TaskFlowDescision(FlowDescision.StaticFollowers, "not used")]
    public sealed class SetInt32Value : SetValue<int>
    {


        /// <summary>
        /// The constructor adds no setup of its own; construction runs the implicit base() call
        /// into SetValue&lt;int&gt;.
        /// </summary>
        public SetInt32Value() { }
    }
}
