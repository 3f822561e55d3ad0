/*
 * Wraps the link list of an appointment or to-do and its single links, held as late-bound
 * automation objects. Count and Item reach the list through InvokeMember. Every non-null result
 * becomes a new Link wrapper with its own Finalizer and weak ObjectRefList entry, released on
 * Dispose or else by the destructor.
 */
using System;

namespace evrilix.cRM.COM
{
    /// <summary>
    /// The links of an appointment or a to-do.
    /// </summary>
    public class Links : IDisposable, System.Collections.IEnumerable
    {
        internal object links = null;
        private Finalizer finalizer;

        internal Links(object links)
        {
            this.links = links;
            this.finalizer = new Finalizer(this.links);
            ObjectRefList.Instance.Add(this);
            // Written on every construction, so each Creating line can be matched with the
            // Disposing lines of the same type.
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Creating Links!");
        }

        ~Links()
        {
            this.Dispose();
        }

        public void Dispose()
        {
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Disposing (by Dispose) Links!");

            if (finalizer != null)
            {
                finalizer.Dispose();
            }
        }

        public Boolean IsNull()
        {
            return this.links == null;
        }

        public Int64 Count
        {
            get
            {
                object result = this.links.GetType().InvokeMember("Count", System.Reflection.BindingFlags.GetProperty, null, this.links, null);
                // The boxed count is turned into text and parsed, which accepts any integer type
                // the list hands back. Text that is not an integer throws FormatException.
                return Int64.Parse(result.ToString());
            }
        }

        public Link Item(Int64 index)
        {
            object[] args = { index };

            object result = this.links.GetType().InvokeMember("Item", System.Reflection.BindingFlags.InvokeMethod, null, this.links, args);
            // Null from the automation object gives null here, so callers test the result before
            // use.
            return result != null ? new Link(result) : null;
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private LinkEnum GetEnumerator()
        {
            // this cannot be passed by ref inside a class, so a local copy is passed instead.
            Links links = this;
            return new LinkEnum(ref links);
        }
    }

    /// <summary>
    /// One link of an appointment or a to-do.
    /// </summary>
    public class Link : IDisposable
    {
        internal object link = null;
        private Finalizer finalizer;

        internal Link(object link)
        {
            this.link = link;
            this.finalizer = new Finalizer(this.link);
            ObjectRefList.Instance.Add(this);
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Creating Link!");
        }

        ~Link()
        {
            // Releasing goes through the Finalizer, which does nothing on its second call, so
            // running after an explicit Dispose releases nothing twice.
            this.Dispose();
        }

        public void Dispose()
        {
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Disposing (by Dispose) Link!");

            if (finalizer != null)
            {
                finalizer.Dispose();
            }
        }

        public Boolean IsNull()
        {
            return this.link == null;
        }
    }
}
