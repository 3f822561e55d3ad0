/*
 * Provides two non-generic enumerators, one over the items of a ListViews and one over a
 * ListViewConfigs, each reading items by index. The constructor records the collection's Count
 * once. MoveNext advances a position that starts at 0, so enumeration requests Item(1) through
 * Item(Count). Current turns an IndexOutOfRangeException from Item into an
 * InvalidOperationException.
 */
#pragma warning disable 1591
#pragma warning disable 1573



namespace evrilix.cRM.COM
{
    public partial class cRMApplication : System.IDisposable
    {
    }

    internal class ListViewsEnum : System.Collections.IEnumerator
    {
        private ListViews _listViews;
        /// <summary>
        /// Read only in the constructor, so later changes to the collection's size do not change
        /// where MoveNext stops.
        /// </summary>
        private long _count;
        private int position;
        public ListViewsEnum(ref ListViews listViews)
        {
            _listViews = listViews;
            _count = _listViews.Count;
        }
        public bool MoveNext()
        {
            // With a Count of 3, successive calls move position to 1, 2, 3 and 4, returning true,
            // true, true, then false.
            position++;
            return (position <= _count);
        }

        public void Reset()
        {
            position = 0;
        }

        object System.Collections.IEnumerator.Current
        {
            get
            {
                return Current;
            }
        }

        private View Current
        {
            get
            {
                try
                {
                    // Before the first MoveNext, position is 0, so this calls Item(0).
                    return _listViews.Item(position);
                }
                catch (System.IndexOutOfRangeException)
                {
                    throw new System.InvalidOperationException();
                }
            }
        }
    }

    internal class ListViewConfigsEnum : System.Collections.IEnumerator
    {
        private ListViewConfigs _listViewConfigs;
        private long _count;
        private int position;
        public ListViewConfigsEnum(ref ListViewConfigs listViewConfigs)
        {
            _listViewConfigs = listViewConfigs;
            // Same one-time snapshot of Count as in ListViewsEnum.
            _count = _listViewConfigs.Count;
        }
        public bool MoveNext()
        {
            position++;
            return (position <= _count);
        }

        public void Reset()
        {
            position = 0;
        }

        object System.Collections.IEnumerator.Current
        {
            get
            {
                return Current;
            }
        }

        private ViewConfig Current
        {
            get
            {
                try
                {
                    return _listViewConfigs.Item(position);
                }
                catch (System.IndexOutOfRangeException)
                {
                    throw new System.InvalidOperationException();
                }
            }
        }
    }
} // namespace
