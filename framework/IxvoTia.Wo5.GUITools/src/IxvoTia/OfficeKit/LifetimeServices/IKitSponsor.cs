using System.Runtime.Remoting.Lifetime;

namespace IxvoTia.OfficeKit.LifetimeServices
{
    /// <summary>
    /// Sponsor, der die Remoting-Leases der Plugin-Objekte verlängert.
    /// </summary>
    public interface IKitSponsor : ISponsor
    {
    }
}
