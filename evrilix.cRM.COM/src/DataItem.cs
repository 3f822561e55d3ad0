using System;
using System.Reflection;

namespace evrilix.cRM.COM
{
    /// <summary>
    /// <see cref="DataItem"/> is a class which represents an row object of a <see cref="DataItemsFile"/> object.  
    /// </summary>
    public class DataItem : System.IDisposable
    {
        /// <summary>
        /// Wraps one row of a data collection. Values are read only by column name.
        /// </summary>
        private object dataItem;
        private Finalizer finalizer;

        //*********************************************************
        // Constructor
        //*********************************************************

        internal DataItem(object dataItem)
        {
            this.dataItem = dataItem;
            this.finalizer = new Finalizer(this.dataItem);
            ObjectRefList.Instance.Add(this);
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Creating DataItem!");
        }

        ~DataItem()
        {
            this.Dispose();
        }

        //*********************************************************
        // Methods, Done by Finalizer
        //*********************************************************
        /// <summary>Releases the current instance</summary>
        public void Dispose()
        {
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Disposing (by Dispose) DataItem!");
            if (this.finalizer != null)
                this.finalizer.Dispose();
        }

        //*********************************************************
        // Utilities
        //*********************************************************
        /// <summary> Object is null</summary>
        /// <returns>TRUE if the object is null</returns>
        public bool IsNull()
        {
            return (dataItem == null);
        }

        //*********************************************************
        // Methods
        //*********************************************************
        /// <summary>Returns the value of a data item column</summary>
        /// <param name="sFieldName">Name of the data item column</param>
        /// <returns>An opject of the column value</returns>
        public object GetContentsValueByName(string sFieldName)
        {
            // The column name is passed unchanged. Its spelling must match the column as the
            // automation object knows it.
            object[] parameters = new object[1] { sFieldName };
            // The value comes back raw, with no conversion and no wrapping. Callers cast it
            // themselves and must handle null.
            return (this.dataItem.GetType().InvokeMember("GetContentsValueByName", BindingFlags.InvokeMethod, null, this.dataItem, parameters));
        }
    }
}
