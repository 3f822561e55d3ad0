namespace IxvoTia.OfficeKit.Logon
{
    /// <summary>
    /// Ergebnis einer Anfrage beim Lizenzdienst zu einer Lizenz oder einem Konto.
    /// </summary>
    public enum OnlineLicenseCheckResult
    {
        Unknown = 0,
        Success,
        Valid,
        Trial,
        /// <summary>Es gibt keine neuere Lizenz als die vorhandene.</summary>
        NoNewerVersion,
        EmptyLicense,
        InvalidLicense,
        InvalidPackage,
        LicenseMissing,
        LicenseNotFound,
        NotActivated,
        Expired,
        UserNotFound,
        NoMatch,
        IncompleteAccess,
        IncompleteAccountCreation,
        EMailConfirmationPending,
        /// <summary>Der Lizenzdienst ist nicht erreichbar.</summary>
        NotConnected,
        ServiceError,
    }
}
