/*
 * Sets up an article DATANORM import session on top of the group-aware import session. It adds an
 * int article-type column with default 1 to the import table and keeps that column out of the
 * mapping. It ties the column to a filtered copy of the article-type choice table. When tables and
 * fields are published, it provides sorted binding sources for VAT and unit choices and reads the
 * rounding places from the global settings. The mapping is the DATANORM article mapping created in
 * CreateMappingInfrastructure.
 */
using IxvoTia.OfficeKit.ImportFramework;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.Wo5.GUITools;
using SimmoTech.Utils.Data;
using System;
using System.Data;

namespace IxvoTia.Wo5.Datenpflege.DATANORMImport
{
    public sealed class ArtikelDATANORMSession : IxvoTia.OfficeKit.ImportFramework.ImportSession_GroupSupport
    {
        protected const string ColumnName_TypeColumn = "_vw_Artikeltyp_FixedChoiceID";
        public ArtikelDATANORMSession(IxvoTia.OfficeKit.ImportFramework.TargetAccess TargetAccess, IxvoTia.OfficeKit.Plugin.SettingsManager.SettingsDictionaryContainer PersistedGlobalSettings)
            : base(TargetAccess)
        {
            // Besides the settings, the constructor sets the group choice table and key column
            // names used by the group support of the base session.
            GlobalSettings = PersistedGlobalSettings;
            TableName_GroupFixedChoice = "TArtikelGruppe_FixedChoice";
            ColumnName_GroupPrimaryKey = "ArtikelGruppe_FixedChoiceID";
        }
        public DataColumn TypeColumn { get; set; }
        protected override bool UseImportDataSetColumn4Mapping(DataColumn Column)
        {
            // TypeColumn is dereferenced here, so it must already be set when the base class asks
            // about columns; it is never offered as a mapping source.
            return base.UseImportDataSetColumn4Mapping(Column) && this.TypeColumn.Equals(Column) == false;
        }
        protected override ImportMapping CreateMappingInfrastructure()
        {
            return new ArtikelDATANORMMapping(this, "OfficeFreund - IMPORTMAPPING DATANORM");
        }
        protected override void CreateExtraImportColumns()
        {
            base.CreateExtraImportColumns();
            DataTable ImportTable = ImportDataSet.Tables[0];
            // Each import row starts with type 1, which stays available because the filter in
            // PublishTablesAndFields does not remove ID 1.
            TypeColumn = new DataColumn(ColumnName_TypeColumn, typeof(int));
            TypeColumn.DefaultValue = 1;
            ImportTable.Columns.Add(TypeColumn);
        }
        protected override void PublishTablesAndFields(bool IsRefresh)
        {
            if (IsRefresh == false)
            {
                // Works on a copy so that removing types 2, 3, 4, 5, 6 and 8 leaves the fill data
                // set's own table untouched.
                var ArtikelTyp_FixedChoiceCopy = FillDataSet.Tables["TArtikelTyp_FixedChoice"].Copy();
                foreach (DataRow row in ArtikelTyp_FixedChoiceCopy.Select("[ArtikelTyp_FixedChoiceID] IN(2,3,4,5,6,8)"))
                    ArtikelTyp_FixedChoiceCopy.Rows.Remove(row);
                this.ImportDataSet.Tables.Add(ArtikelTyp_FixedChoiceCopy);
                // Makes the filtered type table the parent of TypeColumn, so type values in the
                // import table refer to the remaining types. This runs only on the first call,
                // because adding the same table or relation a second time would fail.
                this.ImportDataSet.Tables[0].ParentRelations.Add(DbManager.EnsurePrimaryKey(ArtikelTyp_FixedChoiceCopy, false)[0], TypeColumn);
            }
            var MWSt_Table = this.FillDataSet.Tables["TArtikelMWSt_FixedChoice"];
            // The VAT and unit binding sources are rebuilt on every call, including refreshes, and
            // both are sorted by Bezeichnung.
            this.MWStBS = new OKBindingSource(MWSt_Table, null);
            this.MWStBS.Sort = "[Bezeichnung]";
            this.MWStBS_DisplayMember = "Bezeichnung";
            this.MWStBS_ValueMember = "ArtikelMWSt_FixedChoiceID";
            var EinheitTable = this.FillDataSet.Tables["TArtikelEinheit_FixedChoice"];
            this.EinheitBS = new OKBindingSource(EinheitTable, null);
            this.EinheitBS.Sort = "[Bezeichnung]";
            this.EinheitBS_DisplayMember = "Bezeichnung";
            this.EinheitBS_ValueMember = "ArtikelEinheit_FixedChoiceID";
            // The rounding places are read only on the first call, so a value set later through
            // the property survives a refresh; the int setting is stored as a decimal.
            if (IsRefresh == false)
                this.Nachkommastellen = (int)this.GlobalSettings[IxvoTia.OfficeKit.Plugin.SettingsManager.GlobalSetting.Calculation_RoundingDecimalPlaceBasicItem];
            // The base class publishes last, after the type table, the binding sources and the
            // rounding places are in place.
            base.PublishTablesAndFields(IsRefresh);
        }
        public OKBindingSource MWStBS { get; private set; }
        public string MWStBS_ValueMember { get; private set; }
        public string MWStBS_DisplayMember { get; private set; }
        public OKBindingSource EinheitBS { get; private set; }
        public string EinheitBS_DisplayMember { get; private set; }
        public string EinheitBS_ValueMember { get; private set; }
        public decimal Nachkommastellen { get; set; }
        public int MWSt { get; set; }
        public int Einheit { get; set; }
        public IxvoTia.OfficeKit.Plugin.SettingsManager.SettingsDictionaryContainer GlobalSettings { get; private set; }
        /// <summary>
        /// Hides the base Mapping with the typed mapping; the cast holds because
        /// CreateMappingInfrastructure returns an ArtikelDATANORMMapping.
        /// </summary>
        public new ArtikelDATANORMMapping Mapping { get { return (ArtikelDATANORMMapping)base.Mapping; } }
    }
}
