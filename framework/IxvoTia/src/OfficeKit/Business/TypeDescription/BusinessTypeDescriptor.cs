/*
 * Builds the sets of property and event access objects that describe a business object: plain and
 * key properties, detail (list) properties, choice properties and events. CreateCollections reads
 * the client's public properties and events, or those its IBusinessTypeDescriptorSources reports.
 * It sorts each property into a collection by its attribute and, for properties with a sorting
 * position on clients with event arrays, adds one event access per event kind. A creator object
 * decides how each access is bound: directly to the owner, through a provider, or through a
 * provider whose owner forwards to other objects. BusinessAccessSources holds the four collections
 * and disposes the accesses in them.
 */
using System;
using System.Reflection;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.ComponentModel.Design;

using IxvoTia.OfficeKit.Business.BusinessObjects;
using static IxvoTia.OfficeKit.Business.BusinessObjects.BusinessClassBase;
using IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects;

namespace IxvoTia.OfficeKit.Business.TypeDescription
{
    public static class BusinessTypeDescriptor
    {
        /// <summary>
        /// Bit masks for the BitVector32 that TestClientForEventArrays returns; each flag has its
        /// own bit, so both can be set at once.
        /// </summary>
        private const int HasEventArrays = 0x01;
        private const int IsChoiceClientWithoutItems = 0x02;

        #region New

        /// <summary>
        /// Holds the four access collections built for one client and owns the access objects in
        /// them: Dispose disposes each one and clears the collections. Instances come from
        /// CreateSources, CreateChildSources or JoinSources.
        /// </summary>
        public sealed class BusinessAccessSources : IDisposable
        {
            /// <summary>
            /// The finalizer passes false, and Dispose(false) does nothing, so access objects are
            /// disposed only through an explicit Dispose call.
            /// </summary>
            ~BusinessAccessSources()
            {
                Dispose(false);
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }


            protected void Dispose(bool disposing)
            {
                if (disposing)
                {  

                    // Each field is read into a local and set to null before its items are
                    // disposed, so a second Dispose call, or one made while disposing, finds null
                    // and skips that collection; after Dispose the Get* accessors of the outer
                    // class return null.
                    IBusinessPropertyAccessCollection tmpProps = ChoicePropAccesses;
                    if (tmpProps != null)
                    {
                        this.ChoicePropAccesses = null;
                        foreach (IBusinessPropertyAccess bpa in tmpProps)
                        {
                            bpa.Dispose();
                        }
                        tmpProps.Clear();
                    }

                    IBusinessPropertyAccessCollection tmpDetailProps = DetailPropAccesses;
                    if (tmpDetailProps != null)
                    {
                        this.DetailPropAccesses = null;
                        foreach (IBusinessPropertyAccess bpa in tmpDetailProps)
                        {
                            bpa.Dispose();
                        }
                        tmpDetailProps.Clear();
                    }

                    IBusinessEventAccessCollection tmpEvents = EventAccesses;
                    if (tmpEvents != null)
                    {
                        this.EventAccesses = null;
                        foreach (IBusinessEventAccess bea in tmpEvents)
                        {
                            bea.Dispose();
                        }
                        tmpEvents.Clear();
                    }

                    IBusinessPropertyAccessCollection tmpProp = PropAccesses;
                    if (tmpProp != null)
                    {
                        this.PropAccesses = null;
                        foreach (IBusinessPropertyAccess bpa in tmpProp)
                        {
                            bpa.Dispose();
                        }
                        tmpProp.Clear();
                    }
                }
            }

            /// <summary>
            /// The Get* methods of the outer class hand out these same collection instances, so
            /// changes made through them show up here.
            /// </summary>
            internal IBusinessPropertyAccessCollection PropAccesses;
            internal IBusinessPropertyAccessCollection DetailPropAccesses;
            internal IBusinessPropertyAccessCollection ChoicePropAccesses;
            internal IBusinessEventAccessCollection EventAccesses;

            internal BusinessAccessSources()
            {
                this.PropAccesses = new IBusinessPropertyAccessCollection();
                this.DetailPropAccesses = new IBusinessPropertyAccessCollection();
                this.ChoicePropAccesses = new IBusinessPropertyAccessCollection();
                this.EventAccesses = new IBusinessEventAccessCollection();
            }

            /// <summary>
            /// Builds sources for an object reached through a provider; the creator used depends on
            /// the provider's owner, see CreateChildBusinessAccessCollections.
            /// </summary>
            public static BusinessAccessSources CreateChildSources(IBusinessTypeDescriptorProvider Provider)
            {
                return CreateChildBusinessAccessCollections(Provider);
            }

            public static BusinessAccessSources CreateSources(object Owner)
            {
                return CreateBusinessAccessCollections(Owner);
            }


            /// <summary>
            /// Adds the property, choice and detail accesses of both inputs to a new instance,
            /// first input first. Event accesses are not copied, so the result's event collection
            /// is empty. The result and the inputs hold the same access objects, so disposing one
            /// disposes accesses the others still hold.
            /// </summary>
            internal static BusinessAccessSources JoinSources(BusinessAccessSources FirstSources, BusinessAccessSources SecondSources)
            {
                BusinessAccessSources s = new BusinessAccessSources() { };

                foreach (IBusinessPropertyAccess pa in FirstSources.PropAccesses)
                {
                    s.PropAccesses.Add(pa);
                }

                foreach (IBusinessPropertyAccess pa in FirstSources.ChoicePropAccesses)
                {
                    s.ChoicePropAccesses.Add(pa);
                }

                foreach (IBusinessPropertyAccess pa in FirstSources.DetailPropAccesses)
                {
                    s.DetailPropAccesses.Add(pa);
                }

                foreach (IBusinessPropertyAccess pa in SecondSources.PropAccesses)
                {
                    s.PropAccesses.Add(pa);
                }

                foreach (IBusinessPropertyAccess pa in SecondSources.ChoicePropAccesses)
                {
                    s.ChoicePropAccesses.Add(pa);
                }

                foreach (IBusinessPropertyAccess pa in SecondSources.DetailPropAccesses)
                {
                    s.DetailPropAccesses.Add(pa);
                }

                return s;
            }
        }

        /// <summary>
        /// Every access is bound directly to Client, and the same object is tested for event
        /// arrays.
        /// </summary>
        internal static BusinessAccessSources CreateBusinessAccessCollections(object Client)
        {
            return CreateCollections(new DirectAccessObjectCreator(Client), Client);
        }

        /// <summary>
        /// Owners that implement IBusinessTypeDescriptorForward get the forwarding creator, which
        /// skips members named on the provider path and routes forwarded events to their forward
        /// object; all other owners are bound through the provider alone.
        /// </summary>
        internal static BusinessAccessSources CreateChildBusinessAccessCollections(IBusinessTypeDescriptorProvider Provider)
        {
            object _Owner = Provider.GetOwner();

            if (_Owner is IBusinessTypeDescriptorForward)
            {
                return CreateCollections(new IndirectForwardingAccessObjectCreator(Provider), _Owner);
            }
            else
            {
                return CreateCollections(new IndirectAccessObjectCreator(Provider), _Owner);
            }
        }

        
        /// <summary>
        /// Makes one pass over Client's members. Flags are tested first, a temporary choice item is
        /// added before the pass and removed in finally, property accesses come before type-level
        /// event accesses, and property event accesses are built only when a sorting attribute and
        /// the HasEventArrays flag are both present.
        /// </summary>
        private static BusinessAccessSources CreateCollections(IAccessObjectCreator Creator, object Client)
        {
            BusinessAccessSources sources = new BusinessAccessSources();

            BitVector32 ClientProps = TestClientForEventArrays(Client);
            bool InitControl = ClientProps[BusinessTypeDescriptor.HasEventArrays];

            object clientChoice = null;
            // For a forwarding ChoiceBusinessObject with no selection, a new item is added to its
            // Choices BindingSource and BOs[0] is selected, so the pass runs with a selection;
            // finally removes the added item and sets Selected back to null, even when the pass
            // throws.
            if (ClientProps[BusinessTypeDescriptor.IsChoiceClientWithoutItems])
            {
                clientChoice = ((System.Windows.Forms.BindingSource)((ChoiceBusinessObject)Client).Choices).AddNew();
                ((ChoiceBusinessObject)Client).Selected = (((ChoiceBusinessObject)Client).Choices.BOs[0]);
            }
            try
            {
                PropertyInfo[] Properties;
                EventInfo[] Events;

                // Members reported through IBusinessTypeDescriptorSources replace reflection;
                // other clients use the public properties and events of their run-time type.
                if (Client is IBusinessTypeDescriptorSources)
                {
                    Properties = ((IBusinessTypeDescriptorSources)Client).GetProperties();
                    Events = ((IBusinessTypeDescriptorSources)Client).GetObjectEvents();
                }
                else
                {
                    Type ClientType = Client.GetType();
                    Properties = ClientType.GetProperties();
                    Events = ClientType.GetEvents();
                }

                int MaxSortingIndex = -1;

                foreach (PropertyInfo Property in Properties)
                {
                    // A property without BusinessPropertySortingIndexAttribute keeps index -1 and
                    // gets no property event accesses.
                    int SortingIndex = -1;
                    BusinessPropertySortingIndexAttribute SortingInfo = Attribute.GetCustomAttribute(Property, typeof(BusinessPropertySortingIndexAttribute), true) as BusinessPropertySortingIndexAttribute;
                    if (SortingInfo != null)
                    {
                        SortingIndex = SortingInfo.Position;
                    }


                    IBusinessPropertyAccess PropertyAccess = null;

                    List<BusinessEventArrays.EventTypes> EventTypes = new List<BusinessEventArrays.EventTypes>();

                    // The first matching attribute picks the collection, tested in this order:
                    // list content goes to detail, choice to choice, primary key and plain
                    // business properties to PropAccesses. A property with none of them is
                    // skipped, and so is one for which the creator returns null; the forwarding
                    // creator does that for names on the provider path.
                    if (Attribute.IsDefined(Property, typeof(ListContentTypeAttribute), true))
                    {
                        PropertyAccess = Creator.GetParentProperty(Property);
                        if (PropertyAccess == null)
                        {
                            continue;
                        }

                        sources.DetailPropAccesses.Add(PropertyAccess);

                        EventTypes.AddRange(new BusinessEventArrays.EventTypes[]
                            {
                                BusinessEventArrays.EventTypes.beforeGet,
                                BusinessEventArrays.EventTypes.afterGet,
                                BusinessEventArrays.EventTypes.contentChanged
                            });
                    }
                    else if (Attribute.IsDefined(Property, typeof(BusinessChoicePropertyAttribute), true))
                    {
                        PropertyAccess = Creator.GetParentProperty(Property);
                        if (PropertyAccess == null)
                        {
                            continue;
                        }

                        sources.ChoicePropAccesses.Add(PropertyAccess);
                        // Choice and primary-key properties get the same four kinds; detail
                        // properties above get the same set without afterChange.
                        EventTypes.AddRange(new BusinessEventArrays.EventTypes[]
                            {
                                BusinessEventArrays.EventTypes.beforeGet,
                                BusinessEventArrays.EventTypes.afterGet,
                                BusinessEventArrays.EventTypes.afterChange,
                                BusinessEventArrays.EventTypes.contentChanged
                            });
                    }
                    else if (Attribute.IsDefined(Property, typeof(BusinessPrimaryKeyPropertyAttribute), true))
                    {
                        PropertyAccess = Creator.GetProperty(Property);
                        if (PropertyAccess == null)
                        {
                            continue;
                        }

                        sources.PropAccesses.Add(PropertyAccess);
                        EventTypes.AddRange(new BusinessEventArrays.EventTypes[]
                            {
                                BusinessEventArrays.EventTypes.beforeGet,
                                BusinessEventArrays.EventTypes.afterGet,
                                BusinessEventArrays.EventTypes.afterChange,
                                BusinessEventArrays.EventTypes.contentChanged
                            });
                    }
                    else if (Attribute.IsDefined(Property, typeof(BusinessPropertyAttribute), true))
                    {
                        PropertyAccess = Creator.GetProperty(Property);
                        if (PropertyAccess == null)
                        {
                            continue;
                        }

                        sources.PropAccesses.Add(PropertyAccess);

                        // Plain properties get the get kinds only when readable and the change
                        // kinds only when writable, so a read-only property ends up with
                        // beforeGet, afterGet, validated and validating.
                        if (PropertyAccess.hasReadAccess)
                        {
                            EventTypes.AddRange(new BusinessEventArrays.EventTypes[]
                                {
                                    BusinessEventArrays.EventTypes.beforeGet,
                                    BusinessEventArrays.EventTypes.afterGet
                                });
                        }

                        if (PropertyAccess.hasWriteAccess)
                        {
                            EventTypes.AddRange(new BusinessEventArrays.EventTypes[]
                                {
                                    BusinessEventArrays.EventTypes.beforeChange,
                                    BusinessEventArrays.EventTypes.afterChange
                                });
                        }

                    }
                    else
                    {
                        continue;
                    }

                    // Every property that was kept gets the two validation kinds, after its other
                    // kinds.
                    EventTypes.AddRange(new BusinessEventArrays.EventTypes[] 
                        {
                                BusinessEventArrays.EventTypes.validated,
                                BusinessEventArrays.EventTypes.validating
                        });

                    ((IBusinessPropertyAccessInternal)PropertyAccess).SortIndex = SortingIndex;

                    if (SortingInfo != null)
                    {
                        SortingIndex = SortingInfo.Position;
                        if (SortingIndex > MaxSortingIndex)
                        {
                            MaxSortingIndex = SortingIndex;
                        }

                        // Adds one event access per collected kind, each named by the creator and
                        // given the sorting position as its event index. Example: a read-write
                        // plain property Amount at position 3 with the direct creator yields
                        // Amount_beforeGet, Amount_afterGet, Amount_beforeChange,
                        // Amount_afterChange, Amount_validated and Amount_validating, all with
                        // index 3.
                        if (InitControl)
                        {
                            foreach (BusinessEventArrays.EventTypes eventType in EventTypes)
                            {
                                string OwnedEventName = Creator.BuildOwnedEventName(PropertyAccess.Name, Enum.GetName(typeof(BusinessEventArrays.EventTypes), eventType));

                                // The creator picks the object that supplies the event arrays for
                                // this property; that object builds the EventInfo, and the creator
                                // then binds it to the property as an event access.
                                IBusinessEventArrays DataSource = Creator.GetBusinessEventArrays(PropertyAccess);
                                sources.EventAccesses.Add(Creator.GetEvent(DataSource.GetEventInfo(OwnedEventName, eventType, SortingIndex), PropertyAccess));
                            }
                        }

                    }

                }

                // Type-level events come after all properties; events for which the creator
                // returns null are left out.
                foreach (EventInfo _Event in Events)
                {
                    IBusinessEventAccess _EventAccess = Creator.GetEvent(_Event);
                    if (_EventAccess == null)
                    {
                        continue;
                    }

                    sources.EventAccesses.Add(_EventAccess);
                }
            }
            finally
            {
                if (clientChoice != null)
                {
                    ((System.Windows.Forms.BindingSource)((ChoiceBusinessObject)Client).Choices).Remove(clientChoice);
                    ((ChoiceBusinessObject)Client).Selected = (null);
                }
            }

            return sources;
        }

        #endregion


        /// <summary>
        /// Sets HasEventArrays when Client implements IBusinessEventArrays itself, or when it
        /// forwards and TestForInterface returns at least one entry. IsChoiceClientWithoutItems is
        /// tested only in the forwarding branch, so a client that implements IBusinessEventArrays
        /// directly never gets it, even if it is a ChoiceBusinessObject.
        /// </summary>
        private static BitVector32 TestClientForEventArrays(object Client)
        {
            BitVector32 result = new BitVector32();

            if (Client is IBusinessEventArrays)
            {
                result[BusinessTypeDescriptor.HasEventArrays] = true;
            }
            else if (Client is IBusinessTypeDescriptorForward)
            {
                result[BusinessTypeDescriptor.HasEventArrays] = ((IBusinessTypeDescriptorForward)Client).TestForInterface<IBusinessEventArrays>().Count > 0;
                result[BusinessTypeDescriptor.IsChoiceClientWithoutItems] = ((Client is ChoiceBusinessObject)
                    && (((ChoiceBusinessObject)Client).Selected == null));
                
            }

            return result;
        }

        /// <summary>
        /// These return the collection instances held by Sources, not copies, and they return null
        /// once Sources has been disposed.
        /// </summary>
        public static IBusinessPropertyAccessCollection GetProperties(BusinessAccessSources Sources)
        {
            return Sources.PropAccesses;
        }

        public static IBusinessPropertyAccessCollection GetDetailProperties(BusinessAccessSources Sources)
        {
            return Sources.DetailPropAccesses;
        }

        public static IBusinessPropertyAccessCollection GetChoiceProperties(BusinessAccessSources Sources)
        {
            return Sources.ChoicePropAccesses;
        }

        public static IBusinessEventAccessCollection GetEvents(BusinessAccessSources Sources)
        {
            return Sources.EventAccesses;
        }

        /// <summary>
        /// The strategy CreateCollections uses to turn reflected members into access objects and to
        /// name and source property events; a null return from a getter makes CreateCollections
        /// skip that member.
        /// </summary>
        private interface IAccessObjectCreator
        {
            ParentBusinessPropertyAccess GetParentProperty(PropertyInfo Property);
            BusinessPropertyAccess GetProperty(PropertyInfo Property);
            BusinessEventAccess GetEvent(EventInfo Event);
            BusinessEventAccess GetEvent(EventInfo Event, IBusinessPropertyAccess ParentPropertyAccess);
            string BuildOwnedEventName(string OwnerName, string postfix);
            IBusinessEventArrays GetBusinessEventArrays(IBusinessPropertyAccess ParentPropertyAccess);
        }

        /// <summary>
        /// Binds every access to a fixed owner object instead of a provider.
        /// </summary>
        private sealed class DirectAccessObjectCreator:IAccessObjectCreator
        {
            private object Owner;

            internal DirectAccessObjectCreator(object Owner)
            {
                this.Owner = Owner;
            }

            #region IAccessObjectCreator Members

            ParentBusinessPropertyAccess IAccessObjectCreator.GetParentProperty(PropertyInfo Property)
            {
                return new ParentBusinessPropertyAccess(Property, Owner);
            }

            BusinessPropertyAccess IAccessObjectCreator.GetProperty(PropertyInfo Property)
            {
                return new BusinessPropertyAccess(Property, Owner);
            }

            BusinessEventAccess IAccessObjectCreator.GetEvent(EventInfo Event)
            {
                return new BusinessEventAccess(Event, Owner);
            }

            BusinessEventAccess IAccessObjectCreator.GetEvent(EventInfo Event, IBusinessPropertyAccess ParentPropertyAccess)
            {
                return new BusinessEventAccess(Event, ParentPropertyAccess, Owner);
            }

            /// <summary>
            /// Uses the full owner name, so Amount and afterGet give Amount_afterGet.
            /// </summary>
            string IAccessObjectCreator.BuildOwnedEventName(string OwnerName, string postfix)
            {
                return OwnerName + "_" + postfix;
            }

            IBusinessEventArrays IAccessObjectCreator.GetBusinessEventArrays(IBusinessPropertyAccess ParentPropertyAccess)
            {
                // A forwarded property takes its event arrays from its forward object. Otherwise
                // casting throws if the owner does not implement IBusinessEventArrays; callers
                // only reach this when the HasEventArrays bit is set.
                ForwardingPropertyInfo forwardPropInfo = ((IBusinessPropertyAccessInternal)ParentPropertyAccess).GetPropertyInfo() as ForwardingPropertyInfo;
                if (forwardPropInfo != null && Owner is IBusinessTypeDescriptorForward)
                {
                    return (IBusinessEventArrays)((IBusinessTypeDescriptorForward)Owner).GetForwardObject(forwardPropInfo.ForwardObjectIdentityIndex);
                }
                return (IBusinessEventArrays)Owner;
            }
            #endregion
        }

        /// <summary>
        /// Binds accesses through a provider; every property takes its event arrays from the
        /// provider's owner.
        /// </summary>
        private sealed class IndirectAccessObjectCreator : IAccessObjectCreator
        {
            private IBusinessTypeDescriptorProvider Provider;

            internal IndirectAccessObjectCreator(IBusinessTypeDescriptorProvider Provider)
            {
                this.Provider = Provider;
            }

            #region IAccessObjectCreator Members

            ParentBusinessPropertyAccess IAccessObjectCreator.GetParentProperty(PropertyInfo Property)
            {
                return new ParentBusinessPropertyAccess(Provider, Property);
            }

            BusinessPropertyAccess IAccessObjectCreator.GetProperty(PropertyInfo Property)
            {
                return new BusinessPropertyAccess(Provider, Property);
            }

            BusinessEventAccess IAccessObjectCreator.GetEvent(EventInfo Event)
            {
                return new BusinessEventAccess(Provider, Event);
            }

            BusinessEventAccess IAccessObjectCreator.GetEvent(EventInfo Event, IBusinessPropertyAccess ParentPropertyAccess)
            {
                return new BusinessEventAccess(Provider, Event, ParentPropertyAccess);
            }

            /// <summary>
            /// Keeps only the part after the last dot: Order.Amount gives Amount_afterGet, and a
            /// name without a dot is used whole, because LastIndexOf returns -1 and the substring
            /// starts at 0.
            /// </summary>
            string IAccessObjectCreator.BuildOwnedEventName(string OwnerName, string postfix)
            {
                return OwnerName.Substring(OwnerName.LastIndexOf('.') + 1) + "_" + postfix;
            }

            /// <summary>
            /// Ignores the property and casts the provider's owner, which throws
            /// InvalidCastException if the owner does not implement IBusinessEventArrays.
            /// </summary>
            IBusinessEventArrays IAccessObjectCreator.GetBusinessEventArrays(IBusinessPropertyAccess ParentPropertyAccess)
            {
                return (IBusinessEventArrays)Provider.GetOwner();
            }
            #endregion
        }

        /// <summary>
        /// Used when the provider's owner forwards to other objects. Members whose names match a
        /// segment of the provider path are skipped, and forwarded properties take their events and
        /// event arrays from the forward object selected by ForwardObjectIdentityIndex.
        /// </summary>
        private sealed class IndirectForwardingAccessObjectCreator : IAccessObjectCreator
        {
            private List<string> PathParts;
            private IBusinessTypeDescriptorProvider Provider;

            internal IndirectForwardingAccessObjectCreator(IBusinessTypeDescriptorProvider Provider)
            {
                this.Provider = Provider;
                // The path is split once here. For example, Order.Customer gives the segments
                // Order and Customer, so a property or event named exactly Customer yields null
                // and is left out.
                this.PathParts = new List<string>(this.Provider.GetPath().Split('.'));
            }

            #region IAccessObjectCreator Members

            ParentBusinessPropertyAccess IAccessObjectCreator.GetParentProperty(PropertyInfo Property)
            {
                if (PathParts.Contains(Property.Name))
                {
                    return null;
                }

                return new ParentBusinessPropertyAccess(Provider, Property);
            }

            BusinessPropertyAccess IAccessObjectCreator.GetProperty(PropertyInfo Property)
            {
                if (PathParts.Contains(Property.Name))
                {
                    return null;
                }

                return new BusinessPropertyAccess(Provider, Property);
            }

            BusinessEventAccess IAccessObjectCreator.GetEvent(EventInfo Event)
            {
                if (PathParts.Contains(Event.Name))
                {
                    return null;
                }

                return new BusinessEventAccess(Provider, Event);
            }

            BusinessEventAccess IAccessObjectCreator.GetEvent(EventInfo Event, IBusinessPropertyAccess ParentPropertyAccess)
            {
                if (PathParts.Contains(Event.Name))
                {
                    return null;
                }

                // A property that is not forwarded gets a plain event access. For a forwarded one,
                // the EventInfo is wrapped in ForwardingEventInfo with the property's forward
                // index, so the event is resolved on the forward object.
                ForwardingPropertyInfo forwardPropInfo = ((IBusinessPropertyAccessInternal)ParentPropertyAccess).GetPropertyInfo() as ForwardingPropertyInfo;

                if (forwardPropInfo == null)
                {
                    return new BusinessEventAccess(Provider, Event, ParentPropertyAccess);
                }

                return new BusinessEventAccess(Provider, new ForwardingEventInfo(Event, forwardPropInfo.ForwardObjectIdentityIndex), ParentPropertyAccess);
            }

            string IAccessObjectCreator.BuildOwnedEventName(string OwnerName, string postfix)
            {
                return OwnerName.Substring(OwnerName.LastIndexOf('.') + 1) + "_" + postfix;
            }

            IBusinessEventArrays IAccessObjectCreator.GetBusinessEventArrays(IBusinessPropertyAccess ParentPropertyAccess)
            {
                // Unforwarded properties take event arrays from the owner, forwarded ones from the
                // owner's forward object at the property's index; either cast throws if that
                // object does not implement IBusinessEventArrays.
                ForwardingPropertyInfo forwardPropInfo = ((IBusinessPropertyAccessInternal)ParentPropertyAccess).GetPropertyInfo() as ForwardingPropertyInfo;
                object _Owner = Provider.GetOwner();

                if (forwardPropInfo == null)
                {
                    return (IBusinessEventArrays)_Owner;
                }

                return (IBusinessEventArrays)((IBusinessTypeDescriptorForward)_Owner).GetForwardObject(forwardPropInfo.ForwardObjectIdentityIndex);
            }
            #endregion
        }
    }
}
