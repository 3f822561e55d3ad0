/*
 * Keyed collection of property accesses owned by one LateBinder. On every insert or replacement,
 * SpreadContext hands the item the collection's designer context, if there is one, and the owning
 * binder. Unlike the event collection, it does not skip duplicate names and does not spread the
 * context when computing keys.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;

namespace IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects
{
    [Editor("IxvoTia.Wo5.GUITools.Design.GUIPropertyAccessCollectionEditor", typeof(UITypeEditor))]
    public sealed class GUIPropertyAccessCollection : IPropertyAccessCollection, IContextProvider
    {
        private ITypeDescriptorContext _Context;

        /// <summary>
        /// Public field that is handed to every item implementing IOwnedByLateBinder when it is
        /// inserted or replaced.
        /// </summary>
        public Business.LateBinder Owner;

        public GUIPropertyAccessCollection(Business.LateBinder Owner)
        {
            this.Owner = Owner;
        }
        protected override string GetKeyForItem(IPropertyAccess item)
        {
            return base.GetKeyForItem(item);
        }

        protected override void InsertItem(int index, IPropertyAccess item)
        {
            SpreadContext(item);
            base.InsertItem(index, item);
        }

        protected override void SetItem(int index, IPropertyAccess item)
        {
            SpreadContext(item);
            base.SetItem(index, item);
        }

        /// <summary>
        /// A null context is not pushed, so an item keeps its own context; the binder is always
        /// assigned. Changing Context later does not update items already held.
        /// </summary>
        private void SpreadContext(IPropertyAccess item)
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
