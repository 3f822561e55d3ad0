/*
 * Marker attribute, allowed once per assembly and not inherited.
 */
using System;

namespace IxvoTia.OfficeKit.RemoteLoader
{
	[AttributeUsage(AttributeTargets.Assembly, Inherited=false, AllowMultiple=false)]
	public sealed class KitPluginAssemblyAttribute : Attribute { }
}
