/*
 * Implements the inventory-list window. A master record (description, label and lock date) is
 * edited above a grid of article lines, and each line's computed and counted stock is multiplied
 * by its net purchase price; those line totals are summed into two footer fields. ConfigIdP
 * selects the mode: new from template, new as copy, edit, print/PDF/Excel/email, or the
 * default-settings mode, which edits the template row used to prefill new grid lines. OnLoad
 * extends the grid table with expression columns and hooks up sorting, sums and new-row defaults,
 * while overrides of the base window load data, fill template rows, validate on exit and save.
 * Grid layout and search settings are kept as mementos merged from a per-user store and a static
 * file beside the assembly; in print and email modes they are neither read nor written. Locking
 * stamps today's date into the master row, after which IsLocked is true and SetGUISperrung
 * switches the inputs to read-only styling.
 */
#region using
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

using SimmoTech.Utils.Data;
using SimmoTech.Utils.Serialization;

using IxvoTia.OfficeKit;
using IxvoTia.OfficeKit.Business;
using IxvoTia.OfficeKit.Business.BusinessObjects;
using IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Data.Conditions.Compare;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.OfficeKit.Data.Conditions.Sorting;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Krypton.Navigator;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.OfficeKit.Memento;
using Memento = IxvoTia.OfficeKit.Memento;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.Communication;
using IxvoTia.OfficeKit.Shared;
using IxvoTia.OfficeKit.Printing;
using static IxvoTia.OfficeKit.Shared.DataBaseSearch;
using IxvoTia.Wo5.GUITools;
using IxvoTia.Wo5.Constants;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
#endregion

namespace IxvoTia.Wo5.Buchhaltung
{

    #region plugin class definition

    // Define contract information for this plugin.  This is done with plugin attributes.

    /////////////////////////
    // Plugin contract for adding a new entry
    //
    // Menu Location for this plugin contract
    [MenuListedPluginExt("KIT", "InventurlisteDiskret", "NeuVonTemplate+Normal",
        "Inventurliste", "Neu", "Erstellen Sie eine neue Inventurliste.", "#1AE20E", MenuCategorys.Buchhaltung,
        "Inventurliste (neu)", "KIT3.0001", UserAccessRights.StandardScopes.Buchhaltung, UserAccessRights.Right.Create, "", false)]
    // Define the plugin type as being a GUI plugin
    [GUIPlugin("KIT", "InventurlisteDiskret", "Bearbeiten+Normal",
        "Inventurliste", "bearbeiten", "Bearbeiten Sie diese Inventurliste.", "#1AE20E")]
    [GUIPlugin("KIT", "InventurlisteDiskret", "NeuAlsKopie+Normal",
        "Inventurliste", "Neu als Kopie", "Erstellen Sie eine neue Inventurliste als Kopie einer bestehenden.", "#1AE20E")]

    /////////////////////////
    // Plugin contract for editing the default settings for this plugin
    //
    // Menu Location for this plugin contract
    [MenuListedPluginExt("KIT", "InventurlisteDiskret", "Grundeinstellung+Normal",
        "Inventurliste", "Voreinstellungen", "Verändern Sie die Voreinstellungen für neue Inventurlisten.", "#270EE2", MenuCategorys.Grundeinstellungen,
        "Inventurliste (Voreinstellungen)", "KIT8.0002", UserAccessRights.StandardScopes.Buchhaltung, UserAccessRights.Right.Edit, "", false)]

    /////////////////////////
    // ServicePluginContract for printing, ...
    [ServicePlugin("KIT", "InventurlisteDiskret", "Print+Normal", typeof(IPrintRemoter))]
    [ServicePlugin("KIT", "InventurlisteDiskret", "PrintAsPDF+Normal", typeof(IPrintRemoter))]
    [ServicePlugin("KIT", "InventurlisteDiskret", "PrintAsEXCEL+Normal", typeof(IPrintRemoter))]
    #endregion
    ////////////////////////////////////////////////
    public sealed class InventurlisteDiskret :
        Wo5MaskOnlyInputWindow
    {
        #region consts
        #region DataSet Keys
        /// <summary>
        /// Key suffix that GetDataSetURL combines with the company and plugin IDs to address the
        /// data set read by "Artikel einlesen".
        /// </summary>
        private const string DataSetKey_ArtikelEinlesen = "ArtikelEinlesen";
        #endregion
        /// <summary>
        /// Table names are read from instances of the typed table classes, so they follow each
        /// class's Name; they are created once, when the class is first used.
        /// </summary>
        private static string TableName_Artikel = new TArtikel().Name;
        private static string TableName_ArtikelPreisVK = new TArtikelPreisVK().Name;
        /// <summary>
        /// The one literal table name. MakeTemplateChildTables compares it with
        /// DataTable.TableName, and the duplicate check in OnValidateOnExit puts it into SQL.
        /// </summary>
        private const string TableName_Inventur = "TInventur";
        private static string TableName_InventurDetail = new TInventurDetail().Name;
        #region FieldNames
        /// <summary>
        /// Field names used to address columns. "Bestand berechnet" is resolved through
        /// DataColumnParser mappings rather than used as a raw column name.
        /// </summary>
        private const string FieldName_ArtikelPreisGruppe_FixedChoiceID = "ArtikelPreisGruppe_FixedChoiceID";
        private const string FieldName_InventurTyp_FixedChoiceID = "InventurTyp_FixedChoiceID";
        private const string FieldName_BenutzerID = "BenutzerID";
        private const string FieldName_PersonID = "PersonID";
        private const string FieldName_Waehrung_FixedChoiceID = "Waehrung_FixedChoiceID";
        private const string FieldName_Nummer = "Nummer";
        private const string FieldName_BestandBerechnet = "Bestand berechnet";
        #endregion
        /// <summary>
        /// Print category passed to Print by CmdPrint_Execute for all three direct targets, and
        /// also shown in the default-settings info text of the grid.
        /// </summary>
        private const string PrintCategory_Inventurliste = "Inventurliste";
        private ContextMenuCreationHelper CMCHelper = new ContextMenuCreationHelper();
        /// <summary>
        /// Colour style built from PluginColor in CustomSettings and applied to the grid, the text
        /// boxes and the MWSt search drop-down; it is disposed in Dispose.
        /// </summary>
        private PluginColorStyle PCS;
        /////////////////////////
        // ContractState for adding a contract and edit existing ones
        private TypedTableTypedKey<TInventur, int> CtorID;
        /// <summary>
        /// When set, this receives the master row's key once the form closes without cancellation,
        /// which lets the caller learn the ID of a newly created list.
        /// </summary>
        private CallbackMessages<TypedTableTypedKey<TInventur, int>> NewInventurID_Callback;
        private Dictionary<string, string> CtorPresets;
        #endregion

        #region public fields
        #endregion

        #region private fields
        /// <summary>
        /// Names of the expression columns that OnLoad adds to the grid table. The first two hold
        /// per-line totals and are summed into the footer by CalculateSums.
        /// </summary>
        private const string ExprColGesamtNettoErrechnet = "_vcy_Gesamt Netto errechnet";
        private const string ExprColGesamtNettoTatsaechlich = "_vcy_Gesamt Netto in Lager";
        /// <summary>
        /// Expression column holding the Bezeichnung of the parent Lagerort row.
        /// DGVArtikel_SortRequest sorts Lagerort by this text instead of by the stored value.
        /// </summary>
        private const string ExprColSortHelper_LagerOrt = "_LagerOrt";
        /// <summary>
        /// Grid column bound to Lagerort, looked up in OnLoad. DGVArtikel_EditingControlShowing
        /// compares its index with the current cell to decide whether to add the edit button.
        /// </summary>
        private DataGridViewColumn LagerOrtCol;
        /// <summary>
        /// File name of the static memento, combined with the assembly folder in StaticConfigPath.
        /// </summary>
        private const string _StaticConfigName = "InventurlisteDiskret.Static.mem";
        #region Print Report association fields
        /// <summary>PersonEigenFremd für den Druckjob vorbereiten (DataSet aufbereiten)</summary>
        private PrintJobPersonEigenFremdHandling PersonEigenFremd;
        #endregion
        /// <summary>
        /// Search settings of the MWSt lookup. AttachState replaces them with stored values,
        /// BeforeSearchCall hands them to the search, and SaveState stores them again.
        /// </summary>
        private InventurlisteDiskretSearchStates SearchConfig = new InventurlisteDiskretSearchStates();
        /// <summary>
        /// Grid data column for MWSt, found in GetDataSet from the TInventurDetail mapping.
        /// DGVArtikel_CellEnter compares grid column names against its ColumnName.
        /// </summary>
        private DataColumn ColMWSt;
        /// <summary>
        /// Created on the first call to CalculateSorting and bound to the grid's binding source.
        /// Every later sort reuses the same instance with new sort columns.
        /// </summary>
        private InventurlisteDiskretSorting SortHelper;
        /// <summary>
        /// Cache behind DefaultRows. It stays null until the default query has run with a stored
        /// SELECT available.
        /// </summary>
        private DataRow[] _DefaultRows;
        #region Artikel Einlesen
        /// <summary>
        /// Imported articles are ordered ascending by the article Nummer; SessionArtikelEinlesen
        /// creates its session with this sort.
        /// </summary>
        private static FULLYQUALIFIEDFIELD<string> Nummer =
            new FULLYQUALIFIEDFIELD<string>(InventurlisteDiskret.TableName_Artikel, InventurlisteDiskret.FieldName_Nummer);
        private static SORT ArtikelEinlesenSorting =
                    new SORT(new SqlConditionObjectArray<Sorting>(new ASC<string>(Nummer)));
        /// <summary>
        /// Created lazily by SessionArtikelEinlesen and disposed in OnFormClosed.
        /// </summary>
        private DbManager.ISession _SessionArtikelEinlesen;
        #endregion
        /// <summary>
        /// Column handles filled by MappColumns. The Source_ columns belong to the article table
        /// read by "Artikel einlesen" and the Dest_ columns to the grid table. CopyRow and the sort
        /// code read these fields, so MappColumns must run first.
        /// </summary>
        private DataColumn
            Col_Source_Lagerort,
            Col_Dest_Lagerort,
            Col_Source_Artikelnummer,
            Col_Dest_Artikelnummer,
            Col_Source_Bezeichnung,
            Col_Dest_Bezeichnung,
            Col_Source_BestandBerechnet,
            Col_Dest_BestandBerechnet,
            Col_Dest_BestandInLager,
            Col_Source_MWSt,
            Col_Dest_MWSt,
            Col_Source_NettoEK,
            Col_Dest_NettoEK;
        #endregion

        private bool IsRefreshing = false;
        /// <summary>
        /// Scratch values used by CutBezeichnungIfNeeded.
        /// </summary>
        private string sTemp = string.Empty;
        private bool Helper = false;
        private int iLen = 0;

        /// <summary>
        /// Grid colours and read-only flag captured each time _firstGUIReadOnlyCall is assigned.
        /// SetGUISperrung restores them when the grid is not to be shown read-only.
        /// </summary>
        private Color _DGVForeColor;
        private Color _DGVBackColor;
        private bool _DGVReadOnly;

        #region Designer fields
        private System.ComponentModel.IContainer components = null;
        private OKPanel PanelKopf;
        private System.Windows.Forms.Label BeschriftungLbl;
        private OKTextboxLight Beschriftung;
        private OKTextboxLight Beschreibung;
        private System.Windows.Forms.Label BeschreibungLbl;
        private OKButton ArtikelKleinerGleichNullEntfernen;
        private OKGrid DGVArtikel;
        private OKPanel PanelFuss;
        private OKFormatBox GesamtNettoTatsaechlich;
        private System.Windows.Forms.Label GesamtMitMWStLbl;
        private System.Windows.Forms.Label GesamtOhneMWStLbl;
        private OKFormatBox GesamtNettoErrechnet;
        private LateBinder lateBinder1;
        private OKDataBaseSearch Lookup_MWSt;
        private OKDataBaseSearchDefinition_Lookup Lookup_MWSt_Definition;
        private OKDataBaseSearch.SearchTrigger_DGVColumnAlwaysLookup searchTrigger_MWStLookup;
        private OKSplitButton ArtikelEinlesenAusPreisgruppe;
        private KryptonContextMenuHeading ArtikelEinlesenHeading;
        private KryptonContextMenuItem EinlesenAusPreisgruppe1;
        private KryptonContextMenuItem EinlesenAusPreisgruppe2;
        private KryptonContextMenuItem EinlesenAusPreisgruppe3;
        private KryptonContextMenuItem EinlesenAusPreisgruppe4;
        private KryptonContextMenuItem EinlesenAusPreisgruppe5;
        private OKCommand CmdEinlesenAusPreisgruppe1;
        private OKCommand CmdEinlesenAusPreisgruppe2;
        private OKCommand CmdEinlesenAusPreisgruppe3;
        private OKCommand CmdEinlesenAusPreisgruppe4;
        private OKCommand CmdEinlesenAusPreisgruppe5;
        private OKButton ArtikelEinlesen;
        private OKBorderEdge BorderSearchHeaderBottom;
        private OKBorderEdge BorderSearchFooterBottom;
        private OKCommand CmdResetConfig;
        private OKButton BtnInventurlisteSperren;
        private OKDateBox DatumSperrung;
        private System.Windows.Forms.Label LblDatumSperrung;
        private OKTextbox dummy;
        #endregion

        #region Constructor(s)
        public InventurlisteDiskret():base()
        {
            // Layout is suspended around InitializeComponent and the switch to DPI scaling, so the
            // designer sizes are rescaled in one step. ResumeLayout(false) skips the immediate
            // layout pass.
            this.SuspendLayout();
            // Required for Windows Form Designer support
            InitializeComponent();
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ResumeLayout(false);
            base.WorkingDataSetUsesGeloeschtFlag = true;
            AttachContextInfos();

            // The grid is set up as an editable master grid, edited on a keystroke or F2, with
            // rows selected through the row header. The Delete-key handler attached here may later
            // be removed or re-attached by SetGUISperrung.
            base.SetGridLayout(this.DGVArtikel, GridAppearance.MasterEditable);
            DGVArtikel.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
            DGVArtikel.SelectionMode = DataGridViewSelectionMode.RowHeaderSelect;
            DGVArtikel.KeyDown += new KeyEventHandler(DGVArtikel_KeyDown);
            // Both footer totals are read-only and styled as info fields.
            this.GesamtNettoErrechnet.SetInputControlInfoStyle(Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);
            this.GesamtNettoTatsaechlich.SetInputControlInfoStyle(Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);
            // The print split button's context menu is rebuilt every time the button receives
            // focus.
            OkButtonPrintSplit.GotFocus += new EventHandler(OkButtonPrintSplit_GotFocus);
            // The two border edges beneath the header and above the footer use the admin-window
            // border colour.
            BorderSearchHeaderBottom.StateCommon.Color1 = Wo5Colors.BorderColorAdminWindows;
            BorderSearchHeaderBottom.StateCommon.ColorStyle = PaletteColorStyle.Solid;
            BorderSearchFooterBottom.StateCommon.Color1 = Wo5Colors.BorderColorAdminWindows;
            BorderSearchHeaderBottom.StateCommon.ColorStyle = PaletteColorStyle.Solid;

            PanelKopf.StateNormal.Color1 = Wo5Colors.DetailFormBackColor;
            PanelKopf.StateNormal.ColorStyle = PaletteColorStyle.Solid;
            PanelFuss.StateNormal.Color1 = Wo5Colors.DetailFormBackColor;
            PanelFuss.StateNormal.ColorStyle = PaletteColorStyle.Solid;

            // set lable colors
            SetLableForeColors();
            SetLableBackColors();

            // BeforeSearchCall prepares each MWSt lookup, and SearchResultDataAvailable writes the
            // chosen "Wert" into the grid cell.
            searchTrigger_MWStLookup.BeforeSearchCall += new System.ComponentModel.CancelEventHandler(this.searchTrigger_MWStLookup_BeforeSearchCall);
            searchTrigger_MWStLookup.SearchResultDataAvailable += new IxvoTia.Wo5.GUITools.OKDataBaseSearch.SearchTrigger.SearchResultDataAvailableEventHandler(this.searchTrigger_MWStLookup_SearchResultDataAvailable);

            // Neu...-Beschriftung für die MWSt-Auswahl beim Neuanlegen
            Lookup_MWSt.NewPluginID = "KIT.Settings.Artikel_MWSt";
            Lookup_MWSt.Settings.DropDown_NewButtonText = "Neue MWSt...";

            // CellEnter decides, cell by cell, whether the MWSt drop-down search is active.
            DGVArtikel.CellEnter += new DataGridViewCellEventHandler(DGVArtikel_CellEnter);
            this.ArtikelEinlesen.Click += new EventHandler(ArtikelEinlesen_Click);
            this.ArtikelKleinerGleichNullEntfernen.Click += new EventHandler(ArtikelKleinerGleichNullEntfernen_Click);

            // Length caps on the header inputs: 100 characters for Beschreibung and 50 for
            // Beschriftung.
            this.Beschreibung.MaxLength = 100;
            this.Beschriftung.MaxLength = 50;
        }

        /// <summary>For 'Print','SendAsEmail' Context ONLY</summary>
        public InventurlisteDiskret(CallbackMessages<TypedTableTypedKey<TInventur, int>> NewInventurID_Callback)
            : this((TypedTableTypedKey<TInventur, int>)null, NewInventurID_Callback) { }

        /// <summary>For 'New' Context ONLY</summary>
        public InventurlisteDiskret(TypedTableTypedKey<TInventur, int> ExistingID)
            : this(ExistingID, (CallbackMessages<TypedTableTypedKey<TInventur, int>>)null) { }

        /// <summary>
        /// for 'NewAlsKopie' OR 'NewVonTemplate'
        /// </summary>
        /// <param name="TemplateID">The ID of the ...</param>
        /// <param name="NewInventurID_Callback">Callback for creation of new instance of an Inventurliste)</param>
        public InventurlisteDiskret(TypedTableTypedKey<TInventur, int> TemplateID, CallbackMessages<TypedTableTypedKey<TInventur, int>> NewInventurID_Callback)
            : this(TemplateID, NewInventurID_Callback, (Dictionary<string, string>)null) { }
        /// <summary>
        /// for 'NewAlsKopie' OR 'NewVonTemplate' and 'Print'(,'SendAsEmail')
        /// </summary>
        /// <param name="TemplateID">The ID of the ...</param>
        /// <param name="NewInventurID_Callback">Callback for creation of new instance of an Inventurliste)</param>
        /// <param name="Presets">Presets for new Datarow</param>
        public InventurlisteDiskret(TypedTableTypedKey<TInventur, int> TemplateID, CallbackMessages<TypedTableTypedKey<TInventur, int>> NewInventurID_Callback, Dictionary<string, string> Presets)
            : this()
        {
            // Only stores the arguments. HandleConfigIdPsOnInitialization later reads CtorID, and
            // OnSaveOnExit uses the callback.
            this.CtorID = TemplateID;
            this.NewInventurID_Callback = NewInventurID_Callback;
            CtorPresets = Presets;
        }
        #endregion

        #region Property Overrides
        protected override void OnContextInformation(object sender, OKInfoEventArgs e)
        {
            base.OnContextInformation(sender, e);
        }

        private void AttachContextInfos()
        {
        }
        #endregion

        #region protected Methods
        #region Initialization Helpers
        protected override void CustomSettings()
        {
            // The base settings run first so that PluginColor is available. PCS must exist before
            // BeforeSearchCall reads PCS.refColor.
            base.CustomSettings();
            PCS = new PluginColorStyle(this.PluginColor);
            DGVArtikel.ActiveStyle(PCS);
            Beschreibung.ActiveStyle(PCS);
            Beschriftung.ActiveStyle(PCS);
        }

        // _Overrides
        protected override void AfterLastAktionenItem()
        {
            base.AfterLastAktionenItem();

            // Appends a separator and an entry to the Aktionen menu; the entry calls
            // CmdResetConfig_Execute to reset the table views.
            AktionenMenu.DropDownItems.Add(CreateMenuSeparator("DefaultSep"));
            ToolStripMenuItem ResetGUIState = new ToolStripMenuItem("Tabellenansichten auf Grundeinstellungen setzen", null, new EventHandler(this.CmdResetConfig_Execute));
            AktionenMenu.DropDownItems.Add(ResetGUIState);
        }

        protected override void OnShown(EventArgs e)
        {
            // Dirty tracking is attached only after the form is shown, so binding the loaded data
            // does not count as a user change. IsDirty is then cleared explicitly.
            FocusFirstNeededControl(string.Empty);
            Beschreibung.TextChanged += this.SetIsDirty;
            Beschriftung.TextChanged += this.SetIsDirty;
            DGVArtikel.CurrentCellDirtyStateChanged += this.SetIsDirty;
            IsDirty = false;
            base.OnShown(e);
        }
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The lock date is read from the first row of the first table, which is the master
            // row. IsLocked is derived from this control, so the date must be set before LockState
            // is read.
            DataColumn col = DataColumnParser.FindColumn("DatumSperrung", WorkingDataSet.Tables[0]);
            DatumSperrung.Date = WorkingDataSet.Tables[0].Rows[0][col];
            bool LockState = this.IsLocked;
            // Assigning this property also captures the grid's current colours and read-only flag,
            // which SetGUISperrung uses later.
            _firstGUIReadOnlyCall = LockState;
            // This block runs only when a data table is attached to the grid's binding source.
            System.Data.DataTable t = DataTableInBindingSourceTools.GetAttachedDataTable(DGVArtikel.DataSource);
            if (t != null)
            {
                DataColumnParser.ColumnMappingDictionary Mapping = DataColumnParser.GetMappingDictionary(t);
                DGVArtikel.SuspendPaint();
                try
                {
                    // Example: Bestand berechnet 4 and Netto EK 2.50 give 10.00 in the
                    // computed-total column, and Bestand in Lager 3 gives 7.50 in the stock-total
                    // column. Because these are expression columns, they recompute by themselves
                    // when either input changes. The third column follows the
                    // TInventurDetail_TLagerOrt_FixedChoice relation to the parent's Bezeichnung.
                    t.Columns.AddRange(new DataColumn[]{
                        new DataColumn(
                            ExprColGesamtNettoErrechnet,
                            typeof(System.Decimal),
                            String.Format("[{0}]*[{1}]",Mapping[InventurlisteDiskret.FieldName_BestandBerechnet].ColumnName,Mapping["Netto EK"].ColumnName)),
                        new DataColumn(
                            ExprColGesamtNettoTatsaechlich,
                            typeof(System.Decimal),
                            String.Format("[{0}]*[{1}]",Mapping["Bestand in Lager"].ColumnName,Mapping["Netto EK"].ColumnName)),
                        new DataColumn(
                            ExprColSortHelper_LagerOrt,
                            typeof(string),
                            String.Format("parent({0}).{1}","TInventurDetail_TLagerOrt_FixedChoice","Bezeichnung"))
                    });
                    // Sets automatic sort mode on the Lagerort column so its header can be used
                    // for sorting.
                    DGVArtikel.Columns[Mapping["Lagerort"].ColumnName].SortMode = DataGridViewColumnSortMode.Automatic;

                    ((BindingSource)DGVArtikel.DataSource).ListChanged += new ListChangedEventHandler(CalculateSums);
                    // Header sorting is taken over by DGVArtikel_SortRequest, which adds
                    // tie-breaker columns.
                    DGVArtikel.SortRequest += new OKGrid.SortRequestHandler(DGVArtikel_SortRequest);
                }
                finally
                {
                    // Painting resumes and the bindings are reset even if adding the columns
                    // failed, so the grid shows the new column set.
                    DGVArtikel.ResumePaint(false);
                    ((BindingSource)DGVArtikel.DataSource).ResetBindings(true);
                }
            }

            DGVArtikel.SuspendPaint();
            try
            {
                // The stored grid layout and search settings are applied before any default sort.
                GetStoredState();
                // If no sort helper exists yet, the list is sorted by article number, ascending.
                if (SortHelper == null)
                {
                    this.MappColumns(DataTableInBindingSourceTools.GetAttachedDataTable(DGVArtikel.DataSource));
                    this.CalculateSorting(ListSortDirection.Ascending, new DataColumn[] { this.Col_Dest_Artikelnummer });
                }
                // Every new row in the grid table is prefilled from DefaultRows.
                t.TableNewRow += new DataTableNewRowEventHandler(InventurlisteDiskret_TableNewRow);
                LagerOrtCol = DGVArtikel.Columns[DataColumnParser.FindColumn("Lagerort", t).ColumnName];
                DGVArtikel.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(DGVArtikel_EditingControlShowing);
            }
            finally
            {
                DGVArtikel.ResumePaint(false);
            }

            BtnInventurlisteSperren.Click += new EventHandler(BtnInventurlisteSperren_Click);
            // In default-settings mode the lock button, its label and the date are hidden. In
            // every other mode SetGUISperrung applies rights and read-only styling according to
            // the lock state.
            if (ConfigIdP == "Grundeinstellung")
            {
                BtnInventurlisteSperren.Visible = false;
                LblDatumSperrung.Visible = false;
                DatumSperrung.Visible = false;
            }
            else
            {
                SetGUISperrung(LockState);
            }
        }

        private void DGVArtikel_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            OKCombobox Cbx;
            DataGridViewCellEventHandler CallOnceEventHandler;

            // Only for the Lagerort column with an OKCombobox editor: an edit button is shown that
            // opens the Lagerort plugin.
            if (LagerOrtCol.Index == DGVArtikel.CurrentCellAddress.X && DGVArtikel.EditingControl is OKCombobox)
            {
                Cbx = (OKCombobox)DGVArtikel.EditingControl;
                Cbx.ShowEditButton = true;
                Cbx.EditButtonClick += new OKCombobox.EditButtonClickHandler(Cbx_EditButtonClick);
                // The anonymous handler removes itself, so the variable must be definitely
                // assigned before the delegate that captures it is created.
                CallOnceEventHandler = null; // definite assignment...
                // On the next CellEndEdit both the edit-button handler and this delegate are
                // detached, so repeated edits do not stack handlers on a reused editing control.
                CallOnceEventHandler = delegate(object S, DataGridViewCellEventArgs E)
                {
                    Cbx.EditButtonClick -= Cbx_EditButtonClick;
                    DGVArtikel.CellEndEdit -= CallOnceEventHandler;
                };
                DGVArtikel.CellEndEdit += CallOnceEventHandler;
            }
        }
        private void Cbx_EditButtonClick(object sender, EventArgs e)
        {
            OKCombobox Cbx = (OKCombobox)DGVArtikel.EditingControl;

            // The callback starts with -1 and receives the key chosen in the modal plugin. The
            // using block disposes it once the result has been applied.
            using (TypedPrimaryKeyCallback<TLagerOrt_FixedChoice, int> CallBack = new TypedPrimaryKeyCallback<TLagerOrt_FixedChoice, int>(this, -1))
            {
                DataRow CurrentRow = DataTableInBindingSourceTools.GetDataRow(DGVArtikel.DataSource, DGVArtikel.CurrentCellAddress.Y);
                // With no current row, or with the first combobox entry selected, -1 is passed as
                // the key; otherwise the row's Lagerort value is converted and passed.
                int Lagerort = -1;
                if (CurrentRow != null && Cbx.SelectedIndex > 0)
                    Lagerort = Convert.ToInt16(CurrentRow[DataColumnParser.FindColumn("Lagerort", CurrentRow.Table)]);
                // Change handling in the combobox is paused while the modal plugin is open, and
                // resumed in finally even if the plugin throws.
                Cbx.SuspendChanges();
                try
                {
                    GUIHelpers.ShowModalPlugin(
                        "KIT.Settings.Artikel_Lagerort",
                        new object[] { TableKeyCreator.CreateTypedTableKey(typeof(TLagerOrt_FixedChoice), Lagerort), CallBack.CallBack });
                }
                finally
                {
                    Cbx.ResumeChanges();
                }
                // A result other than -1 selects the combobox item whose first column equals the
                // returned key. For example, result 7 selects the item with value 7; if no item
                // matches, the selection stays as it was.
                if (CallBack.ResultReceived && CallBack.Result != -1)
                {
                    for (int i = 0; i < Cbx.Items.Count; ++i)
                    {
                        if ((int)((DataRowView)Cbx.Items[i])[0] == CallBack.Result)
                        {
                            Cbx.SelectedIndex = i;
                        }
                    }
                }
            }
        }

        #region Persitence
        private void GetStoredState()
        {
            InventurlisteDiskretState NewState;
            // Print, PDF, Excel and email modes skip stored state entirely. In the other modes a
            // stored state, if one exists, is applied through AttachState.
            switch (ConfigIdP)
            {
                // No reading of state during printing or email
                case "Print":
                case "PrintAsPDF":
                case "PrintAsEXCEL":
                case "SendAsEMail":
                    return;
            }
            NewState = this.GetStoredState(null) as InventurlisteDiskretState;
            if (NewState != null)
                AttachState(NewState);
        }

        private void AttachState(InventurlisteDiskretState State)
        {
            // The grid layout is restored first, including column visibility and read-only flags.
            this.DGVArtikel.SetState(State.ArtikelGridState);
            // While the list is unlocked, every visible column except the two total columns is
            // made editable again, overriding read-only flags that came from the stored layout.
            if (!this.IsLocked)
            {
                foreach (DataGridViewColumn col in this.DGVArtikel.Columns)
                {
                    string tmpName = DataColumnParser.GetParsedName(col.DataPropertyName);
                    if (col.Visible &&
                        tmpName != "Gesamt Netto errechnet" &&
                        tmpName != "Gesamt Netto in Lager")
                    {
                        col.ReadOnly = false;
                    }
                }
            }
            // Search settings are adopted only when the stored memento has the expected type;
            // otherwise SearchConfig keeps its current value.
            if (State.InventurlisteDiskretSearchStates is InventurlisteDiskretSearchStates)
                SearchConfig = (InventurlisteDiskretSearchStates)(object)State.InventurlisteDiskretSearchStates;
        }

        protected override IMemento GetStoredState(string NameFormat)
        {
            InventurlisteDiskretState UserState = null;
            InventurlisteDiskretState StaticState = null;

            switch (ConfigIdP)
            {
                // No reading of state during printing or email
                case "Print":
                case "PrintAsPDF":
                case "PrintAsEXCEL":
                case "SendAsEMail":
                    return null;
            }
            // The user state is always loaded under "{0}.{1}.State_Default", whatever NameFormat
            // is passed in.
            UserState = base.GetStoredState("{0}.{1}.State_Default") as InventurlisteDiskretState;
            // If the static file exists, its state is merged in. The static state is used alone
            // when there is no user state; otherwise the user state keeps its grid layout and gets
            // merged search settings.
            if (File.Exists(StaticConfigPath))
            {
                StaticState = Memento.Memento.Deserializer.FromDisk(StaticConfigPath, false) as InventurlisteDiskretState;
                UserState = this.MergeStaticWithUserState(StaticState, UserState);
            }

            return UserState;
        }

        private void SaveState()
        {
            // A locked list saves no GUI state. Because IsLocked reads DatumSperrung, a list
            // locked in this session is already treated as locked when the form closes.
            if (IsLocked)
                return;

            InventurlisteDiskretState State;

            switch (ConfigIdP)
            {
                // No saving of state during printing or email
                case "Print":
                case "PrintAsPDF":
                case "PrintAsEXCEL":
                case "SendAsEMail":
                    return;
            }
            // The state to save is built from the grid's current memento and the current
            // SearchConfig, then written through SecureSaveState.
            State = new InventurlisteDiskretState();
            State.ArtikelGridState = (Memento.Memento)DGVArtikel.GetState();
            State.InventurlisteDiskretSearchStates = this.SearchConfig;

            base.SecureSaveState(null, State);
        }

        protected override bool SaveState(string NameFormat, Memento.Memento State)
        {
            switch (ConfigIdP)
            {
                // No saving of state during printing or email
                case "Print":
                case "PrintAsPDF":
                case "PrintAsEXCEL":
                case "SendAsEMail":
                    return true;
            }
            // In print and email modes this returns true without writing. Otherwise the search
            // settings are split off before the base writes the user state under the fixed name
            // format. Because SeperateUserFromStaticState returns null, the stored user state
            // carries no InventurlisteDiskretSearchStates.
            this.SeperateStaticFromUserState((InventurlisteDiskretState)State);
            return base.SaveState("{0}.{1}.State_Default", State);
        }

        private InventurlisteDiskretState SeperateStaticFromUserState(InventurlisteDiskretState FullState)
        {
            // Moves the search settings from FullState into a new state object and leaves
            // FullState with whatever SeperateUserFromStaticState returns. The new object is
            // returned when FullState had search settings; otherwise the method returns null.
            InventurlisteDiskretState Static = new InventurlisteDiskretState();

            bool SearchStatesOverridden = false;
            if (FullState.InventurlisteDiskretSearchStates != null)
            {
                Static.InventurlisteDiskretSearchStates = FullState.InventurlisteDiskretSearchStates;
                FullState.InventurlisteDiskretSearchStates = (Memento.Memento)InventurlisteDiskretSearchStates.SeperateUserFromStaticState(Static.InventurlisteDiskretSearchStates as InventurlisteDiskretSearchStates);
                SearchStatesOverridden = !(Static.InventurlisteDiskretSearchStates == null);
            }

            if (!SearchStatesOverridden)
                return null;
            return Static;
        }

        private InventurlisteDiskretState MergeStaticWithUserState(InventurlisteDiskretState Static, InventurlisteDiskretState User)
        {
            // Static null returns the user state unchanged, and user null returns the static
            // state. When both exist, the user state is returned with its search settings replaced
            // by the merged result; its grid layout stays.
            if (Static != null)
            {
                if (User != null)
                {
                    User.InventurlisteDiskretSearchStates = InventurlisteDiskretSearchStates.MergeStaticWithUserState(Static.InventurlisteDiskretSearchStates as InventurlisteDiskretSearchStates, User.InventurlisteDiskretSearchStates as InventurlisteDiskretSearchStates);
                    return User;
                }
                else
                    return Static;
            }
            else
                return User;
        }

        private static string StaticConfigPath
        {
            get
            {
                // The path is rebuilt on each access: the installation base path, then the
                // assembly's storage folder, then _StaticConfigName.
                string ConfigPath =
                         Path.Combine(
                              OfficeKitHelpers.GetInstallationBasePath(),
                              OfficeKitHelpers.GetAssemblyStorageFolder(typeof(InventurlisteDiskret).Assembly));
                return Path.Combine(ConfigPath, _StaticConfigName);
            }
        }
        #endregion

        private void CalculateSums(object sender, ListChangedEventArgs e)
        {
            // Sums the two expression columns over the grid via GUIHelpers.CalculateColumnSum with
            // true as its third argument. The results are written into the footer fields.
            DataTable t = DataTableInBindingSourceTools.GetAttachedDataTable(DGVArtikel.DataSource);
            GesamtNettoErrechnet.ValueText = GUIHelpers.CalculateColumnSum<decimal>(DGVArtikel, t.Columns[ExprColGesamtNettoErrechnet], true);
            GesamtNettoTatsaechlich.ValueText = GUIHelpers.CalculateColumnSum<decimal>(DGVArtikel, t.Columns[ExprColGesamtNettoTatsaechlich], true);
        }

        private void SetLableForeColors()
        {
            // A single chained assignment gives all four labels the description colour.
            this.BeschreibungLbl.ForeColor =
                this.BeschriftungLbl.ForeColor =
                this.GesamtOhneMWStLbl.ForeColor =
                this.GesamtMitMWStLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
        }
        private void SetLableBackColors()
        {
        }

        // _Overrides
        protected override void InitializeNavigation()
        {
            // Perform initialization that is specific to this contract (ctor, edit, etc.)
            if (ConfigIdP == "Grundeinstellung")
            {
                // Default-settings mode uses only OK and Cancel.
                base.InitializeNavigation(this.OkPanelButtonBar, this.OkButtonOK, this.OkButtonCancel);
                OkButtonOK.TabIndex = 0;
                OkButtonCancel.TabIndex = 1;
            }
            else if (ConfigIdP == "Print")
            {
                // TabIndex relevant for Print-Prev focussing on reopen!
                base.InitializeNavigation(this.OkPanelButtonBar,
                    this.OkButtonOK, this.OkButtonCancel, null, null, null, null, null, this.OkButtonPrintSplit, null, null, this.BtnInventurlisteSperren);
                // Print mode adds the print split button and the lock button but no delete button.
                // The tab order is fixed so the print preview can focus correctly on reopen.
                this.OkButtonOK.TabIndex = 0;
                this.OkButtonCancel.TabIndex = 1;
                this.OkButtonPrintSplit.TabIndex = 2;
                this.BtnInventurlisteSperren.TabIndex = 3;
            }
            else
            {
                base.InitializeNavigation(this.OkPanelButtonBar,
                    this.OkButtonOK, this.OkButtonCancel, null, null, null, this.OkButtonDelete, null, this.OkButtonPrintSplit, null, null, this.BtnInventurlisteSperren);
                // Edit and new modes add Delete at tab index 2 and shift print and lock behind it.
                this.OkButtonOK.TabIndex = 0;
                this.OkButtonCancel.TabIndex = 1;
                this.OkButtonDelete.TabIndex = 2;
                this.OkButtonPrintSplit.TabIndex = 3;
                this.BtnInventurlisteSperren.TabIndex = 4;
            }
        }
        protected override void HandleConfigIdPsOnInitialization()
        {
            base.HandleConfigIdPsOnInitialization();

            // Modes not listed below, such as "VonSichSelbst", keep None as their fill type.
            Wo5MaskOnlyInputWindow.WorkingDataSetType FillType = Wo5MaskOnlyInputWindow.WorkingDataSetType.None;
            switch (this.ConfigIdP)
            {
                case "NeuAlsKopie":
                    FillType = Wo5MaskOnlyInputWindow.WorkingDataSetType.CopyForEditMasterDetail;  // nur einmal gebraucht
                    break;
                case "NeuVonTemplate":
                    FillType = Wo5MaskOnlyInputWindow.WorkingDataSetType.FromTemplateMasterDetail;  // beliebig viele male
                    break;
                case "Print":
                case "PrintAsPDF":
                case "Bearbeiten":
                case "PrintAsEXCEL":
                    // Edit and all print modes load the existing master row together with its
                    // details.
                    FillType = Wo5MaskOnlyInputWindow.WorkingDataSetType.IntegratedMasterDetail;
                    break;
                case "Grundeinstellung":
                    // Default-settings mode edits the template data itself. It hides both import
                    // buttons, stops users from adding grid rows and shows an info text in the
                    // grid.
                    FillType = Wo5MaskOnlyInputWindow.WorkingDataSetType.OwnData;
                    this.ArtikelEinlesen.Visible = false;
                    this.ArtikelKleinerGleichNullEntfernen.Visible = false;
                    DGVArtikel.AllowUserToAddRows = false;
                    DGVArtikel.InfoGrid = "Voreinstellungen für neue Datenzeilen im:" + Environment.NewLine +
                        "- " + PrintCategory_Inventurliste + " -" + Environment.NewLine + Environment.NewLine +
                        "Die Einstellungen, die Sie in dieser Tabellenzeile vornehmen werden" + Environment.NewLine + "bei jeder neuen Zeile " + "in der" + " " + PrintCategory_Inventurliste + " " + "als Voreinstellung verwendet.";
                    break;
                case "VonSichSelbst":
                    break;
            }
            // The business-logic ID format and custom ID must be set before CreatedBusinessLogic
            // builds the working data set.
            this.BLidFormat = "{0}.{1}.{5}";
            this.CostumBLId = "Allgemein";
            this.WorkingDataSet = base.CreatedBusinessLogic<TInventur>(CtorID, FillType, typeof(BusinessClassBase), lateBinder1);
            // A list made from a template gets InventurTypeID, which is 1 outside settings mode,
            // instead of the template's type.
            if (FillType == Wo5MaskOnlyInputWindow.WorkingDataSetType.FromTemplateMasterDetail)
                this.WorkingDataSet.Tables[0].Rows[0][new TInventurTyp_FixedChoice().PrimaryKey] = InventurTypeID;
        }
        protected override SqlConditionObject<bool> GetTemplateCondition(AnyTable TableType)
        {
            // The template condition selects InventurTyp = InventurTypeID + correction. Settings
            // mode gives 2 + 0 = 2, and the other modes give 1 + 1 = 2, so both select rows of
            // type 2.
            int CorrectioExtern = (ConfigIdP == "Grundeinstellung") ? 0 : 1;

            return new EQUAL<int>(
                new FULLYQUALIFIEDFIELD<int>(TableType.Name, InventurlisteDiskret.FieldName_InventurTyp_FixedChoiceID),
                new LITERAL<int>(InventurTypeID + CorrectioExtern)
                );
        }
        protected override FastSerializableDataSet GetDataSet(SqlConditionObject<bool> Condition)
        {
            FastSerializableDataSet ds = base.GetDataSet(Condition);
            TInventurTyp_FixedChoice tft = new TInventurTyp_FixedChoice();
            // An empty result is returned without the type check or the MWSt setup.
            if (ds.Tables[0].Rows.Count == 0)
                return ds;  // we're finished here...

            // Types are compared by (type + 1) / 2 in integer division, so types 1 and 2 both give
            // 1. For example, a row of type 2 opened in edit mode (InventurTypeID 1) gives (2+1)/2
            // = 1 and (1+1)/2 = 1, so it is accepted. If no relation from the type table to the
            // main table is found, TypesMatch stays false and the method throws.
            bool TypesMatch = false;
            foreach (DataRelation rel in ds.Tables[tft.Name].ChildRelations)
            {
                if (rel.ChildTable == ds.Tables[0])
                {
                    TypesMatch = ((int)rel.ChildTable.Rows[0][tft.PrimaryKey] + 1) / 2 == (this.InventurTypeID + 1) / 2;
                    break;
                }
            }
            if (!TypesMatch)
                throw new InvalidOperationException("ConfigID und DatenSatz widersprechen sich im Inventurtyp!");

            // The MWSt grid column and the print-job helper are taken from each successfully
            // loaded data set.
            DataColumnParser.ColumnMappingDictionary Mapping = DataColumnParser.GetMappingDictionary(ds.Tables["TInventurDetail"]);
            ColMWSt = Mapping["MWSt"];
            PersonEigenFremd = new PrintJobPersonEigenFremdHandling(ds);

            return ds;
        }
        protected override DataRow GetNewMainRow(DataTable MainTable)
        {
            DataRow ret = base.GetNewMainRow(MainTable);
            // The type is InventurTypeID plus 0 in settings mode and plus 1 otherwise, so every
            // new main row gets type 2.
            ret[FieldName_InventurTyp_FixedChoiceID] = this.InventurTypeID + ((this.ConfigIdP == "Grundeinstellung") ? 0 : 1);
            return ret;
        }
        protected override void MakeTemplateChildTables(DataTable Table)
        {
            base.MakeTemplateChildTables(Table);

            // Only the master table is filled: the current user, the own person and the currency
            // from the global settings, with PersonEigenHistorieID cleared.
            if (Table.TableName == TableName_Inventur)
            {
                SettingsManager.SettingsDictionaryContainer Settings = SettingsManager.GetSettings(false);
                Table.Rows[0][FieldName_BenutzerID] = PrincipalAccess.CurrentIdentity.BenutzerID;
                Table.Rows[0][FieldName_PersonID] = (int)Settings[SettingsManager.GlobalSetting.Reference_EigeneDaten];
                Table.Rows[0]["PersonEigenHistorieID"] = DBNull.Value;
                Table.Rows[0][FieldName_Waehrung_FixedChoiceID] = (int)Settings[SettingsManager.GlobalSetting.Reference_Waehrung];
            }
        }
        #endregion
        #endregion

        #region Initialisierung
        private int InventurTypeID
        {
            get
            {
                // Any ConfigIdF other than "Normal" throws. The exception reaches every caller,
                // including GetTemplateCondition, GetDataSet, GetNewMainRow and
                // HandleConfigIdPsOnInitialization.
                if (this.ConfigIdF != "Normal")
                    throw new InvalidOperationException("Dieser Inventurlisten-Typ wird nicht unterstützt!");
                // Gives 2 in settings mode and 1 in every other mode.
                return 2 + ((this.ConfigIdP == "Grundeinstellung") ? 0 : -1);
            }
        }

        #endregion

        #region Keyboard Handling / Navigation / Accelleration
        // _Virtuals
        private void FocusFirstNeededControl(string PageName)
        {
            try
            {
                Control ControlToFocus = null;
                // Focus goes to the control that TabControlTranslator returns for Beschreibung,
                // and only if Beschreibung can take focus.
                if (Beschreibung.CanFocus)
                {
                    ControlToFocus = GUIHelpers.TabControlTranslator(Beschreibung);
                }
                if (ControlToFocus != null)
                {
                    ControlToFocus.Focus();
                }
            }
            finally
            {
            }
        }
        #endregion

        #region Printing
        protected override KitPrintJobResult InvokeRemotePrinting(bool performPrint = true, Dictionary<string, object> extraParams = null)
        {
            // OnLoad is run explicitly so the grid table has its expression columns, handlers,
            // stored state and lock styling before printing. The columns are then mapped and the
            // list is sorted by article number.
            this.OnLoad(EventArgs.Empty);
            this.MappColumns(DataTableInBindingSourceTools.GetAttachedDataTable(this.DGVArtikel.DataSource));
            this.CalculateSorting(ListSortDirection.Ascending, new DataColumn[] { this.Col_Dest_Artikelnummer });
            PrintJob.Targets ChoiceTarget;
            // Any ConfigIdP other than the three print modes prints to Email. The print category
            // here is ConfigIdF, not PrintCategory_Inventurliste.
            switch (this.ConfigIdP)
            {
                case "Print":
                    ChoiceTarget = PrintJob.Targets.Printer;
                    break;
                case "PrintAsPDF":
                    ChoiceTarget = PrintJob.Targets.PDF;
                    break;
                case "PrintAsEXCEL":
                    ChoiceTarget = PrintJob.Targets.Excel;
                    break;
                default:
                    ChoiceTarget = PrintJob.Targets.Email;
                    break;
            }

            return base.Print(this.PrintOwner, this.ConfigIdF, ChoiceTarget, PrintJob.Types.List, performPrint);
        }

        private void OkButtonPrintSplit_GotFocus(object sender, EventArgs e)
        {
            this.CreatePrintContextMenuItems();
        }
        protected override void CmdPrint_Execute(object sender, EventArgs e)
        {
            // A click on the button itself prints to the printer. A context-menu item carries a
            // CallType_PrintSend in its Tag, and any value other than the three handled ones
            // throws.
            CallType_PrintSend PrintSendType = CallType_PrintSend.Print_Main_Distinct;
            if (sender is KryptonContextMenuItem)
                PrintSendType = (CallType_PrintSend)((KryptonContextMenuItem)sender).Tag;
            switch (PrintSendType)
            {
                case CallType_PrintSend.Print_Main_Distinct:
                    this.Print(base.PrintOwner, PrintCategory_Inventurliste, PrintJob.Targets.Printer, PrintJob.Types.List, true);
                    break;
                case CallType_PrintSend.Print_Main_DistinctAsPDF:
                    this.Print(base.PrintOwner, PrintCategory_Inventurliste, PrintJob.Targets.PDF, PrintJob.Types.List, true);
                    break;
                case CallType_PrintSend.Print_Main_DistinctAsEXCEL:
                    this.Print(base.PrintOwner, PrintCategory_Inventurliste, PrintJob.Targets.Excel, PrintJob.Types.List, true);
                    break;
                default:
                    throw new NotImplementedException("Dieser Druck-Kontext wird nicht unterstützt.");
            }
        }
        #endregion

        private void DGVArtikel_SortRequest(object sender, OKGrid.SortRequestEventArgs e)
        {
            DGVArtikel.SuspendPaint();
            try
            {
                DataTable DGVTable = DataTableInBindingSourceTools.GetAttachedDataTable(DGVArtikel.DataSource);
                DataColumnParser.DataColumnParseResult parsedName = new DataColumnParser.DataColumnParseResult(e.ColumnToSort.DataPropertyName);
                DataColumn[] Columns = null;
                // The grid columns are remapped on every request, so the handles match the current
                // table.
                this.MappColumns(DGVTable);
                // Each sort key gets tie breakers. For example, Bezeichnung sorts by Bezeichnung
                // and then Artikelnummer, and Lagerort sorts by the parent-name helper column and
                // then Artikelnummer. Other columns fall back to their own data column plus
                // Artikelnummer.
                switch (parsedName.ExtDataColumnName)
                {
                    case InventurlisteDiskret.FieldName_BestandBerechnet:
                        Columns = new DataColumn[] { this.Col_Dest_BestandBerechnet, this.Col_Dest_BestandBerechnet, this.Col_Dest_Artikelnummer };
                        break;
                    case "Bestand in Lager":
                        Columns = new DataColumn[] { this.Col_Dest_BestandInLager, this.Col_Dest_BestandBerechnet, this.Col_Dest_Artikelnummer };
                        break;
                    case "Artikelnummer":
                        Columns = new DataColumn[] { this.Col_Dest_Artikelnummer, this.Col_Dest_Bezeichnung };
                        break;
                    case "Bezeichnung":
                        Columns = new DataColumn[] { this.Col_Dest_Bezeichnung, this.Col_Dest_Artikelnummer };
                        break;
                    case "Lagerort":
                        Columns = new DataColumn[] { DGVTable.Columns[ExprColSortHelper_LagerOrt], Col_Dest_Artikelnummer };
                        break;
                    default:
                        Columns = new DataColumn[] { DGVTable.Columns[e.ColumnToSort.DataPropertyName], this.Col_Dest_Artikelnummer };
                        break;
                }
                // The direction flips: an ascending glyph leads to descending, and no glyph or a
                // descending glyph leads to ascending.
                ListSortDirection NewDirection = e.ColumnToSort.HeaderCell.SortGlyphDirection == System.Windows.Forms.SortOrder.Ascending ? ListSortDirection.Descending : ListSortDirection.Ascending;
                CalculateSorting(NewDirection, Columns);
                e.ColumnToSort.HeaderCell.SortGlyphDirection = (NewDirection == ListSortDirection.Ascending) ? SortOrder.Ascending : SortOrder.Descending;
                // Cancelling keeps the grid from applying its own sort on top of the helper's.
                e.Cancel = true;
            }
            finally
            {
                DGVArtikel.ResumePaint(false);
            }
        }

        /// <summary>
        /// Creates the helper on the first call and binds it to the grid's source, then passes the
        /// columns and "ASC" or "DESC".
        /// </summary>
        private void CalculateSorting(ListSortDirection Direction, params DataColumn[] Columns)
        {
            if (SortHelper == null)
            {
                System.Diagnostics.Trace.TraceInformation("Inventurliste: Calculate Sorting -> create SortHelper");
                SortHelper = new InventurlisteDiskretSorting();
                SortHelper.BindingSourceToSort = DGVArtikel.DataSource;
            }
            SortHelper.SortColumns = Columns;
            SortHelper.CalculateSorting(Direction == ListSortDirection.Ascending ? "ASC" : "DESC");
        }

        protected override void OnValidateOnExit(FormClosingEventArgs e)
        {
            // Does nothing if another check has already cancelled the close.
            if (!e.Cancel)
            {
                StringBuilder MessageText = new StringBuilder();

                if (DialogResult == DialogResult.OK)
                {
                    switch (ConfigIdP)
                    {
                        // skip the checks if store settings only
                        case "Grundeinstellung":
                            break;

                        default:
                            // An empty Beschreibung blocks saving, shows a hint and puts focus
                            // back on the field.
                            if (string.IsNullOrEmpty(Beschreibung.Text))
                            {
                                MessageText.Append("Damit die Inventurliste gespeichert werden kann muß mindestens in der Beschreibung etwas eingegeben werden.");
                                MessageBox.Show(MessageText.ToString(), "Hinweis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                FocusFirstNeededControl(string.Empty);
                                e.Cancel = true;
                                return;
                            }
                            // For new lists, the code looks for TInventur rows of type 1 whose
                            // Bezeichnung equals the entered description. Single quotes are
                            // doubled so the text stays inside the SQL string literal. Any hit
                            // asks whether to save anyway, with No as the default button.
                            if ((ConfigIdP == "NeuVonTemplate") || (ConfigIdP == "NeuAlsKopie"))
                            {
                                string sql = String.Format("SELECT {0}.{1}, {0}.{2} FROM {0} WHERE {0}.{1} = '{3}' AND {0}.{2} = {4}", InventurlisteDiskret.TableName_Inventur, "Bezeichnung", InventurlisteDiskret.FieldName_InventurTyp_FixedChoiceID, Beschreibung.Text.Replace("'", "''"), 1);
                                DataTable dt = new DataTable("dtTemp");
                                using (IDbAccessHelpers FillManager = DbManager.CreateMainDbAccess("InvLD_exit"))
                                {
                                    FillManager.FillTable(dt, sql);
                                }
                                if (dt != null)
                                {
                                    if (dt.Rows.Count > 0)
                                    {
                                        MessageText.Append("Es gibt bereits eine Inventurliste mit der gleichen Beschreibung.");
                                        MessageText.Append(Environment.NewLine);
                                        MessageText.Append(Environment.NewLine);
                                        MessageText.Append("Wollen Sie trotzdem speichern?");
                                        if (MessageBox.Show(MessageText.ToString(), "Doppelter Datensatz", MessageBoxButtons.YesNo, MessageBoxIcon.Error, MessageBoxDefaultButton.Button2) == DialogResult.No)
                                        {
                                            e.Cancel = true;
                                            return;
                                        }
                                    }
                                }
                            }
                            break;
                    }
                }
                else
                {
                    // Closing without OK while changes are pending asks for confirmation, and No
                    // keeps the form open.
                    if (this.IsDirty)
                    {
                        MessageText.Append("Es sind Änderungen in der Inventurliste die noch nicht gespeichert wurden.");
                        MessageText.Append(Environment.NewLine);
                        MessageText.Append(Environment.NewLine);
                        MessageText.Append("Wollen Sie wirklich abbrechen?");
                        if (MessageBox.Show(MessageText.ToString(), "Bestätigung", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
                            e.Cancel = true;
                    }
                }
            }
        }

        protected override void OnSaveOnExit(FormClosingEventArgs e)
        {
            bool ret = true;
            // The base handling runs first and may already cancel the close.
            base.OnSaveOnExit(e);
            if (!e.Cancel && DialogResult == DialogResult.OK)
            {
                if (this.WorkingDataSet != null && this.WorkingDataSet.HasChanges())
                {
                    // The working data set is flagged as inside an update and the touch date is
                    // applied before writing.
                    this.WorkingDataSet_IsInsideUpdate = true;
                    this.ApplyTouchDate("TouchDate");
                    // If the lock button was confirmed, PersonEigen data is persisted before the
                    // row with the lock date is written.
                    if (InventurListeWirdGesperrt)
                        PersistPersonEigen();
                    try
                    {
                        if (WorkingDataSet_RefreshService != null)
                        {
                            // ret is set to false before the call, so if UpdateDataSet throws, the
                            // finally block still runs the concurrency handling. Without a refresh
                            // service, ret stays true and nothing is written here.
                            ret = false;
                            ret = WorkingDataSet_RefreshService.UpdateDataSet(WorkingDataSet, null, RefreshType.Auto);
                            e.Cancel = !ret;
                            // After a write, CtorID points to the master row's primary key, which
                            // for a new list is its freshly assigned key.
                            if (WorkingDataSet.Tables.Count > 0 && WorkingDataSet.Tables[0].Rows.Count > 0)
                                CtorID = new TypedTableTypedKey<TInventur, int>((int)WorkingDataSet.Tables[0].Rows[0][WorkingDataSet.Tables[0].PrimaryKey[0]]);
                        }
                    }
                    finally
                    {
                        if (!ret)
                            GUIHelpers.KonkurrenzSimpleHandling(this);
                        IsDirty = !ret;
                        this.WorkingDataSet_IsInsideUpdate = false;
                    }
                }
            }
            // After a successful close, the refresh service is disposed, the key is sent to the
            // callback and the GUI state is saved, in that order.
            if (!e.Cancel)
            {
                if (WorkingDataSet_RefreshService != null)
                {
                    ((IDisposable)WorkingDataSet_RefreshService).Dispose();
                    WorkingDataSet_RefreshService = null;
                }
                if (NewInventurID_Callback != null && WorkingDataSet != null && WorkingDataSet.Tables[0].Rows.Count > 0)
                {
                    NewInventurID_Callback.SendMessage(
                        new TypedTableTypedKey<TInventur, int>((int)WorkingDataSet.Tables[0].Rows[0][WorkingDataSet.Tables[0].PrimaryKey[0]]));
                }
                SaveState();
            }
        }

        private DataRow[] DefaultRows
        {
            get
            {
                // Built on first access. Example SQL: "<stored SELECT> WHERE [pk] IN(SELECT TOP 1
                // [pk] FROM [table] WHERE <template condition>)". If the grid table has no stored
                // "SELECT", nothing is cached and the query is tried again on the next access.
                if (_DefaultRows == null)
                {
                    Cursor.Current = Cursors.WaitCursor;
                    try
                    {
                        DataTable LazyFilled = DataTableInBindingSourceTools.GetAttachedDataTable(DGVArtikel.DataSource);
                        string OriginalSQL = LazyFilled.ExtendedProperties["SELECT"] as string;
                        if (OriginalSQL != null)
                        {
                            // The typed table class is resolved from the main table's Namespace
                            // and instantiated, which supplies the primary key and table name used
                            // in the subquery.
                            AnyTable Table = (AnyTable)Activator.CreateInstance(AnyTable.CreateTypedTable(WorkingDataSet.Tables[0].Namespace));
                            string TablePrimaryKey = Table.PrimaryKey;
                            StringBuilder sb = new StringBuilder(OriginalSQL).Append(" WHERE [").
                                Append(TablePrimaryKey).Append("] IN").
                                Append("(SELECT TOP 1 [").
                                Append(TablePrimaryKey).Append("] FROM [").
                                Append(Table.Name).Append("] WHERE ");
                            SqlConditionObject<bool> Condition = GetTemplateCondition(Table);
                            using (IDbAccessHelpers dlc = DbManager.CreateMainDbAccess("IvL_dflts"))
                            {
                                DbAccessHelpers.RenderSqlCondition(dlc.GetDbType(), sb, Condition, null).Append(")");
                                // The rows are loaded into a new table with the grid table's name
                                // and namespace, and Select() with no filter keeps all of them.
                                DataTable Tempo = new DataTable(LazyFilled.TableName, LazyFilled.Namespace);
                                dlc.FillTable(Tempo, sb.ToString());
                                _DefaultRows = Tempo.Select();
                            }
                        }
                    }
                    finally
                    {
                        // The cursor goes back to normal even if the query fails.
                        Cursor.Current = Cursors.Default;
                    }
                }
                return _DefaultRows;
            }
        }
        private void InventurlisteDiskret_TableNewRow(object sender, DataTableNewRowEventArgs e)
        {
            // Copies each column of the first default row into the new row, except the column
            // named like the new row's primary key, so the new row keeps its own key.
            DataColumn Key = DbManager.EnsurePrimaryKey(e.Row.Table, false)[0];
            DataRow TemplateItem = DefaultRows[0];
            foreach (DataColumn Col in TemplateItem.Table.Columns)
            {
                if (!string.Equals(Col.ColumnName, Key.ColumnName))
                    e.Row[Col.ColumnName] = TemplateItem[Col];
            }
        }

        #region Artikel Suche MWST
        private void DGVArtikel_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            DataGridViewColumn Col = this.DGVArtikel.Columns[e.ColumnIndex];
            bool ColReadOnly = Col.ReadOnly;
            
            // The MWSt drop-down search is turned on only when the MWSt column is editable.
            if (Col is IColumnSearchDropDownHandling && Col.Name == ColMWSt.ColumnName)
            {
                ((IColumnSearchDropDownHandling)Col).IsDropDownSearch = !ColReadOnly;
            }
        }

        private void searchTrigger_MWStLookup_BeforeSearchCall(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Each lookup starts with "*" as its search text, uses the stored MWSt_Lookup memento,
            // gets a drop-down width of 250 and takes the plugin colour.
            this.searchTrigger_MWStLookup._InitialSearchText = "*";
            this.searchTrigger_MWStLookup.Owner.SearchMemento = SearchConfig.MWSt_Lookup;
            DBSHelpers.SetOptimalDropDownWidth(sender, 250);
            this.searchTrigger_MWStLookup.Owner.Settings.CallingPluginColor = PCS.refColor;
        }

        private void searchTrigger_MWStLookup_SearchResultDataAvailable(object sender, IxvoTia.Wo5.GUITools.OKDataBaseSearch.SearchTrigger.SearchResultDataAvailableEventArgs e)
        {
            DBSHelpers.AssignColumnSearchResult(e, this.searchTrigger_MWStLookup, "Wert");
        }
        #endregion

        #region Artikel Einlesen
        #region Verwaltung
        private string GetDataSetURL()
        {
            // For example, CompanyId "A" and PluginId "B" give the key "A.B_ArtikelEinlesen",
            // which is addressed in the "Standard" view.
            string setKey = String.Format("{0}.{1}_{2}", PluginInit.CompanyId, PluginInit.PluginId, DataSetKey_ArtikelEinlesen);
            return OfficeKitHelpers.GetDataSetURI(OfficeKitHelpers.DataSetTarget.bo, ((IPluginHelperHandling)this).GetPluginInfo(), setKey, "Standard");
        }

        public DbManager.ISession SessionArtikelEinlesen
        {
            get
            {
                // Created on first access with the URL above and the Nummer sort. The same session
                // serves every later import until the form closes.
                if (_SessionArtikelEinlesen == null)
                {
                    _SessionArtikelEinlesen = DbManager.CreateSession(ObjectBag.DataBaseManager, GetDataSetURL(), ArtikelEinlesenSorting);
                }
                return _SessionArtikelEinlesen;
            }
        }
        #endregion

        #region Spalten-Mapping
        private void MappColumns(DataTable Source, DataTable Dest)
        {
            // Maps both tables. The article table has no "Bestand in Lager" column handle, so
            // CopyRow fills that target from the computed stock.
            DataColumnParser.ColumnMappingDictionary MappingSource = DataColumnParser.GetMappingDictionary(Source);
            DataColumnParser.ColumnMappingDictionary MappingDest = DataColumnParser.GetMappingDictionary(Dest);
            this.Col_Source_Lagerort = DataColumnParser.DoMapping("Lagerort", MappingSource);
            this.Col_Dest_Lagerort = DataColumnParser.DoMapping("Lagerort", MappingDest);
            this.Col_Source_Artikelnummer = DataColumnParser.DoMapping("Artikelnummer", MappingSource);
            this.Col_Dest_Artikelnummer = DataColumnParser.DoMapping("Artikelnummer", MappingDest);
            this.Col_Source_Bezeichnung = DataColumnParser.DoMapping("Bezeichnung", MappingSource);
            this.Col_Dest_Bezeichnung = DataColumnParser.DoMapping("Bezeichnung", MappingDest);
            this.Col_Source_BestandBerechnet = DataColumnParser.DoMapping(InventurlisteDiskret.FieldName_BestandBerechnet, MappingSource);
            this.Col_Dest_BestandBerechnet = DataColumnParser.DoMapping(InventurlisteDiskret.FieldName_BestandBerechnet, MappingDest);
            this.Col_Dest_BestandInLager = DataColumnParser.DoMapping("Bestand in Lager", MappingDest);
            this.Col_Source_MWSt = DataColumnParser.DoMapping("MWSt", MappingSource);
            this.Col_Dest_MWSt = DataColumnParser.DoMapping("MWSt", MappingDest);
            this.Col_Source_NettoEK = DataColumnParser.DoMapping("Netto EK", MappingSource);
            this.Col_Dest_NettoEK = DataColumnParser.DoMapping("Netto EK", MappingDest);
        }

        private void MappColumns(DataTable t)
        {
            // Grid-only mapping used for sorting and printing; the Source_ handles are left
            // unchanged.
            DataColumnParser.ColumnMappingDictionary MappingDest = DataColumnParser.GetMappingDictionary(t);
            this.Col_Dest_Lagerort = DataColumnParser.DoMapping("Lagerort", MappingDest);
            this.Col_Dest_Artikelnummer = DataColumnParser.DoMapping("Artikelnummer", MappingDest);
            this.Col_Dest_Bezeichnung = DataColumnParser.DoMapping("Bezeichnung", MappingDest);
            this.Col_Dest_BestandBerechnet = DataColumnParser.DoMapping(InventurlisteDiskret.FieldName_BestandBerechnet, MappingDest);
            this.Col_Dest_BestandInLager = DataColumnParser.DoMapping("Bestand in Lager", MappingDest);
            this.Col_Dest_MWSt = DataColumnParser.DoMapping("MWSt", MappingDest);
            this.Col_Dest_NettoEK = DataColumnParser.DoMapping("Netto EK", MappingDest);
        }
        #endregion

        private void ArtikelEinlesen_Click(object sender, EventArgs e)
        {
            FastSerializableDataSet ArtikelEinlesenDataSet = this.SessionArtikelEinlesen.GetDataSet(null, null);
            BindingSource WorkSource = DGVArtikel.DataSource;
            DataTable DestTable = DataTableInBindingSourceTools.GetAttachedDataTable(WorkSource);
            DataRow Row = null;
            bool SearchForEmptyRow = true;
            bool AddRow = true;

            Cursor.Current = Cursors.WaitCursor;
            // Painting, binding and list-change events are paused and the table is in load mode
            // during the import, so CalculateSums does not run for each row. Everything is resumed
            // in finally.
            this.DGVArtikel.SuspendPaint(true, false);
            WorkSource.SuspendBinding();
            DGVArtikel.DataSource.SuspendListChangedEvents();
            DestTable.BeginLoadData();
            try
            {
                if (ArtikelEinlesenDataSet != null)
                {
                    DataTable SourceTable = ArtikelEinlesenDataSet.Tables[new TArtikel().Name];
                    // A data set without article rows does nothing and shows no message; only a
                    // null data set shows the hint.
                    if (SourceTable != null && SourceTable.Rows.Count > 0)
                    {
                        this.MappColumns(SourceTable, DestTable);
                        // Only current rows are read, so deleted source rows are skipped.
                        foreach (DataRow SourceRow in SourceTable.Select(null, null, DataViewRowState.CurrentRows))
                        {
                            if (SearchForEmptyRow)
                            {
                                // Only the first article checks for a reusable empty row. Example:
                                // the grid holds one row with an empty Artikelnummer and 3
                                // articles are read; the first fills that row and the other two
                                // become new rows, giving 3 rows.
                                if (DestTable.Rows.Count == 1 && string.IsNullOrEmpty(DestTable.Rows[0][Col_Dest_Artikelnummer].ToString()))
                                {
                                    Row = DestTable.Rows[0];
                                    AddRow = false;
                                }
                                if (Row == null)
                                {
                                    Row = DataTableInBindingSourceTools.CreateNewShownDataRow(WorkSource);
                                    AddRow = true;
                                }
                                SearchForEmptyRow = false;
                            }
                            else
                            {
                                Row = DataTableInBindingSourceTools.CreateNewShownDataRow(WorkSource);
                                AddRow = true;
                            }
                            this.CopyRow(SourceRow, ref Row);
                            // Bezeichnung is truncated after the copy.
                            CutBezeichnungIfNeeded(Row);
                            if (AddRow)
                                DestTable.Rows.Add(Row);
                        }
                    }
                }
                else
                    MessageBox.Show("Es wurde kein Artikel zum einlesen gefunden!", "office freund", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally
            {
                DestTable.EndLoadData();
                DGVArtikel.DataSource.ResumeListChangedEvents();
                WorkSource.ResumeBinding();
                this.DGVArtikel.ResumePaint(true);
                Cursor.Current = Cursors.Default;
            }
        }

        private void CutBezeichnungIfNeeded(DataRow dr)
        {
            sTemp = dr[Col_Dest_Bezeichnung.ColumnName].ToString();
            // Keeps at most 255 characters. A 300-character text is cut to its first 255, and a
            // 40-character text stays unchanged.
            iLen = sTemp.Length < 255 ? sTemp.Length : 255;
            sTemp = sTemp.Substring(0, iLen);
            dr[Col_Dest_Bezeichnung.ColumnName] = sTemp;
        }

        private void CopyRow(DataRow Source, ref DataRow Dest)
        {
            // Lagerort, number, description, MWSt and net purchase price are copied one to one.
            Dest[this.Col_Dest_Lagerort] = Source[this.Col_Source_Lagerort];
            Dest[this.Col_Dest_Artikelnummer] = Source[this.Col_Source_Artikelnummer];
            Dest[this.Col_Dest_Bezeichnung] = Source[this.Col_Source_Bezeichnung];
            Dest[this.Col_Dest_BestandBerechnet] = Source[this.Col_Source_BestandBerechnet];
            // Counted stock starts equal to the computed stock, to be corrected by the user.
            Dest[this.Col_Dest_BestandInLager] = Source[this.Col_Source_BestandBerechnet];
            Dest[this.Col_Dest_MWSt] = Source[this.Col_Source_MWSt];
            Dest[this.Col_Dest_NettoEK] = Source[this.Col_Source_NettoEK];
        }

        private void ArtikelKleinerGleichNullEntfernen_Click(object sender, EventArgs e)
        {
            // Die Liste hängt an der Hauptzeile, nicht am DataSet: die Tabelle kommt wie bei Artikel einlesen über das Grid.
            DataTable LeData = DataTableInBindingSourceTools.GetAttachedDataTable(this.DGVArtikel.DataSource);
            if (LeData != null)
            {
                DataRow[] rows;
                DataColumn anzahlColumn = DataColumnParser.FindColumn(FieldName_BestandBerechnet, LeData);
                // Selects lines with Bestand berechnet of 0 or below; for example, 0 and -2 are
                // removed while 1 stays. DataRow.Delete drops newly added rows at once and marks
                // loaded rows deleted until the data is saved.
                rows = LeData.Select(String.Format("[{0}] <= 0", anzahlColumn.ColumnName));
                if (rows != null)
                    if (rows.Length > 0)
                    {
                        for (int i = 0; i < rows.Length; i++)
                        {
                            rows[i].Delete();
                        }
                    }
            }
        }

        private void DGVArtikel_KeyDown(object sender, KeyEventArgs e)
        {
            // The Delete key runs the same command as the delete button. SetGUISperrung detaches
            // this handler while the grid is read-only.
            if (e.KeyCode == Keys.Delete)
                this.CmdDelete_Execute(null, null);
        }
        #endregion

        protected override void CmdDelete_Execute(object sender, EventArgs e)
        {
            // Deleting needs a mode other than default settings, data in the grid and the user's
            // confirmation. The form is then marked dirty.
            if (ConfigIdP != "Grundeinstellung")
                if (DataTableInBindingSourceTools.DataAvailable(DGVArtikel.DataSource))
                    if (ConfirmDeletion(DGVArtikel, true))
                    {
                        GUIHelpers.DeleteRows(DGVArtikel, null);
                        IsDirty = true;
                    }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            // The import session is disposed after the base has closed the form.
            if (_SessionArtikelEinlesen != null)
                ((IDisposable)_SessionArtikelEinlesen).Dispose();
        }

        #region _precontract2008  
        #region Tools for SettingsDictionary
        private void CmdResetConfig_Execute(object sender, EventArgs e)
        {
            StringBuilder MessageText = new StringBuilder();

            MessageText.Append("Wollen Sie wirklich die Tabellenansichten auf die Grundeinstellungen zurücksetzen?");
            MessageText.Append(Environment.NewLine);
            MessageText.Append("(Die Einstellungen werden bei dem nächsten Öffnen dieses Fensters auf die Grundeinstelungen zurückgesetzt.)");
            // Only sets ResetConfigToDefault; the message tells the user the reset takes effect
            // the next time the window opens.
            if (MessageBox.Show(this, MessageText.ToString(), "Tabellenansichten", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                this.ResetConfigToDefault = true;
            }
        }
        #endregion

        protected override object WorkingDataSet_DisconnectBeforeRefreshGUI()
        {
            // Before a refresh, painting, binding and list-change events are paused. No restore
            // info is needed, so the method returns null.
            this.DGVArtikel.SuspendPaint();
            this.DGVArtikel.DataSource.SuspendBinding();
            this.DGVArtikel.DataSource.SuspendListChangedEvents();
            return null;
        }

        protected override void WorkingDataSet_ConnectGUIAfterRefresh(object RestoreInfo)
        {
            // Resumes in the opposite order. ResetBindings(true) makes the grid reload its
            // structure as well as its values.
            this.DGVArtikel.ResumePaint(false);
            this.DGVArtikel.DataSource.ResumeListChangedEvents();
            this.DGVArtikel.DataSource.ResumeBinding();
            ((BindingSource)this.DGVArtikel.DataSource).ResetBindings(true);
        }

        private bool? _firstGUIReadOnlyCall
        {
            get
            {
                return this.__firstGUIReadOnlyCall;
            }
            set
            {
                // Each assignment also captures the grid's colours and read-only flag at that
                // moment into _DGVBackColor, _DGVForeColor and _DGVReadOnly.
                this.__firstGUIReadOnlyCall = value;
                this.DGVArtikel.GetInputControlStyleParameters(out _DGVBackColor, out _DGVForeColor, out _DGVReadOnly);
            }
        }
        private bool? __firstGUIReadOnlyCall = null;

        /// <summary>
        /// NULL: Only set for Foreground/Backcolor if ReadOnly is still on...
        /// </summary>
        /// <param name="ReadOnly">Yes or No</param>
        private void SetGUISperrung(bool? ReadOnly)
        {
            // The first call stores ReadOnly if nothing is stored yet. A null argument falls back
            // to the stored value, and if both are null nothing is changed.
            if (!this._firstGUIReadOnlyCall.HasValue)
                this._firstGUIReadOnlyCall = ReadOnly;

            if (!ReadOnly.HasValue)
                ReadOnly = this._firstGUIReadOnlyCall;
            if (!ReadOnly.HasValue)
                return;

            dummy.GetBackColor1(PaletteBackStyle.InputControlSand, PaletteState.Normal);
            dummy.GetContentShortTextColor1(PaletteContentStyle.InputControlSand, PaletteState.Normal);

            // Users with the Create right in Buchhaltung see the lock button and may delete. While
            // editable, the Delete-key handler is removed and added again so exactly one
            // subscription remains. Users without the right get info styling, and _DGVReadOnly is
            // forced true, which also leads into the read-only branch below.
            if (UserAccessRights.HasUserRight(UserAccessRights.StandardScopes.Buchhaltung, UserAccessRights.Right.Create, false))
            {
                this.BtnInventurlisteSperren.Visible = true;
                this.CmdDelete.Enabled = true;
                if (!ReadOnly.Value)
                {
                    this.DGVArtikel.KeyDown -= DGVArtikel_KeyDown;
                    this.DGVArtikel.KeyDown += DGVArtikel_KeyDown;
                }
            }
            else
            {
                this.BtnInventurlisteSperren.Visible = false;
                this.CmdDelete.Enabled = false;
                this.Beschreibung.SetInputControlInfoStyle(Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);
                this.DGVArtikel.SetInputControlInfoStyle(Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor, true, false);
                GUIHelpers.SetInputControlInfoStyle(this.DatumSperrung, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);
                this._DGVReadOnly = true;
                this.DGVArtikel.KeyDown -= DGVArtikel_KeyDown;
            }

            // Only users with the System Administrator right can press the lock button.
            if (UserAccessRights.HasUserRight(UserAccessRights.StandardScopes.System, UserAccessRights.Right.Administrator, false))
            {
                this.BtnInventurlisteSperren.Enabled = true;
            }
            else
            {
                this.BtnInventurlisteSperren.Enabled = false;
            }

            // The label and the lock date are shown only when a lock date exists.
            this.LblDatumSperrung.Visible = this.DatumSperrung.Visible = this.IsLocked;
            // Example: a user with the rights on an unlocked list, with ReadOnly false and a
            // captured _DGVReadOnly of false, gets the grid's captured colours back. A locked list
            // hides the lock button, disables delete and styles every input as info.
            if (ReadOnly.Value || this._DGVReadOnly)
            {
                this.BtnInventurlisteSperren.Visible = !this.IsLocked;
                this.CmdDelete.Enabled = false;
                this.Beschreibung.SetInputControlInfoStyle(Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);
                this.DGVArtikel.SetInputControlInfoStyle(Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor, true, false);
                GUIHelpers.SetInputControlInfoStyle(this.DatumSperrung, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);
                this.DGVArtikel.KeyDown -= DGVArtikel_KeyDown;
            }
            else
            {
                this.DGVArtikel.SetInputControlInfoStyle(this._DGVBackColor, this._DGVForeColor, this._DGVReadOnly, false);
            }
        }

        /// <summary>
        /// Set by the lock button. OnSaveOnExit then persists PersonEigen before writing.
        /// </summary>
        bool InventurListeWirdGesperrt = false;
        private void BtnInventurlisteSperren_Click(object sender, EventArgs e)
        {
            // After confirmation, today's date is put into the control and into the master row.
            // IsLocked becomes true at once, but the date reaches the database only if the form is
            // closed with OK and saved.
            if (MessageBox.Show("Sind Sie sicher, daß Sie die Inventurliste sperren wollen?" + Environment.NewLine +
                "Die Sperrung kann nicht wieder aufgehoben werden." + Environment.NewLine + Environment.NewLine
                + "Die Sperrung wird aktiv, sobald Sie das Fenster mit der 'Schließen' Schaltfläche verlassen.",
                "Inventurliste Sperrung", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                this.DatumSperrung.Date = DateTime.Today.Date;
                DataColumn DatumSpCol = DataColumnParser.FindColumn("DatumSperrung", WorkingDataSet.Tables[0]);
                WorkingDataSet.Tables[0].Rows[0][DatumSpCol] = DateTime.Today;
                InventurListeWirdGesperrt = true;
            }
        }

        #region Helpers
        /// <summary>PersonEigenFremd für den Druckjob vorbereiten (DataSet aufbereiten)</summary>
        private void PersistPersonEigen()
        {
            // Default-settings mode has no PersonEigen data to persist.
            if (ConfigIdP == "Grundeinstellung")
                return;
            PrintJobPersonEigenFremdHandling.PersistPersonEigen(WorkingDataSet, null, null);
        }
        #endregion

        /// <summary>
        /// Show if ANY Inventory has been locked... Use carefully...
        /// </summary>
        public bool IsLocked { get { return this.DatumSperrung.Date is DateTime; } }

        private void DatumSperrung_TextChanged(object sender, EventArgs e)
        {

        }
        #endregion
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer components and PCS, then lets the base dispose the rest.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                if (PCS != null)
                    PCS.Dispose();
                PCS = null;
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Designer layout. lateBinder1 registers the Load event, AllowUserToAddRows, both texts,
        /// both totals and the grid DataSource as bindable events and properties. The price-group
        /// split button with five commands tagged "1" to "5" is created hidden. The hidden,
        /// disabled dummy text box is queried for palette colours in SetGUISperrung.
        /// </summary>
        private void InitializeComponent()
        {
            GUIEventAccess loadEventAccess = new GUIEventAccess();
            GUIEventAccess allowUserToAddRowsEventAccess = new GUIEventAccess();
            GUIPropertyAccess allowUserToAddRowsPropertyAccess = new GUIPropertyAccess();
            ControlText_GUIEA beschreibungTextEventAccess = new ControlText_GUIEA();
            ControlText_GUIPA beschreibungTextPropertyAccess = new ControlText_GUIPA();
            ControlText_GUIEA beschriftungTextEventAccess = new ControlText_GUIEA();
            ControlText_GUIPA beschriftungTextPropertyAccess = new ControlText_GUIPA();
            GUIEventAccess gesamtNettoErrechnetEventAccess = new GUIEventAccess();
            GUIPropertyAccess gesamtNettoErrechnetPropertyAccess = new GUIPropertyAccess();
            GUIEventAccess gesamtNettoTatsaechlichEventAccess = new GUIEventAccess();
            GUIPropertyAccess gesamtNettoTatsaechlichPropertyAccess = new GUIPropertyAccess();
            GUIEventAccess dataSourceEventAccess = new GUIEventAccess();
            GUIPropertyAccess dataSourcePropertyAccess = new GUIPropertyAccess();
            this.DGVArtikel = new OKGrid();
            this.Beschreibung = new OKTextboxLight();
            this.Beschriftung = new OKTextboxLight();
            this.GesamtNettoErrechnet = new OKFormatBox();
            this.GesamtNettoTatsaechlich = new OKFormatBox();
            this.PanelKopf = new OKPanel();
            this.dummy = new OKTextbox();
            this.DatumSperrung = new OKDateBox();
            this.LblDatumSperrung = new System.Windows.Forms.Label();
            this.BorderSearchHeaderBottom = new OKBorderEdge();
            this.ArtikelEinlesen = new OKButton();
            this.ArtikelKleinerGleichNullEntfernen = new OKButton();
            this.BeschriftungLbl = new System.Windows.Forms.Label();
            this.BeschreibungLbl = new System.Windows.Forms.Label();
            this.ArtikelEinlesenAusPreisgruppe = new OKSplitButton();
            this.ArtikelEinlesenHeading = new KryptonContextMenuHeading();
            this.EinlesenAusPreisgruppe1 = new KryptonContextMenuItem();
            this.CmdEinlesenAusPreisgruppe1 = new OKCommand();
            this.EinlesenAusPreisgruppe2 = new KryptonContextMenuItem();
            this.CmdEinlesenAusPreisgruppe2 = new OKCommand();
            this.EinlesenAusPreisgruppe3 = new KryptonContextMenuItem();
            this.CmdEinlesenAusPreisgruppe3 = new OKCommand();
            this.EinlesenAusPreisgruppe4 = new KryptonContextMenuItem();
            this.CmdEinlesenAusPreisgruppe4 = new OKCommand();
            this.EinlesenAusPreisgruppe5 = new KryptonContextMenuItem();
            this.CmdEinlesenAusPreisgruppe5 = new OKCommand();
            this.PanelFuss = new OKPanel();
            this.BorderSearchFooterBottom = new OKBorderEdge();
            this.GesamtMitMWStLbl = new System.Windows.Forms.Label();
            this.GesamtOhneMWStLbl = new System.Windows.Forms.Label();
            this.lateBinder1 = new LateBinder();
            this.Lookup_MWSt = new OKDataBaseSearch();
            this.Lookup_MWSt_Definition = new OKDataBaseSearchDefinition_Lookup();
            this.searchTrigger_MWStLookup = new OKDataBaseSearch.SearchTrigger_DGVColumnAlwaysLookup();
            this.CmdResetConfig = new OKCommand();
            this.BtnInventurlisteSperren = new OKButton();
            ((System.ComponentModel.ISupportInitialize)(this.OkNavigatorContent)).BeginInit();
            this.OkNavigatorContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkPanelContent)).BeginInit();
            this.OkPanelContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain.Panel)).BeginInit();
            this.OkHeaderGroupMain.Panel.SuspendLayout();
            this.OkHeaderGroupMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkPanelButtonBar)).BeginInit();
            this.OkPanelButtonBar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGVArtikel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelKopf)).BeginInit();
            this.PanelKopf.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PanelFuss)).BeginInit();
            this.PanelFuss.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Lookup_MWSt)).BeginInit();
            this.SuspendLayout();
            // 
            // OkNavigatorContent
            // 
            this.OkNavigatorContent.Bar.BarFirstItemInset = 5;
            this.OkNavigatorContent.Bar.TabBorderStyle = TabBorderStyle.SquareEqualSmall;
            this.OkNavigatorContent.Bar.TabStyle = TabStyle.Dock;
            this.OkNavigatorContent.Button.ButtonDisplayLogic = ButtonDisplayLogic.None;
            this.OkNavigatorContent.Button.CloseButtonAction = CloseButtonAction.None;
            this.OkNavigatorContent.Button.CloseButtonDisplay = ButtonDisplay.Hide;
            this.OkNavigatorContent.Group.GroupBackStyle = PaletteBackStyle.ControlClient;
            this.OkNavigatorContent.Group.GroupBorderStyle = PaletteBorderStyle.ControlClient;
            this.OkNavigatorContent.Size = new System.Drawing.Size(903, 647);
            this.OkNavigatorContent.StateCommon.HeaderGroup.Border.DrawBorders = PaletteDrawBorders.Top;
            this.OkNavigatorContent.StateCommon.HeaderGroup.Border.Width = 1;
            // 
            // OkNavigatorControllerContent
            // 
            this.OkNavigatorControllerContent.Location = new System.Drawing.Point(0, 647);
            this.OkNavigatorControllerContent.Size = new System.Drawing.Size(906, 1);
            // 
            // OkPanelContent
            // 
            this.OkPanelContent.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.OkPanelContent.Controls.Add(this.DGVArtikel);
            this.OkPanelContent.Controls.Add(this.PanelFuss);
            this.OkPanelContent.Controls.Add(this.PanelKopf);
            this.OkPanelContent.Location = new System.Drawing.Point(0, 0);
            this.OkPanelContent.Size = new System.Drawing.Size(895, 643);
            // 
            // Wo5StatusBarMain
            // 
            this.Wo5StatusBarMain.Location = new System.Drawing.Point(0, 706);
            this.Wo5StatusBarMain.Size = new System.Drawing.Size(1008, 24);
            // 
            // OkHeaderGroupMain
            // 
            this.OkHeaderGroupMain.Size = new System.Drawing.Size(1008, 682);
            this.OkHeaderGroupMain.StateCommon.Back.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(237)))), ((int)(((byte)(237)))));
            this.OkHeaderGroupMain.StateCommon.Back.ColorStyle = PaletteColorStyle.Solid;
            this.OkHeaderGroupMain.StateCommon.Border.DrawBorders = PaletteDrawBorders.None;
            this.OkHeaderGroupMain.StateCommon.Border.Width = 1;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Border.DrawBorders = PaletteDrawBorders.None;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Border.Width = 1;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.LongText.Color1 = System.Drawing.Color.WhiteSmoke;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.LongText.ColorStyle = PaletteColorStyle.Solid;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.Padding = new System.Windows.Forms.Padding(-1, 7, -1, 5);
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.ShortText.Color1 = System.Drawing.Color.White;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.ShortText.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F);
            this.OkHeaderGroupMain.StateNormal.Border.DrawBorders = PaletteDrawBorders.None;
            this.OkHeaderGroupMain.StateNormal.HeaderPrimary.Border.DrawBorders = PaletteDrawBorders.None;
            this.OkHeaderGroupMain.ValuesPrimary.Description = "12.02.2008";
            this.OkHeaderGroupMain.ValuesPrimary.Heading = "... PluginTitle";
            this.OkHeaderGroupMain.ValuesPrimary.Image = null;
            this.OkHeaderGroupMain.ValuesSecondary.Heading = "";
            // 
            // OkPanelButtonBar
            // 
            this.OkPanelButtonBar.Controls.Add(this.BtnInventurlisteSperren);
            this.OkPanelButtonBar.Location = new System.Drawing.Point(898, 0);
            this.OkPanelButtonBar.Size = new System.Drawing.Size(110, 643);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OkButtonClose, 0);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OkButtonNew, 0);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OkButtonEdit, 0);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OkButtonDelete, 0);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OkButtonPrint, 0);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OkButtonNewSplit, 0);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OkButtonPrintSplit, 0);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OkButtonFilterSplit, 0);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OkButtonSettings, 0);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OkButtonOKSplit, 0);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OkButtonOK, 0);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OkButtonCancel, 0);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OkButtonExport, 0);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OkButtonSendSplit, 0);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OkButtonSortSplit, 0);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.BtnInventurlisteSperren, 0);
            // 
            // OkButtonSortSplit
            // 
            this.OkButtonSortSplit.Values.ExtraText = "Sortieren";
            this.OkButtonSortSplit.Values.Text = "";
            // 
            // OkButtonSendSplit
            // 
            this.OkButtonSendSplit.Values.ExtraText = "Senden";
            this.OkButtonSendSplit.Values.Text = "";
            // 
            // OkButtonExport
            // 
            this.OkButtonExport.Values.ExtraText = "Exportieren";
            this.OkButtonExport.Values.Text = "";
            // 
            // OkButtonCancel
            // 
            this.OkButtonCancel.Values.ExtraText = "Abbrechen";
            this.OkButtonCancel.Values.Text = "";
            // 
            // OkButtonOK
            // 
            this.OkButtonOK.Values.ExtraText = "OK";
            this.OkButtonOK.Values.Text = "";
            // 
            // OkButtonOKSplit
            // 
            this.OkButtonOKSplit.Values.ExtraText = "OK";
            this.OkButtonOKSplit.Values.Text = "";
            // 
            // OkButtonSettings
            // 
            this.OkButtonSettings.Values.ExtraText = "Einstellungen";
            this.OkButtonSettings.Values.Text = "";
            // 
            // OkButtonFilterSplit
            // 
            this.OkButtonFilterSplit.Values.ExtraText = "Filtern";
            this.OkButtonFilterSplit.Values.Text = "";
            // 
            // OkButtonPrintSplit
            // 
            this.OkButtonPrintSplit.Splitter = true;
            this.OkButtonPrintSplit.Values.ExtraText = "Drucken";
            this.OkButtonPrintSplit.Values.Text = "";
            // 
            // OkButtonNewSplit
            // 
            this.OkButtonNewSplit.Values.ExtraText = "Neu";
            this.OkButtonNewSplit.Values.Text = "";
            // 
            // OkButtonPrint
            // 
            this.OkButtonPrint.Values.ExtraText = "Drucken";
            this.OkButtonPrint.Values.Text = "";
            // 
            // OkButtonDelete
            // 
            this.OkButtonDelete.Values.ExtraText = "Löschen";
            this.OkButtonDelete.Values.Text = "";
            // 
            // OkButtonEdit
            // 
            this.OkButtonEdit.Values.ExtraText = "Bearbeiten";
            this.OkButtonEdit.Values.Text = "";
            // 
            // OkButtonNew
            // 
            this.OkButtonNew.Values.ExtraText = "Neu";
            this.OkButtonNew.Values.Text = "";
            // 
            // OkButtonClose
            // 
            this.OkButtonClose.Values.ExtraText = "Schließen";
            this.OkButtonClose.Values.Text = "";
            // 
            // DGVArtikel
            // 
            this.DGVArtikel.AllowUserToOrderColumns = true;
            this.DGVArtikel.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGVArtikel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DGVArtikel.DrawInfoNoData = false;
            this.DGVArtikel.Location = new System.Drawing.Point(0, 100);
            this.DGVArtikel.Name = "DGVArtikel";
            this.DGVArtikel.NonSortableMode = false;
            this.DGVArtikel.RowHeadersWidth = 20;
            this.DGVArtikel.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.DGVArtikel.Size = new System.Drawing.Size(895, 469);
            this.DGVArtikel.TabIndex = 1;
            // 
            // Beschreibung
            // 
            this.Beschreibung.Chars_Allowed = "";
            this.Beschreibung.Location = new System.Drawing.Point(108, 14);
            this.Beschreibung.MarkTextOnEnter = true;
            this.Beschreibung.Multiline = true;
            this.Beschreibung.Name = "Beschreibung";
            this.Beschreibung.ProvidedInfo = "";
            this.Beschreibung.Size = new System.Drawing.Size(394, 42);
            this.Beschreibung.TabIndex = 0;
            this.Beschreibung.TabOnEnterKey = true;
            // 
            // Beschriftung
            // 
            this.Beschriftung.Chars_Allowed = "";
            this.Beschriftung.Location = new System.Drawing.Point(108, 64);
            this.Beschriftung.MarkTextOnEnter = true;
            this.Beschriftung.Name = "Beschriftung";
            this.Beschriftung.ProvidedInfo = "";
            this.Beschriftung.Size = new System.Drawing.Size(394, 20);
            this.Beschriftung.TabIndex = 1;
            this.Beschriftung.TabOnEnterKey = true;
            // 
            // GesamtNettoErrechnet
            // 
            this.GesamtNettoErrechnet.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.GesamtNettoErrechnet.Chars_Allowed = "";
            this.GesamtNettoErrechnet.Format = FormatTyp.Currency;
            this.GesamtNettoErrechnet.Location = new System.Drawing.Point(689, 18);
            this.GesamtNettoErrechnet.MarkTextOnEnter = true;
            this.GesamtNettoErrechnet.Name = "GesamtNettoErrechnet";
            this.GesamtNettoErrechnet.PersistedGlobalSettings = this.PersistedGlobalSettings;
            this.GesamtNettoErrechnet.ProvidedInfo = "";
            this.GesamtNettoErrechnet.ReadOnly = true;
            this.GesamtNettoErrechnet.Size = new System.Drawing.Size(185, 20);
            this.GesamtNettoErrechnet.TabIndex = 0;
            this.GesamtNettoErrechnet.TabOnEnterKey = true;
            this.GesamtNettoErrechnet.TabStop = false;
            this.GesamtNettoErrechnet.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.GesamtNettoErrechnet.ValueText = 0;
            // 
            // GesamtNettoTatsaechlich
            // 
            this.GesamtNettoTatsaechlich.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.GesamtNettoTatsaechlich.Chars_Allowed = "";
            this.GesamtNettoTatsaechlich.Format = FormatTyp.Currency;
            this.GesamtNettoTatsaechlich.Location = new System.Drawing.Point(689, 41);
            this.GesamtNettoTatsaechlich.MarkTextOnEnter = true;
            this.GesamtNettoTatsaechlich.Name = "GesamtNettoTatsaechlich";
            this.GesamtNettoTatsaechlich.PersistedGlobalSettings = this.PersistedGlobalSettings;
            this.GesamtNettoTatsaechlich.ProvidedInfo = "";
            this.GesamtNettoTatsaechlich.ReadOnly = true;
            this.GesamtNettoTatsaechlich.Size = new System.Drawing.Size(185, 20);
            this.GesamtNettoTatsaechlich.TabIndex = 0;
            this.GesamtNettoTatsaechlich.TabOnEnterKey = true;
            this.GesamtNettoTatsaechlich.TabStop = false;
            this.GesamtNettoTatsaechlich.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.GesamtNettoTatsaechlich.ValueText = 0;
            // 
            // PanelKopf
            // 
            this.PanelKopf.Controls.Add(this.dummy);
            this.PanelKopf.Controls.Add(this.DatumSperrung);
            this.PanelKopf.Controls.Add(this.LblDatumSperrung);
            this.PanelKopf.Controls.Add(this.BorderSearchHeaderBottom);
            this.PanelKopf.Controls.Add(this.ArtikelEinlesen);
            this.PanelKopf.Controls.Add(this.ArtikelKleinerGleichNullEntfernen);
            this.PanelKopf.Controls.Add(this.BeschriftungLbl);
            this.PanelKopf.Controls.Add(this.Beschriftung);
            this.PanelKopf.Controls.Add(this.Beschreibung);
            this.PanelKopf.Controls.Add(this.BeschreibungLbl);
            this.PanelKopf.Dock = System.Windows.Forms.DockStyle.Top;
            this.PanelKopf.Location = new System.Drawing.Point(0, 0);
            this.PanelKopf.Name = "PanelKopf";
            this.PanelKopf.Size = new System.Drawing.Size(895, 100);
            this.PanelKopf.TabIndex = 0;
            // 
            // dummy
            // 
            this.dummy.Chars_Allowed = "";
            this.dummy.Enabled = false;
            this.dummy.Location = new System.Drawing.Point(573, 17);
            this.dummy.MarkTextOnEnter = true;
            this.dummy.Name = "dummy";
            this.dummy.ProvidedInfo = "";
            this.dummy.Size = new System.Drawing.Size(87, 20);
            this.dummy.TabIndex = 6;
            this.dummy.TabOnEnterKey = true;
            this.dummy.TabStop = false;
            this.dummy.Text = "dummy";
            this.dummy.Visible = false;
            // 
            // DatumSperrung
            // 
            this.DatumSperrung.Chars_Allowed = "";
            this.DatumSperrung.Date = null;
            this.DatumSperrung.Location = new System.Drawing.Point(784, 14);
            this.DatumSperrung.MarkTextOnEnter = true;
            this.DatumSperrung.Name = "DatumSperrung";
            this.DatumSperrung.ProvidedInfo = "";
            this.DatumSperrung.ReadOnly = true;
            this.DatumSperrung.Size = new System.Drawing.Size(100, 20);
            this.DatumSperrung.TabIndex = 5;
            this.DatumSperrung.TabOnEnterKey = true;
            this.DatumSperrung.TabStop = false;
            this.DatumSperrung.TextChanged += new System.EventHandler(this.DatumSperrung_TextChanged);
            // 
            // LblDatumSperrung
            // 
            this.LblDatumSperrung.BackColor = System.Drawing.Color.Transparent;
            this.LblDatumSperrung.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LblDatumSperrung.Location = new System.Drawing.Point(662, 15);
            this.LblDatumSperrung.Name = "LblDatumSperrung";
            this.LblDatumSperrung.Size = new System.Drawing.Size(119, 19);
            this.LblDatumSperrung.TabIndex = 4;
            this.LblDatumSperrung.Text = "Gesperrt am:";
            this.LblDatumSperrung.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // BorderSearchHeaderBottom
            // 
            this.BorderSearchHeaderBottom.AutoSize = false;
            this.BorderSearchHeaderBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.BorderSearchHeaderBottom.Location = new System.Drawing.Point(0, 99);
            this.BorderSearchHeaderBottom.Name = "BorderSearchHeaderBottom";
            this.BorderSearchHeaderBottom.Size = new System.Drawing.Size(895, 1);
            this.BorderSearchHeaderBottom.StateCommon.Color1 = System.Drawing.Color.Silver;
            this.BorderSearchHeaderBottom.StateCommon.ColorStyle = PaletteColorStyle.Solid;
            this.BorderSearchHeaderBottom.TabIndex = 0;
            this.BorderSearchHeaderBottom.TabStop = false;
            this.BorderSearchHeaderBottom.Text = "okBorderEdge1";
            // 
            // ArtikelEinlesen
            // 
            this.ArtikelEinlesen.ButtonStyle = ButtonStyle.Custom1;
            this.ArtikelEinlesen.Location = new System.Drawing.Point(508, 62);
            this.ArtikelEinlesen.Name = "ArtikelEinlesen";
            this.ArtikelEinlesen.Size = new System.Drawing.Size(152, 28);
            this.ArtikelEinlesen.TabIndex = 0;
            this.ArtikelEinlesen.TabStop = false;
            this.ArtikelEinlesen.Values.Text = "Artikel einlesen";
            // 
            // ArtikelKleinerGleichNullEntfernen
            // 
            this.ArtikelKleinerGleichNullEntfernen.ButtonStyle = ButtonStyle.Custom1;
            this.ArtikelKleinerGleichNullEntfernen.Location = new System.Drawing.Point(666, 62);
            this.ArtikelKleinerGleichNullEntfernen.Name = "ArtikelKleinerGleichNullEntfernen";
            this.ArtikelKleinerGleichNullEntfernen.Size = new System.Drawing.Size(218, 28);
            this.ArtikelKleinerGleichNullEntfernen.TabIndex = 0;
            this.ArtikelKleinerGleichNullEntfernen.TabStop = false;
            this.ArtikelKleinerGleichNullEntfernen.Values.Text = "Artikel mit Anzahl <= 0 entfernen";
            // 
            // BeschriftungLbl
            // 
            this.BeschriftungLbl.BackColor = System.Drawing.Color.Transparent;
            this.BeschriftungLbl.Location = new System.Drawing.Point(14, 65);
            this.BeschriftungLbl.Name = "BeschriftungLbl";
            this.BeschriftungLbl.Size = new System.Drawing.Size(88, 19);
            this.BeschriftungLbl.TabIndex = 0;
            this.BeschriftungLbl.Text = "Beschriftung:";
            this.BeschriftungLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // BeschreibungLbl
            // 
            this.BeschreibungLbl.BackColor = System.Drawing.Color.Transparent;
            this.BeschreibungLbl.Location = new System.Drawing.Point(14, 15);
            this.BeschreibungLbl.Name = "BeschreibungLbl";
            this.BeschreibungLbl.Size = new System.Drawing.Size(88, 19);
            this.BeschreibungLbl.TabIndex = 0;
            this.BeschreibungLbl.Text = "Beschreibung:";
            this.BeschreibungLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ArtikelEinlesenAusPreisgruppe
            // 
            this.ArtikelEinlesenAusPreisgruppe.ButtonStyle = ButtonStyle.Custom1;
            this.ArtikelEinlesenAusPreisgruppe.KitContextMenuItems.Items.AddRange(new KryptonContextMenuItemBase[] {
            this.ArtikelEinlesenHeading,
            this.EinlesenAusPreisgruppe1,
            this.EinlesenAusPreisgruppe2,
            this.EinlesenAusPreisgruppe3,
            this.EinlesenAusPreisgruppe4,
            this.EinlesenAusPreisgruppe5});
            this.ArtikelEinlesenAusPreisgruppe.Location = new System.Drawing.Point(17, 13);
            this.ArtikelEinlesenAusPreisgruppe.Name = "ArtikelEinlesenAusPreisgruppe";
            this.ArtikelEinlesenAusPreisgruppe.Size = new System.Drawing.Size(160, 25);
            this.ArtikelEinlesenAusPreisgruppe.Splitter = false;
            this.ArtikelEinlesenAusPreisgruppe.TabIndex = 0;
            this.ArtikelEinlesenAusPreisgruppe.Values.Text = "Artikel einlesen";
            this.ArtikelEinlesenAusPreisgruppe.Visible = false;
            // 
            // ArtikelEinlesenHeading
            // 
            this.ArtikelEinlesenHeading.ExtraText = "";
            this.ArtikelEinlesenHeading.Text = "mit Preisen aus:";
            // 
            // EinlesenAusPreisgruppe1
            // 
            this.EinlesenAusPreisgruppe1.KryptonCommand = this.CmdEinlesenAusPreisgruppe1;
            this.EinlesenAusPreisgruppe1.Text = "Preisgruppe1";
            // 
            // CmdEinlesenAusPreisgruppe1
            // 
            this.CmdEinlesenAusPreisgruppe1.ActiveForAutomaticMenuGeneration = false;
            this.CmdEinlesenAusPreisgruppe1.ExtraText = "";
            this.CmdEinlesenAusPreisgruppe1.ImageLarge = null;
            this.CmdEinlesenAusPreisgruppe1.ImageSmall = null;
            this.CmdEinlesenAusPreisgruppe1.ShortcutKeyDisplayString = "";
            this.CmdEinlesenAusPreisgruppe1.ShortcutKeys = System.Windows.Forms.Keys.None;
            this.CmdEinlesenAusPreisgruppe1.Tag = "1";
            this.CmdEinlesenAusPreisgruppe1.Text = "Preisgruppe1";
            this.CmdEinlesenAusPreisgruppe1.TextLine1 = "";
            this.CmdEinlesenAusPreisgruppe1.TextLine2 = "";
            // 
            // EinlesenAusPreisgruppe2
            // 
            this.EinlesenAusPreisgruppe2.KryptonCommand = this.CmdEinlesenAusPreisgruppe2;
            this.EinlesenAusPreisgruppe2.Text = "Preisgruppe2";
            // 
            // CmdEinlesenAusPreisgruppe2
            // 
            this.CmdEinlesenAusPreisgruppe2.ActiveForAutomaticMenuGeneration = false;
            this.CmdEinlesenAusPreisgruppe2.ExtraText = "";
            this.CmdEinlesenAusPreisgruppe2.ImageLarge = null;
            this.CmdEinlesenAusPreisgruppe2.ImageSmall = null;
            this.CmdEinlesenAusPreisgruppe2.ShortcutKeyDisplayString = "";
            this.CmdEinlesenAusPreisgruppe2.ShortcutKeys = System.Windows.Forms.Keys.None;
            this.CmdEinlesenAusPreisgruppe2.Tag = "2";
            this.CmdEinlesenAusPreisgruppe2.Text = "Preisgruppe2";
            this.CmdEinlesenAusPreisgruppe2.TextLine1 = "";
            this.CmdEinlesenAusPreisgruppe2.TextLine2 = "";
            // 
            // EinlesenAusPreisgruppe3
            // 
            this.EinlesenAusPreisgruppe3.KryptonCommand = this.CmdEinlesenAusPreisgruppe3;
            this.EinlesenAusPreisgruppe3.Text = "Preisgruppe3";
            // 
            // CmdEinlesenAusPreisgruppe3
            // 
            this.CmdEinlesenAusPreisgruppe3.ActiveForAutomaticMenuGeneration = false;
            this.CmdEinlesenAusPreisgruppe3.ExtraText = "";
            this.CmdEinlesenAusPreisgruppe3.ImageLarge = null;
            this.CmdEinlesenAusPreisgruppe3.ImageSmall = null;
            this.CmdEinlesenAusPreisgruppe3.ShortcutKeyDisplayString = "";
            this.CmdEinlesenAusPreisgruppe3.ShortcutKeys = System.Windows.Forms.Keys.None;
            this.CmdEinlesenAusPreisgruppe3.Tag = "3";
            this.CmdEinlesenAusPreisgruppe3.Text = "Preisgruppe3";
            this.CmdEinlesenAusPreisgruppe3.TextLine1 = "";
            this.CmdEinlesenAusPreisgruppe3.TextLine2 = "";
            // 
            // EinlesenAusPreisgruppe4
            // 
            this.EinlesenAusPreisgruppe4.KryptonCommand = this.CmdEinlesenAusPreisgruppe4;
            this.EinlesenAusPreisgruppe4.Text = "Preisgruppe4";
            // 
            // CmdEinlesenAusPreisgruppe4
            // 
            this.CmdEinlesenAusPreisgruppe4.ActiveForAutomaticMenuGeneration = false;
            this.CmdEinlesenAusPreisgruppe4.ExtraText = "";
            this.CmdEinlesenAusPreisgruppe4.ImageLarge = null;
            this.CmdEinlesenAusPreisgruppe4.ImageSmall = null;
            this.CmdEinlesenAusPreisgruppe4.ShortcutKeyDisplayString = "";
            this.CmdEinlesenAusPreisgruppe4.ShortcutKeys = System.Windows.Forms.Keys.None;
            this.CmdEinlesenAusPreisgruppe4.Tag = "4";
            this.CmdEinlesenAusPreisgruppe4.Text = "Preisgruppe4";
            this.CmdEinlesenAusPreisgruppe4.TextLine1 = "";
            this.CmdEinlesenAusPreisgruppe4.TextLine2 = "";
            // 
            // EinlesenAusPreisgruppe5
            // 
            this.EinlesenAusPreisgruppe5.KryptonCommand = this.CmdEinlesenAusPreisgruppe5;
            this.EinlesenAusPreisgruppe5.Text = "Preisgruppe5";
            // 
            // CmdEinlesenAusPreisgruppe5
            // 
            this.CmdEinlesenAusPreisgruppe5.ActiveForAutomaticMenuGeneration = false;
            this.CmdEinlesenAusPreisgruppe5.ExtraText = "";
            this.CmdEinlesenAusPreisgruppe5.ImageLarge = null;
            this.CmdEinlesenAusPreisgruppe5.ImageSmall = null;
            this.CmdEinlesenAusPreisgruppe5.ShortcutKeyDisplayString = "";
            this.CmdEinlesenAusPreisgruppe5.ShortcutKeys = System.Windows.Forms.Keys.None;
            this.CmdEinlesenAusPreisgruppe5.Tag = "5";
            this.CmdEinlesenAusPreisgruppe5.Text = "Preisgruppe5";
            this.CmdEinlesenAusPreisgruppe5.TextLine1 = "";
            this.CmdEinlesenAusPreisgruppe5.TextLine2 = "";
            // 
            // PanelFuss
            // 
            this.PanelFuss.Controls.Add(this.BorderSearchFooterBottom);
            this.PanelFuss.Controls.Add(this.ArtikelEinlesenAusPreisgruppe);
            this.PanelFuss.Controls.Add(this.GesamtNettoTatsaechlich);
            this.PanelFuss.Controls.Add(this.GesamtMitMWStLbl);
            this.PanelFuss.Controls.Add(this.GesamtOhneMWStLbl);
            this.PanelFuss.Controls.Add(this.GesamtNettoErrechnet);
            this.PanelFuss.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.PanelFuss.Location = new System.Drawing.Point(0, 569);
            this.PanelFuss.Name = "PanelFuss";
            this.PanelFuss.Size = new System.Drawing.Size(895, 74);
            this.PanelFuss.TabIndex = 0;
            // 
            // BorderSearchFooterBottom
            // 
            this.BorderSearchFooterBottom.AutoSize = false;
            this.BorderSearchFooterBottom.Dock = System.Windows.Forms.DockStyle.Top;
            this.BorderSearchFooterBottom.Location = new System.Drawing.Point(0, 0);
            this.BorderSearchFooterBottom.Name = "BorderSearchFooterBottom";
            this.BorderSearchFooterBottom.Size = new System.Drawing.Size(895, 1);
            this.BorderSearchFooterBottom.StateCommon.Color1 = System.Drawing.Color.Silver;
            this.BorderSearchFooterBottom.StateCommon.ColorStyle = PaletteColorStyle.Solid;
            this.BorderSearchFooterBottom.TabIndex = 0;
            this.BorderSearchFooterBottom.TabStop = false;
            this.BorderSearchFooterBottom.Text = "okBorderEdge1";
            // 
            // GesamtMitMWStLbl
            // 
            this.GesamtMitMWStLbl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.GesamtMitMWStLbl.BackColor = System.Drawing.Color.Transparent;
            this.GesamtMitMWStLbl.Location = new System.Drawing.Point(527, 42);
            this.GesamtMitMWStLbl.Name = "GesamtMitMWStLbl";
            this.GesamtMitMWStLbl.Size = new System.Drawing.Size(156, 19);
            this.GesamtMitMWStLbl.TabIndex = 0;
            this.GesamtMitMWStLbl.Text = "Netto Summe (in Lager):";
            this.GesamtMitMWStLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // GesamtOhneMWStLbl
            // 
            this.GesamtOhneMWStLbl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.GesamtOhneMWStLbl.BackColor = System.Drawing.Color.Transparent;
            this.GesamtOhneMWStLbl.Location = new System.Drawing.Point(524, 19);
            this.GesamtOhneMWStLbl.Name = "GesamtOhneMWStLbl";
            this.GesamtOhneMWStLbl.Size = new System.Drawing.Size(159, 19);
            this.GesamtOhneMWStLbl.TabIndex = 0;
            this.GesamtOhneMWStLbl.Text = "Netto Summe (errechnet):";
            this.GesamtOhneMWStLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lateBinder1
            // 
            loadEventAccess.Event = "Load";
            loadEventAccess.EventCategory = EventAccessCategory.TriggerAction;
            loadEventAccess.Name = "InventurlisteDiskret.Load";
            loadEventAccess.Owner = this;
            allowUserToAddRowsEventAccess.EventCategory = EventAccessCategory.ProvideValue;
            allowUserToAddRowsEventAccess.Name = "DGVArtikel.AllowUserToAddRows.ValueChanged";
            allowUserToAddRowsEventAccess.Owner = this.DGVArtikel;
            allowUserToAddRowsPropertyAccess.Name = "DGVArtikel.AllowUserToAddRows";
            allowUserToAddRowsPropertyAccess.Owner = this.DGVArtikel;
            allowUserToAddRowsPropertyAccess.Property = "AllowUserToAddRows";
            allowUserToAddRowsEventAccess.ParentPropertyAccess = allowUserToAddRowsPropertyAccess;
            beschreibungTextEventAccess.EventCategory = EventAccessCategory.ProvideValue;
            beschreibungTextEventAccess.Name = "Beschreibung.Text.ValueChanged";
            beschreibungTextEventAccess.Owner = this.Beschreibung;
            beschreibungTextPropertyAccess.Name = "Beschreibung.Text";
            beschreibungTextPropertyAccess.Owner = this.Beschreibung;
            beschreibungTextEventAccess.ParentPropertyAccess = beschreibungTextPropertyAccess;
            beschriftungTextEventAccess.EventCategory = EventAccessCategory.ProvideValue;
            beschriftungTextEventAccess.Name = "Beschriftung.Text.ValueChanged";
            beschriftungTextEventAccess.Owner = this.Beschriftung;
            beschriftungTextPropertyAccess.Name = "Beschriftung.Text";
            beschriftungTextPropertyAccess.Owner = this.Beschriftung;
            beschriftungTextEventAccess.ParentPropertyAccess = beschriftungTextPropertyAccess;
            gesamtNettoErrechnetEventAccess.EventCategory = EventAccessCategory.ProvideValue;
            gesamtNettoErrechnetEventAccess.Name = "GesamtNettoErrechnet.ValueText.ValueChanged";
            gesamtNettoErrechnetEventAccess.Owner = this.GesamtNettoErrechnet;
            gesamtNettoErrechnetPropertyAccess.Name = "GesamtNettoErrechnet.ValueText";
            gesamtNettoErrechnetPropertyAccess.Owner = this.GesamtNettoErrechnet;
            gesamtNettoErrechnetPropertyAccess.Property = "ValueText";
            gesamtNettoErrechnetEventAccess.ParentPropertyAccess = gesamtNettoErrechnetPropertyAccess;
            gesamtNettoTatsaechlichEventAccess.EventCategory = EventAccessCategory.ProvideValue;
            gesamtNettoTatsaechlichEventAccess.Name = "GesamtNettoTatsaechlich.ValueText.ValueChanged";
            gesamtNettoTatsaechlichEventAccess.Owner = this.GesamtNettoTatsaechlich;
            gesamtNettoTatsaechlichPropertyAccess.Name = "GesamtNettoTatsaechlich.ValueText";
            gesamtNettoTatsaechlichPropertyAccess.Owner = this.GesamtNettoTatsaechlich;
            gesamtNettoTatsaechlichPropertyAccess.Property = "ValueText";
            gesamtNettoTatsaechlichEventAccess.ParentPropertyAccess = gesamtNettoTatsaechlichPropertyAccess;
            dataSourceEventAccess.EventCategory = EventAccessCategory.ProvideValue;
            dataSourceEventAccess.Name = "DGVArtikel.DataSource.ValueChanged";
            dataSourceEventAccess.Owner = this.DGVArtikel;
            dataSourcePropertyAccess.Name = "DGVArtikel.DataSource";
            dataSourcePropertyAccess.Owner = this.DGVArtikel;
            dataSourcePropertyAccess.Property = "DataSource";
            dataSourceEventAccess.ParentPropertyAccess = dataSourcePropertyAccess;
            this.lateBinder1.BindingEvents.Add(loadEventAccess);
            this.lateBinder1.BindingEvents.Add(allowUserToAddRowsEventAccess);
            this.lateBinder1.BindingEvents.Add(beschreibungTextEventAccess);
            this.lateBinder1.BindingEvents.Add(beschriftungTextEventAccess);
            this.lateBinder1.BindingEvents.Add(gesamtNettoErrechnetEventAccess);
            this.lateBinder1.BindingEvents.Add(gesamtNettoTatsaechlichEventAccess);
            this.lateBinder1.BindingEvents.Add(dataSourceEventAccess);
            this.lateBinder1.BindingProperties.Add(beschreibungTextPropertyAccess);
            this.lateBinder1.BindingProperties.Add(beschriftungTextPropertyAccess);
            this.lateBinder1.BindingProperties.Add(allowUserToAddRowsPropertyAccess);
            this.lateBinder1.BindingProperties.Add(dataSourcePropertyAccess);
            this.lateBinder1.BindingProperties.Add(gesamtNettoErrechnetPropertyAccess);
            this.lateBinder1.BindingProperties.Add(gesamtNettoTatsaechlichPropertyAccess);
            this.lateBinder1.ConfigDialogLocation = new System.Drawing.Point(0, 0);
            this.lateBinder1.ConfigDialogSize = new System.Drawing.Size(697, 395);
            this.lateBinder1.EditOnSelect = false;
            // 
            // Lookup_MWSt
            // 
            this.Lookup_MWSt.Owner = this;
            this.Lookup_MWSt.SearchDataSetConfig_Full = this.Lookup_MWSt_Definition;
            this.Lookup_MWSt.Settings.SearchType = SearchSettings.Behavior.Lookup;
            this.Lookup_MWSt.Trigger.Add(this.searchTrigger_MWStLookup);
            // 
            // Lookup_MWSt_Definition
            // 
            this.Lookup_MWSt_Definition.DataSetKey = "MWSt";
            this.Lookup_MWSt_Definition.DisplayName = null;
            this.Lookup_MWSt_Definition.Sorting = new string[] {
        "TArtikelMWSt_FixedChoice.Wert, ASC"};
            // 
            // searchTrigger_MWStLookup
            // 
            this.searchTrigger_MWStLookup.ColumnOwner = this.DGVArtikel;
            this.searchTrigger_MWStLookup.SearchColumn = "Wert";
            this.searchTrigger_MWStLookup.TriggerColumnName = "MWSt";
            // 
            // CmdResetConfig
            // 
            this.CmdResetConfig.ActiveForAutomaticMenuGeneration = true;
            this.CmdResetConfig.ExtraText = "";
            this.CmdResetConfig.ImageLarge = null;
            this.CmdResetConfig.ImageSmall = null;
            this.CmdResetConfig.ShortcutKeyDisplayString = "";
            this.CmdResetConfig.ShortcutKeys = System.Windows.Forms.Keys.None;
            this.CmdResetConfig.Text = "Konfiguration zurücksetzen";
            this.CmdResetConfig.TextLine1 = "";
            this.CmdResetConfig.TextLine2 = "";
            // 
            // BtnInventurlisteSperren
            // 
            this.BtnInventurlisteSperren.Location = new System.Drawing.Point(13, 431);
            this.BtnInventurlisteSperren.Name = "BtnInventurlisteSperren";
            this.BtnInventurlisteSperren.Size = new System.Drawing.Size(85, 31);
            this.BtnInventurlisteSperren.StateCommon.Content.Image.ImageH = PaletteRelativeAlign.Near;
            this.BtnInventurlisteSperren.TabIndex = 18;
            this.BtnInventurlisteSperren.TabStop = false;
            this.BtnInventurlisteSperren.Values.Image = IxvoTia.Wo5.Buchhaltung.Properties.Resources.Lock_16;
            this.BtnInventurlisteSperren.Values.Text = "Sperren";
            // 
            // InventurlisteDiskret
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(1008, 730);
            this.ContentAreaFixedSize = false;
            this.CreateTabPagesMenu = false;
            this.MaskViewMode = Wo5MaskOnlyInputWindow.ViewMode.Normal;
            this.Name = "InventurlisteDiskret";
            this.Text = "office freund  -  Mandant: ";
            ((System.ComponentModel.ISupportInitialize)(this.OkNavigatorContent)).EndInit();
            this.OkNavigatorContent.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OkPanelContent)).EndInit();
            this.OkPanelContent.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain.Panel)).EndInit();
            this.OkHeaderGroupMain.Panel.ResumeLayout(false);
            this.OkHeaderGroupMain.Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain)).EndInit();
            this.OkHeaderGroupMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OkPanelButtonBar)).EndInit();
            this.OkPanelButtonBar.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DGVArtikel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelKopf)).EndInit();
            this.PanelKopf.ResumeLayout(false);
            this.PanelKopf.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PanelFuss)).EndInit();
            this.PanelFuss.ResumeLayout(false);
            this.PanelFuss.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Lookup_MWSt)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        #region *** Serializable FormState ***
        #region InventurlisteDiskretSearchStates
        /// <summary>
        /// Memento for the MWSt lookup's search settings, which are kept as an opaque byte array.
        /// It is serialized as a flag vector followed by the bytes, and the bytes are written only
        /// when present and non-empty.
        /// </summary>
        private sealed class InventurlisteDiskretSearchStates : Memento.Memento, IOwnedDataSerializableAndRecreatable, IOwnedDataSerializable, ISerializationDataNesting
        {
            /// <summary>
            /// Bit mask for the BitVector32 flags; 1 selects bit 0.
            /// </summary>
            private const int HasMWSt_Lookup = 1;

            internal byte[] MWSt_Lookup = null;

            public InventurlisteDiskretSearchStates() { }

            public override Type MementoOwnerType
            {
                get { return typeof(InventurlisteDiskret); }
            }
            private BitVector32 GetSerializationContext()
            {
                BitVector32 ret = new BitVector32();
                // Both null and an empty array clear the flag, so an empty array is written as
                // nothing and comes back as null.
                ret[HasMWSt_Lookup] = (this.MWSt_Lookup != null && this.MWSt_Lookup.Length > 0);
                return ret;
            }
            /// <summary>
            /// Contract-based Serialization writing method. By design serializes in any case, so that
            /// a MemoryStream encapsulates the order of serializing both - for binary and Xml...
            /// </summary>
            /// <param name="writer"></param>
            /// <param name="context"></param>
            public void SerializeOwnedData(SerializationWriter writer, object context)
            {
                // The flags are written first so the reader knows which parts follow.
                // DeserializeOwnedData must read in exactly this order.
                BitVector32 ctx = GetSerializationContext();
                writer.WriteOptimized(ctx);
                if (ctx[HasMWSt_Lookup])
                    writer.Write(this.MWSt_Lookup);
            }

            /// <summary>
            /// Contract-based Serialization reading method. By design de-serializes in any case, so that
            /// a MemoryStream encapsulates the order of de-serializing both - from binary and Xml...
            /// </summary>
            /// <param name="reader"></param>
            /// <param name="context"></param>
            public void DeserializeOwnedData(SerializationReader reader, object context)
            {
                BitVector32 ctx = reader.ReadOptimizedBitVector32();
                if (ctx[HasMWSt_Lookup])
                    this.MWSt_Lookup = reader.ReadByteArray();
            }

            public static InventurlisteDiskretSearchStates SeperateUserFromStaticState(InventurlisteDiskretSearchStates FullState)
            {
                // Always returns null, so no search settings remain in the user part that
                // SaveState writes.
                return null;
            }

            public static Memento.Memento MergeStaticWithUserState(InventurlisteDiskretSearchStates Static, InventurlisteDiskretSearchStates User)
            {
                // A missing side yields the other side. When both exist, the user's settings win
                // if they hold bytes; otherwise the static settings are used.
                if (Static == null)
                    return User;
                if (User == null)
                    return Static;
                if (User.MWSt_Lookup != null && User.MWSt_Lookup.Length > 0)
                    return User;
                return Static;
            }

            public override IEnumerable<Accessor> GetInternalData()
            {
                // One accessor pair exposes MWSt_Lookup for reading and writing to the memento
                // base.
                yield return new Accessor(delegate() { return MWSt_Lookup; }, delegate(byte[] data) { MWSt_Lookup = data; });
            }

            public override IEnumerable<NestedDataGetter> GetNestedData()
            {
                yield break;
            }
        }
        #endregion

        #region InventurlisteDiskretState
        /// <summary>
        /// Top-level saved state: the grid layout memento and the nested search-settings memento,
        /// each optional and each flagged in the serialized form.
        /// </summary>
        private sealed class InventurlisteDiskretState : NoInternalDataMemento, IOwnedDataSerializableAndRecreatable, IOwnedDataSerializable, ISerializationDataNesting
        {
            /// <summary>
            /// Flag masks 1 and 2 select bits 0 and 1 of the BitVector32.
            /// </summary>
            private const int HasArtikelGridState = 1;
            private const int HasInventurlisteDiskretSearchStates = 2;

            internal Memento.Memento ArtikelGridState = null;
            internal Memento.Memento InventurlisteDiskretSearchStates = null;

            public InventurlisteDiskretState() { }

            public override Type MementoOwnerType
            {
                get { return typeof(InventurlisteDiskret); }
            }

            private BitVector32 GetSerializationContext()
            {
                BitVector32 ret = new BitVector32();

                ret[HasArtikelGridState] = (this.ArtikelGridState != null);
                ret[HasInventurlisteDiskretSearchStates] = (this.InventurlisteDiskretSearchStates != null);

                return ret;
            }

            /// <summary>
            /// Contract-based Serialization writing method. By design serializes in any case, so that
            /// a MemoryStream encapsulates the order of serializing both - for binary and Xml...
            /// </summary>
            /// <param name="writer"></param>
            /// <param name="context"></param>
            public void SerializeOwnedData(SerializationWriter writer, object context)
            {
                // The flags are written first, then each present memento in fixed order: the grid
                // layout, then the search settings.
                BitVector32 ctx = GetSerializationContext();
                writer.WriteOptimized(ctx);
                if (ctx[HasArtikelGridState])
                    writer.WriteObject(this.ArtikelGridState);
                if (ctx[HasInventurlisteDiskretSearchStates])
                    writer.WriteObject(this.InventurlisteDiskretSearchStates);
            }

            /// <summary>
            /// Contract-based Serialization reading method. By design de-serializes in any case, so that
            /// a MemoryStream encapsulates the order of de-serializing both - from binary and Xml...
            /// </summary>
            /// <param name="reader"></param>
            /// <param name="context"></param>
            public void DeserializeOwnedData(SerializationReader reader, object context)
            {
                // Reads in the same order as SerializeOwnedData. The "as" cast turns a stored
                // object of another type into null.
                BitVector32 ctx = reader.ReadOptimizedBitVector32();
                if (ctx[HasArtikelGridState])
                    ArtikelGridState = reader.ReadObject() as Memento.Memento;
                if (ctx[HasInventurlisteDiskretSearchStates])
                    this.InventurlisteDiskretSearchStates = reader.ReadObject() as Memento.Memento;
            }

            public override IEnumerable<NestedDataGetter> GetNestedData()
            {
                // A getter is yielded only for parts that are present, so nesting skips parts that
                // are null.
                if (this.ArtikelGridState != null)
                    yield return delegate() { return ArtikelGridState; };
                if (this.InventurlisteDiskretSearchStates != null)
                    yield return delegate() { return this.InventurlisteDiskretSearchStates; };
            }
        }
        #endregion
        #endregion
    }
}
