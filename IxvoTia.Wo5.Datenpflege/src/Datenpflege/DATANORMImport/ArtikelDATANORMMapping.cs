/*
 * Defines the target tables for an article DATANORM import and builds their list only once. It has
 * the article main table, its extras and purchase tables, and one entry per sales-price group 1 to
 * 5. Each detail entry carries the fill data set relation and a LEFT JOIN from the article's
 * ArtikelID to the detail table's ArtikelID. The price-group entries also join on the price-group
 * choice ID, so all five reuse one table and tell their rows apart by group number.
 */
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.OfficeKit.ImportFramework;
using IxvoTia.OfficeKit.Shared;
using IxvoTia.Wo5.GUITools;
using SimmoTech.Utils.Data;
using System.Data;

namespace IxvoTia.Wo5.Datenpflege.DATANORMImport
{
    public sealed class ArtikelDATANORMMapping : IxvoTia.OfficeKit.ImportFramework.ImportMapping
    {
        private TargetTableInfo[] TTInfo;
        public ArtikelDATANORMMapping(ArtikelDATANORMSession Owner, string Header)
            : base(Owner, Header)
        { }
        protected override TargetTableInfo[] GetMappingTargetTableInfos(FastSerializableDataSet FillDataSet)
        {
            // The base method is called on every request, but its return value is ignored in
            // favour of the cached list.
            base.GetMappingTargetTableInfos(FillDataSet);
            // The list is built only on the first call and later calls return the same array, so a
            // different FillDataSet passed later does not change it.
            if (this.TTInfo == null)
            {
                // TArtikel.ArtikelID is the master-side field of every join below, not only the
                // one to TArtikelZusaetze.
                var Artikel2ArtikelZusaetze = new FULLYQUALIFIEDFIELD<int>("TArtikel.ArtikelID");
                DataTable ArtikelPreisVK = FillDataSet.Tables["TArtikelPreisVK"];
                DataColumn Preisgruppe = DataColumnParser.FindColumn("ArtikelPreisGruppe", ArtikelPreisVK);
                DataRelation TArtikel_TArtikelPreisVK = FillDataSet.Relations["TArtikel_TArtikelPreisVK"];
                DBTABLE TABLE_ArtikelPreisVK = new DBTABLE("TArtikelPreisVK");
                var ArtikelPreisVK_ArtikelID = new FULLYQUALIFIEDFIELD<int>("TArtikelPreisVK.ArtikelID");
                var ArtikelPreisVK_Preisgruppe_FixedChoiceID = new FULLYQUALIFIEDFIELD<int>("TArtikelPreisVK.Preisgruppe_FixedChoiceID");
                // Index 0 is the fill data set's first table. The prefixes are "" for extras,
                // "EK." for purchase and "VK." for sales prices. The five price-group entries
                // differ only in the numbers 1 to 5, passed twice as an int and once as a string.
                this.TTInfo = new TargetTableInfo[]{
              new TargetTableInfo(FillDataSet.Tables[0])
              ,new TargetTableInfo(FillDataSet.Tables["TArtikelZusaetze"],"",new TargetTableInfo.DirectDetailsAccess(FillDataSet.Relations["TArtikel_TArtikelZusaetze"],"LEFT JOIN",new DBTABLE("TArtikelZusaetze"),Artikel2ArtikelZusaetze,new FULLYQUALIFIEDFIELD<int>("TArtikelZusaetze.ArtikelID")))
              ,new TargetTableInfo(FillDataSet.Tables["TArtikelEinkauf"],"EK.",new TargetTableInfo.DirectDetailsAccess(FillDataSet.Relations["TArtikel_TArtikelEinkauf"],"LEFT JOIN",new DBTABLE("TArtikelEinkauf"),Artikel2ArtikelZusaetze,new FULLYQUALIFIEDFIELD<int>("TArtikelEinkauf.ArtikelID")))
              ,new TargetTableInfo(ArtikelPreisVK,1,Preisgruppe,"VK.","1",new TargetTableInfo.DirectDetailsWithExtraIDAccess(TArtikel_TArtikelPreisVK,Preisgruppe,1,"LEFT JOIN",TABLE_ArtikelPreisVK,Artikel2ArtikelZusaetze,ArtikelPreisVK_ArtikelID,ArtikelPreisVK_Preisgruppe_FixedChoiceID))
              ,new TargetTableInfo(ArtikelPreisVK,2,Preisgruppe,"VK.","2",new TargetTableInfo.DirectDetailsWithExtraIDAccess(TArtikel_TArtikelPreisVK,Preisgruppe,2,"LEFT JOIN",TABLE_ArtikelPreisVK,Artikel2ArtikelZusaetze,ArtikelPreisVK_ArtikelID,ArtikelPreisVK_Preisgruppe_FixedChoiceID))
              ,new TargetTableInfo(ArtikelPreisVK,3,Preisgruppe,"VK.","3",new TargetTableInfo.DirectDetailsWithExtraIDAccess(TArtikel_TArtikelPreisVK,Preisgruppe,3,"LEFT JOIN",TABLE_ArtikelPreisVK,Artikel2ArtikelZusaetze,ArtikelPreisVK_ArtikelID,ArtikelPreisVK_Preisgruppe_FixedChoiceID))
              ,new TargetTableInfo(ArtikelPreisVK,4,Preisgruppe,"VK.","4",new TargetTableInfo.DirectDetailsWithExtraIDAccess(TArtikel_TArtikelPreisVK,Preisgruppe,4,"LEFT JOIN",TABLE_ArtikelPreisVK,Artikel2ArtikelZusaetze,ArtikelPreisVK_ArtikelID,ArtikelPreisVK_Preisgruppe_FixedChoiceID))
              ,new TargetTableInfo(ArtikelPreisVK,5,Preisgruppe,"VK.","5",new TargetTableInfo.DirectDetailsWithExtraIDAccess(TArtikel_TArtikelPreisVK,Preisgruppe,5,"LEFT JOIN",TABLE_ArtikelPreisVK,Artikel2ArtikelZusaetze,ArtikelPreisVK_ArtikelID,ArtikelPreisVK_Preisgruppe_FixedChoiceID))
             };
            }
            return this.TTInfo;
        }
    }
}
