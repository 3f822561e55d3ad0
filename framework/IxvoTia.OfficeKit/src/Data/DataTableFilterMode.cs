using System;

namespace IxvoTia.OfficeKit.Data
{
    /// <summary>
    /// Wie ein Filter auf eine DataTable angewandt wird: die Verknüpfung mit dem bisherigen Filter
    /// (<see cref="LogicMode"/>) und ob neuer oder alter Filter umgekehrt werden.
    /// </summary>
    [Flags]
    public enum DataTableFilterMode
    {
        /// <summary>Der neue Filter ersetzt den alten.</summary>
        UseNormal = 0,
        /// <summary>Alter ODER neuer Filter.</summary>
        UnionOld = 1,
        /// <summary>Alter UND neuer Filter.</summary>
        JunctionOld = 2,
        /// <summary>Entweder alter oder neuer Filter (exklusives ODER).</summary>
        Comparison = 3,
        /// <summary>Maske der Verknüpfungsart.</summary>
        LogicMode = 3,
        /// <summary>Den neuen Filter umkehren.</summary>
        InvertFilter = 4,
        /// <summary>Den alten Filter umkehren.</summary>
        InvertOld = 8,
    }
}
