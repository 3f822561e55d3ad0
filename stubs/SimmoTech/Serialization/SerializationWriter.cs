// Stand-in für SimmoTech.Utils (nicht über eine Paketquelle erhältlich): schnelle binäre Serialisierung.
// Ein BinaryWriter über einem MemoryStream; ToArray() liefert die Bytes, die SerializationReader Wert für Wert in
// derselben Reihenfolge zurückliest. Das Programm speichert so Plug-in-Cache, Mementos und Einstellungen.
// Nur die Mitglieder, die das Programm aufruft; das Format ist eigenes, nicht das der Originalbibliothek.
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
	/// <summary>Schreibt Werte kompakt in einen Puffer. Gegenstück: <see cref="SerializationReader"/>.</summary>
	public sealed class SerializationWriter : BinaryWriter
	{
		private readonly Dictionary<Type, int> typeTokens = new Dictionary<Type, int>();

		/// <summary>Legt einen Writer über einem neuen MemoryStream an.</summary>
		public SerializationWriter() : base(new MemoryStream(), new UTF8Encoding(false, true))
		{
		}

		/// <summary>Surrogat-Auswahl für Objekte, die WriteObject über den BinaryFormatter schreibt
		/// (z. B. RemotingSurrogateSelector, damit MarshalByRef-Objekte als Verweis reisen).</summary>
		public ISurrogateSelector SurrogateSelector { get; set; }

		/// <summary>Alle bisher geschriebenen Bytes.</summary>
		public byte[] ToArray()
		{
			Flush();
			return ((MemoryStream)BaseStream).ToArray();
		}

		#region Write

		/// <summary>Schreibt eine Zeichenkette (auch null); gelesen mit ReadString bzw. ReadOptimizedString.</summary>
		public override void Write(string value)
		{
			WriteOptimized(value);
		}

		/// <summary>Schreibt ein Byte-Array mit Länge (auch null); gelesen mit ReadByteArray.</summary>
		public override void Write(byte[] value)
		{
			if (value == null)
			{
				Write7BitEncodedInt(0);
				return;
			}
			Write7BitEncodedInt(value.Length + 1);
			base.Write(value);
		}

		/// <summary>Schreibt eine Guid (16 Bytes); gelesen mit ReadGuid.</summary>
		public void Write(Guid value)
		{
			base.Write(value.ToByteArray());
		}

		/// <summary>Schreibt einen BitVector32 (4 Bytes); gelesen mit ReadBitVector32.</summary>
		public void Write(BitVector32 value)
		{
			Write(value.Data);
		}

		/// <summary>Schreibt eine Liste (auch null), jedes Element mit WriteObject; gelesen mit ReadList.</summary>
		public void Write<T>(List<T> value)
		{
			if (value == null)
			{
				Write7BitEncodedInt(0);
				return;
			}
			Write7BitEncodedInt(value.Count + 1);
			foreach (T item in value)
				WriteObject(item);
		}

		/// <summary>Schreibt ein Wörterbuch (auch null), Schlüssel und Werte mit WriteObject; gelesen mit ReadDictionary.</summary>
		public void Write<TKey, TValue>(Dictionary<TKey, TValue> value)
		{
			if (value == null)
			{
				Write7BitEncodedInt(0);
				return;
			}
			Write7BitEncodedInt(value.Count + 1);
			foreach (KeyValuePair<TKey, TValue> pair in value)
			{
				WriteObject(pair.Key);
				WriteObject(pair.Value);
			}
		}

		/// <summary>Schreibt die Bytes ohne Länge; der Leser braucht die Länge (ReadBytesDirect(count)).</summary>
		public void WriteBytesDirect(byte[] value)
		{
			if (value != null)
				base.Write(value);
		}

		#endregion

		#region WriteOptimized

		/// <summary>Schreibt eine Zahl mit 1 bis 5 Bytes (kleine nicht negative Werte kurz).</summary>
		public void WriteOptimized(int value)
		{
			Write7BitEncodedInt(value);
		}

		/// <summary>Schreibt eine Zahl mit 1 bis 5 Bytes; gleiches Format wie WriteOptimized(int).</summary>
		public void WriteOptimized(uint value)
		{
			Write7BitEncodedInt(unchecked((int)value));
		}

		/// <summary>Schreibt eine Zeichenkette (auch null) als UTF-8 mit Länge.</summary>
		public void WriteOptimized(string value)
		{
			if (value == null)
			{
				Write7BitEncodedInt(0);
				return;
			}
			byte[] bytes = Encoding.UTF8.GetBytes(value);
			Write7BitEncodedInt(bytes.Length + 1);
			base.Write(bytes);
		}

		/// <summary>Schreibt die Bits eines BitVector32 kompakt.</summary>
		public void WriteOptimized(BitVector32 value)
		{
			WriteOptimized(value.Data);
		}

		/// <summary>Schreibt einen Zeitpunkt samt DateTimeKind.</summary>
		public void WriteOptimized(DateTime value)
		{
			Write(value.ToBinary());
		}

		/// <summary>Schreibt einen Typ (auch null); ein Typ, der schon einmal geschrieben wurde, kostet nur eine Nummer.</summary>
		public void WriteOptimized(Type value)
		{
			if (value == null)
			{
				Write7BitEncodedInt(0);
				return;
			}
			int token;
			if (typeTokens.TryGetValue(value, out token))
			{
				Write7BitEncodedInt(token + 2);
				return;
			}
			typeTokens.Add(value, typeTokens.Count);
			Write7BitEncodedInt(1);
			WriteOptimized(SerializedTypeNames.GetName(value));
		}

		/// <summary>Schreibt ein int-Array (auch null).</summary>
		public void WriteOptimized(int[] value)
		{
			if (value == null)
			{
				Write7BitEncodedInt(0);
				return;
			}
			Write7BitEncodedInt(value.Length + 1);
			foreach (int item in value)
				WriteOptimized(item);
		}

		/// <summary>Schreibt ein string-Array (auch null, auch mit null-Elementen).</summary>
		public void WriteOptimized(string[] value)
		{
			if (value == null)
			{
				Write7BitEncodedInt(0);
				return;
			}
			Write7BitEncodedInt(value.Length + 1);
			foreach (string item in value)
				WriteOptimized(item);
		}

		/// <summary>Schreibt ein Objekt-Array (auch null) ohne seinen Elementtyp; jedes Element mit WriteObject.
		/// Gelesen mit ReadOptimizedObjectArray(Elementtyp).</summary>
		public void WriteOptimized(object[] value)
		{
			if (value == null)
			{
				Write7BitEncodedInt(0);
				return;
			}
			Write7BitEncodedInt(value.Length + 1);
			foreach (object item in value)
				WriteObject(item);
		}

		#endregion

		#region WriteObject

		/// <summary>Schreibt ein eindimensionales Array samt Elementtyp (auch null); gelesen mit ReadTypedArray,
		/// das ein Array desselben Typs liefert.</summary>
		public void WriteTypedArray(Array value)
		{
			if (value == null)
			{
				Write7BitEncodedInt(0);
				return;
			}
			if (value.Rank != 1)
				throw new ArgumentException("Nur eindimensionale Arrays.", nameof(value));
			Write7BitEncodedInt(value.Length + 1);
			WriteOptimized(value.GetType().GetElementType());
			foreach (object item in value)
				WriteObject(item);
		}

		/// <summary>Schreibt einen beliebigen Wert samt seiner Art, so dass ReadObject einen Wert desselben Typs
		/// liefert. Objekte mit IOwnedDataSerializableAndRecreatable schreiben ihre Daten selbst, DataSets und
		/// DataTables gehen über AdoNetHelper, was sonst nicht bekannt ist, über den BinaryFormatter.</summary>
		public void WriteObject(object value)
		{
			if (value == null || value is IFastSerializeAsNull)
			{
				WriteCode(SerializedType.Null);
				return;
			}
			if (value is DBNull)
			{
				WriteCode(SerializedType.DBNull);
				return;
			}
			Type type = value.GetType();
			if (type.IsEnum)
			{
				WriteCode(SerializedType.Enum);
				WriteOptimized(type);
				Write(Type.GetTypeCode(type) == TypeCode.UInt64 ? unchecked((long)Convert.ToUInt64(value)) : Convert.ToInt64(value));
				return;
			}
			switch (Type.GetTypeCode(type))
			{
				case TypeCode.Boolean:
					WriteCode((bool)value ? SerializedType.BooleanTrue : SerializedType.BooleanFalse);
					return;
				case TypeCode.Byte:
					WriteCode(SerializedType.Byte);
					Write((byte)value);
					return;
				case TypeCode.SByte:
					WriteCode(SerializedType.SByte);
					Write((sbyte)value);
					return;
				case TypeCode.Int16:
					WriteCode(SerializedType.Int16);
					Write((short)value);
					return;
				case TypeCode.UInt16:
					WriteCode(SerializedType.UInt16);
					Write((ushort)value);
					return;
				case TypeCode.Int32:
					WriteCode(SerializedType.Int32);
					WriteOptimized((int)value);
					return;
				case TypeCode.UInt32:
					WriteCode(SerializedType.UInt32);
					WriteOptimized((uint)value);
					return;
				case TypeCode.Int64:
					WriteCode(SerializedType.Int64);
					Write((long)value);
					return;
				case TypeCode.UInt64:
					WriteCode(SerializedType.UInt64);
					Write((ulong)value);
					return;
				case TypeCode.Single:
					WriteCode(SerializedType.Single);
					Write((float)value);
					return;
				case TypeCode.Double:
					WriteCode(SerializedType.Double);
					Write((double)value);
					return;
				case TypeCode.Decimal:
					WriteCode(SerializedType.Decimal);
					Write((decimal)value);
					return;
				case TypeCode.Char:
					WriteCode(SerializedType.Char);
					Write((ushort)(char)value);
					return;
				case TypeCode.String:
					WriteCode(SerializedType.String);
					WriteOptimized((string)value);
					return;
				case TypeCode.DateTime:
					WriteCode(SerializedType.DateTime);
					WriteOptimized((DateTime)value);
					return;
			}
			if (value is TimeSpan)
			{
				WriteCode(SerializedType.TimeSpan);
				Write(((TimeSpan)value).Ticks);
			}
			else if (value is Guid)
			{
				WriteCode(SerializedType.Guid);
				Write((Guid)value);
			}
			else if (value is BitVector32)
			{
				WriteCode(SerializedType.BitVector32);
				Write((BitVector32)value);
			}
			else if (value is byte[])
			{
				WriteCode(SerializedType.ByteArray);
				Write((byte[])value);
			}
			else if (value is char[])
			{
				WriteCode(SerializedType.CharArray);
				WriteOptimized(new string((char[])value));
			}
			else if (value is Type)
			{
				WriteCode(SerializedType.Type);
				WriteOptimized((Type)value);
			}
			else if (value is IOwnedDataSerializableAndRecreatable)
			{
				WriteCode(SerializedType.OwnedData);
				WriteOptimized(type);
				((IOwnedDataSerializableAndRecreatable)value).SerializeOwnedData(this, null);
			}
			else if (value is DataSet)
			{
				WriteCode(SerializedType.DataSet);
				WriteOptimized(type);
				AdoNetHelper.SerializeDataSet((DataSet)value, this);
			}
			else if (value is DataTable)
			{
				WriteCode(SerializedType.DataTable);
				WriteOptimized(type);
				AdoNetHelper.SerializeDataTable((DataTable)value, this);
			}
			else if (value is Array && ((Array)value).Rank == 1)
			{
				WriteCode(SerializedType.TypedArray);
				WriteTypedArray((Array)value);
			}
			else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				WriteCode(SerializedType.List);
				WriteOptimized(type);
				IList list = (IList)value;
				WriteOptimized(list.Count);
				foreach (object item in list)
					WriteObject(item);
			}
			else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>) && HasDefaultComparer(value, type))
			{
				WriteCode(SerializedType.Dictionary);
				WriteOptimized(type);
				WriteDictionaryEntries((IDictionary)value);
			}
			else if (type == typeof(ArrayList))
			{
				WriteCode(SerializedType.ArrayList);
				WriteOptimized(((ArrayList)value).ToArray());
			}
			else if (type == typeof(Hashtable) && !HasCustomComparer((Hashtable)value))
			{
				WriteCode(SerializedType.Hashtable);
				WriteDictionaryEntries((IDictionary)value);
			}
			else
			{
				WriteCode(SerializedType.Formatted);
				// Ein nicht serialisierbares MarshalByRef-Objekt (z. B. eine Suchsitzung in den Sucheinstellungen) reist als Verweis.
				ISurrogateSelector selector = SurrogateSelector ?? (value is MarshalByRefObject && !type.IsSerializable ? new System.Runtime.Remoting.Messaging.RemotingSurrogateSelector() : null);
				BinaryFormatter formatter = new BinaryFormatter(selector, new StreamingContext(StreamingContextStates.All));
				using (MemoryStream buffer = new MemoryStream())
				{
					formatter.Serialize(buffer, value);
					Write(buffer.ToArray());
				}
			}
		}

		private void WriteDictionaryEntries(IDictionary dictionary)
		{
			WriteOptimized(dictionary.Count);
			foreach (DictionaryEntry entry in dictionary)
			{
				WriteObject(entry.Key);
				WriteObject(entry.Value);
			}
		}

		private static bool HasDefaultComparer(object dictionary, Type type)
		{
			object comparer = type.GetProperty("Comparer").GetValue(dictionary, null);
			object defaultComparer = typeof(EqualityComparer<>).MakeGenericType(type.GetGenericArguments()[0]).GetProperty("Default").GetValue(null, null);
			return Equals(comparer, defaultComparer);
		}

		private static bool HasCustomComparer(Hashtable table)
		{
			// Hashtable zeigt seinen Vergleicher nur geschützt; ohne eigenen ist er null.
			System.Reflection.PropertyInfo property = typeof(Hashtable).GetProperty("EqualityComparer", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
			return property == null || property.GetValue(table, null) != null;
		}

		private void WriteCode(SerializedType code)
		{
			Write((byte)code);
		}

		#endregion
	}
}
