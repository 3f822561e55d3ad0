/*
 * Lists the day's print entries from TTagesDruckliste in an editable grid, lets the user tick rows
 * and pick one of their own bank accounts, and prints each ticked row as a form through
 * ZahlungsVorgangDiskret. The constructor first deletes expired entries and wires the menu
 * commands, the account edit button and the tab order. The base class then drives setup through
 * the overrides: Initialize registers the dataset key "TEigUeb" with DGVMain, PreBinding adds the
 * bool check column, DataSet_AttachServices binds tables and creates the search, and PostBinding
 * fills the account combo. Printing needs data, a selected account and at least one ticked row.
 */
#region Using

using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.Communication;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.Printing;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Krypton.Navigator;
using static IxvoTia.OfficeKit.UserAccessRights;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUIBase.Helpers;
using IxvoTia.Wo5.GUITools;
using StandardScopes = IxvoTia.OfficeKit.UserAccessRights.StandardScopes;
using IxvoTia.OfficeKit.Properties;
using SimmoTech.Utils.Data;

#endregion

namespace IxvoTia.Wo5.Zahlungsverkehr
{
    #region EigenueberweisungTagesliste

    [MenuListedPluginExtAttribute("KIT", //CompanyId
        "EigenueberweisungTagesliste", //PluginId
        "Allgemein",
        "Tages - Eigenüberweisungsliste", "", //MenuDisplay, MenuTooltip
        "Bedrucken Sie Eigenüberweisungsvordrucke " + "von Ihren Tagesvorgängen.", //MenuDescription
        "#1AE20E", //PluginColor
        MenuCategorys.Zahlungsverkehr, //MenuCategory
        "Tages - Eigenüberweisungsliste", //PluginTitle
        "KIT2.0000", //Version
        OfficeKit.UserAccessRights.StandardScopes.Eigene, //RequiredAcessScope
        OfficeKit.UserAccessRights.Right.FullAccess, //RequiredAcessRight
        "", false
        )]
    public sealed partial class EigenueberweisungTagesliste : Wo5MasterDetailFiltered
    {
        #region private Read only
        /// <summary>
        /// Filled in EigenesKonto_EditButtonClick; with the arguments used there it yields
        /// "KIT.PersonEigen.Bearbeiten+AktuelleEigeneDaten_Konten".
        /// </summary>
        private const string CreationIdFormat = "{0}.{1}{2}{3}";
        private const string CompanyID_PluginID_EigeneDaten = "KIT.PersonEigen";

        private static string TableTagesDruckliste = new TTagesDruckliste().Name;

        private const string TagesDrucklisteID = "TagesDrucklisteID";

        /// <summary>
        /// The same key links Add_DataSetBinding, Add_PageDefinition, GetDataSetLoaderInfos and
        /// every GetDataSet call; GetDataSetLoaderInfos throws for any other key.
        /// </summary>
        private const string DataSetKey_TagesEigenueberweisungen = "TEigUeb";
        private const string DataSet_TagesEigenueberweisungen = "TTagesDruckliste";
        private const string PrimaryKey_TagesEigenueberweisungen = "TagesDrucklisteID";
        private const string Page_TagesEigenueberweisungsliste = "TEigUeb";

        private const string PrintCategory_EigUeb = "TagesEigUeb";
        private const string PrintDisplay_EigUeb = "Eigenüberweisung";
        #endregion

        #region private variables
        /// <summary>
        /// Created in CustomSettings from the plugin color and disposed in Dispose.
        /// </summary>
        private PluginColorStyle PCS;
        /// <summary>
        /// Bool column added to the first table in FinishInitDefault_PreBinding; SetDeleteCheck
        /// writes it and Print_Distinct_s filters on it, so a row is printed only when this cell is
        /// ticked.
        /// </summary>
        private const string CheckColumnName = "_vw_f_X";
        /// <summary>
        /// The account table of the loaded dataset, refilled by FillEigenesKonto and used as the
        /// combo's data source.
        /// </summary>
        private DataTable dtEigeneKonten;
        #endregion

        #region Constructor

        public EigenueberweisungTagesliste()
        {
            SuspendLayout();
            InitializeComponent();
            // Scaling is switched to DPI at a 96 dpi base after InitializeComponent, replacing the
            // Inherit mode the designer set.
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;

            ResumeLayout(false);

            // Runs each time the form is constructed, so expired entries are removed from the
            // database table.
            DeleteOutOfDateEntriesFrom_TTagesDruckliste();

            AttachContextInfos();

            // The two lines after this override what the designer set; RowHeaderSelect replaces
            // FullRowSelect, so a cell click selects only that cell while a row-header click still
            // selects the row.
            SetGridLayout(DGVMain, Wo5MainWindow.GridAppearance.MasterEditable);

            DGVMain.AllowUserToAddRows = false;
            DGVMain.SelectionMode = DataGridViewSelectionMode.RowHeaderSelect;

            OkNavigatorContent.Selecting += OkNavigatorContent_Selecting;

            // These commands are attached to the grid's context menu items in the designer, so
            // right-click Setzen/Entfernen reaches these handlers.
            CmdHaeckchenSetzen.Execute += new EventHandler(CmdHaeckchenSetzen_Execute);
            CmdHaeckchenEntfernen.Execute += new EventHandler(CmdHaeckchenEntfernen_Execute);

            LblEigenesKonto.ForeColor = Wo5Colors.DescriptionLableForeColor;

            EigenesKonto.EditButtonClick += new OKCombobox.EditButtonClickHandler(EigenesKonto_EditButtonClick);

            // Only the amount is printed by default; the date checkbox starts unchecked. Both
            // states go into the print merge data as "DruckeBetrag" and "DruckeDatum".
            ChkBox_Betrag.Checked = true;

            // Tab chain: search box to grid, and account combo to the print button.
            OkSearchBarMaster.TextBoxSearch.NextTabControl = DGVMain;
            EigenesKonto.NextTabControl = OkButtonPrint;
        }
        #endregion Constructor

        #region OnContextInformation

        protected override void OnContextInformation(object sender, OKInfoEventArgs e)
        {
            base.OnContextInformation(sender, e);
        }

        #endregion OnContextInformation

        #region OkNavigatorContent_Selecting
        /// <summary>
        /// SortInfoProviders[0] is the provider the designer registered for OkButtonSortSplit, so
        /// its header shows the name of the page being selected.
        /// </summary>
        void OkNavigatorContent_Selecting(object sender, KryptonPageCancelEventArgs e)
        {

            // reset outlook right click pop up header text
            DGVMain.SortInfoProviders[0].HeaderText = e.Item.Name;
        }

        #endregion OkNavigatorContent_Selecting

        #region Interface Implementation

        #region Button Bar Loading

        protected override void InitializeNavigation()
        {
            // In the "Grundeinstellung" configuration only OK and Cancel are shown; otherwise
            // Close, Print, Sort and Filter, with the null arguments leaving those slots empty.
            if (ConfigIdP == "Grundeinstellung")
            {
                InitializeNavigation(OkPanelButtonBar, OkButtonOK, OkButtonCancel);

                OkButtonOK.TabIndex = 0;
                OkButtonCancel.TabIndex = 1;
            }
            else
            {
                // TabIndex values 0 to 3 below follow the order the buttons are passed here.
                InitializeNavigation(OkPanelButtonBar, OkButtonClose, null, null, OkButtonPrint, null, OkButtonSortSplit, OkButtonFilterSplit);
                OkButtonClose.TabIndex = 0;
                OkButtonPrint.TabIndex = 1;
                OkButtonSortSplit.TabIndex = 2;
                OkButtonFilterSplit.TabIndex = 3;
            }
        }
        #endregion ButtonBar Loading

        #region Set Custom Settings

        protected override void CustomSettings()
        {
            base.CustomSettings();

            // The same style object is applied to the split container, the grid and the account
            // combo; the detail panel gets a fixed color instead.
            PCS = new PluginColorStyle(base.PluginColor);
            StyleHelper.ActiveStyle(this.OkSplitContainerMasterDetail, PCS);



            StyleHelper.ActiveStyle(this.DGVMain, PCS);

            this.Panel_Detail.StateCommon.Color1 = Wo5Colors.DetailFormBackColor;

            StyleHelper.ActiveStyle(this.EigenesKonto, PCS);
        }
        #endregion CustomSettings

        #region Initialize()

        protected override void Initialize()
        {
            Add_DataSetBinding(DataSetKey_TagesEigenueberweisungen, DataSet_TagesEigenueberweisungen,
                DGVMain);

            // The page source name reuses the same "TEigUeb" string as the dataset key; both
            // registrations happen before base.Initialize is called.
            Add_PageDefinition(DataSetKey_TagesEigenueberweisungen, new PageSource[] { new PageSource(Page_TagesEigenueberweisungsliste) }, new System.ComponentModel.IComponent[] { DGVMain });

            base.Initialize();
        }

        #endregion Initialize()

        #region CustomLayout

        /// <summary>
        /// Nach dem Auftrag zum Generieren dieses Plugins, wenn also die Klasse 
        /// selbst instantiiert wurde, und ihr zu diesem Anlass ein Eltern-Fenster
        /// übergeben wurde, so wird hier die Möglichkeit geboten, spezielle Einstellungen
        /// zu machen (welche in ..._eigen.cs:LoadMainLayout() unerwünschtweise Änderungen
        /// bewirken könnten).
        /// </summary>
        protected override void CustomLayout()
        {
            base.CustomLayout();
            // Runs after base.CustomLayout, so the grid sizing below is applied on top of the base
            // layout.
            AdjustLayout();
        }

        private void AdjustLayout()
        {
            this.SuspendLayout();
            try
            {
                // The anchor first: it undocks the grid (SetGridLayout docked it to Fill), else under Mono it keeps the whole
                // panel (the height below does not apply to a docked grid) and lies under the detail panel.
                DGVMain.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                DGVMain.Location = new System.Drawing.Point(0, 0);
                // The grid ends where the bottom-docked detail panel begins; with the designer
                // sizes, 587 - 127 = 460, which is the detail panel's top.
                DGVMain.Height = OkSplitContainerMasterDetail.Height - Panel_Detail.Height;
                DGVMain.Width = OkSplitContainerMasterDetail.Width;


            }
            finally
            {
                // In finally so layout is resumed even if a step throws; false skips an immediate
                // layout pass.
                this.ResumeLayout(false);
            }

        }
        #endregion CustomLayout


        protected override DataSetLoaderInfos GetDataSetLoaderInfos(string DataSetKey)
        {
            DataSetLoaderInfos mDataSetLoaderInfos = base.GetDataSetLoaderInfos(DataSetKey);

            // This method attaches DataSet_AttachServices only for "TEigUeb", so that method is
            // never called with another key.
            if (DataSetKey == DataSetKey_TagesEigenueberweisungen)
            {
                mDataSetLoaderInfos.AttachServices = this.DataSet_AttachServices;
                mDataSetLoaderInfos.Mode = DataSetLoaderMode.Standard;
            }
            else
            {
                throw new Exception(
                    String.Format("Keine Definitionen für DataSetKey: {1}", Environment.NewLine, DataSetKey));
            }

            // The preselect bar's condition for this key limits which rows are loaded.
            mDataSetLoaderInfos.WhereCondition = OkPreselectBarMaster[DataSetKey];

            return mDataSetLoaderInfos;
        }

        protected override void GetDataSetAccessStrings(string DataSetKey, out string DataSetURL, out string FilterConfigName)
        {
            // With CompanyId "KIT" and PluginId "EigenueberweisungTagesliste", as in the class
            // attribute, this gives "KIT.EigenueberweisungTagesliste_TEigUeb", which also forms
            // part of the dataset URL.
            FilterConfigName = string.Format("{0}.{1}_{2}", this.PluginInit.CompanyId, PluginInit.PluginId, DataSetKey);
            DataSetURL = OfficeKitHelpers.GetDataSetURI(OfficeKitHelpers.DataSetTarget.grid, ((IPluginHelperHandling)this).GetPluginInfo(),
                FilterConfigName, "Allgemein");
        }

        #region DataSet_AttachServices

        /// <summary>
        /// For each table it finds a grid binding by table name, or by a parent relation name, and
        /// binds it; a table with neither is skipped, keeping no source and staying out of the
        /// change service list. Only the first table gets the search session and filter menu.
        /// </summary>
        private void DataSet_AttachServices(string DataSetKey, FastSerializableDataSet Data, OKBindingSource[] Sources,
            ISearchFilter[] Searches, out DataTable[] TablesForChangeService,
            out FilteredDataSetManager.FilterableObjectInfo[] ObjectsWithFilterDropDown)
        {
            List<DataTable> mTablesForChangeService = new List<DataTable>();
            List<FilteredDataSetManager.FilterableObjectInfo> mObjectsWithFilterDropDown = new List<FilteredDataSetManager.FilterableObjectInfo>();

            for (int i = 0; i < Data.Tables.Count; i++)
            {
                DataTable mDetailTable = Data.Tables[i];

                BindingSourceToDataGridMapping mMapping = base.GetBinding(DataSetKey, mDetailTable.TableName);

                // The loop condition stops at the first relation that yields a mapping.
                for (int j = 0; mMapping == null && j < mDetailTable.ParentRelations.Count; j++)
                    //Get Parent Relation Mapping
                {
                    mMapping = base.GetBinding(DataSetKey, mDetailTable.ParentRelations[j].RelationName);
                }

                if (mMapping != null)
                {
                    // Die Schlüssel der Einträge liest der Code mit ihrem Namen (Auswahl, Vordruck, Konto); das Raster zeigt sie nicht.
                    if (i == 0)
                        foreach (string Innen in new[] { TagesDrucklisteID, "TagesDrucklisteTyp_FixedChoiceID", "PersonID_Eigen", "PersonID_Fremd", "VorgangID", "ZahlungsverkehrKontoID" })
                            mDetailTable.Columns[Innen].ColumnMapping = MappingType.Hidden;
                    // Sources is indexed by table position, so Sources[i] belongs to
                    // Data.Tables[i].
                    Sources[i] = mMapping.BindToData(Data);

                    if (i == 0)
                        //Create One Search for All Tables in Data, NOT Create Multiple Searches (otherwise need to add to all grids, PageManagement, Just a lot of more work for NO Reason)
                    {
                        Searches[i] = OkSearchBarMaster.CreateSession(null); //Create Master Search
                        // The filter is offered both in the grid's context menu and in the Filter
                        // split button, using the first menu access of each.
                        KitContextMenuProviderBase.MenuAccess[] menus = new KitContextMenuProviderBase.MenuAccess[]
                        {
                             ((IKitContextMenuProvider)mMapping.Grid).KitContextMenu.AvailableMenuAccesses[0],
                             OkButtonFilterSplit.KitContextMenu.AvailableMenuAccesses[0]
                        };

                        string menuheaderext = null;

                        if (DataSetKey == DataSetKey_TagesEigenueberweisungen)
                        {
                            menuheaderext = "Eigenüberweisungen filtern";
                        }

                        mObjectsWithFilterDropDown.Add(new FilteredDataSetManager.FilterableObjectInfo(DataSetKey, menuheaderext, menus, mDetailTable));
                    }

                    // Every bound table is handed to the change service, not only the first.
                    mTablesForChangeService.Add(mDetailTable);
                }
            }

            TablesForChangeService = mTablesForChangeService.ToArray();
            ObjectsWithFilterDropDown = mObjectsWithFilterDropDown.ToArray();
        }
        #endregion DataSet_AttachServices

        protected override void FinishInitDefault_PostBinding(string DataSetKey, Dictionary<string, BindingSourceToDataGridMapping> Mappings)
        {
            base.FinishInitDefault_PostBinding(DataSetKey, Mappings);

            // The account combo is filled only after binding, since dtEigeneKonten comes from the
            // bound dataset.
            FillEigenesKonto();
        }

        protected override void FinishInitDefault_PreBinding(string DataSetKey, Dictionary<string, BindingSourceToDataGridMapping> Mappings)
        {
            DataSet dsTTagesDruckliste = GetDataSet(DataSetKey);
            // The column must exist before base binding so the grid creates a cell for it; it is
            // not part of the loaded data.
            dsTTagesDruckliste.Tables[0].Columns.Add(CheckColumnName, typeof(bool));
            base.FinishInitDefault_PreBinding(DataSetKey, Mappings);
        }

        #region SetDeleteCheck
        /// <summary>
        /// Sets or clears the check cell in every grid row. Focus moves to the Close button and
        /// edits are ended so a pending edit is committed before the loop overwrites cells;
        /// afterwards the original cell and grid focus are restored.
        /// </summary>
        private void SetDeleteCheck(bool checkBoxChecked)
        {
            Cursor.Current = Cursors.WaitCursor;
            if (this.OkButtonClose.CanFocus)
            {
                this.OkButtonClose.Focus();
            }
            DataGridViewCell originall = DGVMain.CurrentCell;
            if (DGVMain.IsCurrentCellInEditMode)
            {
                DGVMain.EndEdit();
            }
            if (DGVMain.IsCurrentRowDirty)
            {
                DGVMain.EndEdit();
            }
            // Clearing the current cell leaves any edit state before the loop starts moving the
            // current cell.
            DGVMain.CurrentCell = null;
            for (int i = 0; i < DGVMain.RowCount; i++)
            {
                DGVMain.CurrentCell = DGVMain[CheckColumnName, i];
                DGVMain.CurrentCell.Value = checkBoxChecked;
                // Marking the cell dirty makes the grid commit the value to its row when the next
                // iteration moves the current cell; the assignment of originall after the loop
                // commits the last row.
                DGVMain.NotifyCurrentCellDirty(true);
            }
            DGVMain.CurrentCell = originall;
            if (DGVMain.CanFocus)
            {

                DGVMain.Focus();

            }
            Cursor.Current = Cursors.Default;
        }
        #endregion

        void CmdHaeckchenSetzen_Execute(object sender, EventArgs e)
        {
            // Both commands do nothing when the grid has no data.
            if (DataTableInBindingSourceTools.DataAvailable(DGVMain.DataSource))
            {
                SetDeleteCheck(true);
            }
        }

        void CmdHaeckchenEntfernen_Execute(object sender, EventArgs e)
        {
            if (DataTableInBindingSourceTools.DataAvailable(DGVMain.DataSource))
            {
                SetDeleteCheck(false);
            }
        }


        #endregion

        /// <summary>
        /// Returns true for every key and refresh type and writes nothing to the database.
        /// </summary>
        protected override bool UpdateDataSet(string DataSetKey, RefreshType RefreshType)
        {
            return true;
        }

        protected override void CmdPrint_Execute(object sender, EventArgs e)
        {
            // The print result is discarded here.
            Print_Distinct_s(sender, e);
        }


        /// <summary>
        /// Checks run in order: open modal plugin returns OK without printing, no data or no valid
        /// account returns DataMismatchError, no ticked row returns CANCELED. Then the own account
        /// data is loaded and every ticked row is printed; the first result other than OK is
        /// returned at once.
        /// </summary>
        private KitPrintJobResult Print_Distinct_s(object sender, EventArgs e)
        {
            KitPrintJobResult PrintResult;
            if (ModalPluginOpened)
            {
                return KitPrintJobResult.OK;
            }

            if (!DataTableInBindingSourceTools.DataAvailable(DGVMain.DataSource))
            {
                return KitPrintJobResult.DataMismatchError;
            }

            // A null selection or an ID of 0 stops here; an account ID such as 5 passes.
            if (!(EigenesKonto.SelectedValue is int) || (int)EigenesKonto.SelectedValue < 1)
            {
                MessageBox.Show("Bitte wählen Sie zuerst ein eigenes Konto aus!", "office freund",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);

                if (EigenesKonto.CanFocus)
                {
                    EigenesKonto.TabControlTranslator().Focus();
                }

                return KitPrintJobResult.DataMismatchError;
            }


            ZahlungsVorgangDiskret.ZahlungsverkehrTyp Typ = ZahlungsVorgangDiskret.ZahlungsverkehrTyp.EigenUeberweisungTagesListe;

            // The filter is the bare check column, "[_vw_f_X]", matching rows whose tick is true.
            string CheckFilter = string.Format("[{0}]", CheckColumnName);

            DataRow[] DataRows2Proceed = GetDataRowsToProceed(DGVMain, CheckFilter);

            if (DataRows2Proceed.Length == 0)
            {
                MessageBox.Show("Sie können nur Datensätze drucken für die ein Häckchen gesetzt wurde!", "office freund",MessageBoxButtons.OK, MessageBoxIcon.Information);
                return KitPrintJobResult.CANCELED;
            }
            // The ticked rows are reduced to a sorted, filtered copy of the dataset, and its first
            // table drives the print loop.
            DataTable SortedTable = base.GetSortedFilteredDataSet(base.GetDataSet(DataSetKey_TagesEigenueberweisungen), DataRows2Proceed, false).Tables[0];

            bool First = true;
            // The using block disposes the print object also on the early returns inside the loop.
            using (ZahlungsVorgangDiskret mZahlungsVorgangDiskret = new ZahlungsVorgangDiskret())
            {
                PrintResult = KitPrintJobResult.OK;

                Dictionary<string, string> Additional_InfoToMerge = new Dictionary<string, string>();

                #region Get Eigene Daten

                // Joins the account with its owning person, restricted to the selected account ID,
                // which was checked above to be an int of at least 1.
                string Select1 = string.Format(@"SELECT TPerson.VorName, TPerson.NachName, TPerson.Firma, TZahlungsverkehrKonto.Bank, TZahlungsverkehrKonto.BLZ, TZahlungsverkehrKonto.BIC, TZahlungsverkehrKonto.Konto, TZahlungsverkehrKonto.IBAN, TZahlungsverkehrKonto.Inhaber, TZahlungsverkehrKonto.ZahlungsverkehrKontoID FROM TPerson INNER JOIN TZahlungsverkehrKonto ON TPerson.PersonID = TZahlungsverkehrKonto.PersonID WHERE (TZahlungsverkehrKonto.ZahlungsverkehrKontoID)= {0}", (int)EigenesKonto.SelectedValue);
                DataTable mMergeTable = new DataTable("dtEKonto");
                using (IDbAccessHelpers mDbAccessHelpers = DbManager.CreateMainDbAccess("EigÜwTl_Prt"))
                {
                    mDbAccessHelpers.FillTable(mMergeTable, Select1);  
                }
                // Only the first result row is used; its values are merged under keys prefixed
                // with E.
                if (mMergeTable != null && mMergeTable.Rows.Count > 0)
                {
                    Additional_InfoToMerge.Add("EKontoInhaber", mMergeTable.Rows[0]["Inhaber"].ToString());
                    Additional_InfoToMerge.Add("ENachName", mMergeTable.Rows[0]["NachName"].ToString());
                    Additional_InfoToMerge.Add("EVorName", mMergeTable.Rows[0]["VorName"].ToString());
                    Additional_InfoToMerge.Add("EFirma", mMergeTable.Rows[0]["Firma"].ToString());
                    Additional_InfoToMerge.Add("EKonto", mMergeTable.Rows[0]["Konto"].ToString());
                    Additional_InfoToMerge.Add("EBLZ", mMergeTable.Rows[0]["BLZ"].ToString());
                    Additional_InfoToMerge.Add("EBank", mMergeTable.Rows[0]["Bank"].ToString());
                    Additional_InfoToMerge.Add("EZahlungsverkehrKontoID", mMergeTable.Rows[0]["ZahlungsverkehrKontoID"].ToString());
                    Additional_InfoToMerge.Add("EBIC", mMergeTable.Rows[0]["BIC"].ToString());
                    Additional_InfoToMerge.Add("EIBAN", mMergeTable.Rows[0]["IBAN"].ToString());
                }
                else
                {
                    MessageBox.Show("Es konnten keine eigenen Daten ermittelt werden. Bitte wählen Sie zuerst ein eigenes Konto aus!", "office freund",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);

                    if (EigenesKonto.CanFocus)
                    {
                        EigenesKonto.TabControlTranslator().Focus();
                    }

                    return KitPrintJobResult.DataMismatchError;
                }
                #endregion

                // The flags are passed as the strings "True" or "False".
                string DatumDrucken = Boolean.FalseString;
                string BetragDrucken = Boolean.FalseString;

                if (ChkBox_Datum.Checked)
                    DatumDrucken = Boolean.TrueString;
                if (ChkBox_Betrag.Checked)
                    BetragDrucken = Boolean.TrueString;

                Additional_InfoToMerge.Add("DruckeDatum", DatumDrucken);
                Additional_InfoToMerge.Add("DruckeBetrag", BetragDrucken);


                foreach (DataRow Row in SortedTable.Rows)
                {
                    if (First)
                    {
                        First = false;
                        // The first row carries the window handle, object bag, print type, merge
                        // data and settings; later rows pass only the row, on the same
                        // ZahlungsVorgangDiskret instance.
                        PrintResult = mZahlungsVorgangDiskret.SerialCallFirstPrintWithInitData(this.Handle, base.ObjectBag, null, Typ, Additional_InfoToMerge, SettingsManager.GetSettings(false), Row);

                        if (PrintResult != KitPrintJobResult.OK)
                            return PrintResult;
                    }
                    else
                    {
                        PrintResult = mZahlungsVorgangDiskret.SerialCallFollowUpPrintWithInitData(Row);

                        if (PrintResult != KitPrintJobResult.OK)
                            return PrintResult;
                    }
                }
            }

            return KitPrintJobResult.OK;
        }

        void DeleteOutOfDateEntriesFrom_TTagesDruckliste()
        {
            // Removes only entries of type 2 older than one day before the server's current time,
            // since SQL Server subtracts whole days from a datetime. At 10:00, an entry from 09:00
            // the day before is deleted and one from 11:00 stays.
            const string CMD_OutOfDate = "DELETE FROM TTagesDruckliste " +
                                         "WHERE (((TTagesDruckliste.TagesDrucklisteTyp_FixedChoiceID)=2) AND " +
                                                "((TTagesDruckliste.Datum)<GetDate()-1));";

            using (IDbAccessHelpers mDbh = DbManager.CreateMainDbAccess("EigÜ_dlOoD"))
            {
                mDbh.ExecuteQueryExt(CMD_OutOfDate);
            }
        }

        /// <summary>
        /// Loads the accounts of the person set as own data into the dataset's account table, using
        /// the SELECT stored in the table's extended properties plus a PersonID condition, and
        /// binds it to the combo showing Bezeichnung with ZahlungsverkehrKontoID as value.
        /// </summary>
        void FillEigenesKonto()
        {
            FastSerializableDataSet ds = GetDataSet(DataSetKey_TagesEigenueberweisungen);
            this.dtEigeneKonten = ds.Tables[new TZahlungsverkehrKonto().Name];

            int ID = -1;

            DataTable dtPersonEigen = new DataTable("dtPersonEigen");

            String CMD_Select2 = "SELECT TPersonEigenZusaetze.ZahlungsverkehrKontoID FROM TPersonEigenZusaetze " +
                    "WHERE TPersonEigenZusaetze.PersonID=" + ((int)SettingsManager.GetSetting(SettingsManager.GlobalSetting.Reference_EigeneDaten)).ToString();


            // as yields null when the property is missing or not a string.
            String cmd_filteredSelect = dtEigeneKonten.ExtendedProperties["SELECT"] as String;

            using (IDbAccessHelpers mDbAccessHelpers = DbManager.CreateMainDbAccess("EigÜTL_FlEigKto"))
            {
                mDbAccessHelpers.FillTable(dtEigeneKonten, cmd_filteredSelect + " WHERE TZahlungsverkehrKonto.PersonID=" + ((int)SettingsManager.GetSetting(SettingsManager.GlobalSetting.Reference_EigeneDaten)).ToString());
                mDbAccessHelpers.FillTable(dtPersonEigen, CMD_Select2);

                EigenesKonto.DataSource = this.dtEigeneKonten;
                EigenesKonto.DisplayMember = "Bezeichnung";
                EigenesKonto.ValueMember = "ZahlungsverkehrKontoID";

                // The default account is preselected only when exactly one extra-data row exists
                // for the current own-data person. With none, the combo offers the accounts
                // without a preselection.
                if (dtPersonEigen != null && dtPersonEigen.Rows.Count == 1)
                {
                    object o = dtPersonEigen.Rows[0]["ZahlungsverkehrKontoID"];
                    // A DBNull or non-int value leaves the combo without preselection.
                    if (o is Int32)
                    {
                        ID = (Int32)o;
                        if (ID != -1) //-1 --> "none"
                        {
                            EigenesKonto.SelectedValue = ID;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Opens the own-data account editor as a modal plugin, passing the selected account key,
        /// or -1 when nothing is selected. When the callback delivers a result, the combo is
        /// refilled and the item whose first row column equals the returned key is selected.
        /// </summary>
        void EigenesKonto_EditButtonClick(object sender, EventArgs e)
        {
            using (TypedPrimaryKeyCallback<TZahlungsverkehrKonto, int> DispResult = new TypedPrimaryKeyCallback<TZahlungsverkehrKonto, int>(this, -1))
            {
                int PKey = -1;

                if (EigenesKonto.SelectedIndex > -1)
                {
                    PKey = (int)EigenesKonto.SelectedValue;
                }

                GUIHelpers.ShowModalPlugin(String.Format(CreationIdFormat, CompanyID_PluginID_EigeneDaten, "Bearbeiten", "+", "AktuelleEigeneDaten_Konten"), new object[] { TableKeyCreator.CreateTypedTableKey(typeof(TZahlungsverkehrKonto), PKey), DispResult.CallBack });

                if (DispResult.ResultReceived)
                {
                    this.FillEigenesKonto();

                    for (int i = 0; i < EigenesKonto.Items.Count; i++)
                    {
                        // Reads column 0 of each item's row as the account ID; if several items
                        // match, the last match stays selected.
                        if ((int)((DataRowView)EigenesKonto.Items[i])[0] == DispResult.Result)
                        {
                            EigenesKonto.SelectedIndex = i;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// components and PCS are disposed only when disposing; PCS is set to null so a second call
        /// skips it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                if (this.PCS != null)
                { 
                    this.PCS.Dispose();
                    this.PCS = null;
                }
            }
            base.Dispose(disposing);
        }
    }
    #endregion EigenueberweisungTagesliste
}
