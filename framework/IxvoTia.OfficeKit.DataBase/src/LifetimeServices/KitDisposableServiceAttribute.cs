using System;

namespace IxvoTia.OfficeKit.LifetimeServices
{
    /// <summary>Ein Dienst, den der Nutzer mit Dispose freigibt.</summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public sealed class KitDisposableServiceAttribute : Attribute
    {
    }
}
