/*
 * Describes an event to reflection callers while swapping its accessors for ForwardingMethodInfo
 * wrappers that carry the forward-object index. Everything else (name, attributes, declaring and
 * reflected type, custom attributes) passes straight through to the wrapped EventInfo, so the
 * wrapper reads as the real event. The index is fixed at construction and defaults to 0.
 */
using System;
using System.Reflection;

namespace IxvoTia.OfficeKit.Business.TypeDescription
{
	/// <summary>
	/// EventInfo wrapper whose add, remove and raise methods forward to the child object at
	/// ForwardObjectIdentityIndex.
	/// </summary>
	internal sealed class ForwardingEventInfo : EventInfo
	{
		private EventInfo RealEventInfo;

		private int _ForwardObjectIdentityIndex;

		/// <summary>
		/// Binds the event to forward slot 0.
		/// </summary>
		public ForwardingEventInfo(EventInfo BaseEvent) : this(BaseEvent, 0)
		{
		}

		public ForwardingEventInfo(EventInfo BaseEvent, int ForwardObjectIdentityIndex)
		{
			this.RealEventInfo = BaseEvent;
			// The setter is private, so the slot chosen here holds for the object's lifetime.
			this.ForwardObjectIdentityIndex = ForwardObjectIdentityIndex;
		}

		public int ForwardObjectIdentityIndex
		{
			get
			{
				return this._ForwardObjectIdentityIndex;
			}
			private set
			{
				this._ForwardObjectIdentityIndex = value;
			}
		}

		public override EventAttributes Attributes
		{
			get
			{
				return this.RealEventInfo.Attributes;
			}
		}

		public override MethodInfo GetAddMethod(bool nonPublic)
		{
			// A new wrapper is built on every call, so repeated calls return distinct MethodInfo
			// objects for the same accessor.
			return new ForwardingMethodInfo(this.RealEventInfo.GetAddMethod(nonPublic), this.ForwardObjectIdentityIndex);
		}

		/// <summary>
		/// Returns a wrapper, or null when the real event has no raise method.
		/// </summary>
		public override MethodInfo GetRaiseMethod(bool nonPublic)
		{
			MethodInfo RealRaiseMethod = this.RealEventInfo.GetRaiseMethod(nonPublic);
			return RealRaiseMethod == null ? null : new ForwardingMethodInfo(RealRaiseMethod, this.ForwardObjectIdentityIndex);
		}

		public override MethodInfo GetRemoveMethod(bool nonPublic)
		{
			return new ForwardingMethodInfo(this.RealEventInfo.GetRemoveMethod(nonPublic), this.ForwardObjectIdentityIndex);
		}

		/// <summary>
		/// Reports the real event's declaring type, not this wrapper's, so type checks on the event
		/// see the original class.
		/// </summary>
		public override Type DeclaringType
		{
			get
			{
				return this.RealEventInfo.DeclaringType;
			}
		}

		public override object[] GetCustomAttributes(Type attributeType, bool inherit)
		{
			return this.RealEventInfo.GetCustomAttributes(attributeType, inherit);
		}

		public override object[] GetCustomAttributes(bool inherit)
		{
			return this.RealEventInfo.GetCustomAttributes(inherit);
		}

		public override bool IsDefined(Type attributeType, bool inherit)
		{
			return this.RealEventInfo.IsDefined(attributeType, inherit);
		}

		public override string Name
		{
			get
			{
				return this.RealEventInfo.Name;
			}
		}

		public override Type ReflectedType
		{
			get
			{
				return this.RealEventInfo.ReflectedType;
			}
		}
	}
}
