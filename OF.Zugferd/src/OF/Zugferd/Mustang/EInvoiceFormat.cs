/*
 * Distinguishes CII and UBL invoice formats; the zero default is Unknown.
 */
using System.Xml.Schema;
using System.Xml.Serialization;

namespace OF.Zugferd.Mustang
{
    internal enum EInvoiceFormat
    {
        Unknown = 0,
        CII = 1,
        UBL = 2
    }
}
