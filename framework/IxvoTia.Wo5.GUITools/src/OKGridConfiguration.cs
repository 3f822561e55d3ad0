/*
 * Holds the saved layout of an OKGrid: an ordered list of column configurations plus the default
 * row height. Serialization writes a two-bit flag word, then the column count and each column's
 * own record in list order, then the row height only if it is not Normal; deserialization reads
 * the same sequence back. GetNestedData exposes each column to the memento machinery as a nested
 * object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Collections.Specialized;

using IxvoTia.OfficeKit.Shared;

using SimmoTech.Utils.Serialization;
using IxvoTia.OfficeKit.Memento;

namespace IxvoTia.Wo5.GUITools
{
	[Serializable]
	public class OKGridConfiguration : NoInternalDataMemento, IOwnedDataSerializableAndRecreatable, ISerializationDataNesting
	{
		/// <summary>
		/// Created empty in the constructor; the private setter keeps outside code from replacing
		/// the list.
		/// </summary>
		private List<OKGridColumnConfiguration> _ColumnConfList;
		[Category("KIT.ColumnDesign")]
		public List<OKGridColumnConfiguration> ColumnConfList { get { return _ColumnConfList; } private set { _ColumnConfList = value; } }

		OKGrid.RowHeightEnum _DefaultRowHeight=OKGrid.RowHeightEnum.Normal;
		[Category("KIT.RowDesign")]
		public OKGrid.RowHeightEnum DefaultRowHeight { get { return _DefaultRowHeight; } set { _DefaultRowHeight = value; } }
		public OKGridConfiguration() 
		{
			ColumnConfList = new List<OKGridColumnConfiguration>();
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("OKGridConfiguration\n");
			foreach (OKGridColumnConfiguration cc in ColumnConfList)
				sb.AppendFormat("\t\t{1}{0}",Environment.NewLine,cc);
			sb.AppendFormat("\tRowHeight:{1}{0}",Environment.NewLine,this.DefaultRowHeight);
			return sb.ToString();
		}
		#region Serialization
		const int HasDefaultRowHeight = 0x1;
		const int HasColumnList = 0x2;

		/// <summary>
		/// generated Control Class
		/// </summary>
		public override Type MementoOwnerType { get { return typeof(OKGrid); } }
		private BitVector32 GetSerializationContext()
		{
			BitVector32 context = new BitVector32();
			context[HasDefaultRowHeight] = (DefaultRowHeight != OKGrid.RowHeightEnum.Normal);
			// An empty list writes no count at all and reads back as an empty list.
			context[HasColumnList] = (ColumnConfList != null && ColumnConfList.Count > 0);
			return context;
		}

		public void SerializeOwnedData(SerializationWriter writer, object context)
		{
			BitVector32 serializationContext = GetSerializationContext();
			writer.WriteOptimized(serializationContext);
			if (serializationContext[HasColumnList])
			{
				// The count precedes the records because a column record has no terminator; the
				// reader loops exactly this many times.
				writer.WriteOptimized(ColumnConfList.Count);
				for (int ColIdx = 0; ColIdx < ColumnConfList.Count; ColIdx++)
					ColumnConfList[ColIdx].SerializeOwnedData(writer, null);
			}
			if (serializationContext[HasDefaultRowHeight])
				writer.WriteOptimized((Int32)DefaultRowHeight);
		}

		/// <summary>
		/// Columns are appended to the existing ColumnConfList rather than replacing it, so a
		/// freshly constructed instance ends up with exactly the stored columns. DefaultRowHeight
		/// is left unchanged when its bit is clear, which on a new instance is Normal.
		/// </summary>
		public void DeserializeOwnedData(SerializationReader reader, object context)
		{
			BitVector32 serializationContext = reader.ReadOptimizedBitVector32();
			if (serializationContext[HasColumnList])
			{
				int Count = reader.ReadOptimizedInt32();
				for (int ColIdx = 0; ColIdx < Count; ColIdx++)
				{
					OKGridColumnConfiguration Config = new OKGridColumnConfiguration();
					Config.DeserializeOwnedData(reader, null);
					ColumnConfList.Add(Config);
				}
			}
			if (serializationContext[HasDefaultRowHeight])
				DefaultRowHeight = (OKGrid.RowHeightEnum)reader.ReadOptimizedInt32();
		}
		#endregion
		#region ISerializationDataNesting Members
		public override IEnumerable<NestedDataGetter> GetNestedData()
		{
			if (ColumnConfList != null)
			{
				foreach (OKGridColumnConfiguration item in ColumnConfList)
					yield return new NestedDataGetter(() => item);
			}
		}
		#endregion
	}
}
