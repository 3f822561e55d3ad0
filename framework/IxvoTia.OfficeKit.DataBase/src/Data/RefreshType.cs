namespace IxvoTia.OfficeKit.Data
{
    /// <summary>Wie nach dem Zurückschreiben eines DataSets aufgefrischt wird.</summary>
    public enum RefreshType
    {
        /// <summary>Refresh, wie der Datenbank-Manager es vorsieht (Vorgabe: default(RefreshType)).</summary>
        Auto,
        /// <summary>Nach diesem Zurückschreiben kein Refresh.</summary>
        None,
        /// <summary>Refresh, wenn das Zurückschreiben gelungen ist.</summary>
        EnsureRefresh,
        /// <summary>Refresh nur, wenn das Zurückschreiben nicht gelungen ist.</summary>
        DenyRefresh,
    }
}
