/*
 * GetProperty finds a descriptor by name, and GetValueType and GetMaxLength report that
 * descriptor's value type and maximum length.
 */
using System;
using System.ComponentModel;

namespace IxvoTia.Wo5.GUITools
{
	public interface ISourcePropertyInfo
	{
		PropertyDescriptor GetProperty(string PropertyName);
		Type GetValueType(PropertyDescriptor Property);
		int GetMaxLength(PropertyDescriptor Property);
	}
}
