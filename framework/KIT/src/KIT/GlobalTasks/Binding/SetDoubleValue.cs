/*
 * Makes the SetValue task usable with double values, so a double property is filled from an event
 * that provides one or from a given value.
 */
using IxvoTia.OfficeKit.Business.BusinessObjects;
using IxvoTia.OfficeKit.Business.Logic;
using System.Windows.Forms;

namespace KIT.GlobalTasks.Binding
{
    /// <summary>
    /// The class has an empty body and inherits all logic from SetValue&lt;double&gt;. The
    /// attributes give the target, source and event type, each as double.
    /// </summary>
    [TaskDescription("Allows setting a Property from ProvideValue Events or a given Value.")]
    [TaskParameter(0, typeof(double), true, false, false, "Property to set")]
    [TaskParameter(1, typeof(double), false, true, true, "Value to set")]
    [TaskEvent(null, null, typeof(double), IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue, "ParentProperties Value of the Event is copied to Target Parameter")]
    [TaskEvent(null, null, null, IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.BeforeTaskExecution, "Triggers Setting from given Value")]
    [TaskFlowDescision(FlowDescision.StaticFollowers, "not used")]
    public sealed class SetDoubleValue : SetValue<double>
    {

    }
}
