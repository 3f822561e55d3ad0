using System.Collections.Generic;

namespace IxvoTia.OfficeKit.LifetimeServices
{
    /// <summary>
    /// Lifetime-Teilnehmer, der die Sponsoren, die ihn am Leben halten, selbst führt.
    /// </summary>
    public interface IKitLifetimeClient : IKitLifetimeHandling
    {
        List<IKitSponsor> LifetimeGuards { get; }
    }
}
