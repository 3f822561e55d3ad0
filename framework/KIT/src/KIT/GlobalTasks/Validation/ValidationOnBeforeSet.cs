/*
 * Runs property validation on a value that is about to be assigned, and turns the outcome into a
 * flow decision: proceed when the value is valid, exit when it is not. The event must carry a
 * BeforePropertySetExtraArg, and its parent property access must implement
 * IPropertyAccessValidation. Results go into the collection held by parameter 0 when that
 * parameter is bound, and into a local collection that is then dropped when it is not.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using IxvoTia.OfficeKit.Business.Logic;
using IxvoTia.OfficeKit.Business.TypeDescription;
using IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects;
using IxvoTia.OfficeKit.Business.BusinessObjects;
using IxvoTia.OfficeKit.Business.Validation;

namespace KIT.GlobalTasks.Validation
{
    [TaskDescription("Calls Validation for a new value before the new value is set to the property. Provides Results as Collection and as FlowDescision.")]
    [TaskFlowDescision(FlowDescision.proceed, "Validation has been successfull.")] 
    [TaskFlowDescision(FlowDescision.exit, "Validation failed.")]
    [TaskEvent(typeof(BeforePropertySetExtraArg), null, null, EventAccessCategory.none, "Calls Validation for the ParentPropertyAccess of the Event.")]
    [TaskParameter(0, typeof(ValidationResultCollection), true,  true, true, "Collecting Validation Results. New Results are added to existing ones.")]
    public sealed class ValidationOnBeforeSet : OfficeKit.IxvoTia.GlobalTasks.OfficeKit_GlobalTasks_Task
    {
        internal enum Parameters
        {
            ValidationResultsCollection = 0
        }

        public ValidationOnBeforeSet()
        { }
          
        public override FlowDescision Invoke(IEventAccess EventArgs)
        {
            ValidationResultCollection ValidationCollection = null;
            // A parameter that is unbound or not settable yields null here, and the task then
            // validates without reporting any results.
            IPropertyAccessGetSetValue GetSetValue = this[(int)Parameters.ValidationResultsCollection] as IPropertyAccessGetSetValue;
            // HaveTo records whether results can be written back; it is checked again after
            // validation.
            bool HaveTo = GetSetValue != null;
            if (HaveTo)
            {
                // This is a hard cast, so a bound value of another type throws instead of being
                // replaced.
                ValidationCollection = (ValidationResultCollection) GetSetValue.Value;
            }
            // This covers both an unbound parameter and a bound one whose value is still null, so
            // isValid always gets a collection to add to.
            if (ValidationCollection == null)
            {
                ValidationCollection = new ValidationResultCollection();
            }
            // Both casts throw when the event does not match the declared TaskEvent, that is, a
            // parent access without validation or extra args of another type.
            FlowDescision ReturnValue = ((IPropertyAccessValidation)EventArgs.ParentPropertyAccess).isValid(((BeforePropertySetExtraArg)EventArgs.EventArgs).newValue, ValidationCollection) ? FlowDescision.proceed : FlowDescision.exit;
            if (HaveTo)
            {
                // The collection is written back even when it came from the parameter, so a newly
                // created one replaces a null value.
                GetSetValue.Value = ValidationCollection;
            }
            return ReturnValue;
        }
    }
}
