/*
 * Reads, writes and resets configuration blobs kept in database tables, where each blob is keyed
 * by an access string, a major/minor/build version and one key row of user, computer profile,
 * security level and company key hash. Callers choose a DbConfigLevel. The matching
 * Get…KeyConditions method turns that level into filter terms, and these are joined with the
 * access string and, where given, the version into one ALL condition. That condition runs through
 * one of several lazily created sessions, each with its own sort order, so the first row returned
 * is the one that wins. All database work is wrapped in ConfigAccessSession, which
 * reference-counts a single shared connection through Open and Close. SetConfigDataSet writes
 * changed DataSets back and throws DataException when the write fails.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using SimmoTech.Utils.Data;
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.OfficeKit.RemoteLoader;
using System.Diagnostics;
using IxvoTia.OfficeKit.Security;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Plugin;
using System.IO;
using System.DirectoryServices.AccountManagement;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.OfficeKit.Data.Conditions.Sorting;
using IxvoTia.OfficeKit.Data.Conditions.Logic;
using IxvoTia.OfficeKit.Data.Conditions.Compare;

namespace IxvoTia.OfficeKit.Memento
{
	/// <summary>
	/// Grundlegende Klasse die den Zugriff auf Konfigurationsdaten vornimmt.
	/// </summary>
	public static class ConfigAccess
	{
		#region internal definitions
		#region private static datasets

		/// <summary>
		/// Names of the remote datasets that the sessions below load; the grid URI for each is
		/// built by OfficeKitHelpers.GetDataSetURI when a session is first created.
		/// </summary>
		internal const string DbConfigAccessDataSet = "Plugins/KIT.ConfigurationAccess.Memento";
		internal const string DbConfigAccessDeleteDataSet = "Plugins/KIT.ConfigurationAccessDelete.Memento";
		internal const string DbConfigAccessKeysDataSet = "Plugins/KIT.ConfigurationAccessKeys.Memento";

		/// <summary>
		/// Table, column and relation names used both in SQL conditions and in DataTable
		/// expressions such as Parent(relation).column, so renaming one here must match the dataset
		/// schema.
		/// </summary>
		internal const string ConfigStringTable = "TConfigAccessString";
		internal const string ConfigStringField = "AccessString";
		internal const string ConfigStringTableID = "ConfigAccessStringID";
		internal const string ConfigDataTable = "TConfigData";
		internal const string ConfigDataField = "Data";
		internal const string ConfigDataVersionMajor = "VersionMajor";
		internal const string ConfigDataVersionMinor = "VersionMinor";
		internal const string ConfigDataVersionBuild = "VersionRevision";
		internal const string ConfigDataBackup = "Backup";
		internal const string ConfigKeyTable = "TConfigAccessLevelKeys";
		internal const string ConfigKeyTableID = "ConfigAccessLevelKeysID";
		internal const string ConfigKeyLevel = "SecurityLevel";
		internal const string ConfigKeyUser = "UserID";
		internal const string ConfigKeyRelation = "TConfigData_TConfigAccessLevelKeys";
		internal const string ConfigStringRelation = "TConfigData_TConfigAccessString";
		internal const string colCompanyKeyHash = "CompanyKeyHash";

		/// <summary>
		/// Table-qualified columns used to build typed conditions and sort orders; the key columns
		/// live in the key table, the version and Backup columns in the data table.
		/// </summary>
		internal static FULLYQUALIFIEDFIELD<int> UserID = new FULLYQUALIFIEDFIELD<int>(ConfigKeyTable, ConfigKeyUser);
		internal static FULLYQUALIFIEDFIELD<int> ComputerProfileID = new FULLYQUALIFIEDFIELD<int>(ConfigKeyTable, "ComputerProfileID");
		internal static FULLYQUALIFIEDFIELD<int> SecurityLevel = new FULLYQUALIFIEDFIELD<int>(ConfigKeyTable, ConfigKeyLevel);
		internal static FULLYQUALIFIEDFIELD<byte[]> CompanyKeyHash = new FULLYQUALIFIEDFIELD<byte[]>(ConfigKeyTable, colCompanyKeyHash);
		internal static FULLYQUALIFIEDFIELD<string> ConfigString = new FULLYQUALIFIEDFIELD<string>(ConfigStringTable, ConfigStringField);
		internal static FULLYQUALIFIEDFIELD<int> VersionMajor = new FULLYQUALIFIEDFIELD<int>(ConfigDataTable, ConfigDataVersionMajor);
		internal static FULLYQUALIFIEDFIELD<int> VersionMinor = new FULLYQUALIFIEDFIELD<int>(ConfigDataTable, ConfigDataVersionMinor);
		internal static FULLYQUALIFIEDFIELD<int> VersionBuild = new FULLYQUALIFIEDFIELD<int>(ConfigDataTable, ConfigDataVersionBuild);
		internal static FULLYQUALIFIEDFIELD<int> Backup = new FULLYQUALIFIEDFIELD<int>(ConfigDataTable, ConfigDataBackup);

		/// <summary>
		/// Newest major/minor first, then the highest UserID, so a user-bound row beats a row with
		/// UserID -1 at the same version; lower Backup values come before higher ones, then the
		/// newest build.
		/// </summary>
		static SORT VersionUserSorting = new SORT(new SqlConditionObjectArray<Sorting>(new DESC<int>(VersionMajor), new DESC<int>(VersionMinor), new DESC<int>(UserID), new ASC<int>(Backup), new DESC<int>(VersionBuild)));
		/// <summary>
		/// Same keys as VersionUserSorting, but UserID comes first, so any row of the highest user
		/// wins even over a newer major/minor version of a lower one.
		/// </summary>
		static SORT UserVersionSorting = new SORT(new SqlConditionObjectArray<Sorting>(new DESC<int>(UserID), new DESC<int>(VersionMajor), new DESC<int>(VersionMinor), new ASC<int>(Backup), new DESC<int>(VersionBuild)));
		/// <summary>
		/// Groups the rows by access string for batch reads; inside one string, the highest UserID
		/// and then the newest build come first.
		/// </summary>
		static SORT AccessStringSorting = new SORT(new SqlConditionObjectArray<Sorting>(new ASC<string>(ConfigString), new DESC<int>(UserID), new DESC<int>(VersionBuild), new ASC<int>(Backup)));
		#endregion
		#endregion

		/// <summary>
		/// Number of live ConfigAccessSession instances holding the shared Db connection; the
		/// connection is closed only when this count drops back to zero.
		/// </summary>
		static int ConnectionOpenCount = 0;
		static object SyncLock = new object();

		#region connection management

		/// <summary>
		/// Opens the connection only for the first caller; later callers just raise the count. When
		/// Db.Open returns false on that first call, the count stays at zero, so the next Open
		/// tries again.
		/// </summary>
		internal static void Open()
		{
			bool NeedClose = false;
			// Open reads and raises the count without taking SyncLock, while Close changes it
			// under the lock.
			if (ConnectionOpenCount == 0)
			{
				NeedClose = !Db.Open();
			}
			if (!NeedClose)
				ConnectionOpenCount++;
		}

		/// <summary>
		/// Lowers the count under SyncLock and closes the connection when the count reaches zero; a
		/// call while the count is already zero does nothing, so the count never goes negative.
		/// </summary>
		internal static void Close()
		{
			lock (SyncLock)
			{
				if (ConnectionOpenCount > 0)
				{
					// Prefix decrement: with a count of 1 this yields 0 and closes Db; with a
					// count of 3 it yields 2 and the connection stays open.
					if (--ConnectionOpenCount == 0)
					{
						Db.Close(true);
					}
				}
			}
		}
		#endregion

		#region UserID properties
		/// <summary>
		/// Computed again on every get; rows stored with this hash are treated as not bound to a
		/// company key by every level except CompanyKey.
		/// </summary>
		internal static byte[] EmptyCompanyKeyHash
		{
			get
			{
				return CryptingHelpers.CreateSHAHash(new byte[0]);
			}
		}

		/// <summary>
		/// Returns the current identity's CompanyKey bytes as they are, and these are compared with
		/// the CompanyKeyHash column in the CompanyKey filters.
		/// </summary>
		internal static byte[] CurrentCompanyKeyHash
		{
			get
			{
				return PrincipalAccess.CurrentIdentity.CompanyKey;
			}
		}
		#endregion

		#region private static clients

		static DbManager dataBaseManager;
		/// <summary>
		/// Created on first use from the local loader plugin with the main database type and the
		/// selected database; the as cast leaves null if the plugin is not a DbManager, and a null
		/// result is tried again on the next get.
		/// </summary>
		private static DbManager DataBaseManager
		{
			get
			{
				if (dataBaseManager == null)
				{
					dataBaseManager = Loader.GetLocalLoader().CreatePluginInstance("KIT.DataBaseManager.Default", new object[] { PrincipalAccess.GetMainDbType(), PrincipalAccess.SelectedDataBase }) as DbManager;
				}
				return dataBaseManager;
			}
		}

		static IDbAccessHelpers _Db;
		/// <summary>
		/// One access helper for the whole class, named after the current AppDomain so its
		/// connection can be told apart; Open, Close and SetConfigDataSet all go through this same
		/// instance.
		/// </summary>
		private static IDbAccessHelpers Db
		{
			get
			{
				if (_Db == null)
				{
					_Db = PrincipalAccess.CreateDbAccessHelper("Cnfg:" + AppDomain.CurrentDomain.FriendlyName);
				}
				return _Db;
			}
		}

		static DbManager.ITopSession topVersionUserSession;
		/// <summary>
		/// Top session over the config dataset sorted by VersionUserSorting; used for reads, where
		/// the newest version must win before the user.
		/// </summary>
		internal static DbManager.ITopSession TopVersionUserSession
		{
			get
			{
				if (topVersionUserSession == null)
				{
					topVersionUserSession = DbManager.CreateTopSession(Db, DataBaseManager, OfficeKitHelpers.GetDataSetURI(OfficeKitHelpers.DataSetTarget.grid, DbConfigAccessDataSet), VersionUserSorting);
					topVersionUserSession.MaxRowCount = int.MinValue;
				}
				return topVersionUserSession;
			}
		}

		static DbManager.ITopSession topUserVersionSession;
		/// <summary>
		/// Top session over the same dataset sorted by UserVersionSorting; used for writes, so the
		/// row of the user is found even when a newer global version exists.
		/// </summary>
		internal static DbManager.ITopSession TopUserVersionSession
		{
			get
			{
				if (topUserVersionSession == null)
				{
					topUserVersionSession = DbManager.CreateTopSession(Db, DataBaseManager, OfficeKitHelpers.GetDataSetURI(OfficeKitHelpers.DataSetTarget.grid, DbConfigAccessDataSet), UserVersionSorting);
					topUserVersionSession.MaxRowCount = int.MinValue;
				}
				return topUserVersionSession;
			}
		}

		static DbManager.ITopSession deleteTopUserVersionSession;
		/// <summary>
		/// Same sort as TopUserVersionSession but over the delete dataset, which ResetConfig loads
		/// before it removes rows.
		/// </summary>
		internal static DbManager.ITopSession DeleteTopUserVersionSession
		{
			get
			{
				if (deleteTopUserVersionSession == null)
				{
					deleteTopUserVersionSession = DbManager.CreateTopSession(Db, DataBaseManager, OfficeKitHelpers.GetDataSetURI(OfficeKitHelpers.DataSetTarget.grid, DbConfigAccessDeleteDataSet), UserVersionSorting);
					deleteTopUserVersionSession.MaxRowCount = int.MinValue;
				}
				return deleteTopUserVersionSession;
			}
		}

		static DbManager.ISession allSession;
		/// <summary>
		/// Plain session sorted by AccessStringSorting; used for batch reads and writes that return
		/// many access strings at once.
		/// </summary>
		internal static DbManager.ISession AllSession
		{
			get
			{
				if (allSession == null)
				{
					allSession = DbManager.CreateSession(Db, DataBaseManager, OfficeKitHelpers.GetDataSetURI(OfficeKitHelpers.DataSetTarget.grid, DbConfigAccessDataSet), AccessStringSorting);
					allSession.MaxRowCount = int.MinValue;
				}
				return allSession;
			}
		}
		#endregion
		#region DataSet access
		/// <summary>
		/// Liest ein gespeichertes DataSet aus der Datenbank.
		/// </summary>
		/// <param name="ConfigName">Name der Einstellung für die diese Daten gelten sollen.</param>
		/// <param name="Level">Art des Zugriffs</param>
		/// <param name="Version">die zu verwendende Version</param>
		/// <returns>DataSet mit den Einstellungen.</returns>
		internal static FastSerializableDataSet GetReadConfigDataSet(string ConfigName, DbConfigLevel Level, Version Version)
		{
			// The filter is the level's read key terms plus an exact access-string match (sent as
			// a parameter) plus the major/minor match; Version must not be null here, unlike in
			// the batch methods.
			SqlConditionObject<bool> FilterCondition = new ALL(new SqlConditionObjectArray<bool>(new List<SqlConditionObject<bool>>(GetReadKeyConditions(Level))
				{
					new EQUAL<string>(ConfigString, new PARAMETER<string>(ConfigName)),
					GetVersionCondition(Version)
				}.ToArray()));

			// Because the top session sorts by VersionUserSorting, a user row and a global row of
			// the same 2.1 version both match under the User level, and the user row comes first.
			return GetConfigDataSet(TopVersionUserSession, FilterCondition);
		}

		/// <summary>
		/// Only Major and Minor are compared; the build number is left to the sort orders and to
		/// GetInfos, so versions 2.1.3 and 2.1.9 select the same rows.
		/// </summary>
		internal static SqlConditionObject<bool> GetVersionCondition(Version Version)
		{
			return new ALL(
				new SqlConditionObjectArray<bool>(
					new EQUAL<int>(VersionMajor, new LITERAL<int>(Version.Major)),
					new EQUAL<int>(VersionMinor, new LITERAL<int>(Version.Minor))
				));
		}

		/// <summary>
		/// Liest ein gespeichertes DataSet aus der Datenbank.
		/// </summary>
		/// <param name="ConfigName">Name der Einstellung für die diese Daten gelten sollen.</param>
		/// <param name="Level">Art des Zugriffs</param>
		/// <param name="Version">die zu verwendende Version</param>
		/// <returns>DataSet mit den Einstellungen.</returns>
		internal static FastSerializableDataSet GetWriteConfigDataSet(string ConfigName, DbConfigLevel Level, Version Version)
		{
			// No version term is added, so the UserVersionSorting session decides by user first
			// and then by the newest major/minor.
			SqlConditionObject<bool> FilterCondition = new ALL(new SqlConditionObjectArray<bool>(new List<SqlConditionObject<bool>>(GetWriteKeyConditions(Level)) { new EQUAL<string>(ConfigString, new PARAMETER<string>(ConfigName)) }.ToArray()));
			return GetConfigDataSet(TopUserVersionSession, FilterCondition);
		}

		/// <summary>
		/// Liest ein gespeichertes DataSet aus der Datenbank.
		/// </summary>
		/// <param name="ConfigName">Name der Einstellung für die diese Daten gelten sollen.</param>
		/// <param name="Level">Art des Zugriffs</param>
		/// <param name="Version">die zu verwendende Version</param>
		/// <returns>DataSet mit den Einstellungen.</returns>
		internal static FastSerializableDataSet GetDeleteConfigDataSet(string ConfigName, DbConfigLevel Level, Version Version)
		{
			// Same filter as GetWriteConfigDataSet, run against the delete dataset.
			SqlConditionObject<bool> FilterCondition = new ALL(new SqlConditionObjectArray<bool>(new List<SqlConditionObject<bool>>(GetWriteKeyConditions(Level)) { new EQUAL<string>(ConfigString, new PARAMETER<string>(ConfigName)) }.ToArray()));
			return GetConfigDataSet(DeleteTopUserVersionSession, FilterCondition);
		}

		/// <summary>
		/// Liest den jeweils aktuelle Benutzer/Rechte/Recher/CompanyKey-Konfiguration aus der DB, wenn die eigenschaft AllAccessStrings gefüllt ist!
		/// </summary>
		/// <param name="AccessStrings">das gewünschte AccessString</param>
		/// <param name="Level">Art des Zugriffs</param>
		/// <param name="Version">versionsspezifische Auswahl</param>
		/// <returns>DataSet mit den Einstellungen.</returns>
		internal static FastSerializableDataSet GetConfigBatchReadDataSet(LITERAL<string>[] AccessStrings, DbConfigLevel Level, Version Version)
		{
			// Starts from the read key terms of the level; the access-string and version terms are
			// appended below, and ALL joins every term.
			System.Collections.Generic.List<SqlConditionObject<bool>> Conditions = new System.Collections.Generic.List<SqlConditionObject<bool>>(GetReadKeyConditions(Level));

			if (AccessStrings.Length > 0)
			{
				Conditions.Add(new IN<string>(ConfigString, new SqlConditionObjectArray<string>(AccessStrings)));

			}
			else
			{
				// An empty list adds a constant false term instead of an empty IN list, so the
				// query still runs and returns no data rows.
				Conditions.Add(CONST_LITERAL.FALSE_BOOL);
			}

			// A null Version leaves out the major/minor term, so rows of every version come back
			// and the caller has to pick among them, as GetInfos does.
			if (Version != null)
			{
				Conditions.Add(GetVersionCondition(Version));
			}

			SqlConditionObject<bool> cndRTRN = new ALL(new SqlConditionObjectArray<bool>(Conditions.ToArray()));

			return GetConfigDataSet(AllSession, cndRTRN);
		}

		/// <summary>
		///  Zeigt das zum aktuellen Benutzer/Rechte/Rechner/CompanyKey-Konfiguration aus der DB, wenn die eigenschaft AllAccessStrings gefüllt ist!
		/// </summary>
		/// <param name="AccessStrings">das gewünschte AccessString</param>
		/// <param name="Level">Art des Zugriffs</param>
		/// <param name="Version">versionsspezifische Auswahl</param>
		/// <returns>DataSet mit den Einstellungen.</returns>
		internal static FastSerializableDataSet GetConfigBatchWriteDataSet(LITERAL<string>[] AccessStrings, DbConfigLevel Level, Version Version)
		{
			// Same build-up as the batch read, but with the write key terms, so for User only the
			// current user's rows and for CompanyKey only the current key's rows match.
			List<SqlConditionObject<bool>> Conditions = new List<SqlConditionObject<bool>>(GetWriteKeyConditions(Level));

			if (AccessStrings.Length > 0)
			{
				Conditions.Add(new IN<string>(ConfigString, new SqlConditionObjectArray<string>(AccessStrings)));
			}
			else
			{
				Conditions.Add(CONST_LITERAL.FALSE_BOOL);
			}

			if (Version != null)
			{
				Conditions.Add(GetVersionCondition(Version));
			}

			ALL cndRTRN = new ALL(new SqlConditionObjectArray<bool>(Conditions.ToArray()));

			return GetConfigDataSet(AllSession, cndRTRN);
		}

		/// <summary>
		/// Asks a top session for rows with the argument 1 while holding SyncLock; the session's
		/// sort order decides which rows come first.
		/// </summary>
		internal static FastSerializableDataSet GetConfigDataSet(DbManager.ITopSession Session, SqlConditionObject<bool> Condition)
		{
			// The session object keeps the shared connection open during the query and hands it
			// back on dispose, even when GetDataSet throws.
			using (new ConfigAccessSession())
			{
				lock (SyncLock)
				{
					return Session.GetDataSet(Condition, 1);
				}
			}
		}

		/// <summary>
		/// Runs the condition on a plain session with null as the second argument; this overload
		/// does not take SyncLock.
		/// </summary>
		internal static FastSerializableDataSet GetConfigDataSet(DbManager.ISession Session, SqlConditionObject<bool> Condition)
		{
			using (new ConfigAccessSession())
			{
				return Session.GetDataSet(Condition, null);
			}
		}

		/// <summary>
		/// Writes a changed DataSet back. When it has no added rows, each table is updated by hand
		/// inside a registered transaction; when it has added rows, the whole set goes to
		/// DataBaseManager.UpdateDataSet.
		/// </summary>
		internal static void SetConfigDataSet(FastSerializableDataSet DS)
		{
			using (new ConfigAccessSession())
			{
				bool Result = true;
				if (!ConfigDataSetContainsNewRows(DS))
				{
					// Row-update callback: on the first row error it marks the write as failed and
					// tells the adapter to skip the remaining rows; the loop condition then stops
					// before the next table.
					EventHandler<DbAccessHelpers.KITRowUpdatedEventArgs> OnRowUpdated = (sender, e) =>
					{
						if (e.EventArgs.Status == UpdateStatus.ErrorsOccurred)
						{
							Result = false;
							e.EventArgs.Status = UpdateStatus.SkipAllRemainingRows;
							if (Debugger.IsAttached)
								Debugger.Break();
						}
					};
					lock (SyncLock)
					{
						// Db.Open returns a state that Db.Close gets back in the finally below, so
						// the connection ends in the state it had before this write.
						bool OldState = Db.Open();
						try
						{
							// Becomes true only when the table loop ends without an exception; a
							// row error that stops the loop still sets it, while a thrown
							// exception leaves it false for CloseUnregisterTransaction.
							bool ClosereadOnlyTransaction = false;
							Db.OpenRegisterTransaction();
							try
							{
								// Walks from the last table to the first, so Tables[0], the data
								// table with relations to the other tables, is updated last.
								for (int I = DS.Tables.Count; (I > 0) && Result; )
								{
									System.Data.DataTable Table = DS.Tables[--I];
									// Rebuilds the command from the table's SELECT extended
									// property: everything before the last " from " (found
									// case-insensitively) is kept and FROM [TableName] is
									// appended; for example "SELECT a, b FROM x JOIN y" becomes
									// "SELECT a, b FROM [TConfigData]". A missing property or a
									// query without " from " throws here.
									string Query = (string)Table.ExtendedProperties[(object)"SELECT"];
									int fromPos = Query.ToLower().LastIndexOf(" from ");
									Query = Query.Substring(0, fromPos);
									Query = string.Format("{0} FROM [{1}]", Query, Table.TableName);
									Db.UpdateDataTable(Table, Query, new DbAccessHelpers.KITRowUpdatedEventHandler(OnRowUpdated));
								}
								ClosereadOnlyTransaction = true;
							}
							finally
							{
								Db.CloseUnregisterTransaction(ClosereadOnlyTransaction);
							}
						}
						finally
						{
							Db.Close(OldState);
						}
					}
				}
				else
				{
					// New rows go through the database manager, which reports success as a bool
					// instead of through the row callback.
					Result = DataBaseManager.UpdateDataSet(DS);
				}
				if (!Result && Debugger.IsAttached)
					Debugger.Break();
				// A write that did not go through reaches the caller as an error, like an
				// exception of the database, so no caller takes the data as saved or reset.
				if (!Result)
					throw new DataException("Die Konfiguration konnte nicht in die Datenbank geschrieben werden!");
			}
		}

		/// <summary>
		/// Returns true as soon as any table has a row in the Added state; modified or deleted rows
		/// alone give false and send the write down the table-by-table path.
		/// </summary>
		private static bool ConfigDataSetContainsNewRows(FastSerializableDataSet DS)
		{
			foreach (DataTable Table in DS.Tables)
			{
				if (Table.Select(null, null, DataViewRowState.Added).Length > 0)
				{
					return true;
				}
			}
			return false;
		}
		#endregion

		#region special configuration transactions

		#region AccessRights table access
		/// <summary>
		///  ermöglicht Lesezugriff auf die AccessRights-Keys
		/// </summary>
		internal static DataTable GetReadAccessKeys(DbConfigLevel Level)
		{
			// Loads only the key rows allowed for the level, with no access-string or version
			// term; returns the first table, or null when the session returns no DataSet.
			using (new ConfigAccessSession())
			{
				SqlConditionObject<bool> FilterCondition = new ALL(new SqlConditionObjectArray<bool>(GetReadKeyConditions(Level)));
				FastSerializableDataSet DS = AccessKeySession.GetDataSet(FilterCondition, null);
				if (DS == null)
					return null;
				else
					return DS.Tables[0];
			}
		}

		/// <summary>
		///  ermöglicht Schreibzugriff auf die AccessRights-Keys
		/// </summary>
		internal static DataTable GetWriteAccessKeys(DbConfigLevel Level)
		{
			// Like GetReadAccessKeys but with the narrower write terms, so for User only the
			// current user's key rows are returned.
			using (new ConfigAccessSession())
			{
				SqlConditionObject<bool> FilterCondition = new ALL(new SqlConditionObjectArray<bool>(GetWriteKeyConditions(Level)));
				FastSerializableDataSet DS = AccessKeySession.GetDataSet(FilterCondition, null);
				if (DS == null)
					return null;
				else
					return DS.Tables[0];
			}
		}

		static DbManager.ISession accessKeySession;
		/// <summary>
		/// Created on first use over the keys dataset with no sort order.
		/// </summary>
		internal static DbManager.ISession AccessKeySession
		{
			get
			{
				if (accessKeySession == null)
				{
					accessKeySession = DbManager.CreateSession(Db, DataBaseManager, OfficeKitHelpers.GetDataSetURI(OfficeKitHelpers.DataSetTarget.grid, DbConfigAccessKeysDataSet), SORT.Empty);
				}
				return accessKeySession;
			}
		}

		/// <summary>
		/// Read filters per level. -1 is the value a column holds when the level does not use it,
		/// so Global needs -1 everywhere and the empty company key hash. User also accepts UserID
		/// -1, so shared rows are read too. AccessRightsLevel accepts every level up to the
		/// caller's, and CompanyKey accepts the empty hash as well as the current one.
		/// </summary>
		internal static SqlConditionObject<bool>[] GetReadKeyConditions(DbConfigLevel Level)
		{
			switch (Level)
			{
				case DbConfigLevel.Global:
					return new SqlConditionObject<bool>[] 
					{
						new EQUAL<int>(UserID, new LITERAL<int>(-1)),
						new EQUAL<int>(ComputerProfileID, new LITERAL<int>(-1)),
						new EQUAL<int>(SecurityLevel, new LITERAL<int>(-1)),
						new EQUAL<byte[]>(CompanyKeyHash, new PARAMETER<byte[]>(EmptyCompanyKeyHash))
					};
				case DbConfigLevel.User:
					return new SqlConditionObject<bool>[] 
					{
						new OR(new EQUAL<int>(UserID, new LITERAL<int>(-1)), new EQUAL<int>(UserID, new LITERAL<int>(PrincipalAccess.CurrentIdentity.BenutzerID))),
						new EQUAL<int>(ComputerProfileID, new LITERAL<int>(-1)),
						new EQUAL<int>(SecurityLevel, new LITERAL<int>(-1)),
						new EQUAL<byte[]>(CompanyKeyHash, new PARAMETER<byte[]>(EmptyCompanyKeyHash))
					};
				case DbConfigLevel.AccessRightsLevel:
					return new SqlConditionObject<bool>[] 
					{
						new EQUAL<int>(UserID, new LITERAL<int>(-1)), 
						new EQUAL<int>(ComputerProfileID, new LITERAL<int>(-1)), 
						new LESSOREQUAL<int>(SecurityLevel, new LITERAL<int>(PrincipalAccess.GetSecurityLevel())),
						new EQUAL<byte[]>(CompanyKeyHash, new PARAMETER<byte[]>(EmptyCompanyKeyHash)) 
					};
				// Unlike User, ComputerProfile reads match only the current profile and do not
				// fall back to rows with -1.
				case DbConfigLevel.ComputerProfile:
					return new SqlConditionObject<bool>[] 
					{
						new EQUAL<int>(UserID, new LITERAL<int>(-1)),
						new EQUAL<int>(ComputerProfileID, new LITERAL<int>(PrincipalAccess.CurrentIdentity.ComputerProfileID)), 
						new EQUAL<int>(SecurityLevel, new LITERAL<int>(-1)),
						new EQUAL<byte[]>(CompanyKeyHash, new PARAMETER<byte[]>(EmptyCompanyKeyHash))
					};
				case DbConfigLevel.CompanyKey:
					return new SqlConditionObject<bool>[] 
					{
						new EQUAL<int>(UserID, new LITERAL<int>(-1)),
						new EQUAL<int>(ComputerProfileID, new LITERAL<int>(-1)), 
						new EQUAL<int>(SecurityLevel, new LITERAL<int>(-1)),
						new OR(new EQUAL<byte[]>(CompanyKeyHash, new PARAMETER<byte[]>(EmptyCompanyKeyHash)), new EQUAL<byte[]>(CompanyKeyHash, new PARAMETER<byte[]>(CurrentCompanyKeyHash)))
					};
				// Any other value, such as ComputerID, ends here; the format string prints only
				// the level ({1}), and the newline argument goes unused.
				default:
					throw new NotSupportedException(string.Format("Der Konfigurations-Zugriffslevel {1} wird noch nicht unterstützt!", Environment.NewLine, Level));
			}
		}
		/// <summary>
		/// Write filters match one key exactly, with no fallback to the shared -1 or empty-hash
		/// rows, except AccessRightsLevel, which still accepts every level up to the caller's.
		/// </summary>
		internal static SqlConditionObject<bool>[] GetWriteKeyConditions(DbConfigLevel Level)
		{
			switch (Level)
			{
				case DbConfigLevel.Global:
					return new SqlConditionObject<bool>[] 
					{
						new EQUAL<int>(UserID, new LITERAL<int>(-1)),
						new EQUAL<int>(ComputerProfileID, new LITERAL<int>(-1)),
						new EQUAL<int>(SecurityLevel, new LITERAL<int>(-1)),
						new EQUAL<byte[]>(CompanyKeyHash, new PARAMETER<byte[]>(EmptyCompanyKeyHash))
					};
				case DbConfigLevel.User:
					return new SqlConditionObject<bool>[] 
					{
						new EQUAL<int>(UserID, new LITERAL<int>(PrincipalAccess.CurrentIdentity.BenutzerID)),
						new EQUAL<int>(ComputerProfileID, new LITERAL<int>(-1)), 
						new EQUAL<int>(SecurityLevel, new LITERAL<int>(-1)),
						new EQUAL<byte[]>(CompanyKeyHash, new PARAMETER<byte[]>(EmptyCompanyKeyHash))
					};
				case DbConfigLevel.AccessRightsLevel:
					return new SqlConditionObject<bool>[] 
					{
						new EQUAL<int>(UserID, new LITERAL<int>(-1)), 
						new EQUAL<int>(ComputerProfileID, new LITERAL<int>(-1)), 
						new LESSOREQUAL<int>(SecurityLevel, new LITERAL<int>(PrincipalAccess.GetSecurityLevel())),
						new EQUAL<byte[]>(CompanyKeyHash, new PARAMETER<byte[]>(EmptyCompanyKeyHash))
					};
				case DbConfigLevel.ComputerProfile:
					return new SqlConditionObject<bool>[] 
					{
						new EQUAL<int>(UserID, new LITERAL<int>(-1)),
						new EQUAL<int>(ComputerProfileID, new LITERAL<int>(PrincipalAccess.CurrentIdentity.ComputerProfileID)), 
						new EQUAL<int>(SecurityLevel, new LITERAL<int>(-1)),
						new EQUAL<byte[]>(CompanyKeyHash, new PARAMETER<byte[]>(EmptyCompanyKeyHash))
					};
				case DbConfigLevel.CompanyKey:
					return new SqlConditionObject<bool>[] 
					{
						new EQUAL<int>(UserID, new LITERAL<int>(-1)),
						new EQUAL<int>(ComputerProfileID, new LITERAL<int>(-1)), 
						new EQUAL<int>(SecurityLevel, new LITERAL<int>(-1)),
						new EQUAL<byte[]>(CompanyKeyHash, new PARAMETER<byte[]>(CurrentCompanyKeyHash))
					};
				default:
					throw new NotSupportedException(string.Format("Der Konfigurations-Zugriffslevel {1} wird noch nicht unterstützt!", Environment.NewLine, Level));
			}
		}
		/// <summary>
		/// Same level rules without any company key term, for filtering rows already loaded into a
		/// DataSet; CompanyKey therefore falls back to the all -1 row. For every level the terms
		/// are the same as those of GetWriteKeyConditionsFromDataSet.
		/// </summary>
		internal static SqlConditionObject<bool>[] GetReadKeyConditionsFromDataSet(DbConfigLevel Level)
		{
			switch (Level)
			{
				case DbConfigLevel.Global:
					return new SqlConditionObject<bool>[] 
					{
						new EQUAL<int>(UserID, new LITERAL<int>(-1)),
						new EQUAL<int>(ComputerProfileID, new LITERAL<int>(-1)),
						new EQUAL<int>(SecurityLevel, new LITERAL<int>(-1))
					};
				case DbConfigLevel.User:
					return new SqlConditionObject<bool>[] 
					{
						new EQUAL<int>(UserID, new LITERAL<int>(PrincipalAccess.CurrentIdentity.BenutzerID)),
						new EQUAL<int>(ComputerProfileID, new LITERAL<int>(-1)), 
						new EQUAL<int>(SecurityLevel, new LITERAL<int>(-1))
					};
				case DbConfigLevel.AccessRightsLevel:
					return new SqlConditionObject<bool>[] 
					{
						new EQUAL<int>(UserID, new LITERAL<int>(-1)), 
						new EQUAL<int>(ComputerProfileID, new LITERAL<int>(-1)), 
						new LESSOREQUAL<int>(SecurityLevel, new LITERAL<int>(PrincipalAccess.GetSecurityLevel()))
					};
				case DbConfigLevel.ComputerProfile:
					return new SqlConditionObject<bool>[] 
					{
						new EQUAL<int>(UserID, new LITERAL<int>(-1)),
						new EQUAL<int>(ComputerProfileID, new LITERAL<int>(PrincipalAccess.CurrentIdentity.ComputerProfileID)), 
						new EQUAL<int>(SecurityLevel, new LITERAL<int>(-1))
					};
				case DbConfigLevel.CompanyKey:
					return new SqlConditionObject<bool>[] 
					{
						new EQUAL<int>(UserID, new LITERAL<int>(-1)),
						new EQUAL<int>(ComputerProfileID, new LITERAL<int>(-1)), 
						new EQUAL<int>(SecurityLevel, new LITERAL<int>(-1))
					};
				default:
					throw new NotSupportedException(string.Format("Der Konfigurations-Zugriffslevel {1} wird noch nicht unterstützt!", Environment.NewLine, Level));
			}
		}


		/// <summary>
		/// Same terms as GetReadKeyConditionsFromDataSet for each level, including User matching
		/// only the current user.
		/// </summary>
		internal static SqlConditionObject<bool>[] GetWriteKeyConditionsFromDataSet(DbConfigLevel Level)
		{
			switch (Level)
			{
				case DbConfigLevel.Global:
					return new SqlConditionObject<bool>[] 
					{
						new EQUAL<int>(UserID, new LITERAL<int>(-1)),
						new EQUAL<int>(ComputerProfileID, new LITERAL<int>(-1)),
						new EQUAL<int>(SecurityLevel, new LITERAL<int>(-1))
					};
				case DbConfigLevel.User:
					return new SqlConditionObject<bool>[] 
					{
						new EQUAL<int>(UserID, new LITERAL<int>(PrincipalAccess.CurrentIdentity.BenutzerID)),
						new EQUAL<int>(ComputerProfileID, new LITERAL<int>(-1)), 
						new EQUAL<int>(SecurityLevel, new LITERAL<int>(-1))
					};
				case DbConfigLevel.AccessRightsLevel:
					return new SqlConditionObject<bool>[] 
					{
						new EQUAL<int>(UserID, new LITERAL<int>(-1)), 
						new EQUAL<int>(ComputerProfileID, new LITERAL<int>(-1)), 
						new LESSOREQUAL<int>(SecurityLevel, new LITERAL<int>(PrincipalAccess.GetSecurityLevel()))
					};
				case DbConfigLevel.ComputerProfile:
					return new SqlConditionObject<bool>[] 
					{
						new EQUAL<int>(UserID, new LITERAL<int>(-1)),
						new EQUAL<int>(ComputerProfileID, new LITERAL<int>(PrincipalAccess.CurrentIdentity.ComputerProfileID)), 
						new EQUAL<int>(SecurityLevel, new LITERAL<int>(-1))
					};
				case DbConfigLevel.CompanyKey:
					return new SqlConditionObject<bool>[] 
					{
						new EQUAL<int>(UserID, new LITERAL<int>(-1)),
						new EQUAL<int>(ComputerProfileID, new LITERAL<int>(-1)), 
						new EQUAL<int>(SecurityLevel, new LITERAL<int>(-1))
					};
				default:
					throw new NotSupportedException(string.Format("Der Konfigurations-Zugriffslevel {1} wird noch nicht unterstützt!", Environment.NewLine, Level));
			}
		}


		#endregion AccessRights table access

		#region internal Config functions

		/// <summary>
		/// Looks up the ID of the access-string row whose text equals ConfigName; the name is
		/// rendered as a literal into the WHERE text. It returns -1 when no row is found, when the
		/// table is null or when the first cell is not an int, while errors of LookUp itself
		/// propagate.
		/// </summary>
		internal static int GetAccessNameID(string ConfigName)
		{
			StringBuilder cmd = new StringBuilder();
			List<object> parameters = new List<object>();
			// Render writes the condition text into cmd and any values into parameters, which are
			// then passed to LookUp with the text.
			new EQUAL<string>(ConfigString, new LITERAL<string>(ConfigName)).Render<WHERE_RenderingAttribute>(cmd, parameters, null);
			DataTable accessName = DataBaseManager.LookUp(ConfigStringTableID, ConfigStringTable, cmd.ToString(), null, null, parameters.ToArray());
			try
			{
				if ((accessName != null) && accessName.Rows.Count > 0)
				{
					return (int)accessName.Rows[0][0];
				}
			}
			catch { }
			return -1;
		}

		/// <summary>
		/// Values for a new key row, in the order 1, UserID, ComputerProfileID, SecurityLevel,
		/// company key hash, with -1 and the empty hash for the dimensions the level does not use.
		/// </summary>
		internal static object[] GetWriteKeyObjects(DbConfigLevel Level)
		{
			switch (Level)
			{
				case DbConfigLevel.Global:
					// Global keys are handed out only when the direct caller's method is declared
					// in ConfigDeploymentManager; any other caller gets a SecurityException.
					if (new StackTrace().GetFrame(1).GetMethod().DeclaringType != typeof(ConfigDeploymentManager))
					{
						throw new System.Security.SecurityException("Sie haben kein Recht auf Keys für globale Konfiguration zuzugreifen!");
					}
					return new object[] { 1, -1, -1, -1, EmptyCompanyKeyHash };
				case DbConfigLevel.User:
					return new object[] { 1, PrincipalAccess.CurrentIdentity.BenutzerID, -1, -1, EmptyCompanyKeyHash };
				case DbConfigLevel.AccessRightsLevel:
					return new object[] { 1, -1, -1, PrincipalAccess.GetSecurityLevel(), EmptyCompanyKeyHash };
				case DbConfigLevel.ComputerProfile:
					return new object[] { 1, -1, PrincipalAccess.CurrentIdentity.ComputerProfileID, -1, EmptyCompanyKeyHash };
				case DbConfigLevel.CompanyKey:
					return new object[] { 1, -1, -1, -1, CurrentCompanyKeyHash };
				default:
					throw new NotSupportedException(string.Format("Der Konfigurations-Zugriffslevel {1} wird noch nicht unterstützt!", Environment.NewLine, Level));
			}
		}

		/// <summary>
		/// Picks the winning blob for one access string out of a batch DataSet and reports its
		/// version. It returns false, with Data and Version null, when no row matches or any cast
		/// fails.
		/// </summary>
		internal static bool GetInfos(FastSerializableDataSet ConfigsForPack, string ConfigAccessString, out byte[] Data, out Version Version)
		{
			DataTable ConfigTable = ConfigsForPack.Tables[0];
			// Computed columns copy the security level, user and access string from the parent
			// rows, so Select can filter and sort on them; Columns.Add is outside the try, so a
			// name clash throws to the caller.
			DataColumn sortingLevel = ConfigTable.Columns.Add("LevelSorting", typeof(int), string.Format("Parent({0}).{1}", ConfigKeyRelation, ConfigKeyLevel));
			DataColumn sortingUser = ConfigTable.Columns.Add("UserSorting", typeof(int), string.Format("Parent({0}).{1}", ConfigKeyRelation, ConfigKeyUser));
			DataColumn filter = ConfigTable.Columns.Add("BatchFilter", typeof(string), string.Format("Parent({0}).{1}", ConfigStringRelation, ConfigStringField));
			try
			{
				// The access string is put between quotes in the filter expression, so a quote
				// inside it breaks the expression, lands in the catch and yields false.
				DataRow[] packs = ConfigTable.Select(string.Format("BatchFilter = '{0}'", ConfigAccessString),
					string.Format("{0} DESC, {1} DESC, UserSorting DESC, LevelSorting DESC, Backup ASC, {2} DESC", ConfigDataVersionMajor, ConfigDataVersionMinor, ConfigDataVersionBuild));
				// With no matching row this throws IndexOutOfRangeException, which the catch turns
				// into a false result.
				DataRow LastConfigData = packs[0];
				Data = (byte[])LastConfigData[ConfigDataField];
				if (packs.Length > 1)
				{
					int versionMajor = (int)LastConfigData[ConfigDataVersionMajor];
					int versionMinor = (int)LastConfigData[ConfigDataVersionMinor];
					int versionBuild = (int)LastConfigData[ConfigDataVersionBuild];
					// For a user-bound winner, the build is raised to the highest build among the
					// following rows of the same major/minor: a user row 1.2.5 followed by a
					// global row 1.2.9 yields the user's data with Version 1.2.9.
					if ((int)LastConfigData["UserSorting"] != -1)
					{
						for (int i = 1; (i < packs.Length) && (versionMajor == (int)packs[i][ConfigDataVersionMajor]) && (versionMinor == (int)packs[i][ConfigDataVersionMinor]); i++)
						{
							int buildNr = (int)packs[i][ConfigDataVersionBuild];
							if (versionBuild < buildNr)
							{
								versionBuild = buildNr;
							}
						}
					}
					Version = new Version(versionMajor, versionMinor, versionBuild);
				}
				else
				{
					Version = new Version((int)LastConfigData[ConfigDataVersionMajor], (int)LastConfigData[ConfigDataVersionMinor], (int)LastConfigData[ConfigDataVersionBuild]);
				}
				return true;
			}
			catch
			{
				Data = null;
				Version = null;
				return false;
			}
			finally
			{
				// Removing the helper columns in finally leaves the table's schema as it was for
				// the next call, whether the lookup worked or not.
				ConfigTable.Columns.Remove(sortingLevel);
				ConfigTable.Columns.Remove(sortingUser);
				ConfigTable.Columns.Remove(filter);
			}
		}

		#endregion
		#endregion

		#region public functions


		/// <summary>
		///  setzt eines Konfiguration auf die Stand-Werte (Backup-Daten) zurück
		/// </summary>
		/// <param name="ConfigName">Name/Key der Konfiguration.</param>
		/// <param name="ConfigLevel">Konfigurationsebene.</param>
		/// <param name="AssemblyName">die in den ConfigurationsLayer anzuwendende Version</param>
		public static void ResetConfig(string path, string ConfigName, DbConfigLevel ConfigLevel, System.Reflection.AssemblyName AssemblyName)
		{
			// A null AssemblyName becomes new Version(), which is 0.0, so the delete dataset is
			// asked for with version 0.0.
			ResetConfig(path, ConfigName, ConfigLevel, AssemblyName != null ? AssemblyName.Version : new System.Version());
		}

		/// <summary>
		///  setzt eines Konfiguration auf die Stand-Werte (Backup-Daten) zurück
		/// </summary>
		/// <param name="ConfigName">Name/Key der Konfiguration.</param>
		/// <param name="ConfigLevel">Konfigurationsebene.</param>
		/// <param name="Version">die in den ConfigurationsLayer anzuwendende Version</param>
		internal static void ResetConfig(string path, string ConfigName, DbConfigLevel ConfigLevel, Version Version)
		{
			// Resets one configuration. ComputerID is not stored in the database: the file at path
			// is deleted when it exists. Every other level loads the delete dataset, deletes the
			// rows that match the ISNULL condition on Backup and writes the deletions back.
			using (new ConfigAccessSession())
			{
				if (ConfigLevel == DbConfigLevel.ComputerID)
				{
					if (Debugger.IsAttached)
						Debugger.Break();
					if (!string.IsNullOrEmpty(path) && File.Exists(path))
						File.Delete(path);
				}
				else
				{
					using (FastSerializableDataSet DeleteConfigSet = GetDeleteConfigDataSet(ConfigName, ConfigLevel, Version))
					{
						System.Data.DataTable DataTable = DeleteConfigSet.Tables[0];

						List<object> values = new List<object>();
						StringBuilder cmd = new StringBuilder();
						// Renders the condition as DataTable expression text so it can be passed
						// to DataTable.Select instead of to SQL.
						new ISNULL<int>(Backup).Render<EXPRESSION_RenderingAttribute>(cmd, values, null);

						DataRow[] resetRows = DataTable.Select(cmd.ToString());
						// Nothing is written when no row matches, so a reset of a configuration
						// without such rows makes no database call.
						if (resetRows.Length > 0)
						{
							foreach (DataRow Row in resetRows)
							{
								Row.Delete();
							}
							// The set now holds only deleted rows, so SetConfigDataSet takes the
							// table-by-table path and throws DataException if a row fails.
							SetConfigDataSet(DeleteConfigSet);
						}
					}
				}
			}
		}

		/// <summary>
		///  liest alle zur Zeit verfügbaren Konfigurationen in einem bestimmten ConfigurationsSet
		/// </summary>
		/// <param name="ConfigSet">das zu untersuchende ConfigurationsSet</param>
		/// <returns>die verfügbaren ConfigurationsStrings</returns>
		internal static string[] GetAvailableAccessStrings(FastSerializableDataSet ConfigSet)
		{
			// Returns the access strings of the set in ascending order; a DBNull value becomes a
			// null entry because of the as cast, and a set without the string table throws.
			DataTable ConfigString = ConfigSet.Tables[ConfigStringTable];
			DataRow[] AccessRows = ConfigString.Select(null, ConfigStringField);
			string[] RTRN = new string[AccessRows.Length];
			DataColumn Field = ConfigString.Columns[ConfigStringField];
			for (int i = 0; i < AccessRows.Length; i++)
			{
				RTRN[i] = AccessRows[i][Field] as string;
			}
			return RTRN;
		}
		#endregion

		#region internal helpers
		/// <summary>
		///  liest die derzeit aktuellste Konfiguration auf Grund der Versionsangabe
		/// </summary>
		/// <param name="ConfigSet">das zu untersuchende ConfigurationsSet</param>
		/// <param name="AccessString">die Konfiguration für die die Datenzeile gesucht wird</param>
		/// <returns>die aktuellste Datenzeile der Konfiguration</returns>
		internal static DataRow GetNewestConfigDataRow(FastSerializableDataSet ConfigSet, string AccessString)
		{
			// Picks the row with the newest major/minor for an access string, with the highest
			// security level breaking ties; unlike GetInfos it ignores user, Backup and build.
			// With no match it throws IndexOutOfRangeException to the caller.
			DataTable ConfigTable = ConfigSet.Tables[0];
			DataColumn sortingLevel = ConfigTable.Columns.Add("Sorting", typeof(int), string.Format("Parent({0}).SecurityLevel", ConfigKeyRelation));
			DataColumn filter = ConfigTable.Columns.Add("BatchFilter", typeof(string), string.Format("Parent({0}).AccessString", ConfigStringRelation));
			try
			{
				string sort = string.Format("[{0}] DESC, [{1}] DESC, [Sorting] DESC", ConfigDataVersionMajor, ConfigDataVersionMinor);
				DataRow[] packs = ConfigTable.Select(string.Format("BatchFilter = '{0}'", AccessString), sort);
				if (packs.Length == 0)
				{
					throw new IndexOutOfRangeException(string.Format("Daten für {0} sind nicht verfügbar!", AccessString));
				}
				return packs[0];
			}
			finally
			{
				// The helper columns are removed again before the caller gets the row; the row
				// stays in the table and keeps its stored columns.
				ConfigTable.Columns.Remove(sortingLevel);
				ConfigTable.Columns.Remove(filter);
			}
		}
		#endregion

		/// <summary>
		/// Scope object around database work: construction calls ConfigAccess.Open, and Dispose or
		/// the finalizer calls ConfigAccess.Close once.
		/// </summary>
		public sealed class ConfigAccessSession : IDisposable
		{
			bool disposed = false;

			public ConfigAccessSession()
			{
				try
				{
					// Reading Db creates the helper on first use; a null helper or any error from
					// Open is only traced and never thrown, so the work that follows runs even
					// without a counted connection.
					if (Db != null) ConfigAccess.Open();
					else if (Loader.PublicTrace.TraceError) Trace.WriteLine(string.Format("ERROR: {0}", "ConfigAccessSession: DbAccessHelper == null"), "ConfigAccess.Open");
				}
				catch (Exception ePub)
				{
					if (Loader.PublicTrace.TraceError)
						Trace.WriteLine(string.Format("ERROR: {0}", ErrorHandler.GetErrorDescription(ePub)), "ConfigAccess.Open");
				}
			}

			public void Dispose()
			{
				Dispose(true);
				GC.SuppressFinalize(this);
			}

			/// <summary>
			/// The disposed flag keeps Close from running twice when Dispose is called again;
			/// errors from Close are swallowed.
			/// </summary>
			private void Dispose(bool Disposing)
			{
				if (disposed) return;

				disposed = true;

				try
				{
					ConfigAccess.Close();
				}
				catch
				{
				}
			}

			/// <summary>
			/// An undisposed session still lowers the count when it is finalized, but only at
			/// garbage collection and on the finalizer thread.
			/// </summary>
			~ConfigAccessSession()
			{
				Dispose(false);
			}
		}
	}
}
