/*
 * Exposes the generic SetValue task for BindingSource values, so a BindingSource property can be
 * filled from a ProvideValue event or from a given value.
 */
using IxvoTia.OfficeKit.Business.BusinessObjects;
using IxvoTia.OfficeKit.Business.Logic;
using System.Windows.Forms;

namespace KIT.GlobalTasks.Binding
{
    /// <summary>
    /// The class declares nothing itself, so SetValue&lt;BindingSource&gt; does all the work.
    /// Parameter 0 is the target and parameter 1 is the source, and both are typed BindingSource.
    /// </summary>
    [TaskDescription("Allows setting a Property from ProvideValue Events or a given Value.")]
    [TaskParameter(0, typeof(BindingSource), true, false, false, "Property to set")]
    [TaskParameter(1, typeof(BindingSource), false, true, true, "Value to set")]
    [TaskEvent(null, null, typeof(BindingSource), IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue, "ParentProperties Value of the Event is copied to Target Parameter")]
    [TaskEvent(null, null, null, IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.BeforeTaskExecution, "Triggers Setting from given Value")]
    [TaskFlowDescision(FlowDescision.StaticFollowers, "not used")]
    public sealed class SetBindingSourceValue : SetValue<BindingSource>
    {

     
    }
}
