/*
 * Builds two process-wide history services on first use: one for reading and storing the window
 * history, one for adding and removing entries. Each getter loads its own service from the
 * "KIT.Tools.Services" plugin, passing the shared folder path and the selected database, and
 * caches it in its own static field. Callers always receive a fresh wrapper around that cached
 * service, and the wrapper moves write calls onto the thread pool. When creation fails, a no-op
 * service stands in, so neither getter returns null.
 */
using System;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.Wo5.GUIBase.WindowHistory_Interfaces;
using IxvoTia.Wo5.GUIBase.WindowHistory_Interfaces_and_Classes;
using IxvoTia.OfficeKit.Remoting.Helpers;
using IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO;
using IxvoTia.OfficeKit.RemoteLoader;
using static IxvoTia.OfficeKit.RemoteLoader.PluginHostInfo;
using IxvoTia.OfficeKit.Plugin;


namespace IxvoTia.OfficeKit
{
    public static class HistoryService
    {
        /// <summary>
        /// Stays null until WindowHistory is first read. After that it holds either the plugin
        /// service or a NoService.
        /// </summary>
        private static IWindowHistoryService _WHS;
        /// <summary>
        /// Cached separately from _WHS, so the push service is created by its own plugin instance
        /// even when the history service already exists.
        /// </summary>
        private static IWindowHistoryPushService _WHPS;

        public static IWindowHistoryService WindowHistory
        {
            get
            {
                if (_WHS == null)
                {
                    // Every exception from the path lookup, the directory setup or the plugin load
                    // is swallowed here. _WHS then stays null, and the fallback below takes over.
                    try
                    {
                        String HistoryFilePath = PrincipalAccess.SharedFileFolderPath;

                        // Share rights are only added when EnsureDirectoryExists returns true;
                        // otherwise the path is passed on unchanged.
                        if(OfficeKitHelpers<OFAdmin>.EnsureDirectoryExists(HistoryFilePath,true))
                            OfficeKitHelpers<OFAdmin>.AddDirectorySecurity<MandantShareRights>(HistoryFilePath);

                        // The history file lives in the shared folder; the directory is created
                        // and its share rights are applied before the service gets its path and
                        // the selected database.
                        _WHS = KitService.GetService<IWindowHistoryService>((Loader.GetLocalLoader().CreatePluginInstance("KIT.Tools.Services") as KitService), new object[] { HistoryFilePath, PrincipalAccess.SelectedDataBase });

                    }
                    catch
                    { 
                    }

                    if (_WHS == null)
                    {
                        // The fallback is cached, so a failed creation is not retried for the life
                        // of the process.
                        _WHS = new NoService();
                    }
                }

                // A new wrapper is returned on each access, but all wrappers share the one cached
                // service.
                return new BackGroundThreadHistoryService((IWindowHistoryService)_WHS);
            }
        }


        /// <summary>
        /// Follows the same steps as WindowHistory, but stores its result in _WHPS.
        /// </summary>
        public static IWindowHistoryPushService WindowHistoryPusher
        {
            get
            {
                if (_WHPS == null)
                {

                    try
                    {
                        String HistoryFilePath = PrincipalAccess.SharedFileFolderPath;

                        if (OfficeKitHelpers<OFAdmin>.EnsureDirectoryExists(HistoryFilePath, true))
                            OfficeKitHelpers<OFAdmin>.AddDirectorySecurity<MandantShareRights>(HistoryFilePath);

                        // Uses the same constructor arguments as the history service, so both
                        // services work on the same folder and database.
                        _WHPS = (KitService.GetService<IWindowHistoryPushService>(Loader.GetLocalLoader().CreatePluginInstance("KIT.Tools.Services") as KitService, new object[] { HistoryFilePath, PrincipalAccess.SelectedDataBase }));
                    }
                    catch
                    { 
                    }

                    if (_WHPS == null)
                    {
                        _WHPS = new NoService();
                    }
                }
               
                // Every Push or RemoveEntry through this wrapper is queued, and the caller never
                // sees the service's own return value.
                return new BackGroundThreadPushService((IWindowHistoryPushService)_WHPS);
            }
        }


        /// <summary>
        /// Runs writes on the thread pool; the returned bool only says the work item was queued,
        /// and exceptions in the call are not reported to the caller.
        /// </summary>
        private sealed class BackGroundThreadPushService : IWindowHistoryPushService, IKitServiceService
        {

            private IWindowHistoryPushService Service;

            public BackGroundThreadPushService(IWindowHistoryPushService Service)
            {
                this.Service = Service;
            }

            /// <summary>
            /// The true returned here means only that the work item was queued, not that the entry
            /// was written.
            /// </summary>
            public bool Push(PluginInitInfo CreationInfo, String ReopenID, object[] CtorParams, String Description)
            {
                return System.Threading.ThreadPool.QueueUserWorkItem((a) =>
                    {
                        this.Service.Push(CreationInfo, ReopenID, CtorParams, Description);
                    });
            }    

            public bool RemoveEntry(String ReopenID, TableKey ID)
            {
                return System.Threading.ThreadPool.QueueUserWorkItem((a) =>
                    {
                        this.Service.RemoveEntry(ReopenID,ID);
                    }
                );
            }
        }

        /// <summary>
        /// The push calls cast Service to IWindowHistoryPushService, so the wrapped object must
        /// implement both interfaces, as NoService does.
        /// </summary>
        private sealed class BackGroundThreadHistoryService : IWindowHistoryService, IWindowHistoryPushService, IKitServiceService
        {

            private IWindowHistoryService Service;

            public BackGroundThreadHistoryService(IWindowHistoryService Service)
            {
                this.Service = Service;
            }

            public WrappedWindowHistory GetHistory()
            {
                // Read calls stay synchronous, so the caller gets data back; queued writes may not
                // have completed yet.
                return this.Service.GetHistory();
            }

            /// <summary>
            /// Takes the same lock as the queued StoreHistory. Because every wrapper shares the one
            /// cached service, a set and a store from any wrappers never overlap. GetHistory,
            /// ReadHistory, Push and RemoveEntry do not take this lock.
            /// </summary>
            public bool SetHistory(WrappedWindowHistory History)
            {
                lock (this.Service)
                {
                    return this.Service.SetHistory(History);
                }
            }

            /// <summary>
            /// The caller gets QueueUserWorkItem's result, so a failed store is not reported back.
            /// </summary>
            public bool StoreHistory()
            {
                return System.Threading.ThreadPool.QueueUserWorkItem((a) =>
                {
                    lock (this.Service)
                    {
                        this.Service.StoreHistory();
                    }
                });
            }

            /// <summary>
            /// Runs on the calling thread, like GetHistory, and its bool comes straight from the
            /// service.
            /// </summary>
            public bool ReadHistory()
            {
                return this.Service.ReadHistory();
            }

            /// <summary>
            /// Unlike StoreHistory, this queued call does not lock on Service.
            /// </summary>
            public bool Push(PluginInitInfo CreationInfo, String ReopenID, object[] CtorParams, String Description)
            {
                return System.Threading.ThreadPool.QueueUserWorkItem((a) =>
                {
                    ((IWindowHistoryPushService)this.Service).Push(CreationInfo, ReopenID, CtorParams, Description);
                });
            }


            public bool RemoveEntry(String ReopenID, TableKey ID)
            {
                return System.Threading.ThreadPool.QueueUserWorkItem((a) =>
                {
                    ((IWindowHistoryPushService)this.Service).RemoveEntry(ReopenID, ID);
                }
                );
            }
        }


        /// <summary>
        /// Stands in when no service could be created. Reads return an empty history, and every
        /// other call returns false.
        /// </summary>
        private sealed class NoService : IWindowHistoryService, IWindowHistoryPushService, IKitServiceService
        {
            public WrappedWindowHistory GetHistory()
            {
                // A new empty data set is built on each call, so nothing written into the returned
                // history is kept.
                return new WrappedWindowHistory(new WindowHistoryDataSet());
            }

            public bool SetHistory(WrappedWindowHistory History)
            {
                return false;
            }

            public bool StoreHistory()
            {
                return false;
            }

            public bool ReadHistory()
            {
                return false;
            }

            public bool Push(PluginInitInfo CreationInfo, String ReopenID, object[] CtorParams, String Description)
            {
                return false;
            }


            public bool RemoveEntry(String ReopenID, TableKey ID)
            {
                return false;
            }
        }
    }
}
