/*
 * Collection editor for GUIEventAccessCollection. EditValue copies the entries into a plain list
 * and lets the base editor change that list. It then clears the collection and adds the entries
 * back one by one. If any Add throws, the messages are shown and Retry reopens the editor with the
 * whole edited list. New entries get their context, their containing list and their late binder in
 * CreateInstance. The dialog's size and position are kept in application settings and written out
 * when it closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Text;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects;

namespace IxvoTia.Wo5.GUITools.Design
{
  internal sealed class GUIEventAccessCollectionEditor : IAccessCollectionEditor
  {
    public GUIEventAccessCollectionEditor(Type type) : base(type) { }

    protected override Type CreateCollectionItemType()
    {
      return (typeof(IGUIEventAccess));
    } // CreateCollectionItemType

    /// <summary>
    /// Wires each new entry before the editor shows it; the late-binder cast throws if the edit
    /// owner is not a LateBinder.
    /// </summary>
    protected override object CreateInstance(Type itemType)
    {
      object instance = base.CreateInstance(itemType);
      if (instance is IContextProvider)
      {
        ((IContextProvider)instance).Context = Context;
      }

      if (instance is IOwnedByList)
      {
        ((IOwnedByList)instance).ContainerList = (System.Collections.ICollection)EditList;
      }
      if (instance is IOwnedByLateBinder)
      {
        ((IOwnedByLateBinder)instance).LateBinder = (IxvoTia.OfficeKit.Business.LateBinder)EditListOwner;
      }

      return instance;
    }

    public override object EditValue(ITypeDescriptorContext context,
                                     IServiceProvider provider,
                                     object value)
    {
      // Only a GUIEventAccessCollection is accepted; any other value makes this cast throw.
      GUIEventAccessCollection collection = (GUIEventAccessCollection)value;
      List<IGUIEventAccess> list = new List<IGUIEventAccess>();
      foreach (IGUIEventAccess item in collection)
      {
        list.Add(item);
      }

      List<IGUIEventAccess> errValues;
      StringBuilder errMsg;

      do
      {
        // The base editor works on the copy, so the collection is only changed by the rebuild
        // below.
        list = (List<IGUIEventAccess>)base.EditValue(context, provider, list);

        // Every pass rebuilds the collection from scratch, so entries that failed on an earlier
        // pass get another try.
        collection.Clear();
        errValues = new List<IGUIEventAccess>();
        errMsg = new StringBuilder();
        foreach (var item in list)
        {
          try
          {
            // A failing entry is left out of the collection but stays in the list. The message
            // reads "Item Foo creates Exception:", a new line, the exception text and two new
            // lines.
            collection.Add((IEventAccess)item);
          }
          catch (Exception ex)
          {
            errValues.Add(item);
            errMsg.AppendFormat("Item {1} creates Exception:{0}{2}{0}{0}", Environment.NewLine, item.Name, ex.Message);
          }
        };

      } while ((errValues.Count != 0)
            && (MessageBox.Show(errMsg.ToString(), "EventCollection Fehler", MessageBoxButtons.RetryCancel, MessageBoxIcon.Error) == DialogResult.Retry));

      return collection;
    }

    protected override CollectionForm CreateCollectionForm()
    {
      var collectionEditForm = base.CreateCollectionForm();

      // Removing before adding keeps each handler attached at most once. Attaching after the
      // restore keeps the restore from writing settings.
      collectionEditForm.LocationChanged -= form_LocationChanged;
      collectionEditForm.SizeChanged -= form_SizeChanged;
      // An empty point or size means nothing was stored yet, so the default placement stays.
      // Manual start position is needed or the stored Location is not used.
      if (IxvoTia.OfficeKit.Business.Properties.Settings.Default.EventAccessCollectionLocation != System.Drawing.Point.Empty)
      {
        collectionEditForm.Location = IxvoTia.OfficeKit.Business.Properties.Settings.Default.EventAccessCollectionLocation;
        collectionEditForm.StartPosition = FormStartPosition.Manual;
      }
      if (IxvoTia.OfficeKit.Business.Properties.Settings.Default.EventAccessCollectionSize != System.Drawing.Size.Empty)
      {
        collectionEditForm.Size = IxvoTia.OfficeKit.Business.Properties.Settings.Default.EventAccessCollectionSize;
      }
      collectionEditForm.LocationChanged += form_LocationChanged;
      collectionEditForm.SizeChanged += form_SizeChanged;
      collectionEditForm.FormClosed -= form_FormClosed;
      collectionEditForm.FormClosed += form_FormClosed;

      return collectionEditForm;
    }

    /// <summary>
    /// The size and position handlers change settings only in memory; only closing the form saves
    /// them.
    /// </summary>
    void form_FormClosed(object sender, FormClosedEventArgs e)
    {
      IxvoTia.OfficeKit.Business.Properties.Settings.Default.Save();
    }

    void form_SizeChanged(object sender, EventArgs e)
    {
      IxvoTia.OfficeKit.Business.Properties.Settings.Default.EventAccessCollectionSize = ((CollectionForm)sender).Size;
    }

    void form_LocationChanged(object sender, EventArgs e)
    {
      IxvoTia.OfficeKit.Business.Properties.Settings.Default.EventAccessCollectionLocation = ((CollectionForm)sender).Location;
    }
  }
}
