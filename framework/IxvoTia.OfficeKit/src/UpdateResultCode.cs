namespace IxvoTia.OfficeKit
{
    /// <summary>
    /// Numeric values are explicit, and ErrorOcurred is 6 here but 5 in RequestedAction, so the two
    /// enums must not be cast into each other.
    /// </summary>
    public enum UpdateResultCode
    {
        /// <summary>
        /// <para>Kein Ergebnis</para>
        /// </summary>
        None = 0,
        /// <summary>
        /// <para>Es gibt ein herunter geladenes Update. </para>
        /// </summary>
        DownloadedUpdateAvailable = 1,
        /// <summary>
        /// <para>Es gibt ein neuere Programmversion auf dem Server. </para>
        /// </summary>
        UpdateOnServerAvailable = 2,
        /// <summary>
        /// <para>Es wird ein Update herunter geladen.</para>
        /// </summary>
        DownloadInProgress = 3,
        /// <summary>
        /// <para>Update wurde schon installiert.</para>
        /// </summary>
        UpdateInstalled = 4,
        /// <summary>
        /// <para>Updates vorhanden, kann aber nicht heruntergeladen werden.</para>
        /// </summary>
        UpdateOnServerAvailableButNotLicensed = 5,
        /// <summary>
        /// <para>Fehler aufgetreten.</para>
        /// </summary>
        ErrorOcurred = 6,
        /// <summary>
        /// <para>Alles in Ordnung.</para>
        /// </summary>
        OK = 7,
        /// <summary>
        /// <para>Abgebrochen.</para>
        /// </summary>
        Aborted = 8
    }
}
