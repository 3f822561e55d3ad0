/*
 * Describes how imported article rows map onto their target: the first table of the fill data set
 * is the only target, its TargetTableInfo is built on the first request and the same array is
 * reused afterwards, and the lookup for existing records always yields an empty array.
 */
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.DataBase;
using IxvoTia.OfficeKit.ImportFramework;
using IxvoTia.OfficeKit.Plugin;
using static IxvoTia.OfficeKit.Plugin.SettingsManager;
using SimmoTech.Utils.Data;
using System.Data;

namespace IxvoTia.Wo5.Vorgang.ArtikelImport
{
    public sealed class ArtikelImportMapping : ImportMapping
    {
        private TargetTableInfo[] TTInfo;

        public ArtikelImportMapping(ArtikelImportSession Owner, string Header)
            : base(Owner, Header) { }
        
        protected override TargetTableInfo[] GetMappingTargetTableInfos(FastSerializableDataSet FillDataSet)
        {
            // The base call runs on every request, even when the cached array is returned.
            base.GetMappingTargetTableInfos(FillDataSet);
            if (TTInfo == null)
            {
                TTInfo = new TargetTableInfo[] { new TargetTableInfo(((DataSet)FillDataSet).Tables[0]) };
            }
            return TTInfo;
        }

        public override object[] FindAllExisting(IDbAccessHelpers Db, int[] Used2TargetTable, DataTable[] UsedSyncTables, string[][] UsedDbFields, object[][] UsedVals)
        {
            return new object[0];
        }
    }
}
