using System.ComponentModel;
using System.Windows.Forms;

namespace IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects
{
    /// <summary>
    /// Access to one property of a ComponentModel Class
    /// </summary>
    public interface IGUIPropertyAccess : IPropertyAccess, IAccess, System.IDisposable, IPropertyAccessGetSetValue, IEventAccessProvider, IPropertyAccessValidation
    {
        /// <summary>
        /// Returns a copy of this access, separate from the original.
        /// </summary>
        IGUIPropertyAccess CreateCopy();
        /// <summary>
        /// Component whose property is read and written; it must be set before Value is used.
        /// </summary>
        System.ComponentModel.Component Owner { get; set; }
    }
}
