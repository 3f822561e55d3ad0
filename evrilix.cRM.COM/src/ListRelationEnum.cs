/*
 * Walks a ListRelations one Relation at a time, passing positions 1 up to the count taken when the
 * enumerator was built to Item.
 */
namespace evrilix.cRM.COM
{
	using System;

	internal class ListRelationEnum : System.Collections.IEnumerator
	{
		public ListRelations _listRelations;
		private long _count;
		private int position;

		public ListRelationEnum(ref ListRelations listRelations)
		{
			_listRelations = listRelations;

			_count = _listRelations.Count;
		}

		public bool MoveNext()
		{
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

		private Relation Current
		{
			get
			{
				try
				{
					return _listRelations.Item(position);
				}
				catch (IndexOutOfRangeException)
				{
					// The IndexOutOfRangeException from Item is turned into the exception that
					// IEnumerator callers expect when Current is read at an invalid position.
					throw new System.InvalidOperationException();
				}
			}
		}
	}
}
