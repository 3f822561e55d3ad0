/*
 * Groups the contracts around the business type description. A descriptor hands out property
 * collections (all, detail and choice) plus events. A source supplies the reflected PropertyInfo
 * and EventInfo behind them. A provider gives a path and an owner and signals when the owner
 * changes, and an internal forwarder reaches forwarded objects by index.
 */
using IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace IxvoTia.OfficeKit.Business.TypeDescription
{
    /// <summary>
    /// Interface für die Business TypeDescription
    /// </summary>
    public interface IBusinessTypeDescriptor
    {
        IBusinessPropertyAccessCollection GetProperties();
        IBusinessPropertyAccessCollection GetDetailProperties();
        IBusinessPropertyAccessCollection GetChoiceProperties();

        IBusinessEventAccessCollection GetEvents();
    }

    public interface IBusinessTypeDescriptorSources
    {
        PropertyInfo[] GetProperties();
        /// <summary>
        /// Takes the already built property collection, so property events can only be gathered
        /// after the properties themselves.
        /// </summary>
        EventInfo[] GetPropertyEvents(IBusinessPropertyAccessCollection  Properties);

        EventInfo[] GetObjectEvents();
    }

    public interface IBusinessTypeDescriptorProvider
    {
        string GetPath();
        object GetOwner();
        event EventHandler OwnerChanged;
    }

    internal interface IBusinessTypeDescriptorForward
    {
        Object GetForwardObject(int index);
        List<Interface> TestForInterface <Interface>();
    }
}
