/*
 * Serves a data-access service whose database calls first record the calling thread, so that
 * refreshes triggered by those calls can be allowed, denied or moved to the background.
 * UpdateDataSet, ExecuteQuery and the LookUp methods hand the work to Owner while a ThreadRemember
 * is active. HandleRowsForRefresh reads RefreshFlags from that record and runs
 * HandleRowsForRefreshImp either inline or on the thread pool. That method serialises refreshes
 * through RefreshSyncEvent and RefreshSyncRoot, and DoRefresh builds the refresh set, in the
 * course of which FillTable sorts each table's keys into offline and online loads. Dispose runs
 * its teardown asynchronously, under RefreshSyncRoot.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Runtime.Remoting;
using System.Threading;
using System.Threading.Tasks;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.LifetimeServices;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.Communication;
using static IxvoTia.OfficeKit.Plugin.DbManager;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.RemoteLoader;
using IxvoTia.OfficeKit.RemoteLoader.Plugin_Interfaces_and_Attributes;
using IxvoTia.OfficeKit.Remoting;
using IxvoTia.OfficeKit.Remoting.Data;
using SimmoTech.Utils.Data;
using PluginInitInfo = IxvoTia.OfficeKit.RemoteLoader.PluginHostInfo.PluginInitInfo;

namespace IxvoTia.OfficeKit.DataBase
{
	using static System.Diagnostics.Trace;

	partial class DataBaseManager
	{
		protected sealed partial class RefreshService : KITDisposableMarshalByRefObject, IRefreshService
		{
			#region Implementation of IDataBaseManager with Thread-Remembracing

			public bool UpdateDataSet(FastSerializableDataSet theDataSet,
									  DbCallbackMessage[] CallbackHandler,
									  RefreshType Type)
			{
				// The ThreadRemember stays active until the Owner call returns, so RefreshFlags
				// can find this thread while refreshes caused by the update are handled;
				// RefreshType.Auto leaves cb null and RefreshAllowed untouched.
				using (ThreadRemember TR = new ThreadRemember(this))
				{
					CallbackMessages<object> cb = null;
					switch (Type)
					{
						case RefreshType.None:
							TR.RefreshAllowed = false;
							break;
						case RefreshType.EnsureRefresh:
						case RefreshType.DenyRefresh:
							cb = new CallbackMessages<object>(this,
															  (sender, message) =>
															  {
																  bool Accepted = false;
																  if (message is bool)
																  {
																	  Accepted = (bool) message;
																  }
																  // XOR against the answer: EnsureRefresh allows the
																  // refresh only when the message is true, and
																  // DenyRefresh only when it is false. A message that
																  // is not a bool counts as false, so EnsureRefresh
																  // gives false and DenyRefresh gives true.
																  TR.RefreshAllowed = (Type == RefreshType.DenyRefresh) ^ Accepted;
															  }
															 );
							break;
						case RefreshType.Auto:
							break;
					}

					try
					{
						return Owner.UpdateDataSet(theDataSet, CallbackHandler, cb);
					}
					finally
					{
						// The callback is disposed only after Owner.UpdateDataSet has returned, so
						// answers that arrive during the update can still set RefreshAllowed.
						cb?.Dispose();
					}
				}
			}

			public int ExecuteQuery(string query, string message, DbCallbackMessage[] CallbackHandler, params object[] Parameters)
			{
				// Registering the thread here means refreshes caused by this query run with the
				// default RefreshAllowed of the record, not in the background.
				using (new ThreadRemember(this))
				{
					return Owner.ExecuteQuery(query, message, CallbackHandler, Parameters);
				}
			}

			public DataTable LookUp(string DataField, string DataSource, string WhereClause, string OrderByClause, DbCallbackMessage[] CallbackHandler, params object[] Parameters)
			{
				using (new ThreadRemember(this))
				{
					return Owner.LookUp(DataField, DataSource, WhereClause, OrderByClause, CallbackHandler, Parameters);
				}
			}

			public string[] LookUpString(string DataField, string DataSource, string WhereClause, string OrderByClause, DbCallbackMessage[] CallbackHandler, params object[] Parameters)
			{
				using (new ThreadRemember(this))
				{
					return Owner.LookUpString(DataField, DataSource, WhereClause, OrderByClause, CallbackHandler, Parameters);
				}
			}

			public object[] LookUpValue(string DataField, string DataSource, string WhereClause, DbCallbackMessage[] CallbackHandler, params object[] Parameters)
			{
				using (new ThreadRemember(this))
				{
					return Owner.LookUpValue(DataField, DataSource, WhereClause, CallbackHandler, Parameters);
				}
			}

			public int UpdateDataBase(DbCallbackMessage[] CallbackHandler)
			{
				using (new ThreadRemember(this))
				{
					return Owner.UpdateDataBase(CallbackHandler);
				}
			}

			#endregion

			#region Singleton Handling

			public void PerformRefreshFrom(FastSerializableDataSet DataSetForRefresh)
			{
				// Passes this service, so Owner can tell which service the refresh set is meant
				// for.
				Owner.RefreshFrom(DataSetForRefresh, this);
			}

			#endregion

			public Type PluginType => typeof(IRefreshService);

			public void Initialize(PluginInitInfo PluginInit, FrameworksGlobalObjects ObjectBag)
			{
				throw new Exception("The method or operation is not implemented.");
			}

			public bool IsEqual(IPluginEqualityHandling Testee)
			{ return Equals(Testee); }

			public bool IsEqualInstance(IPluginEqualityHandling Testee)
			{ return ReferenceEquals(this, Testee); }

			/// <summary>
			/// Two plugins count as the same type when their PluginType values match, whatever
			/// their runtime classes are.
			/// </summary>
			public bool IsEqualType(IPluginEqualityHandling Testee)
			{ return (Testee is IPlugin) && PluginType == ((IPlugin) Testee).PluginType; }

			public State PluginState => Owner.PluginState;

			/// <summary>
			/// Subscriptions are forwarded to Owner, so handlers receive the owner's state changes
			/// and not changes of this object.
			/// </summary>
			public event PluginStateChangedHandler PluginStateChanged
			{
				add => Owner.PluginStateChanged += value;
				remove => Owner.PluginStateChanged -= value;
			}

			public RemoteEventHandler AddStateChangedEventHandler()
			{
				return Owner.AddStateChangedEventHandler();
			}

			public bool RemoveStateChangedEventHandler(RemoteEventHandler Handler)
			{
				return Owner.RemoveStateChangedEventHandler(Handler);
			}

			#region Dispose Handling

			private event ThreadStart Disposing;

			protected override void Dispose(bool disposing)
			{
				if (!disposed)
				{
					// The flag is set before any teardown, so HandleRowsForRefresh and DoRefresh
					// stop starting new work while the asynchronous teardown below is still
					// running.
					disposed = true;
					if (disposing)
					{
						Disposing?.Invoke();
						// Fields are copied into locals because the teardown nulls several of them
						// while it runs, and it must still reach the lock object, the event, Db
						// and the URI.
						object SyncRoot = RefreshSyncRoot;
						ManualResetEvent mre = RefreshSyncEvent;
						var db = Db;
						var me = this;
						var uri = URI;

						// BeginInvoke runs the teardown on a pool thread, so Dispose returns
						// without waiting for RefreshSyncRoot, which a running refresh may hold.
						ScopedDisposeCodeWrapper().BeginInvoke(null, null);

						ThreadStart ScopedDisposeCodeWrapper()
						{
							return () =>
							{
								RefreshReceiverEnabled = false;

								// Taking the lock makes the teardown wait until any refresh that
								// holds RefreshSyncRoot has finished, so fields are never cleared
								// in the middle of a refresh.
								lock (SyncRoot)
								{
									try
									{
										me.RefreshTree?.Destroy();

										foreach (var x in RequestedRefreshes)
										{
											x.Value.Clear();
										}

										me.RequestedRefreshes.Clear();
										me.RequestedRefreshes = null;

										if (me.RefreshPool != null) me.RefreshPool = null;
										me.Condition = null;
										me.ExtraRefreshCondition = null;
										me.RefreshCallback = null;
										me.OwnerShipInfo = null;
									}
									finally
									{
										// Db is disposed and the factory nulled in finally, so
										// both happen even when clearing the lists throws.
										db.Dispose();
										TraceInformation("RefreshService: DbAccessHelper Disposed");
										me.RefreshFactory = null;
										TraceInformation("RefreshService: RefreshFractory nulled");
									}
								}

								// The event is closed outside the lock; HandleRowsForRefreshImp
								// checks disposed before every wait on it.
								if (mre != null)
								{
									mre.Close();
									TraceInformation("RefreshService: ManualResetEvent Closed");
									me.RefreshSyncEvent = null;
									TraceInformation("RefreshService: ManualResetEvent nulled");
								}

								TraceInformation("RefreshService disposed: {0}", uri);
							};
						}
					}
					else
					{
						// Finalizer path: it only traces that the service was not disposed
						// explicitly, and any exception from reading URI is swallowed.
						try
						{
							string u = URI;
							TraceError("##ERROR##: RefreshService finalizing: {0}", u);
						}
						catch
						{
						}
					}
				}

				base.Dispose(disposing);
			}

			#endregion

			private RefreshFlag RefreshFlags
			{
				get
				{ 
					// Looks for a ThreadRemember entry for the current thread. A remembered thread
					// never gets the background bit and uses the entry's RefreshAllowed; an
					// unknown thread is allowed, and gets the background bit when
					// Owner.IsBackgroundRefresh says so.
					var TR = CallingThread.Find(Testee => ReferenceEquals(Testee.CallingThread, Thread.CurrentThread));
					var IsImmediate = TR == null;
					if (IsImmediate) IsImmediate = Owner.IsBackgroundRefresh(OwnerShipInfo);
					bool IsAllowed = true;
					if (TR != null) IsAllowed = TR.RefreshAllowed;
					// Example: an unknown thread with IsBackgroundRefresh true yields both bits; a
					// remembered thread whose RefreshAllowed is false yields neither bit.
					return (RefreshFlag) (
							   ((IsImmediate && IsAllowed) ? (int) RefreshFlag.BackgroundAllowed : 0) |
							   (IsAllowed ? (int) RefreshFlag.IsRefreshAllowed : 0));
				}
			}

			internal void HandleRowsForRefresh(IDbAccessHelpers Db, RowsForRefreshDictionary RowsForRefresh, bool Success = true)
			{
				if (disposed) return;
				// A null Db falls back to the service's own DbAccessHelper.
				if (Db == null) Db = this.Db;

				var Flags = RefreshFlags;
				switch (Flags)
				{
					case RefreshFlag.NoRefresh:
					case RefreshFlag.IsBackground:
						break;
					case RefreshFlag.IsRefreshAllowed:
						HandleRowsForRefreshImp(Db, RowsForRefresh, false, Success, () => { });
						break;
					// Background path: Db gets a background job and a registered transaction
					// before the work item is queued, so it stays open until DoDispose closes the
					// transaction and disposes it.
					case RefreshFlag.BackgroundAllowed:
						// Set Lock on Db and
						lock (Db)
						{
							Db.RegisterBackgroundJob();
							Db.OpenRegisterTransaction();
						}

						// The job registered here is released by the JobDestroy call inside the
						// InitializationTransactionCall in DoRefreshBackground.
						RowsForRefresh.RegisterJob();
						Action DoDispose = () =>
										   {
											   // Db is released under RefreshSyncRoot so that it
											   // cannot go away in the middle of a refresh: the job
											   // ends its transaction registration and its job on Db
											   // (like the fill of the DataSetFactory); the service
											   // stays for the next refresh until its user disposes it.
											   lock (RefreshSyncRoot)
											   {
												   Db.CloseUnregisterTransaction(true);
												   ((IDisposable) Db).Dispose();
											   }
										   };

						ThreadPool.QueueUserWorkItem(DoRefreshBackground);

						void DoRefreshBackground(object state)
						{
							var OwnsDispose = true;
							try
							{
								// A false return means HandleRowsForRefreshImp has already called
								// DoDispose or passed it on to the task it started, so calling it
								// here as well would release Db twice.
								OwnsDispose = HandleRowsForRefreshImp(Db, RowsForRefresh, true, Success, DoDispose);
							}
							finally
							{
								if (OwnsDispose) DoDispose();

								Db.InitializationTransactionCall(E =>
																 {
																	 RowsForRefresh.JobDestroy();
																	 return null;
																 });
							}
						}

						break;
				}
			}


			/// <summary>
			/// Returns true when the caller still has to release Db with DoDispose, and false when
			/// that was done here or was handed to the background task.
			/// </summary>
			private bool HandleRowsForRefreshImp(IDbAccessHelpers Db, RowsForRefreshDictionary RowsForRefresh, bool Background, bool Success, Action DoDispose)
			{
				lock (HandleRowsForRefreshImpSyncRoot)
				{
					// This waits for the previous refresh to signal, at most 5 × 500 ms, about 2.5
					// s. After that it carries on whether or not the event was set. A refresh that runs after
					// its service was disposed (its list or mask closed, the event closed) ends quietly.
					for (int x = 0; !disposed && RefreshSyncEvent.WaitOne(500, true) == false && x < 5; x++)
					{
					}

					lock (RefreshSyncRoot)
					{
						// With false the caller leaves Db alone: it is released here or by the refresh task.
						if (disposed) { DoDispose(); return false; }
						// The event stays reset while this refresh runs, so the next caller waits
						// in the loop above until Set is called.
						RefreshSyncEvent.Reset();
						// Only the first key of RequestedRefreshes whose first element names a
						// namespace in RowsForRefresh triggers a refresh. When no key matches, the
						// event is set and true is returned without any refresh.
						if (IsBigRefreshSet)
						{
							// eine "BigRefresh-Menge bedeutet, daß wir alle RowsForRefresh aus RequestedRefreshes, die auch hier drin sind, abarbeiten sollen
							foreach (ArrayKey Key in RequestedRefreshes.Keys)
							{
								if (RowsForRefresh.TryGetValue((string) Key[0], out var NMDict))
								{
									if (Background)
									{
										using (var mre = new ManualResetEvent(false))
										{
											// The task sets mre before it takes RefreshSyncRoot,
											// so the caller, which still holds that lock, can
											// return. The task runs only after the caller has left
											// the lock, and from then on it owns DoDispose.
											var BackgroundRefresh =
												new Task(() =>
														 {
															 RowsForRefresh.RegisterJob();
															 try
															 {
																 mre.Set();
																 lock (RefreshSyncRoot)
																 {
																	 // The event is set as the background refresh begins,
																	 // not when it ends, so a waiting caller can continue
																	 // while RefreshSyncRoot is still held.
																	 RefreshSyncEvent.Set();
																	 RefreshPool = RowsForRefresh;
																	 DoRefresh(Db, Success);
																	 RefreshPool = null;
																 }
															 }
															 finally
															 {
																 DoDispose();
																 RowsForRefresh.JobDestroy();
															 }
														 },
														 TaskCreationOptions.LongRunning);

											BackgroundRefresh.Start();
											mre.WaitOne();
										}

										// False, because the task calls DoDispose in its finally
										// block.
										return false;
									}

									RefreshPool = RowsForRefresh;
									DoRefresh(Db, Success);
									RefreshPool = null;

									RefreshSyncEvent.Set();
									return true;
								}
							}
						}
						else
						{
							RefreshPool = RowsForRefresh;
							DoRefresh(Db, Success);
							RefreshPool = null;
						}

						RefreshSyncEvent.Set();
					}
				}

				return true;
			}

			private void DoRefresh(IDbAccessHelpers Db, bool Success)
			{
				// The empty lock waits until any thread still holding Db, such as the registration
				// in HandleRowsForRefresh, has released it.
				lock (Db)
				{
				}

				if (!disposed)
				{
					FastSerializableDataSet RefreshSet = null;
					try
					{
						// RefreshDb is set only while RefreshDataSet runs and is cleared in
						// finally, even if that call throws.
						RefreshDb = Db;

						try
						{
							RefreshSet = RefreshFactory.RefreshDataSet(ref RefreshTree, this);
						}
						finally
						{
							RefreshDb = null;
						}

						if (!disposed)
						{
							Notify(RefreshSet, Success);
						}
					}
					finally
					{
						// Under remoting the set is cleaned up once the notification has been
						// sent; this also happens when Notify throws.
						if (RefreshSet != null && usesRemoting)
						{
							DataSetHelpers.CleanDS(RefreshSet);
						}
					}
				}
			}

			private void Notify(FastSerializableDataSet RefreshSet, bool Success)
			{
				// A set is sent when UpdateRequestedRefreshes reports a change or when empty sets
				// are allowed. The UpdSuccess property tells the receiver whether the update that
				// caused it succeeded.
				if (UpdateRequestedRefreshes(RefreshSet, Success) || AllowEmptyRefreshSets)
				{
					RefreshSet.ExtendedProperties["UpdSuccess"] = Success;
					RefreshCallback.SendMessage(RefreshSet);
				}
			}

			// Holt aus der Datenbank die entsprechenden Zeilen
			internal void FillTable(DataTable dataTable, IRefreshTableHelper TableHelper,
									Dictionary<PrimaryKey, PrimaryKey> RequestedRowKeys,
									Dictionary<PrimaryKey, PrimaryKey> NeededRelationRowsKeys,
									string Condition)
			{
				// BeginLoadData suspends notifications and constraints while rows are added;
				// EndLoadData in finally turns them back on even when loading throws.
				dataTable.BeginLoadData();
				try
				{
					var RowsToBeLoaded_Online      = new List<PrimaryKey>();
					var RowsToBeLoaded_OnlineNew   = new List<PrimaryKey>();
					var RowsToBeLoaded_Offline_Rel = new Stack<PrimaryKey>();
					var RowsToBeLoaded_Offline_New = new Stack<PrimaryKey>();
					var RowsToBeLoaded_Offline_Req = new Stack<PrimaryKey>();
					var RowsToBeLoaded_Offline_Try = new Stack<PrimaryKey>();

					// RefreshPool must already be set by DoRefresh's caller. If it has no rows for
					// this table's namespace, every needed relation key is loaded online.
					if (!RefreshPool.TryGetValue(dataTable.Namespace, out var NMDict))
					{
						// Hier sind alle eigentlich schon erledigt...
						foreach (var NR in NeededRelationRowsKeys.Keys)
						{
							if (!RequestedRowKeys.ContainsKey(NR))
								RowsToBeLoaded_Online.Add(NR);
							else
								RowsToBeLoaded_Online.Add(NR);
						}
					}
					else
					{
						PrimaryKey PK;
						foreach (var X in NMDict)
						{
							PK = X.Key;
							var rows = X.Value;

							// Only the first row of each key is checked, so every key in NMDict
							// must map to at least one row. An added row cannot have been
							// requested before, so its key is dropped from RequestedRowKeys.
							if (rows[0].RowState == DataRowState.Added)
							{
								if (RequestedRowKeys.ContainsKey(PK))
								{
									if (Loader.PublicTrace.TraceError)
									{
										WriteLine("FillTable: -> #Error# Eine neu hinzugefügte Zeile kann nicht zuvor Teil eines anderen DataSets gewesen sein!", sTraceRefreshService);
									}

									RequestedRowKeys.Remove(PK);
								}

								if (NeededRelationRowsKeys.ContainsKey(PK))
								{
									NeededRelationRowsKeys.Remove(PK);
									RowsToBeLoaded_Offline_Rel.Push(PK);
								}
								else RowsToBeLoaded_Offline_New.Push(PK);
							}
							else if (NeededRelationRowsKeys.ContainsKey(PK))
							{
								if (RequestedRowKeys.ContainsKey(PK))
								{
									RowsToBeLoaded_Offline_Req.Push(PK);
									RequestedRowKeys.Remove(PK);
								}
								else RowsToBeLoaded_Offline_Req.Push(PK);

								NeededRelationRowsKeys.Remove(PK);
							}
							else if (RequestedRowKeys.ContainsKey(PK))
							{
								// Requested keys stay in RequestedRowKeys; the try-offline load
								// can still fail and fall back to the online list.
								RowsToBeLoaded_Offline_Try.Push(PK);
							}
							else if (rows[0].Table.ExtendedProperties.ContainsKey("NETWORK"))
							{
								RowsToBeLoaded_Offline_Try.Push(PK);
							}
						}

						// Needed relation keys still left here had no pooled row, so they are
						// loaded online.
						foreach (var NR in NeededRelationRowsKeys)
						{
							RowsToBeLoaded_Online.Add(NR.Key);
						}
					}

					// Stacks are popped last in, first out. Each failed offline load goes to the
					// online list; added rows that fail go to the separate OnlineNew list.
					while (RowsToBeLoaded_Offline_Rel.Count > 0)
					{
						var Key = RowsToBeLoaded_Offline_Rel.Pop();
						if (!AddRefreshedRow_NewLineOffline(dataTable, Key))
						{
							RowsToBeLoaded_Online.Add(Key);
						}
					}

					while (RowsToBeLoaded_Offline_New.Count > 0)
					{
						var Key = RowsToBeLoaded_Offline_New.Pop();
						if (!AddRefreshedRow_NewLineOffline(dataTable, Key, TableHelper))
						{
							RowsToBeLoaded_OnlineNew.Add(Key);
						}
					}

					while (RowsToBeLoaded_Offline_Req.Count > 0)
					{
						var Key = RowsToBeLoaded_Offline_Req.Pop();
						if (!AddRefreshedRow_Offline(dataTable, Key))
						{
							RowsToBeLoaded_Online.Add(Key);
						}
					}

					while (RowsToBeLoaded_Offline_Try.Count > 0)
					{
						var Key = RowsToBeLoaded_Offline_Try.Pop();
						if (!AddRefreshedRow_TryOffline(dataTable, Key))
						{
							RowsToBeLoaded_Online.Add(Key);
						}
					}

					// All keys left over are loaded in one online call, filtered by Condition.
					AddRefreshedRows_Online(dataTable, TableHelper, RowsToBeLoaded_Online, RowsToBeLoaded_OnlineNew, Condition);
				}
				finally
				{
					dataTable.EndLoadData();
				}
			}
		}
	}
}
