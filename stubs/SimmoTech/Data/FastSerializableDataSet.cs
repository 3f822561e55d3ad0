// Stand-in für SimmoTech.Utils (nicht über eine Paketquelle erhältlich): ein DataSet, das sich bei der
// .NET-Serialisierung (Remoting zwischen den AppDomains der Plug-ins, BinaryFormatter) schnell binär über
// AdoNetHelper schreibt und liest, statt als XML. Tabellen, Spalten, Zeilen und Werte bleiben erhalten.
using System;
using System.Data;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace SimmoTech.Utils.Data
{
	/// <summary>DataSet mit schneller binärer Serialisierung.</summary>
	[Serializable]
	public class FastSerializableDataSet : DataSet
	{
		/// <summary>Legt ein leeres DataSet an.</summary>
		public FastSerializableDataSet()
		{
		}

		/// <summary>Legt ein leeres DataSet mit Namen an.</summary>
		public FastSerializableDataSet(string dataSetName) : base(dataSetName)
		{
		}

		/// <summary>Deserialisierungs-Konstruktor: liest die mit GetObjectData geschriebenen Daten.</summary>
		protected FastSerializableDataSet(SerializationInfo info, StreamingContext context)
		{
			AdoNetHelper.DeserializeDataSet(this, (byte[])info.GetValue("_", typeof(byte[])));
		}

		/// <summary>Ob Dispose schon aufgerufen wurde.</summary>
		public bool IsDisposed { get; private set; }

		/// <summary>Kopiert Struktur und Daten in ein neues FastSerializableDataSet.</summary>
		public new FastSerializableDataSet Copy()
		{
			return (FastSerializableDataSet)base.Copy();
		}

		/// <summary>Kopiert die Struktur (ohne Daten) in ein neues FastSerializableDataSet.</summary>
		public new FastSerializableDataSet Clone()
		{
			return (FastSerializableDataSet)base.Clone();
		}

		/// <summary>Die geänderten Zeilen als neues FastSerializableDataSet, oder null ohne Änderungen.</summary>
		public new FastSerializableDataSet GetChanges()
		{
			return (FastSerializableDataSet)base.GetChanges();
		}

		/// <summary>Die Zeilen mit dem gegebenen Zustand als neues FastSerializableDataSet, oder null ohne solche.</summary>
		public new FastSerializableDataSet GetChanges(DataRowState rowStates)
		{
			return (FastSerializableDataSet)base.GetChanges(rowStates);
		}

		/// <summary>Merkt sich, dass das DataSet freigegeben ist (IsDisposed).</summary>
		protected override void Dispose(bool disposing)
		{
			IsDisposed = true;
			base.Dispose(disposing);
		}

		/// <summary>Schreibt das DataSet über AdoNetHelper als ein Byte-Array.</summary>
		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("_", AdoNetHelper.SerializeDataSet(this));
		}
	}
}
