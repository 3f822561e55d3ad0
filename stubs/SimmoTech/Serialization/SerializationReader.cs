// Stand-in für SimmoTech.Utils (nicht über eine Paketquelle erhältlich): schnelle binäre Serialisierung.
// Ein BinaryReader über den Bytes eines SerializationWriter; liest Wert für Wert in derselben Reihenfolge zurück,
// was der Writer geschrieben hat. Nur die Mitglieder, die das Programm aufruft.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using SimmoTech.Utils.Data;

namespace SimmoTech.Utils.Serialization
{
	/// <summary>Liest, was ein <see cref="SerializationWriter"/> geschrieben hat.</summary>
	public sealed class SerializationReader : BinaryReader
	{
		private readonly List<Type> typeTokens = new List<Type>();

		/// <summary>Liest aus den gegebenen Bytes.</summary>
		public SerializationReader(byte[] data) : base(new MemoryStream(data ?? throw new ArgumentNullException(nameof(data)), false), new UTF8Encoding(false, true))
		{
		}

		/// <summary>Wird beim Lesen gesetzt, wenn die Daten veraltet sind (z. B. ein Typ nur unter einer anderen
		/// Assembly-Version gefunden wurde) und neu geschrieben werden sollten. Lesecode darf es selbst setzen.</summary>
		public bool needs_rewrite;

		/// <summary>Sucht den Typ zu einem gespeicherten Namen ("Typname, Assemblyname").</summary>
		/// <param name="allowOtherVersion">Bei <c>true</c> gilt auch eine geladene Assembly gleichen Namens, aber
		/// anderer Version.</param>
		/// <param name="typeName">Der gespeicherte, Assembly-qualifizierte Typname.</param>
		/// <param name="type">Der gefundene Typ oder null.</param>
		/// <returns><c>true</c>, wenn der Typ nur unter einer anderen Assembly-Version gefunden wurde.</returns>
		public static bool BindSerializedTypeFromName(bool allowOtherVersion, string typeName, out Type type)
		{
			bool remapped;
			type = SerializedTypeNames.Resolve(typeName, allowOtherVersion, out remapped);
			return remapped;
		}

		#region Read

		/// <summary>Liest eine mit Write(string) geschriebene Zeichenkette (auch null).</summary>
		public override string ReadString()
		{
			return ReadOptimizedString();
		}

		/// <summary>Liest ein mit Write(byte[]) geschriebenes Byte-Array (auch null).</summary>
		public byte[] ReadByteArray()
		{
			int length = Read7BitEncodedInt();
			return length == 0 ? null : ReadBytesDirect(length - 1);
		}

		/// <summary>Liest genau <paramref name="count"/> Bytes (geschrieben mit WriteBytesDirect).</summary>
		public byte[] ReadBytesDirect(int count)
		{
			byte[] bytes = ReadBytes(count);
			if (bytes.Length != count)
				throw new EndOfStreamException();
			return bytes;
		}

		/// <summary>Liest eine mit Write(Guid) geschriebene Guid.</summary>
		public Guid ReadGuid()
		{
			return new Guid(ReadBytesDirect(16));
		}

		/// <summary>Liest einen mit Write(BitVector32) geschriebenen BitVector32.</summary>
		public BitVector32 ReadBitVector32()
		{
			return new BitVector32(ReadInt32());
		}

		/// <summary>Liest eine mit Write(List) geschriebene Liste (auch null).</summary>
		public List<T> ReadList<T>()
		{
			int count = Read7BitEncodedInt();
			if (count == 0)
				return null;
			List<T> list = new List<T>(count - 1);
			for (int i = 1; i < count; i++)
				list.Add((T)ReadObject());
			return list;
		}

		/// <summary>Liest ein mit Write(Dictionary) geschriebenes Wörterbuch (auch null).</summary>
		public Dictionary<TKey, TValue> ReadDictionary<TKey, TValue>()
		{
			int count = Read7BitEncodedInt();
			if (count == 0)
				return null;
			Dictionary<TKey, TValue> dictionary = new Dictionary<TKey, TValue>(count - 1);
			for (int i = 1; i < count; i++)
			{
				TKey key = (TKey)ReadObject();
				dictionary.Add(key, (TValue)ReadObject());
			}
			return dictionary;
		}

		#endregion

		#region ReadOptimized

		/// <summary>Liest eine mit WriteOptimized(int) geschriebene Zahl.</summary>
		public int ReadOptimizedInt32()
		{
			return Read7BitEncodedInt();
		}

		/// <summary>Liest eine mit WriteOptimized(uint) (oder WriteOptimized(int)) geschriebene Zahl.</summary>
		public uint ReadOptimizedUInt32()
		{
			return unchecked((uint)Read7BitEncodedInt());
		}

		/// <summary>Liest eine mit WriteOptimized(string) geschriebene Zeichenkette (auch null).</summary>
		public string ReadOptimizedString()
		{
			int length = Read7BitEncodedInt();
			if (length == 0)
				return null;
			return Encoding.UTF8.GetString(ReadBytesDirect(length - 1));
		}

		/// <summary>Liest einen mit WriteOptimized(BitVector32) geschriebenen BitVector32.</summary>
		public BitVector32 ReadOptimizedBitVector32()
		{
			return new BitVector32(Read7BitEncodedInt());
		}

		/// <summary>Liest einen mit WriteOptimized(DateTime) geschriebenen Zeitpunkt.</summary>
		public DateTime ReadOptimizedDateTime()
		{
			return DateTime.FromBinary(ReadInt64());
		}

		/// <summary>Liest einen mit WriteOptimized(Type) geschriebenen Typ (auch null).</summary>
		public Type ReadOptimizedType()
		{
			int token = Read7BitEncodedInt();
			if (token == 0)
				return null;
			if (token > 1)
				return typeTokens[token - 2];
			string name = ReadOptimizedString();
			Type type;
			if (BindSerializedTypeFromName(true, name, out type))
				needs_rewrite = true;
			if (type == null)
				throw new SerializationException("Typ nicht gefunden: " + name);
			typeTokens.Add(type);
			return type;
		}

		/// <summary>Liest ein mit WriteOptimized(int[]) geschriebenes Array (auch null).</summary>
		public int[] ReadOptimizedInt32Array()
		{
			int count = Read7BitEncodedInt();
			if (count == 0)
				return null;
			int[] values = new int[count - 1];
			for (int i = 0; i < values.Length; i++)
				values[i] = Read7BitEncodedInt();
			return values;
		}

		/// <summary>Liest ein mit WriteOptimized(string[]) geschriebenes Array (auch null).</summary>
		public string[] ReadOptimizedStringArray()
		{
			int count = Read7BitEncodedInt();
			if (count == 0)
				return null;
			string[] values = new string[count - 1];
			for (int i = 0; i < values.Length; i++)
				values[i] = ReadOptimizedString();
			return values;
		}

		/// <summary>Liest ein mit WriteOptimized(object[]) geschriebenes Array (auch null); das Ergebnis ist ein
		/// Array von <paramref name="elementType"/> (ein Referenztyp).</summary>
		public object[] ReadOptimizedObjectArray(Type elementType)
		{
			int count = Read7BitEncodedInt();
			if (count == 0)
				return null;
			object[] values = (object[])Array.CreateInstance(elementType ?? typeof(object), count - 1);
			for (int i = 0; i < values.Length; i++)
				values[i] = ReadObject();
			return values;
		}

		#endregion

		#region ReadObject

		/// <summary>Liest ein mit WriteTypedArray geschriebenes Array (auch null) mit seinem Elementtyp.</summary>
		public Array ReadTypedArray()
		{
			int count = Read7BitEncodedInt();
			if (count == 0)
				return null;
			Array values = Array.CreateInstance(ReadOptimizedType(), count - 1);
			for (int i = 0; i < values.Length; i++)
				values.SetValue(ReadObject(), i);
			return values;
		}

		/// <summary>Liest einen mit WriteObject geschriebenen Wert.</summary>
		public object ReadObject()
		{
			SerializedType code = (SerializedType)ReadByte();
			switch (code)
			{
				case SerializedType.Null: return null;
				case SerializedType.DBNull: return DBNull.Value;
				case SerializedType.BooleanTrue: return true;
				case SerializedType.BooleanFalse: return false;
				case SerializedType.Byte: return ReadByte();
				case SerializedType.SByte: return ReadSByte();
				case SerializedType.Int16: return ReadInt16();
				case SerializedType.UInt16: return ReadUInt16();
				case SerializedType.Int32: return ReadOptimizedInt32();
				case SerializedType.UInt32: return ReadOptimizedUInt32();
				case SerializedType.Int64: return ReadInt64();
				case SerializedType.UInt64: return ReadUInt64();
				case SerializedType.Single: return ReadSingle();
				case SerializedType.Double: return ReadDouble();
				case SerializedType.Decimal: return ReadDecimal();
				case SerializedType.Char: return (char)ReadUInt16();
				case SerializedType.String: return ReadOptimizedString();
				case SerializedType.DateTime: return ReadOptimizedDateTime();
				case SerializedType.TimeSpan: return new TimeSpan(ReadInt64());
				case SerializedType.Guid: return ReadGuid();
				case SerializedType.BitVector32: return ReadBitVector32();
				case SerializedType.ByteArray: return ReadByteArray();
				case SerializedType.CharArray: return ReadOptimizedString().ToCharArray();
				case SerializedType.Type: return ReadOptimizedType();
				case SerializedType.Enum:
				{
					Type enumType = ReadOptimizedType();
					return Enum.ToObject(enumType, ReadInt64());
				}
				case SerializedType.TypedArray: return ReadTypedArray();
				case SerializedType.OwnedData:
				{
					IOwnedDataSerializable owned = (IOwnedDataSerializable)CreateInstance(ReadOptimizedType());
					owned.DeserializeOwnedData(this, null);
					return owned;
				}
				case SerializedType.DataSet:
				{
					DataSet dataSet = (DataSet)CreateInstance(ReadOptimizedType());
					return AdoNetHelper.DeserializeDataSet(dataSet, this);
				}
				case SerializedType.DataTable:
				{
					DataTable table = (DataTable)CreateInstance(ReadOptimizedType());
					AdoNetHelper.DeserializeDataTable(table, this);
					return table;
				}
				case SerializedType.List:
				{
					IList list = (IList)CreateInstance(ReadOptimizedType());
					int count = ReadOptimizedInt32();
					for (int i = 0; i < count; i++)
						list.Add(ReadObject());
					return list;
				}
				case SerializedType.Dictionary:
					return ReadDictionaryEntries((IDictionary)CreateInstance(ReadOptimizedType()));
				case SerializedType.ArrayList:
					return new ArrayList(ReadOptimizedObjectArray(typeof(object)));
				case SerializedType.Hashtable:
					return ReadDictionaryEntries(new Hashtable());
				case SerializedType.Formatted:
				{
					BinaryFormatter formatter = new BinaryFormatter { Binder = new ResolvingBinder(this) };
					using (MemoryStream buffer = new MemoryStream(ReadByteArray(), false))
						return formatter.Deserialize(buffer);
				}
				default:
					throw new SerializationException("Unbekannte Kennung im Datenstrom: " + (int)code);
			}
		}

		private IDictionary ReadDictionaryEntries(IDictionary dictionary)
		{
			int count = ReadOptimizedInt32();
			for (int i = 0; i < count; i++)
			{
				object key = ReadObject();
				dictionary.Add(key, ReadObject());
			}
			return dictionary;
		}

		private static object CreateInstance(Type type)
		{
			try
			{
				return Activator.CreateInstance(type, true);
			}
			catch (MissingMethodException)
			{
				// Ohne parameterlosen Konstruktor: leer anlegen, die Daten liest das Objekt selbst.
				return FormatterServices.GetUninitializedObject(type);
			}
		}

		/// <summary>Löst beim BinaryFormatter die Typnamen wie ReadOptimizedType auf.</summary>
		private sealed class ResolvingBinder : SerializationBinder
		{
			private readonly SerializationReader reader;

			internal ResolvingBinder(SerializationReader reader)
			{
				this.reader = reader;
			}

			public override Type BindToType(string assemblyName, string typeName)
			{
				Type type;
				if (BindSerializedTypeFromName(true, typeName + ", " + assemblyName, out type))
					reader.needs_rewrite = true;
				return type;
			}
		}

		#endregion
	}
}
