using System;
using System.Diagnostics;
using System.Reflection;

namespace evrilix.cRM.COM
{
    /// <summary>
    /// Provides methods for the management of document relation in the Microsoft® SQL Server or Oracle® database.
    /// </summary>
    public class DocMngr : IDisposable
    {
        private System.Object docmngr;
        private Finalizer finalizer;

        internal DocMngr(System.Object docmngr)
        {
            // Registers the wrapper in ObjectRefList and hands the COM object to a Finalizer.
            // Dispose and the destructor both release it through that Finalizer.
            this.docmngr    = docmngr;
            this.finalizer  = new Finalizer(this.docmngr);
            ObjectRefList.Instance.Add(this);

            // Debug Ausgabe
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Creating DocMngr!");
        }

        ~DocMngr()
        {
            this.Dispose();
        }

        /// <summary>
        /// Dispose an instance of docmngr.
        /// </summary>
        public void Dispose()
        {
            // Debug Ausgabe
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Disposing (by Dispose) DocMngr!");

            if (this.finalizer != null)
            {
                this.finalizer.Dispose();
            }
        }

        #region Methods

        public bool IsNull()
        {
            return this.docmngr == null ? true : false;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns the properties of the last error or warning that occurred.
        /// </summary>
        public OLEError LastError
        {
            get 
            { 
                // Invoked as a COM method. Each read wraps the result in a new registered
                // OLEError, and a null from COM gives null.
                System.Object oleError = this.docmngr.GetType().InvokeMember("LastError", BindingFlags.InvokeMethod, null, this.docmngr, null);
                if (oleError != null)
                {
                    return new OLEError(oleError);
                }
                else
                {
                    return null;
                }
            }
        }

        #endregion

        /// <summary>
        /// Appends a new document entry and script to the document master data table and creates a new document relation from a view to this document master data table.
        /// </summary>
        /// <param name="record">A parent record that document relation will be appended to.</param>
        /// <param name="relation">A existing relation that document relation will be appended to.</param>
        /// <param name="file">An existing file or folder.</param>
        /// <param name="docDescriptionCfg">A dataviewdef name.</param>
        public Boolean AppendFile(Record record, Relation relation, string file, string docDescriptionCfg)
        {
            // Only the inner COM objects are checked. A null record or relation argument itself
            // throws NullReferenceException on this line instead.
            if (record.record == null)
                throw new System.Runtime.InteropServices.InvalidComObjectException("Unable to obtain COM object for record");
            if (relation.relation == null)
                throw new System.Runtime.InteropServices.InvalidComObjectException("Unable to obtain COM object for relation");

               
            // The raw COM objects are passed, not the wrappers, so the application receives its
            // own objects.
            object[] methodArgs = new Object[] { record.record, relation.relation, file, docDescriptionCfg };
            // Boolean.Parse accepts only "True" or "False" text. Any other COM result throws
            // FormatException.
            return  Boolean.Parse(this.docmngr.GetType().InvokeMember("AppendFile", BindingFlags.InvokeMethod, null, this.docmngr, methodArgs).ToString());
        }


        /// <summary>
        /// Appends a new document entry and script to the document master data table and creates a new document relation from a view to this document master data table.
        /// </summary>
        /// <param name="record">A parent record that document relation will be appended to.</param>
        /// <param name="relation">A existing relation that document relation will be appended to.</param>
        /// <param name="file">An existing file or folder.</param>
        /// <param name="docDescriptionCfg">A dataviewdef name.</param>
        public Record AppendFileExt(Record record, Relation relation, string file, string docDescriptionCfg)
        {
            // Same checks as AppendFile. A null argument itself throws NullReferenceException
            // before the InvalidComObjectException can be raised.
            if (record.record == null)
                throw new System.Runtime.InteropServices.InvalidComObjectException("Unable to obtain COM object for record");
            if (relation.relation == null)
                throw new System.Runtime.InteropServices.InvalidComObjectException("Unable to obtain COM object for relation");


            object[] methodArgs = new Object[] { record.record, relation.relation, file, docDescriptionCfg };
            // The returned record is wrapped and registered. A null from COM gives null instead of
            // a wrapper.
            System.Object item = this.docmngr.GetType().InvokeMember("AppendFileExt", BindingFlags.InvokeMethod, null, this.docmngr, methodArgs);
            if (item != null)
            {
                return new Record(item);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Appends a new document entry and script to the document master data table and creates a new document relation from a view to this document master data table.
        /// </summary>
        /// <param name="viewName">Name of a view.</param>
        /// <param name="recordID">A parent recordID that a new record's reference id will be appended to.</param>
        /// <param name="relationToken">The relation token of the relation to the parent record.</param>
        /// <param name="file">An existing file or folder.</param>
        /// <param name="docDescriptionCfg">A dataviewdef name.</param>
        public Record AppendFileExt2(string viewName, string recordID, string relationToken, string file, string docDescriptionCfg)
        {
            // This overload names the parent by view name, record ID and relation token. It
            // therefore needs no wrappers or null checks, and the strings reach COM unchanged.
            object[] methodArgs = new Object[] { viewName, recordID, relationToken, file, docDescriptionCfg };
            System.Object item = this.docmngr.GetType().InvokeMember("AppendFileExt2", BindingFlags.InvokeMethod, null, this.docmngr, methodArgs);
            if (item != null)
            {
                return new Record(item);
            }

            return null;
        }

    }
}
