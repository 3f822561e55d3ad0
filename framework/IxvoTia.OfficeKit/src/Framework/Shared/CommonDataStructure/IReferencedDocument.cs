/*
 * Declares a referenced document with an ID, an optional issue date, a settable reference type
 * code and a read-only AllowsReferenceTypeCode flag.
 */
using System;

namespace IxvoTia.OfficeKit.Framework.Shared.CommonDataStructure
{
    public interface IReferencedDocument
    {
        string ID { get; set; }
        Nullable<DateTime> IssueDateTime { get; set; }

        bool AllowsReferenceTypeCode { get; }
        string ReferenceTypeCode { get; set; }
    }
}
