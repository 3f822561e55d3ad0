/*
 * Read-only indexer contract for a list of business objects that returns the item at an integer
 * position.
 */
using IxvoTia.OfficeKit.Data;

using IxvoTia.OfficeKit.Business.Validation;


using IxvoTia.OfficeKit.Business.TypeDescription;
using IxvoTia.OfficeKit.Business.Configuration;

namespace IxvoTia.OfficeKit.Business.BusinessObjects
{
    public interface IBOList
    {
        BusinessClassBase this[int index]
        {
            get;
        }
    }
}
