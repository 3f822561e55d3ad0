/*
 * Target of the bank statement import without a database. It offers an empty in-memory TBankauszug
 * table as the target shape, and also returns that empty table when asked for existing data. On
 * write, it hands the table's rows to the grid access object, which pastes them and reports the
 * error counts.
 */
using IxvoTia.OfficeKit.Data.Conditions;
using SimmoTech.Utils.Data;
using static IxvoTia.OfficeKit.Plugin.DbManager;
using IxvoTia.OfficeKit.ImportFramework;
using System;
using System.Collections.Generic;
using System.Data;

namespace IxvoTia.Wo5.Buchhaltung.BankauszugImport {

	internal class TargetAccess_OffenePostenAbgleich : TargetAccess {

		internal IBankauszugGridAccess AGH { get; set; }

		public TargetAccess_OffenePostenAbgleich(IBankauszugGridAccess AGH) {
			this.AGH = AGH;
		}

		public override FastSerializableDataSet GetEmptyTargetDataSet() {
			FastSerializableDataSet TargetDataSet = new FastSerializableDataSet();
			var ArtikelTi = new DataTable("TBankauszug");
			ArtikelTi.Columns.AddRange(new DataColumn[] {
				new DataColumn("BankauszugID", typeof(int)),
				new DataColumn("Datum", typeof(DateTime)),
				new DataColumn("Verwendungszweck", typeof(string)),
				new DataColumn("Empfänger 1", typeof(string)),
				new DataColumn("Empfänger 2", typeof(string)),
				new DataColumn("Betrag", typeof(decimal)),
				new DataColumn("Währung", typeof(string))
			});
			// BankauszugID is an auto-increment unique primary key. Each added row therefore gets
			// the next ID, starting at the DataTable default seed of 0 and stepping by 1.
			ArtikelTi.Columns[0].AutoIncrement = true;
			ArtikelTi.Columns[0].Unique = true;
			ArtikelTi.PrimaryKey = new DataColumn[] { ArtikelTi.Columns[0] };
			TargetDataSet.Tables.Add(ArtikelTi);
			return TargetDataSet;
		}

		public override bool WriteDataSetToTarget(FastSerializableDataSet TargetDataSet, DbCallbackMessage[] Callbacks) {
			// Select() without a filter returns every row of the first table that is not deleted.
			DataRow[] rows = TargetDataSet.Tables[0].Select();
			int err, noerr;
			AGH.PasteCopiedRows(rows, out err, out noerr, true);
			AGH.NotifyInsertErrors(err, noerr);
			// Returns true whatever error counts the paste produced.
			return true;
		}

		private static Dictionary<string, string> _AliasToDbFieldDictionary;

		/// <summary>
		/// The alias map is built once from the table passed on the first call and then shared by
		/// every instance through the static field. Each alias maps to the identical column name.
		/// </summary>
		public override Dictionary<string, string> GetAliasToDbFieldDictionary(DataTable TargetDataTable) {
			if (_AliasToDbFieldDictionary == null) {
				_AliasToDbFieldDictionary = new Dictionary<string, string>();
				foreach (DataColumn col in TargetDataTable.Columns) {
					_AliasToDbFieldDictionary[col.ColumnName] = col.ColumnName;
				}
			}
			return _AliasToDbFieldDictionary;
		}

		public override FastSerializableDataSet GetTargetDataSet(OfficeKit.Data.Conditions.Compare.IN<int> WHERE) {
			return GetEmptyTargetDataSet();
		}
	}
}
