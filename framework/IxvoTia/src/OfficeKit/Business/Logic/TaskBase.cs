/*
 * Abstract base for tasks. Derived classes describe their parameters, triggering events and
 * supported flows through the abstract members, and implement Invoke. The base derives
 * ParameterCount from ParameterTypes and reports the namespace of the runtime type as Owner. It
 * builds the display name from an optional custom name plus the runtime type name. DebugInvoke
 * wraps Invoke with a before hook and an after hook.
 */
using System;
using System.Text;
using IxvoTia.OfficeKit.Business;
using IxvoTia.OfficeKit.Business.TypeDescription;
using IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects;
using IxvoTia.OfficeKit.Memento;

namespace IxvoTia.OfficeKit.Business.Logic
{
    /// <summary>
    /// Base class for every task. Use this whenever creating a new Task.
    /// </summary>
    public abstract class TaskBase : ITask, IRunningTask, ITaskInfo, ITaskConfig
    {
        #region Fields

        /// <summary>
        /// Holds only the custom part of the name, without the type suffix that TaskName adds in
        /// its getter.
        /// </summary>
        private string _TaskName = null;

        #endregion

        #region Properties

        public abstract IRunningTask this[FlowDescision Flow] { get; set; }

        public abstract IPropertyAccess this[int ParameterIndex] { get; set; }

        /// <summary>
        /// Derived from ParameterTypes alone, so a derived class that returns null there makes this
        /// getter throw.
        /// </summary>
        public int ParameterCount
        {
            get { return this.ParameterTypes.Length; }
        }

        #endregion

        #region ITaskInfo Members

        public virtual string TaskName
        {
            get
            {
                // A null or empty custom name falls back to the bare runtime type name.
                if (string.IsNullOrEmpty(this._TaskName))
                {
                    return this.GetType().Name;
                }
                else
                {
                    // For example, a custom name "Send" on a type named MailTask reads back as
                    // "Send (MailTask)".
                    return this._TaskName + " (" + this.GetType().Name + ")";
                }
            }
            set
            {
                // The setter strips the suffix that the getter adds, so writing back a value that
                // was read ("Send (MailTask)") stores "Send" and does not double the suffix.
                string fragment = " (" + this.GetType().Name + ")";
                if (value != null && value.Contains(fragment))
                {
                    this._TaskName = value.Replace(fragment, string.Empty);
                }
                else
                {
                    this._TaskName = value;
                }
            }
        }

        public virtual string Owner
        {
            get { return this.GetType().Namespace; }
        }

        public abstract Type[] ParameterTypes { get; }

        public abstract bool[] ParameterNeedsWriteAccess { get; }

        public abstract bool[] ParameterNeedsReadAccess { get; }

        public abstract bool[] ParameterNullIsAllowed { get; }

        public abstract string[] ParameterDescriptions { get; }

        public abstract Type[] TriggeringEventArgType { get; }

        public abstract Type[] TriggeringEventSenderType { get; }

        public abstract Type[] TriggeringEventParentType { get; }

        public abstract EventAccessCategory[] TriggeringEventCategory { get; }

        public abstract string[] EventInteractionDescription { get; }

        public abstract string TaskDescription { get; }

        public abstract FlowDescision[] SupportedFlows { get; }

        public abstract string[] SupportedFlowsDescription { get; }

        #endregion

        #region ITask Members

        public abstract FlowDescision Invoke(IEventAccess EventArgs);

        /// <summary>
        /// Calls the before hook, then Invoke, then the after hook with Invoke's result, and
        /// returns that result unchanged. If Invoke throws, the after hook is skipped.
        /// </summary>
        public virtual FlowDescision DebugInvoke(IEventAccess EventArgs)
        {
            this.DebugNotifyBeforeInvoke(EventArgs);
            FlowDescision retval = this.Invoke(EventArgs);
            this.DebugNotifyAfterInvoke(retval);
            return retval;
        }

        #endregion

        #region DebugHelper

        /// <summary>
        /// Does nothing by default; derived classes can override it to see the flow decision of
        /// each debug call.
        /// </summary>
        protected virtual void DebugNotifyAfterInvoke(FlowDescision retval)
        {
        }

        protected virtual void DebugNotifyBeforeInvoke(IEventAccess EventArgs)
        {
            StringBuilder msg = new StringBuilder();
            msg.Append("Call Task: ");
            msg.Append(this.TaskName);
            msg.Append('(');
            msg.Append(EventArgs.Name);
            msg.Append(')');
        }

        #endregion
    }
}
