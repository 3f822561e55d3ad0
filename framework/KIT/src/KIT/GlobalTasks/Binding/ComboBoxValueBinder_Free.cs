/*
 * Mirrors a selected value between a combo box property and a second property. Before each sync it
 * copies a data source and two member-name strings from their parameters onto the combo box's
 * targets. On ValueProvided the sender decides the direction: the combo box as sender writes into
 * the second property (Yes), and the second property as sender writes into the combo box (No). Any
 * other event or sender copies from the second property into the combo box and returns Cancel.
 */
using System;
using System.Linq;
using IxvoTia.OfficeKit.Business.Logic;
using IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects;
using IxvoTia.OfficeKit.Business.BusinessObjects;

namespace KIT.GlobalTasks.Binding
{
    [TaskDescription("Allows Binding an Index Property to the ValueMember of a ComboBox, while Displaying the Displaymember of the given Source")]
    [TaskEvent(null, null, null, EventAccessCategory.Initialized, "the Event used to trigger Initialization")]
    [TaskEvent(null, null, typeof(object), EventAccessCategory.ValueProvided, "ParentProperties Value of the Event is copied to Target Parameter")]
    [TaskFlowDescision(FlowDescision.No, "ChangedEventBinding to ComboBox Value")]
    [TaskFlowDescision(FlowDescision.Yes, "ChangedEventBinding to DB Value")]
    [TaskFlowDescision(FlowDescision.Cancel, "initialized ComboBox from Db")]
    [TaskParameter(0, typeof(object), true, true, false, "ComboBox.SelectedIndex for Binding")]
    [TaskParameter(1, typeof(object), true, true, false, "Integer DB.SelectedIndex for Binding")]
    [TaskParameter(2, typeof(object), true, true, false, "ComboBox.DataSource for DropDown")]
    [TaskParameter(3, typeof(object), false, true, false, "DB.DataSource for DropDown")]
    [TaskParameter(4, typeof(string), true, true, false, "ComboBox.DisplayMember: BindingTarget for DisplayMember")]
    [TaskParameter(5, typeof(string), false, true, false, "DisplayMember: Name of the Property used for Display")]
    [TaskParameter(6, typeof(string), true, true, false, "ComboBox.ValueMember: BindingTarget for ValueMember")]
    [TaskParameter(7, typeof(string), false, true, false, "ValueMember: Name of the Property used as Value")]
    public sealed class ComboBoxValueBinder_Free : OfficeKit.IxvoTia.GlobalTasks.OfficeKit_GlobalTasks_Task
    {
        #region Parameters
        enum Parameters : int
        {
            ComboBoxSelectedValue,
            DBSelectedValue,
            ComboBoxSource,
            DBSource,
            ComboBoxDisplayMember,
            DisplayMember,
            ComboBoxValueMember,
            ValueMember,            
        }
        #endregion
        // Makes nested invocations return Neutral while this task is writing the combo box
        // targets. The finally block clears it.
        private bool IsRecursiveCall = false;
        public override FlowDescision Invoke(IEventAccess EventArgs)
        {
            if (IsRecursiveCall) { return FlowDescision.Neutral; }
            try
            {
                IPropertyAccessGetSetValue DBWriteProp = this[(int)Parameters.ComboBoxSelectedValue] as IPropertyAccessGetSetValue;
                IPropertyAccessGetSetValue DBProp = this[(int)Parameters.DBSelectedValue] as IPropertyAccessGetSetValue;

                IPropertyAccessGetValue DisplayMemberProp = this[(int)Parameters.DisplayMember] as IPropertyAccessGetValue;
                IPropertyAccessGetValue ValueMemberProp = this[(int)Parameters.ValueMember] as IPropertyAccessGetValue;

                IPropertyAccessGetValue DBSource = this[(int)Parameters.DBSource] as IPropertyAccessGetValue;
                IPropertyAccessGetSetValue GUISource = this[(int)Parameters.ComboBoxSource] as IPropertyAccessGetSetValue;
                IPropertyAccessGetSetValue GUIDisplayMember = this[(int)Parameters.ComboBoxValueMember] as IPropertyAccessGetSetValue;
                IPropertyAccessGetSetValue GUIValueMember = this[(int)Parameters.ComboBoxDisplayMember] as IPropertyAccessGetSetValue;
                

                // All reads happen before the flag is set. Only the writes below are protected
                // against reentrancy.
                object Source = DBSource.Value;
                string DisplayMember = ValueMemberProp.Value as string;
                string ValueMember = DisplayMemberProp.Value as string;
                // Set before the first write, so change events raised by these assignments do not
                // run the sync again.
                IsRecursiveCall=true;
                // Strings and the source are only assigned when they differ, which avoids raising
                // change events for equal values.
                if (!string.Equals(DisplayMember , (string)GUIDisplayMember.Value ))
                {
                    GUIDisplayMember.Value = DisplayMember;                        
                }
                if (!string.Equals(ValueMember, (string)GUIValueMember.Value))
                {
                    GUIValueMember.Value = ValueMember;
                }
                if (!object.Equals(Source, GUISource.Value))
                {
                    GUISource.Value = Source;
                }
                if (EventArgs.EventCategory == EventAccessCategory.ValueProvided)
                {
                    IPropertyAccessGetValue ParentProperty = EventArgs.ParentPropertyAccess as IPropertyAccessGetValue;
                    // The sender is compared with the parameter objects themselves, not with their
                    // values.
                    if (object.Equals(ParentProperty, DBWriteProp))
                    {
                        DBProp.Value = DBWriteProp.Value;
                        return FlowDescision.Yes;
                    }
                    else if(object.Equals(ParentProperty, DBProp))
                    {
                        DBWriteProp.Value = DBProp.Value;
                        return FlowDescision.No;
                    }
                }
                // Reached for Initialized events and for senders that match neither property. The
                // combo box is loaded from the second property.
                DBWriteProp.Value = DBProp.Value;
                return FlowDescision.Cancel;
            }
            finally
            {
                IsRecursiveCall = false;
            }
        }
    }
}
