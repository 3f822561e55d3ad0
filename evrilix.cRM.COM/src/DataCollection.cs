using System;
using System.Collections;
using System.Diagnostics;

namespace evrilix.cRM.COM
{

    /// <summary>
    /// <see cref="DataCollection"/> is a class which represents an enumerator, to access the data items of a <see cref="DataItemsFile"/> object.  
    /// </summary>
    public class DataCollection : System.IDisposable, System.Collections.IEnumerable
    {
        /// <summary>
        /// Wraps a cursor-style collection. The automation object keeps one current position, moved
        /// by the Move methods and read through CurrentItem.
        /// </summary>
        private object dataCollection;
        private Finalizer finalizer;

        //*********************************************************
        // Constructor
        //*********************************************************

        internal DataCollection(object dataCollection)
        {
            this.dataCollection = dataCollection;
            this.finalizer = new Finalizer(this.dataCollection);
            ObjectRefList.Instance.Add(this);
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Creating DataCollection!");
        }

        ~DataCollection()
        {
            this.Dispose();
        }

        //*********************************************************
        // Methods, Done by Finalizer
        //*********************************************************
        /// <summary>Releases the current instance</summary>
        public void Dispose()
        {
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Disposing (by Dispose) DataCollection!");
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
            return (dataCollection == null);
        }

        //*********************************************************
        //  Properties
        //*********************************************************

        /// <summary>Number of items in the data collection (rows in the file)</summary>
        public long Count
        {
            // Read anew on each access. The enumerator below calls it on every step.
            get { return (long.Parse(this.dataCollection.GetType().InvokeMember("Count", System.Reflection.BindingFlags.GetProperty, null, this.dataCollection, null).ToString())); }
        }

        /// <summary>Current record column data</summary>
        public DataItem CurrentItem
        {
            get
            {
                // Each read wraps the item at the cursor in a new DataItem, so two reads give two
                // distinct wrappers for the same row.
                object res = this.dataCollection.GetType().InvokeMember("CurrentItem", System.Reflection.BindingFlags.GetProperty, null, this.dataCollection, null);
                if (res != null)
                    return (new DataItem(res));
                else
                    return null;
            }
        }

        //*********************************************************
        // Methods
        //*********************************************************
        /// <summary>Moves to the first record in the collection</summary>
        /// <returns>TRUE if the operation succeeds</returns>
        public bool MoveFirst()
        {
            // The parsed result is the only failure signal. The enumerator below ignores it and
            // relies on Count.
            return (bool.Parse(this.dataCollection.GetType().InvokeMember("MoveFirst", System.Reflection.BindingFlags.InvokeMethod, null, this.dataCollection, null).ToString()));
        }

        /// <summary>Moves to the next items in the collection</summary>
        /// <returns>TRUE if the operation succeeds</returns>
        public bool MoveNext()
        {
            return (bool.Parse(this.dataCollection.GetType().InvokeMember("MoveNext", System.Reflection.BindingFlags.InvokeMethod, null, this.dataCollection, null).ToString()));
        }

        /// <summary>Moves to the last record in the collection</summary>
        /// <returns>TRUE if the operation succeeds</returns>
        public bool MoveLast()
        {
            return (bool.Parse(this.dataCollection.GetType().InvokeMember("MoveLast", System.Reflection.BindingFlags.InvokeMethod, null, this.dataCollection, null).ToString()));
        }

        /// <summary>Moves to the previous items in the collection</summary>
        /// <returns>TRUE if the operation succeeds</returns>
        public bool MovePrevious()
        {
            return (bool.Parse(this.dataCollection.GetType().InvokeMember("MovePrevious", System.Reflection.BindingFlags.InvokeMethod, null, this.dataCollection, null).ToString()));
        }

        // Implementation for the GetEnumerator method.
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            // foreach uses this explicit implementation, because the typed GetEnumerator below is
            // private.
            return GetEnumerator();
        }

        /// <summary>Returns an enumerator over the collection</summary>
        /// <returns>IEnumerator</returns>
        private DataCollectionEnum GetEnumerator()
        {
            // Every enumerator drives this same collection's cursor. Two enumerations at once,
            // such as nested foreach loops over one collection, move each other's position.
            return new DataCollectionEnum(this);
        }

    }

    /// <summary>
    /// Enumerator over the records of a <see cref="DataCollection"/>
    /// </summary>
    internal class DataCollectionEnum : IEnumerator
    {
        private DataCollection _dataCollection;
        /// <summary>
        /// -1 marks the position before the first record. MoveNext uses it to choose MoveFirst over
        /// MoveNext.
        /// </summary>
        private int _position = -1;

        //*********************************************************
        // Constructor
        //*********************************************************
        // Enumerators are positioned before the first element
        // until the first MoveNext() call.
        public DataCollectionEnum(DataCollection dataCollection)
        {
            _dataCollection = dataCollection;
        }

        //*********************************************************
        // Methods
        //*********************************************************
        /// <summary>Advances the enumerator to the next record of the collection.</summary>
        /// <returns>TRUE if the enumerator was successfully advanced to the next record or FALSE if the enumerator has passed the end of the collection.</returns>
        public bool MoveNext()
        {
            // The first step rewinds with MoveFirst, so each enumeration, including one after
            // Reset, starts at the first record wherever the cursor was.
            if (_position == -1)
                _dataCollection.MoveFirst();
            else
                _dataCollection.MoveNext();

            _position++;
            // Ends by Count, not by the Move results. With Count 3, the calls give positions 0, 1,
            // 2 (true) and then 3 (false). With Count 0, the first call already returns false.
            return (_position < _dataCollection.Count);
        }

        /// <summary>Sets the enumerator to its initial position, which is before the first element in the collection.</summary>
        public void Reset()
        { _position = -1; }

        /// <summary>Gets the current record as an object which can be used to enumerate thru the DataCollection.</summary>
        object System.Collections.IEnumerator.Current
        {
            get { return Current; }
        }

        /// <summary>Gets the current record as an DataItem object</summary>
        private object Current
        {
            get
            {
                try
                {
                    // _position is not checked here. Before the first MoveNext or after the end,
                    // this returns whatever item the cursor holds.
                    return _dataCollection.CurrentItem;
                }
                catch (IndexOutOfRangeException)
                {
                    // Maps an out-of-range read to the exception IEnumerator.Current is expected
                    // to throw. Other exceptions pass through unchanged.
                    throw new InvalidOperationException();
                }
            }
        }
    }

    
}
