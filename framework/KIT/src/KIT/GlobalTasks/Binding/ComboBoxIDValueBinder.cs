/*
 * Binds an integer combo box index to the ChoiceIndex of a choice business object held in the
 * second parameter. It fills the combo box's data source and display member from that object's
 * Choices. ValueProvided events carrying an int or a choice object push the index to whichever
 * side did not send it. Other events, or values that give no int, reinitialize the combo box from
 * the choice object. Invoke and Initialize share the Initialized and RecursionLocked flags.
 */
using System;
using IxvoTia.OfficeKit.Business.Logic;
using IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects;
using IxvoTia.OfficeKit.Business.BusinessObjects;

namespace KIT.GlobalTasks.Binding
{
    [TaskDescription("Allows Binding an Index Property to the ValueMember of a ComboBox, while Displaying the Displaymember of the given Source")]
    [TaskEvent(null, null, null, EventAccessCategory.Initialized, "the Event used to trigger Initialization")]
    [TaskEvent(null, null, typeof(object), EventAccessCategory.ValueProvided, "ParentProperties Value of the Event is copied to Target Parameter")]
    [TaskFlowDescision(FlowDescision.No, "bound to ComboBox Value")]
    [TaskFlowDescision(FlowDescision.Yes, "bound to ID BindingTarget")]
    [TaskFlowDescision(FlowDescision.Cancel, "bound to Both")]
    [TaskFlowDescision(FlowDescision.Neutral, "no binding occurred")]
    [TaskParameter(0, typeof(int), true, true, false, "ComboBox.SelectedIndex for Binding")]
    [TaskParameter(1, typeof(BusinessClassBase.ChoiceBusinessObject), false, true, false, "ID_BindingTarget for Binding")]
    [TaskParameter(2, typeof(string), true, false, false, "ComboBox.DisplayMember: Property of Source to use for Display")]
    [TaskParameter(3, typeof(Object), true, false, false, "ComboBox.DataSource for DropDown")]
    public sealed class ComboBoxIDValueBinder : OfficeKit.IxvoTia.GlobalTasks.OfficeKit_GlobalTasks_Task
    {
        #region Parameters
        enum Parameters :int
        {
            ComboBoxSelectedIndex,
            ChoiceBindingTarget,
            DisplayMember,
            SourceTarget
        }
        #endregion

        /// <summary>
        /// Set only by Initialize. The first int ValueProvided event fills the data source once
        /// while this is still false.
        /// </summary>
        bool Initialized = false;
        /// <summary>
        /// Makes nested invocations caused by this task's own writes return Neutral. It is cleared
        /// in the finally block.
        /// </summary>
        bool RecursionLocked = false;

        public override FlowDescision Invoke(IEventAccess EventArgs)
        {
            if (RecursionLocked) { return FlowDescision.Neutral; }
            IPropertyAccess Target2GetSet = this[(int)Parameters.ComboBoxSelectedIndex];
            IPropertyAccess Target1 = this[(int)Parameters.ChoiceBindingTarget];
            // Read before the lock is taken. The cast requires the parameter to hold a choice
            // object or null.
            BusinessClassBase.ChoiceBusinessObject Target1_Value = (BusinessClassBase.ChoiceBusinessObject)((IPropertyAccessGetValue)Target1).Value;
            
            RecursionLocked = true;
            try
            {
                if (EventArgs.EventCategory == EventAccessCategory.ValueProvided)
                {
                    IPropertyAccessGetValue SenderProp = EventArgs.ParentPropertyAccess as IPropertyAccessGetValue;
                    object NewIndex = null;
                    if (SenderProp != null)
                    {
                        NewIndex = SenderProp.Value;
                        // A choice object sender is reduced to its ChoiceIndex, so both sides
                        // exchange a plain int.
                        if (NewIndex is BusinessClassBase.ChoiceBusinessObject)
                        {
                            NewIndex = (int)(NewIndex as BusinessClassBase.ChoiceBusinessObject).ChoiceIndex;
                        }
                    }
                    if (NewIndex != null && NewIndex is int)
                    {
                        // Passing true makes Initialize keep the index the combo box already held
                        // across the data source assignment.
                        if (!Initialized) { Initialize(Target1_Value,true); }
                    }
                    else
                    {
                        // A null or non-int value resets the combo box to the choice object's
                        // stored ChoiceIndex.
                        Initialize(Target1_Value, false);
                        return FlowDescision.No;
                    }
                    // Flags: 1 means the combo box index was set and 2 means ChoiceIndex was set.
                    // For example, setting both gives 3, which maps to Cancel.
                    int Status = 0;
                    if (Target2GetSet != null && !object.Equals(Target2GetSet, SenderProp))
                    {
                        ((IPropertyAccessSetValue)Target2GetSet).Value = (int)NewIndex;
                        Status++;
                    }
                    // Skipped when the parameter holds no choice object, so only the combo box
                    // side can be updated.
                    if (Target1_Value != null && !object.Equals(Target1, SenderProp))
                    {
                        Target1_Value.ChoiceIndex = (int)NewIndex;
                        Status += 2;
                    }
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
                // Initialized and any other category rebuild the combo box from the choice object
                // and write its ChoiceIndex.
                Initialize(Target1_Value, false);
                return FlowDescision.Neutral;
            }
            finally
            {
                RecursionLocked = false;
            }
        }
        /// <summary>
        /// Assigns Choices as the data source and a fixed display member name, then sets the
        /// selected index. With ValueProvided false the index comes from ChoiceTarget. With true it
        /// is the index read before the data source was replaced.
        /// </summary>
        private void Initialize(BusinessClassBase.ChoiceBusinessObject ChoiceTarget, bool ValueProvided)
        {
            // Returns without setting Initialized, so the next int event tries again.
            if (ChoiceTarget == null) { return; }
            IPropertyAccessGetSetValue Target2Prop = this[(int)Parameters.ComboBoxSelectedIndex] as IPropertyAccessGetSetValue;
            IPropertyAccessSetValue DisplayMemberProp = this[(int) Parameters.DisplayMember] as IPropertyAccessSetValue;
            IPropertyAccessSetValue SourceTargetProp = this[(int) Parameters.SourceTarget] as IPropertyAccessSetValue;
            object OldValue = null;
            if (ValueProvided)
            {
                // Captured before the data source is assigned, so it can be written back
                // afterwards.
                OldValue = Target2Prop.Value;
            }

            SourceTargetProp.Value = ChoiceTarget.Choices;
            DisplayMemberProp.Value = "Bezeichnung";
            if (!ValueProvided)
            {
                Target2Prop.Value = ChoiceTarget.ChoiceIndex;
            }
            else
            {
                Target2Prop.Value = OldValue;
            }
            // Marks the data source as filled, so later int events skip this method.
            Initialized = true;
        }
    }
}
