using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace OF.Zugferd
{
    /// <summary>
    /// Gives array-style access to a collection that is read and written only through the getter
    /// and setter delegates. Adding never changes the stored array in place; it builds a larger
    /// array and hands it to the setter.
    /// </summary>
    internal class ArrayTypeWrapper<T> : IArray<T>
        where T : class, new()
    {
        private Func<T[]> getter;
        private Action<T[]> setter;

        public ArrayTypeWrapper(Func<T[]> getter, Action<T[]> setter)
        {
            this.getter = getter;
            this.setter = setter;
        }

        public T[] Items
        {
            get
            {
                return getter();
            }
            set
            {
                setter(value);
            }
        }

        /// <summary>
        /// A null validate accepts every item. The new T is filled from ItemSource, then appended
        /// only if it passes validate; otherwise it is dropped and null is returned.
        /// </summary>
        public T Add(Dictionary<string, object> ItemSource, Func<T, bool> validate = null)
        {
            if (validate == null)
                validate = x => true;

            var item = new T();
            item = ObjectHelper<T>.SetFromDictionary(item, ItemSource);
            if (validate(item))
            {
                Add(item);
                return item;
            }
            return null;
        }

        /// <summary>
        /// Copies the current items into a list, appends the item and writes a new array back
        /// through the setter, so each add costs a full copy. A null Items counts as empty.
        /// </summary>
        public void Add(T item)
        {
            List<T> list = new List<T>();
            if (Items != null)
                list.AddRange(Items);

            list.Add(item);
            Items = list.ToArray();
        }

        public T CreateEmpty()
        {
            return new T();
        }

        /// <summary>
        /// Children of key are handled in key order. A child is used only when its own key also
        /// maps to non-null accessors. A DataRow[] value adds one item per row. Any other value
        /// that is not a DataRow falls back to the row passed in.
        /// </summary>
        public void SetFrom(ZUGFeRD_PrintAdapter.Mapping mapping, string key, Func<T, bool> validate = null, DataRow row = null)
        {
            foreach (var c in mapping[key].OrderBy(a => a.Key))
            {
                if (mapping.TryGetValue(c.Key, out var accessors) && accessors != null)
                {
                    var values = c.Value.GetObjectValue(row);
                    if (values is DataRow[])
                    {
                        foreach (var val in (DataRow[])values)
                        {
                            var val2 = accessors.GetValues(val);
                            this.Add(val2, validate);
                        }
                    }
                    else {
                        if (!(values is DataRow)) values = row;
                        var val2 = accessors.GetValues((DataRow)values);
                        this.Add(val2, validate);
                    }
                }
            }
        }

        public void SetDirectFrom(IEnumerable<ZUGFeRD_PrintAdapter.ValueAccessor> ListSource, Func<T, bool> validate = null, DataRow row = null)
        {
            if (validate == null)
                validate = x => true;

            foreach (var val in ListSource)
            {
                // Each source value is converted to T before validation. Only items that pass
                // validate are appended.
                var item = (T)Helper.ToZUGFeRD(val.GetObjectValue(row), typeof(T));
                if (validate(item))
                {
                    Add(item);
                }
            }
        }

        internal void SetDirectFrom(Dictionary<string, object> Source, Func<T, bool> validate = null, DataRow row = null)
        {
            if (validate == null)
                validate = x => true;

            foreach (var val in Source)
            {
                // Only the dictionary values are converted; the keys are ignored.
                var item = (T)Helper.ToZUGFeRD(val.Value, typeof(T));
                if (validate(item))
                {
                    Add(item);
                }
            }
        }


        public void AddNew(Action<T> initializer)
        {
            // The initializer runs before Add, so the item is appended fully set up. If the
            // initializer throws, nothing is added.
            var item = CreateEmpty();
            initializer(item);
            Add(item);
            
        }
    }
}
