using System.ComponentModel;

namespace IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects
{
    /// <summary>
    /// Objects With this Interface Provide acces to typedescriptorconten within a property to use component exchange
    /// </summary>
    interface IContextProvider
    {
        /// <summary>
        /// Designer context set from outside so the property can exchange components.
        /// </summary>
        ITypeDescriptorContext Context { get; set; }
    }
}
