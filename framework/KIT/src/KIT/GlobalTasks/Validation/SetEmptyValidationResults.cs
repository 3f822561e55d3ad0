/*
 * Stores a newly created empty ValidationResultCollection into the connected parameter through
 * write-only access, so anyone still holding the previous collection keeps its contents, unlike
 * ClearValidationResults, which empties the existing instance in place.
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
    /// <summary>
    /// Replaces whatever collection the parameter held with a new empty one, without reading the
    /// old value first.
    /// </summary>
    [TaskDescription("Sets ValidationResults to new Empty Collection (needs no read access to Collection object!).")]
    [TaskEvent(null, null, null, EventAccessCategory.Standartevent1, "not used!")]
    [TaskFlowDescision(FlowDescision.Default, "not used!")]
    [TaskParameter((int)Parameters.ValidationResultsCollection, typeof(ValidationResultCollection), true, false, false, "Collecting Validation Results. New Results are added to existing ones.")]
    sealed public class SetEmptyValidationResults : OfficeKit_GlobalTasks_Task
    {
        /// <summary>
        /// The value 0 is the parameter index used both by the TaskParameter attribute and by the
        /// indexer in Invoke, so both must stay in step.
        /// </summary>
        internal enum Parameters
        {
            ValidationResultsCollection = 0
        }

        public SetEmptyValidationResults() : base() { }

        /// <summary>
        /// The parameter must be connected with write access, or the cast or the assignment throws
        /// before any collection is stored.
        /// </summary>
        public override FlowDescision Invoke(IEventAccess EventArgs)
        {
            ((IPropertyAccessSetValue)this[(int)Parameters.ValidationResultsCollection]).Value = new ValidationResultCollection();
            // The task always returns Default.
            return FlowDescision.Default;
        }
    }
}
