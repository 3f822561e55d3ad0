/*
 * Offers the SetValue task for BusinessClassCollection values, so a collection property can be
 * assigned from an event that provides one or from a given value.
 */
using IxvoTia.OfficeKit.Business.BusinessObjects;
using IxvoTia.OfficeKit.Business.Logic;
using System.Windows.Forms;

namespace KIT.GlobalTasks.Binding
{
    /// <summary>
    /// The class is sealed and adds no members, so SetValue&lt;BusinessClassCollection&gt; supplies
    /// all the logic. The attributes only tell the task system which type each parameter and the
    /// ProvideValue event must carry.
    /// </summary>
    [TaskDescription("Allows setting a Property from ProvideValue Events or a given Value.")]
    [TaskParameter(0, typeof(BusinessClassCollection), true, false, false, "Property to set")]
    [TaskParameter(1, typeof(BusinessClassCollection), false, true, true, "Value to set")]
    [TaskEvent(null, null, typeof(BusinessClassCollection), IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue, "ParentProperties Value of the Event is copied to Target Parameter")]
    [TaskEvent(null, null, null, IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.BeforeTaskExecution, "Triggers Setting from given Value")]
    [TaskFlowDescision(FlowDescision.StaticFollowers, "not used")]
    public sealed class SetBusinessClassCollectionValue : SetValue<BusinessClassCollection>
    {
       
    }
}
