/*
 * Declares the nested option enums of the search-mask control and two private helpers: an
 * attribute that compares panel sets by overlap rules, and a memento that persists several
 * configuration byte blobs and a search index. The ActivPanels flags feed ValueExportAttribute,
 * whose Equals decides a match through HasAllOrOverlapp. State writes a BitVector32 of presence
 * flags first and then only the fields whose flag is set, in a fixed order. DeserializeOwnedData
 * reads them back in that same order, so the two methods must be changed together.
 */
using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Xml.Serialization;
using IxvoTia.OfficeKit.Business;
using IxvoTia.OfficeKit.Memento;
using IxvoTia.Wo5.GUITools.Properties;
using SimmoTech.Utils.Serialization;

namespace IxvoTia.Wo5.GUITools
{
	public sealed partial class OKMaskSearch : UserControl,
											   ISupportInitialize,
											   IGUIPropertyAccessProvider,
											   IGUIEventAccessProvider,
											   IGUIAccessorProvider,
											   IMementoOwner
	{
		public enum Mode
		{
			input,
			search_editable_with_editbutton,
			search_editable_without_editbutton,
			search_not_editable_with_editbutton,
			search_not_editable_with_clearbutton,
			search_not_editable_without_editbutton,
			only_Information,
			/// <summary>
			/// Ohne Suchfeld: die Suchleiste ist ausgeblendet.
			/// </summary>
			none,
		}
		public enum Search
		{
			Kunde,
			Lieferant,
			Vertreter,
			All,
		}
		public enum View
		{
			Info,
			All,
			Stammdaten,
			StammdatenEigen,
			LieferAnschrift,
			Info_LieferAnschrift,
			Info_Kommunikation,
			Info_Konto,
			Info_Konto_Fremd,
			Info_Konto_SEPA_Fremd,
			Konto,
			Stammdaten_Konto,
		}
		/// <summary>
		/// Bits 0 to 6 each name one panel, and JustPanels masks all seven of them. All, OverlapAny
		/// and OverlapAll sit above that mask as modifiers that only steer how HasAllOrOverlapp
		/// compares two sets.
		/// </summary>
		[Flags]
		public enum ActivPanels
		{
			None = 0,
			Info = 1 << 0,
			Stammdaten = 1 << 1,
			Lieferanschrift = 1 << 2,
			Konto = 1 << 3,
			Stammdaten_Eigen = 1 << 4,
			Kommunikation = 1 << 5,
			Extra = 1 << 6,

			/// <summary>
			/// 0x7F is the OR of the seven panel bits, so ANDing with it strips the modifier bits
			/// and keeps only the panels.
			/// </summary>
			JustPanels = 0x7F,

			All = 0x80,
			OverlapAny = 0x100,
			OverlapAll = 0x200
		}
		public enum Orientation
		{
			vertical,
			horizontal,
		}
		[AttributeUsage(AttributeTargets.Property, Inherited = false, AllowMultiple = false)]
		private sealed class ValueExportAttribute : Attribute
		{
			public readonly ActivPanels ExportWithPanels;
			public ValueExportAttribute(ActivPanels exportWithPanels)
			{
				ExportWithPanels = exportWithPanels;
			}
			public override int GetHashCode()
			{
				return base.GetHashCode() ^ ExportWithPanels.GetHashCode();
			}
			/// <summary>
			/// Two attributes are equal when their flags are identical or when HasAllOrOverlapp
			/// matches the other instance's flags against this one's.
			/// </summary>
			public override bool Equals(object obj)
			{
				if(obj != null)
				{
					var o = obj as ValueExportAttribute;

					if(o != null)
					{
						return o.ExportWithPanels == ExportWithPanels ||
							   HasAllOrOverlapp(o.ExportWithPanels, ExportWithPanels);
					}
				}
				return false;
			}
			/// <summary>
			/// Example with OverlapAny: a = OverlapAny|Info|Konto (0x109) and b = Konto|Extra
			/// (0x48) give justValT 0x09 and justValO 0x48, whose AND is 0x08, so the result is
			/// true. Example with OverlapAll: a = OverlapAll|Info|Konto and b = Info|Konto|Extra
			/// give an AND of 0x09, which equals justValT, so the result is true.
			/// </summary>
			private static bool HasAllOrOverlapp(ActivPanels a, ActivPanels b, bool recursion = false)
			{
				// An empty set on either side never matches, even against All.
				if(a == ActivPanels.None || b == ActivPanels.None) return false;

				var justValO = (b & ActivPanels.JustPanels);

				// All on a matches any b that names at least one panel. A b that carries only
				// modifier bits does not match.
				if(a.HasFlag(ActivPanels.All) && justValO != ActivPanels.None)
					return true;

				var justValT = (a & ActivPanels.JustPanels);

				var hasOverlapAny = a.HasFlag(ActivPanels.OverlapAny);

				if(hasOverlapAny && justValT != ActivPanels.None && (justValO & justValT) != ActivPanels.None)
					return true;

				var hasOverlapAll = a.HasFlag(ActivPanels.OverlapAll);

				// && binds tighter than ||. When a carries none of the three modifiers, the check
				// runs once more with a and b swapped, so b's modifiers apply. The recursion flag
				// prevents a second swap.
				return hasOverlapAll && justValT != ActivPanels.None && ((justValO & justValT) == justValT) ||
					   !recursion && !hasOverlapAny && !hasOverlapAll && HasAllOrOverlapp(b, a, true);
			}
		}
		private sealed class State : Memento, IOwnedDataSerializableAndRecreatable, ISerializationDataNesting
		{
			#region State Definition
			#region Serialization Context Flags
			/// <summary>
			/// Each constant is a distinct single bit used as a BitVector32 indexer mask, one per
			/// optional field. These bits are written to the stream, so changing them breaks data
			/// that is already stored.
			/// </summary>
			private const int HasLookupAnredeConfig = 0x1;
			private const int HasLookupLandConfig = 0x2;
			private const int HasLookupTitelConfig = 0x4;
			private const int HasSearchInIndex = 0x8;
			private const int HasSearchPersonConfig = 0x10;
			private const int HasSearchPersonDropDownConfig = 0x20;
			private const int HasLookupPLZConfig = 0x40;
			#endregion
			#region Fields
			public byte[] LookupAnredeConfig;
			public byte[] LookupLandConfig;
			public byte[] LookupTitelConfig;
			public byte[] LookupPLZConfig;
			public byte[] SearchPersonConfig;
			public byte[][] SearchPersonDropDownConfig;
			/// <summary>
			/// -1 means no index. Only values of 0 or more are serialized, so a stream without the
			/// flag leaves this default in place.
			/// </summary>
			public int SearchInIndex = -1;
			#endregion
			#region IMementoOwner
			public override Type MementoOwnerType
			{
				get { return typeof(OKMaskSearch); }
			}
			/// <summary>
			/// A flag is set only for a non-null, non-empty array, so empty arrays are not written
			/// at all.
			/// </summary>
			private BitVector32 GetSerializationContext()
			{
				return new BitVector32
				{
					[HasLookupAnredeConfig] = (LookupAnredeConfig != null && LookupAnredeConfig.Length != 0),
					[HasLookupLandConfig] = (LookupLandConfig != null && LookupLandConfig.Length != 0),
					[HasLookupTitelConfig] = (LookupTitelConfig != null && LookupTitelConfig.Length != 0),
					[HasSearchInIndex] = (SearchInIndex >= 0),
					[HasSearchPersonConfig] = (SearchPersonConfig != null && SearchPersonConfig.Length != 0),
					[HasSearchPersonDropDownConfig] = (SearchPersonDropDownConfig != null && SearchPersonDropDownConfig.Length != 0),
					[HasLookupPLZConfig] = (LookupPLZConfig != null && LookupPLZConfig.Length != 0),
				};
			}
			public void SerializeOwnedData(SerializationWriter writer, object context)
			{
				var usedData = GetSerializationContext();

				// The flag vector must precede the data so that the reader knows which fields
				// follow.
				writer.WriteOptimized(usedData);

				if(usedData[HasLookupAnredeConfig])
				{
					writer.WriteOptimized(LookupAnredeConfig.Length);
					writer.WriteBytesDirect(LookupAnredeConfig);
				}
				if(usedData[HasLookupLandConfig])
				{
					writer.WriteOptimized(LookupLandConfig.Length);
					writer.WriteBytesDirect(LookupLandConfig);
				}
				if(usedData[HasLookupTitelConfig])
				{
					writer.WriteOptimized(LookupTitelConfig.Length);
					writer.WriteBytesDirect(LookupTitelConfig);
				}
				if(usedData[HasSearchInIndex])
				{
					writer.WriteOptimized(SearchInIndex);
				}
				if(usedData[HasSearchPersonConfig])
				{
					writer.WriteOptimized(SearchPersonConfig.Length);
					writer.WriteBytesDirect(SearchPersonConfig);
				}
				if(usedData[HasSearchPersonDropDownConfig])
				{
					// The outer count is written first, and each inner array is written with Write
					// so that ReadByteArray can read it back one by one.
					writer.WriteOptimized(SearchPersonDropDownConfig.Length);

					foreach(var data in SearchPersonDropDownConfig)
						writer.Write(data);
				}
				// The PLZ blob comes last, after the drop-down list. The reader expects exactly
				// this order.
				if(usedData[HasLookupPLZConfig])
				{
					writer.WriteOptimized(LookupPLZConfig.Length);
					writer.WriteBytesDirect(LookupPLZConfig);
				}
			}
			/// <summary>
			/// Fields whose flag is clear are not assigned and keep whatever value the instance
			/// already holds.
			/// </summary>
			public void DeserializeOwnedData(SerializationReader reader, object context)
			{
				var usedData = reader.ReadOptimizedBitVector32();

				if(usedData[HasLookupAnredeConfig])
					LookupAnredeConfig = reader.ReadBytesDirect(reader.ReadOptimizedInt32());
				if(usedData[HasLookupLandConfig])
					LookupLandConfig = reader.ReadBytesDirect(reader.ReadOptimizedInt32());
				if(usedData[HasLookupTitelConfig])
					LookupTitelConfig = reader.ReadBytesDirect(reader.ReadOptimizedInt32());
				if(usedData[HasSearchInIndex])
					SearchInIndex = reader.ReadOptimizedInt32();
				if(usedData[HasSearchPersonConfig])
					SearchPersonConfig = reader.ReadBytesDirect(reader.ReadOptimizedInt32());
				if(usedData[HasSearchPersonDropDownConfig])
				{
					var count = reader.ReadOptimizedInt32();

					SearchPersonDropDownConfig = new byte[count][];

					for(int i = 0; i < SearchPersonDropDownConfig.Length; ++i)
					{
						SearchPersonDropDownConfig[i] = reader.ReadByteArray();
					}
				}
				if(usedData[HasLookupPLZConfig])
				{
					LookupPLZConfig = reader.ReadBytesDirect(reader.ReadOptimizedInt32());
				}
			}
			/// <summary>
			/// Each byte-array field is exposed through a getter and setter pair. SearchInIndex is
			/// not included.
			/// </summary>
			public override IEnumerable<Accessor> GetInternalData()
			{
				yield return new Accessor(() => LookupAnredeConfig, data => LookupAnredeConfig = data);
				yield return new Accessor(() => LookupLandConfig, data => LookupLandConfig = data);
				yield return new Accessor(() => LookupTitelConfig, data => LookupTitelConfig = data);
				yield return new Accessor(() => LookupPLZConfig, data => LookupPLZConfig = data);
				yield return new Accessor(() => SearchPersonConfig, data => SearchPersonConfig = data);

				if(SearchPersonDropDownConfig != null)
				{
					for(int i = 0; i < SearchPersonDropDownConfig.Length; ++i)
					{
						// The loop variable is copied to a local so that each lambda pair captures
						// its own slot instead of the final value of i.
						var index = i;
						yield return new Accessor(() => SearchPersonDropDownConfig[index], data => SearchPersonDropDownConfig[index] = data);
					}
				}
			}
			/// <summary>
			/// This memento holds no nested data.
			/// </summary>
			public override IEnumerable<NestedDataGetter> GetNestedData()
			{
				yield break;
			}
			#endregion
			#endregion
		}
	}
}
