/*
 * Adds article search, lookup and context-menu services to an article grid (OKGrid) and holds the
 * state those services share. The Owner plugin, the grid, the optional row-sorting helper and the
 * trigger commands are set as properties first. ExtraInit then copies them into the search
 * components, wires the grid's events and registers two context-menu parts once. The menu parts
 * are emptied and rebuilt each time the grid's context menu opens, and their items lead to the row
 * copy, paste, insert and position-numbering routines. Deleting with the Delete key either removes
 * the selected rows through the row-sorting helper or clears the current cell.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Runtime.Versioning;
using System.Windows.Forms;
using IxvoTia.OfficeKit;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.DataBase;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Memento;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using static IxvoTia.OfficeKit.Plugin.SettingsManager;
using IxvoTia.OfficeKit.Shared;
using static IxvoTia.OfficeKit.Shared.DataBaseSearch;
using IxvoTia.Wo5.GUITools.Controls;

namespace IxvoTia.Wo5.GUITools.ArtikelGridHelpers
{
  public partial class ArtikelGridHelper : Component, ISupportInitialize, IMementoOwner, INeedOwnedSearchDefinitionExtender
  {
    #region zugferd

    private const string ZUGFeRD_LU_MWStCategory = "ZUGFeRD_Category";
    private const string ZUGFeRD_LU = "ZUGFeRD";
    private const string ZUGFeRD_MWStCategory = "ZF_Steuerkategorie";
    private const string ZUGFeRD_Einheit = "ZF_Einheit";

    private const string EANCode = "EANCode";
    private const string EAN_Artikel = "EAN";

    #endregion zugferd

    /// <summary>
    /// Set on the first ExtraInit call, so later calls return at once instead of subscribing every
    /// grid handler a second time, which would make each handler run twice per event.
    /// </summary>
    private bool extraInitDone = false;

    #region properties

    private ArtikelGridHelper.SearchGridConfigs Config = new ArtikelGridHelper.SearchGridConfigs();

    /// <summary>
    /// Its default matches the DefaultValue attribute, so the designer writes the property to code
    /// only when it differs from Standard.
    /// </summary>
    private ArtikelGridHelper.CallModes _CallMode = ArtikelGridHelper.CallModes.Standard;
    [Description("Tell the ArtikelGridHelper in which CallMode it should work!")]
    [DefaultValue(ArtikelGridHelper.CallModes.Standard)]
    public ArtikelGridHelper.CallModes CallMode
    {
      get
      {
        return this._CallMode;
      }
      set
      {
        this._CallMode = value;
      }
    }

    /// <summary>
    /// ExtraInit registers this part in the grid's context menu, and ArtikelExtrasMenuShowing
    /// empties and refills it each time the menu opens.
    /// </summary>
    private KryptonContextMenuItems ArtikelExtrasMenu = new KryptonContextMenuItems();

    /// <summary>
    /// The flag is read when the menu opens rather than in ExtraInit, so a change takes effect the
    /// next time the menu is shown.
    /// </summary>
    private bool _ArtikelPositionsnummernMenuEnabled = true;
    [Description("Enable Or Disable ArtikelPositionsnummernMenu")]
    [DefaultValue(true)]
    public bool ArtikelPositionsnummernMenuEnabled
    {
      get
      {
        return this._ArtikelPositionsnummernMenuEnabled;
      }
      set
      {
        this._ArtikelPositionsnummernMenuEnabled = value;
      }
    }

    private bool _ArtikelExtrasMenuEnabled = true;
    [Description("Enbale Or Disable ArtikelExtrasMenu")]
    [DefaultValue(true)]
    public bool ArtikelExtrasMenuEnabled
    {
      get
      {
        return this._ArtikelExtrasMenuEnabled;
      }
      set
      {
        this._ArtikelExtrasMenuEnabled = value;
      }
    }

    /// <summary>
    /// ExtraInit copies the three command fields into the Command search triggers once, when it
    /// runs, so assign them before ExtraInit.
    /// </summary>
    private OKCommand CmdFullTrigger;

    private OKCommand CmdFullTrigger_Single;

    private OKCommand CmdFullTrigger_Combi;

    [Description("Command for FullSearch that is not filtered to any type of Artikel")]
    [DefaultValue(null)]
    public OKCommand TriggerCommand_FullArtikelSearch
    {
      get
      {
        return this.CmdFullTrigger;
      }
      set
      {
        this.CmdFullTrigger = value;
      }
    }
    [Description("Command for FullSearch that is filtered to EinzelArtikel and Freitext")]
    [DefaultValue(null)]
    public OKCommand TriggerCommand_FullArtikelSearch_Single
    {
      get
      {
        return this.CmdFullTrigger_Single;
      }
      set
      {
        this.CmdFullTrigger_Single = value;
      }
    }

    [Description("Command for FullSearch that is filtered to Artikel Set and Kombination")]
    [DefaultValue(null)]
    public OKCommand TriggerCommand_FullArtikelSearch_Combi
    {
      get
      {
        return this.CmdFullTrigger_Combi;
      }
      set
      {
        this.CmdFullTrigger_Combi = value;
      }
    }

    /// <summary>
    /// Holds only a plugin that also implements IPluginHelperHandling, because the Owner setter
    /// sets it back to null in any other case.
    /// </summary>
    private IPlugin _OwnerPlugin;
    private IPluginHelperHandling _OwnerInfo;
    /// <summary>
    /// Null when the owner plugin is not a Form; ExtraInit passes this form to the searches and
    /// lookups as their owner.
    /// </summary>
    private Form OwnerForm
    {
      get
      {
        return _OwnerPlugin as Form;
      }
    }
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [DefaultValue(null)]
    [RefreshProperties(RefreshProperties.All)]
    public IPlugin Owner
    {
      get
      {
        return this._OwnerPlugin;
      }
      // A different value first clears the cached _OwnerInfo so that OwnerInfo casts again. If the
      // new value is null, or the cast to IPluginHelperHandling fails, the field ends up null; for
      // example, assigning a plugin without that interface leaves Owner returning null.
      set
      {
        if (value != _OwnerPlugin)
        {
          _OwnerPlugin = value;
          _OwnerInfo = null;
        }

        if (_OwnerPlugin != null && OwnerInfo != null)
        {
          if (DesignMode)
            _OwnerPlugin.GetType();
        }
        else
          _OwnerPlugin = null;
      }
    }
    /// <summary>
    /// ExtraInit hands the search definitions a lambda that reads this property when it is called,
    /// so later reassignments take effect, but it must be non-null by the time a definition invokes
    /// it.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public GetInitInfoDelegate GetInitInfo { get; set; }

    /// <summary>
    /// Casts lazily and caches the result; a null result is not kept, so each read casts again
    /// until the cast succeeds.
    /// </summary>
    public IPluginHelperHandling OwnerInfo
    {
      get
      {
        if (_OwnerInfo == null)
        {
          _OwnerInfo = _OwnerPlugin as IPluginHelperHandling;
        }

        return _OwnerInfo;
      }
    }

    /// <summary>
    /// ExtraInit dereferences this grid directly, so it must be assigned before ExtraInit runs.
    /// </summary>
    private OKGrid DGVArtikel;
    [Description("OKGrid that this component will provide services to")]
    [DefaultValue(null)]
    public OKGrid ArtikelGrid
    {
      get
      {
        return this.DGVArtikel;
      }
      set
      {
        this.DGVArtikel = value;
      }
    }

    private ArtikelCalculationManager Calculation;
    [Description("CalculationManager that will be Triggered and Initialized by this Component")]
    [DefaultValue(null)]
    public ArtikelCalculationManager CalculationMgr
    {
      get
      {
        return this.Calculation;
      }
      set
      {
        this.Calculation = value;
      }
    }

    private OKGridRowSorting okGridRowSortingArtikel;

    [Description("Component that provides the Row Sorting Services for ArtikelGrid")]
    [DefaultValue(null)]
    public OKGridRowSorting RowSortingHelper
    {
      get
      {
        return okGridRowSortingArtikel;
      }
      // At design time, assigning a helper whose Owner grid differs from ArtikelGrid makes that
      // grid the ArtikelGrid, so the two stay paired. The Delete-key handler sends its row
      // deletions through this helper.
      set
      {
        okGridRowSortingArtikel = value;

        if (DesignMode && value != null && ArtikelGrid != value.Owner)
        {
          ArtikelGrid = value.Owner;
        }
      }
    }

    private OKPersistedGlobalSettings _PersistedGlobalSettings;

    private SettingsDictionaryContainer _Settings;
    private KryptonContextMenuItems ArtikelPositionsnummernMenu = new KryptonContextMenuItems();
    public PluginColorStyle PCS { get; set; }
    #endregion properties

    private Control Bezeichnung;

    #region StyleApplyer

    private DataGridViewCellStyle _SeitenwechselCellStyle;

    private DataGridViewCellStyle _SchlussrechnungCellStyle;

    private DataGridViewCellStyle _ZWKCellStyle;

    private DataGridViewCellStyle _ZWGCellStyle;

    private DataGridViewCellStyle _DLCellStyle;

    #endregion StyleApplyer

    #region NettoBruttoArtikelNumberChange

    bool NettoBruttoTranslateNeeded = false;

    #endregion NettoBruttoArtikelNumberChange

    /// <summary>
    /// The static constructor runs once, before the first instance is created or any static member
    /// is accessed.
    /// </summary>
    static ArtikelGridHelper()
    {
      RegisterWithAssemblyInfo.Register();
    }

    /// <summary>
    /// Of the two constructors, only this one calls InitDetailCalculation(false); the container
    /// constructor adds the component to the designer container, which then disposes it with the
    /// container.
    /// </summary>
    public ArtikelGridHelper()
    {
      this.InitializeComponent();
      this.InitDetailCalculation(false);
    }

    public ArtikelGridHelper(IContainer container)
    {
      container.Add(this);
      this.InitializeComponent();
    }

    /// <summary>
    /// BeginInit and EndInit wrap all configuration, so each search and lookup finishes
    /// initializing only after its owners, triggers and handlers are all in place. The early return
    /// keeps the event subscriptions below from being added twice.
    /// </summary>
    private void ExtraInit()
    {
      if (this.extraInitDone) return;
      this.extraInitDone = true;

      this.DataBaseSearch_ArtikelPreis.BeginInit();
      this.DataBaseSearchArtikel.BeginInit();
      this.Lokup_Einheit.BeginInit();
      this.Lookup_MWSt.BeginInit();

      this.DGVArtikel.CellEnter += this.DGVArtikel_CellEnter;

      this.DataBaseSearchArtikel.Owner = this.OwnerForm;
      this.DataBaseSearchArtikel.NewPluginID = "KIT.ArtikelDiskret.NeuVonTemplate+Einzelartikel";
      this.DataBaseSearchArtikel.NewAsCopyPluginID = "KIT.ArtikelDiskret.NeuAlsKopie+Einzelartikel";
      this.DataBaseSearchArtikel.Settings.DropDown_NewButtonText = "Neuer Artikel...";

      // The five search definitions get the plugin itself as owner, while the DataBaseSearch
      // components get OwnerForm, which is null when the plugin is not a Form.
      this.SearchDataSetDefinitionArtikelFull.Owner = this.SearchDataSetDefinition_ArtikelCombiFast.Owner = this.SearchDataSetDefinition_ArtikelFast.Owner = this.SearchDataSetDefinition_ArtikelFastDrop.Owner = this.SearchDataSetDefinitionArtikelPreisFull.Owner = this.Owner;
      this.SearchDataSetDefinitionArtikelFull.GetInitInfo = this.SearchDataSetDefinition_ArtikelCombiFast.GetInitInfo = this.SearchDataSetDefinition_ArtikelFast.GetInitInfo = this.SearchDataSetDefinition_ArtikelFastDrop.GetInitInfo = this.SearchDataSetDefinitionArtikelPreisFull.GetInitInfo = () => GetInitInfo();
      this.DataBaseSearch_ArtikelPreis.Owner = this.OwnerForm;

      // Binding the column triggers to this grid lets them react to edits in their columns; the
      // values are copied once, so swapping ArtikelGrid later does not rebind them.
      this.searchTrigger_ArtikelBezeichnung.ColumnOwner = this.searchTrigger_ArtikelNummer.ColumnOwner = this.searchTrigger_ArtikelPreis.ColumnOwner = this.searchTrigger_ArtikelPreisNetto.ColumnOwner = this.searchTrigger_ArtikelPreisBrutto.ColumnOwner = this.DGVArtikel;

      this.Lokup_Einheit.Owner = this.OwnerForm;
      this.searchTrigger_EinheitLookup.ColumnOwner = this.DGVArtikel;
      // The Einheit and MWSt lookups each get a BeforeSearchCall and a SearchResultDataAvailable
      // handler, which run before a lookup search starts and when its result data is available.
      this.searchTrigger_EinheitLookup.BeforeSearchCall += searchTrigger_EinheitLookup_BeforeSearchCall;
      this.searchTrigger_EinheitLookup.SearchResultDataAvailable += searchTrigger_EinheitLookup_SearchResultDataAvailable;
      this.Lokup_Einheit.NewPluginID = "KIT.Settings.Artikel_Einheit";
      this.Lokup_Einheit.Settings.DropDown_NewButtonText = "Neue Einheit...";

      this.Lookup_MWSt.Owner = this.OwnerForm;
      this.searchTrigger_MWStLookup.ColumnOwner = this.DGVArtikel;
      this.searchTrigger_MWStLookup.BeforeSearchCall += searchTrigger_MWStLookup_BeforeSearchCall;
      this.searchTrigger_MWStLookup.SearchResultDataAvailable += searchTrigger_MWStLookup_SearchResultDataAvailable;
      this.Lookup_MWSt.NewPluginID = "KIT.Settings.Artikel_MWSt";
      this.Lookup_MWSt.Settings.DropDown_NewButtonText = "Neue MWSt...";

      this.searchTrigger_ArtikelFull.TriggerCommand = this.CmdFullTrigger;
      this.searchTrigger_ArtikelFull_Single.TriggerCommand = this.CmdFullTrigger_Single;
      this.searchTrigger_ArtikelFull_Combi.TriggerCommand = this.CmdFullTrigger_Combi;

      this.DGVArtikel.CurrentCellChanged += DGVArtikel_CurrentCellChanged;
      this.DGVArtikel.CellValidated += DGVArtikel_CellValidated;
      this.DGVArtikel.CellValidating += DGVArtikel_CellValidating;
      this.DGVArtikel.DataSourceChanged += DGVArtikel_DataSourceChanged;
      this.DGVArtikel.RowPrePaint += DGVArtikel_RowPrePaint;
      this.DGVArtikel.CalculateNavigationWrapsRow += DGVArtikel_CalculateNavigationWrapsRow;
      this.DGVArtikel.UserDeletingRow += DGVArtikel_UserDeletingRow;
      this.DGVArtikel.CellDeleteKeyExecuted += DGVArtikel_CellDeleteKeyExecuted;
      this.DGVArtikel.RowHeaderMouseClick += DGVArtikel_RowHeaderMouseClick;

      // The user cannot delete rows directly; row removal goes through
      // DGVArtikel_CellDeleteKeyExecuted and the row-sorting helper instead.
      this.DGVArtikel.SelectionMode = DataGridViewSelectionMode.RowHeaderSelect;
      this.DGVArtikel.AllowUserToDeleteRows = false;

      // Both menu parts attach to the first available menu name and its first access, so the
      // grid's context menu must offer at least one entry when ExtraInit runs.
      this.DGVArtikel.KitContextMenu.RegisterMenuPart(this.DGVArtikel.KitContextMenu.AvailableMenuNames[0], this.ArtikelExtrasMenu);
      this.DGVArtikel.KitContextMenu.AvailableMenuAccesses[0].ContextMenuShowing += ArtikelExtrasMenuShowing;
      // Both menu flags start as true and keep any value assigned through the properties
      // before ExtraInit.

      this.DGVArtikel.KitContextMenu.RegisterMenuPart(this.DGVArtikel.KitContextMenu.AvailableMenuNames[0], ArtikelPositionsnummernMenu);
      this.DGVArtikel.KitContextMenu.AvailableMenuAccesses[0].ContextMenuShowing += ArtikelPositionsnummernMenuShowing;

      this.DataBaseSearch_ArtikelPreis.EndInit();
      this.DataBaseSearchArtikel.EndInit();
      this.Lokup_Einheit.EndInit();
      this.Lookup_MWSt.EndInit();
    }

    /// <summary>
    /// The heading is always added once the flag allows the menu, while the clear and set items
    /// appear only when at least one grid row is displayed.
    /// </summary>
    void ArtikelPositionsnummernMenuShowing(object sender, EventArgs e)
    {
      if (!_ArtikelPositionsnummernMenuEnabled)
      {
        return;
      }

      ContextMenuCreationHelper helper = new ContextMenuCreationHelper();

      ArtikelPositionsnummernMenu.Items.Clear();

      ArtikelPositionsnummernMenu.Items.Add(helper.CreateMenuHeading("Position (Nummern)"));

      if (DGVArtikel.Rows.GetRowCount(DataGridViewElementStates.Displayed) > 0)
      {
        ArtikelPositionsnummernMenu.Items.Add(helper.CreateItem("leeren", null, ArtikelExtraMenu_PositionsnummernLeeren));
        ArtikelPositionsnummernMenu.Items.Add(helper.CreateItem("setzen, bzw. aktualisieren", null, ArtikelExtraMenu_PositionsnummernSetzenArtikelFreierArtikel));
      }
    }

    /// <summary>
    /// separatorNeeded is true while no separator should come before the next item. Example for an
    /// editable grid with a current row and a selection: heading, Leerzeile einfügen, separator,
    /// aktuelle Zeile kopieren, markierte Zeilen kopieren. For a read-only grid in the same state,
    /// no separator is added. The paste group appears only for a writable grid when the clipboard
    /// holds rows, and it always starts with its own separator.
    /// </summary>
    void ArtikelExtrasMenuShowing(object sender, EventArgs e)
    {
      if (!_ArtikelExtrasMenuEnabled)
      {
        return;
      }
      ContextMenuCreationHelper helper = new ContextMenuCreationHelper();

      ArtikelExtrasMenu.Items.Clear();

      ArtikelExtrasMenu.Items.Add(helper.CreateMenuHeading("Artikel"));

      bool separatorNeeded = true;
      if (!DGVArtikel.ReadOnly)
      {
        ArtikelExtrasMenu.Items.Add(helper.CreateItem("Leerzeile einfügen", null, ArtikelExtrasMenu_InsertEmptyRow));
        separatorNeeded = false;
      }

      if (DGVArtikel.CurrentRow != null)
      {
        if (!separatorNeeded)
        {
          ArtikelExtrasMenu.Items.Add(helper.CreateSeparator());
        }

        separatorNeeded = true;
        ArtikelExtrasMenu.Items.Add(helper.CreateItem("aktuelle Zeile kopieren", null, ArtikelExtrasMenu_CopyRow));
      }
      if (this.DGVArtikel.Rows.GetRowCount(DataGridViewElementStates.Selected) > 0)
      {
        if (!separatorNeeded)
        {
          ArtikelExtrasMenu.Items.Add(helper.CreateSeparator());
        }

        ArtikelExtrasMenu.Items.Add(helper.CreateItem("markierte Zeilen kopieren", null, ArtikelExtrasMenu_CopyRows));
      }

      if (ClipboardHasRows && !DGVArtikel.ReadOnly)
      {
        ArtikelExtrasMenu.Items.Add(helper.CreateSeparator());
        ArtikelExtrasMenu.Items.Add(helper.CreateItem("über aktueller Zeile einfügen", null, ArtikelExtrasMenu_Insert));
        ArtikelExtrasMenu.Items.Add(helper.CreateItem("am Ende anhängen", null, ArtikelExtrasMenu_Append));
      }
    }

    void ArtikelExtrasMenu_InsertEmptyRow(object sender, EventArgs e)
    {
      InsertEmptyRow();
    }

    /// <summary>
    /// Commits a pending new row or edit first, so the copied DataRow carries the values shown in
    /// the grid. The cast assumes the grid's binding source holds DataRowView items.
    /// </summary>
    void ArtikelExtrasMenu_CopyRow(object sender, EventArgs e)
    {
      DataRowView rowView = (DataRowView)DGVArtikel.DataSource.Current;

      if (rowView.IsNew)
      {
        rowView.EndEdit();
      }

      if (rowView.IsEdit)
      {
        rowView.EndEdit();
      }

      DataRow row = rowView.Row;

      CopyRowsToClipBoard(new List<DataRow>(new DataRow[] { row }));
    }

    void ArtikelExtraMenu_PositionsnummernLeeren(object sender, EventArgs e)
    {
      AutoGeneratePosNumbers(string.Empty, string.Empty, 0);
    }

    /// <summary>
    /// Runs the same clearing call as the leeren item before numbering with a filter limited to
    /// single and text articles, so the filtered numbering starts from a cleared state.
    /// </summary>
    void ArtikelExtraMenu_PositionsnummernSetzenArtikelFreierArtikel(object sender, EventArgs e)
    {
      AutoGeneratePosNumbers(string.Empty, string.Empty, 0);

      AutoGeneratePosNumbers(AutoGenerateNumbersFilter.InclOnlySingleArt | AutoGenerateNumbersFilter.InclOnlyTextArt, 1);
    }

    void ArtikelExtrasMenu_CopyRows(object sender, EventArgs e)
    {
      CopyRowsToClipBoard();
    }

    void ArtikelExtrasMenu_Insert(object sender, EventArgs e)
    {
      PasteRowsFromClipBoard();
    }

    /// <summary>
    /// Passing NewRowIndex places the pasted rows at the end, before the grid's new-row
    /// placeholder; the Insert item uses the overload without an index, which its label describes
    /// as inserting above the current row.
    /// </summary>
    void ArtikelExtrasMenu_Append(object sender, EventArgs e)
    {
      PasteRowsFromClipBoard(this.DGVArtikel.NewRowIndex);
    }

    /// <summary>
    /// Ignores clicks other than the left button and clicks on the header row (index -1). In
    /// EditOnEnter mode the grid enters edit mode whenever a cell becomes current, so when the
    /// clicked row is already selected it switches to EditOnKeystrokeOrF2 and ends the edit,
    /// keeping the row selection from being taken over by the editor. The mode is not switched back
    /// here.
    /// </summary>
    void DGVArtikel_RowHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
    {
      if (e.Button != MouseButtons.Left)
      {
        return;
      }

      if (e.RowIndex < 0)
      {
        return;
      }

      this.DGVArtikel.SelectionMode = DataGridViewSelectionMode.RowHeaderSelect;

      if (this.DGVArtikel.CurrentCell.IsInEditMode && this.DGVArtikel.EditMode == DataGridViewEditMode.EditOnEnter)
      {
        if (this.DGVArtikel.Rows[e.RowIndex].Selected)
        {
          this.DGVArtikel.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
          this.DGVArtikel.EndEdit();
        }
      }
    }

    /// <summary>
    /// Both bounds are inclusive and the old selection is cleared first: (2, 4) selects rows 2, 3
    /// and 4, while a first index above the last leaves nothing selected.
    /// </summary>
    private void DGVArtikel_SelectRowsRange(int indexFirst, int indexLast)
    {
      this.DGVArtikel.ClearSelection();
      for (int i = indexFirst; i <= indexLast; i++)
      {
        this.DGVArtikel.Rows[i].Selected = true;
      }
    }

    /// <summary>
    /// With any rows selected, the handler collects their view indices in ascending order through
    /// GetFirstRow and GetNextRow and hands them to RowSortingHelper.DeleteRows in one call. With
    /// no selection, it clears only the current cell, and only when a cell is current and neither
    /// the column nor the cell is read-only.
    /// </summary>
    void DGVArtikel_CellDeleteKeyExecuted(object sender, KeyEventArgs e)
    {
      if (this.DGVArtikel.Rows.GetRowCount(DataGridViewElementStates.Selected) > 0)
      {
        List<int> layRowIndices = new List<int>();

        int iViewRowIndex = this.DGVArtikel.Rows.GetFirstRow(DataGridViewElementStates.Selected);

        while (iViewRowIndex > -1)
        {
          layRowIndices.Add(iViewRowIndex);
          iViewRowIndex = this.DGVArtikel.Rows.GetNextRow(iViewRowIndex, DataGridViewElementStates.Selected);
        }

        this.RowSortingHelper.DeleteRows(layRowIndices.ToArray());
      }
      else
      {
        if (this.DGVArtikel.CurrentCellAddress.X == -1 || this.DGVArtikel.CurrentCellAddress.Y == -1)
        {
          return;
        }

        DataGridViewColumn column = this.DGVArtikel.Columns[this.DGVArtikel.CurrentCellAddress.X];
        DataGridViewCell cell = this.DGVArtikel.CurrentCell;

        if (column.ReadOnly || cell.ReadOnly)
        {
          return;
        }

        // Drop-down columns driven by a search-only trigger are left unchanged, so their values
        // change only through a search result and not by clearing.
        if (column is IColumnSearchDropDownHandling && ((IColumnSearchDropDownHandling)column).IsDropDownSearch && ((IColumnSearchDropDownHandling)column).SearchTrigger is OKDataBaseSearch.SearchTrigger_DGVColumnSearchOnly)
        {
          return;
        }

        DataColumnParser.DataColumnParseResult parseResult = new DataColumnParser.DataColumnParseResult(column.DataPropertyName);

        if (parseResult.ExtDataColumnName != null)
        {
          cell.Value = DBNull.Value;
        }
        else
        {
          cell.Value = DBNull.Value;
        }

      }
    }

    #region MonitorForSearchChangeRequest

    private bool DGVArtikel_TypeChangeCausedContextChange = true;

    /// <summary>
    /// Starts at -1, the grid's index for no current row, so the first real row always counts as a
    /// change.
    /// </summary>
    private int LastCurrRowIndex = -1;

    private Control BezeichnungEditingControl;

    private object LastCurrentRowType;

    #endregion MonitorForSearchChangeRequest

    #region SonderArtikelString

    string _ExtraTypeFilter = string.Empty;

    #endregion SonderArtikelString

    #region ArtikelPreis

    private IxvoTia.OfficeKit.Shared.DataBaseSearch.ExtraViewSettings ArtikelPreisViewSettings = new IxvoTia.OfficeKit.Shared.DataBaseSearch.ExtraViewSettings();
    private IxvoTia.OfficeKit.Shared.DataBaseSearch.ExtraViewSettings ArtikelGroupDetailViewSettings = new IxvoTia.OfficeKit.Shared.DataBaseSearch.ExtraViewSettings();
    #endregion ArtikelPreis

    #region CopyRows

    // const s for Clipboard
    private const string ClipBoardRowFormat = "ArtikelGridHelper-Rows";

    #endregion CopyRows

    DataRow[] _DGVArtikel_DefaultRows = null;
    Dictionary<string, DataColumn> _ArtikelColumnMapping;

    private TVorgangDetailTyp_FixedChoice.ID _StandardVorgangDetailTyp = TVorgangDetailTyp_FixedChoice.ID.Artikel;

    #region SetPreisTyp

    bool IsNetto = true;
    bool NeedsUserAnswerInsertSetPrices = true;

    #endregion SetPreisTyp

    #region InsertSetArticles

    private bool InsertArtikelSetPrices;

    #endregion InsertSetArticles

    #region ArtikelSpecial

    /// <summary>
    /// Both condition objects are static and therefore shared by every ArtikelGridHelper instance
    /// in the process.
    /// </summary>
    private static IxvoTia.OfficeKit.Data.Conditions.SqlConditionObject<bool> _sqlArtikelCombi;

    private static IxvoTia.OfficeKit.Data.Conditions.SqlConditionObject<bool> _sqlArtikelDrop;

    public IxvoTia.OfficeKit.Data.Conditions.SqlConditionObject<bool> ArtikelPreFilter;

    public bool IsZuschlagAbzugGrid;

    public bool IsSchlussrechnungGrid;

    #endregion ArtikelSpecial

    #region Component Designer generated code

    private System.ComponentModel.IContainer components = null;

    private OKDataBaseSearch Lookup_MWSt;
    private OKDataBaseSearchDefinition_Lookup Lookup_MWSt_Definition;
    /// <summary>
    /// The MWSt, Einheit and ArtikelNummer triggers are search-only column triggers, which the
    /// Delete-key handler treats as not clearable when their column is a drop-down search; the
    /// Optional column triggers do not block clearing.
    /// </summary>
    private OKDataBaseSearch.SearchTrigger_DGVColumnSearchOnly searchTrigger_MWStLookup;
    private OKDataBaseSearch Lokup_Einheit;
    private OKDataBaseSearchDefinition_Lookup Lookup_Einheit_Definition;
    private OKDataBaseSearch.SearchTrigger_DGVColumnSearchOnly searchTrigger_EinheitLookup;
    private OKDataBaseSearch.SearchTrigger_DGVColumnSearchOnly searchTrigger_ArtikelNummer;
    private OKDataBaseSearch.SearchTrigger_DGVColumnOptional searchTrigger_ArtikelBezeichnung;
    private OKSearchDataSetDefinition_PluginOwned SearchDataSetDefinition_ArtikelFast;
    private OKDataBaseSearch.SearchTrigger_Command searchTrigger_ArtikelFull;
    private OKDataBaseSearch DataBaseSearchArtikel;
    private OKSearchDataSetDefinition_PluginOwned SearchDataSetDefinitionArtikelFull;
    private OKDataBaseSearch.SearchTrigger_DGVColumnOptional searchTrigger_ArtikelPreis;
    private OKSearchDataSetDefinition_PluginOwned SearchDataSetDefinitionArtikelPreisFull;
    private OKDataBaseSearch DataBaseSearch_ArtikelPreis;
    private OKDataBaseSearch.SearchTrigger_DGVColumnOptional searchTrigger_ArtikelPreisNetto;
    private OKDataBaseSearch.SearchTrigger_DGVColumnOptional searchTrigger_ArtikelPreisBrutto;
    private OKDataBaseSearch.SearchTrigger_Command searchTrigger_ArtikelFull_Single;
    private OKDataBaseSearch.SearchTrigger_Command searchTrigger_ArtikelFull_Combi;
    private OKSearchDataSetDefinition_PluginOwned SearchDataSetDefinition_ArtikelCombiFast;
    private OKSearchDataSetDefinition_PluginOwned SearchDataSetDefinition_ArtikelFastDrop;

    #endregion
  }
}
