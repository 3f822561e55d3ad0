/*
 * Builds the list of target tables an article import writes to: the main table, two detail tables
 * joined on ArtikelID, and five slots over one sales-price table, each slot holding one price
 * group. The override builds the array on its first call and caches it. Every later call returns
 * that same array whatever data set is passed, so its tables and relations are the ones from the
 * first call.
 */
using System.Data;

using IxvoTia.OfficeKit.ImportFramework;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.OfficeKit.Shared;
using SimmoTech.Utils.Data;

namespace IxvoTia.Wo5.Datenpflege.ArtikelImport
{
	public sealed class ArtikelImportMapping  : ImportMapping
	{
		/// <summary>
		/// Cached result of GetMappingTargetTableInfos; null until the first call fills it.
		/// </summary>
		private TargetTableInfo[] TTInfo = null;

		public ArtikelImportMapping(ArtikelImportSession Owner, string Header) : base(Owner, Header)
		{
		}

		protected override TargetTableInfo[] GetMappingTargetTableInfos(FastSerializableDataSet FillDataSet)
		{
			base.GetMappingTargetTableInfos(FillDataSet);

			// The array is built only while the cache is empty.
			if (TTInfo == null)
			{
				// Key column of the main table; every join below uses it as the left side.
				FULLYQUALIFIEDFIELD<int>	ArtikelIDinTArtikel		= new FULLYQUALIFIEDFIELD<int>("TArtikel.ArtikelID");
				DataTable					VKPrices				= FillDataSet.Tables["TArtikelPreisVK"];
				// Column that holds each price row's group number; each VK slot is given it twice,
				// once to select its rows and once for its join.
				DataColumn					VKPricesGroup			= DataColumnParser.FindColumn("ArtikelPreisGruppe", VKPrices);
				DataRelation				RelationVKGroup			= FillDataSet.Relations["TArtikel_TArtikelPreisVK"];
				DBTABLE						PriceGroupTable			= new DBTABLE("TArtikelPreisVK");
				FULLYQUALIFIEDFIELD<int>	ArtikelIDinPriceGroup	= new FULLYQUALIFIEDFIELD<int>("TArtikelPreisVK.ArtikelID");
				// Third join column used by the price-group joins next to ArtikelID.
				FULLYQUALIFIEDFIELD<int>	PriceGroupChoice		= new FULLYQUALIFIEDFIELD<int>("TArtikelPreisVK.Preisgruppe_FixedChoiceID");

				// The array has eight entries: the first table of the data set as the main table,
				// TArtikelZusaetze with an empty prefix, TArtikelEinkauf with prefix "EK.", and
				// five entries over TArtikelPreisVK with prefix "VK.". The five price entries
				// differ only in the group number 1 to 5, which is passed as an int, as text and
				// to the join object. A sixth price group would need a new entry and a larger
				// array size.
				TTInfo = 
					new TargetTableInfo[8] 
					{
						new TargetTableInfo(FillDataSet.Tables[0]),
						new TargetTableInfo(
							FillDataSet.Tables["TArtikelZusaetze"],
							string.Empty,
							new TargetTableInfo.DirectDetailsAccess(
								FillDataSet.Relations["TArtikel_TArtikelZusaetze"],
								"LEFT JOIN",
								new DBTABLE("TArtikelZusaetze"),
								ArtikelIDinTArtikel,
								new FULLYQUALIFIEDFIELD<int>("TArtikelZusaetze.ArtikelID")
							)
						),
						new TargetTableInfo(
							FillDataSet.Tables["TArtikelEinkauf"],
							"EK.",
							new TargetTableInfo.DirectDetailsAccess(
								FillDataSet.Relations["TArtikel_TArtikelEinkauf"],
								"LEFT JOIN",
								new DBTABLE("TArtikelEinkauf"),
								ArtikelIDinTArtikel,
								new FULLYQUALIFIEDFIELD<int>("TArtikelEinkauf.ArtikelID")
							)
						),
						new TargetTableInfo(
							VKPrices,
							1,
							VKPricesGroup,
							"VK.",
							"1",
							new TargetTableInfo.DirectDetailsWithExtraIDAccess(
								RelationVKGroup,
								VKPricesGroup,
								1,
								"LEFT JOIN",
								PriceGroupTable,
								ArtikelIDinTArtikel,
								ArtikelIDinPriceGroup,
								PriceGroupChoice
							)
						),
						new TargetTableInfo(
							VKPrices,
							2,
							VKPricesGroup,
							"VK.",
							"2",
							new TargetTableInfo.DirectDetailsWithExtraIDAccess(
								RelationVKGroup,
								VKPricesGroup,
								2,
								"LEFT JOIN",
								PriceGroupTable,
								ArtikelIDinTArtikel,
								ArtikelIDinPriceGroup,
								PriceGroupChoice
							)
						),
						new TargetTableInfo(
							VKPrices,
							3,
							VKPricesGroup,
							"VK.",
							"3",
							new TargetTableInfo.DirectDetailsWithExtraIDAccess(
								RelationVKGroup,
								VKPricesGroup,
								3,
								"LEFT JOIN",
								PriceGroupTable,
								ArtikelIDinTArtikel,
								ArtikelIDinPriceGroup,
								PriceGroupChoice
							)
						),
						new TargetTableInfo(
							VKPrices,
							4,
							VKPricesGroup,
							"VK.",
							"4",
							new TargetTableInfo.DirectDetailsWithExtraIDAccess(
								RelationVKGroup,
								VKPricesGroup,
								4,
								"LEFT JOIN",
								PriceGroupTable,
								ArtikelIDinTArtikel,
								ArtikelIDinPriceGroup,
								PriceGroupChoice
							)
						),
						new TargetTableInfo(
							VKPrices,
							5,
							VKPricesGroup,
							"VK.",
							"5",
							new TargetTableInfo.DirectDetailsWithExtraIDAccess(
								RelationVKGroup,
								VKPricesGroup,
								5,
								"LEFT JOIN",
								PriceGroupTable,
								ArtikelIDinTArtikel,
								ArtikelIDinPriceGroup,
								PriceGroupChoice
							)
						)
					}
				;
			}
			// Returns the cached array, also when the base call above ran again.
			return TTInfo;
		}
	}
}
