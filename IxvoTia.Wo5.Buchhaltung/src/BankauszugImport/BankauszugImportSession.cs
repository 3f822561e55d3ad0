/*
 * Import session for bank statements. It holds an MWSt value, a unit text and the persisted global
 * settings passed in at construction. It creates its mapping as a BankauszugImportMapping, which
 * the Mapping property casts back to that type. The remaining overrides only defer to the base
 * class.
 */
using IxvoTia.OfficeKit.ImportFramework;
using static IxvoTia.OfficeKit.Plugin.SettingsManager;
using IxvoTia.OfficeKit.Shared;
using System.Data;

namespace IxvoTia.Wo5.Buchhaltung.BankauszugImport {
	public sealed class BankauszugImportSession : ImportSession {
		public decimal MWSt { get; set; }
		public string Einheit { get; set; }
		public SettingsDictionaryContainer GlobalSettings { get; private set; }

		public BankauszugImportSession(TargetAccess TargetAccess, SettingsDictionaryContainer PersistedGlobalSettings) : base(TargetAccess) {
			this.GlobalSettings = PersistedGlobalSettings;
		}

		protected override bool UseImportDataSetColumn4Mapping(System.Data.DataColumn Column) {
			return base.UseImportDataSetColumn4Mapping(Column);
		}

		protected override ImportMapping CreateMappingInfrastructure() {
			return new BankauszugImportMapping(this, "OfficeFreund - IMPORTMAPPING BANKAUSZUG");
		}

		protected override void CreateExtraImportColumns() {
			base.CreateExtraImportColumns();
		}

		protected override void PublishTablesAndFields(bool IsRefresh) {
			base.PublishTablesAndFields(IsRefresh);
		}

		/// <summary>
		/// The cast relies on the base mapping having come from CreateMappingInfrastructure above.
		/// </summary>
		public new BankauszugImportMapping Mapping {
			get { return (BankauszugImportMapping)base.Mapping; }
		}
	}
}
