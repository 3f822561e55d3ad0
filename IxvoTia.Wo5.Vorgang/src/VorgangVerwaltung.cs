/*
 * Manages the master-detail view of Vorgänge and ABO Vorgänge, keeping two payment-sum boxes in
 * step with the main Vorgänge grid. After the base class binds a grid, FinishInitDefault wires its
 * binding source and selection events to the sum and detail-refresh handlers.
 * UnbindForReninitialization removes those handlers before the base class rebinds, so each
 * FinishInitDefault starts from a clean subscription. RefreshDataSetImp recalculates the sums
 * after new data arrives. Detail data is loaded per Vorgang through sessions that are created
 * lazily and then reused. For the ABO data set, GetDataSet stores column references from the
 * fetched tables in instance fields.
 */
using IxvoTia.OfficeKit;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Data.Conditions.Compare;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.OfficeKit.Data.Conditions.Sorting;
using IxvoTia.OfficeKit.DataBase;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Krypton.Navigator;
using static IxvoTia.OfficeKit.Plugin.DbManager;
using IxvoTia.OfficeKit.Shared;
using static IxvoTia.OfficeKit.UserAccessRights;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUITools;
using SimmoTech.Utils.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Plugin;
using System.ComponentModel;

namespace IxvoTia.Wo5.Vorgang
{
    public sealed partial class VorgangVerwaltung : Wo5MasterDetailFiltered
    {
        private ContextMenuCreationHelper CMCHelper = new ContextMenuCreationHelper();
        private int localSplitContainerMasterDetailMinSplitterDistance;
        private string StartPageMaster;

        #region constructor and initialization methods
        /// <summary>
        /// Only builds the controls; wiring to the grids' binding sources waits for
        /// FinishInitDefault, because a grid has no data source until the base class binds it.
        /// </summary>
        public VorgangVerwaltung()
        {
            InitializeComponent();
        }

        private DataTable dt;
        /// <summary>
        /// Table and Mapping are scratch fields reused inside GetDataSet: they are set for TVorgang
        /// and then overwritten for TJobSchedule, so after that call they refer to TJobSchedule.
        /// </summary>
        private System.Data.DataTable Table;
        private DataColumnParser.ColumnMappingDictionary Mapping;
        private PluginColorStyle PCS;

        /// <summary>
        /// Runs the base initialisation first and then, depending on the key, attaches handlers to
        /// the freshly bound grid. Each handler is removed before it is added, so a repeated call
        /// leaves exactly one subscription and the sums are not computed twice per event. The
        /// Vorgänge grid gets detail refresh plus both sum handlers. The ABO grid gets only the
        /// detail refresh, because the sum boxes track the Vorgänge grid alone. The base result is
        /// returned on every path.
        /// </summary>
        protected override bool FinishInitDefault(string DataSetKey, bool IsDataSetOnDemand)
        {
            // Must come first: the DataSource checks below only see a bound grid after the base
            // class has done its work.
            var result = base.FinishInitDefault(DataSetKey, IsDataSetOnDemand);

            if (DataSetKey == DataSetKey_Vorgaenge)
            {
                // Without a bound source the cast below would give null and subscribing would
                // throw. The cast also requires the source to be a BindingSource.
                if (!(DGVMainVorgaenge.DataSource == null))
                {

                    //Detailansicht wird initialisiert
                    ((BindingSource)DGVMainVorgaenge.DataSource).CurrentItemChanged -= UpdateOnDemandDetailDataHandler;
                    ((BindingSource)DGVMainVorgaenge.DataSource).CurrentItemChanged += UpdateOnDemandDetailDataHandler;

                    ((BindingSource)DGVMainVorgaenge.DataSource).ListChanged -= CalculateAllRowsSum;
                    ((BindingSource)DGVMainVorgaenge.DataSource).ListChanged += CalculateAllRowsSum;

                    // SelectionChanged belongs to the grid, not the binding source. The
                    // selected-rows sum follows the user's selection, while ListChanged covers
                    // rows being added, removed or reset.
                    DGVMainVorgaenge.SelectionChanged -= CalculateSelectedRowSum;
                    DGVMainVorgaenge.SelectionChanged += CalculateSelectedRowSum;

                    return result;
                }
            }

            else if (DataSetKey == DataSetKey_AboVorgaenge)
            {
                if (!(DGVMainABOVorgaenge.DataSource == null))
                {

                    //Detailansicht wird initialisiert
                    ((BindingSource)DGVMainABOVorgaenge.DataSource).CurrentItemChanged -= UpdateOnDemandDetailDataHandler;
                    ((BindingSource)DGVMainABOVorgaenge.DataSource).CurrentItemChanged += UpdateOnDemandDetailDataHandler;
                }
            }

            return result;
        }

        /// <summary>
        /// Mirrors FinishInitDefault, detaching the handlers before the base class reinitialises so
        /// the old binding source stops calling into this form. Removing a delegate that is not
        /// subscribed leaves an event unchanged, so every removal here has no effect when its add
        /// never ran.
        /// </summary>
        protected override bool UnbindForReninitialization(string DataSetKey)
        {
            if (DataSetKey == DataSetKey_Vorgaenge)
            {
                if (!(DGVMainVorgaenge.DataSource == null))
                {
                    ((BindingSource)DGVMainVorgaenge.DataSource).CurrentItemChanged -= UpdateOnDemandDetailDataHandler;
                    ((BindingSource)DGVMainVorgaenge.DataSource).ListChanged -= CalculateAllRowsSum;
                    DGVMainVorgaenge.SelectionChanged -= CalculateSelectedRowSum;
                }
            }
            else if (DataSetKey == DataSetKey_AboVorgaenge)
            {
                if (!(DGVMainABOVorgaenge.DataSource == null))
                {
                    ((BindingSource)DGVMainABOVorgaenge.DataSource).CurrentItemChanged -= UpdateOnDemandDetailDataHandler;
                    ((BindingSource)DGVMainABOVorgaenge.DataSource).ListChanged -= CalculateAllRowsSum;
                    DGVMainABOVorgaenge.SelectionChanged -= CalculateSelectedRowSum;
                }
            }
            // Called last so the handlers are detached while the old data source is still attached
            // to the grid.
            return base.UnbindForReninitialization(DataSetKey);
        }

        /// <summary>
        /// Sums the Zahlungsbetrag column over the selected rows of the main Vorgänge grid,
        /// whichever sender raised the event. It formats the total with the short currency format
        /// from the global settings. For example, selecting rows with 100.00 and 25.50 puts the
        /// formatted value of 125.50 into SumZahlungsbetraegeMarkiert.
        /// </summary>
        private void CalculateSelectedRowSum(Object sender, System.EventArgs e)
        {
            // An unbound grid has nothing to sum. This also covers events that fire during
            // reinitialisation, after the source has been cleared.
            if (DGVMainVorgaenge.DataSource == null)
                return;
            // Monos Raster wählt beim Entfernen eines gelöschten Vorgangs die nächste Zeile, solange es die Zeile noch hat: dann
            // steht die Auswahl hinter dem Ende der Liste, die Summe folgt nach dem Entfernen (CalculateAllRowsSum).
            if (DGVMainVorgaenge.Rows.GetLastRow(DataGridViewElementStates.Selected) >= DGVMainVorgaenge.DataSource.Count)
                return;
            // The column is looked up by name on every call, so the sum keeps working after a
            // refresh has attached a new table to the binding source.
            var myAttachedDataTable = ((BindingSource)DGVMainVorgaenge.DataSource).GetAttachedDataTable();
            var myColumn = DataColumnParser.FindColumn("Zahlungsbetrag", myAttachedDataTable);

            SumZahlungsbetraegeMarkiert.Text = DGVMainVorgaenge.CaluculateColumnSum_SelectedRows<decimal>(myColumn, true)
                                          .ToString((string)SettingsManager.GetSetting(SettingsManager.GlobalSetting.Format_CurrencyShort));
        }

        /// <summary>
        /// Recomputes both boxes: the selected-rows sum first, then the total over all rows.
        /// Besides handling ListChanged, it is called directly after a refresh with null event
        /// arguments; neither this method nor CalculateSelectedRowSum reads e.
        /// </summary>
        private void CalculateAllRowsSum(Object sender, System.ComponentModel.ListChangedEventArgs e)
        {
            if (DGVMainVorgaenge.DataSource == null)
                return;

            // A list change such as a removal can change which rows are selected, so the selected
            // sum is refreshed together with the total.
            CalculateSelectedRowSum(sender, e);

            var myAttachedDataTable = ((BindingSource)DGVMainVorgaenge.DataSource).GetAttachedDataTable();
            var myColumn = DataColumnParser.FindColumn("Zahlungsbetrag", myAttachedDataTable);
            // The total covers every row of the grid, independent of the selection, and uses the
            // same currency format as the selected sum.
            SumZahlungsbetraege.Text = DGVMainVorgaenge.CalculateColumnSum<decimal>(myColumn, true)
                                                               .ToString((string)SettingsManager.GetSetting(SettingsManager.GlobalSetting.Format_CurrencyShort));

        }

        // Während des Refresh hält das Raster die Listenereignisse seiner Quelle an (SuspendPaint), ihr ResetBindings kommt
        // nicht an: die Summen werden nach dem Einspielen neu gerechnet (sonst blieb nach dem Speichern eines Vorgangs die alte Summe).
        protected override void RefreshDataSetImp(IxvoTia.OfficeKit.Plugin.Communication.CallbackMessages<FastSerializableDataSet> sender, FastSerializableDataSet RefreshSet, string DataSetKey, bool CleanDS = true)
        {
            // The base class loads the new rows first, so the sums below are computed on the
            // refreshed data. Once the form is disposed, the recalculation is skipped because its
            // text boxes are gone.
            base.RefreshDataSetImp(sender, RefreshSet, DataSetKey, CleanDS);
            if (DataSetKey == DataSetKey_Vorgaenge && !IsDisposed)
                CalculateAllRowsSum(this, null);
        }
        #endregion
        #region Data Set Accessors        
        /// <summary>
        /// Cache for the dunning-history session: null until the first access of
        /// SessionMahnungEinerRechnung, then reused for every later query.
        /// </summary>
        private ISession _SessionMahnungEinerRechnung;

        /// <summary>
        /// Creates the session on first access from the table name resolved for
        /// DataSetKey_Mahnungsverlauf, then returns the same instance. The sort passed in is
        /// whatever MahnungEinerRechnungSorting holds at that first access. The object name from
        /// GetDataSetAccessStrings is not used.
        /// </summary>
        public ISession SessionMahnungEinerRechnung
        {
            get
            {
                if (_SessionMahnungEinerRechnung == null)
                {
                    string myObjectTableName;
                    string myObjectName;

                    GetDataSetAccessStrings(DataSetKey_Mahnungsverlauf, out myObjectTableName, out myObjectName);

                    _SessionMahnungEinerRechnung = DbManager.CreateSession(ObjectBag.DataBaseManager, myObjectTableName, MahnungEinerRechnungSorting);
                }
                return _SessionMahnungEinerRechnung;
            }
        }

        /// <summary>
        /// Loads the dunning history of one Vorgang and shows it in DGVDetailMahnungsablauf. It
        /// builds the condition VorgangIDDetail = ID, so for ID 42 only rows whose detail Vorgang
        /// field equals 42 are fetched. The result is attached under TableName_VorgangMahnung.
        /// </summary>
        private void RefreshMahnungsverlaufDataAndAttach(DataRowView drv, Int32 ID)
        {
            var prmVorgangIdDetail = new LITERAL<Int32>(ID);
            var myWherePart = new EQUAL<Int32>(VorgangIDDetail, prmVorgangIdDetail);
            var dataSet = SessionMahnungEinerRechnung.GetDataSet(myWherePart);

            AttachDataToDetailGrid(dataSet, TableName_VorgangMahnung, DGVDetailMahnungsablauf);
        }

        private ISession _SessionAbZuBetragsmaessigVorRBEinerRechnung;

        /// <summary>
        /// Same lazy pattern as SessionMahnungEinerRechnung, keyed by
        /// DataSetKey_AbZuBetragsmaessigVorRBEinerRechnung and sorted with
        /// AbZuBetragsmaessigVorRBEinerRechnungSorting.
        /// </summary>
        public ISession SessionAbZuBetragsmaessigVorRBEinerRechnung
        {
            get
            {
                if (_SessionAbZuBetragsmaessigVorRBEinerRechnung == null)
                {
                    string myObjectTableName;
                    string myObjectName;

                    GetDataSetAccessStrings(DataSetKey_AbZuBetragsmaessigVorRBEinerRechnung, out myObjectTableName, out myObjectName);

                    _SessionAbZuBetragsmaessigVorRBEinerRechnung = DbManager.CreateSession(ObjectBag.DataBaseManager, myObjectTableName, AbZuBetragsmaessigVorRBEinerRechnungSorting);
                }
                return _SessionAbZuBetragsmaessigVorRBEinerRechnung;
            }
        }

        private ISession _SessionAutosEinerRechnung;

        /// <summary>
        /// Same lazy pattern again, keyed by DataSetKey_Autos and sorted with
        /// AutosEinerRechnungSorting; created once and then reused.
        /// </summary>
        public ISession SessionAutosEinerRechnung
        {
            get
            {
                if (_SessionAutosEinerRechnung == null)
                {
                    string myObjectTableName;
                    string myObjectName;

                    GetDataSetAccessStrings(DataSetKey_Autos, out myObjectTableName, out myObjectName);

                    _SessionAutosEinerRechnung = DbManager.CreateSession(ObjectBag.DataBaseManager, myObjectTableName, AutosEinerRechnungSorting);
                }
                return _SessionAutosEinerRechnung;
            }
        }

        #endregion

        private StringBuilder sB = new StringBuilder();
        private StringBuilder sBTemp = new StringBuilder();

        /// <summary>
        /// Four placeholders, with only the first followed by a dot: formatting "A", "B", "C", "D"
        /// gives "A.BCD".
        /// </summary>
        private const string CreationIdFormat = "{0}.{1}{2}{3}";
        private const string CompanyID_PluginID_Vorgang = "KIT.VorgangDiskret";
        private const string CompanyID_PluginID_VorgangHistorie = "KIT.VorgangHistorie";
        private static string Col_ColumnName_VorgangID;
        private static string Col_ColumnName_VorgangHistorieID;

        /// <summary>
        /// Internal page names for the detail navigator, kept apart from the display titles below.
        /// </summary>
        private const string PageName_PageDetailMahnungsablauf = "PageDetailMahnungsablauf";
        private const string PageName_PageDetailPositionen = "PageDetailPositions";
        private const string PageName_PageDetailAbzuegeZuschlaege = "PageDetailAbzuegeZuschlaege";

        private const string PageName_PageDetailABOEinstellungen = "PageDetailABOEinstellungen";
        private const string PageName_PageDetailAutos = "PageDetailAutos";

        /// <summary>
        /// Display titles of the main pages, one per kind of Vorgang plus the all-Vorgänge and
        /// history pages.
        /// </summary>
        private const string PageName_AlleVorgaenge = "Alle Vorgänge";
        private const string PageName_Angebot = "Angebot";
        private const string PageName_Kostenschaetzung = "Kostenschätzung";
        private const string PageName_Auftragsbestaetigung = "Auftragsbestätigung";
        private const string PageName_Rechnung = "Rechnung";
        private const string PageName_Rechnung_ABO = "ABO Rechnung";
        private const string PageName_Lieferschein = "Lieferschein";
        private const string PageName_Gutschrift = "Korrekturrechnung";
        private const string PageName_Bestellung = "Bestellung";
        private const string PageName_History = "Historie";

        /// <summary>
        /// Filled by GetDataSet when the ABO data set is fetched; they stay null until then and
        /// point to columns of the most recently fetched ABO tables.
        /// </summary>
        private DataColumn Col_DoJobArgs;
        private DataColumn Col_TJobSchedule_JobDescriptionID;
        private DataColumn Col_Month;
        private DataColumn Col_TVorgang_JobDescriptionID;
        private DataColumn Col_TVorgang_MatchCode;
        private DataColumn Col_TVorgang_Description;
        private DataColumn Col_TVorgang_aktiviert;
        private DataColumn Col_TVorgang_von;
        private DataColumn Col_TVorgang_bis;
        private DataColumn Col_TVorgang_erste;
        private DataColumn Col_TVorgang_letzte;

        /// <summary>
        /// Category keys and display texts used for printing the main grid, the histories and the
        /// Vorgänge of one history.
        /// </summary>
        private const string PrintCategory_Vorgaenge = "Vorgaenge";
        private const string PrintCategory_Historien = "Historien";
        private const string PrintCategory_VEinerH = "VEinerH";
        private const string PrintDisplay_Historien = "Historien";
        private const string PrintDisplay_VEinerH = "Vorgänge einer Historie";

        #region Datatables and Columns

        private static string TableName_Vorgang;
        private static string TableName_VorgangDetail;
        private static string TableName_VorgangHistorie;
        private static string TableName_VorgangMahnung;
        private static string TableName_VorgangMahnungDetail_FixedChoice;
        private static string TableName_VorgangZuschlagAbzug;
        private static string TableName_TJobSchedule;
        private static string TableName_TVorgangFahrzeug;


        private OKToolStripMenuItem MenuItem_DetailPositions;
        private OKToolStripMenuItem MenuItem_DetailAbzuegeZuschlaege;
        private OKToolStripMenuItem MenuItem_DetailMahnungsablauf;

        private OKToolStripMenuItem MenuItem_DetailVorgaenge;


        private OKToolStripMenuItem MenuItem_DetailAutos;

        /// <summary>
        /// Column names used verbatim, unlike the static names, which are not set by any code in
        /// this class.
        /// </summary>
        private const string Col_VorgangMahnungStufe_FixedChoiceID_ColumnName = "VorgangMahnungStufe_FixedChoiceID";
        private const string Col_VorgangTyp_FixedChoiceID_ColumnName = "VorgangTyp_FixedChoiceID";
        private const string Col_VorgangDetailTyp_FixedChoiceIDColumnName = "VorgangDetailTyp_FixedChoiceID";

        private static string Col_VorgangID_ColumnName;
        private static string Col_VorgangHistorieID_ColumnName;
        #endregion

        private const string FieldName_VorgangNetto = "_Netto";
        private const string FieldName_MahnungsDatum = "Datum";
        private const string FieldName_PositionIntern = "PositionIntern";
        private const string FieldName_VorgangMahnungStufe_FixedChoiceID = "VorgangMahnungStufe_FixedChoiceID";
        private const string FieldName_VorgangTyp_FixedChoiceID = "VorgangTyp_FixedChoiceID";
        private const string FieldName_AutoErstzulassung = "Erstzulassung";

        /// <summary>
        /// The ABO and normal Vorgänge data sets read the same main table with the same primary
        /// key; only the data-set key tells them apart in the overrides above.
        /// </summary>
        private const string DataSetKey_AboVorgaenge = "AboVorgänge";
        private const string DataSet_AboVorgaengeMain = "TVorgang";
        private const string PrimaryKey_AboVorgang = "VorgangID";

        private const string DataSetKey_History = "Historie";
        private const string DataSet_HistoryMain = "TVorgangHistorie";

        private const string PrimaryKey_History = "VorgangHistorieID";
        private const string DataSet_HistoryDetails = "TVorgangHistorie_TVorgangHistorieDetail";

        /// <summary>
        /// The key checked by FinishInitDefault, UnbindForReninitialization and RefreshDataSetImp
        /// to decide whether the sum handlers apply.
        /// </summary>
        private const string DataSetKey_Vorgaenge = "Vorgänge";
        private const string DataSet_VorgaengeMain = "TVorgang";
        private const string PrimaryKey_Vorgang = "VorgangID";
        private const string DataSet_VorgaengeDetails = "TVorgang_TVorgangDetail";
        private const string DataSet_ZuschlagAbzug = "TVorgang_TVorgangZuschlagAbzug";
        /// <summary>
        /// Condition templates over the Vorgang type column. Formatting PageConditionFormat with 3
        /// and 4 gives ([VorgangTyp_FixedChoiceID] = 3) Or ([VorgangTyp_FixedChoiceID] = 4). The
        /// Rechnung form accepts four type IDs, and the Lieferschein form accepts one.
        /// </summary>
        private const string PageConditionFormat = "([VorgangTyp_FixedChoiceID] = {0}) Or ([VorgangTyp_FixedChoiceID] = {1})";
        private const string PageConditionFormat_Rechnung = "([VorgangTyp_FixedChoiceID] = {0}) Or ([VorgangTyp_FixedChoiceID] = {1}) Or ([VorgangTyp_FixedChoiceID] = {2}) Or ([VorgangTyp_FixedChoiceID] = {3})";
        private const string PageConditionFormat_Lieferschein = "[VorgangTyp_FixedChoiceID] = {0}";





        /// <summary>
        /// Data-set keys resolved to table names by the lazy session properties.
        /// </summary>
        private const string DataSetKey_Mahnungsverlauf = "Mahnungsverlauf";

        private const string DataSetKey_AbZuBetragsmaessigVorRBEinerRechnung = "AbZuBeVorRBEinerRechnung";

        private const string DataSetKey_Autos = "Autos";

        private const string FilterName_Ohne_Rechnung = "Ohne Rechnung";
        private const string FilterName_Ohne_Lieferschein = "Ohne Lieferschein";

        private bool IsRefreshing = false;
        private bool WasRefreshing = false;


        private String[] s;
        private DataRow[] Rows;

        #region Sortierungen
        private static FULLYQUALIFIEDFIELD<DateTime> Datum;
        private static FULLYQUALIFIEDFIELD<Int32> VorgangMahnungStufe_FixedChoiceID;
        /// <summary>
        /// Passed to CreateSession by SessionMahnungEinerRechnung; the other SORT fields serve the
        /// two other sessions in the same way.
        /// </summary>
        private static SORT MahnungEinerRechnungSorting;

        /// <summary>
        /// Left-hand side of the equality built in RefreshMahnungsverlaufDataAndAttach, compared
        /// against the selected Vorgang's ID.
        /// </summary>
        private static FULLYQUALIFIEDFIELD<Int32> VorgangIDDetail;

        private static FULLYQUALIFIEDFIELD<String> VorgangDetail_PositionIntern;
        private static SORT AbZuBetragsmaessigVorRBEinerRechnungSorting;

        private static FULLYQUALIFIEDFIELD<Int32> VorgangIDDetail1;
        private static FULLYQUALIFIEDFIELD<Int32> VorgangDetailTyp_FixedChoiceID;

        private static FULLYQUALIFIEDFIELD<DateTime> Erstzulassung;
        private static SORT AutosEinerRechnungSorting;

        private static FULLYQUALIFIEDFIELD<Int32> VorgangIDDetail2;
        #endregion

        #region "Schwere" Filter
        /// <summary>
        /// One static condition per time window over a touch-date field, plus a counter field and a
        /// no-rows condition. The Historie group below repeats the Vorgänge group name for name.
        /// </summary>
        private static FULLYQUALIFIEDFIELD<DateTime> TouchDateVorgaenge;
        private static SqlConditionObject<bool> LastSevenDaysVorgaenge;
        private static SqlConditionObject<bool> Last12MonthVorgaenge;
        private static SqlConditionObject<bool> Last24MonthVorgaenge;
        private static SqlConditionObject<bool> Last36MonthVorgaenge;
        private static SqlConditionObject<bool> ThisMonthVorgaenge;
        private static SqlConditionObject<bool> LastMonthVorgaenge;
        private static SqlConditionObject<bool> ThisQuarterYearVorgaenge;
        private static SqlConditionObject<bool> ThisHalfYearVorgaenge;
        private static SqlConditionObject<bool> ThisYearVorgaenge;
        private static SqlConditionObject<bool> LastYearVorgaenge;
        private static SqlConditionObject<bool> BeforeLastYearVorgaenge;
        private static FULLYQUALIFIEDFIELD<Int32> ZaehlerVorgaenge;
        private static SqlConditionObject<bool> NoVorgaenge;


        private static FULLYQUALIFIEDFIELD<DateTime> TouchDateHistorie;
        private static SqlConditionObject<bool> LastSevenDaysHistorie;
        private static SqlConditionObject<bool> Last12MonthHistorie;
        private static SqlConditionObject<bool> Last24MonthHistorie;
        private static SqlConditionObject<bool> Last36MonthHistorie;
        private static SqlConditionObject<bool> ThisMonthHistorie;
        private static SqlConditionObject<bool> LastMonthHistorie;
        private static SqlConditionObject<bool> ThisQuarterYearHistorie;
        private static SqlConditionObject<bool> ThisHalfYearHistorie;
        private static SqlConditionObject<bool> ThisYearHistorie;
        private static SqlConditionObject<bool> LastYearHistorie;
        private static SqlConditionObject<bool> BeforeLastYearHistorie;
        private static FULLYQUALIFIEDFIELD<Int32> ZaehlerHistorie;
        private static SqlConditionObject<bool> NoHistorie;
        #endregion

        private Dictionary<String, KryptonPage> PageKeyToActualDetailPage = new Dictionary<String, KryptonPage>();
        /// <summary>
        /// Fetches the data set through the base class and passes it back unchanged. When the fetch
        /// succeeds for the ABO key, it also stores references to the ABO columns of TVorgang and
        /// to the job-schedule columns of TJobSchedule. Other keys and a null result skip the
        /// mapping step.
        /// </summary>
        protected override SimmoTech.Utils.Data.FastSerializableDataSet GetDataSet(String DataSetKey)
        {
            FastSerializableDataSet ds = base.GetDataSet(DataSetKey);

            //unter der Voraussetzung, dass Daten erfolgreich vom Server geholt wurden
            if ((ds != null))
            {
                //Referenzen auf Data Columns holen, um im Nachhinein mapping zu bekommen
                if (DataSetKey == DataSetKey_AboVorgaenge)
                {
                    // The TVorgang instance is created only to read its table name, which indexes
                    // the fetched data set.
                    Table = ds.Tables[new TVorgang().Name];
                    Mapping = DataColumnParser.GetMappingDictionary(Table);

                    Col_DoJobArgs = Mapping["DoJobArgs"];
                    Col_TVorgang_JobDescriptionID = Mapping["JobDescription"];
                    Col_TVorgang_MatchCode = Mapping["MatchCode"];
                    Col_TVorgang_Description = Mapping["ABOBeschreibung"];
                    Col_TVorgang_aktiviert = Mapping["aktiviert"];
                    Col_TVorgang_von = Mapping["von"];
                    Col_TVorgang_bis = Mapping["bis"];
                    Col_TVorgang_erste = Mapping["erste"];
                    Col_TVorgang_letzte = Mapping["letzte"];


                    // Table and Mapping are overwritten here, so the TVorgang mapping is no longer
                    // held once this block ends.
                    Table = ds.Tables[new TJobSchedule().Name];
                    Mapping = DataColumnParser.GetMappingDictionary(Table);

                    Col_TJobSchedule_JobDescriptionID = Mapping["JobDescription"];
                    Col_Month = Mapping["Month"];
                }
            }

            return ds;
        }


        private bool _MainCall;
        private Wo5MainWindow.CallType_PrintSend PrintContext;
        /// <summary>
        /// Lock object for print calls, separate from the form itself.
        /// </summary>
        private object PrintLock = new object();

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The only grid whose payment sums are shown; the sum handlers always read this grid, even
        /// when attached elsewhere.
        /// </summary>
        private OKGrid DGVMainVorgaenge;
        private OKGrid DGVMainABOVorgaenge;
        private OKNavigator OkNavigatorDetail;
        private OKGrid DGVDetailPositions;
        private OKGrid DGVDetailAbzuegeZuschlaege;
        private OKGrid DGVDetailMahnungsablauf;
        private OKGrid DGVDetailVorgaenge;
        private OKGrid DGVMainHistory;
        private KryptonContextMenuHeading kryptonContextMenuHeading1;
        private KryptonContextMenuItem kryptonContextMenuItem1;
        private KryptonContextMenuItem kryptonContextMenuItem2;
        private OKSplitButton OkButtonNewBruttoSplit;
        private OKCommand CmdNewBruttoSplit;
        private OKPanel PanelFuss;
        private System.Windows.Forms.Label SumZahlungsbetraegeLbl;
        /// <summary>
        /// Holds the formatted total of Zahlungsbetrag over all rows, written by
        /// CalculateAllRowsSum.
        /// </summary>
        private OKTextboxLight SumZahlungsbetraege;
        private OKContextMenu ContextMenuDetail;
        private OKCommand CmdNewDetail;
        private OKCommand CmdEditDetail;
        private OKCommand CmdDeleteDetail;
        private OKCommand CmdPrintDetail;
        private System.Windows.Forms.Label SumZahlungsbetraegeMarkiertLbl;
        /// <summary>
        /// Holds the formatted total over the selected rows only, written by
        /// CalculateSelectedRowSum.
        /// </summary>
        private OKTextboxLight SumZahlungsbetraegeMarkiert;
        private OKGroup OkDetailButtonBar;
        private System.Windows.Forms.Label BtnDetailsInfo;
        private OKButton BtnPrintDetail;
        private OKButton BtnDeleteDetail;
        private OKButton BtnEditDetail;
        private OKButton BtnNewDetail;
        private OKPage PageDetailAbzuegeZuschlaege;
        private OKPage PageDetailPositions;
        private OKPage PageDetailVorgaenge;
        private OKPage PageDetailMahnungsablauf;
        private OKGrid DGVDetailAbzuegeZuschlaegeBetragsmaessig;
        private OKLabel DetailMahnungsVerlaufLbl;
        private KryptonPage PageDetailABOEinstellungen;
        private System.Windows.Forms.TableLayoutPanel LPDetailABOEinstellungen;
        private OKHeader HDetailABOEinstellungenMonate;
        private OKRichTextBox RtfDetailABOEinstellungenMonate;
        private OKRichTextBox RtfDetailABOEinstellungenAllgemein;
        private OKHeader HDetailABOEinstellungenAllgemein;
        private OKRichTextBox RtfDetailABOEinstellungenDatum;
        private System.Windows.Forms.DataGridViewImageColumn AktivierungPic;
        private KryptonPage PageDetailAutos;
        private OKGrid DGVDetailAutos;
    }
}
