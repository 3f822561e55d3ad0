/*
 * Validates one configured property when the trigger event fires, and reports success as Default
 * or failure as Failed. Results go into the collection held by the results parameter if one is
 * bound, or into a throwaway collection if not. The collection is written back after validation,
 * so the bound property refers to it even when it started as null.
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
    [TaskDescription("Calls Validation for the parameter if triggered by event. Provides Results as Collection and as FlowDescision.")]
    [TaskEvent(null, null, null, EventAccessCategory.Standartevent1, "Triggers Validation.")]
    [TaskFlowDescision(FlowDescision.Default, "Validation has been successfull.")]
    [TaskFlowDescision(FlowDescision.Failed, "Validation failed.")]
    [TaskParameter((int)Parameters.ValidationResultsCollection, typeof(ValidationResultCollection), true, true, true, "Collecting Validation Results. New Results are added to existing ones.")]
    [TaskParameter((int)Parameters.PropertyToValidate, typeof(object), false, true, false, "Property to be validated.")]
    sealed public class SpecificValidationOnTrigger : OfficeKit_GlobalTasks_Task
    {
        internal enum Parameters
        {
            ValidationResultsCollection = 0,
            PropertyToValidate
        }

        public SpecificValidationOnTrigger() : base() { }

        public override FlowDescision Invoke(IEventAccess EventArgs)
        {
            ValidationResultCollection valRes = null;

            // The results slot is optional. When it is unbound, validation still decides the flow,
            // but its results are discarded after the call.
            bool paramSpecified = this[(int)Parameters.ValidationResultsCollection] != null;

            if (paramSpecified)
                valRes = (ValidationResultCollection)((IPropertyAccessGetValue)this[(int)Parameters.ValidationResultsCollection]).Value;
            
            // Covers both an unbound slot and a bound property still holding null, for example
            // after NullValidationResults ran.
            if(valRes == null)
                valRes = new ValidationResultCollection();

            // The collection passed to isValid is the one written back, so whatever the validation
            // adds ends up in the bound property. The hard cast throws when the property to
            // validate is unbound or lacks validation access.
            FlowDescision fdRes = ((IPropertyAccessValidation)this[(int)Parameters.PropertyToValidate]).isValid(valRes) ? FlowDescision.Default : FlowDescision.Failed;
            
            // Writing back changes the property only when a new collection was created here;
            // otherwise it stores the same instance again.
            if (paramSpecified)
                ((IPropertyAccessSetValue)this[(int)Parameters.ValidationResultsCollection]).Value = valRes;
            return fdRes;
        }

    }
}
