/*
 * Carries a dataset, an extras dictionary, a path and a test flag through the custom serializer. A
 * BitVector32 header goes first and records which parts are present. The present parts then follow
 * in a fixed order. Deserialization reads the header first and then the same parts in the same
 * order, so both methods must be changed together.
 */
using IxvoTia.OfficeKit.Memento;
using SimmoTech.Utils.Data;
using SimmoTech.Utils.Serialization;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace OF.Zugferd
{
	[Serializable]
	class ZF_Session_Init : IOwnedDataSerializableAndRecreatable, ISerializationDataNesting
	{
		/// <summary>
		/// These constants are bit masks for the BitVector32 indexer, so each must stay a distinct
		/// power of two.
		/// </summary>
		const int HasDataSet = 1;
		const int HasXtras = 2;
		const int HasTest = 4;
		const int HasPath = 8;

		public ZF_Session_Init() { }
		public ZF_Session_Init(FastSerializableDataSet ds, Dictionary<string, object> xtras, string path, bool isTest)
		{
			this.ds = ds;
			this.xtras = xtras;
			this.path = path;
			this.isTest = isTest;
		}
		public FastSerializableDataSet ds { get; set; }
		public Dictionary<string, object> xtras { get; set; }
		public string path { get; set; }
		public bool isTest { get; set; }

		private BitVector32 GetSerializationFlags()
		{
			BitVector32 flags = new BitVector32();
			flags[HasDataSet] = (ds != null);
			flags[HasXtras] = (xtras != null);
			flags[HasTest] = isTest;
			// A path that is blank or only whitespace is not written, so after a round trip the
			// path stays unset.
			flags[HasPath] = !string.IsNullOrWhiteSpace(path);
			return flags;
		}

		public void DeserializeOwnedData(SerializationReader reader, object context)
		{
			// The reads must mirror SerializeOwnedData: dataset, then xtras, then path. isTest
			// travels only in the flag bits.
			BitVector32 flags = reader.ReadOptimizedBitVector32();
			if (flags[HasDataSet])
				this.ds = (FastSerializableDataSet)AdoNetHelper.DeserializeDataSet(new FastSerializableDataSet(), reader);
			if (flags[HasXtras])
				xtras = reader.ReadDictionary<string, object>();
			if (flags[HasPath])
				path = reader.ReadOptimizedString();
			isTest = flags[HasTest];
		}

		public void SerializeOwnedData(SerializationWriter writer, object context)
		{
			BitVector32 flags = GetSerializationFlags();
			writer.WriteOptimized(flags);
			if (flags[HasDataSet])
				AdoNetHelper.SerializeDataSet(ds, writer);
			if (flags[HasXtras])
				writer.Write(xtras);
			if (flags[HasPath])
				writer.WriteOptimized(path);
		}

		/// <summary>
		/// Yields nothing, so this type reports no internal or nested data to the memento layer.
		/// </summary>
		public IEnumerable<Memento.Accessor> GetInternalData()
		{
			yield break;
		}

		public IEnumerable<NestedDataGetter> GetNestedData()
		{
			yield break;
		}
	}
}
