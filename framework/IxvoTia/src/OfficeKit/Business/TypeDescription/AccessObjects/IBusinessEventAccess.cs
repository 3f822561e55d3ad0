using System;

namespace IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects
{
    /// <summary>
    /// Access auf das Geschäftsobjektinterne Event
    /// </summary>
    public interface IBusinessEventAccess : IEventAccess, IAccess, IDisposable
    {
        /// <summary>
        /// Copies yield an independent access that is disposed on its own.
        /// </summary>
        IBusinessEventAccess CreateCopy();
    }
}
