using System;
using System.Collections.Generic;
using evrilix.cRM.COM;
using System.Collections;

namespace evrilix.cRM.COM
{
    internal class ToDoEnum : System.Collections.IEnumerator
    {
        private ToDos _toDos;

        private long _count;
        private int position = 0;

        public ToDoEnum(ref ToDos toDos)
        {
            _toDos = toDos;
            _count = _toDos.Count;

        }
        public bool MoveNext()
        {
            position++;
            return (position <= _count);
        }
        
        public void Reset()
        {
            // Resetting to 0 places the enumerator before the first item, because MoveNext
            // increments before it compares.
            position = 0;
        }

        object IEnumerator.Current
        {
            get { return Current; }
        }

        private ToDo Current
        {
            get
            {
                try
                {
                    // Item is read at the current 1-based position, and an
                    // IndexOutOfRangeException from it becomes InvalidOperationException.
                    return _toDos.Item(position);
                }
                catch (IndexOutOfRangeException)
                {
                    throw new System.InvalidOperationException();
                }
            }
        }
    } //class
} //namespace
