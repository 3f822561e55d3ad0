using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.DataBase.Maintenance;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Security;
using IxvoTia.OfficeKit.Shared;
using IxvoTia.Wo5.GUITools;
using SimmoTech.Utils.Data;

namespace IxvoTia.WinOfficePro5.DataBase.Facades
{
	/// <summary>
	/// Zugriff auf die Benutzerdatenbank: die registrierten Mandanten (TDataBase mit ihren
	/// Verbindungen in TConnection und den Zugriffen in TDataBasesForAuthentifizierung), ihre Lizenz
	/// und Aktivierung, ihr Online-/Offline-Zustand und die Benutzer.
	/// Die Mandantenzeilen stammen aus dem Datensatz der Benutzerverwaltung; dort heißen die Spalten
	/// zum Teil anders als in der Tabelle ("Name" statt "DisplayName", "_UniqueDbId" statt
	/// "UniqueDbId"), beide Schreibweisen werden gefunden.
	/// </summary>
	public static class BenutzerDbFacade
	{
		private const string cTDataBase = "TDataBase";
		private const string cTConnection = "TConnection";
		private const string cTDataBasesForAuthentifizierung = "TDataBasesForAuthentifizierung";
		private const string cRelConnections = "TDataBase_TConnection";

		/// <summary>
		/// Wird eine Lizenz kurz nach ihrer Aktivierung bei einem anderen Mandanten erneut
		/// aktiviert, gilt die neue Aktivierung erst nach Ablauf dieser Frist.
		/// </summary>
		private static readonly TimeSpan cActivationInterval = TimeSpan.FromHours(24);

		#region Spalten
		private static DataColumn Column(DataTable Table, params string[] Names)
		{
			foreach (var name in Names)
			{
				var col = Table.Columns[name] ?? DataColumnParser.FindColumn(name, Table);
				if (col != null)
					return col;
			}
			return null;
		}

		private static DataColumn ColName(DataTable t) => Column(t, "Bezeichnung");
		private static DataColumn ColDisplayName(DataTable t) => Column(t, "Name", "DisplayName");
		private static DataColumn ColDbId(DataTable t) => Column(t, "_UniqueDbId", "UniqueDbId");
		private static DataColumn ColLicenseId(DataTable t) => Column(t, "_UniqueLicenseId", "UniqueLicenseId");
		private static DataColumn ColSetActiveDate(DataTable t) => Column(t, "SetActiveDate");
		private static DataColumn ColDisabled(DataTable t) => Column(t, "Disabled");
		private static DataColumn ColDbProvider(DataTable t) => Column(t, "DbProvider");

		private static object Value(DataRow Row, DataColumn Column)
		{
			if (Column == null || Row == null || Row.RowState == DataRowState.Deleted)
				return null;
			var v = Row[Column];
			return v == DBNull.Value ? null : v;
		}

		private static bool IsUsable(DataRow Row) => Row != null && Row.RowState != DataRowState.Deleted;
		#endregion

		#region Zustand eines Mandanten
		/// <summary>
		/// Offline ist ein Mandant, der seit einem Zeitpunkt (Spalte Disabled) abgeschaltet ist.
		/// </summary>
		public static bool IsOffline(DataRow MandantRow)
		{
			return IsUsable(MandantRow) && Value(MandantRow, ColDisabled(MandantRow.Table)) is DateTime;
		}

		/// <summary>
		/// Die dem Mandanten zugeordnete Mandantenlizenz, oder null.
		/// </summary>
		public static Guid? GetMandantLicense(DataRow MandantRow)
		{
			if (!IsUsable(MandantRow))
				return null;
			var bytes = Value(MandantRow, ColLicenseId(MandantRow.Table)) as byte[];
			if (bytes == null || bytes.Length != 16)
				return null;
			var guid = new Guid(bytes);
			return guid == Guid.Empty ? (Guid?)null : guid;
		}

		/// <summary>
		/// Wann die Lizenz des Mandanten zuletzt aktiviert wurde (oder wird, wenn die Aktivierung
		/// verzögert ist).
		/// </summary>
		public static DateTime? GetMandantLicenseLastActivate(DataRow MandantRow)
		{
			if (!IsUsable(MandantRow))
				return null;
			return Value(MandantRow, ColSetActiveDate(MandantRow.Table)) as DateTime?;
		}

		/// <summary>
		/// Ob der Mandant seine Lizenz gerade innehat: LicenseValid sagt, ob die Lizenz (LicenseID,
		/// sonst die zugeordnete) in der Hauptlizenz dieses Rechners steht und gilt. Mit
		/// CompareOtherMandants verliert ein Mandant die Lizenz an einen anderen, der online ist und
		/// sie später aktiviert hat.
		/// </summary>
		public static bool IsActiveMandant(DataRow MandantRow, out bool LicenseValid, Guid? LicenseID, bool CompareOtherMandants)
		{
			LicenseValid = false;
			if (!IsUsable(MandantRow))
				return false;
			var lic = LicenseID ?? GetMandantLicense(MandantRow);
			if (!lic.HasValue)
				return false;
			var main = PrincipalAccess.GetCopyOfMainLicense();
			var client = main?.FindClient(lic.Value, false);
			LicenseValid = client != null && client.IsValid;
			if (!LicenseValid || IsOffline(MandantRow))
				return false;
			if (!CompareOtherMandants)
				return true;
			var mine = GetMandantLicenseLastActivate(MandantRow) ?? DateTime.MinValue;
			return !MandantRow.Table.Rows.Cast<DataRow>().Any(r => r != MandantRow && IsUsable(r) && !IsOffline(r)
				&& GetMandantLicense(r) == lic && (GetMandantLicenseLastActivate(r) ?? DateTime.MinValue) > mine);
		}
		#endregion

		#region Ändern eines Mandanten
		/// <summary>
		/// Aktiviert die Lizenz beim Mandanten. Wurde sie innerhalb der Frist bei einem anderen
		/// Mandanten aktiviert, gilt die Aktivierung erst nach deren Ablauf. Eine Lizenz, die die
		/// Hauptlizenz nicht enthält oder die nicht gilt, löst eine LicenseException aus.
		/// </summary>
		public static DateTime? SetMandantActivate(DataRow MandantRow, Guid LicenseID, MainLicense License)
		{
			var client = License?.FindClient(LicenseID, false);
			if (client == null)
				throw new LicenseException("Die gewählte Lizenz ist in der Hauptlizenz nicht enthalten.", License);
			if (!client.IsValid)
				throw new LicenseException("Die gewählte Lizenz ist nicht gültig: " + client.GetStatus(), License);

			var now = DbAccessHelpers.Db_Now_Short;
			var lastElsewhere = MandantRow.Table.Rows.Cast<DataRow>()
				.Where(r => r != MandantRow && IsUsable(r) && GetMandantLicense(r) == LicenseID)
				.Select(GetMandantLicenseLastActivate)
				.Where(d => d.HasValue)
				.Select(d => d.Value)
				.DefaultIfEmpty(DateTime.MinValue)
				.Max();
			var activateAt = lastElsewhere != DateTime.MinValue && lastElsewhere + cActivationInterval > now ? lastElsewhere + cActivationInterval : now;
			MandantRow[ColSetActiveDate(MandantRow.Table)] = activateAt;
			return activateAt;
		}

		/// <summary>
		/// Ordnet dem Mandanten die Lizenz zu und aktiviert sie (siehe SetMandantActivate).
		/// </summary>
		public static DateTime? SetMandantLicenseAndActivate(DataRow MandantRow, Guid LicenseID, MainLicense License)
		{
			var activateAt = SetMandantActivate(MandantRow, LicenseID, License);
			MandantRow[ColLicenseId(MandantRow.Table)] = LicenseID.ToByteArray();
			return activateAt;
		}

		public static void SetMandantDisplayName(DataRow MandantRow, string DisplayName)
		{
			MandantRow[ColDisplayName(MandantRow.Table)] = DisplayName;
		}

		/// <summary>
		/// Die Mandantentabelle hinter der Bindungsquelle der Mandantenliste.
		/// </summary>
		public static bool GetDataTables(OKBindingSource DataSource, out DataTable MandantTable)
		{
			MandantTable = null;
			object source = DataSource?.DataSource;
			var member = DataSource?.DataMember;
			if (source is DataSet ds)
				MandantTable = ds.Tables[string.IsNullOrEmpty(member) ? cTDataBase : member] ?? ds.Tables[cTDataBase];
			else if (source is DataTable dt)
				MandantTable = dt;
			else if (source is DataView dv)
				MandantTable = dv.Table;
			return MandantTable != null && ColName(MandantTable) != null;
		}

		/// <summary>
		/// Trägt einen Mandanten in die Mandantentabelle des Datensatzes ein: Name, Anzeigename,
		/// Lizenz, Datenbank-ID, sofort aktiv oder offline, die Verbindung (mit dem Firmenschlüssel
		/// verschlüsselt) und den Zugriff für die Anmeldung AuthID. Ein Rückgängig-Schritt entfernt
		/// die Zeilen wieder.
		/// </summary>
		public static bool RegisterMandant(FastSerializableDataSet DataSet, DataBaseTypes DbType, string Name, string DisplayName, byte[] LicenseID, byte[] DataBaseID,
			string ConnectionString, byte[] CompanyKey, int AuthID, bool IsOffline, UndoActions UndoActions)
		{
			var table = DataSet?.Tables[cTDataBase];
			return table != null && RegisterMandant(table, DbType, Name, DisplayName, LicenseID, DataBaseID, ConnectionString, CompanyKey, AuthID, IsOffline, UndoActions);
		}

		public static bool RegisterMandant(OKBindingSource DataSource, DataBaseTypes DbType, string Name, string DisplayName, byte[] LicenseID, byte[] DataBaseID,
			string ConnectionString, byte[] CompanyKey, int AuthID, bool IsOffline, UndoActions UndoActions)
		{
			return GetDataTables(DataSource, out var table)
				&& RegisterMandant(table, DbType, Name, DisplayName, LicenseID, DataBaseID, ConnectionString, CompanyKey, AuthID, IsOffline, UndoActions);
		}

		private static bool RegisterMandant(DataTable Table, DataBaseTypes DbType, string Name, string DisplayName, byte[] LicenseID, byte[] DataBaseID,
			string ConnectionString, byte[] CompanyKey, int AuthID, bool IsOffline, UndoActions UndoActions)
		{
			var now = DbAccessHelpers.Db_Now_Short;
			var row = Table.NewRow();
			row[ColName(Table)] = Name;
			row[ColDisplayName(Table)] = DisplayName;
			var provider = ColDbProvider(Table);
			if (provider != null)
				row[provider] = DbType.ToString();
			row[ColDbId(Table)] = (object)DataBaseID ?? DBNull.Value;
			row[ColLicenseId(Table)] = (object)LicenseID ?? DBNull.Value;
			row[ColSetActiveDate(Table)] = now;
			row[ColDisabled(Table)] = IsOffline ? (object)now : DBNull.Value;
			Table.Rows.Add(row);
			var added = new List<DataRow> { row };

			var salt = CryptingHelpers.CreateRandomArray(20);
			var authRel = row.Table.ChildRelations.Cast<DataRelation>().FirstOrDefault(r => r.ChildTable.TableName == cTDataBasesForAuthentifizierung);
			if (authRel != null)
			{
				var auth = authRel.ChildTable.NewRow();
				auth.SetParentRow(row, authRel);
				auth[Column(auth.Table, "AuthentifizierungID")] = AuthID;
				var helper = Column(auth.Table, "Helper");
				if (helper != null)
					auth[helper] = salt;
				authRel.ChildTable.Rows.Add(auth);
				added.Add(auth);
			}
			var conRel = row.Table.ChildRelations[cRelConnections];
			if (conRel != null)
			{
				var con = conRel.ChildTable.NewRow();
				con.SetParentRow(row, conRel);
				var encrypted = authRel != null && CompanyKey != null;
				con[Column(con.Table, "ConnectionString")] = encrypted ? CryptingHelpers.CreateConnectionStringBlob(ConnectionString, CompanyKey, salt) : ConnectionString;
				con[Column(con.Table, "ConStrEncrypted")] = encrypted;
				conRel.ChildTable.Rows.Add(con);
				added.Add(con);
			}
			UndoActions?.Push(() =>
			{
				foreach (var r in Enumerable.Reverse(added))
					if (r.RowState != DataRowState.Detached && r.RowState != DataRowState.Deleted)
						r.Delete();
				return true;
			});
			return true;
		}

		/// <summary>
		/// Entfernt den Mandanten mit seinen Verbindungen und Zugriffen aus der Benutzerdatenbank.
		/// Mit RequireOffline wird ein Mandant, der noch online ist, nicht entfernt.
		/// </summary>
		public static bool DeregisterMandant(DataRow MandantRow, UndoActions UndoActions, bool RequireOffline = false)
		{
			if (!IsUsable(MandantRow) || (RequireOffline && !IsOffline(MandantRow)))
				return false;
			var rows = MandantRow.Table.ChildRelations.Cast<DataRelation>()
				.SelectMany(r => MandantRow.GetChildRows(r))
				.Where(IsUsable)
				.Concat(new[] { MandantRow })
				.ToArray();
			var values = rows.Select(r => r.ItemArray).ToArray();
			foreach (var r in rows)
				r.Delete();
			UndoActions?.Push(() =>
			{
				for (int i = 0; i < rows.Length; i++)
					if (rows[i].RowState == DataRowState.Deleted)
						rows[i].RejectChanges();
				return true;
			});
			return true;
		}

		/// <summary>
		/// Ändert die Verbindungszeichenfolge einer Verbindungszeile mit Change; eine
		/// verschlüsselte wird dazu mit dem Schlüssel und dem Salz der Zeile (Spalte Helper)
		/// entschlüsselt und wieder verschlüsselt.
		/// </summary>
		public static void ChangeConnectionString(DataRow ConnectionRow, byte[] CryptoKey, int AuthID, Func<string, string> Change)
		{
			var table = ConnectionRow.Table;
			var csCol = Column(table, "ConnectionString");
			var encCol = Column(table, "ConStrEncrypted");
			var encrypted = encCol != null && Value(ConnectionRow, encCol) is bool b && b;
			var current = CryptingHelpers.GetConnectionString(ConnectionRow, CryptoKey);
			var changed = Change(current);
			if (changed == current)
				return;
			if (encrypted)
			{
				var salt = Value(ConnectionRow, Column(table, "Helper")) as byte[];
				ConnectionRow[csCol] = CryptingHelpers.CreateConnectionStringBlob(changed, CryptoKey, salt);
			}
			else
				ConnectionRow[csCol] = changed;
		}
		#endregion

		#region Infos zu Mandanten
		/// <summary>
		/// Die Verbindungszeichenfolge des Mandanten, wie sie die Anmeldung AuthID entschlüsselt.
		/// </summary>
		private static string GetConnectionString(DataRow MandantRow, int AuthID, byte[] CompanyKey)
		{
			var conRel = MandantRow.Table.ChildRelations[cRelConnections];
			var con = conRel == null ? null : MandantRow.GetChildRows(conRel).FirstOrDefault(IsUsable);
			if (con == null)
				return null;
			var authRel = MandantRow.Table.ChildRelations.Cast<DataRelation>().FirstOrDefault(r => r.ChildTable.TableName == cTDataBasesForAuthentifizierung);
			var saltRow = authRel == null ? null : MandantRow.GetChildRows(authRel)
				.FirstOrDefault(r => IsUsable(r) && Equals(Value(r, Column(r.Table, "AuthentifizierungID")), AuthID));
			var cs = saltRow != null ? CryptingHelpers.GetConnectionString(con, saltRow, CompanyKey) : CryptingHelpers.GetConnectionString(con, CompanyKey);
			DataBaseTypeProperties.SplitConnectionKey(cs, out cs);
			return cs;
		}

		/// <summary>
		/// Alles, was über einen registrierten Mandanten bekannt ist: Name, Anzeigename, Server und
		/// Datenbank aus seiner Verbindung, seine Dateien (soweit der Server erreichbar ist), Lizenz
		/// und Datenbank-ID.
		/// </summary>
		public static OFDataBaseInfo GetInfoFor(DataRow MandantRow, int AuthID, byte[] CompanyKey)
		{
			var table = MandantRow.Table;
			string server = null, dbName = null;
			var cs = GetConnectionString(MandantRow, AuthID, CompanyKey);
			if (!string.IsNullOrEmpty(cs))
			{
				var builder = new SqlConnectionStringBuilder(cs);
				server = builder.DataSource;
				dbName = builder.InitialCatalog;
			}
			var name = Value(MandantRow, ColName(table)) as string;
			if (string.IsNullOrEmpty(dbName) && !string.IsNullOrEmpty(name))
				dbName = MSSqlServer.CreateNewFullDbName(name);
			var info = CreateInfo(Value(MandantRow, ColDisplayName(table)) as string ?? name, name, dbName, server, cs);
			info.MandantRow = MandantRow;
			info.DataBaseID = Value(MandantRow, ColDbId(table)) as byte[];
			info.DbIdHistory = info.DataBaseID == null ? null : new[] { new ArrayKey<byte>(info.DataBaseID) };
			info.LicenseID = GetMandantLicense(MandantRow);
			return info;
		}

		/// <summary>
		/// Die Freigabe einer Mandantendatenbank steht in ihrer Tabelle TSharedFolder (Zeile 1).
		/// </summary>
		private static string ReadSharedFolder(string ConnectionString)
		{
			try
			{
				using (var db = DbAccessHelpers.New("MandantSharedFolder", ConnectionString, DataBaseTypes.SqlServer))
					return db.ExecuteScalarExt("SELECT SharedFolderUNC FROM TSharedFolder WHERE SharedFolderID = 1") as string;
			}
			catch (Exception ex)
			{
				System.Diagnostics.Trace.TraceWarning($"Freigabe des Mandanten nicht lesbar: {ex.Message}");
				return null;
			}
		}

		private static OFDataBaseInfo CreateInfo(string DisplayName, string Name, string DbName, string Server, string ConnectionString = null)
		{
			MSSqlServer.IsServerValid(Server, out var type);
			string[] files = null;
			if (!string.IsNullOrEmpty(Server) && !string.IsNullOrEmpty(DbName))
			{
				try
				{
					files = MSSqlServer.HasDbWithName(DbName, Server, type, true)?.DataBaseFileNames?.ToArray();
				}
				catch (Exception ex)
				{
					System.Diagnostics.Trace.TraceWarning($"Dateien der Datenbank {DbName} auf {Server} nicht ermittelbar: {ex.Message}");
				}
			}
			var share = string.IsNullOrEmpty(ConnectionString) ? null : ReadSharedFolder(ConnectionString);
			return new OFDataBaseInfo(DisplayName, Name, DbName, Server, type, files, share);
		}

		/// <summary>
		/// Server und Datenbank (bzw. Datei) der Benutzerdatenbank laut ihrer Verbindungszeichenfolge.
		/// </summary>
		public static void GetNamesFromBenutzerDbConnection(string Connection, out string SqlServer, out string DbFullPath)
		{
			var type = DataBaseTypeProperties.SplitConnectionKey(Connection, out var cs);
			if (type == DataBaseTypes.MSAccess)
			{
				var builder = new System.Data.OleDb.OleDbConnectionStringBuilder(cs);
				DbFullPath = builder.DataSource;
				SqlServer = Environment.MachineName;
				return;
			}
			var sql = new SqlConnectionStringBuilder(cs);
			SqlServer = sql.DataSource;
			DbFullPath = string.IsNullOrEmpty(sql.AttachDBFilename) ? sql.InitialCatalog : sql.AttachDBFilename;
		}

		/// <summary>
		/// Die Benutzerdatenbank als Datenbank-Info (IsBenutzerDb), zur Verbindungszeichenfolge.
		/// </summary>
		public static OFDataBaseInfo GetMandantInfoForBenutzerDb(string Connection)
		{
			GetNamesFromBenutzerDbConnection(Connection, out var server, out var db);
			DataBaseTypeProperties.SplitConnectionKey(Connection, out var cs);
			var info = CreateInfo("Benutzerdatenbank", MSSqlServer.GetUserDbName(""), db, server, cs);
			info.IsBenutzerDb = true;
			return info;
		}

		/// <summary>
		/// Die Benutzerdatenbank DbName auf dem Server, oder null, wenn es sie dort nicht gibt.
		/// </summary>
		public static OFDataBaseInfo GetBenutzerDbInfo(string Server, string DbName)
		{
			MSSqlServer.IsServerValid(Server, out var type);
			var db = MSSqlServer.HasDbWithName(string.IsNullOrEmpty(DbName) ? MSSqlServer.GetUserDbName("") : DbName, Server, type, true);
			if (db == null)
				return null;
			var share = db.Share ?? ReadSharedFolder(MSSqlServer.GetConnectionString(type, Server, db.DbName, DbServerSelectionInfo.SqlCredential, false, true));
			var info = new OFDataBaseInfo("Benutzerdatenbank", MSSqlServer.GetUserDbName(""), db.DbName, Server, type, db.DataBaseFileNames.ToArray(), share);
			info.IsBenutzerDb = true;
			return info;
		}

		/// <summary>
		/// Für die Sicherung: zuerst die Benutzerdatenbank, dann die gewählten Mandanten.
		/// </summary>
		public static OFDataBaseInfo[] GetMandantInfosForBackup(IEnumerable<DataRow> MandantRows, string Connection, int AuthID, byte[] CompanyKey)
		{
			return new[] { GetMandantInfoForBenutzerDb(Connection) }
				.Concat(MandantRows.Where(IsUsable).Select(r => GetInfoFor(r, AuthID, CompanyKey)))
				.ToArray();
		}

		/// <summary>
		/// Für die Sicherung: die Benutzerdatenbank und alle dort registrierten Mandanten, gelesen
		/// direkt aus TDataBase/TConnection. Verschlüsselte Verbindungen sind ohne Anmeldung nicht
		/// lesbar; solche Mandanten liegen auf dem Server der Benutzerdatenbank unter ihrem
		/// Standardnamen.
		/// </summary>
		public static OFDataBaseInfo[] GetMandantInfosForBackup(IDbInfo BenutzerDb, DbManager DbManager)
		{
			return GetMandantInfosForBackup(BenutzerDb.Server, BenutzerDb.ServerType, BenutzerDb.DbName, BenutzerDb.SharedFolder);
		}

		private static OFDataBaseInfo[] GetMandantInfosForBackup(string Server, MSSqlServer.ServerType Type, string DbName, string Share)
		{
			var result = new List<OFDataBaseInfo>();
			var cs = MSSqlServer.GetConnectionString(Type, Server, DbName, DbServerSelectionInfo.SqlCredential, false, true);
			var userDb = CreateInfo("Benutzerdatenbank", MSSqlServer.GetUserDbName(""), DbName, Server, cs);
			userDb.IsBenutzerDb = true;
			result.Add(userDb);
			using (var db = DbAccessHelpers.New("MandantInfos4Backup", cs, DataBaseTypes.SqlServer))
			{
				var table = db.DbQueryTable("SELECT d.Bezeichnung, d.DisplayName, d.UniqueDbId, d.UniqueLicenseId, c.ConnectionString, c.ConStrEncrypted FROM TDataBase d LEFT JOIN TConnection c ON c.DataBaseID = d.DataBaseID WHERE d.Disabled IS NULL");
				foreach (DataRow r in table.Rows)
				{
					var name = r["Bezeichnung"] as string;
					if (string.IsNullOrEmpty(name) || result.Any(i => !i.IsBenutzerDb && i.Name == name))
						continue;
					string server = Server, dbName = MSSqlServer.CreateNewFullDbName(name);
					if (!(r["ConStrEncrypted"] is bool enc && enc) && r["ConnectionString"] is string plain)
					{
						DataBaseTypeProperties.SplitConnectionKey(plain, out plain);
						var builder = new SqlConnectionStringBuilder(plain);
						server = builder.DataSource;
						dbName = builder.InitialCatalog;
					}
					var info = CreateInfo(r["DisplayName"] as string ?? name, name, dbName, server,
						MSSqlServer.GetConnectionString(MSSqlServer.IsServerValid(server, out var t) ? t : Type, server, dbName, DbServerSelectionInfo.SqlCredential, false, true));
					info.DataBaseID = r["UniqueDbId"] as byte[];
					info.DbIdHistory = info.DataBaseID == null ? null : new[] { new ArrayKey<byte>(info.DataBaseID) };
					var lic = r["UniqueLicenseId"] as byte[];
					info.LicenseID = lic != null && lic.Length == 16 ? new Guid(lic) : (Guid?)null;
					result.Add(info);
				}
			}
			return result.ToArray();
		}
		#endregion

		#region Benutzer
		/// <summary>
		/// Vor- und Nachname des Benutzers, sonst sein Anmeldename.
		/// </summary>
		public static string GetUserName(int BenutzerID, string Connection)
		{
			var type = DataBaseTypeProperties.SplitConnectionKey(Connection, out var cs);
			using (var db = DbAccessHelpers.New("GetUserName", cs, type))
			{
				var table = db.DbQueryTable("SELECT VorName, NachName FROM TBenutzer WHERE BenutzerID = @ID", db.CreateParameter(BenutzerID, "ID"));
				if (table.Rows.Count == 0)
					return null;
				var row = table.Rows[0];
				return string.Join(" ", new[] { row["VorName"] as string, row["NachName"] as string }.Where(s => !string.IsNullOrWhiteSpace(s)));
			}
		}

		/// <summary>
		/// Inhalt einer Benutzerdatenbank für die Sicherung: ihre Version, die Benutzer und die
		/// registrierten Mandanten.
		/// </summary>
		public static void GetUserDbContentInfos(IDbInfo BenutzerDb, out string Version, out UserIdentity[] Benutzer, out MandantIdentity[] Mandanten, System.Data.SqlClient.SqlCredential Credential = null)
		{
			var cs = MSSqlServer.GetConnectionString(BenutzerDb.ServerType, BenutzerDb.Server, BenutzerDb.DbName, Credential ?? DbServerSelectionInfo.SqlCredential, false, true);
			using (var db = DbAccessHelpers.New("UserDbContentInfos", cs, DataBaseTypes.SqlServer))
			{
				Version = Convert.ToString(db.ExecuteScalarExt("SELECT MAX(Version) FROM TVersion"));
				Benutzer = db.DbQueryTable("SELECT a.NickName, b.VorName, b.NachName FROM TAuthentifizierung a LEFT JOIN TBenutzer b ON b.BenutzerID = a.BenutzerID")
					.Rows.Cast<DataRow>()
					.Select(r => new UserIdentity { NickName = r["NickName"] as string, Vorname = r["VorName"] as string, Nachname = r["NachName"] as string })
					.ToArray();
				Mandanten = db.DbQueryTable("SELECT DataBaseID, Bezeichnung, DisplayName, UniqueDbId, UniqueLicenseId FROM TDataBase")
					.Rows.Cast<DataRow>()
					.Select(r =>
					{
						var lic = r["UniqueLicenseId"] as byte[];
						return new MandantIdentity
						{
							TableID = Convert.ToInt32(r["DataBaseID"]),
							Name = r["Bezeichnung"] as string,
							DisplayName = r["DisplayName"] as string,
							DataBaseID = r["UniqueDbId"] as byte[],
							LicenseID = lic != null && lic.Length == 16 ? new Guid(lic) : (Guid?)null,
						};
					})
					.ToArray();
			}
		}
		#endregion
	}
}
