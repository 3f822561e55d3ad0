/*
 * Exposes the TextChanged event of a Windows Forms control as a value-changed event access named
 * after its providing property. The owning component decides where the handler is attached.
 * Setting Owner, Provider or the parent property access re-targets the shared TextChanged
 * descriptor through the base class's ChangeEvent, which keeps the subscription state. The name
 * follows the provider automatically until an explicit name that differs from the automatic one is
 * set.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using IxvoTia.Wo5.GUITools;
using IxvoTia.Wo5.GUITools.Design;

namespace IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects {
    public sealed class ControlText_GUIEA : GUIEventAccess {
        /// <summary>
        /// Looked up once from Control and shared by every instance, so the same descriptor serves
        /// any owner; it is the descriptor that ChangeEvent rewires to a new owner.
        /// </summary>
        private static EventDescriptor ED = TypeDescriptor.GetEvents(typeof(Control))["TextChanged"];

        private Component _Provider;
        /// <summary>
        /// Holds an explicit name; empty or null means Name is derived from GetAutoName on each
        /// read.
        /// </summary>
        private string _Name;

        /// <summary>
        /// The Name argument is not passed on: the base gets an empty name, so Name starts out
        /// automatic. The parent is set first because its setter may route a provider-backed owner
        /// through the Owner setter. The field write that follows then leaves the argument as owner
        /// without any rewiring.
        /// </summary>
        public ControlText_GUIEA(string Name, IGUIPropertyAccess EventProvider, Component Owner) : base(string.Empty, EventAccessCategory.ProvideValue, ED, Owner) {
            _Event = VALUECHANGED;
            ParentPropertyAccess = EventProvider;
            _Owner = Owner;
        }
        public ControlText_GUIEA() {
        }
        public override IPropertyAccess ParentPropertyAccess {
            get { return base.ParentPropertyAccess; }
            set {
                base.ParentPropertyAccess = value;
                // Only a ControlText_GUIPA that has a Provider passes its owner on; a parent
                // without one leaves Owner as it is.
                if ((value as ControlText_GUIPA) is ControlText_GUIPA && ((ControlText_GUIPA)value).Provider != null) {
                    Owner = ((ControlText_GUIPA) value).Owner;
                }
            }
        }
        private ControlText_GUIEA(ControlText_GUIEA Prototype) : base(Prototype) {

        }
        [Editor("IxvoTia.Wo5.GUITools.Design.ComponentSelectionEditor",
               typeof(UITypeEditor))]
        [Category("KIT.Data")]
        [Description("Component that acts as Source for the Exposed Event")]
        [RefreshProperties(RefreshProperties.All)]
        [DefaultValue(null)]
        public Component Owner {
            get { return _Owner; }
            set {
                // The event source is re-targeted whenever the owner changes: when it is first set,
                // cleared, or replaced by another one of any type.
                if (_Owner != value) {
                    RefreshEventSource(_Owner, value);
                    _Owner = value;
                }
            }
        }

        /// <summary>
        /// A new owner is hooked through ChangeEvent, which only unhooks and rehooks when Trigger
        /// has subscribers. Clearing the owner detaches the old one and drops the connector, so
        /// nothing stays subscribed.
        /// </summary>
        private void RefreshEventSource(Component oldOwner, Component newOwner) {
            if (newOwner != null) {
                ChangeEvent(newOwner, ED);
            }
            else if (Connector != null) {
                Connector.Disconnect(oldOwner);
                Connector = null;
            }
        }

        [DefaultValue(null)]
        public Component Provider {
            get { return _Provider; }
            set {
                if (_Provider != value) {
                    _Provider = value;
                    // Passing the current owner for both arguments rebuilds the connection on the
                    // same component.
                    RefreshEventSource(_Owner, _Owner);
                }
            }
        }
        [Category("KIT.Binding")]
        [Description("Name exposed to Binding Mapper and BusinessLogic")]
        public override string Name {
            get {
                // Example: with no explicit name and a provider that renders as "City", reads
                // return "City.ValueChanged" and copy it into the base name so both stay in step.
                if (string.IsNullOrEmpty(_Name)) {
                    string m = GetAutoName();
                    if (base.Name != m) {
                        base.Name = m;
                    }
                    return m;
                }
                else {
                    return base.Name;
                }
            }
            set {
                // Setting the automatic name itself, or an empty value, leaves _Name empty so Name
                // keeps following the provider; any other text is kept as an explicit name.
                if (value != GetAutoName()) {
                    base.Name = string.IsNullOrEmpty(value) ? GetAutoName() : value;
                    _Name = value;
                }
                else {
                    _Name = string.Empty;
                    base.Name = value;
                }
            }
        }
        protected string GetAutoName() {
            return EventProvider + ".ValueChanged";
        }
        [Editor("IxvoTia.Wo5.GUITools.Design.EventDescriptorEditor",
               typeof(UITypeEditor))]
        [DefaultValue("ValueChanged")]
        [Category("KIT.ExposedParts")]
        [Description("Event that gets exposed")]
        [ReadOnly(true)]
        [RefreshProperties(RefreshProperties.All)]
        public override string Event {
            get { return _Event; }
            // Writes are ignored; the exposed event stays the value-changed event set in the
            // constructor.
            set { }
        }

        public IGUIEventAccess CreateCopy() {
            return new ControlText_GUIEA(this);
        }
    }
}
