/*
 * Walks a ListAddressInfos one AddressInfo at a time, passing positions 1 through a count read
 * once at construction to Item.
 */
namespace evrilix.cRM.COM
{
	using System;

	internal class ListAddressInfosEnum : System.Collections.IEnumerator
	{
		public ListAddressInfos _listAddressInfos;
		private long _count;
		private int position;

		public ListAddressInfosEnum(ListAddressInfos listAddressInfos)
		{
			_listAddressInfos = listAddressInfos;

			_count = _listAddressInfos.Count;
		}

		public bool MoveNext()
		{
			// Position starts at zero, so the first call moves to 1; with a count of 3, the fourth
			// call returns false.
			position += 1;
			return position <= _count;
		}

		public void Reset()
		{
			position = 0;
		}

		object System.Collections.IEnumerator.Current
		{
			get { return Current; }
		}

		private AddressInfo Current
		{
			get
			{
				try
				{
					return _listAddressInfos.Item(position);
				}
				catch (System.IndexOutOfRangeException)
				{
					throw new System.InvalidOperationException();
				}
			}
		}
	}
}
