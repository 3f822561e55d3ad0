namespace IxvoTia.OfficeKit.Data
{
    /// <summary>
    /// Ergebnis von IDbAccessHelpers.WorksWithCurrentSoftware: passt die Datenbank (Version und
    /// Derivat) zur laufenden Software?
    /// </summary>
    public enum VersionDerivatCompatibility
    {
        /// <summary>Die Programmversion ist unbekannt.</summary>
        Unknown,
        /// <summary>Version und Derivat passen.</summary>
        Perfect,
        /// <summary>Die Datenbank läßt sich auf die Programmversion heben.</summary>
        Upgradable,
        /// <summary>Passt, aber die Struktur muß repariert werden.</summary>
        YesMustRepairStructure,
        /// <summary>Die Datenbank ist älter als die Software und muß aktualisiert werden.</summary>
        MustUpdateDB,
        /// <summary>Die Datenbank ist neuer als die Software.</summary>
        DBAbove,
        /// <summary>Die Software muß aktualisiert werden.</summary>
        MustUpdateSoftware,
        /// <summary>Falsche Datenbankversion.</summary>
        NoWrongDbVersion,
        /// <summary>Die Datenbank gehört zu einem anderen Derivat.</summary>
        NoWrongDbDerivat,
        /// <summary>Bekannte Unverträglichkeit.</summary>
        Incompatible_Known,
        /// <summary>Unverträglich aus unbekanntem Grund.</summary>
        Incompatible_UgknownReason,
    }
}

namespace IxvoTia.OfficeKit.Data
{
    /// <summary>
    /// Die Datenbank paßt nicht zur Software (siehe <see cref="VersionDerivatCompatibility"/>).
    /// </summary>
    [System.Serializable]
    public class VersionDerivatCompatibilityException : System.Exception
    {
        public VersionDerivatCompatibilityException(string Message)
            : base(Message)
        {
        }

        protected VersionDerivatCompatibilityException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }
}
