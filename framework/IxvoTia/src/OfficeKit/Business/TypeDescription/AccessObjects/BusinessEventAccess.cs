/*
 * Wraps a reflected event as an access object bound to an owner. The provider-based constructors
 * name the access by the provider's path plus the event name and subscribe to the provider's
 * OwnerChanged. When the provider's owner changes, the handler moves the connection to the new
 * owner's sender. Dispose removes that subscription.
 */
using System;
using System.Reflection;

namespace IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects
{
	internal class BusinessEventAccess : EventAccess, IBusinessEventAccess, IEventAccess, IAccess, IDisposable
	{
		private IBusinessTypeDescriptorProvider Provider;

		public BusinessEventAccess(EventInfo Event, object Owner) : base(Event.Name, EventAccessCategory.Unspecified, Event, Owner)
		{
		}

		/// <summary>
		/// Passing a parent property access switches the category to ProvideValue; the other
		/// constructors leave it Unspecified.
		/// </summary>
		public BusinessEventAccess(EventInfo Event, IPropertyAccess ParentPropertyAccess, object Owner) : base(Event.Name, EventAccessCategory.ProvideValue, Event, Owner)
		{
			this.ParentPropertyAccess = ParentPropertyAccess;
		}

		/// <summary>
		/// The name joins the provider path and the event name, so a path "Order" and an event
		/// "Changed" give "Order.Changed".
		/// </summary>
		public BusinessEventAccess(IBusinessTypeDescriptorProvider Provider, EventInfo Event) : base(Provider.GetPath() + "." + Event.Name, EventAccessCategory.Unspecified, Event, Provider.GetOwner())
		{
			this.Provider = Provider;
			this.Provider.OwnerChanged += new EventHandler(this.Provider_OwnerChanged);
		}

		public BusinessEventAccess(IBusinessTypeDescriptorProvider Provider, EventInfo Event, IPropertyAccess ParentPropertyAccess) : base(Provider.GetPath() + "." + Event.Name, EventAccessCategory.ProvideValue, Event, Provider.GetOwner())
		{
			this.Provider = Provider;
			this.ParentPropertyAccess = ParentPropertyAccess;
			this.Provider.OwnerChanged += new EventHandler(this.Provider_OwnerChanged);
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			// Provider stays null for the two constructors that take an explicit owner, so they
			// have nothing to unsubscribe.
			if (disposing && this.Provider != null)
			{
				this.Provider.OwnerChanged -= new EventHandler(this.Provider_OwnerChanged);
				this.Provider = null;
			}
		}

		private void Provider_OwnerChanged(object sender, EventArgs e)
		{
			// The old sender is disconnected before it is replaced, and the new one is connected
			// only if the access was connected, so the connection state survives the owner change.
			if (this.isConnected)
			{
				this.Connector.Disconnect(this.sender);
			}
			this.sender = this.Connector.GetSender(this.Provider.GetOwner());
			if (this.isConnected)
			{
				this.Connector.Connect(this.sender);
			}
		}

		public IBusinessEventAccess CreateCopy()
		{
			throw new Exception("The method or operation is not implemented.");
		}
	}
}
