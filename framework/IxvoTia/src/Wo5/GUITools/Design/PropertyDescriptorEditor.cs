/*
 * Drop-down editor for picking a property name of the component that owns the edited property
 * entry. Non-string values pass through unchanged. EditValue reads the owner's properties through
 * TypeDescriptor and groups them by category. Within each category it sorts them by type name,
 * then by property name. The groups are flattened with one header entry before each group and
 * shown in a GridDropDown. The index that comes back picks the returned name.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Reflection;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects;

namespace IxvoTia.Wo5.GUITools.Design
{
  internal sealed class PropertyDescriptorEditor
      : UITypeEditor
  {

    public PropertyDescriptorEditor() { }

    public override object EditValue(ITypeDescriptorContext context,
                                    IServiceProvider provider, object value)
    {
      ///Die Funktion kommt zweimal ins Spiel, einmal als ControlEditor für die PropertyCollection
      ///und einmal für den NameSelector
      ///im Fall von value == null handelt es sich um die PropertyCollection, ansonsten um NameSelector

      ///Damit value == null vom PropertySelector nicht NameCollection.Add versucht sind hier die if-Klauseln drin
      if (value != null && value.GetType() != typeof(string))
      {
        return value;
      }

      // Get a reference to the IWindowsFormsEditorService.
      IWindowsFormsEditorService editorService =
         (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

      if (editorService != null)
      {
        // context.Instance must be an IGUIPropertyAccess; any other instance type makes this cast
        // throw InvalidCastException.
        Component comp = ((IGUIPropertyAccess)context.Instance).Owner;
        if (comp != null)
        {
          PropertyDescriptorCollection PropertyCollection = TypeDescriptor.GetProperties(comp);

          Dictionary<string, List<NameNType>> categoryGroupedPropertyList = new Dictionary<string, List<NameNType>>();
          List<NameNType> categoryAscPropertyList = new List<NameNType>();
          foreach (PropertyDescriptor pro in PropertyCollection)
          {
            // Properties with a null or empty category share the group "no Category".
            var categoryName = string.IsNullOrEmpty(pro.Category) ? "no Category" : pro.Category;
            if (!categoryGroupedPropertyList.ContainsKey(categoryName))
            {
              categoryGroupedPropertyList.Add(categoryName, new List<NameNType>());
            }
            categoryGroupedPropertyList[categoryName].Add(new NameNType(pro.Name, pro.PropertyType, pro.Description));
          }

          foreach (var category in categoryGroupedPropertyList)
          {
            categoryAscPropertyList.Add(new NameNType(category.Key));
            // Sorts by type name, then name: Int32 Width, Boolean Visible, Int32 Height become
            // Boolean Visible, Int32 Height, Int32 Width.
            category.Value.Sort((NameNType v1, NameNType v2) =>
            {
              int resCmpType = string.Compare(v1.Type.Name, v2.Type.Name);
              if (resCmpType == 0)
              {
                return string.Compare(v1.Name, v2.Name);
              }
              return resCmpType;
            });
            foreach (var item in category.Value)
            {
              categoryAscPropertyList.Add(item);
            }
          }

          GridDropDown box = null;
          if (value != null)
          {
            // An unknown name gives null here, and no row is preselected.
            var proDscr = PropertyCollection[(string)value];
            if (proDscr != null)
            {
              // Equality ignores description, so a fresh entry finds the listed one. Index 0 is
              // always a header, so any found property is at 1 or later.
              int CurrentRow = categoryAscPropertyList.IndexOf(new NameNType(proDscr.Name, proDscr.PropertyType));
              if (CurrentRow > 0)
              {
                box = new GridDropDown(CurrentRow, editorService);
              }
            }
          }
          if (box == null)
          {
            box = new GridDropDown(editorService);
          }
          box.DataSource = categoryAscPropertyList;
          editorService.DropDownControl(box);

          // -1 leaves the incoming value; a preselected row is reported back unchanged when
          // nothing else is accepted.
          int selIndex = box.Selection;
          if (selIndex > -1)
          {
            value = categoryAscPropertyList[selIndex].Name;
          }
        }
      }

      return value;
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
