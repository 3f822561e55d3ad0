using IxvoTia.OfficeKit.Business.Logic;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects
{
    /// <summary>
    /// Provides Accesss to one property of a TypeDescriptor (like BusinessTypeDescriptor. Is inhertited by all Accssobjects.
    /// </summary>
    public interface IBusinessPropertyAccess : IPropertyAccess, IAccess, IDisposable, IPropertyAccessGetSetValue, IEventAccessProvider, IPropertyAccessValidation
    {
        /// <summary>
        /// Returns a deep copy of the PropertyAccess
        /// </summary>
        IBusinessPropertyAccess CreateCopy();
    }

    /// <summary>
    /// Internal ordering and the reflection info behind a business property access.
    /// </summary>
    internal interface IBusinessPropertyAccessInternal
    {
        /// <summary>
        /// Info forwarding to the real property on the described object.
        /// </summary>
        ForwardingPropertyInfo GetPropertyInfo();
        /// <summary>
        /// Position used when ordering properties for display.
        /// </summary>
        int SortIndex { get; set; }
    }
}
