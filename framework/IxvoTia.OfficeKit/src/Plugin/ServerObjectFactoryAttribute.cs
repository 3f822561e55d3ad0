using System;

namespace IxvoTia.OfficeKit.Plugin
{
    /// <summary>
    /// Methods wich handling object references for remote calls
    /// <remarks>
    /// Marking a static method with the attribute allows the runtime to use this method for object
    /// refernces
    /// </remarks>    
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = false, AllowMultiple = false)]
    public sealed class ServerObjectFactoryAttribute : Attribute
    { }

}
