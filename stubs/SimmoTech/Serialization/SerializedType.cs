// Stand-in für SimmoTech.Utils: die Kennungen, mit denen SerializationWriter.WriteObject jedem Wert seine Art
// voranstellt, und das Auflösen gespeicherter Typnamen (auch für Plug-in-Assemblies, die per LoadFrom geladen sind).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace SimmoTech.Utils.Serialization
{
	/// <summary>Die Art eines mit WriteObject geschriebenen Werts (ein Byte vor den Daten).</summary>
	internal enum SerializedType : byte
	{
		Null = 0,
		DBNull,
		BooleanTrue,
		BooleanFalse,
		Byte,
		SByte,
		Int16,
		UInt16,
		Int32,
		UInt32,
		Int64,
		UInt64,
		Single,
		Double,
		Decimal,
		Char,
		String,
		DateTime,
		TimeSpan,
		Guid,
		ByteArray,
		CharArray,
		Type,
		Enum,
		BitVector32,
		TypedArray,
		OwnedData,
		DataSet,
		DataTable,
		List,
		Dictionary,
		ArrayList,
		Hashtable,
		Formatted
	}

	/// <summary>Findet Typen zu gespeicherten Namen.</summary>
	internal static class SerializedTypeNames
	{
		private static readonly Dictionary<string, KeyValuePair<Type, bool>> Cache = new Dictionary<string, KeyValuePair<Type, bool>>();

		/// <summary>Der Name, unter dem ein Typ geschrieben wird: Typen aus mscorlib ohne Assembly-Angabe.</summary>
		internal static string GetName(Type type)
		{
			return type.Assembly == typeof(object).Assembly ? type.FullName : type.AssemblyQualifiedName;
		}

		/// <summary>Sucht den Typ zum Namen. <paramref name="remapped"/> sagt, ob er nur unter einer anderen
		/// Assembly-Version (bzw. ohne die angegebene Assembly) gefunden wurde.</summary>
		internal static Type Resolve(string name, bool allowOtherVersion, out bool remapped)
		{
			string key = (allowOtherVersion ? "1" : "0") + name;
			lock (Cache)
			{
				KeyValuePair<Type, bool> known;
				if (Cache.TryGetValue(key, out known))
				{
					remapped = known.Value;
					return known.Key;
				}
			}
			bool otherVersion = false;
			Type type = Type.GetType(name,
				assemblyName => FindAssembly(assemblyName, allowOtherVersion, ref otherVersion),
				(assembly, typeName, ignoreCase) => FindType(assembly, typeName, ignoreCase, allowOtherVersion, ref otherVersion),
				false);
			remapped = type != null && otherVersion;
			if (type != null)
				lock (Cache)
					Cache[key] = new KeyValuePair<Type, bool>(type, remapped);
			return type;
		}

		private static Assembly FindAssembly(AssemblyName name, bool allowOtherVersion, ref bool otherVersion)
		{
			Assembly[] loaded = AppDomain.CurrentDomain.GetAssemblies();
			foreach (Assembly assembly in loaded)
				if (string.Equals(assembly.FullName, name.FullName, StringComparison.OrdinalIgnoreCase))
					return assembly;
			try
			{
				Assembly assembly = Assembly.Load(name);
				if (name.Version != null && assembly.GetName().Version != name.Version)
				{
					if (!allowOtherVersion)
						return null;
					otherVersion = true;
				}
				return assembly;
			}
			catch (Exception)
			{
			}
			if (!allowOtherVersion)
				return null;
			foreach (Assembly assembly in loaded)
				if (string.Equals(assembly.GetName().Name, name.Name, StringComparison.OrdinalIgnoreCase))
				{
					otherVersion = true;
					return assembly;
				}
			return null;
		}

		private static Type FindType(Assembly assembly, string typeName, bool ignoreCase, bool allowOtherVersion, ref bool otherVersion)
		{
			if (assembly != null)
				return assembly.GetType(typeName, false, ignoreCase);
			Type type = Type.GetType(typeName, false, ignoreCase);
			if (type != null || !allowOtherVersion)
				return type;
			// Ohne Assembly-Angabe: in allen geladenen Assemblies suchen.
			foreach (Assembly loaded in AppDomain.CurrentDomain.GetAssemblies())
			{
				type = loaded.GetType(typeName, false, ignoreCase);
				if (type != null)
				{
					otherVersion = true;
					return type;
				}
			}
			return null;
		}
	}
}
