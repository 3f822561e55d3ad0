/*
 * Shows the collected validation results to the user in a message box below a prompt line, then
 * continues with Default. The results come from the bound collection property, typically one
 * filled by the trigger validation tasks. The prompt and header fall back to fixed texts when
 * their parameters are unbound.
 */
using IxvoTia.OfficeKit.Business;
using IxvoTia.OfficeKit.Business.Logic;
using IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects;
using IxvoTia.OfficeKit.Business.Validation;
using IxvoTia.OfficeKit.Remoting;
using System;
using System.Windows.Forms;
using OfficeKit.IxvoTia.GlobalTasks;

namespace KIT.GlobalTasks.Validation
{
    [TaskDescription("Displays the results of a negative validation.")]
    [TaskEvent(null, null, null, EventAccessCategory.Standartevent1, "not used!")]
    [TaskFlowDescision(FlowDescision.Default, "not used!")]
    [TaskParameter((int)Parameters.Prompt, typeof(string), false, true, true, "User Prompt shown above the Validation Results")]
    [TaskParameter((int)Parameters.Header, typeof(string), false, true, true, "MessageBox Header")]
    [TaskParameter((int)Parameters.ValidationResults, typeof(ValidationResultCollection), false, true, false, "Validation Results")]
    sealed public class ValidationFeedback : OfficeKit_GlobalTasks_Task
    {
        internal enum Parameters
        {
            Prompt,
            Header,
            ValidationResults
        }

        public ValidationFeedback() : base() { }

        public override FlowDescision Invoke(IEventAccess EventArgs)
        {
            // An unbound slot gets the default text, but a bound property holding null yields a
            // null string, which concatenates as empty.
            string prompt = (this[(int)Parameters.Prompt] != null ? (string)((IPropertyAccessGetValue)this[(int)Parameters.Prompt]).Value : "Validation failed because of the following reasons:");
            string header = (this[(int)Parameters.Header] != null ? (string)((IPropertyAccessGetValue)this[(int)Parameters.Header]).Value : "Validation");
            // The results have no fallback. An unbound slot or a null collection throws
            // NullReferenceException, so ClearValidationResults or a trigger validation task must
            // have stored a collection first.
            MessageBox.Show(prompt + Environment.NewLine + ((ValidationResultCollection)((IPropertyAccessGetValue)this[(int)Parameters.ValidationResults]).Value).MessagesToString(), header);
            return FlowDescision.Default;
        }
    }
}
