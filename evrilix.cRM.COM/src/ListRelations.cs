/*
 * Wraps a late-bound relation list: it reads Count and fetches entries by position or name through
 * Type.InvokeMember, wrapping each non-null reply in a new Relation. It follows the same lifetime
 * pattern as the other wrappers, with a Finalizer holding the wrapped object and the wrapper
 * registering with ObjectRefList. Enumeration goes through a ListRelationEnum built over this
 * list.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace evrilix.cRM.COM
{
    public class ListRelations : IDisposable, System.Collections.IEnumerable
    {
        private object listRelations = null;
        private Finalizer finalizer;

        internal ListRelations(object listRelations)
        {
            this.listRelations = listRelations;
            this.finalizer = new Finalizer(this.listRelations);
            ObjectRefList.Instance.Add(this);
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Creating ListRelations!");
        }

        ~ListRelations()
        {
            this.Dispose();
        }

        public void Dispose()
        {
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Disposing (by Dispose) ListRelations!");

            if (finalizer != null)
            {
                finalizer.Dispose();
            }
        }

        public Boolean IsNull()
        {
            return this.listRelations == null;
        }

        public Int64 Count
        {
            get
            {
                object result = this.listRelations.GetType().InvokeMember("Count", System.Reflection.BindingFlags.GetProperty, null, this.listRelations, null);
                // The count reply is parsed from its text, so 3 becomes "3" and then 3. A null
                // reply throws NullReferenceException.
                return Int64.Parse(result.ToString());
            }
        }

        public Relation Item(Int64 index)
        {
            object[] args = { index };

            object result = this.listRelations.GetType().InvokeMember("Item", System.Reflection.BindingFlags.InvokeMethod, null, this.listRelations, args);
            return result != null ? new Relation(result) : null;
        }

        public Relation ItemByName(string relationName)
        {
            object[] args = { relationName };

            object result = this.listRelations.GetType().InvokeMember("ItemByName", System.Reflection.BindingFlags.InvokeMethod, null, this.listRelations, args);
            return result != null ? new Relation(result) : null;
        }

        /// <summary>
        /// Lets foreach over the list use the private typed GetEnumerator below.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private ListRelationEnum GetEnumerator()
        {
            // A ref argument needs an assignable variable, and this cannot be passed by ref in a
            // class, so the local carries it. Any reassignment by the callee changes only the
            // local.
            ListRelations relations = this;
            return new ListRelationEnum(ref relations);
        }
    }
}
