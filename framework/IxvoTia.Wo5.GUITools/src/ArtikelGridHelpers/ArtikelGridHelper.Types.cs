using IxvoTia.OfficeKit.Business;
using IxvoTia.OfficeKit.DataBase;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Memento;
using SimmoTech.Utils.Serialization;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.RemoteLoader;

namespace IxvoTia.Wo5.GUITools.ArtikelGridHelpers
{
	public partial class ArtikelGridHelper : Component
	{
		/// <summary>
		/// Handlers receive the article ID together with its fixed-choice type in one call.
		/// </summary>
		public delegate void ArtikelEditRequestNotification(int ArtikelID, TArtikelTyp_FixedChoice.ID Typ);

		#region Types
		/// <summary>
		/// Unknown is listed first, so it is the value 0 that an unassigned field of this type
		/// holds.
		/// </summary>
		private enum ArtikelSearchType
		{
			Unknown,
			FullSearch_Single,
			FullSearch_Combi,
			FullSearch_Unfiltered,
			DropDown_Artikel,
			DropDown_Freitext,
		}
		public enum CallModes
		{
			Standard,
			Grundeinstellung,
			Bestellung,
		}
		/// <summary>
		/// Bit flags: every named value except Default takes one bit from 1 to 128, so values
		/// combine with |, and Default is 0 with no bit set. The two combined members at the end
		/// reuse the OnlyEmptyCells bit: InclOnlySingleArt = 128 | 1 = 129 and InclOnlyTextArt =
		/// 128 | 2 = 130. A test for either single bit also matches them.
		/// </summary>
		public enum AutoGenerateNumbersFilter
		{
			/// <summary>
			/// EnumDisplayText supplies the German display text for each value.
			/// </summary>
			[EnumDisplayText("Standard")]
			Default = 0,
			[EnumDisplayText("Artikel")]
			Artikel = 1,
			[EnumDisplayText("freie Artikel")]
			FreierArtikel = 1 << 1,
			[EnumDisplayText("Alternativ-Artikel")]
			AlternativArtikel = 1 << 2,
			[EnumDisplayText("Freitext")]
			FreiText = 1 << 3,
			[EnumDisplayText("Zwischensumme")]
			Zwischensumme = 1 << 4,
			[EnumDisplayText("nur sichtbare Zeilen")]
			VisibleRows = 1 << 5,
			[EnumDisplayText("Positionstext")]
			PositionText = 1 << 6,
			[EnumDisplayText("nur leere Zellen")]
			OnlyEmptyCells = 1 << 7,
			// Die Werte, die CreateFilter als eigene Einträge überspringt (OnlyEmptyCells | Artikel …): ihre Bits wählen die Artikel
			// bzw. freien Artikel („Position (Nummern)“ setzen; eigene Bits wählten keine Zeile).
			[EnumDisplayText("einschließlich Einzelartikel")]
			InclOnlySingleArt = OnlyEmptyCells | Artikel,
			[EnumDisplayText("einschließlich Textartikel")]
			InclOnlyTextArt = OnlyEmptyCells | FreierArtikel
		}
		#endregion
		#region class IndexedRow
		/// <summary>
		/// Pairs a DataRow with an integer position so the index stays with the row; the
		/// constructor sets only index and row, leaving parsed null.
		/// </summary>
		private sealed class IndexedRow
		{
			public int index;
			public DataRow row;
			public int? parsed = null;

			public IndexedRow(int index, DataRow row)
			{
				this.index = index;
				this.row = row;
			}
		}
		#endregion

		private sealed partial class SearchGridConfigs: Memento, IOwnedDataSerializableAndRecreatable
		{
			#region serializing helpers
			/// <summary>
			/// Masks for the BitVector32 built in GetSerializationContext, each marking one field
			/// as present. Serialized data stores these bit positions, so changing a value makes
			/// existing data read into the wrong fields.
			/// </summary>
			const int
				// presents
				HasArtikelSearch = 1 << 0,
				HasArtikelSearch_ExtraView = 1 << 1,

				HasEinzelArtikelSearch = 1 << 2,
				HasEinzelArtikelSearch_ExtraView = 1 << 3;

			/// <summary>
			/// Sets one bit for each byte array that is non-null and non-empty and one for each
			/// non-empty column name, and copies the three InitWithFullSet booleans as bits. An
			/// empty array counts as absent, so nothing is written for it.
			/// </summary>
			private BitVector32 GetSerializationContext(object context)
			{
				return new BitVector32
				{
					[HasArtikelSearch] = this.ArtikelSearch != null && this.ArtikelSearch.Length > 0,
					[HasArtikelSearch_ExtraView] = this.ArtikelSearch_ExtraView != null && this.ArtikelSearch_ExtraView.Length > 0,
					[HasEinzelArtikelSearch] = this.EinzelArtikelSearch != null && this.EinzelArtikelSearch.Length > 0,
					[HasEinzelArtikelSearch_ExtraView] = this.EinzelArtikelSearch_ExtraView != null && this.EinzelArtikelSearch_ExtraView.Length > 0,
					[HasKombiArtikelSearch] = this.KombiArtikelSearch != null && this.KombiArtikelSearch.Length > 0,
					[HasKombiArtikelSearch_ExtraView] = this.KombiArtikelSearch_ExtraView != null && this.KombiArtikelSearch_ExtraView.Length > 0,
					[HasEinheitSearch] = this.EinheitSearch != null && this.EinheitSearch.Length > 0,
					[HasArtikelDropDownSearch] = this.ArtikelDropDownSearch != null && this.ArtikelDropDownSearch.Length > 0,
					[HasFreitextDropDownSearch] = this.FreitextDropDownSearch != null && this.FreitextDropDownSearch.Length > 0,
					[HasMWStSearch] = this.MWStSearch != null && this.MWStSearch.Length > 0,
					[HasPreisSearch] = this.PreisSearch != null && this.PreisSearch.Length > 0,
					[DoArtikelSearch_InitWithFullSet] = this.ArtikelSearch_InitWithFullSet,
					[DoEinzelArtikelSearch_InitWithFullSet] = this.EinzelArtikelSearch_InitWithFullSet,
					[DoKombiArtikelSearch_InitWithFullSet] = this.KombiArtikelSearch_InitWithFullSet,
					[HasArtikel_SearchColumn] = !string.IsNullOrEmpty(this.ArtikelSearch_SearchColumn),
					[HasEinzelArtikel_SearchColumn] = !string.IsNullOrEmpty(this.EinzelArtikelSearch_SearchColumn),
					[HasKombiArtikel_SearchColumn] = !string.IsNullOrEmpty(this.KombiArtikelSearch_SearchColumn),
				};
			}
			#endregion
			#region IMementoOwner Member ISerializationDataOwnership

			/// <summary>
			/// Writes the bit vector first, then each present payload in a fixed order: eleven byte
			/// arrays, then three search column names. The InitWithFullSet flags need no payload
			/// because their values live in the bit vector itself. Example: if only ArtikelSearch
			/// and PreisSearch are non-empty, the stream holds the bit vector, the ArtikelSearch
			/// bytes, then the PreisSearch bytes.
			/// </summary>
			public void SerializeOwnedData(SimmoTech.Utils.Serialization.SerializationWriter writer, object context)
			{
				BitVector32 sc = this.GetSerializationContext(context);
				writer.WriteOptimized(sc);

				if(sc[HasArtikelSearch])
					writer.Write(this.ArtikelSearch);
				if (sc[HasArtikelSearch_ExtraView])
					writer.Write(this.ArtikelSearch_ExtraView);

				if (sc[HasEinzelArtikelSearch])
					writer.Write(this.EinzelArtikelSearch);
				if (sc[HasEinzelArtikelSearch_ExtraView])
					writer.Write(this.EinzelArtikelSearch_ExtraView);

				if (sc[HasKombiArtikelSearch])
					writer.Write(this.KombiArtikelSearch);
				if (sc[HasKombiArtikelSearch_ExtraView])
					writer.Write(this.KombiArtikelSearch_ExtraView);

				if (sc[HasEinheitSearch])
					writer.Write(this.EinheitSearch);

				if (sc[HasArtikelDropDownSearch])
					writer.Write(this.ArtikelDropDownSearch);
				if (sc[HasFreitextDropDownSearch])
					writer.Write(this.FreitextDropDownSearch);

				if (sc[HasMWStSearch])
					writer.Write(this.MWStSearch);

				if (sc[HasPreisSearch])
					writer.Write(this.PreisSearch);

				if (sc[HasArtikel_SearchColumn])
					writer.WriteOptimized(this.ArtikelSearch_SearchColumn);
				if (sc[HasEinzelArtikel_SearchColumn])
					writer.WriteOptimized(this.EinzelArtikelSearch_SearchColumn);
				if (sc[HasKombiArtikel_SearchColumn])
					writer.WriteOptimized(this.KombiArtikelSearch_SearchColumn);
			}
			/// <summary>
			/// Mirrors SerializeOwnedData: it reads the bit vector, then each payload whose bit is
			/// set, in the order written. A field whose bit is clear is not assigned and keeps its
			/// current value.
			/// </summary>
			public void DeserializeOwnedData(SimmoTech.Utils.Serialization.SerializationReader reader, object context)
			{
				BitVector32 sc = reader.ReadOptimizedBitVector32();

				if(sc[HasArtikelSearch])
					this.ArtikelSearch = reader.ReadByteArray();
				if (sc[HasArtikelSearch_ExtraView])
					this.ArtikelSearch_ExtraView = reader.ReadByteArray();

				if (sc[HasEinzelArtikelSearch])
					this.EinzelArtikelSearch = reader.ReadByteArray();
				if (sc[HasEinzelArtikelSearch_ExtraView])
					this.EinzelArtikelSearch_ExtraView = reader.ReadByteArray();

				if (sc[HasKombiArtikelSearch])
					this.KombiArtikelSearch = reader.ReadByteArray();
				if (sc[HasKombiArtikelSearch_ExtraView])
					this.KombiArtikelSearch_ExtraView = reader.ReadByteArray();

				if (sc[HasEinheitSearch])
					this.EinheitSearch = reader.ReadByteArray();

				if (sc[HasArtikelDropDownSearch])
					this.ArtikelDropDownSearch = reader.ReadByteArray();
				if (sc[HasFreitextDropDownSearch])
					this.FreitextDropDownSearch = reader.ReadByteArray();

				if (sc[HasMWStSearch])
					this.MWStSearch = reader.ReadByteArray();

				if (sc[HasPreisSearch])
					this.PreisSearch = reader.ReadByteArray();

				// thiles, nur was natürlich?
				this.ArtikelSearch_InitWithFullSet = sc[DoArtikelSearch_InitWithFullSet];
				// Like the line above, these flags come from the bit vector and not from the
				// stream, so their place among the reads does not move the stream position.
				this.EinzelArtikelSearch_InitWithFullSet = sc[DoEinzelArtikelSearch_InitWithFullSet];
				this.KombiArtikelSearch_InitWithFullSet = sc[DoKombiArtikelSearch_InitWithFullSet];

				// column collection
				if (sc[HasArtikel_SearchColumn])
					this.ArtikelSearch_SearchColumn = reader.ReadOptimizedString();
				// The column names must be read last and in this order, matching the final writes
				// of SerializeOwnedData.
				if (sc[HasEinzelArtikel_SearchColumn])
					this.EinzelArtikelSearch_SearchColumn = reader.ReadOptimizedString();
				if (sc[HasKombiArtikel_SearchColumn])
					this.KombiArtikelSearch_SearchColumn = reader.ReadOptimizedString();
			}
			#endregion
			#region IMementoOwner member (extended properties)
			public override Type MementoOwnerType
			{ get { return typeof(ArtikelGridHelper); } }
			#endregion

			#region IMementoData Member

			/// <summary>
			/// Yields one getter/setter pair for each of the eleven byte-array fields; the column
			/// names and InitWithFullSet flags are not among these accessors.
			/// </summary>
			public override IEnumerable<Accessor> GetInternalData()
			{
				yield return new Memento.Accessor(
						() => { return this.ArtikelSearch; },
						(data) => { this.ArtikelSearch = data; }
					);
				yield return new Memento.Accessor(
						() => { return this.ArtikelSearch_ExtraView; },
						(data) => { this.ArtikelSearch_ExtraView = data; }
					);

				yield return new Memento.Accessor(
						() => { return this.EinzelArtikelSearch; },
						(data) => { this.EinzelArtikelSearch = data; }
					);
				yield return new Memento.Accessor(
						() => { return this.EinzelArtikelSearch_ExtraView; },
						(data) => { this.EinzelArtikelSearch_ExtraView = data; }
					);

				yield return new Memento.Accessor(
						() => { return this.KombiArtikelSearch; },
						(data) => { this.KombiArtikelSearch = data; }
					);
				yield return new Memento.Accessor(
						() => { return this.KombiArtikelSearch_ExtraView; },
						(data) => { this.KombiArtikelSearch_ExtraView = data; }
					);

				yield return new Memento.Accessor(
						() => { return this.EinheitSearch; },
						(data) => { this.EinheitSearch = data; }
					);

				yield return new Memento.Accessor(
						() => { return this.ArtikelDropDownSearch; },
						(data) => { this.ArtikelDropDownSearch = data; }
					);

				yield return new Memento.Accessor(
						() => { return this.FreitextDropDownSearch; },
						(data) => { this.FreitextDropDownSearch = data; }
					);

				yield return new Memento.Accessor(
						() => { return this.MWStSearch; },
						(data) => { this.MWStSearch = data; }
					);

				yield return new Memento.Accessor(
						() => { return this.PreisSearch; },
						(data) => { this.PreisSearch = data; }
					);
			}

			/// <summary>
			/// Yields nothing, so this memento has no nested child data.
			/// </summary>
			public override IEnumerable<NestedDataGetter> GetNestedData()
			{
				yield break;
			}
			#endregion
		}
	}
}
