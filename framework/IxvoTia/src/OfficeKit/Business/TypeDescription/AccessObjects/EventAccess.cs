/*
 * Wraps one event of a source object behind a uniform Trigger event whose handlers receive the
 * EventAccess itself. The source event is reached through an IEventConnector chosen by how the
 * event is described: a PropertyDescriptor value-changed notification, an EventDescriptor, a
 * reflected EventInfo, a ForwardingEventInfo resolved through a forwarding owner, or a pair of
 * add/remove delegates. The handler is attached to the sender only while Trigger has subscribers,
 * and the ChangeEvent overloads swap connector and sender while keeping that state. When the
 * source fires, EventReceiver publishes the actual sender and event arguments for the length of
 * the Trigger call.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using IxvoTia.OfficeKit.Business.BusinessObjects;

namespace IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects {
    public abstract class EventAccess : IEventAccess, IEventReciever {
        /// <summary>
        /// Attached to and detached from _sender by Trigger and the ChangeEvent overloads; Dispose
        /// clears it.
        /// </summary>
        protected IEventConnector Connector;
        private EventArgs Args;
        protected Type ArgsType;
        private EventAccessCategory _EventCategory;
        /// <summary>
        /// The object the connector is attached to; during EventReceiver it temporarily holds the
        /// actual raiser instead.
        /// </summary>
        private object _sender;
        /// <summary>
        /// Init sets this only when the owner is itself an IPropertyAccess; otherwise it is set
        /// through ParentPropertyAccess.
        /// </summary>
        private IPropertyAccess EventProvider;
        private string _Name;
        public EventAccess(string Name, EventAccessCategory EventCategory, System.ComponentModel.MemberDescriptor MD, object Owner) {
            // A PropertyDescriptor is watched through its value-changed notification. Anything
            // else is cast to EventDescriptor, so any other MemberDescriptor type throws
            // InvalidCastException. No handler is attached yet; that waits for the first Trigger
            // subscriber.
            if (MD is System.ComponentModel.PropertyDescriptor) {
                Init(Name, Owner, EventCategory);
                Connector = new PropertyChangedEventConnector((System.ComponentModel.PropertyDescriptor) MD, EventReceiver);
            }
            else {
                Init(Name, Owner, EventCategory);
                // GetMethod finds only public methods, so EventReceiver must stay public for this
                // delegate to be created; the delegate is bound to the event's own handler type.
                Connector = new EventDescriptorConnector((System.ComponentModel.EventDescriptor) MD, Delegate.CreateDelegate(((System.ComponentModel.EventDescriptor) MD).EventType, this, GetType().GetMethod("EventReceiver")));
            }
        }

        public EventAccess(string Name, EventAccessCategory EventCategory, EventInfo EI, object Owner) {
            // The connector is built before Init because the sender comes from
            // Connector.GetSender. For a forwarding event that sender is the forward object
            // fetched from the owner, which must be an IBusinessTypeDescriptorForward; otherwise
            // it is the owner itself.
            if (EI is ForwardingEventInfo) {
                Connector = new ForwardingEventInfoConnector((ForwardingEventInfo) EI, CreateReceiverDelegate(EI.EventHandlerType), (IBusinessTypeDescriptorForward) Owner);
            }
            else {
                Connector = new EventInfoConnector(EI, CreateReceiverDelegate(EI.EventHandlerType));
            }
            Init(Name, Connector.GetSender(Owner), EventCategory);
        }

        /// <summary>
        /// EventReceiver takes (object, EventArgs). It is bound as EventHandler for EventHandler
        /// and its subclasses, and as the event's own handler type for every other handler type.
        /// </summary>
        private Delegate CreateReceiverDelegate(Type EventHandlerType) {
            if (EventHandlerType == typeof(EventHandler) || EventHandlerType.IsSubclassOf(typeof(EventHandler))) {
                return Delegate.CreateDelegate(typeof(EventHandler), this, "EventReceiver");
            }
            else {
                return Delegate.CreateDelegate(EventHandlerType, this, GetType().GetMethod("EventReceiver"));
            }
        }

        protected internal EventAccess() {

        }

        /// <summary>
        /// The copy watches the same event through a connector whose handler is bound to the new
        /// instance. It reuses the prototype's current sender and starts unconnected until
        /// something subscribes to Trigger.
        /// </summary>
        protected EventAccess(EventAccess Prototype) {
            Init(Prototype.Name, Prototype._sender, Prototype.EventCategory);
            Connector = Prototype.Connector.CreateCopyForNewHandler(CreateReceiverDelegate(Prototype.Connector.HandlerType));
        }

        /// <summary>
        /// Dispose(false) releases nothing in this class.
        /// </summary>
        ~EventAccess() {
            Dispose(false);
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing) {
            if (disposing) {
                // Only a connected instance, one with Trigger subscribers, needs detaching from
                // its sender. Fields are cleared before each call so a nested Dispose finds
                // nothing left to release.
                if (_Trigger != null) {
                    object Sndr = _sender;
                    if (_sender != null) {
                        _sender = null;
                        IEventConnector Con = Connector;
                        if (Con != null) {
                            Connector = null;
                            Con.Disconnect(Sndr);
                        }
                    }
                    _Trigger = null;
                }
                // The parent is detached before it is disposed, so this access no longer refers to
                // a disposed parent.
                IPropertyAccess Parent = ParentPropertyAccess;
                if (Parent != null) {
                    ParentPropertyAccess = null;
                    Parent.Dispose();
                }
                _Name = null;
                IPropertyAccess MyEventProvider = EventProvider;
                if (MyEventProvider != null) {
                    EventProvider = null;
                    MyEventProvider.Dispose();
                }
                Args = null;
            }
        }

        /// <summary>
        /// The old connector is detached from the old sender only if it was connected, and the new
        /// connector is attached to the new owner only under the same condition, so the
        /// subscription state carries over.
        /// </summary>
        protected void ChangeEvent(object Owner, System.ComponentModel.PropertyDescriptor PD) {
            if (_Trigger != null && Connector != null && _sender != null) {
                Connector.Disconnect(_sender);
            }
            _sender = Owner;
            ArgsType = typeof(EventArgs);
            Connector = new PropertyChangedEventConnector(PD, EventReceiver);
            if (_Trigger != null) {
                Connector.Connect(Owner);
            }
        }

        protected void ChangeEvent(object Owner, System.ComponentModel.EventDescriptor ED) {
            if (_Trigger != null && Connector != null && _sender != null) {
                Connector.Disconnect(_sender);
            }
            _sender = Owner;
            // Takes the second parameter of the handler's Invoke method: for an EventHandler such
            // as TextChanged that is EventArgs, and for a MouseEventHandler it would be
            // MouseEventArgs.
            ArgsType = ED.EventType.GetMethod("Invoke").GetParameters()[1].ParameterType;
            Connector = new EventDescriptorConnector(ED, Delegate.CreateDelegate(ED.EventType, this, GetType().GetMethod("EventReceiver")));
            if (_Trigger != null) {
                Connector.Connect(Owner);
            }
        }

        protected void ChangeEvent(Wo5.GUITools.EventExtenderProviderDesignerFilterService.AddRemoveProvidedEventDelegate Adding, Wo5.GUITools.EventExtenderProviderDesignerFilterService.AddRemoveProvidedEventDelegate Removing, System.ComponentModel.Component Owner) {
            if (_Trigger != null && Connector != null && _sender != null) {
                Connector.Disconnect(_sender);
            }
            _sender = Owner;
            ArgsType = typeof(EventArgs);
            // The add and remove delegates do the actual attaching; the handler is a plain
            // EventHandler bound to EventReceiver.
            Connector = new EventProviderConnector(Adding, Removing, Delegate.CreateDelegate(typeof(EventHandler), this, GetType().GetMethod("EventReceiver")));
            if (_Trigger != null) {
                Connector.Connect(Owner);
            }
        }

        private void Init(string Name, object Owner, EventAccessCategory EventCategory) {
            _Name = Name;
            if (Owner is IPropertyAccess) {
                EventProvider = (IPropertyAccess) Owner;
            }
            _EventCategory = EventCategory;
            _sender = Owner;
        }

        public EventArgs EventArgs {
            get { return Args; }
        }

        /// <summary>
        /// Resolved in this order: the cached type, the type of the arguments of an event being
        /// dispatched, the connector's type (which is then cached), and finally EventArgs.
        /// </summary>
        public Type EventArgsType {
            get {
                if (ArgsType != null) {
                    return ArgsType;
                }
                if (Args != null) {
                    return Args.GetType();
                }
                if (Connector != null) {
                    return ArgsType = Connector.EventArgsType;
                }
                return typeof(EventArgs);
            }
        }
        [Description("Provide a category that is used by tasks to decide if this Event can/should be handled")]
        public virtual EventAccessCategory EventCategory {
            get { return _EventCategory; }
            set { _EventCategory = value; }
        }

        public object sender {
            get { return _sender; }
            protected set { _sender = value; }
        }

        [System.ComponentModel.Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [RefreshProperties(RefreshProperties.All)]
        [DefaultValue(null)]
        public virtual IPropertyAccess ParentPropertyAccess {
            get { return EventProvider; }
            set { EventProvider = value; }
        }
        private event TaskTriggeringEventHandler _Trigger;

        public event TaskTriggeringEventHandler Trigger {
            add {
                // The first non-null subscriber attaches the connector to the sender, and later
                // subscribers only join the multicast delegate. Example: adding two handlers
                // attaches once, and the source is detached when the second of them is removed.
                // Without a sender nothing is attached.
                if (_Trigger == null && value != null && _sender != null) {
                    Connector.Connect(_sender);
                }
                _Trigger += value;
            }
            remove {
                _Trigger -= value;
                if (_Trigger == null && _sender != null) {
                    Connector.Disconnect(_sender);
                }
            }
        }
        [Browsable(false)]
        protected bool isConnected {
            get { return _Trigger != null; }
        }

        public virtual string Name {
            get { return _Name; }
            set { _Name = value; }
        }
        /// <summary>
        /// Public because the constructors and ChangeEvent locate it by name through reflection.
        /// During the Trigger call, sender and EventArgs report the raiser and its arguments. The
        /// finally restores the previous sender and clears Args even when a handler throws.
        /// </summary>
        public void EventReceiver(object sender, EventArgs Args) {
            if (_Trigger != null && AllowTriggerEvent(sender, Args)) {
                this.Args = Args;
                object Sndr = _sender;
                _sender = sender;
                try {
                    _Trigger(this);
                }
                finally {
                    _sender = Sndr;
                    this.Args = null;
                }
            }
        }

        /// <summary>
        /// Always returns true, so every received event reaches Trigger.
        /// </summary>
        protected bool AllowTriggerEvent(object sender, EventArgs Args) {
            return true;
        }

        public override string ToString() {
            // Example: "ControlText_GUIEA(<ProvideValue>EventArgs City.ValueChanged)"; reading
            // EventArgsType here may cache it.
            return string.Format("{0}(<{1}>{2} {3})", GetType().Name, EventCategory, EventArgsType.Name, Name);
        }

        /// <summary>
        /// Uses PropertyDescriptor.AddValueChanged and RemoveValueChanged, so it reports changes
        /// raised through that descriptor's notification mechanism, always with plain EventArgs.
        /// </summary>
        protected class PropertyChangedEventConnector : IEventConnector {
            private System.ComponentModel.PropertyDescriptor PD;
            private EventHandler Handler;
            public PropertyChangedEventConnector(System.ComponentModel.PropertyDescriptor PD, EventHandler Handler) {
                this.PD = PD;
                this.Handler = Handler;
            }
            void IEventConnector.Connect(object Owner) {
                PD.AddValueChanged(Owner, Handler);
            }
            void IEventConnector.Disconnect(object Owner) {
                PD.RemoveValueChanged(Owner, Handler);
            }

            IEventConnector IEventConnector.CreateCopyForNewHandler(Delegate Handler) {
                return new PropertyChangedEventConnector(PD, (EventHandler) Handler);
            }

            Type IEventConnector.HandlerType {
                get { return typeof(EventHandler); }
            }

            object IEventConnector.GetSender(object OfficialOwner) {
                return OfficialOwner;
            }

            Type IEventConnector.EventArgsType {
                get { return typeof(EventArgs); }
            }
        }

        protected class EventInfoConnector : IEventConnector {
            private EventInfo EI;
            private Delegate Handler;
            private Type _EventArgsType;

            public EventInfoConnector(EventInfo EI, Delegate Handler) {
                this.EI = EI;
                this.Handler = Handler;
            }
            void IEventConnector.Connect(object Owner) {
                EI.AddEventHandler(Owner, Handler);
            }

            void IEventConnector.Disconnect(object Owner) {
                EI.RemoveEventHandler(Owner, Handler);
            }

            IEventConnector IEventConnector.CreateCopyForNewHandler(Delegate Handler) {
                return new EventInfoConnector(EI, Handler);
            }

            Type IEventConnector.HandlerType {
                get { return EI.EventHandlerType; }
            }

            object IEventConnector.GetSender(object OfficialOwner) {
                return OfficialOwner;
            }
            Type IEventConnector.EventArgsType {
                // Scans the handler's Invoke parameters from last to first and returns the first
                // that is EventArgs or derives from it, caching the result. Example: (object,
                // KeyEventArgs) yields KeyEventArgs. A handler without such a parameter yields
                // null, which is not cached and is recomputed on every read.
                get {
                    if (_EventArgsType != null) {
                        return _EventArgsType;
                    }
                    ParameterInfo[] Param = EI.EventHandlerType.GetMethod("Invoke").GetParameters();
                    int i = Param.Length;
                    while (i-- > 0) {
                        ParameterInfo p = Param[i];
                        if (p.ParameterType == typeof(EventArgs)) {
                            return _EventArgsType = typeof(EventArgs);
                        }
                        if (p.ParameterType.IsSubclassOf(typeof(EventArgs))) {
                            return _EventArgsType = p.ParameterType;
                        }
                    }
                    return null;
                }
            }
        }
        /// <summary>
        /// Owner is the forwarding descriptor, and the real event source is the forward object it
        /// returns for the event's ForwardObjectIdentityIndex. Connect and Disconnect accept either
        /// that forward object, which is then reached through Owner, or another forwarding
        /// descriptor, which is used directly.
        /// </summary>
        protected internal class ForwardingEventInfoConnector : IEventConnector {
            private ForwardingEventInfo EI;
            private Delegate Handler;
            private object Owner;

            private Type _EventArgsType;

            internal ForwardingEventInfoConnector(ForwardingEventInfo EI, Delegate Handler, IBusinessTypeDescriptorForward Owner) {
                this.EI = EI;
                this.Handler = Handler;
                this.Owner = Owner;
            }
            void IEventConnector.Connect(object OwnerOrSender) {
                object Sender = ((IEventConnector)this).GetSender(Owner);
                if (OwnerOrSender == Sender) {
                    EI.AddEventHandler(Owner, Handler);
                }
                else if (OwnerOrSender is IBusinessTypeDescriptorForward) {
                    EI.AddEventHandler(OwnerOrSender, Handler);
                }
                else if (Sender != null) {
                    throw new ArgumentException("Value cannot be validated!", "OwnerOrSender");
                }
            }

            void IEventConnector.Disconnect(object OwnerOrSender) {
                object Sender = ((IEventConnector)this).GetSender(Owner);
                if (OwnerOrSender == Sender) {
                    EI.RemoveEventHandler(Owner, Handler);
                }
                else if (OwnerOrSender is IBusinessTypeDescriptorForward) {
                    EI.RemoveEventHandler(OwnerOrSender, Handler);
                }
                else {
                    // A forward object that is disposing or already disposed is skipped silently,
                    // so tearing down alongside it does not throw.
                    if (Sender is BusinessClassBase) {
                        if ((((BusinessClassBase) Sender).Disposing || ((BusinessClassBase) Sender).IsDisposed)) {
                            return;
                        }
                    }
                    if (Sender != null) {
                        throw new ArgumentException("Value cannot be validated!", "OwnerOrSender");
                    }
                }
            }

            IEventConnector IEventConnector.CreateCopyForNewHandler(Delegate Handler) {
                return new EventInfoConnector(EI, Handler);
            }

            Type IEventConnector.HandlerType {
                get { return EI.EventHandlerType; }
            }

            /// <summary>
            /// Side effect: a forwarding descriptor passed here replaces the stored Owner, so later
            /// Connect and Disconnect calls use it.
            /// </summary>
            object IEventConnector.GetSender(object OfficialOwner) {
                if (OfficialOwner is IBusinessTypeDescriptorForward) {
                    Owner = OfficialOwner;
                    return ((IBusinessTypeDescriptorForward) OfficialOwner).GetForwardObject(EI.ForwardObjectIdentityIndex);
                }
                else {
                    return OfficialOwner;
                }
            }

            Type IEventConnector.EventArgsType {
                get {
                    if (_EventArgsType != null) {
                        return _EventArgsType;
                    }
                    // Same last-to-first scan as in EventInfoConnector, over the forwarded event's
                    // handler type.
                    ParameterInfo[] Param = EI.EventHandlerType.GetMethod("Invoke").GetParameters();
                    int i = Param.Length;
                    while (i-- > 0) {
                        ParameterInfo p = Param[i];
                        if (p.ParameterType == typeof(EventArgs)) {
                            return _EventArgsType = typeof(EventArgs);
                        }
                        if (p.ParameterType.IsSubclassOf(typeof(EventArgs))) {
                            return _EventArgsType = p.ParameterType;
                        }
                    }
                    return null;
                }
            }
        }
        /// <summary>
        /// Attaches through EventDescriptor.AddEventHandler and RemoveEventHandler, that is,
        /// through the component model rather than reflection on the event.
        /// </summary>
        protected class EventDescriptorConnector : IEventConnector {
            private System.ComponentModel.EventDescriptor ED;
            private Delegate Handler;
            public EventDescriptorConnector(System.ComponentModel.EventDescriptor ED, Delegate Handler) {
                this.ED = ED;
                this.Handler = Handler;
            }
            void IEventConnector.Connect(object Owner) {
                ED.AddEventHandler(Owner, Handler);
            }
            void IEventConnector.Disconnect(object Owner) {
                ED.RemoveEventHandler(Owner, Handler);
            }

            EventAccess.IEventConnector EventAccess.IEventConnector.CreateCopyForNewHandler(Delegate Handler) {
                return new EventDescriptorConnector(ED, Handler);
            }

            Type EventAccess.IEventConnector.HandlerType {
                get { return ED.EventType; }
            }

            object EventAccess.IEventConnector.GetSender(object OfficialOwner) {
                return OfficialOwner;
            }

            Type EventAccess.IEventConnector.EventArgsType {
                get { throw new Exception("The method or operation is not implemented."); }
            }
        }
        /// <summary>
        /// Hands attaching and detaching to the supplied add and remove delegates, passing them the
        /// owner and the handler.
        /// </summary>
        protected class EventProviderConnector : IEventConnector {
            private Wo5.GUITools.EventExtenderProviderDesignerFilterService.AddRemoveProvidedEventDelegate Adding;
            private Wo5.GUITools.EventExtenderProviderDesignerFilterService.AddRemoveProvidedEventDelegate Removing;
            private Delegate Handler;

            public EventProviderConnector(Wo5.GUITools.EventExtenderProviderDesignerFilterService.AddRemoveProvidedEventDelegate Adding, Wo5.GUITools.EventExtenderProviderDesignerFilterService.AddRemoveProvidedEventDelegate Removing, Delegate Handler) {
                this.Adding = Adding;
                this.Removing = Removing;
                this.Handler = Handler;
            }
            void IEventConnector.Connect(object Owner) {
                Adding(Owner, Handler);
            }
            void IEventConnector.Disconnect(object Owner) {
                Removing(Owner, Handler);
            }

            EventAccess.IEventConnector EventAccess.IEventConnector.CreateCopyForNewHandler(Delegate Handler) {
                return new EventProviderConnector(Adding, Removing, Handler);
            }

            Type EventAccess.IEventConnector.HandlerType {
                get { return typeof(EventHandler); }
            }

            object EventAccess.IEventConnector.GetSender(object OfficialOwner) {
                return OfficialOwner;
            }

            Type EventAccess.IEventConnector.EventArgsType {
                get { throw new Exception("The method or operation is not implemented."); }
            }
        }

        /// <summary>
        /// Each connector knows one event. It attaches and detaches its fixed handler on a given
        /// owner, can be cloned with a new handler of HandlerType, and maps the official owner to
        /// the object the handler is attached to.
        /// </summary>
        protected interface IEventConnector {
            void Connect(object Owner);
            void Disconnect(object Owner);

            IEventConnector CreateCopyForNewHandler(Delegate Handler);
            Type HandlerType {
                get;
            }
            Type EventArgsType {
                get;
            }
            object GetSender(object OfficialOwner);
        }
    }
}
