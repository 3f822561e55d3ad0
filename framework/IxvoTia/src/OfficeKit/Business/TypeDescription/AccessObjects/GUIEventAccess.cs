/*
 * Exposes one event of a GUI component for binding and business logic. The event is one of two
 * kinds: the change notification of a property named by a parent GUIPropertyAccess, or a named
 * event found on the owner's type or supplied by an extender provider. Changes to Owner, Provider
 * and Event all go through RefreshEventSource, which rewires the event through the base
 * ChangeEvent or drops the base Connector. If a value-changed event is wired before its parent
 * property access is known, the wiring is put off and runs once ParentPropertyAccess is assigned.
 * Name follows the parent's name until an explicit name is assigned.
 */
using System;
using System.Reflection;

using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Windows.Forms;

using System.Diagnostics;
using IxvoTia.Wo5.GUITools;
using IxvoTia.Wo5.GUITools.Design;

namespace IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects
{
    public class GUIEventAccess : EventAccess, IGUIEventAccess, IOwnedByLateBinder
    {
        protected GUIEventAccess (string Name, EventAccessCategory Category, System.ComponentModel.MemberDescriptor MD, Object Owner) : base (Name, Category, MD, Owner) { }

        /// <summary>
        /// A PropertyDescriptor makes this a value-changed event, keeping the default _Event and
        /// flag. Any other descriptor names the event to expose. The owner is written to the field,
        /// not through Owner, so construction does not wire anything.
        /// </summary>
        public GUIEventAccess(String Name, EventAccessCategory Category, System.ComponentModel.MemberDescriptor MD, IGUIPropertyAccess EventProvider, Component Owner) : base(string.Empty, Category, MD, Owner)
        {
            if (MD is PropertyDescriptor)
            {
                _Event = VALUECHANGED;
            }
            else
            {
                _Event = MD.Name;
                _EventIsValueChanged = false;
            }
            // Setting the parent first is harmless here: the deferred-wiring flag is still false,
            // so the setter does not try to refresh with an owner that is not yet stored.
            ParentPropertyAccess = EventProvider;
            _Owner = Owner;
        }
        public GUIEventAccess () { }

        #region cleanup
        /// <summary>
        /// The base class is disposed first, and then this object drops its references to its
        /// names, binder, owner and provider.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                _Name = null;
                _Event = null;
                _LateBinder = null;
                _Owner = null;
                _Provider = null;
            }
        }
        #endregion

        #region ConstructionSupport
        /// <summary>
        /// Set by RefreshEventSource when a value-changed event has an owner but no parent yet.
        /// Cleared by the ParentPropertyAccess setter when it runs the deferred wiring.
        /// </summary>
        private bool CreateEventsOnParentPropertyAccess = false;

        public override IPropertyAccess ParentPropertyAccess
        {
            get { return base.ParentPropertyAccess; }
            set
            {
                base.ParentPropertyAccess = value;
                // The same owner is passed as both old and new, so nothing is disconnected; the
                // event is only connected now that the parent's property name can be looked up.
                if (value != null && CreateEventsOnParentPropertyAccess)
                {
                    CreateEventsOnParentPropertyAccess = false;
                    RefreshEventSource(_Owner, _Owner);
                }
            }
        }
        /// <summary>
        /// Copies the parent, event name, value-changed flag and owner straight into the new
        /// instance, so the property setters and their rewiring do not run.
        /// </summary>
        protected GUIEventAccess (GUIEventAccess Prototype) : base ((EventAccess)Prototype)
        {
            ParentPropertyAccess = Prototype.ParentPropertyAccess;
            _Event = Prototype._Event;
            _EventIsValueChanged = Prototype._EventIsValueChanged;
            _Owner = Prototype._Owner;
        }
        #endregion
        protected Component _Owner;
        /// <summary>
        /// Extender provider that supplies the event when the owner's own type does not declare it.
        /// It is filled in automatically when the event lookup returns an extender descriptor.
        /// </summary>
        private Component _Provider;

        #region ExposedProperties
        internal const String VALUECHANGED = "ValueChanged";
        
        [Editor("IxvoTia.Wo5.GUITools.Design.ComponentSelectionEditor",typeof(UITypeEditor))]
        [System.ComponentModel.Category("KIT.Data")]
        [System.ComponentModel.Description("Component that acts as Source for the Exposed Event")]
        [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
        [System.ComponentModel.DefaultValue(null)]
        public Component Owner
        {
            get { return _Owner; }
            set
            {
                // RefreshEventSource runs before _Owner is replaced, because it needs the old
                // owner to disconnect. Every change of the owner rewires the event: to or from
                // null, to a different type, or to another owner of the same type.
                if (_Owner != value)
                {
                    RefreshEventSource(_Owner, value);
                    _Owner = value;
                }
            }
        }
        
        [Editor("IxvoTia.Wo5.GUITools.Design.ComponentSelectionEditor", typeof(UITypeEditor))]
        [System.ComponentModel.Category("KIT.Data")]
        [System.ComponentModel.Description("PropertyAccessObject that acts as Provider for the Exposed Event")]
        public String EventProvider
        {
            // An empty string when there is no parent; otherwise the parent's Name. GetAutoName
            // builds on this value.
            get
            {
                if (ParentPropertyAccess == null) return string.Empty;
                return ParentPropertyAccess.Name;
            }
        }

        /// <summary>
        /// Single place where the event is connected or disconnected. oldOwner is used only to
        /// disconnect, and newOwner only to look up and connect.
        /// </summary>
        private void RefreshEventSource(Component oldOwner, Component newOwner)
        {
            // Nothing can be connected without a new owner and an event name, so this case falls
            // through to the disconnect branch at the end.
            if (newOwner != null && !String.IsNullOrEmpty(Event))
            {
                if (EventIsValueChanged)
                {
                    // With no parent there is no property name to look up yet, so the flag is
                    // raised and the ParentPropertyAccess setter finishes the job later.
                    if (ParentPropertyAccess == null)
                    {
                        CreateEventsOnParentPropertyAccess = true;
                        return;
                    }
                    // The parent must be a GUIPropertyAccess. Its Property string names the
                    // property on the new owner's type whose change notification is used.
                    PropertyDescriptor pd = OKTypeDescriptor.GetProperty(newOwner.GetType(), ((GUIPropertyAccess)ParentPropertyAccess).Property);
                    ChangeEvent(newOwner, pd);
                    return;
                }
                // With no provider assigned, the event is looked up on the owner's own type by
                // name.
                if (Provider == null)
                {
                    EventDescriptor ed = OKTypeDescriptor.GetEvent(newOwner.GetType(), Event);
                    if (ed != null)
                    {
                        // An extender-provided event is added and removed through delegates from
                        // its provider. The provider is stored in the field, not through Provider,
                        // so its setter does not start a second refresh.
                        if (ed is IxvoTia.Wo5.GUITools.EventExtenderProviderDesignerFilterService.IExtenderEventDescriptor)
                        {
                            IxvoTia.Wo5.GUITools.EventExtenderProviderDesignerFilterService.IExtenderEventProvider eep = ((IxvoTia.Wo5.GUITools.EventExtenderProviderDesignerFilterService.IExtenderEventDescriptor)ed).Owner;
                            ChangeEvent(eep.GetAddDelegate(Event), eep.GetRemoveDelegate(Event), newOwner);
                            _Provider = eep as Component;
                            return;
                        }
                        else
                        {
                            ChangeEvent(newOwner, ed);
                            return;
                        }
                    }
                    else
                    {
                        // An unknown event name wires nothing and leaves any existing connection
                        // as it is. Only an attached debugger is stopped here.
                        if (Debugger.IsAttached) Debugger.Break();
                    }
                }
                else
                {
                    // An explicitly assigned Provider must implement IExtenderEventProvider;
                    // otherwise this cast throws InvalidCastException.
                    IxvoTia.Wo5.GUITools.EventExtenderProviderDesignerFilterService.IExtenderEventProvider eep = (IxvoTia.Wo5.GUITools.EventExtenderProviderDesignerFilterService.IExtenderEventProvider)Provider;
                    ChangeEvent(eep.GetAddDelegate(Event), eep.GetRemoveDelegate(Event), newOwner);
                    return;
                }
            }
            else if (Connector != null)
            {
                // The connector is disconnected from the previous owner before it is dropped, so
                // the old component no longer raises into this event access.
                Connector.Disconnect (oldOwner);
                Connector = null;
            }
        }

        [System.ComponentModel.DefaultValue(null)]
        public Component Provider
        {
            get { return _Provider; }
            // Changing the provider rewires the event against the current owner; assigning the
            // same provider again does nothing.
            set
            {
                if (_Provider != value)
                {
                    _Provider = value;
                    RefreshEventSource(_Owner, _Owner);
                }
            }
        }

        [System.ComponentModel.Category("KIT.Binding")]
        [System.ComponentModel.Description("Name exposed to Binding Mapper and BusinessLogic")]
        public override String Name
        {
            get
            {
                // While _Name is empty the name follows GetAutoName and is pushed into base. An
                // assigned name is kept in _Name.
                if (string.IsNullOrEmpty(_Name))
                {
                    string AutoName = GetAutoName();
                    if (base.Name != AutoName) base.Name = AutoName;
                    return AutoName;
                }
                return base.Name;
            }
            set
            {
                // Assigning exactly the auto name clears _Name, so the name keeps following the
                // parent. For example, with parent "Customer", assigning "Customer.ValueChanged"
                // makes it change to "Order.ValueChanged" if the parent is renamed "Order".
                // Assigning "Saved" keeps "Saved".
                if (value != GetAutoName())
                {
                    // A null or empty value puts the auto name into base but stores the empty
                    // value in _Name, so the getter keeps deriving the name.
                    base.Name = String.IsNullOrEmpty(value) ? GetAutoName() : value;
                    _Name = value;
                }
                else
                {
                    _Name = string.Empty;
                    base.Name = value;
                }
            }
        }

        /// <summary>
        /// For a parent named "Customer" this gives "Customer.ValueChanged". Events that are not
        /// value-changed events have no auto name and return an empty string.
        /// </summary>
        protected String GetAutoName()
        {
            if (EventIsValueChanged)
            {
                return EventProvider + ".ValueChanged";
            }
            else
            {
                return string.Empty;
            }
        }
        
        public bool EventIsValueChanged
        {
            get { return _EventIsValueChanged; }
        }
        /// <summary>
        /// Starts true, matching the default _Event of ValueChanged. The constructor sets it false
        /// for named events taken from an EventDescriptor.
        /// </summary>
        protected bool _EventIsValueChanged = true;

        [Editor("IxvoTia.Wo5.GUITools.Design.EventDescriptorEditor", typeof(UITypeEditor))]
        [DefaultValue(VALUECHANGED)]
        [System.ComponentModel.Category("KIT.ExposedParts")]
        [System.ComponentModel.Description("Event that gets exposed")]
        [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
        public virtual String Event
        {
            get { return _Event; }
            set
            {
                if (_Event != value)
                {
                    _Event = value;
                    _EventIsValueChanged = !EventIsValueChanged && _Event == VALUECHANGED;
                    // Every change of the event name rewires against the current owner; the owner
                    // stays the same, so old and new are the same object.
                    RefreshEventSource(_Owner, _Owner);
                }
            }
        }
        protected String _Event = VALUECHANGED;
        /// <summary>
        /// The copy shares the owner and parent with this instance through the protected copy
        /// constructor.
        /// </summary>
        public IGUIEventAccess CreateCopy()
        {
 	        return new GUIEventAccess (this);
        }
        #endregion

        #region ImplicitProperties
        private String _Name;
        #endregion
        
        #region IOwnedByLateBinder Members
        private bool LateBinder_RefreshBindingEventsRequired = false;
        private LateBinder _LateBinder;
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        LateBinder IOwnedByLateBinder.LateBinder
        {
            get { return _LateBinder; }
            // Only a real change of binder is acted on. A pending refresh of the binder's binding
            // events runs once, when the new binder is non-null and sited, and the pending flag is
            // then cleared.
            set
            {
                if (_LateBinder != value)
                {
                    _LateBinder = value;
                    if (_LateBinder != null && _LateBinder.Site != null && LateBinder_RefreshBindingEventsRequired)
                    {
                        _LateBinder.RefreshBindingEvents();
                        LateBinder_RefreshBindingEventsRequired = false;
                    }
                }
            }
        }

        #endregion
    }
}
