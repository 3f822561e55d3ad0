/*
 * Copies the value of the property that raised the trigger event into the configured target
 * property, first converting it to the target's property type. Invoke reads through the event's
 * parent access and writes through the BindingTarget parameter slot, then always reports
 * equalValue.
 */
using IxvoTia.OfficeKit.Business;
using IxvoTia.OfficeKit.Business.Logic;
using IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects;
using IxvoTia.OfficeKit.Remoting;
using System;
using OfficeKit.IxvoTia.GlobalTasks;

namespace KIT.GlobalTasks.Binding
{
    /// <summary>
    ///  Bind Property to the Value of a ValueEvent.
    /// </summary>
    [TaskDescription("Allows Binding one Property to another based on a ProvideValue Event of the Source Property")]
    [TaskEvent(null, null, typeof(object), EventAccessCategory.Standartevent3, "ParentProperties Value of the Event is copied to Target Parameter")]
    [TaskFlowDescision(FlowDescision.equalValue, "not used")]
    [TaskParameter((int)Parameters.BindingTarget, typeof(object), true, false, true, "Target for Binding")]
    public sealed class ValueEventToTargetBinder : OfficeKit_GlobalTasks_Task
    {
        internal enum Parameters
        {
            BindingTarget
        }

        public ValueEventToTargetBinder() : base() { }

        /// <summary>
        /// Convert.ChangeType does the type match. For example, a string "12" copied to an int
        /// target becomes 12, while a non-numeric string throws FormatException. A null source
        /// value throws InvalidCastException for a value-type target.
        /// </summary>
        public override FlowDescision Invoke(IEventAccess EventArgs)
        {
            ((IPropertyAccessSetValue)this[(int)Parameters.BindingTarget]).Value = Convert.ChangeType(((IPropertyAccessGetValue)EventArgs.ParentPropertyAccess).Value , this[(int)Parameters.BindingTarget].PropertyType);
            return FlowDescision.equalValue;
        }
    }
}
