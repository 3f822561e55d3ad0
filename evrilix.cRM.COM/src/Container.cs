using System;
using System.Diagnostics;
using System.Reflection;

namespace evrilix.cRM.COM
{
    /// <summary>
    /// A container that, e.g., displays the result of a specified filter.
    /// </summary>
    public class Container : IDisposable
    {
        private System.Object container;
        private Finalizer finalizer;

        internal Container(System.Object container)
        {
            // Registers the wrapper in ObjectRefList and hands the COM object to a Finalizer.
            // Dispose and the destructor both release it through that Finalizer.
            this.container	= container;
            this.finalizer  = new Finalizer(this.container);
            ObjectRefList.Instance.Add(this);

            // Debug Ausgabe
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Creating Container!");
        }

        ~Container()
        {
            this.Dispose();
        }

        /// <summary>
        /// Dispose an instance of container.
        /// </summary>
        public void Dispose()
        {
            // Debug Ausgabe
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Disposing (by Dispose) Container!");

            if (this.finalizer != null)
            {
                this.finalizer.Dispose();
            }
        }

        #region Properties

        /// <summary>
        /// Use to get a record object of the current record depending on active navigation.
        /// </summary>
        public Record CurrentRecord
        {
            get 
            {
                // Invoked as a COM method, not read as a COM property. Each read wraps the result
                // in a new registered Record.
                System.Object record = this.container.GetType().InvokeMember("CurrentRecord", BindingFlags.InvokeMethod, null, this.container, null);
                if (record != null)
                {
                    return new Record(record);
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Use to get a recordSet object. This record-set is a copy of the container-record-set and then not linked with the container.
        /// </summary>
        public RecordSet CurrentRecordSetCopy
        {
            get 
            { 
                // Also invoked as a method. Every read produces another copy and another
                // registered RecordSet, so read it once and keep the reference.
                System.Object recordSet = container.GetType().InvokeMember("CurrentRecordSetCopy", BindingFlags.InvokeMethod, null, this.container, null);
                if (recordSet != null)
                {
                    return new RecordSet(recordSet);
                }
                else
                {
                    return null;
                }                
            }
        }

        /// <summary>
        /// Activates the specified filter.
        /// </summary>
        /// <param name="filterScriptName">Name of view filter.</param>
        public int SetFilterByName(string filterScriptName)
        {
            object[] methodArgs = new Object[] { filterScriptName };
            // The result is converted to text and parsed as Int32. A value outside the Int32 range
            // throws OverflowException.
            return Int32.Parse(this.container.GetType().InvokeMember("SetFilterByName", BindingFlags.InvokeMethod, null, this.container, methodArgs).ToString());
        }

        /// <summary>
        /// Returns TRUE if anything was updated in the container.
        /// </summary>
        public Boolean Update()
        {
            // Boolean.Parse accepts only "True" or "False" text, so a numeric COM result throws
            // FormatException.
            return Boolean.Parse(this.container.GetType().InvokeMember("Update", BindingFlags.InvokeMethod, null, this.container, null).ToString());
        }

        #endregion
    }
}
