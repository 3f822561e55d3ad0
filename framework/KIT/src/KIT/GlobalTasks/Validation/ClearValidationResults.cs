/*
 * Empties the shared validation results collection held by the bound property, so later validation
 * tasks start with no results. When the property holds no collection, a new empty one is stored.
 * Otherwise the existing instance is cleared in place, so every holder of that same reference sees
 * it empty.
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
    [TaskDescription("Clear ValidationResults.")]
    [TaskEvent(null, null, null, EventAccessCategory.Standartevent1, "not used!")]
    [TaskFlowDescision(FlowDescision.Default, "not used!")]
    [TaskParameter((int)Parameters.ValidationResultsCollection, typeof(ValidationResultCollection), true, true, false, "Collecting Validation Results. New Results are added to existing ones.")]
    sealed public class ClearValidationResults : OfficeKit_GlobalTasks_Task
    {
        internal enum Parameters
        {
            ValidationResultsCollection = 0
        }
                
        public ClearValidationResults() : base() {}

        public override FlowDescision Invoke(IEventAccess EventArgs)
        {
                // The 'as' cast yields null for a slot without get-and-set access, and the next
                // line then throws NullReferenceException.
                IPropertyAccessGetSetValue val = this[(int)Parameters.ValidationResultsCollection] as IPropertyAccessGetSetValue;
                if(val.Value == null)
                {
                    // Storing an empty collection instead of leaving null lets ValidationFeedback
                    // call MessagesToString on it without failing.
                    val.Value = new ValidationResultCollection();
                }
                else
                {
                    ((ValidationResultCollection)val.Value).Clear();
                }

            return FlowDescision.Default;
        }
    }
}
