using System;
using System.Linq;

namespace IxvoTia.OfficeKit.DataBase.DataTableTyping
{
    /// <summary>
    /// Base class for table keys.
    /// </summary>
	[Serializable]
	public class TableKey
	{
		/// <summary>
		/// Construct a table Key from a key.
		/// Key is the key value.
		/// </summary>
		public TableKey(object Key)
		{
			_Key = Key;
		}

		object _Key;

		/// <summary>
		/// Access to the key value.
		/// </summary>
		public object Key
		{
			get
			{
				return _Key;
			}
		}

		/// <summary>
		/// Prototype for generating a new table key from a prototype type
		/// Should never be called.
		/// </summary>
		public virtual TableKey CreateTableKeyFromProtoType(object Key)
		{
			return new TableKey(Key);
		}

		/// <summary>
		/// On with Key creator for any TableKey
		/// </summary>
		public static TableKey CreateTypedTableKey(Type TableType, object Key)
		{

			// IsSubclassOf is false for AnyTable itself, so only strict subclasses pass.
			if (!(TableType.IsSubclassOf(typeof(AnyTable))))
				throw new ArgumentException("TableType needs to be derived from AnyTable!");
			// KeyType comes from the runtime type of Key, so it must be a value type. A null Key
			// throws here.
			return (TableKey)Activator.CreateInstance(typeof(TypedTableTypedKey<,>).MakeGenericType(new Type[] { TableType, Key.GetType() }), new object[] { Key });
		}

		static public Type CreateCallbackType(string p, Type type)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public override bool Equals(object obj)
		{
			if (!(obj is TableKey))
				return false;
			// Keys with equal values but different key classes or table types are never equal.
			if (!this.GetType().Equals(obj.GetType()))
				return false;
			return _Key.Equals(((TableKey)obj)._Key);
		}
		public override int GetHashCode()
		{
			// Mixes type and value so the hash agrees with Equals. A null key throws here.
			return this.GetType().GetHashCode() ^ _Key.GetHashCode();
		}
	}
}
