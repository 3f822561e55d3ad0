using System;

namespace OfficeKitLizenzService.Models
{
    /// <summary>
    /// Die Lizenzdaten eines Kunden, wie sie der Lizenzdienst signiert ausliefert
    /// (LicenseConverter). Namespace, Typ- und Feldnamen sind die des Dienstes und gehören zum
    /// Datenformat: nicht umbenennen.
    /// </summary>
    [Serializable]
    public sealed class LicenseInfos
    {
        public string id;
        public string username;
        public string email;
        public int workstations;
        public Guid guid;
        public ClientLicenseInfos[] client_licenses;
    }

    /// <summary>Die Lizenz eines Mandanten.</summary>
    [Serializable]
    public sealed class ClientLicenseInfos
    {
        public Guid guid;
        public string name;
        public DateTime valid_until;
        public DateTime valid_from;
        public int workstations;
        public AddonLicenseInfos[] addons;
        public bool is_test;
        public bool is_gruender;
    }

    /// <summary>Ein Zusatzmodul zu einer Mandantenlizenz.</summary>
    [Serializable]
    public sealed class AddonLicenseInfos
    {
        public string product;
        public int workstations;
        public DateTime? validuntil;
        public bool is_test;
    }
}
