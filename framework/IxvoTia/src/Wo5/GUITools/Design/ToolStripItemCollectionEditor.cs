/*
 * Collection editor for tool strip items. If the value is a list of ToolStripItem, it first opens
 * the drop-down of every ToolStripMenuItem in that list, then hands over to the base editor.
 * Entries are listed as name plus type, for example "saveItem (ToolStripMenuItem)".
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;


namespace IxvoTia.Wo5.GUITools.Design
{
  internal sealed class ToolStripItemCollectionEditor : ownCollectionEditor
  {
    public ToolStripItemCollectionEditor(Type type) : base(type) { }

    public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
    {
      // Values that are not an IList<ToolStripItem> go to the base editor with no menus opened.
      if (value is IList<ToolStripItem>)
      {
        foreach (ToolStripItem item in ((IList<ToolStripItem>)value))
        {
          if (item is ToolStripMenuItem)
          {
            ((ToolStripMenuItem)item).ShowDropDown();
          }
        }
      }

      return base.EditValue(context, provider, value);
    }

    protected override string GetDisplayText(object value)
    {
      if (value is ToolStripItem)
      {
        return ((ToolStripItem)value).Name + " (" + value.GetType().Name + ")";
      }
      else
      {
        // Anything that is not a ToolStripItem is shown with the base editor's text.
        return base.GetDisplayText(value);
      }
    }
  }
}
