/*
 * Runs a task list: a chain of task objects that starts when any registered event fires, with each
 * task choosing the next one by the flow decision it returns. A subclass builds the list in steps.
 * Init sizes the event, property-and-variable and task lists with empty slots. The Init* helpers
 * fill those slots by index from the source collections, ConnectTask wires successors between
 * tasks, and PostInitCleanup drops the sources. RegisterTriggerEvents then subscribes Invoke, or
 * DebugInvoke in debug mode, to every event in Events; the Factory and ConfigurationMode pair is
 * static and shared by all task lists.
 */
namespace IxvoTia.OfficeKit.Business.Logic
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Security.Permissions;
    using System.Text;
    using System.Threading;
    using IxvoTia.OfficeKit.Memento;
    using IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects;
    using IxvoTia.OfficeKit.Business.Configuration;

    /// <summary>
    /// The protected BLSync lock is passed to each property and task variable at the moment it is
    /// created, so a subclass assigns BLSync before calling InitPropertyAccess or
    /// InitTaskVariables.
    /// </summary>
    public class DynTaskListBase
    {
        // --- Fields ---
        // --- Protected or Internal fields ---
        protected ReaderWriterLock BLSync;
        /// <summary>
        /// One slot per registered trigger event; RegisterTriggerEvents subscribes to each, and
        /// this list is also the lock object for subscription changes.
        /// </summary>
        protected List<IEventAccess> Events;
        /// <summary>
        /// One index space shared by registered properties and task variables; InitTask maps
        /// parameter numbers to positions in this list.
        /// </summary>
        protected List<IPropertyAccess> PropertiesAndVars;
        /// <summary>
        /// Tasks[0] is where every run starts; the other tasks are reached only through the
        /// successors that ConnectTask sets.
        /// </summary>
        protected List<ITask> Tasks;
        /// <summary>
        /// Source collections, indexed by SourceIndex and then searched by name; kept only until
        /// PostInitCleanup.
        /// </summary>
        protected List<IEventAccessCollection> allEvents;
        protected List<IPropertyAccessCollection> allProperties;
        // --- Private fields ---
        private bool HasRegisteredEvents = false;
        /// <summary>
        /// Static, so one switch governs every task list in debug mode: true steps each task
        /// through its own DebugInvoke, false runs the plain Invoke chain.
        /// </summary>
        private static bool _DebugStepThruTasks = true;
        private bool _DebugMode = false;
        private string _Name = null;
        /// <summary>
        /// Set by SuspendTriggerEvents; while it is true, Invoke and DebugInvoke return Exit at
        /// once without running a task, and the handlers stay subscribed.
        /// </summary>
        private bool TriggerEventsSuspended = false;
        private static bool _ConfigurationMode = false;
        /// <summary>
        /// Cached factory, built lazily by the Factory getter and discarded when ConfigurationMode
        /// changes.
        /// </summary>
        private static ITaskListFactory _Factory = null;

        // --- Constructor ---
        protected internal DynTaskListBase()
        {
        }

        protected DynTaskListBase(List<IEventAccessCollection> allEvents, int NumOfRegEvents, List<IPropertyAccessCollection> allProperties, int NumOfRegProperties, int NumOfTasks, int NumOfVariables)
        {
            // Creates the empty slots here; the Init* helpers write by index, so slots must already
            // exist before those calls.
            Init(allEvents, NumOfRegEvents, allProperties, NumOfRegProperties, NumOfTasks, NumOfVariables);
        }

        // --- Public properties ---
        public static bool DebugStepThruTasks
        {
            get
            {
                return _DebugStepThruTasks;
            }
            set
            {
                _DebugStepThruTasks = value;
            }
        }
        public bool DebugMode
        {
            set
            {
                // The handler is fixed when it is subscribed, so a mode change must swap
                // subscriptions: unregister (which removes both handler kinds), flip the flag,
                // then let RegisterTriggerEvents pick the handler for the new mode. The lock is
                // reentrant, so the nested locks on Events inside those calls do not block.
                lock (Events)
                {
                    if (_DebugMode != value)
                    {
                        UnregisterTriggerEvents();
                        _DebugMode = value;
                        RegisterTriggerEvents();
                    }
                }
            }
            get
            {
                return _DebugMode;
            }
        }
        public string Name
        {
            set
            {
                _Name = value;
            }
            get
            {
                // A null or empty name falls back to the runtime type's full name, so each
                // subclass gets a distinct default.
                if (string.IsNullOrEmpty(_Name))
                {
                    return this.GetType().FullName;
                }
                else
                {
                    return _Name;
                }
            }
        }
        public static DynTaskListBase.ITaskListFactory Factory
        {
            get
            {
                // The factory kind is chosen from ConfigurationMode on first access; a later mode
                // change takes effect only because the setter clears this cache.
                if (_Factory == null)
                {
                    _Factory = _ConfigurationMode ? (ITaskListFactory)new TaskListConfigurationFactory() : new TaskListFactory();
                }
                return _Factory;
            }
        }
        public static bool ConfigurationMode
        {
            get
            {
                return _ConfigurationMode;
            }
            set
            {
                // Only a real change discards the cached factory; setting the same value keeps the
                // existing instance.
                if (value != _ConfigurationMode)
                {
                    _Factory = null;
                    _ConfigurationMode = value;
                }
            }
        }
        // --- Protected or Internal methods ---
        internal void SuspendTriggerEvents()
        {
            this.TriggerEventsSuspended = true;
        }
        internal void ResumeTriggerEvents()
        {
            this.TriggerEventsSuspended = false;
        }
        /// <summary>
        /// Sizes all lists and keeps the source collections but looks nothing up. PropertiesAndVars
        /// gets NumOfRegProperties + NumOfVariables slots, e.g. 3 properties and 2 variables give
        /// indices 0 to 4, shared by InitPropertyAccess and InitTaskVariables.
        /// </summary>
        protected internal void Init(List<IEventAccessCollection> allEvents, int NumOfRegEvents, List<IPropertyAccessCollection> allProperties, int NumOfRegProperties, int NumOfTasks, int NumOfVariables)
        {
            this.allEvents = allEvents;
            // Each list is filled with null slots, so the indexer assignments in InitEventAccess and
            // the other Init* helpers have an existing entry to replace.
            this.Events = new List<IEventAccess>(new IEventAccess[NumOfRegEvents]);
            this.allProperties = allProperties;
            this.PropertiesAndVars = new List<IPropertyAccess>(new IPropertyAccess[NumOfRegProperties + NumOfVariables]);
            this.Tasks = new List<ITask>(new ITask[NumOfTasks]);
        }
        /// <summary>
        /// InitEventAccess and InitPropertyAccess read allEvents and allProperties, so this must
        /// run only after every one of those calls.
        /// </summary>
        protected void PostInitCleanup()
        {
            allEvents = null;
            allProperties = null;
        }
        protected void InitEventAccess(int index, int SourceIndex, string name)
        {
            // SourceIndex picks a collection, then the name picks the event in it; the result
            // replaces the empty slot at index.
            IEventAccess Event = allEvents[SourceIndex][name];
            Events[index] = Event;
        }
        protected void InitPropertyAccess(int index, int SourceIndex, string name)
        {
            IPropertyAccess Property = allProperties[SourceIndex][name];
            // The property is bound to whatever BLSync holds at this call, so the lock has to be
            // assigned before property initialisation.
            Property.SetBusinessLogicSync(BLSync);
            PropertiesAndVars[index] = Property;
        }
        protected virtual void InitTaskVariables(int index, string name, string TypeFullName, byte[] InitValueInfo)
        {
            // Type.GetType returns null for a name it cannot resolve, and that null is passed on
            // as the variable type.
            Type type = Type.GetType(TypeFullName);
            InitTaskVariables(index, name, type, InitValueInfo);
        }
        protected void InitTaskVariables(int index, string name, Type VariableType, byte[] InitValueInfo)
        {
            TaskVariable TaskVariable = new TaskVariable(name, VariableType, this.BLSync);
            // Without initial value data the variable's Value stays null; otherwise the memento
            // rebuilt from the bytes sets it. SetState leaves Value unchanged when the memento is
            // not a TypeInitContainer.
            if (InitValueInfo != null)
            {
                TaskVariable.SetState(IxvoTia.OfficeKit.Memento.Memento.Deserializer.FromBuffer(InitValueInfo));
            }
            PropertiesAndVars[index] = TaskVariable;
        }
        protected void InitTask(int index, string TaskFullName, int[] Parameters)
        {
            ITask TaskObj = Task.GetTaskInstance(TaskFullName);
            InitTask(index, TaskObj, Parameters);
        }
        protected void InitTask(int index, Type TaskType, int[] Parameters)
        {
            // Activator.CreateInstance needs a public parameterless constructor; a type that is
            // not an ITask yields null through the as cast.
            ITask TaskObj = Activator.CreateInstance(TaskType) as ITask;
            InitTask(index, TaskObj, Parameters);
        }
        protected void InitTask(int index, ITask newTask, int[] Parameters)
        {
            // Each task parameter position i is filled from Parameters[i], and the task must
            // implement ITaskConfig, whose indexer takes the property by position.
            int NumOfParameters = Parameters.Length;
            int PropCount = PropertiesAndVars.Count;

            for (int i = 0; i < NumOfParameters; i++)
            {
                int PropIndex = Parameters[i];
                // Negative numbers count back from the end of PropertiesAndVars: with 5 entries,
                // -1 maps to 4 and -5 to 0, while -6 stays negative and leaves that parameter
                // null. Non-negative numbers are used as given and must be below the count.
                if (PropIndex<0) PropIndex += PropCount;
                if (PropIndex < 0)
                {
                    ((ITaskConfig)newTask)[i] = null;
                }
                else
                {
                    IPropertyAccess Property = PropertiesAndVars[PropIndex];
                    ((ITaskConfig)newTask)[i] = Property;
                }
            }
            // ConnectTask reads Tasks by index, so every task it links must be placed here before
            // it runs.
            Tasks[index] = newTask;
        }
        /// <summary>
        /// Flow and TaskIndexForFlow are parallel arrays. For example, Flow {Continue, Exit} with
        /// TaskIndexForFlow {3, 0} sends Continue to task 3 and Exit back to task 0. A flow left
        /// unset has no successor and ends a run there.
        /// </summary>
        protected void ConnectTask(int index, FlowDescision[] Flow, int[] TaskIndexForFlow)
        {
            ITaskConfig Task = Tasks[index];
            for (int i = 0; i < Flow.Length; i++)
            {
                Task[Flow[i]] = Tasks[TaskIndexForFlow[i]];
            }
        }
        protected void RegisterTriggerEvents()
        {
            TaskTriggeringEventHandler handler;
            // The handler comes from DebugMode before the lock is taken; UnregisterTriggerEvents
            // removes both kinds, so either choice can be undone later.
            if (DebugMode)
            {
                handler = DebugInvoke;
            }
            else
            {
                handler = Invoke;
            }
            lock (Events)
            {
                CheckTriggerEvents();

                // Subscribing again without removing first would attach each handler twice and run
                // the chain twice per event.
                if (HasRegisteredEvents)
                {
                    UnregisterTriggerEvents();
                }
                foreach (IEventAccess TriggeringEvent in Events)
                {
                    TriggeringEvent.Trigger += handler;
                }
                // An empty Events list counts as not registered, since nothing was subscribed.
                HasRegisteredEvents = Events.Count > 0;
            }
        }
        private void CheckTriggerEvents()
        {
        }
        protected void UnregisterTriggerEvents(bool throwOnError = true)
        {
            lock (Events)
            {
                Action<Action> execute;
                // With throwOnError false, each removal runs in its own try, so one failing event
                // does not stop removal from the rest, and the flag is still cleared.
                if (throwOnError)
                {
                    execute = a => a();
                }
                else
                {
                    execute = a => { try { a(); } catch { } };
                }
                foreach (IEventAccess TriggeringEvent in Events)
                {
                    // Both handler kinds are removed from each event, so this works no matter
                    // which mode did the registering.
                    execute(() => TriggeringEvent.Trigger -= new TaskTriggeringEventHandler(this.Invoke));
                    execute(() => TriggeringEvent.Trigger -= new TaskTriggeringEventHandler(this.DebugInvoke));
                }
                HasRegisteredEvents = false;
            }
        }
        [PermissionSet(SecurityAction.Assert, Name = "FullTrust")]
        protected FlowDescision DebugInvoke(IEventAccess Event)
        {
            // When trigger events are suspended, Exit is returned at once, and neither
            // DebugNotifyBefore nor DebugNotifyAfter is called.
            FlowDescision flow = FlowDescision.Exit;

            if (TriggerEventsSuspended) return flow;
            DebugNotifyBefore(Event);
            // In both branches the flow handed to DebugNotifyAfter is the last flow returned by
            // the chain.
            if (_DebugStepThruTasks)
            {
                IRunningTask Task = Tasks[0];
                while (Task != null)
                {
                    flow = Task.DebugInvoke(Event);
                    Task = Task[flow];
                }
            }
            else
            {
                flow = Invoke(Event);
            }

            DebugNotifyAfter(flow);
            return flow;
        }
        private void DebugNotifyAfter(FlowDescision Flow)
        {
        }
        private void DebugNotifyBefore(IEventAccess Event)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("Call TaskList: ");
            sb.Append(Name);
            sb.Append('(');
            sb.Append(Event.Name);
            sb.Append(')');

        }
        [PermissionSet(SecurityAction.Assert, Name = "FullTrust")]
        protected FlowDescision Invoke(IEventAccess Event)
        {
            FlowDescision flow = FlowDescision.Exit;

            if (TriggerEventsSuspended) return flow;
            // Starts at the first task and follows the successor for each returned flow until a
            // task has none for that flow. Example: task 0 returns Continue and its Continue
            // successor is task 2; task 2 returns Exit with no Exit successor, so the loop ends
            // and Exit is returned. A chain that loops back keeps running until some task returns
            // a flow without a successor.
            IRunningTask Task = Tasks[0];
            while (Task != null)
            {
                flow = Task.Invoke(Event);
                Task = Task[flow];
            }
            return flow;
        }

        // --- internal nested ---
        protected class TaskVariable : IMementoOwner, IPropertyAccess, IPropertyAccessGetSetValue
        {
            // --- Fields ---
            private ReaderWriterLock BLSync;
            private string _Name;
            /// <summary>
            /// Single storage for the value; the public Value and every explicit interface Value
            /// accessor read and write this one field.
            /// </summary>
            private object _Value;
            private Type _PropertyType;

            // --- Constructor ---
            public TaskVariable(string name, Type VariableType, ReaderWriterLock BLSync)
            {
                this.BLSync = BLSync;
                PropertyType = VariableType;
                Name = name;
            }
            /// <summary>
            /// The finalizer calls Dispose(false), which clears nothing; only an explicit Dispose
            /// resets the fields.
            /// </summary>
            ~TaskVariable()
            {
                Dispose(false);
            }

            // --- Public Properties ---
            public Type PropertyType
            {
                get
                {
                    return _PropertyType;
                }
                private set
                {
                    _PropertyType = value;
                }
            }
            public bool hasReadAccess
            {
                get
                {
                    return true;
                }
            }
            public bool hasWriteAccess
            {
                get
                {
                    return true;
                }
            }
            public string Name
            {
                get
                {
                    return _Name;
                }
                protected set
                {
                    _Name = value;
                }
            }
            public object Value
            {
                get
                {
                    return _Value;
                }
                set
                {
                    _Value = value;
                }
            }

            #region IPropertyAccess Members
            object IPropertyAccessGetValue.Value { get { return _Value; } }
            object IPropertyAccessSetValue.Value { set { _Value = value; } }
            void IPropertyAccess.SetBusinessLogicSync(ReaderWriterLock readerWriterLock)
            {
                BLSync = readerWriterLock;
            }
            #endregion

            #region IMementoOwner Members
            /// <summary>
            /// Packs the current value together with the variable's type; SetState restores only
            /// the value, so the type fixed at construction stays.
            /// </summary>
            public virtual IMemento GetState()
            {
                return new TypeInitContainer(this.Value, this.PropertyType);
            }

            public virtual bool SetState(IMemento State)
            {
                TypeInitContainer Container = State as TypeInitContainer;
                // Any other memento type is rejected with false, and the value stays as it was.
                if (Container == null) return false;
                Value = Container.InitValue;
                return true;
            }

            public void SerializeState(string Path)
            {
                throw new Exception("The method or operation is not implemented.");
            }

            public bool DeserializeState(string Path)
            {
                throw new Exception("The method or operation is not implemented.");
            }

            #endregion

            #region IPropertyAccessGetSetValue Members

            object IPropertyAccessGetSetValue.Value
            {
                get
                {
                    return _Value;
                }
                set
                {
                    _Value = value;
                }
            }

            #endregion
            #region IDisposable-Implementierung

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
            protected void Dispose(bool disposing)
            {
                if (disposing)
                {
                    _Name = null;
                    _PropertyType = null;
                    _Value = null;
                }
            }
            #endregion
        }

        /// <summary>
        /// a base Factory class for both task lists (compiled and by configuration)
        /// </summary>
        protected abstract class TaskListFactoryBase : ITaskListFactory
        {
            protected TaskListFactoryBase()
            { }
            public abstract Type GetTaskListType(string Name);
            /// <summary>
            /// The subclass resolves the name to a type; that type is then created through its
            /// public parameterless constructor.
            /// </summary>
            public DynTaskListBase GetTaskListInstance(string Name)
            {
                return GetTaskListInstance(GetTaskListType(Name));
            }

            public DynTaskListBase GetTaskListInstance(Type TaskListType)
            {
                // A name that resolves to null yields a null instance instead of an exception.
                if (TaskListType == null) return null;
                return (DynTaskListBase)Activator.CreateInstance(TaskListType);
            }
        }
        protected class TaskListFactory : TaskListFactoryBase
        {
            public override Type GetTaskListType(string Name)
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }
        protected class TaskListConfigurationFactory : TaskListFactoryBase, ITaskListConfigurationFactory
        {
            public override Type GetTaskListType(string Name)
            {
                throw new Exception("The method or operation is not implemented.");
            }
            public Type CreateTaskListType(string Name, TaskConfigurationCollection TaskDescriptions, IEventAccessCollection TriggeringEvents)
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }
        /// <summary>
        /// Contract returned by Factory: resolve a task-list type by name and create instances of
        /// it.
        /// </summary>
        public interface ITaskListFactory
        {
            Type GetTaskListType(string Name);
            DynTaskListBase GetTaskListInstance(string Name);
            DynTaskListBase GetTaskListInstance(Type TaskListType);
        }
        /// <summary>
        /// Extra capability of the configuration factory: build a task-list type from task
        /// descriptions and the events that trigger it.
        /// </summary>
        public interface ITaskListConfigurationFactory
        {
            Type CreateTaskListType(string Name, TaskConfigurationCollection TaskDescriptions, IEventAccessCollection TriggeringEvents);
        }

    }
}
