/*
 * Declares a note list that also has a Notes property and an optional integer LineID.
 */
using System;
using System.Collections.Generic;

namespace IxvoTia.OfficeKit.Framework.Shared.CommonDataStructure
{
    public interface IAssotiatedDocument : IList<INote>
    {

        IList<INote> Notes { get; }

        Nullable<Int32> LineID { get; set; }
    }
}
