namespace IxvoTia.OfficeKit
{
    /// <summary>
    /// Numeric values are explicit; renumbering changes any stored or exchanged values.
    /// </summary>
    public enum RequestedAction
    {
        /// <summary>
        /// <para>Keine Aktion definiert.</para>
        /// </summary>
        None = 0,

        /// <summary>
        /// <para>Erst herunterladen und keine Installation direkt beim Updatestart anbieten.</para>
        /// </summary>
        Download = 1,

        /// <summary>
        /// <para>Herunterladen und direkt bei Programmende installieren.</para>
        /// </summary>
        InstallAfterClose = 2,

        /// <summary>
        ///  <para>Sofort installieren.</para>
        /// </summary>
        InstallNow = 3,

        /// <summary>
        /// <para>Herunterladen und nach dem Download benachrichtigen.</para>
        /// </summary>
        NotifyAfterDownload = 4,

        /// <summary>
        /// <para>Ein Fehler ist aufgetreten.</para>
        /// </summary>
        ErrorOcurred = 5
    }
}
