/*
 * Resets the shared validation results by writing null into the bound property. This needs only
 * set-value access, not a read of the collection. Other references to the old collection keep its
 * results; only the property stops pointing to it.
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
    [TaskDescription("Nulls ValidationResults (needs no read access to Collection object!).")]
    [TaskEvent(null, null, null, EventAccessCategory.Standartevent1, "not used!")]
    [TaskFlowDescision(FlowDescision.Default, "not used!")]
    [TaskParameter((int)Parameters.ValidationResultsCollection, typeof(ValidationResultCollection), true, false, false, "Collecting Validation Results. New Results are added to existing ones.")]
    sealed public class NullValidationResults : OfficeKit_GlobalTasks_Task
    {
        internal enum Parameters
        {
            ValidationResultsCollection = 0
        }

        public NullValidationResults() : base() { }

        /// <summary>
        /// Readers must cope with the null afterwards: both trigger validation tasks replace it
        /// with a new collection, but ValidationFeedback would throw on it.
        /// </summary>
        public override FlowDescision Invoke(IEventAccess EventArgs)
        {
            ((IPropertyAccessSetValue)this[(int)Parameters.ValidationResultsCollection]).Value = null;
            return FlowDescision.Default;
        }
    }
}
