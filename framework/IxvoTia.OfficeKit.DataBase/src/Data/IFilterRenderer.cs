using System.Collections.Generic;
using IxvoTia.OfficeKit.Data.Conditions;

namespace IxvoTia.OfficeKit.Data
{
    /// <summary>Rendert die Filter eines Filter-Dienstes in der SQL-Art PatternSourceType.</summary>
    public interface IFilterRenderer<PatternSourceType>
        where PatternSourceType : StringRenderingAttribute
    {
        RenderResult this[string FilterName] { get; }
        KeyValuePair<string, RenderResult>[] GetAvailableFilters();
    }
}
