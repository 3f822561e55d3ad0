/*
 * Declares an invoice that is both a list of line details and a list of notes, with methods
 * returning a note or a trade line item.
 */
using System.Collections.Generic;

namespace IxvoTia.OfficeKit.Framework.Shared.CommonDataStructure
{
    public interface IInvoice : IList<IInvoiceDetail>, IList<INote>
    {
        INote CreateNote();
        IList<INote> Notes
        {
            get;
        }

        IInvoiceDetail CreateTradeLineItem();
        IList<IInvoiceDetail> TradeLineItems
        {
            get;
        }
    }
}
