/*
 * Marker attribute, at most once per assembly, carrying no data.
 */
using System;

namespace IxvoTia.OfficeKit.Plugin
{
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class RemoteServerOptionalAttribute : Attribute
    { }
}
