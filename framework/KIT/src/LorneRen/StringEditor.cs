/*
 * Shows a modal EditBox dialog filled with the string from parameter 2, with optional captions
 * from parameters 0 and 1. On OK the edited text is written back through parameter 2 and the flow
 * continues with next. Any other dialog result leaves the parameter untouched and returns exit.
 * The dialog is disposed on both paths.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using OfficeKit.IxvoTia.GlobalTasks;
using IxvoTia.OfficeKit.Business.Logic;
using IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects;
using IxvoTia.OfficeKit.Business.BusinessObjects;
using IxvoTia.OfficeKit.GUITools;
using IxvoTia.OfficeKit.Business;
using IxvoTia.Wo5.GUITools;
using IxvoTia.OfficeKit.Shared;

namespace LorneRen
{
    [TaskDescription("Allows the user to edit a String value in a seperate dialog")]
    [TaskEvent(null, null, null, EventAccessCategory.none, "not used")]
    [TaskFlowDescision(FlowDescision.next, "User selected OK - value is set")]
    [TaskFlowDescision(FlowDescision.exit, "User selected Cancel. Edited Value is not set")]
    [TaskParameter(0, typeof(String), false, true, true, "EditValue Description")]
    [TaskParameter(1, typeof(String), false, true, true, "Dialog Header")]
    [TaskParameter(2, typeof(String), true, true, false, "String to be edited")]
    public sealed class StringEditor : OfficeKit_GlobalTasks_Task
    {
        internal enum Parameters
        {
            Description = 0,
            Header = 1,
            EditValue = 2
        }

        public StringEditor()
        { }

        public override FlowDescision Invoke(IEventAccess EventArgs)
        {
            EditBox<string> QuestionBox = new EditBox<string>();
            // Parameter 2 is required here: a null parameter or a non-string value throws, unlike
            // the optional caption parameters checked below.
            QuestionBox.EditValue = (string)((IPropertyAccessGetValue)this[(int)Parameters.EditValue]).Value;
            
            // When parameter 0 is unbound, the group box keeps its designer caption.
            if ((IPropertyAccessGetValue)this[(int)Parameters.Description] != null)
            {
                QuestionBox.groupBox1.Text = (string)((IPropertyAccessGetValue)this[(int)Parameters.Description]).Value;
            }
            // When parameter 1 is unbound, the window keeps its own title.
            if ((IPropertyAccessGetValue)this[(int)Parameters.Header] != null)
            {
                QuestionBox.Text = (string)((IPropertyAccessGetValue)this[(int)Parameters.Header]).Value;
            }

            // Only OK commits. On commit, parameter 2 must also implement IPropertyAccessSetValue,
            // or the cast on the next line throws.
            if (QuestionBox.ShowDialog() == DialogResult.OK)
            {
                ((IPropertyAccessSetValue)this[(int)Parameters.EditValue]).Value = QuestionBox.EditValue;
                
                QuestionBox.Dispose();
                return FlowDescision.next;
            }
            QuestionBox.Dispose();
            return FlowDescision.exit;
        }
    }
}
