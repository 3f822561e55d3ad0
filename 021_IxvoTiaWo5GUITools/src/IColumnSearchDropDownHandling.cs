namespace IxvoTia.Wo5.GUITools
{
    /// <summary>
    /// Gridspalte, die in ihren Zellen eine DropDown-Suche anbieten kann.
    /// </summary>
    public interface IColumnSearchDropDownHandling
    {
        bool IsDropDownSearch { get; set; }

        IColumnSearchTrigger SearchTrigger { get; set; }
    }

    /// <summary>
    /// Auslöser einer Spaltensuche (siehe OKDataBaseSearch.SearchTrigger_DGVColumn).
    /// </summary>
    public interface IColumnSearchTrigger
    {
        /// <summary>
        /// True, solange die ausgelöste Suche läuft.
        /// </summary>
        bool Searching { get; }

        /// <summary>
        /// Startet die Suche für die aktuelle Zelle; false, wenn keine Suche gestartet wurde.
        /// </summary>
        bool TryTriggerSearch();
    }
}
