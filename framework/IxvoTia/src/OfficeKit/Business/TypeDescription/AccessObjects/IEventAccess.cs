using IxvoTia.OfficeKit.Business.Logic;
using System;

namespace IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects
{
    /// <summary>
    /// A handler returns a FlowDescision, so a trigger decides how the task flow continues.
    /// </summary>
    public delegate FlowDescision TaskTriggeringEventHandler(IEventAccess Sender);

    /// <summary>
    /// Tells a task what role a triggering event plays, such as canceling or validating.
    /// </summary>
    public enum EventAccessCategory
    {
        Unspecified,
        TriggerAction,
        Cancel,
        ProvideValue,
        ValidateValue,
        ValidateValueCancel,
        /// <summary>
        /// Only as a task's triggering category: the task accepts events of every category.
        /// </summary>
        All,

        // Names older tasks use for the same categories. The order matters: categories before
        // ProvideValue carry no value of their own.
        none = Unspecified,
        Initialized = TriggerAction,
        BeforeTaskExecution = TriggerAction,
        Standartevent1 = TriggerAction,
        Standartevent2 = TriggerAction,
        Standartevent3 = ProvideValue,
        ValueProvided = ProvideValue,
        valueEvent = ProvideValue,
        data_Valuechanged = ProvideValue,
        valid_ValEvent = ValidateValue,
        Event = TriggerAction,
        PropertyValueChanged = ProvideValue
    }

    public interface IEventAccess: IAccess, IDisposable
    {
        event TaskTriggeringEventHandler Trigger;
        EventArgs EventArgs { get; }
        Type EventArgsType { get; }

        EventAccessCategory EventCategory { get; }

        /// <summary>
        /// Object that raised the event; lowercase name kept as declared.
        /// </summary>
        object sender { get; }
        /// <summary>
        /// Property access this event belongs to.
        /// </summary>
        IPropertyAccess ParentPropertyAccess { get; }
    }
}
