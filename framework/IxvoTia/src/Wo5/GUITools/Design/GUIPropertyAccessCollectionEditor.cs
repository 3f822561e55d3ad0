/*
 * Collection editor for a GUIPropertyAccessCollection whose items are IGUIPropertyAccess objects.
 * New items receive the context, the edited list and its owner, which the base
 * IAccessCollectionEditor records in EditValue. EditValue copies the collection into a List for
 * the base dialog and then rebuilds the collection from the edited list. During the rebuild, plain
 * GUIPropertyAccess items that address a Control's Text, directly or through an
 * IGUIPropertyAccessProvider, become ControlText_GUIPA items, and their events are moved to the
 * replacement in the late binder. Items that throw are reported, and Retry reopens the dialog. The
 * dialog's position and size are kept in application settings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Linq;
using System.Text;
using IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects;
using IxvoTia.OfficeKit.Business;
using System.Windows.Forms;

namespace IxvoTia.Wo5.GUITools.Design
{
    sealed class GUIPropertyAccessCollectionEditor : IAccessCollectionEditor
    {
        public GUIPropertyAccessCollectionEditor(Type type)
            : base(type)
        { }

        /// <summary>
        /// Items added in the dialog are created as IGUIPropertyAccess.
        /// </summary>
        protected override Type CreateCollectionItemType()
        {
            return typeof(IGUIPropertyAccess);
        }

        /// <summary>
        /// Gives a new item the editor's context, the list being edited and its owner, as recorded
        /// by the base EditValue; the owner cast requires EditListOwner to be a LateBinder or null.
        /// </summary>
        protected override object CreateInstance(Type itemType)
        {
            object ret = base.CreateInstance(itemType);
            if (ret is IContextProvider)
            { ((IContextProvider)ret).Context = this.Context; }
            if (ret is IOwnedByList)
            { ((IOwnedByList)ret).ContainerList = (ICollection)this.EditList; }
            if (ret is IOwnedByLateBinder)
            { ((IOwnedByLateBinder)ret).LateBinder = (LateBinder)this.EditListOwner; }
            return ret;
        }

        public override object  EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // value must be a GUIPropertyAccessCollection; its items are copied into a List so the
            // base dialog edits a plain list.
            GUIPropertyAccessCollection Collection = (GUIPropertyAccessCollection)value;
			
			List<IGUIPropertyAccess> temp = new List<IGUIPropertyAccess>();
            foreach(IGUIPropertyAccess item in  Collection)
			{
				temp.Add(item);
			}

            List<IGUIPropertyAccess> errors;
            StringBuilder info;

            // The loop repeats only while some item failed and the user picks Retry; on Cancel the
            // collection is returned without the failing items.
            do 
            {
                // Each pass reopens the dialog on the list from the previous pass, so a retry
                // keeps the user's edits, and the collection is then rebuilt from scratch.
                temp = (System.Collections.Generic.List<IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.IGUIPropertyAccess>)base.EditValue(context, provider, temp);

                Collection.Clear();
                errors = new List<IGUIPropertyAccess>();
                info = new StringBuilder();

                foreach (IGUIPropertyAccess item in temp)
                {
                    try {
                        // This is an exact type match, so subclasses of GUIPropertyAccess are kept
                        // unchanged.
                        if (item.GetType() == typeof(GUIPropertyAccess))
                        {
                            // A plain access to the Text property of a Control is replaced by a
                            // ControlText_GUIPA with the same name and control.
                            if (string.Equals(((GUIPropertyAccess)item).Property, "Text") && ((IGUIPropertyAccess)item).Owner is Control)
                            {
                                IEventAccessCollection events = item.Events;
                                if (events != null && events.Count > 0)
                                {
                                    // Events are first removed from the late binder. After the
                                    // replacement is added, each event not already bound under its
                                    // name is pointed at the replacement as parent and provider
                                    // and added back. The casts need GUIEventAccess and
                                    // GUIPropertyAccess instances.
                                    LateBinder lateBinder = ((IOwnedByLateBinder)item).LateBinder;
                                    if (lateBinder != null)
                                    {
                                        foreach (IGUIEventAccess evAcc in events)
                                        {
                                            lateBinder.BindingEvents.Remove(evAcc);
                                        }
                                    }
                                    IGUIPropertyAccess replace = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIPA(item.Name, (Control)item.Owner);
                                    Collection.Add(replace);
                                    if (lateBinder != null)
                                    {
                                        foreach (IGUIEventAccess evAcc in events)
                                        {
                                            if (!lateBinder.BindingEvents.Contains(evAcc.Name))
                                            {
                                                ((GUIEventAccess)evAcc).ParentPropertyAccess = (GUIPropertyAccess)replace;
                                                ((GUIEventAccess)evAcc).Provider = ((GUIPropertyAccess)replace).Owner;
                                                lateBinder.BindingEvents.Add(evAcc);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    Collection.Add(new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIPA(item.Name, (Control)item.Owner));
                                }
                            }
                            else if (((GUIPropertyAccess)item).Owner is IGUIPropertyAccessProvider)
                            {
                                // The provider's entry for this property names the object and
                                // member behind it; when that is a Control's "Text", the same
                                // replacement is built from the item's name, property and
                                // provider.
                                GUIAccessParams newTarget = ((IGUIPropertyAccessProvider)((GUIPropertyAccess)item).Owner)[((GUIPropertyAccess)item).Property];

                                if (newTarget.InternalOwner is Control && string.Equals(newTarget.InternalAccessName, "Text"))
                                {
                                    IEventAccessCollection events = item.Events;
                                    if (events != null && events.Count > 0)
                                    {
                                        LateBinder lateBinder = ((IOwnedByLateBinder)item).LateBinder;
                                        if (lateBinder != null)
                                        {
                                            foreach (IGUIEventAccess evAcc in events)
                                            {
                                                lateBinder.BindingEvents.Remove(evAcc);
                                            }
                                        }
                                        {
                                            IGUIPropertyAccess replace = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIPA(item.Name, ((GUIPropertyAccess)item).Property, ((IGUIPropertyAccessProvider)item.Owner));
                                            Collection.Add(replace);
                                            if (lateBinder != null)
                                            {
                                                foreach (IGUIEventAccess evAcc in events)
                                                {
                                                    if (!lateBinder.BindingEvents.Contains(evAcc.Name))
                                                    {
                                                        ((GUIEventAccess)evAcc).ParentPropertyAccess = (GUIPropertyAccess)replace;
                                                        ((GUIEventAccess)evAcc).Provider = ((GUIPropertyAccess)replace).Owner;
                                                        lateBinder.BindingEvents.Add(evAcc);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        Collection.Add(new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIPA(item.Name, ((GUIPropertyAccess)item).Property, ((IGUIPropertyAccessProvider)item.Owner)));
                                    }
                                }
                                else
                                {
                                    Collection.Add(item);
                                }
                            }
                            else
                            {
                                Collection.Add(item);
                            }
                        }
                        else
                        {
                            Collection.Add(item);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failing item is recorded and left out of the rebuilt collection.
                        errors.Add(item);
                        // {0} is the line break, {1} the item name and {2} the message, so each
                        // failure adds "Item X creates Exception:", the message and a blank line.
                        info.AppendFormat("Item {1} creates Exception:{0}{2}{0}{0}", Environment.NewLine, item.Name, ex.Message);
                    }
                }
            } while (errors.Count != 0 && MessageBox.Show(info.ToString(), "PropertyCollection Fehler", MessageBoxButtons.RetryCancel, MessageBoxIcon.Hand) == DialogResult.Retry);

            return Collection;
        }

        protected override System.ComponentModel.Design.CollectionEditor.CollectionForm CreateCollectionForm()
        {
            // Handlers are removed before being added so a form never holds them twice. Stored
            // Location and Size are applied only when they are not Empty, which means nothing has
            // been stored yet. StartPosition must be Manual or the form ignores Location.
            var ret = base.CreateCollectionForm();
            ret.LocationChanged -= new EventHandler(form_LocationChanged);
            ret.SizeChanged -= new EventHandler(form_SizeChanged);
            if (OfficeKit.Business.Properties.Settings.Default.PropertyAccessCollectionLocation != Point.Empty)
            {
                ret.Location = OfficeKit.Business.Properties.Settings.Default.PropertyAccessCollectionLocation;
                ret.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            }
            if (OfficeKit.Business.Properties.Settings.Default.PropertyAccessCollectionSize != Size.Empty)
            {
                ret.Size = OfficeKit.Business.Properties.Settings.Default.PropertyAccessCollectionSize;
            }
            ret.LocationChanged += new EventHandler(form_LocationChanged);
            ret.SizeChanged += new EventHandler(form_SizeChanged);
            ret.FormClosed -= form_FormClosed;
            ret.FormClosed += form_FormClosed;
            return ret;
        }

        void form_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Settings change in memory on every move or resize and are written only when the
            // dialog closes.
            OfficeKit.Business.Properties.Settings.Default.Save();
        }

        void form_SizeChanged(object sender, EventArgs e)
        {
            OfficeKit.Business.Properties.Settings.Default.PropertyAccessCollectionSize = ((System.ComponentModel.Design.CollectionEditor.CollectionForm)sender).Size;
        }

        void form_LocationChanged(object sender, EventArgs e)
        {
            OfficeKit.Business.Properties.Settings.Default.PropertyAccessCollectionLocation = ((System.ComponentModel.Design.CollectionEditor.CollectionForm)sender).Location;
        }
    }
}
