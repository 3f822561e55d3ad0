/*
 * Manages cash books of two kinds, monthly ("Normal") and additional ("Zusatz"), in a master grid
 * whose two pages each filter by book type, with the selected book's entries in a detail grid
 * below. All data runs under the single key "Kassenbuch": GetDataSetLoaderInfos supplies the
 * active preselection as where-condition, and DataSet_AttachServices binds each table and adds
 * history columns to the entries. GetDataSet caches the lock-date column that the delete checks
 * and the lock icons read later. New, copy and edit build an init ID and hand the book to another
 * plugin; afterwards NewEdit_Persistent_ChangeAction refreshes lock fields and the predecessor's
 * lock date. Deletion passes a chain of database checks first, and printing stores the chosen
 * output in PrintContext for HandlePrintJob to read back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;

using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.Wo5.Constants;
using static IxvoTia.Wo5.GUIBase.Helpers.FilteredDataSetManager;
using IxvoTia.Wo5.GUITools;
using SimmoTech.Utils.Data;
using IxvoTia.OfficeKit.DataBase;
using IxvoTia.OfficeKit.Shared;
using IxvoTia.OfficeKit.Plugin.Communication;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Krypton.Navigator;
using IxvoTia.Wo5.Buchhaltung.Properties;
using IxvoTia.OfficeKit.Data.Conditions.Logic;
using IxvoTia.OfficeKit.Data.Conditions.Compare;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using static IxvoTia.OfficeKit.GUIBase.BaseForms.Wo5MasterDetailFiltered;
using IxvoTia.OfficeKit.Printing;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.OfficeKit.Helpers;
using static IxvoTia.OfficeKit.Logon.PrincipalAccess;
using IxvoTia.Wo5.GUIBase.Helpers;
using static IxvoTia.OfficeKit.UserAccessRights;

namespace IxvoTia.Wo5.Buchhaltung
{
  [MenuListedPluginExt("KIT", "KassenbuchVerwaltung",
    "Allgemein", "offene Laden-Kassenbücher",
    "Normal", "Verwalten Sie Ihre offene Laden-Kassenbücher.", "#1AE20E",
    Constants.MenuCategorys.Buchhaltung, "offene Laden-Kassenbücher (verwalten)",
    "KIT0.0000", OfficeKit.UserAccessRights.StandardScopes.Mandant,
    OfficeKit.UserAccessRights.Right.Read, "", false)]
  public sealed partial class KassenbuchVerwaltung : OfficeKit.GUIBase.BaseForms.Wo5MasterDetailFiltered
  {
    #region Constants - Locals

    #region frequently used "other variables"

    #region CreationId Format
    /// <summary>
    /// Composes init IDs from plugin prefix, action word, separator and type flag, e.g.
    /// "KIT.KassenbuchDiskret", "Bearbeiten", "+", "Zusatz" gives
    /// "KIT.KassenbuchDiskret.Bearbeiten+Zusatz".
    /// </summary>
    private const string CreationIdFormat = "{0}.{1}{2}{3}";
    #endregion

    #region Columns
    /// <summary>
    /// Key column name used to read the predecessor ID from the query result and to hide the key
    /// column in both the master and the entry table.
    /// </summary>
    private const string KassenBuchID = "KassenBuchID";
    #endregion

    #region CompanyID_PluginID
    /// <summary>
    /// Prefix of the plugin that receives new, copy, edit and single-print calls; it fills the
    /// first placeholder of CreationIdFormat.
    /// </summary>
    private const string CompanyID_PluginID_Kassenbuch = "KIT.KassenbuchDiskret";
    #endregion

    #region Table
    /// <summary>
    /// Taken from a fresh TKassenBuch instance so that the date conditions below name the same
    /// table as the loaded data set. Static fields initialise in textual order, so this must stay
    /// above StartDateKassenbuch.
    /// </summary>
    private static string TableKassenbuch = new TKassenBuch().Name;
    #endregion

    #region primary key of Table
    /// <summary>
    /// Primary key name handed to NewEdit and to CurrentRowSelector, which locate grid rows by book
    /// ID with it.
    /// </summary>
    private static string Col_ColumnName_KassenbuchID = new TKassenBuch().PrimaryKey;
    #endregion

    #endregion

    #region DataSetKeys
    /// <summary>
    /// The only data set key this form handles; GetDataSetLoaderInfos throws for any other key.
    /// </summary>
    private const string DataSetKey_Kassenbuch = "Kassenbuch";
    #endregion

    #region DataSet
    /// <summary>
    /// Binding names: the master table, and the relation name under which the entries are bound;
    /// DataSet_AttachServices falls back to relation names when a table has no binding of its own.
    /// </summary>
    private const string DataSet_KassenbuchMain = "TKassenBuch";
    private const string DataSet_KassenbuchDetails = "TKassenBuch_TKassenBuchDetail";
    #endregion

    #region Page Names
    /// <summary>
    /// Page names are compared with ConfigIdF and select the type flag in the new/edit, delete and
    /// print switches, so renaming a page touches all of them.
    /// </summary>
    private const string PageName_KassenbuchNormal = "Normal";
    private const string PageName_KassenbuchZusatz = "Zusatz";
    #endregion

    #region Page Conditions
    /// <summary>
    /// Per-page filter text; the numeric ID of a book type fills the placeholder, so a type with ID
    /// n gives "[_KassenbuchTyp_FixedChoiceID] = n".
    /// </summary>
    private const string PageConditionFormat = "[_KassenbuchTyp_FixedChoiceID] = {0}";
    #endregion

    #region Print Categories
    /// <summary>
    /// Print categories equal the page names, so the print target group becomes company, plugin and
    /// page name joined by dots.
    /// </summary>
    private const string PrintCategory_Normal = PageName_KassenbuchNormal;
    private const string PrintCategory_Zusatz = PageName_KassenbuchZusatz;
    #endregion

    #region Print Displays
    /// <summary>
    /// Display names handed to PrintList, one per page.
    /// </summary>
    private const string PrintDisplay_Normal = "Monatskassenbücher";
    private const string PrintDisplay_Zusatz = "Zusatzkassenbücher";
    #endregion

    #region ComboBox Enhances

    #region Zeit

    #region Start Date

    #region preselections
    /// <summary>
    /// Start-date field shared by all date preselections; it needs TableKassenbuch to be
    /// initialised already, which the declaration order ensures.
    /// </summary>
    private static FULLYQUALIFIEDFIELD<DateTime> StartDateKassenbuch = new FULLYQUALIFIEDFIELD<DateTime>(TableKassenbuch, "[DatumStart]");
    /// <summary>
    /// The current-period preselections only set a lower bound, so they also include books starting
    /// after the boundary.
    /// </summary>
    private static SqlConditionObject<bool> ThisQuarterYearKassenbuch = new MOREOREQUAL<DateTime>(StartDateKassenbuch, DTI.ThisQuarterYear);
    private static SqlConditionObject<bool> ThisHalfYearKassenbuch = new MOREOREQUAL<DateTime>(StartDateKassenbuch, DTI.ThisHalfYear);
    private static SqlConditionObject<bool> ThisYearKassenbuch = new MOREOREQUAL<DateTime>(StartDateKassenbuch, DTI.ThisYear);
    /// <summary>
    /// Last year only: on or after its start and before the start of this year.
    /// </summary>
    private static SqlConditionObject<bool> LastYearKassenbuch = new ALL(
            new MOREOREQUAL<DateTime>(StartDateKassenbuch, DTI.LastYear),
            new LESS<DateTime>(StartDateKassenbuch, DTI.ThisYear)
            );
    /// <summary>
    /// Strictly before the start of last year, so it does not overlap LastYearKassenbuch.
    /// </summary>
    private static SqlConditionObject<bool> BeforeLastYearKassenbuch = new LESS<DateTime>(StartDateKassenbuch, DTI.LastYear);
    /// <summary>
    /// ID field used only by NoKassenbuch below.
    /// </summary>
    private static FULLYQUALIFIEDFIELD<int> ZaehlerKassenbuch = new FULLYQUALIFIEDFIELD<int>(TableKassenbuch, "KassenBuchID");
    /// <summary>
    /// No book has ID -1, so this preselection deliberately yields an empty list.
    /// </summary>
    private static SqlConditionObject<bool> NoKassenbuch = new EQUAL<int>(ZaehlerKassenbuch, new LITERAL<int>(-1));
    #endregion preselections

    #endregion Start Date

    #endregion Zeit

    #endregion ComboBox Enhances

    #region datamembers

    #region master
    /// <summary>
    /// Page to open on first load; Initialize sets it from ConfigIdF and GetFinishInitPage reads it
    /// while ActualPage is still null.
    /// </summary>
    private string StartPageMaster = string.Empty;
    /// <summary>
    /// Supplies the placeholder heading shown in the print split button before its menu is built.
    /// </summary>
    private ContextMenuCreationHelper CMCHelper = new ContextMenuCreationHelper();
    /// <summary>
    /// Output type chosen by Prepare_PrintJob; HandlePrintJob reads it back to decide whether the
    /// job is supported.
    /// </summary>
    private Wo5MainWindow.CallType_PrintSend PrintContext;
    /// <summary>
    /// Held while PrintContext is set and PrintList runs, so two print requests cannot interleave
    /// their context.
    /// </summary>
    private object PrintLock = new object();
    #endregion

    #region Detail
    /// <summary>
    /// Created lazily by EnsureSortingHelper and torn down in UnbindForReninitialization, so it is
    /// null whenever the detail source has been rebound.
    /// </summary>
    private KassenbuchDetailSorting SortingHelper;
    /// <summary>
    /// Column names looked up with FindColumn in the detail table for the two-key sorting and the
    /// deferred date sort.
    /// </summary>
    private const string FieldName_LaufendeNummer = "lfd Nummer";
    private const string FieldName_Datum = "Datum";
    private const string FieldName_LaufendeNummerInt = "LNrInt";
    #endregion Detail

    #region Mapping-Handling
    /// <summary>
    /// Column mapping of the master table, rebuilt on every GetDataSet call.
    /// </summary>
    private OfficeKit.Shared.DataColumnParser.ColumnMappingDictionary Mapping;
    /// <summary>
    /// Lock-date column found through the mapping; it stays null until GetDataSet has run once, and
    /// the delete check and lock icons read it.
    /// </summary>
    private DataColumn Col_Sperrdatum;
    #endregion
    #endregion datamembers

    #endregion Constants - Locals

    #region Constructors - Destructor

    /// <summary>
    /// Layout is suspended around InitializeComponent and the scaling setup, then the grid
    /// appearances are set and the handlers that the designer does not wire are attached.
    /// </summary>
    public KassenbuchVerwaltung()
    {
      SuspendLayout();
      InitializeComponent();

      AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      // DPI scaling is set after InitializeComponent, which itself sets Inherit.
      AutoScaleMode = AutoScaleMode.Dpi;
      
      ResumeLayout(false);
      TabPagesMainMenuText = "&Kassenbuchtypen";
      AttachContextInfos();

      // Both grids are read-only; changes to books happen only through the other plugin opened by
      // CmdNewEditRemote_FromGrid.
      SetGridLayout(DGVMainKassenbuch, GridAppearance.MasterReadOnly);
      SetGridLayout(DGVDetailKassenbucheintraege, GridAppearance.DetailReadOnly);
      // The designer sets Automatic here; this overrides it, so the lock icon column, whose images
      // come from CellValueNeeded, cannot be used for sorting.
      SperrungPic.SortMode = DataGridViewColumnSortMode.NotSortable;

      // Switching pages renames the sort provider's header; double-click and Delete key reuse the
      // edit and delete commands; the print button builds its menu lazily.
      OkNavigatorContent.Selecting += OkNavigatorContent_Selecting;
      DGVMainKassenbuch.CellDoubleClick += DGVMainKassenbuch_CellDoubleClick;
      DGVMainKassenbuch.KeyDown += DGVMainKassenbuch_KeyDown;
      OkButtonPrintSplit.GotFocus += OkButtonPrintSplit_GotFocus;
      OkButtonPrintSplit.DropDown += OkButtonPrintSplit_DropDown;
    }
    #endregion

    #region Context-Infos
    protected override void OnContextInformation(object sender, OKInfoEventArgs e)
    {
      base.OnContextInformation(sender, e);       
    }
    #endregion Context-Infos

    /// <summary>
    /// Wired in the designer to both PreselectChanged and ApplyPreselect; rebuilding the data set
    /// manager makes the next load pick up the newly chosen where-condition.
    /// </summary>
    void OkPreselectBarMaster_ApplyPreselect(object sender, EventArgs e)
    {
      InitFilteredDataSetManager();
    }

    #region Selection Change

    /// <summary>
    /// Copies the name of the page being selected into the header text of the first sort info
    /// provider, the one tied to OkButtonSortSplit in the designer.
    /// </summary>
    void OkNavigatorContent_Selecting(object sender, KryptonPageCancelEventArgs e)
    {
      (DGVMainKassenbuch.SortInfoProviders[0] as KitContextMenuProviderBase.ContextMenuProviderSetup).HeaderText = e.Item.Name;
    }
    #endregion Selection Change

    #region Navigation
    /// <summary>
    /// With ConfigIdP "Grundeinstellung" the bar shows only OK and Cancel; otherwise the full set
    /// of buttons. Tab indexes follow the order of the arrays.
    /// </summary>
    protected override void InitializeNavigation()
    {
      if (ConfigIdP == "Grundeinstellung")
      {
        base.InitializeNavigation(OkPanelButtonBar, new Control[] 
      {
        OkButtonOK,
        OkButtonCancel
      });
        OkButtonOK.TabIndex = 0;
        OkButtonCancel.TabIndex = 1;
      }
      else
      {
        base.InitializeNavigation(OkPanelButtonBar, new Control[] 
      {
        OkButtonClose,

        OkButtonNew,
        OkButtonEdit,
        OkButtonDelete,

        OkButtonPrintSplit,

        OkButtonSortSplit,
        
        OkButtonFilterSplit
      });
        OkButtonClose.TabIndex = 0;
        OkButtonNew.TabIndex = 1;
        OkButtonEdit.TabIndex = 2;
        OkButtonDelete.TabIndex = 3;
        OkButtonPrintSplit.TabIndex = 4;
        OkButtonSortSplit.TabIndex = 5;
        OkButtonFilterSplit.TabIndex = 6;
      }
    }
    #endregion Navigation

    /// <summary>
    /// Builds a color style from the plugin color and applies it to the navigators, splitter and
    /// both grids; the style object is released in Dispose.
    /// </summary>
    protected override void CustomSettings()
    {
      base.CustomSettings();

      PCS = new IxvoTia.OfficeKit.Krypton.Toolkit.PluginColorStyle(PluginColor);

      StyleHelper.ActiveStyle(OkNavigatorDetail, PCS);
      StyleHelper.ActiveStyle(OkSplitContainerMasterDetail, PCS);
      StyleHelper.ActiveStyle(DGVMainKassenbuch, PCS);
      StyleHelper.ActiveStyle(DGVDetailKassenbucheintraege, PCS);
      StyleHelper.ActiveStyleContent(OkNavigatorContent, PCS);
    }
    private IxvoTia.OfficeKit.Krypton.Toolkit.PluginColorStyle PCS;

    #region Initialize
    /// <summary>
    /// Registers start page, preselections, bindings, pages and command states in that order and
    /// calls base.Initialize last, after all of them are in place.
    /// </summary>
    protected override void Initialize()
    {

      #region loading position/buttons
      // Any ConfigIdF other than "Zusatz", including an empty one, opens the monthly page.
      if (ConfigIdF == PageName_KassenbuchZusatz)
      {
        StartPageMaster = PageName_KassenbuchZusatz;
      }
      else
      {
        StartPageMaster = PageName_KassenbuchNormal;
      }
      #endregion

      #region preselection
      // Each preselection stores its condition under the data set key; GetDataSetLoaderInfos later
      // reads the active one through OkPreselectBarMaster[DataSetKey].
      OKPreselectBar.Preselection psThisQuarterNoKassenbuch = new OKPreselectBar.Preselection("offene Laden-Kassenbücher aus diesem Quartal");
      psThisQuarterNoKassenbuch.WhereConditions.Add(DataSetKey_Kassenbuch, ThisQuarterYearKassenbuch);

      OKPreselectBar.Preselection psThisHalfYearPaymentStatus = new OKPreselectBar.Preselection("offene Laden-Kassenbücher aus diesem Halbjahr");
      psThisHalfYearPaymentStatus.WhereConditions.Add(DataSetKey_Kassenbuch, ThisHalfYearKassenbuch);

      OKPreselectBar.Preselection psThisYearPaymentStatus = new OKPreselectBar.Preselection("offene Laden-Kassenbücher aus diesem Jahr");
      psThisYearPaymentStatus.WhereConditions.Add(DataSetKey_Kassenbuch, ThisYearKassenbuch);

      OKPreselectBar.Preselection psLastYearPaymentStatus = new OKPreselectBar.Preselection("offene Laden-Kassenbücher aus dem letzten Jahr");
      psLastYearPaymentStatus.WhereConditions.Add(DataSetKey_Kassenbuch, LastYearKassenbuch);

      OKPreselectBar.Preselection psBeforeLastYearPaymentStatus = new OKPreselectBar.Preselection("offene Laden-Kassenbücher vor dem letzten Jahr");
      psBeforeLastYearPaymentStatus.WhereConditions.Add(DataSetKey_Kassenbuch, BeforeLastYearKassenbuch);

      OKPreselectBar.Preselection psNoKassenbuch = new OKPreselectBar.Preselection("Keine offenen Laden-Kassenbücher");
      psNoKassenbuch.WhereConditions.Add(DataSetKey_Kassenbuch, NoKassenbuch);

      // Index 0 selects the "all" preselection at start, which carries no where condition.
      OKPreselectBar.SessionInfo psSInoKassenbuch = new OKPreselectBar.SessionInfo(0,
        new OKPreselectBar.Preselection("Alle offene Laden-Kassenbücher"),
        psNoKassenbuch,
        psThisQuarterNoKassenbuch,
        psThisHalfYearPaymentStatus,
        psThisYearPaymentStatus,
        psLastYearPaymentStatus,
        psBeforeLastYearPaymentStatus
        );
      OkPreselectBarMaster.SessionState = psSInoKassenbuch;
      #endregion

      #region GridToSourceMapping

      // The master binding is created first because the entry binding is attached to it, so the
      // detail grid follows the master's current row.
      BindingSourceToDataGridMapping bindKassenbuchMain = Add_DataSetBinding(DataSetKey_Kassenbuch, DataSet_KassenbuchMain, DGVMainKassenbuch);
      Add_DataSetBinding(DataSetKey_Kassenbuch, DataSet_KassenbuchDetails, bindKassenbuchMain, DGVDetailKassenbucheintraege);

      #endregion GridToSourceMapping

      #region Filter/Pages

      // Both pages show the same two grids and the entry page; only their filter differs.
      System.ComponentModel.IComponent[] DefaultComponents = new System.ComponentModel.IComponent[]
      {
        DGVMainKassenbuch,
        DGVDetailKassenbucheintraege,
        PageDetailKassenbucheintraege
      };

      // Each page shows only books of one type through a filter on the type choice ID.
      Add_PageDefinition(PageName_KassenbuchNormal, new[] { new PageSource(DataSetKey_Kassenbuch, String.Format(PageConditionFormat, (int)TKassenBuchTyp_FixedChoice.ID.Normal)) }, DefaultComponents);
      Add_PageDefinition(PageName_KassenbuchZusatz, new[] { new PageSource(DataSetKey_Kassenbuch, String.Format(PageConditionFormat, (int)TKassenBuchTyp_FixedChoice.ID.Zusatz)) }, DefaultComponents);

      #endregion

      #region Enable/Disable accordingly

      #region Data allowed to overwrite
      // Write right gates creating and deleting; edit right gates editing and printing.
      if (OfficeKit.UserAccessRights.HasUserRight(StandardScopes.Mandant, OfficeKit.UserAccessRights.Right.Write, false))
      {
        CmdNew.Enabled = true;
        CmdNewSplit.Enabled = true;
        CmdNewAsCopy.Enabled = true;
        CmdDelete.Enabled = true;
      }
      else
      {
        CmdNew.Enabled = false;
        CmdNewSplit.Enabled = false;
        CmdNewAsCopy.Enabled = false;
        CmdDelete.Enabled = false;
      }
      #endregion

      #region Data allowed to read
      if (OfficeKit.UserAccessRights.HasUserRight(StandardScopes.Mandant, OfficeKit.UserAccessRights.Right.Edit, false))
      {
        CmdEdit.Enabled = true;
        CmdPrintSplit.Enabled = true;
      } 
      else
      {
        CmdEdit.Enabled = false;
        CmdPrintSplit.Enabled = false;
      }
      #endregion

      #endregion

      #region StartCaller
      base.Initialize();
      #endregion
    }

    /// <summary>
    /// After binding, focus goes to the master grid if it has rows, otherwise to the New button.
    /// </summary>
    protected override void FinishInitDefault_PostBinding(string DataSetKey, Dictionary<string, BindingSourceToDataGridMapping> Mappings)
    {
      base.FinishInitDefault_PostBinding(DataSetKey, Mappings);

      if (DataTableInBindingSourceTools.DataAvailable(DGVMainKassenbuch.DataSource))
      {
        if (DGVMainKassenbuch.CanFocus)
        {
          DGVMainKassenbuch.Focus();
        }
      }
      else
      {
        if (OkButtonNew.CanFocus)
        {
          OkButtonNew.Focus();
        }
      }
    }

    protected override void SplitContainerMasterDetail_SplitterMoved(object sender, SplitterEventArgs e)
    {
      base.SplitContainerMasterDetail_SplitterMoved(sender, e);
    }
    #endregion

    #region Detail-Sorting
    /// <summary>
    /// After each data set initialisation, subscribes to the master's current-item change so the
    /// entry grid is resorted whenever another book becomes current.
    /// </summary>
    protected override bool FinishInitDefault(string DataSetKey, bool IsDataSetOnDemand)
    {
      bool erg = base.FinishInitDefault(DataSetKey, IsDataSetOnDemand);

      if ((DataSetKey == DataSetKey_Kassenbuch) && (DGVMainKassenbuch.DataSource != null))
      {
        // Removing before adding keeps a single subscription across repeated initialisation.
        DGVMainKassenbuch.DataSource.CurrentItemChanged -= DataSource_CurrentItemChanged;
        DGVMainKassenbuch.DataSource.CurrentItemChanged += DataSource_CurrentItemChanged;
      }

      return erg;
    }

    /// <summary>
    /// Undoes what FinishInitDefault added before the base class unbinds: the handler is removed
    /// and the sorting helper dropped, so no stale helper sorts an old source.
    /// </summary>
    protected override bool UnbindForReninitialization(string DataSetKey)
    {
      if ((DataSetKey == DataSetKey_Kassenbuch) && (DGVMainKassenbuch.DataSource != null))
      {
        DGVMainKassenbuch.DataSource.CurrentItemChanged -= DataSource_CurrentItemChanged;

        // The sorting helper is bound to the old detail source and is recreated on the next sort
        // request.
        if (SortingHelper != null)
        {
          SortingHelper.RemoveSortInfrastructure();
          SortingHelper = null;
        }
      }

      return base.UnbindForReninitialization(DataSetKey);
    }
    #endregion Detail-Sorting

    #region Page-Handling

    /// <summary>
    /// Returns the page to show after (re)initialisation; ConfigId is ignored in favour of
    /// StartPageMaster.
    /// </summary>
    protected override KryptonPage GetFinishInitPage(string ConfigId, ref bool FoundPage)
    {
      // On first load the page chosen from ConfigIdF is opened; later reloads keep the current
      // page.
      if (ActualPage == null)
      {
        return base.GetFinishInitPage(StartPageMaster, ref FoundPage);
      }

      return ActualPage;
    }
    #endregion Page-Handling

    #region DataHandling

    /// <summary>
    /// Runs the base load, then caches the lock-date column and hides key and internal columns; if
    /// the base returns null nothing is cached and Col_Sperrdatum keeps its previous value.
    /// </summary>
    protected override FastSerializableDataSet GetDataSet(string DataSetKey)
    {
      FastSerializableDataSet erg = base.GetDataSet(DataSetKey);

      if (erg != null)
      {
        // This local DataTable shadows the static field of the same name, which holds only the
        // table name.
        DataTable TableKassenbuch = erg.Tables[new TKassenBuch().Name];

        // Col_Sperrdatum is cached here and used by the delete check and the lock icons, so those
        // rely on a data set having been loaded first.
        Mapping = TableKassenbuch.GetMappingDictionary();
        Col_Sperrdatum = Mapping["Sperrdatum"];
        // Den Schlüssel liest der Code mit seinem Namen (Auswahl nach Refresh und Bearbeiten, Beziehung); das Raster zeigt ihn nicht.
        TableKassenbuch.Columns[KassenBuchID].ColumnMapping = MappingType.Hidden;
        // Ebenso die Schlüssel und inneren Spalten der Einträge (Beziehung, Historienfilter wie im Kassenbuch).
        foreach (string Innen in new[] { "KassenBuchDetailID", KassenBuchID, "KassenBuchDetailID_Initial", "ZeitStempel", "Geloescht", "BenutzerID" })
          erg.Tables["TKassenBuchDetail"].Columns[Innen].ColumnMapping = MappingType.Hidden;
      }

      return erg;
    }

    /// <summary>
    /// Adds the services callback and refresh mode for the cash book key and takes the
    /// where-condition from the preselection bar under the same key.
    /// </summary>
    protected override OfficeKit.GUIBase.BaseForms.Wo5MasterDetailFiltered.DataSetLoaderInfos GetDataSetLoaderInfos(string DataSetKey)
    {
      OfficeKit.GUIBase.BaseForms.Wo5MasterDetailFiltered.DataSetLoaderInfos erg = base.GetDataSetLoaderInfos(DataSetKey);

      if (DataSetKey == DataSetKey_Kassenbuch)
      {
        erg.AttachServices = DataSet_AttachServices;
        erg.Mode = DataSetLoaderMode.RefreshService;
      }
      else
      {
        // Only the cash book data set key is supported; any other key is a setup error.
        throw new Exception(String.Format("Keine Definitionen für DataSetKey: {1}", Environment.NewLine, DataSetKey));
      }

      erg.WhereCondition = OkPreselectBarMaster[DataSetKey];

      return erg;
    }

    /// <summary>
    /// Example: with data set key "Kassenbuch" the filter config name ends in "_Kassenbuch"; the
    /// data set URL for the grid is derived from the plugin info and that name.
    /// </summary>
    protected override void GetDataSetAccessStrings(string DataSetKey, out string DataSetURL, out string FilterConfigName)
    {
      // Example: company "KIT" and plugin "KassenbuchVerwaltung" give
      // "KIT.KassenbuchVerwaltung_Kassenbuch".
      FilterConfigName = String.Format("{0}.{1}_{2}", PluginInit.CompanyId, PluginInit.PluginId, DataSetKey);
      DataSetURL = OfficeKitHelpers.GetDataSetURI(OfficeKitHelpers.DataSetTarget.grid, ((IPluginHelperHandling)this).GetPluginInfo(), FilterConfigName, "Allgemein");
    }

    /// <summary>
    /// Walks the tables in data set order; Sources and Searches are filled at the same index as the
    /// table. Tables without a binding get no source, no search and no change service.
    /// </summary>
    void DataSet_AttachServices(string DataSetKey, FastSerializableDataSet Data, OKBindingSource[] Sources, ISearchFilter[] Searches, out DataTable[] TablesForChangeService, out FilterableObjectInfo[] ObjectsWithFilterDropDown)
    {

      List<DataTable> ChangeServiceList = new List<DataTable>();
      List<FilterableObjectInfo> ObjectsWithFilterDropDownList = new List<FilterableObjectInfo>();

      DataSet DS = Data;

      for (int i = 0; i < DS.Tables.Count; i++)
      {

        DataTable Tab = DS.Tables[i];

        BindingSourceToDataGridMapping bind = GetBinding(DataSetKey, Tab.TableName);

        // Tables bound through a relation are looked up by relation name when no binding exists
        // under the table name.
        for (int x = 0; x < Tab.ParentRelations.Count && bind == null; x++)
        {
          bind = GetBinding(DataSetKey, Tab.ParentRelations[x].RelationName);
        }

        if (bind != null)
        {
          // Index 0 is the master table; detail rows get history columns computed and are filtered
          // to current entries only.
          if ((i > 0) && (Tab.TableName == "TKassenBuchDetail"))
          {
            #region Kassenbuchdetails entsprechend bearbeiten
            DataRelation tableRelationKassenbuchKassenbuchDetail;
            DataColumn columnParentKassenbuchDetailID;
            DataColumn columnRelevanceState;
            // Adds a relation and two computed columns to the entry table and fills them;
            // RefreshDataSetImp later looks these columns up by the names
            // "KassenBuchDetailID_calcInit" and "IsCurrent".
            KassenbuchDetailHelper.CreateHistoryFilterFramework(Tab, out tableRelationKassenbuchKassenbuchDetail, out columnParentKassenbuchDetailID, out columnRelevanceState);
            KassenbuchDetailHelper.CalculateHistoryColumns(Tab, columnParentKassenbuchDetailID, columnRelevanceState);
            // Die errechneten Spalten der Historie liest der Filter mit ihrem Namen; das Raster zeigt sie nicht.
            columnParentKassenbuchDetailID.ColumnMapping = columnRelevanceState.ColumnMapping = MappingType.Hidden;

            // The history filter is set on the binding before BindToData below, so it is already
            // in place when the source is created.
            bind.ExtraFilter = KassenbuchDetailHelper.GetHistoryRowFilter(false);
            #endregion
          }

          // The source returned for this table goes into the caller's array at the table's own
          // index.
          Sources[i] = bind.BindToData(Data);

          // Only the master table gets a search session and a filter drop-down.
          if (i == 0)
          {
            // A search session is opened for the master table only, with no initial state.
            Searches[i] = OkSearchBarMaster.CreateSession(null);

            // Registers the master table for the filter drop-down, reachable from the first menu
            // access of the master grid and of the filter split button; the title pattern applies
            // to the cash book key, the only key handled here.
            ObjectsWithFilterDropDownList.Add(
              new FilterableObjectInfo(
                DataSetKey,
                (DataSetKey == DataSetKey_Kassenbuch ? "{0} filtern" : null),
                new KitContextMenuProviderBase.MenuAccess[] 
                  { 
                    ((IKitContextMenuProvider)(object)bind.Grid).KitContextMenu.AvailableMenuAccesses[0],
                    ((IKitContextMenuProvider)OkButtonFilterSplit).KitContextMenu.AvailableMenuAccesses[0] 
                  },
                Tab
                )
              );
          }

          // Every bound table, master and entries alike, is handed to the change service.
          ChangeServiceList.Add(Tab);
        }
      }
      TablesForChangeService = ChangeServiceList.ToArray();
      ObjectsWithFilterDropDown = ObjectsWithFilterDropDownList.ToArray();
    }

    protected override bool UpdateDataSet(string DataSetKey, RefreshType RefreshType)
    {
      // This key never matches a real data set, so database updates are skipped here and the
      // method always reports success.
      if (DataSetKey == @"DataSet braucht Db-Update")
      {
        return base.UpdateDataSet(DataSetKey, RefreshType);
      }

      return true;
    }
    #endregion

    #region DataModifyer

    private void DGVMainKassenbuch_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
    {
      // Row index -1 is the header row; a double-click there does not open the editor.
      if ((GUIHelpers.HasUserRight(StandardScopes.Mandant, OfficeKit.UserAccessRights.Right.Edit, true, false)) && (e.RowIndex != -1))
      {
        CmdEdit.PerformExecute();
      }
    }
    #endregion DataModifyer

    #region DataRemote

    /// <summary>
    /// Ignored while a modal plugin is open; the body runs through CallWithoutConcurrentCalls. It
    /// works out the call type from the sender, the book type from the page, asks for a start month
    /// for monthly new or copy, builds the init ID and opens the book through NewEdit.
    /// </summary>
    protected override void CmdNewEditRemote_FromGrid(object sender, EventArgs e)
    {
      if (!ModalPluginOpened)
      {
        CallWithoutConcurrentCalls(() =>
      {
        Wo5MainWindow.CallMode CM = Wo5MainWindow.CallMode.None;
        Wo5MainWindow.CallType CT = Wo5MainWindow.CallType.NewWithSettings;

        string InitId = string.Empty;
        string EditTemplateFlag = string.Empty;

        string StartDate = string.Empty;

        // A menu item carries its call type in Tag; among commands only CmdNew means new, any
        // other command is treated as edit. Any other sender keeps the NewWithSettings default.
        if (sender is KryptonContextMenuItem)
        {
          CT = (Wo5MainWindow.CallType)((sender as KryptonContextMenuItem).Tag);
        }
        else if (sender is OKCommand)
        {
          if (sender == CmdNew)
          {
            CT = Wo5MainWindow.CallType.NewWithSettings;
          }
          else
          {
            CT = Wo5MainWindow.CallType.Edit;
          }
        }

        // The page decides the flag: monthly leaves it empty for the dialog branch below,
        // additional sets "Zusatz", any other page shows an error and aborts.
        switch (ActualPageName)
        {
          case PageName_KassenbuchNormal: break;
          case PageName_KassenbuchZusatz: EditTemplateFlag = "Zusatz"; break;
          default: 
          { 
            MessageBox.Show(@"Es konnte kein Kassenbuch-Typ zu dem ausgewählten Datensatz gefunden werden", @"Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error); 
            return; 
          }
        }

        if (EditTemplateFlag.Length == 0)
        {
          // Monthly books need a start month from the dialog for new and copy; edit skips the
          // dialog. Cancelling the dialog aborts without opening anything.
          if (CT == Wo5MainWindow.CallType.NewWithSettings || CT == Wo5MainWindow.CallType.NewAsCopy)
          {
            using (KassenbuchNew KBNew = new KassenbuchNew())
            {
              if (KBNew.ShowDialog(this) == DialogResult.OK)
              {
                // The offset is added to the chosen start point (month or year start); its three
                // arguments are years, months and days.
                OfficeKit.DateOffset DO = new OfficeKit.DateOffset();

                // Zero offset from the start of the current month gives its first day.
                if (KBNew.OpAktuellerMonat.Checked)
                {
                  DO.Amount = new OfficeKit.TimeSpanExtra(TimeSpan.Zero);
                  DO.StartPoint = OfficeKit.DateOffset.OffsetStartPoint.Month;
                }
                else if (KBNew.OpLetzterMonat.Checked)
                {
                  // Minus one month from the start of the current month gives the first day of the
                  // previous month.
                  DO.Amount = new OfficeKit.TimeSpanExtra(0, -1, 0);
                  DO.StartPoint = OfficeKit.DateOffset.OffsetStartPoint.Month;
                }
                else
                {
                  if (KBNew.ChLastYear.Checked)
                  {
                    // The month index is an offset from the start of the year: index 2 with "last
                    // year" checked gives one year back plus two months, i.e. March 1st of last
                    // year.
                    DO.Amount = new OfficeKit.TimeSpanExtra(-1, KBNew.CmbMonat.SelectedIndex, 0);
                  }
                  else
                  {
                    DO.Amount = new OfficeKit.TimeSpanExtra(0, KBNew.CmbMonat.SelectedIndex, 0);
                  }

                  DO.StartPoint = OfficeKit.DateOffset.OffsetStartPoint.Year;
                }

                // The date is passed on as a short date string in the current culture.
                StartDate = DO.GetResultDateTime().ToShortDateString();
              }
              else
              {
                return;
              }
            }
          }
          // Both monthly paths end with the flag "Normal", so InitId always carries either
          // "Normal" or "Zusatz".
          EditTemplateFlag = "Normal";
        }

        // Maps the call type to the action word and call mode; any other type, such as an
        // unexpected menu Tag, returns without opening anything.
        switch (CT)
        {
          case Wo5MainWindow.CallType.NewWithSettings:
            // Example with flag "Normal": "KIT.KassenbuchDiskret.NeuVonTemplate+Normal".
            InitId = string.Format(CreationIdFormat, CompanyID_PluginID_Kassenbuch, "NeuVonTemplate", "+", EditTemplateFlag);
            CM = Wo5MainWindow.CallMode.TemplateNew_NoResult;
            break;
          case Wo5MainWindow.CallType.NewAsCopy:
            InitId = string.Format(CreationIdFormat, CompanyID_PluginID_Kassenbuch, "NeuAlsKopie", "+", EditTemplateFlag);
            CM = Wo5MainWindow.CallMode.FromExistingNew_NoResult;
            break;
          case Wo5MainWindow.CallType.Edit:
            InitId = string.Format(CreationIdFormat, CompanyID_PluginID_Kassenbuch, "Bearbeiten", "+", EditTemplateFlag);
            CM = Wo5MainWindow.CallMode.Edit_NoResult;
            break;
          default:
            return;
        }

        // Runs once the other plugin has finished with the book, receiving its ID, a row selector
        // on the master grid and the dialog result.
        Action<int, DataTableInBindingSourceTools.CurrentRowSelector, KitDialogResult> CallPersistentModeChangeAction = new Action<int, DataTableInBindingSourceTools.CurrentRowSelector, KitDialogResult>(NewEdit_Persistent_ChangeAction);

        // The start date is passed only for new and copy calls that went through the dialog;
        // additional books and edits get no extra init values.
        if (
             (CT == Wo5MainWindow.CallType.NewWithSettings || CT == Wo5MainWindow.CallType.NewAsCopy)
             &&
             StartDate.Length > 0
           )
        {
          Dictionary<string, string> initExtra = new Dictionary<string, string>
          {
            { "StartDate", StartDate }
          };                

          // The key column lets NewEdit locate the book's row by ID afterwards; initExtra hands
          // the start date to the other plugin.
          NewEdit<TKassenBuch>(DGVMainKassenbuch, Col_ColumnName_KassenbuchID, InitId, CM, true, initExtra, CallPersistentModeChangeAction);
        }
        else
        {
          NewEdit<TKassenBuch>(DGVMainKassenbuch, Col_ColumnName_KassenbuchID, InitId, CM, true, null, CallPersistentModeChangeAction);
        }
      });
      }
    }

    #region NewEdit_DataCorrection
    /// <summary>
    /// Brings the grid copy in line after a book was created or edited: refreshes its open-lock
    /// fields and then the lock date of its nearest earlier book.
    /// </summary>
    private void NewEdit_Persistent_ChangeAction(int ID, DataTableInBindingSourceTools.CurrentRowSelector Selector, KitDialogResult Result)
    {
      int DGVRowIndexByKey;

      // KeyInList is false when the book is not part of the current filtered list; the row index
      // is only valid when it is true.
      bool KeyInList = Selector.TryGetDGVRowIndexByKey(ID, out DGVRowIndexByKey);

      // DoNotTouch skips the lock refresh, but the predecessor check below still runs whenever the
      // key is in the list.
      if (Result != KitDialogResult.DoNotTouch)
      {
        RefreshLockInformation(ID, Selector.GetRowByKey(ID));

        if (KeyInList)
        {
          DGVMainKassenbuch.InvalidateRow(DGVRowIndexByKey);
        }
      }

      if (KeyInList)
      {
        // Start date, type and person of the edited book define which earlier book counts as its
        // predecessor.
        DataRow DR = DataTableInBindingSourceTools.GetDataRow(DGVMainKassenbuch.DataSource as BindingSource, DGVRowIndexByKey);
        DataColumn DCstartDate = "Startdatum".FindColumn(DR.Table);
        DataColumn DCsperrDate = "Sperrdatum".FindColumn(DR.Table);

        DateTime dt = (DateTime)DR[DCstartDate];

        DataColumn DCType = "KassenBuchTyp".FindColumn(DR.Table);
        DataColumn DCPerson = "Person".FindColumn(DR.Table);

        int type = (int)DR[DCType];
        int person = (int)DR[DCPerson];

        // Same type, same person, earlier start and not deleted; e.g. for a book starting in
        // March, the February book of the same person and type matches, and ordering by start date
        // descending with TOP 1 picks it over January.
        SqlConditionObject condForSuccessor = new ALL(
            new EQUAL<int>(new FULLYQUALIFIEDFIELD<int>("[TKassenBuch].[KassenBuchTyp_FixedChoiceID]"), new LITERAL<int>(type)),
            new EQUAL<int>(new FULLYQUALIFIEDFIELD<int>("[TKassenBuch].[PersonID]"), new LITERAL<int>(person)),
            new LESS<DateTime>(new FULLYQUALIFIEDFIELD<DateTime>("[TKassenBuch].[DatumStart]"), new LITERAL<DateTime>(dt)),
            new NOTEQUAL<eBit>(new FULLYQUALIFIEDFIELD<eBit>("[TKassenBuch].[Geloescht]"), new LITERAL<eBit>(eBit.True))
            );

        DataTable predecessor = new DataTable();
        using (OfficeKit.Data.IDbAccessHelpers DBAH = DbManager.CreateMainDbAccess("KBRefrPrev"))
        {
          // Finds the nearest earlier, not deleted book of the same type and person; its lock date
          // may have changed on the server when this book was saved, so the grid copy is brought
          // in line.
          StringBuilder SBquery = new StringBuilder("SELECT TOP 1 [KassenBuchID], [DatumSperrung] FROM TKassenBuch WHERE ");
          // Appends the condition as SQL text for the database type in use, after the WHERE
          // already in the builder.
          OfficeKit.Data.DbAccessHelpers.RenderSqlConditionObject(DBAH.GetDbType(), SBquery, condForSuccessor);
          SBquery.Append(" ORDER BY [TKassenBuch].[DatumStart] DESC");

          DBAH.FillTable(predecessor, SBquery.ToString());
        }

        int idPred = -1;
        DateTime? sperrPred = null;

        if ((predecessor != null) && (predecessor.Rows.Count >= 1))
        {
          DataRow drPred = predecessor.Rows[0];
          idPred = (int)drPred[KassenBuchID];
          // The is-check skips database NULL, leaving sperrPred null so no correction happens.
          if (drPred["DatumSperrung"] is DateTime)
          {
            sperrPred = (DateTime)drPred["DatumSperrung"];
          }
        }

        // Nothing is corrected when there is no predecessor (idPred stays -1), when it has no lock
        // date, or when it is not in the currently filtered list.
        if (
            (sperrPred != null)
            &&
            Selector.TryGetDGVRowIndexByKey(idPred, out int indexPred)
           )
        {
          // The predecessor's grid row is located by its ID through the same selector, then read
          // from the master binding source.
          DataRow drUpdate = DataTableInBindingSourceTools.GetDataRow(DGVMainKassenbuch.DataSource as BindingSource, indexPred);

          // Only writes and accepts the row when the lock date differs, so an unchanged
          // predecessor causes no repaint. AcceptChanges keeps the correction from being treated
          // as a pending user edit.
          if (!drUpdate[DCsperrDate].Equals(sperrPred.Value))
          {
            drUpdate[DCsperrDate] = sperrPred.Value;
            drUpdate.AcceptChanges();

            DGVMainKassenbuch.InvalidateRow(indexPred);
          }
        }
      }
    }

    #endregion NewEdit_DataCorrection

    /// <summary>
    /// Pressing Delete in the master grid runs the same checks and deletion as the delete command.
    /// </summary>
    private void DGVMainKassenbuch_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Delete)
      {
        this.CmdDelete_Execute(null, null);
      }
    }

    /// <summary>
    /// Needs rows in the grid and write right. The current row must pass, in order: no lock date,
    /// not opened by another user, no dependent later book (or a confirmed Yes on the additional
    /// page), no locked entries; then the user confirms and the rows are deleted.
    /// </summary>
    protected override void CmdDelete_Execute(object sender, EventArgs e)
    {
      // On the additional-books page later books only trigger a Yes/No question; on the monthly
      // page they block deletion outright.
      bool HasNext = (OkNavigatorContent.SelectedPage != null) && PageName_KassenbuchZusatz.Equals(OkNavigatorContent.SelectedPage.Name);

      if ((DataTableInBindingSourceTools.DataAvailable(DGVMainKassenbuch.DataSource)) && (GUIHelpers.HasUserRight(StandardScopes.Mandant, OfficeKit.UserAccessRights.Right.Write, true, false)))
      {
        bool execDelete = true;

        // All checks below look at the row of the current cell.
        DataRow DR = DataTableInBindingSourceTools.GetDataRow(DGVMainKassenbuch.DataSource, DGVMainKassenbuch.CurrentCell.RowIndex);
        DataTable DelTable = DR.Table;

        try
        {
          #region Locking Check (And Closed Table Check)
          // The checks run in order and each later one runs only while execDelete is still true,
          // so the user sees at most one refusal message.
          if (DR[Col_Sperrdatum] is DateTime)
          {
            MessageBox.Show(@"Ein gesperrtes offene Laden-Kassenbuch kann nicht gelöscht werden!", @"Kassenbuch löschen", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            execDelete = false;
          }

          OfficeKitIdentity usr;
          DateTime maxEdit;
          // IsInUse reports who holds the edit lock and since when; those values fill the message.
          if (execDelete && KassenBuchSperrHelper.IsInUse(DR, out usr, out maxEdit, true))
          {
            MessageBox.Show(@"Das offene Laden-Kassenbuch wird von " + usr.Name + @" seit " + maxEdit + @" bearbeitet. Es kann daher derzeit nicht gelöscht werden!", @"offenes Laden-Kassenbuch löschen", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            execDelete = false;
          }
          #endregion Locking Check (And Closed Table Check)

          #region IsLast Check
          if (execDelete)
          {
            // Start date, type and person identify the chain of books the row belongs to.
            DataColumn DCStartDate = "Startdatum".FindColumn(DelTable);
            DataColumn DCType = "KassenBuchTyp".FindColumn(DelTable);
            DataColumn DCPerson = "Person".FindColumn(DelTable);

            // Counts later, not deleted books of the same type and person. A count above zero
            // means this book is not the last one in its chain.
            SqlConditionObject cnd = new ALL(
              new MORE<DateTime>(new FULLYQUALIFIEDFIELD<DateTime>("[TKassenBuch].[DatumStart]"), new LITERAL<DateTime>((DateTime)DR[DCStartDate])),
              new EQUAL<int>(new FULLYQUALIFIEDFIELD<int>("[TKassenBuch].[KassenBuchTyp_FixedChoiceID]"), new LITERAL<int>((int)DR[DCType])),
              new EQUAL<int>(new FULLYQUALIFIEDFIELD<int>("[TKassenBuch].[PersonID]"), new LITERAL<int>((int)DR[DCPerson])),
              new NOTEQUAL<eBit>(new FULLYQUALIFIEDFIELD<eBit>("[TKassenBuch].[Geloescht]"), new LITERAL<eBit>(eBit.True))
              );

            using (OfficeKit.Data.IDbAccessHelpers myDbAccess = DbManager.CreateMainDbAccess("KsBchDelChk1"))
            {
              StringBuilder SBquery = new StringBuilder("SELECT COUNT(*) FROM TKassenBuch WHERE ");
              OfficeKit.Data.DbAccessHelpers.RenderSqlConditionObject(myDbAccess.GetDbType(), SBquery, cnd);

              // The scalar count is cast to int before comparing with zero.
              if ((int)myDbAccess.ExecuteScalarExt(SBquery.ToString()) > 0)
              {
                if (!HasNext)
                {
                  MessageBox.Show(@"Das offene Laden-Kassenbuch kann nicht gelöscht werden. Es gibt neuere offene Laden-Kassenbücher, die von diesem offene Laden-Kassenbucher abhängig sind.", @"offenes Laden-Kassenbücher löschen", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                  execDelete = false;
                }
                else
                {
                  if (DialogResult.No == MessageBox.Show(String.Format(@"Es gibt neuere offene Laden-Kassenbücher, die evtl. von diesem offene Laden-Kassenbuch abhängig sind.{0}{0}Soll gelöscht werden?", Environment.NewLine), @"offenes Laden-Kassenbuch löschen", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk))
                  {
                    execDelete = false;
                  }
                }
              }
            }
          }
          #endregion IsLast Check

          #region HasClosedEntry Check
          // Blocks deletion when any entry of this book carries a lock date in the database.
          if (execDelete)
          {
            // The primary key is read from the table itself rather than a fixed column name, so
            // the count of locked entries targets exactly this book.
            var kbID = (int)DR[DbManager.EnsurePrimaryKey(DelTable, false)[0]];

            var detailRestrict = new AND(
                        new EQUAL<int>(new FULLYQUALIFIEDFIELD<int>("[TKassenBuchDetail].[KassenBuchID]"), new LITERAL<int>(kbID)),
                        new NOTNULL<DateTime>(new FULLYQUALIFIEDFIELD<DateTime>("[TKassenBuchDetail].[DatumSperrung]"))
                        );

            using (OfficeKit.Data.IDbAccessHelpers myDbAccess = DbManager.CreateMainDbAccess("KsBchDelChk2"))
            {
              StringBuilder SBquery = new StringBuilder("SELECT COUNT(*) FROM TKassenBuchDetail WHERE ");
              OfficeKit.Data.DbAccessHelpers.RenderSqlConditionObject(myDbAccess.GetDbType(), SBquery, detailRestrict);

              if ((int)myDbAccess.ExecuteScalarExt(SBquery.ToString()) > 0)
              {
                MessageBox.Show(@"Das offene Laden-Kassenbuch kann nicht gelöscht werden. Es gibt darin Einträge, die bereits gesperrt sind.", @"offenes Laden-Kassenbuch löschen", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                execDelete = false;
              }
            }
          }
          #endregion HasClosedEntry Check
        }
        catch (Exception ex)
        {
          ErrorHandler.WriteMessageFileToLog("KassenBuchDeleteÜberprüfung.err", ErrorHandler.GetDebugInfo(ex), ErrorHandler.LogLevel.Headlines, null);
          MessageBox.Show(@"Es kann nicht ermittelt werden, ob gelöscht werden darf." + Environment.NewLine + Environment.NewLine + @"Bitte wenden Sie sich an den Support!", @"offenes Laden-Kassenbuch löschen - Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
          execDelete = false;
        }

        if (execDelete)
        {
          // Only the two known pages delete; any other selected page leaves the data untouched.
          switch (OkNavigatorContent.SelectedPage.Name)
          {
            case PageName_KassenbuchNormal:
            case PageName_KassenbuchZusatz:
              {
                // Deletion goes ahead only when the user confirms.
                if (ConfirmDeletion(DGVMainKassenbuch, false))
                {
                  // InsideDbUpdate names the data set being written while the lock is held; the
                  // finally block always clears it and resumes painting, even when DeleteRows
                  // throws.
                  lock (InsideDbUpdateLock)
                  {
                    InsideDbUpdate = DataSetKey_Kassenbuch;
                    DGVMainKassenbuch.SuspendPaint();
                    try
                    {
                      Cursor.Current = Cursors.WaitCursor;

                      // Deletes the rows chosen by GetDataRowsToProceed through the loader
                      // registered for the cash book key and reports whether the update succeeded.
                      bool updatePossible = AnyTable.DeleteRows(DataSetKeyToLoaderHelper[DataSetKey_Kassenbuch] as IDataBaseManager, GetDataRowsToProceed(DGVMainKassenbuch, false), false);

                      // The selection is cleared only after a successful delete.
                      if (updatePossible)
                      {
                        DGVMainKassenbuch.ClearSelection();
                      }
                      Cursor.Current = Cursors.Default;

                      // The user is told whether the deletion succeeded.
                      InformDeletionResult(updatePossible);
                    }
                    finally
                    {
                      DGVMainKassenbuch.ResumePaint(true);
                      InsideDbUpdate = null;

                      // When the last visible row was deleted the bindings are reset so the grid
                      // shows its empty state.
                      if (!DataTableInBindingSourceTools.DataAvailable(DGVMainKassenbuch.DataSource))
                      {
                        DGVMainKassenbuch.DataSource.ResetBindings(true);
                      }
                    }
                  }
                }
                break;
              }
            default:
              break;
          }
        }
      }
    }
    #endregion DataRemote

    #region Print

    private bool MainCall { get; set; }
    /// <summary>
    /// Returns false when the grid has no rows, and true otherwise, also when a modal plugin is
    /// open. The sender's Tag picks the output, the page picks category and display name, and an
    /// unknown page or output throws NotImplementedException.
    /// </summary>
    private bool Prepare_PrintJob(object sender, EventArgs e)
    {
      if (!ModalPluginOpened)
      {
        if (!DataTableInBindingSourceTools.DataAvailable(DGVMainKassenbuch.DataSource))
        {
          return false;
        }

        // Without a menu item sender the plain list preview is printed.
        Wo5MainWindow.CallType_PrintSend CT_PReceive = Wo5MainWindow.CallType_PrintSend.Print_Main_List;

        if (sender is KryptonContextMenuItem)
        {
          CT_PReceive = (Wo5MainWindow.CallType_PrintSend)((sender as KryptonContextMenuItem).Tag);
        }

        string printTargetCategory_Interpage = string.Empty;
        string printTargetDisplay_Intrapage = string.Empty;
        switch (OkNavigatorContent.SelectedPage.Name)
        {
          case PageName_KassenbuchNormal:
            {
              printTargetCategory_Interpage = PrintCategory_Normal;
              printTargetDisplay_Intrapage = PrintDisplay_Normal;
              break;
            }
          case PageName_KassenbuchZusatz:
            {
              printTargetCategory_Interpage = PrintCategory_Zusatz;
              printTargetDisplay_Intrapage = PrintDisplay_Zusatz;
              break;
            }
          default:
            throw new NotImplementedException("Dieser Kassenbuchtyp wird nicht unterstützt.");
        }

        // Example: on the monthly page the group is company ID, plugin ID and "Normal" joined by
        // dots.
        string printTargetGroup = String.Format("{0}.{1}.{2}", PluginInit.CompanyId, PluginInit.PluginId, printTargetCategory_Interpage);

        PrintJob.Targets TargetsGuarantueed;

        switch (CT_PReceive)
        {
          case Wo5MainWindow.CallType_PrintSend.Print_Main_List:
            TargetsGuarantueed = PrintJob.Targets.Preview;
            break;
          case Wo5MainWindow.CallType_PrintSend.Print_Main_ListAsPDF:
            TargetsGuarantueed = PrintJob.Targets.PDF;
            break;
          case Wo5MainWindow.CallType_PrintSend.Print_Main_ListAsEXCEL:
            TargetsGuarantueed = PrintJob.Targets.Excel;
            break;
          default:
            throw new NotImplementedException("Diese Druck-Ausgabe wird nicht unterstützt.");
        }

        if (TargetsGuarantueed != PrintJob.Targets.None)
        {
          // PrintContext is read later by HandlePrintJob, so it is set under the same lock as the
          // print call.
          lock (PrintLock)
          {
            PrintContext = CT_PReceive;
            PrintList(printTargetGroup, printTargetDisplay_Intrapage, TargetsGuarantueed, PrintJob.Types.List, null);
          }
        }
      }
      return true;
    }

    /// <summary>
    /// Accepts only the three list outputs stored by Prepare_PrintJob and lets the user choose
    /// between all and selected rows; any other stored context throws NotImplementedException.
    /// </summary>
    protected override KitPrintJobResult HandlePrintJob(IPrintAdapter PA, PrintJob PJ, bool performPrint = true, PrintJob.Targets extra = PrintJob.Targets.None)
    {
      Wo5MainWindow.CallType_PrintSend NC_PSend = PrintContext;

      switch (NC_PSend)
      {
        case Wo5MainWindow.CallType_PrintSend.Print_Main_List:
        case Wo5MainWindow.CallType_PrintSend.Print_Main_ListAsPDF:
        case Wo5MainWindow.CallType_PrintSend.Print_Main_ListAsEXCEL:
          PJ.AllowSelectAllOrSelected = true;
          break;
        default:
          throw new NotImplementedException("Diese Ausgabe-Art wird nicht unterstützt.");
      }
      // Preselects "selected rows only" from the current grid selection.
      PJ.PrintSelectedOnly = Preset_PrintSelectedOnly(DGVMainKassenbuch);

      return base.HandlePrintJob(PA, PJ, performPrint, extra);
    }

    /// <summary>
    /// Calling GetDataSet here runs this form's override, so it also rebuilds Mapping and
    /// Col_Sperrdatum and re-hides the key columns before the rows are picked.
    /// </summary>
    protected override KitPrintJobResult PerformPrintJob(IPrintAdapter PA, PrintJob PJ, FastSerializableDataSet Data)
    {
      // Prints the loaded data in grid order, either all rows or just the selected ones.
      return base.PerformPrintJob(PA,
                PJ,
                GetSortedFilteredDataSet(
                  GetDataSet(DataSetKey_Kassenbuch),
                  GetDataRowsToProceed(DGVMainKassenbuch, !PJ.PrintSelectedOnly)
                )
              );
    }

    /// <summary>
    /// Hands the current book to the other plugin for an individual print; the sender's Tag picks
    /// print, PDF or Excel, and the page picks the type flag. Returns false only when the grid has
    /// no rows.
    /// </summary>
    private bool Print_Distinct(object sender, EventArgs e)
    {
      if (!ModalPluginOpened)
      {
        if (!DataTableInBindingSourceTools.DataAvailable(DGVMainKassenbuch.DataSource))
        {
          return false;
        }

        Wo5MainWindow.CallType_PrintSend CT_PReceive = Wo5MainWindow.CallType_PrintSend.Print_Main_Distinct;

        if (sender is KryptonContextMenuItem)
        {
          CT_PReceive = (Wo5MainWindow.CallType_PrintSend)((sender as KryptonContextMenuItem).Tag);
        }

        string DistinctTarget = "Print";

        switch (CT_PReceive)
        {
          // An unknown Tag keeps the plain "Print" action.
          case Wo5MainWindow.CallType_PrintSend.Print_Main_Distinct: DistinctTarget = "Print"; break;
          case Wo5MainWindow.CallType_PrintSend.Print_Main_DistinctAsPDF: DistinctTarget = "PrintAsPDF"; break;
          case Wo5MainWindow.CallType_PrintSend.Print_Main_DistinctAsEXCEL: DistinctTarget = "PrintAsEXCEL"; break;
        }

        DataTableInBindingSourceTools.CurrentRowSelector CRS = null;
        string DistinctCommand = String.Empty;

        int ID = -1;

        string EditTemplateFlag = "Normal";
        if (OkNavigatorContent.SelectedPage.Name == PageName_KassenbuchZusatz) EditTemplateFlag = "Zusatz";

        CRS = new DataTableInBindingSourceTools.CurrentRowSelector(DGVMainKassenbuch, Col_ColumnName_KassenbuchID);
        // Example: PDF output on the monthly page gives "KIT.KassenbuchDiskret.PrintAsPDF+Normal".
        DistinctCommand = String.Format(CreationIdFormat, CompanyID_PluginID_Kassenbuch, DistinctTarget, "+", EditTemplateFlag);

        // The selector lets the base call find the current book by ID; the returned ID identifies
        // the book handled.
        ID = base.CmdNewEditRemote_FromGrid<TKassenBuch>(
          DGVMainKassenbuch,
          DistinctCommand,
          Wo5MainWindow.CallMode.Remoting_NoResult,
          CRS
          );

        // A positive ID means a book was returned; the details are reloaded and that row is
        // selected again.
        if (ID > 0)
        {
          UpdateOnDemandDetailDataHandler(TriggerTyp.CurrentItemChanged, RefreshData.Always, String.Empty);
          CRS.SelectCurrentRowByKey(ID);
        }
      }
      return true;
    }

    /// <summary>
    /// On focus the menu is reduced to a single placeholder heading; CreateCMI_MasterPrint replaces
    /// it when the menu drops down.
    /// </summary>
    private void OkButtonPrintSplit_GotFocus(object sender, EventArgs e)
    {
      // Shows a placeholder until the menu is built on drop-down.
      OkButtonPrintSplit.KitContextMenuItems.Items.Clear();
      OkButtonPrintSplit.KitContextMenuItems.Items.Add(this.CMCHelper.CreateMenuHeading("creating..."));
    }

    private void OkButtonPrintSplit_DropDown(object sender, ContextPositionMenuArgs e)
    {
      CreateCMI_MasterPrint();
    }

    /// <summary>
    /// Print command entry; the boolean result of Prepare_PrintJob is not used here.
    /// </summary>
    protected override void CmdPrint_Execute(object sender, EventArgs e)
    {
      Prepare_PrintJob(sender, e);
    }

    /// <summary>
    /// Marks the call as a main call and starts the single-book print.
    /// </summary>
    private void PrintMasterDistinct(object sender, EventArgs e)
    {
      this.MainCall = true;
      this.Print_Distinct(sender, e);
    }
    #endregion Print

    #region Sperrung-Handling
    /// <summary>
    /// The main grid runs in virtual mode, so the lock column's image is supplied here per cell:
    /// lock icon for a set lock date, edit-lock icon when IsInUse reports another session, open
    /// icon otherwise. Header cells and other columns are left alone.
    /// </summary>
    private void DGVMainKassenbuch_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
    {
      if (
           (e.ColumnIndex == -1)
           ||
           (e.RowIndex == -1)
         )
      {
        return; 
      }

      if (DGVMainKassenbuch.Columns[e.ColumnIndex] == SperrungPic)
      {
        BindingSource bs = DGVMainKassenbuch.DataSource;

        // Virtual mode can ask for rows beyond the binding source while the list is being rebuilt.
        if (e.RowIndex >= bs.Count)
        {
          return;
        }

        // Exceptions from the lock checks below are caught and ignored, so the cell simply gets no
        // image from this handler.
        DataRow dr = DataTableInBindingSourceTools.GetDataRow(bs, e.RowIndex);

        DataTable DT = dr.Table;

        try
        {
          // A set lock date wins over an edit lock; the edit lock is only checked for books that
          // are not locked.
          if (dr[Col_Sperrdatum] is DateTime)
          {
            e.Value = Resources.Lock_16;
          }
          else
          {
            if (KassenBuchSperrHelper.IsInUse(dr, out OfficeKitIdentity user, out DateTime maxEdit, false))
            {
              e.Value = Resources.Lock_Edit_16;
            }
            else
            {
              e.Value = Resources.Unlock_16;
            }
          }
        }
        catch { }
      }
    }

    /// <summary>
    /// Tooltip for the lock column: the lock date if set, otherwise who holds the edit lock and
    /// since when, otherwise none. Example: an edit lock taken today at 09:30 shows "seit 09:30
    /// durch" plus the user's name; an older one also shows the date.
    /// </summary>
    private void DGVMainKassenbuch_CellToolTipTextNeeded(object sender, DataGridViewCellToolTipTextNeededEventArgs e)
    {
      if (
           (e.ColumnIndex == -1)
           ||
           (e.RowIndex == -1)
         )
      {
        return;
      }

      if (DGVMainKassenbuch.Columns[e.ColumnIndex] == SperrungPic)
      {
        DataRow dr = DataTableInBindingSourceTools.GetDataRow(DGVMainKassenbuch.DataSource, e.RowIndex);

        object value = null;

        DataTable DT = dr.Table;

        try
        {
          value = dr[Col_Sperrdatum];
          if (value is DateTime)
          {
            e.ToolTipText = "Das Kassenbuch wurde am " + ((DateTime)value).ToShortDateString() + " gesperrt.";
          }
          else
          {
            if (KassenBuchSperrHelper.IsInUse(dr, out OfficeKitIdentity user, out DateTime maxEdit, false))
            {
              // The date is shown only when the edit lock did not start today.
              e.ToolTipText = "Das Kassenbuch ist seit " + (maxEdit.Date.Equals(DateTime.Today) ? "" : maxEdit.ToShortDateString() + " ") + maxEdit.ToShortTimeString() + " durch " + user.Name + " zur Bearbeitung gesperrt.";
            }
            else
            {
              e.ToolTipText = null;
            }
          }
        }
        catch { }
      }
    }

    /// <summary>
    /// Handles master row changes; the deferred pass sorts the entry grid by the Datum column
    /// ascending, but only when that data column and a grid column of the same name both exist.
    /// </summary>
    private void DataSource_CurrentItemChanged(object sender, EventArgs e)
    {
      if (sender != null)
      { // vermeide den Loop durch Endlos-Neuaufsetzen des Event-Handlers
        // Re-posts itself with a null sender so the sort runs after the current binding change has
        // finished; the null sender marks the deferred pass, and sorting directly inside the
        // handler could raise CurrentItemChanged again and loop.
        BeginInvoke(new EventHandler(DataSource_CurrentItemChanged), new object[] { null, null });
      }
      else
      {

        DataTable DTdetail = DataTableInBindingSourceTools.GetAttachedDataTable(DGVDetailKassenbucheintraege.DataSource);

        DataColumn DCDate = FieldName_Datum.FindColumn(DTdetail);
        if (DCDate != null)
        {
          DataGridViewColumn DGVCol = DGVDetailKassenbucheintraege.Columns[DCDate.ColumnName];
          if (DGVCol != null)
          {
            DGVDetailKassenbucheintraege.Sort(DGVCol, ListSortDirection.Ascending);
          }
        }
      }
    }

    /// <summary>
    /// Parses the column's data property name and handles only running number and date; for any
    /// other column e.Cancel stays false and the grid sorts itself.
    /// </summary>
    private void DGVDetailKassenbucheintraege_SortRequest(object sender, OKGrid.SortRequestEventArgs e)
    {
      var DCRes = new DataColumnParser.DataColumnParseResult(e.ColumnToSort.DataPropertyName);
      DataTable DTdetail = DataTableInBindingSourceTools.GetAttachedDataTable(DGVDetailKassenbucheintraege.DataSource);

      switch (DCRes.ExtDataColumnName)
      {
        // Sorting by running number uses date as second key, and vice versa; the grid's own sort
        // is cancelled since the helper sorts the source.
        case FieldName_LaufendeNummer:
          {
            if (EnsureSortingHelper())
            {
              SortingHelper.SortColumns = new DataColumn[]
              {
                FieldName_LaufendeNummer.FindColumn(DTdetail),
                FieldName_Datum.FindColumn(DTdetail)
              };

              SortingHelper.CalculateSorting(e.SortDirection == System.ComponentModel.ListSortDirection.Ascending ? "ASC" : "DESC");

              e.ColumnToSort.HeaderCell.SortGlyphDirection = (e.SortDirection == System.ComponentModel.ListSortDirection.Ascending ? SortOrder.Ascending : SortOrder.Descending);
            }

            e.Cancel = true;
            break;
          }
        case FieldName_Datum:
          {
            if (EnsureSortingHelper())
            {
              SortingHelper.SortColumns = new DataColumn[]
              {
                FieldName_Datum.FindColumn(DTdetail),
                FieldName_LaufendeNummer.FindColumn(DTdetail)
              };
              SortingHelper.CalculateSorting(e.SortDirection == System.ComponentModel.ListSortDirection.Ascending ? "ASC" : "DESC");

              e.ColumnToSort.HeaderCell.SortGlyphDirection = (e.SortDirection == System.ComponentModel.ListSortDirection.Ascending ? SortOrder.Ascending : SortOrder.Descending);
            }

            e.Cancel = true;

            break;
          }
      }
    }
    /// <summary>
    /// The helper is bound to the entry grid's data source at the time it is created; after a
    /// rebind it is null again and gets the new source here.
    /// </summary>
    private bool EnsureSortingHelper()
    {
      if (SortingHelper == null)
      {
        SortingHelper = new KassenbuchDetailSorting();
        SortingHelper.BindingSourceToSort = DGVDetailKassenbucheintraege.DataSource;
      }

      // Always true once created; kept as a guard for callers.
      return (SortingHelper != null);
    }

    /// <summary>
    /// Reads the open-lock data for the book from the database and writes user, computer and time
    /// stamp into the grid row; when the database returns nothing, the row is left unchanged.
    /// </summary>
    private void RefreshLockInformation(int ID, DataRow row)
    {
      // The row can be missing when the edited book is filtered out of the list.
      if (row == null) { return; }

      byte[] compID;
      object usrID;
      object timeStamp;

      if (KassenBuchSperrHelper.GetSperrInfoFromDB(ID, out compID, out usrID, out timeStamp))
      {
        DataColumn ColUserID = "Offen_Benutzer".FindColumn(row.Table);
        DataColumn ColComputerID = "Offen_Computer".FindColumn(row.Table);
        DataColumn ColTimeStamp = "Offen_TimeStamp".FindColumn(row.Table);

        row[ColUserID] = usrID;
        row[ColComputerID] = compID;
        row[ColTimeStamp] = timeStamp;
        // Accepted so the refreshed lock fields are not seen as pending changes.
        row.AcceptChanges();
      }
    }

    #endregion

    /// <summary>
    /// After the base refresh, recomputes the entry history columns and repaints the lock column,
    /// but only for the cash book key.
    /// </summary>
    protected override void RefreshDataSetImp(CallbackMessages<FastSerializableDataSet> sender, FastSerializableDataSet RefreshSet, string DataSetKey, bool CleanDS = true)
    {
      base.RefreshDataSetImp(sender, RefreshSet, DataSetKey, CleanDS);

      if (DataSetKey == DataSetKey_Kassenbuch)
      {
        DataTable DT = DataTableInBindingSourceTools.GetAttachedDataTable(DGVDetailKassenbucheintraege.DataSource);

        // The history columns are recomputed after every refresh, as new data arrives without them
        // calculated.
        DataColumn colInitID = DT.Columns["KassenBuchDetailID_calcInit"];
        DataColumn colState = DT.Columns["IsCurrent"];

        KassenbuchDetailHelper.CalculateHistoryColumns(DT, colInitID, colState);

        // The lock icons come from CellValueNeeded, so the column must be repainted to pick up new
        // lock states.
        DGVMainKassenbuch.InvalidateColumn(SperrungPic.Index);
      }
    }

    #region GUI

    #region Dispose
    /// <summary>
    /// Releases the designer components and the color style created in CustomSettings, then lets
    /// the base dispose.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
        if (PCS != null)
        {
          PCS.Dispose();
        }
        PCS = null;
      }

      base.Dispose(disposing);
    }
    #endregion Dispose

    /// <summary>
    /// Designer setup: places the master grid and the entry navigator in the split container, adds
    /// the lock image column, turns on virtual mode for the master grid and wires CellValueNeeded,
    /// CellToolTipTextNeeded, SortRequest and the preselection events. Its AutoScaleMode of Inherit
    /// is changed afterwards in the constructor.
    /// </summary>
    private void InitializeComponent()
    {
      IxvoTia.Wo5.GUITools.OKGridBase.SortByColumnInfoProviderSetup sortByColumnInfoProviderSetup1 = new IxvoTia.Wo5.GUITools.OKGridBase.SortByColumnInfoProviderSetup();
      this.OkNavigatorDetail = new IxvoTia.Wo5.GUITools.OKNavigator();
      this.PageDetailKassenbucheintraege = new IxvoTia.Wo5.GUITools.OKPage();
      this.DGVDetailKassenbucheintraege = new IxvoTia.Wo5.GUITools.OKGrid();
      this.DGVMainKassenbuch = new IxvoTia.Wo5.GUITools.OKGrid();
      this.SperrungPic = new System.Windows.Forms.DataGridViewImageColumn();
      ((System.ComponentModel.ISupportInitialize)(this.OkSplitContainerMasterDetail)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.OkSplitContainerMasterDetail.Panel1)).BeginInit();
      this.OkSplitContainerMasterDetail.Panel1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.OkSplitContainerMasterDetail.Panel2)).BeginInit();
      this.OkSplitContainerMasterDetail.Panel2.SuspendLayout();
      this.OkSplitContainerMasterDetail.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.OkNavigatorContent)).BeginInit();
      this.OkNavigatorContent.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain.Panel)).BeginInit();
      this.OkHeaderGroupMain.Panel.SuspendLayout();
      this.OkHeaderGroupMain.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.OkPanelButtonBar)).BeginInit();
      this.OkPanelButtonBar.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.OkNavigatorDetail)).BeginInit();
      this.OkNavigatorDetail.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.PageDetailKassenbucheintraege)).BeginInit();
      this.PageDetailKassenbucheintraege.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.DGVDetailKassenbucheintraege)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.DGVMainKassenbuch)).BeginInit();
      this.SuspendLayout();
      // 
      // OkSplitContainerMasterDetail
      // 
      this.OkSplitContainerMasterDetail.Location = new System.Drawing.Point(0, 90);
      // 
      // OkSplitContainerMasterDetail.Panel1
      // 
      this.OkSplitContainerMasterDetail.Panel1.Controls.Add(this.DGVMainKassenbuch);
      // 
      // OkSplitContainerMasterDetail.Panel2
      // 
      this.OkSplitContainerMasterDetail.Panel2.Controls.Add(this.OkNavigatorDetail);
      this.OkSplitContainerMasterDetail.Size = new System.Drawing.Size(895, 553);
      this.OkSplitContainerMasterDetail.SplitterDistance = 189;
      // 
      // OkNavigatorContent
      // 
      this.OkNavigatorContent.Bar.BarFirstItemInset = 5;
      this.OkNavigatorContent.Bar.BarMapExtraText = IxvoTia.OfficeKit.Krypton.Navigator.MapKryptonPageText.None;
      this.OkNavigatorContent.Bar.BarMapImage = IxvoTia.OfficeKit.Krypton.Navigator.MapKryptonPageImage.Small;
      this.OkNavigatorContent.Bar.BarMapText = IxvoTia.OfficeKit.Krypton.Navigator.MapKryptonPageText.TextTitle;
      this.OkNavigatorContent.Bar.CheckButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.Standalone;
      this.OkNavigatorContent.Bar.ItemMinimumSize = new System.Drawing.Size(20, 33);
      this.OkNavigatorContent.Bar.ItemSizing = IxvoTia.OfficeKit.Krypton.Navigator.BarItemSizing.SameHeight;
      this.OkNavigatorContent.Bar.TabBorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.TabBorderStyle.SquareEqualSmall;
      this.OkNavigatorContent.Bar.TabStyle = IxvoTia.OfficeKit.Krypton.Toolkit.TabStyle.Dock;
      this.OkNavigatorContent.Button.ButtonDisplayLogic = IxvoTia.OfficeKit.Krypton.Navigator.ButtonDisplayLogic.None;
      this.OkNavigatorContent.Button.CloseButtonAction = IxvoTia.OfficeKit.Krypton.Navigator.CloseButtonAction.None;
      this.OkNavigatorContent.Button.CloseButtonDisplay = IxvoTia.OfficeKit.Krypton.Navigator.ButtonDisplay.Hide;
      this.OkNavigatorContent.Button.ContextButtonAction = IxvoTia.OfficeKit.Krypton.Navigator.ContextButtonAction.SelectPage;
      this.OkNavigatorContent.Button.ContextButtonDisplay = IxvoTia.OfficeKit.Krypton.Navigator.ButtonDisplay.ShowEnabled;
      this.OkNavigatorContent.Button.ContextMenuMapImage = IxvoTia.OfficeKit.Krypton.Navigator.MapKryptonPageImage.Small;
      this.OkNavigatorContent.Button.ContextMenuMapText = IxvoTia.OfficeKit.Krypton.Navigator.MapKryptonPageText.TextTitle;
      this.OkNavigatorContent.Button.NextButtonAction = IxvoTia.OfficeKit.Krypton.Navigator.DirectionButtonAction.ModeAppropriateAction;
      this.OkNavigatorContent.Button.NextButtonDisplay = IxvoTia.OfficeKit.Krypton.Navigator.ButtonDisplay.ShowEnabled;
      this.OkNavigatorContent.Button.PreviousButtonAction = IxvoTia.OfficeKit.Krypton.Navigator.DirectionButtonAction.ModeAppropriateAction;
      this.OkNavigatorContent.Button.PreviousButtonDisplay = IxvoTia.OfficeKit.Krypton.Navigator.ButtonDisplay.ShowEnabled;
      this.OkNavigatorContent.Group.GroupBackStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.ControlClientLast;
      this.OkNavigatorContent.Group.GroupBorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBorderStyle.ControlClientLast;
      this.OkNavigatorContent.Header.HeaderStyleBar = IxvoTia.OfficeKit.Krypton.Toolkit.HeaderStyle.Secondary;
      this.OkNavigatorContent.Header.HeaderStylePrimary = IxvoTia.OfficeKit.Krypton.Toolkit.HeaderStyle.Primary;
      this.OkNavigatorContent.Header.HeaderStyleSecondary = IxvoTia.OfficeKit.Krypton.Toolkit.HeaderStyle.Secondary;
      this.OkNavigatorContent.Panel.PanelBackStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.PanelClient;
      this.OkNavigatorContent.Size = new System.Drawing.Size(895, 34);
      // 
      // OkSearchBarMaster
      // 
      this.OkSearchBarMaster.CombinationColumns = new string[0];
      // 
      // OkPreselectBarMaster
      // 
      this.OkPreselectBarMaster.Location = new System.Drawing.Point(546, 34);
      this.OkPreselectBarMaster.PreselectChanged += new System.EventHandler(this.OkPreselectBarMaster_ApplyPreselect);
      this.OkPreselectBarMaster.ApplyPreselect += new IxvoTia.Wo5.GUITools.OKCombobox.EditButtonClickHandler(this.OkPreselectBarMaster_ApplyPreselect);
      // 
      // BorderSearchPreselectBottom
      // 
      this.BorderSearchPreselectBottom.Location = new System.Drawing.Point(0, 89);
      this.BorderSearchPreselectBottom.StateCommon.Color1 = System.Drawing.Color.Silver;
      this.BorderSearchPreselectBottom.StateCommon.ColorStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteColorStyle.Solid;
      this.BorderSearchPreselectBottom.StateCommon.ImageStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteImageStyle.Normal;
      // 
      // OkHeaderGroupMain
      // 
      this.OkHeaderGroupMain.StateCommon.Back.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(237)))), ((int)(((byte)(237)))));
      this.OkHeaderGroupMain.StateCommon.Back.ColorStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteColorStyle.Solid;
      this.OkHeaderGroupMain.StateCommon.Back.ImageStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteImageStyle.Normal;
      this.OkHeaderGroupMain.StateCommon.Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.None;
      this.OkHeaderGroupMain.StateCommon.Border.ImageStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteImageStyle.Normal;
      this.OkHeaderGroupMain.StateCommon.Border.Width = 1;
      this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.None;
      this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Border.ImageStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteImageStyle.Normal;
      this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Border.Width = 1;
      this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.LongText.Color1 = System.Drawing.Color.WhiteSmoke;
      this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.LongText.ColorStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteColorStyle.Solid;
      this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.LongText.ImageStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteImageStyle.Normal;
      this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.LongText.Trim = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteTextTrim.Inherit;
      this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.Padding = new System.Windows.Forms.Padding(-1, 7, -1, 5);
      this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.ShortText.Color1 = System.Drawing.Color.White;
      this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.ShortText.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F);
      this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.ShortText.ImageStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteImageStyle.Normal;
      this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.ShortText.Trim = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteTextTrim.Inherit;
      this.OkHeaderGroupMain.StateNormal.Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.None;
      this.OkHeaderGroupMain.StateNormal.Border.ImageStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteImageStyle.Normal;
      this.OkHeaderGroupMain.StateNormal.HeaderPrimary.Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.None;
      this.OkHeaderGroupMain.StateNormal.HeaderPrimary.Border.ImageStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteImageStyle.Normal;
      // 
      // OkHeaderGroupMain.ValuesPrimary
      // 
      this.OkHeaderGroupMain.ValuesPrimary.Description = "12.02.2008";
      this.OkHeaderGroupMain.ValuesPrimary.Heading = "... PluginTitle";
      this.OkHeaderGroupMain.ValuesPrimary.Image = null;
      // 
      // OkHeaderGroupMain.ValuesSecondary
      // 
      this.OkHeaderGroupMain.ValuesSecondary.Heading = "";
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
      // OkNavigatorDetail
      // 
      this.OkNavigatorDetail.Bar.BarMapExtraText = IxvoTia.OfficeKit.Krypton.Navigator.MapKryptonPageText.None;
      this.OkNavigatorDetail.Bar.BarMapImage = IxvoTia.OfficeKit.Krypton.Navigator.MapKryptonPageImage.Small;
      this.OkNavigatorDetail.Bar.BarMapText = IxvoTia.OfficeKit.Krypton.Navigator.MapKryptonPageText.TextTitle;
      this.OkNavigatorDetail.Bar.CheckButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.Standalone;
      this.OkNavigatorDetail.Bar.ItemSizing = IxvoTia.OfficeKit.Krypton.Navigator.BarItemSizing.SameHeight;
      this.OkNavigatorDetail.Bar.TabBorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.TabBorderStyle.SquareEqualSmall;
      this.OkNavigatorDetail.Bar.TabStyle = IxvoTia.OfficeKit.Krypton.Toolkit.TabStyle.DockAutoHidden;
      this.OkNavigatorDetail.Button.ButtonDisplayLogic = IxvoTia.OfficeKit.Krypton.Navigator.ButtonDisplayLogic.None;
      this.OkNavigatorDetail.Button.CloseButtonAction = IxvoTia.OfficeKit.Krypton.Navigator.CloseButtonAction.None;
      this.OkNavigatorDetail.Button.CloseButtonDisplay = IxvoTia.OfficeKit.Krypton.Navigator.ButtonDisplay.Hide;
      this.OkNavigatorDetail.Button.ContextButtonAction = IxvoTia.OfficeKit.Krypton.Navigator.ContextButtonAction.SelectPage;
      this.OkNavigatorDetail.Button.ContextButtonDisplay = IxvoTia.OfficeKit.Krypton.Navigator.ButtonDisplay.ShowEnabled;
      this.OkNavigatorDetail.Button.ContextMenuMapImage = IxvoTia.OfficeKit.Krypton.Navigator.MapKryptonPageImage.Small;
      this.OkNavigatorDetail.Button.ContextMenuMapText = IxvoTia.OfficeKit.Krypton.Navigator.MapKryptonPageText.TextTitle;
      this.OkNavigatorDetail.Button.NextButtonAction = IxvoTia.OfficeKit.Krypton.Navigator.DirectionButtonAction.ModeAppropriateAction;
      this.OkNavigatorDetail.Button.NextButtonDisplay = IxvoTia.OfficeKit.Krypton.Navigator.ButtonDisplay.ShowEnabled;
      this.OkNavigatorDetail.Button.PreviousButtonAction = IxvoTia.OfficeKit.Krypton.Navigator.DirectionButtonAction.ModeAppropriateAction;
      this.OkNavigatorDetail.Button.PreviousButtonDisplay = IxvoTia.OfficeKit.Krypton.Navigator.ButtonDisplay.ShowEnabled;
      this.OkNavigatorDetail.Dock = System.Windows.Forms.DockStyle.Fill;
      this.OkNavigatorDetail.Group.GroupBackStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.ButtonListItem;
      this.OkNavigatorDetail.Group.GroupBorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBorderStyle.ButtonListItem;
      this.OkNavigatorDetail.Header.HeaderStyleBar = IxvoTia.OfficeKit.Krypton.Toolkit.HeaderStyle.Secondary;
      this.OkNavigatorDetail.Header.HeaderStylePrimary = IxvoTia.OfficeKit.Krypton.Toolkit.HeaderStyle.Primary;
      this.OkNavigatorDetail.Header.HeaderStyleSecondary = IxvoTia.OfficeKit.Krypton.Toolkit.HeaderStyle.Secondary;
      this.OkNavigatorDetail.Location = new System.Drawing.Point(10, 0);
      this.OkNavigatorDetail.Name = "OkNavigatorDetail";
      this.OkNavigatorDetail.NavigatorMode = IxvoTia.OfficeKit.Krypton.Navigator.NavigatorMode.BarTabGroup;
      this.OkNavigatorDetail.PageBackStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.ButtonListItem;
      // 
      // 
      // 
      this.OkNavigatorDetail.Pages.AddRange(new IxvoTia.OfficeKit.Krypton.Navigator.KryptonPage[] {
            this.PageDetailKassenbucheintraege});
      this.OkNavigatorDetail.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
      this.OkNavigatorDetail.Panel.PanelBackStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.PanelClient;
      this.OkNavigatorDetail.Size = new System.Drawing.Size(875, 347);
      this.OkNavigatorDetail.TabIndex = 2;
      this.OkNavigatorDetail.Text = "okNavigator1";
      // 
      // PageDetailKassenbucheintraege
      // 
      this.PageDetailKassenbucheintraege.Controls.Add(this.DGVDetailKassenbucheintraege);
      this.PageDetailKassenbucheintraege.MinimumSize = new System.Drawing.Size(50, 50);
      this.PageDetailKassenbucheintraege.Name = "PageDetailKassenbucheintraege";
      this.PageDetailKassenbucheintraege.Padding = new System.Windows.Forms.Padding(0, 15, 0, 0);
      this.PageDetailKassenbucheintraege.Size = new System.Drawing.Size(873, 321);
      this.PageDetailKassenbucheintraege.Text = "Kassenbucheinträge";
      this.PageDetailKassenbucheintraege.TextDescription = "";
      this.PageDetailKassenbucheintraege.TextTitle = "";
      this.PageDetailKassenbucheintraege.ToolTipStyle = IxvoTia.OfficeKit.Krypton.Toolkit.LabelStyle.ToolTip;
      this.PageDetailKassenbucheintraege.ToolTipTitle = "Page ToolTip";
      this.PageDetailKassenbucheintraege.UniqueName = "42EEE3C54292461542EEE3C542924615";
      this.PageDetailKassenbucheintraege.Visible = false;
      // 
      // DGVDetailKassenbucheintraege
      // 
      this.DGVDetailKassenbucheintraege.AllowUserToAddRows = false;
      this.DGVDetailKassenbucheintraege.AllowUserToOrderColumns = true;
      this.DGVDetailKassenbucheintraege.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.DGVDetailKassenbucheintraege.Dock = System.Windows.Forms.DockStyle.Fill;
      this.DGVDetailKassenbucheintraege.DrawInfoNoData = false;
      this.DGVDetailKassenbucheintraege.GridStyles.Style = IxvoTia.OfficeKit.Krypton.Toolkit.DataGridViewStyle.List;
      this.DGVDetailKassenbucheintraege.GridStyles.StyleBackground = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.GridBackgroundList;
      this.DGVDetailKassenbucheintraege.GridStyles.StyleColumn = IxvoTia.OfficeKit.Krypton.Toolkit.GridStyle.List;
      this.DGVDetailKassenbucheintraege.GridStyles.StyleDataCells = IxvoTia.OfficeKit.Krypton.Toolkit.GridStyle.List;
      this.DGVDetailKassenbucheintraege.GridStyles.StyleRow = IxvoTia.OfficeKit.Krypton.Toolkit.GridStyle.List;
      this.DGVDetailKassenbucheintraege.Location = new System.Drawing.Point(0, 15);
      this.DGVDetailKassenbucheintraege.Name = "DGVDetailKassenbucheintraege";
      this.DGVDetailKassenbucheintraege.NonSortableMode = false;
      this.DGVDetailKassenbucheintraege.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
      this.DGVDetailKassenbucheintraege.RowHeadersWidth = 20;
      this.DGVDetailKassenbucheintraege.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
      this.DGVDetailKassenbucheintraege.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
      this.DGVDetailKassenbucheintraege.Size = new System.Drawing.Size(873, 306);
      this.DGVDetailKassenbucheintraege.TabIndex = 7;
      this.DGVDetailKassenbucheintraege.SortRequest += new IxvoTia.Wo5.GUITools.OKGrid.SortRequestHandler(this.DGVDetailKassenbucheintraege_SortRequest);
      // 
      // DGVMainKassenbuch
      // 
      this.DGVMainKassenbuch.AllowUserToAddRows = false;
      this.DGVMainKassenbuch.AllowUserToOrderColumns = true;
      this.DGVMainKassenbuch.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.DGVMainKassenbuch.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.SperrungPic});
      this.DGVMainKassenbuch.DrawInfoNoData = false;
      this.DGVMainKassenbuch.GridStyles.Style = IxvoTia.OfficeKit.Krypton.Toolkit.DataGridViewStyle.List;
      this.DGVMainKassenbuch.GridStyles.StyleBackground = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.GridBackgroundList;
      this.DGVMainKassenbuch.GridStyles.StyleColumn = IxvoTia.OfficeKit.Krypton.Toolkit.GridStyle.List;
      this.DGVMainKassenbuch.GridStyles.StyleDataCells = IxvoTia.OfficeKit.Krypton.Toolkit.GridStyle.List;
      this.DGVMainKassenbuch.GridStyles.StyleRow = IxvoTia.OfficeKit.Krypton.Toolkit.GridStyle.List;
      this.DGVMainKassenbuch.Location = new System.Drawing.Point(21, 23);
      this.DGVMainKassenbuch.Name = "DGVMainKassenbuch";
      this.DGVMainKassenbuch.NonSortableMode = false;
      this.DGVMainKassenbuch.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
      this.DGVMainKassenbuch.RowHeadersWidth = 20;
      this.DGVMainKassenbuch.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
      this.DGVMainKassenbuch.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
      this.DGVMainKassenbuch.Size = new System.Drawing.Size(269, 72);
      sortByColumnInfoProviderSetup1.Provider = this.OkButtonSortSplit;
      this.DGVMainKassenbuch.SortInfoProviders.Add(sortByColumnInfoProviderSetup1);
      this.DGVMainKassenbuch.TabIndex = 5;
      this.DGVMainKassenbuch.VirtualMode = true;
      this.DGVMainKassenbuch.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.DGVMainKassenbuch_CellValueNeeded);
      this.DGVMainKassenbuch.CellToolTipTextNeeded += new System.Windows.Forms.DataGridViewCellToolTipTextNeededEventHandler(this.DGVMainKassenbuch_CellToolTipTextNeeded);
      // 
      // SperrungPic
      // 
      this.SperrungPic.HeaderText = "SperrPic";
      this.SperrungPic.Image = global::IxvoTia.Wo5.Buchhaltung.Properties.Resources._1x1;
      this.SperrungPic.Name = "SperrungPic";
      this.SperrungPic.ReadOnly = true;
      this.SperrungPic.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
      // 
      // KassenbuchVerwaltung
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
      this.ClientSize = new System.Drawing.Size(1008, 730);
      this.Location = new System.Drawing.Point(0, 0);
      this.Name = "KassenbuchVerwaltung";
      this.ShowOkSearchBarMaster = false;
      this.Text = "office freund  -  Mandant: ";
      ((System.ComponentModel.ISupportInitialize)(this.OkSplitContainerMasterDetail.Panel1)).EndInit();
      this.OkSplitContainerMasterDetail.Panel1.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.OkSplitContainerMasterDetail.Panel2)).EndInit();
      this.OkSplitContainerMasterDetail.Panel2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.OkSplitContainerMasterDetail)).EndInit();
      this.OkSplitContainerMasterDetail.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.OkNavigatorContent)).EndInit();
      this.OkNavigatorContent.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain.Panel)).EndInit();
      this.OkHeaderGroupMain.Panel.ResumeLayout(false);
      this.OkHeaderGroupMain.Panel.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain)).EndInit();
      this.OkHeaderGroupMain.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.OkPanelButtonBar)).EndInit();
      this.OkPanelButtonBar.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.OkNavigatorDetail)).EndInit();
      this.OkNavigatorDetail.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.PageDetailKassenbucheintraege)).EndInit();
      this.PageDetailKassenbucheintraege.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.DGVDetailKassenbucheintraege)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.DGVMainKassenbuch)).EndInit();
      this.ResumeLayout(false);

    }

    #region Components
    /// <summary>
    /// Designer container, disposed in Dispose when disposing is true.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    private OKNavigator OkNavigatorDetail;
    /// <summary>
    /// Entry grid; its sort requests go through the sorting helper rather than the grid's own sort.
    /// </summary>
    private OKGrid DGVDetailKassenbucheintraege;
    /// <summary>
    /// Master grid in virtual mode; the lock column's values come from CellValueNeeded.
    /// </summary>
    private OKGrid DGVMainKassenbuch;
    /// <summary>
    /// Lock icon column; the designer gives it a 1x1 resource image, and the real icons come from
    /// CellValueNeeded.
    /// </summary>
    private System.Windows.Forms.DataGridViewImageColumn SperrungPic;
    private OKPage PageDetailKassenbucheintraege; 
    #endregion Components

    #endregion Gui
  }
}
