/*
 * Replaces the designer's type-descriptor filtering so that each Control on the design surface
 * shows an ErrorChanged event supplied by an OKErrorProvider. Each filter call first passes the
 * dictionaries to the previous filter service, if one was given. For events only, it then puts a
 * ProvidedEventDescriptor under the key "ErrorChanged". That descriptor forwards handler adds and
 * removes to the owner's handler table, and also to the event it replaced, if there was one. The
 * nested interfaces let a descriptor hand back the provider that owns it.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;
using System.Windows.Forms;
using static IxvoTia.Wo5.GUITools.EventExtenderProviderDesignerFilterService;

namespace IxvoTia.Wo5.GUITools
{
  public class EventExtenderProviderDesignerFilterService : ITypeDescriptorFilterService
  {
    /// <summary>
    /// Previous filter service. When it is null, nothing runs before this filter and only the
    /// ErrorChanged event is added.
    /// </summary>
    public ITypeDescriptorFilterService oldService;
    /// <summary>
    /// FilterEvents hands this provider to each descriptor it creates.
    /// </summary>
    public OKErrorProvider Owner;

    public EventExtenderProviderDesignerFilterService()
    {

    }

    public EventExtenderProviderDesignerFilterService(OKErrorProvider Owner)
      : this()
    {
      this.Owner = Owner;
    }
    public EventExtenderProviderDesignerFilterService(OKErrorProvider Owner, ITypeDescriptorFilterService oldService)
      : this(Owner)
    {
      this.oldService = oldService;
    }

    /// <summary>
    /// Returning true tells the designer the result may be cached. Attributes are left exactly as
    /// the previous service filtered them.
    /// </summary>
    public bool FilterAttributes(IComponent component, IDictionary attributes)
    {
      if (oldService != null)
      {
        oldService.FilterAttributes(component, attributes);
      }
      return true;
    }

    public bool FilterEvents(IComponent component, IDictionary events)
    {
      if (oldService != null)
      {
        oldService.FilterEvents(component, events);
      }

      // Only controls get the event. Other components keep whatever the previous filter left.
      if (component is Control)
      {
        if (events.Contains("ErrorChanged"))
        {
          // Wrapping instead of replacing keeps handlers reaching an existing ErrorChanged event
          // as well. A value that is not an EventDescriptor becomes null here and is then dropped.
          EventDescriptor oldEvent = events["ErrorChanged"] as EventDescriptor;
          events["ErrorChanged"] = new ProvidedEventDescriptor(component, Owner, oldEvent);
        }
        else
        {
          events["ErrorChanged"] = new ProvidedEventDescriptor(component, Owner, null);
        }
      }

      return true;

    }

    public bool FilterProperties(IComponent component, IDictionary properties)
    {
      if (oldService != null)
      {
        oldService.FilterProperties(component, properties);
      }
      return true;
    }

    #region ProvidedEventDescriptor
    /// <summary>
    /// Event descriptor named ErrorChanged, of type EventHandler and with no attributes. It routes
    /// handler changes to the provider first and then to the wrapped event.
    /// </summary>
    private sealed class ProvidedEventDescriptor : EventDescriptor, IExtenderEventDescriptor
    {
      private OKErrorProvider Owner;
      private IComponent component;
      private EventDescriptor oldEvent;
            public ProvidedEventDescriptor(IComponent component, OKErrorProvider Owner, System.ComponentModel.EventDescriptor oldEvent)
                : base("ErrorChanged", null)
      {
        this.Owner = Owner;
        this.component = component;
        this.oldEvent = oldEvent;
      }

      /// <summary>
      /// The component argument, not the stored field, is the key used in the provider's handler
      /// table.
      /// </summary>
      public override void AddEventHandler(object component, Delegate value)
      {
        Owner.AddErrorChangedEventHandler(component, value);
        if (oldEvent != null)
        {
          oldEvent.AddEventHandler(component, value);
        }
      }

      /// <summary>
      /// Reports the runtime type of the component this descriptor was created for.
      /// </summary>
      public override Type ComponentType
      {
        get { return component.GetType(); }
      }

      public override Type EventType
      {
        get { return typeof(EventHandler); }
      }

      public override bool IsMulticast
      {
        get { return true; }
      }

      public override void RemoveEventHandler(object component, Delegate value)
      {
        Owner.RemoveErrorChangedEventHandler(component, value);
        if (oldEvent != null)
        {
          oldEvent.RemoveEventHandler(component, value);
        }
      }

      #region IExtenderEventDescriptor Members

      /// <summary>
      /// Exposes the provider through the IExtenderEventProvider view, so callers can get its add
      /// and remove delegates.
      /// </summary>
      EventExtenderProviderDesignerFilterService.IExtenderEventProvider EventExtenderProviderDesignerFilterService.IExtenderEventDescriptor.Owner
      {
        get { return Owner; }
      }

      #endregion
    }
    #endregion

    #region IExtenderEvent
    /// <summary>
    /// Shape of the provider's add and remove methods. OKErrorProvider receives the component the
    /// handler belongs to as the first argument.
    /// </summary>
    public delegate void AddRemoveProvidedEventDelegate(object Owner, Delegate Handler);

        public interface IExtenderEventProvider
        {
            AddRemoveProvidedEventDelegate GetAddDelegate(string EventName);
            AddRemoveProvidedEventDelegate GetRemoveDelegate(string EventName);
        }

        public interface IExtenderEventDescriptor
        {
            IExtenderEventProvider Owner
            {
                get;
            }
        }
    #endregion


  }
}
