/*
 * Holds a serializable description of a task: its names, descriptions, per-parameter flags,
 * per-event trigger rules and supported flows, with each type kept as an assembly-qualified name
 * string. The internal constructor builds one from a live ITask or from another instance, and Copy
 * uses the second path. During configuration, the ITaskConfig flow indexer links flow decisions to
 * successor tasks, and the integer indexer binds parameters to property accessors. The nested
 * Parameter, Flow and TriggerEvent classes are index-based views over the owner's parallel arrays,
 * produced by Parameters, Flows and TriggerEventRules. Their TaskAllows methods test a candidate
 * property or event against the stored rules through an ITypeComparer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using IxvoTia.OfficeKit.Business.Logic;
using IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects;

namespace IxvoTia.OfficeKit.Business.Configuration
{
    /// <summary>Serializable wrapper for <see cref="ITask"/>.</summary>
    /// <remarks>
    /// All arrays (e.g. ParameterTypes, TriggeringEventArgType ... ) that contain types are represented by strings,
    /// because serialization of <see cref="Type"/> Class can cause exceptions!
    /// <br /><br />
    /// See:
    /// <list type="bullet">
    ///     <item><term><see cref="ITask.ParameterTypes"/></term></item>
    ///     <item><term><see cref="ITask.TriggeringEventArgType"/></term></item>
    ///     <item><term><see cref="ITask.TriggeringEventSenderType"/></term></item>
    ///     <item><term><see cref="ITask.TriggeringEventParentType"/></term></item>
    /// </list>
    /// </remarks>
    [Serializable]
    public sealed class ConfigTaskInfo : ITask, IRunningTask, ITaskInfo, ITaskConfig, IConfigTaskInfo, IAccess
    {

        #region Fields

        /// <summary>
        /// One assembly-qualified type name per parameter; its length is what ParameterCount
        /// reports, and the other parameter arrays are read at the same index.
        /// </summary>
        string[] _ParameterTypes;
        /// <summary>
        /// The three event type arrays are parallel, one slot per triggering event; the internal
        /// constructor stores String.Empty where the source had no type, which TaskAllows treats as
        /// no restriction.
        /// </summary>
        string[] _TriggeringEventArgType;
        string[] _TriggeringEventSenderType;
        string[] _TriggeringEventParentType;

        /// <summary>
        /// True when the live task implements IMementoOwner, or taken over from the source when
        /// built from another ConfigTaskInfo.
        /// </summary>
        bool _isMementoOwner;

        /// <summary>
        /// Raw bytes exposed as is through InitState; neither constructor nor Copy fills them.
        /// </summary>
        byte[] _InitState;

        #endregion Fields

        #region Constructor

        /// <summary>Initializes a new ConfigTaskInfo instance</summary>
        public ConfigTaskInfo()
        {
            // Both constructors get an empty flow map because the internal one chains to this one,
            // and the ITaskConfig flow indexer relies on it being non-null.
            FlowTargets = new Dictionary<FlowDescision,IRunningTask>();
        }

        /// <summary>
        /// Description and flag arrays are assigned by reference, so source and result share them,
        /// while the four type arrays are newly allocated and filled below.
        /// </summary>
        internal ConfigTaskInfo(ITask Task, string AssemblyFullName, string TypeFullName)
            : this()
        {
            TaskTypeAssemblyName = AssemblyFullName;
            TaskTypeFullName = TypeFullName;
            TaskName = Task.TaskName;
            TaskDescription = Task.TaskDescription;
            int paramCount = Task.ParameterCount;
            ParameterDescriptions = Task.ParameterDescriptions;
            ParameterNeedsReadAccess = Task.ParameterNeedsReadAccess;
            ParameterNeedsWriteAccess = Task.ParameterNeedsWriteAccess;
            ParameterNullIsAllowed = Task.ParameterNullIsAllowed;
            ParameterTypes = new string[paramCount];
            // The three event type arrays are sized from EventInteractionDescription, so the
            // source's own event type arrays must hold at least that many entries for the loops
            // below.
            int eventCount = Task.EventInteractionDescription.Length;
            EventInteractionDescription = Task.EventInteractionDescription;
            TriggeringEventCategory = Task.TriggeringEventCategory;
            TriggeringEventArgType = new string[eventCount];
            TriggeringEventParentType = new string[eventCount];
            TriggeringEventSenderType = new string[eventCount];
            SupportedFlows = Task.SupportedFlows;
            SupportedFlowsDescription = Task.SupportedFlowsDescription;

            // A ConfigTaskInfo source (the Copy path) already holds strings, so they are copied
            // element by element, with null event types turned into String.Empty.
            if (Task is ConfigTaskInfo)
            {
                ConfigTaskInfo CTask = (ConfigTaskInfo)Task;
                isMementoOwner = CTask.isMementoOwner;

                for (int i = 0; i < paramCount; i++)
                {
                    ParameterTypes[i] = CTask.ParameterTypes[i];
                }
                for (int i = 0; i < eventCount; i++)
                {
                    TriggeringEventArgType[i] = CTask.TriggeringEventArgType[i] != null ? CTask.TriggeringEventArgType[i] : String.Empty;
                    TriggeringEventParentType[i] = CTask.TriggeringEventParentType[i] != null ? CTask.TriggeringEventParentType[i] : String.Empty;
                    TriggeringEventSenderType[i] = CTask.TriggeringEventSenderType[i] != null ? CTask.TriggeringEventSenderType[i] : String.Empty;
                }
            }
            else
            {
                // A live task exposes Type objects, which are turned into assembly-qualified
                // names; a null event type becomes String.Empty, but parameter types get no such
                // substitution and must be non-null.
                isMementoOwner = Task is IxvoTia.OfficeKit.Memento.IMementoOwner;

                for (int i = 0; i < paramCount; i++)
                {
                    ParameterTypes[i] = Task.ParameterTypes[i].AssemblyQualifiedName;
                }
                for (int i = 0; i < eventCount; i++)
                {
                    TriggeringEventArgType[i] = Task.TriggeringEventArgType[i] != null ? Task.TriggeringEventArgType[i].AssemblyQualifiedName : String.Empty;
                    TriggeringEventParentType[i] = Task.TriggeringEventParentType[i] != null ? Task.TriggeringEventParentType[i].AssemblyQualifiedName : String.Empty;
                    TriggeringEventSenderType[i] = Task.TriggeringEventSenderType[i] != null ? Task.TriggeringEventSenderType[i].AssemblyQualifiedName : String.Empty;
                }
            }
        }

        #endregion Constructor

        #region ITask Member

        /// <summary>
        /// Through the ITaskInfo interface the four Type arrays always come back null; callers must
        /// use the public string arrays instead.
        /// </summary>
        Type[] ITaskInfo.ParameterTypes
        {
            get { return null; }
        }
        /// <summary><see cref="ITask.ParameterTypes"/>, stored in a serializable way.</summary>
        public string[] ParameterTypes
        {
            get { return _ParameterTypes; }
            set { _ParameterTypes = value; }
        }

        Type[] ITaskInfo.TriggeringEventArgType
        {
            get { return null; }
        }
        /// <summary><see cref="ITask.TriggeringEventArgType"/>, stored in a serializable way.</summary>
        public string[] TriggeringEventArgType
        {
            get { return _TriggeringEventArgType; }
            set { _TriggeringEventArgType = value; }
        }

        Type[] ITaskInfo.TriggeringEventSenderType
        {
            get { return null; }
        }
        /// <summary><see cref="ITask.TriggeringEventSenderType"/>, stored in a serializable way.</summary>
        public string[] TriggeringEventSenderType
        {
            get { return _TriggeringEventSenderType; }
            set { _TriggeringEventSenderType = value; }
        }

        Type[] ITaskInfo.TriggeringEventParentType
        {
            get { return null; }
        }
        /// <summary><see cref="ITask.TriggeringEventParentType"/>, stored in a serializable way.</summary>
        public string[] TriggeringEventParentType
        {
            get { return _TriggeringEventParentType; }
            set { _TriggeringEventParentType = value; }
        }
        
        #endregion ITask Member

        public bool isMementoOwner
        {
            get { return _isMementoOwner; }
            set { _isMementoOwner = value; }
        }

        public byte[] InitState
        {
            get { return _InitState; }
            set { _InitState = value; }
        }

        /// <summary>Returns the first of the <see cref="SupportedFlows"/>.</summary>
        public FlowDescision Invoke(IEventAccess EventArgs)
        {
            // Runs no task logic and ignores EventArgs; it only reports the first supported flow,
            // so an empty SupportedFlows array makes the index throw.
            return SupportedFlows[0];
        }

        /// <summary>Debug - wrapper for <see cref="Invoke"/> that adds the task name to any exception.</summary>
        public FlowDescision DebugInvoke(IEventAccess EventArgs)
        {
            try
            {
                return Invoke(EventArgs);
            }
            catch (Exception e)
            {
                // The caught exception becomes the inner exception, so its type and stack survive
                // under a message naming the task.
                throw new Exception("Error in Task: " + TaskName, e);
            }
        }

        /// <summary>Returns the running Task that follows this ConfigTaskInfo for a given FlowDescision</summary>
        public IRunningTask this[FlowDescision Flow]
        {
            // Public read-only access to the explicit ITaskConfig flow indexer; returns null when
            // no successor is linked for Flow.
            get { return ((ITaskConfig)this)[Flow]; }
        }

        bool[] _ParameterNeedsWriteAccess;
        /// <summary><see cref="ITask.ParameterNeedsWriteAccess"/></summary>
        public bool[] ParameterNeedsWriteAccess
        {
            get { return _ParameterNeedsWriteAccess; }
            set { _ParameterNeedsWriteAccess = value; }
        }

        bool[] _ParameterNeedsReadAccess;
        /// <summary><see cref="ITask.ParameterNeedsReadAccess"/></summary>
        public bool[] ParameterNeedsReadAccess
        {
            get { return _ParameterNeedsReadAccess; }
            set { _ParameterNeedsReadAccess = value; }
        }

        bool[] _ParameterNullIsAllowed;
        /// <summary><see cref="ITask.ParameterNullIsAllowed"/></summary>
        public bool[] ParameterNullIsAllowed
        {
            get { return _ParameterNullIsAllowed; }
            set { _ParameterNullIsAllowed = value; }
        }

        string[] _ParameterDescriptions;
        /// <summary><see cref="ITask.ParameterDescriptions"/></summary>
        public string[] ParameterDescriptions
        {
            get { return _ParameterDescriptions; }
            set { _ParameterDescriptions = value; }
        }

        /// <summary><see cref="ITask.ParameterCount"/></summary>
        public int ParameterCount
        {
            get
            {
                // A null type array counts as zero parameters, and EnsureTaskPropertiesExist and
                // Parameters size themselves from this value.
                if (_ParameterTypes == null)
                {
                    return 0;
                }
                else
                {
                    return _ParameterTypes.Length;
                }
            }
        }

        EventAccessCategory[] _TriggeringEventCategory;
        /// <summary><see cref="ITask.TriggeringEventCategory"/></summary>
        public EventAccessCategory[] TriggeringEventCategory
        {
            get { return _TriggeringEventCategory; }
            set { _TriggeringEventCategory = value; }
        }

        string[] _EventInteractionDescription;
        /// <summary><see cref="ITask.EventInteractionDescription"/></summary>
        public string[] EventInteractionDescription
        {
            get { return _EventInteractionDescription; }
            set { _EventInteractionDescription = value; }
        }

        string _TaskDescription;
        /// <summary><see cref="ITask.TaskDescription"/></summary>
        public string TaskDescription
        {
            get { return _TaskDescription; }
            set { _TaskDescription = value; }
        }

        string _TaskName;
        /// <summary><see cref="ITask.TaskName"/></summary>
        public string TaskName
        {
            get { return _TaskName; }
            set { _TaskName = value; }
        }

        string _Owner;

        public string Owner
        {
            get { return _Owner; }
            set { _Owner = value; }
        }

        FlowDescision[] _SupportedFlows;
        /// <summary><see cref="ITask.SupportedFlows"/></summary>
        public FlowDescision[] SupportedFlows
        {
            get { return _SupportedFlows; }
            set { _SupportedFlows = value; }
        }

        string[] _SupportedFlowsDescription;
        /// <summary><see cref="ITask.SupportedFlowsDescription"/></summary>
        public string[] SupportedFlowsDescription
        {
            get { return _SupportedFlowsDescription; }
            set { _SupportedFlowsDescription = value; }
        }

        /// <summary><see cref="ITaskConfig.Item(FlowDescision)"/> - used to setup the tasklist - debug period</summary>
        IRunningTask ITaskConfig.this[FlowDescision Flow]
        {
            get
            {
                // A flow without a linked successor yields null rather than an exception.
                if (FlowTargets.ContainsKey(Flow))
                {
                    return FlowTargets[Flow];
                }
                else
                {
                    return null;
                }
            }
            set
            {
                // Setting null removes the link, so FlowTargets never stores a null value and a
                // missing key is the only form of no successor.
                if (FlowTargets.ContainsKey(Flow))
                {
                    if (value != null)
                    {
                        FlowTargets[Flow] = value;
                    }
                    else
                    {
                        FlowTargets.Remove(Flow);
                    }
                }
                else
                {
                    if (value != null)
                    {
                        FlowTargets.Add(Flow, value);
                    }
                }
            }
        }

        /// <summary><see cref="ITaskConfig.Item(Int32)"/> - used to setup the tasklist - debug period</summary>
        IPropertyAccess ITaskConfig.this[int ParameterIndex]
        {
            get
            {
                // The properties array is resized to the current ParameterCount first, so an index
                // in 0..ParameterCount-1 works even if the parameter types changed since the last
                // call; other indexes still throw.
                EnsureTaskPropertiesExist();
                return TaskProperties[ParameterIndex];
            }
            set
            {
                EnsureTaskPropertiesExist();
                TaskProperties[ParameterIndex] = value;
            }
        }

        /// <summary>
        /// Successor task per flow decision, filled only through the ITaskConfig flow indexer;
        /// TaskProperties holds the property accessor bound to each parameter position and is
        /// created lazily.
        /// </summary>
        Dictionary<FlowDescision,IRunningTask> FlowTargets;
        IPropertyAccess[] TaskProperties;

        /// <summary>Ensures that TaskProperties has (a type safe new) length of ParameterCount!</summary>
        void EnsureTaskPropertiesExist()
        {
            if (TaskProperties == null)
            {
                // First use allocates ParameterCount empty slots.
                TaskProperties = new IPropertyAccess[ParameterCount];
            }
            else
            {
                // Resizing keeps the common prefix: with 3 stored entries and ParameterCount 5,
                // the first 3 are copied and 2 new null slots follow; with ParameterCount 2, only
                // the first 2 survive.
                if (ParameterCount != TaskProperties.Length)
                {
                    IPropertyAccess[] newTaskProperties = new IPropertyAccess[ParameterCount];
                    Array.Copy(TaskProperties, newTaskProperties, Math.Min(TaskProperties.Length, newTaskProperties.Length));
                    TaskProperties = newTaskProperties;
                }
            }
        }

        string _TaskTypeFullName;
        /// <summary><see cref="Type.FullName"/> of the <see cref="ITask"/> Type used by this ConfigTaskInfo</summary>
        public string TaskTypeFullName
        {
            get { return _TaskTypeFullName; }
            set { _TaskTypeFullName = value; }
        }

        string _TaskTypeAssemblyName;
        /// <summary><see cref="Type.AssemblyQualifiedName"/> of the <see cref="ITask"/> Type used by this ConfigTaskInfo</summary>
        public string TaskTypeAssemblyName
        {
            get { return _TaskTypeAssemblyName; }
            set { _TaskTypeAssemblyName = value; }
        }

        /// <summary>
        /// Joins both names with a comma, e.g. full name A.B and assembly name C give "A.B, C".
        /// </summary>
        string IAccess.Name { get { return TaskTypeFullName + ", " + TaskTypeAssemblyName; } }

        /// <summary>
        /// View of one parameter; every getter reads the owner's arrays at ParameterIndex, so it
        /// reflects later changes to them and needs each array to be longer than the index.
        /// </summary>
        [Serializable]
        public sealed class Parameter
        {
            int ParameterIndex;
            ConfigTaskInfo Owner;

            internal Parameter(int index, ConfigTaskInfo Owner)
            {
                this.Owner = Owner;
                ParameterIndex = index;
            }
            public String ParameterType
            {
                get { return Owner.ParameterTypes[ParameterIndex]; }
            }
            public bool ParameterNeedsWriteAccess
            {
                get { return Owner.ParameterNeedsWriteAccess[ParameterIndex]; }
            }
            public bool ParameterNeedsReadAccess
            {
                get { return Owner.ParameterNeedsReadAccess[ParameterIndex]; }
            }
            public bool ParameterNullIsAllowed
            {
                get { return Owner.ParameterNullIsAllowed[ParameterIndex]; }
            }
            public String ParameterDescriptions
            {
                get { return Owner.ParameterDescriptions[ParameterIndex]; }
            }

            /// <summary>
            /// Reads and writes go through the owner's integer ITaskConfig indexer, so they also
            /// resize the owner's properties array when ParameterCount has changed.
            /// </summary>
            public IPropertyAccess UsedProperty
            {
                get { return ((ITaskConfig)Owner)[ParameterIndex]; }
                set { ((ITaskConfig)Owner)[ParameterIndex] = value; }
            }
            public string UsedPropertyName
            {
                get
                {
                    IPropertyAccess currentProp = (IPropertyAccess)UsedProperty;
                    if (currentProp != null)
                    {
                        return currentProp.Name;
                    }
                    else
                    {
                        // An unbound parameter shows an empty name rather than null.
                        return String.Empty;
                    }
                }
            }

            /// <summary>Indicates if Parameter of Task can support a given PropertyAccess</summary>
            public bool TaskAllows(IConfigPropertyAccess configPropertyAccess, ITypeComparer Comparer)
            {
                // Access flags only restrict: a parameter needing read (or write) access rejects a
                // property lacking it, while one needing neither accepts any property.
                if ((ParameterNeedsReadAccess && configPropertyAccess.hasReadAccess != ParameterNeedsReadAccess) || (ParameterNeedsWriteAccess && configPropertyAccess.hasWriteAccess != ParameterNeedsWriteAccess))
                {
                    return false;
                }
                // The type test passes only when the comparer sets the LeftAcceptsRight bit, with
                // the parameter type on the left and the property type on the right.
                if ((Comparer.GetTypeRelationship(ParameterType, configPropertyAccess.PropertyType) & TypeRelationship.LeftAcceptsRight) == 0)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// View of one supported flow and its successor, read from the owner's flow arrays at
        /// FlowIndex.
        /// </summary>
        [Serializable]
        public sealed class Flow
        {
            int FlowIndex;
            ConfigTaskInfo Owner;

            internal Flow(int index, ConfigTaskInfo Owner)
            {
                this.Owner = Owner;
                FlowIndex = index;
            }
            public IxvoTia.OfficeKit.Business.Logic.FlowDescision SupportedFlow
            {
                get { return Owner.SupportedFlows[FlowIndex]; }
            }
            public String SupportedFlowsDescription
            {
                get { return Owner.SupportedFlowsDescription[FlowIndex]; }
            }

            public ITask FlowTarget
            {
                // The successor is looked up by this flow's decision value; a null result stays
                // null through the cast.
                get { return (ITask)((ITaskConfig)Owner)[SupportedFlow]; }
                // Assigning null unlinks this flow in the owner.
                set { ((ITaskConfig)Owner)[SupportedFlow] = value; }
            }
            public string FlowTargetName
            {
                get
                {
                    ITask currentTask = FlowTarget;
                    if (currentTask != null)
                    {
                        return currentTask.TaskName;
                    }
                    else
                    {
                        // A flow without a successor is shown as leaving the task list.
                        return "<EXIT TASKLIST>";
                    }
                }
            }
        }

        /// <summary>
        /// Each read clears and refills the same cached list with new Parameter views, so a list
        /// obtained earlier changes too; with ParameterCount 0 it comes back empty.
        /// </summary>
        public List<Parameter> Parameters
        {
            get
            {
                if (_Parameters == null)
                {
                    _Parameters = new List<Parameter>();
                }
                else
                {
                    _Parameters.Clear();
                }
                for (int i = 0; i < ParameterCount; i++)
                {
                    _Parameters.Add(new Parameter(i, this));
                }
                return _Parameters;
            }
        }

        List<Parameter> _Parameters;

        public List<Flow> Flows
        {
            get
            {
                if (_Flows == null)
                {
                    _Flows = new List<Flow>();
                }
                else
                {
                    _Flows.Clear();
                }
                // The count comes from SupportedFlows, which must be non-null here; like
                // Parameters, the cached list is refilled on every read.
                for (int i = 0; i < SupportedFlows.Length; i++)
                {
                    _Flows.Add(new Flow(i, this));
                }
                return _Flows;
            }
        }

        List<Flow> _Flows;

        /// <summary>
        /// View of one triggering event rule over the owner's parallel event arrays at EventIndex.
        /// </summary>
        [Serializable]
        public sealed class TriggerEvent
        {
            int EventIndex;
            ConfigTaskInfo Owner;
            internal TriggerEvent(int index, ConfigTaskInfo Owner)
            {
                this.Owner = Owner;
                EventIndex = index;
            }
            public String TriggeringEventArgType
            {
                get { return Owner.TriggeringEventArgType[EventIndex]; }
            }
            public String TriggeringEventSenderType
            {
                get { return Owner.TriggeringEventSenderType[EventIndex]; }
            }
            public String TriggeringEventParentType
            {
                get { return Owner.TriggeringEventParentType[EventIndex]; }
            }
            public EventAccessCategory TriggeringEventCategory
            {
                get { return Owner.TriggeringEventCategory[EventIndex]; }
            }
            public String EventInteractionDescription
            {
                get { return Owner.EventInteractionDescription[EventIndex]; }
            }
            public bool TaskAllows(IConfigEventAccess EventAccess, ITypeComparer Comparer)
            {
                // The category matches when the rule accepts All, equals the event's category, or
                // is Cancel while the event is ValidateValueCancel; every other combination
                // rejects.
                if (TriggeringEventCategory == EventAccessCategory.All || TriggeringEventCategory == EventAccess.EventCategory || (TriggeringEventCategory == EventAccessCategory.Cancel && EventAccess.EventCategory == EventAccessCategory.ValidateValueCancel))
                {
                    // An empty type string means no restriction, so each type check runs only when
                    // its string is set; each uses the rule's type on the left.
                    if (!String.IsNullOrEmpty(TriggeringEventArgType) && (Comparer.GetTypeRelationship(TriggeringEventArgType, EventAccess.EventArgsType) & TypeRelationship.LeftAcceptsRight) == 0)
                    {
                        return false;
                    }
                    if (!String.IsNullOrEmpty(TriggeringEventSenderType) && (Comparer.GetTypeRelationship(TriggeringEventSenderType, EventAccess.sender) & TypeRelationship.LeftAcceptsRight) == 0)
                    {
                        return false;
                    }
                    if (!String.IsNullOrEmpty(TriggeringEventParentType))
                    {
                        // A parent type rule cannot be met by an event that has no parent
                        // property.
                        if (EventAccess.ParentPropertyAccess == null)
                        {
                            return false;
                        }
                        // The parent is cast to ConfigPropertyAccess to read its PropertyType, so
                        // the event's parent must be of that class here.
                        if ((Comparer.GetTypeRelationship(TriggeringEventParentType, ((ConfigPropertyAccess)EventAccess.ParentPropertyAccess).PropertyType) & TypeRelationship.LeftAcceptsRight) == 0)
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    return false;
                }
                return true;
            }
        }

        public List<TriggerEvent> TriggerEventRules
        {
            get
            {
                // Unlike Parameters and Flows, a new list is built on each read; its length
                // follows TriggeringEventArgType rather than EventInteractionDescription.
                List<TriggerEvent> Result = new List<TriggerEvent>();
                for (int i = 0; i < TriggeringEventArgType.Length; i++)
                {
                    Result.Add(new TriggerEvent(i, this));
                }
                return Result;
            }
        }

        public ConfigTaskInfo Copy()
        {
            // Takes the ConfigTaskInfo branch of the internal constructor: type arrays are new,
            // description and flag arrays are shared, FlowTargets starts empty, and
            // TaskProperties, InitState and Owner are not carried over.
            return new ConfigTaskInfo(this, TaskTypeAssemblyName, TaskTypeFullName);
        }

        #region Overrides

        public override bool Equals(object obj)
        {
            ConfigTaskInfo cti = obj as ConfigTaskInfo;
            if (cti == null)
            {
                return false;
            }
            else
            {
                // Two instances are equal when the type full name, type assembly name and task
                // name all match; flow links, parameter bindings and the other arrays are ignored.
                return TaskTypeFullName.Equals(cti.TaskTypeFullName) && TaskTypeAssemblyName.Equals(cti.TaskTypeAssemblyName) && TaskName.Equals(cti.TaskName);
            }
        }

        public override int GetHashCode()
        {
            // XORs the hashes of the same three strings that Equals compares, so equal instances
            // hash alike.
            return TaskTypeAssemblyName.GetHashCode() ^ TaskTypeFullName.GetHashCode() ^ TaskName.GetHashCode();
        }

        #endregion Overrides
    }
}
