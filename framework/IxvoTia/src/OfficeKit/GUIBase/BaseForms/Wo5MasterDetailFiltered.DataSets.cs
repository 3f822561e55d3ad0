/*
 * Keeps the window's filtered datasets loaded, bound to their grids, refreshed and saved, and
 * shows or hides the controls tied to each navigator page. InitFilteredDataSetManager starts or
 * restarts loading through filteredDataSetManager, using DataInitSync so that only one init runs
 * at a time; FinishInitDefault then binds each dataset's BindingSources to their grids. Incoming
 * refresh sets come in through RefreshDataSet, are serialized by RefreshDataSetImp and merged
 * while grid painting is suspended and grid selections are saved and restored. On closing,
 * OnSaveOnExit writes every dataset, saves the filter config and settings, and releases the loader
 * helpers.
 */
#define TRACE

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

using IxvoTia.OfficeKit.Krypton.Navigator;
using IxvoTia.OfficeKit.Krypton.Toolkit;

using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.Helpers;
using static IxvoTia.OfficeKit.Helpers.OperationThread;
using IxvoTia.OfficeKit.Memento;
using static IxvoTia.OfficeKit.Memento.ConfigAccess;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.Communication;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.RemoteLoader;
using IxvoTia.OfficeKit.Remoting.Data;

using SimmoTech.Utils.Data;

using IxvoTia.Wo5.GUIBase.Helpers;
using IxvoTia.Wo5.GUITools;

namespace IxvoTia.OfficeKit.GUIBase.BaseForms
{
    public partial class Wo5MasterDetailFiltered : Wo5MasterDetailWindow, IMementoOwner
    {
        #region GUI - Switching

        /// <summary>
        /// Looks up the components registered for the page's Name in PageToControls and applies
        /// State to each one. Returns true only when the page is non-null and a non-null list is
        /// registered for it; otherwise it changes nothing and returns false.
        /// </summary>
        private bool SetPageControlStates(KryptonPage Page, bool State)
        {
            if (Page != null)
            {
                if (PageToControls.TryGetValue(Page.Name, out var controls))
                {
                    if (controls != null)
                    {
                        foreach (var c in controls)
                        {
                            SetControlState(c, State);
                        }
                        return true;
                    }
                }
            }
            return false;
        }
        // At Switch Detail/Settings to Master/Content 
        private bool SetPageControlStates(KryptonPage Page, KryptonPage nextPage, bool State)
        {
            // Applies State to the page's components, but leaves alone any component that nextPage
            // also lists, so a control shared by both pages is not hidden and shown again during
            // the switch. Example: the page has {A, B}, nextPage has {B, C} and State is false, so
            // only A is hidden. If nextPage is null or has no list, every component of the page
            // gets State.
            if (Page != null)
            {
                if (PageToControls.TryGetValue(Page.Name, out var controls))
                {
                    if (controls != null)
                    {
                        if (nextPage != null)
                        {
                            if (PageToControls.TryGetValue(nextPage.Name, out var nextcontrols))
                            {
                                if (nextcontrols != null)
                                {
                                    // A List copy of nextcontrols, so the Contains check below
                                    // works on a List whatever collection type PageToControls
                                    // holds.
                                    List<IComponent> toBeTestedControls = new List<IComponent>(nextcontrols);

                                    foreach (var c in controls)
                                    {
                                        if (!toBeTestedControls.Contains(c))
                                        {
                                            SetControlState(c, State);
                                        }
                                    }
                                    return true;
                                }
                            }
                        }
                        foreach (var c in controls)
                        {
                            SetControlState(c, State);
                        }
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Activating a component enables it and makes it visible. Deactivating only hides it, so
        /// Enabled keeps its current value. KryptonPage is tested before Control so pages take
        /// their own branch.
        /// </summary>
        private void SetControlState(IComponent PageControl, bool active)
        {
            if (PageControl is KryptonPage p)
            {
                if (active)
                {
                    p.Enabled = true;
                }
                p.Visible = active;
            }
            else if (PageControl is Control c)
            {
                if (active)
                {
                    c.Enabled = true;
                }
                c.Visible = active;
            }
            else
            {
                // Zugriff auf Standard-Zeugs notwendig wenn man die Ableitung nicht hat:
                PropertyDescriptorCollection props = TypeDescriptor.GetProperties(PageControl);
                PropertyDescriptor prop;

                // Components that are neither a KryptonPage nor a Control are set through
                // TypeDescriptor by property name. A component that lacks an "Enabled" or
                // "Visible" property gets a null descriptor, and that step is skipped through ?.
                // without an error.
                if (active)
                {
                    prop = props["Enabled"];
                    prop?.SetValue(PageControl, true);
                }

                prop = props["Visible"];
                prop?.SetValue(PageControl, active);
            }
        }

        #endregion



        /// <summary>
        /// Returns null once the form is disposing or disposed, so late callbacks such as a refresh
        /// job find no dataset. Otherwise the lookup goes to filteredDataSetManager.
        /// </summary>
        protected virtual FastSerializableDataSet GetDataSet(string DataSetKey)
        {
            if (Disposing || IsDisposed)
            {
                return null;
            }

            return filteredDataSetManager.GetDataSet(DataSetKey);
        }

        /// <summary>
        /// Has no disposed check, unlike GetDataSet. It passes a null callback to the manager's
        /// on-demand loader.
        /// </summary>
        protected virtual FastSerializableDataSet GetDataSetOnDemand(string DataSetKey)
        {
            return filteredDataSetManager.GetDataSetOnDemand(DataSetKey, null);
        }

        protected virtual FastSerializableDataSet GetDataSetOnDemand(string DataSetKey, ThreadStart BeforeFirstAccessCallback)
        {
            return filteredDataSetManager.GetDataSetOnDemand(DataSetKey, BeforeFirstAccessCallback);
        }


        /// <summary>
        /// Runs on form closing. It first writes all datasets; only if that did not cancel the
        /// close does it save the filter config and the settings and release the loader helpers.
        /// </summary>
        protected override void OnSaveOnExit(FormClosingEventArgs e)
        {
            // ActualRefreshType is kept at None while base.OnSaveOnExit and the dataset saves run.
            // The finally block puts the old value back once the saves are done, even when they
            // threw.
            RefreshType tmp = ActualRefreshType;
            ActualRefreshType = RefreshType.None;

            base.OnSaveOnExit(e);
       
            try
            {
                // SaveAllDataSets either returns true or throws, so on success the close goes on
                // and every failure ends in the catch below.
                e.Cancel = !SaveAllDataSets();
            }
            catch(Exception ex)
            {
                // Collected update errors end up here as a single ExceptionsException message.
                // Answering Yes closes without saving (Cancel stays false); answering No cancels
                // the close.
                e.Cancel = DialogResult.No == MessageBox.Show(string.Format("Fehler beim Speichern der Daten:{0}{1}{0}Wollen Sie den Vorgang beenden ohne die Daten zu speichern?",
                                                                            Environment.NewLine, ex.Message), 
                                                              "Datenspeicherung beim Schließen", 
                                                              MessageBoxButtons.YesNo, 
                                                              MessageBoxIcon.Hand);
            }
            finally
            {
                ActualRefreshType = tmp;
            }

            if (!e.Cancel)
            {
                // Both config writes run inside one ConfigAccessSession. Each write has its own
                // empty catch, so a failing filter-config save neither stops the settings save nor
                // blocks the close.
                using (new ConfigAccessSession())
                {
                    //0. Die gewählte Config des Filter Controls sichern

                    try
                    {
                        filteredDataSetManager.SaveOnExit(this, e);
                    }
                    catch
                    {
                    }

                    //1. Settings abspeichern

                    try
                    {
                        // Stores the window state under SettingsConfigPath; ResetConfigToDefault
                        // is passed along to the serializer.
                        SerializeStateOnExit(SettingsConfigPath, ResetConfigToDefault);
                    }
                    catch
                    {
                    }
                }

                // e was handed to filteredDataSetManager.SaveOnExit, so Cancel is read again
                // before the refresh services are torn down.
                if(!e.Cancel)
                {
                    DisposeLoaderHelperRefreshServices();
                }

            }
        }

        /// <summary>
        /// Disposes every loader helper value and then empties DataSetKey2LoaderHelpers, including
        /// entries that are not disposable. An IRefreshService that throws a RemotingException
        /// while disposing is traced as disconnected and skipped. Other IDisposable values are
        /// disposed without a catch, so an exception from one of them stops the loop before Clear
        /// runs.
        /// </summary>
        protected void DisposeLoaderHelperRefreshServices()
        {
            foreach (KeyValuePair<string, object> kvp in DataSetKey2LoaderHelpers)
            {
                object refreshService = kvp.Value;

                if (refreshService is IRefreshService refreshService2)
                {
                    try
                    {
                        refreshService2.Dispose();
                    }
                    catch (System.Runtime.Remoting.RemotingException)
                    {
                        if (Loader.PublicTrace.TraceError)
                        {
                            // Argument {0} is not used in the format; only the key fills {1}.
                            Trace.WriteLine(string.Format("RefreshService von DataSet {1} wurde getrennt! Zeitüberschreitung?", 
                                                          Environment.NewLine, kvp.Key));
                        }
                    }
                }
                else if(refreshService is IDisposable disposable)
                {
                    disposable.Dispose();
                }
            }

            DataSetKey2LoaderHelpers.Clear();
        }


        protected bool SaveAllDataSets()
        {
            // Before the first init has finished, nothing is bound yet, so there is nothing to
            // write and the save counts as successful.
            if(!InitFinished)
            {
                return true;
            }

            // Errors are collected per dataset so that one failing update does not stop the others
            // from being written.
            List<Exception> Exceptions = new List<Exception>();

            // Walks every dataset key that has grid mappings, which is the same key set that
            // GetDataSetKeys returns.
            foreach(string dsKey in DataSetKey2BindingSourceToDataGridMappings.Keys)
            {
                try
                {

                    if(!UpdateDataSet(dsKey))
                    {
                        throw new DataSetUpdateFailedException(
                            string.Format("Update für DataSet {1} fehlgeschlagen!",
                                          Environment.NewLine, dsKey));
                    }
                }
                catch(DataSetUpdateFailedException ex)
                {
                    // The message of a DataSetUpdateFailedException already names the dataset, so
                    // its Context is empty and the summary line shows only the message.
                    ex.Data.Add("Context", string.Empty);
                    ex.Data.Add("DataSetKey", dsKey);
                    Exceptions.Add(ex);
                }
                catch(System.Reflection.TargetInvocationException tiEx)
                {
                    // Reflection wraps the real error in a TargetInvocationException, so the inner
                    // exception is recorded when there is one; its message is the useful one.
                    Exception ex = tiEx;
                    if (tiEx.InnerException != null)
                    {
                        ex = tiEx.InnerException;
                    }

                    ex.Data.Add("Context",
                                string.Format("Update für DataSet {1}{0}:",
                                              Environment.NewLine, dsKey));
                    ex.Data.Add("DataSetKey", dsKey);

                    Exceptions.Add(ex);
                }
                catch(Exception ex)
                {
                    ex.Data.Add("Context", 
                                string.Format("Update für DataSet {1}{0}:",
                                              Environment.NewLine, dsKey));
                    ex.Data.Add("DataSetKey", dsKey);
                    
                    Exceptions.Add(ex);
                }

            }

            // Builds one numbered message for all failures. Example: two failed keys give a header
            // "2 Fehler bei DataSetUpdate:", then lines "(0) …" and "(1) …", each holding the
            // Context text and the exception message.
            if(Exceptions.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendFormat("{1} Fehler bei DataSetUpdate:{0}{0}", Environment.NewLine, Exceptions.Count);
                for(int idx = 0; idx < Exceptions.Count; idx++)
                {
                    Exception ex = Exceptions[idx];
                    sb.AppendFormat("({1}) {2}{3}{0}", Environment.NewLine, idx, ex.Data["Context"], ex.Message);
                }

                // The single exception carries both the joined text and the original exceptions
                // for the caller.
                throw new ExceptionsException(sb.ToString(), Exceptions.ToArray());
            }
            return true;
        }


    

        //Wichtigste Methode zum Anzeigen der Daten an der Oberfläche
        protected void InitFilteredDataSetManager()
        {
            // IsFininshingInit is true while a previous init is in its last steps; during that
            // phase no new load is accepted, and the user is told to wait.
            if (IsFininshingInit)
            {
                MessageBox.Show(@"Augenblicklich ist das erneute Laden von Daten nicht möglich. Bitte etwas warten.

Besteht das Problem bei erneutem Versuch weiterhin,
schließen Sie das Verwaltungsfenster
und öffnen Sie es erneut.",
                    "System ausgelastet",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);

                return;
            }
            using (new ConfigAccessSession())
            {
                // DataInitSync only exists after a first init has started. While it is
                // unsignalled, an init is still running and has to end before a new one begins.
                if (DataInitSync != null)
                {
                    bool first = true;
                    bool oldEnabled = OkPreselectBarMaster.Enabled;

                    try
                    {
                        // Waits in 50 ms steps so the UI thread can keep pumping messages between
                        // checks instead of blocking.
                        while (!DataInitSync.WaitOne(50))
                        {
                            if (first)
                            {
                                // On the first timeout the running init is asked to abort and the
                                // preselect bar is disabled. If another caller already requested
                                // an abort, this call throws instead of queueing a second request;
                                // the exception leaves the method through the finally block.
                                if (InitAbortRequestPending)
                                {
                                    throw new InvalidOperationException("Mehrfach Aufträge an Daten-Initialisierung sind nicht möglich.");
                                }
                                InitAbortRequestPending = true;

                                OkPreselectBarMaster.Enabled = false;

                                filteredDataSetManager.RequestInitAbort();

                                first = false;
                            }

                            // The form may close while messages are pumped; the wait then stops
                            // and nothing is reloaded.
                            if (IsDisposed || Disposing)
                            {
                                return;
                            }

                            // Messages are pumped only while the init is not finishing, so its
                            // final steps are not re-entered from the message loop.
                            if (!IsFininshingInit)
                            {
                                Application.DoEvents();
                            }
                        }
                    }

                    finally
                    {
                        // Resets the event to unsignalled for the new init, and puts back the
                        // abort flag, the bar's Enabled value and IsFininshingInit whether the
                        // wait ended normally or by an exception.
                        DataInitSync.Reset();

                        InitAbortRequestPending = false;
                        OkPreselectBarMaster.Enabled = oldEnabled;
                        IsFininshingInit = false;
                    }
                }
                else
                {
                    // On the first call the event starts unsignalled and is handed to
                    // filteredDataSetManager.Initialize below.
                    DataInitSync = new ManualResetEvent(false);
                }

                try
                {
                    string[] _DataSetKeys = null;

                    // On a reload the current data is written first. SaveAllDataSets throws rather
                    // than returning false, so a save error ends in the catch below, which shows
                    // it and signals DataInitSync.
                    if (InitFinished)
                    {
                        if (!SaveAllDataSets())
                        {
                            DataInitSync.Set();
                            return;
                        }

                        // bei reinitialization muss das auch wieder gesetzt werden:
                        InitFinished = false;

                        // Layout and the manager's refreshes are held back while the selections of
                        // ActualPage are stored and the state is written back through
                        // SetState(GetState()). The finally block resumes both even if that
                        // throws.
                        SuspendLayout();

                        filteredDataSetManager.SuspendRefreshes();

                        try
                        {
                            StoreSelections(ActualPage);
                            SetState(GetState());
                        }

                        finally
                        {
                            filteredDataSetManager.ResumeRefreshes(false);
                            ResumeLayout();
                        }


                        // for reINIT:
                        Stack<string> DataSetKeysToRemove = new Stack<string>();

                        // Refresh services are disposed and their keys gathered first, because
                        // entries cannot be removed from the dictionary while it is being
                        // enumerated. Loader helpers that are not IRefreshService stay in the
                        // dictionary.
                        foreach (KeyValuePair<string, object> kvp in DataSetKey2LoaderHelpers)
                        {
                            if (kvp.Value is IRefreshService refreshService)
                            {
                                refreshService.Dispose();
                                DataSetKeysToRemove.Push(kvp.Key);
                            }
                        }

                        while (DataSetKeysToRemove.Count > 0)
                        {
                            DataSetKey2LoaderHelpers.Remove(DataSetKeysToRemove.Pop());
                        }

                        // Each dataset is unbound from its grids and data before the manager loads
                        // it again.
                        _DataSetKeys = GetDataSetKeys();
                        foreach (string dsKey in _DataSetKeys)
                        {
                            UnbindForReninitialization(dsKey);
                        }
                    }
                    else
                    {
                        _DataSetKeys = GetDataSetKeys();
                    }

                    // Starts loading every dataset key. DataInitSync goes with it, so the next
                    // call to this method can wait for this load to end.
                    filteredDataSetManager.Initialize(Wo5StatusBarMain, this, _DataSetKeys, DataInitSync, _BackgroundInit, false);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, 
                                    string.Format("Ein Fehler hat die Initialisierung der Daten unterbrochen:{0}{1}",
                                                  Environment.NewLine, ex.Message), 
                                    "Daten-Initialisierung", 
                                    MessageBoxButtons.OK, 
                                    MessageBoxIcon.Warning);
                    // Signals the event after a failure, so the wait loop of the next call returns
                    // at once instead of waiting on an init that never started.
                    DataInitSync.Set();
                }
            }
        }



        /// <summary>
        /// Entry point for refresh sets delivered through GetRefreshCallback. Outside a DB update
        /// the work is posted to the UI thread with BeginInvoke and the caller returns at once;
        /// inside a DB update it runs synchronously on the calling thread.
        /// </summary>
        protected virtual void RefreshDataSet(CallbackMessages<FastSerializableDataSet> sender, 
                                              FastSerializableDataSet RefreshSet, 
                                              string DataSetKey, 
                                              bool CleanDS = true)
        {
            if (!IsInsideDbUpdate(DataSetKey))
            {
                BeginInvoke(new RefreshDataSetInvoker(RefreshDataSetImp),
                             sender, RefreshSet, DataSetKey, CleanDS);
            }
            else
            {
                // Im DBUpdate-Context ist die Zeitverzögerung nicht möglich und zudem auch nicht notwendig da dieser grundsätzlich
                // in einem expliziten Anwendungs-Kontext aufgerufen wird. 
                RefreshDataSetImp(sender, RefreshSet, DataSetKey, CleanDS);
            }
        }


        #region OK-558
        /// <summary>
        /// A non-null _InsideRefreshDataSetMRE marks a refresh in progress; RefreshDataSetImp sets
        /// it and clears it under a lock on _WartendeRefreshs.
        /// </summary>
        private bool IsDoingRefresh
        {
            get
            {
                return _InsideRefreshDataSetMRE != null;
            }
        }
        #endregion


        #region OK-558

        /// <summary>
        /// Merges RefreshSet into the window's dataset for DataSetKey while painting is suspended
        /// and selections are saved, then selects a new row and cleans up RefreshSet.
        /// </summary>
        protected virtual void RefreshDataSetImp(CallbackMessages<FastSerializableDataSet> sender,
                                                 FastSerializableDataSet RefreshSet, 
                                                 string DataSetKey, 
                                                 bool CleanDS = true)

        {
            // When the form is going away, RefreshSet is always cleaned, whatever CleanDS says,
            // because nothing will use it.
            if (Disposing || IsDisposed)
            {
                DataSetHelpers.CleanDS(RefreshSet);
                return;
            }

            // Refreshes for this window never run at the same time. A refresh that arrives while one
            // is running (or while a waiting one is queued again) waits in the queue and runs on
            // the UI thread after it, one after the other in the order they arrived: the newest
            // data is applied last. It is not dropped.
            ManualResetEvent myMRE;
            lock (_WartendeRefreshs)
            {
                // _WartenderRefreshAngestossen stays true from the moment a queued refresh is
                // posted until it starts. During that gap a new arrival joins the queue instead of
                // overtaking it. Example: A runs while B and C arrive; after A, B is posted; D
                // arrives before B starts and queues after C.
                if (IsDoingRefresh || _WartenderRefreshAngestossen)
                {
                    // Ein laufender Refresh wird abgewartet, danach werden die wartenden der Reihe nach im UI-Thread angestoßen.
                    _WartendeRefreshs.Enqueue(() =>
                    {
                        // The flag is cleared before the call, and the previous refresh has
                        // already cleared the busy event, so the re-entered call passes the check
                        // and runs instead of queueing itself again.
                        lock (_WartendeRefreshs)
                            _WartenderRefreshAngestossen = false;
                        RefreshDataSetImp(sender, RefreshSet, DataSetKey, CleanDS);
                    });
                    return;
                }

                // The event is the busy flag (non-null means a refresh runs). A local copy is kept
                // so the finally block clears the field only if it still holds this refresh's
                // event, and disposes exactly the event it created.
                myMRE = _InsideRefreshDataSetMRE = new ManualResetEvent(false);
            }
            try
            {
                // The feedback session is disposed when the refresh leaves this block, including
                // on the early return below.
                using (var autoPop = Wo5StatusBarMain.InjectFeedbackSession())
                {
                    // Captured by both lambdas; it records whether any status text was sent, so
                    // the status bar feedback is only ended when it was started.
                    bool UsedStatusBar = false;

                    if(Visible && !ModalPluginOpened)
                    {
                        // Pumps pending messages so the status bar can paint. This can also
                        // process a close, hence the disposal check right after.
                        Application.DoEvents();

                        if (Disposing || IsDisposed)
                        {
                            return;
                        }

                        Wo5StatusBarMain.UseMainProcesseFeedback = true;
                        Wo5StatusBarMain.SendMessage("Daten werden aktualisiert!", "Synchronisation", KitMessageType.Ready);
                        UsedStatusBar = true;
                    }

                    Action jobAction = new Action(() =>
                    {
                        // If no dataset is loaded for the key yet, nothing is merged. The "not
                        // needed" note only appears when the window is visible and no modal plugin
                        // is open.
                        FastSerializableDataSet ds = GetDataSet(DataSetKey);
                        if (ds == null && Visible && !ModalPluginOpened)
                        {
                            Wo5StatusBarMain.SendMessage("nicht notwendig...", "Synchronisation", KitMessageType.Ready);
                            UsedStatusBar = true;
                            return;
                        }

                        // DbManager merges RefreshSet into ds. It receives whether a DB update is
                        // running and RefreshJobBreak as its JobBreak callback.
                        DbManager.RefreshDataSet(ds, RefreshSet, IsInsideDbUpdate(DataSetKey), new DbManager.JobBreak(RefreshJobBreak));
                    
                        if (Visible && !ModalPluginOpened)
                        {
                            Wo5StatusBarMain.SendMessage("aktualisierte Daten werden bereitgestellt!", "Synchronisation", KitMessageType.Ready);
                            UsedStatusBar = true;
                        }
                    });

                    // Runs last in the finally of RunActionWithPaintSuspendAndSelectionRestoring,
                    // after all grids have resumed. It sends the final status messages and, if the
                    // status bar was used, switches main-process feedback off and calls Finished.
                    Action finallyAction = new Action(() =>
                    {
                        if (Visible && !ModalPluginOpened)
                        {
                            Wo5StatusBarMain.SendMessage("aktualisierte Daten werden angezeigt!", "Synchronisation", KitMessageType.Ready);
                            UsedStatusBar = true;
                        }

                        if (Visible && !ModalPluginOpened)
                        {
                            Wo5StatusBarMain.SendMessage(string.Empty, string.Empty, KitMessageType.Ready);
                            UsedStatusBar = true;
                        }

                        if (UsedStatusBar)
                        {
                            Wo5StatusBarMain.UseMainProcesseFeedback = false;
                            Wo5StatusBarMain.Finished();
                        }
                    });

                    // The three empty lambdas fill the intermediate callbacks, which a refresh
                    // does not need.
                    RunActionWithPaintSuspendAndSelectionRestoring(DataSetKey, jobAction,
                                                                   () => { },
                                                                   () => { },
                                                                   () => { }, finallyAction);
                    // Runs after the grids have been rebound and their selections restored.
                    SelectNewRowAfterRefresh(DataSetKey);
                }
            }
            finally
            {
                if (CleanDS)
                {
                    DataSetHelpers.CleanDS(RefreshSet);
                }

                // Resets the wait cursor even when the refresh failed.
                Cursor.Current = Cursors.Default;

                // The next waiting refresh is queued on the UI thread once this one is done.
                lock (_WartendeRefreshs)
                {
                    // The field is cleared only if it still holds this refresh's event, and the
                    // next waiting refresh is posted only when nothing is already posted and the
                    // form is alive, so at most one queued refresh is pending on the UI thread.
                    if(myMRE == _InsideRefreshDataSetMRE)
                        _InsideRefreshDataSetMRE = null;
                    if (_WartendeRefreshs.Count > 0 && !_WartenderRefreshAngestossen && !Disposing && !IsDisposed)
                    {
                        _WartenderRefreshAngestossen = true;
                        BeginInvoke(_WartendeRefreshs.Dequeue());
                    }
                }
                // Disposed outside the lock; the local copy makes sure this call disposes the
                // event it created.
                myMRE.Dispose();
            }
        }


        /// <summary>
        /// Suspends every grid and BindingSource mapped to DataSetKey, runs action, then restores
        /// and resumes in a fixed order: main selections, main sources, sub selections, sub
        /// sources, each step followed by its callback, and finallyAction at the end. Without a
        /// mapping for the key it returns at once, and neither action nor any callback runs.
        /// </summary>
        private void RunActionWithPaintSuspendAndSelectionRestoring(string DataSetKey, 
                                                                    Action action,
                                                                    Action afterMainSelectionRestoreAction, 
                                                                    Action afterMainResume, 
                                                                    Action afterSubSelectionRestoreAction,
                                                                    Action finallyAction,
                                                                    bool storeMainSelection = true,
                                                                    bool storeSubSelection = true,
                                                                    bool fullResetDetails = false)
        {
            if (!DataSetKey2BindingSourceToDataGridMappings.TryGetValue(DataSetKey, out var mappings))
            {
                return;
            }

            // Mappings without ParentInRelation count as main sources and the others as sub
            // sources. Stacks give a reverse order on resume.
            Stack<KeyValuePair<DataGridView, GridSelectionSettings>> StackedSelMainSettings = new Stack<KeyValuePair<DataGridView, GridSelectionSettings>>();
            Stack<KeyValuePair<DataGridView, GridSelectionSettings>> StackedSelSubSettings = new Stack<KeyValuePair<DataGridView, GridSelectionSettings>>();
            Stack<BindingSourceToDataGridMapping> StackedMainSources = new Stack<BindingSourceToDataGridMapping>();
            Stack<BindingSourceToDataGridMapping> StackedSubSources = new Stack<BindingSourceToDataGridMapping>();
            foreach (BindingSourceToDataGridMapping bs in mappings.Values)
            {
                DataGridView dgv = bs.Grid;

                if (bs.ParentInRelation is null)
                {
                    StackedMainSources.Push(bs);

                    // Selections are only captured for mappings that have a grid. The
                    // non-short-circuit & evaluates both operands, which here changes nothing
                    // since neither has side effects.
                    if ((dgv != null) & storeMainSelection)
                    {
                        GridSelectionSettings gss = GridSelectionSettings.CreateInstance(dgv, bs.Source.GetAttachedDataTable());
                        KeyValuePair<DataGridView, GridSelectionSettings> kvp = new KeyValuePair<DataGridView, GridSelectionSettings>(dgv, gss);
                        StackedSelMainSettings.Push(kvp);
                    }
                }
                else
                {
                    StackedSubSources.Push(bs);

                    if ((dgv != null) & storeSubSelection)
                    {
                        GridSelectionSettings gss = GridSelectionSettings.CreateInstance(dgv, bs.Source.GetAttachedDataTable());
                        KeyValuePair<DataGridView, GridSelectionSettings> kvp = new KeyValuePair<DataGridView, GridSelectionSettings>(dgv, gss);
                        StackedSelSubSettings.Push(kvp);
                    }
                }

                // OKGrid grids suspend their own painting; other sources suspend list change
                // events instead. The resume loops below follow the same split.
                if (bs.Grid is OKGrid)
                {
                    ((OKGrid)bs.Grid).SuspendPaint(true, true);
                }
                else
                {
                    bs.Source.SuspendListChangedEvents();
                }
                // Binding is suspended for every mapping so that changes to the data during action
                // do not reach the grids one by one.
                bs.Source.SuspendBinding();
            }

            try
            {
                // If action throws, the finally block still restores selections and resumes every
                // grid and source before the exception leaves the method.
                action();
            }

            finally
            {
                // Each step has its own empty catch, so one grid that fails to restore or resume
                // does not leave the others suspended.
                while (StackedSelMainSettings.Count > 0)
                {
                    try
                    {
                        KeyValuePair<DataGridView, GridSelectionSettings> kvp = StackedSelMainSettings.Pop();

                        DataGridView dgv = kvp.Key;
                        kvp.Value.Restore(dgv);
                    }
                    catch
                    {   
                    }
                }

                // Main selections are restored while their sources are still suspended, and sub
                // grids are handled only after the main sources resume, so the child lists see the
                // parent rows that were restored.
                afterMainSelectionRestoreAction();

                while (StackedMainSources.Count > 0)
                {
                    try
                    {
                        BindingSourceToDataGridMapping bsm = StackedMainSources.Pop();

                        bsm.Source.ResumeBinding();
                        // Main sources always reset with false, keeping their metadata; only the
                        // sub sources below honor fullResetDetails.
                        bsm.Source.ResetBindings(false);
                        if (bsm.Grid is OKGrid)
                        {
                            ((OKGrid)bsm.Grid).ResumePaint(false);
                        }
                        else
                        {
                            bsm.Source.ResumeListChangedEvents();
                        }
                    }
                    catch
                    {
                    }
                }

                afterMainResume();

                // Sub grid selections are restored after the main sources resume, when the detail
                // rows for the restored parents are available again.
                while (StackedSelSubSettings.Count > 0)
                {
                    try
                    {
                        KeyValuePair<DataGridView, GridSelectionSettings> kvp = StackedSelSubSettings.Pop();
                        DataGridView dgv = kvp.Key;
                        kvp.Value.Restore(dgv);
                    }
                    catch
                    {   
                    }
                }

                afterSubSelectionRestoreAction();

                while (StackedSubSources.Count > 0)
                {
                    try
                    {
                        BindingSourceToDataGridMapping bsm = StackedSubSources.Pop();

                        bsm.Source.ResumeBinding();
                        // fullResetDetails is used both for ResetBindings and for ResumePaint on
                        // sub grids, so it governs how thoroughly the detail grids are refreshed.
                        bsm.Source.ResetBindings(fullResetDetails);
                        if (bsm.Grid is OKGrid)
                        {
                            ((OKGrid)bsm.Grid).ResumePaint(fullResetDetails);
                        }
                        else
                        {
                            bsm.Source.ResumeListChangedEvents();
                        }
                    }
                    catch
                    {
                    }
                }

                // Runs after all resume steps, also when action threw.
                finallyAction();
            }
        }

        /// <summary>
        /// Returns false while the form is visible. When it is hidden, it pumps pending messages
        /// and returns true; what DbManager does with that answer is up to DbManager.
        /// </summary>
        private bool RefreshJobBreak()
        {
            if (Visible)
            {
                return false;
            }
            else
            {
                Application.DoEvents();
                return true;
            }
        }

        #endregion




        // Eine simple Standardmethode, welche direkt auf eine Refresh-Methode zugreift
        protected virtual CallbackMessages<FastSerializableDataSet> GetRefreshCallback(string DataSetKey)
        {
            // Every refresh through this callback calls RefreshDataSet with the default CleanDS of
            // true, so RefreshSet is cleaned after it has been applied.
            return new CallbackMessages<FastSerializableDataSet>(this, 
                (sender, RefreshSet) => RefreshDataSet(sender, RefreshSet, DataSetKey));
        }

        /// <summary>
        /// Resets bindings with false on each mapped source for the key, so grids repaint current
        /// values without rebuilding columns. An unknown key does nothing.
        /// </summary>
        protected virtual void RefreshTablesOnGUI(string DataSetKey)
        {
            if (!DataSetKey2BindingSourceToDataGridMappings.TryGetValue(DataSetKey, out var mappings))
            {
                return;
            }
            foreach (BindingSourceToDataGridMapping bs in mappings.Values)
            {
                bs.Source.ResetBindings(false);
            }
        }

        /// <summary>
        /// Copies the keys into an array, so callers can iterate it while the dictionary changes.
        /// </summary>
        protected virtual string[] GetDataSetKeys()
        {
            List<string> Result = new List<string>();

            foreach (string key in DataSetKey2BindingSourceToDataGridMappings.Keys)
            {
                Result.Add(key);
            }

            return Result.ToArray();
        }

        /// <summary>
        /// Wraps the URL and filter config name from GetDataSetAccessStrings; overriding that
        /// method changes both values here.
        /// </summary>
        protected virtual DataSetLoaderInfos GetDataSetLoaderInfos(string DataSetKey)
        {
            string FilterConfigName;
            string DataSetURL;

            GetDataSetAccessStrings(DataSetKey, out DataSetURL, out FilterConfigName);

            return new DataSetLoaderInfos(DataSetURL, FilterConfigName);
        }

        protected virtual void GetDataSetAccessStrings(string DataSetKey,
                                                       out string DataSetURL,
                                                       out string FilterConfigName)
        {
            // Example: CompanyId "A", PluginId "P" and key "Orders" give the name "A.P_Orders".
            // The same name is passed into the grid dataset URI below.
            FilterConfigName = string.Format("{0}.{1}_{2}", PluginInit.CompanyId, PluginInit.PluginId, DataSetKey);

            DataSetURL = OfficeKitHelpers.GetDataSetURI(OfficeKitHelpers.DataSetTarget.grid, ((IPluginHelperHandling)this).GetPluginInfo(), FilterConfigName);
        }

        /// <summary>
        /// Returns false only when the key has no mappings; a deferred binding also counts as
        /// success.
        /// </summary>
        protected virtual bool FinishInitDefault(string DataSetKey, bool IsDataSetOnDemand)
        {
            // The grids are bound now unless the set is loaded on demand and the first init is
            // still running or its data is not loaded yet. In that case binding is deferred and
            // only the NoBindingDemandYet hook runs.
            if ((IsDataSetOnDemand && InitFinished && GetDataSet(DataSetKey) != null) || !IsDataSetOnDemand)
            {
                if (!DataSetKey2BindingSourceToDataGridMappings.TryGetValue(DataSetKey, out var mappings))
                {
                    return false;
                }

                FinishInitDefault_PreBinding(DataSetKey, mappings);

                foreach (BindingSourceToDataGridMapping mapping in mappings.Values)
                {
                    // Binds the grid to its BindingSource before the filter info for that source
                    // is adjusted.
                    mapping.Grid.DataSource = mapping.Source;

                    // The manager looks up filter info by BindingSource. It can be null for a
                    // source the manager does not track, and then no filter or paint-suspend
                    // registration takes place.
                    FilteredDataSetManager.DataTableFilterInfo bsFilterInfo = filteredDataSetManager[mapping.Source];

                    if (bsFilterInfo != null)
                    {
                        // A mapping's ExtraFilter replaces TabCondition only when it is set;
                        // otherwise the existing condition is kept.
                        if(mapping.ExtraFilter != null)
                        {
                            bsFilterInfo.TabCondition = mapping.ExtraFilter;
                        }
                        if (mapping.Grid is OKGridBase gb)
                        {
                            bsFilterInfo.DataGridsForPaintSuspend.Add(gb);
                        }
                    }

                    // A child grid is also registered with its parent's filter info, so filtering
                    // the parent table can suspend painting of the dependent grid as well.
                    if (mapping.ParentInRelation != null)
                    {
                        BindingSourceToDataGridMapping parentMapping = mapping.ParentInRelation;

                        FilteredDataSetManager.DataTableFilterInfo parentFilterInfo = filteredDataSetManager[parentMapping.Source];

                        if ((parentFilterInfo != null) && (mapping.Grid is OKGridBase))
                        {
                            parentFilterInfo.DataGridsForPaintSuspend.Add((OKGridBase)mapping.Grid);
                        }
                    }

                }

                FinishInitDefault_PostBinding(DataSetKey, mappings);

                return true;
            }
            else
            {
                // Deferred case: the grids stay unbound and only the override hook runs.
                FinishInitDefault_NoBindingDemandYet(DataSetKey);
                return true;
            }
        }

        /// <summary>
        /// Empty hook, called with all mappings of the key before any grid gets its DataSource.
        /// </summary>
        protected virtual void FinishInitDefault_PreBinding(string DataSetKey,
                                                            Dictionary<string, BindingSourceToDataGridMapping> Mappings)
        {
        }

        /// <summary>
        /// Empty hook, called after every mapping has been bound and registered.
        /// </summary>
        protected virtual void FinishInitDefault_PostBinding(string DataSetKey,
                                                            Dictionary<string, BindingSourceToDataGridMapping> Mappings)
        {
        }

        /// <summary>
        /// Empty hook for on-demand sets whose binding is deferred.
        /// </summary>
        protected virtual void FinishInitDefault_NoBindingDemandYet(string DataSetKey)
        {
        }

        /// <summary>
        /// Returns the PageInfo entries whose Key equals DataSetKey; IsDataSetOnDemand does not
        /// affect the result.
        /// </summary>
        private PageInfo[] GetPagesDefault(string DataSetKey, bool IsDataSetOnDemand)
        {
            return Pages.FindAll(Testee => Testee.Key == DataSetKey).ToArray();
        }

        /// <summary>
        /// During the first init the page is chosen by ConfigId; afterwards the page currently
        /// selected in the content navigator is kept.
        /// </summary>
        protected KryptonPage GetFinishInitPage(ref bool FoundPage)
        {
            if (!InitFinished)
            {
                return GetFinishInitPage(ConfigId, ref FoundPage);
            }
            else
            {
                return OkNavigatorContent.SelectedPage;
            }
        }

        /// <summary>
        /// Returns null when there are no pages, the page named ConfigId when it exists, otherwise
        /// the first page. FoundPage is only ever set to true, so the caller must start it as
        /// false.
        /// </summary>
        protected virtual KryptonPage GetFinishInitPage(string ConfigId, ref bool FoundPage)
        {
            if (OkNavigatorContent.Pages.Count == 0)
            {
                return null;
            }

            KryptonPage result;

            if ((result = OkNavigatorContent.Pages[ConfigId]) != null)
            {
                FoundPage = true;
                return result;
            }
            else
            {
                // Fallback when no page has the ConfigId name; FoundPage stays unchanged then.
                return OkNavigatorContent.Pages[0];
            }
        }


        /// <summary>
        /// Unbinds every mapping of the key in two passes: each is first detached from the GUI,
        /// then detached from its data in reverse of the sorted order. Returns false when the key
        /// has no mappings.
        /// </summary>
        protected virtual bool UnbindForReninitialization(string DataSetKey)
        {

            if (!DataSetKey2BindingSourceToDataGridMappings.TryGetValue(DataSetKey, out var mappings))
            {
                return false;
            }

            List<BindingSourceToDataGridMapping> mappingsToUnbind = new List<BindingSourceToDataGridMapping>();

            foreach (BindingSourceToDataGridMapping mapping in mappings.Values)
            {
                mapping.UndindFromGUI();
                mappingsToUnbind.Add(mapping);
            }

            // Sorting uses the mappings' own comparison; the loop below then unbinds them from
            // their data from the last element back to the first.
            mappingsToUnbind.Sort();
            {
                int pos = mappingsToUnbind.Count;

                while (pos-- > 0)
                {
                    mappingsToUnbind[pos].UnbindFromData();
                }
                return true;
            }
        }
    }
}
