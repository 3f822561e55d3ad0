using System;
using System.Diagnostics;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Reflection;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace IxvoTia.Wo5.GUITools.Design
{
  /// <summary>
  /// Drop-down editor that picks a sited component of the design surface by its site name.
  /// </summary>
  [ReflectionPermission(SecurityAction.Demand,
    Unrestricted = true)]
  internal sealed class ComponentSelectionEditor
      : UITypeEditor
  {

    public ComponentSelectionEditor() { }


    [ReflectionPermission(SecurityAction.Demand,
    Unrestricted = true)]
    public override object EditValue(ITypeDescriptorContext context,
                                     IServiceProvider provider, object value)
    {
      /// We only accept Component types....
      if (value != null && value.GetType().IsInstanceOfType(typeof(IComponent)))
        return value;

      // Get a reference to the IWindowsFormsEditorService.
      IWindowsFormsEditorService editorService =
         (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

      // Without the editor service no list is shown and the value returns unchanged.
      if (editorService != null)
      {
        // Get a reference to the IReferenceService.
        IReferenceService referenceService =
           (IReferenceService)provider.GetService(typeof(IReferenceService));

        IDesignerHost designerHost = (IDesignerHost)provider.GetService(typeof(IDesignerHost));
        // With no designer host the attached debugger breaks and the value returns unchanged.
        if (designerHost == null)
        {
          if (Debugger.IsAttached)
          {
            Debugger.Break();
          }
          return value;
        }
        IComponent RootComponent = designerHost.RootComponent;

        object[] components = referenceService.GetReferences(typeof(Component));

        // Get the data we need to populate the list.
        DataTable dataSrc = CreateDataSource(RootComponent, components);
        OKBindingSource bindingSource = new OKBindingSource();
        bindingSource.DataSource = dataSrc;

        ComponentSelectionDropDown box = new ComponentSelectionDropDown(editorService);
        box.DataSource = bindingSource;
        if (value is Component)
        {
          // Preselects the row whose Name and Type columns hold the site name and the short type
          // name, the same values CreateDataSource writes.
          box.SetSelection(
              string.Format("[Name] = '{0}' AND [Type] = '{1}'", ((Component)value).Site.Name, value.GetType().Name));
        }
        editorService.DropDownControl(box);

        // If there is a selected component set the return value to it.
        string name = box.Selection;
        // An empty selection keeps the old value. Otherwise the component is looked up again by
        // name.
        if (!String.IsNullOrEmpty(name))
        {
          value = referenceService.GetReference(name);
        }
      }

      return value;
    }

    // Create the object that will be assigned to our UserControl.
    private DataTable CreateDataSource(IComponent RootComponent, object[] components)
    {
      // Create DataTable and Columns objects.
      DataTable table = new DataTable();
      table.Columns.AddRange(new DataColumn[] { new DataColumn("Name", typeof(string)), new DataColumn("Type", typeof(string)) });

      // Load the name and ToString properties of each component.
      foreach (object obj in components)
      {
        IComponent comp = obj as IComponent;
        if (comp.Site != null)
        {
          string fieldName = comp.Site.Name;
          var fieldType = comp.GetType();
          // A component is listed when the root type has no field of that name, or when the field
          // is not private and is either declared in the root's assembly or public or protected. Any other
          // component is reported in a message box and left out.
          var fieldInfo = RootComponent.GetType().GetField(fieldName, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);

          //Field must be not Private
          //      and (must have the the same Assebly as the RootComponent
          //           or must be Public or Protected
          if (fieldInfo == null
              || ((fieldInfo.Attributes & FieldAttributes.FieldAccessMask) != FieldAttributes.Private
                  && (fieldInfo.DeclaringType.Assembly == RootComponent.GetType().Assembly
                      || fieldInfo.IsPublic || fieldInfo.IsFamily || fieldInfo.IsFamilyOrAssembly)
                 )
             )
          {
            // true accepts the row at once, so it is loaded as unchanged.
            table.LoadDataRow(new object[] { fieldName, fieldType.Name }, true);
          }
          else
          {
            MessageBox.Show(fieldName + " is private or inaccessible internal Field in BaseClass!");
          }
        }
      }

      return table;
    }

    public override bool IsDropDownResizable
    {
      get
      {
        return true;
      }
    }

    public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
    {
      return UITypeEditorEditStyle.DropDown;
    }

    public override bool GetPaintValueSupported(ITypeDescriptorContext context)
    {
      return false;
    }
  }
}
