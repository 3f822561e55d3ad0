using IxvoTia.OfficeKit.Remoting.Client;
using IxvoTia.OfficeKit.Remoting.Shared;
using IxvoTia.OfficeKit.Remoting.Shared.DTOs;
using IxvoTia.OfficeKit.Remoting.Shared.Qry;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Collections;

using IxvoTia.OfficeKit.Business.BusinessObjects.Utility;
using IxvoTia.OfficeKit.Business.Validation;
using IxvoTia.OfficeKit.Business.BusinessObjects.BinaryResources;

using IxvoTia.Wo5.Data;
using IxvoTia.Wo5.Data.DataOperations.Queries;
using IxvoTia.Wo5.Data.DataOperations.Select;
using IxvoTia.Wo5.Data.DataOperations.Abstract;
using IxvoTia.Wo5.Data.DataOperations.Aggregate;

using IxvoTia.OfficeKit.Business.TypeDescription;
using IxvoTia.OfficeKit.Business.Configuration;

namespace IxvoTia.OfficeKit.Business.BusinessObjects
{
    /// <summary>
    /// Indexed read-only access to business objects. It has no count, so callers must know the
    /// bounds from elsewhere.
    /// </summary>
    public interface IBOList
    {
        BusinessClassBase this[int index]
        {
            get;
        }
    }
}
