/*
 * Marks a property, at most once and without inheritance, with a Type fixed at construction and
 * exposed read-only.
 */
using System;

namespace IxvoTia.OfficeKit.Business
{
    [AttributeUsage(AttributeTargets.Property, Inherited=false, AllowMultiple=false)]
    public sealed class LateBinderTypeAttribute : Attribute
    {
		private readonly Type _PropertyType;
		public LateBinderTypeAttribute( Type PropertyType )
		{
			this._PropertyType = PropertyType;
		}
		public Type PropertyType
		{
			get { return this._PropertyType; }
		}
    }
}
