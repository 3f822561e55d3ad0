/*
 * Declares a charge as a decimal amount paired with a tax.
 */
namespace IxvoTia.OfficeKit.Framework.Shared.CommonDataStructure
{
    public interface ICharge
    {
        decimal Amount { get; set; }
        ITax Tax { get; set; }
    }
}
