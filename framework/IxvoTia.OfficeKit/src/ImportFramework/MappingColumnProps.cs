namespace IxvoTia.OfficeKit.ImportFramework
{
    /// <summary>
    /// The names share values, so ShouldNotSync equals flag_Allowed4Sync (1), MustSync equals
    /// flag_Default4Sync (2), and ShouldSync equals 1 | 2 = 3.
    /// </summary>
    public enum MappingColumnProps
    {
        None = 0,
        flag_Allowed4Sync = 1,
        ShouldNotSync = 1,
        flag_Default4Sync = 2,
        MustSync = 2,
        ShouldSync = 3,
        flag_Allowed4Mapping = 4,
        /// <summary>
        /// Das Ziel kann streng (exakt) verglichen werden
        /// </summary>
        CanUseStrictCompare = 8,
        /// <summary>
        /// Das Ziel erlaubt den Abgleich über den Lic-Schlüssel
        /// </summary>
        CanUseLic = 16,
    }
}
