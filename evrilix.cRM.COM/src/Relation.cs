/*
 * Wraps a late-bound relation definition and reads its alias, field names, foreign view, type code
 * and cascade flag by name on each access. Unlike the other wrappers, the wrapped object is held
 * in a public field. DocMngr.AppendFile and AppendFileExt read relation.relation directly, throw
 * InvalidComObjectException when it is null, and pass the raw object on to the document manager.
 */
using System;
using System.Diagnostics;
using System.Reflection;

namespace evrilix.cRM.COM
{
    /// <summary>
    /// Definition of the Relation-Object in Microsoft® Access™ database terminology.
    /// </summary>
    public class Relation : IDisposable
    {
        /// <summary>
        /// The Finalizer is built from this field's value at construction. Reassigning the field
        /// later leaves the Finalizer with the original object while DocMngr calls receive the new
        /// one.
        /// </summary>
        public object relation;
        private Finalizer finalizer;

        internal Relation(System.Object relation)
        {
            this.relation   = relation;
            this.finalizer  = new Finalizer(this.relation);
            ObjectRefList.Instance.Add(this);

            // Debug Ausgabe
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Creating Relation!");
        }

        ~Relation()
        {
            this.Dispose();
        }
        
        /// <summary>
        /// Dispose an instance of relation.
        /// </summary>
        public void Dispose()
        {
            // Debug Ausgabe
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Disposing (by Dispose) Relation!");

            if (this.finalizer != null)
            {
                this.finalizer.Dispose();
            }
        }

        #region Properties

        /// <summary>
        /// Checks if RelationObject is null.
        /// </summary>
        public bool IsNull()
        {
            return relation == null ? true : false;
        }

        public string Alias
        {
            get { return this.relation.GetType().InvokeMember("Alias", BindingFlags.GetProperty, null, this.relation, null).ToString(); }
        }

        public string FieldName
        {
            get { return this.relation.GetType().InvokeMember("FieldName", BindingFlags.GetProperty, null, this.relation, null).ToString(); }
        }

        public string ForeignViewName
        {
            get { return this.relation.GetType().InvokeMember("ForeignViewName", BindingFlags.GetProperty, null, this.relation, null).ToString(); }
        }

        public string ForeignViewFieldName
        {
            get { return this.relation.GetType().InvokeMember("ForeignViewFieldName", BindingFlags.GetProperty, null, this.relation, null).ToString(); }
        }

        public long RelType
        {
            // The type code arrives as text and is parsed, so 1 becomes "1" and then 1L. What each
            // code means is decided by the wrapped object.
            get { return Int64.Parse(this.relation.GetType().InvokeMember("RelType", BindingFlags.GetProperty, null, this.relation, null).ToString()); }
        }

        public bool CascadeOnDelete
        {
            // Boolean.Parse accepts only "True" or "False" in any letter case, which is what a
            // boolean result's ToString yields. A numeric result such as 0 would throw
            // FormatException.
            get { return Boolean.Parse(this.relation.GetType().InvokeMember("CascadeOnDelete", BindingFlags.GetProperty, null, this.relation, null).ToString()); }
        }

        #endregion
    }
}
