/*
 * Builds the category tabs and a bindable menu table from the host's plugin list and the current
 * user's menu configuration in the database. InitializeMenuSetupData loads that configuration with
 * a refresh service attached. CreateMenuInfoData merges it with MenuEntries into MenuInfo, adds
 * separator rows and builds one navigator page per category, raising RecreatingMenuInfoSource
 * before each rebuild and ReadyForBinding after it. Database refreshes arrive through
 * RefreshMenuDataSet, which marshals onto the owner's UI thread and rebuilds. Switching pages
 * filters the shared MenuInfoSource by page text and moves the one grid onto the new page, and
 * SaveToDb writes edited rows back without separators.
 */
using System;
using SimmoTech.Utils.Data;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Data.Common;
using System.Xml.Serialization;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using IxvoTia.Wo5.Menu.Properties;
using IxvoTia.Wo5.GUITools;
using IxvoTia.Wo5.Constants;
using IxvoTia.OfficeKit;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Data.Conditions.Compare;
using IxvoTia.OfficeKit.Data.Conditions.Logic;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.OfficeKit.Data.Conditions.Sorting;

using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Helpers;
using static IxvoTia.OfficeKit.Helpers.OperationThread;
using IxvoTia.OfficeKit.Krypton.Navigator;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Logon;

using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.Communication;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.RemoteLoader;

using static IxvoTia.OfficeKit.RemoteLoader.PluginHostInfo;

using IxvoTia.Wo5.GUITools;
using IxvoTia.Wo5.Constants;


using Conds = IxvoTia.OfficeKit.Data.Conditions.Compare;

namespace IxvoTia.Wo5.Menu
{
    /// <summary>
    /// Keeps the window, navigator, prototype page and grid passed to the constructor for its whole
    /// life. Dispose releases those controls as well as the data.
    /// </summary>
    public sealed class MenuInfoCreationSession:IDisposable
    {
        #region Common Fields
        KitWindow Owner;

        /// <summary>
        /// Shared by every category page. The grid stays bound to this one source, and only its
        /// Filter changes when the page changes.
        /// </summary>
        BindingSource _MenuInfoSource = new OKBindingSource();
        /// <summary>
        /// CreateMenuInfoStructure creates this on the first rebuild. Later rebuilds only clear it,
        /// so bindings to the table and its source survive refreshes.
        /// </summary>
        DataTable _MenuInfo;
        DataGridView MenuInfoGrid;
        /// <summary>
        /// Created on first use by the SeperatorCellStyle getter and dropped on Dispose.
        /// </summary>
        DataGridViewCellStyle _SeperatorCellStyle;
        /// <summary>
        /// Exposed read-only through SeperatorCellHeigth; the class never assigns it again.
        /// </summary>
        int _SeperatorCellHeigth = 3;

        DbManager DataBaseManager;
        IOperationFeedback Feedback;

        /// <summary>
        /// Pairs a plugin entry with its position in MenuEntries. That position becomes the row's
        /// CreationIndex, which is 0 or more for plugins and -1 only for separators.
        /// </summary>
        private struct MenuEntryInfoEx
        {
            public MenuEntryInfo MenuEntryInfo;
            public int CreationIndex;
            public MenuEntryInfoEx(MenuEntryInfo MenuEntryInfo, int CreationIndex)
            {
                this.MenuEntryInfo = MenuEntryInfo;
                this.CreationIndex = CreationIndex;
            }
        }

        /// <summary>
        /// Plugin list from the constructor. Each allowed entry needs its own GUID and key hash
        /// pair, because a repeated pair makes the dictionary Add in CreateMenuInfoData throw.
        /// </summary>
        MenuEntryInfo[] MenuEntries;

        /// <summary>
        /// Configuration data set holding the TPlugin and TMenue tables. It stays loaded for the
        /// session's life, and refreshes are merged into it.
        /// </summary>
        FastSerializableDataSet MenuConfigurationInfo;
        IRefreshService MenuConfigRefreshService;

        /// <summary>
        /// True only while CreateMenuInfoData writes its own changes back. RefreshMenuDataSet then
        /// invokes synchronously and passes the flag to DbManager.RefreshDataSet.
        /// </summary>
        bool InsideDbUpdate;

        #endregion


        #region Konstanten
        private const string PluginID_ColumnName = "PluginID";
        private const string BenutzerID_ColumnName = "BenutzerID";

        private const string DisplayText_ColumnName = "DisplayText";
        private const string Category_ColumnName = "Category";
        private const string CategoryIndex_ColumnName = "CategoryIndex";
        private const string PluginTitle_ColumnName = "PluginTitle";
        private const string PluginSubTitle_ColumnName = "PluginSubTitle";
        private const string Description_ColumnName = "Description";
        private const string Color_ColumnName = "Color";
        private const string SortCode_ColumnName = "SortCode";

        private const string CreationIndex_ColumnName = "CreationIndex";
        private const string Hide_ColumnName = "Hide";
        private const string Licensestate_ColumnName = "LicenseState";

        private const string UnsortedGroup = "9999";

        /// <summary>
        /// {0} is the page text. The first form keeps only rows whose Hide column is false and is
        /// used while FilterMenuEntries is true.
        /// </summary>
        const string FilterFormatHide = "Category='{0}' AND Hide='False'";
        const string FilterFormatNoHide = "Category='{0}'";

        /// <summary>
        /// Tag of the news page. Handlers compare page tags with it to leave the news page out of
        /// filtering and selection saving.
        /// </summary>
        const string cNewsKey = "News";
        #endregion


        #region KonstruktorEreignisse

        OKNavigator CategoryNavigator;
        OKPage CategoryPagePrototype;
        /// <summary>
        /// Stores the controls and subscribes to navigator clicks, page selection and arrow keys on
        /// both navigator and grid. No data is loaded until InitializeMenuSetupData runs.
        /// </summary>
        public MenuInfoCreationSession(KitWindow Owner, DbManager DataBaseManager, OKNavigator CategoryNavigator, OKPage CategoryPagePrototype, DataGridView MenuInfoGrid, MenuEntryInfo[] MenuEntries, IOperationFeedback Feedback)
        {
            this.Owner = Owner;
            this.DataBaseManager = DataBaseManager;
            this.MenuEntries = MenuEntries;
            this.Feedback = Feedback;

            this.CategoryNavigator = CategoryNavigator;
            this.CategoryPagePrototype = CategoryPagePrototype;
            this.MenuInfoGrid = MenuInfoGrid;

            this.CategoryNavigator.Click +=  new EventHandler(CategoryNavigator_Click);
            this.CategoryNavigator.Selecting += new EventHandler<KryptonPageCancelEventArgs>(MenuCategoryChanging);
            this.CategoryNavigator.Selected += new EventHandler<KryptonPageEventArgs>(MenuCategoryChanged);
            this.CategoryNavigator.KeyDown += new KeyEventHandler(CategoryNavigator_KeyDown);

            this.MenuInfoGrid.KeyDown += new KeyEventHandler(EntriesForCategory_KeyDown);
        }
        #endregion


        #region Eigenschaftsbehandlungen

        public DataTable MenuInfo { get { return _MenuInfo; } }

        public BindingSource MenuInfoSource { get { return _MenuInfoSource; } }
        /// <summary>
        /// Gibt den CellStyle der Separatoren zurück
        /// </summary>
        public DataGridViewCellStyle SeperatorCellStyle
        {
            // Built once with the separator colour and reused by every later call.
            get {
                if (_SeperatorCellStyle == null)
                {
                    _SeperatorCellStyle = new DataGridViewCellStyle();
                    _SeperatorCellStyle.BackColor = Wo5Colors.SeparatorColor;
                }
                return _SeperatorCellStyle;
            }
        }

        public int SeperatorCellHeigth { get { return _SeperatorCellHeigth; } }

        /// <summary>
        /// Gibt oder setzt den Wert, ob automatisch ausgelöste Events der Datensetzaktualiesierungsklasse
        /// zugelassen werden.
        /// </summary>
        public bool MenuDataRefreshesEnabled
        {
            // Reads as false until InitializeMenuSetupData has created the refresh service, and
            // setting it before then has no effect.
            get { if (MenuConfigRefreshService == null) { return false; } else { return MenuConfigRefreshService.RefreshReceiverEnabled; } }
            set { if (MenuConfigRefreshService != null) { MenuConfigRefreshService.RefreshReceiverEnabled = value; } }
        }
        #endregion


        #region Implementierung der Methoden
        /// <summary>
        /// Lädt die Menüdaten im Hintergrund, im Hauptmenü wie in "Menü anpassen". Das Fenster bekommt vorher sein Handle,
        /// denn die Sitzung entsteht im Hintergrund und erhält das Fenster und seine Steuerelemente. GetSession legt sie beim
        /// ersten Aufruf an; jeder weitere Aufruf lädt nur die Daten neu.
        /// </summary>
        internal static void InitializeInBackground(KitWindow Owner, string Name, Func<MenuInfoCreationSession> GetSession)
        {
            // Reading Handle forces the window handle to exist on the calling thread before the
            // worker starts, because InitializeMenuSetupData throws without it.
            IntPtr Handle = Owner.Handle;
            OperationThread.PerformOperationNoWait(Name, Name, TimeSpan.FromSeconds(-10), new ThreadStart(() => GetSession().InitializeMenuSetupData()));
        }

        public void InitializeMenuSetupData()
        {
            // Callers must have created the owner's handle first, which InitializeInBackground
            // ensures.
            if (!Owner.IsHandleCreated) throw new InvalidOperationException("Handle of Owner must be created before calling this method!");
            using (ManualResetEvent OperationHasEnded = new ManualResetEvent(false))
            {
                try
                {
                    // Wraps RefreshMenuDataSet as the callback the refresh service calls when the
                    // configuration changes in the database.
                    CallbackMessages<FastSerializableDataSet> Marshalled =
                        new CallbackMessages<FastSerializableDataSet>(this, RefreshMenuDataSet);


                    string DataSetName = OfficeKitHelpers.GetDataSetURI(OfficeKitHelpers.DataSetTarget.Addin, ((IPluginHelperHandling)Owner).GetPluginInfo(), "KIT.MenuConfig");

                    // The condition limits the data to the current user's TMenue rows and to
                    // TPlugin rows whose UsageAllowed bit is set.
                    MenuConfigRefreshService = KitService.GetService<IRefreshService>(DataBaseManager, DataSetName,
                                                                           new WrappedSqlConditionObject(
                                                                                                         new AND(
                                                                                                                 new EQUAL<int>(new FULLYQUALIFIEDFIELD<int>("TMenue", BenutzerID_ColumnName), new LITERAL<int>(PrincipalAccess.CurrentIdentity.BenutzerID)),
                                                                                                                 new EQUAL<eBit>(new FULLYQUALIFIEDFIELD<eBit>("TPlugin", "UsageAllowed"), CONST_LITERAL.TRUE_BIT)
                                                                                                                )
                                                                                                        ),
                                                                           Marshalled.Marshalled);
                    // Refreshes stay enabled while loading and building and are switched off once
                    // the first build returns. Callers can turn them on again through
                    // MenuDataRefreshesEnabled.
                    MenuDataRefreshesEnabled = true;

                    // Loads the data sorted by SortCode. OperationHasEnded is handed to GetDataSet
                    // and is set in the finally block whether the load succeeds or throws.
                    MenuConfigurationInfo =
                      DbManager.GetDataSet(//throws InvalidOperationException,MissingPrimaryKeyException,ObjectDisposedException
                                                          DataSetName,
                                                         DataBaseManager,
                                                         MenuConfigRefreshService,
                                                         new SORT(new SqlConditionObjectArray<Sorting>(new ASC<string>(new DBFIELD<string>(SortCode_ColumnName)))),
                                                         null,
                                                         Feedback,
                                                         OperationHasEnded
                                                         );
                    // First build with IsRefresh false, which may store new plugin rows and drop
                    // duplicate menu rows before any rows are built.
                    CreateMenuInfoData(false);

                    MenuDataRefreshesEnabled = false;
                }
                finally
                {
                    // Signals the end even after an exception, then releases the handle before the
                    // using block disposes it.
                    OperationHasEnded.Set();
                    OperationHasEnded.Close();
                }
            }
        }

        /// <summary>
        /// Builds without applying plugin defaults.
        /// </summary>
        void CreateMenuInfoData(bool IsRefresh)
        {
            CreateMenuInfoData(IsRefresh, false);
        }
        /// <summary>
        /// Rebuilds MenuInfo and the category pages from MenuConfigurationInfo and MenuEntries.
        /// With IsRefresh false, if reconciling the tables changed the data set, the changes are
        /// written and the method returns without building rows. ResetToDefault applies the
        /// plugins' default sort codes and visibility on top of the stored rows. The method may run
        /// on a worker thread; page changes are posted to the UI thread, and the ready events are
        /// marshalled there.
        /// </summary>
        void CreateMenuInfoData(bool IsRefresh, bool ResetToDefault)
        {
            bool wasMenuDataRefreshEnabled = MenuDataRefreshesEnabled;
            // During a refresh the receiver is off, and on the first load it is on. The finally
            // block restores the earlier value either way.
            MenuDataRefreshesEnabled = !IsRefresh;
            try
            {
                int SelectedIndex = 0;
                try
                {
                    // Any failure reading the selection leaves index 0, which is what gets
                    // restored after the rebuild.
                    SelectedIndex = CategoryNavigator.SelectedIndex;
                }
                catch { }
                // Saved per-page row positions refer to the old rows, so they are dropped.
                RowIndexOnPage.Clear();
                Dictionary<PluginKey, DataRow> PluginDataKey = new Dictionary<PluginKey, DataRow>();
                DataTable PluginData = MenuConfigurationInfo.Tables["TPlugin"];
                DataColumn GUIDColumn = PluginData.Columns["GUID"];
                DataColumn PublicKeyHashColumn = PluginData.Columns["AssemblyPublicKey"];
                DataColumn UsageAllowedColumn = PluginData.Columns["UsageAllowed"];
                DataColumn RequiredLicense_Column;
                DataColumn LicenseState_Column;
                // Data sets without the license columns get both added together, with LicenseState
                // defaulting to includedInMainLicense. The check only looks at RequiredLicense.
                RequiredLicense_Column = PluginData.Columns["RequiredLicense"];
                LicenseState_Column = PluginData.Columns[Licensestate_ColumnName];
                if (RequiredLicense_Column == null)
                {
                    RequiredLicense_Column = new DataColumn("RequiredLicense", typeof(string));
                    LicenseState_Column = new DataColumn(Licensestate_ColumnName, typeof(LicenseState)) { DefaultValue = LicenseState.includedInMainLicense };
                    PluginData.Columns.AddRange(new DataColumn[] { RequiredLicense_Column, LicenseState_Column });
                }
                DataColumn PluginIdColumn = PluginData.Columns[PluginID_ColumnName];

                // Indexes TPlugin rows by GUID and public key hash. A repeat with the same
                // PluginID and UsageAllowed is only traced, and the first row is kept. Any other
                // repeat throws, since two plugin IDs would share one signature.
                foreach (DataRow PluginDataRow in PluginData.Rows)
                {
                    PluginKey curPluginKey = new PluginKey((byte[])PluginDataRow[GUIDColumn], (byte[])PluginDataRow[PublicKeyHashColumn]);
                    DataRow ExistingPluginDataRow;
                    if (PluginDataKey.TryGetValue(curPluginKey, out ExistingPluginDataRow))
                    {
                        int ExistingPluginId = (int)ExistingPluginDataRow[PluginIdColumn];
                        int CurrentPluginId = (int)PluginDataRow[PluginIdColumn];
                        if (ExistingPluginId == CurrentPluginId &&
                            (bool)ExistingPluginDataRow[UsageAllowedColumn] == (bool)PluginDataRow[UsageAllowedColumn])
                        {
                            Trace.TraceInformation("Menu: Doppelt zum Menü Dictionary hinzugefügt: {0}", curPluginKey.ToString());
                        }
                        else
                        {
                            Trace.TraceError("Menu: Konkurrente Einträge im Menü hinzugefügt: {1}{0}PluginIDs: {2} <-> {3}", Environment.NewLine, curPluginKey.ToString(), ExistingPluginId, CurrentPluginId);
                            throw new Exception("Zwei unterschiedliche Einträge in der Plugin-Verwaltung haben die selbe Signatur!");
                        }
                    }
                    else PluginDataKey.Add(curPluginKey, PluginDataRow);
                }
                // Plugins not yet in TPlugin get a new row whose UsageAllowed comes from the
                // AllowNewPlugs setting, while known plugins use their stored flag. Only entries
                // whose flag is true go into temp and so into the menu.
                bool AllowNewPlugs = Settings.Default.AllowNewPlugs;
                Dictionary<PluginKey, MenuEntryInfoEx> temp = new Dictionary<PluginKey, MenuEntryInfoEx>();
                Queue<Action<object>> PluginLicenseResolverQueue = new Queue<Action<object>>();
                for (int i = 0; i < MenuEntries.Length; i++)
                {
                    MenuEntryInfo curMenuEntry = MenuEntries[i];
                    PluginKey curPluginKey = new PluginKey(curMenuEntry.GUID, curMenuEntry.PublicKeyHash);
                    DataRow CurrentPlugin;
                    bool AllowNewPluginInbound = AllowNewPlugs;
                    if (!PluginDataKey.TryGetValue(curPluginKey, out CurrentPlugin))
                    {
                        CurrentPlugin = PluginData.NewRow();
                        {
                            CurrentPlugin[GUIDColumn] = curMenuEntry.GUID;
                            CurrentPlugin[PublicKeyHashColumn] = curMenuEntry.PublicKeyHash;
                            CurrentPlugin[UsageAllowedColumn] = AllowNewPluginInbound;
                        }
                        PluginData.Rows.Add(CurrentPlugin);
                        PluginDataKey.Add(curPluginKey, CurrentPlugin);
                    }
                    else AllowNewPluginInbound = (bool)CurrentPlugin[UsageAllowedColumn];

                    // License checks are queued rather than run here. They run later on a pool
                    // thread, after the tables have been reconciled.
                    if (!string.IsNullOrEmpty(curMenuEntry.RequiredLicense))
                    {
                        DataRow curPlugin = CurrentPlugin;
                        MenuEntryInfo curMenuEntryInfo = curMenuEntry;
                        PluginLicenseResolverQueue.Enqueue(
                            delegate(object inf)
                            {
                                CheckPluginLicense(curPlugin, LicenseState_Column, RequiredLicense_Column, curMenuEntryInfo);
                            }
                        );

                    }
                    if (AllowNewPluginInbound)
                        temp.Add(curPluginKey, new MenuEntryInfoEx(curMenuEntry, i));
                }
                // Visits TMenue rows by descending MenueID, so for each PluginID the row with the
                // highest MenueID is kept and the others are marked deleted. Example: rows with
                // MenueID 7 and 3 for PluginID 12 keep 7 and delete 3.
                DataTable MenuDesignTable = MenuConfigurationInfo.Tables["TMenue"];
                Dictionary<int, DataRow> PluginMenuDesignDataKey = new Dictionary<int, DataRow>();

                DataColumn PluginIdDescColumn = MenuDesignTable.Columns[PluginID_ColumnName];
                foreach (DataRow MenuDesignRow in MenuDesignTable.Select("", "MenueID DESC"))
                {
                    int pluginDescID = (int)MenuDesignRow[PluginIdDescColumn];
                    if (PluginMenuDesignDataKey.ContainsKey(pluginDescID))
                    {
                        MenuDesignRow.Delete();
                    }
                    else
                        PluginMenuDesignDataKey.Add((int)MenuDesignRow[PluginIdDescColumn], MenuDesignRow);
                }


                // On the first load, new TPlugin rows or deleted duplicates are written back and
                // the build stops here. Rows are then built only by a later call, such as a
                // refresh handled in RefreshMenuDataSet, which InsideDbUpdate makes synchronous
                // during the write.
                if (!IsRefresh && MenuConfigurationInfo.HasChanges())
                {
                    InsideDbUpdate = true;
                    try
                    {
                        ((IDataBaseManager)MenuConfigRefreshService).UpdateDataSet(MenuConfigurationInfo, null);
                    }
                    finally
                    {
                        InsideDbUpdate = false;
                    }
                    return;
                }


                // License checks run on a thread-pool thread while the UI is prepared.
                // waitLicensesLock is set when the queue is drained or a check throws.
                AutoResetEvent waitLicensesLock = new AutoResetEvent(false);
                Action<Queue<Action<object>>> LizenzChecker = delegate(Queue<Action<object>> queue)
                    {
                        try
                        {
                            while (queue.Count > 0)
                                queue.Dequeue()(null);
                        }
                        finally
                        {
                            waitLicensesLock.Set();
                        }
                    };
                LizenzChecker.BeginInvoke(PluginLicenseResolverQueue, null, null);

                // Listeners are told before MenuInfo is cleared. When the owner has no handle yet,
                // this call blocks until it has one.
                OnRecreatingMenuInfoSource(EventArgs.Empty);
                if (MenuInfo == null)
                {
                    _MenuInfo = CreateMenuInfoStructure();
                }
                else
                {
                    MenuInfo.Clear();
                }
                // From a worker thread the clear is only posted, so it may run after this method
                // has moved on.
                PagesClearInvoker();
                // Maps each category to its separator groups, keyed by the first four characters
                // of SortCode. SortedDictionary orders the pages by CategorySorting.CompareTo.
                SortedDictionary<CategorySorting, SortedList<string, SeperatorCreationInfo>> CategorySortDictionary = new SortedDictionary<CategorySorting, SortedList<string, SeperatorCreationInfo>>();

                // Waits up to five seconds for the license checks. Rows whose check has not
                // finished by then show whatever their TPlugin row holds at that moment.
                waitLicensesLock.WaitOne(5000, true);
                waitLicensesLock.Close();
                foreach (KeyValuePair<PluginKey, MenuEntryInfoEx> kvPair in temp)
                {
                    MenuEntryInfoEx curMenuEntryEx = kvPair.Value;
                    string Category_Sort_Key;
                    int CategoryIndex_Sort_Key;
                    // Each plugin in temp, that is each one with UsageAllowed true, gives one
                    // MenuInfo row.
                    DataRow MenuInfoRow = MenuInfo.NewRow();
                    DataRow curPlugin = PluginDataKey[kvPair.Key];
                    int PluginID = (int)curPlugin[PluginIdColumn];
                    LicenseState lizState = (LicenseState)curPlugin[LicenseState_Column];
                    MenuInfoRow[Licensestate_ColumnName] = lizState;
                    DataRow MenuDesignRow;
                    // With a stored TMenue row, the user's values are copied and accepted, so the
                    // row starts unchanged; a reset then writes the defaults after AcceptChanges,
                    // so they appear as modifications. Without a stored row, the row stays Added,
                    // so saving inserts it.
                    if (PluginMenuDesignDataKey.TryGetValue(PluginID, out MenuDesignRow))
                    {
                        Category_Sort_Key = CopyInfos(PluginID, MenuInfoRow, curMenuEntryEx, MenuDesignRow, false, out CategoryIndex_Sort_Key);
                        MenuInfo.Rows.Add(MenuInfoRow);
                        MenuInfoRow.AcceptChanges();
                        if (ResetToDefault)
                            CopyInfos(PluginID, MenuInfoRow, curMenuEntryEx, MenuDesignRow, true, out CategoryIndex_Sort_Key);
                    }
                    else
                    {
                        Category_Sort_Key = CopyInfos(PluginID, MenuInfoRow, curMenuEntryEx, out CategoryIndex_Sort_Key);
                        MenuInfo.Rows.Add(MenuInfoRow);
                    }

                    CategorySorting curCategorySorting = new CategorySorting(Category_Sort_Key, CategoryIndex_Sort_Key);
                    SortedList<string, SeperatorCreationInfo> SeperatorList;
                    if (!CategorySortDictionary.TryGetValue(curCategorySorting, out SeperatorList))
                    {
                        SeperatorList = new SortedList<string, SeperatorCreationInfo>();
                        CategorySortDictionary.Add(curCategorySorting, SeperatorList);
                    }
                    // The first four characters of SortCode name the separator group. For example,
                    // sort codes 0100a and 0100b share group 0100. SortCode needs at least four
                    // characters, or Substring throws.
                    string SeperatorName = ((string)MenuInfoRow[SortCode_ColumnName]).Substring(0, 4);
                    SeperatorCreationInfo SeperatorInfo;
                    if (!SeperatorList.TryGetValue(SeperatorName, out SeperatorInfo))
                    {
                        SeperatorInfo = new SeperatorCreationInfo(SeperatorName);
                        SeperatorList.Add(SeperatorName, SeperatorInfo);
                    }
                    // A group's separator starts hidden and stays hidden only while every entry in
                    // it is hidden.
                    SeperatorInfo.Hide &= (bool)MenuInfoRow[Hide_ColumnName];
                }
                // One slot more than there are categories, for the optional news page. An unused
                // slot stays null, and PageAddInvoker skips it.
                OKPage[] PageArray = new OKPage[CategorySortDictionary.Count + 1];
                int PageIndex = 0;
                // The news page comes first and only for a Menu owner while
                // OfficeKitConsts.INFO_Visible is set. It shows the owner's InfoPage instead of
                // the grid.
                if (Owner is Menu && OfficeKitConsts.INFO_Visible)
                {
                    OKPage NewsPage = CreatePageFromProtoType(CategoryPagePrototype, "Neuigkeiten", 5);
                    NewsPage.Controls.Clear();
                    NewsPage.Controls.Add(((Menu)Owner).InfoPage);
                    NewsPage.Tag = cNewsKey;
                    PageArray[PageIndex++] = NewsPage;
                }
                foreach(KeyValuePair<CategorySorting,SortedList<string,SeperatorCreationInfo>> curPageInfo in CategorySortDictionary)
                {
                    // Separator rows are created for every group but the first, so the first group
                    // on a page has no line above it.
                    if (curPageInfo.Value.Count > 0)
                    {
                        int iCount = curPageInfo.Value.Count;
                        DataRow lasttSep = null;
                        // SeperatorHide tracks whether every group so far is hidden, and the last
                        // separator reached in that state is marked hidden, so no separator leads
                        // a page whose upper groups are all hidden. Example: with groups A hidden,
                        // B visible and C, B's separator is recorded, SeperatorHide turns false,
                        // and B's separator gets Hide true.
                        bool SeperatorHide = curPageInfo.Value.Values[0].Hide;

                        for (int i = 1; i < iCount; i++)
                        {
                            SeperatorCreationInfo curSeperator = curPageInfo.Value.Values[i];
                            DataRow SeperatorRow = MenuInfo.NewRow();
                            CopyInfos(SeperatorRow, curSeperator, curPageInfo.Key.Category, curPageInfo.Key.CategoryIndex);
                            MenuInfo.Rows.Add(SeperatorRow);
                            SeperatorRow.AcceptChanges();
                            if (SeperatorHide)
                                lasttSep = SeperatorRow;
                            SeperatorHide &= curPageInfo.Value.Values[i].Hide;
                        }
                        if (lasttSep != null)
                            lasttSep[Hide_ColumnName] = true;
                    }
                    PageArray[PageIndex++] = CreatePageFromProtoType(CategoryPagePrototype, curPageInfo.Key.Category, curPageInfo.Key.CategoryIndex);
                }
                // Pages go in as one batch on the UI thread. The earlier selected index is then
                // restored, and any failure there is ignored.
                PageAddInvoker(PageArray);
                try
                {
                    CategoryNavigator.SelectedIndex = SelectedIndex;
                }
                catch { }
                // Clears IsRecreatingMenu and hands MenuInfo to the binding listeners.
                OnReadyForBinding(EventArgs.Empty);
            }
            finally
            {
                MenuDataRefreshesEnabled = wasMenuDataRefreshEnabled;
            }
        }

        /// <summary>
        /// Runs on the license worker thread and writes into the shared TPlugin row. The state is
        /// first set to SpecialLicenseRequired and then replaced: a missing or invalid license
        /// stays required, a full license is valid, and anything else counts as testing.
        /// </summary>
        void CheckPluginLicense(DataRow curPlugin, DataColumn LicenseStateColumn, DataColumn RequiredLicenseColumn, MenuEntryInfo inf)
        {
            curPlugin[RequiredLicenseColumn] = inf.RequiredLicense;
            curPlugin[LicenseStateColumn] = LicenseState.SpecialLicenseRequired;
            AddonLicense curLiz = PrincipalAccess.GetValidAddonLicense(inf.RequiredLicense);

            LicenseState lizState;
            if (curLiz == null || !curLiz.IsValid)
            {
                lizState = LicenseState.SpecialLicenseRequired;
            }
            else if (curLiz.IsFullLicense)
            {
                lizState = LicenseState.SpecialLicenseValid;
            }
            else
            {
                lizState = LicenseState.SpecialLicenseTesting;
            }
            curPlugin[LicenseStateColumn] = lizState;
        }

        /// <summary>
        /// Raises ReadyForBinding on the UI thread, then restores the selected page's row and
        /// applies separator styles that were deferred. Nothing happens without listeners.
        /// </summary>
        void OnReadyForBinding(EventArgs eventArgs)
        {
            IsRecreatingMenuInfoData = false;
            if (ReadyForBinding != null)
            {
                // Without a handle, the work is deferred to HandleCreated. Handled and the lock
                // make it run once: if the handle appeared between the check and the subscription,
                // this thread unsubscribes and runs the work itself, unless the handler already
                // did.
                if (!Owner.IsHandleCreated)
                {
                    EventHandler RFB = null;
                    bool Handled = false;
                    object Sync = new object();
                    RFB = delegate(object sender, EventArgs e)
                    {
                        lock (Sync)
                        {
                            if (Handled) { return; }
                            Handled = true;
                            Owner.HandleCreated -= RFB;
                            ReadyForBinding(this, EventArgs.Empty);
                            RestoreSelectedEntry((OKPage)CategoryNavigator.SelectedPage);
                            if (NeedSetSeperatorRowStyles)
                            {
                                SetSeperatorRowStyles();
                            }
                        }
                    };
                    Owner.HandleCreated += RFB;
                    if (!Owner.IsHandleCreated) { return; }
                    lock (Sync)
                    {
                        if (!Handled)
                        {
                            Owner.HandleCreated -= RFB;
                            Handled = true;
                        }
                        else
                        {
                            return;
                        }
                    }
                }
                // Marshalled with Invoke when needed, so this caller waits until the listeners,
                // row restore and separator styling have finished.
                ThreadStart rfb = delegate()
                {
                    ReadyForBinding(this, EventArgs.Empty);
                    RestoreSelectedEntry((OKPage)CategoryNavigator.SelectedPage);
                    if (NeedSetSeperatorRowStyles)
                    {
                        SetSeperatorRowStyles();
                    }
                };
                if (Owner.InvokeRequired)
                {
                    Owner.Invoke(rfb);
                }
                else
                    rfb();
            }
        }
        public event EventHandler ReadyForBinding;



        /// <summary>
        /// Raises RecreatingMenuInfoSource on the owner's UI thread and returns only after it has
        /// run. Without a handle, the calling thread waits on WaitForHandle until HandleCreated
        /// fires, and the lock keeps the handler from running before the subscription check ends.
        /// </summary>
        void OnRecreatingMenuInfoSource(EventArgs e)
        {
            if (RecreatingMenuInfoSource != null)
            {
                if (!Owner.IsHandleCreated)
                {
                    EventHandler RMIS = null;
                    using (ManualResetEvent WaitForHandle = new ManualResetEvent(false))
                    {
                        bool IsInsideEvent = false;
                        lock (WaitForHandle)
                        {
                            RMIS = delegate(object sender, EventArgs args)
                            {
                                IsInsideEvent = true;
                                lock (WaitForHandle)
                                {
                                    Owner.HandleCreated -= RMIS;
                                    try
                                    {
                                        RecreatingMenuInfoSource(this, e);
                                    }
                                    finally
                                    {
                                        WaitForHandle.Set();
                                    }
                                }
                            };
                            Owner.HandleCreated += RMIS;
                            // If the handle was created before the subscription and the handler
                            // has not started, the call is redone through the handle-present
                            // branch.
                            if (Owner.IsHandleCreated && !IsInsideEvent)
                            {
                                Owner.HandleCreated -= RMIS;
                                OnRecreatingMenuInfoSource(e);
                                return;

                            }
                        }

                        WaitForHandle.WaitOne();
                        WaitForHandle.Close();
                    }
                }
                else
                    if (Owner.InvokeRequired)
                    {
                        Owner.Invoke(RecreatingMenuInfoSource, this, EventArgs.Empty);
                    }
                    else
                        RecreatingMenuInfoSource(this, EventArgs.Empty);
            }
            // Set after the listeners have run. RefreshMenuDataSet handles refreshes without a
            // handle only while this is true, and OnReadyForBinding clears it.
            IsRecreatingMenuInfoData = true; //Set Prerequisite for RefreshMenuCall in case of running while not shown
        }

        public event EventHandler RecreatingMenuInfoSource;

        bool IsRecreatingMenuInfoData;//Workaround for running while not shown
        /// <summary>
        /// True between RecreatingMenuInfoSource and ReadyForBinding of a rebuild.
        /// </summary>
        public bool IsRecreatingMenu { get { return IsRecreatingMenuInfoData; } }

        private delegate void PagesAddInvokerDelegate(OKPage[] Page);
        /// <summary>
        /// Posts itself to the UI thread when needed without waiting. The later PageAddInvoker post
        /// is queued behind it.
        /// </summary>
        private void PagesClearInvoker()
        {
            if (Owner.InvokeRequired)
            {
                Owner.BeginInvoke(new ThreadStart(PagesClearInvoker));
                return;
            }
            CategoryNavigator.Pages.Clear();
        }
        /// <summary>
        /// Clears again before adding, so pages from an earlier build do not remain, and null slots
        /// in Pages are skipped. BeginInit and SuspendLayout batch the changes into one layout
        /// pass.
        /// </summary>
        private void PageAddInvoker(OKPage[] Pages)
        {
            if (Owner.InvokeRequired)
            {
                Owner.BeginInvoke(new PagesAddInvokerDelegate(PageAddInvoker), new object[] { Pages });
                return;
            }
            CategoryNavigator.SuspendLayout();
            CategoryNavigator.BeginInit();
            try
            {
                CategoryNavigator.Pages.Clear();
                foreach (OKPage Page in Pages.Where(p => p != null))
                {
                    CategoryNavigator.Pages.Add(Page);
                }
            }
            finally
            {
                CategoryNavigator.EndInit();
                CategoryNavigator.ResumeLayout();
            }
        }

        /// <summary>
        /// Refresh callback from the service. It moves itself onto the UI thread, merges RefreshSet
        /// into MenuConfigurationInfo and rebuilds as a refresh.
        /// </summary>
        void RefreshMenuDataSet(CallbackMessages<FastSerializableDataSet> sender, FastSerializableDataSet RefreshSet)
        {
            bool handleCreated = true;
            // Without a handle, refreshes are dropped unless a rebuild is in progress.
            if (!Owner.IsHandleCreated)
            {
                handleCreated = false;
                if (!IsRecreatingMenuInfoData)
                {
                    return; //Workaround für auslagerung!!
                }
            }

            if (handleCreated && Owner.InvokeRequired)
            {
                // Während des eigenen Speicherns wartend (sonst liefe der Abgleich danach als fremde Änderung), sonst ohne zu warten:
                // ein aus dem Menü modal geöffnetes Plug-in hielte den Abgleich an und mit ihm die Schreibsperre seiner Datenbank.
                if (InsideDbUpdate)
                    Owner.Invoke(new CallbackMessageHandler<FastSerializableDataSet>(RefreshMenuDataSet), sender, RefreshSet);
                else
                    Owner.BeginInvoke(new CallbackMessageHandler<FastSerializableDataSet>(RefreshMenuDataSet), sender, RefreshSet);
            }
            else
            {
                // Grid painting and layout are suspended for the merge and rebuild.
                // RefreshDataSet's result decides whether anything is rebuilt and RefreshMenu
                // raised.
                if (MenuInfoGrid is OKGridBase)
                    ((OKGridBase)MenuInfoGrid).SuspendPaint();
                MenuInfoGrid.SuspendLayout();
                try
                {
                    if (DbManager.RefreshDataSet(MenuConfigurationInfo, RefreshSet, InsideDbUpdate))
                    {
                        CreateMenuInfoData(true);
                        if (RefreshMenu != null)
                            RefreshMenu(this, EventArgs.Empty);
                    }
                }
                finally
                {
                    MenuInfoGrid.ResumeLayout();
                    if (MenuInfoGrid is OKGridBase)
                        ((OKGridBase)MenuInfoGrid).ResumePaint();
                }
            }
        }
        public event EventHandler RefreshMenu;
        #region MenuInfoCreationMethoden
        /// <summary>
        /// Creates the menu table from an empty clone of the configuration schema with constraints
        /// off, adds the display columns and binds it to MenuInfoSource sorted by SortCode.
        /// </summary>
        private DataTable CreateMenuInfoStructure()
        {
            DataSet MenuInfoDataSet = (DataSet)MenuConfigurationInfo.Clone();
            MenuInfoDataSet.EnforceConstraints = false;
            DataTable MenuInfoTable = MenuInfoDataSet.Tables[0];
            // Columns missing from the first table are added with the listed types, and an
            // existing column of another type throws InvalidCastException. ColumnNames and
            // DataTypes must keep the same length and order.
            string[] ColumnNames = new string[]{
                                                PluginID_ColumnName, //PK-Value
                                                BenutzerID_ColumnName, //PK-Value
												DisplayText_ColumnName,
                                                Category_ColumnName,
                                                CategoryIndex_ColumnName,
												PluginTitle_ColumnName,
                                                PluginSubTitle_ColumnName,
                                                Description_ColumnName,
												Color_ColumnName,
												SortCode_ColumnName,
                                                CreationIndex_ColumnName,
                                                Hide_ColumnName,
                                                Licensestate_ColumnName,
												};

            Type[] DataTypes = new Type[] { 
                                            typeof(int), //PluginID
                                            typeof(int), //BenutzerID
		                                    typeof(string), //Anzeigetext
		                                    typeof(string), //Kategorie
		                                    typeof(int), //KategorieIndex
		                                    typeof(string), //Plugin-Name
		                                    typeof(string), //Untertitle
                                            typeof(string), //Beschreibung
                                            typeof(Color), //Seperator-Farbe
                                            typeof(string),//Sortiercode
		                                    typeof(int), //Erzeugungsindex
                                            typeof(bool), //Hide
                                            typeof(LicenseState) //LicenseState
                                          };
            List<DataColumn> NewColumns = new List<DataColumn>();
            for (int i = 0; i < ColumnNames.Length; i++)
            {
                DataColumn col = MenuInfoTable.Columns[ColumnNames[i]];
                if (col == null)
                    NewColumns.Add(new DataColumn(ColumnNames[i], DataTypes[i]));
                else if (col.DataType != DataTypes[i])
                {
                    throw new InvalidCastException(string.Format("DatenSpalte {1} hat den Typ {3} statt wie erwartet den Typ {2}!", Environment.NewLine, ColumnNames[i], DataTypes[i], col.DataType));
                }
            }
            MenuInfoTable.Columns.AddRange(NewColumns.ToArray());

            // The same lock on MenuInfoSource is taken for the filter change and the separator
            // styling.
            lock (MenuInfoSource)
            {

                MenuInfoSource.DataSource = MenuInfoTable;
                MenuInfoSource.Sort = SortCode_ColumnName;
            }

            return MenuInfoTable;
        }

        /// <summary>
        /// Builds a category page with the prototype's size and padding and draws colour marks for
        /// its tab. The colour comes from the category index via MenuCategoryProperties, and the
        /// second shade shifts its luminance by 6.
        /// </summary>
        private OKPage CreatePageFromProtoType(OKPage ProtoType, string Name, int CategoryIndex)
        {
            OKPage newPage = new OKPage();
            newPage.MinimumSize = ProtoType.MinimumSize;
            newPage.Name = Name + "Page";
            newPage.Text = Name;
            newPage.Padding = ProtoType.Padding;
            Color pageColor = ColorTranslator.FromHtml(MenuCategoryProperties.GetHtmlColor((MenuCategorys)CategoryIndex));
            Color HoveringColor = OKColorConverter.ModifyLuminance(pageColor, 6);

            // With Dpi scaling at 144 DPI the factor is 1.5, so the space becomes round(7.5)=8,
            // the mark 9 by 9 and the selected canvas 51 high. Other scaling modes keep the 96 DPI
            // sizes of 5, 6 and 34.
            SizeF factor = Owner.AutoScaleMode == AutoScaleMode.Dpi ? new SizeF(Owner.CurrentAutoScaleDimensions.Width / 96f, Owner.CurrentAutoScaleDimensions.Height / 96f) : new SizeF(1f, 1f);

            int ivSpace = (int)Math.Round(5f * factor.Width);
            int ivColorHeight = (int)Math.Round(6f * factor.Height);
            int ivColorWidth = (int)Math.Round(6f * factor.Width);
            int ihSelectedHeight = (int)Math.Round(34f * factor.Width);

            SolidBrush NormalColorBrush = new SolidBrush(pageColor);
            SolidBrush HoveringColorBrush = new SolidBrush(HoveringColor);
            Bitmap NormalColorCanvas = new Bitmap(ivColorWidth + ivSpace, ivColorHeight);
            Bitmap HoveringColorCanvas = new Bitmap(ivColorWidth + ivSpace, ivColorHeight);
            Bitmap SelectedColorCanvas = new Bitmap(ivColorWidth + ivSpace, ihSelectedHeight);
            using (Graphics grfx = Graphics.FromImage(NormalColorCanvas))
            {
                using (Graphics gHover = Graphics.FromImage(HoveringColorCanvas))
                {
                    using (Graphics gSelected = Graphics.FromImage(SelectedColorCanvas))
                    {
                        // Each canvas is left blank for its first ivSpace pixels and filled to its
                        // right edge. The rectangle is wider than the canvas and gets clipped.
                        grfx.FillRectangle(HoveringColorBrush, new Rectangle(ivSpace, 0, ivColorWidth + ivSpace, ivColorHeight));
                        gHover.FillRectangle(NormalColorBrush, new Rectangle(ivSpace, 0, ivColorWidth + ivSpace, ivColorHeight));
                        gSelected.FillRectangle(NormalColorBrush, new Rectangle(ivSpace, 0, ivColorWidth + ivSpace, ihSelectedHeight));
                    }
                }
            }

            // FlowLeftTop places the mark at the tab's left edge. The focus override uses the
            // taller canvas.
            newPage.StateNormal.Tab.Back.Image = NormalColorCanvas;
            newPage.StateNormal.Tab.Back.ImageStyle = PaletteImageStyle.FlowLeftTop;
            newPage.StateTracking.Tab.Back.Image = HoveringColorCanvas;
            newPage.StateTracking.Tab.Back.ImageStyle = PaletteImageStyle.FlowLeftTop;
            newPage.StatePressed.Tab.Back.Image = HoveringColorCanvas;
            newPage.StatePressed.Tab.Back.ImageStyle = PaletteImageStyle.FlowLeftTop;
            newPage.StateSelected.Tab.Back.Image = HoveringColorCanvas;
            newPage.StateSelected.Tab.Back.ImageStyle = PaletteImageStyle.FlowLeftTop;
            newPage.OverrideFocus.Tab.Back.Image = SelectedColorCanvas;
            newPage.OverrideFocus.Tab.Back.ImageStyle = PaletteImageStyle.FlowLeftTop;

            return newPage;
        }
        /// <summary>
        /// Same page without colour marks.
        /// </summary>
        private OKPage CreatePageFromProtoType(OKPage ProtoType, string Name)
        {
            return new OKPage()
            {
                MinimumSize = ProtoType.MinimumSize,
                Name = Name + "Page",
                Text = Name,
                Padding = ProtoType.Padding
            };
        }

        /// <summary>
        /// An empty category falls back to the display name of the enum value for CategoryIndex.
        /// AddSeperator passes -1, but only together with a non-empty category.
        /// </summary>
        private string AmendCategory(string Category, int CategoryIndex)
        {
            if (string.IsNullOrEmpty(Category))
                return EnumProperties<MenuCategorys>.GetDisplay((MenuCategorys)CategoryIndex);
            return Category;
        }
        /// <summary>
        /// CreationIndex -1 is what IsSeperator tests. SortCode is the four-character group name,
        /// which sorts ahead of the codes starting with it, so the separator lands above its group.
        /// </summary>
        private void CopyInfos(DataRow MenuInfoRow, SeperatorCreationInfo Seperator, string Category, int CategoryIndex)
        {
            MenuInfoRow[Category_ColumnName] = AmendCategory(Category, CategoryIndex);
            MenuInfoRow[CategoryIndex_ColumnName] = CategoryIndex;
            MenuInfoRow[SortCode_ColumnName] = Seperator.SeperatorName;

            //Standard-Felder
            MenuInfoRow[DisplayText_ColumnName] = string.Empty;
            MenuInfoRow[Description_ColumnName] = string.Empty;
            MenuInfoRow[PluginTitle_ColumnName] = string.Empty;
            MenuInfoRow[PluginSubTitle_ColumnName] = string.Empty;
            MenuInfoRow[Color_ColumnName] = Color.Empty;
            MenuInfoRow[CreationIndex_ColumnName] = -1;
            MenuInfoRow[Hide_ColumnName] = Seperator.Hide;
        }
        /// <summary>
        /// Fills a row for a plugin with no stored TMenue row: entry values, the current user and a
        /// visible Hide. It returns the category and its index for page grouping.
        /// </summary>
        private string CopyInfos(int Key, DataRow MenuInfoRow, MenuEntryInfoEx MenuEntryEx, out int CategoryIndex)
        {
            MenuEntryInfo curMenuEntry = MenuEntryEx.MenuEntryInfo;
            int creationIndex = MenuEntryEx.CreationIndex;
            string Category = AmendCategory(curMenuEntry.Category, curMenuEntry.CategoryIndex);


            MenuInfoRow[Category_ColumnName] = Category;
            MenuInfoRow[PluginID_ColumnName] = Key;
            MenuInfoRow[BenutzerID_ColumnName] = PrincipalAccess.CurrentIdentity.BenutzerID;
            MenuInfoRow[CategoryIndex_ColumnName] = curMenuEntry.CategoryIndex;
            MenuInfoRow[DisplayText_ColumnName] = curMenuEntry.DisplayText;
            MenuInfoRow[Description_ColumnName] = curMenuEntry.Description;
            MenuInfoRow[PluginTitle_ColumnName] = curMenuEntry.PluginTitle;
            MenuInfoRow[PluginSubTitle_ColumnName] = curMenuEntry.PluginSubTitle;
            MenuInfoRow[Color_ColumnName] = curMenuEntry.Color;
            MenuInfoRow[CreationIndex_ColumnName] = creationIndex;
            MenuInfoRow[SortCode_ColumnName] = curMenuEntry.MenuSortIndex;
            MenuInfoRow[Hide_ColumnName] = false; //Default
            CategoryIndex = curMenuEntry.CategoryIndex;
            return Category;
        }
        /// <summary>
        /// Fills a row from a plugin entry and its stored TMenue row and returns the category and
        /// index used for page grouping.
        /// </summary>
        private string CopyInfos(int Key, DataRow MenuInfoRow, MenuEntryInfoEx MenuEntryEx, DataRow MenuDesignRow, bool ResetToDefault, out int CategoryIndex)
        {
            MenuEntryInfo curMenuEntry = MenuEntryEx.MenuEntryInfo;
            int creationIndex = MenuEntryEx.CreationIndex;
            // A reset takes the plugin's category. Otherwise the DataBaseCategoryWins setting
            // chooses between the stored category and the plugin's.
            string Category = (ResetToDefault ? curMenuEntry.Category : Settings.Default.DataBaseCategoryWins ? (string)MenuDesignRow[Category_ColumnName] : curMenuEntry.Category);
            Category = AmendCategory(Category, curMenuEntry.CategoryIndex);
            // Without a reset, every column is written: entry and session values for the named
            // ones, the stored row for the rest. With a reset, only SortCode and Hide are compared
            // and rewritten when different; other values stay as the first copy set them.
            if (!ResetToDefault)
            {
                foreach (DataColumn col in MenuInfoRow.Table.Columns)
                {
                    string colname = col.ColumnName;
                    switch (colname)
                    {
                        case Category_ColumnName:
                            MenuInfoRow[Category_ColumnName] = Category;
                            break;
                        case CategoryIndex_ColumnName:
                            MenuInfoRow[CategoryIndex_ColumnName] = curMenuEntry.CategoryIndex;
                            break;
                        case DisplayText_ColumnName:
                            MenuInfoRow[DisplayText_ColumnName] = curMenuEntry.DisplayText;
                            break;
                        case Description_ColumnName:
                            MenuInfoRow[Description_ColumnName] = curMenuEntry.Description;
                            break;
                        case PluginTitle_ColumnName:
                            MenuInfoRow[PluginTitle_ColumnName] = curMenuEntry.PluginTitle;
                            break;
                        case PluginSubTitle_ColumnName:
                            MenuInfoRow[PluginSubTitle_ColumnName] = curMenuEntry.PluginSubTitle;
                            break;
                        case Color_ColumnName:
                            MenuInfoRow[Color_ColumnName] = curMenuEntry.Color;
                            break;
                        case CreationIndex_ColumnName:
                            MenuInfoRow[CreationIndex_ColumnName] = creationIndex;
                            break;
                        case PluginID_ColumnName:
                            MenuInfoRow[PluginID_ColumnName] = Key;
                            break;
                        case BenutzerID_ColumnName:
                            MenuInfoRow[BenutzerID_ColumnName] = PrincipalAccess.CurrentIdentity.BenutzerID;
                            break;
                        // The caller has already set LicenseState before this call, so it is left
                        // alone here.
                        case Licensestate_ColumnName:
                            //Wird bewusst ausgeschlossen
                            break;
                        default:
                            // Every other column, including SortCode and Hide, comes from the
                            // stored TMenue row, which must have a column of the same name.
                            if (!ResetToDefault || colname == MenuDesignRow.Table.PrimaryKey[0].ColumnName)
                                MenuInfoRow[colname] = MenuDesignRow[colname];
                            break;
                    }
                }
            }
            else
            {
                //Sortorder für Guis ist unabhängig von User und ändert sich auch durch Datenbank-Design-Configs nicht
                //Werden von der Applikation evtl gewünschte Änderungen als default-Wert gewählt, führen die Änderungen eben zu einer konkurrenten Änderung
                if (!MenuInfoRow[SortCode_ColumnName].Equals(curMenuEntry.MenuSortIndex))
                    MenuInfoRow[SortCode_ColumnName] = curMenuEntry.MenuSortIndex;
                if (!MenuInfoRow[Hide_ColumnName].Equals(false))
                    MenuInfoRow[Hide_ColumnName] = false;
            }
            CategoryIndex = curMenuEntry.CategoryIndex;
            return Category;
        }
        /// <summary>
        /// Adds an accepted separator row to a category at runtime. It starts hidden because the
        /// one-argument SeperatorCreationInfo constructor sets Hide true. An empty category does
        /// nothing.
        /// </summary>
        public void AddSeperator(string Category, string Seperator)
        {
            if (string.IsNullOrEmpty(Category)) return;
            DataTable MenuInfoTable = MenuInfo;
            DataRow MenuInfoRow = MenuInfoTable.NewRow();
            CopyInfos(MenuInfoRow, new SeperatorCreationInfo(Seperator), Category, -1);
            MenuInfoTable.Rows.Add(MenuInfoRow);
            MenuInfoRow.AcceptChanges();
        }
        #endregion

        /// <summary>
        /// Left arrow in the grid moves focus to the category tabs and is consumed even when focus
        /// cannot move.
        /// </summary>
        private void EntriesForCategory_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Left)
            {
                if (CategoryNavigator.CanFocus)
                    CategoryNavigator.Focus();
                e.Handled = true;
            }
        }
        /// <summary>
        /// Right arrow on the tabs moves focus into the grid and is consumed even when focus cannot
        /// move.
        /// </summary>
        private void CategoryNavigator_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Right)
            {
                if (MenuInfoGrid.CanFocus)
                    MenuInfoGrid.Focus();
                e.Handled = true;
            }
        }
        private bool DoMenuHide = true;
        /// <summary>
        /// Chooses between the two filter formats on the next page change. Changing it does not
        /// refilter the page already shown.
        /// </summary>
        public bool FilterMenuEntries { get { return DoMenuHide; } set { DoMenuHide = value; } }
        /// <summary>
        /// Runs before a page is selected. It saves the old page's row, filters MenuInfoSource to
        /// the new page's category, moves the grid onto that page and restyles separators, with
        /// layout and painting suspended.
        /// </summary>
        private void MenuCategoryChanging(object sender, KryptonPageCancelEventArgs e)
        {
            if (!Owner.IsHandleCreated) { return; }
            if (!object.ReferenceEquals(sender as OKNavigator, CategoryNavigator)) { return; }
            Owner.SuspendLayout();
            if (MenuInfoGrid is OKGridBase)
                ((OKGridBase)MenuInfoGrid).SuspendPaint();
            try
            {
                // Remembers the grid's current row for the page being left, keyed by its text. The
                // news page is skipped.
                if (CategoryNavigator.SelectedPage != null && CategoryNavigator.SelectedPage.Tag != cNewsKey)
                {
                    int OldRowIndex = MenuInfoGrid.CurrentCellAddress.Y;
                    SaveSelectedEntry((OKPage)CategoryNavigator.SelectedPage, OldRowIndex);
                }
                if (e.Item.Tag != cNewsKey)
                {
                    OnShowMenuChildView(new EventArgs());
                    OKPage NewPage = (OKPage)e.Item;
                    lock (MenuInfoSource)
                    {
                        if (MenuInfoSource != null)
                        {
                            // The page text is the category name, so the filter shows only that
                            // category's rows.
                            MenuInfoSource.Filter = string.Format(DoMenuHide ? FilterFormatHide : FilterFormatNoHide, NewPage.Text);
                        }
                    }
                    // The single grid is moved to the page being selected, so only one page ever
                    // holds it.
                    MenuInfoGrid.Parent = e.Item;
                    // Mono bindet ein Raster beim Wechsel des Elternelements nicht neu an: so bekommt es den BindingContext der Seite.
                    MenuInfoGrid.BindingContext = e.Item.BindingContext;
                    SetSeperatorRowStyles();
                }
            }
            finally
            {
                if (MenuInfoGrid is OKGridBase)
                    ((OKGridBase)MenuInfoGrid).ResumePaint();
                Owner.ResumeLayout();
            }

        }
        /// <summary>
        /// Clicking the tabs while the news page is selected raises RefreshNews.
        /// </summary>
        private void CategoryNavigator_Click(object sender, EventArgs e)
        {
            if (CategoryNavigator.SelectedPage.Tag == cNewsKey)
                OnRefreshNewsChildView();
        }

        public event EventHandler RefreshNews;
        private void OnRefreshNewsChildView()
        {
            if (RefreshNews != null)
                RefreshNews(this, new EventArgs());
        }
        public event EventHandler ShowMenuChildView;
        private void OnShowMenuChildView(EventArgs eventArgs)
        {
            if (ShowMenuChildView != null)
                ShowMenuChildView(this, eventArgs);
        }


        public event EventHandler ShowNewsChildView;
        private void OnShowNewsChildView(EventArgs eventArgs)
        {
            if (ShowNewsChildView != null)
                ShowNewsChildView(this, eventArgs);
        }
        private int IndexFocusedRow = -1;
        /// <summary>
        /// Row index per page text, filled when leaving a page and cleared on each rebuild. Two
        /// pages with the same text would share an entry.
        /// </summary>
        private Dictionary<string, int> RowIndexOnPage = new Dictionary<string, int>();

        /// <summary>
        /// After selection, a category page gets its remembered or first visible row back, and the
        /// news page raises ShowNewsChildView.
        /// </summary>
        private void MenuCategoryChanged(object sender, KryptonPageEventArgs e)
        {
            if ((e.Item).Tag != cNewsKey)
            {
                RestoreSelectedEntry((OKPage)e.Item);
            }
            else
            {
                OnShowNewsChildView(new EventArgs());
            }
        }

        int LastRow = 0;
        /// <summary>
        /// Keeps the current row off separators. Entering one moves on in the direction of travel,
        /// using LastRow to tell up from down.
        /// </summary>
        public void MenuInfoGrid_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView dgw = sender as DataGridView;
            if (!Owner.IsHandleCreated) { return; }
            #region AlgorithmusSeperatorRow
            if (IsSeperator(e.RowIndex))
            {
                // Arriving from the row just below means moving up, so the row above is chosen, or
                // the row below at the top. Otherwise the row below is chosen, or the row above at
                // the end. The move is posted with BeginInvoke, so it happens after this event has
                // finished.
                if (LastRow == e.RowIndex + 1)
                {
                    if (e.RowIndex > 0)
                    {
                        Owner.BeginInvoke(new SetCurrentRowInvoker(SetCurrentRow), new object[] { e.RowIndex - 1 });
                    }
                    else
                        if (e.RowIndex < dgw.RowCount - 1)
                        {
                            Owner.BeginInvoke(new SetCurrentRowInvoker(SetCurrentRow), new object[] { e.RowIndex + 1 });
                        }
                }
                else
                {
                    if (e.RowIndex < dgw.RowCount - 1)
                    {
                        Owner.BeginInvoke(new SetCurrentRowInvoker(SetCurrentRow), new object[] { e.RowIndex + 1 });
                    }
                    else if (e.RowIndex > 0)
                    {
                        Owner.BeginInvoke(new SetCurrentRowInvoker(SetCurrentRow), new object[] { e.RowIndex - 1 });
                    }
                }
            }

            #endregion
            // Recorded for every entered row, separators included, so the next call can tell the
            // direction.
            LastRow = e.RowIndex;
        }

        private delegate void SetCurrentRowInvoker(int RowIndex);
        #region SelectionStorage

        void SaveSelectedEntry(OKPage oldPage, int oldRowIndex)
        {
            if (oldPage != null)
            {
                RowIndexOnPage[oldPage.Text] = oldRowIndex;
            }
        }
        /// <summary>
        /// Falls back to the first visible grid row when the page has no saved index. GetFirstRow
        /// returns -1 on an empty grid, which SetCurrentRow ignores.
        /// </summary>
        void RestoreSelectedEntry(OKPage newPage)
        {
            int newRowIndex;
            if (newPage != null && RowIndexOnPage.TryGetValue(newPage.Text, out newRowIndex))
            {
                SetCurrentRow(newRowIndex);
            }
            else
            {
                newRowIndex = MenuInfoGrid.Rows.GetFirstRow(DataGridViewElementStates.Visible);
                SetCurrentRow(newRowIndex);
            }
            if (newRowIndex >= 0)
            {
                IndexFocusedRow = -1;
            }
        }
        #endregion

        /// <summary>
        /// Moves the binding source position, which moves the grid's current row. RowIndex is a
        /// position in the filtered, sorted source. Nothing happens with no visible column, a
        /// negative index or an index past the rows.
        /// </summary>
        private void SetCurrentRow(int RowIndex)
        {
            if (MenuInfoGrid.Columns.GetFirstColumn(DataGridViewElementStates.Visible) == null) { return; }
            if (RowIndex < 0) { return; }
            if (MenuInfoGrid.RowCount > RowIndex) { MenuInfoSource.Position = RowIndex; }
        }
        public bool IsSeperator(DataGridViewRow Row)
        {
            // Only rows of a grid bound to this session's source are accepted; others throw.
            if (Row.DataGridView.DataSource != MenuInfoSource) throw new Exception("Seperatoren können nur für Rows gefunden werden, die zur Session gehören");
            return IsSeperator(Row.Index);
        }
        public bool IsSeperator(int RowIndex)
        {
            // The index counts in the filtered, sorted view of MenuInfoSource, not in
            // MenuInfo.Rows.
            return IsSeperator(((DataRowView)MenuInfoSource[RowIndex]).Row);
        }
        public bool IsSeperator(DataRow Row)
        {
            // Separators are the rows with CreationIndex -1. Plugin rows carry their position in
            // MenuEntries, 0 or more.
            return ((int)Row[CreationIndex_ColumnName]) == -1;
        }

        public delegate void SetSeperatorRowStylesEventHandler(int RowIndex);

        private bool NeedSetSeperatorRowStyles = false;
        /// <summary>
        /// Calls SetSeperatorRowStyle for every separator index in the filtered source and does
        /// nothing with no listener. If the grid is not yet bound to MenuInfoSource, the call is
        /// deferred, and OnReadyForBinding runs it again once binding is done.
        /// </summary>
        public void SetSeperatorRowStyles()
        {
            if (SetSeperatorRowStyle == null)
            {
                return;
            }
            if (MenuInfoGrid.DataSource != MenuInfoSource)
            {
                NeedSetSeperatorRowStyles = true;
                return;
            }
            NeedSetSeperatorRowStyles = false;
            lock (MenuInfoSource)
            {
                for (int i = 0; i < MenuInfoSource.Count; i++)
                {
                    if (IsSeperator(i))
                    {
                        SetSeperatorRowStyle(i);
                    }
                }
            }
        }
        public event SetSeperatorRowStylesEventHandler SetSeperatorRowStyle;
        /// <summary>
        /// Paints a colour mark at the row's left and, for plugins with a special license, a
        /// license icon and tooltip. The state comes from the LicenseState column, as an enum or an
        /// int; a failed lookup leaves includedInMainLicense, which draws no icon. Rows with a
        /// negative index are skipped.
        /// </summary>
        public void EntriesForCategory_RowPostPaint(Object sender, DataGridViewRowPostPaintEventArgs e)
        {
            LicenseState lizState = LicenseState.includedInMainLicense;
            if (e.RowIndex >= 0)
            {
                try
                {
                    object licstate = DataTableInBindingSourceTools.GetDataRow((BindingSource)MenuInfoGrid.DataSource, e.RowIndex)[Licensestate_ColumnName];
                    if (licstate is LicenseState)
                        lizState = (LicenseState)licstate;
                    else if (licstate is int)
                        lizState = (LicenseState)(int)licstate;
                }
                catch { }
            }
            else return;
            SizeF factor = Owner.AutoScaleMode == AutoScaleMode.Dpi ? new SizeF(Owner.CurrentAutoScaleDimensions.Width / 96f, Owner.CurrentAutoScaleDimensions.Height / 96f) : new SizeF(1f, 1f);
            // At 96 DPI with a 30-pixel row, BaseSize is 25. The focused current row gets a 4 by
            // 25 bar at offset (4, 2); other rows get a 4 by 4 square at offset (4, 14).
            float BaseSize = e.RowBounds.Height - 5f * factor.Height;
            SizeF ColorSize = ((MenuInfoGrid.CurrentCellAddress.Y == e.RowIndex && MenuInfoGrid.Focused) ? new SizeF(4f * factor.Width, BaseSize) : new SizeF(4f * factor.Width, 4f * factor.Height));
            Point ColorArea = Point.Add(e.RowBounds.Location, new Size((int)Math.Round(4f * factor.Width), (int)Math.Round(2f * factor.Height)));
            Point ColorAreaActive = (MenuInfoGrid.CurrentCellAddress.Y == e.RowIndex && MenuInfoGrid.Focused) ? ColorArea
                : Point.Add(e.RowBounds.Location, new Size((int)Math.Round(4f * factor.Width), (int)Math.Round((e.RowBounds.Height / 2f - 1f) * factor.Height)));
            using (SolidBrush ColorBrush = new SolidBrush((Color)MenuInfoGrid[Color_ColumnName, e.RowIndex].Value))
            {
                e.Graphics.FillRectangle(ColorBrush, new RectangleF(ColorAreaActive.X, ColorAreaActive.Y, ColorSize.Width, ColorSize.Height));
            }
            switch (lizState)
            {
                case LicenseState.SpecialLicenseRequired:
                    ShowLizInfo(e, Resources.LizReq_16, "Öffnen Sie das Plugin, um eine Lizenz freizuschalten.", ColorArea, BaseSize);
                    break;
                case LicenseState.SpecialLicenseTesting:
                    ShowLizInfo(e, Resources.LizTest_16, "TestLizenz ist aktiv.", ColorArea, BaseSize);
                    break;
                case LicenseState.SpecialLicenseValid:
                    ShowLizInfo(e, Resources.LizValid_16, "Lizenz ist gültig.", ColorArea, BaseSize);
                    break;
                case LicenseState.includedInMainLicense:
                default:
                    break;
            }
        }
        /// <summary>
        /// The icon sits at the colour mark's offset, moved right by the row width minus BaseSize,
        /// and is half BaseSize square. With a 300-pixel row and BaseSize 25, it starts 279 pixels
        /// in and is 12.5 pixels wide.
        /// </summary>
        void ShowLizInfo(DataGridViewRowPostPaintEventArgs e, Image img, string Text, Point T, float BS)
        {
            SetToolTipText(e.RowIndex, Text);
            e.Graphics.DrawImage(img, new RectangleF(Point.Add(T, new Size((int)(e.RowBounds.Width - BS), 0)), new SizeF(BS / 2, BS / 2)));

        }
        /// <summary>
        /// Tooltips go on the row's cell in the first visible column, and cell tooltips are
        /// switched on for the grid. The grid must have a visible column.
        /// </summary>
        private void SetToolTipText(int RowIndex, string Text)
        {
            DataGridViewColumn drvCol = MenuInfoGrid.Columns.GetFirstColumn(DataGridViewElementStates.Visible);
            MenuInfoGrid[drvCol.Index, RowIndex].ToolTipText = Text;
            MenuInfoGrid.ShowCellToolTips = true;
        }

        #region IDisposable Member

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Disposing releases the refresh service, both data sets, the binding source, and the
        /// navigator, prototype page and grid handed to the constructor. The finalizer path only
        /// marks the session disposed. The disposed flag makes further calls do nothing.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            if (!disposed)
            {
                disposed = true;
                if (disposing)
                {
                    MenuConfigRefreshService.Dispose();

                    MenuConfigRefreshService = null;
                    MenuConfigurationInfo.Dispose();
                    MenuConfigurationInfo = null;

                    _MenuInfo.Dispose();
                    _MenuInfo = null;

                    _MenuInfoSource.Dispose();
                    _MenuInfoSource = null;

                    _SeperatorCellStyle = null;

                    CategoryNavigator.Dispose();
                    CategoryNavigator = null;
                    CategoryPagePrototype.Dispose();
                    CategoryPagePrototype = null;


                    DataBaseManager = null;
                    Feedback = null;
                    MenuEntries = null;

                    MenuInfoGrid.Dispose();
                    MenuInfoGrid = null;

                    Owner = null;
                    try
                    {
                        if (CategoryNavigator != null)
                        {
                            CategoryNavigator.Selecting -= new EventHandler<KryptonPageCancelEventArgs>(MenuCategoryChanging);
                            CategoryNavigator.Selected -= new EventHandler<KryptonPageEventArgs>(MenuCategoryChanged);
                        }
                    }
                    catch { }
                }
            }
        }
        bool disposed = false;



        ~MenuInfoCreationSession()
        {
            Dispose(false);
        }

        #endregion



        /// <summary>
        /// Saves a copy of MenuInfo's data set with the separator rows removed, so only plugin rows
        /// reach the database. The result is whatever UpdateDataSet reports.
        /// </summary>
        public bool SaveToDb()
        {
            FastSerializableDataSet MenuConfigDataSet = (FastSerializableDataSet)MenuInfo.DataSet.Copy();
            DataTable table = MenuConfigDataSet.Tables[0];
            Stack<DataRow> toRemove = new Stack<DataRow>();
            // The copy keeps MenuInfo's row order, so index i is the same row in both tables.
            // Removal waits until after the loop to keep those indices aligned, and Rows.Remove
            // drops the rows rather than marking them deleted.
            for (int i = 0; i < MenuInfo.Rows.Count; i++)
            {
                DataRow curRow = MenuInfo.Rows[i];
                if (IsSeperator(curRow))
                {
                    DataRow curInnerRow = table.Rows[i];
                    toRemove.Push(curInnerRow);
                }
            }
            while (toRemove.Count > 0)
                table.Rows.Remove(toRemove.Pop());
            return MenuConfigRefreshService.UpdateDataSet(MenuConfigDataSet, null, RefreshType.None);
        }
        /// <summary>
        /// Rebuilds as a refresh with defaults applied. Stored rows are accepted first, then their
        /// SortCode and Hide are set to the plugin defaults, which leaves the differences as
        /// pending changes for SaveToDb. RefreshMenu is raised afterwards.
        /// </summary>
        public void ResetToDefault()
        {
            CreateMenuInfoData(true, true);
            if (RefreshMenu != null)
                RefreshMenu(this, EventArgs.Empty);
        }
        /// <summary>
        /// Sort key for category pages: first by the category's sort position from
        /// MenuCategoryProperties, then by name. Two keys with the same position and name make one
        /// page even if their CategoryIndex differs.
        /// </summary>
        internal sealed class CategorySorting : IComparable<CategorySorting>
        {
            public int CategoryIndex;
            public string Category;
            int SortIndex = int.MaxValue;
            public CategorySorting(string Category, int CategoryIndex)
            {
                this.CategoryIndex = CategoryIndex;
                this.Category = Category;
                try
                {
                    // A category whose sort position cannot be read keeps int.MaxValue and sorts
                    // after all others.
                    SortIndex = MenuCategoryProperties.GetSort((MenuCategorys)CategoryIndex);
                }
                catch { }
            }

            #region IComparable<CategorySorting> Member

            public int CompareTo(CategorySorting other)
            {
                // Example: positions 2 and 5 order their pages 2 then 5 whatever the names. Two
                // categories at position 3 are ordered by name with the default string comparer.
                int Result = Comparer<int>.Default.Compare(this.SortIndex, other.SortIndex);
                if (Result == 0)
                    return Comparer<string>.Default.Compare(this.Category, other.Category);
                return Result;
            }

            #endregion
            /// <summary>
            /// SortedDictionary orders and matches keys through CompareTo only, so these overrides
            /// play no part in grouping pages.
            /// </summary>
            public override int GetHashCode()
            {
                return Category.GetHashCode();
            }
            public override bool Equals(object obj)
            {
                return Category.Equals(obj);
            }
        }
        /// <summary>
        /// One separator group per four-character SortCode prefix. Hide starts true, and
        /// CreateMenuInfoData narrows it with each entry of the group.
        /// </summary>
        private sealed class SeperatorCreationInfo : IComparable
        {
            public string SeperatorName;
            public bool Hide;
            public SeperatorCreationInfo(string Name)
                : this(Name, true)
            {
            }
            public SeperatorCreationInfo(string Name, bool hidden)
            {
                SeperatorName = Name;
                Hide = hidden;
            }
            public override bool Equals(object obj)
            {
                return (obj is SeperatorCreationInfo) && SeperatorName.Equals(((SeperatorCreationInfo)obj).SeperatorName);
            }
            public override int GetHashCode()
            {
                return SeperatorName.GetHashCode();
            }
            #region IComparable Members

            public int CompareTo(object obj)
            {
                SeperatorCreationInfo sci = obj as SeperatorCreationInfo;
                if (sci == null)
                    throw new ArgumentException("Vergleichsparameter darf nicht null sein und muss den Typ SeperatorCreationInfo haben");
                return SeperatorName.CompareTo(sci.SeperatorName);
            }

            #endregion
        }



        /// <summary>
        /// Stored in the LicenseState column of TPlugin and MenuInfo. Only the three special states
        /// draw an icon in the grid.
        /// </summary>
        public enum LicenseState
        {
            includedInMainLicense = 0,
            SpecialLicenseRequired = 1,
            SpecialLicenseTesting = 2,
            SpecialLicenseValid = 3
        }

        /// <summary>
        /// Removes a seperator from the DataSource of the MenuInfoGrid.
        /// </summary>
        /// <param name="GridRowIndex">Grid RowIndex with RowIndex - I.e. an index relative to the current
        /// Grids CategoryIndex</param>
        internal void RemoveSeperatorFromGrid(int GridRowIndex)
        {
            // Looks the row up through the filtered, sorted source, so GridRowIndex is a position
            // in the current page's view. Any row but a separator throws ArgumentException.
            DataRow r;
            if (!IsSeperator(r = ((DataRowView)MenuInfoSource[GridRowIndex]).Row)) throw new ArgumentException("Index must be a GridIndex to a Seperator!");
            MenuInfo.Rows.Remove(r);
        }
        #endregion
    }
}
