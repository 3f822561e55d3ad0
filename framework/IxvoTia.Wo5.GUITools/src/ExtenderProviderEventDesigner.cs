/*
 * Designer for OKErrorProvider that, when attached, swaps the design host's
 * ITypeDescriptorFilterService for an EventExtenderProviderDesignerFilterService wrapping the
 * previous one. It puts the previous service back when disposed. The serviceloaded flag ties the
 * two together: LoadService registers only once, and Dispose restores only if a registration
 * happened.
 */
using IxvoTia.Wo5.GUITools;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace IxvoTia.Wo5.GUITools
{
  public class ExtenderProviderEventDesigner : ComponentDesigner
  {
    public ExtenderProviderEventDesigner()
    {

    }

    public override void Initialize(IComponent component)
    {
      // base.Initialize must run first, because LoadService reads Component and its Site.
      base.Initialize(component);

      LoadService();

      var others = new List<IComponent>();
      var ctrls = new List<System.Windows.Forms.Control>();
      foreach (IComponent tmp in Component.Site.Container.Components)
      {
        if (tmp is System.Windows.Forms.Control)
        {
          ctrls.Add((System.Windows.Forms.Control)tmp);
        }
        else
        {
          others.Add(tmp);
        }
      }
    }

    bool serviceloaded = false;

    ITypeDescriptorFilterService oldservice = null;
    private void LoadService()
    {
      if (!serviceloaded)
      {
        // Kept in the field so RemoveService can restore it later. If none exists, the field stays
        // null and removal leaves no filter service registered.
        var oldservice = Component.Site.GetService(typeof(ITypeDescriptorFilterService)) as ITypeDescriptorFilterService;
        if (oldservice != null)
        {
          this.oldservice = oldservice;
        }
        // The host is used as a service container. If it cannot be obtained, the exception stops
        // the swap before anything is removed.
        IServiceContainer host = (IServiceContainer)(IDesignerHost)Component.Site.GetService(typeof(IDesignerHost));
        if (host == null)
        {
          throw new Exception("Could not obtain IDesignerHost interface.");
        }
        host.RemoveService(typeof(ITypeDescriptorFilterService));
        // The new filter gets the designed component as its owner and the captured service to
        // chain to.
        host.AddService(typeof(ITypeDescriptorFilterService), new EventExtenderProviderDesignerFilterService(Component as OKErrorProvider, this.oldservice));
        serviceloaded = true;
      }
    }

    private void RemoveService()
    {
      IDesignerHost host = (IDesignerHost)this.GetService(typeof(IDesignerHost));

      if (host == null)
      {
        throw new Exception("Could not obtain IDesignerHost interface.");
      }
      ((IServiceContainer)host).RemoveService(typeof(ITypeDescriptorFilterService));
      if (oldservice != null)
      {
        ((IServiceContainer)host).AddService(typeof(ITypeDescriptorFilterService), oldservice);
      }
      serviceloaded = false;
    }
    /// <summary>
    /// Restores the earlier filter service only when this designer installed its own.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (serviceloaded)
      {
        RemoveService();
      }
      base.Dispose(disposing);
    }
  }

}
