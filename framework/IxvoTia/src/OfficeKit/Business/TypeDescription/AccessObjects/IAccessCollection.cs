/*
 * Name-keyed collections of property and event accesses, where each item's Name is its key.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects {
    [Serializable]
    public class IAccessCollection<AccessType> : KeyedCollection<string, AccessType> where AccessType : IAccess {
        /// <summary>
        /// A null comparer means default case-sensitive string comparison, and the lookup
        /// dictionary is created once more than 20 items are held. Adding a second item with an
        /// existing name throws ArgumentException, and renaming an item after it is added does not
        /// update its key.
        /// </summary>
        public IAccessCollection()
            : base(null, 20) {
        }

        protected override string GetKeyForItem(AccessType item) {
            return item.Name;
        }
    }
    [Serializable]
    public class IPropertyAccessCollection : IAccessCollection<IPropertyAccess> {
        public IPropertyAccessCollection() {
        }
    }
    [Serializable]
    [Editor("IxvoTia.Wo5.GUITools.Design.IAccessCollectionEditor", typeof(System.Drawing.Design.UITypeEditor))]
    public class IEventAccessCollection : IAccessCollection<IEventAccess> {
        public IEventAccessCollection() {
        }
    }
}
