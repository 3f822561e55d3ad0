/*
 * Supplies the base for tasks that describe themselves through class attributes: their parameters,
 * their trigger events and the flows they support. The base reads these attributes lazily into
 * cached arrays. At run time a task holds one successor per FlowDescision value and one property
 * per parameter position, and the task list fills both through the indexers. The default Invoke
 * returns Continue. GetTaskInstance creates a task from its type name, and CleanInfoCaches clears
 * the cached attribute arrays so that the next read rebuilds them.
 */
namespace IxvoTia.OfficeKit.Business.Logic
{
    using System;
    using System.ComponentModel;
    using IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects;

    /// <summary>
    /// Instances come from Activator.CreateInstance while this constructor is protected, so each
    /// concrete task needs a public parameterless constructor.
    /// </summary>
    public class Task : TaskBase
    {
        #region Fields
        // --- Fields ---
        private IRunningTask[] FlowDirections;
        /// <summary>
        /// One slot per parameter position, sized once in the constructor from ParameterCount.
        /// </summary>
        private IPropertyAccess[] Parameters;
        private Type[] _ParameterTypes;
        private bool[] _ParameterNWA;
        private bool[] _ParameterNRA;
        private bool[] _ParameterNIA;
        private string[] _ParameterDescr;
        private Type[] _TriggeringEventArgTypes;
        private Type[] _TriggeringEventSenderType;
        private Type[] _TriggeringEventParentType;
        private EventAccessCategory[] _TriggeringEventCategory;
        private string[] _EventInteractionDescription;
        private FlowDescision[] _SupportedFlows;

        private string[] _SupportedFlowsDescription;
        #endregion
        // --- Constructors ---
        protected Task()
        {
            // The enum's integer value indexes this array, which has as many slots as the enum has
            // members; with values 0 to n-1, each member gets its own slot, and every slot starts
            // without a successor.
            FlowDirections = new IRunningTask[Enum.GetValues(typeof(FlowDescision)).Length];
            Parameters = new IPropertyAccess[this.ParameterCount];
        }
        #region TaskBase Implementation
        public override IRunningTask this[FlowDescision Flow] 
        {
            get
            {
                return FlowDirections[(int)Flow];
            }
            set
            {
                FlowDirections[(int)Flow] = value;
            }
        }
        public override IPropertyAccess this[int ParameterIndex] 
        {
            get
            {
                // Positions past the end are ignored: reading gives null and writing does nothing,
                // so the task list may pass more parameters than the task declares.
                if (ParameterIndex >= Parameters.Length)
                {
                    return null;
                }
                return Parameters[ParameterIndex];
            }
            set
            {
                if (ParameterIndex >= Parameters.Length)
                {
                    return;
                }
                Parameters[ParameterIndex] = value;
            }
        }

        #region Task Description properties
        #region Caching der Task Beschreibungsattribute
        /// <summary>
        /// Reads only the TaskParameterAttribute entries declared on the concrete type and places
        /// each one by its own index, not by its position in the returned array. The arrays have
        /// one slot per attribute, so the indices must cover 0 to count-1. For example, two
        /// attributes with indices 0 and 1 fill both slots, while an index of 2 among two
        /// attributes is out of range and throws.
        /// </summary>
        private void getParameterInfo()
        {
            Type MyType = this.GetType();
            object[] attr = MyType.GetCustomAttributes(typeof(TaskParameterAttribute), false);
            int cnt = attr.Length;
            _ParameterTypes = new Type[cnt];
            _ParameterDescr = new string[cnt];
            _ParameterNIA = new bool[cnt];
            _ParameterNRA = new bool[cnt];
            _ParameterNWA = new bool[cnt];
            for (int i = 0; i < cnt; i++)
            {
                TaskParameterAttribute TPA = attr[i] as TaskParameterAttribute;
                int index = TPA.index;
                _ParameterTypes[index] = TPA.ParameterType;
                _ParameterDescr[index] = TPA.Description;
                // The flags map as nullable to _ParameterNIA, readable to _ParameterNRA and
                // writable to _ParameterNWA.
                _ParameterNIA[index] = TPA.nullable;
                _ParameterNRA[index] = TPA.readable;
                _ParameterNWA[index] = TPA.writable;
            }
        }
        public override Type[] ParameterTypes 
        {
            get
            {
                // Each of the five parameter getters checks only its own array, but one
                // getParameterInfo call fills all five, so the first access to any of them loads
                // the rest.
                if (_ParameterTypes == null)
                {
                    getParameterInfo();
                }
                return _ParameterTypes;
            }
        }
        public override bool[] ParameterNeedsWriteAccess 
        {
            get
            {
                if (_ParameterNWA == null)
                {
                    getParameterInfo();
                }
                return _ParameterNWA;
            }
        }
        public override bool[] ParameterNeedsReadAccess
        {
            get
            {
                if (_ParameterNRA == null)
                {
                    getParameterInfo();
                }
                return _ParameterNRA;
            }
        }
        public override bool[] ParameterNullIsAllowed 
        {
            get
            {
                if (_ParameterNIA == null)
                {
                    getParameterInfo();
                }
                return _ParameterNIA;
            }
        }

        public override string[] ParameterDescriptions
        {
            get
            {
                if (_ParameterDescr == null)
                {
                    getParameterInfo();
                }
                return _ParameterDescr;
            }
        }

        /// <summary>
        /// Event attributes carry no index: entry i of each of the five arrays comes from the same
        /// attribute, so the arrays belong together by position.
        /// </summary>
        private void getEventInfo()
        {
            Type MyType = this.GetType();
            object[] attr = MyType.GetCustomAttributes(typeof(TaskEventAttribute), false);
            int cnt = attr.Length;
            _TriggeringEventArgTypes = new Type[cnt];
            _TriggeringEventCategory = new EventAccessCategory[cnt];
            _TriggeringEventParentType = new Type[cnt];
            _TriggeringEventSenderType = new Type[cnt];
            _EventInteractionDescription = new string[cnt];
            for (int i = 0; i < cnt; i++)
            {
                TaskEventAttribute TEA = attr[i] as TaskEventAttribute;
                _TriggeringEventArgTypes[i] = TEA.EventArgsType;
                _TriggeringEventCategory[i] = TEA.EventCategory;
                _TriggeringEventParentType[i] = TEA.ParentPropertyType;
                _TriggeringEventSenderType[i] = TEA.SenderType;
                _EventInteractionDescription[i] = TEA.EventHandlingDescription;
            }
        }
        public override Type[] TriggeringEventArgType
        {
            get
            {
                // As with parameters, whichever event getter is read first fills all five event
                // arrays.
                if (_TriggeringEventArgTypes == null)
                {
                    getEventInfo();
                }
                return _TriggeringEventArgTypes;
            }
        }
        public override Type[] TriggeringEventSenderType 
        {
            get
            {
                if (_TriggeringEventSenderType == null)
                {
                    getEventInfo();
                }
                return _TriggeringEventSenderType;
            }
        }
        public override Type[] TriggeringEventParentType
        {
            get
            {
                if (_TriggeringEventParentType == null)
                {
                    getEventInfo();
                }
                return _TriggeringEventParentType;
            }
        }
        public override EventAccessCategory[] TriggeringEventCategory 
        {
            get
            {
                if (_TriggeringEventCategory == null)
                {
                    getEventInfo();
                }
                return _TriggeringEventCategory;
            }
        }
        public override string[] EventInteractionDescription 
        {
            get
            {
                if (_EventInteractionDescription == null)
                {
                    getEventInfo();
                }
                return _EventInteractionDescription;
            }
        }
        /// <summary>
        /// Pairs each supported flow with its usage description by position i.
        /// </summary>
        private void getFlowDescisionInfo()
        {
            Type MyType = this.GetType();
            object[] attr = MyType.GetCustomAttributes(typeof(TaskFlowDescisionAttribute), false);
            int cnt = attr.Length;
            _SupportedFlows = new FlowDescision[cnt];
            _SupportedFlowsDescription = new string[cnt];
            for (int i = 0; i < cnt; i++)
            {
                TaskFlowDescisionAttribute TFA = attr[i] as TaskFlowDescisionAttribute;
                _SupportedFlows[i] = TFA.SupportedFlow;
                _SupportedFlowsDescription[i] = TFA.FlowUsageDescription;
            }
        }
        public override FlowDescision[] SupportedFlows 
        {
            get
            {
                if (_SupportedFlows == null)
                {
                    getFlowDescisionInfo();
                }
                return _SupportedFlows;
            }
        }
        public override string[] SupportedFlowsDescription 
        {
            get
            {
                if (_SupportedFlowsDescription == null)
                {
                    getFlowDescisionInfo();
                }
                return _SupportedFlowsDescription;
            }
        }
        #endregion
        /// <summary>
        /// Unlike the other description properties, this one is not cached: TypeDescriptor is
        /// queried on every read, and a task without TaskDescriptionAttribute yields an empty
        /// string. The cast succeeds because TaskDescriptionAttribute derives from
        /// DescriptionAttribute.
        /// </summary>
        public override string TaskDescription
        {
            get
            {
                DescriptionAttribute attr = TypeDescriptor.GetAttributes(this)[typeof(TaskDescriptionAttribute)] as DescriptionAttribute;
                if (attr == null)
                {
                    return string.Empty;
                }
                else
                {
                    return attr.Description;
                }
            }
        }
        #endregion
        #endregion

        #region Task interface implementation
        /// <summary>
        /// A task that does not override this hands control to its Continue successor, or ends the
        /// run when none is set.
        /// </summary>
        public override FlowDescision Invoke(IEventAccess EventArgs)
        {
            // just default behaviour of a task...
            return FlowDescision.Continue;
        }
        #endregion
        /// <summary>
        /// gets the Task Instance
        /// </summary>
        /// <param name="Task_AssemblyQualifiedName">Type of the task to build an instance of</param>
        internal static ITask GetTaskInstance(string Task_AssemblyQualifiedName)
        {
            // Type.GetType needs an assembly-qualified name unless the type is in the calling
            // assembly or the core library. An unresolved name throws here, while a type that is
            // not an ITask yields null.
            Type t = Type.GetType(Task_AssemblyQualifiedName);
            if (t == null)
            {
                throw new Exception(string.Format("Task {0} cannot be found!", Task_AssemblyQualifiedName));
            }
            return Activator.CreateInstance(t) as ITask;
        }

        /// <summary>
        /// Only the description caches are reset; parameter bindings and flow successors stay. The
        /// next read of any description property rebuilds its whole group from the attributes.
        /// </summary>
        public void CleanInfoCaches()
        {
            _ParameterDescr = null;
            _ParameterNIA =  null;
            _ParameterNRA = null;
            _ParameterNWA =  null;
            _ParameterTypes = null;      
            _EventInteractionDescription =  null;
            _TriggeringEventArgTypes     =  null;
            _TriggeringEventCategory     =  null;
            _TriggeringEventParentType   =  null;
            _TriggeringEventSenderType   = null;
            _SupportedFlowsDescription  =  null;
            _SupportedFlows =  null;

        }
    }
    /// <summary>
    /// Repeatable, one per parameter; Inherited is false and getParameterInfo also asks without
    /// inheritance, so a derived task sees only the parameters declared on its own class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
    public sealed class TaskParameterAttribute : Attribute
    {
        private Type _ParameterType;
        private Boolean _writable;
        private Boolean _readable;
        private Boolean _nullable;
        private String _Description;
        /// <summary>
        /// Slot in the parameter description arrays, counted from 0.
        /// </summary>
        internal int index;

        // --- Constructor ---
        public TaskParameterAttribute(int index, Type ParameterType, Boolean writable, Boolean readable, Boolean nullable, String Description)
        {
            this.nullable = nullable;
            this.writable = writable;
            this.readable = readable;
            this.ParameterType = ParameterType;
            this.Description = Description;
            this.index = index;
        }
        #region Accessors
        public Type ParameterType
        {
            get
            {
                return _ParameterType;
            }
            private set
            {
                _ParameterType = value;
            }
        }
        public Boolean writable
        {
            get
            {
                return _writable;
            }
            private set
            {
                _writable = value;
            }
        }
        public Boolean readable
        {
            get
            {
                return _readable;
            }
            private set
            {
                _readable = value;
            }
        }
        public Boolean nullable
        {
            get
            {
                return _nullable;
            }
            private set
            {
                _nullable = value;
            }
        }
        public String Description
        {
            get
            {
                return _Description;
            }
            private set
            {
                _Description = value;
            }
        }
        #endregion
    }
    /// <summary>
    /// One per event the task reacts to; getEventInfo reads these in the order they are retrieved,
    /// with no index of their own.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
    public sealed class TaskEventAttribute : Attribute
    {
        private Type _EventArgsType;
        private Type _SenderType;
        private Type _ParentPropertyType;
        private EventAccessCategory _EventCategory;
        private string _EventHandlingDescription;

        // --- Constructor ---
        public TaskEventAttribute(Type EventArgsType, Type SenderType, Type ParentPropertyType, EventAccessCategory EventCategory, string EventHandlingDescription)
        {
            this.EventArgsType = EventArgsType;
            this.SenderType = SenderType;
            this.ParentPropertyType = ParentPropertyType;
            this.EventCategory = EventCategory;
            this.EventHandlingDescription = EventHandlingDescription;
        }
        #region Accessors
        public Type EventArgsType
        {
            get
            {
                return _EventArgsType;
            }
            private set
            {
                _EventArgsType = value;
            }
        }
        public Type SenderType
        {
            get
            {
                return _SenderType;
            }
            private set
            {
                _SenderType = value;
            }
        }
        public Type ParentPropertyType
        {
            get
            {
                return _ParentPropertyType;
            }
            private set
            {
                _ParentPropertyType = value;
            }
        }
        public EventAccessCategory EventCategory
        {
            get
            {
                return _EventCategory;
            }
            private set
            {
                _EventCategory = value;
            }
        }
        public String EventHandlingDescription
        {
            get
            {
                return _EventHandlingDescription;
            }
            private set
            {
                _EventHandlingDescription = value;
            }
        }
        #endregion
    }
    /// <summary>
    /// One per flow the task can return; getFlowDescisionInfo lists them in the order they are
    /// retrieved.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
    public sealed class TaskFlowDescisionAttribute : Attribute
    {
        private FlowDescision _SupportedFlow;
        private string _FlowUsageDescription;

        // --- Constructor ---
        public TaskFlowDescisionAttribute(FlowDescision SupportedFlow, string FlowUsageDescription)
        {
            this.SupportedFlow = SupportedFlow;
            this.FlowUsageDescription = FlowUsageDescription;
        }
        #region Accessors
        public FlowDescision SupportedFlow
        {
            get
            {
                return _SupportedFlow;
            }
            private set
            {
                _SupportedFlow = value;
            }
        }
        public string FlowUsageDescription                         
        {
            get
            {
                return _FlowUsageDescription;
            }
            private set
            {
                _FlowUsageDescription = value;
            }
        }
        #endregion
    }
    /// <summary>
    /// At most one per task class; Task.TaskDescription finds it through TypeDescriptor and reads
    /// the Description held by the base attribute.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public sealed class TaskDescriptionAttribute : DescriptionAttribute
    {
        // --- Constructor ---
        public TaskDescriptionAttribute(string TaskDescription) : base (TaskDescription)
        {
        }
    }

    /// <summary>
    /// Applies to properties, unlike the task attributes above, which apply to classes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class IsTaskInitStateAttribute : Attribute
    {
        // --- Constructor ---
        public IsTaskInitStateAttribute()
        {
        }
        /// <summary>
        /// Created once with the type, so every use of Yes refers to the same instance.
        /// </summary>
        public static IsTaskInitStateAttribute Yes = new IsTaskInitStateAttribute();
    }
}
