/*
 * Base contract for the business, GUI and value property-access interfaces: the property type,
 * read and write flags, and a call that hands in a ReaderWriterLock.
 */
using System.Threading;
using System.Windows.Forms;

namespace IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects
{
    /// <summary>
    /// PropertyAccess-Objekt kapselt die Zugriffsmethoden einer Property
    /// </summary>
    public interface IPropertyAccess : IAccess, System.IDisposable
    {
        void SetBusinessLogicSync(ReaderWriterLock readerWriterLock);

        System.Type PropertyType { get; }
        bool hasReadAccess { get; }
        bool hasWriteAccess { get; }
    }

    /// <summary>
    /// Ties a property access to its slot in a shared IBusinessEventArrays by index.
    /// </summary>
    internal interface IPropertyAccessEventArraySupport
    {
        int EventArrayIndex { get; }
        IBusinessEventArrays EventArrayManager { get; }
    }
}
