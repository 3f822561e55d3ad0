using System;
using System.Collections.Generic;
using System.Security.AccessControl;
using System.Security.Principal;
using IxvoTia.OfficeKit.Remoting.Caching;
using IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO;

namespace IxvoTia.OfficeKit.Helpers
{
    /// <summary>
    /// Ein Schema von Zugriffsrechten für Dateien, Verzeichnisse oder Freigaben: je Eintrag Konto,
    /// Rechte, Erlauben/Verbieten und Vererbung. Die Instanzen werden je Typ einmal gebaut
    /// (StaticCache) und gemeinsam genutzt.
    /// </summary>
    public abstract class RightsCollectionBase
    {
        private readonly List<Tuple<SecurityIdentifier, FileSystemRights, AccessControlType, PropagationFlags>> Entries
            = new List<Tuple<SecurityIdentifier, FileSystemRights, AccessControlType, PropagationFlags>>();

        /// <summary>
        /// Der Impersonator, unter dem Prüfungen und Änderungen laufen; null für das eigene Konto.
        /// </summary>
        public virtual ImpersonatorBase i => null;

        /// <summary>
        /// Trägt ein Recht in das Schema ein (im Konstruktor der abgeleiteten Klasse).
        /// </summary>
        protected void Add(SecurityIdentifier Identity, FileSystemRights Rights, AccessControlType ControlType = AccessControlType.Allow, PropagationFlags Propagation = PropagationFlags.InheritOnly)
        {
            Entries.Add(Tuple.Create(Identity, Rights, ControlType, Propagation));
        }

        protected void Add(WellKnownSidType SidType, FileSystemRights Rights, AccessControlType ControlType = AccessControlType.Allow, PropagationFlags Propagation = PropagationFlags.InheritOnly)
        {
            Add(new SecurityIdentifier(SidType, null), Rights, ControlType, Propagation);
        }

        /// <summary>
        /// Die Einträge für einen Pfad; ohne Pfad (Freigaben) dieselben Einträge.
        /// </summary>
        public virtual IEnumerable<Tuple<SecurityIdentifier, FileSystemRights, AccessControlType, PropagationFlags>> GetEntries(string path)
        {
            return Entries;
        }

        public virtual void AddFileSecurity(string filePath) => OfficeKitHelpers<NoImpersonation>.AddFileSecurity(this, filePath);
        public virtual void AddDirectorySecurity(string dirPath) => OfficeKitHelpers<NoImpersonation>.AddDirectorySecurity(this, dirPath);
        public virtual bool EnsureDirectoryExists(string path, bool allowOutOfScopePaths = false) => OfficeKitHelpers<NoImpersonation>.EnsureDirectoryExists(path, allowOutOfScopePaths);
    }

    /// <summary>
    /// Ein Rechteschema, das unter dem Konto Impersonator angewendet wird.
    /// </summary>
    public abstract class RightsCollectionBase<Impersonator> : RightsCollectionBase
        where Impersonator : ImpersonatorBase, new()
    {
        public override ImpersonatorBase i => IIO<Impersonator>.i;

        public override void AddFileSecurity(string filePath) => OfficeKitHelpers<Impersonator>.AddFileSecurity(this, filePath);
        public override void AddDirectorySecurity(string dirPath) => OfficeKitHelpers<Impersonator>.AddDirectorySecurity(this, dirPath);
        public override bool EnsureDirectoryExists(string path, bool allowOutOfScopePaths = false) => OfficeKitHelpers<Impersonator>.EnsureDirectoryExists(path, allowOutOfScopePaths);
    }
}
