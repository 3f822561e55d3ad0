using System;

namespace evrilix.cRM.COM
{
    /// <summary>
    /// The to-dos of the time manager.
    /// </summary>
    public class ToDos : IDisposable, System.Collections.IEnumerable
    {
        internal object toDos = null;
        private Finalizer finalizer;

        internal ToDos(object toDos)
        {
            this.toDos = toDos;
            this.finalizer = new Finalizer(this.toDos);
            ObjectRefList.Instance.Add(this);
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Creating ToDos!");
        }

        ~ToDos()
        {
            this.Dispose();
        }

        public void Dispose()
        {
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Disposing (by Dispose) ToDos!");

            if (finalizer != null)
            {
                finalizer.Dispose();
            }
        }

        public Boolean IsNull()
        {
            return this.toDos == null;
        }

        public Int64 Count
        {
            get
            {
                // This uses the same text round trip as the other Count properties: a count of 4
                // becomes "4" and then 4. A null result or non-integer text throws.
                object result = this.toDos.GetType().InvokeMember("Count", System.Reflection.BindingFlags.GetProperty, null, this.toDos, null);
                return Int64.Parse(result.ToString());
            }
        }

        public ToDo Item(Int64 index)
        {
            object[] args = { index };

            // There is no lookup by name here, only by index. A null element returns null.
            object result = this.toDos.GetType().InvokeMember("Item", System.Reflection.BindingFlags.InvokeMethod, null, this.toDos, args);
            return result != null ? new ToDo(result) : null;
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private ToDoEnum GetEnumerator()
        {
            // this cannot be passed by ref inside a class, so a local copy is passed instead.
            ToDos toDos = this;
            return new ToDoEnum(ref toDos);
        }
    }

    /// <summary>
    /// One to-do of the time manager, with its categories and links.
    /// </summary>
    public class ToDo : IDisposable
    {
        /// <summary>
        /// The raw to-do object. Categories and Links dereference it, so they throw
        /// NullReferenceException if it is null.
        /// </summary>
        internal object toDo = null;
        private Finalizer finalizer;

        internal ToDo(object toDo)
        {
            this.toDo = toDo;
            this.finalizer = new Finalizer(this.toDo);
            ObjectRefList.Instance.Add(this);
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Creating ToDo!");
        }

        ~ToDo()
        {
            this.Dispose();
        }

        public void Dispose()
        {
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Disposing (by Dispose) ToDo!");

            if (finalizer != null)
            {
                finalizer.Dispose();
            }
        }

        public Boolean IsNull()
        {
            return this.toDo == null;
        }

        public Categories Categories
        {
            get
            {
                // Each read creates a new Categories wrapper from a fresh host call. A missing
                // collection gives null.
                object result = this.toDo.GetType().InvokeMember("Categories", System.Reflection.BindingFlags.GetProperty, null, this.toDo, null);
                return result != null ? new Categories(result) : null;
            }
        }

        public Links Links
        {
            get
            {
                // Like Categories, this is not cached and is null when the host returns nothing.
                object result = this.toDo.GetType().InvokeMember("Links", System.Reflection.BindingFlags.GetProperty, null, this.toDo, null);
                return result != null ? new Links(result) : null;
            }
        }
    }
}
