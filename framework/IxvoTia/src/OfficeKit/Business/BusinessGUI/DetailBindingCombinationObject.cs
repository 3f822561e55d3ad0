/*
 * Exposes the column bindings of an OKDetailBusinessObjectToControlBinder as one dynamic object,
 * so data binding or a property grid can read, write and watch each binding's value by column
 * name. ICustomTypeDescriptor is answered from Owner.ExposedBindingDetails: GetProperties builds
 * one property descriptor per binding and caches it, and GetEvents derives one "<column>Changed"
 * event per property and caches that too. The nested descriptors send every get, set and subscribe
 * call back to this object's internal methods. Those methods find the binding by column name
 * through the indexer and act on its ValueObject and ValueObjectChanged. Owner must be set before
 * the first descriptor or indexer request.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using IxvoTia.Wo5.GUITools;
using System.Collections.ObjectModel;

namespace IxvoTia.OfficeKit.Business.BusinessGUI
{
    /// <summary>
    /// Typed collection of combination objects with no logic beyond Collection&lt;T&gt;; the Editor
    /// attribute makes the designer edit it through ownCollectionEditor.
    /// </summary>
    [Editor(typeof(ownCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
    public sealed class DetailBindingCombinationObjectCollection : System.Collections.ObjectModel.Collection<DetailBindingCombinationObject>
    {
        public DetailBindingCombinationObjectCollection()
        { }
    }

    public sealed class DetailBindingCombinationObject : ICustomTypeDescriptor, ISourcePropertyInfo
    {
        /// <summary>
        /// Lazily built caches for GetEvents and GetProperties; each stays null until its first
        /// request and is then reused, so later changes to Owner or to its bindings are not
        /// reflected.
        /// </summary>
        private EventDescriptorCollection Events;
        private PropertyDescriptorCollection Props;
        /// <summary>
        /// Binder whose ExposedBindingDetails supply every property, event and value; a null owner
        /// makes descriptor building and the indexer throw.
        /// </summary>
        private OKDetailBusinessObjectToControlBinder _Owner;



        public System.ComponentModel.AttributeCollection GetAttributes()
        {
            // No class-level attributes are reported.
            return new System.ComponentModel.AttributeCollection(new Attribute[]{});
        }

        public string GetClassName()
        {
            return this.GetType().Name;
        }

        public string GetComponentName()
        {
            return this.GetClassName();
        }

        public System.ComponentModel.TypeConverter GetConverter()
        {
            // A plain TypeConverter, so the object offers no conversion of its own.
            return new TypeConverter();
        }

        public System.ComponentModel.EventDescriptor GetDefaultEvent()
        {
            // The default event is the Changed event of the first exposed binding, or null when
            // the owner exposes none.
            if (this.GetEvents().Count > 0)
            {
                return this.GetEvents()[0];
            }
            return null;
        }

        public System.ComponentModel.PropertyDescriptor GetDefaultProperty()
        {
            // Likewise the first binding's property is the default, null when there are no
            // bindings.
            if (this.GetProperties().Count > 0)
            {
                return this.GetProperties()[0];
            }
            return null;
        }

        public object GetEditor(Type editorBaseType)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Filtered requests get the events that match every attribute of the filter.
        /// </summary>
        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            // Without a filter the cached collection itself is returned; a filtered call builds a
            // new, uncached collection each time.
            if ((attributes == null || attributes.Length == 0))
            {
                return this.GetEvents();
            }
            List<EventDescriptor> filtered = new List<EventDescriptor>();
            foreach (EventDescriptor ev in this.GetEvents())
            {
                if (MatchesFilter(ev, attributes))
                {
                    filtered.Add(ev);
                }
            }
            return new EventDescriptorCollection(filtered.ToArray());
        }

        /// <summary>
        /// A member passes when each non-null filter attribute matches the member's attribute of
        /// the same type. AttributeCollection's type indexer falls back to that type's default
        /// instance, so own is null only for attribute types that have none; the filter then passes
        /// only if its own attribute is a default. Example: filtering with BrowsableAttribute.No
        /// against a member without Browsable compares to the default Yes, Match fails and the
        /// member is dropped.
        /// </summary>
        private static bool MatchesFilter(MemberDescriptor member, Attribute[] attributes)
        {
            foreach (Attribute attribute in attributes)
            {
                if (attribute == null)
                {
                    continue;
                }
                Attribute own = member.Attributes[attribute.GetType()];
                if (own == null ? !attribute.IsDefaultAttribute() : !attribute.Match(own))
                {
                    return false;
                }
            }
            return true;
        }

        public EventDescriptorCollection GetEvents()
        {
            if (this.Events == null)
            {
                List<EventDescriptor> events = new List<EventDescriptor>();
                foreach (PropertyDescriptor property in this.GetProperties())
                {
                    if (property is DetailBindingCombinationObjectProperty)
                    {
                        // One event per property, named column + "Changed"; AddEventHandler and
                        // RemoveEventHandler strip that seven-character suffix to find the binding
                        // again. The type test passes for every entry GetProperties builds.
                        events.Add(new DetailBindingCombinationObjectEvent(property.Name + "Changed"));
                    }
                }
                this.Events = new EventDescriptorCollection(events.ToArray());
            }
            return this.Events;
        }

        /// <summary>
        /// As with events, a filter returns only the properties matching every attribute of it.
        /// </summary>
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            if ((attributes == null || attributes.Length == 0))
            {
                return this.GetProperties();
            }
            List<PropertyDescriptor> filtered = new List<PropertyDescriptor>();
            foreach (PropertyDescriptor property in this.GetProperties())
            {
                if (MatchesFilter(property, attributes))
                {
                    filtered.Add(property);
                }
            }
            return new PropertyDescriptorCollection(filtered.ToArray());
        }

        public PropertyDescriptorCollection GetProperties()
        {
            if (this.Props == null)
            {
                // One descriptor per exposed binding, named by ColumnName and typed by the
                // binding's GetValueType. With duplicate column names both descriptors resolve to
                // the first match, because value access goes through the indexer.
                List<PropertyDescriptor> props = new List<PropertyDescriptor>();
                foreach (OKDetailBusinessObjectToControlBinder.DetailBinding binding in this.Owner.ExposedBindingDetails)
                {
                    props.Add(new DetailBindingCombinationObjectProperty(binding.ColumnName, binding.GetValueType()));
                }
                this.Props = new PropertyDescriptorCollection(props.ToArray());
            }
            return this.Props;
        }

        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            // Value access always runs through this object, whichever descriptor asks.
            return this;
        }

        internal bool CanResetValue(string p)
        {
            // Reset is never offered for any property.
            return false;
        }

        internal object GetValue(string p)
        {
            // Reads the bound value by column name; an unknown name gives null instead of an
            // error.
            OKDetailBusinessObjectToControlBinder.DetailBinding binding = this[p];
            if (binding != null)
            {
                return binding.ValueObject;
            }
            return null;
        }

        internal object ResetValue(string p)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        internal void SetValue(string p, object value)
        {
            // Writes go straight to the binding's ValueObject; an unknown name is ignored
            // silently.
            OKDetailBusinessObjectToControlBinder.DetailBinding binding = this[p];
            if (binding != null)
            {
                binding.ValueObject = value;
            }
        }

        internal void AddEventHandler(string p, Delegate value)
        {
            // Event names are column names with "Changed" appended, so the last 7 characters are
            // cut: "AmountChanged" looks up column "Amount". Other names and unknown columns are
            // ignored, and the delegate must be an EventHandler or the cast throws.
            if (p.EndsWith("Changed"))
            {
                OKDetailBusinessObjectToControlBinder.DetailBinding binding = this[p.Substring(0, p.Length - 7)];
                if (binding != null)
                {
                    binding.ValueObjectChanged += (EventHandler)value;
                }
            }
        }

        internal void RemoveEventHandler(string p, Delegate value)
        {
           // Mirror of AddEventHandler: the same name rule locates the binding to unsubscribe
           // from.
           if (p.EndsWith("Changed"))
            {
                OKDetailBusinessObjectToControlBinder.DetailBinding binding = this[p.Substring(0, p.Length - 7)];
                if (binding != null)
                {
                    binding.ValueObjectChanged -= (EventHandler)value;

                }
            }
        }

        /// <summary>
        /// Shown in the designer and serialized, so the owning binder is persisted with the object.
        /// </summary>
        [Browsable(true)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Visible)]
        [DefaultValue(null)]
        [Description("Provides the RowHandling for this object")]
        [Category("KIT.Data")]
        public OKDetailBusinessObjectToControlBinder Owner
        {
            get
            {
                return this._Owner;
            }
            set
            {
                this._Owner = value;
            }
        }

        /// <summary>
        /// Finds the first binding whose ColumnName equals index exactly, case included; Find
        /// yields null when none matches.
        /// </summary>
        public OKDetailBusinessObjectToControlBinder.DetailBinding this[string index]
        {
            get { return this.Owner.ExposedBindingDetails.Find(delegate(OKDetailBusinessObjectToControlBinder.DetailBinding Testee) { return Testee.ColumnName == index; }); }
        }

        #region ISourcePropertyInfo Member

        /// <summary>
        /// Name lookup in the cached descriptor collection; null when no binding has that column
        /// name.
        /// </summary>
        public PropertyDescriptor GetProperty(string PropertyName)
        {
            return this.GetProperties()[PropertyName];
        }

        public Type GetValueType(PropertyDescriptor Property)
        {
            if (Property == null)
            {
                return null;
            }
            else
            {
                return Property.PropertyType;
            }
        }

        /// <summary>
        /// Delegates to the binding's maximum length; -1 stands for a property with no matching
        /// binding, while a null descriptor is rejected.
        /// </summary>
        public int GetMaxLength(PropertyDescriptor Property)
        {
            if (Property == null)
            {
                throw new ArgumentNullException("Property");
            }
            OKDetailBusinessObjectToControlBinder.DetailBinding binding = this[Property.Name];
            if (binding != null)
            {
                return binding.GetMaxLength();
            }
            return -1;
        }

        #endregion





        /// <summary>
        /// Descriptor that carries only a name and a type. Every operation checks that the
        /// component is a DetailBindingCombinationObject, throwing NotSupportedException otherwise,
        /// and forwards to its internal method of the same name with this descriptor's Name.
        /// </summary>
        sealed class DetailBindingCombinationObjectProperty : PropertyDescriptor
        {
            private Type _PropertyType;

            public DetailBindingCombinationObjectProperty(string Name, Type PropertyType)
                : base(Name, null)
            {
                this._PropertyType = PropertyType;
            }

            public override bool CanResetValue(object component)
            {
                DetailBindingCombinationObject dbc = component as DetailBindingCombinationObject;
                if (!(component is DetailBindingCombinationObject))
                {
                    throw new NotSupportedException("PropertyDescriptor only for types of DetailBindingCombinationObject");
                }
                return dbc.CanResetValue(this.Name);
            }

            public override Type ComponentType
            {
                get
                {
                    return typeof(DetailBindingCombinationObject);
                }
            }

            public override object GetValue(object component)
            {
                DetailBindingCombinationObject dbc = component as DetailBindingCombinationObject;
                if (!(component is DetailBindingCombinationObject))
                {
                    throw new NotSupportedException("PropertyDescriptor only for types of DetailBindingCombinationObject");
                }
                return dbc.GetValue(this.Name);
            }

            /// <summary>
            /// Every property is writable; writes land in the binding's ValueObject.
            /// </summary>
            public override bool IsReadOnly
            {
                get { return false; }
            }

            /// <summary>
            /// Type taken from the binding's GetValueType when the descriptor was built.
            /// </summary>
            public override Type PropertyType
            {
                get { return this._PropertyType; }
            }

            public override void ResetValue(object component)
            {
                DetailBindingCombinationObject dbc = component as DetailBindingCombinationObject;
                if (!(component is DetailBindingCombinationObject))
                {
                    throw new NotSupportedException("PropertyDescriptor only for types of DetailBindingCombinationObject");
                }
                dbc.ResetValue(this.Name);
            }

            public override void SetValue(object component, object value)
            {
                DetailBindingCombinationObject dbc = component as DetailBindingCombinationObject;
                if (!(component is DetailBindingCombinationObject))
                {
                    throw new NotSupportedException("PropertyDescriptor only for types of DetailBindingCombinationObject");
                }
                dbc.SetValue(this.Name, value);
            }

            /// <summary>
            /// Values are never serialized by the designer; they live in the bindings.
            /// </summary>
            public override bool ShouldSerializeValue(object component)
            {
                return false;
            }
        }

        /// <summary>
        /// Changed event for one property: an EventHandler, multicast, subscribed through the
        /// component so handlers end up on the binding's ValueObjectChanged.
        /// </summary>
        sealed class DetailBindingCombinationObjectEvent : EventDescriptor
        {


            public DetailBindingCombinationObjectEvent(string Name)
                : base(Name, null)
            { }

            public override void AddEventHandler(object component, Delegate value)
            {
                DetailBindingCombinationObject dbc = component as DetailBindingCombinationObject;
                if (!(component is DetailBindingCombinationObject))
                {
                    throw new NotSupportedException("PropertyDescriptor only for types of DetailBindingCombinationObject");
                }
                dbc.AddEventHandler(this.Name, value);
            }

            public override Type ComponentType
            {
                get
                {
                    return typeof(DetailBindingCombinationObject);
                }
            }

            public override Type EventType
            {
                get
                {
 	                return typeof(EventHandler);
                }
            }

            public override bool IsMulticast
            {
                get
                {
                    return true;
                }
            }

            public override void RemoveEventHandler(object component, Delegate value)
            {
                DetailBindingCombinationObject dbc = component as DetailBindingCombinationObject;
                if (!(component is DetailBindingCombinationObject))
                {
                    throw new NotSupportedException("PropertyDescriptor only for types of DetailBindingCombinationObject");
                }
                dbc.RemoveEventHandler(this.Name, value);
            }
        }
    }
}
