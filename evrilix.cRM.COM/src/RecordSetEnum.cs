using System;
using System.Collections;

namespace evrilix.cRM.COM
{
    /// <summary>
    /// Enumerator over the records of a <see cref="RecordSet"/>. It moves the record set's own
    /// cursor, as DataCollectionEnum does.
    /// </summary>
    internal class RecordSetEnum : IEnumerator
    {
        private RecordSet _recordSet;
        /// <summary>
        /// -1 marks the position before the first record; MoveNext then starts with MoveFirst.
        /// </summary>
        private long _position = -1;

        public RecordSetEnum(ref RecordSet recordSet)
        {
            _recordSet = recordSet;
        }

        public bool MoveNext()
        {
            if (_position == -1)
                _recordSet.MoveFirst();
            else
                _recordSet.MoveNext();

            _position++;
            return (_position < _recordSet.RecCount);
        }

        public void Reset()
        {
            _position = -1;
        }

        object IEnumerator.Current
        {
            get { return Current; }
        }

        private Record Current
        {
            get
            {
                try
                {
                    return _recordSet.CurrentRecord;
                }
                catch (IndexOutOfRangeException)
                {
                    throw new InvalidOperationException();
                }
            }
        }
    }
}
