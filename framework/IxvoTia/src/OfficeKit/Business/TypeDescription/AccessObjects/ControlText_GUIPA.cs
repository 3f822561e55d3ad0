/*
 * Exposes a Windows Forms control's Text as a readable and writable string property. It pairs that
 * property with a ControlText_GUIEA registered in the LateBinder as its "<Name>.ValueChanged"
 * event. The control comes either directly from the constructor or from a provider, which maps the
 * Property name to an inner owner; the Provider and Property setters re-resolve that owner and
 * call CreateEventAccess again. Reads and writes go through the shared BLSync reader/writer lock,
 * which must first be supplied through SetBusinessLogicSync.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Threading;
using IxvoTia.Wo5.GUITools;
using IxvoTia.OfficeKit.Business.BusinessObjects;
using IxvoTia.OfficeKit.Business.Validation;
using IxvoTia.Wo5.GUITools.Design;

namespace IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects {
    public sealed class ControlText_GUIPA : GUIPropertyAccess, IGUIPropertyAccess, IPropertyAccessValidation {

        private IGUIPropertyAccessProvider _Provider;

        /// <summary>
        /// Creates or re-targets the value-changed event straight away; without a LateBinder this
        /// is deferred by a flag.
        /// </summary>
        public ControlText_GUIPA(string Name, Control Owner) : base(Name, typeof(string)) {
            _Property = "Text";
            _Owner = Owner;
            PD = null;
            CreateEventAccess();
        }

        public ControlText_GUIPA() : base(string.Empty, typeof(string)) {
        }
        [Editor("IxvoTia.Wo5.GUITools.Design.ComponentSelectionEditor",
                typeof(UITypeEditor))]
        [Category("KIT.Data")]
        [Description("Component that acts as Source for the Exposed Event")]
        public override Component Owner {
            get { return base.Owner; }
            set {
                // Only stores the component and does not re-target the event access, which is why
                // the Provider and Property setters call CreateEventAccess after assigning Owner.
                if (_Owner != value) {
                    _Owner = value;
                }
            }
        }

        /// <summary>
        /// Follows the designer ShouldSerialize convention: Owner is written only when no Provider
        /// is set, because with a Provider it is recomputed from the provider and Property.
        /// </summary>
        private bool ShouldSerializeOwner() {
            return Provider == null;
        }

        [DefaultValue(null)]
        public IGUIPropertyAccessProvider Provider {
            get { return _Provider; }
            set {
                if (!object.Equals(_Provider, value)) {
                    _Provider = value;
                    // Both a provider and a property name are needed to look up the inner owner;
                    // clearing the provider leaves Owner unchanged.
                    if (_Provider != null && _Property != null) {
                        Owner = _Provider[_Property].InternalOwner;
                        CreateEventAccess();
                    }
                }
            }
        }
        [Editor("IxvoTia.Wo5.GUITools.Design.PropertyDescriptorEditor",
                typeof(UITypeEditor))]
        [Category("KIT.ExposedParts")]
        [Description("Property that gets exposed")]
        [RefreshProperties(RefreshProperties.All)]
        [DefaultValue("Text")]
        public override string Property {
            get {
                if (_Provider == null) {
                    // Without a provider only Text can be exposed, so every read resets the field
                    // to "Text".
                    return _Property = "Text";
                }
                else {
                    return _Property;
                }
            }
            set {
                if (!object.Equals(_Property, value)) {
                    _Property = value;
                    if (_Provider != null) {
                        Owner = _Provider[_Property].InternalOwner;
                        CreateEventAccess();
                    }
                }
            }
        }
        /// <summary>
        /// Without a LateBinder, only a flag is set so creation can happen once the binder arrives.
        /// An event named "&lt;Name&gt;.ValueChanged" is registered only if the binder does not
        /// already have it, so repeated calls from the Provider and Property setters add it once;
        /// an existing one of this access is moved to the current owner.
        /// </summary>
        protected override void CreateEventAccess() {
            LateBinder LB = ((IOwnedByLateBinder)this).LateBinder;
            if (LB == null) {
                createEventListOnLateBinderSet = true;
                return;
            }
            // Example: an access named "City" yields "City.ValueChanged", the key looked up in
            // BindingEvents.
            string Ev = Name + ".ValueChanged";
            if (!LB.BindingEvents.Contains(Ev)) {
                GUIEventAccess ValueChanged = new ControlText_GUIEA(Ev, this, _Owner);
                ((IOwnedByLateBinder)ValueChanged).LateBinder = LB;
                Events.Add(ValueChanged);
                LB.BindingEvents.Add(ValueChanged);
            }
            else if (LB.BindingEvents[Ev] is ControlText_GUIEA ValueChanged && ValueChanged.ParentPropertyAccess == this) {
                ValueChanged.Owner = _Owner;
            }
        }

        /// <summary>
        /// Rebuilds Events from the binder's registered events whose parent is this access. It
        /// reports whether any of them is a value-changed event and throws when no LateBinder is
        /// set.
        /// </summary>
        protected override bool CreateEventsCollectionOnDemand() {
            LateBinder LB = ((IOwnedByLateBinder)this).LateBinder;
            if (LB == null) {
                throw new NullReferenceException("LateBinder not set on GUIPropertyAccess!");
            }
            _Events = new GUIEventAccessCollection(LB);
            bool TakeOver = false;
            foreach (IEventAccess i in LB.BindingEvents) {
                if (i.ParentPropertyAccess == this) {
                    Events.Add(i);
                    if (((GUIEventAccess)i).EventIsValueChanged) {
                        TakeOver = true;
                    }
                }
            }
            return TakeOver;
        }

        public override object get() {
            object ret = null;
            // Waits up to 60000 ms. If the thread already holds the writer lock, ReaderWriterLock
            // counts this call as another writer acquisition, so the finally releases the writer
            // lock instead of a reader lock to keep the counts balanced.
            BLSync.AcquireReaderLock(60000);
            try {
                // The owner is cast to Control, so an owner of any other type throws
                // InvalidCastException.
                ret = ((Control)_Owner).Text;
            }
            finally {
                if (BLSync.IsWriterLockHeld) {
                    BLSync.ReleaseWriterLock();
                }
                else {
                    BLSync.ReleaseReaderLock();
                }
            }
            return ret;
        }

        public override void set(object value) {
            // A thread that already holds a reader lock would block on its own lock if it asked
            // for the writer lock directly, so it upgrades and then downgrades back to reading.
            // Otherwise it takes and releases the writer lock. Both paths wait up to 60000 ms.
            if (BLSync.IsReaderLockHeld) {
                LockCookie cookie = BLSync.UpgradeToWriterLock(60000);
                try {
                    ((Control)_Owner).Text = (string)value;
                }
                finally {
                    BLSync.DowngradeFromWriterLock(ref cookie);
                }
            }
            else {
                BLSync.AcquireWriterLock(60000);
                try {
                    ((Control)_Owner).Text = (string)value;
                }
                finally {
                    BLSync.ReleaseWriterLock();
                }
            }
        }

        public override PropertyAccess CreateCopy() {
            return new ControlText_GUIPA(this);
        }

        /// <summary>
        /// The copy keeps name, type and owner but not the provider, and it always exposes Text.
        /// </summary>
        private ControlText_GUIPA(ControlText_GUIPA Prototype) : base(Prototype.Name, Prototype.PropertyType) {
            _Property = "Text";
            _Owner = Prototype._Owner;
            PD = null;
            CreateEventAccess();
        }

        public override bool hasReadAccess {
            get { return true; }
        }

        public override bool hasWriteAccess {
            get { return true; }
        }

        IGUIPropertyAccess IGUIPropertyAccess.CreateCopy() {
            return new ControlText_GUIPA(this);
        }

        bool IPropertyAccessValidation.isValid(ValidationResultCollection Results) {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Both values go through their setters, so once both are set the owner is resolved from
        /// the provider and the event access is created.
        /// </summary>
        internal ControlText_GUIPA(string Name, string Property, IGUIPropertyAccessProvider iGUIPropertyAccessProvider) : base(Name, typeof(string)) {
            this.Property = Property;
            Provider = iGUIPropertyAccessProvider;
        }
    }
}
