/*
 * Generic base for tasks that write a value into the Target parameter. When the event sender's
 * type fits ValueType, the value comes from the sender; otherwise it comes from the Value
 * parameter. It is converted to the target's property type when not directly assignable, and every
 * completed run returns No.
 */
using System;
using IxvoTia.OfficeKit.Business.Logic;
using IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects;

namespace KIT.GlobalTasks.Binding
{
    public abstract class SetValue<ValueType> : OfficeKit.IxvoTia.GlobalTasks.OfficeKit_GlobalTasks_Task
    {
        #region Parameters
        enum Parameters : int
        {
            Target,
            Value
        }
        #endregion

        bool _UseEventsWhenPossible = true;
        public override FlowDescision Invoke(IEventAccess EventArgs)
        {
            IPropertyAccessSetValue TargetSetter = (IPropertyAccessSetValue)this[(int)Parameters.Target];
            IPropertyAccessGetValue ValueGetter = (IPropertyAccessGetValue)this[(int)Parameters.Value];
            object NewValue=null;
            Type DataSourceType = TargetSetter.PropertyType;

            // Relies on the numeric order of EventAccessCategory: categories below ValueProvided
            // always read from the Value parameter.
            bool UseValueGetter = EventArgs.EventCategory < EventAccessCategory.ValueProvided;
            if (!UseValueGetter)
            {
                // The sender is ignored when its property type does not fit ValueType. It is also
                // ignored when events are not preferred and a Value parameter exists.
                UseValueGetter = (!_UseEventsWhenPossible && ValueGetter != null) || !typeof(ValueType).IsAssignableFrom(EventArgs.ParentPropertyAccess.PropertyType);
                if (!UseValueGetter)
                {
                    if (DataSourceType.IsAssignableFrom(EventArgs.ParentPropertyAccess.PropertyType))
                    {
                        NewValue = (EventArgs.ParentPropertyAccess as IPropertyAccessGetValue).Value;
                    }
                    else
                    {
                        // ChangeType throws when the sender's value cannot be converted to the
                        // target type.
                        NewValue = Convert.ChangeType((EventArgs.ParentPropertyAccess as IPropertyAccessGetValue).Value, DataSourceType);
                    }
                }
            }
            if (UseValueGetter)
            {
                // Without a Value parameter nothing is written, but the result is still No.
                if (ValueGetter == null)
                {
                    return FlowDescision.No;
                }
                if (DataSourceType.IsAssignableFrom(ValueGetter.PropertyType))
                {
                    NewValue = ValueGetter.Value;
                }
                else
                {
                    // For example, an int Value parameter feeding a string target is written as
                    // its string form.
                    NewValue = Convert.ChangeType(ValueGetter.Value, DataSourceType);
                }
            }
            TargetSetter.Value = NewValue;
            return FlowDescision.No;
        }
    }
}
