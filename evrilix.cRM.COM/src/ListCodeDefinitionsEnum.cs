/*
 * Walks a ListCodeDefinitions collection by position through its Item accessor, using a count read
 * once at construction, so later changes to the collection do not move the bounds.
 */
using System;
using System.Collections.Generic;
using evrilix.cRM.COM;
using System.Collections;

namespace evrilix.cRM.COM
{
    internal class ListCodeDefinitionsEnum : System.Collections.IEnumerator
    {
        private ListCodeDefinitions _listCodeDefinitions;

        private long _count;
        private int position = 0;

        public ListCodeDefinitionsEnum(ref ListCodeDefinitions listCodeDefinitions)
        {
            _listCodeDefinitions = listCodeDefinitions;
            _count = _listCodeDefinitions.Count;

        }
        /// <summary>
        /// The position is advanced before the bound check, so positions run from 1 to the count:
        /// with a count of 3, the calls return true at 1, 2 and 3, and false at 4.
        /// </summary>
        public bool MoveNext()
        {
            position++;
            return (position <= _count);
        }
        
        public void Reset()
        {
            position = 0;
        }

        object IEnumerator.Current
        {
            get { return Current; }
        }

        private object Current
        {
            get
            {
                try
                {
                    // An IndexOutOfRangeException from Item is rethrown as
                    // InvalidOperationException, the exception IEnumerator callers expect for an
                    // invalid position.
                    return _listCodeDefinitions.Item(position);
                }
                catch (IndexOutOfRangeException)
                {
                    throw new System.InvalidOperationException();
                }
            }
        }
    } //class
} //namespace
