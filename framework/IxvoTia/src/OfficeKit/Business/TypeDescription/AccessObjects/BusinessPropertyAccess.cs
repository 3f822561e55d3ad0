/*
 * Exposes one reflected property of an owner object through its getter and setter, invoked by
 * reflection under the BLSync reader/writer lock. The owner is either fixed at construction or
 * taken from a provider and replaced each time the provider raises OwnerChanged. Copies share the
 * accessors and the provider, and they subscribe to owner changes on their own. The validation
 * manager and event array manager come from the owner, or from a forwarded object when the owner
 * forwards.
 */
using System;
using System.Collections.Generic;
using System.Security;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Text;
using IxvoTia.OfficeKit.Business.Validation;
using System.Threading;

namespace IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects
{
	/// <summary>
	/// The name is the bare property name for the owner-based constructor, or the provider path, a
	/// dot and the property name for the provider-based one.
	/// </summary>
	[SuppressMessage("ReSharper", "ArrangeThisQualifier")]
	public class BusinessPropertyAccess : PropertyAccess, IBusinessPropertyAccess, IPropertyAccess, IAccess, IDisposable, IPropertyAccessGetSetValue, IEventAccessProvider, IPropertyAccessValidation, IBusinessPropertyAccessInternal, IPropertyAccessGetValue, IPropertyAccessSetValue, IPropertyAccessEventArraySupport
	{
		private IBusinessTypeDescriptorProvider Provider;

		/// <summary>
		/// Target of every accessor invocation; for provider-based instances it is overwritten from
		/// the provider on each owner change.
		/// </summary>
		protected object Owner;

		private PropertyInfo PropertyInfo;

		private MethodInfo GetAccessor;

		private MethodInfo SetAccessor;

		/// <summary>
		/// Holds the result of the last successful get.
		/// </summary>
		private object cachedValue;

		/// <summary>
		/// Stays -1 until set through IBusinessPropertyAccessInternal, and doubles as the event
		/// array index.
		/// </summary>
		private int SortIndex = -1;

		public BusinessPropertyAccess(PropertyInfo Property, object Owner) : base(Property.Name, Property.PropertyType)
		{
			this.Owner = Owner;
			this.Provider = null;
			// Non-public accessors are accepted only when the property's reflected type lives in
			// the same assembly as this object's runtime type. Otherwise a non-public getter or
			// setter resolves to null, and the property reads as null or ignores writes.
			bool nonPublic = Property.ReflectedType.Assembly == base.GetType().Assembly;
			this.GetAccessor = Property.GetGetMethod(nonPublic);
			this.SetAccessor = Property.GetSetMethod(nonPublic);
			this.PropertyInfo = Property;
		}

		public BusinessPropertyAccess(BusinessPropertyAccess ProtoType) : base(ProtoType.Name, ProtoType.PropertyType)
		{
			// A copy of a provider-based access takes the provider's current owner and registers
			// its own OwnerChanged handler, so it keeps following later changes independently of
			// the prototype.
			if (ProtoType.Provider != null)
			{
				this.Owner = ProtoType.Provider.GetOwner();
				this.Provider = ProtoType.Provider;
				this.Provider.OwnerChanged += new EventHandler(this.Provider_OwnerChanged);
			}
			else
			{
				this.Owner = ProtoType.Owner;
				this.Provider = null;
			}
			this.GetAccessor = ProtoType.GetAccessor;
			this.SetAccessor = ProtoType.SetAccessor;
			this.PropertyInfo = ProtoType.PropertyInfo;
		}

		protected internal BusinessPropertyAccess(IBusinessTypeDescriptorProvider Provider, PropertyInfo Property) : base(Provider.GetPath() + "." + Property.Name, Property.PropertyType)
		{
			this.Owner = Provider.GetOwner();
			this.Provider = Provider;
			this.Provider.OwnerChanged += new EventHandler(this.Provider_OwnerChanged);
			bool nonPublic = Property.ReflectedType.Assembly == base.GetType().Assembly;
			this.GetAccessor = Property.GetGetMethod(nonPublic);
			this.SetAccessor = Property.GetSetMethod(nonPublic);
			this.PropertyInfo = Property;
		}

		/// <summary>
		/// The sender must be the provider itself, because the new owner is read back from it.
		/// </summary>
		protected virtual void Provider_OwnerChanged(object sender, EventArgs e)
		{
			this.Owner = ((IBusinessTypeDescriptorProvider)sender).GetOwner();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (this.Provider != null)
				{
					this.Provider.OwnerChanged -= new EventHandler(this.Provider_OwnerChanged);
				}
				this.cachedValue = null;
				this.GetAccessor = null;
				this.SetAccessor = null;
				// SetAccessor was cleared just above, so this assignment goes through set and
				// returns at once without touching the owner.
				this.Value = null;
			}
			base.Dispose(disposing);
			if (disposing)
			{
				this.Owner = null;
			}
		}

		public override object get()
		{
			if (this.GetAccessor == null)
			{
				// A property without a getter reads as null.
				return null;
			}
			object obj = null;
			// Waits up to 60000 ms for the lock, and ReaderWriterLock throws on timeout. If this
			// thread already holds the writer lock, the call increments the writer count instead,
			// which is why the finally block releases the writer lock in that case.
			this.BLSync.AcquireReaderLock(60000);
			try
			{
				obj = this.GetAccessor.Invoke(this.Owner, null);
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
			this.cachedValue = obj;
			return obj;
		}

		[SuppressMessage("ReSharper", "VariableHidesOuterVariable")]
		[SuppressMessage("ReSharper", "ExceptionNotDocumented")]
		public override void set(object value)
		{
			// Writes to a property without a setter are ignored.
			if (this.SetAccessor == null)
			{
				return;
			}
			// A thread already holding a reader lock must upgrade rather than request the writer
			// lock. The downgrade in finally restores its reader lock on both return and
			// exception.
			if (this.BLSync.IsReaderLockHeld)
			{
				LockCookie cookie = this.BLSync.UpgradeToWriterLock(60000);
				try
				{
					this.SetAccessor.Invoke(this.Owner, new object[]
					{
						value
					});
					return;
				}
				finally
				{
					this.BLSync.DowngradeFromWriterLock(ref cookie);
				}
			}
			// On this path, setter exceptions are written to Trace and then rethrown, as on the
			// reader-lock path above.
			this.BLSync.AcquireWriterLock(60000);
			try
			{
				this.SetAccessor.Invoke(this.Owner, new object[]
				{
					value
				});
			}
			catch (TargetInvocationException ex)
			{
				StringBuilder stringBuilder = new StringBuilder();
				// For value 5 and an inner ArgumentException with message "bad", this builds
				// "set(5): ErrorHandling -> ArgumentException:" followed by "bad" on the next
				// line.
				stringBuilder.Append("set(").Append((value == null) ? "<NULL>" : value.ToString()).Append("): ErrorHandling -> ").Append(ex.InnerException.GetType().Name).AppendLine(":").Append(ex.InnerException.Message);
				// For security failures, the assemblies of every frame on the current stack are
				// listed, keyed by full name so each assembly appears once.
				if (ex.InnerException is SecurityException)
				{
					StackTrace stackTrace = new StackTrace();
					Dictionary<string, Assembly> dictionary = new Dictionary<string, Assembly>();
					for (int i = 0; i < stackTrace.FrameCount; i++)
					{
						Assembly assembly = stackTrace.GetFrame(i).GetMethod().DeclaringType.Assembly;
						dictionary[assembly.FullName] = assembly;
					}
					stringBuilder.AppendLine().AppendLine("Assemblies in Callstack:");
					foreach (KeyValuePair<string, Assembly> keyValuePair in dictionary)
					{
						stringBuilder.AppendLine(keyValuePair.Key);
						stringBuilder.AppendLine();
					}
				}
				Trace.WriteLine(stringBuilder.ToString(), "BusinessPropertyAccess");
				// Rethrows the original TargetInvocationException after tracing, so callers still
				// see the failure.
				throw;
			}
			finally
			{
				this.BLSync.ReleaseWriterLock();
			}
		}

		/// <summary>
		/// The copy reuses this instance's accessors, owner or provider, and PropertyInfo through
		/// the copy constructor.
		/// </summary>
		public override PropertyAccess CreateCopy()
		{
			return new BusinessPropertyAccess(this);
		}

		public override bool hasReadAccess
		{
			get
			{
				// True only when a getter was resolved under the assembly rule in the constructor.
				return this.GetAccessor != null;
			}
		}

		public override bool hasWriteAccess
		{
			get
			{
				return this.SetAccessor != null;
			}
		}

		IBusinessPropertyAccess IBusinessPropertyAccess.CreateCopy()
		{
			return new BusinessPropertyAccess(this);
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
			set
			{
				this.set(value);
			}
		}

		/// <summary>
		/// Every read of Value runs the getter under the lock again and returns no cached result.
		/// </summary>
		public object Value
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

		public IEventAccessCollection Events
		{
			get
			{
				throw new Exception("The method or operation is not implemented.");
			}
		}

		int IBusinessPropertyAccessInternal.SortIndex
		{
			get
			{
				return this.SortIndex;
			}
			set
			{
				this.SortIndex = value;
			}
		}

		ForwardingPropertyInfo IBusinessPropertyAccessInternal.GetPropertyInfo()
		{
			// Returns null unless the property was described by a ForwardingPropertyInfo.
			return this.PropertyInfo as ForwardingPropertyInfo;
		}

		public override IValidationManager ValidationManager
		{
			get
			{
				// A forwarding owner yields the forwarded object at this property's identity
				// index, which requires a ForwardingPropertyInfo. Any other owner must itself
				// implement IValidationManager, or the cast throws.
				if (this.Owner is IBusinessTypeDescriptorForward)
				{
					return (IValidationManager)((IBusinessTypeDescriptorForward)this.Owner).GetForwardObject(((IBusinessPropertyAccessInternal)this).GetPropertyInfo().ForwardObjectIdentityIndex);
				}
				return (IValidationManager)this.Owner;
			}
		}

		int IPropertyAccessEventArraySupport.EventArrayIndex
		{
			get
			{
				// Shares SortIndex, so the property's position is also its slot in the owner's
				// event arrays.
				return this.SortIndex;
			}
		}

		IBusinessEventArrays IPropertyAccessEventArraySupport.EventArrayManager
		{
			get
			{
				// The event array manager is the same object as the validation manager, so it must
				// also implement IBusinessEventArrays.
				return (IBusinessEventArrays)this.ValidationManager;
			}
		}
	}
}
