/*
 * Wraps the category list of an appointment or to-do and its single categories, each as a
 * late-bound automation object reached through InvokeMember. Item and enumeration give out new
 * Category wrappers. Each wrapper's Finalizer releases its object once, whether Dispose or the
 * destructor gets there first.
 */
using System;

namespace evrilix.cRM.COM
{
    /// <summary>
    /// The categories of an appointment or a to-do.
    /// </summary>
    public class Categories : IDisposable, System.Collections.IEnumerable
    {
        internal object categories = null;
        private Finalizer finalizer;

        internal Categories(object categories)
        {
            this.categories = categories;
            // The Finalizer gets its own copy of the reference and clears it when releasing, while
            // this.categories keeps pointing at the object.
            this.finalizer = new Finalizer(this.categories);
            ObjectRefList.Instance.Add(this);
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Creating Categories!");
        }

        ~Categories()
        {
            // The destructor goes through Dispose, so a wrapper that was never disposed is still
            // released when it is collected.
            this.Dispose();
        }

        public void Dispose()
        {
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Disposing (by Dispose) Categories!");

            if (finalizer != null)
            {
                finalizer.Dispose();
            }
        }

        public Boolean IsNull()
        {
            return this.categories == null;
        }

        public Int64 Count
        {
            get
            {
                object result = this.categories.GetType().InvokeMember("Count", System.Reflection.BindingFlags.GetProperty, null, this.categories, null);
                // A list with three categories might return a boxed Int32 3; ToString gives "3"
                // and Int64.Parse gives 3.
                return Int64.Parse(result.ToString());
            }
        }

        public Category Item(Int64 index)
        {
            object[] args = { index };

            object result = this.categories.GetType().InvokeMember("Item", System.Reflection.BindingFlags.InvokeMethod, null, this.categories, args);
            // Each call builds a new Category wrapper, so fetching the same position twice yields
            // two wrappers, each releasing its own reference.
            return result != null ? new Category(result) : null;
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private CategoryEnum GetEnumerator()
        {
            // this cannot be passed by ref inside a class, so a local copy is passed instead.
            Categories categories = this;
            return new CategoryEnum(ref categories);
        }
    }

    /// <summary>
    /// One category of an appointment or a to-do.
    /// </summary>
    public class Category : IDisposable
    {
        internal object category = null;
        private Finalizer finalizer;

        internal Category(object category)
        {
            this.category = category;
            this.finalizer = new Finalizer(this.category);
            ObjectRefList.Instance.Add(this);
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Creating Category!");
        }

        ~Category()
        {
            this.Dispose();
        }

        public void Dispose()
        {
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Disposing (by Dispose) Category!");

            if (finalizer != null)
            {
                finalizer.Dispose();
            }
        }

        public Boolean IsNull()
        {
            // True only when the wrapped object was null at construction; disposing does not
            // change the answer.
            return this.category == null;
        }
    }
}
