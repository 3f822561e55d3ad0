/*
 * Wraps a field's code definition list as a late-bound automation object, reached through
 * InvokeMember for Count and Item and walked by ListCodeDefinitionsEnum when enumerated. Unlike
 * the other lists, Item returns the automation object it gets without wrapping it.
 */
using System;

namespace evrilix.cRM.COM
{
    /// <summary>
    /// The code definitions of a field; the items are handed out as the automation object returns them.
    /// </summary>
    public class ListCodeDefinitions : IDisposable, System.Collections.IEnumerable
    {
        internal object listCodeDefinitions = null;
        private Finalizer finalizer;

        internal ListCodeDefinitions(object listCodeDefinitions)
        {
            this.listCodeDefinitions = listCodeDefinitions;
            this.finalizer = new Finalizer(this.listCodeDefinitions);
            ObjectRefList.Instance.Add(this);
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Creating ListCodeDefinitions!");
        }

        ~ListCodeDefinitions()
        {
            // Releases through the Finalizer, whose first call alone does the work.
            this.Dispose();
        }

        public void Dispose()
        {
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Disposing (by Dispose) ListCodeDefinitions!");

            if (finalizer != null)
            {
                finalizer.Dispose();
            }
        }

        public Boolean IsNull()
        {
            return this.listCodeDefinitions == null;
        }

        public Int64 Count
        {
            get
            {
                object result = this.listCodeDefinitions.GetType().InvokeMember("Count", System.Reflection.BindingFlags.GetProperty, null, this.listCodeDefinitions, null);
                // Any integer type the list returns becomes an Int64 through ToString and
                // Int64.Parse. Text that is not an integer throws FormatException.
                return Int64.Parse(result.ToString());
            }
        }

        public object Item(Int64 index)
        {
            object[] args = { index };

            object result = this.listCodeDefinitions.GetType().InvokeMember("Item", System.Reflection.BindingFlags.InvokeMethod, null, this.listCodeDefinitions, args);
            // No wrapper is built, so the returned item gets no Finalizer or ObjectRefList entry,
            // and this class never releases it.
            return result != null ? result : null;
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private ListCodeDefinitionsEnum GetEnumerator()
        {
            // this cannot be passed by ref inside a class, so a local copy is passed instead.
            ListCodeDefinitions codeDefinitions = this;
            // The enumerator is handed this wrapper through the local, not a new
            // ListCodeDefinitions.
            return new ListCodeDefinitionsEnum(ref codeDefinitions);
        }
    }
}
