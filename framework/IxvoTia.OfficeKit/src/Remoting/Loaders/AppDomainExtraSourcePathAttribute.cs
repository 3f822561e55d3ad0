/*
 * An assembly-level attribute that may be applied several times; each instance carries one path,
 * fixed by the constructor.
 */
using System;

namespace IxvoTia.OfficeKit.Remoting.Loaders
{
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = true)]
    public sealed class AppDomainExtraSourcePathAttribute : Attribute
    {
        public AppDomainExtraSourcePathAttribute(string Path)
        {
            this.Path = Path;
        }
        public string Path { get; private set; }
    }
}
