/*
 * Three enumerators give COM-style collections non-generic IEnumerator support, each stepping a
 * counter from 1 up to the collection's Count and reading the element with Item(position). Count
 * is read once when the enumerator is built. Each class holds its collection, and any
 * IndexOutOfRangeException from Item is turned into InvalidOperationException.
 */
using System;
using System.Collections.Generic;

namespace evrilix.cRM.COM
{
    internal class CompanyInfoUserDefinedItemEnum : System.Collections.IEnumerator
    {
        private ListCompanyInfoUserDefined _listCompanyInfoUserDefinedItems;
        /// <summary>
        /// Count is captured once here, so items added or removed later do not change how many
        /// steps MoveNext allows.
        /// </summary>
        private long _count;
        /// <summary>
        /// Zero means before the first element, and Reset returns here; Current passes position
        /// straight to Item, so valid reads use 1 through _count.
        /// </summary>
        int position = 0;

        public CompanyInfoUserDefinedItemEnum(ref ListCompanyInfoUserDefined listCompanyInfoUserDefinedItems)
        {
            _listCompanyInfoUserDefinedItems = listCompanyInfoUserDefinedItems;
            _count = _listCompanyInfoUserDefinedItems.Count;
        }
        /// <summary>
        /// Incrementing before the check makes the first read Item(1); with _count 3, calls return
        /// true at positions 1, 2 and 3, then false at 4.
        /// </summary>
        public bool MoveNext()
        {
            position++;
            return (position <= _count);
        }

        public void Reset()
        { position = 0; }

        object System.Collections.IEnumerator.Current
        {
            get
            {
                return Current;
            }
        }

        /// <summary>
        /// Only an IndexOutOfRangeException is converted to InvalidOperationException; any other
        /// exception from Item passes through unchanged.
        /// </summary>
        private CompanyInfoUserDefinedItem Current
        {
            get
            {
                try
                {
                    return _listCompanyInfoUserDefinedItems.Item(position);
                }
                catch (IndexOutOfRangeException)
                {
                    throw new InvalidOperationException();
                }
            }
        }
    }

    /// <summary>
    /// Same counting and exception scheme as the enumerator above, applied to Users.
    /// </summary>
    internal class UserEnum : System.Collections.IEnumerator
    {
        private Users _users;
        private long _count;
        int position = 0;

        public UserEnum(ref Users users)
        { 
            _users = users;
            _count = _users.Count;
        }
        public bool MoveNext()
        {
            position++;
            return (position <= _count);
        }

        public void Reset()
        { position = 0; }

        object System.Collections.IEnumerator.Current
        {
            get
            {
                return Current;
            }
        }

        private User Current
        {
            get
            {
                try
                {
                    return _users.Item(position);
                }
                catch (IndexOutOfRangeException)
                {
                    throw new InvalidOperationException();
                }
            }
        }
    }

    /// <summary>
    /// Same counting and exception scheme, applied to CallList and returning CallItem elements.
    /// </summary>
    internal class CallListEnum : System.Collections.IEnumerator
    {
        private CallList _callList;
        private long _count;
        int position = 0;

        public CallListEnum(ref CallList callList)
        {
            _callList = callList;
            _count = _callList.Count;
        }
        public bool MoveNext()
        {
            position++;
            return (position <= _count);
        }

        public void Reset()
        { position = 0; }

        object System.Collections.IEnumerator.Current
        {
            get
            {
                return Current;
            }
        }

        private CallItem Current
        {
            get
            {
                try
                {
                    return _callList.Item(position);
                }
                catch (IndexOutOfRangeException)
                {
                    throw new InvalidOperationException();
                }
            }
        }
    }
}
