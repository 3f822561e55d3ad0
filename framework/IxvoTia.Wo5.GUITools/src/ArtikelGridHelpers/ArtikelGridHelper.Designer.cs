using System.Data;
using System.Windows.Forms;
using System.Text;
using System.Collections.Generic;
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Memento;
using IxvoTia.OfficeKit.Data.Conditions.Compare;
using IxvoTia.OfficeKit.Data.Conditions.Logic;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.Wo5.Constants;
using System.ComponentModel.Design;
using IxvoTia.OfficeKit.Shared;
using static IxvoTia.OfficeKit.Shared.DataBaseSearch;
using IxvoTia.OfficeKit.Remoting.Data;
using SimmoTech.Utils.Serialization;

namespace IxvoTia.Wo5.GUITools.ArtikelGridHelpers
{
    public partial class ArtikelGridHelper
    {

        public string CreateFilter(AutoGenerateNumbersFilter Filter)
        {

            System.Data.DataTable Table = DataTableInBindingSourceTools.GetAttachedDataTable((BindingSource)DGVArtikel.DataSource);

            if (Filter == AutoGenerateNumbersFilter.VisibleRows)
            {
                System.Data.DataColumn dcSichtbar = DataColumnParser.FindColumn("Sichtbar", Table);
                return string.Format("[{0}]={1}", dcSichtbar.ColumnName, bool.TrueString);
            }
            else
            {

                //Write a cool query :P

                DataColumnParser.ColumnMappingDictionary ColumnMapping = DataColumnParser.GetMappingDictionary(Table);
                List<SqlConditionObject<int>> InValues = new List<SqlConditionObject<int>>();

                foreach (EnumProperties<AutoGenerateNumbersFilter> Item in EnumProperties<AutoGenerateNumbersFilter>.GetAll())
                {
                    if ((Item.Enum & Filter) == (Item.Enum))
                    {
                        switch (Item.Enum)
                        {
                            case AutoGenerateNumbersFilter.PositionText | AutoGenerateNumbersFilter.VisibleRows: continue;
                            case AutoGenerateNumbersFilter.OnlyEmptyCells | AutoGenerateNumbersFilter.VisibleRows: continue;
                            case AutoGenerateNumbersFilter.OnlyEmptyCells | AutoGenerateNumbersFilter.Artikel: continue;
                            case AutoGenerateNumbersFilter.OnlyEmptyCells | AutoGenerateNumbersFilter.FreierArtikel: continue;
                            case AutoGenerateNumbersFilter.Default: continue;

                            case AutoGenerateNumbersFilter.Artikel:
                                InValues.Add(new LITERAL<int>(1));
                                continue;

                            case AutoGenerateNumbersFilter.FreierArtikel:
                                InValues.Add(new LITERAL<int>(3));
                                InValues.Add(new LITERAL<int>(8));
                                continue;

                            case AutoGenerateNumbersFilter.AlternativArtikel:
                                InValues.Add(new LITERAL<int>(2));
                                continue;

                            case AutoGenerateNumbersFilter.FreiText:
                                InValues.Add(new LITERAL<int>(4));
                                InValues.Add(new LITERAL<int>(7));
                                continue;

                            case AutoGenerateNumbersFilter.Zwischensumme:
                                InValues.Add(new LITERAL<int>(5));
                                InValues.Add(new LITERAL<int>(11));
                                continue;
                                
                            default: continue;
                        }
                    }
                }

                if (InValues.Count > 0)
                {
                    System.Data.DataColumn dcSichtbar = ColumnMapping["Sichtbar"];
                    System.Data.DataColumn dcRowType = ColumnMapping["Typ"];

                    if (dcSichtbar == null) throw new NullReferenceException("Sichtbar Column kann nicht gefunden werden!");
                    if (dcRowType == null) throw new NullReferenceException("RowTyp Column kann nicht gefunden werden!");

                    AND FilterExpression = new AND(
                        new EQUAL<eBit>(new DBFIELD<eBit>(dcSichtbar.ColumnName), (SqlConditionObject<eBit>)CONST_LITERAL.TRUE_BIT),
                        new IN<int>(new DBFIELD<int>(dcRowType.ColumnName), new SqlConditionObjectArray<int>(InValues.ToArray()))
                    );

                    return FilterExpression.Render<EXPRESSION_RenderingAttribute>(new StringBuilder(), null, null).ToString();
                }
                else
                {
                    return bool.FalseString;
                }
            }
        }


        public void FillMissingPosNumbers(AutoGenerateNumbersFilter Filter,int v)
        {
            string sFilter = CreateFilter(Filter);
            System.Data.DataTable Table = DataTableInBindingSourceTools.GetAttachedDataTable((BindingSource)DGVArtikel.DataSource);
            System.Data.DataColumn PosCol = DataColumnParser.FindColumn("Position", Table);
            IndexedRow[] ResultRows = Table.Select(sFilter, okGridRowSortingArtikel.SortingColumnName, DataViewRowState.CurrentRows)
                                           .Select((System.Data.DataRow r, int i) => new IndexedRow(i, r))
                                           .Where(a => string.IsNullOrEmpty(a.row.GetValue<string>(PosCol)))
                                           .ToArray();

            bool UsePoints = ResultRows.Length > 1;

            for (int i = 0; i < ResultRows.Length; i++)
            {
                ResultRows[i].row[PosCol] = (UsePoints) ? string.Format("0.{0}", i + 1) : "0";
            }

        }


        public void AutoGeneratePosNumbers(AutoGenerateNumbersFilter Filter, int CountOffset)
        {
            AutoGeneratePosNumbers(Filter, (string)null, CountOffset);
        }


        public void AutoGeneratePosNumbers(AutoGenerateNumbersFilter Filter, string PositionsFormat, int CountOffset)
        {
            AutoGeneratePosNumbers(CreateFilter(Filter), PositionsFormat, CountOffset);
        }


        public void AutoGeneratePosNumbers(string Filter, string PositionsFormat, int CountOffset)
        {
            System.Data.DataTable Table              = DataTableInBindingSourceTools.GetAttachedDataTable((BindingSource)DGVArtikel.DataSource);
            System.Data.DataRow[] ResultRows         = Table.Select(Filter, okGridRowSortingArtikel.SortingColumnName, DataViewRowState.CurrentRows);
            System.Data.DataColumn PosCol = DataColumnParser.FindColumn("Position", Table);

            if (PosCol == null) throw new NullReferenceException("Automatisches Generieren von Positionsnummern ist nicht möglich: Die Spalte Position existiert nicht!");

            if (PositionsFormat == null) PositionsFormat = "{0}";

            int counter = CountOffset;
            foreach (System.Data.DataRow t in ResultRows)
            {
                t[PosCol] = string.Format(PositionsFormat, counter++);
            }

        }



        /// <summary>
        /// Ruft am Ende von einem Suchvorgang von OKDataBaseSearch (Suche nach Artikel / Position) das Event "NotifyDataChange" auf.
        /// Wird vom Parent-Plugin am die ICurrentObjectNotification geleitet, so dass ein gipvtes Object auch angezeigt werden kann! 
        /// </summary>
        private void SetDirty()
        {
            if (NotifyDataChange != null) NotifyDataChange(this, EventArgs.Empty);
        }

        /// <summary>
        /// Wird ausgelößt, wenn eine Datenänderung aufgetreten ist!
        /// </summary>
        public event EventHandler NotifyDataChange;



        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);

            if (disposing)
            {
                // Remove the handle to the plugin container, so it can be recollected if it's not in used any more
                PCS = null;
            }
        }


        [Serializable]
        private sealed partial class ClipboardRowData : ISerializable, IOwnedDataSerializableAndRecreatable, ISerializationDataNesting
        {

            private const int DefaultPreisgruppe = 1;

            public bool Netto = true;
            public bool Einkauf = false;
            public int Preisgruppe = DefaultPreisgruppe;

            public DataTable SourceTable;

            private const int HasData = 1; private const int IsEK = 2; private const int IsNetto = 4; private const int HasPreisgruppe = 8;


            public ClipboardRowData()
            {
            }

            private BitVector32 GetContext()
            {
                return new BitVector32()
                {
                    [HasData] = SourceTable != null && SourceTable.Select().Length > 0,
                    [IsEK] = Einkauf,
                    [IsNetto] = Netto,
                    [HasPreisgruppe] = Preisgruppe != DefaultPreisgruppe
                };
            }

            public void SerializeOwnedData(SimmoTech.Utils.Serialization.SerializationWriter writer, object context)
            {
                BitVector32 ctx = GetContext();
                writer.WriteOptimized(ctx);

                if (ctx[HasData])
                {
                    writer.WriteOptimized(SourceTable.TableName);
                    SimmoTech.Utils.Data.AdoNetHelper.SerializeDataSet(SourceTable.DataSet, writer);
                }

                if (ctx[HasPreisgruppe])
                {
                    writer.WriteOptimized(Preisgruppe);
                }
            }

            public void DeserializeOwnedData(SimmoTech.Utils.Serialization.SerializationReader reader, object context)
            {

                BitVector32 ctx = reader.ReadOptimizedBitVector32();

                Netto = ctx[IsNetto];
                Einkauf = ctx[IsEK];

                if (ctx[HasData])
                {
                    string name = reader.ReadOptimizedString();
                    SimmoTech.Utils.Data.FastSerializableDataSet ds = (SimmoTech.Utils.Data.FastSerializableDataSet)SimmoTech.Utils.Data.AdoNetHelper.DeserializeDataSet(new SimmoTech.Utils.Data.FastSerializableDataSet(), reader);
                    SourceTable = ds.Tables[name];
                }

                if (ctx[HasPreisgruppe])
                {
                    Preisgruppe = reader.ReadOptimizedInt32();
                }
            }

            // Alle Daten gehen über SerializeOwnedData; es gibt keine internen oder geschachtelten Datensätze.
            public IEnumerable<Memento.Accessor> GetInternalData()
            {
                yield break;
            }
            public IEnumerable<NestedDataGetter> GetNestedData()
            {
                yield break;
            }

            private ClipboardRowData(SerializationInfo info, StreamingContext context)
            {
                using (SimmoTech.Utils.Serialization.SerializationReader reader = new SimmoTech.Utils.Serialization.SerializationReader((byte[])info.GetValue("_", typeof(byte[]))))
                {
                    this.DeserializeOwnedData(reader, context);
                }
            }
            public void GetObjectData(SerializationInfo info, StreamingContext context)
            {
                using (SimmoTech.Utils.Serialization.SerializationWriter writer = new SimmoTech.Utils.Serialization.SerializationWriter())
                {
                    SerializeOwnedData(writer, context);
                    info.AddValue("_", writer.ToArray());
                }
            }
        }




        private void InitializeComponent()
        {
            Lookup_MWSt = new OKDataBaseSearch();
            Lookup_MWSt_Definition = new OKDataBaseSearchDefinition_Lookup();
            searchTrigger_MWStLookup = new OKDataBaseSearch.SearchTrigger_DGVColumnSearchOnly();
            Lokup_Einheit = new OKDataBaseSearch();
            Lookup_Einheit_Definition = new OKDataBaseSearchDefinition_Lookup();
            searchTrigger_EinheitLookup = new OKDataBaseSearch.SearchTrigger_DGVColumnSearchOnly();
            searchTrigger_ArtikelNummer = new OKDataBaseSearch.SearchTrigger_DGVColumnSearchOnly();
            SearchDataSetDefinition_ArtikelFastDrop = new OKSearchDataSetDefinition_PluginOwned();
            SearchDataSetDefinition_ArtikelFast = new OKSearchDataSetDefinition_PluginOwned();
            searchTrigger_ArtikelBezeichnung = new OKDataBaseSearch.SearchTrigger_DGVColumnOptional();
            searchTrigger_ArtikelFull = new OKDataBaseSearch.SearchTrigger_Command();
            DataBaseSearchArtikel = new OKDataBaseSearch();
            SearchDataSetDefinitionArtikelFull = new OKSearchDataSetDefinition_PluginOwned();
            searchTrigger_ArtikelFull_Single = new OKDataBaseSearch.SearchTrigger_Command();
            searchTrigger_ArtikelFull_Combi = new OKDataBaseSearch.SearchTrigger_Command();
            SearchDataSetDefinition_ArtikelCombiFast = new OKSearchDataSetDefinition_PluginOwned();
            searchTrigger_ArtikelPreis = new OKDataBaseSearch.SearchTrigger_DGVColumnOptional();
            SearchDataSetDefinitionArtikelPreisFull = new OKSearchDataSetDefinition_PluginOwned();
            DataBaseSearch_ArtikelPreis = new OKDataBaseSearch();
            searchTrigger_ArtikelPreisNetto = new OKDataBaseSearch.SearchTrigger_DGVColumnOptional();
            searchTrigger_ArtikelPreisBrutto = new OKDataBaseSearch.SearchTrigger_DGVColumnOptional();
            ((ISupportInitialize)(Lookup_MWSt)).BeginInit();
            ((ISupportInitialize)(Lokup_Einheit)).BeginInit();
            ((ISupportInitialize)(DataBaseSearchArtikel)).BeginInit();
            ((ISupportInitialize)(DataBaseSearch_ArtikelPreis)).BeginInit();
            // 
            // Lookup_MWSt
            // 
            Lookup_MWSt.SearchDataSetConfig_Full = Lookup_MWSt_Definition;
            Lookup_MWSt.Settings.SearchType = SearchSettings.Behavior.Lookup;
            Lookup_MWSt.Trigger.Add(searchTrigger_MWStLookup);
            // 
            // Lookup_MWSt_Definition
            // 
            Lookup_MWSt_Definition.DataSetKey = "MWSt";
            Lookup_MWSt_Definition.DisplayName = null;
            Lookup_MWSt_Definition.Sorting = new string[] {
        "TArtikelMWSt_FixedChoice.Wert, A"};
            // 
            // searchTrigger_MWStLookup
            // 
            searchTrigger_MWStLookup.DropDown_MaxWidth = 200;
            searchTrigger_MWStLookup.SearchColumn = "Wert";
            searchTrigger_MWStLookup.TriggerColumnName = "MWSt";
            // 
            // Lokup_Einheit
            // 
            Lokup_Einheit.SearchDataSetConfig_Full = Lookup_Einheit_Definition;
            Lokup_Einheit.Settings.SearchType = SearchSettings.Behavior.Lookup;
            Lokup_Einheit.Trigger.Add(searchTrigger_EinheitLookup);
            // 
            // Lookup_Einheit_Definition
            // 
            Lookup_Einheit_Definition.DataSetKey = "Einheit";
            Lookup_Einheit_Definition.DisplayName = null;
            Lookup_Einheit_Definition.Sorting = new string[] {
        "TArtikelEinheit_FixedChoice.Bezeichnung, A"};
            // 
            // searchTrigger_EinheitLookup
            // 
            searchTrigger_EinheitLookup.SearchColumn = "Einheit";
            searchTrigger_EinheitLookup.TriggerColumnName = "Einheit";
            // 
            // searchTrigger_ArtikelNummer
            // 
            searchTrigger_ArtikelNummer.FastSearch = SearchDataSetDefinition_ArtikelFastDrop;
            searchTrigger_ArtikelNummer.SearchColumn = "Nummer,MatchCode,EANCode";
            searchTrigger_ArtikelNummer.TriggerColumnName = "Artikel Nr";
            searchTrigger_ArtikelNummer.UseFullSearch = false;
            searchTrigger_ArtikelNummer.SearchResultDataAvailable += SearchResultDataAvailable_ArtikelDropDown;
            searchTrigger_ArtikelNummer.BeforeSearchCall += BeforeSearchCall_Artikel;
            searchTrigger_ArtikelNummer.RequestNewPluginCreationID += RequestNewPluginID_Artikel;
            // 
            // SearchDataSetDefinition_ArtikelFastDrop
            // 
            SearchDataSetDefinition_ArtikelFastDrop.DisplayName = null;
            SearchDataSetDefinition_ArtikelFastDrop.SearchSessionName = "ArtikelSearch_FastDrop";
            SearchDataSetDefinition_ArtikelFastDrop.Sorting = new string[] {
        "TArtikel.Nummer,asc"};
            // 
            // SearchDataSetDefinition_ArtikelFast
            // 
            SearchDataSetDefinition_ArtikelFast.DisplayName = null;
            SearchDataSetDefinition_ArtikelFast.SearchSessionName = "ArtikelSearch_Fast";
            SearchDataSetDefinition_ArtikelFast.Sorting = new string[] {
        "TArtikel.Nummer,asc"};
            // 
            // searchTrigger_ArtikelBezeichnung
            // 
            searchTrigger_ArtikelBezeichnung.FastSearch = SearchDataSetDefinition_ArtikelFastDrop;
            searchTrigger_ArtikelBezeichnung.SearchColumn = "Bezeichnung";
            searchTrigger_ArtikelBezeichnung.TriggerColumnName = "Bezeichnung";
            searchTrigger_ArtikelBezeichnung.UseFullSearch = false;
            searchTrigger_ArtikelBezeichnung.SearchResultDataAvailable += SearchResultDataAvailable_ArtikelDropDown;
            searchTrigger_ArtikelBezeichnung.BeforeSearchCall += BeforeSearchCall_Artikel;
            searchTrigger_ArtikelBezeichnung.RequestNewPluginCreationID += RequestNewPluginID_Artikel;
            // 
            // searchTrigger_ArtikelFull
            // 
            searchTrigger_ArtikelFull.FastSearch = SearchDataSetDefinition_ArtikelFast;
            searchTrigger_ArtikelFull.SearchColumn = "Nummer,Bezeichnung";
            searchTrigger_ArtikelFull.UseFullSearch = false;
            searchTrigger_ArtikelFull.SearchResultDataAvailable += SearchResultDataAvailable_Artikel;
            searchTrigger_ArtikelFull.BeforeSearchCall += BeforeSearchCall_Artikel;
            searchTrigger_ArtikelFull.RequestNewPluginCreationID += RequestNewPluginID_Artikel;
            searchTrigger_ArtikelFull.RequestEditPluginCreationID += RequestEditPluginID_Artikel;
            // 
            // DataBaseSearchArtikel
            // 
            DataBaseSearchArtikel.SearchDataSetConfig_Full = SearchDataSetDefinitionArtikelFull;
            DataBaseSearchArtikel.Settings.CombiSearchColumns = new string[] {
        "Nummer,MatchCode,EANCode",
        "MatchCode,Nummer,EANCode"};
            DataBaseSearchArtikel.Settings.DropDown_Description = "";
            DataBaseSearchArtikel.Settings.DropDown_NewButtonText = "";
            DataBaseSearchArtikel.Settings.ExtraSelectionControlType = SearchSettings.ExtraSelection.Radio_Selection;
            DataBaseSearchArtikel.Settings.ExtraSelectionSettings.Selections = new string[] {
        "keine",
        "Preisgruppe 1",
        "Preisgruppe 2",
        "Preisgruppe 3",
        "Preisgruppe 4",
        "Preisgruppe 5"};
            DataBaseSearchArtikel.Settings.ExtraSelectionSettings.Title = "Preisübernahme aus";
            DataBaseSearchArtikel.Settings.HeaderText = "";
            DataBaseSearchArtikel.Settings.SearchType = SearchSettings.Behavior.Full;
            DataBaseSearchArtikel.Trigger.Add(searchTrigger_ArtikelFull);
            DataBaseSearchArtikel.Trigger.Add(searchTrigger_ArtikelFull_Single);
            DataBaseSearchArtikel.Trigger.Add(searchTrigger_ArtikelFull_Combi);
            DataBaseSearchArtikel.Trigger.Add(searchTrigger_ArtikelBezeichnung);
            DataBaseSearchArtikel.Trigger.Add(searchTrigger_ArtikelNummer);
            // 
            // SearchDataSetDefinitionArtikelFull
            // 
            SearchDataSetDefinitionArtikelFull.DisplayName = null;
            SearchDataSetDefinitionArtikelFull.SearchSessionName = "ArtikelSearch";
            SearchDataSetDefinitionArtikelFull.Sorting = null;
            // 
            // searchTrigger_ArtikelFull_Single
            // 
            searchTrigger_ArtikelFull_Single.FastSearch = SearchDataSetDefinition_ArtikelFast;
            searchTrigger_ArtikelFull_Single.SearchColumn = "Nummer,Bezeichnung";
            searchTrigger_ArtikelFull_Single.UseFullSearch = false;
            searchTrigger_ArtikelFull_Single.SearchResultDataAvailable += SearchResultDataAvailable_Artikel;
            searchTrigger_ArtikelFull_Single.BeforeSearchCall += BeforeSearchCall_Artikel;
            searchTrigger_ArtikelFull_Single.RequestNewPluginCreationID += RequestNewPluginID_Artikel;
            searchTrigger_ArtikelFull_Single.RequestEditPluginCreationID += RequestEditPluginID_Artikel;
            // 
            // searchTrigger_ArtikelFull_Combi
            // 
            searchTrigger_ArtikelFull_Combi.FastSearch = SearchDataSetDefinition_ArtikelCombiFast;
            searchTrigger_ArtikelFull_Combi.SearchColumn = "Nummer,Bezeichnung";
            searchTrigger_ArtikelFull_Combi.UseFullSearch = false;
            searchTrigger_ArtikelFull_Combi.SearchResultDataAvailable += SearchResultDataAvailable_Artikel;
            searchTrigger_ArtikelFull_Combi.BeforeSearchCall += BeforeSearchCall_Artikel;
            searchTrigger_ArtikelFull_Combi.RequestNewPluginCreationID += RequestNewPluginID_Artikel;
            searchTrigger_ArtikelFull_Combi.RequestEditPluginCreationID += RequestEditPluginID_Artikel;
            // 
            // SearchDataSetDefinition_ArtikelCombiFast
            // 
            SearchDataSetDefinition_ArtikelCombiFast.DisplayName = null;
            SearchDataSetDefinition_ArtikelCombiFast.SearchSessionName = "ArtikelSearch_CombiFast";
            SearchDataSetDefinition_ArtikelCombiFast.Sorting = new string[] {
        "TArtikel.Nummer,asc"};
            // 
            // searchTrigger_ArtikelPreis
            // 
            searchTrigger_ArtikelPreis.SearchColumn = "Preisgruppe";
            searchTrigger_ArtikelPreis.TriggerColumnName = "Preis";
            searchTrigger_ArtikelPreis.SearchResultDataAvailable += searchTrigger_ArtikelPreis_SearchResultDataAvailable;
            searchTrigger_ArtikelPreis.BeforeSearchCall += searchTrigger_ArtikelPreis_BeforeSearchCall;
            // 
            // SearchDataSetDefinitionArtikelPreisFull
            // 
            SearchDataSetDefinitionArtikelPreisFull.DisplayName = null;
            SearchDataSetDefinitionArtikelPreisFull.SearchSessionName = "ArtikelPreisSearch";
            SearchDataSetDefinitionArtikelPreisFull.Sorting = new string[] {
        "TArtikelPreisVK.ArtikelPreisGruppe_FixedChoiceID, ASC"};
            // 
            // DataBaseSearch_ArtikelPreis
            // 
            DataBaseSearch_ArtikelPreis.SearchDataSetConfig_Full = SearchDataSetDefinitionArtikelPreisFull;
            DataBaseSearch_ArtikelPreis.Settings.Description = "";
            DataBaseSearch_ArtikelPreis.Settings.DropDown_Description = "";
            DataBaseSearch_ArtikelPreis.Settings.SearchType = SearchSettings.Behavior.Lookup;
            DataBaseSearch_ArtikelPreis.Trigger.Add(searchTrigger_ArtikelPreis);
            DataBaseSearch_ArtikelPreis.Trigger.Add(searchTrigger_ArtikelPreisNetto);
            DataBaseSearch_ArtikelPreis.Trigger.Add(searchTrigger_ArtikelPreisBrutto);
            // 
            // searchTrigger_ArtikelPreisNetto
            // 
            searchTrigger_ArtikelPreisNetto.SearchColumn = "Netto";
            searchTrigger_ArtikelPreisNetto.TriggerColumnName = "Netto Preis";
            searchTrigger_ArtikelPreisNetto.SearchResultDataAvailable += searchTrigger_ArtikelPreisNetto_SearchResultDataAvailable;
            searchTrigger_ArtikelPreisNetto.BeforeSearchCall += searchTrigger_ArtikelPreis_BeforeSearchCall;
            // 
            // searchTrigger_ArtikelPreisBrutto
            // 
            searchTrigger_ArtikelPreisBrutto.SearchColumn = "Brutto";
            searchTrigger_ArtikelPreisBrutto.TriggerColumnName = "Brutto Preis";
            searchTrigger_ArtikelPreisBrutto.SearchResultDataAvailable += searchTrigger_ArtikelPreisBrutto_SearchResultDataAvailable;
            searchTrigger_ArtikelPreisBrutto.BeforeSearchCall += searchTrigger_ArtikelPreis_BeforeSearchCall;
            ((ISupportInitialize)(Lookup_MWSt)).EndInit();
            ((ISupportInitialize)(Lokup_Einheit)).EndInit();
            ((ISupportInitialize)(DataBaseSearchArtikel)).EndInit();
            ((ISupportInitialize)(DataBaseSearch_ArtikelPreis)).EndInit();
        }


        private sealed partial class SearchGridConfigs : Memento, IOwnedDataSerializableAndRecreatable, ISerializationDataNesting
        {
            internal byte[] ArtikelSearch;
            internal bool ArtikelSearch_InitWithFullSet;
            internal string ArtikelSearch_SearchColumn;
            internal byte[] ArtikelSearch_ExtraView;
            internal byte[] EinzelArtikelSearch;
            internal bool EinzelArtikelSearch_InitWithFullSet;
            internal string EinzelArtikelSearch_SearchColumn;
            internal byte[] EinzelArtikelSearch_ExtraView;

            internal byte[] KombiArtikelSearch;
            internal bool KombiArtikelSearch_InitWithFullSet;
            internal string KombiArtikelSearch_SearchColumn;
            internal byte[] KombiArtikelSearch_ExtraView;

            internal byte[] EinheitSearch;
            internal byte[] ArtikelDropDownSearch;
            internal byte[] FreitextDropDownSearch;
            internal byte[] MWStSearch;
            internal byte[] PreisSearch;

            private const int HasKombiArtikelSearch = 16;
            private const int HasKombiArtikelSearch_ExtraView = 32;
            private const int HasEinheitSearch = 64;
            private const int HasArtikelDropDownSearch = 128;
            private const int HasFreitextDropDownSearch = 256;
            private const int HasMWStSearch = 512;
            private const int HasPreisSearch = 1024;

            private const int DoKombiArtikelSearch_InitWithFullSet = 2048;
            private const int DoEinzelArtikelSearch_InitWithFullSet = 4096;
            private const int DoArtikelSearch_InitWithFullSet = 8192;

            private const int HasArtikel_SearchColumn = 16384;
            private const int HasEinzelArtikel_SearchColumn = 32768;
            private const int HasKombiArtikel_SearchColumn = 65536;

            public SearchGridConfigs()
            {
            }
        }

    }
}
