/*
 * Binds one named property of a GUI component, given by Owner and Property, as a property access
 * for the late binder. Once both are set, the PropertyDescriptor is resolved through
 * OKTypeDescriptor, and get and set read and write through it under the BLSync reader/writer lock.
 * If the property supports change events, a GUIEventAccess named Name + ".ValueChanged" is created
 * and registered both in Events and in the binder's BindingEvents. Creating it needs a LateBinder,
 * so without one it is put off until the binder is assigned. Events is built lazily from the
 * binder's BindingEvents, so the binder must be set before Events is read.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;

using IxvoTia.OfficeKit.Business.Validation;
using IxvoTia.Wo5.GUITools;

namespace IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects
{
    public class GUIPropertyAccess : PropertyAccess, IGUIPropertyAccess , IPropertyAccessGetSetValue, IxvoTia.Wo5.GUITools.Design.IOwnedByLateBinder, IContextProvider
    {
        protected GUIPropertyAccess (string Name, Type Type) : base (Name, Type) { }
        public GUIPropertyAccess () { }
        /// <summary>
        /// The copy gets the owner, property name and descriptor without a new lookup, but not the
        /// binder. Its CreateEventAccess call is therefore only recorded and runs when the copy
        /// receives a LateBinder.
        /// </summary>
        private GUIPropertyAccess(GUIPropertyAccess Prototype)
            : base (Prototype.Name, Prototype.PropertyType)
        {
            _Property = Prototype._Property;
            _Owner = Prototype._Owner;
            this.PD = Prototype.PD;
            if (PD != null)
            {
                this.CreateEventAccess();
            }
        }

        #region cleanup
        /// <summary>
        /// The event list is taken into a local and _Events is nulled before each entry is disposed
        /// and the list cleared. base.Dispose runs last.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                PD = null;
                IEventAccessCollection eal = this._Events;
                if (eal != null)
                {
                    this._Events = null;
                    foreach (IEventAccess ea in eal)
                    {
                        ea.Dispose();
                    }
                    eal.Clear();
                }
                _LateBinder = null;
                _Property = null;
                _Owner = null;
            }
            base.Dispose(disposing);
        }
        #endregion

        #region ExposedProperties
        protected Component _Owner;

        [Editor("IxvoTia.Wo5.GUITools.Design.ComponentSelectionEditor", typeof(UITypeEditor))]
        [System.ComponentModel.Category("KIT.Data")]
        [System.ComponentModel.Description("Component that acts as Source for the Exposed Event")]
        public virtual Component Owner
        {
            get { return _Owner; }
            set
            {
                // A new owner triggers a new descriptor lookup, which only happens once Property
                // is also set.
                if (_Owner != value)
                {
                    _Owner = value;
                    GetPropertyDescriptor();
                }
            }
        }

        [System.ComponentModel.Category("KIT.Binding")]
        [DefaultValue(null)]
        [System.ComponentModel.Description("Name exposed to Binding Mapper and BusinessLogic")]
        public String Name
        {
            get { return GetName(); }
            set
            {
                // GetAutoName is always empty here, so assigning an empty string stores an empty
                // name. Any other value, including null, is stored as given.
                if (value != GetAutoName())
                {
                    base.Name = value;
                }
                else
                {
                    base.Name = string.Empty;
                }
            }
        }

        protected override string GetName()
        {
            return base.GetName();
        }

        protected string GetAutoName()
        {
            return string.Empty;
        }

        /// <summary>
        /// Descriptor resolved for Property on Owner's type. It stays null until both are set and
        /// the lookup succeeds, and it stays unchanged while either is null.
        /// </summary>
        protected PropertyDescriptor PD;

        [Editor("IxvoTia.Wo5.GUITools.Design.PropertyDescriptorEditor", typeof(UITypeEditor))]
        [System.ComponentModel.Category("KIT.ExposedParts")]
        [System.ComponentModel.Description("Property that gets exposed")]
        [System.ComponentModel.RefreshProperties (System.ComponentModel.RefreshProperties.All)]
        public virtual String Property
        {
            get { return _Property; }
            set
            {
                if (_Property != value)
                {
                    _Property = value;
                    GetPropertyDescriptor();
                }
            }
        }
        protected String _Property;

        /// <summary>
        /// Runs on every change of Owner or Property. It resolves the descriptor, sets
        /// PropertyType, and brings the ValueChanged event access in line with whether the new
        /// property supports change events.
        /// </summary>
        private void GetPropertyDescriptor()
        {
            if (_Owner != null && _Property != null)
            {
                PropertyDescriptor OldPD = PD;
                PD = OKTypeDescriptor.GetProperty (_Owner.GetType (), _Property);

                if (_Owner.Site != null && _Owner.Site.DesignMode && PD != null && ((ExtenderProvidedPropertyAttribute)PD.Attributes[typeof(ExtenderProvidedPropertyAttribute)]).Provider != null && System.Diagnostics.Debugger.IsAttached)
                {
                    System.Diagnostics.Debugger.Break ();
                }
                
                // Cleared first, so a failed lookup leaves no type from the previous property.
                this.PropertyType = null;
                
                if (PD == null) return;
                
                LateBinderTypeAttribute BTA = PD.Attributes[typeof(LateBinderTypeAttribute)] as LateBinderTypeAttribute;
                
                // LateBinderTypeAttribute, when present, overrides the type that the descriptor
                // reports.
                this.PropertyType = (BTA == null) ? PD.PropertyType : BTA.PropertyType ;
                
                // A fresh ValueChanged event is created when the new property has change events
                // and nothing old has to be removed first. That is the case with no previous
                // descriptor, a previous one without change events, or no binder to remove from.
                if (PD.SupportsChangeEvents && (OldPD == null || !OldPD.SupportsChangeEvents || _LateBinder == null))
                {
                    CreateEventAccess();
                    return;
                }
                else
                {
                    // When switching from a property with change events, this object's
                    // ValueChanged events are removed from Events and from the binder, and a new
                    // one is created if the new property has change events.
                    // They are collected first because Events cannot change while it is being
                    // enumerated. The binder must be set.
                    if (OldPD != null && OldPD.SupportsChangeEvents)
                    {
                        Stack<IEventAccess> s = new Stack<IEventAccess>();
                        foreach (IEventAccess ea in Events)
                        {
                            if (ea.ParentPropertyAccess == this)
                            {
                                if (((GUIEventAccess)ea).EventIsValueChanged) s.Push(ea);
                            }
                        }
                        while (s.Count > 0)
                        {
                            IEventAccess ev = s.Pop();
                            Events.Remove(ev);
                            ((IxvoTia.Wo5.GUITools.Design.IOwnedByLateBinder)this).LateBinder.BindingEvents.Remove(ev);
                        }
                    }
                    // For example, when switching between two properties that both have change
                    // events and a binder is set, the old "Name.ValueChanged" entry has just been
                    // removed from the binder. CreateEventAccess therefore registers a new one
                    // under the same key.
                    if (PD.SupportsChangeEvents) CreateEventAccess();
                }
            }
        }
        /// <summary>
        /// Example: with Name "Customer", the key is "Customer.ValueChanged". When the binder
        /// already holds that key nothing is added, so repeated calls create no duplicates. Without
        /// a binder the flag defers the whole step.
        /// </summary>
        protected virtual void CreateEventAccess()
        {
            IxvoTia.Wo5.GUITools.Design.IOwnedByLateBinder OBALB = (IxvoTia.Wo5.GUITools.Design.IOwnedByLateBinder)this;
            LateBinder lb = OBALB.LateBinder;
            if (lb == null)
            {
                createEventListOnLateBinderSet = true;
                return;
            }
            String s = this.Name + ".ValueChanged";
            if (!lb.BindingEvents.Contains(s))
            {
                // Passing the PropertyDescriptor makes the new event a value-changed event with
                // this object as its parent and the component as its owner.
                GUIEventAccess ea = new GUIEventAccess(s, EventAccessCategory.ProvideValue, PD, this, _Owner);
                ((IxvoTia.Wo5.GUITools.Design.IOwnedByLateBinder)ea).LateBinder = lb;
                Events.Add(ea);
                // The same instance is added to this object's Events and to the binder, so the
                // removal in GetPropertyDescriptor can find it in both.
                lb.BindingEvents.Add(ea);
            }
        }
        #endregion

        public override object get()
        {
            object res = null;
            // Uses ReaderWriterLock, which throws ApplicationException if the lock is not granted
            // within 60000 ms. A thread that already holds the writer lock gets a nested writer
            // count instead of a reader lock, which is why the finally block checks
            // IsWriterLockHeld.
            this.BLSync.AcquireReaderLock(60000);
            try
            {
                res = PD.GetValue (_Owner);
            }
            finally
            {
                if (this.BLSync.IsWriterLockHeld)
                {
                    this.BLSync.ReleaseWriterLock();
                }
                else
                {
                    this.BLSync.ReleaseReaderLock();
                }
            }
            return res;
        }

        public override void set(object value)
        {
            // A thread that holds a reader lock has to upgrade, because calling AcquireWriterLock
            // while holding a reader lock would block forever. Downgrading afterwards gives the
            // caller back exactly its reader lock.
            if (this.BLSync.IsReaderLockHeld)
            {
                LockCookie lc = this.BLSync.UpgradeToWriterLock(60000);
                try
                {
                    PD.SetValue (_Owner, value);
                }
                finally
                {
                    this.BLSync.DowngradeFromWriterLock(ref lc);
                }
            }
            else
            {
                this.BLSync.AcquireWriterLock(60000);
                try
                {
                    PD.SetValue (_Owner, value);
                }
                finally
                {
                    this.BLSync.ReleaseWriterLock();
                }
            }
        }

        #region constructionSupport
        protected bool createEventListOnLateBinderSet = false;
        #endregion

        #region IPropertyAccess Members

        public override PropertyAccess CreateCopy()
        {
            return new GUIPropertyAccess(this);
        }

        /// <summary>
        /// Read access means only that a descriptor was resolved. Write access also needs it not to
        /// be read-only.
        /// </summary>
        public override bool hasReadAccess
        {
            get { return PD != null; }
        }

        public override bool hasWriteAccess
        {
            get { return PD != null && !PD.IsReadOnly; }
        }
        #endregion

        #region NotBrowsable
        protected IEventAccessCollection _Events;
        #endregion

        #region IPropertyAccessGetSetValue Members
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object Value { get { return this.get(); } set { this.set(value); } }
        object IPropertyAccessGetValue.Value { get { return this.Value; } }
        object IPropertyAccessSetValue.Value { set { this.Value = value; } }

        #endregion

        #region IGUIPropertyAccess Members

        IGUIPropertyAccess IGUIPropertyAccess.CreateCopy()
        {
            return new GUIPropertyAccess (this);
        }

        #endregion

        #region IPropertyAccess Members

        [System.ComponentModel.Browsable(false)]
        public IEventAccessCollection Events
        {
            get
            {
                if (_Events == null) CreateEventsCollectionOnDemand();
                return _Events;
            }
        }

        /// <summary>
        /// Unlike Events, this does not build the list, so it returns null until the list exists.
        /// </summary>
        public GUIEventAccessCollection GUIEvents
        {
            get
            {
                return (GUIEventAccessCollection)_Events;
            }
        }
        
        #endregion
        
        /// <summary>
        /// Throws if no binder is set. Otherwise it collects the binder's BindingEvents whose
        /// parent is this object and reports whether any of them is a value-changed event.
        /// </summary>
        protected virtual bool CreateEventsCollectionOnDemand()
        {
            IxvoTia.Wo5.GUITools.Design.IOwnedByLateBinder OBALB = (IxvoTia.Wo5.GUITools.Design.IOwnedByLateBinder)this;
            LateBinder lb = OBALB.LateBinder;
            if (lb == null) throw new NullReferenceException("LateBinder not set on GUIPropertyAccess!");
            this._Events = new GUIEventAccessCollection (lb);
            bool ValueChanged = false;
            foreach (IEventAccess ev in lb.BindingEvents)
            {
                if (ev.ParentPropertyAccess == this)
                {
                    this.Events.Add (ev);
                    if (((GUIEventAccess)ev).EventIsValueChanged) ValueChanged = true;
                }
            }
            return ValueChanged;
        }
        
        #region IPropertyAccessValidation Members

        bool IPropertyAccessValidation.isValid(Business.Validation.ValidationResultCollection Results)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion

        #region IContextProvider Members
        private ITypeDescriptorContext _Context;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ITypeDescriptorContext Context
        {
            // With no context of its own, the context is taken from the events collection and
            // cached. The setter pushes the value down to that collection.
            get
            {
                if (_Context == null && _Events != null) _Context = ((IContextProvider)_Events).Context;
                return _Context;
            }
            set
            {
                _Context = value;
                if (_Events != null) ((IContextProvider)_Events).Context = value;
            }
        }

        #endregion

        public override string ToString()
        {
            return this.Name;
        }

        #region IOwnedByLateBinder Members
        private LateBinder _LateBinder;
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        LateBinder IxvoTia.Wo5.GUITools.Design.IOwnedByLateBinder.LateBinder
        {
            get { return _LateBinder; }
            // Assigning any non-null binder runs a CreateEventAccess that was put off earlier,
            // then clears the flag, so it runs at most once per deferral.
            set
            {
                _LateBinder = value;
                if (value != null && createEventListOnLateBinderSet)
                {
                    CreateEventAccess();
                    createEventListOnLateBinderSet = false;
                }
            }
        }
        #endregion
        
        /// <summary>
        /// The late binder also acts as the validation manager, so this is null until a binder is
        /// assigned.
        /// </summary>
        public override IValidationManager ValidationManager
        {
            get
            {
                return _LateBinder;
            }
        }
    }
}
