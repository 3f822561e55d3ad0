/*
 * Manages the content pages of a master-detail form whose navigator pages share the same data sets
 * but keep their own filters, search-bar text, grid selections and control states.
 * Add_PageDefinition registers page definitions as PageInfo entries. InitPages turns them into
 * navigator pages styled from a prototype page and attaches a PageMemento to the Tag of each page
 * it creates. When the selected page changes, ShowPage saves the outgoing page's grid selections
 * and filter settings into its memento. It then moves the filter manager to the new page, restores
 * that page's filters and control states, and restores its grid selections while grid painting is
 * suspended. A property dialog can also edit a page's memento, and its changes are reapplied to
 * the page's controls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Krypton.Navigator;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Memento;
using IxvoTia.Wo5.GUIBase.Helpers;
using IxvoTia.Wo5.GUITools;
using SimmoTech.Utils.Data;

namespace IxvoTia.OfficeKit.GUIBase.BaseForms
{
    public partial class Wo5MasterDetailFiltered : Wo5MasterDetailWindow, IMementoOwner
    {
        #region Page Management

        /// <summary>
        /// Reads Pages and PageToControls, so Add_PageDefinition must have filled them first. The
        /// designer page named ProtoType only serves as a style template. Pages already in the
        /// navigator keep their place and get no memento here. Each new page's memento gets one
        /// empty filter dictionary per data set key. It also gets a Control part keyed by the paths
        /// of the page's memento-owning controls plus the split container, all with null states.
        /// </summary>
        private void InitPages()
        {
            //Der Prototype
            KryptonPage ProtoType = OkNavigatorContent.Pages["ProtoType"];

            // Removed before the existing pages are collected, so the prototype is neither kept in
            // the navigator nor counted as an existing page.
            OkNavigatorContent.Pages.Remove(ProtoType);

            Dictionary<string, KryptonPage> ExistingPages = new Dictionary<string, KryptonPage>();
            foreach (KryptonPage P in OkNavigatorContent.Pages)
            {
                // Dictionary.Add throws an ArgumentException if two pages already in the navigator
                // share a name.
                ExistingPages.Add(P.Name, P);
            }

            List<KryptonPage> NewPages = new List<KryptonPage>(Pages.Count);
            foreach (PageInfo C in Pages)
            {
                KryptonPage np;
                // Several PageInfo entries share one page name, one per data set; only the first
                // creates the page, the later ones add their data set key to the memento of the
                // page created before.
                if (!ExistingPages.TryGetValue(C.Page, out np))
                {
                    // DoNotCallEndInit is true so the page stays in its initialization phase while
                    // the memento is attached; EndInit is called further down.
                    np = CreatePageFromProtoType(ProtoType, C, true);
                    ExistingPages.Add(C.Page, np);
                    // Any Tag that is not already a PageMemento is replaced by a new memento.
                    if (!(np.Tag is PageMemento))
                    {
                        np.Tag = GetNewPageMemento();
                    }
                    PageMemento PageInfo = (PageMemento)np.Tag;
                    PageInfo.TableInfos[C.Key] = new Dictionary<string, FilteredTableOnPageMemento>();
                    // Assigning the Control part replaces whatever that part held before, so the
                    // path list is rebuilt from PageToControls.
                    var ControlMementos = PageInfo.PagePartStates[typeof(Control)] = new Dictionary<string, IMemento>();
                    // Add_PageDefinition registers these controls under the same page name as its
                    // PageInfo entries.
                    foreach (IComponent Ctrl in PageToControls[C.Page])
                    {
                        // A control not (yet) on the form, e.g. a hidden navigator page, has no path.
                        if (Ctrl is IMementoOwner && Ctrl is Control && GetControlPath((Control)Ctrl) != null)
                        {
                            // The null value means no state has been stored yet; until
                            // StoreTypedPageParts fills it, RestoreTypedPageParts hands this null
                            // to SetState as is.
                            ControlMementos[GetControlPath((Control)Ctrl)] = null;
                        }
                    }
                    // The split container between master and detail is registered for every page,
                    // so each page keeps its own state of it.
                    ControlMementos[GetControlPath(this.OkSplitContainerMasterDetail)] = null;
                    np.EndInit();
                    NewPages.Add(np);
                }
                else if (NewPages.Contains(np))
                {
                    ((PageMemento)np.Tag).TableInfos[C.Key] = new Dictionary<string, FilteredTableOnPageMemento>();
                }
            }

            if (NewPages.Count > 0)
            {
                // All new pages are added in one call, in the order of their first PageInfo entry.
                OkNavigatorContent.Pages.AddRange(NewPages.ToArray());
            }

            // Subscribed only after the pages are added, so adding them here does not run
            // ShowPage.
            OkNavigatorContent.SelectedPageChanged += OkNavigatorContent_SelectedPageChanged;
        }

        /// <summary>
        /// Inverse of GetControlPath: starts at the form and descends one Controls level per
        /// '/'-separated name, e.g. "panel/grid" resolves form.Controls["panel"].Controls["grid"].
        /// Returns null as soon as a name is missing at its level, which the page part methods
        /// treat as a control that no longer exists.
        /// </summary>
        protected Control GetControl(string path)
        {
            string[] Stack = path.Split('/');
            Control C = this;
            foreach (string part in Stack)
            {
                if (C.Controls.ContainsKey(part))
                {
                    C = C.Controls[part];
                }
                else
                {
                    return null;
                }
            }
            return C;
        }

        /// <summary>
        /// Walks the Parent chain up to the form, pushing names on a stack so they come out root
        /// first. A control named grid inside a panel named panel on the form pushes grid, then
        /// panel, and yields "panel/grid". Returns null when the chain ends without reaching the
        /// form, and an empty string for the form itself.
        /// </summary>
        protected string GetControlPath(Control Ctrl)
        {
            Stack<string> Path = new Stack<string>();
            while (Ctrl != this)
            {
                if (Ctrl == null)
                {
                    return null;
                }
                Path.Push(Ctrl.Name);
                Ctrl = Ctrl.Parent;
            }
            if (Path.Count == 0)
            {
                return string.Empty;
            }
            StringBuilder sb = new StringBuilder();
            sb.Append(Path.Pop());

            while (Path.Count > 0)
            {
                sb.Append('/').Append(Path.Pop());
            }
            return sb.ToString();
        }

        /// <summary>
        /// Switches off the control states of every navigator page; layout stays suspended for the
        /// whole loop and is resumed even if a call throws.
        /// </summary>
        private void HideAllPages()
        {
            this.SuspendLayout();
            try
            {
                foreach (KryptonPage kp in OkNavigatorContent.Pages)
                {
                    SetPageControlStates(kp, false);
                }
            }
            finally
            {
                this.ResumeLayout();
            }
        }

        /// <summary>
        /// Creates an OKPage whose name and title are the page name and copies back color, font and
        /// fore color from the prototype. BeginInit is called here. EndInit is called only when a
        /// prototype is given and DoNotCallEndInit is false, so a caller passing true must call it
        /// itself, as InitPages does. With a null prototype the page is returned before EndInit,
        /// whatever the flag says.
        /// </summary>
        protected virtual KryptonPage CreatePageFromProtoType(KryptonPage ProtoType, PageInfo PageInfo, bool DoNotCallEndInit = false)
        {
            KryptonPage np = new OKPage();
            np.BeginInit();

            np.Text = PageInfo.Page;
            np.Name = PageInfo.Page;
            if (ProtoType == null)
            {
                return np;
            }
            np.BackColor = ProtoType.BackColor;
            np.Font = ProtoType.Font;
            np.ForeColor = ProtoType.ForeColor;
            if (!DoNotCallEndInit)
                np.EndInit();
            return np;
        }

        /// <summary>
        /// Adds one PageInfo per source, all under the same page name, so one page can show several
        /// data sets. The controls whose state is kept per page are registered once under that
        /// name.
        /// </summary>
        protected void Add_PageDefinition(string PageName, PageSource[] Sources, params IComponent[] PageControls)
        {
            foreach (PageSource S in Sources)
            {
                this.Pages.Add(new PageInfo(PageName, S.DataSetKey, S.PageSourceFilter));
            }
            this.PageToControls.Add(PageName, PageControls);
        }

        #region Inner Types
        /// <summary>
        /// Filled by Add_PageDefinition and read by InitPages; several entries can name the same
        /// page.
        /// </summary>
        protected List<PageInfo> Pages
        {
            get { return _Pages; }
        }
        #endregion
        #endregion

        #region Patches

        #endregion

        #region Events

        /// <summary>
        /// IsHandlingPageChange drops selection changes raised while ShowPage is running.
        /// ActualPage and ActualPageName are set in the finally block, so they follow the selection
        /// even if ShowPage throws. If the selection moved during the switch, the handler is queued
        /// again with BeginInvoke, so the page finally selected is still shown.
        /// </summary>
        void OkNavigatorContent_SelectedPageChanged(object sender, EventArgs e)
        {
            KryptonPage newPage = OkNavigatorContent.SelectedPage;
            if (IsHandlingPageChange)
            {
                return;
            }
            IsHandlingPageChange = true;
            try
            {
                ShowPage(newPage);
            }
            finally
            {
                this.ActualPage = newPage;
                this.ActualPageName = this.ActualPage.Name;
                IsHandlingPageChange = false;
            }
            if (OkNavigatorContent.SelectedPage != newPage)
            {
                BeginInvoke(new EventHandler(OkNavigatorContent_SelectedPageChanged), new object[] { sender, e });
            }
        }

        #endregion

        #region Page Events
        /// <summary>
        /// A null page or a null Tag gives null; a Tag of any other type than PageMemento makes the
        /// cast throw.
        /// </summary>
        private static PageMemento GetInfosFromPage(KryptonPage Page)
        {
            if (Page == null)
            {
                return null;
            }
            return (PageMemento)Page.Tag;
        }

        /// <summary>
        /// Applies a page's stored filter state to the shared data sets, then restores its control
        /// states. An empty table dictionary, as InitPages creates it, resets every filtered table
        /// to the _ShowAll_ filter and an empty search text. Once StorePageSettings or
        /// StoreSelections has added entries, only tables with an entry are changed and the others
        /// keep their current filters.
        /// </summary>
        protected virtual void RestorePageSettings(KryptonPage PageToRestore)
        {

            PageMemento DPInfo = GetInfosFromPage(PageToRestore);
            if (DPInfo == null)
            {
                return;
            }
            foreach (KeyValuePair<string, Dictionary<string, FilteredTableOnPageMemento>> T in DPInfo.TableInfos)
            {
                FastSerializableDataSet ds = GetDataSet(T.Key);
                Dictionary<string, BindingSourceToDataGridMapping> bs2grid;
                DataSetKey2BindingSourceToDataGridMappings.TryGetValue(T.Key, out bs2grid);
                // A data set key without a loaded data set is skipped, but the control parts are
                // still restored after the loop.
                if (ds != null)
                {
                    Dictionary<string, FilteredTableOnPageMemento> infos = T.Value;
                    if (infos.Count == 0) //all filters are empty
                    {
                        for (int i = 0; i < ds.Tables.Count; i++)
                        {
                            DataTable TBL = ds.Tables[i];
                            FilteredDataSetManager.DataTableFilterInfo info = this.filteredDataSetManager[TBL];
                            if (info != null)
                            {
                                if (info.FilterService != null)
                                {
                                    info.FilterService.ApplyFilter("_ShowAll_");
                                }
                                ISearchFilter sb = info.SearchBar;
                                if (sb != null)
                                {
                                    // SearchText is set between SuspendValueChanges and
                                    // ResumeValueChanges; the resume sits in finally so the search
                                    // bar is not left suspended if the setter throws.
                                    sb.SuspendValueChanges();
                                    try
                                    {
                                        sb.SearchText = string.Empty;
                                    }
                                    finally
                                    {
                                        sb.ResumeValueChanges();
                                    }
                                    sb.ShowSearchFilter();
                                }
                            }
                        }
                    }
                    else
                    {
                        for (int i = 0; i < ds.Tables.Count; i++)
                        {
                            DataTable TBL = ds.Tables[i];
                            FilteredDataSetManager.DataTableFilterInfo info = this.filteredDataSetManager[TBL];
                            FilteredTableOnPageMemento FilteredTableInfos;
                            if (info != null && infos.TryGetValue(TBL.TableName, out FilteredTableInfos))
                            {
                                if (info.FilterService != null)
                                {
                                    info.FilterService.ApplyFilter(FilteredTableInfos.Filter);
                                }
                                ISearchFilter sb = info.SearchBar;
                                if (sb != null)
                                {
                                    sb.SuspendValueChanges();
                                    try
                                    {
                                        string ScTypeCol = FilteredTableInfos.SearchColumn;
                                        // An empty stored search column leaves the search bar's
                                        // current column in place.
                                        if (!String.IsNullOrEmpty(ScTypeCol))
                                        {
                                            sb.ComboboxSearchColumn = ScTypeCol;
                                        }
                                        sb.SearchText = FilteredTableInfos.SearchText;
                                    }
                                    finally
                                    {
                                        sb.ResumeValueChanges();
                                    }
                                    sb.ShowSearchFilter();
                                }
                            }
                        }
                    }
                }
            }

            RestorePageParts(PageToRestore, DPInfo);
        }

        /// <summary>
        /// Copies the current filter, search column and search text of every filtered table into
        /// the page memento, creating an entry the first time a table is met, then stores the
        /// control states. A data set that is not loaded keeps its stored entries unchanged.
        /// </summary>
        protected virtual void StorePageSettings(KryptonPage PageToStore)
        {
            PageMemento DPInfo = GetInfosFromPage(PageToStore);
            if (DPInfo == null)
            {
                return;
            }
            foreach (KeyValuePair<string, Dictionary<string, FilteredTableOnPageMemento>> T in DPInfo.TableInfos)
            {
                FastSerializableDataSet ds = GetDataSet(T.Key);
                Dictionary<string, BindingSourceToDataGridMapping> bs2grid;
                DataSetKey2BindingSourceToDataGridMappings.TryGetValue(T.Key, out bs2grid);
                List<BindingSourceToDataGridMapping> ControlMappings = bs2grid == null ? null : new List<BindingSourceToDataGridMapping>(bs2grid.Values);
                if (ds != null)
                {
                    for (int i = 0; i < ds.Tables.Count; i++)
                    {
                        DataTable TBL = ds.Tables[i];
                        FilteredDataSetManager.DataTableFilterInfo info = this.filteredDataSetManager[TBL];
                        if (info != null)
                        {
                            FilteredTableOnPageMemento FilteredTableInfos;
                            if (!T.Value.TryGetValue(TBL.TableName, out FilteredTableInfos))
                            {
                                FilteredTableInfos = GetNewFilteredTableOnPageMemento();
                            }
                            if (info.FilterService != null)
                            {
                                FilteredTableInfos.Filter = info.FilterService.SelectedFilter;
                            }
                            if (info.SearchBar != null)
                            {
                                FilteredTableInfos.SearchColumn = info.SearchBar.ComboboxSearchColumn;
                                FilteredTableInfos.SearchText = info.SearchBar.SearchText;
                            }

                            // Written back because a newly created entry is not yet in the
                            // dictionary; for an existing entry this stores the same object again.
                            T.Value[TBL.TableName] = FilteredTableInfos;
                        }
                    }
                }
            }

            StorePageParts(PageToStore, DPInfo);
        }

        #region Public Page Part Management

        /// <summary>
        /// Hands each part type of the memento to RestoreTypedPageParts; the returned flag is
        /// ignored, so a type that no override handles is skipped silently.
        /// </summary>
        private void RestorePageParts(KryptonPage PageToRestore, PageMemento PageInfos)
        {
            foreach (KeyValuePair<Type, Dictionary<string, IMemento>> kp in PageInfos.PagePartStates)
            {
                RestoreTypedPageParts(PageToRestore, kp.Key, kp.Value);
            }
        }

        /// <summary>
        /// Same dispatch as RestorePageParts, for storing; the returned flag is ignored as well.
        /// </summary>
        private void StorePageParts(KryptonPage PageToStore, PageMemento PageInfos)
        {
            foreach (KeyValuePair<Type, Dictionary<string, IMemento>> kp in PageInfos.PagePartStates)
            {
                StoreTypedPageParts(PageToStore, kp.Key, kp.Value);
            }
        }

        /// <summary>
        /// Handles only the Control part and returns false for any other type, so overrides can add
        /// part types. Each key is a control path. When a path no longer resolves to an
        /// IMementoOwner, the key is removed from the memento and will not be stored again. Keys
        /// are collected on a stack and removed after the loop because the dictionary cannot change
        /// while it is being enumerated.
        /// </summary>
        protected virtual bool RestoreTypedPageParts(KryptonPage PageToRestore, Type type, Dictionary<string, IMemento> dictionary)
        {
            if (type == typeof(Control))
            {
                Stack<string> Remove = new Stack<string>();
                foreach (KeyValuePair<string, IMemento> kp in dictionary)
                {
                    IMementoOwner MOwner = GetControl(kp.Key) as IMementoOwner;
                    if (MOwner == null)
                    {
                        Remove.Push(kp.Key);
                    }
                    else
                    {
                        // On a page that was never stored, this value is still the null placed by
                        // InitPages.
                        MOwner.SetState(kp.Value);
                    }
                }
                while (Remove.Count > 0)
                {
                    dictionary.Remove(Remove.Pop());
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// Counterpart of RestoreTypedPageParts: asks each control found at a stored path for its
        /// current state. The keys are copied into a queue first, because assigning dictionary[key]
        /// while enumerating Keys can invalidate the enumerator. Unlike the restore, paths that no
        /// longer resolve are kept with their previous value.
        /// </summary>
        protected virtual bool StoreTypedPageParts(object PageToRestore, Type type, Dictionary<string, IMemento> dictionary)
        {
            if (type == typeof(Control))
            {
                foreach (var key in new Queue<string>(dictionary.Keys))
                {
                    IMementoOwner MOwner = GetControl(key) as IMementoOwner;
                    if (MOwner != null)
                    {
                        dictionary[key] = MOwner.GetState();
                    }
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// Overrides can choose per page how the filter manager shows tables; the base applies
        /// every filter kind.
        /// </summary>
        protected virtual FilteredDataSetManager.FilterDisplayMode GetPageDisplayMode(string PageKey)
        {
            return FilteredDataSetManager.FilterDisplayMode.SearchBar | FilteredDataSetManager.FilterDisplayMode.FilterService
                | FilteredDataSetManager.FilterDisplayMode.ChangesSinceLastFilter | FilteredDataSetManager.FilterDisplayMode.TabFiltering;
        }

        /// <summary>
        /// Switches the form from ActualPage to PageToShow in a fixed order. First, grids of the
        /// new page are frozen. Next, the outgoing page's selections and then, through the cleanup
        /// hook, its filters are stored while they are still active. The filter manager then moves
        /// to the new page with refreshes suspended, and the new page's filters and control states
        /// are applied. Last, data is refreshed and selections restored before painting resumes.
        /// Cursor, layout, DoEvents and painting are reset in finally blocks even when a step
        /// throws.
        /// </summary>
        protected virtual void ShowPage(KryptonPage PageToShow)
        {
            Cursor.Current = Cursors.WaitCursor;
            this.SuspendLayout();
            bool OldAllowDoEvents = Wo5StatusBarMain.AllowDoEvents;
            Wo5StatusBarMain.AllowDoEvents = false;
            try
            {
                #region Store the ColumnTypeFilters of the actual grid to the actual page

                // Collected before any filter changes, so grids showing the new page's data are
                // frozen from the start of the switch.
                List<GridSelectionRestoreInfos> GridsToRestore = GridSelectionRestore_SuspendPaint(PageToShow);

                try
                {
                    #region Keep the page specialities and store the page/table filters

                    StoreSelections(ActualPage);
                    var PageToShowName = PageToShow.Name;
                    CleanupPageContents_PostStoreSelections(ActualPage, PageToShow);
                    #endregion
                    try
                    {
                        SetPageControlStates(ActualPage, PageToShow, false);
                        // SetPage and the restored filters run while refreshes are suspended; the
                        // data is refreshed afterwards in AdjustPageContents_PostShown.
                        filteredDataSetManager.SuspendRefreshes();
                        try
                        {
                            filteredDataSetManager.SetPage(PageToShowName, GetPageDisplayMode(PageToShowName));
                            #region Restore the page/table filters

                            RestorePageSettings(PageToShow);
                            #endregion
                        }
                        finally
                        {
                            filteredDataSetManager.ResumeRefreshes(false);
                        }
                        SetPageControlStates(PageToShow, true);
                    }
                    finally
                    {
                        // In finally, so the refresh and selection restore still happen if
                        // restoring the page settings throws.
                        AdjustPageContents_PostShown(PageToShow, GridsToRestore);
                    }
                }
                finally
                {
                    // Resumes painting of the grids suspended when the list was collected.
                    GridSelectionRestore_ResumePaint(GridsToRestore);
                }
                #endregion
            }
            finally
            {
                Wo5StatusBarMain.AllowDoEvents = OldAllowDoEvents;
                this.ResumeLayout();
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Opens a property editor on the selected page's memento. The ApplyChanges handler
        /// reapplies the edited object's control states while the dialog is open. After any result
        /// other than Cancel or Abort, the states in the original memento are applied once more.
        /// The handler is detached before the using block disposes the form.
        /// </summary>
        private void CmdPageConfig_Execute(object sender, EventArgs e)
        {
            KryptonPage Page = OkNavigatorContent.SelectedPage;
            PageMemento PageInfo = GetInfosFromPage(Page);
            using (PropertyEditorForm form = new PropertyEditorForm(PageInfo))
            {
                EventHandler EH = (object s, EventArgs args) =>
                    {
                        RestorePageParts(Page, (form.SelectedObject as PageMemento));
                    };
                form.Text = string.Format("Einstellungen für {1}", Environment.NewLine, Page.Name);

                form.ApplyChanges += EH;
                DialogResult DR = form.ShowDialog();
                if (DR != DialogResult.Cancel && DR != DialogResult.Abort)
                {
                    RestorePageParts(Page, PageInfo);
                }
                form.ApplyChanges -= EH;
            }
        }
        #endregion

        /// <summary>
        /// Override this method to cleanup page content prior investigating the grids current selection
        /// </summary>
        protected virtual void CleanupPageContents_PostStoreSelections(KryptonPage ActualPage, KryptonPage PageToShow)
        {
            // The base stores the outgoing page's filters only on a real switch. When
            // ShowRefreshPage reruns the current page nothing is stored, so RestorePageSettings
            // reapplies what was stored when the page was last left. An override that does not
            // call the base skips this store.
            if (this.ActualPage != PageToShow)
            {
                StorePageSettings(this.ActualPage);
            }
        }

        /// <summary>
        /// Refreshes the filtered data first and then restores the grid selections collected before
        /// the switch; an override that skips the base also skips the selection restore.
        /// </summary>
        protected virtual void AdjustPageContents_PostShown(KryptonPage PageToShow, List<GridSelectionRestoreInfos> GridsToPaint)
        {
            filteredDataSetManager.Refresh();
            RestoreSelections(GridsToPaint);
        }

        /// <summary>
        /// Grids with a stored selection are suspended with a snapshot, so the old picture stays on
        /// screen until the selection is restored; grids without one are cleared to the current
        /// row. Returns an empty list for a page without memento.
        /// </summary>
        private List<GridSelectionRestoreInfos> GridSelectionRestore_SuspendPaint(KryptonPage PageToShow)
        {
            PageMemento DPInfo = GetInfosFromPage(PageToShow);
            if (DPInfo == null)
            {
                return new List<GridSelectionRestoreInfos>();
            }
            List<GridSelectionRestoreInfos> GridsToRestore = new List<GridSelectionRestoreInfos>();
            foreach (KeyValuePair<string, Dictionary<string, FilteredTableOnPageMemento>> T in DPInfo.TableInfos)
            {
                FastSerializableDataSet ds = GetDataSet(T.Key);
                Dictionary<string, BindingSourceToDataGridMapping> bs2grid;
                DataSetKey2BindingSourceToDataGridMappings.TryGetValue(T.Key, out bs2grid);
                List<BindingSourceToDataGridMapping> ControlMappings = bs2grid == null ? null : new List<BindingSourceToDataGridMapping>(bs2grid.Values);
                // With no loaded data set, each OKGridBase mapped for the key is frozen without a
                // selection, so RestoreSelections clears it to its current row once it has a data
                // source.
                if (ds == null)
                {
                    foreach (var m in ControlMappings ?? new List<BindingSourceToDataGridMapping>())
                    {
                        if (m.Grid is OKGridBase)
                        {
                            ((OKGridBase)m.Grid).SuspendPaint();
                            GridsToRestore.Add(new GridSelectionRestoreInfos(null, m.Grid));
                        }
                    }
                    continue;
                }
                Dictionary<string, FilteredTableOnPageMemento> infos = T.Value;
                for (int i = 0; i < ds.Tables.Count; i++)
                {
                    DataTable TBL = ds.Tables[i];
                    FilteredDataSetManager.DataTableFilterInfo info = this.filteredDataSetManager[TBL];
                    if (info != null)
                    {
                        FilteredTableOnPageMemento FilteredTableInfos;
                        if (infos.TryGetValue(TBL.TableName, out FilteredTableInfos))
                        {
                            // The table has a stored entry. An OKGridBase keeps a snapshot on
                            // screen, while other grids are not suspended but are still listed so
                            // their selection gets restored. Without grid mappings for the key
                            // nothing is collected. A null GridSelection in the entry later leads
                            // to a cleared grid scrolled to the top.
                            if (bs2grid != null)
                            {
                                DataGridView Grid = BindingSourceToDataGridMapping.GetDataGridForBindingSource(ControlMappings, info.BindingSource);
                                if (Grid is OKGridBase)
                                {
                                    ((OKGridBase)Grid).SuspendPaintWithSnapshot();
                                    GridsToRestore.Add(new GridSelectionRestoreInfos(FilteredTableInfos.GridSelection, Grid));
                                }
                                else if (Grid != null)
                                {
                                    GridsToRestore.Add(new GridSelectionRestoreInfos(FilteredTableInfos.GridSelection, Grid));
                                }
                            }
                        }
                        else if (bs2grid != null)
                        {
                            DataGridView Grid = BindingSourceToDataGridMapping.GetDataGridForBindingSource(ControlMappings, info.BindingSource);
                            if (Grid is OKGridBase)
                            {
                                ((OKGridBase)Grid).SuspendPaint();
                                GridsToRestore.Add(new GridSelectionRestoreInfos(null, Grid));
                            }
                            if (Grid != null)
                            {
                                GridSelectionSettings.DeselectAllExceptStandardCurrentRow(Grid);
                            }
                        }
                    }
                }
            }
            return GridsToRestore;
        }

        /// <summary>
        /// Only OKGridBase entries were suspended, so only they are resumed, each once.
        /// </summary>
        private void GridSelectionRestore_ResumePaint(List<GridSelectionRestoreInfos> Infos)
        {
            foreach (var info in Infos)
            {
                if (info.Grid is OKGridBase)
                {
                    ((OKGridBase)info.Grid).ResumePaint();
                }
            }
        }

        /// <summary>
        /// Captures the current selection of each bound grid of the page's filtered tables into the
        /// page memento; nothing happens while IsFininshingInit is set. Like StorePageSettings, it
        /// gives every filtered table of a loaded data set an entry, even one without a grid, which
        /// makes the table dictionary non-empty.
        /// </summary>
        private void StoreSelections(KryptonPage PageToStore)
        {
            if (IsFininshingInit)
            {
                return;
            }
            PageMemento DPInfo = GetInfosFromPage(PageToStore);
            if (DPInfo == null)
            {
                return;
            }
            foreach (KeyValuePair<string, Dictionary<string, FilteredTableOnPageMemento>> T in DPInfo.TableInfos)
            {
                FastSerializableDataSet ds = GetDataSet(T.Key);
                Dictionary<string, BindingSourceToDataGridMapping> bs2grid;
                DataSetKey2BindingSourceToDataGridMappings.TryGetValue(T.Key, out bs2grid);
                List<BindingSourceToDataGridMapping> ControlMappings = bs2grid == null ? null : new List<BindingSourceToDataGridMapping>(bs2grid.Values);
                if (ds != null)
                {
                    for (int i = 0; i < ds.Tables.Count; i++)
                    {
                        DataTable TBL = ds.Tables[i];
                        FilteredDataSetManager.DataTableFilterInfo info = this.filteredDataSetManager[TBL];
                        if (info != null)
                        {
                            FilteredTableOnPageMemento FilteredTableInfos;
                            if (!T.Value.TryGetValue(TBL.TableName, out FilteredTableInfos))
                            {
                                FilteredTableInfos = GetNewFilteredTableOnPageMemento();
                            }
                            if (bs2grid != null)
                            {
                                DataGridView Grid = BindingSourceToDataGridMapping.GetDataGridForBindingSource(ControlMappings, info.BindingSource);
                                // Grids without a data source (still loading, not yet bound) are
                                // skipped, as in RestoreSelections: they have no selection to keep.
                                if (Grid != null && Grid.DataSource != null)
                                {
                                    FilteredTableInfos.GridSelection = GridSelectionSettings.CreateInstance(Grid, TBL);
                                }
                            }
                            T.Value[TBL.TableName] = FilteredTableInfos;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Restores stored selections directly, without the paint suspension of the list overload.
        /// A table with an entry gets its stored selection if one exists, and a table without an
        /// entry is cleared to its current row. A page whose table dictionary is empty is left
        /// unchanged.
        /// </summary>
        private void RestoreSelections(KryptonPage PageToRestore)
        {
            PageMemento DPInfo = GetInfosFromPage(PageToRestore);
            if (DPInfo == null)
            {
                return;
            }
            foreach (KeyValuePair<string, Dictionary<string, FilteredTableOnPageMemento>> T in DPInfo.TableInfos)
            {
                FastSerializableDataSet ds = GetDataSet(T.Key);
                Dictionary<string, BindingSourceToDataGridMapping> bs2grid;
                DataSetKey2BindingSourceToDataGridMappings.TryGetValue(T.Key, out bs2grid);
                List<BindingSourceToDataGridMapping> ControlMappings = bs2grid == null ? null : new List<BindingSourceToDataGridMapping>(bs2grid.Values);
                if (ds != null)
                {
                    Dictionary<string, FilteredTableOnPageMemento> infos = T.Value;
                    if (infos.Count != 0)
                    {
                        for (int i = 0; i < ds.Tables.Count; i++)
                        {
                            DataTable TBL = ds.Tables[i];
                            FilteredDataSetManager.DataTableFilterInfo info = this.filteredDataSetManager[TBL];
                            if (info != null)
                            {
                                FilteredTableOnPageMemento FilteredTableInfos;
                                if (infos.TryGetValue(TBL.TableName, out FilteredTableInfos))
                                {
                                    if (bs2grid != null)
                                    {
                                        DataGridView Grid = BindingSourceToDataGridMapping.GetDataGridForBindingSource(ControlMappings, info.BindingSource);
                                        if (Grid != null)
                                        {
                                            var x = Grid.DataSource;
                                            if (FilteredTableInfos.GridSelection != null)
                                            {
                                                FilteredTableInfos.GridSelection.Restore(Grid);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    DataGridView Grid = BindingSourceToDataGridMapping.GetDataGridForBindingSource(ControlMappings, info.BindingSource);
                                    if (Grid != null)
                                    {
                                        GridSelectionSettings.DeselectAllExceptStandardCurrentRow(Grid);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finishes what GridSelectionRestore_SuspendPaint collected, and grids without a data
        /// source are skipped entirely. A stored selection is restored; otherwise the grid is
        /// cleared to its current row, and an OKGridBase is scrolled back to the top left.
        /// </summary>
        private void RestoreSelections(List<GridSelectionRestoreInfos> GridRestoreInfos)
        {
            foreach (var info in GridRestoreInfos)
            {
                if (info.Grid.DataSource != null)
                {
                    if (info.Selection != null)
                    {
                        info.Selection.Restore(info.Grid);
                    }
                    else
                    {
                        GridSelectionSettings.DeselectAllExceptStandardCurrentRow(info.Grid);
                        OKGridBase okg = info.Grid as OKGridBase;
                        if (okg != null)
                        {
                            okg.HScrollValue = 0;
                            okg.VScrollValue = 0;
                        }
                    }
                    // Runs for restored and cleared grids alike; the filter info is looked up by
                    // grid here, and its search bar takes its display names from the grid's
                    // columns.
                    var i = this.filteredDataSetManager[info.Grid];
                    if (i != null && i.SearchBar != null)
                    {
                        i.SearchBar.SetActualDisplayNames(info.Grid.Columns);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Shows InitPage even when it is already selected. Selecting another page goes through the
        /// navigator's SelectedPageChanged event. For the current page the handler is called
        /// directly, so ShowPage runs again for it.
        /// </summary>
        protected void ShowRefreshPage(KryptonPage InitPage)
        {
            if (OkNavigatorContent.SelectedPage != InitPage)
            {
                OkNavigatorContent.SelectedPage = InitPage;
            }
            else
            {
                OkNavigatorContent_SelectedPageChanged(OkNavigatorContent, EventArgs.Empty);
            }
        }
    }
}
