/*
 * Loads and finishes initializing the form's filtered data sets, and saves and restores its view
 * state. A data-set request from the filtered data set manager first waits for background
 * configuration, then looks up the loader infos for the key. It gets the data through a loader
 * helper kept per key in DataSetKey2LoaderHelpers and records FinishInit and GetPages delegates
 * for that key. The finish-init event later runs those delegates with refreshes and layout
 * suspended, and page-info requests collect the pages through them. Page settings live as
 * PageMemento objects in each page's Tag and are bundled into a MasterDetailMemento; database
 * config access is serialized by a lock object per config path.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using System.Text;
using SimmoTech.Utils.Data;
using static IxvoTia.OfficeKit.Plugin.DbManager;
using System.Threading;
using IxvoTia.OfficeKit.Data;
using System.Reflection;
using System.Diagnostics;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.Wo5.GUIBase.Helpers;
using IxvoTia.Wo5.GUITools;
using IxvoTia.OfficeKit.Krypton.Navigator;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Helpers;
using static IxvoTia.OfficeKit.Helpers.OperationThread;
using IxvoTia.OfficeKit.Memento;
using IxvoTia.OfficeKit.Remoting.Data;

namespace IxvoTia.OfficeKit.GUIBase.BaseForms
{
    /// <summary>
    /// Zeigt Ansicht mit optinaler Filterung, die über Status initialisier werden kann, 
    /// optional mit störungsfreiem Wechsel zwischen Sichten. Initsialisierung im Hintergrund muss
    /// durch derviertes Fenster bereitgestellt werden.
    /// </summary>
    public partial class Wo5MasterDetailFiltered : Wo5MasterDetailWindow, IMementoOwner
    {
        #region Memento
        #region AsyncAccess
        /// <summary>
        /// Returns one shared lock object per config path, so code that reads or writes the same
        /// path's config serializes on it. The first call for a path creates the object and stores
        /// it; later calls with a path already in the dictionary get that same object back.
        /// </summary>
        static object PageMementoSyncLock(string ConfigPath)
        {
            // Locking the dictionary makes the lookup and the add one atomic step, so two threads
            // asking for a new path cannot create two different lock objects.
            lock (_PageMementoSyncLocks)
            {
                object SyncLock;
                bool found = _PageMementoSyncLocks.TryGetValue(ConfigPath, out SyncLock);

                if (!found)
                {
                    SyncLock = new object();
                    _PageMementoSyncLocks.Add(ConfigPath, SyncLock);
                }

                return SyncLock;
            }
        }

        /// <summary>
        /// Reads the page memento for the given config level from the database config under this
        /// form's settings path. When the database is marked inactive, it uses the overridable
        /// fallback instead, which returns null unless a derived form supplies one.
        /// </summary>
        private IMemento GetPageMemento(DbConfigLevel ConfigLevel)
        {
            if (PrincipalAccess.DbInactive)
            {
                return GetFallbackPageMemento(ConfigLevel);
            }

            // Holds the per-path lock so this read cannot interleave with a save or reset running
            // on another thread for the same path.
            lock (PageMementoSyncLock(SettingsConfigPath))
            {
                return Memento.Memento.Deserializer.FromDbConfigs(null, SettingsConfigPath, ConfigLevel, GetType().Assembly.GetName());
            }
        }

        /// <summary>
        /// Reloads the designer-level memento and applies only the entry for the given page. It
        /// returns false when no MasterDetailMemento is available, for example with the default
        /// fallback while the database is inactive.
        /// </summary>
        protected bool ResetPageMemento(KryptonPage Page)
        {
            IMemento State = GetPageMemento(DbConfigLevel.DesignerConfig);
            return SetState(State, Page);
        }
        #endregion
        #endregion

        #region Loading - Individueller GUI-Ladevorgang
        #region Non-Void DataSetLoaders
        /// <summary>
        /// Gets the data set for one key in two phases. The first phase makes sure a loader helper
        /// for the key is registered in DataSetKey2LoaderHelpers, creating sessions or refresh
        /// services once and reusing them on later loads. The second phase dispatches on the mode
        /// to fetch the data. An unknown mode returns null, which the request handler turns into a
        /// "Kein DataSet geladen!" error.
        /// </summary>
        private FastSerializableDataSet LoadDataSet(IOperationFeedback Feedback, FilteredDataSetManager.DataSetRequestEventArgs e,
            DataSetLoaderInfos Infos)
        {
            string Key = e.Key;

            // The callback forwards database messages to the feedback's message handler and is
            // disposed when the load returns or throws.
            using (DbCallbackMessage callback = new DbCallbackMessage(this, Feedback.SendMessageHandler, KitMessageType.Information))
            {
                DbCallbackMessage[] sqlCallback = { callback };

                // Checks for a closed window before any helper is created, so no session or
                // refresh service is opened for a form that is already gone.
                if (IsDisposed)
                {
                    return null;
                }

                object LoaderHelper = null;

                switch (Infos.Mode)
                {
                    case DataSetLoaderMode.Standard:
                    case DataSetLoaderMode.Standard_BigSet:
                        // No loader helper, but an entry (null): deleting looks the key up in
                        // DataSetKeyToLoaderHelper and then deletes through the default manager.
                        DataSetKey2LoaderHelpers[Key] = null;
                        break;
                    case DataSetLoaderMode.RefreshService:
                    case DataSetLoaderMode.RefreshService_BigSet:
                    case DataSetLoaderMode.DirectQueryAccess:
                    case DataSetLoaderMode.PageSession:
                    case DataSetLoaderMode.TopSession:
                    case DataSetLoaderMode.Session:
                        // Helpers are created only when the key has no entry yet. A key that
                        // already has a helper, including one a derived form added by hand, is
                        // used as it stands.
                        if (!DataSetKey2LoaderHelpers.TryGetValue(Key, out LoaderHelper))
                        {
                            switch (Infos.Mode)
                            {
                                case DataSetLoaderMode.RefreshService:
                                case DataSetLoaderMode.RefreshService_BigSet:
                                    // The refresh service gets the marshalled refresh callback for
                                    // this key and the loader's where-condition. It is therefore
                                    // queried later with null conditions, and only the sorting is
                                    // passed at load time.
                                    var refreshCallback = GetRefreshCallback(e.Key);
                                    LoaderHelper = KitService.GetService<IRefreshService>((DbManager)ObjectBag.DataBaseManager, Infos.DataSetURL,
                                        new WrappedSqlConditionObject(Infos.WhereCondition), refreshCallback.Marshalled);
                                    if (Infos.ExtraRefreshWhereCondition != null)
                                    {
                                        ((IRefreshService)LoaderHelper).ExtraRefreshCondition = Infos.ExtraRefreshWhereCondition;
                                    }
                                    break;
                                case DataSetLoaderMode.PageSession:
                                    LoaderHelper = DbManager.CreatePagedSession((DbManager)ObjectBag.DataBaseManager, Infos.DataSetURL, Infos.Sorting);
                                    break;
                                case DataSetLoaderMode.TopSession:
                                    LoaderHelper = DbManager.CreateTopSession((DbManager)ObjectBag.DataBaseManager, Infos.DataSetURL, Infos.Sorting);
                                    break;
                                case DataSetLoaderMode.Session:
                                    LoaderHelper = DbManager.CreateSession((DbManager)ObjectBag.DataBaseManager, Infos.DataSetURL, Infos.Sorting);
                                    break;
                                case DataSetLoaderMode.DirectQueryAccess:
                                    // DirectQueryAccess has no factory here, so reaching this
                                    // point means GetDataSetLoaderInfos did not put a
                                    // DirectQueryHandler under the key first, for example through
                                    // DataSetKeyToLoaderHelper.
                                    throw new InvalidProgramException("DirectQueryAccess-LoaderHelper must be registered manually in GetDataSetLoaderInfos");
                                default:
                                    throw new InvalidProgramException();
                            }

                            // Add rather than the indexer is safe here because TryGetValue has
                            // just shown that the key is missing.
                            DataSetKey2LoaderHelpers.Add(Key, LoaderHelper);
                        }
                        break;
                    default:
                        return null;
                }

                if (IsDisposed)
                {
                    return null; // Fenster wird gerade geschlossen. Datensatz muss nicht mehr gelesen werden.
                }

                try
                {
                    // The casts rely on the first phase: each mode's helper was created or
                    // registered with the matching type for this key.
                    switch (Infos.Mode)
                    {
                        case DataSetLoaderMode.Standard:
                            return ObjectBag.DataBaseManager.GetDataSet(Infos.DataSetURL, Infos.WhereCondition, Infos.Sorting, sqlCallback);
                        case DataSetLoaderMode.Standard_BigSet:
                            return ObjectBag.DataBaseManager.GetDataSet(Infos.DataSetURL, Infos.WhereCondition, sqlCallback);
                        case DataSetLoaderMode.RefreshService:
                            return ((IRefreshService)LoaderHelper).GetDataSet(null, null, Infos.Sorting, sqlCallback);
                        case DataSetLoaderMode.RefreshService_BigSet:
                            // The big set is loaded through the refresh service like the normal
                            // refresh variant.
                            return ((IRefreshService)LoaderHelper).GetDataSet(null, null, Infos.Sorting, sqlCallback);
                        case DataSetLoaderMode.PageSession:
                            // Paged sessions take the row count and page number from the infos.
                            // Top sessions take only the count, and plain sessions take only the
                            // where-condition.
                            return ((IPagedSession)LoaderHelper).GetDataSet(Infos.WhereCondition, Infos.Count, Infos.Page);
                        case DataSetLoaderMode.TopSession:
                            return ((ITopSession)LoaderHelper).GetDataSet(Infos.WhereCondition, Infos.Count);
                        case DataSetLoaderMode.Session:
                            return ((ISession)LoaderHelper).GetDataSet(Infos.WhereCondition);
                        case DataSetLoaderMode.DirectQueryAccess:
                            // A DirectQueryAccess helper is a delegate, so it is invoked directly
                            // with the condition and sorting.
                            return ((DirectQueryHandler)LoaderHelper)(Infos.WhereCondition, Infos.Sorting);
                        default:
                            return null;
                    }
                }
                catch (Exception err)
                {
                    // ErrorOnLoad may replace the exception, for example with a clearer message.
                    // The debug info is still taken from the original exception, so the database
                    // details are kept on whichever exception is thrown.
                    Exception _err = err;
                    if (Infos.ErrorOnLoad != null)
                    {
                        _err = Infos.ErrorOnLoad(Key, err);
                    }
                    _err.Data["DebugInfo"] = ErrorHandler.GetDebugInfo(err);
                    throw _err;
                }
            }
        }
        #endregion
        #region RequestData-Handler
        /// <summary>
        /// Answers the filtered data set manager's request for one key. It waits until background
        /// configuration is ready and then either marks the set as on demand or loads it. Otherwise
        /// it loads the data and attaches binding sources, search bars and filters to the event
        /// args. In both cases it registers the key's FinishInit and GetPages delegates, which the
        /// finish-init and page-info handlers need later.
        /// </summary>
        private void filteredDataSetManager1_DataSetRequest(object sender, FilteredDataSetManager.DataSetRequestEventArgs e)
        {
            FastSerializableDataSet ds = e.Data;
            IOperationFeedback feedback;
            // Without feedback from the caller, progress goes to the main status bar, and the
            // finally block then calls Finished on that status bar.
            if (e.Feedback == null)
            {
                feedback = Wo5StatusBarMain;
            }
            else
            {
                feedback = e.Feedback;
            }
            try
            {
                string key = e.Key;
                int p = feedback.PromilleMainProcess;
                // Waiting is needed only when background initialization is on and a creation
                // signal exists. With no signal the loop also ends at once, because done becomes
                // true.
                bool done = _BackgroundInit == false || this.Wo5MasterDetailFiltered_Created == null;
                /*
                 * Hinweis: Die FormsDesignerGeneratedCodeere ist im Konstruktor in die InitializeComponent-Methode verzögert.
                 * Darum sollte eigentlich bei gesetztem Threadbetrieb Wo5MasterDetailFiltered_Created immer gesetzt werden.
                 * Um aber evtuelle Timingprobleme zu vermeiden, gibt es im nachfolgenden den Fall, daß Wo5MasterDetailFiltered_Created == null.
                 */
                if (!done)
                {
                    do
                    {
                        const int seconds = 30;
                        int s = 0;
                        // Each pass waits up to 500 ms and moves the progress from 0 up toward
                        // 1000 per mille. For example, pass 15 of 30 shows 15 * 1000 / 30 = 500,
                        // about 7.5 seconds into the wait. After the round runs out, the user is
                        // asked whether to wait another round, and answering no leaves done false.
                        while (!(done = Wo5MasterDetailFiltered_Created == null || Wo5MasterDetailFiltered_Created.WaitOne(500, s == seconds)) && s < seconds)
                        {
                            feedback.SendMessage("... warten auf Konfigurations-Daten ...", "Datenbank Zugriff");
                            feedback.PromilleMainProcess = (s * 1000) / seconds;
                            s++;
                        }
                    } while (!done && MessageBox.Show("Das Darstellen und Konfigurieren des aktuellen" + Environment.NewLine +
                                "Fensters dauert ungewöhnlich lange." + Environment.NewLine + Environment.NewLine +
                                "Wollen Sie weitere 15 Sekunden warten?", "Weiter warten?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes);
                }

                // Puts back the progress value the caller had before the wait changed it.
                feedback.PromilleMainProcess = p;

                if (!done)
                {
                    throw new Exception("Zeitüberschreitung beim Warten auf KonfigurationsDaten!");
                }

                DataSetLoaderInfos Infos = GetDataSetLoaderInfos(key);


                // The assignment records the on-demand decision on the event args. A set is
                // deferred only while the first initialization is running; once InitFinished is
                // true, every request loads its data.
                if (e.DataSetOnDemand = (Infos.DataSetOnDemand && !InitFinished))
                {
                    // Data zur Page-Darstellung wird nur geöffnet, wenn die Page geöffnet wird.
                }
                else
                {
                    if ((ds = LoadDataSet(feedback, e, Infos)) == null)
                    {
                        throw new Exception("Kein DataSet geladen!");
                    }
                    // If the window started closing during the load, both the new data set and any
                    // data set the args still held are cleaned, and nothing is handed back.
                    if (IsDisposed || Disposing)
                    {
                        DataSetHelpers.CleanDS(ds);
                        ds = null;
                        if (e.Data != null)
                        {
                            DataSetHelpers.CleanDS(e.Data);
                        }

                        e.Data = null;
                        return;
                    }
                    // One binding-source slot and one search-bar slot are made for each table. For
                    // example, a set with 3 tables gets two arrays of length 3, which
                    // AttachServices then fills.
                    int DSCount = ds.Tables.Count;
                    e.Data = null;
                    e.BindingSources = new OKBindingSource[DSCount];
                    e.SearchBars = new ISearchFilter[DSCount];
                    e.Data = ds;

                    DataTable[] CollapsingTables = null;
                    if (Infos.AttachServices != null)
                    {
                        Infos.AttachServices(key, ds, e.BindingSources, e.SearchBars, out CollapsingTables, out e.FilterableObjects);
                    }


                    if (IsDisposed || Disposing)
                    {
                        DataSetHelpers.CleanDS(ds);
                        ds = null;
                        return;
                    }

                    e.RequiredFilters = Infos.RequiredFilters;

                    if (CollapsingTables != null)
                    {
                        // Null entries in the collapsing tables are skipped. Every other table is
                        // switched to change tracking through the args.
                        foreach (DataTable table in CollapsingTables)
                        {
                            if (table != null)
                            {
                                e.SetUseChangesColumn(table);
                            }
                        }
                    }

                    e.FilterConfigAccessString = Infos.ConfigName;
                }

                // Registered in both branches, so on-demand sets also have a FinishInit and
                // GetPages entry. Missing delegates fall back to the default implementations, and
                // the indexer replaces any entry from an earlier request for the same key.
                DataSetKey2DataSetLoaderInfoDelegate[key] = new DataSetLoaderInfoDelegates(key, e.DataSetOnDemand,
                    Infos.FinishInit != null ? Infos.FinishInit : FinishInitDefault,
                    Infos.GetPages != null ? Infos.GetPages : GetPagesDefault);

                if (IsDisposed || Disposing)
                {
                    // At this point ds may still be the data set that came in with the args, when
                    // the set was deferred.
                    DataSetHelpers.CleanDS(ds);
                    ds = null;
                    return;
                }
            }
            finally
            {
                if (e.Feedback == null)
                {
                    Wo5StatusBarMain.Finished(); // In jedem FAll sicherstellen, daß vor Rückkehr keine AbwaitIndikation blockiert.
                }
            }
        }
        #endregion
        #region FinishInit
        /// <summary>
        /// Returns true when no errors were collected. Otherwise it builds two reports: a short one
        /// with each error's message, and a long one with debug info where nested
        /// ExceptionsException entries are numbered like 2.1 and 2.2. The long report is written to
        /// the log. The user sees the short report, and the form is closed, or the user is asked
        /// whether to close it if initialization had already finished. The method returns false.
        /// </summary>
        private bool FinishInitErrorHandler(List<Exception> Exceptions)
        {
            if (Exceptions.Count > 0)
            {
                if (Debugger.IsAttached)
                {
                    Debugger.Break();
                }
                EventHandler handleErrors = (s, a) =>
                {
                    StringBuilder short6ErrorMsg = new StringBuilder();
                    StringBuilder long5ErrorMsg = new StringBuilder();
                    for (int i = 0; i < Exceptions.Count; i++)
                    {
                        Exception error = Exceptions[i];
                        short6ErrorMsg.AppendFormat("___________________{0}{0}   Fehler {1}{0}" +
                            "___________________{0}{0}{2}{0}{0}___________________{0}",
                            Environment.NewLine, i + 1,
                            error.Message);
                        if (error is ExceptionsException)
                        {
                            long5ErrorMsg.AppendFormat("==================={0}{0}   Fehler {1}{0}" +
                                "___________________{0}{0}{2}{0}{0}-------------------{0}",
                                Environment.NewLine, i + 1,
                                ErrorHandler.GetDebugInfo(error));
                            for (int ii = 0; ii < ((ExceptionsException)error).Exceptions.Length; ii++)
                            {
                                var nestedError = ((ExceptionsException)error).Exceptions[ii];
                                long5ErrorMsg.AppendFormat("___________________{0}{0}   Fehler {1}{0}" +
                                    "___________________{0}{0}{2}{0}{0}___________________{0}",
                                    Environment.NewLine, (i + 1).ToString() + "." + (ii + 1).ToString(),
                                    ErrorHandler.GetDebugInfo(nestedError));
                            }
                            long5ErrorMsg.AppendLine("===================");
                        }
                        else
                        {
                            long5ErrorMsg.AppendFormat("___________________{0}{0}   Fehler {1}{0}" +
                                "___________________{0}{0}{2}{0}{0}___________________{0}",
                                Environment.NewLine, i + 1,
                                ErrorHandler.GetDebugInfo(error));
                        }
                    }
                    string ErrMsg = short6ErrorMsg.ToString();
                    ErrorHandler.WriteMessageFileToLog("Verwaltungsfenster.err", long5ErrorMsg.ToString());
                    if (InitFinished)
                    {
                        if (System.Windows.Forms.DialogResult.Yes ==
                            MessageBox.Show(string.Format("Fenster schließen?{0}{0}{1}", Environment.NewLine, ErrMsg),
                            "Seiten-Fehler",
                            MessageBoxButtons.YesNo,
                            MessageBoxIcon.Warning))
                        {
                            Form x = (Form)this;
                            x.Close();
                        }
                    }
                    else
                    {
                        MessageBox.Show(ErrMsg, "Initialisierungs-Fehler",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                        Form x = (Form)this;
                        x.Close();
                    }
                };
                // A form that is not visible yet shows the report from its Shown event, so the
                // message box never appears before the window it belongs to.
                if (Visible)
                {
                    handleErrors(this, EventArgs.Empty);
                }
                else
                {
                    Shown += new EventHandler(handleErrors);
                }
                return false;
            }

            return true;
        }

        // wird im Thread genutzt.
        private void filteredDataSetManager1_FinishInit(object sender, FilteredDataSetManager.FinishInitEventArgs e)
        {
            if (!FinishInitErrorHandler(e.Exceptions))
            {
                return;
            }

            // While this flag is set, the before- and after-filter handlers leave selections
            // alone, so the re-filtering below does not store or restore them a second time.
            IsFininshingInit = true;

            SuspendLayout();
            bool IsPaddingPage = false;
            KryptonPage NextPage = GetFinishInitPage(ref IsPaddingPage);
            try
            {
                bool ok = true;
                // Refreshes are suspended twice and resumed twice, so the manager's suspension
                // count comes back to where it started.
                filteredDataSetManager.SuspendRefreshes();
                ShowRefreshPage(NextPage);

                List<GridSelectionRestoreInfos> Selections = GridSelectionRestore_SuspendPaint(NextPage);
                try
                {
                    // Erforderlich für exaktes zurücksetzen vor Transaktion
                    filteredDataSetManager.SuspendRefreshes();
                    try
                    {
                        foreach (string Key in e.DataSetKeys)
                        {
                            try
                            {
                                DataSetLoaderInfoDelegates InfoDelegate;
                                // A key without registered delegates means its data-set request
                                // did not complete. The failure is recorded as an error for that
                                // key, and the loop continues with the remaining keys.
                                if (!DataSetKey2DataSetLoaderInfoDelegate.TryGetValue(Key, out InfoDelegate))
                                {
                                    throw new Exception(
                                        string.Format(
                                            "Asynchrones laden der Daten für {1} konnte nicht abgeschlossen werden." +
                                            "{0}Es liegen keine Anweisungen für die Abschlussprozedur vor!",
                                            Environment.NewLine, Key));
                                }

                                if (!InfoDelegate.FinishInit())
                                {
                                    throw new Exception(
                                        string.Format(
                                            "Initialisierung der Daten für {1} konnte nicht beendet werden!",
                                            Environment.NewLine, Key));
                                }
                            }
                            catch (Exception err)
                            {
                                // Each collected error is tagged with a context text and its data
                                // set key, so the long error report can show which set failed.
                                err.Data.Add("Context",
                                    string.Format("Beenden der Initialisierung für DataSet {1}{0}:",
                                        Environment.NewLine, Key));
                                err.Data.Add("DataSetKey", Key);
                                e.Exceptions.Add(err);
                                ok = false;
                            }
                        }

                        InitFinished = ok;
                    }
                    finally
                    {
                        filteredDataSetManager.ResumeRefreshes();
                        // Alles fertig, aber auch erneute Filterung löst BeforeNewFilter und AfterNewFilter aus -> Durchfallen entsprechend initFinished!
                        this.OkSearchBarMaster.RefreshSearchFilter();
                    }
                    filteredDataSetManager.ResumeRefreshes();

                    RestoreSelections(Selections);
                }
                finally
                {
                    GridSelectionRestore_ResumePaint(Selections);
                }

                // Lets pending window messages run so the refreshed page can paint, unless an
                // abort of initialization has been requested.
                if (!InitAbortRequestPending)
                {
                    Application.DoEvents();
                }
            }
            catch (Exception err)
            {
                e.Exceptions.Add(err);
            }
            finally
            {
                ResumeLayout();  // nachhaltig sicherstellen, damit keine zeichenproblemeim Fensterdesigner entstehen!
                IsFininshingInit = false;
            }

            // Reports errors from the finishing phase. Load errors already returned earlier, so
            // only new ones can appear here.
            FinishInitErrorHandler(e.Exceptions);
            // With a window handle, FinishInitDone is queued to the UI thread through BeginInvoke.
            // Without one, it runs directly on the current thread.
            if (IsHandleCreated)
            {
                BeginInvoke(new Action(FinishInitDone));
            }
            else
            {
                FinishInitDone();
            }
        }

        /// <summary>
        /// Hook for derived forms that runs after initialization has been completed and any errors
        /// have been reported.
        /// </summary>
        protected virtual void FinishInitDone() { }
        #endregion
        #region PageRequests
        /// <summary>
        /// Collects the tab pages for all requested keys through each key's GetPages delegate, in
        /// key order. A key without delegates throws, because its data set was never requested
        /// successfully.
        /// </summary>
        private void filteredDataSetManager1_RequestPageInfo(object sender, FilteredDataSetManager.RequestPageInfoEventArgs e)
        {
            List<FilteredDataSetManager.PageTabConditionInit> pageInits = new List<FilteredDataSetManager.PageTabConditionInit>();
            foreach (string k in e.Keys)
            {
                DataSetLoaderInfoDelegates DelegateInfos;
                if (!DataSetKey2DataSetLoaderInfoDelegate.TryGetValue(k, out DelegateInfos))
                {
                    throw new Exception(
                        string.Format(
                            "Informationen zur Darstellung der Daten für {1} konnte nicht gefunden werden!",
                            Environment.NewLine, k));
                }

                pageInits.AddRange(DelegateInfos.GetPages());
            }
            e.PageInfos = pageInits.ToArray();
        }
        #endregion
        #endregion

        #region Misc
        /// <summary>
        /// Liefert die Zuordnung von BindingSource und Grid für den DataSet-Schlüssel und den Namen, sonst null.
        /// </summary>
        /// <param name="DataSetKey"></param>
        /// <param name="Name"></param>
        /// <returns></returns>
        protected BindingSourceToDataGridMapping GetBinding(string DataSetKey, string Name)
        {
            // Two-level lookup: data set key first, then the mapping name inside that set. It
            // returns null if either level is missing.
            Dictionary<string, BindingSourceToDataGridMapping> DataSetMappings;
            BindingSourceToDataGridMapping NamedBinding;
            if (DataSetKey2BindingSourceToDataGridMappings.TryGetValue(DataSetKey, out DataSetMappings) && DataSetMappings.TryGetValue(Name, out NamedBinding))
            {
                return NamedBinding;
            }
            return null;
        }
        /// <summary>
        /// Returns the helper dictionary itself rather than a copy, so derived forms can register
        /// helpers such as DirectQueryHandler delegates that LoadDataSet cannot create.
        /// </summary>
        protected Dictionary<string, object> DataSetKeyToLoaderHelper
        {
            get { return DataSetKey2LoaderHelpers; }
        }
        #endregion
        #region IMementoOwner Members

        #region Serializer @Memento ??

        /// <summary>
        /// Restores the grid selections of the current page after a filter change, but only after
        /// initialization and outside a page switch. During those phases other code manages
        /// selections.
        /// </summary>
        private void filteredDataSetManager_AfterNewFilter(object sender, EventArgs e)
        {
            if (!IsHandlingPageChange && InitFinished && !IsFininshingInit)
            {
                RestoreSelections(ActualPage);
            }
        }

        /// <summary>
        /// Counterpart of the after-filter handler: stores the current page's selections before the
        /// filter changes, under the same conditions, so they can be restored afterwards.
        /// </summary>
        private void filteredDataSetManager_BeforeNewFilter(object sender, EventArgs e)
        {
            if (!IsHandlingPageChange && InitFinished && !IsFininshingInit)
            {
                StoreSelections(ActualPage);
            }
        }
        #endregion
        /// <summary>
        /// Saves the current page's settings into its Tag first, so the memento holds the latest
        /// state and not the state from the last page switch. Pages without settings are left out,
        /// and entries are keyed by page name.
        /// </summary>
        public IMemento GetState()
        {
            StorePageSettings(ActualPage);
            var m = GetNewMasterDetailMemento();
            foreach (var page in OkNavigatorContent.Pages)
            {
                var pageMemento = GetInfosFromPage(page);
                if (pageMemento != null)
                    m.PageInfos[page.Name] = pageMemento;
            }

            m.PreSelectionID = OkPreselectBarMaster.SessionState.SelectionIndex;
            return m;
        }

        public bool SetState(IMemento State)
        {
            // Any state that is not a MasterDetailMemento is rejected with false and leaves all
            // pages untouched.
            var Base = State as MasterDetailMemento;
            if (Base == null)
            {
                return false;
            }
            else
            {
                // Before initialization has finished, the preselection index is set through a copy
                // of the session state and written back. The whole memento is also kept as
                // pending.
                if (!InitFinished)
                {    // Preselection
                    var SessionInfo = OkPreselectBarMaster.SessionState;
                    SessionInfo.SelectionIndex = Base.PreSelectionID;
                    OkPreselectBarMaster.SessionState = SessionInfo;
                    PendingPluginMemento = Base;
                }

                foreach (KryptonPage page in OkNavigatorContent.Pages)
                {
                    PageMemento pageSettings;
                    if (Base.PageInfos.TryGetValue(page.Name, out pageSettings))
                    {

                        // The stored settings are merged with the page's current Tag rather than
                        // replacing it. Pages with no entry in the memento keep their Tag
                        // unchanged.
                        pageSettings = PageMemento.Merge(page.Tag as PageMemento, pageSettings);

                        page.Tag = pageSettings;
                    }
                }

                // Only the current page is applied right away. The other pages keep their merged
                // settings in Tag until they are shown.
                RestorePageSettings(ActualPage);
                RestoreSelections(ActualPage); // für dynamische Tabellien wie Attribute mit AttributDataSets
                return true;
            }
        }
        /// <summary>
        /// Page-specific variant used by ResetPageMemento. It replaces that page's Tag outright,
        /// without merging. The settings are applied immediately only when the page is the one
        /// currently shown.
        /// </summary>
        protected bool SetState(IMemento State, KryptonPage Page)
        {
            var TodoInfo = State as MasterDetailMemento;
            if (TodoInfo == null)
            {
                return false;
            }
            else
            {
                PageMemento Info;
                if (TodoInfo.PageInfos.TryGetValue(Page.Name, out Info))
                {
                    Page.Tag = Info;
                }
                if (ActualPage == Page)
                {
                    RestorePageSettings(ActualPage);
                    RestoreSelections(ActualPage); // für dynamische Tabellien wie Attribute mit AttributDataSets
                }
                return true;
            }
        }

        /// <summary>
        /// Memento used while the database is inactive. The default null makes page resets return
        /// false.
        /// </summary>
        protected virtual IMemento GetFallbackPageMemento(DbConfigLevel ConfigLevel)
        {
            return null;
        }



        /// <summary>
        /// Builds the settings path from company, plugin and a fixed suffix. For example, company 3
        /// and plugin 7 give "3.7.MasterDetailFiltered".
        /// </summary>
        protected virtual string GetSettingsConfigPath()
        {
            return string.Format("{0}.{1}.{2}",
                PluginInit.CompanyId,
                PluginInit.PluginId,
                "MasterDetailFiltered");
        }
        /// <summary>
        /// Computed once on first access and cached, so an override of GetSettingsConfigPath is
        /// called at most once while the cached value is set.
        /// </summary>
        protected string SettingsConfigPath
        {
            get
            {
                if (_SettingsConfigPath == null)
                {
                    _SettingsConfigPath = GetSettingsConfigPath();
                }
                return _SettingsConfigPath;
            }
        }

        /// <summary>
        /// Either resets the user-level config for the path or saves the current state there. The
        /// work runs through delegate BeginInvoke, so closing does not wait for the database. Each
        /// action holds the path's lock so it does not overlap with other config access for that
        /// path.
        /// </summary>
        protected virtual void SerializeStateOnExit(string AccessPath, bool ResetToDefault)
        {
            AssemblyName AN = GetType().Assembly.GetName();
            Action<string> reset = path =>
            {
                lock (PageMementoSyncLock(path))
                {
                    ConfigAccess.ResetConfig(null, path, DbConfigLevel.UserConfig, AN);
                }
            };
            Action<Memento.Memento> save = memento =>
            {
                lock (PageMementoSyncLock(AccessPath))
                {
                    const bool Forced = true;

                    memento.SerializeToDbConfig(AccessPath, DbConfigLevel.UserConfig, AN, Forced);
                }
            };
            if (ResetToDefault)
            {
                reset.BeginInvoke(AccessPath, null, null);
            }
            else
            {
                // The state is captured here on the calling thread, before the asynchronous save
                // starts. Only the database write runs in the background.
                Memento.Memento Info = (Memento.Memento)GetState();
                if (Info != null)
                {
                    save.BeginInvoke(Info, null, null);
                }
            }
        }

        public void SerializeState(string Path)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public bool DeserializeState(string Path)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion
        #region Errorhandling PuginFatalErrorHandling
        /// <summary>
        /// During fatal plugin error cleanup, only the refresh-service helpers are disposed. Each
        /// dispose is wrapped on its own, so one failure does not stop the others, and the base
        /// cleanup always runs afterwards.
        /// </summary>
        protected override void FatalPluginErrorDispose()
        {
            try
            {
                // evtl. intern initialisierte Hilfsklassen:
                if (DataSetKey2LoaderHelpers != null)
                {
                    foreach (var item in DataSetKey2LoaderHelpers.Values)
                    {
                        if (item is IRefreshService)
                        {
                            try
                            {
                                ((IDisposable)item).Dispose();
                            }
                            catch { }
                        }
                    }
                }
            }
            catch { }

            base.FatalPluginErrorDispose();
        }
        #endregion

        #region ManagementDispatching
        /// <summary>
        /// When the manager reports that the event must be invoked, the handler posts itself back
        /// through BeginInvoke with new args built from the filter info. Otherwise it updates the
        /// filter display directly.
        /// </summary>
        private void filteredDataSetManager_TableFilterRefreshed(object sender, FilteredDataSetManager.TableFilterRefreshedEventArgs e)
        {
            if (e.ShouldInvoke)
            {
                BeginInvoke(new FilteredDataSetManager.TableFilterRefreshedHandler(filteredDataSetManager_TableFilterRefreshed), sender, new FilteredDataSetManager.TableFilterRefreshedEventArgs(e.FilterInfo));
            }
            else
            {
                HandleFilterChanges(e.FilterInfo.Key, e.IsFiltered, e.FilterName);
            }
        }

        /// <summary>
        /// Switches the filter button icon and text and the status bar between filtered and
        /// unfiltered. For example, a filter named "Offen" shows "Hauptdaten Filter: Offen." in the
        /// filter info color, and clearing the filter resets the text to empty and the color to
        /// black.
        /// </summary>
        protected virtual void HandleFilterChanges(string DataSetKey, bool IsFiltered, string Filtername)
        {
            if (IsFiltered)
            {
                CmdFilterDropDown.ImageSmall = IxvoTia.Wo5.GUIBase.Properties.Resources.Filter_Aktiv_16;
                CmdFilterDropDown.Text = "Gefiltert";
                Wo5StatusBarMain.WorkInfo = "Hauptdaten Filter: " + Filtername + ".";
                Wo5StatusBarMain.WorkInfoColor = IxvoTia.Wo5.Constants.Wo5Colors.FilterInfoColor;
            }
            else
            {
                CmdFilterDropDown.ImageSmall = IxvoTia.Wo5.GUIBase.Properties.Resources.Filter_16;
                CmdFilterDropDown.Text = "Filter";
                Wo5StatusBarMain.WorkInfo = string.Empty;
                Wo5StatusBarMain.WorkInfoColor = Color.Black;
            }
        }

        /// <summary>
        /// Resetting needs the window to close, so the user confirms first. The flag is set before
        /// closing so that the closing path can see that a reset was requested.
        /// </summary>
        private void CmdResetConfig_Execute(object sender, EventArgs e)
        {
            StringBuilder QueryMsg = new StringBuilder();
            QueryMsg.Append("Um die Einstellungen der Tabellenansichten auf die Grundeinstellungen zurücksetzen zu können muß das Fenster geschlossen werden.");
            QueryMsg.Append(Environment.NewLine);
            QueryMsg.Append("Sollen die Grundeinstellungen jetzt gesetzt werden?");
            if (MessageBox.Show(this, QueryMsg.ToString(), "Tabellenansichten", MessageBoxButtons.YesNo, MessageBoxIcon.Question) ==
                System.Windows.Forms.DialogResult.Yes)
            {
                ResetConfigToDefault = true;
                CmdClose_Execute(sender, e);
            }
        }


        #endregion
    }
}
