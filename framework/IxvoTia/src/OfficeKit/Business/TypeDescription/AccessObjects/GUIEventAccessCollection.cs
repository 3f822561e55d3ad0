/*
 * Keyed collection of event accesses that belong to one LateBinder. Whenever an item is inserted,
 * replaced or keyed, SpreadContext hands it the collection's designer context, if there is one,
 * and the owning binder. Inserting an item whose Name is already a key is silently skipped.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;

namespace IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects
{
    [Editor("IxvoTia.Wo5.GUITools.Design.GUIEventAccessCollectionEditor", typeof(UITypeEditor))]
    public sealed class GUIEventAccessCollection : IEventAccessCollection, IContextProvider
    {
        private ITypeDescriptorContext _Context;
        private Business.LateBinder Owner;
        public GUIEventAccessCollection (Business.LateBinder Owner)
        {
            this.Owner = Owner;
        }
        /// <summary>
        /// KeyedCollection also calls this when it computes keys, so items get the context and
        /// binder here as well.
        /// </summary>
        protected override string GetKeyForItem(IEventAccess item)
        {
            SpreadContext (item);
            return base.GetKeyForItem (item);
        }

        protected override void InsertItem(int index, IEventAccess item)
        {
            // Adding a duplicate by name is a no-op rather than an error, and the existing entry
            // is kept.
            if (this.Contains(item.Name)) return;
            SpreadContext (item);
            base.InsertItem (index, item);
        }

        protected override void SetItem(int index, IEventAccess item)
        {
            SpreadContext (item);
            base.SetItem (index, item);
        }

        /// <summary>
        /// A null context is not pushed, so an item keeps its own context. The binder is assigned
        /// every time, even if it is null. Setting Context later does not update items already
        /// held.
        /// </summary>
        private void SpreadContext (IEventAccess item)
        {
            if (item is IContextProvider && _Context != null)
            {
                ((IContextProvider)item).Context = _Context;
            }

            if (item is IxvoTia.Wo5.GUITools.Design.IOwnedByLateBinder)
            {
                ((IxvoTia.Wo5.GUITools.Design.IOwnedByLateBinder)item).LateBinder = Owner;
            }
        }

        #region IContextProvider Members

        public ITypeDescriptorContext Context
        {
            get
            {
                return _Context;
            }
            set
            {
                _Context = value;
            }
        }

        #endregion
    }
}
