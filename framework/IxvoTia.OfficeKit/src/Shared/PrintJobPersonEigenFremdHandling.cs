/*
 * Finds the PersonEigen and PersonFremd supplement tables that are related to the first table of a
 * data set, and keeps those tables and their key columns. It fills them on demand from remote
 * sessions and hands their first row to a print job as system variables under
 * "Dokument.Eigendaten" and "Dokument.Fremddaten". The sessions are static, created on first use
 * and shared by every instance. Static helpers build variable dictionaries by person id or by
 * history id. They also persist the current PersonEigen data as a history row inside a transaction
 * and write the new history id back onto the person record. Destroy releases the tables, so no row
 * lookup may follow it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.RemoteLoader;
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.Remoting.Data;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Data.Conditions.Compare;
using IxvoTia.OfficeKit.Data.Conditions.Logic;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using System.IO;
using IxvoTia.OfficeKit.Printing;
using SimmoTech.Utils.Data;
using static IxvoTia.OfficeKit.Plugin.DbManager;

namespace IxvoTia.OfficeKit.Shared
{
	public sealed class PrintJobPersonEigenFremdHandling
	{
		/// <summary>
		/// Column and table names used when a history row is created and linked back to the person
		/// record.
		/// </summary>
		public const string cPersonEigenHistorieID = "PersonEigenHistorieID";
		public const string tTPersonEigenHistorie = "TPersonEigenHistorie";
		public const string cPersonID = "PersonID";
		public const string tTPerson = "TPerson";
		public const string cTouchDate = "TouchDate";

		private DataColumn _PersonEigenKeyColumn;
		private DataTable _PersonEigen;
		/// <summary>
		/// Relations are matched against this name in the constructor; it is computed once per
		/// process from a new TPersonEigenZusaetze instance.
		/// </summary>
		private static string EigenTableName = new TPersonEigenZusaetze().Name;

		private DataColumn _PersonFremdKeyColumn;
		private DataTable _PersonFremd;
		private static string FremdTableName = new TPersonFremdZusaetze().Name;

		/// <summary>
		/// Serialises the read, insert and update sequence in GetPersistedPersonIDForCurrent across
		/// all instances and threads.
		/// </summary>
		private static object PersitedPersonSyncLock = new object();

		private static DbManager.ISession _PersonFremdSession;

		private static DbManager.ISession _PersonEigenSession;

		private static DbManager.ISession _PersonEigenHistorieSession;

		/// <summary>
		/// True when the row currently in PersonEigen came from a history lookup; GetPersonEigenRow
		/// compares it with the requested kind to decide whether to reload.
		/// </summary>
		private bool PersonEigenHistorieIDApplied = false;

		/// <summary>
		/// Cached PersonEigen person id from the global setting or from the first matching record;
		/// Destroy resets it.
		/// </summary>
		private int? _EigenID = null;

		public PrintJobPersonEigenFremdHandling(FastSerializableDataSet Set)
		  : this(Set, false)
		{ }

		/// <summary>
		/// First searches the parent relations of the first table, where the supplement table is
		/// the parent and the key is the child column in the first table. If neither table is
		/// found, or only one is, it then searches the child relations for the missing ones, where
		/// the key is the parent column in the first table. If several relations point to the same
		/// table, the last one wins. Only relations found through the child search are stacked for
		/// replacement.
		/// </summary>
		public PrintJobPersonEigenFremdHandling(FastSerializableDataSet Set, bool ReplaceRelations)
		{
			// The change state is captured first so that relation edits alone do not leave the set
			// marked as changed.
			bool WasChanged = Set.HasChanges();
			var DataRelations = new Stack<DataRelation>();
			bool foundFremdRelation = false;
			bool foundEigenRelation = false;
			foreach(DataRelation DR in Set.Tables[0].ParentRelations)
			{
				if(DR.ParentTable.TableName.Equals(EigenTableName))
				{
					foundEigenRelation = true;
					_PersonEigenKeyColumn = DR.ChildColumns[0];
					_PersonEigen = DR.ParentTable;
				}
				else if(DR.ParentTable.TableName.Equals(FremdTableName))
				{
					foundFremdRelation = true;
					_PersonFremdKeyColumn = DR.ChildColumns[0];
					_PersonFremd = DR.ParentTable;
				}
			}
			// Backwards search
			if(!(foundEigenRelation || foundFremdRelation))
			{
				foreach(DataRelation DR in Set.Tables[0].ChildRelations)
				{
					if(DR.ChildTable.TableName.Equals(EigenTableName))
					{
						DataRelations.Push(DR);
						_PersonEigenKeyColumn = DR.ParentColumns[0];
						_PersonEigen = DR.ChildTable;
					}
					else if(DR.ChildTable.TableName.Equals(FremdTableName))
					{
						DataRelations.Push(DR);
						_PersonFremdKeyColumn = DR.ParentColumns[0];
						_PersonFremd = DR.ChildTable;
					}
				}
			}
			else if (!foundEigenRelation)
			{
				foreach (DataRelation DR in Set.Tables[0].ChildRelations)
				{
					if (DR.ChildTable.TableName.Equals(EigenTableName))
					{
						DataRelations.Push(DR);
						_PersonEigenKeyColumn = DR.ParentColumns[0];
						_PersonEigen = DR.ChildTable;
					}
				}
			}
			else if (!foundFremdRelation)
			{
				foreach (DataRelation DR in Set.Tables[0].ChildRelations)
				{
					if (DR.ChildTable.TableName.Equals(FremdTableName))
					{
						DataRelations.Push(DR);
						_PersonFremdKeyColumn = DR.ParentColumns[0];
						_PersonFremd = DR.ChildTable;
					}
				}
			}
			// Each relation is rebuilt with its columns swapped, so the supplement table becomes
			// the parent. createConstraints is false, so existing rows are not checked against new
			// unique or foreign key constraints.
			if(ReplaceRelations)
			{
				while(DataRelations.Count > 0)
				{
					DataRelation tmp = DataRelations.Pop();
					Set.Relations.Remove(tmp);
					Set.Relations.Add(new DataRelation(tmp.RelationName, tmp.ChildColumns, tmp.ParentColumns, false));
				}
			}
			// AcceptChanges runs only when the set was clean before, so pending edits the caller
			// already had are not committed here.
			if(!WasChanged && Set.HasChanges())
			{
				Set.AcceptChanges();
			}
		}

		public DataTable PersonEigen{
			get{
				return _PersonEigen;
			}
		}

		public DataTable PersonFremd{
			get{
				return _PersonFremd;
			}
		}

		/// <summary>
		/// A table that the constructor did not find stays null and its variables are skipped. A
		/// history id loads that snapshot instead of the current PersonEigen data.
		/// </summary>
		public void AddToPrintJob(PrintJob PJ, SettingsManager.SettingsDictionaryContainer GlobalSettings, int? PersonEigenHistorieID = null)
		{
			if (PersonEigen != null)
			{
				PrintJobHelpers.AddSystemVars(PJ, "Dokument.Eigendaten", GetPersonEigenRow(PersonEigenHistorieID), GlobalSettings);
			}
			if (PersonFremd != null)
			{
				PrintJobHelpers.AddSystemVars(PJ, "Dokument.Fremddaten", GetPersonFremdRow(), GlobalSettings);
			}
		}
		
		/// <summary>
		/// Each session getter creates a new DbManager plugin for the database selected at first
		/// access. Because the session is cached statically, a later change of
		/// PrincipalAccess.SelectedDataBase does not reach it.
		/// </summary>
		private static DbManager.ISession PersonFremdSession
		{
			get
			{
				if (_PersonFremdSession == null)
				{
					_PersonFremdSession = CreateSession(Loader.GetLocalLoader().CreatePluginInstance("KIT.DataBaseManager.Default", PrincipalAccess.GetMainDbType(), PrincipalAccess.SelectedDataBase) as DbManager,
														OfficeKitHelpers.GetDataSetURI(OfficeKitHelpers.DataSetTarget.grid, Path.Combine(OfficeKitHelpers.GetSharedAssemblyStorageFolder(), "KIT.PersonFremd.OnDemand")));
				}
				return _PersonFremdSession;
			}
		}

		private static DbManager.ISession PersonEigenSession
		{
			get
			{
				if (_PersonEigenSession == null)
				{
					_PersonEigenSession = CreateSession(Loader.GetLocalLoader().CreatePluginInstance("KIT.DataBaseManager.Default", PrincipalAccess.GetMainDbType(), PrincipalAccess.SelectedDataBase) as DbManager,
														OfficeKitHelpers.GetDataSetURI(OfficeKitHelpers.DataSetTarget.grid, Path.Combine(OfficeKitHelpers.GetSharedAssemblyStorageFolder(), "KIT.PersonEigen.OnDemand")));
				}
				return _PersonEigenSession;
			}
		}

		private static DbManager.ISession PersonEigenHistorieSession
		{
			get
			{
				if (_PersonEigenHistorieSession == null)
				{
					_PersonEigenHistorieSession = CreateSession(Loader.GetLocalLoader().CreatePluginInstance("KIT.DataBaseManager.Default", PrincipalAccess.GetMainDbType(), PrincipalAccess.SelectedDataBase) as DbManager,
																OfficeKitHelpers.GetDataSetURI(OfficeKitHelpers.DataSetTarget.grid, Path.Combine(OfficeKitHelpers.GetSharedAssemblyStorageFolder(), "KIT.PersonEigenHistorie.OnDemand")));
				}
				return _PersonEigenHistorieSession;
			}
		}

		private static FastSerializableDataSet GetPersonFremdDataSetOnDemand(int FremdID)
		{
			return PersonFremdSession.GetDataSet(new EQUAL<int>(new FULLYQUALIFIEDFIELD<int>("[TPersonFremdZusaetze].[PersonID]"), new LITERAL<int>(FremdID)));
		}

		/// <summary>
		/// When the local table is empty, the remote record is looked up by the key taken from the
		/// first table. Its first row is imported, so the next call is served locally.
		/// </summary>
		public DataRow GetPersonFremdRow()
		{
			if(PersonFremd.Rows.Count == 0)
			{
				int PersonID_Fremd = GetPersonID_Fremd();

				using(FastSerializableDataSet Remote = PersonFremdSession.GetDataSet(new EQUAL<int>(new FULLYQUALIFIEDFIELD<int>("[TPersonFremdZusaetze].[PersonID]"), new LITERAL<int>(PersonID_Fremd))))
				{
					if(Remote.Tables[0].Rows.Count > 0)
					{
						PersonFremd.ImportRow(Remote.Tables[0].Rows[0]);
					}
					// With no remote match, a new row is returned without being added to the
					// table, so every later call queries the remote session again.
					if (PersonFremd.Rows.Count == 0)
					{
						DataRow dr = PersonFremd.NewRow();
						RefreshLandLangIfNeeded(dr);
						return dr;
					}
					else
					{
						// The LandLang lookup runs on every return path, including rows that are
						// already cached.
						RefreshLandLangIfNeeded(PersonFremd.Rows[0]);
						return PersonFremd.Rows[0];
					}
				}
			}
			else
			{
				RefreshLandLangIfNeeded(PersonFremd.Rows[0]);
				return PersonFremd.Rows[0];
			}
		}

		/// <summary>
		/// Only runs when both columns exist and Land is not "DE" (compared case-insensitively).
		/// LandLang then gets the Bezeichnung of the first lookup row whose Kuerzel equals Land.
		/// With no match, LandLang keeps its value.
		/// </summary>
		public void RefreshLandLangIfNeeded(DataRow dr)
		{
			if (dr.Table.Columns.Contains("Land") && dr.Table.Columns.Contains("LandLang"))
			{
				string Land = dr["Land"].ToString();
				if (string.Compare(Land, "DE", true) != 0)
				{
					string statement_land =
@"SELECT TPersonLand_LookUp.Bezeichnung, TPersonLand_LookUp.Kuerzel FROM TPersonLand_LookUp WHERE (TPersonLand_LookUp.Kuerzel)= '{0}'";
					DataTable dtLand = new DataTable("dtLand");
					using (IDbAccessHelpers dbm = DbManager.CreateMainDbAccess("PJ_EFH"))
					{
						// Single quotes are doubled so the code stays inside the SQL string
						// literal; for example O'X becomes O''X.
						dbm.FillTable(dtLand, string.Format(statement_land, Land.Replace("'", "''")));
						if ((dtLand != null) && (dtLand.Rows.Count > 0))
						{
							dr["LandLang"] = dtLand.Rows[0]["Bezeichnung"];
						}
					}
				}
			}
		}

		/// <summary>
		/// In both relation directions the key column belongs to the first table, so this reads
		/// that table's first row. It throws when that table has no rows, and the stored value must
		/// be an int. Null or DBNull yields 0.
		/// </summary>
		private int GetPersonID_Fremd()
		{
			object value = _PersonFremdKeyColumn.Table.Rows[0][_PersonFremdKeyColumn];
			if (value != null && !(value is DBNull))
			{
				return (int)value;
			}
			return 0;
		}

		/// <summary>
		/// Uses its own short-lived session on the given DbManager and counts only persons whose
		/// Geloescht is 0. The session is disposed before the result is returned.
		/// </summary>
		public static bool ExistsPersonEigenDataSet(DbManager DBM, int EigenID)
		{
			using (var ses = DbManager.CreateSession(DBM, OfficeKitHelpers.GetDataSetURI(OfficeKitHelpers.DataSetTarget.grid, Path.Combine(OfficeKitHelpers.GetSharedAssemblyStorageFolder(), "KIT.PersonEigen.OnDemand"))))
			{
				var ds = ses.GetDataSet(new AND(new EQUAL<int>(new FULLYQUALIFIEDFIELD<int>("[TPerson].[Geloescht]"), new LITERAL<int>(0)),
											   new EQUAL<int>(new FULLYQUALIFIEDFIELD<int>("[TPersonEigenZusaetze].[PersonID]"), new LITERAL<int>(EigenID))));
				return (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0);
				
			}

		}

		private static FastSerializableDataSet GetPersonEigenDataSetOnDemand(int EigenID)
		{
			return PersonEigenSession.GetDataSet(new EQUAL<int>(new FULLYQUALIFIEDFIELD<int>("[TPersonEigenZusaetze].[PersonID]"), new LITERAL<int>(EigenID)));
		}

		private static FastSerializableDataSet GetPersonEigenHistorieDataSetOnDemand(int EigenHistorieID)
		{
			return PersonEigenHistorieSession.GetDataSet(new EQUAL<int>(new FULLYQUALIFIEDFIELD<int>("[TPersonEigenHistorie].[PersonEigenHistorieID]"), new LITERAL<int>(EigenHistorieID)));
		}

		/// <summary>
		/// Reloads when the table is empty, or when the requested kind (history or current) differs
		/// from the kind loaded. For example, a call with history id 5 loads that snapshot, and a
		/// following call with null reloads the current data. A different history id on its own
		/// does not trigger a reload.
		/// </summary>
		public DataRow GetPersonEigenRow(int? PersonEigenHistorieID)
		{
			if(PersonEigen.Rows.Count == 0 ||
				(PersonEigenHistorieID.HasValue && !PersonEigenHistorieIDApplied) ||
				(!PersonEigenHistorieID.HasValue && PersonEigenHistorieIDApplied))
			{
				FastSerializableDataSet Remote;
				if (!PersonEigenHistorieID.HasValue)
				{
					int PersonID_Eigen = GetPersonID_Eigen();
					Remote = GetPersonEigenDataSetOnDemand(PersonID_Eigen);
				}
				else
				{
					Remote = GetPersonEigenHistorieDataSetOnDemand(PersonEigenHistorieID.Value);
				}
				// The remote set is disposed once its row has been copied into PersonEigen by
				// ImportRow.
				using (Remote)
				{
					// Clearing first keeps at most one row, so Rows[0] is always the record just
					// loaded.
					PersonEigen.Rows.Clear();
					if (Remote.Tables[0].Rows.Count > 0)
					{
						PersonEigen.ImportRow(Remote.Tables[0].Rows[0]);
						// The flag changes only when a row was imported; if nothing was found, it
						// keeps its earlier value.
						PersonEigenHistorieIDApplied = PersonEigenHistorieID.HasValue;
					}
					// With no data found the user is told, and a detached empty row is returned so
					// that printing can go on with blank variables instead of failing.
					if (PersonEigen.Rows.Count == 0)
					{
						MessageBox.Show("Keine Eigenpersonen Daten gefunden!");
						return PersonEigen.NewRow();

					}
					return PersonEigen.Rows[0];
				}
			}
			else
			{
				return PersonEigen.Rows[0];
			}
		}

		/// <summary>
		/// The setting is read once and cached. A missing value or -1 falls back to the first
		/// non-deleted person of the fixed type filtered in GetFirstPersonEigenOnDemand.
		/// </summary>
		private int GetPersonID_Eigen()
		{
			if (_EigenID == null)
			{
				_EigenID = (int?)SettingsManager.GetSetting(SettingsManager.GlobalSetting.Reference_EigeneDaten);
			}
			if (_EigenID == null || _EigenID == -1)
			{
				var DBM = Loader.GetLocalLoader().CreatePluginInstance("KIT.DataBaseManager.Default", PrincipalAccess.GetMainDbType(), PrincipalAccess.SelectedDataBase) as DbManager;
				var ds = GetFirstPersonEigenOnDemand(DBM);
				// A non-int value gives null here, and the cast on the return line then throws, as
				// does an empty result set on this line.
				_EigenID = ds.Tables[0].Rows [0] [cPersonID] as int?;
			}
			return (int)_EigenID;
		}

		/// <summary>
		/// Uses a top session limited to one row. Disposing the session at the end of the using
		/// block leaves the returned data set for the caller to dispose.
		/// </summary>
		public static FastSerializableDataSet GetFirstPersonEigenOnDemand(DbManager DBM)
		{
			using (var ses = DbManager.CreateTopSession(DBM, OfficeKitHelpers.GetDataSetURI(OfficeKitHelpers.DataSetTarget.grid, Path.Combine(OfficeKitHelpers.GetSharedAssemblyStorageFolder(), "KIT.PersonEigen.OnDemand"))))
			{
				var ds = ses.GetDataSet(new AND(new EQUAL<int>(new FULLYQUALIFIEDFIELD<int>(new TPerson().Name, "Geloescht"), new LITERAL<int>(0)),
											   new EQUAL<int>(new FULLYQUALIFIEDFIELD<int>(new TPerson().Name, "PersonTyp_FixedChoiceID"), new LITERAL<int>(7))), 1);
				return ds;
			}
		}

		/// <summary>
		/// Returns null when no row is found or when AddSystemVarsImpl reports false.
		/// </summary>
		public static Dictionary<string, object> GetEigenDatenDic(int EigenID, SettingsManager.SettingsDictionaryContainer GlobalSettings)
		{
			using (var Remote = GetPersonEigenDataSetOnDemand(EigenID))
			{
				if (Remote != null && Remote.Tables.Count > 0 && Remote.Tables[0].Rows.Count > 0)
				{
					var row = Remote.Tables[0].Rows[0];
					var dic = new Dictionary<string, object>();

					if (PrintJobHelpers.AddSystemVarsImpl(dic, "Dokument.Eigendaten", row, GlobalSettings))
					{
						return dic;
					}
				}
				return null;
			}
		}

		public static Dictionary<string, object> GetEigenHistorieDatenDic(int EigenHistorieID, SettingsManager.SettingsDictionaryContainer GlobalSettings)
		{
			using (var Remote = GetPersonEigenHistorieDataSetOnDemand(EigenHistorieID))
			{
				if (Remote != null && Remote.Tables.Count > 0 && Remote.Tables[0].Rows.Count > 0)
				{
					var row = Remote.Tables[0].Rows[0];
					var dic = new Dictionary<string, object>();

					if (PrintJobHelpers.AddSystemVarsImpl(dic, "Dokument.Eigendaten", row, GlobalSettings))
					{
						return dic;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// The dictionary, possibly null, replaces any earlier "Dokument.Eigendaten" entry in
		/// ExtraSettings. The history id, when given, takes precedence over EigenID.
		/// </summary>
		public static void AddEigenDatenDic2PrintJob(int EigenID, int? EigenHistorieID, PrintJob PJ, SettingsManager.SettingsDictionaryContainer GlobalSettings)
		{
			Dictionary<string, object> EigenDic;
			if(EigenHistorieID.HasValue)
			{
				EigenDic = GetEigenHistorieDatenDic(EigenHistorieID.Value, GlobalSettings);
			}
			else
			{
				EigenDic = GetEigenDatenDic(EigenID, GlobalSettings);
			}
			PJ.ExtraSettings["Dokument.Eigendaten"] = EigenDic;
		}

		/// <summary>
		/// The variables are written straight into PJ, so on success the returned dictionary is
		/// empty; callers can only use it as a found or not-found signal.
		/// </summary>
		public static Dictionary<string, object> GetFremdDatenDic(PrintJob PJ, int FremdID, SettingsManager.SettingsDictionaryContainer GlobalSettings)
		{
			using (var Remote = GetPersonFremdDataSetOnDemand(FremdID))
			{
				if (Remote != null && Remote.Tables.Count > 0 && Remote.Tables[0].Rows.Count > 0)
				{
					var row = Remote.Tables[0].Rows[0];
					var dic = new Dictionary<string, object>();

					if (PrintJobHelpers.AddSystemVars(PJ, "Dokument.Fremddaten", row, GlobalSettings))
					{
						return dic;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Returns the history id already stored on the current PersonEigen record when it is an
		/// int. Otherwise it inserts a new history row copied from that record, links it by
		/// updating TPerson.PersonEigenHistorieID for PersonID, and returns the new id. Returns
		/// null when no current record exists, or on failure when throwExceptions is false.
		/// </summary>
		public static int? GetPersistedPersonIDForCurrent(int PersonID, bool throwExceptions = true)
		{
			lock (PersitedPersonSyncLock)
				using (var CD = GetPersonEigenDataSetOnDemand(PersonID))
				{
					var cdValue = CD.Tables[0].Rows.Count > 0 ? CD.Tables[0].Rows[0][cPersonEigenHistorieID] : null;
					if (cdValue is int)
					{
						return (int)cdValue;
					}
					else
					{
						// The always-false condition returns no rows, which gives an empty table
						// with the history schema to load into.
						using (var SnapShot = PersonEigenHistorieSession.GetDataSet(CONST_LITERAL.FALSE_BOOL))
						{
							DataTable TP = CD.Tables[0];
							if (TP.Rows.Count > 0)
							{
								var values = TP.Rows[0].ItemArray;
								// Every value except the last is copied positionally, so the first
								// columns of the history table must line up with the current
								// record's columns; a 20-column record fills the first 19 history
								// columns.
								object[] _values = new object[values.Length - 1];
								Array.Copy(values, _values, values.Length - 1);
								// With acceptChanges false the new row stays in the Added state,
								// so UpdateDataTable inserts it.
								DataRow TPH = SnapShot.Tables[0].LoadDataRow(_values, false);

								using (var dbm = DbManager.CreateMainDbAccess("PersHist"))
								{

									dbm.OpenTransaction();
									try
									{

										int? ID = null;

										// The callback captures the primary key generated by the
										// insert; if it is not an int, ID stays null and the
										// transaction is rolled back.
										dbm.UpdateDataTable(TPH.Table, TPH.Table.ExtendedProperties["SELECT"] as string, (s, e) => { ID = e.DbPrimaryKeyAfterInsert as int?; });

										if (ID.HasValue)
										{
											int AmountOfUpdates = dbm.UpdateData(tTPerson, $"WHERE [{cPersonID}] = {PersonID.ToString()}", new[] { cPersonEigenHistorieID }, new object[] { ID.Value });

											// Zero updated rows means the person record was not
											// linked. The new id is attached to the exception
											// data, and the rollback removes the insert.
											if (AmountOfUpdates < 1)
											{
												throw new InvalidDataException("PersonEigen Historie konnte nicht erzeugt werden")
												{
													Data = { ["Proposed PersitedID"] = ID.Value }
												};
											}
										}
										else
										{
											throw new InvalidDataException("PersonEigen Historie konnte nicht erzeugt werden");
										}
										dbm.CloseTransaction(true);
										return ID;
									}
									catch (Exception ex)
									{
										// Rolls back, writes the debug information to a log file,
										// and then either rethrows the error wrapped or returns
										// null.
										dbm.CloseTransaction(false);
										ErrorHandler.WriteMessageFileToLog("EigenPersitierung.err", $"Persistierung für PersonID {PersonID}:{Environment.NewLine}{Environment.NewLine}{ErrorHandler.GetDebugInfo(ex)}");
										if (throwExceptions)
										{
											throw new InvalidDataException("Historisierung der eigenen Firmendaten fehlgeschlagen.", ex);
										}
										else
										{
											return null;
										}
									}
								}
							}
						}
					}
				}
			return null;
		}

		/// <summary>
		/// Works on the first row of the first table only. Rows that already carry an int history
		/// id are left as they are; otherwise the id from GetPersistedPersonIDForCurrent is stored,
		/// or DBNull when it returns null. Persistence errors propagate because throwExceptions
		/// keeps its default.
		/// </summary>
		public static void PersistPersonEigen(FastSerializableDataSet dataSet, string ColumnName_PersonEigenID = null, string ColumnName_PersonEigenHistorieID = null)
		{
			if (string.IsNullOrEmpty(ColumnName_PersonEigenHistorieID)) { ColumnName_PersonEigenHistorieID = cPersonEigenHistorieID; }
			if (string.IsNullOrEmpty(ColumnName_PersonEigenID)) { ColumnName_PersonEigenID = cPersonID; }

			var TPH1 = dataSet.Tables[0].Rows[0];
			if(TPH1[ColumnName_PersonEigenHistorieID] is int)
			{
				return;
			}

			int? persistedID = GetPersistedPersonIDForCurrent((int)TPH1[ColumnName_PersonEigenID]);
			TPH1[ColumnName_PersonEigenHistorieID] = persistedID.HasValue ? persistedID.Value : (object)DBNull.Value;
		}

		/// <summary>
		/// A table that belongs to a FastSerializableDataSet is released by disposing that whole
		/// set, which is the set passed to the constructor, including its first table. After
		/// Destroy, AddToPrintJob skips both tables, while direct row getters would fail on the
		/// null tables.
		/// </summary>
		public void Destroy()
		{
			if (PersonEigen != null)
			{
				if (PersonEigen.DataSet != null)
				{
					if (PersonEigen.DataSet is FastSerializableDataSet)
					{
						(PersonEigen.DataSet as FastSerializableDataSet).Dispose();
					}
					else
					{
						DataSetHelpers.CleanDS(PersonEigen.DataSet);
					}
				}
				else
				{
					DataSetHelpers.CleanDT(PersonEigen);
				}
				_PersonEigen = null;
			}
			if (PersonFremd != null)
			{
				if (PersonFremd.DataSet != null)
				{
					if (PersonFremd.DataSet is FastSerializableDataSet)
					{
						(PersonFremd.DataSet as FastSerializableDataSet).Dispose();
					}
					else
					{
						DataSetHelpers.CleanDS(PersonFremd.DataSet);
					}
				}
				else
				{
					DataSetHelpers.CleanDT(PersonFremd);
				}
				_PersonFremd = null;
			}
			_EigenID = null;
			_PersonEigenKeyColumn = null;
			_PersonFremdKeyColumn = null;
		}
	}
}
