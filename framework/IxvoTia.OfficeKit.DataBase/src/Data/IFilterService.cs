using System.Collections.Generic;
using IxvoTia.OfficeKit.Data.Conditions;

namespace IxvoTia.OfficeKit.Data
{
    /// <summary>Benannte Filter (Bedingungen) eines DataSets.</summary>
    public interface IFilterService
    {
        /// <summary>Der Filter des Namens; ein unbekannter Name liefert die Bedingung TRUE.</summary>
        SqlConditionObject this[string FilterName] { get; set; }
        string[] GetAvailableFilterNames();
        IFilterObjectTreeAccess Objects { get; }
    }

    /// <summary>Filter, die für eine SQL-Art (PatternSourceType) gerendert werden.</summary>
    public interface IFilterService<PatternSourceType> : IFilterService, IFilterRenderer<PatternSourceType>
        where PatternSourceType : StringRenderingAttribute
    {
        IFilterRenderer<PatternSourceType> Renderer { get; }
    }
}
