/*
 * Declares a tax entry with basis amounts, a category code, a type code and a percentage, while
 * TaxAmount can only be read.
 */
namespace IxvoTia.OfficeKit.Framework.Shared.CommonDataStructure
{
    public interface ITax
    {
        decimal AllowanceChargeBasisAmount { get; set; }
        decimal BasisAmount { get; set; }

        string CategoryCode { get; set; }

        decimal Percent { get; set; }
        decimal TaxAmount { get; }

        string TypeCode { get; set; }
    }
}
