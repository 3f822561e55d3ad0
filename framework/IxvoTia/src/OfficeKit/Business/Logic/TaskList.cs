/*
 * Builds, saves and restores lists of tasks whose parameters, trigger events and flow connections
 * refer to entries of shared event and property source collections. GetState walks the live lists
 * and turns every event, property, variable and task-to-task link into indexes, producing a
 * TaskListInfo. SetState runs the reverse in three ordered steps: it sizes the lists, resolves the
 * sources, then creates variables and tasks, connects them and registers trigger events.
 * CreateTaskListsFromStates restores several lists at once, using the groups from
 * GetLoaderOptimizations so each distinct named source is resolved once and shared. The nested
 * info classes write themselves to a compact stream where a leading bit vector tells which
 * optional parts follow, and each reader must consume them in the same order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using SimmoTech.Utils.Serialization;
using IxvoTia.OfficeKit.Memento;
using IxvoTia.OfficeKit.Business.TypeDescription;
using IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects;
using IxvoTia.OfficeKit.Business.Configuration;

using It = IxvoTia.OfficeKit;

namespace IxvoTia.OfficeKit.Business.Logic
{
	/// <summary>
	/// Task list that can give its whole configuration as a memento and be rebuilt from one. The
	/// lists it fills (Events, PropertiesAndVars, Tasks) are addressed by the indexes stored in
	/// that memento, so their order must match it.
	/// </summary>
	public class TaskList:DynTaskListBase, It.Memento.IMementoOwner
	{
		public TaskList()
			: base()
		{}
		/// <summary>
		/// Second-stage initializer for lists made with the parameterless constructor, as
		/// CreateTaskListsFromStates does. It hands the source collections to the base with every
		/// count zero and then stores the shared business-logic lock.
		/// </summary>
		internal void Init(List<IEventAccessCollection> EventSources, List<IPropertyAccessCollection> PropertySources, ReaderWriterLock BLSync)
		{
			Init(EventSources, 0, PropertySources, 0, 0, 0);
			this.BLSync = BLSync;
		}

		public TaskList(List<IEventAccessCollection> EventSources, int NumEvents, List<IPropertyAccessCollection> PropertySources, int NumProperties, int NumTasks, int NumVars)
			: base(EventSources, NumEvents, PropertySources, NumProperties, NumTasks, NumVars)
		{}

		/// <summary>
		/// The lock is stored before SetState runs. Throws when SetState returns false, for example
		/// for a null state, a memento that is not a TaskListInfo, or when the source collections
		/// were not set by the base.
		/// </summary>
		public TaskList(List<IEventAccessCollection> EventSources, List<IPropertyAccessCollection> PropertySources, It.Memento.IMemento TaskListInfo, ReaderWriterLock BLSync)
			: base(EventSources, 0, PropertySources, 0, 0, 0)
		{
			this.BLSync = BLSync;
			if (!SetState(TaskListInfo))
				throw new Exception("TaskList could not be initialized!");
		}

		/// <summary>
		/// File pattern for extra assemblies searched for task types, matched in the application
		/// base directory only.
		/// </summary>
		private const string GlobalTaskDllNamePattern = "*.GlobalTasks*.dll";

		/// <summary>
		/// Uses the assembly that called this method, so the result depends on the caller and not
		/// on this assembly.
		/// </summary>
		public static void AddAvailableTasksOfCaller(Dictionary<string, Type> AvailableTypes)
		{
			AddAvailableTasks(Assembly.GetCallingAssembly(), AvailableTypes);
		}
		/// <summary>
		/// Does nothing when the app domain has no relative search path set. Otherwise it loads
		/// every matching file from the base directory by name and code base and adds its task
		/// types; subdirectories are not searched.
		/// </summary>
		public static void AddAvailableTasksOfTaskDlls(Dictionary<string, Type> AvailableTypes)
		{
			if(AppDomain.CurrentDomain.RelativeSearchPath == null)
				return;
			foreach(string DllFileName in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, GlobalTaskDllNamePattern))
			{
				AssemblyName an = new AssemblyName(Path.GetFileNameWithoutExtension(DllFileName));
				an.CodeBase = DllFileName;
				Assembly asm = Assembly.Load(an);
				if(asm != null)
					AddAvailableTasks(asm, AvailableTypes);
			}
		}

		/// <summary>
		/// Registers every type whose interfaces, inherited ones included, contain ITask, keyed by
		/// assembly-qualified name. No filter excludes abstract classes or interfaces that extend
		/// ITask. Dictionary.Add throws ArgumentException on an existing key, so scanning the same
		/// assembly twice into one dictionary fails.
		/// </summary>
		public static void AddAvailableTasks(Assembly SourceAssembly, Dictionary<string, Type> AvailableTypes)
		{
			foreach(Type t in SourceAssembly.GetTypes())
			{
				if(new List<Type>(t.GetInterfaces()).Contains(typeof(ITask)))
					AvailableTypes.Add(t.AssemblyQualifiedName, t);
			}
		}
		#region IMementoOwner Members

		public bool DeserializeState(string Path)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// Returns null in these cases: the source collections are unset; an event is found in no
		/// event collection; a parameter is in no property collection and GetStateForVars yields
		/// zero or more; or a flow points to a task outside this list.
		/// </summary>
		public It.Memento.IMemento GetState()
		{
			if(this.allProperties == null || this.allEvents == null)
				return null;
			TaskListInfo tli = new TaskListInfo();
			// Event sources are deduplicated. Each event is recorded once per name and containing
			// collection, and its position in EventSource becomes the slot SetStateImpl2 fills in
			// Events.
			List<TaskListInfo.Source> ltls = new List<TaskListInfo.Source>(tli.EventSource);
			foreach(IEventAccess EA in Events)
			{

				// A match needs both the name and membership in the collection at the stored
				// SourceRefIndex, so equal names from different collections give separate entries.
				if(-1 == ltls.FindIndex(delegate(TaskListInfo.Source Source) { return Source.Name == EA.Name &&  allEvents[Source.SourceRefIndex].Contains(EA); }))
				{

					// The linear search takes the first collection containing the access, so when
					// several collections hold it the lowest index wins.
					int SourceIndex = -1;
					for(int i = 0; i< allEvents.Count; i++)
					{
						if(allEvents[i].Contains(EA))
						{
							SourceIndex = i;
							break;
						}
					}
					if(SourceIndex == -1)
					{
						return null;
					}

					TaskListInfo.Source tls = new TaskListInfo.Source();
					tls.Name = EA.Name;
					tls.SourceRefIndex = SourceIndex;
					ltls.Add(tls);
				}
				// else nothing to do
			}
			tli.EventSource = ltls.ToArray();
			// The first pass fills the type, init state and parameter references of each task.
			// Connections are stored in a second pass as positions in this.Tasks.
			int TaskCount = this.Tasks.Count;
			TaskListInfo.TaskInfo[] Tasks = new TaskListInfo.TaskInfo[TaskCount];
			for(int i = 0; i < TaskCount; i++)
			{
				#region Task Management
				ITask Task = this.Tasks[i] as ITask;
				TaskListInfo.TaskInfo TI;
				// Configuration placeholders store only a type name built as "full name, assembly
				// name" and their saved init buffer. TaskType stays null, so restoring goes
				// through the name-based InitTask overload.
				if(Task is Configuration.IConfigTaskInfo)
				{
					TI = new TaskListInfo.TaskInfo(((Configuration.IConfigTaskInfo)Task).TaskTypeFullName + ", " +((Configuration.IConfigTaskInfo)Task).TaskTypeAssemblyName);
					TI.TaskInitInfo = ((Configuration.IConfigTaskInfo)Task).InitState;
				}
				else
				{
					// Real tasks keep the Type object. Their init buffer comes from their own
					// memento when they are memento owners; otherwise TaskInitInfo stays null and
					// SetStateImpl3 restores no state for them.
					TI = new TaskListInfo.TaskInfo(Task.GetType());
					if(Task is It.Memento.IMementoOwner)
					{
						It.Memento.IMemento memento = ((It.Memento.IMementoOwner)Task).GetState();
						TI.TaskInitInfo = memento == null ? null : memento.SerializeToBuffer();
					}
				}
				Tasks[i] = TI;
				#endregion
				#region Property Management
				// Property sources accumulate across tasks. The list is rebuilt from
				// tli.PropertySource for each task and written back after it, so a later task
				// reuses sources added for an earlier one.
				List<TaskListInfo.Source> lxmls = new List<TaskListInfo.Source>(tli.PropertySource);
				int XMLIAccesscount = Task.ParameterCount;
				TI.PropertyRefIndexes = new int[XMLIAccesscount];
				for(int j = 0; j < XMLIAccesscount; j++)
				{
					IPropertyAccess xmlia = ((ITaskConfig)Task)[j];
					// int.MinValue marks a parameter slot with no access assigned.
					if(xmlia == null)
						TI.PropertyRefIndexes[j] = int.MinValue;
					else
					{
						// When the source is already listed, its list position becomes the
						// parameter's reference index and nothing is added.
						int ListIndex = lxmls.FindIndex(delegate(TaskListInfo.Source Source)
							{ return Source.Name == xmlia.Name && this.allProperties[Source.SourceRefIndex].Contains(xmlia); });
						if(ListIndex > -1)
						{
							// index found, the right source is the right index
							TI.PropertyRefIndexes[j] = ListIndex;
							continue;
						}
						// not so lucky, find the index of source
						TaskListInfo.Source tls = new TaskListInfo.Source();
						tls.Name = xmlia.Name;

						int SourceIndex = -1;
						for(int k = 0; k< allProperties.Count; k++)
						{
							if(allProperties[k].Contains(xmlia))
							{
								SourceIndex = k;
								break;
							}
						}
						// The access is in no property collection, so it is handed on as a
						// possible task variable. A negative result is the variable's code; zero
						// or above means it cannot be described, and the whole state is abandoned.
						if(SourceIndex == -1)
						{
							int StateIndexForVars;
							if((StateIndexForVars = GetStateForVars(xmlia, tli)) >= 0)
								return null;
							TI.PropertyRefIndexes[j] = StateIndexForVars;
						}
						else
						{
							// Example: with two sources already listed, the new one is stored as 2
							// before Add raises the count to three.
							TI.PropertyRefIndexes[j] = lxmls.Count; // index is the count at this state (also see above), and the list will need one later!
							tls.SourceRefIndex = SourceIndex;
							lxmls.Add(tls);
						}
					}
				}
				tli.PropertySource = lxmls.ToArray();
				#endregion
			}
			tli.Tasks = Tasks;
			// FlowTaskRefIndexes starts as the empty array from the TaskInfo constructor, and only
			// connected flows are added to it.
			for(int i = 0; i < TaskCount; i++)
			{
				#region Connections
				ITask Task = this.Tasks[i] as ITask;
				TaskListInfo.TaskInfo TI = tli.Tasks[i];
				int SupportedFlowsCount = Task.SupportedFlows.Length;
				List<TaskListInfo.TaskInfo.FlowInfo> FlowsterInfos = new List<TaskListInfo.TaskInfo.FlowInfo>(TI.FlowTaskRefIndexes);
				for(int j = 0; j < SupportedFlowsCount; j++)
				{
					FlowDescision Flow = Task.SupportedFlows[j];
					// A flow with no connected task is skipped.
					ITask conTask = ((IRunningTask)Task)[Flow] as ITask;
					if(conTask == null)
						continue;
					// A target outside this list cannot be expressed as an index, so the whole
					// state becomes null.
					int ConTargetState= this.Tasks.IndexOf(conTask);
					if(ConTargetState == -1)
						return null;
					FlowsterInfos.Add(new TaskListInfo.TaskInfo.FlowInfo(Flow, ConTargetState));
				}
				TI.FlowTaskRefIndexes = FlowsterInfos.ToArray();
				#endregion
			}
			return tli;
		}

		/// <summary>
		/// Encodes a task variable as a negative reference. The variable is added to TLI.Variables
		/// unless an equal one exists, and the result is minus its one-based position. Example:
		/// with two variables stored, a new one becomes the third and returns -3, while a match at
		/// index 1 returns -2. Accesses that are not a TaskVariable return 0, which GetState treats
		/// as failure.
		/// </summary>
		protected virtual int GetStateForVars(IPropertyAccess PA, TaskListInfo TLI)
		{
			if(PA is TaskVariable)
			{
				TaskListInfo.VariableInfo Var = new TaskListInfo.VariableInfo(PA.Name, PA.PropertyType);
				It.Memento.IMemento m = ((TaskVariable)PA).GetState();
				if(m != null)
					Var.VariableInitInfo = m.SerializeToBuffer();
				// A match needs the same name, the same type (compared as a Type or as an
				// assembly-qualified name), and init buffers that are either both absent or of
				// equal contents.
				int ExistingVarStateIndex = TLI.FindVarIndex(Var);
				if( ExistingVarStateIndex < 0)
				{
					List<TaskListInfo.VariableInfo> alVars = new List<TaskListInfo.VariableInfo>(TLI.Variables);
					alVars.Add(Var);
					TLI.Variables = alVars.ToArray();
					return -1 * alVars.Count;
				}
				return (ExistingVarStateIndex + 1) * -1;
			}

			return 0;
		}

		/// <summary>
		/// Throws when GetState yields null, so no file is written for an incomplete state.
		/// </summary>
		public void SerializeState(string Path)
		{
			It.Memento.IMemento memento = GetState();
			if(memento == null)
				throw new Exception("TaskList State could not be serialized!");
			memento.SerializeToDisk(Path);
		}

		/// <summary>
		/// Returns false for null, for a memento that is not a TaskListInfo, or for unset source
		/// collections. Once the first step passes, the other two run without a result check. The
		/// order matters: step one sizes the lists with null slots that steps two and three fill by
		/// index.
		/// </summary>
		public virtual bool SetState(It.Memento.IMemento State)
		{
			if(State == null)
				return false;

			TaskListInfo TLI = State as TaskListInfo;
			if(TLI == null)
				return false;

			if(! SetStateImpl1(TLI))
				return false;

			SetStateImpl2(TLI);

			SetStateImpl3(TLI);
			return true;
		}

		protected bool SetStateImpl1(TaskListInfo TLI)
		{
			// Both source lists come from Init or the base constructor. Without them no source
			// index can be resolved.
			if(this.allProperties == null || this.allEvents == null)
				return false;

			// Trigger events are unregistered under the Events lock before the list is cleared.
			// SetStateImpl3 registers them again after the tasks are connected.
			lock (Events)
			{
				UnregisterTriggerEvents(true);

				this.Events.Clear();
				// Filling the list with null placeholders of the exact count lets later steps and
				// the fast loaders assign by index instead of appending.
				this.Events.AddRange(new IEventAccess[TLI.EventSource.Length]);
			}

			this.PropertiesAndVars.Clear();
			// Property sources take the first slots and variables take the slots after them.
			this.PropertiesAndVars.AddRange(new IPropertyAccess[TLI.PropertySource.Length + TLI.Variables.Length]);

			this.Tasks.Clear();
			this.Tasks.AddRange(new ITask[TLI.Tasks.Length]);

			return true;
		}

		/// <summary>
		/// Resolves each saved source through the base class by its list position, collection index
		/// and name. CreateTaskListsFromStates skips this step and fills the same slots from shared
		/// loader results instead.
		/// </summary>
		protected void SetStateImpl2(TaskListInfo TLI)
		{
			int EvCount = TLI.EventSource.Length;
			for(int i = 0; i < EvCount; i++)
			{
				TaskListInfo.Source Source = TLI.EventSource[i];
				InitEventAccess(i, Source.SourceRefIndex, Source.Name);
			}

			EvCount = TLI.PropertySource.Length;
			for(int i = 0; i < EvCount; i++)
			{
				TaskListInfo.Source Source = TLI.PropertySource[i];
				InitPropertyAccess(i, Source.SourceRefIndex, Source.Name);
			}
		}

		protected void SetStateImpl3(TaskListInfo TLI)
		{
			int InitedPropertyCount = TLI.PropertySource.Length;
			int SettedPropertiesAndVarsCount = TLI.Variables.Length;
			// Variables occupy the slots from PropertySource.Length upwards, in reverse order of
			// TLI.Variables. Example: with two property sources and three variables, slot 2 gets
			// Variables[2], slot 3 gets Variables[1] and slot 4 gets Variables[0]. A variable with
			// no Type goes directly to the base overload that takes a type name.
			int AllPropertiesAndVarsCount = SettedPropertiesAndVarsCount + InitedPropertyCount;
			// now again the vars order is reversed
			for(int i = InitedPropertyCount, j = SettedPropertiesAndVarsCount - 1; i < AllPropertiesAndVarsCount; i++, j--)
			{
				TaskListInfo.VariableInfo VI = TLI.Variables[j];
				if(VI.Type == null)
					base.InitTaskVariables(i, VI.Name, VI.TypeFullName, VI.VariableInitInfo);
				else
					InitTaskVariables(i, VI.Name, VI.Type, VI.VariableInitInfo);
			}

			// All tasks are created before any connection is made, because ConnectTask looks up
			// its targets by index in Tasks.
			int TasksCount = TLI.Tasks.Length;
			for(int i = 0; i < TasksCount; i++)
			{
				TaskListInfo.TaskInfo TI = TLI.Tasks[i];
				if(TI.TaskType == null)
					InitTask(i, TI.TaskTypeFullName, TI.PropertyRefIndexes);
				else
					InitTask(i, TI.TaskType, TI.PropertyRefIndexes);
				// A task with a saved init buffer must implement IMementoOwner, or the cast throws
				// InvalidCastException.
				if(TI.TaskInitInfo != null)
					((It.Memento.IMementoOwner)Tasks[i]).SetState(It.Memento.Memento.Deserializer.FromBuffer(TI.TaskInitInfo));
			}
			for(int i = 0; i < TasksCount; i++)
			{
				TaskListInfo.TaskInfo TI = TLI.Tasks[i];
				ConnectTask(i, TI.FlowTaskRefIndexes);
			}
			// Registers again the trigger events that SetStateImpl1 removed.
			RegisterTriggerEvents();
		}
		/// <summary>
		/// Sets each stored flow of the task at index to the task found at the flow's TaskIndex in
		/// the same list.
		/// </summary>
		protected void ConnectTask(int index, TaskListInfo.TaskInfo.FlowInfo[] FlowInfos)
		{
			ITaskConfig Task = Tasks[index];
			for(int i = 0; i < FlowInfos.Length; i++)
			{
				TaskListInfo.TaskInfo.FlowInfo fi = FlowInfos[i];
				Task[fi.Flow] = (IRunningTask)Tasks[fi.TaskIndex];
			}
		}
		#endregion //IMementoOwner Members
		internal void Disconnect()
		{
			UnregisterTriggerEvents(false);
		}
		/// <summary>
		/// Replaces every Type reference in tasks and variables with its assembly-qualified name
		/// and clears the Type. The given object is changed in place and returned, so restoring
		/// later takes the name-based branches in SetStateImpl3. Any memento other than a
		/// TaskListInfo gives null.
		/// </summary>
		internal static It.Memento.IMemento ConvertSettingsForDomainCrossing(It.Memento.IMemento Config)
		{
			if(Config is TaskListInfo)
			{
				TaskListInfo tli = (TaskListInfo)Config;
				foreach(TaskListInfo.TaskInfo ti in tli.Tasks)
				{
					if(ti.TaskType != null)
					{
						ti.TaskTypeFullName = ti.TaskType.AssemblyQualifiedName;
						ti.TaskType = null;
					}
				}
				foreach(TaskListInfo.VariableInfo vi in tli.Variables)
				{
					if(vi.Type != null)
					{
						vi.TypeFullName = vi.Type.AssemblyQualifiedName;
						vi.Type = null;
					}
				}
				return tli;
			}
			return null;
		}
		#region IConfigTaskListConfigNames Members

		/// <summary>
		/// Memento holding the list name and one name per task, in task order.
		/// </summary>
		[Serializable]
		protected class TaskListNames: It.Memento.NeitherNestedNorInternalDataMemento
		{
			public string[] TaskNames;
			public string TaskListName;
			#region IMemento Members
			public override Type MementoOwnerType
			{
				get {return typeof(TaskList);}
			}
			#endregion
		}
		/// <summary>
		/// Returns false, changing nothing, for another memento type or for a task count that
		/// differs from the name count. Tasks that are neither TaskBase nor ConfigTaskInfo keep
		/// their names.
		/// </summary>
		public static bool SetNames(TaskList NamingTarget, It.Memento.IMemento NamingInfo)
		{
			TaskListNames tln = NamingInfo as TaskListNames;
			if(tln == null)
				return false;
			if(tln.TaskNames.Length != NamingTarget.Tasks.Count)
				return false;
			NamingTarget.Name = tln.TaskListName;
			for(int i = 0; i < tln.TaskNames.Length; i++)
			{
				ITask Task = NamingTarget.Tasks[i];
				if(Task is TaskBase)
					((TaskBase)Task).TaskName = tln.TaskNames[i];
				else if(Task is Configuration.ConfigTaskInfo)
					((Configuration.ConfigTaskInfo)Task).TaskName = tln.TaskNames[i];
			}
			return true;
		}
		/// <summary>
		/// Reads each name through ITask.TaskName, in the order of Tasks.
		/// </summary>
		public static It.Memento.IMemento GetNames(TaskList NamingTarget)
		{
			TaskListNames tln = new TaskListNames();
			tln.TaskNames = new string[NamingTarget.Tasks.Count];
			tln.TaskListName = NamingTarget.Name;
			for(int i = 0; i < tln.TaskNames.Length; i++)
			{
				tln.TaskNames[i] = NamingTarget.Tasks[i].TaskName;
			}
			return tln;
		}

		#endregion //IConfigTaskListConfigNames Members
		#region  States shurtcut
		/// <summary>
		/// Fixes the created list type to TaskList.
		/// </summary>
		internal static TaskList[] CreateTaskListsFromStates(List<IEventAccessCollection> EventSources, List<IPropertyAccessCollection> PropertySources, It.Memento.IMemento[] States, LoaderOptimization[] EventLoaderOptimizations, LoaderOptimization[] PropertyLoaderOptimizations, bool DebugMode, ReaderWriterLock BLSync)
		{
			return CreateTaskListsFromStates<TaskList>(EventSources, PropertySources, States, EventLoaderOptimizations, PropertyLoaderOptimizations, DebugMode, BLSync);
		}
		/// <summary>
		/// Restores several lists in three phases. First each list is created, initialized and
		/// sized by SetStateImpl1. Then each loader group resolves one event or property access and
		/// places it in every slot that shares it. Finally SetStateImpl3 builds variables and tasks
		/// and connects them. SetStateImpl2 is not called, so any source slot not covered by a
		/// group keeps its null placeholder. A state that is not a TaskListInfo throws
		/// ArgumentException naming its position.
		/// </summary>
		internal static TaskList[] CreateTaskListsFromStates<TaskListType>(List<IEventAccessCollection> EventSources, List<IPropertyAccessCollection> PropertySources, It.Memento.IMemento[] States, LoaderOptimization[] EventLoaderOptimizations, LoaderOptimization[] PropertyLoaderOptimizations, bool DebugMode, ReaderWriterLock BLSync) where TaskListType : TaskList, new()
		{
			TaskList[] TaskLists = new TaskList[States.Length];

			// first pass: we need to init all task lists
			for(int i = 0; i < States.Length; i++)
			{
				TaskList TempTaskList = new TaskListType();
				TempTaskList.Init(EventSources, PropertySources, BLSync);
				TaskLists[i] = TempTaskList;
				It.Memento.IMemento st = States[i] as TaskListInfo;
				if(st == null)
					throw new ArgumentException("State info is not set to a proper instance!", "States[" + i.ToString() + "]");
				TaskLists[i].SetStateImpl1((TaskListInfo)st);
			}
			#region Event/Property Loops
			// later pass: not really a pass, just loops

			foreach(LoaderOptimization loOp in EventLoaderOptimizations)
			{
				// get/find ONE event
				IEventAccess Access = GetEventFastLoad(loOp.Users[0], EventSources, PropertySources, States, BLSync);
				// Only the first user's saved source is read to resolve the access. All users in a
				// group share the same name and collection index, so the same object goes to each
				// of their slots.
				foreach(LoaderOptimization.User U in loOp.Users)
				{
					TaskLists[U.TaskListIndex].Events[U.TaskListInfoSourceIndex] = Access;
				}
			}

			foreach(LoaderOptimization loOp in PropertyLoaderOptimizations)
			{
				// get/find ONE property
				IPropertyAccess Access = GetPropertyFastLoad(loOp.Users[0], PropertySources, States, BLSync);
				// Property slots share accesses the same way. Their slot positions are below
				// PropertySource.Length, so the variables that SetStateImpl3 adds later do not
				// overwrite them.
				foreach(LoaderOptimization.User U in loOp.Users)
				{
					TaskLists[U.TaskListIndex].PropertiesAndVars[U.TaskListInfoSourceIndex] = Access;
				}
			}


			#endregion
			// later(allmost) pass
			for(int i = 0; i < States.Length; i++ )
			{
				TaskList TempTaskList = TaskLists[i];

				// Debug mode is set before SetStateImpl3 creates the tasks.
				TempTaskList.DebugMode = DebugMode;

				TempTaskList.SetStateImpl3((TaskListInfo)States[i]);
			}
			return TaskLists;
		}

		/// <summary>
		/// Looks the name up directly in the event collection at SourceRefIndex. If it is absent,
		/// BusinessLogicFactory searches for it as a child, given the property collection with the
		/// same index, which relies on the two source lists sharing indexes. The lock is applied to
		/// the event's parent property access when there is one.
		/// </summary>
		private static IEventAccess GetEventFastLoad(LoaderOptimization.User User, List<IEventAccessCollection> EventSources, List<IPropertyAccessCollection> PropertySources, It.Memento.IMemento[] States, ReaderWriterLock BLSync)
		{
			TaskListInfo.Source Source = ((TaskListInfo)States[User.TaskListIndex]).EventSource[User.TaskListInfoSourceIndex];
			IEventAccessCollection SourceCollection = EventSources[Source.SourceRefIndex];
			IEventAccess Access;
			if (SourceCollection.Contains(Source.Name))
			{
				Access = SourceCollection[Source.Name];
			}
			else
			{
				IPropertyAccessCollection PropSource = PropertySources[Source.SourceRefIndex];
				Access = BusinessLogicFactory.FindChildEventAccess(SourceCollection, PropSource, Source.Name, BLSync);
			}
			if (Access != null && Access.ParentPropertyAccess != null)
				Access.ParentPropertyAccess.SetBusinessLogicSync(BLSync);
			return Access;
		}

		/// <summary>
		/// Same direct-then-child lookup as for events, but only in the property collection. The
		/// lock is set on every resolved access.
		/// </summary>
		private static IPropertyAccess GetPropertyFastLoad(LoaderOptimization.User User, List<IPropertyAccessCollection> PropertySources, It.Memento.IMemento[] States, ReaderWriterLock BLSync)
		{
			TaskListInfo.Source Source = ((TaskListInfo)States[User.TaskListIndex]).PropertySource[User.TaskListInfoSourceIndex];
			IPropertyAccessCollection SourceCollection = PropertySources[Source.SourceRefIndex];
			IPropertyAccess Access;
			if (SourceCollection.Contains(Source.Name))
			{
				Access = SourceCollection[Source.Name];
			}
			else 
			{
				Access = BusinessLogicFactory.FindChildPropertyAccess(SourceCollection, Source.Name, BLSync);
			}
			Access.SetBusinessLogicSync(BLSync);
			return Access;
		}
		/// <summary>
		/// Groups every event source and every property source of all states by name and collection
		/// index. Each group lists (state position, source position) pairs and takes its name from
		/// the first pair. Example: a source found at position 1 of state 0 and at position 4 of
		/// state 3, with the same name and index, gives one group with users (0, 1) and (3, 4). A
		/// state that is not a TaskListInfo throws.
		/// </summary>
		internal static void GetLoaderOptimizations(It.Memento.IMemento[] States, out LoaderOptimization[] EventOptimizations, out LoaderOptimization[] PropertyOptimizations)
		{
			Dictionary<string, List<LoaderOptimization.User>> EOpts = new Dictionary<string, List<LoaderOptimization.User>>();
			Dictionary<string, List<LoaderOptimization.User>> POpts = new Dictionary<string, List<LoaderOptimization.User>>();
			//create the listname/sourcename pairs
			for(int i = 0; i < States.Length; i++)
			{
				if(!(States[i] is TaskListInfo))
					throw new Exception("Wrong state...");

				TaskListInfo tli = (TaskListInfo)States[i];
				for(int j = 0; j < tli.EventSource.Length; j++)
				{
					string Name = tli.EventSource[j].Name;
					string Key = Name + "|" + tli.EventSource[j].SourceRefIndex.ToString();
					List<LoaderOptimization.User> UserList;
					if(!EOpts.TryGetValue(Key, out UserList))
					{
						UserList = new List<LoaderOptimization.User>();
						EOpts.Add(Key, UserList);
					}
					// Grouping uses the name together with SourceRefIndex. Two sources with the same
					// name in different collections end up in separate groups.
					UserList.Add(new LoaderOptimization.User(i, j));
				}

				for(int j = 0; j < tli.PropertySource.Length; j++)
				{
					string Name = tli.PropertySource[j].Name;
					string Key = Name + "|" + tli.PropertySource[j].SourceRefIndex.ToString();
					List<LoaderOptimization.User> UserList;
					if(!POpts.TryGetValue(Key, out UserList))
					{
						UserList = new List<LoaderOptimization.User>();
						POpts.Add(Key, UserList);
					}
					UserList.Add(new LoaderOptimization.User(i, j));
				}
			}
			//put it into the dest param
			EventOptimizations = new LoaderOptimization[EOpts.Count];
			// Groups are copied into the output in dictionary enumeration order; the first user of
			// each group supplies its name.
			int index = 0;
			foreach(KeyValuePair<string, List<LoaderOptimization.User>> kp in EOpts)
			{
				LoaderOptimization.User First = kp.Value[0];
				EventOptimizations[index] = new LoaderOptimization(((TaskListInfo)States[First.TaskListIndex]).EventSource[First.TaskListInfoSourceIndex].Name, kp.Value.ToArray());
				index++;
			}

			PropertyOptimizations = new LoaderOptimization[POpts.Count];
			index = 0;
			foreach(KeyValuePair<string, List<LoaderOptimization.User>> kp in POpts)
			{
				LoaderOptimization.User First = kp.Value[0];
				PropertyOptimizations[index] = new LoaderOptimization(((TaskListInfo)States[First.TaskListIndex]).PropertySource[First.TaskListInfoSourceIndex].Name, kp.Value.ToArray());
				index++;
			}
		}
		/// <summary>
		/// Variable placeholder carrying only a name, a type name held in PropertyType, and a saved
		/// init value in string and serialized form.
		/// </summary>
		protected class ConfigTaskVariable : TaskVariable, IConfigPropertyAccess
		{
			#region Constructor
			public ConfigTaskVariable()
				: base(null, null, null)
			{}
			public ConfigTaskVariable(string name, string VariableTypeFullName)
				: base (name, null, null)
			{
				PropertyType = VariableTypeFullName;
			}
			/// <summary>
			/// The finalizer passes false, so it clears nothing. An explicit Dispose clears the
			/// three stored fields.
			/// </summary>
			~ConfigTaskVariable()
			{
				Dispose(false);
			}

			public void Dispose()
			{
				Dispose(true);
				GC.SuppressFinalize(this);
			}

			protected virtual void Dispose( bool disposing )
			{
				if( disposing )
				{
					_InitValueAsString = null;
					_InitValueSerialized = null;
					_VariableTypeFullName = null;
				}
			}
			#endregion //Constructor
			private string _VariableTypeFullName;
			public string PropertyType
			{
				get
				{
					return _VariableTypeFullName;
				}
				set
				{
					_VariableTypeFullName = value;
				}
			}
			private byte[] _InitValueSerialized;
			protected byte[] InitValueSerialized
			{
				get { return _InitValueSerialized; }
				set { _InitValueSerialized = value; }
			}
			private string _InitValueAsString;
			protected string InitValueAsString
			{
				get { return _InitValueAsString; }
				set { _InitValueAsString = value; }
			}
			#region It.Memento.IMemento  Members
			/// <summary>
			/// Accepts only a TypeInitContainer. One with no init value returns true and leaves the
			/// stored values unchanged; otherwise it keeps the value's string form and the
			/// container's serialized buffer.
			/// </summary>
			public override bool SetState(It.Memento.IMemento State)
			{
				TypeInitContainer tic = State as TypeInitContainer;
				if(tic == null)
					return false;
				if(tic.InitValue == null)
					return true;
				InitValueAsString = tic.InitValue.ToString();
				InitValueSerialized = tic.SerializeToBuffer();
				return true;
			}

			/// <summary>
			/// Rebuilds a memento from the stored buffer, so it reflects the last SetState call
			/// that carried a value.
			/// </summary>
			public override It.Memento.IMemento GetState()
			{
				return It.Memento.Memento.Deserializer.FromBuffer(this.InitValueSerialized);
			}
			#endregion It.Memento.IMemento  Members
			/// <summary>
			/// Sets both stored forms directly, for callers that already hold them.
			/// </summary>
			public void SetState(string InitValueAsString, byte[] InitValueSerialized)
			{
				this.InitValueAsString = InitValueAsString;
				this.InitValueSerialized = InitValueSerialized;
			}
		}
		#endregion // States shurtcut Members

		/// <summary>
		/// Memento for a whole task list. A value in TaskInfo.PropertyRefIndexes is one of three
		/// kinds: zero or above points into PropertySource, a negative value is minus a one-based
		/// position in Variables, and int.MinValue marks an empty slot. FlowInfo.TaskIndex points
		/// into Tasks, and Source.SourceRefIndex points into the source collection lists.
		/// </summary>
		[Serializable]
		protected sealed class TaskListInfo:It.Memento.NoInternalDataMemento, ISerializationDataNesting
		{
			#region Constructor
			/// <summary>
			/// Empty arrays rather than null, so restoring can take Length without checks and parts
			/// absent from a stream stay empty after reading.
			/// </summary>
			public TaskListInfo()
			{
				Tasks = new TaskInfo[0];
				Variables = new VariableInfo[0];
				EventSource = new Source[0];
				PropertySource = new Source[0];
			}
			#endregion

			public TaskInfo[] Tasks;
			public VariableInfo[] Variables;
			public Source[] PropertySource;
			public Source[] EventSource;

			/// <summary>
			/// Single-bit masks for BitVector32 telling which arrays follow in the stream.
			/// </summary>
			private const int HasTasks = 1;
			private const int HasVariables = 2;
			private const int HasPropertySources = 4;
			private const int HasEventSources = 8;

			#region IMemento MetodInfo Members
			public override Type MementoOwnerType
			{
				get	{ return this.GetType();	}
			}
			#endregion //IMemento MetodInfo Members

			/// <summary>
			/// Returns the index of the first stored variable equal to Var, or -1 when none
			/// matches.
			/// </summary>
			public int FindVarIndex(VariableInfo Var)
			{
				for(int i = 0; i < Variables.Length; i++)
				{
					VariableInfo vi = Variables[i];
					if(vi.Name != Var.Name )
						continue;

					bool TypeEquals = false;
					if(vi.Type != null)
					{
						if(Var.Type != null)
						{
							if(vi.Type == Var.Type)
								TypeEquals = true;
						}
						else
						{
							if(vi.Type.AssemblyQualifiedName == Var.TypeFullName)
								TypeEquals = true;
						}
					}
					else
					{
						if(Var.Type != null)
						{
							if(vi.TypeFullName == Var.Type.AssemblyQualifiedName)
								TypeEquals = true;
						}
						else
						{
							if(vi.TypeFullName == Var.TypeFullName)
								TypeEquals = true;
						}
					}
					if(!TypeEquals)
						continue;

					// Two null buffers count as equal; a null and a non-null buffer never do.
					if(vi.VariableInitInfo == null)
					{
						if(Var.VariableInitInfo == null)
						{
							return i;
						}
					}
					else if(Var.VariableInitInfo != null && System.Linq.Enumerable.SequenceEqual(vi.VariableInitInfo, Var.VariableInitInfo))
					{
						return i;
					}
				}
				return -1;
			}

			#region Main Data (de)serialization functions
			/// <summary>
			/// An array is flagged only when non-empty, so both empty and null arrays are omitted
			/// and read back as the constructor's empty arrays.
			/// </summary>
			private System.Collections.Specialized.BitVector32 GetSerializationFlags()
			{
				System.Collections.Specialized.BitVector32 Result = new System.Collections.Specialized.BitVector32();
				Result[HasTasks] = Tasks != null && Tasks.Length > 0;
				Result[HasVariables] = Variables != null && Variables.Length > 0;
				Result[HasPropertySources] = PropertySource != null && PropertySource.Length > 0;
				Result[HasEventSources] = EventSource != null && EventSource.Length > 0;
				return Result;
			}
			/// <summary>
			/// Writes the flags, then tasks, variables, property sources and event sources, each as
			/// a count followed by its items. DeserializeOwnedData reads them in this exact order.
			/// </summary>
			public void SerializeOwnedData(SerializationWriter writer, object context)
			{
				System.Collections.Specialized.BitVector32 SerializationFlags = GetSerializationFlags();
				writer.WriteOptimized(SerializationFlags);
				if(SerializationFlags[HasTasks])
				{
					writer.WriteOptimized(Tasks.Length);
					for (int i = 0; i < Tasks.Length; i++)
						Tasks[i].SerializeOwnedData(writer, null);
				}
				if(SerializationFlags[HasVariables])
				{
					writer.WriteOptimized(Variables.Length);
					for (int i = 0; i < Variables.Length; i++)
					{
						Variables[i].SerializeOwnedData(writer, null);
					}
				}
				if(SerializationFlags[HasPropertySources])
				{
					writer.WriteOptimized(PropertySource.Length);
					for (int i = 0; i < PropertySource.Length; i++)
					{
						PropertySource[i].SerializeOwnedData(writer, null);
					}
				}
				if(SerializationFlags[HasEventSources])
				{
					writer.WriteOptimized(EventSource.Length);
					for (int i = 0; i < EventSource.Length; i++)
					{
						EventSource[i].SerializeOwnedData(writer, null);
					}
				}
			}

			public void DeserializeOwnedData(SerializationReader reader, object context)
			{
				System.Collections.Specialized.BitVector32 SerializationFlags = reader.ReadOptimizedBitVector32();
				if(SerializationFlags[HasTasks])
				{
					// The count read first sizes the array, then each new item reads its own data.
					Tasks = new TaskInfo[reader.ReadOptimizedInt32()];
					for (int i = 0; i < Tasks.Length; i++)
					{
						TaskInfo ei = new TaskInfo();
						ei.DeserializeOwnedData(reader, null);
						Tasks[i] = ei;
					}
				}
				if(SerializationFlags[HasVariables])
				{
					Variables = new VariableInfo[reader.ReadOptimizedInt32()];
					for (int i = 0; i < Variables.Length; i++)
					{
						VariableInfo nmi = new VariableInfo();
						nmi.DeserializeOwnedData(reader, null);
						Variables[i] = nmi;
					}
				}
				if(SerializationFlags[HasPropertySources])
				{
					PropertySource = new Source[reader.ReadOptimizedInt32()];
					for (int i = 0; i < PropertySource.Length; i++)
					{
						Source xmls = new Source();
						xmls.DeserializeOwnedData(reader, null);
						PropertySource[i] = xmls;
					}
				}
				if(SerializationFlags[HasEventSources])
				{
					EventSource = new Source[reader.ReadOptimizedInt32()];
					for (int i = 0; i < EventSource.Length; i++)
					{
						Source es = new Source();
						es.DeserializeOwnedData(reader, null);
						EventSource[i] = es;
					}
				}
			}

			/// <summary>
			/// Yields one getter each for the event sources, property sources, tasks and variables,
			/// in that order.
			/// </summary>
			public override IEnumerable<NestedDataGetter> GetNestedData()
			{
				if (this.EventSource != null)
				{
					foreach (Source item in this.EventSource)
						yield return new NestedDataGetter(delegate() { return item; });
				}
				if (this.PropertySource != null)
				{
					foreach (Source item in this.PropertySource)
						yield return new NestedDataGetter(delegate() { return item; });
				}
				if (this.Tasks != null)
				{
					foreach (TaskInfo item in this.Tasks)
						yield return new NestedDataGetter(delegate() { return item; });
				}
				if (this.Variables != null)
				{
					foreach (VariableInfo item in this.Variables)
						yield return new NestedDataGetter(delegate() { return item; });
				}
			}

			#region Subinfos (De)serialization functions
			/// <summary>
			/// Reference to a named access in the source collection at SourceRefIndex.
			/// </summary>
			[Serializable]
			public sealed class Source : ISerializationDataNesting
			{
				public string Name;
				public int SourceRefIndex;

				private const int HasName = 1;
				private const int IsVarRef = 2;

				#region (de)ser implementation
				private System.Collections.Specialized.BitVector32 GetSerializationFlags()
				{
					System.Collections.Specialized.BitVector32 Result = new System.Collections.Specialized.BitVector32();
					Result[HasName] = !string.IsNullOrEmpty(Name);
					// A negative index is flagged and written as its positive value, so the stored
					// number is never negative. Example: -3 is written as 3 and read back as -3.
					Result[IsVarRef] = SourceRefIndex < 0;
					return Result;
				}
				public void SerializeOwnedData(SerializationWriter writer, object context)
				{
					System.Collections.Specialized.BitVector32 SerializationFlags = GetSerializationFlags();
					writer.WriteOptimized(SerializationFlags);
					if(SerializationFlags[HasName])
						writer.WriteOptimized(Name);
					if(SerializationFlags[IsVarRef])
						writer.WriteOptimized(-SourceRefIndex);
					else
						writer.WriteOptimized(SourceRefIndex);
				}

				/// <summary>
				/// Name stays null when its flag is absent, so an empty name reads back as null.
				/// </summary>
				public void DeserializeOwnedData(SerializationReader reader, object context)
				{
					System.Collections.Specialized.BitVector32 SerializationFlags = reader.ReadOptimizedBitVector32();
					if(SerializationFlags[HasName])
						Name = reader.ReadOptimizedString();

					if(SerializationFlags[IsVarRef])
						SourceRefIndex = -reader.ReadOptimizedInt32();
					else
						SourceRefIndex = reader.ReadOptimizedInt32();
				}

				#endregion //ser
				#region It.Memento.IMemento Members
				public IEnumerable<It.Memento.Memento.Accessor> GetInternalData()
				{
					yield break;
				}
				public IEnumerable<NestedDataGetter> GetNestedData()
				{
					yield break;
				}
				#endregion //IMementoOwner Members
			}
			/// <summary>
			/// Describes one task: its type as an object and/or a name, its parameter references,
			/// its flow links and its saved init buffer.
			/// </summary>
			[Serializable]
			public sealed class TaskInfo:ISerializationDataNesting
			{
				#region Constructors
				public TaskInfo()
				{
					PropertyRefIndexes = new int[0];
					FlowTaskRefIndexes = new FlowInfo[0];
				}
				/// <summary>
				/// TaskTypeFullName is set from Type.FullName, without the assembly part.
				/// </summary>
				public TaskInfo(Type TaskType)
					: this()
				{
					this.TaskType = TaskType;
					this.TaskTypeFullName = TaskType.FullName;
				}
				public TaskInfo(string TaskTypeFullName)
					: this()
				{
					this.TaskTypeFullName = TaskTypeFullName;
				}
				#endregion //Constructors
				public Type TaskType;
				public string TaskTypeFullName;
				/// <summary>
				/// Parameter references in parameter order; TaskListInfo explains what their values
				/// mean.
				/// </summary>
				public int[] PropertyRefIndexes;
				public FlowInfo[] FlowTaskRefIndexes;
				public byte[] TaskInitInfo;

				private const int HasType = 1;
				private const int HasTypeFullName = 2;
				private const int HasPropertyRefIndexes = 4;
				private const int HasFlowTaskRefIndexes = 8;
				private const int HasTaskInitInfo = 16;
				#region (de)sert functions
				private System.Collections.Specialized.BitVector32 GetSerializationFlags()
				{
					System.Collections.Specialized.BitVector32 Result = new System.Collections.Specialized.BitVector32();
					Result[HasType] = TaskType != null;
					Result[HasTypeFullName] = !string.IsNullOrEmpty(TaskTypeFullName);
					Result[HasPropertyRefIndexes] = PropertyRefIndexes != null && PropertyRefIndexes.Length > 0;
					Result[HasFlowTaskRefIndexes] = FlowTaskRefIndexes != null && FlowTaskRefIndexes.Length > 0;
					// A zero-length init buffer is not flagged, so it reads back as null.
					Result[HasTaskInitInfo] = TaskInitInfo != null && TaskInitInfo.Length > 0;
					return Result;
				}
				public void SerializeOwnedData(SerializationWriter writer, object context)
				{
					System.Collections.Specialized.BitVector32 SerializationFlags = GetSerializationFlags();
					writer.WriteOptimized(SerializationFlags);
					if(SerializationFlags[HasType])
						writer.WriteOptimized(TaskType);
					if(SerializationFlags[HasTypeFullName])
						writer.WriteOptimized(TaskTypeFullName);
					if(SerializationFlags[HasPropertyRefIndexes])
						writer.WriteOptimized(PropertyRefIndexes);
					if(SerializationFlags[HasFlowTaskRefIndexes])
					{
						writer.WriteOptimized(FlowTaskRefIndexes.Length);
						for (int i = 0; i < FlowTaskRefIndexes.Length; i++)
							FlowTaskRefIndexes[i].SerializeOwnedData(writer, null);
					}
					if(SerializationFlags[HasTaskInitInfo])
					{
						// The length is written before the raw bytes so the reader knows how many
						// to take.
						writer.WriteOptimized(TaskInitInfo.Length);
						writer.WriteBytesDirect(TaskInitInfo);
					}
				}
				public void DeserializeOwnedData(SerializationReader reader, object context)
				{
					System.Collections.Specialized.BitVector32 SerializationFlags = reader.ReadOptimizedBitVector32();
					if(SerializationFlags[HasType])
						TaskType = reader.ReadOptimizedType();
					if(SerializationFlags[HasTypeFullName])
						TaskTypeFullName = reader.ReadOptimizedString();
					if(SerializationFlags[HasPropertyRefIndexes])
						PropertyRefIndexes = reader.ReadOptimizedInt32Array();
					if(SerializationFlags[HasFlowTaskRefIndexes])
					{
						FlowTaskRefIndexes = new FlowInfo[reader.ReadOptimizedInt32()];
						for (int i = 0; i < FlowTaskRefIndexes.Length; i++)
						{
							(FlowTaskRefIndexes[i] = new FlowInfo()).DeserializeOwnedData(reader, null);
						}
					}
					if(SerializationFlags[HasTaskInitInfo])
					{
						TaskInitInfo = reader.ReadBytesDirect(reader.ReadOptimizedInt32());
					}
				}
				#endregion //(de)sert functions
				#region It.Memento.IMemento Members

				/// <summary>
				/// Exposes the init buffer through a getter and setter only when a buffer is
				/// present.
				/// </summary>
				public IEnumerable<It.Memento.Memento.Accessor> GetInternalData()
				{
					if (TaskInitInfo != null)
						yield return new It.Memento.Memento.Accessor(delegate() {return TaskInitInfo; }, delegate (byte[] data){ TaskInitInfo = data; });
				}
				public IEnumerable<NestedDataGetter> GetNestedData()
				{
					if (this.FlowTaskRefIndexes != null)
					{
						foreach (FlowInfo item in this.FlowTaskRefIndexes) 
							yield return new NestedDataGetter(delegate() { return item; });
					}
				}

				#endregion //IMemento Members
				#region Store the connections for the connection rebuild
				/// <summary>
				/// Link from one flow outcome of a task to the task at TaskIndex in the same list.
				/// </summary>
				[Serializable]
				public sealed class FlowInfo:ISerializationDataNesting
				{
					public FlowInfo(){}
					public FlowInfo(FlowDescision Flow, int TaskIndex)
					{
						this.Flow = Flow;
						this.TaskIndex = TaskIndex;
					}
					public FlowDescision Flow;
					public int TaskIndex;

					#region Manual MementoSerialization
					public void SerializeOwnedData(SerializationWriter writer, object context)
					{
						// An empty flag vector is written first, keeping the flags-first layout of
						// the other items; the reader discards it.
						writer.WriteOptimized(default (System.Collections.Specialized.BitVector32));
						writer.WriteOptimized((int)Flow);
						writer.WriteOptimized(TaskIndex);
					}

					public void DeserializeOwnedData(SerializationReader reader, object context)
					{
						reader.ReadOptimizedBitVector32();
						Flow = (FlowDescision)reader.ReadOptimizedInt32();
						TaskIndex = reader.ReadOptimizedInt32();
					}
					#endregion //Manual MementoSerialization
					#region It.Memento.IMemento Members
					public IEnumerable<It.Memento.Memento.Accessor> GetInternalData()
					{
						yield break;
					}

					public IEnumerable<NestedDataGetter> GetNestedData()
					{
						yield break;
					}
					#endregion //IMemento Members
				}
				#endregion //Store the connections for the connection rebuild
			}//TaskInfo
			/// <summary>
			/// Description of a task variable: its name, its type as an object and/or a name, and
			/// its serialized init value.
			/// </summary>
			[Serializable]
			public sealed class VariableInfo :ISerializationDataNesting
			{
				public string Name;
				public Type Type;
				public string TypeFullName;
				public byte[] VariableInitInfo;

				private const int HasName = 1;
				private const int HasType = 2;
				private const int HasTypeFullName = 4;
				private const int HasVariableInitInfo = 8;
				private const int HasVariableInitValue = 16;
				#region Constructors
				public VariableInfo() {}
				/// <summary>
				/// TypeFullName is set from Type.FullName, without the assembly part.
				/// </summary>
				public VariableInfo(string Name, Type Type)
				{
					this.Name = Name;
					this.Type = Type;
					this.TypeFullName = Type.FullName;
				}
				public VariableInfo(string Name, string TypeFullName)
				{
					this.Name = Name;
					this.TypeFullName = TypeFullName;
				}
				#endregion //Constructors
				#region (de)sert
				private System.Collections.Specialized.BitVector32 GetSerializationFlags()
				{
					System.Collections.Specialized.BitVector32 Result = new System.Collections.Specialized.BitVector32();
					Result[HasName] = !string.IsNullOrEmpty(Name);
					Result[HasType] = Type != null;
					Result[HasTypeFullName] = !string.IsNullOrEmpty(TypeFullName);
					// As for tasks, a zero-length init buffer is not written and reads back as
					// null.
					Result[HasVariableInitInfo] = VariableInitInfo != null && VariableInitInfo.Length > 0;
					return Result;
				}
				public void SerializeOwnedData(SerializationWriter writer, object context)
				{
					System.Collections.Specialized.BitVector32 SerializationFlags = GetSerializationFlags();
					writer.WriteOptimized(SerializationFlags);
					if(SerializationFlags[HasName])
						writer.WriteOptimized(Name);
					if(SerializationFlags[HasType])
						writer.WriteOptimized(Type);
					if(SerializationFlags[HasTypeFullName])
						writer.WriteOptimized(TypeFullName);
					if(SerializationFlags[HasVariableInitInfo])
					{
						writer.WriteOptimized(VariableInitInfo.Length);
						writer.WriteBytesDirect(VariableInitInfo);
					}
				}
				public void DeserializeOwnedData(SerializationReader reader, object context)
				{
					System.Collections.Specialized.BitVector32 SerializationFlags = reader.ReadOptimizedBitVector32();
					if(SerializationFlags[HasName])
						Name = reader.ReadOptimizedString();
					if(SerializationFlags[HasType])
						Type = reader.ReadOptimizedType();
					if(SerializationFlags[HasTypeFullName])
						TypeFullName = reader.ReadOptimizedString();
					if(SerializationFlags[HasVariableInitInfo])
					{
						VariableInitInfo = reader.ReadBytesDirect(reader.ReadOptimizedInt32());
					}
				}
				#endregion //(de)sert functions
				#region It.Memento.IMemento Members

				public IEnumerable<It.Memento.Memento.Accessor> GetInternalData()
				{
					if (VariableInitInfo != null)
						yield return new It.Memento.Memento.Accessor(delegate() {return VariableInitInfo; }, delegate (byte[] data){ VariableInitInfo = data; });
				}

				public IEnumerable<NestedDataGetter> GetNestedData()
				{
					yield break;
				}

				#endregion //IMemento Members
			}//variableInfo
			#endregion //Subinfos (De)serialization functions
			#endregion //Main Data (de)serialization functions

		}//TaskListInfo
		/// <summary>
		/// Group of slots across several task lists that share one resolved access. AccessName is
		/// the source name, and each User points to a state position and a source position inside
		/// that state.
		/// </summary>
		[Serializable]
		internal sealed class LoaderOptimization : ISerializationDataNesting
		{
			internal string AccessName;
			internal User[] Users;

			private const int HasAccessName = 1;
			private const int HasUsers = 2;
			/// <summary>
			/// Set only when there are users; a single user is then written without a count.
			/// </summary>
			private const int HasOnlyOneUser = 4;

			public LoaderOptimization()
			{}
			internal LoaderOptimization(string Name, User[] Users)
			{
				this.AccessName = Name;
				this.Users = Users;
			}
			/// <summary>
			/// Position of one slot: the index of the state or task list, and the index into that
			/// state's EventSource or PropertySource.
			/// </summary>
			[Serializable]
			internal struct User:ISerializationDataNesting
			{
				internal User(int TaskListIndex, int TaskListInfoSourceIndex)
				{
					this.TaskListIndex = TaskListIndex;
					this.TaskListInfoSourceIndex = TaskListInfoSourceIndex;
				}
				internal int TaskListIndex;
				internal int TaskListInfoSourceIndex;
				#region (de)sert functions
				public void SerializeOwnedData(SerializationWriter writer, object context)
				{
					writer.WriteOptimized(default(System.Collections.Specialized.BitVector32));
					writer.WriteOptimized(TaskListIndex);
					writer.WriteOptimized(TaskListInfoSourceIndex);
				}
				public void DeserializeOwnedData(SerializationReader reader, object context)
				{
					reader.ReadOptimizedBitVector32();
					TaskListIndex = reader.ReadOptimizedInt32();
					TaskListInfoSourceIndex = reader.ReadOptimizedInt32();
				}
				#endregion //(de)sert functions
				#region It.Memento.IMemento Members
				public IEnumerable<It.Memento.Memento.Accessor> GetInternalData()
				{
					yield break;
				}

				public IEnumerable<NestedDataGetter> GetNestedData()
				{
					yield break;
				}
				#endregion //IMemento Members
			}
			#region IConfigUserCollection Members
			private System.Collections.Specialized.BitVector32 GetSerializationFlags()
			{
				System.Collections.Specialized.BitVector32 Result = new System.Collections.Specialized.BitVector32();
				Result[HasAccessName] = !string.IsNullOrEmpty(AccessName);
				Result[HasUsers] = Users != null && Users.Length > 0;
				if(Result[HasUsers])
					Result[HasOnlyOneUser] = Users.Length == 1;
				return Result;
			}
			public void SerializeOwnedData(SerializationWriter writer, object context)
			{
				System.Collections.Specialized.BitVector32 SerializationFlags = GetSerializationFlags();
				writer.WriteOptimized(SerializationFlags);
				if(SerializationFlags[HasAccessName])
					writer.WriteOptimized(AccessName);
				if(SerializationFlags[HasUsers])
				{
					if(SerializationFlags[HasOnlyOneUser])
						Users[0].SerializeOwnedData(writer, null);
					else
					{
						writer.WriteOptimized(Users.Length);
						for(int i = 0; i < Users.Length; i++)
						{
							Users[i].SerializeOwnedData(writer, null);
						}
					}
				}
			}

			/// <summary>
			/// Mirrors the writer: for a single user no count is read.
			/// </summary>
			public void DeserializeOwnedData(SerializationReader reader, object context)
			{
				System.Collections.Specialized.BitVector32 SerializationFlags = reader.ReadOptimizedBitVector32();
				if(SerializationFlags[HasAccessName])
					AccessName = reader.ReadOptimizedString();
				if(SerializationFlags[HasUsers])
				{
					if(SerializationFlags[HasOnlyOneUser])
					{
						User tmpu = new LoaderOptimization.User();
						tmpu.DeserializeOwnedData(reader, null);
						Users = new User[]{tmpu};
					}
					else
					{
						Users = new User[reader.ReadOptimizedInt32()];
						for(int i = 0; i < Users.Length; i++)
						{
							User tmpu = new LoaderOptimization.User();
							tmpu.DeserializeOwnedData(reader, null);
							Users[i] = tmpu;
						}
					}
				}
			}
			#endregion //IConfigUserCollection Members

			#region It.Memento.IMemento Members

			public IEnumerable<It.Memento.Memento.Accessor> GetInternalData()
			{
				yield break;
			}

			public IEnumerable<NestedDataGetter> GetNestedData()
			{
				if (this.Users != null)
				{
					foreach (User item in this.Users) 
						yield return new NestedDataGetter(delegate() { return item; });
				}
			}

			#endregion //IMemento Members
		}
	}
}
