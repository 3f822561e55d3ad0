/*
 * Wraps two host collections, views and view configurations, behind typed members. Each wrapper
 * stores the raw automation object, gives it to a Finalizer and registers itself in
 * ObjectRefList.Instance; Dispose and the destructor both forward to that Finalizer. Count, Item
 * and ItemByName call the raw object by member name through reflection, and any non-null element
 * is wrapped in a new View or ViewConfig.
 */
using System;

namespace evrilix.cRM.COM
{
    /// <summary>
    /// The views of the loaded project.
    /// </summary>
    public class ListViews : IDisposable, System.Collections.IEnumerable
    {
        /// <summary>
        /// The raw host collection. Every reflective call below uses its runtime type, so if this
        /// is null those members throw NullReferenceException, and only IsNull and Dispose still
        /// work.
        /// </summary>
        internal object listViews = null;
        private Finalizer finalizer;

        internal ListViews(object listViews)
        {
            this.listViews = listViews;
            this.finalizer = new Finalizer(this.listViews);
            ObjectRefList.Instance.Add(this);
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Creating ListViews!");
        }

        /// <summary>
        /// The destructor and Dispose share one path, so finalizer.Dispose is reached from
        /// whichever runs. Dispose does not call GC.SuppressFinalize.
        /// </summary>
        ~ListViews()
        {
            this.Dispose();
        }

        public void Dispose()
        {
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Disposing (by Dispose) ListViews!");

            if (finalizer != null)
            {
                finalizer.Dispose();
            }
        }

        public Boolean IsNull()
        {
            return this.listViews == null;
        }

        public Int64 Count
        {
            get
            {
                // The property value is turned into text and parsed. For example, a host count of
                // 12 prints as "12" and gives 12. A null result throws NullReferenceException, and
                // text that is not an integer throws FormatException.
                object result = this.listViews.GetType().InvokeMember("Count", System.Reflection.BindingFlags.GetProperty, null, this.listViews, null);
                return Int64.Parse(result.ToString());
            }
        }

        public View Item(Int64 index)
        {
            // The index is boxed as Int64 and passed as is, so how elements are numbered is up to
            // the host. A null element gives null, never an empty View.
            object[] args = { index };

            object result = this.listViews.GetType().InvokeMember("Item", System.Reflection.BindingFlags.InvokeMethod, null, this.listViews, args);
            return result != null ? new View(result) : null;
        }

        public View ItemByName(string viewName)
        {
            object[] args = { viewName };

            object result = this.listViews.GetType().InvokeMember("ItemByName", System.Reflection.BindingFlags.InvokeMethod, null, this.listViews, args);
            return result != null ? new View(result) : null;
        }

        /// <summary>
        /// foreach from outside the class lands here, because the typed GetEnumerator is private
        /// and so not visible to it.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private ListViewsEnum GetEnumerator()
        {
            // this cannot be passed by ref inside a class, so a local copy is passed instead.
            ListViews views = this;
            return new ListViewsEnum(ref views);
        }
    }

    /// <summary>
    /// The view configurations of the loaded project.
    /// </summary>
    public class ListViewConfigs : IDisposable, System.Collections.IEnumerable
    {
        internal object listViewConfigs = null;
        private Finalizer finalizer;

        internal ListViewConfigs(object listViewConfigs)
        {
            this.listViewConfigs = listViewConfigs;
            this.finalizer = new Finalizer(this.listViewConfigs);
            ObjectRefList.Instance.Add(this);
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Creating ListViewConfigs!");
        }

        ~ListViewConfigs()
        {
            this.Dispose();
        }

        public void Dispose()
        {
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Disposing (by Dispose) ListViewConfigs!");

            if (finalizer != null)
            {
                finalizer.Dispose();
            }
        }

        public Boolean IsNull()
        {
            return this.listViewConfigs == null;
        }

        public Int64 Count
        {
            get
            {
                // This is parsed from text as in ListViews.Count, so a null or non-integer result
                // throws.
                object result = this.listViewConfigs.GetType().InvokeMember("Count", System.Reflection.BindingFlags.GetProperty, null, this.listViewConfigs, null);
                return Int64.Parse(result.ToString());
            }
        }

        public ViewConfig Item(Int64 index)
        {
            object[] args = { index };

            object result = this.listViewConfigs.GetType().InvokeMember("Item", System.Reflection.BindingFlags.InvokeMethod, null, this.listViewConfigs, args);
            return result != null ? new ViewConfig(result) : null;
        }

        public ViewConfig ItemByName(string viewName)
        {
            object[] args = { viewName };

            object result = this.listViewConfigs.GetType().InvokeMember("ItemByName", System.Reflection.BindingFlags.InvokeMethod, null, this.listViewConfigs, args);
            return result != null ? new ViewConfig(result) : null;
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private ListViewConfigsEnum GetEnumerator()
        {
            // this cannot be passed by ref inside a class, so a local copy is passed instead.
            ListViewConfigs viewConfigs = this;
            return new ListViewConfigsEnum(ref viewConfigs);
        }
    }
}
