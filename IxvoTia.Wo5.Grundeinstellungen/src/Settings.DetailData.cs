/*
 * Part of a settings window that, for the category selected in ListKategorie, either loads that
 * category's table into the DGV_Details grid or, for the network and search pages, fills plain
 * controls from SettingsManager. The selected list row supplies the data set key, table name, sort
 * field and editor type, and these drive the sorting, the data set URI, the row filter and which
 * panels are visible. load_Details runs load, filter and show in that order, because the filter
 * needs the BindingSource that loading binds to the grid. update_Data writes pending grid changes
 * back through WorkingDataSet_RefreshService and then repeats binding, filtering and showing.
 * Prepare_Data selects either a new row or the grid's current row, together with a work mode,
 * before MappColumns runs.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Windows.Forms;
using System.Linq;
using SimmoTech.Utils.Data;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUITools;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.GUIBase;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using static IxvoTia.OfficeKit.Plugin.DbManager;
using IxvoTia.OfficeKit.Plugin;

using static IxvoTia.OfficeKit.UserAccessRights;
using System.Text;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.OfficeKit.Data.Conditions.Compare;
using IxvoTia.OfficeKit.Data.Conditions.Sorting;

namespace IxvoTia.Wo5.Grundeinstellungen
{
    public sealed partial class Settings : Wo5MaskOnlyInputWindow
    {
        #region Properties 
        /// <summary>
        /// Sets the starting focus for each ConfigId, and base.OnShown runs afterwards. Focus is
        /// only tried when CanFocus is true, so a control that is hidden or disabled is skipped
        /// instead of taking focus.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            switch (base.ConfigId)
            {
                case "Grundeinstellung+Alle":
                    if (ListKategorie.CanFocus)
                        ListKategorie.Focus();
                    break;

                //Netzwerkeinstellungen
                case "Netzwerk":
                    if (GrpBoxAktualisierungModus.CanFocus)
                        GrpBoxAktualisierungModus.Focus();
                    break;

                //Such-Einstellungen
                case "Sucheinstellungen":
                    if (GrpBoxSuchModus.CanFocus)
                        GrpBoxSuchModus.Focus();
                    break;

                case "Vorgang_Vorgangsnummern":
                case "Vorgang_Typ":
                case "Artikel_Preisgruppen":
                case "Person_Kundennummern":
                case "Vorgang_Waehrung":
                    if (DGV_Details.CanFocus)
                        DGV_Details.Focus();
                    break;

                default:
                    if (ButtonNew.CanFocus)
                        ButtonNew.Focus();
                    break;
            }
            base.OnShown(e);
        }

        /// <summary>
        /// Reads the row behind the selected list item on every call, with no caching. It returns
        /// an empty string when nothing is selected (SelectedIndex -1), and the rest of the code
        /// treats an empty key as a page without a grid.
        /// </summary>
        public string DataSetKey
        {
            get
            {
                string strDataSetKey = String.Empty;
                if (ListKategorie.SelectedIndex >= 0)
                {
                    strDataSetKey = ((DataRowView)(ListKategorie.Items[ListKategorie.SelectedIndex])).Row[ColName_DataSetKey].ToString();
                }
                return strDataSetKey;
            }
        }

        public string ConfigName
        {
            get
            {
                string strConfigName = String.Empty;
                if (ListKategorie.SelectedIndex >= 0)
                {
                    strConfigName = ((DataRowView)(ListKategorie.Items[ListKategorie.SelectedIndex])).Row[ColName_Config].ToString();
                }
                return strConfigName;
            }
        }

        public string TableName
        {
            get
            {
                string strTableName = String.Empty;
                if (ListKategorie.SelectedIndex >= 0)
                {
                    strTableName = ((DataRowView)(ListKategorie.Items[ListKategorie.SelectedIndex])).Row[ColName_Table].ToString();
                }
                return strTableName;
            }
        }

        /// <summary>
        /// Despite its local variable name, this returns the value of the sort field column of the
        /// selected row, or empty when nothing is selected.
        /// </summary>
        public string SortFieldName
        {
            get
            {
                string strTableName = String.Empty;
                if (ListKategorie.SelectedIndex >= 0)
                {
                    strTableName = ((DataRowView)(ListKategorie.Items[ListKategorie.SelectedIndex])).Row[ColName_SortField].ToString();
                }
                return strTableName;
            }
        }

        /// <summary>
        /// Returns 0 when nothing is selected. Otherwise the cell is unboxed directly to int, so it
        /// must hold an int value.
        /// </summary>
        public int EditorTyp
        {
            get
            {
                int enumEditorType = 0;
                if (ListKategorie.SelectedIndex >= 0)
                {
                    enumEditorType = (int)(((DataRowView)(ListKategorie.Items[ListKategorie.SelectedIndex])).Row["SettingsEditorTyp_FixedChoiceID"]);
                }
                return enumEditorType;
            }
        }

        #endregion

        #region Overload Functions

        /// <summary>
        /// Returns null, meaning no sorting, when either the sort field or the table is empty.
        /// Otherwise it returns one ascending sort on the field qualified by the table name.
        /// </summary>
        protected override SORT GetSorting()
        {

            if (string.IsNullOrEmpty(SortFieldName) || string.IsNullOrEmpty(TableName))
            {
                return null;
            }
            else
            {
                FULLYQUALIFIEDFIELD<string> SortField;
                SortField = new FULLYQUALIFIEDFIELD<string>(TableName, SortFieldName);
                return new SORT(new SqlConditionObjectArray<Sorting>(new SqlConditionObject<Sorting>[] { new ASC<String>(SortField) }));
            }

        }

        /// <summary>
        /// The key has the form Company.Plugin_Key; for example company C, plugin P and key K give
        /// "C.P_K", which is then resolved as a grid target under "Allgemein".
        /// </summary>
        protected override string GetDataSetURI()
        {
            string strDataSetKey = string.Format("{0}.{1}_{2}", PluginInit.CompanyId, PluginInit.PluginId, DataSetKey);
            return OfficeKitHelpers.GetDataSetURI(OfficeKitHelpers.DataSetTarget.grid, ((IPluginHelperHandling)this).GetPluginInfo(), strDataSetKey, "Allgemein");
        }
        #endregion

        #region action functions
        private void load_Details()
        {
            load_DetailData();
            filter_DetailData();
            show_DetailData();
        }

        /// <summary>
        /// Builds a DataView filter expression and only assigns it when a key exists. An empty
        /// builder clears any previous filter. Example: for a table "TFoo_FixedChoice" the filter
        /// becomes "_Geloescht = false AND Foo_FixedChoiceID&lt;&gt;1", because GetIDColumnName
        /// drops the first character and appends "ID".
        /// </summary>
        private void filter_DetailData()
        {
            if (!string.IsNullOrEmpty(DataSetKey))
            {
                StringBuilder strFilter = new StringBuilder();
                if (TableName.EndsWith("_FixedChoice"))
                {
                    strFilter.Append("_Geloescht = false");
                }

                if (TableName.EndsWith("_LookUp") ||
                    TableName.EndsWith("_Choice") ||
                    TableName.EndsWith("_FixedChoice"))
                {
                    // These three tables keep the row with ID 1 visible. Every other lookup,
                    // choice and fixed-choice table hides it.
                    if (TableName != "TWaehrung_FixedChoice" &&
                        TableName != "TArtikelPreisGruppe_FixedChoice" &&
                        TableName != "TVorgangTyp_FixedChoice")
                    {
                        if (strFilter.Length > 0) { strFilter.Append(" AND "); }
                        strFilter.Append(GetIDColumnName());
                        strFilter.Append("<>1");
                    }
                }

                // These two tables also hide ID 2, joined with AND to any condition already built.
                if (TableName == TableName_TVorgangZahlungsArt_FixedChoice ||
                    TableName == TableName_TVorgangZuschlagAbzugArt_LookUp)
                {
                    if (strFilter.Length > 0) { strFilter.Append(" AND "); }
                    strFilter.Append(GetIDColumnName());
                    strFilter.Append("<>2");
                }

                ((BindingSource)DGV_Details.DataSource).Filter = strFilter.ToString();
            }
        }

        /// <summary>
        /// Binds a fresh OKBindingSource over the named table and makes it the grid's data source.
        /// IsRefreshing stays true while this runs. ResumePaint sits in the inner finally so the
        /// grid repaints even if binding throws, and SetLastState runs only after a successful
        /// bind.
        /// </summary>
        private void set_DetailData(FastSerializableDataSet dataSet)
        {
            OKBindingSource source = new OKBindingSource();
            // The value IsRefreshing held before the call is saved into Helper, so the finally
            // block restores it.
            this.Helper = this.IsRefreshing;
            this.IsRefreshing = true;

            try
            {
                this.DGV_Details.SuspendPaint();
                try
                {
                    this.DGV_Details.AutoGenerateColumns = true;
                    // Den Schlüssel liest die Seite aus der Zeile (Col_ID, Filter); das Raster zeigt ihn nicht (RepositionGrid sucht
                    // die Bezeichnung in der ersten Zelle).
                    dataSet.Tables[this.TableName].Columns[GetIDColumnName()].ColumnMapping = MappingType.Hidden;
                    source.DataMember = this.TableName;
                    source.DataSource = dataSet;
                    // Both sort columns are computed columns that load_DetailData adds only for
                    // this ConfigId. The sort applies VorgangNrSorting first, then the display
                    // name.
                    if (base.ConfigId == "Vorgang_Vorgangsnummern")
                    {
                        source.Sort = string.Format("[{0}] ASC, [{1}] ASC", VorgangNrSorting, VorgangNrTypGridDisplayName);
                    }

                    this.DGV_Details.DataSource = source;

                    // Moves the computed type column to the first display position.
                    if (base.ConfigId == "Vorgang_Vorgangsnummern")
                    {
                        DGV_Details.Columns[VorgangNrTypGridDisplayName].DisplayIndex = 0;
                    }
                }
                finally
                {
                    this.DGV_Details.ResumePaint(true);
                }
                this.DGV_Details.SetLastState();
            }
            finally
            {
                this.IsRefreshing = this.Helper;
            }
        }

        /// <summary>
        /// Without a key, only the network and search pages are filled from SettingsManager, and
        /// both return early; any other keyless ConfigId does nothing here. With a key, any
        /// existing refresh service is disposed and cleared before GetDataSet, and update_Data
        /// later throws if none is present.
        /// </summary>
        private void load_DetailData()
        {
            if (string.IsNullOrEmpty(DataSetKey))
            {
                switch (base.ConfigId)
                {

                    case "Netzwerk":
                        // Only LazyNetworkPublish checks the automatic option; every other mode
                        // checks the no-refresh option.
                        SettingsManager.SettingsRefreshMode refreshMode = (SettingsManager.SettingsRefreshMode)SettingsManager.GetSetting(SettingsManager.GlobalSetting.SettingsRefreshMode);
                        OpAutomaticRefresh.Checked = refreshMode == SettingsManager.SettingsRefreshMode.LazyNetworkPublish;
                        OpNoAutomaticRefresh.Checked = !OpAutomaticRefresh.Checked;
                        AktualisierungsIntervall.Value = (int)SettingsManager.GetSetting(SettingsManager.GlobalSetting.SettingsRefreshRateInSeconds);
                        RefreshGUI(base.ConfigId);
                        return;

                    case "Sucheinstellungen":

                        // Search_AutoOpen true selects OpStandard; false selects the Enter or
                        // Ctrl+F option.
                        if ((bool)SettingsManager.GetSetting(SettingsManager.GlobalSetting.Search_AutoOpen))
                        {
                            OpStandard.Checked = true;
                        }
                        else
                        {
                            OpNachEnterOderStrgPlusF.Checked = true;
                        }
                        chUseMaxCount.Checked = (bool)SettingsManager.GetSetting(SettingsManager.GlobalSetting.DbMananger_UseMaxDataCount);
                        MaxDataSuche.Value = (int)SettingsManager.GetSetting(SettingsManager.GlobalSetting.Search_MaxDataCount);
                        MaxDataFenster.Value = (int)SettingsManager.GetSetting(SettingsManager.GlobalSetting.DbMananger_MaxDataCount);
                        RefreshGUI(base.ConfigId);
                        return;
                }
            }
            if (!string.IsNullOrEmpty(DataSetKey))
            {
                if (WorkingDataSet_RefreshService != null)
                {
                    WorkingDataSet_RefreshService.Dispose();
                    WorkingDataSet_RefreshService = null;
                }
                // The TRUE literal loads every row. The two number pages narrow this to rows whose
                // person key equals the Reference_EigeneDaten setting.
                SqlConditionObject<bool> conVorgangNR = CONST_LITERAL.TRUE_BOOL;
                switch (base.ConfigId)
                {
                    case "Vorgang_Vorgangsnummern":
                        conVorgangNR = new EQUAL<int>(new FULLYQUALIFIEDFIELD<int>(new DBTABLE(new TVorgangNummer().Name), new DBFIELD<int>(new TPerson().PrimaryKey)), new LITERAL<int>((int)PersistedGlobalSettings.Settings[SettingsManager.GlobalSetting.Reference_EigeneDaten]));
                        break;
                    case "Person_Kundennummern":
                        conVorgangNR = new EQUAL<int>(new FULLYQUALIFIEDFIELD<int>(new DBTABLE(new TPersonNummer().Name), new DBFIELD<int>(new TPerson().PrimaryKey)), new LITERAL<int>((int)PersistedGlobalSettings.Settings[SettingsManager.GlobalSetting.Reference_EigeneDaten]));
                        OpAutomatic.Checked = (bool)SettingsManager.GetSetting(SettingsManager.GlobalSetting.Create_KundenNr);
                        OpNotAutomatic.Checked = !OpAutomatic.Checked;
                        OpMitKNr.Checked = (bool)SettingsManager.GetSetting(SettingsManager.GlobalSetting.Anschrift_UseKundennummer);
                        OpOhneKNr.Checked = !OpMitKNr.Checked;
                        break;
                }

                WorkingDataSet = GetDataSet(conVorgangNR);
                // The computed display column strips a leading "Netto - " (8 characters) from the
                // parent type's BezeichnungDefault when that text is longer than 8 characters.
                // SUBSTRING is 1-based, so "Netto - Rechnung" becomes SUBSTRING(x, 9, 16 - 8) =
                // "Rechnung", while "Angebot" passes unchanged.
                if (base.ConfigId == "Vorgang_Vorgangsnummern")
                {
                    DataTable dt = WorkingDataSet.Tables[0];

                    // The Contains checks stop a duplicate column name from throwing when the
                    // table already carries the computed column.
                    if (!dt.Columns.Contains(VorgangNrTypGridDisplayName))
                    {
                        dt.Columns.Add(VorgangNrTypGridDisplayName, typeof(String), string.Format("IIF((LEN(parent([{0}]).[{1}])>8),IIF((SUBSTRING((parent([{0}]).[{1}]),1,8)='Netto - '),SUBSTRING(parent([{0}]).[{1}],9, (LEN(parent([{0}]).[{1}])-8)), parent([{0}]).[{1}]),parent([{0}]).[{1}])", "TVorgangNummer_TVorgangTyp_FixedChoice", "BezeichnungDefault"));
                    }

                    // Copies the parent type's Dependency value as text, so this sort is by string
                    // order.
                    if (!dt.Columns.Contains(VorgangNrSorting))
                    {
                        dt.Columns.Add(VorgangNrSorting, typeof(String), string.Format("parent([{0}]).[{1}]", "TVorgangNummer_TVorgangTyp_FixedChoice", "Dependency"));
                    }
                }
                set_DetailData(WorkingDataSet);
            }
        }

        /// <summary>
        /// Runs whether or not a key exists. It always re-enables the category list and the Close,
        /// OK and Cancel buttons. For the listed ConfigIds it shows Info and hides both button
        /// panels; every other ConfigId shows the detail-mode buttons.
        /// </summary>
        private void show_DetailData()
        {
            // Auch die Seiten ohne DataSet (Sucheinstellungen, Netzwerk) verbergen den Editor: sichtbar unter Details
            // nahm er den Fokus mit Tab aus dem letzten Feld, die Eingabe ging ungesehen hinein.
            StandardEditor.Visible = false;
            if (!string.IsNullOrEmpty(DataSetKey))
            {
                Details.Visible = true;
                Details.BringToFront();

                switch (base.ConfigId)
                {
                    case "Vorgang_Vorgangsnummern":
                    case "Vorgang_Typ":
                    case "Artikel_Preisgruppen":
                    case "Person_Kundennummern":
                    case "Netzwerk":
                    case "Sucheinstellungen":
                    case "Vorgang_Waehrung":
                        PanelButtonEditMode.Visible = false;
                        PanelButtonDetailMode.Visible = false;
                        Info.Visible = true;
                        Info.BringToFront();
                        break;
                    default:
                        Info.Visible = false;
                        PanelButtonEditMode.Visible = false;
                        PanelButtonDetailMode.Visible = true;
                        PanelButtonDetailMode.BringToFront();
                        break;
                }
            }
            HGpKategorie.Visible = true;
            OkBorderEdgeButtonBar.Visible = true;
            OkPanelButtonBar.Visible = true;
            ListKategorie.Enabled = true;
            CmdClose.Enabled = true;
            CmdOk.Enabled = true;
            CmdCancel.Enabled = true;
        }

        /// <summary>
        /// Drops the first character of the table name and appends "ID"; "TWaehrung_FixedChoice"
        /// gives "Waehrung_FixedChoiceID". An empty table name gives an empty string.
        /// </summary>
        private string GetIDColumnName()
        {
            if (string.IsNullOrEmpty(TableName))
                return string.Empty;

            return string.Format("{0}ID", TableName.Substring(1, TableName.Length - 1));
        }

        /// <summary>
        /// Returns false without a key and throws when no refresh service exists.
        /// WorkingDataSet_IsInsideUpdate stays set for the whole update and is cleared in finally,
        /// even when an exception occurs. On success AcceptChanges marks every row unchanged before
        /// the rebind, filter, show and reposition. On failure a message is shown and the changes
        /// stay pending in the data set.
        /// </summary>
        private bool update_Data()
        {
            if (!string.IsNullOrEmpty(DataSetKey))
            {
                if (WorkingDataSet_RefreshService == null)
                    throw new NullReferenceException("Datenbank update kann nicht durchgeführt werden. Componente nicht vorhanden: RefreshService!");

                base.WorkingDataSet_IsInsideUpdate = true;
                try     //schützen vor updates des gesamten dataSets
                {
                    if (WorkingDataSet_RefreshService.UpdateDataSet(WorkingDataSet, null, RefreshType.Auto))
                    {
                        WorkingDataSet.AcceptChanges();
                        // Beim hinzufügen und löschen von Zeilen gibt es keinen Rebind 
                        // der Komponente, daher wird das Dataset noch einmal auf sich selbst 
                        // gesetzt.
                        this.set_DetailData(WorkingDataSet);
                        this.filter_DetailData();
                        this.show_DetailData();
                        RepositionGrid();
                        return true;
                    }
                    else
                    {
                        MessageBox.Show("Es ist ein Fehler beim schreiben der Daten in die Datenbank aufgetreten!", "OfficeFreund", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        show_DetailData();
                        return false;
                    }
                } finally {
                    base.WorkingDataSet_IsInsideUpdate = false;
                }
            }
            return false;
        }

        /// <summary>
        /// Re-reads WorkingDataSet from the grid's BindingSource and picks the working table by
        /// TableName. For New, NewRow creates a row that is not yet part of the table. For other
        /// modes the current grid row must exist, and its ID value is looked up with Rows.Find,
        /// which needs a primary key on the table and returns null when no row matches. work_Mode
        /// is set before MappColumns is called.
        /// </summary>
        private void Prepare_Data(WorkMode NEM)
        {
            string strIDColumn = GetIDColumnName();
            DataRowView drView = (DataRowView)((BindingSource)DGV_Details.DataSource).Current;
            WorkingDataSet = (FastSerializableDataSet)((BindingSource)DGV_Details.DataSource).DataSource;
            work_Table = WorkingDataSet.Tables[TableName];

            if (NEM == WorkMode.New)
            {
                work_Row = work_Table.NewRow();
            }
            else
            {
                int intID = (int)drView.Row[strIDColumn];
                work_Row = work_Table.Rows.Find(intID);
            }
            this.work_Mode = NEM;
            MappColumns();
        }
        #endregion
    }
}
