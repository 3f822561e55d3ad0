/*
 * Describes a property whose value is itself a business object, and acts as the descriptor
 * provider for that value's own properties and events. Its path is its name, and the owner it
 * hands to children is its current Value. Child access sources are built lazily and shared by the
 * property, detail, choice and event lookups. When its own provider's owner changes, it moves its
 * afterChange handler from the old owner's event array to the new one.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;

namespace IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects
{
	public sealed class ParentBusinessPropertyAccess : BusinessPropertyAccess, IBusinessTypeDescriptor, IBusinessTypeDescriptorProvider
	{
		/// <summary>
		/// Backs the explicit IBusinessTypeDescriptorProvider.OwnerChanged event that child
		/// accesses subscribe to.
		/// </summary>
		private event EventHandler OwnerChanged;

		public ParentBusinessPropertyAccess(PropertyInfo Property, object Owner) : base(Property, Owner)
		{
			this.Init();
		}

		public ParentBusinessPropertyAccess(IBusinessTypeDescriptorProvider Provider, PropertyInfo Property) : base(Provider, Property)
		{
			this.Init();
		}

		public ParentBusinessPropertyAccess(ParentBusinessPropertyAccess Prototype) : base(Prototype)
		{
			this.Init();
		}

		[SuppressMessage("ReSharper", "PossibleNullReferenceException")]
		protected override void Provider_OwnerChanged(object sender, EventArgs e)
		{
			// Removal runs before the base handler swaps Owner, so it hits the old owner; adding
			// afterwards hits the new one. Both happen only once a SortIndex has been assigned,
			// and the owner must implement IBusinessEventArrays.
			if (((IBusinessPropertyAccessInternal)this).SortIndex >= 0)
			{
				((IBusinessEventArrays)this.Owner).RemoveHandler(BusinessEventArrays.EventTypes.afterChange, ((IBusinessPropertyAccessInternal)this).SortIndex, this.ChangedEventHandler);
			}
			base.Provider_OwnerChanged(sender, e);
			if (((IBusinessPropertyAccessInternal)this).SortIndex >= 0)
			{
				((IBusinessEventArrays)this.Owner).AddHandler(BusinessEventArrays.EventTypes.afterChange, ((IBusinessPropertyAccessInternal)this).SortIndex, this.ChangedEventHandler);
			}
		}

		/// <summary>
		/// The handler delegate is created once, so the same instance is passed to RemoveHandler
		/// and AddHandler and removal can match it.
		/// </summary>
		protected void Init()
		{
			this.ChangedEventHandler = new EventHandler<EventArgs>(this.PropertyChangedHandler);
		}

		private void PropertyChangedHandler(object sender, EventArgs Args)
		{
		}

		public override PropertyAccess CreateCopy()
		{
			return new ParentBusinessPropertyAccess(this);
		}

		IBusinessPropertyAccessCollection IBusinessTypeDescriptor.GetProperties()
		{
			// Sources are created on first use and reused by all four lookups.
			if (this.Sources == null)
			{
				this.Sources = BusinessTypeDescriptor.BusinessAccessSources.CreateChildSources(this);
			}
			return BusinessTypeDescriptor.GetProperties(this.Sources);
		}

		IBusinessPropertyAccessCollection IBusinessTypeDescriptor.GetDetailProperties()
		{
			if (this.Sources == null)
			{
				this.Sources = BusinessTypeDescriptor.BusinessAccessSources.CreateChildSources(this);
			}
			return BusinessTypeDescriptor.GetDetailProperties(this.Sources);
		}

		IBusinessPropertyAccessCollection IBusinessTypeDescriptor.GetChoiceProperties()
		{
			if (this.Sources == null)
			{
				this.Sources = BusinessTypeDescriptor.BusinessAccessSources.CreateChildSources(this);
			}
			return BusinessTypeDescriptor.GetChoiceProperties(this.Sources);
		}

		IBusinessEventAccessCollection IBusinessTypeDescriptor.GetEvents()
		{
			if (this.Sources == null)
			{
				this.Sources = BusinessTypeDescriptor.BusinessAccessSources.CreateChildSources(this);
			}
			return BusinessTypeDescriptor.GetEvents(this.Sources);
		}

		string IBusinessTypeDescriptorProvider.GetPath()
		{
			// The full name already includes any parent path, so child names extend it, e.g.
			// "Customer.Address" gives "Customer.Address.City".
			return this.Name;
		}

		object IBusinessTypeDescriptorProvider.GetOwner()
		{
			// Reading Value runs the getter under the lock, so children always work on the
			// property's current value.
			return this.Value;
		}

		event EventHandler IBusinessTypeDescriptorProvider.OwnerChanged
		{
			add
			{
				this.OwnerChanged += value;
			}
			remove
			{
				this.OwnerChanged -= value;
			}
		}

		private Delegate ChangedEventHandler;

		private BusinessTypeDescriptor.BusinessAccessSources Sources;
	}
}
