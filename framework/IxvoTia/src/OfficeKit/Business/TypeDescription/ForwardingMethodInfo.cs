/*
 * Wraps a real MethodInfo so that all metadata comes from it, while Invoke redirects the call to a
 * forwarded object. The invocation target must implement IBusinessTypeDescriptorForward, and it
 * supplies the object at the stored identity index. The real method then runs on that object with
 * the original arguments and options.
 */
using System;
using System.Reflection;

namespace IxvoTia.OfficeKit.Business.TypeDescription
{
	internal sealed class ForwardingMethodInfo : MethodInfo
	{
		private MethodInfo RealMethodInfo;

		private int ForwardObjectIdentityIndex;

		/// <summary>
		/// Defaults the identity index to 0.
		/// </summary>
		public ForwardingMethodInfo(MethodInfo BaseMethod) : this(BaseMethod, 0)
		{
		}

		public ForwardingMethodInfo(MethodInfo BaseMethod, int ForwardObjectIdentityIndex)
		{
			this.RealMethodInfo = BaseMethod;
			this.ForwardObjectIdentityIndex = ForwardObjectIdentityIndex;
		}

		public override MethodInfo GetBaseDefinition()
		{
			// Metadata describes the real method on the forwarded type, not on the forwarding
			// owner.
			return this.RealMethodInfo.GetBaseDefinition();
		}

		public override ICustomAttributeProvider ReturnTypeCustomAttributes
		{
			get
			{
				return this.RealMethodInfo.ReturnTypeCustomAttributes;
			}
		}

		public override MethodAttributes Attributes
		{
			get
			{
				return this.RealMethodInfo.Attributes;
			}
		}

		public override MethodImplAttributes GetMethodImplementationFlags()
		{
			return this.RealMethodInfo.GetMethodImplementationFlags();
		}

		public override ParameterInfo[] GetParameters()
		{
			return this.RealMethodInfo.GetParameters();
		}

		public override object Invoke(object obj, BindingFlags invokeAttr, Binder binder, object[] parameters, System.Globalization.CultureInfo culture)
		{
			// A target that does not implement IBusinessTypeDescriptorForward fails the cast. When
			// no forward object exists at the index, the call is skipped and null is returned,
			// even for methods with a value return type.
			object forwardObject = ((IBusinessTypeDescriptorForward)obj).GetForwardObject(this.ForwardObjectIdentityIndex);
			if (forwardObject == null)
			{
				return null;
			}
			return this.RealMethodInfo.Invoke(forwardObject, invokeAttr, binder, parameters, culture);
		}

		public override RuntimeMethodHandle MethodHandle
		{
			get
			{
				// Code that invokes through this handle calls the real method directly and
				// bypasses the forwarding in Invoke.
				return this.RealMethodInfo.MethodHandle;
			}
		}

		public override Type DeclaringType
		{
			get
			{
				return this.RealMethodInfo.DeclaringType;
			}
		}

		public override object[] GetCustomAttributes(Type attributeType, bool inherit)
		{
			return this.RealMethodInfo.GetCustomAttributes(attributeType, inherit);
		}

		public override object[] GetCustomAttributes(bool inherit)
		{
			return this.RealMethodInfo.GetCustomAttributes(inherit);
		}

		public override bool IsDefined(Type attributeType, bool inherit)
		{
			return this.RealMethodInfo.IsDefined(attributeType, inherit);
		}

		public override string Name
		{
			get
			{
				return this.RealMethodInfo.Name;
			}
		}

		public override Type ReflectedType
		{
			get
			{
				return this.RealMethodInfo.ReflectedType;
			}
		}

		public override Type ReturnType
		{
			get
			{
				return this.RealMethodInfo.ReturnType;
			}
		}
	}
}
