/*
 * Drop-down editor for picking an event name of the component that owns the edited event entry.
 * Non-string values and the name "ValueChanged" pass through unchanged. Otherwise EditValue reads
 * the owner's events through TypeDescriptor and groups them by category. It flattens the groups
 * into one list in which each category header entry comes before its events, and shows that list
 * in a GridDropDown. The row index the grid reports picks the returned name; when it reports -1
 * the incoming value is returned.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace IxvoTia.Wo5.GUITools.Design
{
  internal sealed class EventDescriptorEditor
   : UITypeEditor
  {
    public EventDescriptorEditor() { }

    public override object EditValue(ITypeDescriptorContext context,
                            IServiceProvider provider, object value)
    {
      ///Die Funktion kommt zweimal ins Spiel, einmal als ControlEditor für die EventCollection
      ///und einmal für den EventSelector
      ///im Fall von value == null handelt es sich um die EventCollection, ansonsten um NameSelector

      ///Damit value == null vom EventSelector nicht NameCollection.Add versucht sind hier die if-Klauseln drin
      ///auf einmal zwei mal wegen der ValueChanged im IGUIEventProvider
      if (value != null && value.GetType() != typeof(string))
      {
        return value;
      }
      // "ValueChanged" goes back at once without opening the drop-down; a null value goes on and
      // opens the list with nothing preselected.
      if ((string)value == "ValueChanged")
      {
        return value;
      }

      // Get a reference to the IWindowsFormsEditorService.
      IWindowsFormsEditorService editorService =
         (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

      if (editorService != null)
      {
        // context.Instance must be an IGUIEventAccess; any other instance type makes this cast
        // throw InvalidCastException.
        Component comp = ((IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.IGUIEventAccess)context.Instance).Owner;
        if (comp != null)
        {
          EventDescriptorCollection eventCollection = TypeDescriptor.GetEvents(comp);

          Dictionary<string, List<NameNType>> categoryGroupedEventList = new Dictionary<string, List<NameNType>>();
          List<NameNType> categoryAscEventList = new List<NameNType>();
          foreach (EventDescriptor pro in eventCollection)
          {
            // Events with a null or empty category are all gathered under the one group "no
            // Category".
            var categoryName = string.IsNullOrEmpty(pro.Category) ? "no Category" : pro.Category;
            if (!categoryGroupedEventList.ContainsKey(categoryName))
            {
              categoryGroupedEventList.Add(categoryName, new List<NameNType>());
            }
            categoryGroupedEventList[categoryName].Add(new NameNType(pro.Name, pro.EventType, pro.Description));
          }

          foreach (var category in categoryGroupedEventList)
          {
            // A header entry has an empty Name, a null Type and a non-empty Category; GridDropDown
            // tells header rows apart by that Category.
            categoryAscEventList.Add(new NameNType(category.Key));
            foreach (var item in category.Value)
            {
              categoryAscEventList.Add(item);
            }
          }

          GridDropDown box = null;
          if (value != null)
          {
            string selValue = (string)value;
            // If the current name is not an event of the owner, the indexer gives null and no row
            // is preselected.
            EventDescriptor prpDesc = eventCollection[selValue];
            if (prpDesc != null)
            {
              // IndexOf matches by Name and Type only. Index 0 is always a header, so a found
              // event is at 1 or later: in [header "Action", Click, ...], Click gives 1.
              int CurrentRow = categoryAscEventList.IndexOf(new NameNType(prpDesc.Name, prpDesc.EventType));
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
          box.DataSource = categoryAscEventList;
          // Blocks until GridDropDown calls CloseDropDown after a double-click, Enter or Exit.
          editorService.DropDownControl(box);

          int selIndex = box.Selection;
          // -1 means nothing was accepted; with a preselected row the grid reports that row, so
          // the same name comes back.
          if (selIndex > -1)
          {
            value = categoryAscEventList[selIndex].Name;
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

    /// <summary>
    /// The edit style must be DropDown so that the property grid offers DropDownControl for this
    /// editor.
    /// </summary>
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
