/*
 * Holds a set of task lists together with the event and property sources they read, and saves or
 * restores that arrangement as a memento. Slot 0 of both source lists belongs to the logic itself
 * and holds its own variables, and the caller's sources follow it. SetState tears down the old
 * arrangement, rebuilds the variables into slot 0, then builds the task lists against the full
 * source lists. It builds them either one memento at a time or from saved loader optimizations.
 * GetState reverses this, and Dispose disconnects the task lists and disposes every entry of every
 * source collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Threading;
using System.IO;
using IxvoTia.OfficeKit.Business.Configuration;
using IxvoTia.OfficeKit.Business.TypeDescription;
using IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects;
using SimmoTech.Utils.Serialization;
using System.Collections.Specialized;
using IxvoTia.OfficeKit.Business.Validation;
using IxvoTia.OfficeKit.Business.BusinessObjects;

using static IxvoTia.OfficeKit.Business.TypeDescription.BusinessEventArrays;
using IxvoTia.OfficeKit.Memento;

namespace IxvoTia.OfficeKit.Business.Logic
{
    public partial class BusinessLogic : IMementoOwner, IDisposable
    {
        #region variables

        /// <summary>
        /// Name of the slot-0 variable that InvokeInitializeTrigger writes to.
        /// BusinessLogicVariable treats a variable with this name specially: it always reads false
        /// and exposes only a single trigger event.
        /// </summary>
        public const string InitTriggerPropertyName = "_BLInitTrigger";
        /// <summary>
        /// Index 0 is created by the constructor and filled with variable events by SetState.
        /// Entries from index 1 on are the caller's sources, handed to every task list.
        /// </summary>
        protected List<IEventAccessCollection> EventSources;
        /// <summary>
        /// Same layout as EventSources: index 0 holds the logic's own variables, which GetState
        /// saves and SetStateImpl1 clears.
        /// </summary>
        protected List<IPropertyAccessCollection> PropertySources;
        /// <summary>
        /// Not used by this class directly; it is handed to every task list it creates.
        /// </summary>
        private ReaderWriterLock BLSync;

        protected List<TaskList> TaskLists;
        /// <summary>
        /// Kept so that task lists built by a later SetState get the same DebugMode.
        /// </summary>
        private bool _UseDebugger;

        #endregion

        #region Constructors

        /// <summary>
        /// Builds new source lists with a fresh, empty collection at index 0 ahead of the caller's
        /// entries. The caller's list objects are not kept, and SetState later fills and clears
        /// only index 0.
        /// </summary>
        public BusinessLogic(List<IEventAccessCollection> EventSources, List<IPropertyAccessCollection> PropertySources, ReaderWriterLock BLSync)
        {
            this.EventSources = new List<IEventAccessCollection>();
            this.EventSources.Add(new IEventAccessCollection());
            this.EventSources.AddRange(EventSources);
            this.PropertySources = new List<IPropertyAccessCollection>();
            this.PropertySources.Add(new IPropertyAccessCollection());
            this.PropertySources.AddRange(PropertySources);

            this.BLSync = BLSync;
        }
        /// <summary>
        /// The basic constructor runs first so slot 0 exists. A null or foreign memento makes
        /// SetState return false, and this constructor then throws ArgumentException.
        /// </summary>
        public BusinessLogic(List<IEventAccessCollection> EventSources, List<IPropertyAccessCollection> PropertySources, IMemento BusinessLogicInfo, ReaderWriterLock BLSync)
            : this(EventSources, PropertySources, BLSync)
        {
            if (!SetState(BusinessLogicInfo))
                throw new ArgumentException("Wrong Type or null!", "BusinessLogicInfo");
        }

        /// <summary>
        /// For a BusinessLogicVariable with this name, reads always give false. The false write
        /// therefore changes nothing, and the true write raises BeforeChange and AfterChange, which
        /// fires its _Triggered event. Because reads stay false, every later call fires it again.
        /// Returns false when the trigger is missing or not writable.
        /// </summary>
        internal bool InvokeInitializeTrigger()
        {
            if (GetInitTriggerProperty() is IPropertyAccessSetValue)
            {
                IPropertyAccessSetValue tr = (IPropertyAccessSetValue)GetInitTriggerProperty();
                tr.Value = false;
                tr.Value = true;
                
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Searches only slot 0, the logic's own variables; null or empty source lists yield null.
        /// </summary>
        private IPropertyAccess GetInitTriggerProperty()
        {
            if (PropertySources == null) return null;
            if (PropertySources.Count == 0) return null;
            if (PropertySources[0].Contains(InitTriggerPropertyName))
                return PropertySources[0][InitTriggerPropertyName];
            else return null;
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Memento of a whole logic: one memento per task list, optional loader optimizations and
        /// the mementos of the slot-0 variables. It is written as a flag word followed by only the
        /// flagged parts.
        /// </summary>
        [Serializable]
        protected class BusinessLogicInfo : NoInternalDataMemento, IOwnedDataSerializableAndRecreatable, IOwnedDataSerializable, ISerializationDataNesting
        {
            public IMemento[] TaskListInfos;
            internal TaskList.LoaderOptimization[] EventOptimization;
            internal TaskList.LoaderOptimization[] PropertyOptimization;
            internal IMemento[] BLVariableInfos;

            /// <summary>
            /// Bit masks used as BitVector32 indexers, each selecting one bit of the flag word.
            /// </summary>
            private const int HasTaskListInfos = 0x1;
            private const int HasOptimizations = 0x2;
            private const int HasBLVariables = 0x4;

            public BusinessLogicInfo() { }

            /// <summary>
            /// Captures each task list's state in list order, so TaskListInfos[k] belongs to
            /// TaskLists[k].
            /// </summary>
            public BusinessLogicInfo(TaskList[] TaskLists)
            {
                TaskListInfos = new IMemento[TaskLists.Length];
                for (int k = 0; k < TaskLists.Length; k++)
                {
                    TaskListInfos[k] = TaskLists[k].GetState();
                }
            }

            public override Type MementoOwnerType { get { return typeof(BusinessLogic); } }

            /// <summary>
            /// Optimizations are flagged only when task lists exist. Variables are flagged on their
            /// own, so a logic with no task lists still writes its variables.
            /// </summary>
            private BitVector32 GetSerializationFlags()
            {
                BitVector32 flags = new BitVector32();
                // Example: two task mementos, three event optimizations and an empty property
                // optimization array give 0x1. The optimizations are then not written, and a
                // restore takes the simple path.
                flags[HasTaskListInfos] = (TaskListInfos != null && TaskListInfos.Length != 0);
                if (flags[HasTaskListInfos])
                {
                    flags[HasOptimizations] = ((EventOptimization != null) && (PropertyOptimization != null) && (EventOptimization.Length != 0) && (PropertyOptimization.Length != 0));
                }
                flags[HasBLVariables] = (BLVariableInfos != null) && (BLVariableInfos.Length != 0);
                return flags;
            }

            /// <summary>
            /// Layout: the flag word; then, if there are task lists, their count and mementos,
            /// followed by the event and property optimizations if flagged, each as count then
            /// entries; then, if there are variables, their count and mementos. Every count
            /// precedes its items so the reader can size its arrays first.
            /// </summary>
            public void SerializeOwnedData(SerializationWriter writer, object context)
            {
                BitVector32 flags = GetSerializationFlags();

                writer.WriteOptimized(flags);

                if (flags[HasTaskListInfos])
                {
                    writer.WriteOptimized(TaskListInfos.Length);
                    for (int k = 0; k < TaskListInfos.Length; k++)
                    {
                        writer.WriteObject(TaskListInfos[k]);
                    }
                    if (flags[HasOptimizations])
                    {
                        writer.WriteOptimized(EventOptimization.Length);
                        for (int k = 0; k < EventOptimization.Length; k++)
                        {
                            writer.WriteObject(EventOptimization[k]);
                        }
                        writer.WriteOptimized(PropertyOptimization.Length);
                        for (int k = 0; k < PropertyOptimization.Length; k++)
                        {
                            writer.WriteObject(PropertyOptimization[k]);
                        }
                    }

                }

                if (flags[HasBLVariables])
                {
                    writer.WriteOptimized(BLVariableInfos.Length);
                    for (int k = 0; k < BLVariableInfos.Length; k++)
                    {
                     writer.WriteObject(BLVariableInfos[k]);
                    }
                }
            }

            /// <summary>
            /// Must read in exactly the order SerializeOwnedData writes. Parts whose flag is clear
            /// stay null, and SetState treats those as empty arrays or as absent optimizations.
            /// </summary>
            public void DeserializeOwnedData(SerializationReader reader, object context)
            {
                BitVector32 flags = reader.ReadOptimizedBitVector32();

                if (flags[HasTaskListInfos])
                {
                    TaskListInfos = new IMemento[reader.ReadOptimizedInt32()];
                    for (int k = 0; k < TaskListInfos.Length; k++)
                    {
                        TaskListInfos[k] = (IMemento)reader.ReadObject();
                    }

                    if (flags[HasOptimizations])
                    {
                        EventOptimization = new TaskList.LoaderOptimization[reader.ReadOptimizedInt32()];
                        for (int k = 0; k < EventOptimization.Length; k++)
                        {
                            EventOptimization[k] = (TaskList.LoaderOptimization)reader.ReadObject();
                            
                        }
                        PropertyOptimization = new TaskList.LoaderOptimization[reader.ReadOptimizedInt32()];
                        for (int k = 0; k < PropertyOptimization.Length; k++)
                        {
                            PropertyOptimization[k] = (TaskList.LoaderOptimization)reader.ReadObject();
                        }
                    }

                }

                if (flags[HasBLVariables])
                {
                    BLVariableInfos = new IMemento[reader.ReadOptimizedInt32()];
                    for (int k = 0; k < BLVariableInfos.Length; k++)
                    {
                        BLVariableInfos[k] = (IMemento)reader.ReadObject();
                    }
                }
            }

            #region ISerializationDataNesting Members

            /// <summary>
            /// Yields one getter per entry, array by array in field order. C# scopes the foreach
            /// variable per iteration, so each lambda returns its own item.
            /// </summary>
            public override IEnumerable<NestedDataGetter> GetNestedData()
            {
                if (TaskListInfos != null)
                {
                    foreach (var item in TaskListInfos)
                        yield return new NestedDataGetter(() => item);
                }
                if (EventOptimization != null)
                {
                    foreach (var item in EventOptimization)
                        yield return new NestedDataGetter(() => item);
                }
                if (PropertyOptimization != null)
                {
                    foreach (var item in PropertyOptimization)
                        yield return new NestedDataGetter(() => item);
                }
                if (BLVariableInfos != null)
                {
                    foreach (var item in BLVariableInfos)
                        yield return new NestedDataGetter(() => item);
                }
            }

            #endregion
        }


        /// <summary>
        /// Combines the task list states with the states of every slot-0 entry that is an
        /// IMementoOwner; other slot-0 entries are not saved. The loader optimizations are computed
        /// from the task list mementos just taken.
        /// </summary>
        public IMemento GetState()
        {
            var BusinessLogicInfo = new BusinessLogicInfo(TaskLists.ToArray());
            List<IMemento> BLVariableInfos = new List<IMemento>();
            foreach (IPropertyAccess a in PropertySources[0])
            {
                if (a is IMementoOwner)
                {
                    BLVariableInfos.Add(((IMementoOwner)a).GetState());
                }
            }
            BusinessLogicInfo.BLVariableInfos = BLVariableInfos.ToArray();
            TaskList.GetLoaderOptimizations(BusinessLogicInfo.TaskListInfos, out BusinessLogicInfo.EventOptimization, out BusinessLogicInfo.PropertyOptimization);

            return BusinessLogicInfo;
        }

        /// <summary>
        /// Null or foreign mementos return false before anything is changed. Otherwise order
        /// matters: old task lists are disconnected and slot 0 emptied, variables are rebuilt into
        /// slot 0, and task lists are built last, against source lists that already hold the new
        /// variables and their events.
        /// </summary>
        public bool SetState(IMemento State)
        {
            if (State == null) return false;
            BusinessLogicInfo BLI = State as BusinessLogicInfo;
            if (BLI == null) return false;
            SetStateImpl1();



            SetStateImpl_BLVarSources<BusinessLogicVariable>(BLI);

            // The optimized path needs both arrays. A memento saved without task lists, or
            // converted for domain crossing, has them null and is restored one task list at a
            // time.
            if (BLI.EventOptimization == null || BLI.PropertyOptimization == null)
            {
                SetStateImpl2Simple<TaskList>(BLI);
            }
            else
            {
                SetStateImpl2Optimized<TaskList>(BLI);
            }
            return true;
        }

        /// <summary>
        /// Each existing task list is disconnected before it is dropped. Slot 0 of both sources is
        /// cleared only when the property slot holds entries.
        /// </summary>
        protected void SetStateImpl1()
        {
            if (TaskLists != null)
            {
                foreach (TaskList tl in TaskLists)
                {
                    tl.Disconnect();
                }
                TaskLists.Clear();
            }

            if (PropertySources[0].Count > 0)
            {
                PropertySources[0].Clear();

                EventSources[0].Clear();
            }
        }
        
        /// <summary>
        /// Virtual and generic so a derived logic can restore its variables as its own subclass of
        /// BusinessLogicVariable.
        /// </summary>
        protected virtual void SetStateImpl_BLVarSources<BusinessLogicVariableType>(BusinessLogicInfo BLI)
            where BusinessLogicVariableType : BusinessLogicVariable, new()
        {
            
            // A memento read back with no variables flag leaves BLVariableInfos null, which is
            // treated as empty.
            foreach (IMemento state in BLI.BLVariableInfos ?? new IMemento[0])
            {
                // Each variable is created, restored from its memento and added to property slot
                // 0, and its events go to event slot 0. For the init trigger, Events is the single
                // _Triggered event, so only that one is registered.
                BusinessLogicVariable var = new BusinessLogicVariableType();
                ((IMementoOwner)var).SetState(state);
                PropertySources[0].Add(var);
                foreach (IEventAccess e in var.Events)
                {
                    EventSources[0].Add(e);
                }
            }
        }

        /// <summary>
        /// Builds all task lists in one call from the states and saved optimizations, passing the
        /// debug flag and the shared lock.
        /// </summary>
        protected void SetStateImpl2Optimized<TaskListType>(BusinessLogicInfo BLI)
            where TaskListType:TaskList, new()
        {
            TaskLists = new List<TaskList>(TaskList.CreateTaskListsFromStates<TaskListType>(
                EventSources, PropertySources, BLI.TaskListInfos, BLI.EventOptimization,
                BLI.PropertyOptimization, _UseDebugger, BLSync));
            
        }

        /// <summary>
        /// Creates one TaskListType per memento, in order, connects it to the full source lists
        /// with Init, then restores it. A null TaskListInfos gives an empty list.
        /// </summary>
        protected void SetStateImpl2Simple<TaskListType>(BusinessLogicInfo BLI)
            where TaskListType : TaskList, new()
        {
            TaskLists = new List<TaskList>();
            // 2.) erstelle und Initialisiere die TaskLists! (setze TriggerEvents)
            foreach (IMemento state in BLI.TaskListInfos ?? new IMemento[0])
            {
                TaskList nTL = new TaskListType();
                nTL.Init(EventSources, PropertySources, BLSync);

                // A task list that rejects its memento aborts the restore with an exception.
                // TaskLists then holds only the task lists built before it.
                if (!nTL.SetState(state))
                {
                    throw new Exception("TaskList could not be initialized!");
                }
                TaskLists.Add(nTL);
                nTL.DebugMode = _UseDebugger;
            }
        }

        public void SerializeState(string Path)
        {
            IMemento BusinessLogicInfo = GetState();
            BusinessLogicInfo.SerializeToDisk(Path);
        }

        /// <summary>
        /// Returns SetState's result, so a file holding another memento type gives false.
        /// </summary>
        public bool DeserializeState(string Path)
        {
            IMemento BusinessLogicInfo = Memento.Memento.Deserializer.FromDisk(Path, false);
            return SetState(BusinessLogicInfo);
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Each field is copied to a local and set to null before its contents are released, so a
        /// second call finds null and does nothing. Entries of every source collection are
        /// disposed, including the caller's collections from index 1, and null collections are
        /// skipped.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Dispose managed resources (IDisposable).
                List<TaskList> TaskLists = this.TaskLists;
                if (TaskLists != null)
                {
                    this.TaskLists = null;
                    foreach (TaskList tl in TaskLists)
                    {
                        tl.Disconnect();
                    }
                    TaskLists.Clear();
                }
                List<IEventAccessCollection> EventSources = this.EventSources;
                if (EventSources != null)
                {
                    this.EventSources = null;
                    foreach (IEventAccessCollection eventS in EventSources)
                    {
                        if (eventS != null)
                        {
                            foreach (IEventAccess b in eventS)
                            {
                                b.Dispose();
                            }
                            eventS.Clear();
                        }
                    }
                    EventSources.Clear();
                }
                List<IPropertyAccessCollection> PropertySources = this.PropertySources;
                if (PropertySources != null)
                {
                    this.PropertySources = null;
                    foreach (IPropertyAccessCollection propS in PropertySources)
                    {
                        if (propS != null)
                        {
                            foreach (IPropertyAccess a in propS)
                            {
                                a.Dispose();
                            }
                            propS.Clear();
                        }
                    }
                    PropertySources.Clear();
                }
            }
        }

        #endregion

        #region Comulation Logic
        /// <summary>
        /// Stores the flag and pushes it to the current task lists only when it changes. Task lists
        /// built later by SetState pick it up.
        /// </summary>
        internal void UseDebugger(bool value)
        {
            if (value != _UseDebugger)
            {
                _UseDebugger = value;
                if (TaskLists != null)
                {
                    foreach (TaskList tl in TaskLists)
                    {
                        tl.DebugMode = value;
                    }
                }
            }
        }

        #endregion

        #region Domain Crossing Logic

        /// <summary>
        /// Rewrites the task list mementos inside the given memento in place, so the caller's
        /// object is changed and returned. A task list that cannot be converted throws, and any
        /// memento other than BusinessLogicInfo yields null.
        /// </summary>
        internal static IMemento ConvertSettingsForDomainCrossing(IMemento Config)
        {
            if (Config is BusinessLogicInfo)
            {
                BusinessLogicInfo BLInfo = (BusinessLogicInfo)Config;
                var TLInfos = BLInfo.TaskListInfos;
                for (int k = 0; k < BLInfo.TaskListInfos.Length; k++)
                {
                    var newTLInfo = TaskList.ConvertSettingsForDomainCrossing(TLInfos[k]);
                    if (newTLInfo == null)
                        throw new Exception("TaskList cannot be translated for Domain crossing!");
                    TLInfos[k] = newTLInfo;
                }
                // With both optimizations cleared, SetState rebuilds the converted task lists one
                // by one through SetStateImpl2Simple.
                BLInfo.PropertyOptimization = null;
                BLInfo.EventOptimization = null;
                return BLInfo;
            }
            else return null;
        }

        #endregion

        #region Naming Infos

        /// <summary>
        /// Carries one naming memento per task list, paired by index with TaskLists.
        /// </summary>
        [Serializable]
        protected class BusinessLogicNames: NoInternalDataMemento
        {
            public IMemento[] TaskListNamingInfos;

            public override Type MementoOwnerType
            {
                get { return typeof(BusinessLogic); }
            }

            public override IEnumerable<NestedDataGetter> GetNestedData()
            {
                if (TaskListNamingInfos != null)
                {
                    foreach (var item in TaskListNamingInfos)
                        yield return new NestedDataGetter(() => item);
                }
            }
        }

        /// <summary>
        /// Returns false for a foreign memento or when the number of naming entries differs from
        /// the number of task lists. Names are applied in order, and the loop stops at the first
        /// task list that rejects its entry.
        /// </summary>
        public static bool SetNamingInfos(BusinessLogic TargetBL, IMemento NamingInfos)
        {
            BusinessLogicNames Names = NamingInfos as BusinessLogicNames;
            if (Names == null) return false;
            if (Names.TaskListNamingInfos.Length != TargetBL.TaskLists.Count) return false;
            bool suc = true;
            int k = 0;
            for (; (k < Names.TaskListNamingInfos.Length)&& suc; k++)
            {
                suc = TaskList.SetNames(TargetBL.TaskLists[k], Names.TaskListNamingInfos[k]);
            }
            // The loop increments k after the failing pass, so the reported number is one-based: a
            // failure on the first task list reports Nr. 1.
            if (!suc)
                throw new Exception("Setting Naming Infos failed for TaskList Nr. " + k + "!");
            return true;
        }

        /// <summary>
        /// Collects each task list's names in list order, the order SetNamingInfos pairs them by.
        /// </summary>
        public static IMemento GetNamingInfos(BusinessLogic TargetBL)
        {
            var Names = new BusinessLogicNames();
            Names.TaskListNamingInfos = new IMemento[TargetBL.TaskLists.Count];
            for (int k = 0; k < Names.TaskListNamingInfos.Length; k++)
            {
                Names.TaskListNamingInfos[k] = TaskList.GetNames(TargetBL.TaskLists[k]);
            }
            return Names;
        }

        #endregion

        #region Support for external controlled Logic



        /// <summary>
        /// [Experimental!] Suspends all Events of the Business Logic. This method can be used to handle complex input to a 
        /// logic, where you want to react on changes only once after all changes are made (calculation speed multiplies
        /// by just ignoring inserted changes for complex logic parts)
        /// </summary>
        public void SuspendEvents()
        {
            // Each task list suspends its own trigger events. ResumeEvents resumes them in the
            // same list order.
            foreach (TaskList tl in TaskLists)
            {
                tl.SuspendTriggerEvents();
            }
        }

        /// <summary>
        /// after SuspendEvents, call ResumeEvents() to clear the event queue and continuing the logic towards the business
        /// data. -> 1.SuspendEvents(); 2.Enter Data; 3,ResumeEvents(); -> Committed data is set according to entered data.
        /// </summary>
        public void ResumeEvents()
        {
            foreach (TaskList tl in TaskLists)
            {
                tl.ResumeTriggerEvents();
            }
        }
        #endregion

    }
}
