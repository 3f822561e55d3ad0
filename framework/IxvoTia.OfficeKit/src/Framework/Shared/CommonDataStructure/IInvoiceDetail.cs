/*
 * Declares an invoice line that is both a list of referenced documents and a list of allowance
 * charges, each also exposed as a property.
 */
using System.Collections.Generic;

namespace IxvoTia.OfficeKit.Framework.Shared.CommonDataStructure
{
    public interface IInvoiceDetail : IList<IReferencedDocument>, IList<ITradeAllowanceCharge>
    {
        IList<IReferencedDocument> AdditionalReferencedDocuments { get; }
        IList<ITradeAllowanceCharge> TradeAllowanceCharges { get; }
    }
}
