/*
 * Presents a property of a forward object as though it belonged to the outer owner: reads, writes
 * and accessor methods are redirected to the object at ForwardObjectIdentityIndex, while name,
 * type, attributes and index parameters come unchanged from the wrapped PropertyInfo.
 * BusinessPropertyAccess builds its get and set accessors from GetGetMethod and GetSetMethod here,
 * and later reads ForwardObjectIdentityIndex back to pick the forward object that serves as
 * validation manager. The index is fixed at construction.
 */
using System;
using System.Reflection;

namespace IxvoTia.OfficeKit.Business.TypeDescription
{
	/// <summary>
	/// PropertyInfo wrapper that redirects reads, writes and accessors to the forward object at
	/// ForwardObjectIdentityIndex.
	/// </summary>
	internal sealed class ForwardingPropertyInfo : PropertyInfo
	{
		private PropertyInfo RealPropertyInfo;

		private int _ForwardObjectIdentityIndex;

		/// <summary>
		/// Binds the property to forward slot 0.
		/// </summary>
		public ForwardingPropertyInfo(PropertyInfo BaseProperty) : this(BaseProperty, 0)
		{
		}

		public ForwardingPropertyInfo(PropertyInfo BaseProperty, int ForwardObjectIdentityIndex)
		{
			this.RealPropertyInfo = BaseProperty;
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

		public override PropertyAttributes Attributes
		{
			get
			{
				return this.RealPropertyInfo.Attributes;
			}
		}

		/// <summary>
		/// CanRead and CanWrite come from the real property and count non-public accessors too,
		/// while GetGetMethod and GetSetMethod honor their nonPublic flag.
		/// </summary>
		public override bool CanRead
		{
			get
			{
				return this.RealPropertyInfo.CanRead;
			}
		}

		public override bool CanWrite
		{
			get
			{
				return this.RealPropertyInfo.CanWrite;
			}
		}

		/// <summary>
		/// The array from the real property is overwritten in place, so every returned accessor
		/// also forwards.
		/// </summary>
		public override MethodInfo[] GetAccessors(bool nonPublic)
		{
			MethodInfo[] accessors = this.RealPropertyInfo.GetAccessors(nonPublic);
			for (int i = 0; i < accessors.Length; i++)
			{
				accessors[i] = new ForwardingMethodInfo(accessors[i], this.ForwardObjectIdentityIndex);
			}
			return accessors;
		}

		public override MethodInfo GetGetMethod(bool nonPublic)
		{
			// A real getter that is absent yields null; a present one is wrapped so that it
			// also forwards.
			MethodInfo getter = this.RealPropertyInfo.GetGetMethod(nonPublic);
			return getter == null ? null : new ForwardingMethodInfo(getter, this.ForwardObjectIdentityIndex);
		}

		/// <summary>
		/// An indexed property keeps its index parameters, and GetValue and SetValue pass the index
		/// array through unchanged.
		/// </summary>
		public override ParameterInfo[] GetIndexParameters()
		{
			return this.RealPropertyInfo.GetIndexParameters();
		}

		public override MethodInfo GetSetMethod(bool nonPublic)
		{
			MethodInfo setter = this.RealPropertyInfo.GetSetMethod(nonPublic);
			return setter == null ? null : new ForwardingMethodInfo(setter, this.ForwardObjectIdentityIndex);
		}

		/// <summary>
		/// Unlike ForwardingMethodInfo, this has no null check; the real GetValue receives a null
		/// forward object unchanged.
		/// </summary>
		public override object GetValue(object obj, BindingFlags invokeAttr, Binder binder, object[] index, System.Globalization.CultureInfo culture)
		{
			// For example, with index 2 the owner's GetForwardObject(2) is read and the real
			// getter runs on that object; an owner that does not implement
			// IBusinessTypeDescriptorForward makes the cast throw InvalidCastException.
			return this.RealPropertyInfo.GetValue(((IBusinessTypeDescriptorForward)obj).GetForwardObject(this.ForwardObjectIdentityIndex), invokeAttr, binder, index, culture);
		}

		public override Type PropertyType
		{
			get
			{
				return this.RealPropertyInfo.PropertyType;
			}
		}

		public override void SetValue(object obj, object value, BindingFlags invokeAttr, Binder binder, object[] index, System.Globalization.CultureInfo culture)
		{
			// Writes follow the same redirection; value, binding flags, binder and culture go to
			// the real setter unchanged.
			this.RealPropertyInfo.SetValue(((IBusinessTypeDescriptorForward)obj).GetForwardObject(this.ForwardObjectIdentityIndex), value, invokeAttr, binder, index, culture);
		}

		public override Type DeclaringType
		{
			get
			{
				return this.RealPropertyInfo.DeclaringType;
			}
		}

		public override object[] GetCustomAttributes(Type attributeType, bool inherit)
		{
			return this.RealPropertyInfo.GetCustomAttributes(attributeType, inherit);
		}

		public override object[] GetCustomAttributes(bool inherit)
		{
			return this.RealPropertyInfo.GetCustomAttributes(inherit);
		}

		public override bool IsDefined(Type attributeType, bool inherit)
		{
			return this.RealPropertyInfo.IsDefined(attributeType, inherit);
		}

		public override string Name
		{
			get
			{
				return this.RealPropertyInfo.Name;
			}
		}

		/// <summary>
		/// BusinessPropertyAccess compares this type's assembly with its own to decide whether
		/// non-public accessors are fetched, so that decision follows the real property's type.
		/// </summary>
		public override Type ReflectedType
		{
			get
			{
				return this.RealPropertyInfo.ReflectedType;
			}
		}
	}
}
