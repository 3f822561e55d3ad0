using System.Collections.Generic;
using IxvoTia.OfficeKit.Data.Conditions;

namespace IxvoTia.OfficeKit.Data
{
    /// <summary>
    /// Die Bedingungsbäume der benannten Filter eines Filter-Dienstes.
    /// </summary>
    public interface IFilterObjectTreeAccess
    {
        /// <summary>Der Filter des Namens; ein unbekannter Name liefert die Bedingung TRUE.</summary>
        SqlConditionObject this[string FilterName] { get; set; }

        KeyValuePair<string, SqlConditionObject>[] GetAvailableFilters();
    }
}
