using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;

namespace IxvoTia.OfficeKit.Data
{
    /// <summary>
    /// Filter-Dienst für eine DataTable: benannte Filter, als DataColumn-Ausdruck gerendert und
    /// über eine Markierungsspalte angewandt, mit eigenem Filter-Editor.
    /// </summary>
    public interface IFilterService_DataTable : IFilterObjectTreeAccess, IFilterRenderer<EXPRESSION_RenderingAttribute>, IModelessDialogUIHandling
    {
        void ApplyFilter(string FilterName);

        string[] GetAvailableFilterNames();

        IFilterObjectTreeAccess Objects { get; }

        IFilterRenderer<EXPRESSION_RenderingAttribute> Renderer { get; }
    }
}
