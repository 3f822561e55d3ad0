/*
 * Serves as the import target for article rows pasted into an article grid. It builds an in-memory
 * TVorgangDetail table matching the grid's columns, plus copies of two lookup tables taken from
 * the dataset bound to the grid. On write it passes every row of that table to the
 * ArtikelGridHelper to paste, then has it report the insert and error counts. Nothing is read from
 * a database, so requesting target data always yields a new empty set, and the alias map simply
 * maps each column to itself.
 */
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Data.Conditions.Compare;
using IxvoTia.OfficeKit.ImportFramework;
using static IxvoTia.OfficeKit.Plugin.DbManager;
using IxvoTia.Wo5.GUITools;
using IxvoTia.Wo5.GUITools.ArtikelGridHelpers;
using SimmoTech.Utils.Data;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace IxvoTia.Wo5.Vorgang.ArtikelImport
{
    class TargetAccess_VorgangDiskret : TargetAccess
    {
        internal ArtikelGridHelper AGH { get; set; }

        public TargetAccess_VorgangDiskret(ArtikelGridHelper AGH)
        {
            this.AGH = AGH;
        }

        public override FastSerializableDataSet GetEmptyTargetDataSet()
        {
            FastSerializableDataSet set = new FastSerializableDataSet();

            DataTable table = new DataTable("TVorgangDetail");
            table.Columns.AddRange(new DataColumn[]
            {
                new DataColumn("VorgangDetailID" , typeof(int)),
                new DataColumn("Artikel Nr" , typeof(string)),
                new DataColumn("Bezeichnung" , typeof(string)),
                new DataColumn("TypID" , typeof(int)),
                new DataColumn("Einheit" , typeof(string)),
                new DataColumn("MWSt" , typeof(decimal)),
                new DataColumn("ArtikelID" , typeof(int)),
                new DataColumn("Brutto" , typeof(decimal)),
                new DataColumn("Netto" , typeof(decimal)),
                new DataColumn("Preis" , typeof(decimal)),
                new DataColumn("Abzug" , typeof(decimal)),
                new DataColumn("Anzahl" , typeof(decimal)),
                new DataColumn("BerechnungsGruppeID" , typeof(int)),
                new DataColumn("Position" , typeof(string)),
            });

            // The ID column auto-increments and is the primary key, so imported rows get distinct
            // IDs without the source supplying any.
            table.Columns[0].AutoIncrement = true;
            table.Columns[0].Unique = true;           
            table.PrimaryKey = new DataColumn[] { table.Columns[0] };

            set.Tables.Add(table);

            // The cast requires the grid's DataSource to be a BindingSource, and the attached
            // table's DataSet must be a FastSerializableDataSet.
            DataTable originalTable = DataTableInBindingSourceTools.GetAttachedDataTable((BindingSource)AGH.ArtikelGrid.DataSource);

            // Einfügen der notwendigen FixedChoice tabellen
            DataSet f = (FastSerializableDataSet)originalTable.DataSet;

            DataTable TVorgangDetailTyp_FixedChoice = f.Tables["TVorgangDetailTyp_FixedChoice"];
            DataTable TBerechnungsGruppe_FixedChoice = f.Tables["TBerechnungsGruppe_FixedChoice"];

            // Copies are added because a DataTable can belong to only one DataSet, and adding the
            // grid's own tables would throw.
            set.Tables.Add(TVorgangDetailTyp_FixedChoice.Copy());
            set.Tables.Add(TBerechnungsGruppe_FixedChoice.Copy());

            return set;
        }

        public override bool WriteDataSetToTarget(FastSerializableDataSet TargetDataSet, DbCallbackMessage[] Callbacks)
        {
            // Select() with no filter returns all rows of table 0, which is TVorgangDetail because
            // it was added first.
            DataRow[] rows = TargetDataSet.Tables[0].Select();

            AGH.PasteCopiedRows(rows, out int insertCount, out int errorCount, true);
            AGH.NotifyInsertErrors(insertCount, errorCount);

            // Returns true whatever errorCount is, so failures surface only through
            // NotifyInsertErrors.
            return true;
        }

        /// <summary>
        /// Static cache, filled from the first TargetDataTable passed and then shared by all
        /// instances, so later tables with other columns still get the first map.
        /// </summary>
        static Dictionary<string, string> _AliasToDbFieldDictionary = null;
        public override Dictionary<string, string> GetAliasToDbFieldDictionary(DataTable TargetDataTable)
        {
            if (_AliasToDbFieldDictionary == null)
            {
                _AliasToDbFieldDictionary = new Dictionary<string, string>();
                foreach (DataColumn col in TargetDataTable.Columns)
                {
                    _AliasToDbFieldDictionary[col.ColumnName] =
                        col.ColumnName;
                }
            }
            return _AliasToDbFieldDictionary;
        }

        /// <summary>
        /// The WHERE filter is ignored and a newly built empty set is returned.
        /// </summary>
        public override FastSerializableDataSet GetTargetDataSet(IN<int> WHERE)
        {
            return GetEmptyTargetDataSet();
        }
    }
}
