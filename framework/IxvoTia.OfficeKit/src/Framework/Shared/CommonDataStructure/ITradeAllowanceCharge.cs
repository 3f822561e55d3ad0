/*
 * Extends the charge with actual and basis amounts, a charge indicator flag, a currency and a
 * reason.
 */
namespace IxvoTia.OfficeKit.Framework.Shared.CommonDataStructure
{
    public interface ITradeAllowanceCharge : ICharge
    {
        decimal ActualAmount { get; set; }
        decimal BasisAmount { get; set; }

        bool ChargeIndicator { get; set; }

        string Currency { get; set; }
        string Reason { get; set; }
    }
}
