/*
 * Keeps two properties in sync in response to framework events. On Initialized it pulls the second
 * parameter's value into the first. On ValueProvided it pushes the sending property's value into
 * whichever parameter did not send it, converting types where needed. A reentrancy flag makes
 * nested invocations return Neutral, and the returned FlowDescision reports which targets were
 * written.
 */
using IxvoTia.OfficeKit.Business.DebugHelpers;
using IxvoTia.OfficeKit.Business.Logic;
using IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects;
using System;

namespace KIT.GlobalTasks.Binding
{
    [TaskDescription("Allows Binding two Properties to each other based on their ProvideValue Events. If the second Property is readonly, Binding is only done to Property1.")]
    [TaskEvent(null, null, typeof(object), EventAccessCategory.ValueProvided, "ParentProperties Value of the Event is copied to Target Parameter")]
    [TaskEvent(null, null, null, EventAccessCategory.Initialized, "Triggers Initialization")]
    [TaskFlowDescision(FlowDescision.No, "bound to Target1")]
    [TaskFlowDescision(FlowDescision.Yes, "bound to Target2")]
    [TaskFlowDescision(FlowDescision.Cancel, "bound to both Targets")]
    [TaskFlowDescision(FlowDescision.Neutral, "no binding occurred")]
    [TaskParameter(0, typeof(object), true, true, true, "GUITarget for Binding")]
    [TaskParameter(1, typeof(object), false, true, true, "DBTarget/Source for Binding")]
    public sealed class BidirectionalValueEventToTargetBinder : OfficeKit.IxvoTia.GlobalTasks.OfficeKit_GlobalTasks_Task
    {
        #region Parameters
        /// <summary>
        /// Member order matches the TaskParameter indices, so each member casts to the slot it
        /// reads.
        /// </summary>
        enum Parameters : int
        {
            BindingTarget1,
            BindingTarget2
        }
        #endregion

        /// <summary>
        /// Held for the whole of Invoke, so that a change event raised by this task's own writes
        /// returns Neutral instead of echoing back. The finally block clears it even when a
        /// conversion throws.
        /// </summary>
        private bool RecursionLocked = false;
        override public FlowDescision Invoke(IEventAccess EventArgs)
        {
            if (RecursionLocked) { return FlowDescision.Neutral; }
            RecursionLocked = true;
            try
            {
                IPropertyAccessGetSetValue GUIProp = this[(int)Parameters.BindingTarget1] as IPropertyAccessGetSetValue;
                // Target2 only has to be readable. DBProp_Write stays null when it is readonly,
                // and that skips the write-back branch further down.
                IPropertyAccessGetValue DBProp = this[(int)Parameters.BindingTarget2] as IPropertyAccessGetValue;
                IPropertyAccessGetSetValue DBProp_Write = DBProp as IPropertyAccessGetSetValue;

                if (EventArgs.EventCategory == EventAccessCategory.Initialized)
                {
                    // Initialization copies from Target2 to Target1, so there is nothing to do
                    // without Target2.
                    if (DBProp == null) { return FlowDescision.Neutral; }
                    object DBValue = BL_DEBUG.GetValue(DBProp, null);
                    // Equal values are not rewritten, so no needless change event is raised on
                    // Target1.
                    if (object.Equals(BL_DEBUG.GetValue(GUIProp, null), DBValue)) { return FlowDescision.Neutral; }
                    var DestType = GUIProp.PropertyType;
                    // A null cannot be stored in a value-type property, so that case ends Neutral.
                    // For a reference type the null clears Target1.
                    if (DBValue == null)
                    {
                        if (DestType.IsValueType)
                        { return FlowDescision.Neutral; }
                        BL_DEBUG.SetValue(GUIProp, DBValue, null);
                        return FlowDescision.No;
                    }
                    if (DestType.IsAssignableFrom(DBValue.GetType()))
                    {
                        BL_DEBUG.SetValue(GUIProp, DBValue, null);
                    }
                    else
                    {
                        // Used when the types are not assignable. For example, an int 5 from
                        // Target2 becomes "5" for a string property. ChangeType throws if no
                        // conversion exists.
                        BL_DEBUG.SetValue(GUIProp, Convert.ChangeType(DBValue, DestType), null);
                    }
                    return FlowDescision.No;
                }

                IPropertyAccess Sender = EventArgs.ParentPropertyAccess;
                // The sender is the property that raised the event. The cast requires it to be
                // readable.
                object OriginalValue = BL_DEBUG.GetValue((IPropertyAccessGetValue)Sender, null);
                // Bit flags: 1 means Target1 was written and 2 means Target2 was written. Their
                // sum picks the result in the switch below.
                int Status = 0;
                // The sender itself is never written back, which avoids a pointless echo.
                if (GUIProp != null && !object.Equals(GUIProp, Sender))
                {
                    object Added = BL_DEBUG.GetValue(GUIProp, null);
                    var DestType = GUIProp.PropertyType;
                    object Value = OriginalValue;
                    // Returns at once when Target1 already holds the value, without reaching the
                    // Target2 branch.
                    if (object.Equals(Added,Value)) { return FlowDescision.Neutral; }
                    if ((Value == null && !DestType.IsValueType) || (Value != null && DestType.IsAssignableFrom(Value.GetType())))
                    {
                        BL_DEBUG.SetValue(GUIProp, Value, null);
                    }
                    else if (Value is IConvertible)
                    {
                        BL_DEBUG.SetValue(GUIProp, Convert.ChangeType(Value, DestType), null);
                    }
                    else
                    {
                        Value = BL_DEBUG.GetValue(DBProp, null);
                        if (object.Equals(Added, Value)) { return FlowDescision.Neutral; }
                        if (Value == null && DestType.IsValueType) { return FlowDescision.Neutral; }
                        if ((Value == null && !DestType.IsValueType) || DestType.IsAssignableFrom(Value.GetType()))
                        {
                            BL_DEBUG.SetValue(GUIProp, Value, null);
                        }
                        else
                        {
                            BL_DEBUG.SetValue(GUIProp, Convert.ChangeType(Value, DestType), null);
                        }
                        return FlowDescision.No;
                    }
                    Status++;
                }
                if (DBProp_Write != null && !object.Equals(DBProp_Write, Sender))
                {
                    object Added = BL_DEBUG.GetValue(DBProp_Write, null);
                    var DestType = DBProp_Write.PropertyType;
                    object Value = OriginalValue;
                    // If Target1 was already written (Status 1), the result still reports that
                    // with No.
                    if (object.Equals(Added, Value)) { return Status == 1 ? FlowDescision.No : FlowDescision.Neutral; }
                    if ((Value == null && !DestType.IsValueType) || (Value != null && DestType.IsAssignableFrom(Value.GetType())))
                    {
                        BL_DEBUG.SetValue(DBProp_Write, Value, null);
                    }
                    else if (Value == null && DestType.IsValueType)
                    {
                        BL_DEBUG.SetValue(DBProp_Write, Activator.CreateInstance(DestType), null);
                    }
                    else
                    {
                        BL_DEBUG.SetValue(DBProp_Write, Convert.ChangeType(Value, DestType), null);
                    }
                    Status += 2;
                }
                // For example, writing both targets gives 1 + 2 = 3, which maps to Cancel. Writing
                // neither leaves 0 and falls through to Neutral.
                switch (Status)
                {
                    case 1:
                        return FlowDescision.No;
                    case 2:
                        return FlowDescision.Yes;
                    case 3:
                        return FlowDescision.Cancel;
                }
                return FlowDescision.Neutral;
            }
            finally
            {
                RecursionLocked = false;
            }
        }
        public override bool[] ParameterNeedsWriteAccess
        {
            get
            {
                return base.ParameterNeedsWriteAccess;
            }
        }
    }
}
