/*
 * A value-holding property that acts as a business logic variable. Reads and writes go through get
 * and set, which raise before/after events, and each event is wrapped in a BLVarEvent exposed
 * through Events. A variable named InitTriggerPropertyName always reads false and exposes only one
 * event, raised after each change, so writing true fires it every time. State is saved as a
 * BLVariableInfo with the name, type and serialized initial value, and SetState restores the value
 * from that buffer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IxvoTia.OfficeKit.Business.TypeDescription;
using IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects;
using static IxvoTia.OfficeKit.Business.TypeDescription.BusinessEventArrays;
using SimmoTech.Utils.Serialization;
using System.Collections.Specialized;
using IxvoTia.OfficeKit.Business.Validation;
using IxvoTia.OfficeKit.Business.BusinessObjects;
using IxvoTia.OfficeKit.Memento;
using IxvoTia.OfficeKit.Business.Configuration;



namespace IxvoTia.OfficeKit.Business.Logic
{
    public partial class BusinessLogic
    {
        /// <summary>
        /// Sits in property slot 0 of a BusinessLogic and is its own event provider and validation
        /// manager. The constructor creates its six event accesses, while Name, PropertyType and
        /// the initial value come from SetState.
        /// </summary>
        protected class BusinessLogicVariable: PropertyAccess, IPropertyAccessGetSetValue, IPropertyAccessGetValue, IPropertyAccessSetValue, IEventAccessProvider, IMementoOwner, IValidationManager
        {
            /// <summary>
            /// Backing store: only set, SetInitInfo and Dispose assign it, and reads go through
            /// _value.
            /// </summary>
            private object __value;

            #region Events

            /// <summary>
            /// For the init trigger the stored value is ignored and false is returned. Example:
            /// writing true compares true with false, so the change goes through and AfterChange
            /// fires. The next read is false again, so writing true a second time fires once more,
            /// while writing false never fires.
            /// </summary>
            private object _value
            {
                get
                {       
                    // check, if its value trigger
                    if (this.Name.Equals(InitTriggerPropertyName))
                    {
                        return false;
                    }
                    // no? then proceed
                    else {
                        return __value;
                    }
                }
            }

            /// <summary>
            /// Created on first use of TriggerEvent; it holds one BLVarEvent subscribed to
            /// AfterChange.
            /// </summary>
            IEventAccessCollection _TriggerEvent;
            /// <summary>
            /// The six event accesses built by the constructor, in supportedEventTypes order.
            /// </summary>
            IEventAccessCollection _Events;
            /// <summary>
            /// The buffer last accepted by SetInitInfo, which GetState writes back unchanged.
            /// </summary>
            private byte[] _InitValueSerialized;
            private string _InitValueAsString;

            #region EventMethods and events


            /// <summary>
            /// Implemented via override by this class. This is the only event that is not implemented via delegates
            /// </summary>
            /// <returns></returns>
            public override object get()
            {
                // BeforeGet and AfterGet are both raised before the value is read, so a handler
                // that writes the variable during either one changes what is returned. The
                // constructor subscribes a BLVarEvent to each of the six events.
                OnBeforeGet();

                OnAfterGet();

                return _value;
            }


            /// <summary>
            /// Implemented via override by this class. This is the only event that is not implemented via delegates
            /// </summary>
            /// <param name="value"></param>
            public override void set(object value)
            {
                // ggf. weiter verändern
                if (!object.Equals(value, _value))
                {
                    // Writing the current value raises no event at all. BeforeChange handlers
                    // receive the old and proposed values and may replace newValue. Example: the
                    // value is 5, set(7) is called, and a handler rewrites newValue to 5. The
                    // second comparison then finds no change, nothing is stored and AfterChange is
                    // not raised.
                    BeforePropertySetExtraArg BPSEA = new BeforePropertySetExtraArg(_value, value);

                    // members of business logic can change value, so first check...
                    OnBeforeChange(BPSEA);
                    if (!object.Equals(BPSEA.newValue, _value))
                    {
                        // set the value if changed.
                        __value = BPSEA.newValue;
                        OnAfterChange();
                    }
                }
            }


            #region OnEventMethods

            private void OnAfterGet()
            {
                AfterGet(this, EventArgs.Empty);
            }

            private void OnBeforeGet()
            {
                BeforeGet(this, EventArgs.Empty);
            }

            private void OnBeforeChange(BeforePropertySetExtraArg ChangedEventArgs)
            {
                BeforeChange(this, ChangedEventArgs);
            }

            private void OnAfterChange()
            {
                AfterChange(this, EventArgs.Empty);
            }

            #endregion

            #endregion

            #region Implementation of IEventAccessProvider

            /// <summary>
            /// Subscribed by BLVarEvent.init. Validating and Validated are also reachable through
            /// the explicit IValidationManager events.
            /// </summary>
            protected event EventHandler<EventArgs> AfterGet;
            protected event EventHandler<EventArgs> BeforeGet;
            protected event EventHandler<BeforePropertySetExtraArg> BeforeChange;
            protected event EventHandler<EventArgs> AfterChange;
            protected event ValidatingEventHandler Validating;
            protected event ValidatedEventHandler Validated;


            /// <summary>
            /// The variable validates itself, so validation requests reach isValid on this
            /// instance.
            /// </summary>
            public override IValidationManager ValidationManager { get { return this; } }

            #endregion

            #endregion

            #region constructors


            /// <summary>
            /// Event accesses are created before Name is known. Their names are computed on each
            /// read of BLVarEvent.Name, so they follow a later Name assignment.
            /// </summary>
            public BusinessLogicVariable(): base()
            {
                CreateEventAccesses();
            }

            #endregion

            #region Dispose

            /// <summary>
            /// base.Dispose runs first, then the trigger collection is detached and its events
            /// disposed. Each BLVarEvent disposes its owner, so this re-enters here and then finds
            /// _TriggerEvent null. Clearing the six event fields drops all BLVarEvent
            /// subscriptions; the _Events collection itself is not disposed here.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                base.Dispose(disposing);
                if (disposing)
                {
                    var triggerEvent = _TriggerEvent;

                    if (triggerEvent != null)
                    {
                        _TriggerEvent = null;
                        foreach (var e in triggerEvent)
                        {
                            e.Dispose();
                        }
                        triggerEvent.Clear();
                    }
                    __value = null;
                    _InitValueSerialized = null;
                    _InitValueAsString = null;

                    this.Validated = null;
                    this.Validating = null;
                    this.AfterChange = null;
                    this.BeforeChange = null;
                    this.BeforeGet = null;
                    this.AfterGet = null;
                }
            }

            #endregion

            

            #region Event Accesses

            /// <summary>
            /// This order is the order of the event accesses in _Events.
            /// </summary>
            static EventTypes[] supportedEventTypes = new EventTypes[]{
                EventTypes.beforeGet,
                EventTypes.afterGet,
                EventTypes.beforeChange,
                EventTypes.afterChange,
                EventTypes.validated,
                EventTypes.validating};

            /// <summary>
            /// Subscribes to one of its owner's events and reports each raise through Trigger,
            /// exposing that raise's arguments while Trigger runs.
            /// </summary>
            protected class BLVarEvent : IEventAccess, IEventReciever
            {
                BusinessLogicVariable Owner;
                string NamePostfix;

                System.EventArgs _EventArgs;
                Type _EventArgsType;
                EventAccessCategory _EventCategory;

                public BLVarEvent() { }

                /// <summary>
                /// Dispose(false) does nothing, because all the work sits in the disposing branch.
                /// </summary>
                ~BLVarEvent()
                {
                    Dispose(false);
                }

                #region  Dispose(...)

                public void Dispose()
                {
                    Dispose(true);
                    GC.SuppressFinalize(this);
                }

                /// <summary>
                /// Also disposes the owner variable, so disposing any one event access disposes the
                /// whole variable.
                /// </summary>
                protected virtual void Dispose(bool disposing)
                {
                    if (disposing)
                    {
                        Trigger = null;
                        _EventArgs = null;
                        NamePostfix = null;
                        if (Owner != null)
                        {
                            Owner.Dispose();
                            Owner = null;
                        }
                    }
                }
                #endregion

                /// <summary>
                /// Initializes the Event.
                /// </summary>
                /// <param name="Owner">BusinessLogicVariable</param>
                /// <param name="EventType">Type of event that is made public.</param>
                public void init(BusinessLogicVariable Owner, EventTypes EventType)
                {
                    // The switch chooses the argument type, the category and which owner event to
                    // subscribe to. The postfix is "_" plus the event type name. Any value
                    // matching none of the six cases takes the default branch: it subscribes to
                    // AfterChange with the postfix "_Triggered" and the TriggerAction category.
                    this.Owner = Owner;
                    NamePostfix = "_" + EventType.ToString();
                    switch (EventType)
                    {
                        case EventTypes.beforeGet:
                            _EventArgsType = typeof(EventArgs);
                            _EventCategory = EventAccessCategory.ProvideValue;
                            Owner.BeforeGet += this.EventReceiver;
                            break;
                        case EventTypes.afterGet:
                            _EventArgsType = typeof(EventArgs);
                            _EventCategory = EventAccessCategory.ProvideValue;
                            Owner.AfterGet += this.EventReceiver;
                            break;
                        case EventTypes.beforeChange:
                            _EventArgsType = typeof(BeforePropertySetExtraArg);
                            _EventCategory = EventAccessCategory.ProvideValue;
                            Owner.BeforeChange += this.EventReceiver;
                            break;
                        case EventTypes.afterChange:
                            _EventArgsType = typeof(EventArgs);
                            _EventCategory = EventAccessCategory.ProvideValue;
                            Owner.AfterChange += this.EventReceiver;
                            break;
                        case EventTypes.validated:
                            _EventArgsType = typeof(ValidationEventArgs);
                            _EventCategory = EventAccessCategory.ValidateValue;
                            Owner.Validated += this.EventReceiver;
                            break;
                        case EventTypes.validating:
                            _EventArgsType = typeof(ValidationEventArgs);
                            _EventCategory = EventAccessCategory.ValidateValueCancel;
                            Owner.Validating += this.EventReceiver;
                            break;
                        default:
                            _EventArgsType = typeof(EventArgs);
                            Owner.AfterChange += this.EventReceiver;
                            NamePostfix = "_Triggered";
                            _EventCategory = EventAccessCategory.TriggerAction;
                            break;
                    }
                }


                #region IEvent Members

                /// <summary>
                /// Non-null only while EventReceiver is running Trigger, so it is meaningful only
                /// inside a Trigger handler.
                /// </summary>
                public EventArgs EventArgs
                {
                    get { return _EventArgs; }
                }

                public Type EventArgsType
                {
                    get { return _EventArgsType; }
                }

                public EventAccessCategory EventCategory
                {
                    get { return _EventCategory; }
                }

                #endregion

                

                public object sender
                {
                    get { return Owner; }
                }

                

                #region IEvent Members


                public event TaskTriggeringEventHandler Trigger;

                #endregion

                #region IAccess
                /// <summary>
                /// Built on each read. For example, a variable named Total gives Total_afterChange
                /// for the afterChange access.
                /// </summary>
                public string Name
                {
                    get
                    {
                        return this.Owner.Name + this.NamePostfix;
                    }
                }

                #endregion

                /// <summary>
                /// Does nothing when Trigger has no subscribers. Otherwise the arguments are stored
                /// only for the duration of the Trigger call and cleared afterwards.
                /// </summary>
                public void EventReceiver(object sender, EventArgs Args)
                {
                    if (Trigger != null)
                    {
                        _EventArgs = Args;
                        Trigger(this);
                        _EventArgs = null;
                    }
                }

                #region IPropertyAccess Members

                /// <summary>
                /// The same object as sender: the variable this access belongs to.
                /// </summary>
                public IPropertyAccess ParentPropertyAccess
                {
                    get
                    {

                        return Owner;
                    }
                }


                #endregion

            }

            #endregion

            #region overrides, copying and serialization

            public override PropertyAccess CreateCopy()
            {
                throw new Exception("The method or operation is not implemented.");
            }

            public override bool hasReadAccess
            {
                get { return true; }
            }

            public override bool hasWriteAccess
            {
                get { return true; }
            }

            /// <summary>
            /// Returns a Trigger Event, that allows Triggering the logic.
            /// </summary>
            IEventAccessCollection TriggerEvent
            {
                // Created on first read and reused afterwards; Dispose sets it back to null.
                get
                {
                    if (_TriggerEvent == null)
                    {
                        _TriggerEvent = CreateTriggerEvent();
                    }
                    return _TriggerEvent;
                }
            }

            /// <summary>
            /// The init trigger exposes only its single trigger event, so BusinessLogic registers
            /// just that one in event slot 0. Every other variable exposes its six events.
            /// </summary>
            public IEventAccessCollection Events
            {
                get
                {
                    if (string.Equals(this.Name, InitTriggerPropertyName))
                    {
                        return this.TriggerEvent;
                    }
                    else
                    {
                        return this._Events;
                    }
                }
            }




            #endregion

            #region IEventAccessProvider Members

            protected virtual void CreateEventAccesses()
            {
                CreateEventAccesses<BLVarEvent>();
            }

            /// <summary>
            /// Generic so a subclass can supply its own BLVarEvent type. One access is created per
            /// entry of supportedEventTypes.
            /// </summary>
            protected void CreateEventAccesses<VarEventType>()
                where VarEventType:BLVarEvent, new()
            {
                _Events = new IEventAccessCollection();
                foreach (EventTypes ET in supportedEventTypes)
                {
                    var tEvent = new VarEventType();
                    tEvent.init(this, ET);
                    Events.Add(tEvent);
                }
            }

            /// <summary>
            /// Creates the special Event Access for this class. 
            /// </summary>
            /// <returns></returns>
            protected virtual IEventAccessCollection CreateTriggerEvent()
            {
                return CreateTriggerEvent<BLVarEvent>();
            }
            /// <summary>
            /// Creates the special Event Access for this class. 
            /// </summary>
            /// <returns></returns>
            protected IEventAccessCollection CreateTriggerEvent<VarEventType>()
                where VarEventType:BLVarEvent, new()
            {
                // The single access is initialized with a cast value instead of a listed
                // EventTypes member. When that value matches none of init's cases, init subscribes
                // it to AfterChange through the default branch.
                IEventAccessCollection Events = new IEventAccessCollection();

                BLVarEvent TriggerEvent = new VarEventType();
                TriggerEvent.init(this, (EventTypes)(-1));
                Events.Add(TriggerEvent);

                return Events;
            }

            #endregion

            #region change info (type, value, name) Members

            /// <summary>
            /// The raw buffer SetInitInfo accepted, saved again by GetState as VariableInitInfo.
            /// </summary>
            protected byte[] InitValueSerialized
            {
                get { return _InitValueSerialized; }
                set { _InitValueSerialized = value; }
            }
            protected string InitValueAsString
            {
                get { return _InitValueAsString; }
                set { _InitValueAsString = value; }
            }

            #endregion

            #region Serialization

            /// <summary>
            /// Written as a flag word followed by only the present fields. Type and TypeFullName
            /// can both be written, and SetState prefers Type when present.
            /// </summary>
            [Serializable]
            internal sealed class BLVariableInfo : Memento.Memento, IOwnedDataSerializableAndRecreatable, IOwnedDataSerializable, ISerializationDataNesting
            {
                public string Name;
                public Type Type;
                public string TypeFullName;
                public byte[] VariableInitInfo;

                private const int HasName = 0x01;
                private const int HasType = 0x02;
                private const int HasTypeFullName = 0x04;
                private const int HasVariableInitInfo = 0x08;

                public BLVariableInfo() { }
                public BLVariableInfo(string Name, Type Type)
                {
                    this.Name = Name;
                    this.Type = Type;
                    TypeFullName = Type.FullName;
                }
                public BLVariableInfo(string Name, string TypeFullName)
                {
                    this.Name = Name;
                    this.TypeFullName = TypeFullName;
                }

                public override Type MementoOwnerType { get { return typeof(BusinessLogicVariable); } }

                private BitVector32 GetSerializationFlags()
                {
                    BitVector32 flags = new BitVector32();
                    // Empty strings count as absent and read back as null.
                    flags[HasName] = (!string.IsNullOrEmpty(Name));
                    flags[HasType] = (Type != null);
                    flags[HasTypeFullName] = (!string.IsNullOrEmpty(TypeFullName));
                    flags[HasVariableInitInfo] = (VariableInitInfo != null) && (VariableInitInfo.Length != 0);
                    return flags;
                }

                /// <summary>
                /// Exposes VariableInitInfo to the memento base as a getter/setter pair.
                /// </summary>
                public override IEnumerable<Accessor> GetInternalData()
                {
                    yield return new Accessor(
                       () => this.VariableInitInfo,
                       data => this.VariableInitInfo = data);
                }
                #region IOwnedDataSerializable Members

                /// <summary>
                /// Fields are written in the order name, type, type name, init info, and
                /// DeserializeOwnedData reads them in the same order.
                /// </summary>
                public void SerializeOwnedData(SerializationWriter writer, object context)
                {
                    BitVector32 flags = GetSerializationFlags();

                    writer.WriteOptimized(flags);

                    if (flags[HasName]) writer.WriteOptimized(Name);
                    if (flags[HasType]) writer.WriteOptimized(Type);
                    if (flags[HasTypeFullName]) writer.WriteOptimized(TypeFullName);
                    if (flags[HasVariableInitInfo])
                    {
                        // The length comes first so the reader knows how many raw bytes to take.
                        writer.WriteOptimized(VariableInitInfo.Length);
                        writer.WriteBytesDirect(VariableInitInfo);
                    }
                }

                public void DeserializeOwnedData(SerializationReader reader, object context)
                {
                    BitVector32 flags = reader.ReadOptimizedBitVector32();

                    if (flags[HasName]) Name = reader.ReadOptimizedString();
                    if (flags[HasType]) Type = reader.ReadOptimizedType();
                    if (flags[HasTypeFullName]) TypeFullName = reader.ReadOptimizedString();
                    if (flags[HasVariableInitInfo])
                    {
                        VariableInitInfo = reader.ReadBytesDirect(reader.ReadOptimizedInt32());
                    }
                }

                #endregion



                public override IEnumerable<NestedDataGetter> GetNestedData()
                {
                    yield break;
                }
            }

            /// <summary>
            /// Uses the IConfigPropertyAccess property type when the variable implements that
            /// interface, and PropertyType otherwise. The two-argument constructor also fills
            /// TypeFullName. The initial value is saved as the buffer from SetInitInfo, not as the
            /// current value, so later writes are not saved.
            /// </summary>
            public IMemento GetState()
            {

                var BusinessLogicVariableInfo = (this is IConfigPropertyAccess) ?
                    new BLVariableInfo(
                    Name, ((IConfigPropertyAccess)this).PropertyType) :
                    new BLVariableInfo(Name, PropertyType);
                BusinessLogicVariableInfo.VariableInitInfo = InitValueSerialized;
                return BusinessLogicVariableInfo;
            }

            /// <summary>
            /// Returns false for any other memento type. The name and type are set before the
            /// initial value is loaded. Without a Type, the type is looked up by full name with
            /// throwOnError set to true, so an unresolvable name throws instead of returning false.
            /// </summary>
            public bool SetState(IMemento State)
            {
                BLVariableInfo BLVI = State as BLVariableInfo;
                if (BLVI == null) return false;
                Name = BLVI.Name;
                if (BLVI.Type != null) this.PropertyType = BLVI.Type;
                else this.PropertyType = Type.GetType(BLVI.TypeFullName, true);
                SetInitInfo(BLVI.VariableInitInfo);

                return true;
            }
            /// <summary>
            /// Virtual so a subclass can read its own format. A buffer that deserializes to a
            /// TypeInitContainer supplies the value and is kept for GetState. Otherwise the value
            /// becomes null and the previously kept buffer stays.
            /// </summary>
            protected virtual void SetInitInfo(byte[] InitInfo)
            {
                TypeInitContainer TIC = Memento.Memento.Deserializer.FromBuffer(InitInfo) as TypeInitContainer;
                if (TIC != null)
                {
                    __value = TIC.InitValue;
                    InitValueSerialized = InitInfo;
                }
                else
                {
                    __value = null;
                }
            }

            #region serialization to and from disk

            /// <summary>
            /// Saves only this variable's memento to a file; DeserializeState returns SetState's
            /// result.
            /// </summary>
            public void SerializeState(string Path)
            {
                var BusinessLogicState = GetState();
                BusinessLogicState.SerializeToDisk(Path);
            }

            public bool DeserializeState(string Path)
            {
                var BusinessLogicState = Memento.Memento.Deserializer.FromDisk(Path, false);
                return SetState(BusinessLogicState);
            }

            #endregion

            #endregion



            #region IValidationManager Members


            event ValidatingEventHandler IValidationManager.Validating
            {
                add { Validating += value; }
                remove { Validating -= value; }
            }

            event ValidatedEventHandler IValidationManager.Validated
            {
                add { Validated += value; }
                remove { Validated -= value; }
            }

            /// <summary>
            /// Runs Validating, then Validated, on the same arguments, so Validated handlers see
            /// what Validating added. Valid means Results is empty afterwards, so results already
            /// in the collection when this is called also yield false. For example, a single added
            /// result gives false.
            /// </summary>
            bool IValidationManager.isValid(IPropertyAccess PropertyToValidate, ValidationResultCollection Results)
            {
                // create EventArgs
                ValidationEventArgs VEA = new ValidationEventArgs(PropertyToValidate, Results);
                // call entity specific Validation: may have added some results; may have added some infos
                Validating(this, VEA);
                // call custom logic
                Validated(this, VEA);
                // process Infos? -> still stored in ValidationEventArgs
                return (Results.Count == 0);
            }



            #endregion

            #region IPropertyAccess Members

            /// <summary>
            /// All three Value implementations route to get and set, so reads and writes through
            /// any interface raise the events.
            /// </summary>
            object IPropertyAccessGetSetValue.Value
            {
                get
                {
                    return this.get();
                }
                set
                {
                    this.set(value);
                }
            }

            object IPropertyAccessGetValue.Value
            {
                get
                {
                    return this.get();
                }
            }

            object IPropertyAccessSetValue.Value
            {
                set { this.set(value); }
            }



            #endregion
        }
    }
}
