/*
 * Validates the property that raised the trigger event and reports Default on success or Failed
 * otherwise. It works like SpecificValidationOnTrigger, except that the property to validate comes
 * from the event rather than a parameter. Results collect in the bound collection, or in a new one
 * when the slot is unbound or holds null, and the collection is stored back afterwards.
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
    [TaskDescription("Calls Validation for the parent property of the trigger event. Provides Results as Collection and as FlowDescision.")]
    [TaskEvent(null, null, null, EventAccessCategory.Standartevent1, "Calls Validation for the ParentPropertyAccess of the Event.")]
    [TaskFlowDescision(FlowDescision.Default, "Validation has been successfull.")]
    [TaskFlowDescision(FlowDescision.Failed, "Validation failed.")]
    [TaskParameter((int)Parameters.ValidationResultsCollection, typeof(ValidationResultCollection), true, true, true, "Collecting Validation Results. New Results are added to existing ones.")]
    sealed public class ValidationOnTrigger : OfficeKit_GlobalTasks_Task
    {
        internal enum Parameters
        {
            ValidationResultsCollection = 0
        }

        public ValidationOnTrigger() : base() { }

        public override FlowDescision Invoke(IEventAccess EventArgs)
        {
            ValidationResultCollection valRes = null;

            // With no bound collection, validation still decides the flow, but its results are
            // dropped after the call.
            bool paramSpecified = this[(int)Parameters.ValidationResultsCollection] != null;

            if (paramSpecified)
                valRes = (ValidationResultCollection)((IPropertyAccessGetValue)this[(int)Parameters.ValidationResultsCollection]).Value;

            if (valRes == null)
                valRes = new ValidationResultCollection();

            // The hard cast throws InvalidCastException when the event's property does not support
            // validation. A null parent access throws NullReferenceException.
            FlowDescision fdRes = ((IPropertyAccessValidation)EventArgs.ParentPropertyAccess).isValid(valRes) ? FlowDescision.Default : FlowDescision.Failed;

            // Storing back makes a collection created here visible to later tasks, such as
            // ValidationFeedback.
            if (paramSpecified)
                ((IPropertyAccessSetValue)this[(int)Parameters.ValidationResultsCollection]).Value = valRes;

            return fdRes;
        }

    }
}
