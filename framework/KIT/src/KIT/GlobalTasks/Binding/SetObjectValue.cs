/*
 * Offers the SetValue task for object, so a property of any type can be filled from a ProvideValue
 * event or from a given value.
 */
using IxvoTia.OfficeKit.Business.BusinessObjects;
using IxvoTia.OfficeKit.Business.Logic;
using System.Windows.Forms;

namespace KIT.GlobalTasks.Binding
{
    /// <summary>
    /// Because T is object, the parameters and the ProvideValue event are typed object. The empty
    /// class leaves all setting logic to SetValue&lt;object&gt;.
    /// </summary>
    [TaskDescription("Allows setting a Property from ProvideValue Events or a given Value.")]
    [TaskParameter(0, typeof(object), true, false, false, "Property to set")]
    [TaskParameter(1, typeof(object), false, true, true, "Value to set")]
    [TaskEvent(null, null, typeof(object), IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue, "ParentProperties Value of the Event is copied to Target Parameter")]
    [TaskEvent(null, null, null, IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.BeforeTaskExecution, "Triggers Setting from given Value")]
    [TaskFlowDescision(FlowDescision.StaticFollowers, "not used")]
    public sealed class SetObjectValue : SetValue<object>
    {
   
    }
}
