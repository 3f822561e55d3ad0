/*
 * Asks the user, in a Yes/No message box, whether the value under validation is acceptable, as the
 * answer to a validation request event. The event's arguments are cast to ValidationEventArgs.
 * Their Property supplies the name and value shown, and their Results collection receives an error
 * entry when the user answers No.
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
    [TaskDescription("Validation by User.")]
    [TaskEvent(typeof(ValidationEventArgs), null, null, EventAccessCategory.valid_ValEvent, "Request for the validation.")]
    [TaskFlowDescision(FlowDescision.Default, "Validation succeeded!")]
    [TaskFlowDescision(FlowDescision.Failed, "Validation failed!")]
    [TaskParameter((int)Parameters.Prompt, typeof(string), false, true, true, "User Prompt!")]
    [TaskParameter((int)Parameters.Header, typeof(string), false, true, true, "MessageBox Header")]
    sealed public class UserValidation : OfficeKit_GlobalTasks_Task   
    {      
        internal enum Parameters
        {
            Prompt,
            Header
        }

        public UserValidation() : base() { }

        public override FlowDescision Invoke(IEventAccess EventArgs)
        {
            // Without a prompt parameter the text names the validated property. For example, a
            // property named Amount gives "Is this a valid value for Amount?".
            string prompt = (this[(int)Parameters.Prompt] != null ? (string)((IPropertyAccessGetValue)this[(int)Parameters.Prompt]).Value : "Is this a valid value for " + ((IAccess)((ValidationEventArgs)EventArgs.EventArgs).Property).Name + "?");
            string header = (this[(int)Parameters.Header] != null ? (string)((IPropertyAccessGetValue)this[(int)Parameters.Header]).Value : "Validation");

            // The current value appears on a second line via Convert.ToString, which turns null
            // into an empty string. The call blocks until the user answers, and any result other
            // than Yes counts as rejection.
            if (MessageBox.Show(prompt + Environment.NewLine + Convert.ToString(((IPropertyAccessGetValue)((ValidationEventArgs)EventArgs.EventArgs).Property).Value), header, MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                return FlowDescision.Default;
            }
            else
            {
                // The error goes into the event's own result collection, so the code that raised
                // the validation request sees the rejection alongside its other results.
                ValidationResult result = new ValidationResult();
                result.TypeOfValidation = ValidationResult.ValidationType.Error;
                result.ValidationDescription = prompt;
                result.Message = "User did not confirm the given value!";
                ((ValidationEventArgs)EventArgs.EventArgs).Results.Add(result);
                return FlowDescision.Failed;
            }            
        }
    }
}
