/*
 * Import session for article detail rows: it carries the MWSt rate and Einheit that the worker
 * writes into rows lacking those values, keeps the persisted global settings handed in by the
 * caller, and creates the article mapping; its other overrides defer entirely to the base session.
 */
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.DataBase;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.ImportFramework;
using IxvoTia.OfficeKit.Plugin;
using static IxvoTia.OfficeKit.Plugin.SettingsManager;
using IxvoTia.OfficeKit.Remoting;
using SimmoTech.Utils.Data;
using System.Data;
using System.Windows.Forms;

namespace IxvoTia.Wo5.Vorgang.ArtikelImport
{
    public sealed class ArtikelImportSession : ImportSession
    {
        public decimal MWSt { get; set; }
        /// <summary>
        /// When null, the worker writes no default unit into imported rows.
        /// </summary>
        public string Einheit { get; set; }
        public SettingsDictionaryContainer GlobalSettings { get; private set; }
        /// <summary>
        /// The cast expects the base mapping to be the ArtikelImportMapping returned by
        /// CreateMappingInfrastructure.
        /// </summary>
        public ArtikelImportMapping Mapping { get { return (ArtikelImportMapping)base.Mapping; } }

        public ArtikelImportSession(TargetAccess TargetAccess, SettingsDictionaryContainer PersistedGlobalSettings)
            : base(TargetAccess)
        {
            GlobalSettings = PersistedGlobalSettings;
        }

        protected override bool UseImportDataSetColumn4Mapping(DataColumn Column)
        {
            return base.UseImportDataSetColumn4Mapping(Column);
        }

        protected override ImportMapping CreateMappingInfrastructure()
        {
            return new ArtikelImportMapping(this, "OfficeFreund - IMPORTMAPPING VORGANG DETAIL");
        }

        protected override void CreateExtraImportColumns()
        {
            base.CreateExtraImportColumns();
        }

        protected override void PublishTablesAndFields(bool IsRefresh)
        {
            base.PublishTablesAndFields(IsRefresh);
        }
    }
}
