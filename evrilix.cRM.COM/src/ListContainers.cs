/*
 * Wraps two lists of an input form, its containers and its web elements, each held as a late-bound
 * automation object reached through InvokeMember. ListContainers hands out items as new Container
 * wrappers, while ListWebElements offers only Count. Neither implements IEnumerable, so
 * ListContainers is walked by Count and Item rather than foreach.
 */
using System;

namespace evrilix.cRM.COM
{
    /// <summary>
    /// The containers of an input form.
    /// </summary>
    public class ListContainers : IDisposable
    {
        internal object listContainers = null;
        private Finalizer finalizer;

        internal ListContainers(object listContainers)
        {
            this.listContainers = listContainers;
            // The Finalizer holds its own copy of the reference and releases it once, whether
            // Dispose or the destructor calls it first.
            this.finalizer = new Finalizer(this.listContainers);
            ObjectRefList.Instance.Add(this);
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Creating ListContainers!");
        }

        ~ListContainers()
        {
            this.Dispose();
        }

        public void Dispose()
        {
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Disposing (by Dispose) ListContainers!");

            if (finalizer != null)
            {
                finalizer.Dispose();
            }
        }

        public Boolean IsNull()
        {
            return this.listContainers == null;
        }

        public Int64 Count
        {
            get
            {
                object result = this.listContainers.GetType().InvokeMember("Count", System.Reflection.BindingFlags.GetProperty, null, this.listContainers, null);
                // The count comes back boxed, and ToString then Int64.Parse turn, for example, a
                // boxed Int16 4 into "4" and then 4. A null answer fails at ToString.
                return Int64.Parse(result.ToString());
            }
        }

        public Container Item(Int64 index)
        {
            object[] args = { index };

            object result = this.listContainers.GetType().InvokeMember("Item", System.Reflection.BindingFlags.InvokeMethod, null, this.listContainers, args);
            // A null answer stays null; otherwise every call makes a separate Container wrapper.
            return result != null ? new Container(result) : null;
        }
    }

    /// <summary>
    /// The web elements of an input form.
    /// </summary>
    public class ListWebElements : IDisposable
    {
        internal object listWebElements = null;
        private Finalizer finalizer;

        internal ListWebElements(object listWebElements)
        {
            this.listWebElements = listWebElements;
            // Each wrapper owns one Finalizer, so disposing this list releases only the list
            // object, not objects read from it.
            this.finalizer = new Finalizer(this.listWebElements);
            ObjectRefList.Instance.Add(this);
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Creating ListWebElements!");
        }

        ~ListWebElements()
        {
            this.Dispose();
        }

        public void Dispose()
        {
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Disposing (by Dispose) ListWebElements!");

            if (finalizer != null)
            {
                finalizer.Dispose();
            }
        }

        public Boolean IsNull()
        {
            return this.listWebElements == null;
        }

        public Int64 Count
        {
            get
            {
                object result = this.listWebElements.GetType().InvokeMember("Count", System.Reflection.BindingFlags.GetProperty, null, this.listWebElements, null);
                // Same conversion as ListContainers.Count: any integer type becomes an Int64, and
                // text that is not an integer throws FormatException.
                return Int64.Parse(result.ToString());
            }
        }
    }
}
