/*
 * Keeps a set of keyed data sets filtered for display in bound grids. For each table it builds one
 * binding source filter expression from up to four terms: a per-page tab condition, a search bar
 * column, a filter service column and a changes column. Initialization raises DataSetRequest for
 * each key and wraps the returned tables that take part in filtering in a DataTableFilterInfo. It
 * then asks RequestPageInfo for page-to-key tab conditions and finally calls FinishInit handlers
 * on their controls' threads. Afterwards SetPage, SetFilter and Refresh rebuild the expressions,
 * SuspendRefreshes and ResumeRefreshes queue and replay that work, and SaveOnExit writes the
 * filter services back under their config strings.
 */
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.LifetimeServices;
using static IxvoTia.OfficeKit.Memento.ConfigAccess;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.Remoting.Data;
using IxvoTia.Wo5.GUITools;
using SimmoTech.Utils.Data;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using static IxvoTia.OfficeKit.Data.FilterService_DataTable;
using static IxvoTia.Wo5.GUITools.KitContextMenuProviderBase;
using static IxvoTia.OfficeKit.Helpers.OperationThread;
using IxvoTia.OfficeKit.Helpers;
using Memento = IxvoTia.OfficeKit.Memento;

namespace IxvoTia.Wo5.GUIBase.Helpers
{
    /// <summary>
    /// State lives in dictionaries keyed by data set key and by page name, and a table's filter
    /// expression is always rebuilt from that state by SetFiltering or re-assigned by Refresh
    /// rather than edited in place.
    /// </summary>
    public class FilteredDataSetManager : Component
    {
        /// <summary>
        /// Flag values combine by OR, and each set bit switches one term of the expression built in
        /// SetFiltering on. NoChange is -1, so OR-ing it with TabFiltering (8) still gives -1, and
        /// SetFiltering then replaces it with the table's LastMode.
        /// </summary>
        public enum FilterDisplayMode
        {
            NoChange = -1,
            SearchBar = 1,
            FilterService = 2,
            ChangesSinceLastFilter = 4,
            TabFiltering = 8
        }

        /// <summary>
        /// Carries the key, the feedback and the owner, plus the config access string and level
        /// under which filter services are loaded by RegisterDataSet; the level starts as Customer
        /// unless a caller overrides it.
        /// </summary>
        public class FilterConfigInfoRequestEventArgs : EventArgs
        {
            private IOperationFeedback _Feedback;
            public string FilterConfigAccessString;
            public Memento.DbConfigLevel FilterConfigAccessLevel = Memento.DbConfigLevel.Customer;
            public IPluginHelperHandling OwnerInfos;
            public bool ReinitializeFilter;
            private string _Key;

            public FilterConfigInfoRequestEventArgs(IOperationFeedback Feedback, string Key, IPluginHelperHandling OwnerInfos)
            {
                _Key = Key;
                this.OwnerInfos = OwnerInfos;
                _Feedback = Feedback;
            }

            public IOperationFeedback Feedback
            {
                get
                {
                    return _Feedback;
                }
            }

            public string Key
            {
                get
                {
                    return _Key;
                }
            }
        }

        /// <summary>
        /// Passed to DataSetRequest handlers. It arrives holding the data and binding sources
        /// previously registered for the key. The handler sets Data, FilterableObjects,
        /// RequiredFilters, DataSetOnDemand and change-column marks, which RefreshSystemAfterLoad
        /// and RegisterDataSet then read back.
        /// </summary>
        public sealed class DataSetRequestEventArgs : FilterConfigInfoRequestEventArgs
        {
            private FastSerializableDataSet _Data;
            private OKBindingSource[] _BindingSources;
            private ISearchFilter[] _SearchBars;
            public FilterableObjectInfo[] FilterableObjects;
            private ManualResetEvent _InitFinishedSync;
            /// <summary>
            /// When the handler hands back the same Data instance it received, this flag alone
            /// decides whether the key counts as loaded; see RefreshSystemAfterLoad.
            /// </summary>
            public bool DataSetOnDemand;

            public DataSetRequestEventArgs(IOperationFeedback Feedback, string Key, IPluginHelperHandling OwnerInfos, ManualResetEvent InitFinishedSync,
                FastSerializableDataSet Data,
                OKBindingSource[] BindingSources, string FilterConfigAccessString, Memento.DbConfigLevel FilterConfigAccessLevel,
                ISearchFilter[] SearchBars)
                : base(Feedback, Key, OwnerInfos)
            {
                _InitFinishedSync = InitFinishedSync;
                // Data is assigned while both arrays are still null, so the count check in the
                // Data setter does not run here; the BindingSources setter that follows checks the
                // array against the table count.
                this.Data = Data;
                this.BindingSources = BindingSources;
                this.FilterConfigAccessString = FilterConfigAccessString;
                this.FilterConfigAccessLevel = FilterConfigAccessLevel;
            }

            public FastSerializableDataSet Data
            {
                get
                {
                    return _Data;
                }
                // The table count must match the binding source array when one is set, otherwise
                // the search bar array; null data always passes. Example: a data set with three
                // tables assigned while two binding sources are set throws ArgumentException.
                set
                {
                    if (_BindingSources != null)
                    {
                        if (value != null && value.Tables.Count != _BindingSources.Length)
                        {
                            throw new ArgumentException("Die TableAnzahl im DataSet value muss der Anzahl der BindingSources entsprechen!");
                        }
                    }
                    else if (_SearchBars != null)
                    {
                        if (value != null && value.Tables.Count != _SearchBars.Length)
                        {
                            throw new ArgumentException("Die TableAnzahl im DataSet value muss der Anzahl der BindingSources entsprechen!");
                        }
                    }
                    _Data = value;
                }
            }

            public OKBindingSource[] BindingSources
            {
                get
                {
                    // With no array assigned, each read returns a new all-null array sized to the
                    // table count, so RegisterDataSet can index by table position and get null
                    // instead of an exception; writes into such a returned array are not kept.
                    return _BindingSources == null ? (Data == null ? null : new OKBindingSource[Data.Tables.Count]) : _BindingSources;
                }
                set
                {
                    if (Data != null && value != null && Data.Tables.Count != value.Length)
                    {
                        throw new ArgumentException("Die Feldgröße von value muss der Anzahl der DataTables entsprechen!");
                    }
                    _BindingSources = value;
                }
            }

            public ISearchFilter[] SearchBars
            {
                get
                {
                    // Same fallback as BindingSources: a new all-null array on every read while
                    // unset, and null when there is no data.
                    return _SearchBars == null ? (Data == null ? null : new ISearchFilter[Data.Tables.Count]) : _SearchBars;
                }
                set
                {
                    if (Data != null && value != null && Data.Tables.Count != value.Length)
                    {
                        throw new ArgumentException("Die Feldgröße von value muss der Anzahl der DataTables entsprechen!");
                    }
                    _SearchBars = value;
                }
            }

            #region Wenn eine Table hiermit markiert wird, wird neben dem FilterService bzw. dem SearchBar noch diese (automatisch hinzugefügte) Spalte beim Filtervorgang berücksichtigt
            /// <summary>
            /// The mark is stored in the table's ExtendedProperties under "ChangesColumn";
            /// RegisterDataSet adds the "_FilteredDataSet_Changes" column only to marked tables.
            /// </summary>
            public bool UseChangesColumn(DataTable Table) { return Table.ExtendedProperties.ContainsKey("ChangesColumn"); }
            public void SetUseChangesColumn(DataTable Table) { Table.ExtendedProperties["ChangesColumn"] = true; }
            public void RemoveUseChangesColumn(DataTable Table) { Table.ExtendedProperties.Remove("ChangesColumn"); }
            #endregion

            public ManualResetEvent InitFinishedSync
            {
                get
                {
                    return _InitFinishedSync;
                }
            }

            /// <summary>
            /// Named conditions that must exist after loading; RegisterDataSet adds each name not
            /// already offered by a loaded filter service to the first service.
            /// </summary>
            public KeyValuePair<string, SqlConditionObject>[] RequiredFilters { get; set; }
        }

        /// <summary>
        /// Keys lists only the keys whose load counted as loaded. A handler must fill PageInfos,
        /// because RegisterPages enumerates it without a null check and an exception there leaves
        /// initialization.
        /// </summary>
        public sealed class RequestPageInfoEventArgs : EventArgs
        {
            public PageTabConditionInit[] PageInfos;
            private IOperationFeedback _Feedback;
            private string[] _Keys;

            public RequestPageInfoEventArgs(IOperationFeedback Feedback, string[] LoadedKeys)
            {
                _Keys = LoadedKeys;
                _Feedback = Feedback;
            }

            public IOperationFeedback Feedback
            {
                get
                {
                    return _Feedback;
                }
            }

            public string[] Keys
            {
                get
                {
                    return _Keys;
                }
            }
        }

        /// <summary>
        /// DataSetKeys are the loaded keys. Exceptions receives at most one combined
        /// ExceptionsException from initialization, plus any exception thrown by a FinishInit
        /// handler, so later handlers see the failures of earlier ones.
        /// </summary>
        public sealed class FinishInitEventArgs : EventArgs
        {
            private string[] _DataSetKeys;
            private List<Exception> _Exceptions = new List<Exception>();

            public FinishInitEventArgs(string[] DataSetKeys)
            {
                _DataSetKeys = DataSetKeys;
            }

            public string[] DataSetKeys
            {
                get
                {
                    return _DataSetKeys;
                }
            }

            public List<Exception> Exceptions
            {
                get
                {
                    return _Exceptions;
                }
            }
        }

        public delegate void DataSetRequestEventHandler(object sender, DataSetRequestEventArgs e);

        public delegate void FilterConfigInfoRequestEventHandler(object sender, FilterConfigInfoRequestEventArgs e);

        public delegate void FinishInitEventHandler(object sender, FinishInitEventArgs e);

        public delegate void RequestPageInfoEventHandler(object sender, RequestPageInfoEventArgs e);

        /// <summary>
        /// Matches InitializeImp, so the method can be handed to
        /// OperationThread.PerformOperationNoWait together with its four arguments.
        /// </summary>
        private delegate Action InitializeImpInvoker(IOperationFeedback Feedback, string[] DataSetKeys, ManualResetEvent InitFinishSync, bool manualFinishActions);

        private delegate void SearchBarInit(OKSearchBar.Mode Mode, DataTable Table, string ColumnName);

        /// <summary>
        /// Pairs a data set key with the tab condition expression used for it on one page;
        /// RegisterPages stores these per page in PageToKeys.
        /// </summary>
        public class PageTabCondition
        {
            public string _Key;
            public string _TabCondition;

            protected PageTabCondition()
            {
            }

            public PageTabCondition(string Key, string TabCondition)
            {
                this.Key = Key;
                this.TabCondition = TabCondition;
            }

            public string Key
            {
                get
                {
                    return _Key;
                }
                set
                {
                    _Key = value;
                }
            }
            public string TabCondition
            {
                get
                {
                    return _TabCondition;
                }
                set
                {
                    _TabCondition = value;
                }
            }
        }
        /// <summary>
        /// Page-qualified form returned by RequestPageInfo handlers; RegisterPages copies Key and
        /// TabCondition into a plain PageTabCondition filed under Page.
        /// </summary>
        public class PageTabConditionInit : PageTabCondition
        {
            private string _Page;

            protected PageTabConditionInit()
            {
            }

            public PageTabConditionInit(string Page, string Key, string TabCondition)
                : base(Key, TabCondition)
            {
                _Page = Page;
            }
            public string Page
            {
                get
                {
                    return _Page;
                }
                set
                {
                    _Page = value;
                }
            }
        }

        /// <summary>
        /// Links a table, by name, to the context menus that offer its filters. DataSetKey names
        /// the data set that holds that table; AttachFilterableObjectEvents uses it to find the
        /// table once that set is registered.
        /// </summary>
        public struct FilterableObjectInfo
        {
            public MenuAccess[] ContextMenues;
            public string TargetDataTableName;
            public string DataSetKey;
            public string ContextMenuHeaderText;

            public FilterableObjectInfo(string Key, string ContextMenuHeaderText, MenuAccess[] ContextMenues, DataTable Table)
            {
                DataSetKey = Key;
                this.ContextMenues = ContextMenues;
                // Only the table name is kept, so the info can be matched by name against the
                // tables of a newly loaded data set.
                TargetDataTableName = Table.TableName;
                this.ContextMenuHeaderText = ContextMenuHeaderText;
            }
        }

        public sealed class TableFilterRefreshedEventArgs : EventArgs
        {
            private DataTableFilterInfo _FilterInfo;
            private bool _ShouldInvoke;

            public TableFilterRefreshedEventArgs(DataTableFilterInfo FilterInfo)
            {
                _FilterInfo = FilterInfo;
            }

            /// <summary>
            /// ShouldInvoke is true when OnFilterChanged raised the event directly because the
            /// owner is not a Form; when the event is posted through Form.BeginInvoke it stays
            /// false.
            /// </summary>
            public TableFilterRefreshedEventArgs(DataTableFilterInfo FilterInfo, bool ShouldInvoke)
                : this(FilterInfo)
            {
                _ShouldInvoke = ShouldInvoke;
            }

            public bool ShouldInvoke
            {
                get
                {
                    return _ShouldInvoke;
                }
            }

            public DataTable FilteredTable
            {
                get
                {
                    return _FilterInfo.DataTable;
                }
            }
            public FilterService_DataTable FilterService
            {
                get
                {
                    return _FilterInfo.FilterService;
                }
            }
            public DataTableFilterInfo FilterInfo
            {
                get
                {
                    return _FilterInfo;
                }
            }
            public bool IsFiltered
            {
                get
                {
                    // Eine Filterspalte mit der Konstanten True gilt als ungefiltert; der Filterdienst schreibt sie „TRUE“ (Init, „Alle
                    // anzeigen“), gegen „True“ genau verglichen zeigte die Liste danach „Gefiltert“ und „Hauptdaten Filter: _ShowAll_.“.
                    return !string.Equals(FilterService.FilterColumn.Expression, true.ToString(), StringComparison.OrdinalIgnoreCase);
                }
            }
            /// <summary>
            /// Gives null whenever ShouldInvoke is true; only events posted through the owning form
            /// expose the service's selected filter.
            /// </summary>
            public string FilterName
            {
                get
                {
                    return ShouldInvoke ? null : FilterService.SelectedFilter;
                }
            }
        }

        public delegate void TableFilterRefreshedHandler(object sender, TableFilterRefreshedEventArgs e);

        /// <summary>
        /// Per-table filter state: the binding source whose Filter is rewritten, the bool columns
        /// added for filtering, the filter service and search bar, and the context menu items.
        /// Disposing it removes the added columns from the table again.
        /// </summary>
        public sealed class DataTableFilterInfo : IDisposable
        {
            private FilteredDataSetManager Owner;
            private DataTable _DataTable;
            private OKBindingSource _BindingSource;
            private DataColumn _ChangesColumn;
            private KryptonContextMenuItems _FilterMenu;
            private bool IsMainTable;
            private string FilterContextMenuHeader;
            private MenuAccess[] MenuAccesses;

            /// <summary>
            /// Grids listed here have their painting suspended while the filter changes, and the
            /// first one whose DataSource is this binding source supplies column header names for
            /// the filter service.
            /// </summary>
            internal List<OKGridBase> DataGridsForPaintSuspend = new List<OKGridBase>();

            private FilterService_DataTable _FilterService;
            private ISearchFilter _SearchBar;

            private bool disposed = false;

            /// <summary>
            /// Starts as TabFiltering, so a NoChange request made before any filtering applies just
            /// the tab condition.
            /// </summary>
            internal FilterDisplayMode LastMode = FilterDisplayMode.TabFiltering;

            public DataTableFilterInfo(FilteredDataSetManager Owner, string Key, DataTable Table, FilterableObjectInfo FOI,
                OKBindingSource BindingSource, FilterService_DataTable FilterService, ISearchFilter SearchBar, DataColumn ChangesColumn)
            {
                this.Owner = Owner;
                _DataTable = Table;
                _BindingSource = BindingSource;
                _FilterService = FilterService;
                if (_FilterService != null)
                {
                    _FilterService.NameMappingNeeded += _FilterService_NameMappingNeeded;
                }
                _SearchBar = SearchBar;
                _ChangesColumn = ChangesColumn;
                // Only the first table of its data set counts as the main table; its tab condition
                // comes from the manager, as shown in TabCondition.
                IsMainTable = Table.DataSet.Tables[0] == Table;
                this.Key = Key;
                if (FOI.ContextMenuHeaderText != null)
                {
                    FilterContextMenuHeader = FOI.ContextMenuHeaderText;
                }
                else
                {
                    // The header text goes through string.Format, with the active page in the menu
                    // and with "Hauptdaten" in the editor title, so a "{0}" in it is replaced by
                    // that value.
                    FilterContextMenuHeader = "Daten filtern:";
                }
            }

            /// <summary>
            /// Answers the service's request for display names from the columns of the first listed
            /// grid showing this binding source; with no such grid the mapping stays unset.
            /// </summary>
            private void _FilterService_NameMappingNeeded(object sender, NameMappingNeededEventArgs e)
            {
                foreach (OKGridBase g in DataGridsForPaintSuspend)
                {
                    if (g.DataSource == _BindingSource)
                    {
                        e.NameMapping = FilterableColumnsSource.GetDataPropertyToColumnHeaderMapping(g.Columns);
                        break;
                    }
                }
            }

            public string Key
            {
                get;
                private set;
            }

            public DataTable DataTable
            {
                get
                {
                    return _DataTable;
                }
            }

            public OKBindingSource BindingSource
            {
                get
                {
                    return _BindingSource;
                }
            }

            public DataColumn ChangesColumn
            {
                get
                {
                    return _ChangesColumn;
                }
            }

            /// <summary>
            /// Built on first read; CreateContextMenuPageItems also rebuilds it every time a
            /// registered menu fires.
            /// </summary>
            public KryptonContextMenuItems FilterMenu
            {
                get
                {
                    if (_FilterMenu == null)
                    {
                        CreateContextMenuPageItems();
                    }
                    return _FilterMenu;
                }
            }

            public FilterService_DataTable FilterService
            {
                get
                {
                    return _FilterService;
                }
            }

            public ISearchFilter SearchBar
            {
                get
                {
                    return _SearchBar;
                }
            }

            /// <summary>
            /// The name is bracketed so it can stand in the filter expression, for example
            /// "[_FilterService]"; without a service or column, the literal "True" keeps the
            /// expression valid and makes the term neutral.
            /// </summary>
            public string FilterServiceColumnName
            {
                get
                {
                    return (FilterService == null || FilterService.FilterColumn == null
                        ? bool.TrueString
                        : "[" + FilterService.FilterColumn.ColumnName + "]");
                }
            }
            public string SearchBarColumnName
            {
                get
                {
                    return (SearchBar == null
                        ? bool.TrueString
                        : "[" + SearchBar.FilterColumn.ColumnName + "]");
                }
            }
            public string ChangesColumnName
            {
                get
                {
                    return (ChangesColumn == null
                        ? bool.TrueString
                        : "[" + ChangesColumn.ColumnName + "]");
                }
            }

            /// <summary>
            /// Non-main tables keep their own condition, starting at "True"; only this property's
            /// setter changes it.
            /// </summary>
            private string _TabConditionDetails = bool.TrueString;
            public string TabCondition
            {
                get
                {
                    // The main table reads the manager's per-key condition through the string
                    // indexer, which gives "True" when none is stored.
                    return (IsMainTable ? Owner[Key] : _TabConditionDetails);
                }

                set
                {
                    if (IsMainTable)
                    {
                        throw new InvalidOperationException("Setting the TabFilter for the filtered MainTable cannot be done in this way!");
                    }
                    _TabConditionDetails = value;
                }
            }

            #region IDisposable Members

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            public bool IsDisposed
            {
                get
                {
                    return disposed;
                }
            }

            /// <summary>
            /// disposed is set first, so a second call does nothing; the finalizer path with
            /// disposing false only sets the flag.
            /// </summary>
            protected void Dispose(bool disposing)
            {
                if (!disposed)
                {
                    disposed = true;
                    if (disposing)
                    {
                        // Removing the added columns returns the table to its shape before
                        // registration; the filter and search columns are removed while their
                        // owners are still reachable.
                        if (ChangesColumn != null)
                        {
                            DataTable.Columns.Remove(ChangesColumn);
                            _ChangesColumn = null;
                        }
                        if (FilterService != null)
                        {
                            if (FilterService.FilterColumn != null)
                            {
                                DataTable.Columns.Remove(FilterService.FilterColumn);
                            }
                            _FilterService.Dispose();
                            _FilterService = null;
                        }
                        if (SearchBar != null)
                        {
                            if (SearchBar.FilterColumn != null)
                            {
                                DataTable.Columns.Remove(SearchBar.FilterColumn);
                            }
                            _SearchBar = null;
                        }

                        // Detaches the menu part from each menu it was registered on and unhooks
                        // the trigger handler before the items are disposed.
                        if (_FilterMenu != null)
                        {
                            if (MenuAccesses != null)
                            {
                                foreach (MenuAccess ma in MenuAccesses)
                                {
                                    ma.RemoveMenuPart(_FilterMenu);
                                    ma.ContextMenuTriggered -= Menu_ContextMenuTriggered;
                                }
                            }
                            _FilterMenu.Dispose();
                            _FilterMenu = null;
                        }

                        _DataTable = null;
                        _BindingSource = null;
                        DataGridsForPaintSuspend.Clear();
                        DataGridsForPaintSuspend = null;
                        FilterContextMenuHeader = null;
                        Key = null;
                        MenuAccesses = null;
                        Owner = null;
                    }
                }
            }

            #region Context menu for DataTable filter
            private void Menu_ContextMenuTriggered(object sender, EventArgs e)
            {
                CreateContextMenuPageItems();
            }

            ~DataTableFilterInfo()
            {
                Dispose(false);
            }


            /// <summary>
            /// Rebuilds the whole item list on every call: a heading with the active page, "Filter
            /// bearbeiten...", a separator when the service reports any filter names, "Alle
            /// anzeigen", and then the custom filters. Custom filters whose condition object equals
            /// the one stored under "_ShowAll_" are left out. When at least one custom filter
            /// remains, a "Filter anwenden" heading is placed above them.
            /// </summary>
            internal void CreateContextMenuPageItems()
            {
                KryptonContextMenuItems FilterMenu = _FilterMenu ?? (_FilterMenu = new KryptonContextMenuItems());
                FilterMenu.Items.Clear();
                FilterMenu.Items.Add(new KryptonContextMenuHeading(string.Format(FilterContextMenuHeader, Owner.ActivePage)));

                var gui_Item = new KryptonContextMenuItem() { Checked = false, CheckOnClick = false, AutoClose = true, Tag = FilterService, Text = "Filter bearbeiten..." };
                FilterMenu.Items.Add(gui_Item);
                gui_Item.Click += FilterGUI_Item_Click;

                string[] FilterNames = FilterService.GetAvailableFilterNames();
                if (FilterNames.Length > 0)
                {
                    var sep = new KryptonContextMenuSeparator();
                    FilterMenu.Items.Add(sep);
                }

                var item = CreateNamedFilterEntry("Alle anzeigen", "_ShowAll_", FilterService);
                item.Click += FilterContextMenuItem_Click;
                FilterMenu.Items.Add(item);

                var FiltersToAdd = new List<string>();
                for (int i = 0; i < FilterNames.Length; ++i)
                {
                    string CurrentName = FilterNames[i];
                    if (FilterService_DataTable.IsCustomFilter(CurrentName))
                    {
                        if (!object.Equals(FilterService.Objects[CurrentName], FilterService.Objects["_ShowAll_"]))
                        {
                            FiltersToAdd.Add(CurrentName);
                        }
                    }
                }

                SortedList<string, string> SortedNamedFilters = ContextMenu_GetDisplayedFilters(FiltersToAdd);

                if (FiltersToAdd.Count > 0)
                {
                    if (FilterNames.Length > 0)
                    {
                        FilterMenu.Items.Add(new KryptonContextMenuHeading("Filter anwenden"));
                    }

                    foreach (KeyValuePair<string, string> n in SortedNamedFilters)
                    {
                        var CurrentItem = CreateNamedFilterEntry(n.Key, n.Value, FilterService);
                        CurrentItem.Click += FilterContextMenuItem_Click;
                        FilterMenu.Items.Add(CurrentItem);
                    }
                }

                // Shown only when a page is active, that page registered this info's key, and
                // IsFilterContextMenuVisible agrees, which it does when nobody subscribed.
                FilterMenu.Visible = (!string.IsNullOrEmpty(Owner.ActivePage) && Owner.PageToKeys.ContainsKey(Owner.ActivePage) && Owner.PageToKeys[Owner.ActivePage].ContainsKey(Key) && Owner.IsFilterContextMenuVisible(this));

            }

            /// <summary>
            /// A PrepareFilterContextMenu handler that sets Handled supplies the
            /// display-name-to-name list. Otherwise display names come from
            /// FilterService_DataTable.GetDisplayName, and two filters with the same display name
            /// make SortedList.Add throw.
            /// </summary>
            private SortedList<string, string> ContextMenu_GetDisplayedFilters(List<string> FiltersToAdd)
            {
                SortedList<string, string> SortedNamedFilters;
                if (Owner.OnPrepareFilterContextMenu(FiltersToAdd, out SortedNamedFilters))
                {
                    return SortedNamedFilters;
                }
                SortedNamedFilters = new SortedList<string, string>();
                foreach (string s in FiltersToAdd)
                {
                    SortedNamedFilters.Add(FilterService_DataTable.GetDisplayName(s), s);
                }
                return SortedNamedFilters;
            }


            /// <summary>
            /// The tag carries both the filter name and its service, so one click handler serves
            /// every entry.
            /// </summary>
            private KryptonContextMenuItem CreateNamedFilterEntry(string DisplayName, string Name, FilterService_DataTable FilterService)
            {
                KryptonContextMenuItem item = new KryptonContextMenuItem()
                {
                    AutoClose = true,
                    Checked = false,
                    CheckOnClick = false,
                    Tag = new FilterCallInfo(Name, FilterService),
                    ImageTransparentColor = Color.Empty,
                    Text = DisplayName
                };
                item.AutoClose = true;
                return item;
            }

            /// <summary>
            /// Clicking while the editor dialog is visible pauses it instead of starting another;
            /// starting shows a wait cursor, which the finally block resets even if Start throws.
            /// </summary>
            private void FilterGUI_Item_Click(object sender, EventArgs e)
            {
                FilterService_DataTable tmp = (FilterService_DataTable)((KryptonContextMenuItem)sender).Tag;
                tmp.SetFilterEditorGUI("KIT.Filterfenster.DataTable", Owner.PCS.refColor, string.Format(FilterContextMenuHeader, "Hauptdaten"));
                if (tmp.FilterEditor.PluginState == IxvoTia.OfficeKit.Plugin.HandlingInterfaces.State.DialogVisible)
                {
                    tmp.FilterEditor.Pause();
                }
                else
                {
                    Cursor.Current = Cursors.WaitCursor;
                    try
                    {
                        tmp.FilterEditor.Start();
                    }
                    finally
                    {
                        Cursor.Current = Cursors.Default;
                    }
                }
            }

            private void FilterContextMenuItem_Click(object sender, EventArgs e)
            {
                FilterCallInfo tmp = (FilterCallInfo)((KryptonContextMenuItem)sender).Tag;
                tmp.FilterService.ApplyFilter(tmp.Name);
            }

            private struct FilterCallInfo
            {
                public FilterService_DataTable FilterService;
                public string Name;
                public FilterCallInfo(string Name, FilterService_DataTable FilterService)
                {
                    this.FilterService = FilterService;
                    this.Name = Name;
                }
            }

            #endregion

            /// <summary>
            /// The handler is removed before it is added, so calling this again for the same menus
            /// leaves one subscription per menu.
            /// </summary>
            internal void RegisterContextMenues(MenuAccess[] menuAccess)
            {
                MenuAccesses = menuAccess;
                if (menuAccess != null)
                {
                    foreach (MenuAccess ma in MenuAccesses)
                    {
                        ma.RegisterMenuPart(FilterMenu);
                        ma.ContextMenuTriggered -= Menu_ContextMenuTriggered;
                        ma.ContextMenuTriggered += Menu_ContextMenuTriggered;
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// A handler fills SortedNamedFilters with display name to filter name and sets Handled to
        /// replace the default list. Names holds the candidate filters and Page holds the active
        /// page.
        /// </summary>
        public sealed class PrepareFilterContextMenuEventArgs
                 : HandledEventArgs
        {
            public string[] Names { get; private set; }
            public string Page { get; private set; }
            public SortedList<string, string> SortedNamedFilters { get; private set; }

            private PrepareFilterContextMenuEventArgs()
                : base(false)
            {
            }

            public PrepareFilterContextMenuEventArgs(string[] Names, string Page, SortedList<string, string> SortedNamedFilters)
                : this()
            {
                this.Names = Names;
                this.Page = Page;
                this.SortedNamedFilters = SortedNamedFilters;
            }
            public string GetDisplayName(string FilterName)
            {
                return FilterService_DataTable.GetDisplayName(FilterName);
            }
        }

        public delegate void PrepareFilterContextMenuEventHandler(object sender, PrepareFilterContextMenuEventArgs e);

        private IContainer components;
        private KryptonContextMenu FilterContextMenu;

        private IPluginHelperHandling Owner;
        private IOperationFeedback Feedback;
        /// <summary>
        /// When false, Refresh and SetFiltering suspend the binding source's list-changed events
        /// around the filter change and skip Before/AfterNewFilter; ResumeRefreshes switches it
        /// only for the duration of its replay.
        /// </summary>
        private bool AllowListChangedEvents = true;
        /// <summary>
        /// Tables waiting for a refresh while refreshes are suspended, keyed by the table itself so
        /// repeated requests collapse to one.
        /// </summary>
        private Dictionary<object, DataTable> TablesForRefresh = new Dictionary<object, DataTable>();
        /// <summary>
        /// Registered data per key; FilterConfigs and ObjectsCausingFilterDropdown use the same
        /// keys and are added and removed together with it.
        /// </summary>
        private Dictionary<string, FastSerializableDataSet> DataSets = new Dictionary<string, FastSerializableDataSet>();
        private Dictionary<string, string> FilterConfigs = new Dictionary<string, string>();
        /// <summary>
        /// Tab condition of the main table per key; a missing or empty entry reads as "True"
        /// through the string indexer.
        /// </summary>
        private Dictionary<string, string> TabConditions = new Dictionary<string, string>();
        /// <summary>
        /// Page to key to condition, filled from RequestPageInfo; UnregisterDataSet leaves these
        /// entries in place.
        /// </summary>
        private Dictionary<string, Dictionary<string, PageTabCondition>> PageToKeys = new Dictionary<string, Dictionary<string, PageTabCondition>>();
        /// <summary>
        /// Nesting counter; table refreshes and filter changes are deferred while it is above zero.
        /// </summary>
        private int RefreshSuspendCount = 0;
        private string ActivePage;
        private Dictionary<string, List<FilterableObjectInfo>> _ObjectsCausingFilterDropdown = new Dictionary<string, List<FilterableObjectInfo>>();
        private List<DataTableFilterInfo> FilterInfos = new List<DataTableFilterInfo>();
        /// <summary>
        /// Last requested mode per info while refreshes are suspended; a later request for the same
        /// info overwrites the earlier one.
        /// </summary>
        private Dictionary<DataTableFilterInfo, FilterDisplayMode> SuspendedFiltering = new Dictionary<DataTableFilterInfo, FilterDisplayMode>();

        public FilteredDataSetManager()
        {
            InitializeComponent();
        }

        public FilteredDataSetManager(IContainer container)
        {
            container.Add(this);
            InitializeComponent();
        }


        /// <summary>
        /// Runs in the background and disposes its own wait handle as soon as Initialize returns;
        /// the signal at the end of InitializeImp is skipped once that handle is closed.
        /// </summary>
        public IxvoTia.OfficeKit.Helpers.OperationThread Initialize(IOperationFeedback Feedback, IPluginHelperHandling Owner,
            string[] DataSetKeys)
        {
            using (ManualResetEvent InitFinished = new ManualResetEvent(false))
            {
                return Initialize(Feedback, Owner, DataSetKeys, InitFinished, true, false);
            }
        }

        /// <summary>
        /// Hiding the owner control ends the filter editor of every info that has a filter service.
        /// </summary>
        private void Owner_VisibleChanged(object sender, EventArgs e)
        {
            if (!((Control)Owner).Visible)
            {
                if (FilterInfos != null)
                {
                    foreach (var v in FilterInfos)
                    {
                        if (v.FilterService != null)
                        {
                            v.FilterService.FilterEditor.End();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same own-handle pattern with a choice of background or foreground; in foreground the
        /// handle is still open when InitializeImp sets it.
        /// </summary>
        public IxvoTia.OfficeKit.Helpers.OperationThread Initialize(IOperationFeedback Feedback, IPluginHelperHandling Owner,
            string[] DataSetKeys, bool Background, bool manualFinishAction = false)
        {
            using (ManualResetEvent InitFinished = new ManualResetEvent(false))
            {
                return Initialize(Feedback, Owner, DataSetKeys, InitFinished, Background, manualFinishAction);
            }
        }

        /// <summary>
        /// Runs in the background with a caller-owned handle, which InitializeImp sets when it
        /// ends, even after failures.
        /// </summary>
        public IxvoTia.OfficeKit.Helpers.OperationThread Initialize(IOperationFeedback Feedback, IPluginHelperHandling Owner,
            string[] DataSetKeys, ManualResetEvent InitFinishSync)
        {
            return Initialize(Feedback, Owner, DataSetKeys, InitFinishSync, true);
        }


        /// <summary>
        /// Set by RequestInitAbort and cleared at the start of each Initialize; checked before each
        /// DataSetRequest.
        /// </summary>
        private bool AbortInitialization = false;

        /// <summary>
        /// The owner and feedback are replaced and VisibleChanged rewired before the arguments are
        /// checked, so a call that throws or passes no keys still changes them. An empty key list
        /// returns null without loading anything.
        /// </summary>
        public IxvoTia.OfficeKit.Helpers.OperationThread Initialize(IOperationFeedback Feedback, IPluginHelperHandling Owner,
                string[] DataSetKeys, ManualResetEvent InitFinishSync, bool Background, bool manualFinishActions = false)
        {
            AbortInitialization = false;

            if (this.Owner is Control)
            {
                ((Control)this.Owner).VisibleChanged -= Owner_VisibleChanged;
            }
            if (Owner is Control)
            {
                ((Control)Owner).VisibleChanged += Owner_VisibleChanged;
            }

            this.Owner = Owner;
            this.Feedback = Feedback;
            if (DataSetKeys == null)
            {
                throw (new ArgumentNullException("DataSetKeys"));
            }
            if (InitFinishSync == null)
            {
                throw (new ArgumentNullException("InitFinishSync"));
            }
            if (DataSetKeys.Length == 0)
            {
                return null;
            }

            // Background returns the OperationThread running InitializeImp. Foreground runs it and
            // invokes the returned action at once. With manualFinishActions that action is the
            // FinishInit call; otherwise FinishInit already ran and the no-op comes back. Either
            // way FinishInit runs once.
            if (Background)
            {
                return OperationThread.PerformOperationNoWait(new InitializeImpInvoker(InitializeImp), Feedback, DataSetKeys, InitFinishSync, manualFinishActions);
            }
            else
            {
                InitializeImp(Feedback, DataSetKeys, InitFinishSync, manualFinishActions)();
                return null;
            }
        }


        /// <summary>
        /// Shared no-op, so callers can always invoke the returned action without a null check.
        /// </summary>
        private static readonly Action nullAction = () => { };
        /// <summary>
        /// Works in two passes: first every key's DataSetRequest is raised and the results kept,
        /// then each result replaces the previous registration. Page info and FinishInit follow.
        /// Errors per key are collected rather than thrown, so one failing key does not stop the
        /// others.
        /// </summary>
        private Action InitializeImp(IOperationFeedback Feedback, string[] DataSetKeys, ManualResetEvent InitFinishSync, bool manualFinishActions)
        {
            if (AbortInitialization || Disposing || IsDisposed)
            {
                return nullAction;
            }

            // The ConfigAccessSession spans all requests and registrations of this run.
            using (new ConfigAccessSession())
            {
                if (Feedback != null)
                {
                    Feedback.UseMainProcesseFeedback = true;
                }

                List<string> LoadedKeys = new List<string>();
                List<Exception> Exceptions = new List<Exception>();

                try
                {
                    // Holds the request args and the previous data per key index. Entries left at
                    // their default after an abort or a failed request have null args, which
                    // RefreshSystemAfterLoad treats as not loaded.
                    KeyValuePair<DataSetRequestEventArgs, FastSerializableDataSet>[] Temp = new KeyValuePair<DataSetRequestEventArgs, FastSerializableDataSet>[DataSetKeys.Length];

                    for (int i = 0; i < DataSetKeys.Length; i++)
                    {
                        if (AbortInitialization || Disposing || IsDisposed)
                        {
                            break;
                        }

                        string Key = DataSetKeys[i];
                        try
                        {
                            // DataSetRequestEvent wird gefeuert.
                            LoadDataSet(Feedback, Key, InitFinishSync, out FastSerializableDataSet oldData, out DataSetRequestEventArgs e);

                            Temp[i] = new KeyValuePair<DataSetRequestEventArgs, FastSerializableDataSet>(e, oldData);
                        }
                        catch (System.Reflection.TargetInvocationException ex)
                        {
                            if (Debugger.IsAttached)
                            {
                                Debugger.Break();
                            }
                            Exception Inner = (ex.InnerException == null ? ex : ex.InnerException);
                            Inner.Data.Add("Context", string.Format("Fehler beim DataSetRequest für DataSet {1}:{0}", Environment.NewLine, Key));
                            Inner.Data.Add("DataSetKey", Key);
                            Exceptions.Add(Inner);
                        }
                        catch (Exception ex)
                        {
                            if (Debugger.IsAttached)
                            {
                                Debugger.Break();
                            }
                            ex.Data.Add("Context", string.Format("Fehler beim DataSetRequest für DataSet {1}:{0}", Environment.NewLine, Key));
                            ex.Data.Add("DataSetKey", Key);
                            Exceptions.Add(ex);
                        }
                    }

                    // The second pass starts only after every request returned, so old
                    // registrations stay in place until all handlers have finished.
                    for (int i = 0; i < DataSetKeys.Length; i++)
                    {
                        string Key = DataSetKeys[i];
                        try
                        {
                            // When disposal started meanwhile, both the new and the previous data
                            // of the key are cleaned instead of registered.
                            if (Disposing || IsDisposed)
                            {
                                DataSetRequestEventArgs e = Temp[i].Key;
                                if (e != null)
                                {
                                    if (e.Data != null)
                                    {
                                        IxvoTia.OfficeKit.Remoting.Data.DataSetHelpers.CleanDS(e.Data);
                                    }
                                    e.Data = null;
                                }
                                FastSerializableDataSet d = Temp[i].Value;
                                if (d != null)
                                {
                                    IxvoTia.OfficeKit.Remoting.Data.DataSetHelpers.CleanDS(d);
                                }
                                continue;
                            }

                            if (RefreshSystemAfterLoad(Feedback, Key, Temp[i].Value, Temp[i].Key))
                            {
                                LoadedKeys.Add(Key);
                            }
                        }
                        catch (System.Reflection.TargetInvocationException ex)
                        {
                            if (Debugger.IsAttached)
                            {
                                Debugger.Break();
                            }
                            Exception Inner = (ex.InnerException == null ? ex : ex.InnerException);
                            Inner.Data.Add("Context", string.Format("Fehler beim System Refresh für DataSet {1}:{0}", Environment.NewLine, Key));
                            Inner.Data.Add("DataSetKey", Key);
                            Exceptions.Add(Inner);
                        }
                        catch (Exception ex)
                        {
                            if (Debugger.IsAttached)
                            {
                                Debugger.Break();
                            }
                            ex.Data.Add("Context", string.Format("Fehler beim System Refresh für DataSet {1}:{0}", Environment.NewLine, Key));
                            ex.Data.Add("DataSetKey", Key);
                            Exceptions.Add(ex);
                        }
                    }

                    if (Disposing || IsDisposed)
                    {
                        return nullAction;
                    }

                    // Only keys that counted as loaded are passed to page info and FinishInit.
                    string[] LoadedKeysA = LoadedKeys.ToArray();
                    RequestPageInfoEventArgs e2 = new RequestPageInfoEventArgs(Feedback, LoadedKeysA);
                    OnRequestPageInfo(e2);

                    if (Feedback != null)
                    {
                        Feedback.SendMessage("für Anzeige vorbereiten", KitMessageType.Status);
                    }

                    RegisterPages(e2);

                    if (Feedback != null)
                    {
                        Feedback.SendMessage("Daten anzeigen", KitMessageType.Status);
                    }

                    var finish = FinishInitialization(LoadedKeysA, Exceptions);
                    if (!manualFinishActions)
                    {
                        finish();
                    }
                    return (manualFinishActions) ? finish : nullAction;
                }
                finally
                {
                    // Feedback is finished and the handle signalled on every exit, including when
                    // RequestPageInfo or RegisterPages throws; such an exception still propagates.
                    if (Feedback != null)
                    {
                        Feedback.Finished();
                    }

                    // The handle may already be closed when the caller's using block disposed it
                    // after a background start.
                    if (!InitFinishSync.SafeWaitHandle.IsClosed)
                    {
                        InitFinishSync.Set();
                    }
                }
            }
        }

        /// <summary>
        /// Search bars are initialized here, after pages were registered. Any collected errors are
        /// folded into one ExceptionsException. Example: two errors give a header "2 Fehler in der
        /// DataSet-Initialisierung:" followed by lines "(0) " and "(1) ", each with its context
        /// text and message. The returned closure raises FinishInit, so the caller decides when it
        /// runs.
        /// </summary>
        private Action FinishInitialization(string[] LoadedKeys, List<Exception> Exceptions)
        {
            if (LoadedKeys == null)
            {
                LoadedKeys = new string[0];
            }
            foreach (string Key in LoadedKeys)
            {
                FastSerializableDataSet tmp;
                if (DataSets.TryGetValue(Key, out tmp))
                {
                    foreach (DataTable table in tmp.Tables)
                    {
                        DataTableFilterInfo dtfi = this[table];
                        if (dtfi != null)
                        {
                            try
                            {
                                if (dtfi.SearchBar != null)
                                {
                                    // Each search bar is initialized in column-expression mode on
                                    // its table under the name "_SearchBar"; a failure is recorded
                                    // with the table and key, and the loop goes on.
                                    dtfi.SearchBar.Init(OKSearchBar.Mode.DataColumnExpression, dtfi.DataTable, "_SearchBar");
                                }
                            }
                            catch (Exception ex)
                            {
                                ex.Data.Add("Context", string.Format("Fehler beim SearchBar.Init für Table {1} von DataSet {2}:{0}", Environment.NewLine, table, Key));
                                ex.Data.Add("DataSetKey", Key);
                                Exceptions.Add(ex);
                            }
                        }
                    }
                }
            }

            FinishInitEventArgs Args = new FinishInitEventArgs(LoadedKeys);
            if (Exceptions.Count > 0)
            {
                StringBuilder b = new StringBuilder();
                b.AppendFormat("{1} Fehler in der DataSet-Initialisierung:{0}{0}", Environment.NewLine, Exceptions.Count);
                for (int i = 0; i < Exceptions.Count; ++i)
                {
                    b.AppendFormat("({1}) {2}{3}{0}", Environment.NewLine, i, Exceptions[i].Data["Context"], Exceptions[i].Message);
                }
                Args.Exceptions.Add(new ExceptionsException(b.ToString(), Exceptions.ToArray()));
            }
            return () => OnFinishInit(Args);
        }

        /// <summary>
        /// Files each returned condition under its page and key; a key already on the page only
        /// gets its condition replaced, so the stored PageTabCondition instance is kept.
        /// </summary>
        private void RegisterPages(RequestPageInfoEventArgs e)
        {
            foreach (PageTabConditionInit PTC in e.PageInfos)
            {
                Dictionary<string, PageTabCondition> Dict;
                if (!PageToKeys.TryGetValue(PTC.Page, out Dict))
                {
                    Dict = new Dictionary<string, PageTabCondition>();
                    PageToKeys.Add(PTC.Page, Dict);
                }
                PageTabCondition PTC_Found;
                if (Dict.TryGetValue(PTC.Key, out PTC_Found))
                {  // already registered, update TabCondition
                    PTC_Found.TabCondition = PTC.TabCondition;
                }
                else
                { // new registration
                    Dict.Add(PTC.Key, new PageTabCondition(PTC.Key, PTC.TabCondition));
                }
            }
        }

        /// <summary>
        /// Looks up the previous data and filter config string for the key and raises
        /// DataSetRequest with them. When the manager is being disposed, it returns null args and
        /// raises nothing.
        /// </summary>
        private void LoadDataSet(IOperationFeedback Feedback, string Key, ManualResetEvent InitFinishedSync,
            out FastSerializableDataSet oldData, out DataSetRequestEventArgs e)
        {
            oldData = null;
            if (IsDisposed || Disposing)
            {
                e = null;
                return;
            }
            DataSets.TryGetValue(Key, out oldData);
            string tmp = null;
            FilterConfigs.TryGetValue(Key, out tmp);

            // Previous data and its binding sources are offered back so the handler may reuse or
            // replace them; search bars start out null.
            e = new DataSetRequestEventArgs(Feedback, Key, Owner, InitFinishedSync, oldData, oldData == null ? null : GetBindingSources(oldData), tmp, Memento.DbConfigLevel.Customer, null);

            if (Feedback != null)
            {
                Feedback.SendMessage(string.Format("{0}-Daten holen", Key), KitMessageType.Status | KitMessageType.Detail);
            }

            OnDataSetRequest(e);
        }

        private bool RefreshSystemAfterLoad(IOperationFeedback Feedback, string Key, FastSerializableDataSet oldData, DataSetRequestEventArgs e)
        {
            // Null args mean the request was skipped, and the key does not count as loaded.
            if (e == null) { return false; }

            if (Feedback != null)
            {
                Feedback.SendMessage(string.Format("alte {0}-Daten säubern", Key), KitMessageType.Status | KitMessageType.Detail);
            }

            // Returning the same data instance means nothing is registered again, and the key
            // counts as loaded only when DataSetOnDemand is set. The previous registration is
            // kept in that case, together with the filter infos for that data.
            if (e.Data == oldData)
            {
                return (e.DataSetOnDemand);
            }

            // Otherwise the old registration is torn down, with its added columns removed and its
            // data cleaned, before the new data is registered under the same key.
            UnregisterDataSet(Key, oldData);

            if (Feedback != null)
            {
                Feedback.SendMessage(string.Format("{0}-Daten einrichten", Key), KitMessageType.Status | KitMessageType.Detail);
            }

            return RegisterDataSet(Key, e);
        }

        /// <summary>
        /// Returns one entry per table by index, holding the binding source of the table's info or
        /// null when the table has none.
        /// </summary>
        private OKBindingSource[] GetBindingSources(FastSerializableDataSet FilteredDataSet)
        {
            OKBindingSource[] Sources = new OKBindingSource[FilteredDataSet.Tables.Count];
            for (int i = 0; i < FilteredDataSet.Tables.Count; i++)
            {
                var dtfi = this[FilteredDataSet.Tables[i]];
                Sources[i] = (dtfi == null ? null : dtfi.BindingSource);
            }
            return Sources;
        }

        /// <summary>
        /// Registers the new data under the key, loads the filter services from the config string,
        /// and adds the required filters. It then gives each table its filter, search and changes
        /// columns and an info, and finally connects context menus across all registered sets.
        /// </summary>
        private bool RegisterDataSet(string Key, DataSetRequestEventArgs e)
        {
            // Dictionary.Add throws for a key that is still present; RefreshSystemAfterLoad
            // removes the key first.
            DataSets.Add(Key, e.Data);
            // FilterableObjects must be set by the handler; a null array makes the list
            // constructor throw, and InitializeImp records the error for the key.
            ObjectsCausingFilterDropdown.Add(Key, new List<FilterableObjectInfo>(e.FilterableObjects));

            FilterConfigs.Add(Key, e.FilterConfigAccessString);

            var TableToFilterableObjectHelper = new Dictionary<string, FilterableObjectInfo>();
            // Only the first info per table name is kept; a duplicate name raises in Add, and that
            // exception is swallowed.
            foreach (FilterableObjectInfo FOI in e.FilterableObjects)
            {
                try
                {
                    TableToFilterableObjectHelper.Add(FOI.TargetDataTableName, FOI);
                }
                catch
                {
                }
            }

            // FilterServices sind DataTables zugeordnet, haben also den selben index.
            List<FilterService_DataTable> FilterServices = new List<FilterService_DataTable>(FilterService_DataTable.LoadFilters(e.OwnerInfos, e.FilterConfigAccessString, e.FilterConfigAccessLevel));

            // Builds a name-to-service map in which the first service offering a name wins. Every
            // required name missing from all services is added to the first service, and one is
            // created if none was loaded. Example: with services A offering "Offen" and B,
            // required "Offen" and "Neu" leave "Offen" untouched in A and add "Neu" to A.
            if (e.RequiredFilters != null)
            {
                if (e.RequiredFilters.Length > 0)
                {
                    FilterService_DataTable fdt0 = (FilterServices.Count > 0 ? FilterServices[0] : null);
                    Dictionary<string, FilterService_DataTable> mapping = new Dictionary<string, FilterService_DataTable>();
                    foreach (FilterService_DataTable fdt in FilterServices)
                    {
                        foreach (string name in fdt.GetAvailableFilterNames())
                        {
                            if (!mapping.ContainsKey(name)) { mapping.Add(name, fdt); }
                        }
                    }
                    foreach (KeyValuePair<string, SqlConditionObject> kvp in e.RequiredFilters)
                    {
                        FilterService_DataTable fs;
                        if (!mapping.TryGetValue(kvp.Key, out fs))
                        {
                            if (fdt0 == null)
                            {
                                fdt0 = new FilterService_DataTable();
                                FilterServices.Add(fdt0);
                            }
                            fdt0.Objects[kvp.Key] = kvp.Value;
                            mapping.Add(kvp.Key, fdt0);
                        }
                    }
                }
            }

            // Filter services line up with tables by index. Tables without context menus get
            // null at their own index; the loaded services move on to the following tables, as
            // SaveOnExit stores only the services of tables that have one.
            for (int i = 0; i < e.Data.Tables.Count; i++)
            {
                // Example of the index alignment: tables T0 with menus, T1 without and T2 with,
                // and loaded services [S0, S1]. At i=0, S0.Init is called; at i=1, null is
                // inserted, giving [S0, null, S1]; at i=2, S1.Init is called.
                DataTable Table = e.Data.Tables[i];
                FilterableObjectInfo FOI;
                TableToFilterableObjectHelper.TryGetValue(Table.TableName, out FOI);
                if (FOI.ContextMenues != null && FOI.ContextMenues.Length > 0)
                {
                    DataColumn FilterCol = Table.Columns.Add("_FilterService", typeof(bool));
                    // New rows get true and so pass the filter service term until the service
                    // writes their value.
                    FilterCol.DefaultValue = true;
                    if (i >= FilterServices.Count)
                    {
                        // Beyond the loaded services, a new service is created only when the table
                        // has a binding source; otherwise the slot stays null.
                        FilterServices.Add(e.BindingSources[i] == null ? null : new FilterService_DataTable(FilterCol));
                    }
                    else
                    {
                        FilterServices[i].Init(FilterCol);
                    }
                }
                else
                {
                    FilterServices.Insert(i, null);
                }

                DataColumn ChangesColumn = null;
                if (e.UseChangesColumn(Table))
                {
                    ChangesColumn = Table.Columns.Add("_FilteredDataSet_Changes", typeof(bool));
                }

                DataTableFilterInfo DTFI = null;
                // An info exists only when the table has a service, a search bar or a changes
                // column; other tables stay out of FilterInfos.
                if (FilterServices[i] != null || e.SearchBars[i] != null || ChangesColumn != null)
                {
                    DTFI = new DataTableFilterInfo(this, e.Key, Table, FOI, e.BindingSources[i], FilterServices[i], e.SearchBars[i], ChangesColumn);
                    FilterInfos.Add(DTFI);
                }

                if (FilterServices[i] != null)
                {
                    FilterServices[i].GUIRefreshNeeded += Filter_GUIRefreshNeeded;
                }
                if (e.SearchBars[i] != null)
                {
                    e.SearchBars[i].GUIRefreshNeeded += Filter_GUIRefreshNeeded;
                }
            }

            ObjectsCausingFilterDropdown[Key] = new List<FilterableObjectInfo>(e.FilterableObjects);

            // Runs over all registered data sets, so a menu pointing into a set loaded earlier or
            // later is connected once both are present.
            AttachFilterableObjectEvents();
            return true;
        }

        public void SuspendRefreshes()
        {
            ++RefreshSuspendCount;
        }


        public void ResumeRefreshes()
        {
            ResumeRefreshes(true);
        }

        /// <summary>
        /// At zero, queued table refreshes are replayed first, then queued filter modes. Tables
        /// still waiting in SuspendedFiltering are skipped by Refresh and get their expression
        /// rebuilt in the second loop.
        /// </summary>
        public void ResumeRefreshes(bool AllowListChangedEvent)
        {
            --RefreshSuspendCount;
            if (!IsRefreshSuspended)
            {
                bool Temp = AllowListChangedEvents;
                // The argument applies only to this replay; the previous setting comes back in
                // finally.
                AllowListChangedEvents = AllowListChangedEvent;
                try
                {
                    lock (TablesForRefresh)
                    {
                        foreach (var table in TablesForRefresh.Values)
                        {
                            Refresh(table);
                        }
                        TablesForRefresh.Clear();
                    }

                    lock (SuspendedFiltering)
                    {
                        foreach (var v in SuspendedFiltering)
                        {
                            SetFiltering(v.Key, v.Value);
                        }
                        SuspendedFiltering.Clear();
                    }
                }
                finally
                {
                    AllowListChangedEvents = Temp;
                }
            }
        }

        public bool IsRefreshSuspended { get { return RefreshSuspendCount > 0; } }

        public void Refresh()
        {
            Refresh(ActivePage);
        }

        /// <summary>
        /// Refreshes every table of each key registered on the page; keys that are not loaded are
        /// skipped, and a null or unknown page does nothing.
        /// </summary>
        public void Refresh(string PageKey)
        {
            if (PageKey == null)
            {
                return;
            }
            Dictionary<string, PageTabCondition> D;
            if (!PageToKeys.TryGetValue(PageKey, out D))
            {
                return;
            }
            foreach (PageTabCondition PTC in D.Values)
            {
                FastSerializableDataSet dt;
                if (DataSets.TryGetValue(PTC.Key, out dt))
                {
                    foreach (DataTable Table in dt.Tables)
                    {
                        Refresh(Table);
                    }
                }
            }
        }

        /// <summary>
        /// Re-assigns the binding source's current filter so rows are evaluated again. While
        /// suspended, the table is only queued; a table with no info, with a filter change pending,
        /// or with no binding source is left alone.
        /// </summary>
        public void Refresh(DataTable Table)
        {
            if (IsRefreshSuspended)
            {
                TablesForRefresh[Table] = Table;
                return;
            }

            DataTableFilterInfo DTFI = this[Table];
            if (DTFI == null)
            {
                return;
            }
            if (SuspendedFiltering.ContainsKey(DTFI))
            {
                return;
            }

            if (DTFI.BindingSource == null) { return; }

            if (AllowListChangedEvents)
            {
                string f = DTFI.BindingSource.Filter;
                if (f != null)
                {
                    // Toggles a leading space: "(True) AND ..." becomes " (True) AND ..." and the
                    // next refresh turns it back, so each assignment differs from the current
                    // string while meaning the same expression.
                    SetFilterForFilterInfo(DTFI, f[0] == ' ' ? f.Substring(1) : " " + f);
                }
                return;
            }

            // With list-changed events disallowed, the binding source's events are suspended for
            // the assignment and resumed in finally.
            DTFI.BindingSource.SuspendListChangedEvents();
            try
            {
                string f = DTFI.BindingSource.Filter;
                if (f != null)
                {
                    SetFilterForFilterInfo(DTFI, f[0] == ' ' ? f.Substring(1) : " " + f);
                }
            }
            finally
            {
                DTFI.BindingSource.ResumeListChangedEvents();
            }
        }




        /// <summary>
        /// Core method to change the bindingsource filter
        /// </summary>
        private void SetFilterForFilterInfo(DataTableFilterInfo FilterInfo, string Filter)
        {
            // A copy of the grid list is used, so exactly the grids that were suspended get
            // resumed.
            OKGridBase[] bgs = FilterInfo.DataGridsForPaintSuspend.ToArray();
            foreach (OKGridBase dg in bgs)
            {
                dg.SuspendPaint();
            }
            try
            {
                // Before/AfterNewFilter are raised only when list-changed events are allowed.
                if (AllowListChangedEvents)
                {
                    OnBeforeNewFilter(EventArgs.Empty);
                    FilterInfo.BindingSource.Filter = Filter;
                    OnAfterNewFilter(EventArgs.Empty);
                }
                else
                {
                    FilterInfo.BindingSource.Filter = Filter;
                }
            }
            catch
            {
                if (Debugger.IsAttached)
                {
                    Debugger.Break();
                }
                // Rethrows after the finally block has resumed painting.
                throw;
            }
            finally
            {
                foreach (OKGridBase dg in bgs)
                {
                    dg.ResumePaint();
                }
            }
        }

        public event EventHandler AfterNewFilter;
        public event EventHandler BeforeNewFilter;

        private void OnAfterNewFilter(EventArgs eventArgs)
        {
            if (AfterNewFilter != null) { AfterNewFilter(this, eventArgs); }
        }

        private void OnBeforeNewFilter(EventArgs eventArgs)
        {
            if (BeforeNewFilter != null) { BeforeNewFilter(this, eventArgs); }
        }

        private void Filter_GUIRefreshNeeded(object sender, EventArgs e)
        {
            // Unter Mono ruft „Anwenden“ des Filterfensters aus dessen eigenem Thread (ModelessDialogUIHandling.Start); neu gefiltert wird
            // im Thread der Liste (sonst neben ihrem Zeichnen: „Object reference …“ aus OKGridBase.OnPaint), synchron, damit der Filter steht.
            Control OwnerControl = Owner as Control;
            if (OwnerControl != null && OwnerControl.InvokeRequired)
            {
                OwnerControl.Invoke(new EventHandler(Filter_GUIRefreshNeeded), sender, e);
                return;
            }

            // The sender decides the table: a search bar gives its filter column's table, and a
            // filter service gives its TableToFilter. Only the service path raises
            // TableFilterRefreshed, using the info's last mode, before the table is refreshed.
            DataTable TableToRefresh = null;
            ISearchFilter sf = sender as ISearchFilter;
            if (sf != null)
            {
                TableToRefresh = sf.FilterColumn.Table;
            }
            else
            {
                FilterService_DataTable fs = sender as FilterService_DataTable;
                if (fs != null)
                {
                    TableToRefresh = fs.TableToFilter;
                    DataTableFilterInfo DTFI = this[TableToRefresh];
                    OnFilterChanged(DTFI.LastMode, DTFI);
                }
            }
            if (TableToRefresh != null)
            {
                Refresh(TableToRefresh);
            }
        }

        /// <summary>
        /// Removes and disposes the info of each old table, which also removes its columns and
        /// unhooks its refresh handlers, and cleans the old data. The key is dropped from DataSets,
        /// ObjectsCausingFilterDropdown and FilterConfigs even when there was no old data.
        /// </summary>
        private void UnregisterDataSet(string Key, FastSerializableDataSet oldData)
        {
            if (oldData != null)
            {
                foreach (DataTable table in oldData.Tables)
                {
                    DataTableFilterInfo DTFI = this[table];
                    if (DTFI != null)
                    {
                        FilterInfos.Remove(DTFI);
                        if (DTFI.FilterService != null)
                        {
                            DTFI.FilterService.GUIRefreshNeeded -= Filter_GUIRefreshNeeded;
                        }
                        if (DTFI.SearchBar != null)
                        {
                            DTFI.SearchBar.GUIRefreshNeeded -= Filter_GUIRefreshNeeded;
                        }
                        DTFI.Dispose();
                    }
                }
                IxvoTia.OfficeKit.Remoting.Data.DataSetHelpers.CleanDS(oldData);
            }
            DataSets.Remove(Key);
            ObjectsCausingFilterDropdown.Remove(Key);
            FilterConfigs.Remove(Key);
        }

        private event FinishInitEventHandler _FinishInit;

        /// <summary>
        /// Only instance methods of Control-derived objects are accepted, because OnFinishInit
        /// invokes each one on its target control's thread; any other delegate throws
        /// ArgumentException.
        /// </summary>
        public event FinishInitEventHandler FinishInit
        {
            add
            {
                if (value.Target is Control)
                {
                    _FinishInit += value;
                }
                else
                {
                    throw new ArgumentException("Delegate muss eine Instanz-Methode einer Ableitung der Control-Klasse sein!");
                }
            }
            remove
            {
                _FinishInit -= value;
            }
        }

        private delegate void Invoker();
        /// <summary>
        /// Calls each subscriber separately on its control's thread, synchronously through Invoke
        /// when needed.
        /// </summary>
        private void OnFinishInit(FinishInitEventArgs e)
        {
            if (_FinishInit != null)
            {
                Delegate[] Invocations = _FinishInit.GetInvocationList();
                for (int i = 0; i < Invocations.Length; i++)
                {
                    Delegate Del = Invocations[i];
                    try
                    {
                        Control ctrl = (Control)Del.Target;
                        Invoker inv = new Invoker(delegate { ((FinishInitEventHandler)Del)(this, e); });
                        if (!ctrl.IsHandleCreated)
                        {
                            // Reading Handle creates it, so InvokeRequired below compares threads
                            // against a real window.
                            IntPtr Temp = ctrl.Handle;
                        }
                        if (ctrl.InvokeRequired)
                        {
                            ctrl.Invoke(inv);
                        }
                        else
                        {
                            inv();
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failing handler does not stop later ones; its exception goes into the
                        // args' Exceptions list.
                        e.Exceptions.Add(ex);
                    }
                }
            }
        }

        public event DataSetRequestEventHandler DataSetRequest;

        /// <summary>
        /// Raised on whichever thread executes InitializeImp, once per key.
        /// </summary>
        protected void OnDataSetRequest(DataSetRequestEventArgs e)
        {
            if (DataSetRequest != null)
            {
                DataSetRequest(this, e);
            }
        }

        #region Filtering event FilterConfigInfoRequest (for config access strings separately)

        public event FilterConfigInfoRequestEventHandler FilterConfigInfoRequest;

        protected void OnFilterConfigInfoRequest(FilterConfigInfoRequestEventArgs e)
        {
            if (FilterConfigInfoRequest != null)
            {
                FilterConfigInfoRequest(this, e);
            }
        }
        #endregion

        public event RequestPageInfoEventHandler RequestPageInfo;

        /// <summary>
        /// Raised once per initialization run, after all keys were registered, on the thread
        /// executing InitializeImp.
        /// </summary>
        protected void OnRequestPageInfo(RequestPageInfoEventArgs e)
        {
            if (RequestPageInfo != null)
            {
                RequestPageInfo(this, e);
            }
        }

        /// <summary>
        /// Set the TabFilters for TabPage name. Use SetPage(names, FilterDisplayMode).
        /// </summary>
        /// <param name="PageName"></param>
        /// <returns></returns>
        public bool SetPage(string PageName)
        {
            // The same page returns true without reapplying anything. Otherwise each registered
            // key's condition is set through the string indexer, which reapplies only the tab
            // term, and the page becomes active after all keys were applied.
            if (PageName == ActivePage) { return true; }

            Dictionary<string, PageTabCondition> D;
            if (!PageToKeys.TryGetValue(PageName, out D))
            {
                return false;
            }

            foreach (PageTabCondition PTC in D.Values)
            {
                this[PTC.Key] = PTC.TabCondition;
            }
            ActivePage = PageName;
            return true;
        }

        /// <summary>
        /// An unknown page returns false even when it is active. For the active page, Mode is
        /// reapplied to each key; for another page, the tab conditions are switched with Mode.
        /// </summary>
        public bool SetPage(string PageName, FilterDisplayMode Mode)
        {
            Dictionary<string, PageTabCondition> D;
            if (!PageToKeys.TryGetValue(PageName, out D))
            {
                return false;
            }

            if (PageName == ActivePage)
            {
                foreach (string key in D.Keys)
                {
                    SetFilters(key, Mode);
                }
            }
            else
            {
                // Editors of the page being left are ended before the conditions change.
                CloseAllFilterEditorsForActivePage();

                foreach (PageTabCondition PTC in D.Values)
                {
                    SetTabCondition(PTC.Key, PTC.TabCondition, Mode);
                }
                ActivePage = PageName;
            }

            return true;
        }

        /// <summary>
        /// For each key on the active page, ends the editors of infos whose table belongs to that
        /// key's data set; a key that is not loaded gives null and matches no table.
        /// </summary>
        private void CloseAllFilterEditorsForActivePage()
        {
            Dictionary<string, PageTabCondition> D;
            if (!string.IsNullOrEmpty(ActivePage) && PageToKeys.TryGetValue(ActivePage, out D))
            {
                foreach (string key in D.Keys)
                {
                    FastSerializableDataSet fsds = GetDataSet(key);
                    foreach (DataTableFilterInfo dtfi in FilterInfos)
                    {
                        if (dtfi.DataTable.DataSet == fsds)
                        {
                            if (dtfi.FilterService != null)
                            {
                                dtfi.FilterService.FilterEditor.End();
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Describes which fields cause an additional FilterGUI to pop up in the Datasets.
        /// </summary>
        public Dictionary<string, List<FilterableObjectInfo>> ObjectsCausingFilterDropdown
        {
            get
            {
                return _ObjectsCausingFilterDropdown;
            }
        }


        /// <summary>
        /// Colour style handed to the filter editor GUI when it is opened from a context menu.
        /// </summary>
        public PluginColorStyle PCS { get; internal set; }

        #region FilterService Context Menus

        /// <summary>
        /// For each registered set's filterable objects, finds the target table in the set named by
        /// DataSetKey and registers the menus on that table's info; targets in sets not yet loaded
        /// are skipped.
        /// </summary>
        private void AttachFilterableObjectEvents()
        {
            if (DataSets == null || DataSets.Count == 0)
            {
                return;
            }

            foreach (KeyValuePair<string, FastSerializableDataSet> KVP in DataSets)
            {
                List<FilterableObjectInfo> FilterableObjects;
                if (ObjectsCausingFilterDropdown.TryGetValue(KVP.Key, out FilterableObjects))
                {
                    foreach (FilterableObjectInfo FOI in FilterableObjects)
                    {
                        FastSerializableDataSet ForeignDataSet;
                        if (DataSets.TryGetValue(FOI.DataSetKey, out ForeignDataSet))
                        {
                            DataTable Table = ForeignDataSet.Tables[FOI.TargetDataTableName];
                            if (Table != null)
                            {
                                this[Table].RegisterContextMenues(FOI.ContextMenues);
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region interactions with DataTableFilterInfo objects

        /// <summary>
        /// Keeps only the tab condition, giving "(cond) AND (True) AND ((True) OR (False))".
        /// </summary>
        public bool ClearFilter(DataGridView Grid)
        {
            return SetFiltering(this[Grid], FilterDisplayMode.TabFiltering);
        }

        public bool ClearFilter(OKBindingSource BindingSource)
        {
            return SetFiltering(this[BindingSource], FilterDisplayMode.TabFiltering);
        }

        public bool ClearFilter(DataTable Table)
        {
            return SetFiltering(this[Table], FilterDisplayMode.TabFiltering);
        }
        public bool ClearFilters(string Key)
        {
            return SetFilters(Key, FilterDisplayMode.TabFiltering);
        }

        /// <summary>
        /// May load the data set on demand through a synchronous Initialize; returns false when
        /// there is no data for the key.
        /// </summary>
        public bool SetFilters(string Key, FilterDisplayMode Mode)
        {
            bool RetVal = true;
            FastSerializableDataSet Data = GetDataSetOnDemand(Key);
            if (Data == null)
            {
                return false;
            }
            foreach (DataTable Table in Data.Tables)
            {
                // The non-short-circuit &= processes every table even after one returns false; a
                // table without an info gives false.
                RetVal &= SetFilter(Table, Mode);
            }
            return RetVal;
        }

        /// <summary>
        /// Sets the current filter on the specified variable
        /// </summary>
        public bool SetFilter(DataTable Table, FilterDisplayMode Mode)
        {
            // TabFiltering is always added: SearchBar (1) becomes 9, and NoChange stays -1 and is
            // resolved later from LastMode.
            return SetFiltering(this[Table], Mode | FilterDisplayMode.TabFiltering);
        }

        public bool SetFilter(DataGridView Grid, FilterDisplayMode Mode)
        {
            return SetFiltering(this[Grid], Mode | FilterDisplayMode.TabFiltering);
        }

        public bool SetFilter(OKBindingSource BindingSource, FilterDisplayMode Mode)
        {
            return SetFiltering(this[BindingSource], Mode | FilterDisplayMode.TabFiltering);
        }

        /// <summary>
        /// Sets the current Filter on the specified variable
        /// </summary>
        private bool SetFiltering(DataTableFilterInfo FilterInfo, FilterDisplayMode Mode)
        {
            // Returns false without an info or without a binding source, since the expression is
            // applied through the binding source.
            if (FilterInfo == null)
            {
                return false;
            }

            if (FilterInfo.BindingSource == null) { return false; }

            // While suspended, the mode is stored (NoChange included, resolved at replay) and true
            // is returned.
            if (IsRefreshSuspended)
            {
                lock (SuspendedFiltering)
                {
                    SuspendedFiltering[FilterInfo] = Mode;
                }
                return true;
            }

            if (Mode == FilterDisplayMode.NoChange)
            {
                Mode = FilterInfo.LastMode;
            }

            // Example: Mode 11 (SearchBar, FilterService, TabFiltering) with condition "Status =
            // 1" gives "(Status = 1) AND ([_SearchBar]) AND (([_FilterService]) OR (False))"; with
            // ChangesSinceLastFilter added, changed rows pass even when the filter service rejects
            // them.
            string BindingFilter =
                "("
                + ((Mode & FilterDisplayMode.TabFiltering) == FilterDisplayMode.TabFiltering
                    ? FilterInfo.TabCondition
                    : true.ToString())

                + ") AND ("

                + ((Mode & FilterDisplayMode.SearchBar) == FilterDisplayMode.SearchBar
                    ? FilterInfo.SearchBarColumnName
                    : true.ToString())

                + ") AND (("

                + ((Mode & FilterDisplayMode.FilterService) == FilterDisplayMode.FilterService
                    ? FilterInfo.FilterServiceColumnName
                    : true.ToString())

                + ") OR ("

                + ((Mode & FilterDisplayMode.ChangesSinceLastFilter) == FilterDisplayMode.ChangesSinceLastFilter
                    ? FilterInfo.ChangesColumnName
                    : false.ToString())

                + "))";


            if (AllowListChangedEvents)
            {
                SetFilterForFilterInfo(FilterInfo, BindingFilter);
            }
            else
            {
                FilterInfo.BindingSource.SuspendListChangedEvents();
                try
                {
                    SetFilterForFilterInfo(FilterInfo, BindingFilter);
                }
                finally
                {
                    FilterInfo.BindingSource.ResumeListChangedEvents();
                }
            }
            // Handlers get the new mode as an argument; LastMode is updated only after they were
            // called or posted.
            OnFilterChanged(Mode, FilterInfo);

            FilterInfo.LastMode = Mode;

            return true;
        }

        /// <summary>
        /// Raises TableFilterRefreshed only when the filter service term is active and the info has
        /// a service with a filter column and a table. The bracketed column name never equals
        /// "True", so that compare rules out infos without a service.
        /// </summary>
        private void OnFilterChanged(FilterDisplayMode Mode, DataTableFilterInfo FilterInfo)
        {
            if (FilterInfo == null)
            {
                return;
            }

            if (!string.Equals(FilterInfo.FilterServiceColumnName, true.ToString()) && FilterInfo.DataTable != null && ((Mode & FilterDisplayMode.FilterService) == FilterDisplayMode.FilterService) && FilterInfo.FilterService.FilterColumn != null)
            {
                Form owner = Owner as Form;
                if (owner == null)
                {
                    if (TableFilterRefreshed != null)
                    {
                        TableFilterRefreshed(this, new TableFilterRefreshedEventArgs(FilterInfo, true));
                    }
                }
                else
                {
                    if (TableFilterRefreshed != null)
                    {
                        // Posted through the owning form's BeginInvoke, so handlers run later on
                        // the form's thread with ShouldInvoke false.
                        owner.BeginInvoke(TableFilterRefreshed, this, new TableFilterRefreshedEventArgs(FilterInfo));
                    }
                }
            }
        }

        public event TableFilterRefreshedHandler TableFilterRefreshed;

        #region 'Tab Condition'

        /// <summary>
        /// Returns "True" for a missing or empty condition, so the expression always stays valid;
        /// setting reapplies only the tab term.
        /// </summary>
        private string this[string Key]
        {
            get
            {
                string ret = null;
                TabConditions.TryGetValue(Key, out ret);
                return (string.IsNullOrEmpty(ret) ? true.ToString() : ret);
            }
            set
            {
                SetTabCondition(Key, value, FilterDisplayMode.TabFiltering);
            }
        }

        /// <summary>
        /// The value is stored only when it differs from the current one, and null removes the
        /// entry. The filters of the key are then reapplied with Mode, which may load the data set
        /// on demand through SetFilters.
        /// </summary>
        private void SetTabCondition(string Key, string value, FilterDisplayMode Mode)
        {
            string tmp = this[Key];
            if (tmp != null)
            {
                if (!tmp.Equals(value))
                {
                    if (value != null)
                    {
                        TabConditions[Key] = value;
                    }
                    else
                    {
                        TabConditions.Remove(Key);
                    }
                }
            }
            else
            {
                if (value != null)
                {
                    TabConditions.Add(Key, value);
                }
            }
            SetFilters(Key, Mode);
        }

        #endregion

        #region Indexer
        /// <summary>
        /// Linear search over FilterInfos; gives the first match or null.
        /// </summary>
        public DataTableFilterInfo this[DataTable Table]
        {
            get
            {
                return FilterInfos.Find(delegate (DataTableFilterInfo Testee) { return Testee.DataTable == Table; });
            }
        }

        public DataTableFilterInfo this[OKBindingSource BindingSource]
        {
            get
            {
                return FilterInfos.Find(delegate (DataTableFilterInfo Testee) { return Testee.BindingSource == BindingSource; });
            }
        }

        /// <summary>
        /// A grid whose DataSource is not an OKBindingSource has no info.
        /// </summary>
        public DataTableFilterInfo this[DataGridView Grid]
        {
            get
            {
                OKBindingSource BS = Grid.DataSource as OKBindingSource;
                if (BS == null)
                {
                    return null;
                }

                return this[BS];
            }
        }
        #endregion

        /// <summary>
        /// Removing and re-adding the column with a new DefaultValue writes that value into every
        /// existing row, so Changed false clears the mark on all rows. Returns false when there is
        /// no info or no changes column.
        /// </summary>
        private bool ResetChangesColumn(DataTableFilterInfo FilterInfo, bool Changed)
        {
            if (FilterInfo == null)
            {
                return false;
            }

            if (FilterInfo.ChangesColumn == null)
            {
                return false;
            }

            FilterInfo.DataTable.Columns.Remove(FilterInfo.ChangesColumn);

            FilterInfo.ChangesColumn.DefaultValue = Changed;
            FilterInfo.ChangesColumn.AllowDBNull = false;

            FilterInfo.DataTable.Columns.Add(FilterInfo.ChangesColumn);

            return true;
        }
        #endregion

        /// <summary>
        /// For each config string, saves the non-null services of the key's tables in table order,
        /// which is the order RegisterDataSet reads back by index.
        /// </summary>
        public void SaveOnExit(IPluginHelperHandling Owner, FormClosingEventArgs e)
        {
            using (new ConfigAccessSession())
            {
                foreach (KeyValuePair<string, string> KVP in FilterConfigs)
                {
                    List<FilterService_DataTable> Filters = new List<FilterService_DataTable>();
                    foreach (DataTable Table in DataSets[KVP.Key].Tables)
                    {
                        DataTableFilterInfo dtfi = this[Table];
                        if (dtfi != null)
                        {
                            if (dtfi.FilterService != null)
                            {
                                Filters.Add(dtfi.FilterService);
                            }
                        }
                    }
                    FilterService_DataTable.SaveFilters(Owner, KVP.Value, Filters.ToArray());
                }
            }
        }

        /// <summary>
        /// Returns registered data directly. Before Initialize has set an owner, it returns null.
        /// Otherwise it runs the callback and then loads only this key synchronously with the
        /// stored feedback and owner; the result is null when no data was registered for the key.
        /// </summary>
        public FastSerializableDataSet GetDataSetOnDemand(string DataSetKey, ThreadStart BeforeFirstAccessCallback = null)
        {
            FastSerializableDataSet fsds = GetDataSet(DataSetKey);
            if (fsds != null)
            {
                return fsds;
            }

            if (Owner == null)
            {
                return null;
            }

            if (BeforeFirstAccessCallback != null)
            {
                BeforeFirstAccessCallback();
            }

            Initialize(Feedback, Owner, new string[] { DataSetKey }, false);
            return GetDataSet(DataSetKey);
        }

        public FastSerializableDataSet GetDataSet(string DataSetKey)
        {
            FastSerializableDataSet fsds;
            if (!DataSets.TryGetValue(DataSetKey, out fsds))
            {
                return null;
            }
            return fsds;
        }

        /// <summary>
        /// Stops further DataSetRequests of the running initialization; data already requested is
        /// still registered and FinishInit still runs.
        /// </summary>
        public void RequestInitAbort()
        {
            AbortInitialization = true;
        }


        /// <summary>
        /// With a subscriber, a new empty list is handed out for it to fill and Handled decides
        /// whether it is used; without one, null and false tell the caller to build the default
        /// list.
        /// </summary>
        internal bool OnPrepareFilterContextMenu(List<string> FiltersToAdd, out SortedList<string, string> SortedNamedFilters)
        {
            if (PrepareFilterContextMenu != null)
            {
                SortedNamedFilters = new SortedList<string, string>();
                PrepareFilterContextMenuEventArgs e = new PrepareFilterContextMenuEventArgs(FiltersToAdd.ToArray(), ActivePage, SortedNamedFilters);
                PrepareFilterContextMenu(this, e);
                return e.Handled;
            }
            else
            {
                SortedNamedFilters = null;
                return false;
            }
        }

        public event PrepareFilterContextMenuEventHandler PrepareFilterContextMenu;

        public delegate bool IsFilterContextMenuVisibleHandler(FilteredDataSetManager Manager, DataTableFilterInfo FilterInfo);
        public event IsFilterContextMenuVisibleHandler IsFilterContextMenuVisibleQuery;
        
        /// <summary>
        /// True when nobody subscribed; with several subscribers the multicast call yields the last
        /// subscriber's answer.
        /// </summary>
        internal bool IsFilterContextMenuVisible(DataTableFilterInfo dataTableFilterInfo)
        {
            return ((IsFilterContextMenuVisibleQuery == null) || (IsFilterContextMenuVisibleQuery(this, dataTableFilterInfo)));
        }

        #region IDisposable Members

        public bool IsDisposed { get; private set; }
        public bool Disposing { get; private set; }

        protected override void Dispose(bool disposing)
        {
            // Disposing is true only on a first dispose; InitializeImp checks it and then cleans
            // newly loaded data instead of registering it.
            Disposing = !IsDisposed;

            if (disposing)
            {
                if (FilterInfos != null)
                {
                    // Binding is suspended while the info removes its columns, so bound controls
                    // do not react to each column change. An info without a binding source is
                    // disposed directly.
                    foreach (DataTableFilterInfo DTFI in FilterInfos)
                    {
                        // Binding is suspended while the info removes its columns and resumed in
                        // finally, even when Dispose throws.
                        OKBindingSource bgs = DTFI.BindingSource;
                        bgs?.SuspendBinding();
                        bgs?.SuspendListChangedEvents();
                        try
                        {
                            DTFI.Dispose();
                        }
                        finally
                        {
                            bgs?.ResumeBinding();
                            bgs?.ResumeListChangedEvents();
                        }
                    }
                }

                // All registered data is cleaned and the dictionary is dropped.
                if (DataSets != null)
                {
                    foreach (FastSerializableDataSet fsds in DataSets.Values)
                    {
                        IxvoTia.OfficeKit.Remoting.Data.DataSetHelpers.CleanDS(fsds);
                    }
                    DataSets.Clear();
                    DataSets = null;
                }


                if (components != null)
                {
                    components.Dispose();
                }
                PCS = null;
            }

            base.Dispose(disposing);
            // IsDisposed is set only after base disposal, and Disposing is cleared with it.
            IsDisposed = true;
            Disposing = false;
        }
        #endregion

        #region Windows Forms Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        void InitializeComponent()
        {
            this.FilterContextMenu = new KryptonContextMenu();
            FilterContextMenu.Tag = null;
        }
        #endregion
    }
}
