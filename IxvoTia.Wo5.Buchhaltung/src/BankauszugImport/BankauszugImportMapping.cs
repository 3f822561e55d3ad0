/*
 * Import mapping for bank statements. It targets only the first table of the fill data set and
 * reports no existing target rows to match imported rows against.
 */
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.ImportFramework;
using IxvoTia.OfficeKit.Shared;
using SimmoTech.Utils.Data;
using System.Data;
using System.Windows.Forms;

namespace IxvoTia.Wo5.Buchhaltung.BankauszugImport {
	public sealed class BankauszugImportMapping : ImportMapping {

		public BankauszugImportMapping(BankauszugImportSession Owner, string Header)
			: base(Owner, Header) {
		}

		private TargetTableInfo[] TTInfo;
		protected override TargetTableInfo[] GetMappingTargetTableInfos(FastSerializableDataSet FillDataSet) {
			base.GetMappingTargetTableInfos(FillDataSet);
			// The target table info is built on the first call and reused afterwards, even if a
			// different data set is passed later.
			if (TTInfo == null) {
				TTInfo = new TargetTableInfo[] { new TargetTableInfo(FillDataSet.Tables[0]) };
			}
			return TTInfo;
		}

		public override object[] FindAllExisting(IDbAccessHelpers Db, int[] Used2TargetTable, DataTable[] UsedSyncTables, string[][] UsedDbFields, object[][] UsedVals) {
			return new object[0];
		}

	}
}
