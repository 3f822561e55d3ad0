/*
 * Describes one grid column's layout and behavior (data property, names, width, order, sort,
 * colors, font, alignment) and stores it in a compact binary form through SerializationWriter and
 * SerializationReader. GetSerializationContext packs the three boolean settings and one presence
 * bit per optional value into a BitVector32. SerializeOwnedData writes that vector first, then
 * only the values whose bits are set, in a fixed order. DeserializeOwnedData reads the vector back
 * and consumes values in exactly that order, filling skipped values with defaults or rebuilding
 * them from other fields. OKGridConfiguration stores its list of columns this way.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Specialized;

using IxvoTia.OfficeKit.Memento;
using IxvoTia.OfficeKit.Shared;

using SimmoTech.Utils.Serialization;

namespace IxvoTia.Wo5.GUITools
{
	[Serializable]
	public class OKGridColumnConfiguration : IOwnedDataSerializableAndRecreatable, ISerializationDataNesting
	{
		/// <summary>
		/// Name, DataPropertyName and HeaderText often hold the same text; serialization writes a
		/// repeated value only once, see NameIsDataProperty and NameIsHeaderText.
		/// </summary>
		string _DataPropertyName=string.Empty;
		[Category("KIT.Advanced")]
		[Description("Do not change this!")]
		public string DataPropertyName { get { return _DataPropertyName; } set { _DataPropertyName = value; } }

		string _Name=string.Empty;
		[Category("KIT.Advanced")]
		[Description("Do not change this!")]
		public string Name { get { return _Name; } set { _Name = value; } }

		string _HeaderText = string.Empty;
		[Category("KIT.ColumnDesign")]
		public string HeaderText { get { return _HeaderText; } set { _HeaderText = value; } }

		bool _ReadOnly;
		[Category("KIT.ColumnBehavior")]
		public bool ReadOnly { get { return _ReadOnly; } set { _ReadOnly = value; } }

		/// <summary>
		/// -1 means no display index; only values of 0 or more are written to the stream.
		/// </summary>
		int _DisplayIndex=-1;
		[Category("KIT.ColumnDesign")]
		public int DisplayIndex { get { return _DisplayIndex; } set { _DisplayIndex = value; } }

		int _Width;
		[Category("KIT.ColumnDesign")]
		public int Width { get { return _Width; } set { _Width = value; } }

		DataGridViewAutoSizeColumnMode _AutoSizeColumnMode;
		[Category("KIT.ColumnDesign")]
		public DataGridViewAutoSizeColumnMode AutoSizeColumnMode { get { return _AutoSizeColumnMode; } set { _AutoSizeColumnMode = value; } }
		
		DataGridViewContentAlignment _Alignment;
		[Category("KIT.ColumnDesign")]
		public DataGridViewContentAlignment Alignment { get { return _Alignment; } set { _Alignment = value; } }
		
		/// <summary>
		/// 100 is the default weight; only other values are written, and a record without one reads
		/// back as 100.
		/// </summary>
		Single _FillWeight = 100f;
		[Category("KIT.ColumnDesign")]
		public Single FillWeight { get { return _FillWeight; } set { _FillWeight = value; } }

		SortOrder _SortOrder;
		[Category("KIT.ColumnBehavior")]
		public SortOrder SortOrder { get { return _SortOrder; } set { _SortOrder = value; } }

		bool _Visible;
		[Category("KIT.ColumnDesign")]
		public bool Visible { get { return _Visible; } set { _Visible = value; } }

		bool _Frozen;

		[Category("KIT.ColumnBehavior")]
		public bool Frozen { get { return _Frozen; } set { _Frozen = value; } }

		Font _Font;
		[Category("KIT.ColumnDesign")]
		public Font Font { get { return _Font; } set { _Font = value; } }
		Color _BackColor;
		[Category("KIT.ColumnDesign")]
		public Color BackColor { get { return _BackColor; } set { _BackColor = value; } }
		Color _ForeColor;
		[Category("KIT.ColumnDesign")]
		public Color ForeColor { get { return _ForeColor; } set { _ForeColor = value; } }
		Color _SelectionColor;
		[Category("KIT.ColumnDesign")]
		public Color SelectionForeColor { get { return _SelectionColor; } set { _SelectionColor = value; } }

		public OKGridColumnConfiguration()
		{
		}
		/// <summary>
		/// Debug text, e.g. DataPropertyName "Qty", HeaderText "Quantity", Name "Qty", index 2, not
		/// read-only, width 80, no sort gives "Qty|Quantity|Qty|DIdx:2|RO:False|W:80|SO:None".
		/// </summary>
		public override string ToString()
		{
			return string.Format("{0}|{1}|{2}|DIdx:{3}|RO:{4}|W:{5}|SO:{6}",
				DataPropertyName,HeaderText, Name, DisplayIndex,ReadOnly,Width,SortOrder);
		}
		#region Serialization
		// Context-bits
		const int IsReadOnly = 1;
		const int IsVisible = 2;
		private const int NameIsDataProperty = 4;
		private const int NameIsHeaderText = 8;
		/// <summary>
		/// Set only when Name differs from HeaderText but HeaderText equals the header part that
		/// DataColumnParser extracts from DataPropertyName, so the header is rebuilt on read
		/// instead of stored.
		/// </summary>
		private const int ParsedNameIsHeaderText = 0x10;
		const int HasDisplayIndex = 0x20;
		private const int HasWidth = 0x40;
		const int HasSortOrder = 0x80;
		/// <summary>
		/// Each constant is a single distinct bit used as a BitVector32 mask; the values are part
		/// of the stored format, so existing bits keep their values and a new flag takes the next
		/// free bit.
		/// </summary>
		const int HasName = 0x100;
		const int IsFrozen = 0x200;
		const int HasAutoSizeMode = 0x400;
		const int HasFillWeight = 0x800;
		const int HasFont = 0x1000;
		const int HasBackColor = 0x2000;
		const int HasForeColor = 0x4000;
		const int HasSelectionForeColor = 0x8000;
		const int HasAlignment = 0x10000;

		/// <summary>
		/// Builds the flag word: an optional value gets its presence bit only when it differs from
		/// its default (empty, -1, 0, None, NotSet, 100, null or Color.Empty).
		/// </summary>
		private BitVector32 GetSerializationContext()
		{
			BitVector32 context = new BitVector32();
			context[IsReadOnly] = ReadOnly ;
			context[IsVisible] = Visible;
			context[IsFrozen] = Frozen;
			context[HasName] = !string.IsNullOrEmpty(Name);
			// When Name and DataPropertyName are both empty this bit is set too, so an unnamed
			// column without a data property writes neither string.
			context[NameIsDataProperty] = Name == DataPropertyName;
			context[NameIsHeaderText] = Name == HeaderText;
			// The parse only runs when HeaderText cannot be taken from Name; otherwise
			// ParsedNameIsHeaderText stays clear.
			if (context[NameIsHeaderText] == false)
			{
				string unitId, headerWithoutUnitId;
				DataColumnParser.GetDataColumnFlags(DataPropertyName, out headerWithoutUnitId, out unitId);
				context[ParsedNameIsHeaderText] =headerWithoutUnitId==HeaderText ;
			}
			context[HasDisplayIndex] = (DisplayIndex >= 0);
			context[HasAutoSizeMode] = (AutoSizeColumnMode != DataGridViewAutoSizeColumnMode.NotSet);
			context[HasFillWeight] = (FillWeight != 100f);
			context[HasWidth] = (Width > 0);
			context[HasSortOrder] = (SortOrder != SortOrder.None);
			context[HasFont] = (Font != null);
			context[HasBackColor] = (BackColor != System.Drawing.Color.Empty) ;
			context[HasForeColor] = (ForeColor != System.Drawing.Color.Empty);
			context[HasSelectionForeColor] = (SelectionForeColor!= System.Drawing.Color.Empty);
			context[HasAlignment] = (Alignment != DataGridViewContentAlignment.NotSet);

			return context;
		}
		#region IOwnedDataSerializable Members

		/// <summary>
		/// Each branch here has a matching read in DeserializeOwnedData at the same position, so
		/// adding, removing or reordering a value has to be done in both methods or every later
		/// value is read from the wrong bytes.
		/// </summary>
		public void SerializeOwnedData(SerializationWriter writer, object context)
		{
			BitVector32 serializationContext = GetSerializationContext();
			writer.WriteOptimized(serializationContext);
			if (serializationContext[HasName])
				writer.WriteOptimized(Name);
			if (serializationContext[NameIsDataProperty] == false)
				writer.WriteOptimized(DataPropertyName);
			// HeaderText is written only when neither Name nor the parsed DataPropertyName can
			// reproduce it.
			if (serializationContext[NameIsHeaderText] == false && serializationContext[ParsedNameIsHeaderText] == false)
				writer.WriteOptimized(HeaderText);
			if (serializationContext[HasDisplayIndex])
				writer.WriteOptimized(DisplayIndex);
			if (serializationContext[HasWidth])
				writer.WriteOptimized(Width);
			if (serializationContext[HasSortOrder])
				writer.WriteOptimized((Int32)SortOrder);
			if (serializationContext[HasAutoSizeMode])
				writer.WriteOptimized((Int32)AutoSizeColumnMode);
			// FillWeight uses the fixed-size Single write and is read back with ReadSingle.
			if (serializationContext[HasFillWeight])
				writer.Write(FillWeight);
			// Only the family name, size and style are kept; the font is rebuilt from these three
			// on read.
			if (serializationContext[HasFont])
			{
				writer.WriteOptimized(Font.Name);
				writer.Write(Font.Size);
				writer.WriteOptimized((Int32)Font.Style);
			}
			// Colors are stored as 32-bit ARGB values, so a named color comes back as a plain ARGB
			// color.
			if (serializationContext[HasBackColor])
				writer.Write(BackColor.ToArgb());
			if (serializationContext[HasForeColor])
				writer.Write(ForeColor.ToArgb());
			if (serializationContext[HasSelectionForeColor])
				writer.Write(SelectionForeColor.ToArgb());
			if (serializationContext[HasAlignment])
				writer.WriteOptimized((Int32)Alignment);
		}

		#endregion
		#region IOwnedDataDeserializable Members
		/// <summary>
		/// Optional values from AutoSizeColumnMode on are reset to their defaults when absent,
		/// while Name, DisplayIndex, Width and SortOrder keep the instance's current values, which
		/// on a newly constructed object are empty, -1, 0 and None.
		/// </summary>
		public void DeserializeOwnedData(SerializationReader reader, object context)
		{
			BitVector32 serializationContext = reader.ReadOptimizedBitVector32();
			Visible = serializationContext[IsVisible];
			ReadOnly = serializationContext[IsReadOnly];
			Frozen = serializationContext[IsFrozen];
			if (serializationContext[HasName])
				Name = reader.ReadOptimizedString();
			// A set NameIsDataProperty bit means no string was written, so DataPropertyName is
			// copied from Name, which has to be read first.
			if (serializationContext[NameIsDataProperty] == false)
				DataPropertyName = reader.ReadOptimizedString();
			else
				DataPropertyName = Name;
			// HeaderText comes from one of three sources, matching how it was written: Name, the
			// header part parsed from DataPropertyName, or its own stored string.
			if (serializationContext[NameIsHeaderText] == false)
			{
				if (serializationContext[ParsedNameIsHeaderText] == false)
				{
					HeaderText = reader.ReadOptimizedString();
				}
				else	// <-- HeaderText
				{
					// The parse writes straight into the backing field; it relies on
					// DataPropertyName being restored just above and on DataColumnParser giving
					// the same result it gave when writing.
					string unitId;
					DataColumnParser.GetDataColumnFlags(DataPropertyName, out _HeaderText, out unitId);
				}
			}
			else	// <-- Name
			{
				HeaderText = Name;
			}
			if (serializationContext[HasDisplayIndex])
				DisplayIndex = reader.ReadOptimizedInt32();
			if (serializationContext[HasWidth])
				Width = reader.ReadOptimizedInt32();
			if (serializationContext[HasSortOrder])
				SortOrder = (SortOrder)reader.ReadOptimizedInt32();
			if (serializationContext[HasAutoSizeMode])
				AutoSizeColumnMode = (DataGridViewAutoSizeColumnMode)reader.ReadOptimizedInt32();
			else
				AutoSizeColumnMode = DataGridViewAutoSizeColumnMode.NotSet;
			if (serializationContext[HasFillWeight])
				FillWeight = reader.ReadSingle();
			else
				FillWeight = 100f;
			if (serializationContext[HasFont])
			{
				string name = reader.ReadOptimizedString();
				float size = reader.ReadSingle();
				FontStyle style = (FontStyle)reader.ReadOptimizedUInt32();
				Font = new Font(name, size, style);
			}
			else
				Font = null;
			if (serializationContext[HasBackColor])
				BackColor =System.Drawing.Color.FromArgb(reader.ReadInt32());
			else
				BackColor = System.Drawing.Color.Empty;
			if (serializationContext[HasForeColor])
				ForeColor = System.Drawing.Color.FromArgb(reader.ReadInt32());
			else
				ForeColor = System.Drawing.Color.Empty;
			if (serializationContext[HasSelectionForeColor])
				SelectionForeColor = System.Drawing.Color.FromArgb(reader.ReadInt32());
			else
				SelectionForeColor = System.Drawing.Color.Empty;
			if (serializationContext[HasAlignment])
				Alignment = (DataGridViewContentAlignment)reader.ReadOptimizedInt32();
			else
				Alignment = DataGridViewContentAlignment.NotSet;
		}
		#endregion
		#endregion
		#region ISerializationDataNesting Members

		/// <summary>
		/// Interner Nicht-Serialisierbarer Zustand, der nicht serialization speziffisch durch den Serialisierer erhoben wird!
		/// </summary>
		public IEnumerable<Memento.Accessor> GetInternalData()
		{
			// Returns an empty sequence: the column has no internal state beyond its serialized
			// values.
			yield break;
		}

		/// <summary>
		/// Unternester serialisierbarer Zustand, muss manuell behandelt werden, voll für Serlialisierbarkeit erwartet
		/// </summary>
		public IEnumerable<NestedDataGetter> GetNestedData()
		{
			// Returns no nested objects; the column's state is held entirely in its own record.
			yield break;
		}
		#endregion
	}
}
