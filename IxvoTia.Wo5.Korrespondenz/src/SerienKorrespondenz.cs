/*
 * Runs a master-detail plugin form that lists persons in a virtual-mode grid, lets the user tick
 * rows, write one letter (subject, date, rich text) and then print it or send it as e-mail or fax
 * once per ticked row. Initialize loads the person groups from the database and turns them into
 * preselections whose where conditions reach the data loader through GetDataSetLoaderInfos. Before
 * binding, FinishInitDefault_PreBinding adds the boolean tick column, which the tick commands and
 * the print path then rely on. GetDataSet resolves the rating column once per binding, and
 * CellValueNeeded reads it to draw the rating icon. A template search fills subject and text, and
 * the signature button appends a signature to the editor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Data.Conditions.Compare;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Krypton.Navigator;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.Printing;
using IxvoTia.OfficeKit.Shared;
using static IxvoTia.OfficeKit.Shared.DataBaseSearch;
using static IxvoTia.OfficeKit.UserAccessRights;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUIBase.Helpers;
using IxvoTia.Wo5.GUITools;
using IxvoTia.Wo5.Korrespondenz.Properties;
using SimmoTech.Utils.Data;

namespace IxvoTia.Wo5.Korrespondenz
{
    [MenuListedPluginExt("KIT", "SerienKorrespondenz", "Allgemein", "Serien - Schriftverkehr", "",
        "Versenden Sie ein/en Serien - Brief, Fax oder EMail.", "#8EE20E", MenuCategorys.Korrespondenz,
        "Serien - Brief, Fax oder EMail", "KIT1.0004", StandardScopes.Dokument, OfficeKit.UserAccessRights.Right.Edit, "", false)]
    public sealed partial class SerienKorrespondenz : Wo5MasterDetailFiltered
    {
        #region fields

        /// <summary>
        /// Builds the headings, separators and items of the split-button menus; each item carries
        /// an enum value in its Tag that the click handler casts back.
        /// </summary>
        private readonly ContextMenuCreationHelper
            CMCHelper = new ContextMenuCreationHelper();

        /// <summary>
        /// Created on first use in Initialize, kept across re-initializations so the same
        /// connection helper is reused, and disposed in OnFormClosed.
        /// </summary>
        private IDbAccessHelpers dbAH;

        /// <summary>
        /// Receives the visible, undeleted person groups in Initialize; each row becomes one
        /// preselection.
        /// </summary>
        private DataTable dt;

        /// <summary>
        /// Example: string.Format with "KIT.PersonDiskret", "Bearbeiten", "+", "Kunde" gives
        /// "KIT.PersonDiskret.Bearbeiten+Kunde", the creation id CmdEditDetail_Execute passes on.
        /// </summary>
        private const string CreationIdFormat = "{0}.{1}{2}{3}"; //CompanyID_PluginID_Bearbeiten+_Kategorie

        private const string CompanyID_PluginID_Korrespondenz = "KIT.KorrespondenzDiskret";

        /// <summary>
        /// Added to the first table in FinishInitDefault_PreBinding; a true value marks a row for
        /// printing or sending. Because DataColumnCollection.Add rejects duplicate names, the name
        /// must not clash with a column the query already returns.
        /// </summary>
        private const string CheckColumnName = "_vw_f_X"; //diese Spaltenname darf es in der eigentlich Tabelle nicht gibt
        /// <summary>
        /// Set in Initialize to the query that lists the person groups.
        /// </summary>
        private string sqlSelect = string.Empty;
        /// <summary>
        /// Created in CustomSettings from the plugin color, used to style the controls and to pass
        /// the calling color to the template search, and disposed in Dispose.
        /// </summary>
        private PluginColorStyle PCS;

        #endregion fields

        #region constants

        // Companie, Main
        private const string PersonID = "PersonID";

        // Companie, Table PersonGruppe_FixedChoice
        private const string PersonGruppe_FixedChoiceID = "PersonGruppe_FixedChoiceID";

        /// <summary>
        /// Read once at type initialization from a temporary typed-table instance, like the table
        /// names below.
        /// </summary>
        private static string Col_ColumnName_PersonID = new TPerson().PrimaryKey;

        private static string TablePerson = new TPerson().Name;
        private static string TablePersonGruppenZuordnung = new TPersonGruppenZuordnung().Name;

        // SerienBrief

        private static FULLYQUALIFIEDFIELD<int> Gruppe =
            new FULLYQUALIFIEDFIELD<int>(TablePersonGruppenZuordnung, PersonGruppe_FixedChoiceID);

        /// <summary>
        /// Matches rows whose group id in the group assignment table is -1; backs the "Keine
        /// Fremdadressen" preselection.
        /// </summary>
        private static SqlConditionObject<bool> NoPersonen = new EQUAL<int>(Gruppe, new LITERAL<int>(-1));

        /// <summary>
        /// Matches rows whose group id is 1; backs the "Alle Fremdadressen" preselection, which is
        /// selected first.
        /// </summary>
        private static SqlConditionObject<bool> AllePersonen = new EQUAL<int>(Gruppe, new LITERAL<int>(1));

        /// <summary>
        /// The only dataset key this form handles: binding, page definition, preselection
        /// conditions and loader infos all use it, and GetDataSetLoaderInfos throws for any other
        /// key.
        /// </summary>
        private const string DataSetKey_Serienbrief = "Serienbrief";
        /// <summary>
        /// Source name passed to Add_DataSetBinding together with the key.
        /// </summary>
        private const string DataSet_SerienbriefMain = "TPerson";
        private const string PrimaryKey_Serienbrief = PersonID;
        private const string Page_Serienbrief = "Serienbrief";

        /// <summary>
        /// Resolved in GetDataSet from the mapping of the person table's "Bewertung" column;
        /// CellValueNeeded indexes rows with it, so it must be set before the grid asks for icon
        /// cells.
        /// </summary>
        private DataColumn Col_PersonBewertung_FixedChoiceID;

        /// <summary>
        /// Guards the column mapping in GetDataSet so it runs once per binding;
        /// UnbindForReninitialization clears it.
        /// </summary>
        private bool MainDataSetMappingDone;

        #endregion constants

        #region enums

        /// <summary>
        /// Stored in the Tag of the signature menu items; BtnSignatur_Click casts the Tag back to
        /// pick the signature source.
        /// </summary>
        private enum Local_CallType
        {
            EigeneDaten = 1,
            BenutzerDaten = 2
        }

        /// <summary>
        /// Stored in the Tag of the print menu items; Print_Distinct_s maps each value to a
        /// correspondence type.
        /// </summary>
        private enum Local_CallType_PrintSend
        {
            Print_Main_Distinct = 1,
            Send_Main_DistinctAsEMail = 2,
            Send_Main_DistinctAsFax = 3
        }

        #endregion enums


        #region constructor

        public SerienKorrespondenz()
        {
            // The designer code runs with layout suspended; the DPI scale mode is set afterwards
            // so the designer sizes, given at 96 DPI, are scaled to the screen.
            SuspendLayout();
            InitializeComponent();
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ResumeLayout(false);

            AttachContextInfos();

            // These settings come after SetGridLayout and replace the designer's FullRowSelect
            // with RowHeaderSelect.
            SetGridLayout(DGVMainPersonen, GridAppearance.MasterEditable);
            DGVMainPersonen.AllowUserToAddRows = false;
            DGVMainPersonen.SelectionMode = DataGridViewSelectionMode.RowHeaderSelect;

            // The icon column shows values supplied by CellValueNeeded, not bound data, so its
            // designer setting of automatic sorting is switched off.
            BewertungPic.SortMode = DataGridViewColumnSortMode.NotSortable;

            // Runs after the grid settings so the grid is placed and sized against the split panel
            // and the detail button bar.
            AdjustLayout();

            SetLableForeColors();
            SetLableBackColors();

            OkNavigatorContent.Selecting += OkNavigatorContent_Selecting;

            // The signature menu, like the print menu, is filled on demand: a placeholder on
            // focus, the real items on drop-down.
            BtnSignaturSplit.GotFocus += BtnSignaturSplit_GotFocus;
            BtnSignaturSplit.DropDown += BtnSignaturSplit_DropDown;

            CmdHaeckchenSetzen.Execute += CmdHaeckchenSetzen_Execute;
            CmdHaeckchenEntfernen.Execute += CmdHaeckchenEntfernen_Execute;

            OkButtonPrintSplit.GotFocus += OkButtonPrintSplit_GotFocus;
            OkButtonPrintSplit.DropDown += OkButtonPrintSplit_DropDown;

            DGVMainPersonen.CellDoubleClick += DGVMainPersonen_CellDoubleClick;

            CmdEditDetail.Execute += CmdEditDetail_Execute;

            // Tab from the subject box goes to the editor's inner rich text box rather than to the
            // editor container.
            Betreff.NextTabControl = GUIHelpers.TabControlTranslator(Editor.RtfBox);

            // Caps the subject, which is also handed to the template search and to the
            // correspondence call.
            Betreff.MaxLength = 255;
        }


        #endregion constructor


        #region methods override

        protected override void OnContextInformation(object sender, OKInfoEventArgs e)
        {
            base.OnContextInformation(sender, e);
        }

        /// <summary>
        /// Wired in the designer to both PreselectChanged and ApplyPreselect, so choosing or
        /// applying a preselection rebuilds the filtered data manager with the new where condition.
        /// </summary>
        private void OkPreselectBarMaster_ApplyPreselect(object sender, EventArgs e)
        {
            InitFilteredDataSetManager();
        }

        /// <summary>
        /// Returns the base dataset and, the first time a non-null dataset arrives after a
        /// (re)binding, resolves the actual column that stands for "Bewertung" in the person table.
        /// Later calls skip the mapping until UnbindForReninitialization clears the flag.
        /// </summary>
        protected override FastSerializableDataSet GetDataSet(string DataSetKey)
        {
            var DataSet = base.GetDataSet(DataSetKey);

            if (DataSet != null && !MainDataSetMappingDone)
            {
                MainDataSetMappingDone = true;

                DataColumnParser.ColumnMappingDictionary NewMapping =
                    DataColumnParser.GetMappingDictionary(DataSet.Tables[new TPerson().Name]);

                Col_PersonBewertung_FixedChoiceID = NewMapping["Bewertung"];
            }

            return DataSet;
        }


        /// <summary>
        /// Clearing the flag makes the next GetDataSet resolve the rating column against the new
        /// dataset, so CellValueNeeded never reads a column of a discarded table.
        /// </summary>
        protected override bool UnbindForReninitialization(string DataSetKey)
        {
            MainDataSetMappingDone = false;

            return base.UnbindForReninitialization(DataSetKey);
        }


        /// <summary>
        /// Copies the selected page's name into the header text of the grid's single sort provider,
        /// the one added in the designer with the sort split button.
        /// </summary>
        private void OkNavigatorContent_Selecting(object sender, KryptonPageCancelEventArgs e)
        {
            DGVMainPersonen.SortInfoProviders[0].HeaderText = e.Item.Name;
        }

        /// <summary>
        /// Builds the color style first, because every ActiveStyle call below takes it.
        /// </summary>
        protected override void CustomSettings()
        {
            base.CustomSettings();

            PCS = new PluginColorStyle(PluginColor);

            StyleHelper.ActiveStyle(OkSplitContainerMasterDetail, PCS);

            StyleHelper.ActiveStyle(DGVMainPersonen, PCS);
            StyleHelper.ActiveStyle(GrpText, PCS);
            StyleHelper.ActiveStyle(Editor, PCS);
            StyleHelper.ActiveStyle(LPText, PCS);

            // Set after the group is styled so the detail background color is not replaced by the
            // style.
            GrpText.Panel.StateCommon.Color1 = Wo5Colors.DetailFormBackColor;
            StyleHelper.ActiveStyle(Datum, PCS);
            StyleHelper.ActiveStyle(Betreff, PCS);

            BtnSignaturSplit.ActiveStyle(PCS);
        }

        /// <summary>
        /// Focus goes to the control the date box translates to, and only when the date box can
        /// take focus; base.OnShown runs afterwards.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            Control CurrentControl = null;

            if (Datum.CanFocus)
                CurrentControl = GUIHelpers.TabControlTranslator(Datum);


            if (CurrentControl != null)
                CurrentControl.Focus();

            base.OnShown(e);
        }

        #endregion methods override


        #region methods

        private void SetLableForeColors()
        {
            // The detail label takes the shared description color.
            BtnDetailsInfo.ForeColor = Wo5Colors.DescriptionLableForeColor;
        }

        private void SetLableBackColors()
        {
        }

        #endregion methods

        #region OkMasterDetail_Interactions

        /// <summary>
        /// When opened with config id "Grundeinstellung" the bar shows only OK and Cancel;
        /// otherwise it shows close, print, sort and filter, with the print split button first in
        /// tab order and showing its splitter.
        /// </summary>
        protected override void InitializeNavigation()
        {
            if (ConfigIdP == "Grundeinstellung")
            {
                //Occurs When Form is Opened explicitly in General Settings
                InitializeNavigation(OkPanelButtonBar,
                    new Control[] {OkButtonOK, OkButtonCancel});

                OkButtonOK.TabIndex = 0;
                OkButtonCancel.TabIndex = 1;
            }
            else
            {
                InitializeNavigation(OkPanelButtonBar,
                    new Control[]
                    {
                        OkButtonClose, null, null, OkButtonPrintSplit, null,
                        OkButtonSortSplit, OkButtonFilterSplit
                    });

                OkButtonPrintSplit.TabIndex = 0;
                OkButtonPrintSplit.Splitter = true;

                OkButtonClose.TabIndex = 1;

                OkButtonSortSplit.TabIndex = 2;

                OkButtonFilterSplit.TabIndex = 3;
            }
        }

        /// <summary>
        /// Builds the preselection list (two fixed entries, then one per group from the database),
        /// hands it to the preselect bar, then registers the dataset binding and page. Both
        /// registrations come before base.Initialize.
        /// </summary>
        protected override void Initialize()
        {
            #region Init OKComboBox / OKPreselect

            var SAlle = new OKPreselectBar.Preselection("Alle Fremdadressen");
            SAlle.WhereConditions.Add(DataSetKey_Serienbrief, AllePersonen);

            OKPreselectBar.Preselection SKeine = new OKPreselectBar.Preselection("Keine Fremdadressen");
            SKeine.WhereConditions.Add(DataSetKey_Serienbrief, NoPersonen);

            // Lists the groups that are visible and not deleted, sorted by name; their id and name
            // become preselections.
            sqlSelect = @"SELECT TPersonGruppe_FixedChoice.PersonGruppe_FixedChoiceID, TPersonGruppe_FixedChoice.Bezeichnung FROM TPersonGruppe_FixedChoice WHERE (((TPersonGruppe_FixedChoice.Visible)=True) AND ((TPersonGruppe_FixedChoice.Geloescht)=False)) ORDER BY TPersonGruppe_FixedChoice.Bezeichnung;";

            dt = new DataTable("PreInfo");

            if (dbAH == null) dbAH = DbManager.CreateMainDbAccess("SKrr_init");
            dbAH.FillTable(dt, sqlSelect);

            var Preselections = new List<OKPreselectBar.Preselection>();
            Preselections.Add(SAlle);
            Preselections.Add(SKeine);

            // Each group id is cast to int, so the id column must come back as Int32; any other
            // type throws InvalidCastException here.
            for (var i = 0; i < dt.Rows.Count; i++)
            {
                var yOperator =
                    new EQUAL<int>(Gruppe, new LITERAL<int>((int) dt.Rows[i][PersonGruppe_FixedChoiceID]));

                // The display text is "Gruppe: " followed by the group name, e.g. "Gruppe:
                // Presse".
                var S = new OKPreselectBar.Preselection("Gruppe: " + dt.Rows[i]["Bezeichnung"].ToString());
                S.WhereConditions.Add(DataSetKey_Serienbrief, yOperator);
                Preselections.Add(S);
            }

            // Index 0 is "Alle Fremdadressen", so the first load shows persons with group id 1.
            var info = new OKPreselectBar.SessionInfo
            {
                SelectionIndex = 0,
                ConditionSource = new BindingList<OKPreselectBar.Preselection>(Preselections)
            };

            OkPreselectBarMaster.SessionState = info;

            #endregion Init OKComboBox / OKPreselect

            Add_DataSetBinding(DataSetKey_Serienbrief, DataSet_SerienbriefMain, DGVMainPersonen);

            Add_PageDefinition(DataSetKey_Serienbrief,
                new[] {new PageSource(DataSetKey_Serienbrief)},
                DGVMainPersonen);

            base.Initialize();
        }


        /// <summary>
        /// For the serial-letter key the preselect bar's current condition is used both as the
        /// where condition and as the extra refresh condition, so refreshes keep the same filter;
        /// the attached services callback is DataSet_AttachServices.
        /// </summary>
        protected override DataSetLoaderInfos GetDataSetLoaderInfos(string DataSetKey)
        {
            //control the refresh mechanism
            //~~~~~~~~~~~~~~~~~~~~~~~~~~~~~

            //AttachServices is the callback for getting addtional infos to setup the master detail
            //need to be set in order to init the complete relations

            //Mode controls if some systemcolumns are added ot the query, marking (QTSelect)

            //WhereCondition is mainly meant for the presentation layer. So in this container the OkPreselectBar can send information to this pipe

            var info = base.GetDataSetLoaderInfos(DataSetKey);

            if (DataSetKey == DataSetKey_Serienbrief)
            {
                info.AttachServices = DataSet_AttachServices;
                info.Mode = DataSetLoaderMode.Standard;

                info.ExtraRefreshWhereCondition = OkPreselectBarMaster[DataSetKey];

                info.WhereCondition = OkPreselectBarMaster[DataSetKey];

                return info;
            }

            throw new Exception($"Keine Definitionen für DataSetKey: {DataSetKey}");
        }

        /// <summary>
        ///     defines the settings (DataSetURL,FilterConfigName) for the given dataset
        /// </summary>
        /// <param name="DataSetKey">DataSetKey used for identification to the framework</param>
        /// <param name="DataSetURL">URI of the filter settings for the given dataset</param>
        /// <param name="FilterConfigName">
        ///     Name to identify the filter settings in same scenarios different for different datasets
        /// </param>
        protected override void GetDataSetAccessStrings(string DataSetKey, out string DataSetURL,
            out string FilterConfigName)
        {
            // Example: with CompanyId "KIT" and PluginId "SerienKorrespondenz" the name is
            // "KIT.SerienKorrespondenz_Serienbrief".
            FilterConfigName =
                $"{PluginInit.CompanyId}.{PluginInit.PluginId}_{DataSetKey}";

            //Anwendungsbereich für die FilterCol Info. Die FilterConfig Info ist nur referenziert!
            var FilterConfigContexName =
                OfficeKitHelpers.GetDataSetURI(OfficeKitHelpers.DataSetTarget.grid, ((IPluginHelperHandling)this).GetPluginInfo(),
                    FilterConfigName, "Allgemein");

            DataSetURL = FilterConfigContexName;
        }

        #endregion OkMasterDetail_Interactions

        #region DataSetLoaderInfos Methods

        /// <summary>
        /// For each table, finds a grid binding by table name or, failing that, by one of its
        /// parent relation names, binds it and lists the table for the change service. Sources
        /// keeps the table index; only table 0 also gets a search session and a filter drop-down
        /// entry. Unmapped tables are left out of both output arrays.
        /// </summary>
        private void DataSet_AttachServices(string DataSetKey, FastSerializableDataSet Data,
            OKBindingSource[] Sources, ISearchFilter[] Searches, out DataTable[] TablesForChangeService,
            out FilteredDataSetManager.FilterableObjectInfo[] ObjectsWithFilterDropDown)
        {
            var Tables = new List<DataTable>();
            var Objects = new List<FilteredDataSetManager.FilterableObjectInfo>();

            for (var TableIndex = 0; TableIndex < Data.Tables.Count; TableIndex++)
            {
                var T = Data.Tables[TableIndex];

                var Mapping = GetBinding(DataSetKey, T.TableName);

                // The empty body is intended: the increment clause looks up relation RelIndex and
                // then advances it, and the condition stops as soon as a mapping is found. Trace
                // with two relations and a match on the first: RelIndex 0 enters, Mapping becomes
                // the first relation's binding, RelIndex becomes 1, and the loop ends because
                // Mapping is no longer null.
                for (var RelIndex = 0;
                    RelIndex < T.ParentRelations.Count && Mapping == null;
                    Mapping = GetBinding(DataSetKey, T.ParentRelations[RelIndex].RelationName), RelIndex++)
                {
                }

                if (Mapping != null)
                {
                    Sources[TableIndex] = Mapping.BindToData(Data);

                    if (TableIndex == 0)
                    {
                        // --> OKSearchBar wird nur für den MasterForm genutzt
                        Searches[TableIndex] = OkSearchBarMaster.CreateSession();

                        //create buttons for the master datatable
                        var BlattMenuAccesses = new[]
                        {
                            ((IKitContextMenuProvider) Mapping.Grid).KitContextMenu.AvailableMenuAccesses[0],
                            ((IKitContextMenuProvider) OkButtonFilterSplit).KitContextMenu.AvailableMenuAccesses[0]
                        };

                        string Text = null;
                        if (DataSetKey == DataSetKey_Serienbrief) Text = "{0} filtern";

                        Objects.Add(new FilteredDataSetManager.FilterableObjectInfo(DataSetKey, Text,
                            BlattMenuAccesses, T));
                    }

                    Tables.Add(T);
                }
            }

            TablesForChangeService = Tables.ToArray();
            ObjectsWithFilterDropDown = Objects.ToArray();
        }

        #endregion DataSetLoaderInfos Methods


        #region EventHandling

        /// <summary>
        /// The database helper is released only after the base has handled the closing.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);

            if (dbAH != null) dbAH.Dispose();
        }

        #endregion EventHandling


        #region Events und Methoden

        #region Binding

        /// <summary>
        /// Runs before the base binds the grid, so the tick column is already in the master table
        /// when bindings are created.
        /// </summary>
        protected override void FinishInitDefault_PreBinding(string DataSetKey,
            Dictionary<string, BindingSourceToDataGridMapping> Mappings)
        {
            var DataSet = GetDataSet(DataSetKey);


            // DataColumnCollection.Add throws DuplicateNameException if the column already exists.
            // Every listed name must be present too, since Columns returns null for an unknown
            // name and the assignment would then throw.
            DataSet.Tables[0].Columns.Add(CheckColumnName, typeof(bool));
            // Schlüssel, Art, Gruppe, Bewertung (Symbol) und Löschvermerk der Person liest der Code aus der Zeile; das Raster zeigt sie nicht.
            foreach (string Innen in new[] { "PersonID", "PersonTyp_FixedChoiceID", "Bewertung", "PersonGruppe_FixedChoiceID", "Geloescht" })
                DataSet.Tables[0].Columns[Innen].ColumnMapping = MappingType.Hidden;

            base.FinishInitDefault_PreBinding(DataSetKey, Mappings);
        }

        #endregion Binding

        #endregion Events und Methoden

        #region CmdHaeckchen

        // für set und bloc löschen
        private void SetDeleteCheck(bool checkBoxChecked)
        {
            // Sets or clears every tick at once. The tick column is removed and re-added with the
            // wanted DefaultValue, so DataTable fills each existing row with that value without a
            // loop over rows. The new column ends up last in the table. Loading is suspended
            // during the swap, and ResetBindings(false) makes the grid reread values but not its
            // schema.
            Cursor.Current = Cursors.WaitCursor;
            var t = DataTableInBindingSourceTools.GetAttachedDataTable((BindingSource) DGVMainPersonen.DataSource);

            if (t == null) return;

            t.Select();
            t.BeginLoadData();

            try
            {
                var newCol = new DataColumn(CheckColumnName, typeof(bool));
                t.Columns.Remove(CheckColumnName);

                newCol.DefaultValue = checkBoxChecked;
                t.Columns.Add(newCol);
            }
            finally
            {
                t.EndLoadData();

                ((BindingSource) DGVMainPersonen.DataSource).ResetBindings(false);
            }

            Cursor.Current = Cursors.Default;
        }

        private void CmdHaeckchenSetzen_Execute(object sender, EventArgs e)
        {
            SetDeleteCheck(true);
        }

        private void CmdHaeckchenEntfernen_Execute(object sender, EventArgs e)
        {
            SetDeleteCheck(false);
        }

        #endregion CmdHaeckchen

        #region OnDoubleClick + CmdEditDetail_Execute

        /// <summary>
        /// A double-click on the column header row (index -1) does nothing; any data row opens the
        /// edit.
        /// </summary>
        private void DGVMainPersonen_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex != -1)
                CmdEditDetail_Execute(null, EventArgs.Empty);
        }

        /// <summary>
        /// Opens the selected person in the person plugin in edit mode. The person type chooses the
        /// creation id: type 1 gives "Kunde", 3 "Lieferant", 5 "Vertreter"; any other type shows an
        /// error and stops. If the edit returns a positive id, that row is selected again and the
        /// on-demand detail is refreshed.
        /// </summary>
        private void CmdEditDetail_Execute(object sender, EventArgs e)
        {
            // Nothing happens while another modal plugin is open or the grid has no data.
            if (ModalPluginOpened) return;

            if (!DataTableInBindingSourceTools.DataAvailable((BindingSource) DGVMainPersonen.DataSource)) return;

            CallMode mode = CallMode.Edit_NoResult;

            var personTypID = DataTableInBindingSourceTools.GetGenericTyp_FixedChoiceID<TPersonTyp_FixedChoice>(
                DGVMainPersonen);

            string typeText = string.Empty;

            string creationId = string.Empty;

            switch (personTypID)
            {
                case 1:
                    typeText = "Kunde";
                    break;
                case 3:
                    typeText = "Lieferant";
                    break;
                case 5:
                    typeText = "Vertreter";
                    break;

                default:
                    MessageBox.Show("Es konnte kein Personen-Typ zu dem ausgewählten Datensatz gefunden werden", "Fehler",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
            }

            creationId = string.Format(CreationIdFormat,
                "KIT.PersonDiskret", "Bearbeiten", "+", typeText);


            var newCurrentId = 0;

            var rowSelector = new DataTableInBindingSourceTools.CurrentRowSelector(DGVMainPersonen, PersonID);


            newCurrentId = CmdNewEditRemote_FromGrid<TPerson>(DGVMainPersonen, creationId, mode, rowSelector);

            // A result of 0 or less leaves the selection and detail as they are.
            if (newCurrentId <= 0) return;

            rowSelector.SelectCurrentRowByKey(newCurrentId);

            //update OnDemand detail
            UpdateOnDemandDetailDataHandler(TriggerTyp.CurrentItemChanged, RefreshData.Always, string.Empty);
        }

        #endregion OnDoubleClick + CmdEditDetail_Execute

        #region OkButtonSplit

        /// <summary>
        /// On focus the menu holds only a "creating..." heading; the real items are built in
        /// CreateCMI_MasterPrint when the menu drops down.
        /// </summary>
        private void OkButtonPrintSplit_GotFocus(object sender, EventArgs e)
        {
            OkButtonPrintSplit.KitContextMenuItems.Items.Clear();

            OkButtonPrintSplit.KitContextMenuItems.Items.Add(CMCHelper.CreateMenuHeading("creating..."));
        }

        private void OkButtonPrintSplit_DropDown(object sender, ContextPositionMenuArgs e)
        {
            CreateCMI_MasterPrint();
        }

        /// <summary>
        /// Das Menü von „Ausführen“: die Serie als Briefe, E-Mails oder Faxe; ein Eintrag ruft CmdPrint_Execute mit seiner
        /// Art (Local_CallType_PrintSend) im Tag (das Listenmenü der Basis trug Drucktypen, die Print_Distinct_s nicht kennt).
        /// </summary>
        private new void CreateCMI_MasterPrint()
        {
            var Items = OkButtonPrintSplit.KitContextMenuItems.Items;
            Items.Clear();
            Items.Add(CMCHelper.CreateMenuHeading("Serie"));
            Items.Add(CMCHelper.CreateItem("als Brief drucken", Local_CallType_PrintSend.Print_Main_Distinct, CmdPrint_Execute));
            Items.Add(CMCHelper.CreateItem("als EMail senden", Local_CallType_PrintSend.Send_Main_DistinctAsEMail, CmdPrint_Execute));
            Items.Add(CMCHelper.CreateItem("als Fax senden", Local_CallType_PrintSend.Send_Main_DistinctAsFax, CmdPrint_Execute));
        }

        /// <summary>
        /// Every print command goes through Print_Distinct_s, and its result is discarded here.
        /// </summary>
        protected override void CmdPrint_Execute(object sender, EventArgs e)
        {
            Print_Distinct_s(sender, e);
        }

        /// <summary>
        /// Prints or sends the letter once per ticked row. It reads the kind from the menu item's
        /// Tag, collects the ticked rows and then calls KorrespondenzDiskret, first with the editor
        /// text, subject and date, then once more for each following row.
        /// </summary>
        private KitPrintJobResult Print_Distinct_s(object sender, EventArgs e)
        {
            // An open modal plugin makes this return Success without doing anything; a grid
            // without data returns PrintingError.
            if (ModalPluginOpened) return KitPrintJobResult.Success;

            if (!DataTableInBindingSourceTools.DataAvailable((BindingSource) DGVMainPersonen.DataSource))
                return KitPrintJobResult.PrintingError;
            // Ein eben gesetztes Häkchen steht noch in der bearbeiteten Zelle (unter Mono beendet das Verlassen des Rasters
            // sie nicht): es geht erst in die Zeile.
            DGVMainPersonen.EndEdit();

            // Without a menu item as sender, e.g. a plain click on the print button, the letter is
            // printed.
            var callType = Local_CallType_PrintSend.Print_Main_Distinct;

            if (sender is KryptonContextMenuItem)
                callType = (Local_CallType_PrintSend) ((KryptonContextMenuItem) sender).Tag;

            var korrTyp = KorrespondenzDiskret.KorrespondenzTyp.None;

            switch (callType)
            {
                case Local_CallType_PrintSend.Print_Main_Distinct:
                    korrTyp = KorrespondenzDiskret.KorrespondenzTyp.Brief;
                    break;
                case Local_CallType_PrintSend.Send_Main_DistinctAsEMail:
                    korrTyp = KorrespondenzDiskret.KorrespondenzTyp.Email;
                    break;
                case Local_CallType_PrintSend.Send_Main_DistinctAsFax:
                    korrTyp = KorrespondenzDiskret.KorrespondenzTyp.Fax;
                    break;
            }


            // The filter is just the tick column name in brackets, e.g. "[_vw_f_X]", so only rows
            // with a true tick are returned.
            var FilterString = "[" + CheckColumnName + "]";
            var yRows = GetDataRowsToProceed(DGVMainPersonen, FilterString);

            // With no ticked row, the user is told and the job counts as UserAborted.
            if (yRows.Length == 0)
            {
                MessageBox.Show(@"Sie können nur Datensätze drucken für die ein Häckchen gesetzt wurde!",
                    @"office freund", MessageBoxButtons.OK, MessageBoxIcon.Information);

                return KitPrintJobResult.UserAborted;
            }

            // The first table of the sorted, filtered copy holds only the ticked rows in grid
            // order, and the loop walks it.
            var yData = GetSortedFilteredDataSet(GetDataSet(DataSetKey_Serienbrief), yRows).Tables[0];

            // True only for the first row: that row starts the series with the form data, and each
            // later row is a follow-up call on the same KorrespondenzDiskret instance.
            bool newSerial = true;

            using (var kk = new KorrespondenzDiskret())
            {
                var result = KitPrintJobResult.Success;

                var initData = new Dictionary<string, string>();
                // The editor text goes as RtfExt, the subject and the date as the text shown in
                // their boxes.
                initData.Add("Text", Editor.RtfExt);
                initData.Add("Betreff", Betreff.Text);
                initData.Add("Datum", Datum.Text);

                foreach (DataRow yRow in yData.Rows)
                    if (newSerial)
                    {
                        newSerial = false;
                        // The first call goes on only when its result's numeric value is 1; any
                        // other result ends the series and is returned at once.
                        if ((int) (result = kk.SerialCallFirstPrintWithInitData(Handle, ObjectBag, null, korrTyp,
                            initData, null,
                            SettingsManager.GetSettings(), yRow)) == 1)
                            continue;
                        //weiter im bedingung
                        //Abbruch bzw. Fehler
                        return result;
                    }
                    else
                    {
                        // Each follow-up must return Success; the first other result stops the
                        // loop and is returned, so later rows are not processed.
                        if ((result = kk.SerialCallFollowUpPrintWithInitData(yRow)) == KitPrintJobResult.Success)
                            continue;

                        return result;
                    }
            }

            // Reached once every ticked row has been handled, or when the filtered table had no
            // rows.
            return KitPrintJobResult.Success;
        }

        #region splitterdistance

        protected override void SplitContainerMasterDetail_SplitterMoved(object sender, SplitterEventArgs e)
        {
            base.SplitContainerMasterDetail_SplitterMoved(sender, e);
        }

        #endregion splitterdistance

        #endregion OkButtonSplit

        #region Layout

        /// <summary>
        ///     wider DataGridView
        /// </summary>
        private void AdjustLayout()
        {
            // Places the grid above the detail button bar in the left split panel. With the
            // designer sizes (Panel1 449 wide and 587 high, bar 33 high) the grid becomes 449 x
            // 554, ending where the bar begins at y 554.
            SuspendLayout();

            try
            {
                //Panels
                // Der Anker zuerst: er löst ein Andocken des Rasters, sonst behielte es unter Mono die ganze Höhe der
                // Fläche (die Größe unten setzt es unter ein angedocktes Raster nicht) und läge unter der Leiste.
                DGVMainPersonen.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left |
                                         AnchorStyles.Right;
                DGVMainPersonen.Location = new Point(0, 0);

                DGVMainPersonen.Height = OkSplitContainerMasterDetail.Panel1.Height - OkDetailButtonBar.Height;
                DGVMainPersonen.Width = OkSplitContainerMasterDetail.Panel1.Width;
            }
            finally
            {
                ResumeLayout(false);
            }
        }

        #endregion Layout

        #region RefreshDataDetailMaster

        /// <summary>
        /// Returns true for every key and refresh type without reloading anything.
        /// </summary>
        protected override bool UpdateDataSet(string DataSetKey, RefreshType RefreshType)
        {
            return true;
        }

        #endregion RefreshDataDetailMaster

        #region AdditionalPaint

        #region Datagridview additional

        /// <summary>
        /// In virtual mode the grid asks for each icon cell here. Rating 1 shows Good_16, 2
        /// Warning_16, 3 Stop_16; any other value leaves e.Value unset, so the column's 1x1 default
        /// image stays. Header cells (index -1) and every other column are ignored.
        /// </summary>
        private void DGVMainPersonen_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            if (e.ColumnIndex == -1 || e.RowIndex == -1)
                return;

            if (DGVMainPersonen.Columns[e.ColumnIndex] == BewertungPic)
            {
                // Gets the data row behind the grid row through the binding source, so sorting or
                // filtering in the grid still reaches the right row.
                var xRow = DataTableInBindingSourceTools.GetDataRow((BindingSource) DGVMainPersonen.DataSource,
                    e.RowIndex);

                var value = -1;

                try
                {
                    value = (int) xRow[Col_PersonBewertung_FixedChoiceID];

                    switch (value)
                    {
                        case 1:
                            e.Value = Resources.Good_16;
                            break;

                        case 2:
                            e.Value = Resources.Warning_16;
                            break;
                        case 3:
                            e.Value = Resources.Stop_16;
                            break;
                    }
                }
                catch
                {
                    // Value was no Int32 this can happen in numeric columns if user presses return
                    // let the value empty
                }
            }
        }


        #endregion Datagridview additional

        #endregion AdditionalPaint

        #region Signatur

        /// <summary>
        /// Prepares the template search before it opens: plugin color, search over subject and
        /// keywords, no preselection, search behavior, and the current subject as start text.
        /// Example: subject "Mahnung" gives the start text "Mahnung,*".
        /// </summary>
        private void searchTrigger_Template_BeforeSearchCall(object sender, CancelEventArgs e)
        {
            OKDataBaseSearch.SearchTrigger Trigger = sender as OKDataBaseSearch.SearchTrigger;

            if (Trigger == null)
                return;

            Trigger.Owner.Settings.CallingPluginColor = new Nullable<Color>(PCS.refColor);

            Trigger.SearchColumn = string.Join(",", new string[] {"Betreff", "Schlüsselworte"});

            Trigger.Owner.Settings.Preselect = null;

            Trigger.Owner.Settings.SearchBehavior = SearchSettings.Behavior.Search;

            Trigger._InitialSearchText = Betreff.Text + ",*";

            EventHandler AfterSearchCall_Once = null;

            AfterSearchCall_Once = (Sender, Args) =>
            {
                Trigger.AfterSearchCall -= AfterSearchCall_Once;
            };
        }

        /// <summary>
        /// Only the OK action is handled, and only the first result row is used. Each column name
        /// goes through DataColumnParseResult, so the match is on the extended column name:
        /// "Betreff" fills the subject and "Text" replaces the editor's RtfExt. Every other listed
        /// name is left alone. The local dt is a new variable, separate from the field of the same
        /// name.
        /// </summary>
        private void searchTrigger_Template_SearchResultDataAvailable(object sender,
            OKDataBaseSearch.SearchTrigger.SearchResultDataAvailableEventArgs e)
        {
            switch (e.Action)
            {
                case RequestedAction.Ok:

                    var fullDs = e.GetFullDataSet();

                    if (fullDs == null) break;

                    var dt = fullDs.Tables[0];

                    if (dt == null || dt.Rows.Count == 0) break;

                    var dr = dt.Rows[0];

                    if (dr == null) break;

                    foreach (DataColumn dc in dt.Columns)
                    {
                        var dcpr = new DataColumnParser.DataColumnParseResult(dc.ColumnName);

                        switch (dcpr.ExtDataColumnName)
                        {
                            case "Betreff":

                                // The as cast turns a DBNull or non-string value into null.
                                Betreff.Text = dr[dc] as string;
                                break;

                            case "Text":

                                Editor.RtfExt = dr[dc] as string;
                                break;

                            case "Benutzer":
                                break;
                            case "Nachname":
                                break;
                            case "Korrespondenz":
                                break;
                            case "Person(Fremd)":
                                break;
                            case "KorrespondenzTyp":
                                break;
                            case "Datum":
                                break;
                            case "Titel":
                                break;
                            case "Firma":
                                break;
                            case "Bitte":
                                break;
                            case "Land":
                                break;
                            case "PersonTyp":
                                break;
                            case "TouchDate":
                                break;
                            case "AnredeInKorrespondenz":
                                break;
                            case "PLZ":
                                break;
                            case "Ort":
                                break;
                            case "PNr":
                                break;
                        }
                    }


                    break;
            }
        }

        /// <summary>
        /// As with the print button: a "creating..." placeholder on focus, the real items in
        /// BtnSignaturSplit_DropDown.
        /// </summary>
        private void BtnSignaturSplit_GotFocus(object sender, EventArgs e)
        {
            BtnSignaturSplit.KitContextMenuItems.Items.Clear();

            BtnSignaturSplit.KitContextMenuItems.Items.Add(CMCHelper.CreateMenuHeading("creating..."));
        }

        private void BtnSignaturSplit_DropDown(object sender, ContextPositionMenuArgs e)
        {
            BtnSignaturSplit.KitContextMenuItems.Items.Clear();

            BtnSignaturSplit.KitContextMenuItems.Items.Add(CMCHelper.CreateItem(
                "Signatur aus eigenen Daten.", Local_CallType.EigeneDaten, BtnSignatur_Click));

            BtnSignaturSplit.KitContextMenuItems.Items.Add(CMCHelper.CreateSeparator());
            BtnSignaturSplit.KitContextMenuItems.Items.Add(CMCHelper.CreateItem(
                "Signatur aus Benutzereinstellungen.", Local_CallType.BenutzerDaten, BtnSignatur_Click));
        }

        /// <summary>
        /// Appends a signature to the editor through a temporary rich text box: it copies the
        /// editor's RTF, adds two line breaks and the signature text, then writes the RTF back.
        /// "BenutzerDaten" uses the signed-in identity's signature; the default "EigeneDaten" looks
        /// up the signature of the person set in the global own-data setting.
        /// </summary>
        private void BtnSignatur_Click(object sender, EventArgs e)
        {
            using var RTB = new OKRichTextBox();

            string signatur = string.Empty;

            Local_CallType callTyp = Local_CallType.EigeneDaten;

            // A sender that is not a menu item keeps the default source, "EigeneDaten".
            if (sender is KryptonContextMenuItem) callTyp = (Local_CallType) ((KryptonContextMenuItem) sender).Tag;

            if (callTyp == Local_CallType.BenutzerDaten)
            {
                signatur = PrincipalAccess.CurrentIdentity.Signatur;

                RTB.RtfExt = Editor.Rtf;

                RTB.AppendText($"{Environment.NewLine}{Environment.NewLine}{signatur}");
                Editor.Rtf = RTB.Rtf;
            }
            else
            {
                var value = (int) SettingsManager.GetSetting(SettingsManager.GlobalSetting.Reference_EigeneDaten);

                // A setting value below 1 leaves the editor unchanged.
                if (value < 1) return;

                // The person id is bound as @param0 instead of being placed in the condition text.
                var data = ObjectBag.DataBaseManager.LookUpValue(
                    "Signatur", "TPersonEigenZusaetze",
                    "[PersonID] = @param0", (DbManager.DbCallbackMessage[]) null, value);

                // No result row leaves the editor unchanged; otherwise the first value is used as
                // the signature.
                if (data == null || data.Length == 0) return;

                signatur = data[0].ToString();

                RTB.RtfExt = Editor.Rtf;

                RTB.AppendText($"{Environment.NewLine}{Environment.NewLine}{signatur}");
                Editor.Rtf = RTB.Rtf;
            }
        }

        #endregion Signatur

        #region RegionDispose

        /// <summary>
        /// The editor, the designer container and the color style are disposed only on explicit
        /// disposal, before the base form disposes its own parts.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Editor.Dispose();
                if (components != null) components.Dispose();

                if (PCS != null)
                {
                    PCS.Dispose();
                    PCS = null;
                }
            }

            base.Dispose(disposing);
        }

        #endregion RegionDispose
    }
}
