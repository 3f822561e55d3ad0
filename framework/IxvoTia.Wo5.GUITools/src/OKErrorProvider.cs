/*
 * Extender provider that gives every component an Error property and every control IconAlignment
 * and IconPadding, backed by a WinForms ErrorProvider subclass. Errors on controls go straight to
 * that inner provider. Errors on other components are kept in ComponentErrors and joined into
 * GlobalError, which is shown on GlobalErrorControl when one is set. The ActualControl properties
 * apply the same calls to one control chosen at run time. The provider also keeps per-component
 * ErrorChanged handler lists that the designer's filter service adds to and removes from, while
 * the inner provider reads ErrorProvider's private item table through reflection to answer
 * HasErrors.
 */
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Remoting.ErrorHandler;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace IxvoTia.Wo5.GUITools
{
  [ProvideProperty("Error", typeof(IComponent))]
  [ProvideProperty("IconAlignment", typeof(Control))]
  [ProvideProperty("IconPadding", typeof(Control))]
  [Designer(typeof(ExtenderProviderEventDesigner))]
  public sealed class OKErrorProvider : Component, IExtenderProvider, ISupportInitialize, EventExtenderProviderDesignerFilterService.IExtenderEventProvider, IObjectErrorHandling
  {
    Control _ActualControl;
    Control _GlobalErrorControl;
    int _GlobalErrorIconPadding;
    ErrorIconAlignment _GlobalErrorIconAlignment;
    private System.ComponentModel.IContainer components;
    private InnerErrorProvider errorProvider1;

    public OKErrorProvider()
    {
      InitializeComponent();
    }
    public OKErrorProvider(IContainer container)
    {
      container.Add(this);

      InitializeComponent();
    }
    /// <summary>
    /// The inner provider's check is tried first, but any IComponent is accepted anyway, so Error
    /// appears on non-controls as well.
    /// </summary>
    public bool CanExtend(object extendee)
    {
      if (errorProvider1.CanExtend(extendee))
      {
        return true;
      }
      return extendee is IComponent;
    }
    /// <summary>
    /// For a non-control, the joined text of all non-control errors is pushed to
    /// GlobalErrorControl. An empty or null Error clears that component's entry.
    /// </summary>
    public void SetError(IComponent ErrorOwner, string Error)
    {
      if (ErrorOwner is Control)
      {
        errorProvider1.SetError(ErrorOwner as Control, Error);
      }
      else
      {
        GlobalError = GenerateGlobalError(ErrorOwner, Error);
      }

      ProzessError(ErrorOwner, Error);
    }



    /// <summary>
    /// Indexer form of GetError and SetError, hidden from the property grid and from serialization.
    /// </summary>
    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string this[IComponent ErrorOwner]
    {
      get
      {
        return GetError(ErrorOwner);
      }
      set
      {
        SetError(ErrorOwner, value);
      }
    }

    public string GetError(IComponent ErrorOwner)
    {
      string rtn = null;

      if (ErrorOwner is Control)
      {
        rtn = errorProvider1.GetError(ErrorOwner as Control);
      }
      else
      {
        rtn = ExtractFromGlobalError(ErrorOwner);
      }

      return rtn;
    }
    /// <summary>
    /// Found by the designer through the ShouldSerialize naming pattern, so empty errors are not
    /// written to code.
    /// </summary>
    public bool ShouldSerializeError(IComponent ErrorOwner)
    {
      return !string.IsNullOrEmpty(GetError(ErrorOwner));
    }
    public void SetIconAlignment(IComponent ErrorOwner, ErrorIconAlignment IconAlignment)
    {
      if (ErrorOwner is Control)
      {
        errorProvider1.SetIconAlignment(ErrorOwner as Control, IconAlignment);
      }
    }


    /// <summary>
    /// Non-controls report the shared GlobalErrorIconAlignment. SetIconAlignment ignores them, so
    /// their value changes only through that property.
    /// </summary>
    public ErrorIconAlignment GetIconAlignment(IComponent ErrorOwner)
    {
      ErrorIconAlignment rtn = ErrorIconAlignment.MiddleRight;
      if (ErrorOwner is Control)
      {
        rtn = errorProvider1.GetIconAlignment(ErrorOwner as Control);
      }
      else
      {
        rtn = GlobalErrorIconAlignment;
      }

      return rtn;
    }
    public bool ShouldSerializeIconAlignment(IComponent ErrorOwner)
    {
      // Alignment is serialized only when it differs from MiddleRight, and only for controls, because
      // non-controls share GlobalErrorIconAlignment.
      return ErrorOwner is Control && GetIconAlignment(ErrorOwner) != ErrorIconAlignment.MiddleRight;
    }

    public void SetIconPadding(IComponent ErrorOwner, int IconPadding)
    {
      if (ErrorOwner is Control)
      {
        errorProvider1.SetIconPadding(ErrorOwner as Control, IconPadding);
      }
    }

    /// <summary>
    /// Same split as GetIconAlignment: non-controls read GlobalErrorIconPadding.
    /// </summary>
    public int GetIconPadding(IComponent ErrorOwner)
    {
      int rtn;
      if (ErrorOwner is Control)
      {
        rtn = errorProvider1.GetIconPadding(ErrorOwner as Control);
      }
      else
      {
        rtn = GlobalErrorIconPadding;
      }

      return rtn;
    }

    public bool ShouldIconPadding(IComponent ErrorOwner)
    {
      return ErrorOwner is Control && GetIconPadding(ErrorOwner) != 0;
    }

    /// <summary>
    /// Target of ErrorText, IconAlignement and ErrorIconPadding, which let code address one control
    /// without the extender properties.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Category("KIT.LateBinding")]
    public Control ActualControl
    {
      get
      {
        return _ActualControl;
      }
      set
      {
        _ActualControl = value;
      }
    }
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Category("KIT.LateBinding")]
    public string ErrorText
    {
      get
      {
        // Returns null when no control is chosen, instead of looking up a null owner.
        return ActualControl == null ? null : GetError(ActualControl);
      }
      set
      {
        SetError(ActualControl, value);
      }
    }
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Category("KIT.LateBinding")]
    public ErrorIconAlignment IconAlignement
    {
      get
      {
        return GetIconAlignment(ActualControl);
      }
      set
      {
        SetIconAlignment(ActualControl, value);
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Category("KIT.LateBinding")]
    public int ErrorIconPadding
    {
      get
      {
        return GetIconPadding(ActualControl);
      }
      set
      {
        SetIconPadding(ActualControl, value);
      }
    }
    public IObjectErrorHandling ErrorHandler
    {
      get
      {
        return this;
      }
    }


    /// <summary>
    /// Control that shows the combined non-control errors. With null, those errors stay only in
    /// ComponentErrors.
    /// </summary>
    [DefaultValue(null)]
    public Control GlobalErrorControl
    {
      get
      {
        return _GlobalErrorControl;
      }
      set
      {
        _GlobalErrorControl = value;
      }
    }

    [DefaultValue(0)]
    public int GlobalErrorIconPadding
    {
      get
      {
        return _GlobalErrorIconPadding;
      }
      set
      {
        _GlobalErrorIconPadding = value;
      }
    }

    public ErrorIconAlignment GlobalErrorIconAlignment
    {
      get
      {
        return _GlobalErrorIconAlignment;
      }
      set
      {
        _GlobalErrorIconAlignment = value;
      }
    }
    /// <summary>
    /// Without GlobalErrorControl, the getter rebuilds the joined text from ComponentErrors and the
    /// setter drops the value. With it, the text stored is that control's error on the inner
    /// provider.
    /// </summary>
    public string GlobalError
    {
      get
      {
        if (GlobalErrorControl == null)
        {
          return GenerateGlobalError();
        }
        return errorProvider1.GetError(GlobalErrorControl);
      }

      set
      {


        if (GlobalErrorControl != null)
        {
          // Padding and alignment are copied before the error is set, so the icon takes the shared
          // settings each time the text changes.
          errorProvider1.SetIconPadding(GlobalErrorControl, GlobalErrorIconPadding);
          errorProvider1.SetIconAlignment(GlobalErrorControl, GlobalErrorIconAlignment);
          errorProvider1.SetError(GlobalErrorControl, value);

        }
      }
    }

    /// <summary>
    /// Private ShouldSerialize method: only a GlobalError that lives on a control is written.
    /// </summary>
    private bool ShouldSerializeGlobalError()
    {
      return GlobalErrorControl != null && !string.IsNullOrEmpty(GlobalError);
    }

    void ProzessError(IComponent ErrorOwner, string Error)
    {
    }


    /// <summary>
    /// Errors of non-control components, keyed by component. Only non-empty texts are stored.
    /// </summary>
    Dictionary<IComponent, string> ComponentErrors = new Dictionary<IComponent, string>();

    string GenerateGlobalError(IComponent ErrorOwner, string Error)
    {
      if (!string.IsNullOrEmpty(Error))
      {
        ComponentErrors[ErrorOwner] = Error;
      }
      else
      {
        ComponentErrors.Remove(ErrorOwner);
      }

      return GenerateGlobalError();
    }
    string GenerateGlobalError()
    {
      // Each stored error gets its own line ended by Environment.NewLine. For entries "a" and "b"
      // the result is "a", newline, "b", newline; with no entries it is empty.
      var dom = new System.Text.StringBuilder();
      foreach (var tmpErrors in ComponentErrors)
      {
        dom.AppendLine(tmpErrors.Value);
      }

      return dom.ToString();
    }
    string ExtractFromGlobalError(IComponent ErrorOwner)
    {
      // Returns null when the component has no stored error.
      string rtn = null;
      if (ComponentErrors.TryGetValue(ErrorOwner, out rtn))
      {
        return rtn;
      }
      return null;
    }

    /// <summary>
    /// Forwarded so that the inner provider's initialization batching follows this component's.
    /// </summary>
    public void BeginInit()
    {
      ((ISupportInitialize)(this.errorProvider1)).BeginInit();

    }

    public void EndInit()
    {
      ((ISupportInitialize)(this.errorProvider1)).EndInit();
    }

    /// <summary>
    /// Event handeling for ErrorChanged
    /// </summary>
    Dictionary<object, EventHandler> ErrorChangedHandler = new Dictionary<object, EventHandler>();
    internal void AddErrorChangedEventHandler(object component, Delegate value)
    {
      EventHandler handler;
      if (!ErrorChangedHandler.TryGetValue(component, out handler))
      {
        // The first handler is rebuilt from its target and MethodInfo; later handlers are combined
        // as they are.
        handler = (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), value.Target, value.Method);
        ErrorChangedHandler[component] = handler;
      }
      else
      {
        handler = (EventHandler)Delegate.Combine(handler, value);
        ErrorChangedHandler[component] = handler;
      }
    }

    /// <summary>
    /// Delegate.Remove returns null once the last handler is gone. The key is then dropped, so the
    /// table keeps no empty entries.
    /// </summary>
    internal void RemoveErrorChangedEventHandler(object component, Delegate value)
    {
      EventHandler handler;
      if (ErrorChangedHandler.TryGetValue(component, out handler))
      {
        handler = (EventHandler)Delegate.Remove(handler, value);
        if (handler == null)
        {
          ErrorChangedHandler.Remove(component);
        }
        else
        {
          ErrorChangedHandler[component] = handler;
        }
      }
    }

    /// <summary>
    /// Raises the handlers registered for one component, with that component as sender.
    /// </summary>
    void OnErrorChanged(IComponent ErrorOwner)
    {
      EventHandler handler;
      if (ErrorChangedHandler.TryGetValue(ErrorOwner, out handler))
      {
        handler.Invoke(ErrorOwner, EventArgs.Empty);
      }
    }

    /// <summary>
    /// The event name is not examined: both getters hand out the ErrorChanged methods for any name.
    /// </summary>
    EventExtenderProviderDesignerFilterService.AddRemoveProvidedEventDelegate EventExtenderProviderDesignerFilterService.IExtenderEventProvider.GetAddDelegate(string EventName)
    {
      return AddErrorChangedEventHandler;
    }

    EventExtenderProviderDesignerFilterService.AddRemoveProvidedEventDelegate EventExtenderProviderDesignerFilterService.IExtenderEventProvider.GetRemoveDelegate(string EventName)
    {
      return RemoveErrorChangedEventHandler;
    }

    [Browsable(false)]
    public bool HasErrors
    {
      // Answered by the inner provider's reflection-based check.
      get { return errorProvider1.HasErrors; }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// The inner provider's reflection members are loaded from this component's resources between
    /// BeginInit and EndInit.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OKErrorProvider));
      this.errorProvider1 = new IxvoTia.Wo5.GUITools.OKErrorProvider.InnerErrorProvider(this.components);
      ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
      // 
      // errorProvider1
      // 
      this.errorProvider1.ErrorInfoType_Error = ((System.Reflection.PropertyInfo)(resources.GetObject("errorProvider1.ErrorInfoType_Error")));
      this.errorProvider1.ItemsField = ((System.Reflection.FieldInfo)(resources.GetObject("errorProvider1.ItemsField")));
      ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();

    }
    #region InnerErrorProvider
    /// <summary>
    /// ErrorProvider subclass that reaches the base class's private items table to tell whether any
    /// control still has a non-empty error.
    /// </summary>
    sealed class InnerErrorProvider : ErrorProvider
    {
      PropertyInfo _ErrorInfoType_Error;

      public InnerErrorProvider()
      {

      }
      public InnerErrorProvider(ContainerControl parentControl)
        : base(parentControl)
      {

      }
      public InnerErrorProvider(IContainer container)
        : base(container)
      {
      }




      /// <summary>
      /// The FieldInfo is looked up by name on first use and cached in ItemsField. If the lookup
      /// fails while a debugger is attached, execution breaks before GetValue is called.
      /// </summary>
      public System.Collections.Hashtable items
      {
        get
        {
          if (ItemsField == null)
          {
            ItemsField = typeof(ErrorProvider).GetField("items", BindingFlags.NonPublic | BindingFlags.Instance);

            if (ItemsField == null && System.Diagnostics.Debugger.IsAttached)
            {
              System.Diagnostics.Debugger.Break();
            }

          }

          return (System.Collections.Hashtable)ItemsField.GetValue(this);
        }
      }

      [DefaultValue(null)]
      [Category("KIT.ReflectionInheritance")]
      public FieldInfo ItemsField
      {
        get;
        set;
      }

      [DefaultValue(null)]
      [Category("KIT.ReflectionInheritance")]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public Type ErrorInfoType
      {
        get;
        set;
      }

      /// <summary>
      /// Setting this in design mode reports a component change, so the designer records the new
      /// value.
      /// </summary>
      [DefaultValue(null)]
      [Category("KIT.ReflectionInheritance")]
      [RefreshProperties(RefreshProperties.All)]
      public PropertyInfo ErrorInfoType_Error
      {
        get
        {
          return _ErrorInfoType_Error;
        }
        set
        {
          _ErrorInfoType_Error = value;
          if (this.DesignMode)
          {
            var dom = (IComponentChangeService)this.GetService(typeof(IComponentChangeService));
            if (dom != null)
            {
              dom.OnComponentChanged(this, TypeDescriptor.GetProperties(this)["ErrorInfoType_Error"], null, value);
            }
          }
        }
      }
      #region BetterLateBinding
      /// <summary>
      /// Learns the item type by probing. A throwaway control gets a test error, the first non-null
      /// value in items gives its type, and the probe control is removed again. ErrorInfoType is
      /// hidden from serialization, so unless it is set elsewhere, the probe runs once per instance
      /// and then replaces ErrorInfoType_Error with that type's Error property.
      /// </summary>
      void EnsureItemAccess()
      {
        if (ErrorInfoType == null)
        {
          var dom = new Control();
          this.SetError(dom, "Test");
          foreach (var tmpItems in items)
          {
            if (tmpItems is DictionaryEntry)
            {
              var dom2 = (DictionaryEntry)tmpItems;
              if (dom2.Value != null)
              {
                ErrorInfoType = dom2.Value.GetType();
                break;
              }
            }
          }

          items.Remove(dom);



          if (ErrorInfoType == null && System.Diagnostics.Debugger.IsAttached)
          {
            System.Diagnostics.Debugger.Break();
          }



          ErrorInfoType_Error = ErrorInfoType.GetProperty("Error");
          if (ErrorInfoType_Error == null && System.Diagnostics.Debugger.IsAttached)
          {
            System.Diagnostics.Debugger.Break();
          }
        }
      }
      #endregion
      /// <summary>
      /// Hides the base member. Returns true as soon as one item's Error property is a non-empty
      /// string.
      /// </summary>
      public new bool HasErrors
      {
        get
        {
          EnsureItemAccess();

          foreach (var tmpItems in items)
          {
            if (tmpItems is DictionaryEntry)
            {
              var dom = (DictionaryEntry)tmpItems;
              if (dom.Value != null)
              {
                if (!string.IsNullOrEmpty((string)ErrorInfoType_Error.GetValue(dom.Value, null)))
                {
                  return true;
                }

              }
            }
          }
          return false;
        }
      }
    }
    #endregion
  }
}
