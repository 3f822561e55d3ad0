using System;
using System.Linq;

namespace IxvoTia.OfficeKit.DataBase.DataTableTyping
{
    /// <summary>
    /// Base class for typed table keys, ie. TableKeys associated to a specific TableType.
    /// </summary>
	[Serializable]
	public class TypedTableKey<TableType> : TableKey
		where TableType : AnyTable
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public TypedTableKey(object Key)
			: base(Key)
		{
		}
		/// <summary>
		/// Constructs a TypedTableKey from the provided Key.
		/// </summary>
		public virtual TypedTableKey<TableType> CreateTypedTableKeyFromProtoType(object Key)
		{
			return new TypedTableKey<TableType>(Key);
		}

        /// <summary>
        /// Implements the base in a virtual method (see above).
        /// </summary>
		public override TableKey CreateTableKeyFromProtoType(object Key)
		{
			return CreateTypedTableKeyFromProtoType(Key);
		}
	}

    /// <summary>
    /// Typed and typed-key TableKey
    /// Carries the table key type as well as the key type.
    /// </summary>
	[Serializable]
	public sealed class TypedTableTypedKey<TableType, KeyType> : TypedTableKey<TableType>
		where TableType : AnyTable
		where KeyType : struct
	{
        /// <summary>
        /// Constructor.
        /// </summary>
		public TypedTableTypedKey(KeyType Key)
			: base(Key)
		{

		}

        /// <summary>
        /// Access to the keys, typed
        /// </summary>
		public KeyType TypedKey
		{
			get
			{
				// The constructor only accepts a KeyType, so this unboxing cast matches the stored
				// value.
				return (KeyType)Key;
			}
		}

		/// <summary>
		/// Another factory that requires typed up stream classes.
		/// </summary>
		public TypedTableTypedKey<TableType, KeyType> CreateTypedTableTypedKeyFromProtoType(KeyType Key)
		{
			return new TypedTableTypedKey<TableType, KeyType>(Key);
		}
        /// <see cref="TableKey.CreateTableKeyFromProtoType(object)"/>
		public override TableKey CreateTableKeyFromProtoType(object Key)
		{
			// The result is unused; the call only makes a null Key throw NullReferenceException
			// before the base factory runs.
			Key.GetType();
			return base.CreateTableKeyFromProtoType(Key);
		}
        /// <see cref="TypedTableKey{TableType}.CreateTypedTableKeyFromProtoType(object)"/>
		public override TypedTableKey<TableType> CreateTypedTableKeyFromProtoType(object Key)
		{
			// Same null check as above; a null Key throws before a key is created.
			Key.GetType();
			return CreateTypedTableTypedKeyFromProtoType((KeyType)Key);
		}
        /// <see cref="TypedTableKey{TableType}.ToString()"/>
		public override string ToString()
		{
			// For an Int32 key 42 on table type T this gives "TypedTableTypedKey(T,(Int32)42)".
			return String.Format("TypedTableTypedKey({0},({1}){2})", typeof(TableType).Name, typeof(KeyType).Name,Key);
		}
	}
}
