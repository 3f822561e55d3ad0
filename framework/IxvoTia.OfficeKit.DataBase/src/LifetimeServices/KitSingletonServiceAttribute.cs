using System;

namespace IxvoTia.OfficeKit.LifetimeServices
{
    /// <summary>
    /// Ein Dienst, von dem je Dienstanbieter und Parametern nur eine Instanz besteht
    /// (siehe KitService.GetSingletonService).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public sealed class KitSingletonServiceAttribute : Attribute
    {
    }
}
